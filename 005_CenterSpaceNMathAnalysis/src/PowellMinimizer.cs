using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Analysis
{
    /// <summary>
    /// Serializable class for minimizing a function of multiple variables 
    /// (multi-dimensional minimization).
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class implements the Powell conjugate direction algorithm for 
    /// multi-dimensional optimization where the first and second derivatives of 
    /// the function are not easy to compute.  The algorithms avoids the use of 
    /// gradients and instead builds up conjugacy information iteratively.</para>
    /// <para>
    /// This algorithms repeatedly performs conjugate-direction line minimization.
    /// The algorithm has quadratic convergence.  Typically all but the
    /// worst directions at solution are conjugate.
    /// </para>
    /// <para>
    /// The Fletcher-Reeves conjugate gradient algorithm is also a conjugate
    /// direction algorithm, but it uses the gradient of the function to determine
    /// the conjugate direction.
    /// </para>
    /// <para>
    /// In this implementation, the class <see cref="MultiVariableFunction"/>, 
    /// which represents a function object, is used to 
    /// specify the function to be minimized.  This function can be serialized, 
    /// allowing an optimization to be stopped and started at a later time. 
    /// </para>
    /// </remarks>
    [Serializable]
    public class PowellMinimizer : MinimizerBase, IMultiVariableMinimizer
    {
        /// <summary>
        /// Initializes a <see cref="PowellMinimizer"/>.
        /// </summary>
        public PowellMinimizer()
          : base(DEFAULT_TOLERANCE, DEFAULT_MAX_ITER)
        {
        }
        /// <summary>
        /// Initializes a <see cref="PowellMinimizer"/> with the specified
        /// tolerance.
        /// </summary>
        /// <param name="tolerance">The convergence tolerance.</param>
        public PowellMinimizer(double tolerance)
          : base(tolerance, DEFAULT_MAX_ITER)
        {
        }
        /// <summary>
        /// Initializes a <see cref="PowellMinimizer"/> with the specified
        /// maximum number of iterations.
        /// </summary>
        /// <param name="maxIterations">The maximum number of iterations.</param>
        public PowellMinimizer(int maxIterations)
          : base(DEFAULT_TOLERANCE, maxIterations)
        {
        }
        /// <summary>
        /// Initializes a <see cref="PowellMinimizer"/> with the specified 
        /// tolerance and maximum number of iterations.
        /// </summary>
        /// <param name="tolerance">The convergence tolerance.</param>
        /// <param name="maxIterations">The maximum number of iterations.</param>
        public PowellMinimizer(double tolerance, int maxIterations)
          : base(tolerance, maxIterations)
        {
        }
        /// <summary>
        /// Initializes a <see cref="PowellMinimizer"/> from serialized
        /// data.
        /// </summary>
        /// <param name="si">The serialization information.</param>
        /// <param name="ctx">The streaming context.</param>
        public PowellMinimizer(SerializationInfo si, StreamingContext ctx)
          : base(si, ctx)
        {
        }
        /// <summary>
        /// An empty constructor used when cloning.
        /// </summary>
        private PowellMinimizer(bool ignore)
        {
        }

        /// <summary>
        /// Creates a copy of this object and its underlying data.
        ///</summary>
        /// <returns>A copy of this object.</returns>
        /// <remarks>
        /// Note that this method actually returns an <see cref="Object"/>.
        /// This must be cast to a <see cref="PowellMinimizer"/> before being used.
        /// </remarks>
        public override object Clone()
        {
            PowellMinimizer cloned_object = new PowellMinimizer(false);
            // The clone copies only the state of the last run and its settings. Minimize keeps no
            // other state between calls.
            cloned_object.error_ = error_;
            cloned_object.tolerance_ = tolerance_;
            cloned_object.iter_ = iter_;
            cloned_object.max_ = max_;

            return cloned_object;
        }

        /// <summary>
        /// Minimizes a function of multiple variables.
        /// </summary>
        /// <param name="f">A function of the variables.  The gradient of f
        /// is not required.</param>
        /// <param name="x">The starting point.</param>
        /// <returns>A <see cref="DoubleVector"/> containing the optimum result.</returns>
        public DoubleVector Minimize(MultiVariableFunction f, DoubleVector x)
        {
            // unit initial directions
            DoubleMatrix directions = new DoubleMatrix(x.Length, x.Length);

            // The default direction set is the coordinate axes, which makes the first sweep a
            // minimization along each variable in turn.
            directions.Diagonal().Set(Slice.All, 1.0);

            // call minimizer with initial directions
            return Minimize(f, x, directions);
        }
        /// <summary>
        /// Minimizes a function of multiple variables.
        /// </summary>
        /// <param name="f">A function of the variables.  The gradient of f
        /// is not required.</param>
        /// <param name="p">The starting point.</param>
        /// <param name="D">The initial directions.  The columns of D are the
        /// initial set of search directions.</param>
        /// <returns>A <see cref="DoubleVector"/> containing the optimum result.</returns>
        public DoubleVector Minimize(MultiVariableFunction f, DoubleVector p, DoubleMatrix D)
        {
            // D must be square with one column per variable. Each column is a search direction.
            if (D.Rows != p.Length || D.Cols != p.Length)
            {
                throw new MismatchedSizeException(
                   "Sizes do not match.");
            }

            // t holds the point at the start of each sweep. The clone keeps it from changing along
            // with p.
            DoubleVector t = (DoubleVector)p.Clone();  // temporary vector
            DoubleVector pAvg = new DoubleVector(p.Length); // extrapolated point
            DoubleVector direction = new DoubleVector(p.Length);

            double f_old;

            // initial evaluation
            double f_value = f.Evaluate(p);

            error_ = Double.MaxValue;
            iter_ = 0;

            // Setting error_ to Double.MaxValue above forces at least one sweep, unless max_ is
            // zero or less. In that case p comes back unchanged.
            while (error_ >= tolerance_ && iter_ < max_)
            {
                f_old = f_value; // save function value at beginning of iteration

                // loop over all directions in the D matrix and find the
                // function's minimum in that direction:
                double fp, posdiff;
                int posInd = 0;

                posdiff = 0.0;
                for (int i = 0; i < p.Length; i++)
                {
                    // The column is taken fresh on each pass because linemin receives the
                    // direction by ref and may replace it.
                    direction = D[Slice.All, i];
                    fp = f_value;

                    // find min along direction and get function value at minimum
                    AnalysisFunctions.linemin(f, ref p, ref direction, out f_value);

                    // Records which direction gave the largest single drop in the function value.
                    // posInd stays 0 when no direction improved anything.
                    if (Math.Abs(fp - f_value) > posdiff)
                    {
                        posdiff = Math.Abs(fp - f_value);  // largest decrease from 
                        posInd = i;                        //   any 1 direction
                    }
                }

                // The count is raised before the error is computed, so the loop runs at least once
                // whenever max_ is positive.
                iter_ = iter_ + 1;

                // error
                error_ = CalculateError(f_old, f_value);

                // construct the extrapolated point and the average direction moved. 
                // Save the old starting point.
                for (int i = 0; i < p.Length; i++)
                {
                    // The extrapolated point mirrors the start of the sweep through its end. For
                    // example, a start of 1 and an end of 3 give 5, two steps along the total
                    // move.
                    pAvg[i] = 2.0 * p[i] - t[i]; // extrapolated endpoint
                    direction[i] = p[i] - t[i];  // average direction moved
                    // t must take the new point only after pAvg and direction have been built from
                    // the old one, since both read t[i].
                    t[i] = p[i];
                }

                fp = f.Evaluate(pAvg);    // function value at extrapolated point 

                // Only when the extrapolated point beats the start of this iteration is the
                // direction set considered for change. Otherwise D is left as it is.
                if (fp < f_old) // if further decrease in function value possible
                {
                    // Powell's test for swapping in the average direction: with f0 = f_old, fN =
                    // f_value and fE = fp, a negative t2 means the average direction is worth
                    // keeping and the direction of largest single decrease can be dropped without
                    // losing conjugacy.
                    double t2 = 2.0 * (f_old - 2.0 * f_value + fp) *
                                                ((f_old - f_value - posdiff) * (f_old - f_value - posdiff)) - posdiff * ((f_old - fp) * (f_old - fp));
                    if (t2 < 0.0)
                    {
                        // minimize along directionAvg and move the further direction into directionAvg's place
                        AnalysisFunctions.linemin(f, ref p, ref direction, out f_value);

                        // The slot of the largest decrease is overwritten with the last column,
                        // and the new average direction goes last. When posInd is already the last
                        // index, both writes hit the same column and the new direction wins.
                        for (int i = 0; i < p.Length; i++)
                        {
                            // eliminate direction of largest decrease
                            D[i, posInd] = D[i, p.Length - 1];

                            // put in the direction in which we've gone
                            D[i, p.Length - 1] = direction[i];
                        }
                    }
                }
            }

            // p is returned as it stood when the loop ended. The tolerance may not have been met
            // if the iteration limit was reached first.
            return p;
        }
    }
}
