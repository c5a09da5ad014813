using MathNet.Numerics.LinearAlgebra;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// LU factorization of a square FloatMatrix, for solving systems, inverting and the determinant.
  /// </summary>
  public class FloatLUFact
  {
    private readonly LUFactCore<float> lu_;

    /// <summary>
    /// Factors A. Throws MatrixNotSquareException if A is not square. The flag tells whether the
    /// condition number will be asked for; what that needs is kept either way.
    /// </summary>
    public FloatLUFact( FloatMatrix A, bool conditionNumber )
    {
      lu_ = new LUFactCore<float>( Matrix<float>.Build.Dense( A.Rows, A.Cols,
        ( i, j ) => A[i, j] ) );
    }

    /// <summary>Solves A*x = b. Throws SingularMatrixException if A is singular.</summary>
    public FloatVector Solve( FloatVector b )
    {
      Vector<float> x = lu_.Solve( Vector<float>.Build.Dense( b.Length,
        i => b[i] ) );
      FloatVector result = new FloatVector( x.Count );
      for ( int i = 0; i < x.Count; i++ )
        result[i] = x[i];
      return result;
    }

    /// <summary>Solves A*X = B, column by column.</summary>
    public FloatMatrix Solve( FloatMatrix B )
    {
      return ToMatrix( lu_.Solve( Matrix<float>.Build.Dense( B.Rows, B.Cols,
        ( i, j ) => B[i, j] ) ) );
    }

    /// <summary>The inverse of A. Throws SingularMatrixException if A is singular.</summary>
    public FloatMatrix Inverse()
    {
      return ToMatrix( lu_.Inverse() );
    }

    /// <summary>The determinant of A (zero when A is singular).</summary>
    public float Determinant()
    {
      return lu_.Determinant;
    }

    /// <summary>
    /// The condition number of A in the given norm. It is computed exactly from the inverse, so
    /// the estimate is exact too; a singular matrix gives infinity.
    /// </summary>
    public float ConditionNumber( NormType norm, bool estimate )
    {
      return (float) lu_.ConditionNumber( norm );
    }

    private static FloatMatrix ToMatrix( Matrix<float> m )
    {
      FloatMatrix result = new FloatMatrix( m.RowCount, m.ColumnCount );
      for ( int i = 0; i < m.RowCount; i++ )
        for ( int j = 0; j < m.ColumnCount; j++ )
          result[i, j] = m[i, j];
      return result;
    }
  }
}
