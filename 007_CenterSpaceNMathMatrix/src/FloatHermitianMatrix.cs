using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.MatrixKernel;

namespace CenterSpace.NMath.Matrix
{

  /// <summary>
  /// The <c>FloatHermitianMatrix</c> class represents a Hermitian matrix of single-precision
  /// complex numbers. Only the upper triangle is stored, in packed form. Elements below the
  /// diagonal are accessed as the conjugates of the corresponding upper triangle elements.
  /// </summary>
  [Serializable]
  public class FloatHermitianMatrix : ICloneable, ISerializable
  {
    // Serialization tags
    private const string DataVectorName = "DataVector";
    private const string OrderName = "Order";

    /// <summary>
    /// Invariant: dataVector_ holds at least Order*(Order+1)/2 packed entries. Element (r,c) with r
    /// &lt;= c lives at c*(c+1)/2 + r.
    /// </summary>
    private int order_;
    private FloatComplexVector dataVector_;

    /// <summary>
    /// Constructor for an empty <see cref="FloatHermitianMatrix"/>.
    /// </summary>
    /// <param name="order">The order of the square matrix.</param>
    public FloatHermitianMatrix( int order )
    {
      order_ = order;
      // A packed upper triangle of order n needs n(n+1)/2 entries. For example, order 4 needs 10.
      dataVector_ = new FloatComplexVector((order_ * (order_+1))/2);
    }

    /// <summary>
    /// Constructs a <see cref="FloatHermitianMatrix"/> from a <see
    /// cref="FloatComplexVector"/>.
    /// </summary>
    /// <param name="data">An existing <see cref="FloatComplexVector"/> that contains the
    /// underlying packed matrix data.></param>
    public FloatHermitianMatrix( FloatComplexVector data )
    {
      // Check if data can be made into a Hermitian matrix
      order_ = CalculateSize(data.Length);
      // CalculateSize returns -1 when the length is not a triangular number, so no order can
      // describe the vector.
      if ( order_ == -1 )
      {
        string msg = string.Format("Vector of length {0} cannot be made into a square " +
          "Hermitian matrix.", data.Length, order_);
        throw new MatrixNotSquareException( msg );
      }

      // The caller's vector is used directly, not copied, so later changes to it show through this
      // matrix.
      dataVector_ = data;
    }

    /// <summary>
    /// Constructs a <see cref="FloatHermitianMatrix"/> from a <see
    /// cref="FloatComplexVector"/>.
    /// </summary>
    /// <param name="data">An existing <see cref="FloatComplexVector"/> that contains the
    /// underlying packed matrix data.></param>
    /// <param name="order">The order of square matrix.</param>
    public FloatHermitianMatrix( FloatComplexVector data, int order )
    {
      order_ = order;
      dataVector_ = data;
      // DataIndex(n-1,n-1)+1 is n(n+1)/2, the minimum length. A longer vector is accepted here,
      // and entries past that point are never reached by the indexer.
      if (dataVector_.Length < DataIndex(order_-1, order_-1)+1)
      {
        string msg = string.Format("Vector of length {0} cannot be made into a square {1}x{1} " +
          "Hermitian matrix.", dataVector_.Length, order_);
        throw new MatrixNotSquareException( msg );
      }
    }

    /// <summary>
    /// The check argument is not read. This constructor skips the length test, so callers must pass
    /// a vector already sized for order.
    /// </summary>
    internal FloatHermitianMatrix( FloatComplexVector data, int order, bool check )
    {
      dataVector_ = data;
      order_ = order;
    }

