using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace CenterSpace.NMath.Core
{

#region DoubleComplexMatrix Class

/// <summary>
/// A two-dimensional matrix of double-precision complex numbers.
/// </summary>
/// <remarks>
///
/// <para>
/// The matrix class (DoubleComplexMatrix) is fairly extensive and benefits from
/// some explanation.
/// </para>
///
/// <para>
/// Data may be accessed using normal indexing operations.
/// </para>
///
/// <para>
/// Use Transpose to switch the rows and columns of a matrix.
/// </para>
///
/// <para>
/// Use RowStride and ColStride to dictate the storage order, which may have
/// performance implications.
/// </para>
///
/// <para>
/// Overloaded operators allow you to index into matrices, iterate over them
/// using foreach, and print your matrix to a stream using Write.
/// </para>
/// </remarks>
///
/// <threadsafety static="true" instance="false" />
///
/// <preliminary/>
///
[Serializable]
public partial class DoubleComplexMatrix : IEnumerable, ICloneable, ISerializable
{

  #region Private fields

  /// <summary>
  /// The data block may be shared with other matrices and vectors (transposes, shallow copies, row,
  /// column and slice views), so in-place changes made here can be seen through those objects too.
  /// </summary>
  private DoubleComplexDataBlock dataBlock_;
  /// <summary>
  /// The row stride is the step in the data block between (i,j) and (i+1,j), and the column stride
  /// is the step between (i,j) and (i,j+1). Packed column-major storage uses 1 and rows_.
  /// </summary>
  private int rowStride_;
  private int colStride_;
  /// <summary>
  /// The shape is stored apart from the block, so after Resize or a vector-backed construction,
  /// rows_ * cols_ is not always the block length.
  /// </summary>
  private int rows_ = 0;
  private int cols_ = 0;

  #endregion

  #region Serialization

  private const string DataName = "Data";

  #endregion

  #region Constructors

  private DoubleComplexMatrix()
  {
  }
  #endregion

  #region Factories

  /// <summary>
  /// Returns an identity matrix.
  /// </summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
  static public DoubleComplexMatrix Identity( int order )
  {
    DoubleComplexMatrix identity = new DoubleComplexMatrix( order, order );
    // Only the diagonal view is written, and it shares storage with the new matrix, so setting it
    // fills the main diagonal with ones in place.
    identity.Diagonal().Set( CenterSpace.NMath.Core.Slice.All, new DoubleComplex( 1.0 ) );
    return identity;
  }
  #endregion

  #region Public constructors

  /// <remarks>
  /// Creates a new <c>Matrix</c> with <paramref name="rows"/> rows,
  /// <paramref name="cols"/> columns, and initializes the matrix to
  /// <paramref name="initialValue"/>.
  /// </remarks>
  /// <param name="rows">The number of rows in the matrix.</param>
  /// <param name="cols">The number of columns in the matrix.</param>
  /// <param name="initialValue">The initial value of the matrix.</param>
  public DoubleComplexMatrix( int rows, int cols, DoubleComplex initialValue ) : this( rows, cols )
  {
    for( int i = 0; i < dataBlock_.Length; i++ )
      dataBlock_[i] = initialValue;
  }

  /// <remarks>
  /// Creates a new <c>Matrix</c> with <paramref name="rows"/> rows,
  /// <paramref name="cols"/> columns, and initializes the matrix
  /// to <paramref name="initialValue"/>, <paramref name="initialValue"/> +
  /// <paramref name="increment"/>, etc.
  /// </remarks>
  /// <param name="rows">The number of rows in the matrix.</param>
  /// <param name="cols">The number of columns in the matrix.</param>
  /// <param name="initialValue">The initial value of the matrix.</param>
  /// <param name="increment">
  /// The value by which each matrix element is incremented.
  /// </param>
  public DoubleComplexMatrix( int rows, int cols, DoubleComplex initialValue,
    DoubleComplex increment ) : this( rows, cols )
  {
    // Values are assigned in data-block order, which is column-major for a new matrix, so element
    // k of the block gets initialValue + k*increment. A 2x2 matrix with start 0 and increment 1
    // comes out as rows [0 2] and [1 3].
    for( int i = 0; i < dataBlock_.Length; i++ )
    {
      dataBlock_[i] = initialValue;
      initialValue += increment;
    }
  }

  /// <remarks>
  /// Constructs a <c>Matrix</c> with <paramref name="rows"/>
  /// rows and <paramref name="cols"/> columns, and initializes the matrix from the
  /// <paramref name="data"/> array with the specified <paramref name="storage"/>
  /// scheme.
  /// </remarks>
  /// <param name="rows">The number of rows in the matrix.</param>
  /// <param name="cols">The number of columns in the matrix.</param>
  /// <param name="data">The array of elements to initialize the matrix from.</param>
  /// <param name="storage">
  /// The order that elements in the <paramref name="data"/> array are stored.
  /// </param>
  public DoubleComplexMatrix( int rows, int cols, DoubleComplex[] data,
    StorageType storage ) : this( rows, cols )
  {
    // The loop walks row by row, so in row-major input the running dataIndex is the source index.
    // Column-major input is addressed as row + col * rows_ instead. Once dataIndex reaches
    // data.Length, no further positions are written.
    int rowsIndex, colsIndex;
    int dataIndex = 0;
    for( rowsIndex = 0; rowsIndex < rows_; rowsIndex++ )
    {
      for( colsIndex = 0; colsIndex < cols_; colsIndex++ )
      {
        if( dataIndex < data.Length )
        {
          if( storage == StorageType.ColumnMajor )
            this[rowsIndex, colsIndex] = data[rowsIndex + colsIndex * rows_];
          else
            this[rowsIndex, colsIndex] = data[dataIndex];

          ++dataIndex;
        }
      }
    }
  }

  /// <remarks>
  /// Constructs a <c>Matrix</c> and initializes it by copying the elements from the
  /// two-dimensional array <paramref name="data"/>.
  /// </remarks>
  /// <param name="data">The array of elements to initialize the matrix from.</param>
  public DoubleComplexMatrix( DoubleComplex[,] data ) :
    this( data.GetUpperBound( 0 ) + 1, data.GetUpperBound( 1 ) + 1 )
  {
    // The copy writes directly into packed column-major storage, so a 3x4 array's element [1,2]
    // lands at 1 + 2*3 = 7.
    for( int rowsIndex = 0; rowsIndex < rows_; rowsIndex++ )
    {
      for( int colsIndex = 0; colsIndex < cols_; colsIndex++ )
        dataBlock_[rowsIndex + colsIndex * rows_] = data[rowsIndex, colsIndex];
    }
  }

  /// <remarks>
  /// Constructs a <c>Matrix</c> from the specified vector.
  /// </remarks>
  /// <param name="v">The <c>Vector</c> to initialize the matrix from.</param>
  public DoubleComplexMatrix( DoubleComplexVector v )
  {
    // The matrix shares the vector's data block rather than copying it, and the vector's stride
    // becomes the row stride. With a single column, the column stride is multiplied by zero for
    // every valid index, so its value never affects an element address.
    dataBlock_ = v.DataBlock;
    rows_ = v.Length;
    cols_ = 1;
    rowStride_ = v.Stride;
    colStride_ = v.Length;
  }

  /// <remarks>
  /// Constructs a <c>Matrix</c> from the real and imaginary parts of a complex matrix.
  /// </remarks>
  /// <param name="A">The real part of the matrix to initialize the matrix from.</param>
  /// <param name="B">The imaginary part of the matrix to initialize the matrix from.</param>
  public DoubleComplexMatrix( DoubleMatrix A, DoubleMatrix B )
    : this( A.Rows, A.Cols )
  {
    // The new matrix is already sized from A, so B must have exactly A's shape. Otherwise the
    // constructor throws before any element is set.
    if( !A.CheckSize( B.Rows, B.Cols ) )
    {
      throw new MismatchedSizeException( "Constructing a new DoubleComplexMatrix from real and imaginary matrices", A.Rows, A.Cols, B.Rows, B.Cols );
    }

    for( int i = 0; i < A.Rows; i++ )
      for( int j = 0; j < A.Cols; j++ )
        this[i, j] = new DoubleComplex( A[i, j], B[i, j] );
  }

  /// <remarks>
  /// Constructs a <c>Matrix</c> with <paramref name="rows"/> rows,
  /// <paramref name="cols"/> columns, and initializes it to a random matrix with
  /// <paramref name="random"/> as the random number generator.
  /// </remarks>
  /// <param name="rows">The number of rows in the matrix.</param>
  /// <param name="cols">The number of columns in the matrix.</param>
  /// <param name="random">The random number generator.</param>
  public DoubleComplexMatrix( int rows, int cols, RandomNumberGenerator random ) :
    this( new DoubleMatrix( rows, cols, random ), new DoubleMatrix( rows, cols, random ) )
  {
  }

  /// <remarks>
  /// Creates a new <c>Matrix</c> with <paramref name="rows"/> rows and
  /// <paramref name="cols"/> columns from the specified data block.
  /// </remarks>
  /// <param name="rows">The number of rows in the matrix.</param>
  /// <param name="cols">The number of columns in the matrix.</param>
  /// <param name="data">The data for the matrix.</param>
  public DoubleComplexMatrix( int rows, int cols, DoubleComplexDataBlock data )
  {
    // The matrix adopts the caller's block without copying it and reads it as packed column-major.
    // Its length must be exactly rows * cols. For example, a 2x3 shape needs a block of 6.
    if( rows * cols != data.Length )
      throw new MismatchedSizeException(
        "Length of data block must equal the number of matrix elements (rows x cols)." );

    rows_ = rows;
    cols_ = cols;
    rowStride_ = 1;
    colStride_ = rows;
    dataBlock_ = data;
  }

  /// <overloads>Parses a <c>DoubleComplexMatrix</c> from a string.</overloads>
  /// <include file='../Core/doc/Matrix2.xml' path='doc/ParseFromString/*'/>
  public DoubleComplexMatrix( string s )
  {
    InternalParse( s );
  }

  /// <include file='../Core/doc/Matrix2.xml' path='doc/ParseFromStringWithStyles/*'/>
  public DoubleComplexMatrix( string s, NumberStyles styles )
  {
    InternalParse( s, styles );
  }

  /// <include file='../Core/doc/Matrix2.xml' path='doc/ParseFromReader/*'/>
  public DoubleComplexMatrix( TextReader reader )
  {
    InternalParse( reader );
  }

  /// <include file='../Core/doc/Matrix2.xml' path='doc/ParseFromReaderWithStyles/*'/>
  public DoubleComplexMatrix( TextReader reader, NumberStyles styles )
  {
    InternalParse( reader, styles );
  }

  /// <include file='VectorDataTableConstruction.xml'
  /// path='docs/VectorConstruction[@name="DataTable"]'/>
  public DoubleComplexMatrix( System.Data.DataTable reals, System.Data.DataTable imags ) :
    this( new DoubleMatrix( reals ), new DoubleMatrix( imags ) )
  {
  }

    /// <include file='VectorDataTableConstruction.xml'
    /// path='docs/VectorConstruction[@name="DataView"]'/>
    public DoubleComplexMatrix( System.Data.DataView reals, System.Data.DataView imags ) :
        this( new DoubleMatrix( reals ), new DoubleMatrix( imags ) )
    {
    }

    /// <include file='VectorDataTableConstruction.xml'
    /// path='docs/VectorConstruction[@name="DataRowCollection"]'/>
    public DoubleComplexMatrix( System.Data.DataRowCollection reals, System.Data.DataRowCollection imags ) :
        this( new DoubleMatrix( reals ), new DoubleMatrix( imags ) )
    {
    }

    /// <include file='VectorDataTableConstruction.xml'
    /// path='docs/VectorConstruction[@name="DataRowArray"]'/>
    public DoubleComplexMatrix( System.Data.DataRow[] reals, System.Data.DataRow[] imags ) :
        this( new DoubleMatrix( reals ), new DoubleMatrix( imags ) )
    {
  }

  #endregion

  #region Public properties

  /// <summary>
  /// Returns the number of rows in the matrix.
  /// </summary>
  public int Rows
  {
    get { return rows_; }
  }

  /// <summary>
  /// Returns the number of columns in the matrix.
  /// </summary>
  public int Cols
  {
    get { return cols_; }
  }

  /// <summary>
  /// Returns the row stride (storage increment).
  /// </summary>
  public int RowStride
  {
    get { return rowStride_; }
  }

  /// <summary>
  /// Returns the column stride (storage increment).
  /// </summary>
  public int ColStride
  {
    get { return colStride_; }
  }

  /// <summary>
  /// Returns the matrix data block.
  /// </summary>
  public DoubleComplexDataBlock DataBlock
  {
    get { return dataBlock_; }
  }
  #endregion

  #region Object Overrides

  /// <summary>
  /// Returns the hash code value for the object.
  /// </summary>
  public override int GetHashCode()
  {
    // XOR of the element hashes, seeded with 1, ignores strides and element order. Matrices that
    // Equals treats as equal therefore always hash alike, and an empty matrix hashes to 1.
    int result = 1;
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        result ^= this[i, j].GetHashCode();
    }
    return result;
  }

  /// <summary>
  /// Converts this matrix to a string.
  /// </summary>
  public override string ToString()
  {
    return ToString( null );
  }

  /// <include file='../Core/doc/ToString.xml' path='doc/ToString/*'/>
  public string ToString( string formatString )
  {
    // The output has the form "RxC [ e e  e e ]". Elements are listed row by row, each followed by
    // a space, and one extra space separates rows. A 2x2 matrix gives "2x2 [ a b  c d ]".
    StringBuilder result = new StringBuilder();
    result.Append( rows_ );
    result.Append( 'x' );
    result.Append( cols_ );
    result.Append( " [ " );
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
      {
        // The elements are read through the strides, so a transpose or other view prints its
        // logical layout, not its storage order.
        result.Append( dataBlock_[i * rowStride_ + j * colStride_].ToString( formatString ) );
        result.Append( ' ' );
        if( j == cols_ - 1 && i < rows_ - 1 )
          result.Append( ' ' );
      }
    }
    result.Append( ']' );

    return result.ToString();
  }

  /// <summary>
  /// Determines whether two <c>DoubleComplexMatrix</c> have the same value.
  /// </summary>
  /// <param name="o">The other <c>DoubleComplexMatrix</c>.</param>
  public override bool Equals( object o )
  {
    // Equality is by shape and exact element value, read through the indexer. Two matrices with
    // different strides or storage, such as a transpose and a packed copy holding the same values,
    // compare equal.
    if( o == null || o.GetType() != this.GetType() ) return false;

    DoubleComplexMatrix A = (DoubleComplexMatrix)o;

    if( A.rows_ != rows_ || A.cols_ != cols_ ) return false;

    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        if( this[i, j] != A[i, j] ) return false;
    }
    return true;
  }

  /// <summary>
  /// Determines whether two <c>DoubleComplexMatrix</c> are identical to within
  /// machine precision.
  /// </summary>
  /// <param name="o">The other <c>DoubleComplexMatrix</c>.</param>
  public bool NaNEquals( object o )
  {
    // This is the same comparison as Equals, except that each element pair is compared with
    // DoubleComplex.NaNEquals.
    if( o == null || o.GetType() != this.GetType() ) return false;

    DoubleComplexMatrix A = (DoubleComplexMatrix)o;

    if( A.rows_ != rows_ || A.cols_ != cols_ ) return false;

    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        if( !this[i, j].NaNEquals( A[i, j] ) ) return false;
    }
    return true;
  }

  #endregion

  #region Apply/Transform Methods

  /// <include file='applydocs.xml' path='docs/Apply[@name="unary"]'/>
  public DoubleComplexMatrix Apply( NMathFunctions.DoubleComplexUnaryFunction function )
  {
    DoubleComplexMatrix result = new DoubleComplexMatrix( rows_, cols_ );
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        result[i, j] = function( this[i, j] );
    }
    return result;
  }

  /// <include file='applydocs.xml' path='docs/Apply[@name="unary2"]'/>
  public DoubleMatrix Apply( NMathFunctions.DoubleComplexUnaryFunction2 function )
  {
    DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        result[i, j] = function( this[i, j] );
    }
    return result;
  }

  /// <include file='applydocs.xml' path='docs/Apply[@name="binary"]'/>
  public DoubleComplexMatrix Apply( NMathFunctions.DoubleComplexBinaryFunction function,
    DoubleComplex x )
  {
    DoubleComplexMatrix result = new DoubleComplexMatrix( rows_, cols_ );
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        result[i, j] = function( this[i, j], x );
    }
    return result;
  }

  /// <include file='applydocs.xml' path='docs/Apply[@name="binaryInt"]'/>
  public DoubleComplexMatrix Apply( NMathFunctions.DoubleComplexIntFunction function, int x )
  {
    DoubleComplexMatrix result = new DoubleComplexMatrix( rows_, cols_ );
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        result[i, j] = function( this[i, j], x );
    }
    return result;
  }

  /// <include file='applydocs.xml' path='docs/Apply[@name="binary2"]'/>
  public DoubleComplexMatrix Apply( NMathFunctions.DoubleComplexBinaryFunction function,
    DoubleComplexMatrix B )
  {
    // The operand must have exactly this matrix's shape. The result is a new matrix.
    if( !CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Applying binary function",
        rows_, cols_, B.rows_, B.cols_ );

    DoubleComplexMatrix result = new DoubleComplexMatrix( rows_, cols_ );

    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        result[i, j] = function( this[i, j], B[i, j] );
    }
    return result;
  }

  /// <include file='applydocs.xml' path='docs/Apply[@name="vector"]'/>
  public DoubleComplexVector ApplyColumns( NMathFunctions.DoubleComplexVectorFunction function )
  {
    // The result has one value per column, and the function receives a column view that shares
    // this matrix's storage.
    DoubleComplexVector result = new DoubleComplexVector( cols_ );
    for( int j = 0; j < cols_; j++ )
      result[j] = function( this.Col( j ) );
    return result;
  }

  /// <include file='applydocs.xml' path='docs/Transform[@name="unary"]'/>
  public DoubleComplexMatrix Transform( NMathFunctions.DoubleComplexFunction function )
  {
    // The generator's values replace every element in row-major order, and the old contents are
    // not read.
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
        this[i, j] = function();
    }

    return this;
  }

  /// <include file='applydocs.xml' path='docs/Transform[@name="unary"]'/>
  public DoubleComplexMatrix Transform( NMathFunctions.DoubleComplexUnaryFunction function )
  {
    // The Transform overloads work in place and return this. Apply returns a new matrix instead.
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
      {
        DoubleComplex tmp = this[i, j];
        this[i, j] = function( tmp );
      }
    }

    return this;
  }

  /// <include file='applydocs.xml' path='docs/Transform[@name="binary"]'/>
  public DoubleComplexMatrix Transform( NMathFunctions.DoubleComplexBinaryFunction function, DoubleComplex x )
  {
    DoubleComplex tmp;
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
      {
        tmp = this[i, j];
        this[i, j] = function( tmp, x );
      }
    }

    return this;
  }

  /// <include file='applydocs.xml' path='docs/Transform[@name="binaryInt"]'/>
  public DoubleComplexMatrix Transform( NMathFunctions.DoubleComplexIntFunction function, int x )
  {
    DoubleComplex tmp;
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
      {
        tmp = this[i, j];
        this[i, j] = function( tmp, x );
      }
    }

    return this;
  }

  /// <include file='applydocs.xml' path='docs/Transform[@name="binary2"]'/>
  public DoubleComplexMatrix Transform( NMathFunctions.DoubleComplexBinaryFunction function,
    DoubleComplexMatrix B )
  {
    if( !CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Apply binary function",
        rows_, cols_, B.rows_, B.cols_ );

    DoubleComplex tmp;
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
      {
        tmp = this[i, j];
        this[i, j] = function( tmp, B[i, j] );
      }
    }
    return this;
  }
  #endregion

  #region Link/Copy Methods

  /// <include file='cloneable.xml' path='docs/Clone[@name="doc"]/*'/>
  public object Clone()
  {
    // The clone gets its own freshly sized storage, and the copy follows the source strides, so
    // cloning a transpose or slice gives an independent matrix with the same logical values.
    DoubleComplexMatrix result = new DoubleComplexMatrix( rows_, cols_ );
    Kernel.DotNetBlas.Copy( rows_, cols_,
      dataBlock_, rowStride_, colStride_, result.dataBlock_, result.rowStride_,
      result.colStride_ );
    return result;
  }

  /// <include file='linkdocs.xml' path='docs/link[@name="Deepen"]/*'/>
  public DoubleComplexMatrix DeepenThisCopy()
  {
    // This matrix is re-pointed at a new packed column-major block, with strides 1 and rows_.
    // Other views that shared the old block keep the old data and stop seeing changes made here.
    DoubleComplexDataBlock dataBlock = new DoubleComplexDataBlock( rows_ * cols_ );
    Kernel.DotNetBlas.Copy( rows_, cols_,
      dataBlock_, rowStride_, colStride_, dataBlock, 1, rows_ );
    dataBlock_ = dataBlock;
    rowStride_ = 1;
    colStride_ = rows_;
    return this;
  }

  /// <include file='linkdocs.xml' path='docs/link[@name="Shallow"]/*'/>
  public DoubleComplexMatrix ShallowCopy()
  {
    // The shallow copy shares the data block and strides, so element writes through either object
    // are visible in both, while a later Resize or DeepenThisCopy on one leaves the other
    // untouched.
    DoubleComplexMatrix result = new DoubleComplexMatrix();
    result.rows_ = rows_;
    result.cols_ = cols_;
    result.rowStride_ = rowStride_;
    result.colStride_ = colStride_;
    result.dataBlock_ = dataBlock_;
    return result;
  }
  #endregion

  #region Enumerator/Accessor methods

  /// <summary>
  /// Returns an enumerator that iterates through the <c>DoubleComplexMatrix</c>.
  /// </summary>
  public IEnumerator GetEnumerator()
  {
    return this.GetDoubleComplexEnumerator();
  }

  /// <summary>
  /// Returns an enumerator that iterates through the <c>DoubleComplexMatrix</c>.
  /// </summary>
  public IDoubleComplexEnumerator GetDoubleComplexEnumerator()
  {
    return new DoubleComplexMatrixEnumerator( this );
  }

  /// <include file='slicedocs.xml' path='docs/method[@name="ColDocs"]/*'/>
  public DoubleComplexVector Col( int j )
  {
    if( (j < 0) || (j >= cols_) ) throw new System.IndexOutOfRangeException( "Invalid column: " + j );

    // The column is a vector view starting at j * colStride_ with rows_ elements and step
    // rowStride_. Writing to the vector changes this matrix.
    DoubleComplexDataBlock dataBlock = new DoubleComplexDataBlock( dataBlock_, j * colStride_ );
    return new DoubleComplexVector( dataBlock, rows_, rowStride_ );
  }

  /// <include file='slicedocs.xml' path='docs/method[@name="RowDocs"]/*'/>
  public DoubleComplexVector Row( int i )
  {
    if( (i < 0) || (i >= rows_) ) throw new System.IndexOutOfRangeException( "Invalid row: " + i );

    // The row is a vector view starting at i * rowStride_ with cols_ elements and step colStride_.
    // Writing to the vector changes this matrix.
    DoubleComplexDataBlock dataBlock = new DoubleComplexDataBlock( dataBlock_, i * rowStride_ );
    return new DoubleComplexVector( dataBlock, cols_, colStride_ );
  }

  /// <summary>Creates a vector slice of the <c>DoubleComplexMatrix</c>.</summary>
  /// <param name="i">The matrix row where the slice begins.</param>
  /// <param name="j">The matrix column where the slice begins.</param>
  /// <param name="n">The length of the slice.</param>
  /// <param name="rowStride">
  /// The stride by which to move through the matrix rows. A value of 1
  /// corresponds to a contiguous slice.
  /// </param>
  /// <param name="colStride">
  /// The stride by which to move through the matrix columns. A value of 1
  /// corresponds to a contiguous slice.
  /// </param>
  public DoubleComplexVector Slice( int i, int j, int n, int rowStride, int colStride )
  {
    // The result is a vector view into this matrix's storage. The matrix strides are combined with
    // the requested steps into one vector stride. In a packed 4x4 column-major matrix (strides 1
    // and 4), steps of 1 and 1 give a vector stride of 1*1 + 4*1 = 5, which walks the main
    // diagonal.
    DoubleComplexDataBlock dataBlock = new DoubleComplexDataBlock( dataBlock_,
      i * rowStride_ + j * colStride_ );
    return new DoubleComplexVector( dataBlock, n, rowStride_ * rowStride + colStride_ * colStride );
  }

  /// <include file='slicedocs2.xml' path='docs/method[@name="TransposeDocs"]/*'/>
  public DoubleComplexMatrix Transpose()
  {
    // The transpose shares this matrix's data block and only swaps the shape and the two strides,
    // so writes through either matrix show in both. For example, a 2x3 column-major matrix with
    // row stride 1 and column stride 2 becomes a 3x2 matrix with row stride 2 and column stride 1,
    // and element (i,j) of the result reads the same storage as element (j,i) here.
    DoubleComplexMatrix result = new DoubleComplexMatrix();
    result.dataBlock_ = dataBlock_;
    result.rows_ = cols_;
    result.cols_ = rows_;
    result.colStride_ = rowStride_;
    result.rowStride_ = colStride_;
    return result;
  }

  public DoubleComplexMatrix ConjTranspose()
  {
    // Transpose alone is a view, but Apply builds a new matrix, so the conjugate transpose owns
    // its own storage and changing it leaves this matrix unchanged.
    return Transpose().Apply( NMathFunctions.DoubleComplexConjFunction );
  }

  /// <include file='slicedocs2.xml' path='docs/method[@name="DiagonalDoc"]/*'/>
  /// <param name="k">The index of the diagonal. 0 is the main diagonal.</param>
  public DoubleComplexVector Diagonal( int k )
  {
    // For k >= 0 the diagonal starts at (0,k) and has min(rows, cols-k) elements. For k < 0 it
    // starts at (-k,0) and has min(cols, rows+k) elements. On a 3x5 matrix, k = 2 gives a start of
    // (0,2) and a length of 3. On a 5x3 matrix, k = -2 gives a start of (2,0) and a length of 3.
    int len;
    int startRow;
    int startCol;
    if( k >= 0 )
    {
      startRow = 0;
      startCol = k;
      len = rows_ < cols_ - k ? rows_ : cols_ - k;
    }
    else
    {
      startRow = -k;
      startCol = 0;
      len = cols_ < rows_ + k ? cols_ : rows_ + k;
    }

    // Steps of 1 and 1 move one row down and one column right for each element, so the returned
    // vector is a view of the diagonal that shares this matrix's storage.
    return this.Slice( startRow, startCol, len, 1, 1 );
  }

  public DoubleComplexVector Diagonal()
  {
    return Diagonal( 0 );
  }

  #endregion

  #region ComputeX Methods (added value methods)

  /// <include file='normdocs.xml' path='docs/norm[@name="onenorm2"]'/>
  public double OneNorm()
  {
    // The one norm is the largest absolute column sum, taken over column views. A matrix with no
    // columns gives 0.
    double result = 0;
    for( int i = 0; i < cols_; i++ )
    {
      double sum = NMathFunctions.AbsSum( Col( i ) );
      result = sum > result ? sum : result;
    }
    return result;
  }

  /// <include file='normdocs.xml' path='docs/norm[@name="onenorm2"]'/>
  public double InfinityNorm()
  {
    // The infinity norm is the largest absolute row sum. A matrix with no rows gives 0.
    double result = 0;
    for( int i = 0; i < rows_; i++ )
    {
      double sum = NMathFunctions.AbsSum( Row( i ) );
      result = sum > result ? sum : result;
    }
    return result;
  }

  /// <include file='linconceptsdocs.xml' path='docs/points[@name="increment"]'/>
  public DoubleComplexMatrix Increment( DoubleComplex s )
  {
    // The scalar is added in place through the indexer, so any matrix sharing this storage changes
    // too.
    for( int i = 0; i < this.Rows; i++ )
    {
      for( int j = 0; j < this.Cols; j++ )
        this[i, j] += s;
    }
    return this;
  }

  /// <include file='linconceptsdocs.xml' path='docs/points[@name="scale"]'/>
  public DoubleComplexMatrix Scale( DoubleComplex s )
  {
    // Scaling is done in place over the strided storage, and the method returns this for chaining.
    Kernel.DotNetBlas.Scale( rows_, cols_, s, dataBlock_, rowStride_, colStride_ );
    return this;
  }
  #endregion

  #region Methods

  /// <include file='datagrowdocs.xml' path='docs/matrixmethod[@name="Resize"]'/>
  public DoubleComplexMatrix Resize( int rows, int cols )
  {
    // When the element count is unchanged and the row stride is 1, the existing block is kept and
    // read with a new shape and a column stride of rows, without moving any data.
    if( rows * cols == dataBlock_.Length && rowStride_ == 1 )
    {
      rows_ = rows;
      cols_ = cols;
      colStride_ = rows;
    }
    else
    {
      // Otherwise a new packed block is allocated, and the overlapping top-left minRows x minCols
      // region is copied into it. Cells outside that region come from the new block, and views of
      // the old block are detached.
      DoubleComplexDataBlock newDataBlock = new DoubleComplexDataBlock( rows * cols );
      int minRows = rows < rows_ ? rows : rows_;
      int minCols = cols < cols_ ? cols : cols_;

      // If either dimension of the overlap is zero, nothing is copied.
      if( (minCols > 0) && (minRows > 0) )
        Kernel.DotNetBlas.Copy( minRows, minCols, dataBlock_, rowStride_, colStride_,
          newDataBlock, 1, rows );

      dataBlock_ = newDataBlock;
      rows_ = rows;
      cols_ = cols;
      colStride_ = rows_;
      rowStride_ = 1;
    }
    return this;
  }

  /// <include file='slicedocs3.xml' path='docs/method[@name="setslice"]'/>
  public DoubleComplexMatrix Set( Slice rowSlice, Slice colSlice, DoubleComplex x )
  {
    // Begin and Length resolve the slice against the current dimension, so open-ended slices such
    // as All cover the whole row or column range.
    int rowStart = rowSlice.Begin( rows_ );
    int rowLen = rowSlice.Length( rows_ );
    int rowStride = rowSlice.Stride;
    int colStart = colSlice.Begin( cols_ );
    int colLen = colSlice.Length( cols_ );
    int colStride = colSlice.Stride;

    // The bounds are checked before any element is written.
    CheckSlice( rowStart, rowLen, rowStride, colStart, colLen, colStride );

    for( int i = 0; i < rowLen; i++ )
    {
      for( int j = 0; j < colLen; j++ )
      {
        this[rowStart, colStart] = x;
        colStart += colStride;
      }

      rowStart += rowStride;
      // Rewinding by colLen * colStride brings the column back to its start for the next row. For
      // example, with colLen 3 and step 2, the column goes back 6.
      colStart -= colLen * colStride;
    }

    return this;
  }

  /// <include file='slicedocs3.xml' path='docs/method[@name="setslicerow"]'/>
  public DoubleComplexMatrix Set( Slice rowSlice, int col, DoubleComplex x )
  {
    // The column index is checked together with the row range before any element is written.
    int rowStart = rowSlice.Begin( rows_ );
    int rowLen = rowSlice.Length( rows_ );
    int rowStride = rowSlice.Stride;

    CheckRowSlice( rowStart, rowLen, rowStride, col );

    for( int i = 0; i < rowLen; i++ )
    {
      this[rowStart, col] = x;
      rowStart += rowStride;
    }

    return this;
  }

  /// <include file='slicedocs3.xml' path='docs/method[@name="setslicecol"]'/>
  public DoubleComplexMatrix Set( int row, Slice colSlice, DoubleComplex x )
  {
    // The row index is checked together with the column range before any element is written.
    int colStart = colSlice.Begin( cols_ );
    int colLen = colSlice.Length( cols_ );
    int colStride = colSlice.Stride;

    CheckColSlice( row, colStart, colLen, colStride );

    for( int i = 0; i < colLen; i++ )
    {
      this[row, colStart] = x;
      colStart += colStride;
    }

    return this;
  }
  #endregion

  #region Indexing Properties

  /// <include file='doc.xml' path='doc/Indexer/*'/>
  public DoubleComplex this[int row, int col]
  {
    get
    {
      if( row >= rows_ || col >= cols_ || row < 0 || col < 0 )
      {
        string message = string.Format( "({0},{1}) is out of bounds.", row, col );
        throw new System.IndexOutOfRangeException( message );
      }
      // Element (row, col) lives at row * rowStride_ + col * colStride_ in the data block. Every
      // view in this class (transpose, rows, columns, slices, diagonals) relies on this one
      // formula and differs only in its strides and offset.
      return dataBlock_[row * rowStride_ + col * colStride_];
    }
    set
    {
      if( row >= rows_ || col >= cols_ )
      {
        string message = string.Format( "({0},{1}) is out of bounds.", row, col );
        throw new System.IndexOutOfRangeException( message );
      }
      dataBlock_[row * rowStride_ + col * colStride_] = value;
    }
  }

  /// <include file='slicedocs.xml' path='docs/indexer[@name="rowslice"]'/>
  public DoubleComplexVector this[Slice rowSlice, int col]
  {
    get
    {
      // The returned vector shares storage with this matrix, and its stride is the slice step
      // times the row stride.
      int rowStart = rowSlice.Begin( rows_ );
      int rowLen = rowSlice.Length( rows_ );
      int rowStride = rowSlice.Stride;

      CheckRowSlice( rowStart, rowLen, rowStride, col );

      DoubleComplexDataBlock dataBlock = new DoubleComplexDataBlock( dataBlock_,
        (colStride_ * col) + rowStart * rowStride_ );
      return new DoubleComplexVector( dataBlock, rowLen, rowStride * rowStride_ );
    }
    set
    {
      // The value vector's elements are copied into the selected rows of column col. The value's
      // own stride is respected.
      int rowStart = rowSlice.Begin( rows_ );
      int rowLen = rowSlice.Length( rows_ );
      int rowStride = rowSlice.Stride;

      CheckRowSlice( rowStart, rowLen, rowStride, col );

      Kernel.DotNetBlas.copy( rowLen, value.DataBlock, 0, value.Stride, dataBlock_,
        rowStart * rowStride_ + (col * colStride_), rowStride * rowStride_ );
    }
  }

  /// <include file='slicedocs.xml' path='docs/indexer[@name="twoslice"]'/>
  public DoubleComplexMatrix this[Slice rowSlice, Slice colSlice]
  {
    set
    {
      // The value matrix is copied into the selected block of rows and columns, using both the
      // value's strides and this matrix's strides scaled by the slice steps.
      int rowStart = rowSlice.Begin( rows_ );
      int rowLen = rowSlice.Length( rows_ );
      int rowStride = rowSlice.Stride;
      int colStart = colSlice.Begin( cols_ );
      int colLen = colSlice.Length( cols_ );
      int colStride = colSlice.Stride;

      CheckSlice( rowStart, rowLen, rowStride, colStart, colLen, colStride );

      Kernel.DotNetBlas.Copy( rowLen, colLen,
        value.dataBlock_, 0, 0, value.rowStride_, value.colStride_,
        dataBlock_, rowStart * rowStride_, colStart * colStride_, rowStride * rowStride_,
        colStride * colStride_ );
    }
  }

  /// <include file='slicedocs.xml' path='docs/indexer[@name="colslice"]'/>
  public DoubleComplexVector this[int row, Slice colSlice]
  {
    get
    {
      // The returned vector shares storage with this matrix, and its stride is the slice step
      // times the column stride.
      int colStart = colSlice.Begin( cols_ );
      int colLen = colSlice.Length( cols_ );
      int colStride = colSlice.Stride;

      CheckColSlice( row, colStart, colLen, colStride );

      DoubleComplexDataBlock dataBlock = new DoubleComplexDataBlock( dataBlock_,
        (rowStride_ * row) + colStart * colStride_ );
      return new DoubleComplexVector( dataBlock, colLen, colStride * colStride_ );
    }
    set
    {
      // The value vector's elements are copied into the selected columns of row row. The value's
      // own stride is respected.
      int colStart = colSlice.Begin( cols_ );
      int colLen = colSlice.Length( cols_ );
      int colStride = colSlice.Stride;

      CheckColSlice( row, colStart, colLen, colStride );

      Kernel.DotNetBlas.copy( colLen, value.DataBlock, 0, value.Stride, dataBlock_,
        row * rowStride_ + colStart * colStride_, colStride_ * colStride );
    }
  }
  #endregion

  #region ISerializable Methods
  /// <summary>
  /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the target object.
  /// </summary>
  /// <param name="si">The <see cref="SerializationInfo"/> to populate with data</param>
  /// <param name="ctx">The <see cref="StreamingContext"/> for this serialization.</param>
  /// <filterpriority>2</filterpriority>
  public void GetObjectData( SerializationInfo si, StreamingContext ctx )
  {
    // The data is saved as a plain rows x cols array in logical order, under the "Data" key, so
    // strides, sharing and offsets are not serialized.
    DoubleComplex[,] data = new DoubleComplex[rows_, cols_];

    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
      {
        ref DoubleComplex tmp = ref data[i, j];
        tmp = this[i, j];
      }
    }

    si.AddValue( DataName, data, typeof( DoubleComplex[,] ) );
  }

  #endregion

  #region Adding I/O methods

  /// <include file='../Core/doc/Matrix2.xml' path='doc/Write/*'/>
  public void Write( TextWriter writer )
  {
    Write( writer, null );
  }

  /// <include file='../Core/doc/Matrix2.xml' path='doc/WriteStringFormat/*'/>
  public void Write( TextWriter writer, string formatString )
  {
    // This writes the same "RxC [ ... ]" layout as ToString, but streams it to the writer instead
    // of building a string.
    writer.Write( rows_ );
    writer.Write( 'x' );
    writer.Write( cols_ );
    writer.Write( " [ " );
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
      {
        writer.Write( dataBlock_[i * rowStride_ + j * colStride_].ToString( formatString ) );
        writer.Write( ' ' );
        if( j == cols_ - 1 && i < rows_ - 1 )
          writer.Write( ' ' );
      }
    }
    writer.Write( ']' );
  }

  #endregion

  #region Parsing Method Helpers

  private void InternalParse( string s )
  {
    // The overloads without styles pass false so that the NumberStyles value is ignored. The
    // overloads with styles pass true to apply it.
    InternalParse( s, NumberStyles.None, false );
  }

  private void InternalParse( string s, NumberStyles styles )
  {
    InternalParse( s, styles, true );
  }

  private void InternalParse( TextReader reader )
  {
    InternalParse( reader, NumberStyles.None, false );
  }

  private void InternalParse( TextReader reader, NumberStyles styles )
  {
    InternalParse( reader, styles, true );
  }

  private string FormatMatrix( bool useFormatString, string formatString )
  {
    StringBuilder result = new StringBuilder();
    result.Append( rows_ );
    result.Append( 'x' );
    result.Append( cols_ );
    result.Append( " [ " );
    for( int i = 0; i < rows_; i++ )
    {
      for( int j = 0; j < cols_; j++ )
      {
        // The layout matches ToString. useFormatString chooses between the format-taking overload
        // and the parameterless one.
        DoubleComplex e = dataBlock_[i * rowStride_ + j * colStride_];
        if( useFormatString )
          result.Append( e.ToString( formatString ) );
        else
          result.Append( e.ToString() );
        result.Append( ' ' );
        if( j == cols_ - 1 && i < rows_ - 1 )
          result.Append( ' ' );
      }
    }
    result.Append( ']' );
    return result.ToString();
  }

  #endregion

  #region Checking Method Args

  private bool CheckSize( int rows, int cols )
  {
    if( rows == rows_ && cols == cols_ )
    {
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// rowEnd is the last row index the slice touches. For example, a start of 1, length 3 and step 2
  /// gives 1 + 2*2 = 5.
  /// </summary>
  private void CheckRowSlice( int rowStart, int rowLen, int rowStride, int col )
  {
    int rowEnd = rowStart + rowStride * (rowLen - 1);
    if( rowStart >= rows_ || rowEnd >= rows_ || col >= cols_ || col < 0 )
    {
      string message = string.Format( "(Slice({0},{1},{2}),{3}) is out of bounds.",
        rowStart, rowLen, rowStride, col );
      throw new System.IndexOutOfRangeException( message );
    }
  }
  private void CheckColSlice( int row, int colStart, int colLen, int colStride )
  {
    int colEnd = colStart + colStride * (colLen - 1);
    if( colStart >= cols_ || colEnd >= cols_ || row >= rows_ || row < 0 )
    {
      string message = string.Format( "(Slice({0},{1},{2}),{3}) is out of bounds.",
        row, colStart, colLen, colStride );
      throw new System.IndexOutOfRangeException( message );
    }
  }

  private void CheckSlice( int rowStart, int rowLen, int rowStride, int colStart,
    int colLen, int colStride )
  {
    // The last indices touched by both slices are checked against the shape before any write.
    int rowEnd = rowStart + rowStride * (rowLen - 1);
    int colEnd = colStart + colStride * (colLen - 1);
    if( colStart >= cols_ || rowStart >= rows_ || rowEnd >= rows_ || colEnd >= cols_ )
    {
      string message = string.Format( "(Slice({0},{1},{2}), Slice({3},{4},{5})) is out of bounds.",
        rowStart, rowLen, rowStride, colStart, colLen, colStride );
      throw new System.IndexOutOfRangeException( message );
    }
  }
  #endregion

  /// <include file='mlabmatrixdocs.xml' path='docs/method[@name="ParseRowAndCol"]'/>
  private int ParseRowAndCol( string s )
  {
    // This reads a leading "rows x cols" header and sets rows_ and cols_ from it. One non-digit
    // separator between the two numbers is skipped, surrounding whitespace is allowed, and the
    // returned index points just past the column count.
    int index = 0;
    while( Char.IsWhiteSpace( s, index ) )
      ++index;
    // If no digit follows the leading whitespace, the index is returned and the shape is left
    // unchanged.
    if( !Char.IsDigit( s, index ) ) return index;
    if( index >= s.Length ) return index;

    int start = index;
    while( Char.IsDigit( s, index ) )
      ++index;
    int len = index - start;
    rows_ = Int32.Parse( s.Substring( start, len ) );

    while( Char.IsWhiteSpace( s, index ) )
      ++index;
    // Exactly one character is skipped here, which is the separator between the two counts.
    if( !Char.IsDigit( s, index ) )
    {
      if( index >= s.Length ) return index;
      ++index;
    }
    while( Char.IsWhiteSpace( s, index ) )
      ++index;
    if( !Char.IsDigit( s, index ) ) return index;
    if( index >= s.Length ) return index;

    start = index;
    while( index < s.Length && Char.IsDigit( s, index ) ) ++index;
    len = index - start;
    cols_ = Int32.Parse( s.Substring( start, len ) );

    return index;
  }

  #region Data table methods
  /// <include file='datatabledocs.xml' path='docs/DataTableMethod[@name="todatareals"]'/>
  public System.Data.DataTable ToRealDataTable()
  {
    return NMathFunctions.Real( this ).ToDataTable();
  }

  /// <include file='datatabledocs.xml' path='docs/DataTableMethod[@name="todatarealsname"]'/>
  public System.Data.DataTable ToRealDataTable( string name )
  {
    return NMathFunctions.Real( this ).ToDataTable( name );
  }

  /// <include file='datatabledocs.xml' path='docs/DataTableMethod[@name="todataimags"]'/>
  public System.Data.DataTable ToImagDataTable()
  {
    return NMathFunctions.Imag( this ).ToDataTable();
  }

  /// <include file='datatabledocs.xml' path='docs/DataTableMethod[@name="todataimagsname"]'/>
  public System.Data.DataTable ToImagDataTable( string name )
  {
    return NMathFunctions.Imag( this ).ToDataTable( name );
  }

  #endregion

  #region Array method

  public DoubleComplex[,] ToArray()
  {
    DoubleComplex[,] result =
      new DoubleComplex[this.rows_, this.cols_];

    for( int i = 0; i < this.rows_; i++ )
    {
      for( int j = 0; j < this.cols_; j++ )
      {
        ref DoubleComplex tmp = ref result[i, j];
        tmp = this[i, j];
      }
    }
    return result;
  }

  #endregion

  #region Parse methods

  /// <include file='../Core/doc/Matrix2.xml' path='doc/ParseString/*'/>
  public static DoubleComplexMatrix Parse( string s )
  {
    return new DoubleComplexMatrix( s );
  }

  /// <include file='../Core/doc/Matrix2.xml' path='doc/ParseStringWithStyles/*'/>
  public static DoubleComplexMatrix Parse( string s, NumberStyles styles )
  {
    return new DoubleComplexMatrix( s, styles );
  }

  /// <include file='../Core/doc/Matrix2.xml' path='doc/ParseStringReader/*'/>
  public static DoubleComplexMatrix Parse( TextReader reader )
  {
    return new DoubleComplexMatrix( reader );
  }

  /// <include file='../Core/doc/Matrix2.xml' path='doc/ParseStringReaderWithStyles/*'/>
  public static DoubleComplexMatrix Parse( TextReader reader, NumberStyles styles )
  {
    return new DoubleComplexMatrix( reader, styles );
  }
  #endregion

  #region Operators

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="negation"]'/>
  public static DoubleComplexMatrix Negate( DoubleComplexMatrix A )
  {
    return -A;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="addmatrix"]'/>
  public static void Add( DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C )
  {
    // For this overload, B and C must both match A's shape exactly, and the sum is written into
    // C's existing storage through C's strides.
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Adding matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

    if( !A.CheckSize( C.rows_, C.cols_ ) )
      throw new MismatchedSizeException( "Adding matrices", A.rows_, A.cols_, C.rows_, C.cols_ );

    Kernel.DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_, B.dataBlock_,
      B.rowStride_, B.colStride_, C.dataBlock_, C.rowStride_, C.colStride_ );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="addmatrix"]'/>
  public static DoubleComplexMatrix Add( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    return A + B;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="addmatrixdoublecomplex"]'/>
  public static DoubleComplexMatrix Add( DoubleComplexMatrix A, DoubleComplex s )
  {
    return A + s;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="addmatrixdoublecomplex"]'/>
  public static void Add( DoubleComplexMatrix A, DoubleComplex s, DoubleComplexMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Adding matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

    // B is filled with s first, and then A is added into it. If B shares storage with A, A's
    // values are overwritten with s before they are read.
    B.Set( Range.All, Range.All, s );
    Kernel.DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_,
      A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_ );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="adddoublecomplexmatrix"]'/>
  public static DoubleComplexMatrix Add( DoubleComplex s, DoubleComplexMatrix A )
  {
    return A + s;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="adddoublecomplexmatrix"]'/>
  public static void Add( DoubleComplex s, DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    Add( A, s, B );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="submatrix"]'/>
  public static DoubleComplexMatrix Subtract( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    return A - B;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="submatrix"]'/>
  public static void Subtract( DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Adding matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

    if( !A.CheckSize( C.rows_, C.cols_ ) )
      throw new MismatchedSizeException( "Adding matrices", A.rows_, A.cols_, C.rows_, C.cols_ );

    Kernel.DotNetBlas.Subtract( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_, B.dataBlock_,
      B.rowStride_, B.colStride_, C.dataBlock_, C.rowStride_, C.colStride_ );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="submatrixdoublecomplex"]'/>
  public static DoubleComplexMatrix Subtract( DoubleComplexMatrix A, DoubleComplex s )
  {
    return A - s;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="submatrixdoublecomplex"]'/>
  public static void Subtract( DoubleComplexMatrix A, DoubleComplex s, DoubleComplexMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Subtracting matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

    // Subtracting s is done as filling B with -s and then adding A into it, so the same storage
    // rule applies as for addition.
    B.Set( Range.All, Range.All, -s );
    Kernel.DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_,
      A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_ );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="subdoublecomplexmatrix"]'/>
  public static DoubleComplexMatrix Subtract( DoubleComplex s, DoubleComplexMatrix A )
  {
    return s - A;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="subdoublecomplexmatrix"]'/>
  public static void Subtract( DoubleComplex s, DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Subtracting matrices", A.rows_, A.cols_, B.rows_, B.cols_ );

    // B is filled with s, and then A is subtracted from it, giving s minus each element.
    B.Set( Range.All, Range.All, s );
    Kernel.DotNetBlas.Subtract( B.rows_, B.cols_, B.dataBlock_, B.rowStride_,
      B.colStride_, A.dataBlock_, A.rowStride_, A.colStride_ );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="mulmatrix"]'/>
  public static DoubleComplexMatrix Multiply( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    return A * B;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="mulmatrix"]'/>
  public static void Multiply( DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C )
  {
    // For this overload, all three matrices must have the same shape. The result goes into C's
    // existing storage.
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Mulitplying matrices",
        A.rows_, A.cols_, B.rows_, B.cols_ );

    if( !A.CheckSize( C.rows_, C.cols_ ) )
      throw new MismatchedSizeException( "Multiplying matrices",
        A.rows_, A.cols_, C.rows_, C.cols_ );

    Kernel.DotNetBlas.Multiply( A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      C.dataBlock_, C.rowStride_, C.colStride_ );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="muldoublecomplexmatrix"]'/>
  public static DoubleComplexMatrix Multiply( DoubleComplexMatrix A, DoubleComplex s )
  {
    return s * A;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="muldoublecomplexmatrix"]'/>
  public static void Multiply( DoubleComplexMatrix A, DoubleComplex s, DoubleComplexMatrix B )
  {
    Multiply( s, A, B );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="doublecomplexmulmatrix"]'/>
  public static DoubleComplexMatrix Multiply( DoubleComplex s, DoubleComplexMatrix A )
  {
    return s * A;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="doublecomplexmulmatrix"]'/>
  public static void Multiply( DoubleComplex s, DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    // B must match A's shape, and the scaled values are written into B.
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Multiplying matrices",
        A.rows_, A.cols_, B.rows_, B.cols_ );

    Kernel.DotNetBlas.Scale( A.rows_, A.cols_, s, A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_ );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="divmatrix"]'/>
  public static DoubleComplexMatrix Divide( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    return A / B;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="divmatrix"]'/>
  public static void Divide( DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Dividing matrices",
        A.rows_, A.cols_, B.rows_, B.cols_ );

    if( !A.CheckSize( C.rows_, C.cols_ ) )
      throw new MismatchedSizeException( "Dividing matrices",
        A.rows_, A.cols_, C.rows_, C.cols_ );

    Kernel.DotNetBlas.Divide( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_, C.dataBlock_, C.rowStride_, C.colStride_ );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="divmatrixdoublecomplex"]'/>
  public static DoubleComplexMatrix Divide( DoubleComplexMatrix A, DoubleComplex s )
  {
    return A / s;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="divmatrixdoublecomplex"]'/>
  public static void Divide( DoubleComplexMatrix A, DoubleComplex s, DoubleComplexMatrix B )
  {
    // The reciprocal of s is computed once, and the work is then done by a scalar multiply. When s
    // is zero, the result follows DoubleComplex division.
    DoubleComplex tmp = 1.0 / s;
    Multiply( A, tmp, B );
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="divdoublecomplexmatrix"]'/>
  public static DoubleComplexMatrix Divide( DoubleComplex s, DoubleComplexMatrix A )
  {
    return s / A;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="divdoublecomplexmatrix"]'/>
  public static void Divide( DoubleComplex s, DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Dividing matrices",
        A.rows_, A.cols_, B.rows_, B.cols_ );

    // B is filled with s, and then each element is divided by the matching element of A.
    B.Set( Range.All, Range.All, s );
    Kernel.DotNetBlas.Divide( A.rows_, A.cols_, B.dataBlock_, B.rowStride_, B.colStride_,
      A.dataBlock_, A.rowStride_, A.colStride_ );
  }

  #region Interop

  /// <exclude from="internal"/>
  public static implicit operator DoubleComplexMatrix( DoubleMatrix A )
  {
    // The conversion copies into new storage, with each real value becoming a complex number with
    // a zero imaginary part.
    DoubleComplexMatrix result = new DoubleComplexMatrix( A.Rows, A.Cols );

    for( int i = 0; i < result.Rows; i++ )
      for( int j = 0; j < result.Cols; j++ )
        result[i, j] = new DoubleComplex( A[i, j] );

    return result;
  }

  /// <exclude from="internal"/>
  public static implicit operator DoubleComplexMatrix( FloatComplexMatrix A )
  {
    // The conversion copies into new storage, widening each single-precision complex element.
    DoubleComplexMatrix result = new DoubleComplexMatrix( A.Rows, A.Cols );

    for( int i = 0; i < result.Rows; i++ )
      for( int j = 0; j < result.Cols; j++ )
        result[i, j] = new DoubleComplex( A[i, j] );

    return result;
  }

  #endregion

  /// <summary>
  /// Compares to <c>DoubleComplexMatrix</c> objects for equality.
  /// </summary>
  public static bool operator ==( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    // Two null references compare equal. Otherwise equality falls to Equals, which returns false
    // for a null B.
    if( (object)A == null )
      return ((object)B == null);
    return A.Equals( B );
  }

  /// <summary>
  /// Compares to <c>DoubleComplexMatrix</c> objects for inequality.
  /// </summary>
  public static bool operator !=( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    return !(A == B);
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="unaryplus"]'/>
  public static DoubleComplexMatrix operator +( DoubleComplexMatrix A )
  {
    // Unary plus returns the same instance, not a copy.
    return A;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="negation"]'/>
  public static DoubleComplexMatrix operator -( DoubleComplexMatrix A )
  {
    // Negation always builds a new matrix, so A is left unchanged.
    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_ );
    for( int i = 0; i < result.rows_; i++ )
    {
      for( int j = 0; j < result.cols_; j++ )
        result[i, j] = -A[i, j];
    }
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="addmatrix"]'/>
  public static DoubleComplexMatrix operator +( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    // Both operands must have identical shapes. The result is a new packed matrix, and neither
    // operand is modified.
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Adding matrices",
        A.rows_, A.cols_, B.rows_, B.cols_ );

    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_ );

    Kernel.DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_,
      A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_, result.dataBlock_, result.rowStride_,
      result.colStride_ );
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="addmatrixdoublecomplex"]'/>
  public static DoubleComplexMatrix operator +( DoubleComplexMatrix A, DoubleComplex s )
  {
    // The result starts filled with s, and A is then added into it, so each element becomes A[i,j]
    // + s.
    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_, s );
    Kernel.DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_,
      A.colStride_, result.dataBlock_, result.rowStride_, result.colStride_ );
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="adddoublecomplexmatrix"]'/>
  public static DoubleComplexMatrix operator +( DoubleComplex s, DoubleComplexMatrix A )
  {
    return A + s;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="submatrix"]'/>
  public static DoubleComplexMatrix operator -( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Subtracting matrices",
        A.rows_, A.cols_, B.rows_, B.cols_ );

    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_ );
    Kernel.DotNetBlas.Subtract( A.rows_, A.cols_, A.dataBlock_, A.rowStride_,
      A.colStride_, B.dataBlock_, B.rowStride_, B.colStride_, result.dataBlock_, result.rowStride_,
      result.colStride_ );
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="submatrixdoublecomplex"]'/>
  public static DoubleComplexMatrix operator -( DoubleComplexMatrix A, DoubleComplex s )
  {
    // The result starts filled with -s, and A is then added into it, giving A[i,j] - s.
    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_, -s );
    Kernel.DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_,
      A.colStride_, result.dataBlock_, result.rowStride_, result.colStride_ );
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="subdoublecomplexmatrix"]'/>
  public static DoubleComplexMatrix operator -( DoubleComplex s, DoubleComplexMatrix A )
  {
    // The result starts filled with s, and A is subtracted from it, giving s - A[i,j].
    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_, s );
    Kernel.DotNetBlas.Subtract( result.rows_, result.cols_, result.dataBlock_, result.rowStride_,
      result.colStride_, A.dataBlock_, A.rowStride_, A.colStride_ );
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="mulmatrix"]'/>
  public static DoubleComplexMatrix operator *( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    // Both operands must have identical shapes, and the result has that same shape.
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Multiplying matrices",
        A.rows_, A.cols_, B.rows_, B.cols_ );

    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_ );
    Kernel.DotNetBlas.Multiply( A.rows_, A.cols_,
      A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_,
      result.dataBlock_, result.rowStride_, result.colStride_ );
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="muldoublecomplexmatrix"]'/>
  public static DoubleComplexMatrix operator *( DoubleComplexMatrix A, DoubleComplex s )
  {
    return s * A;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="doublecomplexmulmatrix"]'/>
  public static DoubleComplexMatrix operator *( DoubleComplex s, DoubleComplexMatrix A )
  {
    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_ );

    Kernel.DotNetBlas.Scale( A.rows_, A.cols_, s, A.dataBlock_, A.rowStride_, A.colStride_,
      result.dataBlock_, result.rowStride_, result.colStride_ );
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper[@name="divmatrix"]'/>
  public static DoubleComplexMatrix operator /( DoubleComplexMatrix A, DoubleComplexMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException( "Dividing matrices",
        A.rows_, A.cols_, B.rows_, B.cols_ );

    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_ );
    Kernel.DotNetBlas.Divide( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
      B.dataBlock_, B.rowStride_, B.colStride_, result.dataBlock_, result.rowStride_, result.colStride_ );
    return result;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="divmatrixdoublecomplex"]'/>
  public static DoubleComplexMatrix operator /( DoubleComplexMatrix A, DoubleComplex s )
  {
    // Division by a scalar is done as multiplication by its reciprocal.
    DoubleComplex tmp = 1.0 / s;
    return tmp * A;
  }

  /// <include file='LinearAlgebraOps.xml' path='docs/oper2[@name="divdoublecomplexmatrix"]'/>
  public static DoubleComplexMatrix operator /( DoubleComplex s, DoubleComplexMatrix A )
  {
    // The result starts filled with s and is divided by A's elements, giving s / A[i,j].
    DoubleComplexMatrix result = new DoubleComplexMatrix( A.rows_, A.cols_, s );
    Kernel.DotNetBlas.Divide( A.rows_, A.cols_, result.dataBlock_, result.rowStride_, result.colStride_,
      A.dataBlock_, A.rowStride_, A.colStride_ );
    return result;
  }
  #endregion

  #region Enumerator Class

  /// <summary>
  /// The enumerator visits elements row by row through the indexer, so it sees the live values and
  /// any changes made while iterating.
  /// </summary>
  private struct DoubleComplexMatrixEnumerator : IDoubleComplexEnumerator, IEnumerator
  {
    const string INVALID_INDEX = "Use MoveNext before calling Current";

    public DoubleComplexMatrixEnumerator( DoubleComplexMatrix m )
    {
      currentRow_ = 0;
      // A column index of -1 means MoveNext has not been called yet, and Current throws until it
      // has.
      currentCol_ = -1;
      matrix_ = m;
    }

    object IEnumerator.Current { get { return this.Current; } }
    public DoubleComplex Current
    {
      get
      {
        if( currentCol_ < 0 )
          throw new InvalidOperationException( INVALID_INDEX );

        return matrix_[currentRow_, currentCol_];
      }
    }

    public bool MoveNext()
    {
      if( currentRow_ >= matrix_.Rows )
        return false;
      // After the last column of a row, the enumerator moves to column 0 of the next row. Passing
      // the last row ends the enumeration.
      if( currentCol_ >= matrix_.Cols - 1 )
      {
        if( ++currentRow_ >= matrix_.Rows )
          return false;

        currentCol_ = 0;
      }
      else
        currentCol_++;

      return true;
    }

    public void Reset()
    {
      // Reset restores the state from before the first MoveNext call.
      currentRow_ = 0;
      currentCol_ = -1;
    }

    int currentRow_, currentCol_;
    DoubleComplexMatrix matrix_;
  }
  #endregion
}

#endregion
}
