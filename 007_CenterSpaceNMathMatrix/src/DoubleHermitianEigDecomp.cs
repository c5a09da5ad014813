using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.MatrixKernel;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// Eigenvalue and eigenvector computation for <see cref="NMath.Matrix.DoubleHermitianMatrix">DoubleHermitianMatrix</see>.
  /// </summary>
  /// <remarks>
  ///   <para>
  ///   A Hermitian matrix is one that satisfies <c>A = A<sup>H</sup></c>, that is 
  ///   <c>a<sub>i,j</sub> = conj(a<sub>j,i</sub>)</c> for each element of <c>A</c>.  An eigenvalue 
  ///   <c>eig<sub><i>k</i></sub></c> and its associated eigenvector <c><i>x<sub>k</sub></i></c> satisfy the
  ///   following expression:
  ///   </para>
  ///   <para align="center">
  ///   <c>Ax<sub><i>k</i></sub> = eig<sub><i>k</i></sub> x<sub><i>k</i></sub> </c>
  ///   </para>
  ///   <para>
  ///   The <c>DoubleHermitianEigDecomp</c> class contains members for computing a given contiguous range of eigenvalues
  ///   of a <c>DoubleHermitianMatrix</c>, as well as their compute the associated eigenvectors.  The range of
  ///   eigenvalues and number of eigenvectors to be computed are specified using the <c>DoubleHermitianEigDecomp.Jobz</c> property.  
  ///   The tolerance for computing evenvalues is specified with the <c>DoubleHermitianEigDecomp.AbsTolerance</c> property.
  ///   Several methods are available for computing a range of
  ///   eigensolutions, <c>SetValueRange(double vLower, double vUpper)</c> and 
  ///   <c>SetIndexRange(int iLower, int iUpper)</c>.  The <c>ComputeAllEigenValues()</c> method computes all possible eigenvalues and 
  ///   eigenvectors of the matrix.
  ///   </para>
  ///   <para>
  ///   For more information about the underlying algorithms, please see the
  ///   <a href="http://www.netlib.org/lapack/lug/node47.html">source documentation</a>.
  ///   </para>
  /// </remarks>
  /// <example>
  /// <para>
  /// The following example shows the eigenvalues and eigenvectors for a Hermitian
  /// matrix.
  /// </para>
  /// <code>
  /// using System;
  /// using CenterSpace.NMath.Core;
  /// using CenterSpace.NMath.Matrix;
  /// 
  /// class TestHermitianEigDecomp
  /// {
  ///
  ///   static void Main(string[] args)
  ///   {
  /// 
  ///     // Hermitian matrix.
  ///     DoubleComplex[,] dC = new DoubleComplex[,] {
  ///     { new DoubleComplex( 2, 0 ), new DoubleComplex(-1, 1), new DoubleComplex( 0, 0 ) },
  ///     { new DoubleComplex(-1,-1), new DoubleComplex( 2, 0 ), new DoubleComplex(-1, 1 ) },
  ///     { new DoubleComplex( 0, 0 ), new DoubleComplex(-1,-1), new DoubleComplex( 2, 0 ) } };
  ///   DoubleHermitianMatrix A = new DoubleHermitianMatrix( dC );
  /// 
  ///   // Solve eigenvalue problem
  ///   DoubleHermitianEigDecomp eig = new DoubleHermitianEigDecomp();
  ///   eig.Factor( A );
  /// 
  ///   Console.Write( "Real part of matrix eigenvalues: " );
  ///   for ( int i = 0; i  &lt; A.Rows; i++ ) 
  ///   {
  ///     Console.WriteLine( eig.EigenValues[i] );
  ///     Console.WriteLine( "Eigenvector number " + (i+1) );
  ///     Console.WriteLine( eig.EigenVectors.Col(i).ToString(VectorOrientation.Column) );
  ///   }
  ///   }
  /// 
  /// }
  /// </code>
  /// </example>  
  [Serializable]
  public class DoubleHermitianEigDecomp : ISerializable, ICloneable
  {
    // Serialization formatter names
    private const string colsName_          = "cols";
    private const string rowsName_          = "rows";
    private const string isGoodName_        = "isGood";
    private const string eigenValuesName_   = "eigenValues";
    private const string eigenVectorsName_  = "eigenVectors";
    private const string jobzName_          = "jobz";
    private const string rangeName_         = "range";
    private const string rangeUpperName_    = "rangeUpper";
    private const string rangeLowerName_    = "rangeLower";
    private const string indexUpperName_    = "indexUpper";
    private const string indexLowerName_    = "indexLower";
    private const string ifailName_         = "ifail";
    private const string absToleranceName_  = "absTolerance";

    // Instance fields
    private int        cols_;        // Number of columns in decomposed matrix.
    private int        rows_;        // Number of row in decomposed matrix.
    private bool       isGood_;      // Is the factorization good.
    
    private DoubleVector eigenValues_;
    private DoubleComplexMatrix eigenVectors_;
    private double absTolerance_;
    private int[] ifail_;
    private double rangeUpper_;
    private double rangeLower_;
    
    private int indexUpper_;
    private int indexLower_;
    
    private char   jobz_;        // Indicator for calculation of eigenvectors
    private char   range_;       // Range of eigenvalues to be calculated.

    private static readonly char DefaultJobz_ = 'V';
    private static readonly char DefaultRange_ = 'A';    
    
    /// <summary>
    /// Default constructor. 
    /// </summary>
    public DoubleHermitianEigDecomp() { Reset(); }

    /// <summary>
    /// Constructs a decomposition that computes the eigensolution of A.
    /// </summary>
    /// <param name="A">
    /// <see cref="DoubleHermitianMatrix"/> for eigensolution computation.
    /// </param>
    public DoubleHermitianEigDecomp( DoubleHermitianMatrix A )
    {
      // Reset runs before Factor, so jobz and range hold their defaults during the first
      // factorization.
      Reset();
      Factor( A );
    }
    /// <summary>
    /// Constructs a decomposition that computes the eigensolution of A.
    /// </summary>
    /// <param name="A">
    /// <see cref="DoubleComplexMatrix"/> for eigensolution computation.
    /// </param>
    public DoubleHermitianEigDecomp( DoubleComplexMatrix A )
    {
      Reset();
      Factor( A );
    }

    /// <summary>
    /// Constructor used during serialization.
    /// </summary>
    /// <param name="info">Serialized data.</param>
    /// <param name="context">Serialization context.</param>
    public DoubleHermitianEigDecomp( SerializationInfo info, StreamingContext context ) 
    {
      // This reads the same names that GetObjectData writes. Renaming a name constant breaks
      // previously serialized data.
      cols_        = info.GetInt32( colsName_ );
      rows_        = info.GetInt32( rowsName_ );
      isGood_      = info.GetBoolean( isGoodName_ );
      eigenValues_ = (DoubleVector)info.GetValue( eigenValuesName_, typeof( DoubleVector ) );
      eigenVectors_ = (DoubleComplexMatrix) info.GetValue( eigenVectorsName_, typeof( DoubleComplexMatrix ) );
      rangeUpper_  = info.GetDouble( rangeUpperName_ );
      rangeLower_  = info.GetDouble( rangeLowerName_ );
      indexUpper_ = info.GetInt32( indexUpperName_ );
      indexLower_ = info.GetInt32( indexLowerName_ );
      range_ = info.GetChar( rangeName_ );
      jobz_ = info.GetChar( jobzName_ );
      ifail_ = (int[]) info.GetValue( ifailName_, typeof( int[] ) );
      absTolerance_ = info.GetDouble( absToleranceName_ );
    }

    /// <summary>
    /// Number of rows of the decomposed matrix.
    /// </summary>
    public int Rows 
    { 
      get { return rows_; }
    }
    /// <summary>
    /// Number of columns of the decomposed matrix.
    /// </summary>
    public int Cols 
    { 
      get { return cols_; }
    }
    /// <summary>
    /// Is the factorization good. True if and only if factorization was successful.
    /// </summary>     
    public bool IsGood 
    {
      get { return isGood_; }
    }
    
    /// <summary>
    /// The number of eigenvalues computed.
    /// </summary>     
    public int NumberOfEigenValues
    {
      // After a failure this is the count of converged values. With no Factor call it is 0, since
      // Reset creates an empty vector.
      get { return eigenValues_.Length; }
    }    
          
    /// <summary>
    /// Eigenvalues of the computed eigendecomposition.
    /// </summary>     
    public DoubleVector EigenValues
    {
      get { return eigenValues_; }
    }    
      
    /// <summary>
    /// The number of eigenvectors computed.
    /// </summary>     
    public int NumberOfEigenVectors
    {
      get 
      {
        // After a partial failure, ResizeEigenvalues has already removed failed columns, so the
        // column count holds either way.
        return eigenVectors_.Cols;
      }
    }
    
    /// <summary>
    /// Eigenvectors of matrix which satisfy 'Ax = lambda*x'
    /// </summary>     
    public DoubleComplexMatrix EigenVectors
    {
      get { return eigenVectors_; }
    }    
    
    internal char Jobz
    {
      get { return jobz_; }
      // Upper-cased so that the comparisons with 'V' and 'N' in Factor and TruncateEigenValues
      // match lower-case input.
      set { jobz_ = char.ToUpper( value ); }
    }

    internal double AbsTolerance
    {
      get { return absTolerance_; }
      set { absTolerance_ = value; }
    }
    
    /// <summary>
    /// Eigenvalue decomposition.
    /// </summary>
    /// <param name="A">The Hermitian matrix to be decomposed.</param>
    ///<remarks>
    /// <para>
    /// The decomposition makes a copy of the contents of the matrix
    /// <paramref name="A"/> before factoring it.
    /// </para>
    /// </remarks>
    public void Factor( DoubleHermitianMatrix A )
    {
      Factor( A, true );
    }

    /// <summary>
    /// Eigenvalue decomposition.
    /// </summary>
    /// <param name="A">The matrix to be decomposed.</param>
    /// <remarks>
    /// <para>
    /// The decomposition make a copy of the contents of the matrix
    /// <paramref name="A"/> before factoring it.
    /// </para>
    /// </remarks>
    public void Factor( DoubleComplexMatrix A )
    {
      // The conversion gives a fresh Hermitian matrix, so the caller's A is not overwritten by the
      // native call.
      Factor( new DoubleHermitianMatrix( A ), false );
    }
    
    /// <summary>
    /// Returns the eigenvalue i.
    /// </summary>
    /// <param name="i">The specified eigenvalue number.</param>
    public double EigenValue( int i )
    {
      return EigenValues[i];
    }
    
    /// <summary>
    /// Returns the eigenvector i.
    /// </summary>
    /// <param name="i">The specified eigenvector number.</param>
    public DoubleComplexVector EigenVector( int i )
    {
      return EigenVectors.Col(i);
    }
    
    /// <summary>
    /// Deep copy of the factorization.
    /// </summary>
    /// <returns>A deep copy of the eigenvalue decomposition.</returns>
    public object Clone()
    { 
      // The default constructor's Reset sets every field first, and all of them are then
      // overwritten. The arrays are cloned, so the copy shares no storage with this instance.
      DoubleHermitianEigDecomp clone = new DoubleHermitianEigDecomp();
      clone.cols_  = cols_;
      clone.rows_  = rows_;
      clone.isGood_  = isGood_;
      clone.eigenValues_ = (DoubleVector) eigenValues_.Clone();
      clone.eigenVectors_ = (DoubleComplexMatrix) eigenVectors_.Clone();
      clone.absTolerance_ = absTolerance_;
      clone.range_ = range_;
      clone.rangeLower_ = rangeLower_;
      clone.rangeUpper_ = rangeUpper_;
      clone.indexLower_ = indexLower_;
      clone.indexUpper_ = indexUpper_;
      clone.jobz_ = jobz_;
      // ifail_ is copied element by element, so changes to the clone never reach this instance.
      clone.ifail_ = new int[ ifail_.Length ];
      Array.Copy( ifail_, clone.ifail_, ifail_.Length );
      
      return clone;
    }
    /// <summary>
    /// Is used internally during serialization.
    /// </summary>
    /// <param name="info">Serialized data.</param>
    /// <param name="context">Serialization context.</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
     {
      info.AddValue( colsName_, cols_ );
      info.AddValue( rowsName_, rows_ );
      info.AddValue( isGoodName_, isGood_ );
      info.AddValue( eigenValuesName_, eigenValues_, typeof( DoubleVector ) );
      info.AddValue( eigenVectorsName_, eigenVectors_, typeof( DoubleComplexMatrix ) );
      info.AddValue( jobzName_, jobz_ );
      info.AddValue( rangeName_, range_ );
      info.AddValue( rangeUpperName_, rangeUpper_ );
      info.AddValue( rangeLowerName_, rangeLower_ );
      info.AddValue( indexUpperName_, indexUpper_ );
      info.AddValue( indexLowerName_, indexLower_ );
      info.AddValue( ifailName_, ifail_, typeof( int[] ) );
      info.AddValue( absToleranceName_, absTolerance_ );
     }
    
    /// <summary>
    /// Set the index range for eigensolution computation.
    /// </summary>
    /// <param name="iLower">Search eigenvalues starting with this index.</param>
    /// <param name="iUpper">Search eigenvalues ending with this index.</param>
    internal void SetIndexRange( int iLower, int iUpper ) 
    { 
      // Only negative bounds are rejected here. Bounds beyond the matrix order reach the native
      // call unchanged.
      if ( iLower < 0 || iUpper < 0 ) 
      {
        throw new InvalidArgumentException( "Negative index range values not allowed." );
      }
      // Mode 'I' selects eigenvalues by position. Reversed bounds are swapped so that indexLower_
      // is never greater than indexUpper_.
      range_ = 'I';
      
      if ( iLower < iUpper )
      {
        indexLower_ = iLower;
        indexUpper_ = iUpper;
      }
      else
      {
        indexLower_ = iUpper;
        indexUpper_ = iLower;
      }
    }

    /// <summary>
    /// Sets the job to find all eigenvalues and eigenvectors.
    /// </summary>
    internal void ComputeAllEigenValues() => range_ = 'A';

    /// <summary>
    ///Set the value range for eigensolution computation.
    /// </summary>
    /// <param name="vLower">Lower bound of eigensolution.</param>
    /// <param name="vUpper">Upper bound of eigensolution.</param>
    internal void SetValueRange( double vLower, double vUpper ) 
    { 
      // Mode 'V' selects eigenvalues by value. Reversed bounds are swapped, e.g. (5, 1) is stored
      // as lower 1 and upper 5.
      range_ = 'V';
      
      if ( vLower < vUpper )
      {
        rangeLower_ = vLower;
        rangeUpper_ = vUpper;
      }
      else
      {
        rangeLower_ = vUpper;
        rangeUpper_ = vLower;
      }
    }
    
    /// <summary>
    /// Workhorse routine that computes the eigensolution of a packed Hermitian matrix.
    /// </summary>
    /// <param name="A">The Hermitian matrix to factor.</param>
    /// <param name="copy">If set to true a copy of <paramref name="A"/> is factored.</param>
    private void Factor( DoubleHermitianMatrix A, bool copy )
    {
      int n = A.Order;
      rows_ = n;
      cols_ = n;

      DoubleHermitianMatrix LP;
      // The public overload copies the packed data with CopyWithNoNaN. The DoubleComplexMatrix
      // path already built a new Hermitian matrix, so it is factored in place without a second
      // copy.
      if (copy)
        LP = new DoubleHermitianMatrix(MatrixFunctions.CopyWithNoNaN(A.DataVector));
      else
        LP = A;

      // NaN marks the slots a value or index range search leaves unfilled.
      eigenValues_  = new DoubleVector( n, double.NaN );
      // Eigenvectors are only allocated at full n x n when jobz is 'V'. Otherwise a 1x1
      // placeholder gives the native call a non-null block and a leading dimension of 1.
      if ( jobz_ == 'V' )
      {
        eigenVectors_ = new DoubleComplexMatrix( n, n );
      }
      else {
        // In the event that eigenvectors are not calculated, we'll
        // have to deal with a NULL array.
        // To help things along, we'll create a dummy container
        // with bogus dimensions.
        eigenVectors_ = new DoubleComplexMatrix(1, 1);
      }
      // One slot per possible eigenvalue, so the native routine can record every failing index.
      ifail_        = new int[ n ];

      // Native packed Hermitian eigen solver. Returns 0 on success, a negative value -k when
      // argument k was illegal, and a positive count of eigenvalues that did not converge, whose
      // indices are written to ifail_.
      int info = MatrixDotNetBlas.SymmetricPackedEigDecomp( (sbyte) jobz_, (sbyte) range_, n, LP.DataVector.DataBlock,
        rangeLower_, rangeUpper_, indexLower_, indexUpper_, absTolerance_, eigenValues_.DataBlock, 
        eigenVectors_.DataBlock, eigenVectors_.Rows, ifail_ );

      if ( info == 0 )
      {
        isGood_ = true;

        // On success no failures exist, so ifail_ is emptied and Clone and serialization see a
        // zero-length array.
        ifail_ = new int[ 0 ];
        if ( jobz_ == 'N' )
          eigenVectors_.Resize( 0, 0 );

        // Range 'A' fills all n slots, so only the value and index modes need trimming.
        if ( range_ == 'V' || range_ == 'I' ) 
          TruncateEigenValues();
      }
      else if ( info < 0 )
      {
        // The negated info is the position of the offending argument, e.g. info = -3 names
        // argument 3.
        string msg = string.Format( "{0} argument had an illegal value in call to GeneralEigDecomp.", -info );
        throw new InvalidArgumentException( msg );
      }
      else
      {
        isGood_ = false;
        // Here info is the number of non-converged eigenvalues, so the results shrink by that many
        // and IsGood stays false.
        ResizeEigenvalues( info );
      }
    }

    /// <summary>
    /// Resizes the eigenvalue and eigenvectors given a value and index range.
    /// </summary>
    private void TruncateEigenValues()
    {
      // The buffer was sized for all n eigenvalues, and the trailing NaNs are the unfilled tail
      // after a value or index range search. A genuine eigenvalue of exactly 0.0 is kept.
      int num_values = eigenValues_.Length - 1;      
      for ( ; num_values >= 0; num_values-- ) 
      {
        if ( !double.IsNaN( eigenValues_[num_values] ) ) 
        {
          break;
        }
      }
      // If no eigenvalue was found, num_values ends at -1 and both results become empty.
      eigenValues_.Resize( num_values + 1 );
      // With jobz 'N' the eigenvector matrix was already resized to 0x0, so only the eigenvalues
      // are trimmed.
      if ( jobz_ == 'V' )
        eigenVectors_.Resize( eigenVectors_.Rows, num_values + 1 );
    }
    
    /// <summary>
    /// Removes the eigenvalues/eigenvectors which did not converge.
    /// It also resizes the dynamic arrays to the new value.
    /// </summary>
    /// <param name="numNonConverge">Number of eigenvalues that did not converge.</param>
    private void ResizeEigenvalues( int numNonConverge ) 
    {
      // Example: for a 5x5 matrix with 2 failures, 3 eigenvalues and 3 eigenvector columns are
      // kept.
      int new_num_eig_values = Cols - numNonConverge;

      DoubleVector new_eigenValues = new DoubleVector( new_num_eig_values );
      DoubleComplexMatrix new_eigenVectors = new DoubleComplexMatrix( Rows, new_num_eig_values );
      
      int jj = 0;
      // All source positions are scanned until the kept count is filled, so converged results
      // after a failed index are copied too.
      for ( int i = 0; i < eigenValues_.Length && jj < new_num_eig_values; i++ ) 
      {
        bool converge = true;
        for ( int j = 0; j < numNonConverge; j++ ) 
        {
          // Each candidate index is compared against every recorded failure, so the cost is the
          // kept count times numNonConverge.
          if ( i == ifail_[j] ) 
          {
            converge = false;
            break;
          }
        }
        if ( converge ) 
        {
          new_eigenValues[jj] = eigenValues_[i];          
          if ( jobz_ == 'V' )
            new_eigenVectors.Col( jj )[ Slice.All ] = eigenVectors_.Col( i );
          jj++;
        }
      }
      eigenValues_ = new_eigenValues;
      eigenVectors_ = new_eigenVectors;
    }

    /// <summary>
    /// Non-public method to reset fields to default values.
    /// </summary>
    private void Reset() 
    {
      isGood_    = false;
      rows_      = 0;
      cols_      = 0;
      
      eigenValues_ = new DoubleVector( 0 );
      eigenVectors_ = new DoubleComplexMatrix( 0, 0 );
      ifail_ = new int[ 0 ];
      indexUpper_ = 0;
      indexLower_ = 0;
      rangeUpper_ = 0.0;
      rangeLower_ = 0.0;
      
      // Defaults: compute eigenvectors ('V') and all eigenvalues ('A'). absTolerance_ is not reset
      // and keeps its prior value, which is 0.0 in a new instance.
      jobz_ = char.ToUpper( DefaultJobz_ );
      range_ = char.ToUpper( DefaultRange_ );
    }
  }
}
