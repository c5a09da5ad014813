namespace CenterSpace.NMath.Analysis
{
    using System;
    using System.Runtime.Serialization;

    using CenterSpace.NMath.Core;

    /// <summary>
    /// A downhill simplex minimizer for multi-variable functions.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an <see cref="IMultiVariableMinimizer">IMultiVariableMinimizer</see> object,
    /// <c>DownhillSimplexMinimizer</c> implements the downhill simplex minimization algorithm
    /// described in section 10.4 of (1).
    /// </para>
    /// <para>
    /// The algorithm begins at the specified starting point and ends when the 1) error
    /// on the function value is below the tolerance, or 2) the maximum number of iterations
    /// have been exceeded; whichever comes first.
    /// </para>
    /// <para>
    /// You can specify the maximum number of iterations and the error tolerance. The maximum
    /// number of iterations defaults to 200 and the tolerance defaults to
    /// <c>Double.Epsilon</c>. The downhill simplex algorithm will run slowly when
    /// the tolerance is at the level of double precision, <c>Double.Epsilon</c>.
    /// </para>
    /// <para>
    /// The downhill simplex minimization method requires the starting simplex
    /// as input. The simplex is a set of <c>n+1</c> vectors denoted by
    /// a <c>(n+1) x n</c>matrix where the first vector of the set is the initial guess.
    /// There are two <c>Minimize</c> overloads for
    /// the IMultiVariableMinimizer interface that do not require explicitly specifying the 
    /// initial simplex. The first overload takes an input scalar value, <c>lambda</c>, which 
    /// is added to each component of the intitial guess to make the set of vectors. The
    /// second overload has a <c>Vector</c> input instead of a scalar. This specifies the 
    /// initial simplex vectors against the intitial guess. If you want to specify your own
    /// input simplex you can use the <see cref="DownhillSimplexMinimizer.Minimize(MultiVariableFunction, DoubleMatrix)">
    /// Minimizer(MultiVariableFunction, Matrix)</see> overload.
    /// </para>
    /// <para>
    /// A minimizer can be reused and it retains the settings for the maximum number
    /// of iterations and the tolerance. Likewise, an
    /// <see cref="IMinimizer.Error">error estimate</see> and the
    /// <see cref="IMinimizer.Iterations">number of iterations</see>
    /// are retained.
    /// </para>
    /// <para>
    /// <b>Required Reading:</b><br />
    /// (1) Numerical Recipes in C, Second Edition, Press et. al. (Cambridge University Press).
    /// </para>
    /// </remarks>
    [Serializable]
    public class DownhillSimplexMinimizer : MinimizerBase,
        IMultiVariableMinimizer, ICloneable, ISerializable
    {
        #region Constructors

        /// <summary>
        /// Constructs a downhill simplex minimizer with a default tolerance and a maximum number of
        /// iterations.
        /// </summary>
        public DownhillSimplexMinimizer()
            : base(DEFAULT_TOLERANCE, DEFAULT_MAX_ITER)
        {
        }

        /// <summary>
        /// Constructs a downhill simplex minimizer with the specified tolerance and a default
        /// maximum number of iterations.
        /// </summary>
        /// <param name="tolerance">tolerance</param>
        public DownhillSimplexMinimizer(double tolerance)
            : base(tolerance, DEFAULT_MAX_ITER)
        {
        }

        /// <summary>
        /// Constructs a downhill simplex minimizer with the specified maximum number of iterations
        /// and a default tolerance.
        /// </summary>
        /// <param name="maxIterations">maximum number of iterations</param>
        public DownhillSimplexMinimizer(int maxIterations)
            : base(DEFAULT_TOLERANCE, maxIterations)
        {
        }

        /// <summary>
        /// Constructs a downhill simplex minimizer with the specified tolerance and maximum
        /// number of iterations.
        /// </summary>
        /// <param name="tolerance">tolerance</param>
        /// <param name="maxIterations">maximum number of iterations</param>
        public DownhillSimplexMinimizer(double tolerance, int maxIterations)
            : base(tolerance, maxIterations)
        {
        }

        // the serialization constructor
        public DownhillSimplexMinimizer(System.Runtime.Serialization.SerializationInfo si,
             System.Runtime.Serialization.StreamingContext ctx)
            : base(si, ctx)
        {
        }

        // for cloning
        private DownhillSimplexMinimizer(bool ignore)
        {
        }

        #endregion Constructors

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of this <c>DownhillSimplexMinimizer</c>.
        /// </summary>
        /// <returns>
        /// A copy of this <c>DownhillSimplexMinimizer</c>.
        /// </returns>
        public override object Clone()
        {
            // This is the same copy as the other minimizers make: settings plus last-run results.
            DownhillSimplexMinimizer dsmin = new DownhillSimplexMinimizer(false);
            dsmin.error_ = error_;
            dsmin.tolerance_ = tolerance_;
            dsmin.iter_ = iter_;
            dsmin.max_ = max_;
            return dsmin;
        }

        #endregion

        #region IMultiVariableMinimizer Members

        /// <summary>
        /// Minimizes a function with the specified starting guess.
        /// </summary>
        /// <param name="f"> function from <c>N</c>-space to <c>R</c>-space </param>
        /// <param name="x"> starting guess as a vector of length <c>N</c> </param>
        /// <returns> vector approximating minimizer </returns>
        public DoubleVector Minimize(MultiVariableFunction f, DoubleVector x)
        {
            // A lambda of 1.0 moves each extra vertex one unit along its own axis.
            return Minimize(f, x, 1.0);
        }

        /// <summary>
        /// Minimizes a function with the specified starting guess and lambda
        /// value.
        /// </summary>
        /// <param name="f"> Function from <c>N</c>-space to <c>R</c>-space </param>
        /// <param name="x"> Starting guess as a vector of length <c>N</c></param>
        /// <param name="lambda"> specifies how far from each component of 
        ///  the given initial guess a new point is taken when setting up 
        ///  the  initial simplex. </param>
        /// <returns> vector approximating minimizer </returns>
        public DoubleVector Minimize(MultiVariableFunction f, DoubleVector x, double lambda)
        {
            // Every axis gets the same offset lambda.
            return Minimize(f, x, new DoubleVector(x.Length, lambda));
        }

        /// <summary>
        /// Minimizes a function with the specified starting guess and lambda
        /// values
        /// </summary>
        /// <param name="f">Function from <c>N</c>-space to <c>R</c>-space </param>
        /// <param name="x"> Starting guess as a vector of length <c>N</c></param>
        /// <param name="lambda"> a vector determining how far in each coordinate
        ///   direction to move the starting guess to setup the initial simplex. </param>
        /// <returns> A vector approximating the minimizer</returns>
        public DoubleVector Minimize(MultiVariableFunction f, DoubleVector x, DoubleVector lambda)
        {
            if (lambda.Length != x.Length)
                throw new MismatchedSizeException("Vector of lambdas must be of length N in downhill simplex minimization.");
            // Row 0 is the guess, and row i is the guess moved by lambda[i - 1] along axis i - 1.
            // For x = (1, 2) and lambda = (0.5, 0.5) the rows are (1, 2), (1.5, 2) and (1, 2.5). A
            // zero lambda component repeats row 0 and leaves the simplex flat along that axis.
            DoubleMatrix simplex = new DoubleMatrix(x.Length + 1, x.Length);
            simplex.Row(0)[Slice.All] = x;
            for (int i = 1; i < simplex.Rows; i++)
            {
                simplex.Row(i)[Slice.All] = x;
                simplex[i, i - 1] = simplex[i, i - 1] + lambda[i - 1];
            }
            return Minimize(f, simplex);
        }

        /// <summary>
        /// Minimizes a function with the specified initial simplex.
        /// </summary>
        /// <param name="f">Function from <c>N</c>-space to <c>R</c>-space </param>
        /// <param name="simplex">A matrix whose rows are the <c>N+1</c> vectors 
        ///                        defining the intial simplex </param>
        /// <returns>A vector approximating the minimizer</returns>
        public DoubleVector Minimize(MultiVariableFunction f, DoubleMatrix simplex)
        {
            // The search runs as a single annealing step at temperature 0.0, with the full budget
            // max_ and tolerance_.
            AnnealingHistory.Step step = new AnnealingHistory.Step();
            step.SetTemperature(0.0);
            step.SetMaximumIterations(max_);
            step.SetSimplex(simplex);
            DoubleVector x = AnnealingMinimizer.MinimizeStep(f, null, tolerance_, step);
            // Iterations and error are read back from the step, so this minimizer reports the run
            // just made.
            iter_ = step.Iterations;
            error_ = step.Error;
            return x;
        }

        #endregion


    }
}
