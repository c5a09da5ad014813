using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  public class NMathFunctions
  {
    /// <summary>
    /// Returns the bound on the remainder term of the degree-q diagonal Pade approximant, as used
    /// by Expm to choose q. For q = 1, s = 3*2*2 = 12 and the result is 2^1/12 ≈ 0.167. For q = 2,
    /// s = 5*9*16 = 720 and the result is 2^-1/720 ≈ 6.9e-4.
    /// </summary>
    private static double Eps( int q )
    {
      // s starts at (2q+1) and picks up the square of each factor from q+1 to 2q, so it grows very
      // fast. Large q can overflow it to infinity, which makes the result zero.
      double s = 2*q + 1;
      // With q = 0 the loop body never runs, s stays 1 and the result is 2^3 = 8.
      for ( int i = 1; i <= q; i++ )
        s *= ( q + i )*( q + i );
      // The power of two shrinks as q grows, so the whole bound falls monotonically with q.
      return Math.Pow( 2, 3 - 2*q )/s;
    }
    /// <summary>
    /// float-based <c>abs</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Absolute value of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Abs( float f )
    {
      return Math.Abs( f );
    }
    /// <summary>
    /// float-based <c>acos</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Arc cosine of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Acos( float f )
    {
      // The float is widened to double for Math.Acos and narrowed back, so the result carries only
      // float precision. Inputs outside [-1, 1] give NaN.
      return (float)Math.Acos( (double)f );
    }
    /// <summary>
    /// float-based <c>asin</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Arc sine of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Asin( float f )
    {
      // Inputs outside [-1, 1] give NaN, as with Acos.
      return (float) Math.Asin( (double) f );
    }
    /// <summary>
    /// float-based <c>atan</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Arc tangent of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Atan( float f )
    {
      return (float) Math.Atan( (double) f );
    }
    /// <summary>
    /// float-based <c>atan2</c> function.
    /// </summary>
    /// <param name="f">
    /// first Takes <see cref="System.Single"/> as input
    /// </param>
    /// <param name="g">
    /// second Takes <see cref="System.Single"/> as input
    /// </param>
    /// <returns>Four-quadrant arctan of the parameters as a <see cref="System.Single"/></returns>
    public static float Atan2( float f, float g )
    {
      // f is the y (ordinate) argument and g is the x argument, the same order Math.Atan2 takes.
      // The sign of each picks the quadrant.
      return (float) Math.Atan2( (double) f, (double) g );
    }
    /// <summary>
    /// float-based <c>ceil</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>
    ///	Smallest integer greater than or equal to
    /// <c>f</c> as a <see cref="System.Single"/>.
    /// </returns>
    public static float Ceil( float f )
    {
      // Rounding toward positive infinity, so -1.5 becomes -1.
      return (float) Math.Ceiling( (double) f );
    }
    /// <summary>
    /// float-based <c>cos</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Cosine of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Cos( float f )
    {
      return (float) Math.Cos( (double) f );
    }
    /// <summary>
    /// float-based <c>cosh</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Hyperbolic cosine of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Cosh( float f )
    {
      return (float) Math.Cosh( (double) f );
    }
    /// <summary>
    /// float-based <c>exp</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Exponential of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Exp( float f )
    {
      return (float) Math.Exp( (double) f );
    }
    /// <summary>
    /// float-based <c>floor</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>
    ///	Largest integer less than or equal to <c>f</c>
    /// as a <see cref="System.Single"/>.
    /// </returns>
    public static float Floor( float f )
    {
      // Rounding toward negative infinity, so -1.5 becomes -2.
      return (float) Math.Floor( (double) f );
    }
    /// <summary>
    /// float-based <c>log</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Natural log of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Log( float f )
    {
      // Zero gives negative infinity and negative input gives NaN, following Math.Log.
      return (float) Math.Log( (double) f );
    }
    /// <summary>
    /// float-based <c>log10</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Base 10 log of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Log10( float f )
    {
      // Zero and negative input behave as in Log.
      return (float) Math.Log10( (double) f );
    }
    /// <summary>
    /// float-based <c>pow</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as first element</param>
    /// <param name="g">Takes <see cref="System.Single"/> as second element</param>
    /// <returns>Raises <c>f</c> to the power of <c>g</c> as a <see cref="System.Single"/>.</returns>
    public static float Pow( float f, float g )
    {
      // Computed in double and then narrowed, so results beyond float range become infinity after
      // the cast.
      return (float) Math.Pow( (double) f, (double) g );
    }
    /// <summary>
    /// float-based <c>round</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as first element</param>
    /// <param name="d">Takes <see cref="System.Single"/> as second element</param>
    /// <returns>
    ///	Rounds <c>f</c> to <c>d</c> fractional digits.
    /// </returns>
    public static float Round( float f, int d )
    {
      // The float is passed to the double overload of Math.Round, which uses banker's rounding:
      // 2.5 rounds to 2 with d = 0. d must lie in 0..15, or Math.Round throws
      // ArgumentOutOfRangeException. The float-to-double widening can also land a value just off
      // the midpoint it appears to be on.
      return ( float ) Math.Round( f, d );
    }
    /// <summary>
    /// float-based <c>sin</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Sine of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Sin( float f )
    {
      return (float) Math.Sin( (double) f );
    }
    /// <summary>
    /// float-based <c>sinh</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Hyperbolic sine of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Sinh( float f )
    {
      return (float) Math.Sinh( (double) f );
    }
    /// <summary>
    /// Square root of <c>f</c>.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Square root of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Sqrt( float f )
    {
      // Negative input gives NaN. The real square root never returns a complex result.
      return (float) Math.Sqrt( (double) f );
    }
    /// <summary>
    /// float-based <c>tan</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Tangent of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Tan( float f )
    {
      // Near odd multiples of pi/2 the result becomes very large, because cos is close to zero
      // there.
      return (float) Math.Tan( (double) f );
    }
    /// <summary>
    /// float-based <c>tanh</c> function.
    /// </summary>
    /// <param name="f">Takes <see cref="System.Single"/> as input</param>
    /// <returns>Hyperbolic tangent of <c>f</c> as a <see cref="System.Single"/>.</returns>
    public static float Tanh( float f )
    {
      return (float) Math.Tanh( (double) f );
    }
    /// <summary>
    /// Log Gamma function.
    /// </summary>
    internal static double GammaLn( double x )
    {
      // xx keeps the original argument for the final division. xx1 is the running denominator that
      // the series loop increments.
      double xx = x;
      double xx1 = xx;
      // The shifted point x + 5.5 and the log-term below together form the leading part of a
      // Lanczos-style approximation of ln Gamma(x).
      double tmp = xx + 5.5;
      // After this line tmp holds (x + 5.5) - (x + 0.5)*ln(x + 5.5), so -tmp is the Stirling-like
      // term.
      tmp -= ( xx + 0.5 )*Math.Log( tmp );
      // Base term of the series. The six coefficients in gammaLogCof are added to it below.
      double ser = 1.000000000190015;
      int j;
      // Runs exactly six times, once for each entry of gammaLogCof. Changing the array length
      // means changing this bound too.
      for ( j = 0; j <= 5; j++ )
        ser += gammaLogCof[j]/( ++xx1 );

      // 2.5066282746310007 is sqrt(2*pi). Dividing by the original x shifts the series from
      // Gamma(x+1) back to Gamma(x). This holds only for x > 0, since ln of a non-positive value
      // is NaN or negative infinity.
      return -tmp + Math.Log( 2.5066282746310007*ser/xx );
    }

    /// <summary>
    /// Series coefficients for GammaLn. Their count must match the loop bound there.
    /// </summary>
    private static readonly double[] gammaLogCof = new double[]
                                                       {
                                                         76.18009172947146, -86.50532032941678,
                                                         24.01409824083091, -1.231739572450155,
                                                         0.001208650973866179, -0.000005395239384953
                                                       };

    /// <summary>
    /// double-based <c>abs</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Absolute value of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Abs( double d ) { return Math.Abs( d ); }
    /// <summary>
    /// double-based <c>acos</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Arc cosine of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Acos( double d ) { return Math.Acos( d ); }
    /// <summary>
    /// double-based <c>asin</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Arc sine of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Asin( double d ) { return Math.Asin( d ); }
    /// <summary>
    /// double-based <c>atan</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Arc tangent of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Atan( double d ) { return Math.Atan( d ); }
    /// <summary>
    /// double-based atan2 function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <param name="e">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Four-quadrant arctan of the parameters as a <see cref="System.Double"/></returns>
    public static double Atan2( double d, double e ) { return Math.Atan2( d, e ); }
    /// <summary>
    /// double-based ceil function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>
    ///	Smallest integer greater than or equal to
    /// <c>d</c> as a <see cref="System.Double"/>.
    /// </returns>
    public static double Ceil( double d ) { return Math.Ceiling( d ); }
    /// <summary>
    /// double-based <c>cos</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Cosine of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Cos( double d ) { return Math.Cos( d ); }
    /// <summary>
    /// double-based <c>cosh</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Hyperbolic cosine of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Cosh( double d ) { return Math.Cosh( d ); }
    /// <summary>
    /// double-based <c>exp</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Exponential of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Exp( double d ) { return Math.Exp( d ); }
    /// <summary>
    /// double-based <c>floor</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>
    ///	Largest integer less than or equal to <c>d</c>
    /// as a <see cref="System.Double"/>.
    /// </returns>
    public static double Floor( double d ) { return Math.Floor( d ); }
    /// <summary>
    /// double-based <c>log</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Log of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Log( double d ) { return Math.Log( d ); }
    /// <summary>
    /// double-based <c>log10</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Base 10 log of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Log10( double d ) { return Math.Log10( d ); }
    /// <summary>
    /// double-based <c>pow</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as first element</param>
    /// <param name="e">Takes <see cref="System.Double"/> as second element</param>
    /// <returns>Raises <c>d</c> to the power of <c>e</c> as a <see cref="System.Double"/>.</returns>
    public static double Pow( double d, double e ) { return Math.Pow( d, e ); }
    /// <summary>
    /// double-based <c>round</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as first element</param>
    /// <param name="i">Takes <see cref="System.Int32"/> as second element</param>
    /// <returns>
    ///	Rounds <c>d</c> to <c>i</c> fractional digits.
    /// </returns>
    public static double Round( double d, int i ) { return Math.Round( d, i ); }
    /// <summary>
    /// double-based <c>sin</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Sine of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Sin( double d ) { return Math.Sin( d ); }
    /// <summary>
    /// double-based <c>sinh</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Hyperbolic sine of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Sinh( double d ) { return Math.Sinh( d ); }
    /// <summary>
    /// double-based <c>sqrt</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Square root of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Sqrt( double d ) { return Math.Sqrt( d ); }
    /// <summary>
    /// double-based <c>tan</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Tangent of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Tan( double d ) { return Math.Tan( d ); }
    /// <summary>
    /// double-based <c>tanh</c> function.
    /// </summary>
    /// <param name="d">Takes <see cref="System.Double"/> as input</param>
    /// <returns>Hyperbolic tangent of <c>d</c> as a <see cref="System.Double"/>.</returns>
    public static double Tanh( double d ) { return Math.Tanh( d ); }
    /// <summary>
    /// FloatComplex-based <c>abs</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Absolute value of <c>c</c> as a <see cref="System.Single"/>.</returns>
    public static float Abs( FloatComplex c )
    {
      // norm
      return FloatComplex.Norm( c );
    }
    /// <summary>
    /// FloatComplex-based <c>cos</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Cosine of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Cos( FloatComplex c )
    {
      // cos(a+bi) = cos a cosh b - i sin a sinh b. The parts are worked out in double and only
      // narrowed to float at the end. A large |Imag| overflows cosh and sinh to infinity.
      return new FloatComplex
              (
              ( float ) ( Math.Cos( c.Real )*Math.Cosh( c.Imag ) ),
              ( float ) ( -1*Math.Sin( c.Real )*Math.Sinh( c.Imag ) )
              );
    }
    /// <summary>
    /// FloatComplex-based <c>cosh</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Hyperbolic cosine of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Cosh( FloatComplex c )
    {
      // cosh(a+bi) = cosh a cos b + i sinh a sin b.
      return new FloatComplex
              (
              ( float ) ( Math.Cosh( c.Real )*Math.Cos( c.Imag ) ),
              ( float ) ( Math.Sinh( c.Real )*Math.Sin( c.Imag ) )
              );
    }
    /// <summary>
    /// FloatComplex-based <c>exp</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Exponential of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Exp( FloatComplex c )
    {
      // exp(a+bi) = e^a (cos b + i sin b). Math.Exp(c.Real) is evaluated twice; both calls return
      // the same value, so the two parts share one magnitude.
      return new FloatComplex
              (
              ( float ) ( Math.Exp( c.Real )*Math.Cos( c.Imag ) ),
              ( float ) ( Math.Exp( c.Real )*Math.Sin( c.Imag ) )
              );
    }
    /// <summary>
    /// FloatComplex-based <c>log</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Natural log of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Log( FloatComplex c )
    {
      // ln c = ln|c| + i arg c, which takes the principal branch chosen by FloatComplex.Arg. For c
      // = 0, Math.Log(0) makes the real part negative infinity.
      return new FloatComplex( ( float ) Math.Log( Abs( c ) ), FloatComplex.Arg( c ) );
    }
    /// <summary>
    /// FloatComplex-based <c>pow</c> function
    /// where the exponent is an integer.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as first parameter</param>
    /// <param name="n">Takes <see cref="System.Int32"/> as second parameter</param>
    /// <returns><c>c</c> raised to the power of <c>n</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Pow( FloatComplex c, int n )
    {
      // Any base, including zero, raised to the power 0 gives 1 here, so 0^0 = 1.
      if ( n == 0 )
        return new FloatComplex( 1f );

      // The result starts at c and is multiplied |n| - 1 more times, so n = 3 gives c*c*c. The
      // cost is linear in |n|, not logarithmic.
      FloatComplex ret = c;
      // Math.Abs(int.MinValue) throws OverflowException, so that exponent is rejected here.
      for ( int i = Math.Abs( n ); i > 1; --i )
        ret *= c;

      // A negative exponent inverts the positive power: n = -2 returns 1/(c*c). For c = 0 this
      // divides by zero in complex arithmetic.
      if ( n < 0 )
        return 1f/ret;

      return ret;
    }
    /// <summary>
    /// FloatComplex-based <c>pow</c> function.
    /// </summary>
    /// <param name="x">Takes <see cref="System.Single"/> as first parameter</param>
    /// <param name="n">Takes <see cref="FloatComplex"/> as second parameter</param>
    /// <returns><c>x</c> raised to the power of <c>n</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Pow( float x, FloatComplex n )
    {
      // x^n = exp(n ln x), with x promoted to a complex number with zero imaginary part. So a
      // negative x takes the principal log, for example ln(-1) = i*pi.
      return Exp( n*Log( new FloatComplex( x ) ) );
    }
    /// <summary>
    /// FloatComplex-based <c>pow</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as first parameter</param>
    /// <param name="n">Takes <see cref="System.Single"/> as second parameter</param>
    /// <returns><c>c</c> raised to the power of <c>n</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Pow( FloatComplex c, float n )
    {
      // Principal-branch power: c^n = exp(n ln c). For c = 0 the log has a real part of negative
      // infinity.
      return Exp( n*Log( c ) );
    }
    /// <summary>
    /// FloatComplex-based <c>pow</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as first parameter</param>
    /// <param name="n">Takes <see cref="FloatComplex"/> as second parameter</param>
    /// <returns><c>c</c> raised to the power of <c>n</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Pow( FloatComplex c, FloatComplex n )
    {
      // Same identity with a complex exponent. The result depends on the branch of Log, so it can
      // differ from repeated multiplication when n is an integer.
      return Exp( n*Log( c ) );
    }
    /// <summary>
    /// FloatComplex-based <c>sin</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Sine of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Sin( FloatComplex c )
    {
      // sin(a+bi) = sin a cosh b + i cos a sinh b.
      return new FloatComplex
              (
              ( float ) ( Math.Sin( c.Real )*Math.Cosh( c.Imag ) ),
              ( float ) ( Math.Cos( c.Real )*Math.Sinh( c.Imag ) )
              );
    }
    /// <summary>
    /// FloatComplex-based <c>sinh</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Hyperbolic sine of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Sinh( FloatComplex c )
    {
      // sinh(a+bi) = sinh a cos b + i cosh a sin b.
      return new FloatComplex
              (
              ( float ) ( Math.Sinh( c.Real )*Math.Cos( c.Imag ) ),
              ( float ) ( Math.Cosh( c.Real )*Math.Sin( c.Imag ) )
              );
    }
    /// <summary>
    /// FloatComplex-based <c>tan</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Tangent of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Tan( FloatComplex c )
    {
      // use that Sin( c )/Cos( c ) is automatically converted to a FloatComplex
      // don't just do ret.Imag = sinc.Imag/cosc.Imag, that will call
      // FloatComplex's copy constructor to create a new FloatComplex with
      // only re set, then set's the im to 0.
      FloatComplex tmp = Sin( c )/Cos( c );
      // Rebuilds the quotient from both parts so that the returned value explicitly carries Real
      // and Imag.
      return new FloatComplex( tmp.Real, tmp.Imag );
    }
    /// <summary>
    /// FloatComplex-based <c>tanh</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Hyperbolic tangent of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Tanh( FloatComplex c )
    {
      // use that Sinh( c )/Cosh( c ) is automatically converted to a FloatComplex
      // don't just do ret.Imag = sinhc.Imag/coshc.Imag, that will call
      // FloatComplex's copy constructor to create a new FloatComplex with
      // only re set, then set's the im to 0.
      FloatComplex tmp = Sinh( c )/Cosh( c );
      // Rebuilds the quotient from both parts, as in Tan.
      return new FloatComplex( tmp.Real, tmp.Imag );
    }
    /// <summary>
    /// FloatComplex-based <c>sqrt</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="FloatComplex"/> as input</param>
    /// <returns>Square root of <c>c</c> as a <see cref="FloatComplex"/>.</returns>
    public static FloatComplex Sqrt( FloatComplex c )
    {
      // Starts at 0 + 0i, which is returned as is for a zero input. That early return keeps the
      // divisions below from dividing by zero.
      FloatComplex numret = new FloatComplex( 0, 0 );
      double tmpr, tmpi, res, temp;

      // Non-short-circuit & is used on two bools. Both comparisons are evaluated, and the outcome
      // equals that of &&.
      if ( ( c.Real == 0 ) & ( c.Imag == 0 ) )
        return numret;

      // Working with magnitudes and the ratio of the smaller to the larger keeps the squared term
      // at most 1. This avoids overflow that sqrt(re^2 + im^2) could hit for large parts.
      tmpr = Math.Abs( c.Real );
      tmpi = Math.Abs( c.Imag );
      if ( tmpr >= tmpi )
      {
        // Here |re| >= |im|, and re is nonzero because the zero case returned above. So temp is in
        // [0, 1].
        temp = tmpi/tmpr;
        // res = sqrt((|re| + |c|)/2), written in scaled form. For 4 + 0i: temp = 0, so res =
        // 2*sqrt(1) = 2.
        res = Math.Sqrt( tmpr )*Math.Sqrt( 0.5*( 1.0 + Math.Sqrt( 1.0 + temp*temp ) ) );
      }
      else
      {
        // Here |im| > |re|, so im is nonzero and temp is in [0, 1).
        temp = tmpr/tmpi;
        // Same quantity, scaled by |im|. For 3 + 4i: temp = 0.75, sqrt(1.5625) = 1.25, and
        // 0.5*(0.75 + 1.25) = 1, so res = sqrt(4)*1 = 2.
        res = Math.Sqrt( tmpi )*Math.Sqrt( 0.5*( temp + Math.Sqrt( 1.0 + temp*temp ) ) );
      }
      // For a non-negative real part, res is the real part of the root and the imaginary part
      // follows from 2*re*im = c.Imag. For 3 + 4i this gives 2 + (4/4)i = 2 + i.
      if ( c.Real >= 0.0 )
      {
        numret.Real = (float) res; //real
        // res is positive whenever this line is reached, so the division is defined.
        numret.Imag = (float) ( c.Imag/( 2*res ) ); //imag
      }
      else
      {
        // For a negative real part, res becomes the magnitude of the imaginary part, with the sign
        // of c.Imag. This picks the root with a non-negative real part. For -3 + 4i: imag = 2,
        // real = 4/4 = 1, and (1+2i)^2 = -3 + 4i.
        if ( c.Imag < 0.0 )
          numret.Imag = (float) ( -res );
        else
          numret.Imag = (float) ( res );
        // With c.Imag = 0 (for example -4), imag = res = 2 and real = 0, which gives 2i.
        numret.Real = (float) ( c.Imag/( 2*numret.Imag ) );
      }
      return numret;
    }
    /// <summary>
    /// FloatComplex-based <c>arg</c> function.
    /// </summary>
    /// <param name="c">
    /// Takes <see cref="FloatComplex"/> as input
    /// </param>
    /// <returns>The angle of <c>c</c> as a <see cref="System.Single"/></returns>
    public static float Arg( FloatComplex c )
    {
      // Delegates to FloatComplex.Arg. Exists so the method group can be bound to
      // FloatComplexUnaryFunction2.
      return FloatComplex.Arg( c );
    }
    /// <summary>
    /// FloatComplex-based <c>conj</c> function.
    /// </summary>
    /// <param name="c">
    /// Takes <see cref="FloatComplex"/> as input
    /// </param>
    /// <returns>The conjugate of <c>c</c> as a <see cref="FloatComplex"/></returns>
    public static FloatComplex Conj( FloatComplex c )
    {
      // Delegates to FloatComplex.Conj, so it can serve as a FloatComplexUnaryFunction.
      return FloatComplex.Conj( c );
    }
    /// <summary>
    /// Real <c>function.</c>
    /// </summary>
    /// <param name="c">
    /// Takes <see cref="FloatComplex"/> as input
    /// </param>
    /// <returns>The real part of <c>c</c> as a <see cref="System.Single"/></returns>
    public static float Real( FloatComplex c )
    {
      // Accessor wrapped as a method so it can be bound to FloatComplexUnaryFunction2 for Apply
      // over vectors and matrices.
      return c.Real;
    }
    /// <summary>
    /// Imaginary <c>function.</c>
    /// </summary>
    /// <param name="c">
    /// Takes <see cref="FloatComplex"/> as input
    /// </param>
    /// <returns>The imaginary part of <c>c</c> as a <see cref="System.Single"/></returns>
    public static float Imag( FloatComplex c )
    {
      // Accessor wrapped as a method, as with Real.
      return c.Imag;
    }
    /// <summary>
    /// DoubleComplex-based <c>abs</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Absolute value of <c>c</c> as a <see cref="System.Double"/>.</returns>
    public static double Abs( DoubleComplex c )
    {
      // norm
      return DoubleComplex.Norm( c );
    }
    /// <summary>
    /// DoubleComplex-based <c>cos</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Cosine of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Cos( DoubleComplex c )
    {
      // cos(a+bi) = cos a cosh b - i sin a sinh b, in full double precision.
      return new DoubleComplex
              (
              ( Math.Cos( c.Real )*Math.Cosh( c.Imag ) ),
              ( -1*Math.Sin( c.Real )*Math.Sinh( c.Imag ) )
              );
    }
    /// <summary>
    /// DoubleComplex-based <c>cosh</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Hyperbolic cosine of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Cosh( DoubleComplex c )
    {
      // cosh(a+bi) = cosh a cos b + i sinh a sin b.
      return new DoubleComplex
              (
              ( Math.Cosh( c.Real )*Math.Cos( c.Imag ) ),
              ( Math.Sinh( c.Real )*Math.Sin( c.Imag ) )
              );
    }
    /// <summary>
    /// DoubleComplex-based <c>exp</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Exponential of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Exp( DoubleComplex c )
    {
      // exp(a+bi) = e^a (cos b + i sin b). A large real part overflows both parts to infinity, or
      // to NaN where the sine or cosine is zero.
      return new DoubleComplex
              (
              ( Math.Exp( c.Real )*Math.Cos( c.Imag ) ),
              ( Math.Exp( c.Real )*Math.Sin( c.Imag ) )
              );
    }
    /// <summary>
    /// DoubleComplex-based <c>log</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Natural log of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Log( DoubleComplex c )
    {
      // ln c = ln|c| + i arg c, on the principal branch. A zero input gives a real part of
      // negative infinity.
      return new DoubleComplex( Math.Log( Abs( c ) ), DoubleComplex.Arg( c ) );
    }
    /// <summary>
    /// DoubleComplex-based <c>pow</c> function
    /// where the exponent is an integer.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as first parameter</param>
    /// <param name="n">Takes <see cref="System.Int32"/> as second parameter</param>
    /// <returns><c>c</c> raised to the power of <c>n</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Pow( DoubleComplex c, int n )
    {
      // The exponent 0 yields exactly 1, including for c = 0. The float literal 1f widens to
      // double without loss.
      if ( n == 0 )
        return new DoubleComplex( 1f );

      // Repeated multiplication, so the cost grows linearly with |n|. n = 4 does three
      // multiplications.
      DoubleComplex ret = c;
      // int.MinValue makes Math.Abs throw OverflowException.
      for ( int i = Math.Abs( n ); i > 1; --i )
        ret *= c;

      // Negative exponents invert the positive power: c^-3 = 1/(c*c*c).
      if ( n < 0 )
        return 1.0/ret;

      return ret;
    }
    /// <summary>
    /// DoubleComplex-based <c>pow</c> function.
    /// </summary>
    /// <param name="x">Takes <see cref="System.Double"/> as first parameter</param>
    /// <param name="n">Takes <see cref="DoubleComplex"/> as second parameter</param>
    /// <returns><c>x</c> raised to the power of <c>n</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Pow( double x, DoubleComplex n )
    {
      // x^n = exp(n ln x). A negative real x goes through the principal complex log, so the result
      // can be complex even for a real n.
      return Exp( n*Log( new DoubleComplex( x ) ) );
    }
    /// <summary>
    /// DoubleComplex-based <c>pow</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as first parameter</param>
    /// <param name="n">Takes <see cref="System.Double"/> as second parameter</param>
    /// <returns><c>c</c> raised to the power of <c>n</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Pow( DoubleComplex c, double n )
    {
      // Principal-branch power, as in the float version.
      return Exp( n*Log( c ) );
    }
    /// <summary>
    /// DoubleComplex-based <c>pow</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as first parameter</param>
    /// <param name="n">Takes <see cref="DoubleComplex"/> as second parameter</param>
    /// <returns><c>c</c> raised to the power of <c>n</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Pow( DoubleComplex c, DoubleComplex n )
    {
      // Principal-branch power with a complex exponent.
      return Exp( n*Log( c ) );
    }
    /// <summary>
    /// DoubleComplex-based <c>sin</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Sine of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Sin( DoubleComplex c )
    {
      // sin(a+bi) = sin a cosh b + i cos a sinh b.
      return new DoubleComplex
              (
              ( Math.Sin( c.Real )*Math.Cosh( c.Imag ) ),
              ( Math.Cos( c.Real )*Math.Sinh( c.Imag ) )
              );
    }
    /// <summary>
    /// DoubleComplex-based <c>sinh</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Hyperbolic sine of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Sinh( DoubleComplex c )
    {
      // sinh(a+bi) = sinh a cos b + i cosh a sin b.
      return new DoubleComplex
              (
              ( Math.Sinh( c.Real )*Math.Cos( c.Imag ) ),
              ( Math.Cosh( c.Real )*Math.Sin( c.Imag ) )
              );
    }
    /// <summary>
    /// DoubleComplex-based <c>tan</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Tangent of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Tan( DoubleComplex c )
    {
      // use that Sin( c )/Cos( c ) is automatically converted to a DoubleComplex
      // don't just do ret.Imag = sinc.Imag/cosc.Imag, that will call
      // DoubleComplex's copy constructor to create a new DoubleComplex with
      // only re set, then set's the im to 0.
      DoubleComplex tmp = Sin( c )/Cos( c );
      // Rebuilt from both parts so that the returned value explicitly carries Real and Imag.
      return new DoubleComplex( tmp.Real, tmp.Imag );
    }
    /// <summary>
    /// DoubleComplex-based <c>tanh</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Hyperbolic tangent of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Tanh( DoubleComplex c )
    {
      // use that Sinh( c )/Cosh( c ) is automatically converted to a DoubleComplex
      // don't just do ret.Imag = sinhc.Imag/coshc.Imag, that will call
      // DoubleComplex's copy constructor to create a new DoubleComplex with
      // only re set, then set's the im to 0.
      DoubleComplex tmp = Sinh( c )/Cosh( c );
      // Rebuilt from both parts, as in Tan.
      return new DoubleComplex( tmp.Real, tmp.Imag );
    }
    /// <summary>
    /// DoubleComplex-based <c>sqrt</c> function.
    /// </summary>
    /// <param name="c">Takes <see cref="DoubleComplex"/> as input</param>
    /// <returns>Square root of <c>c</c> as a <see cref="DoubleComplex"/>.</returns>
    public static DoubleComplex Sqrt( DoubleComplex c )
    {
      // Zero start value, returned directly for a zero input. That keeps the later divisions by
      // res and by the imaginary part defined.
      DoubleComplex numret = new DoubleComplex( 0, 0 );
      double tmpr, tmpi, res, temp;

      // Both comparisons are evaluated with non-short-circuit &, with the same outcome as &&.
      if ( ( c.Real == 0 ) & ( c.Imag == 0 ) )
        return numret;

      // Magnitudes are scaled by the larger component so the squared ratio never exceeds 1. This
      // guards against overflow for large inputs.
      tmpr = Math.Abs( c.Real );
      tmpi = Math.Abs( c.Imag );
      if ( tmpr >= tmpi )
      {
        // |re| >= |im| and re is nonzero here, so temp is in [0, 1].
        temp = tmpi/tmpr;
        // res = sqrt((|re| + |c|)/2). For 9 + 0i, res = 3.
        res = Math.Sqrt( tmpr )*Math.Sqrt( 0.5*( 1.0 + Math.Sqrt( 1.0 + temp*temp ) ) );
      }
      else
      {
        // |im| > |re| here, so dividing by tmpi is defined.
        temp = tmpr/tmpi;
        // For 0 + 2i: temp = 0, 0.5*(0 + 1) = 0.5, res = sqrt(2)*sqrt(0.5) = 1. The root is then 1
        // + i.
        res = Math.Sqrt( tmpi )*Math.Sqrt( 0.5*( temp + Math.Sqrt( 1.0 + temp*temp ) ) );
      }
      // A non-negative real part takes res as the real part and derives the imaginary part from
      // 2*re*im = Imag.
      if ( c.Real >= 0.0 )
      {
        numret.Real = res; //real
        numret.Imag = c.Imag/( 2*res ); //imag
      }
      else
      {
        // A negative real part puts res into the imaginary part, with the sign of c.Imag, so the
        // returned root keeps a non-negative real part.
        if ( c.Imag < 0.0 )
          numret.Imag = -res;
        else
          numret.Imag = res;
        // The imaginary part of the root is nonzero here, so this division is defined.
        numret.Real = c.Imag/( 2*numret.Imag );
      }
      return numret;
    }
    /// <summary>
    /// DoubleComplex-based <c>arg</c> function.
    /// </summary>
    /// <param name="c">
    /// Takes <see cref="DoubleComplex"/> as input
    /// </param>
    /// <returns>The angle of <c>c</c> as a <see cref="System.Double"/></returns>
    public static double Arg( DoubleComplex c )
    {
      // Wrapper so Arg can be bound to DoubleComplexUnaryFunction2.
      return DoubleComplex.Arg( c );
    }
    /// <summary>
    /// DoubleComplex-based <c>conj</c> function.
    /// </summary>
    /// <param name="c">
    /// Takes <see cref="DoubleComplex"/> as input
    /// </param>
    /// <returns>The conjugate of <c>c</c> as a <see cref="DoubleComplex"/></returns>
    public static DoubleComplex Conj( DoubleComplex c )
    {
      // Wrapper so Conj can be bound to DoubleComplexUnaryFunction.
      return DoubleComplex.Conj( c );
    }
    /// <summary>
    /// Real <c>function.</c>
    /// </summary>
    /// <param name="c">
    /// Takes <see cref="DoubleComplex"/> as input
    /// </param>
    /// <returns>The real part of <c>c</c> as a <see cref="System.Double"/></returns>
    public static double Real( DoubleComplex c )
    {
      // Exposes the real part as a method for DoubleComplexUnaryFunction2 use.
      return c.Real;
    }
    /// <summary>
    /// Imaginary <c>function.</c>
    /// </summary>
    /// <param name="c">
    /// Takes <see cref="DoubleComplex"/> as input
    /// </param>
    /// <returns>The imaginary part of <c>c</c> as a <see cref="System.Double"/></returns>
    public static double Imag( DoubleComplex c )
    {
      // Exposes the imaginary part as a method for DoubleComplexUnaryFunction2 use.
      return c.Imag;
    }
    /// <summary>
    /// FloatUnaryFunction <c>abs</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatAbsFunction = new FloatUnaryFunction( Abs );
    /// <summary>
    /// FloatUnaryFunction <c>acos</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatAcosFunction = new FloatUnaryFunction( Acos );
    /// <summary>
    /// FloatUnaryFunction <c>asin</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatAsinFunction = new FloatUnaryFunction( Asin );
    /// <summary>
    /// FloatUnaryFunction <c>atan</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatAtanFunction = new FloatUnaryFunction( Atan );
    /// <summary>
    /// FloatUnaryFunction <c>ceil</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatCeilingFunction = new FloatUnaryFunction( Ceil );
    /// <summary>
    /// FloatUnaryFunction <c>cos</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatCosFunction = new FloatUnaryFunction( Cos );
    /// <summary>
    /// FloatUnaryFunction <c>cosh</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatCoshFunction = new FloatUnaryFunction( Cosh );
    /// <summary>
    /// FloatUnaryFunction <c>exp</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatExpFunction = new FloatUnaryFunction( Exp );
    /// <summary>
    /// FloatUnaryFunction <c>floor</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatFloorFunction = new FloatUnaryFunction( Floor );
    /// <summary>
    /// FloatUnaryFunction <c>log</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatLogFunction = new FloatUnaryFunction( Log );
    /// <summary>
    /// FloatUnaryFunction <c>log10</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatLog10Function = new FloatUnaryFunction( Log10 );
    /// <summary>
    /// FloatUnaryFunction <c>sin</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatSinFunction = new FloatUnaryFunction( Sin );
    /// <summary>
    /// FloatUnaryFunction <c>sinh</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatSinhFunction = new FloatUnaryFunction( Sinh );
    /// <summary>
    /// FloatUnaryFunction <c>sqrt</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatSqrtFunction = new FloatUnaryFunction( Sqrt );
    /// <summary>
    /// FloatUnaryFunction <c>tan</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatTanFunction = new FloatUnaryFunction( Tan );
    /// <summary>
    /// FloatUnaryFunction <c>tanh</c> function.
    /// </summary>
    public static FloatUnaryFunction FloatTanhFunction = new FloatUnaryFunction( Tanh );
    /// <summary>
    /// FloatBinaryFunction <c>pow</c> function.
    /// </summary>
    public static FloatBinaryFunction FloatPowFunction = new FloatBinaryFunction( Pow );
    /// <summary>
    /// FloatBinaryFunction <c>atan2</c> function.
    /// </summary>
    public static FloatBinaryFunction FloatAtan2Function = new FloatBinaryFunction( Atan2 );
    /// <summary>
    /// Round function.
    /// </summary>
    public static FloatIntFunction FloatRoundFunction = new FloatIntFunction( Round );
    /// <summary>
    /// FloatVectorFloatFunction median function ignoring NaN elements.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNMedianFunction = new FloatVectorFloatFunction( NaNMedian );
    /// <summary>
    /// FloatVectorFloatFunction median function.
    /// </summary>
    public static FloatVectorFloatFunction FloatMedianFunction = new FloatVectorFloatFunction( Median );
    /// <summary>
    /// FloatVectorFloatFunction mean function ignoring NaN elements.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNMeanFunction = new FloatVectorFloatFunction( NaNMean );
    /// <summary>
    /// FloatVectorFloatFunction mean function.
    /// </summary>
    public static FloatVectorFloatFunction FloatMeanFunction = new FloatVectorFloatFunction( Mean );
    /// <summary>
    /// FloatVectorFloatFunction NaN count function.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNCountFunction = new FloatVectorFloatFunction( NaNCount );
    /// <summary>
    /// FloatVectorFloatFunction sum function ignoring NaN elements.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNSumFunction = new FloatVectorFloatFunction( NaNSum );
    /// <summary>
    /// FloatVectorFloatFunction sum function.
    /// </summary>
    public static FloatVectorFloatFunction FloatSumFunction = new FloatVectorFloatFunction( Sum );
    /// <summary>
    /// FloatVectorFloatFunction sum of squares function ignoring NaN elements.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNSumOfSquaresFunction = new FloatVectorFloatFunction( NaNSumOfSquares );
    /// <summary>
    /// FloatVectorFloatFunction sum of squares function.
    /// </summary>
    public static FloatVectorFloatFunction FloatSumOfSquaresFunction = new FloatVectorFloatFunction( SumOfSquares );
    /// <summary>
    /// FloatVectorFloatFunction variance function ignoring NaN elements.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNVarianceFunction = new FloatVectorFloatFunction( NaNVariance );
    /// <summary>
    /// FloatVectorFloatFunction variance function.
    /// </summary>
    public static FloatVectorFloatFunction FloatVarianceFunction = new FloatVectorFloatFunction( Variance );
    /// <summary>
    /// FloatVectorFloatFunction minimum value function.
    /// </summary>
    public static FloatVectorFloatFunction FloatMinValueFunction = new FloatVectorFloatFunction( MinValue );
    /// <summary>
    /// FloatVectorFloatFunction maximum value function.
    /// </summary>
    public static FloatVectorFloatFunction FloatMaxValueFunction = new FloatVectorFloatFunction( MaxValue );
    /// <summary>
    /// FloatVectorFloatFunction minimum value function ignoring NaN elements.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNMinValueFunction = new FloatVectorFloatFunction( NaNMinValue );
    /// <summary>
    /// FloatVectorFloatFunction maximum value function ignoring NaN elements.
    /// </summary>
    public static FloatVectorFloatFunction FloatNaNMaxValueFunction = new FloatVectorFloatFunction( NaNMaxValue );
    /// <summary>
    /// DoubleUnaryFunction <c>abs</c> function.
    /// </summary>
    public static DoubleUnaryFunction AbsFunction = new DoubleUnaryFunction( Math.Abs );
    /// <summary>
    /// DoubleUnaryFunction <c>acos</c> function.
    /// </summary>
    public static DoubleUnaryFunction AcosFunction = new DoubleUnaryFunction( Math.Acos );
    /// <summary>
    /// DoubleUnaryFunction <c>asin</c> function.
    /// </summary>
    public static DoubleUnaryFunction AsinFunction = new DoubleUnaryFunction( Math.Asin );
    /// <summary>
    /// DoubleUnaryFunction <c>atan</c> function.
    /// </summary>
    public static DoubleUnaryFunction AtanFunction = new DoubleUnaryFunction( Math.Atan );
    /// <summary>
    /// DoubleUnaryFunction <c>ceil</c> function.
    /// </summary>
    public static DoubleUnaryFunction CeilFunction = new DoubleUnaryFunction( Math.Ceiling );
    /// <summary>
    /// DoubleUnaryFunction <c>cos</c> function.
    /// </summary>
    public static DoubleUnaryFunction CosFunction = new DoubleUnaryFunction( Math.Cos );
    /// <summary>
    /// DoubleUnaryFunction <c>cosh</c> function.
    /// </summary>
    public static DoubleUnaryFunction CoshFunction = new DoubleUnaryFunction( Math.Cosh );
    /// <summary>
    /// DoubleUnaryFunction <c>exp</c> function.
    /// </summary>
    public static DoubleUnaryFunction ExpFunction = new DoubleUnaryFunction( Math.Exp );
    /// <summary>
    /// DoubleUnaryFunction <c>floor</c> function.
    /// </summary>
    public static DoubleUnaryFunction FloorFunction = new DoubleUnaryFunction( Math.Floor );
    /// <summary>
    /// DoubleUnaryFunction <c>log</c> function.
    /// </summary>
    public static DoubleUnaryFunction LogFunction = new DoubleUnaryFunction( Math.Log );
    /// <summary>
    /// DoubleUnaryFunction <c>log10</c> function.
    /// </summary>
    public static DoubleUnaryFunction Log10Function = new DoubleUnaryFunction( Math.Log10 );
    /// <summary>
    /// DoubleUnaryFunction <c>sin</c> function.
    /// </summary>
    public static DoubleUnaryFunction SinFunction = new DoubleUnaryFunction( Math.Sin );
    /// <summary>
    /// DoubleUnaryFunction <c>sinh</c> function.
    /// </summary>
    public static DoubleUnaryFunction SinhFunction = new DoubleUnaryFunction( Math.Sinh );
    /// <summary>
    /// DoubleUnaryFunction <c>sqrt</c> function.
    /// </summary>
    public static DoubleUnaryFunction SqrtFunction = new DoubleUnaryFunction( Math.Sqrt );
    /// <summary>
    /// DoubleUnaryFunction <c>tan</c> function.
    /// </summary>
    public static DoubleUnaryFunction TanFunction = new DoubleUnaryFunction( Math.Tan );
    /// <summary>
    /// DoubleUnaryFunction <c>tanh</c> function.
    /// </summary>
    public static DoubleUnaryFunction TanhFunction = new DoubleUnaryFunction( Math.Tanh );
    /// <summary>
    /// DoubleBinaryFunction <c>pow</c> function.
    /// </summary>
    public static DoubleBinaryFunction PowFunction = new DoubleBinaryFunction( Math.Pow );
    /// <summary>
    /// DoubleBinaryFunction <c>atan2</c> function.
    /// </summary>
    public static DoubleBinaryFunction Atan2Function = new DoubleBinaryFunction( Math.Atan2 );
    /// <summary>
    /// Round function.
    /// </summary>
    public static DoubleIntFunction RoundFunction = new DoubleIntFunction( Math.Round );

    /// <summary>
    /// DoubleVectorDoubleFunction median function ignoring NaN elements.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNMedianFunction = new DoubleVectorDoubleFunction( NaNMedian );
    /// <summary>
    /// DoubleVectorDoubleFunction median function.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleMedianFunction = new DoubleVectorDoubleFunction( Median );
    /// <summary>
    /// DoubleVectorDoubleFunction mean function ignoring NaN elements.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNMeanFunction = new DoubleVectorDoubleFunction( NaNMean );
    /// <summary>
    /// DoubleVectorDoubleFunction mean function.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleMeanFunction = new DoubleVectorDoubleFunction( Mean );
    /// <summary>
    /// DoubleVectorDoubleFunction NaN count function.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNCountFunction = new DoubleVectorDoubleFunction( NaNCount );
    /// <summary>
    /// DoubleVectorDoubleFunction sum function ignoring NaN elements.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNSumFunction = new DoubleVectorDoubleFunction( NaNSum );
    /// <summary>
    /// DoubleVectorDoubleFunction sum function.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleSumFunction = new DoubleVectorDoubleFunction( Sum );
    /// <summary>
    /// DoubleVectorDoubleFunction sum of squares function ignoring NaN elements.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNSumOfSquaresFunction = new DoubleVectorDoubleFunction( NaNSumOfSquares );
    /// <summary>
    /// DoubleVectorDoubleFunction sum of squares function.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleSumOfSquaresFunction = new DoubleVectorDoubleFunction( SumOfSquares );
    /// <summary>
    /// DoubleVectorDoubleFunction variance function ignoring NaN elements.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNVarianceFunction = new DoubleVectorDoubleFunction( NaNVariance );
    /// <summary>
    /// DoubleVectorDoubleFunction variance function.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleVarianceFunction = new DoubleVectorDoubleFunction( Variance );
    /// <summary>
    /// DoubleVectorDoubleFunction minimum value function.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleMinValueFunction = new DoubleVectorDoubleFunction( MinValue );
    /// <summary>
    /// DoubleVectorDoubleFunction maximum value function.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleMaxValueFunction = new DoubleVectorDoubleFunction( MaxValue );
    /// <summary>
    /// DoubleVectorDoubleFunction minimum value function ignoring NaN elements.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNMinValueFunction = new DoubleVectorDoubleFunction( NaNMinValue );
    /// <summary>
    /// DoubleVectorDoubleFunction maximum value function ignoring NaN elements.
    /// </summary>
    public static DoubleVectorDoubleFunction DoubleNaNMaxValueFunction = new DoubleVectorDoubleFunction( NaNMaxValue );
    /// <summary>
    /// FloatComplexUnaryFunction <c>cos</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexCosFunction = new FloatComplexUnaryFunction( Cos );
    /// <summary>
    /// FloatComplexUnaryFunction <c>cosh</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexCoshFunction = new FloatComplexUnaryFunction( Cosh );
    /// <summary>
    /// FloatComplexUnaryFunction <c>exp</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexExpFunction = new FloatComplexUnaryFunction( Exp );
    /// <summary>
    /// FloatComplexUnaryFunction <c>log</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexLogFunction = new FloatComplexUnaryFunction( Log );
    /// <summary>
    /// FloatComplexUnaryFunction <c>sin</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexSinFunction = new FloatComplexUnaryFunction( Sin );
    /// <summary>
    /// FloatComplexUnaryFunction <c>sinh</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexSinhFunction = new FloatComplexUnaryFunction( Sinh );
    /// <summary>
    /// FloatComplexUnaryFunction <c>tan</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexTanFunction = new FloatComplexUnaryFunction( Tan );
    /// <summary>
    /// FloatComplexUnaryFunction <c>tanh</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexTanhFunction = new FloatComplexUnaryFunction( Tanh );
    /// <summary>
    /// FloatComplexUnaryFunction <c>sqrt</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexSqrtFunction = new FloatComplexUnaryFunction( Sqrt );
    /// <summary>
    /// FloatComplexUnaryFunction <c>abs</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction2 FloatComplexAbsFunction = new FloatComplexUnaryFunction2( Abs );
    /// <summary>
    /// FloatComplexUnaryFunction <c>arg</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction2 FloatComplexArgFunction = new FloatComplexUnaryFunction2( Arg );
    /// <summary>
    /// FloatComplexUnaryFunction <c>real</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction2 FloatComplexRealFunction = new FloatComplexUnaryFunction2( Real );
    /// <summary>
    /// FloatComplexUnaryFunction <c>imag</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction2 FloatComplexImagFunction = new FloatComplexUnaryFunction2( Imag );
    /// <summary>
    /// FloatComplexUnaryFunction <c>conj</c> function.
    /// </summary>
    public static FloatComplexUnaryFunction FloatComplexConjFunction = new FloatComplexUnaryFunction( Conj );
    /// <summary>
    /// FloatComplexBinaryFunction <c>pow</c> function.
    /// </summary>
    public static FloatComplexBinaryFunction FloatComplexPowFunction = new FloatComplexBinaryFunction( Pow );
    /// <summary>
    /// FloatComplexIntFunction <c>pow</c> function.
    /// </summary>
    public static FloatComplexIntFunction FloatComplexPow2Function = new FloatComplexIntFunction( Pow );
    /// <summary>
    /// FloatComplexVectorFunction mean function.
    /// </summary>
    public static FloatComplexVectorFunction FloatComplexMeanFunction = new FloatComplexVectorFunction( Mean );
    /// <summary>
    /// FloatComplexVectorFunction sum function.
    /// </summary>
    public static FloatComplexVectorFunction FloatComplexSumFunction = new FloatComplexVectorFunction( Sum );
    /// <summary>
    /// FloatComplexVectorFunction sum of squares function.
    /// </summary>
    public static FloatComplexVectorFunction FloatComplexSumOfSquaresFunction = new FloatComplexVectorFunction( SumOfSquares );
    /// <summary>
    /// FloatComplexVectorFunction variance function.
    /// </summary>
    public static FloatComplexVectorFunction FloatComplexVarianceFunction = new FloatComplexVectorFunction( Variance );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>cos</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexCosFunction = new DoubleComplexUnaryFunction( Cos );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>cosh</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexCoshFunction = new DoubleComplexUnaryFunction( Cosh );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>exp</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexExpFunction = new DoubleComplexUnaryFunction( Exp );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>log</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexLogFunction = new DoubleComplexUnaryFunction( Log );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>sin</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexSinFunction = new DoubleComplexUnaryFunction( Sin );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>sinh</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexSinhFunction = new DoubleComplexUnaryFunction( Sinh );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>tan</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexTanFunction = new DoubleComplexUnaryFunction( Tan );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>tanh</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexTanhFunction = new DoubleComplexUnaryFunction( Tanh );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>sqrt</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexSqrtFunction = new DoubleComplexUnaryFunction( Sqrt );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>abs</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction2 DoubleComplexAbsFunction = new DoubleComplexUnaryFunction2( Abs );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>arg</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction2 DoubleComplexArgFunction = new DoubleComplexUnaryFunction2( Arg );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>real</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction2 DoubleComplexRealFunction = new DoubleComplexUnaryFunction2( Real );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>imag</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction2 DoubleComplexImagFunction = new DoubleComplexUnaryFunction2( Imag );
    /// <summary>
    /// DoubleComplexUnaryFunction <c>conj</c> function.
    /// </summary>
    public static DoubleComplexUnaryFunction DoubleComplexConjFunction = new DoubleComplexUnaryFunction( Conj );
    /// <summary>
    /// DoubleComplexBinaryFunction <c>pow</c> function.
    /// </summary>
    public static DoubleComplexBinaryFunction DoubleComplexPowFunction = new DoubleComplexBinaryFunction( Pow );
    /// <summary>
    /// DoubleComplexIntFunction <c>pow</c> function.
    /// </summary>
    public static DoubleComplexIntFunction DoubleComplexPow2Function = new DoubleComplexIntFunction( Pow );
    /// <summary>
    /// DoubleComplexVectorFunction mean function.
    /// </summary>
    public static DoubleComplexVectorFunction DoubleComplexMeanFunction = new DoubleComplexVectorFunction( Mean );
    /// <summary>
    /// DoubleComplexVectorFunction sum function.
    /// </summary>
    public static DoubleComplexVectorFunction DoubleComplexSumFunction = new DoubleComplexVectorFunction( Sum );
    /// <summary>
    /// DoubleComplexVectorFunction sum of squares function.
    /// </summary>
    public static DoubleComplexVectorFunction DoubleComplexSumOfSquaresFunction = new DoubleComplexVectorFunction( SumOfSquares );
    /// <summary>
    /// DoubleComplexVectorFunction variance function.
    /// </summary>
    public static DoubleComplexVectorFunction DoubleComplexVarianceFunction = new DoubleComplexVectorFunction( Variance );
    /// <summary>
    /// Takes <see cref="System.Single"/> as parameter and returns <see cref="System.Single"/>.
    /// </summary>
    public delegate float FloatUnaryFunction( float x );
    /// <summary>
    /// Takes <see cref="System.Single"/> and <see cref="System.Int32"/> as parameters and returns <see cref="System.Single"/>.
    /// </summary>
    public delegate float FloatIntFunction( float x, int y );
    /// <summary>
    /// Takes <see cref="System.Single"/> as parameter and returns <see cref="System.Single"/>.
    /// </summary>
    public delegate float FloatBinaryFunction( float x, float y );
    /// <summary>
    /// Takes <see cref="FloatVector"/> as parameter and returns <see cref="System.Single"/>.
    /// </summary>
    public delegate float FloatVectorFloatFunction( FloatVector v );
    /// <summary>
    /// Takes <see cref="System.Double"/> as parameter and returns <see cref="System.Double"/>.
    /// </summary>
    public delegate double DoubleUnaryFunction( double x );
    /// <summary>
    /// Takes <see cref="System.Double"/> and <see cref="System.Int32"/> as parameters and returns <see cref="System.Double"/>.
    /// </summary>
    public delegate double DoubleIntFunction( double x, int y );
    /// <summary>
    /// Takes <see cref="System.Double"/> as parameter and returns <see cref="System.Double"/>.
    /// </summary>
    public delegate double DoubleBinaryFunction( double x, double y );
    /// <summary>
    /// Takes <see cref="DoubleVector"/> as parameter and returns <see cref="System.Double"/>.
    /// </summary>
    public delegate double DoubleVectorDoubleFunction( DoubleVector v );
    /// <summary>
    /// Takes <see cref="FloatComplex"/> as parameter and returns <see cref="FloatComplex"/>.
    /// </summary>
    public delegate FloatComplex FloatComplexUnaryFunction( FloatComplex x );
    /// <summary>
    /// Takes <see cref="FloatComplex"/> as parameter and returns <see cref="System.Single"/>
    /// </summary>
    public delegate float FloatComplexUnaryFunction2( FloatComplex x );
    /// <summary>
    /// Takes <see cref="FloatComplex"/> and <see cref="System.Int32"/> as parameters and returns <see cref="FloatComplex"/>.
    /// </summary>
    public delegate FloatComplex FloatComplexIntFunction( FloatComplex x, int y );
    /// <summary>
    /// Takes <see cref="FloatComplex"/> as parameters and returns <see cref="FloatComplex"/>.
    /// </summary>
    public delegate FloatComplex FloatComplexBinaryFunction( FloatComplex x, FloatComplex y );
    /// <summary>
    /// Takes <see cref="FloatComplexVector"/> as parameter and returns <see cref="FloatComplex"/>.
    /// </summary>
    public delegate FloatComplex FloatComplexVectorFunction( FloatComplexVector v );
    /// <summary>
    /// Takes <see cref="DoubleComplex"/> as parameter and returns <see cref="DoubleComplex"/>.
    /// </summary>
    public delegate DoubleComplex DoubleComplexUnaryFunction( DoubleComplex x );
    /// <summary>
    /// Takes <see cref="DoubleComplex"/> as parameter and returns <see cref="System.Double"/>
    /// </summary>
    public delegate double DoubleComplexUnaryFunction2( DoubleComplex x );
    /// <summary>
    /// Takes <see cref="DoubleComplex"/> and <see cref="System.Int32"/> as parameters and returns <see cref="DoubleComplex"/>.
    /// </summary>
    public delegate DoubleComplex DoubleComplexIntFunction( DoubleComplex x, int y );
    /// <summary>
    /// Takes <see cref="DoubleComplex"/> as parameters and returns <see cref="DoubleComplex"/>.
    /// </summary>
    public delegate DoubleComplex DoubleComplexBinaryFunction( DoubleComplex x, DoubleComplex y );
    /// <summary>
    /// Takes <see cref="DoubleComplexVector"/> as parameter and returns <see cref="DoubleComplex"/>.
    /// </summary>
    public delegate DoubleComplex DoubleComplexVectorFunction( DoubleComplexVector v );
    /// <summary>
    /// Object-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate object ObjectFunction();
    /// <summary>
    /// Takes <see cref="System.Object"/> as parameter and returns <see cref="System.Object"/>.
    /// </summary>
    public delegate object ObjectUnaryFunction( object o );
    /// <summary>
    /// Takes <see cref="System.Object"/> as parameters and returns <see cref="System.Object"/>.
    /// </summary>
    public delegate object ObjectBinaryFunction( object obj1, object obj2 );
    /// <summary>
    /// Bool-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate bool BooleanFunction();
    /// <summary>
    /// Takes <see cref="System.Boolean"/> as parameter and returns <see cref="System.Boolean"/>.
    /// </summary>
    public delegate bool BooleanUnaryFunction( bool b );
    /// <summary>
    /// Takes <see cref="System.Boolean"/> as parameters and returns <see cref="System.Boolean"/>.
    /// </summary>
    public delegate bool BooleanBinaryFunction( bool b1, bool b2 );
    /// <summary>
    /// DateTime-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate DateTime DateTimeFunction();
    /// <summary>
    /// Takes <see cref="System.DateTime"/> as parameter and returns <see cref="System.DateTime"/>.
    /// </summary>
    public delegate DateTime DateTimeUnaryFunction( DateTime s );
    /// <summary>
    /// Takes <see cref="System.DateTime"/> as parameters and returns <see cref="System.DateTime"/>.
    /// </summary>
    public delegate DateTime DateTimeBinaryFunction( DateTime date1, DateTime date2 );
    /// <summary>
    /// Int-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate int IntFunction();
    /// <summary>
    /// Takes <see cref="System.Int32"/> as parameter and returns <see cref="System.Int32"/>.
    /// </summary>
    public delegate int IntUnaryFunction( int x );
    /// <summary>
    /// Takes <see cref="System.Int32"/> as parameters and returns <see cref="System.Int32"/>.
    /// </summary>
    public delegate int IntBinaryFunction( int x, int y );
    /// <summary>
    /// String-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate string StringFunction();
    /// <summary>
    /// Takes <see cref="System.String"/> as parameter and returns <see cref="System.String"/>.
    /// </summary>
    public delegate string StringUnaryFunction( string s );
    /// <summary>
    /// Double-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate double DoubleFunction();
    /// <summary>
    /// Takes <see cref="System.String"/> as parameters and returns <see cref="System.String"/>.
    /// </summary>
    public delegate string StringBinaryFunction( string s1, string s2 );
    /// <summary>
    /// Float-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate float FloatFunction();
    /// <summary>
    /// DoubleComplex-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate DoubleComplex DoubleComplexFunction();
    /// <summary>
    /// FloatComplex-based Function that takes no parameters but returns a value.
    /// </summary>
    public delegate FloatComplex FloatComplexFunction();

    #region Statistic Functions

    /// <summary>
    /// Returns an element-by-element copy of A and throws on the first NaN found. The scan goes row
    /// by row, so the reported position is the first NaN in row-major order. The copy is built
    /// before the whole scan completes and is dropped when the throw happens.
    /// </summary>
    internal static FloatMatrix CopyWithNoNaN( FloatMatrix A )
    {
      // A fresh matrix of the same shape. The result never shares storage with A.
      FloatMatrix tmp = new FloatMatrix( A.Rows, A.Cols );
      float val;

      for ( int i = 0; i < A.Rows; ++i )
        for ( int j = 0; j < A.Cols; ++j )
        {
          val = A[i, j];
          // NaN is the only value rejected. Infinities pass through unchanged.
          if ( float.IsNaN( val ) )
          {
            string msg = string.Format( "NaN not allowed in matrix at row {0}, column {1}.", i, j );
            throw new InvalidArgumentException( msg );
          }

          tmp[i, j] = val;
        }

      return tmp;
    }

    /// <summary>
    /// Complex form: an element is rejected if either its real or its imaginary part is NaN.
    /// </summary>
    internal static FloatComplexMatrix CopyWithNoNaN( FloatComplexMatrix A )
    {
      FloatComplexMatrix tmp = new FloatComplexMatrix( A.Rows, A.Cols );
      FloatComplex val;

      for ( int i = 0; i < A.Rows; ++i )
        for ( int j = 0; j < A.Cols; ++j )
        {
          val = A[i, j];
          // A NaN in either part counts as a missing value.
          if ( float.IsNaN( val.Real ) || float.IsNaN( val.Imag ) )
          {
            string msg = string.Format( "NaN not allowed in matrix at row {0}, column {1}.", i, j );
            throw new InvalidArgumentException( msg );
          }

          tmp[i, j] = val;
        }

      return tmp;
    }

    /// <summary>
    /// Double form of the NaN-rejecting copy. It scans in the same row-major order and reports the
    /// same position.
    /// </summary>
    internal static DoubleMatrix CopyWithNoNaN( DoubleMatrix A )
    {
      DoubleMatrix tmp = new DoubleMatrix( A.Rows, A.Cols );
      double val;

      for ( int i = 0; i < A.Rows; ++i )
        for ( int j = 0; j < A.Cols; ++j )
        {
          val = A[i, j];
          if ( double.IsNaN( val ) )
          {
            string msg = string.Format( "NaN not allowed in matrix at row {0}, column {1}.", i, j );
            throw new InvalidArgumentException( msg );
          }

          tmp[i, j] = val;
        }

      return tmp;
    }

    /// <summary>
    /// Double complex form. The NaN test covers both the real and the imaginary part.
    /// </summary>
    internal static DoubleComplexMatrix CopyWithNoNaN( DoubleComplexMatrix A )
    {
      DoubleComplexMatrix tmp = new DoubleComplexMatrix( A.Rows, A.Cols );
      DoubleComplex val;

      for ( int i = 0; i < A.Rows; ++i )
        for ( int j = 0; j < A.Cols; ++j )
        {
          val = A[i, j];
          if ( double.IsNaN( val.Real ) || double.IsNaN( val.Imag ) )
          {
            string msg = string.Format( "NaN not allowed in matrix at row {0}, column {1}.", i, j );
            throw new InvalidArgumentException( msg );
          }

          tmp[i, j] = val;
        }

      return tmp;
    }


    /// <summary>
    /// Orders boxed floats ascending and places every NaN after all numbers. This gives Array.Sort
    /// a consistent total order, which plain float comparison does not provide with NaN present.
    /// </summary>
    internal class FloatCompareWithNaNs : System.Collections.IComparer
    {
      public int Compare( Object x, Object y )
      {
        // Unboxes with a float cast, so the items must be boxed floats. Any other boxed type
        // throws InvalidCastException.
        float xx = (float) x;
        float yy = (float) y;

        // A NaN x is greater than any number, and two NaNs are equal.
        if ( double.IsNaN( xx ) )
        {
          if ( double.IsNaN( yy ) )
            return 0;
          else
            return 1;
        }
        else if ( double.IsNaN( yy ) )
        {
          // Only reached when x is not NaN, so this inner test is always false and the result is
          // -1.
          if ( double.IsNaN( xx ) )
            return 0;
          else
            return -1;
        }

        // With NaN excluded, ordinary comparison is consistent. -0 and +0 compare equal here.
        return ( xx == yy ) ? 0 : ( xx < yy ) ? -1 : 1;
      }
    }

    /// <summary>
    /// Double form of the NaN-last comparer. It gives Array.Sort a total order when NaNs are
    /// present.
    /// </summary>
    internal class DoubleCompareWithNaNs : System.Collections.IComparer
    {
      public int Compare( Object x, Object y )
      {
        // Items must be boxed doubles. A boxed float throws InvalidCastException.
        double xx = (double)x;
        double yy = (double)y;

        // NaN sorts after every number, and two NaNs compare as equal.
        if ( double.IsNaN( xx ) )
        {
          if ( double.IsNaN( yy ) )
            return 0;
          else
            return 1;
        }
        else if ( double.IsNaN( yy ) )
        {
          // Only reached with x not NaN, so this always yields -1.
          if ( double.IsNaN( xx ) )
            return 0;
          else
            return -1;
        }

        // Plain numeric order once NaN is ruled out.
        return ( xx == yy ) ? 0 : ( xx < yy ) ? -1 : 1;
      }
    }

    /// <summary>
    /// Compares two row vectors by the entry at one fixed column, with NaN entries last.
    /// SortByColumn uses it to order matrix rows.
    /// </summary>
    internal class FloatCompareVectorsByColumn : System.Collections.IComparer
    {
      private int col_;
      /// <summary>
      /// c is not range-checked here. An out-of-range column only fails when Compare indexes a
      /// vector.
      /// </summary>
      public FloatCompareVectorsByColumn( int c ) { col_ = c; }

      public int Compare( Object x, Object y )
      {
        FloatVector xv = (FloatVector) x;
        FloatVector yv = (FloatVector) y;

        // Float entries are widened to double so the NaN checks use Double.IsNaN. The widening
        // does not change order.
        double xx = xv[col_];
        double yy = yv[col_];

        // A row with NaN in the key column sorts after all rows with a number there.
        if ( Double.IsNaN( xx ) )
        {
          if ( Double.IsNaN( yy ) )
            return 0;
          else
            return 1;
        }
        else if ( Double.IsNaN( yy ) )
        {
          // Only reached when xx is not NaN, so the result is always -1.
          if ( Double.IsNaN( xx ) )
            return 0;
          else
            return -1;
        }

        // Rows with equal keys compare as 0. Their relative order after sorting is not fixed,
        // because Array.Sort is not stable.
        return ( xx == yy ) ? 0 : ( xx < yy ) ? -1 : 1;
      }
    }

    /// <summary>
    /// Double form of the by-column row comparer, with NaN keys last.
    /// </summary>
    internal class DoubleCompareVectorsByColumn : System.Collections.IComparer
    {
      private int col_;
      /// <summary>
      /// The column index is kept as given and only used when rows are compared.
      /// </summary>
      public DoubleCompareVectorsByColumn( int c ) { col_ = c; }

      public int Compare( Object x, Object y )
      {
        DoubleVector xv = (DoubleVector)x;
        DoubleVector yv = (DoubleVector)y;

        // Key values come from the same column of both rows.
        double xx = xv[col_];
        double yy = yv[col_];

        // NaN keys go after every numeric key.
        if ( Double.IsNaN( xx ) )
        {
          if ( Double.IsNaN( yy ) )
            return 0;
          else
            return 1;
        }
        else if ( Double.IsNaN( yy ) )
        {
          // Unreachable true branch. The result here is always -1.
          if ( Double.IsNaN( xx ) )
            return 0;
          else
            return -1;
        }

        // Equal keys give 0, so rows with duplicate keys may come out in any order.
        return ( xx == yy ) ? 0 : ( xx < yy ) ? -1 : 1;
      }
    }

    /// <summary>
    /// Sorts matrix A by column in ascending order.
    /// </summary>
    /// <param name="A">
    /// <see cref="FloatMatrix"/> to be sorted
    /// </param>
    /// <param name="col">
    /// <see cref="System.Int32"/> value of the column to sort on
    /// </param>
    /// <returns><see cref="FloatMatrix"/> sorted by <c>col</c>.</returns>
    /// <remarks>Rows are sorted according to the values in <c>col</c>.</remarks>
    public static FloatMatrix SortByColumn( FloatMatrix A, int col )
    {
      // Rows are ordered by the value in column col, ascending, with NaN keys last. The result is
      // a new matrix and A itself is not reordered.
      NMathFunctions.FloatCompareVectorsByColumn comp = new NMathFunctions.FloatCompareVectorsByColumn( col );
      // One entry per row. A matrix with zero rows yields an empty array and an empty result.
      FloatVector[] tmp = new FloatVector[A.Rows];

      for ( int i = 0; i < A.Rows; ++i )
        tmp[i] = A.Row( i );

      // Array.Sort is unstable, so rows with equal keys can swap places relative to A.
      System.Array.Sort( tmp, comp );

      // The output is allocated with A's shape and filled row by row below.
      FloatMatrix ret = new FloatMatrix( A.Rows, A.Cols );

      Slice all = Slice.All;
      for ( int i = 0; i < A.Rows; ++i )
        ret.Row( i )[all] = tmp[i];

      return ret;
    }

    /// <summary>
    /// Sorts matrix A by column in ascending order.
    /// </summary>
    /// <param name="A">
    /// <see cref="DoubleMatrix"/> to be sorted
    /// </param>
    /// <param name="col">
    /// <see cref="System.Int32"/> value of the column to sort on
    /// </param>
    /// <returns><see cref="DoubleMatrix"/> sorted by <c>col</c>.</returns>
    /// <remarks>Rows are sorted according to the values in <c>col</c>.</remarks>
    public static DoubleMatrix SortByColumn( DoubleMatrix A, int col )
    {
      // Double form: rows are ordered by column col, ascending, NaN keys last, and returned in a
      // new matrix.
      NMathFunctions.DoubleCompareVectorsByColumn comp = new NMathFunctions.DoubleCompareVectorsByColumn( col );
      // Holds one row vector per row of A for sorting.
      DoubleVector[] tmp = new DoubleVector[A.Rows];

      for ( int i = 0; i < A.Rows; ++i )
        tmp[i] = A.Row( i );

      // Unstable sort, so the order of rows with equal keys is not preserved.
      System.Array.Sort( tmp, comp );

      DoubleMatrix ret = new DoubleMatrix( A.Rows, A.Cols );

      Slice all = Slice.All;
      // Copies the sorted rows into the new matrix, leaving A as it was.
      for ( int i = 0; i < A.Rows; ++i )
        ret.Row( i )[all] = tmp[i];

      return ret;
    }

    #endregion

    #region FloatVector Functions

    /// <summary>
    /// Absolute value of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Abs( FloatVector v )
    {
      return v.Apply( FloatAbsFunction );
    }

    /// <summary>
    /// Acos of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Acos( FloatVector v )
    {
      return v.Apply( FloatAcosFunction );
    }

    /// <summary>
    /// Arg of <c>v</c>, a zero vector of the same length.
    /// </summary>
    public static FloatVector Arg( FloatVector v )
    {
      // A real vector has zero argument for every element, so this returns a new zero vector of
      // the same length. v's values are not read.
      return new FloatVector( v.Length );
    }

    /// <summary>
    /// Asin of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Asin( FloatVector v )
    {
      return v.Apply( FloatAsinFunction );
    }

    /// <summary>
    /// Atan of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Atan( FloatVector v )
    {
      return v.Apply( FloatAtanFunction );
    }

    /// <summary>
    /// Ceil of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Ceil( FloatVector v )
    {
      return v.Apply( FloatCeilingFunction );
    }

    /// <summary>
    /// Conj of <c>v</c>, which is just <c>v</c>.
    /// </summary>
    public static FloatVector Conj( FloatVector v )
    {
      // Returns the same instance, not a copy. Changes made through the result also change v.
      return v;
    }

    /// <summary>
    /// Cos of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Cos( FloatVector v )
    {
      return v.Apply( FloatCosFunction );
    }

    /// <summary>
    /// Cosh of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Cosh( FloatVector v )
    {
      return v.Apply( FloatCoshFunction );
    }

    /// <summary>
    /// Exp of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Exp( FloatVector v )
    {
      return v.Apply( FloatExpFunction );
    }

    /// <summary>
    /// Floor of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Floor( FloatVector v )
    {
      return v.Apply( FloatFloorFunction );
    }

    /// <summary>
    /// Imag of <c>v</c>, a zero vector of the same length.
    /// </summary>
    public static FloatVector Imag( FloatVector v )
    {
      // A real vector has no imaginary part, so this returns zeros of the same length.
      return new FloatVector( v.Length );
    }

    /// <summary>
    /// Log of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Log( FloatVector v )
    {
      return v.Apply( FloatLogFunction );
    }

    /// <summary>
    /// Log10 of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Log10( FloatVector v )
    {
      return v.Apply( FloatLog10Function );
    }

    /// <summary>
    /// Outer product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static FloatMatrix OuterProduct( FloatVector v, FloatVector w )
    {
      // Result is v.Length by w.Length, with entry (i, j) = v[i]*w[j]. For v = (1, 2) and w = (3,
      // 4, 5) the rows are (3, 4, 5) and (6, 8, 10). Empty inputs give an empty matrix.
      FloatMatrix ret = new FloatMatrix( v.Length, w.Length );
      for ( int i = 0; i < ret.Rows; ++i )
      {
        for ( int j = 0; j < ret.Cols; ++j )
          ret[i, j] = v[i]*w[j];
      }
      return ret;
    }

    /// <summary>
    /// Real part of <c>v</c>, which is just <c>v</c>.
    /// </summary>
    public static FloatVector Real( FloatVector v )
    {
      // The same instance is returned, so v and the result share storage.
      return v;
    }

    /// <summary>
    /// Rounds the elements of <c>v</c> to <c>digits</c> fractional digits.
    /// </summary>
    public static FloatVector Round( FloatVector v, int digits )
    {
      // digits goes to Math.Round for every element, with the same 0..15 limit and banker's
      // rounding.
      return v.Apply( FloatRoundFunction, digits );
    }

    /// <summary>
    /// Sin of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Sin( FloatVector v )
    {
      return v.Apply( FloatSinFunction );
    }

    /// <summary>
    /// Sinh of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Sinh( FloatVector v )
    {
      return v.Apply( FloatSinhFunction );
    }

    /// <summary>
    /// Sqrt of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Sqrt( FloatVector v )
    {
      return v.Apply( FloatSqrtFunction );
    }

    /// <summary>
    /// Tan of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Tan( FloatVector v )
    {
      return v.Apply( FloatTanFunction );
    }

    /// <summary>
    /// Tanh of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Tanh( FloatVector v )
    {
      return v.Apply( FloatTanhFunction );
    }

    /// <summary>
    /// Raises the elements of <c>v</c> to the power <c>x</c>.
    /// </summary>
    public static FloatVector Pow( FloatVector v, float x )
    {
      // The same exponent x is applied to each element. A negative element with a non-integer x
      // gives NaN.
      return v.Apply( FloatPowFunction, x );
    }

    /// <summary>
    /// Atan2 of the elements of <c>v</c> and <c>w</c>.
    /// </summary>
    public static FloatVector Atan2( FloatVector v, FloatVector w )
    {
      // Element i of v is the y argument and element i of w is the x argument.
      return v.Apply( FloatAtan2Function, w );
    }

    /// <summary>
    /// Dot product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static float Dot( FloatVector v, FloatVector w )
    {
      // An empty vector is rejected before the length comparison, so two empty vectors still throw
      // InvalidArgumentException.
      if ( v.Length <= 0 || w.Length <= 0 )
        throw new InvalidArgumentException( "Vectors must have non-zero length." );

      // Lengths must match exactly. Strides are allowed to differ.
      if ( v.Length != w.Length )
        throw new MismatchedSizeException( "dot", v.Length, w.Length );

      // Strides are passed through so vectors that are views into larger storage are read
      // correctly.
      return DotNetBlas.dot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
    }

    /// <summary>
    /// Number of NaN elements in <c>v</c>.
    /// </summary>
    public static float NaNCount( FloatVector v )
    {
      // The count is returned as a float so it fits the FloatVectorFloatFunction delegate and can
      // be applied per column.
      return DotNetBlas.NaNCount( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static float NaNSum( FloatVector v )
    {
      return DotNetBlas.NaNSum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the elements of <c>v</c>.
    /// </summary>
    public static float Sum( FloatVector v )
    {
      return DotNetBlas.Sum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the absolute values of the elements of <c>v</c>.
    /// </summary>
    public static float AbsSum( FloatVector v )
    {
      return DotNetBlas.asum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Cumulative sum of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector CumulativeSum( FloatVector v )
    {
      // The clone gives the output the same length and layout as v. Its data block is then filled
      // with the running sums of v.
      FloatVector ret = (FloatVector) v.Clone();
      // The running sums are written into ret, leaving v as it was.
      DotNetBlas.CumulativeSum( v.Length, v.DataBlock, v.Stride, ret.DataBlock );
      return ret;
    }

    /// <summary>
    /// Differences between successive elements of <c>v</c>.
    /// </summary>
    public static FloatVector Delta( FloatVector v )
    {
      // Output is sized like v and filled from v's data. v is not changed.
      FloatVector ret = (FloatVector) v.Clone();
      DotNetBlas.Delta( v.Length, v.DataBlock, v.Stride, ret.DataBlock );
      return ret;
    }

    /// <summary>
    /// Index of the element of <c>v</c> with the largest absolute value.
    /// </summary>
    public static int MaxAbsIndex( FloatVector v )
    {
      return DotNetBlas.amax( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the largest element of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static int NaNMaxIndex( FloatVector v )
    {
      return DotNetBlas.NaNMaxIndex( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the largest element of <c>v</c>.
    /// </summary>
    public static int MaxIndex( FloatVector v )
    {
      return DotNetBlas.MaxIndex( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the element of <c>v</c> with the smallest absolute value.
    /// </summary>
    public static int MinAbsIndex( FloatVector v )
    {
      return DotNetBlas.amin( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the smallest element of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static int NaNMinIndex( FloatVector v )
    {
      return DotNetBlas.NaNMinIndex( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the smallest element of <c>v</c>.
    /// </summary>
    public static int MinIndex( FloatVector v )
    {
      return DotNetBlas.MinIndex( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Largest absolute value of the elements of <c>v</c>.
    /// </summary>
    public static float MaxAbsValue( FloatVector v )
    {
      // An empty vector would leave no valid index to read, so it is rejected first.
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // The index is the element with the largest magnitude. Its absolute value is taken again
      // because the element itself may be negative.
      return Abs( v[DotNetBlas.amax( v.Length, v.DataBlock, v.Stride )] );
    }

    /// <summary>
    /// Largest element of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static float NaNMaxValue( FloatVector v )
    {
      // Length is checked here. What comes back when every element is NaN is decided by the called
      // routine.
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.NaNMaxValue( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Largest element of <c>v</c>.
    /// </summary>
    public static float MaxValue( FloatVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.MaxValue( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Smallest absolute value of the elements of <c>v</c>.
    /// </summary>
    public static float MinAbsValue( FloatVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // Same pattern as MaxAbsValue: find the index of the smallest magnitude, then take its
      // absolute value.
      return Abs( v[DotNetBlas.amin( v.Length, v.DataBlock, v.Stride )] );
    }

    /// <summary>
    /// Smallest element of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static float NaNMinValue( FloatVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.NaNMinValue( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Smallest element of <c>v</c>.
    /// </summary>
    public static float MinValue( FloatVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.MinValue( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Median of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static float NaNMedian( FloatVector v )
    {
      // Only the zero-length case is rejected here. A vector made entirely of NaN passes this
      // check, and the empty vector left after filtering then makes Median throw.
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // Works on a clone so v is left as it was. The non-NaN values are packed to the front of
      // tmp.
      FloatVector tmp = (FloatVector) v.Clone();
      int count = 0;
      // count is the next free slot and never exceeds i, so packing in place never overwrites an
      // unread value.
      for ( int i = 0; i < v.Length; ++i )
      {
        if ( !float.IsNaN( v[i] ) )
        {
          tmp[count] = v[i];
          ++count;
        }
      }
      // Drops the tail left over after packing. For (1, NaN, 3), tmp becomes (1, 3) and the median
      // is 2.
      tmp.Resize( count );
      return Median( tmp );
    }

    /// <summary>
    /// Median of the elements of <c>v</c>.
    /// </summary>
    public static float Median( FloatVector v )
    {
      // Rejecting the empty vector keeps the middle index below valid.
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // Sort returns a sorted copy with NaN elements last. If NaNs are present they can land in
      // the middle positions, so the median can be NaN.
      FloatVector sorted = Sort( v );
      // For even lengths the two middle values are averaged: (1, 2, 3, 4) gives (2 + 3)/2 = 2.5.
      if ( v.Length % 2 == 0 )
        return ( sorted[sorted.Length/2 - 1] + sorted[sorted.Length/2] )/2f;

      // For odd lengths the middle element is taken directly: length 5 uses index 2.
      return sorted[sorted.Length/2];
    }

    /// <summary>
    /// Mean of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static float NaNMean( FloatVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.NaNMean( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Mean of the elements of <c>v</c>.
    /// </summary>
    public static float Mean( FloatVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // The sum is divided by the element count. Any NaN in v makes the mean NaN.
      return Sum( v )/v.Length;
    }

    /// <summary>
    /// Product of the elements of <c>v</c>.
    /// </summary>
    public static float Product( FloatVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.Product( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Copy of <c>v</c> sorted in ascending order, NaN elements last.
    /// </summary>
    public static FloatVector Sort( FloatVector v )
    {
      FloatVector ret = (FloatVector) v.Clone();
      // Sorts the clone's underlying array in place. This covers the whole data block, which
      // matches the vector only when the clone's storage is contiguous and holds exactly its
      // elements.
      System.Array.Sort( (System.Array) ret.DataBlock.Data, new NMathFunctions.FloatCompareWithNaNs() );
      return ret;
    }

    /// <summary>
    /// Sum of squares of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static float NaNSumOfSquares( FloatVector v )
    {
      return DotNetBlas.NaNSumOfSquares( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of squares of the elements of <c>v</c>.
    /// </summary>
    public static float SumOfSquares( FloatVector v )
    {
      return DotNetBlas.SumOfSquares( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Variance of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static float NaNVariance( FloatVector v )
    {
      // Only the length is checked. The result for vectors with fewer than two valid values is
      // decided by the called routine.
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.NaNVariance( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Variance of the elements of <c>v</c>.
    /// </summary>
    public static float Variance( FloatVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.Variance( v.Length, v.DataBlock, v.Stride );
    }

    #endregion

    #region DoubleVector Functions

    /// <summary>
    /// Absolute value of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Abs( DoubleVector v )
    {
      // Elementwise absolute value through the shared delegate. The result is a new vector.
      return v.Apply( AbsFunction );
    }

    /// <summary>
    /// Acos of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Acos( DoubleVector v )
    {
      return v.Apply( AcosFunction );
    }

    /// <summary>
    /// Arg of <c>v</c>, which is just <c>v</c>.
    /// </summary>
    public static DoubleVector Arg( DoubleVector v )
    {
      // The same instance comes back.
      return v;
    }

    /// <summary>
    /// Asin of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Asin( DoubleVector v )
    {
      return v.Apply( AsinFunction );
    }

    /// <summary>
    /// Atan of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Atan( DoubleVector v )
    {
      return v.Apply( AtanFunction );
    }

    /// <summary>
    /// Ceil of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Ceil( DoubleVector v )
    {
      return v.Apply( CeilFunction );
    }

    /// <summary>
    /// Conj of <c>v</c>, which is just <c>v</c>.
    /// </summary>
    public static DoubleVector Conj( DoubleVector v )
    {
      // A real vector is its own conjugate, so the same instance is returned.
      return v;
    }

    /// <summary>
    /// Cos of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Cos( DoubleVector v )
    {
      return v.Apply( CosFunction );
    }

    /// <summary>
    /// Cosh of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Cosh( DoubleVector v )
    {
      return v.Apply( CoshFunction );
    }

    /// <summary>
    /// Exp of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Exp( DoubleVector v )
    {
      return v.Apply( ExpFunction );
    }

    /// <summary>
    /// Floor of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Floor( DoubleVector v )
    {
      return v.Apply( FloorFunction );
    }

    /// <summary>
    /// Imag of <c>v</c>, a zero vector of the same length.
    /// </summary>
    public static DoubleVector Imag( DoubleVector v )
    {
      // A real vector has zero imaginary part, so a new zero vector of the same length is
      // returned.
      return new DoubleVector( v.Length );
    }

    /// <summary>
    /// Log of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Log( DoubleVector v )
    {
      return v.Apply( LogFunction );
    }

    /// <summary>
    /// Log10 of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Log10( DoubleVector v )
    {
      return v.Apply( Log10Function );
    }

    /// <summary>
    /// Outer product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static DoubleMatrix OuterProduct( DoubleVector v, DoubleVector w )
    {
      // Result has shape v.Length by w.Length. Entry (i, j) is v[i]*w[j].
      DoubleMatrix ret = new DoubleMatrix( v.Length, w.Length );
      for ( int i = 0; i < ret.Rows; ++i )
      {
        for ( int j = 0; j < ret.Cols; ++j )
          ret[i, j] = v[i]*w[j];
      }
      return ret;
    }

    /// <summary>
    /// Real part of <c>v</c>, which is just <c>v</c>.
    /// </summary>
    public static DoubleVector Real( DoubleVector v )
    {
      // Returns v itself, sharing storage with the caller's vector.
      return v;
    }

    /// <summary>
    /// Rounds the elements of <c>v</c> to <c>digits</c> fractional digits.
    /// </summary>
    public static DoubleVector Round( DoubleVector v, int digits )
    {
      // Each element is rounded to digits fractional digits with Math.Round. Midpoints go to the
      // even neighbour, and digits must lie in 0..15.
      return v.Apply( RoundFunction, digits );
    }

    /// <summary>
    /// Sin of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Sin( DoubleVector v )
    {
      return v.Apply( SinFunction );
    }

    /// <summary>
    /// Sinh of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Sinh( DoubleVector v )
    {
      return v.Apply( SinhFunction );
    }

    /// <summary>
    /// Sqrt of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Sqrt( DoubleVector v )
    {
      return v.Apply( SqrtFunction );
    }

    /// <summary>
    /// Tan of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Tan( DoubleVector v )
    {
      return v.Apply( TanFunction );
    }

    /// <summary>
    /// Tanh of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Tanh( DoubleVector v )
    {
      return v.Apply( TanhFunction );
    }

    /// <summary>
    /// Raises the elements of <c>v</c> to the power <c>x</c>.
    /// </summary>
    public static DoubleVector Pow( DoubleVector v, double x )
    {
      // x is the exponent for every element. Negative bases with fractional x yield NaN.
      return v.Apply( PowFunction, x );
    }

    /// <summary>
    /// Atan2 of the elements of <c>v</c> and <c>w</c>.
    /// </summary>
    public static DoubleVector Atan2( DoubleVector v, DoubleVector w )
    {
      // v supplies the y arguments and w the x arguments of atan2, pairwise.
      return v.Apply( Atan2Function, w );
    }

    /// <summary>
    /// Dot product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static double Dot( DoubleVector v, DoubleVector w )
    {
      // Empty vectors are rejected even when both lengths agree.
      if ( v.Length <= 0 || w.Length <= 0 )
        throw new InvalidArgumentException( "Vectors must have non-zero length." );

      // Mismatched lengths throw MismatchedSizeException, reporting both lengths.
      if ( v.Length != w.Length )
        throw new MismatchedSizeException( "dot", v.Length, w.Length );

      return DotNetBlas.dot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
    }

    /// <summary>
    /// Number of NaN elements in <c>v</c>.
    /// </summary>
    public static double NaNCount( DoubleVector v )
    {
      // The NaN count is returned as a double so it fits the per-column delegate type.
      return DotNetBlas.NaNCount( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static double NaNSum( DoubleVector v )
    {
      return DotNetBlas.NaNSum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the elements of <c>v</c>.
    /// </summary>
    public static double Sum( DoubleVector v )
    {
      return DotNetBlas.Sum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the absolute values of the elements of <c>v</c>.
    /// </summary>
    public static double AbsSum( DoubleVector v )
    {
      return DotNetBlas.asum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Cumulative sum of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector CumulativeSum( DoubleVector v )
    {
      // The clone fixes the output size and storage, and the running sums are written into it.
      DoubleVector ret = (DoubleVector) v.Clone();
      DotNetBlas.CumulativeSum( v.Length, v.DataBlock, v.Stride, ret.DataBlock );
      return ret;
    }

    /// <summary>
    /// Differences between successive elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Delta( DoubleVector v )
    {
      // Successive differences go into a clone, so v stays as it was.
      DoubleVector ret = (DoubleVector) v.Clone();
      DotNetBlas.Delta( v.Length, v.DataBlock, v.Stride, ret.DataBlock );
      return ret;
    }

    /// <summary>
    /// Index of the element of <c>v</c> with the largest absolute value.
    /// </summary>
    public static int MaxAbsIndex( DoubleVector v )
    {
      return DotNetBlas.amax( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the largest element of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static int NaNMaxIndex( DoubleVector v )
    {
      return DotNetBlas.NaNMaxIndex( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the largest element of <c>v</c>.
    /// </summary>
    public static int MaxIndex( DoubleVector v )
    {
      return DotNetBlas.MaxIndex( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the element of <c>v</c> with the smallest absolute value.
    /// </summary>
    public static int MinAbsIndex( DoubleVector v )
    {
      return DotNetBlas.amin( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the smallest element of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static int NaNMinIndex( DoubleVector v )
    {
      return DotNetBlas.NaNMinIndex( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the smallest element of <c>v</c>.
    /// </summary>
    public static int MinIndex( DoubleVector v )
    {
      return DotNetBlas.MinIndex( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Largest absolute value of the elements of <c>v</c>.
    /// </summary>
    public static double MaxAbsValue( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // Math.Abs of the element with the largest magnitude gives that magnitude.
      return Math.Abs( v[DotNetBlas.amax( v.Length, v.DataBlock, v.Stride )] );
    }

    /// <summary>
    /// Largest element of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static double NaNMaxValue( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.NaNMaxValue( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Largest element of <c>v</c>.
    /// </summary>
    public static double MaxValue( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.MaxValue( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Smallest absolute value of the elements of <c>v</c>.
    /// </summary>
    public static double MinAbsValue( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // Takes the absolute value of the element with the smallest magnitude.
      return Math.Abs( v[DotNetBlas.amin( v.Length, v.DataBlock, v.Stride )] );
    }

    /// <summary>
    /// Smallest element of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static double NaNMinValue( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.NaNMinValue( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Smallest element of <c>v</c>.
    /// </summary>
    public static double MinValue( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.MinValue( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Median of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static double NaNMedian( DoubleVector v )
    {
      // A vector made entirely of NaN passes this check, then empties during filtering and makes
      // Median throw.
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      DoubleVector tmp = (DoubleVector) v.Clone();
      int count = 0;
      // Compacts non-NaN values to the front of the clone. The write index count never passes the
      // read index i.
      for ( int i = 0; i < v.Length; ++i )
      {
        if ( !double.IsNaN( v[i] ) )
        {
          tmp[count] = v[i];
          ++count;
        }
      }
      // Shrinks tmp to the valid values only, so Median sees no NaN.
      tmp.Resize( count );
      return Median( tmp );
    }

    /// <summary>
    /// Median of the elements of <c>v</c>.
    /// </summary>
    public static double Median( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // A sorted copy with NaN last. For a plain Median call, NaNs present in v can end up at the
      // middle positions.
      DoubleVector sorted = Sort( v );
      // Even length: the two central values are averaged, so (1, 2, 3, 4) gives 2.5.
      if ( v.Length % 2 == 0 )
        return ( sorted[sorted.Length/2 - 1] + sorted[sorted.Length/2] )/2.0;

      // Odd length: integer division picks the centre, for example index 1 for length 3.
      return sorted[sorted.Length/2];
    }

    /// <summary>
    /// Mean of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static double NaNMean( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.NaNMean( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Mean of the elements of <c>v</c>.
    /// </summary>
    public static double Mean( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // The sum divided by the count. The length check above prevents division by zero.
      return Sum( v )/v.Length;
    }

    /// <summary>
    /// Product of the elements of <c>v</c>.
    /// </summary>
    public static double Product( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.Product( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Copy of <c>v</c> sorted in ascending order, NaN elements last.
    /// </summary>
    public static DoubleVector Sort( DoubleVector v )
    {
      DoubleVector ret = (DoubleVector) v.Clone();
      // Sorts the clone's whole backing array in place, with NaN values after all numbers.
      System.Array.Sort( (System.Array) ret.DataBlock.Data, new NMathFunctions.DoubleCompareWithNaNs() );
      return ret;
    }

    /// <summary>
    /// Sum of squares of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static double NaNSumOfSquares( DoubleVector v )
    {
      return DotNetBlas.NaNSumOfSquares( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of squares of the elements of <c>v</c>.
    /// </summary>
    public static double SumOfSquares( DoubleVector v )
    {
      return DotNetBlas.SumOfSquares( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Variance of the elements of <c>v</c>, ignoring NaN elements.
    /// </summary>
    public static double NaNVariance( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.NaNVariance( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Variance of the elements of <c>v</c>.
    /// </summary>
    public static double Variance( DoubleVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.Variance( v.Length, v.DataBlock, v.Stride );
    }

    #endregion

    #region FloatComplexVector Functions

    /// <summary>
    /// Absolute value of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Abs( FloatComplexVector v )
    {
      // The magnitude of each complex element gives a real vector of the same length.
      return v.Apply( FloatComplexAbsFunction );
    }

    /// <summary>
    /// Arg of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Arg( FloatComplexVector v )
    {
      // The principal argument of each element, computed by FloatComplex.Arg.
      return v.Apply( FloatComplexArgFunction );
    }

    /// <summary>
    /// Conjugate of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Conj( FloatComplexVector v )
    {
      return v.Apply( FloatComplexConjFunction );
    }

    /// <summary>
    /// Cos of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Cos( FloatComplexVector v )
    {
      return v.Apply( FloatComplexCosFunction );
    }

    /// <summary>
    /// Cosh of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Cosh( FloatComplexVector v )
    {
      return v.Apply( FloatComplexCoshFunction );
    }

    /// <summary>
    /// Differences between successive elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Delta( FloatComplexVector v )
    {
      FloatComplexVector ret = (FloatComplexVector) v.Clone();
      // The clone supplies storage of v's size for the differences, and v stays as it was.
      DotNetBlas.Delta( v.Length, v.DataBlock, v.Stride, ret.DataBlock );
      return ret;
    }

    /// <summary>
    /// Exp of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Exp( FloatComplexVector v )
    {
      return v.Apply( FloatComplexExpFunction );
    }

    /// <summary>
    /// Imaginary parts of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Imag( FloatComplexVector v )
    {
      return v.Apply( FloatComplexImagFunction );
    }

    /// <summary>
    /// Log of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Log( FloatComplexVector v )
    {
      return v.Apply( FloatComplexLogFunction );
    }

    /// <summary>
    /// Outer product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static FloatComplexMatrix OuterProduct( FloatComplexVector v, FloatComplexVector w )
    {
      // Entry (i, j) = v[i]*w[j]. Neither input is conjugated, so this differs from a Hermitian
      // outer product.
      FloatComplexMatrix ret = new FloatComplexMatrix( v.Length, w.Length );
      for ( int i = 0; i < ret.Rows; ++i )
      {
        for ( int j = 0; j < ret.Cols; ++j )
          ret[i, j] = v[i]*w[j];
      }
      return ret;
    }

    /// <summary>
    /// Real parts of the elements of <c>v</c>.
    /// </summary>
    public static FloatVector Real( FloatComplexVector v )
    {
      return v.Apply( FloatComplexRealFunction );
    }

    /// <summary>
    /// Sin of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Sin( FloatComplexVector v )
    {
      return v.Apply( FloatComplexSinFunction );
    }

    /// <summary>
    /// Sinh of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Sinh( FloatComplexVector v )
    {
      return v.Apply( FloatComplexSinhFunction );
    }

    /// <summary>
    /// Tan of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Tan( FloatComplexVector v )
    {
      return v.Apply( FloatComplexTanFunction );
    }

    /// <summary>
    /// Tanh of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Tanh( FloatComplexVector v )
    {
      return v.Apply( FloatComplexTanhFunction );
    }

    /// <summary>
    /// Sqrt of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplexVector Sqrt( FloatComplexVector v )
    {
      return v.Apply( FloatComplexSqrtFunction );
    }

    /// <summary>
    /// Raises the elements of <c>v</c> to the power <c>x</c>.
    /// </summary>
    public static FloatComplexVector Pow( FloatComplexVector v, float x )
    {
      // The real exponent is promoted to a complex number with zero imaginary part. This goes
      // through the exp-log power, so each element uses the principal branch.
      return v.Apply( FloatComplexPowFunction, new FloatComplex( x ) );
    }

    /// <summary>
    /// Raises the elements of <c>v</c> to the integer power <c>x</c>.
    /// </summary>
    public static FloatComplexVector Pow( FloatComplexVector v, int x )
    {
      // An integer exponent uses repeated multiplication, so there is no branch cut.
      return v.Apply( FloatComplexPow2Function, x );
    }

    /// <summary>
    /// Index of the element of <c>v</c> with the largest absolute value.
    /// </summary>
    public static int MaxAbsIndex( FloatComplexVector v )
    {
      return DotNetBlas.amax( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the element of <c>v</c> with the smallest absolute value.
    /// </summary>
    public static int MinAbsIndex( FloatComplexVector v )
    {
      return DotNetBlas.amin( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Largest absolute value of the elements of <c>v</c>.
    /// </summary>
    public static float MaxAbsValue( FloatComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // Elements are complex, so Abs gives the float magnitude of the element at the chosen index.
      return Abs( v[MaxAbsIndex( v )] );
    }

    /// <summary>
    /// Smallest absolute value of the elements of <c>v</c>.
    /// </summary>
    public static float MinAbsValue( FloatComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return Abs( v[MinAbsIndex( v )] );
    }

    /// <summary>
    /// Mean of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplex Mean( FloatComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // The complex sum is divided by the length as a float, which scales both parts.
      return Sum( v )/(float) v.Length;
    }

    /// <summary>
    /// Product of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplex Product( FloatComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.Product( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplex Sum( FloatComplexVector v )
    {
      return DotNetBlas.Sum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of squares of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplex SumOfSquares( FloatComplexVector v )
    {
      return DotNetBlas.SumOfSquares( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Variance of the elements of <c>v</c>.
    /// </summary>
    public static FloatComplex Variance( FloatComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.Variance( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the absolute values of the elements of <c>v</c>.
    /// </summary>
    public static float AbsSum( FloatComplexVector v )
    {
      return DotNetBlas.asum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Dot product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static FloatComplex Dot( FloatComplexVector v, FloatComplexVector w )
    {
      if ( v.Length <= 0 || w.Length <= 0 )
        throw new InvalidArgumentException( "Vectors must have non-zero length." );

      if ( v.Length != w.Length )
        throw new MismatchedSizeException( "dot", v.Length, w.Length );

      // Plain bilinear product with no conjugation. ConjDot below is the conjugated form.
      return DotNetBlas.dot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
    }

    /// <summary>
    /// Conjugate dot product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static FloatComplex ConjDot( FloatComplexVector v, FloatComplexVector w )
    {
      if ( v.Length <= 0 || w.Length <= 0 )
        throw new InvalidArgumentException( "Vectors must have non-zero length." );

      if ( v.Length != w.Length )
        throw new MismatchedSizeException( "dot", v.Length, w.Length );

      // Conjugated dot product. The length and empty checks are the same as in Dot.
      return DotNetBlas.conjdot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
    }

    #endregion

    #region DoubleComplexVector Functions

    /// <summary>
    /// Absolute value of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Abs( DoubleComplexVector v )
    {
      // Complex magnitudes as a real vector of the same length.
      return v.Apply( DoubleComplexAbsFunction );
    }

    /// <summary>
    /// Arg of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Arg( DoubleComplexVector v )
    {
      // Principal arguments of the elements.
      return v.Apply( DoubleComplexArgFunction );
    }

    /// <summary>
    /// Conjugate of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Conj( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexConjFunction );
    }

    /// <summary>
    /// Cos of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Cos( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexCosFunction );
    }

    /// <summary>
    /// Cosh of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Cosh( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexCoshFunction );
    }

    /// <summary>
    /// Differences between successive elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Delta( DoubleComplexVector v )
    {
      DoubleComplexVector ret = (DoubleComplexVector) v.Clone();
      // Differences are written into a clone of v.
      DotNetBlas.Delta( v.Length, v.DataBlock, v.Stride, ret.DataBlock );
      return ret;
    }

    /// <summary>
    /// Exp of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Exp( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexExpFunction );
    }

    /// <summary>
    /// Imaginary parts of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Imag( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexImagFunction );
    }

    /// <summary>
    /// Log of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Log( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexLogFunction );
    }

    /// <summary>
    /// Outer product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static DoubleComplexMatrix OuterProduct( DoubleComplexVector v, DoubleComplexVector w )
    {
      // Unconjugated outer product: entry (i, j) = v[i]*w[j].
      DoubleComplexMatrix ret = new DoubleComplexMatrix( v.Length, w.Length );
      for ( int i = 0; i < ret.Rows; ++i )
      {
        for ( int j = 0; j < ret.Cols; ++j )
          ret[i, j] = v[i]*w[j];
      }
      return ret;
    }

    /// <summary>
    /// Real parts of the elements of <c>v</c>.
    /// </summary>
    public static DoubleVector Real( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexRealFunction );
    }

    /// <summary>
    /// Sin of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Sin( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexSinFunction );
    }

    /// <summary>
    /// Sinh of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Sinh( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexSinhFunction );
    }

    /// <summary>
    /// Tan of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Tan( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexTanFunction );
    }

    /// <summary>
    /// Tanh of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Tanh( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexTanhFunction );
    }

    /// <summary>
    /// Sqrt of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplexVector Sqrt( DoubleComplexVector v )
    {
      return v.Apply( DoubleComplexSqrtFunction );
    }

    /// <summary>
    /// Raises the elements of <c>v</c> to the power <c>x</c>.
    /// </summary>
    public static DoubleComplexVector Pow( DoubleComplexVector v, double x )
    {
      // The real exponent is promoted to complex, so each element is raised through exp(x ln z) on
      // the principal branch.
      return v.Apply( DoubleComplexPowFunction, new DoubleComplex( x ) );
    }

    /// <summary>
    /// Raises the elements of <c>v</c> to the integer power <c>x</c>.
    /// </summary>
    public static DoubleComplexVector Pow( DoubleComplexVector v, int x )
    {
      // The integer power is computed by repeated multiplication for each element.
      return v.Apply( DoubleComplexPow2Function, x );
    }

    /// <summary>
    /// Index of the element of <c>v</c> with the largest absolute value.
    /// </summary>
    public static int MaxAbsIndex( DoubleComplexVector v )
    {
      return DotNetBlas.amax( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Index of the element of <c>v</c> with the smallest absolute value.
    /// </summary>
    public static int MinAbsIndex( DoubleComplexVector v )
    {
      return DotNetBlas.amin( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Largest absolute value of the elements of <c>v</c>.
    /// </summary>
    public static double MaxAbsValue( DoubleComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // The magnitude of the element with the largest absolute value.
      return Abs( v[MaxAbsIndex( v )] );
    }

    /// <summary>
    /// Smallest absolute value of the elements of <c>v</c>.
    /// </summary>
    public static double MinAbsValue( DoubleComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // The magnitude of the element with the smallest absolute value.
      return Abs( v[MinAbsIndex( v )] );
    }

    /// <summary>
    /// Mean of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplex Mean( DoubleComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      // The complex sum is divided by the element count, and the length check rules out division
      // by zero.
      return Sum( v )/(double) v.Length;
    }

    /// <summary>
    /// Dot product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static DoubleComplex Dot( DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( v.Length <= 0 || w.Length <= 0 )
        throw new InvalidArgumentException( "Vectors must have non-zero length." );

      if ( v.Length != w.Length )
        throw new MismatchedSizeException( "dot", v.Length, w.Length );

      // Unconjugated product: the sum of v[i]*w[i].
      return DotNetBlas.dot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
    }

    /// <summary>
    /// Conjugate dot product of <c>v</c> and <c>w</c>.
    /// </summary>
    public static DoubleComplex ConjDot( DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( v.Length <= 0 || w.Length <= 0 )
        throw new InvalidArgumentException( "Vectors must have non-zero length." );

      if ( v.Length != w.Length )
        throw new MismatchedSizeException( "dot", v.Length, w.Length );

      // Conjugated form of the product. Empty and mismatched vectors are rejected as in Dot.
      return DotNetBlas.conjdot( v.Length, v.DataBlock, v.Stride, w.DataBlock, w.Stride );
    }

    /// <summary>
    /// Product of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplex Product( DoubleComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.Product( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplex Sum( DoubleComplexVector v )
    {
      return DotNetBlas.Sum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of the absolute values of the elements of <c>v</c>.
    /// </summary>
    public static double AbsSum( DoubleComplexVector v )
    {
      return DotNetBlas.asum( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Sum of squares of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplex SumOfSquares( DoubleComplexVector v )
    {
      return DotNetBlas.SumOfSquares( v.Length, v.DataBlock, v.Stride );
    }

    /// <summary>
    /// Variance of the elements of <c>v</c>.
    /// </summary>
    public static DoubleComplex Variance( DoubleComplexVector v )
    {
      if ( v.Length <= 0 )
        throw new InvalidArgumentException( "Vector must have non-zero length." );

      return DotNetBlas.Variance( v.Length, v.DataBlock, v.Stride );
    }

    #endregion

    #region FloatMatrix Functions

    #region Standard Functions

    /// <summary>
    /// Absolute value of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Abs( FloatMatrix A )
    {
      return A.Apply( FloatAbsFunction );
    }

    /// <summary>
    /// Acos of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Acos( FloatMatrix A )
    {
      return A.Apply( FloatAcosFunction );
    }

    /// <summary>
    /// Arg of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Arg( FloatMatrix A )
    {
      // A real matrix is returned unchanged, as the same instance.
      return A;
    }

    /// <summary>
    /// Asin of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Asin( FloatMatrix A )
    {
      return A.Apply( FloatAsinFunction );
    }

    /// <summary>
    /// Atan of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Atan( FloatMatrix A )
    {
      return A.Apply( FloatAtanFunction );
    }

    /// <summary>
    /// Ceil of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Ceil( FloatMatrix A )
    {
      return A.Apply( FloatCeilingFunction );
    }

    /// <summary>
    /// Conj of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Conj( FloatMatrix A )
    {
      // A real matrix is its own conjugate, so the same instance is returned with storage shared.
      return A;
    }

    /// <summary>
    /// Cos of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Cos( FloatMatrix A )
    {
      return A.Apply( FloatCosFunction );
    }

    /// <summary>
    /// Cosh of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Cosh( FloatMatrix A )
    {
      return A.Apply( FloatCoshFunction );
    }

    /// <summary>
    /// Returns a matrix of differences between successive
    /// elements of each column of <c>A</c>.
    /// </summary>
    /// <param name="A">Function calculates deltas using this matrix.</param>
    /// <returns>A <c>A.Rows</c> x <c>Col</c> length Matrix of deltas.</returns>
    /// <remarks>
    /// <para>
    /// If A has only one column, the returned Matrix is a
    /// single column Matrix with <c>A.Rows</c> element set to zero.
    /// If <c>A</c> has more than one column, every column except
    /// the last column is calculated the same way as a single
    /// column matrix. No deltas are calculated between columns 
    /// of the matrix.
    /// </para>
    /// <para>
    /// Formally,<br/>
    /// <br/>
    /// (1) if A has one column, then Delta(A)[i] = A[i] - A[i-1],
    /// for 0 &lt; i &lt;= M, starting with element one.<br/>
    /// <br/>
    /// (2) if A has more than one column, then Delta(A)[:,i] = A[:,i+1]
    /// - A[:,i]
    /// for 0 &lt;= i &lt;= columns, starting with column zero.
    /// </para>
    /// </remarks>
    public static FloatMatrix Delta( FloatMatrix A )
    {
      // A is cloned first, and each column of the clone is then replaced by its own successive
      // differences. Columns are handled independently; no difference is ever taken across two
      // columns.
      FloatMatrix ret = (FloatMatrix)A.Clone();
      for ( int i = 0; i < ret.Cols; ++i )
        ret.Col( i )[Slice.All] = NMathFunctions.Delta( ret.Col( i ) );

      return ret;
    }

    /// <summary>
    /// Exp of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Exp( FloatMatrix A )
    {
      return A.Apply( FloatExpFunction );
    }

    /// <summary>
    /// Floor of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Floor( FloatMatrix A )
    {
      return A.Apply( FloatFloorFunction );
    }

    /// <summary>
    /// Imag of the <c>A</c> and zero.
    /// </summary>
    public static FloatMatrix Imag( FloatMatrix A )
    {
      // A real matrix has zero imaginary part, so a zero matrix of A's shape is returned.
      return new FloatMatrix( A.Rows, A.Cols ); // zero imaginary part
    }

    /// <summary>
    /// Log of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Log( FloatMatrix A )
    {
      return A.Apply( FloatLogFunction );
    }

    /// <summary>
    /// Log10 of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Log10( FloatMatrix A )
    {
      return A.Apply( FloatLog10Function );
    }

    /// <summary>
    /// Return the real part of <c>A</c>.
    /// </summary>
    public static FloatMatrix Real( FloatMatrix A )
    {
      // The same instance is returned, sharing storage with A.
      return A;
    }

    /// <summary>
    /// Rounds the <c>A</c> to <c>digits</c> fractional digits.
    /// </summary>
    public static FloatMatrix Round( FloatMatrix A, int digits )
    {
      // digits must lie in 0..15 for Math.Round. Midpoints round to even.
      return A.Apply( FloatRoundFunction, digits );
    }


    /// <summary>
    /// Sin of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Sin( FloatMatrix A )
    {
      return A.Apply( FloatSinFunction );
    }

    /// <summary>
    /// Sinh of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Sinh( FloatMatrix A )
    {
      return A.Apply( FloatSinhFunction );
    }

    /// <summary>
    /// Sqrt of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Sqrt( FloatMatrix A )
    {
      return A.Apply( FloatSqrtFunction );
    }

    /// <summary>
    /// Tan of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Tan( FloatMatrix A )
    {
      return A.Apply( FloatTanFunction );
    }

    /// <summary>
    /// Tanh of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Tanh( FloatMatrix A )
    {
      return A.Apply( FloatTanhFunction );
    }

    /// <summary>
    /// Pow of the <c>A</c>.
    /// </summary>
    public static FloatMatrix Pow( FloatMatrix A, float x )
    {
      // The same exponent is applied to every element.
      return A.Apply( FloatPowFunction, x );
    }

    /// <summary>
    /// Atan2 of the <c>A</c> and <c>B</c>.
    /// </summary>
    public static FloatMatrix Atan2( FloatMatrix A, FloatMatrix B )
    {
      // A supplies the y values and B the x values, element by element.
      return A.Apply( FloatAtan2Function, B );
    }

    #endregion

    #region Other Functions

    /// <summary>
    /// This returns the transpose of the <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to be transposed.</param>
    /// <returns>The transpose of <c>A</c>.</returns>
    public static FloatMatrix Transpose( FloatMatrix A )
    {
      return A.Transpose();
    }

    /// <summary>
    /// Returns the mean of each column, ignoring NaN elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find mean of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the mean of each column.</returns>
    public static FloatVector NaNMean( FloatMatrix A )
    {
      // Each column is reduced with the NaN-skipping mean. Unlike the double form, the row count
      // is not checked here first.
      return A.ApplyColumns( FloatNaNMeanFunction );
    }

    /// <summary>
    /// Returns the mean of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find mean of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the mean of each column.</returns>
    /// <exception cref="InvalidArgumentException">
    /// Thrown if A has zero rows.
    /// </exception>
    public static FloatVector Mean( FloatMatrix A )
    {
      // The column means are the sums divided by the row count. A zero-row matrix makes the vector
      // Mean throw.
      return A.ApplyColumns( FloatMeanFunction );
    }

    /// <summary>
    /// Product of <c>A</c> and <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size m-by-n.</param>
    /// <param name="B"><c>B</c> Matrix of size n-by-p.</param>
    /// <returns>Product of <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">Thrown if <c>A.Cols != B.Rows</c>.</exception>
    public static FloatMatrix Product( FloatMatrix A, FloatMatrix B )
    {
      // The inner dimensions must agree: an m-by-n matrix times an n-by-p matrix gives m-by-p.
      if ( A.Cols != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      // A freshly allocated result, filled by the product call below.
      FloatMatrix C = new FloatMatrix( A.Rows, B.Cols );
      // The strides describe the memory layout of each matrix, so transposed views and submatrices
      // can be passed without being copied.
      DotNetBlas.Product( A.Rows, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
      return C;
    }

    /// <summary>
    /// Product of <c>A</c> and <c>B</c> into <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size m-by-n.</param>
    /// <param name="B"><c>B</c> Matrix of size n-by-p.</param>
    /// <param name="C"><c>C</c> matrix result matrix of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>A</c> doesn't equal
    /// the number of rows in matrix <c>B</c> or the number of rows in
    /// matrix <c>A</c> doesn't equal the number of rows in matrix
    /// <c>C</c> or the number of columns in matrix <c>C</c> doesn't
    /// equal the number of columns in matrix <c>B</c>.
    /// </exception>
    public static void Product( FloatMatrix A, FloatMatrix B, FloatMatrix C )
    {
      // Three shape checks follow: the inner dimensions must agree, C must have A's row count, and
      // C must have B's column count.
      if ( A.Cols != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      if ( C.Rows != A.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, C.Rows, C.Cols );

      if ( C.Cols != B.Cols )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", B.Rows, B.Cols, C.Rows, C.Cols );

      // C is cleared before the product call, so its earlier contents play no part in the result.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
          C[i, j] = 0;
      }

      DotNetBlas.Product( A.Rows, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
    }

    /// <summary>
    /// This method returns the product of a <c>Transpose(A)</c> and <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> matrix of size k-by-p.</param>
    /// <returns>Product of the transpose of <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows of matrix <c>A</c> doesn't equal
    /// the number of rows in matrix <c>B</c>.
    /// </exception>
    public static FloatMatrix TransposeProduct( FloatMatrix A, FloatMatrix B )
    {
      // TransposeProduct computes Transpose(A)*B, so A's row count must equal B's row count for
      // the inner dimensions to agree.
      return Product( Transpose( A ), B );
    }

    /// <summary>
    /// This method stores the product of the transpose of <c>A</c> and matrix <c>B</c> in
    /// the matrix <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> matrix of size k-by-p.</param>
    /// <param name="C"><c>C</c> result matrix of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows of matrix <c>A</c> doesn't equal
    /// the number of rows in matrix <c>B</c>.
    /// </exception>
    public static void TransposeProduct( FloatMatrix A, FloatMatrix B, FloatMatrix C )
    {
      Product( A.Transpose(), B, C );
    }

    /// <summary>
    /// Product of a <c>Matrix</c> and <c>Vector</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix.</param>
    /// <param name="x"><c>x</c> Vector.</param>
    /// <returns>The product of <c>A</c> and <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>A</c> doesn't equal
    /// the length of vector <c>x</c>.
    /// </exception>
    public static FloatVector Product( FloatMatrix A, FloatVector x )
    {
      // The matrix's column count must equal the vector's length. The result has A.Rows elements.
      if ( A.Cols != x.Length )
        throw new MismatchedSizeException( "Matrix/Vector multiply", A.Cols, x.Length );

      FloatVector y = new FloatVector( A.Rows );
      DotNetBlas.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, A.ColStride, x.DataBlock, x.Stride, y.DataBlock, y.Stride );
      return y;
    }

    /// <summary>
    /// Returns the NaN count of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find NaN count of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN count of each column.</returns>
    public static FloatVector NaNCount( FloatMatrix A )
    {
      return A.ApplyColumns( FloatNaNCountFunction );
    }

    /// <summary>
    /// Returns the sum of each column, ignoring all NaN elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find NaN sum of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN sum of each column.</returns>
    public static FloatVector NaNSum( FloatMatrix A )
    {
      return A.ApplyColumns( FloatNaNSumFunction );
    }

    /// <summary>
    /// Returns the sum of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the sum of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the sum of each column.</returns>
    public static FloatVector Sum( FloatMatrix A )
    {
      return A.ApplyColumns( FloatSumFunction );
    }

    /// <summary>
    /// This returns the product of the transpose of the <c>A</c> and the vector
    /// <c>x</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix.</param>
    /// <param name="x">Vector <c>x</c>.</param>
    /// <returns>The product of the transpose of <c>A</c> and the vector <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows in matrix <c>A</c> doesn't equal
    /// the length of vector <c>x</c>.
    /// </exception>
    public static FloatVector TransposeProduct( FloatMatrix A, FloatVector x )
    {
      // Transpose(A)*x, so x must have A.Rows elements.
      return Product( Transpose( A ), x );
    }

    /// <summary>
    /// Solves <c>A*x</c> = <c>b</c> for <c>x</c>.
    /// </summary>
    /// <returns>
    /// <code>A.Inverse()*b</code>,
    /// which is the solution <c>x</c> of <c>A*x = b</c>.
    /// </returns>
    /// <param name="A">Matrix A of size m-by-n.</param>
    /// <param name="b">Vector <c>b</c> of length n.</param>
    /// <exception cref="SingularMatrixException">
    /// Thrown if <c>A</c> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// If the number of rows of <c>A</c> doesn't equal the
    /// length of vector <c>b</c>.
    /// </exception>
    public static FloatVector Solve( FloatMatrix A, FloatVector b )
    {
      // The LU factorization is built fresh for each call. The false argument is handed straight
      // to FloatLUFact. Solving several right-hand sides against the same A is cheaper through the
      // matrix overload.
      FloatLUFact lu = new FloatLUFact( A, false );
      return lu.Solve( b );
    }

    /// <summary>
    /// Returns the sum of the squares over each column, ignoring all NaN elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN sum over each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN sum over each column.</returns>
    public static FloatVector NaNSumOfSquares( FloatMatrix A )
    {
      return A.ApplyColumns( FloatNaNSumOfSquaresFunction );
    }

    /// <summary>
    /// Returns the sum over each column the sum of squares.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the sum over each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the sum over each column.</returns>
    public static FloatVector SumOfSquares( FloatMatrix A )
    {
      return A.ApplyColumns( FloatSumOfSquaresFunction );
    }

    /// <summary>
    /// Returns the variance for each column of matrix elements, ignoring NaN elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the variance of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the variance of each column.</returns>
    public static FloatVector NaNVariance( FloatMatrix A )
    {
      // A zero-row matrix is rejected up front, before any column is reduced.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatNaNVarianceFunction );
    }

    /// <summary>
    /// Returns the variance for each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the variance of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the variance of each column.</returns>
    public static FloatVector Variance( FloatMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatVarianceFunction );
    }

    /// <summary>
    /// Solves <c>A*X</c> = <c>B</c> for <c>X</c>.
    /// </summary>
    /// <param name="A"><c>Matrix</c> A of size m-by-n.</param>
    /// <param name="B"><c>Matrix</c> B of size m-by-p.</param>
    /// <returns>
    /// <code>A.Inverse()*B</code>,
    /// which is the solution <c>X</c> of <c>A*X = B</c>.
    /// </returns>
    /// <exception cref="SingularMatrixException">
    /// Thrown if matrix A is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows of matrix <c>A</c> doesn't equal
    /// the number of rows of matrix <c>B</c>.
    /// </exception>
    public static FloatMatrix Solve( FloatMatrix A, FloatMatrix B )
    {
      // One factorization serves every column of B.
      FloatLUFact lu = new FloatLUFact( A, false );
      return lu.Solve( B );
    }

    /// <summary>
    /// Returns the NaN median of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN median of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN median of each column.</returns>
    public static FloatVector NaNMedian( FloatMatrix A )
    {
      // Rejects matrices with no rows. A column that is entirely NaN still throws from the vector
      // NaNMedian.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatNaNMedianFunction );
    }

    /// <summary>
    /// Returns the median of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the median of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the median of each column.</returns>
    public static FloatVector Median( FloatMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatMedianFunction );
    }

    /// <summary>
    /// Returns the NaN minimum value of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN minimum value of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN minimum value of each column.</returns>
    public static FloatVector NaNMinValue( FloatMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatNaNMinValueFunction );
    }

    /// <summary>
    /// Returns the minimum value of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the minimum value of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the minimum value of each column.</returns>
    public static FloatVector MinValue( FloatMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatMinValueFunction );
    }

    /// <summary>
    /// Returns the NaN maximum value of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN maximum value of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN maximum value of each column.</returns>
    public static FloatVector NaNMaxValue( FloatMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatNaNMaxValueFunction );
    }

    /// <summary>
    /// Returns the maximum value of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the maximum value of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the maximum value of each column.</returns>
    public static FloatVector MaxValue( FloatMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatMaxValueFunction );
    }

    /// <summary>
    /// Returns the inverse of the <c>A</c>.
    /// </summary>
    /// <param name="A"><c>Matrix</c> A of size m-by-n to be inverted.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown if <c>A</c> is not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// Thrown if <c>A</c> is singular.
    /// </exception>
    /// <returns><c>Matrix</c> <c>A</c> inverted.</returns>
    public static FloatMatrix Inverse( FloatMatrix A )
    {
      // Inverting goes through an LU factorization. Non-square and singular input are reported by
      // the factorization.
      FloatLUFact lu = new FloatLUFact( A, false );
      return lu.Inverse();
    }

    /// <summary>
    /// Determinant of a square matrix.
    /// </summary>
    /// <param name="A"><c>Matrix</c> <c>A</c> in which to find the determinant.</param>
    /// <returns><c>A</c>'s determinant value as a <c>System.Single</c>.</returns>
    public static float Determinant( FloatMatrix A )
    {
      // The determinant comes from the same LU factorization.
      FloatLUFact lu = new FloatLUFact( A, false );
      return lu.Determinant();
    }

    /// <summary>
    /// Returns the condition number of <c>A</c>.
    /// </summary>
    /// <param name="A"><c>Matrix</c> A of size m-by-n.</param>
    /// <param name="norm">
    /// kind of norm used:
    /// One - 1 norm;
    /// Infinity - Infinity norm.
    /// </param>
    /// <returns>Condition number of <c>A</c> using specified norm.</returns>
    public static float ConditionNumber( FloatMatrix A, NormType norm )
    {
      // Here the factorization is built with true, unlike the solve paths. The exact condition
      // number is requested with false.
      FloatLUFact lu = new FloatLUFact( A, true );
      return lu.ConditionNumber( norm, false );
    }

    /// <summary>
    /// Return the approximate condition number of <c>A</c>.
    /// </summary>
    /// <param name="A"><c>Matrix</c> A of size m-by-n.</param>
    /// <param name="norm">
    /// kind of norm used:
    /// One - 1 norm;
    /// Infinity - Infinity norm.
    /// </param>
    /// <returns>Approximate condition number of <c>A</c> either the 1 norm or the Infinity norm.</returns>
    public static float EstimateConditionNumber( FloatMatrix A, NormType norm )
    {
      // Same factorization, but the condition number is requested as an estimate (true).
      FloatLUFact lu = new FloatLUFact( A, true );
      return lu.ConditionNumber( norm, true );
    }

    /// <summary>
    /// Returns exp( A ) calculated via a rational Pade approximation.
    /// </summary>
    /// <remarks><para>
    /// This algorithm is adapted from "Expm.m" in MatLab version 4.0, which was adapted
    /// from "Fortran program for the computation of the exponential of a matrix"
    /// ACM Trans. Math. Softw. 7(1):47-53.
    /// </para>
    ///	<para>
    /// This method uses a rational Pade approximation:
    /// <code>
    ///         k!*(2*k-n)!
    /// p(n) = ----------------.
    ///        (2k)!(k - n)!
    /// </code>
    /// by applying the following identity:
    /// <center>
    ///             D(-A)^-1N(A).
    /// </center>
    /// </para>
    /// </remarks>
    /// <param name="A"><c>Matrix</c> whose exponential is to be calculated.</param>
    /// <param name="delta">Tolerance used by the Pade approximation.</param>
    /// <exception cref="MatrixNotSquareException">
    /// If Matrix <c>A</c> is not square.
    /// </exception>
    public static FloatMatrix Expm( FloatMatrix A, double delta )
    {
      // exp(A) is only defined for square matrices.
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "Expm(A)", A.Rows, A.Cols );

      // we use an appropriate exact Pade approximation. The idea is to use
      // exp( A ) = ( exp( A/k ) )^k for some positive integer k. In particular,
      // d = 2^(floor( log( InfinityNorm( A ) )/log 2.0))
      // and approximate exp( A/d )

      double infNorm = A.InfinityNorm();
      // e = floor(log2 of the infinity norm). A norm of 5 gives e = 2. For norms below 2, e is 0
      // or negative, and k below clamps it to 0.
      int e = (int)Math.Floor( Math.Log( infNorm )/Math.Log( 2.0 ) );
      // k is the number of squarings. Scaling A by 2^-k brings its norm below 2 whenever k > 0.
      int k = (e > 0) ? e : 0;
      // With norm 5 and k = 2, A1 = A/4 has norm 1.25.
      FloatMatrix A1 = A/(float)Math.Pow( 2.0, k );

      // now we find a q such that the remainder term in the Pade
      // approximation has norm less than delta.
      double remainderBound = delta;
      // q is the smallest degree whose remainder bound Eps(q) drops below delta. Eps falls
      // quickly: q = 1 gives 0.167 and q = 2 gives 6.9e-4.
      int q = 0;
      // A delta at or below zero never satisfies the loop test, so the search keeps raising q.
      while ( remainderBound >= delta )
        remainderBound = Eps( ++q );

      // denominator starts as the identity. It builds D(A1) = sum of (-1)^j c_j A1^j, while numerator builds
      // N(A1) = sum of c_j A1^j.
      FloatMatrix denominator = new FloatMatrix( A.Rows, A.Cols );
      denominator.Diagonal().Set( Slice.All, 1.0f );
      FloatMatrix numerator = (FloatMatrix)denominator.Clone();
      FloatMatrix x = (FloatMatrix)denominator.Clone();
      // c is the Pade coefficient c_j, updated from c_{j-1} by a ratio.
      float c = 1.0f;
      // The sign alternates, starting negative for j = 1, which gives D its alternating signs.
      int sign = -1;

      // After j steps x holds A1^j.
      for ( int j = 1; j <= q; ++j )
      {
        // c_j = c_{j-1}*(q-j+1)/((2q-j+1)*j). For q = 2: c_1 = 2/4 = 0.5, then c_2 = 0.5*1/(3*2) =
        // 1/12. The numerator multiplies before the division, so a float c does not lose the
        // fraction to integer division.
        c = c*(q - j + 1)/( ( 2*q - j + 1 )*j );
        // x is multiplied by A1 again, raising the power by one.
        x = NMathFunctions.Product( A1, x );
        numerator += c*x;
        // Only denominator gets the alternating sign, so denominator is D(A1) = N(-A1).
        denominator += sign*c*x;
        sign = -sign;
      }

      // Solving denominator*R1 = numerator gives R1 = D^-1 N, which approximates exp(A1) without forming an
      // explicit inverse.
      FloatMatrix R1 = NMathFunctions.Solve( denominator, numerator );

      // need to square k times
      for ( int j = 1; j <= k; ++j )
      {
        // Each squaring doubles the exponent. After k squarings, exp(A/2^k)^(2^k) = exp(A).
        R1 = NMathFunctions.Product( R1, R1 );
      }

      // For k = 0 no squaring happens and the Pade value is returned directly.
      return R1;
    }

    /// <summary>
    /// Returns exp( A ) calculated via a rational Pade approximation.
    /// </summary>
    /// <remarks><para>This algorithm is adapted from "Expm.m" in MatLab version 4.0, which was
    /// adapted from "Fortran program for the computation of the exponential of a matrix"
    /// ACM Trans. Math. Softw. 7(1):47-53.
    /// </para>
    /// <para>This method uses a rational Pade approximation:
    /// <code>
    ///         k!*(2*k-n)!
    /// p(n) = ----------------.
    ///        (2k)!(k - n)!
    /// </code>
    /// by applying the following identity:
    /// <center>
    ///             D(-A)^-1N(A).
    /// </center>
    /// </para>
    /// </remarks>
    /// <param name="A"><c>Matrix</c> whose exponential is to be calculated.</param>
    /// <exception cref="MatrixNotSquareException">
    /// If matrix <c>A</c> is not square.
    /// </exception>
    public static FloatMatrix Expm( FloatMatrix A )
    {
      // The float overload defaults to a tolerance of 1e-8, looser than the 1e-15 used for double.
      return Expm( A, 1e-8 );
    }

    #endregion

    #endregion

    #region DoubleMatrix Functions

    #region Standard Functions

    /// <summary>
    /// This returns the absolute value of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the absolute value of.</param>
    /// <returns>The absolute value of <c>A</c>.</returns>
    public static DoubleMatrix Abs( DoubleMatrix A )
    {
      // Elementwise absolute value through the Math.Abs delegate. The result is a new matrix.
      return A.Apply( AbsFunction );
    }

    /// <summary>
    /// This returns the Acos of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Acos of.</param>
    /// <returns>The Acos of <c>A</c>.</returns>
    public static DoubleMatrix Acos( DoubleMatrix A )
    {
      return A.Apply( AcosFunction );
    }

    /// <summary>
    /// This returns the Arg of <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Arg of.</param>
    /// <returns>The Arg of <c>A</c> - which is just <c>A</c>.</returns>
    public static DoubleMatrix Arg( DoubleMatrix A )
    {
      // A real matrix is returned unchanged, as the same instance.
      return A;
    }

    /// <summary>
    /// This returns the Asin of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Asin of.</param>
    /// <returns>The Asin of <c>A</c>.</returns>
    public static DoubleMatrix Asin( DoubleMatrix A )
    {
      return A.Apply( AsinFunction );
    }

    /// <summary>
    /// This returns the Atan of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Atan of.</param>
    /// <returns>The Atan of <c>A</c>.</returns>
    public static DoubleMatrix Atan( DoubleMatrix A )
    {
      return A.Apply( AtanFunction );
    }

    /// <summary>
    /// This returns the Ceil of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Ceil of.</param>
    /// <returns>The Ceil of <c>A</c>.</returns>
    public static DoubleMatrix Ceil( DoubleMatrix A )
    {
      return A.Apply( CeilFunction );
    }

    /// <summary>
    /// This returns the Conjugate of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Conjugate of.</param>
    /// <returns>The Conjugate of <c>A</c>.</returns>
    public static DoubleMatrix Conj( DoubleMatrix A )
    {
      // A real matrix is its own conjugate, so A itself is returned with storage shared.
      return A;
    }

    /// <summary>
    /// This returns the cosine of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Cos of.</param>
    /// <returns>The Cos of <c>A</c>.</returns>
    public static DoubleMatrix Cos( DoubleMatrix A )
    {
      return A.Apply( CosFunction );
    }

    /// <summary>
    /// This returns the Cosh of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Cosh of.</param>
    /// <returns>The Cosh of <c>A</c>.</returns>
    public static DoubleMatrix Cosh( DoubleMatrix A )
    {
      return A.Apply( CoshFunction );
    }

    /// <summary>
    /// Returns a Matrix of differences between successive
    /// elements of each column of <c>A</c>.
    /// </summary>
    /// <param name="A">The given <c>A</c>.</param>
    /// <returns>A <c>A.Rows</c> x <c>Col</c> length Matrix of deltas.</returns>
    /// <remarks><para>
    /// If <c>A</c> has only one column, the returned Matrix is a
    /// single column Matrix with <c>A.Rows</c> element set to zero.
    /// If Matrix <c>A</c> has more than one column, every column except
    /// the last column is calculated the same way as a single
    /// column matrix. No deltas are calculated between columns
    /// of the matrix.
    /// </para>
    /// <para>
    /// Formally,
    /// <br/>
    /// (1) if <c>A</c> has one column, then <c>Delta(v)[i] = v[i] - v[i-1]</c>
    /// for 0 &lt; <c>i</c> &lt;= <c>M</c>, starting with element one.
    /// <br/>
    /// (2) if <c>A</c> has more than one column, then
    /// <c>Delta( A )[:,i] = A[:,i+1] - A[:,i]</c> for 0 &lt;= i &lt;= columns,
    /// starting with column zero.
    /// </para></remarks>
    public static DoubleMatrix Delta( DoubleMatrix A )
    {
      // Each column of the clone is replaced with its successive differences. No difference is
      // taken across columns.
      DoubleMatrix ret = (DoubleMatrix)A.Clone();
      for ( int i = 0; i < ret.Cols; ++i )
        ret.Col( i )[Slice.All] = NMathFunctions.Delta( ret.Col( i ) );

      return ret;
    }

    /// <summary>
    /// This returns the Exp of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Exp of.</param>
    /// <returns>The Exp of <c>A</c>.</returns>
    public static DoubleMatrix Exp( DoubleMatrix A )
    {
      return A.Apply( ExpFunction );
    }

    /// <summary>
    /// This returns the Floor of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Floor of.</param>
    /// <returns>The Floor of <c>A</c>.</returns>
    public static DoubleMatrix Floor( DoubleMatrix A )
    {
      return A.Apply( FloorFunction );
    }

    /// <summary>
    /// This returns the Imag of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Imag of.</param>
    /// <returns>The Imag of <c>A</c> and zero.</returns>
    public static DoubleMatrix Imag( DoubleMatrix A )
    {
      // The zero imaginary part of a real matrix comes back as a new zero matrix of A's shape.
      return new DoubleMatrix( A.Rows, A.Cols ); // zero imaginary part
    }

    /// <summary>
    /// This returns the Log of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take log of.</param>
    /// <returns>The Log of <c>A</c>.</returns>
    public static DoubleMatrix Log( DoubleMatrix A )
    {
      return A.Apply( LogFunction );
    }

    /// <summary>
    /// This returns the Log10 of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the log base 10 of.</param>
    /// <returns>The Log10 of <c>A</c>.</returns>
    public static DoubleMatrix Log10( DoubleMatrix A )
    {
      return A.Apply( Log10Function );
    }

    /// <summary>
    /// This returns the real part of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the real of.</param>
    /// <returns>The real part of <c>A</c>.</returns>
    public static DoubleMatrix Real( DoubleMatrix A )
    {
      // Returns A itself.
      return A;
    }

    /// <summary>
    /// This rounds the <c>A</c> to <c>digits</c> fractional digits.
    /// </summary>
    public static DoubleMatrix Round( DoubleMatrix A, int digits )
    {
      // Every element is rounded with Math.Round to digits places (0..15), with midpoints going to
      // even.
      return A.Apply( RoundFunction, digits );
    }

    /// <summary>
    /// This returns the Sin of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Sin of.</param>
    /// <returns>The Sin of <c>A</c>.</returns>
    public static DoubleMatrix Sin( DoubleMatrix A )
    {
      return A.Apply( SinFunction );
    }

    /// <summary>
    /// This returns the Sinh of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Sinh of.</param>
    /// <returns>The Sinh of <c>A</c>.</returns>
    public static DoubleMatrix Sinh( DoubleMatrix A )
    {
      return A.Apply( SinhFunction );
    }

    /// <summary>
    /// This returns the square root of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Sqrt of.</param>
    /// <returns>The square root of <c>A</c>.</returns>
    public static DoubleMatrix Sqrt( DoubleMatrix A )
    {
      return A.Apply( SqrtFunction );
    }

    /// <summary>
    /// This returns the Tan of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Tan of.</param>
    /// <returns>The Tan of <c>A</c>.</returns>
    public static DoubleMatrix Tan( DoubleMatrix A )
    {
      return A.Apply( TanFunction );
    }

    /// <summary>
    /// This returns the Tanh of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Tanh of.</param>
    /// <returns>The Tanh of <c>A</c>.</returns>
    public static DoubleMatrix Tanh( DoubleMatrix A )
    {
      return A.Apply( TanhFunction );
    }

    /// <summary>
    /// This returns the <c>A</c> raised to the power <c>x</c>.
    /// </summary>
    public static DoubleMatrix Pow( DoubleMatrix A, double x )
    {
      // Each element is raised to the power x. Negative elements with fractional x give NaN.
      return A.Apply( PowFunction, x );
    }

    /// <summary>
    /// This returns the Atan2 of the given <c>A</c> and <c>B</c>.
    /// </summary>
    public static DoubleMatrix Atan2( DoubleMatrix A, DoubleMatrix B )
    {
      // A supplies the y arguments and B the x arguments.
      return A.Apply( Atan2Function, B );
    }

    #endregion

    #region Other Functions

    /// <summary>
    /// This returns the transpose of the given Matrix.
    /// </summary>
    /// <param name="A"><c>A</c> to be transposed.</param>
    /// <returns>The transpose of <c>A</c>.</returns>
    public static DoubleMatrix Transpose( DoubleMatrix A )
    {
      return A.Transpose();
    }

    /// <summary>
    /// This method returns the product of <c>A</c> and <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size m-by-n.</param>
    /// <param name="B"><c>B</c> Matrix of size n-by-p.</param>
    /// <returns>Product of <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if <c>A.Cols != B.Rows</c>.
    /// </exception>
    public static DoubleMatrix Product( DoubleMatrix A, DoubleMatrix B )
    {
      // The inner dimensions must match: m-by-n times n-by-p.
      if ( A.Cols != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      // The result is allocated fresh here and filled by the product call.
      DoubleMatrix C = new DoubleMatrix( A.Rows, B.Cols );
      DotNetBlas.Product( A.Rows, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
      return C;
    }

    /// <summary>
    /// This method stores product of <c>A</c> and <c>B</c> in the Matrix <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> matrix of size m-by-n.</param>
    /// <param name="B"><c>B</c> matrix of size n-by-p.</param>
    /// <param name="C"><c>C</c> matrix result matric of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>A</c> doesn't equal
    /// the number of rows in matrix <c>B</c>.
    /// </exception>
    public static void Product( DoubleMatrix A, DoubleMatrix B, DoubleMatrix C )
    {
      // Checks that A and B are compatible and that C has the m-by-p output shape.
      if ( A.Cols != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      if ( C.Rows != A.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, C.Rows, C.Cols );

      if ( C.Cols != B.Cols )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", B.Rows, B.Cols, C.Rows, C.Cols );

      // C is zeroed before the product call, so its old values do not carry into the result.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
          C[i, j] = 0;
      }

      DotNetBlas.Product( A.Rows, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
    }

    /// <summary>
    /// This method returns the product of the transpose of <c>A</c> and the
    /// matrix <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> matrix of size k-by-p.</param>
    /// <returns>Product of <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if <c>A.Rows != B.Rows</c>.
    /// </exception>
    public static DoubleMatrix TransposeProduct( DoubleMatrix A, DoubleMatrix B )
    {
      // Computes Transpose(A)*B, which needs A.Rows == B.Rows.
      return Product( Transpose( A ), B );
    }

    /// <summary>
    /// This method stores product of the transpose of <c>A</c> produced with
    /// the matrix <c>B</c> in the Matrix <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> matrix of size k-by-p.</param>
    /// <param name="C"><c>C</c> matrix result matric of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>Transpose(A)</c> doesn't
    /// equal the number of rows in matrix <c>B</c>.
    /// </exception>
    public static void TransposeProduct( DoubleMatrix A, DoubleMatrix B, DoubleComplexMatrix C )
    {
      // Both real matrices are converted to complex ones so the product can be stored in the
      // complex C.
      Product( (DoubleComplexMatrix)A.Transpose(), (DoubleComplexMatrix)B, C );
    }

    /// <summary>
    /// This method returns the solution of <c>A*X</c> = <c>B</c> for
    /// <c>X</c>.
    /// </summary>
    /// <returns>
    /// The solution <c>X</c> of <c>A*X = B</c> such that
    /// <code>A.Inverse()*B</code>
    /// </returns>
    /// <param name="A"><c>Matrix</c> A of size m-by-n.</param>
    /// <param name="B"><c>Matrix</c> B of size m-by-p.</param>
    /// <exception cref="SingularMatrixException">
    /// Thrown if the matrix <c>A</c> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// If the number of rows of matrix <c>A</c> doesn't equal
    /// the number of rows of matrix <c>B</c>.
    /// </exception>
    public static DoubleMatrix Solve( DoubleMatrix A, DoubleMatrix B )
    {
      // A fresh LU factorization handles all columns of B in one solve.
      DoubleLUFact lu = new DoubleLUFact( A, false );
      return lu.Solve( B );
    }

    /// <summary>
    /// This function returns the inverse of the given <c>A</c>.
    /// </summary>
    /// <param name="A"><c>Matrix</c> A of size m-by-n to be inverted.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown if <c>A</c> is not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// Thrown if <c>A</c> is singular.
    /// </exception>
    /// <returns><c>Matrix</c> <c>A</c> inverted.</returns>
    public static DoubleMatrix Inverse( DoubleMatrix A )
    {
      // The inverse is computed through an LU factorization, and non-square or singular input is
      // reported by it.
      DoubleLUFact lu = new DoubleLUFact( A, false );
      return lu.Inverse();
    }

    /// <summary>
    /// Returns the NaN median of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN median of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN median of each column.</returns>
    public static DoubleVector NaNMedian( DoubleMatrix A )
    {
      // A zero-row matrix is rejected. A column made entirely of NaN still throws from the vector
      // routine.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleNaNMedianFunction );
    }

    /// <summary>
    /// Returns the median of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the median of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the median of each column.</returns>
    public static DoubleVector Median( DoubleMatrix A )
    {
      // With rows present, each column's median follows the even and odd rules of the vector
      // Median.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleMedianFunction );
    }

    /// <summary>
    /// Returns the NaN minimum value of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN minimum value of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN minimum value of each column.</returns>
    public static DoubleVector NaNMinValue( DoubleMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleNaNMinValueFunction );
    }

    /// <summary>
    /// Returns the minimum value of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the minimum value of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the minimum value of each column.</returns>
    public static DoubleVector MinValue( DoubleMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleMinValueFunction );
    }

    /// <summary>
    /// Returns the NaN maximum value of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN maximum value of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN maximum value of each column.</returns>
    public static DoubleVector NaNMaxValue( DoubleMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleNaNMaxValueFunction );
    }

    /// <summary>
    /// Returns the maximum value of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the maximum value of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the maximum value of each column.</returns>
    public static DoubleVector MaxValue( DoubleMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleMaxValueFunction );
    }

    /// <summary>
    /// Returns the NaN mean of each column, ignoring NaN elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN mean of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN mean of each column.</returns>
    public static DoubleVector NaNMean( DoubleMatrix A )
    {
      // Unlike the float form, the row count is checked here before the columns are reduced.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleNaNMeanFunction );
    }

    /// <summary>
    /// Returns the mean of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find mean of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the mean of each column.</returns>
    public static DoubleVector Mean( DoubleMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleMeanFunction );
    }

    /// <summary>
    /// Product of Matrix and Vector.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix.</param>
    /// <param name="x"><c>x</c> Vector.</param>
    /// <returns>The product of <c>A</c> and <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>A</c> doesn't equal
    /// the length of vector <c>x</c>.
    /// </exception>
    public static DoubleVector Product( DoubleMatrix A, DoubleVector x )
    {
      // The matrix's column count must equal the vector's length. The result has A.Rows entries.
      if ( A.Cols != x.Length )
        throw new MismatchedSizeException( "Matrix/Vector multiply", A.Cols, x.Length );

      DoubleVector y = new DoubleVector( A.Rows );
      DotNetBlas.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, A.ColStride, x.DataBlock, x.Stride, y.DataBlock, y.Stride );
      return y;
    }

    /// <summary>
    /// Returns the NaN count of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find NaN count of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN count of each column.</returns>
    public static DoubleVector NaNCount( DoubleMatrix A )
    {
      return A.ApplyColumns( DoubleNaNCountFunction );
    }

    /// <summary>
    /// Returns the NaN sum of each column, ignoring all NaN elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find NaN sum of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN sum of each column.</returns>
    public static DoubleVector NaNSum( DoubleMatrix A )
    {
      return A.ApplyColumns( DoubleNaNSumFunction );
    }

    /// <summary>
    /// Returns the sum of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the sum of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the sum of each column.</returns>
    public static DoubleVector Sum( DoubleMatrix A )
    {
      return A.ApplyColumns( DoubleSumFunction );
    }

    /// <summary>
    /// This returns the product of the transpose of <c>A</c> and
    /// the vector <c>x</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix.</param>
    /// <param name="x">Vector <c>x</c>.</param>
    /// <returns>The product of <c>Transpose( A )</c> and <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown the number of columns in matrix <c>Transpose( A )</c> doesn't equal
    /// the length of vector <c>x</c>.
    /// </exception>
    public static DoubleVector TransposeProduct( DoubleMatrix A, DoubleVector x )
    {
      // Transpose(A)*x, so x.Length must equal A.Rows.
      return Product( Transpose( A ), x );
    }

    /// <summary>
    /// Solve <c>A*x = b</c> for <c>x</c> by
    /// <code>Product( A.Inverse(), b )</code>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size m-by-n.</param>
    /// <param name="b"><c>b</c> Vector of length n.</param>
    /// <returns>The solution of vector <c>x</c> of length m.</returns>
    /// <exception cref="SingularMatrixException">
    /// Thrown if matrix <c>A</c> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows of matrix <c>A</c> doesn't equal the
    /// length of vector <c>b</c>.
    /// </exception>
    public static DoubleVector Solve( DoubleMatrix A, DoubleVector b )
    {
      // The factorization is built fresh for each call.
      DoubleLUFact lu = new DoubleLUFact( A, false );
      return lu.Solve( b );
    }

    /// <summary>
    /// Returns the sum of the squares over each column, ignoring all NaN elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the NaN sum over each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the NaN sum over each column.</returns>
    public static DoubleVector NaNSumOfSquares( DoubleMatrix A )
    {
      return A.ApplyColumns( DoubleNaNSumOfSquaresFunction );
    }

    /// <summary>
    /// Returns the sum over each column the sum of squares.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the sum over each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the sum over each column.</returns>
    public static DoubleVector SumOfSquares( DoubleMatrix A )
    {
      return A.ApplyColumns( DoubleSumOfSquaresFunction );
    }

    /// <summary>
    /// Returns the variance for each column of matrix elements, ignoring NaN elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the variance of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the variance of each column.</returns>
    public static DoubleVector NaNVariance( DoubleMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleNaNVarianceFunction );
    }

    /// <summary>
    /// Returns the variance for each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the variance of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the variance of each column.</returns>
    public static DoubleVector Variance( DoubleMatrix A )
    {
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleVarianceFunction );
    }

    /// <summary>
    /// Returns the determinant of the given matrix A.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix.</param>
    /// <returns>The determinant of Matrix <c>A</c> as a <c>double</c>.</returns>
    public static double Determinant( DoubleMatrix A )
    {
      DoubleLUFact lu = new DoubleLUFact( A, false );
      return lu.Determinant();
    }

    /// <summary>
    /// Returns the condition number of Matrix <c>A</c>.
    /// </summary>
    /// <param name="A"><c>Matrix</c> A of size m-by-n.</param>
    /// <param name="norm">
    /// Type of norm used:
    /// <see cref="CenterSpace.NMath.Core.NormType">NormType</see> == One - 1 norm;
    /// <see cref="CenterSpace.NMath.Core.NormType">NormType</see> == Infinity - Infinity norm.
    /// </param>
    /// <returns>Condition number of <c>A</c> using specified norm.</returns>
    public static double ConditionNumber( DoubleMatrix A, NormType norm )
    {
      // The factorization is built with true for condition-number work. The exact value is
      // requested with false.
      DoubleLUFact lu = new DoubleLUFact( A, true );
      return lu.ConditionNumber( norm, false );
    }

    /// <summary>
    /// Return the approximate condition number of <c>A</c>.
    /// </summary>
    /// <param name="A"><c>Matrix</c> A of size m-by-n.</param>
    /// <param name="norm">
    /// Type of norm used:
    /// <see cref="CenterSpace.NMath.Core.NormType">NormType</see> == One - 1 norm;
    /// <see cref="CenterSpace.NMath.Core.NormType">NormType</see> == Infinity - Infinity norm.
    /// </param>
    /// <returns>Approximate condition number of the <c>A</c> either the 1 norm or the Infinity norm.</returns>
    public static double EstimateConditionNumber( DoubleMatrix A, NormType norm )
    {
      // Same factorization, but an estimate is requested (true).
      DoubleLUFact lu = new DoubleLUFact( A, true );
      return lu.ConditionNumber( norm, true );
    }

    /// <summary>
    /// Returns matrix exponential of the given <c>A</c> using Pade algorithm.
    /// </summary>
    /// <remarks><para>
    /// This algorithm is adapted from "Expm.m" in MatLab version 4.0, which was adapted
    /// from "Fortran program for the computation of the exponential of a matrix"
    /// ACM Trans. Math. Softw. 7(1):47-53.
    /// </para>
    /// <para>
    /// This method uses a rational Pade approximation:
    /// <code>
    ///         k!*(2*k-n)!
    /// p(n) = ----------------.
    ///        (2k)!(k - n)!
    /// </code>
    /// by applying the following identity:
    /// <center>
    ///             D(-A)^-1N(A).
    /// </center>
    /// </para>
    /// </remarks>
    /// <param name="A">The given <c>A</c>.</param>
    /// <param name="delta">Tolerance used by the approximation.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown <c>A</c> is not square.
    /// </exception>
    public static DoubleMatrix Expm( DoubleMatrix A, double delta )
    {
      // Only square matrices have a matrix exponential.
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "Expm(A)", A.Rows, A.Cols );

      // we use an appropriate exact Pade approximation. The idea is to use
      // exp( A ) = ( exp( A/k ) )^k for some positive integer k. In particular,
      // d = 2^(floor( log( InfinityNorm( A ) )/log 2.0))
      // and approximate exp( A/d )

      double infNorm = A.InfinityNorm();
      // e = floor(log2 of the infinity norm). For a norm of 10, log2 is about 3.32, so e = 3 and k
      // = 3.
      int e = (int)Math.Floor( Math.Log( infNorm )/Math.Log( 2.0 ) );
      // k stays 0 for norms below 2, so small matrices are neither scaled nor squared.
      int k = (e > 0) ? e : 0;
      // For a norm of 10, A1 = A/8 has norm 1.25.
      DoubleMatrix A1 = A/Math.Pow( 2.0, k );

      // now we find a q such that the remainder term in the Pade
      // approximation has norm less than delta.
      double remainderBound = delta;
      // Searches for the smallest q with Eps(q) < delta. Stricter tolerances need larger q.
      int q = 0;
      while ( remainderBound >= delta )
        remainderBound = Eps( ++q );

      // Denominator and Numerator both start as the identity, the j = 0 term of D and N.
      DoubleMatrix Denominator = new DoubleMatrix( A.Rows, A.Cols );
      Denominator.Diagonal().Set( Slice.All, 1.0 );
      DoubleMatrix Numerator = (DoubleMatrix)Denominator.Clone();
      DoubleMatrix X = (DoubleMatrix)Denominator.Clone();
      double c = 1.0;
      // The alternating sign starts at -1, so the A1 term enters Denominator with a minus sign.
      double sign = -1.0;

      for ( int j = 1; j <= q; ++j )
      {
        // The integer factors are multiplied into the double c, so the fractions are kept. For q =
        // 3: c_1 = 3/6 = 0.5, c_2 = 0.5*2/(5*2) = 0.1, c_3 = 0.1*1/(4*3) ≈ 0.00833.
        c = c*(q - j + 1)/( ( 2*q - j + 1 )*j );
        // X becomes A1^j.
        X = Product( A1, X );
        Numerator += c*X;
        // Denominator collects D(A1) with alternating signs, while Numerator collects N(A1) with all signs
        // positive.
        Denominator += sign*c*X;
        sign = -sign;
      }

      // R1 = D^-1 N, obtained by solving rather than inverting.
      DoubleMatrix R1 = Solve( Denominator, Numerator );

      // need to square k times
      for ( int j = 1; j <= k; ++j )
      {
        // Squaring k times undoes the earlier division by 2^k.
        R1 = Product( R1, R1 );
      }

      return R1;
    }

    /// <summary>
    /// Returns exp( A ) calculated via a rational Pade approximation.
    /// </summary>
    /// <remarks><para>
    /// This algorithm is adapted from "Expm.m" in MatLab version 4.0, which
    /// was adapted from "Fortran program for the computation of the exponential
    /// of a matrix" ACM Trans. Math. Softw. 7(1):47-53.
    ///	</para>
    /// <para>This method uses a rational Pade approximation:
    /// <code>
    ///        k!*(2*k-n)!
    /// p(n) = ----------------.
    ///        (2k)!(k - n)!
    /// </code>
    /// by applying the following identity:
    /// <center>
    ///        D(-A)^-1N(A).
    /// </center>
    /// </para>
    /// </remarks>
    /// <param name="A"><c>Matrix</c> whose exponential is to be calculated.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown if <c>A</c> is not square.
    /// </exception>
    public static DoubleMatrix Expm( DoubleMatrix A )
    {
      // The default tolerance for double is 1e-15.
      return Expm( A, 1e-15 );
    }
    #endregion

    #endregion

    #region FloatComplexMatrix Functions

    #region Standard Functions

    /// <summary>
    /// This returns the absolute value as a Float of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the absolute value of.</param>
    /// <returns>The absolute value of <c>A</c>.</returns>
    public static FloatMatrix Abs( FloatComplexMatrix A )
    {
      // Complex magnitudes returned as a real float matrix of the same shape.
      return A.Apply( FloatComplexAbsFunction );
    }

    /// <summary>
    /// This returns the Arg of the FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Arg of.</param>
    /// <returns>The Arg of <c>A</c>.</returns>
    public static FloatMatrix Arg( FloatComplexMatrix A )
    {
      // The principal argument of each element.
      return A.Apply( FloatComplexArgFunction );
    }

    /// <summary>
    /// This returns the conjugate of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the conjugate of.</param>
    /// <returns>The conjugate of <c>A</c>.</returns>
    public static FloatComplexMatrix Conj( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexConjFunction );
    }

    /// <summary>
    /// This returns the cosine of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Cos of.</param>
    /// <returns>The Cos of <c>A</c>.</returns>
    public static FloatComplexMatrix Cos( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexCosFunction );
    }

    /// <summary>
    /// This returns the hyperbolic cosine of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Cosh of.</param>
    /// <returns>The Cosh of <c>A</c>.</returns>
    public static FloatComplexMatrix Cosh( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexCoshFunction );
    }

    /// <summary>
    /// Returns a FloatComplexMatrix of differences between successive
    /// elements of each column of <c>A</c>.
    /// </summary>
    /// <param name="A">The given <c>A</c>.</param>
    /// <returns>A <c>A.Rows</c> x <c>Col</c> length FloatComplexMatrix of deltas.</returns>
    /// <remarks><para>
    /// If <c>A</c> has only one column, the returned FloatComplexMatrix is a
    /// single column FloatComplexMatrix with <c>A.Rows</c> element set to zero.
    /// If FloatComplexMatrix <c>A</c> has more than one column, every column except
    /// the last column is calculated the same way as a single
    /// column matrix. No deltas are calculated between columns
    /// of the matrix.
    /// </para>
    /// <para>
    /// Formally,
    /// <br/>
    /// (1) if <c>A</c> has one column, then <c>Delta(v)[i] = v[i] - v[i-1]</c>
    /// for 0 &lt; <c>i</c> &lt;= <c>M</c>, starting with element one.
    /// <br/>
    /// (2) if <c>A</c> has more than one column, then
    /// <c>Delta( A )[:,i] = A[:,i+1] - A[:,i]</c> for 0 &lt;= i &lt;= columns,
    /// starting with column zero.
    /// </para>
    /// </remarks>
    public static FloatComplexMatrix Delta( FloatComplexMatrix A )
    {
      // Each column of the clone becomes its successive differences.
      FloatComplexMatrix ret = (FloatComplexMatrix)A.Clone();
      for ( int i = 0; i < ret.Cols; ++i )
        ret.Col( i )[Slice.All] = NMathFunctions.Delta( ret.Col( i ) );

      return ret;
    }

    /// <summary>
    /// This returns the exponential of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Exp of.</param>
    /// <returns>The Exp of <c>A</c>.</returns>
    public static FloatComplexMatrix Exp( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexExpFunction );
    }

    /// <summary>
    /// This returns the imaginary part of the given FloatComplexMatrix as a
    /// Matrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Imag of.</param>
    /// <returns>The Imag of <c>A</c>.</returns>
    public static FloatMatrix Imag( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexImagFunction );
    }

    /// <summary>
    /// This returns the Log of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Log of.</param>
    /// <returns>The Log of <c>A</c>.</returns>
    public static FloatComplexMatrix Log( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexLogFunction );
    }

    /// <summary>
    /// This returns the real part as a Matrix of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the real part of.</param>
    /// <returns>The real part of <c>A</c>.</returns>
    public static FloatMatrix Real( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexRealFunction );
    }

    /// <summary>
    /// This returns the sin of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Sin of.</param>
    /// <returns>The Sin of <c>A</c>.</returns>
    public static FloatComplexMatrix Sin( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexSinFunction );
    }

    /// <summary>
    /// This returns the hyperbolic sin of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Sinh of.</param>
    /// <returns>The Sinh of <c>A</c>.</returns>
    public static FloatComplexMatrix Sinh( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexSinhFunction );
    }

    /// <summary>
    /// This returns the tangent of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Tan of.</param>
    /// <returns>The Tan of <c>A</c>.</returns>
    public static FloatComplexMatrix Tan( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexTanFunction );
    }

    /// <summary>
    /// This returns the hyperbolic tangent of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Tanh of.</param>
    /// <returns>The Tanh of <c>A</c>.</returns>
    public static FloatComplexMatrix Tanh( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexTanhFunction );
    }

    /// <summary>
    /// This returns the square root of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Sqrt of.</param>
    /// <returns>The square root of <c>A</c>.</returns>
    public static FloatComplexMatrix Sqrt( FloatComplexMatrix A )
    {
      return A.Apply( FloatComplexSqrtFunction );
    }

    #endregion

    #region Other Functions

    /// <summary>
    /// This returns the transpose of the given FloatComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to be transposed.</param>
    /// <returns>The transpose of <c>A</c>.</returns>
    public static FloatComplexMatrix Transpose( FloatComplexMatrix A )
    {
      return A.Transpose();
    }

    /// <summary>
    /// This returns the conjugate transpose of the given FloatComplexMatrix.
    /// <see cref="http://en.wikipedia.org/wiki/Conjugate_transpose"/>
    /// </summary>
    /// <param name="A"><c>A</c> to be transposed.</param>
    /// <returns>The conjugate transpose of <c>A</c>.</returns>
    public static FloatComplexMatrix ConjTranspose( FloatComplexMatrix A )
    {
      // Transposes and conjugates every element. This differs from Transpose, which only swaps
      // rows and columns.
      return A.ConjTranspose();
    }

    /// <summary>
    /// Returns the product of <c>A</c> and <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> FloatComplexMatrix of size m-by-n.</param>
    /// <param name="B"><c>B</c> FloatComplexMatrix of size n-by-p</param>
    /// <returns>Product of two matrices <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static FloatComplexMatrix Product( FloatComplexMatrix A, FloatComplexMatrix B )
    {
      // The inner dimensions must match for the complex product.
      if ( A.Cols != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      FloatComplexMatrix C = new FloatComplexMatrix( A.Rows, B.Cols );
      DotNetBlas.Product( A.Rows, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
      return C;
    }

    /// <summary>
    /// This method stores the product of <c>A</c> and <c>B</c>
    /// in <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> FloatComplexMatrix of size m-by-n.</param>
    /// <param name="B"><c>B</c> FloatComplexMatrix of size n-by-p.</param>
    /// <param name="C"><c>C</c> result FloatComplexMatrix of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static void Product( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C )
    {
      // Shape checks for A, B and the output C.
      if ( A.Cols != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      if ( C.Rows != A.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, C.Rows, C.Cols );

      if ( C.Cols != B.Cols )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", B.Rows, B.Cols, C.Rows, C.Cols );

      // C is cleared to zero before the product is written.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
          C[i, j] = 0;
      }

      DotNetBlas.Product( A.Rows, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
    }

    /// <summary>
    /// This method returns the product of the transpose of <c>A</c> and
    ///  <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> Matrix of size k-by-p.</param>
    /// <returns>Product of the transpose of <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static FloatComplexMatrix TransposeProduct( FloatComplexMatrix A, FloatComplexMatrix B )
    {
      // Plain transpose without conjugation. ConjTransposeProduct is the Hermitian form.
      return Product( A.Transpose(), B );
    }

    /// <summary>
    /// Returns the product of the transpose of <c>A</c> and <c>B</c> in <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> Matrix of size k-by-p.</param>
    /// <param name="C"><c>C</c> result Matrix of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static void TransposeProduct( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C )
    {
      Product( A.Transpose(), B, C );
    }

    /// <summary>
    /// Returns the product of the conjugate transpose of FloatComplexMatrix
    /// <c>A</c> and <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> Matrix of size k-by-p.</param>
    /// <returns>Product of the conjugate transpose of FloatComplexMatrix
    /// <c>A</c> and <c>B</c> in a FloatComplexMatrix.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if <c>A.Rows != B.Rows</c>.
    /// </exception>
    public static FloatComplexMatrix ConjTransposeProduct( FloatComplexMatrix A, FloatComplexMatrix B )
    {
      // The conjugate transpose of A (k-by-m) times B (k-by-p) needs equal row counts. The result
      // is m-by-p.
      if ( A.Rows != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      // The output has A.Cols rows and B.Cols columns.
      FloatComplexMatrix C = new FloatComplexMatrix( A.Cols, B.Cols );
      // The dimensions passed are (m = A.Cols, p = B.Cols, k = B.Rows), in the order the
      // conjugate-transpose product takes them.
      DotNetBlas.ConjTransposeProduct( A.Cols, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
      return C;
    }

    /// <summary>
    /// Returns the product of the conjugate transpose of FloatComplexMatrix
    /// <c>A</c> and <c>B</c> in <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> Matrix of size k-by-p.</param>
    /// <param name="C"><c>C</c> result Matrix of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if <c>A.Rows != B.Rows</c> or
    /// <c>C.Rows != A.Cols || C.Cols != B.Cols</c>.
    /// </exception>
    public static void ConjTransposeProduct( FloatComplexMatrix A, FloatComplexMatrix B, FloatComplexMatrix C )
    {
      if ( A.Rows != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      // C must be A.Cols by B.Cols.
      if ( C.Rows != A.Cols || C.Cols != B.Cols )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", C.Rows, C.Cols, A.Cols, B.Cols );

      // C is zeroed before the product call.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
          C[i, j] = 0;
      }

      DotNetBlas.ConjTransposeProduct( A.Cols, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
    }

    /// <summary>
    /// Returns the elementwise power pow( A_ij, x ).
    /// </summary>
    public static FloatComplexMatrix Pow( FloatComplexMatrix A, FloatComplex x )
    {
      // Each element is raised to the complex power x through exp(x ln a) on the principal branch.
      return A.Apply( FloatComplexPowFunction, x );
    }

    /// <summary>
    /// Returns the elementwise power pow( A_ij, x ).
    /// </summary>
    public static FloatComplexMatrix Pow( FloatComplexMatrix A, int x )
    {
      // An integer power uses repeated multiplication for each element.
      return A.Apply( FloatComplexPow2Function, x );
    }

    /// <summary>
    /// Returns the mean of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find mean of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the mean of each column.</returns>
    /// <exception cref="InvalidArgumentException">
    /// Thrown if A has zero rows.
    /// </exception>
    public static FloatComplexVector Mean( FloatComplexMatrix A )
    {
      // Zero rows would mean dividing by a zero count, so that case is rejected first.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatComplexMeanFunction );
    }

    /// <summary>
    /// This returns the <c>Product</c> of a <c>FloatComplexMatrix</c> and <c>FloatComplexVector</c>.
    /// </summary>
    /// <param name="A"><c>FloatComplexMatrix</c> <c>A</c>.</param>
    /// <param name="x"><c>FloatComplexVector</c> <c>x</c>.</param>
    /// <returns>The <c>Product</c> of <c>A</c> and <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// If <c>A.Cols != x.Length</c>.
    /// </exception>
    public static FloatComplexVector Product( FloatComplexMatrix A, FloatComplexVector x )
    {
      // The column count must match the vector length.
      if ( A.Cols != x.Length )
        throw new MismatchedSizeException( "Matrix/Vector multiply", A.Cols, x.Length );

      FloatComplexVector y = new FloatComplexVector( A.Rows );
      DotNetBlas.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, A.ColStride, x.DataBlock, x.Stride, y.DataBlock, y.Stride );
      return y;
    }

    /// <summary>
    /// Returns the sum of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the sum of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the sum of each column.</returns>
    public static FloatComplexVector Sum( FloatComplexMatrix A )
    {
      return A.ApplyColumns( FloatComplexSumFunction );
    }

    /// <summary>
    /// This returns the <c>Product</c> of the transpose of a
    /// <c>FloatComplexMatrix</c> and <c>FloatComplexVector</c>.
    /// </summary>
    /// <param name="A"><c>FloatComplexMatrix</c> <c>A</c>.</param>
    /// <param name="x"><c>FloatComplexVector</c> <c>x</c>.</param>
    /// <returns>The <c>Product</c> of the transpose of
    /// <c>FloatComplexMatrix</c> <c>A</c> and <c>FloatComplexVector</c> <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// If <c>A.Rows != x.Length</c>.
    /// </exception>
    public static FloatComplexVector TransposeProduct( FloatComplexMatrix A, FloatComplexVector x )
    {
      return Product( Transpose( A ), x );
    }

    /// <summary>
    /// This returns the conjugate transpose <c>Product</c> of a
    /// <c>FloatComplexMatrix</c> and <c>FloatComplexVector</c>.
    /// </summary>
    /// <param name="A"><c>FloatComplexMatrix</c> <c>A</c>.</param>
    /// <param name="x"><c>FloatComplexVector</c> <c>x</c>.</param>
    /// <returns>The <c>Product</c> of the conjugate transpose of
    /// <c>FloatComplexMatrix</c> <c>A</c> and <c>FloatComplexVector</c>
    /// <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// If <c>A.Rows != x.Length</c>.
    /// </exception>
    public static FloatComplexVector ConjTransposeProduct( FloatComplexMatrix A, FloatComplexVector x )
    {
      // x pairs with A's rows, since the product uses the conjugate transpose. The result has
      // A.Cols elements.
      if ( A.Rows != x.Length )
        throw new MismatchedSizeException( "Conjugate Transpose Matrix/Vector multiply", A.Cols, x.Length );

      // Output length is A.Cols.
      FloatComplexVector y = new FloatComplexVector( A.Cols );
      DotNetBlas.ConjTransposeProduct( A.Rows, A.Cols, A.DataBlock, A.RowStride, A.ColStride, x.DataBlock, x.Stride, y.DataBlock, y.Stride );
      return y;
    }

    /// <summary>
    /// Solves <c>A*x = b</c> for <c>x</c>.
    /// </summary>
    /// <returns>
    /// The solution <c>x</c> of <c>A*x = b</c>, by
    /// <code>x = A.Inverse()*b</code>
    /// </returns>
    /// <param name="A">The given <c>A</c> of size m-by-n.</param>
    /// <param name="b">The given <c>b</c> of length n.</param>
    /// <exception cref="SingularMatrixException">
    /// Thrown if <c>A</c> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows of <c>A</c> doesn't equal the
    /// length of vector <c>b</c>.
    /// </exception>
    public static FloatComplexVector Solve( FloatComplexMatrix A, FloatComplexVector b )
    {
      // The factorization is built fresh for each call.
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Solve( b );
    }

    /// <summary>
    /// This method returns the solution of FloatComplexMatrix <c>A</c> *
    /// FloatComplexMatrix <c>X</c> = FloatComplexmatrix <c>B</c> for
    /// FloatComplexMatrix <c>X</c>.
    /// </summary>
    /// <returns>
    /// The solution matrix <c>X</c> of <c>A*X = B</c>, by
    /// <code>X = A.Inverse()*B</code>.
    /// </returns>
    /// <param name="A">The given FloatComplexMatrix <c>A</c> of size m-by-n.</param>
    /// <param name="B">FloatComplexMatrix <c>B</c> of size m-by-p.</param>
    /// <exception cref="SingularMatrixException">
    /// Thrown if <c>A</c> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number the rows of FloatComplexMatrix <c>A</c>
    /// doesn't equal the number of rows of FloatComplexMatrix <c>B</c>.
    /// </exception>
    public static FloatComplexMatrix Solve( FloatComplexMatrix A, FloatComplexMatrix B )
    {
      // One factorization covers all columns of B.
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Solve( B );
    }

    /// <summary>
    /// This function returns the inverse of the given FloatComplexMatrix
    /// <c>A</c>.
    /// </summary>
    /// <param name="A">The given <c>FloatComplexMatrix A</c> of size m-by-n to be inverted.</param>
    /// <returns>The given FloatComplexMatrix <c>A</c> inverted.</returns>
    /// <exception cref="MatrixNotSquareException">
    /// If the given FloatComplexMatrix <c>A</c> not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// If the given FloatComplexMatrix <c>A</c> is singular.
    /// </exception>
    public static FloatComplexMatrix Inverse( FloatComplexMatrix A )
    {
      // The inverse is computed via the LU factorization.
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Inverse();
    }

    /// <summary>
    /// Returns the determinant of FloatComplexMatrix <c> A</c>.
    /// </summary>
    /// <param name="A">Any FloatComplexMatrix <c>A</c>.</param>
    /// <returns>The determinant of Matrix <c>A</c> as a FloatComplex.</returns>
    public static FloatComplex Determinant( FloatComplexMatrix A )
    {
      // The determinant is computed from the LU factorization.
      FloatComplexLUFact lu = new FloatComplexLUFact( A, false );
      return lu.Determinant();
    }

    /// <summary>
    /// This returns the sum of the squares over each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the sum over each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the sum over each column.</returns>
    public static FloatComplexVector SumOfSquares( FloatComplexMatrix A )
    {
      return A.ApplyColumns( FloatComplexSumOfSquaresFunction );
    }

    /// <summary>
    /// Returns the variance for each column of matrix elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the variance of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the variance of each column.</returns>
    public static FloatComplexVector Variance( FloatComplexMatrix A )
    {
      // Zero rows are rejected before the per-column variance.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( FloatComplexVarianceFunction );
    }

    /// <summary>
    /// This returns the condition number of FloatComplexMatrix <c>A</c>.
    /// </summary>
    /// <param name="A"><c>FloatComplexMatrix</c> <c>A</c> of size m-by-n.</param>
    /// <param name="norm">
    /// kind of norm used:
    /// 1 - 1 norm;
    /// Infinity - Infinity norm.
    /// </param>
    /// <returns>Condition number of <c>A</c> using specified norm.</returns>
    public static float ConditionNumber( FloatComplexMatrix A, NormType norm )
    {
      // The factorization is built with true for the condition number. The exact value is
      // requested with false.
      FloatComplexLUFact lu = new FloatComplexLUFact( A, true );
      return lu.ConditionNumber( norm, false );
    }

    /// <summary>
    /// Return the approximate condition number of <c>A</c>.
    /// </summary>
    /// <param name="A"><c>FloatComplexMatrix</c> <c>A</c> of size m-by-n.</param>
    /// <param name="norm">
    /// kind of norm used:
    /// 1 - 1 norm;
    /// Infinity - Infinity norm.
    /// </param>
    /// <returns>Approximate condition number of <c>A</c> using either the 1 norm or the Infinity norm.</returns>
    public static float EstimateConditionNumber( FloatComplexMatrix A, NormType norm )
    {
      // Estimated condition number, requested with true.
      FloatComplexLUFact lu = new FloatComplexLUFact( A, true );
      return lu.ConditionNumber( norm, true );
    }

    /// <summary>
    /// Returns exp( A ) calculated via a rational Pade approximation.
    /// </summary>
    /// <remarks><para>
    /// This algorithm is adapted from "Expm.m" in MatLab version 4.0, which was adapted
    /// from "Fortran program for the computation of the exponential of a matrix"
    /// ACM Trans. Math. Softw. 7(1):47-53.
    /// </para>
    /// <para>
    /// This method uses a rational Pade approximation:
    /// <code>
    ///         k!*(2*k-n)!
    /// p(n) = ----------------.
    ///        (2k)!(k - n)!
    /// </code>
    ///	by applying the following identity:
    /// <center>
    /// D(-A)^-1N(A).
    /// </center>
    /// </para>
    /// </remarks>
    /// <param name="A"><c>A</c> FloatComplexMatrix whose exponential is to be calculated.</param>
    /// <param name="delta">Tolerance used by the approximation.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown FloatComplexMatrix <c>A</c> is not square.
    /// </exception>
    public static FloatComplexMatrix Expm( FloatComplexMatrix A, float delta )
    {
      // Only square matrices are accepted.
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "Expm(A)", A.Rows, A.Cols );

      // we use an appropriate exact Pade approximation. The idea is to use
      // exp( A ) = ( exp( A/k ) )^k for some positive integer k. In particular
      // d = 2^(floor( log( InfinityNorm( A ) )/log 2.0))
      // and approximate exp( A/d ).

      double infNorm = A.InfinityNorm();
      // k = floor(log2 of the infinity norm), clamped at 0 below. For a norm of 3, k = 1.
      int e = (int)Math.Floor( Math.Log( infNorm )/Math.Log( 2.0 ) );
      int k = (e > 0) ? e : 0;
      // Dividing by the real complex number 2^k leaves the element arguments unchanged.
      FloatComplexMatrix A1 = A/new FloatComplex( Math.Pow( 2.0, k ), 0.0 );

      // now we find a q such that the remainder term in the Pade
      // approximation has norm less than delta.
      double remainderBound = delta;
      // q is the first degree with Eps(q) below delta. Here delta is a float widened to double for
      // the comparison.
      int q = 0;
      while ( remainderBound >= delta )
        remainderBound = Eps( ++q );

      // Both polynomials start from the complex identity.
      FloatComplexMatrix Denominator = new FloatComplexMatrix( A.Rows, A.Cols );
      Denominator.Diagonal().Set( Slice.All, new FloatComplex( 1f ) );
      FloatComplexMatrix Numerator = (FloatComplexMatrix)Denominator.Clone();
      FloatComplexMatrix X = (FloatComplexMatrix)Denominator.Clone();

      // The float coefficient c_j is updated by a ratio each step.
      float c = 1.0f;
      int sign = -1;

      for ( int j = 1; j <= q; ++j )
      {
        // The integer factors are multiplied into the float c before the integer division, so the
        // fraction is kept.
        c = c*(q - j + 1)/( ( 2*q - j + 1 )*j );
        X = Product( A1, X );
        // Numerator gets the coefficient as a complex number with zero imaginary part.
        Numerator += new FloatComplex( c )*X;
        // sign*c is a float product. The alternating sign builds D(A1) = N(-A1).
        Denominator += new FloatComplex( sign*c )*X;
        sign = -sign;
      }

      // Solving gives R1 = D^-1 N, approximately exp(A1).
      FloatComplexMatrix R1 = Solve( Denominator, Numerator );

      // need to square k times
      for ( int j = 1; j <= k; ++j )
      {
        // Each squaring doubles the exponent, undoing the scaling by 2^k.
        R1 = Product( R1, R1 );
      }

      return R1;
    }

    /// <summary>
    /// Returns <code>exp( A )</code> calculated via a rational Pade approximation.
    /// </summary>
    /// <remarks><para>
    /// This algorithm is adapted from "Expm.m" in MatLab version 4.0, which was adapted
    /// from "Fortran program for the computation of the exponential of a matrix"
    /// ACM Trans. Math. Softw. 7(1):47-53.
    /// </para>
    /// <para>
    /// This method uses a rational Pade approximation:
    /// <code>
    ///         k!*(2*k-n)!
    /// p(n) = ----------------.
    ///        (2k)!(k - n)!
    /// </code>
    /// by applying the following identity:
    /// <center>
    ///             D(-A)^-1N(A).
    /// </center></para>
    /// </remarks>
    /// <param name="A"><c>A</c> Matrix whose exponential is to be calculated.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown FloatComplexMatrix <c>A</c> is not square.
    /// </exception>
    public static FloatComplexMatrix Expm( FloatComplexMatrix A )
    {
      // The float complex default tolerance is 1e-8.
      return Expm( A, 1e-8f );
    }
    #endregion

    #endregion

    #region DoubleComplexMatrix Functions

    #region Standard Functions

    /// <summary>
    /// This returns the absolute value as a DoubleMatrix of the given
    /// DoubleComplexMatrix <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> to take the absolute value of.</param>
    /// <returns>The absolute value of <c>A</c>.</returns>
    public static DoubleMatrix Abs( DoubleComplexMatrix A )
    {
      // Magnitudes of the elements as a real double matrix.
      return A.Apply( DoubleComplexAbsFunction );
    }

    /// <summary>
    /// This returns the Arg of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Arg of.</param>
    /// <returns>The Arg of <c>A</c>.</returns>
    public static DoubleMatrix Arg( DoubleComplexMatrix A )
    {
      // The principal argument of each element.
      return A.Apply( DoubleComplexArgFunction );
    }

    /// <summary>
    /// This returns the conjugate of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the conjugate of.</param>
    /// <returns>The conjugate of <c>A</c>.</returns>
    public static DoubleComplexMatrix Conj( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexConjFunction );
    }

    /// <summary>
    /// This returns the cosine of the given DoubleComplexmatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Cos of.</param>
    /// <returns>The Cos of <c>A</c>.</returns>
    public static DoubleComplexMatrix Cos( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexCosFunction );
    }

    /// <summary>
    /// This returns the hyperbolic cosine of the given DoubleComplexmatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Cosh of.</param>
    /// <returns>The Cosh of <c>A</c>.</returns>
    public static DoubleComplexMatrix Cosh( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexCoshFunction );
    }

    /// <summary>
    /// Returns a DoubleComplexMatrix of differences between successive
    /// elements of each column of <c>A</c>.
    /// </summary>
    /// <param name="A">The given <c>A</c>.</param>
    /// <returns>A <c>A.Rows</c> x <c>Col</c> length DoubleComplexMatrix of deltas.</returns>
    /// <remarks>If DoubleComplexMatrix <c>A</c> has only one column,
    /// the returned DoubleComplexMatrix is a single column DoubleComplexMatrix
    /// with <c>A.Rows</c> element set to zero. If DoubleComplexMatrix <c>A</c>
    /// has more than one column, every column except the last column is
    /// calculated the same way as a single column matrix. No deltas are
    /// calculated between columns of the matrix.
    /// <para>
    /// Formally,
    /// <br/>
    /// (1) if <c>A</c> has one column, then <c>Delta(A)[i] = A[i] - A[i-1]</c>
    /// for 0 &lt; <c>i</c> &lt;= <c>M</c>, starting with element one.
    /// <br/>
    /// (2) if <c>A</c> has more than one column, then
    /// <c>Delta(A)[:,i] = A[:,i+1]</c> - <c>A[:,i]</c> for
    /// 0 &lt;= <c>i</c> &lt;= <c>columns</c>, starting with column zero.
    /// </para>
    /// </remarks>
    public static DoubleComplexMatrix Delta( DoubleComplexMatrix A )
    {
      // Each column of the clone is replaced by its own successive differences.
      DoubleComplexMatrix ret = (DoubleComplexMatrix)A.Clone();
      for ( int i = 0; i < ret.Cols; ++i )
        ret.Col( i )[Slice.All] = NMathFunctions.Delta( ret.Col( i ) );

      return ret;
    }

    /// <summary>
    /// This returns the exponential of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Exp of.</param>
    /// <returns>The Exp of <c>A</c>.</returns>
    public static DoubleComplexMatrix Exp( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexExpFunction );
    }

    /// <summary>
    /// This returns the imaginary part of the DoubleComplexMatrix as a Matrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take the Imag of.</param>
    /// <returns>The Imag of <c>A</c>.</returns>
    public static DoubleMatrix Imag( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexImagFunction );
    }

    /// <summary>
    /// This returns the Log of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Log of.</param>
    /// <returns>The Log of <c>A</c>.</returns>
    public static DoubleComplexMatrix Log( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexLogFunction );
    }

    /// <summary>
    /// This returns the real part as a matrix of the DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take real part of.</param>
    /// <returns>The real part of <c>A</c>.</returns>
    public static DoubleMatrix Real( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexRealFunction );
    }

    /// <summary>
    /// This returns the sine of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Sin of.</param>
    /// <returns>The Sin of <c>A</c>.</returns>
    public static DoubleComplexMatrix Sin( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexSinFunction );
    }

    /// <summary>
    /// This returns the hyperbolic sine of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Sinh of.</param>
    /// <returns>The Sinh of <c>A</c>.</returns>
    public static DoubleComplexMatrix Sinh( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexSinhFunction );
    }

    /// <summary>
    /// This returns the tangent of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Tan of.</param>
    /// <returns>The Tan of <c>A</c>.</returns>
    public static DoubleComplexMatrix Tan( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexTanFunction );
    }

    /// <summary>
    /// This returns the hyperbolic tangent of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Tanh of.</param>
    /// <returns>The Tanh of <c>A</c>.</returns>
    public static DoubleComplexMatrix Tanh( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexTanhFunction );
    }

    /// <summary>
    /// This returns the square root of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to take Sqrt of.</param>
    /// <returns>The square root of <c>A</c>.</returns>
    public static DoubleComplexMatrix Sqrt( DoubleComplexMatrix A )
    {
      return A.Apply( DoubleComplexSqrtFunction );
    }

    #endregion

    #region Other Functions

    /// <summary>
    /// This returns the transpose of the given DoubleComplexMatrix.
    /// </summary>
    /// <param name="A"><c>A</c> to be transposed.</param>
    /// <returns>The transpose of <c>A</c>.</returns>
    public static DoubleComplexMatrix Transpose( DoubleComplexMatrix A )
    {
      return A.Transpose();
    }

    /// <summary>
    /// This returns the conjugate transpose of the given DoubleComplexMatrix.
    /// <see cref="http://en.wikipedia.org/wiki/Conjugate_transpose"/>
    /// </summary>
    /// <param name="A"><c>A</c> to be transposed.</param>
    /// <returns>The conjugate transpose of <c>A</c>.</returns>
    public static DoubleComplexMatrix ConjTranspose( DoubleComplexMatrix A )
    {
      // Conjugate transpose, not a plain transpose.
      return A.ConjTranspose();
    }

    /// <summary>
    /// Returns the product of <c>A</c> and <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> DoubleComplexMatrix of size m-by-n.</param>
    /// <param name="B"><c>B</c> DoubleComplexMatrix of size n-by-p</param>
    /// <returns>Product of two matrices <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static DoubleComplexMatrix Product( DoubleComplexMatrix A, DoubleComplexMatrix B )
    {
      // Inner dimensions must match.
      if ( A.Cols != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      DoubleComplexMatrix C = new DoubleComplexMatrix( A.Rows, B.Cols );
      DotNetBlas.Product( A.Rows, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
      return C;
    }

    /// <summary>
    /// This method stores the product of <c>A</c> and <c>B</c>
    /// in <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> DoubleComplexMatrix of size m-by-n.</param>
    /// <param name="B"><c>B</c> DoubleComplexMatrix of size n-by-p.</param>
    /// <param name="C"><c>C</c> result DoubleComplexmatrix of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of columns in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static void Product( DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C )
    {
      // A, B and C must have compatible shapes.
      if ( A.Cols != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      if ( C.Rows != A.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, C.Rows, C.Cols );

      if ( C.Cols != B.Cols )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", B.Rows, B.Cols, C.Rows, C.Cols );

      // C is zeroed before the product is written.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
          C[i, j] = 0;
      }

      DotNetBlas.Product( A.Rows, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
    }

    /// <summary>
    /// This method returns the product of the transpose of <c>A</c> and
    /// <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> Matrix of size k-by-p.</param>
    /// <returns>Product of the transpose of <c>A</c> and <c>B</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static DoubleComplexMatrix TransposeProduct( DoubleComplexMatrix A, DoubleComplexMatrix B )
    {
      // Plain transpose without conjugation.
      return Product( A.Transpose(), B );
    }

    /// <summary>
    /// Returns the product of the transpose of <c>A</c> and <c>B</c> in <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> Matrix of size k-by-p.</param>
    /// <param name="C"><c>C</c> result Matrix of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static void TransposeProduct( DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C )
    {
      Product( A.Transpose(), B, C );
    }

    /// <summary>
    /// Returns the product of the conjugate transpose of DoubleComplexMatrix
    /// <c>A</c> and <c>B</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> Matrix of size k-by-p.</param>
    /// <returns>Product of the conjugate transpose of DoubleComplexMatrix
    /// <c>A</c> and <c>B</c> in a DoubleComplexMatrix.</returns>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c>.
    /// </exception>
    public static DoubleComplexMatrix ConjTransposeProduct( DoubleComplexMatrix A, DoubleComplexMatrix B )
    {
      // Equal row counts are required for the conjugate-transpose product.
      if ( A.Rows != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      // The output is A.Cols by B.Cols.
      DoubleComplexMatrix C = new DoubleComplexMatrix( A.Cols, B.Cols );
      DotNetBlas.ConjTransposeProduct( A.Cols, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
      return C;
    }

    /// <summary>
    /// Returns the product of the conjugate transpose of DoubleComplexMatrix
    /// <c>A</c> and <c>B</c> in <c>C</c>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size k-by-m.</param>
    /// <param name="B"><c>B</c> Matrix of size k-by-p.</param>
    /// <param name="C"><c>C</c> result Matrix of size m-by-p.</param>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows in matrix <c>A</c> doesn't equal the
    /// number of rows in matrix <c>B</c> or the number of columns in matrix
    /// <c>A</c> doesn't equal the number of rows in matrix <c>C</c> or the
    /// number of columns in matrix <c>B</c> doesn't equal the number of columns
    /// in matrix <c>C</c>.
    /// </exception>
    public static void ConjTransposeProduct( DoubleComplexMatrix A, DoubleComplexMatrix B, DoubleComplexMatrix C )
    {
      if ( A.Rows != B.Rows )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", A.Rows, A.Cols, B.Rows, B.Cols );

      // The output's shape must be A.Cols by B.Cols.
      if ( C.Rows != A.Cols || C.Cols != B.Cols )
        throw new MismatchedSizeException( "Matrix/Matrix multiply", C.Rows, C.Cols, A.Cols, B.Cols );

      // C is cleared before the product is written.
      for ( int i = 0; i < C.Rows; ++i )
      {
        for ( int j = 0; j < C.Cols; ++j )
          C[i, j] = 0;
      }

      DotNetBlas.ConjTransposeProduct( A.Cols, B.Cols, B.Rows,
                               A.DataBlock, A.RowStride, A.ColStride,
                               B.DataBlock, B.RowStride, B.ColStride,
                               C.DataBlock, C.RowStride, C.ColStride );
    }

    /// <summary>
    /// Returns the mean of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find mean of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the mean of each column.</returns>
    /// <exception cref="InvalidArgumentException">
    /// Thrown if A has zero rows.
    /// </exception>
    public static DoubleComplexVector Mean( DoubleComplexMatrix A )
    {
      // Zero rows are rejected so the mean never divides by zero.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleComplexMeanFunction );
    }

    /// <summary>
    /// This returns the <c>Product</c> of a DoubleComplexMatrix and
    /// <c>DoubleComplexVector</c>.
    /// </summary>
    /// <param name="A"><c>DoubleComplexMatrix</c> <c>A</c>.</param>
    /// <param name="x"><c>DoubleComplexVector</c> <c>x</c>.</param>
    /// <returns>The <c>Product</c> of <c>A</c> and <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// If <c>A.Cols != x.Length</c>.
    /// </exception>
    public static DoubleComplexVector Product( DoubleComplexMatrix A, DoubleComplexVector x )
    {
      // The column count must match the vector length.
      if ( A.Cols != x.Length )
        throw new MismatchedSizeException( "Matrix/Vector multiply", A.Cols, x.Length );

      DoubleComplexVector y = new DoubleComplexVector( A.Rows );
      DotNetBlas.Product( A.Rows, A.Cols, A.DataBlock, A.RowStride, A.ColStride, x.DataBlock, x.Stride, y.DataBlock, y.Stride );
      return y;
    }

    /// <summary>
    /// Returns the sum of each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the sum of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the sum of each column.</returns>
    public static DoubleComplexVector Sum( DoubleComplexMatrix A )
    {
      return A.ApplyColumns( DoubleComplexSumFunction );
    }

    /// <summary>
    /// This returns the <c>Product</c> of the transpose of a
    /// <c>DoubleComplexMatrix</c> and <c>DoubleComplexVector</c>.
    /// </summary>
    /// <param name="A"><c>DoubleComplexMatrix</c> <c>A</c>.</param>
    /// <param name="x"><c>DoubleComplexVector</c> <c>x</c>.</param>
    /// <returns>The <c>Product</c> of the transpose of
    /// <c>DoubleComplexMatrix</c> <c>A</c> and <c>DoubleComplexVector</c> <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// If <c>A.Rows != x.Length</c>.
    /// </exception>
    public static DoubleComplexVector TransposeProduct( DoubleComplexMatrix A, DoubleComplexVector x )
    {
      return Product( Transpose( A ), x );
    }

    /// <summary>
    /// This returns the conjugate transpose <c>Product</c> of a
    /// <c>DoubleComplexMatrix</c> and <c>DoubleComplexVector</c>.
    /// </summary>
    /// <param name="A"><c>DoubleComplexMatrix</c> <c>A</c>.</param>
    /// <param name="x"><c>DoubleComplexVector</c> <c>x</c>.</param>
    /// <returns>The <c>Product</c> of the conjugate transpose of
    /// <c>DoubleComplexMatrix</c> <c>A</c> and <c>DoubleComplexVector</c>
    /// <c>x</c>.</returns>
    /// <exception cref="MismatchedSizeException">
    /// If <c>A.Rows != x.Length</c>.
    /// </exception>
    public static DoubleComplexVector ConjTransposeProduct( DoubleComplexMatrix A, DoubleComplexVector x )
    {
      // The vector's length must equal A.Rows, because the product uses the conjugate transpose of
      // A.
      if ( A.Rows != x.Length )
        throw new MismatchedSizeException( "Conjugate Transpose Matrix/Vector multiply", A.Cols, x.Length );

      // The result has A.Cols entries.
      DoubleComplexVector y = new DoubleComplexVector( A.Cols );
      DotNetBlas.ConjTransposeProduct( A.Rows, A.Cols, A.DataBlock, A.RowStride, A.ColStride, x.DataBlock, x.Stride, y.DataBlock, y.Stride );
      return y;
    }

    /// <summary>
    /// Returns the elementwise power pow( A_ij, x ).
    /// </summary>
    /// <param name="A"><c>A</c> DoubleComplexMatrix.</param>
    /// <param name="x"><c>x</c> DoubleComplex number.</param>
    /// <returns>pow( A_ij, x ) as element ij of a new DoubleComplexMatrix.</returns>
    public static DoubleComplexMatrix Pow( DoubleComplexMatrix A, DoubleComplex x )
    {
      // Principal-branch complex power for each element.
      return A.Apply( DoubleComplexPowFunction, x );
    }

    /// <summary>
    /// Returns the elementwise power pow( A_ij, x ).
    /// </summary>
    /// <param name="A"><c>A</c> DoubleComplexMatrix.</param>
    /// <param name="x"><c>x</c> integer exponent.</param>
    /// <returns>pow( A_ij, x ) as element ij of a new DoubleComplexMatrix.</returns>
    public static DoubleComplexMatrix Pow( DoubleComplexMatrix A, int x )
    {
      // Integer power by repeated multiplication for each element.
      return A.Apply( DoubleComplexPow2Function, x );
    }

    /// <summary>
    /// Solve <c>A*x = b</c> for <c>x</c> by
    /// <code>Product( A.Inverse(), b )</code>.
    /// </summary>
    /// <param name="A"><c>A</c> Matrix of size m-by-n.</param>
    /// <param name="b"><c>b</c> Vector of length n.</param>
    /// <returns>The solution of vector <c>x</c> of length m.</returns>
    /// <exception cref="SingularMatrixException">
    /// Thrown if matrix <c>A</c> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number of rows of matrix <c>A</c> doesn't equal the
    /// length of vector <c>b</c>.
    /// </exception>
    public static DoubleComplexVector Solve( DoubleComplexMatrix A, DoubleComplexVector b )
    {
      // The LU factorization is built fresh for each call.
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Solve( b );
    }

    /// <summary>
    /// This method returns the solution of DoubleComplexMatrix <c>A</c> *
    /// DoubleComplexMatrix <c>X</c> = DoubleComplexmatrix <c>B</c> for
    /// DoubleComplexMatrix <c>X</c>.
    /// </summary>
    /// <param name="A">The given DoubleComplexMatrix <c>A</c> of size m-by-n.</param>
    /// <param name="B">DoubleComplexMatrix <c>B</c> of size m-by-p.</param>
    /// <returns>
    /// The solution matrix <c>X</c> of <c>A*X = B</c>, by
    /// <code>X = A.Inverse()*B</code>.
    /// </returns>
    /// <exception cref="SingularMatrixException">
    /// Thrown if DoubleComplexMatrix <c>A</c> is singular.
    /// </exception>
    /// <exception cref="MismatchedSizeException">
    /// Thrown if the number the rows of DoubleComplexMatrix <c>A</c> doesn't equal the number of rows of DoubleComplexMatrix <c>B</c>.</exception>
    public static DoubleComplexMatrix Solve( DoubleComplexMatrix A, DoubleComplexMatrix B )
    {
      // One factorization serves every column of B.
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Solve( B );
    }

    /// <summary>
    /// This function returns the inverse of the given DoubleComplexMatrix
    /// <c>A</c>.
    /// </summary>
    /// <param name="A"><c>A</c> The given DoubleComplexMatrix <c>A</c> of size m-by-n to be inverted.</param>
    /// <returns>The given DoubleComplexMatrix <c>A</c> inverted.</returns>
    /// <exception cref="MatrixNotSquareException">
    /// If the given DoubleComplexMatrix <c>A</c> is not square.
    /// </exception>
    /// <exception cref="SingularMatrixException">
    /// If the given DoubleComplexMatrix <c>A</c> is singular.
    /// </exception>
    public static DoubleComplexMatrix Inverse( DoubleComplexMatrix A )
    {
      // The inverse is computed via LU.
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Inverse();
    }

    /// <summary>
    /// Returns the determinant of DoubleComplexMatrix <c>A</c>.
    /// </summary>
    /// <param name="A">Any DoubleComplexMatrix <c>A</c>.</param>
    /// <returns>The determinant of Matrix <c>A</c> as a DoubleComplex.</returns>
    public static DoubleComplex Determinant( DoubleComplexMatrix A )
    {
      // The determinant is computed via LU.
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, false );
      return lu.Determinant();
    }

    /// <summary>
    /// This returns the sum of the squares over each column.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the sum over each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the sum over each column.</returns>
    public static DoubleComplexVector SumOfSquares( DoubleComplexMatrix A )
    {
      return A.ApplyColumns( DoubleComplexSumOfSquaresFunction );
    }

    /// <summary>
    /// Returns the variance for each column of matrix elements.
    /// </summary>
    /// <param name="A"><c>A</c> in which to find the variance of each column.</param>
    /// <returns>A <c>A.Cols</c> length vector containing the variance of each column.</returns>
    public static DoubleComplexVector Variance( DoubleComplexMatrix A )
    {
      // Zero rows are rejected before the per-column variance.
      if ( A.Rows <= 0 )
        throw new InvalidArgumentException( "Matrix must have positive number of rows." );

      return A.ApplyColumns( DoubleComplexVarianceFunction );
    }

    /// <summary>
    /// This returns the condition number of DoubleComplexMatrix <c>A</c>.
    /// </summary>
    /// <param name="A"><c>DoubleComplexMatrix</c> <c>A</c> of size m-by-n.</param>
    /// <param name="norm">
    /// kind of norm used:
    /// 1 - 1 norm;
    /// Infinity - Infinity norm.
    /// </param>
    /// <returns>Condition number of <c>A</c> using specified norm.</returns>
    public static double ConditionNumber( DoubleComplexMatrix A, NormType norm )
    {
      // The factorization is built with true for condition-number work. The exact value is
      // requested with false.
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, true );
      return lu.ConditionNumber( norm, false );
    }

    /// <summary>
    /// Return the approximate condition number of <c>A</c>.
    /// </summary>
    /// <param name="A"><c>DoubleComplexMatrix</c> <c>A</c> of size m-by-n.</param>
    /// <param name="norm">
    /// kind of norm used:
    /// 1 - 1 norm;
    /// Infinity - Infinity norm.
    /// </param>
    /// <returns>Approximate condition number of <c>A</c> using either the 1 norm or the Infinity norm.</returns>
    public static double EstimateConditionNumber( DoubleComplexMatrix A, NormType norm )
    {
      // Estimate mode (true) on the same kind of factorization.
      DoubleComplexLUFact lu = new DoubleComplexLUFact( A, true );
      return lu.ConditionNumber( norm, true );
    }

    /// <summary>
    /// Expm returns exp( A ) calculated via a rational Pade approximation.
    /// This algorithm is adapted from "Expm.m" in MatLab version 4.0, which was adapted
    /// from "Fortran program for the computation of the exponential of a matrix"
    /// ACM Trans. Math. Softw. 7(1):47-53.
    /// </summary>
    /// <remarks><para>
    /// This method uses a rational Pade approximation:
    /// <code>
    ///         k!*(2*k-n)!
    /// p(n) = ----------------.
    ///        (2k)!(k - n)!
    /// </code>
    /// by applying the following identity:
    /// <center>D(-A)^-1N(A).</center>
    /// </para>
    /// </remarks>
    /// <param name="A"><c>A</c> DoubleComplexMatrix whose exponential is to be calculated.</param>
    /// <param name="delta">Tolerance used by the approximation.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown if DoubleComplexMatrix <c>A</c> is not square.
    /// </exception>
    public static DoubleComplexMatrix Expm( DoubleComplexMatrix A, double delta )
    {
      // Only square matrices are accepted.
      if ( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "Expm(A)", A.Rows, A.Cols );

      // we use an appropriate exact Pade approximation. The idea is to use
      // exp( A ) = ( exp( A/k ) )^k for some positive integer k. In particular,
      // d = 2^(floor( log( InfinityNorm( A ) )/log 2.0))
      // and approximate exp( A/d ).

      double infNorm = A.InfinityNorm();
      // k = floor(log2 of the norm), never below 0. For a norm of 16, k = 4 and A1 = A/16.
      int e = (int)Math.Floor( Math.Log( infNorm )/Math.Log( 2.0 ) );
      int k = (e > 0) ? e : 0;
      // The divisor is a real power of two cast to complex, so every element keeps its argument.
      DoubleComplexMatrix A1 = A/(DoubleComplex)Math.Pow( 2.0, k );

      // now we find a q such that the remainder term in the Pade
      // approximation has norm less than delta.
      double remainderBound = delta;
      // q is the smallest degree whose Eps bound is below delta.
      int q = 0;
      while ( remainderBound >= delta )
        remainderBound = Eps( ++q );

      // A real zero matrix cast to complex provides the zero start. The diagonal set below turns
      // it into the identity.
      DoubleComplexMatrix Denominator = (DoubleComplexMatrix) new DoubleMatrix( A.Rows, A.Cols );
      Denominator.Diagonal().Set( Slice.All, (DoubleComplex) 1.0 );
      DoubleComplexMatrix Numerator = (DoubleComplexMatrix)Denominator.Clone();
      DoubleComplexMatrix X = (DoubleComplexMatrix)Denominator.Clone();

      // The double coefficient c_j starts at c_0 = 1.
      double c = 1.0;
      double sign = -1.0;

      for ( int j = 1; j <= q; ++j )
      {
        // For q = 2 the coefficients are 0.5 and then 1/12, the same as in the real versions.
        c = c*(q - j + 1)/( ( 2*q - j + 1 )*j );
        // X is raised to A1^j.
        X = Product( A1, X );
        Numerator += (DoubleComplex)c*X;
        // The alternating sign on Denominator yields D(A1). Numerator stays N(A1).
        Denominator += (DoubleComplex)( sign*c )*X;
        sign = -sign;
      }

      // Solving gives R1 = D^-1 N.
      DoubleComplexMatrix R1 = Solve( Denominator, Numerator );

      // need to square k times
      for ( int j = 1; j <= k; ++j )
      {
        // k squarings undo the scaling by 2^k.
        R1 = Product( R1, R1 );
      }

      return R1;
    }

    /// <summary>
    /// Expm returns exp( A ) calculated via a rational Pade approximation.
    /// This algorithm is adapted from "Expm.m" in MatLab version 4.0, which was adapted
    /// from "Fortran program for the computation of the exponential of a matrix"
    /// ACM Trans. Math. Softw. 7(1):47-53.
    /// </summary>
    /// <remarks><para>
    /// This method uses a rational Pade approximation:
    /// <code>
    ///         k!*(2*k-n)!
    /// p(n) = ----------------.
    ///        (2k)!(k - n)!
    /// </code>
    /// by applying the following identity:
    /// <center>D(-A)^-1N(A).</center>
    /// </para>
    /// </remarks>
    /// <param name="A"><c>A</c><c>Matrix</c> whose exponential is to be calculated.</param>
    /// <exception cref="MatrixNotSquareException">
    /// Thrown if matrix <c>A</c> is not square.
    /// </exception>
    public static DoubleComplexMatrix Expm( DoubleComplexMatrix A )
    {
      // The double complex default tolerance is 1e-15.
      return Expm( A, 1e-15 );
    }
    #endregion

    #endregion


    #region ApplyFunctions

    /// <summary>
    /// Wrapper function to apply any two parameter function 
    /// that is fixed on the value of <c>Double</c> to a <c>OneVariableFunction</c>.
    /// </summary>
    /// <remarks>
    /// Use the NMathFunctions delegates with this method. 
    /// </remarks>
    /// <example>
    /// example: Returns a OneVariableFunction that is
    /// f( <c><i>x</i></c>) = x^s where s is a <c>Double</c>, <c>double</c>.<br/>
    /// <code>
    /// OneVariableFunction g = NMathFunctions.Pow( f, s );
    /// </code>
    /// </example>
    /// <param name="f">The function to be applied.</param>
    /// <param name="s">The <c>Double</c>, <c>double</c>.</param>
    /// <returns>A <c>OneVariableFunction</c> that is the result.</returns>
    public static OneVariableFunction Pow( OneVariableFunction f, double s )
    {
      // The wrapper holds f's function and the exponent. The returned function evaluates f and
      // then raises the result to s.
      OneVariableFunctionScalarPow s1 = new OneVariableFunctionScalarPow( f, s );
      // The bound Evaluate method becomes the body of the new OneVariableFunction.
      return new OneVariableFunction( new DoubleUnaryFunction( s1.Evaluate ) );
    }

    /// <summary>
    /// Holds a function and a fixed exponent so that x maps to f(x)^s. The instance method can then
    /// serve as a DoubleUnaryFunction.
    /// </summary>
    private class OneVariableFunctionScalarPow
    {
      private double s_;
      private NMathFunctions.DoubleUnaryFunction f_;

      internal OneVariableFunctionScalarPow( OneVariableFunction f, double s )
      {
        // The delegate is read once, at construction. Later changes to what f.Function returns are
        // not seen here.
        f_ = f.Function;
        s_ = s;
      }

      internal double Evaluate( double x )
      {
        // Math.Pow rules apply: a negative f(x) with a fractional s gives NaN.
        return Math.Pow( f_( x ), s_ );
      }
    }

    #endregion

    #region Boolean Functions

    /// <summary>
    /// This function returns the NOT of the given boolean variable.
    /// </summary>
    /// <param name="b">
    /// <c>bool</c> indicates <see cref="System.Boolean"/> true or false input.
    /// </param>
    /// <returns>
    /// <c>bool</c> indicates true or false
    /// <see cref="System.Boolean"/>.
    /// </returns>
    public static bool Not( bool b ) { return !b; }
    /// <summary>
    /// BooleanBinaryFunction that takes <c>b1</c> and <c>b2</c>
    /// and returns the result <c>b1 OR b2</c>.
    /// </summary>
    /// <param name="b1">Input <c>b1</c> of type System.Boolean.</param>
    /// <param name="b2">Input <c>b2</c> of type System.Boolean.</param>
    /// <returns>Result <c>b1 OR b2</c> of type System.Boolean.</returns>
    public static bool Or( bool b1, bool b2 ) { return b1 || b2; }
    /// <summary>
    /// BooleanBinaryFunction that takes <c>b1</c> and <c>b2</c>
    /// and returns the result <c>b1 AND b2</c>.
    /// </summary>
    /// <param name="b1">Input <c>b1</c> of type System.Boolean.</param>
    /// <param name="b2">Input <c>b2</c> of type System.Boolean.</param>
    /// <returns>Result <c>b1 AND b2</c> of type System.Boolean.</returns>
    public static bool And( bool b1, bool b2 ) { return b1 && b2; }
    /// <summary>
    /// BooleanBinaryFunction that takes <c>b1</c> and <c>b2</c>
    /// and returns the result <c>b1 XOR b2</c>.
    /// </summary>
    /// <param name="b1">Input <c>b1</c> of type System.Boolean.</param>
    /// <param name="b2">Input <c>b2</c> of type System.Boolean.</param>
    /// <returns>Result <c>b1 XOR b2</c> of type System.Boolean.</returns>
    public static bool Xor( bool b1, bool b2 ) { return ( b1 && !b2 ) || ( !b1 && b2 ); }

    /// <summary>
    /// BooleanUnaryFunction <c>not</c> function.
    /// </summary>
    public static BooleanUnaryFunction BooleanNotFunction = new BooleanUnaryFunction( Not );
    /// <summary>
    /// BooleanBinaryFunction <c>or</c> function.
    /// </summary>
    public static BooleanBinaryFunction BooleanOrFunction = new BooleanBinaryFunction( Or );
    /// <summary>
    /// BooleanBinaryFunction <c>and</c> function.
    /// </summary>
    public static BooleanBinaryFunction BooleanAndFunction = new BooleanBinaryFunction( And );
    /// <summary>
    /// BooleanBinaryFunction <c>xor</c> function.
    /// </summary>
    public static BooleanBinaryFunction BooleanXorFunction = new BooleanBinaryFunction( Xor );

    #endregion
  }
}
