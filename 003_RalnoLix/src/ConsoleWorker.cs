using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace RalnoLix
{
	/// <summary>
	/// Runs the install silently from the command line, and reports errors on the console or, when
	/// the dialogs run, in a message box.
	/// </summary>
	internal class ConsoleWorker
	{
		private static bool m_ConsoleMode;

		/// <summary>
		/// The options set the Installer's own settings; anything else shows the help. Returns the
		/// exit code: 0 when the install succeeded, 1 when it failed or an option was not understood.
		/// </summary>
		public static int Run(string[] args)
		{
			m_ConsoleMode = true;
			Installer installer = new Installer();
			installer.SilentMode = true;

			foreach (string arg in args)
			{
				int colon = arg.IndexOf(':');
				string name = colon > 0 ? arg.Substring(0, colon) : arg;
				string value = colon > 0 ? arg.Substring(colon + 1) : string.Empty;
				switch (name.ToLower())
				{
					case "/server": installer.ServerName = value; break;
					case "/database": installer.DatabaseName = value; break;
					case "/user": installer.UserName = value; installer.IntegratedSecurity = false; break;
					case "/password": installer.Password = value; break;
					case "/integrated": installer.IntegratedSecurity = true; break;
					case "/create": installer.MakeDatabase = true; break;
					case "/upgrade": installer.MakeDatabase = false; break;
					default:
						Console.WriteLine(GetConsoleHelp());
						return name == "/?" ? 0 : 1;
				}
			}

			try
			{
				installer.Execute();
			}
			catch (Exception e)
			{
				DisplayInfoAndErrorMessages(e);
				WriteExceptionToEventLog(e);
				return 1;
			}
			Console.WriteLine("Install of database " + installer.DatabaseName + " on " + installer.ServerName + " completed");
			return 0;
		}

		/// <summary>
		/// The command line help, also shown on the dialog's help tab.
		/// </summary>
		public static string GetConsoleHelp()
		{
			return
				"Run without options, the installer shows its dialogs. With options it installs silently:\n\n" +
				"  /server:<name>      SQL Server to install to, e.g. localhost,1433 (default (local))\n" +
				"  /database:<name>    database to create or upgrade (default " + InstallerResource.GetInstallerProperty("DATABASE_NAME") + ")\n" +
				"  /user:<login>       log in with SQL Server authentication as this login\n" +
				"  /password:<text>    password of that login\n" +
				"  /integrated         log in with Windows authentication (the default)\n" +
				"  /create             create the database, then run the scripts in it\n" +
				"  /upgrade            run the scripts in the existing database\n" +
				"  /?                  show this help\n\n" +
				"The exit code is 0 when the install succeeded and 1 when it failed.";
		}

		/// <summary>
		/// Shows the message of an exception; an InstallExceptionInfomation is shown as information.
		/// </summary>
		public static void DisplayInfoAndErrorMessages(Exception e)
		{
			if (m_ConsoleMode)
				Console.Error.WriteLine("Error: " + e.Message);
			else
				MessageBox.Show(e.Message, InstallerUtils.GetInstallName(), MessageBoxButtons.OK,
					e is InstallExceptionInfomation ? MessageBoxIcon.Information : MessageBoxIcon.Error);
		}

		/// <summary>
		/// Writes the exception to the application event log under the install name. A system that
		/// will not take the entry (no event log, or no right to create the source) is passed over, so
		/// the original failure is what the caller sees.
		/// </summary>
		public static void WriteExceptionToEventLog(Exception e)
		{
			try
			{
				EventLog.WriteEntry(InstallerUtils.GetInstallName(), e.ToString(), EventLogEntryType.Error);
			}
			catch (Exception)
			{
			}
		}
	}
}
