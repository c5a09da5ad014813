/*
 * Provides arithmetic for complex vectors in two forms: operators and two-argument static methods
 * that allocate a new result vector, and three-argument static methods that write into a result
 * vector the caller supplies. Every vector–vector path first checks that the lengths match and
 * throws MismatchedSizeException otherwise. It then passes each vector's block_ and stride_ to a
 * DotNetBlas kernel, so strided views need no copying first. Scalar cases either fill a vector
 * with the scalar (or its negative) and combine it with the operand element by element, or, for
 * multiply and divide by a scalar, call the scaling kernel. The file also holds reversal, implicit
 * widening from DoubleVector and FloatComplexVector, and value equality built on Equals.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// A vector of <see cref="DoubleComplex" />.
  /// </summary>
  //============================================================
  //  Class DoubleComplexVector
  //============================================================
  public partial class DoubleComplexVector
  {
    ///<include file='nmath_doc.xml' path='doc/members/member[@name="MReverse_and_SO"]/*' />
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DoubleComplexVector Reverse()
    {
      // The range runs from the last position back to the first with step -1, so the slice indexer
      // returns a vector whose block is built from this block's Data at a shifted offset, with a
      // negated stride. For example, on a 4-element vector with stride 1, start 3 and a step of -1
      // give CheckSlice a last index of 3 + (-1)(3) = 0, which is in range.
      return this[new Range( Position.End, Position.Start, -1 )];
    } // end Reverse

    //============================================================
    //  Parse (static factory)
    //============================================================
    public static DoubleComplexVector Parse( string s )
    {
      // Delegates to the string constructor, which runs InternalParse on a fresh instance; the
      // parsed vector is new and shares nothing with other vectors.
      return new DoubleComplexVector( s );
    } // end Parse

    //============================================================
    //  Parse (static factory)
    //============================================================
    public static DoubleComplexVector Parse( string s, NumberStyles styles )
    {
      // Unlike the one-argument form, the caller's NumberStyles reach the parser, with the flag
      // set to true by InternalParse(string, NumberStyles).
      return new DoubleComplexVector( s, styles );
    } // end Parse

    //============================================================
    //  Parse (static factory)
    //============================================================
    public static DoubleComplexVector Parse( TextReader reader )
    {
      // Reads the vector text from reader through the TextReader constructor rather than from a
      // string already in memory.
      return new DoubleComplexVector( reader );
    } // end Parse

    //============================================================
    //  Parse (static factory)
    //============================================================
    public static DoubleComplexVector Parse( TextReader reader, NumberStyles styles )
    {
      // The reader form that passes the caller's NumberStyles on to the parser.
      return new DoubleComplexVector( reader, styles );
    } // end Parse

    //============================================================
    //  Negate (static operator)
    //============================================================
    public static DoubleComplexVector Negate( DoubleComplexVector v )
    {
      // Same as unary minus: allocates a vector of v's length and leaves v unchanged.
      return -v;
    } // end Negate

    //============================================================
    //  Add (static operator)
    //============================================================
    public static DoubleComplexVector Add( DoubleComplexVector v, DoubleComplexVector w )
    {
      // Goes through operator+, so unequal lengths throw MismatchedSizeException before anything
      // is allocated.
      return v + w;
    } // end Add

    //============================================================
    //  Add (static operator)
    //============================================================
    public static DoubleComplexVector Add( DoubleComplexVector v, DoubleComplex s )
    {
      // No size check is needed with a scalar, because the result takes its length from v.
      return v + s;
    } // end Add

    //============================================================
    //  Add (static operator)
    //============================================================
    public static DoubleComplexVector Add( DoubleComplex s, DoubleComplexVector v )
    {
      // Addition commutes, so this gives the same values as Add(v, s).
      return s + v;
    } // end Add

    //============================================================
    //  Add (static operator)
    //============================================================
    public static void Add( DoubleComplexVector u, DoubleComplexVector v, DoubleComplexVector w )
    {
      // Comparing u with v and u with w covers all three lengths; for example, lengths 3, 3 and 4
      // throw, and the message lists all three sizes.
      if ( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Adding two vectors and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );
      // No allocation here: the kernel reads u and v at their own strides and writes into w's
      // existing storage, so any vector sharing w's block sees the sums.
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
    } // end Add

    //============================================================
    //  Add (static operator)
    //============================================================
    public static void Add( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      // Only u and v are compared, because s is a scalar.
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Adding a vector and a float complex and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // v is overwritten with s first, and then the two-operand Add folds u into v, the same
      // pattern operator+ uses. Swapping these two lines would let Set erase the sum.
      v.Set( Range.All, s );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
    } // end Add

    //============================================================
    //  Add (static operator)
    //============================================================
    public static void Add( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Adding a vector and a float complex and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // The same steps as the u-first overload; addition commutes, so the result is identical.
      v.Set( Range.All, s );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
    } // end Add

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static DoubleComplexVector Subtract( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v - w;
    } // end Subtract

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static DoubleComplexVector Subtract( DoubleComplexVector v, DoubleComplex s )
    {
      return v - s;
    } // end Subtract

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static DoubleComplexVector Subtract( DoubleComplex s, DoubleComplexVector v )
    {
      return s - v;
    } // end Subtract

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static void Subtract( DoubleComplexVector u, DoubleComplexVector v,
      DoubleComplexVector w )
    {
      // All three lengths must agree, checked the same way as in the three-vector Add.
      if ( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Subtracting two vectors and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );
      // w receives u[k] - v[k] for each k, with every operand read at its own stride.
      DotNetBlas.Subtract( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
    } // end Subtract

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static void Subtract( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Subracting a complex number from a vector and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // Filling v with -s turns u - s into u + (-s), so the addition kernel can be used. For
      // example, s = 1+2i and u[k] = 5 give v[k] = 4-2i.
      v.Set( Range.All, -s );
      DotNetBlas.Add( u.Length, u.block_, u.stride_, v.block_, v.stride_ );
    } // end Subtract

    //============================================================
    //  Subtract (static operator)
    //============================================================
    public static void Subtract( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Subtracting a vector from a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // A temporary vector of u's length holding s lets the element-wise kernel compute s - u[k].
      // For example, s = 10 and u = [1, 4] give v = [9, 6]; it costs one allocation per call.
      DoubleComplexVector sVec = new DoubleComplexVector( u.numElements_, s );
      DotNetBlas.Subtract( sVec.Length, sVec.block_, sVec.stride_, u.block_, u.stride_, v.block_,
        v.stride_ );
    } // end Subtract

    //============================================================
    //  Multiply (static operator)
    //============================================================
    public static DoubleComplexVector Multiply( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v * w;
    } // end Multiply

    //============================================================
    //  Multiply (static operator)
    //============================================================
    public static DoubleComplexVector Multiply( DoubleComplexVector v, DoubleComplex s )
    {
      return v * s;
    } // end Multiply

    //============================================================
    //  Multiply (static operator)
    //============================================================
    public static DoubleComplexVector Multiply( DoubleComplex s, DoubleComplexVector v )
    {
      return s * v;
    } // end Multiply

    //============================================================
    //  Multiply (static operator)
    //============================================================
    public static void Multiply( DoubleComplexVector u, DoubleComplexVector v,
      DoubleComplexVector w )
    {
      // All three lengths must agree before the kernel writes into w.
      if ( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Multiplying two vectors and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );
      // This is the element-by-element product, not a dot product. For example, [1+i, 2] times
      // [1-i, 3] gives [2, 6].
      DotNetBlas.Multiply( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
    } // end Multiply

    //============================================================
    //  Multiply (static operator)
    //============================================================
    public static void Multiply( DoubleComplexVector u, DoubleComplex s,
      DoubleComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Multiplying a vector and a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // The scaling kernel sets v[k] = s * u[k]; v's previous contents are not used.
      DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_, v.block_, v.stride_ );
    } // end Multiply

    //============================================================
    //  Multiply (static operator)
    //============================================================
    public static void Multiply( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Multiplying a vector and a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // Complex multiplication commutes, so this matches the u-first overload exactly.
      DotNetBlas.Multiply( u.numElements_, s, u.block_, u.stride_, v.block_, v.stride_ );
    } // end Multiply

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static DoubleComplexVector Divide( DoubleComplexVector v, DoubleComplexVector w )
    {
      return v / w;
    } // end Divide

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static DoubleComplexVector Divide( DoubleComplexVector v, DoubleComplex s )
    {
      return v / s;
    } // end Divide

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static DoubleComplexVector Divide( DoubleComplex s, DoubleComplexVector v )
    {
      return s / v;
    } // end Divide

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static void Divide( DoubleComplexVector u, DoubleComplexVector v,
      DoubleComplexVector w )
    {
      if ( u.numElements_ != v.numElements_ || u.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Dividing a vector by another vector and placing the result into a third",
          u.numElements_, v.numElements_,
          w.numElements_ );
      // Element-wise quotient u[k] / v[k], written into w.
      DotNetBlas.Divide( u.Length, u.block_, u.stride_, v.block_, v.stride_, w.block_, w.stride_ );
    } // end Divide

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static void Divide( DoubleComplexVector u, DoubleComplex s, DoubleComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Dividing a vector by a complex number and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // The reciprocal is computed once and the vector is then scaled by it. For example, s = i
      // gives 1/s = -i, so u[k] = i becomes 1. Results can differ from direct division in the last
      // bits.
      DotNetBlas.Multiply( u.numElements_, 1.0 / s, u.block_, u.stride_, v.block_, v.stride_ );
    }

    //============================================================
    //  Divide (static operator)
    //============================================================
    public static void Divide( DoubleComplex s, DoubleComplexVector u, DoubleComplexVector v )
    {
      if ( u.numElements_ != v.numElements_ )
        throw new MismatchedSizeException(
          "Dividing a complex number by a vector and placing the result into a second vector",
          u.numElements_, v.numElements_ );
      // As in Subtract(s, u, v), a temporary vector of s feeds the element-wise kernel, so v[k] =
      // s / u[k]. For example, s = 6 and u = [2, 3] give [3, 2].
      DoubleComplexVector sVec = new DoubleComplexVector( u.numElements_, s );
      DotNetBlas.Divide( u.numElements_, sVec.block_, sVec.stride_, u.block_, u.stride_, v.block_,
        v.stride_ );
    }

    //============================================================
    //  implicit DoubleVector -> DoubleComplexVector
    //============================================================
    public static implicit operator DoubleComplexVector( DoubleVector v )
    {
      // The source is copied through its indexer, so its stride is honoured, and each real value
      // becomes a DoubleComplex through the one-argument constructor.
      DoubleComplexVector z = new DoubleComplexVector( v.Length );
      for ( int i = 0; i < v.Length; i++ )
        z[i] = new DoubleComplex( v[i] );
      return z;
    }

    //============================================================
    //  implicit FloatComplexVector -> DoubleComplexVector
    //============================================================
    public static implicit operator DoubleComplexVector( FloatComplexVector v )
    {
      // Each single-precision complex value is widened to double precision one element at a time
      // through the indexers.
      DoubleComplexVector z = new DoubleComplexVector( v.Length );
      for ( int i = 0; i < v.Length; i++ )
        z[i] = new DoubleComplex( v[i] );
      return z;
    }

    //============================================================
    //  operator ==
    //============================================================
    // Check for all equal
    public static bool operator ==( DoubleComplexVector v, DoubleComplexVector w )
    {
      // The cast to object compares references without calling this operator again, which would
      // recurse. Two nulls are equal, and null against a vector is unequal.
      if ( (object) v == null ) return (object) w == null;
      // Equals returns false for a null w or for a different runtime type, so no null check is
      // needed on w here.
      return v.Equals( w );
    }

    //============================================================
    //  operator !=
    //============================================================
    // Check for not all equal
    public static bool operator !=( DoubleComplexVector v, DoubleComplexVector w )
    {
      // Defined as the negation of == so the two operators can never disagree.
      return !( v == w );
    }

    //============================================================
    //  unary operator-
    //============================================================
    public static DoubleComplexVector operator -( DoubleComplexVector v )
    {
      // The result is always a new vector of v's length, and v is only read.
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_ );
      DotNetBlas.Negate( v.numElements_, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator+
    //============================================================
    public static DoubleComplexVector operator +( DoubleComplexVector v, DoubleComplexVector w )
    {
      // The length check comes before the allocation, so a mismatch costs nothing.
      if ( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Adding two vectors", v.numElements_, w.numElements_ );

      DoubleComplexVector z = new DoubleComplexVector( v.numElements_ );
      DotNetBlas.Add( v.numElements_, v.block_, v.stride_,
        w.block_, w.stride_,
        z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator+
    //============================================================
    public static DoubleComplexVector operator +( DoubleComplexVector v, DoubleComplex s )
    {
      // z starts with s in every position, and v's elements are then added in by the two-operand
      // kernel.
      DoubleComplexVector z = new DoubleComplexVector( v.Length, s );
      DotNetBlas.Add( z.Length, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator+
    //============================================================
    public static DoubleComplexVector operator +( DoubleComplex s, DoubleComplexVector v )
    {
      // The same steps as operator+(v, s), because addition commutes.
      DoubleComplexVector z = new DoubleComplexVector( v.Length, s );
      DotNetBlas.Add( z.Length, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator-
    //============================================================
    public static DoubleComplexVector operator -( DoubleComplexVector v, DoubleComplexVector w )
    {
      // The length check runs before the result vector is allocated.
      if ( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Subtracting two vectors", v.numElements_, w.numElements_ );

      // The result vector is new; the kernel writes v[k] - w[k] into it.
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_ );
      DotNetBlas.Subtract( v.numElements_, v.block_, v.stride_,
        w.block_, w.stride_,
        z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator-
    //============================================================
    public static DoubleComplexVector operator -( DoubleComplexVector v, DoubleComplex s )
    {
      // z is filled with -s and v is added in, as in the three-argument Subtract(u, s, v).
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_, -s );
      DotNetBlas.Add( v.numElements_, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator-
    //============================================================
    public static DoubleComplexVector operator -( DoubleComplex s, DoubleComplexVector v )
    {
      // z starts as s, and the kernel combines it with v so that the returned z holds s - v[k].
      // For example, s = 3 and v = [1, 5] give [2, -2].
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_, s );
      DotNetBlas.Subtract( z.numElements_, z.block_, z.stride_, v.block_, v.stride_ );
      return z;
    }

    //============================================================
    //  binary operator*
    //============================================================
    public static DoubleComplexVector operator *( DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Multiplying two vectors", v.numElements_, w.numElements_ );

      // A new result vector receives the element-wise product after the length check.
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_ );
      DotNetBlas.Multiply( v.numElements_, v.block_, v.stride_,
        w.block_, w.stride_,
        z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator*
    //============================================================
    public static DoubleComplexVector operator *( DoubleComplexVector v, DoubleComplex s )
    {
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_ );
      // The scaling kernel writes s * v[k] into the new z.
      DotNetBlas.Multiply( v.numElements_, s, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator*
    //============================================================
    public static DoubleComplexVector operator *( DoubleComplex s, DoubleComplexVector v )
    {
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_ );
      // The same as operator*(v, s), because complex multiplication commutes.
      DotNetBlas.Multiply( v.numElements_, s, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator/
    //============================================================
    public static DoubleComplexVector operator /( DoubleComplexVector v, DoubleComplexVector w )
    {
      if ( v.numElements_ != w.numElements_ )
        throw new MismatchedSizeException( "Dividing two vectors", v.numElements_, w.numElements_ );

      // Sized from w; after the check this equals v's length.
      DoubleComplexVector z = new DoubleComplexVector( w.numElements_ );
      DotNetBlas.Divide( v.numElements_, v.block_, v.stride_,
        w.block_, w.stride_,
        z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator/
    //============================================================
    public static DoubleComplexVector operator /( DoubleComplexVector v, DoubleComplex s )
    {
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_ );
      // Scales by the reciprocal, as the three-argument Divide(u, s, v) does.
      DotNetBlas.Multiply( v.numElements_, 1.0 / s, v.block_, v.stride_, z.block_, z.stride_ );
      return z;
    }

    //============================================================
    //  binary operator/
    //============================================================
    public static DoubleComplexVector operator /( DoubleComplex s, DoubleComplexVector v )
    {
      // z is filled with s and then divided element-wise by v, so z[k] = s / v[k]. For example, s
      // = 1 and v = [2, i] give [0.5, -i].
      DoubleComplexVector z = new DoubleComplexVector( v.numElements_, s );
      DotNetBlas.Divide( v.numElements_, z.block_, z.stride_, v.block_, v.stride_ );
      return z;
    }
  } // end class DoubleComplexVector

}
