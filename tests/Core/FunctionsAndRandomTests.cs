using System;
using CenterSpace.NMath.Core;
using Xunit;

public class FunctionsAndRandomTests
{
    // Both integrators on a OneVariableFunction.
    [Fact]
    public void IntegratorsIntegrateAOneVariableFunction()
    {
        var sin = new OneVariableFunction(new NMathFunctions.DoubleUnaryFunction(Math.Sin));
        var romberg = new RombergIntegrator(1e-10);
        Assert.Equal(2.0, romberg.Integrate(sin, 0, Math.PI), 9);   // -cos from 0 to pi
        Assert.True(romberg.ToleranceMet);
        // The tableau holds every row up to Order; its last diagonal entry is the result.
        Assert.Equal(romberg.Order + 1, romberg.Tableau.Rows);
        Assert.Equal(romberg.RombergEstimate, romberg.Tableau[romberg.Order, romberg.Order]);

        var exp = new OneVariableFunction(new NMathFunctions.DoubleUnaryFunction(Math.Exp));
        var gk = new GaussKronrod21Integrator();
        Assert.Equal(Math.E - 1, gk.Integrate(exp, 0, 1), 13);
        Assert.Equal(Math.E - 1, gk.PreviousEstimate, 13);           // the 10-point Gauss value
    }

    // sqrt(x) on [0, 1] = 2/3: one 21-point panel misses by about 1e-5; the adaptive
    // integrator bisects toward 0 until its error estimate meets its tolerance.
    [Fact]
    public void GaussKronrodIntegratorRefinesWhereOnePanelIsNotEnough()
    {
        var sqrt = new OneVariableFunction(new NMathFunctions.DoubleUnaryFunction(Math.Sqrt));
        Assert.True(Math.Abs(new GaussKronrod21Integrator().Integrate(sqrt, 0, 1) - 2.0 / 3) > 1e-7);
        var gk = new GaussKronrodIntegrator();
        Assert.True(Math.Abs(gk.Integrate(sqrt, 0, 1) - 2.0 / 3) < 1e-10 * 2.0 / 3);
        Assert.True(gk.RelativeErrorEstimate <= 1e-10 * 2.0 / 3);
    }

    [Fact]
    public void RombergSimpsonColumnIsExactForACubicAndOrderIsCappedAtTheMaximum()
    {
        var cube = new OneVariableFunction(x => x * x * x);
        // The tolerance can't be met in one refinement, and the maximum order stops it there.
        var romberg = new RombergIntegrator(1e-12, 1);
        Assert.Equal(4.0, romberg.Integrate(cube, 0, 2), 12);       // x^4/4 at 2
        Assert.Equal(1, romberg.Order);
        Assert.False(romberg.ToleranceMet);
        Assert.Equal(4.0, romberg.SimpsonEstimate, 12);
        // 2 panels, h = 1: the trapezoid error is h^2/12 * (f'(2) - f'(0)) = 1/12 * 12.
        Assert.Equal(5.0, romberg.TrapezoidEstimate, 12);
        // Tolerance zero still refines: the second row's extrapolation is exact for a cubic.
        var exact = new RombergIntegrator(0.0, 3);
        Assert.Equal(4.0, exact.Integrate(cube, 0, 2));
        Assert.Equal(2, exact.Order);
    }

    [Fact]
    public void RiddersDifferentiatesAOneVariableFunction()
    {
        var sin = new OneVariableFunction(new NMathFunctions.DoubleUnaryFunction(Math.Sin));
        var ridders = new RiddersDifferentiator();
        Assert.Equal(Math.Cos(1.0), ridders.Differentiate(sin, 1.0), 10);
        Assert.True(ridders.ToleranceMet);
    }

    [Fact]
    public void RiddersWithMaximumOrderOneGivesThePlainCentralDifference()
    {
        var sin = new OneVariableFunction(new NMathFunctions.DoubleUnaryFunction(Math.Sin));
        var ridders = new RiddersDifferentiator(1e-8, 1);
        Assert.Equal((Math.Sin(1.1) - Math.Sin(0.9)) / 0.2, ridders.Differentiate(sin, 1.0), 14);
    }

