using System;
using System.Runtime.Serialization;
using System.Text;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  #region Class DoubleSymBandMatrix

  /// <summary>
  /// Represents a real, symmetric band matrix.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Only the upper diagonals of the band matrix are stored, <paramref name="k" />, where
  /// <paramref name="k" /> is between 0 and <see cref="HalfBandwidth" />.  <paramref name="k" /> = 0
  /// refers to the main diagonal.
  /// </para>
  /// <para>
  /// You can access elements of the matrix by using the indexers taking two parameters, the row
  /// and column numbers of the element.  You can also use the <see cref="Diagonal(int)" />
  /// method, taking the sub or superdiagonal number, to access whole diagonals of the matrix.
  /// The band matrix diagonal method returns a vector representing the requested diagonal.  This
  /// vector supports all the usual indexing operations performable on any other vector.
  /// </para>
  /// <para>
  /// Vectors are indexed from 0 by default and can be copy constructed representing other ranges.
  /// See <see cref="DoubleVector" />.
  /// </para>
  /// <para>
  /// You can use most operators to work with symmetric band matrices.  You can add,
  /// subtract, multiply or divide two symmetric band matrices as long as their dimensions match.
  /// You can also compare two symmetric band matrices using the <see cref="Equals(object)" />
  /// method (overridden from <see cref="object" />).
  /// </para>
  /// <para>
  /// You can apply scalar operations to symmetric band matrices.  In addition to the
  /// usual <c>+</c>, <c>-</c>, <c>*</c> and <c>/</c> operators, you can use the
  /// <c>!=</c> and <c>==</c> operators.  These operators are simply wrappers around the
  /// <c>Equals</c> method.
  /// </para>
  /// <para>
  /// These next three properties are useful when using symmetric band matrices with
  /// LAPACK and BLAS routines.
  /// </para>
  /// <list type="bullet">
  /// <item>
  /// <see cref="HalfBandwidth" />
  /// </item>
  /// <item>
  /// <see cref="DataVector" />
  /// </item>
  /// <item>
  /// <see cref="Order" />
  /// </item>
  /// </list>
  /// <para>
  /// They allow matrix attributes to be easily passed to LAPACK's and BLAS' FORTRAN routines.
  /// </para>
  /// </remarks>
  [Serializable]
  public class DoubleSymBandMatrix : ICloneable, ISerializable
  {
    #region Constructors

    /// <summary>
    /// Constructs a <see cref="DoubleSymBandMatrix" /> with a order and an upper
    /// half bandwidth.
    /// </summary>
    /// <param name="order">The order of the band matrix.</param>
    /// <param name="halfBandwidth">The upper half bandwidth between 0 and <paramref name="order" /> - 1.</param>
    /// <exception cref="InvalidArgumentException">Thrown if the order is too small.</exception>
    public DoubleSymBandMatrix(int order, int halfBandwidth)
    {
      // An order smaller than the full bandwidth 2*halfBandwidth + 1 is rejected. For example, a
      // half bandwidth of 2 needs an order of at least 5.
      if (order < 2 * halfBandwidth + 1)
      {
        string msg = String.Format("DoubleSymBandMatrix constructor: number of rows, {0}, is less than the bandwidth, {1}.",
          order, 2 * halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }

      halfBandwidth_ = halfBandwidth;
      order_ = order;
      // Each of the order_ columns holds halfBandwidth_ + 1 slots, so order 5 with half bandwidth
      // 2 allocates 15 elements. The corner slots above the first columns exist but are never
      // addressed by DataIndex.
      dataVector_ = new DoubleVector(order_ * (halfBandwidth_ + 1));
    }

    /// <summary>
    /// Constructs a <see cref="DoubleSymBandMatrix" /> with a order and an upper
    /// half bandwidth, using a <see cref="DoubleVector" /> as the repository for the
    /// diagonals of the band matrix.
    /// </summary>
    /// <param name="data">A <see cref="DoubleVector" /> that holds the diagonals of the matrix.</param>
    /// <param name="order">The order of the band matrix.</param>
    /// <param name="halfBandwidth">The upper half bandwidth between 0 and <paramref name="order" /> - 1.</param>
    /// <exception cref="InvalidArgumentException">Thrown if the order is too small.</exception>
    public DoubleSymBandMatrix(DoubleVector data, int order,
      int halfBandwidth)
    {
      // This applies the same order-versus-bandwidth rule as the sized constructor.
      if (order < 2 * halfBandwidth + 1)
      {
        string msg = String.Format("DoubleSymBandMatrix constructor: number of rows, {0}, is less than the bandwidth, {1}.",
          order, 2 * halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }

      // The vector may be longer than needed, and only the leading order * (halfBandwidth + 1)
      // elements are addressed. It is stored by reference, so the caller and this matrix share the
      // elements.
      if (data.Length < order * (halfBandwidth + 1))
      {
        throw new InvalidArgumentException(
          "DoubleSymBandMatrix constructor: data vector has too few elements.");
      }

      halfBandwidth_ = halfBandwidth;
      order_ = order;
      // No copy is made here, so later writes through either reference are visible to both.
      dataVector_ = data;
    }

    /// <summary>
    /// Constructs a <see cref="DoubleSymBandMatrix" /> from a square <see cref="DoubleMatrix" />
    /// with a particular half bandwidth.
    /// </summary>
    /// <param name="A">A square <see cref="DoubleMatrix" />.</param>
    /// <param name="halfBandwidth">The upper half bandwidth to copy from the input matrix between
    /// 0 and <paramref name="A" />.Rows - 1.</param>
    /// <exception cref="MatrixNotSquareException">Thrown if the input matrix is not square.</exception>
    public DoubleSymBandMatrix(DoubleMatrix A, int halfBandwidth)
    {
      // Only square input can be symmetric, so non-square input is refused before any allocation.
      if (A.Rows != A.Cols)
      {
        throw new MatrixNotSquareException("DoubleSymBandMatrix constructor: input matrix is not square.",
          A.Rows, A.Cols);
      }

      if (A.Rows < 2 * halfBandwidth + 1)
      {
        string msg = String.Format("DoubleSymBandMatrix constructor: number of rows, {0}, is less than the bandwidth, {1}.",
          A.Rows, 2 * halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }

      order_ = A.Rows;
      halfBandwidth_ = halfBandwidth;
      dataVector_ = new DoubleVector((halfBandwidth_ + 1) * order_);

      // Copy the main diagonal into our internal vector, starting at
      // starting index 0, then the super/subdiagonals

      for (int i = 0; i <= halfBandwidth_; ++i)
      {
        // The slice addresses diagonal i inside the packed storage, so this assignment writes its
        // order - i elements in place.
        Slice s = DiagonalSlice(i);
        dataVector_[s] = A.Diagonal(i);
      }
    }

    /// <summary>
    /// Constructs a two-diagonal symmetric band matrix (a symmetric tridiagonal)
    /// from a square <see cref="DoubleTriDiagMatrix" />.
    /// </summary>
    /// <param name="A">
    /// A square <see cref="DoubleTriDiagMatrix" />. The constructor assumes the
    /// matrix is symmetric tridiagonal and only copies the diagonal and first
    /// superdiagonal.</param>
    /// <exception cref="MatrixNotSquareException">Thrown if the input matrix is not square.</exception>
    public DoubleSymBandMatrix(DoubleTriDiagMatrix A)
    {
      if (A.Rows != A.Cols)
      {
        throw new MatrixNotSquareException("DoubleSymBandMatrix constructor: input matrix is not square.",
          A.Rows, A.Cols);
      }

      // There is no order-versus-bandwidth check here. The half bandwidth is fixed at 1, and only
      // the main diagonal and first superdiagonal of A are copied.
      order_ = A.Rows;
      halfBandwidth_ = 1;
      dataVector_ = new DoubleVector((halfBandwidth_ + 1) * order_);

      // Copy the main diagonal into our internal vector,
      dataVector_[DiagonalSlice(0)] = A.Diagonal(0);

      // and then the first superdiagonal.
      dataVector_[DiagonalSlice(1)] = A.Diagonal(1);
    }

    /// <summary>
    /// Constructs a symmetric band matrix from a square, symmetric general <see cref="DoubleBandMatrix" />.
    /// </summary>
    /// <param name="A">A garbaged lower band matrix as a square, symmetric general <see cref="DoubleBandMatrix" />.</param>
    /// <exception cref="MatrixNotSquareException">Thrown if the input matrix is not square.</exception>
    public DoubleSymBandMatrix(DoubleBandMatrix A)
    {
      if (A.Rows != A.Cols)
      {
        throw new MatrixNotSquareException("DoubleSymBandMatrix constructor: input matrix is not square.",
          A.Rows, A.Cols);
      }

      order_ = A.Rows;
      // Only the upper bandwidth of A is kept. Its subdiagonals are never read, so any lower band
      // content is discarded.
      halfBandwidth_ = A.UpperBandwidth;
      dataVector_ = new DoubleVector((halfBandwidth_ + 1) * order_);

      // Copy the main diagonal into our internal vector, starting at index 0,
      // then the super/subdiagonals

      for (int i = 0; i <= halfBandwidth_; ++i)
      {
        Slice s = DiagonalSlice(i);
        dataVector_[s] = A.Diagonal(i);
      }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Constructs a <see cref="DoubleSymBandMatrix" /> from its serialized form.
    /// </summary>
    public DoubleSymBandMatrix(SerializationInfo si, StreamingContext ctx)
    {
      // The keys must match those written in GetObjectData. The values are taken as stored,
      // without the checks the other constructors make.
      halfBandwidth_ = (int)si.GetValue(halfBandwidthName, typeof(int));
      order_ = (int)si.GetValue(orderName, typeof(int));
      dataVector_ =
        (DoubleVector)si.GetValue(dataVectorName, typeof(DoubleVector));
    }

    /// <summary>
    /// The number of rows of the symmetric band matrix.
    /// </summary>
    public int Rows
    {
      get { return order_; }
    }

    /// <summary>
    /// The number of columns of the symmetric band matrix.
    /// </summary>
    /// <remarks>
    /// This value is always equal to the number of rows for a square symmetric band matrix.
    /// </remarks>
    public int Cols
    {
      get { return order_; }
    }

    /// <summary>
    /// The order of a symmetric band matrix.
    /// </summary>
    public int Order
    {
      get { return order_; }
    }

    /// <summary>
    /// The number of upper diagonals of the symmetric band matrix.
    /// </summary>
    public int HalfBandwidth
    {
      get { return halfBandwidth_; }
    }

    /// <summary>
    /// The total number of upper and lower sub or superdiagonals of the symmetric band matrix.
    /// </summary>
    public int Bandwidth
    {
      // This counts the lower diagonals, the main diagonal and the upper diagonals. For example, a
      // half bandwidth of 2 gives 5.
      get { return 2 * halfBandwidth_ + 1; }
    }

    /// <summary>
    /// The DoubleVector holding the diagonals of the symmetric band matrix.
    /// </summary>
    public DoubleVector DataVector
    {
      // This returns the live storage rather than a copy, so writes through it change this matrix.
      // Its layout is the column-major upper band layout described at DataIndex.
      get { return dataVector_; }
    }

    /// <summary>
    /// Accesses a given element of the symmetric band matrix.
    /// </summary>
    /// <exception cref="IndexOutOfRangeException">Thrown if the row or column are
    /// out of range.</exception>
    /// <exception cref="NonModifiableElementException">Thrown if assigning a non-zero value to an
    /// element outside the bandwidth of the matrix.</exception>
    public double this[int row, int col]
    {
      get
      {
        // Only the upper bound is checked here.
        if (row >= order_ || col >= order_)
        {
          string msg = String.Format("({0},{1}) is out of bounds.", row, col);

          throw new IndexOutOfRangeException(msg);
        }

        // The band test is symmetric in row and col, so an element (r, c) and its mirror (c, r)
        // map to the same stored slot.
        if (col - row <= halfBandwidth_ && row - col <= halfBandwidth_)
        {
          int idx = DataIndex(row, col);

          return dataVector_[idx];
        }
        else
        {
          // Elements outside the band have no storage and always read as zero.
          return 0.0;
        }
      }

      set
      {
        if (row >= order_ || col >= order_)
        {
          string msg = String.Format("({0},{1}) is out of bounds.", row, col);

          throw new IndexOutOfRangeException(msg);
        }

        // Writing (r, c) also changes (c, r), because both resolve to one slot.
        if (col - row <= halfBandwidth_ && row - col <= halfBandwidth_)
        {
          int idx = DataIndex(row, col);
          dataVector_[idx] = value;
        }
        else
        {
          // Assigning zero outside the band is accepted silently, since it already matches the
          // implied value. Any other value cannot be stored and is refused.
          if (value != 0.0)
          {
            string msg = String.Format("({0},{1}) is outside the bandwidth of the matrix.", row, col);
            throw new NonModifiableElementException(msg);
          }
        }
      }
    }

    /// <summary>
    /// Allocates new memory for the object, copies this symmetric banded matrix into it, and returns
    /// a reference to it.
    /// </summary>
    /// <returns>A reference to a copy of the object.</returns>
    public object Clone()
    {
      // The data vector is cloned, so the copy does not share storage with this matrix, unlike
      // ShallowCopy.
      return new DoubleSymBandMatrix((DoubleVector)dataVector_.Clone(), order_, halfBandwidth_);
    }

    /// <summary>
    /// Returns a new symmetric band matrix copied shallowly from this one.
    /// </summary>
    /// <returns>A new symmetric band matrix.</returns>
    /// <remarks>
    /// Our internal data vector is copied "shallowly" meaning that the new matrix references
    /// this one's data vector and doesn't get its own copy.
    /// </remarks>
    public DoubleSymBandMatrix ShallowCopy()
    {
      // The new matrix shares dataVector_, so element writes on either matrix show in both. A
      // later Resize or DeepenThisCopy on one of them detaches it.
      return new DoubleSymBandMatrix(dataVector_, order_, halfBandwidth_);
    }

    /// <summary>
    /// Applies "deep copy" semantics to our data vector.
    /// </summary>
    /// <remarks>
    /// Useful method for copy-on-write semantics in outer classes that contain symmetric band matrices.
    /// </remarks>
    public void DeepenThisCopy()
    {
      // This replaces the reference with a clone. Views previously taken through Diagonal,
      // DataVector or LeadingSubmatrix keep pointing at the old storage.
      dataVector_ = (DoubleVector)dataVector_.Clone();
    }

    /// <summary>
    /// Returns a new symmetric band matrix representing a leading submatrix of this one.
    /// </summary>
    /// <param name="k">The row and column number (same since in square) of the last row in
    /// leading submatrix.</param>
    /// <returns>A <see cref="DoubleSymBandMatrix" />. </returns>
    /// <remarks>
    /// The leading submatrix slices off the trailing rows and columns.
    /// The submatrix inherits the same <see cref="HalfBandwidth" />.  The submatrix
    /// is not a copy of the original, but a different view into the same data.
    /// </remarks>
    public DoubleSymBandMatrix LeadingSubmatrix(int k)
    {
      // Column c occupies slots c*(h+1) to (c+1)*(h+1) - 1. The first k columns are therefore a
      // contiguous prefix, and the first k rows and columns form a valid band matrix over that
      // prefix. For example, h = 1 and k = 4 give the prefix of 8 elements.
      DoubleVector v = dataVector_[new Slice(0, k * (halfBandwidth_ + 1))];
      // The constructor enforces k >= 2 * halfBandwidth_ + 1. The result is a view, so writes go
      // to this matrix's storage.
      return new DoubleSymBandMatrix(v, k, halfBandwidth_);
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents the current symmetric band matrix.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents the current symmetric band matrix.
    /// </returns>
    public override string ToString()
    {
      return FormatMatrix(false, null);
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents the current symmetric band matrix
    /// using the specified format.
    /// </summary>
    /// <param name="formatString">A valid numeric format string.</param>
    /// <returns>
    /// A <see cref="System.String" /> that represents the current symmetric band matrix
    /// using the specified format.
    /// </returns>
    public string ToString(string formatString)
    {
      return FormatMatrix(true, formatString);
    }

    /// <summary>
    /// Returns whether this object is equal to the given object.
    /// </summary>
    /// <param name="o">The given object.</param>
    public override bool Equals(object o)
    {
      // An exact type match is required, so a derived type never equals a base instance.
      if (o == null || o.GetType() != GetType())
      {
        return false;
      }

      DoubleSymBandMatrix m = (DoubleSymBandMatrix)o;

      // Matrices with different half bandwidths are unequal even if the extra diagonals hold only
      // zeros.
      if (m.order_ != order_ || m.halfBandwidth_ != halfBandwidth_)
      {
        return false;
      }

      for (int i = 0; i <= halfBandwidth_; ++i)
      {
        if (Diagonal(i) != m.Diagonal(i))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns the hash code for this object.  Overrides the default
    /// implementation. Uses the hash codes of the internal diagonal vector.
    /// </summary>
    /// <returns>The hash code for this object.</returns>
    public override int GetHashCode()
    {
      int hashCode = 0;

      for (int i = 0; i <= halfBandwidth_; ++i)
      {
        // XOR over the diagonals agrees with Equals, since equal matrices have equal order, equal
        // half bandwidth and equal diagonals.
        hashCode ^= Diagonal(i).GetHashCode();
      }

      hashCode ^= order_;
      hashCode ^= halfBandwidth_;

      return hashCode;
    }

    /// <summary>
    /// Returns a <see cref="DoubleVector" /> representing the <paramref name="k" /> diagonal
    /// of the symmetric band matrix.
    /// </summary>
    /// <param name="k">
    /// The sub or superdiagonal number. Use +/- <paramref name="k" />
    /// to index the subdiagonal.
    /// </param>
    /// <returns>A <see cref="DoubleVector" /> representing the requested diagonal.</returns>
    /// <exception cref="IndexOutOfRangeException">Thrown when diagonal is out of range.</exception>
    public DoubleVector Diagonal(int k)
    {
      // A negative k names the mirrored subdiagonal, which is the same stored data in a symmetric
      // matrix.
      k = k >= 0 ? k : -k;

      if (k > order_ - 1)
      {
        string msg = String.Format("Diagonal {0} exceeds the number of columns {1}", k, order_);
        throw new IndexOutOfRangeException(msg);
      }

      // The returned vector is freshly allocated, not a view, so writes to it never reach this
      // matrix. Its length is order_ - k.
      if (k > halfBandwidth_)
      {
        // Outside the bandwidth.  Return empty vector.
        return new DoubleVector(order_ - k);
      }

      // This is a view into dataVector_, so assigning its elements updates the matrix.
      return dataVector_[DiagonalSlice(k)];
    }

    /// <summary>
    /// Returns a <see cref="DoubleVector" /> representing the main diagonal of the 
    /// symmetric band matrix.
    /// </summary>
    public DoubleVector Diagonal()
    {
      return Diagonal(0);
    }

    /// <summary>
    /// Returns the symmetric band matrix as a serialized object.
    /// </summary>
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      // The key names here must stay in step with the serialization constructor.
      si.AddValue(halfBandwidthName, halfBandwidth_, halfBandwidth_.GetType());
      si.AddValue(orderName, order_, order_.GetType());
      si.AddValue(dataVectorName, dataVector_, dataVector_.GetType());
    }

    /// <summary>
    /// Resizes a symmetric band matrix while preserving the existing elements.
    /// </summary>
    /// <param name="order">The new order of the symmetric band matrix.</param>
    /// <remarks>
    /// For each diagonal, if the order is larger than the old order, then the new elements on
    /// the diagonal are set to 0.  If the order is smaller than the old order, the smaller
    /// number of elements are copied to the new matrix.  The new order must not be smaller
    /// than the existing <see cref="Bandwidth" />.
    /// </remarks>
    public void Resize(int order)
    {
      // The constructor throws when order < Bandwidth. That happens before any field is changed,
      // so a failed resize leaves this matrix intact.
      DoubleSymBandMatrix resized = new DoubleSymBandMatrix(order, halfBandwidth_);

      DoubleVector newDiag, oldDiag;
      // This single slice is reset on each pass, and each pass copies only the shorter of the two
      // diagonal lengths. For example, shrinking order 6 to 5 copies 5, 4 and 3 elements of
      // diagonals 0, 1 and 2 when h = 2.
      Slice rs = new Slice(0, 1);
      Slice os = Slice.All;
      for (int i = 0; i <= halfBandwidth_; ++i)
      {
        newDiag = resized.Diagonal(i);
        oldDiag = Diagonal(i);
        if (newDiag.Length <= oldDiag.Length)
        {
          // When shrinking, the leading part of the old diagonal fills the whole new one.
          rs.Set(0, newDiag.Length, 1);
          newDiag[os] = oldDiag[rs];
        }
        else
        {
          // When growing, the old diagonal fills the leading part of the new one, and the tail
          // stays zero.
          rs.Set(0, oldDiag.Length, 1);
          newDiag[rs] = oldDiag[os];
        }
      }

      // Storage is replaced, so views and shallow copies taken earlier no longer track this
      // matrix.
      dataVector_ = resized.dataVector_;
      order_ = order;
    }

    /// <summary>
    /// Resizes a symmetric band matrix while preserving the existing elements.
    /// </summary>
    /// <param name="order">The new order of the symmetric band matrix.</param>
    /// <param name="halfBandwidth">The new half bandwidth of the symmetric band matrix.</param>
    /// <remarks>
    /// For each diagonal, if the order and/or half bandwidth is larger than the old order or bandwidth, then
    /// the new elements on the larger diagonals are set to 0.  If the sizes are smaller
    /// than the relevant old size, the smaller number of elements are copied to the new matrix.  If the
    /// new half bandwidth is smaller than the old half bandwidth, the diagonals are simply truncated.
    /// </remarks>
    public void Resize(int order, int halfBandwidth)
    {
      DoubleSymBandMatrix resized = new DoubleSymBandMatrix(order, halfBandwidth);

      // Only diagonals present in both the old and new shapes are copied. New diagonals stay zero,
      // and dropped ones are discarded.
      int minBandwidth = halfBandwidth < halfBandwidth_ ? halfBandwidth : halfBandwidth_;

      DoubleVector newDiag, oldDiag;
      Slice rs = new Slice(0, 1);
      Slice os = Slice.All;
      for (int i = 0; i <= minBandwidth; ++i)
      {
        newDiag = resized.Diagonal(i);
        oldDiag = Diagonal(i);
        if (newDiag.Length <= oldDiag.Length)
        {
          rs.Set(0, newDiag.Length, 1);
          newDiag[os] = oldDiag[rs];
        }
        else
        {
          rs.Set(0, oldDiag.Length, 1);
          newDiag[rs] = oldDiag[os];
        }
      }

      dataVector_ = resized.dataVector_;
      order_ = order;
      halfBandwidth_ = halfBandwidth;
    }


    #endregion

    #region Private Methods, data

    // private functions

    /// <summary>
    /// Returns a string holding the half bandwidth, the dimensions and all the
    /// elements of the matrix, row by row.
    /// </summary>
    /// <param name="useFormatString">Whether to format the elements with <paramref name="formatString" />.</param>
    /// <param name="formatString">A valid numeric format string.</param>
    private string FormatMatrix(bool useFormatString, string formatString)
    {
      double zero = 0.0;
      StringBuilder sb = new StringBuilder();
      // The header reads as the half bandwidth followed by the dimensions. For example, h = 1 and
      // order 3 give "1 3x3 [ ".
      string header = String.Format("{0} {1}x{1} [ ", halfBandwidth_, order_, order_);
      sb.Append(header);

      for (int r = 0; r < order_; ++r)
      {
        for (int c = 0; c < order_; ++c)
        {
          // Out-of-band positions have no storage, so a zero is printed in their place.
          if (c - r > halfBandwidth_ || r - c > halfBandwidth_)
          {
            if (useFormatString)
            {
              sb.Append(zero.ToString(formatString));
            }
            else
            {
              sb.Append(zero);
            }
          }
          else
          {
            if (useFormatString)
            {
              sb.Append(dataVector_[DataIndex(r, c)].ToString(formatString));
            }
            else
            {
              sb.Append(dataVector_[DataIndex(r, c)]);
            }
          }

          sb.Append(' ');

          // This adds an extra space between rows, except after the last row.
          if (c == order_ - 1 && r < order_ - 1)
          {
            sb.Append(' ');
          }
        }
      }

      sb.Append(']');
      return sb.ToString();
    }

    /// <summary>
    /// Returns the index into the data vector for the given row and column.
    /// Call only after checking for the row and column being in the bandwidth.
    /// </summary>
    private int DataIndex(int r, int c)
    {
      // We need to check for whether r or c is smaller in order to get
      // the proper order.

      // Use this for super diagonals
      if (c >= r) return r + halfBandwidth_ + c * halfBandwidth_;

      // Use this for subdiagonals
      return c + halfBandwidth_ + r * halfBandwidth_;
    }

    /// <summary>
    /// Returns whether the given size fits the size of this DoubleSymBandMatrix.
    /// The size must be a square matrix of the given order.
    /// </summary>
    private bool CheckSize(int r, int c)
    {
      return order_ == r && order_ == c;
    }

    /// <summary>
    /// Returns a <see cref="Slice" /> representing the <paramref name="k" />-th diagonal
    /// of the underlying data vector.
    /// </summary>
    /// <param name="k">
    /// The sub or superdiagonal number.
    /// To index the subdiagonal, use with a negative value for <paramref name="k" />.
    /// </param>
    private Slice DiagonalSlice(int k)
    {
      // All the absolute value operations allow us to index the subdiagonals with
      // negative numbers
      k = k >= 0 ? k : -k;

      if (k > halfBandwidth_)
      {
        string msg = String.Format("Diagonal {0} exceeds the upper bandwidth {1}", k, halfBandwidth_);
        throw new IndexOutOfRangeException(msg);
      }

      // Diagonal k starts at (0, k), has order_ - k elements, and advances one column (h + 1
      // slots) per element. For example, h = 2, order 5 and k = 1 give slots 4, 7, 10 and 13.
      return new Slice(DataIndex(0, k), order_ - k, halfBandwidth_ + 1);
    }
    #endregion

    #region DoubleSymBandMatrix Operators

    /// <summary>
    /// Returns the transpose of this symmetric band matrix.
    /// </summary>
    /// <returns>The transpose of this symmetric band matrix.</returns>
    /// <remarks>
    /// The band matrix returned is simply this band matrix.
    /// </remarks>
    public DoubleSymBandMatrix
    Transpose()
    {
      // Symmetry makes the transpose equal to the matrix itself, so this returns the same
      // instance, not a copy.
      return this;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Returns the unary negation of the given symmetric band matrix.
    /// </summary>
    public static DoubleSymBandMatrix
    Negate(DoubleSymBandMatrix A)
    {
      return - A;
    }
		
    /// <summary>
    /// Returns the sum of two conforming symmetric band matrices.
    /// </summary>
    public static DoubleSymBandMatrix
    Add(DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      return A + B;
    }

    /// <summary>
    /// Returns the sum of a <see cref="double" /> and <see cref="DoubleSymBandMatrix" />.
    /// </summary>
    public static DoubleSymBandMatrix
    Add(double a, DoubleSymBandMatrix A)
    {
      return a + A;
    }

    /// <summary>
    /// Returns the sum of a <see cref="DoubleSymBandMatrix" /> and a <see cref="double" />.
    /// </summary>
    public static DoubleSymBandMatrix
    Add(DoubleSymBandMatrix A, double a)
    {
      return A + a;
    }

    /// <summary>
    /// Returns the difference between two conforming symmetric band matrices.
    /// </summary>
    public static DoubleSymBandMatrix
    Subtract(DoubleSymBandMatrix A, DoubleSymBandMatrix
      B)
    {
      return A - B;
    }

    /// <summary>
    /// Returns the difference between a <see cref="double" /> and a <see cref="DoubleSymBandMatrix" />.
    /// </summary>
    public static DoubleSymBandMatrix
    Subtract(double a, DoubleSymBandMatrix A)
    {
      return a - A;
    }

    /// <summary>
    /// Returns the difference between a <see cref="DoubleSymBandMatrix" /> and a <see cref="double" />.
    /// </summary>
    public static DoubleSymBandMatrix
    Subtract(DoubleSymBandMatrix A, double a)
    {
      return A - a;
    }

    /// <summary>
    /// Returns the product of two conforming symmetric band matrices.
    /// </summary>
    public static DoubleSymBandMatrix
    Multiply(DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      return A*B;
    }

    /// <summary>
    /// Returns the product of a <see cref="double" /> and a <see cref="DoubleSymBandMatrix" />.
    /// </summary>
    public static DoubleSymBandMatrix
    Multiply(double a, DoubleSymBandMatrix A)
    {
      return a*A;
    }

    /// <summary>
    /// Returns the product of a <see cref="DoubleSymBandMatrix" /> and a <see cref="double" />.
    /// </summary>
    public static DoubleSymBandMatrix
    Multiply(DoubleSymBandMatrix A, double a)
    {
      return A*a;
    }

    /// <summary>
    /// Returns the quotient of two conforming symmetric band matrices.
    /// </summary>
    public static DoubleSymBandMatrix
    Divide(DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      return A/B;
    }

    /// <summary>
    /// Returns the quotient of a <see cref="double" /> and a <see cref="DoubleSymBandMatrix" />.
    /// </summary>
    public static DoubleSymBandMatrix
    Divide(double a, DoubleSymBandMatrix A)
    {
      return a/A;
    }

    /// <summary>
    /// Returns the quotient of a <see cref="DoubleSymBandMatrix" /> and a <see cref="double" />.
    /// </summary>
    public static DoubleSymBandMatrix
    Divide(DoubleSymBandMatrix A, double a)
    {
      return A/a;
    }
    #endregion

    #region Operators

    /// <summary>
    /// Returns a new view of this symmetric band matrix.
    /// </summary>
    /// <param name="A">The symmetric band matrix to view.</param>
    /// <returns>A <see cref="DoubleSymBandMatrix" />.</returns>
    /// <seealso cref="FloatSymBandMatrix" />
    public static implicit operator
    DoubleSymBandMatrix(FloatSymBandMatrix A)
    {
      // The new matrix is built over whatever vector the cast returns, with the same order and
      // half bandwidth.
      return new DoubleSymBandMatrix((DoubleVector)A.DataVector, A.Order, A.HalfBandwidth);
    }

    /// <summary>
    /// Returns the specified symmetric band matrix.
    /// </summary>
    /// <param name="A">The <see cref="DoubleSymBandMatrix" /> to reference for the call.</param>
    public static DoubleSymBandMatrix
    operator + (DoubleSymBandMatrix A)
    {
      return A;
    }

    /// <summary>
    /// Returns the unary negation of a symmetric band matrix.
    /// </summary>
    /// <param name="A">The given symmetric band matrix.</param>
    /// <returns>The negation of <paramref name="A" />.</returns>
    public static DoubleSymBandMatrix
    operator - (DoubleSymBandMatrix A)
    {
      DoubleSymBandMatrix neg = new DoubleSymBandMatrix(A.order_, A.halfBandwidth_);

      for (int r = 0; r < A.order_; ++r)
      {
        for (int c = 0; c < A.order_; ++c)
        {
          // Only in-band positions are written. Both (r, c) and (c, r) hit the same slot, so each
          // stored value is negated from A rather than from neg, and the double visit is harmless.
          if (c - r > A.halfBandwidth_ || r - c > A.halfBandwidth_)
          {
            // conceptually we populate with 0, but the DoubleSymBandMatrix
            // is zero-initialized so there is nothing to do.
            continue;
          }
          neg[r, c] = - A[r, c];
        }
      }

      return neg;
    }


    /// <summary>
    /// Returns if two symmetric band matrices are equal.
    /// </summary>
    /// <param name="A">A DoubleSymBandMatrix</param>
    /// <param name="B">A DoubleSymBandMatrix to test against <paramref name="A" />.</param>
    public static bool operator == (DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      // The casts to object avoid recursing into this operator. Two nulls compare equal, and null
      // never equals a non-null matrix.
      if ((object)A == null)
      {
        return ((object)B == null);
      }
      return A.Equals(B);
    }

    /// <summary>
    /// Returns if two symmetric band matrices are not equal.
    /// </summary>
    /// <param name="A">A DoubleSymBandMatrix</param>
    /// <param name="B">A DoubleSymBandMatrix to test against <paramref name="A" />.</param>
    /// <returns></returns>
    public static bool operator != (DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      return !(A == B);
    }

    /// <summary>
    /// Returns the sum of two conforming symmetric band matrices.
    /// </summary>
    /// <exception cref="MismatchedSizeException">Thrown if the symmetric band
    /// matrices do not conform.</exception>
    public static DoubleSymBandMatrix
    operator + (DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      if (A.order_ != B.order_)
      {
        throw new MismatchedSizeException(
          "Adding symmetric banded matrices", A.order_, A.order_, B.order_, B.order_);
      }

      // The result takes the larger half bandwidth of the two matrices (held in
      // "wider" here).  Diagonals beyond the smaller half bandwidth ("narrower") are
      // copied from the matrix with the larger half bandwidth.

      DoubleSymBandMatrix wider, narrower;

      // Here "wider" ends up holding the matrix with the larger or equal half bandwidth, and
      // "narrower" the other one.
      if (A.halfBandwidth_ >= B.halfBandwidth_)
      {
        wider = A; narrower = B;
      }
      else
      {
        wider = B; narrower = A;
      }

      DoubleSymBandMatrix sum = new DoubleSymBandMatrix(A.order_, wider.halfBandwidth_);

      int i;
      Slice os = Slice.All;

      for (i = 0; i <= sum.halfBandwidth_; ++i)
      {
        // Diagonals present in both operands are summed. Beyond the smaller half bandwidth, the
        // other matrix is implicitly zero, so those diagonals are copied unchanged.
        if (i <= narrower.halfBandwidth_)
        {
          DoubleVector.Add(A.Diagonal(i), B.Diagonal(i), sum.Diagonal(i));
        }
        else
        {
          // fill result with all entries of remaining band
          sum.Diagonal(i)[os] = wider.Diagonal(i);
        }
      }

      return sum;
    }
		
    /// <summary>
    /// Returns the sum of a <see cref="double" /> and a <see cref="DoubleSymBandMatrix" />.
    /// </summary>
    public static DoubleSymBandMatrix
    operator + (double a, DoubleSymBandMatrix A)
    {
      DoubleSymBandMatrix sum = new DoubleSymBandMatrix(A.order_, A.halfBandwidth_);

      // Only the stored diagonals receive the scalar. Elements outside the band still read as zero
      // in the result.
      for (int d = 0; d <= sum.halfBandwidth_; ++d)
      {
        DoubleVector.Add(a, A.Diagonal(d), sum.Diagonal(d));
      }

      return sum;
    }

    /// <summary>
    /// Returns the sum of a <see cref="DoubleSymBandMatrix" /> and a <see cref="double" />.
    /// </summary>
    public static DoubleSymBandMatrix
    operator + (DoubleSymBandMatrix A, double a)
    {
      return a + A;
    }

    /// <summary>
    /// Returns the difference between two conforming symmetric band matrices.
    /// </summary>
    /// <exception cref="MismatchedSizeException">Thrown if the symmetric band
    /// matrices do not conform.</exception>
    public static DoubleSymBandMatrix
    operator - (DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      if (A.order_ != B.order_)
      {
        throw new MismatchedSizeException(
          "Subtracting symmetric banded matrices", A.order_, A.order_, B.order_, B.order_);
      }

      // The result takes the larger half bandwidth of the two matrices (held in
      // "wider" here).  Diagonals beyond the smaller half bandwidth ("narrower") are
      // taken from the matrix with the larger half bandwidth.

      DoubleSymBandMatrix wider, narrower;
      bool narrowerIsA;

      if (A.halfBandwidth_ >= B.halfBandwidth_)
      {
        // The flag records which operand is the narrower one. This matters because subtraction is
        // not symmetric.
        wider = A; narrower = B; narrowerIsA = false;
      }
      else
      {
        wider = B; narrower = A; narrowerIsA = true;
      }

      DoubleSymBandMatrix diff = new DoubleSymBandMatrix(A.order_, wider.halfBandwidth_);

      int i;

      Slice os = Slice.All;

      for (i = 0; i <= diff.halfBandwidth_; ++i)
      {
        if (i <= narrower.halfBandwidth_)
        {
          DoubleVector.Subtract(A.Diagonal(i), B.Diagonal(i), diff.Diagonal(i));
        }
        else
        {
          // fill result with all entries of remaining band.
          // If those entries come from B, they are negated.
          DoubleVector widerDiag = wider.Diagonal(i);
          DoubleVector diffDiag = diff.Diagonal(i);
          // When A is the narrower matrix, the extra diagonals come from B, so the result is 0 - B
          // and they must be negated. When they come from A, they are copied as they are.
          if (narrowerIsA == true)
          {
            for (int j = 0; j < widerDiag.Length; ++j)
            {
              diffDiag[j] = - widerDiag[j];
            }
          }
          else
          {
            diffDiag[os] = widerDiag;
          }
        }
      }

      return diff;
    }
		
    /// <summary>
    /// Returns the difference between a <see cref="double" /> and a <see cref="DoubleSymBandMatrix" />.
    /// </summary>
    public static DoubleSymBandMatrix
    operator - (double a, DoubleSymBandMatrix A)
    {
      DoubleSymBandMatrix diff = new DoubleSymBandMatrix(A.order_, A.halfBandwidth_);

      for (int d = 0; d <= diff.halfBandwidth_; ++d)
      {
        // As with scalar addition, only stored diagonals are affected, and out-of-band elements of
        // a - A stay zero.
        DoubleVector.Subtract(a, A.Diagonal(d), diff.Diagonal(d));
      }

      return diff;
    }

    /// <summary>
    /// Returns the difference between a <see cref="DoubleSymBandMatrix" /> and a <see cref="double" />.
    /// </summary>
    public static DoubleSymBandMatrix
    operator - (DoubleSymBandMatrix A, double a)
    {
      DoubleSymBandMatrix diff = new DoubleSymBandMatrix(A.order_, A.halfBandwidth_);

      for (int d = 0; d <= diff.halfBandwidth_; ++d)
      {
        DoubleVector.Subtract(A.Diagonal(d), a, diff.Diagonal(d));
      }

      return diff;
    }

    /// <summary>
    /// Returns the product of two conforming symmetric band matrices.
    /// </summary>
    /// <exception cref="MismatchedSizeException">Thrown if the band
    /// matrices do not conform.</exception>
    public static DoubleSymBandMatrix
    operator * (DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      if (A.order_ != B.order_)
      {
        throw new MismatchedSizeException(
          "Multiplying banded matrices", A.order_, A.order_, B.order_, B.order_);
      }

      // Multiplying restricts the result to the narrower of the two matrices.

      int hBW = (A.halfBandwidth_ < B.halfBandwidth_ ? A.halfBandwidth_ : B.halfBandwidth_);

      DoubleSymBandMatrix xprod = new DoubleSymBandMatrix(A.order_, hBW);

      for (int d = 0; d <= xprod.halfBandwidth_; ++d)
      {
        DoubleVector.Multiply(A.Diagonal(d), B.Diagonal(d), xprod.Diagonal(d));
      }

      return xprod;
    }
		
    /// <summary>
    /// Returns the product of a <see cref="double" /> and a <see cref="DoubleSymBandMatrix" />.
    /// </summary>
    public static DoubleSymBandMatrix
    operator * (double a, DoubleSymBandMatrix A)
    {
      DoubleSymBandMatrix xprod = new DoubleSymBandMatrix(A.order_, A.halfBandwidth_);

      for (int d = 0; d <= xprod.halfBandwidth_; ++d)
      {
        DoubleVector.Multiply(a, A.Diagonal(d), xprod.Diagonal(d));
      }

      return xprod;
    }

    /// <summary>
    /// Returns the product of a <see cref="DoubleSymBandMatrix" /> and a <see cref="double" />.
    /// </summary>
    public static DoubleSymBandMatrix
    operator * (DoubleSymBandMatrix A, double a)
    {
      return a*A;
    }

    /// <summary>
    /// Returns the quotient of two conforming symmetric band matrices.
    /// </summary>
    /// <exception cref="MismatchedSizeException">Thrown if the symmetric band
    /// matrices do not conform.</exception>
    public static DoubleSymBandMatrix
    operator / (DoubleSymBandMatrix A, DoubleSymBandMatrix B)
    {
      if (A.order_ != B.order_)
      {
        throw new MismatchedSizeException(
          "Dividing banded matrices", A.order_, A.order_, B.order_, B.order_);
      }

      // This division is element-wise. A diagonal of A beyond B's band would divide by B's implied
      // zeros, so A's band must lie within B's.
      if (A.halfBandwidth_ > B.halfBandwidth_)
      {
        throw new MismatchedSizeException(
          "Dividing banded matrices, incompatible bandwidths");
      }

      DoubleSymBandMatrix quotient =
        new DoubleSymBandMatrix(A.order_, A.halfBandwidth_);

      // Only A's diagonals are divided. B's extra diagonals contribute nothing, because A is zero
      // there.
      for (int d = 0; d <= quotient.halfBandwidth_; ++d)
      {
        DoubleVector.Divide(A.Diagonal(d), B.Diagonal(d), quotient.Diagonal(d));
      }

      return quotient;
    }
		
    /// <summary>
    /// Returns the quotient of a <see cref="double" /> and a <see cref="DoubleSymBandMatrix" />.
    /// </summary>
    public static DoubleSymBandMatrix
    operator / (double a, DoubleSymBandMatrix A)
    {
      DoubleSymBandMatrix quotient =
        new DoubleSymBandMatrix(A.order_, A.halfBandwidth_);

      for (int d = 0; d <= quotient.halfBandwidth_; ++d)
      {
        // Only the stored diagonals are divided into a, and out-of-band elements of the result
        // stay zero.
        DoubleVector.Divide(a, A.Diagonal(d), quotient.Diagonal(d));
      }

      return quotient;
    }

    /// <summary>
    /// Returns the quotient of a <see cref="DoubleSymBandMatrix" /> and a <see cref="double" />.
    /// </summary>
    public static DoubleSymBandMatrix
    operator / (DoubleSymBandMatrix A, double a)
    {
      DoubleSymBandMatrix quotient =
        new DoubleSymBandMatrix(A.order_, A.halfBandwidth_);

      for (int d = 0; d <= quotient.halfBandwidth_; ++d)
      {
        DoubleVector.Divide(A.Diagonal(d), a, quotient.Diagonal(d));
      }

      return quotient;
    }
    #endregion

    /// <summary> Key for the half bandwidth in serialization </summary>
    private const string halfBandwidthName = "HalfBandwidth";

    /// <summary> Key for the order in serialization </summary>
    private const string orderName = "Order";

    /// <summary> Key for the data vector in serialization </summary>
    private const string dataVectorName = "DataVector";

    #region Private fields
    /// <summary> The upper half bandwidth of our symmetric banded matrix. </summary>
    private int halfBandwidth_;

    /// <summary> The order of our symmetric banded matrix. </summary>
    private int order_;

    /// <summary>
    /// The vector that holds the stored diagonals of this matrix.
    /// </summary>
    private DoubleVector dataVector_;
    #endregion

	}

  #endregion

}
