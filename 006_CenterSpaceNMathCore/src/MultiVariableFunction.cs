using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A function of several double variables, given as a vector, wrapping a delegate.
  /// </summary>
  [Serializable]
  public class MultiVariableFunction : ICloneable
  {
    public MultiVariableFunction( NMathFunctions.DoubleVectorDoubleFunction function )
    {
      Function = function;
    }

    /// <summary>The wrapped delegate.</summary>
    public NMathFunctions.DoubleVectorDoubleFunction Function { get; set; }

    /// <summary>The function's value at x.</summary>
    public double Evaluate( DoubleVector x ) => Function( x );

    /// <summary>A new function wrapping the same delegate.</summary>
    public object Clone() => new MultiVariableFunction( Function );
  }
}
