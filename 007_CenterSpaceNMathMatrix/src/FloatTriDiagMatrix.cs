namespace CenterSpace.NMath.Matrix
{

#region Using directives

using System;
using CenterSpace.NMath.Core;

#endregion

/// <summary><c>FloatTriDiagMatrix</c> is a tridiagonal matrix of floats, stored like
/// <c>DoubleTriDiagMatrix</c>: three entries per column (superdiagonal, diagonal,
/// subdiagonal) in a vector of size <c>3*cols</c>.
/// </summary>
[Serializable()]
public class FloatTriDiagMatrix
{

#region Public constructors

    /// <summary>Constructs a zero tridiagonal matrix with the given rows and columns.</summary>
    public FloatTriDiagMatrix(int rows, int cols)
    {
        if(rows < 3)
            throw new InvalidArgumentException(
                "Tridiagonal matrix constructor: number of rows is less than 3.");
        rows_ = rows;
        cols_ = cols;
        dataVector_ = new FloatVector(cols_*3);
    }

    /// <summary>Constructs a tridiagonal matrix on top of the given data vector (not copied).</summary>
    public FloatTriDiagMatrix(FloatVector data, int rows, int cols)
    {
        if(rows < 3)
            throw new InvalidArgumentException(
                "Tridiagonal matrix constructor: number of rows is less 3.");
        if(data.Length < cols*3)
            throw new InvalidArgumentException(
                "Tridiagonal matrix constructor: data vector has too few elements.");
        rows_ = rows;
        cols_ = cols;
        dataVector_ = data;
    }

#endregion Public constructors

#region Public properties

    /// <summary>Gets the number of rows.</summary>
    public int Rows
    {
        get { return rows_; }
    }

    /// <summary>Gets the number of columns.</summary>
    public int Cols
    {
        get { return cols_; }
    }

    /// <summary>Gets the vector of all the elements in the matrix.</summary>
    public FloatVector DataVector
    {
        get { return dataVector_; }
    }

    /// <summary>Gets the element with specified indices; off-band elements are 0.</summary>
    public float this[int row, int col]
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
            if(col - row > 1 || row - col > 1) return 0.0f;
            return dataVector_[2*col + row + 1];
        }
    }

#endregion Public properties

#region Public methods

    /// <summary>Gets the <c>k</c>th diagonal: a view of the data for -1 &lt;= k &lt;= 1,
    /// a new zero vector otherwise.</summary>
    public FloatVector Diagonal(int k)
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
            length = rows_ < cols_-k ? rows_ : cols_-k;
            if(k > 1) return new FloatVector(length);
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
            length = cols_ < rows_+k ? cols_ : rows_+k;
            if(-k > 1) return new FloatVector(length);
            start = 2;
        }
        return dataVector_[new Slice(start, length, 3)];
    }

    /// <summary>Returns a new matrix that is the transpose of this matrix.</summary>
    public FloatTriDiagMatrix Transpose()
    {
        FloatTriDiagMatrix t = new FloatTriDiagMatrix(cols_, rows_);
        Slice slice = Slice.All;
        for(int i = -1; i <= 1; i++)
            t.Diagonal(-i)[slice] = Diagonal(i);
        return t;
    }

#endregion Public methods

#region Private members

    private int rows_;
    private int cols_;
    private FloatVector dataVector_;

#endregion Private members
}
}
