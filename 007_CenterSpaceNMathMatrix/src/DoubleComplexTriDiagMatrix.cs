using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

  /// <summary>
  /// A class for dense tridiagonal complex matrices.
  /// </summary>
  /// <remarks>
  /// <para>You can reference this class with the shortcut "DComplexTriDMat."</para>
  /// </remarks>
  /// <seealso cref="DoubleTriDiagMatrix"/>
  [Serializable]
  public class DoubleComplexTriDiagMatrix : ICloneable, ISerializable
  {

    /// <summary>
    /// Create a tridiagonal complex matrix of all zeros.
    /// </summary>
    /// <param name="rows">the number of rows</param>
    /// <param name="cols">the number of columns</param>
    public DoubleComplexTriDiagMatrix( int rows, int cols )
    {
      // Only the row count is validated here. The column count sizes the data vector at three
      // slots per column.
      if( rows < 3 )
      {
        throw new InvalidArgumentException( "Tridiagonal matrix constructor: " +
            "number of rows is less than 3." );
      }


      rows_ = rows;
      cols_ = cols;
      // The vector starts at length cols*3, so every in-band element starts out zero.
      dataVector_ = new DoubleComplexVector( cols_*3 );
    }

    /// <summary>
    /// Constructs a matrix from an existing DoubleComplexVector and a specified
    /// number of rows and columns.
    /// </summary>
    /// <param name="data">the data vector</param>
    /// <param name="rows">the number of rows</param>
    /// <param name="cols">the number of columns</param>
    /// <remarks>
    /// <para>The vector must be formatted in the LAPACK banded style, that is,
    /// the reference implementation used by NMath. See the Netlib LAPACK
    /// documentation for specifics.</para>
    /// <para>If the length of the vector is not sufficient to construct a
    /// band matrix an exception is thrown.</para>
    /// </remarks>
    public DoubleComplexTriDiagMatrix( DoubleComplexVector data, int rows,
        int cols )
    {
      if ( rows < 3 )
      {
        throw new InvalidArgumentException( "Tridiagonal matrix constructor: " +
            "number of rows is less 3." );
      }
      // The vector is kept as given, not copied, so the caller and this matrix share storage.
      // ShallowCopy and Clone rely on this behavior. Only the length is checked: at least three
      // slots per column.
      if ( data.Length < cols*3 )
      {
        throw new InvalidArgumentException( "Tridiagonal matrix constructor: " +
            "data vector has too few elements." );
      }
      rows_ = rows;
      cols_ = cols;
      dataVector_ = data;
    }

    /// <summary>
    /// Construct a tridiagonal matrix from an existing DoubleComplexMatrix.
    /// </summary>
    /// <param name="A">the matrix to copy</param>
    public DoubleComplexTriDiagMatrix( DoubleComplexMatrix A )
    {
      if( A.Rows < 3 )
      {
        throw new InvalidArgumentException( "Tridiagonal matrix constructor: " +
            "number of rows is less 3." );
      }

      rows_ = A.Rows;
      cols_ = A.Cols;
      dataVector_ = new DoubleComplexVector( 3 * cols_ );
      Slice slice;
      // Only the three band diagonals are copied. Entries of A outside the band are dropped
      // without any error.
      for (int i = -1; i <= 1; i++) {
        slice = DiagonalSlice(i);  
        dataVector_[slice] = A.Diagonal(i);
      }
    }

    /// <summary>
    /// Construct a tridiagonal matrix from an existing DoubleComplexBandMatrix.
    /// </summary>
    /// <param name="A">the matrix to copy</param>
    public DoubleComplexTriDiagMatrix( DoubleComplexBandMatrix A )
    {
      if( A.Rows < 3 )
      {
        throw new InvalidArgumentException( "Tridiagonal matrix constructor: " +
            "number of rows is less 3." );
      }

      rows_ = A.Rows;
      cols_ = A.Cols;
      dataVector_ = new DoubleComplexVector( 3 * cols_ );
      Slice slice;
      // Only the three band diagonals are copied. Any wider bands of A are dropped.
      for (int i = -1; i <= 1; i++) {
        slice = DiagonalSlice(i);  
        dataVector_[slice] = A.Diagonal(i);
      }
    }
    #region Private Member Data

    private const string RowsName = "Rows";
    private const string ColsName = "Cols";
    private const string DataVectorName = "DataVector";

    private int rows_;
    private int cols_;
    private DoubleComplexVector dataVector_;

    #endregion Private Member Data

    #region Constructor

    /// <summary>
    /// Construct a serialized DoubleComplexTriDiagMatrix.
    /// </summary>
    /// <param name="si">serialization info.</param>
    /// <param name="ctx">serialization context.</param>
    public DoubleComplexTriDiagMatrix( SerializationInfo si,
        StreamingContext ctx )
    {
      // Values are restored without the checks the other constructors apply.
      rows_ = (int)si.GetValue( RowsName, typeof( int ) );
      cols_ = (int)si.GetValue( ColsName, typeof( int ) );
      dataVector_ = (DoubleComplexVector) si.GetValue( DataVectorName,
          typeof( DoubleComplexVector ) );
    }

    #endregion Constructor

    #region Public Members

    #region Public Properties

    /// <summary>
    /// The number of rows.
    /// </summary>
    public int Rows
    {
      get
      {
        return rows_;
      }
    }

    /// <summary>
    /// The number of columns.
    /// </summary>
    public int Cols
    {
      get
      {
        return cols_;
      }
    }

    /// <summary>
    /// Returns the data vector.
    /// </summary>

    public DoubleComplexVector DataVector
    {
      get
      {
        return dataVector_;
      }
    }

    /// <summary>
    /// Direct access to the elements of the matrix.
    /// </summary>
    /// <param name="row">the row number (0-based)</param>
    /// <param name="col">the column number (0-based)</param>
    public DoubleComplex this[ int row, int col ]
    {
      get
      {
        // Only the upper bounds are checked here.
        if ( row >= rows_ || col >= cols_ )
        {
          string msg = String.Format(
              "Tridiagonal matrix indexer: ({0},{1}) is out of bounds.",
              row, col );
          throw new IndexOutOfRangeException( msg );
        }

        // The two comparisons together mean |col - row| <= 1, the band that is actually stored.
        // Any other position reads as zero.
        if( col - row <= 1  &&  row - col <= 1 )
        {
          return dataVector_[DataIndex( row, col )];
        }
        else
        {
          return 0;
        }
      }
      set
      {
        if ( row >= rows_ || col >= cols_ )
        {
          string msg = String.Format(
              "Tridiagonal matrix indexer: ({0},{1}) is out of bounds.",
              row, col );
          throw new IndexOutOfRangeException( msg );
        }

        // In-band positions write into storage. Out-of-band positions accept only zero, which is
        // already their implied value.
        if( col - row <= 1  &&  row - col <= 1 )
        {
          dataVector_[DataIndex( row, col )] = value;
        }
        else if( value != 0 )
        {
          // Can't modify element outside of tridiagonal bands.
          string msg = String.Format(
              "Tridiagonal matrix indexer: ({0},{1}) is non-modifiable.",
              row, col );
          throw new NonModifiableElementException( msg );
        }
      }
    }

    #endregion Public Properties

    #region Public Methods

    #region ICloneable Members

    /// <summary>
    /// Returns a deep copy. This matrix will have its own unique data vector.
    /// </summary>
    /// <returns>a deep copy of this DoubleComplexTriDiagMatrix</returns>
    public object Clone()
    {
      // The data vector is cloned before it is passed in, because that constructor keeps the
      // vector it receives.
      return new DoubleComplexTriDiagMatrix( 
          (DoubleComplexVector) dataVector_.Clone(), rows_, cols_ );
    }

    #endregion ICloneable Members

    /// <summary>
    /// Returns a shallow copy. This matrix will share its data with the original.
    /// </summary>
    /// <seealso cref="DeepenThisCopy()">DeepenThisCopy</seealso>
    /// <returns>a shallow copy of this DoubleComplexTriDiagMatrix</returns>
    public DoubleComplexTriDiagMatrix ShallowCopy()
    {
      // The data vector is passed without cloning, so writes through either matrix are visible in
      // both until DeepenThisCopy is called.
      return new DoubleComplexTriDiagMatrix( dataVector_, rows_, cols_ );
    }

    /// <summary>
    /// Makes a deep copy of a shallow copy.
    /// </summary>
    /// <seealso cref="ShallowCopy()">ShallowCopy</seealso>
    public void DeepenThisCopy()
    {
      // After this call, this matrix no longer shares storage with the matrix it was
      // shallow-copied from.
      dataVector_ = (DoubleComplexVector) dataVector_.Clone();
    }

    
    /// <summary>
    /// Returns a new matrix that consists of the first <code>k</code> rows and columns of
    /// an existing tridiagonal matrix.
    /// </summary>
    /// <param name="k">the number of rows and columns</param>
    /// <returns> the leading submatrix </returns>
    public DoubleComplexTriDiagMatrix LeadingSubmatrix(int k)
    {
      
      // The first k columns occupy exactly the first 3*k slots. The last slot in that range holds
      // element (k, k-1), which lies outside the k x k result and is never read through it. A k
      // below 3 is rejected by the constructor.
      Slice s = new Slice(0, k * 3);
      DoubleComplexVector d = dataVector_[s];
      return new DoubleComplexTriDiagMatrix(d, k, k);
      
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <remarks>
    /// This method calls the <code>ToString</code> method of
    /// each element. If you need special formatting, use of
    /// of the <code>ToString(string formatString)</code> method.
    /// </remarks>
    /// <seealso cref="ToString(string)">ToString</seealso>
    /// <returns>a string that represents the current tridiagonal matrix</returns>
    public override string ToString()
    {
      return FormatMatrix( false, null );
    }

    /// <summary>
    /// Returns a string that represents the current object by calling
    /// the ToString method of each element with the specified format string.
    /// </summary>
    /// <param name="formatString">the format string</param>
    /// <returns>a string that represents the current tridiagonal matrix</returns>
    public string ToString( string formatString )
    {
      return FormatMatrix( true, formatString );
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="o">the object to compare with the current object</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public override bool Equals(object o)
    {
      if (o == null || o.GetType() != this.GetType())
        return false;

      DoubleComplexTriDiagMatrix Tridiag = (DoubleComplexTriDiagMatrix)o;
      if( Tridiag.rows_ != rows_  ||  Tridiag.cols_ != cols_ )
      {
        return false;
      }
      // Comparison is done diagonal by diagonal, so the unused storage slots, slot 0 and the final
      // sub-diagonal slot, never affect equality.
      for (int i = -1; i <= 1; i++)
      {
        if (Diagonal(i) != Tridiag.Diagonal(i))
        {
          return false;
        }
      }
      return true;
    }
    public override int GetHashCode()
    {
      int hash = 0;
      // The hash is built from the same three diagonals and the same dimensions that Equals
      // compares. This keeps equal matrices hashing equally.
      for (int i = -1; i <= 1; ++i)
      {
        hash ^= Diagonal(i).GetHashCode();
      }
      hash ^= rows_;
      hash ^= cols_;
      return hash;
    }

    /// <summary>
    /// Returns the super- or sub-diagonal of a tridiagonal complex matrix.
    /// </summary>
    /// <remarks>
    /// <para>For the three stored diagonals the vector returned is a view of
    /// the matrix data, so changes to the vector affect the matrix. For any
    /// other diagonal a new vector of zeros is returned.</para>
    /// </remarks>
    /// <param name="k">the diagonal. <code>k = 0</code> is the diagonal. <code>k &lt; 0</code> is a sub-diagonal.
    /// <code>k &gt; 0</code> is a super-diagonal.</param>
    /// <returns>the diagonal</returns>

    public DoubleComplexVector Diagonal( int k )
    {
      
      int first, len;
      if (k >= 0) {
        if (k > cols_ - 1) {
          string msg = String.Format("Tridiagonal matrix: " +
              "diagonal {0} exceeds the number of columns {1}", k,
              cols_);
          throw new IndexOutOfRangeException(msg);
        }
        // The length of diagonal k >= 0 is min(rows, cols - k). For a 4x4 matrix, the main
        // diagonal has 4 entries and the super-diagonal has 3.
        len = rows_ < (cols_ - k) ? rows_ : (cols_ - k);
        // Diagonals outside the band are returned as new zero vectors, so writing to them does not
        // change the matrix.
        if (k > 1)
          return new DoubleComplexVector(len);
        // Offsets 1 and 3 must stay in step with DataIndex and DiagonalSlice. Otherwise the
        // elements seen through the indexer and those seen through Diagonal would differ.
        first = k == 0 ? 1 : 3;
      }
      else {
        if (-k > rows_ - 1) {
          string msg = String.Format("Tridiagonal matrix: " +
            "diagonal {0} exceeds the number of rows {1}", k,
            rows_);
          throw new IndexOutOfRangeException(msg);
        }
        // The length of diagonal k < 0 is min(cols, rows + k). For a 4x4 matrix, the sub-diagonal
        // has 3 entries.
        len = cols_ < (rows_ + k) ? cols_ : (rows_ + k);
        if (-k > 1)
          return new DoubleComplexVector(len);
        first = 2;
      }
      // The stride of 3 walks one slot per column. The main diagonal starts at 1. The
      // super-diagonal starts at 3 because slot 0, the super-diagonal position of column 0, lies
      // outside the matrix. The sub-diagonal starts at 2, the sub-diagonal slot of column 0.
      Slice s = new Slice(first, len, 3);
      return dataVector_[s];
    }

    
    /// <overloads>
    /// <summary>
    /// Returns the diagonal or super- or sub-diagonals of a tridiagonal complex matrix.
    /// </summary>
    /// <remarks>
    /// <para>For the three stored diagonals the vector returned is a view of
    /// the matrix data, so changes to the vector affect the matrix.</para>
    /// </remarks>
    /// </overloads>
    /// <returns>the main diagonal</returns>

    /// <summary>
    /// Returns the main diagonal.
    /// </summary>
    /// <remarks>
    /// <para>This method is shortcut for calling Diagonal(0).</para>
    /// </remarks>
    /// <seealso cref="Diagonal(int)"/>
    public DoubleComplexVector Diagonal() {

      return Diagonal( 0 );
    }



    #endregion Public Methods

    #region ISerializable Members

    /// <summary>
    /// Serialize this DoubleComplexTriDiagMatrix.
    /// </summary>
    /// <param name="si">serialization info.</param>
    /// <param name="ctx">serialization context.</param>
    public void GetObjectData( SerializationInfo si,
        StreamingContext ctx )
    {
      // These key names must match those read by the serialization constructor.
      si.AddValue( RowsName, rows_, rows_.GetType() );
      si.AddValue( ColsName, cols_, cols_.GetType() );
      si.AddValue( DataVectorName, dataVector_, 
          dataVector_.GetType() );
    }

    #endregion ISerializable Members

    /// <summary>
    /// Computes the transpose of a tridiagonal matrix.
    /// </summary>
    /// <returns>the transpose of the matrix</returns>

    public DoubleComplexTriDiagMatrix Transpose()
    {
      // The new matrix swaps the dimensions. Its constructor still requires the original column
      // count to be at least 3.
      DoubleComplexTriDiagMatrix trans = 
          new DoubleComplexTriDiagMatrix(cols_, rows_);
      Slice all = Slice.All;
      for (int i = -1; i <= 1; i++)
      {
        // Transpose the diagonals
        trans.Diagonal(-i)[all] = Diagonal(i);
      }
      return trans;
    }

    /// <summary>
    /// Changes the size of the tridiagonal matrix.
    /// </summary>
    /// <remarks>
    /// <para>Existing elements are copied to overlapping
    /// elements of resized matrix.</para>
    /// </remarks>
    /// <param name="rows">new number of rows</param>
    /// <param name="cols">new number of columns</param>

    public void Resize(int rows, int cols)
    {
      // Results are built in a fresh matrix and swapped in at the end. If the new size is
      // rejected, this matrix is left unchanged.
      DoubleComplexTriDiagMatrix rm = new DoubleComplexTriDiagMatrix(rows, cols);


      DoubleComplexVector rmd;  // Diagonal of resized matrix.
      DoubleComplexVector md;  // Diagonal of original matrix
      Slice s = new Slice(0, 1);
      Slice all = Slice.All;
      for (int i = -1; i <= 1; i++)
      {
        rmd = rm.Diagonal(i);
        md = Diagonal(i);
        // Only the overlapping leading part of each diagonal is copied. Entries past the shorter
        // length are dropped on shrink and stay zero on growth.
        if (rmd.Length <= md.Length)
        {
          s.Set(0, rmd.Length, 1);
          rmd[all] = md[s];
        }
        else
        {
          s.Set(0, md.Length, 1);
          rmd[s] = md[all];
        }
      }
      // Storage is replaced. Any shallow copy made earlier keeps the old data and no longer shares
      // with this matrix.
      dataVector_ = rm.dataVector_;
      rows_ = rows;
      cols_ = cols;
    }

    #endregion Public Members

    #region Private Methods

    private string FormatMatrix( bool useFormatString, string formatString )
    {
      // The default value is zero, used for every position outside the band.
      DoubleComplex num = new DoubleComplex();		// For formatting a single element.
      StringBuilder s = new StringBuilder();		// The output string.

      string entry = String.Format( "{0}x{1} [ ", rows_, cols_ );
      s.Append( entry );

      for ( int r = 0; r < rows_; r++ )
      {
        for ( int c = 0; c < cols_; c++ )
        {
          if( c - r <= 1  &&  r - c <= 1 )
          {
            if ( useFormatString )
              s.Append( dataVector_[DataIndex( r, c )].ToString( formatString ) );
            else
              s.Append( dataVector_[DataIndex( r, c )] );
          }
          else
          {
            if ( useFormatString )
              s.Append( num.ToString( formatString ) );
            else
              s.Append( num );
          }
          s.Append( ' ' );
          // An extra space is added after the last column of every row except the final one, so
          // rows are separated by two spaces.
          if ( c == cols_ - 1 && r < rows_ - 1 )
            s.Append( ' ' );
        }
      }
      s.Append( ']' );
      return s.ToString();
    }

    //---
    // Computes the index into the data vector from the row and
    // column.
    //---
    private int DataIndex( int r, int c )
    {
      // Each column c owns three consecutive slots starting at 3*c, holding the super-diagonal
      // entry (c-1,c), the diagonal entry (c,c) and the sub-diagonal entry (c+1,c), in that order.
      // This gives 3*c + (r - c) + 1 = 2*c + r + 1. For example, (2,3) maps to 9, the first slot
      // of column 3, and (3,3) maps to 10. The result is meaningful only when |r - c| <= 1, so
      // callers test the band before calling.
      return 2*c + r + 1;
    }

    //---
    // Checks whether this matrix's dimensions match the specified
    // dimensions.
    //---
    private bool CheckSize( int r, int c )
    {
      // Dimensions must match exactly. The binary operators use this check before combining
      // diagonals.
      return rows_ == r && cols_ == c;
    }

    //---
    // Return the slice containing any non-zero diagonal
    //---

    private Slice DiagonalSlice(int k) {
      // This mirrors Diagonal but accepts only k in -1..1, and it returns the slice itself rather
      // than a vector. Constructors use it to write straight into dataVector_.
      int first, len;
      if (k >= 0) {
        if (k > 1) {
          string msg = String.Format("Tridiagonal matrix: " +
              "diagonal {0} exceeds the number of diagonals {1}", k,
              cols_);
          throw new IndexOutOfRangeException(msg);
        }
        len = rows_ < cols_ - k ? rows_ : cols_ - k;
        first = k == 0 ? 1 : 3;
      }
      else {
        if (-k > 1) {
          string msg = String.Format("Tridiagonal matrix: " +
              "diagonal slice {0} exceeds the number of diagonals {1}", k,
              rows_);
          throw new IndexOutOfRangeException(msg);

        }
        len = cols_ < rows_ + k ? cols_ : rows_ + k;
        first = 2;
      }
      return (new Slice(first, len, 3));
    }
    #endregion Private Methods

    #region Static Methods

    /// <overloads>
    /// <summary>
    /// Returns the negation of a tridiagonal complex matrix.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the unary negation of a tridiagonal complex matrix.
    /// </summary>
    /// <param name="A">the matrix</param>
    /// <returns>the negation of the matrix</returns>
    public static DoubleComplexTriDiagMatrix Negate( DoubleComplexTriDiagMatrix A )
    {
      return -A;
    }
    /// <overloads>
    /// <summary>
    /// Overloaded matrix addition.
    /// </summary>
    /// <remarks>
    /// <para>Supports addition of scalars and matrices, where at least one matix
    /// matrix operand is required.</para>
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns the sum of two tridiagonal matrices.
    /// </summary>
    /// <param name="A">the first tridiagonal matrix</param>
    /// <param name="B">the second tridiagonal matrix</param>
    /// <returns>the sum of matrices <code>A</code> and <code>B</code></returns>

    public static DoubleComplexTriDiagMatrix Add( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      return A + B;
    }

    /// <summary>
    /// Returns the sum of a tridiagonal matrix and a scalar.
    /// </summary>
    /// <param name="a">the scalar</param>
    /// <param name="A">the tridiagonal matrix</param>
    /// <returns>the sum</returns>

    public static DoubleComplexTriDiagMatrix Add( DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      return a + A;
    }

    /// <summary>
    /// Returns the sum of a tridiagonal matrix and a scalar.
    /// </summary>
    /// <param name="A">the tridiagonal matrix</param>
    /// <param name="a">the scalar</param>
    /// <returns>the sum</returns>
    public static DoubleComplexTriDiagMatrix Add( DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      return A + a;
    }
    /// <overloads>
    /// <summary>
    /// Overloaded matrix subtraction.
    /// </summary>
    /// <remarks>
    /// <para>Supports subtraction of scalars and matrices, where at least
    /// one operand is a matrix.</para>
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Subtract two tridiagonal matrices.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="B">the right-hand tridiagonal matrix</param>
    /// <returns>the difference</returns>

    public static DoubleComplexTriDiagMatrix Subtract( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      return A - B;
    }

    /// <summary>
    /// Subtract a tridiagonal matrix from a scalar.
    /// </summary>
    /// <param name="a">the left-hand scalar</param>
    /// <param name="A">the right-hand tridiagonal matrix</param>
    /// <returns>the difference</returns>

    public static DoubleComplexTriDiagMatrix Subtract( DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      return a - A;
    }

    /// <summary>
    /// Subtract a scalar from a tridiagonal matrix.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="a">the right-hand scalar</param>
    /// <returns>the difference</returns>

    public static DoubleComplexTriDiagMatrix Subtract( DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      return A - a;
    }
    /// <overloads>
    /// <summary>
    /// Overloaded matrix multiplication.
    /// </summary>
    /// <remarks>
    /// <para>Supports multiplication of scalars and matrices, where at
    /// least one operand is a matrix.</para>
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Multiply two tridiagonal matrices.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="B">the right-hand tridiagonal matrix</param>
    /// <returns>the product</returns>

    public static DoubleComplexTriDiagMatrix Multiply( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      return A * B;
    }

    /// <summary>
    /// Multiply a scalar and a tridiagonal matrix.
    /// </summary>
    /// <param name="a">the scalar</param>
    /// <param name="A">the tridiagonal matrix</param>
    /// <returns>the product</returns>

    public static DoubleComplexTriDiagMatrix Multiply( DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      return a * A;
    }

    /// <summary>
    /// Multiply a tridiagonal matrix and a scalar.
    /// </summary>
    /// <param name="A">the tridiagonal matrix</param>
    /// <param name="a">the scalar</param>
    /// <returns>the product</returns>

    public static DoubleComplexTriDiagMatrix Multiply( DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      return A * a;
    }
    /// <overloads>
    /// <summary>
    /// Overloaded matrix division.
    /// </summary>
    /// <remarks>
    /// <para>Supports divisions of scalars and matrices, where at
    /// least one operand is a matrix.</para>
    /// </remarks>
    /// </overloads>

    /// <summary>
    /// Divide a tridiagonal matrix by another tridiagonal matrix.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="B">the right-hand tridiagonal matrix</param>
    /// <returns>the quotient</returns>

    public static DoubleComplexTriDiagMatrix Divide( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      return A / B;
    }

    /// <summary>
    /// Divide a scalar by a tridiagonal matrix.
    /// </summary>
    /// <param name="a">the left-hand scalar</param>
    /// <param name="A">the right-hand tridiagonal matrix</param>
    /// <returns>the quotient</returns>

    public static DoubleComplexTriDiagMatrix Divide( DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      return a / A;
    }

    /// <summary>
    /// Divide a tridiagonal matrix by a scalar.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="a">the right-hand scalar</param>
    /// <returns>the quotient</returns>

    public static DoubleComplexTriDiagMatrix Divide( DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      return A / a;
    }

    #endregion Static Methods

    #region Operator Overloads

    /// <overloads>
    /// <summary>
    /// Defines an implicit conversion of a tridiagonal double precision real
    /// matrix to a double precision complex tridiagonal matrix.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Defines an implicit conversion of a tridiagonal double precision
    /// real matrix to a double precision complex tridiagonal matrix.
    /// </summary>
    /// <param name="A">the object to convert</param>
    /// <returns>the converted object</returns>
    public static implicit operator DoubleComplexTriDiagMatrix( DoubleTriDiagMatrix A )
    {
      return new DoubleComplexTriDiagMatrix( A.DataVector, A.Rows, A.Cols );
    }

    /// <summary>
    /// Defines an implicit conversion of a float complex tridiagonal matrix
    /// to a double precision complex tridiagonal matrix.
    /// </summary>
    /// <param name="A">the object to convert</param>
    /// <returns>the converted object</returns>
    public static implicit operator DoubleComplexTriDiagMatrix( FloatComplexTriDiagMatrix A )
    {
      return new DoubleComplexTriDiagMatrix( A.DataVector, A.Rows, A.Cols );
    }

    /// <overloads>
    /// <summary>
    /// Overloaded unary + and - operators performing elementwise the
    /// scalar operation.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns the tridiagonal complex matrix itself.
    /// </summary>
    /// <param name="A">the matrix</param>
    /// <returns>the matrix</returns>
    public static DoubleComplexTriDiagMatrix operator +( DoubleComplexTriDiagMatrix A )
    {
      // The same instance is returned, not a copy.
      return A;
    }

    /// <summary>
    /// Returns the elementwise negation of the matrix.
    /// </summary>
    /// <param name="A">the matrix to negate</param>
    /// <returns>the negation of the matrix</returns>
    public static DoubleComplexTriDiagMatrix operator -( DoubleComplexTriDiagMatrix A )
    {
      DoubleComplexTriDiagMatrix An = new DoubleComplexTriDiagMatrix( A.Rows, A.Cols );
      for( int r = 0; r < A.Rows; r++)
      {
        for( int c = 0; c < A.Cols; c++ )
        {
          // Only in-band positions are written. The rest of An is already zero, and negating zero
          // changes nothing.
          if( c - r <= 1  &&  r - c <= 1 )
          {
            An[r,c] = -A[r,c];
          }
        }
      }
      return An;
    }

    /// <overloads>
    /// <summary>
    /// Overloaded equality and inequality operators.
    /// </summary>
    /// <remarks>
    /// <para>Two tridiagonal matrices are equal if they have the same dimensions
    /// and all corresponding elements are equal.</para>
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Returns true if the specified matrices are equal.
    /// </summary>
    /// <param name="A">the first tridiagonal matrix</param>
    /// <param name="B">the second tridiagonal matrix</param>
    /// <returns>true if matrices are equal, otherwise false</returns>

    public static bool operator ==( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      // The cast to object avoids calling this operator again when checking for null.
      if( (object) A == null )
        return (object) B == null;

      return A.Equals( (object) B );
    }

    /// <summary>
    /// Returns true if the specified matrices are not equal.
    /// </summary>
    /// <param name="A">the first tridiagonal matrix</param>
    /// <param name="B">the second tridiagonal matrix</param>
    /// <returns><code>true</code> if matrices are not equal, otherwise
    /// <code>false</code></returns>

    public static bool operator !=( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      return !( A == B );
    }

    /// <summary>
    /// Returns the sum of two tridiagonal matrices.
    /// </summary>
    /// <param name="A">the first tridiagonal matrix</param>
    /// <param name="B">the second tridiagonal matrix</param>
    /// <returns>the sum of matrices <code>A</code> and <code>B</code></returns>

    public static DoubleComplexTriDiagMatrix operator +( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      // Both operands must have identical dimensions, so that their diagonals have equal lengths.
      if( !A.CheckSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException( "Adding tridiagonal matrices",
            A.rows_, A.cols_, B.rows_, B.cols_ );

      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        // Each result diagonal is a view into C, so the sum is written directly into C's storage.
        DoubleComplexVector.Add( A.Diagonal( i ), B.Diagonal( i ), C.Diagonal( i ) );
      }
      return C;
    }

    /// <summary>
    /// Returns the sum of a scalar and a tridiagonal matrix.
    /// </summary>
    /// <param name="a">the scalar</param>
    /// <param name="A">the tridiagonal matrix</param>
    /// <returns>the sum of <code>a</code> and <code>A</code></returns>

    public static DoubleComplexTriDiagMatrix operator +( DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        // The scalar is added only to the in-band entries. Off-band entries of the result stay
        // zero, not a.
        DoubleComplexVector.Add( a, A.Diagonal( i ), C.Diagonal( i ) );
      }
      return C;
    }

    /// <summary>
    /// Returns the sum of a tridiagonal matrix and a scalar.
    /// </summary>
    /// <param name="A">the tridiagonal matrix</param>
    /// <param name="a">the scalar</param>
    /// <returns>the sum of <code>A</code> and <code>a</code></returns>

    public static DoubleComplexTriDiagMatrix operator +( DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      return a + A;
    }

    /// <summary>
    /// Subtract two tridiagonal matrices.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="B">the right-hand tridiagonal matrix</param>
    /// <returns>The difference</returns>

    public static DoubleComplexTriDiagMatrix operator -( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      if( !A.CheckSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException( "Subtracting tridiagonal matrices",
            A.rows_, A.cols_, B.rows_, B.cols_ );

      DoubleComplexTriDiagMatrix C =
          new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        DoubleComplexVector.Subtract( A.Diagonal( i ), B.Diagonal( i ),
            C.Diagonal( i ) );
      }
      return C;
    }

    /// <summary>
    /// Subtract a tridiagonal matrix from a scalar.
    /// </summary>
    /// <param name="a">the left-hand scalar</param>
    /// <param name="A">the right-hand tridiagonal matrix</param>
    /// <returns>the difference</returns>

    public static DoubleComplexTriDiagMatrix operator -( DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      DoubleComplexTriDiagMatrix C =
          new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );      
      for ( int i = -1; i <= 1; i++)
      {
        // The scalar minus each band entry is computed. Off-band entries stay zero.
        DoubleComplexVector.Subtract( a, A.Diagonal( i ), C.Diagonal( i ) );
      }
      return C;
    }

    /// <summary>
    /// Subtract a scalar from a tridiagonal matrix.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="a">the right-hand scalar</param>
    /// <returns>the difference</returns>

    public static DoubleComplexTriDiagMatrix operator -( DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      DoubleComplexTriDiagMatrix C =
          new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        DoubleComplexVector.Subtract( A.Diagonal( i ), a, C.Diagonal( i ) );
      }      
      return C;
    }

    /// <summary>
    /// Multiply two tridiagonal matrices.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="B">the right-hand tridiagonal matrix</param>
    /// <returns>the product</returns>

    public static DoubleComplexTriDiagMatrix operator *( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      if( !A.CheckSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException( "Multiplying tridiagonal matrices",
            A.rows_, A.cols_, B.rows_, B.cols_ );

      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        // This is an elementwise product of the stored band entries, not a matrix product.
        DoubleComplexVector.Multiply( A.Diagonal( i ), B.Diagonal( i ),
            C.Diagonal( i ) );
      }      

      return C;
    }

    /// <summary>
    /// Multiply a scalar and a tridiagonal matrix.
    /// </summary>
    /// <param name="a">the scalar</param>
    /// <param name="A">the tridiagonal matrix</param>
    /// <returns>the product</returns>

    public static DoubleComplexTriDiagMatrix operator *( DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        // Each band entry is multiplied by the scalar. Off-band entries stay zero.
        DoubleComplexVector.Multiply( a, A.Diagonal( i ), C.Diagonal( i ) );
      }      
      return C;
    }

    /// <summary>
    /// Multiply a tridiagonal matrix and a scalar.
    /// </summary>
    /// <param name="A">the tridiagonal matrix</param>
    /// <param name="a">the scalar</param>
    /// <returns>the product</returns>

    public static DoubleComplexTriDiagMatrix operator *( DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      return a * A;
    }

    /// <summary>
    /// Divide a tridiagonal matrix by another tridiagonal matrix.
    /// </summary>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="B">the right-hand tridiagonal matrix</param>
    /// <returns>the quotient</returns>

    public static DoubleComplexTriDiagMatrix operator /( DoubleComplexTriDiagMatrix A, DoubleComplexTriDiagMatrix B )
    {
      if( !A.CheckSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException( "Dividing tridiagonal matrices",
            A.rows_, A.cols_, B.rows_, B.cols_ );

      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        // This is elementwise division of band entries only. Off-band zeros of B are never divided
        // by.
        DoubleComplexVector.Divide( A.Diagonal( i ), B.Diagonal( i ),
            C.Diagonal( i ) );
      }
      return C;
    }

    /// <summary>
    /// Divide a scalar by a tridiagonal matrix.
    /// </summary>
    /// <remarks>
    /// Division is performed elementwise, that is, the scalar is divided
    /// by each element of the tridiagonal matrix. Care should be taken
    /// to avoid division by zero.
    /// </remarks>
    /// <param name="a">the left-hand scalar</param>
    /// <param name="A">the right-hand tridiagonal matrix</param>
    /// <returns>the quotient</returns>

    public static DoubleComplexTriDiagMatrix operator /( DoubleComplex a, DoubleComplexTriDiagMatrix A )
    {
      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        // The scalar is divided by each band entry only. Off-band entries of the result stay zero.
        DoubleComplexVector.Divide( a,  A.Diagonal( i ), C.Diagonal( i ) );
      }
      return C;
    }

    /// <summary>
    /// Divide a tridiagonal matrix by a scalar.
    /// </summary>
    /// <remarks>
    /// Division is performed elementwise, that is, each element is divided
    /// by the scalar.  Care should be taken
    /// to avoid division by zero.
    /// </remarks>
    /// <param name="A">the left-hand tridiagonal matrix</param>
    /// <param name="a">the right-hand scalar</param>
    /// <returns>the quotient</returns>

    public static DoubleComplexTriDiagMatrix operator /( DoubleComplexTriDiagMatrix A, DoubleComplex a )
    {
      DoubleComplexTriDiagMatrix C = new DoubleComplexTriDiagMatrix( A.rows_, A.cols_ );
      for ( int i = -1; i <= 1; i++)
      {
        // Each band entry is divided by the scalar. Off-band zeros stay zero unless the scalar is
        // zero.
        DoubleComplexVector.Divide( A.Diagonal( i ), a, C.Diagonal( i ) );
      }
      return C;
    }
    #endregion Operator Overloads
  }

}
