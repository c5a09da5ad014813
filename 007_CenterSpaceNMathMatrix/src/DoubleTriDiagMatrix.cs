namespace CenterSpace.NMath.Matrix
{

#region Using directives

using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

#endregion

/// <summary><c>DoubleTriDiagMatrix</c> is a tridiagonal matrix of doubles.
/// </summary>
/// <remarks>
/// <para>An nxn tridiagonal matrix has the form:</para>
/// <img src="TridiagMatrix.jpg" />
/// </remarks>
/// <requirements>
/// <para>The minimum requirements on the underlying datastructure have
///	<term>no</term> dimensionality restrictions.
/// </para>
/// <para>The elements are stored in a vector of size <c>3*n</c>.
/// The elements are stored column by column, three entries per column:
/// the superdiagonal entry, the diagonal entry, and the subdiagonal entry.
/// For the tridiagonal matrix shown above: </para>
///	<img src="TridiagMatrix1.jpg" />	
/// If a very large (<c>n</c> &gt; <c>Int32.MaxValue</c>) matrix is required, then another
/// underlying data structure will have to be created that is indexable by
/// <c>Int64</c>.
/// </requirements>
/// <preconditions></preconditions>
/// <postconditions></postconditions>
/// <seealso cref="DoubleMatrix" />
/// <seealso cref="DoubleBandMatrix" />
[Serializable()]
public class DoubleTriDiagMatrix :
    ICloneable, ISerializable
{

#region Serialization routines

    // Name for datavector for serialization purposes
    private const string RowsName = "Rows";
    private const string ColsName = "Cols";
    private const string DataVectorName = "DataVector";

#endregion Serialization routines

#region Public constructors

    /// <overloads>
    /// <summary>
    /// Overloaded. Initializes a new instance of the
    /// <c>DoubleTriDiagMatrix</c> class.
    /// </summary>
    /// </overloads>
    ///
    /// <summary>Constructs a tridiagonal matrix with specified number of rows and
    /// columns.</summary>
    /// <param name="rows">Number of rows in the matrix.</param>
    /// <param name="cols">Number of columns in the matrix.</param>
    public DoubleTriDiagMatrix(int rows, int cols)
    {
        // Matrices with fewer than three rows are rejected by every public constructor. This
        // includes the constructor that Clone and ShallowCopy go through.
        if(rows < 3)
            throw new InvalidArgumentException(
                "Tridiagonal matrix constructor: number of rows is less than 3.");
        rows_ = rows;
        cols_ = cols;
        // Allocates three slots per column, for 3*cols in all. The superdiagonal slot of the first
        // column and the subdiagonal slot of the last column are never addressed by DataIndex or
        // the diagonal slices.
        dataVector_ = new DoubleVector(cols_*3);
    }

    /// <summary>Constructs a tridiagonal matrix with specified number of
    /// rows and columns on top of the provided data vector.</summary>
    /// <param name="data">A vector of the tridiagonal matrix values.</param>
    /// <param name="rows">Number of rows in the matrix.</param>
    /// <param name="cols">Number of columns in the matrix.</param>
    public DoubleTriDiagMatrix(DoubleVector data, int rows, int cols)
    {
        if(rows < 3)
            throw new InvalidArgumentException(
                "Tridiagonal matrix constructor: number of rows is less 3.");
        // A longer vector is accepted, and only its first 3*cols entries are addressed. The vector
        // is used as given, not copied, so the matrix and the caller share it.
        if(data.Length < cols*3)
            throw new InvalidArgumentException(
                "Tridiagonal matrix constructor: data vector has too few elements.");
        rows_ = rows;
        cols_ = cols;
        dataVector_ = data;
    }

    /// <summary>Constructs a tridiagonal matrix from another matrix.</summary>
    /// <param name="A">The source of the tridiagonal matrix elements.</param>
    public DoubleTriDiagMatrix(DoubleMatrix A)
    {
        if(A.Rows < 3)
            throw new InvalidArgumentException(
                "Tridiagonal matrix constructor: number of rows is less 3.");
        rows_ = A.Rows;
        cols_ = A.Cols;
        dataVector_ = new DoubleVector(3*cols_);
        // Copies only diagonals -1, 0 and +1 of A, and entries outside the band are dropped. The
        // stored slice lengths follow the same min formulas as A's diagonals, so their lengths
        // match.
        for(int i = -1; i <= 1; i++)
        {
            Slice slice = DiagonalSlice(i);
            dataVector_[slice] = A.Diagonal(i);
        }
    }

    /// <summary>Constructs a tridiagonal matrix from a banded matrix.
    /// <para>The banded matrix must be of size n x n, where n>=3 and have
    /// bands -1, 0, +1 nonzero and all other bands equal to zero.</para></summary>
    /// <param name="A">The banded matrix.</param>
    public DoubleTriDiagMatrix(DoubleBandMatrix A)
    {
        if(A.Rows < 3)
            throw new InvalidArgumentException(
                "Tridiagonal matrix constructor: number of rows is less 3.");
        rows_ = A.Rows;
        cols_ = A.Cols;
        dataVector_ = new DoubleVector(3*cols_);
        for(int i = -1; i <= 1; i++)
        {
            Slice slice = DiagonalSlice(i);
            dataVector_[slice] = A.Diagonal(i);
        }
    }

    /// <summary>
    /// For serialization purposes.
    /// </summary>
    public DoubleTriDiagMatrix(SerializationInfo si, StreamingContext ctx)
    {
        rows_ = (int) si.GetValue(RowsName, typeof(int));
        cols_ = (int) si.GetValue(ColsName, typeof(int));
        dataVector_ = (DoubleVector) si.GetValue(DataVectorName, typeof(DoubleVector));
    }

#endregion Public constructors

#region Public properties

    /// <summary>Gets the number of rows.
    /// </summary>
    public int Rows
    {
        get { return rows_; }
    }

    /// <summary>Gets the number of columns.
    /// </summary>
    public int Cols
    {
        get { return cols_; }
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
    /// <exception cref="NonModifiableElementException">
    /// Thrown when attempt is made to set the value of an element outside the
    /// tridiagonal bands to a non-zero value.</exception>
    /// <exception cref="IndexOutOfRangeException">Thrown when the indices are
    /// out of bounds.</exception>
    public double this[int row, int col]
    {
        get
        {
            if(row >= rows_ || col >= cols_)
            {
                string msg = string.Format(
                    "Tridiagonal matrix indexer: ({0},{1}) is out of bounds.",
                    row, col);
                throw new IndexOutOfRangeException(msg);
            }
            // Off-band elements read as 0.0 without touching storage.
            if(col - row > 1 || row - col > 1) return 0.0;
            return dataVector_[DataIndex(row, col)];
        }
        set
        {
            if(row >= rows_ || col >= cols_)
            {
                string msg = string.Format(
                    "Tridiagonal matrix indexer: ({0},{1}) is out of bounds.",
                    row, col);
                throw new IndexOutOfRangeException(msg);
            }
            // Assigning 0.0 to an off-band element is accepted and ignored. Any other value
            // throws, because there is no storage for it.
            if(col - row > 1 || row - col > 1)
            {
                // These elements are not modifiable, so value better be
                // zero.
                if(value != 0.0)
                {
                    string msg = string.Format(
                        "Tridiagonal matrix indexer: ({0},{1}) is non-modifiable.",
                        row, col);
                    throw new NonModifiableElementException(msg);
                }
                // else ignore zero assignment
            }
            else
            {
                dataVector_[DataIndex(row, col)] = value;
            }
        }
    }

#endregion Public indexers

#region Public methods

    /// <summary>Deep copy of this <c>DoubleTriDiagMatrix</c>.</summary>
    /// <remarks><para>The underlying data is copied, so changes to the elements of
    /// the copy will not be reflected in the source.</para></remarks>
    /// <seealso cref="ShallowCopy" />
    public object Clone()
    {
        // Only the data vector is cloned. Rows and columns are copied as values, and the
        // constructor checks the row count again.
        return new DoubleTriDiagMatrix((DoubleVector) dataVector_.Clone(),
            rows_, cols_);
    }

    /// <summary> Do a shallow copy of the <c>DoubleTriDiagMatrix</c>.</summary>
    /// <remarks><para>Changes to the elements of
    /// the matrix will be reflected in the source.</para>
    /// <para>Care should be taken when using this method, so that a user doesn&apos;t
    /// get inadvertently get aliased references to the same matrix</para></remarks>
    /// <seealso cref="DeepenThisCopy" />
    public DoubleTriDiagMatrix ShallowCopy()
    {
        // The new matrix wraps the same data vector, so element writes through either matrix are
        // visible in both.
        return new DoubleTriDiagMatrix(dataVector_, rows_, cols_);
    }

    /// <summary> Do a deep copy of this <c>DoubleTriDiagMatrix</c>.</summary>
    /// <remarks><para>When this method returns, this matrix is a deep copy of
    /// itself.  That is, neither vector nor matrix slices on this matrix object
    /// will be aliased to any others.</para>
    /// <para>Changes to this object will not be
    /// reflected elsewhere, and changes made elsewhere will not be
    /// reflected here.</para></remarks>
    /// <seealso cref="ShallowCopy" />
    public void DeepenThisCopy()
    {
        // Replaces the data vector with a copy. Views taken earlier through Diagonal or DataVector
        // keep referring to the old storage.
        dataVector_ = (DoubleVector) dataVector_.Clone();
    }

    /// <summary>Creates a new <c>DoubleTriDiagMatrix</c> which is a leading
    /// submatrix from this matrix.</summary>
    /// <param name="k">The size of the leading submatrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> of size <paramref>k</paramref> x
    /// <paramref>k</paramref> containing the first <paramref>k</paramref>
    /// rows and columns from the matrix.</returns>
    /// <remarks><para>This routine is useful is you need to recursively calculate
    /// the inverse or determinant of matrices.</para></remarks>
    public DoubleTriDiagMatrix LeadingSubmatrix(int k)
    {
        // The slice covers the first 3k slots, which are columns 0 to k-1. The submatrix therefore
        // shares storage with this matrix.
        DoubleVector newData = dataVector_[new Slice(0, k*3)];
        return new DoubleTriDiagMatrix(newData, k, k);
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
    /// <c>DoubleTriDiagMatrix</c>.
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

        DoubleTriDiagMatrix m = (DoubleTriDiagMatrix) o;

        // Are they the same size
        if(m.rows_ != rows_ || m.cols_ != cols_)
            return false;

        // Check for equality between the diagonals
        for(int i = -1; i <= 1; i++)
        {
            // Only the three stored diagonals are compared. The unused end slots play no part in
            // equality.
            if(Diagonal(i) != m.Diagonal(i))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Gets the hashcode for this <c>DoubleTriDiagMatrix</c> which is the
    /// binary XOR value of the diagonals' hashcodes, rows and columns.
    /// </summary>
    public override int GetHashCode()
    {
        int hashCode = 0;
        // XORs the hashes of the three diagonals with the row and column counts. Swapping rows and
        // cols yields the same contribution from those two terms.
        for(int i = -1; i <= 1; i++)
            hashCode ^= Diagonal(i).GetHashCode();
        hashCode ^= rows_;
        hashCode ^= cols_;
        return hashCode;
    }

    /// <summary>Gets the vector of elements on the <c>k</c>th diagonal of
    /// matrix<c>A</c>.</summary>
    /// <param name="k">The diagonal desired.  k==0 returns the main diagonal,
    /// k&gt;0 returns the diagonals above the main diagonal, and k&lt;0
    /// returns the diagonals below the main diagonal.</param>
    /// <returns>A <c>DoubleVector</c> containing the
    /// elements from the desired diagonal.</returns>
    /// <exception cref="IndexOutOfRangeException">Thrown when:
    /// <paramref>k</paramref>&gt;<c>Cols</c>-1 or <paramref>k</paramref>&lt;
    /// <c>-Rows</c>+1</exception>
    /// <remarks><para> For the three stored diagonals, the diagonal is returned
    /// as a <c>DoubleVector</c> slice of the underlying data.
    /// Therefore changes to the vector will affect the matrix and vice-versa.
    /// For example it is possible to set the main diagonal (with
    /// <c>Diagonal()[Slice.All] = 0.0</c>) in a matrix. For any other
    /// diagonal a new vector of zeros is returned.</para>
    /// </remarks>
    public DoubleVector Diagonal(int k)
    {
        int start, length;
        if(k >= 0)
        {
            if(k > cols_ - 1)
            {
                string msg = string.Format(
                    "Tridiagonal matrix: diagonal {0} exceeds the number of columns {1}", k, cols_);
                throw new IndexOutOfRangeException(msg);
            }
            // The length is the shorter of the row count and the columns left after the offset.
            // For a 3x3 matrix with k=1 this gives min(3, 2) = 2.
            length = rows_ < cols_-k ? rows_ : cols_-k;
            // Diagonals outside the band are not stored, so a fresh zero vector is returned.
            // Writing to it has no effect on the matrix.
            if(k > 1) return new DoubleVector(length);
            start = k == 0 ? 1 : 3;
        }
        else
        {
            if(-k > rows_ - 1)
            {
                string msg = string.Format(
                    "Tridiagonal matrix: diagonal {0} exceeds the number of rows {1}", k, rows_);
                throw new IndexOutOfRangeException(msg);
            }
            // For k<0 the length is the shorter of the columns and the rows left after the offset.
            // For a 3x3 matrix with k=-1 this gives min(3, 2) = 2.
            length = cols_ < rows_+k ? cols_ : rows_+k;
            if(-k > 1) return new DoubleVector(length);
            start = 2;
        }
        // Every stored diagonal is a stride-3 view into the data vector, so writes through the
        // returned vector change this matrix. The main diagonal starts at 1 (slots 1, 4, 7 hold
        // a00, a11, a22), the superdiagonal at 3 (slots 3, 6 hold a01, a12) and the subdiagonal at
        // 2 (slots 2, 5 hold a10, a21). For 3x3 the lengths are 3, 2 and 2.
        return dataVector_[new Slice(start, length, 3)];
    }

    /// <summary>Gets the main diagonal of matrix <c>A</c>.</summary>
    /// <returns>A <c>DoubleVector</c> containing the elements
    /// from the main diagonal.</returns>
    /// <remarks><para> The diagonal is returned as a <c>DoubleVector</c>
    /// slice of the underlying diagonal container.
    /// Therefore changes to the vector will affect the matrix and vice versa.
    /// For example it is possible to set the main diagonal (with
    /// <c>Diagonal()[Slice.All] = 0.0</c>) in a matrix.</para></remarks>
    public DoubleVector Diagonal()
    {
        return Diagonal(0);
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
        si.AddValue(RowsName, rows_, rows_.GetType());
        si.AddValue(ColsName, cols_, cols_.GetType());
        si.AddValue(DataVectorName, dataVector_, dataVector_.GetType());
    }

    /// <summary>Returns a new <c>DoubleTriDiagMatrix</c> that is the transpose of
    /// this matrix.</summary>
    /// <returns>A new <c>DoubleTriDiagMatrix</c> which is the transpose of this
    /// matrix.</returns>
    /// <remarks>
    /// <para>
    /// Since the transpose of a tridiagonal matrix is also tridiagonal, this
    /// method copies the diagonals of this matrix into a new
    /// <c>DoubleTriDiagMatrix</c>, so the result does not share data with
    /// this matrix.
    /// </para>
    /// </remarks>
    public DoubleTriDiagMatrix Transpose()
    {
        // The result is built with its own new storage, so later changes to either matrix do not
        // affect the other.
        DoubleTriDiagMatrix t = new DoubleTriDiagMatrix(cols_, rows_);
        Slice slice = Slice.All;
        for(int i = -1; i <= 1; i++)
        {
            // Transposing swaps the two off-diagonals. The superdiagonal of this matrix becomes
            // the subdiagonal of the result, and the main diagonal stays where it is.
            t.Diagonal(-i)[slice] = Diagonal(i);
        }
        return t;
    }

    /// <summary>Resizes this matrix to the specified rows and columns.</summary>
    /// <param name="rows">The number of rows after resizing.</param>
    /// <param name="cols">The number of columns after resizing.</param>
    /// <remarks><para>This operation relocates the underlying data elements
    /// and is computationally expensive for large matrices.</para>
    /// <para> The new matrix is populated with the elements of this matrix
    /// and padded with zeros if needed. </para></remarks>
    public void Resize(int rows, int cols)
    {
        // The temporary matrix starts zeroed. Each of its diagonals receives the overlapping
        // prefix of the matching diagonal, and the rest stays zero.
        DoubleTriDiagMatrix resized = new DoubleTriDiagMatrix(rows, cols);
        DoubleVector newDiag, oldDiag;
        Slice leadingSlice = new Slice(0,1), all = Slice.All;
        for(int i = -1; i <= 1; i++)
        {
            newDiag = resized.Diagonal(i);
            oldDiag = Diagonal(i);
            // Copies the shorter length of the two diagonals, so neither slice is read or written
            // past its end.
            if(newDiag.Length <= oldDiag.Length)
            {
                leadingSlice.Set(0, newDiag.Length, 1);
                newDiag[all] = oldDiag[leadingSlice];
            }
            else
            {
                leadingSlice.Set(0, oldDiag.Length, 1);
                newDiag[leadingSlice] = oldDiag[all];
            }

        }
        // The storage is replaced only after all three diagonals are copied. Until then this
        // matrix still reads its old layout.
        dataVector_ = resized.dataVector_;
        rows_ = rows;
        cols_ = cols;
    }

#endregion Public methods

#region Non-public methods
    private string FormatMatrix(bool useFormatString, string formatString)
    {
        double zero = 0.0;
        StringBuilder sb = new StringBuilder();
        string str =
            string.Format("{0}x{1} [ ", rows_, cols_);
        sb.Append(str);
        for(int i = 0; i < rows_; i++)
        {
            for(int j = 0; j < cols_; j++)
            {
                // Off-band positions print as zero because nothing is stored for them.
                if(j-i > 1 || i-j > 1)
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
                if(j == cols_-1 && i < rows_-1)
                    sb.Append(' ');
            }
        }
        sb.Append(']');
        return sb.ToString();
    }

    // This assumes that 0 <= r,c <= rows_,cols_, respectively
    private int DataIndex(int r, int c)
    {
        // Packs (r,c) of the band into the column-by-column triple layout: column c owns slots 3c,
        // 3c+1 and 3c+2. For example (1,0) maps to 2, (0,1) to 3 and (2,1) to 5. Callers must
        // first reject elements off the band, because for those this formula lands in a
        // neighbouring column's slot.
        return 2*c + r + 1;
    }

    // Comparison with another matrix size
    private bool CheckSize(int r, int c)
    {
        return rows_ == r && cols_ == c;
    }

    /// <summary>
    /// Returns a slice representing the diagonal k.
    /// </summary>
    /// <param name="k">
    /// The diagonal index, positve for the super-diagonals, 0 for the diagonal,
    /// and negative for sub-diagonals.
    /// </param>
    private Slice DiagonalSlice(int k)
    {
        int start, length;
        if(k >= 0)
        {
            if(k > 1)
            {
                string msg = string.Format(
                    "Tridiagonal matrix: diagonal {0} exceeds the number of diagonals {1}",
                    k, cols_);
                throw new IndexOutOfRangeException(msg);
            }
            length = rows_ < cols_-k ? rows_ : cols_-k;
            start = k == 0 ? 1 : 3;
        }
        else
        {
            if(-k > 1)
            {
                string msg = string.Format(
                    "Tridiagonal matrix: diagonal slice {0} exceeds the number of diagonals {1}",
                    k, rows_);
                throw new IndexOutOfRangeException(msg);
            }
            length = cols_ < rows_+k ? cols_ : rows_+k;
            start = 2;
        }
        // Uses the same start offsets and stride as Diagonal, but it throws for any diagonal
        // beyond ±1 instead of returning zeros. It is used where a view into storage is required.
        return new Slice(start, length, 3);
    }


#endregion Non-public methods

#region Static public methods
    /// <summary>Returns negation of a matrix.</summary>
    /// <param name="A">The matrix to negate.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> which is the negation of matrix
    /// <paramref>A</paramref>.</returns>
    public static DoubleTriDiagMatrix Negate(DoubleTriDiagMatrix A)
    {
        // Delegates to the unary operator. Named methods and operators share one implementation.
        return -A;
    }

    /// <summary>Returns the sum of two matrices.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the sum of the
    /// two matrices.</returns>
    public static DoubleTriDiagMatrix Add(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
    {
        return A+B;
    }

    /// <summary>Returns the sum of a scalar and a matrix.</summary>
    /// <param name="a">The scalar.</param>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the sum of the scalar
    /// and matrix.</returns>
    public static DoubleTriDiagMatrix Add(double a, DoubleTriDiagMatrix A)
    {
        return a+A;
    }

    /// <summary>Returns the sum of a matrix and a scalar.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="a">The scalar.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the sum of the matrix and
    /// the scalar.</returns>
    public static DoubleTriDiagMatrix Add(DoubleTriDiagMatrix A, double a)
    {
        return A+a;
    }

    /// <summary>Returns the difference of two matrices.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the difference of the
    /// matrices.</returns>
    public static DoubleTriDiagMatrix Subtract(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
    {
        return A-B;
    }

    /// <summary>Returns the difference of a scalar and a matrix.</summary>
    /// <param name="a">The scalar.</param>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the result of subtracting
    /// the matrix from the scalar.</returns>
    public static DoubleTriDiagMatrix Subtract(double a, DoubleTriDiagMatrix A)
    {
        return a-A;
    }

    /// <summary>Returns the difference of a matrix and a scalar.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="a">The scalar.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the difference of the matrix
    /// and the scalar.</returns>
    public static DoubleTriDiagMatrix Subtract(DoubleTriDiagMatrix A, double a)
    {
        return A-a;
    }

    /// <summary>Returns the product of two matrices.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the product of the
    /// two matrices.</returns>
    /// <remarks><para>Element-by-element multiplication is performed.</para></remarks>
    public static DoubleTriDiagMatrix Multiply(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
    {
        return A*B;
    }

    /// <summary>Multiplies a scalar and a matrix.</summary>
    /// <param name="a">The scalar.</param>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the product of the scalar
    /// and the matrix.</returns>
    public static DoubleTriDiagMatrix Multiply(double a, DoubleTriDiagMatrix A)
    {
        return a*A;
    }

    /// <summary>Multiplies a matrix and a scalar.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="a">The scalar.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the product of the matrix
    /// and the scalar.</returns>
    public static DoubleTriDiagMatrix Multiply(DoubleTriDiagMatrix A, double a)
    {
        return A*a;
    }
    /// <summary>Returns the quotient of two matrices.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the quotient of the
    /// matrices.</returns>
    /// <remarks><para>Element-by-element division is performed.</para></remarks>
    public static DoubleTriDiagMatrix Divide(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
    {
        return A/B;
    }

    /// <summary>Returns the quotient of a scalar and a matrix.</summary>
    /// <param name="a">The scalar.</param>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the result of dividing the
    /// scalar by the matrix.</returns>
    /// <remarks><para>Element-by-element division is performed.</para></remarks>
    public static DoubleTriDiagMatrix Divide(double a, DoubleTriDiagMatrix A)
    {
        return a/A;
    }

    /// <summary>Returns the quotient of a matrix and a scalar.</summary>
    /// <param name="A">The matrix.</param>
    /// <param name="a">The scalar.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the result of dividing the
    /// matrix by the scalar.</returns>
    public static DoubleTriDiagMatrix Divide(DoubleTriDiagMatrix A, double a)
    {
        return A/a;
    }
#endregion Static public methods

#region Casts
    /// <summary>
    /// Converts <c>FloatTriDiagMatrix</c> to a <c>DoubleTriDiagMatrix</c>.
    /// </summary>
    public static implicit operator DoubleTriDiagMatrix(FloatTriDiagMatrix A)
    {
        // Storage is converted element by element, keeping the same rows and columns. The result
        // goes through the checking constructor, so fewer than three rows throws.
        return new DoubleTriDiagMatrix((DoubleVector)A.DataVector,A.Rows, A.Cols);
    }
#endregion Casts

#region Operator overloads
    /// <summary>Returns the matrix unchanged.</summary>
    /// <param name="A">The matrix.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> containing the same values as the
    /// original matrix.</returns>
    public static DoubleTriDiagMatrix operator +(DoubleTriDiagMatrix A)
    {
        return A;
    }

    /// <summary>Returns the negation of a matrix.</summary>
    /// <param name="A">The matrix to negate.</param>
    /// <returns>A <c>DoubleTriDiagMatrix</c> which is the negation of
    /// matrix <paramref>A</paramref>.</returns>
    public static DoubleTriDiagMatrix operator -(DoubleTriDiagMatrix A)
    {
        // Only band positions are written. Off-band positions stay at the zero produced by the
        // constructor.
        DoubleTriDiagMatrix m = new DoubleTriDiagMatrix(A.Rows, A.Cols);
        for(int i = 0; i < A.Rows; i++)
        {
            for(int j = 0; j < A.Cols; j++)
            {
                // Skip non-modifiable entries
                if(j-i > 1 || i-j > 1)
                    continue;
                m[i,j] = -A[i,j];
            }
        }
        return m;
    }

    /// <summary>Equality operator for matrices.  Returns true if their
    /// corresponding elements are equal.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>True if <paramref>A</paramref> equals <paramref>B</paramref>.</returns>
    public static bool operator ==(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
	{
	    // The cast to object avoids calling this operator again. Two null references compare
	    // equal, and a null on only one side compares unequal.
	    if(((object)A) == null)
			return ((object)B) == null;
	    return(A.Equals(B));
	}

    ///<summary>Inequality operator for matrices.  Returns false if their
    /// corresponding elements are equal.</summary>
    /// <param name="A">The first matrix.</param>
    /// <param name="B">The second matrix.</param>
    /// <returns>True if <paramref>A</paramref> does not equal <paramref>B</paramref>.</returns>
    public static bool operator !=(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
    {
        return !(A == B);
    }

  /// <summary>Returns the sum of two <c>DoubleTriDiagMatrices</c>.</summary>
  /// <param name="A">The first matrix.</param>
  /// <param name="B">The second matrix.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> containing the sum of the two
  /// matrices.</returns>
  public static DoubleTriDiagMatrix operator +(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
  {
// Can't add size different matrices
if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException("Adding tridiagonal matrices", A.rows_, A.cols_, B.rows_, B.cols_);
// The result starts zeroed. Its diagonal views alias its storage, so the vector operation writes
// straight into ret.
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Add(A.Diagonal(i), B.Diagonal(i), ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the sum of a scalar and a matrix.</summary>
  /// <param name="a">The scalar.</param>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> which is the sum of the scalar
  /// and the matrix.</returns>
  public static DoubleTriDiagMatrix operator +(double a, DoubleTriDiagMatrix A)
  {
// A scalar is added only to the three stored diagonals. Off-band elements of the result still read
// as 0.
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Add(a, A.Diagonal(i), ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the sum of a matrix and a scalar.</summary>
  /// <param name="A">The matrix.</param>
  /// <param name="a">The scalar.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> which is the sum of the
  /// matrix and the scalar.</returns>
  public static DoubleTriDiagMatrix operator +(DoubleTriDiagMatrix A, double a)
  {
    return a+A;
  }

  /// <summary>Returns the difference of two matrices.</summary>
  /// <param name="A">The first matrix.</param>
  /// <param name="B">The second matrix.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> containing the difference of the
  /// matrices.</returns>
  public static DoubleTriDiagMatrix operator -(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
  {
// Can't subtract size different matrices
if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException("Subtracting tridiagonal matrices", A.rows_, A.cols_, B.rows_, B.cols_);
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Subtract(A.Diagonal(i), B.Diagonal(i), ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the difference of a scalar and a matrix.</summary>
  /// <param name="a">The scalar.</param>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> which is the result of subtracting
  /// the matrix from the scalar.</returns>
  public static DoubleTriDiagMatrix operator -(double a, DoubleTriDiagMatrix A)
  {
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Subtract(a, A.Diagonal(i), ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the difference of a matrix and a scalar.</summary>
  /// <param name="A">The matrix.</param>
  /// <param name="a">The scalar.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> containing the difference of the
  /// matrix and the scalar.</returns>
  public static DoubleTriDiagMatrix operator -(DoubleTriDiagMatrix A, double a)
  {
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Subtract(A.Diagonal(i), a, ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the product of two matrices.</summary>
  /// <param name="A">The first matrix.</param>
  /// <param name="B">The second matrix.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> containing the product of the
  /// two matrices.</returns>
  public static DoubleTriDiagMatrix operator *(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
  {
// Can't multiply size different matrices
if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException("Multiplying tridiagonal matrices", A.rows_, A.cols_, B.rows_, B.cols_);
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Multiply(A.Diagonal(i), B.Diagonal(i), ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the product of a scalar and a matrix.</summary>
  /// <param name="a">The scalar.</param>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> containing the product of the scalar
  /// and the matrix.</returns>
  public static DoubleTriDiagMatrix operator *(double a, DoubleTriDiagMatrix A)
  {
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Multiply(a, A.Diagonal(i), ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the product of a matrix and a scalar.</summary>
  /// <param name="A">The matrix.</param>
  /// <param name="a">The scalar.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> containing the product of the matrix
  /// and the scalar.</returns>
  public static DoubleTriDiagMatrix operator *(DoubleTriDiagMatrix A, double a)
  {
    return a*A;
  }

  /// <summary>Returns the quotient of two matrices.</summary>
  /// <param name="A">The first matrix.</param>
  /// <param name="B">The second matrix.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> containing the quotient of the
  /// two matrices.</returns>
  public static DoubleTriDiagMatrix operator /(DoubleTriDiagMatrix A, DoubleTriDiagMatrix B)
  {
// Can't divide size different matrices
if(!A.CheckSize(B.rows_, B.cols_))
      throw new MismatchedSizeException("Dividing tridiagonal matrices", A.rows_, A.cols_, B.rows_, B.cols_);
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Divide(A.Diagonal(i), B.Diagonal(i), ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the quotient of a scalar and a matrix.</summary>
  /// <param name="a">The scalar.</param>
  /// <param name="A">The matrix.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> which is the result of dividing the
  /// scalar by the matrix.</returns>
  public static DoubleTriDiagMatrix operator /(double a, DoubleTriDiagMatrix A)
  {
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Divide(a, A.Diagonal(i), ret.Diagonal(i));
return ret;
  }

  /// <summary>Returns the quotient of a matrix and a scalar.</summary>
  /// <param name="A">The matrix.</param>
  /// <param name="a">The scalar.</param>
  /// <returns>A <c>DoubleTriDiagMatrix</c> containing the result of dividing the
  /// matrix by the scalar.</returns>
  public static DoubleTriDiagMatrix operator /(DoubleTriDiagMatrix A, double a)
  {
DoubleTriDiagMatrix ret = new DoubleTriDiagMatrix(A.rows_, A.cols_);
for(int i = -1; i <= 1; i++)
    DoubleVector.Divide(A.Diagonal(i), a, ret.Diagonal(i));
return ret;
  }

#endregion Operator overloads

#region Non-public instance variables

private int rows_;
private int cols_;

// The elements are stored column by column, three entries per column:
// the superdiagonal entry, the diagonal entry, and the subdiagonal entry.
// Element (r,c) of the band is stored at index 2*c + r + 1. The superdiagonal
// slot of the first column and the subdiagonal slot of the last column are
// unused. The ordering of the vector looks like:
//
// index: 0 1   2   3   4   5   6   7   8
// data: [-, a00, a10, a01, a11, a21, a12, a22, a32]
//
// where aij corresponds to A[i,j]

private DoubleVector dataVector_;


#endregion Non-public instance variables

} // end of DoubleTriDiagMatrix class
} // namespace CenterSpace.NMath.Matrix
