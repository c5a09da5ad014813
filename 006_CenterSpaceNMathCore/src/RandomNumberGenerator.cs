using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  /// <summary>
  /// Base of the random number generators. Deviates are made from the unit uniform deviates that
  /// rand_ returns.
  /// </summary>
  [Serializable]
  public abstract class RandomNumberGenerator : ICloneable, ISerializable
  {
    private const string DeviateName = "UniformDeviateMethod";

    /// <summary>The source of unit uniform deviates.</summary>
    protected UniformRandomNumber rand_;

    protected RandomNumberGenerator( UniformRandomNumber rand )
    {
      rand_ = rand;
    }

    protected RandomNumberGenerator( SerializationInfo si, StreamingContext ctx )
    {
      rand_ = (UniformRandomNumber) si.GetValue( DeviateName, typeof( UniformRandomNumber ) );
    }

    /// <summary>The source of unit uniform deviates.</summary>
    public UniformRandomNumber UniformDeviateMethod
    {
      set { rand_ = value; }
    }

    public abstract object Clone();

    /// <summary>The next deviate.</summary>
    public abstract double NextDouble();

    /// <summary>A complex deviate whose parts are two successive deviates.</summary>
    public virtual DoubleComplex NextDoubleComplex() => new DoubleComplex( NextDouble(), NextDouble() );

    /// <summary>Fills v with successive deviates.</summary>
    public virtual void Fill( double[] v )
    {
      for ( int i = 0; i < v.Length; i++ )
        v[i] = NextDouble();
    }

    /// <summary>Fills v with successive deviates, narrowed to float.</summary>
    public void Fill( float[] v )
    {
      for ( int i = 0; i < v.Length; i++ )
        v[i] = (float) NextDouble();
    }

    public virtual void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( DeviateName, rand_, typeof( UniformRandomNumber ) );
    }
  }
}
