using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.MatrixKernel;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
#region Class DoubleHermitianMatrix

/// <summary>
/// Square Hermitian strided matrix of <see cref="DoubleComplex" /> with zero based indexing.
/// </summary>
/// <remarks>
/// A Hermitian matrix is a square matrix such that <c>A(i,j) == Conj(A(j,i))</c>.
/// Note that the imaginary part of the diagonal entries is zero.
/// The elements of the matrix are 
/// stored in a column major packed vector where only the upper elements 
/// are actually stored in memory.  For example,
/// <code>
///       A = [  0   1   3   6 ]  -->  DataVector = [ 0 1 2 3 4 5 6 7 8 9 ]
///           [  1   2   4   7 ]   
///           [  3   4   5   8 ]
///           [  6   7   8   9 ]
/// </code>
/// </remarks>
[Serializable()]
public partial class DoubleHermitianMatrix : ICloneable, ISerializable
{
  #region Construction

  /// <summary>
  /// Constructs a square Hermitian matrix of the given order.
  /// </summary>
  /// <param name="order">Order of matrix.</param>
  public DoubleHermitianMatrix( int order )
  {
    // Only the upper triangle including the diagonal is kept, so storage is n(n+1)/2 elements;
    // order 4 gives 4*5/2 = 10, matching the ten entries in the class example.
    order_ = order;
    dataVector_ = new DoubleComplexVector( order_ * ( order_ + 1 )/2 );
  }

  /// <summary>
  /// Constructs a square Hermitian matrix using the given data vector.
  /// </summary>
  /// <param name="data">Data vector.</param>
  /// <exception cref="MatrixNotSquareException">If the length of <c>data</c> cannot
  /// be shaped into a square matrix.</exception>
  public DoubleHermitianMatrix( DoubleComplexVector data )
  {
    // CalculateSize returns -1 when the length is not a triangular number, e.g. 6 gives order 3
    // but 7 is rejected.
    order_ = CalculateSize(data.Length);

    if (order_ == -1)
    {
      string msg = string.Format(
        "Vector of length {0} cannot be made into a square Hermitian matrix.", data.Length, order_);
      throw new MatrixNotSquareException(msg);
    }
    // The vector is stored by reference, not copied, so later changes to data are seen by this
    // matrix.
    dataVector_ = data;
  }

  /// <summary>
  /// Constructs a square Hermitian matrix using the given data vector 
  /// and order.
  /// </summary>
  /// <param name="data">Data vector.</param>
  /// <param name="order">Order of matrix.</param>
  /// <exception cref="MatrixNotSquareException">If the length of <c>data</c> cannot
  /// be shaped into a matrix of the given order.</exception>
  public DoubleHermitianMatrix( DoubleComplexVector data, int order )
  {
    // Unlike the single-argument constructor, a longer vector is accepted; only the last packed
    // index for the given order must fit.
    order_ = order;
    dataVector_ = data;

    // Check length
    if ( dataVector_.Length < DataIndex( order_-1, order_-1 ) + 1 )
    {
      string msg = string.Format(
        "Vector of length {0} cannot be made into a " +
        "square {1}x{1} Hermitian matrix.",
        dataVector_.Length, order_ );
      throw new MatrixNotSquareException(msg);
    }
  }

  /// <summary>
  /// The check flag is ignored and no length validation is done; callers must supply a vector long
  /// enough for the order.
  /// </summary>
  internal DoubleHermitianMatrix( DoubleComplexVector data, int order, bool check)
  {
    dataVector_ = data;
    order_ = order;
  }

  /// <summary>
  /// Construct a square packed Hermitian matrix using a square full
  /// matrix.
  /// </summary>
  /// <exception cref="MatrixNotSquareException">If the matrix passed in is not square.</exception>
  public DoubleHermitianMatrix( DoubleComplexMatrix A )
  {
    if ( A.Rows != A.Cols ) 
      throw new MatrixNotSquareException("Non-square matrix cannot be made into a square triangular matrix.");
    // Length is n(n-1)/2 + n, the same as n(n+1)/2; for a 3x3 input that is 3 + 3 = 6.
    dataVector_ = (DoubleComplexVector) new FloatComplexVector( A.Rows * (A.Rows - 1)/2 + A.Cols );
    order_ = A.Rows;
    // Column by column from the upper triangle, A[j,i] with j <= i, which yields the packed
    // column-major order that DataIndex expects.
    int count = 0;
    for ( int i=0; i < A.Cols; i++)
      for (int j=0; j<=i; j++)
        dataVector_[count++] = A[j,i];
  }

  #endregion

  #region Serialization