    /// <summary>
    /// Constructs a <see cref="FloatHermitianMatrix"/> from a <see
    /// cref="FloatComplexMatrix"/> by copying the upper packed triangle data from the general
    /// matrix data.
    /// </summary>
    /// <param name="A">A base class <see cref="FloatComplexMatrix"/> whose data will be used
    /// to construct a packed Hermitian matrix.</param>
    public FloatHermitianMatrix( FloatComplexMatrix A )
    {
      if( A.Rows != A.Cols ) throw
        new MatrixNotSquareException( "Non-square matrix cannot be made into a square " +
          "Hermitian matrix." );

      // With Rows == Cols, Rows*(Rows-1)/2 + Cols equals n(n+1)/2. For example, a 3x3 matrix gives
      // 3 + 3 = 6.
      dataVector_ = new FloatComplexVector(A.Rows*(A.Rows-1)/2 + A.Cols);
      order_ = A.Rows;

      int i = 0;
      // This walks column by column, rows 0..j, which is the same order DataIndex uses. i
      // therefore ends exactly at the vector length. Only A's upper triangle is read, and anything
      // below the diagonal is ignored.
      for( int j=0; j < A.Cols; j++ )
        for( int k=0; k <= j; k++ )
          dataVector_[i++] = A[k,j];
    }

    /// <summary>
    /// Deserialization constructor for a <see cref="FloatHermitianMatrix"/>
    /// </summary>
    /// <param name="si">The object that holds the serialized object data.</param>
    /// <param name="ctx">The contextual information about the source or destination.</param>
    public FloatHermitianMatrix( SerializationInfo si, StreamingContext ctx )
    {
      // The tags read here must match those written in GetObjectData.
      order_ = (int)si.GetValue( OrderName, typeof( int ) );
      dataVector_ =
        (FloatComplexVector)si.GetValue( DataVectorName, typeof( FloatComplexVector ) );
      // Unlike the public vector constructor, deserialization demands an exact length of n(n+1)/2.
      if( dataVector_.Length != DataIndex(order_-1, order_-1)+1 )
      {
        string msg = string.Format("Vector of length {0} cannot be made into a " +
          "{1}x{1} Hermitian matrix.", dataVector_.Length, order_);
        throw new MatrixNotSquareException( msg );
      }
    }

    #region Properties
    /// <summary>
    /// Returns the number of rows in the Hermitian matrix.
    /// </summary>
    public int Rows { get { return order_; } }

    /// <summary>
    /// Returns the number of columns in the Hermitian matrix.
    /// </summary>
    public int Cols { get { return order_; } }

    /// <summary>
    /// Returns the order of the Hermitian matrix.
    /// </summary>
    public int Order { get { return order_; } }

    /// <summary>
    /// Gets or sets the underlying packed Hermitian matrix data as a <see
    /// cref="FloatComplexVector"/>.
    /// </summary>
    /// <seealso cref="ShallowCopy"/>
    public FloatComplexVector DataVector
    {
      get { return dataVector_; }
      set { dataVector_ = value; }
    }

