using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

	#region class DoubleLowerTriMatrix

	/// <summary>
	/// Double precision lower triangular matrix.
	/// </summary>
	///
	/// <remarks>
	/// <para>
	/// These matrices are stored in conventional n x n matrix form where
	/// <c>A(i,j) == 0</c> if <c>j</c> is greater than <c>i</c>.
	/// </para>
	/// </remarks>
	///
	/// <seealso cref="BaseDoubleMatrix"/>
	/// <seealso cref="DoubleTriDiagMatrix"/>
	/// <seealso cref="DoubleSymmetricMatrix"/>
	/// <seealso cref="DoubleHermitianMatrix"/>

	[Serializable]
	public class DoubleLowerTriMatrix :
		ICloneable,
		ISerializable
	{
		private const string DataVectorName = "DataVector";
		private const string OrderName = "Order";

		private int order_;
		private DoubleVector dataVector_;

		/// <summary>
		/// Constructs a double lower triangular matrix of the requested order.
		/// </summary>
		///
		/// <param name="order">
		/// Order of the new matrix.
		/// </param>

		public DoubleLowerTriMatrix( int order )
		{
			order_ = order;
			// DataIndex(n-1, n-1) + 1 equals n(n+1)/2, the packed length. For order 3 that is 6,
			// and for order 0 it is (-1*0)/2 - 1 + 1 = 0, an empty vector.
			dataVector_ =
				new DoubleVector( DataIndex( order_ - 1, order_ - 1 ) + 1 );
		}

		/// <summary>
		/// Constructs a double lower tri matrix from an vector of data.
		/// </summary>
		///
		/// <param name="data">
		/// A DoubleVector containing the data. The length of the vector must
		/// be a triangular number.
		/// </param>
		///
		/// <exception cref="MatrixNotSquareException">Thrown if the length of the
		/// vector is not a triangular number.</exception>

		public DoubleLowerTriMatrix( DoubleVector data )
		{
			// CalculateSize returns -1 when the length is not a triangular number.
			order_ = CalculateSize( data.Length );
			if ( order_ == -1 )
			{
				string msg =
					string.Format(
					"Vector of length {0} cannot be made into a " +
					"square triangular matrix.", data.Length, order_ );
				throw new MatrixNotSquareException( msg );
			}
			// The vector is stored as given, with no copy made here.
			dataVector_ = data;
		}

		/// <summary>
		/// Constructs a double lower tri matrix from an vector of data.
		/// </summary>
		///
		/// <param name="data">
		/// A DoubleVector containing the data. The length of the vector must
		/// be at least <c>order * (order + 1) / 2 </c>
		/// </param>
		/// <param name="order">
		/// Order of the new matrix.
		/// </param>
		///
		/// <exception cref="MatrixNotSquareException">Thrown if the vector is
		/// too short for the requested order.</exception>

		public DoubleLowerTriMatrix( DoubleVector data, int order )
		{
			order_ = order;
			dataVector_ = data;

			// Longer vectors are accepted. Only the first order*(order+1)/2 elements are addressed
			// by the indexer, but the whole vector is kept.
			if ( dataVector_.Length < DataIndex( order_ - 1, order_ - 1 ) + 1 )
			{
				string msg =
					string.Format(
					"Vector of length {0} cannot be made into a " +
					"square {1}x{1} triangular matrix.",
					dataVector_.Length, order_ );
				throw new MatrixNotSquareException( msg );
			}
		}

		//! Special internal constructor for when we don't want to check the
		//! data vector's length.
		internal DoubleLowerTriMatrix( DoubleVector data, int order, bool check )
		{
			dataVector_ = data;
			order_ = order;
		}

		/// <summary>
		/// Constructs a double lower tri matrix from a general double
		/// matrix.
		/// </summary>
		///
		/// <param name="A">
		/// DoubleMatrix that is to be represented as a DoubleLowerTriMatrix.
		/// </param>
		///
		/// <exception cref="MatrixNotSquareException">Thrown if <paramref name="A"/>
		/// is not a square matrix.</exception>

		public DoubleLowerTriMatrix( DoubleMatrix A )
		{
			string msg;

			if ( A.Rows != A.Cols )
			{
				msg =
					"Non-square matrix cannot be made into a " +
					"square triangular matrix.";
				throw new MatrixNotSquareException( msg );
			}

			// Rows equals Cols here, so this is n(n-1)/2 + n = n(n+1)/2. For n = 3 it gives 3 + 3
			// = 6.
			dataVector_ = new DoubleVector( A.Rows * ( A.Rows - 1 ) / 2 + A.Cols );
			order_ = A.Rows;

			int k = 0;
			// The i-then-j order with j <= i writes the elements in the same row-major sequence
			// that DataIndex reads back. k ends at n(n+1)/2.
			for ( int i = 0; i < A.Rows; i++ )
				for ( int j = 0; j <= i; j++ )
					dataVector_[k++] = A[i, j];
		}

		/// <summary>
		/// Constructs a double lower tri matrix from the leading submatrix
		/// of a general double matrix.
		/// </summary>
		///
		/// <param name="A">
		/// DoubleMatrix used to create the DoubleLowerTriMatrix.
		/// </param>
		///
		/// <param name="order">
		/// Order of the leading submatrix.
		/// </param>
		///
		/// <exception cref="IndexOutOfRangeException">Thrown if <paramref name="order"/>
		/// is larger than the lowest dimension of <paramref name="A"/>.</exception>

		public DoubleLowerTriMatrix( DoubleMatrix A, int order )
		{
			// order_ briefly holds the smaller dimension of A, only for the bounds check, before
			// being replaced by the requested order.
			order_ = A.Rows < A.Cols ? A.Rows : A.Cols;

			string msg;
			if ( order > order_ )
			{
				msg = string.Format( "{0} x {0} leading submatrix is out of bounds.",
					order );
				throw new IndexOutOfRangeException( msg );
			}
			order_ = order;

			// The packed length for the requested order: order(order-1)/2 + order =
			// order(order+1)/2.
			dataVector_ = new DoubleVector( order_ * ( order_ - 1 ) / 2 + order_ );

			int k = 0;
			for ( int i = 0; i < order_; i++ )
				for ( int j = 0; j <= i; j++ )
					dataVector_[k++] = A[i, j];
		}

		/// <summary>
		/// Constructs a double lower triangular matrix from a double symmetric matrix.
		/// </summary>
		///
		/// <param name="A">
		/// DoubleSymmetricMatrix that is to be represented
		/// as a DoubleLowerTriMatrix.
		/// </param>

		public DoubleLowerTriMatrix( DoubleSymmetricMatrix A )
			: this( A.DataVector, A.Order )
		{
		}

		/// <summary>
		/// Constructs a double lower tri matrix from serialization info.
		/// </summary>

		public DoubleLowerTriMatrix( SerializationInfo si, StreamingContext ctx )
		{
			// The key names must match those written in GetObjectData.
			order_ = (int) si.GetValue( OrderName, typeof( int ) );
			dataVector_ =
				(DoubleVector) si.GetValue( DataVectorName, typeof( DoubleVector ) );

			// Deserialization demands an exact packed length, unlike the public (data, order)
			// constructor, which also accepts longer vectors.
			if ( dataVector_.Length != DataIndex( order_ - 1, order_ - 1 ) + 1 )
			{
				string msg =
					string.Format(
					"Vector of length {0} cannot be made into a " +
					"square {1}x{1} triangular matrix.",
					dataVector_.Length, order_ );
				throw new MatrixNotSquareException( msg );
			}
		}

		/// <summary>
		/// Returns the number of rows.
		/// </summary>
		///
		/// <value>
		/// Will always be the same value as <see cref="Cols"/>.
		/// </value>

		public int Rows { get { return order_; } }

		/// <summary>
		/// Returns the number of columns.
		/// </summary>
		///
		/// <value>
		/// Will always be the same value as <see cref="Rows"/>.
		/// </value>

		public int Cols { get { return order_; } }

		/// <summary>
		/// Gets the order of the matrix.
		/// </summary>
		///
		/// <value>
		/// The order of the tri matrix.
		/// </value>

		public int Order { get { return order_; } }

		/// <summary>
		/// Gets the double vector containing the matrix data.
		/// </summary>
		///
		/// <value>
		/// The data vector of the tri matrix.
		/// </value>
		///
		/// <remarks>
		/// <para>
		/// The data is stored in row major order.
		/// </para>
		/// </remarks>

		public DoubleVector DataVector { get { return dataVector_; } }

		/// <summary>
		/// Gets or sets the specified element of the matrix.
		/// </summary>
		///
		/// <value>
		/// The value of the matrix element specified by <c>(row,col)</c>.
		/// </value>
		///
		/// <exception cref="IndexOutOfRangeException">Thrown for invalid index.</exception>
		///
		/// <exception cref="NonModifiableElementException">Thrown if you attempt to 
		/// set value of an element in the upper region of the matrix to something 
		/// other than 0.</exception>

		public double this[int row, int col]
		{
			get
			{
				string msg;

				if ( row >= order_ || col >= order_ )
				{
					msg = string.Format( "({0},{1}) is out of bounds.",
						row, col );
					throw new IndexOutOfRangeException( msg );
				}

				// Upper-region elements are not stored and always read as 0.0.
				if ( col > row ) return 0.0;
				else return dataVector_[DataIndex( row, col )];
			}
			set
			{
				string msg;

				if ( row >= order_ || col >= order_ )
				{
					msg = string.Format( "({0},{1}) is out of bounds.",
						row, col );
					throw new IndexOutOfRangeException( msg );
				}

				// Writing 0 to the upper region is accepted and discarded, so code that copies a
				// full square matrix element by element can still target this type. Any other
				// value throws.
				if ( col > row )
				{
					if ( value != 0.0 )
					{
						msg = string.Format( "({0},{1}) is outside the lower " +
							"triangular region of the matrix.",
							row, col );
						throw new NonModifiableElementException( msg );
					}
				}
				else
					dataVector_[DataIndex( row, col )] = value;
			}
		}

		/// <summary>
		/// Makes a deep copy of a matrix.
		/// </summary>
		///
		/// <returns>
		/// A duplicate copy of the original matrix.
		/// </returns>

		public object Clone()
		{
			// The data vector is cloned, so the copy and the original no longer share element
			// storage. The length check is skipped because the source already satisfies it.
			return new DoubleLowerTriMatrix( (DoubleVector) dataVector_.Clone(),
				order_, false );
		}

		/// <summary>
		/// Replaces the data of this matrix with a deep copy of it.
		/// </summary>

		public void DeepenThisCopy()
		{
			// This is used after ShallowCopy to stop sharing. Later writes then no longer reach
			// the other matrix.
			dataVector_ = (DoubleVector) dataVector_.Clone();
		}

		/// <summary>
		/// Makes a shallow copy of this matrix that shares its data.
		/// </summary>
		///
		/// <returns>
		/// A copy of the original matrix sharing its data vector.
		/// </returns>

		public DoubleLowerTriMatrix ShallowCopy()
		{
			// Both matrices use the same data vector, so element writes through either one are
			// seen by the other.
			return new DoubleLowerTriMatrix( dataVector_, order_, false );
		}

		/// <summary>
		/// Gets a leading submatrix of a tri matrix.
		/// </summary>
		///
		/// <param name="k">
		/// The order of the leading submatrix.
		/// </param>
		///
		/// <returns>
		/// A DoubleLowerTriMatrix containing the leading submatrix.
		/// </returns>

		public DoubleLowerTriMatrix LeadingSubmatrix( int k )
		{
			if ( k > order_ )
			{
				string msg = string.Format( "Cannot make a {0}x{0} submatrix " +
					"from a {1}x{1} matrix", k, order_ );
				throw new IndexOutOfRangeException( msg );
			}

			// With row-major packing, the leading k x k block is the contiguous prefix of rows
			// 0..k-1, ending at DataIndex(k-1, k-1). For k = 2 that is indices 0 through 2, three
			// elements.
			DoubleVector aV =
				dataVector_[new Range( 0, DataIndex( k - 1, k - 1 ) )];

			return new DoubleLowerTriMatrix( aV, k, false );
		}

		/// <summary>
		/// Resizes the matrix.
		/// </summary>
		///
		/// <param name="order">
		/// The new order of the matrix.
		/// </param>
		///
		/// <remarks>
		/// <b>Resize</b> resizes a DoubleLowerTriMatrix. If the new order is smaller,
		/// the data is truncated. If the new order is larger, the new elements are
		/// set to zero.
		/// </remarks>

		public void Resize( int order )
		{
			order_ = order;
			// Because of the row-major packing, rows 0..n-1 keep their indices under any order
			// change, and only the tail grows or shrinks. For example, going from 3 to 4 grows the
			// vector from 6 to 10, and the new row 3 occupies indices 6..9.
			dataVector_.Resize( DataIndex( order_ - 1, order_ - 1 ) + 1 );
		}

		/// <summary>
		/// Returns the matrix formatted as a string.
		/// </summary>
		///
		/// <returns>
		/// A string containing the matrix entries.
		/// </returns>

		public override string ToString()
		{
			return FormatMatrix( false, null );
		}

		/// <summary>
		/// Returns the matrix formatted as a string using a format specifier.
		/// </summary>
		///
		/// <param name="formatString">
		/// A numeric format string.
		/// </param>
		///
		/// <returns>
		/// A string containing the matrix entries.
		/// </returns>

		public string ToString( string formatString )
		{
			return FormatMatrix( true, formatString );
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		///
		/// <param name="o">
		/// The object to compare with the current object.
		/// </param>
		///
		/// <returns>
		/// True if the specified object is equal to the current object; otherwise, false.
		/// </returns>
		///
		/// <remarks>
		/// Two DoubleLowerTriMatrices are equal if they are the same shape and
		/// all there corresponding elements are equal.
		/// </remarks>

		public override bool Equals( object o )
		{
			// An exact type match is required, so an instance of a derived type is never equal to
			// a DoubleLowerTriMatrix.
			if ( o == null || o.GetType() != GetType() ) return false;
			else
			{
				DoubleLowerTriMatrix rhs = (DoubleLowerTriMatrix) o;

				// The order is compared first. Equal data vectors then imply equal stored
				// elements.
				if ( rhs.order_ != order_ ) return false;
				else return dataVector_.Equals( rhs.DataVector );
			}
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		///
		/// <returns>
		/// A hash code for the current object.
		/// </returns>

		public override int GetHashCode()
		{
			// Matrices that are equal have equal order and equal data vectors, which keeps this
			// hash consistent with Equals.
			int code = dataVector_.GetHashCode();
			code ^= order_;  // xor with shape
			return code;
		}

		/// <summary>
		/// Serializes this objet.
		/// </summary>
		///
		/// <param name="si">Serialization info.</param>
		/// <param name="ctx">Streaming context.</param>

		public void GetObjectData( SerializationInfo si, StreamingContext ctx )
		{
			// The key names must match those read by the serialization constructor.
			si.AddValue( OrderName, order_, order_.GetType() );
			si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
		}

		/// <summary>
		/// Transpose a lower triangular matrix.
		/// </summary>
		/// 
		/// <returns>
		/// A new upper triangular matrix that is the transpose 
		/// of the original matrix.
		/// </returns>

		public DoubleUpperTriMatrix Transpose()
		{
			// The data vector is passed without a copy, so the transpose shares storage with this
			// matrix.
			return new DoubleUpperTriMatrix( dataVector_, order_, false );
		}

		/// <summary>
		/// Format the matrix as a string.
		/// </summary>
		///
		/// <param name="useFormatString">
		/// If true, use the double format string.
		/// </param>
		///
		/// <param name="formatString">
		/// Double format string.
		/// </param>

		private string FormatMatrix( bool useFormatString, string formatString )
		{
			double z = 0.0;
			StringBuilder s = new StringBuilder();
			string desc = string.Format( "{0}x{1} [ ", order_, order_ );
			s.Append( desc );

			for ( int i = 0; i < order_; i++ )
			{
				for ( int j = 0; j < order_; j++ )
				{
					if ( j > i )
						if ( useFormatString ) s.Append( z.ToString( formatString ) );
						else s.Append( z );
					else
						if ( useFormatString ) s.Append( dataVector_[DataIndex( i, j )].ToString(
							formatString ) );
						else s.Append( dataVector_[DataIndex( i, j )] );
					s.Append( ' ' );

					// An extra space after every row but the last separates rows by two spaces. A
					// 2x2 matrix prints as "2x2 [ a 0  b c ]".
					if ( j == order_ - 1 && i < order_ - 1 ) s.Append( ' ' );
				}
			}

			s.Append( ']' );
			return s.ToString();
		}

		//! return the index in the data vector of the element at row r, col c
		private int DataIndex( int r, int c )
		{
			// Elements are packed row by row, so row r starts after the r*(r+1)/2 elements of rows
			// 0..r-1. For example (2,1) maps to 3 + 1 = 4, and the last element of an order-3
			// matrix, (2,2), maps to 5, giving 6 stored values. Callers must ensure c <= r; this
			// method does not check.
			return r * ( r + 1 ) / 2 + c;
		}

		private int CalculateSize( int l )
		{
			// let n = rows in tri matrix
			// number of elements in tri matrix = l = n(n+1)/2

			double x = 2 * l;

			// If l = n(n+1)/2 then n*n <= 2l < (n+1)*(n+1), so the floor of sqrt(2l) is the only
			// candidate n. For example l = 6 gives x = 12 and n = 3, and 3*4 == 12 holds. l = 5
			// gives n = 3, and 12 != 10 yields -1. l = 0 gives order 0.
			int n = (int) Math.Floor( Math.Sqrt( x ) );

			if ( n * ( n + 1 ) == x ) return n;
			else return -1;
		}

		#region Operators

		/// <summary>
		/// Unary negation operator.
		/// </summary>
		///
		/// <param name="A">
		/// The matrix to be negated.
		/// </param>
		///
		/// <returns>
		/// <c>-A</c>
		/// </returns>

		public static DoubleLowerTriMatrix Negate( DoubleLowerTriMatrix A )
		{
			return - A;
		}

		/**************
		 * Matrix-matrix addition *
		 **************/

		/// <summary>
		/// Matrix-matrix addition.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be added.
		/// </param>
		///
		/// <param name="B">
		/// Tri matrix to be added.
		/// </param>
		///
		/// <returns>
		/// <c>A + B</c>
		/// </returns>

		public static DoubleLowerTriMatrix Add( DoubleLowerTriMatrix A,
			DoubleLowerTriMatrix B )
		{
			return A + B;
		}

		/**************
		 * Matrix-scalar addition *
		 *************/

		/// <summary>
		/// Matrix-scalar addition.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be added.
		/// </param>
		///
		/// <param name="s">
		/// Scalar to be added (element-by-element).
		/// </param>

		public static DoubleLowerTriMatrix Add( DoubleLowerTriMatrix A, double s )
		{
			return A + s;
		}

		/// <summary>
		/// Scalar-matrix addition.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be added.
		/// </param>
		///
		/// <param name="s">
		/// Scalar to be added (element-by-element).
		/// </param>

		public static DoubleLowerTriMatrix Add( double s, DoubleLowerTriMatrix A )
		{
			return A + s;
		}

		/******************
		 * Matrix-matrix subtraction *
		 ******************/

		/// <summary>
		/// Matrix-matrix subtraction.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be subtracted from.
		/// </param>
		///
		/// <param name="B">
		/// Tri matrix to subtract.
		/// </param>

		public static DoubleLowerTriMatrix Subtract( DoubleLowerTriMatrix A,
			DoubleLowerTriMatrix B )
		{
			return A - B;
		}

		/***********************
		 * Matrix-scalar subtraction *
		 ***********************/

		/// <summary>
		/// Matrix-scalar subtraction.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be subtracted from.
		/// </param>
		///
		/// <param name="s">
		/// Scalar to be subtracted (element by element).
		/// </param>

		public static DoubleLowerTriMatrix Subtract( DoubleLowerTriMatrix A, double s )
		{
			return A - s;
		}

		/// <summary>
		/// Scalar-matrix subtraction.
		/// </summary>
		///
		/// <param name="s">
		/// Scalar to be subtracted from.
		/// </param>
		///
		/// <param name="A">
		/// Tri matrix to subtract (element by element).
		/// </param>

		public static DoubleLowerTriMatrix Subtract( double s, DoubleLowerTriMatrix A )
		{
			return s - A;
		}

		/**************
		 * Matrix-matrix multiplication *
		 **************/

		/// <summary>
		/// Matrix-matrix multiplication.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be multiplied.
		/// </param>
		///
		/// <param name="B">
		/// Tri matrix to be multiplied.
		/// </param>
		///
		/// <returns>
		/// <c>A * B</c> element-by-element.
		/// </returns>

		public static DoubleLowerTriMatrix Multiply( DoubleLowerTriMatrix A,
			DoubleLowerTriMatrix B )
		{
			return A * B;
		}

		/**************
		 * Matrix-scalar multiplication *
		 **************/

		/// <summary>
		/// Matrix-scalar multiplication.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be multiplied.
		/// </param>
		///
		/// <param name="s">
		/// Scalar to multiply.
		/// </param>
		///
		/// <returns>
		/// <c>A * s</c> element-by-element.
		/// </returns>

		public static DoubleLowerTriMatrix Multiply( DoubleLowerTriMatrix A,
			double s )
		{
			return s * A;
		}

		/// <summary>
		/// Scalar-matrix multiplication.
		/// </summary>
		///
		/// <param name="s">
		/// Scalar to be multiplied.
		/// </param>
		///
		/// <param name="A">
		/// Tri matrix to multiply.
		/// </param>
		///
		/// <returns>
		/// <c>s * A</c> element-by-element.
		/// </returns>

		public static DoubleLowerTriMatrix Multiply( double s,
			DoubleLowerTriMatrix A )
		{
			return s * A;
		}

		/***************
		 * Matrix-matrix division *
		 ***************/

		/// <summary>
		/// Matrix-matrix element-by-element division.
		/// </summary>
		///
		/// <param name="A">
		/// Dividend matrix.
		/// </param>
		///
		/// <param name="B">
		/// Divisor matrix.
		/// </param>
		///
		/// <returns>
		/// <c>A / B</c> element-by-element.
		/// </returns>

		public static DoubleLowerTriMatrix Divide( DoubleLowerTriMatrix A,
			DoubleLowerTriMatrix B )
		{
			return A / B;
		}

		/************
		 * Matrix-scalar division *
		 ************/

		/// <summary>
		/// Matrix-scalar element-by-element division.
		/// </summary>
		///
		/// <param name="A">
		/// Dividend matrix.
		/// </param>
		///
		/// <param name="s">
		/// Divisor scalar.
		/// </param>
		///
		/// <returns>
		/// <c>A / s</c> element-by-element.
		/// </returns>

		public static DoubleLowerTriMatrix Divide( DoubleLowerTriMatrix A, double s )
		{
			return A / s;
		}

		/************
		 * Scalar-matrix division *
		 ***********/

		/// <summary>
		/// Scalar-matrix element-by-element division.
		/// </summary>
		///
		/// <param name="s">
		/// Dividend scalar.
		/// </param>
		///
		/// <param name="A">
		/// Divisor matix.
		/// </param>
		///
		/// <returns>
		/// <c>s / A</c> element-by-element.
		/// </returns>

		public static DoubleLowerTriMatrix Divide( double s, DoubleLowerTriMatrix A )
		{
			return s / A;
		}

		/// <summary>
		/// Converts a FloatLowerTriMatrix to DoubleLowerTriMatrix.
		/// </summary>
		///
		/// <param name="A">
		/// Float lower tri matrix to be converted to a DoubleLowerTriMatrix.
		/// </param>
		///
		/// <returns>
		/// A DoubleLowerTriMatrix.
		/// </returns>

		public static implicit operator DoubleLowerTriMatrix( FloatLowerTriMatrix A )
		{
			// A.Rows is taken as the order, and the converted vector's length is not checked.
			return new DoubleLowerTriMatrix( (DoubleVector) A.DataVector,
			   A.Rows, false );
		}

		//--------------------------------------------------------------
		// Group: Operators
		//--------------------------------------------------------------

		/// <summary>
		/// Static equality method.
		/// </summary>
		///
		/// <param name="A">
		/// First matrix to compare.
		/// </param>
		///
		/// <param name="B">
		/// Second matrix to compare.
		/// </param>
		///
		/// <returns>
		/// True if equal.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>==</c> operator to compare two
		/// <c>DoubleLowerTriMatrix</c>s.
		/// </para>
		/// </remarks>

		public static bool operator == ( DoubleLowerTriMatrix A,
			DoubleLowerTriMatrix B )
		{
			// Two null operands are equal. A null B with a non-null A falls to Equals, which
			// returns false.
			if ( (object) A == null ) return (object) B == null;
			else return A.Equals( B );
		}

		/// <summary>
		/// Static not-equal method.
		/// </summary>
		///
		/// <param name="A">
		/// First matrix to compare.
		/// </param>
		///
		/// <param name="B">
		/// Second matrix to compare.
		/// </param>
		///
		/// <returns>
		/// True if not equal.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>!=</c> operator to compare two
		/// <c>DoubleLowerTriMatrix</c>s.
		/// </para>
		/// </remarks>

		public static bool operator != ( DoubleLowerTriMatrix A,
			DoubleLowerTriMatrix B )
		{
			// This is defined through == so that the two operators always agree, including on null
			// operands.
			return ! ( A == B );
		}

		/// <summary>
		/// Unary plus operator.
		/// </summary>
		///
		/// <param name="A">
		/// DoubleLowerTriMatrix to be operate on.
		/// </param>
		///
		/// <returns>
		/// <c>A</c>
		/// </returns>

		public static DoubleLowerTriMatrix operator + ( DoubleLowerTriMatrix A )
		{
			return A;
		}

		/// <summary>
		/// Unary negation operator.
		/// </summary>
		///
		/// <param name="A">
		/// The matrix to be negated.
		/// </param>
		///
		/// <returns>
		/// <c>-A</c>
		/// </returns>

		public static DoubleLowerTriMatrix operator - ( DoubleLowerTriMatrix A )
		{
			// Negation works on the packed data, and the upper region stays an implicit zero.
			return new DoubleLowerTriMatrix( -( A.dataVector_ ), A.order_, false );
		}

		/**************
		 * Matrix-matrix addition *
		 **************/

		/// <summary>
		/// Matrix addition.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be added.
		/// </param>
		///
		/// <param name="B">
		/// Tri matrix to be added.
		/// </param>
		///
		/// <returns>
		/// <c>A + B</c>
		/// </returns>
		///
		/// <exception cref="MismatchedSizeException">Thrown if tri matrices are different sizes.</exception>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>+</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator + ( DoubleLowerTriMatrix A,
			DoubleLowerTriMatrix B )
		{
			// Only the orders are compared, and equal orders give packed vectors of matching
			// length.
			if ( A.order_ != B.order_ )
				throw new MismatchedSizeException( "Adding lower triangular matrices",
					A.order_, B.order_ );

			return new DoubleLowerTriMatrix( A.dataVector_ + B.dataVector_,
				A.order_, false );
		}

		/**************
		 * Matrix-scalar addition *
		 **************/

		/// <summary>
		/// Matrix-Scalar addition.
		/// </summary>
		///
		/// <param name="A">
		/// Matrix to be added.
		/// </param>
		///
		/// <param name="s">
		/// Scalar to be added (element-by-element).
		/// </param>
		///
		/// <returns>
		/// <c>A + s</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>+</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator +
			( DoubleLowerTriMatrix A, double s )
		{
			// Only the stored lower elements receive s. The upper region still reads as 0, so this
			// is not the same as adding s to every entry of a full square matrix. The same holds
			// for the other scalar operators.
			return new DoubleLowerTriMatrix( A.dataVector_ + s, A.order_,
				false );
		}

		/// <summary>
		/// Scalar-Matrix addition.
		/// </summary>
		///
		/// <param name="A">
		/// Matrix to be added.
		/// </param>
		///
		/// <param name="s">
		/// Scalar to be added (element-by-element).
		/// </param>
		///
		/// <returns>
		/// <c>s + A</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>+</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator +
			( double s, DoubleLowerTriMatrix A )
		{
			return A + s;
		}

		/******************
		 * Matrix-matrix subtraction *
		 ******************/

		/// <summary>
		/// Matrix-matrix subtraction.
		/// </summary>
		///
		/// <param name="A">
		/// Tri matrix to be subtracted from.
		/// </param>
		///
		/// <param name="B">
		/// Tri matrix to subtract.
		/// </param>
		///
		/// <returns>
		/// <c>A - B</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>-</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator -
			( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
		{
			// As with addition, equal orders guarantee packed vectors of the same length.
			if ( A.order_ != B.order_ )
				throw new MismatchedSizeException( "Subtracting lower " +
					"triangular matrices", A.order_, B.order_ );

			return new DoubleLowerTriMatrix( A.dataVector_ - B.dataVector_,
				A.order_, false );
		}

		/***********************
		 * Matrix-scalar subtraction *
		 ***********************/

		/// <summary>
		/// Matrix-scalar subtraction.
		/// </summary>
		///
		/// <param name="A">
		/// Matrix to be subtracted from.
		/// </param>
		///
		/// <param name="s">
		/// Scalar to be subtracted (element by element).
		/// </param>
		///
		/// <returns>
		/// <c>A - s</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>-</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator -
			( DoubleLowerTriMatrix A, double s )
		{
			return new DoubleLowerTriMatrix( A.dataVector_ - s, A.order_, false );
		}

		/***********************
		 * Scalar-matrix subtraction *
		 ***********************/

		/// <summary>
		/// Scalar-matrix subtraction.
		/// </summary>
		///
		/// <param name="s">
		/// Scalar to subtract from.
		/// </param>
		///
		/// <param name="A">
		/// DoubleLowerTriMatrix to be subtracted (element by element).
		/// </param>
		///
		/// <returns>
		/// <c>s - A</c> element-by-element
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>-</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator -
			( double s, DoubleLowerTriMatrix A )
		{
			// Each stored element becomes s minus that element, while the upper region still reads
			// as 0.
			return new DoubleLowerTriMatrix( s - A.dataVector_, A.order_, false );
		}

		/**************
		 * Matrix-matrix multiplication *
		 **************/

		/// <summary>
		/// Matrix-matrix element-by-element multiplication.
		/// </summary>
		///
		/// <param name="A">
		/// DoubleLowerTriMatrix to be multiplied.
		/// </param>
		///
		/// <param name="B">
		/// DoubleLowerTriMatrix to be multiplied.
		/// </param>
		///
		/// <returns>
		/// <c>A * B</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>*</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator *
			( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
		{
			if ( A.order_ != B.order_ )
				throw new MismatchedSizeException( "Multiplying lower " +
					"triangular matrices", A.order_, B.order_ );

			// This multiplication is element by element on the packed data, not a matrix product.
			// Both operands must have the same order so their packed vectors line up.
			return new DoubleLowerTriMatrix( A.dataVector_ * B.dataVector_,
				A.order_, false );
		}

		/**************
		 * Matrix-scalar multiplication *
		 **************/

		/// <summary>
		/// Matrix-scalar multiplication.
		/// </summary>
		///
		/// <param name="A">
		/// DoubleLowerTriMatrix to be multiplied.
		/// </param>
		///
		/// <param name="s">
		/// Scalar to multiply.
		/// </param>
		///
		/// <returns>
		/// <c>A * s</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>*</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator *
			( DoubleLowerTriMatrix A, double s )
		{
			// Unlike the other operators, this one goes through the length-checked constructor.
			return new DoubleLowerTriMatrix( A.dataVector_ * s, A.order_ );
		}

		/**************
		 * Matrix-scalar multiplication *
		 **************/

		/// <summary>
		/// Scalar-matrix multiplication.
		/// </summary>
		///
		/// <param name="s">
		/// Scalar to be multiplied.
		/// </param>
		///
		/// <param name="A">
		/// DoubleLowerTriMatrix to multiply.
		/// </param>
		///
		/// <returns>
		/// <c>s * A</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>*</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator * ( double s,
			DoubleLowerTriMatrix A )
		{
			return A * s;
		}

		/***************
		 * Matrix-matrix division *
		 ***************/

		/// <summary>
		/// Matrix-matrix element-by-element division.
		/// </summary>
		///
		/// <param name="A">
		/// Dividend matrix.
		/// </param>
		///
		/// <param name="B">
		/// Divisor matrix.
		/// </param>
		///
		/// <returns>
		/// <c>A / B</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>/</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator /
			( DoubleLowerTriMatrix A, DoubleLowerTriMatrix B )
		{
			// Division is element by element on the packed data. Only the stored lower elements
			// take part.
			if ( A.order_ != B.order_ )
				throw new MismatchedSizeException( "Dividing lower triangular " +
					"matrices", A.order_, B.order_ );

			return new DoubleLowerTriMatrix( A.dataVector_ / B.dataVector_,
				A.order_, false );
		}

		/************
		 * Matrix-scalar division *
		 ************/

		/// <summary>
		/// Matrix-scalar element-by-element division.
		/// </summary>
		///
		/// <param name="A">
		/// Dividend matrix.
		/// </param>
		///
		/// <param name="s">
		/// Divisor scalar.
		/// </param>
		///
		/// <returns>
		/// <c>A / s</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>/</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator /
			( DoubleLowerTriMatrix A, double s )
		{
			return new DoubleLowerTriMatrix( A.dataVector_ / s, A.order_,
				false );
		}

		/************
		 * Scalar-matrix division *
		 ***********/

		/// <summary>
		/// Scalar-matrix element-by-element division.
		/// </summary>
		///
		/// <param name="s">
		/// Dividend scalar.
		/// </param>
		///
		/// <param name="A">
		/// Divisor matrix.
		/// </param>
		///
		/// <returns>
		/// <c>s / A</c> element-by-element.
		/// </returns>
		///
		/// <remarks>
		/// <para>
		/// This method is used by the <c>/</c> operator.
		/// </para>
		/// </remarks>

		public static DoubleLowerTriMatrix operator /
			( double s, DoubleLowerTriMatrix A )
		{
			// Each stored element becomes s divided by that element, while the upper region still
			// reads as 0.
			return new DoubleLowerTriMatrix( s / A.dataVector_, A.order_,
				false );
		}
		#endregion
	}
	#endregion
}
