using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Base class for root finders: holds the loop control data (tolerance, iteration limit,
  /// iterations done and last error), saves it in serialization and declares Clone.
  /// </summary>
  [Serializable()]
  public abstract class RootFinderBase : ICloneable, ISerializable
  {
    // Names for Serialization
    private const string ErrorName = "Error";
    private const string ToleranceName = "Tolerance";
    private const string IterationsName = "Iterations";
    private const string MaximumIterationsName = "MaximumIterations";

    #region Constructors

    protected RootFinderBase( double tolerance, int maxIterations )
    {
      tolerance_ = tolerance;
      max_ = maxIterations;
    }

    /// <summary>
    /// Constructor used in deserialization.
    /// </summary>
    protected RootFinderBase( SerializationInfo si, StreamingContext ctx )
    {
      tolerance_ = si.GetDouble( ToleranceName );
      max_ = si.GetInt32( MaximumIterationsName );
      error_ = si.GetDouble( ErrorName );
      iter_ = si.GetInt32( IterationsName );
    }

    // Protected default constructor, used by Clone in derived classes.
    protected RootFinderBase()
    {
    }

    #endregion

    #region Properties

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
      get { return error_ <= tolerance_; }
    }

    public bool MaxIterationsMet
    {
      // Equality, as in MinimizerBase: the finders' loops stop at iter_ == max_.
      get { return iter_ == max_; }
    }

    #endregion

    #region Abstract Methods
    public abstract object Clone();
    #endregion

    #region ISerializable Members

    /// <summary>
    /// Returns the data needed to serialize the root finder.
    /// </summary>
    public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      info.AddValue( ErrorName, error_ );
      info.AddValue( ToleranceName, tolerance_ );
      info.AddValue( IterationsName, iter_ );
      info.AddValue( MaximumIterationsName, max_ );
    }

    #endregion

    #region Data Members

    /// <summary>
    /// Default max iterations.
    /// </summary>
    protected const int DEFAULT_MAX_ITER = 100;

    /// <summary>
    /// Default tolerance.
    /// </summary>
    protected const double DEFAULT_TOLERANCE = 0.0000001;

    protected double tolerance_;

    /// <summary>
    /// Starts at the largest value so a finder that has not run never reports the tolerance met.
    /// </summary>
    protected double error_ = Double.MaxValue;

    protected int max_;

    protected int iter_ = 0;

    #endregion
  }
}
