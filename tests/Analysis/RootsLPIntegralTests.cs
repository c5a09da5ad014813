using System;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using Xunit;

public class RootsLPIntegralTests
{
    // f(x) = x^2 - 2, root sqrt(2) in [0, 2].
    static readonly OneVariableFunction Square2 = new OneVariableFunction(x => x * x - 2);

    // Both root finders on one bracketed root.
    [Fact]
    public void RiddersAndSecantFindTheSquareRootOfTwo()
    {
        var ridders = new RiddersRootFinder(1e-10);
        Assert.Equal(Math.Sqrt(2), ridders.Find(Square2, 0.0, 2.0), 9);
        Assert.True(ridders.ToleranceMet);

        var secant = new SecantRootFinder(1e-10);
        Assert.Equal(Math.Sqrt(2), secant.Find(Square2, new Interval(0.0, 2.0, Interval.Type.Closed)), 9);
        Assert.True(secant.ToleranceMet);
        Assert.False(secant.MaxIterationsMet);
    }

    [Fact]
    public void SecantStopsAtTheIterationLimit()
    {
        // By hand from x = 2 and 0: steps to 1, 4/3, then 4/3 + 2/21 = 10/7.
        var secant = new SecantRootFinder(1e-10, 3);
        Assert.Equal(10.0 / 7.0, secant.Find(Square2, 0.0, 2.0), 12);
        Assert.Equal(3, secant.Iterations);
        Assert.True(secant.MaxIterationsMet);
        Assert.False(secant.ToleranceMet);
        Assert.Equal(2.0 / 21.0, secant.Error, 12);

        // Ridders' first estimate: 1 + 1/sqrt(1 + 4) from the midpoint 1.
        var ridders = new RiddersRootFinder(1e-10, 1);
        Assert.Equal(1 + 1 / Math.Sqrt(5), ridders.Find(Square2, 0.0, 2.0), 12);
        Assert.True(ridders.MaxIterationsMet);
    }

    [Fact]
    public void RiddersNeedsABracketUnlessAnEndIsTheRoot()
    {
        var ridders = new RiddersRootFinder();
        Assert.Throws<NMathException>(() => ridders.Find(Square2, 2.0, 3.0));
        Assert.Equal(Math.Sqrt(2), ridders.Find(new OneVariableFunction(x => x - Math.Sqrt(2)), Math.Sqrt(2), 3.0));
        Assert.Equal(0.0, ridders.Error);
    }

    // Maximize 3x + 2y with x + y <= 4, x + 3y <= 6, x <= 3, y <= 10.
    // Corners (0,0), (3,0), (3,1), (0,2): the best is (3,1) with 11.
    [Fact]
    public void SimplexSolvesABoundedProblem()
    {
        var lp = new SimplexLPSolver();
        var constraints = new DoubleMatrix(new double[,] { { 1, 1 }, { 1, 3 } });
        DoubleVector x = lp.Solve(new DoubleVector(3.0, 2.0), constraints, new DoubleVector(4.0, 6.0),
                                  2, 0, 0, new DoubleVector(3.0, 10.0));
        Assert.True(lp.IsGood);
        Assert.Equal(3.0, x[0], 10);
        Assert.Equal(1.0, x[1], 10);
        Assert.Equal(11.0, lp.OptimalValue, 10);
    }

    [Fact]
    public void SimplexReportsUnboundedAndInfeasibleProblems()
    {
        var lp = new SimplexLPSolver();
        // x - y <= 1 lets x and y grow together.
        Assert.Null(lp.Solve(new DoubleVector(1.0, 1.0), new DoubleMatrix(new double[,] { { 1, -1 } }),
                             new DoubleVector(1.0), 1, 0, 0));
        Assert.Equal(SimplexLPSolver.SolutionStatus.Unbounded, lp.Status);

        // x + y <= 1 and x + y >= 3 cannot both hold.
        Assert.Null(lp.Solve(new DoubleVector(1.0, 1.0), new DoubleMatrix(new double[,] { { 1, 1 }, { 1, 1 } }),
                             new DoubleVector(1.0, 3.0), 1, 1, 0));
        Assert.Equal(SimplexLPSolver.SolutionStatus.Infeasible, lp.Status);
        Assert.False(lp.IsGood);
    }

