using System;
using CenterSpace.NMath.Core;
using Xunit;

public class NMathFunctionsTests
{
    static void Near(double expected, double actual, double tol = 1e-12)
    {
        Assert.InRange(actual, expected - tol, expected + tol);
    }

    static void NearC(FloatComplex expected, FloatComplex actual, double tol = 1e-5)
    {
        Near(expected.Real, actual.Real, tol);
        Near(expected.Imag, actual.Imag, tol);
    }

    static void Near(double[,] expected, DoubleMatrix actual, double tol = 1e-12)
    {
        Assert.Equal(expected.GetLength(0), actual.Rows);
        Assert.Equal(expected.GetLength(1), actual.Cols);
        for (int i = 0; i < actual.Rows; i++)
            for (int j = 0; j < actual.Cols; j++)
                Near(expected[i, j], actual[i, j], tol);
    }

    // Element-wise functions and statistics. v = [4 1 9 16]: mean 7.5, squared deviations
    // 12.25 + 42.25 + 2.25 + 72.25 = 129, so the sample variance is 129/3 = 43, which is also
    // (SumOfSquares - n * mean^2)/(n - 1) = (354 - 225)/3.
    [Fact]
    public void ElementWiseFunctionsAndStatisticsOfAVector()
    {
        var v = new DoubleVector("[ 4 1 9 16 ]");
        var r = NMathFunctions.Sqrt(v);
        for (int i = 0; i < 4; i++)
            Near(Math.Sqrt(v[i]), r[i]);
        Near(30, NMathFunctions.Sum(v));
        Near(7.5, NMathFunctions.Mean(v));
        Near(354, NMathFunctions.SumOfSquares(v));
        Near(43, NMathFunctions.Variance(v));
        Near(576, NMathFunctions.Product(v));
        Near(6.5, NMathFunctions.Median(v));
        Assert.Equal(3, NMathFunctions.MaxIndex(v));
        Assert.Equal(1, NMathFunctions.MinIndex(v));
        Near(16, NMathFunctions.MaxValue(v));
        Near(1, NMathFunctions.MinValue(v));

        var f = new FloatVector("[ 4 1 9 16 ]");
        Near(43, NMathFunctions.Variance(f), 1e-5);
        Near(2, NMathFunctions.Sqrt(f)[0], 1e-6);
    }

    // The principal square root has a non-negative real part: sqrt(-3 + 4i) = 1 + 2i, and
    // sqrt(-3 - 4i) = 1 - 2i; sqrt(-4) = 2i.
    [Fact]
    public void ComplexSquareRootsOfNegativeRealPartsArePrincipal()
    {
        DoubleComplex r = NMathFunctions.Sqrt(new DoubleComplex(-3, 4));
        Assert.Equal(new[] { 1.0, 2.0 }, new[] { r.Real, r.Imag });
        r = NMathFunctions.Sqrt(new DoubleComplex(-3, -4));
        Assert.Equal(new[] { 1.0, -2.0 }, new[] { r.Real, r.Imag });
        r = NMathFunctions.Sqrt(new DoubleComplex(-4, 0));
        Assert.Equal(new[] { 0.0, 2.0 }, new[] { r.Real, r.Imag });
        NearC(new FloatComplex(1, 2), NMathFunctions.Sqrt(new FloatComplex(-3, 4)));
    }

    [Fact]
    public void NaNAwareStatisticsLeaveNaNElementsOut()
    {
        // Without the NaNs: [2 4 9], mean 5, squared deviations 9 + 1 + 16 = 26, variance 13.
        var w = new DoubleVector(5);
        w[0] = 2; w[1] = double.NaN; w[2] = 4; w[3] = double.NaN; w[4] = 9;
        Assert.Equal(2.0, NMathFunctions.NaNCount(w));
        Near(15, NMathFunctions.NaNSum(w));
        Near(5, NMathFunctions.NaNMean(w));
        Near(101, NMathFunctions.NaNSumOfSquares(w));
        Near(13, NMathFunctions.NaNVariance(w));
        Near(4, NMathFunctions.NaNMedian(w));
        Assert.Equal(4, NMathFunctions.NaNMaxIndex(w));
        Assert.Equal(0, NMathFunctions.NaNMinIndex(w));
        Near(9, NMathFunctions.NaNMaxValue(w));
        Near(2, NMathFunctions.NaNMinValue(w));
        Assert.True(double.IsNaN(NMathFunctions.Sum(w)));

        var allNaN = new DoubleVector(2, double.NaN);
        Assert.True(double.IsNaN(NMathFunctions.NaNMaxValue(allNaN)));
        Assert.True(double.IsNaN(NMathFunctions.NaNMean(allNaN)));
    }

