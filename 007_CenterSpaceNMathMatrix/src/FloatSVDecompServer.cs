using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{

/// <summary>
/// Server object for singular value decomposition algorithm.
/// </summary>
[Serializable]
public class FloatSVDecompServer : ICloneable, ISerializable
{
  /// <summary>
  /// Default constructor.
  /// </summary>
  public FloatSVDecompServer()
  {
  }
  // for remoting
  /// <summary>
  /// Serialization constructor.
  /// </summary>
  public FloatSVDecompServer( SerializationInfo si, StreamingContext ctx )
  {
    // Reads the four values stored by GetObjectData under the same names, so those key strings
    // must stay in step with it.
    computeLeftVectors_ = si.GetBoolean( ComputeLeftVectorsName );
    computeRightVectors_ = si.GetBoolean( ComputeRightVectorsName );
    computeFull_ = si.GetBoolean( ComputeFullName );
    // GetValue returns an object, so the tolerance is requested as float and then unboxed.
    tolerance_ = (float) si.GetValue( ToleranceName, typeof(float) );
  }

  /// <summary>
  /// Get or set whether to compute left singular vectors.
  /// </summary>
  public bool ComputeLeftVectors
  {
    get { return computeLeftVectors_; }
    set { computeLeftVectors_ = value; }
  }
  /// <summary>
  /// Get or set whether to compute right singular vectors.
  /// </summary>
  public bool ComputeRightVectors
  {
    get { return computeRightVectors_; }
    set { computeRightVectors_ = value; }
  }
  /// <summary>
  /// Get or set whether to compute full or reduced singular vector matrices.
  /// </summary>
  public bool ComputeFull
  {
    get { return computeFull_; }
    set { computeFull_ = value; }
  }
  /// <summary>
  /// Get or set tolerance for truncation. 
  /// </summary>
  /// <remarks>
  /// <para>
  /// If you specify a positive tolerance, then small singular values are
  /// eliminated. If <c>computeFull_</c> is false, then any singular value
  /// less than or equal to the tolerance is eliminated. If
  /// <c>computeFull_</c> is true, the smallest singular values may be set
  /// to zero. The number of elements zeroed may not cause the
  /// corresponding row or column of <c>U_</c>  or <c>V_</c> to be omitted.
  /// </para>
  /// <para>You may wish to call <see
  /// cref="M:CenterSpace.NMath.Matrix.FloatSVDecomp.Truncate(System.Single,System.Boolean)"/> after constructing the
  /// <see cref="T:CenterSpace.NMath.Matrix.FloatSVDecomp"/> object to do any truncation that was not done by
  /// the constructor.
  /// </para>
  /// </remarks>
  public float Tolerance
  {
    get { return tolerance_; }
    set { tolerance_ = value; }
  }
  /// <summary>
  /// Get <see cref="T:CenterSpace.NMath.Matrix.FloatSVDecomp"/> object for singular value decomposition.  
  /// </summary>
  /// <param name="A">Matrix for singular value decomposition.</param>
  /// <returns><see cref="T:CenterSpace.NMath.Matrix.FloatSVDecomp"/> object.</returns>
  /// <remarks>Computes a singular value decomposition of @c A.
  /// Return a @c FloatSVDecomp object, which has methods for solving
  /// least squares problems and computing rank, norm, and condition
  /// information.
  /// </remarks>
  public FloatSVDecomp GetDecomp( FloatMatrix A )
  {
    // The decomposition is built with this server's vector and full/reduced options, so changing
    // them affects only decompositions made afterwards.
    FloatSVDecomp result = new FloatSVDecomp( A, computeLeftVectors_,
      computeRightVectors_, computeFull_ );

    // The default tolerance of -1 and any zero or negative value skip truncation, leaving every
    // singular value in place.
    if ( tolerance_ > 0 )
      result.Truncate( tolerance_, computeFull_ );
    
    return result;
  }

  /// <summary>
  /// Make a copy of this object.
  /// </summary>
  /// <returns>A copy of this object.</returns>
  public object Clone()
  {
    // Copies field by field into a new server; all fields are value types, so the copy shares
    // nothing with this one.
    FloatSVDecompServer other = new FloatSVDecompServer();
    other.computeLeftVectors_ = this.computeLeftVectors_;
    other.computeRightVectors_ = this.computeRightVectors_;
    other.computeFull_ = this.computeFull_;
    other.tolerance_ = this.tolerance_;
    return other;
  }

  /// <summary>
  /// Put FloatSVDecompServer data into a serialization stream.
  /// </summary>
  /// <param name="si">Serialization info.</param>
  /// <param name="ctx">Streaming context.</param>
  public void GetObjectData( SerializationInfo si, StreamingContext ctx )
  {
    // Key names and value types here must match what the serialization constructor reads back.
    si.AddValue( ComputeLeftVectorsName, computeLeftVectors_ );
    si.AddValue( ComputeRightVectorsName, computeRightVectors_ );
    si.AddValue( ComputeFullName, computeFull_ );
    si.AddValue( ToleranceName, tolerance_ );
  }

  private bool computeLeftVectors_ = true;
  private bool computeRightVectors_ = true;
  private bool computeFull_ = false;
  /// <summary>
  /// A negative default means GetDecomp does no truncation until a positive tolerance is set.
  /// </summary>
  private float tolerance_ = -1.0F;

  // member data serialization names (used to conform to CLS).
  private const string ComputeLeftVectorsName = "ComputeLeftVectors";
  private const string ComputeRightVectorsName = "ComputeRightVectors";
  private const string ComputeFullName = "ComputeFull";
  private const string ToleranceName = "Tolerance";


}
}