    /// <summary>
    /// Accesses the (i,j) element of the Hermitian matrix. Row and column indices are
    /// zero-based.
    /// </summary>
    /// <remarks>
    /// Elements in the lower triangle of a <c>Hermitian</c> matrix are not stored; they are
    /// read and written as the conjugate of the corresponding element in the upper triangle.
    /// </remarks>
    public FloatComplex this[int row, int col]
    {
      get
      {
        if( (row >= order_) || (col >= order_) )
        {
          string msg = string.Format("({0},{1}) is out of bounds.", row, col);
          throw new IndexOutOfRangeException( msg );
        }
        // A lower element (row > col) is read as the conjugate of its mirror (col,row). The
        // diagonal (row == col) is returned as stored.
        if( row <= col )
          return dataVector_[DataIndex(row,col)];
        else
          return NMathFunctions.Conj( dataVector_[DataIndex(row,col)] );        
      }
      set
      {
        if( (row >= order_) || (col >= order_) )
        {
          string msg = string.Format("({0},{1}) is out of bounds.", row, col);
          throw new IndexOutOfRangeException( msg );
        }
        // A write below the diagonal stores the conjugate in the mirror slot, so reading the same
        // (row,col) back returns value. Writing (i,j) also changes what (j,i) returns.
        if( row <= col )
          dataVector_[DataIndex(row,col)] = value;
        else
          dataVector_[DataIndex(row,col)] = NMathFunctions.Conj( value );
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Make a complete copy of this matrix residing in completely independent blocks of memory.
    /// </summary>
    /// <seealso cref="ShallowCopy"/>
    public object Clone()
    {
      // The packed vector is cloned, so the copy shares no storage. The length is already
      // consistent, so the check is skipped.
      return new FloatHermitianMatrix( (FloatComplexVector)dataVector_.Clone(), order_, false );
    }

    /// <summary>
    /// Make a deep copy of this <c>Hermitian</c> matrix, i.e., replace its packed data vector by a new 
    /// packed data vector.
    /// </summary>
    /// <seealso cref="Clone"/>
    public void DeepenThisCopy()
    {
      // After this call, earlier shallow copies or submatrices no longer share data with this
      // matrix.
      dataVector_ = (FloatComplexVector)dataVector_.Clone();
    }


    /// <summary>
    /// Returns a shallow copy of this matrix. The underlying data vector is shared.
    /// </summary>
    /// <seealso cref="DataVector"/>
    public FloatHermitianMatrix ShallowCopy()
    {
      // Both matrices share one vector, so writes through either are visible in the other. Resize
      // or DeepenThisCopy on one detaches or changes only that matrix's view.
      return new FloatHermitianMatrix( dataVector_, order_, false );
    }

    /// <summary>
    /// Resizes the matrix to the specified order. Existing data is maintained.
    /// </summary>
    /// <param name="order">The new order of the square matrix.</param>
    public void Resize( int order )
    {
      // order_ is set first because DataIndex below needs the new order to compute the new length.
      order_ = order;
      // Packing is column by column, so the first k(k+1)/2 entries always hold the leading k-by-k
      // block. Shrinking keeps the leading block, and growing adds whole new columns at the end.
      dataVector_.Resize(DataIndex(order_-1,order_-1)+1);
    }

    /// <summary>
    /// Gets the specified leading submatrix from this <see cref="FloatHermitianMatrix"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This method allows you to access a square submatrix (contiguous or not) by specifying
    /// its order. The submatrix is returned as a shallow copy of this matrix: the underlying
    /// data block is shared by the two matrices.
    /// </para>
    /// <para>
    /// This method is useful for numerical algorithms that progressively "zero-out" parts of
    /// the matrices. 
    /// </para>
    /// </remarks>
    /// <param name="k">The order of the lead submatrix.</param>
    public FloatHermitianMatrix LeadingSubmatrix( int k )
    {
      // k equal to the order is allowed and yields the whole matrix over a shared slice.
      if( k > order_ )
      {
        string msg = string.Format("Cannot make a {0}x{0} submatrix from a {1}x{1} matrix",
          k, order_);
        throw new IndexOutOfRangeException( msg );
      }
      // The last index is DataIndex(k-1,k-1). For example, k = 2 gives index 2, and the slice
      // covers the three entries (0,0), (0,1), (1,1). The column-major packing makes this a
      // contiguous prefix, and the slice shares storage with this matrix.
      return new FloatHermitianMatrix( dataVector_[new Range(0,DataIndex(k-1,k-1))], k, false );
    }

    /// <summary>
    /// Returns a <c>String</c> representation of the matrix.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Overrides <see cref="Object.ToString()"/>.
    /// </para>
    /// <para>
    /// A typical use of this function is to print or display a pannel representation of the
    /// matrix. For element access use the indexing operator <c>this[,]</c>.
    /// </para>
    /// </remarks>
    public override string ToString()
    {
      return this.FormatMatrix(false, null);
    }

    /// <summary>
    /// Returns a <c>String</c> representation of this matrix using the specified numerical
    /// format.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A typical use of this function is to print or display a pannel representation of the
    /// matrix. For element access use the indexing operator <c>this[,]</c>.
    /// </para>
    /// </remarks>
    /// <param name="formatString">The numerical format.</param>
    public string ToString( string formatString )
    {
      return this.FormatMatrix(true, formatString);
    }

    /// <summary>
    /// Determines whether the specified object is functionally equal to the matrix. Two
    /// matrices object are equal if they have the same data and dimensions. Overrides
    /// <see cref="Object.Equals(Object)"/>.
    /// </summary>
    /// <param name="o">The object to compare with the current matrix.</param>
    public override bool Equals( Object o )
    {
      // The exact type must match, so an instance of a derived type never equals a base-type
      // instance.
      if( o == null || o.GetType() != this.GetType() )
        return false;

      else
      {
        FloatHermitianMatrix fm = (FloatHermitianMatrix)o;
        // Orders are compared first so that matrices over vectors of different lengths are
        // rejected cheaply.
        if( fm.order_ != order_ ) return false;

        // Only the packed upper triangles are compared. The lower part is always derived from
        // them, so this covers every element.
        return dataVector_.Equals(fm.DataVector);
      }
    }

    /// <summary>
    /// Serves as a hash function for the matrix, i.e., returns a hash code for this object
    /// that is suitable for use in hashing algorithms and data structures like a hash table.
    /// Overrides <see cref="Object.GetHashCode()"/>.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = dataVector_.GetHashCode();
      // The hash combines the same two parts Equals compares, which keeps equal matrices hashing
      // alike.
      hashCode ^= order_;
      return hashCode;
    }

    #region Serialization

    /// <summary>
    /// Populates a <see cref="SerializationInfo"/> with the data needed to serialize the
    /// target object
    /// </summary>
    /// <param name="si">The object that holds the serialized object data.</param>
    /// <param name="ctx">The contextual information about the source or destination.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // These tag names must stay in step with the deserialization constructor.
      si.AddValue( OrderName, order_, order_.GetType() );
      si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
    }

