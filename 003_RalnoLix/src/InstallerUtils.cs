using System.Reflection;

namespace RalnoLix
{
	/// <summary>
	/// Small helpers shared by the dialogs.
	/// </summary>
	internal class InstallerUtils
	{
		/// <summary>
		/// The name shown in captions: the assembly's name followed by "Installer".
		/// </summary>
		public static string GetInstallName()
		{
			return Assembly.GetExecutingAssembly().GetName().Name + " Installer";
		}
	}
}
