using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core;

/// <summary>
/// Signals a matrix that must be square and is not.
/// </summary>
[Serializable]
public class MatrixNotSquareException : NMathException
{
    #region Constructors

    public MatrixNotSquareException()
    {
    }

    public MatrixNotSquareException(string s)
        : base(s)
    {
    }

    public MatrixNotSquareException(string s, Exception e)
        : base(s, e)
    {
    }

    public MatrixNotSquareException(string s, int rows, int cols)
        : base($"{s}: the {rows}x{cols} matrix is not square.")
    {
    }

    #endregion

    #region Serialization

    // Needed for serialization
    /// <summary>See base class comments.</summary>
    protected MatrixNotSquareException(SerializationInfo info,
                                      StreamingContext context)
        : base(info, context)
    {
    }
    #endregion
}