    #endregion
    #endregion

    #region Implementation

    private string FormatMatrix( bool useFormatString, string formatString )
    {
      StringBuilder repr = new StringBuilder();

      // The header is followed by all n*n elements in row order. Lower elements go through the
      // indexer and so appear conjugated.
      string tmpStr = string.Format("{0}x{1} [ ",order_,order_);
      repr.Append(tmpStr);

      int i;
      for( i = 0; i < order_; i++ )
      { for( int j = 0; j < order_; j++ )
        { 
          if( useFormatString )
            repr.Append(this[i,j].ToString(formatString));
          else
            repr.Append(this[i,j]);
        
          repr.Append(' ');
          // An extra space separates rows, but none is added after the last row, before the
          // closing bracket.
          if( j == order_-1 && i < order_-1 )
            repr.Append(' ');
        }
      }
      repr.Append(']');
      return repr.ToString();
    }

    /// <summary>
    /// Compute the absolute index in the packed triangle vector
    /// </summary>
    private int DataIndex( int r, int c )
    {
      // For example, in order 3, (1,2) maps to 2*3/2 + 1 = 4 and (2,2) maps to 5, the last of 6
      // slots. A lower index is swapped to its upper mirror, so both map to one slot. Conjugation
      // is left to the caller.
      if (r <= c)
        return c*(c+1)/2 + r;
      else 
        return DataIndex(c, r);
    }

    /// <summary>
    /// Compute the order of the packed matrix the given vector will have
    /// </summary>
    private int CalculateSize( int l )
    {
      // If l = k(k+1)/2 then 2l = k(k+1). Since k^2 <= k(k+1) < (k+1)^2, floor(sqrt(2l)) recovers
      // k. For example, l = 6 gives 12, k = 3, 3*4 = 12, so the order is 3. l = 5 gives 10, k = 3,
      // 12 != 10, so the result is -1. l = 0 gives order 0.
      int triTest = 2 * l;
      int k = (int)Math.Floor(Math.Sqrt((double)triTest));
      if ( k * (k+1) == triTest)
        return(k);
      else
        return(-1);
    }

    #endregion

    #region Mathematical Functions

