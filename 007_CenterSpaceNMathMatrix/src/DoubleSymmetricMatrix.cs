using System;
using System.Text;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Real symmetric matrix. Defined by its order, <c>N</c>, and an <c>Nx(N+1)/2</c> data vector which contains 
  /// either the upper or lower triangular part of the matrix. We refer to the matrix whose upper triangle is given 
  /// by the data vector as an upper symmetric matrix and the matrix whose lower triangle is given by the data vector 
  /// as a lower symmetric matrix. The respective data vectors are ordered by columns.
  /// </summary>
  [Serializable]
  public class DoubleSymmetricMatrix : ICloneable, System.Runtime.Serialization.ISerializable
  {
    private const string DataVectorName = "DataVector";
    private const string OrderName = "Order";

    private int order_;                 // order of the matrix
    private DoubleVector dataVector_;   // data vector holding matrix entries


    #region Constructors

    /// <summary>
    /// Constructs an uninitialized <c>Nx(N+1)/2</c> lower symmetric matrix.
    /// </summary>
    /// <param name="order">order of matrix</param>
    public DoubleSymmetricMatrix(int order)
    {
      // A zero order gives an empty data vector.
      order_ = order;
      dataVector_ = new DoubleVector(order_ * (order_ + 1) / 2);
    }

    /// <summary>
    /// Makes a lower symmetric matrix from the vector <c>data</c>. 
    /// </summary>
    /// <remarks>
    /// The matrix is constructed with a sharing semantics. I.e., changes in the matrix 
    /// will be mirrored in the source vector and vice versa.
    /// </remarks>
    /// <param name="data">
    /// Vector of length <c>(N+1)*N/2</c> where <c>N</c> is an integer.
    /// </param>
    public DoubleSymmetricMatrix(DoubleVector data)
    {
      // The order is derived from the length. The vector must have exactly a triangular length (1,
      // 3, 6, 10, ...).
      order_ = CalculateSize(data.Length);
      if (order_ == -1)
      {
        string msg = String.Format("Vector of length {0} cannot be made into a square symmetric matrix.", data.Length, order_);
        throw new MatrixNotSquareException(msg);
      }
      // Holds the caller's vector itself, not a copy.
      dataVector_ = data;
    }

    /// <summary>
    /// Makes a symmetric matrix from the first <c>N*(N+1)/2</c> elements of  
    /// vector <c>data</c>. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// The matrix is constructed with a sharing semantics. I.e., changes in the matrix 
    /// will be mirrored in the source vector <c>data</c> and vice versa.
    /// </para>
    /// </remarks>
    /// <param name="data">Vector of length at least <c>N*(N+1)/2</c>.</param>
    /// <param name="order">Order of the matrix.</param>
    public DoubleSymmetricMatrix(DoubleVector data, int order)
    {
      order_ = order;
      dataVector_ = data;
      // Requires at least n(n+1)/2 entries. DataIndex(n-1,n-1) + 1 is 10 for order 4. Extra
      // entries past that point are allowed and are ignored.
      if (dataVector_.Length < DataIndex(order_ - 1, order_ - 1) + 1)
      {
        string msg = String.Format("Vector of length {0} cannot be made into a square {1}x{1} symmetric matrix.", dataVector_.Length, order_);
        throw new MatrixNotSquareException(msg);
      }
    }

    /// <summary>
    /// Skips the length check, whatever the flag holds. Callers must pass a vector already sized
    /// for the order.
    /// </summary>
    internal DoubleSymmetricMatrix(DoubleVector data, int order, bool check)
    {
      dataVector_ = data;
      order_ = order;
    }

    /// <summary>
    /// Makes a lower symmetric matrix from <c>A</c>.
    /// </summary>
    /// <remarks>
    /// The matrix is created by copying <c>A</c> and does not maintain a reference to it.
    /// </remarks>
    /// <param name="A">Matrix that will serve as the source for the new matrix's data.</param>
    /// <exception cref="MatrixNotSquareException">Matrix <c>A</c> is not square.</exception>
    public DoubleSymmetricMatrix(DoubleMatrix A)
    {
      if (A.Rows != A.Cols)
        throw new MatrixNotSquareException("Non-square matrix cannot be made into a square triangular matrix.");
      // For a square matrix, Rows(Rows-1)/2 + Cols equals n(n+1)/2. For n = 3 that is 3 + 3 = 6.
      dataVector_ = new DoubleVector(A.Rows * (A.Rows - 1) / 2 + A.Cols);
      order_ = A.Rows;
      int index = 0;
      // Only the upper triangle (row <= col) is read, column by column, in the same order
      // DataIndex uses. Entries below the diagonal of A are ignored.
      for (int col = 0; col < A.Cols; col++)
      {
        for (int row = 0; row <= col; row++) dataVector_[index++] = A[row, col];
      }
    }

    // Support for deserialization
    public DoubleSymmetricMatrix(System.Runtime.Serialization.SerializationInfo si,
                                 System.Runtime.Serialization.StreamingContext ctx)
    {
      // Both keys must match the names written in GetObjectData.
      order_ = (int)si.GetValue(OrderName, typeof(int));
      dataVector_ = (DoubleVector)si.GetValue(DataVectorName, typeof(DoubleVector));
      // On deserialization the length must be exactly n(n+1)/2, which is stricter than the
      // shared-vector constructor.
      if (dataVector_.Length != (DataIndex(order_ - 1, order_ - 1) + 1))
      {
        string msg = String.Format("Vector of length {0} cannot be made into a {1}x{1} symmetrical matrix.",
          dataVector_.Length, order_);
        throw new MatrixNotSquareException(msg);
      }
    }
    #endregion Constructors

    #region Properties

    /// <summary>
    /// The number of rows in the matrix.
    /// </summary>
    public int Rows
    {
      get { return order_; }
    }

    /// <summary>
    /// The number of columns.
    /// </summary>
    public int Cols
    {
      get { return order_; }
    }

    /// <summary>
    /// The order of the matrix.
    /// </summary>
    public int Order
    {
      get { return order_; }
    }

    /// <summary>
    /// Data vector holding matrix entries.
    /// </summary>
    public DoubleVector DataVector
    {
      // The setter does not check the new length against order_. Callers must keep it at least
      // n(n+1)/2.
      get { return dataVector_; }
      set { dataVector_ = value; }
    }

    /// <summary>
    /// Provides access to matrix elements by row and column.
    /// </summary>
    /// <param name="row">The element row index.</param>
    /// <param name="col">The element column index.</param>
    public double this[int row, int col]
    {
      get
      {
        // Both (r,c) and (c,r) are accepted for any in-range pair, because they share one stored
        // value.
        if (row >= order_ || col >= order_)
        {
          string msg = String.Format("({0},{1}) is out of bounds.", row, col);
          throw new IndexOutOfRangeException(msg);
        }
        return dataVector_[DataIndex(row, col)];
      }
      set
      {
        if (row >= order_ || col >= order_)
        {
          string msg = String.Format("({0},{1}) is out of bounds.", row, col);
          throw new IndexOutOfRangeException(msg);
        }
        dataVector_[DataIndex(row, col)] = value;
      }
    }

    /// <summary>
    /// Builds a full row of length order_, reading the mirrored entries below the diagonal through
    /// the indexer.
    /// </summary>
    private DoubleVector Row(int i)
    {
      DoubleVector row = new DoubleVector(order_);
      for (int j = 0; j < order_; j++)
      {
        row[j] = this[i, j];
      }
      return row;
    }
    /// <summary>
    /// In a symmetric matrix, column j equals row j.
    /// </summary>
    private DoubleVector Col(int j)
    {
      return Row(j);
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Makes a copy that does not share data.
    /// </summary>
    /// <returns>New <c>DoubleSymmetricMatrix</c></returns>
    public object Clone()
    {
      // The internal constructor is used because the clone has the same valid length as the
      // source, so no check is needed.
      return new DoubleSymmetricMatrix((DoubleVector)dataVector_.Clone(), order_, false);
    }

    /// <summary>
    /// Replaces the data vector with a deep copy.
    /// </summary>
    /// <remarks>
    /// This method is useful for turning a shallow copy into a private copy.
    /// </remarks>
    public void DeepenThisCopy()
    {
      // Breaks any sharing with the vector passed to a constructor, or with ShallowCopy or
      // LeadingSubmatrix results.
      dataVector_ = (DoubleVector)dataVector_.Clone();
    }

    /// <summary>
    /// Makes a copy that shares its data.
    /// </summary>
    /// <returns>New <c>DoubleSymmetricMatrix</c> referencing the same data.</returns>
    public DoubleSymmetricMatrix ShallowCopy()
    {
      // The copy shares dataVector_, so element writes show up in both. Resize or DataVector
      // assignment on one does not change the other's reference.
      return new DoubleSymmetricMatrix(dataVector_, order_, false);
    }

    /// <summary>
    /// Resizes the vector stored in <c>DataVector</c> to hold 
    /// the matix of the given order. 
    /// </summary>
    /// <param name="order">The new order of the matrix.</param>
    public void Resize(int order)
    {
      // The order is set first so that DataIndex sizes the vector for the new order. With column
      // packing, the first n(n+1)/2 slots of the old data are exactly its leading n x n block.
      order_ = order;
      dataVector_.Resize(DataIndex(order_ - 1, order_ - 1) + 1);
    }

    /// <summary>
    /// Returns the leading <c>k x k</c> part of the matrix.
    /// </summary>
    /// <remarks>
    /// The resulting matrix shares the same data with the original matrix. 
    /// Therefore, changes to the result are reflected in the original matrix.
    /// </remarks>
    /// <param name="k">The order of the submatrix.</param>
    public DoubleSymmetricMatrix LeadingSubmatrix(int k)
    {
      // Only k larger than the order is rejected here.
      if (k > order_)
      {
        string msg = String.Format("Cannot make a {0}x{0} submatrix from a {1}x{1} matrix",
                      k, order_);
        throw new IndexOutOfRangeException(msg);
      }
      // Because packing is by columns, the k x k leading block is a prefix of the data vector that
      // ends at slot DataIndex(k-1,k-1). For k = 2 that slot is 2. The slice refers to the same
      // storage as this matrix, so writes go through to it.
      return new DoubleSymmetricMatrix(dataVector_[new Range(0, DataIndex(k - 1, k - 1))], k, false);
    }

    /// <summary>
    /// Converts the matrix to a string.
    /// </summary>
    /// <returns>A string representation of the matrix.</returns>
    public override string ToString()
    {
      return FormatMatrix(false, null);
    }


    /// <summary>
    /// Converts the matrix to a string, using the specified format for each element.
    /// </summary>
    /// <param name="formatString">
    /// The format string to apply to each matrix element. 
    /// </param>
    /// <returns>A string representation of the vector.</returns>
    /// <seealso cref="NumericFormatting"/>
    public string ToString(string formatString)
    {
      return FormatMatrix(true, formatString);
    }

    public override bool Equals(object o)
    {
      // Requires the exact runtime type, so an instance of a derived type never equals a base
      // instance.
      if (o == null || o.GetType() != this.GetType())
        return false;

      DoubleSymmetricMatrix m = (DoubleSymmetricMatrix)o;
      // Order is compared first, then the stored data, so two matrices equal here give equal
      // GetHashCode results.
      if (m.order_ != order_)
        return false;

      return dataVector_.Equals(m.DataVector);
    }

    public override int GetHashCode()
    {
      // Combines the same two parts that Equals compares.
      int hash = dataVector_.GetHashCode();
      hash ^= order_;

      return hash;
    }
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo si,
                              System.Runtime.Serialization.StreamingContext ctx)
    {
      // Writes the order and the packed vector. The deserializing constructor reads these two back
      // by name.
      si.AddValue(OrderName, order_, order_.GetType());
      si.AddValue(DataVectorName, dataVector_, dataVector_.GetType());
    }

    #endregion Methods

    #region Helper Methods

    /// <summary>
    /// This routine is common code for implementation of the various overloads 
    /// of the virtual ToString() method.
    /// </summary>
    /// <param name="useFormatString">
    /// Determines whether to ignore <c>formatString</c>. If this parameter is false
    /// format for each double will be determined by "{0}" (the format for a double 
    /// in methods that support format strings, e.g., String.Format) 
    /// </param>
    /// <param name="formatString">Format string for strinfigying doubles.</param>
    /// <returns></returns>
    private string FormatMatrix(bool useFormatString, string formatString)
    {
      StringBuilder sb = new StringBuilder();
      string fmtstr = String.Format("{0}x{1} [ ", order_, order_);
      sb.Append(fmtstr);

      // Prints all order x order entries, mirroring the stored triangle. A 2x2 matrix prints as
      // "2x2 [ a b  b c ]", with a double space between rows.
      for (int r = 0; r < order_; ++r)
      {
        for (int c = 0; c < order_; ++c)
        {
          // Without a format string, each double uses its default ToString.
          if (useFormatString)
            sb.Append(dataVector_[DataIndex(r, c)].ToString(formatString));
          else
            sb.Append(dataVector_[DataIndex(r, c)]);
          sb.Append(' ');

          // add an extra space after the last column, before a row break
          if (c == order_ - 1 && r < order_ - 1)
            sb.Append(' ');
        }
      }
      sb.Append(']');

      return sb.ToString();
    }

    /// <summary>
    /// Maps (r,c) to a slot in the packed upper triangle, stored column by column: column c holds
    /// c+1 entries, and the columns before it take c(c+1)/2 slots. For example, (1,2) gives 3 + 1 =
    /// 4, and (2,1) swaps to the same slot. For order 3, the last slot DataIndex(2,2) is 5, so the
    /// vector holds 6 values. Every n(n+1)/2 length check in this class depends on this formula.
    /// </summary>
    private int DataIndex(int r, int c)
    {
      // Entries below the diagonal are not stored. Swapping the indices sends (r,c) and (c,r) to
      // one slot, so writing either one changes both.
      if (r <= c)
        return c * (c + 1) / 2 + r;
      else
        return DataIndex(c, r);
    }

    /// <summary>
    /// Inverts the length formula, returning N where N(N+1)/2 = l, or -1 if there is no such N. For
    /// l = 6, l2 = 12 and floor(sqrt 12) = 3, and 3*4 = 12, so the result is 3. For l = 5, l2 = 10
    /// gives 3, and 3*4 is not 10, so the result is -1. An empty vector gives 0.
    /// </summary>
    private int CalculateSize(int l)
    {
      int l2 = 2 * l;
      // Flooring sqrt(2l) lands on N, because N*N < N(N+1) = 2l < (N+1)*(N+1). The product check
      // then rejects lengths that are not triangular.
      int n = (int)Math.Floor(Math.Sqrt(l2));
      if (n * (n + 1) == l2) return n;

      // dimension is not an integer
      return -1;
    }

    #endregion Helper Methods

    #region Apply Methods

    /// <summary>
    /// Returns a new matrix with the given function applied to each element.
    /// </summary>
    /// <param name="function">Defines a function of one argument.</param>
    /// <returns>New symmetric matrix.</returns>
    public DoubleSymmetricMatrix Apply(NMathFunctions.DoubleUnaryFunction function)
    {
      // Results go through the checking constructor, which holds the new vector directly.
      return new DoubleSymmetricMatrix(dataVector_.Apply(function), order_);
    }
    /// <summary>
    /// Returns a new matrix with the given function parameterized 
    /// by integral value applied to each element.
    /// </summary>
    /// <remarks>
    /// This overload allows the user to apply functions of two arguments, 
    /// where one of the arguments is an integral constant.
    /// </remarks>
    /// <example>
    /// Subtract 1 from each entry.
    /// <code>
    /// DoubleSymmetricMatrix A = ...;
    /// DoubleSymmetricMatrix B = A.Apply((x,y) => x-y, 1);
    /// </code>
    /// </example>
    /// <param name="function">Defines a function of one argument.</param>
    /// <param name="x">An integer.</param>
    /// <returns>New symmetric matrix.</returns>
    public DoubleSymmetricMatrix Apply(NMathFunctions.DoubleIntFunction function, int x)
    {
      return new DoubleSymmetricMatrix(dataVector_.Apply(function, x), order_);
    }
    /// <summary>
    /// Returns a new matrix with the given function applied to each element.
    /// </summary>
    /// <remarks>
    /// This overload allows the user to apply functions of two arguments to 
    /// each matrix element, where one of the arguments is a constant.
    /// </remarks>
    /// <example>
    /// Add a scalar to a vector.
    /// <code>
    /// DoubleSymmetricMatrix A = ...;
    /// DoubleSymmetricMatrix B = A.Apply((x,y) => x+y, 0.75);
    /// </code>
    /// </example>
    /// <param name="function">Defines a function of two arguments.</param>
    /// <param name="x">A constant scalar value.</param>
    /// <returns>New symmetric matrix.</returns>
    public DoubleSymmetricMatrix Apply(NMathFunctions.DoubleBinaryFunction function, double x)
    {
      return new DoubleSymmetricMatrix(dataVector_.Apply(function, x), order_);
    }
    /// <summary>
    /// Returns a new matrix created by applying the binary function <c>f</c> to the 
    /// corresponding elements of the two matrices.
    /// </summary>
    /// <param name="function">Defines a function of two arguments.</param>
    /// <param name="B">A symmetric matrix of the same order.</param>
    /// <returns>New symmetric matrix.</returns>
    /// <exception cref="MismatchedSizeException">Matrices are not the same order.</exception>
    public DoubleSymmetricMatrix Apply(NMathFunctions.DoubleBinaryFunction function, DoubleSymmetricMatrix B)
    {
      // Only the orders are compared. Equal orders imply equal triangular lengths when both
      // vectors are exactly sized.
      if (order_ != B.Order) throw new MismatchedSizeException("Applying binary function", order_, B.Order);
      return new DoubleSymmetricMatrix(dataVector_.Apply(function, B.DataVector), order_);
    }

    /// <summary>
    /// Returns a new vector created by applying the given function to all the rows in the matrix.
    /// </summary>
    /// <remarks>
    /// Creates a vector, v, such that <c>v[i] = function(A.Row(i))</c>.
    /// </remarks>
    /// <param name="function">A function that returns a double, given a vector of doubles.</param>
    /// <returns>New vector with as many elements as the matrix </returns>
    public DoubleVector Apply(NMathFunctions.DoubleVectorDoubleFunction function)
    {
      // One value per row. Each row is materialized in full, mirrored entries included.
      DoubleVector v = new DoubleVector(order_);
      for (int i = 0; i < order_; ++i)
      {
        // Row allocates a new vector for every i.
        v[i] = function(Row(i));
      }
      return v;
    }

    #endregion Apply Methods

    #region Transform Methods

    /// <summary>
    /// Applies the given function in-place to each matrix element.
    /// </summary>
    /// <param name="function">Defines a function of one argument</param>
    public void Transform(NMathFunctions.DoubleUnaryFunction function)
    {
      // Works on the packed data, so each off-diagonal value is transformed once and stays
      // symmetric.
      dataVector_.Transform(function);
    }
    /// <summary>
    /// Applies the given function in-place to each matrix element.
    /// </summary>
    /// <remarks>
    /// This overload allows the user to apply functions of two arguments, 
    /// where one of the arguments is an integral constant.
    /// </remarks>
    /// <example>
    /// Subtract 1 from each entry.
    /// <code>
    /// DoubleSymmetricMatrix A = ...;
    /// A.Transform((x,y) => (x-y), 1);
    /// </code>
    /// </example>
    /// <param name="function">Defines a function of two arguments.</param>
    /// <param name="x">An integer.</param>
    public void Transform(NMathFunctions.DoubleIntFunction function, int x)
    {
      dataVector_.Transform(function, x);
    }
    /// <summary>
    /// Applies the given function to each matrix element, where the 
    /// other function argument is a fixed scalar value.
    /// </summary>
    /// <remarks>
    /// This overload allows the user to apply functions of two arguments to 
    /// each matrix element, where one of the arguments is a constant.
    /// </remarks>
    /// <example>
    /// Add a scalar to a vector.
    /// <code>
    /// DoubleSymmetricMatrix A = ...;
    /// A.Transform((x,y) => (x+y), 0.75);
    /// </code>
    /// </example>
    /// <param name="function">Defines a function of two arguments.</param>
    /// <param name="x">A constant scalar value.</param>
    public void Transform(NMathFunctions.DoubleBinaryFunction function, double x)
    {
      dataVector_.Transform(function, x);
    }
    /// <summary>
    /// Applies the given function, elementwise, between this matrix and another.
    /// </summary>
    /// <param name="function">Defines a function of two arguments.</param>
    /// <param name="B">A symmetric matrix of the same order.</param>
    public void Transform(NMathFunctions.DoubleBinaryFunction function, DoubleSymmetricMatrix B)
    {
      // The order check guards the elementwise pairing of the two packed vectors.
      if (order_ != B.Order) throw new MismatchedSizeException("Apply binary function", order_, B.Order);
      dataVector_.Transform(function, B.DataVector);
    }

    #endregion Transform Methods

    #region Operators

    /// <summary>
    /// The order comes from the converted vector's length, so the source length must be triangular.
    /// </summary>
    public static implicit operator DoubleSymmetricMatrix(FloatSymmetricMatrix A)
    {
      return new DoubleSymmetricMatrix((DoubleVector)A.DataVector);
    }

    /// <summary>
    /// Unary plus.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <returns>New symmetric matrix with elements from <c>A</c>.</returns>
    public static DoubleSymmetricMatrix operator +(DoubleSymmetricMatrix A)
    {
      // Returns the operand itself rather than a copy, so the result shares storage with A.
      return A;
    }
    /// <summary>
    /// Negates each element.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <returns>New symmetric matrix where each element is the negative of the value in <c>A</c> at that position.</returns>
    public static DoubleSymmetricMatrix operator -(DoubleSymmetricMatrix A)
    {
      return new DoubleSymmetricMatrix(-A.dataVector_, A.order_);
    }

    /// <summary>
    /// Preincrement.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <returns>New symmetric matrix.</returns>
    public static DoubleSymmetricMatrix operator ++(DoubleSymmetricMatrix A)
    {
      // Changes A's data through the DataVector property and returns A itself.
      A.DataVector++;
      return A;
    }
    /// <summary>
    /// Predecrement.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <returns>New symmetric matrix.</returns>
    public static DoubleSymmetricMatrix operator --(DoubleSymmetricMatrix A)
    {
      // Changes A's data through the DataVector property and returns A itself.
      A.DataVector--;
      return A;
    }

    /// <summary>
    /// Are two symmetric matrices equal?
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>True if <c>A</c> and <c>B</c> are the same order, and have the same data.</returns>
    public static bool operator ==(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      // Casting to Object avoids calling this operator recursively. Two nulls are equal, and one
      // null is unequal to anything.
      return (Object)A == null ? (Object)B == null : A.Equals(B);
    }
    public static bool operator !=(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      return !(A == B);
    }

    /// <summary>
    /// Adds two symmetric matrices of the same order.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>New symmetric matrix of the same order as <c>A</c> and <c>B</c>,
    /// where each element is the sum of the corresponding elements in <c>A</c> and <c>B</c>.</returns>
    public static DoubleSymmetricMatrix operator +(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      // Elementwise on the packed vectors. This works because both matrices use the same slot
      // layout for the same order.
      if (A.order_ != B.order_)
        throw new MismatchedSizeException("Adding lower symmetric matrices", A.order_, B.order_);
      return new DoubleSymmetricMatrix(A.dataVector_ + B.dataVector_, A.order_);
    }
    /// <summary>
    /// Adds a scalar to each element of the matrix.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix operator +(DoubleSymmetricMatrix A, double s)
    {
      return new DoubleSymmetricMatrix(A.dataVector_ + s, A.order_);
    }
    /// <summary>
    /// Adds a scalar to each element of the matrix.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix operator +(double s, DoubleSymmetricMatrix A)
    {
      return new DoubleSymmetricMatrix(A.dataVector_ + s, A.order_);
    }

    /// <summary>
    /// Subtracts two symmetric matrices of the same order.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>New symmetric matrix of the same order as <c>A</c> and <c>B</c>,
    /// where each element is the <c>A</c> element minus the <c>B</c> element.</returns>
    public static DoubleSymmetricMatrix operator -(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException("Subtracting lower symmetric matrices", A.order_, B.order_);
      return new DoubleSymmetricMatrix(A.dataVector_ - B.dataVector_, A.order_);
    }
    /// <summary>
    /// Subtracts a scalar from each element of the matrix.
    /// </summary>
    /// <remarks>
    /// Creates a new matrix, <c>R</c>, where <c>R[i,j] = A[i,j] - x</c>.
    /// </remarks>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>New matrix.
    /// </returns>
    public static DoubleSymmetricMatrix operator -(DoubleSymmetricMatrix A, double s)
    {
      return new DoubleSymmetricMatrix(A.dataVector_ - s, A.order_);
    }
    /// <summary>
    /// Subtracts each element of the matrix from a scalar.
    /// </summary>
    /// <remarks>
    /// Creates a new matrix, R, where <c>R[i,j] = x - [A[i,j]</c>.
    /// </remarks>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>New matrix.
    /// </returns>
    public static DoubleSymmetricMatrix operator -(double s, DoubleSymmetricMatrix A)
    {
      // The scalar is on the left, so each element becomes s minus the element.
      return new DoubleSymmetricMatrix(s - A.dataVector_, A.order_);
    }

    /// <summary>
    /// Multiplies two symmetric matrices of the same order, elementwize.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>New symmetric matrix of the same order as <c>A</c> and <c>B</c>, 
    /// where each element is the product of the corresponding elements in <c>A</c> and <c>B</c>.</returns>
    public static DoubleSymmetricMatrix operator *(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      // Elementwise (Hadamard) product of the stored entries, not the matrix product.
      if (A.order_ != B.order_)
        throw new MismatchedSizeException("Multiplying lower symmetric matrices", A.order_, B.order_);
      return new DoubleSymmetricMatrix(A.dataVector_ * B.dataVector_, A.order_);
    }
    /// <summary>
    /// Multiplies a matrix by a scalar.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix operator *(DoubleSymmetricMatrix A, double s)
    {
      return new DoubleSymmetricMatrix(A.dataVector_ * s, A.order_);
    }
    /// <summary>
    /// Multiplies a matrix by a scalar.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix operator *(double s, DoubleSymmetricMatrix A)
    {
      // Delegates to A * s, so both operand orders give the same result.
      return A * s;
    }

    /// <summary>
    /// Divide two symmetric matrices of the same order, elementwize.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>New symmetric matrix of the same order as <c>A</c> and <c>B</c>, 
    /// where each element is the <c>A</c> element divided by the <c>B</c> element.</returns>
    public static DoubleSymmetricMatrix operator /(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      if (A.order_ != B.order_)
        throw new MismatchedSizeException("Dividing lower symmetric matrices", A.order_, B.order_);
      // Elementwise quotient of the stored entries. A zero in B follows double division rules,
      // giving infinity or NaN.
      return new DoubleSymmetricMatrix(A.dataVector_ / B.dataVector_, A.order_);
    }
    /// <summary>
    /// Divide a matrix by a scalar.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix operator /(DoubleSymmetricMatrix A, double s)
    {
      return new DoubleSymmetricMatrix(A.dataVector_ / s, A.order_);
    }
    /// <summary>
    /// Divide each element of matrix by a scalar.
    /// </summary>
    /// <remarks>
    /// Creates a new matrix, <c>R</c>, where <c>R[i,j] = x / A[i,j]</c>.
    /// </remarks>
    /// <param name="A">Matrix.</param>
    /// <param name="s">Scalar.</param>
    /// <returns>New matrix.
    /// </returns>
    public static DoubleSymmetricMatrix operator /(double s, DoubleSymmetricMatrix A)
    {
      // Each stored element becomes s divided by that element.
      return new DoubleSymmetricMatrix(s / A.dataVector_, A.order_);
    }

    #endregion Operators

    #region Static (and Operator Equivalent) Methods

    /// <summary>
    /// Negates each element.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <returns>New symmetric matrix where each element is the negative of the value in <c>A</c> at that position.</returns>
    public static DoubleSymmetricMatrix Negate(DoubleSymmetricMatrix A)
    {
      return -A;
    }
    /// <summary>
    /// Adds two symmetric matrices of the same order.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>New symmetric matrix of the same order as <c>A</c> and <c>B</c>,
    /// where each element is the sum of the corresponding elements in <c>A</c> and <c>B</c>.</returns>
    public static DoubleSymmetricMatrix Add(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      return A + B;
    }
    /// <summary>
    /// Adds a scalar to each element of the matrix.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix Add(DoubleSymmetricMatrix A, double s)
    {
      return A + s;
    }
    /// <summary>
    /// Adds a scalar to each element of the matrix.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix Add(double s, DoubleSymmetricMatrix A)
    {
      return A + s;
    }
    /// <summary>
    /// Subtracts two symmetric matrices of the same order.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>New symmetric matrix of the same order as <c>A</c> and <c>B</c>,
    /// where each element is the <c>A</c> element minus the <c>B</c> element.</returns>
    public static DoubleSymmetricMatrix Subtract(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      return A - B;
    }
    /// <summary>
    /// Subtracts the given scalar from each element of the matrix.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new matrix.
    /// </returns>
    public static DoubleSymmetricMatrix Subtract(DoubleSymmetricMatrix A, double s)
    {
      return A - s;
    }
    /// <summary>
    /// Subtracts each element of the matrix from the given scalar.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new matrix.
    /// </returns>
    public static DoubleSymmetricMatrix Subtract(double s, DoubleSymmetricMatrix A)
    {
      return s - A;
    }
    /// <summary>
    /// Multiplies two symmetric matrices of the same order, elementwize.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>New symmetric matrix of the same order as <c>A</c> and <c>B</c>, 
    /// where each element is the product of the corresponding elements in <c>A</c> and <c>B</c>.</returns>
    public static DoubleSymmetricMatrix Multiply(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      return A * B;
    }
    /// <summary>
    /// Multiplies the given matrix by the given scalar.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix Multiply(DoubleSymmetricMatrix A, double s)
    {
      // Goes through s * A, which delegates to A * s.
      return s * A;
    }
    /// <summary>
    /// Multiplies the given matrix by the given scalar.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix Multiply(double s, DoubleSymmetricMatrix A)
    {
      return s * A;
    }

    /// <summary>
    /// Divide two symmetric matrices of the same order, elementwize.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="B">A symmetric matrix.</param>
    /// <returns>New symmetric matrix of the same order as <c>A</c> and <c>B</c>, 
    /// where each element is the <c>A</c> element divided by the <c>B</c> element.</returns>
    public static DoubleSymmetricMatrix Divide(DoubleSymmetricMatrix A, DoubleSymmetricMatrix B)
    {
      return A / B;
    }
    /// <summary>
    /// Divide the given matrix by the given scalar.
    /// </summary>
    /// <param name="A">A symmetric matrix.</param>
    /// <param name="s">A scalar.</param>
    /// <returns>A new symmetric matrix.</returns>
    public static DoubleSymmetricMatrix Divide(DoubleSymmetricMatrix A, double s)
    {
      return A / s;
    }
    /// <summary>
    /// Divide each element of matrix by the given scalar.
    /// </summary>
    /// <param name="A">Matrix.</param>
    /// <param name="s">Scalar.</param>
    /// <returns>New matrix. The i,j'th element of the new matrix is 
    /// <c>s / A[i,j]</c>.
    /// </returns>
    public static DoubleSymmetricMatrix Divide(double s, DoubleSymmetricMatrix A)
    {
      return s / A;
    }

    #endregion Static Methods
    
    #region Transpose Methods

    /// <summary>
    /// A symmetric matrix equals its transpose, so the same instance is returned, sharing its data.
    /// </summary>
    public DoubleSymmetricMatrix Transpose()
    {
      return this;
    }

    #endregion TransposeMethods
  }
}
