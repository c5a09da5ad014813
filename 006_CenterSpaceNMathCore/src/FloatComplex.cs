using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A complex number with single-precision real and imaginary parts.
  /// </summary>
  [Serializable]
  public struct FloatComplex
  {
    /// <summary>The real part.</summary>
    public float Real;

    /// <summary>The imaginary part.</summary>
    public float Imag;

    // The parts are taken as double, as some callers pass, and narrowed to float.
    public FloatComplex( double real )
    {
      Real = (float) real;
      Imag = 0;
    }

    public FloatComplex( double real, double imag )
    {
      Real = (float) real;
      Imag = (float) imag;
    }

    #region Static functions

    /// <summary>The complex conjugate.</summary>
    public static FloatComplex Conj( FloatComplex c ) => new FloatComplex( c.Real, -c.Imag );

    /// <summary>The modulus |c|.</summary>
    public static float Norm( FloatComplex c ) => Hypot( c.Real, c.Imag );

    /// <summary>The principal argument, in (-pi, pi].</summary>
    public static float Arg( FloatComplex c ) => (float) Math.Atan2( c.Imag, c.Real );

    // sqrt(a^2 + b^2) scaled by the larger part so that the squares do not overflow.
    internal static float Hypot( float a, float b )
    {
      a = Math.Abs( a );
      b = Math.Abs( b );
      float m = Math.Max( a, b );
      if ( m == 0 || float.IsInfinity( m ) || float.IsNaN( a + b ) )
        return a + b;
      a /= m;
      b /= m;
      return m * (float) Math.Sqrt( a * a + b * b );
    }

    #endregion

    /// <summary>
    /// Like ==, except that parts that are both NaN count as equal.
    /// </summary>
    public bool NaNEquals( FloatComplex c )
    {
      return ( Real == c.Real || ( float.IsNaN( Real ) && float.IsNaN( c.Real ) ) )
        && ( Imag == c.Imag || ( float.IsNaN( Imag ) && float.IsNaN( c.Imag ) ) );
    }

    #region Operators

    public static implicit operator FloatComplex( float d ) => new FloatComplex( d, 0 );

    public static FloatComplex operator -( FloatComplex c ) => new FloatComplex( -c.Real, -c.Imag );

    public static FloatComplex operator +( FloatComplex a, FloatComplex b )
      => new FloatComplex( a.Real + b.Real, a.Imag + b.Imag );

    public static FloatComplex operator -( FloatComplex a, FloatComplex b )
      => new FloatComplex( a.Real - b.Real, a.Imag - b.Imag );

    public static FloatComplex operator *( FloatComplex a, FloatComplex b )
      => new FloatComplex( a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real );

    public static FloatComplex operator /( FloatComplex a, FloatComplex b )
    {
      // Smith's method: divide through by the larger part of b so that nothing overflows early.
      if ( Math.Abs( b.Real ) >= Math.Abs( b.Imag ) )
      {
        float r = b.Imag / b.Real, d = b.Real + r * b.Imag;
        return new FloatComplex( ( a.Real + a.Imag * r ) / d, ( a.Imag - a.Real * r ) / d );
      }
      else
      {
        float r = b.Real / b.Imag, d = b.Imag + r * b.Real;
        return new FloatComplex( ( a.Real * r + a.Imag ) / d, ( a.Imag * r - a.Real ) / d );
      }
    }

    public static FloatComplex operator *( float a, FloatComplex b ) => new FloatComplex( a * b.Real, a * b.Imag );
    public static FloatComplex operator /( FloatComplex a, float b ) => new FloatComplex( a.Real / b, a.Imag / b );
    public static FloatComplex operator /( float a, FloatComplex b ) => new FloatComplex( a, 0 ) / b;

    public static bool operator ==( FloatComplex a, FloatComplex b ) => a.Real == b.Real && a.Imag == b.Imag;
    public static bool operator !=( FloatComplex a, FloatComplex b ) => !( a == b );
    public static bool operator ==( FloatComplex a, float b ) => a.Real == b && a.Imag == 0;
    public static bool operator !=( FloatComplex a, float b ) => !( a == b );

    #endregion

    public override bool Equals( object o ) => o is FloatComplex c && this == c;

    public override int GetHashCode() => Real.GetHashCode() ^ ( Imag.GetHashCode() * 31 );

    /// <summary>Formats as (real,imag).</summary>
    public override string ToString() => "(" + Real + "," + Imag + ")";

    /// <summary>Formats as (real,imag), each part with the given numeric format.</summary>
    public string ToString( string format ) => "(" + Real.ToString( format ) + "," + Imag.ToString( format ) + ")";
  }
}
