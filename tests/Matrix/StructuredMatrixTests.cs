/*
 * Exercises the structured matrix types in double, float, double complex and float complex. Each
 * test masks one dense 4 by 4 source function down to a pattern and builds the structured type
 * from it. It then checks element reads, refused writes outside the pattern, arithmetic,
 * transposes and MatrixFunctions.Product. Keep and Real produce index delegates, and the same
 * delegate usually feeds both a constructor (through DM, FM, DCM or FCM) and the reference Product
 * helper, so expected and actual values start from the same entries. Product forms A*x or x*A with
 * plain sums. The Near overloads compare by complex modulus, converting float results to double
 * and loosening the tolerance to 1e-4.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using Xunit;

// Each structured matrix is built from a dense 4x4 matrix that already has its structure, and
// its products through MatrixFunctions are checked against plain dense sums over that source.
public class StructuredMatrixTests
{
    /// <summary>
    /// Every helper loop and the reference Product assume this size, and XR and XC hold N entries.
    /// </summary>
    const int N = 4;

    // Source entries: real part 1..16 by rows, imaginary part row - col.
    static DoubleComplex G(int i, int j) { return new DoubleComplex(1 + 4 * i + j, i - j); }
    /// <summary>
    /// G(1, 3) = 8 - 2i, so Sym(3, 1) = Sym(1, 3) = 8: the upper triangle's real part is mirrored
    /// into the lower.
    /// </summary>
    static DoubleComplex Sym(int i, int j) { return G(Math.Min(i, j), Math.Max(i, j)).Real; }
    /// <summary>
    /// Above the diagonal G, on it only the real part, below it the conjugate of the mirrored
    /// entry: Herm(2, 0) = conj(G(0, 2)) = conj(3 - 2i) = 3 + 2i.
    /// </summary>
    static DoubleComplex Herm(int i, int j) { return i < j ? G(i, j) : i == j ? G(i, i).Real : DoubleComplex.Conj(G(j, i)); }
    /// <summary>
    /// Zeroes every entry outside the predicate, so a masked source has zeros exactly where its
    /// structured type stores nothing.
    /// </summary>
    static Func<int, int, DoubleComplex> Keep(Func<int, int, DoubleComplex> a, Func<int, int, bool> inside)
    {
        return (i, j) => inside(i, j) ? a(i, j) : new DoubleComplex(0, 0);
    }
    /// <summary>
    /// Drops imaginary parts so real matrix types can be compared against a complex source.
    /// </summary>
    static Func<int, int, DoubleComplex> Real(Func<int, int, DoubleComplex> a) { return (i, j) => a(i, j).Real; }

    static readonly Func<int, int, DoubleComplex> Upper = Keep(G, (i, j) => j >= i);
    static readonly Func<int, int, DoubleComplex> Lower = Keep(G, (i, j) => j <= i);
    /// <summary>
    /// One subdiagonal and two superdiagonals, matching the bandwidths 1 and 2 passed to the band
    /// constructors.
    /// </summary>
    static readonly Func<int, int, DoubleComplex> Band = Keep(G, (i, j) => j - i >= -1 && j - i <= 2);
    static readonly Func<int, int, DoubleComplex> TriDiag = Keep(G, (i, j) => Math.Abs(i - j) <= 1);

    /// <summary>
    /// XR serves the real types; XC has the same real parts, with imaginary parts added to the last
    /// two entries, and serves the complex types.
    /// </summary>
    static readonly DoubleComplex[] XR = { 1, -1, 2, 0.5 };
    static readonly DoubleComplex[] XC = { 1, -1, new DoubleComplex(2, -1), new DoubleComplex(0.5, 1) };

    /// <summary>
    /// DM and FM keep only real parts; DCM and FCM copy the full complex entry, and FCM narrows it
    /// to float.
    /// </summary>
    static DoubleMatrix DM(Func<int, int, DoubleComplex> a)
    {
        var m = new DoubleMatrix(N, N);
        for (int i = 0; i < N; i++) for (int j = 0; j < N; j++) m[i, j] = a(i, j).Real;
        return m;
    }
    static FloatMatrix FM(Func<int, int, DoubleComplex> a)
    {
        var m = new FloatMatrix(N, N);
        for (int i = 0; i < N; i++) for (int j = 0; j < N; j++) m[i, j] = (float) a(i, j).Real;
        return m;
    }
    static DoubleComplexMatrix DCM(Func<int, int, DoubleComplex> a)
    {
        var m = new DoubleComplexMatrix(N, N);
        for (int i = 0; i < N; i++) for (int j = 0; j < N; j++) m[i, j] = a(i, j);
        return m;
    }
    static FloatComplexMatrix FCM(Func<int, int, DoubleComplex> a)
    {
        var m = new FloatComplexMatrix(N, N);
        for (int i = 0; i < N; i++) for (int j = 0; j < N; j++) m[i, j] = new FloatComplex(a(i, j).Real, a(i, j).Imag);
        return m;
    }
    /// <summary>
    /// The real converters take the real parts of XR; the complex ones keep both parts.
    /// </summary>
    static DoubleVector DV(DoubleComplex[] x)
    {
        var v = new DoubleVector(x.Length);
        for (int i = 0; i < x.Length; i++) v[i] = x[i].Real;
        return v;
    }
    static FloatVector FV(DoubleComplex[] x)
    {
        var v = new FloatVector(x.Length);
        for (int i = 0; i < x.Length; i++) v[i] = (float) x[i].Real;
        return v;
    }
    static DoubleComplexVector DCV(DoubleComplex[] x)
    {
        var v = new DoubleComplexVector(x.Length);
        for (int i = 0; i < x.Length; i++) v[i] = x[i];
        return v;
    }
    static FloatComplexVector FCV(DoubleComplex[] x)
    {
        var v = new FloatComplexVector(x.Length);
        for (int i = 0; i < x.Length; i++) v[i] = new FloatComplex(x[i].Real, x[i].Imag);
        return v;
    }

    // A*x, or x*A when left.
    static DoubleComplex[] Product(Func<int, int, DoubleComplex> a, DoubleComplex[] x, bool left)
    {
        // Entry i sums a(i, k) * x[k] for A*x, or a(k, i) * x[k] for x*A, which is a transpose
        // with no conjugation, so complex left products are checked against that plain form.
        var y = new DoubleComplex[N];
        for (int i = 0; i < N; i++)
            for (int k = 0; k < N; k++)
                y[i] += (left ? a(k, i) : a(i, k)) * x[k];
        return y;
    }

    /// <summary>
    /// Checks lengths first, then each entry by the modulus of the difference; the failure message
    /// names the index and both values.
    /// </summary>
    static void Near(DoubleComplex[] expected, DoubleComplexVector actual, double tol = 1e-12)
    {
        Assert.Equal(expected.Length, actual.Length);
        for (int i = 0; i < expected.Length; i++)
            Assert.True(DoubleComplex.Norm(expected[i] - actual[i]) <= tol, "element " + i + ": " + expected[i] + " != " + actual[i]);
    }
    /// <summary>
    /// Float results are converted to double vectors and checked at 1e-4 instead of the default
    /// 1e-12.
    /// </summary>
    static void Near(DoubleComplex[] expected, FloatVector actual) { Near(expected, (DoubleVector) actual, 1e-4); }
    static void Near(DoubleComplex[] expected, FloatComplexVector actual) { Near(expected, (DoubleComplexVector) actual, 1e-4); }

    [Fact]
    public void TriangularMatricesIndexArithmeticTransposeAndProducts()
    {
        var U = new DoubleUpperTriMatrix(DM(Upper));
        // 8 is G(1, 3).Real; (3, 1) lies below the diagonal and reads 0.
        Assert.Equal(8, U[1, 3]);
        Assert.Equal(0, U[3, 1]);
        Assert.Throws<NonModifiableElementException>(() => U[3, 1] = 1);
        // Writing 0 there does not throw; only the nonzero write above was refused.
        U[3, 1] = 0;

        // Transpose returns the lower triangular type and carries entry (1, 3) to (3, 1).
        DoubleLowerTriMatrix L = U.Transpose();
        Assert.Equal(8, L[3, 1]);
        Assert.Throws<NonModifiableElementException>(() => L[1, 3] = 1);

        // Scaling and adding keep the upper triangular type: 3 * 8 = 24, with zeros still below
        // the diagonal.
        DoubleUpperTriMatrix W = U + 2 * U;
        Assert.Equal(24, W[1, 3]);
        Assert.Equal(0, W[3, 1]);

        Near(Product(Real(Upper), XR, false), MatrixFunctions.Product(U, DV(XR)));
        Near(Product(Real(Upper), XR, true), MatrixFunctions.Product(DV(XR), U));
        // L is U transposed, so L*x equals x*U, the left product of Upper.
        Near(Product(Real(Upper), XR, true), MatrixFunctions.Product(L, DV(XR)));

        // Packed rows [1; 2 3; 4 5 6; 7 8 9 10] read through a stride-2 view of a longer vector.
        var data = new DoubleVector(20);
        // Values 1 to 10 sit at even positions 0 to 18; odd positions are never written.
        for (int k = 0; k < 10; k++) data[2 * k] = k + 1;
        // The ten values of the stride-2 view are read as packed rows, with row i starting at
        // offset i(i+1)/2, so Ls[2, 1] is at offset 3 + 1 = 4 and holds 5.
        var Ls = new DoubleLowerTriMatrix(data[new Slice(0, 10, 2)], 4);
        Assert.Equal(5, Ls[2, 1]);
        // The expected matrix rebuilds the same packing as a formula, i(i+1)/2 + j + 1 on and
        // below the diagonal.
        Near(Product((i, j) => j <= i ? i * (i + 1) / 2 + j + 1 : 0, XR, false), MatrixFunctions.Product(Ls, DV(XR)));
    }

    [Fact]
    public void TriangularMatricesInFloatAndComplexPrecisions()
    {
        var FU = new FloatUpperTriMatrix(FM(Upper));
        Assert.Throws<NonModifiableElementException>(() => FU[2, 0] = 1);
        Near(Product(Real(Upper), XR, false), MatrixFunctions.Product(FU, FV(XR)));
        // Float lower triangle; its left product is compared with the plain transpose of Lower.
        Near(Product(Real(Lower), XR, true), MatrixFunctions.Product(FV(XR), new FloatLowerTriMatrix(FM(Lower))));

        var CU = new DoubleComplexUpperTriMatrix(DCM(Upper));
        // The complex type keeps the imaginary part: G(0, 3) = 4 - 3i.
        Assert.Equal(G(0, 3), CU[0, 3]);
        Assert.Throws<NonModifiableElementException>(() => CU[3, 0] = new DoubleComplex(0, 1));
        Near(Product(Upper, XC, false), MatrixFunctions.Product(CU, DCV(XC)));
        Near(Product(Lower, XC, true), MatrixFunctions.Product(DCV(XC), new DoubleComplexLowerTriMatrix(DCM(Lower))));

        var FCL = new FloatComplexLowerTriMatrix(FCM(Lower));
        // The leading order-by-order square only.
        var lead = new FloatComplexLowerTriMatrix(FCM(Lower), 2);
        Assert.Equal(2, lead.Order);
        Assert.Equal(FCL[1, 0], lead[1, 0]);
        Assert.Throws<NonModifiableElementException>(() => FCL[0, 3] = new FloatComplex(1, 0));
        Near(Product(Lower, XC, false), MatrixFunctions.Product(FCL, FCV(XC)));
        Near(Product(Upper, XC, true), MatrixFunctions.Product(FCV(XC), new FloatComplexUpperTriMatrix(FCM(Upper))));

        // Serialized and read back, the packed data comes back under the name it was stored by.
        Assert.Equal(CU, VectorMatrixTests.RoundTrip(CU));
        Assert.Equal(FCL, VectorMatrixTests.RoundTrip(FCL));
    }

    [Fact]
    public void SymmetricAndHermitianMatrices()
    {
        var S = new DoubleSymmetricMatrix(DM(Sym));
        // Both positions read one stored value, Sym(1, 3) = 8.
        Assert.Equal(S[1, 3], S[3, 1]);
        Assert.Equal(2 * S[1, 3], (S + S)[3, 1]);
        Assert.Equal(S, S.Transpose());
        Near(Product(Sym, XR, false), MatrixFunctions.Product(S, DV(XR)));
        // Writing (3, 1) changes (1, 3) too, since one element serves both.
        S[3, 1] = 40;
        Assert.Equal(40, S[1, 3]);
        // A fresh float matrix from the unmodified Sym source, so the 40 written above plays no
        // part in this check.
        Near(Product(Real(Sym), XR, false), MatrixFunctions.Product(new FloatSymmetricMatrix(FM(Sym)), FV(XR)));

        var H = new DoubleHermitianMatrix(DCM(Herm));
        // H[2, 0] = 3 + 2i is the conjugate of H[0, 2] = 3 - 2i.
        Assert.Equal(DoubleComplex.Conj(H[0, 2]), H[2, 0]);
        // Transpose moves (2, 0) to (0, 2) without conjugating.
        Assert.Equal(H[2, 0], H.Transpose()[0, 2]);
        Near(Product(Herm, XC, false), MatrixFunctions.Product(H, DCV(XC)));
        // x*H is checked against the unconjugated transpose of Herm, as Product forms it.
        Near(Product(Herm, XC, true), MatrixFunctions.Product(DCV(XC), H));
        // A real scalar keeps the product Hermitian; i * H is not Hermitian, so it is refused.
        Assert.Equal(2 * H[2, 0], (H * new DoubleComplex(2, 0))[2, 0]);
        Assert.Throws<InvalidArgumentException>(() => H * new DoubleComplex(0, 1));

        // A stored diagonal with an imaginary part is used as it is, until MakeDiagonalReal drops it.
        H[1, 1] = new DoubleComplex(6, 3);
        // The expected matrix is Herm with only (1, 1) replaced, so the write must leave every
        // other entry as it was.
        Near(Product((i, j) => i == 1 && j == 1 ? new DoubleComplex(6, 3) : Herm(i, j), XC, false), MatrixFunctions.Product(H, DCV(XC)));
        H.MakeDiagonalReal();
        Assert.Equal(new DoubleComplex(6, 0), H[1, 1]);

        var FH = new FloatHermitianMatrix(FCM(Herm));
        Near(Product(Herm, XC, false), MatrixFunctions.Product(FH, FCV(XC)));
        Near(Product(Herm, XC, true), MatrixFunctions.Product(FCV(XC), FH));
    }

    [Fact]
    public void BandMatricesIndexArithmeticTransposeAndProducts()
    {
        var B = new DoubleBandMatrix(DM(Band), 1, 2);
        // G(0, 2).Real = 3 lies on the second superdiagonal, inside upper bandwidth 2; (3, 0) and
        // (0, 3) fall outside the band.
        Assert.Equal(3, B[0, 2]);
        Assert.Equal(0, B[3, 0]);
        Assert.Throws<NonModifiableElementException>(() => B[0, 3] = 1);
        DoubleBandMatrix T = B.Transpose();
        // Transposing swaps the bandwidths, so the lower bandwidth becomes 2 and entry (0, 2)
        // moves to (2, 0).
        Assert.Equal(2, T.LowerBandwidth);
        Assert.Equal(3, T[2, 0]);
        // 2 * G(1, 0).Real = 2 * 5.
        Assert.Equal(10, (B + B)[1, 0]);
        Near(Product(Real(Band), XR, false), MatrixFunctions.Product(B, DV(XR)));
        Near(Product(Real(Band), XR, true), MatrixFunctions.Product(DV(XR), B));

        // Lower times upper bidiagonal: the band product equals the dense one.
        Func<int, int, DoubleComplex> lo = Keep(Real(G), (i, j) => i - j == 0 || i - j == 1);
        Func<int, int, DoubleComplex> up = Keep(Real(G), (i, j) => j - i == 0 || j - i == 1);
        // Bandwidths (1, 0) times (0, 1); for example P[1, 1] = lo(1, 0)*up(0, 1) + lo(1, 1)*up(1,
        // 1) = 5*2 + 6*6 = 46.
        DoubleBandMatrix P = MatrixFunctions.Product(new DoubleBandMatrix(DM(lo), 1, 0), new DoubleBandMatrix(DM(up), 0, 1));
        for (int i = 0; i < N; i++)
            for (int j = 0; j < N; j++)
            {
                // Dense reference entry: only k = i - 1 and k = i give nonzero terms, and with
                // small integer entries the exact comparison below holds.
                double s = 0;
                for (int k = 0; k < N; k++) s += lo(i, k).Real * up(k, j).Real;
                Assert.Equal(s, P[i, j]);
            }

        Near(Product(Real(Band), XR, false), MatrixFunctions.Product(new FloatBandMatrix(FM(Band), 1, 2), FV(XR)));
        var CB = new DoubleComplexBandMatrix(DCM(Band), 1, 2);
        Near(Product(Band, XC, false), MatrixFunctions.Product(CB, DCV(XC)));
        Near(Product(Band, XC, true), MatrixFunctions.Product(DCV(XC), CB));
        var FCB = new FloatComplexBandMatrix(FCM(Band), 1, 2);
        Near(Product(Band, XC, false), MatrixFunctions.Product(FCB, FCV(XC)));
        Near(Product(Band, XC, true), MatrixFunctions.Product(FCV(XC), FCB));
    }

    [Fact]
    public void SymmetricAndHermitianBandMatrices()
    {
        // Sym masked to the tridiagonal, matching half bandwidth 1.
        Func<int, int, DoubleComplex> symBand = Keep(Sym, (i, j) => Math.Abs(i - j) <= 1);
        var S = new DoubleSymBandMatrix(DM(symBand), 1);
        Assert.Equal(S[1, 2], S[2, 1]);
        // (0, 2) lies outside half bandwidth 1, so the write is refused.
        Assert.Throws<NonModifiableElementException>(() => S[0, 2] = 1);
        Near(Product(symBand, XR, false), MatrixFunctions.Product(S, DV(XR)));
        Near(Product(symBand, XR, false), MatrixFunctions.Product(new FloatSymBandMatrix(FM(symBand), 1), FV(XR)));

        Func<int, int, DoubleComplex> hermBand = Keep(Herm, (i, j) => Math.Abs(i - j) <= 1);
        var H = new DoubleHermitianBandMatrix(DCM(hermBand), 1);
        Assert.Equal(DoubleComplex.Conj(H[1, 2]), H[2, 1]);
        Assert.Throws<NonModifiableElementException>(() => H[3, 0] = new DoubleComplex(1, 0));
        Assert.Equal(H[2, 1], H.Transpose()[1, 2]);
        // The masked Herm source has a real diagonal, so the check starts out true.
        Assert.True(H.IsDiagonalReal());
        // Multiplying by i from the left is refused, just as H * i is for the full Hermitian type.
        Assert.Throws<InvalidArgumentException>(() => new DoubleComplex(0, 1) * H);
        Near(Product(hermBand, XC, false), MatrixFunctions.Product(H, DCV(XC)));
        Near(Product(hermBand, XC, false), MatrixFunctions.Product(new FloatHermitianBandMatrix(FCM(hermBand), 1), FCV(XC)));

        // The write puts imaginary part 1 on the diagonal; MakeDiagonalReal then drops it, leaving
        // G(2, 2).Real = 11.
        H[2, 2] = new DoubleComplex(11, 1);
        Assert.False(H.IsDiagonalReal());
        H.MakeDiagonalReal();
        Assert.True(H.IsDiagonalReal());
        Assert.Equal(new DoubleComplex(11, 0), H[2, 2]);
    }

    [Fact]
    public void TriDiagonalMatrices()
    {
        var T = new DoubleTriDiagMatrix(DM(TriDiag));
        // G(1, 2).Real = 1 + 4 + 2 = 7; (0, 2) is two places off the diagonal and reads 0.
        Assert.Equal(7, T[1, 2]);
        Assert.Equal(0, T[0, 2]);
        Assert.Throws<NonModifiableElementException>(() => T[0, 2] = 1);
        Assert.Equal(7, T.Transpose()[2, 1]);
        Assert.Equal(14, (T + T)[1, 2]);
        Near(Product(Real(TriDiag), XR, false), MatrixFunctions.Product(T, DV(XR)));
        Near(Product(Real(TriDiag), XR, true), MatrixFunctions.Product(DV(XR), T));

        // The complex tridiagonal types are checked against the full complex source, for both A*x
        // and x*A.
        var CT = new DoubleComplexTriDiagMatrix(DCM(TriDiag));
        Near(Product(TriDiag, XC, false), MatrixFunctions.Product(CT, DCV(XC)));
        Near(Product(TriDiag, XC, true), MatrixFunctions.Product(DCV(XC), CT));
        var FCT = new FloatComplexTriDiagMatrix(FCM(TriDiag));
        Near(Product(TriDiag, XC, false), MatrixFunctions.Product(FCT, FCV(XC)));
        Near(Product(TriDiag, XC, true), MatrixFunctions.Product(FCV(XC), FCT));
    }
}
