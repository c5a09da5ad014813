using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// Managed element and block routines over the data blocks that vectors and matrices share.
  /// Element i of a vector operand (block b, stride s) is b.Data[b.Offset + i * s], and element
  /// (i, j) of a matrix operand is b.Data[b.Offset + i * rowStride + j * colStride], so views,
  /// transposes and reversed (negative-stride) vectors are read where they lie. Returned indexes
  /// are 0-based. The per-type overloads are in the DotNetBlas.*.cs files next to this one.
  /// </summary>
  public static partial class DotNetBlas
  {
    #region Strided operands

    /// <summary>A vector or matrix laid over an array: element (i, j) is at a[o + i * rs + j * cs].</summary>
    private struct Strided<T>
    {
      private readonly T[] a;
      private readonly int o, rs, cs;

      public Strided( T[] a, int o, int rs, int cs )
      {
        this.a = a;
        this.o = o;
        this.rs = rs;
        this.cs = cs;
      }

      public ref T this[int i] => ref a[o + i * rs];

      public ref T this[int i, int j] => ref a[o + i * rs + j * cs];
    }

    // A vector is a one-column matrix (cs = 0); off is an extra offset into the block.
    private static Strided<float> S( FloatDataBlock b, int rs, int cs = 0, int off = 0 )
      => new Strided<float>( b.Data, b.Offset + off, rs, cs );

    private static Strided<double> S( DoubleDataBlock b, int rs, int cs = 0, int off = 0 )
      => new Strided<double>( b.Data, b.Offset + off, rs, cs );

    private static Strided<FloatComplex> S( FloatComplexDataBlock b, int rs, int cs = 0, int off = 0 )
      => new Strided<FloatComplex>( b.Data, b.Offset + off, rs, cs );

    private static Strided<DoubleComplex> S( DoubleComplexDataBlock b, int rs, int cs = 0, int off = 0 )
      => new Strided<DoubleComplex>( b.Data, b.Offset + off, rs, cs );

    #endregion

    #region Arithmetic of the element types

    /// <summary>The arithmetic the generic loops need, one instance per element type.</summary>
    private abstract class Arith<T>
    {
      public static readonly Arith<T> I = (Arith<T>) Create();

      public abstract T Add( T a, T b );
      public abstract T Sub( T a, T b );
      public abstract T Mul( T a, T b );
      public abstract T Div( T a, T b );
      public abstract T Conj( T a );
      /// <summary>The element of value d.</summary>
      public abstract T Of( double d );
      /// <summary>The absolute value, the modulus for complex elements.</summary>
      public abstract double Abs( T a );
      /// <summary>The real part, widened to double.</summary>
      public abstract double Re( T a );

      private static object Create()
      {
        if ( typeof( T ) == typeof( float ) ) return new FloatArith();
        if ( typeof( T ) == typeof( double ) ) return new DoubleArith();
        if ( typeof( T ) == typeof( FloatComplex ) ) return new FloatComplexArith();
        return new DoubleComplexArith();
      }
    }

    private sealed class FloatArith : Arith<float>
    {
      public override float Add( float a, float b ) => a + b;
      public override float Sub( float a, float b ) => a - b;
      public override float Mul( float a, float b ) => a * b;
      public override float Div( float a, float b ) => a / b;
      public override float Conj( float a ) => a;
      public override float Of( double d ) => (float) d;
      public override double Abs( float a ) => Math.Abs( a );
      public override double Re( float a ) => a;
    }

    private sealed class DoubleArith : Arith<double>
    {
      public override double Add( double a, double b ) => a + b;
      public override double Sub( double a, double b ) => a - b;
      public override double Mul( double a, double b ) => a * b;
      public override double Div( double a, double b ) => a / b;
      public override double Conj( double a ) => a;
      public override double Of( double d ) => d;
      public override double Abs( double a ) => Math.Abs( a );
      public override double Re( double a ) => a;
    }

    private sealed class FloatComplexArith : Arith<FloatComplex>
    {
      public override FloatComplex Add( FloatComplex a, FloatComplex b ) => a + b;
      public override FloatComplex Sub( FloatComplex a, FloatComplex b ) => a - b;
      public override FloatComplex Mul( FloatComplex a, FloatComplex b ) => a * b;
      public override FloatComplex Div( FloatComplex a, FloatComplex b ) => a / b;
      public override FloatComplex Conj( FloatComplex a ) => FloatComplex.Conj( a );
      public override FloatComplex Of( double d ) => new FloatComplex( (float) d );
      public override double Abs( FloatComplex a ) => FloatComplex.Norm( a );
      public override double Re( FloatComplex a ) => a.Real;
    }

    private sealed class DoubleComplexArith : Arith<DoubleComplex>
    {
      public override DoubleComplex Add( DoubleComplex a, DoubleComplex b ) => a + b;
      public override DoubleComplex Sub( DoubleComplex a, DoubleComplex b ) => a - b;
      public override DoubleComplex Mul( DoubleComplex a, DoubleComplex b ) => a * b;
      public override DoubleComplex Div( DoubleComplex a, DoubleComplex b ) => a / b;
      public override DoubleComplex Conj( DoubleComplex a ) => DoubleComplex.Conj( a );
      public override DoubleComplex Of( double d ) => new DoubleComplex( d );
      public override double Abs( DoubleComplex a ) => DoubleComplex.Norm( a );
      public override double Re( DoubleComplex a ) => a.Real;
    }

    #endregion

    #region Generic loops

    /// <summary>z = f(x, y) element by element over m x n operands (n = 1 for vectors).</summary>
    private static void Zip<T>( int m, int n, Strided<T> x, Strided<T> y, Strided<T> z, Func<T, T, T> f )
    {
      for ( int j = 0; j < n; j++ )
        for ( int i = 0; i < m; i++ )
          z[i, j] = f( x[i, j], y[i, j] );
    }

    /// <summary>y = f(x) element by element over m x n operands (n = 1 for vectors).</summary>
    private static void Map<T>( int m, int n, Strided<T> x, Strided<T> y, Func<T, T> f )
    {
      for ( int j = 0; j < n; j++ )
        for ( int i = 0; i < m; i++ )
          y[i, j] = f( x[i, j] );
    }

    /// <summary>
    /// Sum of the elements, or of their squares; NaN elements are left out when skipNaN. count is
    /// the number of elements summed.
    /// </summary>
    private static T SumOf<T>( int n, Strided<T> x, bool squares, bool skipNaN, out int count )
    {
      var o = Arith<T>.I;
      T sum = default( T );
      count = 0;
      for ( int i = 0; i < n; i++ )
      {
        T e = x[i];
        if ( skipNaN && double.IsNaN( o.Re( e ) ) )
          continue;
        sum = o.Add( sum, squares ? o.Mul( e, e ) : e );
        count++;
      }
      return sum;
    }

    private static T SumOf<T>( int n, Strided<T> x, bool squares, bool skipNaN )
      => SumOf( n, x, squares, skipNaN, out int count );

    /// <summary>Mean of the elements; NaN elements are left out when skipNaN.</summary>
    private static T MeanOf<T>( int n, Strided<T> x, bool skipNaN )
    {
      T sum = SumOf( n, x, false, skipNaN, out int count );
      return Arith<T>.I.Div( sum, Arith<T>.I.Of( count ) );
    }

    /// <summary>
    /// Sample variance: the sum of squared deviations from the mean over count - 1, so fewer than
    /// two elements give NaN. NaN elements are left out when skipNaN.
    /// </summary>
    private static T VarianceOf<T>( int n, Strided<T> x, bool skipNaN )
    {
      var o = Arith<T>.I;
      T mean = MeanOf( n, x, skipNaN );
      T sum = default( T );
      int count = 0;
      for ( int i = 0; i < n; i++ )
      {
        if ( skipNaN && double.IsNaN( o.Re( x[i] ) ) )
          continue;
        T d = o.Sub( x[i], mean );
        sum = o.Add( sum, o.Mul( d, d ) );
        count++;
      }
      return o.Div( sum, o.Of( count - 1 ) );
    }

    private static T ProductOf<T>( int n, Strided<T> x )
    {
      var o = Arith<T>.I;
      T p = o.Of( 1 );
      for ( int i = 0; i < n; i++ )
        p = o.Mul( p, x[i] );
      return p;
    }

    /// <summary>Sum of x[i] * y[i], with x[i] conjugated when conj.</summary>
    private static T DotOf<T>( int n, Strided<T> x, Strided<T> y, bool conj )
    {
      var o = Arith<T>.I;
      T sum = default( T );
      for ( int i = 0; i < n; i++ )
        sum = o.Add( sum, o.Mul( conj ? o.Conj( x[i] ) : x[i], y[i] ) );
      return sum;
    }

    private static double AbsSumOf<T>( int n, Strided<T> x )
    {
      double sum = 0;
      for ( int i = 0; i < n; i++ )
        sum += Arith<T>.I.Abs( x[i] );
      return sum;
    }

    /// <summary>
    /// Index of the first element with the largest (max) or smallest key: the absolute value when
    /// abs, else the real value. NaN keys are passed over when skipNaN. -1 when no element counts.
    /// </summary>
    private static int Extreme<T>( int n, Strided<T> x, bool abs, bool max, bool skipNaN )
    {
      var o = Arith<T>.I;
      int best = -1;
      double bestKey = 0;
      for ( int i = 0; i < n; i++ )
      {
        double key = abs ? o.Abs( x[i] ) : o.Re( x[i] );
        if ( skipNaN && double.IsNaN( key ) )
          continue;
        if ( best < 0 || ( max ? key > bestKey : key < bestKey ) )
        {
          best = i;
          bestKey = key;
        }
      }
      return best;
    }

    /// <summary>x[i], or NaN when i is -1 (no element counted).</summary>
    private static T At<T>( Strided<T> x, int i ) => i < 0 ? Arith<T>.I.Of( double.NaN ) : x[i];

    /// <summary>r[i] = x[0] + ... + x[i].</summary>
    private static void CumulativeSumOf<T>( int n, Strided<T> x, Strided<T> r )
    {
      T sum = default( T );
      for ( int i = 0; i < n; i++ )
        r[i] = sum = Arith<T>.I.Add( sum, x[i] );
    }

    /// <summary>
    /// r[i] = x[i] - x[i - 1] from element one on, and r[0] = 0 (NMathFunctions.Delta's remarks:
    /// the first element is set to zero).
    /// </summary>
    private static void DeltaOf<T>( int n, Strided<T> x, Strided<T> r )
    {
      for ( int i = n - 1; i > 0; i-- )
        r[i] = Arith<T>.I.Sub( x[i], x[i - 1] );
      if ( n > 0 )
        r[0] = default( T );
    }

    /// <summary>
    /// C = op(A) * B with C m x p and inner dimension k; op(A) is A (m x k), or when conjA the
    /// conjugate transpose of A (stored k x m). C is overwritten. Vectors are one-column operands.
    /// </summary>
    private static void Gemm<T>( int m, int p, int k, Strided<T> a, bool conjA, Strided<T> b, Strided<T> c )
    {
      var o = Arith<T>.I;
      for ( int j = 0; j < p; j++ )
        for ( int i = 0; i < m; i++ )
        {
          T sum = default( T );
          for ( int l = 0; l < k; l++ )
            sum = o.Add( sum, o.Mul( conjA ? o.Conj( a[l, i] ) : a[i, l], b[l, j] ) );
          c[i, j] = sum;
        }
    }

    #endregion
  }
}
