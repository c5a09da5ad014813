using System.Collections;

namespace RalnoLix
{
	/// <summary>
	/// The batches of every script file, in the order they run.
	/// </summary>
	internal class SQLStatements : IEnumerable
	{
		private ArrayList m_Statements = new ArrayList();

		public void Add(string sql)
		{
			m_Statements.Add(new SQLStatement(m_Statements.Count, sql));
		}

		/// <summary>
		/// Number of batches in all script files.
		/// </summary>
		public int SchemaCount
		{
			get { return m_Statements.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_Statements.GetEnumerator();
		}
	}
}
