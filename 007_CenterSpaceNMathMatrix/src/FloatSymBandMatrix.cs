using System;
using System.Text;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Represents a real band matrix
  /// </summary>
  /// <remarks>
  /// <para>
  /// If you have only the lower half of a band matrix then you can save space and
  /// computation time by using a symmetric band matrix class.
  /// </para>
  /// </remarks>
  /// <seealso cref="DoubleSymBandMatrix"/>
  /// <seealso cref="ComplexMatrix"/>
  /// <seealso cref="ComplexTriDiagMatrix"/>
  /// <seealso cref="ComplexBandMatrix"/>
  /// <seealso cref="DoubleMatrix"/>
  /// <seealso cref="FloatTriDiagMatrix"/>
  /// <seealso cref="FloatBandMatrix"/>
  /// <seealso cref="IntegerMatrix"/>
  [Serializable]
  public class FloatSymBandMatrix : ICloneable, ISerializable
  {
    #region Private Data

    private const string HalfBandwidthName = "HalfBandwidth";
    private const string OrderName = "Order";
    private const string DataVectorName = "DataVector";

    private int halfBandwidth_;
    private int order_;
    private FloatVector dataVector_;

    #endregion Private Data

    #region Constructors

    /// <param name="order">
    ///   The number of rows and column of the matrix
    /// </param>
    /// <param name="halfBandwidth">
    ///   The number diagonals below the principal diagonal
    /// </param>
    public FloatSymBandMatrix(int order, int halfBandwidth)
    {
      // The bandwidth check rejects an order smaller than 2*halfBandwidth+1. For example,
      // halfBandwidth 2 needs an order of at least 5.
      if ( order < (2*halfBandwidth) + 1 )
      {
        string msg = String.Format(
          "FloatSymBandMatrix constructor: number of rows, {0}, is less " +
          "than the bandwidth, {1}.", order, 2*halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }

      halfBandwidth_ = halfBandwidth;
      order_ = order;
      // Storage holds halfBandwidth+1 slots per column, one for each stored diagonal from 0 to
      // halfBandwidth. Only the upper half is kept, because element (r,c) equals element (c,r).
      dataVector_ = new FloatVector(order_ * (halfBandwidth_ + 1));
    }

    /// <param name="data">Vector of data being wrapped by this matrix.</param>
    /// <param name="order">
    ///   The number of rows and column of the matrix
    /// </param>
    /// <param name="halfBandwidth">
    ///   The number diagonals below the principal diagonal
    /// </param>
    public FloatSymBandMatrix(FloatVector data, int order,
      int halfBandwidth)
    {
      if ( order < (2*halfBandwidth) + 1 )
      {
        string msg = String.Format(
          "FloatSymBandMatrix constructor: number of rows, {0}, is less " +
          "than the bandwidth, {1}.", order, 2*halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }

      // The vector may be longer than order*(halfBandwidth+1). Only the leading part is addressed
      // by DataIndex and DiagonalSlice.
      if ( data.Length < order*(halfBandwidth + 1) )
        throw new InvalidArgumentException(
          "FloatSymBandMatrix constructor: data vector has too few elements.");

      halfBandwidth_ = halfBandwidth;
      order_ = order;
      // The vector is wrapped, not copied, so later writes through this matrix change the caller's
      // vector and the reverse.
      dataVector_ = data;
    }

    /// <summary>
    ///   Creates a band matrix from the values
    ///   of a rectangular matrix.
    /// </summary>
    /// <remarks>
    ///   Since the data is copied from the specified matrix, the new
    ///   FloatBandMatrix will no share any data with the passed in matrix.
    /// </remarks>
    /// <param name="A">
    ///   The real rectangular matrix to convert to a band matrix
    /// </param>
    /// <param name="halfBandwidth">
    ///   The number of diagonals below the principal diagonal
    /// </param>
    public FloatSymBandMatrix(FloatMatrix A, int halfBandwidth)
    {
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "FloatSymBandMatrix constructor: input " +
          "matrix is not square.", A.Rows, A.Cols );

      if ( A.Rows < (2*halfBandwidth) + 1 )
      {
        string msg = String.Format(
          "FloatSymBandMatrix constructor: number of rows, {0}, is less " +
          "than the bandwidth, {1}.", A.Rows, 2*halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }

      order_ = A.Rows;
      halfBandwidth_ = halfBandwidth;

      // A fresh vector is allocated here, so the new matrix shares no storage with A.
      dataVector_ = new FloatVector((halfBandwidth_ + 1)*order_);

      Slice s;
      // Only diagonals 0 to halfBandwidth are read from A. Entries of A below the main diagonal
      // are not read, and neither are entries beyond the band.
      for ( int d = 0; d <= halfBandwidth_; d++ )
      {
        s = DiagonalSlice(d);
        dataVector_[s] = A.Diagonal(d);
      }
    }

    /// <summary>
    ///   Creates a symmetric band matrix from the values of a tridiagonal matrix
    /// </summary>
    /// <remarks>
    ///   Since the data is copied from the specified matrix, the new
    ///   FloatSymBandMatrix will no share any data with the passed in matrix.
    /// </remarks>
    /// <param name="A">
    ///   The tridiagonal matrix to convert to a symmetric band matrix
    ///</param>
    public FloatSymBandMatrix(FloatTriDiagMatrix A)
    {
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException("FloatSymBandMatrix constructor: input " +
          "matrix is not square.", A.Rows, A.Cols );


      order_ = A.Rows;
      // A tridiagonal matrix has one diagonal on each side of the main one, so the half bandwidth
      // is fixed at 1.
      halfBandwidth_ = 1;   // Upper/Lower bandwidth of 1 for a triDiag

      dataVector_ = new FloatVector((halfBandwidth_ + 1)*order_);

      dataVector_[DiagonalSlice(0)] = A.Diagonal(0);
      // Only the main diagonal and the first superdiagonal are taken. The subdiagonal of A is not
      // read.
      dataVector_[DiagonalSlice(1)] = A.Diagonal(1);
    }

    /// <summary>
    ///   Creates a symmetric band matrix from the upper half of a banded matrix
    /// </summary>
    /// <remarks>
    ///   Since the data is copied from the specified matrix, the new
    ///   FloatSymBandMatrix will no share any data with the passed in matrix.
    /// </remarks>
    /// <param name="A">
    ///   The banded matrix to convert to a symmetric band matrix.
    ///   The upper half of A is used to construct the FloatSymBandMatrix
    ///</param>
    public FloatSymBandMatrix(FloatBandMatrix A)
    {
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException("FloatSymBandMatrix constructor: input " +
          "matrix is not square.", A.Rows, A.Cols );


      order_ = A.Rows;
      // The half bandwidth comes from A's upper bandwidth. A's lower bandwidth and its lower
      // diagonals are not used.
      halfBandwidth_ = A.UpperBandwidth;

      dataVector_ = new FloatVector((halfBandwidth_ + 1)*order_);

      Slice s;
      for ( int d = 0; d <= halfBandwidth_; d++ )
      {
        s = DiagonalSlice(d);
        dataVector_[s] = A.Diagonal(d);
      }
    }

    /// <summary>
    /// Initializes a band matrix instance from a serialization stream, when deserializing.
    /// </summary>
    /// <param name="si">The object that holds the serialized matrix instance.</param>
    /// <param name="ctx">The streaming context of the serialized matrix.</param>
    public FloatSymBandMatrix(SerializationInfo si, StreamingContext ctx)
    {
      // The field names must match the constants written by GetObjectData.
      halfBandwidth_ = (int) si.GetValue(HalfBandwidthName, typeof(int));
      order_      = (int) si.GetValue(OrderName,      typeof(int));
      dataVector_ = (FloatVector) si.GetValue(DataVectorName,
        typeof(FloatVector));
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The number of rows in this matrix
    /// </summary>
    public int Rows { get { return order_; } }

    /// <summary>
    /// The number of columns in this matrix
    /// </summary>
    public int Cols { get { return order_; } }

    /// <summary>
    /// The number of columns and rows in this matrix
    /// </summary>
    public int Order { get { return order_; } }

    /// <summary>
    ///   The number of diagonals below and above the principal diagonal
    /// </summary>
    public int HalfBandwidth { get { return halfBandwidth_; } }

    /// <summary>
    ///   The number of diagonals
    /// </summary>
    public int Bandwidth { get { return 2*halfBandwidth_ + 1; } }

    /// <summary>
    ///   The vector containing the actual data of this symmetric band matrix
    /// </summary>
    public FloatVector DataVector { get { return dataVector_; } }

    /// <summary>
    /// Retrieves or sets the element at element [row, col]
    /// </summary>
    public float this[int row, int col]
    {
      // integer indexer
      get
      {
        // Only the upper limit is checked here. Out-of-band positions are handled next.
        if ( row >= order_ || col >= order_ )
        {
          string msg = string.Format( "({0},{1}) is out of bounds.", row, col);
          throw new IndexOutOfRangeException(msg);
        }

        // Positions more than halfBandwidth away from the main diagonal in either direction are
        // structurally zero and have no storage slot.
        if ( ( col - row > halfBandwidth_ ) || ( row - col > halfBandwidth_ ) )
          return 0.0f;

        // DataIndex maps (row,col) and (col,row) to the same slot, which gives the symmetry. A
        // write to (1,3) is also seen at (3,1).
        return dataVector_[ DataIndex(row, col) ];
      }

      set
      {
        if ( row >= order_ || col >= order_ )
        {
          string msg = string.Format( "({0},{1}) is out of bounds.", row, col);
          throw new IndexOutOfRangeException(msg);
        }

        // Writing to an out-of-band position is accepted only when the value is zero. The write
        // then does nothing, because that element is already zero.
        if ( ( col - row > halfBandwidth_ ) || ( row - col > halfBandwidth_ ) )
        {
          // Cannot modify element.
          if ( value != 0.0 )
          {
            string msg = string.Format(
              "({0},{1}) is outside the bandwidth of the matrix.", row, col);
            throw new NonModifiableElementException(msg);
          }
        }
        else
          dataVector_[ DataIndex(row, col) ] = value;
      }
    }

    #endregion Properties

    #region Instance Methods

    #region Misc. Methods

    /// Returns a deep copy of this matrix
    public object Clone()
    {
      // The data vector is cloned, so the copy shares no storage with this matrix.
      return new FloatSymBandMatrix( (FloatVector) dataVector_.Clone(),
        order_, halfBandwidth_);
    }

    /// Returns a shallow copy of this matrix. Works just like operator=
    public FloatSymBandMatrix ShallowCopy()
    {
      // The same data vector is passed on, so both matrices see each other's element writes. A
      // later Resize or DeepenThisCopy on one of them replaces only that one's vector.
      return new FloatSymBandMatrix(dataVector_, order_, halfBandwidth_);
    }

    /// Makes this instance a deep copy of itself.
    public void DeepenThisCopy()
    {
      // After this call, this matrix no longer shares storage with any shallow copy made earlier.
      dataVector_ = (FloatVector)dataVector_.Clone();
    }

    /// <returns>
    ///   A new band matrix with the leading submatrix of this matrix
    /// </returns>
    public FloatSymBandMatrix LeadingSubmatrix(int k)
    {
      // Storage is laid out column by column, halfBandwidth+1 slots per column. The first k
      // columns therefore hold every stored element of the leading k-by-k block. For example, with
      // halfBandwidth 2 and k 4, that is the first 12 slots.
      FloatVector subData = dataVector_[
        new Slice(0, k*(halfBandwidth_+1))];
      // The sliced vector is passed to the wrapping constructor, so k must still satisfy the
      // bandwidth check against halfBandwidth.
      return new FloatSymBandMatrix(subData, k, halfBandwidth_);
    }

    // ToString
    /// Returns a string representation of this matrix
    public override string ToString()
    {
      return FormatMatrix(false, null);
    }

    /// Returns a formatted string representation of this matrix
    public string ToString(string formatString)
    {
      return FormatMatrix(true, formatString);
    }

    /// <summary>
    ///   Returns true if the specified object is a real band matrix equivalent to
    ///   this matrix.
    /// </summary>
    /// <remarks>
    ///   For the purpose of this method, assume that A == B if and only if:
    ///  <list type="number">
    ///   <item>
    ///     <description>both are the same size and band size</description>
    ///    </item>
    ///    <item>
    ///     <description>for 0 &lt;= i &lt; Rows, j - i &lt;= <see cref="HalfBandwidth"/> 
    ///        A[i,j] == B[i,j]</description>
    ///   </item>
    ///  </list>
    /// </remarks>
    public override bool Equals(object o)
    {
      // Is it a real band matrix?
      if ( o == null || o.GetType() != GetType() )
        return false;

      FloatSymBandMatrix test = (FloatSymBandMatrix)o;

      // Order and half bandwidth must both match. Matrices with equal elements but different
      // stored bandwidths compare unequal.
      if ( test.order_ != order_ )
        return false;

      if ( test.halfBandwidth_ != halfBandwidth_ )
        return false;

      // Check data
      for ( int d = 0; d <= halfBandwidth_; d++ )
        if ( Diagonal( d ) != test.Diagonal( d ) )
          return false;

      return true;
    }

    public override int GetHashCode()
    {
      // The hash uses the same diagonals, order and half bandwidth that Equals compares.
      int hashCode = 0;

      // xor toget
      for ( int d = 0; d <= halfBandwidth_ ; d++ )
        hashCode ^= Diagonal(d).GetHashCode();

      hashCode ^= order_;
      hashCode ^= halfBandwidth_;

      return hashCode;
    }

    /// <param name="k">
    ///  Diagonal which to return. The principal diagonal is diagonal 0.
    /// </param>
    /// <returns>
    ///   Vector with a copy of the elements on the kth diagonal of this
    ///   matrix.
    /// </returns>
    /// <overloads>
    ///  <summary>
    ///    Returns a vector containing the elements along a diagonal of this
    ///    band matrix.
    ///  </summary>
    ///  <param name="k">
    ///   Diagonal which to return. The principal diagonal is diagonal 0.
    ///  </param>
    ///  <returns>
    ///   Vector with a copy of the elements on the kth diagonal of this
    ///   matrix
    ///  </returns>
    ///  <seealso cref="Diagonal()"/>
    /// </overloads>
    public FloatVector Diagonal(int k)
    {
      // A negative k is treated as its mirror, because diagonal -k equals diagonal k in a
      // symmetric matrix.
      k = k >= 0 ? k : -k;

      if ( k > (order_ - 1) )
      {
        string msg = String.Format("Diagonal {0} exceeds the number of " +
          "columns {1}", k, order_);
        throw new IndexOutOfRangeException(msg);
      }

      // Diagonals beyond the band but inside the matrix come back as a new zero vector of length
      // order-k. Writing to it does not reach the matrix.
      if ( k > halfBandwidth_ )
        return new FloatVector( order_ - k );
      else
        return dataVector_[DiagonalSlice(k)];
    }

    /// <summary>
    ///   Returns a vector containing a copy of the elements of the principal
    ///   diagonal of this matrix.
    /// </summary>
    /// <returns>
    ///   Vector containing the elements of the principal diagonal of this
    ///   matrix
    /// </returns>
    /// <seealso cref="Diagonal(int)"/>
    public FloatVector Diagonal()
    {
      return Diagonal(0);
    }

    /// <summary>
    /// Implements the ISerializable interface.
    /// </summary>
    /// <param name="si">The object to populate with data.</param>
    /// <param name="ctx">The destination for this serialization</param>
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      si.AddValue(HalfBandwidthName, halfBandwidth_, halfBandwidth_.GetType());
      si.AddValue(OrderName, order_, order_.GetType());
      si.AddValue(DataVectorName, dataVector_, dataVector_.GetType());
    }

    /// <param name="order">New order.</param>
    public void Resize(int order)
    {
      // A zeroed matrix of the new order with the same half bandwidth receives the overlapping
      // part of every diagonal. Elements past the old order stay zero.
      FloatSymBandMatrix B = new FloatSymBandMatrix(order, halfBandwidth_);
      FloatVector dB, dA;
      Slice leadingSlice = new Slice(0, 1);
      Slice rest = Slice.All;
      for ( int i = 0; i <= halfBandwidth_; i++ )
      {
        dB = B.Diagonal(i);
        dA = Diagonal(i);
        // When shrinking, the new diagonal takes the leading elements of the old one. When
        // growing, the old diagonal fills the front of the new one. Both writes go through B's
        // diagonal slices.
        if ( dB.Length <= dA.Length )
        {
          leadingSlice.Set(0, dB.Length, 1);
          dB[rest] = dA[leadingSlice];
        }
        else
        {
          leadingSlice.Set(0, dA.Length, 1);
          dB[leadingSlice] = dA[rest];
        }
      }
      // Storage is swapped in only after every diagonal is copied. The old vector is left
      // unchanged for any shallow copies.
      dataVector_ = B.dataVector_;
      order_ = order;
    }

    /// <param name="order">New order.</param>
    /// <param name="halfBandwidth">New half bandwidth.</param>
    public void Resize(int order, int halfBandwidth)
    {
      FloatSymBandMatrix B = new FloatSymBandMatrix(order, halfBandwidth);
      // Only diagonals present in both the old and new band are copied. Diagonals added by a
      // larger half bandwidth start at zero.
      int minHalfBW = halfBandwidth < halfBandwidth_ ? halfBandwidth : halfBandwidth_;
      FloatVector dB, dA;
      Slice leadingSlice = new Slice(0, 1);
      Slice rest = Slice.All;

      for ( int i = 0; i <= minHalfBW; i++ )
      {
        dB = B.Diagonal(i);
        dA = Diagonal(i);
        if ( dB.Length <= dA.Length )
        {
          leadingSlice.Set(0, dB.Length, 1);
          dB[rest] = dA[leadingSlice];
        }
        else
        {
          leadingSlice.Set(0, dA.Length, 1);
          dB[leadingSlice] = dA[rest];
        }
      }
      dataVector_ = B.dataVector_;
      order_ = order;
      halfBandwidth_ = halfBandwidth;
    }

    #endregion Misc. Methods

    #region Protected and Private Methods
    /// <summary>
    /// The header holds the half bandwidth, then the order written twice as "n x n". For example,
    /// "2 5x5 [ ".
    /// </summary>
    private string FormatMatrix(bool useFormatString, string formatString)
    {
      float zero = 0.0f;
      // Use a StringBuilder for efficiency
      StringBuilder strb = new StringBuilder();

      // Add the header
      string str = String.Format("{0} {1}x{1} [ ",
        halfBandwidth_, order_, order_);
      strb.Append(str);

      // Add each row
      for ( int i = 0; i < order_; i++ )
      {
        for ( int j = 0; j < order_; j++ )
        {
          // element is outside of bandwidth
          if ( j - i > halfBandwidth_ || i - j > halfBandwidth_)
            if ( useFormatString )
              strb.Append( zero.ToString(formatString) );
            else
              strb.Append( zero );

          // element is inside of bandwidth
          else
            if ( useFormatString )
              strb.Append( dataVector_[ DataIndex(i,j) ].ToString(formatString) );
            else
              strb.Append( dataVector_[ DataIndex(i,j) ] );

          // Add a space between elements
          strb.Append(' ');

          // At the end of the row add a extra space if not last row
          if ( j == order_ - 1 && i < order_ - 1 )
            strb.Append(' ');
        }
      }

      strb.Append(']');

      return strb.ToString();
    }

    /// <summary>
    /// The slot for (r,c) with c &gt;= r is halfBandwidth + c*halfBandwidth + r. The lower triangle
    /// swaps r and c. For example, with halfBandwidth 2, (0,0) maps to 2, (1,1) to 5 and (0,1) to
    /// 4. Moving one step along a diagonal always adds halfBandwidth+1.
    /// </summary>
    private int DataIndex(int r, int c)
    {
      // The caller must ensure that (r,c) lies inside the band. Otherwise the index falls into
      // another column's slots or past the end.
      if ( c >= r )
        return r + halfBandwidth_ + c * halfBandwidth_;
      else
        return c + halfBandwidth_ + r * halfBandwidth_;
    }

    private bool CheckSize(int r, int c)
    {
      return order_ == r && order_ == c;
    }

    // Return data slice representing a diagonal of this banded matrix.
    private Slice DiagonalSlice(int k)
    {
      // abs(k)
      k = k >= 0 ? k : -k;

      // Only stored diagonals have a slice. Callers wanting zeros beyond the band use Diagonal
      // instead.
      if ( k > halfBandwidth_ )
      {
        string msg = String.Format("Diagonal {0} exceeds the upper bandwidth {1}",
          k, halfBandwidth_);
        throw new IndexOutOfRangeException(msg);
      }

      // Diagonal k starts at the slot of (0,k), has order-k elements, and strides halfBandwidth+1.
      // For example, with halfBandwidth 2 and order 5, diagonal 1 uses slots 4, 7, 10 and 13.
      return new Slice( DataIndex(0, k), order_ - k , halfBandwidth_ + 1 );
    }
    #endregion Protected and Private Methods

    #endregion Instance Methods

    #region Static Methods
    /// Transpose of a symmetric band matrix is the matrix itself.
    public FloatSymBandMatrix Transpose()
    {
      // The same instance is returned, not a copy, so changes to the result change this matrix.
      return this;
    }

    /// <summary>
    ///   Negation of symmetric banded matrix
    /// </summary>
    ///
    /// <returns>
    ///   Symmetric banded matrix, same size and bandwidth as <paramref name="A"/>
    ///   with every element being the negation of the corresponding element in
    ///   <paramref name="A"/>
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    ///   Unary minus operator for band matrices
    ///   </summary>
    /// </overloads>

    public static FloatSymBandMatrix Negate(FloatSymBandMatrix A)
    {
      return -A;
    }

    /// <summary>
    /// Addition of two  band matrices
    /// </summary>
    ///
    /// <remarks>
    /// <para>Both matrices must be the same size and have the same bandwidth.
    /// </para>
    /// </remarks>
    ///
    /// <returns>
    ///   <paramref name="A"/> + <paramref name="B"/>.
    ///   A new band matrix, the same size and bandwidth as the larger of the two
    ///   matrix operands, with every element the sum of the corresponding element
    ///   in the input matrices.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    ///   Addition operator for band matrices
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Add(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      return A + B;
    }

    /// <summary>
    /// Addition of real scalar to a band matrix
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="a"/> + <paramref name="A"/>.
    ///   A new band matrix, the same size and bandwidth as the matrix operand,
    ///   with every element the sum of
    ///   <paramref name="a"/> and the corresponding element in
    ///   <paramref name="A"/>.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    ///   Addition operator for band matrices and scalars
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Add(float a, FloatSymBandMatrix A)
    {
      return a + A;
    }

    /// <summary>
    /// Addition of a band matrix and a real scalar
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="A"/> + <paramref name="a"/>.
    ///   A new band matrix, the same size and bandwidth as the matrix operand,
    ///   with every element the sum of
    ///   <paramref name="a"/> and the corresponding element in <paramref name="A"/>.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    ///   Addition operator for band matrices and scalars
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Add(FloatSymBandMatrix A, float a)
    {
      return A + a;
    }

    /// <summary>
    /// Subtraction of two band matrices
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="A"/> - <paramref name="B"/>.
    ///   A new band matrix, the size and bandwidth of the larger of the
    ///   matrix operands, with every element the difference of
    ///   <paramref name="A"/> and the corresponding element in <paramref name="B"/>.
    /// </returns>
    ///
    /// <overloads>
    ///     <summary>
    ///     Subtraction operator for band matrices
    ///     </summary>
    /// </overloads>
    public static FloatSymBandMatrix Subtract(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      return A - B;
    }

    /// <summary>
    /// Subtraction of a real scalar to a band matrix
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="a"/> - <paramref name="A"/>.
    ///   A new band matrix, the same size and bandwidth as the matrix operand,
    ///   with every element the difference between
    ///   <paramref name="a"/> and the corresponding element in <paramref name="A"/>.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    /// Subtraction operator for band matrices and scalars
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Subtract(float a, FloatSymBandMatrix A)
    {
      return a - A;
    }

    /// <summary>
    /// Subtraction of a band matrix and a real scalar
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="A"/> - <paramref name="a"/>.
    ///   A new band matrix, the same size and bandwidth as the matrix operand,
    ///   with every element the difference of
    ///   <paramref name="A"/> and the corresponding element in <paramref name="a"/>.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    /// Subtraction operator for band matrices and scalars
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Subtract(FloatSymBandMatrix A, float a)
    {
      return A - a;
    }

    /// <summary>
    /// Multiplication of two band matrices
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="A"/> * <paramref name="B"/>.
    ///   A new band matrix, the same size as the larger of the two
    ///   matrix operands, with every element the product of the corresponding
    ///   elements of the input matrices.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    /// Multiplication operator for real band matrices
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Multiply(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      return A * B;
    }

    /// <summary>
    ///   Multiplies a real band matrix by a scalar.
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="a"/> * <paramref name="A"/>.  A new band matrix,
    ///   the same size and bandwidth as the matrix operand, with every element
    ///   equal to the product of <paramref name="a"/> and
    ///   the corresponding element in <paramref name="A"/>.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    /// Multiplication operator for band matrices and scalars
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Multiply(float a, FloatSymBandMatrix A)
    {
      return a * A;
    }

    /// <summary>
    /// Multiplies a real band matrix by a scalar
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="A"/> * <paramref name="a"/>.
    ///   A new band, the same size and bandwidth as the matrix operand,
    ///   with every element equal to the product of <paramref name="A"/> and the
    ///   corresponding element in <paramref name="a"/>.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    /// Multiplication operator for band matrices and scalars
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Multiply(FloatSymBandMatrix A, float a)
    {
      return A * a;
    }

    /// <summary>
    /// Divides a band matrix by a banded matrix of the same bandwidth.
    /// </summary>
    ///
    /// <remarks>
    /// <para>Both matrices must be the same size and have the same bandwidth.
    /// </para>
    /// </remarks>
    ///
    /// <returns>
    ///   <paramref name="A"/> / <paramref name="B"/>.
    ///   A new banded matrix, the same size and bandwidth as the larger of the two
    ///   matrix operands, with every element the ratio of the corresponding elements
    ///   of the input matrices.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    ///   Division operator for real band matrices
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Divide(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      return A / B;
    }

    /// <summary>
    ///   Divides a real scalar by a band matrix
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="a"/> / <paramref name="A"/>.
    ///   A new band matrix, the same size and bandwidth as the matrix
    ///   operand, with every element
    ///   equal to the quotient of <paramref name="a"/> and
    ///   the corresponding element in <paramref name="A"/>.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    ///   Division operator for band matrices and scalars
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Divide(float a,FloatSymBandMatrix A)
    {
      return a / A;
    }

    /// <summary>
    /// Divides a band matrix by a real scalar.
    /// </summary>
    ///
    /// <returns>
    ///   <paramref name="A"/> / <paramref name="a"/>.
    ///   A new band matrix, the same size and bandwidth as the matrix operand, with
    ///   every element equal to the quotient of <paramref name="A"/> and the
    ///   corresponding element in <paramref name="a"/>.
    /// </returns>
    ///
    /// <overloads>
    ///   <summary>
    ///   Division operator for band matrices and scalars
    ///   </summary>
    /// </overloads>
    public static FloatSymBandMatrix Divide(FloatSymBandMatrix A, float a)
    {
      return A / a;
    }
    #endregion Static methods

    #region Operators

    /// Unary plus

    public static FloatSymBandMatrix operator +(FloatSymBandMatrix A)
    {
      // The operand itself is returned, not a copy.
      return A;
    }

    /// Unary minus

    public static FloatSymBandMatrix operator -(FloatSymBandMatrix A)
    {
      FloatSymBandMatrix result = new FloatSymBandMatrix(A.order_, A.halfBandwidth_);

      for ( int i = 0; i < A.order_; i++)
        for ( int j = 0; j < A.order_; j++)
        {
          // Out-of-band positions are skipped, because result is already zero there and its setter
          // rejects nonzero values.
          if ( ( j - i > A.halfBandwidth_ ) || ( i - j > A.halfBandwidth_ ) )
          {
            continue;  // dont bother
          }
          result[i,j] = -A[i,j];
        }
      return result;
    }

    /// <param name="A">The object to compare to this object.</param>
    /// <param name="B">The object to compare to <paramref name="A"/></param>
    public static bool operator ==(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      // if A is null then true only if B is also null
      if ( (object)A == null )
        return (object)B == null;

      return A.Equals( B );
    }

    /// <param name="A">The object to compare to this object.</param>
    /// <param name="B">The object to compare to <paramref name="A"/></param>
    public static bool operator !=(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      return !( A == B );
    }

    
    /// <param name="A">First operand</param>
    /// <param name="B">Second operand</param>

    // The bands are alway symmetrical about the diagonal, so this diagonal based
    // algorithym works for upper and lower banded matrices.
    public static FloatSymBandMatrix operator +(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      if ( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Adding symmetric banded matrices",
          A.order_, A.order_, B.order_, B.order_);

      // find the matrix with the smaller bandwidth
      FloatSymBandMatrix M, S;
      // M has the wider band and sets the result's half bandwidth. Diagonals of S beyond its own
      // band are zero, so there M's diagonal is copied unchanged.
      if ( A.halfBandwidth_ >= B.halfBandwidth_ )
      {
        M = A;
        S = B;
      }
      else
      {
        M = B;
        S = A;
      }

      // Both operands have the same order here, so A.order_ also serves for M.
      FloatSymBandMatrix result = new FloatSymBandMatrix(A.order_, M.halfBandwidth_);

      // add the diagonals within the smaller bandwidth and copy the rest
      // from the larger matrix
      Slice rest = Slice.All;
      for ( int d = 0; d <= result.halfBandwidth_; d++ )
        // The smaller matrix, S, needs to have both the upper and lower
        // HalfBandwidth.
        if ( d <= S.halfBandwidth_ )
          FloatVector.Add(A.Diagonal(d), B.Diagonal(d), result.Diagonal(d));
        else
          result.Diagonal(d)[rest] = M.Diagonal(d);

      return result;
    }

    /// <param name="a">Scalar which to add to matrix.</param>
    /// <param name="A">Symmetric band matrix.</param>
    public static FloatSymBandMatrix operator +(float a, FloatSymBandMatrix A)
    {
      FloatSymBandMatrix result =
        new FloatSymBandMatrix(A.order_, A.halfBandwidth_);

      for ( int i = 0; i <= result.halfBandwidth_; i++ )
          FloatVector.Add(a, A.Diagonal(i), result.Diagonal(i) );

      return result;
    }

    
    /// <param name="A">
    ///  Matrix which to add  <paramref name="a"/> to.
    /// </param>
    /// <param name="a">
    ///   Element to add to <paramref name="A"/>.
    /// </param>
    public static FloatSymBandMatrix operator +(FloatSymBandMatrix A, float a)
    {
      return a + A;
    }

    /// <param name="A">First operand</param>
    /// <param name="B">Second operand</param>

    // The bands are alway symmetrical about the diagonal, so this diagonal based
    // algorithym works for upper and lower banded matrices.
    public static FloatSymBandMatrix operator -(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      if ( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Subtracting symmetric banded matrices",
          A.order_, A.order_, B.order_, B.order_);

      // find the matrix with the smaller bandwidth
      FloatSymBandMatrix M, S;
      bool negate;
      // When B has the wider band, the diagonals found only in B enter the difference as -B. The
      // negate flag records this.
      if ( A.halfBandwidth_ >= B.halfBandwidth_ )
      {
        M = A;
        S = B;
        negate = false;
      }
      else
      {
        M = B;
        S = A;
        negate = true;
      }

      FloatSymBandMatrix result = new FloatSymBandMatrix(A.order_, M.halfBandwidth_);

      // Subtract the elements of the smaller bandwidth from elements in larger
      // matrix and copy the rest of the elements from the larger matrix.
      Slice rest = Slice.All;
      for ( int d = 0; d <= result.halfBandwidth_; d++ )
        // S needs to have both positive and negative diagonals, from 
        // -halfbandwidth to +halfbandwidth
        if ( d <= S.halfBandwidth_ )
          // get the diagonal
          FloatVector.Subtract(A.Diagonal(d), B.Diagonal(d), result.Diagonal(d));
        else
        {
          FloatVector diagM = M.Diagonal(d);
          FloatVector diagR = result.Diagonal(d);
          // Those diagonals of A are zero, so each element there becomes -B.
          if ( negate )
          {
            for ( int i = 0; i < diagM.Length; i++ )
              diagR[i] = -diagM[i];
          }
          else
            diagR[rest] = diagM;
        }

      return result;
    }

    /// <param name="a">Scalar to subtract from a matrix.</param>
    /// <param name="A">Symmetric band matrix.</param>
    public static FloatSymBandMatrix operator -(float a, FloatSymBandMatrix A)
    {
      FloatSymBandMatrix result =
        new FloatSymBandMatrix(A.order_, A.halfBandwidth_);

      // The scalar is combined only with stored diagonals. Elements outside the band stay zero
      // rather than becoming a.
      for ( int i = 0; i <= result.halfBandwidth_; i++ )
          FloatVector.Subtract(a, A.Diagonal(i), result.Diagonal(i) );

      return result;
    }

    /// <param name="A">symmetric band matrix.</param>
    /// <param name="a">Scalar to subtrace from the matrix.</param>
    public static FloatSymBandMatrix operator -(FloatSymBandMatrix A, float a)
    {
      FloatSymBandMatrix result =
        new FloatSymBandMatrix(A.order_, A.halfBandwidth_);

      // As with the other scalar forms, only in-band elements receive the scalar.
      for ( int d = 0; d <= result.halfBandwidth_; d++ )
          FloatVector.Subtract(A.Diagonal(d), a, result.Diagonal(d) );

      return result;
    }

    /// <param name="A">First operand</param>
    /// <param name="B">Second operand</param>

    // The bands are alway symmetrical about the diagonal, so this diagonal based
    // algorithym works for upper and lower banded matrices.
    public static FloatSymBandMatrix operator *(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      if ( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Multiplying banded matrices",
          A.order_, A.order_, B.order_, B.order_);

      // The bandwidth of the new matrix should be the smaller of the two matricies
      int newHalfBandWidth = A.halfBandwidth_ < B.halfBandwidth_ ?
        A.halfBandwidth_ : B.halfBandwidth_;

      FloatSymBandMatrix result = new FloatSymBandMatrix(A.order_, newHalfBandWidth);

      for ( int d = 0; d <= result.halfBandwidth_; d++ )
        FloatVector.Multiply( A.Diagonal(d), B.Diagonal(d), result.Diagonal(d) );

      return result;
    }

    
    /// <param name="a">Scalar to mulitply matrix by.</param>
    /// <param name="A">Symmetric band matrix to multiply by scalar.</param>
    public static FloatSymBandMatrix operator *(float a, FloatSymBandMatrix A)
    {
      FloatSymBandMatrix result =
        new FloatSymBandMatrix(A.order_, A.halfBandwidth_);

      for ( int i = 0; i <= result.halfBandwidth_; i++ )
          FloatVector.Multiply(a, A.Diagonal(i), result.Diagonal(i) );

      return result;
    }

    /// <param name="A">Symmetric band matrix to multiply by scalar.</param>
    /// <param name="a">Scalar to mulitply matrix by.</param>
    public static FloatSymBandMatrix operator *(FloatSymBandMatrix A, float a)
    {
      return a * A;
    }

    /// <param name="A">First operand</param>
    /// <param name="B">Second operand</param>

    // The bands are alway symmetrical about the diagonal, so this diagonal based
    // algorithym works for upper and lower banded matrices.
    public static FloatSymBandMatrix operator /(FloatSymBandMatrix A, FloatSymBandMatrix B)
    {
      if ( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Dividing banded matrices",
          A.order_, A.order_, B.order_, B.order_);

      // the bandwidth of A need to be smaller than B
      if ( A.halfBandwidth_ > B.halfBandwidth_ )
        throw new MismatchedSizeException(
          "Dividing banded matrices, incompatible bandwidths");

      FloatSymBandMatrix result = new FloatSymBandMatrix(A.order_, A.halfBandwidth_);

      for ( int d = 0; d <= result.halfBandwidth_; d++ )
        FloatVector.Divide( A.Diagonal(d), B.Diagonal(d), result.Diagonal(d) );

      return result;
    }

    /// <param name="a">Scalar to divide by a symmetric band matrix.</param>
    /// <param name="A">Symmetric band matrix.</param>
    public static FloatSymBandMatrix operator /(float a, FloatSymBandMatrix A)
    {
      FloatSymBandMatrix result =
        new FloatSymBandMatrix(A.order_, A.halfBandwidth_);

      // Only in-band elements are divided. Elements outside the band stay zero, even though a
      // divided by a zero element is not computed there.
      for ( int i = 0; i <= result.halfBandwidth_; i++ )
          FloatVector.Divide(a, A.Diagonal(i), result.Diagonal(i) );

      return result;
    }

    
    /// <param name="A">Symmetric band matrix.</param>
    /// <param name="a">Scalar to divide into  <paramref name="A"/>.</param>
    public static FloatSymBandMatrix operator /(FloatSymBandMatrix A, float a)
    {
      FloatSymBandMatrix result =
        new FloatSymBandMatrix(A.order_, A.halfBandwidth_);

      // Each stored element is divided by a. Out-of-band elements stay zero whatever the value of
      // a.
      for ( int i = 0; i <= result.halfBandwidth_; i++ )
          FloatVector.Divide(A.Diagonal(i), a, result.Diagonal(i) );

      return result;
    }
    #endregion Operators
  }
}
