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
   /// Represents a matrix of double-precision floating point numbers.
   /// </summary>
   [Serializable()]
   public partial class DoubleMatrix :
      ICloneable,
      ISerializable
   {
      /// <summary>
      /// Key under which GetObjectData stores the row-major double[,] copy of the elements. Any code
      /// that reads this matrix back from serialized data must use the same name.
      /// </summary>
      private const string DataName = "Data";
      /// <summary>
      /// The elements live in this block. Other matrices, vectors and transposes may view the same
      /// block, so a write through one of them is seen by all of them.
      /// </summary>
      private DoubleDataBlock dataBlock_;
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
      /// right after, as in Transpose and the slice indexer.
      /// </summary>
      private DoubleMatrix() { }

      /// <summary>
      /// Creates a rows x cols matrix of zeros, stored by column.
      /// </summary>
      public DoubleMatrix( int rows, int cols )
         : this( rows, cols, new DoubleDataBlock( rows * cols ) )
      {
      }

      /// <summary>
      /// Creates a matrix filled with a constant value.
      /// </summary>
      /// <param name="rows">Number of rows in the constructed matrix.</param>
      /// <param name="cols">Number of columns in the constructed matrix.</param>
      /// <param name="initialValue">Value to be used when filling.</param>
      public DoubleMatrix( int rows, int cols, double initialValue )
         : this( rows, cols )
      {
         // Fills the raw block in storage order. This reaches every element because the (rows,
         // cols) constructor gives a dense block of rows * cols doubles.
         for (int i = 0; i < dataBlock_.Length; i++)
            dataBlock_[i] = initialValue;
      }
      /// <summary>
      /// Constructs a matrix from a two dimensional rectangualr array of
      /// doubles.
      /// </summary>
      /// <param name="data">The two dimensional rectangular array
      /// containing the values to be copied.</param>
      public DoubleMatrix( double[,] data ) :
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
      public DoubleMatrix( DoubleVector v )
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
      /// <see cref="T:DoubleMatrix"/>.</param>
      /// <param name="cols">The number of columns in this
      /// <see cref="T:DoubleMatrix"/>.</param>
      /// <param name="random">The random number generator used to fill in
      /// the matrix</param>
      /// <remarks>Random matrices are filled in by calling
      /// RandomNumberGenerator.Fill</remarks>
      public DoubleMatrix( int rows, int cols, RandomNumberGenerator random )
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
      /// <see cref="T:DoubleMatrix"/>.</param>
      /// <param name="cols">The number of columns in this
      /// <see cref="T:DoubleMatrix"/>.</param>
      /// <param name="data">The <see cref="T:DoubleDataBlock"/> to use to
      /// hold this <see cref="T:DoubleMatrix"/>.</param>
      public DoubleMatrix( int rows, int cols, DoubleDataBlock data )
      {
         // The block must hold exactly rows * cols doubles, because the matrix assumes a dense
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
      /// Parses a <see cref="DoubleMatrix"/> out of a string. The values
      /// are assumed to be in the same format as in an explicit
      /// <see cref="DoubleMatrix"/> initializer.
      /// </summary>
      public DoubleMatrix( string s )
      {
         // InternalParse sets every field, taking the row and column counts from the text.
         InternalParse( s );
      }

      /// <summary>
      /// Reads a matrix from a datatable.
      /// </summary>
      /// <param name="table">The datatable to read from</param>
      /// <remarks>
      /// Values in the datatable are converted to System.Double, therefore the
      /// values in each row must be convertible to a System.Double.</remarks>
      public DoubleMatrix(DataTable table) : this(new DataView(table)) { }

      /// <summary>
      /// Reads a matrix from a dataview.
      /// </summary>
      /// <param name="view">The dataview to read from</param>
      /// <remarks>
      /// Values in each dataview's row  are converted to System.Double, therefore,
      /// the values in each row must be convertible to a System.Double.</remarks>
      public DoubleMatrix( DataView view )
         : this( view.Count, view.Table.Columns.Count )
      {
         // Rows follow the view's current order. Each value goes through Convert.ToDouble, which
         // throws for values it cannot convert, such as DBNull.
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               this[i, j] = Convert.ToDouble( view[i][j] );
         }
      }

      /// <summary>
      /// Reads a matrix from a <see cref="DataRowCollection"/>.
      /// </summary>
      /// <param name="rows">The <see cref="DataRowCollection"/> to read from</param>
      /// <remarks>
      /// Values in each <see cref="DataRow"/> are converted to System.Double, therefore,
      /// the values in each <see cref="DataRow"/>  must be convertible to a
      /// System.Double.</remarks>
      public DoubleMatrix(DataRowCollection rows)
         : this(rows.Count, rows[0].Table.Columns.Count)
      {
         // The initializer reads rows[0], so an empty collection throws before any element is
         // read. The column count comes from the first row's table.
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               this[i, j] = Convert.ToDouble(rows[i][j]);
         }
      }

      /// <summary>
      /// Reads a matrix from an array of <see cref="DataRow"/>'s.
      /// </summary>
      /// <param name="rows">The array of <see cref="DataRow"/>'s to read from</param>
      /// <remarks>
      /// Values in each <see cref="DataRow"/> are converted to System.Double, therefore,
      /// the values in each <see cref="DataRow"/>  must be convertible to a
      /// System.Double.</remarks>
      public DoubleMatrix(DataRow[] rows)
         : this(rows.Length, rows[0].Table.Columns.Count)
      {
         // The initializer reads rows[0], so an empty array throws. Every row is read with the
         // column count of the first row's table.
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               this[i, j] = Convert.ToDouble(rows[i][j]);
         }
      }
      /// <summary>
      /// Reads back what GetObjectData stored.
      /// </summary>
      public DoubleMatrix( SerializationInfo si, StreamingContext ctx )
         : this( (double[,])si.GetValue( DataName, typeof( double[,] ) ) )
      {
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

      public DoubleDataBlock DataBlock
      {
         get { return dataBlock_; }
      }
      #endregion Properties

      #region Object Override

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
         // DoubleMatrix.
         if (o == null || o.GetType() != GetType())
            return false;

         DoubleMatrix om = (DoubleMatrix)o;
         if ((om.rows_ != rows_) || (om.cols_ != cols_))
            return false;

         // Compares with double !=, so any NaN element makes the matrices unequal, even to
         // themselves. Positive and negative zero compare equal.
         for (int i = 0; i < rows_; i++)
            for (int j = 0; j < cols_; j++)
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
      public DoubleMatrix Apply( NMathFunctions.DoubleUnaryFunction function )
      {
         // Results go into a new dense matrix, and the source is left unchanged.
         DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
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
      public DoubleMatrix Apply( NMathFunctions.DoubleIntFunction function, int x )
      {
         DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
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
      public DoubleMatrix Apply( NMathFunctions.DoubleBinaryFunction function, double x )
      {
         DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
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
      public DoubleMatrix Apply( NMathFunctions.DoubleBinaryFunction function, DoubleMatrix B )
      {
         // The size check comes before the allocation, so a mismatch throws without allocating a
         // result.
         if (!CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Applying binary function",
               rows_, cols_, B.rows_, B.cols_ );

         DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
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
      public DoubleVector ApplyColumns( NMathFunctions.DoubleVectorDoubleFunction function )
      {
         // Col returns a view on this matrix's block, so a function that writes to its argument
         // changes this matrix.
         DoubleVector result = new DoubleVector( cols_ );
         for (int i = 0; i < cols_; i++)
         {
            result[i] = function( Col( i ) );
         }

         return result;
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
         DoubleMatrix result = new DoubleMatrix( rows_, cols_ );
         DotNetBlas.Copy( rows_, cols_, dataBlock_, rowStride_, colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      #endregion Cloning

      #region Accessors

      public DoubleVector Col( int j )
      {
         if (j < 0 || j >= cols_)
            throw new IndexOutOfRangeException( "Invalid column: " + j );
         // The vector starts j * colStride_ into the same storage and steps by rowStride_. It
         // aliases the column instead of copying it.
         DoubleDataBlock block = new DoubleDataBlock( dataBlock_, j * colStride_ );
         return new DoubleVector( block, rows_, rowStride_ );
      }

      public DoubleVector Row( int i )
      {
         if (i < 0 || i >= rows_)
            throw new IndexOutOfRangeException( "Invalid row: " + i );
         DoubleDataBlock block = new DoubleDataBlock( dataBlock_, i * rowStride_ );
         // The vector starts i * rowStride_ into the same storage and steps by colStride_, so it
         // aliases the row.
         return new DoubleVector( block, cols_, colStride_ );
      }

      /// <summary>
      /// Indices are not checked here; the caller must keep i, j, n and both steps inside the
      /// matrix. The two steps combine into one stride. With steps 1 and 1 on a column-major 3x3,
      /// the stride is 1 + 3 = 4, which walks the main diagonal.
      /// </summary>
      public DoubleVector Slice( int i, int j, int n, int rowStride, int colStride )
      {
         DoubleDataBlock block = new DoubleDataBlock( dataBlock_, i * rowStride_ + j * colStride_ );
         return new DoubleVector( block, n, rowStride_ * rowStride + colStride_ * colStride );
      }

      public DoubleMatrix Transpose()
      {
         // No copy is made: the rows and columns swap, and so do the strides. The result shares
         // its block with this matrix.
         DoubleMatrix t = new DoubleMatrix();
         t.dataBlock_ = dataBlock_;
         t.rows_ = cols_;
         t.cols_ = rows_;
         t.colStride_ = rowStride_;
         t.rowStride_ = colStride_;
         return t;
      }

      public DoubleVector Diagonal( int k )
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

      public DoubleVector Diagonal()
      {
         return Diagonal( 0 );
      }

      public double this[int row, int col]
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

      public DoubleVector this[Slice rowSlice, int col]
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
            DoubleDataBlock block = new DoubleDataBlock( dataBlock_,
               colStride_ * col + rowStart * rowStride_ );
            return new DoubleVector( block, rowLen, rowStride * rowStride_ );
         }
      }

      public DoubleMatrix this[Slice rowSlice, Slice colSlice]
      {
         get
         {
            int rowStart = rowSlice.Begin( rows_ );
            int rowLen = rowSlice.Length( rows_ );
            int rowStride = rowSlice.Stride;
            int colStart = colSlice.Begin( cols_ );
            int colLen = colSlice.Length( cols_ );
            int colStride = colSlice.Stride;
            CheckSlice( rowStart, rowLen, rowStride, colStart, colLen, colStride );
            // The returned matrix views the selected rows and columns of the same block.
            DoubleMatrix m = new DoubleMatrix();
            m.dataBlock_ = new DoubleDataBlock( dataBlock_,
               rowStart * rowStride_ + colStart * colStride_ );
            m.rows_ = rowLen;
            m.cols_ = colLen;
            m.rowStride_ = rowStride * rowStride_;
            m.colStride_ = colStride * colStride_;
            return m;
         }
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

      public DoubleVector this[int row, Slice colSlice]
      {
         get
         {
            int colStart = colSlice.Begin( cols_ );
            int colLen = colSlice.Length( cols_ );
            int colStride = colSlice.Stride;
            CheckColSlice( row, colStart, colLen, colStride );
            DoubleDataBlock block = new DoubleDataBlock( dataBlock_,
               rowStride_ * row + colStart * colStride_ );
            // The returned vector aliases the selected columns of the row.
            return new DoubleVector( block, colLen, colStride * colStride_ );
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

      public double InfinityNorm()
      {
         // Largest absolute row sum. For rows (1, -2) and (3, 4), the row sums are 3 and 7, so the
         // result is 7.
         double max = 0.0;
         for (int i = 0; i < rows_; i++)
         {
            double sum = NMathFunctions.AbsSum( Row( i ) );
            max = sum > max ? sum : max;
         }
         return max;
      }

      public DoubleMatrix Resize( int rows, int cols )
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
            DoubleDataBlock block = new DoubleDataBlock( rows * cols );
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

      #endregion Operations

      #region Serialization

      public void GetObjectData( SerializationInfo si, StreamingContext ctx )
      {
         // Stores the logical elements as a row-major array, so strides and block sharing are not
         // carried through serialization.
         double[,] data = new double[rows_, cols_];
         for (int i = 0; i < rows_; i++)
         {
            for (int j = 0; j < cols_; j++)
               data[i, j] = this[i, j];
         }
         si.AddValue( DataName, data, data.GetType() );
      }
      #endregion Serialization

      #region Parsing

      /// <summary>
      /// Reads "RxC [ ... ]", the form ToString gives, with the elements row by row.
      /// </summary>
      private void InternalParse( string s )
      {
         double[] data = ParseHelper.Items( s, ParseRowAndCol( s ),
            x => ParseHelper.ToDouble( x, System.Globalization.NumberStyles.None, false ) );
         dataBlock_ = new DoubleDataBlock( rows_ * cols_ );
         rowStride_ = 1;
         colStride_ = rows_;
         for (int k = 0; k < data.Length; k++)
            this[k / cols_, k % cols_] = data[k];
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
         // The columns are named column1, column2 and so on, all typed double.
         for (int j = 0; j < cols_; j++)
            table.Columns.Add( "column" + (j + 1), typeof( double ) );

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

      #endregion Conversion

      #region Operators

      public static DoubleMatrix operator -( DoubleMatrix A )
      {
         DoubleMatrix result = new DoubleMatrix( A.rows_, A.cols_ );
         for (int i = 0; i < result.rows_; i++)
         {
            for (int j = 0; j < result.cols_; j++)
               result[i, j] = -A[i, j];
         }
         return result;
      }

      public static DoubleMatrix operator +( DoubleMatrix A, DoubleMatrix B )
      {
         if (!A.CheckSize( B.rows_, B.cols_ ))
            throw new MismatchedSizeException( "Adding matrices",
               A.rows_, A.cols_, B.rows_, B.cols_ );
         DoubleMatrix result = new DoubleMatrix( A.rows_, A.cols_ );
         DotNetBlas.Add( A.rows_, A.cols_, A.dataBlock_, A.rowStride_, A.colStride_,
            B.dataBlock_, B.rowStride_, B.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static DoubleMatrix operator *( double s, DoubleMatrix A )
      {
         DoubleMatrix result = new DoubleMatrix( A.rows_, A.cols_ );
         DotNetBlas.Scale( A.rows_, A.cols_, s, A.dataBlock_, A.rowStride_, A.colStride_,
            result.dataBlock_, result.rowStride_, result.colStride_ );
         return result;
      }

      public static DoubleMatrix operator /( DoubleMatrix A, double s )
      {
         // Multiplies by the reciprocal, so a zero divisor gives infinities or NaN instead of
         // throwing.
         double inverse = 1.0 / s;
         return inverse * A;
      }

      #endregion Operators

   }

}
