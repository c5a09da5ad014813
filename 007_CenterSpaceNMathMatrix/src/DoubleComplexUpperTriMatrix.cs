/*
 * Stores a square upper triangular complex matrix of order n as its n(n+1)/2 upper-triangle
 * entries, packed column by column into one vector. DataIndex maps (row, col) to a position in
 * that vector. Constructors either allocate storage, accept an existing vector after checking its
 * length against the order, or copy the upper triangle out of a dense matrix. The indexer reports
 * zero below the diagonal and refuses nonzero writes there. The operators work element by element
 * on the packed vectors after checking that orders match, and build their results with the
 * internal unchecked constructor.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;  



namespace CenterSpace.NMath.Matrix
{
// This class represents a triangular matrix stored compactly in a vector.

/// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/*' />  
[Serializable]
public class DoubleComplexUpperTriMatrix : ICloneable, ISerializable
{
  // constructor, destructor, cloning
  #region Constructors and Destructors

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/constructor[1]/*' />  
  public DoubleComplexUpperTriMatrix(int order)
    {
    // Allocates exactly n(n+1)/2 entries, one past the index of the last diagonal element. For
    // order 3, DataIndex(2,2) = 3 + 2 = 5, giving 6 entries; for order 0, DataIndex(-1,-1) is -1,
    // giving an empty vector.
    order_ = order;
    dataVector_ = 
      new DoubleComplexVector(DataIndex(order_-1, order_-1)+1);
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/constructor[3]/*' />  
  public DoubleComplexUpperTriMatrix(DoubleComplexVector data)
    {
    // The order is inferred from the vector length: 6 entries give order 3, and 5 entries give -1,
    // which is rejected just below. An empty vector passes with order 0.
    order_ = CalculateSize(data.Length);

    if (order_ == -1)
      {
      string msg = String.Format(
	     "Vector of length {0} cannot be made into a square triangular matrix.",
	     data.Length, order_
	     );
      throw new MatrixNotSquareException(msg);
      }

    // The vector is stored as given; no clone is made here.
    dataVector_ = data; 
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/constructor[4]/*' />  
  public DoubleComplexUpperTriMatrix(DoubleComplexVector data, int order)
    {
    // Only a lower bound on the length is checked, so a longer vector is accepted. Its entries
    // past n(n+1)/2 are never reached by DataIndex for in-range indices.
    order_ = order;
    dataVector_ = data; 

    // check to be sure data vector has correct length 

    if (dataVector_.Length < DataIndex(order_-1, order_-1)+1)
      {
      string msg = String.Format(
	     "Vector of length {0} cannot be made into a square {1}x{1} triangular matrix.",
	     dataVector_.Length, order_
	     );
      throw new MatrixNotSquareException(msg);
      }
    }


  // This constructor is used by copy constructor and operators
  // It doesn't do much error checking, because it assumes its params make sense.
  // It assumes that the data vector has already been duplicated with the shallow
  // matrix copy.

  internal DoubleComplexUpperTriMatrix(DoubleComplexVector data, 
			   int         order,
			   bool        check)
    {
    // Nothing is validated here, so operators and copies that call this must pass a vector whose
    // length already fits the order.
    dataVector_ = data;
    order_ = order;
    }



  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/constructor[6]/*' />  
  public DoubleComplexUpperTriMatrix(DoubleComplexMatrix A)
    {
    if (A.Rows != A.Cols)
      {
      string msg = 
	"Non-square matrix cannot be made into a square triangular matrix.";
      throw new MatrixNotSquareException(msg);
      }

    // Because Rows equals Cols here, this is n(n-1)/2 + n = n(n+1)/2; a 3x3 matrix gives 3 + 3 = 6
    // entries.
    dataVector_ = 
      new DoubleComplexVector( A.Rows*(A.Rows-1)/2 + A.Cols );

    order_ = A.Rows;

    int count = 0;
    // Columns run in the outer loop and rows 0..j in the inner loop, so writes land in the order
    // (0,0), (0,1), (1,1), (0,2)…, and count always equals DataIndex(i, j). Entries of A below its
    // diagonal are never read.
    for (int j = 0; j < A.Cols; j++)
      {
      for (int i = 0; i <= j; i++)
	dataVector_[count++] = A[i,j];
      }
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/constructor[7]/*' />
  public DoubleComplexUpperTriMatrix(DoubleComplexMatrix A, int order)
  {
    // Holds min(Rows, Cols) only to bound the requested order; it is overwritten once the check
    // passes. A 4x3 matrix allows orders up to 3.
    order_ = (A.Rows < A.Cols) ? A.Rows : A.Cols;

    if (order > order_)
    {
      string msg = String.Format("{0} x {0} leading submatrix is out of bounds.", order);
      throw new IndexOutOfRangeException(msg);
    }

    order_ = order;
	  
    // Same packed length as for a full n x n triangle, filled by the same column walk, restricted
    // to the leading order x order block of A.
    dataVector_ = new DoubleComplexVector( order_*(order_-1)/2 + order_ );

	int count = 0;
    for (int j = 0; j < order_; j++)
    {
      for (int i = 0; i <= j; i++)
        dataVector_[count++] = A[i,j];
    }
  }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/constructor[8]/*' />  
  public DoubleComplexUpperTriMatrix(DoubleHermitianMatrix A)
    : this( A.DataVector, A.Order )
    {}


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/constructor[9]/*' />  
  public DoubleComplexUpperTriMatrix(SerializationInfo si,
			     StreamingContext ctx)
    {
    order_ = (int) si.GetValue( OrderName, typeof(int));
    // The keys must match those written by GetObjectData. Unlike the public (vector, order)
    // constructor, the check that follows demands an exact length, so a stream whose vector has
    // extra entries is rejected.
    dataVector_ = (DoubleComplexVector) si.GetValue( DataVectorName, typeof( DoubleComplexVector ) );

    // check to be sure data vector has correct length 

    if (dataVector_.Length != DataIndex(order_-1, order_-1)+1)
      {
      string msg = String.Format(
	     "Vector of length {0} cannot be made into a square {1}x{1} triangular matrix.",
	     dataVector_.Length, order_
	     );
      throw new MatrixNotSquareException(msg);
      }

    }


  #endregion


  // public properties
  #region Public Properties

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/property[@name="Rows"]/*' />  
  public int Rows
    {
    get { return order_; }
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/property[@name="Cols"]/*' />  
  public int Cols
    {
    get { return order_; }
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/property[@name="Order"]/*' />  
  public int Order
    {
    get { return order_; }
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/property[@name="DataVector"]/*' />  
  public DoubleComplexVector DataVector
    {
    get { return dataVector_; }    
    }

  #endregion

  // indexer
  #region Indexer

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/indexer/*' />
  public DoubleComplex this[int row, int col] 
  {
    get { 
      // Only the upper bounds are tested here; the row > col case below is answered without
      // touching storage.
      if (row >= order_ || col >= order_)
      {
	    string msg = String.Format("({0},{1}) is out of bounds.",row,col);
	    throw new IndexOutOfRangeException(msg); 
      }

      // Below-diagonal reads return zero. In an order-3 matrix, (2,1) yields 0, while (1,2) reads
      // vector index 2*3/2 + 1 = 4.
      if (row > col) 
          return 0.0;
      else
		  return dataVector_[DataIndex(row, col)]; 
    }
    set { 
      if (row >= order_ || col >= order_)
      {
	    string msg = String.Format("({0},{1}) is out of bounds.",row,col);
	    throw new IndexOutOfRangeException(msg); 
      }

      // A write below the diagonal is accepted and ignored if the value is zero, so
      // element-by-element copies from a matrix whose lower part is zero still work. Any nonzero
      // value throws.
      if (row > col) 
      {
        if (value != 0.0)
        {
          string msg = String.Format("({0},{1}) is outside the upper triangular region of the matrix.",row,col);
          throw new NonModifiableElementException(msg); 
        }
      }
      else
		dataVector_[DataIndex(row,col)] = value; 
    }
  }

  #endregion

  // ICloneable interface
  #region ICloneable Interface

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="Clone"]/*' />  
  public object Clone() 
    {
    // Clone passes a clone of the packed vector, whereas ShallowCopy below passes dataVector_
    // itself.
    return new DoubleComplexUpperTriMatrix( (DoubleComplexVector) dataVector_.Clone(),
			       order_,
			       false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="DeepCopy"]/*' />  
  public void DeepenThisCopy() 
    {
    // Replaces only the vector reference with its Clone result; order_ is left as is.
    dataVector_ = (DoubleComplexVector) dataVector_.Clone();
    }


  #endregion


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="ShallowCopy"]/*' />  
  public DoubleComplexUpperTriMatrix ShallowCopy() 
    {
    return new DoubleComplexUpperTriMatrix( dataVector_, order_, false);
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="LeadingSubmatrix"]/*' />
  public DoubleComplexUpperTriMatrix LeadingSubmatrix(int k)
  {
    // Only k greater than the order is rejected; k equal to the order slices the whole packed
    // vector.
    if (k > order_)
    {
      string msg = String.Format("Cannot make a {0}x{0} submatrix from a {1}x{1} matrix", k, order_);
      throw new System.IndexOutOfRangeException(msg);
    }
	// Because storage is column-major, the leading k x k triangle is exactly the first k(k+1)/2
	// entries, so a prefix ending at the (k-1,k-1) diagonal suffices. For k = 2 the range ends at
	// index 2, covering (0,0), (0,1) and (1,1).
	DoubleComplexVector subData = dataVector_[new Range(0, DataIndex(k-1, k-1))];

	return ( new DoubleComplexUpperTriMatrix(subData, k, false) );
  }



  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="Resize"]/*' />  
  public void Resize(int order)
    {
    // The order is set first because DataIndex is then evaluated at the new size. With column
    // packing, shrinking keeps the leading block intact and growing adds whole new columns at the
    // end.
    order_ = order;
    dataVector_.Resize( DataIndex(order_-1, order_-1)+1 );
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="ToString_0"]/*' />  
  public override string ToString()
    {
    // Without a format string, each element is appended through its default ToString.
    return FormatMatrix(false, null);
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="ToString_1"]/*' />  
  public string ToString(string formatString)
    {
    return FormatMatrix(true, formatString);
    }
    

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="Equals(System.Object)"]/*' />  
  public override Boolean Equals(Object o)
    {
    // An exact type match is required, so an instance of a derived type never compares equal to
    // this one.
    if (o == null || o.GetType() != this.GetType())
      return false;

    DoubleComplexUpperTriMatrix other = (DoubleComplexUpperTriMatrix) o;
    if (other.order_ != order_)
      return false;

    return( dataVector_.Equals(other.DataVector) );
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="GetHashCode"]/*' />  
  public override Int32 GetHashCode()
    {
    // Combines the vector's hash with the order, so equal matrices, which share both order and
    // vector equality, get matching codes as long as the vector hash follows its Equals.
    int code = dataVector_.GetHashCode();
    code ^= order_;
    return code;
    }


  #region ISerializable Interface

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="GetObjectData"]/*' />  
  public void GetObjectData( SerializationInfo si,
			     StreamingContext ctx )
  {
    // Writes the two values the serialization constructor reads back under the same keys.
    si.AddValue( OrderName, order_, order_.GetType() );
    si.AddValue( DataVectorName, dataVector_, dataVector_.GetType() );
  }

  #endregion
  

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="Transpose"]/*' />  
  public DoubleComplexLowerTriMatrix Transpose()
    {
    // The same packed vector and order are handed over and no element is moved. Reading the result
    // as a lower triangle is left to that type's own indexing.
    return new DoubleComplexLowerTriMatrix(dataVector_, order_, false);
    }


  // helper function to create formatted output
  private string FormatMatrix(bool useFormatString, string formatString)
    {
    // A default DoubleComplex stands for the unstored entries below the diagonal.
    DoubleComplex val = new DoubleComplex();
    StringBuilder sb = new StringBuilder();
    // Output is row-major, with each element followed by a space and one extra space between rows.
    // Order 2 with stored a, b, d prints "2x2 [ a b  0 d ]", where the 0 is printed through the
    // same element formatting.
    string matrixDesc = String.Format("{0}x{1} [ ", order_, order_);
    sb.Append(matrixDesc);
    for (int i = 0; i < order_; i++)
      {
      for (int j = 0; j < order_; j++)
	{
        if(i > j)
        {
          if (useFormatString) 
            sb.Append(val.ToString(formatString));
          else 
            sb.Append(val.ToString());
        }
        else
        {
          if (useFormatString) 
		    sb.Append(dataVector_[DataIndex(i, j)].ToString(formatString));
	      else 
		    sb.Append(dataVector_[DataIndex(i, j)]);
        }
	    sb.Append(' ');
	    // The extra space is added after every row except the last, so no double space precedes
	    // the closing bracket.
	    if (j == order_ -1 && i < order_ -1) sb.Append(' ');
	    }
      }
    sb.Append(']');
    return sb.ToString();      
    }


  // Calculate the index of an (r, c) element in the data vector
  // equivalent to (r, c) in upper triangular storage
  private int DataIndex(int r, int c)
    {
    // Column c starts after the c(c+1)/2 entries of columns 0..c-1, and r is the offset within it.
    // For (0,2), 2*3/2 + 0 = 3; for (2,2), 3 + 2 = 5.
    return c*(c+1)/2 +r;
    }

  // Calculate the size of a matrix from the length of the data vector.
  private int CalculateSize(int l)
    {
    // Solves n(n+1) = 2l by taking the integer square root of 2l and verifying it. For l = 10, q =
    // 20, n = 4 and 4*5 = 20, so the order is 4. For l = 7, q = 14, n = 3 and 12 ≠ 14, so the
    // result is -1.
    int q = 2*l;
    int n = (int) Math.Floor(Math.Sqrt(q));
    if (n*(n+1) == q) return n;
    else return -1;
    }


  #region Operators

  // Unary minus operator
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Negate(DoubleUpperTriMatrix)"]/*' />  
  public static DoubleComplexUpperTriMatrix Negate(DoubleComplexUpperTriMatrix A)
    {
    // These named static methods only forward to the operators defined further down.
    return -A;
    }
  
  // Addition operator
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Add(DoubleUpperTriMatrix,DoubleUpperTriMatrix)"]/*' />  
  public static DoubleComplexUpperTriMatrix Add(DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    return A+B;
    }
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Add(DoubleUpperTriMatrix,double)"]/*' />  
  public static DoubleComplexUpperTriMatrix Add(DoubleComplexUpperTriMatrix A, DoubleComplex s)
    {
    return A+s;
    }
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Add(DoubleUpperTriMatrix,double_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix Add(DoubleComplex s, DoubleComplexUpperTriMatrix A)
    {
    return A+s;
    }

  // Subtraction operator
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Subtract(DoubleUpperTriMatrix,DoubleUpperTriMatrix)"]/*' />  
  public static DoubleComplexUpperTriMatrix Subtract(DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    return A-B;
    }
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Subtract(DoubleUpperTriMatrix,double)"]/*' />  
  public static DoubleComplexUpperTriMatrix Subtract(DoubleComplexUpperTriMatrix A, DoubleComplex s)
    {
    return A-s;
    }
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Subtract(DoubleUpperTriMatrix,double_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix Subtract(DoubleComplex s, DoubleComplexUpperTriMatrix A)
    {
    return s-A;
    }

  // Multiplication operator
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Multiply(DoubleUpperTriMatrix,DoubleUpperTriMatrix)"]/*' />  
  public static DoubleComplexUpperTriMatrix Multiply(DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    return A*B;
    }
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Multiply(DoubleUpperTriMatrix,double)"]/*' />  
  public static DoubleComplexUpperTriMatrix Multiply(DoubleComplexUpperTriMatrix A, DoubleComplex s)
    {
    // Both scalar-multiply forms go through s*A, which in turn forwards to A*s.
    return s*A;
    }
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Multiply(DoubleUpperTriMatrix,double_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix Multiply(DoubleComplex s, DoubleComplexUpperTriMatrix A)
    {
    return s*A;
    }

  // Division operator
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Divide(DoubleUpperTriMatrix,DoubleUpperTriMatrix)"]/*' />  
  public static DoubleComplexUpperTriMatrix Divide(DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    return A/B;
    }
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Divide(DoubleUpperTriMatrix,double)"]/*' />  
  public static DoubleComplexUpperTriMatrix Divide(DoubleComplexUpperTriMatrix A, DoubleComplex s)
    {
    return A/s;
    }
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Divide(DoubleUpperTriMatrix,double_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix Divide(DoubleComplex s, DoubleComplexUpperTriMatrix A)
    {
    return s/A;
    }

  // Cast from FloatComplexUpperTriMatrix to DoubleComplexUpperTriMatrix
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Explicit(SingleUpperTriMatrix)"]/*' />  
  public static implicit operator DoubleComplexUpperTriMatrix(FloatComplexUpperTriMatrix A)
  {
    // The source's packed vector is converted with an explicit cast and keeps the same order,
    // since both types use the same upper triangular packing.
    return new DoubleComplexUpperTriMatrix((DoubleComplexVector) A.DataVector, A.Rows, false);
  }

  // Cast from DoubleUpperTriMatrix to DoubleComplexUpperTriMatrix
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Explicit(IntUpperTriMatrix)"]/*' />  
  public static implicit operator DoubleComplexUpperTriMatrix(DoubleUpperTriMatrix A)
  {
	return new DoubleComplexUpperTriMatrix((DoubleComplexVector) A.DataVector, A.Rows, false);
  } 

  // Equality tester
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Equality"]/*' />  
  public static bool operator == (DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    // Casting to object makes these null tests use reference comparison instead of calling this
    // operator again. Two nulls are equal; a null and a non-null are not.
    if ( ((object) A) == null ) return ( ((object) B) == null );
    else
      return(A.Equals(B));
    }

  // Inequality tester
  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Inequality"]/*' />  
  public static bool operator != (DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    return(!(A == B));
    }


  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_UnaryPlus"]/*' />  
  public static DoubleComplexUpperTriMatrix operator + (DoubleComplexUpperTriMatrix A)
    {
    // Returns the same instance, not a copy, so writes through the result also change A.
    return A;
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_UnaryMinus"]/*' />  
  public static DoubleComplexUpperTriMatrix operator - (DoubleComplexUpperTriMatrix A)
    {
    // Negation touches only stored entries; the implied zeros below the diagonal stay zero.
    return new DoubleComplexUpperTriMatrix( - A.dataVector_, A.order_,  false );
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Addition(DoubleUpperTriMatrix,DoubleUpperTriMatrix)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator + (DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    // Orders must match because the packed vectors are combined position by position; equal orders
    // mean equal packed lengths when both vectors have exactly n(n+1)/2 entries.
    if (A.order_ != B.order_)
      throw new MismatchedSizeException("Adding upper triangular matrices", A.order_ , B.order_);

    return new DoubleComplexUpperTriMatrix(A.dataVector_ + B.dataVector_, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Addition(DoubleUpperTriMatrix,double)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator + (DoubleComplexUpperTriMatrix A, DoubleComplex s)
    {
    // The scalar is added to stored entries only, so the lower part stays zero. For order 2 with
    // entries 1, 2, 3, adding 1 gives 2, 3, 4, and (1,0) still reads 0.
    return new DoubleComplexUpperTriMatrix(A.dataVector_ + s, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Addition(DoubleUpperTriMatrix,double_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator + (DoubleComplex s, DoubleComplexUpperTriMatrix A)
    {
    return A + s;
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Subtraction(DoubleUpperTriMatrix,DoubleUpperTriMatrix)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator - (DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    if (A.order_ != B.order_)
      throw new MismatchedSizeException("Subtracting upper triangular matrices", A.order_ , B.order_);

    return new DoubleComplexUpperTriMatrix(A.dataVector_ - B.dataVector_, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Subtraction(DoubleUpperTriMatrix,double)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator - (DoubleComplexUpperTriMatrix A, DoubleComplex s)
    {
    return new DoubleComplexUpperTriMatrix(A.dataVector_ - s, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Subtraction(DoubleUpperTriMatrix,double_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator - (DoubleComplex s, DoubleComplexUpperTriMatrix A)
    {
    // Each stored entry becomes s minus that entry; positions below the diagonal are unaffected
    // and still read as zero.
    return new DoubleComplexUpperTriMatrix(s - A.dataVector_, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Multiply(DoubleUpperTriMatrix_0,DoubleUpperTriMatrix_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator * (DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    if (A.order_ != B.order_)
      throw new MismatchedSizeException("Multiplying upper triangular matrices", A.order_ , B.order_);

    // This multiplies the packed vectors element by element, not as a matrix product. For order 2,
    // stored (1, 2, 3) times (4, 5, 6) gives (4, 10, 18).
    return new DoubleComplexUpperTriMatrix(A.dataVector_ * B.dataVector_, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Multiply(DoubleUpperTriMatrix_0,double)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator * (DoubleComplexUpperTriMatrix A, DoubleComplex s)
    {
    return new DoubleComplexUpperTriMatrix(A.dataVector_ * s, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Multiply(DoubleUpperTriMatrix_0,double_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator * (DoubleComplex s, DoubleComplexUpperTriMatrix A)
    {
    return A * s;
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Division(DoubleUpperTriMatrix_0,DoubleUpperTriMatrix_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator / (DoubleComplexUpperTriMatrix A, DoubleComplexUpperTriMatrix B)
    {
    if (A.order_ != B.order_)
      throw new MismatchedSizeException("Dividing upper triangular matrices", A.order_ , B.order_);
 
    // Division is element by element on the stored entries, in the same way as multiplication.
    return new DoubleComplexUpperTriMatrix(A.dataVector_ / B.dataVector_, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Division(DoubleUpperTriMatrix_0,double)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator / (DoubleComplexUpperTriMatrix A, DoubleComplex s)
    {
    // Every stored entry is divided by s; the implied zeros below the diagonal are not touched.
    return new DoubleComplexUpperTriMatrix(A.dataVector_ / s, A.order_,  false);
    }

  /// <include file='MatrixDoc.xml' path='doc/class[@name="DoubleComplexUpperTriMatrix"]/method[@name="op_Division(DoubleUpperTriMatrix_0,double_0)"]/*' />  
  public static DoubleComplexUpperTriMatrix operator / (DoubleComplex s, DoubleComplexUpperTriMatrix A)
    {
    // Divides s by each stored entry; unstored zeros below the diagonal are never divided.
    return new DoubleComplexUpperTriMatrix( s / A.dataVector_, A.order_,  false);
    }
 
  #endregion


  #region Private Fields
  /// <summary>
  /// Serialization keys shared by GetObjectData and the serialization constructor; changing either
  /// one breaks reading previously written streams.
  /// </summary>
  private const string DataVectorName = "DataVector";
  private const string OrderName = "Order";
  /// <summary>
  /// Side length n; it is both Rows and Cols, and DataIndex combined with it fixes the expected
  /// vector length n(n+1)/2.
  /// </summary>
  private int order_;
  /// <summary>
  /// Packed column-major upper triangle. Operators and conversions build new matrices around
  /// vectors they compute, and ShallowCopy and LeadingSubmatrix build them from this vector or a
  /// slice of it.
  /// </summary>
  private DoubleComplexVector dataVector_;
  #endregion

};
}
