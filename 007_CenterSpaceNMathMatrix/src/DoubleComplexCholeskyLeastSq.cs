using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;
using NM = CenterSpace.NMath.Core.NMathFunctions;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Computes the Cholesky factorization for solving least squares problem.
  /// </summary>
  /// <remarks>
  /// Given an <formula inline="true">m\times n</formula> matrix <formula inline="true">A</formula>, where
  /// <formula inline="true">m &gt; n</formula> find the <formula inline="true">n</formula> vector <formula inline="true">x</formula> that
  /// solves
  /// <formula inline="true">min \parallel Ax - b\parallel<sub>2</sub></formula>.
  /// </remarks>
  /// <example>
  /// <code>
  ///
  /// double eps = 1e-8;
  /// DoubleComplexVector b = new DoubleComplexVector( 7, 1.2 );
  /// b[ 0 ] = new DoubleComplex( 8.0392, 0 );
  /// b[ 1 ] = new DoubleComplex( 1.1265, 0 );
  /// b[ 2 ] = new DoubleComplex( 3.1036, 0 );
  /// b[ 3 ] = new DoubleComplex( 2.0342, 0 );
  /// b[ 4 ] = new DoubleComplex( 7, 0 );
  /// b[ 5 ] = new DoubleComplex( 1, 0 );
  /// b[ 6 ] = new DoubleComplex( 2.00, 0 );
  /// DoubleComplexMatrix A = new DoubleComplexMatrix(7, 4);
  /// // set the lower and upper half of A
  /// A[ 0 , 0 ] = new DoubleComplex( 0.9501, 0 + eps );
  /// A[ 1 , 0 ] = new DoubleComplex( 0.2311, 0 + eps );
  /// A[ 2 , 0 ] = new DoubleComplex( 0.6068, 0 + eps );
  /// A[ 3 , 0 ] = new DoubleComplex( 0.4860, 0 + eps );
  /// A[ 4 , 0 ] = new DoubleComplex( 0.8913, 0, + eps );
  /// A[ 5 , 0 ] = new DoubleComplex( 0.7621, 0 + eps );
  /// A[ 6 , 0 ] = new DoubleComplex( 0.4565, 0 + eps );
  /// A[ 0 , 1 ] = new DoubleComplex( 0.2311, 0 + eps );
  /// A[ 1 , 1 ] = new DoubleComplex( 0.4860, 0 + eps );
  /// A[ 2 , 1 ] = new DoubleComplex( 0.8913, 0 + eps );
  /// A[ 3 , 1 ] = new DoubleComplex( 0.7621, 0 + eps );
  /// A[ 4 , 1 ] = new DoubleComplex( 0.4565, 0 + eps );
  /// A[ 5 , 1 ] = new DoubleComplex( 0.0185, 0 + eps );
  /// A[ 6 , 1 ] = new DoubleComplex( 0.8214, 0 + eps );
  /// A[ 0 , 2 ] = new DoubleComplex( 0.6068, 0 + eps );
  /// A[ 1 , 2 ] = new DoubleComplex( 0.8913, 0 + eps );
  /// A[ 2 , 2 ] = new DoubleComplex( 0.7621, 0 + eps );
  /// A[ 3 , 2 ] = new DoubleComplex( 0.4565, 0 + eps );
  /// A[ 4 , 2 ] = new DoubleComplex( 0.0185, 0 + eps );
  /// A[ 5 , 2 ] = new DoubleComplex( 0.82140, 0 + eps );
  /// A[ 6 , 2 ] = new DoubleComplex( 0.4447, 0 + eps );
  /// A[ 0 , 3 ] = new DoubleComplex( 0.4860, 0 + eps );
  /// A[ 1 , 3 ] = new DoubleComplex( 0.7621, 0 + eps );
  /// A[ 2 , 3 ] = new DoubleComplex( 0.4565, 0 + eps );
  /// A[ 3 , 3 ] = new DoubleComplex( 0.0185, 0 + eps );
  /// A[ 4 , 3 ] = new DoubleComplex( 0.8214, 0 + eps );
  /// A[ 5 , 3 ] = new DoubleComplex( 0.4447, 0 + eps );
  /// A[ 6 , 3 ] = new DoubleComplex( 0.6154, 0 + eps );
  /// 
  /// DoubleComplexCholeskyLeastSq chlsq = new DoubleComplexCholeskyLeastSq( A );
  /// DoubleComplexVector soln = chlsq.Solve( b );
  /// Assert.AreEqual( new DoubleComplex( -9.236581266e-03, -1.950060253e-01 ), soln[ 0 ] );
  /// Assert.AreEqual( new DoubleComplex( -4.988806132e-03, 2.595006186e-01 ), soln[ 1 ] );
  /// Assert.AreEqual( new DoubleComplex( 6.255534283e-01, 0 ), soln[ 2 ] );
  /// Assert.AreEqual( new DoubleComplex( 2.391881860e+00, 0 ), soln[ 3 ] );
  /// TestUtils.AssertIsTrue( chlsq.IsGood );
  /// TestUtils.AssertEqualTol( 0.0061820991, chlsq.ResidualNormSqr( b ), 1e-8 );
  ///
  /// </code>
  /// </example>
  [Serializable]
  public class DoubleComplexCholeskyLeastSq : ICloneable, ISerializable
  {
    #region Life Cycle

    /// <summary>
    /// Constructs a <see cref="DoubleComplexCholeskyLeastSq"/> object.
    /// </summary>
    public DoubleComplexCholeskyLeastSq()
    {
      // An empty 0 by 0 transpose gives Rows and Cols of zero until Factor is called, so Solve
      // rejects any nonempty right-hand side.
      AT_ = new DoubleComplexMatrix(0, 0);
      choleskyFact_ = new DoubleHermitianPDFact(); // empty fact
    }

    /// <summary>
    /// Constructs a <see cref="DoubleComplexCholeskyLeastSq"/> object given a matrix
    /// to factor.
    /// </summary>
    /// <param name="A">The matrix to factor.</param>
    public DoubleComplexCholeskyLeastSq( DoubleComplexMatrix A )
    {
      // The normal equations are formed here, so the Hermitian matrix is n by n, with n the column
      // count of A. The column count is normally below the row count, as in a 7 by 4 problem that
      // yields a 4 by 4 system.
      Factor( A );
    }

    #endregion Life Cycle

    #region ISerializable Members

    /// <summary>
    /// Deserializes a <see cref="DoubleComplexCholeskyLeastSq"/> object.
    /// </summary>
    /// <param name="si">The <see cref="SerializationInfo"/></param>
    /// <param name="ctx">The <see cref="StreamingContext"/>.</param>
    public DoubleComplexCholeskyLeastSq( SerializationInfo si, StreamingContext ctx )
    {
      // The keys must match those written in GetObjectData. The fact, solution and transpose are
      // read back as they were stored, and nothing is refactored.
      choleskyFact_ = (DoubleHermitianPDFact)si.GetValue( FactName, typeof( DoubleHermitianPDFact ) );
      soln_ = (DoubleComplexVector)si.GetValue( SolutionName, typeof( DoubleComplexVector ) );
      AT_ = (DoubleComplexMatrix)si.GetValue( ATransposeName, typeof( DoubleComplexMatrix ) );
    }

    #endregion

    #region Methods

    /// <summary>
    /// Number of rows in the original matrix.
    /// </summary>
    public int Rows
    {
      // AT_ holds the conjugate transpose of A, so the row count of A is the column count of AT_.
      get { return AT_.Cols; }
    }

    /// <summary>
    /// Number of columns in the original matrix.
    /// </summary>
    public int Cols
    {
      get { return AT_.Rows; }
    }

    /// <summary>
    /// Returns <c>true</c> if the matrix was factored withouth error.
    /// </summary>
    public bool IsGood
    {
      // This reflects only the Cholesky step on A^H A. When A has dependent columns, A^H A is not
      // positive definite and this reports false.
      get { return choleskyFact_.IsGood; }
    }

    /// <summary>
    /// Factors a matrix.
    /// </summary>
    /// <param name="A">The matrix to factor.</param>
    public void Factor( DoubleComplexMatrix A )
    {
      // The transpose is cloned so later changes to the caller's matrix do not change the stored
      // A^H used by Solve and ResidualVector.
      AT_ = (DoubleComplexMatrix)A.ConjTranspose().Clone();
      // A^H A is formed explicitly, which squares the condition number of A. For a 7 by 4 A this
      // gives a 4 by 4 matrix.
      DoubleHermitianMatrix M = new DoubleHermitianMatrix( NM.Product( AT_, A ) );
      choleskyFact_ = new DoubleHermitianPDFact( M );
    }

    /// <summary>
    /// Solves least squares problem for one right-hand side.
    /// </summary>
    /// <param name="b">The right-hand side vector.</param>
    /// <returns>The vector solution.</returns>
    public DoubleComplexVector Solve( DoubleComplexVector b )
    {
      // The right-hand side must have one entry per row of A, which is the column count of AT_.
      if( b.Length != Rows )
        throw new MismatchedSizeException( "Solve Cholesky Least Squares.",
          Rows, Cols, b.Length );

      // This forms A^H b, the right side of the normal equations A^H A x = A^H b.
      DoubleComplexVector v = NM.Product( AT_, b );
      // The solution is cached because ResidualVector and ResidualNormSqr use the last solved x,
      // not b's own solution.
      soln_ = choleskyFact_.Solve( v );
      return soln_;
    }
    /// <summary>
    /// Computes the residual vector.
    /// </summary>
    /// <param name="b">The right-hand size vector.</param>
    /// <returns>The residual vector.</returns>
    public DoubleComplexVector ResidualVector( DoubleComplexVector b )
    {
      // This computes (A^H)^H x - b = A x - b with the last cached solution. It is only meaningful
      // after Solve has been called with the same b.
      return NM.ConjTransposeProduct( AT_, soln_ ) - b;
    }
    /// <summary>
    /// Returns the norm-squared of the residual vector
    /// </summary>
    /// <param name="b">The right-hand side vector.</param>
    /// <returns>The norm-squared.</returns>
    public double ResidualNormSqr( DoubleComplexVector b )
    {
      DoubleComplexVector v = ResidualVector( b );

      // The sum of |v_i|^2 avoids a square root. For v = (3+4i), the result is 25.
      double rn = 0.0;
      for( int i = 0; i < v.Length; i++ )
        rn += v[ i ].Real * v[ i ].Real + v[ i ].Imag * v[ i ].Imag;
      return rn;
    }

    #endregion

    #region ICloneable Members
    /// <summary>
    /// Makes a deep copy of the <see cref="DoubleComplexCholeskyLeastSq"/> object.
    /// </summary>
    /// <returns>A deep copy of the object.</returns>
    public object Clone()
    {
      DoubleComplexCholeskyLeastSq c = new DoubleComplexCholeskyLeastSq();
      c.AT_ = (DoubleComplexMatrix)AT_.Clone();
      // An empty solution is replaced by a fresh empty vector instead of being cloned.
      if( soln_.Length > 0 )
        c.soln_ = (DoubleComplexVector)soln_.Clone();
      else
        c.soln_ = new DoubleComplexVector( 0 );
      c.choleskyFact_ = (DoubleHermitianPDFact)choleskyFact_.Clone();
      return c;

    }

    #endregion

    #region ISerializable Members
    /// <summary>
    /// Populate the <see cref="SerializationInfo"/> with the data needed to serialize
    /// the <see cref="DoubleComplexCholeskyLeastSq"/>.
    /// </summary>
    /// <param name="si">The <see cref="SerializationInfo"/>.</param>
    /// <param name="ctx">The <see cref="StreamingContext"/>.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // The key names are part of the serialized format, so renaming them breaks reading of
      // previously stored objects.
      si.AddValue( FactName, choleskyFact_, choleskyFact_.GetType() );
      si.AddValue( ATransposeName, AT_, AT_.GetType() );
      // A null solution is written as an empty vector, so deserialization never yields a null
      // soln_.
      if ( soln_ == null )
        soln_ = new DoubleComplexVector( 0 );
      si.AddValue( SolutionName, soln_, soln_.GetType() );
    }
    #endregion

    #region Private data
    private DoubleHermitianPDFact choleskyFact_;
    private DoubleComplexMatrix AT_;
    /// <summary>
    /// Starting with an empty vector lets Clone and serialization read Length before any Solve.
    /// </summary>
    private DoubleComplexVector soln_ = new DoubleComplexVector( 0 );
    private const string SolutionName = "Solution";
    private const string ATransposeName = "ATranspose";
    private const string FactName = "FactName";
    #endregion
  }
}
