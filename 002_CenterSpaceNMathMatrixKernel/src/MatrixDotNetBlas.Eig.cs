using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;
using Complex = System.Numerics.Complex;

namespace CenterSpace.NMath.MatrixKernel
{
	/// <summary>
	/// Eigen decompositions, computed by MathNet.Numerics and returned in the LAPACK layout:
	/// column-major matrices with leading dimensions, job letters 'N'/'V', and an info code that
	/// is 0 on success, -k when argument k is illegal and positive when the iteration fails.
	/// Balancing and the condition numbers (sense) are not computed; balancing does not change
	/// the results.
	/// </summary>
	public partial class MatrixDotNetBlas
	{
		#region Eigen Decompositions

		/// <summary>
		/// Eigenvalues (wr + i*wi) and right/left eigenvectors of the n x n real matrix a. A complex
		/// pair comes positive imaginary part first; its vector v + i*w is stored as v in column j and
		/// w in column j+1. Vectors have unit norm and their largest component real; left vectors u
		/// satisfy u^H*A = lambda*u^H.
		/// </summary>
		public static int GeneralEigDecomp( sbyte balanc, sbyte jobvl, sbyte jobvr, sbyte sense, int n,
			DoubleDataBlock a, int lda, DoubleDataBlock wr, DoubleDataBlock wi,
			DoubleDataBlock vl, int ldvl, DoubleDataBlock vr, int ldvr,
			DoubleDataBlock rconde, DoubleDataBlock rcondv )
		{
			int info = CheckEig( balanc, jobvl, jobvr, sense, n, lda );
			if ( info != 0 || n == 0 )
				return info;
			Matrix<double> A = Matrix<double>.Build.Dense( n, n, ( i, j ) => a.Data[a.Offset + i + j * lda] );
			Evd<double> evd;
			try
			{
				evd = A.Evd();
			}
			catch ( NonConvergenceException )
			{
				return n;
			}
			Vector<Complex> w = evd.EigenValues;
			Put( wr, Seq( n, 1 ), w.Select( z => (Complex)z.Real ).ToArray() );
			Put( wi, Seq( n, 1 ), w.Select( z => (Complex)z.Imaginary ).ToArray() );

			// The complex vectors from MathNet's real pairs: column j holds v, column j+1 holds w.
			Matrix<double> V = evd.EigenVectors;
			Matrix<Complex> Vc = Matrix<Complex>.Build.Dense( n, n, ( i, j ) =>
				w[j].Imaginary > 0 ? new Complex( V[i, j], V[i, j + 1] ) :
				w[j].Imaginary < 0 ? new Complex( V[i, j - 1], -V[i, j] ) : V[i, j] );
			if ( jobvr == 'V' )
				PutSplit( Normalized( Vc ), w, vr, ldvr );
			if ( jobvl == 'V' )
				PutSplit( Normalized( LeftVectors( A.Map( x => (Complex)x ), w, Vc ) ), w, vl, ldvl );
			return 0;
		}

		/// <summary>The complex twin of the real GeneralEigDecomp: eigenvalues in w.</summary>
		public static int GeneralEigDecomp( sbyte balanc, sbyte jobvl, sbyte jobvr, sbyte sense, int n,
			DoubleComplexDataBlock a, int lda, DoubleComplexDataBlock w,
			DoubleComplexDataBlock vl, int ldvl, DoubleComplexDataBlock vr, int ldvr,
			DoubleDataBlock rconde, DoubleDataBlock rcondv )
			=> ComplexEig( balanc, jobvl, jobvr, sense, n, a, lda, w, vl, ldvl, vr, ldvr );

		/// <summary>The single precision complex GeneralEigDecomp.</summary>
		public static int GeneralEigDecomp( sbyte balanc, sbyte jobvl, sbyte jobvr, sbyte sense, int n,
			FloatComplexDataBlock a, int lda, FloatComplexDataBlock w,
			FloatComplexDataBlock vl, int ldvl, FloatComplexDataBlock vr, int ldvr,
			FloatDataBlock rconde, FloatDataBlock rcondv )
			=> ComplexEig( balanc, jobvl, jobvr, sense, n, a, lda, w, vl, ldvl, vr, ldvr );

