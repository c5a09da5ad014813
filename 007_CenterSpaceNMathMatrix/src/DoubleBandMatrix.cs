using System;
using System.Runtime.Serialization;
using System.Text;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Defines a band matrix of doubles with separate upper and lower bandwidths.
  /// </summary>
  /// <remarks>
  /// <para>
  /// This class is ideal for dealing with general band matrices, bi-diagonal
  /// matrices, and triangular band matrices. For other special band matrices
  /// there are more specialized classes such as 
  /// <see cref="DoubleSymBandMatrix">symmetric band matrices</see> and
  /// <see cref="DoubleTriDiagMatrix">tridiagonal matrices</see>.
  /// </para>
  /// <para>
  /// Many of the classes numerical methods (ie LAPACK) require a banded matrix 
  /// format that takes extra storage to  accomodate algorithms that fill in 
  /// portions of the band matrix during the algorithm.
  /// </para>
  /// </remarks>
  [Serializable]
  public class DoubleBandMatrix : ICloneable, ISerializable
  {
    #region Construction

    /// <summary>
    /// Creates a matrix of the given shape and bandwidth.
    /// </summary>
    /// <param name="rows">The number of rows in the new matrix.</param>
    /// <param name="cols">The number of columns in the new matrix.</param>
    /// <param name="lowerBandwidth">The lower bandwidth of the new matrix.
    /// </param>
    /// <param name="upperBandwidth">The upper bandwidth of the new matrix.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// Number of rows is less than bandwidth.
    /// </exception>
    public DoubleBandMatrix( int rows, int cols, int lowerBandwidth,
      int upperBandwidth )
    {
      lowerBandwidth_ = lowerBandwidth;
      upperBandwidth_ = upperBandwidth;

      // The bandwidth counts the lower diagonals, the upper diagonals and the main diagonal. Each
      // column reserves this many slots, so storage is cols*bandwidth even where the band runs
      // past the matrix edge.
      bandwidth_ = lowerBandwidth + upperBandwidth + 1;
      // A matrix needs at least as many rows as the bandwidth. Otherwise construction fails before
      // any storage is allocated.
      if( rows < bandwidth_ )
      {
        throw new InvalidArgumentException(
          "Number of rows is less than bandwidth." );
      }

      rows_ = rows;
      cols_ = cols;

      dataVector_ = new DoubleVector( cols_*
        (lowerBandwidth_ + upperBandwidth_ + 1) );
    }

    /// <summary>
    /// Creates a matrix from the data in a <see cref="DoubleVector"/> with the 
    /// given shape and bandwidth.
    /// </summary>
    /// <remarks>
    /// Note: the data are not copied, so changes in the DoubleVector of data will
    /// affect the contents of the matrix.
    /// </remarks>
    /// <param name="data">The data for the new matrix.</param>
    /// <param name="rows">The number of rows in the new matrix.</param>
    /// <param name="cols">The number of columns in the new matrix.</param>
    /// <param name="lowerBandwidth">The lower bandwidth of the new matrix.
    /// </param>
    /// <param name="upperBandwidth">The upper bandwidth of the new matrix.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// Number of rows is less than bandwidth.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// The <paramref name="data"/> vector is not long enough to store a band 
    /// matrix with the given number of rows, columns and band widths.
    /// </exception>
    public DoubleBandMatrix( DoubleVector data, int rows, int cols,
      int lowerBandwidth, int upperBandwidth )
    {
      lowerBandwidth_ = lowerBandwidth;
      upperBandwidth_ = upperBandwidth;
      bandwidth_ = lowerBandwidth + upperBandwidth + 1;
      if( rows < bandwidth_ )
      {
        throw new InvalidArgumentException(
          "Number of rows is less than bandwidth." );
      }

      // The vector must hold at least cols*bandwidth values to satisfy the DataIndex layout.
      // Longer vectors are accepted, and any extra tail is never read.
      if( data.Length < cols*(lowerBandwidth + upperBandwidth + 1) )
      {
        throw new InvalidArgumentException(
          "Banded matrix Data vector has too few elements." );
      }

      rows_ = rows;
      cols_ = cols;

      // The vector is kept by reference rather than copied, so the caller and this matrix share
      // the data.
      dataVector_ = data;
    }

    /// <summary>
    /// Creates a band matrix from a portion of another matrix.
    /// </summary>
    /// <param name="A">The matrix from which to extract a band.</param>
    /// <param name="lowerBandwidth">The lower bandwidth of the new matrix.
    /// </param>
    /// <param name="upperBandwidth">The upper bandwidth of the new matrix.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// Number of rows is less than bandwidth.
    /// </exception>
    public DoubleBandMatrix( DoubleMatrix A, int lowerBandwidth, int upperBandwidth )
    {
      bandwidth_ = lowerBandwidth + upperBandwidth + 1;
      if( A.Rows < bandwidth_ )
      {
        throw new InvalidArgumentException(
          "Number of rows is less than bandwidth." );
      }

      rows_ = A.Rows;
      cols_ = A.Cols;
      upperBandwidth_ = upperBandwidth;
      lowerBandwidth_ = lowerBandwidth;
      dataVector_ = new DoubleVector( bandwidth_*cols_ );

      // Each diagonal inside the requested band is copied from A. Entries of A outside the band
      // are dropped.
      for( int k = -lowerBandwidth_; k <= upperBandwidth_; ++k )
      {
        Slice sl = DiagonalSlice( k );
        dataVector_[sl] = A.Diagonal( k );
      }
    }

    /// <summary>
    /// Creates a band matrix from a DoubleTriDiagonalMatrix.
    /// </summary>
    /// <param name="A">The DoubleTriDiagonalMatrix.</param>
    public DoubleBandMatrix( DoubleTriDiagMatrix A )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;
      // A tridiagonal matrix is a band matrix with one diagonal on each side, so the bandwidth is
      // 3.
      bandwidth_ = 3;
      upperBandwidth_ = 1;
      lowerBandwidth_ = 1;
      dataVector_ = new DoubleVector( bandwidth_*cols_ );

      for( int k = -lowerBandwidth_; k <= upperBandwidth_; ++k )
      {
        Slice sl = DiagonalSlice( k );
        dataVector_[sl] = A.Diagonal( k );
      }
    }

    /// <summary>
    /// Creates a band matrix from a DoubleSymBandMatrix.
    /// </summary>
    /// <param name="A">The DoubleSymBandMatrix.</param>
    public DoubleBandMatrix( DoubleSymBandMatrix A )
    {
      rows_ = A.Rows;
      cols_ = A.Cols;
      bandwidth_ = A.Bandwidth;
      upperBandwidth_ = A.HalfBandwidth;
      lowerBandwidth_ = A.HalfBandwidth;
      dataVector_ = new DoubleVector( bandwidth_*cols_ );

      // A symmetric band stores only diagonals k>=0. Diagonal -k equals diagonal k, so both sides
      // of the band are filled from Diagonal(|k|).
      for( int k = -lowerBandwidth_; k <= upperBandwidth_; ++k )
      {
        Slice sl = DiagonalSlice( k );
        dataVector_[sl] = A.Diagonal( Math.Abs( k ) );
      }
    }

    #endregion

    #region Serialization

    private const string LowerBandwidthName = "LowerBandwidth";
    private const string UpperBandwidthName = "UpperBandwidth";
    private const string RowsName = "Rows";
    private const string ColsName = "Cols";
    private const string DataVectorName = "DataVector";

    /// <summary>
    /// Initialize a new instance from serialized data.
    /// </summary>
    /// <param name="si">The serialized data.</param>
    /// <param name="ctx">The source and destination of the serialized
    /// stream.</param>
    public DoubleBandMatrix( SerializationInfo si, StreamingContext ctx )
    {
      lowerBandwidth_ = (int)si.GetValue( LowerBandwidthName, typeof( int ) );
      upperBandwidth_ = (int)si.GetValue( UpperBandwidthName, typeof( int ) );
      // The bandwidth is not serialized. It is rebuilt from the two half-widths, keeping the same
      // invariant as the constructors.
      bandwidth_ = lowerBandwidth_ + upperBandwidth_ + 1;
      rows_ = (int)si.GetValue( RowsName, typeof( int ) );
      cols_ = (int)si.GetValue( ColsName, typeof( int ) );
      dataVector_ = (DoubleVector)si.GetValue( DataVectorName,
        typeof( DoubleVector ) );
    }

    #endregion // Serialization

    #region Status query

    /// <summary>
    /// The number of rows in the matrix.
    /// </summary>
    public int Rows
    { get { return rows_; } }

    /// <summary>
    /// The number of columns in the matrix.
    /// </summary>
    public int Cols
    { get { return cols_; } }

    /// <summary>
    /// The upper bandwidth of the matrix.
    /// </summary>
    public int UpperBandwidth
    { get { return upperBandwidth_; } }

    /// <summary>
    /// The lower bandwidth of the matrix.
    /// </summary>
    public int LowerBandwidth
    { get { return lowerBandwidth_; } }

    /// <summary>
    /// The bandwidth of the matrix.
    /// </summary>
    public int Bandwidth
    { get { return bandwidth_; } }

    /// <summary>
    /// The Data vector contains the underlying matrix data. Different algorithms 
    /// require different layouts. Please see those algorithms for thier layouts.
    /// </summary>
    public DoubleVector DataVector
    { get { return dataVector_; } }

    /// <summary>
    /// Gets or sets the matrix element at the given row and column indices.
    /// </summary>
    /// <exception cref="NonModifiableElementException"> Attempt to set an entry
    /// outside the band of the matrix to a value other than
    /// zero.</exception>
    public double this[int row, int col]
    {
      get
      {
        if( row >= rows_ || col >= cols_ )
        {
          string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
          throw new IndexOutOfRangeException( msg );
        }

        // A position outside the band reads as 0 without touching storage. The band test is
        // col-row <= upper and row-col <= lower.
        return ( ( col - row <= upperBandwidth_ ) &&
          ( row - col <= lowerBandwidth_ ) ) ?
          dataVector_[DataIndex( row, col )] : 0;
      }

      set
      {
        if( row >= rows_ || col >= cols_ )
        {
          string msg = String.Format( "({0},{1}) is out of bounds.", row, col );
          throw new IndexOutOfRangeException( msg );
        }

        // Outside the band only zero may be assigned. Assigning zero there is accepted and stores
        // nothing, because the value is already implied.
        if( ( col - row > upperBandwidth_ ) ||
          ( row - col > lowerBandwidth_ ) )
        {
          if( value != 0 )
          {
            string msg = String.Format(
              "({0},{1}) is outside the bandwidth of the matrix.", row, col );
            throw new NonModifiableElementException( msg );
          }
        }
        else
        {
          dataVector_[DataIndex( row, col )] = value;
        }
      }
    }

    /// <summary>
    /// Creates a deep copy of a band matrix by cloning all members.
    /// </summary>
    /// <returns>
    /// A new DoubleBandMatrix that is a deep copy of this band matrix.
    /// </returns>
    public object Clone()
    {
      // The data vector is cloned, so the copy shares no storage with this matrix.
      return new DoubleBandMatrix( (DoubleVector)dataVector_.Clone(),
        rows_, cols_, lowerBandwidth_, upperBandwidth_ );
    }

    /// <summary>
    /// Creates a shallow copy of a band matrix.
    /// </summary>
    /// <remarks>
    /// Use this method to create a copy of a band matrix in a situation where
    /// the you don't need a full deep copy because the other matrix in an
    /// operation will just be overwritten or thrown away.
    /// </remarks>
    /// <returns>
    /// A new DoubleBandMatrix that is a shallow copy of this band matrix.
    /// </returns>
    public DoubleBandMatrix ShallowCopy()
    {
      // The data vector is shared. A write through either matrix is visible in both until
      // DeepenThisCopy is called.
      return new DoubleBandMatrix( dataVector_, rows_, cols_,
        lowerBandwidth_, upperBandwidth_ );
    }

    /// <summary>
    /// Upgrade a shallow copy of a band matirx to a deep copy by cloning all of
    /// the ancillary data.
    /// </summary>
    public void DeepenThisCopy()
    {
      // This replaces the shared vector with a private clone and leaves the shape and bandwidths
      // unchanged.
      dataVector_ = (DoubleVector)dataVector_.Clone();
    }

    /// <summary>
    /// Creates a leading submatrix of a band matrix.
    /// </summary>
    /// <remarks>
    /// The leading submatrix is a square <c>k</c> by <c>k</c> matrix, where
    /// <c>k</c> is the parameter <paramref name="k"/>.
    /// </remarks>
    /// <param name="k">The number of rows and columns of the leading submatrix.
    /// </param>
    /// <returns> The new matrix.</returns>
    public DoubleBandMatrix LeadingSubmatrix( int k )
    {
      // Because storage is column-major, the first k columns occupy the first k*bandwidth values.
      // The submatrix is therefore a view sharing this matrix's data, and the constructor's row
      // check requires k >= bandwidth.
      DoubleVector dv = dataVector_[new Slice( 0, k*bandwidth_ )];
      return new DoubleBandMatrix( dv, k, k, lowerBandwidth_, upperBandwidth_ );
    }

    /// <summary>
    /// Returns a <see cref="String"/> representation of this band matrix.
    /// </summary>
    /// <returns>A string represetation of this band matrix.</returns>
    public override string ToString()
    {
      return FormatMatrix( false, null );
    }

    /// <overloads>
    /// Returns a formatted <see cref="String"/> representation of this band
    /// matrix.
    /// </overloads>
    /// <include file='Overloads.doc' path='doc/overload[@name="ToString(String)"]/*'/>
    public string ToString( string formatString )
    {
      return FormatMatrix( true, formatString );
    }

    /// <summary>
    /// Determines whether the specified <see cref="Object"/> is equal to the
    /// current <see cref="Object"/>.
    /// </summary>
    /// <param name="o">The <see cref="Object"/> to compare with the current
    /// instance.</param>
    /// <returns><b>true</b> if the specified <see cref="Object"/> is equal to the
    /// current instance; otherwise, <b>false</b>.</returns>
    public override bool Equals( object o )
    {
      // An exact type match is required, so a subclass instance never equals a base instance.
      if( o == null || o.GetType() != GetType() ) return false;

      DoubleBandMatrix dbm = (DoubleBandMatrix)o;
      // Shape and both bandwidths must match before the contents are compared. Two matrices with
      // the same values but different bandwidths are unequal.
      if( dbm.rows_ != rows_ || dbm.cols_ != cols_ ||
        dbm.lowerBandwidth_ != lowerBandwidth_ ||
        dbm.upperBandwidth_ != upperBandwidth_ )
      {
        return false;
      }

      // Only diagonals inside the band are compared, since everything outside is zero by
      // construction.
      for( int k = -lowerBandwidth_; k <= upperBandwidth_; ++k )
      {
        if( Diagonal( k ) != dbm.Diagonal( k ) )
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// A hash code for this matrix well suited to heterogeneous collections.
    /// </summary>
    /// <include file='Examples/DoubleBandMatrixExamples.cs'
    /// path='examples/HashCode/*'/>
    public override int GetHashCode()
    {
      // The diagonal hashes and the shape fields are combined by XOR, so equal matrices produce
      // equal hashes.
      int result = 0;

      for( int k = -lowerBandwidth_; k <= upperBandwidth_; ++k )
      {
        result ^= Diagonal( k ).GetHashCode();
      }

      result ^= this.rows_;
      result ^= this.cols_;
      result ^= this.lowerBandwidth_;
      result ^= this.upperBandwidth_;

      return result;
    }

    /// <summary>
    /// The kth diagonal of the matrix.
    /// </summary>
    /// <param name="k">The index of the diagonal. Positive indices
    /// correspond to diagonals above the main diagonal; negative indices
    /// correspond to diagonals below the main diagonal.</param>
    public DoubleVector Diagonal( int k )
    {
      int start, num;

      if( k >= 0 )
      {
        if( k > cols_ - 1 )
        {
          string msg = String.Format(
            "Diagonal {0} exceeds the number of columns {1}", k, cols_ );
          throw new IndexOutOfRangeException( msg );
        }

        start = DataIndex( 0, k );
        // The length of diagonal k>=0 is min(rows, cols-k). For example, 5x4 with k=1 gives
        // min(5,3)=3.
        num = rows_ < cols_ - k ? rows_ : cols_ - k;

        // A diagonal above the band has no storage, so a fresh zero vector of the right length is
        // returned instead of a view. Writes to it do not reach the matrix.
        if( k > upperBandwidth_ ) return new DoubleVector( num );
      }
      else
      {
        if( -k > rows_ - 1 )
        {
          string msg = String.Format(
            "Diagonal {0} exceeds the number of rows {1}", k, rows_ );
          throw new IndexOutOfRangeException( msg );
        }

        start = DataIndex( -k, 0 );
        // The length of diagonal k<0 is min(cols, rows+k). For example, 5x4 with k=-2 gives
        // min(4,3)=3.
        num = cols_ < rows_ + k ? cols_ : rows_ + k;

        // The same holds below the band: the caller gets a detached vector of zeros.
        if( -k > lowerBandwidth_ ) return new DoubleVector( num );
      }

      // The returned vector is a strided view into dataVector_, with stride bandwidth_, so writing
      // into it changes the matrix. Diagonal, Add, Resize and Transpose all rely on this.
      return dataVector_[new Slice( start, num, bandwidth_ )];
    }

    /// <summary>
    /// The diagonal of the matrix.
    /// </summary>
    public DoubleVector Diagonal()
    {
      return Diagonal( 0 );
    }

    /// <summary>
    /// Get object data for serialization.
    /// </summary>
    /// <param name="si">The serialized data.</param>
    /// <param name="ctx">The destination and source of the serialized
    /// stream.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( LowerBandwidthName, lowerBandwidth_,
        lowerBandwidth_.GetType() );
      si.AddValue( UpperBandwidthName, upperBandwidth_,
        upperBandwidth_.GetType() );
      si.AddValue( RowsName, rows_, rows_.GetType() );
      si.AddValue( ColsName, cols_, cols_.GetType() );
      si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
    }

    /// <summary>
    /// Returns the transpose of this band matrix.
    /// </summary>
    public DoubleBandMatrix Transpose()
    {
      // The transpose swaps rows with columns and upper with lower bandwidth, so diagonal k of
      // this matrix becomes diagonal -k of the result.
      DoubleBandMatrix result = new DoubleBandMatrix( cols_, rows_, upperBandwidth_,
        lowerBandwidth_ );

      Slice all = Slice.All;

      for( int k = -lowerBandwidth_; k <= upperBandwidth_; ++k )
      {
        // Diagonal(-k) of the result lies inside its band, so it is a view and the assignment
        // writes into the result's storage.
        result.Diagonal( -k )[all] = Diagonal( k );
      }

      return result;
    }

    #endregion

    #region Mathematical Methods

    /// <summary>
    /// Changes the size of a band matrix retaining the band structure but
    /// not necessarily the data within the band.
    /// </summary>
    /// <remarks>
    /// The data within the band are set to an unspecified value--most likely
    /// zero. After this operation, data should be reset.
    /// Making a matrix smaller is trivial, however if the new matrix is larger
    /// in size this operation must allocate new memory.
    /// </remarks>
    /// <param name="rows">The number of rows in the resized matrix.</param>
    /// <param name="cols">The number of columns in the resized matrix.</param>
    public void Resize( int rows, int cols )
    {
      // The new storage keeps the current bandwidths. The constructor's row check applies to the
      // new row count.
      DoubleBandMatrix result = new DoubleBandMatrix( rows, cols,
        lowerBandwidth_, upperBandwidth_ );

      Slice one = new Slice( 0, 1 );
      Slice all = Slice.All;

      DoubleVector lhs, rhs;
      for( int k = -lowerBandwidth_; k <= upperBandwidth_; ++k )
      {
        lhs = result.Diagonal( k );
        rhs = this.Diagonal( k );

        // Only the overlapping leading part of each diagonal is copied: the shorter length is
        // taken from the front of both diagonals. Growing leaves the tail zero, and shrinking
        // drops it.
        if( lhs.Length <= rhs.Length )
        {
          one.Set( 0, lhs.Length, 1 );
          lhs[all] = rhs[one];
        }
        else
        {
          one.Set( 0, rhs.Length, 1 );
          lhs[one] = rhs[all];
        }
      }

      // This matrix adopts the new storage. Any shallow copy that shared the old vector keeps the
      // old data.
      this.dataVector_ = result.dataVector_;

      this.rows_ = rows;
      this.cols_ = cols;
    }

    /// <summary>
    /// Changes the size and the bandwith of a band matrix retaining the band 
    /// structure but not necessarily the data within the band.
    /// </summary>
    /// <remarks>
    /// The data within the band are set to an unspecified value--most likely zero.
    /// After this operation, data should be reset.
    /// Making a matrix smaller is trivial, however if the new matrix is larger
    /// in size this operation must allocate new memory.
    /// </remarks>
    /// <param name="rows">The number of rows in the resized matrix.</param>
    /// <param name="cols">The number of columns in the resized matrix.</param>
    ///<param name="lowerBandwidth">The lower bandwidth of the new matrix.
    /// </param>
    /// <param name="upperBandwidth">The upper bandwidth of the new matrix.
    /// </param>
    public void Resize( int rows, int cols, int lowerBandwidth, int upperBandwidth )
    {
      DoubleBandMatrix result = new DoubleBandMatrix( rows, cols,
        lowerBandwidth, upperBandwidth );

      // Only diagonals present in both the old and the new band are carried over. Diagonals new to
      // the band start as zero.
      int minLowerBandwidth = lowerBandwidth < lowerBandwidth_ ?
        lowerBandwidth : lowerBandwidth_;

      int minUpperBandwidth = upperBandwidth < upperBandwidth_ ?
        upperBandwidth : upperBandwidth_;

      Slice one = new Slice( 0, 1 );
      Slice all = Slice.All;

      DoubleVector lhs, rhs;
      for( int k = -minLowerBandwidth; k <= minUpperBandwidth; ++k )
      {
        lhs = result.Diagonal( k );
        rhs = this.Diagonal( k );

        if( lhs.Length <= rhs.Length )
        {
          one.Set( 0, lhs.Length, 1 );
          lhs[all] = rhs[one];
        }
        else
        {
          one.Set( 0, rhs.Length, 1 );
          lhs[one] = rhs[all];
        }
      }

      this.dataVector_ = result.dataVector_;
      this.rows_ = rows;
      this.cols_ = cols;
      this.upperBandwidth_ = upperBandwidth;
      this.lowerBandwidth_ = lowerBandwidth;
      // The bandwidth is reset together with the half-widths so that DataIndex stays consistent
      // with the new storage.
      this.bandwidth_ = upperBandwidth + lowerBandwidth + 1;
    }

    #endregion

    #region Private methods

    private string FormatMatrix( bool useFormatString, string formatString )
    {
      double zero = 0;

      StringBuilder sb = new StringBuilder();
      // The header lists lower bandwidth, upper bandwidth and the shape, for example "1 2 5x4 [ ",
      // followed by every element in row order including the zeros outside the band.
      string s = String.Format( "{0} {1} {2}x{3} [ ",
        lowerBandwidth_, upperBandwidth_, rows_, cols_ );

      sb.Append( s );
      for( int i = 0; i < rows_; i++ )
      {
        for( int j = 0; j < cols_; j++ )
        {
          if( ( j - i <= upperBandwidth_ ) &&
            ( i - j <= lowerBandwidth_ ) )
          {
            if( useFormatString )
              sb.Append( dataVector_[DataIndex( i, j )].ToString( formatString ) );
            else
              sb.Append( dataVector_[DataIndex( i, j )] );
          }
          else
          {
            if( useFormatString )
              sb.Append( zero.ToString( formatString ) );
            else
              sb.Append( zero );
          }
          sb.Append( ' ' );

          // An extra space after each row except the last separates rows with a double space.
          if( j == cols_ - 1 && i < rows_ - 1 ) sb.Append( ' ' );
        }
      }

      sb.Append( ']' );

      return sb.ToString();
    }

    private int DataIndex( int r, int c )
    {
      // Storage is column-major with one slot per band position in each column, so element (r,c)
      // sits at column c's block start plus its offset r-c from the diagonal, shifted by the upper
      // bandwidth. With lower 1 and upper 2 (bandwidth 4): (0,0) maps to 0+0+2=2, (1,0) to 3, and
      // (0,2) to 8-2+2=8. Stepping along a diagonal, from (r,c) to (r+1,c+1), always adds exactly
      // bandwidth_, which is why diagonals are strided slices.
      return c*bandwidth_ + r - c + upperBandwidth_;
    }

    private bool CheckSize( int r, int c )
    {
      return ( rows_ == r && cols_ == c );
    }

    /// <summary>
    /// This returns the storage slice of diagonal k, used by the constructors to fill the band.
    /// Unlike Diagonal, it throws for k above the upper band instead of returning zeros, so it may
    /// only be called for k inside the band.
    /// </summary>
    private Slice DiagonalSlice( int k )
    {
      int start, num;

      if( k >= 0 )
      {
        if( k > upperBandwidth_ )
        {
          string msg = String.Format(
            "Diagonal {0} exceeds the upper bandwidth {1}", k, upperBandwidth_ );
          throw new IndexOutOfRangeException( msg );
        }

        // Diagonal k>=0 starts at row 0 of column k.
        start = DataIndex( 0, k );
        num = rows_ < cols_ - k ? rows_ : cols_ - k;
      }
      else
      {
        if( -k > rows_ - 1 )
        {
          string msg = String.Format(
            "Diagonal {0} exceeds the lower bandwidth rows {1}", k, lowerBandwidth_ );
          throw new IndexOutOfRangeException( msg );
        }

        // Diagonal k<0 starts at row -k of column 0.
        start = DataIndex( -k, 0 );
        num = cols_ < rows_ + k ? cols_ : rows_ + k;
      }

      return new Slice( start, num, bandwidth_ );
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// The negative of a band matrix using unary minus operator.
    /// </summary>
    /// <param name="A">The band matrix A.</param>
    /// <returns> -A, the negative of matrix A.</returns>
    public static DoubleBandMatrix Negate( DoubleBandMatrix A )
    {
      return -A;
    }

    /// <summary>
    /// The sum of two band matrices using the binary plus operator.
    /// </summary>
    /// <param name="A"> The addend.</param>
    /// <param name="B"> The augend.</param>
    /// <returns> A + B, the sum of the the matrices A and B.</returns>
    public static DoubleBandMatrix Add( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      return A + B;
    }

    /// <summary>
    /// The sum of a scalar and a band matrix using the binary plus operator.
    /// </summary>
    /// <param name="A"> The matrix A.</param>
    /// <param name="a"> The scalar a.</param>
    /// <returns> a + A, the sum of a and the matrix A.</returns>
    public static DoubleBandMatrix Add( double a, DoubleBandMatrix A )
    {
      return a + A;
    }

    /// <summary>
    /// The sum of a band matrix and a scalar using the binary plus operator.
    /// </summary>
    /// <param name="a"> The scalar a.</param>
    /// <param name="A"> The matrix A.</param>
    /// <returns> A + a, the sum of a and the matrix A.</returns>
    public static DoubleBandMatrix Add( DoubleBandMatrix A, double a )
    {
      return A + a;
    }

    /// <summary>
    /// The difference of two band matrices using the binary minus operator.
    /// </summary>
    /// <param name="A"> The minuend.</param>
    /// <param name="B"> The subtrahend.</param>
    /// <returns> A - B, the difference of the matrices A and B.</returns>
    public static DoubleBandMatrix Subtract( DoubleBandMatrix A,
      DoubleBandMatrix B )
    {
      return A - B;
    }

    /// <summary>
    /// The difference of a scalar and a band matrix using the binary minus
    /// operator.
    /// </summary>
    /// <param name="a"> The scalar a.</param>
    /// <param name="A"> The matrix A.</param>
    /// <returns> a - A, the difference of a and the matrix A.</returns>
    public static DoubleBandMatrix Subtract( double a, DoubleBandMatrix A )
    {
      return a - A;
    }

    /// <summary>
    /// The difference of a band matrix and a scalar using the binary minus
    /// operator.
    /// </summary>
    /// <param name="A"> The matrix A.</param>
    /// <param name="a"> The scalar a.</param>
    /// <returns> A - a, The difference of the matrix A and a.</returns>
    public static DoubleBandMatrix Subtract( DoubleBandMatrix A, double a )
    {
      return A - a;
    }

    /// <summary>
    /// The product of two band matrices using the binary multiplication operator.
    /// </summary>
    /// <param name="A"> The multiplier.</param>
    /// <param name="B"> The multiplicand.</param>
    /// <returns> A * B, the product of the matrices A and B.</returns>
    public static DoubleBandMatrix Multiply( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      return A*B;
    }

    /// <summary>
    /// The product of a scalar and a band matrix using the binary
    /// multiplication operator.
    /// </summary>
    /// <param name="a"> The scalar a.</param>
    /// <param name="A"> The matrix A.</param>
    /// <returns> a * A, the product of a and the matrix A.</returns>
    public static DoubleBandMatrix Multiply( double a, DoubleBandMatrix A )
    {
      return a*A;
    }

    /// <summary>
    /// The product of a scalar and a band matrix using the binary
    /// multiplication operator.
    /// </summary>
    /// <param name="A"> The matrix A.</param>
    /// <param name="a"> The scalar a.</param>
    /// <returns> A * a, the product of a and the matrix A.</returns>
    public static DoubleBandMatrix Multiply( DoubleBandMatrix A, double a )
    {
      return A*a;
    }

    /// <summary>
    /// The quotient of two band matrices using the binary division operator.
    /// </summary>
    /// <param name="A"> The dividend.</param>
    /// <param name="B"> The divisor.</param>
    /// <returns> A / B, the quotient of the matrices A and B.</returns>
    public static DoubleBandMatrix Divide( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      return A / B;
    }

    /// <summary>
    /// The quotient of a scalar and a band matrix using the binary
    /// division operator.
    /// </summary>
    /// <param name="a"> The scalar a.</param>
    /// <param name="A"> The matrix A.</param>
    /// <returns> a / A, the quotient of a and the matrix A.</returns>
    public static DoubleBandMatrix Divide( double a, DoubleBandMatrix A )
    {
      return a / A;
    }

    /// <summary>
    /// The quotient of a band matrix and a scalar using the binary division
    /// operator.
    /// </summary>
    /// <param name="A"> The matrix A.</param>
    /// <param name="a"> The scalar a.</param>
    /// <returns> A / a, the quotient of the matrix A and a.</returns>
    public static DoubleBandMatrix Divide( DoubleBandMatrix A, double a )
    {
      return A / a;
    }
    #endregion

    #region Operators

    /// <summary>
    /// Implicitly converts a FloatBandMatrix to a DoubleBandMatrix.
    /// </summary>
    /// <param name="A">A band matrix of floats.</param>
    /// <returns>An equivalent band matrix of doubles.</returns>
    public static implicit operator DoubleBandMatrix( FloatBandMatrix A )
    {
      return new DoubleBandMatrix( (DoubleVector)A.DataVector, A.Rows, A.Cols,
        A.LowerBandwidth, A.UpperBandwidth );
    }

    /// <summary>
    /// The unary plus operator.
    /// </summary>
    /// <param name="A">Unary plus operand.</param>
    /// <returns> A.</returns>
    public static DoubleBandMatrix operator+ ( DoubleBandMatrix A )
    {
      return A;
    }

    /// <summary>
    /// The unary minus operator.
    /// </summary>
    /// <param name="A">Unary minus operand.</param>
    /// <returns> Negative of matrix A.</returns>
    public static DoubleBandMatrix operator- ( DoubleBandMatrix A )
    {
      DoubleBandMatrix result = new DoubleBandMatrix( A.Rows, A.Cols,
        A.LowerBandwidth, A.UpperBandwidth );

      for( int i = 0; i < A.Rows; i++ )
      {
        for( int j = 0; j < A.Cols; j++ )
        {
          // Only in-band positions are negated. Positions outside the band stay zero in the
          // result, and the indexer setter would reject a nonzero value there.
          if( ( j - i > A.UpperBandwidth ) || ( i - j > A.LowerBandwidth ) )
          { continue; }
          result[i, j] = -A[i, j];
        }
      }

      return result;
    }

    /// <summary>
    /// The equality operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="B">Right-hand operand.</param>
    /// <returns>true if the operands are equal, false otherwise.</returns>
    public static bool operator==( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      // Two null references are equal. A null on the left is never equal to a non-null value on
      // the right.
      if( (object)A == null ) return (object)B == null;

      return A.Equals( B );
    }

    /// <summary>
    /// The inequality operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="B">Right-hand operand.</param>
    /// <returns>true if the operands are not equal, false otherwise.</returns>
    public static bool operator!=( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      return !( A == B );
    }

    /// <summary>
    /// The binary addition operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="B">Right-hand operand.</param>
    /// <returns>Sum of two band matrices.</returns>
    public static DoubleBandMatrix operator+ ( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      if( !A.CheckSize( B.rows_, B.cols_ ) )
      {
        throw new MismatchedSizeException( "Adding banded matrices",
          A.rows_, A.cols_,
          B.rows_, B.cols_ );
      }

      DoubleBandMatrix lhsUpper, rhsUpper, lhsLower, rhsLower;

      // The operand with the wider upper band provides the upper diagonals that the other operand
      // lacks.
      if( A.upperBandwidth_ >= B.upperBandwidth_ )
      {
        lhsUpper = A;
        rhsUpper = B;
      }
      else
      {
        lhsUpper = B;
        rhsUpper = A;
      }

      if( A.lowerBandwidth_ >= B.lowerBandwidth_ )
      {
        lhsLower = A;
        rhsLower = B;
      }
      else
      {
        lhsLower = B;
        rhsLower = A;
      }

      // The sum's band covers the wider of the two bands on each side.
      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        lhsLower.lowerBandwidth_, lhsUpper.upperBandwidth_ );

      Slice all = Slice.All;

      for( int k = 0; k <= result.upperBandwidth_; ++k )
      {
        // Within both operands' upper bands the diagonals are added. Beyond the narrower band the
        // other operand is zero, so the wider one's diagonal is copied.
        if( k <= rhsUpper.upperBandwidth_ )
        {
          DoubleVector.Add( A.Diagonal( k ), B.Diagonal( k ), result.Diagonal( k ) );
        }
        else
        {
          result.Diagonal( k )[all] = lhsUpper.Diagonal( k );
        }
      }

      // The lower diagonals are handled the same way, walking downward from -1.
      for( int k = -1; k >= -lhsLower.lowerBandwidth_; --k )
      {
        if( -k <= rhsLower.lowerBandwidth_ )
        {
          DoubleVector.Add( A.Diagonal( k ), B.Diagonal( k ), result.Diagonal( k ) );
        }
        else
        {
          result.Diagonal( k )[all] = lhsLower.Diagonal( k );
        }
      }

      return result;
    }

    /// <summary>
    /// The binary addition operator.
    /// </summary>
    /// <param name="a">Left-hand operand.</param>
    /// <param name="A">Right-hand operand.</param>
    /// <returns>Sum of the scalar a and the band matrix A.</returns>
    public static DoubleBandMatrix operator+ ( double a, DoubleBandMatrix A )
    {
      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        A.lowerBandwidth_, A.upperBandwidth_ );

      // The scalar is combined only with in-band entries. Positions outside the band stay zero and
      // are not shifted by a.
      for( int k = -result.lowerBandwidth_; k <= result.upperBandwidth_; ++k )
      {
        DoubleVector.Add( a, A.Diagonal( k ), result.Diagonal( k ) );
      }

      return result;
    }

    /// <summary>
    /// The binary addition operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="a">Right-hand operand.</param>
    /// <returns>Sum of the scalar a and the band matrix A.</returns>
    public static DoubleBandMatrix operator+ ( DoubleBandMatrix A, double a )
    {
      // Addition commutes, so this reuses the scalar-first form.
      return a + A;
    }

    /// <summary>
    /// The binary subtraction operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="B">Right-hand operand.</param>
    /// <returns>Difference of two band matrices.</returns>
    public static DoubleBandMatrix operator- ( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      if( !A.CheckSize( B.rows_, B.cols_ ) )
      {
        throw new MismatchedSizeException( "Subtracting banded matrices",
          A.rows_, A.cols_,
          B.rows_, B.cols_ );
      }

      DoubleBandMatrix lhsUpper, rhsUpper, lhsLower, rhsLower;
      bool negateUpper;

      if( A.upperBandwidth_ >= B.upperBandwidth_ )
      {
        lhsUpper = A;
        rhsUpper = B;
        negateUpper = false;
      }
      else
      {
        lhsUpper = B;
        rhsUpper = A;
        // When B has the wider upper band, the diagonals only B has must appear negated in A-B,
        // because A is zero there.
        negateUpper = true;
      }

      bool negateLower;
      if( A.lowerBandwidth_ >= B.lowerBandwidth_ )
      {
        lhsLower = A;
        rhsLower = B;
        negateLower = false;
      }
      else
      {
        lhsLower = B;
        rhsLower = A;
        negateLower = true;
      }

      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        lhsLower.lowerBandwidth_, lhsUpper.upperBandwidth_ );

      Slice all = Slice.All;

      for( int k = 0; k <= result.upperBandwidth_; ++k )
      {
        if( k <= rhsUpper.upperBandwidth_ )
        {
          DoubleVector.Subtract( A.Diagonal( k ), B.Diagonal( k ), result.Diagonal( k ) );
        }
        else
        {
          DoubleVector lhs = lhsUpper.Diagonal( k );
          DoubleVector resultDiag = result.Diagonal( k );
          // This copies with a sign flip when the wider operand is the subtrahend B, and copies
          // unchanged when it is A.
          if( negateUpper )
          {
            for( int i = 0; i < lhs.Length; ++i )
            {
              resultDiag[i] = -lhs[i];
            }
          }
          else
          {
            resultDiag[all] = lhs;
          }
        }
      }

      for( int k = -1; k >= -lhsLower.lowerBandwidth_; --k )
      {
        if( -k <= rhsLower.lowerBandwidth_ )
        {
          DoubleVector.Subtract( A.Diagonal( k ), B.Diagonal( k ), result.Diagonal( k ) );
        }
        else
        {
          DoubleVector lhs = lhsLower.Diagonal( k );
          DoubleVector resultDiag = result.Diagonal( k );
          if( negateLower )
          {
            for( int i = 0; i < lhs.Length; ++i )
            {
              resultDiag[i] = -lhs[i];
            }
          }
          else
          {
            resultDiag[all] = lhs;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// The binary subtraction operator.
    /// </summary>
    /// <param name="a">Left-hand operand.</param>
    /// <param name="A">Right-hand operand.</param>
    /// <returns>Difference of the scalar a and    the band matrix A.</returns>
    public static DoubleBandMatrix operator- ( double a, DoubleBandMatrix A )
    {
      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        A.lowerBandwidth_, A.upperBandwidth_ );

      // As with scalar addition, only the stored band receives a - A.
      for( int k = -result.lowerBandwidth_; k <= result.upperBandwidth_; ++k )
      {
        DoubleVector.Subtract( a, A.Diagonal( k ), result.Diagonal( k ) );
      }

      return result;
    }

    /// <summary>
    /// The binary subtraction operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="a">Right-hand operand.</param>
    /// <returns>Difference of the band matrix A and the scalar a.</returns>
    public static DoubleBandMatrix operator- ( DoubleBandMatrix A, double a )
    {
      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        A.lowerBandwidth_, A.upperBandwidth_ );

      for( int k = -result.lowerBandwidth_; k <= result.upperBandwidth_; ++k )
      {
        DoubleVector.Subtract( A.Diagonal( k ), a, result.Diagonal( k ) );
      }

      return result;
    }

    /// <summary>
    /// The binary multiplication operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="B">Right-hand operand.</param>
    /// <returns>Product of two band matrices.</returns>
    public static DoubleBandMatrix operator*( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      if( !A.CheckSize( B.rows_, B.cols_ ) )
      {
        throw new MismatchedSizeException( "Multiplying banded matrices",
          A.rows_, A.cols_,
          B.rows_, B.cols_ );
      }

      // The product here is element-wise, and outside either band one factor is zero. The result
      // therefore needs only the narrower band on each side.
      int lowerBandwidth = A.lowerBandwidth_ < B.lowerBandwidth_ ?
        A.lowerBandwidth_ : B.lowerBandwidth_;

      int upperBandwidth = A.upperBandwidth_ < B.upperBandwidth_ ?
        A.upperBandwidth_ : B.upperBandwidth_;

      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_, lowerBandwidth,
        upperBandwidth );

      for( int k = 0; k <= result.upperBandwidth_; ++k )
      {
        DoubleVector.Multiply( A.Diagonal( k ), B.Diagonal( k ),
          result.Diagonal( k ) );
      }

      for( int k = -1; k >= -result.lowerBandwidth_; --k )
      {
        DoubleVector.Multiply( A.Diagonal( k ), B.Diagonal( k ),
          result.Diagonal( k ) );
      }

      return result;
    }

    /// <summary>
    /// The binary multiplication operator.
    /// </summary>
    /// <param name="a">Left-hand operand.</param>
    /// <param name="A">Right-hand operand.</param>
    /// <returns>Product of the scalar a and the band matrix A.</returns>
    public static DoubleBandMatrix operator* ( double a, DoubleBandMatrix A )
    {
      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        A.lowerBandwidth_, A.upperBandwidth_ );

      for( int k = -result.lowerBandwidth_; k <= result.upperBandwidth_; ++k )
      {
        DoubleVector.Multiply( a, A.Diagonal( k ), result.Diagonal( k ) );
      }

      return result;
    }

    /// <summary>
    /// The binary multiplication operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="a">Right-hand operand.</param>
    /// <returns>Product of the scalar a and the band matrix A.</returns>
    public static DoubleBandMatrix operator* ( DoubleBandMatrix A, double a )
    {
      // Scalar multiplication commutes, so this reuses the scalar-first form.
      return a*A;
    }

    /// <summary>
    /// The binary division operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="B">Right-hand operand.</param>
    /// <returns>Quotient of two band matrices.</returns>
    public static DoubleBandMatrix operator/( DoubleBandMatrix A, DoubleBandMatrix B )
    {
      if( !A.CheckSize( B.rows_, B.cols_ ) )
      {
        throw new MismatchedSizeException( "Dividing banded matrices",
          A.rows_, A.cols_,
          B.rows_, B.cols_ );
      }

      // The division is element-wise. A's band must lie inside B's so that every in-band divisor
      // comes from B's stored diagonals rather than from B's implied zeros.
      if( A.upperBandwidth_ > B.upperBandwidth_ ||
        A.lowerBandwidth_ > B.lowerBandwidth_ )
      {
        throw new MismatchedSizeException(
          "Dividing banded matrices, incompatible bandwidths" );
      }

      // Outside A's band the quotient is zero over B's entry, so A's bandwidths suffice for the
      // result.
      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        A.lowerBandwidth_, A.upperBandwidth_ );

      for( int k = 0; k <= result.upperBandwidth_; ++k )
      {
        DoubleVector.Divide( A.Diagonal( k ), B.Diagonal( k ),
          result.Diagonal( k ) );
      }

      for( int k = -1; k >= -result.lowerBandwidth_; --k )
      {
        DoubleVector.Divide( A.Diagonal( k ), B.Diagonal( k ),
          result.Diagonal( k ) );
      }

      return result;
    }

    /// <summary>
    /// The binary division operator.
    /// </summary>
    /// <param name="a">Left-hand operand.</param>
    /// <param name="A">Right-hand operand.</param>
    /// <returns>Quotient of the scalar a and the band matrix A.</returns>
    public static DoubleBandMatrix operator/( double a, DoubleBandMatrix A )
    {
      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        A.lowerBandwidth_, A.upperBandwidth_ );

      // Only in-band entries are used as divisors. The zeros outside the band are never divided
      // into.
      for( int k = -result.lowerBandwidth_; k <= result.upperBandwidth_; ++k )
      {
        DoubleVector.Divide( a, A.Diagonal( k ), result.Diagonal( k ) );
      }

      return result;
    }

    /// <summary>
    /// The binary division operator.
    /// </summary>
    /// <param name="A">Left-hand operand.</param>
    /// <param name="a">Right-hand operand.</param>
    /// <returns>Quotient of the band matrix A and the scalar a.</returns>
    public static DoubleBandMatrix operator/( DoubleBandMatrix A, double a )
    {
      DoubleBandMatrix result = new DoubleBandMatrix( A.rows_, A.cols_,
        A.lowerBandwidth_, A.upperBandwidth_ );

      for( int k = -result.lowerBandwidth_; k <= result.upperBandwidth_; ++k )
      {
        DoubleVector.Divide( A.Diagonal( k ), a, result.Diagonal( k ) );
      }

      return result;
    }

    #endregion // Operators

    #region Member variables

    private int lowerBandwidth_;
    private int upperBandwidth_;
    private int bandwidth_;
    private int rows_;
    private int cols_;
    private DoubleVector dataVector_;

    #endregion
  }
}
