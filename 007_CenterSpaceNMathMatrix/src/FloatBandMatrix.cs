using System.Runtime.Serialization;
using System;
using System.Text;
using CenterSpace.NMath.Core;


namespace CenterSpace.NMath.Matrix
{

/////////////////////////////////////////////////////////////////////
// The attribute that allows serialization in .NET.
[Serializable]


/////////////////////////////////////////////////////////////////////
//
// CLASS: FloatBandMatrix
//
//
/**
Represents a banded single-precision matrix. It performs the same functions as FloatMatrix
but stores its data more efficiently than FloatMatrix.

<p>
A banded matrix stores only its diagonal entries and those entries
on the specified number of diagonals above and below the diagonal. Storage
requirements are cols(lbw + ubw + 1).

<p>
A banded matrix may be viewed as having two sets of bandwidths;
the first being the number of diagonal above the diagonal, or upper bandwidth, ubw, and the number
of diagonals below the diagonal, or lower bandwidth, lbw. The bandwidth, bw, is the total number of
diagonals, bw = ubw + lbw + 1.

*/
public class FloatBandMatrix : System.ICloneable, ISerializable
{

  //---------------------------------------
  // Constructors.
  //

  /**
  Constructs a banded matrix with rows number of
  rows, cols number of columns, having lbw lower diagonals and with ubw upper diagonals.
  All elements are intialized to 0.
  */
  public FloatBandMatrix( int rows, int cols, int lowerBandwidth, int upperBandwidth )
  {
    // Band storage holds bandwidth_ slots for every column, so total storage is cols * bandwidth_.
    // Example: 6 columns, lbw 1, ubw 2 gives 24 floats.
    bandwidth_ = lowerBandwidth + upperBandwidth + 1;
    if (rows < bandwidth_)
      throw new InvalidArgumentException( "Number of rows is less than bandwidth."
);        
        
    lowerBandwidth_ = lowerBandwidth;
    upperBandwidth_ = upperBandwidth;
    rows_ = rows;
    cols_ = cols;
    dataVector_ = new FloatVector( cols_ * (lowerBandwidth_ + upperBandwidth_ + 1) );
  }


  /**
  Constructs a banded matrix using the given data.
  The data is stored column by column.

  @param data The data, a vector pf length at least cols*(lowerBandwidth + upperBandwidth + 1).
  @param rows The number of rows of the band matrix
  @param cols The number of columns of the band matrix
  @param lowerBandwidth The lower bandwidth
  @param upperBandwidth The upper bandwidth
  @exception InvalidArgumentException Thrown if the data has too few elements.
  @exception InvalidArgumentException Thrown if rows < lowerBandwidth + upperBandwidth + 1
  */
  public FloatBandMatrix( FloatVector data, int rows, int cols, int lowerBandwidth, int upperBandwidth )
  {
    bandwidth_ = lowerBandwidth + upperBandwidth + 1;
    if (rows < bandwidth_)
      throw new InvalidArgumentException( "Number of rows is less than bandwidth."
);        
    // Only a lower bound is checked. Any extra elements past cols * bandwidth are ignored, and the
    // vector is used as given rather than copied.
    if (data.Length < cols * ( lowerBandwidth + upperBandwidth + 1 ))
      throw new InvalidArgumentException( "Banded matrix Data vector has too few elements." );
        
    lowerBandwidth_ = lowerBandwidth;
    upperBandwidth_ = upperBandwidth;
    rows_ = rows;
    cols_ = cols;
    // The matrix refers to the caller's vector, so later changes to either one are visible in
    // both.
    dataVector_ = data;
  }

  /**
  Constructs a matrix with the same elements on the specified upper and lowr bandwidths as A.
  */
  public FloatBandMatrix( FloatMatrix A, int lowerBandwidth, int upperBandwidth )
  {
    bandwidth_ = lowerBandwidth + upperBandwidth + 1;
    if (A.Rows < bandwidth_)
      throw new
 InvalidArgumentException("Number of rows is less than bandwidth."
);        
    rows_ = A.Rows;
    cols_ = A.Cols;
    upperBandwidth_ = upperBandwidth;
    lowerBandwidth_ = lowerBandwidth;
    dataVector_ = new FloatVector( bandwidth_ * cols_ );

    Slice d;
        
    // Only the diagonals inside the band are copied from A; entries of A outside the band are
    // dropped.
    for ( int j = -lowerBandwidth_; j <= upperBandwidth_; ++j )
    {
      d = DiagonalSlice( j );
      dataVector_[d] = A.Diagonal( j );
    }
  }

  /**
  Constructs a banded matrix from a tridiagonal matrix.
  */
  public FloatBandMatrix( FloatTriDiagMatrix A )
  {
    rows_ = A.Rows;
    cols_ = A.Cols;
    bandwidth_ = 3;
    upperBandwidth_ = 1;
    lowerBandwidth_ = 1;
    dataVector_ = new FloatVector( bandwidth_ * cols_ );

    Slice d;
        
    for ( int j = -lowerBandwidth_; j <= upperBandwidth_; ++j )
    {
      d = DiagonalSlice( j );
      dataVector_[d] = A.Diagonal( j );
    }
  }

