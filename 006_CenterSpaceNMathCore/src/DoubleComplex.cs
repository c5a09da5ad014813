using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A complex number with double-precision real and imaginary parts.
  /// </summary>
  [Serializable]
  public struct DoubleComplex
  {
    /// <summary>The real part.</summary>
    public double Real;

    /// <summary>The imaginary part.</summary>
    public double Imag;

    public DoubleComplex( double real )
    {
      Real = real;
      Imag = 0;
    }

    public DoubleComplex( double real, double imag )
    {
      Real = real;
      Imag = imag;
    }

    public DoubleComplex( DoubleComplex c )
    {
      Real = c.Real;
      Imag = c.Imag;
    }

    #region Static functions

    /// <summary>The complex conjugate.</summary>
    public static DoubleComplex Conj( DoubleComplex c ) => new DoubleComplex( c.Real, -c.Imag );

    /// <summary>The modulus |c|.</summary>
    public static double Norm( DoubleComplex c ) => Hypot( c.Real, c.Imag );

    /// <summary>The principal argument, in (-pi, pi].</summary>
    public static double Arg( DoubleComplex c ) => Math.Atan2( c.Imag, c.Real );

    // sqrt(a^2 + b^2) scaled by the larger part so that the squares do not overflow.
    internal static double Hypot( double a, double b )
    {
      a = Math.Abs( a );
      b = Math.Abs( b );
      double m = Math.Max( a, b );
      if ( m == 0 || double.IsInfinity( m ) || double.IsNaN( a + b ) )
        return a + b;
      a /= m;
      b /= m;
      return m * Math.Sqrt( a * a + b * b );
    }

    #endregion

    /// <summary>
    /// Like ==, except that parts that are both NaN count as equal.
    /// </summary>
    public bool NaNEquals( DoubleComplex c )
    {
      return ( Real == c.Real || ( double.IsNaN( Real ) && double.IsNaN( c.Real ) ) )
        && ( Imag == c.Imag || ( double.IsNaN( Imag ) && double.IsNaN( c.Imag ) ) );
    }

    #region Operators

    public static implicit operator DoubleComplex( double d ) => new DoubleComplex( d, 0 );

    public static implicit operator DoubleComplex( FloatComplex c ) => new DoubleComplex( c.Real, c.Imag );

    public static DoubleComplex operator -( DoubleComplex c ) => new DoubleComplex( -c.Real, -c.Imag );

    public static DoubleComplex operator +( DoubleComplex a, DoubleComplex b )
      => new DoubleComplex( a.Real + b.Real, a.Imag + b.Imag );

    public static DoubleComplex operator -( DoubleComplex a, DoubleComplex b )
      => new DoubleComplex( a.Real - b.Real, a.Imag - b.Imag );

    public static DoubleComplex operator *( DoubleComplex a, DoubleComplex b )
      => new DoubleComplex( a.Real * b.Real - a.Imag * b.Imag, a.Real * b.Imag + a.Imag * b.Real );

    public static DoubleComplex operator /( DoubleComplex a, DoubleComplex b )
    {
      // Smith's method: divide through by the larger part of b so that nothing overflows early.
      if ( Math.Abs( b.Real ) >= Math.Abs( b.Imag ) )
      {
        double r = b.Imag / b.Real, d = b.Real + r * b.Imag;
        return new DoubleComplex( ( a.Real + a.Imag * r ) / d, ( a.Imag - a.Real * r ) / d );
      }
      else
      {
        double r = b.Real / b.Imag, d = b.Imag + r * b.Real;
        return new DoubleComplex( ( a.Real * r + a.Imag ) / d, ( a.Imag * r - a.Real ) / d );
      }
    }

    public static DoubleComplex operator *( double a, DoubleComplex b ) => new DoubleComplex( a * b.Real, a * b.Imag );
    public static DoubleComplex operator /( DoubleComplex a, double b ) => new DoubleComplex( a.Real / b, a.Imag / b );
    public static DoubleComplex operator /( double a, DoubleComplex b ) => new DoubleComplex( a, 0 ) / b;

    public static bool operator ==( DoubleComplex a, DoubleComplex b ) => a.Real == b.Real && a.Imag == b.Imag;
    public static bool operator !=( DoubleComplex a, DoubleComplex b ) => !( a == b );
    public static bool operator ==( DoubleComplex a, double b ) => a.Real == b && a.Imag == 0;
    public static bool operator !=( DoubleComplex a, double b ) => !( a == b );

    #endregion

    public override bool Equals( object o ) => o is DoubleComplex c && this == c;

    public override int GetHashCode() => Real.GetHashCode() ^ ( Imag.GetHashCode() * 31 );

    /// <summary>Formats as (real,imag).</summary>
    public override string ToString() => "(" + Real + "," + Imag + ")";

    /// <summary>Formats as (real,imag), each part with the given numeric format.</summary>
    public string ToString( string format ) => "(" + Real.ToString( format ) + "," + Imag.ToString( format ) + ")";
  }
}
