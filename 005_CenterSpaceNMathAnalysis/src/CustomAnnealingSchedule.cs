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
