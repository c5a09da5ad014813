using System;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core
{
  public partial class DoubleComplexVector
  {
    /// <summary>
    /// A vector of n zeros.
    /// </summary>
    public DoubleComplexVector( int n )
      : this( new DoubleComplexDataBlock( n ), n, 1 )
    {
    }

    /// <summary>
    /// A vector of n elements, each set to value.
    /// </summary>
    public DoubleComplexVector( int n, DoubleComplex value )
      : this( n )
    {
      for ( int i = 0; i < n; i++ )
        block_[i] = value;
    }

    /// <summary>
    /// A vector whose element i is real[i] + imag[i] i.
    /// </summary>
    public DoubleComplexVector( DoubleVector real, DoubleVector imag )
      : this( real.Length )
    {
      if ( real.Length != imag.Length )
        throw new MismatchedSizeException( "Constructing a complex vector from real and imaginary parts",
          real.Length, imag.Length );
      for ( int i = 0; i < numElements_; i++ )
        block_[i] = new DoubleComplex( real[i], imag[i] );
    }

    /// <summary>
    /// Reads back what GetObjectData stored.
    /// </summary>
    public DoubleComplexVector( SerializationInfo si, StreamingContext ctx )
    {
      DoubleComplex[] data = (DoubleComplex[])si.GetValue( DataName, typeof( DoubleComplex[] ) );
      block_ = new DoubleComplexDataBlock( data, 0 );
      numElements_ = data.Length;
    }

    private void InternalParse( TextReader reader, NumberStyles styles, bool useStyles )
    {
      InternalParse( ParseHelper.ReadItem( reader ), styles, useStyles );
    }

    /// <summary>
    /// Reads "[ (1,2) (3,-4) ]", the form ToString gives; the brackets may be left out.
    /// </summary>
    private void InternalParse( string s, NumberStyles styles, bool useStyles )
    {
      DoubleComplex[] data = ParseHelper.Items( s, 0, x => ParseHelper.ToDoubleComplex( x, styles, useStyles ) );
      block_ = new DoubleComplexDataBlock( data, 0 );
      numElements_ = data.Length;
    }
  }
}
