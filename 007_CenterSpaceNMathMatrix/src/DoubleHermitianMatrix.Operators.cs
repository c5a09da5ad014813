using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
#region Class DoubleHermitianMatrix
public partial class DoubleHermitianMatrix
{
  #region Arithmetic

  /// <summary>Negate all the elements of the given matrix.</summary>
  public static DoubleHermitianMatrix Negate( DoubleHermitianMatrix A ) { return -A; }

  /// <summary>Add corresponding elements of the given matrices.</summary>
  /// <exception cref="MismatchedSizeException">If matrices have different order.</exception>
  public static DoubleHermitianMatrix Add( DoubleHermitianMatrix A, DoubleHermitianMatrix B ) { return A + B; }

  /// <summary>Subtract corresponding elements of the given matrices.</summary>
  /// <exception cref="MismatchedSizeException">If matrices have different order.</exception>
  public static DoubleHermitianMatrix Subtract( DoubleHermitianMatrix A, DoubleHermitianMatrix B ) { return A - B; }

  /// <summary>Multiply corresponding elements of the given matrices.</summary>
  /// <exception cref="MismatchedSizeException">If matrices have different order.</exception>
  public static DoubleHermitianMatrix Multiply( DoubleHermitianMatrix A, DoubleHermitianMatrix B ) { return A * B; }

  /// <summary>Multiply each element of the given matrix by the given scalar.</summary>
  public static DoubleHermitianMatrix Multiply( DoubleHermitianMatrix A, DoubleComplex s ) { return s * A; }

  /// <summary>Multiply each element of the given matrix by the given scalar.</summary>
  public static DoubleHermitianMatrix Multiply( DoubleComplex s, DoubleHermitianMatrix A ) { return s * A; }

  /// <summary>Divide corresponding elements of the given matrices.</summary>
  /// <exception cref="MismatchedSizeException">If matrices have different order.</exception>
  public static DoubleHermitianMatrix Divide( DoubleHermitianMatrix A, DoubleHermitianMatrix B ) { return A / B; }

  /// <summary>Divide each element of the given matrix by the given scalar.</summary>
  public static DoubleHermitianMatrix Divide( DoubleHermitianMatrix A, DoubleComplex s ) { return A / s; }

  /// <summary>Divide the given scalar by each element of the matrix.</summary>
  public static DoubleHermitianMatrix Divide( DoubleComplex s, DoubleHermitianMatrix A ) { return s / A; }
 
  #endregion Arithmetic

#region Operators
  
  /// <summary>
  /// Makes a deep copy of a <see cref="DoubleSymmetricMatrix" />.
  /// </summary>
  /// <param name="A">Symmetric matrix argument.</param>
  /// <returns>A new DoubleHermitianMatrix with the same <see cref="DoubleComplex" />s as A.</returns>
  public static implicit operator DoubleHermitianMatrix( DoubleSymmetricMatrix A )
  {
    // The cast vector is passed without a fresh copy, and the order is inferred from its length,
    // so a non-triangular length throws MatrixNotSquareException.
    return new DoubleHermitianMatrix( (DoubleComplexVector)A.DataVector );
  }


  /// <summary>
  /// Makes a deep copy of a <see cref="FloatHermitianMatrix" />.
  /// </summary>
  /// <param name="A">Hermitian matrix argument.</param>
  /// <returns>A new DoubleHermitianMatrix with the same <see cref="DoubleComplex" />s as A.</returns>
  public static implicit operator DoubleHermitianMatrix( FloatHermitianMatrix A )
  {
    // Same order inference as above: the order comes from the converted vector's length, not from
    // A.Order.
    return new DoubleHermitianMatrix( (DoubleComplexVector)A.DataVector );
  }
  
  /// <summary>  
  /// Unary plus operator.
  /// </summary>
  public static DoubleHermitianMatrix operator +( DoubleHermitianMatrix A )
  {
    // Unary plus returns the same instance, not a copy.
    return A;
  }

  /// <summary>
  /// Unary minus operator.
  /// </summary>
  public static DoubleHermitianMatrix operator -( DoubleHermitianMatrix A )
  {
    // The result is a new vector and the order is checked by the validating constructor.
    return new DoubleHermitianMatrix(-A.dataVector_, A.order_);
  }


  /// <summary>
  /// Matrix equality operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="B">Packed Hermitian argument.</param>
  /// <returns>True if <c>A.Equals(B)</c>.</returns>
  public static bool operator ==( DoubleHermitianMatrix A, DoubleHermitianMatrix B )
  {
    // The cast to object calls reference equality, so this operator does not recurse into itself.
    if( (object) A == null )
      return (object) B == null;
    return A.Equals( B );
  }

  /// <summary>
  /// Matrix inequality operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="B">Packed Hermitian argument.</param>
  /// <returns>True if <c>!A.Equals(B)</c>.</returns>
  public static bool operator !=( DoubleHermitianMatrix A, DoubleHermitianMatrix B )
  {
    return !( A == B );
  }
  
