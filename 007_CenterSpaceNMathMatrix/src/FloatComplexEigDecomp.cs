using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.MatrixKernel;

#pragma warning disable 1591

// ReSharper disable CheckNamespace
namespace CenterSpace.NMath.Matrix
// ReSharper restore CheckNamespace
{
  /// <summary>
  /// Represents the Eigenvalue Decomposition of a <see
  /// cref="FloatComplexMatrix" />.
  /// </summary>
  /// <remarks>
  /// <para>The <B>FloatComplexEigDecomp</B> class represents the Eigenvalue
  /// decomposition of a General matrix.
  /// The Eigen- value decomposition of a General matrix, A, is a set of three
  /// matrixes: <c>L</c>, <c>D</c> and <c>R</c> such that <c>A</c> = <c>L*D*R</c>.
  /// The matrix, <c>D</c> is diagonal with Eigen-values as entries, the
  /// columns of the matrix R are the left Eigen- vectors of the matrix,
  /// <c>A</c>, and columns of the inverse
  /// of L are the right Eigen-vectors of the matrix, <c>A</c>.
  /// </para>
  /// <para>Eigenvalue Decomposition produces square matrices simillar
  /// to the original, so non-square matrices can not be factored.</para>
  /// <para>Note that eigenvalues and eigenvectors may be complex numbers.</para>
  /// <para>Only eigenvalues can be found by setting job to 'N'.
  /// Both rigth and left Eigenvectors can be found by
  /// performing combinations of opertaions.</para>
  /// <para>
  /// Data members eigenvalueRCond and eigenvalueLCond are estimates of
  /// the numerical stability of the eigenvalue problem.  The eigenvalues of a
  /// normal matrix A are the same as those of A perturbed by 2-norm(E) where
  /// 2-norm(E) is less than or equal to O(norm of A * the machine precision).
  /// When the input matrix is not normal this may not hold.  eigenvalueRCond
  /// and eigenvalueLCond measure the worst case perturbation in A for two
  /// different perturbations. eigenvalueRCond is a measure that produces
  /// a small matrix E (treated as a perturbation of A) such that each eigenvalue
  /// is within 2-Norm(E) of an eigenvalue of A + E.  eigenvalueLCond measures
  /// a small a small matrix E such that A + E is similar to a matrix having
  /// the same eigenvalues as A.  For eigenvalueRCond values less than 1, the
  /// smaller the more stable the problem.  For eigenvalueLCond values
  /// greater than 1, the larger the more stable the problem.
  /// </para>
  /// </remarks>
  [Serializable]
  public class FloatComplexEigDecomp :
    ICloneable, ISerializable
  {

    /// <summary>
    /// Serialization keys; they must match between GetObjectData and the deserializing constructor.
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

    /// <summary>
    /// Defaults are LAPACK job characters: balance both ways, compute both eigenvector sets, no
    /// condition numbers.
    /// </summary>
    private static readonly char DefaultBalance_ = 'B';
    private static readonly char DefaultJobvl_ = 'V';
    private static readonly char DefaultJobvr_ = 'V';
    private static readonly char DefaultSense_ = 'N';

    private int cols_;
    private int rows_;
    private bool isGood_;
    private FloatComplexVector eigenValues_;
    private FloatComplexMatrix leftEigenVectors_;
    private FloatComplexMatrix rightEigenVectors_;
    /// <summary>
    /// Condition-number buffers passed to LAPACK; they are not written by GetObjectData or read
    /// back on deserialization, and stay null after Reset.
    /// </summary>
    private FloatVector eigenvalueRCond_;
    private FloatVector eigenvalueLCond_;
    private char balance_;
    private char jobvl_;
    private char jobvr_;

    //Constructors
    /// <summary>
    /// Creates a <strong>FloatComplexEigDecomp</strong> instance.
    /// </summary>
    public FloatComplexEigDecomp()
    {
      Reset();
    }

    /// <summary>
    /// Creates an <strong>FloatComplexEigDecomp</strong> decomposition from
    /// the specified matrix.
    /// </summary>
    /// <param name="A">The matrix to factor.</param>
    /// <exception cref="MatrixNotSquareException">
    /// <paramref name="A"/> is not square.
    /// </exception>
    public FloatComplexEigDecomp( FloatComplexMatrix A )
    {
      Reset();
      Factor( A );
    }

    /// <summary>
    /// Deserializes a <B>FloatComplexEigDecomp</B> object.
    /// </summary>
    /// <param name="info">A <B>SerializationInfo</B> object.</param>
    /// <param name="context">A <B>StreamingContext</B> object.</param>
    public FloatComplexEigDecomp( SerializationInfo info, StreamingContext context )
    {
      cols_ =
        info.GetInt32( colsName_ );

      rows_ =
        info.GetInt32( rowsName_ );

      isGood_ =
        info.GetBoolean( isGoodName_ );

      eigenValues_ = (FloatComplexVector)info.GetValue( eigenValuesName_,
                                                 typeof ( FloatComplexVector ) );
      leftEigenVectors_ = (FloatComplexMatrix)info.GetValue( leftEigenVectorsName_,
                                                      typeof ( FloatComplexMatrix ) );
      rightEigenVectors_ = (FloatComplexMatrix)info.GetValue( rightEigenVectorsName_,
                                                       typeof ( FloatComplexMatrix ) );

      balance_ =
        info.GetChar( balanceName_ );

      jobvl_ =
        info.GetChar( jobvlName_ );

      jobvr_ =
        info.GetChar( jobvrName_ );

    }

    /// <summary>
    /// Indicates the number of factored rows.
    /// </summary>
    public int Rows
    {
      get
      {
        return rows_;
      }
    }

    /// <summary>
    /// Indicates the number of factored columns.
    /// </summary>
    public int Cols
    {
      get
      {
        return cols_;
      }
    }

    /// <summary>
    /// Indicates whether a factorization has been computed.
    /// </summary>
    /// <value><see langword="true" /> if factored; otherwise <see
    /// langword="false" />.</value>
    public bool IsGood
    {
      get
      {
        return isGood_;
      }
    }

    /// <summary>
    /// Indicates the number of eigenvalues.
    /// </summary>
    public int NumberOfEigenValues
    {
      get
      {
        return eigenValues_.Length;
      }
    }

    /// <summary>
    /// Returns the eigenvalues.
    /// </summary>
    /// <value>A <strong>FloatComplexVector</strong> of eigenvalues.</value>
    public FloatComplexVector EigenValues
    {
      get
      {
        return eigenValues_;
      }
    }

    /// <summary>
    /// Indicates the number of left eigenvectors.
    /// </summary>
    public int NumberOfLeftEigenVectors
    {
      get
      {
        return leftEigenVectors_.Cols;
      }
    }

    /// <summary>
    /// Indicates the left eigenvectors.
    /// </summary>
    /// <value>An <B>FloatComplexMatrix</B> whose columns are the left
    /// eigenvectors.</value>
    /// <remarks>
    /// The left eigenvectors are complex conjugate transposed.
    /// </remarks>
    /// If the eigenvectors were not computed as specified in the
    /// <B>FloatComplexEigDecompServer</B>, a 0 x 0 matrix is returned.
    public FloatComplexMatrix LeftEigenVectors
    {
      get
      {
        return leftEigenVectors_;
      }
    }

    /// <summary>
    /// Indicates the number of right eigenvectors.
    /// </summary>
    public int NumberOfRightEigenVectors
    {
      get
      {
        return rightEigenVectors_.Cols;
      }
    }

    /// <summary>
    /// Indicates the right eigenvectors.
    /// </summary>
    /// <value>An <B>FloatComplexMatrix</B> whose columns are the right
    /// eigenvectors.</value>
    /// If the eigenvectors were not computed as specified in the
    /// <B>FloatComplexEigDecompServer</B>, a 0 x 0 matrix is returned.
    public FloatComplexMatrix RightEigenVectors
    {
      get
      {
        return rightEigenVectors_;
      }
    }

    internal char Balance
    {
      set
      {
        // Stored upper case because Factor compares against upper-case 'N' and passes the
        // character to LAPACK unchanged.
        balance_ = char.ToUpper( value );
      }
      get
      {
        return balance_;
      }
    }

    internal char Jobvl
    {
      set
      {
        jobvl_ = char.ToUpper( value );
      }
      get
      {
        return jobvl_;
      }
    }

    internal char Jobvr
    {
      set
      {
        jobvr_ = char.ToUpper( value );
      }
      get
      {
        return jobvr_;
      }
    }

    /// <summary>
    /// Computes the eigendecomposition of A.
    /// </summary>
    /// <param name="A">The matrix to factor.</param>
    /// <exception cref="MatrixNotSquareException">
    /// <paramref name="A"/> is not square.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// The underlying <B>LAPACK</B> routine reported an argument with an
    /// illegal value.
    /// </exception>
    public void Factor( FloatComplexMatrix A )
    {
      if ( A.Rows != A.Cols )
      {
        throw new MatrixNotSquareException(
          "Non-square matrix in Eigenvalue Decomposition." );
      }

      int i;
      int size;

      size = A.Rows;
      rows_ = size;
      cols_ = size;

      eigenvalueRCond_ = new FloatVector( size );
      eigenvalueLCond_ = new FloatVector( size );

      FloatComplexMatrix copyOfA;
      // Factor works on a copy because LAPACK overwrites its input matrix, so the caller's A stays
      // untouched.
      copyOfA = MatrixFunctions.CopyWithNoNaN( A );

      // Both eigenvector matrices are allocated size x size even when not requested, since LAPACK
      // receives their buffers and leading dimensions either way.
      leftEigenVectors_ = new FloatComplexMatrix( size, size );
      rightEigenVectors_ = new FloatComplexMatrix( size, size );

      eigenValues_ = new FloatComplexVector( size );

      //actual call to LAPACK eigenvalue decompositon
      i = MatrixDotNetBlas.GeneralEigDecomp( (sbyte)balance_, (sbyte)jobvl_, (sbyte)jobvr_, (sbyte)DefaultSense_, size,
                        copyOfA.DataBlock, copyOfA.Rows, eigenValues_.DataBlock,
                        leftEigenVectors_.DataBlock, leftEigenVectors_.Rows,
                        rightEigenVectors_.DataBlock, rightEigenVectors_.Rows,
                        eigenvalueRCond_.DataBlock, eigenvalueLCond_.DataBlock );

      // LAPACK info code: 0 means success, negative means argument -i was illegal, positive means
      // the QR iteration did not converge.
      if ( i == 0 )
      {
        isGood_ = true;
      }
      else
      {
        if ( i < 0 )
        {
          String mesg = String.Format(
            "{0} argument had an illegal value in call to " +
            "GeneralEigDecomp.", -i );
          // A negative code means an invalid call; this throws and leaves the object with the new
          // sizes but unchanged isGood_.
          throw new InvalidArgumentException( mesg );
        }
        else
        {
          // i converged failure

          isGood_ = false;           // object is not good!

          // but we still save the converged values
          eigenValues_.Resize( i );

        }
      }

      // Eigenvectors that were not requested are shrunk to 0 x 0, so NumberOfRightEigenVectors and
      // NumberOfLeftEigenVectors report 0.
      if ( jobvr_ == 'N' )
      {
        rightEigenVectors_.ResizeAndClear( 0, 0 );
      }

      if ( jobvl_ == 'N' )
      {
        leftEigenVectors_.ResizeAndClear( 0, 0 );
      }

    } // end factor method

    /// <summary>
    /// Indexer to specific eigenvalue.
    /// </summary>
    public FloatComplex EigenValue( int i )
    {
      // Index must be below NumberOfEigenValues, which can be less than Rows after a failed
      // convergence.
      return (EigenValues[i]);
    }

    /// <summary>
    /// Indexer to specific right eigenvector.
    /// </summary>
    /// <param name="i">The eigenvector index. The 0 column is the
    /// 0 eigenvector, etc.</param>
    public FloatComplexVector RightEigenVector( int i )
    {
      return (RightEigenVectors.Col( i ));
    }

    /// <summary>
    /// Indexer to specific left eigenvector.
    /// </summary>
    /// <param name="i">The eigenvector index. The 0 column is the
    /// 0 eigenvector, etc.</param>
    /// <remarks>
    /// Th left eigenvectors are complex conjugate transposed.
    /// </remarks>
    public FloatComplexVector LeftEigenVector( int i )
    {
      // Columns are the conjugate-transposed left eigenvectors as LAPACK returns them; empty when
      // left vectors were not computed.
      return (LeftEigenVectors.Col( i ));
    }

    /// <summary>
    /// Serializes the specified instance.
    /// </summary>
    /// <param name="info">A <B>SerializationInfo</B> object.</param>
    /// <param name="context">A <B>StreamingContext</B> object.</param>
    /// <example>
    /// Serializes and persists an instance of <B>FloatComplexEigDecomp</B> as a
    /// binary stream.
    /// <para>In C#:</para>
    /// <code>
    /// FloatComplexEigDecomp eig = new FloatComplexEigDecomp(A);
    /// Stream stream = File.Open( "dataFile.bin",
    ///                            FileMode.Create, FileAccess.Write );
    /// BinaryFormatter serializer =
    ///   new BinaryFormatter();
    /// serializer.Serialize( stream, eig );
    /// stream.Close();
    /// </code>
    /// </example>
    /// In Visual Basic:
    /// <code>
    /// Dim eigenDecomp As New FloatComplexEigDecomp(A)
    /// Dim stream As Stream = File.Open("dataFile.bin", _
    ///                                   FileMode.Create, FileAccess.Write)
    /// Dim serializer As New BinaryFormatter()
    /// serializer.Serialize(stream, eigenDecomp)
    /// stream.Close()
    /// </code>
    public void GetObjectData(
      SerializationInfo info,
      StreamingContext context )
    {

      info.AddValue( colsName_,
        cols_ );

      info.AddValue( rowsName_,
        rows_ );

      info.AddValue( isGoodName_,
        isGood_ );

      // since "NMathArray" is serializable, we can just
      // save them all

      info.AddValue( eigenValuesName_,
        eigenValues_, eigenValues_.GetType() );

      info.AddValue( leftEigenVectorsName_,
        leftEigenVectors_, leftEigenVectors_.GetType() );

      info.AddValue( rightEigenVectorsName_,
        rightEigenVectors_, rightEigenVectors_.GetType() );

      // these are saved as chars
      // important not to use BalanceOption etc. here
      // since they are subject to change with
      // each revision of LAPACK

      info.AddValue( jobvlName_,
        jobvl_ );

      info.AddValue( jobvrName_,
        jobvr_ );

      info.AddValue( balanceName_,
        balance_ );

    } // end GetObjectData()

    /// <summary>
    /// Returns a deep copy of this instance.
    /// </summary>
    ///
    public object Clone()
    {
      FloatComplexEigDecomp cloned = new FloatComplexEigDecomp();

      cloned.cols_ = cols_;
      cloned.rows_ = rows_;
      cloned.isGood_ = isGood_;

      cloned.eigenValues_ = (FloatComplexVector)eigenValues_.Clone();
      cloned.leftEigenVectors_ = (FloatComplexMatrix)leftEigenVectors_.Clone();
      cloned.rightEigenVectors_ = (FloatComplexMatrix)rightEigenVectors_.Clone();
      // The condition vectors may be null on an instance that was deserialized or never factored,
      // so they are cloned only when present.
      cloned.eigenvalueRCond_ = eigenvalueRCond_ == null ? null : (FloatVector)eigenvalueRCond_.Clone();
      cloned.eigenvalueLCond_ = eigenvalueLCond_ == null ? null : (FloatVector)eigenvalueLCond_.Clone();

      cloned.balance_ = balance_;
      cloned.jobvl_ = jobvl_;
      cloned.jobvr_ = jobvr_;

      return cloned;
    }

    /// <summary>
    /// Resets data.
    /// </summary>
    private void Reset()
    {
      // Restores the unfactored state: zero size, empty results and default job characters.
      isGood_ = false;
      rows_ = 0;
      cols_ = 0;
      isGood_ = false;

      eigenValues_ = new FloatComplexVector( 0 );
      leftEigenVectors_ = new FloatComplexMatrix( 0, 0 );
      rightEigenVectors_ = new FloatComplexMatrix( 0, 0 );

      balance_ = char.ToUpper( DefaultBalance_ );
      jobvl_ = char.ToUpper( DefaultJobvl_ );
      jobvr_ = char.ToUpper( DefaultJobvr_ );

    }

  }

}
