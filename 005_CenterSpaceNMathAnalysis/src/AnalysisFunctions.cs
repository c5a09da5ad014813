/*
 * Provides numeric helpers for the minimizers: a sign-transfer function, a grid search for a point
 * lower than both ends of an interval, line minimization along a direction, and a backtracking
 * line search. linemin and dlinemin restrict a multi-variable function to the line p + x·d through
 * LineFunction, with DLineFunction giving the directional derivative. They bracket that line from
 * the points 0 and 1, minimize it with a Brent or derivative-Brent minimizer, then turn d into the
 * step actually taken and move p by it. LineSearch works on its own and shortens a trial step
 * until the function drops enough or the step becomes negligible.
 */
using System;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Internal class containing useful functions
  /// </summary>
  internal class AnalysisFunctions : NMathFunctions
  {
    // -------------- Constants and Fields ---------------

    // Golden Ratio
    internal static readonly double GOLD = 1.618033988749895;
    /// <summary>
    /// RGOLD is about 0.618 and CGOLD about 0.382, the two fractions a golden-section split uses to
    /// divide an interval.
    /// </summary>
    internal static readonly double RGOLD = GOLD - 1.0;
    internal static readonly double CGOLD = 1.0 - RGOLD;

    // Line search constants
    private static double ALF = 0.0001;
    /// <summary>
    /// ALF is the fraction of the predicted decrease that LineSearch requires before it accepts a
    /// step; TOLX is the relative change in x below which the search gives up.
    /// </summary>
    private static double TOLX = 1.0e-7;

    #region Internal Static Methods

    /// <summary>
    /// Static function returns the value of x1 times the sign of x2.
    /// </summary>
    internal static double Sign( double x1, double x2 )
    {
      // A zero x2 counts as positive, so Sign(-3, 0) returns 3.
      if ( x2 >= 0.0 )
        return Math.Abs(x1);
      else 
        return -Math.Abs(x1);
    }

    /// <summary>
    /// Pass k samples points spaced dist/2^k apart, starting half a spacing in from lower, so later
    /// passes revisit earlier points. For [0, 8] pass 0 tests 4, pass 1 tests 2 and 6, and pass 2
    /// tests 1, 3, 5 and 7. The first x whose value is below both endpoint values is returned; if
    /// none is found after seven passes, it throws.
    /// </summary>
    internal static double FindInteriorPoint( OneVariableFunction f,
                                              double lower, double upper )
    {
      const int MAX_ITERS = 7;
      if ( lower > upper )
      {
        double temp = lower;
        lower = upper;
        upper = temp;
      }

      double lowerVal = f.Evaluate( lower );
      double upperVal = f.Evaluate( upper );
      int iter = 0;
      double dist = upper - lower;
      double incr;
      bool done = false;

      double x = 0.0;
      for ( ; iter < MAX_ITERS; iter++ )
      {
        incr = dist / Math.Pow( 2.0, iter );
        x = (lower + 0.5*incr);
        for ( ; x < (upper); x += incr )
        {
          if ( f.Evaluate( x ) < lowerVal && f.Evaluate( x ) < upperVal )
          {
            done = true;
            break;
          }
        }
        if ( done )
        {
          break;
        }
      }

      if ( !done )
        throw new NMathException( "Could not find interior point" );
      return x;

    }
    #endregion Internal Static Methods

    #region LineFunction helper class

    private class LineFunction
    {
      private DoubleVectorDoubleFunction
                                        f_ = null;
      private DoubleVector              p_ = null;
      private DoubleVector              d_ = null;
  
      /// <summary>
      /// Holds references to p and d rather than copies, and evaluates f at p + x·d, so the line
      /// parameter x = 0 is p itself.
      /// </summary>
      internal LineFunction( MultiVariableFunction f,
                             DoubleVector p, DoubleVector d )
      {
        f_ = f.Function;
        p_ = p;
        d_ = d;
      }

      internal double Evaluate( double x )
      {
        DoubleVector v = p_ + (x * d_);
        return f_( v );
      }
      
      internal OneVariableFunction Function
      {
        get
        {
          return new OneVariableFunction(
            new DoubleUnaryFunction( Evaluate ) );
        }
      }
    }
   
    #endregion LineFunction helper class

    #region LineMinimization Routines

    internal static void linemin( MultiVariableFunction f,
                                  ref DoubleVector p, ref DoubleVector d,
                                  out double fmin )
    {
      
      double min = LineMinimize( f, p, d );
      // After this, d holds the actual displacement and p the new point; for example, min = 0.5
      // and d = (2, 0) give d = (1, 0) and p shifted by (1, 0).
      d = d * (min);            // (*xi)*=min
      p = p + d;                // p+=xi
      fmin = f.Evaluate(p);     // fret=functn(p)
    }
    
    private static double LineMinimize( MultiVariableFunction f,
                                        DoubleVector p, DoubleVector d )
    {
      var lineFunc = new LineFunction( f, p, d );
      // The bracket search starts from step lengths 0 and 1 along d.
      Bracket bracket = new Bracket( lineFunc.Function, 0.0, 1.0 );

      var lineMin = new BrentMinimizer( 2.0e-8 ); // >= EPS
      return lineMin.Minimize( bracket );
    }

    internal static void dlinemin( MultiVariableFunction f,
                                   MultiVariableFunction[] df,
                                   ref DoubleVector p, ref DoubleVector d,
                                   out double fmin )
    {
      double min = DLineMinimize( f, df, p, d );
      d = d * (min);            // (*xi)*=min
      p = p + d;                // p+=xi
      fmin = f.Evaluate(p);     // fret=functn(p)
    }

    private static double DLineMinimize( MultiVariableFunction f,
                                         MultiVariableFunction[] df,
                                         DoubleVector p, DoubleVector d )
    {
      var lineFunc = new LineFunction( f, p, d );
      Bracket bracket = new Bracket( lineFunc.Function, 0.0, 1.0 );

      var dlineFunc = new DLineFunction( df, p, d );
      var lineMin = new DBrentMinimizer( 2.0e-8 ); // >= EPS
      return lineMin.Minimize( bracket, dlineFunc.Function );
    }
    #endregion LineMinimization Routines

    #region DLineFunction helper class

    private class DLineFunction
    {
      private DoubleVectorDoubleFunction[]
                                        df_;
      private DoubleVector              p_;
      private DoubleVector              xi_;
  
      internal DLineFunction( MultiVariableFunction[] df,
                              DoubleVector p, DoubleVector xi )
      {
        df_ = new DoubleVectorDoubleFunction[df.Length];
        for (int i = 0; i < df.Length; i++ )
          df_[i] = df[i].Function;
        p_ = p;
        xi_ = xi;
      }

      /// <summary>
      /// Returns the dot product of the gradient at p + x·xi with xi, which is the slope along the
      /// line; df needs one entry per component of xi.
      /// </summary>
      internal double Evaluate( double x )
      {
        DoubleVector v = p_ + (x * xi_);
        double sum = 0.0;
        for (int j = 0; j < df_.Length; j++)
          sum += df_[j](v) * xi_[j];
        return sum;
      }
      
      internal OneVariableFunction Function
      {
        get
        {
          return new OneVariableFunction(
            new DoubleUnaryFunction( Evaluate ) );
        }
      }
    }
    #endregion DLineFunction helper class

    #region LineSearch Routines

    /// <summary>
    /// Searches along p from xold, given the value fold and gradient g there. It leaves the chosen
    /// point in x and returns f as last evaluated.
    /// </summary>
    internal static double LineSearch( DoubleVector xold, double fold, 
                                DoubleVector g, DoubleVector p, 
                                ref DoubleVector x, double stpmax,
                                MultiVariableFunction func )
    {
      // Scale the step if it is too big
      double sum = Sum(p * p);
      sum = Math.Sqrt(sum);
      if ( sum > stpmax )
        p = p * stpmax / sum;

      // slope is the directional derivative at step zero and is negative when p points downhill.
      double slope = Sum(g * p);
      
      double test = 0.0;
      double temp;
      int i;
      for ( i = 0; i < p.Length; i++ )
      {
        temp = Math.Abs(p[i]) / Math.Max( Math.Abs(xold[i]), 1.0 );
        if ( temp > test )
          test = temp;
      }

      // test is the largest relative change of any component; for p = (0.5) and xold = (2), test
      // is 0.25 and alamin is 4e-7.
      double alamin = TOLX / test;
      double alam = 1.0;
      double alam2 = 0.0;
      double f = 0.0;
      double tmplam;
      double rhs1 = 0.0;
      double rhs2 = 0.0;
      double a = 0.0;
      double b = 0.0;
      double disc;
      double f2 = 0.0;
      double fold2 = 0.0;
      
      while ( true )
      {
        x = xold + (alam * p);
        f = func.Evaluate( x );
        // When the step has shrunk below alamin, x falls back to xold, but the returned f is still
        // the value at the last trial point.
        if ( alam < alamin )
        {
          // Convergence on xold.
          x = xold;
          break;
        }
        else if ( f <= fold + ALF * alam * slope )
        {
          break;
        }
        else
        {
          // The first backtrack minimizes a quadratic through fold, slope and f(1); fold = 1,
          // slope = -2, f = 3 gives tmplam = 2 / 8 = 0.25.
          if ( alam == 1.0 )
            tmplam = - slope / ( 2.0 * (f - fold - slope) );
          else
          {
            // Later backtracks fit a cubic through the two most recent trials and take its
            // minimizer.
            rhs1 = f - fold - alam * slope;
            rhs2 = f2 - fold2 - alam2 * slope;
            a = (rhs1 / (alam * alam) - rhs2 / (alam2 * alam2))
                / (alam - alam2);
            b = ( -alam2 * rhs1 / (alam * alam) 
                  + alam * rhs2 / (alam2 * alam2))
                / (alam - alam2);
            if ( a == 0.0 )
              tmplam = -slope / (2.0 * b);
            else
            {
              disc = b * b - 3.0 * a * slope;
              if ( disc < 0.0 )
                throw new NMathException( "Internal error." );
              tmplam = ( -b + Math.Sqrt(disc) ) / (3.0 * a);
            }
            // Each step is capped at half of the previous one.
            if ( tmplam > 0.5 * alam )
              tmplam = 0.5 * alam;
          }
        }
        // The previous trial is kept for the next cubic fit.
        alam2 = alam;
        f2 = f;
        fold2 = fold;
        // The 0.1 floor keeps each new step at least a tenth of the last one, so a poor model
        // cannot collapse the step at once.
        alam = Math.Max( tmplam, 0.1 * alam );
      }

      return f;
    }
    #endregion LineSearch Routines
 
  }
}
