using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
	//! Single precision complex tridiagonal matrix class.

	[Serializable]
	public class FloatComplexTriDiagMatrix : ICloneable, ISerializable
	{
		// Serialization constants.
		private const string RowsName = "Rows";
		private const string ColsName = "Cols";
		private const string DataVectorName = "DataVector";	

		private int rows_;
		private int cols_;
		private FloatComplexVector dataVector_;
	   
	#region Constructors and Destructor

		//! Constructs a tridiagonal matrix of dimension r by c.
		/*!
		\param rows Number of rows.
		\param cols Number of columns.
		
		InvalidArgumentException is thrown if the rows parameter is less than three.
		*/
		public FloatComplexTriDiagMatrix( int rows, int cols )
		{
            // The rows are checked but the columns are not. Storage is always three slots per
            // column, whatever the row count.
            if ( rows < 3 )
                throw new InvalidArgumentException( "Tridiagonal matrix constructor: number of rows is less than 3." );

			rows_ = rows;
			cols_ = cols;
			// Column-major band storage with stride 3. Column c holds its superdiagonal entry at
			// 3c, its main entry at 3c+1 and its subdiagonal entry at 3c+2. Slot 0 sits above row
			// 0 and is never read as a matrix element.
			dataVector_ = new FloatComplexVector( cols_ * 3 );
		}
		
		//! Constructs a tridiagonal matrix of dimension r by c given the elements in a vector.
		/*!
		\param data Vector of internal tridiagonal matrix format data.
		\param rows Number of rows.
		\param cols Number of columns.
		
		InvalidArgumentException is thrown if the rows parameter is less than three, or if
		\a data's length is not the proper size.
		*/
		public FloatComplexTriDiagMatrix( FloatComplexVector data, int rows, int cols )
		{
            if ( rows < 3 )
                throw new InvalidArgumentException( "Tridiagonal matrix constructor: number of rows is less 3." );
            // A longer vector is accepted. Only its first cols*3 elements are addressed by
            // DataIndex and DiagonalSlice.
            if ( data.Length < cols * 3 )
                throw new InvalidArgumentException( "Tridiagonal matrix constructor: data vector has too few elements." );

			rows_ = rows;
			cols_ = cols;
			// The vector is kept, not copied, so the caller's vector and this matrix share
			// storage. ShallowCopy and LeadingSubmatrix rely on this.
			dataVector_ = data;
		}

		//! Constructs a tridiagonal matrix from a matrix.

		/*!
		\param A Matrix providing values for the tridiagonal matrix.
		
		InvalidArgumentException is thrown if the number of rows is less than three.
		*/
		public FloatComplexTriDiagMatrix( FloatComplexMatrix A )
		{
            if ( A.Rows < 3 )
                throw new InvalidArgumentException( "Tridiagonal matrix constructor: number of rows is less 3." );

			rows_ = A.Rows;
			cols_ = A.Cols;

			dataVector_ = new FloatComplexVector( 3 * cols_ );

			// Only diagonals -1, 0 and 1 are copied. Entries of A outside the band are dropped.
			for( int k = -1; k <= 1; k++ )
			{
				// The slice addresses this matrix's own storage, so assigning to it writes the
				// diagonal straight into dataVector_.
				Slice slice = DiagonalSlice( k );
				dataVector_[ slice ] = A.Diagonal( k );
			}
		}

		//! Constructs a tridiagonal matrix from a banded matrix.

		/*!
		\param A FloatComplexBandMatrix providing values for the tridiagonal matrix.
		
		InvalidArgumentException is thrown if the number of rows is less than three.
		*/
		public FloatComplexTriDiagMatrix( FloatComplexBandMatrix A )
		{
            if ( A.Rows < 3 )
                throw new InvalidArgumentException( "Tridiagonal matrix constructor: number of rows is less 3." );

			rows_ = A.Rows;
			cols_ = A.Cols;

			dataVector_ = new FloatComplexVector( 3 * cols_ );

			for( int k = -1; k <= 1; k++ )
			{
				Slice slice = DiagonalSlice( k );
				dataVector_[ slice ] = A.Diagonal( k );
			}
		}

		//! Constructor used for deserializing objects.
		public FloatComplexTriDiagMatrix( SerializationInfo si, 
			StreamingContext ctx )
		{
			// No size or band checks run here. The stored fields are taken as they were written by
			// GetObjectData.
			rows_ = (int) si.GetValue( RowsName, typeof( int ) );
			cols_ = (int) si.GetValue( ColsName, typeof( int ) );
			dataVector_ = (FloatComplexVector) si.GetValue( DataVectorName,
				typeof( FloatComplexVector ) );
		}

	#endregion // Constructors and Destructor

	#region Indexers and Properties

		//! Returns the number of rows in the matrix.
		public int Rows
		{
			get { return rows_; }
		}

		//! Returns the number of columns in the matrix.
		public int Cols
		{
			get { return cols_; }
		}

		//! Returns data vector.
		/*!
		The data vector is an internal representation of the tridiagonal matrix.
		*/
		public FloatComplexVector DataVector 
		{
			get { return dataVector_; }
		}

		//! 2D indexer gets or sets elements of the matrix.

		/*!
		\param row Index.	
		\param col Index.
		
		Accesses elements of the matrix. IndexOutOfRangeException is thrown if the index is out
		of range. Nonzero elements outside of the tridiagonal band is not allowed,
		and getting such elements returns zero. Setting such elements throws
		a NonModifiableElementException.
		*/
		public FloatComplex this[ int row, int col ]
		{
			get	
			{
				if ( row >= rows_ || col >= cols_ )
				{
					string s = string.Format( "Tridiagonal matrix indexer: ({0},{1}) is out of bounds.",
					row, col );
					throw new IndexOutOfRangeException( s );
				}
				
				// Elements outside the band (|col-row| > 1) have no storage slot and always read
				// as zero.
				return ( col - row <= 1 && row - col <= 1 ) ? dataVector_[ DataIndex( row, col ) ] :
					0f;
			}
			set
			{
				if ( row >= rows_ || col >= cols_ )
				{
					string s = string.Format( "Tridiagonal matrix indexer: ({0},{1}) is out of bounds.",
					row, col );
					throw new IndexOutOfRangeException( s );
				}
           
				// Writing zero outside the band is accepted silently, because it leaves the matrix
				// unchanged. Any other value there throws.
				if ( col - row > 1 || row - col > 1 )
				{
					if ( value != 0f )
					{
						string s = string.Format( "Tridiagonal matrix indexer: ({0},{1}) is non-modifiable.",
							row, col );
						throw new NonModifiableElementException( s );
					}
				}
				else
					dataVector_[ DataIndex( row, col ) ] = value;
			}
		}

	#endregion // Indexers and Properties

	#region ICloneable Members

		//! Returns a deep copy of the matrix.
		public object Clone()
		{
			// Cloning the data vector gives the copy its own storage. ShallowCopy reuses it
			// instead.
			return new FloatComplexTriDiagMatrix( (FloatComplexVector) dataVector_.Clone(), rows_, cols_ );
		}
    
	#endregion // ICloneable Members

	#region Operations

		//! Returns a shallow copy of this matrix.

		/*!
		Returns a shallow copy of this matrix. A shallow copy is an alias for
		a matrix. The shallow copy and its alias share the same data, so changing
		one will change the other.
		*/
		public FloatComplexTriDiagMatrix ShallowCopy()
        {
			return new FloatComplexTriDiagMatrix( dataVector_, rows_, cols_ );
        }

		//! Makes a deep copy of this matrix.
        
		/*!
		Makes a deep copy of this matrix. A deep copy allocates new
		storage for the copy, and copies the elements from the original matrix
		to the new matrix.  If this matrix was a shallow copy (or alias), this
		matrix will look like a regular matrix.
		*/
		public void DeepenThisCopy()
        {
			// The dimensions are unchanged. Only the storage is detached from any aliases.
			dataVector_ = (FloatComplexVector) dataVector_.Clone();
        }

		//! Returns the leading submatrix of order k.

		/*!
		\param k The order of the leading sumbmatrix.
		*/
		public FloatComplexTriDiagMatrix LeadingSubmatrix( int k )
        {
			// The first k columns occupy the first 3k slots, so the leading k-by-k submatrix is a
			// prefix of the storage. The result shares that prefix with this matrix, and k below 3
			// throws in the constructor.
			FloatComplexVector dataSlice = dataVector_[ new Slice( 0, k*3 ) ];
			return new FloatComplexTriDiagMatrix( dataSlice, k, k ); 
        }
        
	#endregion // Operations

	#region Object Method Overrides

		//! Returns a string representation of this matrix.
		public override string ToString()
		{
			return FormatMatrix( false, null );
		}

		//! Returns a string representation of this matrix using the given format.

		/*!
		\param formatString Formatting string.
		
		A formatting string consists of two parts separated by a colon as follows:
		
		"w.p:f"
		
		- w.p is the format for elements in the matrix. w is the width in characters
		that each element will occupy, and p is the precision to which each element
		will be printed. Zero is an acceptable value for both w and p, and w can be omitted.
		You may also use '*' for either the width or precision, in which case NMath
		will determine the value for you.

		- f is one of the following flags which toggles between the two forms of
		printing a complex matrix:
		\li 'A' is for the form (1.23,-0.23), and
		\li 'I' is for the forms 1.23-0.23i
		
		\sa Formatter::IntegerFormat for an example.
		*/
		public string ToString( string formatString )
		{
			return FormatMatrix( true, formatString );
		}

		//! Returns true if given object is equal to this matrix.
        
		/*!
		\param o The object used in equality.
		*/
		public override bool Equals( object o )
		{
			// The exact runtime type must match, so a subclass instance never equals a base
			// instance.
			if ( o == null || o.GetType() != GetType() )
				return false;

			FloatComplexTriDiagMatrix A = (FloatComplexTriDiagMatrix) o;
			if ( A.rows_ != rows_ || A.cols_ != cols_ )
				return false;

			// Only the three stored diagonals are compared. Out-of-band elements are zero in every
			// instance.
			for ( int k = -1; k <= 1; k++ )
				if ( Diagonal(k) != A.Diagonal(k) )
					return false;

			return true;
		}

		//! Returns a hash code.
		public override int GetHashCode()
        {
			// XOR of the diagonal hashes and the dimensions. Matrices that are equal under Equals
			// get equal hashes, provided the vector hash follows vector equality.
			int hash = 0;
			for ( int k = -1; k <= 1; k++ )
				hash ^= Diagonal(k).GetHashCode();
			hash ^= rows_;
			hash ^= cols_;
			return hash;
        }

	#endregion // Object Method Overrides

	#region Utility Methods

		//! Returns slice representing the diagonal in the data vector for the tridiagonal matrix.
		/*!
		\param k The diagonal index.
		*/
		public FloatComplexVector Diagonal( int k )
		{
			if ( k >= 0 )
			{
				if ( k > cols_ - 1 )
				{
					string s = string.Format( "Tridiagonal matrix: diagonal {0} exceeds the number of columns {1}",
					k, cols_ );
					throw new IndexOutOfRangeException( s );
				}

				// Diagonal k has min(rows, cols-k) entries. For example, a 4x5 matrix with k=1 has
				// min(4,4) = 4.
				int size = rows_ < ( cols_ - k ) ? rows_ : cols_ - k;

				// Diagonals beyond the band have no storage. A fresh zero vector is returned, so
				// writes to it do not reach the matrix.
				if ( k > 1 )
					return new FloatComplexVector( size ); // all zeros

				// The main diagonal starts at slot 1 (column 0). The superdiagonal starts at slot
				// 3, because column 0 has no entry above its main element.
				int start = ( k == 0 ) ? 1 : 3;

				// A stride-3 slice is a view into dataVector_. Callers such as the operators and
				// Transpose write through it to fill a matrix.
				return dataVector_[ new Slice( start, size, 3 ) ];
			}

			if( -k > rows_ - 1 )
			{
				string s = string.Format( "Tridiagonal matrix: diagonal {0} exceeds the number of rows {1}",
				k, rows_ );
				throw new IndexOutOfRangeException( s );
			}

			// Subdiagonal -k has min(cols, rows+k) entries. For example, a 5x4 matrix with k=-1
			// has min(4,4) = 4.
			int rsize = cols_ < ( rows_ + k ) ? cols_ : rows_ + k;

			if( -k > 1 )
				return new FloatComplexVector( rsize ); // all zeros

			// The subdiagonal starts at column 0's slot 2, which is element (1,0).
			int rstart = 2;
			return dataVector_[ new Slice( rstart, rsize, 3 ) ];
		}

		//! Returns slice representing the main diagonal (i.e., k == 0). 
		public FloatComplexVector Diagonal()
		{
			return Diagonal( 0 );
		}

		//! Populates the serialization info for serializing objects.
		public void GetObjectData( SerializationInfo si,
			StreamingContext ctx )
		{
			si.AddValue( RowsName, rows_, rows_.GetType() ); 
			si.AddValue( ColsName, cols_, cols_.GetType() ); 
			si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );	
		}

		//! Returns the transpose of this matrix.
		public FloatComplexTriDiagMatrix Transpose()
		{
			// The dimensions are swapped. Diagonal i of this matrix becomes diagonal -i of the
			// result, which is written through its storage view.
			FloatComplexTriDiagMatrix A = new FloatComplexTriDiagMatrix( cols_, rows_ );
			Slice slice = Slice.All;
			for ( int i = -1; i <= 1; i++ )
				A.Diagonal(-i)[ slice ] = Diagonal( i );
			return A;
		}

		//! Changes the dimensions of this matrix.

		/*!
		\param rows New number of rows.
		\param cols New number of columns.		
		*/
		public void Resize( int rows, int cols )
		{
			// This constructor also enforces rows >= 3 for the new size, so an invalid resize
			// throws before this matrix is touched.
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( rows, cols );    
			FloatComplexVector newDiag, source;
			Slice oneSlice = new Slice( 0, 1 );
			Slice all = Slice.All; // for speed
			for ( int i = -1; i < 2; i++ )
			{
				newDiag = m.Diagonal(i);
				source = Diagonal(i);
				// Each diagonal copies only the leading entries common to the old and new lengths.
				// Entries beyond the old diagonal stay zero, and entries beyond the new one are
				// dropped.
				if ( newDiag.Length <= source.Length )
				{
					oneSlice.Set( 0, newDiag.Length, 1 );
					newDiag[ all ] = source[ oneSlice ];
				}
				else
				{
					oneSlice.Set( 0, source.Length, 1 );
					newDiag[ oneSlice ] = source[ all ];
				}
			}

			// The state is swapped only after all copies succeed. Existing shallow copies keep the
			// old storage and no longer alias this matrix.
			dataVector_ = m.dataVector_;
			rows_ = rows;
			cols_ = cols;
		}
	#endregion // Utility Methods

	#region Routines used by methods in other classes

		//! Returns a string representation of the matrix.
		private string FormatMatrix( bool useFormatString, string formatString )
		{ 
			FloatComplex nada = new FloatComplex( 0 );
			StringBuilder sb = new StringBuilder();

			// The output looks like "3x3 [ a b 0  d e f  0 h i ]". Each element is followed by a
			// space, and an extra space separates rows.
			string MatrixString = string.Format( "{0}x{1} [ ", rows_, cols_ );
			sb.Append( MatrixString );
			for ( int r=0; r < rows_; r++ )
			{
                      
				for ( int c=0; c < cols_; c++ )
				{   
					if ( c - r > 1 || r - c > 1 )
					{
						// Out-of-band positions are printed as a zero, in the same format as the
						// stored elements.
						if ( useFormatString ) sb.Append( nada.ToString(formatString) );
						else sb.Append( nada );
					}
					else
					{
						if ( useFormatString ) sb.Append( dataVector_[ DataIndex(r,c) ].ToString(formatString) );
						else sb.Append( dataVector_[ DataIndex(r,c) ] );
					}
					sb.Append( ' ' );
					if ( c == cols_-1 && r < rows_-1 ) sb.Append( ' ' );
				} // end inner loop
			} // end outer loop
			sb.Append(']');
			return sb.ToString();         
		}

		//! Returns the dataVector index for the given matrix element.

		/*!
		\param r Matrix element row.
		\param c Matrix element column.
		*/
		private int DataIndex( int r, int c )
		{
			// DataIndex gives 2c + r + 1, which equals 3c + (r - c) + 1. So (c-1, c) maps to 3c,
			// (c, c) to 3c+1 and (c+1, c) to 3c+2. For example, (2,3) maps to 9 = 3*3 + 0. The
			// result is only meaningful when |r-c| <= 1.
			return 2*c + r + 1;
		}

		//! Returns true if this and the other matrix have the same size.

		/*!
		\param r Number of rows.
		\param c Number of columns.
		*/
		private bool CheckSize( int r, int c )
		{
			return rows_ == r && cols_ == c;
		}

		//! Return a slice representing the tridiagonal.
		
		/*!
		\param k Slice index. If 0, slice is main diagonal. If
		k > 0, slice is the kth superdiagonal, if k < 0, slice
		is -kth subdiagonal. Assumes k in [-1,1].
		*/
		private Slice DiagonalSlice( int k )
		{
			int size;
			int start;
			if ( k >= 0 )
			{
				if ( k > 1 )
				{
					string s = string.Format( "Tridiagonal matrix: diagonal {0} exceeds the number of diagonals {1}",
						k, cols_ );
					throw new IndexOutOfRangeException( s );
				}

				// This is the same size and start rule as Diagonal, kept as a Slice so that it can
				// be assigned into dataVector_.
				size = rows_ < ( cols_ - k ) ? rows_ : cols_ - k;
				start = ( k == 0 ) ? 1 : 3;
				 
			}
			else
			{
				if ( -k > 1 )
				{
					string s = string.Format( "Tridiagonal matrix: diagonal slice {0} exceeds the number of diagonals {1}",
						k, rows_ );
					throw new IndexOutOfRangeException( s );
				}
				// The subdiagonal has min(cols, rows-1) entries and starts at slot 2.
				size = cols_ < ( rows_ + k ) ? cols_ : rows_ + k;
				start = 2;
			}
			return new Slice( start, size, 3 );
		}

		//! Returns the negation of the given matrix.
		/*!
		\param A a matrix.
		*/
		public static FloatComplexTriDiagMatrix Negate( FloatComplexTriDiagMatrix A )
		{
			return -A;
		}

		//! Returns the sum of two matrices.		
		/*!
		\param A A matrix.
		\param B A matrix added elementwise to \e A.
	
		MismatchedSizeException is thrown if the matrices are not the same size.
		*/
		public static FloatComplexTriDiagMatrix Add( FloatComplexTriDiagMatrix A, FloatComplexTriDiagMatrix B )
		{
			return A + B;
		}
    
		//! Returns the sum of a scalar and a matrix.
		
		/*!
		\param a Scalar.
		\param A Matrix.
		*/
		public static FloatComplexTriDiagMatrix Add( FloatComplex a, FloatComplexTriDiagMatrix A )
		{
			return a + A;
		}

		//! Returns the sum of a matrix and a scalar.
		
		/*!
		\param A Matrix.
		\param a Scalar.
		*/
		public static FloatComplexTriDiagMatrix Add( FloatComplexTriDiagMatrix A, FloatComplex a )
		{
			return A + a;
		}

		//! Returns the difference between two matrices.		
		/*!
		\param A Matrix.
		\param B Matrix subtracted elementwise from \e A.
		*/
		public static FloatComplexTriDiagMatrix Subtract( FloatComplexTriDiagMatrix A,
			FloatComplexTriDiagMatrix B )
		{
			return A - B;
		}

		//! Returns the difference between a scalar and a matrix.
	 
		/*!
		\param a Scalar.
		\param A Matrix.
		*/
		public static FloatComplexTriDiagMatrix Subtract( FloatComplex a, FloatComplexTriDiagMatrix A )
		{
			return a - A;
		}

		//! Returns the difference between a matrix and a scalar.
	 
		/*!
		\param A Matrix.
		\param a Scalar.
		*/
		public static FloatComplexTriDiagMatrix Subtract( FloatComplexTriDiagMatrix A, FloatComplex a )
		{
			return A - a;
		}
	
		//! Returns the product of two matrices.		
		/*!
		\param A Left matrix.
		\param B Right matrix.
		*/
		public static FloatComplexTriDiagMatrix Multiply( FloatComplexTriDiagMatrix A, FloatComplexTriDiagMatrix B )
		{
			return A * B;
		}
    
		//! Returns the product of a scalar and a matrix.
		
		/*!
		\param a Scalar.
		\param A Matrix.
		*/
		public static FloatComplexTriDiagMatrix Multiply( FloatComplex a, FloatComplexTriDiagMatrix A )
		{
			return a * A;
		}

		//! Returns the product of a matrix and a scalar.
		
		/*!
		\param A Matrix.
		\param a Scalar.
		*/
		public static FloatComplexTriDiagMatrix Multiply( FloatComplexTriDiagMatrix A, FloatComplex a )
		{
			return A * a;
		}

		//! Returns the elementwise division of a two matrices.		
		/*!
		\param A Matrix.
		\param B Matrix.
		*/
		public static FloatComplexTriDiagMatrix Divide( FloatComplexTriDiagMatrix A, FloatComplexTriDiagMatrix B )
		{
			return A / B;
		}

		//! Returns the the elementwise division of a scalar and a matrix.
	 
		/*!
		\param a Scalar.
		\param A Matrix.
		*/
		public static FloatComplexTriDiagMatrix Divide( FloatComplex a, FloatComplexTriDiagMatrix A )
		{
			return a / A;
		}

		//! Returns the elementwise division of a matrix and a scalar.
		
		/*!
		\param A Matrix.
		\param a Scalar.
		*/
		public static FloatComplexTriDiagMatrix Divide( FloatComplexTriDiagMatrix A, FloatComplex a )
		{
			return A / a;
		}

		//! Casts a FloatTriDiagMatrix to a FloatComplexTriDiagMatrix
		/*!
		\param A tri-diagonal matrix.
		*/
		public static implicit operator FloatComplexTriDiagMatrix( FloatTriDiagMatrix A )
		{
			// The new matrix takes the converted vector with the same dimensions, so both types
			// must use the same three-slots-per-column layout.
			return new FloatComplexTriDiagMatrix( (FloatComplexVector) A.DataVector, A.Rows, A.Cols );
		}

	#endregion
		#region Operator definitions

		//! Unary plus operator.
		/*!
		\param A Matrix.
		*/
		public static FloatComplexTriDiagMatrix operator +( FloatComplexTriDiagMatrix A )
		{
			return A;
		}

		//! Unary minus operator.
		/*!
		\param A Matrix.
		*/
		public static FloatComplexTriDiagMatrix operator -( FloatComplexTriDiagMatrix A )
		{
			// The result starts with zeroed storage, so only band elements need setting.
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.Rows, A.Cols );
			for ( int i=0; i < A.Rows; i++ )
			{
				for ( int j=0; j < A.Cols; j++ )
				{
					// Out-of-band elements are skipped. They are zero in both matrices and have no
					// storage.
					if ( j - i > 1 || i - j > 1 ) continue;
					m[i,j] = -A[i,j];
				}
			}
			return m;
		}
	  
		//! Equality operator.
		
		/*!
		\param A Matrix.
		\param B Matrix.
		*/
		public static bool operator ==( FloatComplexTriDiagMatrix A, FloatComplexTriDiagMatrix B )
		{
			// The cast to object avoids calling this operator recursively. Two nulls are equal,
			// and null never equals a non-null matrix.
			if ( (object) A == null ) return (object) B == null;
			return A.Equals( B );
		}

		//! Inequality operator.
		
		/*!
		\param A Matrix.
		\param B Matrix.
		*/
		public static bool operator !=( FloatComplexTriDiagMatrix A, FloatComplexTriDiagMatrix B )
		{
			return !( A == B );
		}

		//! Addition operator.		
		/*! 
		\param A Matrix.
		\param B Matrix added elementwise to \e A.
	
		MismatchedSizeException is thrown if the matrices are not the same size.
		*/
		public static FloatComplexTriDiagMatrix operator +( FloatComplexTriDiagMatrix A, FloatComplexTriDiagMatrix B ) 
		{
			if ( !A.CheckSize( B.rows_, B.cols_ ) )
				throw new MismatchedSizeException( "Adding tridiagonal matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
			// Each m.Diagonal(k) is a view into m's storage, so the vector routine writes the
			// result directly into m.
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Add( A.Diagonal(k), B.Diagonal(k), m.Diagonal(k) );
 
			return m;
		}

		//! Addition operator for scalar plus matrix.
		
		/*! 
		\param a Scalar.
		\param A Matrix.
		*/    
		public static FloatComplexTriDiagMatrix operator +( FloatComplex a,
			FloatComplexTriDiagMatrix A )
		{
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );   
			// The scalar is added only to the three stored diagonals. Out-of-band elements of the
			// result stay zero, so this is not a full dense matrix plus a scalar.
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Add( a, A.Diagonal(k), m.Diagonal(k) );
			return m;
		}
    
		//! Addition operator for matrix plus scalar.
		
		/*! 
		\param A Matrix.
		\param a Scalar.
		*/     
		public static FloatComplexTriDiagMatrix operator +( FloatComplexTriDiagMatrix A,
			FloatComplex a )
		{
			return a + A;
		}

		//! Subtraction operator.
		
		/*! 
		\param A Matrix.
		\param B Matrix subtracted elementwise from A.
	
		MismatchedSizeException is thrown if the matrices are not the same size.
		*/    
		public static FloatComplexTriDiagMatrix operator -( FloatComplexTriDiagMatrix A, FloatComplexTriDiagMatrix B)
		{
			if ( !A.CheckSize( B.rows_, B.cols_ ) )
				throw new MismatchedSizeException( "Subtracting tridiagonal matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Subtract( A.Diagonal(k), B.Diagonal(k), m.Diagonal(k) );

			return m;
		}

		//! Subtraction operator for difference of a scalar and a matrix.
		
		/*!
		\param A Matrix.
		\param a Scalar.
		 
		*/   
		public static FloatComplexTriDiagMatrix operator -( FloatComplex a, FloatComplexTriDiagMatrix A )
		{
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			// The result is a - A on the band only. Out-of-band elements remain zero rather than
			// becoming a.
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Subtract( a, A.Diagonal(k), m.Diagonal(k) );

			return m;
		}

		//! Subtraction operator for difference of a matrix and a scalar.
		
		/*!
		\param A Matrix.
		\param a Scalar.
		 
		*/   
		public static FloatComplexTriDiagMatrix operator -( FloatComplexTriDiagMatrix A, FloatComplex a )
		{
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Subtract( A.Diagonal(k), a, m.Diagonal(k) );

			return m;
		}

		//! Multiplication operator.		
		/*!
		\param A Matrix.
		\param B Matrix.
	
		MismatchedSizeException is thrown if the matrices are not the same size.
		*/
		public static FloatComplexTriDiagMatrix operator *( FloatComplexTriDiagMatrix A,
			FloatComplexTriDiagMatrix B )
		{
			if ( !A.CheckSize( B.rows_, B.cols_ ) )
				throw new MismatchedSizeException( "Multiplying tridiagonal matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			// This is an elementwise (Hadamard) product on the band, not a matrix product. That is
			// why the sizes must match exactly.
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Multiply( A.Diagonal(k), B.Diagonal(k), m.Diagonal(k) );
 
			return m;
		}

		//! Multiplication operator for scalar times matrix.
		
		/*!
		\param a Scalar.
		\param A Matrix.
		*/
		public static FloatComplexTriDiagMatrix operator *( FloatComplex a,
			FloatComplexTriDiagMatrix A )
		{
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Multiply( a, A.Diagonal(k), m.Diagonal(k) );
			return m;
		}
   
		//! Multiplication operator for matrix times scalar.
		
		/*!
		\param A Matrix.
		\param a Scalar.
		*/ 
		public static FloatComplexTriDiagMatrix operator *( FloatComplexTriDiagMatrix A,
			FloatComplex a)
		{
			return a * A;
		}

		//! Division operator for element by element division of two matrices.
		
		/*! 
		\param A Matrix.
		\param B Matrix.
	
		MismatchedSizeException is thrown if the matrices are not the same size.
		*/   
		public static FloatComplexTriDiagMatrix operator /( FloatComplexTriDiagMatrix A, FloatComplexTriDiagMatrix B)
		{
			if ( !A.CheckSize( B.rows_, B.cols_ ) )
				throw new MismatchedSizeException( "Dividing tridiagonal matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			// This is elementwise division on the band only. Out-of-band zeros are never divided,
			// so no 0/0 arises there.
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Divide( A.Diagonal(k), B.Diagonal(k), m.Diagonal(k) );
 
			return m;
		}
 
		//! Division operator for scalar divided by matrix.
		
		/*!
		\param a Scalar.
		\param A Matrix.
		*/ 
		public static FloatComplexTriDiagMatrix operator /( FloatComplex a, FloatComplexTriDiagMatrix A)
		{
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			// The scalar is divided by each band element only. Out-of-band elements remain zero.
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Divide( a, A.Diagonal(k), m.Diagonal(k) );
			return m;
		}

		//! Operator for matrix divided by scalar.
		
		/*!
		\param A Matrix.
		\param a Scalar.
		*/ 
		public static FloatComplexTriDiagMatrix operator /( FloatComplexTriDiagMatrix A,
			FloatComplex a )
		{
			FloatComplexTriDiagMatrix m = new FloatComplexTriDiagMatrix( A.rows_, A.cols_ );
			for ( int k = -1; k <= 1; k++ )
				FloatComplexVector.Divide( A.Diagonal(k), a, m.Diagonal(k) );
			return m;
		}

	#endregion // Operator definitions
    }
}
