using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
[Serializable()]
public class FloatUpperTriMatrix : ICloneable, ISerializable
{
  const string DataVectorName = "DataVector";
  const string OrderName = "Order";
  int order_;
  FloatVector dataVector_;

  /// <summary>
  /// Constructs a square upper triangular matrix of length <c>order</c>.
  /// </summary>
  /// <param name="order">Number of elements on each side of the matrix.</param>
  /// <remarks><para>The matrix data vector is constructed with size
  /// <c>order * (order + 1) / 2</c>. The data is initialized to 0.0.</para>
  /// </remarks>
  public FloatUpperTriMatrix( int order )
  {
    order_ = order;
    // triangular matrix has n * (n+1) / 2 stored elements
    dataVector_ = new FloatVector( DataIndex( order_ - 1, order_ - 1 ) + 1 );
  }

  /// <summary>
  /// Constructs an upper-triangular matrix from the data in an array.
  /// </summary>
  /// <param name="data">A vector containing the matrix data.</param>
  /// <remarks><para>The resultant upper-triangular is square. It uses 
  /// the vector given as its internal data vector.</para>
  /// </remarks>
  /// <exception cref="MatrixNotSquareException">Length of <c>data</c>
  /// is illegal for a triangular matrix. </exception> 
  public FloatUpperTriMatrix( FloatVector data )
  {
    // The order is derived from the length, so every element of data must belong to the triangle.
    order_ = CalculateSize( data.Length );
    if( order_ == -1 )
    {
      string msg = String.Format( "Vector of length {0} cannot be made into a " +
        "square triangular matrix.", data.Length, order_ );
      throw new MatrixNotSquareException( msg );
    }
    // The vector is adopted, not copied, so later changes through either reference show up in
    // both.
    dataVector_ = data;
  }

   /// <summary>
  /// Constructs an upper-triangular matrix from a given data vector and size.
  /// </summary>
  /// <param name="data">A vector containing the matrix data.</param>
  /// <param name="order">The order of the resulting matrix.</param>
  /// <remarks><para>It uses 
  /// the vector given as its internal data vector.</para>
  /// </remarks>
  /// <exception cref="MatrixNotSquareException">The vector's length  
  /// is not a legal length for an upper-triangular matrix
  /// with the given <c>order</c>. </exception> 
  public FloatUpperTriMatrix( FloatVector data, int order )
  {
    order_ = order;
    dataVector_ = data;
    // Only a vector that is too short is rejected. A longer vector is accepted, and its trailing
    // elements are ignored by indexing but still take part in arithmetic, equality and hashing.
    if( dataVector_.Length < DataIndex( order_ - 1, order_ - 1 ) + 1 )
    {
      string msg = String.Format( "Vector of length {0} cannot be made into a " +
        "square {1}x{1} triangular matrix.", dataVector_.Length, order_ );
      throw new MatrixNotSquareException( msg );
    }
  }

