using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Matrix
{
  /// <summary>
  /// A factory class for producing <see cref="DoubleComplexEigDecomp"/> objects.
  /// </summary>
  [Serializable]
  public class DoubleComplexEigDecompServer : ICloneable, ISerializable
  {
    #region Constructors
    /// <summary>
    /// Constructs and initializes a <see cref="DoubleComplexEigDecompServer"/> object.
    /// </summary>
    /// <remarks>
    /// The <see cref="DoubleComplexEigDecomp"/> objects produced by this server will
    /// compute the complete set of left and right eigenvectors and will balance the
    /// <see cref="DoubleComplexMatrix"/> before computing the eigenvalues.
    /// </remarks>
    /// <seealso cref="ComputeLeftVectors"/>
    /// <seealso cref="ComputeRightVectors"/>
    /// <seealso cref="Balance"/>
    public DoubleComplexEigDecompServer()
    {
    }
    /// <summary>
    /// Constructs and initializes a <see cref="DoubleComplexEigDecompServer"/> object.
    /// </summary>
    /// <remarks>
    /// The <see cref="DoubleComplexEigDecomp"/> objects produced by this server will
    /// compute the set of left and right eigenvectors indicated by 
    /// <paramref name="computeLeftVectors"/>
    /// and <paramref name="computeRightVectors"/> and will balance the
    /// <see cref="DoubleComplexMatrix"/> before computing the eigenvalues.
    /// </remarks>
    /// <param name="computeLeftVectors">If <c>true</c> compute left eigenvectors.</param>
    /// <param name="computeRightVectors">If <c>true</c> compute right eigenvectors.</param>
    /// <param name="balance">
    /// If <c>Both</c> perform permutation and diagonal scaling.
    /// If <c>Permute</c> perform permutation only.
    /// If <c>Scale</c> perform diagonal scaling only.
    /// If <c>None</c> don't perform either permutation or diagonal scaling.
    /// </param>
    public DoubleComplexEigDecompServer( bool computeLeftVectors,
      bool computeRightVectors,
      BalanceOption balance )
    {
      // The job codes are not validated here. They are translated only when Factor builds a
      // decomposition.
      computeLeftVectors_ = computeLeftVectors;
      computeRightVectors_ = computeRightVectors;
      balance_ = balance;
    }
    /// <summary>
    /// Constructs and initializes a <see cref="DoubleComplexEigDecompServer"/> object.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/> object used in deserialization.</param>
    /// <param name="context">The <see cref="StreamingContext"/>.</param>
    public DoubleComplexEigDecompServer( SerializationInfo info, StreamingContext context )
    {
      // The enum is stored by type, so renaming or renumbering BalanceOption members affects
      // deserialization.
      balance_ = (BalanceOption)info.GetValue( balanceName_, typeof( BalanceOption ) );
      computeRightVectors_ = info.GetBoolean( computeRightVectorsName_ );
      computeLeftVectors_ = info.GetBoolean( computeLeftVectorsName_ );
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the type of
    /// diagonal scaling or permutation or both to be performed on the matrix.
    /// </summary>
    public BalanceOption Balance
    {
      get { return balance_; }
      set { balance_ = value; }
    }
    /// <summary>
    /// Gets or sets the flag for computing the right eigenvectors.
    /// </summary>
    /// <remarks>
    /// If <c>true</c> the <see cref="DoubleComplexEigDecomp"/> objects produced by
    /// this server will compute right eigenvectors as well as
    /// eigenvalues.
    /// </remarks>
    public bool ComputeRightVectors
    {
      get { return computeRightVectors_; }
      set { computeRightVectors_ = value; }
    }
    /// <summary>
    /// Gets or sets the flag for computing the left eigenvectors.
    /// </summary>
    /// <remarks>
    /// If <c>true</c> the <see cref="DoubleComplexEigDecomp"/> objects produced by
    /// this server will compute left eigenvectors as well as
    /// eigenvalues.
    /// </remarks>
    public bool ComputeLeftVectors
    {
      get { return computeLeftVectors_; }
      set { computeLeftVectors_ = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Returns a new <see cref="DoubleComplexEigDecomp"/>.
    /// </summary>
    /// <remarks>
    /// The matrix factored by the returned <see cref="DoubleComplexEigDecomp"/>
    /// is best approximated by the product
    /// <formula inline="true">Q_{diag}Q_{perm}VV^{-1}Q_{perm}^{T}Q_{diag}^{-1} = Q_{T}VV^{-1}Q_{T}^{-1}</formula>,
    /// where <formula inline="true">V</formula> is a diagonal matrix of eigenvalues.
    /// </remarks>
    /// <param name="A">The <see cref="DoubleComplexMatrix"/> to factor.</param>
    public DoubleComplexEigDecomp Factor( DoubleComplexMatrix A )
    {
      // Each call builds a new decomposition, so the objects returned are independent of this
      // server and of each other.
      DoubleComplexEigDecomp eigdecomp
        = new DoubleComplexEigDecomp();

      // The flags map to the native job codes, with V for compute and N for skip. With N, the
      // resulting matrices are emptied.
      if( computeRightVectors_ )
        eigdecomp.Jobvr = 'V';
      else
        eigdecomp.Jobvr = 'N';

      if( computeLeftVectors_ )
        eigdecomp.Jobvl = 'V';
      else
        eigdecomp.Jobvl = 'N';

      // Each option maps to the native balance code. Any unknown enum value falls back to no
      // balancing.
      switch( balance_ )
      {
        case BalanceOption.Both:
          eigdecomp.Balance = 'B';
          break;
        case BalanceOption.Permute:
          eigdecomp.Balance = 'P';
          break;
        case BalanceOption.Scale:
          eigdecomp.Balance = 'S';
          break;
        case BalanceOption.None:
          eigdecomp.Balance = 'N';
          break;
        default:
          eigdecomp.Balance = 'N';
          break;
      }

      // The codes must be set before Factor, because Factor reads them during the native call.
      eigdecomp.Factor( A );

      return eigdecomp;
    }

    #endregion

    #region ISerializable

    /// <summary>
    /// Populate the <see cref="SerializationInfo"/> with the data needed to serialize
    /// the <see cref="DoubleComplexEigDecompServer"/>.
    /// </summary>
    /// <param name="info">The <see cref="SerializationInfo"/>.</param>
    /// <param name="context">The <see cref="StreamingContext"/>.</param>
    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      info.AddValue( balanceName_, balance_, typeof( BalanceOption ) );
      info.AddValue( computeRightVectorsName_, computeRightVectors_ );
      info.AddValue( computeLeftVectorsName_, computeLeftVectors_ );
    }
    #endregion

    #region ICloneable Members
    /// <summary>
    /// Makes a copy of the <see cref="DoubleComplexEigDecompServer"/> object.
    /// </summary>
    /// <remarks>
    /// The new object is not shared by other objects and can be modified independently.
    /// </remarks>
    public object Clone()
    {
      DoubleComplexEigDecompServer cp = new DoubleComplexEigDecompServer();
      cp.balance_ = this.balance_;
      cp.computeRightVectors_ = this.computeRightVectors_;
      cp.computeLeftVectors_ = this.computeLeftVectors_;

      return cp;
    }
    #endregion

    #region Data fields
    private const string balanceName_ = "balance";
    private const string computeRightVectorsName_ = "computeRightVectors";
    private const string computeLeftVectorsName_ = "computeLeftVectors";

    // Defaults
    BalanceOption balance_ = BalanceOption.Both;
    /// <summary>
    /// By default both eigenvector sets are computed, which matches the defaults of
    /// DoubleComplexEigDecomp.
    /// </summary>
    bool computeRightVectors_ = true;
    bool computeLeftVectors_ = true;
    #endregion
  }
}