  /// <summary>
  /// Deserializes a DoubleHermitianMatrix.
  /// </summary>
  /// <param name="si">Serialization information.</param>
  /// <param name="ctx">Streaming context.</param>
  public DoubleHermitianMatrix( SerializationInfo si, StreamingContext ctx )
  {
    // Order is read before the vector because the length check below is derived from it.
    order_ = (int) si.GetValue( OrderName, typeof( int ) );
    dataVector_ = 
      (DoubleComplexVector) si.GetValue( DataVectorName, typeof( DoubleComplexVector ) );

    // Check length
    if ( dataVector_.Length != DataIndex( order_-1, order_-1 ) + 1 )
    {
      string msg = string.Format(
        "Vector of length {0} cannot be made into a " +
        "{1}x{1} Hermitianal matrix.",
        dataVector_.Length, order_ );
      throw new MatrixNotSquareException(msg);
    }
  }

  /// <summary>
  /// These key names make up the serialized form; renaming them breaks reading previously
  /// serialized data.
  /// </summary>
  private const string DataVectorName = "DataVector";
  private const string OrderName = "Order";

  #endregion

  #region Public Properties

  /// <summary>
  /// The number of rows (i.e. the Order).
  /// </summary>
  public int Rows { get { return order_; } }

  /// <summary>
  /// The number of columns (i.e. the Order).
  /// </summary>
  public int Cols { get { return order_; } }

  /// <summary>
  /// The order of the Hermitian matrix.
  /// </summary>
  public int Order { get { return order_; } }

  /// <summary>
  /// Gets or sets the data vector.
  /// </summary>
  public DoubleComplexVector DataVector
  {
    get { return dataVector_; }
    // The setter performs no length check against the order.
    set { dataVector_ = value; }
  }

  /// <summary>
  /// Gets or sets the element at <c>(row,col)</c>.
  /// </summary>
  public DoubleComplex this[int row, int col]
  {
    get 
    {
      // Only the upper bounds are checked here; a negative index reaches DataIndex and the data
      // vector unchanged.
      if ( row >= order_ || col >= order_ )
      {
        string msg = string.Format("({0},{1}) is out of bounds.", row, col);
        throw new IndexOutOfRangeException( msg );
      }
      // Entries above or on the diagonal are read directly, and the lower ones are the conjugate
      // of their mirrored entry.
      if (row <= col) return dataVector_[ DataIndex( row, col ) ];
      else return NMathFunctions.Conj(dataVector_[DataIndex(col, row)]);
    }
    set 
    {
      if ( row >= order_ || col >= order_ )
      {
        string msg = string.Format("({0},{1}) is out of bounds.", row, col);
        throw new IndexOutOfRangeException( msg );
      }
      // Writing below the diagonal stores the conjugate at the mirrored upper position, which also
      // overwrites A(col,row).
      if (row <= col) dataVector_[ DataIndex( row, col ) ] = value;
      else dataVector_[DataIndex(col, row)] = NMathFunctions.Conj(value);
    }
  }

  #endregion

  #region Methods

  /// <summary>
  /// Resize the matrix
  /// </summary>
  /// <param name="order">the new order of the matrix</param>
  public void Resize(int order)
  {
    // The vector is resized to the packed length of the new order, e.g. order 3 gives
    // DataIndex(2,2)+1 = 6.
    order_ = order;
    dataVector_.Resize(DataIndex(order_ - 1, order_ - 1) + 1);
  }

  /// <summary>
  /// Makes a deep copy of the object.
  /// </summary>
  /// <returns>A new DoubleHermitianMatrix deep copy.</returns>
  public object Clone()
  {
    // The vector is cloned first so the copy shares no storage; the unchecked constructor avoids
    // repeating the length check.
    return new DoubleHermitianMatrix(
      (DoubleComplexVector) dataVector_.Clone(), order_, false );
  }

  /// <summary>
  /// Replaces the data vector of the DoubleHermitianMatrix with a new, deep copy of the
  /// original data vector.
  /// </summary>
  /// <remarks>This method is provided so that users can make "in-place" modifications
  /// to a Hermitian vector.  For example, if several matrices are created with the
  /// <c>ShallowCopy</c> method, calling <c>DeepenThisCopy</c> ensures that all modifications 
  /// made to the vector only affect a single Hermitian matrix object.</remarks>
  public void DeepenThisCopy()
  {
    dataVector_ = (DoubleComplexVector) dataVector_.Clone(); 
  }

  /// <summary>
  /// Create a new DoubleHermitianMatrix that is a shallow copy of this object.
  /// </summary>
  /// <remarks>The new object points to the same data as the original.  Modifications to
  /// one will be seen in the other.</remarks>
  public DoubleHermitianMatrix ShallowCopy()
  {
    // The same vector instance is shared, so writes through either matrix are visible in both.
    return new DoubleHermitianMatrix( dataVector_, order_, false );
  }

