using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using CenterSpace.NMath.Core;
using Xunit;

public class VectorMatrixTests
{
    internal static T RoundTrip<T>(T o)
    {
        var formatter = new BinaryFormatter();
        using (var stream = new MemoryStream())
        {
            formatter.Serialize(stream, o);
            stream.Position = 0;
            return (T)formatter.Deserialize(stream);
        }
    }

    // Vectors. Each builds from text, takes a Slice and a Range view, writes through one
    // view and sees it in the vector and the other view, computes, prints, reads back.
    [Fact]
    public void DoubleVectorViewsArithmeticTextAndSerialization()
    {
        var v = new DoubleVector("[ 1 2 3 4 5 ]");
        DoubleVector odd = v[new Slice(0, 3, 2)];          // 1 3 5
        DoubleVector mid = v[new Range(1, 3)];             // 2 3 4
        odd[1] = 30;                                       // v[2]
        Assert.Equal(30, v[2]);
        Assert.Equal(30, mid[1]);
        Assert.Equal(new DoubleVector(3.0, 60, 9), odd + mid);
        Assert.Equal(new DoubleVector(-1.0, 0, 1), odd - mid);
        Assert.Equal(new DoubleVector(0.5, 15, 2.5), odd / 2);
        Assert.Equal(new DoubleVector(2.0, 900, 20), odd * mid);

        Assert.Equal("[ 1 2 30 4 5 ]", v.ToString());
        Assert.Equal(v, new DoubleVector(v.ToString()));
        var text = new StringWriter();
        odd.Write(text);
        mid.Write(text);
        var reader = new StringReader(text.ToString());    // two vectors, one after the other
        Assert.Equal(odd, new DoubleVector(reader));
        Assert.Equal(mid, new DoubleVector(reader));

        DoubleVector back = RoundTrip(odd);                // the strided view comes back compact
        Assert.Equal(odd, back);
        back[0] = -1;
        Assert.Equal(1, v[0]);
    }

    [Fact]
    public void FloatVectorViewsArithmeticTextAndSerialization()
    {
        var v = new FloatVector("[ 1 2 3 4 5 ]");
        FloatVector odd = v[new Slice(0, 3, 2)];
        FloatVector tail = v[new Range(2, Position.End)];  // 3 4 5
        tail[0] = 30;
        Assert.Equal(30f, odd[1]);
        Assert.Equal(new FloatVector("[ 31 34 10 ]"), odd + tail);
        Assert.Equal(new FloatVector("[ 3 90 15 ]"), 3 * odd);
        Assert.Equal("[ 1 2 30 4 5 ]", v.ToString());
        Assert.Equal(tail, RoundTrip(tail));
    }

    [Fact]
    public void DoubleComplexVectorViewsArithmeticTextAndSerialization()
    {
        var v = new DoubleComplexVector("[ (1,2) (0,1) (3,-1) (2,0) ]");
        DoubleComplexVector ends = v[new Slice(0, 2, 2)];  // (1,2) (3,-1)
        DoubleComplexVector last = v[new Range(2, 3)];     // (3,-1) (2,0)
        Assert.Equal(new DoubleComplex(3, -1), last[0]);
        last[1] = new DoubleComplex(0, 2);
        Assert.Equal(new DoubleComplex(0, 2), v[3]);
        // (1+2i)^2 = 1 + 4i - 4 = -3 + 4i; (3-i)^2 = 9 - 6i - 1 = 8 - 6i
        Assert.Equal(new DoubleComplexVector("[ (-3,4) (8,-6) ]"), ends * ends);
        Assert.Equal(new DoubleComplexVector("[ (-2,1) (1,3) ]"), ends * new DoubleComplex(0, 1));
        Assert.Equal(new DoubleComplexVector("[ (4,1) (3,1) ]"), ends + last);
        Assert.Equal("[ (1,2) (0,1) (3,-1) (0,2) ]", v.ToString());
        Assert.Equal(v, new DoubleComplexVector(v.ToString()));
        Assert.Equal(ends, RoundTrip(ends));
    }

