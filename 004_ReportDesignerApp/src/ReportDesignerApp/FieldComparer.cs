/*
 * Orders C1Report fields by their Top position or, when built with horz true, by their Left
 * position, for use in sorting.
 */
using System.Collections;

namespace ReportDesignerApp
{
	//-----------------------------------------------------------------
	// field sorting by vertical or horizontal position
	//-----------------------------------------------------------------

	internal class FieldComparer : IComparer 
	{
		private bool	_horz;
		internal FieldComparer(bool horz)
		{
			_horz = horz;
		}
		public int Compare(object f1, object f2)
		{
			// Scaling by 100 and truncating makes positions within 0.01 compare equal: Tops of
			// 1.234 and 1.23 give 0.4, which becomes 0.
			if (!_horz)
				return (int)(100f * (((C1.Win.C1Report.Field)f1).Top - ((C1.Win.C1Report.Field)f2).Top));
			else
				return (int)(100f * (((C1.Win.C1Report.Field)f1).Left - ((C1.Win.C1Report.Field)f2).Left));
		}
	}
}