    [Fact]
    public void MagnitudeExtremesUseTheAbsoluteValueAndTheModulus()
    {
        var v = new DoubleVector("[ -7 3 -1 5 ]");
        Assert.Equal(0, NMathFunctions.MaxAbsIndex(v));
        Near(7, NMathFunctions.MaxAbsValue(v));
        Assert.Equal(2, NMathFunctions.MinAbsIndex(v));
        Near(1, NMathFunctions.MinAbsValue(v));
        Near(16, NMathFunctions.AbsSum(v));

        // Moduli 5, 6 and sqrt 2.
        var c = new FloatComplexVector("[ (3,4) (0,6) (1,1) ]");
        Assert.Equal(1, NMathFunctions.MaxAbsIndex(c));
        Assert.Equal(2, NMathFunctions.MinAbsIndex(c));
        Near(11 + Math.Sqrt(2), NMathFunctions.AbsSum(c), 1e-5);
    }

    [Fact]
    public void ComplexDotConjugatesOnlyInConjDot()
    {
        // (1+i) i + 2 (1-i) = 1 - i; conj(1+i) i + 2 (1-i) = 3 - i.
        var v = new FloatComplexVector("[ (1,1) (2,0) ]");
        var w = new FloatComplexVector("[ (0,1) (1,-1) ]");
        NearC(new FloatComplex(1, -1), NMathFunctions.Dot(v, w));
        NearC(new FloatComplex(3, -1), NMathFunctions.ConjDot(v, w));
        NearC(new FloatComplex(3, 1), NMathFunctions.Sum(v));
        NearC(new FloatComplex(2, 2), NMathFunctions.Product(v));
    }

    [Fact]
    public void SortPutsNaNLastAndLeavesTheSourceAlone()
    {
        var v = new DoubleVector(4);
        v[0] = 3; v[1] = double.NaN; v[2] = -1; v[3] = 2;
        var s = NMathFunctions.Sort(v);
        Assert.Equal(-1.0, s[0]);
        Assert.Equal(2.0, s[1]);
        Assert.Equal(3.0, s[2]);
        Assert.True(double.IsNaN(s[3]));
        Assert.Equal(3.0, v[0]);
    }

    [Fact]
    public void CumulativeSumsAndDeltasFollowTheVectorsStride()
    {
        var v = new DoubleVector("[ 1 2 3 4 ]");
        var c = NMathFunctions.CumulativeSum(v);
        Assert.Equal(new[] { 1.0, 3, 6, 10 }, c.ToArray());
        // The reversed view has stride -1: 4, 4+3, 4+3+2, 4+3+2+1.
        Assert.Equal(new[] { 4.0, 7, 9, 10 }, NMathFunctions.CumulativeSum(v.Reverse()).ToArray());
        // Differences from element one on; element zero is set to zero.
        Assert.Equal(new[] { 0.0, 2, 3, 4 }, NMathFunctions.Delta(c).ToArray());
    }

    [Fact]
    public void MatrixStatisticsWorkColumnByColumnAlsoOnATranspose()
    {
        var A = new DoubleMatrix("3x2 [ 1 10  2 20  6 30 ]");
        var sums = NMathFunctions.Sum(A);
        Near(9, sums[0]);
        Near(60, sums[1]);
        // Column 0: mean 3, squared deviations 4 + 1 + 9, variance 7; column 1: 100.
        var variances = NMathFunctions.Variance(A);
        Near(7, variances[0]);
        Near(100, variances[1]);
        // The columns of the transpose are the rows of A.
        var rowSums = NMathFunctions.Sum(A.Transpose());
        Assert.Equal(new[] { 11.0, 22, 36 }, rowSums.ToArray());
    }

