using MathNet.Numerics.LinearAlgebra;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// LU factorization of a square DoubleMatrix, for solving systems, inverting and the determinant.
  /// </summary>
  public class DoubleLUFact
  {
    private readonly LUFactCore<double> lu_;

    /// <summary>
    /// Factors A. Throws MatrixNotSquareException if A is not square. The flag tells whether the
    /// condition number will be asked for; what that needs is kept either way.
    /// </summary>
    public DoubleLUFact( DoubleMatrix A, bool conditionNumber )
    {
      lu_ = new LUFactCore<double>( Matrix<double>.Build.Dense( A.Rows, A.Cols,
        ( i, j ) => A[i, j] ) );
    }

    /// <summary>Solves A*x = b. Throws SingularMatrixException if A is singular.</summary>
    public DoubleVector Solve( DoubleVector b )
    {
      Vector<double> x = lu_.Solve( Vector<double>.Build.Dense( b.Length,
        i => b[i] ) );
      DoubleVector result = new DoubleVector( x.Count );
      for ( int i = 0; i < x.Count; i++ )
        result[i] = x[i];
      return result;
    }

    /// <summary>Solves A*X = B, column by column.</summary>
    public DoubleMatrix Solve( DoubleMatrix B )
    {
      return ToMatrix( lu_.Solve( Matrix<double>.Build.Dense( B.Rows, B.Cols,
        ( i, j ) => B[i, j] ) ) );
    }

    /// <summary>The inverse of A. Throws SingularMatrixException if A is singular.</summary>
    public DoubleMatrix Inverse()
    {
      return ToMatrix( lu_.Inverse() );
    }

    /// <summary>The determinant of A (zero when A is singular).</summary>
    public double Determinant()
    {
      return lu_.Determinant;
    }

    /// <summary>
    /// The condition number of A in the given norm. It is computed exactly from the inverse, so
    /// the estimate is exact too; a singular matrix gives infinity.
    /// </summary>
    public double ConditionNumber( NormType norm, bool estimate )
    {
      return lu_.ConditionNumber( norm );
    }

    private static DoubleMatrix ToMatrix( Matrix<double> m )
    {
      DoubleMatrix result = new DoubleMatrix( m.RowCount, m.ColumnCount );
      for ( int i = 0; i < m.RowCount; i++ )
        for ( int j = 0; j < m.ColumnCount; j++ )
          result[i, j] = m[i, j];
      return result;
    }
  }
}
