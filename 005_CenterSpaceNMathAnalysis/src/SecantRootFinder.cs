using System;
using System.Diagnostics;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{

  /// <summary>Root finding using the Secant method.</summary>
  /// <remarks>
  /// <para>Determines the zeros of a function of a single variable
  /// using the Secant method.</para>
  /// </remarks>
  [Serializable]
  public class SecantRootFinder : RootFinderBase, IOneVariableRootFinder
  {
    #region Constructors

    /// <include file='nadoc.xml' path='doc/class[@name="SecantRootFinder"]/constructor[@name="Default"]/*'/>
    public SecantRootFinder()
      : this( DEFAULT_TOLERANCE, DEFAULT_MAX_ITER )
    {
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SecantRootFinder"]/constructor[@name="ctor.double"]/*'/>
    public SecantRootFinder( double tolerance )
      : base( tolerance, DEFAULT_MAX_ITER )

    {
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SecantRootFinder"]/constructor[@name="ctor.int"]/*'/>
    public SecantRootFinder( int maxIterations )
      : base( DEFAULT_TOLERANCE, maxIterations )
    {
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SecantRootFinder"]/constructor[@name="ctor.doubleint"]/*'/>
    public SecantRootFinder( double tolerance, int maxIterations )
      : base( tolerance, maxIterations )
    {
    }

    #endregion Constructors

    #region ISerializable Members

    /* ISerializable implementation using the SerializationInfo implementation. 
     * This handles reconstructing the object from the SerializationInfo. */

    #region Protected Constructor
    //  The ISerializable implementation requires an additional constructor
    //  that takes a SerializationInfo and StreamingContext as parameters.

    /// <include file='nadoc-serial.xml' path='doc/class[@name="SecantRootFinder"]/constructor[@name="SerializationInfo_StreamingContext"]/*'/>
    public SecantRootFinder( SerializationInfo si, StreamingContext ctx )
      : base( si, ctx )
    {
    }

    #endregion Protected Constructor

    #endregion ISerializable Members

    private SecantRootFinder( bool ignore )
    {
    }

    #region ICloneable Members

    /// <summary>Returns a clone of this instance.</summary>
    /// <returns>A clone of this instance.</returns>
    public override object Clone()
    {
      // Bypasses the base constructors so Clone can copy every field itself.
      var clone = new SecantRootFinder( false );
      clone.error_ = error_;
      clone.tolerance_ = tolerance_;
      clone.iter_ = iter_;
      clone.max_ = max_;

      return clone;
    }

    #endregion ICloneable Members

    #region Root-Finding Methods

    /// <include file='nadoc.xml' path='doc/class[@name="SecantRootFinder"]/method[@name="Find.OneVariableFunction.Interval"]/*'/>
    public double Find( OneVariableFunction f, Interval interval )
    {
      return Find( f, interval.Min, interval.Max );
    }

    /// <include file='nadoc.xml' path='doc/class[@name="SecantRootFinder"]/method[@name="Find.OneVariableFunction.double.double"]/*'/>
    public double Find( OneVariableFunction f, double lower, double upper )
    {
      double fx2 = f.Evaluate( lower );
      double fx1 = f.Evaluate( upper );

      double x1, x2;

      // Determine upper and lower bounds.
      if( Math.Abs( fx2 ) < Math.Abs( fx1 ) )
      {
        // Swaps only the function values here because the x values are already assigned in the
        // needed order.
        x1 = lower;
        x2 = upper;

        // Switch the values.
        double t = fx2;
        fx2 = fx1;
        fx1 = t;
      }
      else
      {
        x2 = lower;
        x1 = upper;
      }

      // Starts the error at the maximum so the tolerance test cannot end the loop before the first
      // step.
      error_ = Double.MaxValue;

      iter_ = 0;
      // No bracket is required or kept, so the result may lie outside the starting interval, and
      // the loop ends only on step size or the iteration cap.
      while( !MaxIterationsMet && !ToleranceMet )
      {
        iter_++;
        // Secant step from the line through the last two points; if both function values are equal
        // the division gives infinity or NaN and the run does not converge.
        double dx = ( x2 - x1 ) * fx1 / ( fx1 - fx2 );
        // Shifts the older point out before x1 moves, so the next step uses the two most recent
        // estimates.
        x2 = x1;
        fx2 = fx1;
        x1 += dx;
        fx1 = f.Evaluate( x1 );
        // The error is the last step length, not the function value, so a flat function can stop
        // far from a zero.
        error_ = Math.Abs( dx );
      }

      return x1;
    }

    #endregion Root-Finding Methods
  }

}
