using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Base class for defining an annealing temperature schedule.
  /// </summary>
  /// <seealso cref="AnnealingMinimizer"/>
  [Serializable]
  public abstract class AnnealingScheduleBase : ICloneable, ISerializable
  {
    #region Public Static Properties

    /// <summary>
    /// The default annealing tolerance.
    /// </summary>
    public static double DefaultTolerance
    {
      get { return DEFAULT_TOLERANCE; }
      // Changing this only affects schedules created afterwards that read the default.
      set {DEFAULT_TOLERANCE = value; }
    }
    #endregion Public Static Properties

    #region Protected constructors

    /// <summary>
    /// Deserialization constructor for <see cref="AnnealingScheduleBase"/>
    /// </summary>
    protected AnnealingScheduleBase( SerializationInfo si,
                                     StreamingContext ctx )
    {
      currentStep_ = si.GetInt32(CurrentStepName);
      steps_ = si.GetInt32( TotalStepsName );
      totalIters_ = si.GetInt32( TotalIterationsName );
      tolerance_ = si.GetDouble( ToleranceName );
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    protected AnnealingScheduleBase() {}
    #endregion Protected constructors

    #region Public properties

    /// <summary>
    /// The current step of the annealing.
    /// </summary>
    internal int CurrentStep
    {
      // Minimize loops until this reaches Steps, so Next must advance it on every call or the loop
      // never ends.
      get { return currentStep_; }
    }

    /// <summary>
    /// The total number of steps.
    /// </summary>
    public int Steps
    {
      get { return steps_; }
    }

    /// <summary>
    /// The total number of iterations spread over all steps.
    /// </summary>
    public abstract int TotalIterations { set; get; }

    /// <summary>
    /// The tolerance for ending the annealing.
    /// </summary>
    public double Tolerance
    {
      get { return tolerance_; }
      set { tolerance_ = value; }
    }
    #endregion Public properties

    #region Public Methods

    /// <summary>Clone method.</summary>
    /// <returns>A deep copy of this object.</returns>
    public abstract Object Clone();

    #endregion Public Methods

    #region Internal methods

    /// <summary>
    /// Bring the annealing schedule back to the beginning.
    /// </summary>
    internal virtual void Reset()
    {
      // Rewinds only the step counter; subclasses overriding this should call it.
      currentStep_ = 0;
    }


    /// <summary>
    /// Produces the next step's settings from the previous step; the returned step must carry a
    /// simplex with n+1 rows and a positive maximum iteration count for any work to be done.
    /// </summary>
    internal abstract AnnealingHistory.Step Next(AnnealingHistory.Step step);
    #endregion Internal methods

    #region ISerializable Members

    /// <summary>
    /// Serialization method for <see cref="AnnealingScheduleBase"/>
    /// </summary>
    public virtual void GetObjectData(SerializationInfo si,
                                      StreamingContext ctx)
    {
      si.AddValue( CurrentStepName, currentStep_ );
      si.AddValue( TotalStepsName, steps_ );
      si.AddValue( TotalIterationsName, totalIters_ );
      si.AddValue( ToleranceName, tolerance_ );
    }
    #endregion ISerializable Members

    #region Protected Fields

    /// <summary>
    /// The current step.
    /// </summary>
    protected int currentStep_ = 0;

    /// <summary>
    /// The total number of steps.
    /// </summary>
    protected int steps_ = 0;

    /// <summary>
    /// The total number of iterations.
    /// </summary>
    protected int totalIters_ = 0;

    /// <summary>
    /// The tolerance.
    /// </summary>
    protected double tolerance_;

    // Default tolerance = 1.0e-7 (float precision)
    protected static double DEFAULT_TOLERANCE = 1.0e-7;


    /// <summary>
    /// Serialization keys shared with subclasses' data; renaming breaks reading of previously
    /// serialized schedules.
    /// </summary>
    private const string CurrentStepName = "CurrentStep";
    private const string TotalStepsName = "TotalSteps";
    private const string TotalIterationsName = "TotalIterations";
    private const string ToleranceName = "Tolerance";
    #endregion Protected Fields

  } // End Class AnnealingScheduleBase
}