  /**
  Constructs a banded matrix from a symmetric banded matrix.
  */
  public FloatBandMatrix( FloatSymBandMatrix A )
  {
    rows_ = A.Rows;
    cols_ = A.Cols;
    bandwidth_ = A.Bandwidth;
    upperBandwidth_ = A.HalfBandwidth;
    lowerBandwidth_ = A.HalfBandwidth;
    dataVector_ = new FloatVector( bandwidth_ * cols_ );

    Slice d;
        
    for ( int j = -lowerBandwidth_; j <= upperBandwidth_; ++j )
    {
      d = DiagonalSlice( j );
      // A symmetric band matrix exposes only its upper diagonals, so diagonal -j is filled from
      // diagonal |j|.
      dataVector_[d] = A.Diagonal( Math.Abs(j) );
    }
  }


 
  //---------------------------------------
  // Deserializing constructor
  //

  /**
  Constructs a band matrox from previously serialized information.
  */
  public FloatBandMatrix( SerializationInfo si, StreamingContext ctx )
  {
    lowerBandwidth_ = (int)si.GetValue( LowerBandwidthName, typeof(int) );
    upperBandwidth_ = (int)si.GetValue( UpperBandwidthName, typeof(int) );
    // bandwidth_ is not serialized; it is rebuilt from the two stored bandwidths and must match
    // the formula used by the other constructors.
    bandwidth_ = lowerBandwidth_ + upperBandwidth_ + 1;
    rows_ = (int)si.GetValue( RowsName, typeof(int) );
    cols_ = (int)si.GetValue( ColsName, typeof(int) );
    dataVector_ = (FloatVector)si.GetValue( DataVectorName, typeof(FloatVector) );
  }

  //---------------------------------------
  // member properties
  //

  /**
  The number of rows in this matrix.
  */
  public int Rows
  { get { return rows_; } }

  /**
  The number of columns in this matrix.
  */
  public int Cols
  { get { return cols_; } }

  /**
  The upper bandwidth.
  */
  public int UpperBandwidth
  { get { return upperBandwidth_; } }

  /**
  The lower bandwidth.
  */
  public int LowerBandwidth
  { get { return lowerBandwidth_; } }

  /**
  The bandwidth.
  */
  public int Bandwidth
  { get { return bandwidth_; } }
    
      
  /**
  The FloatVector containing the diagonal data, by column. 
  @see DataIndex
  */
  public FloatVector DataVector
  { get { return dataVector_; } }
    
  /**
  Array indexer.
  Permits a user to get or set the value at a specific
  (row,column) pair using simple array indexing syntax.
  A banded matrix is stored as a FloatVector of all its diagonals,
  by column.
             
  @exception IndexOutOfRangeException If row or column is out of range.
  */
  unsafe public float this[int row, int col]
  {
    get
    {
      if( row >= rows_ || col >= cols_ )
      {
        string s = string.Format( "({0},{1}) is out of bounds.",
          row, col );
        throw new IndexOutOfRangeException( s );
      }
      // A position outside the band reads as 0 without touching storage. Negative indices are not
      // rejected by the check above.
      if (col - row > upperBandwidth_ || row - col > lowerBandwidth_)
        return 0;         
      return dataVector_[DataIndex( row, col )];
    }

    set
    {
      if( row >= rows_ || col >= cols_ )
      {
        string s = string.Format( "({0},{1}) is out of bounds.",
          row, col );
        throw new IndexOutOfRangeException( s );
      }
      // Writing zero outside the band is accepted and ignored, because those entries are
      // implicitly zero. A nonzero value cannot be stored there, so it throws.
      if (col - row > upperBandwidth_ || row - col > lowerBandwidth_)
      {
        if (value != 0)
        {
          string s2 = string.Format( "({0},{1}) is outside the bandwidth of the matrix.",row, col );
          throw new NonModifiableElementException( s2 );          
        }
      }
      else 
        dataVector_[DataIndex( row, col )] = value;
    }
  }

  //---------------------------------------
  // member functions
  //

  /**
  Returns a deep copy.
  */
  public object Clone()
  {
    return new FloatBandMatrix( (FloatVector)dataVector_.Clone(), rows_, cols_, lowerBandwidth_, upperBandwidth_ );
  }

  /**
  Return a shallow copy.
  @seealso FloatVector.ShallowCopy
  */
  public FloatBandMatrix ShallowCopy()
  {
    return new
 FloatBandMatrix( 
      dataVector_, rows_, cols_, lowerBandwidth_, upperBandwidth_ );
  }

  /**
  Converts a shallow copy into a deep copy.
  @seealso FloatVector.DeepenThisCopy
  */
  public void DeepenThisCopy()
  {
    dataVector_ = (FloatVector)dataVector_.Clone();
  }

