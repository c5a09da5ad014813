/*
 * Keeps a query's fields, links each one back to this collection on Add, and tracks whether the
 * set has changed since it was marked clean.
 */
using System.Data;

namespace SqlBuilder
{
	///<summary>Maintains a collection of query fields.</summary>
	public class QueryFieldCollection : BindingArrayList
	{
		internal QueryFieldCollection()
			: base("Query Fields", typeof(QueryField))
		{
			AllowRemove = true;
			AllowSort = false;
		}

		public new int Add(QueryField value)
		{
			value._coll = this;
			return base.Add(value);
		}
		public int Add(DataColumn value)
		{
			return Add(new QueryField(value));
		}

		private int _chksum = -1;
		internal bool IsDirty
		{
			get
			{
				// -1 means never marked clean. Otherwise the checksum multiplies by (1 + hash) for
				// each field: hashes 2 and 3 give 1→3→12. Adding or removing fields usually
				// changes it; reordering them does not.
				if (_chksum == -1) 
					return true;
				int chksum = 1;
				foreach (QueryField qf in this)
				{
					if (qf.IsDirty)
						return true;
					chksum += (qf.GetHashCode() * chksum);
				}
				return chksum != _chksum;
			}
			set
			{
				// Setting true only resets the sentinel; setting false clears every field's flag
				// and records the current checksum.
				if (value)
				{
					_chksum = -1;
					return;
				}
				int chksum = 1;
				foreach (QueryField qf in this)
				{
					qf.IsDirty = value;
					chksum += (qf.GetHashCode() * chksum);
				}
				_chksum = chksum;
			}
		}
	}
}
