using System;
using CenterSpace.NMath.Core;
using Microsoft.VisualC;

namespace CenterSpace.NMath.MatrixKernel
{
	/// <summary>
	/// Holds the tile edge length used when blocking large matrix operations.
	/// </summary>
	public partial class MatrixDotNetBlas
	{
		#region Blocking Constants
		// Size of matrix that is chopped up when doing block operations.
		static private int BLOCKSIZE = 64;
		#endregion // Blocking Constants
	}
}