  /**
  Returns the leading sub matrix of order K.  The new matrix shares the same
  memory as this matrix.  The matrix is a shallow copy of this matrix.  If a deep
  copy is required call the methid DeepenThisCopy on the result.

  @param k the order of the subblock
  @exception IndexOutOfRangeException Thrown if k is less than 0 or
  greater than the the minimum of rows and cols.
  @seealso FloatBandMatrix.DeepenThisCopy 
  */
  public FloatBandMatrix LeadingSubmatrix( int k )
  {
    // The first k columns take exactly k * bandwidth_ slots. The sub-vector shares memory with
    // this matrix.
    FloatVector subVector = dataVector_[new Slice( 0, k * bandwidth_ )];
    return new FloatBandMatrix( subVector, k, k, lowerBandwidth_, upperBandwidth_ );
  }

  /**
  Converts the value of the current instance to its equivalent string
  representation using matrix-like row and column delimiters with the band as part
  of the output.
             
  @returns The string representation of the current value.
  */
  public override string ToString()
  {
    return FormatMatrix( false, null );
  }

  /**
  Converts the value of the current instance to its equivalent string
  representation according to the specified format string.  The format string
  must follow the specifications outlined in the class overview.

  @param formatString A string that contains format specifications.
  @returns A string representation of the current value that complies with
           the format specified by formatString.
  @exception FormatException The format of formatString is not valid.
  */
  public string ToString( string formatString )
  {
    return FormatMatrix( true, formatString );
  }

  /**
  Determines whether this FloatBandMatrix is equal to a specified object.
           
  @param o The FloatBandMatrix to compare with this instance
  @return true if o is a FloatBandMatrix with the same value;
          otherwise, false
  */
  public override bool Equals( Object o )
  {
    if( o == null || o.GetType() != GetType() ) 
      return false;

    FloatBandMatrix e = (FloatBandMatrix)o;
            
    if( e.rows_ != rows_ ||
      e.cols_ != cols_ || e.lowerBandwidth_ != lowerBandwidth_
      || e.upperBandwidth_ != upperBandwidth_)
      return false;         
    // The diagonals are compared with FloatVector's == operator, so equality depends on how that
    // operator compares vectors.
    for (int i = -lowerBandwidth_; i <= upperBandwidth_; i++)
    {
      if (Diagonal(i) != e.Diagonal(i))
        return false; 
    }         
 
    return true;
  }

  /**
  A hash function.
  @returns An int.
  */
  public override int GetHashCode()
  {
    int hc = 0;
    for (int i = -lowerBandwidth_; i <= upperBandwidth_; i++)
    {
      // Each band diagonal is XOR-folded together with the dimensions and bandwidths, so equal
      // matrices give equal hash codes as long as FloatVector hashes by value.
      hc ^= Diagonal(i).GetHashCode();
    }           
    hc ^= rows_;
    hc ^= cols_;
    hc ^= lowerBandwidth_;
    hc ^= upperBandwidth_;         

    return hc;
  }


  /**
  The a vector of diagonal k.
  @exception IndexOutOfRangeException Thrown if positive k is greater than the number of
  columns or negative k is greater than the number of rows.
  */
  unsafe public FloatVector Diagonal( int k )
  {
    int start, length;
    if ( k >= 0 )     
    {       
      if ( k > cols_-1 )
      {
        string s = string.Format( "Diagonal {0} exceeds the number of columns {1}",
          k, cols_ );
        throw new IndexOutOfRangeException( s );
      }
                
      start = DataIndex(0, k);
      // The length of diagonal k >= 0 is min(rows, cols - k). Example: 5x4 with k = 1 gives min(5,
      // 3) = 3.
      length = (rows_ < cols_-k)? rows_ : cols_ - k;
      // A diagonal outside the band returns a fresh zero vector of the right length; writes to it
      // do not reach the matrix.
      if ( k > upperBandwidth_)
        return new FloatVector(length);
                        
    }
    else 
    {      
      if ( -k > rows_-1 )
      {
        string s = string.Format( "Diagonal {0} exceeds the number of rows {1}",
          k, rows_ );
        throw new IndexOutOfRangeException( s );
      }
                
      start = DataIndex(-k, 0);
      // The length of diagonal k < 0 is min(cols, rows + k). Example: 5x4 with k = -2 gives min(4,
      // 3) = 3.
      length = (cols_ < rows_ + k)? cols_ : rows_ + k;
      if ( -k > lowerBandwidth_)
        return new FloatVector(length);
                
    }

    // The stride equals bandwidth_ because moving one step down a diagonal goes one column right
    // and one row down, adding bandwidth_ - 1 + 1 to the index. The result is a slice over
    // dataVector_, so writing to it writes into this matrix.
    return dataVector_[new Slice( start, length, bandwidth_ )];
  }
  
  /**
  The a vector of the main diagonal.
  */
  unsafe public FloatVector Diagonal()
  {
    return Diagonal( 0 );
  }

