/*
 * Checks the factorization routines of MatrixFunctions (Solve, Inverse, Determinant,
 * ConditionNumber) on small triangular, general, symmetric, Hermitian, band and tridiagonal
 * matrices. The expected answers are worked out by hand in the comments beside each fixture. The
 * file then covers the SVD servers, the SVD and Cholesky least squares classes, and the exceptions
 * raised for non-square, mismatched, indefinite and singular input. Shared static arrays are
 * turned into fresh library objects by DM, FM, DV, FV and their complex counterparts. Each Near
 * helper reads results back one element at a time through an index delegate. Float cases reuse the
 * double fixtures narrowed to float, at looser tolerances (1e-5, 1e-4 or 4 decimal places).
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using Xunit;

/// <summary>
/// Holds no instance state: each [Fact] builds its own matrices from the static fixtures below.
/// </summary>
public class FactorizationTests
{
    // B = [4 1 0; 2 3 1; 0 1 2] (not symmetric): det 16, inv = [5 -2 1; -4 8 -4; 2 -4 10]/16,
    // B*[1/4, 0, 3/2] = [1, 2, 3]; ||B||1 = 6, ||inv||1 = 15/16, ||B||inf = 6, ||inv||inf = 1.
    static readonly double[,] B = { { 4, 1, 0 }, { 2, 3, 1 }, { 0, 1, 2 } };
    /// <summary>
    /// Pairs with the right side DV(1, 2, 3), or FV(1, 2, 3), in the B tests; changing either one
    /// means recomputing the other.
    /// </summary>
    static readonly double[] Bx = { 0.25, 0, 1.5 };
    /// <summary>
    /// Written as sixteenths so each entry is the double nearest the exact fraction given above.
    /// </summary>
    static readonly double[,] BInv = { { 5 / 16.0, -2 / 16.0, 1 / 16.0 }, { -4 / 16.0, 8 / 16.0, -4 / 16.0 }, { 2 / 16.0, -4 / 16.0, 10 / 16.0 } };
    // S = [4 1 0; 1 3 1; 0 1 2] (symmetric positive definite): det 18,
    // inv = [5 -2 1; -2 8 -4; 1 -4 11]/18, S*[2, 1, 13]/9 = [1, 2, 3]; cond1 = 5 * 16/18.
    static readonly double[,] S = { { 4, 1, 0 }, { 1, 3, 1 }, { 0, 1, 2 } };
    /// <summary>
    /// Pairs with the right side DV(1, 2, 3) in the S tests; as a check, S*[2, 1, 13] = [9, 18,
    /// 27], which is 9 times [1, 2, 3].
    /// </summary>
    static readonly double[] Sx = { 2 / 9.0, 1 / 9.0, 13 / 9.0 };
    /// <summary>
    /// The absolute column sums of this inverse are 8, 14 and 16 eighteenths, which gives the
    /// ||inv||1 = 16/18 used in cond1.
    /// </summary>
    static readonly double[,] SInv = { { 5 / 18.0, -2 / 18.0, 1 / 18.0 }, { -2 / 18.0, 8 / 18.0, -4 / 18.0 }, { 1 / 18.0, -4 / 18.0, 11 / 18.0 } };

    /// <summary>
    /// Every structured double matrix in these tests is built from a dense matrix made here.
    /// </summary>
    static DoubleMatrix DM(double[,] a) { return new DoubleMatrix(a); }
    /// <summary>
    /// Allocates a float array of the same shape, then narrows each entry; the integer fixtures
    /// used with it are exact in float.
    /// </summary>
    static FloatMatrix FM(double[,] a)
    {
        FloatMatrix m = new FloatMatrix(new float[a.GetLength(0), a.GetLength(1)]);
        for (int i = 0; i < a.GetLength(0); i++)
            for (int j = 0; j < a.GetLength(1); j++)
                m[i, j] = (float) a[i, j];
        return m;
    }
    /// <summary>
    /// params lets callers write DV(1, 2, 3), and the vector length is the argument count, so DV(1,
    /// 2) yields the wrong-sized right sides of the mismatch test.
    /// </summary>
    static DoubleVector DV(params double[] x)
    {
        DoubleVector v = new DoubleVector(x.Length);
        for (int i = 0; i < x.Length; i++) v[i] = x[i];
        return v;
    }
    /// <summary>
    /// Float counterpart of DV; each value is narrowed to float.
    /// </summary>
    static FloatVector FV(params double[] x)
    {
        FloatVector v = new FloatVector(x.Length);
        for (int i = 0; i < x.Length; i++) v[i] = (float) x[i];
        return v;
    }
    // Tridiagonal storage: three entries per column (superdiagonal, diagonal, subdiagonal).
    static FloatTriDiagMatrix FTri(double[,] a)
    {
        // Column j occupies slots 3j to 3j+2, and row i of that column lands at offset i - j + 1:
        // 0 superdiagonal, 1 diagonal, 2 subdiagonal. For B, entry (1, 2) goes to 3*2 + 1 - 2 + 1
        // = 6. Slot 0 (above row 0) and slot 8 (below row 2) are never written, and the loops
        // handle 3 by 3 input only.
        FloatVector d = new FloatVector(9);
        for (int j = 0; j < 3; j++)
            for (int i = Math.Max(0, j - 1); i <= Math.Min(2, j + 1); i++)
                d[3 * j + i - j + 1] = (float) a[i, j];
        return new FloatTriDiagMatrix(d, 3, 3);
    }

    /// <summary>
    /// Calls the delegate once per index, so a lambda such as i =&gt; Solve(...)[i] repeats the
    /// whole solve for each element; a double third argument selects xUnit's absolute-tolerance
    /// overload.
    /// </summary>
    static void Near(double[] expected, Func<int, double> actual, double tol)
    {
        for (int i = 0; i < expected.Length; i++)
            Assert.Equal(expected[i], actual(i), tol);
    }
    /// <summary>
    /// Matrix form of the above; the expected array's shape decides how many entries are read.
    /// </summary>
    static void Near(double[,] expected, Func<int, int, double> actual, double tol)
    {
        for (int i = 0; i < expected.GetLength(0); i++)
            for (int j = 0; j < expected.GetLength(1); j++)
                Assert.Equal(expected[i, j], actual(i, j), tol);
    }

    // U = [1 1 1; 0 1 0; 0 0 1]: inv = [1 -1 -1; 0 1 0; 0 0 1], det 1; ||U||1 = 2, ||inv||1 = 2,
    // ||U||inf = 3, ||inv||inf = 3, so cond1 = 4 and condinf = 9; the lower transpose swaps them.
    [Fact]
    public void TriangularMatricesSolveInvertAndGiveConditionNumbersInEitherNorm()
    {
        // Back substitution on U*x = [4, 2, 3] gives x2 = 3, x1 = 2, then x0 = 4 - 2 - 3 = -1,
        // which is compared exactly with no tolerance.
        var U = new DoubleUpperTriMatrix(DM(new double[,] { { 1, 1, 1 }, { 0, 1, 0 }, { 0, 0, 1 } }));
        Assert.Equal(new[] { -1.0, 2, 3 }, MatrixFunctions.Solve(U, DV(4, 2, 3)).ToArray());
        Assert.Equal(-1.0, MatrixFunctions.Inverse(U)[0, 2]);
        Assert.Equal(1.0, MatrixFunctions.Determinant(U));
        // An integer third argument is xUnit's decimal-places precision, not a tolerance; this
        // line and the next require the default norm to agree with NormType.OneNorm.
        Assert.Equal(4.0, MatrixFunctions.ConditionNumber(U), 10);
        Assert.Equal(4.0, MatrixFunctions.ConditionNumber(U, NormType.OneNorm), 10);
        Assert.Equal(9.0, MatrixFunctions.ConditionNumber(U, NormType.InfinityNorm), 10);
        // L is U transposed, and the one-norm of a matrix is the infinity-norm of its transpose,
        // so the expected 4 and 9 trade places.
        var L = new DoubleLowerTriMatrix(DM(new double[,] { { 1, 0, 0 }, { 1, 1, 0 }, { 1, 0, 1 } }));
        Assert.Equal(9.0, MatrixFunctions.ConditionNumber(L, NormType.OneNorm), 10);
        Assert.Equal(4.0, MatrixFunctions.ConditionNumber(L, NormType.InfinityNorm), 10);
        // Float copy of the same U, checked to 4 decimal places.
        var FU = new FloatUpperTriMatrix(FM(new double[,] { { 1, 1, 1 }, { 0, 1, 0 }, { 0, 0, 1 } }));
        Assert.Equal(9.0, MatrixFunctions.ConditionNumber(FU, NormType.InfinityNorm), 4);
        Assert.Equal(4.0, MatrixFunctions.ConditionNumber(FU), 4);
    }

    [Fact]
    public void StructuredRealMatricesSolveInvertAndGiveDeterminantAndCondition()
    {
        // Both tri and band hold B; one sub- and one superdiagonal cover every nonzero of the 3 by
        // 3 tridiagonal B.
        DoubleTriDiagMatrix tri = new DoubleTriDiagMatrix(DM(B));
        DoubleBandMatrix band = new DoubleBandMatrix(DM(B), 1, 1);
        Near(Bx, i => MatrixFunctions.Solve(tri, DV(1, 2, 3))[i], 1e-12);
        // This Solve overload takes a one-column matrix of right sides, so results are read from
        // column 0.
        Near(Bx, i => MatrixFunctions.Solve(band, DM(new double[,] { { 1 }, { 2 }, { 3 } }))[i, 0], 1e-12);
        Assert.Equal(16, MatrixFunctions.Determinant(tri), 1e-10);
        Assert.Equal(16, MatrixFunctions.Determinant(band), 1e-10);
        Near(BInv, (i, j) => MatrixFunctions.Inverse(tri)[i, j], 1e-12);
        Near(BInv, (i, j) => MatrixFunctions.Inverse(band)[i, j], 1e-12);
        // Default norm: 6 * 15/16 = 5.625 from ||B||1 and ||inv||1; the infinity-norm case on the
        // next line gives 6 * 1 = 6.
        Assert.Equal(6 * 15 / 16.0, MatrixFunctions.ConditionNumber(tri), 1e-10);
        Assert.Equal(6.0, MatrixFunctions.ConditionNumber(band, NormType.InfinityNorm), 1e-10);

        // S stored three ways: full symmetric, symmetric band with half bandwidth 1, and general
        // tridiagonal.
        DoubleSymmetricMatrix sym = new DoubleSymmetricMatrix(DM(S));
        DoubleSymBandMatrix symBand = new DoubleSymBandMatrix(DM(S), 1);
        DoubleTriDiagMatrix symTri = new DoubleTriDiagMatrix(DM(S));
        // S is positive definite, so both settings of the flag must give the same answers;
        // NotPositiveDefiniteMatricesAreReported shows the true setting refusing an indefinite
        // matrix.
        foreach (bool pd in new[] { false, true })
        {
            Near(Sx, i => MatrixFunctions.Solve(sym, DV(1, 2, 3), pd)[i], 1e-12);
            Near(Sx, i => MatrixFunctions.Solve(symBand, DV(1, 2, 3), pd)[i], 1e-12);
            Near(Sx, i => MatrixFunctions.Solve(symTri, DV(1, 2, 3), pd)[i], 1e-12);
            Assert.Equal(18, MatrixFunctions.Determinant(sym, pd), 1e-10);
            Assert.Equal(18, MatrixFunctions.Determinant(symBand, pd), 1e-10);
            Near(SInv, (i, j) => MatrixFunctions.Inverse(sym, pd)[i, j], 1e-12);
            Near(SInv, (i, j) => MatrixFunctions.Inverse(symTri, pd)[i, j], 1e-12);
            // 5 * 16/18 = 4.444..., from ||S||1 = 5 and ||inv||1 = 16/18.
            Assert.Equal(5 * 16 / 18.0, MatrixFunctions.ConditionNumber(symBand, pd), 1e-10);
        }

        // The float twins give the same results to float accuracy.
        FloatBandMatrix fBand = new FloatBandMatrix(FM(B), 1, 1);
        // Built through the packed layout of FTri rather than from a dense matrix, so that
        // helper's index arithmetic is exercised as well.
        FloatTriDiagMatrix fTri = FTri(B);
        Near(Bx, i => MatrixFunctions.Solve(fTri, FV(1, 2, 3))[i], 1e-5);
        Near(BInv, (i, j) => MatrixFunctions.Inverse(fBand)[i, j], 1e-5);
        Assert.Equal(16, MatrixFunctions.Determinant(fTri), 1e-4);
        // Same 5.625 as the double tridiagonal case, to 1e-4.
        Assert.Equal(6 * 15 / 16.0, MatrixFunctions.ConditionNumber(fBand, NormType.OneNorm), 1e-4);
        FloatSymmetricMatrix fSym = new FloatSymmetricMatrix(FM(S));
        FloatSymBandMatrix fSymBand = new FloatSymBandMatrix(FM(S), 1);
        foreach (bool pd in new[] { false, true })
        {
            Near(Sx, i => MatrixFunctions.Solve(fSym, FV(1, 2, 3), pd)[i], 1e-5);
            // FTri(S) is rebuilt on each element read by Near, just like the solve.
            Near(Sx, i => MatrixFunctions.Solve(FTri(S), FV(1, 2, 3), pd)[i], 1e-5);
            Near(SInv, (i, j) => MatrixFunctions.Inverse(fSymBand, pd)[i, j], 1e-5);
            Assert.Equal(18, MatrixFunctions.Determinant(fSym, pd), 1e-4);
            Assert.Equal(5 * 16 / 18.0, MatrixFunctions.ConditionNumber(FTri(S), pd), 1e-4);
        }
    }

    // H = [2 i 0; -i 2 i; 0 -i 2] (Hermitian positive definite, tridiagonal): det 4,
    // inv = [3 -2i -1; 2i 4 -2i; -1 2i 3]/4, H*[1, 1, 1] = [2+i, 2, 2-i]; ||H||1 = 4, ||inv||1 = 2.
    static readonly DoubleComplex[,] H =
    {
        { new DoubleComplex(2, 0), new DoubleComplex(0, 1), new DoubleComplex(0, 0) },
        { new DoubleComplex(0, -1), new DoubleComplex(2, 0), new DoubleComplex(0, 1) },
        { new DoubleComplex(0, 0), new DoubleComplex(0, -1), new DoubleComplex(2, 0) },
    };
    /// <summary>
    /// The inverse from the comment above with the quarters divided out: 3/4 = 0.75, 2i/4 = 0.5i,
    /// 1/4 = 0.25.
    /// </summary>
    static readonly DoubleComplex[,] HInv =
    {
        { new DoubleComplex(0.75, 0), new DoubleComplex(0, -0.5), new DoubleComplex(-0.25, 0) },
        { new DoubleComplex(0, 0.5), new DoubleComplex(1, 0), new DoubleComplex(0, -0.5) },
        { new DoubleComplex(-0.25, 0), new DoubleComplex(0, 0.5), new DoubleComplex(0.75, 0) },
    };
    /// <summary>
    /// Hb = H*[1, 1, 1], so every correct solve against it returns all ones, which NearOnes checks.
    /// </summary>
    static readonly DoubleComplex[] Hb = { new DoubleComplex(2, 1), new DoubleComplex(2, 0), new DoubleComplex(2, -1) };

    /// <summary>
    /// Narrows both parts of each entry to float; fixed at 3 by 3, the size of H.
    /// </summary>
    static FloatComplexMatrix FCM(DoubleComplex[,] a)
    {
        FloatComplexMatrix m = new FloatComplexMatrix(new FloatComplex[3, 3]);
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++)
                m[i, j] = new FloatComplex((float) a[i, j].Real, (float) a[i, j].Imag);
        return m;
    }
    static DoubleComplexVector DCV(DoubleComplex[] x)
    {
        DoubleComplexVector v = new DoubleComplexVector(x.Length);
        for (int i = 0; i < x.Length; i++) v[i] = x[i];
        return v;
    }
    /// <summary>
    /// Narrows real and imaginary parts separately to float.
    /// </summary>
    static FloatComplexVector FCV(DoubleComplex[] x)
    {
        FloatComplexVector v = new FloatComplexVector(x.Length);
        for (int i = 0; i < x.Length; i++) v[i] = new FloatComplex((float) x[i].Real, (float) x[i].Imag);
        return v;
    }
    /// <summary>
    /// Compares the real and imaginary parts separately, each within tol, so float and double
    /// results share one check once their parts are passed as doubles.
    /// </summary>
    static void Near(DoubleComplex expected, double re, double im, double tol)
    {
        Assert.Equal(expected.Real, re, tol);
        Assert.Equal(expected.Imag, im, tol);
    }
    /// <summary>
    /// One overload per precision, so a lambda returning either DoubleComplex or FloatComplex binds
    /// directly; both expect 1 + 0i at indices 0 to 2.
    /// </summary>
    static void NearOnes(Func<int, DoubleComplex> x, double tol)
    {
        for (int i = 0; i < 3; i++) Near(new DoubleComplex(1, 0), x(i).Real, x(i).Imag, tol);
    }
    static void NearOnes(Func<int, FloatComplex> x, double tol)
    {
        for (int i = 0; i < 3; i++) Near(new DoubleComplex(1, 0), x(i).Real, x(i).Imag, tol);
    }
    /// <summary>
    /// Checks all nine entries against HInv, with one overload per precision as for NearOnes.
    /// </summary>
    static void NearHInv(Func<int, int, DoubleComplex> a, double tol)
    {
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++) Near(HInv[i, j], a(i, j).Real, a(i, j).Imag, tol);
    }
    static void NearHInv(Func<int, int, FloatComplex> a, double tol)
    {
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 3; j++) Near(HInv[i, j], a(i, j).Real, a(i, j).Imag, tol);
    }

    [Fact]
    public void HermitianAndComplexMatricesSolveInvertAndGiveDeterminantAndCondition()
    {
        DoubleComplexMatrix h = new DoubleComplexMatrix(H);
        // One dense complex copy of H feeds four storage forms: hermBand keeps one off-diagonal,
        // and band keeps one below and one above.
        DoubleHermitianMatrix herm = new DoubleHermitianMatrix(h);
        DoubleHermitianBandMatrix hermBand = new DoubleHermitianBandMatrix(h, 1);
        DoubleComplexTriDiagMatrix tri = new DoubleComplexTriDiagMatrix(h);
        DoubleComplexBandMatrix band = new DoubleComplexBandMatrix(h, 1, 1);
        // H is Hermitian positive definite, so both settings of the flag are expected to agree.
        foreach (bool pd in new[] { false, true })
        {
            NearOnes(i => MatrixFunctions.Solve(herm, DCV(Hb), pd)[i], 1e-12);
            NearOnes(i => MatrixFunctions.Solve(hermBand, DCV(Hb), pd)[i], 1e-12);
            NearOnes(i => MatrixFunctions.Solve(tri, DCV(Hb), pd)[i], 1e-12);
            // Determinants come back complex; for Hermitian H the value is a real 4, so the
            // imaginary part is checked against 0.
            DoubleComplex d = MatrixFunctions.Determinant(hermBand, pd);
            Near(new DoubleComplex(4, 0), d.Real, d.Imag, 1e-12);
            d = MatrixFunctions.Determinant(tri, pd);
            Near(new DoubleComplex(4, 0), d.Real, d.Imag, 1e-12);
            DoubleHermitianMatrix inv = MatrixFunctions.Inverse(herm, pd);
            NearHInv((i, j) => inv[i, j], 1e-12);
            // 8 = ||H||1 * ||inv||1 = 4 * 2, from column sums 3, 4, 3 for H and 6/4, 8/4, 6/4 for
            // its inverse.
            Assert.Equal(8, MatrixFunctions.ConditionNumber(herm, pd), 1e-10);
        }
        NearHInv((i, j) => MatrixFunctions.Inverse(band)[i, j], 1e-12);
        Assert.Equal(8, MatrixFunctions.ConditionNumber(band, NormType.OneNorm), 1e-10);
        // The default-norm result on tri matches the one-norm result on band.
        Assert.Equal(8, MatrixFunctions.ConditionNumber(tri), 1e-10);

        FloatComplexMatrix f = FCM(H);
        FloatHermitianMatrix fHerm = new FloatHermitianMatrix(f);
        FloatHermitianBandMatrix fHermBand = new FloatHermitianBandMatrix(f, 1);
        FloatComplexTriDiagMatrix fTri = new FloatComplexTriDiagMatrix(f);
        FloatComplexBandMatrix fBand = new FloatComplexBandMatrix(f, 1, 1);
        foreach (bool pd in new[] { false, true })
        {
            NearOnes(i => MatrixFunctions.Solve(fHerm, FCV(Hb), pd)[i], 1e-5);
            NearOnes(i => MatrixFunctions.Solve(fTri, FCV(Hb), pd)[i], 1e-5);
            // The float Hermitian band inverse is held here as a general FloatComplexMatrix.
            FloatComplexMatrix inv = MatrixFunctions.Inverse(fHermBand, pd);
            NearHInv((i, j) => inv[i, j], 1e-5);
            FloatComplex d = MatrixFunctions.Determinant(fHerm, pd);
            Near(new DoubleComplex(4, 0), d.Real, d.Imag, 1e-5);
            Assert.Equal(8, MatrixFunctions.ConditionNumber(fHermBand, pd), 1e-4);
        }
        // The general float complex band solve and determinant take no flag argument.
        NearOnes(i => MatrixFunctions.Solve(fBand, FCV(Hb))[i], 1e-5);
        FloatComplex fd = MatrixFunctions.Determinant(fBand);
        Near(new DoubleComplex(4, 0), fd.Real, fd.Imag, 1e-5);
    }

    // A = [1 0; 0 1; 1 1]: A'A = [2 1; 1 2] has eigenvalues 3 and 1, so the singular values
    // are sqrt(3) and 1.
    static readonly double[,] A32 = { { 1, 0 }, { 0, 1 }, { 1, 1 } };

    [Fact]
    public void SVDecompServersFactorTruncateAndGiveRank()
    {
        // The server keeps its settings between calls: the Tolerance and ComputeFull values set
        // below stay in force for every later GetDecomp on it.
        DoubleSVDecompServer server = new DoubleSVDecompServer();
        DoubleSVDecomp svd = server.GetDecomp(DM(A32));
        Assert.Equal(2, svd.Rank);
        Near(new[] { Math.Sqrt(3), 1 }, i => svd.SingularValues[i], 1e-12);
        DoubleMatrix U = svd.LeftVectors, V = svd.RightVectors;
        // Two left vectors for a 3 by 2 input, so by default the decomposition is the reduced one.
        Assert.Equal(2, U.Cols);
        // U*S*V' gives back A.
        Near(A32, (i, j) => U[i, 0] * svd.SingularValues[0] * V[j, 0] + U[i, 1] * svd.SingularValues[1] * V[j, 1], 1e-12);

        // 1 < 0.7*sqrt(3): the reduced decomposition drops it, the full one zeroes it.
        server.Tolerance = 0.7;
        svd = server.GetDecomp(DM(A32));
        Assert.Equal(1, svd.Rank);
        Assert.Equal(1, svd.SingularValues.Length);
        Assert.Equal(1, svd.LeftVectors.Cols);
        // Tolerance is still 0.7 here, so the full decomposition keeps both singular values but
        // sets the second to 0, still reports rank 1, and returns a square 3 by 3 set of left
        // vectors.
        server.ComputeFull = true;
        svd = server.GetDecomp(DM(A32));
        Assert.Equal(1, svd.Rank);
        Near(new[] { Math.Sqrt(3), 0 }, i => svd.SingularValues[i], 1e-12);
        Assert.Equal(3, svd.LeftVectors.Cols);

        // Same A in float; the default tolerance keeps both singular values.
        FloatSVDecompServer fServer = new FloatSVDecompServer();
        FloatSVDecomp fsvd = fServer.GetDecomp(FM(A32));
        Assert.Equal(2, fsvd.Rank);
        FloatMatrix fU = fsvd.LeftVectors, fV = fsvd.RightVectors;
        FloatVector s = fsvd.SingularValues;
        // The float factors are multiplied in double inside the lambda and compared at 1e-5.
        Near(A32, (i, j) => fU[i, 0] * s[0] * fV[j, 0] + fU[i, 1] * s[1] * fV[j, 1], 1e-5);
        fServer.Tolerance = 0.7f;
        Assert.Equal(1, fServer.GetDecomp(FM(A32)).Rank);
    }

    // Fitting y = a + b*t to (0, 1), (1, 2), (2, 4): the normal equations [3 3; 3 5]*[a; b] = [7; 10]
    // give a = 5/6, b = 3/2, and the residuals 1/6, -1/3, 1/6 sum to 1/6 in squares.
    static readonly double[,] Line = { { 1, 0 }, { 1, 1 }, { 1, 2 } };

    [Fact]
    public void SVDLeastSquaresFitALine()
    {
        // Built once from the design matrix, then solved against the data y = [1, 2, 4].
        DoubleSVDLeastSq lsq = new DoubleSVDLeastSq(DM(Line));
        Assert.True(lsq.IsGood);
        Near(new[] { 5 / 6.0, 1.5 }, i => lsq.Solve(DV(1, 2, 4))[i], 1e-12);
        // Squared residual norm: (1/6)^2 + (1/3)^2 + (1/6)^2 = 6/36 = 1/6.
        Assert.Equal(1 / 6.0, lsq.ResidualNormSqr(DV(1, 2, 4)), 1e-10);

        FloatSVDLeastSq flsq = new FloatSVDLeastSq(FM(Line));
        // Rank 2 because the columns [1, 1, 1] and [0, 1, 2] are independent.
        Assert.Equal(2, flsq.Rank);
        Near(new[] { 5 / 6.0, 1.5 }, i => flsq.Solve(FV(1, 2, 4))[i], 1e-5);
        Assert.Equal(1 / 6.0, flsq.ResidualNormSqr(FV(1, 2, 4)), 1e-5);
    }

    [Fact]
    public void CholeskyLeastSquaresFitALine()
    {
        // Here A'A = [3 3; 3 5] has determinant 6, so the Cholesky-based fit reports IsGood.
        FloatCholeskyLeastSq f = new FloatCholeskyLeastSq(FM(Line));
        Assert.True(f.IsGood);
        Near(new[] { 5 / 6.0, 1.5 }, i => f.Solve(FV(1, 2, 4))[i], 1e-5);
        Assert.Equal(1 / 6.0, f.ResidualNormSqr(FV(1, 2, 4)), 1e-5);

        // With the data times (1+i) the fit is (1+i)*[5/6, 3/2] and the residual norm doubles.
        DoubleComplex[,] line = { { 1, 0 }, { 1, 1 }, { 1, 2 } };
        DoubleComplex c = new DoubleComplex(1, 1);
        DoubleComplex[] y = { c * 1, c * 2, c * 4 };
        DoubleComplexCholeskyLeastSq dc = new DoubleComplexCholeskyLeastSq(new DoubleComplexMatrix(line));
        DoubleComplexVector x = dc.Solve(DCV(y));
        Near(c * (5 / 6.0), x[0].Real, x[0].Imag, 1e-12);
        Near(c * 1.5, x[1].Real, x[1].Imag, 1e-12);
        // Each residual is (1+i) times the real one and |1+i|^2 = 2, so the squared norm is 2 *
        // 1/6.
        Assert.Equal(2 / 6.0, dc.ResidualNormSqr(DCV(y)), 1e-10);

        // A float complex design matrix holding the real Line entries with zero imaginary parts,
        // filled entry by entry.
        FloatComplexMatrix fline = new FloatComplexMatrix(new FloatComplex[3, 2]);
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 2; j++) fline[i, j] = new FloatComplex((float) Line[i, j], 0);
        FloatComplexCholeskyLeastSq fc = new FloatComplexCholeskyLeastSq(fline);
        Assert.True(fc.IsGood);
        // Only the slope, (1+i) * 3/2, is checked in float.
        FloatComplexVector fx = fc.Solve(FCV(y));
        Near(c * 1.5, fx[1].Real, fx[1].Imag, 1e-5);
        Assert.Equal(2 / 6.0, fc.ResidualNormSqr(FCV(y)), 1e-5);
    }

    [Fact]
    public void NonSquareMatricesAreRefused()
    {
        // Created from two different sizes and no data, so the exception depends on the shape
        // alone.
        DoubleTriDiagMatrix tri = new DoubleTriDiagMatrix(4, 3);
        Assert.Throws<MatrixNotSquareException>(() => MatrixFunctions.Solve(tri, DV(1, 2, 3, 4)));
        Assert.Throws<MatrixNotSquareException>(() => MatrixFunctions.Determinant(new FloatBandMatrix(3, 2, 1, 1)));
    }

    [Fact]
    public void MismatchedRightHandSidesAreRefused()
    {
        // Each right side has length 2 against a matrix with 3 rows.
        Assert.Throws<MismatchedSizeException>(() => MatrixFunctions.Solve(new DoubleTriDiagMatrix(DM(B)), DV(1, 2)));
        Assert.Throws<MismatchedSizeException>(() => MatrixFunctions.Solve(new FloatSymmetricMatrix(FM(S)), FV(1, 2), true));
        Assert.Throws<MismatchedSizeException>(() => new DoubleSVDLeastSq(DM(Line)).Solve(DV(1, 2)));
        Assert.Throws<MismatchedSizeException>(() => new FloatCholeskyLeastSq(FM(Line)).Solve(FV(1, 2)));
    }

    [Fact]
    public void NotPositiveDefiniteMatricesAreReported()
    {
        // [1 2; 2 1] is symmetric with eigenvalues 3 and -1: the LU path still works (det -3),
        // the positive definite path refuses it.
        DoubleSymmetricMatrix indefinite = new DoubleSymmetricMatrix(DM(new double[,] { { 1, 2 }, { 2, 1 } }));
        // det [1 2; 2 1] = 1 - 4 = -3, found with the flag false.
        Assert.Equal(-3, MatrixFunctions.Determinant(indefinite, false), 1e-10);
        Assert.Throws<NMathException>(() => MatrixFunctions.Solve(indefinite, DV(1, 1), true));

        // Dependent columns make A'A = [4 8; 8 16] singular (exactly, even in float), so the
        // Cholesky least squares is not good.
        double[,] dependent = { { 1, 2 }, { 1, 2 }, { 1, 2 }, { 1, 2 } };
        // A'A has determinant 4*16 - 8*8 = 0; every entry is a small integer, so float arithmetic
        // reaches it exactly.
        FloatCholeskyLeastSq f = new FloatCholeskyLeastSq(FM(dependent));
        Assert.False(f.IsGood);
        // Once IsGood is false, Solve throws instead of returning values.
        Assert.Throws<NMathException>(() => f.Solve(FV(1, 2, 3, 4)));
        DoubleComplex[,] dc = { { 1, 2 }, { 1, 2 }, { 1, 2 }, { 1, 2 } };
        // The double complex version with the same integer entries reports the same.
        Assert.False(new DoubleComplexCholeskyLeastSq(new DoubleComplexMatrix(dc)).IsGood);
    }

    [Fact]
    public void SingularMatricesAreReported()
    {
        // Rows 0 and 1 of [1 1 0; 1 1 0; 0 0 1] are equal.
        DoubleTriDiagMatrix tri = new DoubleTriDiagMatrix(DM(new double[,] { { 1, 1, 0 }, { 1, 1, 0 }, { 0, 0, 1 } }));
        // Compared exactly, with no tolerance, so any rounding residue left in the determinant
        // would fail the test.
        Assert.Equal(0.0, MatrixFunctions.Determinant(tri));
        Assert.Throws<SingularMatrixException>(() => MatrixFunctions.Inverse(tri));
        Assert.Throws<SingularMatrixException>(() => MatrixFunctions.Solve(tri, DV(1, 2, 3)));

        // A rank one matrix: one singular value is (numerically) zero.
        DoubleSVDLeastSq lsq = new DoubleSVDLeastSq(DM(new double[,] { { 1, 2 }, { 2, 4 }, { 3, 6 } }));
        // The second column is twice the first, so Rank is 1.
        Assert.Equal(1, lsq.Rank);
        Assert.False(lsq.IsGood);
        Assert.Throws<SingularMatrixException>(() => lsq.Solve(DV(1, 2, 3)));
    }
}
