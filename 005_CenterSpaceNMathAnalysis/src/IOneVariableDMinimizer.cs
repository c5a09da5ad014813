using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Defines whether an algorithm can minimize a one variable valued function.
  /// </summary>
  /// <seealso cref="IOneVariableMinimizer"/>
  public interface IOneVariableDMinimizer
  {
    /// <summary>
    /// Minimizes the specified one variable derivative function over the specified interval.
    /// </summary>
    /// <param name="f">The <see cref="OneVariableFunction"/> to minimize.</param>
    /// <param name="df">The one variable derivative function to use in minimizing.</param>
    /// <param name="interval">The <see cref="Interval"/> over which to minimize the function.</param>
    /// <returns>The minimum of the specified function.</returns>
    double Minimize( OneVariableFunction f, OneVariableFunction df, Interval interval );

    /// <summary>
    /// Minimizes the specified one variable derivative function over the specified interval.
    /// </summary>
    /// <param name="f">The <see cref="OneVariableFunction"/> to minimize.</param>
    /// <param name="df">The one variable derivative function to use in minimizing.</param>
    /// <param name="a">Lower end of minimization range.</param>
    /// <param name="c">Upper end of minimization range.</param>
    /// <returns>The minimum of the specified function.</returns>
    /// <remarks>
    /// <a href="http://www.nr.com">Numerical Recipes in C</a>, second edition - 
    /// page 404: Parabolic Interpolation and Brent's Method in One Dimension
    /// </remarks>
    double Minimize( OneVariableFunction f, OneVariableFunction df, double a, double c );

    /// <summary>
    /// Minimizes the one variable function by searching over the specified bracket
    /// of function points.
    /// </summary>
    /// <param name="bracket">A bracket of three points such that f(x.Lower) > f(x.Middle) and
    /// f(x.Upper) > f(x.Middle).</param>
    /// <param name="df">The one variable derivative function to use in minimizing.</param>
    /// <returns>The minimum of the specified function.</returns>
    double Minimize( Bracket bracket, OneVariableFunction df );

    /// <summary>
    /// Minimizes the one variable function by searching over the specified bracket
    /// of function points.
    /// </summary>
    /// <param name="f">The <see cref="OneVariableFunction"/> to minimize.</param>
    /// <param name="df">The one variable derivative function to use in minimizing.</param>
    /// <param name="a">A point such that f(a) > f(b).</param>
    /// <param name="b">A point such that f(a) > f(b).</param>
    /// <param name="c">A point such that f(c) > f(b).</param>
    /// <returns>The minimum of the specified function.</returns>
    double Minimize( OneVariableFunction f, OneVariableFunction df, double a, double b, double c );
  }

}