  //---------------------------------------
  // ISerializable member functions
  //

  /**
  Populates  a SerializationInfo with the data needed to serialize the target object.
  @param si SerializationInfo
  @param ctx StreamingContext
  */
  public void GetObjectData( SerializationInfo si, StreamingContext ctx )
  {
    si.AddValue( LowerBandwidthName, lowerBandwidth_, (lowerBandwidth_).GetType() );
    si.AddValue( UpperBandwidthName, upperBandwidth_, (upperBandwidth_).GetType() );
    si.AddValue( RowsName, rows_, (rows_).GetType() );         
    si.AddValue( ColsName, cols_, (cols_).GetType() );
    si.AddValue( DataVectorName, dataVector_, (dataVector_).GetType() );
  }

  //---------------------------------------
  // member functions
  //

  /**
  Returns a matrix that is the tranpose of this matrix.
  */
  public FloatBandMatrix Transpose()
  {
    FloatBandMatrix t = new FloatBandMatrix( cols_, rows_, upperBandwidth_,
      lowerBandwidth_ );

    // Assigning through Slice.All writes into the slice of t's storage returned by Diagonal, not
    // into a copy.
    Slice all = Slice.All;

    for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
    {
      // Diagonal i of this matrix becomes diagonal -i of the transpose. The swapped bandwidths
      // passed to the constructor keep -i inside the new band.
      t.Diagonal( -i )[all] = Diagonal( i );         
    }
    return t;
  }

  /**
  Resizes the matrix to a newly specified size. All elements are
  preserved.  Any new elements are set to zero.  If the matrix is resized
  to a smaller size elements are discarded.

  @param rows The desired number of rows
  @param cols The desired number of cols           
  @exception InvalidArgumentException Thrown if number of rows is less than number of bandwidth rows.
  */
  public void Resize( int rows, int cols )
  {
    FloatBandMatrix t = new FloatBandMatrix( rows, cols,lowerBandwidth_, upperBandwidth_ );

    FloatVector td;
    FloatVector v;
    Slice slice1 = new Slice( 0, 1 );
    Slice all = Slice.All;

    for ( int i = -lowerBandwidth_; i <= upperBandwidth_; i++ )
    {
      td = t.Diagonal( i );
      v = Diagonal( i );

      // Only the shorter of the old and new diagonal lengths is copied, starting from the
      // top-left; the rest stays at the zero the constructor set.
      if ( td.Length <= v.Length )
      {
        slice1.Set( 0, td.Length, 1 );
        td[all] = v[slice1];
      }
      else
      {
        slice1.Set( 0, v.Length, 1 );
        td[slice1] = v[all];
      }
    }
    // The fields are replaced only after every diagonal has been copied, because Diagonal(i) on
    // this object still uses the old rows_ and cols_ until then.
    dataVector_ = t.dataVector_;
    rows_ = rows;
    cols_ = cols;       
  }

  /**
  Resize the matrix to a newly specified size and band size.  All elements are
  preserved where they are defined.  New elements are set to zero.

  @param rows The desired number of rows
  @param cols The desired number of cols
  @param lowerBandwidth the desired lower bandwitdth
  @param upperBandwidth the desired upper bandwitdth   
  */
  public void Resize( int rows, int cols,
    int lowerBandwidth, int upperBandwidth )
  {
    FloatBandMatrix t = new
 FloatBandMatrix( rows, cols, lowerBandwidth, upperBandwidth );

    // Only diagonals inside both the old and the new band are copied; newly added diagonals stay
    // zero.
    int lbw = lowerBandwidth  < lowerBandwidth_ ? lowerBandwidth : lowerBandwidth_;
    int ubw = upperBandwidth  < upperBandwidth_ ? upperBandwidth : upperBandwidth_;

    FloatVector td;
    FloatVector v;
    Slice slice1 = new Slice( 0, 1 );
    Slice all = Slice.All;
        
    for ( int i = -lbw; i <= ubw; i++ )
    {
      td = t.Diagonal( i );
      v = Diagonal( i );

      if ( td.Length <= v.Length )
      {
        slice1.Set( 0, td.Length, 1 );
        td[all] = v[slice1];
      }
      else
      {
        slice1.Set( 0, v.Length, 1 );
        td[slice1] = v[all];
      }
    }
    dataVector_ = t.dataVector_;
    rows_ = rows;
    cols_ = cols;      
    upperBandwidth_ = upperBandwidth;
    lowerBandwidth_ = lowerBandwidth;
    // The bandwidths are updated last because Diagonal(i) in the loop above depends on the old
    // layout.
    bandwidth_ = upperBandwidth + lowerBandwidth + 1;         

  }

  //---------------------------------------
  // member functions
  //

