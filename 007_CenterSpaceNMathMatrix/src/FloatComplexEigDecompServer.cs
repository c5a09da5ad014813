using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

#pragma warning disable 1591

// ReSharper disable CheckNamespace
namespace CenterSpace.NMath.Matrix
// ReSharper restore CheckNamespace
{

  /// <summary>
  /// Server class that performs and Eigenvalue Decomposition.
  /// </summary>
  /// <remarks>
  /// <para>
  /// In a <B>FloatComplexEigDecompServer</B> one can spcify whether to compute the
  /// right and left eigenvectors and whether the matrix should be balanced.
  /// Balancing a matrix is a preprocessing step that replaces the matrix with a
  /// simillar matrix that is better conditioned.
  /// </para>
  /// </remarks>
  [Serializable]
  public class FloatComplexEigDecompServer :
    ICloneable, ISerializable
  {

    private const string balanceName_ = "balance";
    private const string computeRightVectorsName_ = "computeRightVectors";
    private const string computeLeftVectorsName_ = "computeLeftVectors";

    /// <summary>
    /// Defaults match FloatComplexEigDecomp: balance both ways and compute both eigenvector sets.
    /// </summary>
    BalanceOption balance_ = BalanceOption.Both;
    bool computeRightVectors_ = true;
    bool computeLeftVectors_ = true;

    /// <summary>
    /// Creates a <B>FloatComplexEigDecompServer</B> with default properties.
    /// </summary>
    public FloatComplexEigDecompServer()
    {
    }

    /// <summary>
    /// Creates a <B>FloatComplexEigDecompServer</B> with specified properties.
    /// </summary>
    /// <param name="computeLeftVectors">A <B>bool</B> that specifies whether
    /// the left eigenvectors will be computed.</param>
    /// <param name="computeRightVectors">A <B>bool</B> that specifies whether
    /// the right eigenvectors will be computed.</param>
    /// <param name="balance">The balance option.</param>
    public FloatComplexEigDecompServer(
      bool computeLeftVectors,
      bool computeRightVectors,
      BalanceOption balance )
    {
      computeLeftVectors_ = computeLeftVectors;
      computeRightVectors_ = computeRightVectors;
      balance_ = balance;
    }

    /// <summary>
    /// Deserializes a <B>FloatComplexEigDecompServer</B>.
    /// </summary>
    /// <param name="info">A <B>SerializationInfo</B> object.</param>
    /// <param name="context">A <B>StreamingContext</B> object.</param>
    public FloatComplexEigDecompServer( SerializationInfo info, StreamingContext context )
    {
      // The enum is stored as a BalanceOption value, unlike FloatComplexEigDecomp, which stores
      // the LAPACK character.
      balance_ =
        (BalanceOption)info.GetValue( balanceName_,
        typeof ( BalanceOption ) );

      computeRightVectors_ =
        info.GetBoolean( computeRightVectorsName_);

      computeLeftVectors_ =
        info.GetBoolean( computeLeftVectorsName_ );

    }

    /// <summary>
    /// Gets or sets the balance option.
    /// </summary>
    public BalanceOption Balance
    {
      get
      {
        return balance_;
      }

      set
      {
        this.balance_ = value;
      }
    }

    /// <summary>
    /// Gets or sets whether the right eigenvectors should be computed.
    /// </summary>
    public bool ComputeRightVectors
    {
      get
      {
        return computeRightVectors_;
      }

      set
      {
        this.computeRightVectors_ = value;
      }
    }

    /// <summary>
    /// Gets or sets whether the left eigenvectors should be computed.
    /// </summary>
    public bool ComputeLeftVectors
    {
      get
      {
        return computeLeftVectors_;
      }

      set
      {
        this.computeLeftVectors_ = value;
      }
    }

    /// <summary>
    /// Computes the Eigendecomposition.
    /// </summary>
    /// <param name="A">Matrix to be factored</param>
    /// <returns>An <B>FloatComplexEigDecomp</B> instance.</returns>
    /// This convenience method allocates and returns a <B>FloatComplexEigDecomp</B>.
    /// Typically, you would want to hold your <B>FloatComplexEigDecomp</B> and use the
    /// member function, <STRONG>Factor</STRONG>.
    public FloatComplexEigDecomp Factor( FloatComplexMatrix A )
    {
      // A new decomposition is built on every call, so results from earlier calls are never
      // overwritten.
      FloatComplexEigDecomp decomp = new FloatComplexEigDecomp();

      // Settings are turned into LAPACK job characters before Factor runs, since Factor reads them
      // while computing.
      if ( computeRightVectors_ )
      {
        decomp.Jobvr = 'V';
      }
      else
      {
        decomp.Jobvr = 'N';
      }

      if ( computeLeftVectors_ )
      {
        decomp.Jobvl = 'V';
      }
      else
      {
        decomp.Jobvl = 'N';
      }

      // Maps each balance option to its LAPACK character: B for both, P for permute only, S for
      // scale only, N for none.
      switch ( this.balance_ )
      {
        case BalanceOption.Both:
          decomp.Balance = 'B';
          break;
        case BalanceOption.Permute:
          decomp.Balance = 'P';
          break;
        case BalanceOption.Scale:
          decomp.Balance = 'S';
          break;
        case BalanceOption.None:
          decomp.Balance = 'N';
          break;
        // Any value outside the known options falls back to no balancing instead of throwing.
        default:
          decomp.Balance = 'N';
          break;
      }

      decomp.Factor( A );

      return decomp;
    }
    /// <summary>
    /// Serializes the specified instance.
    /// </summary>
    /// <param name="info">A <B>SerializationInfo</B> object.</param>
    /// <param name="context">A <B>StreamingContext</B> object.</param>
    /// <example>
    /// Serializes and persists an instance of <B>FloatComplexEigDecompServer</B> as a
    /// binary stream. For VB Script serialization the class must be COM
    /// Visible and have a GUID assigned.
    /// <para>In C#:</para>
    /// <code>
    /// FloatComplexEigDecompServer eigenServer = new FloatComplexEigDecompServer();
    /// eigenServer.Balance = BalanceOption.None;
    /// eigenServer.ComputeLeftVectors = true;
    /// eigenServer.ComputeRightVectors = false;
    /// Stream stream = File.Open( "dataFile.bin",
    ///                            FileMode.Create, FileAccess.Write );
    /// BinaryFormatter serializer =
    ///   new BinaryFormatter();
    /// serializer.Serialize( stream, eigenServer );
    /// stream.Close();
    /// </code>
    /// </example>
    public void GetObjectData(
      SerializationInfo info,
      StreamingContext context )
    {

      info.AddValue( balanceName_,
        balance_, typeof ( BalanceOption ) );

      info.AddValue( computeRightVectorsName_,
        computeRightVectors_ );

      info.AddValue( computeLeftVectorsName_,
        computeLeftVectors_ );

    } // end GetObjectData()

    /// <summary>
    /// Returns a deep copy of this instance.
    /// </summary>
    ///
    public object Clone()
    {
      // Only three value-type settings exist, so copying them gives an independent copy.
      FloatComplexEigDecompServer cloned = new FloatComplexEigDecompServer();

      cloned.balance_ = balance_;
      cloned.computeRightVectors_ = computeRightVectors_;
      cloned.computeLeftVectors_ = computeLeftVectors_;

      return cloned;
    }

  }

}
