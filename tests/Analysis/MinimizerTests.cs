using System;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using Xunit;

public class MinimizerTests
{
    // f(x) = (x - 2)^2 + 1: minimum 1 at x = 2, f'(x) = 2(x - 2).
    static readonly OneVariableFunction Parabola = new OneVariableFunction(x => (x - 2) * (x - 2) + 1);
    static readonly OneVariableFunction DParabola = new OneVariableFunction(x => 2 * (x - 2));

    // f(x, y) = (x - 1)^2 + 2 (y + 2)^2: minimum 0 at (1, -2).
    static readonly MultiVariableFunction Bowl =
        new MultiVariableFunction(v => (v[0] - 1) * (v[0] - 1) + 2 * (v[1] + 2) * (v[1] + 2));
    static readonly MultiVariableFunction[] DBowl =
    {
        new MultiVariableFunction(v => 2 * (v[0] - 1)),
        new MultiVariableFunction(v => 4 * (v[1] + 2)),
    };

    // Bracket the minimum from two points, then Brent and derivative Brent inside it.
    [Fact]
    public void BracketThenBrentAndDBrentFindTheOneVariableMinimum()
    {
        var bracket = new Bracket(Parabola, 0.0, 1.0);
        Assert.True(bracket.Lower < 2.0 && 2.0 < bracket.Upper);
        // The parabola through three points of a parabola has its vertex at the minimum.
        Assert.Equal(2.0, bracket.Interior, 12);
        Assert.True(bracket.FInterior <= bracket.FLower && bracket.FInterior <= bracket.FUpper);

        var brent = new BrentMinimizer();
        Assert.Equal(2.0, brent.Minimize(bracket), 6);
        Assert.True(brent.Iterations < brent.MaxIterations);

        Assert.Equal(2.0, new DBrentMinimizer().Minimize(bracket, DParabola), 6);
        // Two endpoints only: an interior point is searched for first.
        Assert.Equal(2.0, new BrentMinimizer().Minimize(Parabola, -1.0, 6.0), 6);
    }

    // The four multi-variable minimizers on one quadratic bowl.
    [Fact]
    public void MultiVariableMinimizersFindTheMinimumOfABowl()
    {
        var start = new DoubleVector(0.0, 0.0);

        var powell = new PowellMinimizer();
        AssertAt(1, -2, powell.Minimize(Bowl, (DoubleVector)start.Clone()));
        Assert.True(powell.ToleranceMet);

        AssertAt(1, -2, new VariableMetricMinimizer().Minimize(Bowl, DBowl, (DoubleVector)start.Clone()));
        AssertAt(1, -2, new ConjugateGradientMinimizer().Minimize(Bowl, DBowl, (DoubleVector)start.Clone()));

        var simplex = new DownhillSimplexMinimizer(1e-10, 2000);
        AssertAt(1, -2, simplex.Minimize(Bowl, (DoubleVector)start.Clone()));
        Assert.True(simplex.ToleranceMet);
    }

    // Annealing over three temperatures, ending at zero, with the history kept.
    [Fact]
    public void AnnealingMinimizerCoolsToTheMinimumAndKeepsAHistory()
    {
        var schedule = new CustomAnnealingSchedule(new[] { 100, 100, 400 }, 1.0, 0.1, 0.0);
        var annealer = new AnnealingMinimizer(schedule) { KeepHistory = true, RandomNumberGenerator = new RandGenMTwist(7) };

        DoubleVector min = annealer.Minimize(Bowl, new DoubleVector(4.0, 3.0));
        AssertAt(1, -2, min, 3);
        Assert.True(annealer.ToleranceMet);

        AnnealingHistory history = annealer.History;
        Assert.Equal(3, history.Steps.Count);
        Assert.Equal(new[] { 1.0, 0.1, 0.0 }, history.Temperatures.ToArray());
        Assert.Equal(new[] { 100, 100, 400 }, history.MaximumIterations);
        for (int i = 0; i < 3; i++)
            Assert.True(history.Iterations[i] <= history.MaximumIterations[i]);

        // The schedule is reset after a run, so the same seed gives the same answer again.
        annealer.RandomNumberGenerator = new RandGenMTwist(7);
        Assert.Equal(min.ToArray(), annealer.Minimize(Bowl, new DoubleVector(4.0, 3.0)).ToArray());
    }

    [Fact]
    public void CustomScheduleSpreadsATotalAndRejectsBadSchedules()
    {
        var schedule = new CustomAnnealingSchedule(new[] { 1, 1, 1 }, 5.0, 1.0, 0.0) { TotalIterations = 10 };
        Assert.Equal(new[] { 3, 3, 4 }, schedule.Iterations);   // remainder to the last step
        Assert.Equal(3, schedule.Steps);

        Assert.Throws<InvalidArgumentException>(() => new CustomAnnealingSchedule(10, 5.0, 1.0));   // last not zero
        Assert.Throws<InvalidArgumentException>(() => new CustomAnnealingSchedule(10, 5.0, -1.0, 0.0));
        Assert.Throws<MismatchedSizeException>(() => new CustomAnnealingSchedule(new[] { 1, 2 }, 1.0, 0.5, 0.0));

        var clone = (CustomAnnealingSchedule)new CustomAnnealingSchedule(new[] { 10, 10 }, new[] { 1.0, 0.0 }, 1e-3).Clone();
        Assert.Equal(1e-3, clone.Tolerance);
    }

