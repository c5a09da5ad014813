using System;
using System.Text;
using System.Data;
using System.IO;
using System.Data.SqlClient;


namespace RalnoLix
{
	/// <summary>
	/// Summary description for Installer.
	/// </summary>
	internal class Installer
	{
		/// <summary>
		/// Progress is reported about every SQLBatchCount / 600 statements, so a large script
		/// raises roughly 600 status events rather than one per statement.
		/// </summary>
		private const int EventFireBlock = 600;

		private string m_ServerName = "(local)";
		private string m_DatabaseName = string.Empty;
		private string m_UserName = string.Empty;
		private string m_Password = string.Empty;
		private string DataPostfix = "_Data" ;
		private string DataPlusExtPostfx = "_Data.mdf" ;
		private string LogPostfix = "_Log" ;
		private string LogPlusExtPostfix = "_Log.ldf" ;
		private bool m_IntegratedSecurity = true;
		private SqlConnection m_SqlConnection;
		private SqlCommand m_SqlCommand;
		private bool m_CancelExecution;
		
		private bool m_MakeDatabase;

		private bool m_SilentMode;
		
		public event InstallStatusEventHandler Status;

		private DatabaseSettings m_DatabaseSettings;

		private string m_SQLScriptSummary;

		private string m_InstallationNotes;

		public Installer()
		{
			m_DatabaseSettings = new DatabaseSettings();
			//Initialize Database Setting from Resource File
			m_DatabaseSettings.DatabaseFileSize = InstallerResource.GetInstallerProperty("NEW_DATABASE_SIZE");
			m_DatabaseSettings.DatabaseFileDirectory = InstallerResource.GetInstallerProperty("NEW_DATABASE_LOCATION");
			m_DatabaseSettings.DatabaseLogFileDirectory = InstallerResource.GetInstallerProperty("NEW_LOG_LOCATION");
			m_DatabaseSettings.DatabaseCollation = InstallerResource.GetInstallerProperty("NEW_COLLATION");
			m_DatabaseSettings.DatabaseRecoveryMode = InstallerResource.GetInstallerProperty("NEW_RECOVERY_MODE");
			m_DatabaseName = InstallerResource.GetInstallerProperty("DATABASE_NAME");
			m_InstallationNotes = InstallerResource.GetInstallerProperty("INSTALLATION_NOTES");
			m_SQLScriptSummary = InstallerResource.GetInstallerProperty("SQL_REPORT");
			// The flag is true only when the UPGRADE_DATABASE setting is exactly "False"; any
			// other text, including "false" in lower case, means upgrade an existing database.
			m_MakeDatabase = InstallerResource.GetInstallerProperty("UPGRADE_DATABASE").Equals(bool.FalseString) ? true : false;
		}
		
		private void WriteToConsole(string message)
		{
			Console.WriteLine("*********************************************");
			Console.WriteLine(message);
			Console.WriteLine("*********************************************");
		}