  /// <summary>
  /// Constructs an upper triangular matrix from a data vector and size,
  /// without checking for valid arguments.
  /// </summary>
  /// <param name="data">Vector containing the matrix elements.</param>
  /// <param name="order">number of rows (and columns) in the upper 
  /// triangular matrix.</param>
  /// <param name="check">Not used; no argument checking is done.</param>
  internal FloatUpperTriMatrix( FloatVector data, int order, bool check )
  {
    dataVector_ = data;
    order_ = order;
  }
  /// <summary>
  /// Constructs an upper triangular matrix as a copy of a full matrix.
   /// </summary>
  /// <param name="A">Upper triangular will be a copy of this matrix.</param>
  public FloatUpperTriMatrix( FloatMatrix A )
  {
    if( A.Rows != A.Cols )
    {
      string msg = "Non-square matrix cannot be made into a square " +
        "triangular matrix.";
      throw new MatrixNotSquareException( msg );
    }

    // Rows*(Rows-1)/2 + Cols equals n*(n+1)/2 when Rows == Cols. For example, 3*2/2 + 3 = 6.
    dataVector_ = new FloatVector( ( A.Rows * ( A.Rows - 1 ) / 2 + A.Cols ) );

    order_ = A.Rows;

    // j is the column index
    int indx = 0;
    // Copying column by column, rows 0..j, fills the vector in exactly the order that DataIndex
    // expects. Elements below the diagonal of A are dropped.
    for( int j = 0; j < A.Cols; j++ )
    {
      for( int i = 0; i <= j; i++ )
        dataVector_[indx++] = A[i, j];
    }
  }
  /// <summary>
  /// Constructs an upper triangular matrix from the leading submatrix of a
  /// full matrix.
   /// </summary>
  /// <param name="A">Upper triangular will be created from the leading 
  /// submatrix of this matrix.</param>
  /// <param name="order">The order of the resulting matrix.</param>
  public FloatUpperTriMatrix( FloatMatrix A, int order )
  {
    // calculate the largest possible order
    order_ = A.Rows < A.Cols ? A.Rows : A.Cols;

    // is the submatrix defined?
    if( order > order_ )
    {
      // The requested order is checked against the smaller dimension of A, so a non-square A can
      // still supply a leading square block.
      string msg = String.Format( "{0} x {0} leading submatrix is out of bounds.", order );
      throw new IndexOutOfRangeException( msg );
    }

    order_ = order;
    // order*(order-1)/2 + order is the packed triangle size. For example, order 2 gives 1 + 2 = 3.
    dataVector_ = new FloatVector( ( order_ * ( order_ - 1 ) / 2 + order_ ) );

    // j is the column index
    int indx = 0;
    for( int j = 0; j < order_; j++ )
    {
      for( int i = 0; i <= j; i++ )
        dataVector_[indx++] = A[i, j];
    }
  }
  /// <summary>
  /// Constructs an upper triangular matrix from the upper triangle of
  /// a symmetric matrix.
  /// </summary>
  /// <param name="A">Matrix to copy.</param>
  public FloatUpperTriMatrix( FloatSymmetricMatrix A )
    : this( A.DataVector, A.Order )
  { }

  /// <summary>
  /// Deserialization constructor. Unlike the public vector constructor, it requires an exact length
  /// match, so a stream whose order and data disagree is rejected.
  /// </summary>
  public FloatUpperTriMatrix( SerializationInfo si, StreamingContext ctx )
  {
    order_ = (int)si.GetValue( OrderName, typeof( System.Int32 ) );
    dataVector_ = (FloatVector)
      si.GetValue( DataVectorName, typeof( CenterSpace.NMath.Core.FloatVector ) );

    // The length must equal n*(n+1)/2 exactly.
    if( dataVector_.Length != DataIndex( order_ - 1, order_ - 1 ) + 1 )
    {
      string msg = String.Format( "Vector of length {0} cannot be made into a " +
        "square {1}x{1} triangular matrix.", dataVector_.Length, order_ );
      throw new MatrixNotSquareException( msg );
    }
  }
  /// <summary>
  /// Number of rows in the matrix. 
  /// </summary>
  /// <remarks>
  /// <para>The upper triangular matrix is square, so <c>Rows == Cols</c>.</para>
  /// </remarks>
  public int Rows { get { return order_; } }
  /// <summary>
  /// Number of columns in the matrix.
  /// </summary>
  /// <remarks>
  /// <para>The upper triangular matrix is square, so <c>Rows == Cols</c>.</para>
  /// </remarks>
  public int Cols { get { return order_; } }
  /// <summary>
  /// The order of the matrix
  /// </summary>
  /// <remarks>
  /// <para>The upper triangular matrix is square, so <see cref="Rows"/>, 
  /// <see cref="Cols"/>, and <see cref="Order"/> are all equal.</para>
  /// </remarks>
  public int Order { get { return order_; } }
 /// <summary>
 /// The matrix data vector.
 /// </summary>
 /// <remarks>
 /// <para>The data vector contains the elements of the upper triangle of
 /// the matrix.
 /// </para>
 /// </remarks>
  public FloatVector DataVector
  { get { return dataVector_; } }

