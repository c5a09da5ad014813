/*
 * Fits a single-precision complex least-squares solution of A·x ≈ y, optionally prepending a
 * column of ones so that the first coefficient acts as an intercept. The main constructor does all
 * the work. It builds the design matrix and passes it, with the right-hand side, to the pivoting
 * solver in the kernel BLAS wrapper. It then stores the fitted values, the residuals and their sum
 * of squares, and the properties only read these stored results. Clone and the serialization pair
 * each carry all eight fields, and GetObjectData and the SerializationInfo constructor must use
 * the same key constants.
 */
using System;
using Blas = CenterSpace.NMath.Kernel.DotNetBlas;
using System.Runtime.Serialization;
using System.Linq;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Class, representing Least Squares regression for complex matrices
  /// </summary>
  [Serializable]
  #region UML
  ///<UMLNamespaceReference>NMath/LinearAlgebra/FloatComplexLinearAlgebra</UMLNamespaceReference>
  ///<UMLModel>Class Model/Linear Algebra/FloatComplexLinearAlgebra/FloatComplexLeastSquares</UMLModel>
  #endregion
  public class FloatComplexLeastSquares : ICloneable, ISerializable
  {
    #region Private fields
    private int[] pivots_;
    /// <summary>
    /// Design matrix handed to the solver: a copy of A, with a leading column of ones when an
    /// intercept is requested.
    /// </summary>
    private FloatComplexMatrix decomp_;
    private FloatComplexVector yHat_;
    /// <summary>
    /// Holds y going into the solver and the solution coming out; only the first decomp_.Cols
    /// entries are exposed through X.
    /// </summary>
    private FloatComplexVector x_;
    private int rank_;
    private float tolerance_ = 0f;
    /// <summary>
    /// Starts at -1 and is overwritten by CalcResiduals, which the main constructor always runs; it
    /// is accumulated in double and narrowed only when read.
    /// </summary>
    private double rss_ = -1d;
    private FloatComplexVector residuals_ = null;
    #endregion

    #region Public constructors

    /// <include file='NMathComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Constructor[@name="FloatComplexLeastSquares(FloatComplexMatrix,FloatComplexVector)"]/*' />
    public FloatComplexLeastSquares( FloatComplexMatrix A, FloatComplexVector y )
      : this( A, y, false, 0 )
    {
    }

    /// <include file='NMathComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Constructor[@name="FloatComplexLeastSquares(FloatComplexMatrix,FloatComplexVector,Bool)"]/*' />
    public FloatComplexLeastSquares( FloatComplexMatrix A, FloatComplexVector y, bool addIntercept )
      : this( A, y, addIntercept, 0 )
    {
    }

    /// <include file='NMathComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Constructor[@name="FloatComplexLeastSquares(FloatComplexMatrix,FloatComplexVector,Float)"]/*' />
    public FloatComplexLeastSquares( FloatComplexMatrix A, FloatComplexVector y,
      float tolerance )
      : this( A, y, false, tolerance )
    {
    }

    /// <include file='NMathComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Constructor[@name="FloatComplexLeastSquares(FloatComplexMatrix,FloatComplexVector,Bool,Float)"]/*' />
    public FloatComplexLeastSquares( FloatComplexMatrix A, FloatComplexVector y,
      bool addIntercept, float tolerance )
    {
      #region Preconditions
      // Each observation row needs exactly one response value, so a length mismatch is rejected
      // before any allocation.
      if( A.Rows != y.Length )
        throw new MismatchedSizeException(
          "Least Squares. Number of matrix rows not equal y vector length." );
      #endregion

      // Negative tolerances are clamped, so -0.1 is stored and passed to the solver as 0.
      tolerance_ = ( tolerance >= 0 ? tolerance : 0 );

      // add x0 term to matrix for intercept
      if( addIntercept )
      {
        // add ones to first column of matrix
        decomp_ = new FloatComplexMatrix( A.Rows, A.Cols + 1 );
        // Column 0 becomes all 1+0i, so the first solved coefficient is the intercept term.
        decomp_.Col( 0 ).Set( new Range( 0, Position.End ), new CenterSpace.NMath.Core.FloatComplex( 1, 0 ) );
        decomp_[Slice.All, new Range( 1, Position.End )] = NMathFunctions.CopyWithNoNaN( A );
      }
      else
        decomp_ = NMathFunctions.CopyWithNoNaN( A );

      // The solver writes one pivot entry per column of the design matrix, including the intercept
      // column.
      pivots_ = new int[decomp_.Cols];

      // The right-hand-side buffer must be long enough for both the input y (Rows entries) and the
      // solution (Cols entries). For example, a 5x2 A with an intercept gives a 5x3 design and a
      // length-5 buffer, of which X later returns slots 0 to 2. A 2x4 A gives a length-4 buffer
      // with y in slots 0 and 1.
      x_ = new FloatComplexVector( decomp_.Rows > decomp_.Cols ? decomp_.Rows : decomp_.Cols );
      x_[new Slice( 0, y.Length )] = y;

      // The return value is the effective rank found under the tolerance. The solution is read
      // back from x_ afterwards, and ldb is passed as x_.Length to match the buffer size chosen
      // above.
      rank_ = Blas.LeastSquareCO(
        decomp_.Rows,               // rows in decomp
        decomp_.Cols,               // cols in decomp
        1,                          // cols in x
        decomp_.DataBlock,          // decomp data
        decomp_.Rows,               // lda
        x_.DataBlock,               // x vector
        x_.Length,                  // ldb
        pivots_,                    // pivot vector
        tolerance_ );               // singular value tolerance

      // A negative result means the solver rejected an argument, and its magnitude is that
      // argument's position; for example, -4 is reported as argument 4.
      if( rank_ < 0 )  // if error
      {
        string msg = string.Format(
          "Please notify CenterSpace technical support with the following message:\nIllegal argument {0} in DotNetBlas.LeastSquareCO.",
          -rank_ );
        throw new NMathException( msg );
      }

      // calculate Yhat and residuals
      if( addIntercept )
      {
        // Fitted values use the caller's original A with only the non-intercept coefficients, so
        // the intercept x_[0] has to be added to every entry afterwards.
        yHat_ = NMathFunctions.Product( A, X[new Range( 1, Position.End )] );
        for( int i = 0; i < yHat_.Length; i++ )
          yHat_[i] += x_[0];
      }
      else
      {
        // Without an intercept, X lines up one-to-one with the columns of A.
        yHat_ = NMathFunctions.Product( A, X );
      }
      // This must run after yHat_ is set, because the residuals are y minus the fitted values.
      CalcResiduals( y );
    }

    /// <include file='NMathComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Constructor[@name="FloatComplexLeastSquares(SerializationInfo,StreamingContext)"]/*' />
    public FloatComplexLeastSquares( SerializationInfo si, StreamingContext ctx )
    {
      // The keys read here must match those written by GetObjectData; a missing or renamed key
      // makes deserialization fail.
      pivots_ = (int[])si.GetValue( pivotsName, typeof( int[] ) );
      decomp_ = (FloatComplexMatrix)si.GetValue( decompName, typeof( FloatComplexMatrix ) );
      yHat_ = (FloatComplexVector)si.GetValue( yHatName, typeof( FloatComplexVector ) );
      x_ = (FloatComplexVector)si.GetValue( xName, typeof( FloatComplexVector ) );
      tolerance_ = si.GetSingle( toleranceName );
      rss_ = si.GetDouble( rssName );
      residuals_ = (FloatComplexVector)si.GetValue( residualsName, typeof( FloatComplexVector ) );
      rank_ = si.GetInt32( rankName );
    }

    /// <summary>
    /// Used only by Clone, which fills in every field itself.
    /// </summary>
    private FloatComplexLeastSquares()
    {
    }
    #endregion

    #region Public properties
    /// <include file='NMathCoreComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Method[@name="get_X()"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Analysis/Algebra</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Analysis/Algebra/FloatComplexLeastSquares/FloatComplexLeastSquares: X</UMLModel>
    #endregion
    public FloatComplexVector X
    {
      get
      {
        // Trims the buffer to one coefficient per design column, dropping the extra slots that
        // exist when Rows exceeds Cols.
        return x_[new Slice( 0, decomp_.Cols )];
      }
    }

    /// <include file='NMathComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Method[@name="get_Yhat()"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Analysis/Algebra</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Analysis/Algebra/FloatComplexLeastSquares/FloatComplexLeastSquares: Yhat</UMLModel>
    #endregion
    public FloatComplexVector Yhat
    {
      get
      {
        return yHat_;
      }
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Method[@name="get_Rank()"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Analysis/Algebra</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Analysis/Algebra/FloatComplexLeastSquares/FloatComplexLeastSquares: Rank</UMLModel>
    #endregion
    public int Rank
    {
      get
      {
        return rank_;
      }
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Method[@name="get_ResidualSumOfSquares()"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Analysis/Algebra</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Analysis/Algebra/FloatComplexLeastSquares/FloatComplexLeastSquares: ResidualsSS</UMLModel>
    #endregion
    public float ResidualSumOfSquares
    {
      get
      {
        // The sum is kept in double and narrowed to float only here.
        return (float)rss_;
      }
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Method[@name="get_Residuals()"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Analysis/Algebra</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Analysis/Algebra/FloatComplexLeastSquares/FloatComplexLeastSquares: Residuals</UMLModel>
    #endregion
    public FloatComplexVector Residuals
    {
      get
      {
        return residuals_;
      }
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="FloatComplexLeastSquares"]/Method[@name="get_Tolerance()"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Analysis/Algebra</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Analysis/Algebra/FloatComplexLeastSquares/FloatComplexLeastSquares: Tolerance</UMLModel>
    #endregion
    public float Tolerance
    {
      get
      {
        return tolerance_;
      }
    }
    #endregion

    #region Helper methods
    /// <summary>
    /// Takes the original response vector, so it must be called with the same y that was given to
    /// the constructor.
    /// </summary>
    private void CalcResiduals( FloatComplexVector y )
    {
      // calculate the residuals
      residuals_ = new FloatComplexVector( y.Length );
      // Resets the sum before accumulating, which replaces the -1 the field started with.
      rss_ = 0;
      FloatComplex residual;
      for( int i = 0; i < y.Length; i++ )
      {
        residual = y[i] - yHat_[i];
        residuals_[i] = residual;
        // Adds the squared complex magnitude of each residual; for example, a residual of 3+4i
        // contributes 9+16 = 25.
        rss_ += residual.Real * residual.Real + residual.Imag * residual.Imag;
      }
    }
    #endregion

    #region ICloneable Members

    /// <summary>
    /// Returns a deep copy of the object on which this member is called.
    /// </summary>
    /// <returns>A new deep copy of this object.</returns>
    #region UML
    ///<UMLNamespaceReference>NMath/Analysis/Algebra</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Analysis/Algebra/FloatComplexLeastSquares/FloatComplexLeastSquares: Clone()</UMLModel>
    #endregion
    public virtual object Clone()
    {
      // The private constructor leaves the fields at their defaults, so every field is assigned
      // below to make the copy independent of this instance.
      FloatComplexLeastSquares copy = new FloatComplexLeastSquares();

      copy.pivots_ = new int[pivots_.Length];
      // The pivot array is copied element by element rather than shared, so changing one
      // instance's pivots cannot affect the other.
      Array.Copy( pivots_, copy.pivots_, pivots_.Length );
      copy.decomp_ = (FloatComplexMatrix)decomp_.Clone();
      copy.yHat_ = (FloatComplexVector)yHat_.Clone();
      copy.x_ = (FloatComplexVector)x_.Clone();

      copy.tolerance_ = tolerance_;
      copy.rss_ = rss_;
      copy.residuals_ = (FloatComplexVector)residuals_.Clone();
      copy.rank_ = rank_;

      return copy;
    }

    #endregion

    #region Serialization constants
    /// <summary>
    /// These key names are shared by GetObjectData and the SerializationInfo constructor; changing
    /// one breaks reading of data written with the other.
    /// </summary>
    private const string pivotsName = "pivots";
    private const string decompName = "decomp";
    private const string yHatName = "yhat";
    private const string xName = "x";
    private const string toleranceName = "tolerance";
    private const string rssName = "rss";
    private const string residualsName = "residuals";
    private const string rankName = "rank";
    #endregion

    #region ISerializable Members

    /// <summary>
    /// Populate a <see cref="SerializationInfo"/> with the data needed to serialize this object.
    /// </summary>
    /// <param name="si">The <see cref="SerializationInfo"/> to populate with data.</param>
    /// <param name="ctx">The destination for this serialization.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( pivotsName, pivots_, typeof( int[] ) );
      si.AddValue( decompName, decomp_, typeof( FloatComplexMatrix ) );
      si.AddValue( yHatName, yHat_, typeof( FloatComplexVector ) );
      si.AddValue( xName, x_, typeof( FloatComplexVector ) );
      // Tolerance is stored as a float and rss as a double, matching the GetSingle and GetDouble
      // calls used when reading them back.
      si.AddValue( toleranceName, tolerance_ );
      si.AddValue( rssName, rss_ );
      si.AddValue( residualsName, residuals_, typeof( FloatComplexVector ) );
      si.AddValue( rankName, rank_ );
    }
    #endregion
  }
}
