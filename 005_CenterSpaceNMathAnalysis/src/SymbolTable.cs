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
namespace CenterSpace.NMath.Analysis
{
    using System;
	using System.Runtime.Serialization;

    using CenterSpace.NMath.Core;


    /// <summary>
    /// An arbitrary <see cref="AnnealingScheduleBase">AnnealingSchedule</see>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This annealing schedule holds a vector of iteration numbers and a vector of temperatures.
    /// Each iteration number is the number of iterations which will be run at the
    /// corresponding temperature in the temperature vector. This is completly arbitrary,
    /// although the last temperature must be zero for it to be a valid annealing schedule.
    /// </para>
    /// <para>
    /// One can use this annealing schedule to implment any type of annealing cycle, decreasing or
    /// increasing.
    /// </para>
    /// <para>
    /// CustomAnnealingSchedule is a reference type.
    /// </para>
    /// </remarks>
    [Serializable]
    public class CustomAnnealingSchedule : AnnealingScheduleBase
    {
        /// <summary>
        /// These key names are shared by GetObjectData and the serialization constructor. Changing
        /// either breaks reading data written with the other.
        /// </summary>
        private const string TemperaturesName = "Temperatures";
        private const string IterationsName = "Iterations";

        private DoubleVector temps_ = null;
        private int[] iters_ = null;

