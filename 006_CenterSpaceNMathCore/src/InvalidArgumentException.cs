namespace CenterSpace.NMath.Core;

/// <summary>
/// Signals an argument outside the values a method accepts.
/// </summary>
public class InvalidArgumentException : NMathException
{
    #region Constructors

    public InvalidArgumentException(string s)
        : base(s)
    {
    }

    #endregion
}
