using System;
using System.Runtime.Serialization;
using System.Text;
using CenterSpace.NMath.Core;


namespace CenterSpace.NMath.Matrix
{

   /// <summary>
   /// Double precision complex banded matrix.
   /// </summary>   
   [Serializable()]
   public class 
   DoubleComplexBandMatrix : ICloneable, ISerializable
   {
      #region Construction

      /// <summary>
      /// Constructs a banded matrix of the given dimensions and bandwidth
      /// </summary>
      /// <param name="rows">Number of rows</param>
      /// <param name="cols">Number of columns</param>
      /// <param name="lowerBandwidth">Number of subdiagonals below the main diagonal.</param>
      /// <param name="upperBandwidth">Number of superdiagonals above the main diagonal.</param>
      public 
      DoubleComplexBandMatrix( int rows, int cols, int lowerBandwidth, int upperBandwidth )
      {
         // Rows must be at least lower + upper + 1. Example: lower 1, upper 2 needs at least 4
         // rows.
         bandwidth_ = lowerBandwidth + upperBandwidth + 1;
         if ( rows < bandwidth_ )
            throw new InvalidArgumentException("Number of rows is less than bandwidth.");
         
         lowerBandwidth_ = lowerBandwidth;
         upperBandwidth_ = upperBandwidth;
         rows_ = rows;
         cols_ = cols;

         // Storage holds cols*Bandwidth entries whether or not every slot maps to a real element.
         // Slots above row 0 or below the last row stay unused padding.
         dataVector_ = new DoubleComplexVector(cols_*(lowerBandwidth_+upperBandwidth_+1));
      }// DoubleComplexBandMatrix

      /// <summary>
      /// Constructs a banded matrix wrapping the given data vector of the given
      /// dimensions and bandwidth.
      /// </summary>
      /// <param name="data">Vector</param>
      /// <param name="rows">Number of rows</param>
      /// <param name="cols">Number of columns</param>
      /// <param name="lowerBandwidth">Number of subdiagonals below the main diagonal.</param>
      /// <param name="upperBandwidth">Number of superdiagonals above the main diagonal.</param>
      /// <remarks> 
      /// <para>
      /// This constructor does not make a copy of the given vector.  Any 
      /// modifications made to the data of this matrix are made to the data
      /// vector. 
      /// </para>
      /// <para>
      /// If the vector length is not sufficient to store the matrix an 
      /// <see cref="InvalidArgumentException"/> is thrown.
      /// </para>
      /// </remarks>
      public
      DoubleComplexBandMatrix( DoubleComplexVector data, int rows, int cols, 
                               int lowerBandwidth, int upperBandwidth )
      {
         bandwidth_ = lowerBandwidth + upperBandwidth + 1;

         if ( rows < bandwidth_ )
            throw new InvalidArgumentException("Number of rows is less than bandwidth.");
         // The vector is kept as given, not copied. The length check only guarantees the
         // cols*Bandwidth slots that DataIndex can reach.
         if ( data.Length < cols*(lowerBandwidth+upperBandwidth+1) )
            throw new InvalidArgumentException("Banded matrix Data vector has too few elements.");
         
         lowerBandwidth_ = lowerBandwidth;
         upperBandwidth_ = upperBandwidth;
         rows_ = rows;
         cols_ = cols;

         dataVector_ = data;
      }// DoubleComplexBandMatrix

      /// <summary>
      /// Constructs a banded matrix from the given matrix
      /// </summary>
      /// <param name="A">A <see cref="DoubleComplexMatrix"/> matrix.</param>
      /// <param name="lowerBandwidth">Number of subdiagonals below the main diagonal.</param>
      /// <param name="upperBandwidth">Number of superdiagonals above the main diagonal.</param>
      public 
      DoubleComplexBandMatrix( DoubleComplexMatrix A, int lowerBandwidth, int upperBandwidth )
      {
         bandwidth_ = lowerBandwidth + upperBandwidth + 1;
         if ( A.Rows < bandwidth_ )
            throw new InvalidArgumentException("Number of rows is less than bandwidth.");
         
         rows_ = A.Rows;
         cols_ = A.Cols;

         upperBandwidth_ = upperBandwidth;
         lowerBandwidth_ = lowerBandwidth;

         dataVector_ = new DoubleComplexVector(bandwidth_*cols_);

         // Copies each in-band diagonal of A into its strided slice. Elements of A outside the
         // band are dropped.
         for ( int k = -lowerBandwidth_; k <= upperBandwidth_; k++ )
         {
            Slice slice = DiagonalSlice( k );
            dataVector_[slice] = A.Diagonal( k );
         }
      }// DoubleComplexBandMatrix

      /// <summary>
      /// Constructs a compact banded matrix from a tridiagonal matrix.
      /// </summary>
      /// <param name="A">A <see cref="DoubleComplexTriDiagMatrix"/> matrix.</param>
      public 
      DoubleComplexBandMatrix( DoubleComplexTriDiagMatrix A )
      {
         rows_ = A.Rows;
         cols_ = A.Cols;

         bandwidth_ = 3;
         upperBandwidth_ = 1;
         lowerBandwidth_ = 1;

         dataVector_ = new DoubleComplexVector(bandwidth_*cols_);

         for ( int k = -lowerBandwidth_; k <= upperBandwidth_; k++ )
         {
            Slice slice = DiagonalSlice( k );
            dataVector_[slice] = A.Diagonal( k );
         }
      }// DoubleComplexBandMatrix

      /// <summary>
      /// Constructs a complex banded matrix from a Hermitian banded matrix.
      /// </summary>
      /// <param name="A">A <see cref="DoubleHermitianBandMatrix"/> matrix.</param>
      public
      DoubleComplexBandMatrix( DoubleHermitianBandMatrix A )
      {
         rows_ = A.Rows;
         cols_ = A.Cols;

         bandwidth_ = A.HalfBandwidth*2 + 1;
         upperBandwidth_ = A.HalfBandwidth;
         lowerBandwidth_ = A.HalfBandwidth;

         dataVector_ = new DoubleComplexVector( bandwidth_*cols_ );

         Slice slice;
         // The subdiagonals of a Hermitian matrix are the conjugates of its superdiagonals:
         // diagonal k < 0 is conj of diagonal -k.
         for ( int k = -lowerBandwidth_; k < 0; k++ )
         {
            slice = DiagonalSlice( k );
            dataVector_[slice] = NMathFunctions.Conj( A.Diagonal( -k ) );
         }

         for ( int k = 0; k <= upperBandwidth_; k++ )
         {
            slice = DiagonalSlice( k );
            dataVector_[slice] = A.Diagonal( k );
         }
      }// DoubleComplexBandMatrix

      /// <summary>
      /// For serialization.
      /// </summary>
      /// <param name="si"></param>
      /// <param name="ctx"></param>
      public
      DoubleComplexBandMatrix( SerializationInfo si, StreamingContext ctx )
      {
         lowerBandwidth_ = (int) si.GetValue( LowerBandwidthName, typeof(int) );
         upperBandwidth_ = (int) si.GetValue( UpperBandwidthName, typeof(int) );
         // Bandwidth is not serialized. It is rebuilt here from the two stored bandwidths, so it
         // always matches them.
         bandwidth_ = lowerBandwidth_ + upperBandwidth_ + 1;
         rows_ = (int) si.GetValue( RowsName, typeof(int) );
         cols_ = (int) si.GetValue( ColsName, typeof(int) );
         dataVector_ = 
            (DoubleComplexVector) si.GetValue( DataVectorName, 
                                               typeof(DoubleComplexVector) );
      }
      #endregion Construction

      #region Public Properties

      /// <summary>
      /// Returns the number of rows in the matrix.
      /// </summary>
      public int Rows 
      {
         get { return rows_; }
      }// Rows

      /// <summary>
      /// Returns the number of columns in the matrix.
      /// </summary>
      public int Cols 
      {
         get { return cols_; }
      }// Cols

      /// <summary>
      /// Returns the number of superdiagonals above the main diagonal.
      /// </summary>
      public int UpperBandwidth 
      {
         get { return upperBandwidth_; }
      }// UpperBandwidth

      /// <summary>
      /// Returns the number of subdiagonals below the main diagonal.
      /// </summary>
      public int LowerBandwidth 
      {
         get { return lowerBandwidth_; }
      }// LowerBandwidth

      /// <summary>
      /// Returns the bandwidth of the matrix.
      /// </summary>
      /// <remarks>
      /// The bandwidth is the number of diagonals with non-zero entries. This
      /// is equal to the lowerBandwidth plus the upperBandwidth plus 1.
      /// </remarks>
      public int Bandwidth 
      {
         get { return bandwidth_; }
      }// Bandwidth

      /// <summary>
      /// Returns the underlying <see cref="DoubleComplexVector"/>.
      /// </summary>
      public DoubleComplexVector DataVector 
      {
         get { return dataVector_; }
      }// DataVector

      /// <summary>
      /// Read write access to element at (<paramref name="row"/>,
      /// <paramref name="col"/>).
      /// </summary>
      /// <remarks>
      /// Accessing this property will result in an <see cref="IndexOutOfRangeException"/> 
      /// if the indices are out of bounds, and a 
      /// <see cref="NonModifiableElementException"/> if the 
      /// (<paramref name="row"/>, <paramref name="col"/>) is outside the matrix
      /// bandwidth, and the value is anything but zero.
      /// </remarks>
      public DoubleComplex this[ int row, int col ]
      {
         get
         {
            // Only the upper bounds are checked here. A negative index is caught only if it falls
            // out of band, or by the vector.
            if (  row >= rows_ || col >= cols_ )
            {
               string msg = String.Format( "({0},{1}) is out of bounds.", 
                  row, col );
               throw new IndexOutOfRangeException( msg );
            }

            // Out-of-band elements read as zero and are never stored.
            if ( (col-row) > upperBandwidth_ ||
                 (row-col) > lowerBandwidth_ ) return 0.0;

            return dataVector_[ DataIndex(row,col) ];
         }
         set
         {
            if (  row >= rows_ || col >= cols_ )
            {
               string msg = String.Format( "({0},{1}) is out of bounds.", 
                  row, col );
               throw new IndexOutOfRangeException( msg );
            }

            if ( (col-row) > upperBandwidth_ ||
                 (row-col) > lowerBandwidth_ )
            {
               // Writing zero outside the band is accepted as a no-op, so generic copies of zeros
               // do not throw.
               if ( value != 0.0 )
               {
                  string msg = String.Format( 
                     "({0},{1}) is outside the bandwidth of the matrix.",
                     row, col );
                  throw new NonModifiableElementException(msg);
               }
               else
               {
                  return;
               }
            }

            dataVector_[ DataIndex(row,col) ] = value;
         }
      }// this[int,int]

      #endregion Public Properties

      #region ICloneable interface

      /// <summary>
      /// Returns a deep copy of the matrix.
      /// </summary>
      /// <returns>A copy of the matrix.</returns>
      public object
      Clone()
      {
         // The clone takes a copied vector. The five-argument constructor would otherwise share
         // storage.
         DoubleComplexVector dv = (DoubleComplexVector) dataVector_.Clone();
         return new DoubleComplexBandMatrix( dv, rows_, cols_, 
                                             lowerBandwidth_,
                                             upperBandwidth_ );
      }// Clone
      #endregion ICloneable interface

      #region Public Methods

      /// <summary>
      /// Returns a banded matrix whose elements are a reference to a subset of the source
      /// matrix elements.
      /// </summary>
      /// <returns>A banded matrix.</returns>
      /// <remarks>
      /// Changes in the elements of the returned matrix will be reflected in the elements of
      /// the source.
      /// </remarks>
      public DoubleComplexBandMatrix
      ShallowCopy()
      {
         return new DoubleComplexBandMatrix( dataVector_, 
                                             rows_,
                                             cols_,
                                             lowerBandwidth_,
                                             upperBandwidth_ );
      }// ShallowCopy

      /// <summary>
      /// Converts a shallow copy to a deep copy.
      /// </summary>
      public void
      DeepenThisCopy()
      {
         // After this, edits no longer reach matrices that shared the old vector.
         dataVector_ = (DoubleComplexVector) dataVector_.Clone();
      }// DeepenThisCopy

      /// <summary>
      /// Returns a leading submatrix of the matrix of the given order.
      /// </summary>
      /// <param name="k">Order of the submatrix.</param>
      /// <returns>A leading submatrix.</returns>
      public DoubleComplexBandMatrix 
      LeadingSubmatrix( int k )
      {
         // The first k columns take k*Bandwidth consecutive slots, since each column owns
         // Bandwidth slots. The result aliases this matrix's storage.
         DoubleComplexVector dv = dataVector_[new Slice( 0, k*bandwidth_ )];
          
         // The new k-by-k matrix needs k at least Bandwidth, or the constructor throws.
         return new DoubleComplexBandMatrix( dv, k, k, lowerBandwidth_,
                                             upperBandwidth_);
      }//	LeadingSubmatrix

      /// <summary>
      /// Returns a string representation of the matrix. 
      /// Each element of the matrix is printed with the following format:
      /// [<see cref="double.ToString()"/>]
      /// </summary>
      /// <returns>Returns the string.</returns>
      public override string
      ToString()
      {
         return FormatMatrix(false,null);
      }// ToString

      /// <summary>
      /// Returns a string representation of the matrix. 
      /// Each element of the matrix is printed with the following format:
      /// [<see cref="double.ToString()"/>]
      /// </summary>
      public string
      ToString( string formatString )
      {
         return FormatMatrix(true,formatString);
      }// ToString

      /// <summary>
      /// Returns a value indicating whether this matrix is the same type of matrix
      /// and has the same size and contains the same elements as a specified matrix.
      /// </summary>
      /// <param name="o">The object to compare with this matrix.</param>
      /// <returns>True if this matrix and the specified matrix are equal, and false otherwise.</returns>
      public override bool
      Equals( object o )
      {
         if ( o == null || o.GetType() != this.GetType() ) return false;

         DoubleComplexBandMatrix m = (DoubleComplexBandMatrix) o;
         if ( (m.rows_ != rows_) || (m.cols_ != cols_) ||
              (m.lowerBandwidth_ != lowerBandwidth_) || 
              (m.upperBandwidth_ != upperBandwidth_)) return false;

         // Diagonals are compared rather than the raw vector, so padding slots do not affect
         // equality.
         for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
         {
            if ( Diagonal(i) != m.Diagonal(i) ) return false;
         }
         return true;
      }// Equals

      /// <summary>
      /// Returns a hash code for the matrix.
      /// </summary>
      /// <returns>The hash code.</returns>
      public override int
      GetHashCode()
      {
         int hash = 0;
         for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
         {
            // The hash covers the diagonals only, matching Equals, so matrices that are Equal hash
            // equally.
            hash ^= Diagonal(i).GetHashCode();
         }

         hash ^= rows_;
         hash ^= cols_;
         hash ^= lowerBandwidth_;
         hash ^= upperBandwidth_;

         return hash;
      }// GetHashCode

      /// <summary>
      /// Read-write access to the specified diagonal.
      /// </summary>
      /// <param name="k">
      /// The diagonal. A positive value indicates a super-diagonal, a negative value indicates a
      /// sub-diagonal, and 0 indicates the main diagonal.
      /// </param>
      /// <returns>The diagonal vector.</returns>
      /// <remarks>
      /// This is an O(1) operation. The returned vector is a shallow copy.
      /// </remarks>
      public DoubleComplexVector
      Diagonal( int k )
      {
         int start; int len;
         if ( k >= 0 )
         {
            if ( k > cols_-1 ) 
            {
               string msg = 
                  String.Format( "Diagonal {0} exceeds the number of columns {1}"
                                 , k, cols_ );
               throw new IndexOutOfRangeException(msg);
            }
            start = DataIndex( 0, k );
            // Diagonal k >= 0 has min(rows, cols - k) entries. Example: 5x4, k = 1 gives min(5, 3)
            // = 3.
            len = ( rows_ < (cols_-k) ? rows_ : (cols_-k) );
            // An out-of-band superdiagonal has no storage. A fresh zero vector of the right length
            // is returned, and writes to it are lost.
            if ( k > upperBandwidth_ )
            {
               return new DoubleComplexVector(len);
            }
         }
         else
         {
            if ( -k > rows_-1 ) 
            {
               string msg = 
                  String.Format( "Diagonal {0} exceeds the number of rows {1}"
                                 , k, rows_ );
               throw new IndexOutOfRangeException(msg);
            }
            start = DataIndex( -k, 0 );
            // Diagonal k < 0 has min(cols, rows + k) entries. Example: 5x4, k = -2 gives min(4, 3)
            // = 3.
            len = ( cols_ < (rows_+k) ? cols_ : (rows_+k));
            // Out-of-band subdiagonals are likewise returned as detached zero vectors, so callers
            // such as Equals and the operators can ask for any diagonal up to the matrix size.
            if ( -k > lowerBandwidth_ )
            {
               return new DoubleComplexVector(len);
            }
         } 
         // The stride is Bandwidth, so consecutive elements of diagonal k sit one column slot
         // apart. The slice aliases dataVector_, so writes through the returned vector change this
         // matrix.
         return dataVector_[new Slice( start, len, bandwidth_ )]; 
      }// Diagonal 

      /// <summary>
      /// Read-write access to main diagonal.
      /// </summary>
      /// <returns>The diagonal vector.</returns>
      /// <remarks>
      /// This is an O(1) operation. The returned vector is a shallow copy of the
      /// underlying memory.
      /// </remarks>
      public DoubleComplexVector
      Diagonal()
      {
         return Diagonal(0);
      }// Diagonal
      #endregion Public Methods

      #region ISerializable Members
      /// <summary>
      /// For serializing a <see cref="DoubleComplexBandMatrix"/>.
      /// </summary>
      /// <param name="si"></param>
      /// <param name="ctx"></param>
      public void 
      GetObjectData( SerializationInfo si, StreamingContext ctx )
      {
         si.AddValue( LowerBandwidthName, lowerBandwidth_, 
            lowerBandwidth_.GetType() );
         si.AddValue( UpperBandwidthName, upperBandwidth_, 
            upperBandwidth_.GetType() );
         si.AddValue( RowsName, rows_, rows_.GetType() );
         si.AddValue( ColsName, cols_, cols_.GetType() );
         si.AddValue( DataVectorName, dataVector_ , dataVector_.GetType() );
      }// GetObjectData
      #endregion

      #region Public Methods

      /// <summary>
      /// Returns the matrix transpose.
      /// </summary>
      /// <returns>Matrix transpose.</returns>
      /// <remarks>
      /// This is an O(<em>m</em>) operation, where <em>m</em> is the number of rows in the matrix.
      /// </remarks>
      public DoubleComplexBandMatrix 
      Transpose()
      {
         // The transpose swaps the dimensions and the bandwidths: diagonal i of this matrix
         // becomes diagonal -i of the result.
         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( cols_, rows_, upperBandwidth_, lowerBandwidth_ );

         Slice s = Slice.All;
         for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
         {
            result.Diagonal( -i )[s] = Diagonal(i); 
         }
         return result;
      }// Transpose

      /// <summary>
      /// Returns the conjugate transpose (also called the adjoint) of the matrix.
      /// </summary>
      /// <returns>The hermitian (conjugate) transpose of the matrix.</returns>
      public DoubleComplexBandMatrix
      ConjTranspose()
      {
         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
         ( cols_, rows_, upperBandwidth_, lowerBandwidth_ );

         Slice s = Slice.All;
         for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
         {
            DoubleComplexVector v = Diagonal(i);
            // newV aliases the result's storage, so writing its elements fills the result in
            // place.
            DoubleComplexVector newV = result.Diagonal(-i);
            for ( int j = 0; j < v.Length; j++ )
            {
               newV[j] = NMathFunctions.Conj(v[j]);
            }
         }
         return result;
      }// ConjTranspose

      /// <summary>
      /// Resizes the matrix.
      /// </summary>
      /// <param name="rows">New number of rows.</param>
      /// <param name="cols">New number of columns.</param>
      /// <remarks>
      /// The existing elements are unchanged.  The number of bands is unchanged.
      /// </remarks> 
      public void
      Resize( int rows, int cols )
      {
         // A fresh matrix is built and filled, then its storage is swapped in. The new size must
         // still satisfy the rows-at-least-bandwidth rule.
         DoubleComplexBandMatrix m = new DoubleComplexBandMatrix
            ( rows, cols, lowerBandwidth_, upperBandwidth_  );

         DoubleComplexVector dv;
         DoubleComplexVector thisDV;
         Slice s = new Slice(0,1);
         Slice all = Slice.All;
         for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
         {
            dv = m.Diagonal(i);
            thisDV = Diagonal(i);
            // Copies the common leading part of each diagonal. Elements past the shorter length
            // are dropped, or the new ones stay zero.
            if ( dv.Length <= thisDV.Length )
            {
               s.Set( 0, dv.Length, 1 );
               dv[all] = thisDV[s];
            }
            else
            {
               s.Set( 0, thisDV.Length, 1 );
               dv[s] = thisDV[all];
            }
         }

         // swap underlying vectors
         dataVector_ = m.dataVector_;
         rows_ = rows;
         cols_ = cols;
      }
      //Resize

      /// <summary>
      /// Resizes the banded matrix.
      /// </summary>
      /// <param name="rows">New number of rows.</param>
      /// <param name="cols">New number of columns.</param>
      /// <param name="lowerBandwidth">New number of subdiagonals.</param>
      /// <param name="upperBandwidth">New number of superdiagonas.</param>
      /// <remarks>
      /// The existing elements are unchanged. If the old and new number of bandwidths differ, elements 
      /// may go out of band, or matrix entries that previously were uninitialized but in-band will have random 
      /// data in them.
      /// </remarks> 
      public void
      Resize( int rows, int cols, int lowerBandwidth, int upperBandwidth )
      {
         DoubleComplexBandMatrix m = new DoubleComplexBandMatrix
            ( rows, cols, lowerBandwidth, upperBandwidth );

         // Only the diagonals in band both before and after are copied. Newly added diagonals
         // start as zero in the fresh storage.
         int minLower = ( lowerBandwidth < lowerBandwidth_ ? 
                          lowerBandwidth : lowerBandwidth_ );
         int minUpper = ( upperBandwidth < upperBandwidth_ ? 
                          upperBandwidth : upperBandwidth_ );

         DoubleComplexVector dv;
         DoubleComplexVector thisDV;
         Slice s = new Slice(0,1);
         Slice all = Slice.All;
         for ( int i = -minLower; i <= minUpper; i++ )
         {
            dv = m.Diagonal(i);
            thisDV = Diagonal(i);
            if ( dv.Length <= thisDV.Length )
            {
               s.Set( 0, dv.Length, 1 );
               dv[all] = thisDV[s];
            }
            else
            {
               s.Set( 0, thisDV.Length, 1 );
               dv[s] = thisDV[all];
            }
         }

         // swap underlying vectors
         dataVector_ = m.dataVector_;
         rows_ = rows;
         cols_ = cols;
         upperBandwidth_ = upperBandwidth;
         lowerBandwidth_ = lowerBandwidth;
         // Bandwidth is updated last because DataIndex and Diagonal depend on all three band
         // fields together.
         bandwidth_ = upperBandwidth + lowerBandwidth + 1;
      }
      //Resize

      #endregion Public Methods

      #region Private Methods

      private string
      FormatMatrix( bool useFormatString, string formatString )
      {
         // This zero is printed for every out-of-band position.
         DoubleComplex number = 0.0f;

         StringBuilder sb = new StringBuilder();
         // The header is "lower upper rowsxcols [", followed by row-major elements. Rows are
         // separated by an extra space.
         sb.Append( 
            String.Format("{0} {1} {2}x{3} [ ",
            lowerBandwidth_, upperBandwidth_, rows_, cols_) );
         for ( int i = 0; i < rows_; i++ )
         {
            for ( int j = 0; j < cols_; j++ )
            {
               if ( ( (j-i) > upperBandwidth_ ) ||
                    ( (i-j) > lowerBandwidth_ ) )
               {
                  if ( useFormatString )
                     sb.Append( number.ToString( formatString ) );
                  else
                     sb.Append( number );
               }
               else
               {
                  if ( useFormatString )
                     sb.Append( dataVector_[DataIndex(i,j)].ToString( formatString ) );
                  else
                     sb.Append( dataVector_[DataIndex(i,j)] );
               }

               sb.Append( ' ' );
               if ( j == cols_-1 && i < rows_-1 ) sb.Append( ' ' );
            }
         }
         sb.Append( ']' );
         return sb.ToString();
      }// FormatMatrix      

      private int
      DataIndex( int r, int c )
      {
         // Row offset r - c + UpperBandwidth falls in [0, Bandwidth) only for in-band (r,c).
         // Callers must check the band first, or the index lands in a neighbouring column's slots.
         // Example: upper 2, bandwidth 4, (3,5): 5*4 + 3 - 5 + 2 = 20.
         return ( c*bandwidth_ + r - c + upperBandwidth_ );
      }// DataIndex

      private bool
      CheckSize( int r, int c )
      {
         return ( rows_ == r && cols_ == c );
      }// CheckSize

      /// <summary>
      /// Like Diagonal, but it throws above the upper band instead of returning zeros. Constructors
      /// use it to get the storage slice for each in-band diagonal.
      /// </summary>
      private Slice
      DiagonalSlice( int k )
      {
         int start; int len;
         if ( k >= 0 )
         {
            if ( k > upperBandwidth_ ) 
            {
              string msg = 
                  String.Format( "Diagonal {0} exceeds the upper bandwidth {1}"
                                 , k, upperBandwidth_ );
               throw new IndexOutOfRangeException(msg);
            }
            start = DataIndex( 0, k );
            len = ( rows_ < (cols_-k) ? rows_ : (cols_-k) );
         }
         else
         {
            // Subdiagonals are checked against the row count, not the lower bandwidth, so k must
            // already be known to be in band.
            if ( -k > rows_-1 ) 
            {
               string msg = 
                  String.Format( "Diagonal {0} exceeds the lower bandwidth rows {1}"
                                 , k, lowerBandwidth_ );
               throw new IndexOutOfRangeException(msg);
            }
            start = DataIndex( -k, 0 );
            len = ( cols_ < (rows_+k) ? cols_ : (rows_+k));
         } 
         return new Slice( start, len, bandwidth_ );
      }// DiagonalSlice 

      #endregion Private Methods

      #region Operators

      /// <summary>
      /// Instance method version of unary minus.
      /// </summary>
      /// <returns>The matrix negation.</returns>
      public static DoubleComplexBandMatrix 
      Negate( DoubleComplexBandMatrix A )
      {
         return -A;
      }// Negate

      /// <summary>
      /// Instance method version of matrix addition.
      /// </summary>
      /// <returns>The matrix addition.</returns>
      public static DoubleComplexBandMatrix 
      Add( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         return A + B;
      }// Add

      /// <summary>
      /// Instance method version of matrix-scalar addition.
      /// </summary>
      /// <returns>The matrix-scalar addition.</returns>
      public static DoubleComplexBandMatrix 
      Add( DoubleComplex a, DoubleComplexBandMatrix A )
      {
         return a + A;
      }// Add

      /// <summary>
      /// Instance method version of matrix-scalar addition.
      /// </summary>
      /// <returns>The matrix-scalar addition.</returns>
      public static DoubleComplexBandMatrix 
      Add( DoubleComplexBandMatrix A, DoubleComplex a )
      {
         return A + a;
      }// Add

      /// <summary>
      /// Instance method version of matrix subtraction.
      /// </summary>
      /// <returns>The matrix subtraction.</returns>
      public static DoubleComplexBandMatrix 
      Subtract( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         return A - B;
      }// Subtract

      /// <summary>
      /// Instance method version of scalar-matrix subtraction.
      /// </summary>
      /// <returns>The scalar-matrix subtraction.</returns>
      public static DoubleComplexBandMatrix 
      Subtract( DoubleComplex a, DoubleComplexBandMatrix A )
      {
         return a - A;
      }// Subtract

      /// <summary>
      /// Instance method version of matrix-scalar subtraction.
      /// </summary>
      /// <returns>The matrix-scalar subtraction.</returns>
      public static DoubleComplexBandMatrix 
      Subtract( DoubleComplexBandMatrix A, DoubleComplex a )
      {
         return A - a;
      }// Subtract

      /// <summary>
      /// Instance method version of matrix multiplication.
      /// </summary>
      /// <returns>The matrix multiplication.</returns>
      public static DoubleComplexBandMatrix 
      Multiply( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         return A * B;
      }// Multiply

      /// <summary>
      /// Instance method version of scalar-matrix multiplication.
      /// </summary>
      /// <returns>The scalar-matrix multiplication.</returns>
      public static DoubleComplexBandMatrix 
      Multiply( DoubleComplex a, DoubleComplexBandMatrix A )
      {
         return a * A;
      }// Multiply

      /// <summary>
      /// Instance method version of matrix-scalar multiplication.
      /// </summary>
      /// <returns>The matrix-scalar multiplication.</returns>
      public static DoubleComplexBandMatrix 
      Multiply( DoubleComplexBandMatrix A, DoubleComplex a )
      {
         return A * a;
      }// Multiply

      /// <summary>
      /// Instance method version of matrix division.
      /// </summary>
      /// <returns>The matrix division.</returns>
      public static DoubleComplexBandMatrix 
      Divide( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         return A / B;
      }// Divide

      /// <summary>
      /// Instance method version of scalar-matrix division.
      /// </summary>
      /// <returns>The scalar-matrix division.</returns>
      public static DoubleComplexBandMatrix 
      Divide( DoubleComplex a, DoubleComplexBandMatrix A )
      {
         return a / A;
      }// Divide

      /// <summary>
      /// Instance method version of matrix-scalar division.
      /// </summary>
      /// <returns>The matrix-scalar division.</returns>
      public static DoubleComplexBandMatrix 
      Divide( DoubleComplexBandMatrix A, DoubleComplex a )
      {
         return A / a;
      }// Divide


      /// <summary>
      /// Implicit conversion to <see cref="DoubleComplexBandMatrix"/>
      /// </summary>
      /// <returns>A <see cref="DoubleComplexBandMatrix"/></returns>
      public static implicit operator DoubleComplexBandMatrix( DoubleBandMatrix A )
      {
         // These conversions pass the source's vector through a cast, so how much is shared
         // depends on that cast.
         return new DoubleComplexBandMatrix( (DoubleComplexVector) A.DataVector, 
                                             A.Rows, A.Cols, 
                                             A.LowerBandwidth, A.UpperBandwidth );
      }// implicit DoubleComplexBandMatrix

      /// <summary>
      /// Implicit conversion to <see cref="DoubleComplexBandMatrix"/>
      /// </summary>
      /// <returns>A <see cref="DoubleComplexBandMatrix"/></returns>
      public static implicit operator DoubleComplexBandMatrix( FloatComplexBandMatrix A )
      {
         return new DoubleComplexBandMatrix( (DoubleComplexVector) A.DataVector, 
                                             A.Rows, A.Cols, 
                                             A.LowerBandwidth, A.UpperBandwidth );
      }// implicit DoubleComplexBandMatrix


      /// <summary>
      /// Returns the original matrix.
      /// </summary>
      /// <param name="A">The matrix.</param>
      /// <returns>Matrix.</returns>
      public static DoubleComplexBandMatrix 
      operator +( DoubleComplexBandMatrix A )
      {
         return A;
      }// operator +

      /// <summary>
      /// Returns the unary negation of the matrix.
      /// </summary>
      /// <param name="A">The matrix.</param>
      /// <returns>The negation of the matrix</returns>
      public static DoubleComplexBandMatrix
      operator -( DoubleComplexBandMatrix A )
      {
         DoubleComplexBandMatrix result = 
            new DoubleComplexBandMatrix( A.Rows, A.Cols, A.LowerBandwidth, A.UpperBandwidth ); 

         for ( int i = 0; i < A.Rows; i++ )
         {
            for ( int j = 0; j < A.Cols; j++ )
            {
               // Out-of-band positions are skipped because the setter only accepts zero there, and
               // the result already holds zeros.
               if ( (j-i) > A.UpperBandwidth || 
                    (i-j) > A.LowerBandwidth ) continue;

               result[i,j] = -A[i,j];
            }
         }
         return result;
      }// operator -

      /// <summary>
      /// Returns a value indicating whether two matrices are the same type of matrix
      /// and have the same size and contain the same elements.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="B"></param>
      /// <returns>True or false.</returns>
      public static bool 
      operator ==( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         // The cast to object avoids calling this operator recursively. Two null matrices compare
         // equal.
         if ( (object)A == null ) return (object)B == null;
         return A.Equals( B ); 
      }// operator ==

      /// <summary>
      /// Returns a value indicating whether two matrices are not the same type of matrix
      /// or have a different size or contain the same elements.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="B"></param>
      /// <returns>True or false.</returns>
      public static bool 
      operator !=( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         return ! (A == B);
      }// operator !=

      /// <summary>
      /// Performs matrix addition.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="B"></param>
      /// <returns>The Sum.</returns>
      public static DoubleComplexBandMatrix 
      operator +( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         if ( ! A.CheckSize( B.rows_, B.cols_) )
            throw new MismatchedSizeException("Adding banded matrices",
                                              A.rows_, A.cols_,
                                              B.rows_, B.cols_);

         // bigger/smaller track the upper bands and am/bm the lower bands, which may come from
         // different operands. The result takes the larger of each.
         DoubleComplexBandMatrix am, bm, bigger, smaller;
         if ( A.upperBandwidth_ >= B.upperBandwidth_ ) 
         { 
            bigger = A;
            smaller = B;
         }
         else
         { 
            bigger = B;
            smaller = A;
         }

         if ( A.lowerBandwidth_ >= B.lowerBandwidth_ ) 
         { 
            am = A;
            bm = B;
         }
         else
         { 
            am = B;
            bm = A;
         }

         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, am.lowerBandwidth_, bigger.upperBandwidth_ );

         Slice all = Slice.All;
         for ( int i = 0; i <= result.upperBandwidth_; i++ )
         {
            // Diagonals in band for both operands are summed. Beyond that only one operand has
            // data, and it is copied.
            if ( i <= smaller.upperBandwidth_ )
               DoubleComplexVector.Add( A.Diagonal(i), B.Diagonal(i),
                  result.Diagonal(i) );
            else 
               result.Diagonal(i)[all] = bigger.Diagonal(i);
         }
         for ( int i = -1; i >= -am.lowerBandwidth_; i-- )
         {
            if ( (-i) <= bm.lowerBandwidth_ )
               DoubleComplexVector.Add( A.Diagonal(i), B.Diagonal(i), 
                  result.Diagonal(i) );
            else 
               result.Diagonal(i)[all] = am.Diagonal(i);
         }
         return result;
      }// operator + 

