using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// A conjugate gradient minimizer for multi-variable functions.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an <see cref="IMultiVariableDMinimizer">IMultiVariableDMinimizer</see> object,
    /// <c>ConjugateGradientMinimizer</c> implements the conjugate gradient algorithm
    /// described in section 10.6 of (1).
    /// </para>
    /// <para>
    /// The algorithm begins at the specified starting point and ends when 1) the error
    /// on the function value drops below the tolerance, 2) the maximum number of iterations
    /// has been exceeded, or 3) during the current iteration the error in the function value
    /// is small enough that a line minimization along the search direction cannot find a lower
    /// function value.
    /// </para>
    /// <para>
    /// One can specify the maximum number of iterations and the error tolerance. The maximum
    /// number of iterations defaults to 200 and the tolerance defaults to
    /// <c>Double.Epsilon</c>.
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
    public class ConjugateGradientMinimizer : MinimizerBase, 
        IMultiVariableDMinimizer, ICloneable, System.Runtime.Serialization.ISerializable
    {

        #region Constructors

        /// <summary>
        /// Constructs a conjugate gradient minimizer.
        /// </summary>
        /// <remarks>
        /// Uses default values for tolerance and maximum iterations.
        /// </remarks>
        public ConjugateGradientMinimizer()
            : base(DEFAULT_TOLERANCE, DEFAULT_MAX_ITER)
        {
        }

        /// <summary>
        /// Constructs a conjugate gradient minimizer with the specified tolerance.
        /// </summary>
        /// <param name="tolerance">tolerance</param>
        public ConjugateGradientMinimizer(double tolerance)
            : base(tolerance, DEFAULT_MAX_ITER)
        {
        }

        /// <summary>
        /// Constructs a conjugate gradient minimizer with the specified maximum number of iterations.
        /// </summary>
        /// <param name="maxIterations">maximum number of iterations</param>
        public ConjugateGradientMinimizer(int maxIterations)
            : base(DEFAULT_TOLERANCE, maxIterations)
        {
        }

        /// <summary>
        /// Constructs a conjugate gradient minimizer with the specified tolerance and
        /// maximum number of iterations.
        /// </summary>
        /// <param name="tolerance">tolerance</param>
        /// <param name="maxIterations">maximum number of iterations</param>
        public ConjugateGradientMinimizer(double tolerance, int maxIterations)
            : base(tolerance, maxIterations)
        {
        }

        // the serialization constructor
        public ConjugateGradientMinimizer(System.Runtime.Serialization.SerializationInfo si,
             System.Runtime.Serialization.StreamingContext ctx)
            : base(si, ctx)
        {
        }


        // for cloning
        private ConjugateGradientMinimizer(bool ignore)
        {
        }

        #endregion Constructors

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of this <see cref="ConjugateGradientMinimizer"/>.
        /// </summary>
        /// <returns>
        /// A copy of this <see cref="ConjugateGradientMinimizer"/>.
        /// </returns>
        public override object Clone()
        {
            // Only the four minimizer fields are copied: tolerance_ and max_ carry the settings,
            // and error_ and iter_ carry the last run's results.
            ConjugateGradientMinimizer cgmin = new ConjugateGradientMinimizer(false);
            cgmin.error_ = error_;
            cgmin.tolerance_ = tolerance_;
            cgmin.iter_ = iter_;
            cgmin.max_ = max_;
            return cgmin;
        }

        #endregion

        #region IMultiVariableDMinimizer Members

        public DoubleVector Minimize( MultiVariableFunction f,
                                      MultiVariableFunction[] df,
                                      DoubleVector x )
        {
            // Results from any earlier run are cleared. With a max_ of 0 the loop does not run,
            // and x comes back with error_ still at Double.MaxValue.
            error_ = Double.MaxValue;
            iter_ = 0;

            double fret, gam, gg, dgg, fp;
            DoubleVector g = new DoubleVector(x.Length);
            DoubleVector h = new DoubleVector(x.Length);
            DoubleVector xi = new DoubleVector(x.Length);

            // fp is the function value at the start of the coming line search, and each line
            // search result is measured against it.
            fp = f.Evaluate(x);

            // df holds one partial derivative per coordinate. Its length must not exceed x.Length,
            // since xi has that length.
            for(int i=0;i < df.Length;i++)
                xi[i] = df[i].Evaluate(x);

            // The first search direction is steepest descent, the negative gradient. g keeps the
            // negated gradient for the gamma calculation.
            g = -1 * xi;        // initial direction alogn the gradient
            h = g;
            xi = h;

            while (iter_ < max_)
            {
                // line search along the current direction 'xi'.
                // 'x' is modified to the minimal point.
                AnalysisFunctions.dlinemin(f, df, ref x, ref xi, out fret);

                // error is the fractional difference between the last two
                // values of the objective function
                error_ = CalculateError( fret, fp );
                // iter_ counts completed line searches, including the one that reaches the
                // tolerance.
                iter_++;

                // if we've converged, stop
                if (error_ < tolerance_)
                    break;

                // get new vector of partial derivatives at new 'x'
                fp = f.Evaluate(x);
                for (int j=0;j < df.Length;j++)
                    xi[j] = df[j].Evaluate(x);

                // calculate 'gamma' 
                // which is the coefficient used to update 'h'
                gam = 0.0;
                // gg is the squared length of the previous gradient, since g is its negation. For
                // an old gradient (1, 0) and a new gradient (0.5, 0.5), gg = 1 and dgg = (0.5 - 1)
                // * 0.5 + 0.5 * 0.5 = 0. Gamma is then 0, and the next direction is plain steepest
                // descent.
                gg = NMathFunctions.Sum(g * g);
                // this is the Polak-Ribiere calculation
                // the Fletcher-Reeves variant would use only 'xi * xi' here
                dgg = NMathFunctions.Sum((xi + g) * xi);

                // A zero previous gradient would divide by zero below, so the loop stops and
                // returns the current x.
                if( gg == 0.0 )
                {
                    break;
                }

                gam = dgg / gg;

                // g and h are replaced only after gamma is computed, because gamma needs the
                // previous g and the new h needs the previous h.
                g = -1 * xi;            // swap gradient
                h = g + gam * h;        // get new conjugate search direction
                xi = h;
            }

            return x;
        }


        #endregion
    }
}
