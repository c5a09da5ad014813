using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Storage shared by vectors and matrices: an array and the position in it where this block
  /// starts. Views over the same data hold blocks with the same array and other offsets.
  /// </summary>
  [Serializable]
  public class FloatComplexDataBlock
  {
    /// <summary>The whole underlying array.</summary>
    public FloatComplex[] Data;

    /// <summary>Where element 0 of this block lies in Data.</summary>
    public int Offset;

    /// <summary>A new zeroed block of the given length.</summary>
    public FloatComplexDataBlock( int length ) : this( new FloatComplex[length], 0 )
    {
    }

    /// <summary>A block over data, starting at offset.</summary>
    public FloatComplexDataBlock( FloatComplex[] data, int offset )
    {
      Data = data;
      Offset = offset;
    }

    /// <summary>A block over the same data as block, starting offset elements further in.</summary>
    public FloatComplexDataBlock( FloatComplexDataBlock block, int offset ) : this( block.Data, block.Offset + offset )
    {
    }

    /// <summary>The number of elements from Offset to the end of Data.</summary>
    public int Length => Data.Length - Offset;

    public FloatComplex this[int i]
    {
      get { return Data[Offset + i]; }
      set { Data[Offset + i] = value; }
    }
  }
}