      /// <summary>
      /// Performs matrix-scalar addition.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="A"></param>
      /// <returns>The sum.</returns>
      public static DoubleComplexBandMatrix 
      operator +( DoubleComplex a, DoubleComplexBandMatrix A )
      {
         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

         for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
         {
            DoubleComplexVector.Add( a, A.Diagonal(i), result.Diagonal(i) );
         }
         return result;
      }// operator +

      /// <summary>
      /// Performs matrix-scalar addition.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="a"></param>
      /// <returns>The sum.</returns>
      public static DoubleComplexBandMatrix 
      operator +( DoubleComplexBandMatrix A, DoubleComplex a )
      {
         return a+A;
      }// operator +

      /// <summary>
      /// Performs matrix subtraction.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="B"></param>
      /// <returns>The difference.</returns>
      public static DoubleComplexBandMatrix 
      operator -( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         if ( ! A.CheckSize( B.rows_, B.cols_) )
            throw new MismatchedSizeException("Subtracting banded matrices",
                                              A.rows_, A.cols_,
                                              B.rows_, B.cols_);

         DoubleComplexBandMatrix am, bm, bigger, smaller;
         // The flags record when the wider band belongs to B. Those diagonals are then negated,
         // because A - B equals -B where A has no data.
         bool flipupper;
         if ( A.upperBandwidth_ >= B.upperBandwidth_ ) 
         { 
            bigger = A;
            smaller = B;
            flipupper = false;
         }
         else
         { 
            bigger = B;
            smaller = A;
            flipupper = true;
         }

         bool fliplower;
         if ( A.lowerBandwidth_ >= B.lowerBandwidth_ ) 
         { 
            am = A;
            bm = B;
            fliplower = false;
         }
         else
         { 
            am = B;
            bm = A;
            fliplower = true;
         }

         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, am.lowerBandwidth_, bigger.upperBandwidth_ );

