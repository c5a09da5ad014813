using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Defines whether an algorithm can minimize a multi-variable valued function.
  /// </summary>
  /// <seealso cref="IOneVariableMinimizer"/>
  /// <seealso cref="IMultiVariableMinimizer"/>
  /// <seealso cref="IOneVariableDMinimizer"/>
  public interface IMultiVariableDMinimizer : ICloneable, ISerializable
  {
    /// <summary>
    /// Minimizes the supplied multi-variable derivative function given an initial guess for the minimum.
    /// </summary>
    /// <param name="f">The <see cref="MultiVariableFunction"/>.</param>
    /// <param name="df">The derivative functions to use in minimizing the function.</param>
    /// <param name="x">The initial guess as to where the minimum of the specified function lies.</param>
    /// <returns>The minimum of the specified function.</returns>
    DoubleVector Minimize( MultiVariableFunction f, MultiVariableFunction [] df, DoubleVector x );

  }
}
