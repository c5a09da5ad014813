using System;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Storage shared by vectors and matrices: an array and the position in it where this block
  /// starts. Views over the same data hold blocks with the same array and other offsets.
  /// </summary>
  [Serializable]
  public class DoubleDataBlock
  {
    /// <summary>The whole underlying array.</summary>
    public double[] Data;

    /// <summary>Where element 0 of this block lies in Data.</summary>
    public int Offset;

    /// <summary>A new zeroed block of the given length.</summary>
    public DoubleDataBlock( int length ) : this( new double[length], 0 )
    {
    }

    /// <summary>A block over data, starting at offset.</summary>
    public DoubleDataBlock( double[] data, int offset )
    {
      Data = data;
      Offset = offset;
    }

    /// <summary>A block over the same data as block, starting offset elements further in.</summary>
    public DoubleDataBlock( DoubleDataBlock block, int offset ) : this( block.Data, block.Offset + offset )
    {
    }

    /// <summary>The number of elements from Offset to the end of Data.</summary>
    public int Length => Data.Length - Offset;

    public double this[int i]
    {
      get { return Data[Offset + i]; }
      set { Data[Offset + i] = value; }
    }
  }
}
