/*
 * Estimates a definite integral on one interval from 21 function evaluations and measures its
 * error by comparing that result with a 10-point Gauss result that reuses ten of the same samples.
 * InitialEstimate maps the interval to its center and half-length, evaluates the center, and runs
 * the Gauss pass, which stores five symmetric pair sums in functionValues_. It then runs the
 * Kronrod pass, which appends five more pair sums, and finally derives error figures from the
 * combined ten sums. The interval fields and functionValues_ are shared state rewritten by each
 * call, so an instance should not integrate from two threads at once.
 */
using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Core {
	/// <summary>
	/// A 21 Point Gauss-Kronrod Quadrature.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The 21 Point Gauss-Kronrod quadrature uses a 10 point gauss
	/// rule (nodesG10_,weightsG10_) extended by 11 kronrod points (nodesGK21_ and the center),
	/// with the combined weights in weightsGK21_.
	/// </para>
	/// </remarks>
	[Serializable]
	public class GaussKronrod21Integrator : IIntegrator, ICloneable, ISerializable {
		/// <summary>
		/// Keys under which GetObjectData writes the two results and the serialization constructor
		/// reads them back; no other field is serialized.
		/// </summary>
		protected const string relativeErrorEstimateName = "relativeErrorEstimate";
		protected const string previousEstimateName = "previousEstimate";

		/// <summary>
		/// Constructs a new integrator.
		/// </summary>
		public GaussKronrod21Integrator() {
			// Built once so TranslateNodesToInterval can hand the mapping to Transform; it reads
			// intervalCenter_ and intervalHalfLength_ at call time.
			translate_ = new NMathFunctions.DoubleUnaryFunction( Translate );
		}

		/// <summary>
		/// Read from a <see cref="SerializationInfo"/>.
		/// </summary>
		public GaussKronrod21Integrator(SerializationInfo si, StreamingContext ctx) : this() {
			relativeErrorEstimate_ = si.GetDouble( relativeErrorEstimateName );
			previousEstimate_ = si.GetDouble( previousEstimateName );
		}

		/// <summary>
		/// Gets the error estimate of the last integration.
		/// </summary>
		public double RelativeErrorEstimate {
			get { return relativeErrorEstimate_; }
		}

		/// <summary>
		/// Gets the 10 point Gauss estimate of the last integration.
		/// </summary>
		public double PreviousEstimate {
			get { return previousEstimate_; }
		}

		/// <summary>
		/// Create a copy of a <see cref="GaussKronrod21Integrator"/>.
		/// </summary>
		public virtual object Clone() {
			// Only the two last results are copied; the working fields are refilled by the next
			// Integrate call anyway.
			GaussKronrod21Integrator temp = new GaussKronrod21Integrator();
			temp.relativeErrorEstimate_ = relativeErrorEstimate_;
			temp.previousEstimate_ = previousEstimate_;
			return temp;
		}

		/// <summary>
		/// Write to a <see cref="SerializationInfo"/>.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo si, StreamingContext ctx) {
			si.AddValue( relativeErrorEstimateName, relativeErrorEstimate_ );
			si.AddValue( previousEstimateName, previousEstimate_ );
		}

		/// <summary>
		/// Integrates <paramref name="function"/> over the interval from <paramref name="lower"/> to <paramref name="upper"/>.
		/// </summary>
		public virtual double Integrate(OneVariableFunction function, double lower, double upper) {
			return InitialEstimate(function, lower, upper);
		}

		protected double InitialEstimate(OneVariableFunction function, double lower, double upper) {
			intervalHalfLength_ = 0.5 * (upper - lower);
			intervalCenter_ = 0.5 * (upper + lower);

			functionValueAtCenter_ = function.Function( intervalCenter_ );

			// Must run before the Kronrod pass, because it resets functionValues_ to the five
			// Gauss pair sums that the Kronrod pass extends.
			previousEstimate_ = GetGauss10PointEstimate(function);

			double resultGK21 = Integrate( function, nodesGK21_, weightsGK21_ );

			GetErrorEstimates( lower, upper, resultGK21 );

			return resultGK21;
		}

		/// <summary>
		/// With the Gauss sums already in functionValues_, appends the five sums for these nodes,
		/// giving ten sums that line up with the first ten weights. The last weight is applied to
		/// the center value.
		/// </summary>
		protected double Integrate( OneVariableFunction function, DoubleVector nodes, DoubleVector weights ) {
			DoubleVector functionArguments = TranslateNodesToInterval( nodes );
			functionArguments.Transform( function.Function );

			int oldLength = functionValues_.Length;
			functionValues_.Resize( oldLength + functionArguments.Length/2 );

			// Pairs the left half with the right half reversed, so entry i is f(c - h*node_i) +
			// f(c + h*node_i).
			functionValues_[new Range(oldLength,Position.End)] =
				functionArguments[new Range(0,functionArguments.Length/2-1)] +
				functionArguments[new Range(functionArguments.Length-1,functionArguments.Length/2,-1)];

			double result = weights[weights.Length-1] * functionValueAtCenter_;

			result += NMathFunctions.Dot( functionValues_,
				weights[new Slice(0,weights.Length - 1)] );

			return intervalHalfLength_*result;
		}

		/// <summary>
		/// Maps a point on [-1, 1] to the interval; for lower 0 and upper 2, c is 1 and h is 1, so
		/// 0.9739 becomes 1.9739.
		/// </summary>
		protected double Translate( double x ) {
			return intervalCenter_ + intervalHalfLength_*x;
		}

		protected double GetGauss10PointEstimate(OneVariableFunction function) {
			DoubleVector functionArguments = TranslateNodesToInterval( nodesG10_ );
			functionArguments.Transform( function.Function );

			// Five pair sums, one per positive node, each holding both symmetric samples.
			functionValues_ = functionArguments[new Range(0,functionArguments.Length/2-1)] +
				functionArguments[new Range(functionArguments.Length-1,functionArguments.Length/2,-1)];

			return NMathFunctions.Dot( weightsG10_, functionValues_ )*intervalHalfLength_;
		}

		/// <summary>
		/// Turns the raw gap between the two estimates into an error figure. Worked example: an
		/// error of 1e-6 with a scaled estimate of 1 gives (2e-4)^1.5, about 2.83e-6. The result is
		/// never above the scaled estimate, and it is raised to 50 machine epsilons of the absolute
		/// estimate.
		/// </summary>
		protected double RescaleError( double error ) {
			error = System.Math.Abs(error);

			if (absScaledFunctionEstimate_ != 0.0 && error != 0.0) {
				double scale = System.Math.Pow(200.0*error/absScaledFunctionEstimate_,1.50);
				if (scale < 1.0)
					error = absScaledFunctionEstimate_*scale;
				else
					error = absScaledFunctionEstimate_;
			}

			// Applies the floor only when the absolute estimate is large enough that the floor
			// stays above Double.Epsilon, the smallest positive double.
			if (absFunctionEstimate_ > Double.Epsilon/(50.0*machineEpsilon) ) {
				double errorFloor = 50.0 * machineEpsilon * absFunctionEstimate_;
				if (errorFloor > error)
					error = errorFloor;
			}

			return error;
		}

		/// <summary>
		/// Builds a 10-entry vector [-n0..-n4, n4..n0] from the five positive nodes, then maps it
		/// onto the interval.
		/// </summary>
		private DoubleVector TranslateNodesToInterval( DoubleVector nodes ) {
			DoubleVector translatedNodes = new DoubleVector( 2*nodes.Length );

			translatedNodes[new Range(0,nodes.Length-1)] = -nodes;
			translatedNodes[new Range(nodes.Length,Position.End)] = nodes[new Range(Position.End,Position.Start,-1)];

			translatedNodes.Transform( translate_ );

			return translatedNodes;
		}

		private void GetErrorEstimates( double lower, double upper, double resultGK21 ) {
			DoubleVector absFunctionValues = functionValues_.Apply( NMathFunctions.AbsFunction );

			absFunctionEstimate_ =
				weightsGK21_[weightsGK21_.Length-1]*System.Math.Abs(functionValueAtCenter_);

			absFunctionEstimate_ +=
				NMathFunctions.Dot( absFunctionValues, weightsGK21_[new Slice(0,weightsGK21_.Length-1)] );

			absFunctionEstimate_ *= System.Math.Abs(intervalHalfLength_);

			// The integral divided by the interval length (2h), which is the function's mean
			// value.
			double meanValue = 0.5*resultGK21/intervalHalfLength_;

			// Each pair sum holds two samples, so twice the mean is subtracted from it.
			DoubleVector deviations =
				(functionValues_ - 2.0*meanValue);

			deviations.Transform( NMathFunctions.AbsFunction );

			absScaledFunctionEstimate_ =
				weightsGK21_[weightsGK21_.Length-1]*System.Math.Abs(functionValueAtCenter_-meanValue);

			absScaledFunctionEstimate_ +=
				NMathFunctions.Dot( deviations, weightsGK21_[new Slice(0,weightsGK21_.Length-1)] );

			absScaledFunctionEstimate_ *= System.Math.Abs(intervalHalfLength_);

			// The value is the rescaled difference between the 10-point and 21-point estimates.
			relativeErrorEstimate_ =
				RescaleError( previousEstimate_ - resultGK21 );
		}

		private NMathFunctions.DoubleUnaryFunction translate_;
		private static readonly double machineEpsilon = 2.220446049250313e-16;

		/// <summary>
		/// Only the nonnegative halves of the symmetric node sets are stored; the negative nodes
		/// are produced by mirroring.
		/// </summary>
		protected static readonly DoubleVector nodesG10_ = new DoubleVector( new double[] { 0.9739065285171717,
			0.8650633666889845,
			0.6794095682990244,
			0.4333953941292472,
			0.14887433898163122 } );
		protected static readonly DoubleVector weightsG10_ = new DoubleVector( new double[] { 0.06667134430868814,
			0.1494513491505806,
			0.21908636251598204,
			0.26926671930999635,
			0.29552422471475287} );
		protected static readonly DoubleVector nodesGK21_ = new DoubleVector( new double[] { 0.9956571630258081,
			0.9301574913557082,
			0.7808177265864169,
			0.5627571346686047,
			0.2943928627014602} );
		/// <summary>
		/// Entries 0 to 4 weight the Gauss pair sums, entries 5 to 9 weight the Kronrod pair sums,
		/// and the last entry weights the center value.
		/// </summary>
		protected static readonly DoubleVector weightsGK21_ = new DoubleVector( new double[] { 0.032558162307964725,
			0.07503967481091996,
			0.10938715880229764,
			0.13470921731147334,
			0.14773910490133849,
			0.011694638867371874,
			0.054755896574351995,
			0.0931254545836976,
			0.12349197626206584,
			0.14277593857706009,
			0.1494455540029169} );

		protected DoubleVector functionValues_;
		/// <summary>
		/// NaN until the first integration or deserialization.
		/// </summary>
		protected double relativeErrorEstimate_ = Double.NaN;
		protected double previousEstimate_ = Double.NaN;
		protected double intervalHalfLength_;
		protected double intervalCenter_;
		protected double functionValueAtCenter_;
		protected double absFunctionEstimate_;
		protected double absScaledFunctionEstimate_;
	}
}
