using System;
using System.Linq;
using CenterSpace.NMath.Core;
using Complex = System.Numerics.Complex;

namespace CenterSpace.NMath.MatrixKernel
{
	/// <summary>
	/// Products, triangular solves and diagonal fixes over the packed and banded storage of the
	/// structured matrices. Every routine takes the data blocks of one precision (float, double,
	/// FloatComplex or DoubleComplex) and works on them as double complex values. Strides count
	/// elements from the block's Offset; outputs without a stride argument are unit-stride.
	/// </summary>
	public partial class MatrixDotNetBlas
	{
		#region Triangular (upper packed by columns, lower packed by rows)

		/// <summary>x = U*x.</summary>
		public static void UpperTriangularProduct<B>( int n, B a, B x, int incx ) => TriProduct( true, n, a, 1, x, incx, x, incx );

		/// <summary>x = U*v, x unit-stride.</summary>
		public static void UpperTriangularProduct<B>( int n, B a, int inca, B v, int incv, B x ) => TriProduct( true, n, a, inca, v, incv, x, 1 );

		/// <summary>x = L*x.</summary>
		public static void LowerTriangularProduct<B>( int n, B a, B x, int incx ) => TriProduct( false, n, a, 1, x, incx, x, incx );

		/// <summary>x = L*v, x unit-stride.</summary>
		public static void LowerTriangularProduct<B>( int n, B a, int inca, B v, int incv, B x ) => TriProduct( false, n, a, inca, v, incv, x, 1 );

		/// <summary>Overwrites the n x nrhs matrix b (leading dimension ldb) with inv(U)*b. Returns 0, or
		/// the 1-based index of the first zero diagonal element.</summary>
		public static int SolvePackedUpperTriSystem<B>( int n, int nrhs, B a, B b, int ldb ) => TriSolve( true, n, nrhs, a, b, ldb );

		/// <summary>As SolvePackedUpperTriSystem, for a lower triangular matrix.</summary>
		public static int SolvePackedLowerTriSystem<B>( int n, int nrhs, B a, B b, int ldb ) => TriSolve( false, n, nrhs, a, b, ldb );

		/// <summary>Overwrites a with its inverse. Returns 0, or the 1-based index of the first zero
		/// diagonal element (a is then unchanged).</summary>
		public static int InverseOfPackedUpperTriSystem<B>( int n, B a ) => TriInverse( true, n, a );

		/// <summary>As InverseOfPackedUpperTriSystem, for a lower triangular matrix.</summary>
		public static int InverseOfPackedLowerTriSystem<B>( int n, B a ) => TriInverse( false, n, a );

		/// <summary>norm(U)*norm(inv(U)) for norm '1' (or 'O') or 'I'; infinity when U is singular, -1
		/// when the norm letter (argument 1) is illegal.</summary>
		public static float ConditionNumOfPackedUpperTriMat( sbyte norm, int n, FloatDataBlock a ) => (float)TriCond( norm, true, n, a );
		public static double ConditionNumOfPackedUpperTriMat( sbyte norm, int n, DoubleDataBlock a ) => TriCond( norm, true, n, a );
		public static float ConditionNumOfPackedUpperTriMat( sbyte norm, int n, FloatComplexDataBlock a ) => (float)TriCond( norm, true, n, a );
		public static double ConditionNumOfPackedUpperTriMat( sbyte norm, int n, DoubleComplexDataBlock a ) => TriCond( norm, true, n, a );

		/// <summary>As ConditionNumOfPackedUpperTriMat, for a lower triangular matrix.</summary>
		public static float ConditionNumOfPackedLowerTriMat( sbyte norm, int n, FloatDataBlock a ) => (float)TriCond( norm, false, n, a );
		public static double ConditionNumOfPackedLowerTriMat( sbyte norm, int n, DoubleDataBlock a ) => TriCond( norm, false, n, a );
		public static float ConditionNumOfPackedLowerTriMat( sbyte norm, int n, FloatComplexDataBlock a ) => (float)TriCond( norm, false, n, a );
		public static double ConditionNumOfPackedLowerTriMat( sbyte norm, int n, DoubleComplexDataBlock a ) => TriCond( norm, false, n, a );

		#endregion