  /// <summary>
  /// Matrix addition operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="B">Packed Hermitian argument.</param>
  /// <returns>New matrix of the sum of the arguments.</returns>
  /// <see cref="DoubleComplex" />
  public static DoubleHermitianMatrix operator +( DoubleHermitianMatrix A, 
    DoubleHermitianMatrix B )
  {
    // Only the orders are compared; the element-wise vector sum then runs over the packed upper
    // triangles.
    if( A.order_ != B.order_ )
      throw new MismatchedSizeException("Adding lower Hermitian matrices",A.order_,B.order_);
    return new DoubleHermitianMatrix( A.dataVector_ + B.dataVector_, A.order_ );
  }
  
  /// <summary>
  /// Matrix subtraction operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="B">Packed Hermitian argument.</param>
  /// <returns>New matrix of the difference of the arguments.</returns>
  /// <see cref="DoubleComplex" />
  public static DoubleHermitianMatrix operator -( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    if( A.order_ != B.order_ )
      throw new MismatchedSizeException("Subtracting lower Hermitian matrices",A.order_,B.order_);
    return new DoubleHermitianMatrix( A.dataVector_ - B.dataVector_, A.order_ );
  }

  /// <summary>
  /// Element-by-element multiplication operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="B">Packed Hermitian argument.</param>
  /// <returns>New matrix of element-by-element multiplication of the arguments.</returns>
  /// <see cref="DoubleComplex" />
  public static DoubleHermitianMatrix operator *( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    if( A.order_ != B.order_ )
      throw new MismatchedSizeException("Multiplying lower Hermitian matrices",A.order_,B.order_);
    // Multiplying packed elements gives the element-wise (Hadamard) product, not the matrix
    // product.
    return new DoubleHermitianMatrix( A.dataVector_ * B.dataVector_, A.order_ );
  }

  /// <summary>
  /// Matrix/scalar product operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="s">Scalar argument.</param>
  /// <returns>New matrix of product of <c>A</c> and <c>s</c>.</returns>
  /// <see cref="DoubleComplex" />
  public static DoubleHermitianMatrix operator *( DoubleHermitianMatrix A, DoubleComplex s )
  {
    // Only a real s keeps the diagonal real and the mirrored half the conjugate of the stored one.
    if( s.Imag != 0 )
      throw new InvalidArgumentException( "A Hermitian matrix times or divided by a non-real scalar is not Hermitian." );
    return new DoubleHermitianMatrix( A.dataVector_ * s, A.order_ );
  }

  /// <summary>
  /// Scalar/matrix product operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="s">Scalar argument.</param>
  /// <returns>New matrix of product of <c>A</c> and <c>s</c>.</returns>
  /// <see cref="DoubleComplex" />
  public static DoubleHermitianMatrix operator *( DoubleComplex s, DoubleHermitianMatrix A )
  {
    // Delegates to A * s, so both operand orders give the same result.
    return A * s;
  }

  /// <summary>
  /// Element-by-element division operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="B">Packed Hermitian argument.</param>
  /// <returns>New matrix of element-by-element division of the arguments.</returns>
  /// <exception cref="MismatchedSizeException">If matrices have different orders.</exception>
  /// <see cref="DoubleComplex" />
  public static DoubleHermitianMatrix operator /( DoubleHermitianMatrix A,
    DoubleHermitianMatrix B )
  {
    if( A.order_ != B.order_ )
      throw new MismatchedSizeException("Dividing lower Hermitian matrices",A.order_,B.order_);
    // Each stored element is divided by its counterpart; zero entries in B, including unused
    // diagonal imaginary parts, are passed straight into the vector division.
    return new DoubleHermitianMatrix( A.dataVector_ / B.dataVector_, A.order_ );
  }

  /// <summary>
  /// Matrix/scalar division operator.
  /// </summary>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <param name="s">Scalar argument.</param>
  /// <returns>The result of division by a scalar <c>A</c> / <c>s</c>.</returns>
  /// <see cref="DoubleComplex" />
  public static DoubleHermitianMatrix operator /( DoubleHermitianMatrix A, DoubleComplex s )
  {
    if( s.Imag != 0 )
      throw new InvalidArgumentException( "A Hermitian matrix times or divided by a non-real scalar is not Hermitian." );
    return new DoubleHermitianMatrix( A.dataVector_ / s, A.order_ );
  }

  /// <summary>
  /// Scalar/matrix division operator.
  /// </summary>
  /// <param name="s">Scalar argument.</param>
  /// <param name="A">Packed Hermitian argument.</param>
  /// <returns>The result of division of a scalar by a matrix <c>s</c> / <c>A</c>.</returns>
  public static DoubleHermitianMatrix operator /( DoubleComplex s, DoubleHermitianMatrix A )
  {
    // Element-wise reciprocal scaling of the packed vector; the lower triangle still reads as
    // conjugates of the stored quotients, which holds for a real s only.
    if( s.Imag != 0 )
      throw new InvalidArgumentException( "A Hermitian matrix times or divided by a non-real scalar is not Hermitian." );
    return new DoubleHermitianMatrix( s / A.dataVector_, A.order_ );
  }

#endregion

};
#endregion Class DoubleHermitianMatrix
}
