using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// A sparse matrix whose nonzero entries lie within a band centered about the main diagonal.
  ///</summary>
  ///
  /// <remarks>
  /// <a name="Properties"></a>
  /// <para><b>Properties</b></para>
  /// <para>
  /// Like a full matrix, the five basic matrix properties, <see cref="Rows"/>,
  /// <see cref="Cols"/>, the <see cref="UpperBandwidth"/>, the <see
  /// cref="LowerBandwidth"/>, and the <see cref="Bandwidth"/>
  /// are read-only properties.  You can resize the matrix with one of the provided <c>Resize</c> methods.
  /// </para>
  /// <para>
  /// The values of the matrix are accessed with the indexer property, <see
  /// cref="this[int,int]"/>.  The matrix values are stored in an encapsulated <see
  /// cref="FloatComplexVector"/>, which can be publicly accessed with the <see
  /// cref="DataVector"/> property.
  /// </para>
  ///
  /// <para><b>Shallow vs. Deep Copy Semantics</b></para>
  ///
  /// <para>
  /// Like most container objects, the <c>FloatComplexBandMatrix</c> class provides
  /// both deep and shallow copy semantics. In general the class provides deep copy
  /// semantics except for the <see cref="DataVector"/> property, the constructor which
  /// takes a <see cref="FloatComplexVector"/> argument and the <see cref="LeadingSubmatrix"/>
  /// method are all shallow copies.  Here are some examples to illustrate. Since the class
  /// is a reference type, if we write:
  /// <code>
  /// FloatComplexBandMatrix A = new FloatComplexBandMatrix(rows, cols, lower, upper);
  /// FloatComplexBandMatrix B = A;
  /// </code>
  /// </para>
  /// <para>
  /// Now if we assign a new element of <c>B</c> it will also change the corresponding
  /// element of <c>A</c>.
  /// </para>
  /// <para>
  /// The <see cref="FloatComplexBandMatrix(FloatComplexVector,int,int,int,int)"/>, <see
  /// cref="DataVector"/> property, and the <see cref="LeadingSubmatrix"/> method return
  /// shallow copies as well.  So, for example:
  /// <code>
  /// FloatComplexBandMatrix LeadingSub = A.LeadingSubmatrix(k);
  /// </code>
  /// </para>
  /// <para>
  /// If you change <c>LeadingSub</c>, for example by assigning values to it, then the corresponding
  /// elements of <c>A</c> will also change.
  /// </para>
  /// <para/>
  /// <para>               
  /// For an explanation of shallow versus deep copy semantics in the NMath libraries,
  /// <a href="shallow_deep_copy.htm">see this topic</a>.
  /// </para>
  /// </remarks>
  [Serializable]
  public class FloatComplexBandMatrix : ICloneable, ISerializable
  {
    #region Serialization Names

    private const string LowerBandwidthName = "LowerBandwidth";
    private const string UpperBandwidthName = "UpperBandwidth";
    private const string RowsName = "Rows";
    private const string ColsName = "Cols";
    private const string DataVectorName = "DataVector";

    #endregion Serialization Names

    #region Fields

    private int lowerBandwidth_;
    private int upperBandwidth_;
    private int bandwidth_;
    private int rows_;
    private int cols_;
    private FloatComplexVector dataVector_;

    #endregion Fields

    #region Construction

    /// <summary>
    /// Constructs a <c>FloatComplexBandMatrix</c> with the specified dimensions. 
    /// </summary>
    /// <param name="rows">the number of rows</param>
    /// <param name="cols">the number of columns</param>
    /// <param name="upperBandwidth">the upper bandwidth</param>
    /// <param name="lowerBandwidth">the lower bandwidth</param>
    /// <exception cref="InvalidArgumentException">Thrown if the number of rows is less than 
    /// <paramref name="upperBandwidth"/> + <paramref name="lowerBandwidth"/> + 1</exception>
    ///
    /// <remarks>
    /// <para>
    /// The <c>FloatComplexBandMatrix</c> constructor sets all the matrix elements to zero.
    /// </para>
    /// </remarks>
    ///
    /// <overloads>
    /// <summary>
    /// There are five constructors that allow you to create a <c>FloatComplexBandMatrix</c>
    /// in a variety of ways.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// With the first constructor, you simply specify the number of rows and columns, along
    /// with the upper and lowerbandwidths of the matrix to be constructed. The rest of
    /// constructors copy an existing matrix or <see cref="FloatComplexVector"/>. See
    /// the constructor for details. 
    /// </para>
    /// </remarks>
    /// </overloads>
    public FloatComplexBandMatrix( int rows, int cols, int lowerBandwidth, int upperBandwidth )
    {
      // The bandwidth is stored alongside the two half-bandwidths. Every method that changes
      // either half-bandwidth must recompute it, because DataIndex and every diagonal slice stride
      // by it.
      bandwidth_ = lowerBandwidth + upperBandwidth + 1;
      if ( rows < bandwidth_ )
        throw new InvalidArgumentException( "Number of rows is less than bandwidth." );

      lowerBandwidth_ = lowerBandwidth;
      upperBandwidth_ = upperBandwidth;
      rows_ = rows;
      cols_ = cols;
      // One block of bandwidth slots per column. Example: 6 columns with lower 1 and upper 2 gives
      // 6*4 = 24 elements, all starting at zero.
      dataVector_ = new FloatComplexVector( cols_*(lowerBandwidth_+upperBandwidth_+1) );
    }

    /// <summary>
    /// Constructs a <c>FloatComplexBandMatrix</c> given a <see cref="FloatComplexVector"/> of
    /// data and dimensions. 
    ///</summary>
    /// <remarks>
    /// Note that the data is only shallow copied.
    /// </remarks>
    /// <param name="data"><see cref="FloatComplexVector"/> of data.</param>
    /// <param name="rows">the number of rows</param>
    /// <param name="cols">the number of columns</param>
    /// <param name="upperBandwidth">the upper bandwidth</param>
    /// <param name="lowerBandwidth">the lower bandwidth</param>
    /// <exception cref="InvalidArgumentException">Thrown if the number of rows is less than 
    /// <paramref name="upperBandwidth"/> + <paramref name="lowerBandwidth"/> + 1</exception>
    /// <exception cref="InvalidArgumentException">Thrown if the length of <paramref name="data"/> is less than the
    /// number of stored matrix elements, that is, the
    /// product of the number of columns and the bandwidth</exception>
    public FloatComplexBandMatrix( FloatComplexVector data, int rows, int cols, int lowerBandwidth, int upperBandwidth )
    {
      bandwidth_ = lowerBandwidth + upperBandwidth + 1;
      if ( rows < bandwidth_ )
        throw new InvalidArgumentException( "Number of rows is less than bandwidth." );

      // The vector may be longer than needed; only the first cols*bandwidth entries are addressed.
      // It is stored without copying, so the caller and this matrix share storage.
      if ( data.Length < cols*(lowerBandwidth + upperBandwidth + 1) )
        throw new InvalidArgumentException( "Banded matrix Data vector has too few elements." );

      lowerBandwidth_ = lowerBandwidth;
      upperBandwidth_ = upperBandwidth;
      rows_ = rows;
      cols_ = cols;
      dataVector_ = data;
    }

    /// <summary>
    /// Constructs a <c>FloatComplexBandMatrix</c> from a <c>FloatComplexMatrix</c> using the specified
    /// bandwidth. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <c>FloatComplexBandMatrix</c> constructor sets all elements of the input matrix outside
    /// the specified bandwidth to zero.
    /// </para>
    /// </remarks>
    /// <param name="A">a <c>FloatComplexMatrix</c>, a deep copy of which is made</param>
    /// <param name="lowerBandwidth">the lower bandwidth</param>
    /// <param name="upperBandwidth">the upper bandwidth</param>
    /// <exception cref="InvalidArgumentException">Thrown if the number of rows is less than 
    /// <paramref name="upperBandwidth"/> + <paramref name="lowerBandwidth"/> + 1</exception>
    public FloatComplexBandMatrix( FloatComplexMatrix A, int lowerBandwidth, int upperBandwidth )
    {
      bandwidth_ = lowerBandwidth + upperBandwidth + 1;
      if ( A.Rows < bandwidth_ )
        throw new InvalidArgumentException( "Number of rows is less than bandwidth." );

      rows_ = A.Rows;
      cols_ = A.Cols;
      upperBandwidth_ = upperBandwidth;
      lowerBandwidth_ = lowerBandwidth;
      dataVector_ = new FloatComplexVector( bandwidth_*cols_ );

      // Only the diagonals inside the requested band are copied. Everything outside them in A is
      // dropped, and corner slots stay zero.
      for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
      {
        Slice s = DiagonalSlice( i );
        dataVector_[s] = A.Diagonal( i );
      }
    }

    /// <summary>
    /// Constructs a <c>FloatComplexBandMatrix</c> from a <c>FloatComplexTriDiagMatrix.</c>
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <c>FloatComplexBandMatrix</c> constructor sets all elements of the input matrix
    /// outside the specified bandwidth to zero.
    /// </para>
    /// </remarks>
    /// <param name="A">a <c>FloatComplexTriDiagMatrix</c>, a deep copy of which is made</param>
    public FloatComplexBandMatrix( FloatComplexTriDiagMatrix A )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;
      // A tridiagonal matrix always has one sub-diagonal and one super-diagonal, giving bandwidth
      // 1 + 1 + 1 = 3.
      bandwidth_ = 3;
      upperBandwidth_ = 1;
      lowerBandwidth_ = 1;
      dataVector_ = new FloatComplexVector( bandwidth_*cols_ );

      for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
      {
        Slice s = DiagonalSlice( i );
        dataVector_[s] = A.Diagonal( i );
      }
    }

    /// <summary>
    /// Constructs a <code>FloatComplexBandMatrix</code> from a <code>FloatHermitianBandMatrix.</code>
    /// </summary>
     /// <param name="A">a <code>FloatHermitianBandMatrix</code>, a deep copy of which is made</param>
   public FloatComplexBandMatrix( FloatHermitianBandMatrix A )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;
      // A Hermitian band stores one half-bandwidth; the full matrix uses it for both sides.
      // Example: half-bandwidth 2 gives bandwidth 5.
      bandwidth_ = (2*A.HalfBandwidth) +1;
      upperBandwidth_ = A.HalfBandwidth;
      lowerBandwidth_ = A.HalfBandwidth;
      dataVector_ = new FloatComplexVector( bandwidth_*cols_ );

      // Lower diagonals are rebuilt from the stored upper ones: for a Hermitian matrix, diagonal
      // -i is the conjugate of diagonal i.
      for ( int i = -lowerBandwidth_; i < 0 ; i++ )
      {
        Slice s = DiagonalSlice( i );
	dataVector_[s] = NMathFunctions.Conj(A.Diagonal(-i));
      }
      for ( int i = 0; i <= upperBandwidth_; i++ )
      {
        Slice s = DiagonalSlice( i );
        dataVector_[s] = A.Diagonal( i );
      }
    }

    /// <summary>
    /// Deserializing constructor. </summary>
    ///
    /// <param name="si">
    /// The <c>SerializationInfo</c> that holds the serialized object data for the
    /// <c>FloatComplexBandMatrix</c> class.
    /// </param>
    ///
    /// <param name="ctx">
    /// The <c>StreamingContext</c> that contains contextual information about the source or
    /// destination.
    /// </param>
    public FloatComplexBandMatrix( SerializationInfo si, StreamingContext ctx )
    {
      lowerBandwidth_ = (int)si.GetValue( LowerBandwidthName, typeof( int ) );
      upperBandwidth_ = (int)si.GetValue( UpperBandwidthName, typeof( int ) );
      // The bandwidth is not serialized, so it is rebuilt here from the two half-bandwidths, using
      // the same rule as the other constructors.
      bandwidth_ = lowerBandwidth_ + upperBandwidth_ + 1;
      rows_ = (int)si.GetValue( RowsName, typeof( int ) );
      cols_ = (int)si.GetValue( ColsName, typeof( int ) );
      dataVector_ = (FloatComplexVector)si.GetValue( DataVectorName, typeof( FloatComplexVector ) );
    }

    #endregion Construction

    #region Properties

    /// <summary>
    /// Gets the number of rows in the matrix.
    /// </summary>
    ///
    /// <value>A system <c>int</c>, the number of rows in the matrix.</value>
    public int Rows
    {
      get { return rows_; }
    }

    /// <summary>
    /// Gets the number of columns in the matrix.
    /// </summary>
    ///
    /// <value>A system <c>int</c>, the number of columns in the matrix.</value>
    public int Cols
    {
      get { return cols_; }
    }

    /// <summary>
    /// Gets the upper bandwidth of the matrix.
    /// </summary>
    ///
    /// <value>A system <c>int</c>, the upper bandwidth of the matrix.</value>
    public int UpperBandwidth
    {
      get { return upperBandwidth_; }
    }

    /// <summary>
    /// Gets the lower bandwidth of the matrix.
    /// </summary>
    ///
    /// <value>A system <c>int</c>, the lower bandwidth of the matrix.</value>
    public int LowerBandwidth
    {
      get { return lowerBandwidth_; }
    }

    /// <summary>
    /// Gets the bandwidth of the matrix.
    /// </summary>
    ///
    /// <value>A system <c>int</c>, the bandwidth of the matrix.</value>
    public int Bandwidth
    {
      get { return bandwidth_; }
    }

    /// <summary>
    /// Gets the encapsulated <see cref="FloatComplexVector"/> that stores the matrix values.
    /// </summary>
    /// 
    /// <value>
    /// An <see cref="FloatComplexVector"/>, the encapsulated <see cref="FloatComplexVector"/> that stores
    /// the matrix values.
    /// </value>
    /// <remarks>
    /// <para>
    /// The first elements of the <see cref="FloatComplexVector"/> represent the 
    /// lower off-diagonal, the <see cref="LowerBandwidth"/>th lower off-diagonal.
    /// The next elements represent the (<see cref="LowerBandwidth"/>-1)th lower
    /// off-diagonal, and so on.  Next comes the main diagonal.  Next comes the 
    /// the upper off-diagonal, the <see cref="UpperBandwidth"/>th upper off-diagonal.
    /// The next elements represent the (<see cref="UpperBandwidth"/>-1)th upper
    /// off-diagonal, and so on.  The positions in the <see cref="FloatComplexVector"/>
    /// corresponding to positions in the upper right corner and lower left corner
    /// of the matrix are unused (they store zero).
    /// </para>
    /// <para>
    /// You should use this method with caution:  although you can modify the vector's
    /// values, you cannot modify its length.  If you want to modify a matrix's size,
    /// use the available <see cref="Resize(int,int)"/> or <see
    /// cref="Resize(int,int,int,int)"/> methods.
    /// </para>
    /// <para>
    /// The matrix is still a reference type and therefore this is a shallow copy.  So if
    /// you change the vector's values you <b>will</b> change the elements of the corresponding
    /// matrix, too.  On the other hand, assigning a new <see cref="FloatComplexVector"/> to the
    /// property will not affect the matrix at all.  Remember that the elements 
    /// of matrix are still accessed in a column-major format even though the matrix is
    /// stored as a banded matrix.  For details about shallow versus deep copy semantics
    /// <a href="NMath_COR_book.htm#Shallow_versus_Deep_Copy_Semantics_.htm">see the NMath Library Programming Guide</a>.
    /// </para>
    /// </remarks>
    public FloatComplexVector DataVector
    {
      get { return dataVector_; }
    }

    /// <summary>
    /// Gets or sets an element of the <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <value>
    /// A <see cref="FloatComplex"/>, the matrix element at the specified
    /// <c>row</c>, <c>col</c> position. 
    /// </value>
    ///
    /// <param name="row">index identifying the row. </param>
    /// <param name="col">index identifying the column. </param>
    /// 
    /// <exception cref="IndexOutOfRangeException"> if the indices are out of range.</exception>
    /// <exception cref="NonModifiableElementException"> if attempt to set a nonzero element outside
    /// the band of a banded matrix.</exception>
    public FloatComplex this[ int row, int col ]
    {
      get
      {
        // Only the upper limits are checked here. A negative row or column is not caught by this
        // test.
        if ( row >= rows_ || col >= cols_ )
        {
          string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
          throw new IndexOutOfRangeException( msg );
        }

        // Positions outside the band are not stored and always read as zero. The check must come
        // before DataIndex, which would otherwise point into a neighbouring column's storage.
        if ( col - row > upperBandwidth_ || row - col > lowerBandwidth_ )
        {
          return new FloatComplex( 0f );
        }

        return dataVector_[DataIndex( row, col )];
      }
      set
      {
        if ( row >= rows_  || col >= cols_ )
        {
          string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
          throw new IndexOutOfRangeException( msg );
        }

        // Writing zero outside the band is accepted and ignored, so whole-matrix copy loops can
        // assign every position. Only a nonzero value outside the band throws.
        if ( col - row > upperBandwidth_ || row - col > lowerBandwidth_ )
        {
          if ( value != new FloatComplex( 0f ) )
          {
            string msg = String.Format( "({0},{1}) is outside the bandwidth of the matrix.", row, col );
            throw new NonModifiableElementException( msg );
          }
          return;
        }

        dataVector_[DataIndex( row, col )] = value;
      }
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Returns a deep copy of this <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <remarks>
    /// <p>
    /// The returned result is <c>FloatComplexBandMatrix</c> that is distinct
    /// from this matrix in the sense that dimensioning or changes to element values in
    /// one do not affect the other.
    /// </p>
    /// </remarks>
    public object Clone()
    {
      // The data vector is cloned before the shallow-sharing constructor runs, so the result owns
      // separate storage.
      return new FloatComplexBandMatrix( (FloatComplexVector)dataVector_.Clone(),
        rows_, cols_, lowerBandwidth_, upperBandwidth_ );
    }

    /// <summary>
    /// Returns a shallow copy of this <c>FloatComplexBandMatrix</c>.
    /// In a shallow copy, the data in the shallow copy is shared with this <c>FloatComplexBandMatrix</c>.
    /// </summary>
    public FloatComplexBandMatrix ShallowCopy()
    {
      return new FloatComplexBandMatrix( dataVector_, rows_, cols_, lowerBandwidth_, upperBandwidth_ );
    }

    /// <summary>
    /// Causes this <c>FloatComplexBandMatrix</c> to make a deep copy of its data.
    /// </summary>
    public void DeepenThisCopy()
    {
      dataVector_ = (FloatComplexVector)dataVector_.Clone();
    }

    /// <summary>
    /// Returns a shallow copy of a leading submatrix.
    /// </summary>
    ///
    /// <remarks>
    ///
    /// <para>
    /// This method returns a shallow copy of the leading <c>k</c> x <c>k</c> submatrix of the
    /// object on which it is called. In other words, modifications in one will result
    /// in a corresponding modification in the other.
    ///
    /// <para>
    /// For an explanation of shallow versus deep copy semantics in the NMath libraries,
    /// <a href="shallow_deep_copy.htm">see this topic</a>.
    /// </para>
    /// </remarks>
    ///
    /// <param name="k">
    /// A system <c>int</c>, the dimension of the leading submatrix.
    /// </param>
    ///
    /// <returns>
    /// A <c>FloatComplexBandMatrix</c>, a shallow copy of the leading <c>k</c> x <c>k</c>
    /// submatrix of the object on which the method is called.
    /// </returns>
    public FloatComplexBandMatrix LeadingSubmatrix( int k )
    {
      // Column-major band storage puts the first k columns in the first k*bandwidth entries, so a
      // prefix slice is the leading k x k band. Example: bandwidth 3, k = 4 gives entries 0..11.
      // The slice shares storage with this matrix.
      FloatComplexVector leadData = dataVector_[new Slice( 0, k*bandwidth_ )];
      return new FloatComplexBandMatrix( leadData, k, k, lowerBandwidth_, upperBandwidth_ );
    }

    /// <summary>
    /// Returns a string representation of the <see cref="FloatComplexBandMatrix"/>.
    /// </summary>
    ///
    /// <returns>A <c>string</c>, the string representation of the
    /// <see cref="FloatComplexBandMatrix"/>.</returns>
    public override string ToString()
    {
      return FormatMatrix( false, null );
    }

    /// <summary>
    /// Returns a formatted string representation of the <see cref="FloatComplexBandMatrix"/>.
    /// </summary>
    ///
    /// <param name="formatString">
    /// A <c>System.String</c> containing formatting directives.
    /// </param>
    ///
    /// <returns>A <c>string</c>, the formatted string representation of this
    /// <see cref="FloatComplexBandMatrix"/></returns>
    public string ToString(string formatString)
    {
      return FormatMatrix( true, formatString );
    }

    /// <summary>
    /// Returns whether an object is equal to this <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// Takes one input argument and returns a Boolean value depending on whether the input argument
    /// equals this matrix.  Two matrices are the same if all elements of the matrices
    /// are equal, and the dimensions of the matrices are equal.
    /// </para>
    /// </remarks>
    ///
    /// <param name="o">The matrix to be compared for equality.</param>
    ///
    /// <returns>
    /// <c>true</c> if <paramref name="o"/> is equal to this matrix; otherwise,
    /// <c>false</c>.
    /// </returns>
    public override bool Equals( Object o )
    {
      if ( o == null || o.GetType() != this.GetType() )
        return false;

      FloatComplexBandMatrix mat = (FloatComplexBandMatrix)o;

      if ( mat.rows_ != rows_ || mat.cols_ != cols_ || 
        mat.lowerBandwidth_ != lowerBandwidth_ || mat.upperBandwidth_ != upperBandwidth_ )
        return false;      

      // Comparing diagonal by diagonal covers only stored elements. Unused corner slots in the
      // data vector do not affect equality.
      for ( int diag = -lowerBandwidth_; diag <= upperBandwidth_; diag++ )
      {
        FloatComplexVector diagVec = Diagonal( diag );
        if ( diagVec != mat.Diagonal( diag ) )
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns a hash code for this <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// A hash code is a system <c>int</c>.  If two objects compare as equal, their
    /// hash codes must also be the same.  You should not rely on this when writing code;
    /// instead use the <see cref="Equals(Object)"/> method provided by this class.
    /// </para>
    /// </remarks>
    ///
    /// <returns>
    /// A system <c>int</c>, the object's hash code.
    /// </returns>
    public override int GetHashCode()
    {
      int code = 0;
      // Hash code uses the same diagonals and dimensions as Equals, so matrices that compare equal
      // hash the same.
      for ( int diag = -lowerBandwidth_; diag <= upperBandwidth_; diag++ )
      {
        code ^= Diagonal( diag ).GetHashCode();
      }
      code ^= rows_;
      code ^= cols_;
      code ^= lowerBandwidth_;
      code ^= upperBandwidth_;
      return code;
    }

    //------------------------------------------------------------------------
    //:Diagonal
    //------------------------------------------------------------------------

    /// <summary>
    /// Returns one of the matrix diagonals as a <see cref="FloatComplexVector"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The matrix diagonal is returned as a shallow copy, so that if you modify
    /// the vector, you have modified the matrix, and vice versa.  For an explanation
    /// of shallow copy semantics in NMath, <a href="shallow_deep_copy.htm">see this
    /// topic</a>.
    /// </para>
    /// </remarks>
    /// <returns>The matrix diagonal as a <see cref="FloatComplexVector"/>.</returns>
    /// <param name="k">
    /// A system <c>int</c>, the diagonal to return: positive indices refer to upper
    /// diagonals and negative indices refer to lower diagonals.
    /// </param>
    /// <exception cref="IndexOutOfRangeException">
    /// Thrown if the diagonal index is out of range.
    /// </exception>
    public FloatComplexVector Diagonal( int k )
    {
      int start, len;
      if ( k >= 0 )  // upper diagonals
      {
        if ( k > cols_ - 1 )
        {
          string msg = String.Format( "Diagonal {0} exceeds the number of columns {1}", k, cols_ );
          throw new IndexOutOfRangeException( msg );
        }

        start = DataIndex( 0, k );
        // Length of diagonal k >= 0 is min(rows, cols - k). Example: 5x4 matrix, k = 1 gives
        // min(5, 3) = 3.
        len = rows_ < (cols_ - k) ? rows_ : (cols_ - k);

        // Diagonal starts after band in matrix
        if ( k > upperBandwidth_ ) 
          return new FloatComplexVector( len );
      }
      else          // lower diagonals
      {
        if ( -k > rows_ - 1 ) 
        {
          string msg = String.Format( "Diagonal {0} exceeds the number of rows {1}", k, rows_ );
          throw new IndexOutOfRangeException( msg );
        }

        start = DataIndex( -k, 0 );
        // Length of diagonal k < 0 is min(cols, rows + k). Example: 5x4 matrix, k = -2 gives
        // min(4, 3) = 3.
        len = cols_ < (rows_ + k) ? cols_ : (rows_ + k);

        // Diagonal starts after band in matrix
        if ( -k > lowerBandwidth_ )  
          return new FloatComplexVector( len ); 
      }

      // A diagonal is a strided view with stride bandwidth_, because consecutive entries of
      // diagonal k sit one column apart, which is bandwidth_ slots later in storage. The returned
      // vector shares storage with dataVector_, so writes to it change the matrix.
      Slice s = new Slice( start, len, bandwidth_ );
      return dataVector_[s];
    }

    /// <summary>
    /// Returns the diagonal of the main diagonal as a <see cref="FloatComplexVector"/>.
    /// </summary>
    /// <returns>The matrix diagonal as a <see cref="FloatComplexVector"/>.</returns>
    public FloatComplexVector Diagonal()
    { 
      return Diagonal( 0 );
    }


    #endregion Public Methods

    #region ISerializable Members

    /// <summary>
    /// ISerializable implementation. </summary>
    ///
    /// <remarks>
    /// This method is for internal use only.
    /// </remarks>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( LowerBandwidthName, lowerBandwidth_, lowerBandwidth_.GetType() );
      si.AddValue( UpperBandwidthName, upperBandwidth_, upperBandwidth_.GetType() );
      si.AddValue( RowsName, rows_, rows_.GetType() );
      si.AddValue( ColsName, cols_, cols_.GetType() );
      si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
    }

    #endregion

    #region Transpose

    /// <summary>
    /// Returns the transpose of this <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <remarks>
    ///
    /// <para>
    /// Since <c>FloatComplexBandMatrix</c> is a <c>reference type</c>, both the original and
    /// the transposed objects contain references to their underlying data.  Thus,
    /// modifications (via shallow copy operations) will be reflected in both.  
    ///
    /// <para>
    /// For an explanation of shallow versus deep copy semantics in the NMath
    /// libraries, <a href="NMath_COR_book.htm#Shallow_versus_Deep_Copy_Semantics_.htm">see 
    /// the NMath Library Programming Guide</a>.
    /// </para>
    /// </remarks>
    ///
    /// <returns>
    /// A <c>FloatComplexBandMatrix</c>, representing the transpose of this
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public FloatComplexBandMatrix Transpose()
    {
      // The half-bandwidths swap: upper diagonal i of this matrix becomes lower diagonal -i of the
      // transpose.
      FloatComplexBandMatrix B = new FloatComplexBandMatrix( cols_, rows_, upperBandwidth_, lowerBandwidth_ );

      Slice s = Slice.All;
      for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
      {
        FloatComplexVector diag = Diagonal( i );
        // Assigning through the [s] indexer writes into B's storage. Assigning a new vector to a
        // local variable would not change B.
        B.Diagonal( -i )[s] = diag;
      }

      return B;
    }

    #endregion

    #region ConjTranspose
 
    /// <summary>
    /// Returns the conjugate transpose of this <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <remarks>
    ///
    /// <para>
    /// Since <c>FloatComplexBandMatrix</c> is a <c>reference type</c>, both the original and
    /// the conjugate transposed objects contain references to their underlying data.  Thus,
    /// modifications (via shallow copy operations) will be reflected in both.  
    ///
    /// <para>
    /// For an explanation of shallow versus deep copy semantics in the NMath
    /// libraries, <a href="NMath_COR_book.htm#Shallow_versus_Deep_Copy_Semantics_.htm">see 
    /// the NMath Library Programming Guide</a>.
    /// </para>
    /// </remarks>
    ///
    /// <returns>
    /// A <c>FloatComplexBandMatrix</c>, representing the conjugate transpose of this
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public FloatComplexBandMatrix ConjTranspose()
    {
      FloatComplexBandMatrix B = new FloatComplexBandMatrix( cols_, rows_, upperBandwidth_, lowerBandwidth_ );
    
      Slice s = Slice.All;
      for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
      {
        FloatComplexVector diag = Diagonal( i );
        FloatComplexVector bDiag = B.Diagonal( -i );
	// Each element is conjugated and written into bDiag, which is a view onto B's storage.
	for (int j=0; j<diag.Length; j++)
	  bDiag[j] = NMathFunctions.Conj(diag[j]);
      }

      return B;
    }

    #endregion
  
    //------------------------------------------------------------------------
    //:Resize
    //------------------------------------------------------------------------

    #region Resize

    /// <summary>
    /// Resizes the <c>FloatComplexBandMatrix</c> to the dimensions given.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// Existing data is preserved whenever the resized matrix contains the element
    /// position and the values being preserved are within the bands.  On the other hand,
    /// only those values that fit in the band are preserved (that is, the preserved 
    /// values are those shifted down from their original index by (new upper bandwidth -
    /// old upper bandwidth) rows.
    /// </para>
    /// </remarks>
    ///
    /// <param name="rows">
    /// A system <c>int</c>, the new number of rows for this <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="cols">
    /// A system <c>int</c>, the new number of columns for this
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    public void Resize( int rows, int cols )
    {
      // The bandwidths stay the same. A new matrix is built and the overlapping prefix of each
      // diagonal is copied into it. The constructor throws if the new row count is below the
      // bandwidth.
      FloatComplexBandMatrix resized = new FloatComplexBandMatrix( rows, cols, lowerBandwidth_, upperBandwidth_ );

      Slice s = new Slice( 0, 1 );
      Slice all = Slice.All;
      for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
      {
        FloatComplexVector newDiag = resized.Diagonal( i );
        FloatComplexVector diag = Diagonal( i );
        // Copy min(old, new) elements from the start of each diagonal. The shorter side's full
        // length is mapped onto the longer side's leading slice.
        if ( newDiag.Length <= diag.Length )
        {
          s.Set( 0, newDiag.Length, 1 );
          newDiag[all] = diag[s];
        }
        else
        {
          s.Set( 0, diag.Length, 1 );
          newDiag[s] = diag[all];
        }
      }

      // Storage is replaced, not resized, so vectors obtained earlier from DataVector or Diagonal
      // still refer to the old data.
      dataVector_ = resized.dataVector_; 
      rows_ = rows;
      cols_ = cols;
    }

    /// <summary>
    /// Resizes the <c>FloatComplexBandMatrix</c> to the dimensions given, including
    /// the specified bandwidths.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// Existing data is preserved whenever the resized matrix contains the element
    /// position and the values being preserved are within the bands.  On the other hand,
    /// only those values that fit in the band are preserved (that is, the preserved 
    /// values are those shifted down from their original index by (new upper bandwidth -
    /// old upper bandwidth) rows.
    /// </para>
    /// </remarks>
    ///
    /// <param name="rows">
    /// A system <c>int</c>, the new number of rows for this <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="cols">
    /// A system <c>int</c>, the new number of columns for this
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="lowerBandwidth">
    /// The new lower bandwidth.
    ///</param>
    ///
    /// <param name="upperBandwidth">
    /// The new upper bandwidth.
    /// </param>
    ///
    /// <exception cref="InvalidArgumentException">Thrown if <paramref name="rows"/> is less than
    /// <paramref name="lowerBandwidth"/> + <paramref name="upperBandwidth"/> + 1</exception>
    public void Resize( int rows, int cols, int lowerBandwidth, int upperBandwidth )
    {
      FloatComplexBandMatrix resized = new FloatComplexBandMatrix( rows, cols, lowerBandwidth, upperBandwidth );

      // Only diagonals present in both the old and the new band can carry values. The rest of the
      // new band stays zero.
      int minLower = lowerBandwidth < lowerBandwidth_ ? lowerBandwidth : lowerBandwidth_;
      int minUpper = upperBandwidth < upperBandwidth_ ? upperBandwidth : upperBandwidth_;

      Slice s = new Slice( 0, 1 );
      Slice all = Slice.All;
      for ( int i = -minLower; i <= minUpper; i++ )
      {
        FloatComplexVector newDiag = resized.Diagonal( i );
        FloatComplexVector diag = Diagonal( i );
        if ( newDiag.Length <= diag.Length )
        {
          s.Set( 0, newDiag.Length, 1 );
          newDiag[all] = diag[s];
        }
        else
        {
          s.Set( 0, diag.Length, 1 );
          newDiag[s] = diag[all];
        }
      }

      dataVector_ = resized.dataVector_;
      rows_ = rows;
      cols_ = cols;
      upperBandwidth_ = upperBandwidth;
      lowerBandwidth_ = lowerBandwidth;
      // The bandwidth must be recomputed with the new half-bandwidths, or DataIndex would use the
      // old stride with the new storage.
      bandwidth_ = upperBandwidth + lowerBandwidth + 1;
    }

    #endregion Resize

    #region Private Methods

    //------------------------------------------------------------------------
    //:FormatMatrix
    //------------------------------------------------------------------------

    private string FormatMatrix( bool useFormatString, string formatString )
    {
      FloatComplex zero = new FloatComplex( 0f );

      StringBuilder s = new StringBuilder();

      // The header reads lower, upper, then rows x cols, followed by the elements row by row, each
      // with a trailing space and an extra space between rows.
      string hdr = String.Format( "{0} {1} {2}x{3} [ ", lowerBandwidth_, upperBandwidth_, rows_, cols_ );
      s.Append( hdr );

      for ( int r = 0; r < rows_; r++ )
      {
        for ( int c = 0; c < cols_; c++ )
        {
          if ( c - r > upperBandwidth_ || r - c > lowerBandwidth_ )
            if ( useFormatString )
              s.Append( zero.ToString( formatString ) );
            else
              s.Append( zero );
          else
            if ( useFormatString)
              s.Append( dataVector_[DataIndex( r, c )].ToString( formatString ) );
            else
              s.Append( dataVector_[DataIndex( r, c )] );
            
          s.Append( ' ' );

          if ( c == cols_ - 1 && r < rows_ - 1 )
            s.Append( ' ' );
        }
      }

      s.Append( ']' );
      return s.ToString();
    }

    private int DataIndex( int r, int c )
    {
      // Band storage is column-major with bandwidth_ slots per column: element (r,c) sits in
      // column c's block at offset r - c + upperBandwidth_. Example: upper 1, lower 2, bandwidth
      // 4; element (3,2) maps to 2*4 + 3 - 2 + 1 = 10. Callers must first check the element is
      // inside the band, or the index lands in another column's block.
      return (c*bandwidth_) + r - c + upperBandwidth_;  // r - c + upperBandwidth_ is the row offset
    }

    private bool CheckSize( int r, int c )
    {
      return (rows_ == r && cols_ == c);
    }

    // This is the diagonal in the band
    private Slice DiagonalSlice( int k )
    {
      int start, len;
      if ( k >= 0 )  // upper diagonals
      {
        if ( k > upperBandwidth_ )
        {
          string msg = String.Format( "Diagonal {0} exceeds the upper bandwidth {1}", k, upperBandwidth_ );
          throw new IndexOutOfRangeException( msg );
        }

        start = DataIndex( 0, k );
        len = rows_ < (cols_ - k) ? rows_ : (cols_ - k);
      }
      else          // lower diagonals
      {
        // This branch checks against rows_ rather than lowerBandwidth_, so a lower index beyond
        // the band but within the row count is not rejected here.
        if ( -k > rows_ - 1 )
        {
          string msg = String.Format( "Diagonal {0} exceeds the lower bandwidth rows {1}", k, lowerBandwidth_ );
          throw new IndexOutOfRangeException( msg );
        }

        start = DataIndex( -k, 0 );
        len = cols_ < (rows_ + k) ? cols_ : (rows_ + k);
      }

      // Same start and length rule as Diagonal, but this returns only the slice, so callers can
      // assign straight into dataVector_. There is no zero-vector fallback here, so k must lie
      // within the band.
      return new Slice( start, len, bandwidth_ );
    }

    #endregion Private Methods


    #region Arithmetic Operations

    /// <summary>
    /// Returns the negation of a <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>
    /// </param>
    public static FloatComplexBandMatrix Negate( FloatComplexBandMatrix A )
    {
      return -A;
    }

    /// <summary>
    /// Returns the matrix sum of two <c>FloatComplexBandMatrix</c>s.
    /// </summary>
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="A"/> and
    /// <paramref name="B"/> have unequal dimensions.</exception>
    public static FloatComplexBandMatrix Add( FloatComplexBandMatrix A, FloatComplexBandMatrix B )
    {
      return A + B;
    }

    /// <summary>
    /// Returns the elementwise sum of a <see cref="FloatComplex"/> and a <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The elementwise sum of a <see cref="FloatComplex"/> and a
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public static FloatComplexBandMatrix Add( FloatComplex a, FloatComplexBandMatrix A )
    {
      return a + A;
    }

    /// <summary>
    /// Returns the elementwise sum of a <c>FloatComplexBandMatrix</c> and a <see cref="FloatComplex"/>.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    /// <param name="a">
    /// <c>FloatComplex</c>.
    /// </param>
    ///
    /// <returns>
    /// The elementwise sum of a <see cref="FloatComplex"/> and a
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public static FloatComplexBandMatrix Add( FloatComplexBandMatrix A, FloatComplex a )
    {
      return A + a;
    }


    /// <summary>
    /// Returns the matrix difference of two <c>FloatComplexBandMatrix</c>s.
    /// </summary>
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="A"/> and
    /// <paramref name="B"/> have unequal dimensions.</exception>
    public static FloatComplexBandMatrix Subtract( FloatComplexBandMatrix A, FloatComplexBandMatrix B )
    {
      return A - B;
    }


    /// <summary>
    /// Returns the elementwise difference of a <see cref="FloatComplex"/> and a <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The elementwise difference of a <see cref="FloatComplex"/> and a
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public static FloatComplexBandMatrix Subtract( FloatComplex a, FloatComplexBandMatrix A )
    {
      return a - A;
    }

    /// <summary>
    /// Returns the elementwise difference of a <c>FloatComplexBandMatrix</c> and a <see cref="FloatComplex"/>.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    /// <param name="a">
    /// <c>FloatComplex</c>.
    /// </param>
    ///
    /// <returns>
    /// The elementwise difference of a <see cref="FloatComplex"/> and a
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public static FloatComplexBandMatrix Subtract( FloatComplexBandMatrix A, FloatComplex a )
    {
      return A - a;
    }

    /// <summary>
    /// Returns the matrix product of two <c>FloatComplexBandMatrix</c>s.
    /// </summary>
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="A"/> and
    /// <paramref name="B"/> have unequal dimensions.</exception>
    public static FloatComplexBandMatrix Multiply( FloatComplexBandMatrix A, FloatComplexBandMatrix B )
    {
      return A * B;
    }

    /// <summary>
    /// Returns the elementwise product of a <see cref="FloatComplex"/> and a <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The elementwise product of a <see cref="FloatComplex"/> and a
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public static FloatComplexBandMatrix Multiply( FloatComplex a, FloatComplexBandMatrix A )
    {
      return a * A;
    }

    /// <summary>
    /// Returns the elementwise product of a <c>FloatComplexBandMatrix</c> and a <see cref="FloatComplex"/>.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    /// <param name="a">
    /// <c>FloatComplex</c>.
    /// </param>
    ///
    /// <returns>
    /// The elementwise product of a <see cref="FloatComplex"/> and a
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public static FloatComplexBandMatrix Multiply( FloatComplexBandMatrix A, FloatComplex a )
    {
      return A * a;
    }

    /// <summary>
    /// Returns the matrix quotient of two <c>FloatComplexBandMatrix</c>s.
    /// </summary>
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="A"/> and
    /// <paramref name="B"/> have unequal dimensions.</exception>
    public static FloatComplexBandMatrix Divide( FloatComplexBandMatrix A, FloatComplexBandMatrix B )
    {
      return A / B;
    }


    /// <summary>
    /// Returns the elementwise quotient of a <see cref="FloatComplex"/> and a <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The elementwise quotient of a <see cref="FloatComplex"/> and a
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public static FloatComplexBandMatrix Divide( FloatComplex a, FloatComplexBandMatrix A )
    {
      return a / A;
    }

    /// <summary>
    /// Returns the elementwise quotient of a <c>FloatComplexBandMatrix</c> and a <see cref="FloatComplex"/>.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    /// <param name="a">
    /// <c>FloatComplex</c>.
    /// </param>
    ///
    /// <returns>
    /// The elementwise quotient of a <see cref="FloatComplex"/> and a
    /// <c>FloatComplexBandMatrix</c>.
    /// </returns>
    public static FloatComplexBandMatrix Divide( FloatComplexBandMatrix A, FloatComplex a )
    {
      return A / a;
    }    

    #endregion

    #region Operators

    /// <summary>
    /// Implicit conversion of a <c>FloatBandMatrix</c> to a <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatBandMatrix</c> to be converted.
    /// </param>
    ///
    /// <returns>
    /// A <c>FloatComplexBandMatrix</c> with the dimensions and bandwidths of <paramref name="A"/>.
    /// </returns>
    public static implicit operator FloatComplexBandMatrix( FloatBandMatrix A )
    {
      // The data vector is converted by cast. The shared-storage constructor keeps the dimensions
      // and bandwidths of A.
      return new FloatComplexBandMatrix( (FloatComplexVector)A.DataVector, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth );
    }

    /// <summary>
    /// Unary <c>+</c> operator; returns a reference to the <c>FloatComplexBandMatrix</c>.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c> to be referenced.
    /// </param>
    ///
    /// <returns>
    /// <paramref name="A"/>.
    /// </returns>
    public static FloatComplexBandMatrix operator +( FloatComplexBandMatrix A )
    {
      return A;
    }


    /// <summary>
    /// Negation operator.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c> to be negated.
    /// </param>
    ///
    /// <returns>
    /// A negated copy of <paramref name="A"/>.
    /// </returns>
    public static FloatComplexBandMatrix operator -( FloatComplexBandMatrix A )
    {
      FloatComplexBandMatrix B = new FloatComplexBandMatrix( A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth );

      for ( int r = 0; r < A.Rows; r++ )
      {
        for ( int c = 0; c < A.Cols; c++ )
        {
          // Out-of-band positions are skipped because B already holds zeros there.
          if ( c - r > A.UpperBandwidth || r - c > A.LowerBandwidth )
          {
            continue;
          }
          B[r,c] = -A[r,c];
        }
      }
      return B;
    }


    /// <summary>
    /// Determines whether two <c>FloatComplexBandMatrix</c>s are equal.
    /// </summary>
    /// <param name="A"><c>FloatComplexBandMatrix</c>.</param>
    /// <param name="B"><c>FloatComplexBandMatrix</c>.</param>
    public static bool operator ==( FloatComplexBandMatrix A, FloatComplexBandMatrix B )
    {
      // The casts to object avoid calling this operator recursively when testing for null.
      if ( (object)A == null )
      {
        return (object)B == null;
      }
      else
      {
        return A.Equals( B );
      }
    }

    /// <summary>
    /// Determines whether two <c>FloatComplexBandMatrix</c>s are not equal.
    /// </summary>
    /// <param name="A"><c>FloatComplexBandMatrix</c>.</param>
    /// <param name="B"><c>FloatComplexBandMatrix</c>.</param>
    public static bool operator !=( FloatComplexBandMatrix A, FloatComplexBandMatrix B )
    {
      return !( A == B );
    }

    //------------------------------------------------------------------------
    //:FloatComplexBandMatrix arithmetic operators
    //------------------------------------------------------------------------

    /// <summary>
    /// Addition operator.
    /// </summary>
    ///
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="A"/> and 
    /// <paramref name="B"/> have unequal dimensions.</exception>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    /// <param name="B">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The sum of the two <c>FloatComplexBandMatrix</c>s, A + B.
    /// </returns>
    public static FloatComplexBandMatrix operator +( FloatComplexBandMatrix A,
      FloatComplexBandMatrix B )
    {
      if ( ! A.CheckSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException( "Adding banded matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

      FloatComplexBandMatrix upper, lower, upperMax, lowerMax;
      
      // The result band is the union of both bands. Diagonals shared by both are summed; diagonals
      // only the wider operand has are copied from it.
      if ( A.upperBandwidth_ >= B.upperBandwidth_ )
      {
        upperMax = A;
        upper = B;
      }
      else
      {
        upperMax = B;
        upper = A;
      }

      if ( A.lowerBandwidth_ >= B.lowerBandwidth_ )
      {
        lowerMax = A;
        lower = B;
      }
      else
      {
        lowerMax = B;
        lower = A;
      }

      FloatComplexBandMatrix res = new FloatComplexBandMatrix( A.rows_, A.cols_, lowerMax.lowerBandwidth_, upperMax.upperBandwidth_ );
      Slice s = Slice.All;

      // Upper diagonals, including the main one, are handled in this loop; the lower loop starts
      // at -1 so the main diagonal is not processed twice.
      for ( int diag = 0; diag <= res.upperBandwidth_; diag++ )
      {
        if ( diag <= upper.upperBandwidth_ )
          FloatComplexVector.Add( A.Diagonal( diag ), B.Diagonal( diag ), res.Diagonal( diag ) );
        else
        {
          res.Diagonal( diag )[s] = upperMax.Diagonal( diag );
        }
      }

      for ( int diag = -1; diag >= -lowerMax.lowerBandwidth_; diag-- )
      {
        if ( -diag <= lower.lowerBandwidth_ )
          FloatComplexVector.Add( A.Diagonal( diag ), B.Diagonal( diag ), res.Diagonal( diag ) );
        else
        {
          res.Diagonal( diag )[s] = lowerMax.Diagonal( diag );
        }
      }

      return res;
    }


    /// <summary>
    /// Addition operator.
    /// </summary>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The sum of the <see cref="FloatComplex"/> and the
    /// <c>FloatComplexBandMatrix</c>, a + A.
    /// </returns>
    public static FloatComplexBandMatrix operator +( FloatComplex a, FloatComplexBandMatrix A )
    {
      FloatComplexBandMatrix result = new FloatComplexBandMatrix( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

      // The scalar is added only to stored in-band elements. Positions outside the band stay zero,
      // so this is not a full elementwise sum.
      for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
        FloatComplexVector.Add( a, A.Diagonal( i ), result.Diagonal( i ) );

      return result;
    }

    /// <summary>
    /// Addition operator.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    ///
    /// <returns>
    /// The sum of the <see cref="FloatComplex"/> and the
    /// <c>FloatComplexBandMatrix</c>, A + a.
    /// </returns>
    public static FloatComplexBandMatrix operator +( FloatComplexBandMatrix A, FloatComplex a )
    {
      return a + A;
    }


    /// <summary>
    /// Subtraction operator.
    /// </summary>
    ///
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="A"/> and 
    /// <paramref name="B"/> have unequal dimensions.</exception>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="B">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The result of subtracting <paramref name="B"/> from <paramref name="A"/>, A - B.
    /// </returns>
    public static FloatComplexBandMatrix operator -( FloatComplexBandMatrix A,
      FloatComplexBandMatrix B )
    {
      if ( ! A.CheckSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException( "Subtracting banded matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

      FloatComplexBandMatrix upper, lower, upperMax, lowerMax;
      bool upperNeg, lowerNeg;

      if ( A.upperBandwidth_ >= B.upperBandwidth_ )
      {
        upperMax = A;
        upper = B;
        // When B has the wider band, its extra diagonals enter the difference with a minus sign.
        upperNeg = false;
      }
      else
      {
        upperMax = B;
        upper = A;
        upperNeg = true;
      }

      if ( A.lowerBandwidth_ >= B.lowerBandwidth_ )
      {
        lowerMax = A;
        lower = B;
        lowerNeg = false;
      }
      else
      {
        lowerMax = B;
        lower = A;
        lowerNeg = true;
      }

      FloatComplexBandMatrix res = new FloatComplexBandMatrix( A.rows_, A.cols_, lowerMax.lowerBandwidth_, upperMax.upperBandwidth_ );
      Slice s = Slice.All;

      for ( int diag = 0; diag <= res.upperBandwidth_; diag++ )
      {
        if ( diag <= upper.upperBandwidth_ )
          FloatComplexVector.Subtract( A.Diagonal( diag ), B.Diagonal( diag ), res.Diagonal( diag ) );
        else
        {
          FloatComplexVector vec1 = upperMax.Diagonal( diag );
          FloatComplexVector vec2 = res.Diagonal( diag );
          // Copying element by element with negation writes into res through the view. A plain
          // assignment here would leave the sign of B unchanged.
          if ( upperNeg )
          {
            for ( int i = 0; i < vec1.Length; i++ )
              vec2[i] = -vec1[i];
          }
          else
            vec2[s] = vec1;
        }
      }

      for ( int diag = -1; diag >= -lowerMax.lowerBandwidth_; diag-- )
      {
        if ( -diag <= lower.lowerBandwidth_ )
          FloatComplexVector.Subtract( A.Diagonal( diag ), B.Diagonal( diag ), res.Diagonal( diag ) );
        else
        {
          FloatComplexVector vec1 = lowerMax.Diagonal( diag );
          FloatComplexVector vec2 = res.Diagonal( diag );
          if ( lowerNeg )
          {
            for ( int i = 0; i < vec1.Length; i++ )
              vec2[i] = -vec1[i];
          }
          else
            vec2[s] = vec1;
        }
      }

      return res;
    }

    /// <summary>
    /// Subtraction operator.
    /// </summary>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The result of subtracting <paramref name="A"/> from <paramref name="a"/>,
    /// a - A.
    /// </returns>
    public static FloatComplexBandMatrix operator -( FloatComplex a, FloatComplexBandMatrix A )
    {
      FloatComplexBandMatrix result = new FloatComplexBandMatrix( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

      for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
        FloatComplexVector.Subtract( a, A.Diagonal( i ), result.Diagonal( i ) );

      return result;
    }

    /// <summary>
    /// Subtraction operator.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="a">
    /// <c>FloatComplex</c>.
    /// </param>
    ///
    /// <returns>
    /// The result of subtracting, from each element of <paramref name="A"/>, 
    /// the value of <paramref name="a"/>, A - a.
    /// </returns>
    public static FloatComplexBandMatrix operator -( FloatComplexBandMatrix A, FloatComplex a )
    {
      FloatComplexBandMatrix result = new FloatComplexBandMatrix( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

      for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
        FloatComplexVector.Subtract( A.Diagonal( i ), a, result.Diagonal( i ) );

      return result;
    }


    /// <summary>
    /// Multiplication operator.
    /// </summary>
    ///
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="A"/> and 
    /// <paramref name="B"/> have unequal dimensions.</exception>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="B">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The product of the two <c>FloatComplexBandMatrix</c>s, A * B.
    /// </returns>
    public static FloatComplexBandMatrix operator *( FloatComplexBandMatrix A,
      FloatComplexBandMatrix B )
    {
      if ( ! A.CheckSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException( "Multiplying banded matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

      // The elementwise product is zero wherever either operand is zero, so the result only needs
      // the intersection of the two bands.
      int lowerBandwidth = A.lowerBandwidth_ < B.lowerBandwidth_ ? A.lowerBandwidth_ : B.lowerBandwidth_;
      int upperBandwidth = A.upperBandwidth_ < B.upperBandwidth_ ? A.upperBandwidth_ : B.upperBandwidth_;

      FloatComplexBandMatrix result = new FloatComplexBandMatrix( A.rows_, A.cols_, lowerBandwidth, upperBandwidth );

      for ( int diag = 0; diag <= result.upperBandwidth_; diag++ )
        FloatComplexVector.Multiply( A.Diagonal( diag ), B.Diagonal( diag ), result.Diagonal( diag ) );

      for ( int diag = -1; diag >= -result.lowerBandwidth_; diag-- )
        FloatComplexVector.Multiply( A.Diagonal( diag ), B.Diagonal( diag ), result.Diagonal( diag ) );

      return result;
    }

    /// <summary>
    /// Multiplication operator.
    /// </summary>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The product of the <see cref="FloatComplex"/> and the
    /// <c>FloatComplexBandMatrix</c>, a * A.
    /// </returns>
    public static FloatComplexBandMatrix operator *( FloatComplex a, FloatComplexBandMatrix A )
    {
      FloatComplexBandMatrix result = new FloatComplexBandMatrix( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

      for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
        FloatComplexVector.Multiply( a, A.Diagonal( i ), result.Diagonal( i ) );

      return result;
    }

    /// <summary>
    /// Multiplication operator.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="a">
    /// <c>FloatComplex</c>.
    /// </param>
    ///
    /// <returns>
    /// The product of the <c>FloatComplex</c> and the
    /// <c>FloatComplexBandMatrix</c>, A * a.
    /// </returns>
    public static FloatComplexBandMatrix operator *( FloatComplexBandMatrix A, FloatComplex a )
    {
      return a * A;
    }


    /// <summary>
    /// Division operator.
    /// </summary>
    ///
    /// <exception cref="MismatchedSizeException">Thrown if <paramref name="A"/> and 
    /// <paramref name="B"/> have unequal dimensions.</exception>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="B">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The result of dividing <paramref name="A"/> by <paramref name="B"/>, A / B.
    /// </returns>
    public static FloatComplexBandMatrix operator /( FloatComplexBandMatrix A,
      FloatComplexBandMatrix B )
    {
      if ( ! A.CheckSize( B.rows_, B.cols_ ) )
        throw new MismatchedSizeException( "Dividing banded matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

      // A's band must lie inside B's, because dividing by B's implicit zeros outside its band has
      // no stored value. The result takes A's bandwidths.
      if ( A.upperBandwidth_ > B.upperBandwidth_ || A.lowerBandwidth_ > B.lowerBandwidth_ )
        throw new MismatchedSizeException( "Dividing banded matrices, incompatible bandwidths" );

      FloatComplexBandMatrix result = new FloatComplexBandMatrix( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

      for ( int diag = 0; diag <= result.upperBandwidth_; diag++ )
        FloatComplexVector.Divide( A.Diagonal( diag ), B.Diagonal( diag ), result.Diagonal( diag ) );

      for ( int diag = -1; diag >= -result.lowerBandwidth_; diag-- )
        FloatComplexVector.Divide( A.Diagonal( diag ), B.Diagonal( diag ), result.Diagonal( diag ) );

      return result;
    }

    /// <summary>
    /// Division operator.
    /// </summary>
    ///
    /// <param name="a">
    /// <see cref="FloatComplex"/>.
    /// </param>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <returns>
    /// The result of dividing <paramref name="a"/> by each of the elements of the
    /// <c>FloatComplexBandMatrix</c>, a / A.
    /// </returns>
    public static FloatComplexBandMatrix operator /( FloatComplex a, FloatComplexBandMatrix A )
    {
      FloatComplexBandMatrix result = new FloatComplexBandMatrix( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

      // Only in-band elements are divided. Out-of-band positions stay zero rather than taking a /
      // 0.
      for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
        FloatComplexVector.Divide( a, A.Diagonal( i ), result.Diagonal( i ) );

      return result;
    }

    /// <summary>
    /// Division operator.
    /// </summary>
    ///
    /// <param name="A">
    /// <c>FloatComplexBandMatrix</c>.
    /// </param>
    ///
    /// <param name="a">
    /// <c>FloatComplex</c>.
    /// </param>
    ///
    /// <returns>
    /// The result of dividing the each of the elements of the
    /// <c>FloatComplexBandMatrix</c> by <paramref name="a"/>, A / a.
    /// </returns>
    public static FloatComplexBandMatrix operator /( FloatComplexBandMatrix A, FloatComplex a )
    {
      FloatComplexBandMatrix result = new FloatComplexBandMatrix( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

      for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
        FloatComplexVector.Divide( A.Diagonal( i ), a, result.Diagonal( i ) );

      return result;
    }

    #endregion

  }
}
