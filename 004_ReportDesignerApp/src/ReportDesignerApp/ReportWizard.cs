using System.Drawing;

namespace ReportDesignerApp
{
	/// <summary>
	/// The new-report wizard's picture helper.
	/// </summary>
	internal class ReportWizard
	{
		/// <summary>
		/// Loads a picture embedded under its file name, with the given colour made transparent.
		/// </summary>
		internal static Bitmap BitmapFromStream(string name, Color transparent)
		{
			Bitmap bmp = new Bitmap(typeof(ReportWizard).Assembly.GetManifestResourceStream(name));
			bmp.MakeTransparent(transparent);
			return bmp;
		}
	}
}
