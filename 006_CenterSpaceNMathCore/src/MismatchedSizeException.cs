/*
 * An NMathException for operands whose sizes disagree; each constructor but the first builds its
 * message from the operation named in s and the given sizes.
 */
namespace CenterSpace.NMath.Core;

/// <summary>
/// Signals operands whose sizes do not agree.
/// </summary>
public class MismatchedSizeException : NMathException
{
    #region Constructors

    public MismatchedSizeException(string s)
        : base(s)
    {
    }

    public MismatchedSizeException(string s, int length1, int length2)
        : base($"{s}: sizes {length1} and {length2} do not match.")
    {
    }

    public MismatchedSizeException(string s, int length1, int length2, int length3)
        : base($"{s}: sizes {length1}, {length2} and {length3} do not match.")
    {
    }

    /// <summary>
    /// Takes two matrix shapes. For example, ("Solve", 2, 3, 4, 1) gives "Solve: a 2x3 and a 4x1
    /// matrix do not match."
    /// </summary>
    public MismatchedSizeException(string s, int rows1, int cols1, int rows2, int cols2)
        : base($"{s}: a {rows1}x{cols1} and a {rows2}x{cols2} matrix do not match.")
    {
    }

    #endregion
}
