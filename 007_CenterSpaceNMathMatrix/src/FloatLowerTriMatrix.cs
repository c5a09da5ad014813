using System;
using System.Text;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix {

    /// <summary>
    /// Lower triangular matrix class for real, single-precision (float) values.
    /// </summary>
    /// 
    /// <remarks>
    /// <para>
    /// <c>FloatLowerTriMatrix</c> is a class for lower triangular matrices with real,
    /// single-precision (float) values.
    /// The dimensionality of a lower triangular matrix is defined by its order (number of rows
    /// or columns). The matrix data is stored in lexigraphical order in a vector, with element
    /// (row, col) at index <c>row * (row + 1) / 2 + col</c>.
    /// The data vector for a lower triangular matrix may be accessed directly through the
    /// <see cref="FloatLowerTriMatrix.DataVector">DataVector</see> property.
    /// Direct access to the matrix's data vector may be used to efficiently interact with
    /// unmanaged code such as FORTRAN LAPACK routines.
    /// </para>
    /// <para>
    /// Note that it is the user's responsibility to ensure that the
    /// data vector is of the correct size and layout. Note that these requirements are
    /// not checked by the <c>FloatLowerTriMatrix</c> class constructors. If you
    /// pass in a data vector that does not meet the requirements, the behavior of
    /// <c>FloatLowerTriMatrix</c> is undefined.
    /// </para>
    /// <para>
    /// Matrix index values begin at 0.
    /// </para>
    /// </remarks>
    /// 
    /// 
    [Serializable]
    public class FloatLowerTriMatrix : ICloneable, ISerializable {

        //
        // Fields
        //

        private const string DataVectorName = "DataVector";
        /// <summary>
        /// These strings are the keys written by GetObjectData and read back by the serialization
        /// constructor. Renaming either stops previously saved data from loading.
        /// </summary>
        private const string OrderName = "Order";

        /// <summary>
        /// Every constructor except the internal one keeps these rules: dataVector_ holds the lower
        /// triangle row by row, with (row, col) at DataIndex(row, col), and has at least order_ *
        /// (order_ + 1) / 2 entries.
        /// </summary>
        private int order_;
        private FloatVector dataVector_;

        //
        // Constructors
        //

        /// <overloads>
        /// <summary>Initializes a new instance of the <see cref="FloatLowerTriMatrix"/> class.
        /// </summary></overloads>
        ///
        /// <summary>
        /// Initializes a <c>FloatLowerTriMatrix</c> of size order by order.
        /// </summary>
        /// <param name="order">The size of the new triangular matrix.</param>
        public FloatLowerTriMatrix(int order ) {
            order_ = order;
            // The length is DataIndex(order-1, order-1) + 1 = order * (order + 1) / 2. Order 4
            // gives 10 entries, and order 0 gives an empty vector.
            dataVector_ = new FloatVector( DataIndex(order_-1, order_-1) + 1 );
        }

        /// <summary>
        /// Initializes a <c>FloatLowerTriMatrix</c> of size NxN (N = (sqrt(8 * data.Length + 1) - 1) / 2), 
        /// using the vector provided. The data vector should contain matrix data in lexigraphical 
        /// order.
        /// </summary>
        /// 
        /// <exception cref="MatrixNotSquareException">
        /// If vector length can not be made into a square triangular matrix.
        /// </exception>
        /// <param name="data">Vector of matrix data.</param>
        public FloatLowerTriMatrix(FloatVector data) {
            // CalculateSize returns -1 when the length is not a triangular number, for example 7.
            order_ = CalculateSize(data.Length);
            if (order_ == -1) {
                string msg = String.Format( "Vector of length {0} cannot be made into " +
			                                "a square triangular matrix.",
						    data.Length, order_);
                throw new MatrixNotSquareException( msg );
            }
            // The vector is kept by reference, not copied, so later writes through it show in this
            // matrix and the reverse.
            dataVector_ = data;
        }

        /// <summary>
        /// Initializes a <c>FloatLowerTriMatrix</c> of size order by order, 
        /// using the vector provided. The data vector should contain matrix data in lexigraphical 
        /// order.
        /// </summary>
        /// 
        /// <exception cref="MatrixNotSquareException">
        /// If vector length can not be made into an order by order triangular matrix.
        /// </exception>
        /// <param name="data">Vector of matrix data.</param>
        /// <param name="order">The size of the lower triangular matrix to initialize.</param>
        public FloatLowerTriMatrix(FloatVector data, int order) {
            order_ = order;
            dataVector_ = data;
            // Only a too-short vector is rejected. A longer one is accepted, and the indexer
            // addresses only its first order * (order + 1) / 2 entries. Order 0 needs no entries.
            if (dataVector_.Length < DataIndex(order_-1, order_-1) + 1 ) {
                string msg = String.Format( "Vector of length {0} cannot be made into " +
			                                "a square {1}x{1} triangular matrix.",
						    dataVector_.Length, order_);
                throw new MatrixNotSquareException( msg );
            }
        }

        /// <summary>
        /// Skips every length check and ignores check, so callers must pass a vector of at least
        /// order * (order + 1) / 2 entries. The vector is stored by reference. The copies, the
        /// submatrix and all the operators build their results through here.
        /// </summary>
        internal FloatLowerTriMatrix(FloatVector data, int order, bool check) {
            dataVector_ = data;
            order_ = order;
        }

        /// <summary>
        /// Initializes a <c>FloatLowerTriMatrix</c> from a <see cref="FloatMatrix"/>.
        /// </summary>
        /// 
        /// <remarks>
        /// The number of rows and columns of matrix A must be equal. If A is not square, an exception is thrown.
        /// </remarks>
        /// <param name="A">The matrix to create from.</param>
        /// 
        /// <exception cref="MatrixNotSquareException">
        /// If <paramref name="A"/> is not square.
        /// </exception>
        public FloatLowerTriMatrix(FloatMatrix A) {
            if (A.Rows != A.Cols) {
                string msg = "Non-square matrix cannot be made into a square triangular matrix.";
                throw new MatrixNotSquareException(msg);
            }

            // Since rows equal columns here, n(n-1)/2 + n equals n(n+1)/2, the packed length. A 3
            // by 3 matrix gives 3 + 3 = 6.
            dataVector_ = new FloatVector( A.Rows * (A.Rows-1) / 2 + A.Cols );
            order_ = A.Rows;

            // Filling row by row, up to the diagonal in each row, visits entries in the order
            // DataIndex assigns them, so index runs 0, 1, 2 with no gaps. Entries of A above the
            // diagonal are ignored.
            int index = 0;
            for (int i = 0; i < A.Rows; i++) {
                for (int j = 0; j <= i; j++) {
                    dataVector_[index++] = A[i, j];
                }
            }
        }

        /// <summary>
        /// Initializes an <c>order</c> by <c>order</c> <c>FloatLowerTriMatrix</c> from the <c>order</c> by <c>order</c> 
        /// leading submatrix of a <see cref="FloatMatrix"/>.
        /// </summary>
        /// 
        /// <param name="A">The matrix to create from.</param>
        /// <param name="order">The size of the new lower triangular matrix.</param>
        /// 
        /// <exception cref="System.IndexOutOfRangeException">
        /// If <c>order</c> is greater than the number of rows or columns of <paramref name="A"/>.
        /// </exception>
        public FloatLowerTriMatrix( FloatMatrix A, int order ) {
            // A negative order argument keeps the smaller of A's row and column counts, so a 3 by
            // 5 matrix gives order 3. An order above that count throws before anything is
            // allocated.
            order_ = (A.Rows < A.Cols) ? A.Rows : A.Cols;

            if (order > order_) {
                string msg = String.Format("{0} x {0} leading submatrix is out of bounds.",
                                           order);
                throw new System.IndexOutOfRangeException(msg);
            }
            if (order >= 0) {
                order_ = order;
            }

            // Same packed length, n(n+1)/2, for the order chosen above.
            dataVector_ = new FloatVector(order_ * (order_-1) / 2 + order_ );

            int index = 0;
            for (int i = 0; i < order_; i++) {
                for (int j = 0; j <= i; j++) {
                    dataVector_[index++] = A[i, j];
                }
            }
        }

        /// <summary>
        /// Initializes a <c>FloatLowerTriMatrix</c> from a <see cref="FloatSymmetricMatrix"/>.
        /// </summary>
        /// <remarks>
        /// Since a <c>FloatSymmetricMatrix</c> is stored as a lower triangular matrix internally,
        /// the new <c>FloatLowerTriMatrix</c> instance will have the same data as the <c>A</c>, but its
        /// elements will be elements of <c>A</c> rearranged to satisfy the requirements of a lower
        /// triangular matrix.
        /// </remarks>
        /// <param name="A">The symmetric matrix to create from.</param>
        public FloatLowerTriMatrix(FloatSymmetricMatrix A) : this(A.DataVector, A.Order) {}
        
        /// <summary>
        /// Initializes a <c>FloatLowerTriMatrix</c> matrix with the state stored in the 
        /// <see cref="SerializationInfo">SerializationInfo</see> store.
        /// </summary>
        /// <param name="si">The serialization data.</param>
        /// <param name="ctx">The source and destination of the serialized stream.</param>
        public FloatLowerTriMatrix( SerializationInfo si, StreamingContext ctx ) {
            order_ = (int)si.GetValue( OrderName, typeof(int) );
            dataVector_ = (FloatVector)si.GetValue( DataVectorName, typeof(FloatVector) );
            // Saved data must match the packed length exactly, which is stricter than the public
            // (data, order) constructor's at-least check.
            if (dataVector_.Length != DataIndex(order_-1, order_-1) + 1 ) {
                string msg = String.Format( "Vector of length {0} cannot be made into " +
                                            "a square {1}x{1} triangular matrix.",
                                            dataVector_.Length, order_);
                throw new MatrixNotSquareException(msg);
            }
        }
        
        //
        // Properties
        //

        /// <summary>
        /// Returns the number of rows for this lower triangular matrix.
        /// </summary>
        public int Rows { get { return order_; } }

        /// <summary>
        /// Returns the number of columns for this lower triangular matrix.
        /// </summary>
        public int Cols { get { return order_; } }

        /// <summary>
        /// The size of this lower triangular matrix.
        /// </summary>
        public int Order { get { return order_; } }

        
        /// <summary>
        /// This lower triangular matrix's data as a FloatVector.
        /// </summary>
        /// For the direct access of data required when using external matrix libraries, etc.
        /// <remarks>
        /// It is the user's responsibility to ensure that the <c>DataVector</c> is of the correct
        /// size and layout. Note that these requirements are not checked by the
        /// <c>FloatLowerTriMatrix</c> class constructors. If you pass in a <c>DataVector</c> that
        /// does not meet the requirements, the behavior of <c>FloatLowerTriMatrix</c>   is undefined.
        /// </remarks>
        public FloatVector DataVector { get { return dataVector_; } }

        /// <summary>
        /// The matrix element at the given indices.
        /// </summary>
        /// <param name="row">The row of the element, 0-based.</param>
        /// <param name="col">The column of the element, 0-based.</param>
        /// <returns>The matrix elemet at the given indices.</returns>
        public float this[int row, int col] {
            get { 
                if (row >= order_ || col >= order_) {
                    string msg = String.Format( "({0},{1}) is out of bounds.", row, col);
                    throw new System.IndexOutOfRangeException( msg );
                }
                // Entries above the diagonal have no storage and always read as zero.
                if (col > row) {
                    return 0.0f;
                }
                else {
                    return dataVector_[DataIndex(row, col)];
                }
            }
            set { 
                if (row >= order_ || col >= order_) {
                    string msg = String.Format( "({0},{1}) is out of bounds.", row, col);
                    throw new System.IndexOutOfRangeException( msg );
                }
                // Writing zero above the diagonal is accepted and changes nothing, so code that
                // fills a whole square matrix element by element still works. Only a nonzero value
                // there throws; negative zero compares equal to zero and is accepted.
                if (col > row) {
                    if (value != 0.0) {
                        string msg = String.Format( "({0},{1}) is outside the lower triangular " +
                                                    "region of the matrix.",
                                                    row,col);
                        throw new NonModifiableElementException( msg );        
                    }
                }
                else {
                    dataVector_[DataIndex(row,col)]= value;
                }
            }
        }
        //
        // Methods
        //
		
        /// <summary>
        /// Creates an independent copy of this <c>FloatLowerTriMatrix</c>.
        /// </summary>
        /// <returns>
        /// An independent copy of this <c>FloatLowerTriMatrix</c> treated as an 
        /// <see cref="Object"/>.
        /// </returns>
        public object Clone() {
            // The data vector is cloned, so the copy shares no storage with this matrix. The
            // length check is skipped because the source already holds a valid vector.
            return new FloatLowerTriMatrix( (FloatVector)dataVector_.Clone(), 
					              order_, 
					              false );
        }

        /// <summary>
        /// Deepen this shallow copy of this <c>FloatLowerTriMatrix</c>.
        /// </summary>
        /// 
        /// <remarks>
        /// Replaces the reference to this <c>FloatLowerTriMatrix</c>'s internal data vector
        /// with a reference to a copy of the data.
        /// </remarks>
        /// 
        public void DeepenThisCopy() {
            // This ends sharing made by ShallowCopy. This instance gets its own data, while other
            // instances keep the old vector.
            dataVector_ = (FloatVector)dataVector_.Clone();
        }
		  
        /// <summary>
        /// Creates a shallow copy of this <c>FloatLowerTriMatrix</c>.
        /// </summary>
        /// <returns>
        /// A reference to a new <c>FloatLowerTriMatrix</c> object that references the same
        /// underlying data as this <c>FloatLowerTriMatrix</c>.
        /// </returns>
        public FloatLowerTriMatrix ShallowCopy() { 
            // Both matrices hold the same data vector, so a write through either is seen by both.
            return new FloatLowerTriMatrix( dataVector_, 
                                            order_, 
                                            false );
        }

        /// <summary>
        /// Returns a reference to the k by k leading submatrix of this lower 
        /// triangular matrix.
        /// </summary>
        /// <param name="k">The size of the leading submatrix.</param>
        /// <returns>The k by k leading submatrix of this lower triangular matrix.</returns>
        public FloatLowerTriMatrix LeadingSubmatrix(int k) {
            if (k > order_) {
                string msg = String.Format( "Cannot make a {0}x{0} submatrix from a " +
                                            "{1}x{1} matrix", k, order_ );
                throw new System.IndexOutOfRangeException( msg );
            }
            
            // Rows are packed in order, so the k by k leading block is exactly the prefix of the
            // packed vector up to that block's last diagonal entry, at index DataIndex(k-1, k-1).
            // Example: k = 3 ends at index 5, covering 3 * 4 / 2 = 6 entries.
            FloatVector v = dataVector_[new Range(0, DataIndex(k-1, k-1))];
           
            return new FloatLowerTriMatrix( v, k, false );
        }
        
        /// <summary>
        /// Resizes this lower triangular matrix to order by order.
        /// </summary>
        /// <param name="order">The size of the new lower triangular matrix.</param>
        public void Resize(int order) {
            // The new length follows from the new order. Because rows are packed in order, the
            // first rows keep the same indices at any order. Whatever entries the vector keeps at
            // its front therefore stay at the same (row, col) positions.
            order_ = order;
		    dataVector_.Resize( DataIndex(order_-1, order_-1)+1 );
        }
		  
        /// <summary>
        /// Formats a <c>FloatLowerTriMatrix</c> as a one-dimensional string.
        /// </summary>
        /// <returns>A suitable string.</returns>
        public override string ToString() {
            return FormatMatrix(false, null);
        }
        
        /// <summary>
        /// Provides custom formatting of a <c>FloatLowerTriMatrix</c> as a one-dimensional
        /// string.
        /// </summary>
        /// 
        /// <param name="formatString">Formatting string applied to each matrix element.</param>
        /// 
        /// <returns>A suitable string.</returns>
        public string ToString(string formatString) {
            return FormatMatrix(true, formatString);
        }

        /// <summary>
        /// Returns true if the given object is a lower triangular matrix with equal elements to 
        /// those of this lower triangular matrix.
        /// </summary>
        /// <param name="o">The object to test.</param>
        /// <returns>
        /// True if o is an object with equivalent lower triangular matrix elements to those of 
        /// this lower triangular matrix.
        /// </returns>
        ///
        public override bool Equals(Object o) {
            // The exact runtime type is compared, so an instance of a derived type never equals a
            // base instance, in either direction.
            if (o == null || o.GetType() != GetType())
                 return false;

            FloatLowerTriMatrix m = (FloatLowerTriMatrix)o;

            // Different orders mean unequal matrices, so the data is not compared.
            if (m.order_ != order_)
                 return false;

            return dataVector_.Equals(m.DataVector);
        }
        
       /// <summary>
       /// Returns the hash code for this lower triangular matrix.
       /// </summary>
       /// <returns>The hash code.</returns>
       public override int GetHashCode() {
            // Combines the same two parts that Equals compares: the data vector and the order.
            int hashCode = dataVector_.GetHashCode(); 

            hashCode ^= order_;

            return hashCode;
        }
        
        /// <overloads>
        /// <summary>Serializes this instance of <see cref="FloatLowerTriMatrix"/></summary>
        /// </overloads>
        /// <summary>
        /// Serializes this <c>FloatLowerTriMatrix</c> with the given 
        /// <see cref="SerializationInfo">SerializationInfo</see> store.
        /// </summary>
        /// <param name="si">The serialization data.</param>
        /// <param name="ctx">The source and destination of the serialized stream.</param>
        public void GetObjectData(SerializationInfo si, StreamingContext ctx ){
            si.AddValue( OrderName, order_, order_.GetType() );
            si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() ); 
        }
        
        //
        // Private interface
        //
        private string FormatMatrix(bool useFormatString, string formatString) {
        
            float zero = 0.0f;
            StringBuilder sb = new StringBuilder();
            // Output looks like "2x2 [ a 0  b c ]". Every element is followed by a space, and one
            // extra space ends each row except the last.
            string header = String.Format("{0}x{1} [ ", order_, order_);
            sb.Append(header);
            for (int i = 0; i < order_; i++) {
                for (int j = 0; j < order_; j++) {
                    // Above the diagonal the constant zero is printed, formatted the same
                    // way as stored entries.
                    if (j > i) {
                        if (useFormatString)
                            sb.Append(zero.ToString(formatString));
                        else
                            sb.Append(zero);
                    }
                    else {
                        if (useFormatString)
                            sb.Append(dataVector_[DataIndex(i,j)].ToString(formatString));
                        else
                            sb.Append(dataVector_[DataIndex(i,j)]);
                    }
                    sb.Append(' ');
                    if (j == order_ - 1 && i < order_ - 1)
                        sb.Append(' ');
                }
            }
            sb.Append(']');
            return( sb.ToString() );
        }

        /// <summary>
        /// Returns a new <see cref="FloatUpperTriMatrix"/> that is the transpose of this matrix.
        /// </summary>
        /// 
        /// <returns>A new <c>FloatUpperTriMatrix</c>.</returns>
        public FloatUpperTriMatrix Transpose()
        {
            // The packed vector is handed over as is, and no element is moved. Listing the lower
            // triangle row by row gives the same sequence as listing its transpose's upper
            // triangle column by column.
            return new FloatUpperTriMatrix(dataVector_, order_, false);
        }

        // Data indexing
        private int DataIndex(int r, int c) { return r * (r + 1) / 2 + c; } 

        private int CalculateSize(int l) {
            int len = 2 * l; // length of lower triangle (plus diagonal)
            // For any n of at least 1, a triangular length l = n(n+1)/2 gives 2l = n(n+1), which
            // lies strictly between n squared and (n+1) squared, so the floor of its square root
            // is n. Example: l = 10 gives 2l = 20, whose root is about 4.47; the floor is 4, and 4
            // * 5 = 20, so the order is 4. For l = 7, 2l = 14 floors to 3, and 3 * 4 = 12 does not
            // match, so the result is -1. An empty vector yields order 0.
            int order = (int)Math.Floor( Math.Sqrt( (double) len ) );
            // to be square the length of the lower triangle (with diagonal) 
            // must be equal to the triangualar number corresponding to order.
            if ( order * (order+1) == len ) {  
                return order;
            }
            else {
                return -1;
            }
        }

        //
        // Operators
        // Unless otherwise noted, operators create new matrices.
        //

        //
        // Negation
        //
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Negate(FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Negate(FloatLowerTriMatrix A) { return -A; }

        // 
        // Matrix-matrix operators
        //

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Add(FloatLowerTriMatrix,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Add(FloatLowerTriMatrix A, FloatLowerTriMatrix B) { return A + B; }
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Add(FloatLowerTriMatrix,float)"]/*' />
        public static FloatLowerTriMatrix Add(FloatLowerTriMatrix A, float s) { return A + s; }
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Add(float,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Add(float s, FloatLowerTriMatrix A) { return A + s; }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Subtract(FloatLowerTriMatrix,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Subtract(FloatLowerTriMatrix A, FloatLowerTriMatrix B) { return A - B; }
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Subtract(FloatLowerTriMatrix,float)"]/*' />
        public static FloatLowerTriMatrix Subtract(FloatLowerTriMatrix A, float s) { return A - s; }
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Subtract(float,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Subtract(float s, FloatLowerTriMatrix A) { return s - A; }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Multiply(FloatLowerTriMatrix,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Multiply(FloatLowerTriMatrix A, FloatLowerTriMatrix B) { return A * B; }
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Multiply(FloatLowerTriMatrix,float)"]/*' />
        public static FloatLowerTriMatrix Multiply(FloatLowerTriMatrix A, float s) { return s * A; }
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Multiply(float,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Multiply(float s, FloatLowerTriMatrix A) { return s * A; }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Divide(FloatLowerTriMatrix,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Divide(FloatLowerTriMatrix A, FloatLowerTriMatrix B) { return A / B; }
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Divide(FloatLowerTriMatrix,float)"]/*' />
        public static FloatLowerTriMatrix Divide(FloatLowerTriMatrix A, float s) { return A / s; }
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Divide(float,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix Divide(float s, FloatLowerTriMatrix A) { return s / A; }

        //
        // Equality
        //
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="op_Equality"]/*' />
        public static bool operator ==( FloatLowerTriMatrix A, FloatLowerTriMatrix B) {
            // Casting to object keeps this test from calling the operator itself again. Two nulls
            // are equal, and a non-null A against a null B falls to Equals, which returns false.
            if ((object)A == null) return ((object)B == null);  
            return A.Equals(B);
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="op_Inequality"]/*' />
        public static bool operator !=( FloatLowerTriMatrix A, FloatLowerTriMatrix B ) { return !(A == B); }
    

        //
        // Unary operators
        //
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="UnaryPlus"]/*' />
        public static FloatLowerTriMatrix operator +(FloatLowerTriMatrix A) { return A; }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="UnaryMinus"]/*' />
        public static FloatLowerTriMatrix operator -(FloatLowerTriMatrix A) { 
            // Negates the packed entries only. The implicit zeros stay zero, which negation would
            // leave unchanged anyway.
            return new FloatLowerTriMatrix( -A.dataVector_, A.order_, false ); 
        }


        //
        // Matrix-matrix operators
        //
        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Addition(FloatLowerTriMatrix,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix operator +( FloatLowerTriMatrix A, FloatLowerTriMatrix B ) {
            // Equal orders imply equal packed lengths, so the two vectors line up entry by entry.
            if (A.order_ != B.order_)
                throw new MismatchedSizeException( "Adding lower triangular matrices",
                                                   A.order_, B.order_ );
             
            return new FloatLowerTriMatrix(A.dataVector_ + B.dataVector_, A.order_, false );
        }


        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Addition(FloatLowerTriMatrix,float)"]/*' />
        public static FloatLowerTriMatrix operator +( FloatLowerTriMatrix A, float s ) {
            // The scalar is added only to stored entries. The part above the diagonal stays zero,
            // so the result remains lower triangular rather than having s added in every square
            // position.
            return new FloatLowerTriMatrix( A.dataVector_ + s, A.order_, false );
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Addition(float,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix operator +( float s, FloatLowerTriMatrix A) {
            return A + s;
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Subtraction(FloatLowerTriMatrix,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix operator -( FloatLowerTriMatrix A, FloatLowerTriMatrix B ) {
            if (A.order_ != B.order_)
                throw new MismatchedSizeException( "Subtracting lower triangular matrices",
                                                   A.order_, B.order_ );

            return new FloatLowerTriMatrix(A.dataVector_ - B.dataVector_, A.order_, false );
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Subtraction(FloatLowerTriMatrix,float)"]/*' />
        public static FloatLowerTriMatrix operator -(FloatLowerTriMatrix A, float s) {
            return new FloatLowerTriMatrix( A.dataVector_ - s, A.order_, false );
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Subtraction(float,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix operator -( float s, FloatLowerTriMatrix A ) {
            // Likewise, s minus A touches only stored entries, so the upper part stays zero
            // instead of becoming s.
            return new FloatLowerTriMatrix( s - A.dataVector_, A.order_, false );
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Multiplication(FloatLowerTriMatrix,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix operator *( FloatLowerTriMatrix A, FloatLowerTriMatrix B ) {
            if (A.order_ != B.order_)
                throw new MismatchedSizeException( "Multiplying lower triangular matrices",
                                                   A.order_, B.order_ );

            // Element-wise on the packed entries, not a matrix product: each result entry is
            // A(i,j) times B(i,j).
            return new FloatLowerTriMatrix(A.dataVector_ * B.dataVector_, A.order_, false );
        }



        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Multiplication(FloatLowerTriMatrix,float)"]/*' />
        public static FloatLowerTriMatrix operator *( FloatLowerTriMatrix A, float s ) {
            return new FloatLowerTriMatrix( A.dataVector_ * s, A.order_, false );
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Multiplication(float,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix operator *(float s, FloatLowerTriMatrix A) {
            return A * s;
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Division(FloatLowerTriMatrix,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix operator /( FloatLowerTriMatrix A, FloatLowerTriMatrix B ) {
            if (A.order_ != B.order_)
                throw new MismatchedSizeException( "Dividing lower triangular matrices",
                                                   A.order_, B.order_ );

            // Element-wise quotient of the stored entries, like the other matrix-matrix operators.
            return new FloatLowerTriMatrix(A.dataVector_ / B.dataVector_, A.order_, false );
        }



        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Division(FloatLowerTriMatrix,float)"]/*' />
        public static FloatLowerTriMatrix operator /(FloatLowerTriMatrix A, float s) {
            return new FloatLowerTriMatrix( A.dataVector_ / s, A.order_, false );
        }

        /// <include file='CodeDoc/FloatLowerTriMatrix.xml' path='doc/static[@name="Division(float,FloatLowerTriMatrix)"]/*' />
        public static FloatLowerTriMatrix operator /( float s, FloatLowerTriMatrix A ) {
            // Only stored entries are divided into s. The implicit zeros above the diagonal stay
            // zero rather than producing s / 0.
            return new FloatLowerTriMatrix( s / A.dataVector_, A.order_, false );
        }

    }
}