    [Fact]
    public void UniformDeviatesAreBoundedReproducibleAndFillMatrices()
    {
        var a = new RandGenUniform(2, 5, 42);
        var b = new RandGenUniform(2, 5, 42);
        var c = new RandGenUniform(2, 5, 43);
        bool differs = false;
        for (int i = 0; i < 1000; i++)
        {
            double x = a.Next();
            Assert.InRange(x, 2.0, 5.0);
            Assert.Equal(x, b.Next());
            differs |= x != c.Next();
        }
        Assert.True(differs);
        // The deviates are MT19937's: seeded with 5489 it gives 3499211612 and 581869302 first,
        // and the 53-bit double made from them is (3499211612 >> 5) * 2^-27 + (581869302 >> 6) * 2^-53.
        double expected = ((3499211612u >> 5) * 67108864.0 + (581869302u >> 6)) / 9007199254740992.0;
        Assert.Equal(expected, new RandGenUniform(0, 1, 5489).Next(), 15);

        var m1 = new DoubleMatrix(3, 4, new RandGenUniform(-1, 1, 7));
        var m2 = new DoubleMatrix(3, 4, new RandGenUniform(-1, 1, 7));
        var f = new FloatMatrix(3, 4, new RandGenUniform(-1, 1, 7));
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 4; j++)
            {
                Assert.InRange(m1[i, j], -1.0, 1.0);
                Assert.Equal(m1[i, j], m2[i, j]);
                Assert.Equal((float)m1[i, j], f[i, j]);
            }
    }

    [Fact]
    public void UniformBoundsAreReorderedAndEqualBoundsRejected()
    {
        var r = new RandGenUniform(5, 2, 1);
        Assert.Equal(2, r.LowerBound);
        Assert.Equal(5, r.UpperBound);
        Assert.Throws<InvalidArgumentException>(() => new RandGenUniform(3, 3));
    }

    // Error paths of NMathFunctions' Solve, Inverse and Determinant.
    [Fact]
    public void SolveRejectsAMismatchedRightHandSide()
    {
        var A = new DoubleMatrix("2x2 [ 4 1  2 3 ]");
        Assert.Throws<MismatchedSizeException>(() => NMathFunctions.Solve(A, new DoubleVector("[ 1 2 3 ]")));
        Assert.Throws<MismatchedSizeException>(() => NMathFunctions.Solve(A, new DoubleMatrix(3, 1)));
    }

    [Fact]
    public void NonSquareMatricesAreRejected()
    {
        var A = new DoubleMatrix("2x3 [ 1 2 3  4 5 6 ]");
        Assert.Throws<MatrixNotSquareException>(() => NMathFunctions.Inverse(A));
        Assert.Throws<MatrixNotSquareException>(() => NMathFunctions.Determinant(A));
        Assert.Throws<MatrixNotSquareException>(() => NMathFunctions.Solve(A, new DoubleVector("[ 1 2 ]")));
    }

    [Fact]
    public void SingularMatricesCannotBeSolvedOrInvertedAndHaveDeterminantZero()
    {
        var A = new DoubleMatrix("2x2 [ 1 2  2 4 ]");   // second row is twice the first
        Assert.Throws<SingularMatrixException>(() => NMathFunctions.Solve(A, new DoubleVector("[ 1 2 ]")));
        Assert.Throws<SingularMatrixException>(() => NMathFunctions.Inverse(A));
        Assert.Equal(0.0, NMathFunctions.Determinant(A));

        var C = new FloatComplexMatrix("2x2 [ (1,1) (2,2)  (1,0) (2,0) ]");
        Assert.Throws<SingularMatrixException>(() => NMathFunctions.Inverse(C));
        Assert.Equal(new FloatComplex(0, 0), NMathFunctions.Determinant(C));
    }
}