  private string FormatMatrix( bool useFormatString, string formatString )
  {
    float zero = 0.0f;
            
    StringBuilder sb = new StringBuilder();

    // The output starts with a header "lbw ubw rowsxcols [" followed by the entries row by row.
    string s = string.Format( "{0} {1} {2}x{3} [ ",
      lowerBandwidth_, upperBandwidth_ , rows_, cols_ );
    sb.Append( s );
    for ( int r = 0; r < rows_; r++ )
    {
      for ( int c = 0; c < cols_; c++ )
      {
        if (c - r > upperBandwidth_ || r - c > lowerBandwidth_)
        {
          if ( useFormatString )
            sb.Append( zero.ToString( formatString ) );
          else
            sb.Append( zero );
        }
        else
        {
          if ( useFormatString )
            sb.Append( dataVector_[DataIndex(r,c)].ToString( formatString ) );
          else
            sb.Append( dataVector_[DataIndex(r,c)] );
        }
        sb.Append( ' ' );

        // An extra space is added after every row except the last, so rows are separated by two
        // spaces.
        if ( c == cols_ - 1 && r < rows_ - 1 )
          sb.Append( ' ' );
                
      }
    }
    sb.Append( ']' );
    return sb.ToString();
  }


  unsafe private int DataIndex(int r, int c)
  {
    // Storage is column-major with bandwidth_ slots per column; row r of column c sits at offset
    // upperBandwidth_ + r - c in that column. Example: lbw 1, ubw 2, bandwidth 4, element (3,2)
    // maps to 2*4 + 3 - 2 + 2 = 11.
    return c*bandwidth_ + r - c+ upperBandwidth_;
  }

  unsafe private bool CheckSize(int r, int c)
  {
    return (rows_ == r && cols_ == c);
  }

  unsafe private Slice DiagonalSlice( int k)
  {
    int start, length;
    if ( k >= 0 )     
    {       
      if ( k > upperBandwidth_ )
      {
        string s = string.Format( "Diagonal {0} exceeds the upper bandwidth {1}",
          k, upperBandwidth_ );
        throw new IndexOutOfRangeException( s );
      }
     
                       
      start = DataIndex(0, k);
      length = (rows_ < cols_-k)? rows_ : cols_ - k;      
    }
    else 
    {      
      if ( -k > rows_-1 )
      {
        string s = string.Format( "Diagonal {0} exceeds the lower bandwidth rows {1}",
          k, lowerBandwidth_ );
        throw new IndexOutOfRangeException( s );
      }
                
      start = DataIndex(-k, 0);
      length = (cols_ < rows_ + k)? cols_ : rows_ + k;                
    }

    // This has the same start, length and stride as Diagonal(k), but it returns the slice itself
    // so constructors can assign into dataVector_ through it.
    return new Slice( start, length, bandwidth_ );
  }

  //---------------------------------------
  // static negation operator
  //

  /**
  Negates a FloatBandMatrix.
  @returns A negated FloatBandMatrix.
  */
  public static
 FloatBandMatrix Negate(FloatBandMatrix A)
  {
    return -A;
  }

  //---------------------------------------
  // static addition operators
  //

  /**
  Adds two matrices element-by-element.  
     
  @param A Left hand operand.
  @param B Right hand operand.
  @return The element-by-element sum of A and B.
  @exception MismatchedSizeException Thrown if A and B haven't the same
  row and column dimensions.
  */
  public static FloatBandMatrix Add( FloatBandMatrix A, FloatBandMatrix B )
  {
    return A+B;
  }

  /**
  Adds a scalar to a matrix element-by-element.  
     
  @param a Left hand operand.
  @param A Right hand operand.
  @return The element-by-element sum of a and A.
  */
  public static FloatBandMatrix Add( float a, FloatBandMatrix A )
  {
    return a+A;
  }

  /**
  Adds a scalar to a matrix element-by-element.  
     
  @param A Left hand operand.
  @param a Right hand operand.
  @return The element-by-element sum of a and A.
  */
  public static FloatBandMatrix Add( FloatBandMatrix A, float a )
  {
    return A+a;
  }

  //---------------------------------------
  // static subtraction operators
  //

  /**
  Subtract two matrices element-by-element.  
     
  @param A Left hand operand.
  @param B Right hand operand.
  @return The element-by-element difference of A and B.
  @exception MismatchedSizeException Thrown if A and B haven't the same
  row and column dimensions.
  */
  public static FloatBandMatrix Subtract( FloatBandMatrix A, FloatBandMatrix B )
  {
    return A-B;
  }

  /**
  Subtracts a matrix from a scalar element-by-element.  
     
  @param a Left hand operand.
  @param A Right hand operand.
  @return The element-by-element difference of a and A.
  */
  public static FloatBandMatrix Subtract( float a, FloatBandMatrix A )
  {
    return a-A;
  }

  /**
  Subtracts a scalar from a matrix element-by-element.  
     
  @param A Left hand operand.
  @param a Right hand operand.
  @return The element-by-element difference of a and A.
  */
  public static FloatBandMatrix Subtract( FloatBandMatrix A, float a )
  {
    return A-a;
  }

  //---------------------------------------
  // static multiplication operators
  //

