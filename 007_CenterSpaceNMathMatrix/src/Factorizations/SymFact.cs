using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>Factorization of a symmetric matrix (LU of its dense equivalent).</summary>
    [Serializable]
    public class DoubleSymFact : DoubleDenseFact
    {
        public DoubleSymFact(DoubleSymmetricMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A, which is symmetric.</summary>
        public DoubleSymmetricMatrix Inverse() { return new DoubleSymmetricMatrix(InverseMatrix()); }
    }

    /// <summary>Factorization of a symmetric matrix (LU of its dense equivalent).</summary>
    [Serializable]
    public class FloatSymFact : FloatDenseFact
    {
        public FloatSymFact(FloatSymmetricMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A, which is symmetric.</summary>
        public FloatSymmetricMatrix Inverse() { return new FloatSymmetricMatrix(InverseMatrix()); }
    }

    /// <summary>Factorization of a Hermitian matrix (LU of its dense equivalent).</summary>
    [Serializable]
    public class DoubleHermitianFact : DoubleComplexDenseFact
    {
        public DoubleHermitianFact(DoubleHermitianMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A, which is Hermitian.</summary>
        public DoubleHermitianMatrix Inverse() { return new DoubleHermitianMatrix(InverseMatrix()); }
    }

    /// <summary>Factorization of a Hermitian matrix (LU of its dense equivalent).</summary>
    [Serializable]
    public class FloatHermitianFact : FloatComplexDenseFact
    {
        public FloatHermitianFact(FloatHermitianMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A, which is Hermitian.</summary>
        public FloatHermitianMatrix Inverse() { return new FloatHermitianMatrix(InverseMatrix()); }
    }

    /// <summary>Cholesky factorization of a symmetric positive definite matrix.</summary>
    [Serializable]
    public class DoubleSymPDFact : DoubleDenseFact
    {
        public DoubleSymPDFact(DoubleSymmetricMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A, which is symmetric.</summary>
        public DoubleSymmetricMatrix Inverse() { return new DoubleSymmetricMatrix(InverseMatrix()); }
    }

    /// <summary>Cholesky factorization of a symmetric positive definite matrix.</summary>
    [Serializable]
    public class FloatSymPDFact : FloatDenseFact
    {
        /// <summary>An empty factorization; IsGood is false.</summary>
        public FloatSymPDFact() { }
        public FloatSymPDFact(FloatSymmetricMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A, which is symmetric.</summary>
        public FloatSymmetricMatrix Inverse() { return new FloatSymmetricMatrix(InverseMatrix()); }
    }

    /// <summary>Cholesky factorization of a Hermitian positive definite matrix.</summary>
    [Serializable]
    public class DoubleHermitianPDFact : DoubleComplexDenseFact
    {
        /// <summary>An empty factorization; IsGood is false.</summary>
        public DoubleHermitianPDFact() { }
        public DoubleHermitianPDFact(DoubleHermitianMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A, which is Hermitian.</summary>
        public DoubleHermitianMatrix Inverse() { return new DoubleHermitianMatrix(InverseMatrix()); }
    }

    /// <summary>Cholesky factorization of a Hermitian positive definite matrix.</summary>
    [Serializable]
    public class FloatHermitianPDFact : FloatComplexDenseFact
    {
        /// <summary>An empty factorization; IsGood is false.</summary>
        public FloatHermitianPDFact() { }
        public FloatHermitianPDFact(FloatHermitianMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A, which is Hermitian.</summary>
        public FloatHermitianMatrix Inverse() { return new FloatHermitianMatrix(InverseMatrix()); }
    }
}
