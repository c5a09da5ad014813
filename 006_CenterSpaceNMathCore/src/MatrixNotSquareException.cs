namespace CenterSpace.NMath.Core;

/// <summary>
/// Signals a matrix that must be square and is not.
/// </summary>
public class MatrixNotSquareException : NMathException
{
    #region Constructors

    public MatrixNotSquareException(string s)
        : base(s)
    {
    }

    public MatrixNotSquareException(string s, int rows, int cols)
        : base($"{s}: the {rows}x{cols} matrix is not square.")
    {
    }

    #endregion
}