         Slice all = Slice.All;
         for ( int i = 0; i <= result.upperBandwidth_; i++ )
         {
            if ( i <= smaller.upperBandwidth_ )
               DoubleComplexVector.Subtract( A.Diagonal(i), B.Diagonal(i),
                                             result.Diagonal(i) );
            else 
            {
               DoubleComplexVector dv = bigger.Diagonal(i);
               DoubleComplexVector newdv = result.Diagonal(i);
               if ( flipupper ) 
               {
                  for ( int j = 0; j < dv.Length; j++ ) newdv[j] = -dv[j];
               }
               else
               {
                  newdv[all] = dv;
               }
            }
         }
         for ( int i = -1; i >= -am.lowerBandwidth_; i-- )
         {
            if ( (-i) <= bm.lowerBandwidth_ )
               DoubleComplexVector.Subtract( A.Diagonal(i), B.Diagonal(i), 
                  result.Diagonal(i) );
            else 
            {
               DoubleComplexVector dv = am.Diagonal(i);
               DoubleComplexVector newdv = result.Diagonal(i);
               if ( fliplower ) 
               {
                  for ( int j = 0; j < dv.Length; j++ ) newdv[j] = -dv[j];
               }
               else
               {
                  newdv[all] = dv;
               }
            }
         }
         return result;
      }// operator -

      /// <summary>
      /// Performs scalar-matrix subtraction.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="A"></param>
      /// <returns>The difference.</returns>
      public static DoubleComplexBandMatrix 
      operator -( DoubleComplex a, DoubleComplexBandMatrix A )
      {
         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

         for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
         {
            DoubleComplexVector.Subtract( a, A.Diagonal(i), result.Diagonal(i) );
         }
         return result;
      }// operator -

      /// <summary>
      /// Performs matrix-scalar subtraction.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="a"></param>
      /// <returns>The difference.</returns>
      public static DoubleComplexBandMatrix 
      operator -( DoubleComplexBandMatrix A, DoubleComplex a )
      {
         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

         for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
         {
            DoubleComplexVector.Subtract( A.Diagonal(i), a, result.Diagonal(i) );
         }
         return result;
      }// operator -

      /// <summary>
      /// Performs matrix multiplication.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="B"></param>
      /// <returns>The product.</returns>
      public static DoubleComplexBandMatrix 
      operator *( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         if ( ! A.CheckSize( B.rows_, B.cols_) )
            throw new MismatchedSizeException("Multiplying banded matrices",
                                              A.rows_, A.cols_,
                                              B.rows_, B.cols_);

         // The element-wise product is zero wherever either factor is out of band, so the result
         // keeps the narrower of each band.
         int lower = ( A.lowerBandwidth_ < B.lowerBandwidth_ ?  
                       A.lowerBandwidth_ : B.lowerBandwidth_ );
         int upper = ( A.upperBandwidth_ < B.upperBandwidth_ ?  
                       A.upperBandwidth_ : B.upperBandwidth_ );

         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, lower, upper );

         for ( int i = 0; i <= result.upperBandwidth_; i++ )
         {
            DoubleComplexVector.Multiply( A.Diagonal(i), B.Diagonal(i),
               result.Diagonal(i) );
         }
         for ( int i = -1; i >= -result.lowerBandwidth_; i-- )
         {
            DoubleComplexVector.Multiply( A.Diagonal(i), B.Diagonal(i), 
               result.Diagonal(i) );
         }
         return result;
      }// operator *

      /// <summary>
      /// Performs scalar-matrix multiplication.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="A"></param>
      /// <returns>The product.</returns>
      public static DoubleComplexBandMatrix 
      operator *( DoubleComplex a, DoubleComplexBandMatrix A )
      {
         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

         for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
         {
            DoubleComplexVector.Multiply( a, A.Diagonal(i), result.Diagonal(i) );
         }
         return result;
      }// operator *

      /// <summary>
      /// Performs matrix-scalar multiplication.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="a"></param>
      /// <returns>The product.</returns>
      public static DoubleComplexBandMatrix 
      operator *( DoubleComplexBandMatrix A, DoubleComplex a )
      {
         return a*A;
      }// operator *

      /// <summary>
      /// Performs matrix division.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="B"></param>
      /// <returns>The quotient.</returns>
      public static DoubleComplexBandMatrix 
      operator /( DoubleComplexBandMatrix A, DoubleComplexBandMatrix B )
      {
         if ( ! A.CheckSize( B.rows_, B.cols_) )
            throw new MismatchedSizeException("Dividing banded matrices",
                                              A.rows_, A.cols_,
                                              B.rows_, B.cols_);
         // A may not be wider than B, since out-of-band entries of B are zero divisors. A zero
         // inside B's band still yields infinities or NaNs.
         if ( A.upperBandwidth_ > B.upperBandwidth_ ||
              A.lowerBandwidth_ > B.lowerBandwidth_ )
            throw new MismatchedSizeException("Dividing banded matrices, incompatible bandwidths");

         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

         for ( int i = 0; i <= result.upperBandwidth_; i++ )
         {
            DoubleComplexVector.Divide( A.Diagonal(i), B.Diagonal(i),
               result.Diagonal(i) );
         }
         for ( int i = -1; i >= -result.lowerBandwidth_; i-- )
         {
            DoubleComplexVector.Divide( A.Diagonal(i), B.Diagonal(i), 
               result.Diagonal(i) );
         }
         return result;
      }// operator /

      /// <summary>
      /// Performs scalar-matrix division.
      /// </summary>
      /// <param name="a"></param>
      /// <param name="A"></param>
      /// <returns>The quotient.</returns>
      public static DoubleComplexBandMatrix 
      operator /( DoubleComplex a, DoubleComplexBandMatrix A )
      {
         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

         // Scalar operations touch in-band entries only. Out-of-band entries stay zero, so a + A
         // is not a dense shift.
         for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
         {
            DoubleComplexVector.Divide( a, A.Diagonal(i), result.Diagonal(i) );
         }
         return result;
      }// operator /

      /// <summary>
      /// Performs matrix-scalar division.
      /// </summary>
      /// <param name="A"></param>
      /// <param name="a"></param>
      /// <returns>The quotient.</returns>
      public static DoubleComplexBandMatrix 
      operator /( DoubleComplexBandMatrix A, DoubleComplex a )
      {
         DoubleComplexBandMatrix result = new DoubleComplexBandMatrix
            ( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );

         for ( int i = -result.lowerBandwidth_; i <= result.upperBandwidth_; i++ )
         {
            DoubleComplexVector.Divide( A.Diagonal(i), a, result.Diagonal(i) );
         }
         return result;
      }// operator /
      #endregion Operators

      #region Fields
      private const string LowerBandwidthName = "LowerBandwidth";
      private const string UpperBandwidthName = "UpperBandwidth";
      private const string RowsName = "Rows";
      private const string ColsName = "Cols";
      private const string DataVectorName = "DataVector";

      private int lowerBandwidth_;
      private int upperBandwidth_;
      private int bandwidth_;
      private int rows_;
      private int cols_;

      private DoubleComplexVector dataVector_;
      #endregion Fields

   }// DoubleComplexBandMatrix

}
