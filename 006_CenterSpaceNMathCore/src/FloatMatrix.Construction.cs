namespace CenterSpace.NMath.Core {

   #region Using Directives
   using System;
   using System.IO;
   using System.Globalization;
   using System.Runtime.Serialization;
   #endregion

   public partial class FloatMatrix
   {
      /// <summary>
      /// Creates a rows x cols matrix of zeros, stored by column.
      /// </summary>
      public FloatMatrix( int rows, int cols )
         : this( rows, cols, new FloatDataBlock( rows * cols ) )
      {
      }

      /// <summary>
      /// Reads back what GetObjectData stored.
      /// </summary>
      public FloatMatrix( SerializationInfo si, StreamingContext ctx )
         : this( (float[,])si.GetValue( DataName, typeof( float[,] ) ) )
      {
      }

      private void InternalParse( TextReader reader, NumberStyles styles, bool useStyles )
      {
         InternalParse( ParseHelper.ReadItem( reader ), styles, useStyles );
      }

      /// <summary>
      /// Reads "RxC [ ... ]", the form ToString gives, with the elements row by row.
      /// </summary>
      private void InternalParse( string s, NumberStyles styles, bool useStyles )
      {
         float[] data = ParseHelper.Items( s, ParseRowAndCol( s ),
            x => ParseHelper.ToFloat( x, styles, useStyles ) );
         dataBlock_ = new FloatDataBlock( rows_ * cols_ );
         rowStride_ = 1;
         colStride_ = rows_;
         for (int k = 0; k < data.Length; k++)
            this[k / cols_, k % cols_] = data[k];
      }

      private void InternalParse( int rows, int cols, TextReader reader, NumberStyles styles,
         bool useStyles, char delimiter )
      {
         InternalParse( rows, cols, reader.ReadToEnd(), styles, useStyles, delimiter );
      }

      /// <summary>
      /// Reads rows lines of cols numbers separated by the delimiter.
      /// </summary>
      private void InternalParse( int rows, int cols, string s, NumberStyles styles,
         bool useStyles, char delimiter )
      {
         rows_ = rows;
         cols_ = cols;
         dataBlock_ = new FloatDataBlock( rows * cols );
         rowStride_ = 1;
         colStride_ = rows;
         string[] lines = s.Split( '\n' );
         for (int i = 0; i < rows; i++)
         {
            string[] items = lines[i].Split( delimiter );
            for (int j = 0; j < cols; j++)
               this[i, j] = ParseHelper.ToFloat( items[j].Trim(), styles, useStyles );
         }
      }
   }

}
