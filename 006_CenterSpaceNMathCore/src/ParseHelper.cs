using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Reads back the text that the vectors' and matrices' ToString and Write give: "[ 1 2 3 ]" for
  /// a vector, "2x3 [ 1 2 3  4 5 6 ]" for a matrix (elements row by row), complex elements as
  /// "(re,im)".
  /// </summary>
  internal static class ParseHelper
  {
    private static readonly char[] Separators = { ' ', '\t', '\r', '\n', '[', ']' };

    /// <summary>
    /// The items of s from position start on, split at whitespace and brackets, each read by parse.
    /// </summary>
    internal static T[] Items<T>( string s, int start, Func<string, T> parse )
    {
      string[] items = s.Substring( start ).Split( Separators, StringSplitOptions.RemoveEmptyEntries );
      T[] values = new T[items.Length];
      for ( int i = 0; i < items.Length; i++ )
        values[i] = parse( items[i] );
      return values;
    }

    /// <summary>
    /// Reads up to and including the next ']', so several vectors or matrices written one after
    /// another to the same writer can be read back one by one.
    /// </summary>
    internal static string ReadItem( TextReader reader )
    {
      StringBuilder sb = new StringBuilder();
      int c;
      while ( ( c = reader.Read() ) >= 0 )
      {
        sb.Append( (char)c );
        if ( c == ']' )
          break;
      }
      return sb.ToString();
    }

    internal static double ToDouble( string s, NumberStyles styles, bool useStyles )
    {
      return useStyles ? Double.Parse( s, styles ) : Double.Parse( s );
    }

    internal static float ToFloat( string s, NumberStyles styles, bool useStyles )
    {
      return useStyles ? Single.Parse( s, styles ) : Single.Parse( s );
    }

    /// <summary>
    /// "(re,im)", or a lone real number.
    /// </summary>
    internal static DoubleComplex ToDoubleComplex( string s, NumberStyles styles, bool useStyles )
    {
      string[] parts = s.Trim( '(', ')' ).Split( ',' );
      double im = parts.Length > 1 ? ToDouble( parts[1], styles, useStyles ) : 0.0;
      return new DoubleComplex( ToDouble( parts[0], styles, useStyles ), im );
    }

    internal static FloatComplex ToFloatComplex( string s, NumberStyles styles, bool useStyles )
    {
      string[] parts = s.Trim( '(', ')' ).Split( ',' );
      float im = parts.Length > 1 ? ToFloat( parts[1], styles, useStyles ) : 0f;
      return new FloatComplex( ToFloat( parts[0], styles, useStyles ), im );
    }
  }
}
