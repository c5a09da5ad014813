/*
 * Holds single-precision complex values as a strided view over a FloatComplexDataBlock, and
 * provides indexing, slicing, element-wise arithmetic, formatting, parsing and serialization.
 * Element i lives at block_[i * stride_]. Because of that, the indexers and the arithmetic
 * routines pass the block together with its stride, and slicing builds new vectors over the same
 * array instead of copying. The static Add, Subtract, Multiply and Divide methods check lengths
 * and then write into a result vector the caller supplies. The arithmetic operators allocate a
 * fresh contiguous result instead. Both hand the element loops to DotNetBlas. Clone, Apply, a
 * growing Resize and deserialization each produce storage of their own, detached from any shared
 * block.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A vector of <see cref="FloatComplex" />.
  /// </summary>
  //============================================================
  //  Class FloatComplexVector
  //============================================================
  [Serializable]
  public class FloatComplexVector : ICloneable, ISerializable
  {
    /// <summary>
    /// Key under which GetObjectData stores the elements and the serialization constructor reads
    /// them back, so both must use this same name.
    /// </summary>
    private const string DataName = "Data";

    /// <summary>
    /// Storage may be shared with other vectors: slices and matrix rows, columns and diagonals all
    /// reference the same block, so writes through any of them are seen by the others.
    /// </summary>
    private FloatComplexDataBlock block_;
    /// <summary>
    /// Distance in the block between consecutive elements, so element i is block_[i * stride_]. A
    /// vector built from a length has 1. Views made by slicing can have other values, including
    /// negative ones from a backwards slice.
    /// </summary>
    private int stride_ = 1;
    /// <summary>
    /// Logical element count, which can be smaller than the block's Length. Resize shrinks a vector
    /// only by lowering this number.
    /// </summary>
    private int numElements_ = 0;

    //============================================================
    //  Constructor FloatComplexVector (string)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CFloatComplexVector_Object_1"]/*' />
    public FloatComplexVector( string s ) { InternalParse(s); }

    #region internal constructor
    //============================================================
    //  Internal constructor
    //============================================================
    internal FloatComplexVector(FloatComplexDataBlock block, int length, int stride)
    {
      // No copy is made, so this vector shares the block with whoever passed it. Nothing here
      // checks that length and stride stay inside the block's array. Example: length 3 with stride
      // 2 reads block positions 0, 2 and 4.
      block_ = block;
      stride_ = stride;
      numElements_ = length;
    }
    #endregion

    //============================================================
    //  Stride Property (Read-only)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PFloatComplexVector_Stride"]/*' />
    public int Stride
    {
      get { return stride_; }
    } // end Stride

    //============================================================
    //  Length Property (Read-only)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PFloatComplexVector_Length"]/*' />
    public int Length
    {
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      get { return numElements_; }
    } // end Length

    //============================================================
    //  DataBlock Property (Read-only)
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PFloatComplexVector_DataBlock1"]/*' />
    public FloatComplexDataBlock DataBlock
    {
      // Exposes the shared block itself, not a copy. Writes through it change this vector and
      // every view over the same array. For a view, Data holds more than this vector's elements.
      get { return block_; }
    } // end DataBlock

    #region this
    //============================================================
    //  this[slice]
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PFloatComplexVector_Item1"]/*' />
    public FloatComplexVector this[Slice slice]
    {
      get
      {
        // Begin and Length resolve the slice against this vector's logical length, so start and
        // elems are logical positions, not offsets into Data.
        int start = slice.Begin( numElements_ );
        int elems = slice.Length( numElements_ );

        CheckSlice( start, elems, slice.Stride );

        // The new block keeps the same Data array and only moves the offset. Example: a view at
        // offset 4 with stride 2, sliced from position 3, gives offset 4 + 3 * 2 = 10.
        FloatComplexDataBlock blk = new FloatComplexDataBlock( block_.Data,
          block_.Offset + start * stride_ );
        // Strides multiply: taking every 3rd element of a vector with stride 2 gives a view with
        // stride 6. A negative slice stride walks backwards.
        return new FloatComplexVector( blk, elems, stride_ * slice.Stride );
      } // end get
      // Assigning through a slice copies values into the existing storage instead of replacing the
      // view, so every vector sharing the block sees the change.
      set
      {
        int start = slice.Begin( numElements_ );
        int elems = slice.Length( numElements_ );

        CheckSlice( start, elems, slice.Stride );

        // value is read from its own element 0 with its own stride. The destination begins at
        // start * stride_ and steps by slice.Stride * stride_, the same layout the getter gives
        // for that slice.
        DotNetBlas.copy( elems, value.block_, 0, value.stride_, block_,
          start * stride_, slice.Stride * stride_ );
      } // end set
    } // end this[slice]

    //============================================================
    //  this[]
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="PFloatComplexVector_Item2"]/*' />
    public FloatComplex this[int position]
    {
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      get
      {
        // The bound is checked on the logical position. The physical index position * stride_ is
        // then taken relative to the block's Offset. Example: Offset 10, stride -2 and position 3
        // read Data[4].
        if ( position < 0 || position >= numElements_ )
        {
          string msg = string.Format( "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( msg );
        }
        return block_[position * stride_];
      }
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      set
      {
        if ( position < 0 || position >= numElements_ )
        {
          string msg = string.Format( "index {0} is out of bounds.", position );
          throw new IndexOutOfRangeException( msg );
        }
        block_[position * stride_] = value;
      }
    } // end this[]
    #endregion

    #region generic functions
    //============================================================
    //  Method Clone
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="CClone1"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public object Clone()
    {
      // The copy has its own contiguous block with stride 1, so it shares nothing with this vector
      // even when this one is a strided view.
      FloatComplexVector other = new FloatComplexVector( numElements_ );
      DotNetBlas.copy( numElements_, block_, stride_, other.block_, other.stride_ );
      return other;
    } // end Method Clone

    //============================================================
    //  GetHashCode
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MGetHashCode"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override int GetHashCode()
    {
      // Element hashes are combined with XOR, so element order does not affect the result and
      // equal elements cancel in pairs. For example, [a, a] hashes to 1, the same as an empty
      // vector.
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
      // A null format is passed down to float.ToString, which then uses its general format for
      // each part.
      return ToString( null );
    }

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MToString2"]/*' />
    public string ToString( string formatString )
    {
      StringBuilder s = new StringBuilder();

      s.Append( '[' );

      // Reads block_ directly at i * stride_, so a view prints in logical order without going
      // through the bounds-checked indexer.
      for ( int i = 0; i < numElements_; i ++ )
      {
        s.Append( ' ' );
        s.Append( block_[i * stride_].ToString( formatString ) );
      }

      // Only a non-empty vector gets the closing space. An empty vector prints "[]", while two
      // elements print "[ (1,2) (3,-4) ]", the form InternalParse reads back.
      if ( s.Length > 1 )
        s.Append( ' ' );
      s.Append( ']' );

      return s.ToString();
    } // end ToString

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSetupComplex2"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FloatComplexVector Set( Slice slice, FloatComplex d )
    {
      // The loop writes through the bounds-checked indexer, stepping the logical position by the
      // slice stride. Example: Length 6 with a slice from 1, stride 2 and 3 elements sets
      // positions 1, 3 and 5.
      int start = slice.Begin( numElements_ );
      int elems = slice.Length( numElements_ );

      CheckSlice( start, elems, slice.Stride );

      for ( int i = 0; i < elems; i++ )
      {
        this[start] = d;
        start += slice.Stride;
      }

      // Returns this so that calls can be chained.
      return this;
    } // end Set

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSetupComplex2a"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FloatComplexVector Apply( NMathFunctions.FloatComplexUnaryFunction function )
    {
      // Apply always returns a new contiguous vector and leaves this one untouched.
      FloatComplexVector result =
        new FloatComplexVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i] );
      return result;
    } // end Apply (FloatComplexUnaryFunction)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSc"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FloatVector Apply( NMathFunctions.FloatComplexUnaryFunction2 function )
    {
      // This overload maps each complex element to a float and collects the results in a new
      // FloatVector of the same length.
      FloatVector result = new FloatVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i] );
      return result;
    } // end Apply (FloatComplexUnaryFunction2)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSe"]/*' />
    public FloatComplexVector Apply( NMathFunctions.FloatComplexBinaryFunction function,
      FloatComplex x )
    {
      // The same scalar x is the second argument for every element, so result[i] is
      // function(this[i], x), taken in logical order.
      FloatComplexVector result =
        new FloatComplexVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i], x );
      return result;
    } // end Apply (FloatComplexBinaryFunction with scalar)

    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MSf"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FloatComplexVector Apply( NMathFunctions.FloatComplexIntFunction function,
      int x )
    {
      FloatComplexVector result =
        new FloatComplexVector( numElements_ );
      for ( int i = 0; i < numElements_; i++ )
        result[i] = function( this[i], x );
      return result;
    } // end Apply (FloatComplexIntFunction)


    //============================================================
    //  Equals
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MEquals"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override bool Equals( object o )
    {
      // The runtime types must match exactly, so an instance of a derived type never equals a
      // plain FloatComplexVector, even with the same elements.
      if ( o == null || o.GetType() != this.GetType() ) return false;

      FloatComplexVector v = (FloatComplexVector) o;
      // Lengths are compared first, so vectors of different lengths are unequal without any
      // element being read. Two empty vectors are equal.
      if ( v.numElements_ != numElements_ ) return false;

      // Elements are compared by logical index, so a strided view and a contiguous copy with the
      // same values are equal. With ==, any element that is NaN makes the vectors unequal.
      for ( int i = 0; i < numElements_; i++ )
        if ( this[i] != v[i] ) return false;

      return true;
    }

    //============================================================
    //  Resize
    //============================================================
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MResize1"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FloatComplexVector Resize( int elements )
    {
      // Shrinking keeps the block and stride and only hides the tail, so the vector stays a view
      // over the same storage.
      if ( elements <= numElements_ )
      {
        numElements_ = elements;
        return this;
      }
      else
      {
        // Growing always detaches the vector. The current elements are copied with their stride
        // into a new zeroed contiguous block, so the added tail is zero and later writes no longer
        // reach other views. Example: a length-3 view with stride 2, resized to 5, becomes [v0,
        // v1, v2, 0, 0].
        FloatComplexDataBlock db = new FloatComplexDataBlock( elements );
        DotNetBlas.copy( numElements_, block_, stride_, db, 1 );
        block_ = db;
        numElements_ = elements;
        // The new block is contiguous, so the stride must become 1. Keeping the old stride would
        // index past the copied elements.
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
      // Elements are gathered by logical index into a fresh array. Only this vector's elements are
      // stored, not the whole shared Data array, and the stride is not recorded.
      FloatComplex[] tmp = new FloatComplex[numElements_];
      for ( int i = 0; i < numElements_; i++ )
        tmp[i] = this[i];
      si.AddValue( DataName, tmp, typeof( FloatComplex[] ) );
    } // end GetObjectData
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
        string msg = string.Format( "Slice({0},{1},{2}) is out of bounds.", start, len, stride );
        throw new IndexOutOfRangeException( msg );
      }
    } // end CheckSlice
    #endregion

    //============================================================
    //  Add (static operator)
    //============================================================
    public static void Add( FloatComplexVector u, FloatComplexVector v, FloatComplexVector w )
    {
      // All three lengths are checked before anything is written, so a mismatch throws and leaves
      // w untouched.
      if ( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Adding two vectors and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
    } // end Add

    //============================================================
    //  Add (static operator)
    //============================================================
    public static void Add( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Adding a vector and a float complex and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // v is filled with s before u is passed to DotNetBlas.Add with v. If u and v share the same
      // storage, u's values are therefore overwritten by s before they are read.
      v.Set( Range.All, s );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
    } // end Add

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static void Subtract( FloatComplexVector u, FloatComplexVector v,
      FloatComplexVector w )
    {
      if ( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Subtracting two vectors and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );
      DotNetBlas.Subtract( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
    } // end Subtract

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static void Subtract( FloatComplexVector u, FloatComplex s, FloatComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Subracting a complex number from a vector and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // Subtraction is done as an addition by filling v with -s. Example: s = (1,1) and u[i] =
      // (3,0) give (2,-1).
      v.Set( Range.All, -s );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
    } // end Subtract

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static void Subtract( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Subtracting a vector from a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // Because s is the left operand here, it is spread into a temporary contiguous vector and
      // passed first to DotNetBlas.Subtract. v is written without being filled beforehand.
      FloatComplexVector sVec = new FloatComplexVector( u.numElements_, s );
      DotNetBlas.Subtract( sVec.Length, sVec.block_, sVec.stride_, u.block_, u.stride_, v.block_,
        v.stride_ );
    } // end Subtract

    //============================================================
    //  Multiply (static operator)
    //============================================================
    public static void Multiply( FloatComplexVector u, FloatComplexVector v,
      FloatComplexVector w )
    {
      if ( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Multiplying two vectors and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );
      DotNetBlas.Multiply( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
    } // end Multiply

    //============================================================
    //  Multiply (static operator)
    //============================================================
    public static void Multiply( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Multiplying a vector and a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // The scalar overload of DotNetBlas.Multiply takes s directly, so no temporary vector is
      // needed.
      DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_, v.block_, v.stride_ );
    } // end Multiply

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static void Divide( FloatComplexVector u, FloatComplexVector v,
      FloatComplexVector w )
    {
      if ( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Dividing a vector by another vector and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );
      DotNetBlas.Divide( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
    } // end Divide

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static void Divide( FloatComplexVector u, FloatComplex s, FloatComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Dividing a vector by a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // The scalar is inverted once with FloatComplex division (Smith's method), and then each
      // element is multiplied by it. A zero s makes r = 0/0 in that division, so the reciprocal
      // and every result element are NaN.
      DotNetBlas.Multiply( u.numElements_, 1f / s, u.block_, u.stride_, v.block_, v.stride_ );
    }

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static void Divide( FloatComplex s, FloatComplexVector u, FloatComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Dividing a complex number by a vector and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // As in Subtract(s, u, v), s is spread into a temporary contiguous vector so that it can be
      // the dividend for each element.
      FloatComplexVector sVec = new FloatComplexVector( u.numElements_, s );
      DotNetBlas.Divide( u.numElements_, sVec.block_, sVec.stride_, u.block_, u.stride_, v.block_,
        v.stride_ );
    }

    //============================================================
    //  implicit FloatVector -> FloatComplexVector
    //============================================================
    public static implicit operator FloatComplexVector( FloatVector v )
    {
      // Each float becomes the real part with a zero imaginary part. Widening to double for the
      // FloatComplex constructor and narrowing back to float is exact.
      FloatComplexVector z = new FloatComplexVector( v.Length );
      for ( int i = 0; i < v.Length; i++ )
        z[i] = new FloatComplex( v[i] );
      return z;
    }

    //============================================================
    //  operator ==
    //============================================================
    // Check for all equal
    public static bool operator ==( FloatComplexVector v, FloatComplexVector w )
    {
      // Casting to object makes this a reference test and avoids calling this operator again. Two
      // nulls are equal, and a null and a non-null are not. Otherwise Equals compares element by
      // element.
      if ( (object) v == null ) return (object) w == null;
      return v.Equals( w );
    }

    //============================================================
    //  operator !=
    //============================================================
    // Check for not all equal
    public static bool operator !=( FloatComplexVector v, FloatComplexVector w )
    {
      return !( v == w );
    }

    //============================================================
    //  unary operator-
    //============================================================
    public static FloatComplexVector operator -( FloatComplexVector v )
    {
      // The result is a new contiguous vector, so negating a view leaves the shared storage
      // unchanged.
      FloatComplexVector z = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Negate( v.numElements_, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator+
    //============================================================
    public static FloatComplexVector operator +( FloatComplexVector v, FloatComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Adding two vectors", v.numElements_, w.numElements_ );

      FloatComplexVector z = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Add( v.numElements_, v.block_, v.stride_,
        w.block_, w.stride_,
        z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator+
    //============================================================
    public static FloatComplexVector operator +( FloatComplexVector v, FloatComplex s )
    {
      // z starts filled with s and v is added into it, so one allocation gives the result. With
      // only one vector operand, no length check is needed.
      FloatComplexVector z = new FloatComplexVector( v.Length, s );
      DotNetBlas.Add( z.Length, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator-
    //============================================================
    public static FloatComplexVector operator -( FloatComplexVector v, FloatComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Subtracting two vectors", v.numElements_, w.numElements_ );

      FloatComplexVector z = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Subtract( v.numElements_, v.block_, v.stride_,
        w.block_, w.stride_,
        z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator-
    //============================================================
    public static FloatComplexVector operator -( FloatComplexVector v, FloatComplex s )
    {
      // Subtracting a scalar starts from -s and adds v. Example: v = [(5,2)] and s = (1,1) give z
      // = [(4,1)].
      FloatComplexVector z = new FloatComplexVector( v.numElements_, -s );
      DotNetBlas.Add( v.numElements_, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator-
    //============================================================
    public static FloatComplexVector operator -( FloatComplex s, FloatComplexVector v )
    {
      // z, filled with s, is passed first to DotNetBlas.Subtract together with v, and z is the
      // vector returned.
      FloatComplexVector z = new FloatComplexVector( v.numElements_, s );
      DotNetBlas.Subtract( z.numElements_, z.block_, z.stride_, v.block_, v.stride_ );
      return z;
    }

    //============================================================
    //  binary operator*
    //============================================================
    public static FloatComplexVector operator *( FloatComplexVector v, FloatComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Multiplying two vectors", v.numElements_, w.numElements_ );

      FloatComplexVector z = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Multiply( v.numElements_, v.block_, v.stride_,
        w.block_, w.stride_,
        z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator*
    //============================================================
    public static FloatComplexVector operator *( FloatComplexVector v, FloatComplex s )
    {
      FloatComplexVector z = new FloatComplexVector( v.numElements_ );
      DotNetBlas.Multiply( v.numElements_, s, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator/
    //============================================================
    public static FloatComplexVector operator /( FloatComplexVector v, FloatComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Dividing two vectors", v.numElements_, w.numElements_ );

      // The lengths are already known to be equal, so sizing z by w gives the same result as
      // sizing it by v.
      FloatComplexVector z = new FloatComplexVector( w.numElements_ );
      DotNetBlas.Divide( v.numElements_, v.block_, v.stride_,
        w.block_, w.stride_,
        z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator/
    //============================================================
    public static FloatComplexVector operator /( FloatComplexVector v, FloatComplex s )
    {
      FloatComplexVector z = new FloatComplexVector( v.numElements_ );
      // Same reciprocal approach as Divide(u, s, v): one division of 1f by s, then a scalar
      // multiply for each element.
      DotNetBlas.Multiply( v.numElements_, 1f / s, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator/
    //============================================================
    public static FloatComplexVector operator /( FloatComplex s, FloatComplexVector v )
    {
      // z, filled with s, and v are passed to DotNetBlas.Divide, and z is the vector returned.
      FloatComplexVector z = new FloatComplexVector( v.numElements_, s );
      DotNetBlas.Divide( v.numElements_, z.block_, z.stride_, v.block_, v.stride_ );
      return z;
    }

    #region construction
    //============================================================
    //  Constructor FloatComplexVector (int)
    //============================================================
    /// <summary>
    /// A vector of n zeros.
    /// </summary>
    public FloatComplexVector( int n )
      : this( new FloatComplexDataBlock( n ), n, 1 )
    {
    }

    /// <summary>
    /// A vector of n elements, each set to value.
    /// </summary>
    public FloatComplexVector( int n, FloatComplex value )
      : this( n )
    {
      // The block was just created and is contiguous, so writing block_[i] directly skips the
      // stride and bounds check and still sets each element.
      for ( int i = 0; i < n; i++ )
        block_[i] = value;
    }

    /// <summary>
    /// Reads back what GetObjectData stored.
    /// </summary>
    public FloatComplexVector( SerializationInfo si, StreamingContext ctx )
    {
      // The stored array becomes the block itself at offset 0. stride_ keeps its field initializer
      // of 1, so the restored vector is contiguous even if a strided view was serialized.
      FloatComplex[] data = (FloatComplex[])si.GetValue( DataName, typeof( FloatComplex[] ) );
      block_ = new FloatComplexDataBlock( data, 0 );
      numElements_ = data.Length;
    }

    /// <summary>
    /// Reads "[ (1,2) (3,-4) ]", the form ToString gives; the brackets may be left out.
    /// </summary>
    private void InternalParse( string s )
    {
      // The parsed items become a new contiguous block at offset 0. stride_ stays at its initial
      // value of 1 because the string constructor runs the field initializers first.
      FloatComplex[] data = ParseHelper.Items( s, 0, x => ParseHelper.ToFloatComplex( x, 0, false ) );
      block_ = new FloatComplexDataBlock( data, 0 );
      numElements_ = data.Length;
    }
    #endregion
  } // end class FloatComplexVector

}
