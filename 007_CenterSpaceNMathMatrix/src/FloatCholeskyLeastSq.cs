/*
 * Solves linear least-squares problems through the normal equations. Factor keeps the transpose of
 * A and factors the symmetric matrix AᵀA. Solve forms Aᵀb, solves against that factorization and
 * caches the answer. The residual methods reuse that cached solution, so they only give meaningful
 * results after Solve. Clone and serialization carry all three fields.
 */
using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    [Serializable]
    public class FloatCholeskyLeastSq : ICloneable, ISerializable
    {
        private FloatSymPDFact choleskyFact_;
        private FloatMatrix AT_;
        /// <summary>
        /// Starts empty and holds whatever the most recent Solve returned.
        /// </summary>
        private FloatVector soln_ = new FloatVector(0);

        private const String SolutionName = "Solution";
        private const String ATransposeName = "ATranspose";
        private const String FactName = "FactName";

        public FloatCholeskyLeastSq()
        {
            AT_ = new FloatMatrix(0, 0);
            choleskyFact_ = new FloatSymPDFact();
        }

        public FloatCholeskyLeastSq(FloatMatrix A)
        {
            Factor(A);
        }

        public FloatCholeskyLeastSq(SerializationInfo si,
            StreamingContext ctx)
        {
            choleskyFact_ = (FloatSymPDFact)si.GetValue(FactName,
                typeof(FloatSymPDFact));
            soln_ = (FloatVector)si.GetValue(SolutionName,
                typeof(FloatVector));
            AT_ = (FloatMatrix)si.GetValue(ATransposeName,
                typeof(FloatMatrix));
        }

        /// <summary>
        /// A's row count, read from the stored transpose; for a 5x3 A, AT_ is 3x5, so Rows is 5 and
        /// Cols is 3.
        /// </summary>
        public int Rows
        {
            get { return AT_.Cols; }
        }

        public int Cols
        {
            get { return AT_.Rows; }
        }

        public bool IsGood
        {
            get { return choleskyFact_.IsGood; }
        }

        public void Factor(FloatMatrix A)
        {
            AT_ = (FloatMatrix)A.Transpose().Clone();
            // For an m-by-n A this forms the n-by-n normal matrix AᵀA that gets factored.
            FloatSymmetricMatrix cholArg =
                new FloatSymmetricMatrix(NMathFunctions.Product(AT_, A));
            choleskyFact_ = new FloatSymPDFact(cholArg);
        }

        public FloatVector Solve(FloatVector b)
        {
            // b needs one entry per row of A, because it is multiplied by Aᵀ next.
            if (b.Length != Rows)
                throw new MismatchedSizeException(
                "Solve Cholesky Least Squares.",
                Rows, Cols, b.Length);

            // Right-hand side of the normal equations AᵀA x = Aᵀb.
            FloatVector tmp = NMathFunctions.Product(AT_, b);
            soln_ = choleskyFact_.Solve(tmp);
            return soln_;
        }

        /// <summary>
        /// The difference of the matrix times the solution and the target vector.
        /// </summary>
        /// <param name="b">The target vector.</param>
        /// <returns>returns A*x - b, the residual vector.</returns>
        public FloatVector ResidualVector(FloatVector b)
        {
            // Multiplies A, recovered from AT_, by the cached solution, so b should match the
            // vector passed to the last Solve.
            FloatVector r = NMathFunctions.TransposeProduct(AT_, soln_);
            r -= b;	// r now contains A*x - b, the residual vector.
            return r;
        }

        public float ResidualNormSqr(FloatVector b)
        {
            FloatVector r = ResidualVector(b);
            // Sums in double, which limits rounding error before narrowing to float.
            Double rNormSqr = 0.0;
            for (int i = 0; i < r.Length; i++)
                rNormSqr += r[i] * r[i];
            return (float)rNormSqr;
        }

        public Object Clone()
        {
            FloatCholeskyLeastSq cholLeastSq = new FloatCholeskyLeastSq();
            cholLeastSq.AT_ = (FloatMatrix)AT_.Clone();
            // An empty solution, as before any Solve, gets a fresh empty vector instead of a
            // clone.
            if (soln_.Length > 0)
                cholLeastSq.soln_ = (FloatVector)soln_.Clone();
            else
                cholLeastSq.soln_ = new FloatVector(0);

            cholLeastSq.choleskyFact_ = (FloatSymPDFact)choleskyFact_.Clone();
            return cholLeastSq;
        }

        public void GetObjectData(SerializationInfo si,
            StreamingContext ctx)
        {
            si.AddValue(FactName, choleskyFact_,
                choleskyFact_.GetType());
            si.AddValue(ATransposeName, AT_, AT_.GetType());
            // Guarantees a non-null solution entry, which the deserializing constructor reads
            // back.
            if (soln_ == null)
                soln_ = new FloatVector(0);
            si.AddValue(SolutionName, soln_, soln_.GetType());
        }
    }
}