		#region Symmetric and Hermitian (upper triangle packed by columns)

		/// <summary>y = A*x for a packed symmetric A; y unit-stride.</summary>
		public static void SymmetricProduct<B>( int n, B a, B x, int incx, B y ) => PackedProduct( false, false, n, a, 1, x, incx, y );

		/// <summary>y = A*x for a packed symmetric A of stride inca; y unit-stride.</summary>
		public static void SymmetricProduct<B>( int n, B a, int inca, B x, int incx, B y ) => PackedProduct( false, false, n, a, inca, x, incx, y );

		/// <summary>y = A*x for a packed Hermitian A; y unit-stride.</summary>
		public static void HermitianProduct<B>( int n, B a, B x, int incx, B y ) => PackedProduct( true, false, n, a, 1, x, incx, y );

		/// <summary>y = A*x, or y = transpose(A)*x when trans, for a packed Hermitian A of stride
		/// inca. The diagonal is used as stored.</summary>
		public static void HermitianProduct<B>( int n, B a, int inca, B x, int incx, B y, bool trans ) => PackedProduct( true, trans, n, a, inca, x, incx, y );

		/// <summary>Writes the n conjugated elements of a (stride inc) to b: the transpose of a
		/// packed Hermitian matrix.</summary>
		public static void Transpose<B>( int n, B a, int inc, B b ) => Put( b, Seq( n, 1 ), Get( a, Seq( n, inc ) ).Select( Complex.Conjugate ).ToArray() );

		/// <summary>The transpose of a Hermitian band matrix of half bandwidth hbw.</summary>
		public static void Transpose<B>( int order, B a, int inc, int hbw, B b ) => Transpose( order * ( hbw + 1 ), a, inc, b );

		public static bool PackedIsDiagonalReal<B>( int n, B a, int inc ) => Get( a, Diag( n, -1, inc ) ).All( z => z.Imaginary == 0 );

		/// <summary>Sets the imaginary parts of the diagonal to zero.</summary>
		public static void PackedMakeDiagonalReal<B>( int n, B a, int inc ) => MakeReal( a, Diag( n, -1, inc ) );

		#endregion

		#region Banded

		/// <summary>y = op(A)*x for the m x n band matrix A with kl sub- and ku superdiagonals, stored
		/// by columns with leading dimension kl+ku+1 (element (i,j) at j*(kl+ku+1)+ku+i-j). trans is
		/// 'N', 'T' or 'C'.</summary>
		public static void BandedProduct<B>( sbyte trans, int m, int n, int kl, int ku, B a, B x, int incx, B y, int incy )
		{
			int ld = kl + ku + 1;
			bool notrans = trans == 'N';
			Complex[] A = Get( a, Seq( n * ld, 1 ) ), X = Get( x, Seq( notrans ? n : m, incx ) );
			Complex[] Y = new Complex[notrans ? m : n];
			for ( int j = 0; j < n; j++ )
			{
				for ( int i = Math.Max( 0, j - ku ); i <= Math.Min( m - 1, j + kl ); i++ )
				{
					Complex aij = A[j * ld + ku + i - j];
					if ( notrans )
						Y[i] += aij * X[j];
					else
						Y[j] += ( trans == 'C' ? Complex.Conjugate( aij ) : aij ) * X[i];
				}
			}
			Put( y, Seq( Y.Length, incy ), Y );
		}

		/// <summary>y = A*x for the symmetric band matrix A of half bandwidth k, upper triangle stored
		/// by columns with leading dimension k+1.</summary>
		public static void SymBandedProduct<B>( int n, int k, B a, B x, int incx, B y, int incy ) => SymBandProduct( false, n, k, a, x, incx, y, incy );

		/// <summary>As SymBandedProduct, for a Hermitian band matrix.</summary>
		public static void HermitianBandedProduct<B>( int n, int k, B a, B x, int incx, B y, int incy ) => SymBandProduct( true, n, k, a, x, incx, y, incy );

		public static bool BandedIsDiagonalReal<B>( int n, B a, int inc, int hbw ) => Get( a, Diag( n, hbw, inc ) ).All( z => z.Imaginary == 0 );

