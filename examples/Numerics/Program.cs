using System;
using CenterSpace.NMath.Core;

// Solves A x = b for a matrix and a right-hand side given as text, in the form they print:
// "RxC [ ... ]" with the rows one after another, and "[ ... ]".
// Usage: Numerics.exe ["2x2 [ 4 1  2 3 ]"] ["[ 1 2 ]"]
class Program
{
    static int Main(string[] args)
    {
        DoubleMatrix A = new DoubleMatrix(args.Length > 0 ? args[0] : "2x2 [ 4 1  2 3 ]");
        DoubleVector b = new DoubleVector(args.Length > 1 ? args[1] : "[ 1 2 ]");
        Console.WriteLine("A = " + A);
        Console.WriteLine("b = " + b);
        try
        {
            Console.WriteLine("eigenvalues = " + new CenterSpace.NMath.Matrix.DoubleEigDecomp(A).EigenValues);
            Console.WriteLine("x = " + NMathFunctions.Solve(A, b));
            Console.WriteLine("x minimizing |Ax - b|^2 (Powell) = " + new CenterSpace.NMath.Analysis.PowellMinimizer().Minimize(
                new MultiVariableFunction(v => NMathFunctions.SumOfSquares(NMathFunctions.Product(A, v) - b)), new DoubleVector(b.Length)));
            return 0;
        }
        catch (NMathException e)
        {
            Console.WriteLine(e.Message);
            return 1;
        }
    }
}
