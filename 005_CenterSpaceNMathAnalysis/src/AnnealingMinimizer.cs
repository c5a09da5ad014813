using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Multi-variable function minimization via simulated 
  /// annealing.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The simplex method that is used in this minimizer is the
  /// downhill simplex method of Nelder and Mead.
  /// </para>
  /// <para>
  /// Annealing is a way of adding an element of randomness to 
  /// the simplex minimization.  It adds the capability of jumping
  /// from a local minimum to another point.
  /// </para>
  /// <para>
  /// In addition to the required parameters, the temperature schedules also
  /// take a "tolerance" parameter.
  /// A minimization step is considered complete when
  /// the error of the current simplex is less than the tolerance criterion:
  /// </para>
  /// <code>
  /// Error = 10.0
  ///   * (Max(FunctionValues) - Min(FunctionValues))
  ///   / (Abs(Max(FunctionValues)) + Abs(Min(FunctionValues)));
  /// if ( Error &lt; tolerance )
  ///    done = true;
  /// </code>
  /// <para>
  /// This is the same error criterion that is used in the "AmoebaFit" procedure
  /// in "Numerical Recipes in C" <see href="#ReferenceListNote" />.
  /// </para>
  /// </remarks>
  [Serializable]
  public class AnnealingMinimizer : IMultiVariableMinimizer, ISerializable, ICloneable
  {
    private const string ScheduleName = "Schedule";
    private const string RandomName = "Random";
    private const string KeepHistoryName = "KeepHistory";
    private const string HistoryName = "History";
    private const string ErrorName = "Error";

    #region Public Static Properties

    /// <summary>
    /// The default random number generator for annealing.
    /// </summary>
    public static RandomNumberGenerator DefaultRandomNumberGenerator
    {
      get { return DEFAULT_RANDOM_NUMBER_GENERATOR; }
      set {DEFAULT_RANDOM_NUMBER_GENERATOR = value; }
    }
    #endregion Public Static Properties

    #region Public Constructors

    /// <summary>
    /// Constructs an annealing minimizer that uses the given annealing
    /// schedule and uses the default random number generator
    /// </summary>
    /// <param name="schedule">annealing schedule for the minimizer</param>
    public AnnealingMinimizer( AnnealingScheduleBase schedule )
    {
      schedule_ = schedule;
      // All minimizers built with this constructor share the one default generator instance unless
      // replaced.
      rand_ = DEFAULT_RANDOM_NUMBER_GENERATOR;
    }
    #endregion

    #region Deserialization Constructor

    /// <summary>
    /// Deserialization constructor for <see cref="AnnealingMinimizer"/>.
    /// </summary>
    public AnnealingMinimizer( SerializationInfo si,
                               StreamingContext ctx )
    {
      schedule_ = (AnnealingScheduleBase) si.GetValue( ScheduleName,
        typeof(AnnealingScheduleBase) );
      rand_ = (RandomNumberGenerator) si.GetValue(RandomName,
        typeof(RandomNumberGenerator));
      keepHistory_ = si.GetBoolean(KeepHistoryName);
      // History is written only when KeepHistory was true, so it is read back under the same
      // condition.
      if ( keepHistory_ )
        history_ = (AnnealingHistory) si.GetValue( HistoryName,
          typeof(AnnealingHistory) );
      error_ = si.GetDouble( ErrorName );
    }

    // Private constructor needed by Clone method.
    private AnnealingMinimizer( bool ignore ) {}
    #endregion

    #region Public properties

    /// <summary>The random number generator used by this annealing minimizer.</summary>
    public RandomNumberGenerator RandomNumberGenerator
    {
      get { return rand_; }
      set { rand_ = value; }
    }

    /// <summary>
    /// The history of the minimizer, recorded if the KeepHistory property
    /// is set to true.  Otherwise it is null.
    /// </summary>
    public AnnealingHistory History
    {
      get { return history_; }
    }

    /// <summary>
    /// The annealing schedule used by this minimizer.
    /// </summary>
    public AnnealingScheduleBase Schedule
    {
      get { return schedule_; }
      set { schedule_ = value; }
    }

    /// <summary>
    /// Indicates if minimization history is kept, default false.  Setting to
    /// false will improve performance of minimization.
    /// </summary>
    /// <remarks>
    /// <p>If true, the history list is recorded.</p>
    /// </remarks>
    public bool KeepHistory
    {
      get { return keepHistory_; }
      set { keepHistory_ = value; }
    }

    /// <summary>
    /// The error for last annealing step.
    /// </summary>
    public double Error
    {
      get { return error_; }
    }
    /// <summary>
    /// Return true if specified tolerance is met.
    /// </summary>
    public bool ToleranceMet
    {
      // Before any minimization error_ is Double.MaxValue, so this is false.
      get { return error_ <= schedule_.Tolerance; }
    }

    #endregion Public properties

    #region Public Methods

    /// <summary>
    /// Clone method.
    /// </summary>
    /// <returns>A deep copy of this object.</returns>
    public object Clone()
    {
      AnnealingMinimizer minimizer = new AnnealingMinimizer(false);
      minimizer.schedule_ = schedule_.Clone() as AnnealingScheduleBase;
      minimizer.rand_ = rand_.Clone() as RandomNumberGenerator;
      if ( history_ == null )
        minimizer.history_ = null;
      else
        minimizer.history_ = history_.Clone() as AnnealingHistory;
      minimizer.keepHistory_ = keepHistory_;
      minimizer.error_ = error_;
      return minimizer;
    }
    #endregion Public Methods

    #region IMultiVariableMinimizer Members
    /// <summary>
    /// Minimize an m-dimensional multi-variable function using a simplex method
    /// with simulated annealing.
    /// </summary>
    /// <param name="f">multi-variable function to minimize.</param>
    /// <param name="x">starting point for minimization.</param>
    /// <returns>vector that minimizes function.</returns>
    public DoubleVector Minimize( MultiVariableFunction f, DoubleVector x )
    {
      // initialize simplex
      DoubleMatrix simplex = new DoubleMatrix(x.Length + 1, x.Length);
      // Initial simplex has n+1 rows: the start point plus one vertex per coordinate shifted by
      // 1.0; e.g. for x = (2, 5) the rows are (2,5), (3,5), (2,6).
      simplex.Row(0)[Slice.All] = x;
      for ( int i = 1; i < simplex.Rows; i++ )
      {
        simplex.Row(i)[Slice.All] = x;
        simplex[i,i-1] = simplex[i,i-1] + 1.0f;
      }

      // A new history replaces any previous one for each call.
      if ( keepHistory_ )
        history_ = new AnnealingHistory(f);

      DoubleVector minPoint = null;
      double minValue = Double.MaxValue;

      // initialize a step with initial simplex, set temp to zero
      AnnealingHistory.Step step = new AnnealingHistory.Step();
      step.SetSimplex(simplex);

      // Runs every step of the schedule; the schedule produces each new step from the previous
      // one, carrying the simplex forward.
      while ( schedule_.CurrentStep < schedule_.Steps )
      {
        step = schedule_.Next(step);
        if ( keepHistory_ )
          step.SetSimplex( (DoubleMatrix) step.Simplex.Clone() );
        MinimizeStep(f, rand_, schedule_.Tolerance, step);
        if ( keepHistory_ )
          history_.Steps.Add(step);
        // Keeps the best point over all steps, which need not come from the last step.
        if ( step.MinimumValue < minValue )
        {
          minPoint = step.MinimumPoint;
          minValue = step.MinimumValue;
        }
      }

      // reset schedule
      schedule_.Reset();

      // Error reports only the final step, not the step that gave the returned point.
      error_ = step.Error;
      // Null if no step ever evaluated a point below Double.MaxValue, for example when the
      // schedule has zero steps.
      return minPoint;
    }
    #endregion IMultiVariableMinimizer Members

    #region ISerializable Members

    /// <summary>
    /// Serialization method for <see cref="AnnealingMinimizer"/>.
    /// </summary>
    public void GetObjectData( SerializationInfo si,
                               StreamingContext ctx )
    {
      si.AddValue( ScheduleName, schedule_ );
      si.AddValue( RandomName, rand_ );
      si.AddValue( KeepHistoryName, keepHistory_ );
      if ( keepHistory_ )
        si.AddValue( HistoryName, history_ );
      si.AddValue( ErrorName, error_ );
    }
    #endregion ISerializable Members

    #region Protected Fields

    /// <summary>
    /// Annealing schedule.
    /// </summary>
    protected AnnealingScheduleBase schedule_;

    /// <summary>
    /// The random number generator.
    /// </summary>
    protected RandomNumberGenerator rand_;

    /// <summary>
    /// Set to true to ask algorithm to keep track of history. Typically only
    /// done for 2-dimensional minimizations which can be plotted
    /// to examine the annealing minimization process.
    /// </summary>
    protected bool keepHistory_ = false;

    /// <summary>
    /// History of points used during minimization, used
    /// for displaying annealing process.
    /// </summary>
    protected AnnealingHistory history_ = null;

    /// <summary>
    /// Error for minimization.
    /// </summary>
    protected double error_ = Double.MaxValue;

    private static RandomNumberGenerator DEFAULT_RANDOM_NUMBER_GENERATOR =
      new RandGenMTwist();

    #endregion Protected Fields

    #region Internal methods

    /// <summary>
    /// Nelder-Mead downhill simplex on step.Simplex with thermal noise: stored vertex values get a
    /// positive random term and trial values a negative one, so worse moves are sometimes accepted.
    /// Stops when the error drops below tolerance or the iteration budget is used up; needs at
    /// least two vertices.
    /// </summary>
    internal static DoubleVector MinimizeStep( MultiVariableFunction f,
                       RandomNumberGenerator rand, double tolerance,
                       AnnealingHistory.Step step )
    {
      int ihi = 0, ilo = 0;

      double ylo, ynhi, yhi, ysave, ytry;

      DoubleVector psum = NMathFunctions.Sum( step.Simplex );
      // y holds the noise-free function value at each vertex, one per simplex row.
      DoubleVector y = step.Simplex.Transpose().ApplyColumns( f.Function );
      while ( true )
      {
        ilo = 0;

        ihi = 1;
        ylo = y[0];
        if ( step.Temperature > 0.0 )
          ylo -= step.Temperature * Math.Log( rand.NextDouble() );
        ynhi = ylo;
        yhi = y[1];
        if ( step.Temperature > 0.0 )
          yhi -= step.Temperature * Math.Log( rand.NextDouble() );
        if ( ylo > yhi )
        {
          ihi = 0;
          ilo = 1;
          ynhi = yhi;
          yhi = ylo;
          ylo = ynhi;
        }
        
        for ( int i = 2; i < y.Length; i++ )
        {
          ytry = y[i];
          if ( step.Temperature > 0.0 )
            ytry -= step.Temperature * Math.Log( rand.NextDouble() );
          if ( ytry <= ylo )
          {
            ilo = i;
            ylo = ytry;
          }
          if ( ytry > yhi )
          {
            ynhi = yhi;
            ihi = i;
            yhi = ytry;
          }
          else if ( ytry > ynhi )
            ynhi = ytry;
        }

        // Relative spread between the noisy highest and lowest values, scaled by 10 as in the
        // documented criterion.
        step.SetError( 10.0 * MinimizerBase.CalculateError( yhi, ylo ) );

        if ( step.Error < tolerance || step.Iterations >= step.MaximumIterations )
        {
          // Smallest value is at row ilo
          double save = y[0];
          y[0] = y[ilo];
          y[ilo] = save;

          DoubleVector save2 = (DoubleVector)step.Simplex.Row(0).Clone();
          step.Simplex[0,Slice.All] = step.Simplex[ilo,Slice.All];
          step.Simplex[ilo,Slice.All] = save2;
          break;
        }

        // Counts two evaluations for reflection plus expansion; the else branch at the bottom
        // takes one back when only the reflection ran.
        step.SetIterations(step.Iterations + 2);
        
        /**
         * Begin a new iteration.  First extrapolate by factor -1
         * through the face of the simplex across from the high point,
         * i.e., reflect the simplex form the high point
         **/

        ytry = reflect( f, rand, ref y, ref psum, ihi, ref yhi, -1.0, step );
        if ( ytry <= ylo )
        {
          // Reflection beat the best point, so try going twice as far.
          ytry = reflect( f, rand, ref y, ref psum, ihi, ref yhi, 2.0, step );
        }
        else if ( ytry >= ynhi )
        {
          ysave = yhi;
          // Reflection is still worse than the second-highest, so try a one-dimensional
          // contraction halfway toward the face.
          ytry = reflect( f, rand, ref y, ref psum, ihi, ref yhi, 0.5, step );
          if ( ytry >= ysave )
          {
            /** 
             * Can't seem to get rid of that high point.  Better
             * contract around the lowest (best) point.
             **/
            for ( int i = 0; i < step.Simplex.Rows; i++ )
            {
              if ( i != ilo )
              {
                // psum is reused here as scratch for the new vertex and rebuilt after the loop.
                psum = 0.5 * (step.Simplex.Row(i) + step.Simplex.Row(ilo));
                step.Simplex[i,Slice.All] = psum;
                y[i] = f.Evaluate(psum);
              }
            }
            // Contraction evaluated one point per other vertex, counted as the number of columns.
            step.SetIterations(step.Iterations + step.Simplex.Cols);
            psum = NMathFunctions.Sum(step.Simplex);
          }
        }
        else
          step.SetIterations(step.Iterations - 1);
      }
      // Expansion and contraction can overshoot the budget, so the count is clamped.
      if ( step.Iterations > step.MaximumIterations )
        step.SetIterations(step.MaximumIterations);

      return step.Simplex.Row(0);
    }

    /// <summary>
    /// Tries the point ptry = (1-fac) * centroid of the other vertices + fac * high vertex: fac -1
    /// reflects, 2 expands past the reflection, 0.5 contracts. Replaces the high vertex when the
    /// noisy trial value beats yhi; returns that noisy value.
    /// </summary>
    private static double reflect( MultiVariableFunction f, 
                                    RandomNumberGenerator rand,
                                    ref DoubleVector y,
                                    ref DoubleVector psum, int ihi,
                                    ref double yhi, double fac,
                                    AnnealingHistory.Step step )
    {
      // psum includes the high vertex, so subtracting fac2 times it leaves fac1 times the sum of
      // the others plus fac times the high vertex.
      double fac1 = (1.0 - fac) / step.Simplex.Cols;
      double fac2 = fac1 - fac;
      DoubleVector ptry = psum * fac1 - step.Simplex.Row(ihi) * fac2;
      double ytry = f.Evaluate(ptry);
      // The best point is tracked on the noise-free value, independent of acceptance.
      if ( ytry < step.MinimumValue )
      {
        step.SetMinimumPoint(ptry);
        step.SetMinimumValue(ytry);
      }
      double yNoisy = ytry;
      if ( step.Temperature > 0.0 )
        yNoisy = yNoisy + (step.Temperature * Math.Log( rand.NextDouble() ));
      if ( yNoisy < yhi )
      {
        y[ihi] = ytry;
        yhi = yNoisy;
        // Updates the running column sum incrementally instead of recomputing it.
        psum = psum + (ptry - step.Simplex.Row(ihi));
        step.Simplex[ihi,Slice.All] = ptry;
      }
      return yNoisy;
    }
    #endregion Internal methods
    
  } // End Class AnnealingMinimizer
}
