using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Computes the eigenvalue decomposition of a complex matrix.
  /// </summary>
  /// <remarks>
  /// Given a square complex matrix, <formula inline="true">A</formula>, compute its eigenvalues and, optionally,
  /// the right and/or left eigenvectors of <formula inline="true">A</formula>.  If
  /// <formula inline="true">\mathbf{x}</formula> is an eigenvector corresponding
  /// to the eigenvalue <formula inline="true">\lambda</formula> then
  /// <formula inline="true">A\mathbf{x}=\lambda\mathbf{x}</formula>.
  /// The vector <formula inline="true">\mathbf{x}</formula> is a right eigenvector
  /// of <formula inline="true">A</formula> and the vector
  /// <formula inline="true">\mathbf{y}</formula> is a left eigenvector of
  /// <formula inline="true">A</formula> if
  /// <formula inline="true">A^{H}\mathbf{y}=\overline{\lambda}\mathbf{y}</formula>, where
  /// <formula inline="true">\lambda</formula> is the corresponding eigenvalue.
  /// The Hermitian Transpose of <formula inline="true">A</formula> is
  /// <formula inline="true">A^{H}=\overline{A}^{T}=A^{*}</formula>.
  /// 
  /// The eigenvalues and eigenvectors of the Hermitian transpose of
  /// <formula inline="true">A</formula> are the complex conjugates of the
  /// eigenvalues and eigenvectors of <formula inline="true">A</formula>.
  /// </remarks>
  /// <example>
  /// <code>
  ///
  /// DoubleComplexMatrix m = new DoubleComplexMatrix(3,3);
  /// m[0,0] = new DoubleComplex( 0.86147, 2.09951 );
  /// m[0,1] = new DoubleComplex( -0.43153, -0.19040 );
  /// m[0,2] = new DoubleComplex( -0.05298, -0.79935 );
  /// m[1,0] = new DoubleComplex( 0.03325, -0.15216 );
  /// m[1,1] = new DoubleComplex( 1.23237, 0.16197 );
  /// m[1,2] = new DoubleComplex( -0.04348, 0.23095 );
  /// m[2,0] = new DoubleComplex( 0.69331, -2.00749 );
  /// m[2,1] = new DoubleComplex( -1.40361, 1.07585 );
  /// m[2,2] = new DoubleComplex( -0.14992, -0.58929 );
  /// DoubleComplexEigDecomp eig = new DoubleComplexEigDecomp( m );
  /// TestUtils.AssertIsTrue( eig.IsGood );
  /// // test eigenvalues
  /// CenterSpace.NMath.Core.DoubleComplexVector eigenValues = eig.EigenValues;
  /// DoubleComplex expected1 = new DoubleComplex(0.96705, 2.62151);
  /// DoubleComplex expected2 = new DoubleComplex( 1.00794, 0.15627 );
  /// DoubleComplex expected3 = new DoubleComplex( 0.18245, -0.77851 );
  /// TestUtils.AssertEqualTol( expected1, eigenValues[0],1e-4);
  /// TestUtils.AssertEqualTol( expected2, eigenValues[1],1e-4);
  /// TestUtils.AssertEqualTol( expected3, eigenValues[2],1e-4);
  /// // test left eigenvectors
  /// CenterSpace.NMath.Core.DoubleComplexMatrix leftEigenVectors = 
  /// eig.LeftEigenVectors;
  /// DoubleComplex leftExpected11 = new DoubleComplex(-0.347, 0.762);
  /// DoubleComplex leftExpected21 = new DoubleComplex(0.497, -0.697);
  /// DoubleComplex leftExpected31 = new DoubleComplex(-0.139, -0.238);
  /// DoubleComplex leftExpected12 = new DoubleComplex(0.034, 0.025);
  /// DoubleComplex leftExpected22 = new DoubleComplex(-0.040, -0.036);
  /// DoubleComplex leftExpected32 = new DoubleComplex(0.958, 0.283);
  /// DoubleComplex leftExpected13 = new DoubleComplex(0.244, 0.361);
  /// DoubleComplex leftExpected23 = new DoubleComplex(0.298, 0.291);
  /// DoubleComplex leftExpected33 = new DoubleComplex(-0.780, -0.953);
  /// TestUtils.AssertEqualTol( leftExpected11, leftEigenVectors[0,0],1e-3);
  /// TestUtils.AssertEqualTol( leftExpected21, leftEigenVectors[1,0],1e-3);
  /// TestUtils.AssertEqualTol( leftExpected31, leftEigenVectors[2,0],1e-3);
  /// TestUtils.AssertEqualTol( leftExpected12, leftEigenVectors[0,1],1e-3);
  /// TestUtils.AssertEqualTol( leftExpected22, leftEigenVectors[1,1],1e-3);
  /// TestUtils.AssertEqualTol( leftExpected32, leftEigenVectors[2,1],1e-3);
  /// TestUtils.AssertEqualTol( leftExpected13, leftEigenVectors[0,2],1e-3);
  /// TestUtils.AssertEqualTol( leftExpected23, leftEigenVectors[1,2],1e-3);
  /// TestUtils.AssertEqualTol( leftExpected33, leftEigenVectors[2,2],1e-3);
  /// // test right eigenvectors
  /// CenterSpace.NMath.Core.DoubleComplexMatrix rightEigenVectors = 
  /// eig.RightEigenVectors;
  /// DoubleComplex rightExpected11 = new DoubleComplex(0.7151, 0.000);
  /// DoubleComplex rightExpected21 = new DoubleComplex(0.5180, 0.324);
  /// DoubleComplex rightExpected31 = new DoubleComplex(0.5548, -0.071);
  /// DoubleComplex rightExpected12 = new DoubleComplex(-0.0162, -0.447);
  /// DoubleComplex rightExpected22 = new DoubleComplex(-0.0367, 0.606);
  /// DoubleComplex rightExpected32 = new DoubleComplex(-0.1527, -0.609);
  /// DoubleComplex rightExpected13 = new DoubleComplex(-0.5059, 0.269);
  /// DoubleComplex rightExpected23 = new DoubleComplex(0.5540, -0.307);
  /// DoubleComplex rightExpected33 = new DoubleComplex(0.5331, -0.137);
  /// TestUtils.AssertEqualTol( rightExpected11, rightEigenVectors[0,0],1e-3);
  /// TestUtils.AssertEqualTol( rightExpected21, rightEigenVectors[1,0],1e-3);
  /// TestUtils.AssertEqualTol( rightExpected31, rightEigenVectors[2,0],1e-3);
  /// TestUtils.AssertEqualTol( rightExpected12, rightEigenVectors[0,1],1e-3);
  /// TestUtils.AssertEqualTol( rightExpected22, rightEigenVectors[1,1],1e-3);
  /// TestUtils.AssertEqualTol( rightExpected32, rightEigenVectors[2,1],1e-3);
  /// TestUtils.AssertEqualTol( rightExpected13, rightEigenVectors[0,2],1e-3);
  /// TestUtils.AssertEqualTol( rightExpected23, rightEigenVectors[1,2],1e-3);
  /// TestUtils.AssertEqualTol( rightExpected33, rightEigenVectors[2,2],1e-3);
  ///
  /// </code>
  /// </example>
  [Serializable]
  public class DoubleComplexEigDecomp : ICloneable, ISerializable
  {
    /// <summary>
    /// These are single-letter job codes passed to the native eigen routine. B means permute and
    /// scale, V means compute vectors, and N means no condition numbers.
    /// </summary>
    private static readonly char DefaultBalance_ = 'B';
    private static readonly char DefaultJobvl_ = 'V';
    private static readonly char DefaultJobvr_ = 'V';
    private static readonly char DefaultSense_ = 'N';

    /// <summary>
    /// These key names form the serialized format and must stay the same between writing and
    /// reading.
    /// </summary>
    private const string colsName_ = "cols";
    private const string rowsName_ = "rows";
    private const string isGoodName_ = "isGood";
    private const string eigenValuesName_ = "eigenValues";
    private const string leftEigenVectorsName_ = "leftEigenVectors";
    private const string rightEigenVectorsName_ = "rightEigenVectors";
    private const string eigenvalueRCondName_ = "eigenvalueRCond";
    private const string eigenvalueLCondName_ = "eigenvalueLCond";
    private const string balanceName_ = "balance";
    private const string jobvlName_ = "jobvl";
    private const string jobvrName_ = "jobvr";

    private int cols_;
    private int rows_;
    private bool isGood_;
    private DoubleComplexVector eigenValues_;
    private DoubleComplexMatrix leftEigenVectors_;
    private DoubleComplexMatrix rightEigenVectors_;
    /// <summary>
    /// The condition estimates are filled by Factor but are not serialized. A deserialized object
    /// leaves them null, which Clone allows for.
    /// </summary>
    private DoubleVector eigenvalueRCond_;
    private DoubleVector eigenvalueLCond_;
    private char balance_;
    private char jobvl_;
    private char jobvr_;

    #region Constructors

    /// <summary>
    /// Constructs an undetermined <see cref="DoubleComplexEigDecomp"/> object.
    /// </summary>
    public DoubleComplexEigDecomp()
    {
      Reset();
    }

    /// <summary>
    /// Constructs a <see cref="DoubleComplexEigDecomp"/> object given a <see cref="DoubleComplexMatrix"/>.
    /// </summary>
    /// <param name="A">The <see cref="DoubleComplexMatrix"/>.</param>
    public DoubleComplexEigDecomp( DoubleComplexMatrix A )
    {
      Reset();
      Factor( A );
    }
    /// <summary>
    /// Constructs a <see cref="DoubleComplexEigDecomp"/> object from a <see cref="SerializationInfo"/> object.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/> object.</param>
    /// <param name="context">The <see cref="StreamingContext"/>.</param>
    public DoubleComplexEigDecomp( SerializationInfo info, StreamingContext context )
    {
      // The condition vectors are not read back here, so they stay null after deserialization.
      cols_ = info.GetInt32( colsName_ );
      rows_ = info.GetInt32( rowsName_ );
      isGood_ = info.GetBoolean( isGoodName_ );
      eigenValues_ = (DoubleComplexVector)info.GetValue( eigenValuesName_, typeof( DoubleComplexVector ) );
      leftEigenVectors_ = (DoubleComplexMatrix)info.GetValue( leftEigenVectorsName_, typeof( DoubleComplexMatrix ) );
      rightEigenVectors_ = (DoubleComplexMatrix)info.GetValue( rightEigenVectorsName_, typeof( DoubleComplexMatrix ) );
      balance_ = info.GetChar( balanceName_ );
      jobvl_ = info.GetChar( jobvlName_ );
      jobvr_ = info.GetChar( jobvrName_ );
    }
    #endregion

    #region Methods

    /// <summary>
    /// Gets the number of rows in the original matrix <formula inline="true">A</formula>.
    /// </summary>
    public int Rows
    {
      get { return rows_; }
    }
    /// <summary>
    /// Gets the number of columns in the original matrix <formula inline="true">A</formula>.
    /// </summary>
    public int Cols
    {
      get { return cols_; }
    }
    /// <summary>
    /// Returns <c>true</c> if factorization was good, otherwise <c>false</c>.
    /// </summary>
    public bool IsGood
    {
      get { return isGood_; }
    }
    /// <summary>
    /// Gets the number of eigenvalues.
    /// </summary>
    public int NumberOfEigenValues
    {
      // After a partial failure this is smaller than Rows, because Factor shrinks the eigenvalue
      // vector.
      get { return eigenValues_.Length; }
    }
    /// <summary>
    /// Gets the vector of eigenvalues.
    /// </summary>
    public DoubleComplexVector EigenValues
    {
      get { return eigenValues_; }
    }
    /// <summary>
    /// Gets the number of left eigenvectors.
    /// </summary>
    public int NumberOfLeftEigenVectors
    {
      // This is zero when left vectors were not requested, because Factor resizes the matrix to 0
      // by 0.
      get { return leftEigenVectors_.Cols; }
    }
    /// <summary>
    /// Gets the matrix of left eigenvectors.
    /// </summary>
    public DoubleComplexMatrix LeftEigenVectors
    {
      get { return leftEigenVectors_; }
    }
    /// <summary>
    /// Gets the number of right eigenvectors.
    /// </summary>
    public int NumberOfRightEigenVectors
    {
      get { return rightEigenVectors_.Cols; }
    }
    /// <summary>
    /// Gets the matrix of right eigenvectors.
    /// </summary>
    public DoubleComplexMatrix RightEigenVectors
    {
      get { return rightEigenVectors_; }
    }
    /// <summary>
    /// The value is stored in upper case because the native routine and the 'N' checks in Factor
    /// compare upper-case codes. For example, 'n' becomes 'N'.
    /// </summary>
    internal char Balance
    {
      get { return balance_; }
      set { balance_ = char.ToUpper( value ); }
    }
    internal char Jobvl
    {
      get { return jobvl_; }
      set { jobvl_ = char.ToUpper( value ); }
    }
    internal char Jobvr
    {
      get { return jobvr_; }
      set { jobvr_ = char.ToUpper( value ); }
    }
    /// <summary>
    /// Calculate the eigenvaule decomposition of <formula inline="true">A</formula>.
    /// </summary>
    ///<param name="A">The <see cref="DoubleComplexMatrix"/> to factor.</param>
    ///<exception cref="MatrixNotSquareException">
    ///Thrown if <formula inline="true">A</formula> is not square.
    ///</exception>
    ///<exception cref="InvalidArgumentException">
    ///Thrown if an argument is bad in calling the Lapack library.  Should not occur.
    ///</exception>
    public void Factor( DoubleComplexMatrix A )
    {
      // Only square matrices have an eigen-decomposition. Failing here leaves the previous state
      // intact.
      if( A.Rows != A.Cols )
        throw new MatrixNotSquareException( 
          "Non-square matrix in Eigenvalue Decomposition." );

      // The dimensions are recorded before the native call, so Rows and Cols stay set even if the
      // call throws.
      int n = A.Rows;
      rows_ = n;
      cols_ = n;

      eigenvalueRCond_ = new DoubleVector( n );
      eigenvalueLCond_ = new DoubleVector( n );

      // The call works on a copy because the native routine overwrites its input matrix. This
      // leaves the caller's A unchanged.
      DoubleComplexMatrix A2 = MatrixFunctions.CopyWithNoNaN( A );

      // Both vector matrices are allocated full size even when not requested, so the native call
      // always gets valid buffers. The unused ones are emptied afterward.
      leftEigenVectors_ = new DoubleComplexMatrix( n, n );
      rightEigenVectors_ = new DoubleComplexMatrix( n, n );

      eigenValues_ = new DoubleComplexVector( n );

      // Call Lapack routine to find the eigenvalue decomposition here
      int ret =
        MatrixKernel.MatrixDotNetBlas.GeneralEigDecomp(
          (sbyte)balance_,
          (sbyte)jobvl_,
          (sbyte)jobvr_,
          (sbyte)DefaultSense_,
          n,
          A2.DataBlock, A2.Rows,
          eigenValues_.DataBlock,
          leftEigenVectors_.DataBlock, leftEigenVectors_.Rows,
          rightEigenVectors_.DataBlock, rightEigenVectors_.Rows,
          eigenvalueRCond_.DataBlock,
          eigenvalueLCond_.DataBlock );
      // A zero return means all n eigenvalues and the requested vectors were computed.
      if( ret == 0 )
      {
        isGood_ = true;
      }
      else
      {
        // A negative code -k means argument k was invalid. For example, -3 refers to the third
        // argument.
        if( ret < 0 )
        {
          string msg = String.Format(
            "{0} argument had an illegal value in call" +
            " to GeneralEigDecomp.",
            -ret );
          // The exception is thrown after the buffers have been replaced, so the object is left
          // partly updated.
          throw new InvalidArgumentException( msg );
        }
        else
        {
          // ret > 0
          isGood_ = false;
          // eigenvalues from ret+1 to n are suspect
          eigenValues_.Resize( ret );
        }
      }
      // Vectors that were not requested are cleared to 0 by 0. Callers can then test their count
      // instead of reading meaningless zeros.
      if( jobvr_ == 'N' )
        rightEigenVectors_.ResizeAndClear( 0, 0 );
      if( jobvl_ == 'N' )
        leftEigenVectors_.ResizeAndClear( 0, 0 );
    }
    /// <summary>
    /// Gets the i
    /// <superscript>th</superscript>
    /// eigenvalue.
    /// </summary>
    /// <param name="i">The zero-based index.</param>
    /// <returns>The i
    /// <superscript>th</superscript>
    /// eigenvalue.
    /// </returns>
    public DoubleComplex EigenValue( int i )
    {
      // The index must be below NumberOfEigenValues, which can be less than n after a partial
      // failure.
      return EigenValues[i];
    }
    /// <summary>
    /// Gets the i <superscript>th</superscript> right eigenvector.
    /// </summary>
    /// <param name="i">The zero-based index.</param>
    /// <returns>The i <superscript>th</superscript> right eigenvector.</returns>
    public DoubleComplexVector RightEigenVector( int i )
    {
      // This is valid only if right vectors were computed. Otherwise the matrix is 0 by 0 and has
      // no columns.
      return RightEigenVectors.Col( i );
    }
    /// <summary>
    /// Gets the i <superscript>th</superscript> left eigenvector.
    /// </summary>
    /// <param name="i">The zero-based index.</param>
    /// <returns>The i <superscript>th</superscript> left eigenvector.</returns>
    public DoubleComplexVector LeftEigenVector( int i )
    {
      return LeftEigenVectors.Col( i );
    }
    #endregion

    #region ISerializable Members
    /// <summary>
    /// Populate the <see cref="SerializationInfo"/> with the data needed to serialize
    /// the <see cref="DoubleComplexEigDecomp"/>.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/>.</param>
    /// <param name="context">The <see cref="StreamingContext"/>.</param>
    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      info.AddValue( colsName_, cols_ );
      info.AddValue( rowsName_, rows_ );
      info.AddValue( isGoodName_, isGood_ );
      // The condition vectors are not written, so they do not survive a round trip.
      info.AddValue( eigenValuesName_, eigenValues_, eigenValues_.GetType() );
      info.AddValue( leftEigenVectorsName_, leftEigenVectors_, leftEigenVectors_.GetType() );
      info.AddValue( rightEigenVectorsName_, rightEigenVectors_, rightEigenVectors_.GetType() );
      info.AddValue( balanceName_, balance_ );
      info.AddValue( jobvlName_, jobvl_ );
      info.AddValue( jobvrName_, jobvr_ );
    }
    #endregion

    #region ICloneable Members
    /// <summary>
    /// Makes a deep copy of this object.
    /// </summary>
    public object Clone()
    {
      DoubleComplexEigDecomp cp = new DoubleComplexEigDecomp();
      cp.cols_ = this.cols_;
      cp.rows_ = this.rows_;
      cp.isGood_ = this.isGood_;
      cp.eigenValues_ = (DoubleComplexVector)this.eigenValues_.Clone();
      cp.leftEigenVectors_ = (DoubleComplexMatrix)this.leftEigenVectors_.Clone();
      cp.rightEigenVectors_ = (DoubleComplexMatrix)this.rightEigenVectors_.Clone();
      // The condition vectors can be null after deserialization, so null is carried over rather
      // than cloned.
      cp.eigenvalueRCond_ = this.eigenvalueRCond_ == null ? null : (DoubleVector)this.eigenvalueRCond_.Clone();
      cp.eigenvalueLCond_ = this.eigenvalueLCond_ == null ? null : (DoubleVector)this.eigenvalueLCond_.Clone();
      cp.balance_ = this.balance_;
      cp.jobvl_ = this.jobvl_;
      cp.jobvr_ = this.jobvr_;

      return cp;
    }
    #endregion

    #region Implementation

    /// <summary>
    /// Reset sets the default job codes, in upper case, so a decomposition built directly computes
    /// both vector sets with full balancing.
    /// </summary>
    private void Reset()
    {
      isGood_ = false;
      rows_ = 0;
      cols_ = 0;
      isGood_ = false;
      eigenValues_ = new DoubleComplexVector( 0 );
      leftEigenVectors_ = new DoubleComplexMatrix( 0, 0 );
      rightEigenVectors_ = new DoubleComplexMatrix( 0, 0 );
      balance_ = char.ToUpper( DefaultBalance_ );
      jobvl_ = char.ToUpper( DefaultJobvl_ );
      jobvr_ = char.ToUpper( DefaultJobvr_ );
    }

    #endregion

  }
}
