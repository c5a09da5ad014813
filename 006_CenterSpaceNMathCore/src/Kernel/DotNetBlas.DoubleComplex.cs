using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  // The DoubleComplex overloads; the loops they call are in DotNetBlas.cs.
  public static partial class DotNetBlas
  {
    #region Vector element loops (DoubleComplex)

    /// <summary>z = x + y.</summary>
    public static void Add( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys, DoubleComplexDataBlock z, int zs )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( z, zs ), ( a, b ) => a + b );

    /// <summary>y = y + x.</summary>
    public static void Add( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys )
      => Zip( n, 1, S( y, ys ), S( x, xs ), S( y, ys ), ( a, b ) => a + b );

    /// <summary>z = x - y.</summary>
    public static void Subtract( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys, DoubleComplexDataBlock z, int zs )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( z, zs ), ( a, b ) => a - b );

    /// <summary>x = x - y.</summary>
    public static void Subtract( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( x, xs ), ( a, b ) => a - b );

    /// <summary>z = x * y, element by element.</summary>
    public static void Multiply( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys, DoubleComplexDataBlock z, int zs )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( z, zs ), ( a, b ) => a * b );

    /// <summary>y = s * x.</summary>
    public static void Multiply( int n, DoubleComplex s, DoubleComplexDataBlock x, int xs,
      DoubleComplexDataBlock y, int ys )
      => Map( n, 1, S( x, xs ), S( y, ys ), a => a * s );

    /// <summary>z = x / y, element by element.</summary>
    public static void Divide( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys, DoubleComplexDataBlock z, int zs )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( z, zs ), ( a, b ) => a / b );

    /// <summary>x = x / y, element by element.</summary>
    public static void Divide( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( x, xs ), ( a, b ) => a / b );

    /// <summary>y = -x.</summary>
    public static void Negate( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys )
      => Map( n, 1, S( x, xs ), S( y, ys ), a => -a );

    /// <summary>y = x.</summary>
    public static void copy( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y,
      int ys )
      => Map( n, 1, S( x, xs ), S( y, ys ), a => a );

    /// <summary>y = x, each starting its offset further into its block.</summary>
    public static void copy( int n, DoubleComplexDataBlock x, int xoff, int xs,
      DoubleComplexDataBlock y, int yoff, int ys )
      => Map( n, 1, S( x, xs, 0, xoff ), S( y, ys, 0, yoff ), a => a );

    #endregion

    #region Matrix element loops (DoubleComplex)

    /// <summary>B = A.</summary>
    public static void Copy( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs )
      => Map( m, n, S( A, ars, acs ), S( B, brs, bcs ), a => a );

    /// <summary>B = A, each starting its row and column offsets further into its block.</summary>
    public static void Copy( int m, int n, DoubleComplexDataBlock A, int aro, int aco, int ars,
      int acs, DoubleComplexDataBlock B, int bro, int bco, int brs, int bcs )
      => Map( m, n, S( A, ars, acs, aro + aco ), S( B, brs, bcs, bro + bco ), a => a );

    /// <summary>A = s * A.</summary>
    public static void Scale( int m, int n, DoubleComplex s, DoubleComplexDataBlock A, int ars,
      int acs )
      => Map( m, n, S( A, ars, acs ), S( A, ars, acs ), a => a * s );

    /// <summary>B = s * A.</summary>
    public static void Scale( int m, int n, DoubleComplex s, DoubleComplexDataBlock A, int ars,
      int acs, DoubleComplexDataBlock B, int brs, int bcs )
      => Map( m, n, S( A, ars, acs ), S( B, brs, bcs ), a => a * s );

    /// <summary>C = A + B.</summary>
    public static void Add( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs, DoubleComplexDataBlock C, int crs, int ccs )
      => Zip( m, n, S( A, ars, acs ), S( B, brs, bcs ), S( C, crs, ccs ), ( a, b ) => a + b );

    /// <summary>B = B + A.</summary>
    public static void Add( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs )
      => Zip( m, n, S( B, brs, bcs ), S( A, ars, acs ), S( B, brs, bcs ), ( a, b ) => a + b );

    /// <summary>C = A - B.</summary>
    public static void Subtract( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs, DoubleComplexDataBlock C, int crs, int ccs )
      => Zip( m, n, S( A, ars, acs ), S( B, brs, bcs ), S( C, crs, ccs ), ( a, b ) => a - b );

    /// <summary>A = A - B.</summary>
    public static void Subtract( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs )
      => Zip( m, n, S( A, ars, acs ), S( B, brs, bcs ), S( A, ars, acs ), ( a, b ) => a - b );

    /// <summary>C = A * B, element by element.</summary>
    public static void Multiply( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs, DoubleComplexDataBlock C, int crs, int ccs )
      => Zip( m, n, S( A, ars, acs ), S( B, brs, bcs ), S( C, crs, ccs ), ( a, b ) => a * b );

    /// <summary>C = A / B, element by element.</summary>
    public static void Divide( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs, DoubleComplexDataBlock C, int crs, int ccs )
      => Zip( m, n, S( A, ars, acs ), S( B, brs, bcs ), S( C, crs, ccs ), ( a, b ) => a / b );

    /// <summary>A = A / B, element by element.</summary>
    public static void Divide( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs )
      => Zip( m, n, S( A, ars, acs ), S( B, brs, bcs ), S( A, ars, acs ), ( a, b ) => a / b );

    #endregion

    #region Products (DoubleComplex)

    /// <summary>C = A * B, with A m x k, B k x p and C m x p.</summary>
    public static void Product( int m, int p, int k, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock B, int brs, int bcs, DoubleComplexDataBlock C, int crs, int ccs )
      => Gemm( m, p, k, S( A, ars, acs ), false, S( B, brs, bcs ), S( C, crs, ccs ) );

    /// <summary>y = A * x, with A m x n.</summary>
    public static void Product( int m, int n, DoubleComplexDataBlock A, int ars, int acs,
      DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y, int ys )
      => Gemm( m, 1, n, S( A, ars, acs ), false, S( x, xs ), S( y, ys ) );

    #endregion

    #region Reductions (DoubleComplex)

    public static DoubleComplex Sum( int n, DoubleComplexDataBlock x, int xs )
      => SumOf( n, S( x, xs ), false, false );

    public static DoubleComplex SumOfSquares( int n, DoubleComplexDataBlock x, int xs )
      => SumOf( n, S( x, xs ), true, false );

    /// <summary>Sample variance (divides by n - 1).</summary>
    public static DoubleComplex Variance( int n, DoubleComplexDataBlock x, int xs )
      => VarianceOf( n, S( x, xs ), false );

    /// <summary>Product of the elements.</summary>
    public static DoubleComplex Product( int n, DoubleComplexDataBlock x, int xs )
      => ProductOf( n, S( x, xs ) );

    public static DoubleComplex dot( int n, DoubleComplexDataBlock x, int xs,
      DoubleComplexDataBlock y, int ys )
      => DotOf( n, S( x, xs ), S( y, ys ), false );

    /// <summary>Sum of the absolute values.</summary>
    public static double asum( int n, DoubleComplexDataBlock x, int xs )
      => AbsSumOf( n, S( x, xs ) );

    /// <summary>Index of the first element of largest absolute value.</summary>
    public static int amax( int n, DoubleComplexDataBlock x, int xs )
      => Extreme( n, S( x, xs ), true, true, false );

    /// <summary>Index of the first element of smallest absolute value.</summary>
    public static int amin( int n, DoubleComplexDataBlock x, int xs )
      => Extreme( n, S( x, xs ), true, false, false );

    /// <summary>r[0] = 0, r[i] = x[i] - x[i - 1]; r is compact.</summary>
    public static void Delta( int n, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock r )
      => DeltaOf( n, S( x, xs ), S( r, 1 ) );

    #endregion

    #region Complex-only routines (DoubleComplex)

    /// <summary>Sum of conj(x[i]) * y[i].</summary>
    public static DoubleComplex conjdot( int n, DoubleComplexDataBlock x, int xs,
      DoubleComplexDataBlock y, int ys )
      => DotOf( n, S( x, xs ), S( y, ys ), true );

    /// <summary>C = A^H * B, with A k x m, B k x p and C m x p.</summary>
    public static void ConjTransposeProduct( int m, int p, int k, DoubleComplexDataBlock A,
      int ars, int acs, DoubleComplexDataBlock B, int brs, int bcs, DoubleComplexDataBlock C,
      int crs, int ccs )
      => Gemm( m, p, k, S( A, ars, acs ), true, S( B, brs, bcs ), S( C, crs, ccs ) );

    /// <summary>y = A^H * x, with A m x n (x of length m, y of length n).</summary>
    public static void ConjTransposeProduct( int m, int n, DoubleComplexDataBlock A, int ars,
      int acs, DoubleComplexDataBlock x, int xs, DoubleComplexDataBlock y, int ys )
      => Gemm( n, 1, m, S( A, ars, acs ), true, S( x, xs ), S( y, ys ) );

    #endregion
  }
}