  /**
  Multiplies two matrices element-by-element.  
     
  @param A Left hand operand.
  @param B Right hand operand.
  @return The element-by-element product of A and B.
  @exception MismatchedSizeException Thrown if A and B haven't the same
  row and column dimensions.
  */
  public static FloatBandMatrix Multiply( FloatBandMatrix A, FloatBandMatrix B )
  {
    return A*B;
  }

  /**
  Multiplies a scalar to a matrix element-by-element.  
     
  @param a Left hand operand.
  @param A Right hand operand.
  @return The element-by-element product of a and A.
  */
  public static FloatBandMatrix Multiply( float a, FloatBandMatrix A )
  {
    return a*A;
  }

  /**
  Multiplies a scalar to a matrix element-by-element.  
     
  @param A Left hand operand.
  @param a Right hand operand.
  @return The element-by-element product of a and A.
  */
  public static FloatBandMatrix Multiply( FloatBandMatrix A, float a )
  {
    return A*a;
  }
  //---------------------------------------
  // static division operators
  //

  /**
  Divides two matrices element-by-element.  
     
  @param A Left hand operand.
  @param B Right hand operand.
  @return The element-by-element quotient of A and B.
  @exception MismatchedSizeException Thrown if A and B haven't the same
  row and column dimensions.
  */
  public static FloatBandMatrix Divide( FloatBandMatrix A, FloatBandMatrix B )
  {
    return A/B;
  }

  /**
  Divides a scalar by a matrix element-by-element.  
     
  @param a Left hand operand.
  @param A Right hand operand.
  @return The element-by-element quotient of a and A.
  */
  public static FloatBandMatrix Divide( float a, FloatBandMatrix A )
  {
    return a/A;
  }

  /**
  Divides a matrix by a scalar element-by-element.  
     
  @param A Left hand operand.
  @param a Right hand operand.
  @return The element-by-element quotient of A and a.
  */
  public static FloatBandMatrix Divide( FloatBandMatrix A, float a )
  {
    return A/a;
  }

  //---------------------------------------
  // operators
  //

  /**
  Unary plus operator.  Returns the matrix operand.

  @param A Operand.
  @returns The operand A.
  */
  public static FloatBandMatrix operator+( FloatBandMatrix A )
  {
    return A;
  }

  /**
  Unary negation operator.
           
  @param A Operand.
  @return The element-by-element negation of A.
  */
  public static FloatBandMatrix operator-( FloatBandMatrix A )
  {         
    FloatBandMatrix Result = new FloatBandMatrix( A.Rows, A.Cols,
      A.LowerBandwidth, A.UpperBandwidth);
    
    for ( int i = 0; i < A.Rows; ++i )
    {
      for ( int j = 0; j < A.Cols; ++j )
      {
        // Entries outside the band are skipped because they stay zero in Result and the indexer
        // setter would reject any nonzero write there.
        if (j - i > A.UpperBandwidth || i - j > A.LowerBandwidth)
        {
          continue;
        }
        Result[i, j] = -A[i, j];
      }
    }
    return Result;
  }

  /**
  Equality operator.
  */
  public static bool operator==( FloatBandMatrix A, FloatBandMatrix B )
  {
    if( (object)A == null )
      return (object)B == null;

    return A.Equals( (object)B );
  }

  /**
  Inequality operator.
  */
  public static bool operator!=( FloatBandMatrix A, FloatBandMatrix B )
  {
    return !(A == B);
  }

  /**
  Addition operator.
           
  @param A Left hand-side operand.
  @param B Right hand-side operand.
  @return The element-by-element sum of A and B.
  @exception MismatchedSizeException Thrown if A and B haven't the same
  row and column dimensions.
  */
  public static FloatBandMatrix operator+( FloatBandMatrix A, FloatBandMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException("Adding banded matrices", A.rows_, A.cols_, B.rows_, B.cols_ );         
    FloatBandMatrix C, D, X, Y;
    // X has the wider upper band and Y the narrower one. C and D play the same roles for the lower
    // band. The result uses the wider bandwidth on each side.
    if (A.upperBandwidth_ >= B.upperBandwidth_)
    {
      X = A;
      Y = B;
    }
    else
    {
      X = B;
      Y = A;
    }
    if (A.lowerBandwidth_ >= B.lowerBandwidth_)
    {
      C = A;
      D = B;
    }
    else
    {
      C = B;
      D = A;
    }
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_, 
      C.lowerBandwidth_, X.upperBandwidth_ );
       
