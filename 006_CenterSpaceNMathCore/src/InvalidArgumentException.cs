using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core;

/// <summary>
/// Signals an argument outside the values a method accepts.
/// </summary>
[Serializable]
public class InvalidArgumentException : NMathException
{
    #region Constructors

    public InvalidArgumentException()
    {
    }

    public InvalidArgumentException(string s)
        : base(s)
    {
    }

    public InvalidArgumentException(string s, Exception e)
        : base(s, e)
    {
    }

    #endregion

    #region Serialization

    // Needed for serialization
    /// <summary>See base class comments.</summary>
    protected InvalidArgumentException(SerializationInfo info,
                                      StreamingContext context)
        : base(info, context)
    {
    }
    #endregion
}
