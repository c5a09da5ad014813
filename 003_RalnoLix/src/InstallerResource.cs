using System.Resources;

namespace RalnoLix
{
	/// <summary>
	/// The installer's own data embedded in this assembly: its properties and its SQL scripts.
	/// </summary>
	internal class InstallerResource
	{
		private static ResourceManager m_Properties = new ResourceManager("RalnoLix.InstallerProperties", typeof(InstallerResource).Assembly);

		/// <summary>
		/// Returns null for a property that is not there.
		/// </summary>
		public static string GetInstallerProperty(string name)
		{
			return m_Properties.GetString(name);
		}

		/// <summary>
		/// Reads every batch of every script file, files and batches both counted from 1.
		/// </summary>
		public static SQLStatements GetSQLStatements()
		{
			SQLStatements statements = new SQLStatements();
			AssemblyResManager resManager = new AssemblyResManager();
			resManager.LoadDll(0);
			try
			{
				int fileCount = resManager.GetFileCount();
				for (int fileIndex = 1; fileIndex <= fileCount; fileIndex++)
				{
					int batchCount = resManager.GetBatchCount(fileIndex);
					for (int batchIndex = 1; batchIndex <= batchCount; batchIndex++)
					{
						statements.Add(resManager.GetSQLExecBlock(batchIndex));
					}
				}
			}
			finally
			{
				resManager.Reset();
			}
			return statements;
		}
	}
}
