/*
 * Defines the core of a complex vector that is a view onto a DoubleComplexDataBlock, described by
 * the block, a stride between consecutive elements and an element count. The bounds-checked
 * indexer maps position p to block index p * stride_. Slices are built from the block's Data at a
 * shifted offset with multiplied strides, and ShallowCopy shares the block reference itself.
 * Clone, ToArray, Resize when growing, and DeepenThisCopy move elements into fresh storage with
 * stride 1. Further members parse text or take data tables, apply delegates, compare, hash,
 * format, serialize, and enumerate by index through a nested struct.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;
using Microsoft.Win32;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A vector of <see cref="DoubleComplex" />.
  /// </summary>
  //============================================================
  //  Class DoubleComplexVector
  //============================================================
  [Serializable]
  public partial class DoubleComplexVector : IEnumerable, ICloneable, ISerializable
  {
    // Constructor
    private DoubleComplexVector() { }

    /// <summary>
    /// The serialized element array is stored under this name by GetObjectData.
    /// </summary>
    private const string DataName = "Data";

    /// <summary>
    /// Holds the elements; ShallowCopy hands the same reference to another vector, so writes
    /// through either vector reach the same storage.
    /// </summary>
    private DoubleComplexDataBlock block_;
    /// <summary>
    /// Distance in block positions between consecutive elements. Slicing multiplies it by the slice
    /// stride, so it can be negative or larger than 1, and Resize growth and DeepenThisCopy reset
    /// it to 1.
    /// </summary>
    private int stride_ = 1;
    /// <summary>
    /// Set to -stride by the internal constructor, copied by ShallowCopy and set to 0 by the
    /// enumerator's Reset; element access does not read it.
    /// </summary>
    private int current_ = -1;
    /// <summary>
    /// The logical length. Resize shrinks a vector by lowering only this count, so the block can
    /// hold more elements than this.
    /// </summary>
    private int numElements_ = 0;

    //============================================================
    //  Constructor DoubleComplexVector (string)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CDoubleComplexVector_Object_1"]/*' />
    public DoubleComplexVector( string s ) { InternalParse(s); }

    //============================================================
    //  Constructor DoubleComplexVector (string, numberstyles)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CDoubleComplexVector_Object_2"]/*' />
    public DoubleComplexVector( string s, NumberStyles styles ) { InternalParse(s, styles); }

    //============================================================
    //  Constructor DoubleComplexVector (textreader)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CDoubleComplexVector_Object_3"]/*' />
    public DoubleComplexVector( TextReader reader ) { InternalParse(reader); }

    //============================================================
    //  Constructor DoubleComplexVector (textreader, numberstyles)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CDoubleComplexVector_Object_4"]/*' />
    public DoubleComplexVector( TextReader reader, NumberStyles styles ) { InternalParse(reader, styles); }

    #region internal constructor
    //============================================================
    //  Internal constructor
    //============================================================
    internal DoubleComplexVector(DoubleComplexDataBlock block, int length, int stride)
    {
      // Wraps an existing block without allocating; the slice getter uses this to return views
      // with their own length and stride.
      block_ = block;
      stride_ = stride;
      numElements_ = length;
      current_ = -stride; // init for enumeration
    }
    #endregion

    //============================================================
    //  Constructor DoubleComplexVector (datatable, datatable)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CDoubleComplexVector_Object_5"]/*' />
    public DoubleComplexVector(System.Data.DataTable reals, System.Data.DataTable imags)
      : this(new DoubleVector(reals), new DoubleVector(imags))
    {
    } // end DoubleComplexVector (2 datatables)

    //============================================================
    //  Constructor DoubleComplexVector (dataview, dataview)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CDoubleComplexVector_Object_6"]/*' />
    public DoubleComplexVector(System.Data.DataView reals, System.Data.DataView imags)
      : this(new DoubleVector(reals), new DoubleVector(imags))
    {
    } // end DoubleComplexVector (2 dataviews)

    //============================================================
    //  Constructor DoubleComplexVector (datarowcollection, datarowcollection)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CDoubleComplexVector_Object_7"]/*' />
    public DoubleComplexVector(System.Data.DataRowCollection reals,
      System.Data.DataRowCollection imags)
      : this(new DoubleVector(reals), new DoubleVector(imags))
    {
    }

    //============================================================
    //  Constructor DoubleComplexVector (datarow[], datarow[])
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CDoubleComplexVector_Object_8"]/*' />
    public DoubleComplexVector(DataRow[] reals, DataRow[] imags)
      : this(new DoubleVector(reals), new DoubleVector(imags)) { }

    //============================================================
    //  Stride Property (Read-only)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PDoubleComplexVector_Stride"]/*' />
    public int Stride
    {
      // Anyone indexing DataBlock directly must step by this value, which can be negative for
      // reversed views.
      get { return stride_; }
    } // end Stride

    //============================================================
    //  Length Property (Read-only)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PDoubleComplexVector_Length"]/*' />
    public int Length
    {
      // The count of visible elements, not the capacity of the block.
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      get { return numElements_; }
    } // end Length

    //============================================================
    //  DataBlock Property (Read-only)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PDoubleComplexVector_DataBlock1"]/*' />
    public DoubleComplexDataBlock DataBlock
    {
      // Returns the live block, not a copy, so writes through it change this vector and any vector
      // sharing the block.
      get { return block_; }
    } // end DataBlock

    #region this
    //============================================================
    //  this[slice]
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PDoubleComplexVector_Item1"]/*' />
    public DoubleComplexVector this[Slice slice]
    {
      get
      {
        // The slice is resolved against the current length into a start position and an element
        // count.
        int start = slice.Begin( numElements_ );
        int elems = slice.Length( numElements_ );

        // Validation comes before the view is built, so an out-of-range slice throws instead of
        // giving a view past the end.
        CheckSlice( start, elems, slice.Stride );

        // The offset is measured in block positions: with stride_ 2, block offset 10 and slice
        // start 3, the view starts at offset 16.
        DoubleComplexDataBlock blk = new DoubleComplexDataBlock( block_.Data,
          block_.Offset + start * stride_ );
        // Strides multiply: a stride_ of 2 with a slice stride of 3 gives a view stride of 6, and
        // a step of -1 on stride 1 gives -1.
        return new DoubleComplexVector( blk, elems, stride_ * slice.Stride );
      } // end get
      set
      {
        // The setter resolves the slice the same way the getter does.
        int start = slice.Begin( numElements_ );
        int elems = slice.Length( numElements_ );

        CheckSlice( start, elems, slice.Stride );

        // Copies elems values, read from value's first element at value's stride, into this block
        // starting at start * stride_ and stepping by slice.Stride * stride_. For example, with
        // stride_ 1, start 2 and step 2, the writes land at relative positions 2, 4 and 6.
        DotNetBlas.copy( elems, value.block_, 0, value.stride_, block_,
          start * stride_, slice.Stride * stride_ );
      } // end set
    } // end this[slice]

    //============================================================
    //  this[]
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PDoubleComplexVector_Item2"]/*' />
    public DoubleComplex this[int position]
    {
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      get
      {
        // Valid positions are 0 to numElements_ - 1. The explicit check matters because the block
        // can be larger than the visible length.
        if ( position < 0 || position >= numElements_ )
        {
          string msg = string.Format( "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( msg );
        }
        // Maps the position through the stride; for example, stride 3 and position 2 read
        // block_[6].
        return block_[position * stride_];
      }
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      set
      {
        // The setter applies the same bounds rule before writing.
        if ( position < 0 || position >= numElements_ )
        {
          string msg = string.Format( "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( msg );
        }
        // The write goes into the block, so every vector holding the same block_ sees it.
        block_[position * stride_] = value;
      }
    } // end this[]
    #endregion

    #region generic functions
    //============================================================
    //  Append a single value
    //============================================================
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Append( DoubleComplex x )
    {
      // Growing by one allocates a new stride-1 block, which detaches this vector from storage it
      // shared before. For example, a length of 3 becomes 4 and x lands at index 3.
      Resize( Length + 1 );
      this[Length - 1] = x;
      return this;
    }

    //============================================================
    //  Append another vector
    //============================================================
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Append( DoubleComplexVector v )
    {
      // n is captured before Resize changes Length, so it marks where v's elements begin.
      int n = this.Length;
      Resize( n + v.Length );
      // The slice setter copies v into the new tail, from position n to the end.
      this[new Range( n, Position.End )] = v;
      return this;
    }

    //============================================================
    //  GetEnumerator
    //============================================================
    public IEnumerator GetEnumerator()
    {
      // The struct enumerator is boxed when it is returned as IEnumerator.
      return GetDoubleComplexEnumerator();
    }

    //============================================================
    //  GetDoubleComplexEnumerator
    //============================================================
    public IDoubleComplexEnumerator GetDoubleComplexEnumerator()
    {
      // Each call gives a fresh enumerator positioned before the first element.
      return new DoubleComplexVectorEnumerator( this );
    }

    //============================================================
    //  OneNorm
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MOne-norm"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public double OneNorm()
    {
      // Sum of the element moduli; for example, [3+4i, -1] gives 5 + 1 = 6.
      return NMathFunctions.Sum( NMathFunctions.Abs( this ) );
    }

    //============================================================
    //  TwoNorm
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MTwo-norm"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public double TwoNorm()
    {
      // The conjugated dot product of the vector with itself has real part equal to the sum of
      // |z|², and only that part is used. For example, [3+4i] gives 25, whose square root is 5.
      return NMathFunctions.Sqrt( NMathFunctions.ConjDot( this, this ).Real );
    }

    //============================================================
    //  InfinityNorm
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MInfinity-norm"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public double InfinityNorm()
    {
      return NMathFunctions.MaxAbsValue( this );
    }

    //============================================================
    //  ShallowCopy
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MShallowCopy1"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector ShallowCopy()
    {
      // The private constructor skips allocation, because every field is assigned directly below.
      DoubleComplexVector other = new DoubleComplexVector();
      // Only the reference is copied. Element writes show in both vectors, but a later Resize
      // growth or DeepenThisCopy on one replaces only that vector's block_.
      other.block_ = block_;
      other.stride_ = stride_;
      other.current_ = current_;
      other.numElements_ = numElements_;
      return other;
    } // end ShallowCopy

    //============================================================
    //  Method Clone
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CClone1"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public object Clone()
    {
      // A new vector of the same length; the copy reads this vector at its stride, so a strided
      // view clones into an independent vector.
      DoubleComplexVector other = new DoubleComplexVector( numElements_ );
      DotNetBlas.copy( numElements_, block_, stride_, other.block_, other.stride_ );
      return other;
    } // end Method Clone

    //============================================================
    //  DeepenThisCopy
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MDeepenThis5"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector DeepenThisCopy()
    {
      // A new block of exactly numElements_ positions, filled at stride 1.
      DoubleComplexDataBlock db = new DoubleComplexDataBlock( numElements_ );
      DotNetBlas.copy( numElements_, block_, stride_, db, 1 );
      // Only this instance switches blocks. Vectors that shared the old block keep it, so writes
      // no longer pass between them after this call.
      block_ = db;
      stride_ = 1;
      return this;
    } // end DeepenThisCopy

    //============================================================
    //  GetHashCode
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MGetHashCode"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
      // XOR of element hashes seeded with 1, so the order does not matter and equal pairs cancel:
      // [a, a] hashes to 1, the same as an empty vector. Stride does not matter, because elements
      // are read through the indexer.
      int hash = 1;
      for ( int i = 0; i < Length; i++ )
        hash ^= this[i].GetHashCode();
      return hash;
    } // end GetHashCode

    //============================================================
    //  ToString
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MToString1"]/*' />
    public override string ToString()
    {
      // A null format is passed on to each element's ToString.
      return ToString( null );
    }

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MToString2"]/*' />
    public string ToString( string formatString )
    {
      StringBuilder s = new StringBuilder();

      // Produces "[ a b ]" for two elements; spaces separate the elements and pad both brackets.
      s.Append( '[' );

      for ( int i = 0; i < numElements_; i ++ )
      {
        s.Append( ' ' );
        // Reads the block directly at i * stride_; the loop bound keeps i inside the vector, so
        // the indexer's check is not needed.
        s.Append( block_[i * stride_].ToString( formatString ) );
      }

      // An empty vector leaves only '[' in the builder, whose length is then 1, so the result is
      // "[]" with no inner space.
      if ( s.Length > 1 )
        s.Append( ' ' );
      s.Append( ']' );

      return s.ToString();
    } // end ToString

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MWrite3"]/*' />
    public void Write( TextWriter writer )
    {
      // Delegates with a null format, like ToString().
      Write( writer, null );
    } // end Write

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MWrite4"]/*' />
    public void Write( TextWriter writer, string formatString )
    {
      // Writes the same layout as ToString straight to the writer, without building the whole
      // string first.
      writer.Write( '[' );

      for ( int i = 0; i < numElements_; i ++ )
      {
        writer.Write( ' ' );
        writer.Write( block_[i * stride_].ToString( formatString ) );
      }

      // Tests the element count, where ToString tests the builder length; both give "[]" for an
      // empty vector.
      if ( numElements_ > 0 )
        writer.Write( ' ' );
      writer.Write( ']' );
    } // end Write

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSetupComplex2"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Set( Slice slice, DoubleComplex d )
    {
      // Resolves the slice against the current length, as the indexer does.
      int start = slice.Begin( numElements_ );
      int elems = slice.Length( numElements_ );

      CheckSlice( start, elems, slice.Stride );

      // Walks the positions by slice.Stride through the indexer, which applies stride_ and checks
      // each position. For example, start 1, step 2 and 3 elements write positions 1, 3 and 5.
      for ( int i = 0; i < elems; i++ )
      {
        this[start] = d;
        start += slice.Stride;
      }

      // Returns this so calls can be chained.
      return this;
    } // end Set

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSetupComplex2a"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Apply( NMathFunctions.DoubleComplexUnaryFunction function )
    {
      // The result is a new vector, and this vector is left unchanged.
      DoubleComplexVector result =
        new DoubleComplexVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i] );
      return result;
    } // end Apply (DoubleComplexUnaryFunction)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSc"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleVector Apply( NMathFunctions.DoubleComplexUnaryFunction2 function )
    {
      // The delegate returns real values, so the result is a DoubleVector of the same length.
      DoubleVector result = new DoubleVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i] );
      return result;
    } // end Apply (DoubleComplexUnaryFunction2)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSe"]/*' />
    public DoubleComplexVector Apply( NMathFunctions.DoubleComplexBinaryFunction function,
      DoubleComplex x )
    {
      // The same x is passed as the second argument for every element.
      DoubleComplexVector result =
        new DoubleComplexVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i], x );
      return result;
    } // end Apply (DoubleComplexBinaryFunction with scalar)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSf"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Apply( NMathFunctions.DoubleComplexIntFunction function,
      int x )
    {
      // The integer x is passed unchanged with each element.
      DoubleComplexVector result =
        new DoubleComplexVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i], x );
      return result;
    } // end Apply (DoubleComplexIntFunction)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSg"]/*' />
    public DoubleComplexVector Apply( NMathFunctions.DoubleComplexBinaryFunction function,
      DoubleComplexVector v )
    {
      // The lengths must match, because elements are paired by index.
      if ( numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Apply binary function",
          this.numElements_, v.numElements_ );
      DoubleComplexVector result =
        new DoubleComplexVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i], v[i] );
      return result;
    } // end Apply with 2 operands

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MTransform2"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexFunction function )
    {
      // Calls the delegate once per element in index order with no input, so a stateful delegate
      // fills positions 0, 1, 2 and so on.
      for ( int i = 0; i < numElements_; i++ )
        this[i] = function();
      return this;
    } // end Transform with 0 operands

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MTransform2a"]/*' />
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexUnaryFunction function )
    {
      for ( int i = 0; i < numElements_; i++ )
      {
        // Each element is read and then overwritten in place, so vectors sharing the block see the
        // new values.
        DoubleComplex tmp = this[i];
        this[i] = function( tmp );
      }
      return this;
    } // end Transform (DoubleComplexUnaryFunction)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MTf"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexBinaryFunction function,
      DoubleComplex x )
    {
      for ( int i = 0; i < numElements_; i++ )
      {
        // In place: each element becomes function(element, x).
        DoubleComplex tmp = this[i];
        this[i] = function( tmp, x );
      }
      return this;
    } // end Transform (DoubleComplexBinaryFunction with scalar)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MTg"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexIntFunction function,
      int x )
    {
      for ( int i = 0; i < numElements_; i++ )
      {
        // In place, with the same integer argument for every element.
        DoubleComplex tmp = this[i];
        this[i] = function( tmp, x );
      }
      return this;
    } // end Transform (DoubleComplexIntFunction)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MTe"]/*' />
    public DoubleComplexVector Transform( NMathFunctions.DoubleComplexBinaryFunction function,
      DoubleComplexVector v )
    {
      // The check runs before any element changes, so a mismatch leaves this vector untouched.
      if ( numElements_ != v.numElements_ )
        throw new MismatchedSizeException( "Apply binary function",
          this.numElements_, v.numElements_ );
      for ( int i = 0; i < numElements_; i++ )
      {
        DoubleComplex tmp = this[i];
        this[i] = function( tmp, v[i] );
      }
      return this;
    } // end Transform with 2 operands


    //============================================================
    //  Equals
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MEquals"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals( object o )
    {
      // Requires the exact runtime type, so an instance of a derived class never equals a base
      // instance.
      if ( o == null || o.GetType() != this.GetType() ) return false;

      DoubleComplexVector v = (DoubleComplexVector) o;
      // Stride and storage are ignored, so a strided view and a compact copy holding the same
      // values are equal.
      if ( v.numElements_ != numElements_ ) return false;

      // Returns at the first differing element.
      for ( int i = 0; i < numElements_; i++ )
        if ( this[i] != v[i] ) return false;

      return true;
    }

    //============================================================
    //  NaNEquals
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MNaNEquals1"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool NaNEquals( object o )
    {
      // The same structure as Equals, but each element pair is compared with
      // DoubleComplex.NaNEquals.
      if ( o == null || o.GetType() != this.GetType() ) return false;

      DoubleComplexVector v = (DoubleComplexVector) o;
      if ( v.numElements_ != numElements_ ) return false;

      for ( int i = 0; i < numElements_; i++ )
        if ( !this[i].NaNEquals( v[i] ) ) return false;

      return true;
    } // end NaNEquals

    //============================================================
    //  Increment
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MIncrement2"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Increment( DoubleComplex s )
    {
      // Adds s to each element in place through the indexer, so vectors sharing the block see the
      // change.
      for ( int i = 0; i < this.Length; i++ )
        this[i] += s;
      return this;
    }

    //============================================================
    //  Scale
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MScale2"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Scale( DoubleComplex s )
    {
      // Multiplies each element by s in place; returns this for chaining.
      for ( int i = 0; i < this.Length; i++ )
        this[i] *= s;
      return this;
    }

    //============================================================
    //  Resize
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MResize1"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Resize( int elements )
    {
      // Shrinking, or asking for the same size, only lowers the count. The block and stride stay
      // as they are, so dropped elements remain in storage.
      if ( elements <= numElements_ )
      {
        numElements_ = elements;
        return this;
      }
      else
      {
        // Growing allocates a new block and packs the old elements at stride 1. For example, a
        // stride-2 vector of length 3 resized to 5 ends with its three values at positions 0, 1
        // and 2.
        DoubleComplexDataBlock db = new DoubleComplexDataBlock( elements );
        DotNetBlas.copy( numElements_, block_, stride_, db, 1 );
        block_ = db;
        numElements_ = elements;
        stride_ = 1;
        return this;
      }
    } // end Resize
    #endregion

    #region GetObjectData
    //============================================================
    //  GetObjectData
    //============================================================
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // Elements are gathered through the indexer, so the serialized array is compact whatever the
      // stride or offset.
      DoubleComplex[] tmp = new DoubleComplex[numElements_];
      for ( int i = 0; i < numElements_; i++ )
        tmp[i] = this[i];
      si.AddValue( DataName, tmp, typeof( DoubleComplex[] ) );
    } // end GetObjectData
    #endregion

    #region InternalParse
    //============================================================
    //  InternalParse1
    //============================================================
    private void InternalParse( TextReader reader )
    {
      // Without styles, the parser receives a zero styles value and the flag false.
      InternalParse( reader, 0, false );
    } // end InternalParse1

    //============================================================
    //  InternalParse2
    //============================================================
    private void InternalParse( TextReader reader, NumberStyles styles )
    {
      // With styles, the parser receives the caller's value and the flag true.
      InternalParse( reader, styles, true );
    } // end InternalParse2

    //============================================================
    //  InternalParse3
    //============================================================
    private void InternalParse( string s )
    {
      // The string form without styles, mirroring the reader form.
      InternalParse( s, 0, false );
    } // end InternalParse3

    //============================================================
    //  InternalParse4
    //============================================================
    private void InternalParse( string s, NumberStyles styles )
    {
      // The string form with the caller's NumberStyles and the flag true.
      InternalParse( s, styles, true );
    }
    #endregion

    #region DataTable support
    //============================================================
    //  ToRealDataTable
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MToRealDataTable1"]/*' />
    public DataTable ToRealDataTable()
    {
      // Extracts the real parts as a DoubleVector, then converts that vector to a table.
      return NMathFunctions.Real( this ).ToDataTable();
    }

    //============================================================
    //  ToRealDataTable (name)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MToRealDataTable2"]/*' />
    public DataTable ToRealDataTable( string name )
    {
      // As ToRealDataTable, with the table name passed through.
      return NMathFunctions.Real( this ).ToDataTable( name );
    } // end ToRealDataTable2

    //============================================================
    //  ToImagDataTable
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MToImagDataTable1"]/*' />
    public DataTable ToImagDataTable()
    {
      // The imaginary parts go through the same DoubleVector conversion.
      return NMathFunctions.Imag( this ).ToDataTable();
    } // end ToImagDataTable

    //============================================================
    //  ToImagDataTable (name)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MToImagDataTable2"]/*' />
    public DataTable ToImagDataTable( string name )
    {
      // As ToImagDataTable, with the table name passed through.
      return NMathFunctions.Imag( this ).ToDataTable( name );
    } // end ToImagDataTable2
    #endregion

    #region private methods
    //============================================================
    //  CheckSlice
    //============================================================
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void CheckSlice( int start, int len, int stride )
    {
      // For example, start 1, len 3, stride 2 give last = 5, which must be below numElements_.
      int last = start + stride * ( len - 1 );

      // Only start and last are tested against the upper bound: both must be below numElements_.
      if ( start >= numElements_ || last >= numElements_ )
      {
        // The message shows the resolved start, length and stride rather than the Slice as the
        // caller wrote it.
        string msg = string.Format( "Slice({0},{1},{2}) is out of bounds.", start, len, stride );
        throw new IndexOutOfRangeException( msg );
      }
    } // end CheckSlice
    #endregion

    //============================================================
    //  ToArray
    //============================================================
    public DoubleComplex[] ToArray()
    {
      // A new array filled element by element, so later changes to the vector do not reach it.
      DoubleComplex[] result = new DoubleComplex[numElements_];
      for ( int i = 0; i < result.Length; i++ )
        result[i] = this[i];
      return result;
    } // end ToArray

    /// <summary>
    /// Holds the vector and an index, and reads elements through the vector's indexer. Because it
    /// is a struct, each copy advances on its own.
    /// </summary>
    internal struct DoubleComplexVectorEnumerator : IDoubleComplexEnumerator, IEnumerator
    {
      // Constructor
      public DoubleComplexVectorEnumerator( DoubleComplexVector vector )
      {
        // An index of -1 means the enumerator is positioned before the first element.
        index_ = -1;
        vector_ = vector;
      }

      // IEnumerator.Current
      object IEnumerator.Current
      {
        // Boxes the element for the non-generic interface.
        get { return this.Current; }
      } // end IEnumerator.Current

      // Current
      public DoubleComplex Current
      {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
          // Current throws before the first MoveNext. After MoveNext has returned false, the index
          // equals the length, so the indexer throws IndexOutOfRangeException.
          if ( index_ < 0 )
            throw new InvalidOperationException( INVALID_INDEX );
          return vector_[index_];
        } // end get
      } // end Current

      // MoveNext
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      public bool MoveNext()
      {
        // numElements_ is read on every call, so resizing during enumeration moves the end point.
        index_++;
        if ( index_ >= vector_.numElements_ )
          return false;
        else
          return true;
      } // end MoveNext

      // Reset
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      public void Reset()
      {
        // Rewinds to before the first element, and also sets the vector's current_ field to 0,
        // which changes the vector itself.
        index_ = -1;
        vector_.current_ = 0;
      }

      /// <summary>
      /// The vector being enumerated, held by reference.
      /// </summary>
      private DoubleComplexVector vector_;
      /// <summary>
      /// Position of the current element, or -1 before the first MoveNext.
      /// </summary>
      private int index_;
      /// <summary>
      /// The message used when Current is read before MoveNext.
      /// </summary>
      private const string INVALID_INDEX = "Use MoveNext before calling Current";
    }
  } // end class DoubleComplexVector

}
