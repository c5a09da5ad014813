// Stand-in for the outside DBGhost.Uitls.SqlEnumerator (spelt as its callers spell it), which cannot
// be had: only what the installer calls.
using System.Collections;
using System.Data.SqlClient;

namespace DBGhost.Uitls
{
	/// <summary>
	/// Lists SQL Servers and the databases on one of them.
	/// </summary>
	public class SqlEnumerator
	{
		/// <summary>
		/// Finding servers on the network is not available under Mono, so the list is empty and the
		/// server name is typed in.
		/// </summary>
		public static string[] GetServers()
		{
			return new string[0];
		}

		/// <summary>
		/// Asks the server for the names of its databases.
		/// </summary>
		public static ArrayList GetDatabases(string serverName, bool integratedSecurity, string userName, string password)
		{
			SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder();
			connectionString.DataSource = serverName;
			connectionString.IntegratedSecurity = integratedSecurity;
			if (!integratedSecurity)
			{
				connectionString.UserID = userName;
				connectionString.Password = password;
			}
			connectionString.Pooling = false;

			ArrayList databases = new ArrayList();
			using (SqlConnection connection = new SqlConnection(connectionString.ToString()))
			using (SqlCommand command = new SqlCommand("select name from master.dbo.sysdatabases", connection))
			{
				connection.Open();
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
						databases.Add(reader.GetString(0));
				}
			}
			return databases;
		}
	}
}
