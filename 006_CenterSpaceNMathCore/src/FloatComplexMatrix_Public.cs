using System.IO;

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
    /// Returns a given column of the matrix as a Vector.
    /// </summary>
    /// <param name="j">The specified column.</param>
    /// <returns>
    /// A Vector corresponding to the specified column of the matrix.
    /// </returns>
    /// <remarks>
    /// The vector returned is part of the matrix. Thus modifying the returned Vector
    /// modifies the matrix itself.
    /// </remarks>
    /// <example>
    /// The following example shows how to retreive and set the first column
    /// of a matrix. The matrix is size 2x2.
    /// <code>
    /// Matrix A(2, 2, NMathFunctions.Ramp);  // A = | 0 1 | 
    ///                                           //     | 2 3 |
    /// // v refers to the elements 0 and 2.
    /// Vector v = A.Col(0);
    /// 
    /// v.Set(1, -4);  
    /// A.SetCol(1, Vector(2, 2));
    /// </code>
    /// </example>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix.this[Slice,int]">Indexer</seealso>
    public FloatComplexVector Col(int j)
    {
      if (j < 0 || j >= cols_)
        throw new System.IndexOutOfRangeException("Invalid column: " + j);

      // A view, not a copy: the offset skips j columns and rows_ elements step by rowStride_.
      FloatComplexDataBlock d = new FloatComplexDataBlock(dataBlock_, j * colStride_);

      return new FloatComplexVector(d, rows_, rowStride_);
    }

    /// <summary>
    /// Returns a given row of the matrix as a Vector.
    /// </summary>
    /// <param name="i">The specified row</param>
    /// <returns>
    /// A Vector corresponding to the specified row of the matrix.
    /// </returns>  
    /// <remarks>
    /// The vector returned is part of the matrix. Thus modifying the returned vector
    /// modifies the matrix itself.
    /// </remarks>
    /// <example>
    /// The following example shows how to retreive and set the first row
    /// of a matrix. The matrix is size 2x2.
    /// <code>
    /// Matrix A(2, 2, NMathFunctions.Ramp);  // A = | 0 1 | 
    ///                                           //     | 2 3 |
    /// // v refers to the elements 1 and 3.
    /// Vector v = A.Row(1);
    /// 
    /// v.Set(1, -4);  // A = | 0 1  |
    ///                //     | -4 3 |
    /// A.SetRow(0, Vector(2, 2));
    /// </code>
    /// </example>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix.this[int,Slice]">Indexer</seealso>
    public FloatComplexVector Row(int i)
    {
      if (i < 0 || i >= rows_)
        throw new System.IndexOutOfRangeException("Invalid row: " + i);

      FloatComplexDataBlock d = new FloatComplexDataBlock(dataBlock_, i * rowStride_);

      // The row view steps by colStride_, so on a column-major matrix its elements are rows_
      // apart.
      return new FloatComplexVector(d, cols_, colStride_);
    }

    /// <summary>
    /// Returns a slice of the matrix as a ComplexVector.
    /// </summary>
    /// <param name="i">
    /// Start index within the matrix.
    /// </param>
    /// <param name="j">
    /// Start column within the matrix.
    /// </param>      
    /// <param name="n">
    /// Length of the slice.
    /// </param>
    /// <param name="rowStride">
    /// The number of rows to jump forward when traversing the slice.
    /// </param>
    /// <param name="colStride">
    /// The number of columns to jump forward when traversing the slice.
    /// </param>
    /// <returns>A Vector that is a slice of the current matrix.</returns>
    public FloatComplexVector Slice(int i, int j, int n, int rowStride, int colStride)
    {
      // No bounds are checked; the caller must keep i, j, n and the strides inside the matrix.
      FloatComplexDataBlock d =
          new FloatComplexDataBlock(dataBlock_, i * rowStride_ + j * colStride_);

      // The vector stride combines both steps, e.g. a diagonal (1,1) on a column-major 3x3 steps 1
      // + 3 = 4.
      return new FloatComplexVector(d, n, rowStride_ * rowStride + colStride_ * colStride);
    }


    /// <summary>
    /// Transposes the matrix. 
    /// </summary>
    /// <returns>Returns the transpose of this matrix.</returns>
    /// <remarks>
    /// Returns the transpose of this matrix, sharing underlying data.
    /// </remarks>
    public FloatComplexMatrix Transpose()
    {
      // Swapping dimensions and strides gives the transpose without copying; writing to it writes
      // to this matrix.
      FloatComplexMatrix trans = new FloatComplexMatrix();

      // Strides and dimensions are swapped
      trans.dataBlock_ = dataBlock_;
      trans.rows_ = cols_;
      trans.cols_ = rows_;
      trans.colStride_ = rowStride_;
      trans.rowStride_ = colStride_;
      return trans;
    }

    /// <summary>
    /// Returns the Hermitian of this matrix.
    /// </summary>
    /// <returns>Return the Hermitian of this matrix.</returns>
    public FloatComplexMatrix ConjTranspose()
    {
      // Apply copies, so the result no longer shares data with this matrix even though Transpose
      // did.
      return Transpose().Apply(NMathFunctions.FloatComplexConjFunction);
    }

    /// <summary>
    /// Returns a specified diagonal of the matrix.
    /// </summary>
    /// <param name="k">Indicates which diagonal.</param>
    /// <returns>The requested diagonal as a vector.</returns>
    /// <remarks>
    /// <para>
    /// For <c>k = 0</c> the main diagonal is returned. For <c>k</c> less than zero, the 
    /// kth subdiagonal is returned; For <c>k</c> greater zero, the kth superdiagaonal is returned.
    /// </para> 
    /// <para>
    /// The returned vector is actually part of the matrix and thus an assignment
    /// to an element of the returned vector will change the matrix.
    /// </para>
    /// </remarks>
    public FloatComplexVector Diagonal(int k)
    {
      int n, i, j;

      if (k >= 0)
      {
        i = 0;
        j = k;
        // The length of superdiagonal k is min(rows, cols-k), e.g. 3x4 with k=1 gives 3.
        n = rows_ < cols_ - k ? rows_ : cols_ - k;
      }
      else
      {
        // Subdiagonal k starts at row -k, e.g. k=-1 starts at (1,0), with length min(cols,
        // rows+k).
        i = -k;
        j = 0;
        n = cols_ < rows_ + k ? cols_ : rows_ + k;
      }

      return Slice(i, j, n, 1, 1);
    }

    /// <summary>
    /// Returns the matrix's main diagonal vector.
    /// </summary>
    /// <returns>The main diagonal as a vector.</returns>
    /// <remarks>
    /// The returned vector is actually part of the matrix and thus an assignment
    /// to an element of the returned vector will change the matrix.
    /// </remarks>
    public FloatComplexVector Diagonal()
    {
      return Diagonal(0);
    }

    /// <summary>
    /// Returns the 1-norm of this matrix.
    /// </summary>
    /// <remarks>
    /// The 1-norm of a matrix is its maximum column sum. 
    /// </remarks>
    public float OneNorm()
    {
      // Starts at 0, so a matrix with no columns has norm 0.
      float max = 0.0F;
      for (int j = 0; j < cols_; j++)
      {
        float colSum = NMathFunctions.AbsSum(Col(j));
        max = (colSum > max) ? colSum : max;
      }
      return max;
    }

    /// <summary>
    /// Returns the infinity-norm of this matrix.
    /// </summary>
    /// <remarks>
    /// The infinity-norm of a matrix is its maximum row sum. 
    /// </remarks>
    public float InfinityNorm()
    {
      float max = 0.0F;
      for (int i = 0; i < rows_; i++)
      {
        float rowSum = NMathFunctions.AbsSum(Row(i));
        max = (rowSum > max) ? rowSum : max;
      }
      return max;
    }

    /// <summary>
    /// In-place increment operator.
    /// </summary>
    /// <param name="s">Number to add to the elements of the matrix.</param>
    /// <returns>Returns this matrix.</returns>
    public FloatComplexMatrix Increment(FloatComplex s)
    {
      for (int i = 0; i < Rows; i++)
        for (int j = 0; j < Cols; j++)
          this[i, j] += s;
      return this;
    }

    /// <summary>
    /// Scales the elements of a matrix in place by a Complex scalar.
    /// </summary>
    /// <param name="s">The scale factor</param>
    /// <returns>Returns this matrix.</returns>
    public FloatComplexMatrix Scale(FloatComplex s)
    {
      Kernel.DotNetBlas.Scale(rows_, cols_, s, dataBlock_, rowStride_, colStride_);
      return this;
    }

    /// <summary>
    /// Changes the dimensions of the matrix to the given value.
    /// </summary>
    /// <param name="rows">New row dimension.</param>
    /// <param name="cols">New row column.</param>
    /// <returns>Returns this matrix.</returns>
    /// <remarks>
    /// If the matrix dimensions are changed, as much of the inital matrix content as 
    /// possible is retained, as in the following example.
    /// <code>
    /// ComplexMatrix A(2,2);
    /// A = | 0  1 |
    ///     | 2  3 |
    ///
    /// A.resize(3, 3);
    /// A = | 0  1  0 |
    ///     | 2  3  0 |
    ///     | 0  0  0 |
    ///
    /// A.resize(2, 1);
    /// A = | 0 |
    ///     | 2 |
    /// </code>
    /// </remarks>
    public FloatComplexMatrix Resize(int rows, int cols)
    {
      // No copying needed if we are column major
      // and have exactly the same space

      if (rows * cols == dataBlock_.Length && rowStride_ == 1)
      {
        rows_ = rows;
        cols_ = cols;
        colStride_ = rows;
      }
      else
      {
        FloatComplexDataBlock newData = new FloatComplexDataBlock(rows * cols);
        // The new matrix keeps only the overlapping top-left region; the rest of the new block
        // stays at its default value.
        int copyRows = rows < rows_ ? rows : rows_;
        int copyCols = cols < cols_ ? cols : cols_;
        // Skips the copy when either dimension is 0.
        if (copyCols > 0 && copyRows > 0)
          Kernel.DotNetBlas.Copy(copyRows, copyCols,
              dataBlock_, rowStride_, colStride_,
              newData, 1, rows);

        dataBlock_ = newData;
        rows_ = rows;
        cols_ = cols;
        colStride_ = rows_;
        rowStride_ = 1;
      }
      return this;
    }

    /// <summary>
    /// Sets a submatrix to a constant value.
    /// </summary>
    /// <param name="rowSlice">Subrange of rows.</param>
    /// <param name="colSlice">Subrange of columns.</param>
    /// <param name="x">The new value for the submatrix elements.</param>
    /// <returns>Returns this matrix.</returns>
    public FloatComplexMatrix Set(Slice rowSlice, Slice colSlice, FloatComplex x)
    {
      int rowStart = rowSlice.Begin(rows_);
      int rowLen = rowSlice.Length(rows_);
      int rowStride = rowSlice.Stride;

      int colStart = colSlice.Begin(cols_);
      int colLen = colSlice.Length(cols_);
      int colStride = colSlice.Stride;

      CheckSlice(rowStart, rowLen, rowStride, colStart, colLen, colStride);

      // Walks the rows, restoring colStart after each row to return to the slice's first column.
      for (int i = 0; i < rowLen; i++)
      {
        for (int j = 0; j < colLen; j++)
        {
          this[rowStart, colStart] = x;
          colStart += colStride;
        }
        rowStart += rowStride;
        colStart -= colLen * colStride;
      }
      return this;
    }

    /// <summary>
    /// Sets some of a matrix column to a constant value.
    /// </summary>
    /// <param name="rowSlice">Subrange of rows.</param>
    /// <param name="col">The column.</param>
    /// <param name="x">The new value for the submatrix elements.</param>
    /// <returns>Returns this matrix.</returns>
    public FloatComplexMatrix Set(Slice rowSlice, int col, FloatComplex x)
    {
      int rowStart = rowSlice.Begin(rows_);
      int rowLen = rowSlice.Length(rows_);
      int rowStride = rowSlice.Stride;

      CheckRowSlice(rowStart, rowLen, rowStride, col);

      for (int i = 0; i < rowLen; i++)
      {
        this[rowStart, col] = x;
        rowStart += rowStride;
      }
      return this;
    }

    /// <summary>
    /// Sets some of a matrix row to a constant value.
    /// </summary>
    /// <param name="row">The row.</param>
    /// <param name="colSlice">Subrange of columns.</param>
    /// <param name="x">The new value for the submatrix elements.</param>
    /// <returns>Returns this matrix.</returns>
    public FloatComplexMatrix Set(int row, Slice colSlice, FloatComplex x)
    {
      int colStart = colSlice.Begin(cols_);
      int colLen = colSlice.Length(cols_);
      int colStride = colSlice.Stride;

      CheckColSlice(row, colStart, colLen, colStride);

      for (int j = 0; j < colLen; j++)
      {
        this[row, colStart] = x;
        colStart += colStride;
      }
      return this;
    }

    /// <summary>
    /// Gets or sets the element at the given row and column.
    /// </summary>
    public FloatComplex this[int row, int col]
    {
      get
      {
        if (row >= rows_ || col >= cols_ || row < 0 || col < 0)
        {
          string message = string.Format("({0},{1}) is out of bounds.", row, col);
          throw new System.IndexOutOfRangeException(message);
        }
        return dataBlock_[row * rowStride_ + col * colStride_];
      }
      set
      {
        // Unlike the getter this checks no negative index; a negative index is then caught only by
        // the data block's own bounds.
        if (row >= rows_ || col >= cols_)
        {
          string message = string.Format("({0},{1}) is out of bounds.", row, col);
          throw new System.IndexOutOfRangeException(message);
        }
        dataBlock_[row * rowStride_ + col * colStride_] = value;
      }
    }

    /// <summary>
    /// Writes the matrix, dimensions and elements, to the given text writer.
    /// </summary>
    /// <param name="writer">
    /// A text writer, e.g. <c>StreamWriter</c> or <c>StringWriter</c>, to receive the 
    /// output.
    /// </param>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix.FloatComplexMatrix(System.IO.TextReader)">
    /// FloatComplexMatrix(TextReader)</seealso>
    public void Write(TextWriter writer)
    {
      Write(writer, null);
    }

    /// <summary>
    /// Writes the matrix, dimensions and elements, to the given text writer.
    /// </summary>
    /// <param name="writer">
    /// A text writer, e.g. <c>StreamWriter</c> or <c>StringWriter</c>, to receive the 
    /// output.
    /// </param>
    /// <param name="formatString">Format string applied to each matrix element.</param>
    /// <seealso cref="CenterSpace.NMath.Core.FloatComplexMatrix.FloatComplexMatrix(System.IO.TextReader)">
    /// FloatComplexMatrix(TextReader)</seealso>
    public void Write(TextWriter writer, string formatString)
    {
      // Same text format as ToString, so the TextReader constructor can read it back.
      writer.Write(rows_);
      writer.Write('x');
      writer.Write(cols_);
      writer.Write(" [ ");
      for (int i = 0; i < rows_; i++)
      {
        for (int j = 0; j < cols_; j++)
        {
          writer.Write(dataBlock_[i * rowStride_ + j * colStride_].ToString(formatString));
          writer.Write(' ');
          if (j == cols_ - 1 && i < rows_ - 1)
            writer.Write(' ');
        }
      }
      writer.Write(']');
    }
  }
}