    // Products, Solve, Inverse, Determinant, matrix exponential.
    // B = [4 1 0; 2 3 1; 0 1 2]: det 16, inverse [5 -2 1; -4 8 -4; 2 -4 10]/16, B [1/4 0 3/2] = [1 2 3].
    [Fact]
    public void LinearAlgebraProductsSolveInverseDeterminantAndExponential()
    {
        var A = new DoubleMatrix("2x3 [ 1 2 3  4 5 6 ]");
        var C = new DoubleMatrix("3x2 [ 7 8  9 10  11 12 ]");
        Near(new double[,] { { 58, 64 }, { 139, 154 } }, NMathFunctions.Product(A, C));
        var y = NMathFunctions.Product(A, new DoubleVector("[ 1 0 -1 ]"));
        Assert.Equal(new[] { -2.0, -2 }, y.ToArray());

        var B = new DoubleMatrix("3x3 [ 4 1 0  2 3 1  0 1 2 ]");
        Near(16, NMathFunctions.Determinant(B));
        var x = NMathFunctions.Solve(B, new DoubleVector("[ 1 2 3 ]"));
        Near(0.25, x[0]); Near(0, x[1]); Near(1.5, x[2]);
        Near(new double[,] { { 5 / 16.0, -2 / 16.0, 1 / 16.0 }, { -4 / 16.0, 8 / 16.0, -4 / 16.0 }, { 2 / 16.0, -4 / 16.0, 10 / 16.0 } },
            NMathFunctions.Inverse(B));

        // exp([0 -3; 3 0]) is the rotation by 3 radians.
        var E = NMathFunctions.Expm(new DoubleMatrix("2x2 [ 0 -3  3 0 ]"));
        Near(new double[,] { { Math.Cos(3), -Math.Sin(3) }, { Math.Sin(3), Math.Cos(3) } }, E, 1e-10);
    }

    [Fact]
    public void ProductsReadTransposedViewsAndOverwriteTheTarget()
    {
        var A = new DoubleMatrix("2x3 [ 1 2 3  4 5 6 ]");
        // A^T A through the transposed view: entry (i, j) is column i of A dotted with column j.
        var AtA = NMathFunctions.Product(A.Transpose(), A);
        Near(new double[,] { { 17, 22, 27 }, { 22, 29, 36 }, { 27, 36, 45 } }, AtA);
        var target = new DoubleMatrix(3, 3, 99.0);
        NMathFunctions.Product(A.Transpose(), A, target);
        Near(new double[,] { { 17, 22, 27 }, { 22, 29, 36 }, { 27, 36, 45 } }, target);
    }

    [Fact]
    public void ConjugateTransposeProductsMatchConjugatingTheTransposeFirst()
    {
        var A = new FloatComplexMatrix("3x2 [ (1,1) (2,0)  (0,1) (3,-1)  (1,0) (0,2) ]");
        var B = new FloatComplexMatrix("3x2 [ (1,0) (0,1)  (2,1) (1,1)  (0,-1) (4,0) ]");
        var viaConj = NMathFunctions.Product(NMathFunctions.Conj(A.Transpose()), B);
        var direct = NMathFunctions.ConjTransposeProduct(A, B);
        for (int i = 0; i < 2; i++)
            for (int j = 0; j < 2; j++)
                NearC(viaConj[i, j], direct[i, j]);

        // A^H x with x = [1 i 0]: conj(1+i) + i conj(i) = 2 - i, and 2 + i (3+i) = 1 + 3i.
        var y = NMathFunctions.ConjTransposeProduct(A, new FloatComplexVector("[ (1,0) (0,1) (0,0) ]"));
        NearC(new FloatComplex(2, -1), y[0]);
        NearC(new FloatComplex(1, 3), y[1]);
    }

    [Fact]
    public void ComplexAndSinglePrecisionSystemsAreSolvedAndInverted()
    {
        // det [1+i 2; i 3] = 3 (1+i) - 2i = 3 + i.
        var A = new FloatComplexMatrix("2x2 [ (1,1) (2,0)  (0,1) (3,0) ]");
        NearC(new FloatComplex(3, 1), NMathFunctions.Determinant(A));
        var b = new FloatComplexVector("[ (1,0) (0,2) ]");
        var x = NMathFunctions.Solve(A, b);
        var back = NMathFunctions.Product(A, x);
        NearC(b[0], back[0]);
        NearC(b[1], back[1]);
        var I = NMathFunctions.Product(A, NMathFunctions.Inverse(A));
        NearC(new FloatComplex(1, 0), I[0, 0]);
        NearC(new FloatComplex(0, 0), I[0, 1]);
        NearC(new FloatComplex(0, 0), I[1, 0]);
        NearC(new FloatComplex(1, 0), I[1, 1]);

        var F = new FloatMatrix("3x3 [ 4 1 0  2 3 1  0 1 2 ]");
        Near(16, NMathFunctions.Determinant(F), 1e-5);
        Near(1.5, NMathFunctions.Solve(F, new FloatVector("[ 1 2 3 ]"))[2], 1e-6);
    }

