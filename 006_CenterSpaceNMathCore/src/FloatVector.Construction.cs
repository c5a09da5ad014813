using System;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Core {
	public partial class FloatVector {
		/// <summary>
		/// A vector of n zeros.
		/// </summary>
		public FloatVector(int n) : this(new FloatDataBlock(n), n, 1) {
		}

		/// <summary>
		/// A vector of n elements, each set to value.
		/// </summary>
		public FloatVector(int n, float value) : this(n) {
			for (int i = 0; i < n; i++)
				block_[i] = value;
		}

		/// <summary>
		/// Reads back what GetObjectData stored.
		/// </summary>
		public FloatVector(SerializationInfo si, StreamingContext ctx) {
			float[] data = (float[])si.GetValue(DataName, typeof(float[]));
			block_ = new FloatDataBlock(data, 0);
			numElements_ = data.Length;
		}

		private void InternalParse(TextReader reader, NumberStyles styles, bool useStyles) {
			InternalParse(ParseHelper.ReadItem(reader), styles, useStyles);
		}

		/// <summary>
		/// Reads "[ 1 2 3 ]", the form ToString gives; the brackets may be left out.
		/// </summary>
		private void InternalParse(string s, NumberStyles styles, bool useStyles) {
			float[] data = ParseHelper.Items(s, 0, x => ParseHelper.ToFloat(x, styles, useStyles));
			block_ = new FloatDataBlock(data, 0);
			numElements_ = data.Length;
		}
	}
}