    /// <summary>
    /// Update diagonal imaginary part of the matrix to zero. 
    /// </summary>
    /// <remarks>
    /// Useful after performing an operation that should return a real Hermitian matrix 
    /// but results in a complex Hermitian matrix do to floating point error.
    /// </remarks>
    public void MakeDiagonalReal()
    {
      // The kernel works on the packed block with its stride, so a strided or sliced vector is
      // handled in place.
      MatrixDotNetBlas.PackedMakeDiagonalReal(order_,dataVector_.DataBlock,dataVector_.Stride);
    }

    /// <summary>
    ///  Returns true if the diagonal of the matrix has no imaginary part.
    /// </summary>
    internal Boolean IsDiagonalReal()
    {
      return MatrixDotNetBlas.PackedIsDiagonalReal(order_,dataVector_.DataBlock,dataVector_.Stride);
    }

    /// <summary>
    /// Constructs the transpose of a <c>FloatHermitianMatrix</c>.
    /// </summary>
    public FloatHermitianMatrix Transpose()
    {
      FloatComplexVector tv = new FloatComplexVector(dataVector_.Length);
      // The kernel runs over the whole packed length, and the result is a fresh vector with no
      // shared storage.
      MatrixDotNetBlas.Transpose(dataVector_.Length,dataVector_.DataBlock,dataVector_.Stride,tv.DataBlock);
      // The public constructor is used here, so the new vector's length is checked against order_.
      return new FloatHermitianMatrix(tv, order_);
    }


    /// <summary>
    /// Returns the negation of a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="A">The matrix to negate.</param>
    public static FloatHermitianMatrix Negate( FloatHermitianMatrix A ) { return -A; }

    /// <summary>
    /// Returns the sum of two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static FloatHermitianMatrix Add( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      return A + B;
    }

    /// <summary>
    /// Returns the sum of a <c>FloatHermitianMatrix</c> and a scalar.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <remarks>
    /// Adding a scalar and a <c>FloatHermitianMatrix</c> increments every element of the matrix
    /// by the scalar.
    /// </remarks>
    public static FloatHermitianMatrix Add( FloatHermitianMatrix A, FloatComplex s )
    {
      return A + s;
    }

    /// <summary>
    /// Returns the sum of a scalar and a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <remarks>
    /// Adding a scalar and a <c>FloatHermitianMatrix</c> increments every element of the matrix
    /// by the scalar.
    /// </remarks>
    public static FloatHermitianMatrix Add( FloatComplex s, FloatHermitianMatrix A )
    {
      return A + s;
    }

