using System;
using System.Runtime.Serialization;
using System.Text;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    /// <summary>
    /// Represents an upper triangular matrix of single-precision complex numbers.
    /// </summary>
    /// 
    #region DocTag NMath API
    /// <NMathAPI />
    #endregion
    [Serializable]
    public class FloatComplexUpperTriMatrix : ICloneable, ISerializable
    {
        private const string DataVectorName = "DataVector";
        private const string OrderName = "Order";

        // order of the matrix
        private int order_;
        // data storage vector
        private FloatComplexVector dataVector_;

        //*************************
        #region Constructors
        //*************************

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatComplexUpperTriMatrix" /> class that is an order x order zero matrix.
        /// </summary>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public FloatComplexUpperTriMatrix(int order)
        {
            order_ = order;
            // Storage length is DataIndex of the last diagonal element plus one, i.e.
            // order*(order+1)/2. Example: order 4 gives 3*4/2 + 3 + 1 = 10 elements.
            dataVector_ = new FloatComplexVector(DataIndex(order_ - 1, order_ - 1) + 1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatComplexUpperTriMatrix" /> class from a vector.
        /// </summary>
        /// <remarks>
        /// The vector length must satisfy <c>length = n * (n + 1) / 2</c> where <i>n</i> is the order of the matrix.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public FloatComplexUpperTriMatrix(FloatComplexVector data)
        {
            // The order is derived from the vector length, and the vector itself is kept as
            // storage, not copied, so later changes through either object are seen by both.
            order_ = CalculateSize(data.Length);
            if (order_ == -1)
            {
                string mess = String.Format(
                   "Vector of length {0} cannot be made into a square triangular matrix.",
                data.Length, order_);
                throw new MatrixNotSquareException(mess);
            }
            // Assigned only after the length check succeeds, so a failed construction never leaves
            // a matrix built on a non-triangular vector.
            dataVector_ = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatComplexUpperTriMatrix" /> class with the specified order and using the specified data.
        /// </summary>
        /// <remarks>
        /// The vector length must be consistent with an order-x-order triangular matrix, i.e.,
        /// <c>length &gt;= order * (order + 1) / 2</c>
        /// where <i>order</i> is the order of the matrix.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public FloatComplexUpperTriMatrix(FloatComplexVector data, int order)
        {
            order_ = order;
            dataVector_ = data;
            // Longer vectors are accepted; only the leading order*(order+1)/2 elements are
            // addressed, and the vector is shared rather than copied.
            if (dataVector_.Length < DataIndex(order_ - 1, order_ - 1) + 1)
            {
                string mess = String.Format(
                   "Vector of length {0} cannot be made into a square {1}x{1} triangular matrix.",
                   dataVector_.Length, order_);
                throw new MatrixNotSquareException(mess);
            }
        }

        // Internal constructor for efficiency.  The check argument is simply
        // a dummy argument to allow overloading.
        internal FloatComplexUpperTriMatrix(FloatComplexVector data, int order, bool check)
        {
            dataVector_ = data;
            order_ = order;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatComplexUpperTriMatrix" /> class from a matrix.
        /// </summary>
        /// <remarks>
        /// The matrix must be square.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public FloatComplexUpperTriMatrix(FloatComplexMatrix A)
        {
            if (A.Rows != A.Cols)
            {
                string mess =
                   "Non-square matrix cannot be made into a square triangular matrix.";
                throw new MatrixNotSquareException(mess);
            }

            // Equals n*(n+1)/2 because Rows == Cols here. Example: a 3x3 matrix gives 3 + 3 = 6
            // elements.
            dataVector_ = new FloatComplexVector(A.Rows * (A.Rows - 1) / 2 + A.Cols);
            order_ = A.Rows;
            int k = 0;
            // Walks columns outer and rows inner, copying only i <= j, so k advances in exactly
            // the DataIndex order and the lower part of A is ignored.
            for (int j = 0; j < A.Cols; j++)
            {
                for (int i = 0; i <= j; i++)
                    dataVector_[k++] = A[i, j];
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatComplexUpperTriMatrix" /> class from an order x order submatrix of a matrix.
        /// </summary>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public FloatComplexUpperTriMatrix(FloatComplexMatrix A, int order)
        {
            // The requested order is first compared against the smaller dimension of A, so
            // non-square A is allowed as long as the leading square fits.
            order_ = A.Rows < A.Cols ? A.Rows : A.Cols;
            if (order > order_)
            {
                string mess = String.Format( "{0} x {0} leading submatrix is out of bounds.", order);
                throw new IndexOutOfRangeException(mess);
            }
            order_ = order;

            // Same n*(n+1)/2 storage size as the square constructor, using the requested order.
            dataVector_ = new FloatComplexVector(order_ * (order_ - 1) / 2 + order_);
            int k = 0;
            for (int j = 0; j < order_; j++)
            {
                for (int i = 0; i <= j; i++)
                    dataVector_[k++] = A[i, j];
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FloatComplexUpperTriMatrix" /> class from an upper-triangular Hermitian matrix.
        /// </summary>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public FloatComplexUpperTriMatrix(FloatHermitianMatrix A)
            : this (A.DataVector, A.Order)
        {
        }

        //*************
        // Serialization
        //*************
        // Called during deserialization
        /// <summary>
        /// Initializes a new instance of the <see cref="FloatComplexUpperTriMatrix" /> object by deserializing it from a <see cref="SerializationInfo" /> object.
        /// </summary>
        public FloatComplexUpperTriMatrix(SerializationInfo si, StreamingContext ctx)
        {
            // The order is read first because the expected data length is computed from it.
            order_ = (int)si.GetValue(OrderName, typeof(int));

            dataVector_ = (FloatComplexVector)si.GetValue(DataVectorName, typeof(FloatComplexVector));

            // Unlike the public data/order constructor, deserialization demands an exact length
            // match, so extra trailing elements are rejected here.
            if (dataVector_.Length != DataIndex(order_ - 1, order_ - 1) + 1)
            {
                string mess = String.Format(
                   "Vector of length {0} cannot be made into a square {1}x{1} triangular matrix.",
                dataVector_.Length, order_);
                throw new MatrixNotSquareException(mess);
            }
        }
        #endregion

        #region Operations

        #region Properties

        /// <summary>
        /// Returns the number of rows in a triangular matrix, which is its order.
        /// </summary>
        public int Rows
        {
            get
            {
                return order_;
            }
        }

        /// <summary>
        /// Returns the number of columns in a triangular matrix, which is its order.
        /// </summary>
        public int Cols
        {
            get
            {
                return order_;
            }
        }

        /// <summary>
        /// Gets the matrix order.
        /// </summary>
        public int Order
        {
            get
            {
                return order_;
            }
        }

        /// <summary>
        /// Gets the underlying data vector of the matrix.
        /// </summary>
        public FloatComplexVector DataVector
        {
            get
            {
                return dataVector_;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the value at the specified element of the triangular matrix.
        /// </summary>
        /// <param name="row">The row of the element (zero-based).</param>
        /// <param name="col">The column of the element (zero-based).</param>
        /// <value>The value at the specified element.</value>
        /// <exception cref="NonModifiableElementException">
        /// When an attempt is made to set an element outside the triangular
        /// region of the matrix to a non-zero value.
        /// </exception>
        public FloatComplex this[int row, int col]
        {
            get
            {
                // Only the upper bound is checked here; negative indices fall through to the data
                // vector lookup.
                if (row >= order_ || col >= order_)
                {
                    string mess = String.Format("({0},{1}) is out of bounds.",
                                                     row, col);
                    throw new IndexOutOfRangeException(mess);
                }

                // Elements below the diagonal are not stored and always read as zero.
                if (row > col)
                    return 0;
                else
                    return dataVector_[DataIndex(row, col)];
            }
            set
            {
                if (row >= order_ || col >= order_)
                {
                    string mess = String.Format("({0},{1}) is out of bounds.",
                                                     row, col);
                    throw new IndexOutOfRangeException(mess);
                }

                // Writes below the diagonal are accepted only when the value is zero, keeping the
                // implied zero consistent; nonzero values throw instead of being dropped.
                if (row > col)
                {
                    if (value != 0)
                    {
                        string mess = String.Format("({0},{1}) is outside the upper triangular region of the matrix.", row, col);
                        throw new NonModifiableElementException(mess);
                    }
                }
                else
                   dataVector_[DataIndex(row, col)] = value;
            }
        }

        /// <summary>
        /// Clone this <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        public object Clone()
        {
            // Copies the data vector so the clone does not share storage; the unchecked
            // constructor is used since the length is already valid.
            return new FloatComplexUpperTriMatrix((FloatComplexVector)dataVector_.Clone(),
                                          order_, false);
        }

        /// <summary>
        /// Deep copy this <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <remarks>
        /// If multiple matrices all reference the same underlying data, this method
        /// will allocate separate memory for this matrix.
        /// </remarks>
        public void DeepenThisCopy()
        {
            // Replaces the shared data vector with a private copy; other matrices that referenced
            // the old vector keep it and stop seeing this matrix's changes.
            dataVector_ = (FloatComplexVector)dataVector_.Clone();
        }

        /// <summary>
        /// Shallow copies this <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <remarks>
        /// The copy and the original reference the same data elements.  Changing
        /// the value of an element in the copy also changes the value of an element in the
        /// original.
        /// </remarks>
        public FloatComplexUpperTriMatrix ShallowCopy()
        {
            return new FloatComplexUpperTriMatrix(dataVector_, order_, false);
        }

        /// <summary>
        /// Gets a leading submatrix from the <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <remarks>
        /// Changing elements in the submatrix will change elements
        /// of the original <see cref="FloatComplexUpperTriMatrix" />.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public FloatComplexUpperTriMatrix LeadingSubmatrix(int k)
        {
            if (k > order_)
            {
                string mess = String.Format(
                   "Cannot make a {0}x{0} submatrix from a {1}x{1} matrix", k, order_);
                throw new IndexOutOfRangeException(mess);
            }

            // Because storage is column-major, the first k columns of the triangle are a
            // contiguous prefix of k*(k+1)/2 elements, so a k x k leading submatrix is a range
            // view over shared data.
            FloatComplexVector dataVector =
               dataVector_[new Range(0, DataIndex(k - 1, k - 1))];

            return new FloatComplexUpperTriMatrix(dataVector, k, false);
        }

        /// <summary>
        /// Resizes a <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        public void Resize(int order)
        {
            // The order is set before resizing because the new length is computed from it through
            // DataIndex.
            order_ = order;
            dataVector_.Resize(DataIndex(order_ - 1, order_ - 1) + 1);
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <returns>
        /// A string that represents this instance.
        /// </returns>
        /// <remarks>
        /// Elements are printed without a format string.
        /// </remarks>
        public override string ToString()
        {
            return FormatMatrix(false, null);
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation
        /// using the specified format.
        /// </summary>
        /// <param name="formatString">A numeric format string.</param>
        /// <returns>
        /// A string that represents this instance.
        /// </returns>
        /// <remarks>
        /// <include file='nmathdocs.xml' path='doc/class[@name="doubleFormatString"]/string' />
        /// Each element of the matrix is printed using the specified format.
        /// The output starts with the dimensions followed by the elements in brackets.
        /// The elements in a row are delimited by spaces, and rows are separated by an extra space.
        /// <para> </para>
        /// The elements below the main diagonal of the matrix are printed as zero.
        /// <para> </para>
        /// <p>For example, if there are two rows, the output will have the form:</p>
        /// <para> </para>
        /// <values>2x2 [ (0,0) (0,1)  (1,0) (1,1) ]</values>
        /// </remarks>
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public string ToString(string formatString)
        {
            return FormatMatrix(true, formatString);
        }

        /// <summary>
        /// Determines whether the two matrices have the same dimensions
        /// and the same value for every element.
        /// </summary>
        /// <param name="o">The object on the right side of the comparison.</param>
        /// <returns>
        /// 	<c>true</c> if two matrices are equal; otherwise, <c>false</c>.
        /// </returns>
        /// <seealso cref="FloatComplexUpperTriMatrix.GetHashCode"/>
        public override bool Equals(object o)
        {
            // Exact type match is required, so instances of derived types never compare equal to
            // this type.
            if (o == null || o.GetType() != GetType())
                return false;

            FloatComplexUpperTriMatrix m = (FloatComplexUpperTriMatrix)o;
            // Order is compared first because the data vectors alone could match for matrices of
            // different orders when one was built from an oversized vector.
            if (m.order_ != order_)
                return false;
            else
                return dataVector_.Equals(m.DataVector);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="FloatComplexUpperTriMatrix" />.
        /// </returns>
        /// <seealso cref="FloatComplexUpperTriMatrix.Equals"/>
        public override int GetHashCode()
        {
            int vectorHash = dataVector_.GetHashCode();
            // Mixes in the order so that matrices sharing data but differing in order tend to hash
            // differently, keeping hashing consistent with Equals.
            vectorHash ^= order_;
            return vectorHash;
        }

        /// <summary>
        /// Populates a <see cref="SerializationInfo" /> object with the data necessary
        /// to deserialize this object.
        /// </summary>
        public void GetObjectData(SerializationInfo si, StreamingContext ctx)
        {
            // The order key is written before the vector; the deserializing constructor reads the
            // order and then rebuilds the vector from the same info.
            si.AddValue(OrderName, order_, order_.GetType());
            si.AddValue(DataVectorName, dataVector_, dataVector_.GetType());
        }

        #region Transpose

        /// <summary>
        /// Transpose this <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public FloatComplexLowerTriMatrix Transpose()
        {
            // Shares storage: the packed upper-triangular column-major data is passed to the
            // lower-triangular type, so changes through either matrix show in both.
            return new FloatComplexLowerTriMatrix(dataVector_, order_, false);
        }

        #endregion

        #endregion

        #region Private Methods

        private string FormatMatrix(bool useFormatString, string formatString)
        {
            // Default FloatComplex is used as the zero printed for every element below the
            // diagonal.
            FloatComplex z = new FloatComplex();
            StringBuilder buf = new StringBuilder();

            string s = String.Format("{0}x{1} [ ", order_, order_);
            buf.Append(s);

            for (int i = 0; i < order_; i++)
            {
                for (int j = 0; j < order_; j++)
                {
                    // Prints the full order x order grid row by row, even though only the upper
                    // triangle is stored.
                    if (i > j)
                        if (useFormatString)
                            buf.Append(z.ToString(formatString));
                        else
                            buf.Append(z.ToString());
                    else
                        if (useFormatString)
                            buf.Append(dataVector_[DataIndex(i, j)].ToString(formatString));
                        else
                            buf.Append(dataVector_[DataIndex(i, j)]);
   
                    buf.Append(' ');
                    // A second space after each row except the last separates rows, giving the
                    // "(0,1)  (1,0)" double gap shown in the ToString remarks.
                    if (j == order_ - 1 && i < order_ - 1)
                        buf.Append(' ');
                }
            }

            buf.Append(']');

            return buf.ToString();
        }

        /// <summary>
        /// Column-major packing of the upper triangle: column c starts after the c*(c+1)/2 elements
        /// of the columns before it, and row r is the offset within that column. Example: (1,2)
        /// maps to 2*3/2 + 1 = 4. Only valid for r &lt;= c; callers route r &gt; c elsewhere.
        /// </summary>
        private int DataIndex(int r, int c)
        {
            return c * (c + 1) / 2 + r;
        }

        /// <summary>
        /// Returns n when l is the triangular number n*(n+1)/2, otherwise -1. Because n*(n+1) = 2l
        /// and n^2 &lt;= n*(n+1) &lt; (n+1)^2, n must equal floor(sqrt(2l)), so a single candidate
        /// is checked. Example: l = 6 gives a = 12, s = 3, 3*4 = 12, so n = 3; l = 7 gives a = 14,
        /// s = 3, 12 != 14, so -1.
        /// </summary>
        private int CalculateSize(int l)
        {
            // l = n * (n + 1) / 2 => n^2 + n - 2l = 0
            // implies
            // n = (-1 +/- sqrt(1 - 4 * (1 * -2l))) / 2
            //   = (-1 +/- sqrt(8l  + 1)) / 2
            // Since n must be positive,
            // n = (-1 + sqrt(8l + 1)) / 2
            int a = 2 * l;
            int s = (int)Math.Floor(Math.Sqrt(a));
            // The exact integer product check rejects lengths that are not triangular numbers, so
            // no rounding of the square root can accept a bad length. A length of 0 yields order
            // 0.
            if (s * (s + 1) == a) return s;
            return -1;
        }

        #endregion

        #region FloatComplexUpperTriMatrix Operations

        /// <summary>
        /// Returns the unary negation of a matrix.
        /// </summary>
        /// <param name="A">The matrix to negate.</param>
        /// <returns>A new matrix equal to the negation of <paramref name="A" />.</returns>        
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Negate(FloatComplexUpperTriMatrix A)
        {
            return -A;
        }

        /// <summary>
        /// Computes the sum of two matrices.
        /// </summary>
        /// <param name="A">First matrix.</param>
        /// <param name="B">Second matrix.</param>
        /// <returns>A new matrix equal to the sum of the two matrices.</returns>
        /// <exception cref="MismatchedSizeException">
        /// When the matrices are not the same size.
        /// </exception>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Add(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            return A + B;
        }

        /// <summary>
        /// Computes the sum of a matrix and a scalar.
        /// </summary>
        /// <param name="A">The matrix.</param>
        /// <param name="s">The scalar.</param>
        /// <returns>A new matrix equal to the sum of the <paramref name="A" /> and <paramref name="s" />.</returns>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Add(FloatComplexUpperTriMatrix A, FloatComplex s)
        {
            return A + s;
        }

        /// <summary>
        /// Computes the sum of a scalar and a matrix.
        /// </summary>
        /// <param name="s">The scalar.</param>
        /// <param name="A">The matrix.</param>
        /// <returns>A new matrix equal to the sum of the <paramref name="s" /> and <paramref name="A" />.</returns>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Add(FloatComplex s, FloatComplexUpperTriMatrix A)
        {
            return A + s;
        }

        /// <summary>
        /// Returns the difference of two matrices.
        /// </summary>
        /// <param name="A">First matrix.</param>
        /// <param name="B">Second matrix.</param>
        /// <returns>A new matrix equal to the difference of the two matrices.</returns>
        /// <exception cref="MismatchedSizeException">
        /// When the matrices are not the same size.
        /// </exception>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Subtract(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            return A - B;
        }

        /// <summary>
        /// Returns the difference of a matrix and a scalar.
        /// </summary>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Subtract(FloatComplexUpperTriMatrix A, FloatComplex s)
        {
            return A - s;
        }

        /// <summary>
        /// Returns the difference of a scalar and a matrix.
        /// </summary>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Subtract(FloatComplex s, FloatComplexUpperTriMatrix A)
        {
            return s - A;
        }


        /// <summary>
        /// Returns the element-wise product of two matrices.
        /// </summary>
        /// <param name="A">The left matrix.</param>
        /// <param name="B">The right matrix.</param>
        /// <returns>A new matrix equal to the element-wise product of the two matrices.</returns>
        /// <exception cref="MismatchedSizeException">
        /// When the matrices are not the same size.
        /// </exception>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Multiply(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            return A * B;
        }

        /// <summary>
        /// Returns the product of a matrix and a scalar.
        /// </summary>
        /// <param name="A">The matrix.</param>
        /// <param name="s">The scalar.</param>
        /// <returns>A new matrix equal to the product of the matrix and the scalar.</returns>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Multiply(FloatComplexUpperTriMatrix A, FloatComplex s)
        {
            return s * A;
        }

        /// <summary>
        /// Returns the product of a scalar and a matrix.
        /// </summary>
        /// <param name="s">The scalar.</param>
        /// <param name="A">The matrix.</param>
        /// <returns>A new matrix equal to the product of the scalar and the matrix.</returns>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Multiply(FloatComplex s, FloatComplexUpperTriMatrix A)
        {
            return s * A;
        }

        /// <summary>
        /// Returns the element-by-element quotient of two matrices.
        /// </summary>
        /// <param name="A">The numerator matrix.</param>
        /// <param name="B">The denominator matrix.</param>
        /// <returns>A new matrix equal to the element-by-element quotient of the two matrices.</returns>
        /// <exception cref="MismatchedSizeException">
        /// When the matrices are not the same size.
        /// </exception>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Divide(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            return A / B;
        }

        /// <summary>
        /// Returns the element-by-element quotient of a matrix and scalar.
        /// </summary>
        /// <param name="A">The numerator matrix.</param>
        /// <param name="s">The denominator scalar.</param>
        /// <returns>A new matrix equal to the element-by-element quotient of the matrix and scalar.</returns>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Divide(FloatComplexUpperTriMatrix A, FloatComplex s)
        {
            return A / s;
        }

        /// <summary>
        /// Returns the element-by-element quotient of a scalar and matrix.
        /// </summary>
        /// <param name="s">The numerator scalar.</param>
        /// <param name="A">The denominator matrix.</param>
        /// <returns>A new matrix equal to the element-by-element quotient of the scalar and matrix.</returns>
        /// <remarks>
        /// This method allocates storage for the result.
        /// </remarks>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static FloatComplexUpperTriMatrix Divide(FloatComplex s, FloatComplexUpperTriMatrix A)
        {
            return s / A;
        }

        #endregion

        #region FloatComplexUpperTriMatrix operators and casts

        /// <summary>
        /// Implicit cast from a single-precision triangular matrix to a
        /// single-precision complex triangular matrix.
        /// </summary>
        /// 
        #region DocTag NMath API
        /// <NMathAPI />
        #endregion
        public static implicit operator FloatComplexUpperTriMatrix(FloatUpperTriMatrix A)
        {
            // Reuses the converted data vector with the source's row count as order, relying on
            // both types sharing the same packed upper-triangular layout.
            return new FloatComplexUpperTriMatrix((FloatComplexVector)A.DataVector, A.Rows, false);
        }

        #region FloatComplexUpperTriMatrix Comparison Operators
        /// <summary>
        /// Returns a value indicating whether two specified <see cref="FloatComplexUpperTriMatrix" />s
        /// have the same dimensions and every element has the same value.
        /// </summary>
        /// <param name="A">The left operand.</param>
        /// <param name="B">The right operand.</param>
        public static bool operator ==(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            // The cast to object avoids recursive calls to this operator; two nulls are equal, and
            // a null left operand never equals a non-null right one.
            if ((object)A == null)
                return ((object)B == null);

            return A.Equals(B);
        }

        /// <summary>
        /// Returns a value indicating whether two specified <see cref="FloatComplexUpperTriMatrix" />s differ.
        /// </summary>
        /// <param name="A">The left operand.</param>
        /// <param name="B">The right operand.</param>
        public static bool operator !=(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            return !(A == B);
        }
        #endregion

        #region FloatComplexUpperTriMatrix Unary Operators

        /// <summary>
        /// Unary plus operator returns the unchanged <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns>Unary +<paramref name="A" />.</returns> 
        /// <remarks>Returning the same data, it does not allocate storage
        /// for the result.</remarks>   
        public static FloatComplexUpperTriMatrix operator +(FloatComplexUpperTriMatrix A)
        {
            // Returns the same instance, so changes through the result also change A.
            return A;
        }

        /// <summary>
        /// Unary negation operator returns a new <see cref="FloatComplexUpperTriMatrix" /> with
        /// each element negated.
        /// </summary>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns>Unary -<paramref name="A" />.</returns> 
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator -(FloatComplexUpperTriMatrix A)
        {
            return new FloatComplexUpperTriMatrix(-(A.dataVector_), A.order_, false);
        }

        #endregion

        #region FloatComplexUpperTriMatrix Binary Operators
        #region FloatComplexUpperTriMatrix ArithmeticOperators

        /// <summary>
        /// Element-wise addition of two <see cref="FloatComplexUpperTriMatrix" />s.
        /// </summary>
        /// <param name="A">First <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <param name="B">Second <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns><paramref name="A" /> + <paramref name="B" />.</returns>
        /// <exception cref="MismatchedSizeException">When
        /// <paramref name="A" /> and <paramref name="B" /> are not the same size.</exception>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator +(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            // Both operands share the same layout, so checking equal order lets the sum be taken
            // element-wise on the packed vectors.
            if (A.order_ != B.order_)
                throw new MismatchedSizeException("Adding upper triangular matrices", A.order_, B.order_);
            return new FloatComplexUpperTriMatrix(A.dataVector_ + B.dataVector_, A.order_, false);
        }

        /// <summary>
        /// Element-wise addition of a <see cref="FloatComplexUpperTriMatrix" /> and a <see cref="FloatComplex" />.
        /// </summary>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <param name="s">A <see cref="FloatComplex" />.</param>
        /// <returns><paramref name="A" /> + <paramref name="s" />.</returns>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator +(FloatComplexUpperTriMatrix A, FloatComplex s)
        {
            // The scalar is added only to stored elements; the implied zeros below the diagonal
            // stay zero, so this is not a full-matrix scalar add.
            return new FloatComplexUpperTriMatrix(A.dataVector_ + s, A.order_, false);
        }

        /// <summary>
        /// Element-wise addition of a <see cref="FloatComplex" /> and a <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <param name="s">A <see cref="FloatComplex" />.</param>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns><paramref name="s" /> + <paramref name="A" />.</returns>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator +(FloatComplex s, FloatComplexUpperTriMatrix A)
        {
            return A + s;
        }

        /// <summary>
        /// Element-wise subtraction of two <see cref="FloatComplexUpperTriMatrix" />s.
        /// </summary>
        /// <param name="A">First <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <param name="B">Second <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns><paramref name="A" /> - <paramref name="B" />.</returns>
        /// <exception cref="MismatchedSizeException">When
        /// <paramref name="A" /> and <paramref name="B" /> are not the same size.</exception>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator -(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            if ( A.order_ != B.order_ )
                throw new MismatchedSizeException( "Subtracting upper triangular matrices",
                                                    A.order_, B.order_ );
            return new FloatComplexUpperTriMatrix(A.dataVector_ - B.dataVector_, A.order_, false);
        }

        /// <summary>
        /// Element-wise subtraction of a <see cref="FloatComplexUpperTriMatrix" /> and a <see cref="FloatComplex" />.
        /// </summary>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <param name="s">A <see cref="FloatComplex" />.</param>
        /// <returns><paramref name="A" /> - <paramref name="s" />.</returns>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator -(FloatComplexUpperTriMatrix A, FloatComplex s)
        {
            return new FloatComplexUpperTriMatrix(A.dataVector_ - s, A.order_, false);
        }

        /// <summary>
        /// Element-wise subtraction of a <see cref="FloatComplex" /> and a <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <param name="s">A <see cref="FloatComplex" />.</param>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns><paramref name="s" /> - <paramref name="A" />.</returns>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator -(FloatComplex s, FloatComplexUpperTriMatrix A)
        {
            // Only stored elements take part, so positions below the diagonal remain zero rather
            // than becoming s.
            return new FloatComplexUpperTriMatrix(s - A.dataVector_, A.order_, false);
        }


        /// <summary>
        /// Element-wise multiplication of a <see cref="FloatComplexUpperTriMatrix" /> and another <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <param name="B">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns><paramref name="A" /> * <paramref name="B" />.</returns>
        /// <exception cref="MismatchedSizeException">When
        /// <paramref name="A" /> and <paramref name="B" /> are not the same size.</exception>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator *(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            // Multiplication is element-wise on the packed data, not a matrix product.
            if (A.order_ != B.order_)
                throw new MismatchedSizeException("Multiplying upper triangular matrices", A.order_, B.order_);
            return new FloatComplexUpperTriMatrix(A.dataVector_ * B.dataVector_, A.order_, false);
        }
    
        /// <summary>
        /// Element-wise multiplication of a <see cref="FloatComplexUpperTriMatrix" /> and a <see cref="FloatComplex" />.
        /// </summary>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <param name="s">A <see cref="FloatComplex" />.</param>
        /// <returns><paramref name="A" /> * <paramref name="s" />.</returns>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator *(FloatComplexUpperTriMatrix A, FloatComplex s)
        {
            return new FloatComplexUpperTriMatrix(A.dataVector_ * s, A.order_, false);
        }

        /// <summary>
        /// Element-wise multiplication of a <see cref="FloatComplex" /> and a <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <param name="s">A <see cref="FloatComplex" />.</param>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns><paramref name="s" /> * <paramref name="A" />.</returns>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator *(FloatComplex s, FloatComplexUpperTriMatrix A)
        {
            return A * s;
        }

        /// <summary>
        /// Element-wise division of a <see cref="FloatComplexUpperTriMatrix" /> and another <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <param name="B">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns><paramref name="A" /> / <paramref name="B" />.</returns>
        /// <exception cref="MismatchedSizeException">When
        /// <paramref name="A" /> and <paramref name="B" /> are not the same size.</exception>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator /(FloatComplexUpperTriMatrix A, FloatComplexUpperTriMatrix B)
        {
            if (A.order_ != B.order_)
                throw new MismatchedSizeException("Dividing upper triangular matrices", A.order_, B.order_);
            // Element-wise division of stored elements only; the implied zeros below the diagonal
            // are never divided.
            return new FloatComplexUpperTriMatrix(A.dataVector_ / B.dataVector_, A.order_, false);
        }

        /// <summary>
        /// Element-wise division of a <see cref="FloatComplexUpperTriMatrix" /> and a <see cref="FloatComplex" />.
        /// </summary>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <param name="s">A <see cref="FloatComplex" />.</param>
        /// <returns><paramref name="A" /> / <paramref name="s" />.</returns>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator /(FloatComplexUpperTriMatrix A, FloatComplex s)
        {
            return new FloatComplexUpperTriMatrix(A.dataVector_ / s, A.order_, false);
        }

        /// <summary>
        /// Element-wise division of a <see cref="FloatComplex" /> and a <see cref="FloatComplexUpperTriMatrix" />.
        /// </summary>
        /// <param name="s">A <see cref="FloatComplex" />.</param>
        /// <param name="A">A <see cref="FloatComplexUpperTriMatrix" />.</param>
        /// <returns><paramref name="s" /> / <paramref name="A" />.</returns>
        /// <remarks>This method allocates storage for the result.</remarks>
        public static FloatComplexUpperTriMatrix operator /(FloatComplex s, FloatComplexUpperTriMatrix A)
        {
            // The scalar is divided by each stored element only, so the implied zeros below the
            // diagonal are never used as divisors.
            return new FloatComplexUpperTriMatrix(s / A.dataVector_, A.order_, false);
        }

        #endregion
        #endregion
        #endregion
    }
}
