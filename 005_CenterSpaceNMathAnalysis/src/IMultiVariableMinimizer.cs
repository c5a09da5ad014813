using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Defines whether an algorithm can minimize a multi-variable valued function.
  /// </summary>
  /// <seealso cref="IOneVariableMinimizer"/>
  /// <seealso cref="IOneVariableDMinimizer"/>
  /// <seealso cref="IMultiVariableDMinimizer"/>
  public interface IMultiVariableMinimizer : ICloneable, ISerializable
  {
    /// <summary>
    /// Minimizes the supplied multi-variable function given an initial guess for the minimum.
    /// </summary>
    /// <param name="f">The <see cref="MultiVariableFunction"/> to be minimized.</param>
    /// <param name="x">The initial guess as to where the minimum of the specified function lies.</param>
    /// <returns>The minimum of the specified function.</returns>
    DoubleVector Minimize( MultiVariableFunction f, DoubleVector x );
  }
}
