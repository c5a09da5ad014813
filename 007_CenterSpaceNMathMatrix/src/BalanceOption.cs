using System;

namespace CenterSpace.NMath.Matrix
{
	/// <summary>
	/// Enumeration of prebalance options for eigenvalue/vector decomposition of
	/// unsymmetric matrices.
	/// </summary>
	/// 
	/// <seealso cref="EigenvalueDecomposition(DoubleMatrix,BalanceOption) 
	/// Constructor (DoubleMatrix,BalanceOption)">
	/// EigenvalueDecomposition(DoubleMatrix, BalanceOption) Constructor</seealso>
	/// <seealso cref="ComplexEigenvalueDecomposition(ComplexMatrix,BalanceOption) 
	/// Constructor (DoubleMatrix,BalanceOption)">
	/// ComplexEigenvalueDecompositon(ComplexMatrix, BalanceOption) Constructor</seealso>
	/// <seealso cref="EigenvalueDecomposition.SetBalanceOption"/>
	/// <seealso cref="ComplexEigenvalueDecomposition.SetBalanceOption"/>
	public enum BalanceOption
	{
		/// <summary> No prebalance.</summary>
		None,
		/// <summary> Attempt to prebalance by permutation only.</summary>
		Permute,
		/// <summary> Attempt to prebalance by scaleing only.</summary>
		Scale,
		/// <summary> Attempt to prebalance by permutation and scaling.</summary>
		Both
	}
}