    // Equality rows whose artificial variables all leave the basis leave no candidate column, and
    // a reduced cost of round-off size is no reason to go on: both are optimal, not unbounded.
    [Fact]
    public void SimplexFinishesEqualityAndRoundOffProblems()
    {
        var lp = new SimplexLPSolver();
        DoubleVector x = lp.Solve(new DoubleVector(1.0, 1.0), new DoubleMatrix(new double[,] { { 1, 0 }, { 0, 1 } }),
                                  new DoubleVector(1.0, 1.0), 0, 0, 2);
        Assert.Equal(SimplexLPSolver.SolutionStatus.FiniteSolutionFound, lp.Status);
        Assert.Equal(2.0, lp.OptimalValue, 12);
        Assert.Equal(new[] { 1.0, 1.0 }, x.ToArray());

        // Maximize -3 x1 over 2x1 - x2 + x3 + 2x4 >= 4, 2x1 + x2 + 2x3 - 3x4 >= 2,
        // x2 - 2x3 + 2x4 = 6: x1 = 0 is feasible, so the optimum is 0.
        lp.Solve(new DoubleVector(-3.0, 0.0, 0.0, 0.0),
                 new DoubleMatrix(new double[,] { { 2, -1, 1, 2 }, { 2, 1, 2, -3 }, { 0, 1, -2, 2 } }),
                 new DoubleVector(4.0, 2.0, 6.0), 0, 2, 1);
        Assert.Equal(SimplexLPSolver.SolutionStatus.FiniteSolutionFound, lp.Status);
        Assert.Equal(0.0, lp.OptimalValue, 12);
    }

    [Fact]
    public void SimplexRejectsMismatchedOrBadInput()
    {
        var lp = new SimplexLPSolver();
        var c = new DoubleVector(1.0, 1.0);
        var a = new DoubleMatrix(new double[,] { { 1, 1 } });
        Assert.Throws<MismatchedSizeException>(() => lp.Solve(c, a, new DoubleVector(1.0), 1, 1, 0));
        Assert.Throws<MismatchedSizeException>(() => lp.Solve(c, a, new DoubleVector(1.0, 2.0), 1, 0, 0));
        Assert.Throws<InvalidArgumentException>(() => lp.Solve(c, a, new DoubleVector(-1.0), 1, 0, 0));
        Assert.Throws<InvalidArgumentException>(
            () => lp.Solve(c, new DoubleVector(2.0, 1.0), new DoubleVector(1.0, 3.0)));   // lower above upper
    }

    // The integral of x y over [0,2] x [0,3] is (2^2/2)(3^2/2) = 9; x + y over 0 <= y <= x <= 1 is 1/2.
    [Fact]
    public void TwoVariableIntegratorOverARectangleAndBetweenCurves()
    {
        var integrator = new TwoVariableIntegrator();
        Assert.Equal(9.0, integrator.Integrate(new MultiVariableFunction(v => v[0] * v[1]), 0, 2, 0, 3), 12);
        // The default integrators serialize with it.
        integrator = VectorMatrixTests.RoundTrip(integrator);

        var sum = new MultiVariableFunction(v => v[0] + v[1]);
        Assert.Equal(0.5, integrator.Integrate(sum, 0, 1, new OneVariableFunction(x => 0), new OneVariableFunction(x => x)), 12);
        // One constant limit: x + y over 0 <= x <= y <= 1 is 1/6 + 1/3 = 1/2.
        Assert.Equal(0.5, integrator.Integrate(sum, 0, 1, new OneVariableFunction(x => x), 1.0), 12);
    }

    // Improper limits: the default integrators map infinite ranges onto finite ones.
    [Fact]
    public void TwoVariableIntegratorOverInfiniteRanges()
    {
        var integrator = new TwoVariableIntegrator();
        var exp = new MultiVariableFunction(v => Math.Exp(-v[0] - v[1]));
        Assert.Equal(1.0, integrator.Integrate(exp, 0, double.PositiveInfinity, 0, double.PositiveInfinity), 8);
        var gauss = new MultiVariableFunction(v => Math.Exp(-(v[0] * v[0] + v[1] * v[1])));
        double plane = integrator.Integrate(gauss, double.NegativeInfinity, double.PositiveInfinity,
            double.NegativeInfinity, double.PositiveInfinity);
        Assert.True(Math.Abs(plane - Math.PI) < 1e-8 * Math.PI, plane.ToString("R"));
    }

    [Fact]
    public void TwoVariableIntegratorNeedsTwoSeparateIntegrators()
    {
        var gk = new GaussKronrod21Integrator();
        Assert.Throws<InvalidArgumentException>(() => new TwoVariableIntegrator(gk, gk));
        var integrator = new TwoVariableIntegrator(gk);   // the dy integrator is a clone
        Assert.Throws<InvalidArgumentException>(() => integrator.DyIntegrator = gk);
    }
}
