using System;
using System.Text;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

  /// <summary>
  /// Provides a DoubleHermitianBandMatrix (double precision, banded, Hermitian matrix) class.
  /// </summary>
  /// <remarks>
  /// <para>
  /// A <c>DoubleHermitianBandMatrix</c> is a double precision, Hermitian,
  /// banded matrix. A banded matrix is a general banded matrix with
  /// an equal number of subdiagonals and superdiagonals.  That is like all banded matrices,
  /// this <c>DoubleHermitianBandMatrix</c> can be fully described by 
  /// its main diagonal and super diagonals.  Thus this matrix
  /// is sufficiently represented by a <see cref="DoubleComplexArray"/> with a length
  /// <c>order * (halfBandwidth + 1)</c>. To allow a more efficient column
  /// only packed form the representation is rearraged internally so that the 
  /// reference to the <c>i,j</c> entry has an index of <c>row + column*halfBandwidth + halfBandwidth</c>.
  /// </para><para>
  /// There is a constructor whose parameters match that of the
  /// LAPACK packed form described above. There is also a 
  /// constructor which takes a general <c>order x order</c> double precision matrix.
  /// as input.  The upper portion of the matrix is copied into internal storage.
  /// </para>
  /// <para>
  /// Due to their close relationship in NMath with symmetric banded matrices, 
  /// a constructor for building a <c>DoubleHermitianBandMatrix</c> from a
  /// <see cref="DoubleSymBandMatrix"/> is provided, as well as an implicit conversion.
  /// </para>
  /// <para>
  /// Please see the <a href="../MatrixClassHierarchy.pdf">Matrix Classes Diagram</a> for a 
  /// graphical representation.
  /// </para>
  /// </remarks>
  /// <seealso cref="DoubleComplexTriDiagMatrix"/>
  [Serializable]
    public class DoubleHermitianBandMatrix : ICloneable, ISerializable
  {

    #region Member data
    private int halfBandwidth_;
    private int order_;
    private DoubleComplexVector dataVector_;
    #endregion

    #region Constructors
    /// <overloads>
    /// Two constructors are available.
    /// </overloads>
    /// <summary>
    /// Constructs a <c>DoubleHermitianBandMatrix</c> given its dimenesions
    /// </summary>
    /// <param name="order">the row and column size</param>
    /// <param name="halfBandwidth">
    /// the number of nonzero sub and superdiagonals.
    /// </param>
    public DoubleHermitianBandMatrix( int order, int halfBandwidth )
    {
      // The order must hold the full bandwidth. Example: halfBandwidth 2 needs order of at least
      // 5. A halfBandwidth of 0 allows any order from 1 up.
      if( order < ( 2 * halfBandwidth + 1 ) )
      {
        string message = String.Format( "DoubleHermitianBandMatrix constructor: " +
          "number of rows, {0}, is less than the bandwidth, {1}.",
          order, ( 2 * halfBandwidth + 1 ) );
        throw new InvalidArgumentException( message );
      }

      halfBandwidth_ = halfBandwidth;
      order_ = order;

      dataVector_ = new DoubleComplexVector( order_ * ( halfBandwidth_ + 1 ) );
    }

    /// <summary>
    /// Copy the underlying data of a <c>DoubleComplexVector</c> in to a new
    /// <c>DoubleHermitianBandMatrix</c> given its dimenesions
    /// </summary>
    /// <param name="data">the data vector to be copied.</param>
    /// <param name="order">the row and column size.</param>
    /// <param name="halfBandwidth">
    /// the number of nonzero sub and superdiagonals.
    /// </param>
    public DoubleHermitianBandMatrix( DoubleComplexVector data, int order, int halfBandwidth )
    {
      if( order < ( 2 * halfBandwidth + 1 ) )
      {
        string message = String.Format( "DoubleHermitianBandMatrix constructor: " +
          "number of rows, {0}, is less than the bandwidth, {1}.",
          order, ( 2 * halfBandwidth + 1 ) );
        throw new InvalidArgumentException( message );
      }

      // The vector may be longer than order*(hbw+1). The extra tail is kept but never indexed.
      if( data.Length < order * ( halfBandwidth + 1 ) )
        throw new InvalidArgumentException( "DoubleHermitianBandMatrix " +
          "constructor: data vector has too few elements." );

      halfBandwidth_ = halfBandwidth;
      order_ = order;

      // The vector is referenced, not copied, so later writes through either object show up in the
      // other. Clone and ShallowCopy rely on this.
      dataVector_ = data;
    }

    /// <overloads>
    /// There are three constructors to construct a <c>DoubleHermitianBandMatrix</c> from a
    /// orignal matrix.
    /// </overloads>
    /// <summary>
    /// Construct a <c>DoubleHermitianBandMatrix</c> from a <see cref="DoubleComplexMatrix"/>
    /// whose <c>UpperTriangle</c> is banded.
    /// </summary>
    /// <param name="A">The input <c>DoubleComplexMatrix</c></param>
    /// <param name="halfBandwidth">
    /// the number of nonzero sub and superdiagonals of the input matrix.
    /// </param>
    public DoubleHermitianBandMatrix( DoubleComplexMatrix A, int halfBandwidth )
    {
      if( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "DoubleHermitianBandMatrix " +
          "constructor: input matrix is not square.", A.Rows, A.Cols );

      if( A.Rows < ( 2 * halfBandwidth + 1 ) )
      {
        string message = String.Format( "DoubleHermitianBandMatrix constructor: " +
          "number of rows, {0}, is less than the bandwidth, {1}.",
          A.Rows, ( 2 * halfBandwidth + 1 ) );
        throw new InvalidArgumentException( message );
      }

      order_ = A.Rows;
      halfBandwidth_ = halfBandwidth;

      // Only diagonals 0..halfBandwidth of A are read, so anything in A's lower triangle is
      // ignored. The matrix is taken as Hermitian from its upper triangle alone.
      dataVector_ = new DoubleComplexVector( ( halfBandwidth_ + 1 ) * order_ );
      for( int i = 0; i <= halfBandwidth_; i++ )
      {
        Slice s = DiagonalSlice( i );
        dataVector_[s] = A.Diagonal( i );
      }
    }

    /// <summary>
    /// Construct a <c>DoubleHermitianBandMatrix</c> from a <see cref="DoubleComplexTriDiagMatrix"/>.
    /// </summary>
    /// <param name="A">The input <c>DoubleComplexTriDiagMatrix</c></param>
    public DoubleHermitianBandMatrix( DoubleComplexTriDiagMatrix A )
    {
      if( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "DoubleHermitianBandMatrix " +
          "constructor: input matrix is not square.", A.Rows, A.Cols );

      order_ = A.Rows;
      // A tridiagonal matrix always has halfBandwidth 1. Its subdiagonal is discarded, and this
      // constructor does not check the order-versus-bandwidth rule.
      halfBandwidth_ = 1;

      dataVector_ = new DoubleComplexVector( ( halfBandwidth_ + 1 ) * order_ );
      dataVector_[DiagonalSlice( 0 )] = A.Diagonal( 0 );
      dataVector_[DiagonalSlice( 1 )] = A.Diagonal( 1 );
    }

    /// <summary>
    /// Construct a <c>DoubleHermitianBandMatrix</c> from a <see cref="DoubleComplexBandMatrix"/>.
    /// </summary>
    /// <param name="A">The input <c>DoubleComplexBandMatrix</c></param>
    public DoubleHermitianBandMatrix( DoubleComplexBandMatrix A )
    {
      if( A.Rows != A.Cols )
        throw new MatrixNotSquareException( "DoubleHermitianBandMatrix " +
          "constructor: input matrix is not square.", A.Rows, A.Cols );

      order_ = A.Rows;
      // Only the upper bandwidth of A is used, and its lower diagonals are dropped.
      halfBandwidth_ = A.UpperBandwidth;

      dataVector_ = new DoubleComplexVector( ( halfBandwidth_ + 1 ) * order_ );
      for( int i = 0; i <= halfBandwidth_; i++ )
      {
        Slice s = DiagonalSlice( i );
        dataVector_[s] = A.Diagonal( i );
      }
    }
    #endregion

    #region Serialization

    // For serialization
    const string HalfBandwidthName = "HalfBandwidth";
    const string OrderName = "Order";
    const string DataVectorName = "DataVector";


    /// <summary>
    /// Deserialzation Constructor
    /// </summary>
    /// <remarks>
    /// Constructs a new instance from a previously serialized one.
    /// </remarks>
    /// <param name="si">
    /// The <c>SerializationInfo</c> that holds the serialized object.
    /// </param>
    /// <param name="ctx">
    /// The <c>StreamingContext</c> that contains contextual information
    /// about the source or destination of the serialized stream associated
    /// with the <c>DoubleHermitianBandMatrix</c> being deserialized.
    /// </param>
    public DoubleHermitianBandMatrix( SerializationInfo si, StreamingContext ctx )
    {
      // The keys here must match the names written in GetObjectData. Renaming either side breaks
      // reading previously serialized data.
      halfBandwidth_ = (int)si.GetValue( HalfBandwidthName, typeof( int ) );
      order_ = (int)si.GetValue( OrderName, typeof( int ) );
      dataVector_ = (DoubleComplexVector)si.GetValue( DataVectorName, typeof( DoubleComplexVector ) );
    }
    #endregion

    #region Attributes
    /// <summary>
    /// Number of rows.
    /// </summary>
    public int Rows
    {
      get
      {
        return order_;
      }
    }

    /// <summary>
    /// Number of columns.
    /// </summary>
    public int Cols
    {
      get
      {
        return order_;
      }
    }

    /// <summary>
    /// Order of the matrix
    /// </summary>
    public int Order
    {
      get
      {
        return order_;
      }
    }

    /// <summary>
    /// Half the total number of diagonals.
    /// </summary>
    public int HalfBandwidth
    {
      get
      {
        return halfBandwidth_;
      }
    }

    /// <summary>
    /// The total number of diagonals
    /// </summary>
    public int Bandwidth
    {
      get
      {
        return 2 * halfBandwidth_ + 1;
      }
    }

    /// <summary>
    /// Direct access to the underlying <c>DoubleComplexVector</c>.
    /// </summary>
    public DoubleComplexVector DataVector
    {
      get
      {
        return dataVector_;
      }
    }
    #endregion

    #region Indexers

    /// <summary>
    /// Access elements via two-dimension zero-based indices
    /// </summary>
    /// <param name="row">Row index.</param>
    /// <param name="col">Column index.</param>
    /// <returns>
    /// The <c>[row,col]</c> element of the matrix.
    /// </returns>
    /// <exception cref="System.IndexOutOfRangeException">
    /// If <c>[row,col]</c> is an invalid matrix entry.
    /// </exception>
    public DoubleComplex this[int row, int col]
    {
      get
      {
        // Only the upper bounds are checked. A negative index passes this test and then falls into
        // the band tests or DataIndex.
        if( row >= order_ || col >= order_ )
        {
          string message = String.Format( "({0},{1}) is out of bounds.",
            row, col );
          throw new IndexOutOfRangeException( message );
        }
        else if( (col - row) > halfBandwidth_ || (row - col) > halfBandwidth_ )
        {
          return new DoubleComplex( 0.0, 0.0 );
        }
        else
        {
          // return the data
          DoubleComplex value = dataVector_[DataIndex( row, col )];
          // Only the upper triangle is stored, so an entry below the diagonal is read back as the
          // conjugate of its mirror entry.
          if( row <= col ) return value;
          else return NMathFunctions.Conj(value);
        }
      }
      set
      {
        if( row >= order_ || col >= order_ )
        {
          string message = String.Format( "({0},{1}) is out of bounds.",
            row, col );
          throw new IndexOutOfRangeException( message );
        }
        else if( (col - row) > halfBandwidth_ || (row - col) > halfBandwidth_ )
        {
          // Attempting to set values in the zero part of the band
          // is an error
          if( value != new DoubleComplex( 0.0, 0.0 ) )
          {
            string message = String.Format( "({0},{1}) is outside " +
              "the bandwidth of the matrix.", row, col );
            throw new NonModifiableElementException( message );
          }
        }
        else
        {
          // store the value
          if( row <= col ) dataVector_[DataIndex( row, col )] = value;
          else dataVector_[DataIndex( row, col )] = NMathFunctions.Conj(value);
        }
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns a deep copy (i.e. a clone).
    /// </summary>
    /// <returns>
    /// A copy constructed with a deep copy of the underlying <c>DoubleComplexArray</c>
    /// so that the underlying data are duplicated.
    /// </returns>
    public object Clone()
    {
      // The data vector is cloned before construction because the constructor keeps the vector it
      // is given.
      return new DoubleHermitianBandMatrix( (DoubleComplexVector)( dataVector_.Clone() ),
        order_, halfBandwidth_ );
    }

    /// <summary>
    /// Returns a shallow copy.
    /// </summary>
    /// <returns>
    /// A matrix constructed from the same underlying <c>DoubleComplexArray</c>,
    /// so that the underlying data is shared.
    /// </returns>
    public DoubleHermitianBandMatrix ShallowCopy()
    {
      return new DoubleHermitianBandMatrix( dataVector_, order_, halfBandwidth_ );
    }

    /// <summary>
    /// Copies the underlying <c>DoubleComplexArray</c> of this <c>DoubleHermitianBandMatrix</c>. 
    /// </summary>
    public void DeepenThisCopy()
    {
      dataVector_ = (DoubleComplexVector)( dataVector_.Clone() );
    }

    /// <summary>
    /// Leading submatrix.
    /// </summary>
    public DoubleHermitianBandMatrix LeadingSubmatrix( int k )
    {
      // The first k columns of the band storage form exactly the leading k-by-k band. The result
      // shares storage with this matrix, so a write to either shows in the other.
      DoubleComplexVector slicedVector = dataVector_[new Slice( 0, k * ( halfBandwidth_ + 1 ) )];
      // k must still be at least 2*hbw+1, or the constructor throws.
      return new DoubleHermitianBandMatrix( slicedVector, k, halfBandwidth_ );
    }

    /// <summary>
    /// Returns a string that represents the current matrix.
    /// </summary>
    /// <returns>
    /// A string that represents the current matrix.
    /// </returns>
    public override String ToString()
    {
      return FormatMatrix( false, null );
    }

    /// <summary>
    /// Returns a string matrix representation with elements formatted according to the
    /// specified format string.
    /// </summary>
    /// <param name="formatString">
    /// A String containing a format string conforming to the
    /// System.IFormattable interface.
    /// </param>
    /// <returns>
    /// A String containing a formatted matrix representation.
    /// </returns>
    public string ToString( string formatString )
    {
      return FormatMatrix( true, formatString );
    }

    /// <summary>
    /// Determines whether another object is equal to the current banded matrix.
    /// </summary>
    /// <param name="o">The object to compare.</param>
    /// <returns>
    /// <b>true</b> if <c>o</c> is a matrix and has the same dimensions and elements as
    /// the current matrix; otherwise, <b>false</b>.
    /// </returns>
    public override bool Equals( object o )
    {
      // An exact type match is required, so a derived type never compares equal to this type.
      if( o == null || o.GetType() != this.GetType() ) return false;

      DoubleHermitianBandMatrix A = (DoubleHermitianBandMatrix)o;
      if( A.order_ != order_ || A.halfBandwidth_ != halfBandwidth_ )
        return false;

      // Only the stored diagonals are compared. The conjugated lower half follows from them.
      for( int i = 0; i <= halfBandwidth_; i++ )
        if( Diagonal( i ) != A.Diagonal( i ) )
          return false;

      return true;
    }

    /// <summary>
    /// A hash code.
    /// </summary>
    public override int GetHashCode()
    {
      int hc = 0;
      for( int i = 0; i <= halfBandwidth_; i++ )
        hc ^= Diagonal( i ).GetHashCode();

      // Order and bandwidth are folded in so that matrices of different shape with equal diagonal
      // hashes still differ.
      hc ^= order_;
      hc ^= halfBandwidth_;

      return hc;
    }

    /// <summary>
    /// Only k &gt;= 0 is accepted. A band diagonal comes back as a view into the storage, so
    /// writing to it changes this matrix. A diagonal beyond the band comes back as a fresh zero
    /// vector that is not attached to the matrix.
    /// </summary>
    internal DoubleComplexVector Diagonal( int k )
    {
      if( k < 0 )
      {
        string message = String.Format(
          "Diagonal {0} is invalid. Must be positive for a super diagonal", k );
        throw new IndexOutOfRangeException( message );
      }
      else if( k > order_ - 1 )
      {
        string message = String.Format(
          "Diagonal {0} exceeds the number of columns {1}", k, order_ );
        throw new IndexOutOfRangeException( message );
      }
      else if( k > halfBandwidth_ )
      {
        // If out of the super diagonal band return a zero vector
        return new DoubleComplexVector( order_ - k );
      }
      else
      {
        return dataVector_[DiagonalSlice( k )];
      }
    }

    internal DoubleComplexVector Diagonal()
    {
      return Diagonal( 0 );
    }

    /// <summary>
    /// Serialize a <c>DoubleHermitianBandMatrix</c>.
    /// </summary>
    /// <param name="si">The SerializationInfo that holds the serialized object</param>
    /// <param name="ctx">The StreamingContext that contains contextual information about the source or destination</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( HalfBandwidthName, halfBandwidth_, halfBandwidth_.GetType() );
      si.AddValue( OrderName, order_, order_.GetType() );
      si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
    }


    /// <summary>
    /// Resize the matrix keeping the original values.
    /// </summary>
    /// <param name="order">New order</param>
    public void Resize( int order )
    {
      // A new zero matrix of the target order is built first. Each stored diagonal is then copied
      // up to the shorter of the old and new lengths, so truncated values are dropped and new
      // positions stay zero.
      DoubleHermitianBandMatrix A = new DoubleHermitianBandMatrix( order, halfBandwidth_ );
      DoubleComplexVector newDiag, oldDiag;
      // The Slice is set again for each diagonal, because diagonal lengths shrink as i grows.
      Slice leadingSlice = new Slice( 0, 1 );
      Slice all = Slice.All;
      for( int i = 0; i <= halfBandwidth_; i++ )
      {
        newDiag = A.Diagonal( i );
        oldDiag = Diagonal( i );
        if( newDiag.Length <= oldDiag.Length )
        {
          leadingSlice.Set( 0, newDiag.Length, 1 );
          newDiag[all] = oldDiag[leadingSlice];
        }
        else
        {
          leadingSlice.Set( 0, oldDiag.Length, 1 );
          newDiag[leadingSlice] = oldDiag[all];
        }
      }
      // Storage and order are replaced only after all copying, because Diagonal(i) on this object
      // depends on the old order_ and dataVector_.
      dataVector_ = A.dataVector_;
      order_ = order;
    }

    /// <summary>
    /// Resizes the matrix keeping the original values. The resizing
    /// of the halfBandwidth can be misleading.
    /// </summary>
    /// <param name="order">New order</param>
    /// <param name="halfBandwidth">New halfBandwidth</param>
    public void Resize( int order, int halfBandwidth )
    {
      // The new shape must also satisfy order >= 2*halfBandwidth+1, or the constructor throws
      // before this object is changed.
      DoubleHermitianBandMatrix A = new DoubleHermitianBandMatrix( order, halfBandwidth );

      int minBandwidth;
      // Only the diagonals that both bandwidths share are copied. Widening adds zero diagonals,
      // and narrowing drops the outer ones.
      if( halfBandwidth < halfBandwidth_ ) minBandwidth = halfBandwidth;
      else minBandwidth = halfBandwidth_;

      DoubleComplexVector newDiag, oldDiag;
      Slice leadingSlice = new Slice( 0, 1 );
      Slice all = Slice.All;
      for( int i = 0; i <= minBandwidth; i++ )
      {
        newDiag = A.Diagonal( i );
        oldDiag = Diagonal( i );
        if( newDiag.Length <= oldDiag.Length )
        {
          leadingSlice.Set( 0, newDiag.Length, 1 );
          newDiag[all] = oldDiag[leadingSlice];
        }
        else
        {
          leadingSlice.Set( 0, oldDiag.Length, 1 );
          newDiag[leadingSlice] = oldDiag[all];
        }
      }
      dataVector_ = A.dataVector_;
      order_ = order;
      halfBandwidth_ = halfBandwidth;
    }
    #endregion

    #region Protected methods

    string FormatMatrix( bool useFormatString, string formatString )
    {
      DoubleComplex defaultValue = new DoubleComplex( 0.0f, 0.0f );

      StringBuilder sb = new StringBuilder();

      // Append header
      string sizeString = String.Format( "{0} {1}x{1} [ ", halfBandwidth_, order_, order_ );
      sb.Append( sizeString );

      // Append data
      for( int i = 0; i < order_; i++ )
      {
        for( int j = 0; j < order_; j++ )
        {
          if( (j - i) > halfBandwidth_ || (i - j) > halfBandwidth_ )
          {
            if( useFormatString )
              sb.Append( defaultValue.ToString( formatString ) );
            else
              sb.Append( defaultValue );
          }
          else
          {
            if( useFormatString )
              sb.Append( this[i, j].ToString( formatString ) );
            else
              sb.Append( this[i, j] );
          }
          sb.Append( ' ' );
          // An extra space separates rows, but not after the last one.
          if( j == order_ - 1 && i < order_ - 1 ) sb.Append( ' ' );
        }
      }

      sb.Append( ']' );

      return sb.ToString();
    }



    /// <summary>
    /// Gets the index of a Matrix element in the DataVector.
    /// </summary>
    /// <param name="r">Row index.</param>
    /// <param name="c">Column index</param>
    /// <returns>The index of the <c>[r,c]</c> element of the matrix</returns>
    private int DataIndex( int r, int c )
    {
      // Storage is column-major band form with leading dimension halfBandwidth+1: element (r,c)
      // with c >= r sits at c*(hbw+1) + (hbw + r - c), which simplifies to r + hbw + c*hbw.
      // Example: hbw=2, (1,3) gives 1+2+6 = 9. For r > c the indices are swapped, so both halves
      // of the matrix map to the one stored upper entry.
      if( c >= r ) return r + halfBandwidth_ + c * ( halfBandwidth_ );
      return c + halfBandwidth_ + r * ( halfBandwidth_ );
    }

    /// <summary>
    /// Test if the given matric dimensions match those of this matrix.
    /// </summary>
    /// <param name="r">Number of rows.</param>
    /// <param name="c">Number of columns.</param>
    /// <returns>true when sizes match.</returns>
    bool CheckSize( int r, int c )
    {
      return ( order_ == r && order_ == c );
    }

    /// <summary>
    /// The slice representing the i-th diagonal.
    /// </summary>
    /// <param name="k">Index of the corresponding diagonal.  k = 0 is main diagonal.</param>
    /// <returns>A <see cref="Slice"/> to access <c>DataVector</c> elements along the k-th diagonal.</returns>
    private Slice DiagonalSlice( int k )
    {
      // A negative k maps to the matching superdiagonal, since the subdiagonals of a Hermitian
      // matrix are never stored.
      k = ( k >= 0 ) ? k : -k;

      if( k > halfBandwidth_ )
      {
        string message = String.Format( "Diagonal {0} exceeds the upper bandwidth {1}",
          k, halfBandwidth_ );
        throw new IndexOutOfRangeException( message );
      }

      // The k-th superdiagonal starts at DataIndex(0,k) and advances one column, hbw+1 slots, per
      // element, giving order-k entries. Example: order 5, hbw 2, k=1: start 3, count 4, stride 3,
      // which covers indices 3,6,9,12.
      return new Slice( DataIndex( 0, k ), order_ - k, halfBandwidth_ + 1 );
    }
    #endregion

    #region Additional mathematical methods
    /// <summary>
    /// The kernel receives the order, raw storage, stride and half bandwidth of this matrix, and
    /// acts on its main diagonal in place.
    /// </summary>
    public void MakeDiagonalReal()
    {
      MatrixKernel.MatrixDotNetBlas.BandedMakeDiagonalReal(order_, dataVector_.DataBlock, dataVector_.Stride,halfBandwidth_ );
    }

    public bool IsDiagonalReal()
    {
      return MatrixKernel.MatrixDotNetBlas.BandedIsDiagonalReal(order_, dataVector_.DataBlock, dataVector_.Stride,halfBandwidth_ );
    }

    /// <summary>
    /// Transposes this band matrix.  
    /// </summary>
    public DoubleHermitianBandMatrix Transpose()
    {
      DoubleComplexVector transposedVec = new DoubleComplexVector(dataVector_.Length);
     
      // Storage is handed to the kernel with the data vector's stride, and the result is written
      // into a fresh vector of the same length, so this matrix is left unchanged.
      MatrixKernel.MatrixDotNetBlas.Transpose(order_,
          dataVector_.DataBlock, dataVector_.Stride,
          halfBandwidth_,
          transposedVec.DataBlock);
      return new DoubleHermitianBandMatrix(transposedVec, order_, halfBandwidth_);
    }

    public static DoubleHermitianBandMatrix Negate(DoubleHermitianBandMatrix A)
    {
      return -A;
    }

    public static DoubleHermitianBandMatrix Add(DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B)
    {
      return A + B;
    }

    public static DoubleHermitianBandMatrix Subtract(DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B)
    {
      return A - B;
    }

    public static DoubleHermitianBandMatrix Multiply(DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B)
    {
      return A * B;
    }

    public static DoubleHermitianBandMatrix Multiply(DoubleComplex a, DoubleHermitianBandMatrix A)
    {
      return a * A;
    }

    public static DoubleHermitianBandMatrix Multiply(DoubleHermitianBandMatrix A, DoubleComplex a)
    {
      return A * a;
    }

    public static DoubleHermitianBandMatrix Divide(DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B)
    {
      return A / B;
    }

    public static DoubleHermitianBandMatrix Divide(DoubleComplex a, DoubleHermitianBandMatrix A)
    {
      return a / A;
    }

    public static DoubleHermitianBandMatrix Divide(DoubleHermitianBandMatrix A, DoubleComplex a)
    {
      return A / a;
    }
    #endregion

    #region Operators
    /// <summary>
    /// Construct a <c>DoubleHermitianBandMatrix</c> from a 
    /// <see cref="DoubleSymBandMatrix"/>.
    /// </summary>
    /// <remarks>
    /// In most casesthe compiler inserts the conversion automatically so that
    /// users can declare, <code>
    /// DoubleSymBandMatrix A;
    /// DoubleHermitianBandMatrix B = A;
    ///  </code>
    /// Alternatively, users can make the conversion explict with
    /// a cast, as in <code>
    ///   DoubleSymBandMatrix A;
    ///   DoubleHermitianBandMatrix B = (DoubleHermitianBandMatrix)A;
    /// </code>
    /// </remarks>
    /// <param name="A">An input double precision symmetric, banded matrix.</param>
    public static implicit operator DoubleHermitianBandMatrix( DoubleSymBandMatrix A )
    {
      // The symmetric matrix's real data vector is converted to complex through its cast operator.
      // The layout is assumed to match this class's band storage.
      return new DoubleHermitianBandMatrix( (DoubleComplexVector)A.DataVector, A.Order, A.HalfBandwidth );
    }

    /// <summary>
    /// Unary plus operator.
    /// </summary>
    /// <param name="A">A double precision Hermitian, banded matrix.</param>
    /// <returns>
    /// A double precision Hermitian, banded matrix containing the
    /// same elements as <c>A</c>.
    /// </returns>
    public static DoubleHermitianBandMatrix operator +(DoubleHermitianBandMatrix A)
    {
      // This returns the same instance, not a copy.
      return A;
    }


    /// <summary>
    /// Unary minus operator.
    /// </summary>
    /// <param name="A">A double precision Hermitian, banded matrix.</param>
    /// <returns>
    /// A double precision matrix containing the
    /// negation of every element of <c>A</c>.
    /// </returns>
    public static DoubleHermitianBandMatrix operator -(DoubleHermitianBandMatrix A)
    {
      int n = A.order_, hbw = A.halfBandwidth_;
      // R starts as zero, so out-of-band positions need no write.
      DoubleHermitianBandMatrix R = new DoubleHermitianBandMatrix(n, hbw);

      // compute element by element
      for (int i = 0; i < n; i++)
      {
        for (int j = 0; j < n; j++)
        {
          if ((j - i) > hbw || (i - j) > hbw)
          {
            continue;
          }
          else
          {
            // The indexer conjugates on both read and write, so the negation of a lower entry
            // lands on the stored upper entry. Each stored entry is written twice with the same
            // value.
            R[i, j] = -A[i, j];
          }
        }
      }

      return R;
    }

    /// <summary>
    /// Equality operator
    /// </summary>
    /// <param name="A">one input double precision Hermitian matrix.</param>
    /// <param name="B">another double precision Hermitian matrix.</param>
    /// <overloads>
    /// One version of equality operator is provided.
    /// </overloads>
    /// <returns>true when the two matrices are equal</returns>
    public static bool operator ==(DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B)
    {
      // The casts to object avoid recursing into this operator. Two nulls are equal.
      if ((object)A == null) return (object)B == null;
      return A.Equals(B);
    }

    /// <summary>
    /// Inequality operator
    /// </summary>
    /// <param name="A">one input double precision Hermitian matrix.</param>
    /// <param name="B">another double precision Hermitian matrix.</param>
    /// <overloads>
    /// One version of inequality operator is provided.
    /// </overloads>
    /// <returns>true when the two matrices are not equal</returns>
    public static bool operator !=(DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B)
    {
      return !(A == B);
    }

    /// <summary>
    /// Binary addition operator.
    /// </summary>
    /// <overloads>
    /// Two addition operators are provided.
    /// </overloads>
    /// <param name="A">A double precision Hermitian, banded matrix.</param>
    /// <param name="B">A double precision Hermitian, banded matrix.</param>
    /// <returns>
    /// A double precision Hermitian, banded matrix containing the
    /// sum of every element in <c>A</c> and <c>B</c>.
    /// </returns>
    public static DoubleHermitianBandMatrix operator +(DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B)
    {
      if( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Adding Hermitian banded matrices", A.order_, A.order_, B.order_, B.order_ );

      DoubleHermitianBandMatrix C, narrower;
      // The result takes the wider bandwidth. Diagonals that both operands have are summed, and
      // the rest are copied from the wider one alone, since the narrower one is zero there.
      if( A.halfBandwidth_ >= B.halfBandwidth_ )
      {
        C = A; narrower = B;
      }
      else
      {
        C = B; narrower = A;
      }

      // add element by element
      DoubleHermitianBandMatrix R = new DoubleHermitianBandMatrix(A.order_, C.halfBandwidth_);
      Slice across = Slice.All;
      // R.Diagonal(i) is a view into R's storage, so Add writes straight into R.
      for (int i = 0; i <= R.halfBandwidth_; i++)
        if (i <= narrower.halfBandwidth_) DoubleComplexVector.Add( A.Diagonal(i), B.Diagonal(i), R.Diagonal( i ) );
        else R.Diagonal( i )[across] = C.Diagonal( i );

      return R;
    }

    /// <summary>
    /// Binary subtraction operator.
    /// </summary>
    /// <param name="A">A double precision Hermitian, banded matrix.</param>
    /// <param name="B">A double precision Hermitian, banded matrix.</param>
    /// <returns>
    /// A double precision Hermitian, banded matrix containing the
    /// difference of every element in <c>A</c> and <c>B</c>.
    /// </returns>
    public static DoubleHermitianBandMatrix operator -(DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B)
    {
      if( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Subtracting Hermitian banded matrices", A.order_, A.order_, B.order_, B.order_ );

      DoubleHermitianBandMatrix C, narrower;
      bool negateExtra;
      // When B is wider, its extra diagonals have to be negated, because A is zero there.
      if( A.halfBandwidth_ >= B.halfBandwidth_ )
      {
        C = A; narrower = B; negateExtra = false;
      }
      else
      {
        C = B; narrower = A; negateExtra = true;
      }

      // subtract element by element
      DoubleHermitianBandMatrix R = new DoubleHermitianBandMatrix(A.order_, C.halfBandwidth_);
      Slice across = Slice.All;
      for (int i = 0; i <= R.halfBandwidth_; i++)
      {
        if (i <= narrower.halfBandwidth_) 
          DoubleComplexVector.Subtract(A.Diagonal(i), B.Diagonal(i), R.Diagonal(i));
        else
        {
          DoubleComplexVector srcDiag = C.Diagonal(i);
          DoubleComplexVector resultDiag = R.Diagonal(i);
          if (negateExtra)
          {
            for (int j = 0; j < srcDiag.Length; j++)
            {
              resultDiag[j] = -srcDiag[j];
            }
          }
          else
          {
            resultDiag[across] = srcDiag;
          }
        }
      }

      return R;
    }

    /// <summary>
    /// Binary multiplication operator.
    /// </summary>
    /// <param name="A">A double precision Hermitian, banded matrix.</param>
    /// <param name="B">A double precision Hermitian, banded matrix.</param>
    /// <returns>A double precision Hermitian, banded matrix containing the 
    /// elementwise product of <c>A</c> and <c>B</c>.</returns>
    public static DoubleHermitianBandMatrix operator *( DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B )
    {
      if( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Multiplying banded matrices", A.order_, A.order_, B.order_, B.order_ );

      // The product is nonzero only where both operands are banded, so the result keeps the
      // narrower bandwidth.
      int hbw_min = ( A.halfBandwidth_ < B.halfBandwidth_ ) ? A.halfBandwidth_ : B.halfBandwidth_;

      DoubleHermitianBandMatrix R = new DoubleHermitianBandMatrix( A.order_, hbw_min );

      // multiply element by element
      for( int i = 0; i <= R.halfBandwidth_; i++ )
        DoubleComplexVector.Multiply( A.Diagonal( i ), B.Diagonal( i ), R.Diagonal( i ) );

      return R;
    }

    /// <summary>
    /// Scalar multiplication operator.
    /// </summary>
    /// <overloads>
    /// Two scalar multiplication operators are provided.
    /// </overloads>
    /// <param name="a">A double precision complex value.</param>
    /// <param name="A">A double precision, Hermitian band matrix.</param>
    /// <returns>
    /// A double precision, Hermitian band matrix containing the
    /// scalar multiple of <c>A</c>.
    /// </returns>
    public static DoubleHermitianBandMatrix operator *(DoubleComplex a, DoubleHermitianBandMatrix A)
    {
      if (a.Imag != 0)
        throw new InvalidArgumentException("A Hermitian matrix times or divided by a non-real scalar is not Hermitian.");
      int n = A.order_;
      DoubleHermitianBandMatrix R = new DoubleHermitianBandMatrix(n, A.halfBandwidth_);

      // multiply element by element
      for (int i = 0; i <= R.halfBandwidth_; i++)
        DoubleComplexVector.Multiply(a, A.Diagonal(i), R.Diagonal(i));

      return R;
    }

    public static DoubleHermitianBandMatrix operator *(DoubleHermitianBandMatrix A, DoubleComplex a)
    {
      return a * A;
    }

    /// <summary>
    /// Binary division operator.
    /// </summary>
    /// <overloads>
    /// Three division operators are provided.
    /// </overloads>
    /// <param name="A">A double precision Hermitian, banded matrix.</param>
    /// <param name="B">A double precision Hermitian, banded matrix.</param>
    /// <returns>
    /// A double precision Hermitian, banded matrix containing the
    /// elementwise quotient of <c>A</c> and <c>B</c>.
    /// </returns>
    public static DoubleHermitianBandMatrix operator /( DoubleHermitianBandMatrix A, DoubleHermitianBandMatrix B )
    {
      if( A.order_ != B.order_ )
        throw new MismatchedSizeException( "Dividing banded matrices", A.order_, A.order_, B.order_, B.order_ );

      // Outside its band B is zero. A wider A would divide by those zeros, so A must not be wider
      // than B.
      if( A.halfBandwidth_ > B.halfBandwidth_ )
        throw new MismatchedSizeException( "Dividing banded matrices, " +
          "incompatible bandwidths" );

      // B's diagonals beyond A's bandwidth are never read.
      DoubleHermitianBandMatrix R = new DoubleHermitianBandMatrix( A.order_, A.halfBandwidth_ );

      // divide element by element
      for( int i = 0; i <= R.halfBandwidth_; i++ )
        DoubleComplexVector.Divide( A.Diagonal( i ), B.Diagonal( i ), R.Diagonal( i ) );

      return R;
    }

    /// <summary>
    /// Binary division operator.
    /// </summary>
    /// <param name="a">A double precision complex value.</param>
    /// <param name="A">A double precision Hermitian, banded matrix.</param>
    /// <returns>
    /// A double precision Hermitian, banded matrix in which each element
    /// is the quotient of <c>a</c> and the
    /// corresponding element in <c>A</c>.
    /// </returns>
    public static DoubleHermitianBandMatrix operator /(DoubleComplex a, DoubleHermitianBandMatrix A)
    {
      if (a.Imag != 0)
        throw new InvalidArgumentException("A Hermitian matrix times or divided by a non-real scalar is not Hermitian.");
      int n = A.order_;
      DoubleHermitianBandMatrix R = new DoubleHermitianBandMatrix(n, A.halfBandwidth_);

      // divide element by element
      for (int i = 0; i <= R.halfBandwidth_; i++)
        DoubleComplexVector.Divide(a, A.Diagonal(i), R.Diagonal(i));

      return R;
    }

    /// <summary>
    /// Division operator
    /// </summary>
    /// <param name="A">a double precision Hermitian, banded matrix.</param>
    /// <param name="a">a double precision complex scalar.</param>
    /// <returns>
    /// A double precision Hermitian, banded matrix in which each element
    /// is the quotient of the corresponding element in <c>A</c> and <c>a</c>.
    /// </returns>
    public static DoubleHermitianBandMatrix operator /(DoubleHermitianBandMatrix A, DoubleComplex a)
    {
      if (a.Imag != 0)
        throw new InvalidArgumentException("A Hermitian matrix times or divided by a non-real scalar is not Hermitian.");
      int n = A.order_;
      DoubleHermitianBandMatrix R = new DoubleHermitianBandMatrix(n, A.halfBandwidth_);

      // divide element by element
      for (int i = 0; i <= R.halfBandwidth_; i++)
        DoubleComplexVector.Divide(A.Diagonal(i), a, R.Diagonal(i));

      return R;
    }
    #endregion
  }
}
