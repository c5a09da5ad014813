using System;
using System.Collections;
using System.Text;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>
  /// Represents the history of a successful simulated annealing minimization.
  /// </summary>
  /// <remarks>
  /// Note that the result output from the minimization itself only
  /// returns the minimum found. It can be helpful to analyze the
  /// results of a minimization to determine how close to a local minimum
  /// a function was able to be optimized.
  /// The history is recorded when the KeepHistory property of
  /// <see cref="AnnealingMinimizer"/> is set to true.
  /// </remarks>
  [Serializable]
  public class AnnealingHistory : ISerializable, ICloneable
  {
    /// <summary>
    /// Serialization keys; renaming them makes previously serialized histories unreadable.
    /// </summary>
    private const string StepsName = "Steps";
    private const string FunctionName = "Function";

    #region Constructors

    /// <summary>
    /// Constructs a history for the given function.
    /// </summary>
    /// <param name="function">function minimized</param>
    internal AnnealingHistory( MultiVariableFunction function)
    {
      function_ = function;
    }
    #endregion Constructors

    #region Deserialization Constructor

    /// <summary>
    /// Deserialization constructor for <see cref="AnnealingHistory"/>
    /// </summary>
    public AnnealingHistory( SerializationInfo si, StreamingContext ctx )
    {
      function_ = (MultiVariableFunction) si.GetValue(
        FunctionName, typeof(MultiVariableFunction) );
      // Overwrites the default empty ArrayList with the deserialized list.
      steps_ = (IList) si.GetValue( StepsName, typeof(IList) );
    }

    /// <summary>
    /// Private constructor needed by Clone method.
    /// </summary>
    private AnnealingHistory() {}
    #endregion Deserialization Constructor

    #region Public Properties

    /// <summary>The function minimized.</summary>
    public MultiVariableFunction Function
    {
      get { return function_; }
    }

    /// <summary>
    /// <see cref="IList"/> of <see cref="Step"/> containing the
    /// minimization evaluation history.
    /// </summary>
    public IList Steps
    {
      get { return steps_; }
    }
    #endregion Public Properties

    #region Indexing properties

    /// <summary>
    /// Getter for Step items.
    /// </summary>
    public Step this[int step]
    {
      // Returns null when the stored item is not a Step; an out-of-range index throws from the
      // list.
      get { return steps_[step] as Step; }
    }
    #endregion Indexing properties

    #region Column access methods

    /// <summary>Fetches the maximums iterations column.</summary>
    public int[] MaximumIterations 
    {
      get
      { 
        int[] col = new int[steps_.Count];
        for (int i = 0; i < steps_.Count; i++ )
          col[i] = ((Step) steps_[i]).MaximumIterations;
        return col;
      }
    }

    /// <summary>Fetches the temperature column.</summary>
    public DoubleVector Temperatures
    {
      get       
      { 
        DoubleVector col = new DoubleVector(steps_.Count);
        for (int i = 0; i < steps_.Count; i++ )
          col[i] = ((Step) steps_[i]).Temperature;
        return col;
      }
    }

    /// <summary>Fetches the iterations column.</summary>
    public int[] Iterations 
    {
      get
      { 
        int[] col = new int[steps_.Count];
        for (int i = 0; i < steps_.Count; i++ )
          col[i] = ((Step) steps_[i]).Iterations;
        return col;
      }
    }

    /// <summary>Fetches the simplex column.</summary>
    public DoubleMatrix[] Simplexes 
    {
      get
      { 
        // Returns null rather than an empty array when no steps were recorded.
        if ( steps_.Count == 0 )
          return null;
        DoubleMatrix[] col = new DoubleMatrix[steps_.Count];
        for (int i = 0; i < steps_.Count; i++ )
          col[i] = (DoubleMatrix) ((Step) steps_[i]).Simplex.Clone();
        return col;
      }
    }

    /// <summary>Fetches the minimum points column.</summary>
    public DoubleMatrix MinimumPoints
    {
      get
      { 
        // The column count comes from the first step, so every recorded MinimumPoint must have
        // that same length; a step whose MinimumPoint was never set makes this throw.
        if ( steps_.Count == 0 )
          return null;
        DoubleMatrix col = new DoubleMatrix(steps_.Count,
          ((Step) steps_[0]).MinimumPoint.Length);
        for (int i = 0; i < steps_.Count; i++ )
          col[i,Slice.All] = (DoubleVector) ((Step) steps_[i]).MinimumPoint.Clone();
        return col;
      }
    }

    /// <summary>Fetches the minimum values column.</summary>
    public DoubleVector MinimumValues
    {
      get
      { 
        DoubleVector col = new DoubleVector(steps_.Count);
        for (int i = 0; i < steps_.Count; i++ )
          col[i] = ((Step) steps_[i]).MinimumValue;
        return col;
      }
    }

    /// <summary>Fetches the error column.</summary>
    public DoubleVector Errors 
    {
      get
      { 
        DoubleVector col = new DoubleVector(steps_.Count);
        for (int i = 0; i < steps_.Count; i++ )
          col[i] = ((Step) steps_[i]).Error;
        return col;
      }
    }
    #endregion Column access methods

    #region Clone method

    /// <summary>Clone method.</summary>
    /// <returns>A deep copy of this object.</returns>
    public object Clone()
    {
      AnnealingHistory hist = new AnnealingHistory();
      // Clone requires both the function and every step's simplex and minimum point to be
      // non-null.
      hist.function_ = (MultiVariableFunction) function_.Clone();
      ArrayList newSteps = new ArrayList(steps_.Count);
      for ( int i = 0; i < steps_.Count; i++ )
        newSteps.Add( ((Step) steps_[i]).Clone() );
      hist.steps_ = newSteps;
      return hist;
    }
    #endregion Clone method

    #region ISerializable Members

    /// <summary>
    /// Serialization method.
    /// </summary>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( FunctionName, function_ );
      si.AddValue( StepsName, steps_ );
    }
    #endregion

    #region ToString Method

    /// <summary>
    /// Returns a string representation of this object.
    /// </summary>
    public override string ToString()
    {
      StringBuilder buffer = new StringBuilder();
      for ( int i = 0; i < Steps.Count; i++ )
      {
        // Steps are numbered from 0, separated by a blank line, with no trailing blank line after
        // the last.
        buffer.Append( "Step #" ).Append( i ).Append( Environment.NewLine );
        this[i].Append( buffer );
        if ( i < Steps.Count - 1 )
          buffer.Append( Environment.NewLine );
      }
      return buffer.ToString();
    }
    #endregion

    #region Private Fields

    private MultiVariableFunction                        function_;
    private IList steps_ = new ArrayList();

    #endregion Private Fields

    #region Inner Class Step

    /// <summary>
    /// This class represents a single step of the annealing process.
    /// </summary>
    [Serializable]
    public class Step : ISerializable, ICloneable
    {

      #region Internal Constructors

      internal Step() {}
      #endregion Internal Constructors

      #region Public Properties

      /// <summary>
      /// The maximum number of iterations allowed by the simplex
      /// minimization found at this step.
      /// </summary>
      public int MaximumIterations
      {
        get { return maxIterations_; }
      }

      /// <summary>
      /// The temperature used at this step.
      /// </summary>
      public double Temperature
      {
        get { return temperature_; }
      }

      /// <summary>
      /// The iterations spent to complete this step.
      /// </summary>
      public int Iterations
      {
        get { return iterations_; }
      }

      /// <summary>The simplex found at this step.</summary>
      public DoubleMatrix Simplex
      {
        get { return simplex_; }
      }

      /// <summary>
      /// The point with the minimum value found at this step.
      /// </summary>
      public DoubleVector MinimumPoint
      {
        get { return minPoint_; }
      }

      /// <summary>
      /// The minimum value found at this step.
      /// </summary>
      public double MinimumValue
      {
        get { return minValue_; }
      }

      /// <summary>
      /// The error of this step.
      /// </summary>
      public double Error
      {
        get { return error_; }
      }

      #endregion Public Properties

      #region Public Methods

      /// <summary>Clone method.</summary>
      /// <returns>A deep copy of this object.</returns>
      public Object Clone()
      {
        Step step = new Step();
        step.maxIterations_ = maxIterations_;
        step.temperature_ = temperature_;
        step.iterations_ = iterations_;
        step.simplex_ = (DoubleMatrix) simplex_.Clone();
        step.minPoint_ = (DoubleVector) minPoint_.Clone();
        step.minValue_ = minValue_;
        step.error_ = error_;
        return step;
      }
      #endregion Public Methods

      #region ISerializable Members

      /// <summary>
      /// Serialization method for <see cref="Step"/>
      /// </summary>
      public void GetObjectData( SerializationInfo si, StreamingContext ctx )
      {
        si.AddValue( MaxIterationsName, maxIterations_ );
        si.AddValue( TemperatureName, temperature_ );
        si.AddValue( IterationsName, iterations_ );
        si.AddValue( SimplexName, simplex_, typeof(DoubleMatrix) );
        si.AddValue(MinimumPointName, minPoint_, typeof(DoubleVector) );
        si.AddValue(MinimumValueName, minValue_ );
        si.AddValue( ErrorName, error_ );
      }

      // Deserialization constructor for Step
      private Step( SerializationInfo si, StreamingContext ctx )
      {
        maxIterations_ = si.GetInt32( MaxIterationsName );
        temperature_ = si.GetDouble( TemperatureName );
        iterations_ = si.GetInt32( IterationsName );
        simplex_ = (DoubleMatrix) si.GetValue( SimplexName, typeof(DoubleMatrix) );
        minPoint_ = (DoubleVector) si.GetValue( MinimumPointName, typeof(DoubleVector) );
        minValue_ = si.GetDouble( MinimumValueName );
        error_ = si.GetDouble( ErrorName );
      }
      /// <summary>
      /// Serialization keys for Step; they must match between GetObjectData and the deserialization
      /// constructor.
      /// </summary>
      private const string MaxIterationsName = "MaximumIterations";
      private const string TemperatureName   = "Temperature";
      private const string IterationsName    = "Iterations";
      private const string SimplexName       = "Simplex";
      private const string MinimumPointName  = "MinimumPoint";
      private const string MinimumValueName  = "MinimumValue";
      private const string ErrorName         = "Error";
      #endregion ISerializable Members

      #region ToString Method

      /// <summary>
      /// Return a string representation of this object.
      /// </summary>
      public override String ToString()
      {
        StringBuilder buffer = new StringBuilder();
        Append( buffer );
        return buffer.ToString();
      }
      #endregion ToString Method

      // used internally to set properties
      internal void SetMaximumIterations( int maxIterations ) 
      { 
        maxIterations_ = maxIterations;
      }

      internal void SetTemperature( double temperature ) 
      { 
        temperature_ = temperature;
      }

      internal void SetIterations( int iterations ) 
      { 
        iterations_ = iterations;
      }

      internal void SetSimplex( DoubleMatrix simplex ) 
      { 
        // Stores the reference as given; the minimizer clones the simplex first only when history
        // is kept.
        simplex_ = simplex;
      }

      internal void SetMinimumPoint( DoubleVector minPoint )
      { 
        minPoint_ = minPoint;
      }

      internal void SetMinimumValue( double minValue ) 
      { 
        minValue_ = minValue;
      }

      internal void SetError( double error ) 
      { 
        error_ = error;
      }

      internal void Append( StringBuilder buffer )
      {
        buffer.Append( "maxIterations: " + 
          maxIterations_.ToString() + Environment.NewLine );
        buffer.Append( "temperature: " + 
          temperature_.ToString() + Environment.NewLine );
        buffer.Append( "iterations: " + 
          iterations_.ToString() + Environment.NewLine );
        buffer.Append( "simplex: " + 
          simplex_.ToString() + Environment.NewLine );
        buffer.Append( "minPoint: " + 
          minPoint_.ToString() + Environment.NewLine );
        buffer.Append( "minValue: " + 
          minValue_.ToString() + Environment.NewLine );
        buffer.Append( "error: " + 
          error_.ToString() + Environment.NewLine );
      }

      double temperature_ = 0.0;
      int iterations_ = 0;
      int maxIterations_;
      DoubleMatrix simplex_;
      DoubleVector minPoint_;
      /// <summary>
      /// Starts at the largest double so the first trial point evaluated always becomes the
      /// minimum.
      /// </summary>
      double minValue_ = Double.MaxValue;
      /// <summary>
      /// Starts at the largest double so an unrun step never looks converged.
      /// </summary>
      double error_ = Double.MaxValue;
    } // End Class Step
    #endregion Inner Class Step

 } // End Class AnnealingHistory
}
