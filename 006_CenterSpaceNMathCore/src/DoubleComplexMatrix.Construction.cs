using System;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{

public partial class DoubleComplexMatrix
{
  /// <summary>
  /// Creates a rows x cols matrix of zeros, stored by column.
  /// </summary>
  public DoubleComplexMatrix( int rows, int cols )
    : this( rows, cols, new DoubleComplexDataBlock( rows * cols ) )
  {
  }

  /// <summary>
  /// Reads back what GetObjectData stored.
  /// </summary>
  public DoubleComplexMatrix( SerializationInfo si, StreamingContext ctx )
    : this( (DoubleComplex[,])si.GetValue( DataName, typeof( DoubleComplex[,] ) ) )
  {
  }

  /// <summary>
  /// Gives this matrix a new rows x cols block of zeros.
  /// </summary>
  public DoubleComplexMatrix ResizeAndClear( int rows, int cols )
  {
    dataBlock_ = new DoubleComplexDataBlock( rows * cols );
    rows_ = rows;
    cols_ = cols;
    rowStride_ = 1;
    colStride_ = rows;
    return this;
  }

  private void InternalParse( TextReader reader, NumberStyles styles, bool useStyles )
  {
    InternalParse( ParseHelper.ReadItem( reader ), styles, useStyles );
  }

  /// <summary>
  /// Reads "RxC [ (re,im) ... ]", the form ToString gives, with the elements row by row.
  /// </summary>
  private void InternalParse( string s, NumberStyles styles, bool useStyles )
  {
    DoubleComplex[] data = ParseHelper.Items( s, ParseRowAndCol( s ),
      x => ParseHelper.ToDoubleComplex( x, styles, useStyles ) );
    ResizeAndClear( rows_, cols_ );
    for( int k = 0; k < data.Length; k++ )
      this[k / cols_, k % cols_] = data[k];
  }
}

}
