using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

/// <summary>
/// Solve linear least squares problem via singular value decomposition.
/// </summary>
/// <remarks>
/// <para><b>Overview</b>
/// </para>
///  
/// <para>Given an overdetermined system of linear equations, @e Ax = @e b,
/// where @e A has dimensions m by n and @e b is m-vector, SVD least
/// squares finds the vector @e x that minimizes the <i>2</i>-norm of @e
/// Ax - @e b = @e r. If @e A does not have full rank, the least squares
/// solution may still be found and is the one with minimum <i>2</i>-norm,
/// i.e. the solution of minimum <i>2</i>-norm represents the best fit to
/// @e A that can be computed. If one or more of the singular values of
/// @e A is zero, then @e A is said to be rank deficient (this is equivalent
/// to saying the nullspace is non-trivial, or the rank is less than the
/// number of columns of @e A).
/// </para>
/// 
/// <para><b>Getting a Singular Value Decomposition</b>
/// </para>
///  
/// <para>The <b>FloatSVDLeastSq</b> class uses <see
/// cref="T:CenterSpace.NMath.Matrix.FloatSVDecomp"/>, a singular value decomposition,
/// to solve overdetermined systems in a least squares sense.
/// </para>
/// 
/// <para>You can use <see
/// cref="T:CenterSpace.NMath.Matrix.FloatSVDecompServer"/>
/// directly, to get the singular value decomposition of @e A. This
/// decomposition will provide the elements needed for calculating and
/// analyzing the least squares solution; in particular, the rank of @e A
/// (which closely tracks the condition number).
/// </para>
/// 
/// <para>Although <b>FloatSVDLeastSq</b> uses <see cref="T:CenterSpace.NMath.Matrix.FloatSVDecomp"/>
/// internally, it allows you to specify a tolerance to truncate the
/// singular value decomposition. Truncation eliminates small singular
/// values, which could cause numerical problems or non-trivial nullspaces
/// (SVD perturbation theory says that for large condition numbers, a small
/// change in @i {any} of the entries of A causes a unknown change in the
/// singular values).
/// </para>
/// 
/// <para>When solving least squares problems using SVD, keep in mind that the
/// residual sum-of-squares is the sum of the squares of the singular values
/// we truncate away.
/// </para>
/// 
/// <para><b>Constructing FloatSVDLeastSq objects</b>
/// </para>
/// 
/// <para>A FloatSVDLeastSq object can be constructed by calling one of the
/// three constructors below. If a matrix, <i>A</i>, is given to the constructor,
/// the matrix is factored using singular value decomposition. 
/// 
/// </para>
/// <para>Once the factoring has been completed, calls to <see cref="M:CenterSpace.NMath.Matrix.FloatSVDLeastSq.Solve(CenterSpace.NMath.Core.FloatVector)"/>
/// can be made to find the least squares solution to 
/// <i> Ax </i> = <i> b</i>.</para>  
/// 
/// <para>The factorization can also be done by calling <see cref="M:CenterSpace.NMath.Matrix.FloatSVDLeastSq.Factor(CenterSpace.NMath.Core.FloatMatrix)"/>.
/// </para>
/// 
/// <para><b>Why Use FloatSVDLeastSq</b>
/// </para>
///  
/// <para>Although SVD is one of the better algorithms for solving
/// least-squares problems, there are reasons why you might want to use <see cref="T:CenterSpace.NMath.Matrix.FloatLQLeastSq"/>,
/// <see cref="T:CenterSpace.NMath.Matrix.FloatQRLeastSq"/>, or <see cref="T:CenterSpace.NMath.Matrix.FloatCholeskyFactor"/>. The latter three
/// algorithms compute solutions faster, and SVD is only <i>guaranteed</i>
/// to compute solutions to <i>all</i> rank-deficient problems. SVD is
/// useful because it can systematically track the conditioning of the
/// least-squares problem.
/// </para>
/// </remarks>
[Serializable]
public class FloatSVDLeastSq : ICloneable, ISerializable
{
  /// <summary>
  /// Default constructor.
  /// </summary>
  public FloatSVDLeastSq()
  {
    decomp_ = new FloatSVDecomp();
  }