    /// <summary>
    /// Returns the difference between two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static FloatHermitianMatrix Subtract( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      return A - B;
    }

    /// <summary>
    /// Returns the difference between a <c>FloatHermitianMatrix</c> and a scalar.
    /// </summary>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <param name="s">The scalar.</param>
    public static FloatHermitianMatrix Subtract( FloatHermitianMatrix A, FloatComplex s )
    {
      return A - s;
    }

    /// <summary>
    /// Returns the difference between a scalar and a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    public static FloatHermitianMatrix Subtract( FloatComplex s, FloatHermitianMatrix A )
    {
      return s - A;
    }

    /// <summary>
    /// Returns the elementwise product of two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static FloatHermitianMatrix Multiply( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      return A * B;
    }

    /// <summary>
    /// Returns the product of a <c>FloatHermitianMatrix</c> and a scalar.
    /// </summary>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <param name="s">The scalar.</param>
    /// <remarks>
    /// Multiplying a scalar and a <c>FloatHermitianMatrix</c> multiplies every element
    /// of the matrix by the scalar.
    /// </remarks>
    public static FloatHermitianMatrix Multiply( FloatHermitianMatrix A, FloatComplex s )
    {
      return s * A;
    }

    /// <summary>
    /// Returns the product of a scalar and a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <remarks>
    /// Multiplying a scalar and a <c>FloatHermitianMatrix</c> multiplies every element
    /// of the matrix by the scalar.
    /// </remarks>
    public static FloatHermitianMatrix Multiply( FloatComplex s, FloatHermitianMatrix A )
    {
      return s * A;
    }

    /// <summary>
    /// Returns the elementwise ratio of two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static FloatHermitianMatrix Divide( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      return A / B;
    }

    /// <summary>
    /// Returns a <c>FloatHermitianMatrix</c> divided by a scalar.
    /// </summary>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <param name="s">The scalar.</param>
    public static FloatHermitianMatrix Divide( FloatHermitianMatrix A, FloatComplex s )
    {
      return A / s;
    }

    /// <summary>
    /// Returns a scalar divided by a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    public static FloatHermitianMatrix Divide( FloatComplex s, FloatHermitianMatrix A )
    {
      return s / A;
    }

    #endregion

    #region Operators
    /// <summary>
    /// Converts a <c>FloatSymmetricMatrix</c> to a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="A">The symmetric matrix to convert.</param>
    public static implicit operator FloatHermitianMatrix( FloatSymmetricMatrix A ) 
    { return new FloatHermitianMatrix( A.DataVector ); }
    /// <summary>
    /// Returns the given matrix.
    /// </summary>
    /// <param name="A">The matrix.</param>
    public static FloatHermitianMatrix operator +( FloatHermitianMatrix A )
    {
      // Unary plus returns the same instance, not a copy.
      return A;
    }

    /// <summary>
    /// Returns the negation of a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="A">The matrix to negate.</param>
    public static FloatHermitianMatrix operator -( FloatHermitianMatrix A )
    {
      // The negated vector is new, so the result shares no storage with A.
      return new FloatHermitianMatrix( -A.dataVector_, A.order_ );
    }

    /// <summary>
    /// Checks for equality between two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static bool operator ==( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      // The casts to object avoid calling this operator again, which would recurse. Two nulls
      // compare equal, and one null compares unequal.
      if( (object)A == null )
        return (object)B == null;

      return A.Equals( B );
    }

    /// <summary>
    /// Checks for inequality between two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static bool operator !=( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      // Defined through == so the null handling stays in one place.
      return !( A==B );
    }

    /// <summary>
    /// Returns the sum of two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static FloatHermitianMatrix operator +( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      // Orders must match. The operation is elementwise on the packed vectors, so only the stored
      // upper triangle is combined, and lower elements follow as conjugates of the result.
      if( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Adding lower Hermitian matrices",  A.order_, B.order_ );

      return new FloatHermitianMatrix( A.dataVector_ + B.dataVector_, A.order_ );
    }

    /// <summary>
    /// Returns the sum of a <c>FloatHermitianMatrix</c> and a scalar.
    /// </summary>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <param name="s">The scalar.</param>
    /// <remarks>
    /// Adding a scalar and a <c>FloatHermitianMatrix</c> increments every element of the matrix
    /// by the scalar.
    /// </remarks>
    public static FloatHermitianMatrix operator +( FloatHermitianMatrix A, FloatComplex s )
    {
      // The scalar is applied to each stored entry. A lower element then reads as the conjugate of
      // (upper + s).
      return new FloatHermitianMatrix( A.dataVector_ + s, A.order_ );
    }

    /// <summary>
    /// Returns the sum of a scalar and a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <remarks>
    /// Adding a scalar and a <c>FloatHermitianMatrix</c> increments every element of the matrix
    /// by the scalar.
    /// </remarks>
    public static FloatHermitianMatrix operator +( FloatComplex s, FloatHermitianMatrix A )
    {
      return new FloatHermitianMatrix( A.dataVector_ + s, A.order_ );
    }

    /// <summary>
    /// Returns the difference between two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static FloatHermitianMatrix operator -( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      // The orders must match, as for addition.
      if( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Subtracting lower Hermitian matrices",  
          A.order_, B.order_ );

      return new FloatHermitianMatrix( A.dataVector_ - B.dataVector_, A.order_ );
    }

    /// <summary>
    /// Returns the difference between a <c>FloatHermitianMatrix</c> and a scalar.
    /// </summary>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <param name="s">The scalar.</param>
    public static FloatHermitianMatrix operator -( FloatHermitianMatrix A, FloatComplex s )
    {
      return new FloatHermitianMatrix( A.dataVector_ - s, A.order_ );
    }

    /// <summary>
    /// Returns the difference between a scalar and a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    public static FloatHermitianMatrix operator -( FloatComplex s, FloatHermitianMatrix A )
    {
      // The result's stored entries are s minus each stored entry of A.
      return new FloatHermitianMatrix( s - A.dataVector_, A.order_ );
    }

    /// <summary>
    /// Returns the elementwise product of two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static FloatHermitianMatrix operator *( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      // This is elementwise, not matrix multiplication. Each stored pair is multiplied and the
      // orders must match.
      if( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Multiplying lower Hermitian matrices", 
          A.order_, B.order_ );

      return new FloatHermitianMatrix( A.dataVector_ * B.dataVector_, A.order_ );
    }

    /// <summary>
    /// Returns the product of a <c>FloatHermitianMatrix</c> and a scalar.
    /// </summary>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <param name="s">The scalar.</param>
    /// <remarks>
    /// Multiplying a scalar and a <c>FloatHermitianMatrix</c> multiplies every element
    /// of the matrix by the scalar.
    /// </remarks>
    public static FloatHermitianMatrix operator *( FloatHermitianMatrix A, FloatComplex s )
    {
      if( s.Imag != 0 )
        throw new InvalidArgumentException( "A Hermitian matrix times or divided by a non-real scalar is not Hermitian." );
      return new FloatHermitianMatrix( A.dataVector_ * s, A.order_ );
    }

    /// <summary>
    /// Returns the product of a scalar and a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <remarks>
    /// Multiplying a scalar and a <c>FloatHermitianMatrix</c> multiplies every element
    /// of the matrix by the scalar.
    /// </remarks>
    public static FloatHermitianMatrix operator *( FloatComplex s, FloatHermitianMatrix A )
    {
      // Delegates to the matrix-times-scalar form, so both argument orders give the same result.
      return A * s;
    }

    /// <summary>
    /// Returns the elementwise ratio of two <c>FloatHermitianMatrix</c>s.
    /// </summary>
    /// <param name="A">The first operand.</param>
    /// <param name="B">The second operand.</param>
    public static FloatHermitianMatrix operator /( FloatHermitianMatrix A, FloatHermitianMatrix B )
    {
      // This is elementwise division of stored entries, and the orders must match.
      if( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Dividing lower Hermitian matrices", 
          A.order_, B.order_ );

      return new FloatHermitianMatrix( A.dataVector_ / B.dataVector_, A.order_ );
    }

    /// <summary>
    /// Returns a <c>FloatHermitianMatrix</c> divided by a scalar.
    /// </summary>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    /// <param name="s">The scalar.</param>
    public static FloatHermitianMatrix operator /( FloatHermitianMatrix A, FloatComplex s )
    {
      if( s.Imag != 0 )
        throw new InvalidArgumentException( "A Hermitian matrix times or divided by a non-real scalar is not Hermitian." );
      return new FloatHermitianMatrix( A.dataVector_ / s, A.order_ );
    }

    /// <summary>
    /// Returns a scalar divided by a <c>FloatHermitianMatrix</c>.
    /// </summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The <c>FloatHermitianMatrix</c> operand.</param>
    public static FloatHermitianMatrix operator /( FloatComplex s, FloatHermitianMatrix A )
    {
      if( s.Imag != 0 )
        throw new InvalidArgumentException( "A Hermitian matrix times or divided by a non-real scalar is not Hermitian." );
      // Each stored entry becomes s divided by that entry.
      return new FloatHermitianMatrix( s / A.dataVector_, A.order_ );
    }
    #endregion
  }

}