  /// <summary>
  /// Returns the value of the <c>(row,col)</c> element.
  /// </summary>
  /// <remarks>If <c>(row, col)</c> indexes a zero element (outside the upper triangle),
  /// then 0 is returned.
  /// </remarks>
  /// <exception cref="IndexOutOfRangeException"> 
  /// <c>(row, col)</c> is out of range.
  /// </exception> 
  public float this[int row, int col]
  {
    get
    {
      // Only the upper bounds are checked here. A negative index is not rejected by this test.
      if( row >= order_ || col >= order_ )
      {
        string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
        throw new IndexOutOfRangeException( msg );
      }

      // The lower triangle is not stored, so reading it yields zero without touching the vector.
      if( row > col )  // zero below the diagonal
        return 0.0f;

      return dataVector_[DataIndex( row, col )];
    }

    set
    {
      if( row >= order_ || col >= order_ )
      {
        string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
        throw new IndexOutOfRangeException( msg );
      }

      if( row > col ) // lower triangle of matrix is zero
      {
        // Writing zero below the diagonal is accepted as a no-op because it keeps the matrix
        // triangular. Any other value cannot be represented and throws.
        if( value != 0.0 ) // make sure value is zero if we are below diagonal
        {
          string msg = String.Format( "({0},{1}) is outside the upper triangular region of the matrix.", 
              row, col );
          throw new NonModifiableElementException( msg );
        }
      }
      else
        dataVector_[DataIndex( row, col )] = value;
    }
  }

  /// <summary>
  /// Returns a new upper triangular matrix that is a copy of this matrix.
  /// </summary>
  /// <remarks>
  /// <para>Use this method when you need a "deep copy" of a matrix.</para>
  /// </remarks> 
  public Object Clone()
  {
    // The data vector is cloned, so the copy shares no storage with this matrix.
    return new FloatUpperTriMatrix( (FloatVector)dataVector_.Clone(), order_, false );
  }

  /// <summary>
  /// Replaces the data vector with a private copy, detaching this matrix from any matrix that
  /// shares its storage through ShallowCopy, LeadingSubmatrix or the vector constructors.
  /// </summary>
  public void DeepenThisCopy() 
  {
    dataVector_ = (FloatVector)dataVector_.Clone();
  }

  /// <summary>
  /// Returns a new upper triangular matrix that shares its data vector with this
  /// matrix.
  /// </summary>
  ///  <returns>A new matrix sharing the data of this matrix's data vector.</returns>
  /// <remarks>
  /// <para>Use this method when you need a "shallow copy" of a vector. 
  /// A shallow copy just copies the vector header, <b>not</b> the vector data. 
  /// Both resulting matrices will share the same data.
  /// </para>
  /// </remarks>
  public FloatUpperTriMatrix ShallowCopy()
  {
    return new FloatUpperTriMatrix( dataVector_, order_, false );
  }

  /// <summary>
  /// Creates an upper triangular matrix from the leading triangular submatrix
  /// of a larger upper triangular matrix.
  /// </summary>
  /// <param name="k">Order of leading submatrix.</param>
  /// <returns>An upper triangular matrix with the elements of the given
  /// leading submatrix.</returns>
  /// <remarks><para>By <b>leading</b> triangular submatrix, we mean
  /// that the returned submatrix is defined by choosing the first
  /// <c>k</c> rows and columns of the upper triangle of this matrix.</para>
  /// </remarks>
  /// <exception cref="IndexOutOfRangeException"> Submatrix is outside of matrix
  /// bounds. </exception> 
  public FloatUpperTriMatrix LeadingSubmatrix( int k )
  {
    // check for submatrix out of bounds
    if( k > order_ )
    {
      string msg =
        String.Format( "Cannot make a {0}x{0} submatrix from a {1}x{1} matrix",
        k, order_ );
      throw new IndexOutOfRangeException( msg );
    }

    // Get a slice of the data vector
    FloatVector data = dataVector_[new Range( 0, DataIndex( k - 1, k - 1 ) )];

    return new FloatUpperTriMatrix( data, k, false );
  }

  /// <summary>
  /// Resizes the matrix to <c>order</c>.
  /// </summary>
  /// <param name="order">The new order of the matrix.</param>
  public void Resize( int order )
  {
    // The order is set before resizing because the new length is computed from it. Since columns
    // are packed in order, growing or shrinking keeps the existing leading columns at the same
    // indices.
    order_ = order;
    dataVector_.Resize( DataIndex( order_ - 1, order_ - 1 ) + 1 );
  }

