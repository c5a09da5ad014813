using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace RalnoLix
{
	/// <summary>
	/// Class to support loading of server specific default settings and mapping to equivalent Control Manager settings
	/// </summary>
	internal class ServerSettings
	{
		private Hashtable m_Settings;

		public ServerSettings(SqlCommand sqlCommand)
		{
			LoadServerSettings( sqlCommand );
		}

		public ServerSettings(string serverName, bool integratedSecurity, string userName, string password)
		{
			SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder();
			SqlConnection connection = null;
			SqlCommand sqlCommand = null;
			
			connectionString.DataSource = serverName ?? string.Empty;

			if (integratedSecurity)
				connectionString.IntegratedSecurity = true;
			else
			{
				connectionString.UserID = userName ?? string.Empty;
				connectionString.Password = password ?? string.Empty;
			}
			
			connectionString.Pooling = false;

			try
			{
				connection = new SqlConnection(connectionString.ToString());
				connection.Open();
				sqlCommand = new System.Data.SqlClient.SqlCommand();
				sqlCommand.CommandTimeout = 6000;
				sqlCommand.Connection = connection;
				LoadServerSettings( sqlCommand );
			}
			finally
			{
				if (sqlCommand != null)
				{
					sqlCommand.Dispose();
				}

				if (connection != null)
				{
					if (connection.State == ConnectionState.Open)
						connection.Close();

					connection.Dispose();
				}
			}
		}

		private void LoadServerSettings(SqlCommand sqlCommand)
		{
			// Keys are wrapped in '%' so that a directory such as "%TEMP%\db" can be expanded.
			m_Settings = new Hashtable();

			string mdfDir = GetMasterDBDirectory(sqlCommand);
			m_Settings.Add("%SQLSERVERMDFDIRECTORY%", mdfDir);

			//We will use the same folder for both the MDF and LDF files. User can then update where needed
			m_Settings.Add("%SQLSERVERLOGDIRECTORY%", mdfDir);

			//Add environment variables into our hashtable
			foreach (DictionaryEntry var in System.Environment.GetEnvironmentVariables())
			{
				// Hashtable.Add throws on a duplicate key, so an environment variable named
				// SQLSERVERMDFDIRECTORY or SQLSERVERLOGDIRECTORY would make loading fail.
				m_Settings.Add("%" + (string) var.Key + "%", var.Value);
			}
		}

		/// <summary>
		/// Only the first matching placeholder is replaced, and the Hashtable's order decides which
		/// one that is. The whole path is returned in lower case.
		/// </summary>
		public string SwitchDefaultToCurrentSettings(string folder)
		{
			string newFolder = folder;
			
			// No directory specified - use Sql Server default directory
			if (newFolder == null || newFolder == string.Empty)
				newFolder = "%SQLSERVERMDFDIRECTORY%";

			//Make everything lowercase for search & replace
			newFolder = newFolder.ToLower();
			
			foreach (DictionaryEntry var in m_Settings)
			{
				string name = (string) var.Key;
				string setting = (string) var. Value;
				
				//If the directory incorporates a server setting then switch it to current server setting
				if (newFolder.IndexOf(name.ToLower()) >= 0)
				{
					//Do a simple replace - user should have supplied a valid directory
					newFolder = newFolder.Replace(name.ToLower(), setting.ToLower());
					break;
				}					
			}

			return newFolder;

		}

		/// <summary>
		/// The data directory is taken from the folder holding master's file. For example,
		/// "C:\Data\master.mdf" gives "C:\Data".
		/// </summary>
		private static string GetMasterDBDirectory(SqlCommand sqlCommand)
		{
			string mdf = string.Empty;
			
			//First connected to get information about the server
			StringBuilder masterdbinfo = new StringBuilder();
			// NOCOUNT keeps row-count messages from coming back ahead of the result set.
			masterdbinfo.Append("set nocount on \r\n");
			masterdbinfo.Append("use master \r\n");
			masterdbinfo.Append("select filename from sysdatabases where name = 'master' \r\n");
				
			sqlCommand.CommandText = masterdbinfo.ToString();
			SqlDataReader nameReader = sqlCommand.ExecuteReader();
			
			if(nameReader.Read())
				mdf = Path.GetDirectoryName(nameReader.GetString(0));

			nameReader.Close();
			
			//Test in case not return
			if (mdf == string.Empty)
				throw new InstallerException("master database not found on server");

			return mdf;
		}
	}
}
