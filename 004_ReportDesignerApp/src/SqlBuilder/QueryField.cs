using System.Data;

namespace SqlBuilder
{
	///<summary>A column of a query: whether it is output and under which alias.</summary>
	public class QueryField
	{
		///<summary>The collection holding this field, set when it is added.</summary>
		internal QueryFieldCollection _coll;
		private string _column;
		private string _alias = string.Empty;
		private bool _output = true;
		private bool _dirty = true;

		public QueryField(DataColumn column)
		{
			_column = column.ColumnName;
		}

		public string Column
		{
			get { return _column; }
		}
		public string Alias
		{
			get { return _alias; }
			set { _alias = value == null ? string.Empty : value; _dirty = true; }
		}
		public bool Output
		{
			get { return _output; }
			set { _output = value; _dirty = true; }
		}

		///<summary>True when a setting changed since the flag was last cleared.</summary>
		internal bool IsDirty
		{
			get { return _dirty; }
			set { _dirty = value; }
		}

		///<summary>Hash over the settings, so a changed field gives another checksum.</summary>
		public override int GetHashCode()
		{
			return (_column + " " + _alias).GetHashCode() ^ (_output ? 1 : 0);
		}
	}
}
