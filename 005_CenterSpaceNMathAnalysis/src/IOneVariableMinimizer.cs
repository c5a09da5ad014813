using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Defines whether an algorithm can minimize a one variable valued function.
  /// </summary>
  /// <seealso cref="IOneVariableDMinimizer"/>
  /// <seealso cref="IMultiVariableMinimizer"/>
  /// <seealso cref="IMultiVariableDMinimizer"/>
  public interface IOneVariableMinimizer : ICloneable, ISerializable
  {
    /// <summary>
    /// Minimizes the specified one variable function over the specified interval.
    /// </summary>
    /// <param name="f">The <see cref="OneVariableFunction"/> to minimize.</param>
    /// <param name="interval">The <see cref="Interval"/> over which to minimize the function.</param>
    /// <returns>The minimum of the specified function.</returns>
    double Minimize( OneVariableFunction f, Interval interval );

    /// <summary>
    /// Minimizes the specified one variable function over the specified interval.
    /// </summary>
    /// <param name="f">The one variable function to minimize.</param>
    /// <param name="a">Lower end of minimization range.</param>
    /// <param name="c">Upper end of minimization range.</param>
    /// <returns>The minimum of the specified function.</returns>
    double Minimize( OneVariableFunction f, double a, double c );

    /// <summary>
    /// Minimizes the one variable function by searching over the specified bracket
    /// of function points.
    /// </summary>
    /// <param name="bracket">A bracket of three points such that f(x.Lower) > f(x.Middle) and
    /// f(x.Upper) > f(x.Middle).</param>
    /// <returns>The minimum of the specified function.</returns>
    double Minimize( Bracket bracket );

    /// <summary>
    /// Minimizes the one variable function by searching over the specified bracket
    /// of function points.
    /// </summary>
    /// <param name="f">The one variable function to minimize.</param>
    /// <param name="a">A point such that f(a) > f(b).</param>
    /// <param name="b">A point such that f(a) > f(b).</param>
    /// <param name="c">A point such that f(c) > f(b).</param>
    /// <returns>The minimum of the specified function.</returns>
    double Minimize( OneVariableFunction f, double a, double b, double c );
  }
}
