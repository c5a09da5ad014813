using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>LU factorization of a tridiagonal matrix.</summary>
    [Serializable]
    public class DoubleTriDiagFact : DoubleDenseFact
    {
        public DoubleTriDiagFact(DoubleTriDiagMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public DoubleMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>LU factorization of a tridiagonal matrix.</summary>
    [Serializable]
    public class FloatTriDiagFact : FloatDenseFact
    {
        public FloatTriDiagFact(FloatTriDiagMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public FloatMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>LU factorization of a complex tridiagonal matrix.</summary>
    [Serializable]
    public class DoubleComplexTriDiagFact : DoubleComplexDenseFact
    {
        public DoubleComplexTriDiagFact(DoubleComplexTriDiagMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public DoubleComplexMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>LU factorization of a complex tridiagonal matrix.</summary>
    [Serializable]
    public class FloatComplexTriDiagFact : FloatComplexDenseFact
    {
        public FloatComplexTriDiagFact(FloatComplexTriDiagMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public FloatComplexMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>Cholesky factorization of a symmetric positive definite tridiagonal matrix.</summary>
    [Serializable]
    public class DoubleSymPDTriDiagFact : DoubleDenseFact
    {
        public DoubleSymPDTriDiagFact(DoubleTriDiagMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public DoubleMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>Cholesky factorization of a symmetric positive definite tridiagonal matrix.</summary>
    [Serializable]
    public class FloatSymPDTriDiagFact : FloatDenseFact
    {
        public FloatSymPDTriDiagFact(FloatTriDiagMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public FloatMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>Cholesky factorization of a Hermitian positive definite tridiagonal matrix.</summary>
    [Serializable]
    public class DoubleHermPDTriDiagFact : DoubleComplexDenseFact
    {
        public DoubleHermPDTriDiagFact(DoubleComplexTriDiagMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public DoubleComplexMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>Cholesky factorization of a Hermitian positive definite tridiagonal matrix.</summary>
    [Serializable]
    public class FloatHermPDTriDiagFact : FloatComplexDenseFact
    {
        public FloatHermPDTriDiagFact(FloatComplexTriDiagMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public FloatComplexMatrix Inverse() { return InverseMatrix(); }
    }
}