  /// <summary>
  /// FloatSVDLeastSq constructor. 
  /// </summary>
  /// <param name="A">The matrix to factor.</param>
  /// <remarks>Computes a SVD of @e A. No truncation of the decomposition
  /// will be done. If the original matrix or its singular values are
  /// perturbed by rounding error or measurement error, a meaningful
  /// solution vector may not be computable. For those cases, use the other
  /// constructor and specify a <c>tolerance</c> for the truncation.
  /// </remarks>
  public FloatSVDLeastSq( FloatMatrix A )
  {
    // A tolerance of 0 fails the positive test in Factor, so no singular values are truncated.
    Factor( A, 0 );
  }

  /// <summary>
  /// FloatSVDLeastSq constructor.
  /// </summary>
  /// <param name="A">The matrix to be factored.</param>
  /// <param name="tolerance">The value used for truncation.</param>
  /// <remarks>Computes a SVD of @e A. Truncates the decomposition
  /// by eliminating any singular values less than or equal to some
  /// <c>tolerance</c> you specify. </remarks>
  public FloatSVDLeastSq( FloatMatrix A, float tolerance )
  {
    Factor( A, tolerance );
  }

  // for remoting
  /// <summary>
  /// Serialization constructor.
  /// </summary>
  public FloatSVDLeastSq( SerializationInfo si, StreamingContext ctx )
  {
    // Reads back the two entries written by GetObjectData; the solution is stored as an empty
    // vector rather than null.
    soln_ = (FloatVector) si.GetValue( SolutionName, typeof(FloatVector) );
    decomp_ = (FloatSVDecomp) si.GetValue( SVDecompName,
      typeof(FloatSVDecomp) );
  }

  /// <summary>
  /// A accessor.
  /// </summary>
  public int Rows
  {
    get { return decomp_.Rows; }
  }
  /// <summary>
  /// A accessor.
  /// </summary>
  public int Cols
  {
    get { return decomp_.Cols; }
  }
  /// <summary>
  /// A accessor.
  /// </summary>
  public int Rank
  {
    get { return decomp_.Rank; }
  }
  /// <summary>
  /// Returns true of the data are suitable for computing a solution.
  /// </summary>
  public bool IsGood
  {
    get
    {
      // Fewer rows than columns leaves the system underdetermined, and a rank below the column
      // count means a singular value was zero or truncated; either case makes Solve throw.
      if ( Rows < Cols || Rank < Cols )
        return false;
      else
        return true;
    }
  }
  /// <summary>
  /// A accessor.
  /// </summary>
  public bool Fail
  {
    get { return decomp_.Fail; }
  }
  /// <summary>
  /// Factors matrix <c>A</c>.
  /// </summary>
  /// <param name="A">Matrix to factor.</param>
  /// <param name="tolerance">Truncation tolerance.</param>
  public void Factor( FloatMatrix A, float tolerance )
  {
    // Replaces any earlier decomposition, but soln_ is kept and still holds the last solution
    // until Solve runs again.
    decomp_ = new FloatSVDecomp( A );
    // Only a positive tolerance triggers truncation, so 0 and negative values keep the full
    // decomposition.
    if ( tolerance > 0 ) 
      decomp_.Truncate( tolerance );
  }
  /// <summary>
  /// Factors a matrix with default truncation.
  /// </summary>
  /// <param name="A">Matrix to factor.</param>
  public void Factor( FloatMatrix A )
  {
    Factor( A, 0 );
  }

