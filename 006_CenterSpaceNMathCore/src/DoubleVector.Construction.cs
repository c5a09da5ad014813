using System;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  public partial class DoubleVector
  {
    /// <summary>
    /// A vector of n zeros.
    /// </summary>
    public DoubleVector(int n)
      : this(new DoubleDataBlock(n), n, 1)
    {
    }

    /// <summary>
    /// A vector of n elements, each set to value.
    /// </summary>
    public DoubleVector(int n, double value)
      : this(n)
    {
      for (int i = 0; i < n; i++)
        block_[i] = value;
    }

    /// <summary>
    /// A vector holding a copy of the given values.
    /// </summary>
    public DoubleVector(params double[] data)
      : this(new DoubleDataBlock((double[])data.Clone(), 0), data.Length, 1)
    {
    }

    /// <summary>
    /// Reads back what GetObjectData stored.
    /// </summary>
    public DoubleVector(SerializationInfo si, StreamingContext ctx)
      : this((double[])si.GetValue(DataName, typeof(double[])))
    {
    }

    private void InternalParse(TextReader reader, NumberStyles styles, bool useStyles)
    {
      InternalParse(ParseHelper.ReadItem(reader), styles, useStyles);
    }

    /// <summary>
    /// Reads "[ 1 2 3 ]", the form ToString gives; the brackets may be left out.
    /// </summary>
    private void InternalParse(string s, NumberStyles styles, bool useStyles)
    {
      double[] data = ParseHelper.Items(s, 0, x => ParseHelper.ToDouble(x, styles, useStyles));
      block_ = new DoubleDataBlock(data, 0);
      numElements_ = data.Length;
    }
  }
}
