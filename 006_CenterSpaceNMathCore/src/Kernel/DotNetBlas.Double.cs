using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  // The double overloads; the loops they call are in DotNetBlas.cs.
  public static partial class DotNetBlas
  {
    #region Vector element loops (double)

    /// <summary>z = x + y.</summary>
    public static void Add( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys,
      DoubleDataBlock z, int zs )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( z, zs ), ( a, b ) => a + b );

    /// <summary>y = y + x.</summary>
    public static void Add( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys )
      => Zip( n, 1, S( y, ys ), S( x, xs ), S( y, ys ), ( a, b ) => a + b );

    /// <summary>z = x - y.</summary>
    public static void Subtract( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys,
      DoubleDataBlock z, int zs )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( z, zs ), ( a, b ) => a - b );

    /// <summary>x = x - y.</summary>
    public static void Subtract( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( x, xs ), ( a, b ) => a - b );

    /// <summary>z = x * y, element by element.</summary>
    public static void Multiply( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys,
      DoubleDataBlock z, int zs )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( z, zs ), ( a, b ) => a * b );

    /// <summary>y = s * x.</summary>
    public static void Multiply( int n, double s, DoubleDataBlock x, int xs, DoubleDataBlock y,
      int ys )
      => Map( n, 1, S( x, xs ), S( y, ys ), a => a * s );

    /// <summary>z = x / y, element by element.</summary>
    public static void Divide( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys,
      DoubleDataBlock z, int zs )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( z, zs ), ( a, b ) => a / b );

    /// <summary>x = x / y, element by element.</summary>
    public static void Divide( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys )
      => Zip( n, 1, S( x, xs ), S( y, ys ), S( x, xs ), ( a, b ) => a / b );

    /// <summary>y = -x.</summary>
    public static void Negate( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys )
      => Map( n, 1, S( x, xs ), S( y, ys ), a => -a );

    /// <summary>y = x.</summary>
    public static void copy( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys )
      => Map( n, 1, S( x, xs ), S( y, ys ), a => a );

    /// <summary>y = x, each starting its offset further into its block.</summary>
    public static void copy( int n, DoubleDataBlock x, int xoff, int xs, DoubleDataBlock y,
      int yoff, int ys )
      => Map( n, 1, S( x, xs, 0, xoff ), S( y, ys, 0, yoff ), a => a );

    #endregion

    #region Matrix element loops (double)

    /// <summary>B = A.</summary>
    public static void Copy( int m, int n, DoubleDataBlock A, int ars, int acs, DoubleDataBlock B,
      int brs, int bcs )
      => Map( m, n, S( A, ars, acs ), S( B, brs, bcs ), a => a );

    /// <summary>B = A, each starting its row and column offsets further into its block.</summary>
    public static void Copy( int m, int n, DoubleDataBlock A, int aro, int aco, int ars, int acs,
      DoubleDataBlock B, int bro, int bco, int brs, int bcs )
      => Map( m, n, S( A, ars, acs, aro + aco ), S( B, brs, bcs, bro + bco ), a => a );

    /// <summary>B = s * A.</summary>
    public static void Scale( int m, int n, double s, DoubleDataBlock A, int ars, int acs,
      DoubleDataBlock B, int brs, int bcs )
      => Map( m, n, S( A, ars, acs ), S( B, brs, bcs ), a => a * s );

    /// <summary>C = A + B.</summary>
    public static void Add( int m, int n, DoubleDataBlock A, int ars, int acs, DoubleDataBlock B,
      int brs, int bcs, DoubleDataBlock C, int crs, int ccs )
      => Zip( m, n, S( A, ars, acs ), S( B, brs, bcs ), S( C, crs, ccs ), ( a, b ) => a + b );

    #endregion

    #region Products (double)

    /// <summary>C = A * B, with A m x k, B k x p and C m x p.</summary>
    public static void Product( int m, int p, int k, DoubleDataBlock A, int ars, int acs,
      DoubleDataBlock B, int brs, int bcs, DoubleDataBlock C, int crs, int ccs )
      => Gemm( m, p, k, S( A, ars, acs ), false, S( B, brs, bcs ), S( C, crs, ccs ) );

    /// <summary>y = A * x, with A m x n.</summary>
    public static void Product( int m, int n, DoubleDataBlock A, int ars, int acs,
      DoubleDataBlock x, int xs, DoubleDataBlock y, int ys )
      => Gemm( m, 1, n, S( A, ars, acs ), false, S( x, xs ), S( y, ys ) );

    #endregion

    #region Reductions (double)

    public static double Sum( int n, DoubleDataBlock x, int xs )
      => SumOf( n, S( x, xs ), false, false );

    public static double SumOfSquares( int n, DoubleDataBlock x, int xs )
      => SumOf( n, S( x, xs ), true, false );

    /// <summary>Sample variance (divides by n - 1).</summary>
    public static double Variance( int n, DoubleDataBlock x, int xs )
      => VarianceOf( n, S( x, xs ), false );

    /// <summary>Product of the elements.</summary>
    public static double Product( int n, DoubleDataBlock x, int xs ) => ProductOf( n, S( x, xs ) );

    public static double dot( int n, DoubleDataBlock x, int xs, DoubleDataBlock y, int ys )
      => DotOf( n, S( x, xs ), S( y, ys ), false );

    /// <summary>Sum of the absolute values.</summary>
    public static double asum( int n, DoubleDataBlock x, int xs ) => AbsSumOf( n, S( x, xs ) );

    /// <summary>Index of the first element of largest absolute value.</summary>
    public static int amax( int n, DoubleDataBlock x, int xs )
      => Extreme( n, S( x, xs ), true, true, false );

    /// <summary>Index of the first element of smallest absolute value.</summary>
    public static int amin( int n, DoubleDataBlock x, int xs )
      => Extreme( n, S( x, xs ), true, false, false );

    /// <summary>r[0] = 0, r[i] = x[i] - x[i - 1]; r is compact.</summary>
    public static void Delta( int n, DoubleDataBlock x, int xs, DoubleDataBlock r )
      => DeltaOf( n, S( x, xs ), S( r, 1 ) );

    #endregion

    #region Real-only routines (double)

    /// <summary>x = s * x.</summary>
    public static void Scale( int n, double s, DoubleDataBlock x, int xs )
      => Map( n, 1, S( x, xs ), S( x, xs ), a => a * s );

    public static void Increment( int n, DoubleDataBlock x, int xs )
      => Map( n, 1, S( x, xs ), S( x, xs ), a => a + 1 );

    public static void Decrement( int n, DoubleDataBlock x, int xs )
      => Map( n, 1, S( x, xs ), S( x, xs ), a => a - 1 );

    /// <summary>r[i] = x[0] + ... + x[i]; r is compact.</summary>
    public static void CumulativeSum( int n, DoubleDataBlock x, int xs, DoubleDataBlock r )
      => CumulativeSumOf( n, S( x, xs ), S( r, 1 ) );

    public static int MaxIndex( int n, DoubleDataBlock x, int xs )
      => Extreme( n, S( x, xs ), false, true, false );

    public static int MinIndex( int n, DoubleDataBlock x, int xs )
      => Extreme( n, S( x, xs ), false, false, false );

    public static double MaxValue( int n, DoubleDataBlock x, int xs )
      => At( S( x, xs ), MaxIndex( n, x, xs ) );

    public static double MinValue( int n, DoubleDataBlock x, int xs )
      => At( S( x, xs ), MinIndex( n, x, xs ) );

    #endregion

    #region NaN-aware routines (double): NaN elements are left out

    public static int NaNCount( int n, DoubleDataBlock x, int xs )
    {
      SumOf( n, S( x, xs ), false, true, out int count );
      return n - count;
    }

    public static double NaNSum( int n, DoubleDataBlock x, int xs )
      => SumOf( n, S( x, xs ), false, true );

    public static double NaNSumOfSquares( int n, DoubleDataBlock x, int xs )
      => SumOf( n, S( x, xs ), true, true );

    /// <summary>NaN when every element is NaN.</summary>
    public static double NaNMean( int n, DoubleDataBlock x, int xs )
      => MeanOf( n, S( x, xs ), true );

    /// <summary>Sample variance of the other elements; NaN when fewer than two.</summary>
    public static double NaNVariance( int n, DoubleDataBlock x, int xs )
      => VarianceOf( n, S( x, xs ), true );

    /// <summary>-1 when every element is NaN.</summary>
    public static int NaNMaxIndex( int n, DoubleDataBlock x, int xs )
      => Extreme( n, S( x, xs ), false, true, true );

    /// <summary>-1 when every element is NaN.</summary>
    public static int NaNMinIndex( int n, DoubleDataBlock x, int xs )
      => Extreme( n, S( x, xs ), false, false, true );

    /// <summary>NaN when every element is NaN.</summary>
    public static double NaNMaxValue( int n, DoubleDataBlock x, int xs )
      => At( S( x, xs ), NaNMaxIndex( n, x, xs ) );

    /// <summary>NaN when every element is NaN.</summary>
    public static double NaNMinValue( int n, DoubleDataBlock x, int xs )
      => At( S( x, xs ), NaNMinIndex( n, x, xs ) );

    #endregion
  }
}