  /// <summary>
  /// Solves for <i>x</i> in the system of equation <i>Ax</i> = <i>b</i>, finding the solution that minimizes the two-norm of <i>r</i>,
  /// where <i>r</i> = <i>Ax</i> - <i>b</i>.
  /// </summary>
  /// <param name="b">Vector to be solved for</param>
  /// <returns>Solution vector</returns>
  /// <exception cref="T:CenterSpace.NMath.Core.MismatchedSizeException">If @e b with length not equal to @e Rows.
  /// </exception>
  /// <exception cref="T:CenterSpace.NMath.Core.SingularMatrixException">If matrix A is singular
  /// or @e Rows are less than the @e Cols.
  /// </exception>
  public FloatVector Solve( FloatVector b )
  {
    // The right-hand side must have one entry per row of A, or the product with the left singular
    // vectors cannot be formed.
    if ( b.Length != Rows ) 
      throw new MismatchedSizeException(
        "Solve SVD Least Squares.",
        Rows, 
        Cols, 
        b.Length );

    // Full column rank is needed because the next step divides by every singular value; a zero
    // value would produce infinities.
    if ( Rank < Cols ) 
      throw new SingularMatrixException(
        "Solve SVD Least squares: Matrix does not have full rank." );

    // Computes x = V * (U' b / w) elementwise. For example, with U' b = (6, 2) and singular values
    // (3, 1), the scaled vector is (2, 2) before V is applied.
    FloatVector temp = NMathFunctions.TransposeProduct( decomp_.LeftVectors, b );
    // The result is cached in soln_, which ResidualVector and ResidualNormSqr use afterwards.
    soln_ = NMathFunctions.Product( decomp_.RightVectors, 
      temp / decomp_.SingularValues );
    return soln_;
  }

  /// <summary>
  /// Returns the difference between the data and the fitted values.
  /// </summary>
  /// <param name="b">Data used to find the least squares solution.</param>
  /// <returns>Difference between the data and the fit.</returns>
  public FloatVector ResidualVector( FloatVector b )
  {
    // A * solution - b
    // U * W * V' * x

    FloatVector temp = 
      NMathFunctions.TransposeProduct( decomp_.RightVectors, soln_ ) * 
      decomp_.SingularValues;
    // Rebuilds A x as U * (w .* (V' x)) from the stored solution, so Solve must run first;
    // otherwise soln_ is empty or left from an earlier system.
    return NMathFunctions.Product( decomp_.LeftVectors, temp ) - b;
  }

/// <summary>
/// The residual sum of squares.
/// </summary>
/// <param name="b">Data used to find the least squares solution.</param>
/// <returns>The residual sum of squares.</returns>
  public float ResidualNormSqr( FloatVector b )
  {
    FloatVector temp = ResidualVector( b );
    // Sums in double so the squares of many float residuals lose less precision; the total is cast
    // back to float only at the end.
    double res = 0;
    for ( int i = 0; i < temp.Length; i++ )
      res += temp[i] * temp[i];

    return (float)res;
  }

  /// <summary>
  /// Make a copy of this object.
  /// </summary>
  /// <returns>A copy of this object.</returns>
  public object Clone()
  {
    FloatSVDLeastSq other = new FloatSVDLeastSq();
    other.decomp_ = (FloatSVDecomp) decomp_.Clone();
    
    // An empty solution gets a new empty vector instead of a cloned one, so the copy never shares
    // soln_ with this object.
    if ( soln_.Length > 0 )
      other.soln_ = (FloatVector) soln_.Clone();
    else
      other.soln_ = new FloatVector( 0 );

    return other;
  }


  /// <summary>
  /// Put FloatSVDLeastSq data into a serialization stream.
  /// </summary>
  /// <param name="si">Serialization info.</param>
  /// <param name="ctx">Streaming context.</param>
  public void GetObjectData( SerializationInfo si, StreamingContext ctx )
  {
    si.AddValue( SVDecompName, decomp_, decomp_.GetType() );
    // Null is stored as an empty vector, so deserialization always produces a non-null solution.
    if ( soln_ == null ) soln_ = new FloatVector( 0 );
    si.AddValue( SolutionName, soln_, soln_.GetType() );
  }


  /// <summary>
  /// Starts as an empty vector rather than null, so Clone and the Length check work before Solve
  /// has ever run.
  /// </summary>
  private FloatVector soln_ = new FloatVector(0);
  private FloatSVDecomp decomp_;
  // member data serialization names (used to conform to CLS).
  private const string SolutionName = "Solution";
  private const string SVDecompName = "SVDecomp";
  
}
}
