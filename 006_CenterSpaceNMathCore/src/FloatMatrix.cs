namespace CenterSpace.NMath.Core {

   #region Using Directives
   using System;
   using System.Text;
   using System.Runtime.Serialization;
   using System.Runtime.CompilerServices;
   using System.IO;
   using System.Data;
   using CenterSpace.NMath.Core;
   using CenterSpace.NMath.Kernel;
   #endregion

   /// <summary>
   /// Represents a matrix of single-precison floating point numbers.
   /// </summary>
   [Serializable()]
   public partial class FloatMatrix :
      ICloneable,
      ISerializable,
      System.Collections.IEnumerable
   {
      /// <summary>
      /// Key under which GetObjectData stores the row-major float[,] copy of the elements. Any code
      /// that reads this matrix back from serialized data must use the same name.
      /// </summary>
      private const string DataName = "Data";
      /// <summary>
      /// The elements live in this block. Other matrices, vectors and transposes may view the same
      /// block, so a write through one of them is seen by all of them.
      /// </summary>
      private FloatDataBlock dataBlock_;
      /// <summary>
      /// Element (i, j) is at i * rowStride_ + j * colStride_ within the block. A fresh matrix is
      /// column-major, with rowStride_ 1 and colStride_ equal to the row count. In a 3x2 matrix,
      /// element (2, 1) is therefore at 2 + 1 * 3 = 5.
      /// </summary>
      private int rowStride_;
      private int colStride_;
      private int rows_ = 0;
      private int cols_ = 0;

      #region Construction

      /// <summary>
      /// Leaves the block null and both strides zero. It is used only where every field is assigned
      /// right after, as in ShallowCopy and Transpose.
      /// </summary>
      private FloatMatrix() { }

      /// <summary>
      /// Creates a matrix filled with a constant value.
      /// </summary>
      /// <param name="rows">Number of rows in the constructed matrix.</param>
      /// <param name="cols">Number of columns in the constructed matrix.</param>
      /// <param name="initialValue">Value to be used when filling.</param>
      public FloatMatrix( int rows, int cols, float initialValue )
         : this( rows, cols )
      {
         // Fills the raw block in storage order. This reaches every element because the (rows,
         // cols) constructor gives a dense block of rows * cols floats.
         for (int i = 0; i < dataBlock_.Length; i++)
            dataBlock_[i] = initialValue;
      }
      /// <summary>
      /// Creates a matrix filled with floats starting with an initial
      /// and incremented by a specified value. Elements are filled columnwise.
      /// </summary>
      /// <param name="rows">Number of rows in the constructed matrix.</param>
      /// <param name="cols">Number of columns in the constructed matrix.</param>
      /// <param name="initialValue">Initial value to be used.</param>
      /// <param name="increment">Increment value.</param>
      public FloatMatrix( int rows, int cols, float initialValue, float increment )
         : this( rows, cols )
      {
         // Walks the block in storage order, which is column by column for a fresh matrix. A 2x2
         // matrix starting at 1 with step 1 holds 1 and 2 in its first column and 3 and 4 in its
         // second. Each step adds in float, so rounding error grows with the element count.
         for (int i = 0; i < dataBlock_.Length; i++)
         {
            dataBlock_[i] = initialValue;
            initialValue += increment;
         }
      }
      /// <summary>
      /// Initializes a matrix with an array of floats.
      /// </summary>
      /// <param name="rows">Number of rows in the constructed matrix.</param>
      /// <param name="cols">Number of columns in the constructed matrix.</param>
      /// <param name="data">Array of floats with which to fill the matrix.</param>
      /// <param name="storage">Whether array is stored by column or by row.</param>
      /// <remarks>
      /// When the array is stored by row, consecutive elements of the
      /// array fill the matrix row by row.
      /// </remarks>
      public FloatMatrix( int rows, int cols, float[] data, StorageType storage )
         : this( rows, cols )
      {
         // k counts how many elements have been written. A data array shorter than rows * cols
         // leaves the remaining elements unwritten instead of throwing.
         int i, j;
         int k = 0;
         for (i = 0; i < rows_; i++)
         {
            for (j = 0; j < cols_; j++)
            {
               if (k < data.Length)
               {
                  // With column storage, the source index is i + j * rows_. k only limits how many
                  // elements are written, and it counts them in row order.
                  if (storage == StorageType.ColumnMajor)
                     this[i, j] = data[i + j * rows_];
                  else
                     this[i, j] = data[k];
                  k++;
               }
            }
         }
      }
      /// <summary>
      /// Constructs a matrix from a two dimensional rectangualr array of
      /// floats.
      /// </summary>
      /// <param name="data">The two dimensional rectangular array
      /// containing the values to be copied.</param>
      public FloatMatrix( float[,] data ) :
         this( data.GetUpperBound( 0 ) + 1, data.GetUpperBound( 1 ) + 1 )
      {
         // GetUpperBound(d) + 1 is the length of each dimension when the array is zero-based.
         // Values go into column-major positions, so data[i, j] lands at i + j * rows.
         for (int i = 0; i < rows_; i++)
            for (int j = 0; j < cols_; j++)
               dataBlock_[i + j * rows_] = data[i, j];
      }
      /// <summary>
      /// Constructs a matrix from the values of a vector.
      /// </summary>
      /// <param name="v">Vector containing the values to copy.</param>
      /// <remarks>The matrix has the same number of rows as the vector
      /// has elements and one column.</remarks>
      public FloatMatrix( FloatVector v )
      {
         // Nothing is copied: the matrix shares the vector's block, so a change through either one
         // shows in the other. The vector's stride becomes the row stride, so a strided vector
         // still maps to the right elements.
         dataBlock_ = v.DataBlock;
         rows_ = v.Length;
         cols_ = 1;
         rowStride_ = v.Stride;
         colStride_ = v.Length;
      }

      /// <summary>
      /// Constructs a matrix with random values.
      /// </summary>
      /// <param name="rows">The number of rows in this
      /// <see cref="T:FloatMatrix"/>.</param>
      /// <param name="cols">The number of columns in this
      /// <see cref="T:FloatMatrix"/>.</param>
      /// <param name="random">The random number generator used to fill in
      /// the matrix</param>
      /// <remarks>Random matrices are filled in by calling
      /// RandomNumberGenerator.Fill</remarks>
      public FloatMatrix( int rows, int cols, RandomNumberGenerator random )
         : this( rows, cols )
      {
         // Hands the block's whole Data array to the generator, so every element gets a random
         // value.
         random.Fill( dataBlock_.Data );
      }

      /// <summary>
      /// Constructs a matrix using the given block of memory. The length
      /// of the memory block must equal the number of matrix elements.
      /// Data is assumed to be stored by column.
      /// </summary>
      /// <param name="rows">The number of rows in this
      /// <see cref="T:FloatMatrix"/>.</param>
      /// <param name="cols">The number of columns in this
      /// <see cref="T:FloatMatrix"/>.</param>
      /// <param name="data">The <see cref="T:FloatDataBlock"/> to use to
      /// hold this <see cref="T:FloatMatrix"/>.</param>
      public FloatMatrix( int rows, int cols, FloatDataBlock data )
      {
         // The block must hold exactly rows * cols floats, because the matrix assumes a dense
         // column-major layout with no gaps. The block is adopted as it is, not copied, so the
         // caller still shares it.
         if (rows * cols != data.Length)
            throw new MismatchedSizeException(
               "Length of data block must equal the number of matrix " +
               "elements (rows x cols)." );

         rows_ = rows;
         cols_ = cols;
         // Column-major layout: moving down one row steps by 1, and moving across one column steps
         // by the row count.
         rowStride_ = 1;
         colStride_ = rows;
         dataBlock_ = data;
      }
      /// <summary>
      /// Parses a <see cref="FloatMatrix"/> out of a string. The values
      /// are assumed to be in the same format as in an explicit
      /// <see cref="FloatMatrix"/> initializer.
      /// </summary>
      public FloatMatrix( string s )
      {
         // InternalParse sets every field, taking the row and column counts from the text.
         InternalParse( s );
      }

      /// <summary>
      /// Parses a <see cref="FloatMatrix"/> out of a string. The values
      /// are assumed to be in the same format as in an explicit
      /// <see cref="FloatMatrix"/> initializer.
      /// </summary>
      public FloatMatrix( string s, System.Globalization.NumberStyles styles )
      {
         InternalParse( s, styles );
      }

      /// <summary>
      /// Reads a matrix from a string containing numbers separated by
      /// a specified delimiter.
      /// </summary>
      /// <param name="s">The string being parsed.</param>
      /// <param name="delimiter">A character delimiting the numbers. White
      /// space in a string should not be used as a delimiter.</param>
      public FloatMatrix( string s, char delimiter )
      {
         InternalParse( s, delimiter );
      }

      /// <summary>
      /// Reads a matrix from a string, containing valid string representations
      /// of numbers separated by a specified delimiter.
      /// </summary>
      /// <param name="s">The string being parsed.</param>
      /// <param name="styles">A bitwise combination of enumeration values
      /// that indicate the permitted format of <c>s</c> passesd to
      /// <c>Double.Parse(s,styles)</c> to parse numbers from
      /// <c>s</c>.</param>
      /// <param name="delimiter">A character delimiting the numbers. White
      /// space in a string should not be used as a delimiter.</param>
      public FloatMatrix( string s, System.Globalization.NumberStyles styles,
         char delimiter )
      {
         InternalParse( s, styles, delimiter );
      }

      /// <summary>
      /// Reads a matrix from a string, containing numbers separated by
      /// a specified delimiter.
      /// </summary>
      /// <param name="rows">The number of rows of the constructed matrix.</param>
      /// <param name="cols">The number of columns of the constructed matrix.</param>
      /// <param name="s">The string being parsed.</param>
      /// <param name="delimiter">A character delimiting the numbers. White
      /// space in a string should not be used as a delimiter.</param>
      public FloatMatrix( int rows, int cols, string s, char delimiter )
      {
         InternalParse( rows, cols, s, delimiter );
      }
      /// <summary>
      /// Reads a matrix from a string, containing valid string representations
      /// of numbers, separated by a specified delimiter.
      /// </summary>
      /// <param name="rows">The number of rows of the constructed matrix.</param>
      /// <param name="cols">The number of columns of the constructed matrix.</param>
      /// <param name="s">The string to be parsed.</param>
      /// <param name="styles">A bitwise combination of enumeration values
      /// that indicate the permitted format of <c>s</c> passesd to
      /// <c>Double.Parse(s,styles)</c> to parse numbers from
      /// <c>s</c>.</param>
      /// <param name="delimiter">A character delimiting the numbers. White
      /// space in a string should not be used as a delimiter.</param>
      public FloatMatrix( int rows, int cols, string s,
         System.Globalization.NumberStyles styles, char delimiter )
      {
         InternalParse( rows, cols, s, styles, delimiter );
      }

      /// <summary>
      /// Reads a matrix from a textreader containing space delimited numbers.
      /// </summary>
      /// <param name="reader">The reader to read the numbers from.</param>
      public FloatMatrix( TextReader reader )
      {
         InternalParse( reader );
      }

      /// <summary>
      /// Reads a matrix from a textreader containing valid string
      /// representations of numbers, using the <c>"r"</c> format.
      /// </summary>
      /// <param name="reader">.The <see cref="TextReader"/> to read from.</param>
      /// <param name="styles">A bitwise combination of enumeration values
      /// that indicate the permitted format of <c>s</c> passesd to
      /// <c>Double.Parse(s,styles)</c> to parse numbers from
      /// <c>s</c>.</param>
      public FloatMatrix( TextReader reader, System.Globalization.NumberStyles styles )
      {
         InternalParse( reader, styles );
      }

      /// <summary>
      /// Reads a matrix from a textreader, containing numbers separated by
      /// a specified delimiter.
      /// </summary>
      /// <param name="rows">The number of rows of the constructed matrix.</param>
      /// <param name="cols">The number of columns of the constructed matrix.</param>
      /// <param name="reader">The reader to read the numbers from.</param>
      /// <param name="delimiter">A character delimiting the numbers. White
      /// space in a string should not be used as a delimiter.</param>
      public FloatMatrix( int rows, int cols, TextReader reader, char delimiter )
      {
         InternalParse( rows, cols, reader, delimiter );
      }
      /// <summary>
      /// Reads a matrix from a textreader, containing valid string representations
      /// of numbers, separated by a specified delimiter.
      /// </summary>
      /// <param name="rows">The number of rows of the constructed matrix.</param>
      /// <param name="cols">The number of columns of the constructed matrix.</param>
      /// <param name="reader">The reader to read the numbers from.</param>
      /// <param name="styles">A bitwise combination of enumeration values
      /// that indicate the permitted format of <c>s</c> passesd to
      /// <c>Double.Parse(s,styles)</c> to parse numbers from
      /// <c>s</c>.</param>
      /// <param name="delimiter">A character delimiting the numbers. White
      /// space in a string should not be used as a delimiter.</param>
      public FloatMatrix( int rows, int cols, TextReader reader,
         System.Globalization.NumberStyles styles, char delimiter )
      {
         InternalParse( rows, cols, reader, styles, delimiter );
      }

      /// <summary>
      /// Reads a matrix from a datatable.
      /// </summary>
      /// <param name="table">The datatable to read from</param>
      /// <remarks>
      /// Values in the datatable are converted to System.Single, therefore the
      /// values in each row must be convertible to a System.Single.</remarks>
      public FloatMatrix(DataTable table) : this(new DataView(table)) { }

      /// <summary>
      /// Reads a matrix from a dataview.
      /// </summary>
      /// <param name="view">The dataview to read from</param>
      /// <remarks>
      /// Values in each dataview's row  are converted to System.Single, therefore,
      /// the values in each row must be convertible to a System.Single.</remarks>
      public FloatMatrix( DataView view )
         : this( view.Count, view.Table.Columns.Count )
      {
         // Rows follow the view's current order. Each value goes through Convert.ToSingle, which
         // throws for values it cannot convert, such as DBNull.
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               this[i, j] = Convert.ToSingle( view[i][j] );
         }
      }

      /// <summary>
      /// Reads a matrix from a <see cref="DataRowCollection"/>.
      /// </summary>
      /// <param name="rows">The <see cref="DataRowCollection"/> to read from</param>
      /// <remarks>
      /// Values in each <see cref="DataRow"/> are converted to System.Single, therefore,
      /// the values in each <see cref="DataRow"/>  must be convertible to a
      /// System.Single.</remarks>
      public FloatMatrix(DataRowCollection rows)
         : this(rows.Count, rows[0].Table.Columns.Count)
      {
         // The initializer reads rows[0], so an empty collection throws before any element is
         // read. The column count comes from the first row's table.
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               this[i, j] = Convert.ToSingle(rows[i][j]);
         }
      }

      /// <summary>
      /// Reads a matrix from an array of <see cref="DataRow"/>'s.
      /// </summary>
      /// <param name="rows">The array of <see cref="DataRow"/>'s to read from</param>
      /// <remarks>
      /// Values in each <see cref="DataRow"/> are converted to System.Single, therefore,
      /// the values in each <see cref="DataRow"/>  must be convertible to a
      /// System.Single.</remarks>
      public FloatMatrix(DataRow[] rows)
         : this(rows.Length, rows[0].Table.Columns.Count)
      {
         // The initializer reads rows[0], so an empty array throws. Every row is read with the
         // column count of the first row's table.
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               this[i, j] = Convert.ToSingle(rows[i][j]);
         }
      }
      #endregion Construction

      #region Properties

      public int Rows
      {
         get { return rows_; }
      }

      public int Cols
      {
         get { return cols_; }
      }

      public int RowStride
      {
         get { return rowStride_; }
      }

      public int ColStride
      {
         get { return colStride_; }
      }

      public FloatDataBlock DataBlock
      {
         get { return dataBlock_; }
      }
      #endregion Properties

      #region Object Override

      /// <summary>
      /// See <see cref="Object.GetHashCode"/>.
      /// </summary>
      public override int GetHashCode()
      {
         // XOR of element hashes, so equal matrices always get equal hashes, as Equals requires.
         // The result does not depend on element order, so a matrix and a permutation of its
         // elements hash the same. Shape is not part of the hash.
         int hash = 1;
         for (int i = 0; i < rows_; i++)
            for (int j = 0; j < cols_; j++)
            {
               hash ^= this[i, j].GetHashCode();
            }
         return hash;
      }

      /// <summary>
      /// See <see cref="Object.ToString"/>
      /// </summary>
      public override string ToString()
      {
         return ToString( null );
      }

      /// <summary>
      /// Converts the value of this instance to an equivalent string
      /// representation using <paramref name="formatString"/> for double
      /// formatting.
      /// </summary>
      /// <param name="formatString">A standard or custom numeric format
      /// string that defines the format of the double elements in this
      /// matrix.</param>
      /// <returns>A string containing a space delimited representation of
      /// the matrix that can be parsed.</returns>
      public string ToString( string formatString )
      {
         StringBuilder sb = new StringBuilder();
         // Layout is "RxC [ " followed by each element and a space, with one extra space between
         // rows. Rows (1, 2) and (3, 4) give "2x2 [ 1 2  3 4 ]".
         sb.Append( rows_ + "x" + cols_ + " [ " );
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               // Reads the block through the strides, so views and transposes print in their
               // logical row order.
               sb.Append( dataBlock_[i * rowStride_ + j * colStride_].ToString( formatString ) );
               sb.Append( ' ' );
               // The double space after the last element of each row except the final one marks
               // the row boundary.
               if ((j == (cols_ - 1)) && ((i < (rows_ - 1))))
                  sb.Append( ' ' );
            }
         }
         sb.Append( ']' );
         return sb.ToString();
      }

      /// <summary>
      /// Converts the value of this instance to an equivalent
      /// comma-separated string representation.
      /// </summary>
      /// <returns>A string containing a comma delimited representation of
      /// the matrix.</returns>
      public string ToCommaSeparated()
      {
         return ToCommaSeparated( null );
      }

      /// <summary>
      /// Converts the value of this instance to an equivalent
      /// comma-separated string representation using <paramref
      /// name="formatString"/> for formatting double elements.
      /// </summary>
      /// <param name="formatString">A standard or custom numeric format
      /// string that defines the format of the double elements in this
      /// matrix.</param>
      /// <returns>A string containing a comma delimited representation of
      /// the matrix.</returns>
      public string ToCommaSeparated( string formatString )
      {
         StringBuilder sb = new StringBuilder();
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               // Every row ends with '\n', including the last one. A matrix with no rows gives an
               // empty string.
               sb.Append( dataBlock_[i * rowStride_ + j * colStride_].ToString( formatString ) );
               if (j < (cols_ - 1))
                  sb.Append( ',' );
               else
                  sb.Append( '\n' );
            }
         }
         return sb.ToString();
      }

      /// <summary>
      /// Converts the value of this instance to an equivalent
      /// tab-delimited string representation.
      /// </summary>
      /// <returns>A string containing a tab delimited representation of
      /// the matrix.</returns>
      public string ToTabDelimited()
      {
         return ToTabDelimited( null );
      }

      /// <summary>
      /// Converts the value of this instance to an equivalent
      /// tab-delimited string representation using <paramref
      /// name="formatString"/> for formatting double elements.
      /// </summary>
      /// <param name="formatString">A standard or custom numeric format
      /// string that defines the format of the double elements in this
      /// matrix.</param>
      /// <returns>A string containing a tab delimited representation of
      /// the matrix.</returns>
      public string ToTabDelimited( string formatString )
      {
         StringBuilder sb = new StringBuilder();
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               // Same layout as the comma form, with tabs between elements and '\n' after every
               // row.
               sb.Append( dataBlock_[i * rowStride_ + j * colStride_].ToString( formatString ) );
               if (j < (cols_ - 1))
                  sb.Append( '\t' );
               else
                  sb.Append( '\n' );
            }
         }
         return sb.ToString();
      }

      /// <summary>
      /// Determines whether the specified <see cref="T:System.Object"/>
      /// is equal to the current <see cref="Object"/>.
      /// </summary>
      /// <param name="o">The <see cref="T:System.Object"/> to compare
      /// with the current
      /// <see cref="T:System.Object"/>.</param>
      /// <returns>Returns true if the specified
      /// <see cref="T:System.Object"/> is equal to the current
      /// <see cref="T:System.Object"/>false.
      /// </returns>
      public override bool Equals( object o )
      {
         // Compares exact runtime types, so an instance of a derived type never equals a plain
         // FloatMatrix.
         if (o == null || o.GetType() != GetType())
            return false;

         FloatMatrix om = (FloatMatrix)o;
         if ((om.rows_ != rows_) || (om.cols_ != cols_))
            return false;

         // Compares with float !=, so any NaN element makes the matrices unequal, even to
         // themselves. Positive and negative zero compare equal. NaNEquals treats NaN pairs as
         // equal.
         for (int i = 0; i < rows_; i++)
            for (int j = 0; j < cols_; j++)
               if (this[i, j] != om[i, j])
                  return false;
         return true;
      }

      /// <summary>
      /// Determines whether the specified <see cref="T:FloatMatrix"/>
      /// is equal to the current <see cref="FloatMatrix"/> with
      /// <see cref="Double.NaN"/> values considered equal.
      /// </summary>
      /// <param name="o">The <see cref="T:FloatMatrix"/> to compare
      /// with the current
      /// <see cref="T:FloatMatrix"/>.</param>
      /// <returns>Returns true if the specified
      /// <see cref="T:FloatMatrix"/> is equal to the current
      /// <see cref="T:FloatMatrix"/>.
      /// </returns>
      public bool NaNEquals( object o )
      {
         if (o == null || o.GetType() != GetType())
            return false;

         FloatMatrix om = (FloatMatrix)o;
         if ((om.rows_ != rows_) || (om.cols_ != cols_))
            return false;

         for (int i = 0; i < rows_; i++)
            for (int j = 0; j < cols_; j++)
              if (!Double.IsNaN( this[i, j] ) || !Double.IsNaN( om[i, j] ))
                 if (this[i, j] != om[i, j])
                    return false;
         return true;
      }
      #endregion Object Override

      #region Functional Operations

      /// <summary>
      /// Applies a function to the matrix.
      /// </summary>
      /// <param name="function">The unary function to apply.</param>
      /// <returns>The new matrix.</returns>
      public FloatMatrix Apply( NMathFunctions.FloatUnaryFunction function )
      {
         // Results go into a new dense matrix, and the source is left unchanged.
         FloatMatrix result = new FloatMatrix( rows_, cols_ );
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               result[i, j] = function( this[i, j] );
         }

         return result;
      }

      /// <summary>
      /// Applies a function to the matrix with parameters.
      /// </summary>
      /// <param name="function">The binary function to apply.</param>
      /// <param name="x">The parameter to the function.</param>
      /// <returns>The new matrix.</returns>
      public FloatMatrix Apply( NMathFunctions.FloatIntFunction function, int x )
      {
         FloatMatrix result = new FloatMatrix( rows_, cols_ );
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               result[i, j] = function( this[i, j], x );
         }

         return result;
      }

      /// <summary>
      /// Applies a function to the matrix with parameters.
      /// </summary>
      /// <param name="function">The binary function to apply.</param>
      /// <param name="x">The parameter to the function.</param>
      /// <returns>The new matrix.</returns>
      public FloatMatrix Apply( NMathFunctions.FloatBinaryFunction function, float x )
      {
         FloatMatrix result = new FloatMatrix( rows_, cols_ );
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               result[i, j] = function( this[i, j], x );
         }
         return result;
      }

      /// <summary>
      /// Applies a binary function to the matrix and a second matrix.
      /// </summary>
      /// <param name="function">The binary function to apply.</param>
      /// <param name="B">The matrix to use as the second parameter in applying the function.</param>
      /// <returns>The new matrix.</returns>
      public FloatMatrix Apply( NMathFunctions.FloatBinaryFunction function, FloatMatrix B )
      {
         // The size check comes before the allocation, so a mismatch throws without allocating a
         // result.
         if (!CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Applying binary function",
               rows_, cols_, B.rows_, B.cols_ );

         FloatMatrix result = new FloatMatrix( rows_, cols_ );
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               result[i, j] = function( this[i, j], B[i, j] );
         }

         return result;
      }

      /// <summary>
      /// Applies a vector function to each column and returns a vector.
      /// </summary>
      /// <param name="function">The vector function to apply.</param>
      /// <returns>A new vector containing the values returned by the vector function.</returns>
      public FloatVector ApplyColumns( NMathFunctions.FloatVectorFloatFunction function )
      {
         // Col returns a view on this matrix's block, so a function that writes to its argument
         // changes this matrix.
         FloatVector result = new FloatVector( cols_ );
         for (int i = 0; i < cols_; i++)
         {
            result[i] = function( Col( i ) );
         }

         return result;
      }

      /// <summary>
      /// Applies a function to the matrix, overwriting the matrix with the results.
      /// </summary>
      /// <param name="function">The function to apply.</param>
      /// <returns>The matrix.</returns>
      public FloatMatrix Transform( NMathFunctions.FloatFunction function )
      {
         // The function is called once per element, in row-major order. That order decides which
         // value lands where when the function keeps state, such as a generator.
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               this[i, j] = function();
         }

         return this;
      }

      /// <summary>
      /// Applies a unary function to the matrix, overwriting the matrix with the results.
      /// </summary>
      /// <param name="function">The unary function to apply.</param>
      /// <returns>The matrix.</returns>
      public FloatMatrix Transform( NMathFunctions.FloatUnaryFunction function )
      {
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               // Works in place. Any other matrix or vector sharing this block sees the new
               // values.
               float x = this[i, j];
               this[i, j] = function( x );
            }
         }

         return this;
      }

      /// <summary>
      /// Applies a binary function to the matrix with a parameter, overwriting the matrix with the results.
      /// </summary>
      /// <param name="function">The binary function to apply.</param>
      /// <param name="x">The parameter to the function.</param>
      /// <returns>The matrix.</returns>
      public FloatMatrix Transform( NMathFunctions.FloatIntFunction function, int x )
      {
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               float y = this[i, j];
               this[i, j] = function( y, x );
            }
         }
         return this;
      }

      /// <summary>
      /// Applies a binary function with a parameter to the matrix, overwriting the matrix with the results.
      /// </summary>
      /// <param name="function">The binary function to apply.</param>
      /// <param name="x">The parameter to the function.</param>
      /// <returns>The matrix.</returns>
      public FloatMatrix Transform( NMathFunctions.FloatBinaryFunction function, float x )
      {
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               float y = this[i, j];
               this[i, j] = function( y, x );
            }
         }
         return this;
      }

      /// <summary>
      /// Applies a binary function to the matrix and a second matrix, overwriting the matrix with the results.
      /// </summary>
      /// <param name="function">The binary function to apply.</param>
      /// <param name="B">The matrix to use as the second parameter in applying the function.</param>
      /// <returns>The matrix.</returns>
      public FloatMatrix Transform( NMathFunctions.FloatBinaryFunction function, FloatMatrix B )
      {
         // If B shares storage with this matrix, elements that were already overwritten are read
         // in their new state, because traversal is row-major.
         if (!CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Apply binary function",
               rows_, cols_, B.rows_, B.cols_ );

         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               float y = this[i, j];
               this[i, j] = function( y, B[i, j] );
            }
         }

         return this;
      }
      #endregion Functional Operations

      #region Cloning

      /// <summary>
      /// Returns a deep copy of the object.
      /// </summary>
      public object Clone()
      {
         // The copy is always dense and column-major, whatever strides this matrix has, and it
         // shares nothing with the source.
         FloatMatrix result = new FloatMatrix( rows_, cols_ );
         DotNetBlas.Copy( rows_, cols_, dataBlock_, rowStride_, colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      /// <summary>
      /// Makes this instance a deep copy of itself.
      /// </summary>
      /// <returns> A reference to this instance.</returns>
      public FloatMatrix DeepenThisCopy()
      {
         // Replaces the shared block with a private dense copy. Other views keep the old block and
         // no longer see changes made through this matrix.
         FloatDataBlock copy = new FloatDataBlock( rows_ * cols_ );
         DotNetBlas.Copy( rows_, cols_, dataBlock_, rowStride_, colStride_,
            copy, 1, rows_ );
         dataBlock_ = copy;
         rowStride_ = 1;
         colStride_ = rows_;

         return this;
      }
      /// <summary>
      /// Returns a new matrix that references this instance's values (no
      /// copy of the values is made).
      /// </summary>
      /// <returns> A new matrix whose values are referenced by this
      /// instance.</returns>
      public FloatMatrix ShallowCopy()
      {
         // The new matrix shares the same block and strides, so a write through either one is
         // visible in both.
         FloatMatrix m = new FloatMatrix();

         m.rows_ = rows_;
         m.cols_ = cols_;
         m.rowStride_ = rowStride_;
         m.colStride_ = colStride_;
         m.dataBlock_ = dataBlock_;

         return m;
      }
      #endregion Cloning

      #region IEnumerable Members

      /// <summary>
      /// Returns an enumerator that can iterate through the matrix.
      /// </summary>
      /// <returns>An enumerator to enumerate the matrix.</returns>
      public System.Collections.IEnumerator GetEnumerator()
      {
         return GetFloatEnumerator();
      }

      /// <summary>
      /// Returns a <see cref="FloatMatrixEnumerator"/> that can iterate through
      /// the matrix.
      /// </summary>
      /// <returns>A <see cref="FloatMatrixEnumerator"/> for this
      /// <see cref="FloatMatrix"/>.</returns>
      public IFloatEnumerator GetFloatEnumerator()
      {
         return new FloatMatrixEnumerator( this );
      }
      #endregion IEnumerable Members

      #region Accessors

      public FloatVector Col( int j )
      {
         if (j < 0 || j >= cols_)
            throw new IndexOutOfRangeException( "Invalid column: " + j );
         // The vector starts j * colStride_ into the same storage and steps by rowStride_. It
         // aliases the column instead of copying it.
         FloatDataBlock block = new FloatDataBlock( dataBlock_, j * colStride_ );
         return new FloatVector( block, rows_, rowStride_ );
      }

      public FloatVector Row( int i )
      {
         if (i < 0 || i >= rows_)
            throw new IndexOutOfRangeException( "Invalid row: " + i );
         FloatDataBlock block = new FloatDataBlock( dataBlock_, i * rowStride_ );
         // The vector starts i * rowStride_ into the same storage and steps by colStride_, so it
         // aliases the row.
         return new FloatVector( block, cols_, colStride_ );
      }

      /// <summary>
      /// Indices are not checked here; the caller must keep i, j, n and both steps inside the
      /// matrix. The two steps combine into one stride. With steps 1 and 1 on a column-major 3x3,
      /// the stride is 1 + 3 = 4, which walks the main diagonal.
      /// </summary>
      public FloatVector Slice( int i, int j, int n, int rowStride, int colStride )
      {
         FloatDataBlock block = new FloatDataBlock( dataBlock_, i * rowStride_ + j * colStride_ );
         return new FloatVector( block, n, rowStride_ * rowStride + colStride_ * colStride );
      }

      public FloatMatrix Transpose()
      {
         // No copy is made: the rows and columns swap, and so do the strides. The result shares
         // its block with this matrix.
         FloatMatrix t = new FloatMatrix();
         t.dataBlock_ = dataBlock_;
         t.rows_ = cols_;
         t.cols_ = rows_;
         t.colStride_ = rowStride_;
         t.rowStride_ = colStride_;
         return t;
      }

      public FloatVector Diagonal( int k )
      {
         int length, row, col;
         // k above zero selects a diagonal above the main one, and k below zero one below it. For
         // a 3x4 matrix, k = 1 starts at (0, 1) with length min(3, 3) = 3, and k = -1 starts at
         // (1, 0) with length min(4, 2) = 2.
         if (k >= 0)
         {
            row = 0;
            col = k;
            length = rows_ < cols_ - k ? rows_ : cols_ - k;
         }
         else
         {
            row = -k;
            col = 0;
            length = cols_ < rows_ + k ? cols_ : rows_ + k;
         }
         return this.Slice( row, col, length, 1, 1 );
      }

      public FloatVector Diagonal()
      {
         return Diagonal( 0 );
      }

      public float this[int row, int col]
      {
         get
         {
            // Rejects any row or column index outside 0..Rows-1 and 0..Cols-1.
            if (row >= rows_ || col >= cols_ || row < 0 || col < 0)
               throw new IndexOutOfRangeException(
                  String.Format( "({0},{1}) is out of bounds.", row, col ) );
            return dataBlock_[row * rowStride_ + col * colStride_];
         }
         set
         {
            if (row >= rows_ || col >= cols_)
               throw new IndexOutOfRangeException(
                  String.Format( "({0},{1}) is out of bounds.", row, col ) );
            dataBlock_[row * rowStride_ + col * colStride_] = value;
         }
      }

      public FloatVector this[Slice rowSlice, int col]
      {
         get
         {
            // Begin and Length resolve the slice against the current row count.
            int rowStart = rowSlice.Begin( rows_ );
            int rowLen = rowSlice.Length( rows_ );
            int rowStride = rowSlice.Stride;
            CheckRowSlice( rowStart, rowLen, rowStride, col );
            // The returned vector aliases the selected rows of the column, so writing to it writes
            // to the matrix.
            FloatDataBlock block = new FloatDataBlock( dataBlock_,
               colStride_ * col + rowStart * rowStride_ );
            return new FloatVector( block, rowLen, rowStride * rowStride_ );
         }
         set
         {
            int rowStart = rowSlice.Begin( rows_ );
            int rowLen = rowSlice.Length( rows_ );
            int rowStride = rowSlice.Stride;
            CheckRowSlice( rowStart, rowLen, rowStride, col );
            // Copies rowLen values from the value vector, stepping by its stride, into the matrix
            // at rowStart with step rowStride * rowStride_.
            DotNetBlas.copy( rowLen, value.DataBlock, 0, value.Stride, dataBlock_,
               rowStart * rowStride_ + col * colStride_, rowStride * rowStride_ );
         }
      }

      public FloatMatrix this[Slice rowSlice, Slice colSlice]
      {
         set
         {
            int rowStart = rowSlice.Begin( rows_ );
            int rowLen = rowSlice.Length( rows_ );
            int rowStride = rowSlice.Stride;
            int colStart = colSlice.Begin( cols_ );
            int colLen = colSlice.Length( cols_ );
            int colStride = colSlice.Stride;
            CheckSlice( rowStart, rowLen, rowStride, colStart, colLen, colStride );
            // Copies a rowLen x colLen block from value, starting at value's own origin, into the
            // selected rows and columns of this matrix.
            DotNetBlas.Copy( rowLen, colLen, value.dataBlock_, 0, 0,
               value.rowStride_, value.colStride_, dataBlock_, rowStart * rowStride_,
               colStart * colStride_, rowStride * rowStride_, colStride * colStride_ );
         }
      }

      public FloatVector this[int row, Slice colSlice]
      {
         get
         {
            int colStart = colSlice.Begin( cols_ );
            int colLen = colSlice.Length( cols_ );
            int colStride = colSlice.Stride;
            CheckColSlice( row, colStart, colLen, colStride );
            FloatDataBlock block = new FloatDataBlock( dataBlock_,
               rowStride_ * row + colStart * colStride_ );
            // The returned vector aliases the selected columns of the row.
            return new FloatVector( block, colLen, colStride * colStride_ );
         }
         set
         {
            int colStart = colSlice.Begin( cols_ );
            int colLen = colSlice.Length( cols_ );
            int colStride = colSlice.Stride;
            CheckColSlice( row, colStart, colLen, colStride );
            DotNetBlas.copy( colLen, value.DataBlock, 0, value.Stride, dataBlock_,
               row * rowStride_ + colStart * colStride_, colStride_ * colStride );
         }
      }
      #endregion Accessors

      #region Operations

      public float OneNorm()
      {
         // Largest absolute column sum, starting from 0, so a matrix with no columns gives 0. For
         // rows (1, -2) and (3, 4), the column sums are 4 and 6, so the result is 6.
         float max = 0f;
         for (int j = 0; j < cols_; j++)
         {
            float sum = NMathFunctions.AbsSum( Col( j ) );
            max = sum > max ? sum : max;
         }
         return max;
      }

      public float InfinityNorm()
      {
         // Largest absolute row sum. For rows (1, -2) and (3, 4), the row sums are 3 and 7, so the
         // result is 7.
         float max = 0f;
         for (int i = 0; i < rows_; i++)
         {
            float sum = NMathFunctions.AbsSum( Row( i ) );
            max = sum > max ? sum : max;
         }
         return max;
      }

      public FloatMatrix Increment( float s )
      {
         for (int i = 0; i < Rows; i++)
         {
            for (int j = 0; j < Cols; j++)
               this[i, j] += s;
         }
         return this;
      }

      public FloatMatrix Scale( float s )
      {
         // Scales in place through the strides, so every view sharing the block sees the change.
         DotNetBlas.Scale( rows_, cols_, s, dataBlock_, rowStride_, colStride_ );
         return this;
      }

      public FloatMatrix Resize( int rows, int cols )
      {
         // When the element count stays the same and the storage is column-major (row stride 1),
         // it is reinterpreted without copying. A 2x3 matrix becomes 3x2 with its elements kept in
         // the same storage order.
         if (rows * cols == dataBlock_.Length && rowStride_ == 1)
         {
            rows_ = rows;
            cols_ = cols;
            colStride_ = rows;
         }
         else
         {
            // A new dense block is allocated, and the overlapping top-left part is copied into it
            // in column-major order. Going from 2x2 to 3x3 keeps the four old values at (0..1,
            // 0..1).
            FloatDataBlock block = new FloatDataBlock( rows * cols );
            int copyRows = rows < rows_ ? rows : rows_;
            int copyCols = cols < cols_ ? cols : cols_;
            if (copyCols > 0 && copyRows > 0)
               DotNetBlas.Copy( copyRows, copyCols, dataBlock_, rowStride_, colStride_,
                  block, 1, rows );
            dataBlock_ = block;
            rows_ = rows;
            cols_ = cols;
            colStride_ = rows_;
            rowStride_ = 1;
         }
         return this;
      }

      public FloatMatrix Set( Slice rowSlice, Slice colSlice, float x )
      {
         int rowStart = rowSlice.Begin( rows_ );
         int rowLen = rowSlice.Length( rows_ );
         int rowStride = rowSlice.Stride;
         int colStart = colSlice.Begin( cols_ );
         int colLen = colSlice.Length( cols_ );
         int colStride = colSlice.Stride;
         CheckSlice( rowStart, rowLen, rowStride, colStart, colLen, colStride );
         for (int i = 0; i < rowLen; i++)
         {
            for (int j = 0; j < colLen; j++)
            {
               // Works with absolute indices. After each row, colStart is wound back by colLen *
               // colStride so the next row starts in the same column.
               this[rowStart, colStart] = x;
               colStart += colStride;
            }
            rowStart += rowStride;
            colStart -= colLen * colStride;
         }
         return this;
      }

      public FloatMatrix Set( Slice rowSlice, int col, float x )
      {
         int rowStart = rowSlice.Begin( rows_ );
         int rowLen = rowSlice.Length( rows_ );
         int rowStride = rowSlice.Stride;
         CheckRowSlice( rowStart, rowLen, rowStride, col );
         for (int i = 0; i < rowLen; i++)
         {
            this[rowStart, col] = x;
            rowStart += rowStride;
         }
         return this;
      }

      public FloatMatrix Set( int row, Slice colSlice, float x )
      {
         int colStart = colSlice.Begin( cols_ );
         int colLen = colSlice.Length( cols_ );
         int colStride = colSlice.Stride;
         CheckColSlice( row, colStart, colLen, colStride );
         for (int j = 0; j < colLen; j++)
         {
            this[row, colStart] = x;
            colStart += colStride;
         }
         return this;
      }
      #endregion Operations

      #region Serialization

      public void GetObjectData( SerializationInfo si, StreamingContext ctx )
      {
         // Stores the logical elements as a row-major array, so strides and block sharing are not
         // carried through serialization.
         float[,] data = new float[rows_, cols_];
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               data[i, j] = this[i, j];
         }
         si.AddValue( DataName, data, data.GetType() );
      }
      #endregion Serialization

      #region Output

      public void Write( TextWriter writer )
      {
         Write( writer, null );
      }

      public void Write( TextWriter writer, string formatString )
      {
         // Writes the same "RxC [ ... ]" layout as ToString.
         writer.Write( rows_ );
         writer.Write( "x" );
         writer.Write( cols_ );
         writer.Write( " [ " );
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               writer.Write( dataBlock_[i * rowStride_ + j * colStride_].ToString( formatString ) );
               writer.Write( ' ' );
               if ((j == (cols_ - 1)) && (i < (rows_ - 1)))
                  writer.Write( ' ' );
            }
         }
         writer.Write( ']' );
      }

      public void WriteAsCSV( TextWriter writer )
      {
         WriteAsCSV( writer, null );
      }

      public void WriteAsCSV( TextWriter writer, string formatString )
      {
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
            {
               writer.Write( dataBlock_[i * rowStride_ + j * colStride_].ToString( formatString ) );
               if (j < (cols_ - 1))
                  writer.Write( ',' );
               else
                  writer.Write( '\n' );
            }
         }
      }
      #endregion Output

      #region Parsing

      private void InternalParse( TextReader reader )
      {
         InternalParse( reader, System.Globalization.NumberStyles.None, false );
      }

      private void InternalParse( TextReader reader, System.Globalization.NumberStyles styles )
      {
         InternalParse( reader, styles, true );
      }

      private void InternalParse( string s )
      {
         InternalParse( s, System.Globalization.NumberStyles.None, false );
      }

      private void InternalParse( string s, System.Globalization.NumberStyles styles )
      {
         InternalParse( s, styles, true );
      }

      private void InternalParse( int rows, int cols, TextReader reader, char delimiter )
      {
         InternalParse( rows, cols, reader, System.Globalization.NumberStyles.None, false, delimiter );
      }

      private void InternalParse( int rows, int cols, TextReader reader,
         System.Globalization.NumberStyles styles, char delimiter )
      {
         InternalParse( rows, cols, reader, styles, true, delimiter );
      }

      /// <summary>
      /// The column count is the number of delimiters on the first line plus one, and the row count
      /// is the number of newlines. "1,2,3\n4,5,6\n" gives 3 columns and 2 rows. A last line with
      /// no trailing newline is not counted as a row.
      /// </summary>
      private void InternalParse( string s, char delimiter )
      {
         int rows = 0;
         int cols = 0;
         for (int i = 0; i < s.Length; i++)
         {
            if (rows == 0)
            {
               if (s[i] == delimiter)
                  cols++;
               else if (s[i] == '\n')
               {
                  rows++;
                  cols++;
               }
            }
            else if (s[i] == '\n')
               rows++;
         }
         InternalParse( rows, cols, s, System.Globalization.NumberStyles.None, false, delimiter );
      }

      private void InternalParse( string s, System.Globalization.NumberStyles styles, char delimiter )
      {
         int rows = 0;
         int cols = 0;
         for (int i = 0; i < s.Length; i++)
         {
            if (rows == 0)
            {
               if (s[i] == delimiter)
                  cols++;
               else if (s[i] == '\n')
               {
                  rows++;
                  cols++;
               }
            }
            else if (s[i] == '\n')
               rows++;
         }
         InternalParse( rows, cols, s, styles, true, delimiter );
      }

      private void InternalParse( int rows, int cols, string s, char delimiter )
      {
         InternalParse( rows, cols, s, System.Globalization.NumberStyles.None, false, delimiter );
      }

      private void InternalParse( int rows, int cols, string s,
         System.Globalization.NumberStyles styles, char delimiter )
      {
         InternalParse( rows, cols, s, styles, true, delimiter );
      }

      /// <summary>
      /// Reads a leading "RxC" header: the row digits, one separator character, then the column
      /// digits, with whitespace allowed around each part. "2x3 [ ..." sets 2 rows and 3 columns
      /// and returns 3. If there is no leading digit, it returns the position without setting
      /// either count.
      /// </summary>
      private int ParseRowAndCol( string s )
      {
         int pos = 0;
         while (Char.IsWhiteSpace( s, pos ))
            pos++;
         if (!Char.IsDigit( s, pos ) || pos >= s.Length)
            return pos;

         int start = pos;
         while (Char.IsDigit( s, pos ))
            pos++;
         rows_ = Int32.Parse( s.Substring( start, pos - start ) );

         while (Char.IsWhiteSpace( s, pos ))
            pos++;
         if (!Char.IsDigit( s, pos ))
         {
            if (pos >= s.Length)
               return pos;
            pos++;
         }
         while (Char.IsWhiteSpace( s, pos ))
            pos++;
         if (!Char.IsDigit( s, pos ) || pos >= s.Length)
            return pos;

         start = pos;
         while (pos < s.Length && Char.IsDigit( s, pos ))
            pos++;
         cols_ = Int32.Parse( s.Substring( start, pos - start ) );
         return pos;
      }
      #endregion Parsing

      #region Checks

      /// <summary>
      /// Compares shape only, never element values.
      /// </summary>
      internal bool CheckSize( int rows, int cols )
      {
         return rows == rows_ && cols == cols_;
      }

      private void CheckRowSlice( int rowStart, int rowLen, int rowStride, int col )
      {
         // rowEnd is the last row index the slice touches: start plus stride times (length - 1).
         int rowEnd = rowStart + rowStride * (rowLen - 1);
         if (rowStart >= rows_ || rowEnd >= rows_ || col >= cols_ || col < 0)
            throw new IndexOutOfRangeException( String.Format(
               "(Slice({0},{1},{2}),{3}) is out of bounds.",
               rowStart, rowLen, rowStride, col ) );
      }

      private void CheckColSlice( int row, int colStart, int colLen, int colStride )
      {
         int colEnd = colStart + colStride * (colLen - 1);
         if (colStart >= cols_ || colEnd >= cols_ || row >= rows_ || row < 0)
            throw new IndexOutOfRangeException( String.Format(
               "(Slice({0},{1},{2}),{3}) is out of bounds.",
               row, colStart, colLen, colStride ) );
      }

      private void CheckSlice( int rowStart, int rowLen, int rowStride,
         int colStart, int colLen, int colStride )
      {
         int rowEnd = rowStart + rowStride * (rowLen - 1);
         int colEnd = colStart + colStride * (colLen - 1);
         if (colStart >= cols_ || rowStart >= rows_ || rowEnd >= rows_ || colEnd >= cols_)
            throw new IndexOutOfRangeException( String.Format(
               "(Slice({0},{1},{2}), Slice({3},{4},{5})) is out of bounds.",
               rowStart, rowLen, rowStride, colStart, colLen, colStride ) );
      }
      #endregion Checks

      #region Conversion

      public DataTable ToDataTable()
      {
         return ToDataTable( new DataTable() );
      }

      public DataTable ToDataTable( string name )
      {
         return ToDataTable( new DataTable( name ) );
      }

      private DataTable ToDataTable( DataTable table )
      {
         // The columns are named column1, column2 and so on, all typed float.
         for (int j = 0; j < cols_; j++)
            table.Columns.Add( "column" + (j + 1), typeof( float ) );

         // One values array is reused for every row, because Rows.Add copies the values into a new
         // row.
         object[] values = new object[cols_];
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               values[j] = this[i, j];
            table.Rows.Add( values );
         }
         return table;
      }

      public float[,] ToArray()
      {
         float[,] result = new float[rows_, cols_];
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               result[i, j] = this[i, j];
         }
         return result;
      }
      #endregion Conversion

      #region Static Operations

      public static FloatMatrix Parse( string s )
      {
         return new FloatMatrix( s );
      }

      public static FloatMatrix Parse( string s, System.Globalization.NumberStyles styles )
      {
         return new FloatMatrix( s, styles );
      }

      public static FloatMatrix Parse( TextReader reader )
      {
         return new FloatMatrix( reader );
      }

      public static FloatMatrix Parse( TextReader reader, System.Globalization.NumberStyles styles )
      {
         return new FloatMatrix( reader, styles );
      }

      public static FloatMatrix Negate( FloatMatrix A )
      {
         return -A;
      }

      public static FloatMatrix Increment( FloatMatrix A )
      {
         // operator ++ changes A in place and returns the same instance, so this call changes its
         // argument.
         return A++;
      }

      public static FloatMatrix Decrement( FloatMatrix A )
      {
         return A--;
      }

      public static void Add( FloatMatrix A, FloatMatrix B, FloatMatrix C )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Adding matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         if (!A.CheckSize( C.rows_, C.cols_ ))
            throw new MismatchedSizeException( "Adding matrices",
               A.rows_, A.cols_, C.rows_, C.cols_ );
         DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_, C.dataBlock_, C.rowStride_, C.colStride_ );
      }

      public static FloatMatrix Add( FloatMatrix A, FloatMatrix B )
      {
         return A + B;
      }

      public static FloatMatrix Add( FloatMatrix A, float s )
      {
         return A + s;
      }

      public static void Add( FloatMatrix A, float s, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Adding matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         // B is first filled with s and then A is added into it. B's previous contents are lost,
         // and B must have A's shape.
         B.Set( Range.All, Range.All, s );
         DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_ );
      }

      public static FloatMatrix Add( float s, FloatMatrix A )
      {
         return A + s;
      }

      public static void Add( float s, FloatMatrix A, FloatMatrix B )
      {
         Add( A, s, B );
      }

      public static FloatMatrix Subtract( FloatMatrix A, FloatMatrix B )
      {
         return A - B;
      }

      public static void Subtract( FloatMatrix A, FloatMatrix B, FloatMatrix C )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Subtracting matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         if (!A.CheckSize( C.rows_, C.cols_ ))
            throw new MismatchedSizeException( "Subtacting matrices",
               A.rows_, A.cols_, C.rows_, C.cols_ );
         DotNetBlas.Subtract( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_, C.dataBlock_, C.rowStride_, C.colStride_ );
      }

      public static FloatMatrix Subtract( FloatMatrix A, float s )
      {
         return A - s;
      }

      public static void Subtract( FloatMatrix A, float s, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Subtracting matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         // B is filled with -s and then A is added, giving A - s.
         B.Set( Range.All, Range.All, -s );
         DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_ );
      }

      public static FloatMatrix Subtract( float s, FloatMatrix A )
      {
         return s - A;
      }

      public static void Subtract( float s, FloatMatrix A, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Subtracting matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         // B is filled with s and then A is subtracted from it, giving s - A.
         B.Set( Range.All, Range.All, s );
         DotNetBlas.Subtract( B.rows_, B.cols_, B.dataBlock_, B.rowStride_, B.colStride_,
            A.dataBlock_, A.rowStride_, A.colStride_ );
      }

      public static FloatMatrix Multiply( FloatMatrix A, FloatMatrix B )
      {
         return A * B;
      }

      public static void Multiply( FloatMatrix A, FloatMatrix B, FloatMatrix C )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Mulitplying matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         if (!A.CheckSize( C.rows_, C.cols_ ))
            throw new MismatchedSizeException( "Multiplying matrices",
               A.rows_, A.cols_, C.rows_, C.cols_ );
         DotNetBlas.Multiply( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_, C.dataBlock_, C.rowStride_, C.colStride_ );
      }

      public static FloatMatrix Multiply( FloatMatrix A, float s )
      {
         return s * A;
      }

      public static void Multiply( FloatMatrix A, float s, FloatMatrix B )
      {
         Multiply( s, A, B );
      }

      public static FloatMatrix Multiply( float s, FloatMatrix A )
      {
         return s * A;
      }

      public static void Multiply( float s, FloatMatrix A, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Multiplying matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         DotNetBlas.Scale( A.rows_, A.cols_, s, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_ );
      }

      public static FloatMatrix Divide( FloatMatrix A, FloatMatrix B )
      {
         return A / B;
      }

      public static void Divide( FloatMatrix A, FloatMatrix B, FloatMatrix C )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Dividing matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         if (!A.CheckSize( C.rows_, C.cols_ ))
            throw new MismatchedSizeException( "Dividing matrices",
               A.rows_, A.cols_, C.rows_, C.cols_ );
         DotNetBlas.Divide( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_, C.dataBlock_, C.rowStride_, C.colStride_ );
      }

      public static FloatMatrix Divide( FloatMatrix A, float s )
      {
         return A / s;
      }

      public static void Divide( FloatMatrix A, float s, FloatMatrix B )
      {
         // Multiplies by the reciprocal, so s equal to zero gives infinities or NaN instead of
         // throwing.
         float inverse = 1f / s;
         Multiply( A, inverse, B );
      }

      public static FloatMatrix Divide( float s, FloatMatrix A )
      {
         return s / A;
      }

      public static void Divide( float s, FloatMatrix A, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Dividing matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         B.Set( Range.All, Range.All, s );
         DotNetBlas.Divide( A.rows_, A.cols_, B.dataBlock_, B.rowStride_, B.colStride_,
            A.dataBlock_, A.rowStride_, A.colStride_ );
      }

      public static FloatMatrix Identity( int order )
      {
         FloatMatrix identity = new FloatMatrix( order, order );
         // Writes ones along a view of the main diagonal. The other elements are whatever the
         // (order, order) constructor leaves.
         identity.Diagonal().Set( CenterSpace.NMath.Core.Slice.All, 1f );
         return identity;
      }
      #endregion Static Operations

      #region Operators

      public static bool operator ==( FloatMatrix A, FloatMatrix B )
      {
         // Casting to object keeps this check from calling the overloaded operator again. Two
         // nulls are equal, and null never equals a matrix.
         if ((object)A == null)
            return (object)B == null;
         return A.Equals( B );
      }

      public static bool operator !=( FloatMatrix A, FloatMatrix B )
      {
         return !(A == B);
      }

      public static FloatMatrix operator +( FloatMatrix A )
      {
         // Returns the same instance, not a copy.
         return A;
      }

      public static FloatMatrix operator -( FloatMatrix A )
      {
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_ );
         for (int i = 0; i < result.rows_; i++)
         {
            for (int j = 0; j < result.cols_; j++)
               result[i, j] = -A[i, j];
         }
         return result;
      }

      public static FloatMatrix operator ++( FloatMatrix A )
      {
         DotNetBlas.Increment( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_ );
         return A;
      }

      public static FloatMatrix operator --( FloatMatrix A )
      {
         DotNetBlas.Decrement( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_ );
         return A;
      }

      public static FloatMatrix operator +( FloatMatrix A, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Adding matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_ );
         DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static FloatMatrix operator +( FloatMatrix A, float s )
      {
         // The result starts filled with s, and then A is added into it.
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_, s );
         DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static FloatMatrix operator +( float s, FloatMatrix A )
      {
         return A + s;
      }

      public static FloatMatrix operator -( FloatMatrix A, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Subtracting matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_ );
         DotNetBlas.Subtract( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static FloatMatrix operator -( FloatMatrix A, float s )
      {
         // The result starts filled with -s, and then A is added into it.
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_, -s );
         DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static FloatMatrix operator -( float s, FloatMatrix A )
      {
         // The result starts filled with s, and then A is subtracted from it.
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_, s );
         DotNetBlas.Subtract( result.rows_, result.cols_, result.dataBlock_,
            result.rowStride_, result.colStride_, A.dataBlock_, A.rowStride_, A.colStride_ );
         return result;
      }

      public static FloatMatrix operator *( FloatMatrix A, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Multiplying matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_ );
         // Multiplies element by element, not as a matrix product, which is why both operands must
         // have the same shape.
         DotNetBlas.Multiply( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static FloatMatrix operator *( FloatMatrix A, float s )
      {
         return s * A;
      }

      public static FloatMatrix operator *( float s, FloatMatrix A )
      {
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_ );
         DotNetBlas.Scale( A.rows_, A.cols_, s, A.dataBlock_, A.rowStride_, A.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static FloatMatrix operator /( FloatMatrix A, FloatMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Dividing matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_ );
         // Divides element by element; the operands must have the same shape.
         DotNetBlas.Divide( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static FloatMatrix operator /( FloatMatrix A, float s )
      {
         // Multiplies by the reciprocal, so a zero divisor gives infinities or NaN instead of
         // throwing.
         float inverse = 1f / s;
         return inverse * A;
      }

      public static FloatMatrix operator /( float s, FloatMatrix A )
      {
         FloatMatrix result = new FloatMatrix( A.rows_, A.cols_, s );
         // The result starts filled with s, and then each element is divided by the matching
         // element of A.
         DotNetBlas.Divide( A.rows_, A.cols_, result.dataBlock_, result.rowStride_,
            result.colStride_, A.dataBlock_, A.rowStride_, A.colStride_ );
         return result;
      }
      #endregion Operators


      /// <summary>
      /// Walks the elements in row-major order through the indexer, so views and transposes
      /// enumerate in their logical order.
      /// </summary>
      private struct FloatMatrixEnumerator : IFloatEnumerator, System.Collections.IEnumerator
      {
         private const string INVALID_INDEX =
            "Use MoveNext before calling Current";
         FloatMatrix matrix_;
         int currentRow_;
         int currentCol_;

         /// <summary>
         /// Initializes a new <see cref="FloatMatrixEnumerator"/>.
         /// </summary>
         /// <param name="m"> The <see cref="FloatMatrix"/> instance to
         /// enumerate.</param>
         public FloatMatrixEnumerator( FloatMatrix m )
         {
            currentRow_ = 0;
            // Column -1 marks the position before the first element; Current throws until MoveNext
            // has been called.
            currentCol_ = -1;
            matrix_ = m;
         }

         #region IEnumerator Members

         object System.Collections.IEnumerator.Current
         {
            get
            {
               return Current;
            }
         }

         /// <summary>
         /// Returns the current element.
         /// </summary>
         /// <returns> See <see cref="IFloatEnumerator.Current"/>.</returns>
         public float Current
         {
            get
            {
               if (currentCol_ < 0)
                  throw new InvalidOperationException( INVALID_INDEX );
               return matrix_[currentRow_, currentCol_];
            }
         }

         /// <summary>
         /// Advances the enumerator to the next element.
         /// </summary>
         /// <returns> See <see cref="IFloatEnumerator.MoveNext"/>.</returns>
         public bool MoveNext()
         {
            // Once the rows are used up, every later call returns false.
            if (currentRow_ >= matrix_.Rows)
               return false;
            // After the last column of a row, the enumerator moves to column 0 of the next row.
            if (currentCol_ >= (matrix_.Cols - 1))
            {
               if (++currentRow_ >= matrix_.Rows)
                  return false;
               currentCol_ = 0;
            }
            else
               currentCol_++;
            return true;
         }

         /// <summary>
         /// Sets the enumerator to before the first element of the collection.
         /// </summary>
         public void Reset()
         {
            currentRow_ = 0;
            currentCol_ = -1;
         }
         #endregion IEnumerator Members

      }
   }

}
