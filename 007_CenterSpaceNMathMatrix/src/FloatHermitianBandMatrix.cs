using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Hermitian band matrix of single precision complex numbers.
  /// </summary>
  /// <remarks>
  /// This matrix is especially useful when solving eigenvalue problems where a 
  /// band matrix is used as input and the result is a band matrix.
  /// The most efficient way to access the elements of the symmetric band matrix is
  /// to extract the diagonals.  This is because the diagonals are stored in
  /// the data vector.  You may also use indexed methods or operators but
  /// they require extra calculations that may not be required with the diagonal method.
  /// Section 3.3 in LAPACK Users' Guide has a description of the storage scheme for
  /// symmetric band matrices.
  /// </remarks>
  [Serializable]
  public class FloatHermitianBandMatrix : ICloneable, ISerializable
  {
    #region Public Constructors

    /// <summary>
    /// Constructs a symmetric band matrix with the specified order and number of diagonals.
    /// </summary>
    /// <param name="order">Number of rows and number of columns</param>
    /// <param name="halfBandwidth">Number of diagonals above the central diagonal.
    ///   Total number of diagonals in the matrix will be 2 * <code>halfBandwidth</code> + 1.</param>
    public FloatHermitianBandMatrix(int order, int halfBandwidth)
    {
      // Construction requires order >= 2 * halfBandwidth + 1. Example: halfBandwidth 2 needs order
      // 5 or more, so a 4x4 matrix cannot hold two superdiagonals.
      if (order < 2 * halfBandwidth + 1)
      {
        string msg = String.Format("FloatHermitianBandMatrix constructor: number of rows, {0}, is less than the bandwidth, {1}.",
                                   order, 2 * halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }
      halfBandwidth_ = halfBandwidth;
      order_ = order;
      // The band storage is halfBandwidth_ + 1 entries per column over order_ columns. Example:
      // order 5, halfBandwidth 2 gives 15 entries, some of which belong to no element.
      dataVector_ = new FloatComplexVector(order_ * (halfBandwidth_ + 1));

    }

    /// <summary>
    /// Constructs a symmetric band matrix with the specified order and number of diagonals,
    /// and initialized with the diagonal of the matrix into the vector.
    /// </summary>
    /// <param name="data">FloatComplexVector of diagonals in the matrix.</param>
    /// <param name="order">Order of the matrix, same number of rows and columns.</param>
    /// <param name="halfBandwidth">Half the bandwidth, or the number of diagonals above the central diagonal.</param>
    public FloatHermitianBandMatrix(FloatComplexVector data, int order, int halfBandwidth)
    {
      if (order < 2 * halfBandwidth + 1)
      {
        string msg = String.Format("FloatHermitianBandMatrix constructor: number of rows, {0}, is less than the bandwidth, {1}.",
                                   order, 2 * halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }
      // A longer vector is accepted, and only its leading order * (halfBandwidth + 1) entries are
      // addressed.
      if (data.Length < order * (halfBandwidth + 1))
        throw new InvalidArgumentException("FloatHermitianBandMatrix constructor: data vector has too few elements.");

      halfBandwidth_ = halfBandwidth;
      order_ = order;
      // The matrix shares the caller's vector, so later writes through either one are seen by
      // both.
      dataVector_ = data;  // this does not make a copy

    }

    /// <summary>
    /// Constructs a Hermitian band matrix from a Hermitian matrix and the half-bandwidth of a 
    /// band matrix.   The columns of the Hermitian matrix are shortened to the  bandwidth.
    /// </summary>
    /// <param name="A">Hermitian matrix</param>
    /// <param name="halfBandwidth">Half bandwidth, i.e. number of super-diagonals in the band</param>
    public FloatHermitianBandMatrix(FloatComplexMatrix A, int halfBandwidth)
    {
      if (A.Rows != A.Cols)
        throw new MatrixNotSquareException("FloatHermitianBandMatrix constructor: input matrix is not square.", A.Rows, A.Cols);
      if (A.Rows < 2 * halfBandwidth + 1)
      {
        string msg = String.Format("FloatHermitianBandMatrix constructor: number of rows, {0}, is less than the bandwidth, {1}.",
                                   A.Rows, 2 * halfBandwidth + 1);
        throw new InvalidArgumentException(msg);
      }

      order_ = A.Rows;   // Only the upper diagonals are stored
      halfBandwidth_ = halfBandwidth;
      dataVector_ = new FloatComplexVector((halfBandwidth_ + 1) * order_);

      // Set the elements
      for (int i = 0; i <= halfBandwidth_; i++)
      {
        // Only diagonals 0 to halfBandwidth of A are read. A's lower triangle and everything
        // beyond the band are dropped, so A's upper part decides the stored values.
        Slice slice = DiagonalSlice(i);
        dataVector_[slice] = A.Diagonal(i);
      }
    }

    /// <summary>
    /// Constructs a Hermitian band matrix from a Hermitian tridiagonal matrix.  The order 
    /// of the band matrix is the same as the tridiagonal but the half-bandwidth is 1.
    /// </summary>
    /// <param name="A">Hermitian tridiagonal matrix</param>
    public FloatHermitianBandMatrix(FloatComplexTriDiagMatrix A)
    {
      if (A.Rows != A.Cols)
        throw new MatrixNotSquareException("FloatHermitianBandMatrix constructor: input matrix is not square.", A.Rows, A.Cols);

      order_ = A.Rows;
      halfBandwidth_ = 1;
      dataVector_ = new FloatComplexVector((halfBandwidth_ + 1) * order_);
      // No bandwidth check is made here, so a tridiagonal order below 3 makes the base
      // constructor-size rule irrelevant. Only the main and first super diagonals are copied, and
      // the subdiagonal of A is ignored.
      dataVector_[DiagonalSlice(0)] = A.Diagonal(0);
      dataVector_[DiagonalSlice(1)] = A.Diagonal(1);
    }

    /// <summary>
    /// Constructs a Hermitian band matrix from a band matrix.  The half-bandwidth will be 
    /// equal to the number of upper bands in the band matrix.  The upper bands are
    /// copied into the new matrix.
    /// </summary>
    /// <param name="A">Band matrix, must be square</param>
    public FloatHermitianBandMatrix(FloatComplexBandMatrix A)
    {
      if (A.Rows != A.Cols)
        throw new MatrixNotSquareException("FloatHermitianBandMatrix constructor: input matrix is not square.", A.Rows, A.Cols);

      order_ = A.Rows;
      // The lower bands of A are discarded. The result equals A only when A's lower part is the
      // conjugate transpose of its upper part.
      halfBandwidth_ = A.UpperBandwidth;
      dataVector_ = new FloatComplexVector((halfBandwidth_ + 1) * order_);

      for (int i = 0; i <= halfBandwidth_; i++)
      {
        Slice slice = DiagonalSlice(i);
        dataVector_[slice] = A.Diagonal(i);
      }
    }

    /// <summary>
    /// Constructs from serialized data.
    /// </summary>
    /// <param name="si">Serialization info.</param>
    /// <param name="ctx">Streaming context.</param>
    public FloatHermitianBandMatrix(SerializationInfo si, StreamingContext ctx)
    {
      // The field order here must not matter, but the names must match the constants written by
      // GetObjectData.
      halfBandwidth_ = (int)si.GetValue(HalfBandwidthName, typeof(int));
      order_ = (int)si.GetValue(OrderName, typeof(int));
      dataVector_ = (FloatComplexVector)si.GetValue(DataVectorName, typeof(FloatComplexVector));
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Gets number of rows.
    /// </summary>
    public int Rows
    {
      get { return order_; }
    }

    /// <summary>
    /// Gets number of columns.
    /// </summary>
    public int Cols
    {
      get { return order_; }
    }

    /// <summary>
    /// Gets the order of the matrix, i.e. the number of rows and columns.
    /// </summary>
    public int Order
    {
      get { return order_; }
    }

    /// <summary>
    /// Gets the total number of diagonals above the principal diagonal.
    /// </summary>
    public int HalfBandwidth
    {
      get { return halfBandwidth_; }
    }

    /// <summary>
    /// Gets the total bandwidth of the matrix.
    /// </summary>
    public int Bandwidth
    {
      get { return 2 * halfBandwidth_ + 1; }
    }


    /// <summary>
    /// Gets the data vector containing the bands of the matrix.
    /// </summary>
    /// Bands are stored in a column-oriented manner where the elements of the diagonals are
    /// in the columns.
    public FloatComplexVector DataVector
    {
      get { return dataVector_; }
    }

    #endregion Public Properties

    #region Indexers

    /// <summary>
    /// Gets/sets an element of the symmetric band matrix.
    /// </summary>
    /// <param name="row">Row.</param>
    /// <param name="col">Column.</param>
    /// <remarks>
    /// Setting an element sets its complex conjugate as 
    /// (i, j) element is (j, i) element if the matrix is in the bandwidth.
    /// If either dimension is outside of the bandwidth and the value is non-zero,
    /// a NonModifiableElementException is thrown.
    /// </remarks>
    public FloatComplex this[int row, int col]
    {
      get
      {
        if (row >= order_ || col >= order_)
        {
          string msg = String.Format("({0},{1}) is out of bounds.", row, col);
          throw new IndexOutOfRangeException(msg);
        }
        // Indices outside the band read as zero without touching storage. Only the upper bound is
        // checked before this.
        if (col - row > halfBandwidth_ || row - col > halfBandwidth_)
          return new FloatComplex(0, 0);  // outside the bandwidth
        else
        {
          FloatComplex elt = dataVector_[DataIndex(row, col)];
          // Storage holds the upper element, so a lower element is returned as its conjugate.
          if (row <= col)
            return elt;
          else
            return NMathFunctions.Conj(elt);
        }
      }
      set
      {
        if (row >= order_ || col >= order_)
        {
          string msg = String.Format("({0},{1}) is out of bounds.", row, col);
          throw new IndexOutOfRangeException(msg);
        }

        // Writing zero outside the band is accepted and ignored. This lets whole-matrix loops
        // assign zeros without special cases.
        if (col - row > halfBandwidth_ || row - col > halfBandwidth_)  // outside the bandwidth
        {
          if (value != new FloatComplex(0, 0))
          {
            string msg = String.Format("({0},{1}) is outside the bandwidth of the matrix.", row, col);
            throw new NonModifiableElementException(msg);
          }
        }
        else if (row <= col)
          dataVector_[DataIndex(row, col)] = value;
        else
          dataVector_[DataIndex(row, col)] = NMathFunctions.Conj(value);
      }
    }

    #endregion Indexers

    #region Public Methods

    /// <summary>
    /// Make a deep copy of the matrix
    /// </summary>
    /// <returns>Cloned matrix</returns>
    public object Clone()
    {
      // The clone gets its own copy of the data vector. Later writes to either matrix do not reach
      // the other.
      return new FloatHermitianBandMatrix((FloatComplexVector)dataVector_.Clone(), order_, halfBandwidth_);
    }

    /// <summary>
    /// Makes a shallow copy of this matrix.  The new matrix shares
    /// the data of this matrix.
    /// </summary>
    /// <returns>FloatHermitianBandMatrix</returns>
    public FloatHermitianBandMatrix ShallowCopy()
    {
      return new FloatHermitianBandMatrix(dataVector_, order_, halfBandwidth_);
    }


    /// <summary>
    /// Deepen this copy by copying the internal data of the matrix.
    /// </summary>
    public void DeepenThisCopy()
    {
      // This detaches the matrix from any vector shared through ShallowCopy, LeadingSubmatrix or
      // the data constructor.
      dataVector_ = (FloatComplexVector)dataVector_.Clone();
    }

    /// <summary>
    /// Returns a submatrix composed of the first k rows and columns of
    /// this symmetric band matrix.
    /// </summary>
    /// <param name="k">Order of the submatrix, i.e. the extent of its rows and columns.</param>
    /// <remarks>The returned submatrix is a shallow copy of the bands of this matrix,
    /// or a view into this matrix.</remarks>
    public FloatHermitianBandMatrix LeadingSubmatrix(int k)
    {
      // The first k columns occupy the first k * (halfBandwidth_ + 1) entries, so a prefix slice
      // is a valid band matrix of order k. The result is a view, and k must still satisfy the
      // bandwidth rule of the constructor.
      FloatComplexVector vector = dataVector_[new Slice(0, k * (halfBandwidth_ + 1))];
      return new FloatHermitianBandMatrix(vector, k, halfBandwidth_);
    }


    /// <summary>
    /// Returns a string that describes the matrix.
    /// </summary>
    /// <returns>String</returns>
    public override string ToString()
    {
      return FormatMatrix(false, null);
    }

    /// <summary>
    /// Returns a string that describes the matrix, using the specified
    /// format to describe its elements.
    /// </summary>
    /// <param name="formatString">Element formatting string.</param>
    /// <returns>String</returns>
    public string ToString(string formatString)
    {
      return FormatMatrix(true, formatString);
    }

    /// <summary>
    /// Returns true if two symmetric band matrices are of same type, size, 
    /// and all corresponding elements are equal, false otherwise.
    /// </summary>
    /// <param name="o">Object for comparison.</param>
    /// <returns>true/false</returns>
    public override bool Equals(object o)
    {
      // Returns true if obj is the same type and values as this

      if (o == null || GetType() != o.GetType()) return false;

      FloatHermitianBandMatrix that = (FloatHermitianBandMatrix)o;

      if (that.order_ != order_ ||
          that.halfBandwidth_ != halfBandwidth_) return false;

      // Equality compares the stored upper diagonals only, since they fully define the matrix.
      for (int i = 0; i <= halfBandwidth_; i++)
        if (Diagonal(i) != that.Diagonal(i)) return false;

      return true;
    }

    /// <summary>
    /// Returns an arbitrary number which can be used to index this matrix
    /// in a hashtable.
    /// </summary>
    /// <returns>int number</returns>
    public override int GetHashCode()
    {
      int hash = 0;
      // The hash is built from the same diagonals that Equals compares, so equal matrices hash
      // alike.
      for (int i = 0; i <= halfBandwidth_; i++)
        hash ^= Diagonal(i).GetHashCode();
      hash ^= order_;
      hash ^= halfBandwidth_;
      return hash;
    }

    /// <summary>
    /// Gets the k'th superdiagonal of the symmetric band matrix.
    /// </summary>
    /// <param name="k">Number of super-diagonals above the central diagonal</param>
    /// <remarks>
    /// A superdiagonal vector of the non-Hermitian types that accepts integers is used 
    /// where k can either be positive, 
    /// or zero.  A positive value gives the upper diagonal and zero gives
    /// the central diagonal.  A negative value gives the diagonals below the central diagonal.
    /// In the Hermitian type we only store the upper diagonals, so that the part of the 
    /// matrix that is redundant is not stored.
    /// </remarks>
    /// <returns>Vector of the D'th diagonal in the upper part of the matrix.</returns>
    internal FloatComplexVector Diagonal(int k)
    {
      if (k < 0)
      {
        string msg = String.Format("Diagonal {0} is invalid. Must be positive for a super diagonal", k);
        throw new IndexOutOfRangeException(msg);
      }
      if (k > order_ - 1)
      {
        string msg = String.Format("Diagonal {0} exceeds the number of columns {1}", k, order_);
        throw new IndexOutOfRangeException(msg);
      }
      // A diagonal past the band is returned as a fresh zero vector of the right length. Writing
      // into it does not change this matrix.
      if (k > halfBandwidth_)
        return new FloatComplexVector(order_ - k);
      else
        return dataVector_[DiagonalSlice(k)];
    }


    /// <summary>
    /// Gets the main diagonal of the band matrix.
    /// </summary>
    internal FloatComplexVector Diagonal()
    {
      return Diagonal(0);
    }

    /// <summary>
    /// Sets the serialized data.
    /// </summary>
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      si.AddValue(HalfBandwidthName, halfBandwidth_, halfBandwidth_.GetType());
      si.AddValue(OrderName, order_, order_.GetType());
      si.AddValue(DataVectorName, dataVector_, dataVector_.GetType());
    }

    /// <summary>
    /// Resizes the symmetric band matrix retaining the value of
    /// elements in the old matrix and initializing new elements to zero.
    /// </summary>
    /// <param name="order">Order of the matrix, same number of rows and columns</param>
    public void Resize(int order)
    {
      // The new order must still satisfy the constructor rule against the current half-bandwidth,
      // or this throws before any state changes.
      FloatHermitianBandMatrix temp = new FloatHermitianBandMatrix(order, halfBandwidth_);
      FloatComplexVector newDiagonal, oldDiagonal;

      Slice subSlice = new Slice(0, 1);
      Slice wholeSlice = Slice.All;

      for (int diag = 0; diag <= halfBandwidth_; diag++)
      {
        newDiagonal = temp.Diagonal(diag);
        oldDiagonal = Diagonal(diag);

        // Diagonal diag has order - diag elements. Shrinking copies the leading part of each old
        // diagonal, and growing copies all of it and leaves the tail zero. Example: diagonal 1
        // going from order 4 to 6 copies 3 values into a vector of 5.
        if (newDiagonal.Length <= oldDiagonal.Length)
        {
          subSlice.Set(0, newDiagonal.Length, 1);
          newDiagonal[wholeSlice] = oldDiagonal[subSlice];
        }
        else
        {
          subSlice.Set(0, oldDiagonal.Length, 1);
          newDiagonal[subSlice] = oldDiagonal[wholeSlice];
        }
      }
      // State is replaced only after every copy has succeeded, so an exception leaves the matrix
      // unchanged.
      dataVector_ = temp.dataVector_;
      order_ = order;
    }

    /// <summary>
    /// Resizes the symmetric band matrix retaining the value of
    /// elements in the old band matrix and initializing new elements to zero.
    /// </summary>
    /// <param name="order">Order of the matrix, same number of rows and columns</param>
    /// <param name="halfBandwidth">Half bandwidth of the matrix, number of super-diagonals above the
    /// main diagonal</param>
    public void Resize(int order, int halfBandwidth)
    {
      FloatHermitianBandMatrix temp = new FloatHermitianBandMatrix(order, halfBandwidth);
      // Only diagonals present in both the old and new bands carry values over. Extra new
      // diagonals stay zero, and dropped ones are lost.
      int minhalfBandwidth = (halfBandwidth < halfBandwidth_) ? halfBandwidth : halfBandwidth_;
      FloatComplexVector newDiagonal, oldDiagonal;

      Slice subSlice = new Slice(0, 1);
      Slice wholeSlice = Slice.All;

      for (int diag = 0; diag <= minhalfBandwidth; diag++)
      {
        newDiagonal = temp.Diagonal(diag);
        oldDiagonal = Diagonal(diag);

        if (newDiagonal.Length <= oldDiagonal.Length)
        {
          subSlice.Set(0, newDiagonal.Length, 1);
          newDiagonal[wholeSlice] = oldDiagonal[subSlice];
        }
        else
        {
          subSlice.Set(0, oldDiagonal.Length, 1);
          newDiagonal[subSlice] = oldDiagonal[wholeSlice];
        }
      }
      dataVector_ = temp.dataVector_;
      order_ = order;
      halfBandwidth_ = halfBandwidth;
    }


    #endregion Public Methods

    #region Output Formatting

    private string FormatMatrix(bool useFormatString, string formatString)
    {
      FloatComplex zero = new FloatComplex(0, 0);
      System.Text.StringBuilder rep = new System.Text.StringBuilder();
      // The text starts with the half-bandwidth, then order x order, then the elements row by row.
      // The third argument is unused by the format.
      string qualifier = String.Format("{0} {1}x{1} [ ", halfBandwidth_, order_, order_);
      rep.Append(qualifier);

      for (int r = 0; r < order_; r++)
      {
        for (int c = 0; c < order_; c++)
        {
          if (c - r > halfBandwidth_ || r - c > halfBandwidth_)  // outside the bandwidth
            if (useFormatString)
              rep.Append(zero.ToString(formatString));
            else
              rep.Append(zero);

          else if (useFormatString)
            rep.Append(this[r, c].ToString(formatString));
          else
            rep.Append(this[r, c]);

          rep.Append(' ');

          // An extra space separates rows, with none after the last row.
          if (c == order_ - 1 && r < order_ - 1)
            rep.Append(' ');
        }
      }
      rep.Append(']');
      return rep.ToString();
    }

    #endregion

    #region Helper Member Functions

    // Given the row and column of the matrix, return the index of the element into the 
    // packed storage scheme

    int DataIndex(int r, int c)
    {
      if (c >= r)
        return r + halfBandwidth_ + c * halfBandwidth_;
      else  // Subtract the redundant elements from the indexing
        return c + halfBandwidth_ + r * halfBandwidth_;
    }

    bool CheckSize(int r, int c)
    {
      return order_ == r && order_ == c;
    }


    private Slice DiagonalSlice(int k)
    {
      // A negative k is folded onto its positive mirror, because only the upper diagonals are
      // stored.
      k = (k >= 0) ? k : -k;

      // Diagonals beyond the half-bandwidth have no storage, so no slice can describe them.
      if (k > halfBandwidth_)
      {
        string msg = String.Format("Diagonal {0} exceeds the upper bandwidth {1}", k, halfBandwidth_);
        throw new IndexOutOfRangeException(msg);
      }

      // start at the 0 row, column k, diagonals in the upper bandwidth
      return new Slice(DataIndex(0, k), order_ - k, halfBandwidth_ + 1);
    }

    #endregion Helper ennember functions

    #region BLAS Wrapper Methods

    #region Transformations - series of BLAS methods to apply same transformation to all elements

    /// <summary>
    /// Make each diagonal element real.  The diagonal elements are real if the matrix is positive or negative definite.
    /// </summary>
    /// <remarks>Makes each element real by replacing the complex parts with zeros.</remarks>
    public void MakeDiagonalReal()
    {
      // This works on dataVector_ in place, so views sharing the vector see the change.
      MatrixKernel.MatrixDotNetBlas.BandedMakeDiagonalReal(order_,
                                                           dataVector_.DataBlock, dataVector_.Stride,
                                                           halfBandwidth_);
    }


    /// <summary>
    /// Returns true if the diagonal is real, false otherwise.
    /// </summary>
    public bool IsDiagonalReal()
    {
      return MatrixKernel.MatrixDotNetBlas.BandedIsDiagonalReal(order_,
                                                                dataVector_.DataBlock, dataVector_.Stride,
                                                                halfBandwidth_);
    }

    #endregion  BLAS

    #region Transpose

    /// <summary>
    /// Return a new matrix which is the transpose of this matrix.
    /// </summary>
    /// <returns>Band matrix</returns>
    public FloatHermitianBandMatrix Transpose()
    {
      FloatComplexVector temp = new FloatComplexVector(dataVector_.Length);

      MatrixKernel.MatrixDotNetBlas.Transpose(order_,
                                              dataVector_.DataBlock, dataVector_.Stride,
                                              halfBandwidth_, temp.DataBlock);
      // The result gets its own storage. The source data is only read.
      return new FloatHermitianBandMatrix(temp, order_, halfBandwidth_);

    }

    #endregion Tranpose

    #endregion BLAS Wrapper Methods

    #region Static Members

    // The static member functions are a convenient alternative to overloaded operators.

    /// <summary>
    /// Negate the matrix.  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Negate(FloatHermitianBandMatrix A) { return -A; }

    /// <summary>
    /// Add the two matrices A + B.  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Add(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B) { return A + B; }

    /// <summary>
    /// Subtract the two matrices A - B.  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Subtract(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B) { return A - B; }

    /// <summary>
    /// Multiply the two matrices A * B (element by element multiplication).  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Multiply(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B) { return A * B; }

    /// <summary>
    /// Multiply a matrix by a number.  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Multiply(FloatComplex a, FloatHermitianBandMatrix A) { return a * A; }
    /// <summary>
    /// Multiply a matrix by a number.  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Multiply(FloatHermitianBandMatrix A, FloatComplex a) { return A * a; }

    /// <summary>
    /// Divide the matrices A / B (element by element division).  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Divide(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B) { return A / B; }
    /// <summary>
    /// Divide a number by the matrix, a / A (element by element division).  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Divide(FloatComplex a, FloatHermitianBandMatrix A) { return a / A; }
    /// <summary>
    /// Divide the matrix by a number,  A / a (element by element division).  Returns new matrix.
    /// </summary>
    public static FloatHermitianBandMatrix Divide(FloatHermitianBandMatrix A, FloatComplex a) { return A / a; }

    #endregion Static Operators

    #region Operators

    /// <summary>
    /// Convert the symmetric band matrix to a Hermitian band matrix.
    /// </summary>
    /// <param name="A">FloatSymBandMatrix</param>
    /// <returns></returns>
    public static implicit operator FloatHermitianBandMatrix( FloatSymBandMatrix A)
    {
      // The result uses A's data vector under the same order and half-bandwidth, so the band
      // layout of both types must match.
      return new FloatHermitianBandMatrix( (FloatComplexVector) A.DataVector, A.Order, A.HalfBandwidth);
    } 


    /// <summary>
    /// Unary plus.  Returns the matrix itself.
    /// </summary>
    public static FloatHermitianBandMatrix operator +(FloatHermitianBandMatrix A) { return A; }

    /// <summary>
    /// Returns a new matrix with all elements the negation of the elements in
    /// the original matrix.
    /// </summary>
    public static FloatHermitianBandMatrix operator -(FloatHermitianBandMatrix A)
    {
      FloatHermitianBandMatrix C = new FloatHermitianBandMatrix(A.order_, A.halfBandwidth_);
      for (int i = 0; i < A.order_; i++)
      {
        for (int j = 0; j < A.order_; j++)
        {
          // Skipping off-band elements avoids out-of-band writes into C. Those elements stay zero,
          // and zero negated is still zero.
          if (j - i > A.halfBandwidth_ || i - j > A.halfBandwidth_)  // outside the bandwidth, 0 the same
            continue;
          // Going through both indexers for (i, j) and (j, i) writes each stored slot twice, and
          // the conjugations cancel so both writes agree.
          C[i, j] = -A[i, j];
        }
      }
      return C;
    }


    /// <summary>
    /// Returns true if two matrices are the same type, size, and all corresponding
    /// elements are equal, false otherwise.
    /// </summary>
    public static bool operator ==(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B)
    {
      // The casts to object avoid calling this operator recursively. Two null references compare
      // equal.
      if ((object)A == null) return (object)B == null;
      return A.Equals(B);
    }

    /// <summary>
    /// Returns false if two matrices are the same type, size, and all corresponding
    /// elements are equal, true otherwise.
    /// </summary>
    public static bool operator !=(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B) { return !(A == B); }

    /// <summary>
    /// Addition.
    /// </summary>
    public static FloatHermitianBandMatrix operator +(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException("Adding Hermitian banded matrices",
                                          A.order_, A.order_, B.order_, B.order_);

      FloatHermitianBandMatrix larger, smaller;
      if (A.halfBandwidth_ >= B.halfBandwidth_)
      {
        larger = A;
        smaller = B;
      }
      else
      {
        larger = B;
        smaller = A;
      }
      // The sum needs the wider band. Diagonals beyond the narrower operand are the wider one's
      // values plus zero.
      FloatHermitianBandMatrix C = new FloatHermitianBandMatrix(A.order_, larger.halfBandwidth_);

      for (int diag = 0; diag <= C.halfBandwidth_; diag++)
        if (diag <= smaller.halfBandwidth_)
          FloatComplexVector.Add(A.Diagonal(diag), B.Diagonal(diag), C.Diagonal(diag));
        else   // add 0 to the diagonal elements
          C.Diagonal(diag)[Slice.All] = larger.Diagonal(diag);

      return C;
    }

    /// <summary>
    /// Subtraction.
    /// </summary>
    public static FloatHermitianBandMatrix operator -(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException("Subtracting Hermitian banded matrices",
                                          A.order_, A.order_, B.order_, B.order_);

      FloatHermitianBandMatrix larger, smaller;
      bool doNegation; // if X - 0
      if (A.halfBandwidth_ >= B.halfBandwidth_)
      {
        larger = A;
        smaller = B;
        doNegation = false;
      }
      else
      {
        larger = B;
        smaller = A;
        // When B has the wider band, its extra diagonals appear in A - B as 0 - B, so they must be
        // negated.
        doNegation = true;
      }
      FloatHermitianBandMatrix C = new FloatHermitianBandMatrix(A.order_, larger.halfBandwidth_);

      for (int diag = 0; diag <= C.halfBandwidth_; diag++)
        if (diag <= smaller.halfBandwidth_)
          FloatComplexVector.Subtract(A.Diagonal(diag), B.Diagonal(diag), C.Diagonal(diag));
        else  // write the negation to the elements
        {
          FloatComplexVector origDiag = larger.Diagonal(diag);
          FloatComplexVector newDiag = C.Diagonal(diag);
          if (doNegation)
          {
            for (int i = 0; i < origDiag.Length; i++)
              newDiag[i] = -origDiag[i];
          }
          else
            newDiag[Slice.All] = origDiag;
        }
      return C;
    }

    /// <summary>
    /// Elementwise multiplication.
    /// </summary>
    public static FloatHermitianBandMatrix operator *(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException("Multiplying banded matrices",
                                          A.order_, A.order_, B.order_, B.order_);

      // Outside either operand's band one factor is zero, so the elementwise product only needs
      // the narrower band.
      int halfBandwidth = (A.halfBandwidth_ < B.halfBandwidth_) ? A.halfBandwidth_ : B.halfBandwidth_;

      FloatHermitianBandMatrix C = new FloatHermitianBandMatrix(A.order_, halfBandwidth);

      for (int diag = 0; diag <= C.halfBandwidth_; diag++)
        FloatComplexVector.Multiply(A.Diagonal(diag), B.Diagonal(diag), C.Diagonal(diag));

      return C;
    }

    /// <summary>
    /// Multiply a number by each element in the matrix.
    /// </summary>
    public static FloatHermitianBandMatrix operator *(FloatComplex a, FloatHermitianBandMatrix A)
    {
      if (a.Imag != 0)
        throw new InvalidArgumentException("A Hermitian matrix times or divided by a non-real scalar is not Hermitian.");
      FloatHermitianBandMatrix C = new FloatHermitianBandMatrix(A.order_, A.halfBandwidth_);
      for (int diag = 0; diag <= C.halfBandwidth_; diag++)
        FloatComplexVector.Multiply(a, A.Diagonal(diag), C.Diagonal(diag));

      return C;

    }

    ///<summary>
    /// Multiply a number by each element in the matrix.
    /// </summary>
    public static FloatHermitianBandMatrix operator *(FloatHermitianBandMatrix A, FloatComplex a) {return a * A; }

    /// <summary>
    /// Elementwise division.
    /// </summary>
    public static FloatHermitianBandMatrix operator /(FloatHermitianBandMatrix A, FloatHermitianBandMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException("Dividing banded matrices",
                                          A.order_, A.order_, B.order_, B.order_);
      // Outside B's band its elements are zero. Dividing an in-band element of A by such a zero is
      // rejected by requiring A's band to fit inside B's.
      if (A.halfBandwidth_ > B.halfBandwidth_)
        throw new MismatchedSizeException("Dividing banded matrices, incompatible bandwidths");
      FloatHermitianBandMatrix C = new FloatHermitianBandMatrix(A.order_, A.halfBandwidth_);

      for (int diag = 0; diag <= C.halfBandwidth_; diag++)
        FloatComplexVector.Divide(A.Diagonal(diag), B.Diagonal(diag), C.Diagonal(diag));

      return C;
    }

    /// <summary>
    /// Divide each element of the matrix by a number.
    /// </summary>
    public static FloatHermitianBandMatrix operator /(FloatComplex a, FloatHermitianBandMatrix A)
    {
      if (a.Imag != 0)
        throw new InvalidArgumentException("A Hermitian matrix times or divided by a non-real scalar is not Hermitian.");
      FloatHermitianBandMatrix C = new FloatHermitianBandMatrix(A.order_, A.halfBandwidth_);
      // Only in-band elements are divided. Off-band elements stay zero, not a / 0.
      for (int diag = 0; diag <= C.halfBandwidth_; diag++)
        FloatComplexVector.Divide(a, A.Diagonal(diag), C.Diagonal(diag));
      return C;
    }
    /// <summary>
    /// Divide each element of the matrix by a number.
    /// </summary>
    public static FloatHermitianBandMatrix operator /(FloatHermitianBandMatrix A, FloatComplex a)
    {
      if (a.Imag != 0)
        throw new InvalidArgumentException("A Hermitian matrix times or divided by a non-real scalar is not Hermitian.");
      FloatHermitianBandMatrix C = new FloatHermitianBandMatrix(A.order_, A.halfBandwidth_);
      for (int diag = 0; diag <= C.halfBandwidth_; diag++)
        FloatComplexVector.Divide(A.Diagonal(diag), a, C.Diagonal(diag));
      return C;
    }

    #endregion Operators

    #region Data

    // Serialization constants
    private const string HalfBandwidthName = "HalfBandwidth";
    private const string OrderName = "Order";
    private const string DataVectorName = "DataVector";

    private int halfBandwidth_;        // number of diagonals above the center diagonal
    private int order_;               // order of the matrix, same number of rows and columns
    /// <summary>
    /// The vector holds (halfBandwidth_ + 1) * order_ entries, one column of halfBandwidth_ + 1 per
    /// matrix column, and it may be shared with other matrices.
    /// </summary>
    private FloatComplexVector dataVector_;       // FloatComplexVector of dimension halfBandwidth_ * order_

    #endregion Data
  }
}