        // the serialization constructor
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="SerializationConstructor"]/*' />
        private CustomAnnealingSchedule(SerializationInfo si, StreamingContext ctx)
            : base(si, ctx)
        {
            // deserialzing an instance
            temps_ = (DoubleVector)si.GetValue(TemperaturesName, typeof(DoubleVector));
            iters_ = (int[])si.GetValue(IterationsName, typeof(int[]));
        }

        #region Constructors

        /// <summary>
        /// Constructs a custom annealing schedule with the specified array of temperatures and
        /// constant iteration number.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The first parameter is the constant interation number for annealing step. The
        /// second parmaeter is an array of the temperatures. The array size determines the number
        /// of steps in the custom annealing schedule.
        /// </para>
        /// <para>
        /// The last temperature in the given array is used as the final temperature. It must be equal to zero
        /// or an exception will be thrown.
        /// </para>
        /// </remarks>
        /// <param name="iteration">the number of iterations taken at every temperature</param>
        /// <param name="temperatures">an array of temperatures</param>
        /// <exception cref="InvalidArgumentException"> is thrown if one of the input arguments is invalid.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="VectorIterationTemperatureArray"]/*' />
        public CustomAnnealingSchedule(int iteration, params double[] temperatures)
            : this(iteration, new DoubleVector(temperatures))
        {
        }
        /// <summary>
        /// Constructs a custom annealing schedule with the specified DoubleVector of temperatures and a 
        /// constant iteration number.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The first parameter is the constant interation number for annealing step. The
        /// second parmaeter is a DoubleVector of the temperatures. The DoubleVector size determines the number
        /// of steps in the custom annealing schedule.
        /// </para>
        /// <para>
        /// The last temperature in the given DoubleVector is used as the final temperature. It must be equal to zero
        /// or an exception will be thrown.
        /// </para>
        /// </remarks>
        /// <param name="iteration">the number of iterations taken at every temperature</param>
        /// <param name="temperatures">a DoubleVector of temperatures</param>
        /// <exception cref="InvalidArgumentException"> is thrown if an input argument is invalid.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="VectorIterationTemperatureVector"]/*' />
        public CustomAnnealingSchedule(int iteration, DoubleVector temperatures)
            : this(iteration, temperatures, DEFAULT_TOLERANCE)
        {
        }
        /// <summary>
        /// Constructs a custom annealing schedule with the specified array of temperatures and an
        /// array of iteration numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The first parameters is t 
        /// he size determines the number of steps in the custom annealing schedule.
        /// Each iteration number is the number of iterations which will be run at the
        /// corresponding temperature. This is completly arbitrary,
        /// although the last temperature must be zero for it to be a valid annealing schedule.
        /// </para>
        /// 
        /// <para>
        /// The last temperature in the given array is used as the final temperature. It must be equal to zero
        /// or an exception will be thrown.
        /// </para>
        /// </remarks>
        /// <param name="iterations">an array of iteration nunbers of size N.</param>
        /// <param name="temperatures">an array of temperatures of size N.</param>
        /// <exception cref="InvalidArgumentException"> is thrown if an input argument is invalid.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="ArrayIterationTemperatureArray"]/*' />
        public CustomAnnealingSchedule(int[] iterations, params double[] temperatures)
            : this(iterations, new DoubleVector(temperatures))
        {
        }
        /// <summary>
        /// Constructs a custom annealing schedule with the specified array of temperatures and an
        /// array of iteration numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The first parameters is t 
        /// he size determines the number of steps in the custom annealing schedule.
        /// Each iteration number is the number of iterations which will be run at the
        /// corresponding temperature. This is completly arbitrary,
        /// although the last temperature must be zero for it to be a valid annealing schedule.
        /// </para>
        /// 
        /// <para>
        /// The last temperature in the given array is used as the final temperature. It must be equal to zero
        /// or an exception will be thrown.
        /// </para>
        /// </remarks>
        /// <param name="iterations">an array of iteration nunbers of size N.</param>
        /// <param name="temperatures">a DoubleVector of temperatures of size N.</param>
        /// <exception cref="MismatchedSizeException"> if the N order iteration and temperature vectors do not have the same size.</exception>
        /// <exception cref="InvalidArgumentException"> is thrown if an input argument is invalid.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="ArrayIterationTemperatureVector"]/*' />
        public CustomAnnealingSchedule(int[] iterations, DoubleVector temperatures)
            : this(iterations, temperatures, DEFAULT_TOLERANCE)
        {
        }
        /// <summary>
        /// Constructs a annealing schedule with the specified double array of temperatures, a
        /// constant iteration number, and a tolerance.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This constructor is the same as other constructors except that it takes an
        /// additional parameter fo a tolerance value. This tolerance is applied during any
        /// search, internal minimization, etc which happens at every annealing step. This
        /// tolerance will be greater than or equal to the tolerance used in any particular
        /// minimizer used in the annealing process.
        /// </para>
        /// 
        /// <para>
        /// The last temperature in the given array is used as the final temperature. It must be equal to zero
        /// or an exception will be thrown.
        /// </para>
        /// </remarks>
        /// <param name="iteration">the number of iterations taken at every temperature</param>
        /// <param name="temperatures">an array of temperatures of size N.</param>
        /// <param name="tolerance">the tolerance to use in each internal minimizer</param>
        /// <exception cref="InvalidArgumentException"> is thrown if an input argument is invalid.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="VectorIterationTemperatureArrayTolerance"]/*' />
        public CustomAnnealingSchedule(int iteration, double[] temperatures, double tolerance)
            : this(iteration, new DoubleVector(temperatures), tolerance)
        {
        }
        /// <summary>
        /// Constructs a annealing schedule with the specified DoubleVector of temperatures, a
        /// constant iteration number, and a tolerance.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This constructor is the same as other constructors except that it takes an
        /// additional parameter fo a tolerance value. This tolerance is applied during any
        /// search, internal minimization, etc which happens at every annealing step. This
        /// tolerance will be greater than or equal to the tolerance used in any particular
        /// minimizer used in the annealing process.
        /// </para>
        /// 
        /// <para>
        /// The last temperature in the given DoubleVector is used as the final temperature. It must be equal to zero
        /// or an exception will be thrown.
        /// </para>
        /// </remarks>
        /// <param name="iteration">the number of iterations taken at every temperature</param>
        /// <param name="temperatures">a DoubleVector of temperatures</param>
        /// <param name="tolerance">the tolerance to use in each internal minimizer</param>
        /// <exception cref="InvalidArgumentException"> is thrown if an input argument is invalid.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="VectorIterationTemperatureVectorTolerance"]/*' />
        public CustomAnnealingSchedule(int iteration, DoubleVector temperatures, double tolerance)
        {
            // A null temperatures vector fails at Length below with NullReferenceException.
            if( iteration < 1 )
                throw new InvalidArgumentException("Must have at least one iteration.");

            // Need at least one temperature
            if (temperatures.Length <= 0)
                throw new InvalidArgumentException("Must have at least one temperature.");

            // create our array of every iteration as requested constant value
            iters_ = new int[temperatures.Length];
            // Every step gets the same count. For example, iteration 50 with temperatures {10, 5,
            // 0} gives {50, 50, 50} and a total of 150; the product must fit in an int.
            for (int i = 0; i < iters_.Length; i++)
                iters_[i] = iteration;

            // Temperatures must be positive and greater than or
            // equal to zero
            if (NMathFunctions.MinValue(temperatures) < 0.0)
                throw new InvalidArgumentException("Temperatures must be positive.");

            // Temperatures must end in a zero.
            if (temperatures[temperatures.Length - 1] != 0.0)
                throw new InvalidArgumentException("Last temperature must be zero.");

            // At this point every temperature is zero or more and the last is exactly 0.0. Zero is
            // allowed anywhere, and a small positive end value such as 1e-12 is rejected.
            temps_ = temperatures;

            // total number of iterations used for every step of the annealing process
            totalIters_ = iteration * iters_.Length;

            // steps is the size of our iterations/temperature array
            steps_ = temps_.Length;
            // The tolerance is stored as given, without a range check.
            tolerance_ = tolerance;
        }
        /// <summary>
        /// Constructs a custom annealing schedule with the specified array of temperatures and an
        /// array of iteration numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This constructor is the same as other constructors except that it takes an
        /// additional parameter fo a tolerance value. This tolerance is applied during any
        /// search, internal minimization, etc which happens at every annealing step. This
        /// tolerance will be greater than or equal to the tolerance used in any particular
        /// minimizer used in the annealing process.
        /// </para>
        /// 
        /// 
        /// <para>
        /// The first parameters is t 
        /// he size determines the number of steps in the custom annealing schedule.
        /// Each iteration number is the number of iterations which will be run at the
        /// corresponding temperature. This is completly arbitrary,
        /// although the last temperature must be zero for it to be a valid annealing schedule.
        /// </para>
        /// 
        /// <para>
        /// The last temperature in the given array is used as the final temperature. It must be equal to zero
        /// or an exception will be thrown.
        /// </para>
        /// </remarks>
        /// <param name="iterations">an array of iteration nunbers of size N.</param>
        /// <param name="temperatures">an array of temperatures of size N.</param>
        /// <param name="tolerance">the tolerance to use in each internal minimizer</param>
        /// <exception cref="InvalidArgumentException"> is thrown if an input argument is invalid.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="ArrayIterationTemperatureArrayTolerance"]/*' />
        public CustomAnnealingSchedule(int[] iterations, double[] temperatures, double tolerance)
            : this(iterations, new DoubleVector(temperatures), tolerance)
        {
        }
        /// <summary>
        /// Constructs a custom annealing schedule with the specified DoubleVector of temperatures and an
        /// array of iteration numbers.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This constructor is the same as other constructors except that it takes an
        /// additional parameter fo a tolerance value. This tolerance is applied during any
        /// search, internal minimization, etc which happens at every annealing step. This
        /// tolerance will be greater than or equal to the tolerance used in any particular
        /// minimizer used in the annealing process.
        /// </para>
        /// 
        /// 
        /// <para>
        /// The first parameters is t 
        /// he size determines the number of steps in the custom annealing schedule.
        /// Each iteration number is the number of iterations which will be run at the
        /// corresponding temperature. This is completly arbitrary,
        /// although the last temperature must be zero for it to be a valid annealing schedule.
        /// </para>
        /// 
        /// <para>
        /// The last temperature in the given array is used as the final temperature. It must be equal to zero
        /// or an exception will be thrown.
        /// </para>
        /// </remarks>
        /// <param name="iterations">an array of iteration nunbers of size N.</param>
        /// <param name="temperatures">a DoubleVector of temperatures of size N.</param>
        /// <param name="tolerance">the tolerance to use in each internal minimizer</param>
        /// <exception cref="MismatchedSizeException"> if the N order iteration and temperature vectors do not have the same size.</exception>
        /// <exception cref="InvalidArgumentException"> is thrown if an input argument is invalid.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/constructor[@name="ArrayIterationTemperatureVectorTolerance"]/*' />
        public CustomAnnealingSchedule(int[] iterations, DoubleVector temperatures, double tolerance)
        {
            // Lengths are compared first, so the emptiness check below covers both arrays. A null
            // argument throws NullReferenceException here.
            if (iterations.Length != temperatures.Length)
                throw new MismatchedSizeException("Must have same number of iterations as temperatures",
                    iterations.Length, temperatures.Length);

            // Need at least one temperature
            if (iterations.Length <= 0)
                throw new InvalidArgumentException("Must have at least one temperature and iteration.");

            // Every count must be at least 1, and the running total becomes totalIters_. For {100,
            // 50, 10} the total is 160 over 3 steps, and the sum must fit in an int.
            int totalIters = 0;
            for (int i = 0; i < iterations.Length; i++)
            {
                if (iterations[i] <= 0)
                    throw new InvalidArgumentException("Iterations must be positive.");
                totalIters += iterations[i];
            }

            // Temperatures must be positive or equal to zero
            if (NMathFunctions.MinValue(temperatures) < 0.0)
                throw new InvalidArgumentException("Temperatures must be positive.");

            // Temperatures must end in a zero.
            if (temperatures[temperatures.Length - 1] != 0.0)
                throw new InvalidArgumentException("Last temperature must be zero.");

            // The given array is kept, not copied, so the caller and the schedule share it.
            // totalIters_ is recomputed only here and in the setters.
            iters_ = iterations;
            temps_ = temperatures;

            // total number of iterations for this annealing process
            totalIters_ = totalIters;

            // steps is the size of our iterations/temperature array
            steps_ = temps_.Length;
            tolerance_ = tolerance;
        }

        /// <summary>
        /// Constructs an empty custom annealing schedule for derived classes.
        /// </summary>
        protected CustomAnnealingSchedule()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Temperatures used during execution.
        /// </summary>
        /// <exception cref="MismatchedSizeException"> if length of the the set vector of temperatures does not equal the total numebr of steps.</exception>
        /// <exception cref="InvalidArgumentException"> if any of the set temperatures is negative or the last one is not 0.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/property[@name="Temperatures"]/*' />
        public DoubleVector Temperatures
        {
            get
            {
                return temps_;
            }
            set
            {
                // The length must match steps_, so this setter cannot change the number of steps.
                // Iteration counts and totalIters_ are left as they are.
                if (value.Length != steps_)
                    throw new MismatchedSizeException("Must have same number of temperatures as iterations.",
                        value.Length, steps_);

                // Temperatures must be positive or zero
                if (NMathFunctions.MinValue(value) < 0.0)
                    throw new InvalidArgumentException("Temperatures must be positive.");

                // Temperatures must end in a zero.
                if (value[value.Length - 1] != 0.0)
                    throw new InvalidArgumentException("Last temperature must be zero.");

                // Assignment happens only after every check passes, so a rejected vector leaves
                // the schedule unchanged.
                temps_ = value;
                steps_ = temps_.Length;
            }
        }
        /// <summary>
        /// The number of iterations used at each temperature.
        /// </summary>
        /// <exception cref="MismatchedSizeException"> if length of the the set array of iterations does not equal the total numebr of steps.</exception>
        /// <exception cref="InvalidArgumentException"> if any of the set iterations is not positive.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/property[@name="Iterations"]/*' />
        public int[] Iterations
        {
            get
            {
                return iters_;
            }
            set
            {
                if (value.Length != steps_)
                    throw new MismatchedSizeException("Must have same number of iterations as temperatures.",
                        value.Length, steps_);

                // The whole array is validated and summed before any field changes, so a throw
                // leaves the old counts and total in place.
                int totalIters = 0;

                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] <= 0)
                        throw new InvalidArgumentException("Iterations must be positive.");
                    totalIters += value[i];
                }

                totalIters_ = totalIters;
                iters_ = value;
                steps_ = temps_.Length;
            }
        }
        /// <summary>
        /// Total number of iterations.
        /// </summary>
        /// <exception cref="InvalidArgumentException"> if total number of iterations less than 1.</exception>
        /// <include file='CustomAnnealingScheduleDoc.xml' path='docs/property[@name="TotalIterations"]/*' />
        public override int TotalIterations
        {
            get
            {
                return totalIters_;
            }
            set
            {
                if (value < 1)
                    throw new InvalidArgumentException("Must have at least one iteration.");

                totalIters_ = value;
                // The total is spread evenly and the remainder goes to the last step: 10 over 3
                // steps gives {3, 3, 4}. A total below the step count gives a stepsize of 0, so 2
                // over 3 steps gives {0, 0, 2}. iters_ is overwritten in place and keeps its
                // length.
                int iters = totalIters_;

                // distribute iterations amoung the steps
                int stepsize = iters / iters_.Length;
                for (int i = 0; i < iters_.Length - 1; i++)
                {
                    iters_[i] = stepsize;
                    iters -= stepsize;
                }
                iters_[iters_.Length - 1] = iters;
            }
        }

        #endregion Properties

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of this <see cref="CustomAnnealingSchedule"/>.
        /// </summary>
        /// <value>
        /// A copy of this <see cref="CustomAnnealingSchedule"/>.
        /// </value>
        public override object Clone()
        {
            // New arrays are passed, so the clone shares neither with this schedule, and the
            // constructor validates them again.
            return new CustomAnnealingSchedule((int[])iters_.Clone(), (DoubleVector)temps_.Clone(), tolerance_);
        }

        #endregion

        #region Object Overrides

        /// <summary>
        /// Determines if this <see cref="CustomAnnealingSchedule"/> is equal to the given
        /// object.
        /// </summary>
        /// <param name="o"> object to test for equality </param>
        /// <returns> whether this <see cref="CustomAnnealingSchedule"/> and the given
        /// object are equal </returns>
        public override bool Equals(object o)
        {
            // The types must match exactly, so a derived schedule never equals a base one holding
            // the same data. Only iteration counts and temperatures take part in the comparison.
            if (o == null || (o.GetType() != GetType()))
                return false;
            CustomAnnealingSchedule cass = (CustomAnnealingSchedule)o;

            if (iters_.Length != cass.iters_.Length)
                return false;
            for (int i = 0; i < iters_.Length; i++)
                if (iters_[i] != cass.iters_[i])
                    return false;


            return (temps_ == cass.temps_);
        }

        /// <summary>
        /// Returns the hashcode for the <see cref="CustomAnnealingSchedule"/>.
        /// </summary>
        /// <returns> the hashcode </returns>
        public override int GetHashCode()
        {
            // XOR ignores order and cancels pairs, so counts {2, 3} and {3, 2} hash alike and {5,
            // 5} adds nothing. The hash reads the iteration counts, so changing Iterations or
            // TotalIterations changes it while the schedule may sit in a hashed collection.
            int hashCode = 1;
            hashCode ^= temps_.GetHashCode();
            for (int i = 0; i < iters_.Length; i++)
                hashCode ^= iters_[i].GetHashCode();
            return hashCode;
        }

        #endregion

        #region ISerializable Members

        // the serialization function
        /// <summary>
        ///  The serialization method.
        /// </summary>
        /// <param name="si"> The <see cref="SerializationInfo">SerializationInfo</see> object
        /// populated with the information of this <see cref="CustomAnnealingSchedule"/> object</param>
        /// <param name="ctx"> The destination for this serialization
        /// (see <see cref="StreamingContext">StreamingContext</see>) </param>
        public override void GetObjectData(SerializationInfo si, StreamingContext ctx)
        {
            // Base fields are written first, then the two arrays under the names the serialization
            // constructor reads back.
            base.GetObjectData(si, ctx);
            si.AddValue(TemperaturesName, temps_, typeof(DoubleVector));
            si.AddValue(IterationsName, iters_, typeof(int[]));
        }

        #endregion

        #region AnnealingScheduleBase Members

        /// <summary>
        /// Supplies function to inquire about the next step.
        /// </summary>
        /// <param name="step">the <see cref="AnnealingHistory.Step">step</see> from
        /// which we want the next step</param>
        /// <returns> next <see cref="AnnealingHistory.Step">step</see> </returns>
        internal override AnnealingHistory.Step Next(AnnealingHistory.Step step)
        {
            // The entry at CurrentStep supplies the iteration count and temperature. The previous
            // step's simplex carries over, so each temperature starts where the last one ended.
            // CurrentStep is read before currentStep_ is advanced. Once it reaches the length of
            // Iterations, the indexing throws IndexOutOfRangeException.
            AnnealingHistory.Step nextStep = new AnnealingHistory.Step();
            nextStep.SetMaximumIterations(this.Iterations[this.CurrentStep]);
            nextStep.SetTemperature(this.Temperatures[this.CurrentStep]);
            nextStep.SetSimplex(step.Simplex);

            this.currentStep_++;
            return nextStep;

        }

        #endregion

        #region Operators

        /// <summary>
        /// Returns <see langword="true"/> if the two <see cref="CustomAnnealingSchedule"/>s are identical.
        /// </summary>
        /// <param name="left"> The first <see cref="CustomAnnealingSchedule"/></param>
        /// <param name="right"> The second <see cref="CustomAnnealingSchedule"/></param>
        /// <returns> <see langword="true"/> if the two <see cref="CustomAnnealingSchedule"/>s are identical. </returns>
        public static bool operator==(CustomAnnealingSchedule left, CustomAnnealingSchedule right)
        {
            // Casting to object avoids calling this operator recursively. Two nulls are equal; a
            // null on either side alone is not.
            if (((object)left) == null)
                return ((object)right) == null;
            return left.Equals(right);
        }

        /// <summary>
        /// Returns <see langword="true"/> if the two <see cref="CustomAnnealingSchedule"/>s are different.
        /// </summary>
        /// <param name="left"> The first <see cref="CustomAnnealingSchedule"/></param>
        /// <param name="right"> The second <see cref="CustomAnnealingSchedule"/></param>
        /// <returns> <see langword="true"/> if the two <see cref="CustomAnnealingSchedule"/>s are different.  </returns>
        public static bool operator!=(CustomAnnealingSchedule left, CustomAnnealingSchedule right)
        {
            return !(left == right);
        }

        #endregion

    }

}
namespace CenterSpace.NMath.Analysis
{
    using System;

    using CenterSpace.NMath.Core;

    /// <summary>
    /// An Brent minimizer for one-variable functions that uses derivatives.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For an <see cref="IOneVariableDMinimizer">IOneVariableDMinimizer</see>
    /// object, <c>OneVariableBrentDMinimizer</c> implements the Brent minimization
    /// algorithm described in (1).
    /// </para>
    /// <para>
    /// To minimize a function with a gradient over a 
    /// <see cref="Bracket">Bracket</see>, use the
    /// <see cref="Minimize(Bracket, OneVariableFunction)">
    /// Minimize(Bracket, OneVariableFunction)
    /// </see> method.
    /// </para>
    /// <para>
    /// To minimuze a function with gradient over an 
    /// <see cref="Interval">Interval</see>, use the 
    /// <see cref="Minimize(OneVariableFunction, OneVariableFunction, Interval)">
    /// one of the overloaded <c>Minimze</c> methods</see> taking an Interval.
    /// </para>
    /// <para>
    /// A minimizer can be reused and it retains the setting for the maximum number
    /// of iterations and the tolerance. Likewise, an <see cref="IMinimizer.Error">error estimate</see>
    /// and the <see cref="IMinimizer.Iterations">number of iterations</see>
    /// are retained.
    /// </para>
    /// <para>
    /// <b>Required Reading:</b><br />
    /// (1) Numerical Recipes in C, Second Edition, Press et. al. (Cambridge University Press).
    /// </para>
    /// </remarks>
    [Serializable]
    public class DBrentMinimizer : MinimizerBase,
        IOneVariableDMinimizer
    {
        #region Constructors

        /// <summary>
        /// Constructs an Brent minimizer with default tolerance and maximum numebr of iterations.
        /// </summary>
        public DBrentMinimizer()
            : base(DEFAULT_TOLERANCE, DEFAULT_MAX_ITER)
        {
        }

        /// <summary>
        /// Constructs an Brent minimizer with the specified tolerance and the default maximum number of
        /// iterations.
        /// </summary>
        /// <param name="tolerance">tolerance</param>
        public DBrentMinimizer(double tolerance)
            : base(tolerance, DEFAULT_MAX_ITER)
        {
        }

        /// <summary>
        /// Constructs an Brent minimizer with the specified maximum number of iterations and the
        /// default tolerance.
        /// </summary>
        /// <param name="maxIterations">maximum number of iterations</param>
        public DBrentMinimizer(int maxIterations)
            : base(DEFAULT_TOLERANCE, maxIterations)
        {
        }

        /// <summary>
        /// Constructs an Brent minimizer with the specified tolerance and maximum
        /// number of iterations.
        /// </summary>
        /// <param name="tolerance">tolerance</param>
        /// <param name="maxIterations">maximum number of iterations</param>
        public DBrentMinimizer(double tolerance, int maxIterations)
            : base(tolerance, maxIterations)
        {
        }

        // the serialization constructor
        /// <include file='DBrentMinimizerDoc.xml' path='docs/constructor[@name="SerializationConstructor"]/*' />
        public DBrentMinimizer(System.Runtime.Serialization.SerializationInfo si,
             System.Runtime.Serialization.StreamingContext ctx)
            : base(si, ctx)
        {
        }

        // for cloning
        private DBrentMinimizer(bool ignore)
        {
        }

        #endregion Constructors

        #region ICloneable Members

        /// <include file='DBrentMinimizerDoc.xml' path='docs/method[@name="Clone"]/*' />
        public override object Clone()
        {
            // This is the same copy as the other minimizers make: settings plus last-run results.
            DBrentMinimizer bmin = new DBrentMinimizer(false);
            bmin.error_ = error_;
            bmin.tolerance_ = tolerance_;
            bmin.iter_ = iter_;
            bmin.max_ = max_;
            return bmin;
        }

        #endregion

        #region IOneVariableDMinimizer Members

        /// <include file='DBrentMinimizerDoc.xml' path='docs/method[@name="MinimizeInterval"]/*' />
        public double Minimize(OneVariableFunction f, OneVariableFunction df, Interval interval)
        {
            return Minimize(f, df, interval.Min, interval.Max);
        }
        /// <include file='DBrentMinimizerDoc.xml' path='docs/method[@name="MinimizeMinMax"]/*' />
        public double Minimize(OneVariableFunction f, OneVariableFunction df, double a, double c)
        {
            // minimize within the original interval from an interior point
            return Minimize(f, df, a, AnalysisFunctions.FindInteriorPoint(f, a, c), c);
        }
        /// <include file='DBrentMinimizerDoc.xml' path='docs/method[@name="MinimizeBracket"]/*' />
        public double Minimize(Bracket bracket, OneVariableFunction df)
        {
            return Minimize(bracket.Function, df, bracket.Lower, bracket.Interior, bracket.Upper);
        }
        /// <include file='DBrentMinimizerDoc.xml' path='docs/method[@name="MinimizeAll"]/*' />
        public double Minimize(OneVariableFunction f, OneVariableFunction df, double a, double b, double c)
        {

            bool ok1, ok2;
            double d1, d2, u1, u2, olde, u, fu, du;
            double x, w, v, fx, fw, fv, dx, dw, dv, xmin, xmax, xm, tol1, tol2;
            double e = 0.0;
            double d = 0.0;

            // The bounds are ordered, so a and c may be given either way round; b is expected to
            // lie between them.
            if (a < c)
            {
                xmin = a;
                xmax = c;
            }
            else
            {
                xmin = c;
                xmax = a;
            }

            // x is the lowest point found, w the second lowest and v the previous w. All three
            // start at b. Their function values and derivatives are cached so each point is
            // evaluated only once.
            x = b;
            w = b;
            v = b;
            fx = f.Evaluate(x);
            fw = fx;
            fv = fx;
            dx = df.Evaluate(x);
            dw = dx;
            dv = dx;

            iter_ = 0;

            // If the starting interval already meets the tolerance, the loop never runs, iter_
            // stays 0 and b is returned. A max_ of 0 gives the same result.
            error_ = CalculateError(xmin, xmax);
            // if eventually the error is less than the tolerance, we'll stop
            while (iter_ < max_ && error_ >= tolerance_)
            {
                iter_++;
                xm = 0.5 * (xmin + xmax);

                // tol1 scales the tolerance by |x| and adds Double.Epsilon so it stays above zero
                // when x is 0. For tolerance 1e-8 and x = 2, tol1 = 2e-8 and tol2 = 4e-8.
                tol1 = tolerance_ * Math.Abs(x) + Double.Epsilon;
                tol2 = 2.0 * tol1;

                // The error is taken from the bounds as they stand before this pass updates them.
                // The loop condition therefore sees bounds that are one update behind.
                error_ = CalculateError(xmin, xmax);

                // try secant steps from the derivatives if the step before last was large enough
                if (Math.Abs(e) > tol1)
                {
                    // d1 and d2 start at twice the interval width. When a secant is undefined
                    // because two derivatives are equal, the trial point then lands outside (xmin,
                    // xmax) and its ok flag comes out false.
                    d1 = 2.0 * (xmax - xmin);
                    d2 = d1;
                    // This secant step goes to where the straight line through the derivatives at
                    // w and x crosses zero. For example, x = 1, dx = 2, w = 0 and dw = -2 give d1
                    // = (0 - 1) * 2 / 4 = -0.5, so u1 = 0.5.
                    if (dw != dx) d1 = (w - x) * dx / (dx - dw);
                    if (dv != dx) d2 = (v - x) * dx / (dx - dv);
                    u1 = x + d1;
                    u2 = x + d2;
                    // A trial point is usable only if it lies strictly inside (xmin, xmax) and the
                    // step runs against the sign of the derivative at x, that is, downhill.
                    ok1 = (xmin - u1) * (u1 - xmax) > 0.0 && dx * d1 <= 0.0;
                    ok2 = (xmin - u2) * (u2 - xmax) > 0.0 && dx * d2 <= 0.0;
                    // e now holds the step from the previous pass and olde the one before it. The
                    // acceptance test below compares the new step against olde, so accepted secant
                    // steps must keep shrinking.
                    olde = e;
                    e = d;
                    // see if we can use one of the secant steps
                    if (ok1 || ok2)
                    {
                        // When both secant points qualify, the shorter step is taken.
                        if (ok1 && ok2)
                        {
                            if (Math.Abs(d1) < Math.Abs(d2))
                                d = d1;
                            else
                                d = d2;
                        }
                        else if (ok1)
                            d = d1;
                        else
                            d = d2;
                        // The step is accepted only if it is at most half
                        // of what it was two steps ago.
                        // 
                        if (Math.Abs(d) <= Math.Abs(0.5 * olde) )
                        {                        
                            // so we do x + secant step, 
                            // bad if it takes us too close to the endpoints (use 2*tol1)
                            u = x + d;
                            // A point within tol2 of either bound is replaced by a step of size
                            // tol1 in the direction of xm, to keep trial points off the bracket
                            // ends.
                            if (u - xmin < tol2 || xmax - u < tol2)
                                d = AnalysisFunctions.Sign(tol1, xm - x);

                        }
                        else  
                        {    // if it is more than half of two-steps ago, bisect the interval
                            // Bisection goes toward the downhill side. A derivative of zero or
                            // more puts the minimum left of x, so the step is half the distance to
                            // xmin; otherwise it is half the distance to xmax. e keeps the full
                            // distance so the next halving test has something to compare against.
                            if (dx >= 0.0) e = xmin - x;
                            else e = xmax - x;
                            d = 0.5 * e;
                        }
                    }
                    else
                    {   // bisect the interval
                        // This is the same bisection, used when neither secant point qualifies.
                        if (dx >= 0.0) e = xmin - x;
                        else e = xmax - x;
                        d = 0.5 * e;
                    }
                }
                else
                {        // bisect the interval
                    // This is the same bisection, used when the step before last was within tol1,
                    // so secant steps are not tried at all.
                    if (dx >= 0.0) e = xmin - x;
                    else e = xmax - x;
                    d = 0.5 * e;
                }

                // Here we decide what the next point we use will be
                // sign(tol1,d) simply forces the step size to be
                // at least the step tolerance.
                if (Math.Abs(d) >= tol1)
                {
                    u = x + d;
                    fu = f.Evaluate(u);
                }
                else
                {
                    // A step shorter than tol1 is raised to a step of size tol1 in the direction
                    // of d. If even that point is higher than fx, the minimum lies within tol1 of
                    // x. The search then stops with x as the answer and an error taken from x and
                    // u.
                    u = x + AnalysisFunctions.Sign(tol1, d);
                    fu = f.Evaluate(u);
                    if (fu > fx)
                    {
                        error_ = CalculateError(x, u);
                        break;
                    }
                }
                // The derivative at u is needed only if the search continues, so it is evaluated
                // after the stopping test above.
                du = df.Evaluate(u);

                // based on the new value of the function and derivative, 
                // refine our search interval and keep
                // the best point.

                if (fu <= fx)
                {
                    // u is at least as low as x, so x becomes the bound on the side away from u.
                    // The history shifts: v takes w, w takes x, and x takes u. fx therefore never
                    // increases.
                    if (u >= x) xmin = x;
                    else xmax = x;
                    v = w; fv = fw; dv = dw;
                    w = x; fw = fx; dw = dx;
                    x = u; fx = fu; dx = du;
                }
                else
                {
                    // u is higher than x, so x stays the best point and u becomes the bound on its
                    // own side.
                    if (u < x) xmin = u;
                    else xmax = u;
                    // u becomes the second best point if it beats w, or if w still equals x. That
                    // is the case at the start, when x, w and v all begin at b.
                    if (fu <= fw || w == x)
                    {
                        v = w; fv = fw; dv = dw;
                        w = u; fw = fu; dw = du;
                    }
                    else if (fu < fv || v == x || v == w)
                    {
                        // Otherwise u replaces v when it beats v, or when v coincides with x or w,
                        // so v does not stay a copy of another point.
                        v = u; fv = fu; dv = du;
                    }
                }
            }

            // fx is the lowest value accepted during the search, and x is where it was found.
            return x;
        }

        #endregion
    }
}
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
