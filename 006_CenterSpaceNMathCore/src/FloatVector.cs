using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Globalization;
using System.Data;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core {
	/// <summary>
	/// FloatVector class.
	/// </summary>
	/// <remarks>
	/// A FloatVector is one dimensional, with a single index that runs
	/// from 0 to Length-1, where Length is the number of elements in the
	/// vector.
	/// </remarks>
	[Serializable()]
	public partial class FloatVector : IEnumerable, ICloneable, ISerializable {
		private const string DataName = "Data";

		private FloatDataBlock block_;
		private int stride_ = 1;
		private int current_ = -1;
		private int numElements_ = 0;

		private FloatVector() {
		}

		/// <summary>
		/// Parses string and constructs a new instance of a <see cref="FloatVector"/>.
		/// </summary>
		public FloatVector(string s)
		{
			InternalParse(s);
		}

		/// <summary>
		/// Parses string with the specified number format
		/// and constructs a new instance of a <see cref="FloatVector"/>.
		/// </summary>
		public FloatVector(string s, NumberStyles styles)
		{
			InternalParse(s, styles);
		}

		#region Public constructors

		/// <summary>
		/// Reads from textreader and
		/// constructs a new instance of a <see cref="FloatVector"/>.
		/// </summary>
		public FloatVector(TextReader reader)
		{
			InternalParse(reader);
		}

		/// <summary>
		/// Reads from textreader with the specified number format and
		/// constructs a new instance of a <see cref="FloatVector"/>.
		/// </summary>
		public FloatVector(TextReader reader, NumberStyles styles)
		{
			InternalParse(reader, styles);
		}

		/// <summary>
		/// Constructs a <see cref="FloatVector"/> 
		/// based on the supplied <i>block</i>, <i>length</i>, and <i>stride</i>.
		/// </summary>
		/// <remarks>
		/// This constructor allows the creation of
		/// <see cref="FloatVector">FloatVectors</see> that share data.
		/// </remarks>
		internal FloatVector(FloatDataBlock block, int length, int stride) {
			block_ = block;
			stride_ = stride;
			numElements_ = length;
			// current_ starts one stride before the first element; the enumerator keeps its own
			// index and only touches current_ in Reset.
			current_ = -stride;
		}

		/// <summary>
		/// Constructs a <see cref="FloatVector"/> based on the supplied DataTable <paramref name="table"/>.
		/// </summary>
		/// <remarks>
		/// The vector is copied from the first column of the table.
		/// </remarks>
		/// <param name="table">A DataTable.</param>
		public FloatVector(DataTable table) : this(new DataView(table)) { }

		/// <summary>
		/// Constructs a <see cref="FloatVector"/> based on the supplied DataView.
		/// </summary>
		/// <remarks>
		/// The vector is copied from the first column of the view.
		/// </remarks>
		/// <param name="view">A DataView.</param>
		public FloatVector(DataView view) : this(view.Count) {
			for (int i=0; i<numElements_; ++i) {
				this[i] = Convert.ToSingle( view[i][0] );
			}
		}

		/// <summary>
		/// Constructs a <see cref="FloatVector"/> based on the supplied DataRowCollection.
		/// </summary>
		/// <remarks>
		/// The vector is copied from the first column of the rows.
		/// </remarks>
		/// <param name="rows">A collection of DataRows.</param>
		public FloatVector(DataRowCollection rows) : this(rows.Count) {
			for (int i=0; i<numElements_; ++i) {
				this[i] = Convert.ToSingle( rows[i][0] );
			}
		}
		/// <summary>
		/// Constructs a <see cref="FloatVector"/> based on the supplied array of DataRows.
		/// </summary>
		/// <remarks>
		/// The vector is copied from the first column of the rows.
		/// </remarks>
		/// <param name="rows">An array of DataRows.</param>
		public FloatVector(DataRow[] rows) : this(rows.Length) {
			for (int i=0; i<numElements_; ++i) {
				this[i] = Convert.ToSingle( rows[i][0] );
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the stride of the vector.
		/// </summary>
		public int Stride {
			get { return stride_; }
		}

		/// <summary>
		/// Gets the length of the vector.
		/// </summary>
		public int Length {
			get { return numElements_; }
		}

		/// <summary>
		/// Gets the <see cref="DataBlock"/> containing the current vector.
		/// </summary>
		/// <remarks>
		/// Useful for providing access to vector elements
		/// via pointer arithmetic.	 If the DataBlock is in use more than
		/// once, then the data are in danger of being corrupted
		/// via inapproprite use of this method.	Intended for experts
		/// only.
		/// </remarks>
		public FloatDataBlock DataBlock {
			get { return block_; }
		}

		/// <summary>
		/// Returns a subvector corresponding to <paramref name="slice" />.
		/// </summary>
		public FloatVector this[Slice slice]
		{
			get
			{
				int start = slice.Begin(numElements_);
				int len = slice.Length(numElements_);
				CheckSlice(start,len,slice.Stride);
				// Data is not duplicated, just the DataBlock is passed
				FloatDataBlock shared = new FloatDataBlock(block_.Data, block_.Offset + start*stride_);
				return new FloatVector(shared, len, stride_*slice.Stride);
			}
			set
			{
				int start = slice.Begin(numElements_);
				int len = slice.Length(numElements_);
				int end = start+slice.Stride*(len-1);
				if (end >= numElements_) {
					String msg = String.Format( "Slice({0},{1},{2}) is out of bounds.", start, len, slice.Stride );
					throw new IndexOutOfRangeException(msg);
				}
				CheckSlice( start, len, slice.Stride );
				// Copies len elements from value into this vector, starting at element start and
				// stepping slice.Stride elements; value is read from its own offset 0 with its own
				// stride.
				DotNetBlas.copy( len, value.block_, 0, value.stride_,
					this.block_, start*stride_, slice.Stride*stride_ );
			}
		}

		/// <summary>
		/// Returns or sets the element of the vector at location <paramref name="position" />.
		/// </summary>
		/// <param name="position">An index into the vector.
		/// </param>
		public float this[int position]
		{
			get
			{
				if( (position < 0) || (position >= numElements_) ) {
					String msg = String.Format( "index {0} is out of bounds.", position );
					throw new IndexOutOfRangeException(msg);
				}
				// Element i sits at i*stride in the block, so a strided view reads every stride-th
				// float of the shared data.
				return block_[position * stride_];
			}
			set
			{
				if( (position < 0) || (position >= numElements_) ) {
					String msg = String.Format( "index {0} is out of bounds.", position );
					throw new IndexOutOfRangeException(msg);
				}
				block_[position * stride_] = value;
			}
		}

		/// <summary>
		/// Appends additional element.
		/// </summary>
		/// <param name="x">the element to add.
		/// </param>
		/// <returns>the FloatVector itself; padded with the additional element.
		/// </returns>
		/// <remarks>
		/// This method allows syntax like the following:
		///	FloatVector v = new FloatVector( 1.0 ).Append( 2.0 ).Append( 3.0 );
		/// </remarks>
		public FloatVector Append( float x )
		{
			// Growing by one copies the whole vector into a new stride-1 block, so each Append
			// costs time proportional to Length.
			Resize( Length + 1 );
			this[ Length - 1 ] = x;
			return this;
		}

		/// <summary>
		/// Appends additional elements.
		/// </summary>
		/// <param name="v">The elements to append.
		/// </param>
		/// <returns>The current FloatVector padded with the contents of <paramref name="v"/>. 
		/// </returns>
		/// <remarks>
		/// This method allows syntax like the following:
		///	FloatVector v = new FloatVector( 1.0 ).Append( new FloatVector(2.0, 3.0) );
		/// </remarks>
		public FloatVector Append( FloatVector v )
		{
			int oldLength = this.Length;
			Resize( oldLength + v.Length );
			// Resize has already grown the vector, so the range from oldLength to the end has
			// exactly v.Length elements to receive v.
			this[ new Range(oldLength, Position.End) ] = v;
			return this;
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator that can iterate through the elements of a vector.
		/// This enumerator will iterate through the elements in order, regardless
		/// of element ordering.
		///	</summary>
		/// <remarks>
		/// This method allows syntax like this:
		/// <code>
		/// FloatVector v;
		/// foreach (float d in v)
		///		Console.WriteLine( d );
		/// </code>
		/// </remarks>
		public IEnumerator GetEnumerator() {
			return GetFloatEnumerator();
		}

		/// <summary>
		/// Returns a <see cref="IFloatEnumerator"/> that can iterate through the
		/// elements of the vector in order, regardless of element ordering.
		/// </summary>
		public IFloatEnumerator GetFloatEnumerator() {
			return new FloatVectorEnumerator( this );
		}

		/// <summary>
		/// Enumerator over the elements of a FloatVector, used by the C# foreach statement.
		/// </summary>
		internal struct FloatVectorEnumerator : IFloatEnumerator{
			FloatVector vector_;
			int index_;
			const String INVALID_INDEX = "Use MoveNext before calling Current";

			public FloatVectorEnumerator( FloatVector vector ) {
				index_ = -1;
				vector_ = vector;
			}
			object IEnumerator.Current {
				get { return this.Current; }
			}
			public float Current {
				get {
					if ( index_ < 0 )
						throw new InvalidOperationException( INVALID_INDEX );
					return vector_[index_];
				}
			}
			public bool MoveNext() {
				index_++;
				if ( index_ >= vector_.numElements_ ) return false;
				else return true;
			}
			public void Reset() {
				index_ = -1;
				vector_.current_ = 0;
			}
		}

		#endregion

		/// <summary>
		/// Returns the 1-norm of a FloatVector, the sum of the absolute values of its elements.
		/// </summary>
		public float OneNorm() {
			return NMathFunctions.AbsSum(this);
		}

		/// <summary>
		/// Returns the 2-norm of a FloatVector. This is sometimes known as the Euclidean
		/// norm.
		/// </summary>
		public float TwoNorm() {
			return (float)System.Math.Sqrt( NMathFunctions.Dot(this,this) );
		}

		/// <summary>
		/// Returns the squared 2-norm of a vector, the square of the Euclidean
		/// norm.
		/// </summary>
		public float TwoNormSquared() {
			return DotNetBlas.dot( numElements_, block_, stride_, block_, stride_ );
		}

		/// <summary>
		/// Returns the infinity norm of a FloatVector. This is the largest
		/// (in an absolute value sense) element in the FloatVector.
		/// </summary>
		public float InfinityNorm() {
			return NMathFunctions.MaxAbsValue(this);
		}

		/// <summary>
		/// Supports cloning, which creates a new instance of a class with the same value
		/// as an existing instance.
		/// </summary>
		/// <remarks>
		/// The new instance references the same data elements as the original instance.
		/// </remarks>
		public FloatVector ShallowCopy() {
			// Copies the fields only; both vectors refer to the same block, so element writes
			// through either one are seen by both.
			FloatVector result = new FloatVector();
			result.block_ = this.block_;
			result.stride_ = this.stride_;
			result.current_ = this.current_;
			result.numElements_ = this.numElements_;
			return result;
		}

		/// <summary>
		/// Supports cloning, which creates a new instance of a class with the same value
		/// as an existing instance.
		/// </summary>
		/// <remarks>
		/// The new instance contains its own copy of the data elements
		/// from the original instance.
		/// </remarks>
		public object Clone() {
			// The copy has stride 1 whatever the stride of the source.
			FloatVector result = new FloatVector(numElements_);
			DotNetBlas.copy( numElements_, block_, stride_,
				result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Converts a <see cref="ShallowCopy"/> into a deep copy.
		/// </summary>
		/// <remarks>
		/// This method is useful when you have shallow, but you
		/// really need a deep copy. The data are always copied into a new block
		/// with stride 1.
		/// </remarks>
		public FloatVector DeepenThisCopy() {
			// After this call the vector owns a new block, so writes no longer reach vectors that
			// shared the old one.
			FloatDataBlock data = new FloatDataBlock(numElements_);
			DotNetBlas.copy( numElements_, block_, stride_, data, 1 );
			block_ = data;
			stride_ = 1;
			return this;
		}

		/// <summary>
		/// Returns an integer hashcode computed from the contents of this FloatVector.
		/// </summary>
		public override int GetHashCode() {
			// XOR ignores order, so vectors holding the same values in a different order get the
			// same hash, and a value that appears twice cancels out.
			int hashCode = 1;
			for ( int i=0; i<this.Length; i++ )
				hashCode ^= this[i].GetHashCode();
			return hashCode;
		}

		/// <summary>
		/// Returns a string representation of the FloatVector.
		/// </summary>
		/// <remarks>
		/// The string representation is the same format used for FloatVector
		/// input: [ item item item ... ].
		/// </remarks>
		public override string ToString() {
			return ToString( null );
		}

		/// <summary>
		/// Returns a string representation of the FloatVector as described above
		/// with the specified format for its elements.
		/// </summary>
		public string ToString( string formatString ) {
			StringBuilder str = new StringBuilder();
			str.Append( '[' );
			for ( int i=0; i<numElements_; i++ ) {
				str.Append( ' ' );
				str.Append( block_[i*stride_].ToString(formatString) );
			}
			// The trailing space goes in only when some element was written, so an empty vector
			// prints as "[]" and [ 1 2 ] keeps a space before the bracket.
			if ( str.Length > 1 )
				str.Append( ' ' );
			str.Append( ']' );
			return str.ToString();
		}

		/// <summary>
		/// Writes a string representation of the vector to the text writer.
		/// </summary>
		/// <remarks>
		/// The representation is the same format used for FloatVector
		/// input: [ item item item ... ].
		/// </remarks>
		public void Write( TextWriter writer ) {
			Write( writer, null );
		}

		/// <summary>
		/// Writes a string representation of the vector to the text writer as described
		/// above with the specified format for its elements.
		/// </summary>
		public void Write( TextWriter writer, string formatString ) {
			writer.Write( '[' );
			for ( int i=0; i<numElements_; i++ ) {
				writer.Write( ' ' );
				writer.Write( block_[i*stride_].ToString(formatString) );
			}
			// Same rule as ToString: an empty vector writes "[]".
			if ( numElements_ > 0 )
				writer.Write( ' ' );
			writer.Write( ']' );
		}

		/// <summary>
		/// Set elements (specified by <paramref name="slice"/>) to constant <paramref name="d"/>.
		/// </summary>
		/// <remarks>
		/// This method lets you assign an number to a subvector.
		/// </remarks> 
		public FloatVector Set( Slice slice, float d ) {
			int start = slice.Begin( numElements_ );
			int len = slice.Length( numElements_ );
			CheckSlice( start, len, slice.Stride );
			// Each write goes through the checked indexer, so an index that runs past the end
			// throws midway and leaves the elements before it already set.
			for (int j=0; j<len; j++) {
				this[start] = d;
				start += slice.Stride;
			}
			return this;
		}

		/// <summary>
		/// Applies a unary function (<paramref name="function"/>) to each element
		/// of a vector and returns the result.
		/// </summary>
		public FloatVector Apply(NMathFunctions.FloatUnaryFunction function)
		{
			FloatVector result = new FloatVector(numElements_);
			for (int i=0; i<numElements_; ++i)
				result[i] = function( this[i] );
			return result;
		}

		/// <summary>
		/// Applies a binary function (<paramref name="function"/>) to each element of a vector
		/// and a scalar and returns the result.
		/// </summary>
		public FloatVector Apply(NMathFunctions.FloatBinaryFunction function, float x)
		{
			FloatVector result = new FloatVector(numElements_);
			for (int i=0; i<numElements_; ++i)
				result[i] = function( this[i], x );
			return result;
		}

		/// <summary>
		/// Applies a unary function (<paramref name="function"/>) to each element of a vector 
		/// and a scalar and returns the result.
		/// </summary>
		public FloatVector Apply(NMathFunctions.FloatIntFunction function, int x)
		{
			FloatVector result = new FloatVector(numElements_);
			for (int i=0; i<numElements_; ++i)
				result[i] = function( this[i], x );
			return result;
		}

		/// <summary>
		/// Applies a binary function again (<paramref name="function"/>) to each element
		/// of two vectors pairwise and returns the result.
		/// </summary>
		/// <exception cref="MismatchedSizeException">When lengths are not the same.
		/// </exception>
		public FloatVector Apply(NMathFunctions.FloatBinaryFunction function, FloatVector v)
		{
			if (numElements_ != v.numElements_)
				throw new MismatchedSizeException("Apply binary function"
				                                   ,numElements_ , v.numElements_);
			FloatVector result = new FloatVector(numElements_);
			for (int i=0; i<numElements_; ++i)
				result[i] = function( this[i], v[i] );
			return result;
		}

		/// <summary>
		/// Applies function to current vector in place each element of a vector returns the result.
		/// </summary>
		public FloatVector Transform(NMathFunctions.FloatFunction function)
		{
			// The function takes no argument; each element is replaced by a new call result and
			// the old values are ignored.
			for (int i = 0; i < numElements_; ++i)
				this[i] = function();
			return this;
		}

		/// <summary>
		/// Applies a unary function (<paramref name="function"/>) to each element of a vector in place
		/// and returns the result.
		/// </summary>
		public FloatVector Transform(NMathFunctions.FloatUnaryFunction function)
		{
			float d;
			for (int i = 0; i < numElements_; ++i)
			{
				d = this[i];
				this[i] = function(d);
			}
			return this;
		}

		/// <summary>
		/// Applies a binary function (<paramref name="function"/>) to each element of a vector
		/// and a scalar in place and returns the result.
		/// </summary>
		public FloatVector Transform(NMathFunctions.FloatBinaryFunction function, float x)
		{
			float d;
			for (int i = 0; i < numElements_; ++i)
			{
				d = this[i];
				this[i] = function(d, x);
			}
			return this;
		}

		/// <summary>
		/// Applies unary function (<paramref name="function"/>) to each element of a vector 
		/// and a scalar in place and returns the result.
		/// </summary>
		public FloatVector Transform(NMathFunctions.FloatIntFunction function, int x)
		{
			float d;
			for (int i = 0; i < numElements_; ++i)
			{
				d = this[i];
				this[i] = function(d, x);
			}
			return this;
		}

		/// <summary>
		/// Applies a binary function again (<paramref name="function"/>) to each element
		/// of two vectors pairwise in place and returns the result.
		/// </summary>
		/// <exception cref="MismatchedSizeException">When lengths are not the same.
		/// </exception>
		public FloatVector Transform(NMathFunctions.FloatBinaryFunction function, FloatVector v)
		{
			if (numElements_ != v.numElements_)
				throw new MismatchedSizeException("Apply binary function", numElements_	, v.numElements_);
			float d;
			for (int i = 0; i < numElements_; ++i)
			{
				d = this[i];
				this[i] = function(d, v[i]);
			}
			return this;
		}

		/// <summary>
		/// Tests two vectors for equality of their arrays of elements.
		/// </summary>
		/// <remarks>
		/// Returns false if the two vectors do not have
		/// the same number of elements. 
		/// </remarks>
		public override bool Equals(object o) {
			// The exact runtime type must match, so an instance of a derived type never equals a
			// FloatVector.
			if ( o == null || ( o.GetType() != this.GetType() ) )
				return false;
			else {
				FloatVector other = (FloatVector)o;
				if ( other.numElements_ != this.numElements_ )
					return false;
				for ( int i=0; i<this.numElements_; i++ ) {
					// NaN != NaN, so a vector holding NaN is never Equals to any vector, itself
					// included.
					if ( this[i] != other[i] )
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Tests two vectors for equality of their arrays of elements. Two vector
		/// of equal length with values NaN at the same location
		/// will also be considered equal.
		/// </summary>
		/// <remarks>
		/// Returns false if the two vectors do not have
		/// the same number of elements. 
		/// </remarks>
		public bool NaNEquals(object o) {
			if ( o == null || ( o.GetType() != this.GetType() ) )
				return false;
			else {
				FloatVector other = (FloatVector)o;
				if ( other.numElements_ != this.numElements_ )
					return false;
				for ( int i=0; i<this.numElements_; i++ ) {
					// The values are compared only when at least one side is not NaN, so two NaNs
					// at the same index count as equal.
					if (!Double.IsNaN(this[i]) || !Double.IsNaN(other[i]))
						if ( this[i] != other[i] ) return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Increments each element of a vector by a constant.
		/// </summary>
		public FloatVector Increment(float s) {
			for (int i = 0; i < this.Length; ++i ) this[i] += s;
			return this;
		}

		/// <summary>
		/// Scales each element of a vector by a constant.
		/// </summary>
		public FloatVector Scale(float s) {
			DotNetBlas.Scale( numElements_, s, block_, stride_ );
			return this;
		}

		/// <summary>
		/// Resizes the vector.
		/// </summary>
		/// <remarks>
		/// Can be used to expand or truncate a vector. When vectors
		/// are expanded, their stride is set to 1.
		/// </remarks>
		public FloatVector Resize(int elements) {
			// Shrinking only lowers the length and keeps the block and stride, so slices that
			// share the block still see the same data.
			if ( elements <= numElements_ ) {
				numElements_ = elements;
				return this;
			}
			else {
				// Growing always allocates a fresh block; views made before this call keep the old
				// block and stop sharing data with this vector.
				FloatDataBlock temp = new FloatDataBlock(elements);
				DotNetBlas.copy( numElements_, block_, stride_, temp, 1 );
				block_ = temp;
				numElements_ = elements;
				stride_ = 1;
				return this;
			}
		}

		/// <summary>
		/// Implement <see cref="ISerializable"/> Interface to explicitly control .NET
		/// serialization.
		/// </summary>
		public void GetObjectData(SerializationInfo si, StreamingContext ctx) {
			// Elements are stored densely under the name "Data", so the stride and the sharing
			// with other vectors are not serialized.
			float[] temp = new float[numElements_];
			for ( int i=0; i<numElements_; i++ )
				temp[i] = this[i];
			si.AddValue( DataName, temp, temp.GetType() );
		}

		/// <summary>
		/// Helper method for constructors.	Implements string and reader parsing.
		/// </summary>
		private void InternalParse(TextReader reader)
		{
			// The reader and string overloads without a style pass a flag of false together with
			// NumberStyles.None.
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

		public DataTable ToDataTable() { return ToDataTable( new DataTable() ); }
		public DataTable ToDataTable( string name ) { return ToDataTable( new DataTable( name ) ); }
		private DataTable ToDataTable( DataTable table ) {
			// One Single column holds the elements; row i holds element i.
			table.Columns.Add( "column1", typeof(Single) );
			Object[] o = new Object[1];
			for ( int i=0; i<numElements_; ++i ) {
				o[0] = this[i];
				table.Rows.Add( o );
			}
			return table;
		}

		/// <summary>
		/// Check slice.
		/// </summary>
		private void CheckSlice( int start, int len, int stride )
		{
			int end = start+stride*(len-1);
			if ( start >= numElements_  ||  (end >= numElements_) ) {
				String msg = String.Format( "Slice({0},{1},{2}) is out of bounds.", start, len, stride );
				throw new IndexOutOfRangeException(msg);
			}
		}

		/// <summary>
		/// Converts any type of vector into a system array.
		/// </summary>
		/// <remarks>
		/// Will always produce a copy of the FloatVector data.
		/// </remarks>
		public float[] ToArray() {
			float[] result = new float[numElements_];
			for (int i = 0; i < result.Length; ++i)
				result[i] = this[i];
			return result;
		}


		/// <summary>
		/// Reverse order of elements.
		/// </summary>
		/// <returns>A FloatVector with elements (order) reversed.
		/// </returns>
		/// <example>
		///	If
		/// <code>
		/// FloatVector v = new FloatVector( 1, 2, 3 );
		/// FloatVector w = v.Reverse();
		/// </code>
		/// then <c>w = [ 3 2 1 ]</c> will be true.
		/// </example>
		public FloatVector Reverse()
		{
			// A reversed range gives a stride -1 view over the same block, so writing to the
			// result changes this vector.
			return this[new Range(Position.End, Position.Start, -1)];
		}

		#region Static Methods

		/// <summary>
		/// Parses a <see cref="System.String"/> and constructs a new <see cref="FloatVector"/>.
		/// </summary>
		public static FloatVector Parse(string s)
		{
			return new FloatVector(s);
		}

		/// <summary>
		/// Parses <see cref="System.String"/> with the specified number format. Constructs
		/// a new <see cref="FloatVector"/> based on the parse.
		/// </summary>
		public static FloatVector Parse(string s, NumberStyles styles)
		{
			return new FloatVector(s, styles);
		}

		/// <summary>
		/// Reads from a <see cref="TextReader"/> and constructs a new <see cref="FloatVector"/> based
		/// on the reader input.
		/// </summary>
		public static FloatVector Parse(TextReader reader) {
			return new FloatVector(reader);
		}

		/// <summary>
		/// Reads from a <see cref="TextReader"/> with the specified number format. And constructs a new
		/// <see cref="FloatVector"/> based on the reader input.
		/// </summary>
		public static FloatVector Parse(TextReader reader, NumberStyles styles) {
			return new FloatVector(reader, styles);
		}

		/// <summary>
		/// Returns the negation of the vector (i.e. -<paramref name="v"/>).
		///  This allows the syntax "Negate( x )". 
		/// </summary>
		public static FloatVector Negate( FloatVector v )
		{
			return -v;
		}

		/// <summary>
		/// Returns <paramref name="v"/> incremented; that is ++<paramref name="v"/>.
		/// This version allows for the syntax "Increment(x)";
		/// </summary>
		public static FloatVector Increment( FloatVector v )
		{
			// The increment runs in place on v's shared block, and the returned vector is that
			// same object.
			return v++;
		}

		/// <summary>
		/// Returns <paramref name="v"/> decremented; that is --<paramref name="v"/>.
		/// This version allows for the syntax "Decrement(x)";
		/// </summary>
		public static FloatVector Decrement( FloatVector v )
		{
			return v--;
		}

		/// <summary>
		/// Returns the element-wise sum (<paramref name="v"/> + <paramref name="w"/>)
		/// of the two vectors. An exception is thrown if the vectors are not of the same
		/// length. This version allows for the syntax "Add(x,y)".
		/// </summary>
		public static FloatVector Add( FloatVector v, FloatVector w )
		{
			return v+w;
		}

		/// <summary>
		/// Returns the element-wise sum (<paramref name="v"/> + <paramref name="s"/>).
		/// This version of Add allows for the syntax Add(x,d) and would superceed
		/// an implicit conversion from doubles to vectors.
		/// </summary>
		public static FloatVector Add(FloatVector v, float s)
		{
			return v+s;
		}

		/// <summary>
		/// Returns the element-wise sum (<paramref name="s"/> + <paramref name="v"/>).  This version
		/// of add allows for the syntax Add(d,x) and would superceed an implicit conversion from doubles
		/// to vectors.
		/// </summary>
		public static FloatVector Add(float s, FloatVector v)
		{
			return s+v;
		}

		/// <summary>
		/// Element-wise addition of <paramref name="u"/>,<paramref name="v"/>
		/// and place the result in the <paramref name="w"/> vector.
		/// </summary>
		public static void Add( FloatVector u, FloatVector v, FloatVector w ) {
			if ( u.numElements_ != v.numElements_  ||  u.numElements_ != w.numElements_ )
				throw new MismatchedSizeException("Adding two vectors and placing the result into a third",
				                                   u.numElements_, v.numElements_, w.numElements_);
			DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
		}

		/// <summary>
		/// Element-wise addition of <paramref name="u"/>,<paramref name="s"/> and place the
		/// result in the <paramref name="v"/> vector.
		/// </summary>
		public static void Add( FloatVector u, float s, FloatVector v ) {
			if ( u.numElements_ != v.numElements_ )
				throw new MismatchedSizeException( "Adding a vector and a float and placing the result into a second vector",
					u.numElements_, v.numElements_ );
			// v is filled with s first and then u is added into it, so v must not share storage
			// with u.
			v.Set( Range.All, s );
			DotNetBlas.Add( u.numElements_, u.block_, u.stride_, v.block_, v.stride_ );
		}

		/// <summary>
		/// Element-wise addition of <paramref name="s"/> ,<paramref name="u"/> and place
		/// the result in the <paramref name="v"/> vector.
		/// </summary>
		public static void Add( float s, FloatVector u, FloatVector v ) {
			if ( u.numElements_ != v.numElements_ )
				throw new MismatchedSizeException( "Adding a vector and a float and placing the result into a second vector",
					u.numElements_, v.numElements_ );
			v.Set( Range.All, s );
			DotNetBlas.Add( u.numElements_, u.block_, u.stride_, v.block_, v.stride_ );
		}

		/// <summary>
		/// Returns the element-wise difference (<paramref name="v"/> - <paramref name="w"/>)
		/// of the two vectors. An exception is thrown if the vectors are not of the same
		/// length. This version allows for the syntax "Subtract(x,y)".
		/// </summary>
		public static FloatVector Subtract( FloatVector v, FloatVector w )
		{
			return v - w;
		}

		/// <summary>
		/// Returns the element-wise difference (<paramref name="v"/> - <paramref name="s"/>).
		/// This version of Subtract allows for the syntax Subtract(x,d) and would superceed
		/// an implicit conversion from doubles to vectors.
		/// </summary>
		public static FloatVector Subtract(FloatVector v, float s)
		{
			return v - s;
		}

		/// <summary>
		/// Returns the element-wise subtraction (<paramref name="s"/> - <paramref name="v"/>).
		/// This version of Subtract allows for the syntax Subtract(s,x) and would superceed an
		/// implicit conversion from doubles to vectors.
		/// </summary>
		public static FloatVector Subtract(float s, FloatVector v)
		{
			return s - v;
		}

		/// <summary>
		/// Element-wise subtraction of <paramref name="u"/>, <paramref name="v"/>
		/// and place the result in the <paramref name="w"/> vector.
		/// </summary>
		public static void Subtract( FloatVector u, FloatVector v, FloatVector w ) {
			if ( u.numElements_ != v.numElements_  ||  u.numElements_ != w.numElements_ )
				throw new MismatchedSizeException("Subtracting two vectors and placing the result into a third",
				                                   u.numElements_, v.numElements_, w.numElements_);
			DotNetBlas.Subtract( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
		}

		/// <summary>
		/// Element-wise subtraction of <paramref name="u"/>, <paramref name="s"/> and
		/// place the result in the <paramref name="v"/> vector.
		/// </summary>
		public static void Subtract( FloatVector u, float s, FloatVector v ) {
			if ( u.numElements_ != v.numElements_ )
				throw new MismatchedSizeException( "Subracting a float from a vector and placing the result into a second vector",
					u.numElements_, v.numElements_ );
			// Storing -s and then adding u gives u - s in v.
			v.Set( Range.All, -s );
			DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
		}

		/// <summary>
		/// Element-wise subtraction of <paramref name="s"/>, <paramref name="u"/>
		/// and place the result in the <paramref name="v"/> vector.
		/// </summary>
		public static void Subtract( float s, FloatVector u, FloatVector v ) {
			if ( u.numElements_ != v.numElements_ )
				throw new MismatchedSizeException( "Subtracting a vector from a float and placing the result into a second vector",
					u.numElements_, v.numElements_ );
			FloatVector temp = new FloatVector( u.numElements_, s );
			DotNetBlas.Subtract( temp.Length, temp.block_, temp.stride_, u.block_, u.stride_, v.block_, v.stride_ );
		}

		/// <summary>
		/// Returns the element-wise product (<paramref name="v"/> * <paramref name="w"/>)
		/// of the two vectors. An exception is thrown if the vectors are not of the same
		/// length. This version allows for the syntax "Multiply(x,y)".
		/// </summary>
		public static FloatVector Multiply( FloatVector v, FloatVector w )
		{
			return v * w;
		}

		/// <summary>
		/// Returns the element-wise product (<paramref name="v"/> * <paramref name="s"/>).
		/// This version of Multiply allows for the syntax Multiply(x,d) and would superceed
		/// an implicit conversion from doubles to vectors.
		/// </summary>
		public static FloatVector Multiply(FloatVector v, float s)
		{
			return v * s;
		}

		/// <summary>
		/// Returns the element-wise product (<paramref name="s"/> * <paramref name="v"/>).  This
		/// version of Multiply allows for the syntax Multiply(d,x) and would supercede an
		/// implicit conversion from doubles to vectors.
		/// </summary>
		public static FloatVector Multiply(float s, FloatVector v)
		{
			return s * v;
		}

		/// <summary>
		/// Element-wise multiplication of <paramref name="u"/>, <paramref name="v"/>
		/// and place the result in the <paramref name="w"/> vector.
		/// </summary>
		public static void Multiply( FloatVector u, FloatVector v, FloatVector w ) {
			if ( u.numElements_ != v.numElements_  ||  u.numElements_ != w.numElements_ )
				throw new MismatchedSizeException("Multiplying two vectors and placing the result into a third",
				                                   u.numElements_, v.numElements_, w.numElements_);
			DotNetBlas.Multiply( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
		}

		/// <summary>
		/// Element-wise multiplication of <paramref name="u"/>, <paramref name="s"/>
		/// and place the result in the <paramref name="v"/> vector.
		/// </summary>
		public static void Multiply( FloatVector u, float s, FloatVector v ) {
			if ( u.numElements_ != v.numElements_ )
				throw new MismatchedSizeException( "Multiplying a vector and a float and placing the result into a second vector",
					u.numElements_, v.numElements_ );
			DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_, v.block_, v.stride_ );
		}

		/// <summary>
		/// Element-wise multiplication of <paramref name="s"/>, <paramref name="u"/>
		/// and place the result in the <paramref name="v"/> vector.
		/// </summary>
		public static void Multiply( float s, FloatVector u, FloatVector v ) {
			if ( u.numElements_ != v.numElements_ )
				throw new MismatchedSizeException( "Multiplying a vector and a float and placing the result into a second vector",
					u.numElements_, v.numElements_ );
			DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_, v.block_, v.stride_ );
		}

		/// <summary>
		/// Returns the element-wise division (<paramref name="v"/> / <paramref name="w"/>)
		/// of the two vectors. An exception is thrown if the vectors are not of the same
		/// length. This version allows for the syntax "Divide( x,y )".
		/// </summary>
		public static FloatVector Divide( FloatVector v, FloatVector w )
		{
			return v / w;
		}

		/// <summary>
		/// Returns the element-wise division (<paramref name="v"/> / <paramref name="s"/>)
		/// of a vector and scalar. This version allows for the syntax "Divide( x,y )".
		/// </summary>
		public static FloatVector Divide(FloatVector v, float s)
		{
			return v / s;
		}

		/// <summary>
		/// Returns the element-wise division (<paramref name="s"/> / <paramref name="v"/>)
		/// of a scalar and a vector. This version of Divide allows for the syntax Divide( d,x )
		/// and would superceed an implicit conversion from doubles to vectors.
		/// </summary>
		public static FloatVector Divide(float s, FloatVector v)
		{
			return s / v;
		}

		/// <summary>
		/// Element-wise division of <paramref name="u"/>, <paramref name="v"/>
		/// and place the result in the <paramref name="w"/> vector.
		/// </summary>
		public static void Divide( FloatVector u, FloatVector v, FloatVector w ) {
			if ( u.numElements_ != v.numElements_  ||  u.numElements_ != w.numElements_ )
				throw new MismatchedSizeException("Dividing a vector by another vector and placing the result into a third",
				                                   u.numElements_, v.numElements_, w.numElements_);
			DotNetBlas.Divide( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
		}

		/// <summary>
		/// Element-wise division of <paramref name="u"/>, <paramref name="s"/>
		/// and place the result in the <paramref name="v"/> vector.
		/// </summary>
		public static void Divide( FloatVector u, float s, FloatVector v ) {
			if ( u.numElements_ != v.numElements_ )
				throw new MismatchedSizeException( "Dividing a vector by a scalar and placing the result into a second vector",
					u.numElements_, v.numElements_ );
			// Dividing is done as multiplying by 1/s; for s = 0 this gives infinities or NaN and
			// does not throw.
			DotNetBlas.Multiply( u.numElements_, 1.0f/s, u.block_, u.stride_, v.block_, v.stride_ );
		}

		/// <summary>
		/// Element-wise division of <paramref name="s"/>, <paramref name="u"/>
		/// and place the result in the <paramref name="v"/> vector.
		/// </summary>
		public static void Divide( float s, FloatVector u, FloatVector v ) {
			if ( u.numElements_ != v.numElements_ )
				throw new MismatchedSizeException( "Dividing a scalar by a vector and placing the result into a second vector",
					u.numElements_, v.numElements_ );
			FloatVector temp = new FloatVector( u.numElements_, s );
			DotNetBlas.Divide( u.numElements_, temp.block_, temp.stride_, u.block_, u.stride_, v.block_, v.stride_ );
		}

		#endregion

		#region Operators

		/// <summary>
		/// Tests two vectors for equality.
		///      <para>
		/// This static equality method compares two vectors for equality of their
		///	arrays of elements.
		///                </para>
		/// </summary>
		public static bool operator ==( FloatVector v, FloatVector w ) {
			// Casting to object compares references, so the overloaded == is not called again
			// here.
			if ( (object)v == null )
				return (object)w == null;
			else
				return v.Equals( w );
		}

		/// <summary>
		/// Tests two vectors for inequality.
		///      <para>
		/// This method compares two vector for inequality of their
		///	corresponding arrays of elements.
		///                </para>
		/// </summary>
		public static bool operator !=( FloatVector v, FloatVector w ) {
			return !( v == w );
		}

		/// <summary>
		/// Returns <paramref name="v"/> (like unary plus).
		/// </summary>
		public static FloatVector operator +( FloatVector v ) {
			return v;
		}

		/// <summary>
		/// Returns the negation of a vector (i.e. -<paramref name="v"/>).
		/// </summary>
		public static FloatVector operator -( FloatVector v ) {
			FloatVector result = new FloatVector( v.Length );
			DotNetBlas.Negate( v.numElements_, v.block_, v.stride_, result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Increments each element of a vector by one and returns the vector.
		/// </summary>
		public static FloatVector operator ++( FloatVector v ) {
			// Changes v in place and returns that same instance.
			DotNetBlas.Increment( v.numElements_, v.block_, v.stride_ );
			return v;
		}

		/// <summary>
		/// Decrements each element of a vector by one and returns the vector.
		/// </summary>
		public static FloatVector operator --( FloatVector v ) {
			DotNetBlas.Decrement( v.numElements_, v.block_, v.stride_ );
			return v;
		}

		/// <summary>
		/// Vector Addition.
		/// </summary>
		public static FloatVector operator +(FloatVector v, FloatVector w)
		{
			if (v.numElements_ != w.numElements_)
				throw new MismatchedSizeException("Adding two vectors",
					v.numElements_, w.numElements_);
			FloatVector result = new FloatVector(v.numElements_);
			DotNetBlas.Add( v.Length, v.block_, v.stride_,
				w.block_, w.stride_, result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Vector Addition with scalars.
		/// </summary>
		public static FloatVector operator +(FloatVector v, float s)
		{
			// The result starts filled with s and v is added into it, so every element becomes
			// v[i] + s.
			FloatVector result = new FloatVector(v.numElements_, s);
			DotNetBlas.Add( v.numElements_, v.block_, v.stride_,
				result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Vector Addition with scalars.
		/// </summary>
		public static FloatVector operator +(float s, FloatVector v)
		{
			FloatVector result = new FloatVector(v.numElements_, s);
			DotNetBlas.Add( v.numElements_, v.block_, v.stride_,
				result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Vector Subtraction.
		/// </summary>
		public static FloatVector operator -(FloatVector v, FloatVector w)
		{
			if (v.numElements_ != w.numElements_)
				throw new MismatchedSizeException("Subtracting two vectors",
					v.numElements_, w.numElements_);
			FloatVector result = new FloatVector(v.numElements_);
			DotNetBlas.Subtract( v.numElements_, v.block_, v.stride_,
				w.block_, w.stride_, result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Vector minus scalar.
		/// </summary>
		public static FloatVector operator -(FloatVector v, float s)
		{
			FloatVector result = new FloatVector(v.numElements_, -s);
			DotNetBlas.Add( v.numElements_, v.block_, v.stride_,
				result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Scalar minus vector.
		/// </summary>
		public static FloatVector operator -(float s, FloatVector v)
		{
			FloatVector result = new FloatVector(v.numElements_, s);
			// The result holds s at first, and the subtraction leaves s - v[i] in it.
			DotNetBlas.Subtract( v.numElements_, result.block_, result.stride_,
				v.block_, v.stride_ );
			return result;
		}

		/// <summary>
		/// Hadamard product (element-wise multiplication).
		/// </summary>
		public static FloatVector operator *(FloatVector v, FloatVector w)
		{
			if (v.numElements_ != w.numElements_)
				throw new MismatchedSizeException("Multiplying two vectors",
					v.numElements_, w.numElements_);
			FloatVector result = new FloatVector(v.numElements_);
			DotNetBlas.Multiply( v.numElements_, v.block_, v.stride_,
				w.block_, w.stride_, result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Item-wise multiplication with scalars.
		/// </summary>
		public static FloatVector operator *(FloatVector v, float s)
		{
			FloatVector result = new FloatVector(v.numElements_);
			DotNetBlas.Multiply( v.numElements_, s, v.block_, v.stride_,
				result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Item-wise multiplication with scalars.
		/// </summary>
		public static FloatVector operator *(float s, FloatVector v)
		{
			FloatVector result = new FloatVector(v.numElements_);
			DotNetBlas.Multiply( v.numElements_, s, v.block_, v.stride_,
				result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Element-wise division.
		/// </summary>
		public static FloatVector operator /(FloatVector v, FloatVector w)
		{
			if (v.numElements_ != w.numElements_)
				throw new MismatchedSizeException("Dividing two vectors",
					v.numElements_, w.numElements_);
			FloatVector result = new FloatVector(v.numElements_);
			DotNetBlas.Divide( v.Length, v.block_, v.stride_,
				w.block_, w.stride_, result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Element-wise division by scalars.
		/// </summary>
		public static FloatVector operator /(FloatVector v, float s)
		{
			FloatVector result = new FloatVector(v.numElements_);
			// Multiplies by the reciprocal, so dividing by zero gives infinities or NaN and does
			// not throw.
			DotNetBlas.Multiply( v.numElements_, 1.0f/s, v.block_, v.stride_,
				result.block_, result.stride_ );
			return result;
		}

		/// <summary>
		/// Element-wise division.
		/// </summary>
		public static FloatVector operator /(float s, FloatVector v)
		{
			FloatVector result = new FloatVector(v.numElements_, s);
			DotNetBlas.Divide( v.numElements_, result.block_, result.stride_,
				v.block_, v.stride_ );
			return result;
		}

		#endregion
	}

}
