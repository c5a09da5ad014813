using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// The Mersenne twister MT19937 (Matsumoto and Nishimura, 1998). The same seed always gives the
  /// same sequence; the constructor without a seed uses the reference default seed 5489.
  /// </summary>
  [Serializable]
  public class RandGenMTwist : RandomNumberGenerator
  {
    private const int N = 624, M = 397;
    private const uint MATRIX_A = 0x9908b0df, UPPER_MASK = 0x80000000, LOWER_MASK = 0x7fffffff;
    private const string StateName = "State", IndexName = "Index";

    private uint[] mt_ = new uint[N];
    private int mti_;

    public RandGenMTwist() : this( 5489 )
    {
    }

    public RandGenMTwist( int seed ) : base( null )
    {
      rand_ = NextDouble;
      mt_[0] = (uint) seed;
      for ( mti_ = 1; mti_ < N; mti_++ )
        mt_[mti_] = 1812433253u * ( mt_[mti_ - 1] ^ ( mt_[mti_ - 1] >> 30 ) ) + (uint) mti_;
    }

    protected RandGenMTwist( SerializationInfo si, StreamingContext ctx ) : base( null )
    {
      rand_ = NextDouble;
      mt_ = (uint[]) si.GetValue( StateName, typeof( uint[] ) );
      mti_ = si.GetInt32( IndexName );
    }

    /// <summary>The next 32 random bits.</summary>
    private uint NextUInt()
    {
      if ( mti_ >= N )
      {
        // Regenerates all N words at once.
        for ( int k = 0; k < N; k++ )
        {
          uint y = ( mt_[k] & UPPER_MASK ) | ( mt_[( k + 1 ) % N] & LOWER_MASK );
          mt_[k] = mt_[( k + M ) % N] ^ ( y >> 1 ) ^ ( ( y & 1 ) != 0 ? MATRIX_A : 0 );
        }
        mti_ = 0;
      }
      uint x = mt_[mti_++];
      x ^= x >> 11;
      x ^= ( x << 7 ) & 0x9d2c5680;
      x ^= ( x << 15 ) & 0xefc60000;
      return x ^ ( x >> 18 );
    }

    /// <summary>A deviate in [0, 1) with 53-bit resolution, made from two 32-bit words.</summary>
    public override double NextDouble()
    {
      uint a = NextUInt() >> 5, b = NextUInt() >> 6;
      return ( a * 67108864.0 + b ) * ( 1.0 / 9007199254740992.0 );
    }

    /// <summary>A copy in the same state, which goes on to give the same sequence.</summary>
    public override object Clone()
    {
      RandGenMTwist r = new RandGenMTwist();
      r.mt_ = (uint[]) mt_.Clone();
      r.mti_ = mti_;
      return r;
    }

    public override void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( StateName, mt_ );
      si.AddValue( IndexName, mti_ );
    }
  }
}