  /// <summary>
  /// Writes the matrix to a string.
  /// </summary>
  /// <returns>Returns a string representing the matrix.</returns>
  /// <remarks>2x2 matrix <c>
  /// A = ( 1.0 2.0 0.0 4.0 )</c> is returned as <c>"2x2 [ 1 2  0 4 ]"</c>.</remarks> 
  public override string ToString()
  {
    return FormatMatrix( false, null );
  }
  /// <summary>
  /// Writes the matrix to a string, using the given format string to format
  /// the elements.
  /// </summary>
  /// <returns>Returns a string representing the matrix.</returns>
  /// <remarks>
  /// <para>Valid values for formatString are documented in
  /// <a href="ms-help://MS.VSCC.v80/MS.MSDNVS.v80.en/dv_fxbcl/html/fb784bce-b008-4395-aa06-e37e9e43799a.htm">Formatting Types: Standard Numeric Format Strings</a>.
  /// </para>
  /// </remarks>
  public string ToString( string formatString )
  {
    return FormatMatrix( true, formatString );
  }
  /// <summary>
  /// Compares two upper triangular matrices for equality.
  /// </summary>
  /// <param name="o">Object to compare equality.</param>
  /// <returns>A boolean indicating if the two matrices are equal.</returns>
  /// <remarks>
  /// <para>Two matrices are equal if all of their elements are equal.</para>
  /// </remarks>
  public override bool Equals( Object o )
  {
    if( o == null || o.GetType() != GetType() )
      return false;

    FloatUpperTriMatrix m = (FloatUpperTriMatrix)o;

    if( m.order_ != order_ )
      return false;

    // Because the order has already been compared, this compares the stored triangles.
    return dataVector_.Equals( m.DataVector );
  }
  /// <summary>
  /// Returns a hash code for the matrix.
  /// </summary>
  /// <returns>The hash code.</returns>
  public override int GetHashCode()
  {
    int hc = dataVector_.GetHashCode();
    // The order is mixed in so that matrices whose data vectors hash alike but whose orders differ
    // are less likely to collide.
    hc ^= order_;

    return hc;
  }
  /// <summary>
  /// Serializes the matrix to a serialization stream.
  /// </summary>
  /// <param name="si">SerializationInfo stream.</param>
  /// <param name="ctx">StreamingContext.</param>
  public void GetObjectData( SerializationInfo si, StreamingContext ctx )
  {
    si.AddValue( OrderName, order_, order_.GetType() );
    si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
  }

  /// <summary>
  /// Transpose of the matrix.
  /// </summary>
  /// <returns>This matrix transposed (lower triangular).</returns>
  public FloatLowerTriMatrix Transpose()
  {
    // Reuses the same data vector without copying. The upper triangle packed by columns has the
    // same layout as its transpose's lower triangle packed by rows, so the two matrices share
    // storage.
    return new FloatLowerTriMatrix( dataVector_, order_, false );
  }

  // Writes out matrix entries to a string buffer.
  private string FormatMatrix( bool useFormatString, string formatString )
  {
    float zero = 0.0f;
    //use StringBuilder for better performance
    StringBuilder buf = new StringBuilder();

    // The output starts with the dimensions. For example, order 2 produces "2x2 [ 1 2  0 4 ]".
    string str = String.Format( "{0}x{1} [ ", order_, order_ );
    buf.Append( str );

    for( int i = 0; i < order_; i++ )
    {
      for( int j = 0; j < order_; j++ )
      {
        // Positions below the diagonal are printed as zero without reading storage, and they use
        // the same format string so that the columns line up.
        if( i > j ) // below diagonal, empty
          if( useFormatString ) buf.Append( zero.ToString( formatString ) );
          else buf.Append( zero );
        else
          if( useFormatString ) buf.Append( dataVector_[DataIndex( i, j )].ToString( formatString ) );
          else buf.Append( dataVector_[DataIndex( i, j )] );

        buf.Append( ' ' );
        // An extra space is added at the end of each row except the last, so rows are separated by
        // two spaces.
        if( j == order_ - 1 && i < order_ - 1 )
          buf.Append( ' ' );
      }
    }

    buf.Append( ']' );

    return buf.ToString();
  }

  private int DataIndex( int r, int c )
  {
    // Packed column-major index of the upper triangle: column c starts at offset c*(c+1)/2 and row
    // r (r <= c) is added to it. For example, (1,2) maps to 3 + 1 = 4, and (2,2) maps to 5, so
    // order 3 uses 6 slots. The result is only meaningful for r <= c, so callers must handle the
    // lower triangle themselves.
    return c * ( c + 1 ) / 2 + r;
  }