    [Fact]
    public void FloatComplexVectorViewsArithmeticTextAndSerialization()
    {
        var v = new FloatComplexVector("[ (1,2) (0,1) (3,-1) (2,0) ]");
        FloatComplexVector ends = v[new Slice(0, 2, 2)];   // (1,2) (3,-1)
        FloatComplexVector last = v[new Range(2, 3)];      // (3,-1) (2,0)
        last[0] = new FloatComplex(3, 1);
        Assert.Equal(new FloatComplex(3, 1), ends[1]);
        // (1+2i)/(1+i) = (1+2i)(1-i)/2 = (3+i)/2; (3+i)/(1+i) = (3+i)(1-i)/2 = (4-2i)/2
        Assert.Equal(new FloatComplexVector("[ (1.5,0.5) (2,-1) ]"), ends / new FloatComplex(1, 1));
        Assert.Equal(new FloatComplexVector("[ (-2,1) (1,1) ]"), ends - last);
        Assert.Equal(new FloatComplexVector("[ (-1,-2) (-3,-1) ]"), -ends);
        Assert.Equal("[ (1,2) (0,1) (3,1) (2,0) ]", v.ToString());
        Assert.Equal(v, new FloatComplexVector(v.ToString()));
        Assert.Equal(ends, RoundTrip(ends));
    }

    // Dense matrices. Each builds from text, takes row, column and diagonal views and the
    // transpose (all sharing storage), computes, converts to a DataTable, prints and reads back.
    [Fact]
    public void FloatMatrixViewsArithmeticTransposeTableAndSerialization()
    {
        var A = new FloatMatrix("2x3 [ 1 2 3  4 5 6 ]");
        Assert.Equal(new FloatMatrix("1,2,3\n4,5,6\n", ','), A);
        Assert.Equal(new FloatVector("[ 4 5 6 ]"), A.Row(1));
        Assert.Equal(new FloatVector("[ 2 5 ]"), A.Col(1));
        Assert.Equal(new FloatVector("[ 1 5 ]"), A.Diagonal());
        Assert.Equal(new FloatVector("[ 2 6 ]"), A.Diagonal(1));
        A.Row(1)[2] = 60;
        FloatMatrix At = A.Transpose();
        Assert.Equal(3, At.Rows);
        Assert.Equal(60f, At[2, 1]);
        At[0, 1] = 40;
        Assert.Equal(40f, A[1, 0]);

        Assert.Equal(new FloatMatrix("2x3 [ 2 4 6  80 10 120 ]"), A + A);
        Assert.Equal(new FloatMatrix("2x3 [ 0.5 1 1.5  20 2.5 30 ]"), A / 2);
        Assert.Equal(new FloatMatrix("2x3 [ 1 4 9  1600 25 3600 ]"), A * A);   // element by element
        Assert.Equal(new FloatMatrix("3x2 [ 0 39  1 4  2 59 ]"), At - new FloatMatrix(3, 2, 1f));

        DataTable table = At.ToDataTable();
        Assert.Equal(3, table.Rows.Count);
        Assert.Equal(2, table.Columns.Count);
        Assert.Equal(60f, table.Rows[2][1]);

        Assert.Equal("3x2 [ 1 40  2 5  3 60 ]", At.ToString());
        Assert.Equal(At, new FloatMatrix(At.ToString()));
        Assert.Equal(At, RoundTrip(At));
    }

    [Fact]
    public void DoubleMatrixViewsArithmeticTransposeTableAndSerialization()
    {
        var A = new DoubleMatrix("2x3 [ 1 2 3  4 5 6 ]");
        Assert.Equal(new DoubleVector(4.0, 5, 6), A.Row(1));
        Assert.Equal(new DoubleVector(3.0, 6), A.Col(2));
        Assert.Equal(new DoubleVector(4.0), A.Diagonal(-1));
        A.Col(2)[1] = 60;
        A.Diagonal()[1] = 50;
        DoubleMatrix At = A.Transpose();
        Assert.Equal(new DoubleVector(1.0, 50), At.Diagonal());
        Assert.Equal(60, At[2, 1]);
        DoubleMatrix block = A[new Range(0, 1), new Range(1, 2)];   // 2 3 / 50 60, a view
        block[0, 0] = 20;
        Assert.Equal(20, A[0, 1]);
        Assert.Equal(new DoubleVector(20.0, 50), block[new Slice(0, 2), 0]);  // views of the view
        Assert.Equal(new DoubleVector(50.0, 60), block[1, new Slice(0, 2)]);

        Assert.Equal(new DoubleMatrix("2x3 [ 2 40 6  8 100 120 ]"), A + A);
        Assert.Equal(new DoubleMatrix("2x3 [ -0.5 -10 -1.5  -2 -25 -30 ]"), -A / 2);
        Assert.Equal(new DoubleMatrix("3x2 [ 3 12  60 150  9 180 ]"), 3 * At);

        DataTable table = A.ToDataTable("A");
        Assert.Equal("A", table.TableName);
        Assert.Equal(60.0, table.Rows[1][2]);

        Assert.Equal("2x3 [ 1 20 3  4 50 60 ]", A.ToString());
        Assert.Equal(A, RoundTrip(A));
        Assert.Equal(At, RoundTrip(At));
        // The transpose resized to the same element count keeps its top-left part.
        Assert.Equal(new DoubleMatrix("2x3 [ 1 4 0  20 50 0 ]"), At.Resize(2, 3));
    }

