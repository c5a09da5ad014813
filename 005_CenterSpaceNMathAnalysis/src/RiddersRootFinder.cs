using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
  /// <summary>Root finding using Ridder's method.</summary>
  /// <remarks>
  /// <para>Determines the zeros of a function of a single variable
  /// using Ridder's method.</para>
  /// </remarks>
  [Serializable]
  public class RiddersRootFinder : RootFinderBase, IOneVariableRootFinder
  {
    #region Constructors

    /// <include file='nadoc.xml' path='doc/class[@name="RiddersRootFinder"]/constructor[@name="Default"]/*'/>
    public RiddersRootFinder()
      : this( DEFAULT_TOLERANCE, DEFAULT_MAX_ITER )
    {
    }

    /// <include file='nadoc.xml' path='doc/class[@name="RiddersRootFinder"]/constructor[@name="ctor.double"]/*'/>
    public RiddersRootFinder( double tolerance )
      : base( tolerance, DEFAULT_MAX_ITER )

    {
    }

    /// <include file='nadoc.xml' path='doc/class[@name="RiddersRootFinder"]/constructor[@name="ctor.int"]/*'/>
    public RiddersRootFinder( int maxIterations )
      : base( DEFAULT_TOLERANCE, maxIterations )
    {
    }

    /// <include file='nadoc.xml' path='doc/class[@name="RiddersRootFinder"]/constructor[@name="ctor.doubleint"]/*'/>
    public RiddersRootFinder( double tolerance, int maxIterations )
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

    /// <include file='nadoc-serial.xml' path='doc/class[@name="RiddersRootFinder"]/constructor[@name="SerializationInfo_StreamingContext"]/*'/>
    public RiddersRootFinder( SerializationInfo si, StreamingContext ctx )
      : base( si, ctx )
    {
    }

    #endregion Protected Constructor

    #endregion ISerializable Members

    /// <summary>
    /// Bypasses the base constructors so Clone can copy every field itself.
    /// </summary>
    private RiddersRootFinder( bool ignore )
    {
    }

    #region ICloneable Members

    /// <summary>Returns a clone of this instance.</summary>
    /// <returns>A clone of this instance.</returns>
    public override object Clone()
    {
      // Copies the iteration state too, so the clone reports the same error and iteration count as
      // this instance.
      var clone = new RiddersRootFinder( false );
      clone.error_ = error_;
      clone.tolerance_ = tolerance_;
      clone.iter_ = iter_;
      clone.max_ = max_;

      return clone;
    }

    #endregion ICloneable Members

    #region Root-Finding Methods

    /// <include file='nadoc.xml' path='doc/class[@name="RiddersRootFinder"]/method[@name="Find.OneVariableFunction.Interval"]/*'/>
    public double Find( OneVariableFunction f, Interval interval )
    {
      return Find( f, interval.Min, interval.Max );
    }

    /// <include file='nadoc.xml' path='doc/class[@name="RiddersRootFinder"]/method[@name="Find.OneVariableFunction.double.double"]/*'/>
    public double Find( OneVariableFunction f, double lower, double upper )
    {
      double faLower = f.Evaluate( lower );
      double faUpper = f.Evaluate( upper );

      // Proceeds only when the endpoint values have strictly opposite signs; a zero at either end
      // falls through to the equality checks below, and the same sign at both ends is rejected.
      if( ( faLower > 0.0 && faUpper < 0.0 )
      || ( faLower < 0.0 && faUpper > 0.0 ) )
      {
        double xLower = lower;
        double xUpper = upper;
        // The best guess of the root so-far.
        double root = Double.MaxValue;

        iter_ = 0;
        error_ = Double.MaxValue;
        while( !MaxIterationsMet )
        {
          iter_++;

          // Compute the mid-point between the lower- and upper-bound.
          double xMid = 0.5 * ( xLower + xUpper );

          // Evaluate the function at the mid-point.
          double faMid = f.Evaluate( xMid );

          // Form a new approximation.
          double denom = Math.Sqrt( faMid * faMid - faLower * faUpper );
          // The radicand is faMid^2 minus a product of opposite-signed values, so it is positive
          // while the bracket holds; zero means the three samples cannot form an update, and the
          // best guess so far is returned. On the first pass that guess is still Double.MaxValue.
          if( denom == 0.0 ) return root;

          double xNew; // New guess of the root.
          // Flips the sign of the correction so the step moves toward the end where the function
          // has the opposite sign to faMid.
          if( faLower > faUpper )
          {
            xNew = xMid + ( xMid - xLower ) * ( faMid / denom );
          }
          else
          {
            xNew = xMid + ( xMid - xLower ) * ( -faMid / denom );
          }

          // The error is the change between successive estimates, so on the first pass it is huge
          // against the Double.MaxValue start and the tolerance cannot stop the loop before a real
          // estimate exists.
          error_ = Math.Abs( xNew - root );
          if( ToleranceMet )
          {
            break;
          }

          root = xNew;
          // Evaulate the function at the new guess.
          double faNew = f.Evaluate( root );
          if( faNew == 0.0 )
          {
            // We've found the root.
            error_ = 0.0;
            break;
          }

          // Set up the next iteration.
          if( AnalysisFunctions.Sign( faMid, faNew ) != faMid )
          {
            xLower = xMid;
            faLower = faMid;
            xUpper = root;
            faUpper = faNew;
          }
          else if( AnalysisFunctions.Sign( faLower, faNew ) != faLower )
          {
            xUpper = root;
            faUpper = faNew;
          }
          else if( AnalysisFunctions.Sign( faUpper, faNew ) != faUpper )
          {
            xLower = root;
            faLower = faNew;
          }
          else
          {
            // With a valid bracket one of the three sign tests always succeeds, so reaching here
            // means a NaN or a broken bracket.
            throw new NMathException( "Internal error." );
          }

          // After re-bracketing, the error becomes the bracket width, so convergence is also
          // reached when the interval itself shrinks below tolerance.
          error_ = Math.Abs( xUpper - xLower );
          if( ToleranceMet )
          {
            break;
          }
        }

        return root;
      }
      else if( faLower == 0.0 )
      {
        error_ = 0.0;
        return lower;
      }
      else if( faUpper == 0.0 )
      {
        error_ = 0.0;
        return upper;
      }
      else
      {
        throw new NMathException( "Interval must bracket a single root." );
      }
    }

    #endregion Root-Finding Methods
  }

}
