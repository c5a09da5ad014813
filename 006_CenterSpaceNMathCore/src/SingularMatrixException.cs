/*
 * Exception type derived from NMathException that adds no state: each constructor, including the
 * protected serialization one, passes its message, inner exception or serialization data straight
 * to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core;

public class SingularMatrixException : NMathException
{
    #region Constructors

    public SingularMatrixException()
    {
    }

    public SingularMatrixException(string s)
        : base(s)
    {
    }

    public SingularMatrixException(string s, Exception e)
        : base(s, e)
    {
    }

    #endregion

    #region Serialization

    // Needed for serialization
    /// <summary>See base class comments.</summary>
    protected SingularMatrixException(SerializationInfo info,
                                      StreamingContext context)
        : base(info, context)
    {
    }
    #endregion
}
