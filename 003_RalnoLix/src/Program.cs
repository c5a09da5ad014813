using System;
using System.Windows.Forms;

namespace RalnoLix
{
	/// <summary>
	/// Starts the installer: with no arguments through its dialogs, with arguments silently.
	/// </summary>
	internal class Program
	{
		/// <summary>
		/// Returns the exit code; only the silent install reports a failure in it.
		/// </summary>
		[STAThread]
		internal static int Main(string[] args)
		{
			if (args.Length > 0)
				return ConsoleWorker.Run(args);

			Application.EnableVisualStyles();
			Installer installer = new Installer();
			SelectTargetDatabase selectTargetDatabase = new SelectTargetDatabase(installer);
			if (selectTargetDatabase.ShowDialog() == DialogResult.OK)
			{
				InstallerProgress installerProgress = new InstallerProgress(false);
				installerProgress.InstallName = InstallerUtils.GetInstallName();
				installerProgress.Run(installer);
			}
			return 0;
		}
	}
}
