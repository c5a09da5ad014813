using System;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  public partial class FloatComplexMatrix
  {
    /// <summary>
    /// Creates a rows x cols matrix of zeros, stored by column.
    /// </summary>
    public FloatComplexMatrix(int rows, int cols)
      : this(rows, cols, new FloatComplexDataBlock(rows * cols))
    {
    }

    /// <summary>
    /// Reads back what GetObjectData stored.
    /// </summary>
    public FloatComplexMatrix(SerializationInfo si, StreamingContext ctx)
      : this((FloatComplex[,])si.GetValue(DataName, typeof(FloatComplex[,])))
    {
    }

    /// <summary>
    /// Gives this matrix a new rows x cols block of zeros.
    /// </summary>
    public FloatComplexMatrix ResizeAndClear(int rows, int cols)
    {
      dataBlock_ = new FloatComplexDataBlock(rows * cols);
      rows_ = rows;
      cols_ = cols;
      rowStride_ = 1;
      colStride_ = rows;
      return this;
    }

    private void InternalParse(TextReader reader, NumberStyles styles, bool useStyles)
    {
      InternalParse(ParseHelper.ReadItem(reader), styles, useStyles);
    }

    /// <summary>
    /// Reads "RxC [ (re,im) ... ]", the form ToString gives, with the elements row by row.
    /// </summary>
    private void InternalParse(string s, NumberStyles styles, bool useStyles)
    {
      FloatComplex[] data = ParseHelper.Items(s, ParseRowAndCol(s),
        x => ParseHelper.ToFloatComplex(x, styles, useStyles));
      ResizeAndClear(rows_, cols_);
      for (int k = 0; k < data.Length; k++)
        this[k / cols_, k % cols_] = data[k];
    }
  }
}
