using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>LU factorization of a band matrix.</summary>
    [Serializable]
    public class DoubleBandFact : DoubleDenseFact
    {
        public DoubleBandFact(DoubleBandMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public DoubleMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>LU factorization of a band matrix.</summary>
    [Serializable]
    public class FloatBandFact : FloatDenseFact
    {
        public FloatBandFact(FloatBandMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public FloatMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>LU factorization of a complex band matrix.</summary>
    [Serializable]
    public class DoubleComplexBandFact : DoubleComplexDenseFact
    {
        public DoubleComplexBandFact(DoubleComplexBandMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public DoubleComplexMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>LU factorization of a complex band matrix.</summary>
    [Serializable]
    public class FloatComplexBandFact : FloatComplexDenseFact
    {
        public FloatComplexBandFact(FloatComplexBandMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), false) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public FloatComplexMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>Cholesky factorization of a symmetric positive definite band matrix.</summary>
    [Serializable]
    public class DoubleSymPDBandFact : DoubleDenseFact
    {
        public DoubleSymPDBandFact(DoubleSymBandMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public DoubleMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>Cholesky factorization of a symmetric positive definite band matrix.</summary>
    [Serializable]
    public class FloatSymPDBandFact : FloatDenseFact
    {
        public FloatSymPDBandFact(FloatSymBandMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public FloatMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>Cholesky factorization of a Hermitian positive definite band matrix.</summary>
    [Serializable]
    public class DoubleHermitianPDBandFact : DoubleComplexDenseFact
    {
        public DoubleHermitianPDBandFact(DoubleHermitianBandMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public DoubleComplexMatrix Inverse() { return InverseMatrix(); }
    }

    /// <summary>Cholesky factorization of a Hermitian positive definite band matrix.</summary>
    [Serializable]
    public class FloatHermitianPDBandFact : FloatComplexDenseFact
    {
        public FloatHermitianPDBandFact(FloatHermitianBandMatrix A) : base(MatrixFunctions.ToGeneralMatrix(A), true) { }
        /// <summary>The inverse of A (a general matrix).</summary>
        public FloatComplexMatrix Inverse() { return InverseMatrix(); }
    }
}