    // Brent keeps the step before last between iterations, so parabolic steps follow each other;
    // DBrent's "stay off the ends" nudge steps toward the current midpoint. Both need far fewer
    // iterations than golden sections.
    [Fact]
    public void BrentAndDBrentTakeSuccessiveParabolicSteps()
    {
        var quartic = new OneVariableFunction(x => x * x * x * x - 3 * x + 1);   // minimum at (3/4)^(1/3)
        var brent = new BrentMinimizer();
        Assert.Equal(Math.Pow(0.75, 1.0 / 3), brent.Minimize(quartic, 0.0, 2.0), 6);
        Assert.True(brent.Iterations <= 12);

        var g = new OneVariableFunction(x => Math.Pow(x + 0.1156, 2) + 0.413 * Math.Pow(x + 0.1156, 4) + 1.4 * Math.Sin(1.047 * x));
        var dg = new OneVariableFunction(x => 2 * (x + 0.1156) + 4 * 0.413 * Math.Pow(x + 0.1156, 3) + 1.4 * 1.047 * Math.Cos(1.047 * x));
        var dbrent = new DBrentMinimizer(1e-6, 200);
        double min = dbrent.Minimize(g, dg, -4.49, 2.176, 3.214);
        Assert.Equal(0.0, dg.Evaluate(min), 5);
        Assert.True(dbrent.Iterations <= 15);
    }

    // When the iteration budget runs out, the simplex's best vertex is the answer.
    [Fact]
    public void DownhillSimplexReturnsItsBestVertexWhenTheBudgetRunsOut()
    {
        var rosenbrock = new MultiVariableFunction(v => 100 * Math.Pow(v[1] - v[0] * v[0], 2) + Math.Pow(1 - v[0], 2));
        var simplex = new DoubleMatrix("3x2 [ -1.2 1  -0.2 1  -1.2 2 ]");
        var minimizer = new DownhillSimplexMinimizer(1e-10, 20);
        double found = rosenbrock.Evaluate(minimizer.Minimize(rosenbrock, simplex));
        Assert.Equal(20, minimizer.Iterations);
        for (int i = 0; i < 3; i++)
            Assert.True(found <= rosenbrock.Evaluate(simplex.Row(i)));
    }

    // Error paths: points out of order, no interior point, mismatched sizes.
    [Fact]
    public void BadIntervalsAndMismatchedSizesThrow()
    {
        Assert.Throws<InvalidArgumentException>(() => new Bracket(Parabola, 1.0, 0.0));
        // f is increasing on [3, 5], so no interior point lies below both ends.
        Assert.Throws<NMathException>(() => new BrentMinimizer().Minimize(Parabola, 3.0, 5.0));

        var start = new DoubleVector(0.0, 0.0);
        Assert.Throws<MismatchedSizeException>(() => new PowellMinimizer().Minimize(Bowl, start, new DoubleMatrix(3, 3)));
        Assert.Throws<MismatchedSizeException>(
            () => new DownhillSimplexMinimizer().Minimize(Bowl, start, new DoubleVector(1.0, 1.0, 1.0)));
    }

    // The variable-metric update of the inverse Hessian is what carries it along Rosenbrock's
    // curved valley; steepest descent alone is still far off after the iteration limit.
    [Fact]
    public void VariableMetricMinimizerFollowsRosenbrocksValley()
    {
        var rosenbrock = new MultiVariableFunction(v => 100 * Math.Pow(v[1] - v[0] * v[0], 2) + Math.Pow(1 - v[0], 2));
        var gradient = new[]
        {
            new MultiVariableFunction(v => -400 * v[0] * (v[1] - v[0] * v[0]) - 2 * (1 - v[0])),
            new MultiVariableFunction(v => 200 * (v[1] - v[0] * v[0])),
        };
        var minimizer = new VariableMetricMinimizer();
        AssertAt(1, 1, minimizer.Minimize(rosenbrock, gradient, new DoubleVector(-1.2, 1.0)), 4);
        Assert.True(minimizer.Iterations < minimizer.MaxIterations);

        // Himmelblau's function from (-4, 4) meets negative curvature on the way; the update is
        // skipped there, so the estimate stays positive definite and every step goes downhill.
        var himmelblau = new MultiVariableFunction(v => Math.Pow(v[0] * v[0] + v[1] - 11, 2) + Math.Pow(v[0] + v[1] * v[1] - 7, 2));
        var dHimmelblau = new[]
        {
            new MultiVariableFunction(v => 4 * v[0] * (v[0] * v[0] + v[1] - 11) + 2 * (v[0] + v[1] * v[1] - 7)),
            new MultiVariableFunction(v => 2 * (v[0] * v[0] + v[1] - 11) + 4 * v[1] * (v[0] + v[1] * v[1] - 7)),
        };
        Assert.Equal(0.0, himmelblau.Evaluate(minimizer.Minimize(himmelblau, dHimmelblau, new DoubleVector(-4.0, 4.0))), 6);
    }

    static void AssertAt(double x, double y, DoubleVector v, int precision = 5)
    {
        Assert.Equal(x, v[0], precision);
        Assert.Equal(y, v[1], precision);
    }
}
