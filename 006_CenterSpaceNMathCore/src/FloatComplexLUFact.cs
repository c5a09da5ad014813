using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// LU factorization of a square FloatComplexMatrix, for solving systems, inverting and the determinant.
  /// </summary>
  public class FloatComplexLUFact
  {
    private readonly LUFactCore<Complex32> lu_;

    /// <summary>
    /// Factors A. Throws MatrixNotSquareException if A is not square. The flag tells whether the
    /// condition number will be asked for; what that needs is kept either way.
    /// </summary>
    public FloatComplexLUFact( FloatComplexMatrix A, bool conditionNumber )
    {
      lu_ = new LUFactCore<Complex32>( Matrix<Complex32>.Build.Dense( A.Rows, A.Cols,
        ( i, j ) => ToComplex( A[i, j] ) ) );
    }

    /// <summary>Solves A*x = b. Throws SingularMatrixException if A is singular.</summary>
    public FloatComplexVector Solve( FloatComplexVector b )
    {
      Vector<Complex32> x = lu_.Solve( Vector<Complex32>.Build.Dense( b.Length,
        i => ToComplex( b[i] ) ) );
      FloatComplexVector result = new FloatComplexVector( x.Count );
      for ( int i = 0; i < x.Count; i++ )
        result[i] = ToFloatComplex( x[i] );
      return result;
    }

    /// <summary>Solves A*X = B, column by column.</summary>
    public FloatComplexMatrix Solve( FloatComplexMatrix B )
    {
      return ToMatrix( lu_.Solve( Matrix<Complex32>.Build.Dense( B.Rows, B.Cols,
        ( i, j ) => ToComplex( B[i, j] ) ) ) );
    }

    /// <summary>The inverse of A. Throws SingularMatrixException if A is singular.</summary>
    public FloatComplexMatrix Inverse()
    {
      return ToMatrix( lu_.Inverse() );
    }

    /// <summary>The determinant of A (zero when A is singular).</summary>
    public FloatComplex Determinant()
    {
      Complex32 d = lu_.Determinant;
      return ToFloatComplex( d );
    }

    /// <summary>
    /// The condition number of A in the given norm. It is computed exactly from the inverse, so
    /// the estimate is exact too; a singular matrix gives infinity.
    /// </summary>
    public float ConditionNumber( NormType norm, bool estimate )
    {
      return (float) lu_.ConditionNumber( norm );
    }

    private static FloatComplexMatrix ToMatrix( Matrix<Complex32> m )
    {
      FloatComplexMatrix result = new FloatComplexMatrix( m.RowCount, m.ColumnCount );
      for ( int i = 0; i < m.RowCount; i++ )
        for ( int j = 0; j < m.ColumnCount; j++ )
          result[i, j] = ToFloatComplex( m[i, j] );
      return result;
    }

    private static Complex32 ToComplex( FloatComplex c ) => new Complex32( c.Real, c.Imag );

    private static FloatComplex ToFloatComplex( Complex32 c ) => new FloatComplex( c.Real, c.Imaginary );
  }
}
