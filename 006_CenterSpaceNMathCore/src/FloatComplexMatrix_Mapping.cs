namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A resizable, column-major matrix of complex numbers.
  /// </summary>
  /// <remarks>
  /// <para>
  /// <c>ComplexMatrix</c> is the type used in NMath to represent a two-dimensional
  /// matrix of <c>Complex</c> values.  As a value class, it defines the equality operator.  
  /// Furthermore <c>ComplexMatrix</c> provides methods for using NMath 
  /// <link CenterSpace.NMath.Core.NMathFunctions, functions>, which are <i>static</i>
  /// function objects, with matrices.  For example, the the exponential function for
  /// complex matrices is available either as a method:
  /// <code>
  /// ComplexMatrix B = A.Apply(NMathFunctions.ComplexExp);
  /// </code>
  /// or in the more traditional form:
  /// <code>
  /// ComplexMatrix B = NMathFunctions.ComplexExp(A);
  /// </code>
  /// </para>
  /// <para>
  /// Of course, functions can be passed as an argument to another function
  /// wherever possible, which combined with generics gives NMath users a powerful
  /// and easily extended library.
  /// </para>
  /// <para>
  /// <c>ComplexMatrix</c> provides methods for using NMath 
  /// <link CenterSpace.NMath.Core, blas routines> (though the blas functions are not public) with matrices.
  /// The blas routines can be used directly
  /// or indirectly, i.e.,
  /// <code>
  /// A.Scale(c);
  /// </code>
  /// or
  /// <code>
  /// DotNetBlas.Scale(A.Rows, A.Cols, c, A.DataBlock, A.RowStride, A.ColStride);
  /// </code>
  /// </para>
  /// <para>
  /// For additional details on NMath, see the set of overview topics.
  /// </para>
  /// </remarks>
  /// <example>
  /// <para>The following code builds a 2x2 matrix:</para>
  /// <code>
  /// ComplexMatrix A = new ComplexMatrix(2, 2, Complex.One);
  /// A.Set(0, 1, new Complex(2, 1));
  /// A.Set(1, 0, new Complex(2, -1));
  /// A.Set(1, 1, new Complex(2));
  /// </code>
  /// <para>
  /// The following code solves a symmetric indefinite system using CenterSpace.NMath.Analysis.FloatComplexSymmLinearSolverFactor
  /// .
  /// </para>
  /// <code>
  /// // solve A·x = b
  /// ComplexMatrix A = new ComplexMatrix(2, 2, Complex.One);
  /// A.Set(0, 1, new Complex(2, 1));
  /// A.Set(1, 0, new Complex(2, -1));
  /// A.Set(1, 1, new Complex(2));
  /// 
  /// ComplexVector b = new ComplexVector(2, Complex.One);
  /// 
  /// FloatComplexSymmLinearSolverFactor fact = new FloatComplexSymmLinearSolverFactor(A);
  /// ComplexVector x = fact.Solve(b);
  /// </code>
  /// </example>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplex">Complex</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector">ComplexVector</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix">ComplexMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexBandedMatrix">ComplexBandedMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexSymmetricMatrix">ComplexSymmetricMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexSymmetricBandedMatrix">ComplexSymmetricBandedMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexLowerTriangularMatrix">ComplexLowerTriangularMatrix</seealso>
  /// <seealso cref="CenterSpace.NMath.Core.FloatComplexUpperTriangularMatrix">ComplexUpperTriangularMatrix</seealso>
  public partial class FloatComplexMatrix
  {
    /// <summary>
    /// Returns part of a column of the matrix as a Vector.
    /// </summary>
    /// <param name="rowSlice">Subrange of rows.</param>
    /// <param name="col">Specific column.</param>
    /// <returns>
    /// A Vector corresponding to the subrange of the specified column of the matrx.
    /// </returns>
    /// <remarks>
    /// <para>The subrange, or <see cref="Slice"/>, of rows that you wish to extract
    /// is defined by its start index, a length, and a stride.</para>
    /// <para>
    /// The vector returned is part of the matrix. Thus modifying the returned Vector
    /// modifies the matrix itself.
    /// </para>
    /// <para>
    /// The slice length must be at least 1.
    /// A negative stride is allowed, in which case the vector returned
    /// will be over the given range, but traversed in the opposite direction.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following example shows how to retreive and set the first column
    /// of a matrix. The matrix is size 2x2.
    /// <code>
    /// Matrix A(2, 2, NMathFunctions.Ramp);  // A = | 0 1 | 
    ///                                           //     | 2 3 |
    /// // v refers to the elements 0 and 2.
    /// Vector v = A[Slice.All, 0];
    /// 
    /// v[1] = -4; // A = | 0 -4 |
    ///            //     | 2  3 |
    /// 
    /// // Now set the second column
    /// A[Slice.All, 1] = 2*v;  
    /// // A = |  0  0  |
    /// //     | -8  8  |
    /// </code>
    /// </example>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector.Col(int)">Col</seealso>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector.Slice(int,int,int)">Slice</seealso>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector.Slice(int,int,int,int)">Slice</seealso>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector.Col(int)">Col</seealso>
    public FloatComplexVector this[Slice rowSlice, int col]
    {
      get
      {
        // The slice resolves against the row count, e.g. Slice.All gives start 0 and length rows_.
        int rowStart = rowSlice.Begin(rows_);
        int rowLen = rowSlice.Length(rows_);
        int rowStride = rowSlice.Stride;

        CheckRowSlice(rowStart, rowLen, rowStride, col);

        // The block constructor adds the existing block offset, so views of views stay aligned
        // with the original data.
        FloatComplexDataBlock d = new FloatComplexDataBlock(dataBlock_,
            colStride_ * col + rowStart * rowStride_);

        // The element stride multiplies the slice stride by the matrix's row stride, e.g. slice
        // stride 2 on a column-major matrix steps 2 elements.
        return new FloatComplexVector(d, rowLen, rowStride * rowStride_);
      }
      set
      {
        int rowStart = rowSlice.Begin(rows_);
        int rowLen = rowSlice.Length(rows_);
        int rowStride = rowSlice.Stride;

        CheckRowSlice(rowStart, rowLen, rowStride, col);

        // Copies from the value's start, so the value vector must have at least rowLen elements.
        Kernel.DotNetBlas.copy(
            rowLen, value.DataBlock, 0, value.Stride,
            dataBlock_, rowStart * rowStride_ + col * colStride_,
            rowStride * rowStride_);
      }
    }


    /// <summary>
    /// Returns a submatrix of this matrix as a new ComplexMatrix.
    /// </summary>
    /// <param name="rowSlice">Subrange of rows.</param>
    /// <param name="colSlice">Subrange of columns.</param>
    /// <remarks>
    /// <para>The subrange, or <see cref="Slice"/>, of rows or columns that you 
    /// wish to extract is defined by its start index, a length, and a stride.
    /// Alternatively, pass <c>Slice.All</c> to specify all rows or columns.</para>
    /// <para>
    /// The slice length must be at least 1.
    /// A negative stride is allowed, in which case the vector returned
    /// will be over the given range, but traversed in the opposite direction.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following examples show how to retreive and 
    /// set various submatrices.
    /// The matrix is 3x3.
    /// <code>
    /// Matrix A(3, 3, NMathFunctions.Ramp);
    /// // A = | 0 1 2 |
    /// //     | 3 4 5 |
    /// //     | 6 7 8 |
    /// 
    /// // Get all rows, only left two columns
    /// Matrix B(3, 2, NMathFunctions.PositiveInts);
    /// // B = | 1 2 | 
    /// //     | 3 4 |
    /// //     | 5 6 |
    /// B = A[Slice.All, Slice(0, 2, 1)];
    /// 
    /// // Get every other row and column starting with the second one. 
    /// Matrix C(2, 2);
    /// // C = | 4 6 |
    /// //     | 8 10|
    /// C = A[Slice(1, 2, 2), Slice(1, 2, 2)]; 
    /// 
    /// A[Slice.All, Slice(0, 2, 1)] = Matrix(3, 2, 10);
    /// A[Slice.All, Slice(0, 2, 1)] = Matrix(3, 2, 10);
    /// // A = | 10 10 2 |
    /// //     | 10 10 5 |
    /// //     | 10 10 8 |
    /// </code>
    /// </example>
    /// <seealso cref="CenterSpace.NMath.Core.Slice"/>
    /// <seealso cref="CenterSpace.NMath.Core.Range"/>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix.Row(int)">Row</seealso>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix.Col(int)">Col</seealso>
    public FloatComplexMatrix this[Slice rowSlice, Slice colSlice]
    {
      set
      {
        int rowStart = rowSlice.Begin(rows_);
        int rowLen = rowSlice.Length(rows_);
        int rowStride = rowSlice.Stride;

        int colStart = colSlice.Begin(cols_);
        int colLen = colSlice.Length(cols_);
        int colStride = colSlice.Stride;

        CheckSlice(rowStart, rowLen, rowStride, colStart, colLen, colStride);
        // Only a setter exists; the value is copied elementwise into the addressed submatrix, and
        // the value must be at least rowLen x colLen.
        Kernel.DotNetBlas.Copy(rowLen, colLen,
            value.dataBlock_, 0, 0, value.rowStride_, value.colStride_,
            dataBlock_, rowStart * rowStride_, colStart * colStride_,
            rowStride * rowStride_, colStride * colStride_);
      }
    }


    /// <summary>
    /// Returns part of a row of the matrix as a Vector.
    /// </summary>
    /// <param name="row">Specific row.</param>
    /// <param name="colSlice">Subrange of columns.</param>
    /// <returns>
    /// A <see cref="Vector"/> corresponding to the subrange of the specified 
    /// row of the matrix.
    /// </returns>
    /// <remarks>
    /// <para>The subrange, or <see cref="Slice"/>, of columns that you wish to 
    /// extract is defined by its start index, a length, and a stride.</para>
    /// <para>
    /// The vector returned is part of the matrix. Thus modifying the returned vector
    /// modifies the matrix itself.
    /// </para>
    /// <para>
    /// The slice length must be at least 1.
    /// A negative stride is allowed, in which case the vector returned
    /// will be over the given range, but traversed in the opposite direction.
    /// </para>
    /// </remarks>
    /// <example>
    /// The following example shows how to retreive and set the second row
    /// of a matrix. The matrix is size 2x2.
    /// <code>
    /// Matrix A(2, 2, NMathFunctions.Ramp);  // A = | 0 1 | 
    ///                                           //     | 2 3 |
    /// // v refers to the right two elements of A.
    /// Vector v = A[1, Slice.All];
    /// 
    /// v[0] = -4; // A = | 0  1 |
    ///            //     | -4 3 |
    /// 
    /// // Now set the second row
    /// A[0, Slice.All] = 2.0 * v;  
    /// // A = |  0 1 |
    /// //     | -8 3 |
    /// </code>
    /// </example>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector.Row(int)">Row</seealso>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector.Slice(int,int,int)">Slice</seealso>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexVector.Slice(int,int,int,int)">Slice</seealso>
    public FloatComplexVector this[int row, Slice colSlice]
    {
      get
      {
        int colStart = colSlice.Begin(cols_);
        int colLen = colSlice.Length(cols_);
        int colStride = colSlice.Stride;

        CheckColSlice(row, colStart, colLen, colStride);

        // Like the column view: starts at the given row and steps by the slice stride times
        // colStride_.
        FloatComplexDataBlock d = new FloatComplexDataBlock(dataBlock_,
            rowStride_ * row + colStart * colStride_);

        return new FloatComplexVector(d, colLen, colStride * colStride_);
      }
      set
      {
        int colStart = colSlice.Begin(cols_);
        int colLen = colSlice.Length(cols_);
        int colStride = colSlice.Stride;

        CheckColSlice(row, colStart, colLen, colStride);

        Kernel.DotNetBlas.copy(
            colLen, value.DataBlock, 0, value.Stride, 
            dataBlock_, row * rowStride_ + colStart * colStride_, 
            colStride_ * colStride);
      }
    }
  }
}
