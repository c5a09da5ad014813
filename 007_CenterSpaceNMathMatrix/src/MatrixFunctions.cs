using CenterSpace.NMath.Core;
using System;
namespace CenterSpace.NMath.Matrix
{
    using NMath = CenterSpace.NMath.MatrixKernel.MatrixDotNetBlas;

    /// <summary>
    /// Functions on triangular, symmetric, Hermitian, banded and tridiagonal matrices.</summary>
    public class MatrixFunctions : NMathFunctions
    {
        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatLowerTriMatrix Abs(FloatLowerTriMatrix A)
        {
            // Only the stored lower-triangle entries go through the function, so the zero upper
            // triangle is never mapped; the result keeps A's order.
            return new FloatLowerTriMatrix(A.DataVector.Apply(NMathFunctions.FloatAbsFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatLowerTriMatrix Arg(FloatLowerTriMatrix A)
        {
            // Returns the same instance, not a copy, so later changes to the result are also
            // changes to A.
            return A;
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatLowerTriMatrix Conj(FloatLowerTriMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatLowerTriMatrix Imag(FloatLowerTriMatrix A)
        {
            // A freshly constructed matrix of the same order stands for the imaginary part, which
            // a real matrix does not have.
            return new FloatLowerTriMatrix(A.Order);
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatVector Product(FloatLowerTriMatrix A, FloatVector v)
        {
            // A triangular matrix is square, so checking columns against the vector length covers
            // both dimensions.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Matrix/Vector product",
                   A.Cols, v.Length);

            // Unit-stride packed data goes to the in-place kernel; any other stride uses the
            // overload that takes the stride and writes to a separate output.
            if (A.DataVector.Stride == 1)
            {
                // The in-place kernel overwrites its vector operand with A*v, so it is given a
                // clone and the caller's v is left unchanged.
                FloatVector x = (FloatVector) v.Clone();
                NMath.LowerTriangularProduct(A.Order, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride);
                return x;
            }
            else
            {
                // Strided path: v is only read, and the product is written into the new vector x.
                FloatVector x = new FloatVector(v.Length);
                NMath.LowerTriangularProduct(A.Order, A.DataVector.DataBlock, A.DataVector.Stride,
                  v.DataBlock, v.Stride, x.DataBlock);
                return x;
            }
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatVector Product(FloatVector v, FloatLowerTriMatrix A)
        {
            // v*A is the transpose of A times v, so the row-vector product reuses the
            // column-vector one with an upper-triangular view of A's data.
            return Product(Transpose(A), v);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatLowerTriMatrix Real(FloatLowerTriMatrix A)
        {
            return A;
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatMatrix ToGeneralMatrix(FloatLowerTriMatrix A)
        {
            // Only the diagonal and the entries below it are written; everything above keeps the
            // value the new general matrix starts with.
            FloatMatrix result = new FloatMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j <= i; j++)
                    result[i, j] = A[i, j];
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatUpperTriMatrix Transpose(FloatLowerTriMatrix A)
        {
            // No elements are moved; A's data vector is passed unchanged to the upper-triangular
            // constructor, which reads the same packed block as the transposed shape.
            return new FloatUpperTriMatrix(A.DataVector, A.Order, false);
        }

        /// <summary>
        /// Solve a lower triangular system with multiple left-hand sides.</summary>
        public static FloatMatrix Solve(FloatLowerTriMatrix A, FloatMatrix B)
        {
            // Only B's row count must match; B may have any number of columns, one per right-hand
            // side.
            if (B.Rows != A.Rows)
                throw new MismatchedSizeException("Solve lower triangular system.",
                                                  A.Rows, A.Cols, B.Rows, B.Cols);

            FloatLowerTriMatrix AA;
            // Unit-stride data is passed to the packed solver as it is; any other stride is cloned
            // first, because the kernel reads the raw data block.
            if (A.DataVector.Stride == 1)
                AA = A;
            else
                AA = (FloatLowerTriMatrix) A.Clone();

            // The solver overwrites its right-hand side with the solution, so it works on a clone
            // and B is unchanged. result.Rows is the leading dimension.
            FloatMatrix result = (FloatMatrix) B.Clone();
            int info = NMath.SolvePackedLowerTriSystem(AA.Order, B.Cols,
               AA.DataVector.DataBlock, result.DataBlock, result.Rows);

            // A negative info gives the position of the illegal argument, so -info is reported;
            // info = -3 means the third argument.
            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptrs had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A positive info is the 1-based index of a zero diagonal element, and the message
                // gives it 0-based: info = 3 is reported as element 2. No solution is returned in
                // that case.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }

            return result;
        }

        /// <summary>
        /// Solve a lower triangular system with one left-hand side.</summary>
        public static FloatVector Solve(FloatLowerTriMatrix A, FloatVector b)
        {
            // The length is checked here so that the error names the vector rather than a
            // one-column matrix.
            if (b.Length != A.Rows)
                throw new MismatchedSizeException("Solve triangular system", A.Rows, A.Cols, b.Length);

            // b is wrapped as a one-column matrix so the multi-column solver does the work; column
            // 0 of its result is the solution.
            FloatMatrix BB = new FloatMatrix(b);
            FloatMatrix xx = Solve(A, BB);
            return xx.Col(0);
        }

        /// <summary>
        /// Inverse.</summary>
        public static FloatLowerTriMatrix Inverse(FloatLowerTriMatrix A)
        {
            // The inversion kernel overwrites its input, so A is always cloned, whatever its
            // stride, and the clone becomes the inverse.
            FloatLowerTriMatrix AA = (FloatLowerTriMatrix) A.Clone();
            int info = NMath.InverseOfPackedLowerTriSystem(AA.Order,
               AA.DataVector.DataBlock);

            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptri had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // Same info rule as Solve: a 1-based zero diagonal index reported 0-based. A
                // triangular matrix with a zero on its diagonal has no inverse.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }
            return AA;
        }

        /// <summary>
        /// Condition number.</summary>
        /// <remarks>
        /// computes and returns an estimate of the reciprocal of the condition
        /// number of the LowerTriMatrix:
        /// norm(A) * norm(inv(A)).</remarks>
        public static float ConditionNumber(FloatLowerTriMatrix A, NormType norm)
        {
            FloatLowerTriMatrix B;

            // As in Solve, unit-stride data goes to the kernel directly; otherwise B is a clone of
            // A.
            if (A.DataVector.Stride == 1)
                B = A;
            else
                B = (FloatLowerTriMatrix) A.Clone();

            char normChr;
            // The kernel takes the norm as a character: '1' for the one norm and 'I' for the
            // infinity norm. Any other NormType throws before the kernel is called.
            switch (norm)
            {
                case NormType.OneNorm:
                    normChr = '1';
                    break;
                case NormType.InfinityNorm:
                    normChr = 'I';
                    break;
                default:
                    throw new NMathException("Unknow norm type in ConditionNumber.");
            }

            float cond;
            // The character is narrowed to sbyte for the native call; '1' and 'I' are ASCII, so
            // nothing is lost.
            cond = NMath.ConditionNumOfPackedLowerTriMat(
               (sbyte) normChr, B.Order, B.DataVector.DataBlock);
            // The kernel signals an illegal argument with a negative value, so a negative result
            // becomes an exception and is never returned.
            if (cond < 0.0)
            {
                string msg = String.Format("Argument {0} had an illegal value in call to dtpcon.",
                   -cond);
                throw new NMathException(msg);
            }
            return cond;
        }

        /// <summary>
        /// Condition number w.r.t. infinity norm.</summary>
        public static float ConditionNumber(FloatLowerTriMatrix A)
        {
            // The one-argument overload always uses the infinity norm.
            return ConditionNumber(A, NormType.InfinityNorm);
        }

        /// <summary>
        /// Determinant.</summary>
        public static float Determinant(FloatLowerTriMatrix A)
        {
            // The determinant of a triangular matrix is the product of its diagonal: a diagonal of
            // 2, -3 and 0.5 gives -3. The product is kept in double and narrowed to float only on
            // return. Order 0 gives 1.
            double res = 1.0;
            for (int i = 0; i < A.Order; i++)
            {
                res *= A[i, i];
                // Once the product is zero, no later factor can change it, so the loop stops.
                if (res == 0.0) break;
            }
            return (float) res;
        }
        
        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleLowerTriMatrix Abs(DoubleLowerTriMatrix A)
        {
            // Maps only the stored lower-triangle entries; the result keeps A's order.
            return new DoubleLowerTriMatrix(A.DataVector.Apply(NMathFunctions.AbsFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleLowerTriMatrix Arg(DoubleLowerTriMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleLowerTriMatrix Conj(DoubleLowerTriMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleLowerTriMatrix Imag(DoubleLowerTriMatrix A)
        {
            // A freshly constructed matrix of the same order stands for the imaginary part, which
            // a real matrix does not have.
            return new DoubleLowerTriMatrix(A.Order);
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleVector Product(DoubleLowerTriMatrix A, DoubleVector v)
        {
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Matrix/Vector product",
                   A.Cols, v.Length);

            // Unit stride uses the in-place kernel on a clone of v; other strides write to a
            // separate output.
            if (A.DataVector.Stride == 1)
            {
                // The in-place kernel overwrites its operand, so v itself is never passed.
                DoubleVector x = (DoubleVector) v.Clone();
                NMath.LowerTriangularProduct(A.Order, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride);
                return x;
            }
            else
            {
                DoubleVector x = new DoubleVector(v.Length);
                NMath.LowerTriangularProduct(A.Order, A.DataVector.DataBlock, A.DataVector.Stride,
                  v.DataBlock, v.Stride, x.DataBlock);
                return x;
            }
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleVector Product(DoubleVector v, DoubleLowerTriMatrix A)
        {
            // v*A is computed as transpose(A)*v, with A's data read as upper-triangular.
            return Product(Transpose(A), v);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleLowerTriMatrix Real(DoubleLowerTriMatrix A)
        {
            return A;
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleMatrix ToGeneralMatrix(DoubleLowerTriMatrix A)
        {
            // Only j <= i is copied, so the part above the diagonal keeps the new matrix's
            // starting values.
            DoubleMatrix result = new DoubleMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j <= i; j++)
                    result[i, j] = A[i, j];
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleUpperTriMatrix Transpose(DoubleLowerTriMatrix A)
        {
            // No elements are moved; the same data vector is passed to the upper-triangular
            // constructor.
            return new DoubleUpperTriMatrix(A.DataVector, A.Order, false);
        }

        /// <summary>
        /// Solve a lower triangular system with multiple left-hand sides.</summary>
        public static DoubleMatrix Solve(DoubleLowerTriMatrix A, DoubleMatrix B)
        {
            // B may have any number of columns; only its row count must equal A's order.
            if (B.Rows != A.Rows)
                throw new MismatchedSizeException("Solve lower triangular system.",
                                                  A.Rows, A.Cols, B.Rows, B.Cols);

            DoubleLowerTriMatrix AA;
            // Unit-stride data goes to the packed solver directly; other strides are cloned first.
            if (A.DataVector.Stride == 1)
                AA = A;
            else
                AA = (DoubleLowerTriMatrix) A.Clone();

            // The solver overwrites its right-hand side, so B is cloned and left unchanged.
            // result.Rows is the leading dimension.
            DoubleMatrix result = (DoubleMatrix) B.Clone();
            int info = NMath.SolvePackedLowerTriSystem(AA.Order, B.Cols,
               AA.DataVector.DataBlock, result.DataBlock, result.Rows);

            // A negative info is the position of the illegal argument, reported as -info.
            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptrs had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A positive info is the 1-based index of a zero diagonal element, reported
                // 0-based (info - 1).
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }

            return result;
        }

        /// <summary>
        /// Solve a lower triangular system with one left-hand side.</summary>
        public static DoubleVector Solve(DoubleLowerTriMatrix A, DoubleVector b)
        {
            // Checked here so that the error names the vector length.
            if (b.Length != A.Rows)
                throw new MismatchedSizeException("Solve triangular system", A.Rows, A.Cols, b.Length);

            // Solved as a one-column matrix; column 0 is the solution.
            DoubleMatrix BB = new DoubleMatrix(b);
            DoubleMatrix xx = Solve(A, BB);
            return xx.Col(0);
        }

        /// <summary>
        /// Inverse.</summary>
        public static DoubleLowerTriMatrix Inverse(DoubleLowerTriMatrix A)
        {
            // Always cloned, because the kernel inverts in place.
            DoubleLowerTriMatrix AA = (DoubleLowerTriMatrix) A.Clone();
            int info = NMath.InverseOfPackedLowerTriSystem(AA.Order,
               AA.DataVector.DataBlock);

            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptri had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A zero diagonal element makes the matrix singular; it is reported 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }
            return AA;
        }

        /// <summary>
        /// Condition number.</summary>
        /// <remarks>
        /// computes and returns an estimate of the reciprocal of the condition
        /// number of the LowerTriMatrix:
        /// norm(A) * norm(inv(A)).</remarks>
        public static double ConditionNumber(DoubleLowerTriMatrix A, NormType norm)
        {
            DoubleLowerTriMatrix B;

            // Only unit-stride data reaches the kernel directly; otherwise a clone is used.
            if (A.DataVector.Stride == 1)
                B = A;
            else
                B = (DoubleLowerTriMatrix) A.Clone();

            char normChr;
            // '1' selects the one norm and 'I' the infinity norm; any other NormType throws.
            switch (norm)
            {
                case NormType.OneNorm:
                    normChr = '1';
                    break;
                case NormType.InfinityNorm:
                    normChr = 'I';
                    break;
                default:
                    throw new NMathException("Unknow norm type in ConditionNumber.");
            }


            double cond = NMath.ConditionNumOfPackedLowerTriMat(
               (sbyte) normChr, B.Order, B.DataVector.DataBlock);
            // A negative value from the kernel marks an illegal argument and is never returned.
            if (cond < 0.0)
            {
                string msg = String.Format("Argument {0} had an illegal value in call to dtpcon.",
                   -cond);
                throw new NMathException(msg);
            }
            return cond;
        }

        /// <summary>
        /// Condition number w.r.t. infinity norm.</summary>
        public static double ConditionNumber(DoubleLowerTriMatrix A)
        {
            // The one-argument overload always uses the infinity norm.
            return ConditionNumber(A, NormType.InfinityNorm);
        }

        /// <summary>
        /// Determinant.</summary>
        public static double Determinant(DoubleLowerTriMatrix A)
        {
            // Product of the diagonal, stopping early once it reaches zero; order 0 gives 1.
            double res = 1.0;
            for (int i = 0; i < A.Order; i++)
            {
                res *= A[i, i];
                if (res == 0.0) break;
            }
            return res;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatLowerTriMatrix Abs(FloatComplexLowerTriMatrix A)
        {
            // The result is real: the modulus of each stored entry, in a FloatLowerTriMatrix of
            // the same order.
            return new FloatLowerTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexAbsFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatLowerTriMatrix Arg(FloatComplexLowerTriMatrix A)
        {
            // The phase of each stored entry becomes a real lower-triangular matrix of the same
            // order.
            return new FloatLowerTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexArgFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatComplexLowerTriMatrix Conj(FloatComplexLowerTriMatrix A)
        {
            // Conjugates the stored entries only; the result is a new complex lower-triangular
            // matrix.
            return new FloatComplexLowerTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexConjFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatLowerTriMatrix Imag(FloatComplexLowerTriMatrix A)
        {
            // The imaginary part of each stored entry becomes a real lower-triangular matrix.
            return new FloatLowerTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexImagFunction),
               A.Order, false);
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexLowerTriMatrix A, FloatComplexVector v)
        {
            // The matrix is square, so one check on columns covers both dimensions.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Matrix/Vector product",
                   A.Cols, v.Length);

            // Unit stride uses the in-place kernel on a clone of v; other strides write to a
            // separate output.
            if (A.DataVector.Stride == 1)
            {
                // The in-place kernel overwrites its operand, so v itself is never passed.
                FloatComplexVector x = (FloatComplexVector) v.Clone();
                NMath.LowerTriangularProduct(A.Order, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride);
                return x;
            }
            else
            {
                FloatComplexVector x = new FloatComplexVector(v.Length);
                NMath.LowerTriangularProduct(A.Order, A.DataVector.DataBlock, A.DataVector.Stride,
                  v.DataBlock, v.Stride, x.DataBlock);
                return x;
            }
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexVector v, FloatComplexLowerTriMatrix A)
        {
            // Uses the plain transpose, not the conjugate transpose, so the entries of A are not
            // conjugated in v*A.
            return Product(Transpose(A), v);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatLowerTriMatrix Real(FloatComplexLowerTriMatrix A)
        {
            // The real part of each stored entry becomes a real lower-triangular matrix.
            return new FloatLowerTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexRealFunction),
               A.Order, false);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatComplexMatrix ToGeneralMatrix(FloatComplexLowerTriMatrix A)
        {
            // Only j <= i is copied; entries above the diagonal keep the new matrix's starting
            // values.
            FloatComplexMatrix result = new FloatComplexMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j <= i; j++)
                    result[i, j] = A[i, j];
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatComplexUpperTriMatrix Transpose(FloatComplexLowerTriMatrix A)
        {
            // No elements are moved; the same data vector is passed to the upper-triangular
            // constructor.
            return new FloatComplexUpperTriMatrix(A.DataVector, A.Order, false);
        }

        /// <summary>
        /// Solve a lower triangular system with multiple left-hand sides.</summary>
        public static FloatComplexMatrix Solve(FloatComplexLowerTriMatrix A, FloatComplexMatrix B)
        {
            // B may have any number of columns; only its row count must equal A's order.
            if (B.Rows != A.Rows)
                throw new MismatchedSizeException("Solve lower triangular system.",
                                                  A.Rows, A.Cols, B.Rows, B.Cols);

            FloatComplexLowerTriMatrix AA;
            // Unit-stride data goes to the packed solver directly; other strides are cloned first.
            if (A.DataVector.Stride == 1)
                AA = A;
            else
                AA = (FloatComplexLowerTriMatrix) A.Clone();

            // The solver overwrites its right-hand side, so B is cloned and left unchanged.
            FloatComplexMatrix result = (FloatComplexMatrix) B.Clone();
            int info = NMath.SolvePackedLowerTriSystem(AA.Order, B.Cols,
               AA.DataVector.DataBlock, result.DataBlock, result.Rows);

            // A negative info is the position of the illegal argument, reported as -info.
            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptrs had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A positive info is the 1-based index of a zero diagonal element, reported
                // 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }

            return result;
        }

        /// <summary>
        /// Solve a lower triangular system with one left-hand side.</summary>
        public static FloatComplexVector Solve(FloatComplexLowerTriMatrix A, FloatComplexVector b)
        {
            // Checked here so that the error names the vector length.
            if (b.Length != A.Rows)
                throw new MismatchedSizeException("Solve triangular system", A.Rows, A.Cols, b.Length);

            // Solved as a one-column matrix; column 0 is the solution.
            FloatComplexMatrix BB = new FloatComplexMatrix(b);
            FloatComplexMatrix xx = Solve(A, BB);
            return xx.Col(0);
        }

        /// <summary>
        /// Inverse.</summary>
        public static FloatComplexLowerTriMatrix Inverse(FloatComplexLowerTriMatrix A)
        {
            // Always cloned, because the kernel inverts in place.
            FloatComplexLowerTriMatrix AA = (FloatComplexLowerTriMatrix) A.Clone();
            int info = NMath.InverseOfPackedLowerTriSystem(AA.Order,
               AA.DataVector.DataBlock);

            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptri had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A zero diagonal element makes the matrix singular; it is reported 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }
            return AA;
        }

        /// <summary>
        /// Condition number.</summary>
        /// <remarks>
        /// computes and returns an estimate of the reciprocal of the condition
        /// number of the LowerTriMatrix:
        /// norm(A) * norm(inv(A)).</remarks>
        public static float ConditionNumber(FloatComplexLowerTriMatrix A, NormType norm)
        {
            FloatComplexLowerTriMatrix B;

            // Only unit-stride data reaches the kernel directly; otherwise a clone is used.
            if (A.DataVector.Stride == 1)
                B = A;
            else
                B = (FloatComplexLowerTriMatrix) A.Clone();

            char normChr;
            // '1' selects the one norm and 'I' the infinity norm; any other NormType throws.
            switch (norm)
            {
                case NormType.OneNorm:
                    normChr = '1';
                    break;
                case NormType.InfinityNorm:
                    normChr = 'I';
                    break;
                default:
                    throw new NMathException("Unknow norm type in ConditionNumber.");
            }

            float cond;
            cond = NMath.ConditionNumOfPackedLowerTriMat(
               (sbyte) normChr, B.Order, B.DataVector.DataBlock);
            // A negative value from the kernel marks an illegal argument and is never returned.
            if (cond < 0.0)
            {
                string msg = String.Format("Argument {0} had an illegal value in call to dtpcon.",
                   -cond);
                throw new NMathException(msg);
            }
            return cond;
        }

        /// <summary>
        /// Condition number w.r.t. infinity norm.</summary>
        public static float ConditionNumber(FloatComplexLowerTriMatrix A)
        {
            // The one-argument overload always uses the infinity norm.
            return ConditionNumber(A, NormType.InfinityNorm);
        }

        /// <summary>
        /// Determinant.</summary>
        public static FloatComplex Determinant(FloatComplexLowerTriMatrix A)
        {
            // Product of the diagonal entries. Unlike the real float version, it is kept in
            // single-precision complex throughout. Order 0 gives 1.
            FloatComplex res = (FloatComplex) 1.0f;
            for (int i = 0; i < A.Order; i++)
            {
                res *= A[i, i];
                // Stops once both parts of the running product are zero, since no later factor can
                // change it.
                if (res == (FloatComplex) 0.0f) break;
            }
            return res;
        }
        
        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleLowerTriMatrix Abs(DoubleComplexLowerTriMatrix A)
        {
            // The modulus of each stored entry, as a real lower-triangular matrix of the same
            // order.
            return new DoubleLowerTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexAbsFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleLowerTriMatrix Arg(DoubleComplexLowerTriMatrix A)
        {
            // The phase of each stored entry, as a real lower-triangular matrix.
            return new DoubleLowerTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexArgFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleComplexLowerTriMatrix Conj(DoubleComplexLowerTriMatrix A)
        {
            // Conjugates the stored entries into a new complex lower-triangular matrix.
            return new DoubleComplexLowerTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexConjFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleLowerTriMatrix Imag(DoubleComplexLowerTriMatrix A)
        {
            // The imaginary part of each stored entry, as a real lower-triangular matrix.
            return new DoubleLowerTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexImagFunction),
               A.Order, false);
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexLowerTriMatrix A, DoubleComplexVector v)
        {
            // The matrix is square, so one check on columns covers both dimensions.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Matrix/Vector product",
                   A.Cols, v.Length);

            // Unit stride uses the in-place kernel on a clone of v; other strides write to a
            // separate output.
            if (A.DataVector.Stride == 1)
            {
                // The in-place kernel overwrites its operand, so v itself is never passed.
                DoubleComplexVector x = (DoubleComplexVector) v.Clone();
                NMath.LowerTriangularProduct(A.Order, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride);
                return x;
            }
            else
            {
                DoubleComplexVector x = new DoubleComplexVector(v.Length);
                NMath.LowerTriangularProduct(A.Order, A.DataVector.DataBlock, A.DataVector.Stride,
                  v.DataBlock, v.Stride, x.DataBlock);
                return x;
            }
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexVector v, DoubleComplexLowerTriMatrix A)
        {
            // Plain transpose, not the conjugate transpose, so A's entries are not conjugated.
            return Product(Transpose(A), v);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleLowerTriMatrix Real(DoubleComplexLowerTriMatrix A)
        {
            // The real part of each stored entry, as a real lower-triangular matrix.
            return new DoubleLowerTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexRealFunction),
               A.Order, false);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleComplexMatrix ToGeneralMatrix(DoubleComplexLowerTriMatrix A)
        {
            // Only j <= i is copied; entries above the diagonal keep the new matrix's starting
            // values.
            DoubleComplexMatrix result = new DoubleComplexMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j <= i; j++)
                    result[i, j] = A[i, j];
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleComplexUpperTriMatrix Transpose(DoubleComplexLowerTriMatrix A)
        {
            // No elements are moved; the same data vector is passed to the upper-triangular
            // constructor.
            return new DoubleComplexUpperTriMatrix(A.DataVector, A.Order, false);
        }

        /// <summary>
        /// Solve a lower triangular system with multiple left-hand sides.</summary>
        public static DoubleComplexMatrix Solve(DoubleComplexLowerTriMatrix A, DoubleComplexMatrix B)
        {
            // B may have any number of columns; only its row count must equal A's order.
            if (B.Rows != A.Rows)
                throw new MismatchedSizeException("Solve lower triangular system.",
                                                  A.Rows, A.Cols, B.Rows, B.Cols);

            DoubleComplexLowerTriMatrix AA;
            // Unit-stride data goes to the packed solver directly; other strides are cloned first.
            if (A.DataVector.Stride == 1)
                AA = A;
            else
                AA = (DoubleComplexLowerTriMatrix) A.Clone();

            // The solver overwrites its right-hand side, so B is cloned and left unchanged.
            DoubleComplexMatrix result = (DoubleComplexMatrix) B.Clone();
            int info = NMath.SolvePackedLowerTriSystem(AA.Order, B.Cols,
               AA.DataVector.DataBlock, result.DataBlock, result.Rows);

            // A negative info is the position of the illegal argument, reported as -info.
            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptrs had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A positive info is the 1-based index of a zero diagonal element, reported
                // 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }

            return result;
        }

        /// <summary>
        /// Solve a lower triangular system with one left-hand side.</summary>
        public static DoubleComplexVector Solve(DoubleComplexLowerTriMatrix A, DoubleComplexVector b)
        {
            // Checked here so that the error names the vector length.
            if (b.Length != A.Rows)
                throw new MismatchedSizeException("Solve triangular system", A.Rows, A.Cols, b.Length);

            // Solved as a one-column matrix; column 0 is the solution.
            DoubleComplexMatrix BB = new DoubleComplexMatrix(b);
            DoubleComplexMatrix xx = Solve(A, BB);
            return xx.Col(0);
        }

        /// <summary>
        /// Inverse.</summary>
        public static DoubleComplexLowerTriMatrix Inverse(DoubleComplexLowerTriMatrix A)
        {
            // Always cloned, because the kernel inverts in place.
            DoubleComplexLowerTriMatrix AA = (DoubleComplexLowerTriMatrix) A.Clone();
            int info = NMath.InverseOfPackedLowerTriSystem(AA.Order,
               AA.DataVector.DataBlock);

            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptri had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A zero diagonal element makes the matrix singular; it is reported 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }
            return AA;
        }

        /// <summary>
        /// Condition number.</summary>
        /// <remarks>
        /// computes and returns an estimate of the reciprocal of the condition
        /// number of the LowerTriMatrix:
        /// norm(A) * norm(inv(A)).</remarks>
        public static double ConditionNumber(DoubleComplexLowerTriMatrix A, NormType norm)
        {
            DoubleComplexLowerTriMatrix B;

            // Only unit-stride data reaches the kernel directly; otherwise a clone is used.
            if (A.DataVector.Stride == 1)
                B = A;
            else
                B = (DoubleComplexLowerTriMatrix) A.Clone();

            char normChr;
            // '1' selects the one norm and 'I' the infinity norm; any other NormType throws.
            switch (norm)
            {
                case NormType.OneNorm:
                    normChr = '1';
                    break;
                case NormType.InfinityNorm:
                    normChr = 'I';
                    break;
                default:
                    throw new NMathException("Unknow norm type in ConditionNumber.");
            }


            double cond = NMath.ConditionNumOfPackedLowerTriMat(
               (sbyte) normChr, B.Order, B.DataVector.DataBlock);
            // A negative value from the kernel marks an illegal argument and is never returned.
            if (cond < 0.0)
            {
                string msg = String.Format("Argument {0} had an illegal value in call to dtpcon.",
                   -cond);
                throw new NMathException(msg);
            }
            return cond;
        }

        /// <summary>
        /// Condition number w.r.t. infinity norm.</summary>
        public static double ConditionNumber(DoubleComplexLowerTriMatrix A)
        {
            // The one-argument overload always uses the infinity norm.
            return ConditionNumber(A, NormType.InfinityNorm);
        }

        /// <summary>
        /// Determinant.</summary>
        public static DoubleComplex Determinant(DoubleComplexLowerTriMatrix A)
        {
            // Product of the diagonal in double-precision complex, stopping early at zero; order 0
            // gives 1.
            DoubleComplex res = (DoubleComplex) 1.0;
            for (int i = 0; i < A.Order; i++)
            {
                res *= A[i, i];
                if (res == (DoubleComplex) 0.0) break;
            }
            return res;
        }
        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatUpperTriMatrix Abs(FloatUpperTriMatrix A)
        {
            // Only the stored upper-triangle entries are mapped; the result keeps A's order.
            return new FloatUpperTriMatrix(A.DataVector.Apply(NMathFunctions.FloatAbsFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatUpperTriMatrix Arg(FloatUpperTriMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatUpperTriMatrix Conj(FloatUpperTriMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatUpperTriMatrix Imag(FloatUpperTriMatrix A)
        {
            // A freshly constructed matrix of the same order stands for the imaginary part, which
            // a real matrix does not have.
            return new FloatUpperTriMatrix(A.Order);
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatVector Product(FloatUpperTriMatrix A, FloatVector v)
        {
            // The matrix is square, so one check on columns covers both dimensions.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Matrix/Vector product",
                   A.Cols, v.Length);

            // Unit stride uses the in-place upper kernel on a clone of v; other strides write to a
            // separate output.
            if (A.DataVector.Stride == 1)
            {
                // The in-place kernel overwrites its operand, so v itself is never passed.
                FloatVector x = (FloatVector) v.Clone();
                NMath.UpperTriangularProduct(A.Order, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride);
                return x;
            }
            else
            {
                FloatVector x = new FloatVector(v.Length);
                NMath.UpperTriangularProduct(A.Order, A.DataVector.DataBlock, A.DataVector.Stride,
                  v.DataBlock, v.Stride, x.DataBlock);
                return x;
            }
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatVector Product(FloatVector v, FloatUpperTriMatrix A)
        {
            // v*A is computed as transpose(A)*v, with A's data read as lower-triangular.
            return Product(Transpose(A), v);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatUpperTriMatrix Real(FloatUpperTriMatrix A)
        {
            return A;
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatMatrix ToGeneralMatrix(FloatUpperTriMatrix A)
        {
            FloatMatrix result = new FloatMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                // j starts at i, so the diagonal and everything to its right are copied; the part
                // below the diagonal keeps the new matrix's starting values.
                for (int j = i; j < A.Cols; j++)
                    result[i, j] = A[i, j];
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatLowerTriMatrix Transpose(FloatUpperTriMatrix A)
        {
            // No elements are moved; the upper-triangular data vector is passed unchanged to the
            // lower-triangular constructor.
            return new FloatLowerTriMatrix(A.DataVector, A.Order, false);
        }

        /// <summary>
        /// Solve an upper triangular system with multiple left-hand sides.</summary>
        public static FloatMatrix Solve(FloatUpperTriMatrix A, FloatMatrix B)
        {
            // B may have any number of columns; only its row count must equal A's order.
            if (B.Rows != A.Rows)
                throw new MismatchedSizeException("Solve upper triangular system.",
                                                  A.Rows, A.Cols, B.Rows, B.Cols);

            FloatUpperTriMatrix AA;
            // Unit-stride data goes to the packed solver directly; other strides are cloned first.
            if (A.DataVector.Stride == 1)
                AA = A;
            else
                AA = (FloatUpperTriMatrix) A.Clone();

            // The solver overwrites its right-hand side, so B is cloned and left unchanged.
            // result.Rows is the leading dimension.
            FloatMatrix result = (FloatMatrix) B.Clone();
            int info = NMath.SolvePackedUpperTriSystem(AA.Order, B.Cols,
               AA.DataVector.DataBlock, result.DataBlock, result.Rows);

            // A negative info is the position of the illegal argument, reported as -info.
            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptrs had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A positive info is the 1-based index of a zero diagonal element, reported
                // 0-based: info = 1 is shown as element 0.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }

            return result;
        }

        /// <summary>
        /// Solve an upper triangular system with one left-hand side.</summary>
        public static FloatVector Solve(FloatUpperTriMatrix A, FloatVector b)
        {
            // Checked here so that the error names the vector length.
            if (b.Length != A.Rows)
                throw new MismatchedSizeException("Solve triangular system", A.Rows, A.Cols, b.Length);

            // Solved as a one-column matrix; column 0 is the solution.
            FloatMatrix BB = new FloatMatrix(b);
            FloatMatrix xx = Solve(A, BB);
            return xx.Col(0);
        }

        /// <summary>
        /// Inverse.</summary>
        public static FloatUpperTriMatrix Inverse(FloatUpperTriMatrix A)
        {
            // Always cloned, because the kernel inverts in place.
            FloatUpperTriMatrix AA = (FloatUpperTriMatrix) A.Clone();
            int info = NMath.InverseOfPackedUpperTriSystem(AA.Order,
               AA.DataVector.DataBlock);

            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptri had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A zero diagonal element makes the matrix singular; it is reported 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }
            return AA;
        }

        /// <summary>
        /// Condition number.</summary>
        /// <remarks>
        /// computes and returns an estimate of the reciprocal of the condition
        /// number of the UpperTriMatrix:
        /// norm(A) * norm(inv(A)).</remarks>
        public static float ConditionNumber(FloatUpperTriMatrix A, NormType norm)
        {
            FloatUpperTriMatrix B;

            // Only unit-stride data reaches the kernel directly; otherwise a clone is used.
            if (A.DataVector.Stride == 1)
                B = A;
            else
                B = (FloatUpperTriMatrix) A.Clone();

            char normChr;
            // OneNorm sends '1' and InfinityNorm sends 'I'. Any other NormType throws.
            switch (norm)
            {
                case NormType.OneNorm:
                    normChr = '1';
                    break;
                case NormType.InfinityNorm:
                    normChr = 'I';
                    break;
                default:
                    throw new NMathException("Unknow norm type in ConditionNumber.");
            }


            float cond;
            cond = NMath.ConditionNumOfPackedUpperTriMat(
               (sbyte) normChr, B.Order, B.DataVector.DataBlock);
            // A negative value from the kernel marks an illegal argument and is never returned.
            if (cond < 0.0)
            {
                string msg = String.Format("Argument {0} had an illegal value in call to dtpcon.",
                   -cond);
                throw new NMathException(msg);
            }
            return cond;
        }

        /// <summary>
        /// Condition number w.r.t. a one norm.</summary>
        public static float ConditionNumber(FloatUpperTriMatrix A)
        {
            return ConditionNumber(A, NormType.OneNorm);
        }

        /// <summary>
        /// Determinant.</summary>
        public static float Determinant(FloatUpperTriMatrix A)
        {
            // Product of the diagonal, kept in double and narrowed to float on return; it stops
            // early at zero, and order 0 gives 1.
            double res = 1.0;
            for (int i = 0; i < A.Order; i++)
            {
                res *= A[i, i];
                if (res == 0.0) break;
            }
            return (float) res;
        }
        
        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleUpperTriMatrix Abs(DoubleUpperTriMatrix A)
        {
            // Only the stored upper-triangle entries are mapped; the result keeps A's order.
            return new DoubleUpperTriMatrix(A.DataVector.Apply(NMathFunctions.AbsFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleUpperTriMatrix Arg(DoubleUpperTriMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleUpperTriMatrix Conj(DoubleUpperTriMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleUpperTriMatrix Imag(DoubleUpperTriMatrix A)
        {
            // A freshly constructed matrix of the same order stands for the imaginary part, which
            // a real matrix does not have.
            return new DoubleUpperTriMatrix(A.Order);
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleVector Product(DoubleUpperTriMatrix A, DoubleVector v)
        {
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Matrix/Vector product",
                   A.Cols, v.Length);

            // Unit stride uses the in-place kernel on a clone of v; other strides write to a
            // separate output.
            if (A.DataVector.Stride == 1)
            {
                // The in-place kernel overwrites its operand, so v itself is never passed.
                DoubleVector x = (DoubleVector) v.Clone();
                NMath.UpperTriangularProduct(A.Order, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride);
                return x;
            }
            else
            {
                DoubleVector x = new DoubleVector(v.Length);
                NMath.UpperTriangularProduct(A.Order, A.DataVector.DataBlock, A.DataVector.Stride,
                  v.DataBlock, v.Stride, x.DataBlock);
                return x;
            }
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleVector Product(DoubleVector v, DoubleUpperTriMatrix A)
        {
            // v*A is computed as transpose(A)*v, with A's data read as lower-triangular.
            return Product(Transpose(A), v);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleUpperTriMatrix Real(DoubleUpperTriMatrix A)
        {
            return A;
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleMatrix ToGeneralMatrix(DoubleUpperTriMatrix A)
        {
            DoubleMatrix result = new DoubleMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                // Copies the diagonal and above; entries below keep the new matrix's starting
                // values.
                for (int j = i; j < A.Cols; j++)
                    result[i, j] = A[i, j];
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleLowerTriMatrix Transpose(DoubleUpperTriMatrix A)
        {
            // No elements are moved; the same data vector is passed to the lower-triangular
            // constructor.
            return new DoubleLowerTriMatrix(A.DataVector, A.Order, false);
        }

        /// <summary>
        /// Solve an upper triangular system with multiple left-hand sides.</summary>
        public static DoubleMatrix Solve(DoubleUpperTriMatrix A, DoubleMatrix B)
        {
            // B may have any number of columns; only its row count must equal A's order.
            if (B.Rows != A.Rows)
                throw new MismatchedSizeException("Solve upper triangular system.",
                                                  A.Rows, A.Cols, B.Rows, B.Cols);

            DoubleUpperTriMatrix AA;
            // Unit-stride data goes to the packed solver directly; other strides are cloned first.
            if (A.DataVector.Stride == 1)
                AA = A;
            else
                AA = (DoubleUpperTriMatrix) A.Clone();

            // The solver overwrites its right-hand side, so B is cloned and left unchanged.
            DoubleMatrix result = (DoubleMatrix) B.Clone();
            int info = NMath.SolvePackedUpperTriSystem(AA.Order, B.Cols,
               AA.DataVector.DataBlock, result.DataBlock, result.Rows);

            // A negative info is the position of the illegal argument, reported as -info.
            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptrs had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A positive info is the 1-based index of a zero diagonal element, reported
                // 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }

            return result;
        }

        /// <summary>
        /// Solve an upper triangular system with one left-hand side.</summary>
        public static DoubleVector Solve(DoubleUpperTriMatrix A, DoubleVector b)
        {
            // Checked here so that the error names the vector length.
            if (b.Length != A.Rows)
                throw new MismatchedSizeException("Solve triangular system", A.Rows, A.Cols, b.Length);

            // Solved as a one-column matrix; column 0 is the solution.
            DoubleMatrix BB = new DoubleMatrix(b);
            DoubleMatrix xx = Solve(A, BB);
            return xx.Col(0);
        }

        /// <summary>
        /// Inverse.</summary>
        public static DoubleUpperTriMatrix Inverse(DoubleUpperTriMatrix A)
        {
            // Always cloned, because the kernel inverts in place.
            DoubleUpperTriMatrix AA = (DoubleUpperTriMatrix) A.Clone();
            int info = NMath.InverseOfPackedUpperTriSystem(AA.Order,
               AA.DataVector.DataBlock);

            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptri had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A zero diagonal element makes the matrix singular; it is reported 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }
            return AA;
        }

        /// <summary>
        /// Condition number.</summary>
        /// <remarks>
        /// computes and returns an estimate of the reciprocal of the condition
        /// number of the UpperTriMatrix:
        /// norm(A) * norm(inv(A)).</remarks>
        public static double ConditionNumber(DoubleUpperTriMatrix A, NormType norm)
        {
            DoubleUpperTriMatrix B;

            // Only unit-stride data reaches the kernel directly; otherwise a clone is used.
            if (A.DataVector.Stride == 1)
                B = A;
            else
                B = (DoubleUpperTriMatrix) A.Clone();

            char normChr;
            // OneNorm sends '1' and InfinityNorm sends 'I', as in the float upper version.
            switch (norm)
            {
                case NormType.OneNorm:
                    normChr = '1';
                    break;
                case NormType.InfinityNorm:
                    normChr = 'I';
                    break;
                default:
                    throw new NMathException("Unknow norm type in ConditionNumber.");
            }


            double cond = NMath.ConditionNumOfPackedUpperTriMat(
               (sbyte) normChr, B.Order, B.DataVector.DataBlock);
            // A negative value from the kernel marks an illegal argument and is never returned.
            if (cond < 0.0)
            {
                string msg = String.Format("Argument {0} had an illegal value in call to dtpcon.",
                   -cond);
                throw new NMathException(msg);
            }
            return cond;
        }

        /// <summary>
        /// Condition number w.r.t. a one norm.</summary>
        public static double ConditionNumber(DoubleUpperTriMatrix A)
        {
            return ConditionNumber(A, NormType.OneNorm);
        }

        /// <summary>
        /// Determinant.</summary>
        public static double Determinant(DoubleUpperTriMatrix A)
        {
            // Product of the diagonal, stopping early at zero; order 0 gives 1.
            double res = 1.0;
            for (int i = 0; i < A.Order; i++)
            {
                res *= A[i, i];
                if (res == 0.0) break;
            }
            return res;
        }
        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatUpperTriMatrix Abs(FloatComplexUpperTriMatrix A)
        {
            // The modulus of each stored entry, as a real upper-triangular matrix of the same
            // order.
            return new FloatUpperTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexAbsFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatUpperTriMatrix Arg(FloatComplexUpperTriMatrix A)
        {
            // The phase of each stored entry, as a real upper-triangular matrix.
            return new FloatUpperTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexArgFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatComplexUpperTriMatrix Conj(FloatComplexUpperTriMatrix A)
        {
            // Conjugates the stored entries into a new complex upper-triangular matrix.
            return new FloatComplexUpperTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexConjFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatUpperTriMatrix Imag(FloatComplexUpperTriMatrix A)
        {
            // The imaginary part of each stored entry, as a real upper-triangular matrix.
            return new FloatUpperTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexImagFunction),
               A.Order, false);
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexUpperTriMatrix A, FloatComplexVector v)
        {
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Matrix/Vector product",
                   A.Cols, v.Length);

            // Unit stride uses the in-place kernel on a clone of v; other strides write to a
            // separate output.
            if (A.DataVector.Stride == 1)
            {
                // The in-place kernel overwrites its operand, so v itself is never passed.
                FloatComplexVector x = (FloatComplexVector) v.Clone();
                NMath.UpperTriangularProduct(A.Order, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride);
                return x;
            }
            else
            {
                FloatComplexVector x = new FloatComplexVector(v.Length);
                NMath.UpperTriangularProduct(A.Order, A.DataVector.DataBlock, A.DataVector.Stride,
                  v.DataBlock, v.Stride, x.DataBlock);
                return x;
            }
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexVector v, FloatComplexUpperTriMatrix A)
        {
            // Plain transpose, not the conjugate transpose, so A's entries are not conjugated.
            return Product(Transpose(A), v);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatUpperTriMatrix Real(FloatComplexUpperTriMatrix A)
        {
            // The real part of each stored entry, as a real upper-triangular matrix.
            return new FloatUpperTriMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexRealFunction),
               A.Order, false);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatComplexMatrix ToGeneralMatrix(FloatComplexUpperTriMatrix A)
        {
            FloatComplexMatrix result = new FloatComplexMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                // Copies the diagonal and above; entries below keep the new matrix's starting
                // values.
                for (int j = i; j < A.Cols; j++)
                    result[i, j] = A[i, j];
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatComplexLowerTriMatrix Transpose(FloatComplexUpperTriMatrix A)
        {
            // No elements are moved; the same data vector is passed to the lower-triangular
            // constructor.
            return new FloatComplexLowerTriMatrix(A.DataVector, A.Order, false);
        }

        /// <summary>
        /// Solve an upper triangular system with multiple left-hand sides.</summary>
        public static FloatComplexMatrix Solve(FloatComplexUpperTriMatrix A, FloatComplexMatrix B)
        {
            // B may have any number of columns; only its row count must equal A's order.
            if (B.Rows != A.Rows)
                throw new MismatchedSizeException("Solve upper triangular system.",
                                                  A.Rows, A.Cols, B.Rows, B.Cols);

            FloatComplexUpperTriMatrix AA;
            // Unit-stride data goes to the packed solver directly; other strides are cloned first.
            if (A.DataVector.Stride == 1)
                AA = A;
            else
                AA = (FloatComplexUpperTriMatrix) A.Clone();

            // The solver overwrites its right-hand side, so B is cloned and left unchanged.
            FloatComplexMatrix result = (FloatComplexMatrix) B.Clone();
            int info = NMath.SolvePackedUpperTriSystem(AA.Order, B.Cols,
               AA.DataVector.DataBlock, result.DataBlock, result.Rows);

            // A negative info is the position of the illegal argument, reported as -info.
            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptrs had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A positive info is the 1-based index of a zero diagonal element, reported
                // 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }

            return result;
        }

        /// <summary>
        /// Solve an upper triangular system with one left-hand side.</summary>
        public static FloatComplexVector Solve(FloatComplexUpperTriMatrix A, FloatComplexVector b)
        {
            // Checked here so that the error names the vector length.
            if (b.Length != A.Rows)
                throw new MismatchedSizeException("Solve triangular system", A.Rows, A.Cols, b.Length);

            // Solved as a one-column matrix; column 0 is the solution.
            FloatComplexMatrix BB = new FloatComplexMatrix(b);
            FloatComplexMatrix xx = Solve(A, BB);
            return xx.Col(0);
        }

        /// <summary>
        /// Inverse.</summary>
        public static FloatComplexUpperTriMatrix Inverse(FloatComplexUpperTriMatrix A)
        {
            // Always cloned, because the kernel inverts in place.
            FloatComplexUpperTriMatrix AA = (FloatComplexUpperTriMatrix) A.Clone();
            int info = NMath.InverseOfPackedUpperTriSystem(AA.Order,
               AA.DataVector.DataBlock);

            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptri had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A zero diagonal element makes the matrix singular; it is reported 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }
            return AA;
        }

        /// <summary>
        /// Condition number.</summary>
        /// <remarks>
        /// computes and returns an estimate of the reciprocal of the condition
        /// number of the UpperTriMatrix:
        /// norm(A) * norm(inv(A)).</remarks>
        public static float ConditionNumber(FloatComplexUpperTriMatrix A, NormType norm)
        {
            FloatComplexUpperTriMatrix B;

            // Only unit-stride data reaches the kernel directly; otherwise a clone is used.
            if (A.DataVector.Stride == 1)
                B = A;
            else
                B = (FloatComplexUpperTriMatrix) A.Clone();

            char normChr;
            // OneNorm sends '1' and InfinityNorm sends 'I', as in the real upper versions.
            switch (norm)
            {
                case NormType.OneNorm:
                    normChr = '1';
                    break;
                case NormType.InfinityNorm:
                    normChr = 'I';
                    break;
                default:
                    throw new NMathException("Unknow norm type in ConditionNumber.");
            }


            float cond;
            cond = NMath.ConditionNumOfPackedUpperTriMat(
               (sbyte) normChr, B.Order, B.DataVector.DataBlock);
            // A negative value from the kernel marks an illegal argument and is never returned.
            if (cond < 0.0)
            {
                string msg = String.Format("Argument {0} had an illegal value in call to dtpcon.",
                   -cond);
                throw new NMathException(msg);
            }
            return cond;
        }

        /// <summary>
        /// Condition number w.r.t. a one norm.</summary>
        public static float ConditionNumber(FloatComplexUpperTriMatrix A)
        {
            return ConditionNumber(A, NormType.OneNorm);
        }
        /// <summary>
        /// Determinant.</summary>
        public static FloatComplex Determinant(FloatComplexUpperTriMatrix A)
        {
            // Product of the diagonal in single-precision complex, stopping once both parts are
            // zero; order 0 gives 1.
            FloatComplex res = (FloatComplex) 1.0f;
            for (int i = 0; i < A.Order; i++)
            {
                res *= A[i, i];
                if (res == (FloatComplex) 0.0f) break;
            }
            return res;
        }
        
        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleUpperTriMatrix Abs(DoubleComplexUpperTriMatrix A)
        {
            // The modulus of each stored entry, as a real upper-triangular matrix.
            return new DoubleUpperTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexAbsFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleUpperTriMatrix Arg(DoubleComplexUpperTriMatrix A)
        {
            // The phase of each stored entry, as a real upper-triangular matrix.
            return new DoubleUpperTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexArgFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleComplexUpperTriMatrix Conj(DoubleComplexUpperTriMatrix A)
        {
            // Conjugates the stored entries into a new complex upper-triangular matrix.
            return new DoubleComplexUpperTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexConjFunction),
               A.Order, false);
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleUpperTriMatrix Imag(DoubleComplexUpperTriMatrix A)
        {
            // The imaginary part of each stored entry, as a real upper-triangular matrix.
            return new DoubleUpperTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexImagFunction),
               A.Order, false);
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexUpperTriMatrix A, DoubleComplexVector v)
        {
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Matrix/Vector product",
                   A.Cols, v.Length);

            // Unit stride uses the in-place kernel on a clone of v; other strides write to a
            // separate output.
            if (A.DataVector.Stride == 1)
            {
                // The in-place kernel overwrites its operand, so v itself is never passed.
                DoubleComplexVector x = (DoubleComplexVector) v.Clone();
                NMath.UpperTriangularProduct(A.Order, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride);
                return x;
            }
            else
            {
                DoubleComplexVector x = new DoubleComplexVector(v.Length);
                NMath.UpperTriangularProduct(A.Order, A.DataVector.DataBlock, A.DataVector.Stride,
                  v.DataBlock, v.Stride, x.DataBlock);
                return x;
            }
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexVector v, DoubleComplexUpperTriMatrix A)
        {
            // Plain transpose, not the conjugate transpose, so A's entries are not conjugated.
            return Product(Transpose(A), v);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleUpperTriMatrix Real(DoubleComplexUpperTriMatrix A)
        {
            // The real part of each stored entry, as a real upper-triangular matrix.
            return new DoubleUpperTriMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexRealFunction),
               A.Order, false);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleComplexMatrix ToGeneralMatrix(DoubleComplexUpperTriMatrix A)
        {
            DoubleComplexMatrix result = new DoubleComplexMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                // Copies the diagonal and above; entries below keep the new matrix's starting
                // values.
                for (int j = i; j < A.Cols; j++)
                    result[i, j] = A[i, j];
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleComplexLowerTriMatrix Transpose(DoubleComplexUpperTriMatrix A)
        {
            // No elements are moved; the same data vector is passed to the lower-triangular
            // constructor.
            return new DoubleComplexLowerTriMatrix(A.DataVector, A.Order, false);
        }

        /// <summary>
        /// Solve an upper triangular system with multiple left-hand sides.</summary>
        public static DoubleComplexMatrix Solve(DoubleComplexUpperTriMatrix A, DoubleComplexMatrix B)
        {
            // B may have any number of columns; only its row count must equal A's order.
            if (B.Rows != A.Rows)
                throw new MismatchedSizeException("Solve upper triangular system.",
                                                  A.Rows, A.Cols, B.Rows, B.Cols);

            DoubleComplexUpperTriMatrix AA;
            // Unit-stride data goes to the packed solver directly; other strides are cloned first.
            if (A.DataVector.Stride == 1)
                AA = A;
            else
                AA = (DoubleComplexUpperTriMatrix) A.Clone();

            // The solver overwrites its right-hand side, so B is cloned and left unchanged.
            DoubleComplexMatrix result = (DoubleComplexMatrix) B.Clone();
            int info = NMath.SolvePackedUpperTriSystem(AA.Order, B.Cols,
               AA.DataVector.DataBlock, result.DataBlock, result.Rows);

            // A negative info is the position of the illegal argument, reported as -info.
            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptrs had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A positive info is the 1-based index of a zero diagonal element, reported
                // 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }

            return result;
        }

        /// <summary>
        /// Solve an upper triangular system with one left-hand side.</summary>
        public static DoubleComplexVector Solve(DoubleComplexUpperTriMatrix A, DoubleComplexVector b)
        {
            // Checked here so that the error names the vector length.
            if (b.Length != A.Rows)
                throw new MismatchedSizeException("Solve triangular system", A.Rows, A.Cols, b.Length);

            // Solved as a one-column matrix; column 0 is the solution.
            DoubleComplexMatrix BB = new DoubleComplexMatrix(b);
            DoubleComplexMatrix xx = Solve(A, BB);
            return xx.Col(0);
        }

        /// <summary>
        /// Inverse.</summary>
        public static DoubleComplexUpperTriMatrix Inverse(DoubleComplexUpperTriMatrix A)
        {
            // Always cloned, because the kernel inverts in place.
            DoubleComplexUpperTriMatrix AA = (DoubleComplexUpperTriMatrix) A.Clone();
            int info = NMath.InverseOfPackedUpperTriSystem(AA.Order,
               AA.DataVector.DataBlock);

            if (info < 0)
            {
                string msg = String.Format("Argument {0} to dtptri had an illegal value.",
                   -info);
                throw new NMathException(msg);
            }
            else if (info > 0)
            {
                // A zero diagonal element makes the matrix singular; it is reported 0-based.
                string msg = String.Format("The {0} diagonal element of the triangular matrix is zero.",
                   info - 1);
                throw new SingularMatrixException(msg);
            }
            return AA;
        }

        /// <summary>
        /// Condition number.</summary>
        /// <remarks>
        /// computes and returns an estimate of the reciprocal of the condition
        /// number of the UpperTriMatrix:
        /// norm(A) * norm(inv(A)).</remarks>
        public static double ConditionNumber(DoubleComplexUpperTriMatrix A, NormType norm)
        {
            DoubleComplexUpperTriMatrix B;

            // Only unit-stride data reaches the kernel directly; otherwise a clone is used.
            if (A.DataVector.Stride == 1)
                B = A;
            else
                B = (DoubleComplexUpperTriMatrix) A.Clone();

            char normChr;
            // OneNorm sends '1' and InfinityNorm sends 'I', as in the other upper versions.
            switch (norm)
            {
                case NormType.OneNorm:
                    normChr = '1';
                    break;
                case NormType.InfinityNorm:
                    normChr = 'I';
                    break;
                default:
                    throw new NMathException("Unknow norm type in ConditionNumber.");
            }


            double cond = NMath.ConditionNumOfPackedUpperTriMat(
               (sbyte) normChr, B.Order, B.DataVector.DataBlock);
            // A negative value from the kernel marks an illegal argument and is never returned.
            if (cond < 0.0)
            {
                string msg = String.Format("Argument {0} had an illegal value in call to dtpcon.",
                   -cond);
                throw new NMathException(msg);
            }
            return cond;
        }

        /// <summary>
        /// Condition number w.r.t. a one norm.</summary>
        public static double ConditionNumber(DoubleComplexUpperTriMatrix A)
        {
            return ConditionNumber(A, NormType.OneNorm);
        }
        /// <summary>
        /// Determinant.</summary>
        public static DoubleComplex Determinant(DoubleComplexUpperTriMatrix A)
        {
            // Product of the diagonal in double-precision complex, stopping early at zero; order 0
            // gives 1.
            DoubleComplex res = (DoubleComplex) 1.0;
            for (int i = 0; i < A.Order; i++)
            {
                res *= A[i, i];
                if (res == (DoubleComplex) 0.0) break;
            }
            return res;
        }
        
        #region Symmetric

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatSymmetricMatrix Abs(FloatSymmetricMatrix A)
        {
            // An element-wise function gives equal values at [i, j] and [j, i], so the result is
            // still a symmetric matrix.
            return A.Apply(NMathFunctions.FloatAbsFunction);
        }

        /// <summary>
        /// Element-by-element inverse cosine.</summary>
        public static FloatSymmetricMatrix Acos(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatAcosFunction);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatSymmetricMatrix Arg(FloatSymmetricMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Element-by-element inverse sine.</summary>
        public static FloatSymmetricMatrix Asin(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatAsinFunction);
        }

        /// <summary>
        /// Element-by-element inverse tangent.</summary>
        public static FloatSymmetricMatrix Atan(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatAtanFunction);
        }

        /// <summary>
        /// Element-by-element inverse tangent of complex numbers in rectangular form.</summary>
        public static FloatSymmetricMatrix Atan2(FloatSymmetricMatrix A,
                                                   FloatSymmetricMatrix B)
        {
            // Both operands are symmetric, so atan2 taken pair by pair keeps [i, j] equal to [j,
            // i].
            return A.Apply(NMathFunctions.FloatAtan2Function, B);
        }

        /// <summary>
        /// Condition number with respect to inversion in the one norm.</summary>
        /// <remarks>
        /// <para>
        /// Estimated by the 1-norm of A times the 1-norm of the inverse of A.
        /// Evaluates the 1-norm of A, factors A using LU factorization, and 
        /// uses the factorization to compute the 1-norm of the inverse of A.
        /// </para>
        /// <para>As with computing the inverse, this method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatSymmetricMatrix A)
        {
            // Uses the general symmetric factorization, which does not assume positive
            // definiteness.
            FloatSymFact LDLT = new FloatSymFact(A);
            return LDLT.ConditionNumber();
        }

        /// <summary>
        /// Condition number with respect to inversion in the one norm.</summary>
        /// <remarks>
        /// <para>
        /// Estimated by the 1-norm of A times the 1-norm of the inverse of A.
        /// Evaluates the 1-norm of A, factors A using LU factorization, and
        /// uses the factorization to compute the 1-norm of the inverse of A.
        /// </para>
        /// <para>As with computing the inverse, this method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatSymmetricMatrix A, bool isPositiveDefinite)
        {
            // The flag is taken on trust and only selects the factorization; nothing here checks
            // that A really is positive definite.
            if (isPositiveDefinite)
            {
                FloatSymPDFact LLT = new FloatSymPDFact(A);
                return LLT.ConditionNumber();
            }
            else
            {
                FloatSymFact LDLT = new FloatSymFact(A);
                return LDLT.ConditionNumber();
            }
        }

        /// <summary>
        /// Complex conjugate.</summary>
        public static FloatSymmetricMatrix Conj(FloatSymmetricMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// Element-by-element cosine.</summary>
        public static FloatSymmetricMatrix Cos(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatCosFunction);
        }

        /// <summary>
        /// Element-by-element hyperbolic cosine.</summary>
        public static FloatSymmetricMatrix Cosh(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatCoshFunction);
        }

        /// <summary>
        /// Matrix determinant.</summary>
        public static float Determinant(FloatSymmetricMatrix A)
        {
            // The determinant comes from the general symmetric factorization.
            FloatSymFact LDLT = new FloatSymFact(A);
            return LDLT.Determinant();
        }

        /// <summary>
        /// Matrix determinant.</summary>
        public static float Determinant(FloatSymmetricMatrix A, bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatSymPDFact LLT = new FloatSymPDFact(A);
                return LLT.Determinant();
            }
            else
            {
                FloatSymFact LDLT = new FloatSymFact(A);
                return LDLT.Determinant();
            }
        }

        /// <summary>
        /// Imaginary part.</summary>
        public static FloatSymmetricMatrix Imag(FloatSymmetricMatrix A)
        {
            // A freshly constructed matrix of the same size stands for the imaginary part, which a
            // real matrix does not have.
            return new FloatSymmetricMatrix(A.Rows);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatSymmetricMatrix Inverse(FloatSymmetricMatrix A)
        {
            // The inverse of a symmetric matrix is symmetric, so the factorization can return the
            // symmetric type.
            FloatSymFact LDLT = new FloatSymFact(A);
            return LDLT.Inverse();
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatSymmetricMatrix Inverse(FloatSymmetricMatrix A,
                                                                bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatSymPDFact LLT = new FloatSymPDFact(A);
                return LLT.Inverse();
            }
            else
            {
                FloatSymFact LDLT = new FloatSymFact(A);
                return LDLT.Inverse();
            }
        }

        /// <summary>
        /// Element-by-element natural logarithm.</summary>
        public static FloatSymmetricMatrix Log(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatLogFunction);
        }

        /// <summary>
        /// Element-by-element common logarithm.</summary>
        public static FloatSymmetricMatrix Log10(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatLog10Function);
        }

        /// <summary>
        /// Product of a symmetric matrix and a vector.</summary>
        public static FloatVector Product(FloatSymmetricMatrix A, FloatVector v)
        {
            // A is square, so checking columns against the vector length is enough; the result has
            // A.Rows entries.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Symmetric matrix-vector product, matrix columns and vector length - ",
                   A.Cols, v.Length);

            // Make result the changing dimension.
            FloatVector result = new FloatVector(A.Rows);

            // Unit-stride data uses the kernel overload without a matrix stride; any other stride
            // passes it explicitly.
            if (A.DataVector.Stride == 1)
                NMath.SymmetricProduct(A.Rows, A.DataVector.DataBlock, v.DataBlock, v.Stride,
                       result.DataBlock);
            else
                NMath.SymmetricProduct(A.Rows, A.DataVector.DataBlock, A.DataVector.Stride,
                       v.DataBlock, v.Stride, result.DataBlock);

            return result;
        }

        /// <summary>
        /// Product of a vector and a symmetric matrix.</summary>
        public static FloatVector Product(FloatVector v, FloatSymmetricMatrix A)
        {
            // A symmetric matrix equals its transpose, so v*A is the same vector as A*v.
            return Product(A, v);
        }

        /// <summary>
        /// Real part.</summary>
        public static FloatSymmetricMatrix Real(FloatSymmetricMatrix A)
        {
            return A;
        }

        /// <summary>
        /// Element-by-element sine.</summary>
        public static FloatSymmetricMatrix Sin(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatSinFunction);
        }

        /// <summary>
        /// Element-by-element hyperbolic sine.</summary>
        public static FloatSymmetricMatrix Sinh(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatSinhFunction);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = B.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static FloatMatrix Solve(FloatSymmetricMatrix A, FloatMatrix B)
        {
            // Solved through the general symmetric factorization, which is built fresh on every
            // call.
            FloatSymFact LDLT = new FloatSymFact(A);
            return LDLT.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = B.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static FloatMatrix Solve(FloatSymmetricMatrix A, FloatMatrix B,
                                          bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatSymPDFact LLT = new FloatSymPDFact(A);
                return LLT.Solve(B);
            }
            else
            {
                FloatSymFact LDLT = new FloatSymFact(A);
                return LDLT.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = b.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static FloatVector Solve(FloatSymmetricMatrix A, FloatVector b)
        {
            // Solved through the general symmetric factorization.
            FloatSymFact LDLT = new FloatSymFact(A);
            return LDLT.Solve(b);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = b.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static FloatVector Solve(FloatSymmetricMatrix A, FloatVector b,
                                          bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatSymPDFact LLT = new FloatSymPDFact(A);
                return LLT.Solve(b);
            }
            else
            {
                FloatSymFact LDLT = new FloatSymFact(A);
                return LDLT.Solve(b);
            }
        }

        /// <summary>
        /// Element-by-element tangent.</summary>
        public static FloatSymmetricMatrix Tan(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatTanFunction);
        }

        /// <summary>
        /// Element-by-element hyperbolic tangent.</summary>
        public static FloatSymmetricMatrix Tanh(FloatSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.FloatTanhFunction);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatMatrix ToGeneralMatrix(FloatSymmetricMatrix A)
        {
            // Only the upper half is read (j starts at i), and each value is written to both [i,
            // j] and [j, i]; the diagonal is written once.
            FloatMatrix result = new FloatMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = i; j < A.Cols; j++)
                {
                    float val = A[i, j];
                    result[i, j] = val;
                    result[j, i] = val;
                }
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatSymmetricMatrix Transpose(FloatSymmetricMatrix A)
        {
            // Delegates to the matrix's own Transpose.
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static float OneNorm(FloatSymmetricMatrix A)
        {
            // The sums are kept in double and narrowed on return. A column of 1, -2 and 3 sums to
            // 6. An empty matrix gives 0.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                    sum += Math.Abs(A[i, j]);

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleSymmetricMatrix Abs(DoubleSymmetricMatrix A)
        {
            // An element-wise function keeps [i, j] equal to [j, i], so the result stays
            // symmetric.
            return A.Apply(NMathFunctions.AbsFunction);
        }

        /// <summary>
        /// Element-by-element inverse cosine.</summary>
        public static DoubleSymmetricMatrix Acos(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.AcosFunction);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleSymmetricMatrix Arg(DoubleSymmetricMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Element-by-element inverse sine.</summary>
        public static DoubleSymmetricMatrix Asin(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.AsinFunction);
        }

        /// <summary>
        /// Element-by-element inverse tangent.</summary>
        public static DoubleSymmetricMatrix Atan(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.AtanFunction);
        }

        /// <summary>
        /// Element-by-element inverse tangent of complex numbers in rectangular form.</summary>
        public static DoubleSymmetricMatrix Atan2(DoubleSymmetricMatrix A,
                                                   DoubleSymmetricMatrix B)
        {
            // Both operands are symmetric, so the pairwise result stays symmetric.
            return A.Apply(NMathFunctions.Atan2Function, B);
        }

        /// <summary>
        /// Condition number with respect to inversion in the one norm.</summary>
        /// <remarks>
        /// <para>
        /// Estimated by the 1-norm of A times the 1-norm of the inverse of A.
        /// Evaluates the 1-norm of A, factors A using LU factorization, and 
        /// uses the factorization to compute the 1-norm of the inverse of A.
        /// </para>
        /// <para>As with computing the inverse, this method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleSymmetricMatrix A)
        {
            // Uses the general symmetric factorization, with no positive-definite assumption.
            DoubleSymFact LDLT = new DoubleSymFact(A);
            return LDLT.ConditionNumber();
        }

        /// <summary>
        /// Condition number with respect to inversion in the one norm.</summary>
        /// <remarks>
        /// <para>
        /// Estimated by the 1-norm of A times the 1-norm of the inverse of A.
        /// Evaluates the 1-norm of A, factors A using LU factorization, and
        /// uses the factorization to compute the 1-norm of the inverse of A.
        /// </para>
        /// <para>As with computing the inverse, this method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleSymmetricMatrix A, bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleSymPDFact LLT = new DoubleSymPDFact(A);
                return LLT.ConditionNumber();
            }
            else
            {
                DoubleSymFact LDLT = new DoubleSymFact(A);
                return LDLT.ConditionNumber();
            }
        }

        /// <summary>
        /// Complex conjugate.</summary>
        public static DoubleSymmetricMatrix Conj(DoubleSymmetricMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// Element-by-element cosine.</summary>
        public static DoubleSymmetricMatrix Cos(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.CosFunction);
        }

        /// <summary>
        /// Element-by-element hyperbolic cosine.</summary>
        public static DoubleSymmetricMatrix Cosh(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.CoshFunction);
        }

        /// <summary>
        /// Matrix determinant.</summary>
        public static double Determinant(DoubleSymmetricMatrix A)
        {
            // The determinant comes from the general symmetric factorization.
            DoubleSymFact LDLT = new DoubleSymFact(A);
            return LDLT.Determinant();
        }

        /// <summary>
        /// Matrix determinant.</summary>
        public static double Determinant(DoubleSymmetricMatrix A, bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleSymPDFact LLT = new DoubleSymPDFact(A);
                return LLT.Determinant();
            }
            else
            {
                DoubleSymFact LDLT = new DoubleSymFact(A);
                return LDLT.Determinant();
            }
        }

        /// <summary>
        /// Imaginary part.</summary>
        public static DoubleSymmetricMatrix Imag(DoubleSymmetricMatrix A)
        {
            // A freshly constructed matrix of the same size stands for the imaginary part, which a
            // real matrix does not have.
            return new DoubleSymmetricMatrix(A.Rows);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleSymmetricMatrix Inverse(DoubleSymmetricMatrix A)
        {
            // The inverse of a symmetric matrix is symmetric, so the symmetric type is returned.
            DoubleSymFact LDLT = new DoubleSymFact(A);
            return LDLT.Inverse();
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleSymmetricMatrix Inverse(DoubleSymmetricMatrix A,
                                                                bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleSymPDFact LLT = new DoubleSymPDFact(A);
                return LLT.Inverse();
            }
            else
            {
                DoubleSymFact LDLT = new DoubleSymFact(A);
                return LDLT.Inverse();
            }
        }

        /// <summary>
        /// Element-by-element natural logarithm.</summary>
        public static DoubleSymmetricMatrix Log(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.LogFunction);
        }

        /// <summary>
        /// Element-by-element common logarithm.</summary>
        public static DoubleSymmetricMatrix Log10(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.Log10Function);
        }

        /// <summary>
        /// Product of a symmetric matrix and a vector.</summary>
        public static DoubleVector Product(DoubleSymmetricMatrix A, DoubleVector v)
        {
            // A is square; the result has A.Rows entries.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Symmetric matrix-vector product, matrix columns and vector length - ",
                   A.Cols, v.Length);

            // Make result the changing dimension.
            DoubleVector result = new DoubleVector(A.Rows);

            // Unit-stride data uses the kernel overload without a matrix stride; other strides
            // pass it explicitly.
            if (A.DataVector.Stride == 1)
                NMath.SymmetricProduct(A.Rows, A.DataVector.DataBlock, v.DataBlock, v.Stride,
                       result.DataBlock);
            else
                NMath.SymmetricProduct(A.Rows, A.DataVector.DataBlock, A.DataVector.Stride,
                       v.DataBlock, v.Stride, result.DataBlock);

            return result;
        }

        /// <summary>
        /// Product of a vector and a symmetric matrix.</summary>
        public static DoubleVector Product(DoubleVector v, DoubleSymmetricMatrix A)
        {
            // A symmetric matrix equals its transpose, so v*A equals A*v.
            return Product(A, v);
        }

        /// <summary>
        /// Real part.</summary>
        public static DoubleSymmetricMatrix Real(DoubleSymmetricMatrix A)
        {
            return A;
        }

        /// <summary>
        /// Element-by-element sine.</summary>
        public static DoubleSymmetricMatrix Sin(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.SinFunction);
        }

        /// <summary>
        /// Element-by-element hyperbolic sine.</summary>
        public static DoubleSymmetricMatrix Sinh(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.SinhFunction);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = B.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static DoubleMatrix Solve(DoubleSymmetricMatrix A, DoubleMatrix B)
        {
            // Solved through the general symmetric factorization.
            DoubleSymFact LDLT = new DoubleSymFact(A);
            return LDLT.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = B.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static DoubleMatrix Solve(DoubleSymmetricMatrix A, DoubleMatrix B,
                                          bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleSymPDFact LLT = new DoubleSymPDFact(A);
                return LLT.Solve(B);
            }
            else
            {
                DoubleSymFact LDLT = new DoubleSymFact(A);
                return LDLT.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = b.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static DoubleVector Solve(DoubleSymmetricMatrix A, DoubleVector b)
        {
            // Solved through the general symmetric factorization.
            DoubleSymFact LDLT = new DoubleSymFact(A);
            return LDLT.Solve(b);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = b.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static DoubleVector Solve(DoubleSymmetricMatrix A, DoubleVector b,
                                          bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleSymPDFact LLT = new DoubleSymPDFact(A);
                return LLT.Solve(b);
            }
            else
            {
                DoubleSymFact LDLT = new DoubleSymFact(A);
                return LDLT.Solve(b);
            }
        }

        /// <summary>
        /// Element-by-element tangent.</summary>
        public static DoubleSymmetricMatrix Tan(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.TanFunction);
        }

        /// <summary>
        /// Element-by-element hyperbolic tangent.</summary>
        public static DoubleSymmetricMatrix Tanh(DoubleSymmetricMatrix A)
        {
            return A.Apply(NMathFunctions.TanhFunction);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleMatrix ToGeneralMatrix(DoubleSymmetricMatrix A)
        {
            // Only the upper half is read; each value is mirrored to [j, i].
            DoubleMatrix result = new DoubleMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
 
                for (int j = i; j < A.Cols; j++)

                {
                    double val = A[i, j];
                    result[i, j] = val;
                    result[j, i] = val;
                }
            
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleSymmetricMatrix Transpose(DoubleSymmetricMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static double OneNorm(DoubleSymmetricMatrix A)
        {
            // The largest absolute column sum; an empty matrix gives 0.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                    sum += Math.Abs(A[i, j]);

                if (sum > max) max = sum;
            }
            return max;
        }

        #endregion Symmetric

        #region SymmetricComplex

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatSymmetricMatrix Abs(FloatHermitianMatrix A)
        {
            // |z| equals |conj(z)|, so the moduli of mirrored entries agree, and the stored half
            // alone gives a real symmetric matrix.
            return new FloatSymmetricMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexAbsFunction));
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatMatrix Arg(FloatHermitianMatrix A)
        {
            // The phases at [i, j] and [j, i] have opposite signs, so the result is not symmetric
            // and is built from the full general matrix.
            return NMathFunctions.Arg(ToGeneralMatrix(A));
        }

        /// <summary>
        /// Condition number with respect to inversion in the one norm.</summary>
        /// <remarks>
        /// <para>
        /// Estimated by the 1-norm of A times the 1-norm of the inverse of A.
        /// Evaluates the 1-norm of A, factors A using LU factorization, and 
        /// uses the factorization to compute the 1-norm of the inverse of A.
        /// </para>
        /// <para>As with computing the inverse, this method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatHermitianMatrix A)
        {
            // Uses the general Hermitian factorization, with no positive-definite assumption.
            FloatHermitianFact H = new FloatHermitianFact(A);
            return H.ConditionNumber();
        }

        /// <summary>
        /// Condition number with respect to inversion in the one norm.</summary>
        /// <remarks>
        /// <para>
        /// Estimated by the 1-norm of A times the 1-norm of the inverse of A.
        /// Evaluates the 1-norm of A, factors A using LU factorization, and
        /// uses the factorization to compute the 1-norm of the inverse of A.
        /// </para>
        /// <para>As with computing the inverse, this method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatHermitianMatrix A, bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatHermitianPDFact H = new FloatHermitianPDFact(A);
                return H.ConditionNumber();
            }
            else
            {
                FloatHermitianFact H = new FloatHermitianFact(A);
                return H.ConditionNumber();
            }
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatHermitianMatrix Conj(FloatHermitianMatrix A)
        {
            // The conjugate of a Hermitian matrix is again Hermitian, so the conjugated data
            // vector can back a new Hermitian matrix.
            return new FloatHermitianMatrix(NMathFunctions.Conj(A.DataVector));
        }

        /// <summary>
        /// Matrix determinant.</summary>
        public static FloatComplex Determinant(FloatHermitianMatrix A)
        {
            // Returned as FloatComplex, the type the factorization gives.
            FloatHermitianFact H = new FloatHermitianFact(A);
            return H.Determinant();
        }

        /// <summary>
        /// Matrix determinant.</summary>
        public static FloatComplex Determinant(FloatHermitianMatrix A, bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatHermitianPDFact H = new FloatHermitianPDFact(A);
                return H.Determinant();
            }
            else
            {
                FloatHermitianFact H = new FloatHermitianFact(A);
                return H.Determinant();
            }
        }

        /// <summary>
        /// Element-wise imaginary part.</summary>
        public static FloatMatrix Imag(FloatHermitianMatrix A)
        {
            // The imaginary parts of mirrored entries have opposite signs, so the full general
            // matrix is needed.
            return NMathFunctions.Imag(ToGeneralMatrix(A));
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatHermitianMatrix Inverse(FloatHermitianMatrix A)
        {
            // The inverse of a Hermitian matrix is Hermitian, so the Hermitian type is returned.
            FloatHermitianFact H = new FloatHermitianFact(A);
            return H.Inverse();
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatHermitianMatrix Inverse(FloatHermitianMatrix A,
                                                   bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatHermitianPDFact H = new FloatHermitianPDFact(A);
                return H.Inverse();
            }
            else
            {
                FloatHermitianFact H = new FloatHermitianFact(A);
                return H.Inverse();
            }
        }


        /// <summary>
        /// Product of a Hermitian matrix and a vector.</summary>
        public static FloatComplexVector Product(FloatHermitianMatrix A, FloatComplexVector v)
        {
            // A is square; the result has A.Rows entries.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Hermitian matrix-vector product, matrix columns and vector length - ",
                   A.Cols, v.Length);

            // Make result the changing dimension.
            FloatComplexVector result = new FloatComplexVector(A.Rows);

            // The kernel overload without a stride is used only when the data has unit stride and
            // a real diagonal; every other case takes the strided overload with false as its last
            // argument.
            if (A.DataVector.Stride == 1 && A.IsDiagonalReal())
                NMath.HermitianProduct(A.Rows, A.DataVector.DataBlock, v.DataBlock, v.Stride,
                       result.DataBlock);
            else
                NMath.HermitianProduct(A.Rows, A.DataVector.DataBlock, A.DataVector.Stride,
                       v.DataBlock, v.Stride, result.DataBlock, false);

            return result;
        }

        /// <summary>
        /// Product of a vector and a Hermitian matrix.</summary>
        public static FloatComplexVector Product(FloatComplexVector v, FloatHermitianMatrix A)
        {
            // Rows and Cols are equal for a Hermitian matrix, so the column check also covers the
            // vector-matrix shape.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Hermitian vector-matrix product, matrix columns and vector length - ",
                   A.Cols, v.Length);

            // Make result the changing dimension.
            FloatComplexVector result = new FloatComplexVector(A.Rows);

            // Always the strided overload; the only difference from the matrix-vector call is that
            // the last argument is true.
            NMath.HermitianProduct(A.Rows, A.DataVector.DataBlock, A.DataVector.Stride,
                   v.DataBlock, v.Stride, result.DataBlock, true);

            return result;
        }

        /// <summary>
        /// Element-wise real part.</summary>
        public static FloatSymmetricMatrix Real(FloatHermitianMatrix A)
        {
            // The real parts of mirrored entries are equal, so the stored half gives a real
            // symmetric matrix.
            return new FloatSymmetricMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexRealFunction));
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = B.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static FloatComplexMatrix Solve(FloatHermitianMatrix A, FloatComplexMatrix B)
        {
            // Solved through the general Hermitian factorization.
            FloatHermitianFact H = new FloatHermitianFact(A);
            return H.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = b.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static FloatComplexVector Solve(FloatHermitianMatrix A, FloatComplexVector b)
        {
            // Solved through the general Hermitian factorization.
            FloatHermitianFact H = new FloatHermitianFact(A);
            return H.Solve(b);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = B.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static FloatComplexMatrix Solve(FloatHermitianMatrix A, FloatComplexMatrix B,
                                          bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatHermitianPDFact H = new FloatHermitianPDFact(A);
                return H.Solve(B);
            }
            else
            {
                FloatHermitianFact H = new FloatHermitianFact(A);
                return H.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = b.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static FloatComplexVector Solve(FloatHermitianMatrix A, FloatComplexVector b,
                                          bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                FloatHermitianPDFact H = new FloatHermitianPDFact(A);
                return H.Solve(b);
            }
            else
            {
                FloatHermitianFact H = new FloatHermitianFact(A);
                return H.Solve(b);
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatComplexMatrix ToGeneralMatrix(FloatHermitianMatrix A)
        {
            FloatComplexMatrix result = new FloatComplexMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                // Only the upper half is read; each value also fills the mirrored entry below the
                // diagonal.
                for (int j = i; j < A.Cols; j++)
                {
                    FloatComplex val = A[i, j];
                    result[i, j] = val;
                    // [i, j] is already written, so changing the imaginary part of val now only
                    // affects [j, i], which receives the conjugate. The diagonal is mirrored onto
                    // itself unchanged.
                    if (i != j)
                        val.Imag = (-result[i, j].Imag);
                    result[j, i] = val;
                }
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatHermitianMatrix Transpose(FloatHermitianMatrix A)
        {
            // Delegates to the matrix's own Transpose.
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static float OneNorm(FloatHermitianMatrix A)
        {
            // Column sums of moduli, kept in double: a column holding 3+4i and 1 sums to 5 + 1 =
            // 6.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                    sum += NMathFunctions.Abs(A[i, j]);

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleSymmetricMatrix Abs(DoubleHermitianMatrix A)
        {
            // Moduli of mirrored entries are equal, so the stored data alone gives a real
            // symmetric matrix.
            return new DoubleSymmetricMatrix(NMathFunctions.Abs(A.DataVector));
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleMatrix Arg(DoubleHermitianMatrix A)
        {
            // The phases of mirrored entries have opposite signs, so the full general matrix is
            // used.
            return NMathFunctions.Arg(ToGeneralMatrix(A));
        }

        /// <summary>
        /// Condition number with respect to inversion in the one norm.</summary>
        /// <remarks>
        /// <para>
        /// Estimated by the 1-norm of A times the 1-norm of the inverse of A.
        /// Evaluates the 1-norm of A, factors A using LU factorization, and 
        /// uses the factorization to compute the 1-norm of the inverse of A.
        /// </para>
        /// <para>As with computing the inverse, this method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleHermitianMatrix A)
        {
            // Uses the general Hermitian factorization, with no positive-definite assumption.
            DoubleHermitianFact H = new DoubleHermitianFact(A);
            return H.ConditionNumber();
        }

        /// <summary>
        /// Condition number with respect to inversion in the one norm.</summary>
        /// <remarks>
        /// <para>
        /// Estimated by the 1-norm of A times the 1-norm of the inverse of A.
        /// Evaluates the 1-norm of A, factors A using LU factorization, and
        /// uses the factorization to compute the 1-norm of the inverse of A.
        /// </para>
        /// <para>As with computing the inverse, this method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleHermitianMatrix A, bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleHermitianPDFact H = new DoubleHermitianPDFact(A);
                return H.ConditionNumber();
            }
            else
            {
                DoubleHermitianFact H = new DoubleHermitianFact(A);
                return H.ConditionNumber();
            }
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleHermitianMatrix Conj(DoubleHermitianMatrix A)
        {
            // The conjugate of a Hermitian matrix is Hermitian, so the conjugated data vector
            // backs a new Hermitian matrix.
            return new DoubleHermitianMatrix(NMathFunctions.Conj(A.DataVector));
        }

        /// <summary>
        /// Matrix determinant.</summary>
        public static DoubleComplex Determinant(DoubleHermitianMatrix A)
        {
            DoubleHermitianFact H = new DoubleHermitianFact(A);
            return H.Determinant();
        }

        /// <summary>
        /// Matrix determinant.</summary>
        public static DoubleComplex Determinant(DoubleHermitianMatrix A, bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleHermitianPDFact H = new DoubleHermitianPDFact(A);
                return H.Determinant();
            }
            else
            {
                DoubleHermitianFact H = new DoubleHermitianFact(A);
                return H.Determinant();
            }
        }

        /// <summary>
        /// Element-wise imaginary part.</summary>
        public static DoubleMatrix Imag(DoubleHermitianMatrix A)
        {
            // The imaginary parts of mirrored entries have opposite signs, so the full general
            // matrix is needed.
            return NMathFunctions.Imag(ToGeneralMatrix(A));
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleHermitianMatrix Inverse(DoubleHermitianMatrix A)
        {
            // The inverse of a Hermitian matrix is Hermitian.
            DoubleHermitianFact H = new DoubleHermitianFact(A);
            return H.Inverse();
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleHermitianMatrix Inverse(DoubleHermitianMatrix A,
                                                    bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleHermitianPDFact H = new DoubleHermitianPDFact(A);
                return H.Inverse();
            }
            else
            {
                DoubleHermitianFact H = new DoubleHermitianFact(A);
                return H.Inverse();
            }
        }


        /// <summary>
        /// Product of a Hermitian matrix and a vector.</summary>
        public static DoubleComplexVector Product(DoubleHermitianMatrix A, DoubleComplexVector v)
        {
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Hermitian matrix-vector product, matrix columns and vector length - ",
                   A.Cols, v.Length);

            // Make result the changing dimension.
            DoubleComplexVector result = new DoubleComplexVector(A.Rows);

            // The kernel overload without a stride is used only for unit-stride data with a real
            // diagonal; otherwise the strided overload is called with false.
            if (A.DataVector.Stride == 1 && A.IsDiagonalReal())
                NMath.HermitianProduct(A.Rows, A.DataVector.DataBlock, v.DataBlock, v.Stride,
                       result.DataBlock);
            else
                NMath.HermitianProduct(A.Rows, A.DataVector.DataBlock, A.DataVector.Stride,
                       v.DataBlock, v.Stride, result.DataBlock, false);

            return result;
        }

        /// <summary>
        /// Product of a vector and a Hermitian matrix.</summary>
        public static DoubleComplexVector Product(DoubleComplexVector v, DoubleHermitianMatrix A)
        {
            // Rows equals Cols, so the column check covers the vector-matrix shape.
            if (A.Cols != v.Length)
                throw new MismatchedSizeException("Hermitian vector-matrix product, matrix columns and vector length - ",
                   A.Cols, v.Length);

            // Make result the changing dimension.
            DoubleComplexVector result = new DoubleComplexVector(A.Rows);

            // Always the strided overload; the last argument is true, unlike the matrix-vector
            // call.
            NMath.HermitianProduct(A.Rows, A.DataVector.DataBlock, A.DataVector.Stride,
                   v.DataBlock, v.Stride, result.DataBlock, true);

            return result;
        }

        /// <summary>
        /// Element-wise real part.</summary>
        public static DoubleSymmetricMatrix Real(DoubleHermitianMatrix A)
        {
            // The real parts of mirrored entries are equal, so the result is real symmetric.
            return new DoubleSymmetricMatrix(NMathFunctions.Real(A.DataVector));
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = B.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static DoubleComplexMatrix Solve(DoubleHermitianMatrix A, DoubleComplexMatrix B)
        {
            DoubleHermitianFact H = new DoubleHermitianFact(A);
            return H.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = b.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static DoubleComplexVector Solve(DoubleHermitianMatrix A, DoubleComplexVector b)
        {
            DoubleHermitianFact H = new DoubleHermitianFact(A);
            return H.Solve(b);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = B.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static DoubleComplexMatrix Solve(DoubleHermitianMatrix A, DoubleComplexMatrix B,
                                          bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleHermitianPDFact H = new DoubleHermitianPDFact(A);
                return H.Solve(B);
            }
            else
            {
                DoubleHermitianFact H = new DoubleHermitianFact(A);
                return H.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: A*result = b.</returns>
        /// <remarks>
        /// Evaluated by solving the linear system using a factorization of A.</remarks>
        public static DoubleComplexVector Solve(DoubleHermitianMatrix A, DoubleComplexVector b,
                                          bool isPositiveDefinite)
        {
            // The flag only selects the factorization and is not checked against A.
            if (isPositiveDefinite)
            {
                DoubleHermitianPDFact H = new DoubleHermitianPDFact(A);
                return H.Solve(b);
            }
            else
            {
                DoubleHermitianFact H = new DoubleHermitianFact(A);
                return H.Solve(b);
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleComplexMatrix ToGeneralMatrix(DoubleHermitianMatrix A)
        {
            DoubleComplexMatrix result = new DoubleComplexMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                // Only the upper half is read; each value also fills the mirrored entry.
                for (int j = i; j < A.Cols; j++)
                {
                    DoubleComplex val = A[i, j];
                    result[i, j] = val;
                    // [i, j] is already written, so negating val's imaginary part only changes the
                    // conjugate placed at [j, i]; the diagonal is left as it is.
                    if (i != j)
                        val.Imag = (-result[i, j].Imag);
                    result[j, i] = val;
                }
            }
            return result;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleHermitianMatrix Transpose(DoubleHermitianMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static double OneNorm(DoubleHermitianMatrix A)
        {
            // Column sums of moduli, kept in double; an empty matrix gives 0.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                    sum += NMathFunctions.Abs(A[i, j]);

                if (sum > max) max = sum;
            }
            return max;
        }

        #endregion SymmetricComplex

        #region Banded

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatBandMatrix Abs(FloatBandMatrix A)
        {
            // Only the stored band is mapped; shape and both bandwidths are carried over.
            return new FloatBandMatrix(A.DataVector.Apply(NMathFunctions.FloatAbsFunction),
               A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatBandMatrix Arg(FloatBandMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factots to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatBandMatrix A, NormType norm)
        {
            // The norm type goes straight to the band factorization, so the caller chooses it,
            // whatever the summary says.
            FloatBandFact LU = new FloatBandFact(A);
            return LU.ConditionNumber(norm);
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatBandMatrix Conj(FloatBandMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// The determinant.</summary>
        public static float Determinant(FloatBandMatrix A)
        {
            // The determinant comes from a fresh band factorization on every call.
            FloatBandFact LU = new FloatBandFact(A);
            return LU.Determinant();
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatBandMatrix Imag(FloatBandMatrix A)
        {
            // A freshly constructed band matrix with the same shape and bandwidths stands for the
            // imaginary part, which a real matrix does not have.
            return new FloatBandMatrix(A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatMatrix Inverse(FloatBandMatrix A)
        {
            // The inverse of a band matrix is generally full, so it is returned as a general
            // matrix.
            FloatBandFact LU = new FloatBandFact(A);
            return LU.Inverse();
        }

        /// <summary>
        /// Matrix product.</summary>
        /// <remarks>
        /// <para>
        /// This returns a FloatBandMatrix whose non-zero bandwith corresponds to the
        /// sum of the band-with's of the two product matrices. For matrices with large
        /// band-widths this may mean that some zero-valued diagonals are stored with the
        /// matrix (space wastage). If your matrix represents a function of the indices, i
        /// and j, such at the Toeplitz matrix, you may wish to construct the product
        /// matrix using the function and constructor that takes a FloatBandFunction.
        /// </para>
        /// <para>
        /// If you are only going to use the matrix to compute the product with a vector,
        /// you may prefer to use the band matrix vector product functions to avoid storage
        /// overhead. Even these functions are slightly wasteful, though, since they store
        /// many zero values of x;
        /// <code>
        /// FloatVector c = a * b; // c is a vector
        /// </code>
        /// </para>
        /// </remarks>
        public static FloatBandMatrix Product(FloatBandMatrix A, FloatBandMatrix B)
        {
            // Ordinary product rule: A's columns must match B's rows.
            if (A.Cols != B.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix product: incompatible dimensions.",
                   A.Rows, A.Cols, B.Rows, B.Cols);

            // The product's lower and upper bandwidths are the sums of A's and B's, and their
            // total band, plus the diagonal, may not exceed A.Rows. For A with bandwidths (1, 1)
            // and B with (1, 2), the product has (2, 3), a band 6 wide, so A.Rows must be at least
            // 6.
            if ((A.LowerBandwidth + B.LowerBandwidth + A.UpperBandwidth + B.UpperBandwidth + 1) > A.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix product: product bandwidth exceeds the number of rows.");

            FloatBandMatrix result = new FloatBandMatrix(A.Rows, B.Cols,
               A.LowerBandwidth + B.LowerBandwidth,
               A.UpperBandwidth + B.UpperBandwidth);

            // A triple loop over every (i, j, k), so the cost is Rows * Cols * A.Cols even though
            // most terms are skipped.
            for (int i = 0; i < result.Rows; i++)
                for (int j = 0; j < result.Cols; j++)
                    for (int k = 0; k < A.Cols; k++)
                    {
                        // Skips k when A[i, k] or B[k, j] lies outside its band. What remains has
                        // i - j <= A.Lower + B.Lower and j - i <= A.Upper + B.Upper, so every
                        // write falls inside the result's band.
                        if ((i - k) > A.LowerBandwidth ||
                            (k - j) > B.LowerBandwidth ||
                            (k - i) > A.UpperBandwidth ||
                            (j - k) > B.UpperBandwidth)
                        {
                            continue;
                        }

                        result[i, j] += A[i, k] * B[k, j];
                    }
            return result;
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatVector Product(FloatBandMatrix A, FloatVector x)
        {
            if (A.Cols != x.Length)
                throw new MismatchedSizeException(
                   "Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            FloatVector result = new FloatVector(A.Rows);
            // 'N' asks the kernel for the untransposed product A*x; it runs only on unit-stride
            // data.
            if (A.DataVector.Stride == 1)
            {
                char trans = 'N';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Row i touches columns from i - LowerBandwidth to i + UpperBandwidth, clipped to
                // the matrix. With lower 2, upper 1 and 5 columns, row 0 covers 0..1 and row 4
                // covers 2..4.
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - A.LowerBandwidth;
                    int begin = (t < 0) ? 0 : t;

                    t = A.UpperBandwidth + i;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatVector Product(FloatVector x, FloatBandMatrix A)
        {

            // For x*A the vector's length must equal the number of rows; the result has A.Cols
            // entries.
            if (A.Rows != x.Length)
                throw new MismatchedSizeException(
                   "Banded vector-matrix product, matrix rows and vector length - ",
                   A.Rows, x.Length);

            FloatVector result = new FloatVector(A.Cols);
            if (A.DataVector.Stride == 1)
            {
                // 'T' asks the kernel for the transposed product, A^T * x, which holds the entries
                // of x*A.
                char trans = 'T';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Column-by-row scan over the whole matrix, skipping entries outside the band.
                for (int j = 0; j < A.Cols; j++)
                    for (int i = 0; i < A.Rows; i++)
                    {
                        if ((j - i) > A.UpperBandwidth ||
                              (i - j) > A.LowerBandwidth)
                        {
                            continue;
                        }

                        result[j] += A[i, j] * x[i];
                    }
            }
            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatBandMatrix Real(FloatBandMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatMatrix Solve(FloatBandMatrix A, FloatMatrix B)
        {
            // A fresh band LU factorization is built on every call.
            FloatBandFact LU = new FloatBandFact(A);
            return LU.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatVector Solve(FloatBandMatrix A, FloatVector b)
        {
            FloatBandFact LU = new FloatBandFact(A);
            return LU.Solve(b);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatMatrix ToGeneralMatrix(FloatBandMatrix B)
        {
            // Copies each stored diagonal, from -LowerBandwidth to UpperBandwidth; entries outside
            // the band keep the new matrix's starting values.
            FloatMatrix A = new FloatMatrix(B.Rows, B.Cols);
            Slice all = Slice.All;
            for (int d = -B.LowerBandwidth; d <= B.UpperBandwidth; d++)
                A.Diagonal(d)[all]=B.Diagonal(d);
            return A;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatBandMatrix Transpose(FloatBandMatrix A)
        {
            // Delegates to the matrix's own Transpose.
            return A.Transpose();
        }

        /// <summary>
        /// Product a band matrix with the transpose of another band matrix.</summary>
        /// <remarks>
        /// <para>
        /// There result matrix retains its band structure, but the bandwidths are different
        /// than the standard matrix product. <paramref name="B"/> is assumed to be transposed.
        /// </para>
        /// </remarks>
        public static FloatBandMatrix TransposeProduct(FloatBandMatrix A, FloatBandMatrix B)
        {
            // Computes A^T * B, so A and B must have the same number of rows, and the result is
            // A.Cols by B.Cols.
            if (A.Rows != B.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix transpose product: incompatible dimensions.",
                   A.Rows, A.Cols, B.Rows, B.Cols);

            // Transposing A swaps its bandwidths, so the result's lower bandwidth is A.Upper +
            // B.Lower and its upper bandwidth is A.Lower + B.Upper; their total band plus the
            // diagonal may not exceed A.Cols.
            if ((A.UpperBandwidth + B.LowerBandwidth + A.LowerBandwidth + B.UpperBandwidth + 1) > A.Cols)
                throw new MismatchedSizeException(
                   "Band matrix-matrix transpose product: product bandwidth exceeds the number of rows.");

            FloatBandMatrix result = new FloatBandMatrix(A.Cols, B.Cols,
               A.UpperBandwidth+B.LowerBandwidth,
               A.LowerBandwidth+B.UpperBandwidth);

            for (int i = 0; i < result.Rows; i++)
                for (int j = 0; j < result.Cols; j++)
                    for (int k = 0; k < A.Rows; k++)
                    {
                        // A[k, i] is read as entry (i, k) of A^T, so it lies in A's band only when
                        // k - i <= A.Lower and i - k <= A.Upper; terms outside either band are
                        // skipped.
                        if ((k - i) > A.LowerBandwidth || 
                            (k - j) > B.LowerBandwidth || 
                            (i - k) > A.UpperBandwidth || 
                            (j - k) > B.UpperBandwidth)
                        {
                            continue;
                        }

                        result[i, j] += A[k, i] * B[k, j];
                    }
            return result;
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static float OneNorm(FloatBandMatrix A)
        {
            // Column sums in double over the band only; entries outside it are skipped instead of
            // being read as zero.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > A.LowerBandwidth) || ((j - i) > A.UpperBandwidth))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Infinity norm -- max row sum.</summary>
        public static float InfinityNorm(FloatBandMatrix A)
        {
            // Row sums in double over the band only; an empty matrix gives 0.
            double sum;
            double max = 0.0;
            for (int i = 0; i < A.Rows; i++)
            {
                sum = 0.0;
                for (int j = 0; j < A.Cols; j++)
                {
                    if (((i - j) > A.LowerBandwidth) || ((j - i) > A.UpperBandwidth))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleBandMatrix Abs(DoubleBandMatrix A)
        {
            // Only the stored band is mapped; shape and bandwidths are carried over.
            return new DoubleBandMatrix(A.DataVector.Apply(NMathFunctions.AbsFunction),
               A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleBandMatrix Arg(DoubleBandMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factots to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleBandMatrix A, NormType norm)
        {
            // The caller's norm type goes straight to the band factorization.
            DoubleBandFact LU = new DoubleBandFact(A);
            return LU.ConditionNumber(norm);
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleBandMatrix Conj(DoubleBandMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// The determinant.</summary>
        public static double Determinant(DoubleBandMatrix A)
        {
            DoubleBandFact LU = new DoubleBandFact(A);
            return LU.Determinant();
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleBandMatrix Imag(DoubleBandMatrix A)
        {
            // A freshly constructed band matrix with the same shape and bandwidths stands for the
            // imaginary part.
            return new DoubleBandMatrix(A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleMatrix Inverse(DoubleBandMatrix A)
        {
            // The inverse of a band matrix is generally full, so it is returned as a general
            // matrix.
            DoubleBandFact LU = new DoubleBandFact(A);
            return LU.Inverse();
        }

        /// <summary>
        /// Matrix product.</summary>
        /// <remarks>
        /// <para>
        /// This returns a DoubleBandMatrix whose non-zero bandwith corresponds to the
        /// sum of the band-with's of the two product matrices. For matrices with large
        /// band-widths this may mean that some zero-valued diagonals are stored with the
        /// matrix (space wastage). If your matrix represents a function of the indices, i
        /// and j, such at the Toeplitz matrix, you may wish to construct the product
        /// matrix using the function and constructor that takes a DoubleBandFunction.
        /// </para>
        /// <para>
        /// If you are only going to use the matrix to compute the product with a vector,
        /// you may prefer to use the band matrix vector product functions to avoid storage
        /// overhead. Even these functions are slightly wasteful, though, since they store
        /// many zero values of x;
        /// <code>
        /// DoubleVector c = a * b; // c is a vector
        /// </code>
        /// </para>
        /// </remarks>
        public static DoubleBandMatrix Product(DoubleBandMatrix A, DoubleBandMatrix B)
        {
            if (A.Cols != B.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix product: incompatible dimensions.",
                   A.Rows, A.Cols, B.Rows, B.Cols);

            // The four bandwidths plus the diagonal may not exceed A.Rows; the result's bandwidths
            // are the sums of A's and B's.
            if ((A.LowerBandwidth + B.LowerBandwidth + A.UpperBandwidth + B.UpperBandwidth + 1) > A.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix product: product bandwidth exceeds the number of rows.");

            DoubleBandMatrix result = new DoubleBandMatrix(A.Rows, B.Cols,
               A.LowerBandwidth + B.LowerBandwidth,
               A.UpperBandwidth + B.UpperBandwidth);

            // A triple loop over every (i, j, k); out-of-band terms are skipped below.
            for (int i = 0; i < result.Rows; i++)
                for (int j = 0; j < result.Cols; j++)
                    for (int k = 0; k < A.Cols; k++)
                    {
                        // Skipping these terms keeps every write inside the result's band.
                        if ((i - k) > A.LowerBandwidth ||
                            (k - j) > B.LowerBandwidth ||
                            (k - i) > A.UpperBandwidth ||
                            (j - k) > B.UpperBandwidth)
                        {
                            continue;
                        }

                        result[i, j] += A[i, k] * B[k, j];
                    }
            return result;
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleVector Product(DoubleBandMatrix A, DoubleVector x)
        {
            if (A.Cols != x.Length)
                throw new MismatchedSizeException(
                   "Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            DoubleVector result = new DoubleVector(A.Rows);
            // 'N' gives the untransposed product; it is used only for unit-stride data.
            if (A.DataVector.Stride == 1)
            {
                char trans = 'N';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Each row is limited to its band, clipped to the matrix's columns.
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - A.LowerBandwidth;
                    int begin = (t < 0) ? 0 : t;

                    t = A.UpperBandwidth + i;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleVector Product(DoubleVector x, DoubleBandMatrix A)
        {

            // For x*A the vector's length must equal the number of rows.
            if (A.Rows != x.Length)
                throw new MismatchedSizeException(
                   "Banded vector-matrix product, matrix rows and vector length - ",
                   A.Rows, x.Length);

            DoubleVector result = new DoubleVector(A.Cols);
            if (A.DataVector.Stride == 1)
            {
                // 'T' gives A^T * x, which holds the entries of x*A.
                char trans = 'T';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // A full scan that skips entries outside the band.
                for (int j = 0; j < A.Cols; j++)
                    for (int i = 0; i < A.Rows; i++)
                    {
                        if ((j - i) > A.UpperBandwidth ||
                              (i - j) > A.LowerBandwidth)
                        {
                            continue;
                        }

                        result[j] += A[i, j] * x[i];
                    }
            }
            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleBandMatrix Real(DoubleBandMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleMatrix Solve(DoubleBandMatrix A, DoubleMatrix B)
        {
            DoubleBandFact LU = new DoubleBandFact(A);
            return LU.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleVector Solve(DoubleBandMatrix A, DoubleVector b)
        {
            DoubleBandFact LU = new DoubleBandFact(A);
            return LU.Solve(b);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleMatrix ToGeneralMatrix(DoubleBandMatrix B)
        {
            // Copies each stored diagonal; entries outside the band keep the new matrix's starting
            // values.
            DoubleMatrix A = new DoubleMatrix(B.Rows, B.Cols);
            Slice all = Slice.All;
            for (int d = -B.LowerBandwidth; d <= B.UpperBandwidth; d++)
                A.Diagonal(d)[all]=B.Diagonal(d);
            return A;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleBandMatrix Transpose(DoubleBandMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// Product a band matrix with the transpose of another band matrix.</summary>
        /// <remarks>
        /// <para>
        /// There result matrix retains its band structure, but the bandwidths are different
        /// than the standard matrix product. <paramref name="B"/> is assumed to be transposed.
        /// </para>
        /// </remarks>
        public static DoubleBandMatrix TransposeProduct(DoubleBandMatrix A, DoubleBandMatrix B)
        {
            // A^T * B needs equal row counts; the result is A.Cols by B.Cols.
            if (A.Rows != B.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix transpose product: incompatible dimensions.",
                   A.Rows, A.Cols, B.Rows, B.Cols);

            // A's bandwidths are swapped by the transpose; the total band may not exceed A.Cols.
            if ((A.UpperBandwidth + B.LowerBandwidth + A.LowerBandwidth + B.UpperBandwidth + 1) > A.Cols)
                throw new MismatchedSizeException(
                   "Band matrix-matrix transpose product: product bandwidth exceeds the number of rows.");

            DoubleBandMatrix result = new DoubleBandMatrix(A.Cols, B.Cols,
               A.UpperBandwidth+B.LowerBandwidth,
               A.LowerBandwidth+B.UpperBandwidth);

            for (int i = 0; i < result.Rows; i++)
                for (int j = 0; j < result.Cols; j++)
                    for (int k = 0; k < A.Rows; k++)
                    {
                        // A[k, i] is entry (i, k) of A^T; terms outside either band are skipped.
                        if ((k - i) > A.LowerBandwidth || 
                            (k - j) > B.LowerBandwidth || 
                            (i - k) > A.UpperBandwidth || 
                            (j - k) > B.UpperBandwidth)
                        {
                            continue;
                        }

                        result[i, j] += A[k, i] * B[k, j];
                    }
            return result;
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static double OneNorm(DoubleBandMatrix A)
        {
            // Column sums over the band only, kept in double.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > A.LowerBandwidth) || ((j - i) > A.UpperBandwidth))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        /// <summary>
        /// Infinity norm -- max row sum.</summary>
        public static double InfinityNorm(DoubleBandMatrix A)
        {
            // Row sums over the band only; an empty matrix gives 0.
            double sum;
            double max = 0.0;
            for (int i = 0; i < A.Rows; i++)
            {
                sum = 0.0;
                for (int j = 0; j < A.Cols; j++)
                {
                    if (((i - j) > A.LowerBandwidth) || ((j - i) > A.UpperBandwidth))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatBandMatrix Abs(FloatComplexBandMatrix A)
        {
            // The modulus of each stored entry, as a real band matrix with the same shape and
            // bandwidths.
            return new FloatBandMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexAbsFunction),
               A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatBandMatrix Arg(FloatComplexBandMatrix A)
        {
            // The phase of each stored entry, as a real band matrix.
            return new FloatBandMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexArgFunction),
              A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factots to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatComplexBandMatrix A, NormType norm)
        {
            // The caller's norm type goes straight to the band factorization.
            FloatComplexBandFact LU = new FloatComplexBandFact(A);
            return LU.ConditionNumber(norm);
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatComplexBandMatrix Conj(FloatComplexBandMatrix A)
        {
            // Conjugates the stored band into a new complex band matrix.
            return new FloatComplexBandMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexConjFunction),
               A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// The determinant.</summary>
        public static FloatComplex Determinant(FloatComplexBandMatrix A)
        {
            // The determinant comes from a fresh band factorization.
            FloatComplexBandFact LU = new FloatComplexBandFact(A);
            return LU.Determinant();
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatBandMatrix Imag(FloatComplexBandMatrix A)
        {
            // The imaginary part of each stored entry, as a real band matrix.
            return new FloatBandMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexImagFunction),
              A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatComplexMatrix Inverse(FloatComplexBandMatrix A)
        {
            // The inverse is generally full, so it is returned as a general matrix.
            FloatComplexBandFact LU = new FloatComplexBandFact(A);
            return LU.Inverse();
        }

        /// <summary>
        /// Matrix product.</summary>
        /// <remarks>
        /// <para>
        /// This returns a FloatComplexBandMatrix whose non-zero bandwith corresponds to the
        /// sum of the band-with's of the two product matrices. For matrices with large
        /// band-widths this may mean that some zero-valued diagonals are stored with the
        /// matrix (space wastage). If your matrix represents a function of the indices, i
        /// and j, such at the Toeplitz matrix, you may wish to construct the product
        /// matrix using the function and constructor that takes a FloatComplexBandFunction.
        /// </para>
        /// <para>
        /// If you are only going to use the matrix to compute the product with a vector,
        /// you may prefer to use the band matrix vector product functions to avoid storage
        /// overhead. Even these functions are slightly wasteful, though, since they store
        /// many zero values of x;
        /// <code>
        /// FloatComplexVector c = a * b; // c is a vector
        /// </code>
        /// </para>
        /// </remarks>
        public static FloatComplexBandMatrix Product(FloatComplexBandMatrix A, FloatComplexBandMatrix B)
        {
            if (A.Cols != B.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix product: incompatible dimensions.",
                   A.Rows, A.Cols, B.Rows, B.Cols);

            // The four bandwidths plus the diagonal may not exceed A.Rows; the result's bandwidths
            // are the sums.
            if ((A.LowerBandwidth + B.LowerBandwidth + A.UpperBandwidth + B.UpperBandwidth + 1) > A.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix product: product bandwidth exceeds the number of rows.");

            FloatComplexBandMatrix result = new FloatComplexBandMatrix(A.Rows, B.Cols,
               A.LowerBandwidth + B.LowerBandwidth,
               A.UpperBandwidth + B.UpperBandwidth);

            // A triple loop over every (i, j, k); out-of-band terms are skipped.
            for (int i = 0; i < result.Rows; i++)
                for (int j = 0; j < result.Cols; j++)
                    for (int k = 0; k < A.Cols; k++)
                    {
                        // Skipping these terms keeps every write inside the result's band.
                        if ((i - k) > A.LowerBandwidth ||
                            (k - j) > B.LowerBandwidth ||
                            (k - i) > A.UpperBandwidth ||
                            (j - k) > B.UpperBandwidth)
                        {
                            continue;
                        }

                        result[i, j] += A[i, k] * B[k, j];
                    }
            return result;
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexBandMatrix A, FloatComplexVector x)
        {
            if (A.Cols != x.Length)
                throw new MismatchedSizeException(
                   "Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            FloatComplexVector result = new FloatComplexVector(A.Rows);
            // 'N' gives the untransposed product; it is used only for unit-stride data.
            if (A.DataVector.Stride == 1)
            {
                char trans = 'N';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Each row is limited to its band, clipped to the matrix's columns.
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - A.LowerBandwidth;
                    int begin = (t < 0) ? 0 : t;

                    t = A.UpperBandwidth + i;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexVector x, FloatComplexBandMatrix A)
        {

            // For x*A the vector's length must equal the number of rows.
            if (A.Rows != x.Length)
                throw new MismatchedSizeException(
                   "Banded vector-matrix product, matrix rows and vector length - ",
                   A.Rows, x.Length);

            FloatComplexVector result = new FloatComplexVector(A.Cols);
            if (A.DataVector.Stride == 1)
            {
                // 'T' requests the plain transpose, so A's entries are not conjugated in x*A.
                char trans = 'T';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // A full scan that skips entries outside the band.
                for (int j = 0; j < A.Cols; j++)
                    for (int i = 0; i < A.Rows; i++)
                    {
                        if ((j - i) > A.UpperBandwidth ||
                              (i - j) > A.LowerBandwidth)
                        {
                            continue;
                        }

                        result[j] += A[i, j] * x[i];
                    }
            }
            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatBandMatrix Real(FloatComplexBandMatrix A)
        {
            // The real part of each stored entry, as a real band matrix.
            return new FloatBandMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexRealFunction),
               A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatComplexMatrix Solve(FloatComplexBandMatrix A, FloatComplexMatrix B)
        {
            FloatComplexBandFact LU = new FloatComplexBandFact(A);
            return LU.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatComplexVector Solve(FloatComplexBandMatrix A, FloatComplexVector b)
        {
            FloatComplexBandFact LU = new FloatComplexBandFact(A);
            return LU.Solve(b);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatComplexMatrix ToGeneralMatrix(FloatComplexBandMatrix B)
        {
            // Copies each stored diagonal; entries outside the band keep the new matrix's starting
            // values.
            FloatComplexMatrix A = new FloatComplexMatrix(B.Rows, B.Cols);
            Slice all = Slice.All;
            for (int d = -B.LowerBandwidth; d <= B.UpperBandwidth; d++)
                A.Diagonal(d)[all]=B.Diagonal(d);
            return A;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatComplexBandMatrix Transpose(FloatComplexBandMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// Product a band matrix with the transpose of another band matrix.</summary>
        /// <remarks>
        /// <para>
        /// There result matrix retains its band structure, but the bandwidths are different
        /// than the standard matrix product. <paramref name="B"/> is assumed to be transposed.
        /// </para>
        /// </remarks>
        public static FloatComplexBandMatrix TransposeProduct(FloatComplexBandMatrix A, FloatComplexBandMatrix B)
        {
            // A^T * B needs equal row counts; the result is A.Cols by B.Cols.
            if (A.Rows != B.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix transpose product: incompatible dimensions.",
                   A.Rows, A.Cols, B.Rows, B.Cols);

            // A's bandwidths are swapped by the transpose; the total band may not exceed A.Cols.
            if ((A.UpperBandwidth + B.LowerBandwidth + A.LowerBandwidth + B.UpperBandwidth + 1) > A.Cols)
                throw new MismatchedSizeException(
                   "Band matrix-matrix transpose product: product bandwidth exceeds the number of rows.");

            FloatComplexBandMatrix result = new FloatComplexBandMatrix(A.Cols, B.Cols,
               A.UpperBandwidth+B.LowerBandwidth,
               A.LowerBandwidth+B.UpperBandwidth);

            for (int i = 0; i < result.Rows; i++)
                for (int j = 0; j < result.Cols; j++)
                    for (int k = 0; k < A.Rows; k++)
                    {
                        // A[k, i] is entry (i, k) of the plain transpose; no conjugation is
                        // applied. Out-of-band terms are skipped.
                        if ((k - i) > A.LowerBandwidth || 
                            (k - j) > B.LowerBandwidth || 
                            (i - k) > A.UpperBandwidth || 
                            (j - k) > B.UpperBandwidth)
                        {
                            continue;
                        }

                        result[i, j] += A[k, i] * B[k, j];
                    }
            return result;
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static float OneNorm(FloatComplexBandMatrix A)
        {
            // Column sums of moduli over the band, kept in double.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > A.LowerBandwidth) || ((j - i) > A.UpperBandwidth))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Infinity norm -- max row sum.</summary>
        public static float InfinityNorm(FloatComplexBandMatrix A)
        {
            // Row sums of moduli over the band; an empty matrix gives 0.
            double sum;
            double max = 0.0;
            for (int i = 0; i < A.Rows; i++)
            {
                sum = 0.0;
                for (int j = 0; j < A.Cols; j++)
                {
                    if (((i - j) > A.LowerBandwidth) || ((j - i) > A.UpperBandwidth))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleBandMatrix Abs(DoubleComplexBandMatrix A)
        {
            // The modulus of each stored entry, as a real band matrix.
            return new DoubleBandMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexAbsFunction),
               A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleBandMatrix Arg(DoubleComplexBandMatrix A)
        {
            // The phase of each stored entry, as a real band matrix.
            return new DoubleBandMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexArgFunction),
              A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factots to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleComplexBandMatrix A, NormType norm)
        {
            // The caller's norm type goes straight to the band factorization.
            DoubleComplexBandFact LU = new DoubleComplexBandFact(A);
            return LU.ConditionNumber(norm);
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleComplexBandMatrix Conj(DoubleComplexBandMatrix A)
        {
            // Conjugates the stored band into a new complex band matrix.
            return new DoubleComplexBandMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexConjFunction),
               A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// The determinant.</summary>
        public static DoubleComplex Determinant(DoubleComplexBandMatrix A)
        {
            DoubleComplexBandFact LU = new DoubleComplexBandFact(A);
            return LU.Determinant();
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleBandMatrix Imag(DoubleComplexBandMatrix A)
        {
            // The imaginary part of each stored entry, as a real band matrix.
            return new DoubleBandMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexImagFunction),
              A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleComplexMatrix Inverse(DoubleComplexBandMatrix A)
        {
            // The inverse is generally full, so it is returned as a general matrix.
            DoubleComplexBandFact LU = new DoubleComplexBandFact(A);
            return LU.Inverse();
        }

        /// <summary>
        /// Matrix product.</summary>
        /// <remarks>
        /// <para>
        /// This returns a DoubleComplexBandMatrix whose non-zero bandwith corresponds to the
        /// sum of the band-with's of the two product matrices. For matrices with large
        /// band-widths this may mean that some zero-valued diagonals are stored with the
        /// matrix (space wastage). If your matrix represents a function of the indices, i
        /// and j, such at the Toeplitz matrix, you may wish to construct the product
        /// matrix using the function and constructor that takes a DoubleComplexBandFunction.
        /// </para>
        /// <para>
        /// If you are only going to use the matrix to compute the product with a vector,
        /// you may prefer to use the band matrix vector product functions to avoid storage
        /// overhead. Even these functions are slightly wasteful, though, since they store
        /// many zero values of x;
        /// <code>
        /// DoubleComplexVector c = a * b; // c is a vector
        /// </code>
        /// </para>
        /// </remarks>
        public static DoubleComplexBandMatrix Product(DoubleComplexBandMatrix A, DoubleComplexBandMatrix B)
        {
            if (A.Cols != B.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix product: incompatible dimensions.",
                   A.Rows, A.Cols, B.Rows, B.Cols);

            // The four bandwidths plus the diagonal may not exceed A.Rows; the result's bandwidths
            // are the sums.
            if ((A.LowerBandwidth + B.LowerBandwidth + A.UpperBandwidth + B.UpperBandwidth + 1) > A.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix product: product bandwidth exceeds the number of rows.");

            DoubleComplexBandMatrix result = new DoubleComplexBandMatrix(A.Rows, B.Cols,
               A.LowerBandwidth + B.LowerBandwidth,
               A.UpperBandwidth + B.UpperBandwidth);

            // A triple loop over every (i, j, k); out-of-band terms are skipped.
            for (int i = 0; i < result.Rows; i++)
                for (int j = 0; j < result.Cols; j++)
                    for (int k = 0; k < A.Cols; k++)
                    {
                        // Skipping these terms keeps every write inside the result's band.
                        if ((i - k) > A.LowerBandwidth ||
                            (k - j) > B.LowerBandwidth ||
                            (k - i) > A.UpperBandwidth ||
                            (j - k) > B.UpperBandwidth)
                        {
                            continue;
                        }

                        result[i, j] += A[i, k] * B[k, j];
                    }
            return result;
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexBandMatrix A, DoubleComplexVector x)
        {
            if (A.Cols != x.Length)
                throw new MismatchedSizeException(
                   "Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            DoubleComplexVector result = new DoubleComplexVector(A.Rows);
            // 'N' gives the untransposed product; it is used only for unit-stride data.
            if (A.DataVector.Stride == 1)
            {
                char trans = 'N';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Each row is limited to its band, clipped to the matrix's columns.
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - A.LowerBandwidth;
                    int begin = (t < 0) ? 0 : t;

                    t = A.UpperBandwidth + i;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexVector x, DoubleComplexBandMatrix A)
        {

            // For x*A the vector's length must equal the number of rows.
            if (A.Rows != x.Length)
                throw new MismatchedSizeException(
                   "Banded vector-matrix product, matrix rows and vector length - ",
                   A.Rows, x.Length);

            DoubleComplexVector result = new DoubleComplexVector(A.Cols);
            if (A.DataVector.Stride == 1)
            {
                // 'T' requests the plain transpose, so A's entries are not conjugated in x*A.
                char trans = 'T';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // A full scan that skips entries outside the band.
                for (int j = 0; j < A.Cols; j++)
                    for (int i = 0; i < A.Rows; i++)
                    {
                        if ((j - i) > A.UpperBandwidth ||
                              (i - j) > A.LowerBandwidth)
                        {
                            continue;
                        }

                        result[j] += A[i, j] * x[i];
                    }
            }
            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleBandMatrix Real(DoubleComplexBandMatrix A)
        {
            // The real part of each stored entry, as a real band matrix.
            return new DoubleBandMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexRealFunction),
               A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleComplexMatrix Solve(DoubleComplexBandMatrix A, DoubleComplexMatrix B)
        {
            DoubleComplexBandFact LU = new DoubleComplexBandFact(A);
            return LU.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleComplexVector Solve(DoubleComplexBandMatrix A, DoubleComplexVector b)
        {
            DoubleComplexBandFact LU = new DoubleComplexBandFact(A);
            return LU.Solve(b);
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleComplexMatrix ToGeneralMatrix(DoubleComplexBandMatrix B)
        {
            // Copies each stored diagonal; entries outside the band keep the new matrix's starting
            // values.
            DoubleComplexMatrix A = new DoubleComplexMatrix(B.Rows, B.Cols);
            Slice all = Slice.All;
            for (int d = -B.LowerBandwidth; d <= B.UpperBandwidth; d++)
                A.Diagonal(d)[all]=B.Diagonal(d);
            return A;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleComplexBandMatrix Transpose(DoubleComplexBandMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// Product a band matrix with the transpose of another band matrix.</summary>
        /// <remarks>
        /// <para>
        /// There result matrix retains its band structure, but the bandwidths are different
        /// than the standard matrix product. <paramref name="B"/> is assumed to be transposed.
        /// </para>
        /// </remarks>
        public static DoubleComplexBandMatrix TransposeProduct(DoubleComplexBandMatrix A, DoubleComplexBandMatrix B)
        {
            // A^T * B needs equal row counts; the result is A.Cols by B.Cols.
            if (A.Rows != B.Rows)
                throw new MismatchedSizeException(
                   "Band matrix-matrix transpose product: incompatible dimensions.",
                   A.Rows, A.Cols, B.Rows, B.Cols);

            // A's bandwidths are swapped by the transpose; the total band may not exceed A.Cols.
            if ((A.UpperBandwidth + B.LowerBandwidth + A.LowerBandwidth + B.UpperBandwidth + 1) > A.Cols)
                throw new MismatchedSizeException(
                   "Band matrix-matrix transpose product: product bandwidth exceeds the number of rows.");

            DoubleComplexBandMatrix result = new DoubleComplexBandMatrix(A.Cols, B.Cols,
               A.UpperBandwidth+B.LowerBandwidth,
               A.LowerBandwidth+B.UpperBandwidth);

            for (int i = 0; i < result.Rows; i++)
                for (int j = 0; j < result.Cols; j++)
                    for (int k = 0; k < A.Rows; k++)
                    {
                        // A[k, i] is entry (i, k) of the plain transpose; out-of-band terms are
                        // skipped.
                        if ((k - i) > A.LowerBandwidth || 
                            (k - j) > B.LowerBandwidth || 
                            (i - k) > A.UpperBandwidth || 
                            (j - k) > B.UpperBandwidth)
                        {
                            continue;
                        }

                        result[i, j] += A[k, i] * B[k, j];
                    }
            return result;
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static double OneNorm(DoubleComplexBandMatrix A)
        {
            // Column sums of moduli over the band, kept in double.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > A.LowerBandwidth) || ((j - i) > A.UpperBandwidth))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        /// <summary>
        /// Infinity norm -- max row sum.</summary>
        public static double InfinityNorm(DoubleComplexBandMatrix A)
        {
            // Row sums of moduli over the band; an empty matrix gives 0.
            double sum;
            double max = 0.0;
            for (int i = 0; i < A.Rows; i++)
            {
                sum = 0.0;
                for (int j = 0; j < A.Cols; j++)
                {
                    if (((i - j) > A.LowerBandwidth) || ((j - i) > A.UpperBandwidth))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        #endregion Banded

        #region Symmetric Banded

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatSymBandMatrix Abs(FloatSymBandMatrix A)
        {
            // Only the stored band is mapped; order and half bandwidth are carried over, and the
            // result stays symmetric.
            return new FloatSymBandMatrix(A.DataVector.Apply(NMathFunctions.FloatAbsFunction),
               A.Order, A.HalfBandwidth);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatSymBandMatrix Arg(FloatSymBandMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatSymBandMatrix A)
        {
            // The default takes the non-positive-definite path, which factors a general band copy
            // of A.
            return ConditionNumber(A, false);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).</para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatSymBandMatrix A, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word; nothing here
                // checks it.
                FloatSymPDBandFact PD = new FloatSymPDBandFact(A);
                return PD.ConditionNumber();
            }
            else
            {
                // Dense band factorization.
                FloatBandFact LU = new FloatBandFact(new FloatBandMatrix(A));
                return LU.ConditionNumber();
            }
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatSymBandMatrix Conj(FloatSymBandMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// The determinant.</summary>
        public static float Determinant(FloatSymBandMatrix A)
        {
            // The default takes the non-positive-definite path.
            return Determinant(A, false);
        }

        /// <summary>
        /// The determinant.</summary>
        public static float Determinant(FloatSymBandMatrix A, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatSymPDBandFact PD = new FloatSymPDBandFact(A);
                return PD.Determinant();
            }
            else
            {
                // Dense band factorization.
                FloatBandFact LU = new FloatBandFact(new FloatBandMatrix(A));
                return LU.Determinant();
            }
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatSymBandMatrix Imag(FloatSymBandMatrix A)
        {
            // A freshly constructed matrix with the same order and half bandwidth stands for the
            // imaginary part.
            return new FloatSymBandMatrix(A.Order, A.HalfBandwidth);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatMatrix Inverse(FloatSymBandMatrix A)
        {
            // The default takes the non-positive-definite path; either way the inverse comes back
            // as a general matrix.
            return Inverse(A, false);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatMatrix Inverse(FloatSymBandMatrix A, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatSymPDBandFact PD = new FloatSymPDBandFact(A);
                return PD.Inverse();
            }
            else
            {
                // Dense band factorization.
                FloatBandFact LU = new FloatBandFact(new FloatBandMatrix(A));
                return LU.Inverse();
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatMatrix ToGeneralMatrix(FloatSymBandMatrix A)
        {
            FloatMatrix result = new FloatMatrix(A.Rows, A.Cols);
            Slice all = Slice.All;
            // Diagonals run from -HalfBandwidth to +HalfBandwidth, so both halves of the symmetric
            // band are written; everything else keeps the new matrix's starting values.
            for (int d = -A.HalfBandwidth; d <= A.HalfBandwidth; d++)
                result.Diagonal(d)[all]=A.Diagonal(d);

            return result;
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatVector Product(FloatSymBandMatrix A, FloatVector x)
        {
            // The order is checked against the vector length, but the message reports A.Cols,
            // which is the same number for a square matrix.
            if (A.Order != x.Length)
                throw new MismatchedSizeException(
                   "Symmetric Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            FloatVector result = new FloatVector(A.Order);
            // The symmetric band kernel runs only on unit-stride data; otherwise each row is
            // summed over its band, clipped at both ends, with the same half bandwidth on either
            // side.
            if (A.DataVector.Stride == 1)
                NMath.SymBandedProduct(A.Order, A.HalfBandwidth, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            else
            {
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - A.HalfBandwidth;
                    int begin = (t < 0) ? 0 : t;
                    t = A.HalfBandwidth + i;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatVector Product(FloatVector x, FloatSymBandMatrix A)
        {
            // A symmetric matrix equals its transpose, so x*A equals A*x.
            return Product(A, x);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatSymBandMatrix Real(FloatSymBandMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatMatrix Solve(FloatSymBandMatrix A, FloatMatrix B)
        {
            // The default takes the non-positive-definite path.
            return Solve(A, B, false);
        }


        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatMatrix Solve(FloatSymBandMatrix A, FloatMatrix B, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatSymPDBandFact PD = new FloatSymPDBandFact(A);
                return PD.Solve(B);
            }
            else
            {
                // Dense band factorization.
                FloatBandFact LU = new FloatBandFact(new FloatBandMatrix(A));
                return LU.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatVector Solve(FloatSymBandMatrix A, FloatVector b)
        {
            // The default takes the non-positive-definite path.
            return Solve(A, b, false);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatVector Solve(FloatSymBandMatrix A, FloatVector b, 
                                        bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatSymPDBandFact PD = new FloatSymPDBandFact(A);
                return PD.Solve(b);
            }
            else
            {
                // Dense band factorization.
                FloatBandFact LU = new FloatBandFact(new FloatBandMatrix(A));
                return LU.Solve(b);
            }
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatSymBandMatrix Transpose(FloatSymBandMatrix A)
        {
            // Delegates to the matrix's own Transpose.
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static float OneNorm(FloatSymBandMatrix A)
        {
            // Column sums in double over the band |i - j| <= HalfBandwidth.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > A.HalfBandwidth) || ((j - i) > A.HalfBandwidth))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleSymBandMatrix Abs(DoubleSymBandMatrix A)
        {
            // Only the stored band is mapped; the result stays symmetric.
            return new DoubleSymBandMatrix(A.DataVector.Apply(NMathFunctions.AbsFunction),
               A.Order, A.HalfBandwidth);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleSymBandMatrix Arg(DoubleSymBandMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleSymBandMatrix A)
        {
            // The default takes the non-positive-definite path, which factors a general band copy
            // of A.
            return ConditionNumber(A, false);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).</para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleSymBandMatrix A, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleSymPDBandFact PD = new DoubleSymPDBandFact(A);
                return PD.ConditionNumber();
            }
            else
            {
                // Dense band factorization.
                DoubleBandFact LU = new DoubleBandFact(new DoubleBandMatrix(A));
                return LU.ConditionNumber();
            }
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleSymBandMatrix Conj(DoubleSymBandMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// The determinant.</summary>
        public static double Determinant(DoubleSymBandMatrix A)
        {
            // The default takes the non-positive-definite path.
            return Determinant(A, false);
        }

        /// <summary>
        /// The determinant.</summary>
        public static double Determinant(DoubleSymBandMatrix A, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleSymPDBandFact PD = new DoubleSymPDBandFact(A);
                return PD.Determinant();
            }
            else
            {
                // Dense band factorization.
                DoubleBandFact LU = new DoubleBandFact(new DoubleBandMatrix(A));
                return LU.Determinant();
            }
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleSymBandMatrix Imag(DoubleSymBandMatrix A)
        {
            // A freshly constructed matrix with the same order and half bandwidth stands for the
            // imaginary part.
            return new DoubleSymBandMatrix(A.Order, A.HalfBandwidth);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleMatrix Inverse(DoubleSymBandMatrix A)
        {
            // The default takes the non-positive-definite path; the inverse is a general matrix.
            return Inverse(A, false);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleMatrix Inverse(DoubleSymBandMatrix A, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleSymPDBandFact PD = new DoubleSymPDBandFact(A);
                return PD.Inverse();
            }
            else
            {
                // Dense band factorization.
                DoubleBandFact LU = new DoubleBandFact(new DoubleBandMatrix(A));
                return LU.Inverse();
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleMatrix ToGeneralMatrix(DoubleSymBandMatrix A)
        {
            DoubleMatrix result = new DoubleMatrix(A.Rows, A.Cols);
            Slice all = Slice.All;
            // Both halves of the band are written, from -HalfBandwidth to +HalfBandwidth.
            for (int d = -A.HalfBandwidth; d <= A.HalfBandwidth; d++)
                result.Diagonal(d)[all]=A.Diagonal(d);

            return result;
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleVector Product(DoubleSymBandMatrix A, DoubleVector x)
        {
            // The message reports A.Cols, which equals the checked order for a square matrix.
            if (A.Order != x.Length)
                throw new MismatchedSizeException(
                   "Symmetric Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            DoubleVector result = new DoubleVector(A.Order);
            // The kernel runs only on unit-stride data; otherwise each row is summed over its
            // clipped band.
            if (A.DataVector.Stride == 1)
                NMath.SymBandedProduct(A.Order, A.HalfBandwidth, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            else
            {
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - A.HalfBandwidth;
                    int begin = (t < 0) ? 0 : t;
                    t = A.HalfBandwidth + i;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleVector Product(DoubleVector x, DoubleSymBandMatrix A)
        {
            // A symmetric matrix equals its transpose, so x*A equals A*x.
            return Product(A, x);
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleSymBandMatrix Real(DoubleSymBandMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleMatrix Solve(DoubleSymBandMatrix A, DoubleMatrix B)
        {
            // The default takes the non-positive-definite path.
            return Solve(A, B, false);
        }


        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleMatrix Solve(DoubleSymBandMatrix A, DoubleMatrix B, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleSymPDBandFact PD = new DoubleSymPDBandFact(A);
                return PD.Solve(B);
            }
            else
            {
                // Dense band factorization.
                DoubleBandFact LU = new DoubleBandFact(new DoubleBandMatrix(A));
                return LU.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleVector Solve(DoubleSymBandMatrix A, DoubleVector b)
        {
            // The default takes the non-positive-definite path.
            return Solve(A, b, false);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleVector Solve(DoubleSymBandMatrix A, DoubleVector b, 
                                        bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleSymPDBandFact PD = new DoubleSymPDBandFact(A);
                return PD.Solve(b);
            }
            else
            {
                // Dense band factorization.
                DoubleBandFact LU = new DoubleBandFact(new DoubleBandMatrix(A));
                return LU.Solve(b);
            }
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static double OneNorm(DoubleSymBandMatrix A)
        {
            // Column sums in double over the band |i - j| <= HalfBandwidth.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > A.HalfBandwidth) || ((j - i) > A.HalfBandwidth))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleSymBandMatrix Transpose(DoubleSymBandMatrix A)
        {
            return A.Transpose();
        }

        #endregion Symmetric Banded

        #region Symmetric Complex Banded

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatSymBandMatrix Abs(FloatHermitianBandMatrix A)
        {
            // Moduli of mirrored entries are equal, so the stored band gives a real symmetric band
            // matrix.
            return new FloatSymBandMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexAbsFunction),
               A.Order, A.HalfBandwidth);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatBandMatrix Arg(FloatHermitianBandMatrix A)
        {
            // The phases of mirrored entries have opposite signs, so A is widened to a general
            // complex band matrix first.
            return Arg(new FloatComplexBandMatrix(A));
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatHermitianBandMatrix A)
        {
            // The default takes the non-positive-definite path, which factors a general complex
            // band copy of A.
            return ConditionNumber(A, false);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).</para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatHermitianBandMatrix A, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatHermitianPDBandFact PD = new FloatHermitianPDBandFact(A);
                return PD.ConditionNumber();
            }
            else
            {
                // Dense band factorization.
                FloatComplexBandFact LU = new FloatComplexBandFact(new FloatComplexBandMatrix(A));
                return LU.ConditionNumber();
            }
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatComplexBandMatrix Conj(FloatHermitianBandMatrix A)
        {
            // Widened to a general complex band matrix, and the result has that type.
            return Conj(new FloatComplexBandMatrix(A));
        }

        /// <summary>
        /// The determinant.</summary>
        public static FloatComplex Determinant(FloatHermitianBandMatrix A)
        {
            // The default takes the non-positive-definite path.
            return Determinant(A, false);
        }

        /// <summary>
        /// The determinant.</summary>
        public static FloatComplex Determinant(FloatHermitianBandMatrix A,
                                               bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatHermitianPDBandFact PD = new FloatHermitianPDBandFact(A);
                return PD.Determinant();
            }
            else
            {
                // Dense band factorization.
                FloatComplexBandFact LU = new FloatComplexBandFact(new FloatComplexBandMatrix(A));
                return LU.Determinant();
            }
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatBandMatrix Imag(FloatHermitianBandMatrix A)
        {
            // The imaginary parts of mirrored entries have opposite signs, so A is widened first.
            return Imag(new FloatComplexBandMatrix(A));
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatComplexMatrix Inverse(FloatHermitianBandMatrix A)
        {
            // The default takes the non-positive-definite path; the inverse is a general matrix.
            return Inverse(A, false);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatComplexMatrix Inverse(FloatHermitianBandMatrix A,
                                                 bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatHermitianPDBandFact PD = new FloatHermitianPDBandFact(A);
                return PD.Inverse();
            }
            else
            {
                // Dense band factorization.
                FloatComplexBandFact LU = new FloatComplexBandFact(new FloatComplexBandMatrix(A));
                return LU.Inverse();
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatComplexMatrix ToGeneralMatrix(FloatHermitianBandMatrix A)
        {
            FloatComplexMatrix result = new FloatComplexMatrix(A.Rows, A.Cols);
            Slice all = Slice.All;
            // Each diagonal below the main one is the conjugate of the matching one above:
            // diagonal -2 is conj of diagonal 2.
            for (int d = -A.HalfBandwidth; d < 0; d++)
                result.Diagonal(d)[all] = NMathFunctions.Conj(A.Diagonal(-d));

            // The main diagonal and those above are copied as stored.
            for (int d = 0; d <= A.HalfBandwidth; d++)
                result.Diagonal(d)[all]=A.Diagonal(d);

            return result;
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatComplexVector Product(FloatHermitianBandMatrix A, FloatComplexVector x)
        {
            // The message reports A.Cols, which equals the checked order for a square matrix.
            if (A.Order != x.Length)
                throw new MismatchedSizeException(
                   "Hermitian Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            FloatComplexVector result = new FloatComplexVector(A.Order);

            // The Hermitian band kernel runs only on unit-stride data with a real diagonal; every
            // other case is summed row by row over the clipped band using A's indexer.
            if (A.DataVector.Stride == 1 && A.IsDiagonalReal())
                NMath.HermitianBandedProduct(A.Order, A.HalfBandwidth, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            else
            {
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - A.HalfBandwidth;
                    int begin = (t < 0) ? 0 : t;
                    t = A.HalfBandwidth + i;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexVector x, FloatHermitianBandMatrix A)
        {
            if (A.Order != x.Length)
                throw new MismatchedSizeException(
                   "Hermitian Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            FloatComplexVector result = new FloatComplexVector(A.Order);

            // There is no kernel path here: each column j sums x[i] * A[i, j] over rows within
            // HalfBandwidth of j. A.Cols serves as the row bound because the matrix is square.
            for (int j = 0; j < A.Cols; j++)
            {
                int t = j - A.HalfBandwidth;
                int begin = (t < 0) ? 0 : t;
                t = A.HalfBandwidth + j;
                int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                for (int i = begin; i <= end; i++)
                    result[j] += x[i] * A[i, j];
            }

            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatSymBandMatrix Real(FloatHermitianBandMatrix A)
        {
            // The real parts of mirrored entries are equal, so the result is a real symmetric band
            // matrix.
            return new FloatSymBandMatrix(NMathFunctions.Real(A.DataVector), A.Order, A.HalfBandwidth);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatComplexMatrix Solve(FloatHermitianBandMatrix A, FloatComplexMatrix B)
        {
            // The default takes the non-positive-definite path.
            return Solve(A, B, false);
        }


        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatComplexMatrix Solve(FloatHermitianBandMatrix A, FloatComplexMatrix B, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatHermitianPDBandFact PD = new FloatHermitianPDBandFact(A);
                return PD.Solve(B);
            }
            else
            {
                // Dense band factorization.
                FloatComplexBandFact LU = new FloatComplexBandFact(new FloatComplexBandMatrix(A));
                return LU.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatComplexVector Solve(FloatHermitianBandMatrix A, FloatComplexVector b)
        {
            // The default takes the non-positive-definite path.
            return Solve(A, b, false);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatComplexVector Solve(FloatHermitianBandMatrix A, FloatComplexVector b,
                                        bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                FloatHermitianPDBandFact PD = new FloatHermitianPDBandFact(A);
                return PD.Solve(b);
            }
            else
            {
                // Dense band factorization.
                FloatComplexBandFact LU = new FloatComplexBandFact(new FloatComplexBandMatrix(A));
                return LU.Solve(b);
            }
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatHermitianBandMatrix Transpose(FloatHermitianBandMatrix A)
        {
            // Delegates to the matrix's own Transpose.
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static float OneNorm(FloatHermitianBandMatrix A)
        {
            // Column sums of moduli in double over the band |i - j| <= HalfBandwidth.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > A.HalfBandwidth) || ((j - i) > A.HalfBandwidth))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleSymBandMatrix Abs(DoubleHermitianBandMatrix A)
        {
            // Moduli of mirrored entries are equal, so the result is a real symmetric band matrix.
            return new DoubleSymBandMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexAbsFunction),
               A.Order, A.HalfBandwidth);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleBandMatrix Arg(DoubleHermitianBandMatrix A)
        {
            // The phases of mirrored entries have opposite signs, so A is widened to a general
            // complex band matrix first.
            return Arg(new DoubleComplexBandMatrix(A));
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleHermitianBandMatrix A)
        {
            // The default takes the non-positive-definite path.
            return ConditionNumber(A, false);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).</para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleHermitianBandMatrix A, bool isPositiveDefinite)
        {

            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleHermitianPDBandFact PD = new DoubleHermitianPDBandFact(A);
                return PD.ConditionNumber();
            }
            else
            {
                // Otherwise A is widened to a general complex band matrix and factored with band
                // LU.
                DoubleComplexBandFact LU = new DoubleComplexBandFact(new DoubleComplexBandMatrix(A));
                return LU.ConditionNumber();
            }
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleComplexBandMatrix Conj(DoubleHermitianBandMatrix A)
        {
            // Widened to a general complex band matrix, and the result has that type.
            return Conj(new DoubleComplexBandMatrix(A));
        }

        /// <summary>
        /// The determinant.</summary>
        public static DoubleComplex Determinant(DoubleHermitianBandMatrix A)
        {
            // The default takes the non-positive-definite path.
            return Determinant(A, false);
        }

        /// <summary>
        /// The determinant.</summary>
        public static DoubleComplex Determinant(DoubleHermitianBandMatrix A,
                                               bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleHermitianPDBandFact PD = new DoubleHermitianPDBandFact(A);
                return PD.Determinant();
            }
            else
            {
                DoubleComplexBandFact LU = new DoubleComplexBandFact(new DoubleComplexBandMatrix(A));
                return LU.Determinant();
            }
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleBandMatrix Imag(DoubleHermitianBandMatrix A)
        {
            // The imaginary parts of mirrored entries have opposite signs, so A is widened first.
            return Imag(new DoubleComplexBandMatrix(A));
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleComplexMatrix Inverse(DoubleHermitianBandMatrix A)
        {
            // The default takes the non-positive-definite path; the inverse is a general matrix.
            return Inverse(A, false);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleComplexMatrix Inverse(DoubleHermitianBandMatrix A,
                                                 bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleHermitianPDBandFact PD = new DoubleHermitianPDBandFact(A);
                return PD.Inverse();
            }
            else
            {
                DoubleComplexBandFact LU = new DoubleComplexBandFact(new DoubleComplexBandMatrix(A));
                return LU.Inverse();
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleComplexMatrix ToGeneralMatrix(DoubleHermitianBandMatrix A)
        {
            DoubleComplexMatrix result = new DoubleComplexMatrix(A.Rows, A.Cols);
            Slice all = Slice.All;
            // Each diagonal below the main one is the conjugate of the matching one above:
            // diagonal -1 is conj of diagonal 1.
            for (int d = -A.HalfBandwidth; d < 0; d++)
                result.Diagonal(d)[all] = NMathFunctions.Conj(A.Diagonal(-d));

            for (int d = 0; d <= A.HalfBandwidth; d++)
                result.Diagonal(d)[all]=A.Diagonal(d);

            return result;
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleComplexVector Product(DoubleHermitianBandMatrix A, DoubleComplexVector x)
        {
            if (A.Order != x.Length)
                throw new MismatchedSizeException(
                   "Hermitian Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            DoubleComplexVector result = new DoubleComplexVector(A.Order);

            // The kernel runs only on unit-stride data with a real diagonal; otherwise rows are
            // summed over the clipped band.
            if (A.DataVector.Stride == 1 && A.IsDiagonalReal())
                NMath.HermitianBandedProduct(A.Order, A.HalfBandwidth, A.DataVector.DataBlock,
                   x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            else
            {
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - A.HalfBandwidth;
                    int begin = (t < 0) ? 0 : t;
                    t = A.HalfBandwidth + i;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexVector x, DoubleHermitianBandMatrix A)
        {
            if (A.Order != x.Length)
                throw new MismatchedSizeException(
                   "Hermitian Banded matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            DoubleComplexVector result = new DoubleComplexVector(A.Order);

            // There is no kernel path here: column j sums x[i] * A[i, j] over rows within
            // HalfBandwidth of j.
            for (int j = 0; j < A.Cols; j++)
            {
                int t = j - A.HalfBandwidth;
                int begin = (t < 0) ? 0 : t;
                t = A.HalfBandwidth + j;
                int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                for (int i = begin; i <= end; i++)
                    result[j] += x[i] * A[i, j];
            }

            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleSymBandMatrix Real(DoubleHermitianBandMatrix A)
        {
            // The real parts of mirrored entries are equal, so the result is a real symmetric band
            // matrix.
            return new DoubleSymBandMatrix(NMathFunctions.Real(A.DataVector), A.Order, A.HalfBandwidth);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleComplexMatrix Solve(DoubleHermitianBandMatrix A, DoubleComplexMatrix B)
        {
            // The default takes the non-positive-definite path.
            return Solve(A, B, false);
        }


        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleComplexMatrix Solve(DoubleHermitianBandMatrix A, DoubleComplexMatrix B, bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleHermitianPDBandFact PD = new DoubleHermitianPDBandFact(A);
                return PD.Solve(B);
            }
            else
            {
                DoubleComplexBandFact LU = new DoubleComplexBandFact(new DoubleComplexBandMatrix(A));
                return LU.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleComplexVector Solve(DoubleHermitianBandMatrix A, DoubleComplexVector b)
        {
            // The default takes the non-positive-definite path.
            return Solve(A, b, false);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleComplexVector Solve(DoubleHermitianBandMatrix A, DoubleComplexVector b,
                                        bool isPositiveDefinite)
        {
            if (isPositiveDefinite)
            {
                // The positive-definite factorization is chosen on the caller's word.
                DoubleHermitianPDBandFact PD = new DoubleHermitianPDBandFact(A);
                return PD.Solve(b);
            }
            else
            {
                DoubleComplexBandFact LU = new DoubleComplexBandFact(new DoubleComplexBandMatrix(A));
                return LU.Solve(b);
            }
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleHermitianBandMatrix Transpose(DoubleHermitianBandMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static double OneNorm(DoubleHermitianBandMatrix A)
        {
            // Column sums of moduli in double over the band.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > A.HalfBandwidth) || ((j - i) > A.HalfBandwidth))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        #endregion Symmetric Complex Banded

        #region TriDiagonal

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatTriDiagMatrix Abs(FloatTriDiagMatrix A)
        {
            // Only the three stored diagonals are mapped; the shape is carried over.
            return new FloatTriDiagMatrix(A.DataVector.Apply(NMathFunctions.FloatAbsFunction),
               A.Rows, A.Cols);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatTriDiagMatrix Arg(FloatTriDiagMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatTriDiagMatrix A, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the symmetric positive-definite
            // factorization.
            if (isSymmetricPD)
            {
                FloatSymPDTriDiagFact PD = new FloatSymPDTriDiagFact(A);
                return PD.ConditionNumber();
            }
            else
            {
                FloatTriDiagFact LU = new FloatTriDiagFact(A);
                return LU.ConditionNumber();
            }
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatTriDiagMatrix A)
        {
            // The general tridiagonal LU is used, with no symmetry assumption.
            FloatTriDiagFact LU = new FloatTriDiagFact(A);
            return LU.ConditionNumber();
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatTriDiagMatrix Conj(FloatTriDiagMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatTriDiagMatrix A, NormType norm)
        {
            // The caller's norm type goes straight to the factorization.
            FloatTriDiagFact LU = new FloatTriDiagFact(A);
            return LU.ConditionNumber(norm);
        }

        /// <summary>
        /// The determinant.</summary>
        public static float Determinant(FloatTriDiagMatrix A)
        {
            // The determinant comes from the general tridiagonal LU.
            FloatTriDiagFact LU = new FloatTriDiagFact(A);
            return LU.Determinant();
        }

        /// <summary>
        /// The determinant.</summary>
        public static float Determinant(FloatTriDiagMatrix A, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                FloatSymPDTriDiagFact PD = new FloatSymPDTriDiagFact(A);
                return PD.Determinant();
            }
            else
            {
                FloatTriDiagFact LU = new FloatTriDiagFact(A);
                return LU.Determinant();
            }
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatTriDiagMatrix Imag(FloatTriDiagMatrix A)
        {
            // A freshly constructed tridiagonal matrix of the same shape stands for the imaginary
            // part.
            return new FloatTriDiagMatrix(A.Rows, A.Cols);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatMatrix Inverse(FloatTriDiagMatrix A)
        {
            // The inverse of a tridiagonal matrix is generally full, so it is returned as a
            // general matrix.
            FloatTriDiagFact LU = new FloatTriDiagFact(A);
            return LU.Inverse();
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatMatrix Inverse(FloatTriDiagMatrix A, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                FloatSymPDTriDiagFact PD = new FloatSymPDTriDiagFact(A);
                return PD.Inverse();
            }
            else
            {
                FloatTriDiagFact LU = new FloatTriDiagFact(A);
                return LU.Inverse();
            }
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatVector Product(FloatTriDiagMatrix A, FloatVector x)
        {
            if (A.Cols != x.Length)
                throw new MismatchedSizeException(
                   "Tridiagonal matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            FloatVector result = new FloatVector(A.Rows);
            // A tridiagonal matrix is a band matrix with bandwidths 1 and 1, so the band kernel
            // serves for unit-stride data.
            if (A.DataVector.Stride == 1)
            {
                char trans = 'N';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, 1, 1,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Row i covers columns i - 1 to i + 1, clipped: row 0 starts at column 0, and the
                // last row stops at Cols - 1.
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - 1;
                    int begin = (t < 0) ? 0 : t;

                    t = i + 1;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatVector Product(FloatVector x, FloatTriDiagMatrix A)
        {

            // For x*A the vector's length must equal the number of rows; the result has A.Cols
            // entries.
            if (A.Rows != x.Length)
                throw new MismatchedSizeException(
                   "Tridiagonal vector-matrix product, matrix rows and vector length - ",
                   A.Rows, x.Length);

            FloatVector result = new FloatVector(A.Cols);
            if (A.DataVector.Stride == 1)
            {
                // 'T' gives A^T * x, which holds the entries of x*A.
                char trans = 'T';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, 1, 1,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                for (int j = 0; j < A.Cols; j++)
                    for (int i = 0; i < A.Rows; i++)
                    {
                        // Skips entries more than one place from the diagonal.
                        if ((j - i) > 1 || (i - j) > 1)
                        {
                            continue;
                        }

                        result[j] += A[i, j] * x[i];
                    }
            }
            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatTriDiagMatrix Real(FloatTriDiagMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatMatrix ToGeneralMatrix(FloatTriDiagMatrix B)
        {
            FloatMatrix A = new FloatMatrix(B.Rows, B.Cols);
            Slice all = Slice.All;
            // Copies diagonals -1, 0 and 1; all other entries keep the new matrix's starting
            // values.
            for (int d = -1; d <= 1; d++)
                A.Diagonal(d)[all]=B.Diagonal(d);
            return A;
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatMatrix Solve(FloatTriDiagMatrix A, FloatMatrix B)
        {
            // A fresh tridiagonal LU is built on every call.
            FloatTriDiagFact LU = new FloatTriDiagFact(A);
            return LU.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatMatrix Solve(FloatTriDiagMatrix A, FloatMatrix B, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                FloatSymPDTriDiagFact PD = new FloatSymPDTriDiagFact(A);
                return PD.Solve(B);
            }
            else
            {
                FloatTriDiagFact LU = new FloatTriDiagFact(A);
                return LU.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatVector Solve(FloatTriDiagMatrix A, FloatVector b)
        {
            // A fresh tridiagonal LU is built on every call.
            FloatTriDiagFact LU = new FloatTriDiagFact(A);
            return LU.Solve(b);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// /// <param name="isSymmetricPD">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatVector Solve(FloatTriDiagMatrix A, FloatVector b, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                FloatSymPDTriDiagFact PD = new FloatSymPDTriDiagFact(A);
                return PD.Solve(b);
            }
            else
            {
                FloatTriDiagFact LU = new FloatTriDiagFact(A);
                return LU.Solve(b);
            }
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatTriDiagMatrix Transpose(FloatTriDiagMatrix A)
        {
            // Delegates to the matrix's own Transpose.
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static float OneNorm(FloatTriDiagMatrix A)
        {
            // Column sums in double over |i - j| <= 1.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > 1) || ((j - i) > 1))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float)max;
        }

        /// <summary>
        /// Infinity norm -- max row sum.</summary>
        public static float InfinityNorm(FloatTriDiagMatrix A)
        {
            // Row sums in double over |i - j| <= 1; an empty matrix gives 0.
            double sum;
            double max = 0.0;
            for (int i = 0; i < A.Rows; i++)
            {
                sum = 0.0;
                for (int j = 0; j < A.Cols; j++)
                {
                    if (((i - j) > 1) || ((j - i) > 1))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float)max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleTriDiagMatrix Abs(DoubleTriDiagMatrix A)
        {
            // Only the three stored diagonals are mapped.
            return new DoubleTriDiagMatrix(A.DataVector.Apply(NMathFunctions.AbsFunction),
               A.Rows, A.Cols);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleTriDiagMatrix Arg(DoubleTriDiagMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleTriDiagMatrix A, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                DoubleSymPDTriDiagFact PD = new DoubleSymPDTriDiagFact(A);
                return PD.ConditionNumber();
            }
            else
            {
                DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
                return LU.ConditionNumber();
            }
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleTriDiagMatrix A)
        {
            // The general tridiagonal LU is used, with no symmetry assumption.
            DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
            return LU.ConditionNumber();
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleTriDiagMatrix Conj(DoubleTriDiagMatrix A)
        {
            // Returns the same instance; a real matrix is its own conjugate.
            return A;
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleTriDiagMatrix A, NormType norm)
        {
            // The caller's norm type goes straight to the factorization.
            DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
            return LU.ConditionNumber(norm);
        }


        /// <summary>
        /// The determinant.</summary>
        public static double Determinant(DoubleTriDiagMatrix A)
        {
            DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
            return LU.Determinant();
        }

        /// <summary>
        /// The determinant.</summary>
        public static double Determinant(DoubleTriDiagMatrix A, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                DoubleSymPDTriDiagFact PD = new DoubleSymPDTriDiagFact(A);
                return PD.Determinant();
            }
            else
            {
                DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
                return LU.Determinant();
            }
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleTriDiagMatrix Imag(DoubleTriDiagMatrix A)
        {
            // A freshly constructed tridiagonal matrix of the same shape stands for the imaginary
            // part.
            return new DoubleTriDiagMatrix(A.Rows, A.Cols);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleMatrix Inverse(DoubleTriDiagMatrix A)
        {
            // The inverse is generally full, so it is returned as a general matrix.
            DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
            return LU.Inverse();
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleMatrix Inverse(DoubleTriDiagMatrix A, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                DoubleSymPDTriDiagFact PD = new DoubleSymPDTriDiagFact(A);
                return PD.Inverse();
            }
            else
            {
                DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
                return LU.Inverse();
            }
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleVector Product(DoubleTriDiagMatrix A, DoubleVector x)
        {
            if (A.Cols != x.Length)
                throw new MismatchedSizeException(
                   "Tridiagonal matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            DoubleVector result = new DoubleVector(A.Rows);
            // The band kernel with bandwidths 1 and 1 serves for unit-stride data.
            if (A.DataVector.Stride == 1)
            {
                char trans = 'N';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, 1, 1,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Row i covers columns i - 1 to i + 1, clipped to the matrix.
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - 1;
                    int begin = (t < 0) ? 0 : t;

                    t = i + 1;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleVector Product(DoubleVector x, DoubleTriDiagMatrix A)
        {

            if (A.Rows != x.Length)
                throw new MismatchedSizeException(
                   "Tridiagonal vector-matrix product, matrix rows and vector length - ",
                   A.Rows, x.Length);

            DoubleVector result = new DoubleVector(A.Cols);
            if (A.DataVector.Stride == 1)
            {
                // 'T' gives A^T * x, which holds the entries of x*A.
                char trans = 'T';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, 1, 1,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                for (int j = 0; j < A.Cols; j++)
                    for (int i = 0; i < A.Rows; i++)
                    {
                        // Skips entries more than one place from the diagonal.
                        if ((j - i) > 1 || (i - j) > 1)
                        {
                            continue;
                        }

                        result[j] += A[i, j] * x[i];
                    }
            }
            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleTriDiagMatrix Real(DoubleTriDiagMatrix A)
        {
            // Returns the same instance, not a copy.
            return A;
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleMatrix Solve(DoubleTriDiagMatrix A, DoubleMatrix B)
        {
            DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
            return LU.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleMatrix Solve(DoubleTriDiagMatrix A, DoubleMatrix B, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                DoubleSymPDTriDiagFact PD = new DoubleSymPDTriDiagFact(A);
                return PD.Solve(B);
            }
            else
            {
                DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
                return LU.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleVector Solve(DoubleTriDiagMatrix A, DoubleVector b)
        {
            DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
            return LU.Solve(b);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// /// <param name="isSymmetricPD">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleVector Solve(DoubleTriDiagMatrix A, DoubleVector b, bool isSymmetricPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isSymmetricPD)
            {
                DoubleSymPDTriDiagFact PD = new DoubleSymPDTriDiagFact(A);
                return PD.Solve(b);
            }
            else
            {
                DoubleTriDiagFact LU = new DoubleTriDiagFact(A);
                return LU.Solve(b);
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleMatrix ToGeneralMatrix(DoubleTriDiagMatrix B)
        {
            DoubleMatrix A = new DoubleMatrix(B.Rows, B.Cols);
            Slice all = Slice.All;
            // Copies diagonals -1, 0 and 1; all other entries keep the new matrix's starting
            // values.
            for (int d = -1; d <= 1; d++)
                A.Diagonal(d)[all]=B.Diagonal(d);
            return A;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleTriDiagMatrix Transpose(DoubleTriDiagMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static double OneNorm(DoubleTriDiagMatrix A)
        {
            // Column sums in double over |i - j| <= 1.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > 1) || ((j - i) > 1))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        /// <summary>
        /// Infinity norm -- max row sum.</summary>
        public static double InfinityNorm(DoubleTriDiagMatrix A)
        {
            // Row sums in double over |i - j| <= 1.
            double sum;
            double max = 0.0;
            for (int i = 0; i < A.Rows; i++)
            {
                sum = 0.0;
                for (int j = 0; j < A.Cols; j++)
                {
                    if (((i - j) > 1) || ((j - i) > 1))
                        continue;

                    sum += Math.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static FloatTriDiagMatrix Abs(FloatComplexTriDiagMatrix A)
        {
            // The modulus of each stored entry, as a real tridiagonal matrix.
            return new FloatTriDiagMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexAbsFunction),
               A.Rows, A.Cols);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static FloatTriDiagMatrix Arg(FloatComplexTriDiagMatrix A)
        {
            // The phase of each stored entry, as a real tridiagonal matrix.
            return new FloatTriDiagMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexArgFunction),
              A.Rows, A.Cols);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatComplexTriDiagMatrix A)
        {
            // The general complex tridiagonal LU is used, with no Hermitian assumption.
            FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
            return LU.ConditionNumber();
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatComplexTriDiagMatrix A, NormType norm)
        {
            // The caller's norm type goes straight to the factorization.
            FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
            return LU.ConditionNumber(norm);
        }

        /// <summary>
        /// Condition number in one norm</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static float ConditionNumber(FloatComplexTriDiagMatrix A, bool isHermitianPD)
        {
            // The flag is taken on trust and only selects the Hermitian positive-definite
            // factorization.
            if (isHermitianPD)
            {
                FloatHermPDTriDiagFact PD = new FloatHermPDTriDiagFact(A);
                return PD.ConditionNumber();
            }
            else
            {
                // Otherwise this falls back to the one-argument overload, the general LU.
                return ConditionNumber(A);
            }
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static FloatComplexTriDiagMatrix Conj(FloatComplexTriDiagMatrix A)
        {
            // Conjugates the three stored diagonals into a new complex tridiagonal matrix.
            return new FloatComplexTriDiagMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexConjFunction),
                A.Rows, A.Cols);
        }

        /// <summary>
        /// The determinant.</summary>
        public static FloatComplex Determinant(FloatComplexTriDiagMatrix A)
        {
            FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
            return LU.Determinant();
        }

        /// <summary>
        /// The determinant.</summary>
        public static FloatComplex Determinant(FloatComplexTriDiagMatrix A, bool isHermitianPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isHermitianPD)
            {
                FloatHermPDTriDiagFact PD = new FloatHermPDTriDiagFact(A);
                return PD.Determinant();
            }
            else
            {
                FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
                return LU.Determinant();
            }
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static FloatTriDiagMatrix Imag(FloatComplexTriDiagMatrix A)
        {
            // The imaginary part of each stored entry, as a real tridiagonal matrix.
            return new FloatTriDiagMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexImagFunction),
                                      A.Rows, A.Cols);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatComplexMatrix Inverse(FloatComplexTriDiagMatrix A)
        {
            // The inverse is generally full, so it is returned as a general matrix.
            FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
            return LU.Inverse();
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static FloatComplexMatrix Inverse(FloatComplexTriDiagMatrix A, bool isHermitianPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isHermitianPD)
            {
                FloatHermPDTriDiagFact PD = new FloatHermPDTriDiagFact(A);
                return PD.Inverse();
            }
            else
            {
                FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
                return LU.Inverse();
            }
        }

        /// <summary>
        /// Matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexTriDiagMatrix A, FloatComplexVector x)
        {
            if (A.Cols != x.Length)
                throw new MismatchedSizeException(
                   "Tridiagonal matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            FloatComplexVector result = new FloatComplexVector(A.Rows);
            // The band kernel with bandwidths 1 and 1 serves for unit-stride data.
            if (A.DataVector.Stride == 1)
            {
                char trans = 'N';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, 1, 1,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Row i covers columns i - 1 to i + 1, clipped to the matrix.
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - 1;
                    int begin = (t < 0) ? 0 : t;

                    t = i + 1;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static FloatComplexVector Product(FloatComplexVector x, FloatComplexTriDiagMatrix A)
        {

            if (A.Rows != x.Length)
                throw new MismatchedSizeException(
                   "Tridiagonal vector-matrix product, matrix rows and vector length - ",
                   A.Rows, x.Length);

            FloatComplexVector result = new FloatComplexVector(A.Cols);
            if (A.DataVector.Stride == 1)
            {
                // 'T' requests the plain transpose, so A's entries are not conjugated in x*A.
                char trans = 'T';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, 1, 1,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                for (int j = 0; j < A.Cols; j++)
                    for (int i = 0; i < A.Rows; i++)
                    {
                        // Skips entries more than one place from the diagonal.
                        if ((j - i) > 1 || (i - j) > 1)
                        {
                            continue;
                        }

                        result[j] += A[i, j] * x[i];
                    }
            }
            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static FloatTriDiagMatrix Real(FloatComplexTriDiagMatrix A)
        {
            // The real part of each stored entry, as a real tridiagonal matrix.
            return new FloatTriDiagMatrix(A.DataVector.Apply(NMathFunctions.FloatComplexRealFunction),
               A.Rows, A.Cols);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatComplexMatrix Solve(FloatComplexTriDiagMatrix A, FloatComplexMatrix B)
        {
            FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
            return LU.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static FloatComplexMatrix Solve(FloatComplexTriDiagMatrix A, FloatComplexMatrix B, bool isHermitianPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isHermitianPD)
            {
                FloatHermPDTriDiagFact PD = new FloatHermPDTriDiagFact(A);
                return PD.Solve(B);
            }
            else
            {
                FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
                return LU.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatComplexVector Solve(FloatComplexTriDiagMatrix A, FloatComplexVector b)
        {
            FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
            return LU.Solve(b);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// /// <param name="isHermitianPD">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static FloatComplexVector Solve(FloatComplexTriDiagMatrix A, FloatComplexVector b,
                                               bool isHermitianPD)
        {
            // The flag is taken on trust and only selects the factorization.
            if (isHermitianPD)
            {
                FloatHermPDTriDiagFact PD = new FloatHermPDTriDiagFact(A);
                return PD.Solve(b);
            }
            else
            {
                FloatComplexTriDiagFact LU = new FloatComplexTriDiagFact(A);
                return LU.Solve(b);
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static FloatComplexMatrix ToGeneralMatrix(FloatComplexTriDiagMatrix B)
        {
            FloatComplexMatrix A = new FloatComplexMatrix(B.Rows, B.Cols);
            Slice all = Slice.All;
            // Copies diagonals -1, 0 and 1; all other entries keep the new matrix's starting
            // values.
            for (int d = -1; d <= 1; d++)
                A.Diagonal(d)[all]=B.Diagonal(d);
            return A;
        }

        /// <summary>
        /// Transpose.</summary>
        public static FloatComplexTriDiagMatrix Transpose(FloatComplexTriDiagMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static float OneNorm(FloatComplexTriDiagMatrix A)
        {
            // Column sums of moduli in double over |i - j| <= 1.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > 1) || ((j - i) > 1))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Infinity norm -- max row sum.</summary>
        public static float InfinityNorm(FloatComplexTriDiagMatrix A)
        {
            // Row sums of moduli in double over |i - j| <= 1.
            double sum;
            double max = 0.0;
            for (int i = 0; i < A.Rows; i++)
            {
                sum = 0.0;
                for (int j = 0; j < A.Cols; j++)
                {
                    if (((i - j) > 1) || ((j - i) > 1))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return (float) max;
        }

        /// <summary>
        /// Absolute value of each element.</summary>
        public static DoubleTriDiagMatrix Abs(DoubleComplexTriDiagMatrix A)
        {
            // The modulus of each stored entry, as a real tridiagonal matrix.
            return new DoubleTriDiagMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexAbsFunction),
               A.Rows, A.Cols);
        }

        /// <summary>
        /// Element-wise phase angle.</summary>
        public static DoubleTriDiagMatrix Arg(DoubleComplexTriDiagMatrix A)
        {
            // The phase of each stored entry, as a real tridiagonal matrix.
            return new DoubleTriDiagMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexArgFunction),
              A.Rows, A.Cols);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleComplexTriDiagMatrix A, NormType norm)
        {
            // The caller's norm type goes straight to the factorization.
            DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
            return LU.ConditionNumber(norm);
        }

        /// <summary>
        /// Condition number in one norm.</summary>
        /// <remarks>
        /// <para>
        /// The one norm of A times the one norm of inv(A), evaluated by factoring A
        /// and using the factors to compute the norm of inv(A).
        /// </para>
        /// <para>This method should be used with caution.</para>
        /// </remarks>
        public static double ConditionNumber(DoubleComplexTriDiagMatrix A)
        {
            // The general complex tridiagonal LU is used.
            DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
            return LU.ConditionNumber();
        }

        /// <summary>
        /// Element-wise complex conjugate.</summary>
        public static DoubleComplexTriDiagMatrix Conj(DoubleComplexTriDiagMatrix A)
        {
            // Conjugates the three stored diagonals into a new complex tridiagonal matrix.
            return new DoubleComplexTriDiagMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexConjFunction),
                A.Rows, A.Cols);
        }

        /// <summary>
        /// The determinant.</summary>
        public static DoubleComplex Determinant(DoubleComplexTriDiagMatrix A)
        {
            DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
            return LU.Determinant();
        }

        /// <summary>
        /// The determinant.</summary>
        public static DoubleComplex Determinant(DoubleComplexTriDiagMatrix A, bool isHermitian)
        {
            // True selects DoubleHermPDTriDiagFact; the flag is not checked against A.
            if (isHermitian)
            {
                DoubleHermPDTriDiagFact PD = new DoubleHermPDTriDiagFact(A);
                return PD.Determinant();
            }
            else
            {
                DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
                return LU.Determinant();
            }
        }

        /// <summary>
        /// Element-by-element imaginary part.</summary>
        public static DoubleTriDiagMatrix Imag(DoubleComplexTriDiagMatrix A)
        {
            // The imaginary part of each stored entry, as a real tridiagonal matrix.
            return new DoubleTriDiagMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexImagFunction),
                A.Rows, A.Cols);
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleComplexMatrix Inverse(DoubleComplexTriDiagMatrix A)
        {
            // The inverse is generally full, so it is returned as a general matrix.
            DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
            return LU.Inverse();
        }

        /// <summary>
        /// Matrix inverse.</summary>
        public static DoubleComplexMatrix Inverse(DoubleComplexTriDiagMatrix A, bool isHermitian)
        {
            // True selects DoubleHermPDTriDiagFact; the flag is not checked against A.
            if (isHermitian)
            {
                DoubleHermPDTriDiagFact PD = new DoubleHermPDTriDiagFact(A);
                return PD.Inverse();
            }
            else
            {
                DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
                return LU.Inverse();
            }
        }

        /// <summary>
        /// Matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexTriDiagMatrix A, DoubleComplexVector x)
        {
            if (A.Cols != x.Length)
                throw new MismatchedSizeException(
                   "Tridiagonal matrix-vector product, matrix columns and vector length - ",
                   A.Cols, x.Length);

            DoubleComplexVector result = new DoubleComplexVector(A.Rows);
            // The band kernel with bandwidths 1 and 1 serves for unit-stride data.
            if (A.DataVector.Stride == 1)
            {
                char trans = 'N';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, 1, 1,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                // Row i covers columns i - 1 to i + 1, clipped to the matrix.
                for (int i = 0; i < A.Rows; i++)
                {
                    int t = i - 1;
                    int begin = (t < 0) ? 0 : t;

                    t = i + 1;
                    int end = (t > (A.Cols - 1)) ? (A.Cols - 1) : t;

                    for (int j = begin; j <= end; j++)
                        result[i] += A[i, j] * x[j];
                }
            }
            return result;
        }

        /// <summary>
        /// Vector matrix product.</summary>
        public static DoubleComplexVector Product(DoubleComplexVector x, DoubleComplexTriDiagMatrix A)
        {

            if (A.Rows != x.Length)
                throw new MismatchedSizeException(
                   "Tridiagonal vector-matrix product, matrix rows and vector length - ",
                   A.Rows, x.Length);

            DoubleComplexVector result = new DoubleComplexVector(A.Cols);
            if (A.DataVector.Stride == 1)
            {
                // 'T' requests the plain transpose, so A's entries are not conjugated in x*A.
                char trans = 'T';
                NMath.BandedProduct((sbyte) trans, A.Rows, A.Cols, 1, 1,
                   A.DataVector.DataBlock, x.DataBlock, x.Stride, result.DataBlock, result.Stride);
            }
            else
            {
                for (int j = 0; j < A.Cols; j++)
                    for (int i = 0; i < A.Rows; i++)
                    {
                        // Skips entries more than one place from the diagonal.
                        if ((j - i) > 1 || (i - j) > 1)
                        {
                            continue;
                        }

                        result[j] += A[i, j] * x[i];
                    }
            }
            return result;
        }

        /// <summary>
        /// Element-by-element real part.</summary>
        public static DoubleTriDiagMatrix Real(DoubleComplexTriDiagMatrix A)
        {
            // The real part of each stored entry, as a real tridiagonal matrix.
            return new DoubleTriDiagMatrix(A.DataVector.Apply(NMathFunctions.DoubleComplexRealFunction),
                A.Rows, A.Cols);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleComplexMatrix Solve(DoubleComplexTriDiagMatrix A, DoubleComplexMatrix B)
        {
            DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
            return LU.Solve(B);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="B">Right hand side.</param>
        /// /// <param name="isPositiveDefinite">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="B"/>.</returns>
        public static DoubleComplexMatrix Solve(DoubleComplexTriDiagMatrix A, DoubleComplexMatrix B, bool isHermitian)
        {
            // True selects DoubleHermPDTriDiagFact; the flag is not checked against A.
            if (isHermitian)
            {
                DoubleHermPDTriDiagFact PD = new DoubleHermPDTriDiagFact(A);
                return PD.Solve(B);
            }
            else
            {
                DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
                return LU.Solve(B);
            }
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleComplexVector Solve(DoubleComplexTriDiagMatrix A, DoubleComplexVector b)
        {
            DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
            return LU.Solve(b);
        }

        /// <summary>
        /// Solution to a linear system.</summary>
        /// <param name="A">Coefficient matrix.</param>
        /// <param name="b">Right hand side.</param>
        /// /// <param name="isHermitianPD">Is matrix positive-definite.</param>
        /// <returns>
        /// The solution to the linear system of eqautions: <paramref name="A"/> * result
        /// = <paramref name="b"/>.</returns>
        public static DoubleComplexVector Solve(DoubleComplexTriDiagMatrix A, DoubleComplexVector b,
                                               bool isHermitian)
        {
            // True selects DoubleHermPDTriDiagFact; the flag is not checked against A.
            if (isHermitian)
            {
                DoubleHermPDTriDiagFact PD = new DoubleHermPDTriDiagFact(A);
                return PD.Solve(b);
            }
            else
            {
                DoubleComplexTriDiagFact LU = new DoubleComplexTriDiagFact(A);
                return LU.Solve(b);
            }
        }

        /// <summary>
        /// Convert to a general matrix.</summary>
        public static DoubleComplexMatrix ToGeneralMatrix(DoubleComplexTriDiagMatrix B)
        {
            DoubleComplexMatrix A = new DoubleComplexMatrix(B.Rows, B.Cols);
            Slice all = Slice.All;
            // Copies diagonals -1, 0 and 1; all other entries keep the new matrix's starting
            // values.
            for (int d = -1; d <= 1; d++)
                A.Diagonal(d)[all]=B.Diagonal(d);
            return A;
        }

        /// <summary>
        /// Transpose.</summary>
        public static DoubleComplexTriDiagMatrix Transpose(DoubleComplexTriDiagMatrix A)
        {
            return A.Transpose();
        }

        /// <summary>
        /// One norm -- max column sum.</summary>
        public static double OneNorm(DoubleComplexTriDiagMatrix A)
        {
            // Column sums of moduli in double over |i - j| <= 1.
            double max = 0.0;
            double sum;
            for (int j = 0; j < A.Cols; j++)
            {
                sum = 0.0;
                for (int i = 0; i < A.Rows; i++)
                {
                    if (((i - j) > 1) || ((j - i) > 1))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        /// <summary>
        /// Infinity norm -- max row sum.</summary>
        public static double InfinityNorm(DoubleComplexTriDiagMatrix A)
        {
            // Row sums of moduli in double over |i - j| <= 1; an empty matrix gives 0.
            double sum;
            double max = 0.0;
            for (int i = 0; i < A.Rows; i++)
            {
                sum = 0.0;
                for (int j = 0; j < A.Cols; j++)
                {
                    if (((i - j) > 1) || ((j - i) > 1))
                        continue;

                    sum += NMathFunctions.Abs(A[i, j]);
                }

                if (sum > max) max = sum;
            }
            return max;
        }

        #endregion TriDiagonal

        /// <summary>
        /// Copies A element by element into a new matrix, scanning row by row, and throws at the
        /// first NaN with its row and column. Infinities are copied like any other value, A is
        /// never changed, and an empty matrix gives an empty copy.
        /// </summary>
        internal static FloatMatrix CopyWithNoNaN(FloatMatrix A)
        {
            FloatMatrix result = new FloatMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j < A.Cols; j++)
                {
                    float t = A[i, j];
                    // Any partial copy is discarded when the exception is thrown.
                    if (Single.IsNaN(t))
                    {
                        string msg = String.Format("NaN not allowed in matrix at row {0}, column {1}.",
                           i, j);
                        throw new InvalidArgumentException(msg);
                    }
                    result[i, j] = t;
                }
            }
            return result;
        }
        
        internal static FloatComplexMatrix CopyWithNoNaN(FloatComplexMatrix A)
        {
            FloatComplexMatrix result = new FloatComplexMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j < A.Cols; j++)
                {
                    FloatComplex t = A[i, j];
                    // An entry is rejected if either its real or its imaginary part is NaN.
                    if (Single.IsNaN(t.Real) || Single.IsNaN(t.Imag))
                    {
                        string msg = String.Format("NaN not allowed in matrix at row {0}, column {1}.",
                           i, j);
                        throw new InvalidArgumentException(msg);
                    }
                    result[i, j] = t;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Same rule as the float version: a new copy, or an exception at the first NaN found in
        /// row-major order.
        /// </summary>
        internal static DoubleMatrix CopyWithNoNaN(DoubleMatrix A)
        {
            DoubleMatrix result = new DoubleMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j < A.Cols; j++)
                {
                    double t = A[i, j];
                    if (Double.IsNaN(t))
                    {
                        string msg = String.Format("NaN not allowed in matrix at row {0}, column {1}.",
                           i, j);
                        throw new InvalidArgumentException(msg);
                    }
                    result[i, j] = t;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies v into a new vector and throws at the first NaN index; an empty vector gives an
        /// empty copy.
        /// </summary>
        internal static DoubleVector CopyWithNoNaN(DoubleVector v)
        {
            DoubleVector result = new DoubleVector(v.Length);
            for (int i = 0; i < v.Length; i++)
            {
                double t = v[i];
                if (Double.IsNaN(t))
                {
                    string msg = String.Format("NaN not allowed in in vector at {0}",i);
                    throw new InvalidArgumentException(msg);
                }
                result[i] = t;
            }
            return result;
        }

        internal static DoubleComplexVector CopyWithNoNaN(DoubleComplexVector v)
        {
            DoubleComplexVector result = new DoubleComplexVector(v.Length);
            for (int i = 0; i < v.Length; i++)
            {
                double re = v[i].Real;
                double im = v[i].Imag;
                // An entry is rejected if either part is NaN; the message gives its index.
                if (Double.IsNaN(re) || Double.IsNaN(im))
                {
                    string msg = String.Format("NaN not allowed in in vector at {0}", i);
                    throw new InvalidArgumentException(msg);
                }
                result[i] = v[i];
            }
            return result;
        }

        internal static FloatComplexVector CopyWithNoNaN(FloatComplexVector v)
        {
            FloatComplexVector result = new FloatComplexVector(v.Length);
            for (int i = 0; i < v.Length; i++)
            {
                float re = v[i].Real;
                float im = v[i].Imag;
                // An entry is rejected if either part is NaN.
                if (Single.IsNaN(re) || Single.IsNaN(im))
                {
                    string msg = String.Format("NaN not allowed in in vector at {0}", i);
                    throw new InvalidArgumentException(msg);
                }
                result[i] = v[i];
            }
            return result;
        }

        internal static FloatVector CopyWithNoNaN(FloatVector v)
        {
            FloatVector result = new FloatVector(v.Length);
            for (int i = 0; i < v.Length; i++)
            {
                float t = v[i];
                // The float is widened to double for the check; NaN stays NaN when widened, so
                // this matches Single.IsNaN.
                if (Double.IsNaN(t))
                {
                    string msg = String.Format("NaN not allowed in in vector at {0}", i);
                    throw new InvalidArgumentException(msg);
                }
                result[i] = t;
            }
            return result;
        }
        
        internal static DoubleComplexMatrix CopyWithNoNaN(DoubleComplexMatrix A)
        {
            DoubleComplexMatrix result = new DoubleComplexMatrix(A.Rows, A.Cols);
            for (int i = 0; i < A.Rows; i++)
            {
                for (int j = 0; j < A.Cols; j++)
                {
                    DoubleComplex t = A[i, j];
                    // An entry is rejected if either its real or its imaginary part is NaN; the
                    // message gives its row and column.
                    if (Double.IsNaN(t.Real) || Double.IsNaN(t.Imag))
                    {
                        string msg = String.Format("NaN not allowed in matrix at row {0}, column {1}.",
                           i, j);
                        throw new InvalidArgumentException(msg);
                    }
                    result[i, j] = t;
                }
            }
            return result;
        }
    }
}