		/// <summary>Sets the imaginary parts of the diagonal of a Hermitian band matrix to zero.</summary>
		public static void BandedMakeDiagonalReal<B>( int n, B a, int inc, int hbw ) => MakeReal( a, Diag( n, hbw, inc ) );

		#endregion

		#region Implementation

		// Index in the packed data of element (r,c) of a triangle, -1 outside it. Lower triangles
		// are packed by rows, which is the upper column packing of the transpose.
		private static int TriIndex( bool upper, int r, int c )
		{
			if ( !upper )
			{
				int t = r; r = c; c = t;
			}
			return r <= c ? c * ( c + 1 ) / 2 + r : -1;
		}

		private static void TriProduct( bool upper, int n, object a, int inca, object v, int incv, object x, int incx )
		{
			Complex[] A = Get( a, Seq( n * ( n + 1 ) / 2, inca ) ), V = Get( v, Seq( n, incv ) ), X = new Complex[n];
			for ( int i = 0; i < n; i++ )
			{
				for ( int j = 0; j < n; j++ )
				{
					int k = TriIndex( upper, i, j );
					if ( k >= 0 )
						X[i] += A[k] * V[j];
				}
			}
			Put( x, Seq( n, incx ), X );
		}

		// Solves T*b = b in place by substitution.
		private static int TriSolve( bool upper, int n, Complex[] A, Complex[] b )
		{
			for ( int i = 0; i < n; i++ )
			{
				if ( A[TriIndex( upper, i, i )] == Complex.Zero )
					return i + 1;
			}
			for ( int s = 0; s < n; s++ )
			{
				int i = upper ? n - 1 - s : s;
				Complex sum = b[i];
				for ( int j = upper ? i + 1 : 0; j < ( upper ? n : i ); j++ )
					sum -= A[TriIndex( upper, i, j )] * b[j];
				b[i] = sum / A[TriIndex( upper, i, i )];
			}
			return 0;
		}

		private static int TriSolve( bool upper, int n, int nrhs, object a, object b, int ldb )
		{
			Complex[] A = Get( a, Seq( n * ( n + 1 ) / 2, 1 ) );
			for ( int c = 0; c < nrhs; c++ )
			{
				int[] p = Seq( n, 1 ).Select( i => i + c * ldb ).ToArray();
				Complex[] col = Get( b, p );
				int info = TriSolve( upper, n, A, col );
				if ( info != 0 )
					return info;
				Put( b, p, col );
			}
			return 0;
		}

		// The inverse of a packed triangle, packed the same way; null when singular.
		private static Complex[] TriInverse( bool upper, int n, Complex[] A, out int info )
		{
			Complex[] inv = new Complex[A.Length];
			for ( int c = 0; c < n; c++ )
			{
				Complex[] e = new Complex[n];
				e[c] = Complex.One;
				info = TriSolve( upper, n, A, e );
				if ( info != 0 )
					return null;
				for ( int r = 0; r < n; r++ )
				{
					int k = TriIndex( upper, r, c );
					if ( k >= 0 )
						inv[k] = e[r];
				}
			}
			info = 0;
			return inv;
		}

		private static int TriInverse( bool upper, int n, object a )
		{
			Complex[] inv = TriInverse( upper, n, Get( a, Seq( n * ( n + 1 ) / 2, 1 ) ), out int info );
			if ( info == 0 )
				Put( a, Seq( inv.Length, 1 ), inv );
			return info;
		}

		private static double TriCond( sbyte norm, bool upper, int n, object a )
		{
			char kind = char.ToUpper( (char)norm );
			if ( kind != '1' && kind != 'O' && kind != 'I' )
				return -1;
			Complex[] A = Get( a, Seq( n * ( n + 1 ) / 2, 1 ) );
			Complex[] inv = TriInverse( upper, n, A, out int info );
			if ( info != 0 )
				return double.PositiveInfinity;
			return TriNorm( kind == 'I', upper, n, A ) * TriNorm( kind == 'I', upper, n, inv );
		}