  /// <summary>
  /// Returns the order n whose packed triangle holds exactly l elements, or -1 when no such n
  /// exists. A length of 0 yields order 0.
  /// </summary>
  private int CalculateSize( int l )
  {
    // quadradic equation to solve:
    // 0 = n^2 + n - 2l
    // where l = the vectors length and n = the order of the tri matrix
    int x2 = 2 * l;

    // only positive root is valid
    int n = (int)Math.Floor( Math.Sqrt( x2 ) );

    // The length is accepted only when it is exactly n*(n+1)/2. Because floor(sqrt(2l)) equals the
    // positive root n whenever 2l = n*(n+1), one multiply settles the check. For example, l = 6
    // gives x2 = 12, n = 3 and 3*4 = 12, so the order is 3, while l = 5 gives n = 3 and 12 != 10,
    // so the result is -1.
    if( ( n * ( n + 1 ) == x2 ) )
      return n;
    else
      return -1;
  }
  /// <summary>
  /// Negate a matrix.
  /// </summary>
  /// <param name="A">Matrix to negate.</param>
  /// <returns>Negative of <c>A</c>.</returns>
  /// <remarks>
  /// <para>Same as <c>-</c>unary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Negate( FloatUpperTriMatrix A )
  {
    return -A;
  }
  /// <summary>
  /// Add two matrices.
  /// </summary>
  /// <param name="A">First addend.</param>
  /// <param name="B">Second addend.</param>
  /// <returns>An upper triangular matrix that is the sum of <c>A</c> 
  /// and <c>B</c>.</returns>
  /// <remarks>
  /// <para>Same as <c>+</c>binary operator.</para>
  /// </remarks>
  /// <exception cref="MismatchedSizeException"> <c>A</c> and <c>B</c>
  /// do not have the same dimensions.</exception> 
  public static FloatUpperTriMatrix Add( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    return A + B;
  }
  /// <summary>
  /// Add a matrix to a scalar
  /// </summary>
  /// <remarks>
  /// <para>Same as <c>+</c>binary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Add( FloatUpperTriMatrix A, float s )
  {
    return A + s;
  }
  /// <summary>
  /// Add a scalar to a matrix.
  /// </summary>
  /// <remarks>
  /// <para>Same as <c>+</c>binary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Add( float s, FloatUpperTriMatrix A )
  {
    return A + s;
  }
  /// <summary>
  /// Subtract two matrices.
  /// </summary>
  /// <param name="A">Minuend.</param>
  /// <param name="B">Subtrahend.</param>
  /// <returns>An upper triangular matrix that is <c>A - B</c>
  /// </returns>
  /// <remarks>
  /// <para>Same as <c>-</c>binary operator.</para>
  /// </remarks>
  /// <exception cref="MismatchedSizeException"> <c>A</c> and <c>B</c>
  /// do not have the same dimensions.</exception> 
  public static FloatUpperTriMatrix Subtract( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    return A - B;
  }
  /// <summary>
  /// Subtract a scalar from a matrix.
  /// </summary>
  /// <remarks>
  /// <para>Same as <c>-</c>binary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Subtract( FloatUpperTriMatrix A, float s )
  {
    return A - s;
  }
  /// <summary>
  /// Subtract matrix from a scalar.
  /// </summary>
  /// <remarks>
  /// <para>Same as <c>-</c>binary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Subtract( float s, FloatUpperTriMatrix A )
  {
    return s - A;
  }
  /// <summary>
  /// Multiply two matrices elementwise.
  /// </summary>
  /// <param name="A">First multiplicand.</param>
  /// <param name="B">Second multiplicand.</param>
  /// <returns>An upper triangular matrix that is the result of 
  /// multiplying <c>A</c> by <c>B</c>.
  /// </returns>
  /// <remarks><para>Each element in the result is the product of the
  /// corresponding elements in <c>A</c> and <c>B</c>.
  /// </para>
  /// <para>Same as <c>*</c>binary operator.
  /// </para></remarks>
  /// <exception cref="MismatchedSizeException"> <c>A</c> and <c>B</c>
  /// do not have the same dimensions.</exception> 
  public static FloatUpperTriMatrix Multiply( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    return A * B;
  }
  /// <summary>
  /// Multiply a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// <para>Same as <c>*</c>binary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Multiply( FloatUpperTriMatrix A, float s )
  {
    return s * A;
  }
  /// <summary>
  /// Multiply a scalar by a matrix.
  /// </summary>
  /// <remarks>
  /// <para>Same as <c>*</c>binary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Multiply( float s, FloatUpperTriMatrix A )
  {
    return s * A;
  }
  /// <summary>
  /// Divide two upper triangular matrices elementwise.
  /// </summary>
  /// <param name="A">Dividend.</param>
  /// <param name="B">Divisor.</param>
  /// <returns>An upper triangular matrix that is the result
  /// of dividing <c>A</c> by <c>B</c>.
  /// </returns>
  /// <remarks>
  /// <para>Each element in the result is the quotient of the corresponding
  /// elements in <c>A</c> and <c>B</c>.</para>
  /// <para>Same as <c>/</c>binary operator.</para>
  /// </remarks>
  /// <exception cref="MismatchedSizeException"> <c>A</c> and <c>B</c>
  /// do not have the same dimensions.</exception> 
  public static FloatUpperTriMatrix Divide( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    return A / B;
  }
  /// <summary>
  /// Divide a matrix by a scalar.
  /// </summary>
  /// <remarks>
  /// <para>Same as <c>/</c>binary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Divide( FloatUpperTriMatrix A, float s )
  {
    return A / s;
  }
  /// <summary>
  /// Divide a scalar by an upper triangular matrix.
  /// </summary>
  /// <remarks>
  /// <para>Same as <c>/</c>binary operator.</para>
  /// </remarks>
  public static FloatUpperTriMatrix Divide( float s, FloatUpperTriMatrix A )
  {
    return s / A;
  }
  /// <summary>
  /// Compares two upper triangular matrices for equality.
  /// </summary>
  /// <param name="A">Left hand operand in comparision.</param>
  /// <param name="B">Right hand operand in comparision.</param>
  /// <returns>A boolean indicating if the two matrices are equal.</returns>
  /// <remarks>
  /// <para>Two matrices are equal if all of their elements are equal. This
  /// operator supports comparision of <c>null</c> references.
  /// </para>
  /// </remarks>
  public static bool operator ==( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    // The casts to object avoid calling this operator recursively. Two null references compare
    // equal, and a single null compares unequal.
    if( (object)A == null )
      return (object)B == null;

    return A.Equals( B );
  }
  /// <summary>
  /// Compares two upper triangular matrices for inequality.
  /// </summary>
  /// <param name="A">Left hand operand in comparision.</param>
  /// <param name="B">Right hand operand in comparision.</param>
  /// <returns>A boolean indicating if the two matrices are unequal.</returns>
  /// <remarks>
  /// <para>Two matrices are unequal if at least one of their elements is 
  /// unequal. 
  /// This operator supports comparision of <c>null</c> references.
  /// </para>
  /// </remarks>
  public static bool operator !=( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    return !( A == B );
  }

