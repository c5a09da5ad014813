/*
 * Computes the eigenvalues and the left and right eigenvectors of a square real matrix through the
 * native GeneralEigDecomp routine and stores them as complex results. Factor copies the input and
 * passes the balance and job letters held in balance_, jobvl_ and jobvr_ to the routine. It then
 * either unpacks the real output into complex vectors and matrices or, on a positive info, keeps
 * only some eigenvalues and clears IsGood. The job letters must be set before Factor runs, which
 * is how DoubleEigDecompServer configures a fresh instance. Results can be deep-cloned, or
 * serialized under the same names the serialization constructor reads.
 */
using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.MatrixKernel;

namespace CenterSpace.NMath.Matrix
{
    [Serializable]
    public class DoubleEigDecomp: ISerializable, ICloneable
    {
        /// <summary>
        /// Leaves an empty 0 by 0 decomposition with default options, so the options can be changed
        /// before Factor is called.
        /// </summary>
        public DoubleEigDecomp()
        {
            Reset();
        }

        /// <summary>
        /// Factors at once with the default options: balancing 'B' and both eigenvector sets
        /// computed.
        /// </summary>
        public DoubleEigDecomp( DoubleMatrix A )
        {
            Reset();
            Factor( A );
        }

        /// <summary>
        /// Restores the fields GetObjectData writes; the condition-number vectors are not assigned
        /// here and stay null, which Clone allows for.
        /// </summary>
        public DoubleEigDecomp( SerializationInfo info, StreamingContext context )
        {
            cols_ = info.GetInt32( colsName_ );
            rows_ = info.GetInt32( rowsName_ );
            isGood_ = info.GetBoolean( isGoodName_ );
            eigenValues_ =
               (DoubleComplexVector)info.GetValue( eigenValuesName_, typeof( DoubleComplexVector ) );
            leftEigenVectors_ =
               (DoubleComplexMatrix)info.GetValue( leftEigenVectorsName_, typeof( DoubleComplexMatrix ) );
            rightEigenVectors_ =
               (DoubleComplexMatrix)info.GetValue( rightEigenVectorsName_, typeof( DoubleComplexMatrix ) );
            balance_ = info.GetChar( balanceName_ );
            jobvl_ = info.GetChar( jobvlName_ );
            jobvr_ = info.GetChar( jobvrName_ );
        }

        public int Rows
        {
            get { return rows_; }
        }

        public int Cols
        {
            get { return cols_; }
        }

        public bool IsGood
        {
            get { return isGood_; }
        }

        public int NumberOfEigenValues
        {
            get { return eigenValues_.Length; }
        }
        
        public DoubleComplexVector EigenValues
        {
            get { return eigenValues_; }
        }

        /// <summary>
        /// Is 0 when left vectors were not computed on a fresh instance, since Reset leaves a 0 by
        /// 0 matrix.
        /// </summary>
        public int NumberOfLeftEigenVectors
        {
            get { return leftEigenVectors_.Cols; }
        }

        public DoubleComplexMatrix LeftEigenVectors
        {
            get { return leftEigenVectors_; }
        }

        public int NumberOfRightEigenVectors
        {
            get { return rightEigenVectors_.Cols; }
        }

        public DoubleComplexMatrix RightEigenVectors
        {
            get { return rightEigenVectors_; }
        }

        /// <summary>
        /// Upper-cased on set like the job letters; the value reaches the routine cast to a signed
        /// byte.
        /// </summary>
        internal char Balance
        {
            get { return balance_; }
            set { balance_ = Char.ToUpper( value ); }
        }

        /// <summary>
        /// The setter upper-cases the value, so a lowercase 'n' still matches the 'N' tests in
        /// FillInEigenValuesAndVectors.
        /// </summary>
        internal char Jobvl
        {
            get { return jobvl_; }
            set { jobvl_ = Char.ToUpper( value ); }
        }

        internal char Jobvr
        {
            get { return jobvr_; }
            set { jobvr_ = Char.ToUpper( value ); }
        }

