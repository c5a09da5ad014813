using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

    /// <summary>
    ///   Represents a least squares solution computed via the SVD method.
    /// </summary>
    /// <remarks>
    ///    <para>
    ///      The least squares problem tries to minimize the error between an 
    ///      observation vector <em>b</em> and a matrix <em>A</em> that acts
    ///      upon an unknown vector <em>x</em> to produce <em>b</em>:
    ///
    ///      <blockquote>
    ///        <em>b = Ax + residual vector</em>
    ///      </blockquote>
    ///    </para>
    ///
    ///    <para>
    ///      Using the <see cref="Solve" />
    ///      method gives the <em>x</em> that minimizes the residual vector
    ///      in the euclidean norm.  The <see cref="ResidualVector" /> and
    ///      <see cref="ResidualNormSqr" /> methods can be used to examine how
    ///      how well <em>x</em> actually solve the least squares problem.  Note
    ///      that using an SVD solver is suitable for very ill conditioned
    ///      systems.
    ///    </para>
    ///    
    ///    <para>
    ///      To solution is given by:
    ///
    ///      <blockquote>
    ///        <em>x = V Sigma<sup>-1</sup> U<sup>T</sup> b</em>
    ///      </blockquote>
    /// 
    ///      where <em>x</em> is the unknown in the least squares problem,
    ///      <em>V</em> and <em>U</em> are the matrices of right and
    ///      left singular vectors (where only the first <em>N</em> columns of
    ///      U are used to match the orientation of <em>A<sup>T</sup></em>),
    ///      and Sigma<sup>-1</sup> is the reciprocal of the singular values
    ///      put along the diagonal of a diagonal matrix.
    ///    </para>
    ///
    ///    <para>
    ///      This <c>DoubleSVDLeastSq</c> object maintains a class reference
    ///      to a <see cref="DoubleSVDecomp">DoubleSVDecomp</see> object.  Multiple
    ///      instances of the <c>DoubleSVDLeastSq</c> object can share the same
    ///      DoubleSVDecomp object, increasing efficiency and avoiding unnecessary
    ///      computation.  Checks are made to see if the singular values meet certain
    ///      criteria and if so, it is determined that the least squares problem
    ///      does not have a unique solution.  Output from singular value truncation
    ///      methods in the <c>DoubleSVDecomp</c> class can also be checked.  If it
    ///      is determined that the least squares problem does not have a unique
    ///      solution, a <see cref="NMathException">NMathException</see> is thrown.
    ///    </para>
    /// </remarks>
    [Serializable]
    public class DoubleSVDLeastSq : ICloneable, ISerializable
    {
        /// <summary>
        /// These are the serialization keys shared by GetObjectData and the deserialization
        /// constructor. Both places must use the same strings.
        /// </summary>
        private const string SolutionName = "Solution";
        private const string SVDecompName = "SVDecomp";

        // ------------- Members -------------

        private DoubleSVDecomp decomp_;
        /// <summary>
        /// An empty vector, rather than null, marks that Solve has not run yet. Clone tests the
        /// length against zero to detect this state.
        /// </summary>
        private DoubleVector soln_ = new DoubleVector( 0 );


        // ------------- Constructors -------------

        /// <summary>
        ///   Constructs a default DoubleSVDLeastSq object.
        /// </summary>
        public DoubleSVDLeastSq()
        {
            // This holds an unfactored decomposition until Factor is called.
            decomp_ = new DoubleSVDecomp();
        }

        /// <summary>
        ///   Constructs the least squares object by specifying the a matrix.
        /// </summary>
        /// <param name="A">
        ///   The matrix whose Singular Value Decompositoni is to be computed.
        /// </param>
        /// <remarks>
        ///   After construction the object contains the singular value
        ///   decomposition of the matrix A, with out specifying any truncations
        ///   becaues of rank defiency.  
        /// 
        ///   <para>
        ///      There must be at least as many observation (rows) as unknowns
        ///      (columns) in the least squares problem.
        ///   </para>
        /// </remarks>
        public DoubleSVDLeastSq( DoubleMatrix A )
        {
            // A tolerance of 0 is not positive, so Factor does no truncation here.
            Factor( A, 0.0 );
        }

        /// <summary>
        ///   Constructs the least squares object by specifying the a matrix and
        ///   singular values truncation tolerance.
        /// </summary>
        /// <param name="A">
        ///   The matrix whose Singular Value Decompositoni is to be computed.
        /// </param>
        /// <param name="tolerance">
        ///   The singular value truncation tolerance.
        /// </param>
        /// <remarks>
        ///    <para>
        ///      There must be at least as many observation (rows) as unknowns
        ///      (columns) in the least squares problem.
        ///    </para>
        ///
        ///    <para>
        ///      If a truncation tolerance is supplied via the <c>tolerance</c>
        ///      parameter, then small singular values will be set to 0 if they
        ///      are less than <c>tolerance * maxSingularValue</c> where
        ///      <c>maxSingularValue</c> is the first and largest singular value.
        ///    </para>
        /// </remarks>
        public DoubleSVDLeastSq( DoubleMatrix A, double tolerance )
        {
            // Any tolerance of zero or below is ignored by Factor and leaves every singular value
            // in place.
            Factor( A, tolerance );
        }

        /// <summary>
        ///   Constructor required for deserialization
        /// </summary>
        public DoubleSVDLeastSq( SerializationInfo si,
                                 StreamingContext ctx )
        {
            // The vector is read by type under the same key that GetObjectData writes. It is an
            // empty vector if no solution existed when the object was saved.
            soln_ = (DoubleVector)
                            si.GetValue( SolutionName,
                                         typeof( DoubleVector ) );

            // The decomposition is restored as a whole, so its rank and its singular vectors come
            // back together.
            decomp_ = (DoubleSVDecomp)
                             si.GetValue( SVDecompName,
                                          typeof( DoubleSVDecomp ) );
        }




        // ------------- Properties -------------

        /// <summary>The number of rows in the least squares system.</summary>
        /// <value>An <see cref="int" /> representing the number of rows.</value>
        public int Rows
        {
            get { return decomp_.Rows; }
        }

        /// <summary>The number of cols in the least squares system.</summary>
        /// <value>An <see cref="int" /> representing the number of cols.</value>
        public int Cols
        {
            get { return decomp_.Cols; }
        }

        /// <summary>
        ///   The rank of the least squares system,
        /// </summary>
        /// <value>An <see cref="int" /> representing the rank.</value>
        /// <remarks>
        ///    The rank of the system is the number of singular values
        ///    considered nonzero.
        /// </remarks>
        public int Rank
        {
            get { return decomp_.Rank; }
        }

        /// <summary>
        ///   Indicates the if the least squares solution is "good".
        /// </summary>
        /// <value>
        ///   A <see cref="bool" /> with <c>true</c> indicating that the
        ///   solution is well conditioned, false indicating that the result
        ///   is questionable.
        /// </value>
        /// <remarks>
        ///    <para>
        ///      IsGood returns true if Rows >=Cols and Rank = Cols.
        ///    </para>
        ///
        ///    <para>
        ///      Even if Rank = Cols, there may be columns of A which
        ///      are nearly dependent on other columns of A.  In this
        ///      case the solution might not be good.  Also, if the
        ///      least squares problem is very overdetermined (i.e. Rows is
        ///      greater that Cols) and the residuals (<see cref="ResidualVector" />) are
        ///      nonnegligible, then the solutions shouldn't be trusted.
        ///    </para>
        /// </remarks>
        public bool IsGood
        {
            get
            {
                // Fewer rows than columns, or a rank below the column count, means there is no
                // unique least squares solution. Rank is read from the decomposition, so it
                // reflects any truncation that was applied.
                if ( Rows < Cols || Rank < Cols )
                    return false;

                return true;
            }
        }

        /// <summary>
        ///   True if the Singular Value Decomposition failed.
        /// </summary>
        public bool Fail
        {
            get { return decomp_.Fail; }
        }


        // ------------- Methods -------------

        /// <summary>
        ///   Computes the SVD of the coefficient matrix.
        /// </summary>
        /// <param name="A">
        ///   The coefficient matrix in the least squares problem.
        /// </param>
        /// <param name="tolerance">
        ///   The singular value truncation tolerance.
        /// </param>
        /// <remarks>
        ///    <para>
        ///      There must be at least as many observation (rows) as unknowns
        ///      (columns) in the least squares problem.
        ///    </para>
        ///
        ///    <para>
        ///      If a truncation tolerance is supplied via the <c>tolerance</c>
        ///      parameter, then small singular values will be set to 0 if they
        ///      are less than <c>tolerance * maxSingularValue</c> where
        ///      <c>maxSingularValue</c> is the first and largest singular value.
        ///    </para>
        /// </remarks>
        public void Factor( DoubleMatrix A, double tolerance )
        {
            // Any earlier decomposition is replaced. The old solution vector is kept, however, so
            // call Solve again before reading residuals.
            decomp_ = new DoubleSVDecomp( A );

            // Truncation applies only to a positive tolerance. For example, with tolerance 1e-3
            // and a largest singular value of 50, the cutoff is 0.05, and values below it are
            // treated as zero, which can lower Rank.
            if ( tolerance > 0.0 )
                decomp_.Truncate( tolerance );
        }

        /// <summary>
        ///   Computes the SVD of the coefficient matrix.
        /// </summary>
        /// <param name="A">
        ///   The coefficient matrix in the least squares problem.
        /// </param>
        /// <remarks>
        ///   There must be at least as many observation (rows) as unknowns
        ///   (columns) in the least squares problem.
        /// </remarks>
        public void Factor( DoubleMatrix A )
        {
            // Zero means no truncation.
            Factor( A, 0.0 );
        }

        /// <summary>
        ///   Solve the least squares problem for the unknown vector.
        /// </summary>
        /// <param name="b">
        ///   The observation vector for the least squares problem.
        /// </param>
        /// <returns>
        ///   A <see cref="DoubleVector" /> containing the solution to the least
        ///   squares problem.
        /// </returns>
        /// <remarks>
        ///   Returns the vector <em>x</em> which will minimize the residual
        ///   vector in the least squares problem. Because Solve is computing the
        ///   least squares solution of A*x = b all it really needs to do is
        ///   compute the value of matrix-vector product V Sigma<sup>-1</sup>
        ///   U<sup>T</sup> b where Sigma<sup>-1</sup> is regarded as a vector
        ///   instead of a diagonal matrix.
        /// 
        ///   <para>
        ///      All truncations into the SVD are maintained. So <c>Solve</c> can
        ///      be used multiple times to efficiently solve for different
        ///      observation vectors.
        ///   </para>
        /// </remarks>
        public DoubleVector Solve( DoubleVector b )
        {
            // b must have one entry per row of A. The exception reports the rows, the columns and
            // the length of b.
            if ( b.Length != Rows )
                throw new MismatchedSizeException( "Solve SVD Least Squares.",
                                                   Rows, Cols, b.Length );

            // A truncated or rank-deficient system has some singular values that are zero or
            // treated as zero. Dividing by them would produce infinite entries, so the solve is
            // refused instead.
            if ( Rank < Cols )
                throw new SingularMatrixException( "Solve SVD Least squares: Matrix" +
                                                   " does not have full rank." );

            // U transpose times b gives one coefficient per left singular vector.
            DoubleVector tmp = NMathFunctions.TransposeProduct( decomp_.LeftVectors, b );
            // Each coefficient is divided element by element by its singular value, and the result
            // is then mapped back through V. For example, if U transpose times b is [6, 2] and the
            // singular values are [3, 0.5], the scaled vector is [2, 4]. The result is also stored
            // so that the residual methods can use it.
            soln_ = NMathFunctions.Product( decomp_.RightVectors, tmp / decomp_.SingularValues );

            return soln_;
        }

        /// <summary>
        ///   Returns the residual vector.
        /// </summary>
        /// <param name="b">
        ///   The observation vector for the least squares problem.
        /// </param>
        /// <remarks>
        ///   The solution vector <em>x</em> computed by <c>Solve</c> will not
        ///   in general minimize the residual vector exactly, so instead the
        ///   best represntation of the system is given by:
        ///
        ///   <blockquote>
        ///     <em>b = Ax + residual vector</em>
        ///   </blockquote>
        ///
        ///   <c>ResidualVector</c> returns the difference between <em>Ax</em>
        ///   and <em>b</em>.  The norm of the result of <c>ResidualVector</c>
        ///   is the error in the solution to the least squares system.
        /// </remarks>
        public DoubleVector ResidualVector( DoubleVector b )
        {
            // This rebuilds A times x from the factors as U times (Sigma times (V transpose times
            // x)), so A itself is not needed. It uses the solution from the most recent Solve
            // call, not one computed from b.
            DoubleVector tmp = NMathFunctions.TransposeProduct( decomp_.RightVectors, soln_ ) * decomp_.SingularValues;
            // The sign convention is A times x minus b.
            return NMathFunctions.Product( decomp_.LeftVectors, tmp ) - b;
        }

        /// <summary>
        ///   Returns the squared norm of the residual vector.
        /// </summary>
        /// <param name="b">
        ///   The observation vector for the least squares problem.
        /// </param>
        /// <remarks>
        ///   Returns the square of the 2-norm of the residual vector.
        /// <para>
        ///   This method can be used to evaluate how well <em>x</em> solves
        ///   the least squares problem.  Notice that since there are an infinite
        ///   number of <em>x</em>s that might solve the problem, given the
        ///   possibility of linear dependence in the left-hand side of the
        ///   system (i.e., matrix <em>A</em>), even if the solution is
        ///   accurate, the residual vector might be nonzero.
        /// </para>
        /// </remarks>
        public double ResidualNormSqr( DoubleVector b )
        {
            // Because this goes through ResidualVector, it also depends on the stored solution
            // from the last Solve.
            DoubleVector resid = ResidualVector( b );

            // The components are squared and summed without taking a square root. For example, a
            // residual of [1, -2, 2] gives 1 + 4 + 4 = 9.
            double resid2Norm = 0.0;
            // An empty residual vector leaves the sum at 0.
            for ( int i = 0; i < resid.Length; i++ )
                resid2Norm += resid[ i ] * resid[ i ];

            return resid2Norm;
        }


        // ------------- ICloneable interface -------------
        public object Clone()
        {
            // The default constructor creates a decomposition that is replaced on the next line,
            // so no factoring is repeated.
            DoubleSVDLeastSq copy = new DoubleSVDLeastSq();
            // The decomposition is cloned so that the copy does not share factors with this
            // object.
            copy.decomp_ = (DoubleSVDecomp)decomp_.Clone();

            // If there is a solution make a copy of it in the new object
            if ( soln_.Length > 0 )
                copy.soln_ = (DoubleVector)soln_.Clone();
            else
                copy.soln_ = new DoubleVector( 0 );

            return copy;
        }


        // ------------- ISerializable interface -------------
        public void GetObjectData( SerializationInfo si,
                                   StreamingContext ctx )
        {
            // The runtime type is recorded so that the deserialization constructor can restore the
            // decomposition.
            si.AddValue( SVDecompName, decomp_, decomp_.GetType() );

            // Store an empty vector when there is no solution yet
            if ( soln_ == null )
                soln_ = new DoubleVector( 0 );

            // Before this point a null solution is replaced with an empty vector. The reader
            // therefore always finds a vector, and Clone's length test keeps working after the
            // object is restored.
            si.AddValue( SolutionName, soln_, soln_.GetType() );
        }
    }
}
