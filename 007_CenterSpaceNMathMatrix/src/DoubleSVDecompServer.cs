using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

    /// <summary>
    /// Factory class for computing SVD decompositions.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="DoubleSVDecompServer"/> makes computing decompositions
    /// slightly easier and less error prone than instantiating the
    /// DoubleSVDecomp object directly. The class makes it easy to set up and
    /// compute a variety of similar decompositions without ever creating
    /// the DoubleSVDecomp object. In addition, it makes it possible to
    /// serialize DoubleSVDecomp objects.
    /// </para>
    /// <para>
    /// Typical usage:
    /// <code>
    /// // Create the DoubleSVDecompServer
    /// DoubleSVDecompServer decompServ = new DoubleSVDecompServer();
    /// decompServ.ComputeRightVectors = true;
    ///
    /// // Execute the factory method
    /// DoubleSVDecomp decomp = decompServ.GetDecomp( A );
    ///
    /// // Now solve for x in A * x = b
    /// // by computing x = V{transpose} * [ w{inverse} * ( U * b )]
    /// double tol = 1.0e-6;
    /// bool truncate = A.Rows - A.Cols > 0; // Truncated U matrix?
    /// DoubleMatrix U
    ///    = decomp.LeftSingularVectors( DoubleMatrix.UnusedMatrix, tol,
    ///                                  truncate );
    /// DoubleVector wInv = decomp.InverseSingularValues );
    /// DoubleMatrix V = decomp.RightSingularVectors;
    /// DoubleVector x = V.InnerProduct( wInv * ( U * b ) );
    /// </code>
    /// </para>
    /// </remarks>
    [Serializable]
    public class DoubleSVDecompServer : ICloneable, ISerializable
    {
        /// <summary>
        /// These strings are the keys used both when writing and reading serialized data. Renaming
        /// one breaks reading data saved under the old key, so each pair of calls must stay in
        /// step.
        /// </summary>
        private const string ComputeLeftVectorsName = "ComputeLeftVectors";
        private const string ComputeRightVectorsName = "ComputeRightVectors";
        private const string ComputeFullName = "ComputeFull";
        private const string ToleranceName = "Tolerance";

        /// <summary>
        /// These defaults are what the parameterless constructor and Clone start from. Both vector
        /// flags are on, the full U is off, and no truncation is applied.
        /// </summary>
        private bool computeLeftVectors_ = true;
        private bool computeRightVectors_ = true;
        private bool computeFull_ = false;
        /// <summary>
        /// GetDecomp truncates only when this is strictly greater than zero. Both -1 and 0
        /// therefore leave the singular values untouched.
        /// </summary>
        private double tolerance_ = -1.0; // -1 means don't truncate singular values


        // ------------- Properties -------------

        /// <summary>
        /// Tells the decomposition factory to factor for the left singular vectors.
        /// </summary>
        /// <value><c>true</c> if left vectors are computed</value>
        /// <remarks>
        /// If <c>ComputeLeftVectors</c> is true when <c>GetDecomp</c> is called,
        /// then the <c>DoubleSVDecomp</c> will be able to return the left singular
        /// vectors.  Otherwise, the <c>DoubleSVDecomp</c> will not be able to return
        /// the left singular vectors.
        /// </remarks>
        public bool ComputeLeftVectors
        {
            get { return computeLeftVectors_; }
            set { computeLeftVectors_ = value; }
        }

        /// <summary>
        /// Tells the decomposition factory to factor for the right singular vectors.
        /// </summary>
        /// <value><c>true</c> if right vectors are computed</value>
        /// <remarks>
        /// If <c>ComputeRightVectors</c> is true when <c>GetDecomp</c> is called,
        /// then the <c>DoubleSVDecomp</c> will be able to return the right singular
        /// vectors.  Otherwise, the <c>DoubleSVDecomp</c> will not be able to return
        /// the right singular vectors.
        /// </remarks>
        public bool ComputeRightVectors
        {
            get { return computeRightVectors_; }
            set { computeRightVectors_ = value; }
        }

        /// <summary>
        /// Tells the decomposition factory to factor the full U matrix.
        /// </summary>
        /// <value><c>true</c> if full matrix is computed</value>
        /// <remarks>
        /// If the matrix that is being decomposed has more rows than columns this
        /// gives the option of computing the full U matrix.  If
        /// <c>ComputeFull</c> is false when <c>GetDecomp</c> is called,
        /// then only the N columns of the U matrix corresponding to the N row of
        /// the A matrix will be computed.  If ComputeFull is true,
        /// then the full U matrix is computed.
        /// </remarks>
        public bool ComputeFull
        {
            get { return computeFull_; }
            set { computeFull_ = value; }
        }

        /// <summary>
        /// The tolerance used to truncate the singular values.
        /// </summary>
        /// <value>A double value between 0 and 1</value>
        /// <remarks>
        /// <para>
        /// If set, singular values in the range of
        /// <em>tolerance*SingularValues(0)</em> to <em>SingularValues(0)</em>
        /// are set to <em>tolerance*SingularValues(0)</em>.
        /// </para>
        /// <para>
        /// The singular values determine the magnitude of the coefficients
        /// multiplying the right singular vectors.  Therefore small singular
        /// values indicate that errors in right singular vector directions
        /// are relatively insignificant.  The truncation of small singular
        /// values make a decomposition robust against round-off error and
        /// have utility in data analysis.  Truncating the small singular values
        /// can eliminate a great deal of noise from a large amount of data.
        /// </para>
        /// </remarks>
        public double Tolerance
        {
            get { return tolerance_; }
            set { tolerance_ = value; }
        }



        // ------------- Constructors -------------

        /// <summary>
        /// Constructs a default DoubleSVDecompServer object.
        /// </summary>
        /// <remarks>
        /// <para>
        /// <see cref="ComputeLeftVectors"/> and <see cref="ComputeRightVectors"/>
        /// are both set to true.
        /// </para>
        /// <para>
        /// <see cref="ComputeFull"/> is set to false.
        /// </para>
        /// <para>
        /// <see cref="Tolerance"/> is set to -1.0.
        /// </para>
        /// </remarks>
        public DoubleSVDecompServer()
        {
        }

        /// <summary>
        /// Constructor required for deserialization.
        /// </summary>
        public DoubleSVDecompServer(SerializationInfo si, StreamingContext ctx)
        {
            // The keys read here must match those written in GetObjectData. A missing key makes
            // SerializationInfo throw, so data saved without one of these fields cannot be read
            // back.
            computeLeftVectors_ = si.GetBoolean(ComputeLeftVectorsName);
            computeRightVectors_ = si.GetBoolean(ComputeRightVectorsName);
            computeFull_ = si.GetBoolean(ComputeFullName);
            tolerance_ = si.GetDouble(ToleranceName);
        }



        // ------------- Methods, public -------------

        /// <summary>
        /// Factory method to create a DoubleSVDecomp object.
        /// </summary>
        /// <remarks>
        /// Returns a <see cref="DoubleSVDecomp">DoubleSVDecomp</see> object.  The
        /// side effect of this method is that the DoubleSVDecomp class factors
        /// the matrix <paramref name="A"/> and stores the computed singular
        /// vectors.  The
        /// <see cref="DoubleSVDecompServer">DoubleSVDecompServer's</see>
        /// data members affect how the factorzation is computed. Note that for
        /// speed the method does <em>not</em> copy the matrix.
        /// </remarks>
        public DoubleSVDecomp GetDecomp( DoubleMatrix A )
        {
            // The matrix is passed through without being copied, so the caller should not change A
            // while the decomposition is still in use. Truncation runs only after factoring and
            // only for a positive tolerance. The same full-U flag is passed to Truncate so that
            // its result matches the shape of U that was computed.
            DoubleSVDecomp decomp = new DoubleSVDecomp( A,
                                                        computeLeftVectors_,
                                                        computeRightVectors_,
                                                        computeFull_ );

            // If the tolerance has been set, use it to truncate the singular
            // values
            if ( tolerance_ > 0.0 )
                decomp.Truncate( tolerance_, computeFull_ );

            // Each call builds a new decomposition, so one server can be reused for many matrices
            // with the same settings.
            return decomp;
        }



        // ------------- ICloneable interface -------------
        /// <summary>
        /// Creates a deep copy of the DoubleSVDecompServer object.
        /// </summary>
        /// <returns>An <see cref="Object"/> copy of the DoubleSVDecompServer object</returns>
        public object Clone()
        {
            // All four fields are value types, so assigning them gives a copy that is fully
            // independent of this server.
            DoubleSVDecompServer newSVDecompServer = new DoubleSVDecompServer();
            newSVDecompServer.computeLeftVectors_ = computeLeftVectors_;
            newSVDecompServer.computeRightVectors_ = computeRightVectors_;
            newSVDecompServer.computeFull_ = computeFull_;
            newSVDecompServer.tolerance_ = tolerance_;
            return newSVDecompServer;
        }



        // ------------- ISerializable interface -------------
        public void GetObjectData( SerializationInfo si,
                                   StreamingContext ctx )
        {
            // Every field read by the deserialization constructor must be added here under the
            // same key.
            si.AddValue( ComputeLeftVectorsName, computeLeftVectors_ );
            si.AddValue( ComputeRightVectorsName, computeRightVectors_ );
            si.AddValue( ComputeFullName, computeFull_ );
            si.AddValue( ToleranceName, tolerance_ );
        }
    }
}