        public void Factor( DoubleMatrix A )
        {
            // The check runs before any field changes, so a non-square input leaves earlier
            // results intact.
            if ( A.Rows != A.Cols )
            {
                throw new MatrixNotSquareException( "Non-square matrix in Eigenvalue Decomposition." );
            }

            // Reset results in case "this" eigendecomposition has been previously computed.
            int dim = A.Rows;
            rows_ = dim;
            cols_ = dim;
            // The routine writes a condition estimate for each eigenvalue into these vectors; they
            // are kept only in memory.
            eigenvalueRCond_ = new DoubleVector( dim );
            eigenvalueLCond_ = new DoubleVector( dim );

            // dgeevx overwrites A, so make a copy that we are free to overwrite.
            // Also must make sure that there isn't any NaN or Inf in the DoubleMatrix,
            // as eigendecomp will fail if this is the case.

            DoubleMatrix newA = MatrixFunctions.CopyWithNoNaN( A );

            // The routine returns eigenvalues split into real and imaginary parts and eigenvectors
            // in real form; they are combined into complex form afterwards.
            DoubleVector evalReal = new DoubleVector( dim );
            DoubleVector evalImag = new DoubleVector( dim );
            DoubleMatrix eVecLeft = new DoubleMatrix( dim, dim );
            DoubleMatrix eVecRight = new DoubleMatrix( dim, dim );

            // Each matrix's row count serves as its leading dimension for the dim by dim blocks.
            int info = MatrixDotNetBlas.GeneralEigDecomp(
            (sbyte)balance_,
            (sbyte)jobvl_, (sbyte)jobvr_,
            (sbyte)DefaultSense_,
            dim, newA.DataBlock, newA.Rows,
            evalReal.DataBlock, evalImag.DataBlock,
            eVecLeft.DataBlock, eVecLeft.Rows,
            eVecRight.DataBlock, eVecRight.Rows,
            eigenvalueRCond_.DataBlock,
            eigenvalueLCond_.DataBlock );

            // if info is 0, successful computation
            if ( info == 0 )
            {
                isGood_ = true;
                FillInEigenValuesAndVectors( evalReal, evalImag, eVecLeft, eVecRight );
            }
            else if ( info < 0 )
            {
                // A negative info names the offending argument by position; for example info = -4
                // gives the message "4 argument had an illegal value".
                string msg = String.Format( "{0} argument had an illegal value in call to GeneralEigDecomp.", -info );
                throw new InvalidArgumentException( msg );
            }
            else
            {
                // A positive info keeps only the first info eigenvalues, e.g. info = 2 for a 5 by
                // 5 matrix leaves a length-2 vector; the eigenvector matrices are not assigned on
                // this path.
                isGood_ = false;
                evalReal.Resize( info );
                evalImag.Resize( info );

                eigenValues_ = new DoubleComplexVector( evalReal, evalImag );
            }
         }

        public DoubleComplex EigenValue( int i )
        {
            // Valid indices run from 0 to NumberOfEigenValues - 1.
            return EigenValues[i];
        }

        public DoubleComplexVector RightEigenVector( int i )
        {
            // Column i is the eigenvector belonging to EigenValue(i), as FillInEigenVectors pairs
            // them.
            return RightEigenVectors.Col( i );
        }

        public DoubleComplexVector LeftEigenVector( int i )
        {
            return LeftEigenVectors.Col( i );
        }

        /// <summary>
        /// Writes each field under the name the serialization constructor reads back, so the two
        /// lists of names must stay paired.
        /// </summary>
        public void GetObjectData( SerializationInfo info,
            StreamingContext context )
        {
            info.AddValue( colsName_, cols_ );
            info.AddValue( rowsName_, rows_ );
            info.AddValue( isGoodName_, isGood_ );
            info.AddValue( eigenValuesName_, eigenValues_, eigenValues_.GetType() );
            info.AddValue( leftEigenVectorsName_, leftEigenVectors_, leftEigenVectors_.GetType() );
            info.AddValue( rightEigenVectorsName_, rightEigenVectors_, rightEigenVectors_.GetType() );

            info.AddValue( balanceName_, balance_ );
            info.AddValue( jobvlName_, jobvl_ );
            info.AddValue( jobvrName_, jobvr_ );
        }

