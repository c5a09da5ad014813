namespace CenterSpace.NMath.Matrix
{

#region Using directives

using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

#endregion

/// <summary><c>DoubleUpperTriMatrix</c> is an upper triangular matrix of
/// doubles.
/// </summary>
/// <remarks>
/// <para>An nxn upper triangular matrix has the form:</para>
/// <img src="UpperTriMatrix.jpg" />
/// </remarks>
/// <requirements>
/// <para>The minimum requirements on the underlying datastructure have
///	<term>no</term> dimensionality restrictions.
/// </para>
/// <para>The elements are stored in a vector of size <c>n x (n+1)/2</c>.
/// The diagonal and superdiagonal entries of the first column are stored
/// first, followed by the diagonal and superdiagonal entries of the second
/// column, <i>etc.</i> For the upper triangular matrix shown above:
/// </para>
///	<img src="UpperTriMatrix1.jpg" />	
/// If a very large (<c>n</c> &gt; <c>Int32.MaxValue</c>) matrix is required, then another
/// underlying data structure will have to be created that is indexable by
/// <c>Int64</c>.
/// </requirements>
/// <preconditions></preconditions>
/// <postconditions></postconditions>
/// <seealso cref="DoubleMatrix" />
/// <seealso cref="DoubleSymmetricMatrix" />
/// <seealso cref="DoubleLowerTriMatrix" />
[Serializable()]
public class DoubleUpperTriMatrix :
    ICloneable, ISerializable
{

#region Serialization routines

    // Names for datavector and order for serialization purposes
    private const string DataVectorName = "DataVector";
    private const string OrderName = "Order";

#endregion Serialization routines

#region Constructors

    /// <overloads>
    /// <summary>
    /// Overloaded. Initializes a new instance of the <c>DoubleUpperTriMatrix</c>
    /// class.
    /// </summary>
    /// </overloads>
    ///
    /// <summary>Constructs an upper triangular matrix with specified order.
    /// </summary>
    /// <param name="order">Number of rows in the square matrix.</param>
    public DoubleUpperTriMatrix(int order)
    {
          order_ = order;
          // DataIndex(n-1,n-1)+1 equals n(n+1)/2. For n=4 this is 6+3+1 = 10 stored elements.
          dataVector_ = new DoubleVector(DataIndex(order_-1, order_-1)+1);
    }

    ///<summary>Constructs an upper triangular matrix from a one-dimensional
    /// array of doubles.</summary>
    /// <param name="data">A vector of the upper triangular matrix values.</param>
    public DoubleUpperTriMatrix(DoubleVector data)
    {
        order_ = CalculateSize(data.Length);
        if(order_ == -1)
        {
            string msg = string.Format(
                "Vector of length {0} cannot be made into a square triangular matrix.",
                data.Length, order_);
            throw new MatrixNotSquareException(msg);
        }
        dataVector_ = data;
    }

    /// <summary>Constructs an upper triangular matrix from a vector and the
    /// order.</summary>
    /// <param name="data">A vector of the matrix values.</param>
    /// <param name="order">The number of rows in the upper triangular
    /// matrix.</param>
    public DoubleUpperTriMatrix(DoubleVector data, int order)
    {
          order_ = order;
        dataVector_ = data;
        // A longer vector is accepted, but a shorter one than n(n+1)/2 is rejected. The vector is
        // used as given and not copied.
        if(dataVector_.Length < DataIndex(order_-1, order_-1)+1)
          {
              string msg = string.Format(
                    "Vector of length {0} cannot be made into a square {1}x{1} triangular matrix.",
                    dataVector_.Length, order_);
            throw new MatrixNotSquareException(msg);
        }
    }

    // For copying Clone's
    internal DoubleUpperTriMatrix(DoubleVector data, int order, bool check)
    {
        // Performs no length check. Callers pass a vector whose length already matches the order,
        // or a slice of such a vector.
        dataVector_ = data;
        order_ = order;
    }

    ///<summary>Constructs an upper triangular matrix from an existing matrix.
    /// </summary>
    /// <param name="A">The source of the upper triangular matrix elements.
    /// </param>
    public DoubleUpperTriMatrix(DoubleMatrix A)
    {
        if(A.Rows != A.Cols)
        {
            string msg = "Non-square matrix cannot be made into a square triangular matrix.";
            throw new MatrixNotSquareException(msg);
        }
          // n(n-1)/2 + n is the same count as n(n+1)/2. The loop fills column by column, top down
          // to the diagonal, which matches DataIndex.
          dataVector_ = new DoubleVector(A.Rows * (A.Rows-1)/2 + A.Cols);
          order_ = A.Rows;
          int index = 0;
          for(int j = 0; j < A.Cols; j++)
          {
              for(int i = 0; i <= j; i++)
                dataVector_[index++] = A[i,j];
        }
    }

    ///<summary>Constructs a upper triangular matrix from a leading submatrix
    /// of a matrix.</summary>
    /// <param name="A">The source of the upper triangular matrix elements.
    /// </param>
    /// <param name="order">The order of the leading submatrix.</param>
    public DoubleUpperTriMatrix(DoubleMatrix A, int order)
    {
          // The requested order may not exceed the smaller dimension of A. Only the upper part of
          // the leading order-by-order block is copied.
          order_ = A.Rows < A.Cols ? A.Rows : A.Cols;
        if(order > order_)
        {
            string msg = string.Format("{0} x {0} leading submatrix is out of bounds.", order);
            throw new IndexOutOfRangeException(msg);
        }
          order_ = order;
          dataVector_ = new DoubleVector(order_ * (order_-1)/2 + order_);
          int index = 0;
          for(int j = 0; j < order_; j++)
          {
              for(int i = 0; i <= j; i++)
                dataVector_[index++] = A[i,j];
        }
    }

    ///<summary>Constructs an upper triangular matrix from a symmetric matrix.
    /// </summary>
    /// <param name="A">The symmetric matrix.
    /// </param>
    public DoubleUpperTriMatrix(DoubleSymmetricMatrix A)
    : this(A.DataVector, A.Order)
    { }

#endregion Constructors

#region Serialization constructors

    /// <summary>
    /// For serialization purposes.
    /// </summary>
    public DoubleUpperTriMatrix(SerializationInfo si, StreamingContext ctx)
    {
        order_ = (int) si.GetValue(OrderName, typeof(int));
        dataVector_ = (DoubleVector) si.GetValue(DataVectorName, typeof(DoubleVector));
        // Deserialized data must have exactly n(n+1)/2 elements, which is stricter than the public
        // vector constructor.
        if(dataVector_.Length != DataIndex(order_-1, order_-1)+1)
        {
            string msg = string.Format(
                    "Vector of length {0} cannot be made into a square {1}x{1} triangular matrix.",
                    dataVector_.Length, order_);
            throw new MatrixNotSquareException(msg);
        }
    }
#endregion Serialization constructors

#region Public properties

    /// <summary>Gets the number of rows.
    /// </summary>
    /// <returns>The number of rows (same as the number of columns) in the matrix.
    /// </returns>
    public int Rows
    {
        get{ return order_; }
    }

    /// <summary>Gets the number of columns.
    /// </summary>
    /// <returns>The number of columns (same as the number of rows) in the matrix.
    /// </returns>
    public int Cols
    {
        get{ return order_; }
    }

    /// <summary>Gets the order of the matrix.</summary>
    /// <returns>The order (number of rows and columns) of the matrix.</returns>
    public int Order
    {
        get{ return order_; }
    }

    /// <summary>Gets the vector of all the elements in the matrix.</summary>
    /// <returns>A <c>DoubleVector</c> containing all elements in the matrix.</returns>
    /// <remarks><para>This property allows you to manipulate all the data
    /// in the matrix through a <c>DoubleVector</c> object. This can provide a
    /// performance improvement when doing computations on all or part of the
    /// matrix&apos;s data as you can avoid using a <c>foreach</c> or
    /// <c>for</c> loop for common operations on the data.</para></remarks>
    public DoubleVector DataVector
    {
        get { return dataVector_; }
    }
#endregion Public properties

#region Public indexers

    /// <overloads>
    /// <summary>Gets or sets the value of an element with specified indices.</summary>
    /// </overloads>

    /// <summary>Gets or sets the value of an element with specified indices.</summary>
    /// <param name="row">Row index of the matrix value.</param>
    /// <param name="col">Column index of the matrix value.</param>
    /// <returns>The value of the matrix element being referenced.</returns>
    /// <exception cref="NonModifiableElementException">Thrown when attempt is made
    ///	to set the value of an element in the lower triangular region to a
    /// non-zero value.</exception>
    /// <exception cref="IndexOutOfRangeException">Thrown when the indices are
    /// out of bounds.</exception>
    public double this[int row, int col]
    {
        get
        {
            if(row >= order_ || col >= order_)
            {
                string msg = string.Format(
                    "({0},{1}) is out of bounds.", row, col);
                throw new IndexOutOfRangeException(msg);
            }
            // Elements below the diagonal read as 0.0 and have no storage.
            if(row > col) return 0.0;
            return dataVector_[DataIndex(row, col)];
        }
        set
        {
            if(row >= order_ || col >= order_)
            {
                string msg = string.Format(
                    "({0},{1}) is out of bounds.", row, col);
                throw new IndexOutOfRangeException(msg);
            }
            // Below the diagonal only 0.0 may be assigned, and it is ignored. Any other value
            // throws.
            if(row > col)
            {
                // This element is not modifiable, so value better be zero.
                if(value != 0.0)
                {
                    string msg = string.Format(
                        "({0},{1}) is outside the upper triangular region of the matrix.", row, col);
                    throw new NonModifiableElementException(msg);
                }
                // else ignore zero assignment
            }
            else
                dataVector_[DataIndex(row, col)] = value;
        }
    }

#endregion Public indexers

#region Public methods

    /// <summary>Deep copy of this <c>DoubleUpperTriMatrix</c>.</summary>
    /// <remarks><para>The underlying data is copied, so changes to the elements of
    /// the copy will not be reflected in the source.</para></remarks>
    /// <seealso cref="ShallowCopy" />
    public object Clone()
    {
        // Only the data vector is copied, and the order is reused.
        return new DoubleUpperTriMatrix((DoubleVector) dataVector_.Clone(), order_, false);
    }

    /// <summary> Do a deep copy of this <c>DoubleUpperTriMatrix</c>.</summary>
    /// <remarks><para>When this method returns, this matrix is a deep copy of
    /// itself.  That is, neither vector nor matrix slices on this matrix object
    /// will be aliased to any others.</para>
    /// <para>Changes to this object will not be
    /// reflected elsewhere, and changes made elsewhere will not be
    /// reflected here.</para></remarks>
    /// <seealso cref="ShallowCopy" />
    public void DeepenThisCopy()
    {
        dataVector_ = (DoubleVector) dataVector_.Clone();
    }

    /// <summary> Do a shallow copy of the <c>DoubleUpperTriMatrix</c>.</summary>
    /// <remarks><para>Changes to the elements of
    /// the matrix will be reflected in the source.</para>
    /// <para>Care should be taken when using this method, so that a user doesn&apos;t
    /// get inadvertently get aliased references to the same matrix</para></remarks>
    /// <seealso cref="DeepenThisCopy" />
    public DoubleUpperTriMatrix ShallowCopy()
    {
        return new DoubleUpperTriMatrix(dataVector_, order_, false);
    }

    /// <summary>Creates a new <c>DoubleUpperTriMatrix</c> which is a leading
    /// submatrix of this upper triangular matrix.</summary>
    /// <param name="k">The order of the leading submatrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> of order <paramref>k</paramref>
    /// containing the leading <paramref>k</paramref> dimensional submatrix
    /// of the matrix.</returns>
    /// <remarks><para>This routine is useful if you need to recursively calculate
    /// the inverse or determinant of matrices.</para>
    /// <para>Since the elements are stored column by column, the leading
    /// submatrix is a slice of the leading elements of the underlying data
    /// and shares that data with this matrix.</para></remarks>
    public DoubleUpperTriMatrix LeadingSubmatrix(int k)
    {
          if(k > order_)
          {
              string msg = string.Format(
                  "Cannot make a {0}x{0} submatrix from a {1}x{1} matrix",
                  k, order_);
              throw new IndexOutOfRangeException(msg);
          }
          // Uses the leading elements of storage up to the last diagonal entry of column k-1.
          // Because storage is column-major, this is exactly the k-by-k leading block, and it
          // shares storage with this matrix.
          DoubleVector newData = dataVector_[new Range(0, DataIndex(k-1, k-1))];
          return new DoubleUpperTriMatrix(newData, k, false);
    }

    /// <summary>Resizes this matrix to the specified order.</summary>
    /// <param name="order">The order after resizing.</param>
    /// <remarks><para>This operation relocates the underlying data elements
    /// and is computationally expensive for large matrices.</para>
    /// <para> The new matrix is populated with the elements of this matrix
    /// and padded with zeros if needed. </para></remarks>
    public void Resize(int order)
    {
       order_ = order;
       dataVector_.Resize(DataIndex(order_-1, order_-1)+1);
    }

    /// <summary>Prints the matrix as a string.</summary>
    /// <returns>
    /// A formatted string.
    /// </returns>
    /// <overloads>
    /// <summary>
    /// Overloaded. Prints the matrix as a string.
    /// </summary>
    /// </overloads>
    public override string ToString() { return FormatMatrix(false, null); }

    /// <summary>
    /// Formats each element of matrix with the given formatString
    /// and prints it in a string format.
    /// </summary>
    /// <param name="formatString">Valid format string.</param>
    /// <returns>A string formatted as:</returns>
    /// <code>{rows}x{cols} [ e e e ... e e e ]</code>
    /// <returns>
    /// A formatted string.
    /// </returns>
    public string ToString(string formatString)
    {
        return FormatMatrix(true, formatString);
    }

    /// <overloads>
    /// <summary>
    /// Overloaded.
    /// Shows if supplied object is equal to this matrix.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Returns true if these matrices are of the same type and their
    /// corresponding elements are equal.
    /// </summary>
    /// <param name="o">
    /// Object against which this object
    /// is checked/compared for its equality. Must be a
    /// <c>DoubleUpperTriMatrix</c>.
    /// </param>
    /// <returns>
    /// Returns true if supplied object is equal to this.
    /// </returns>
    public override bool Equals(object o)
    {
        // Are they of the same type.
        if(o == null ||
            (o.GetType() != this.GetType()))
            return false;

        DoubleUpperTriMatrix m = (DoubleUpperTriMatrix) o;

        // Are they the same size
        if(m.order_ != order_)
            return false;

        // Check them elementwise

        return dataVector_.Equals(m.DataVector);
    }

    /// <summary>
    /// Gets the hashcode for this <c>DoubleUpperTriMatrix</c> which is the
    /// binary XOR value of the order and the underlying data vector's
    /// hashcode.
    /// </summary>
    public override int GetHashCode()
    {
        // The data vector's hash is combined with the order by XOR.
        int hashCode = dataVector_.GetHashCode();
        hashCode ^= order_;
        return hashCode;
    }

    /// <summary>
    /// For serialization purposes.
    /// </summary>
    /// <param name="si"></param>
    /// <param name="ctx"></param>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand,
        Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
        si.AddValue(OrderName, order_, order_.GetType());
        si.AddValue(DataVectorName, dataVector_, dataVector_.GetType());
    }

    /// <summary>Returns a new <c>DoubleLowerTriMatrix</c> that is the transpose of
    /// this <c>DoubleUpperTriMatrix</c>.</summary>
    /// <returns>A new <c>DoubleLowerTriMatrix</c> that is the transpose of
    /// this matrix.</returns>
    /// <remarks><para>An <c>DoubleUpperTriMatrix</c>'s data elements are
    /// stored column major order and <c>DoubleLowerTriMatrix</c>'s data elements
    /// are stored in row major order.  This method does not copy any data used
    /// to store the elements of the matrix, so it returns a
    /// <c>DoubleLowerTriMatrix</c> which shares the same underlying data as
    /// the <c>DoubleUpperTriMatrix</c>.</para>
    /// </remarks>
    public DoubleLowerTriMatrix Transpose()
    {
         // The returned lower-triangular matrix wraps the same vector, so writes through either
         // matrix are visible in both.
         return new DoubleLowerTriMatrix(dataVector_, order_, false);
    }

    #endregion Public methods

#region Non-public methods
    private string FormatMatrix(bool useFormatString, string formatString)
    {
        double zero = 0.0;
        StringBuilder sb = new StringBuilder();
        string str =
            string.Format("{0}x{1} [ ", order_, order_);
        sb.Append(str);
        for(int i = 0; i < order_; i++)
        {
            for(int j = 0; j < order_; j++)
            {
                // Positions below the diagonal print as zero.
                if(i > j)
                    // Non-modifiable entry
                    if(useFormatString)
                        sb.Append(zero.ToString(formatString));
                    else
                        sb.Append(zero);
                else
                    if(useFormatString)
                        sb.Append(dataVector_[DataIndex(i, j)].ToString(formatString));
                    else
                        sb.Append(dataVector_[DataIndex(i, j)]);

                // separator
                sb.Append(' ');

                // extra space at end of row
                if(j == order_-1 && i < order_-1)
                    sb.Append(' ');
            }
        }
        sb.Append(']');
        return sb.ToString();
    }

    // This assumes that 0 <= r,c <= rows,cols respectively
    private int DataIndex(int r, int c)
    {
        // Column c starts after the 1+2+...+c entries of the earlier columns, which is c(c+1)/2
        // entries. For example (1,2) maps to 3+1 = 4, and (3,3) maps to 6+3 = 9. The formula holds
        // only for r <= c.
        return c*(c+1)/2 + r;
    }

    private int CalculateSize(int l)
    {
        int i = 2*l;
        // Recovers n from the length l = n(n+1)/2 by testing n(n+1) = 2l. For l=6, 2l=12,
        // floor(sqrt 12) = 3 and 3*4 = 12, giving order 3. For l=5, 2l=10, floor(sqrt 10) = 3 and
        // 3*4 != 10, giving -1.
        int size = (int) Math.Floor(Math.Sqrt(i));
        if(size*(size + 1) == i)
            return size;
        return -1;
    }

#endregion Non-public methods

#region Static public methods
    /// <summary>Returns the negation of a matrix.</summary>
    /// <param name="A">The matrix to negate.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> which is the negation of matrix
    ///    <paramref>A</paramref>.</returns>
    public static DoubleUpperTriMatrix Negate(DoubleUpperTriMatrix A)
    {
        return -A;
    }

    /// <summary>Returns the sum of two matrices.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the sum of the
    /// two matrices.</returns>
    public static DoubleUpperTriMatrix Add(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
    {
        return A+B;
    }

    /// <summary>Returns the sum of a matrix and a scalar.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the sum of the matrix
    /// and the scalar.</returns>
    public static DoubleUpperTriMatrix Add(DoubleUpperTriMatrix A, double s)
    {
        return A+s;
    }

    /// <summary>Returns the sum of a scalar and a matrix.</summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the sum of the scalar
    /// and the matrix.</returns>
    public static DoubleUpperTriMatrix Add(double s, DoubleUpperTriMatrix A)
    {
        return A+s;
    }

    /// <summary>Returns the difference of two matrices.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the difference of the
    /// matrices.</returns>
    public static DoubleUpperTriMatrix Subtract(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
    {
        return A-B;
    }

    /// <summary>Returns the difference of a matrix and a scalar.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the difference of the
    /// matrix and the scalar.</returns>
    public static DoubleUpperTriMatrix Subtract(DoubleUpperTriMatrix A, double s)
    {
        return A-s;
    }

    /// <summary>Returns the difference of a scalar and a matrix.</summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the result of subtracting
    /// the matrix from the scalar.</returns>
    public static DoubleUpperTriMatrix Subtract(double s, DoubleUpperTriMatrix A)
    {
        return s-A;
    }

    /// <summary>Returns the product of two matrices.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the product of the
    /// two matrices.</returns>
    /// <remarks><para>Element-by-element multiplication is performed.</para></remarks>
    public static DoubleUpperTriMatrix Multiply(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
    {
        return A*B;
    }

    /// <summary>Returns the product of a matrix and a scalar.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the product of the matrix
    /// and the scalar.</returns>
    public static DoubleUpperTriMatrix Multiply(DoubleUpperTriMatrix A, double s)
    {
        return s*A;
    }

    /// <summary>Returns the product of a scalar and a matrix.</summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the product of the scalar
    /// and the matrix.</returns>
    public static DoubleUpperTriMatrix Multiply(double s, DoubleUpperTriMatrix A)
    {
        return s*A;
    }

    /// <summary>Returns the quotient of two matrices.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the quotient of the
    /// two matrices.</returns>
    /// <remarks><para>Element-by-element division is performed.</para></remarks>
    public static DoubleUpperTriMatrix Divide(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
    {
        return A/B;
    }

    /// <summary>Returns the quotient of a matrix and a scalar.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="s">The scalar.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the result of dividing the
    /// matrix by the scalar.</returns>
    public static DoubleUpperTriMatrix Divide(DoubleUpperTriMatrix A, double s)
    {
        return A/s;
    }

    /// <summary>Returns the quotient of a scalar and a matrix.</summary>
    /// <param name="s">The scalar.</param>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleUpperTriMatrix</c> containing the result of dividing the
    /// scalar by the matrix.</returns>
    /// <remarks><para>Element-by-element division is performed.</para></remarks>
    public static DoubleUpperTriMatrix Divide(double s, DoubleUpperTriMatrix A)
    {
        return s/A;
    }
#endregion Static public methods

#region Casts
    /// <summary>
    /// Converts <c>FloatUpperTriMatrix</c> to a <c>DoubleUpperTriMatrix</c>.
    /// </summary>
    public static implicit operator DoubleUpperTriMatrix(FloatUpperTriMatrix A)
    {
        // Storage is converted element by element with the same order. The constructor used does
        // not check the length.
        return new DoubleUpperTriMatrix((DoubleVector) A.DataVector, A.Rows, false);
    }
#endregion Casts

#region Operator overloads
    /// <summary>Equality operator for matrices.
    /// </summary>
    public static bool operator ==(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
	{
	    // The cast to object avoids recursing into this operator. Two null references compare
	    // equal.
	    if(((object)A) == null)
			return ((object)B) == null;
	    return(A.Equals(B));
	}
    ///<summary>Inequality operator for matrices.
    /// </summary>
    public static bool operator !=(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
    {
        return !(A == B);
    }

  /// <summary>Returns the matrix unchanged.</summary>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the same values as the
  /// original matrix.</returns>
    public static DoubleUpperTriMatrix operator +(DoubleUpperTriMatrix A)
    {
        return A;
    }

  /// <summary>Returns the negation of a matrix.</summary>
  /// <param name="A">The matrix to negate.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> which is the negation of
  /// matrix <paramref>A</paramref>.</returns>
  public static DoubleUpperTriMatrix operator -(DoubleUpperTriMatrix A)
  {
    // Element-wise operations on the packed vector touch only upper-triangle entries. Positions
    // below the diagonal stay implicitly 0, including after adding or subtracting a scalar.
    return new DoubleUpperTriMatrix(-A.dataVector_, A.order_, false);
  }

  /// <summary>Returns the sum of two matrices.</summary>
  /// <param name="A">The first matrix.</param>
  /// <param name="B">The second matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the sum of the
  /// two matrices.</returns>
  public static DoubleUpperTriMatrix operator +(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
  {
// Can't add different sized matrices
if(A.order_ != B.order_)
      throw new MismatchedSizeException("Adding upper triangular matrices", A.order_, B.order_);
// Because both matrices have the same order, their packed vectors line up entry by entry.
return new DoubleUpperTriMatrix(A.dataVector_ + B.dataVector_, A.order_, false);
  }

  /// <summary>Returns the sum of a matrix and a scalar.</summary>
  /// <param name="A">The matrix.</param>
  /// <param name="s">The scalar.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the sum of the
  /// matrix and the scalar.</returns>
  public static DoubleUpperTriMatrix operator +(DoubleUpperTriMatrix A, double s)
  {
return new DoubleUpperTriMatrix(A.dataVector_ + s, A.order_, false);
  }

  /// <summary>Returns the sum of a scalar and a matrix.</summary>
  /// <param name="s">The scalar.</param>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the sum of the scalar
  /// and the matrix.</returns>
  public static DoubleUpperTriMatrix operator +(double s, DoubleUpperTriMatrix A)
  {
    return A + s;
  }

  /// <summary>Returns the difference of two matrices.</summary>
  /// <param name="A">The first matrix.</param>
  /// <param name="B">The second matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the difference of the
  /// matrices.</returns>
  public static DoubleUpperTriMatrix operator -(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
  {
// Can't subtract different matrices
if(A.order_ != B.order_)
      throw new MismatchedSizeException("Subtracting upper triangular matrices", A.order_, B.order_);
return new DoubleUpperTriMatrix(A.dataVector_ - B.dataVector_, A.order_, false);
  }

  /// <summary>Returns the difference of a matrix and a scalar.</summary>
  /// <param name="A">The matrix.</param>
  /// <param name="s">The scalar.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the difference of the
  /// matrix and the scalar.</returns>
  public static DoubleUpperTriMatrix operator -(DoubleUpperTriMatrix A, double s)
  {
return new DoubleUpperTriMatrix(A.dataVector_ - s, A.order_, false);
  }

  /// <summary>Returns the difference of a scalar and a matrix.</summary>
  /// <param name="s">The scalar.</param>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the result of subtracting
  /// the matrix from the scalar.</returns>
  public static DoubleUpperTriMatrix operator -(double s, DoubleUpperTriMatrix A)
  {
return new DoubleUpperTriMatrix(s - A.dataVector_, A.order_, false);
  }

  /// <summary>Returns the product of two matrices.</summary>
  /// <param name="A">The first matrix.</param>
  /// <param name="B">The second matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the product of the
  /// two matrices.</returns>
  public static DoubleUpperTriMatrix operator *(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
  {
// Can't multiply different sized matrices
if(A.order_ != B.order_)
      throw new MismatchedSizeException("Multiplying upper triangular matrices", A.order_, B.order_);
return new DoubleUpperTriMatrix(A.dataVector_ * B.dataVector_, A.order_, false);
  }

  /// <summary>Returns the product of a matrix and a scalar.</summary>
  /// <param name="A">The matrix.</param>
  /// <param name="s">The scalar.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the product of the matrix
  /// and the scalar.</returns>
  public static DoubleUpperTriMatrix operator *(DoubleUpperTriMatrix A, double s)
  {
return new DoubleUpperTriMatrix(A.dataVector_ * s, A.order_, false);
  }

  /// <summary>Returns the product of a scalar and a matrix.</summary>
  /// <param name="s">The scalar.</param>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the product of the scalar
  /// and the matrix.</returns>
  public static DoubleUpperTriMatrix operator *(double s, DoubleUpperTriMatrix A)
  {
    return A * s;
  }

  /// <summary>Returns the quotient of two matrices.</summary>
  /// <param name="A">The first matrix.</param>
  /// <param name="B">The second matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the quotient of the
  /// two matrices.</returns>
  public static DoubleUpperTriMatrix operator /(DoubleUpperTriMatrix A, DoubleUpperTriMatrix B)
  {
// Can't divide different sized matrices
if(A.order_ != B.order_)
      throw new MismatchedSizeException("Dividing upper triangular matrices", A.order_, B.order_);
return new DoubleUpperTriMatrix(A.dataVector_ / B.dataVector_, A.order_, false);
  }

  /// <summary>Returns the quotient of a matrix and a scalar.</summary>
  /// <param name="A">The matrix.</param>
  /// <param name="s">The scalar.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the result of dividing the
  /// matrix by the scalar.</returns>
  public static DoubleUpperTriMatrix operator /(DoubleUpperTriMatrix A, double s)
  {
return new DoubleUpperTriMatrix(A.dataVector_ / s, A.order_, false);
  }

  /// <summary>Returns the quotient of a scalar and a matrix.</summary>
  /// <param name="s">The scalar.</param>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleUpperTriMatrix</c> containing the result of dividing the
  /// scalar by the matrix.</returns>
  public static DoubleUpperTriMatrix operator /(double s, DoubleUpperTriMatrix A)
  {
return new DoubleUpperTriMatrix(s / A.dataVector_, A.order_, false);
  }

#endregion Operator overloads

#region Non-public instance variables

// The diagonal and superdiagonal entries of the first column are stored
// first, followed by the diagonal and superdiagonal entries of the second
// column, etc. Only the upper triangle is stored, in a vector a of
// length n*(n+1)/2:
//
// a0   a1   a3   a6  ...
// 0    a2   a4   a7  ...
// 0    0    a5   a8  ...
// 0    0    0    a9  ...
//
// In general: element (r,c) with r <= c is stored at index c*(c+1)/2 + r.
private int order_;

private DoubleVector dataVector_;


#endregion Non-public instance variables

} // end of DoubleUpperTriMatrix class
} // namespace CenterSpace.NMath.Matrix
