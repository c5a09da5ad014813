/*
 * Holds eigendecomposition options and turns them into a configured DoubleEigDecomp for each
 * matrix. Factor creates a new decomposition on every call. It maps the two boolean flags to job
 * letters 'V' or 'N' and the BalanceOption to a balance letter, then factors the matrix, so
 * separate calls share no results. The three option values are what serialization and cloning
 * carry.
 */
using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
    [Serializable]
    public class DoubleEigDecompServer : ICloneable, ISerializable
    {
        public DoubleEigDecompServer()
        {
        }

        /// <summary>
        /// Sets all three options at once; the parameterless constructor keeps the field defaults
        /// of both vector sets and full balancing.
        /// </summary>
        public DoubleEigDecompServer( 
            bool computeLeftVectors, 
            bool computeRightVectors,
            BalanceOption balance )
        {
            computeLeftVectors_ = computeLeftVectors;
            computeRightVectors_ = computeRightVectors;
            balance_ = balance;
        }

        public DoubleEigDecompServer( SerializationInfo info,
            StreamingContext context )
        {
            balance_ = (BalanceOption)info.GetValue( balanceName_, typeof( BalanceOption ) );
            computeRightVectors_ = info.GetBoolean( computeRightVectorsName_ );
            computeLeftVectors_ = info.GetBoolean( computeLeftVectorsName_ );
        }

        public BalanceOption Balance
        {
            get { return balance_; }
            set { balance_ = value; }
        }

        public bool ComputeRightVectors
        {
            get { return computeRightVectors_; }
            set { computeRightVectors_ = value; }
        }

        public bool ComputeLeftVectors
        {
            get { return computeLeftVectors_; }
            set { computeLeftVectors_ = value; }
        }
        
        /// <summary>
        /// The job and balance letters must be set before the decomposition's own Factor is called,
        /// because it reads them during that call.
        /// </summary>
        public DoubleEigDecomp Factor( DoubleMatrix A )
        {
            DoubleEigDecomp eigDecomp = new DoubleEigDecomp();

            if ( computeRightVectors_ )
                eigDecomp.Jobvr = 'V';
            else
                eigDecomp.Jobvr = 'N';

            if ( computeLeftVectors_ )
                eigDecomp.Jobvl = 'V';
            else
                eigDecomp.Jobvl = 'N';

            switch ( balance_ )
            {
                case BalanceOption.Both:
                    eigDecomp.Balance = 'B';
                    break;

                case BalanceOption.Permute:
                    eigDecomp.Balance = 'P';
                    break;

                case BalanceOption.Scale:
                    eigDecomp.Balance = 'S';
                    break;

                case BalanceOption.None:
                    eigDecomp.Balance = 'N';
                    break;

                // Any value outside the four listed falls back to no balancing.
                default:
                    eigDecomp.Balance = 'N';
                    break;
            }
                
            eigDecomp.Factor( A );
        
            return eigDecomp;
        }

        public void GetObjectData( SerializationInfo info,
            StreamingContext context )
        {
            info.AddValue( balanceName_, balance_, typeof( BalanceOption ) );
            info.AddValue( computeRightVectorsName_, computeRightVectors_ );
            info.AddValue( computeLeftVectorsName_, computeLeftVectors_ );
        }

        /// <summary>
        /// Copies the three option values into a fresh server; there is no other state to copy.
        /// </summary>
        public object Clone()
        {
            DoubleEigDecompServer result = new DoubleEigDecompServer();
            result.balance_ = balance_;
            result.computeRightVectors_ = computeRightVectors_;
            result.computeLeftVectors_ = computeLeftVectors_;

            return result;
        }
        #region Private Members

        private const string balanceName_ = "balance";
        private const string computeRightVectorsName_ = "computeRightVectors";
        private const string computeLeftVectorsName_ = "computeLeftVectors";

        /// <summary>
        /// These defaults match DoubleEigDecomp's own: balancing 'B' with both vector sets
        /// computed.
        /// </summary>
        BalanceOption balance_ = BalanceOption.Both;
        bool computeRightVectors_ = true;
        bool computeLeftVectors_ = true;

        #endregion
    }
}
