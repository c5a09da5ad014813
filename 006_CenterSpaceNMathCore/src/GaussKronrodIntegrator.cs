using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core {
	/// <summary>
	/// Adaptive Gauss-Kronrod quadrature over finite, semi-infinite and infinite intervals.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The interval is split into pieces, each integrated with the 21 point rule of
	/// <see cref="GaussKronrod21Integrator"/>; the piece with the largest error estimate is
	/// bisected until the summed error is at most 1e-10 of the integral, or there are 200 pieces.
	/// </para>
	/// <para>
	/// An infinite limit is first mapped onto a finite one: x = a + t/(1-t) on [0, 1) for
	/// [a, inf), x = b + t/(1+t) on (-1, 0] for (-inf, b], and x = t/(1-t^2) on (-1, 1) for
	/// the whole line. The rule never evaluates the ends of a piece.
	/// </para>
	/// </remarks>
	[Serializable]
	public class GaussKronrodIntegrator : GaussKronrod21Integrator {
		private const double tolerance = 1e-10;
		private const int maximumPieces = 200;

		/// <summary>
		/// Constructs a new integrator.
		/// </summary>
		public GaussKronrodIntegrator() {
		}

		/// <summary>
		/// Read from a <see cref="SerializationInfo"/>.
		/// </summary>
		public GaussKronrodIntegrator(SerializationInfo si, StreamingContext ctx) : base( si, ctx ) {
		}

		/// <summary>
		/// Create a copy of a <see cref="GaussKronrodIntegrator"/>.
		/// </summary>
		public override object Clone() {
			GaussKronrodIntegrator temp = new GaussKronrodIntegrator();
			temp.relativeErrorEstimate_ = relativeErrorEstimate_;
			temp.previousEstimate_ = previousEstimate_;
			return temp;
		}

		/// <summary>
		/// Integrates <paramref name="function"/> over the interval from <paramref name="lower"/> to
		/// <paramref name="upper"/>; either limit may be infinite.
		/// </summary>
		public override double Integrate(OneVariableFunction function, double lower, double upper) {
			if (lower > upper)
				return -Integrate( function, upper, lower );

			OneVariableFunction integrand = function;
			if (Double.IsNegativeInfinity( lower ) && Double.IsPositiveInfinity( upper )) {
				integrand = new OneVariableFunction( t => {
					double s = 1.0 - t*t;
					return function.Function( t/s )*(1.0 + t*t)/(s*s);
				} );
				lower = -1.0;
				upper = 1.0;
			}
			else if (Double.IsPositiveInfinity( upper )) {
				double a = lower;
				integrand = new OneVariableFunction( t => function.Function( a + t/(1.0 - t) )/((1.0 - t)*(1.0 - t)) );
				lower = 0.0;
				upper = 1.0;
			}
			else if (Double.IsNegativeInfinity( lower )) {
				double b = upper;
				integrand = new OneVariableFunction( t => function.Function( b + t/(1.0 + t) )/((1.0 + t)*(1.0 + t)) );
				lower = -1.0;
				upper = 0.0;
			}

			List<Piece> pieces = new List<Piece>();
			pieces.Add( Estimate( integrand, lower, upper ) );
			double result = pieces[0].Result;
			double error = pieces[0].Error;
			while (error > tolerance*Math.Abs( result ) && pieces.Count < maximumPieces) {
				int worst = 0;
				for (int i = 1; i < pieces.Count; i++) {
					if (pieces[i].Error > pieces[worst].Error)
						worst = i;
				}
				Piece piece = pieces[worst];
				double middle = 0.5*(piece.Lower + piece.Upper);
				pieces[worst] = Estimate( integrand, piece.Lower, middle );
				pieces.Add( Estimate( integrand, middle, piece.Upper ) );

				result = 0.0;
				error = 0.0;
				foreach (Piece p in pieces) {
					result += p.Result;
					error += p.Error;
				}
			}

			double gauss = 0.0;
			foreach (Piece p in pieces)
				gauss += p.Gauss;
			previousEstimate_ = gauss;
			relativeErrorEstimate_ = error;
			return result;
		}

		private Piece Estimate(OneVariableFunction function, double lower, double upper) {
			double result = InitialEstimate( function, lower, upper );
			return new Piece { Lower = lower, Upper = upper, Result = result, Gauss = previousEstimate_, Error = relativeErrorEstimate_ };
		}

		private struct Piece {
			public double Lower, Upper, Result, Gauss, Error;
		}
	}
}
