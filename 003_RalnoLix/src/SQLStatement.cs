namespace RalnoLix
{
	/// <summary>
	/// One batch of the install script and its place among all batches, counted from 0.
	/// </summary>
	internal class SQLStatement
	{
		private int m_Index;
		private string m_SQL;

		public SQLStatement(int index, string sql)
		{
			m_Index = index;
			m_SQL = sql;
		}

		public int Index
		{
			get { return m_Index; }
		}

		public string SQL
		{
			get { return m_SQL; }
		}
	}
}
