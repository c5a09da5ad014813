using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.Serialization;
using Blas = CenterSpace.NMath.Kernel.DotNetBlas;
using System.Data;
using System.Globalization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Class, representing an NMath vector object
  /// </summary>
  [Serializable]
  #region UML
  ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference> 
  ///<UMLModel>Class Model/Vectors/DoubleVector</UMLModel>
  #endregion
  public partial class DoubleVector : IEnumerable, ICloneable, ISerializable
  {
    #region Nested type: DoubleVectorEnumerator
    internal struct DoubleVectorEnumerator : IDoubleEnumerator
    {
      private const string INVALID_INDEX = "Use MoveNext before calling Current";
      private DoubleVector vector_;
      private int index_;

      public DoubleVectorEnumerator(DoubleVector vector)
      {
        index_ = -1;
        vector_ = vector;
      }

      object IEnumerator.Current
      {
        get { return Current; }
      }

      public double Current
      {
        get
        {
          #region Preconditions
          if (index_ < 0)
            throw new InvalidOperationException(INVALID_INDEX);
          #endregion

          // Once MoveNext has returned false, index_ is past the end, so Current throws
          // IndexOutOfRangeException from the indexer and not InvalidOperationException.
          return vector_[index_];
        }
      }

      public bool MoveNext()
      {
        index_++;
        // Length is read live on every call and nothing checks for changes. Writes made during
        // enumeration are seen, and shrinking the vector ends the loop early.
        if (index_ >= vector_.numElements_)
          return false;
        return true;
      }

      public void Reset()
      {
        index_ = -1;
        vector_.current_ = 0;
      }
    }
    #endregion

    /// <summary>
    /// This runs once, before the first instance is created or any static member is used.
    /// </summary>
    static DoubleVector()
    {
      CenterSpace.NMath.Kernel.ManagedWrapper.minitialize();
    }

    private const string DataName = "Data";

    #region  Implementation
    /// <summary>
    /// The vector does not own its storage. Element i lives at block_[i * stride_], and several
    /// vectors (slices, shallow copies, reversed views) may share one block, so a write through any
    /// of them is seen by all. Growing with Resize, and DeepenThisCopy, give this instance a new
    /// block and end that sharing.
    /// </summary>
    DoubleDataBlock block_;
    int stride_ = 1;
    int current_ = -1;
    int numElements_ = 0;

    private DoubleVector()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleVector"/> from a string.
    /// </summary>
    /// <param name="s"></param>
    public DoubleVector(string s)
    {
      InternalParse(s);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleVector"/> from a string.
    /// </summary>
    /// <param name="s"></param>
    /// <param name="styles"></param>
    public DoubleVector(string s, NumberStyles styles)
    {
      InternalParse(s, styles);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleVector"/> from a <see cref="TextReader" />.
    /// </summary>
    /// <param name="reader"></param>
    public DoubleVector(TextReader reader)
    {
      InternalParse(reader);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleVector"/> from a <see cref="TextReader" />.
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="styles"></param>
    public DoubleVector(TextReader reader, NumberStyles styles)
    {
      InternalParse(reader, styles);
    }

    #endregion  Implementation

    /// <summary>
    /// This builds a view over an existing block without copying any data.
    /// </summary>
    internal DoubleVector(DoubleDataBlock block, int length, int stride)
    {
      block_ = block;
      stride_ = stride;
      numElements_ = length;
      current_ = -stride;
    }

    /// <summary>
    ///  Create a <see cref="DoubleVector"/> from a <see cref="DataTable"/> that
    ///  contains one column and one or more rows.
    /// </summary>
    /// <param name="table">table with double values</param>
    public DoubleVector(DataTable table)
      : this(new DataView(table))
    { }

    /// <summary>
    ///  Create a <see cref="DoubleVector"/> from a <see cref="DataView"/> that
    ///  contains one column and one or more rows.
    /// </summary>
    /// <param name="view">data view to create vector from</param>
    public DoubleVector(DataView view)
      : this(view.Count)
    {
      for (int i = 0; i < numElements_; i++)
        this[i] = Convert.ToDouble(view[i][0]);
    }

    /// <summary>
    ///  Create a <see cref="DoubleVector"/> from a <see cref="DataRowCollection"/> that
    ///  contains one column and one or more rows.
    /// </summary>
    /// <param name="rows">data rows to create vector from</param>
    public DoubleVector(DataRowCollection rows)
      : this(rows.Count)
    {
      for (int i = 0; i < numElements_; i++)
        this[i] = Convert.ToDouble(rows[i][0]);
    }

    /// <summary>
    ///  Create a <see cref="DoubleVector"/> from a <see cref="DataRow"/> array that
    ///  contains one column and one or more rows.
    /// </summary>
    /// <param name="rows">data rows to create vector from</param>
    public DoubleVector(DataRow[] rows)
      : this(rows.Length)
    {
      for (int i = 0; i < numElements_; i++)
        this[i] = Convert.ToDouble(rows[i][0]);
    }

    #region Length and stride properties
    /// <summary>
    /// Returns the element distance between consecutive vector elements
    /// </summary>
    public int Stride
    {
      get
      {
        return stride_;
      }
    }

    /// <summary>
    /// Returns the length of the vector
    /// </summary>
    public int Length
    {
      get
      {
        return numElements_;
      }
    }

    /// <summary>
    /// Returns the <see cref="DoubleDataBlock"/> that holds the vector's elements.
    /// </summary>
    public DoubleDataBlock DataBlock
    {
      get
      {
        return block_;
      }
    }

    #endregion  Length and stride properties

    #region Slice indexer
    /// <summary>
    /// Slice indexer. 
    /// </summary>
    /// <param name="slice">the slice to return</param>
    /// <returns>the slice from this vector</returns>
    /// <seealso cref="Range"/>
    public DoubleVector this[Slice slice]
    {
      get
      {
        int start = slice.Begin(numElements_);
        int len = slice.Length(numElements_);
        CheckSlice(start, len, slice.Stride);

        // The result is a view, not a copy. Its block starts start * stride_ further into the same
        // data, and its stride is the product of both strides. For example, with stride_ = 2,
        // slice start 1 and slice stride 3, the view starts 2 elements in and has stride 6, so it
        // reads block positions 2, 8, 14, …
        var subBlock = new DoubleDataBlock(block_.Data, block_.Offset + start * stride_);

        return new DoubleVector(subBlock, len, stride_ * slice.Stride);
      }
      set
      {
        int start = slice.Begin(numElements_);
        int len = slice.Length(numElements_);

        CheckSlice(start, len, slice.Stride);
        // Only len elements are read from value, starting at its first element. value must hold at
        // least that many, and the slice's own stride decides where they land in this vector.
        Blas.copy(len,
          value.block_, 0, value.stride_,
          block_, start * stride_, slice.Stride * stride_);
      }
    }
    #endregion

    #region Index
    /// <summary>
    /// Index operator
    /// </summary>
    /// <param name="position">index position</param>
    public double this[int position]
    {
      get
      {
        // The bounds check uses the logical length. The position is then scaled by stride_ to find
        // the slot in the block.
        if (position < 0 || position >= numElements_)
        {
          string msg = string.Format("index {0} is out of bounds.", position);
          throw new IndexOutOfRangeException(msg);
        }

        return block_[position * stride_];
      }
      set
      {
        if (position < 0 || position >= numElements_)
        {
          string msg = string.Format("index {0} is out of bounds.", position);
          throw new IndexOutOfRangeException(msg);
        }

        block_[position * stride_] = value;
      }
    }
    #endregion  

    #region Append

    /// <summary>
    /// Append adds a new element to the end of the vector.
    /// </summary>
    /// <param name="x">element to append</param>
    /// <returns>this <see cref="DoubleVector"/></returns>
    public DoubleVector Append(double x)
    {
      // The resize is needed before writing, because the indexer rejects Length as a position.
      Resize(Length + 1);
      this[Length - 1] = x;
      return this;
    }

    /// <summary>
    /// Append a <see cref="DoubleVector"/> to the end of the vector
    /// </summary>
    /// <param name="v">elements to append</param> 
    /// <returns>The newly appended <see cref="DoubleVector"/> instance</returns>
    /// <include file='NMathComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Append(DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Containers/DoubleVector/Use Append</UMLModel>
    #endregion
    public DoubleVector Append(DoubleVector v)
    {
      int len = Length;
      // len is captured before Resize, because Resize changes Length. The appended elements go
      // into the tail that starts at the old length.
      Resize(len + v.Length);
      this[new Range(len, Position.End)] = v;

      return this;
    }

    #endregion

    /// <summary>
    /// Gets an enumerator for this vector
    /// </summary>
    /// <returns>an enumerator for this vector</returns>
    public IEnumerator GetEnumerator()
    {
      return GetDoubleEnumerator();
    }


    /// <summary>
    /// Gets a double enumerator for this vector
    /// </summary>
    /// <returns>double enumerator over this vector</returns>
    public IDoubleEnumerator GetDoubleEnumerator()
    {
      return new DoubleVectorEnumerator(this);
    }

    #region Norms
    /// <summary>
    /// The 1-Norm - the sum of the absolute values of the elements.
    /// </summary>
    public double OneNorm()
    {
      return NMathFunctions.AbsSum(this);
    }

    /// <summary>
    /// The 2-Norm - the square root of the sum of the squares of the elements.
    /// </summary>
    public double TwoNorm()
    {
      return Math.Sqrt(NMathFunctions.Dot(this, this));
    }


    /// <summary>
    /// The square of the 2-norm
    /// </summary>
    public double TwoNormSquared()
    {
      return Blas.dot(numElements_, block_, stride_,
        block_, stride_);
    }


    /// <summary>
    /// The Infinity Norm - the largest absolute value of an element in this instance.
    /// </summary>
    public double InfinityNorm()
    {
      return NMathFunctions.MaxAbsValue(this);
    }
    #endregion

    #region Copy

    /// <summary>
    /// Return a shallow copy of this instance.
    /// </summary>
    public DoubleVector ShallowCopy()
    {
      DoubleVector v = new DoubleVector();
      // The copy shares block_, so element writes show up in both vectors. Resizing or deepening
      // either one detaches it without affecting the other.
      v.block_ = block_;
      v.stride_ = stride_;
      v.current_ = current_;
      v.numElements_ = numElements_;
      return v;
    }

    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    public object Clone()
    {
      DoubleVector v = new DoubleVector(numElements_);
      // The copy is a new compact vector, so the result shares nothing with this one.
      Blas.copy(numElements_, block_, stride_, v.block_, v.stride_);
      return v;
    }

    /// <summary>
    ///  Ensure that the vector has a data block that is
    ///  unique to this instance and has a stride of 1.
    /// </summary>
    /// <returns>this <see cref="DoubleVector"/></returns>
    public DoubleVector DeepenThisCopy()
    {
      var new_block = new DoubleDataBlock(numElements_);
      // The elements are copied out with stride 1. After this, views that shared the old block and
      // this vector no longer affect each other.
      Blas.copy(numElements_, block_, stride_, new_block, 1);
      block_ = new_block;
      stride_ = 1;
      return this;
    }
    #endregion

    #region Object Overrides

    #region Hash

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="GetHashCode()"]/*' />
    public override int GetHashCode()
    {
      // Element hashes are combined with XOR, so the order of elements does not matter and equal
      // pairs cancel. For example, [5, 5] hashes to 1, the same as an empty vector. The hash
      // follows the contents, so a vector must not be mutated while it is used as a key.
      int hash = 1;
      for (int i = 0; i < numElements_; i++)
        hash ^= this[i].GetHashCode();
      return hash;
    }
    #endregion

    #region ToString

    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Containers/DoubleVector/Use ToString()</UMLModel>
    #endregion
    /// <see cref='Object.ToString()'/>
    public override string ToString()
    {
      return ToString(null);
    }

    /// <summary>
    /// Returns the string representation of a <see cref="DoubleVector"/> object
    /// using the specified format.
    /// </summary>
    /// <param name="formatString">A <see cref="String"/> specifying one character 
    /// standard formatting codes used in <see cref="IFormattable"/> objects. If null,
    /// the optimal fixed-point output format for each floating-point element will be used.</param>
    /// <returns>A <see cref="string"/> representation.</returns>
    public string ToString(string formatString)
    {
      StringBuilder builder = new StringBuilder();
      builder.Append('[');

      for (int i = 0; i < numElements_; i++)
      {
        builder.Append(' ');
        // Elements are formatted with the current culture. A null format goes straight to
        // double.ToString. The output looks like "[ 1.5 2 ]", and an empty vector gives "[]".
        builder.Append(block_[i * stride_].ToString(formatString));
      }

      // The length is greater than 1 only when at least one element was written, so the closing
      // space appears only when the vector is not empty.
      if (builder.Length > 1)
        builder.Append(' ');
      builder.Append(']');
      return builder.ToString();
    }

    /// <summary>
    /// Writes the string representation of this instance to 
    /// a <see cref="TextWriter"/>.  A flat file format is used allowing
    /// this instance to be read back in with the string constructor.
    /// </summary>
    /// <param name="writer">the writer to output to</param>
    public void Write(TextWriter writer)
    {
      Write(writer, null);
    }

    /// <summary>
    /// Writes the string representation of this vector
    /// object to a <see cref="TextWriter"/>.  A flat file format
    /// is used allowing this instance to be read back in with the
    /// string constructor.
    /// </summary>
    /// <param name="writer">the writer to output to</param>
    /// <param name="formatString">A <see cref="String"/> specifying one character 
    /// standard formatting codes used in <see cref="IFormattable"/> objects.</param>
    public void Write(TextWriter writer, string formatString)
    {
      writer.Write('[');

      for (int i = 0; i < numElements_; i++)
      {
        writer.Write(' ');
        writer.Write(block_[i * stride_].ToString(formatString));
      }

      // Same layout as ToString, so that the parser can read it back.
      if (numElements_ > 0)
        writer.Write(' ');
      writer.Write(']');
    }
    #endregion ToString
    #endregion

    #region Member Hiding Methods

    #region Set

    /// <summary>
    ///  Assign the given value to the elements of the vector within the slice.
    /// </summary>
    /// <param name="slice">elements to assign to</param>
    /// <param name="d">value to assign to elements</param>
    /// <returns>this <see cref="DoubleVector"/></returns>
    public DoubleVector Set(Slice slice, double d)
    {
      int start = slice.Begin(numElements_);
      int len = slice.Length(numElements_);

      CheckSlice(start, len, slice.Stride);
      for (var i = 0; i < slice.Length(numElements_); i++)
      {
        // Each write goes through the bounds-checked indexer.
        this[start] = d;
        start += slice.Stride;
      }
      return this;
    }

    #endregion

    #region Apply with result creation

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Apply(DoubleUnaryFunction)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Containers/DoubleVector/Functional Methods/Apply(DoubleUnaryFunction)</UMLModel>
    #endregion
    public DoubleVector Apply(NMathFunctions.DoubleUnaryFunction function)
    {
      // The Apply overloads return a new vector and leave this one unchanged. The Transform
      // overloads below write back in place and return this.
      DoubleVector result = new DoubleVector(numElements_);
      for (int i = 0; i < numElements_; i++)
        result[i] = function(this[i]);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Apply(DoubleBinaryFunction,Double)"]/*' />
    public DoubleVector Apply(NMathFunctions.DoubleBinaryFunction function, double x)
    {
      DoubleVector result = new DoubleVector(numElements_);
      for (int i = 0; i < numElements_; i++)
        result[i] = function(this[i], x);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Apply(DoubleIntFunction,Int)"]/*' />
    public DoubleVector Apply(NMathFunctions.DoubleIntFunction function, int x)
    {
      DoubleVector result = new DoubleVector(numElements_);
      for (int i = 0; i < numElements_; i++)
        result[i] = function(this[i], x);
      return result;
    }


    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Apply(DoubleBinaryFunction,DoubleVector)"]/*' />
    public DoubleVector Apply(NMathFunctions.DoubleBinaryFunction function, DoubleVector v)
    {

      if (numElements_ != v.numElements_)
        throw new MismatchedSizeException("Apply binary function",
          numElements_, v.numElements_);

      DoubleVector result = new DoubleVector(numElements_);
      for (int i = 0; i < numElements_; i++)
        result[i] = function(this[i], v[i]);
      return result;
    }

    #endregion  Apply with result creation

    #region Transform

    /// <include file='NMathComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Transform(Functions.DoubleFunction)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Containers/DoubleVector/Functional Methods/Transform(Functions.DoubleFunction)</UMLModel>
    #endregion
    public DoubleVector Transform(NMathFunctions.DoubleFunction function)
    {
      // The function is called once per element with no argument, and whatever the element held
      // before is discarded.
      for (int i = 0; i < numElements_; i++)
        this[i] = function();
      return this;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Transform(DoubleUnaryFunction)"]/*' />
    public DoubleVector Transform(NMathFunctions.DoubleUnaryFunction function)
    {
      double element;
      for (int i = 0; i < numElements_; i++)
      {
        element = this[i];
        this[i] = function(element);
      }
      return this;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Transform(DoubleIntFunction,Int)"]/*' />
    public DoubleVector Transform(NMathFunctions.DoubleIntFunction function, int x)
    {
      double element;
      for (int i = 0; i < numElements_; i++)
      {
        element = this[i];
        this[i] = function(element, x);
      }
      return this;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Transform(DoubleBinaryFunction,Double)"]/*' />
    public DoubleVector Transform(NMathFunctions.DoubleBinaryFunction function, double x)
    {
      double element;
      for (int i = 0; i < numElements_; i++)
      {
        element = this[i];
        this[i] = function(element, x);
      }
      return this;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Transform(DoubleBinaryFunction,DoubleVector)"]/*' />
    public DoubleVector Transform(NMathFunctions.DoubleBinaryFunction function, DoubleVector v)
    {
      if (numElements_ != v.numElements_)
        throw new MismatchedSizeException("Apply binary function",
          numElements_, v.numElements_);

      double element;

      for (int i = 0; i < numElements_; i++)
      {
        element = this[i];
        this[i] = function(element, v[i]);
      }
      return this;
    }

    #endregion  // Transform 

    #region NaN Checking Equals
    /// <include file='NMathComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Equals(Object)"]/*' />
    public override bool Equals(object o)
    {
      if (o == null || o.GetType() != GetType())
        return false;

      DoubleVector v = (DoubleVector)o;
      if (v.numElements_ != numElements_)
        return false;

      // Elements are compared with ==, so a vector holding NaN is never equal to itself; use
      // NaNEquals for that case. Stride and storage are not compared, so a strided view can equal
      // a compact copy.
      for (int i = 0; i < numElements_; i++)
        if (this[i] != v[i])
          return false;
      return true;
    }

    /// <include file='NMathComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="NaNEquals(Object)"]/*' />
    public bool NaNEquals(object o)
    {
      if (o == null || o.GetType() != GetType())
        return false;

      DoubleVector v = (DoubleVector)o;
      if (v.numElements_ != numElements_)
        return false;

      for (int i = 0; i < numElements_; i++)
      {
        // if both not NaN then check equality
        if (!double.IsNaN(this[i]) || !double.IsNaN(v[i]))
          if (this[i] != v[i])
            return false;
      }
      return true;
    }
    #endregion

    #region Increment (add scalar to each element)

    /// <include file='NMathComments.xml' path='//Class[@name="DoubleVector"]/SubClass[@name="NMathCore/DoubleVector/Increment(Double)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Containers/DoubleVector/Increment(Double)</UMLModel>
    #endregion
    public DoubleVector Increment(double s)
    {
      for (int i = 0; i < Length; i++)
        this[i] += s;
      return this;
    }
    #endregion  // Increment (add scalar to each element)


    #region Scale (multiplay each element by scalar)

    /// <include file='NMathComments.xml' path='//Class[@name="DoubleVector"]/SubClass[@name="NMathCore/DoubleVector/Scale(Double)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>Use Case Realization/Containers/DoubleVector/Scale(Double)</UMLModel>
    #endregion
    public DoubleVector Scale(double s)
    {
      Blas.Scale(numElements_, s, block_, stride_);
      return this;
    }
    #endregion  // Scale


    #region Resize

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Resize(Int)"]/*' />
    public DoubleVector Resize(int elements)
    {
      if (elements <= numElements_)
      {
        numElements_ = elements;
        return this;
      }

      // The vector is growing, so it gets a fresh block with stride 1 and its current elements are
      // copied across. Views taken before this call keep the old block and no longer see writes
      // made through this vector. Shrinking, above, keeps the block, the stride and any sharing.
      DoubleDataBlock block = new DoubleDataBlock(elements);
      Blas.copy(numElements_, block_, stride_, block, 1);
      block_ = block;
      numElements_ = elements;
      stride_ = 1;
      return this;
    }
    #endregion  // Resize 

    #endregion // Member hiding methods

    #region ISerializable Members

    /// <summary>
    /// Populate a <see cref="SerializationInfo"/> object with the data
    /// needed to serialize the target object.
    /// </summary>
    /// <param name="si">The <see cref="SerializationInfo"/> to populate with data.</param>
    /// <param name="ctx">The destination for this serialization.</param>
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      // Only the logical elements are stored, as a compact array under the "Data" key. Stride and
      // any sharing with other vectors are not kept.
      double[] data = new double[numElements_];
      // enumerate all elements and store them out
      for (int i = 0; i < numElements_; i++)
        data[i] = this[i];

      // serialize 
      si.AddValue(DataName, data, data.GetType());
    }
    #endregion

    #region Private/internal methods
    private void InternalParse(TextReader reader)
    {
      // The flag tells the shared parser whether a NumberStyles value was supplied. When it is
      // false, 0 is passed as a placeholder.
      InternalParse(reader, 0, false);
    }

    private void InternalParse(TextReader reader, NumberStyles styles)
    {
      InternalParse(reader, styles, true);
    }

    private void InternalParse(string s)
    {
      InternalParse(s, 0, false);
    }

    private void InternalParse(string s, NumberStyles styles)
    {
      InternalParse(s, styles, true);
    }
    #endregion  

    #region ToDataTable Support

    /// <summary>
    ///  Create a <see cref="DataTable"/> from a <see cref="DoubleVector"/>.
    /// </summary>
    /// <returns>new <see cref="DataTable"/> with data from a <see cref="DoubleVector"/></returns>
    public DataTable ToDataTable()
    {
      return ToDataTable(new DataTable());
    }

    /// <summary>
    ///  Create a <see cref="DataTable"/> from a <see cref="DoubleVector"/>.
    /// </summary>
    /// <param name="name">name of new table</param>
    /// <returns>new <see cref="DataTable"/> with data from a <see cref="DoubleVector"/></returns>
    public DataTable ToDataTable(string name)
    {
      return ToDataTable(new DataTable(name));
    }

    private DataTable ToDataTable(DataTable table)
    {
      // The table gets a single double column named "column1" and one row per element. An empty
      // vector gives a table with the column and no rows.
      table.Columns.Add("column1", typeof(double));

      // One buffer is reused for every row. This works because Rows.Add copies the values into a
      // new DataRow.
      object[] row = new object[1];
      for (int i = 0; i < numElements_; i++)
      {
        row[0] = this[i];
        table.Rows.Add(row);
      }
      return table;
    }
    #endregion

    #region Helpers
    private void CheckSlice(int start, int len, int stride)
    {
      // last is the logical index of the slice's final element. For example, start 2, stride 3 and
      // len 4 give last 11.
      int last = start + stride * (len - 1);
      if (start >= numElements_ || last >= numElements_)
      {
        string msg = string.Format(
          "Slice({0},{1},{2}) is out of bounds.", start, len, stride);
        throw new IndexOutOfRangeException(msg);
      }
    }
    #endregion

    #region helper methods

    /// <summary>
    /// Converts a DoubleVector into a normal array of doubles.
    /// </summary>
    public double[] ToArray()
    {
      // The array is a compact copy that is independent of the block.
      double[] array = new double[numElements_];
      for (int i = 0; i < array.Length; i++)
      {
        array[i] = this[i];
      }
      return array;
    }

    /// <summary>
    /// Return a reversed view of a DoubleVector.
    /// </summary>
    public DoubleVector Reverse()
    {
      // This returns a view, not a copy, so writes to it change this vector. For a compact vector
      // of length 5, start 4 with stride -1 places the view's block at the last element with
      // stride -1.
      return this[new Range(Position.End, Position.Start, -1)];
    }

    #endregion

    #region Convenience static (shared) methods

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Parse(String)"]/*' />
    public static DoubleVector Parse(string s)
    {
      return new DoubleVector(s);
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Parse(String, NumberStyles)"]/*' />
    public static DoubleVector Parse(string s, NumberStyles styles)
    {
      return new DoubleVector(s, styles);
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Parse(TextReader)"]/*' />
    public static DoubleVector Parse(TextReader reader)
    {
      return new DoubleVector(reader);
    }

    public static DoubleVector Parse(TextReader reader, NumberStyles styles)
    {
      return new DoubleVector(reader, styles);
    }

    /// <summary>
    /// Static (Shared) vector negation function.
    /// </summary>
    /// <param name="v">the vector to negate</param>
    /// <returns>new negated <see cref="DoubleVector"/></returns>
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Negate()</UMLModel>
    #endregion
    public static DoubleVector Negate(DoubleVector v)
    {
      return -v;
    }

    /// <summary>
    /// Static (shared) vector increment function.
    /// </summary>
    /// <param name="v">the vector to increment</param>
    /// <returns>new incremented <see cref="DoubleVector"/></returns>
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Increment(DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Increment(DoubleVector v)
    {
      // operator ++ changes v's storage in place and returns the same instance. The value returned
      // here is therefore the argument itself, already incremented, and not a new vector.
      return v++;
    }

    /// <summary>
    /// Static (shared) vector decrement function.
    /// </summary>
    /// <param name="v">the vector to decrement</param>
    /// <returns>new decremented <see cref="DoubleVector"/></returns>
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Decrement(DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Decrement(DoubleVector v)
    {
      // Like Increment, this changes v in place through operator -- and returns that same
      // instance.
      return v--;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Add(DoubleVector,DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Add(DoubleVector,DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Add(DoubleVector v, DoubleVector w)
    {
      return v + w;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Add(DoubleVector,Double)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Add(DoubleVector,Double)</UMLModel>
    #endregion
    public static DoubleVector Add(DoubleVector v, double s)
    {
      return v + s;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Add(Double,DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Add(Double,DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Add(double s, DoubleVector v)
    {
      return s + v;
    }

    /// <summary>
    /// In-place addition of two vectors.
    /// </summary>
    /// <param name="u">vector1</param>
    /// <param name="v">vector2</param>
    /// <param name="w">result vector</param>
    public static void Add(DoubleVector u, DoubleVector v, DoubleVector w)
    {
      if (u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Adding two vectors and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_);

      Blas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_);
    }

    /// <summary>
    /// In-place scalar addition of a vector. 
    /// </summary>
    /// <param name="u">vector to add scalar to</param>
    /// <param name="s">scalar value</param>
    /// <param name="v">destination vector</param>
    public static void Add(DoubleVector u, double s, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Adding a vector and a float and placing the result into a second vector",
          u.numElements_, v.numElements_);
      // v is filled with s first and u is then added into it, so v ends up as u + s. The fill has
      // to come before the add.
      v.Set(Range.All, s);
      Blas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_);
    }

    /// <summary>
    /// In-place scalar addition of a vector. 
    /// </summary>
    /// <param name="s">scalar value</param>
    /// <param name="u">vector to add scalar to</param>
    /// <param name="v">destination vector</param>
    public static void Add(double s, DoubleVector u, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Adding a vector and a float and placing the result into a second vector",
          u.numElements_, v.numElements_);
      v.Set(Range.All, s);
      Blas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_);
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Subtract(DoubleVector,DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Subtract(DoubleVector,DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Subtract(DoubleVector v, DoubleVector w)
    {
      return v - w;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Subtract(DoubleVector,Double)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Subtract(DoubleVector,Double)</UMLModel>
    #endregion
    public static DoubleVector Subtract(DoubleVector v, double s)
    {
      return v - s;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Subtract(Double,DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Subtract(Double,DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Subtract(double s, DoubleVector v)
    {
      return s - v;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Multiply(DoubleVector,DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Multiply(DoubleVector,DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Multiply(DoubleVector v, DoubleVector w)
    {
      return v * w;
    }


    /// <summary>
    /// In-place subtraction of two vectors.
    /// </summary>
    /// <param name="u">vector1</param>
    /// <param name="v">vector2</param>
    /// <param name="w">result vector</param>
    public static void Subtract(DoubleVector u, DoubleVector v, DoubleVector w)
    {
      if (u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Subtracting two vectors and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_);

      Blas.Subtract(u.Length, u.block_, u.stride_, v.block_, v.stride_,
        w.block_, w.stride_);
    }

    /// <summary>
    /// In-place subtraction of a scalar from a vector.
    /// </summary>
    /// <param name="u">the vector</param>
    /// <param name="s">the float</param>
    /// <param name="v">the destination vector</param>
    public static void Subtract(DoubleVector u, double s, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Subracting a float from a vector and placing the result into a second vector",
          u.numElements_, v.numElements_);
      // Filling with -s and then adding u gives u - s, using the same two-step form as the scalar
      // Add.
      v.Set(Range.All, -s);
      Blas.Add(u.Length, u.block_, u.stride_, v.block_, v.stride_);
    }

    /// <summary>
    /// In-place subtraction of a vector from a scalar.
    /// </summary>
    /// <param name="s">the float</param>
    /// <param name="u">the vector</param>
    /// <param name="v">the destination vector</param>
    public static void Subtract(double s, DoubleVector u, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Subtracting a vector from a float and placing the result into a second vector",
          u.numElements_, v.numElements_);
      // The three-operand subtract needs s as a vector operand, so a temporary of length u.Length
      // filled with s is built, and v receives s - u.
      DoubleVector temp = new DoubleVector(u.numElements_, s);
      Blas.Subtract(temp.numElements_, temp.block_, temp.stride_,
        u.block_, u.stride_,
        v.block_, v.stride_);
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Multiply(DoubleVector,Double)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Multiply(DoubleVector,D</UMLModel>
    #endregion
    public static DoubleVector Multiply(DoubleVector v, double s)
    {
      return v * s;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Multiply(Double,DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Multiply(Double,DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Multiply(double s, DoubleVector v)
    {
      return s * v;
    }

    /// <summary>
    /// In-place component-wise vector multiplication.
    /// </summary>
    /// <param name="u">vector 1</param>
    /// <param name="v">vector 2</param>
    /// <param name="w">destination vector</param>
    public static void Multiply(DoubleVector u, DoubleVector v, DoubleVector w)
    {
      if (u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Multiplying two vectors and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_);
      Blas.Multiply(u.Length, u.block_, u.stride_, v.block_, v.stride_,
        w.block_, w.stride_);
    }

    /// <summary>
    /// In-place scalar multiplication of a vector.
    /// </summary>
    /// <param name="u">the vector</param>
    /// <param name="s">the scalar</param>
    /// <param name="v">the destination vector</param>
    public static void Multiply(DoubleVector u, double s, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Multiplying a vector and a double and placing the result into a second vector",
          u.numElements_, v.numElements_);
      Blas.Multiply(u.numElements_, s, u.block_, u.stride_,
        v.block_, v.stride_);
    }

    /// <summary>
    /// In-place scalar multiplication of a vector.
    /// </summary>
    /// <param name="s">the scalar</param>
    /// <param name="u">the vector</param>
    /// <param name="v">the destination vector</param>
    public static void Multiply(double s, DoubleVector u, DoubleVector v)
    {
      // Multiplication by a scalar commutes, so this uses the same routine.
      Multiply(u, s, v);
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Divide(DoubleVector,DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Divide(DoubleVector,DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Divide(DoubleVector v, DoubleVector w)
    {
      return v / w;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Divide(DoubleVector,Double)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Divide(DoubleVector,Double)</UMLModel>
    #endregion
    public static DoubleVector Divide(DoubleVector v, double s)
    {
      return v / s;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="Divide(Double,DoubleVector)"]/*' />
    #region UML
    ///<UMLNamespaceReference>NMath/Containers</UMLNamespaceReference>
    ///<UMLModel>DoubleVector UML Use Case/Uses DoubleVector Static Methods/Operator Functions/Divide(Double,DoubleVector)</UMLModel>
    #endregion
    public static DoubleVector Divide(double s, DoubleVector v)
    {
      return s / v;
    }

    /// <summary>
    /// In-place component-wise vector division.
    /// </summary>
    /// <param name="u">vector numerator</param>
    /// <param name="v">vector denominator</param>
    /// <param name="w">destination vector</param>
    public static void Divide(DoubleVector u, DoubleVector v, DoubleVector w)
    {
      if (u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_)
        throw new MismatchedSizeException(
          "Dividing a vector by another vector and placing the result into a third",
          u.numElements_, v.numElements_, w.numElements_);
      Blas.Divide(u.Length, u.block_, u.stride_, v.block_, v.stride_,
        w.block_, w.stride_);
    }

    /// <summary>
    /// In-place vector division by a scalar, component-wise.
    /// </summary>
    /// <param name="u">the vector</param>
    /// <param name="s">the scalar</param>
    /// <param name="v">the destination vector</param>
    public static void Divide(DoubleVector u, double s, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Dividing a vector by a scalar and placing the result into a second vector",
          u.numElements_, v.numElements_);
      // Division is done as multiplication by 1 / s. When s is 0, 1 / s is +Infinity, so a 0
      // element becomes NaN and a positive element becomes +Infinity. When s is not 0, results can
      // differ from true division in the last bit.
      Blas.Multiply(u.numElements_, 1 / s, u.block_, u.stride_,
        v.block_, v.stride_);
    }

    /// <summary>
    /// In-place scalar division by a vector, component-wise.
    /// </summary>
    /// <param name="s">the scalar</param>
    /// <param name="u">the vector</param>
    /// <param name="v">the destination vector</param>
    public static void Divide(double s, DoubleVector u, DoubleVector v)
    {
      if (u.numElements_ != v.numElements_)
        throw new MismatchedSizeException(
          "Dividing a scalar by a vector and placing the result into a second vector",
          u.numElements_, v.numElements_);
      // As in Subtract(s, u, v), s is spread into a temporary so the element-wise divide can put s
      // / u[i] into v.
      DoubleVector temp = new DoubleVector(u.numElements_, s);
      Blas.Divide(u.numElements_, temp.block_, temp.stride_, u.block_, u.stride_, v.block_, v.stride_);
    }
    #endregion // Convenience static (shared) methods

    #region Implicit cast operators

    /// <summary>
    ///  Implicitly cast a <see cref="FloatVector"/> to a <see cref="DoubleVector"/>.
    /// </summary>
    /// <param name="v">the <see cref="FloatVector"/> to cast</param>
    /// <returns>new <see cref="DoubleVector"/></returns>
    public static implicit operator DoubleVector(FloatVector v)
    {
      // Each float widens to double exactly, and the result is a new compact vector.
      DoubleVector result = new DoubleVector(v.Length);
      for (int i = 0; i < result.Length; i++)
        result[i] = v[i];
      return result;
    }

    #endregion // Implicit cast operators

    #region operator overloads

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Equality(DoubleVector,DoubleVector)"]/*' />
    public static bool operator ==(DoubleVector v, DoubleVector w)
    {
      // If v is null, the result is true only when w is also null. Otherwise Equals handles a null
      // w.
      if (((object)v) == null)
        return ((object)w) == null;

      return v.Equals(w);
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_InEquality(DoubleVector,DoubleVector)"]/*' />
    public static bool operator !=(DoubleVector v, DoubleVector w)
    {
      return !(v == w);
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_UnaryPlus(DoubleVector)"]/*' />
    public static DoubleVector operator +(DoubleVector v)
    {
      // Unary plus returns the same instance. Writing to the result changes v.
      return v;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_UnaryNegation(DoubleVector)"]/*' />
    public static DoubleVector operator -(DoubleVector v)
    {
      DoubleVector result = new DoubleVector(v.numElements_);
      Blas.Negate(v.numElements_, v.block_, v.stride_, result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Increment(DoubleVector)"]/*' />
    public static DoubleVector operator ++(DoubleVector v)
    {
      // ++ and -- change v in place. They allocate nothing and return v.
      Blas.Increment(v.numElements_, v.block_, v.stride_);
      return v;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Decrement(DoubleVector)"]/*' />
    public static DoubleVector operator --(DoubleVector v)
    {
      Blas.Decrement(v.numElements_, v.block_, v.stride_);
      return v;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Addition(DoubleVector,DoubleVector)"]/*' />
    public static DoubleVector operator +(DoubleVector v, DoubleVector w)
    {
      if (v.numElements_ != w.numElements_)
        throw new MismatchedSizeException("Adding two vectors",
          v.numElements_, w.numElements_);

      DoubleVector result = new DoubleVector(v.numElements_);
      Blas.Add(v.numElements_, v.block_, v.stride_, w.block_, w.stride_, result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Addition(DoubleVector,Double)"]/*' />
    public static DoubleVector operator +(DoubleVector v, double s)
    {
      // The result starts filled with s and v is added into it, so v itself is left unchanged.
      DoubleVector result = new DoubleVector(v.numElements_, s);
      Blas.Add(v.numElements_, v.block_, v.stride_, result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Addition(Double,DoubleVector)"]/*' />
    public static DoubleVector operator +(double s, DoubleVector v)
    {
      DoubleVector result = new DoubleVector(v.numElements_, s);
      Blas.Add(v.numElements_, v.block_, v.stride_, result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Subtraction(DoubleVector,DoubleVector)"]/*' />
    public static DoubleVector operator -(DoubleVector v, DoubleVector w)
    {
      if (v.numElements_ != w.numElements_)
        throw new MismatchedSizeException("Subtracting two vectors",
          v.numElements_, w.numElements_);

      DoubleVector result = new DoubleVector(v.numElements_);
      Blas.Subtract(v.numElements_, v.block_, v.stride_, w.block_, w.stride_,
        result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Subtraction(DoubleVector,Double)"]/*' />
    public static DoubleVector operator -(DoubleVector v, double s)
    {
      // Starting from -s and adding v gives v - s.
      DoubleVector result = new DoubleVector(v.numElements_, -s);
      Blas.Add(v.numElements_, v.block_, v.stride_, result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Subtraction(Double,DoubleVector)"]/*' />
    public static DoubleVector operator -(double s, DoubleVector v)
    {
      // The result starts filled with s and v is subtracted from it in place, giving s - v[i].
      DoubleVector result = new DoubleVector(v.numElements_, s);
      Blas.Subtract(v.numElements_, result.block_, result.stride_,
        v.block_, v.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Multiplication(DoubleVector,DoubleVector)"]/*' />
    public static DoubleVector operator *(DoubleVector v, DoubleVector w)
    {
      if (v.numElements_ != w.numElements_)
        throw new MismatchedSizeException("Multiplying two vectors",
          v.numElements_, w.numElements_);

      DoubleVector result = new DoubleVector(v.numElements_);
      Blas.Multiply(v.numElements_,
        v.block_, v.stride_, w.block_, w.stride_,
        result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Multiplication(DoubleVector,Double)"]/*' />
    public static DoubleVector operator *(DoubleVector v, double s)
    {
      DoubleVector result = new DoubleVector(v.numElements_);
      Blas.Multiply(v.numElements_, s, v.block_, v.stride_,
        result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Multiplication(Double,DoubleVector)"]/*' />
    public static DoubleVector operator *(double s, DoubleVector v)
    {
      DoubleVector result = new DoubleVector(v.numElements_);
      Blas.Multiply(v.numElements_, s, v.block_, v.stride_,
        result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Division(DoubleVector,DoubleVector)"]/*' />
    public static DoubleVector operator /(DoubleVector v, DoubleVector w)
    {
      if (v.numElements_ != w.numElements_)
        throw new MismatchedSizeException("Dividing two vectors",
          v.numElements_, w.numElements_);

      DoubleVector result = new DoubleVector(v.numElements_);
      Blas.Divide(v.Length, v.block_, v.stride_, w.block_, w.stride_,
        result.block_, result.stride_);
      return result;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Division(DoubleVector,Double)"]/*' />
    public static DoubleVector operator /(DoubleVector v, double s)
    {
      // Same reciprocal form as Divide(u, s, v): s = 0 turns zero elements into NaN and nonzero
      // elements into infinities.
      return (1 / s) * v;
    }

    /// <include file='NMathCoreComments.xml' path='//Class[@name="DoubleVector"]/Method[@name="OP_Division(Double,DoubleVector)"]/*' />
    public static DoubleVector operator /(double s, DoubleVector v)
    {
      // result starts filled with s and is divided in place by v, giving s / v[i].
      DoubleVector result = new DoubleVector(v.numElements_, s);
      Blas.Divide(v.numElements_, result.block_, result.stride_, v.block_, v.stride_);
      return result;
    }
    #endregion // operator overloads   
  }
}
