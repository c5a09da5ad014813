using System;
using System.ComponentModel;
using System.Windows.Forms;
using Xheo.Licensing;

namespace ReportDesignerApp
{
	/// <summary>
	/// The start: the licence is validated first; without one the program says so and exits with 1.
	/// </summary>
	[LicenseProvider(typeof(ExtendedLicenseProvider))]
	internal class Program
	{
		[STAThread]
		static int Main()
		{
			ExtendedLicense license;
			try
			{
				license = (ExtendedLicense)LicenseManager.Validate(typeof(Program), null);
			}
			catch (LicenseException e)
			{
				Console.Error.WriteLine("ReportDesignerApp cannot start: " + e.Message);
				return 1;
			}
			Application.EnableVisualStyles();
			Application.Run(new MainForm(license));
			return 0;
		}
	}
}
