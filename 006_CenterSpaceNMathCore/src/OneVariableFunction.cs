using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A function of one double variable, wrapping a delegate.
  /// </summary>
  [Serializable]
  public class OneVariableFunction : ICloneable
  {
    public OneVariableFunction( NMathFunctions.DoubleUnaryFunction function )
    {
      Function = function;
    }

    /// <summary>The wrapped delegate.</summary>
    public NMathFunctions.DoubleUnaryFunction Function { get; set; }

    /// <summary>The function's value at x.</summary>
    public double Evaluate( double x ) => Function( x );

    /// <summary>A new function wrapping the same delegate.</summary>
    public object Clone() => new OneVariableFunction( Function );
  }
}
