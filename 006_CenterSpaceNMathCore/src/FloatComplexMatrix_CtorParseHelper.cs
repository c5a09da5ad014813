/*
 * Routes text input into matrix construction. The static Parse overloads call the matching
 * constructors, and those call the private InternalParse overloads here. These forward to
 * three-argument overloads, passing NumberStyles.None with false when the caller gives no styles,
 * or the caller's styles with true.
 */
using System;
using System.Globalization;
using System.IO;

namespace CenterSpace.NMath.Core
{
  public partial class FloatComplexMatrix
  {
    #region Ctor parsing helpers

    private void InternalParse(TextReader reader)
    {
      InternalParse(reader, NumberStyles.None, false);
    }

    private void InternalParse(TextReader reader, NumberStyles styles)
    {
      InternalParse(reader, styles, true);
    }

    private void InternalParse(string s)
    {
      InternalParse(s, NumberStyles.None, false);
    }

    private void InternalParse(string s, NumberStyles styles)
    {
      InternalParse(s, styles, true);
    }
    #endregion

    public static FloatComplexMatrix Parse(string s)
    {
      return new FloatComplexMatrix(s);
    }

    public static FloatComplexMatrix Parse(string s, NumberStyles styles)
    {
      return new FloatComplexMatrix(s, styles);
    }

    public static FloatComplexMatrix Parse(TextReader reader)
    {
      return new FloatComplexMatrix(reader);
    }

    public static FloatComplexMatrix Parse(TextReader reader, NumberStyles styles)
    {
      return new FloatComplexMatrix(reader, styles);
    }


  }
}
