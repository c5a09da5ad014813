using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// The lower triangular region of a square matrix.
  /// </summary>
  [Serializable]
    public class DoubleComplexLowerTriMatrix : ICloneable, ISerializable
  {
    // The name for the data vector when serialized
    private const string DataVectorName = "DataVector";

    // The name for the size when serialized
    private const string OrderName = "Order";

    private int order_;
    private DoubleComplexVector dataVector_;

    #region Construction

    /// <summary>
    /// Construct an order x order lower triangular matrix.
    /// </summary>
    /// <param name="order">The order of the matrix.</param>
    public DoubleComplexLowerTriMatrix(int order)
    {
      // Packed storage holds order*(order+1)/2 entries, which is DataIndex of the last diagonal
      // element plus one. For order 3 that is 5 + 1 = 6. Order 0 gives -1 + 1 = 0 entries.
      order_ = order;
      dataVector_ = new DoubleComplexVector((DataIndex(order_-1, order_-1) + 1));
    }

    /// <summary>
    /// Square lower triangular matrix constructor.
    /// </summary>
    /// <param name="data">Vector containing the elements of the lower
    /// triangular region, by row.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown if the vector cannot be made into a square matrix.
    /// </exception>
    public DoubleComplexLowerTriMatrix( DoubleComplexVector data )
    {
            // The whole vector must be exactly one triangle. Lengths such as 2 or 5 give -1 and
            // are rejected.
            order_ = CalculateSize(data.Length);

      if( order_ == -1 )
        {
                    string msg = String.Format("Vector of length {0} cannot be made into a square triangular matrix.", data.Length, Order);
                    throw new MatrixNotSquareException(msg);
      }
      // The vector is kept as given, so later writes through this matrix also change the caller's
      // vector.
      dataVector_ = data;
    }

    /// <summary>
    /// Lower triangular matrix constructor for a matrix of specified order.
    /// </summary>
    /// <param name="data">Vector containing the elements of the lower
    /// triangular region, by row.</param>
    /// <param name="order">The order of the matrix.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown if the triangular matrix cannot be constructed from vector.
    /// </exception>
    public DoubleComplexLowerTriMatrix( DoubleComplexVector data, int order )
    {
      order_ = order;
      dataVector_ = data;
      // This check only rejects vectors that are too short. Longer vectors are accepted, and their
      // extra tail entries are never indexed.
      if( dataVector_.Length < (DataIndex(order_-1, order_-1) + 1) )
        {
                    string msg = String.Format("Vector of length {0} cannot be made into a square {1}x{1} triangular matrix.", dataVector_.Length, order_);
                    throw new MatrixNotSquareException(msg);
      }
    }

    // A constructor that does not check the data vector length.
    internal DoubleComplexLowerTriMatrix( DoubleComplexVector data, int order, bool check )
    {
      dataVector_ = data;
      order_ = order;
    }

    #endregion Construction

    #region Public Types

	  /// <summary>
    /// Construct a lower triangular matrix from the lower triangular region
    /// of the passed matrix.
	  /// </summary>
	  /// <param name="A">The matrix from whose lower triangular region
    /// this matrix is constructed.</param>
	  public DoubleComplexLowerTriMatrix( DoubleComplexMatrix A )
	  {
		  if ( A.Rows != A.Cols ) 
      {
			  String msg = "Non-square matrix cannot " +
          "be made into a square triangular matrix.";
			  throw new MatrixNotSquareException(msg);
		  }

	    // For a square A this is n(n-1)/2 + n = n(n+1)/2, the packed length.
	    dataVector_ = new DoubleComplexVector((A.Rows * (A.Rows - 1)) / 2 + A.Cols);
	    order_ = A.Rows;

	    int k = 0;
      for( int r = 0; r < A.Rows; r++ )
      {
        // Copies row by row with c <= r, which matches the DataIndex layout. The upper part of A
        // is ignored.
        for( int c = 0; c <= r; c++ )
				  dataVector_[k++] = A[r,c];
		  }
	  }

	  /// <summary>
    /// Construct the leading <code>order</code> x <code>order</code>
    /// submatrix of this matrix.
    /// </summary>
	  /// <param name="order">The order of the leading submatrix.</param>
    public DoubleComplexLowerTriMatrix( DoubleComplexMatrix A, int order )
    {
      // The leading submatrix must fit in both dimensions, so A may be non-square as long as order
      // <= min(Rows, Cols).
      order_ = A.Rows < A.Cols ? A.Rows : A.Cols;
      if ( order > order_ )
      {
        String msg = String.Format("{0} x {0} leading submatrix is out of bounds.",order);
        throw new IndexOutOfRangeException(msg);
      }
      order_ = order;

      dataVector_ = new DoubleComplexVector((order_ * (order_-1))/2 + order_);

      int k = 0;
      for ( int r = 0; r < order_; r++ )
      {
        for ( int c = 0; c <= r; c++ )
          dataVector_[k++] = A[r,c];
      }
    }

	  /// <summary>
    /// Construct a DoubleComplexLowerTriMatrix from the transpose of <paramref
    /// name="A"/>.
	  /// </summary>
	  /// <param name="A">Matrix whose transpose used to build
    /// <code>DoubleComplexLowerTriMatrix</code>.</param>
    public DoubleComplexLowerTriMatrix( DoubleHermitianMatrix A ) :
      this( NMathFunctions.Conj(A.DataVector), A.Order )
    {
      // This must run after the base constructor has stored the conjugated vector.
      for ( int i = 0; i < order_; ++i )  
        this[i,i] = NMathFunctions.Conj(this[i,i]);
    }

    #endregion

    #region Object Overrides

    /// <summary>
    /// Returns the data elements of the matrix, in row major order.
    /// </summary>
    /// <returns>A string with the data elements of the matrix.</returns>
    public override string ToString()
    {
      return FormatMatrix(false, null);
    }

    /// <summary>
    /// Returns the data elements of the matrix, in row major order.
    /// </summary>
    ///
    /// <param name="formatString">
    /// A format string
    /// </param>
    ///
    /// <returns>
    /// A string with the data elements of the matrix.
    /// </returns>
    /// <seealso cref="DoubleComplex.ToString(string )"/>
    public string ToString(string formatString)
    {
      return FormatMatrix(true, formatString);
    }

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    public override bool Equals(Object o)
    {
      // Requires the exact same runtime type, so an instance of a subclass never equals an
      // instance of this class.
      if (o == null || o.GetType() != GetType()) return false;

      DoubleComplexLowerTriMatrix m = (DoubleComplexLowerTriMatrix) o;

	  // Order is compared before the data vectors, so matrices of different order are never equal
	  // even when their vectors match.
	  if (m.order_ != order_) return false;
      return dataVector_.Equals( m.DataVector );

    }

	  /// <summary>
    /// Returns the hash code for this <code>DoubleComplexLowerTriMatrix</code>.
	  /// </summary>
	  ///
	  /// <returns>The hash code.</returns>
	  public override int GetHashCode()
	  {
      int result = dataVector_.GetHashCode();
      // Mixes in the order to stay consistent with Equals, which also compares order.
      result ^= order_;
      return result;
	  }

    #endregion

    #region Serialization

    /// <summary>
    /// Populates a SerializationInfo with the data needed to serialize the
    /// target object.
    /// </summary>
    /// <param name="si">The SerializationInfo to populate with data.</param>
    /// <param name="ctx">The destination for this serialization.</param>
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      si.AddValue(OrderName, order_, order_.GetType());
      si.AddValue(DataVectorName, dataVector_, dataVector_.GetType());
    }
    /// <summary>
    /// Constructs a new instance of this class with the specified
    /// SerializationInfo and StreamingContext.
    /// </summary>
    /// <param name="si">The SerializationInfo with the class data.</param>
    /// <param name="ctx">The StreamingContext with the source.</param>
    public DoubleComplexLowerTriMatrix( SerializationInfo si,
        StreamingContext ctx )
    {
      order_ = (int)si.GetValue(OrderName, typeof(int));
      dataVector_ = (DoubleComplexVector) si.GetValue( DataVectorName, typeof( DoubleComplexVector ) );

      // Unlike the public (data, order) constructor, deserialization requires the exact packed
      // length.
      if( dataVector_.Length != (DataIndex(order_-1, order_-1) + 1) )
        {
                    string msg = String.Format("Vector of length {0} cannot be made into a square {1}x{1} triangular matrix.", dataVector_.Length, order_);
                    throw new MatrixNotSquareException(msg);
      }


    }

    #endregion Serialization

    #region Public Properties

    /// <summary>
    /// Returns the number of rows.
    /// </summary>
    public int Rows
    {
      get { return order_ ; }
    }

    /// <summary>
    /// Returns the number of columns.
    /// </summary>
    public int Cols
    {
      get { return order_ ; }
    }

    /// <summary>
    /// Returns the matrix order.
    /// </summary>
    public int Order
    {
      get { return order_ ; }
    }

    /// <summary>
    /// Direct access to the underlying data storage.
    /// </summary>
    public DoubleComplexVector DataVector
    {
      get { return dataVector_; }
    }

    #endregion Public Properties

    #region Indexers

    /// <summary>
    /// Get or sets the (unshared) element stored at row <code>i</code> and column
    /// <code>j</code>. Attempts to set elements outside the lower
	  /// triangular region to any value other than zero, result in an exception
	  /// of type <code>NonModifiableElementException</code>.
    /// </summary>
    public DoubleComplex this[int row, int col]
    {
      get
      {
        // Any position inside the square is readable. Positions above the diagonal read as zero
        // without touching storage.
        if( row >= order_ || col >= order_ )
        {
          String msg = String.Format("({0},{1}) is out of bounds.",row,col);
          throw new IndexOutOfRangeException(msg);
        }

        if ( col > row )
          return (DoubleComplex) 0;
        else
          return dataVector_[DataIndex(row, col)];
      }

      set
      {
        if( row >= order_ || col >= order_ )
        {
          String msg = String.Format("({0},{1}) is out of bounds.",row,col);
          throw new IndexOutOfRangeException(msg);
        }

        // Writing zero above the diagonal is accepted and discarded, so whole-matrix copy loops
        // can still set every element. Any nonzero value is rejected.
        if ( col > row )
        {
          if ( value != (DoubleComplex) 0 )
          {
            string msg =
              String.Format("({0},{1}) is outside the lower triangular " +
                            "region of the matrix.", row,col);
            throw new NonModifiableElementException(msg);
          }
        }
        else
          dataVector_[DataIndex(row, col)] = value;
      }
    }

    #endregion Indexers

    #region Public Methods

    /// <summary>
    /// Creates a deep copy of this <c>DoubleComplexLowerTriMatrix</c>.
    /// </summary>
    ///
    /// <returns>A deep copy.</returns>
    public Object Clone()
    {
	    // The (data, order, false) constructor skips the length check, which is fine here because
	    // the cloned vector already matches order_.
	    return new DoubleComplexLowerTriMatrix((DoubleComplexVector) dataVector_.Clone(),
					    order_, false );
    }

    /// <summary>
    /// Enforce a deep copy ("copy" semantics) on <B>this</B> matrix,
    /// as opposed to the default shallow copy ("reference" semantics).
    /// </summary>
    /// <remarks>
    /// <P>C# implements a shallow copy by default for class types,
    /// which means that a "new" is needed to instantiate new objects.</P>
    /// <P>The <c>DeepCopy()</c> and
    /// <c>ShallowCopy()</c> methods
    /// allow you to instantiate instances using one prototype matrix, then
    /// enforce "value" or "reference" semantics as needed.</P></remarks>
    public void DeepenThisCopy()
    {
		// Replaces only this matrix's vector with a copy. Other matrices that shared the old
		// vector keep it and are no longer affected by writes made here.
		dataVector_ = (DoubleComplexVector) dataVector_.Clone();
    }

    /// <summary>
    /// Get a shallow copy ("reference" semantics) of <B>this</B> matrix,
    /// as opposed to a deep copy ("copy" semantics).
    /// </summary>
    /// <remarks>
    /// <P>C# implements a shallow copy by default for class types,
    /// which means that a "new" is needed to instantiate new objects.</P>
    /// <P>The <c>ShallowCopy()</c> and
    /// <c>DeepCopy()</c> methods
    /// allow you to instantiate instances using one prototype instance, then
    /// enforce "value" or "reference" semantics as needed.</P></remarks>
    public DoubleComplexLowerTriMatrix ShallowCopy()
    {
	    // The result shares dataVector_, so element writes through either matrix are seen by both.
	    return new DoubleComplexLowerTriMatrix(dataVector_, order_, false );
    }
    /// <summary>
    /// Changes the order of the matrix to <code>order</code>. If
    /// <code>order</code> is greater than the current number of columns,
    /// then zeros are padded to the lower triangular region. If
    /// <code>order</code> is less than the current number of
    /// columns, then the matrix is truncated.
    /// </summary>
    /// <param name="order">The new order of this
    /// <code>DoubleComplexLowerTrianMatrix</code>.</param>
    /// <seealso cref="Resize"/>
    public void Resize( int order )
    {
      order_  = order;

      // Row-major packing puts the leading rows first. Resizing the vector to the new triangle
      // length therefore keeps the leading rows and their positions.
      dataVector_.Resize((order_*(order_+1))/2);
    }

    // Gets the first k x k submatrix.
    /// <summary>
    /// <para>Gets the first <paramref name="k"/> x <paramref name="k"/>
    /// submatrix.</para>
    /// <para>This is an optimized version of
    /// <see cref="BaseGeneralMatrix.this">this[<paramref
    /// name="rowRange"/>,<paramref name="colRange"/>]</see>, which doesn't
    /// involve as much copying.</para>
    /// </summary>
    /// <param name="k">The size of the square submatrix to
    /// retrieve.</param>
    ///<returns>
    /// The k x k submatrix, represented as a
    /// DoubleComplexLowerTriMatrix.
    ///</returns>
    public DoubleComplexLowerTriMatrix LeadingSubmatrix(int k)
    {
      // For any k no greater than order_, the leading k rows are a contiguous prefix of the packed
      // vector. A slice therefore replaces any element-by-element copy.
      if (k > order_)
      {
        String msg =
          String.Format("Cannot make a {0}x{0} submatrix "+
                        "from a {1}x{1} matrix",k,order_);
        throw new IndexOutOfRangeException(msg);
      }

      DoubleComplexVector v =
	DataVector[new Range(0,DataIndex(k-1,k-1))];

      // Whether v shares storage with this matrix depends on the vector slice. No copy is made
      // here.
      return new DoubleComplexLowerTriMatrix( v, k, false );
    }

    #endregion Public Methods

    #region private methods

    // Maps a (row, column) position in the lower triangular region to
    // its index in the data vector.
    private int DataIndex(int r, int c) 
    {
	    // Packs the lower triangle row by row. Row r starts after 1 + 2 + ... + r = r(r+1)/2
	    // earlier entries, so (2,1) maps to 3 + 1 = 4. The caller must ensure c <= r; no range
	    // check is made here.
	    return r*(r+1)/2+c;
    }

    // calculates the order of a triangular matrix whose data vector is
    // size l. 
    // returns -1 if there is no square order that matches size l.
    private int CalculateSize(int l) 

    {
      // A full triangle of order n has l = n(n+1)/2 entries, so 2l = n(n+1).
      int bigSize = 2 * l;

      // get a rough idea of the order by taking the square root of the total
	    // number of elements.
	    int approxOrder = (int) Math.Floor( Math.Sqrt((double) bigSize) );

      // The candidate is confirmed by multiplying back. For l = 5, 2l = 10, the candidate is 3,
      // and 3*4 = 12 does not equal 10, so the result is -1.
      if( approxOrder* (approxOrder+1) == bigSize )
	    return approxOrder;

	    return -1;
    }

    private string FormatMatrix(bool useFormatString,string formatString)
    {
      DoubleComplex number = new DoubleComplex();

      StringBuilder sb = new StringBuilder();

      // Prints every position of the full square. Upper positions print as the zero value of
      // DoubleComplex, formatted the same way as stored values.
      String info = String.Format("{0}x{1} [ ", order_, order_);
      sb.Append( info );

      for ( int r = 0; r < order_; r++ )
      {
        for ( int c = 0; c < order_; c++ )
        {

          if ( c > r )
            if (useFormatString)
              sb.Append( number.ToString(formatString) );
            else
              sb.Append( number.ToString() );
          else
            if (useFormatString)
            sb.Append( dataVector_[ DataIndex(r,c) ].ToString(formatString ));
            else
            sb.Append( dataVector_[ DataIndex(r,c) ] );

          sb.Append(' ');
          // An extra space ends each row except the last, so rows are separated by two spaces. A
          // 2x2 matrix prints as "2x2 [ a 0  b c ]".
          if ( c == order_-1 && r < order_-1 )
            sb.Append(' ');
        }
      }
      sb.Append(']');
      return sb.ToString();
    }
    #endregion

    #region Transpose

    ///<summary>
    ///Returns the transpose of this lower triangular matrix. This is an upper
    ///triangular matrix.
    ///</summary>
    public DoubleComplexUpperTriMatrix Transpose()
    {
      // The same vector instance is passed on without cloning here.
      return new DoubleComplexUpperTriMatrix(dataVector_, order_, false);
    }

    #endregion

    #region Static Methods

    ///<summary>
    ///Negation.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Negate(DoubleComplexLowerTriMatrix A)
    {
      return -A;
    }

    ///<summary>
    ///Addtion.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Add(DoubleComplexLowerTriMatrix A,
        DoubleComplexLowerTriMatrix B)
    {
      return A + B;
    }
  
    ///<summary>
    ///Addtion.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Add(DoubleComplexLowerTriMatrix A, DoubleComplex s)
    {
      return A + s;
    }

    ///<summary>
    ///Addtion.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Add(DoubleComplex s, DoubleComplexLowerTriMatrix A)
    {
      return A + s;
    }

    ///<summary>
    ///Subtraction.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Subtract(DoubleComplexLowerTriMatrix A,
        DoubleComplexLowerTriMatrix B)
    {
      return A - B;
    }

    ///<summary>
    ///Subtraction.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Subtract(DoubleComplexLowerTriMatrix A,
        DoubleComplex s)
    {
      return A - s;
    }

    ///<summary>
    ///Subtraction.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Subtract(DoubleComplex s,
        DoubleComplexLowerTriMatrix A)
    {
      return s - A;
    }

    ///<summary>
    ///Multiplication.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Multiply(DoubleComplexLowerTriMatrix A,
        DoubleComplexLowerTriMatrix B)
    {
      return A * B;
    }

    ///<summary>
    ///Multiplication.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Multiply(DoubleComplexLowerTriMatrix A, DoubleComplex s)
    {
      // Delegates with operands swapped. Scalar multiplication is commutative, so the result is
      // the same.
      return s * A;
    }

    ///<summary>
    ///Multiplication.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Multiply(DoubleComplex s, DoubleComplexLowerTriMatrix A)
    {
      return s * A;
    }

    ///<summary>
    ///Division.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Divide(DoubleComplexLowerTriMatrix A,
        DoubleComplexLowerTriMatrix B)
    {
      return A / B;
    }

    ///<summary>
    ///Division.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Divide(DoubleComplexLowerTriMatrix A,
        DoubleComplex s)
    {
      return A / s;
    }

    ///<summary>
    ///Division.
    ///</summary>
    public static DoubleComplexLowerTriMatrix Divide(DoubleComplex s,
        DoubleComplexLowerTriMatrix A)
    {
      return s / A;
    }

    #endregion Static Methods

    #region Operators

    // This is an unchecked cast.
    /// <summary>
    /// Cast from <c>FloatComplexLowerTriMatrix</c> to
    /// <c>DoubleComplexLowerTriMatrix</c>.
    /// </summary>
    /// <param name="A"><c>FloatComplexLowerTriMatrix</c>.</param>
    /// <returns><c>DoubleComplexLowerTriMatrix</c>.</returns>
    public static implicit operator DoubleComplexLowerTriMatrix( FloatComplexLowerTriMatrix A )
    {
      // The data vector is converted through the explicit vector cast. The packed layout stays the
      // same, and A.Rows serves as the order.
      return new DoubleComplexLowerTriMatrix( (DoubleComplexVector) A.DataVector, A.Rows, false );
    }

    // This is an unchecked cast.
    /// <summary>
    /// Cast from <c>DoubleLowerTriMatrix</c> to
    /// <c>DoubleComplexLowerTriMatrix</c>.
    /// </summary>
    /// <param name="A"><c>DoubleLowerTriMatrix</c>.</param>
    /// <returns><c>DoubleComplexLowerTriMatrix</c>.</returns>
    public static implicit operator DoubleComplexLowerTriMatrix( DoubleLowerTriMatrix A )
    {
      return new DoubleComplexLowerTriMatrix( (DoubleComplexVector) A.DataVector, A.Rows, false );
    }

    ///<summary>
    ///Equality. Note: This is an expensive operation. Use could be a performance bottleneck.
    ///</summary>
    public static bool operator ==(DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B)
    {
      // The casts to object prevent this operator from calling itself recursively. Two nulls
      // compare equal, and null never equals a non-null matrix.
      if ( (object) A == null)
        return (object) B == null;

      return A.Equals(B);
    }

    ///<summary>
    ///Inequality.
    ///</summary>
    public static bool operator !=(DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B)
    {
      return !( A == B);
    }

    ///<summary>
    ///Unary plus.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator +(DoubleComplexLowerTriMatrix A) 
    { 
      // Returns the same instance, not a copy.
      return A; 
    }

    ///<summary>
    ///Unary minus.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator -(DoubleComplexLowerTriMatrix A) 
    { 
      return new DoubleComplexLowerTriMatrix( -A.dataVector_, A.order_, false );
    }

    ///<summary>
    ///Addition.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator +(DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B) 
    {
      // Matching order implies matching packed length, so the vectors can be combined entry by
      // entry.
      if( A.order_ != B.order_ )
	throw new MismatchedSizeException(
					  "Adding lower triangular matrices",
					  A.order_, B.order_);

      return new DoubleComplexLowerTriMatrix(
					   A.dataVector_ + B.dataVector_,
				  A.order_, false );
    }

    ///<summary>
    ///Addition.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator +(DoubleComplexLowerTriMatrix A, DoubleComplex s) 
    {
      // The scalar is added only to stored entries. Upper positions are not stored, so they still
      // read as zero.
      return new DoubleComplexLowerTriMatrix( A.dataVector_ + s, A.order_, false );
    }

    ///<summary>
    ///Addition.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator +(DoubleComplex s, DoubleComplexLowerTriMatrix A) 
    {
      return A + s;
    }

    ///<summary>
    ///Subtraction.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator -(DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B) 
    {
      if( A.order_ != B.order_ )
	throw new MismatchedSizeException(
		       "Subtracting lower triangular matrices",
		       A.order_, B.order_);

      return new DoubleComplexLowerTriMatrix ( A.dataVector_ - B.dataVector_,
				A.order_, false );
    }

    ///<summary>
    ///Subtraction.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator -(DoubleComplexLowerTriMatrix A,
        DoubleComplex s) 
    {
      return new DoubleComplexLowerTriMatrix( A.dataVector_ - s, A.order_, false );
    }

    ///<summary>
    ///Subtraction.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator -(DoubleComplex s, DoubleComplexLowerTriMatrix A) 
    {
      // Only stored entries become s minus the element; upper positions remain zero rather than s.
      return new DoubleComplexLowerTriMatrix( s - A.dataVector_, A.order_, false );
    }

    ///<summary>
    ///Multiplication.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator *(DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B) 
    {
      if( A.order_ != B.order_ )
	throw new MismatchedSizeException(
			"Multiplying lower triangular matrices",
			A.order_, B.order_);

      // This product is element by element on the packed entries, not a matrix product.
      return new DoubleComplexLowerTriMatrix(
					   A.dataVector_ * B.dataVector_,
				  A.order_, false );
    }

    ///<summary>
    ///Multiplication.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator *(DoubleComplexLowerTriMatrix A,
        DoubleComplex s) 
    {
      return new DoubleComplexLowerTriMatrix( A.dataVector_ * s, A.order_, false );
    }

    ///<summary>
    ///Multiplication.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator *(DoubleComplex s, DoubleComplexLowerTriMatrix A) 
    {
      return A * s;
    }

    ///<summary>
    ///Division.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator /(DoubleComplexLowerTriMatrix A, DoubleComplexLowerTriMatrix B) 
    {
      if( A.order_ != B.order_ )
	throw new MismatchedSizeException(
			"Dividing lower triangular matrices",
			A.order_, B.order_);

      // This quotient is element by element on the packed entries. A zero entry in B makes the
      // result depend on complex division by zero.
      return new DoubleComplexLowerTriMatrix(
					   A.dataVector_ / B.dataVector_,
				  A.order_, false );
    }

    ///<summary>
    ///Division.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator /(DoubleComplexLowerTriMatrix A,
        DoubleComplex s) 
    {
      return new DoubleComplexLowerTriMatrix( A.dataVector_ / s, A.order_, false );
    }

    ///<summary>
    ///Division.
    ///</summary>
    public static DoubleComplexLowerTriMatrix operator /(DoubleComplex s, DoubleComplexLowerTriMatrix A) 
    {
      // Divides s by each stored entry only. Upper positions are not stored and still read as
      // zero.
      return new DoubleComplexLowerTriMatrix( s / A.dataVector_, A.order_, false );
    }

    #endregion Operators
  }

}
