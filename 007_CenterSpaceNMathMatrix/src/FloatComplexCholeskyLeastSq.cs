using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

#pragma warning disable 1591

// ReSharper disable CheckNamespace
namespace CenterSpace.NMath.Matrix
// ReSharper restore CheckNamespace
{

  /// <summary>
  /// Solve complex linear least squares problems using the normal equations.
  /// </summary>
  /// <remarks>
  /// <para>Given an m-by-n complex matrix <c>A</c>, with <c>m</c> &gt; <c>n</c>, the
  /// <c>LeastSquaresSolver</c> finds the vector <c>x</c> that minimizes the length
  /// of the vector <c>y</c> defined as</para>
  /// <para><c>y</c> = <c>b</c> - <c>A*x</c></para>
  /// <para>The solution <c>x</c> = <c>soln</c> satisfies the linear system</para>
  /// <para>AH*<c>b</c> - (AH*<c>A</c>) * <c>x</c> = <c>0</c></para>
  /// <para>where AH = A transposed with conjugated elements. If <c>A</c> has full
  /// rank, then the system is positive definite, and can be solved efficiently
  /// using Cholesky factorization.  Form <c>C</c> = AH*<c>A</c>, then solve the
  /// system</para>
  /// <para><c>C</c> * <c>x</c> = AH*<c>b</c></para>
  /// <para>This be done with either the <see cref="FloatComplexMatrix"/> <c>\</c>
  /// operator if <c>C</c> is positive semi-definite, or
  /// with the <strong>NMath</strong> Core library class <see
  /// cref="FloatHermitianPDFact"/>.</para>
  /// <para>The <consoleCode>CholeskyLeastSq</consoleCode> represents a
  /// complex linear least squares problem using the
  /// normal equations that is solved using Cholesky factorization.
  /// </para>
  /// </remarks>
  [Serializable]
  public class FloatComplexCholeskyLeastSq :
    ICloneable, ISerializable
  {
    /// <summary>
    /// These key strings are the names under which fields are written to and read from the
    /// serialization stream, so changing one breaks reading data saved earlier.
    /// </summary>
    private const string SolutionName = "Solution";
    private const string ATransposeName = "ATranspose";
    private const string FactName = "FactName";

    /// <summary>
    /// Holds the Cholesky factor of AH*A; IsGood is taken from this object, so it is the only
    /// validity flag the solver has.
    /// </summary>
    FloatHermitianPDFact choleskyFact_;
    /// <summary>
    /// Stores AH rather than A, so Rows and Cols are read swapped and Solve can form AH*b without
    /// transposing again.
    /// </summary>
    FloatComplexMatrix AT_;
    /// <summary>
    /// Starts as a zero-length vector, so ResidualVector before any Solve multiplies by an empty
    /// solution.
    /// </summary>
    FloatComplexVector soln_ = new FloatComplexVector(0);

    /// <summary>
    /// Creates an invalid <strong>FloatComplexCholeskyLeastSq</strong> object.
    /// </summary>
    public FloatComplexCholeskyLeastSq()
    {
      // An empty 0 x 0 AH gives Rows and Cols of 0 until Factor is called.
      AT_ = new FloatComplexMatrix(0, 0);
      choleskyFact_ = new FloatHermitianPDFact();
    }

    /// <summary>
    /// Creates a <strong>FloatComplexCholeskyLeastSq</strong> decomposition
    /// from the given matrix.
    /// </summary>
    /// <param name="A">A complex matrix.</param>
    public FloatComplexCholeskyLeastSq(FloatComplexMatrix A)
    {
      Factor(A);
    }

    /// <summary>
    /// Deserializes a <B>FloatComplexCholeskyLeastSq</B>.
    /// </summary>
    /// <param name="si">A <B>SerializationInfo</B> object.</param>
    /// <param name="ctx">A <B>StreamingContext</B> object.</param>
    public FloatComplexCholeskyLeastSq( SerializationInfo si, StreamingContext ctx )
    {
      choleskyFact_ = (FloatHermitianPDFact)
        si.GetValue( FactName, typeof( FloatHermitianPDFact ) );

      soln_ = (FloatComplexVector)
        si.GetValue( SolutionName, typeof( FloatComplexVector ) );

      AT_ = (FloatComplexMatrix)
        si.GetValue( ATransposeName, typeof( FloatComplexMatrix ) );
    }

    /// <summary>
    /// Indicates the number of rows in the matrix.
    /// </summary>
    public int Rows
    {
      get
      {
        // AT_ is n-by-m for an m-by-n A, so the row count of A is the column count of AT_.
        return AT_.Cols;
      }
    }

    /// <summary>
    /// Indicates the number of columns in the matrix.
    /// </summary>
    public int Cols
    {
      get
      {
        // Likewise the column count of A is the row count of AT_.
        return AT_.Rows;
      }
    }

    /// <summary>
    /// Indicates whether the solver is good.
    /// </summary>
    /// <value><see langword="true"/> if the <B>Factor</B> method has been
    /// called at least once.</value>
    public bool IsGood
    {
      get
      {
        return choleskyFact_.IsGood;
      }
    }

    /// <summary>
    /// Computes the decomposition of the matrix.
    /// </summary>
    /// <param name="A">A complex matrix.</param>
    public void Factor( FloatComplexMatrix A )
    {
      // form AH
      AT_ = (FloatComplexMatrix)A.ConjTranspose().Clone();

      // compute C=AH*A
      FloatHermitianMatrix C = new FloatHermitianMatrix( NMathFunctions.Product( AT_, A ) );

      // do Cholesky factorization of C=AT*A
      choleskyFact_ = new FloatHermitianPDFact( C );
    }

    /// <summary>
    /// Solve for the vector of unknowns minimizing the norm of the residual vector
    /// <c>y</c> = <c>b</c> - <c>A</c> * <c>x</c>.
    /// </summary>
    /// <param name="b">A complex vector.</param>
    /// <returns>The solution vector.</returns>
    public FloatComplexVector Solve( FloatComplexVector b )
    {
      // b must have one entry per row of A, because AH (n-by-m) multiplies it; for a 5-by-3 A, b
      // needs length 5.
      if ( b.Length != Rows )
      {
        throw new MismatchedSizeException(
          "Solve Cholesky Least Squares.", Rows, Cols, b.Length );
      }

      // Right-hand side of the normal equations, C*x = AH*b, of length Cols.
      FloatComplexVector rhs = NMathFunctions.Product( AT_, b );
      // The result is cached in soln_ so the residual methods can reuse it for the same b.
      soln_ = choleskyFact_.Solve( rhs );

      return soln_;
    }

    /// <summary>
    /// Returns the residual vector from the linear problem. Call this after
    /// you call a solve method that assigns a value to
    /// <strong>LeastSquaresSolver.Solution</strong>.
    /// </summary>
    /// <param name="b">Right hand side of the least squares problem.  This
    /// should be the same vector that was passed to the a solve method on this
    /// instance, otherwise the result is undefined.</param>
    public FloatComplexVector ResidualVector( FloatComplexVector b )
    {
      // The conjugate transpose of AT_ is A again, so this forms A*x - b, the negative of y = b -
      // A*x; its norm is the same.
      return (NMathFunctions.ConjTransposeProduct( AT_, soln_ ) - b);
    }

    /// <summary>
    /// Returns the square of the Euclidean norm of the residual vector from the
    /// linear problem. Call this after you call a solve method that
    /// assigns a value to <strong>LeastSquaresSolver.Solution</strong>.
    /// </summary>
    /// <param name="b">Right hand side of the least squares problem.  This
    /// should be the same vector that was passed to the a solve method on this
    /// instance, otherwise the result is undefined.</param>
    public float ResidualNormSqr( FloatComplexVector b )
    {
      FloatComplexVector resid = ResidualVector( b );

      // Accumulated in double to limit rounding when many float squares are summed, then narrowed
      // once on return.
      double sum = 0.0;
      for ( int i = 0; i < resid.Length; i++ )
      {
        // |z|^2 = Re^2 + Im^2 for each residual entry; for 3+4i this adds 25.
        sum += resid[i].Real*resid[i].Real + resid[i].Imag*resid[i].Imag;
      }
      return (float)sum;
    }

    /// <summary>
    /// Returns a copy of the object.
    /// </summary>
    /// <returns>An object.</returns>
    public object Clone()
    {
      FloatComplexCholeskyLeastSq clone =
        new FloatComplexCholeskyLeastSq();
      clone.AT_ = (FloatComplexMatrix)AT_.Clone();

      // An empty solution is replaced by a fresh zero-length vector instead of cloning it.
      if ( soln_.Length > 0 )
      {
        clone.soln_ = (FloatComplexVector)soln_.Clone();
      }
      else
      {
        clone.soln_ = new FloatComplexVector( 0 );
      }

      clone.choleskyFact_ = (FloatHermitianPDFact)choleskyFact_.Clone();

      return clone;
    }

    /// <summary>
    /// Serializes the specified instance.
    /// </summary>
    /// <param name="si">A <B>SerializationInfo</B> object.</param>
    /// <param name="ctx">A <B>StreamingContext</B> object.</param>
    /// <example>
    /// Serializes and persists an instance of <B>FloatComplexCholeskyLeastSq</B> as a
    /// binary stream.
    /// <para>In C#:</para>
    /// <code>
    /// FloatComplexCholeskyLeastSq choleskyLeastSq = new FloatComplexCholeskyLeastSq(A);
    /// Stream stream = File.Open( "dataFile.bin",
    ///                            FileMode.Create, FileAccess.Write );
    /// BinaryFormatter serializer =
    ///   new BinaryFormatter();
    /// serializer.Serialize( stream, choleskyLeastSq );
    /// stream.Close();
    /// </code>
    /// </example>

    public void GetObjectData(
    SerializationInfo si,
    StreamingContext ctx )
    {
      si.AddValue( FactName,
        choleskyFact_, choleskyFact_.GetType() );

      si.AddValue( ATransposeName,
        AT_, AT_.GetType() );

      // A null solution would make GetType throw, so it is replaced by an empty vector before
      // writing.
      if ( soln_ == null )
      {
        soln_ = new FloatComplexVector( 0 );
      }

      si.AddValue( SolutionName,
        soln_, soln_.GetType() );
    }
  }

}