    [Fact]
    public void DoubleComplexMatrixViewsArithmeticTransposeTableAndSerialization()
    {
        var A = new DoubleComplexMatrix("2x2 [ (1,1) (2,0)  (0,-1) (3,2) ]");
        Assert.Equal(new DoubleComplexVector("[ (0,-1) (3,2) ]"), A.Row(1));
        Assert.Equal(new DoubleComplexVector("[ (2,0) (3,2) ]"), A.Col(1));
        A.Diagonal()[0] = new DoubleComplex(5, 0);
        DoubleComplexMatrix At = A.Transpose();
        Assert.Equal(new DoubleComplex(2, 0), At[1, 0]);
        Assert.Equal(new DoubleComplex(5, 0), At[0, 0]);

        // (0-i)(0-i) = -1; (3+2i)(3+2i) = 9 + 12i - 4 = 5 + 12i
        Assert.Equal(new DoubleComplexMatrix("2x2 [ (25,0) (4,0)  (-1,0) (5,12) ]"), A * A);
        Assert.Equal(new DoubleComplexMatrix("2x2 [ (0,0) (2,1)  (-2,-1) (0,0) ]"), A - At);

        Assert.Equal(3.0, A.ToRealDataTable().Rows[1][1]);
        Assert.Equal(-1.0, A.ToImagDataTable().Rows[1][0]);
        Assert.Equal("2x2 [ (5,0) (2,0)  (0,-1) (3,2) ]", A.ToString());
        Assert.Equal(At, new DoubleComplexMatrix(At.ToString()));
        Assert.Equal(At, RoundTrip(At));
    }

    [Fact]
    public void FloatComplexMatrixViewsArithmeticTransposeTableAndSerialization()
    {
        var A = new FloatComplexMatrix("2x3 [ (1,1) (2,0) (0,3)  (0,-1) (3,2) (1,1) ]");
        Assert.Equal(new FloatComplexVector("[ (0,3) (1,1) ]"), A.Col(2));
        Assert.Equal(new FloatComplexVector("[ (1,1) (3,2) ]"), A.Diagonal());
        A.Row(0)[1] = new FloatComplex(0, 2);
        FloatComplexMatrix At = A.Transpose();
        Assert.Equal(new FloatComplex(0, 2), At[1, 0]);

        // (0+3i)(1-i) = 3 + 3i
        Assert.Equal(new FloatComplex(3, 3), (A * new FloatComplex(1, -1))[0, 2]);
        Assert.Equal(new FloatComplexMatrix("3x2 [ (2,2) (0,-2)  (0,4) (6,4)  (0,6) (2,2) ]"), At + At);

        Assert.Equal(3f, A.ToRealDataTable().Rows[1][1]);
        Assert.Equal("3x2 [ (1,1) (0,-1)  (0,2) (3,2)  (0,3) (1,1) ]", At.ToString());
        Assert.Equal(A, new FloatComplexMatrix(A.ToString()));
        Assert.Equal(At, RoundTrip(At));
    }

    // A matrix built over a vector view has a block that starts inside the array; its slice
    // views must count that start once.
    [Fact]
    public void SliceViewsOfAMatrixOverAVectorViewReadTheirOwnElements()
    {
        var m = new FloatMatrix(new FloatVector("[ 0 1 2 3 4 5 ]")[new Range(2, 5)]);   // 2 3 4 5
        Assert.Equal(new FloatVector("[ 3 4 ]"), m[new Slice(1, 2), 0]);
        Assert.Equal(new FloatVector("[ 5 ]"), m[3, new Slice(0, 1)]);
        var z = new DoubleComplexMatrix(new DoubleComplexVector("[ (0,0) (1,1) (2,2) ]")[new Range(1, 2)]);
        Assert.Equal(new DoubleComplexVector("[ (2,2) ]"), z[new Slice(1, 1), 0]);
        Assert.Equal(new DoubleComplexVector("[ (1,1) ]"), z[0, new Slice(0, 1)]);
        var f = new FloatComplexMatrix(new FloatComplexVector("[ (0,0) (1,1) (2,2) ]")[new Range(1, 2)]);
        Assert.Equal(new FloatComplexVector("[ (2,2) ]"), f[new Slice(1, 1), 0]);
        Assert.Equal(new FloatComplexVector("[ (1,1) ]"), f[0, new Slice(0, 1)]);
    }

