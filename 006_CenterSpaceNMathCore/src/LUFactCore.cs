using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The work shared by the four LU factorization classes: MathNet.Numerics factors the matrix,
  /// and this class adds the size and singularity checks the callers expect.
  /// </summary>
  internal sealed class LUFactCore<T> where T : struct, IEquatable<T>, IFormattable
  {
    private readonly Matrix<T> a_;
    private readonly LU<T> lu_;

    /// <summary>True when a pivot of U is exactly zero.</summary>
    internal readonly bool IsSingular;

    internal LUFactCore( Matrix<T> a )
    {
      if ( a.RowCount != a.ColumnCount )
        throw new MatrixNotSquareException( "LU factorization", a.RowCount, a.ColumnCount );
      a_ = a;
      lu_ = a.LU();
      IsSingular = lu_.U.Diagonal().Any( d => d.Equals( default( T ) ) );
    }

    internal T Determinant => lu_.Determinant;

    internal Vector<T> Solve( Vector<T> b )
    {
      if ( b.Count != a_.RowCount )
        throw new MismatchedSizeException( "Solving a linear system", a_.RowCount, b.Count );
      CheckNotSingular();
      return lu_.Solve( b );
    }

    internal Matrix<T> Solve( Matrix<T> b )
    {
      if ( b.RowCount != a_.RowCount )
        throw new MismatchedSizeException( "Solving a linear system", a_.RowCount, a_.ColumnCount,
          b.RowCount, b.ColumnCount );
      CheckNotSingular();
      return lu_.Solve( b );
    }

    internal Matrix<T> Inverse()
    {
      CheckNotSingular();
      return lu_.Inverse();
    }

    /// <summary>
    /// ||A|| * ||inverse of A|| in the given norm, computed exactly; infinite for a singular matrix.
    /// </summary>
    internal double ConditionNumber( NormType norm )
    {
      if ( IsSingular )
        return double.PositiveInfinity;
      Matrix<T> inv = lu_.Inverse();
      return norm == NormType.OneNorm ? a_.L1Norm() * inv.L1Norm() : a_.InfinityNorm() * inv.InfinityNorm();
    }

    private void CheckNotSingular()
    {
      if ( IsSingular )
        throw new SingularMatrixException( "The matrix is singular." );
    }
  }
}