		/// <summary>
		/// Eigenvalues (ascending, in the first m entries of w) and, for jobz 'V', orthonormal
		/// eigenvectors (first m columns of z) of the Hermitian matrix whose upper triangle is packed
		/// by columns in ap. range 'A' gives all, 'V' those in (vl, vu], 'I' those with zero-based
		/// indices il..iu. abstol and ifail are not used: the solver either converges for all values
		/// or returns n.
		/// </summary>
		public static int SymmetricPackedEigDecomp( sbyte jobz, sbyte range, int n, DoubleComplexDataBlock ap,
			double vl, double vu, int il, int iu, double abstol, DoubleDataBlock w,
			DoubleComplexDataBlock z, int ldz, int[] ifail )
		{
			if ( jobz != 'N' && jobz != 'V' )
				return -1;
			if ( range != 'A' && range != 'V' && range != 'I' )
				return -2;
			if ( range == 'I' && ( il < 0 || iu < il || iu >= n ) )
				return il < 0 || il >= n ? -7 : -8;
			if ( n == 0 )
				return 0;
			Complex[] A = Get( ap, Seq( n * ( n + 1 ) / 2, 1 ) );
			Evd<Complex> evd;
			try
			{
				evd = Matrix<Complex>.Build.Dense( n, n, ( i, j ) =>
					i <= j ? A[j * ( j + 1 ) / 2 + i] : Complex.Conjugate( A[i * ( i + 1 ) / 2 + j] ) ).Evd( Symmetricity.Hermitian );
			}
			catch ( NonConvergenceException )
			{
				return n;
			}
			int[] found = Enumerable.Range( 0, n ).OrderBy( k => evd.EigenValues[k].Real )
				.Where( ( k, pos ) => range == 'A' ||
					( range == 'V' ? evd.EigenValues[k].Real > vl && evd.EigenValues[k].Real <= vu : pos >= il && pos <= iu ) )
				.ToArray();
			Put( w, Seq( found.Length, 1 ), found.Select( k => evd.EigenValues[k] ).ToArray() );
			if ( jobz == 'V' )
			{
				for ( int c = 0; c < found.Length; c++ )
					Put( z, Seq( n, 1 ).Select( i => i + c * ldz ).ToArray(), evd.EigenVectors.Column( found[c] ).ToArray() );
			}
			return 0;
		}

		#endregion

		#region Eigen Implementation

		private static int CheckEig( sbyte balanc, sbyte jobvl, sbyte jobvr, sbyte sense, int n, int lda )
		{
			if ( "NPSB".IndexOf( (char)balanc ) < 0 )
				return -1;
			if ( jobvl != 'N' && jobvl != 'V' )
				return -2;
			if ( jobvr != 'N' && jobvr != 'V' )
				return -3;
			if ( "NEVB".IndexOf( (char)sense ) < 0 )
				return -4;
			if ( n < 0 )
				return -5;
			return lda < Math.Max( 1, n ) ? -7 : 0;
		}

		private static int ComplexEig( sbyte balanc, sbyte jobvl, sbyte jobvr, sbyte sense, int n,
			object a, int lda, object w, object vl, int ldvl, object vr, int ldvr )
		{
			int info = CheckEig( balanc, jobvl, jobvr, sense, n, lda );
			if ( info != 0 || n == 0 )
				return info;
			// The n x n column-major positions of a matrix with leading dimension ld.
			int[] Columns( int ld ) => Enumerable.Range( 0, n * n ).Select( k => k % n + k / n * ld ).ToArray();
			Matrix<Complex> A = Matrix<Complex>.Build.Dense( n, n, Get( a, Columns( lda ) ) );
			// MathNet's complex QR throws or loops on some exact zeros, so it gets Q^H*A*Q (Q = Q^H: a fixed reflection).
			Vector<Complex> q = Vector<Complex>.Build.Dense( n, k => new Complex( k + 1, 0.5 * k ) );
			Matrix<Complex> Q = Matrix<Complex>.Build.DenseIdentity( n ) - q.OuterProduct( q.Conjugate() ) * ( 2 / q.ConjugateDotProduct( q ) );
			Evd<Complex> evd;
			try
			{
				evd = ( Q * A * Q ).Evd();
			}
			catch ( NonConvergenceException )
			{
				return n;
			}
			Matrix<Complex> V = Q * evd.EigenVectors;
			Put( w, Seq( n, 1 ), evd.EigenValues.ToArray() );
			if ( jobvr == 'V' )
				Put( vr, Columns( ldvr ), Normalized( V ) );
			if ( jobvl == 'V' )
				Put( vl, Columns( ldvl ), Normalized( LeftVectors( A, evd.EigenValues, V ) ) );
			return 0;
		}