    [Fact]
    public void MatrixExponentialOfUnscaledAndSinglePrecisionMatrices()
    {
        // A nilpotent matrix: exp(N) = I + N.
        Near(new double[,] { { 1, 1 }, { 0, 1 } }, NMathFunctions.Expm(new DoubleMatrix("2x2 [ 0 1  0 0 ]")));
        var F = NMathFunctions.Expm(new FloatMatrix("2x2 [ 1 0  0 2 ]"));
        Near(Math.Exp(2), F[1, 1], 1e-5);
        Near(0, F[0, 1], 1e-6);
    }

    // An over-determined complex system. A = [1 0; 1 1; 1 2], y = [1, 2+i, 2-i]: the normal
    // equations A^H A x = A^H y read [3 3; 3 5] x = [5, 6-i], so x = [(7+3i)/6, (3-3i)/6].
    [Fact]
    public void FloatComplexLeastSquaresSolvesAnOverDeterminedSystem()
    {
        var A = new FloatComplexMatrix("3x2 [ (1,0) (0,0)  (1,0) (1,0)  (1,0) (2,0) ]");
        var y = new FloatComplexVector("[ (1,0) (2,1) (2,-1) ]");
        var ls = new FloatComplexLeastSquares(A, y);
        Assert.Equal(2, ls.Rank);
        Assert.Equal(2, ls.X.Length);
        NearC(new FloatComplex(7 / 6f, 0.5f), ls.X[0]);
        NearC(new FloatComplex(0.5f, -0.5f), ls.X[1]);
        // The residuals are orthogonal to the columns of A, and their squared moduli add up to the
        // residual sum of squares.
        var orth = NMathFunctions.ConjTransposeProduct(A, ls.Residuals);
        NearC(new FloatComplex(0, 0), orth[0]);
        NearC(new FloatComplex(0, 0), orth[1]);
        double rss = 0;
        for (int i = 0; i < 3; i++)
        {
            var r = y[i] - ls.Yhat[i];
            rss += r.Real * r.Real + r.Imag * r.Imag;
        }
        Near(rss, ls.ResidualSumOfSquares, 1e-5);
    }

    [Fact]
    public void LeastSquaresWithAnInterceptAddsAColumnOfOnes()
    {
        var A = new FloatComplexMatrix("3x1 [ (0,0) (1,0) (2,0) ]");
        var y = new FloatComplexVector("[ (1,0) (2,1) (2,-1) ]");
        var ls = new FloatComplexLeastSquares(A, y, true);
        Assert.Equal(2, ls.X.Length);
        NearC(new FloatComplex(7 / 6f, 0.5f), ls.X[0]);
        NearC(new FloatComplex(0.5f, -0.5f), ls.X[1]);
        NearC(ls.X[0] + ls.X[1] * 2, ls.Yhat[2]);
    }

    [Fact]
    public void LeastSquaresToleranceDropsDependentColumnsAndGivesTheMinimumNormSolution()
    {
        // Equal columns: rank 1, and of all x with x0 + x1 = 1 the smallest is [1/2 1/2].
        var A = new FloatComplexMatrix("3x2 [ (1,0) (1,0)  (2,0) (2,0)  (3,0) (3,0) ]");
        var y = new FloatComplexVector("[ (1,0) (2,0) (3,0) ]");
        var ls = new FloatComplexLeastSquares(A, y, 1e-4f);
        Assert.Equal(1, ls.Rank);
        NearC(new FloatComplex(0.5f, 0), ls.X[0]);
        NearC(new FloatComplex(0.5f, 0), ls.X[1]);
        Near(0, ls.ResidualSumOfSquares, 1e-6);
    }
}
