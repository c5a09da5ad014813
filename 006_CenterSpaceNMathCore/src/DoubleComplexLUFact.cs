using MathNet.Numerics.LinearAlgebra;
using Complex = System.Numerics.Complex;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// LU factorization of a square DoubleComplexMatrix, for solving systems, inverting and the determinant.
  /// </summary>
  public class DoubleComplexLUFact
  {
    private readonly LUFactCore<Complex> lu_;

    /// <summary>
    /// Factors A. Throws MatrixNotSquareException if A is not square. The flag tells whether the
    /// condition number will be asked for; what that needs is kept either way.
    /// </summary>
    public DoubleComplexLUFact( DoubleComplexMatrix A, bool conditionNumber )
    {
      lu_ = new LUFactCore<Complex>( Matrix<Complex>.Build.Dense( A.Rows, A.Cols,
        ( i, j ) => ToComplex( A[i, j] ) ) );
    }

    /// <summary>Solves A*x = b. Throws SingularMatrixException if A is singular.</summary>
    public DoubleComplexVector Solve( DoubleComplexVector b )
    {
      Vector<Complex> x = lu_.Solve( Vector<Complex>.Build.Dense( b.Length,
        i => ToComplex( b[i] ) ) );
      DoubleComplexVector result = new DoubleComplexVector( x.Count );
      for ( int i = 0; i < x.Count; i++ )
        result[i] = ToDoubleComplex( x[i] );
      return result;
    }

    /// <summary>Solves A*X = B, column by column.</summary>
    public DoubleComplexMatrix Solve( DoubleComplexMatrix B )
    {
      return ToMatrix( lu_.Solve( Matrix<Complex>.Build.Dense( B.Rows, B.Cols,
        ( i, j ) => ToComplex( B[i, j] ) ) ) );
    }

    /// <summary>The inverse of A. Throws SingularMatrixException if A is singular.</summary>
    public DoubleComplexMatrix Inverse()
    {
      return ToMatrix( lu_.Inverse() );
    }

    /// <summary>The determinant of A (zero when A is singular).</summary>
    public DoubleComplex Determinant()
    {
      Complex d = lu_.Determinant;
      return ToDoubleComplex( d );
    }

    /// <summary>
    /// The condition number of A in the given norm. It is computed exactly from the inverse, so
    /// the estimate is exact too; a singular matrix gives infinity.
    /// </summary>
    public double ConditionNumber( NormType norm, bool estimate )
    {
      return lu_.ConditionNumber( norm );
    }

    private static DoubleComplexMatrix ToMatrix( Matrix<Complex> m )
    {
      DoubleComplexMatrix result = new DoubleComplexMatrix( m.RowCount, m.ColumnCount );
      for ( int i = 0; i < m.RowCount; i++ )
        for ( int j = 0; j < m.ColumnCount; j++ )
          result[i, j] = ToDoubleComplex( m[i, j] );
      return result;
    }

    private static Complex ToComplex( DoubleComplex c ) => new Complex( c.Real, c.Imag );

    private static DoubleComplex ToDoubleComplex( Complex c ) => new DoubleComplex( c.Real, c.Imaginary );
  }
}
