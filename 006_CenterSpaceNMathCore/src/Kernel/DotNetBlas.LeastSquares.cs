using System;
using CenterSpace.NMath.Core;
using MathNet.Numerics.LinearAlgebra;
using Complex32 = MathNet.Numerics.Complex32;

namespace CenterSpace.NMath.Kernel
{
  public static partial class DotNetBlas
  {
    /// <summary>
    /// Minimum-norm least-squares solution of A X = B. A is m x n, column-major with leading
    /// dimension lda; B holds nrhs columns with leading dimension ldb (at least max(m, n)), and the
    /// first n rows of each receive its solution. Singular values not above rcond times the largest
    /// count as zero. Returns the effective rank, or -i when argument i is illegal. The work is a
    /// singular value decomposition, so A and jpvt are left as they are.
    /// </summary>
    public static int LeastSquareCO( int m, int n, int nrhs, FloatComplexDataBlock A, int lda,
      FloatComplexDataBlock B, int ldb, int[] jpvt, float rcond )
    {
      if ( m < 0 ) return -1;
      if ( n < 0 ) return -2;
      if ( nrhs < 0 ) return -3;
      if ( lda < Math.Max( 1, m ) ) return -5;
      if ( ldb < Math.Max( 1, Math.Max( m, n ) ) ) return -7;

      var svd = Matrix<Complex32>.Build.Dense( m, n, ( i, j ) => C32( A[i + j * lda] ) ).Svd( true );
      // The singular values come largest first, as complex numbers with zero imaginary parts.
      var s = svd.S;
      int rank = 0;
      while ( rank < s.Count && s[rank].Real > rcond * s[0].Real )
        rank++;

      var uh = svd.U.ConjugateTranspose();
      var v = svd.VT.ConjugateTranspose();
      for ( int c = 0; c < nrhs; c++ )
      {
        var ub = uh * Vector<Complex32>.Build.Dense( m, i => C32( B[i + c * ldb] ) );
        var x = Vector<Complex32>.Build.Dense( n );
        for ( int r = 0; r < rank; r++ )
          x += v.Column( r ) * ( ub[r] / s[r] );
        for ( int j = 0; j < n; j++ )
          B[j + c * ldb] = new FloatComplex( x[j].Real, x[j].Imaginary );
      }
      return rank;
    }

    private static Complex32 C32( FloatComplex c ) => new Complex32( c.Real, c.Imag );
  }
}
