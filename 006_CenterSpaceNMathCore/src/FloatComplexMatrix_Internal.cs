/*
 * Private checks that the operators, slice indexers and Apply methods use to validate sizes and
 * slice bounds before they touch the data block. Also a parser for the "rows x cols" header, and
 * conversions to DataTable and 2-D arrays that read elements in logical order through the indexer.
 */
using System;
using System.Data;

namespace CenterSpace.NMath.Core
{
  public partial class FloatComplexMatrix
  {
    #region Private methods

    private bool CheckSize(int rows, int cols)
    {
      return (rows == rows_) && (cols == cols_);
    }

    /// <summary>
    /// The last index reached is rowStart + rowStride * (rowLen - 1); for start 1, length 3 and
    /// stride 2 that is 5, so a 5-row matrix throws.
    /// </summary>
    private void CheckRowSlice(int rowStart, int rowLen, int rowStride, int col)
    {
      int rowEnd = rowStart + rowStride * (rowLen - 1);
      if (rowStart >= rows_ || rowEnd >= rows_ || col >= cols_ || col < 0)
      {
        string message = String.Format("(Slice({0},{1},{2}),{3}) is out of bounds.",
            rowStart, rowLen, rowStride, col);
        throw new IndexOutOfRangeException(message);
      }
    }

    private void CheckColSlice(int row, int colStart, int colLen, int colStride)
    {
      int colEnd = colStart + colStride * (colLen - 1);
      if (colStart >= cols_ || colEnd >= cols_ || row >= rows_ || row < 0)
      {
        string message = String.Format("(Slice({0},{1},{2}),{3}) is out of bounds.",
            row, colStart, colLen, colStride);
        throw new IndexOutOfRangeException(message);
      }
    }

    /// <summary>
    /// Checks both dimensions' start and computed end indices against the matrix size, using the
    /// same end formula as the single-slice checks.
    /// </summary>
    private void CheckSlice(int rowStart, int rowLen, int rowStride,
        int colStart, int colLen, int colStride)
    {
      int rowEnd = rowStart + rowStride * (rowLen - 1);
      int colEnd = colStart + colStride * (colLen - 1);
      if (colStart >= cols_ || rowStart >= rows_ || rowEnd >= rows_ || colEnd >= cols_)
      {
        string message = String.Format("(Slice({0},{1},{2}), Slice({3},{4},{5})) is out of bounds.",
            rowStart, rowLen, rowStride, colStart, colLen, colStride);
        throw new IndexOutOfRangeException(message);
      }
    }

    /// <summary>
    /// Reads a header such as "2x3 [": it skips whitespace and reads digits into rows_. It skips
    /// one non-digit separator and reads digits into cols_. For "2x3 [" this sets rows_ = 2 and
    /// cols_ = 3 and returns 3, the index just past the column count. It returns early, leaving the
    /// fields unchanged, if no digit is found where one is expected.
    /// </summary>
    private int ParseRowAndCol(string s)
    {
      int i = 0;
      while (char.IsWhiteSpace(s, i)) i++;
      if (!char.IsDigit(s, i))
        return i;

      int digitStart = i;
      while (char.IsDigit(s, i)) i++;
      int digitLen = i - digitStart;

      rows_ = int.Parse(s.Substring(digitStart, digitLen));

      while (char.IsWhiteSpace(s, i)) i++;
      if (!char.IsDigit(s, i))
        //only whitespace can follow 'x', and it must follow
        if (i >= s.Length)
          return i;
        else
          i++;

      while (char.IsWhiteSpace(s, i)) i++;
      if (!char.IsDigit(s, i))
        return i;

      digitStart = i;
      while (i < s.Length && char.IsDigit(s, i)) i++;
      digitLen = i - digitStart;

      cols_ = int.Parse(s.Substring(digitStart, digitLen));

      return i;
    }
    #endregion

    #region Interoperability

    public DataTable ToRealDataTable()
    {
      // Builds the table from the real-part matrix that NMathFunctions.Real returns, not from this
      // matrix's complex data block.
      return NMathFunctions.Real(this).ToDataTable();
    }

    public DataTable ToRealDataTable(string name)
    {
      return NMathFunctions.Real(this).ToDataTable(name);
    }

    public DataTable ToImagDataTable()
    {
      return NMathFunctions.Imag(this).ToDataTable();
    }

    public DataTable ToImagDataTable(string name)
    {
      return NMathFunctions.Imag(this).ToDataTable(name);
    }

    public FloatComplex[,] ToArray()
    {
      // The copy goes through the indexer, so strided views come out in logical row and column
      // order, and the array does not share storage with the matrix.
      var array = new FloatComplex[rows_, cols_];
      for (var i = 0; i < rows_; i++)
        for (var j = 0; j < cols_; j++)
          array[i, j] = this[i, j];
      return array;
    }
    #endregion
  }
}
