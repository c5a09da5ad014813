using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  #region VariableMetricMinimizer Class

  /// <summary>
  /// Minimizes a multi-variable funcion using the Variable Metric function minimization
  /// method using the supplied derivative functions.
  /// </summary>
  [Serializable]
  public class VariableMetricMinimizer  : MinimizerBase, IMultiVariableDMinimizer
  {
    #region Constructors

    /// <summary>
    /// Constructs a VariableMetricMinimizer using the default tolerance and default maximum
    /// number of Iterations.
    /// </summary>
    public VariableMetricMinimizer() :
      base( MinimizerBase.DEFAULT_TOLERANCE, MinimizerBase.DEFAULT_MAX_ITER ) { }

    /// <summary>
    /// Constructs a VariableMetricMinimizer using the specified tolerance and the default maximum
    /// number of Iterations.
    /// </summary>
    /// <param name="tolerance">The tolerance.</param>
    public VariableMetricMinimizer( double tolerance ) : base( tolerance, MinimizerBase.DEFAULT_MAX_ITER ) { }

    /// <summary>
    /// Constructs a VariableMetricMinimizer using the default tolerance and the specified maximum
    /// number of iterations.
    /// </summary>
    /// <param name="maxIterations">The maximum number of iterations.</param>
    public VariableMetricMinimizer( int maxIterations ) : base( MinimizerBase.DEFAULT_TOLERANCE, maxIterations ) { }

    /// <summary>
    /// Constructs a VariableMetricMinimizer using the specified tolerance and the specified maximum
    /// number of Iterations.
    /// </summary>
    /// <param name="tolerance">The tolerance.</param>
    /// <param name="maxIterations">The maximum number of iterations.</param>
    public VariableMetricMinimizer( double tolerance, int maxIterations ) :
      base( tolerance, maxIterations ) { }

    /// <summary>
    /// Constructs a VariableMetricMinimizer by deserializing.
    /// </summary>
    /// <param name="si">The SerializationInfo.</param>
    /// <param name="ctx">The StreamingContext.</param>
    public VariableMetricMinimizer( SerializationInfo si, StreamingContext ctx ) : base( si, ctx ) { }

    /// <summary>
    /// This constructor skips the base tolerance and iteration setup. Clone fills in those fields
    /// directly.
    /// </summary>
    private VariableMetricMinimizer( bool ignore ) { }

    #endregion // Constructors

    #region ICloneable Implementation

    /// <inheritdoc/>
    public override object Clone()
    {
      VariableMetricMinimizer clone = new VariableMetricMinimizer( false );
      clone.error_ = error_;
      clone.tolerance_ = tolerance_;
      clone.iter_ = iter_;
      clone.max_ = max_;
      return clone;
    }

    #endregion

    #region IMultiVariableDMinimizer Members
    /// <summary>
    /// Minimizes the supplied multi-variable function given an initial guess for the minimum.
    /// </summary>
    /// <param name="f">The <see cref="MultiVariableFunction"/> to minimize.</param>
    /// <param name="df">The derivative functions to minimize.</param>
    /// <param name="x">The initial guess as to where the minimum of the specified function lies.</param>
    /// <returns>The minimum of the specified function.</returns>
    public DoubleVector Minimize( MultiVariableFunction f, MultiVariableFunction [] df, DoubleVector x )
    {
      error_ = Double.MaxValue;
      iter_ = 0;

      DoubleVector dg = new DoubleVector( x.Length );
      DoubleVector g = new DoubleVector( x.Length );
      DoubleVector hdg = new DoubleVector( x.Length );
      DoubleMatrix hessian = new DoubleMatrix( x.Length, x.Length );
      // The inverse-Hessian estimate starts as the identity, so the first step is steepest descent
      // along -g.
      hessian.Diagonal().Set( Slice.All, 1.0 );
      DoubleVector pnew = new DoubleVector( x.Length );
      DoubleVector xi = new DoubleVector( x.Length );

      double sumxi;
      double fp = f.Evaluate( x );
      // The loop reads df.Length entries, and later loops write g by x.Length, so df must supply
      // one partial derivative per coordinate.
      for ( int i = 0; i < df.Length; i++ ) g[i] = df[i].Evaluate( x );
      double den, fac, fad, fae;
      double sum = 0.0;
      xi = -g;
      sum = NMathFunctions.Sum( x * x );
      // This caps the line-search step size. For example, with x = (3, 4) and |x| = 5 > 2
      // coordinates, the cap is 100 * 5 = 500; with x = 0 in 2D, it is 100 * 2 = 200.
      double stepmax = STEP_MAX * Math.Max( Math.Sqrt( sum ), (double) x.Length );

      while ( iter_ < max_ ) {
        iter_++;
        // Do the line search
        double fret;
        fret = AnalysisFunctions.LineSearch( x, fp, g, xi, ref pnew, stepmax, f );
        fp = fret;
        // After this line, xi holds the step actually taken. The line search may shorten the
        // proposed direction, so the step is recomputed from pnew.
        xi = pnew - x;
        x = pnew;

        // Test for convergence of x
        double test = 0;
        for ( int i = 0; i < x.Length; i++ ) {
          // The step is measured relative to max(|x|, 1), so coordinates near zero are judged by
          // absolute change and large ones by relative change.
          double temp = Math.Abs( xi[i] ) / Math.Max( Math.Abs( x[i] ), 1.0 );
          if ( temp > test ) test = temp;
        }
        error_ = test;
        if ( test < TOL_X ) {
          break;
        }

        // Save the old gradient and get the new gradient
        dg = (DoubleVector) g.Clone();
        for ( int i = 0; i < x.Length; i++ ) g[i] = df[i].Evaluate( x );
        // Now test for convergence of f
        test = 0.0;
        // den is at least 1, so a function value near zero or negative does not inflate the scaled
        // gradient test.
        den = Math.Max( fret, 1.0 );
        for ( int i = 0; i < x.Length; i++ ) {
          double temp = Math.Abs( g[i] ) * Math.Max( Math.Abs( x[i] ), 1.0 ) / den;
          if ( temp > test ) test = temp;
        }
        error_ = test;
        if ( test < tolerance_ ) {
          break;
        }

        // Comput the difference of gradients
        dg = g - dg;

        // and the matrix times the gradient
        for ( int i = 0; i < hdg.Length; i++ ) {
          hdg[i] = 0.0;
          for ( int j = 0; j < dg.Length; j++ ) {
            hdg[i] += hessian[i, j] * dg[j];
          }
        }

        // Calculate dot product
        sumxi = NMathFunctions.Sum( xi * xi );
        fac = NMathFunctions.Sum( dg * dg );
        fad = NMathFunctions.Sum( dg * hdg );
        fae = NMathFunctions.Sum( dg * xi );
        // The update runs only when fae is positive and not tiny compared with |dg| and |xi|. This
        // avoids dividing by a near-zero curvature term; when skipped, the previous Hessian
        // estimate is kept.
        if ( fae > 0.0 && fae * fae > System.Double.Epsilon * fac * sumxi ) {
          // Calculate more dot products
          fae = 1.0 / fae;
          double fadInverse = 1.0 / fad;
          dg = fae * xi - fadInverse * hdg;

          // Update Hessian matrix
          for ( int i = 0; i < xi.Length; i++ ) {
            for ( int j = 0; j < xi.Length; j++ ) {
              hessian[i, j] += fae * xi[i] * xi[j] -
                fadInverse * hdg[i] * hdg[j] + fad * dg[i] * dg[j];
            }
          }
        }

        // Calculate the next move direction
        for ( int i = 0; i < xi.Length; i++ ) {
          // The new direction is -H*g, which uses the updated estimate and the gradient at the new
          // point.
          xi[i] = 0.0;
          for ( int j = 0; j < xi.Length; j++ ) {
            xi[i] -= hessian[i, j] * g[j];
          }
        }
      }
      // If the iteration limit is reached before either test passes, the last point is returned
      // without any signal. Callers should check the error and iteration state held in the base
      // class.
      return x;
    }
    #endregion

    #region Private Fields

    private static double STEP_MAX = 100.0;
    private static double TOL_X = 2e-323;

    #endregion // Private Fields
  }

  #endregion // VariableMetricMinimizer Class
}
