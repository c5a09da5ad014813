/*
 * Produces uniform deviates over a stored interval. Each draw scales a base deviate from the
 * delegate held by the base class by the interval length, shifts it by the lower bound, then
 * clamps it into the bounds. Constructors take either a new RandGenMTwist, seeded or not, or a
 * caller's delegate. Every bound change goes through SetRange or the property setters, which keep
 * lowerBound_ at or below upperBound_ and recompute intervalLength_.
 */
using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core;

[Serializable]
public class RandGenUniform : RandomNumberGenerator {
    //
    // Member variables
    //
    private const string LowerBoundName = "LowerBound";
    private const string UpperBoundName = "UpperBound";

    // support of interval
    private static double DEFAULT_LOWER_BOUND = 0.0, DEFAULT_UPPER_BOUND = 1.0;
    /// <summary>
    /// Kept ordered so that lowerBound_ &lt;= upperBound_; intervalLength_ caches their difference
    /// and must be recomputed after any change, because Next reads it directly.
    /// </summary>
    private double lowerBound_, upperBound_;

    private double intervalLength_;

    //
    // Constructors
    //

    // Standard interval rand_ is supported on the interval [0,1]
    public RandGenUniform()
        : this(DEFAULT_LOWER_BOUND, DEFAULT_UPPER_BOUND) {
    }

    public RandGenUniform(int seed)
        : this(DEFAULT_LOWER_BOUND, DEFAULT_UPPER_BOUND, seed) {
    }

    public RandGenUniform(double lowerBound, double upperBound)
        : this(lowerBound, upperBound, new UniformRandomNumber(new RandGenMTwist().NextDouble)) {
    }

    public RandGenUniform(double lowerBound, double upperBound, int seed)
        : this(lowerBound, upperBound, new UniformRandomNumber(new RandGenMTwist(seed).NextDouble)) {
    }

    // Interval-based constructors
    public RandGenUniform(Interval interval)
        : base(new UniformRandomNumber(new RandGenMTwist().NextDouble)) => SetRange(interval);

    public RandGenUniform(Interval interval, int seed)
        : base(new UniformRandomNumber(new RandGenMTwist(seed).NextDouble)) => SetRange(interval);

    public RandGenUniform(UniformRandomNumber rand)
        : this(DEFAULT_LOWER_BOUND, DEFAULT_UPPER_BOUND, rand) {
    }

    public RandGenUniform(double lowerBound, double upperBound, UniformRandomNumber rand)
        : base(rand) => SetRange(lowerBound, upperBound);

    public RandGenUniform(SerializationInfo si, StreamingContext ctx)
        : base(si, ctx) => SetRange(si.GetDouble(LowerBoundName), si.GetDouble(UpperBoundName));

    //	 Accessors

    public double LowerBound
    {
        get => lowerBound_;
        // A value above the current upper bound swaps the roles: with [0,1], setting LowerBound =
        // 3 yields [1,3].
        set {
            if (value > upperBound_) {
                double tmp = upperBound_;
                upperBound_ = value;
                lowerBound_ = tmp;
            }
            else {
                lowerBound_ = value;
            }

            intervalLength_ = upperBound_ - lowerBound_;
        }
    }

    public double UpperBound
    {
        get => upperBound_;
        // A value at or below the lower bound becomes the new lower bound, and the old lower bound
        // becomes the upper: with [2,5], setting UpperBound = 1 yields [1,2]. Unlike SetRange, an
        // equal value does not throw.
        set {
            if (value > lowerBound_) {
                upperBound_ = value;
            }
            else {
                double tmp = lowerBound_;
                lowerBound_ = value;
                upperBound_ = tmp;
            }

            intervalLength_ = upperBound_ - lowerBound_;
        }
    }

    /// <summary>
    /// The parameterless constructor's fresh generator is replaced by a copy of this delegate.
    /// Delegate.Clone copies the delegate but not the object it targets, so both instances draw
    /// from that same source.
    /// </summary>
    public override object Clone() {
        RandGenUniform r = new RandGenUniform {
            UniformDeviateMethod = (UniformRandomNumber)((Delegate)rand_).Clone()
        };

        r.SetRange(lowerBound_, upperBound_);
        return r;
    }

    public double Next() {
        // With bounds [2,5] and a base deviate of 0.5: 3 * 0.5 + 2 = 3.5.
        double rnd = intervalLength_ * rand_() + lowerBound_;

        // make sure we get exactly the boundary points
        if (rnd > upperBound_) {
            return upperBound_;
        }

        if (rnd < lowerBound_) {
            return lowerBound_;
        }

        return rnd;
    }

    // returns a pseudo random number, uniformly distributed
    // over the range lowerBound_ through upperBound_
    public override double NextDouble() => Next();

    /// <summary>
    /// C# evaluates arguments left to right, so the first draw becomes the real part and the second
    /// the imaginary part.
    /// </summary>
    public override DoubleComplex NextDoubleComplex() => new DoubleComplex(Next(), Next());

    /// <summary>
    /// Overwrites every element in index order with one draw each; an empty array is left
    /// untouched.
    /// </summary>
    public override void Fill(double[] v) {
        for (int i = 0; i < v.Length; i++) {
            v[i] = Next();
        }
    }

    public override void GetObjectData(SerializationInfo si, StreamingContext ctx) {
        base.GetObjectData(si, ctx);
        si.AddValue(LowerBoundName, lowerBound_);
        si.AddValue(UpperBoundName, upperBound_);
    }

    /// <summary>
    /// Arguments may come in either order and are stored sorted. Equal bounds throw, and so does a
    /// NaN bound, since both comparisons are then false.
    /// </summary>
    public RandGenUniform SetRange(double lowerBound, double upperBound) {
        if (lowerBound < upperBound) {
            lowerBound_ = lowerBound;
            upperBound_ = upperBound;
        }
        else if (upperBound < lowerBound) {
            lowerBound_ = upperBound;
            upperBound_ = lowerBound;
        }
        else {
            throw new InvalidArgumentException("Upper and lower bounds for uniform deviates are equal.");
        }

        intervalLength_ = upperBound_ - lowerBound_;

        return this; // for cascaded methods
    }

    // Interval override

    public RandGenUniform SetRange(Interval interval) {
        // Open ends are pulled inward by double.Epsilon before ordering. Any interval type other
        // than the three tested here falls through to the both-open case at the end.
        if (interval.IntervalType.Equals(Interval.Type.Closed)) {
            return SetRange(interval.Min, interval.Max);
        }

        if (interval.IntervalType.Equals(Interval.Type.ClosedOpen)) {
            return SetRange(interval.Min, interval.Max - double.Epsilon);
        }

        if (interval.IntervalType.Equals(Interval.Type.OpenClosed)) {
            return SetRange(interval.Min + double.Epsilon, interval.Max);
        }

        return SetRange(interval.Min + double.Epsilon, interval.Max - double.Epsilon);
    }
}
