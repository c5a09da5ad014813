using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Base class for minimizers.
  /// </summary>
  /// 
  /// <remarks>
  /// <para>
  /// The <c>MinimizerBase</c> class provides the basic infrastructure
  /// for all minimizer classes. It holds the loop control data and
  /// provides functionality to save and restore this data in a pickle.
  /// It also provides the interface to performs a deep copy (clone) of
  /// a minimizer, i.e. all loop control data.
  /// </para>
  /// <para>
  /// Most algorithms provide a convergence test, often with a tolerance,
  /// and a maximum number of iterations to help guarantee control when
  /// using them. The <c>Tolerance</c> provides a default termination
  /// criterion to all derived classes. The <c>MaxIterationsMet</c>
  /// provides a safeguard default termination criterion.
  /// </para>
  /// </remarks>

  [Serializable()]
  public abstract class MinimizerBase : ICloneable, ISerializable
  {
    // Names for Serialization
    private const string ErrorName = "Error";
    private const string ToleranceName = "Tolerance";
    private const string IterationsName = "Iterations";
    private const string MaximumIterationsName = "MaximumIterations";

    #region Static Functions

    /// <summary>
    /// Routes through the property setters so a derived class overriding MaxIterations sees the
    /// initial value.
    /// </summary>
    protected MinimizerBase(double tolerance, int maxIterations)
    {
      Tolerance = tolerance;
      MaxIterations = maxIterations;
    }

    /// <summary> 
    /// The <see cref="MinimizerBase"/> class constructor used in
    /// deserialization.
    /// </summary>
    /// <param name="si">The <see cref="SerializationInfo"/>.</param>
    /// <param name="ctx">The <see cref="StreamingContext"/>.</param>
    protected MinimizerBase(SerializationInfo si, StreamingContext ctx)
    {
      tolerance_ = si.GetDouble(ToleranceName);
      max_ = si.GetInt32(MaximumIterationsName);
      error_ = si.GetDouble(ErrorName);
      iter_ = si.GetInt32(IterationsName);
    }

    // Protected default constructor.
    protected MinimizerBase()
    {
    }

    public static int DefaultMaxIterations
    {
      get { return DEFAULT_MAX_ITER; }
      // Changes the defaults for every minimizer constructed afterwards, not for existing ones.
      set { DEFAULT_MAX_ITER = value; }
    }

    public static double DefaultTolerance
    {
      get { return DEFAULT_TOLERANCE; }
      set { DEFAULT_TOLERANCE = value; }
    }
    #endregion

    #region Properties

    public virtual int MaxIterations 
    {
      get { return max_; }
      set { max_ = value; }
    }

    public double Tolerance
    {
      get { return tolerance_; }
      set { tolerance_ = value; }
    }

    public int Iterations
    {
      get { return iter_; }
    }

    public double Error
    {
      get { return error_; }
    }

    public bool ToleranceMet
    {
      // error_ starts at Double.MaxValue, so this is false until a minimization has set the error.
      get { return error_ <= tolerance_; }
    }

    public virtual bool MaxIterationsMet
    {
      // Equality, not >=: loops that stop at iter_ == max_ make this true exactly when the limit
      // ended the run.
      get { return iter_ == max_; }
    }

    #endregion

    #region Utility Methods

    // Calculates an error between two double in a fairly
    // conservative way.
    internal static double CalculateError(double x1, double x2)
    {
      double xa = Math.Abs(x1 - x2);
      if (xa == 0.0) return 0.0;

      double xb = Math.Abs(x1) + Math.Abs(x2);
      // Below a combined magnitude of 1 the relative form would blow up near zero, so the absolute
      // gap is used instead.
      if (xb < 1.0) return xa;
      return 2 * xa / xb;
    }
    #endregion
 
    #region Abstract Methods
    public abstract object Clone();
    #endregion

    #region ISerializable Members

    /// <summary> 
    /// Implements the <see cref="ISerializable"/> interface and returns the
    /// data needed to serialize the <see cref="MinimizerBase"/> object.
    /// </summary>
    /// <param name="info">A <see cref="SerializationInfo"/> object containing
    /// the information required to serialize the 
    /// <see cref="MinimizerBase"/> object. </param>
    /// <param name="context">A <see cref="StreamingContext"/> object containing
    /// the source and destination of the serialized stream associated with
    /// the <see cref="MinimizerBase"/> object.</param>
    public virtual void GetObjectData(SerializationInfo info,
      StreamingContext context)
    {
      info.AddValue(ErrorName, error_);
      info.AddValue(ToleranceName, tolerance_);
      info.AddValue(IterationsName, iter_);
      info.AddValue(MaximumIterationsName, max_);
    }
    #endregion // ISerializable Members

    #region Data Members

    /// <summary>
    /// Default max iterations.
    /// </summary>
    protected static int DEFAULT_MAX_ITER = 100;

    /// <summary>
    /// Default tolerance for rootfinders.
    /// </summary>
    protected static double DEFAULT_TOLERANCE = 0.0000001;

    protected double tolerance_;

    /// <summary>
    /// Starts at the largest value so a minimizer that has not run never reports the tolerance met.
    /// </summary>
    protected double error_ = Double.MaxValue;

    protected int max_;

    protected int iter_ = 0;

    #endregion

  }

}
