using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{

  /// <summary>
  /// Minimize a function using Brent's method.
  /// </summary>
  [Serializable()]
  public class BrentMinimizer : MinimizerBase, IOneVariableMinimizer, ICloneable, ISerializable
  {

    /// <summary>
    /// Constructs a default <c>BrentMinimizer</c>.
    /// </summary>
    ///
    /// <remarks>
    /// Uses the default tolerance and maximum number of iterations.
    /// </remarks>
    public BrentMinimizer()
      :
      base(DEFAULT_TOLERANCE, DEFAULT_MAX_ITER )
    {}

    /// <summary>
    /// Constructs a <c>BrentMinimizer</c> with a given tolerance.
    /// </summary>
    ///
    /// <param name="tolerance">The desired termination tolerance..</param>
    public BrentMinimizer( double tolerance )
      :
      base( tolerance, DEFAULT_MAX_ITER )
    {}

    /// <summary>
    /// Constructs a <c>BrentMinimizer</c> with a given maximum number
    /// of iterations.
    /// </summary>
    ///
    /// <param name="maxIterations">The desired maximum number of iterations.</param>
    public BrentMinimizer( int maxIterations )
      :
      base( DEFAULT_TOLERANCE, maxIterations )
    {}

    /// <summary>
    /// Constructs a <c>BrentMinimizer</c> with a given tolerance
    /// and maximum number of iterations.
    /// </summary>
    ///
    /// <param name="tolerance">The desired termination tolerance.</param>
    /// <param name="maxIterations">The desired maximum number of iterations.</param>
    public BrentMinimizer( double tolerance, int maxIterations )
      :
      base( tolerance, maxIterations )
    {}

    /// <summary>
    /// The <see cref="BrentMinimizer"/> class constructor used
    /// in deserialization.
    /// </summary>
    /// <param name="si">The <see cref="SerializationInfo"/>.</param>
    /// <param name="ctx">The <see cref="StreamingContext"/>.</param>
    public BrentMinimizer( SerializationInfo si, StreamingContext ctx )
      :
      base( si, ctx )
    {}

    // private default ctor used to create a clone
    private BrentMinimizer( bool ignore )
    {}

    #region ICloneable Members

    /// <summary>
    /// Returns a deep copy (clone) of the <c>BrentMinimizer</c>
    /// </summary>
    /// <returns>The cloned <c>BrentMinimizer</c>.</returns>
    public override object Clone()
    {
      // The bool argument only selects the private constructor; every loop field is then copied by
      // hand.
      BrentMinimizer minimizer = new BrentMinimizer( false );
      minimizer.error_ = error_;
      minimizer.tolerance_ = tolerance_;
      minimizer.iter_ = iter_;
      minimizer.max_ = max_;
      return minimizer;
    }
    #endregion

    #region IOneVariableMinimizer Members

    /// <summary>
    /// Finds a minimum of a function lying between
    /// interval.Min and interval.Max.
    /// </summary>
    ///
    /// <param name="f">The function to minimize.</param>
    /// <param name="interval">The bracket.</param>
    ///
    /// <returns>An approximation of the minimum.</returns>
    public double Minimize( OneVariableFunction f, Interval interval )
    {
      return Minimize( f, interval.Min, interval.Max );
    }

    /// <summary>
    /// Finds a minimum of a function lying between
    /// a and c.
    /// </summary>
    /// <param name="f">The function to minimize.</param>
    /// <param name="a">Lower bound of the bracket</param>
    /// <param name="c">Upper bound of the bracket</param>
    ///
    /// <returns>An approximation of the minimum.</returns>
    public double Minimize( OneVariableFunction f, double a, double c )
    {
      // Supplies the interior point a three-point search needs when only the endpoints are given.
      return Minimize( f, a, AnalysisFunctions.FindInteriorPoint(f, a, c), c );
    }

    /// <summary>
    /// Finds a minimum of a function with a given bracket.
    /// </summary>
    ///
    /// <param name="bracket">The minimum bracket</param>
    ///
    /// <returns>An approximation of the minimum.</returns>
    public double Minimize( Bracket bracket )
    {
      return Minimize( bracket.Function, bracket.Lower, bracket.Interior, bracket.Upper );
    }

    /// <summary>
    /// Finds  a minimum of a function with a given initial guess.
    /// </summary>
    ///
    /// <param name="f">The function to minimize.</param>
    /// <param name="a">Lower bnound of the bracket.</param>
    /// <param name="b">Initial guess.</param>
    /// <param name="c">Upper bound of the bracket.</param>
    ///
    /// <remarks>
    /// This method implments a technique that uses Brent's method with
    /// parabolic interpolation to find a minimum.
    /// </remarks>
    ///
    /// <returns>An approximation of the minimum, found to a given tolerance.</returns>
    public double Minimize( OneVariableFunction f, double a, double b, double c )
    {
      double e = 0, d = 0;     // e will be distance moved on step before last.
      double min, max;
      // Accepts the endpoints in either order; the search works on [min, max].
      if ( a < c ) { min = a; max = c; } else { min = c; max = a; }

      double x, w, v;
      // x is the best point so far, w the second best, v the previous value of w; all start at the
      // guess b.
      x = w = v = b;

      double fw, fx;
      fw = fx = f.Evaluate( x );
      double fv = fw;

      iter_ = 0;

      double m = 0.5 * ( min + max );

      // Main loop
      while ( iter_ < max_ )
      {
        iter_++;      // record iteration count

        // Epsilon keeps the tolerance positive when x is exactly zero.
        double t = tolerance_ * Math.Abs(x) + Double.Epsilon;
        double t2 = 2.0 * t;

        // Stops once the interval [min, max] has shrunk to about 2t around x, i.e. x is within t2
        // of every point in it.
        if ( Math.Abs(x - m) <= ( t2 - 0.5 * (max - min) ) )  break;    // done

        // Construct a trial parabolic fit
        double u;

        // A parabolic step is tried only if the step before last moved farther than t; otherwise
        // the fit is too close to call.
        if ( Math.Abs(e) > t )
        {
          double r = ( x - w ) * ( fx - fv );
          double q = ( x - v ) * ( fx - fw );
          double p = ( x - v ) * q - ( x - w ) * r;
          q = 2.0 * (q-r);
          // Sign of p is folded into q so that d = p / q always points in the right direction with
          // q >= 0.
          if (q > 0.0) p = -p;
          q = Math.Abs( q );
          double ep = e;
          e = d;

          // Reject the parabola if its step is not under half the step before last (to force the
          // shrink), or if it lands outside (min, max).
          if (Math.Abs(p) >= Math.Abs(0.5*q*ep) ||
              p <= q*(min-x) || p >= q*(max-x))
          {
            // Parabolic fit not useful so golden section step
            if (x >= m)
                e = min - x;          // Move to the larger segment
            else
                e = max - x;

            d = AnalysisFunctions.CGOLD * e;            // Golden section step
          }
          else
          {                    // Parabolic fit useful, take a step
            d = p / q;
            u = x + d;

            // Never evaluate within t2 of an end point; step t toward the midpoint instead.
            if (u-min < t2 || max-u < t2)
              d = AnalysisFunctions.Sign(t, m-x);
          }
        }
        else
        {
          // Code reaches here to take a golden section step

          if (x >= m)
                e = min - x;          // Move to the larger segment
          else
                e = max - x;

          d = AnalysisFunctions.CGOLD * e;            // Golden section step
        }

        // Every evaluated point is at least about t from x, so the function is never sampled at
        // two points too close to tell apart.
        if ( Math.Abs(d) >= t2 )
                u = x + d;
        else
                u = x + AnalysisFunctions.Sign( t - Double.Epsilon,  d );

        double fu = f.Evaluate( u );

        // Housekeeping

        if (fu <= fx)
        {
          // u is no worse than x, so x becomes an end point on the side away from u.
          if (u >= x) min = x; else max = x;

          v = w;
          w = x;
          x = u;

          fv = fw;
          fw = fx;
          fx = fu;
        }
        else
        {
            if (u < x) min = u; else max = u;
                
            // w == x and v == x or v == w cover the start, when all three points were equal to b.
            if ( fu <= fw || w == x )
            {
              v = w;
              w = u;
              fv = fw;
              fw = fu;
            }
            else if ( fu <= fv || v == x || v == w )
            {
              v = u;
              fv = fu;
            }

        } // if-else
        
        m = 0.5 * ( min + max );

      } // while ( iter_ < max_ )

      // Relative error estimate from the final interval; dividing by |x| gives infinity or NaN
      // when the minimum is at zero.
      error_ = ( (Math.Abs(x-m) + 0.5 * (max-min) ) * 0.5 - Double.Epsilon )
                                              / Math.Abs(x);

      return x;
    }

    #endregion
  }

}
