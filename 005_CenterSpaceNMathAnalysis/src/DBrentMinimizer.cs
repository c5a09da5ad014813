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
