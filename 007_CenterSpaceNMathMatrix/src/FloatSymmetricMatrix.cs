using System;
using System.Text;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;
using static CenterSpace.NMath.Core.NMathFunctions;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Symmetric matrix storage class for single-precision (32-bit) floating point numbers.
  /// </summary>
  /// <remarks>The upper triangular portion of the matrix is stored in column major order.</remarks>
  [Serializable()]
  public class FloatSymmetricMatrix : ICloneable, ISerializable
  {
    private const string DataVectorName = "DataVector";
    private const string OrderName = "Order";

    private int order_;
    private FloatVector dataVector_;

    #region Constructors

    /// <summary>
    /// Preallocate a symmetric matrix of a certain order.
    /// </summary>
    /// <param name="order">The number of rows and columns.</param>
    public FloatSymmetricMatrix( int order )
    {
      order_ = order;
      dataVector_ = new FloatVector( (order_ * (order_ + 1))/2 );
    }

    /// <summary>
    /// Storage class for symmetric matrix stored in row-major order
    /// </summary>
    /// <param name="data">Vector holds matrix elements in row-major order. Its length must be n(n+1)/2, where n is some integer. The lower matrix order is n.</param>
    /// <exception cref="MatrixException"> Thrown if data vector cannot be made into a square matrix.</exception>
    public FloatSymmetricMatrix( FloatVector data )
    {
      // The order is derived from the length alone; a length that is not a triangular number
      // yields -1 and is rejected below. The vector is kept by reference, not copied.
      order_ = CalculateSize( data.Length );

      // check data length
      if ( order_ == -1 )
      {
        string msg = String.Format( 
          "Vector of length {0} cannot be made into a square symmetric matrix.",
          data.Length, order_ );
        throw new MatrixNotSquareException( msg );
      }
      dataVector_ = data;
    }

    /// <summary>
    /// Preallocated constructor.
    /// </summary>
    /// <param name="data">Vector holding upper triangular portion of square matrix in column order.</param>
    /// <param name="order">Number of rows/columns in matrix.</param>
    public FloatSymmetricMatrix( FloatVector data, int order )
    {
      order_ = order;

      dataVector_ = data;
      // The required length is DataIndex(n-1,n-1)+1 = n(n+1)/2. A longer vector is accepted and
      // only its first n(n+1)/2 entries are used.
      if (dataVector_.Length < this.DataIndex(order_-1, order_-1)+1)
      {
        string msg = String.Format( 
          "Vector of length {0} cannot be made into a square {1}x{1} symmetric matrix.",
          dataVector_.Length, order_ );
        throw new MatrixNotSquareException( msg );
      }
    }

    /// <summary>
    /// Preallocated checkless constructor. DO NOT USE!
    /// </summary>
    /// <param name="data"></param>
    /// <param name="order"></param>
    /// <param name="check">Included to indicate private usage. DO NOT USE!</param>
    internal FloatSymmetricMatrix( FloatVector data, int order, bool check )
    {
      // No checks made, so er, ah, don't use this constructor.
      dataVector_ = data;
      order_ = order;
    }

    /// <summary>
    /// Storage class for a square symmetric matrix.
    /// </summary>
    /// <param name="A">Square symmetric matrix.</param>
    public FloatSymmetricMatrix(FloatMatrix A)
    {
      if (A.Rows != A.Cols)
        throw new MatrixNotSquareException("Non-square matrix cannot be made into a square triangular matrix.");

      // (n(n-1))/2 + n equals n(n+1)/2, the packed length; for n=4 it is 6+4 = 10.
      dataVector_ = new FloatVector( ((A.Rows*(A.Rows-1))/2) + A.Cols );
      order_ = A.Rows;

      int cnt = 0;
      // Columns are walked in order and rows only up to the diagonal, so the fill order matches
      // DataIndex; entries of A below the diagonal are never read.
      for ( int jj = 0 ; jj < A.Cols ; jj++ )
      {
        for ( int ii = 0 ; ii <= jj ; ii++ )
          dataVector_[cnt++] = A[ii,jj];
      }
    }

    /// <summary>
    /// Symmetric matrix serialization constructor using SerializationInfo.
    /// </summary>
    /// <param name="si">SerializationInfo</param>
    /// <param name="ctx">StreamingContext</param>
    public FloatSymmetricMatrix( SerializationInfo si, StreamingContext ctx )
    {
      order_ = (int) si.GetValue( OrderName, typeof( int ) );
      dataVector_ = (FloatVector) si.GetValue( DataVectorName, typeof( FloatVector ) );

      // On deserialization the length must match the order exactly, unlike the (data, order)
      // constructor, which accepts a longer vector.
      if (dataVector_.Length != this.DataIndex(order_-1, order_-1)+1)
      {
        string msg = String.Format( 
          "Vector of length {0} cannot be made into a {1}x{1} symmetrical matrix.",
          dataVector_.Length, order_ );
        throw new MatrixNotSquareException( msg );
      }
    }

    #endregion // Constructors

    #region Public Properties

    /// <summary>
    /// Get the number of rows in the matrix.
    /// </summary>
    public int Rows { get { return order_; } }

    /// <summary>
    /// Get the number of columns in the matrix.
    /// </summary>
    public int Cols { get { return order_; } }

    /// <summary>
    /// Get the order of the symmetric matrix.
    /// </summary>
    public int Order { get { return order_; } }

    /// <summary>
    /// Gets or sets the <see cref="FloatSymmetricMatrix"/>'s
    /// underlying data vector.
    /// </summary>
    public FloatVector DataVector
    {
      get { return dataVector_; }
      set { dataVector_ = value; }
    }

    /// <summary>
    /// Gets the (i,j) element of a matrix.
    /// </summary>
    public float this[ int row, int col ]
    {
      get 
      {
        // Only the upper bound is tested here; an index below zero is passed on to DataIndex and
        // the data vector.
        if ( row >= order_ || col >= order_ )
        {
          string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
          throw new System.IndexOutOfRangeException( msg );
        }
        return dataVector_[DataIndex(row, col)];
      }
      set
      {
        if ( row >= order_ || col >= order_ )
        {
          string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
          throw new System.IndexOutOfRangeException( msg );
        }
        dataVector_[DataIndex(row, col)] = value;
      }
    }
  
    #endregion // Public Properties
  
    #region Auxilliary Methods

    /// <summary>
    /// Builds a full row by reading through the indexer, so entries below the diagonal come from
    /// their mirrored slots.
    /// </summary>
    private FloatVector Row( int i )
    {
      FloatVector temp = new FloatVector( order_ );
      for ( int k = 0 ; k < order_ ; k++ )
        temp[k] = this[i, k];

      return temp;
    }

    /// <summary>
    /// For a symmetric matrix column j holds the same values as row j.
    /// </summary>
    private FloatVector Col( int j )
    {
      return this.Row( j );
    }

    #endregion // Auxilliary Methods

    #region Methods

    /// <summary>
    /// Create a deep copy of the symmetric matrix. The data vector
    /// and order are duplicated (cloned).
    /// </summary>
    public object Clone()  
    {
      // The internal constructor skips the length check, which the source already passed; the
      // clone gets its own copy of the data.
      return new FloatSymmetricMatrix(
        (FloatVector) dataVector_.Clone(), order_, false );
    }
    /// <summary>
    /// Deepens this symmetric matrix copy by making its
    /// elements a deep copy of the vector.
    /// </summary>
    public void DeepenThisCopy()
    {
      dataVector_ = (FloatVector) dataVector_.Clone();
    }

    /// <summary>
    /// Create a shallow copy of the symmetric matrix. The data vector is
    /// copied by reference.
    /// </summary>
    public FloatSymmetricMatrix ShallowCopy()
    {
      // Both matrices share one data vector, so writes through either are seen by both.
      return new FloatSymmetricMatrix(dataVector_, order_, false );
    }

    /// <summary>
    /// Resize the matrix to given order.
    /// </summary>
    /// <param name="order">The new order of the matrix.</param>
    public void Resize(int order)
    {
      // The order is changed before DataIndex runs, so the new length is computed for the new
      // order: n(n+1)/2.
      order_ = order;
      dataVector_.Resize( DataIndex(order_-1, order_-1)+1 );
    }

    /// <summary>
    /// Returns the leading sub-matrix of the symmetric matrix.
    /// </summary>
    /// <param name="k">The order of the leading sub-matrix.</param>
    public FloatSymmetricMatrix LeadingSubmatrix( int k )
    {
      if ( k > order_ )
      {
        string msg = String.Format( "Cannot make a {0}x{0} submatrix from a {1}x{1} matrix",
          k, order_ );
        throw new System.IndexOutOfRangeException( msg );
      }

      // The first k columns of the packed upper triangle are exactly the leading k x k block, so a
      // prefix of length k(k+1)/2 is enough. Example: k=2 takes entries 0..2.
      return new FloatSymmetricMatrix(
        dataVector_[new Range(0,DataIndex(k-1, k-1))], k, false);
    }

    /// <summary>
    /// A string representation of the matrix.
    /// </summary>
    /// <returns>String.</returns>
    public override string ToString()
    {
      return this.FormatMatrix( false, null );
    }

    /// <summary>
    /// A string representation of the matrix.
    /// </summary>
    /// <param name="formatString">C# float.ToString(string) format string.</param>
    /// <returns>String.</returns>
    public string ToString( string formatString )
    {
      return this.FormatMatrix( true, formatString );
    }

    /// <summary>
    /// Determines whether the specified Object is equal to the current Object.
    /// </summary>
    public override bool Equals( object o )
    {
      // A subclass instance is never equal to a base instance because the exact runtime types must
      // match.
      if ( o == null || o.GetType() != this.GetType() )
        return false;

      FloatSymmetricMatrix mat = (FloatSymmetricMatrix) o;

      // Check dimensions
      if ( mat.order_ != order_ )
        return false;

      // Check equality of internal dataVector_
      return dataVector_.Equals( mat.DataVector );
    }
    /// <summary>
    /// Returns a hash code for the matrix. 
    /// </summary>
    public override int GetHashCode()
    {
      // Combines the vector hash with the order, in line with Equals, which compares both.
      int hashCode = dataVector_.GetHashCode();
      hashCode ^= order_;
      return hashCode;
    }

    /// <summary>
    /// Matrix serialization service.
    /// </summary>
    /// <param name="si">SerializationInfo</param>
    /// <param name="ctx">StreamingContext</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( OrderName, order_, order_.GetType() );
      si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
    }

    #endregion // Methods

    #region Auxilliary Methods

    private string FormatMatrix( bool useFormatString, string formatString )
    {
      StringBuilder sb = new StringBuilder();

      // Do the matrix header
      string header = String.Format("{0}x{1} [ ",order_,order_);
      sb.Append(header);

      for ( int i = 0 ; i < order_ ; i++ )
      {
        for ( int j = 0 ; j < order_ ; j++ )
        {
          if ( useFormatString )
            sb.Append( dataVector_[this.DataIndex(i, j)].ToString( formatString ) );
          else
            sb.Append( dataVector_[this.DataIndex(i, j)] );

          sb.Append( ' ' );
          // Adds an extra space after each row except the last, to separate rows in the one-line
          // output.
          if ( j == order_-1 && i < order_-1 )
            sb.Append( ' ' );
        }
      }

      sb.Append(']');

      return sb.ToString();
    }


    /// <summary>
    /// Calculates the index of a matrix element within the packed structure.
    /// </summary>
    /// <param name="r">Row of matrix.</param>
    /// <param name="c">Column of matrix.</param>
    /// <returns>An integer specifying the position of the matrix element i,j.</returns>
    private int DataIndex( int r, int c )
    {
      // Packed index for the upper triangle stored column by column: column c starts after
      // 1+2+...+c = c(c+1)/2 entries, so (r,c) with r<=c sits at c(c+1)/2 + r. Example: (1,2) maps
      // to 3+1 = 4 and (2,2) to 5, the last entry of an order-3 matrix.
      if ( r <= c )
        return ((c)*(c+1))/2 + r;

      // Entries below the diagonal reuse the mirrored (c,r) slot, which is what keeps the matrix
      // symmetric: writing (2,0) also changes (0,2).
      return DataIndex( c, r );
    }

    /// <summary>
    /// Inverts l = k(k+1)/2. Because k(k+1) lies between k^2 and (k+1)^2, floor(sqrt(2l)) is the
    /// only candidate, and it is then checked exactly. Example: l=6 gives 2l=12, k=3, 3*4=12, so
    /// the order is 3; l=5 gives k=3, 12 != 10, so -1.
    /// </summary>
    private int CalculateSize( int l )
    {
      int temp = 2 * l;
      int k = (int) Math.Floor( Math.Sqrt( temp ) );
      if ( k*(k+1) == temp )
        return k;

      return -1;
    }

    #endregion // Auxilliary Methods


    #region Mathematical Functions

    /// <summary>
    /// Applies a function to this matrix elementwise. Returns this matrix make copy first.
    /// </summary>
    public FloatSymmetricMatrix Apply( FloatUnaryFunction function )
    {
      // Works on the packed entries, so each distinct element is transformed once and the result
      // stays symmetric.
      return new FloatSymmetricMatrix( dataVector_.Apply( function ), order_ );
    }

    /// <summary>
    /// Applys a function to this matrix elementwise with a second argument. 
    /// Returns this matrix make copy first.
    /// </summary>
    public FloatSymmetricMatrix Apply( FloatIntFunction function, int x )
    {
      return new FloatSymmetricMatrix( dataVector_.Apply( function, x ), order_ );
    }

    /// <summary>
    /// Applys a function to this matrix elementwise with a second argument. 
    /// Returns this matrix make copy first.
    /// </summary>
    public FloatSymmetricMatrix Apply( FloatBinaryFunction function, float x )
    {
      return new FloatSymmetricMatrix( dataVector_.Apply( function, x ), order_ );
    }

    /// <summary>
    /// Applys a function to this and another matrix elementwise. 
    /// Returns this matrix make copy first.
    /// </summary>
    public FloatSymmetricMatrix Apply( FloatBinaryFunction function, 
      FloatSymmetricMatrix B )
    {
      if (order_ != B.Order)
      {
        throw new MismatchedSizeException( "Applying binary function", order_, B.Order);
      }

      // Orders are checked first, so both packed vectors have the same length when combined
      // elementwise.
      return new FloatSymmetricMatrix( dataVector_.Apply( function, B.DataVector ), order_ );
    }

    /// <summary>
    /// Returns a float vector where the results of the function on the matrix rows are stored elementwise.
    /// </summary>
    public FloatVector Apply( FloatVectorFloatFunction function )
    {
      // Calls the function once per row, each time with a full row vector of length order.
      FloatVector x = new FloatVector( order_ );
      for ( int i = 0 ; i < order_ ; i++ )
        x[i] = function(Row(i ));

      return x;
    }

    /// <summary>
    /// Applies a function elementwise to the matrix.
    /// </summary>
    public void Transform( FloatUnaryFunction function )
    {
      // Changes this matrix in place; other matrices sharing the data vector through ShallowCopy
      // see the change.
      dataVector_.Transform( function );
    }

    /// <summary>
    /// Applies a function elementwise to the matrix with a second argument.
    /// </summary>
    public void Transform( FloatIntFunction function, int x )
    {
      dataVector_.Transform( function, x );
    }

    /// <summary>
    /// Applies a function elementwise to the matrix with a second argument.
    /// </summary>
    public void Transform( FloatBinaryFunction function, float x )
    {
      dataVector_.Transform( function, x );
    }

    /// <summary>
    /// Applies a function elementwise to the matrix and argument matrix.
    /// </summary>
    public void Transform( FloatBinaryFunction function, FloatSymmetricMatrix B )
    {
      if (order_ != B.Order)
      {
        throw new MismatchedSizeException( "Apply binary function", order_, B.Order);
      }
      dataVector_.Transform( function, B.DataVector );
    }

    #endregion // Mathematical Functions

    #region Matrix Operations

    public FloatSymmetricMatrix Transpose() 
    { 
      // A symmetric matrix is its own transpose, so the same instance is returned rather than a
      // copy.
      return this; 
    }

    #endregion // Matrix Operations

    #region Static Methods

    #region Unary Operators

    static public FloatSymmetricMatrix Negate( FloatSymmetricMatrix A )
    {
      return -A;
    }

    #endregion // Unary Operators
  
    #region Binary Operators

    #region Addition

    static public FloatSymmetricMatrix Add( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      return A + B;
    }
    static public FloatSymmetricMatrix Add( FloatSymmetricMatrix A, float s )
    {
      return A + s;
    }
    static public FloatSymmetricMatrix Add( float s, FloatSymmetricMatrix A )
    {
      return A + s;
    }
    #endregion // Addition

    #region Subtraction

    static public FloatSymmetricMatrix Subtract( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      return A - B;
    }
    static public FloatSymmetricMatrix Subtract( FloatSymmetricMatrix A, float s )
    {
      return A - s;
    }
    static public FloatSymmetricMatrix Subtract( float s, FloatSymmetricMatrix A )
    {
      return s - A;
    }

    #endregion // Subtraction

    #region Multiplication

    static public FloatSymmetricMatrix Multiply( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      return A * B;
    }
    static public FloatSymmetricMatrix Multiply( FloatSymmetricMatrix A, float s )
    {
      return s * A;
    }
    static public FloatSymmetricMatrix Multiply( float s, FloatSymmetricMatrix A )
    {
      return s * A;
    }

    #endregion // Multiplication

    #region Division

    static public FloatSymmetricMatrix Divide( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      return A / B;
    }
    static public FloatSymmetricMatrix Divide( FloatSymmetricMatrix A, float s )
    {
      return A / s;
    }
    static public FloatSymmetricMatrix Divide( float s, FloatSymmetricMatrix A )
    {
      return s / A;
    }

    #endregion // Division

    #endregion // Binary Operators
    #endregion // Static Functions

    #region Operators

    #region Unary Operators

    static public FloatSymmetricMatrix operator + ( FloatSymmetricMatrix A )
    {
      // Unary plus returns the operand itself, not a copy.
      return A;
    }

    static public FloatSymmetricMatrix operator - ( FloatSymmetricMatrix A )
    {
      return new FloatSymmetricMatrix( -A.dataVector_, A.order_ );
    }

    static public FloatSymmetricMatrix operator ++( FloatSymmetricMatrix A ) 
    { 
      // Changes the shared data in place and returns the same instance.
      A.DataVector++;
      return A; 
    }
    static public FloatSymmetricMatrix operator --( FloatSymmetricMatrix A ) 
    { 
      A.DataVector--;
      return A; 
    }
    static public bool operator == ( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      // If both are null, or both are same instance, return true.
      if (Object.ReferenceEquals(A, B))
      {
        return true;
      }

      // If one is null, but not both, return false.
      if (((object)A == null) || ((object)B == null))
      {
        return false;
      }

      return A.Equals( B );
    }
    static public bool operator != ( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      return !(A == B);
    }
    #endregion // Unary Operators

    #region Binary Operators

    #region Addition

    static public FloatSymmetricMatrix operator +( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      if ( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException(
          "Adding lower symmetric matrices", A.order_, B.order_);
      }

      // The packed layouts match when the orders match, so elementwise arithmetic on the vectors
      // equals elementwise arithmetic on the matrices, and the result is symmetric.
      return new FloatSymmetricMatrix( A.dataVector_ + B.dataVector_, A.order_ );
    }

    static public FloatSymmetricMatrix operator +( FloatSymmetricMatrix A, float s )
    {
      return new FloatSymmetricMatrix( A.dataVector_ + s, A.order_ );
    }

    static public FloatSymmetricMatrix operator +( float s, FloatSymmetricMatrix A )
    {
      return new FloatSymmetricMatrix( A.dataVector_ + s, A.order_);
    }

    #endregion // Addition

    #region Subtraction

    static public FloatSymmetricMatrix operator -( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      if ( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException(
          "Subtracting lower symmetric matrices", A.order_, B.order_);
      }

      return new FloatSymmetricMatrix( A.dataVector_ - B.DataVector, A.order_ );
    }

    static public FloatSymmetricMatrix operator -( FloatSymmetricMatrix A, float s )
    {
      return new FloatSymmetricMatrix( A.dataVector_ - s, A.order_ );
    }

    static public FloatSymmetricMatrix operator -( float s, FloatSymmetricMatrix A )
    {
      return new FloatSymmetricMatrix( s - A.dataVector_, A.order_ );
    }

    #endregion // Subtraction

    #region Multiplication

    static public FloatSymmetricMatrix operator *( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      if ( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException(
          "Multiplying lower symmetric matrices", A.order_, B.order_);
      }

      // This is an elementwise product of matching entries, not a matrix product.
      return new FloatSymmetricMatrix( A.dataVector_ * B.DataVector, A.order_ );
    }

    static public FloatSymmetricMatrix operator *( FloatSymmetricMatrix A, float s )
    {
      return new FloatSymmetricMatrix( A.dataVector_ * s, A.order_ );
    }

    static public FloatSymmetricMatrix operator *( float s, FloatSymmetricMatrix A )
    {
      return ( A * s );
    }

    #endregion // Multiplication

    #region Division

    static public FloatSymmetricMatrix operator /( FloatSymmetricMatrix A, FloatSymmetricMatrix B )
    {
      if ( A.order_ != B.order_ )
      {
        throw new MismatchedSizeException(
          "Dividing lower symmetric matrices", A.order_, B.order_);
      }

      // Elementwise division; each entry is divided by the matching entry of B.
      return new FloatSymmetricMatrix( A.dataVector_ / B.DataVector, A.order_ );
    }

    static public FloatSymmetricMatrix operator /( FloatSymmetricMatrix A, float s )
    {
      return new FloatSymmetricMatrix( A.dataVector_ / s, A.order_ );
    }

    static public FloatSymmetricMatrix operator /( float s, FloatSymmetricMatrix A )
    {
      // Divides the scalar by each entry; a zero entry follows float division rules.
      return new FloatSymmetricMatrix( s / A.dataVector_, A.order_ );
    }

    #endregion // Division

    #endregion // Binary Operators

    #endregion // Operators
  }

} // end namespace