    [Fact]
    public void VectorArithmeticOnMismatchedLengthsThrows()
    {
        Assert.Throws<MismatchedSizeException>(() => new DoubleVector(3) + new DoubleVector(2));
        Assert.Throws<MismatchedSizeException>(() => new FloatVector(3) - new FloatVector(4));
        Assert.Throws<MismatchedSizeException>(() => new DoubleComplexVector(3) * new DoubleComplexVector(2));
        Assert.Throws<MismatchedSizeException>(() => new FloatComplexVector(1) / new FloatComplexVector(2));
        Assert.Throws<MismatchedSizeException>(() => FloatComplexVector.Add(new FloatComplexVector(2),
            new FloatComplexVector(2), new FloatComplexVector(3)));
    }

    [Fact]
    public void MatrixArithmeticOnMismatchedShapesThrows()
    {
        // Same element count, other shape: the check is on rows and columns, not on size.
        Assert.Throws<MismatchedSizeException>(() => new FloatMatrix(2, 3) + new FloatMatrix(3, 2));
        Assert.Throws<MismatchedSizeException>(() => new DoubleMatrix(2, 3) + new DoubleMatrix(2, 2));
        Assert.Throws<MismatchedSizeException>(() => new DoubleComplexMatrix(2, 2) * new DoubleComplexMatrix(1, 2));
        Assert.Throws<MismatchedSizeException>(() => new FloatComplexMatrix(2, 2) / new FloatComplexMatrix(2, 1));
    }

    // A slice whose last element lies one past the end is refused, not read from the storage
    // beyond it (the next column of a matrix, the rest of the vector a view was taken from).
    [Fact]
    public void SlicesEndingOnePastTheEndAreOutOfBounds()
    {
        var m = new FloatMatrix("3x2 [ 1 2  3 4  5 6 ]");
        Assert.Throws<IndexOutOfRangeException>(() => m[new Slice(1, 3), 0]);
        Assert.Throws<IndexOutOfRangeException>(() => m[0, new Slice(1, 2)]);
        Assert.Throws<IndexOutOfRangeException>(() => new DoubleComplexMatrix(2, 2)[new Slice(0, 3), 1] = new DoubleComplexVector(3));
        var v = new DoubleVector("[ 0 1 2 3 4 5 6 ]")[new Slice(0, 5)];
        Assert.Throws<IndexOutOfRangeException>(() => v[new Slice(3, 3)]);
        Assert.Equal(4.0, v[new Slice(3, 2)][1]);
    }

    // Set with a slice resolves a start given as a position against the length, as the slice
    // indexers do: MidPoint of five elements is element 2.
    [Fact]
    public void SetResolvesPositionStartsAgainstTheLength()
    {
        var upper = new Range(Position.MidPoint, Position.End);
        Assert.Equal(new float[] { 0, 1, 9, 9, 9 }, new FloatVector("[ 0 1 2 3 4 ]").Set(upper, 9).ToArray());
        Assert.Equal(new[] { 0.0, 1, 9, 9, 9 }, new DoubleVector("[ 0 1 2 3 4 ]").Set(upper, 9).ToArray());
        DoubleComplexVector c = new DoubleComplexVector(5).Set(upper, new DoubleComplex(9, 1));
        Assert.Equal(new[] { 0.0, 0, 9, 9, 9 }, new[] { c[0].Real, c[1].Real, c[2].Real, c[3].Real, c[4].Real });
    }

    // Slices running from a position to an explicit end take that end as their last element, and
    // a clone keeps the positions.
    [Fact]
    public void PositionSlicesCloneAndEndOnTheirLastElement()
    {
        var v = new DoubleVector("[ 0 1 2 3 4 5 6 ]");
        Assert.Equal(v, v[(Slice)Slice.All.Clone()]);
        var fromStart = new Slice(0, 1);
        fromStart.Set(Position.Start, 5, 2);
        Assert.Equal(new DoubleVector("[ 0 2 4 ]"), v[fromStart]);
        var fromEnd = new Slice(0, 1);
        fromEnd.Set(Position.End, 4, -1);
        Assert.Equal(new DoubleVector("[ 6 5 4 ]"), v[fromEnd]);
    }
}
