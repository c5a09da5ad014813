using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SqlBuilder
{
	///<summary>
	/// Builds a SELECT statement over one table of a connection (an OLE DB connection string or an
	/// xsd file): the table's columns are listed as query fields, and the ones marked Output, under
	/// their aliases, make the statement. The statement text may also be edited by hand; it is
	/// built again only when the fields change.
	///</summary>
	public class SqlBuilderDialog : Form
	{
		private ComboBox _cmbTable = new ComboBox();
		private DataGridView _grid = new DataGridView();
		private TextBox _txtSql = new TextBox();
		private QueryFieldCollection _fields = new QueryFieldCollection();
		private string _conn = string.Empty;
		private DataSet _xsd;

		public SqlBuilderDialog()
		{
			Text = "Build Sql Statement";
			ClientSize = new System.Drawing.Size(480, 360);
			_cmbTable.Dock = DockStyle.Top;
			_cmbTable.DropDownStyle = ComboBoxStyle.DropDownList;
			_cmbTable.SelectedIndexChanged += new EventHandler(_cmbTable_SelectedIndexChanged);
			_grid.Dock = DockStyle.Fill;
			_grid.AllowUserToAddRows = false;
			_grid.AllowUserToDeleteRows = _fields.AllowRemove;
			_grid.CurrentCellDirtyStateChanged += delegate { _grid.CommitEdit(DataGridViewDataErrorContexts.Commit); };
			_grid.CellValueChanged += delegate { if (_fields.IsDirty) RefreshSql(); };
			_txtSql.Dock = DockStyle.Bottom;
			_txtSql.Multiline = true;
			_txtSql.Height = 80;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Right;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Dock = DockStyle.Right;
			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = ok.Height;
			buttons.Controls.AddRange(new Control[] { ok, cancel });
			Controls.AddRange(new Control[] { _grid, _txtSql, buttons, _cmbTable });
			AcceptButton = ok;
			CancelButton = cancel;
			_fields.IsDirty = false;
		}

		///<summary>The connection whose tables are offered.</summary>
		public string ConnectionString
		{
			get { return _conn; }
			set
			{
				_conn = value == null ? string.Empty : value;
				_xsd = null;
				_cmbTable.Items.Clear();
				if (_conn.IndexOf(';') < 0 && File.Exists(_conn))
				{
					_xsd = new DataSet();
					_xsd.ReadXmlSchema(_conn);
					foreach (DataTable dt in _xsd.Tables)
						_cmbTable.Items.Add(dt.TableName);
				}
				else if (_conn.Length > 0)
				{
					using (OleDbConnection conn = new OleDbConnection(_conn))
					{
						conn.Open();
						foreach (DataRow dr in conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null).Rows)
						{
							string type = dr["TABLE_TYPE"].ToString().ToUpper();
							if (type == "TABLE" || type == "VIEW" || type == "LINK")
								_cmbTable.Items.Add(dr["TABLE_NAME"].ToString());
						}
					}
				}
			}
		}

		///<summary>
		/// The statement. Set to a table name of the connection, the table's fields are listed;
		/// any other text is kept as it is until a table is chosen.
		///</summary>
		public string Sql
		{
			get
			{
				if (_fields.IsDirty)
					RefreshSql();
				return _txtSql.Text;
			}
			set
			{
				if (value != null && _cmbTable.Items.Contains(value))
				{
					_cmbTable.SelectedItem = value;
					return;
				}
				_txtSql.Text = value;
			}
		}

		///<summary>The fields of the chosen table.</summary>
		public QueryFieldCollection Fields
		{
			get { return _fields; }
		}

		private void _cmbTable_SelectedIndexChanged(object sender, EventArgs e)
		{
			string table = (string)_cmbTable.SelectedItem;
			DataTable dt = _xsd != null ? _xsd.Tables[table] : null;
			if (dt == null)
			{
				dt = new DataTable(table);
				using (OleDbDataAdapter da = new OleDbDataAdapter("SELECT * FROM " + Quote(table), _conn))
				{
					da.FillSchema(dt, SchemaType.Source);
				}
			}
			_fields.Clear();
			foreach (DataColumn dc in dt.Columns)
				_fields.Add(dc);
			_grid.DataSource = null;
			_grid.DataSource = _fields;
			foreach (DataGridViewColumn col in _grid.Columns)
				col.SortMode = _fields.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			RefreshSql();
		}

		// builds the statement from the fields and takes a snapshot of them
		private void RefreshSql()
		{
			StringBuilder sb = new StringBuilder();
			foreach (QueryField qf in _fields)
			{
				if (!qf.Output)
					continue;
				sb.Append(sb.Length == 0 ? "SELECT " : ", ").Append(Quote(qf.Column));
				if (qf.Alias.Length > 0)
					sb.Append(" AS ").Append(Quote(qf.Alias));
			}
			if (sb.Length == 0)
				sb.Append("SELECT *");
			_txtSql.Text = sb.Append(" FROM ").Append(Quote((string)_cmbTable.SelectedItem)).ToString();
			_fields.IsDirty = false;
		}

		private static string Quote(string name)
		{
			return "[" + name.Replace("]", "]]") + "]";
		}
	}
}