  /// <summary>
  /// Identity operation on a matrix.
  /// </summary>
  /// <param name="A">Matrix operand.</param>
  /// <returns>The upper triangular matrix <c>A</c>.</returns>
  /// <remarks>
  /// <para>This operator just returns the matrix itself.
  /// </para>
  /// </remarks>
  public static FloatUpperTriMatrix operator +( FloatUpperTriMatrix A )
  {
    return A;
  }

  /// <summary>
  /// Negate a upper triangular matrix.
  /// </summary>
  /// <param name="A">Matrix to negate.</param>
  /// <returns>Negative of <c>A</c>.</returns>
  /// <remarks>
  /// <para>Each element of the resulting matrix is the element from <c>A</c> 
  /// negated.
  /// </para>
  /// </remarks>
  public static FloatUpperTriMatrix operator -( FloatUpperTriMatrix A )
  {
    // Element-wise operations work directly on the packed vectors. This is valid for negation,
    // matrix addition, subtraction, multiplication and division, and for scaling, because each of
    // these keeps the zero lower triangle zero.
    return new FloatUpperTriMatrix( -A.dataVector_, A.order_, false );
  }
  /// <summary>
  /// Add two matrices.
  /// </summary>
  /// <param name="A">First addend.</param>
  /// <param name="B">Second addend.</param>
  /// <returns>An upper triangular matrix that is the sum of <c>A</c> 
  /// and <c>B</c>.</returns>
  /// <exception cref="MismatchedSizeException"> <c>A</c> and <c>B</c>
  /// do not have the same dimensions.</exception> 
  public static FloatUpperTriMatrix operator +( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    // The orders are compared before the vectors are combined, so mismatched sizes are reported
    // here with the order values.
    if( A.order_ != B.order_ )
      throw new MismatchedSizeException( "Adding upper triangular matrices",
        A.order_, B.order_ );

    return new FloatUpperTriMatrix( A.dataVector_ + B.dataVector_, A.order_, false );
  }
  /// <summary>
  /// Add scalar onto upper triangular matrix.
  /// </summary>
  /// <param name="A">First addend, a matrix.</param>
  /// <param name="s">Second addend, a scalar.</param>
  /// <returns>An upper triangular matrix that is the sum of <c>A</c> 
  /// and <c>s</c>.</returns>
  public static FloatUpperTriMatrix operator +( FloatUpperTriMatrix A, float s )
  {
    // The scalar is added only to stored elements, so the implicit lower triangle stays zero. The
    // result is therefore not A plus s in every element of the full matrix.
    return new FloatUpperTriMatrix( A.dataVector_ + s, A.order_, false );
  }
  /// <summary>
  /// Add a scalar onto an upper triangular matrix.
  /// </summary>
  /// <param name="s">First addend, a scalar.</param>
  /// <param name="A">Second addend, a matrix.</param>
  /// <returns>An upper triangular matrix that is the sum of <c>s</c> 
  /// and <c>A</c>.</returns>
  public static FloatUpperTriMatrix operator +( float s, FloatUpperTriMatrix A )
  {
    return A + s;
  }
  /// <summary>
  /// Subtract one matrix from another.
  /// </summary>
  /// <param name="A">Minuend.</param>
  /// <param name="B">Subtrahend.</param>
  /// <returns>An upper triangular matrix that is the difference between
  /// <c>A</c> and <c>B</c>.</returns>
  /// <exception cref="MismatchedSizeException"> <c>A</c> and <c>B</c>
  /// do not have the same dimensions.</exception> 
  public static FloatUpperTriMatrix operator -( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    if( A.order_ != B.order_ )
      throw new MismatchedSizeException( "Subtracting upper triangular matrices",
        A.order_, B.order_ );

    return new FloatUpperTriMatrix( A.dataVector_ - B.dataVector_, A.order_, false );
  }
  /// <summary>
  /// Subtract a scalar from an upper triangular matrix.
  /// </summary>
  /// <param name="A">Minuend, a matrix.</param>
  /// <param name="s">Subtrahend, a scalar.</param>
  /// <returns>An upper triangular matrix that is the difference between
  /// <c>A</c> and <c>s</c>.</returns>
  public static FloatUpperTriMatrix operator -( FloatUpperTriMatrix A, float s )
  {
    return new FloatUpperTriMatrix( A.dataVector_ - s, A.order_, false );
  }
  /// <summary>
  /// Subtract upper triangular matrix from a scalar.
  /// </summary>
  /// <param name="s">Minuend, a scalar.</param>
  /// <param name="A">Subrahend, a matrix.</param>
  /// <returns>An upper triangular matrix that is the difference between
  /// <c>s</c> and <c>A</c>.</returns>
  public static FloatUpperTriMatrix operator -( float s, FloatUpperTriMatrix A )
  {
    // The implicit lower triangle stays zero rather than becoming s.
    return new FloatUpperTriMatrix( s - A.dataVector_, A.order_, false );
  }
  /// <summary>
  /// Multiply one upper triangular matrix by another, elementwise.
  /// </summary>
  /// <param name="A">First multiplicand, a matrix.</param>
  /// <param name="B">Second multiplicand, a matrix.</param>
  /// <returns>An upper triangular matrix that is the result of 
  /// multiplying <c>A</c> by <c>B</c>, elementwise.</returns>
  /// <remarks>
  /// <para>The resulting matrix has elements equal to the product of
  /// the corresponding elements in the operands.
  /// </para>
  /// </remarks>
  /// <exception cref="MismatchedSizeException"> <c>A</c> and <c>B</c>
  /// do not have the same dimensions.</exception> 
  public static FloatUpperTriMatrix operator *( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    if( A.order_ != B.order_ )
      throw new MismatchedSizeException( "Multiplying upper triangular matrices",
        A.order_, B.order_ );

    return new FloatUpperTriMatrix( A.dataVector_ * B.dataVector_, A.order_, false );
  }
  /// <summary>
  /// Multiply a matrix by a scalar.
  /// </summary>
  /// <param name="A">First multiplicand, a matrix.</param>
  /// <param name="s">Second multiplicand, a scalar.</param>
  /// <returns>An upper triangular matrix that is the product of
  /// <c>A</c> and <c>s</c>.
  /// </returns>
  /// <remarks>
  /// <para>The resulting matrix has elements equal to the product of
  /// the elements in <c>A</c> with the scalar.
  /// </para>
  /// </remarks> 
  public static FloatUpperTriMatrix operator *( FloatUpperTriMatrix A, float s )
  {
    return new FloatUpperTriMatrix( A.dataVector_ * s, A.order_, false );

  }
  /// <summary>
  /// Multiply a scalar by a matrix.
  /// </summary>
  /// <param name="s">First multiplicand, a scalar.</param>
  /// <param name="A">Second multiplicand, a matrix.</param>
  /// <returns>An upper triangular matrix that is the product of
  /// <c>s</c> and <c>A</c>.
  /// </returns>
  /// <remarks>
  /// <para>The resulting matrix has elements equal to the product of
  /// the elements in <c>A</c> with the scalar.
  /// </para>
  /// </remarks> 
  public static FloatUpperTriMatrix operator *( float s, FloatUpperTriMatrix A )
  {
    return A * s;
  }
  /// <summary>
  /// Divide one upper triangular matrix by another, elementwise.
  /// </summary>
  /// <param name="A">Dividend, a matrix.</param>
  /// <param name="B">Divisor, a matrix.</param>
  /// <returns>An upper triangular matrix that is the result of 
  /// dividing <c>A</c> by <c>B</c>, elementwise.</returns>
  /// <remarks>
  /// <para>The resulting matrix has elements equal to the quotient of
  /// the corresponding elements in the operands.
  /// </para>
  /// </remarks>
  /// <exception cref="MismatchedSizeException"> <c>A</c> and <c>B</c>
  /// do not have the same dimensions.</exception> 
  public static FloatUpperTriMatrix operator /( FloatUpperTriMatrix A, FloatUpperTriMatrix B )
  {
    if( A.order_ != B.order_ )
      throw new MismatchedSizeException( "Dividing upper triangular matrices",
        A.order_, B.order_ );

    return new FloatUpperTriMatrix( A.dataVector_ / B.dataVector_, A.order_, false );
  }
  /// <summary>
  /// Divide a matrix by a scalar.
  /// </summary>
  /// <param name="A">Dividend, a matrix.</param>
  /// <param name="s">Divisor, a scalar.</param>
  /// <returns>An upper triangular matrix that is the result of 
  /// dividing <c>A</c> by <c>s</c>.</returns>
  /// <remarks>
  /// <para>The resulting matrix has elements equal to the quotient of
  /// the elements in <c>A</c> with the scalar.
  /// </para>
  /// </remarks>
  public static FloatUpperTriMatrix operator /( FloatUpperTriMatrix A, float s )
  {
    return new FloatUpperTriMatrix( A.dataVector_ / s, A.order_, false );
  }
  /// <summary>
  /// Divide a scalar by a matrix.
  /// </summary>
  /// <param name="s">Dividend, a scalar.</param>
  /// <param name="A">Divisor, a matrix.</param>
  /// <returns>An upper triangular matrix that is the result of 
  /// dividing <c>s</c> by <c>A</c>.</returns>
  /// <remarks>
  /// <para>The resulting matrix has elements equal to the quotient of
  /// the scalar divided by the corresponding elements in <c>A</c>.
  /// </para>
  /// </remarks>
  public static FloatUpperTriMatrix operator /( float s, FloatUpperTriMatrix A )
  {
    // Only stored elements are divided, and the implicit lower triangle stays zero rather than
    // becoming s/0.
    return new FloatUpperTriMatrix( s / A.dataVector_, A.order_, false );
  }
}
}
