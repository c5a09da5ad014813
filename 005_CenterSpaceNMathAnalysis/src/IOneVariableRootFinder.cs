using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Defines whether an algorithm can find the root of a one variable valued function.
  /// </summary>
  public interface IOneVariableRootFinder : ICloneable, ISerializable
  {

    /// <summary>
    /// Finds a function root in the specified interval.
    /// </summary>
    /// <param name="f">One variable function.</param>
    /// <param name="interval">An interval whose endpoints are guaranteed to bracket the root.</param>
    /// <returns>A function root.</returns>
    double Find( OneVariableFunction f, Interval interval );

    /// <summary>
    /// Finds a function root in the specified range.
    /// </summary>
    /// <param name="f">One variable function.</param>
    /// <param name="lower">The lower end of the search interval.</param>
    /// <param name="upper">The upper end of the search interval.</param>
    /// <returns>A function root.</returns>
    /// <exception cref="InvalidArgumentException">If the interval <c>[a,b]</c> does not bracket
    /// a root, that is if <c>f(a)</c> and <c>f(b)</c> have the same sign.</exception>
    double Find( OneVariableFunction f, double lower, double upper );
  }
}
