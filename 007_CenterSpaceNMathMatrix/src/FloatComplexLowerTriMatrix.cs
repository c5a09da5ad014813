using System;
using System.Runtime.Serialization;
using System.Text;
using System.Diagnostics;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

  /// <para> 
  /// <see cref="FloatComplexLowerTriMatrix"/> represents a dense, square, 
  /// complex lower triangular matrix. 
  /// </para>
  /// 
  /// <para>
  /// In addition, the class provides assignment, cloning of data, 
  /// serialization and element-wise arithmetic.
  /// </para>
  [Serializable]
  public class FloatComplexLowerTriMatrix : ICloneable, ISerializable
  {

    // Constructors

    #region Constructors

    /// <summary>
    /// Constructs a lower triangular matrix of a given order.
    /// </summary>
    /// <param name="order">The order of the matrix.</param>
    public FloatComplexLowerTriMatrix( int order )
    {
      order_ = order;
      // For order n this allocates n*(n+1)/2 entries; order 4 gives DataIndex(3,3)+1 = 10.
      dataVector_ = new FloatComplexVector( DataIndex( order_ - 1, order_ - 1 ) + 1 );
    }

    /// <summary>
    /// Constructs a lower triangular matrix from a vector.
    /// </summary>
    /// <param name="data">A vector of packed data; its length is the
    /// triangular number of this matrix's order. </param>
    public FloatComplexLowerTriMatrix( FloatComplexVector data )
    {
      // The order is derived from the vector length alone. A length that is not triangular, such
      // as 5, yields -1 and is rejected.
      order_ = CalculateSize( data.Length );
      if ( order_ == -1 )
      {
        string msg = String.Format(
          "Vector of length {0} cannot be made into a square "
          + "triangular matrix.", data.Length, order_ );
        throw new MatrixNotSquareException( msg );
      }
      // The vector is stored by reference, not copied.
      dataVector_ = data;
    }

    /// <summary>
    /// Constructs a lower triangular matrix from a vector.
    /// </summary>
    /// <param name="data">The packed <see cref="FloatComplexVector"/> 
    /// of the matrix's data.</param>
    /// <param name="order">The matrix order.</param>
    /// <exception cref="MatrixNotSquareException">Thrown when the length of
    /// the passed-in vector is less than the triangular number of the 
    /// matrix's <paramref name="order"/>.</exception>
    public FloatComplexLowerTriMatrix( FloatComplexVector data, int order )
    {
      order_ = order;
      // The vector is stored by reference, not copied.
      dataVector_ = data;
      // Only a lower bound is enforced, so extra trailing entries in the vector are accepted and
      // left in place.
      if ( dataVector_.Length < DataIndex( order_ - 1, order_ - 1 ) + 1 )
      {
        string msg = String.Format(
          "Vector of length {0} cannot be made into a square {1}x{1} "
          + "triangular matrix.", dataVector_.Length, order_ );
        throw new MatrixNotSquareException( msg );
      }
    }

    // This constructor is used internally.
    internal FloatComplexLowerTriMatrix( FloatComplexVector data,
      int order, bool check )
    {
      dataVector_ = data;
      order_ = order;
    }

    /// <summary>
    /// Constructs a lower triangular matrix from a general complex matrix.
    /// </summary>
    /// <remarks>
    /// Elements in the lower triangular region of the matrix are taken
    /// from the corresponding elements in the general matrix, 
    /// the rest are set to zero.
    /// </remarks>
    /// <param name="A">The complex matrix to be transformed into a lower
    /// triangular matrix.</param>
    /// <exception cref="MatrixNotSquareException">The matrix is not square.
    /// </exception>
    public FloatComplexLowerTriMatrix( FloatComplexMatrix A )
    {
      if ( A.Rows != A.Cols )
      {
        string msg = "Non-square matrix cannot be made into a square "
          + "triangular matrix.";
        throw new MatrixNotSquareException( msg );
      }
      // n*(n-1)/2 + n equals the triangular number n*(n+1)/2, the packed length for order n; for a
      // 3x3 matrix that is 3 + 3 = 6 entries.
      dataVector_ = new FloatComplexVector( A.Rows * ( A.Rows - 1 ) / 2 +
        A.Cols );
      order_ = A.Rows;

      int index = 0;
      // pack rows of A into dataVector_
      for ( int j = 0; j < A.Rows; j++ )
      {
        for ( int i = 0; i <= j; i++ )
          dataVector_[ index++ ] = A[ j, i ];
      }
    }

    /// <summary>
    /// Constructs an lower triangular matrix from an general matrix.
    /// </summary>
    /// <remarks>
    /// In contrast to the other constructors which take a general matrix as
    /// an argument, this version of the constructor will not raise an exception
    /// if the general matrix is not square.  When the general matrix is not
    /// square, the order is taken to be the row dimension if the number of
    /// rows is smaller than the number of columns, and the the column dimension
    /// if the number of columns is smaller than the number of rows.
    /// </remarks>
    /// <param name="A">The general matrix to be transformed into a 
    /// lower triangular matrix.</param>
    /// <param name="order">The desired order of the leading submatrix.</param>
    /// <exception cref="IndexOutOfRangeException">The desired order of the
    /// leading submatrix exceeds the dimension of the matrix.</exception>
    public FloatComplexLowerTriMatrix( FloatComplexMatrix A, int order )
    {
      // Packs the leading order by order square of A; order may not exceed min(Rows, Cols).
      order_ = ( A.Rows < A.Cols ) ? A.Rows : A.Cols;
      if ( ( order > order_ ) )
      {
        string msg = String.Format(
          "{0} x {0} leading submatrix is out of bounds.", order );
        throw new IndexOutOfRangeException( msg );
      }
      order_ = order;

      // Packed length for order_ is order_*(order_+1)/2.
      dataVector_ = new FloatComplexVector( order_ * ( order_ - 1 ) / 2 +
        order_ );
      int index = 0;
      // pack rows of A into dataVector_
      for ( int j = 0; j < order_; j++ )
      {
        for ( int i = 0; i <= j; i++ )
          dataVector_[ index++ ] = A[ j, i ];
      }
    }

    /// <summary>
    /// Constructs an lower triangular matrix from an complex Hermitian 
    /// matrix.
    /// </summary>
    /// <remarks>
    /// The &quot;upper&quot; data of the Hermitian matrix is conjugate 
    /// transposed to create the lower tri matrix.
    /// </remarks>
    /// <param name="A">The Hermitian matrix to be transformed into a 
    /// lower triangular matrix.</param>
    public FloatComplexLowerTriMatrix( FloatHermitianMatrix A ) :
      this( NMathFunctions.Conj( A.DataVector ), A.Order )
    {
      // Conjugating twice restores the value, so only off-diagonal entries stay conjugated.
      for ( int i = 0; i < order_; i++ )
        this[ i, i ] = NMathFunctions.Conj( this[ i, i ] );
    }

    /// <summary>
    /// Deserialization constructor.
    /// </summary>
    /// <param name="si">A <see cref="SerializationInfo"/> object containing the
    /// serialized data.</param>
    /// <param name="ctx">A <see cref="StreamingContext"/> object containing
    /// information about the source of the serialized data.</param>
    public FloatComplexLowerTriMatrix( SerializationInfo si, StreamingContext ctx )
    {
      order_ = (int) si.GetValue( OrderName, typeof( int ) );
      dataVector_ = (FloatComplexVector) si.GetValue( DataVectorName, typeof( FloatComplexVector ) );
      // Deserialization demands an exact length match. The public (data, order) constructor
      // accepts a longer vector.
      if ( dataVector_.Length != DataIndex( order_ - 1, order_ - 1 ) + 1 )
      {
        string msg = String.Format(
          "Vector of length {0} cannot be made into a square {1}x{1} "
          + "triangular matrix.", dataVector_.Length, order_ );
        throw new MatrixNotSquareException( msg );
      }
    }
    #endregion

    // Properties

    #region Properties

    /// <summary>
    /// Matrix <see cref="Core.Dimensions.Rows"/>. 
    /// </summary>
    /// <remarks>This property is used by numerous <see cref="Core"/> library
    /// routines and by the <see cref="Matrix"/> library.</remarks>
    public int Rows
    {
      get
      {
        return order_;
      }
    }

    /// <summary>
    /// Matrix <see cref="Core.Dimensions.Cols"/>. 
    /// </summary>
    /// <remarks>This property is used by numerous <see cref="Core"/> library
    /// routines and by the <see cref="Matrix"/> library.</remarks>
    public int Cols
    {
      get
      {
        return order_;
      }
    }

    /// <value>
    /// Property to get the order of the matrix.
    /// </value>
    public int Order
    {
      get
      {
        return order_;
      }
    }

    public FloatComplexVector DataVector
    {
      get
      {
        return dataVector_;
      }
    }

    // Indexer

    /// <summary>
    /// The read-write indexer.  Allows the user to get and set any valid
    /// element of the lower triangular matrix. Values in the upper triangular
    /// region are always 0+0j and cannot be set.
    /// </summary>
    /// <param name="row">The row of the element </param>
    /// <param name="col">The column of the element.</param>
    /// <exception cref="IndexOutOfRangeException">The row or column
    /// is outside the matrix bounds.</exception>
    public FloatComplex this[ int row, int col ]
    {
      get
      {
        // Only upper bounds are checked here. Column position decides whether storage is touched.
        if ( row >= order_ || col >= order_ )
        {
          string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
          throw new IndexOutOfRangeException( msg );
        }

        // Upper elements are not stored and read as zero.
        if ( col > row )
          return 0.0f;

        return dataVector_[ DataIndex( row, col ) ];
      }

      set
      {
        if ( row >= order_ || col >= order_ )
        {
          string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
          throw new IndexOutOfRangeException( msg );
        }

        // Writing zero above the diagonal is accepted and ignored, so that code copying whole
        // matrices can assign zeros. Any nonzero value throws.
        if ( col > row )
        {
          if ( value != 0.0f )
          {
            string msg = String.Format(
              "({0},{1}) is outside the lower triangular region of the matrix.",
              row, col );
            throw new NonModifiableElementException( msg );
          }
        } else
        {
          dataVector_[ DataIndex( row, col ) ] = value;
        }
      }
    }

    #endregion

    // Methods

    #region Methods

    #region ICloneable Members

    /// <summary>
    /// Returns an exact copy of this <see cref="FloatComplexLowerTriMatrix"/>.
    /// </summary>
    /// <returns>An exact copy of this <see cref="FloatComplexLowerTriMatrix"/>.</returns>
    /// <seealso cref="ICloneable.Clone"/>
    public object Clone()
    {
      // The data vector is cloned, so the copy does not share storage with this matrix.
      return new FloatComplexLowerTriMatrix( (FloatComplexVector) dataVector_.Clone(),
        order_, false );
    }
    #endregion

    /// <summary>
    /// Makes a copy of the underlying data of this matrix.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Underlying data is shared by some views of a matrix:  a
    /// <see cref="FloatComplexLowerTriMatrix"/> and its transpose refer to the
    /// same underlying data.  
    /// This method changes the reference to the underlying data by
    /// copying the data and making this matrix refer to the new copy in
    /// memory.  Use this method after making a shallow copy when you
    /// need to perform in-place operations on both the original matrix
    /// and the transpose.
    /// </para>
    /// <para>
    /// When making a shallow copy using the <see cref="ShallowCopy"/> method the
    /// underlying data is shared.  Becuase this matrix and the shallow 
    /// copy refer to the same data in memory, after performing an in-place
    /// operation on either <see cref="FloatComplexLowerTriMatrix"/> 
    /// the results are reflected in both.  Use this method
    /// to make the underlying data of a matrix distinct from the data of 
    /// the original copy.
    /// </para>
    /// </remarks>
    public void DeepenThisCopy()
    {
      // Replaces the shared vector with a private copy. Other matrices that held the old vector
      // keep it.
      dataVector_ = (FloatComplexVector) dataVector_.Clone();
    }

    /// <summary> 
    /// Makes a shallow copy of the underlying data of this matrix. 
    /// </summary> 
    /// <remarks> 
    /// <para> 
    /// Underlying data is shared by some views of a matrix:  a  
    /// <see cref="FloatComplexLowerTriMatrix"/> and its transpose 
    /// (which is a  
    /// reference to the same matrix data in memory, but viewed as a tranpose) 
    /// refer to the same underlying data.   
    /// </para> 
    /// </remarks> 
    /// <returns> 
    /// A new <see cref="FloatComplexLowerTriMatrix"/> object that shares 
    /// the same data in memory. 
    /// </returns> 
    public FloatComplexLowerTriMatrix ShallowCopy()
    {
      // Shares dataVector_, so in-place changes through either object show in both.
      return new FloatComplexLowerTriMatrix( dataVector_, order_, false );
    }

    /// <summary>
    /// Extracts the leading k-by-k square lower triangular submatrix as another
    /// lower triangular matrix.
    /// </summary>
    /// <param name="k">The size of the leading submatrix.</param>
    public FloatComplexLowerTriMatrix LeadingSubmatrix( int k )
    {
      if ( k > order_ )
      {
        string msg =
          String.Format( "Cannot make a {0}x{0} submatrix from a {1}x{1} matrix", k, order_ );
        throw new IndexOutOfRangeException( msg );
      } else
      {
        // Because storage is row-packed, the first k rows are exactly the first k*(k+1)/2 entries,
        // ending at offset DataIndex(k-1,k-1).
        FloatComplexVector leadingDataVector =
          dataVector_[ new Range( 0, DataIndex( k - 1, k - 1 ) ) ];
        return new FloatComplexLowerTriMatrix( leadingDataVector, k, false );
      }
    }

    /// <summary>
    /// Causes the matrix to be resized so that it is <paramref name="order"/>
    /// x <paramref name="order"/>.
    /// </summary>
    /// <param name="order">The new order.</param>
    /// <remarks>
    /// <para>If the new data is smaller than the existing data, the matrix will
    /// be truncated to the new size.</para>
    /// 
    /// <para>When the matrix is enlarged, considering all new elements to be
    /// garbage is recommended.</para>
    /// </remarks>
    public void Resize( int order )
    {
      // Row-packed storage means shrinking the vector drops whole trailing rows and keeps the
      // leading submatrix intact. Order must be set first because DataIndex is computed from it.
      order_ = order;
      dataVector_.Resize( DataIndex( order_ - 1, order_ - 1 ) + 1 );
    }
    #region Object Override

    /// <summary>
    /// Returns the matrix as a string.
    /// </summary>
    /// <returns>A string.</returns>
    /// <seealso cref="Object.ToString"/>
    public override string ToString()
    {
      return FormatMatrix( false, null );
    }

    /// <summary>
    /// Returns the matrix as a string using the given format string.
    /// </summary>
    /// <param name="formatString">The format to use.</param>
    /// <returns>The matrix as a string.</returns>
    /// <seealso cref="Object.ToString"/>
    public string ToString( string formatString )
    {
      return FormatMatrix( true, formatString );
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <remarks>This method tests the dimensions and value equality of
    /// the elements.</remarks>
    /// <param name="o">The object to compare to this <see cref="FloatComplexLowerTriMatrix"/>.</param>
    /// <returns><b>true</b> if the objects are equal, <b>false</b> otherwise.</returns>
    /// <seealso cref="Object.Equals"/>
    public override bool Equals( object o )
    {
      // Exact type match is required, so a subclass instance never compares equal.
      if ( o == null || o.GetType() != GetType() )
        return false;

      FloatComplexLowerTriMatrix otherMatrix = (FloatComplexLowerTriMatrix) o;

      if ( otherMatrix.order_ != order_ )
        return false;

      // Equal orders imply equal packed lengths when the vectors were built by this class, so only
      // stored elements are compared.
      return dataVector_.Equals( otherMatrix.DataVector );
    }

    /// <summary>
    /// Returns the hash code for the matrix.
    /// </summary>
    /// <returns>An hash code.</returns>
    /// <seealso cref="Object.GetHashCode"/>
    public override int GetHashCode()
    {
      // Combines the same two values that Equals tests, which keeps equal matrices hashing alike.
      int hashCode = dataVector_.GetHashCode();
      hashCode ^= order_;
      return hashCode;
    }
    #endregion

    #region ISerialization Members
    /// <summary>
    /// Serializes this <see cref="FloatComplexLowerTriMatrix"/>.
    /// </summary>
    /// <param name="si">A <see cref="SerializationInfo"/> object containing the
    /// serialized data.</param>
    /// <param name="ctx">A <see cref="StreamingContext"/> object containing
    /// information about the destination of the serialized data.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // The order is written before the vector. The deserialization constructor reads the order
      // and then validates the vector length against it.
      si.AddValue( OrderName, order_, order_.GetType() );
      si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
    }
    #endregion

    #region Helper Methods

    // Formats a FloatComplexLowerTriMatrix as string.
    private string FormatMatrix( bool useFormatString, string formatString )
    {
      // A default FloatComplex is zero and is printed for every unstored upper element.
      FloatComplex cpx = new FloatComplex(); // Helper.
      StringBuilder sb = new StringBuilder();

      // Output for order 2 looks like "2x2 [ a 0  b c ]", with an extra space separating rows.
      string info = string.Format( "{0}x{1} [ ", order_, order_ );
      sb.Append( info );

      for ( int row = 0; row < order_; row++ )
      {
        for ( int col = 0; col < order_; col++ )
        {
          if ( col > row )
          {
            if ( useFormatString )
              sb.Append( cpx.ToString( formatString ) );
            else
              sb.Append( cpx.ToString() );
          } else
          {
            // Otherwise the element is stored.
            if ( useFormatString )
              sb.Append( dataVector_[ DataIndex( row, col ) ].ToString( formatString ) );
            else
              sb.Append( dataVector_[ DataIndex( row, col ) ] );
          }

          // Append a space after each element.
          sb.Append( ' ' );

          // Append a space between rows.
          if ( ( col == ( order_ - 1 ) ) && ( row < ( order_ - 1 ) ) )
            sb.Append( ' ' );
        }
      }

      sb.Append( ']' );

      return sb.ToString();
    }
    #endregion

    /// <summary>
    /// The same packed vector is handed to the upper triangular type without copying, so the
    /// transpose and this matrix refer to the same data.
    /// </summary>
    public FloatComplexUpperTriMatrix Transpose()
    {
      return new FloatComplexUpperTriMatrix( dataVector_, order_, false );
    }

    /// <summary>
    /// Row-packed offset of a lower element: rows 0..r-1 take r*(r+1)/2 slots, then c steps into
    /// row r. For example, (2,1) maps to 3 + 1 = 4. Callers must keep c &lt;= r, or the offset
    /// falls into the next row.
    /// </summary>
    private int DataIndex( int r, int c )
    {
      return r * ( r + 1 ) / 2 + c;
    }

    /// <summary>
    /// Inverts the triangular number: it returns n when l == n*(n+1)/2, otherwise -1. For l = 6, i
    /// = 12 and j = floor(sqrt(12)) = 3, and 3*4 == 12, so the order is 3. For l = 5, i = 10 and j
    /// = 3, and 12 != 10, so it returns -1. A length of 0 gives order 0.
    /// </summary>
    private int CalculateSize( int l )
    {
      Debug.Assert( l >= 0, "Length must be >= 0" );

      int i = 2 * l;
      int j = (int) Math.Floor( Math.Sqrt( i ) );
      if ( j * ( j + 1 ) == i )
        return j;
      return -1;
    }
    #endregion

    #region Static Methods

    public static FloatComplexLowerTriMatrix Negate( FloatComplexLowerTriMatrix A )
    {
      return -A;
    }

    public static FloatComplexLowerTriMatrix Add( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      return A + B;
    }

    public static FloatComplexLowerTriMatrix Add( FloatComplexLowerTriMatrix A, FloatComplex s )
    {
      return A + s;
    }

    public static FloatComplexLowerTriMatrix Add( FloatComplex s, FloatComplexLowerTriMatrix A )
    {
      return A + s;
    }

    public static FloatComplexLowerTriMatrix Subtract( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      return A - B;
    }

    public static FloatComplexLowerTriMatrix Subtract( FloatComplexLowerTriMatrix A, FloatComplex s )
    {
      return A - s;
    }

    public static FloatComplexLowerTriMatrix Subtract( FloatComplex s, FloatComplexLowerTriMatrix A )
    {
      return s - A;
    }

    public static FloatComplexLowerTriMatrix Multiply( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      return A * B;
    }

    public static FloatComplexLowerTriMatrix Multiply( FloatComplexLowerTriMatrix A, FloatComplex s )
    {
      return s * A;
    }

    public static FloatComplexLowerTriMatrix Multiply( FloatComplex s, FloatComplexLowerTriMatrix A )
    {
      return s * A;
    }

    public static FloatComplexLowerTriMatrix Divide( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      return A / B;
    }

    public static FloatComplexLowerTriMatrix Divide( FloatComplexLowerTriMatrix A, FloatComplex s )
    {
      return A / s;
    }

    public static FloatComplexLowerTriMatrix Divide( FloatComplex s, FloatComplexLowerTriMatrix A )
    {
      return s / A;
    }
    #endregion

    #region Operators

    // Conversions

    #region Conversions

    /// <summary>
    /// Implicit cast to a <see cref="FloatComplexLowerTriMatrix"/> from a 
    /// <see cref="FloatLowerTriMatrix"/>.
    /// </summary>
    /// <param name="A">An FloatLowerTriMatrix.</param>
    public static implicit operator FloatComplexLowerTriMatrix( FloatLowerTriMatrix A )
    {
      // The real packed vector is cast to a complex vector. Both types use the same row-packed
      // layout, so indices carry over unchanged.
      return new FloatComplexLowerTriMatrix( (FloatComplexVector) A.DataVector, A.Rows, false );
    }
    #endregion

    #region Comparison Operators

    /// <summary>
    /// Overloads the equality operator to test the equality of the data
    /// elements.
    /// </summary> 
    /// <remarks>
    /// This operator requires that the dimensions and elements of the
    /// <see cref="FloatComplexLowerTriMatrix"/> be equivalent.
    /// </remarks>
    /// <param name="A">A matrix.</param>
    /// <param name="B">A matrix.</param>
    /// <returns><b>true</b> or <b>false</b>.</returns>
    public static bool operator ==( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      // Casting to object avoids calling this operator recursively. Two null references compare
      // equal.
      if ( (object) A == null )
        return (object) B == null;

      return A.Equals( B );
    }

    /// <summary>
    /// Overloads the inequality operator to test the inequality of the 
    /// data elements.
    /// </summary>
    /// <param name="A">A matrix.</param>
    /// <param name="B">A matrix.</param>
    /// <returns><b>true</b> or <b>false</b>.</returns>
    /// <seealso cref="operator =="/>
    public static bool operator !=( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      return !( A == B );
    }

    #endregion

    #region Unary Operators

    /// <summary>
    /// The unary <c>+</c> operator is defined but does nothing.
    /// </summary>
    /// <param name="A">The <see cref="FloatComplexLowerTriMatrix"/> operand.</param>
    /// <returns>A, <see cref="FloatComplexLowerTriMatrix"/></returns>
    public static FloatComplexLowerTriMatrix operator +( FloatComplexLowerTriMatrix A )
    {
      // Returns the same instance, not a copy.
      return A;
    }

    /// <summary>
    /// Overloads the unary <c>-</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// Negates each element of the matrix.
    /// </summary>
    /// <param name="A">The <see cref="FloatComplexLowerTriMatrix"/> operand.</param>
    /// <returns>Returns a new <see cref="FloatComplexLowerTriMatrix"/> with each element negated.</returns>
    public static FloatComplexLowerTriMatrix operator -( FloatComplexLowerTriMatrix A )
    {
      // Negation works on packed entries only. Upper elements stay implicit zeros.
      return new FloatComplexLowerTriMatrix( -A.dataVector_, A.order_,
        false );
    }
    #endregion

    #region Matrix Operations

    /// <summary>
    /// Overloads the <c>+</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// Both operands must have the identical dimensions.
    /// </summary>
    /// <param name="A">The left hand side.</param>
    /// <param name="B">The right hand side.</param>
    /// <returns>Returns A + B.</returns>
    /// <exception cref="MismatchedSizeException">The dimensions of the
    /// matrices do not agree.</exception>
    public static FloatComplexLowerTriMatrix operator +( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      // Equal orders give equal packed lengths, so the element-wise vector operation lines up
      // entry by entry.
      if ( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Adding lower triangular matrices",
          A.order_, B.order_ );

      return new FloatComplexLowerTriMatrix( A.dataVector_ + B.dataVector_, A.order_,
        false );
    }

    /// <summary>
    /// Overloads the <c>+</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> and complex scalar operands.
    /// </summary>
    /// <param name="A">The left hand side.</param>
    /// <param name="s">The scalar value.</param>
    /// <returns>Return a new <see cref="FloatComplexLowerTriMatrix"/> with 
    /// each element equal to A + s.</returns>
    public static FloatComplexLowerTriMatrix operator +( FloatComplexLowerTriMatrix A, FloatComplex s )
    {
      // The scalar is added to stored entries only. Upper elements remain zero, so the result
      // differs from adding s to every element of the full square matrix.
      return new FloatComplexLowerTriMatrix( A.dataVector_ + s, A.order_, false );
    }

    /// <summary>
    /// Overloads the <c>+</c> operator to work with complex scalar and 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// </summary>
    /// <param name="s">The scalar value.</param>
    /// <param name="A">The right hand side.</param>
    /// <returns>Return a new <see cref="FloatComplexLowerTriMatrix"/> with
    /// each element equal to A + s.</returns>
    public static FloatComplexLowerTriMatrix operator +( FloatComplex s, FloatComplexLowerTriMatrix A )
    {
      return A + s;
    }


    /// <summary>
    /// Overloads the <c>-</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// Both operands must have the identical dimensions.
    /// </summary>
    /// <param name="A">The left hand side.</param>
    /// <param name="B">The right hand side.</param>
    /// <returns>Return A - B.</returns>
    /// <exception cref="MismatchedSizeException">The dimensions of the
    /// matrices do not agree.</exception>
    public static FloatComplexLowerTriMatrix operator -( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      if ( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Subtracting lower triangular matrices",
          A.order_, B.order_ );

      return new FloatComplexLowerTriMatrix( A.dataVector_ - B.dataVector_, A.order_,
        false );
    }

    /// <summary>
    /// Overloads the <c>-</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> and complex scalar operands.
    /// </summary>
    /// <param name="A">The left hand side.</param>
    /// <param name="s">The scalar value.</param>
    /// <returns>Return a new <see cref="FloatComplexLowerTriMatrix"/> with each 
    /// element equal to A - s.</returns>
    public static FloatComplexLowerTriMatrix operator -( FloatComplexLowerTriMatrix A, FloatComplex s )
    {
      // As with addition, only stored entries are shifted by s.
      return new FloatComplexLowerTriMatrix( A.dataVector_ - s, A.order_, false );
    }

    /// <summary>
    /// Overloads the <c>-</c> operator to work with complex scalar and 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// </summary>
    /// <param name="s">The scalar value.</param>
    /// <param name="A">The right hand side.</param>
    /// <returns>Return a new <see cref="FloatComplexLowerTriMatrix"/> with 
    /// each element
    /// equal to s - A.</returns>
    public static FloatComplexLowerTriMatrix operator -( FloatComplex s, FloatComplexLowerTriMatrix A )
    {
      // Only stored entries become s minus the element. The upper part still reads as zero.
      return new FloatComplexLowerTriMatrix( s - A.dataVector_, A.order_, false );
    }

    /// <summary>
    /// Overloads the <c>*</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// Performs element-wise multiplication (Schur product).
    /// Both operands must have the identical dimensions.
    /// </summary>
    /// <param name="A">The left hand side.</param>
    /// <param name="B">The right hand side.</param>
    /// <returns>Returns the schur product A * B.</returns>
    /// <exception cref="MismatchedSizeException">The dimensions of the
    /// matrices do not agree.</exception>
    public static FloatComplexLowerTriMatrix operator *( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      // This is an element-wise product on packed entries, not the matrix product.
      if ( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Multiplying lower triangular matrices",
          A.order_, B.order_ );

      return new FloatComplexLowerTriMatrix( A.dataVector_ * B.dataVector_, A.order_,
        false );
    }

    /// <summary>
    /// Overloads the <c>*</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> and complex scalar operands.
    /// </summary>
    /// <param name="A">The left hand side.</param>
    /// <param name="s">The scalar value.</param>
    /// <returns>Return a new <see cref="FloatComplexLowerTriMatrix"/> with 
    /// each element equal to A * s.</returns>
    public static FloatComplexLowerTriMatrix operator *( FloatComplexLowerTriMatrix A, FloatComplex s )
    {
      return new FloatComplexLowerTriMatrix( A.dataVector_ * s, A.order_, false );
    }

    /// <summary>
    /// Overloads the <c>*</c> operator to work with complex scalar and 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// </summary>
    /// <param name="s">The scalar value.</param>
    /// <param name="A">The right hand side.</param>
    /// <returns>Return a new <see cref="FloatComplexLowerTriMatrix"/> with each 
    /// element equal to A * s.</returns>
    public static FloatComplexLowerTriMatrix operator *( FloatComplex s, FloatComplexLowerTriMatrix A )
    {
      return A * s;
    }

    /// <summary>
    /// Overloads the <c>/</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// Performs element-wise division.
    /// Both operands must have the identical dimensions.
    /// </summary>
    /// <param name="A">The left hand side.</param>
    /// <param name="B">The right hand side.</param>
    /// <returns>Returns A element-wise divided by B.</returns>
    /// <exception cref="MismatchedSizeException">The dimensions of the
    /// matrices do not agree.</exception>
    public static FloatComplexLowerTriMatrix operator /( FloatComplexLowerTriMatrix A, FloatComplexLowerTriMatrix B )
    {
      if ( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Dividing lower triangular matrices",
          A.order_, B.order_ );

      // Division is element-wise on stored entries. A zero in B's lower part divides by zero in
      // complex arithmetic.
      return new FloatComplexLowerTriMatrix( A.dataVector_ / B.dataVector_, A.order_,
        false );
    }

    /// <summary>
    /// Overloads the <c>/</c> operator to work with 
    /// <see cref="FloatComplexLowerTriMatrix"/> and complex scalar operands.
    /// </summary>
    /// <param name="A">The left hand side.</param>
    /// <param name="s">The scalar value.</param>
    /// <returns>Return a new <see cref="FloatComplexLowerTriMatrix"/> with each 
    /// element equal to A / s.</returns>
    public static FloatComplexLowerTriMatrix operator /( FloatComplexLowerTriMatrix A, FloatComplex s )
    {
      // Each stored entry is divided by s. Upper zeros are unaffected because they are never
      // stored.
      return new FloatComplexLowerTriMatrix( A.dataVector_ / s, A.order_, false );
    }

    /// <summary>
    /// Overloads the <c>/</c> operator to work with complex scalar and 
    /// <see cref="FloatComplexLowerTriMatrix"/> operands.
    /// </summary>
    /// <param name="s">The scalar value.</param>
    /// <param name="A">The right hand side.</param>
    /// <returns>Return a new <see cref="FloatComplexLowerTriMatrix"/> 
    /// with each element equal to s / A.</returns>
    public static FloatComplexLowerTriMatrix operator /( FloatComplex s, FloatComplexLowerTriMatrix A )
    {
      // Only stored entries become s divided by the element. A zero in the lower part of A
      // produces a division by zero there.
      return new FloatComplexLowerTriMatrix( s / A.dataVector_, A.order_, false );
    }

    #endregion
    #endregion



    #region Fields

    // Constants for serialization.
    private const string DataVectorName = "DataVector";
    private const string OrderName = "Order";

    /// <summary>
    /// Rows, Cols and Order all return this value; the matrix is always square.
    /// </summary>
    private int order_;   // The order of the matrix.

    /// <summary>
    /// The row-packed data vector for the matrix.
    /// </summary>
    FloatComplexVector dataVector_;
    #endregion

  } // End class FloatComplexLowerTriMatrix

} // namespace CenterSpace.NMath.Matrix