		// The largest row sum (infinity norm) or column sum (one norm) of magnitudes.
		private static double TriNorm( bool byRows, bool upper, int n, Complex[] A )
		{
			double max = 0;
			for ( int i = 0; i < n; i++ )
			{
				double sum = 0;
				for ( int j = 0; j < n; j++ )
				{
					int k = byRows ? TriIndex( upper, i, j ) : TriIndex( upper, j, i );
					if ( k >= 0 )
						sum += A[k].Magnitude;
				}
				max = Math.Max( max, sum );
			}
			return max;
		}

		private static void PackedProduct( bool hermitian, bool trans, int n, object a, int inca, object x, int incx, object y )
		{
			Complex[] A = Get( a, Seq( n * ( n + 1 ) / 2, inca ) ), X = Get( x, Seq( n, incx ) ), Y = new Complex[n];
			for ( int i = 0; i < n; i++ )
			{
				for ( int j = 0; j < n; j++ )
				{
					int r = trans ? j : i, c = trans ? i : j;
					Complex arc = r <= c ? A[c * ( c + 1 ) / 2 + r] : A[r * ( r + 1 ) / 2 + c];
					Y[i] += ( hermitian && r > c ? Complex.Conjugate( arc ) : arc ) * X[j];
				}
			}
			Put( y, Seq( n, 1 ), Y );
		}

		private static void SymBandProduct( bool hermitian, int n, int k, object a, object x, int incx, object y, int incy )
		{
			Complex[] A = Get( a, Seq( n * ( k + 1 ), 1 ) ), X = Get( x, Seq( n, incx ) ), Y = new Complex[n];
			for ( int j = 0; j < n; j++ )
			{
				for ( int i = Math.Max( 0, j - k ); i <= j; i++ )
				{
					Complex aij = A[j * ( k + 1 ) + k + i - j];
					Y[i] += aij * X[j];
					if ( i != j )
						Y[j] += ( hermitian ? Complex.Conjugate( aij ) : aij ) * X[i];
				}
			}
			Put( y, Seq( n, incy ), Y );
		}

		private static void MakeReal( object a, int[] p ) => Put( a, p, Get( a, p ).Select( z => new Complex( z.Real, 0 ) ).ToArray() );

		// Positions of n elements of stride inc.
		private static int[] Seq( int n, int inc ) => Enumerable.Range( 0, n ).Select( i => i * inc ).ToArray();

		// Positions of the diagonal of a packed (hbw < 0) or band (half bandwidth hbw) storage.
		private static int[] Diag( int n, int hbw, int inc ) =>
			Enumerable.Range( 0, n ).Select( c => ( hbw < 0 ? c * ( c + 3 ) / 2 : c * ( hbw + 1 ) + hbw ) * inc ).ToArray();

		// Reads the elements at positions p (from the block's Offset) of any of the four data blocks.
		private static Complex[] Get( object block, int[] p )
		{
			switch ( block )
			{
				case FloatDataBlock f: return p.Select( i => (Complex)f.Data[f.Offset + i] ).ToArray();
				case DoubleDataBlock d: return p.Select( i => (Complex)d.Data[d.Offset + i] ).ToArray();
				case FloatComplexDataBlock fc: return p.Select( i => new Complex( fc.Data[fc.Offset + i].Real, fc.Data[fc.Offset + i].Imag ) ).ToArray();
				default:
					DoubleComplexDataBlock dc = (DoubleComplexDataBlock)block;
					return p.Select( i => new Complex( dc.Data[dc.Offset + i].Real, dc.Data[dc.Offset + i].Imag ) ).ToArray();
			}
		}

		// Writes z to positions p of the block; real blocks take the real parts.
		private static void Put( object block, int[] p, Complex[] z )
		{
			for ( int k = 0; k < p.Length; k++ )
			{
				switch ( block )
				{
					case FloatDataBlock f: f.Data[f.Offset + p[k]] = (float)z[k].Real; break;
					case DoubleDataBlock d: d.Data[d.Offset + p[k]] = z[k].Real; break;
					case FloatComplexDataBlock fc: fc.Data[fc.Offset + p[k]] = new FloatComplex( z[k].Real, z[k].Imaginary ); break;
					default:
						DoubleComplexDataBlock dc = (DoubleComplexDataBlock)block;
						dc.Data[dc.Offset + p[k]] = new DoubleComplex( z[k].Real, z[k].Imaginary );
						break;
				}
			}
		}

		#endregion
	}
}
