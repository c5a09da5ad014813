using System;
using System.Linq;
using CenterSpace.NMath.Core;
using LA = MathNet.Numerics.LinearAlgebra;
using Complex = System.Numerics.Complex;
using Complex32 = MathNet.Numerics.Complex32;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>
    /// Shared working of the structured-matrix factorizations: the dense equivalent of the matrix
    /// is factored with MathNet.Numerics' LU, or with its Cholesky for the positive definite kinds.
    /// </summary>
    /// <remarks>
    /// A singular LU gives IsGood false, a zero determinant and an infinite condition number;
    /// solving or inverting it throws SingularMatrixException. A matrix that is not positive
    /// definite gives IsGood false and every other member throws NMathException.
    /// </remarks>
    [Serializable]
    public abstract class DenseFact<T> : ICloneable where T : struct, IEquatable<T>, IFormattable
    {
        private LA.Matrix<T> a_;
        private bool pd_ = true;
        private bool good_;
        [NonSerialized] private LA.Factorization.ISolver<T> fact_;

        /// <summary>An empty factorization; IsGood is false.</summary>
        internal DenseFact()
        {
        }

        internal DenseFact(LA.Matrix<T> A, bool positiveDefinite)
        {
            if (A.RowCount != A.ColumnCount)
                throw new MatrixNotSquareException(String.Format(
                   "Cannot factor a non-square {0}x{1} matrix.", A.RowCount, A.ColumnCount));
            a_ = A;
            pd_ = positiveDefinite;
            good_ = true;
            good_ = Fact != null;
        }

        /// <summary>True if the matrix was factored and is nonsingular (positive definite for
        /// the Cholesky kinds).</summary>
        public bool IsGood
        {
            get { return good_; }
        }

        // Factored again on first use after deserialization.
        private LA.Factorization.ISolver<T> Fact
        {
            get
            {
                if (fact_ == null && good_)
                {
                    try
                    {
                        if (pd_)
                            fact_ = a_.Cholesky();
                        else
                        {
                            LA.Factorization.LU<T> lu = a_.LU();
                            // An exact zero pivot marks a singular matrix.
                            if (!lu.U.Diagonal().Enumerate().Contains(default(T)))
                                fact_ = lu;
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Cholesky refuses a matrix that is not positive definite.
                    }
                }
                return fact_;
            }
        }

        private void CheckGood()
        {
            if (good_)
                return;
            if (pd_)
                throw new NMathException("The matrix was not factored or is not positive definite.");
            throw new SingularMatrixException("The matrix is singular.");
        }

        internal LA.Matrix<T> SolveDense(LA.Matrix<T> B)
        {
            if (a_ != null && B.RowCount != a_.RowCount)
                throw new MismatchedSizeException(String.Format(
                   "Solve: the factored matrix has {0} rows, the right hand side {1}.",
                   a_.RowCount, B.RowCount));
            CheckGood();
            return Fact.Solve(B);
        }

        internal LA.Matrix<T> InverseDense()
        {
            CheckGood();
            return Fact.Solve(LA.Matrix<T>.Build.DenseIdentity(a_.RowCount));
        }

        internal T DeterminantOf()
        {
            if (!good_ && !pd_)
                return default(T);
            CheckGood();
            LA.Factorization.LU<T> lu = Fact as LA.Factorization.LU<T>;
            return lu != null ? lu.Determinant : ((LA.Factorization.Cholesky<T>) Fact).Determinant;
        }

        /// <summary>The norm of A times the norm of inv(A), in the one or the infinity norm.</summary>
        internal double ConditionOf(NormType norm)
        {
            if (!good_ && !pd_)
                return Double.PositiveInfinity;
            LA.Matrix<T> inv = InverseDense();
            if (norm == NormType.InfinityNorm)
                return a_.InfinityNorm() * inv.InfinityNorm();
            return a_.L1Norm() * inv.L1Norm();
        }

        /// <summary>A copy of this factorization (the factors are never changed, so they are
        /// shared).</summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>Factorization of a real double matrix.</summary>
    [Serializable]
    public abstract class DoubleDenseFact : DenseFact<double>
    {
        internal DoubleDenseFact(DoubleMatrix A, bool positiveDefinite) : base(Dense.Of(A), positiveDefinite) { }

        /// <summary>Solves A*x = b.</summary>
        public DoubleVector Solve(DoubleVector b) { return Dense.ToCore(SolveDense(Dense.Of(new DoubleMatrix(b)))).Col(0); }
        /// <summary>Solves A*X = B.</summary>
        public DoubleMatrix Solve(DoubleMatrix B) { return Dense.ToCore(SolveDense(Dense.Of(B))); }
        /// <summary>The determinant of A.</summary>
        public double Determinant() { return DeterminantOf(); }
        /// <summary>The condition number of A in the one norm.</summary>
        public double ConditionNumber() { return ConditionOf(NormType.OneNorm); }
        /// <summary>The condition number of A in the given norm.</summary>
        public double ConditionNumber(NormType norm) { return ConditionOf(norm); }
        internal DoubleMatrix InverseMatrix() { return Dense.ToCore(InverseDense()); }
    }

    /// <summary>Factorization of a real float matrix.</summary>
    [Serializable]
    public abstract class FloatDenseFact : DenseFact<float>
    {
        internal FloatDenseFact() { }
        internal FloatDenseFact(FloatMatrix A, bool positiveDefinite) : base(Dense.Of(A), positiveDefinite) { }

        /// <summary>Solves A*x = b.</summary>
        public FloatVector Solve(FloatVector b) { return Dense.ToCore(SolveDense(Dense.Of(new FloatMatrix(b)))).Col(0); }
        /// <summary>Solves A*X = B.</summary>
        public FloatMatrix Solve(FloatMatrix B) { return Dense.ToCore(SolveDense(Dense.Of(B))); }
        /// <summary>The determinant of A.</summary>
        public float Determinant() { return DeterminantOf(); }
        /// <summary>The condition number of A in the one norm.</summary>
        public float ConditionNumber() { return (float) ConditionOf(NormType.OneNorm); }
        /// <summary>The condition number of A in the given norm.</summary>
        public float ConditionNumber(NormType norm) { return (float) ConditionOf(norm); }
        internal FloatMatrix InverseMatrix() { return Dense.ToCore(InverseDense()); }
    }

    /// <summary>Factorization of a double complex matrix.</summary>
    [Serializable]
    public abstract class DoubleComplexDenseFact : DenseFact<Complex>
    {
        internal DoubleComplexDenseFact() { }
        internal DoubleComplexDenseFact(DoubleComplexMatrix A, bool positiveDefinite) : base(Dense.Of(A), positiveDefinite) { }

        /// <summary>Solves A*x = b.</summary>
        public DoubleComplexVector Solve(DoubleComplexVector b) { return Dense.ToCore(SolveDense(Dense.Of(new DoubleComplexMatrix(b)))).Col(0); }
        /// <summary>Solves A*X = B.</summary>
        public DoubleComplexMatrix Solve(DoubleComplexMatrix B) { return Dense.ToCore(SolveDense(Dense.Of(B))); }
        /// <summary>The determinant of A.</summary>
        public DoubleComplex Determinant() { Complex d = DeterminantOf(); return new DoubleComplex(d.Real, d.Imaginary); }
        /// <summary>The condition number of A in the one norm.</summary>
        public double ConditionNumber() { return ConditionOf(NormType.OneNorm); }
        /// <summary>The condition number of A in the given norm.</summary>
        public double ConditionNumber(NormType norm) { return ConditionOf(norm); }
        internal DoubleComplexMatrix InverseMatrix() { return Dense.ToCore(InverseDense()); }
    }

    /// <summary>Factorization of a float complex matrix.</summary>
    [Serializable]
    public abstract class FloatComplexDenseFact : DenseFact<Complex32>
    {
        internal FloatComplexDenseFact() { }
        internal FloatComplexDenseFact(FloatComplexMatrix A, bool positiveDefinite) : base(Dense.Of(A), positiveDefinite) { }

        /// <summary>Solves A*x = b.</summary>
        public FloatComplexVector Solve(FloatComplexVector b) { return Dense.ToCore(SolveDense(Dense.Of(new FloatComplexMatrix(b)))).Col(0); }
        /// <summary>Solves A*X = B.</summary>
        public FloatComplexMatrix Solve(FloatComplexMatrix B) { return Dense.ToCore(SolveDense(Dense.Of(B))); }
        /// <summary>The determinant of A.</summary>
        public FloatComplex Determinant() { Complex32 d = DeterminantOf(); return new FloatComplex(d.Real, d.Imaginary); }
        /// <summary>The condition number of A in the one norm.</summary>
        public float ConditionNumber() { return (float) ConditionOf(NormType.OneNorm); }
        /// <summary>The condition number of A in the given norm.</summary>
        public float ConditionNumber(NormType norm) { return (float) ConditionOf(norm); }
        internal FloatComplexMatrix InverseMatrix() { return Dense.ToCore(InverseDense()); }
    }

    /// <summary>Copies between the general matrices and MathNet.Numerics dense matrices.</summary>
    internal static class Dense
    {
        internal static LA.Matrix<double> Of(DoubleMatrix A)
        {
            return LA.Matrix<double>.Build.Dense(A.Rows, A.Cols, (i, j) => A[i, j]);
        }

        internal static LA.Matrix<float> Of(FloatMatrix A)
        {
            return LA.Matrix<float>.Build.Dense(A.Rows, A.Cols, (i, j) => A[i, j]);
        }

        internal static LA.Matrix<Complex> Of(DoubleComplexMatrix A)
        {
            return LA.Matrix<Complex>.Build.Dense(A.Rows, A.Cols, (i, j) => new Complex(A[i, j].Real, A[i, j].Imag));
        }

        internal static LA.Matrix<Complex32> Of(FloatComplexMatrix A)
        {
            return LA.Matrix<Complex32>.Build.Dense(A.Rows, A.Cols, (i, j) => new Complex32(A[i, j].Real, A[i, j].Imag));
        }

        internal static DoubleMatrix ToCore(LA.Matrix<double> M)
        {
            DoubleMatrix A = new DoubleMatrix(M.RowCount, M.ColumnCount);
            for (int i = 0; i < M.RowCount; i++)
                for (int j = 0; j < M.ColumnCount; j++)
                    A[i, j] = M[i, j];
            return A;
        }

        internal static FloatMatrix ToCore(LA.Matrix<float> M)
        {
            FloatMatrix A = new FloatMatrix(M.RowCount, M.ColumnCount);
            for (int i = 0; i < M.RowCount; i++)
                for (int j = 0; j < M.ColumnCount; j++)
                    A[i, j] = M[i, j];
            return A;
        }

        internal static DoubleComplexMatrix ToCore(LA.Matrix<Complex> M)
        {
            DoubleComplexMatrix A = new DoubleComplexMatrix(M.RowCount, M.ColumnCount);
            for (int i = 0; i < M.RowCount; i++)
                for (int j = 0; j < M.ColumnCount; j++)
                    A[i, j] = new DoubleComplex(M[i, j].Real, M[i, j].Imaginary);
            return A;
        }

        internal static FloatComplexMatrix ToCore(LA.Matrix<Complex32> M)
        {
            FloatComplexMatrix A = new FloatComplexMatrix(M.RowCount, M.ColumnCount);
            for (int i = 0; i < M.RowCount; i++)
                for (int j = 0; j < M.ColumnCount; j++)
                    A[i, j] = new FloatComplex(M[i, j].Real, M[i, j].Imaginary);
            return A;
        }
    }
}
