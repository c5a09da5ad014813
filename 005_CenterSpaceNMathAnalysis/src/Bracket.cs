using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{

  /// <summary>
  /// The <c>Bracket</c> class represents a bracket of a minimum of a function.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A Bracket of a function is an interval (lower, upper) containing a
  /// relative minimum. Such an interval is found via iteration, and is
  /// represented by its lower, interior, and uppper points and corresponding
  /// function values. Prior to iteration, the interior point is set to the
  /// initial point, while the lower and upper endpoints of the
  /// <c>Bracket</c> span an initial interval at which to look for bracket.
  /// </para>
  /// </remarks>
  [Serializable()]
  public class Bracket : ISerializable, ICloneable
  {

    // Names for Pickling
    private const string LowerName = "Lower";
    private const string InteriorName = "Interior";
    private const string UpperName = "Upper";
    private const string FLowerName = "FLower";
    private const string FInteriorName = "FInterior";
    private const string FUpperName = "FUpper";
    private const string FunctionName = "Function";
 
    /// <summary>
    /// Construct a <c>Bracket</c> object.
    /// </summary>
    /// 
    /// <param name="f">A continuous one-variable real function.</param>
    /// <param name="x0">A starting bracket point.</param>
    /// <param name="x1">A starting bracket point, further along the x-axis than x0.</param>
    ///
    /// <exception cref="InvalidArgumentException">If <c>x0</c> is greater than or
    /// equal to <c>x1</c>.</exception>
    public Bracket(OneVariableFunction f, double x0, double x1)
    {
      // Equal points would give a zero-width step (interior - lower) and the first upper guess
      // would equal interior, so the order must be strict.
      if (x0 >= x1)
        throw new InvalidArgumentException(
          "The points are not in order. x0 must be less than x1.");
      // x1 starts as the interior point; upper is derived from these two in ComputeValues, not
      // taken from the caller.
      lower_ = x0;
      interior_ = x1;
      f_ = f;
      ComputeValues();
    }

    #region Serialization

    /// <summary> 
    /// The <see cref="Bracket"/> class constructor used in deserialization.
    /// </summary>
    /// <param name="si">The <see cref="SerializationInfo"/>.</param>
    /// <param name="ctx">The <see cref="StreamingContext"/>.</param>
    public Bracket(SerializationInfo si, StreamingContext ctx)
    {
      // Each key here must match the names written in GetObjectData; a renamed constant makes
      // older serialized brackets unreadable.
      lower_    = si.GetDouble(LowerName);
      interior_ = si.GetDouble(InteriorName);
      upper_    = si.GetDouble(UpperName);
      flower_    = si.GetDouble(FLowerName);
      finterior_ = si.GetDouble(FInteriorName);
      fupper_    = si.GetDouble(FUpperName);
      f_        = (OneVariableFunction)si.GetValue(FunctionName, typeof(OneVariableFunction));
    }
    #endregion // Serialization

    // Default constructor used in cloning
    private Bracket() {}

    #region Properties

    /// <summary>
    /// The lower end of the bracket.
    /// </summary>
    public double Lower
    { 
      get { return lower_; }
    }

    /// <summary>
    /// The interior point of the bracket.
    /// </summary>
    public double Interior
    { 
      get{ return interior_; }
    }

    /// <summary>
    /// The upper end of the bracket.
    /// </summary>
    public double Upper 
    {
      get { return upper_; }
    }

    /// <summary>
    /// The function value at the lower end of the bracket.
    /// </summary>
    public double FLower 
    { 
      get { return flower_; }
    }

    /// <summary>
    /// The function value at the interior point.
    /// </summary>
    public double FInterior
    {
      get { return finterior_; }
    }

    /// <summary>
    /// The function value at the upper end of the bracket.
    /// </summary>
    public double FUpper 
    {
      get { return fupper_; }
    }

    /// <summary>
    /// Gets the function whose minimum is being bracketed.
    /// </summary>
    public OneVariableFunction Function 
    {
      get { return f_; }
    }

    #endregion // Properties

    #region ICloneable Members

    /// <summary>
    /// Deep copy of a <c>Bracket</c> object.
    /// </summary>
    /// <returns>The cloned <c>Bracket</c>.</returns>
    public object Clone()
    {
      Bracket bracket = new Bracket();
      bracket.lower_ = lower_;
      bracket.interior_ = interior_;
      bracket.upper_ = upper_;
      bracket.flower_ = flower_;
      bracket.finterior_ = finterior_;
      bracket.fupper_ = fupper_;
      // The function is cloned as well as the numbers, so the copy and the original never share
      // the same OneVariableFunction instance.
      bracket.f_ = (OneVariableFunction) f_.Clone();
      return bracket;
    }
    #endregion

    #region ISerializable Members

    /// <summary> 
    /// Implements the <see cref="ISerializable"/> interface and returns the
    /// data needed to serialize the <see cref="Bracket"/> object.
    /// </summary>
    /// <param name="info">A <see cref="SerializationInfo"/> object containing
    /// the information required to serialize the 
    /// <see cref="Bracket"/> object. </param>
    /// <param name="context">A <see cref="StreamingContext"/> object containing
    /// the source and destination of the serialized stream associated with
    /// the <see cref="Bracket"/> object.</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue(LowerName, lower_);
      info.AddValue(InteriorName, interior_);
      info.AddValue(UpperName, upper_);
      info.AddValue(FLowerName, flower_);
      info.AddValue(FInteriorName, finterior_);
      info.AddValue(FUpperName, fupper_);
      info.AddValue(FunctionName, f_, typeof(OneVariableFunction));
    }
    #endregion // ISerializable Members
 
    /// <summary>
    /// Walks downhill from the two starting points until finterior &lt;= fupper, leaving
    /// f(interior) no larger than either end, so a minimum lies between lower and upper.
    /// </summary>
    private void ComputeValues()
    {
      flower_ = f_.Evaluate( lower_ );
      finterior_ = f_.Evaluate( interior_ );

      // Orient the search so interior is the lower of the two starting values; the outward steps
      // then always move downhill, away from lower.
      if ( finterior_ > flower_ )
      {
        double swap; 
        swap = lower_; lower_ = interior_; interior_ = swap;
        swap = flower_; flower_ = finterior_; finterior_ = swap;
      }

      // First guess for upper 
      upper_ = interior_ + GOLD * (interior_ - lower_);
      fupper_ = f_.Evaluate( upper_ );

      // Smallest positive double, used only to keep the parabola denominator from being exactly
      // zero when the three points are collinear.
      double small = double.Epsilon;

      // Keep returning to this loop until we've found a valid bracket.
      while ( finterior_ > fupper_ )
      {
        // A function running off to infinity downhill has no bracket; without this check the loop
        // would never end.
        if ( Double.IsInfinity( fupper_ ) )
          throw new InvalidArgumentException(
            "Reached " + fupper_ + ". Bracket cannot be found.");

        double u;            // Point to evaluate.

        // Compute u from lower, interior, and upper; u will be put
        // through various tests below.

        double flinter = (interior_-lower_) * (finterior_-fupper_);
        // These two products give the abscissa of the parabola through lower, interior and upper;
        // u below is that parabola's vertex.
        double fuinter = (interior_-upper_) * (finterior_-flower_);

        u = interior_ - ( (interior_-upper_) * fuinter -
                                      (interior_-lower_) * flinter ) /
                          ( 2.0 * Sign( Math.Max( Math.Abs(fuinter - flinter),
                                                   small ), fuinter - flinter ));

        // Maximum magnification
        double ulim = interior_ + MAXIMUM_MAGNIFICATION * (upper_ - interior_); 

        double fu;
        // Positive only when u lies strictly between interior and upper, whichever side of
        // interior upper is on.
        if ( (interior_-u)*(u-upper_) > 0.0 )   // Parabolic u is between
        {                                          // interior and upper

          fu = f_.Evaluate( u );

          // f(interior) > f(u) < f(upper) means (interior, u, upper) already brackets a minimum;
          // the slide puts them in lower, interior, upper.
          if ( fu < fupper_ )        // Got a minimum between intr & upr
          {
            lower_ = interior_;
            interior_ = u;
            flower_ = finterior_;
            finterior_ = fu;
            break;
          } 
          else if ( fu > finterior_ )    // Got a minimum between bnds
          {
            // Here f(lower) >= f(interior) < f(u), so (lower, interior, u) brackets a minimum.
            upper_ = u;
            fupper_ = fu;
            break;
          }
          else                          // Parabolic step not useful,
          {                             // use default magnification
            // Golden outward step: the new distance is GOLD times the last, e.g. interior 0, upper
            // 1 gives u = 1 + 1.618 = 2.618.
            u = upper_ + GOLD * (upper_ - interior_);
            fu = f_.Evaluate( u );
          }
        }
        else if ( (upper_-u)*(u-ulim) > 0.0 )
        {
          // u lies beyond upper but before the magnification limit ulim.
          fu = f_.Evaluate( u );
      
          // If minimum not found ...
          if ( fu < fupper_ )
          {
            // Still falling past u: shift the points outward and take one more golden step beyond
            // u before the general slide below.
            interior_ = upper_;
            upper_ = u;
            u = upper_ + GOLD * (upper_ - interior_);
            finterior_ = fupper_;
            fupper_ = fu;
            fu = f_.Evaluate( u );
          }
        }
        else if ( (u-ulim)*(ulim-upper_) >= 0.0 )  //Bracket parabola step by ulim
        {
          // The parabola overshoots ulim, so the step is clipped to at most 100 times the last
          // interval.
          u = ulim;
          fu = f_.Evaluate( u );    // Evaluate at limit
        } 
        else
        {                           // Reject parabolic u; use default magnify
          u = upper_ + GOLD * (upper_ - interior_);
          fu = f_.Evaluate( u );
        }

        // Housekeeping: discard old lower, move upper to interior & new to upper

        lower_ = interior_;
        // The order matters: each field takes the old value of the next one out, so the oldest
        // point is dropped and the newest becomes upper.
        interior_ = upper_;
        upper_ = u;
        flower_ = finterior_;
        finterior_ = fupper_;
        fupper_ = fu;

      } // end while ( finterior_ > fupper_ )

      // Put points back in increasing order if need be.

      if (upper_ < lower_)
      {
        // When the search ran toward smaller x, upper ends below lower; swap so Lower < Upper
        // always holds on return.
        double swap;
        swap = lower_; lower_ = upper_; upper_ = swap;
        swap = flower_; flower_ = fupper_; fupper_ = swap;
      }

    }

    // Returns x with the sign of y.
    private double Sign( double x, double y)
    {
      return (y >= 0.0) ? x : -x;
    }

    // Member Data
    private double lower_;
    private double interior_;
    private double upper_;

    private double flower_;
    private double finterior_;
    private double fupper_;

    private OneVariableFunction f_;             // Function whose min we want to bracket

    private const double GOLD = 1.618033988749895;      // The golden mean.

    /// <summary>
    /// Limits a single parabolic jump to this many times the current interval width.
    /// </summary>
    private static double MAXIMUM_MAGNIFICATION = 100.0;
  }

}