    for (int i = 0; i <= Result.upperBandwidth_; ++i )
    {
      // Diagonals present in both matrices are summed. Beyond the narrower band only the wider
      // operand has entries, so they are copied as they are.
      if ( i <= Y.upperBandwidth_)
        FloatVector.Add(A.Diagonal(i), B.Diagonal(i), Result.Diagonal(i));
      else
        Result.Diagonal(i)[Slice.All] = X.Diagonal(i);
    }     
    // The lower diagonals start at -1 because the main diagonal was already handled by the upper
    // loop.
    for (int i = -1; i >= -C.lowerBandwidth_; --i )
    {
      if ( -i <= D.lowerBandwidth_)
        FloatVector.Add(A.Diagonal(i), B.Diagonal(i), Result.Diagonal(i));
      else
        Result.Diagonal(i)[Slice.All] = C.Diagonal(i);
    }     
    return Result;
  }
    

  /**
  Scalar addition operator.
           
  @param a Left hand-side operand.
  @param A Right hand-side operand.
  @return The element-by-element sum of a and A.
  */
  public static FloatBandMatrix operator+( float a, FloatBandMatrix A )
  {
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_,
      A.lowerBandwidth_, A.upperBandwidth_ );
        
    // The scalar is applied only to the stored band; entries outside the band stay zero in Result.
    for (int i = -Result.lowerBandwidth_; i <= Result.upperBandwidth_; ++i )
    {
      FloatVector.Add(a, A.Diagonal(i), Result.Diagonal(i));
    }
    return Result;
  }

  /**
  Scalar addition operator.  
           
  @param A Left hand-side operand.
  @param a Right hand-side operand.
  @return The element-by-element sum of a and A.
  */
  public static FloatBandMatrix operator+( FloatBandMatrix A, float a )
  {
    return a+A;
  }

  /**
  Subtraction operator.
           
  @param A Left hand-side operand.
  @param B Right hand-side operand.
  @return The element-by-element difference of A and B.
  @exception MismatchedSizeException Thrown if A and B haven't the same
  row and column dimensions.
  */
  public static FloatBandMatrix operator-( FloatBandMatrix A, FloatBandMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException("Subtracting banded matrices", A.rows_, A.cols_, B.rows_, B.cols_ );         
    FloatBandMatrix C, D, X, Y;
    FloatVector Z;
    bool upperIsNeg, lowerIsNeg;
    if (A.upperBandwidth_ >= B.upperBandwidth_)
    {
      X = A;
      Y = B;
      // The flags record when the wider operand is B. In that case its lone diagonals must be
      // negated, because they enter the result as 0 - B.
      upperIsNeg = false;
    }
    else
    {
      X = B;
      Y = A;
      upperIsNeg = true;
    }
    if (A.lowerBandwidth_ >= B.lowerBandwidth_)
    {
      C = A;
      D = B;
      lowerIsNeg = false;
    }
    else
    {
      C = B;
      D = A;
      lowerIsNeg = true;        
    }
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_, 
      C.lowerBandwidth_, X.upperBandwidth_ );
       
    for (int i = 0; i <= Result.upperBandwidth_; ++i )
    {
      if ( i <= Y.upperBandwidth_)
        FloatVector.Subtract(A.Diagonal(i), B.Diagonal(i), Result.Diagonal(i));
      else
      {
        Z = X.Diagonal(i);
        if (upperIsNeg)
        {
          for (int j = 0; j < Z.Length; ++j)
            Result.Diagonal(i)[j] = -Z[j];
        }
        else
          Result.Diagonal(i)[Slice.All] = Z;                        
      }
    }     
    for (int i = -1; i >= -C.lowerBandwidth_; --i )
    {
      if ( -i <= D.lowerBandwidth_)
        FloatVector.Subtract(A.Diagonal(i), B.Diagonal(i), Result.Diagonal(i));
      else
      {
        Z = C.Diagonal(i);
        if (lowerIsNeg)
        {
          for (int j = 0; j < Z.Length; ++j)
            Result.Diagonal(i)[j] = -Z[j];
        }
        else
          Result.Diagonal(i)[Slice.All] = Z;
        
      }
    } 
    return Result;
  }

  /**
  Scalar subtraction operator.
           
  @param a Left hand-side operand.
  @param A Right hand-side operand.
  @return The element-by-element difference between a and A.
  */
  public static FloatBandMatrix operator-( float a, FloatBandMatrix A )
  {
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_,
      A.lowerBandwidth_, A.upperBandwidth_ );
        
    for (int i = -Result.lowerBandwidth_; i <= Result.upperBandwidth_; ++i )
    {
      // The scalar is applied only to the stored band, so entries outside the band stay zero
      // instead of becoming a.
      FloatVector.Subtract(a, A.Diagonal(i), Result.Diagonal(i));
    }
    return Result;
  }

  /**
  Scalar subtraction operator.
           
  @param A Left hand-side operand.
  @param a Right hand-side operand.
  @return The element-by-element difference between A and a.
  */
  public static FloatBandMatrix operator-( FloatBandMatrix A, float a )
  {
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_,
      A.lowerBandwidth_, A.upperBandwidth_ );
        
    for (int i = -Result.lowerBandwidth_; i <= Result.upperBandwidth_; ++i )
    {
      FloatVector.Subtract(A.Diagonal(i), a, Result.Diagonal(i));
    }
    return Result;
  }

  /**
  Element-by-element multiplcation operator.
           
  @param A Left hand-side operand.
  @param B Right hand-side operand.
  @return The element-by-element product of A and B.
  @exception MismatchedSizeException Thrown if A and B haven't the same
  row and column dimensions.
  */
  public static FloatBandMatrix operator*( FloatBandMatrix A, FloatBandMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ) )
      throw new MismatchedSizeException("Multiplying banded matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
    // Outside either operand's band the product is zero, so the result only needs the narrower
    // bandwidth on each side.
    int lbw = (A.lowerBandwidth_ < B.lowerBandwidth_) ? A.lowerBandwidth_ : B.lowerBandwidth_;
    int ubw = (A.upperBandwidth_ < B.upperBandwidth_) ? A.upperBandwidth_ : B.upperBandwidth_;

    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_, lbw, ubw );

    for (int i = 0; i <= Result.upperBandwidth_; ++i)
      FloatVector.Multiply(A.Diagonal(i), B.Diagonal(i), Result.Diagonal(i));
    for (int i = -1; i >= -Result.lowerBandwidth_; --i)
      FloatVector.Multiply(A.Diagonal(i), B.Diagonal(i), Result.Diagonal(i));
   
   return Result;
  }

  /**
  Binary operator to scale a matrix by a scalar.
           
  @param a Left hand-side operand.
  @param A Right hand-side operand.
  @return The element-by-element product of a and A.
  */
  public static FloatBandMatrix operator*( float a, FloatBandMatrix A )
  {
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_,
      A.lowerBandwidth_, A.upperBandwidth_ );
        
    for (int i = -Result.lowerBandwidth_; i <= Result.upperBandwidth_; ++i )
    {
      FloatVector.Multiply(a, A.Diagonal(i), Result.Diagonal(i));
    }
    return Result;
  }

  /**
  Commutator binary operator to scale a matrix by a scalar.
           
  @param A Left hand-side operand.
  @param a Right hand-side operand.
  @return The element-by-element product of A and a.
  */
  public static FloatBandMatrix operator*( FloatBandMatrix A, float a )
  {
    return a*A;
  }

  /**
  Division operator.  This operator requires the two matrices be of the
  same size and that the bandwidths of A do not exceed those of B.

  @param A Left hand-side operand.
  @param B Right hand-side operand.
  @return The element-by-element quotient of A and B.
  @exception MismatchedSizeException Thrown if A and B haven't the same
  row and column dimensions.
  */
  public static FloatBandMatrix operator/( FloatBandMatrix A, FloatBandMatrix B )
  {
    if( !A.CheckSize( B.rows_, B.cols_ ))
      throw new MismatchedSizeException("Dividing banded matrices", A.rows_, A.cols_, B.rows_, B.cols_ );
    // A's band must fit inside B's, because otherwise an entry of A that lies outside B's band
    // would be divided by an implicit zero of B.
    if (A.upperBandwidth_ > B.upperBandwidth_ || A.lowerBandwidth_ > B.lowerBandwidth_)
      throw new MismatchedSizeException("Dividing banded matrices, incompatible bandwidths");
    // Within A's band, entries that are zero in A stay zero in the quotient, so A's bandwidths are
    // enough for the result.
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_, A.lowerBandwidth_, A.upperBandwidth_ );
       
    for (int i = 0; i <= Result.upperBandwidth_; ++i)
        FloatVector.Divide(A.Diagonal(i), B.Diagonal(i), Result.Diagonal(i));

    for (int i = -1; i >= -Result.lowerBandwidth_; --i)
       FloatVector.Divide(A.Diagonal(i), B.Diagonal(i), Result.Diagonal(i));
    
    return Result;
  }

  /**
  Division operator.
           
  @param a Left hand-side operand.
  @param A Right hand-side operand.
  @return The element-by-element quotient of a and A.
  */
  public static FloatBandMatrix operator/( float a, FloatBandMatrix A )
  {
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_,
      A.lowerBandwidth_, A.upperBandwidth_ );
        
    for (int i = -Result.lowerBandwidth_; i <= Result.upperBandwidth_; ++i )
    {
      FloatVector.Divide(a, A.Diagonal(i), Result.Diagonal(i));
    }
    return Result;
  }

  /**
  Division operator.
           
  @param A Left hand-side operand.
  @param a Right hand-side operand.
  @return The element-by-element quotient of A and a.
  */
  public static FloatBandMatrix operator/( FloatBandMatrix A, float a )
  {
    FloatBandMatrix Result = new FloatBandMatrix( A.rows_, A.cols_,
      A.lowerBandwidth_, A.upperBandwidth_ );
        
    for (int i = -Result.lowerBandwidth_; i <= Result.upperBandwidth_; ++i )
    {
      FloatVector.Divide(A.Diagonal(i), a, Result.Diagonal(i));
    }
    return Result;
  }

  //---------------------------------------
  // member data
  //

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
  private FloatVector dataVector_;
}
}
