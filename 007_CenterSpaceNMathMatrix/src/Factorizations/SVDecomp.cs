using System;
using CenterSpace.NMath.Core;
using MathNet.Numerics;
using LA = MathNet.Numerics.LinearAlgebra;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>
    /// Singular value decomposition A = U*S*V' of an m x n matrix, computed with MathNet.Numerics'
    /// SVD (in double precision for both DoubleSVDecomp and FloatSVDecomp).
    /// </summary>
    /// <remarks>
    /// U is m x k and V is n x k with k = min(m, n), or m x m and n x n when the full
    /// decomposition is asked for. Vectors that were not asked for are 0 x 0 matrices.
    /// </remarks>
    [Serializable]
    internal class SVDecompCore
    {
        private int rows_, cols_;
        private double eps_;
        private bool full_, fail_;
        internal double[] S = new double[0];
        internal LA.Matrix<double> U, V;

        internal SVDecompCore()
        {
            U = V = LA.Matrix<double>.Build.Dense(0, 0);
        }

        internal SVDecompCore(LA.Matrix<double> A, bool left, bool right, bool full, double eps) : this()
        {
            rows_ = A.RowCount;
            cols_ = A.ColumnCount;
            full_ = full;
            eps_ = eps;
            int k = Math.Min(rows_, cols_);
            try
            {
                LA.Factorization.Svd<double> svd = A.Svd(left || right);
                S = svd.S.ToArray();
                if (left)
                    U = full ? svd.U : svd.U.SubMatrix(0, rows_, 0, k);
                if (right)
                    V = full ? svd.VT.Transpose() : svd.VT.SubMatrix(0, k, 0, cols_).Transpose();
            }
            catch (NonConvergenceException)
            {
                fail_ = true;
            }
        }

        internal int Rows { get { return rows_; } }
        internal int Cols { get { return cols_; } }
        internal bool Fail { get { return fail_; } }
        internal bool Full { get { return full_; } }

        /// <summary>The number of singular values above max(m, n)*eps*S[0].</summary>
        internal int Rank
        {
            get
            {
                int r = 0;
                while (r < S.Length && S[r] > Math.Max(rows_, cols_) * eps_ * S[0])
                    r++;
                return r;
            }
        }

        /// <summary>
        /// Singular values below tolerance*S[0] are set to zero when full is true; otherwise they
        /// are dropped together with their columns of U and V.
        /// </summary>
        internal void Truncate(double tolerance, bool full)
        {
            int r = 0;
            while (r < S.Length && S[r] >= tolerance * S[0])
                r++;
            if (full)
            {
                for (int i = r; i < S.Length; i++)
                    S[i] = 0.0;
                return;
            }
            Array.Resize(ref S, r);
            if (U.ColumnCount > r)
                U = U.SubMatrix(0, U.RowCount, 0, r);
            if (V.ColumnCount > r)
                V = V.SubMatrix(0, V.RowCount, 0, r);
        }

        internal SVDecompCore Clone()
        {
            SVDecompCore c = (SVDecompCore) MemberwiseClone();
            c.S = (double[]) S.Clone();
            return c;
        }
    }

    /// <summary>Singular value decomposition of a double matrix.</summary>
    [Serializable]
    public class DoubleSVDecomp : ICloneable
    {
        private SVDecompCore core_;

        /// <summary>An empty decomposition.</summary>
        public DoubleSVDecomp() { core_ = new SVDecompCore(); }
        /// <summary>Decomposes A, with the reduced left and right singular vectors.</summary>
        public DoubleSVDecomp(DoubleMatrix A) : this(A, true, true, false) { }
        /// <summary>Decomposes A, with the vectors asked for; full gives m x m U and n x n V.</summary>
        public DoubleSVDecomp(DoubleMatrix A, bool computeLeftVectors, bool computeRightVectors, bool computeFull)
        {
            core_ = new SVDecompCore(Dense.Of(A), computeLeftVectors, computeRightVectors, computeFull,
                                     Precision.DoublePrecision);
        }

        public int Rows { get { return core_.Rows; } }
        public int Cols { get { return core_.Cols; } }
        public int Rank { get { return core_.Rank; } }
        /// <summary>True if the decomposition did not converge.</summary>
        public bool Fail { get { return core_.Fail; } }
        /// <summary>The singular values, largest first.</summary>
        public DoubleVector SingularValues
        {
            get
            {
                DoubleVector s = new DoubleVector(core_.S.Length);
                for (int i = 0; i < s.Length; i++)
                    s[i] = core_.S[i];
                return s;
            }
        }
        /// <summary>U, the left singular vectors by column.</summary>
        public DoubleMatrix LeftVectors { get { return Dense.ToCore(core_.U); } }
        /// <summary>V, the right singular vectors by column.</summary>
        public DoubleMatrix RightVectors { get { return Dense.ToCore(core_.V); } }

        /// <summary>Truncates singular values below tolerance times the largest one.</summary>
        public void Truncate(double tolerance) { core_.Truncate(tolerance, core_.Full); }
        /// <summary>Truncates singular values below tolerance times the largest one: zeroed if
        /// full, else dropped with their singular vectors.</summary>
        public void Truncate(double tolerance, bool full) { core_.Truncate(tolerance, full); }

        public object Clone()
        {
            DoubleSVDecomp c = new DoubleSVDecomp();
            c.core_ = core_.Clone();
            return c;
        }
    }

    /// <summary>Singular value decomposition of a float matrix.</summary>
    [Serializable]
    public class FloatSVDecomp : ICloneable
    {
        private SVDecompCore core_;

        /// <summary>An empty decomposition.</summary>
        public FloatSVDecomp() { core_ = new SVDecompCore(); }
        /// <summary>Decomposes A, with the reduced left and right singular vectors.</summary>
        public FloatSVDecomp(FloatMatrix A) : this(A, true, true, false) { }
        /// <summary>Decomposes A, with the vectors asked for; full gives m x m U and n x n V.</summary>
        public FloatSVDecomp(FloatMatrix A, bool computeLeftVectors, bool computeRightVectors, bool computeFull)
        {
            core_ = new SVDecompCore(Dense.Of(A).Map(x => (double) x), computeLeftVectors, computeRightVectors,
                                     computeFull, Precision.SinglePrecision);
        }

        public int Rows { get { return core_.Rows; } }
        public int Cols { get { return core_.Cols; } }
        public int Rank { get { return core_.Rank; } }
        /// <summary>True if the decomposition did not converge.</summary>
        public bool Fail { get { return core_.Fail; } }
        /// <summary>The singular values, largest first.</summary>
        public FloatVector SingularValues
        {
            get
            {
                FloatVector s = new FloatVector(core_.S.Length);
                for (int i = 0; i < s.Length; i++)
                    s[i] = (float) core_.S[i];
                return s;
            }
        }
        /// <summary>U, the left singular vectors by column.</summary>
        public FloatMatrix LeftVectors { get { return Dense.ToCore(core_.U.Map(x => (float) x)); } }
        /// <summary>V, the right singular vectors by column.</summary>
        public FloatMatrix RightVectors { get { return Dense.ToCore(core_.V.Map(x => (float) x)); } }

        /// <summary>Truncates singular values below tolerance times the largest one.</summary>
        public void Truncate(float tolerance) { core_.Truncate(tolerance, core_.Full); }
        /// <summary>Truncates singular values below tolerance times the largest one: zeroed if
        /// full, else dropped with their singular vectors.</summary>
        public void Truncate(float tolerance, bool full) { core_.Truncate(tolerance, full); }

        public object Clone()
        {
            FloatSVDecomp c = new FloatSVDecomp();
            c.core_ = core_.Clone();
            return c;
        }
    }
}