		// Column j is the left eigenvector u of lambda = w[j] (u^H*A = lambda*u^H), also for a
		// defective A: inverse iteration on A^H - conj(lambda)*I from the right vector V[:, j]. A^H is
		// reduced once to upper Hessenberg form H = Q^H*A^H*Q by Householder reflections; each vector
		// then takes one Hessenberg solve with H - conj(lambda)*I, where a pivot below delta (rounding
		// sized) is raised to delta so that an exactly singular shift is no problem. The solution's
		// residual is of the order of delta.
		private static Matrix<Complex> LeftVectors( Matrix<Complex> A, Vector<Complex> w, Matrix<Complex> V )
		{
			int n = A.RowCount;
			double norm = A.FrobeniusNorm();
			double delta = 1e-15 * ( norm > 0 ? norm : 1 );
			Complex[,] H = A.ConjugateTranspose().ToArray();
			var reflections = new List<Complex[]>();
			for ( int k = 0; k + 2 < n; k++ )
			{
				// v = x + e^(i arg x_0) |x| e_0 over rows k+1.., scaled to unit norm: I - 2 v v^H
				// zeroes column k of H below its subdiagonal.
				Complex[] v = new Complex[n];
				for ( int i = k + 1; i < n; i++ )
					v[i] = H[i, k];
				double length = Math.Sqrt( v.Sum( z => z.Magnitude * z.Magnitude ) );
				if ( length == 0 )
					continue;
				v[k + 1] += ( v[k + 1] == Complex.Zero ? Complex.One : v[k + 1] / v[k + 1].Magnitude ) * length;
				double scale = Math.Sqrt( v.Sum( z => z.Magnitude * z.Magnitude ) );
				for ( int i = k + 1; i < n; i++ )
					v[i] /= scale;
				for ( int c = 0; c < n; c++ )
				{
					Complex t = Complex.Zero;
					for ( int i = k + 1; i < n; i++ )
						t += Complex.Conjugate( v[i] ) * H[i, c];
					for ( int i = k + 1; i < n; i++ )
						H[i, c] -= 2 * v[i] * t;
				}
				for ( int r = 0; r < n; r++ )
				{
					Complex t = Complex.Zero;
					for ( int i = k + 1; i < n; i++ )
						t += H[r, i] * v[i];
					for ( int i = k + 1; i < n; i++ )
						H[r, i] -= 2 * t * Complex.Conjugate( v[i] );
				}
				reflections.Add( v );
			}

			Matrix<Complex> U = Matrix<Complex>.Build.Dense( n, n );
			for ( int j = 0; j < n; j++ )
			{
				Complex[] x = Reflect( reflections, V.Column( j ).ToArray(), false );
				Complex[,] T = (Complex[,])H.Clone();
				for ( int k = 0; k < n; k++ )
					T[k, k] -= Complex.Conjugate( w[j] );
				// Gaussian elimination of the subdiagonal with partial pivoting between rows k and k+1.
				for ( int k = 0; k + 1 < n; k++ )
				{
					if ( T[k + 1, k].Magnitude > T[k, k].Magnitude )
					{
						for ( int c = k; c < n; c++ )
						{
							Complex t = T[k, c]; T[k, c] = T[k + 1, c]; T[k + 1, c] = t;
						}
						Complex s = x[k]; x[k] = x[k + 1]; x[k + 1] = s;
					}
					if ( T[k, k].Magnitude < delta )
						T[k, k] = delta;
					Complex m = T[k + 1, k] / T[k, k];
					for ( int c = k; c < n; c++ )
						T[k + 1, c] -= m * T[k, c];
					x[k + 1] -= m * x[k];
				}
				for ( int k = n - 1; k >= 0; k-- )
				{
					if ( T[k, k].Magnitude < delta )
						T[k, k] = delta;
					for ( int c = k + 1; c < n; c++ )
						x[k] -= T[k, c] * x[c];
					x[k] /= T[k, k];
				}
				U.SetColumn( j, Reflect( reflections, x, true ) );
			}
			return U;
		}

		// Q^H*x (the reflections in order) or Q*x (backwards); each reflection is I - 2 v v^H.
		private static Complex[] Reflect( List<Complex[]> reflections, Complex[] x, bool backwards )
		{
			for ( int r = 0; r < reflections.Count; r++ )
			{
				Complex[] v = reflections[backwards ? reflections.Count - 1 - r : r];
				Complex t = Complex.Zero;
				for ( int i = 0; i < x.Length; i++ )
					t += Complex.Conjugate( v[i] ) * x[i];
				for ( int i = 0; i < x.Length; i++ )
					x[i] -= 2 * v[i] * t;
			}
			return x;
		}

		// The columns of V, column-major, scaled to unit norm with the largest component real.
		private static Complex[] Normalized( Matrix<Complex> V )
		{
			int n = V.RowCount;
			Complex[] z = V.ToColumnMajorArray();
			for ( int c = 0; c < V.ColumnCount; c++ )
			{
				int big = c * n;
				double sum = 0;
				for ( int i = c * n; i < c * n + n; i++ )
				{
					sum += z[i].Magnitude * z[i].Magnitude;
					if ( z[i].Magnitude > z[big].Magnitude )
						big = i;
				}
				if ( sum == 0 )
					continue;
				Complex scale = Complex.Conjugate( z[big] ) / ( z[big].Magnitude * Math.Sqrt( sum ) );
				for ( int i = c * n; i < c * n + n; i++ )
					z[i] *= scale;
			}
			return z;
		}

		// Stores complex vectors z (column-major, n x n) as real columns: the real part of a vector
		// with a real or positive-imaginary eigenvalue, and for the second of a pair the imaginary
		// part of the first.
		private static void PutSplit( Complex[] z, Vector<Complex> w, DoubleDataBlock v, int ld )
		{
			int n = w.Count;
			for ( int j = 0; j < n; j++ )
			{
				for ( int i = 0; i < n; i++ )
					v.Data[v.Offset + i + j * ld] = w[j].Imaginary < 0 ? z[( j - 1 ) * n + i].Imaginary : z[j * n + i].Real;
			}
		}

		#endregion
	}
}