        public object Clone()
        {
            DoubleEigDecomp result = new DoubleEigDecomp();
            result.cols_ = cols_;
            result.rows_ = rows_;
            result.isGood_ = isGood_;
            // Deep copies, so changes to the clone's vectors leave this instance unchanged; the
            // condition vectors are null on an unfactored or deserialized instance, hence the null
            // checks.
            result.eigenValues_ = (DoubleComplexVector)( eigenValues_.Clone() );
            result.leftEigenVectors_ = (DoubleComplexMatrix)( leftEigenVectors_.Clone() );
            result.rightEigenVectors_ = (DoubleComplexMatrix)( rightEigenVectors_.Clone() );
            result.eigenvalueRCond_ = eigenvalueRCond_ == null ? null : (DoubleVector)( eigenvalueRCond_.Clone() );
            result.eigenvalueLCond_ = eigenvalueLCond_ == null ? null : (DoubleVector)( eigenvalueLCond_.Clone() );
            result.balance_ = balance_;
            result.jobvl_ = jobvl_;
            result.jobvr_ = jobvr_;

            return result;
        }

        /// <summary>
        /// Builds the complex eigenvalues from the two parts, then unpacks only the eigenvector
        /// sets whose job letter is not 'N'; a skipped set keeps whatever matrix it held before.
        /// </summary>
        private void FillInEigenValuesAndVectors( DoubleVector evalReal,
            DoubleVector evalImag, DoubleMatrix eVecLeft, DoubleMatrix eVecRight )
        {
            eigenValues_ = new DoubleComplexVector( evalReal, evalImag );
            int nValues = eigenValues_.Length;

            if ( jobvr_ != 'N' )
            {
                rightEigenVectors_ = new DoubleComplexMatrix( nValues, nValues );
                FillInEigenVectors( rightEigenVectors_, eVecRight );
            }

            if ( jobvl_ != 'N' )
            {
                leftEigenVectors_ = new DoubleComplexMatrix( nValues, nValues );
                FillInEigenVectors( leftEigenVectors_, eVecLeft );
            }
        }	

        /// <summary>
        /// A real eigenvalue takes its column as is. A complex conjugate pair at positions i and
        /// i+1 shares two real columns, column i holding real parts and column i+1 imaginary parts,
        /// giving re + i·im in column i and its conjugate in column i+1. For example, entries 1 and
        /// 2 in those columns yield 1+2i and 1-2i. The loop then steps by two, so the pair's second
        /// eigenvalue is never tested.
        /// </summary>
        private void FillInEigenVectors( DoubleComplexMatrix eigVectors,
            DoubleMatrix eigVectorsLapack )
        {
            int nValues = eigenValues_.Length;

            // For each eigenvector.
            int i = 0;
            while ( i < nValues )
            {
                // If the eigenvalue is real.
                if ( eigenValues_[i].Imag == 0.0 )
                {
                    for ( int j = 0; j < nValues; ++j )
                    {
                        eigVectors[j, i] = new DoubleComplex( eigVectorsLapack[j, i], 0.0 );
                    }
                    ++i;
                }
                else
                {
                    for ( int j = 0; j < nValues; ++j )
                    {
                        eigVectors[j, i] = new DoubleComplex( eigVectorsLapack[j, i], eigVectorsLapack[j, i + 1] );
                        eigVectors[j, i + 1] = new DoubleComplex( eigVectorsLapack[j, i], -eigVectorsLapack[j, i + 1] );

                    }
                    i += 2;
                }
            }
        }

        /// <summary>
        /// Restores the default options and empty results; the condition vectors are not cleared.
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
            balance_ = Char.ToUpper( DefaultBalance_ );
            jobvl_ = Char.ToUpper( DefaultJobvl_ );
            jobvr_ = Char.ToUpper( DefaultJobvr_ );
        }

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

        private int cols_ = 0;
        private int rows_ = 0;
        private bool isGood_ = false;
        private DoubleComplexVector eigenValues_;
        private DoubleComplexMatrix leftEigenVectors_;
        private DoubleComplexMatrix rightEigenVectors_;
        private DoubleVector eigenvalueRCond_;
        private DoubleVector eigenvalueLCond_;
        private char balance_;
        private char jobvl_;
        private char jobvr_;

        /// <summary>
        /// Defaults: balance both, and compute both left and right eigenvectors.
        /// </summary>
        private static readonly char DefaultBalance_ = 'B';
        private static readonly char DefaultJobvl_ = 'V';
        private static readonly char DefaultJobvr_ = 'V';
        private static readonly char DefaultSense_ = 'N'; // None
    }
}