  /// <summary>
  /// A new matrix that is the leading submatrix of this matrix.
  /// </summary>
  public DoubleHermitianMatrix LeadingSubmatrix( int k )
  {
    if ( k > order_ )
    {
      string msg = string.Format(
        "Cannot make a {0}x{0} submatrix from a {1}x{1} matrix", k, order_ );
      throw new IndexOutOfRangeException( msg );
    }
    // Because packing is column major, the leading k by k block is the first k(k+1)/2 elements, a
    // contiguous prefix; k=2 takes indices 0 to 2.
    return new DoubleHermitianMatrix(
      dataVector_[ new Range( 0, DataIndex(k-1,k-1) ) ], k, false );
  }

  /// <summary>
  /// Provides a string representation of the Hermitian matrix of <see cref="DoubleComplex" />.
  /// </summary>
  public override string ToString()
  {
    return FormatMatrix( false, null );
  }

  /// <summary>
  /// Returns the string representation of the Hermitian matrix using the given format string 
  /// to format each element.
  /// </summary>
  /// <param name="formatString">The format string used to format elements.</param>
  public string ToString( string formatString )
  {
    return FormatMatrix( true, formatString );
  }

  /// <summary>
  /// Compares for equality.
  /// </summary>
  public override bool Equals( object o )
  {
    if ( o == null || o.GetType() != GetType() )
    {
      return false;
    }
    DoubleHermitianMatrix B = (DoubleHermitianMatrix)o;

    if ( B.order_ != order_ )
    {
      return false;
    }
    return dataVector_.Equals( B.DataVector );
  }

  /// <summary>
  /// A hashcode function.
  /// </summary>
  public override int GetHashCode()
  {
    // Equal matrices have equal vectors and orders, so combining those two values keeps hash codes
    // consistent with Equals.
    int hashcode = dataVector_.GetHashCode();
    hashcode ^= order_;
    return hashcode;
  }

  /// <summary>
  /// Populates a SerializationInfo with the data needed to serialize this.
  /// </summary>
  /// <param name="si">Serialization information.</param>
  /// <param name="ctx">Streaming context .</param>
  public void GetObjectData( SerializationInfo si, StreamingContext ctx )
  {
    si.AddValue( OrderName,  order_,  order_.GetType()  );
    si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
  }

  #endregion

  #region Implementation

  /// <summary>
  /// The full square matrix is printed with conjugates below the diagonal, not the packed vector.
  /// </summary>
  private string FormatMatrix( bool  useFormatString, string formatString )
  {

    System.Text.StringBuilder s = new StringBuilder();
    string msg = string.Format( "{0}x{1} [ ", order_, order_ );
    s.Append( msg );

    for ( int i = 0; i < order_; ++i )
    {
      for ( int j = 0; j < order_; ++j )
      {
        if( useFormatString )
        {
          s.Append( this[i,j].ToString( formatString ) );
        }
        else
        {
          s.Append( this[i,j] );
        }
        s.Append(' ');
        // An extra space is added after each row except the last, to separate rows within the
        // single line.
        if ( j == order_-1 && i < order_-1 ) 
        {
          s.Append(' ');
        }
      }
    }
    s.Append(']');

    return s.ToString();
  }
  
  /// <summary>
  /// Column-major packed upper index: column c begins at c(c+1)/2, so (1,2) maps to 3+1 = 4; lower
  /// indices are swapped to the upper triangle first.
  /// </summary>
  private int DataIndex( int r, int c )
  {
    if ( r <= c ) return c*(c+1)/2 + r;
    return DataIndex( c, r );
  }

  /// <summary>
  /// Solves l = n(n+1)/2: n is floor(sqrt(2l)) and is checked by multiplying back; l=10 gives
  /// floor(sqrt 20) = 4 and 4*5 = 20.
  /// </summary>
  private int CalculateSize( int l )
  {
    int n = 2 * l;
    int ndx = (int) Math.Floor( Math.Sqrt( n ) );
    if ( ndx*( ndx+1 ) ==  n ) return ndx;
    return -1;
  }

  private int order_;
  private DoubleComplexVector dataVector_;

#endregion Implementation

  /// <summary>
  /// Sets the diagonal elements to real values.
  /// </summary>
  public void MakeDiagonalReal()
  {
    // The packed diagonal is edited in place, using the vector's stride to find the elements.
    MatrixDotNetBlas.PackedMakeDiagonalReal(order_, dataVector_.DataBlock, dataVector_.Stride);
  }


  /// <summary>
  /// Is the diagonal real?
  /// </summary>
  internal bool IsDiagonalReal()
  {
    return MatrixDotNetBlas.PackedIsDiagonalReal(order_, dataVector_.DataBlock, dataVector_.Stride);
  }

  /// <summary>Transpose</summary>
  public DoubleHermitianMatrix Transpose()
  {
     DoubleComplexVector newData = new DoubleComplexVector(dataVector_.Length);
     MatrixDotNetBlas.Transpose(dataVector_.Length, dataVector_.DataBlock,
        dataVector_.Stride, newData.DataBlock);
    // The public constructor is used here, so the result length is checked against the order.
    return new DoubleHermitianMatrix(newData, order_);
  }




};
#endregion Class DoubleHermitianMatrix
}
