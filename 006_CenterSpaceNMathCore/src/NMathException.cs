using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core;

/// <summary>
/// Base class of the exceptions the library throws.
/// </summary>
[Serializable]
public class NMathException : Exception
{
    #region Constructors

    public NMathException()
    {
    }

    public NMathException(string s)
        : base(s)
    {
    }

    public NMathException(string s, Exception e)
        : base(s, e)
    {
    }

    #endregion

    #region Serialization

    // Needed for serialization
    /// <summary>See base class comments.</summary>
    protected NMathException(SerializationInfo info,
                             StreamingContext context)
        : base(info, context)
    {
    }
    #endregion
}