		/// <summary>
		/// Any failure is rethrown with "throw e", which resets the stack trace to this method, and
		/// the statement that failed is left in the command text.
		/// </summary>
		private void ExecuteSQLCommand(string sql)
		{
			try
			{
				m_SqlCommand.CommandText = sql;
				m_SqlCommand.ExecuteNonQuery();
			}
			catch (SqlException se)
			{
				throw se;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Cancellation only takes effect between statements; a statement that is already running
		/// is allowed to finish.
		/// </summary>
		private void ExitIfCancelExecutionIsTrue()
		{
			if (m_CancelExecution)
				throw new InstallCancelException("Execution cancelled");
		}

		private void OnStatus(InstallStatusEventArgs e)
		{
			// Silent mode suppresses every status event, including the first one raised by
			// Execute.
			if (Status != null && !m_SilentMode)
			{
				Status(this, e);
			}
		}

		public DatabaseSettings DatabaseSettings
		{
			get
			{
				return m_DatabaseSettings;
			}
			set
			{
				m_DatabaseSettings = value;
			}
		}

		/// <summary>
		/// This only sets a flag, which Execute checks before each statement, so it can be called
		/// from another thread while the script runs.
		/// </summary>
		public void CancelExecution()
		{
			this.m_CancelExecution = true;
		}

		#region Property Definition

		/// <summary>
		/// Get or set the Server Name
		/// </summary>
		public string ServerName
		{
			get { return m_ServerName; }
			set { m_ServerName = value; }
		}

		/// <summary>
		/// Get or set the Database Name.
		/// This is the name of the database you will install the new schema into.
		/// </summary>
		public string DatabaseName
		{
			get { return m_DatabaseName; }
			set { m_DatabaseName = value; }
		}

		/// <summary>
		/// Get or set the UserName.
		/// This is the username you login to the Sql server with.
		/// It is only used when authentication to the Sql Server is Sql Server authentication.
		/// </summary>
		public string UserName
		{
			get { return m_UserName; }
			set { m_UserName = value ; }
		}

		/// <summary>
		/// Get or set the Password.
		/// This is the password you login to the Sql server with.
		/// It is only used when authentication to the Sql Server is Sql Server authentication.
		/// </summary>
		public string Password
		{
			get { return m_Password;}
			set { m_Password = value ; }
		}
		
		/// <summary>
		/// Get or set the integrated security flag to inform the installer whether to 
		/// use windows authentication to the Sql server. If set to true the username 
		/// and password properties are unused.
		/// </summary>
		public bool IntegratedSecurity
		{
			get { return m_IntegratedSecurity; }
			set { m_IntegratedSecurity = value; }
		}

		/// <summary>
		/// Get or set the defined option to create a new database during scripting or use 
		/// an existing database.
		/// </summary>
		public bool MakeDatabase
		{
			get { return m_MakeDatabase ;}
			set { m_MakeDatabase = value ; }
		}

		/// <summary>
		/// Get or set the value used to determine whether to run the install in 
		/// silent mode invoked a command line.
		/// </summary>
		public bool SilentMode
		{
			get { return m_SilentMode;}
			set { m_SilentMode = value; }
		}

		/// <summary>
		/// Gets the reference to the SQL Script report.
		/// </summary>
		public string SQLScriptSummary
		{
			get { return m_SQLScriptSummary;}
		}

		/// <summary>
		/// Gets the reference to install note for user information after installation.
		/// </summary>
		public string InstallationNotes
		{
			get { return m_InstallationNotes;}
		}

		#endregion

		#region Helper Method

		/// <summary>
		/// Composes the connection string based on thr user selection.
		/// If the IntegratedSecurity set to true; username and password are not invalid.
		/// </summary>
		/// <param name="includeDatabase">Sets flag to determines whether to include 
		/// the database reference in the connection string.</param>
		/// <returns>Returned a formatted connection string.</returns>
		private string GetConnectionString(bool includeDatabase) 
		{
			SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder();
			
			connectionString.DataSource = m_ServerName ?? string.Empty;

			if (includeDatabase)
				connectionString.InitialCatalog = m_DatabaseName ?? string.Empty;

			if (m_IntegratedSecurity)
				connectionString.IntegratedSecurity = true;
			else
			{
				connectionString.UserID = m_UserName ?? string.Empty;
				connectionString.Password = m_Password ?? string.Empty;
			}
			
			connectionString.Pooling = false;
			
			return connectionString.ToString();
		}

		/// <summary>
		/// Escapes a name for use inside a bracketed Sql identifier.
		/// </summary>
		private static string QuoteIdentifier(string name)
		{
			if (name == null)
				return name;

			return name.Replace("]", "]]");
		}

		/// <summary>
		/// Escapes a value for use inside a single quoted Sql string literal.
		/// </summary>
		private static string QuoteLiteral(string value)
		{
			if (value == null)
				return value;

			return value.Replace("'", "''");
		}
		
		/// <summary>
		/// When MakeDatabase is true, the database is first created over a connection with no
		/// initial catalog, because the database does not exist yet. Afterwards a connection to
		/// that database is opened and stored for Execute, which owns and disposes it.
		/// </summary>
		private  void ConnectToDatabase()
		{
			//First connected to get information about the database and server that will 
			//be looked up later
			String connectionString;
			
			SqlConnection connection = null;
			SqlCommand sqlCommand = null;

			if (m_MakeDatabase)
			{
				connectionString = GetConnectionString(false);

				try
				{
					connection = new SqlConnection(connectionString);
					connection.Open();
				
					sqlCommand = new System.Data.SqlClient.SqlCommand();
					// A large initial SIZE can take a long time to allocate, hence the long
					// timeout.
					sqlCommand.CommandTimeout = 9000;
					sqlCommand.Connection = connection;
				
					string dbFileSize = m_DatabaseSettings.DatabaseFileSize;
					string dbFileDirectory = m_DatabaseSettings.DatabaseFileDirectory;
					string logFileDirectory = m_DatabaseSettings.DatabaseLogFileDirectory;
					string dbCollation = m_DatabaseSettings.DatabaseCollation;
					string dbRecoveryMode = m_DatabaseSettings.DatabaseRecoveryMode;
					string defaultRecoveryMode = "SIMPLE";
					
					StringBuilder createDBScript = new StringBuilder();
					
					createDBScript.Append("CREATE DATABASE [" + QuoteIdentifier(m_DatabaseName) +"]");
					
					// The server is queried for its master file directory only when a size or a
					// directory is given, since these are the only parts that need a FILENAME.
					if (dbFileSize.Length != 0 || dbFileDirectory.Length != 0 || logFileDirectory.Length != 0)
					{
						ServerSettings svrSetting = new ServerSettings(sqlCommand);
					
						// A size with no data directory still writes a FILENAME, using the
						// server's default data directory.
						if (dbFileSize.Length != 0 || dbFileDirectory.Length != 0 )
						{
							createDBScript.Append("\r\n ON (");
							createDBScript.Append("NAME= [" + QuoteIdentifier(m_DatabaseName + DataPostfix) + "], ");
					
							// The size text is inserted as given, so a value such as "100MB" must
							// already be valid T-SQL.
							if (dbFileSize.Length != 0)
								createDBScript.Append("SIZE=" + dbFileSize + ", ");
					
							//Replace place parameters; an empty directory falls back to the server default
							string directory = svrSetting.SwitchDefaultToCurrentSettings(dbFileDirectory);
							//now use path.combine to make a file path
							createDBScript.Append("FILENAME='" + QuoteLiteral(Path.Combine(directory, m_DatabaseName + DataPlusExtPostfx)) + "'" );
							
							createDBScript.Append(")");
						}
					
						// With no log directory, no LOG ON clause is written and the server
						// chooses the log file.
						if (logFileDirectory.Length != 0)
						{
							createDBScript.Append("\r\n LOG ON (");
							createDBScript.Append("NAME= [" + QuoteIdentifier(m_DatabaseName + LogPostfix) + "], ");


							//There is supplied director. Sub in variable
							string directory = svrSetting.SwitchDefaultToCurrentSettings(logFileDirectory);
							//now use path.combine to make a file path
							createDBScript.Append("FILENAME='" + QuoteLiteral(Path.Combine(directory, m_DatabaseName + LogPlusExtPostfix)) + "'" );

							createDBScript.Append(")");
						}
					}

					// The collation text is appended without quoting, so it must be a valid
					// collation name.
					if (dbCollation.Length != 0)
						createDBScript.Append("\r\n COLLATE " + dbCollation );

					Console.Write(createDBScript.ToString());
					Console.WriteLine();
					
					sqlCommand.CommandText = createDBScript.ToString();
					sqlCommand.ExecuteNonQuery();

					//Recovery mode needs to be set as a spearate command
					if (dbRecoveryMode.Length != 0)
						defaultRecoveryMode = dbRecoveryMode;
				
					// If no recovery mode is set, SIMPLE is used, so a newly created database
					// always has its recovery mode set explicitly.
					sqlCommand.CommandText = "ALTER DATABASE [" + QuoteIdentifier(m_DatabaseName) +"]\r\n SET RECOVERY " + defaultRecoveryMode;
					sqlCommand.ExecuteNonQuery();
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

			//Open database connection
			connectionString = GetConnectionString(true);
			
			// If Open fails, the new connection is disposed before rethrowing, so it does not hold
			// resources.
			try
			{
				connection = new SqlConnection(connectionString);
				connection.Open();
				
			}
			catch
			{
				if (connection != null)
				{
					connection.Dispose();
				}
				
				throw;
			}
			
			sqlCommand = new System.Data.SqlClient.SqlCommand();
			sqlCommand.CommandTimeout = 6000;
			sqlCommand.Connection = connection;

			m_SqlConnection = connection;
			m_SqlCommand = sqlCommand;
		}

		#endregion

		#region Scripting and Execution Methods

		/// <summary>
		/// Statements run in the order the resource enumerates them, and each one is sent as a
		/// separate command. An exception, including cancellation, stops the run and leaves the
		/// statements already executed in place.
		/// </summary>
		public void Execute()
		{
			int i, SQLBatchCount, FireKey;
			SQLStatements sqlStatements;
			string eventMessage = string.Empty;
			OnStatus(new InstallStatusEventArgs("Running SQL script", 0));
			
			ConnectToDatabase();			
			string curdir = Directory.GetCurrentDirectory();			
			
			try
			{	
				sqlStatements = InstallerResource.GetSQLStatements();
				SQLBatchCount = sqlStatements.SchemaCount;
				// For example, 1500 statements give a key of 2, and 400 statements give a key of
				// 1.
				FireKey = GetEventFireKeyNumber(SQLBatchCount);

				eventMessage = "Running SQL Schema script";
				
				foreach (SQLStatement stmt in sqlStatements)
				{
					ExitIfCancelExecutionIsTrue();

					i = stmt.Index + 1;
					if (CheckAndFireStateEvent(i, FireKey, SQLBatchCount))
					{
						// This is the percentage completed. For example, statement index 749 of
						// 1500 gives i = 750 and reports 50.
						OnStatus(new InstallStatusEventArgs(eventMessage , 100 * i / SQLBatchCount));
					}

					ExecuteSQLCommand(stmt.SQL);
				}
			}
			finally
			{
				//clean up
				if (m_SqlConnection != null)
				{
					if (m_SqlConnection.State == ConnectionState.Open)
					{	
						m_SqlConnection.Close();
					}

					m_SqlConnection.Dispose();
				}
				
				if (m_SqlCommand != null)
				{
					m_SqlCommand.Dispose();
				}

				//restore working directory
				Directory.SetCurrentDirectory(curdir);
			}	
		}

		private bool CheckAndFireStateEvent(int CurrentIndex, int FireKey, int BatchCount)
		{
			if (BatchCount == 0)
				return false;

			// The event fires when the 1-based index is a multiple of FireKey. With FireKey 1, it
			// fires for every statement.
			return (CurrentIndex % FireKey).Equals(0);
		}

		private int GetEventFireKeyNumber(int SQLBatchCount)
		{
			// Integer division means any count under 600 gives 0 here.
			Int32 FireGenerator = SQLBatchCount / EventFireBlock; 
			
			if (FireGenerator.Equals(0))
				return 1;

			return FireGenerator;
		}

		#endregion
	}
}
