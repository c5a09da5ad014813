/*
 * A Windows Forms user control for choosing a report's data source in one of three ways: a table
 * from XML schema DataSets passed in through DataSchema (Data Objects tab), a table, view or
 * stored procedure listed from an OLE DB connection, or a free SQL statement (Connections tab).
 * Assigning ConnectionString drives the flow: it picks the tab, calls GetTableList to fill the
 * tables tree, and reorders or prunes the recent-connections combo, which is saved through
 * AppSettings. RecordSource reads back whichever choice is active, passing procedure names through
 * BuildParameters when parameter metadata was read. Its setter looks up nodes in trees that
 * ConnectionString and DataSchema fill, so it finds them only after those are set.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ReportDesignerApp.Util
{
	/// <summary>
	/// DataSource picker control. Shows recordsets from 
	/// DataSchema property and Sql server tables filling in 
	/// the ConnectionString property.
	/// </summary>
	public class DataSourcePicker : System.Windows.Forms.UserControl
	{private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip _ttip;
        private System.Windows.Forms.TabControl _tab;
        private System.Windows.Forms.TabPage tbConnections;
        private System.Windows.Forms.TabPage tbObjects;
        private System.Windows.Forms.Label _label;
        private System.Windows.Forms.RadioButton _btnTables;
        private System.Windows.Forms.ComboBox _cmbConn;
        private System.Windows.Forms.Button _btnConn;
        private System.Windows.Forms.RadioButton _btnSQL;
        private System.Windows.Forms.TreeView _treeTables;
        private System.Windows.Forms.Button _btnXSD;
        private System.Windows.Forms.TreeView _treeObjects;
		private System.Windows.Forms.ImageList _img;
		private System.Windows.Forms.Panel _panelRS;
		private System.Windows.Forms.Panel _panelConn;
		private System.Windows.Forms.TextBox _txtSql;
		private System.Windows.Forms.Button _btnWizard;
		private System.Windows.Forms.CheckBox _chkWrap;

		// fields:
		string _conn;
		/// <summary>
		/// Procedure parameter rows read by the last OLE DB listing in GetTableList, which resets
		/// this to null before each such listing; RecordSource uses it to expand procedure names.
		/// </summary>
		DataTable _dtParms;
		/// <summary>
		/// Values are DataSets shown in the objects tree; the ConnectionString setter checks its
		/// keys to decide whether a string names a schema rather than a database.
		/// </summary>
		Hashtable _htSchema;

		// constants:
		const int MRU_MAX =  10;
		const int CTL_SIZEX = 390;
		const int CTL_SIZEY = 270;
		const string PROC_DEF = "PROCEDURE_DEFINITION";
		/// <summary>
		/// One shared format for drawing every combo item, so long connection strings are cut with
		/// a path-style ellipsis instead of running past the item.
		/// </summary>
		static StringFormat _fmt;

		// static constructor:
		static DataSourcePicker()
		{
			_fmt = new StringFormat(StringFormat.GenericTypographic);
			_fmt.Trimming = StringTrimming.EllipsisPath;
		}

		// ** ctor

		/// <summary>
		/// Initializes a new instance the <see cref="DataSourcePicker"/> class.
		/// </summary>
		public DataSourcePicker()
		{
			// init fonts/params
			InitializeComponent();

			// load connection strings
			LoadMRU();
		}

		// ** properties

		/// <summary>
		/// Gets or sets a string that represents the connection to the 
		/// source data that the datasource control will retrieve data from. 
		/// </summary>
		/// <value>Connection string.</value>
		[DefaultValue("")]
		public string ConnectionString
		{
			// When the Data Objects tab is active and a table node is chosen, the parent node's
			// text is returned, which is the DataSet name and not a database connection string.
			get
			{
				// data source selected in the data objects tab?
				if (_tab.SelectedTab == tbObjects)
				{
					TreeNode tn = _treeObjects.SelectedNode;
					if (tn != null && tn.Tag is DataTable)
					{
						return tn.Parent.Text;
					}
				}

				// return connection string selected in connections list (or empty string)
				if (_conn == null)
				{
					return string.Empty;
				}
				else
				{
					return _conn;
				}
			}
			set
			{
				// sanity
				if (value == null) value = string.Empty;
				// Null and empty are made equal here, so the early return below also catches
				// repeated clears and repeated assignment of the same text from the combo's two
				// events, and no second table listing runs.
				if (_conn == null) _conn = string.Empty;
				if (_conn == value)
				{
					return;
				}
				_conn = value;

				// is this an xml connection strong?
				if (_htSchema != null && value != null && _htSchema.Contains(value))
				{
					// A schema key needs no database listing, so the rest of the setter is
					// skipped.
					tbObjects.Select();
					return;
				}
				else
				{
					tbConnections.Select();
				}

				// set new connection string
				_cmbConn.Text = value;
				if (_conn == null || _conn.Length == 0)
				{
					return;
				}

				// load the list of tables and recently used connections
				_treeTables.Nodes.Clear();
				// The wait cursor covers GetTableList, which opens a database connection and can
				// block the UI thread.
				this.Cursor = Cursors.WaitCursor;
				bool success = GetTableList(_conn);
				this.Cursor = Cursors.Default;

				// success: update our recent connections list
				IList ml = _cmbConn.Items;
				if (success)
				{
					if (ml.Contains(_conn))
					{
						// Already listed: move it to the top unless the drop-down is open. For
						// example [A, B, C] with B succeeding becomes [B, A, C], is saved, and
						// index 0 is selected; any selection event this raises re-enters the
						// setter with the same text and stops at the equality check.
						if (ml.IndexOf(_conn) > 0 
							&& !_cmbConn.DroppedDown)
						{
							ml.Remove(_conn);
							ml.Insert(0, _conn);
							SaveMRU();
							_cmbConn.SelectedIndex = 0;
						}
					}
					else
					{
						// A new working connection goes to the top of the recent list.
						ml.Insert(0, _conn);
						SaveMRU();
					}
				}
				else
				{
					// failure: remove the connection from our MRU
					if (ml.Contains(_conn))
					{
						// A connection that failed to list its schema is dropped from the recent
						// list so it is not offered again.
						ml.Remove(_conn);
						SaveMRU();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the database object that represents the
		/// source data that the datasource control will retrieve data from. 
		/// </summary>
        [DefaultValue("")]
	    public string RecordSource
		{
			// The order of checks sets the priority: a schema table in the objects tab, then SQL
			// text when Sql Statement is checked, then the selected tables-tree node, else null.
			get
			{
				// data source selected in the data objects tab?
				if (_tab.SelectedTab == tbObjects)
				{
					TreeNode tn = _treeObjects.SelectedNode;
					if (tn != null && tn.Tag is DataTable)
					{
						return tn.Text;
					}
				}

				// which tab is selected?
				if (_btnSQL.Checked)
				{
					return _txtSql.Text;
				}
				else
				{
					// data from tables list?
					TreeNode tn = _treeTables.SelectedNode;
					if (tn != null)
					{
						string rs = tn.Text;
						if (_dtParms != null)
						{
							// Only names ending in a ';' suffix that have matching parameter rows
							// are changed; others come back as they were.
							rs = BuildParameters(rs, _dtParms);
						}
						return rs;
					}
				}

				// error
        		return null;
			}
			// The objects tree is searched under the node named like the current connection
			// string, so this only matches when a DataSet node's text equals _conn.
			set
			{
				// try to initialize tableview
				TreeNode tn = FindNode(_conn, _treeObjects.Nodes);

				// found connection (is an xml file)?
				if (tn != null)
				{
					// found recordset?
					tn = FindNode(value, tn.Nodes);
					if (tn != null)
					{
						_treeObjects.SelectedNode = tn;
						_treeObjects.Focus();
						tn.EnsureVisible();
						return;
					}
				}

				// is this recordset in the tables list?
				tn = FindNode(value, _treeTables.Nodes);
				if (tn != null)
				{
					_btnTables.Checked = true;
					_treeTables.SelectedNode = tn;
					_treeTables.Focus();
					tn.EnsureVisible();
					return;
				}

				// if not, assume it is a (complex) sql expression
				_btnSQL.Checked = true;
				_txtSql.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the Hashtable that contains the XML schemas to use to populate the
		/// <see cref="DataSourcePicker"/> control user interface.
		/// </summary>
		/// <remarks>
		/// The values in the hashtable are <see cref="DataSet"/> objects, which can be
		/// obtained from XML schema files using DataSet.ReadXmlSchema.
		/// </remarks>
		[DefaultValue(null)]
		public Hashtable DataSchema
		{
			get { return _htSchema; }
			set
			{
				// clear tableview
				_htSchema = value;
				// The tree is rebuilt from scratch on every assignment, so earlier DataSet nodes
				// never linger.
				_treeObjects.Nodes.Clear();

				// sanity
				if (_htSchema == null)
				{
					return;
				}

				// add xsd files to our tree
				foreach (DataSet xsd in _htSchema.Values)
				{
					// Image 4 marks DataSet nodes; table nodes under them keep the tree's default
					// image.
					TreeNode xsdNode = new TreeNode(xsd.DataSetName, 4, 4);
					_treeObjects.Nodes.Add(xsdNode);
					foreach (DataTable dt in xsd.Tables)
					{
						TreeNode tn = new TreeNode(dt.TableName);
						// The DataTable tag is what ConnectionString, RecordSource and Recordset
						// test to tell a table node from a DataSet node.
						tn.Tag = dt;
						xsdNode.Nodes.Add(tn);
					}
				}

				// repaint tree
				_treeObjects.Invalidate();
			}
		}

		/// <summary>
		/// Gets the selected xml datatable.
		/// </summary>
		public DataTable Recordset
		{
			get
			{
				// The objects tree is read whichever tab is showing; a DataSet node yields null
				// because its tag is not a DataTable.
				TreeNode tn = _treeObjects.SelectedNode;
				if (tn == null)
				{
					return null;
				}
				else
				{
					return tn.Tag as DataTable;
				}
			}
		}

		// ** event handlers

        void _tree_DoubleClick(object sender, EventArgs e)
        {
            TreeView tv = sender as TreeView;
            // Only leaf nodes raise the control's DoubleClick, so double-clicking a group node to
            // expand it is not taken as a pick.
            if (tv != null && tv.SelectedNode != null && tv.SelectedNode.Nodes.Count == 0)
            {
                OnDoubleClick(e);
            }
        }
        void _btnConn_Click(object sender, System.EventArgs e)
        {
            string current = ConnectionString;

            // set initial connection string
            if (current == null || current.Length == 0 || current.ToLower().IndexOf("provider=") < 0)
            {
                current = "Provider=SQLOLEDB.1;";
            }

            // prompt for new connection string
            ConnectionString = PromptConnectionString(current);
        }
        void _cmbConn_DrawItem(object sender, DrawItemEventArgs e)
        {
            Brush brush = 
                (e.State & DrawItemState.Selected) == 0 
                ? SystemBrushes.WindowText
                : SystemBrushes.HighlightText;
            // Index is -1 when painting the edit portion with no item chosen, hence the empty
            // text.
            string text = e.Index < 0 ? string.Empty : (string) _cmbConn.Items[e.Index];
            e.DrawBackground();
            e.Graphics.DrawString(text, _cmbConn.Font, brush, e.Bounds, _fmt);
            e.DrawFocusRectangle();
        }
        /// <summary>
        /// Wired only to the Sql Statement button; the two radio buttons share a panel, so toggling
        /// one flips the other and testing _btnTables.Checked covers both directions.
        /// </summary>
        void _btnTables_CheckedChanged(object sender, System.EventArgs e)
        {
            // hide sql textbox
            if (_btnTables.Checked)
            {
                _txtSql.Visible = _chkWrap.Visible = false;
                _txtSql.Dock = DockStyle.None;
                // Docking is swapped along with visibility so whichever control is shown fills the
                // space under the radio panel.
                _treeTables.Dock = DockStyle.Fill;
                _treeTables.Visible = true;
                _treeTables.BringToFront();
                _treeTables.Focus();
                return;
            }

            // show sql textbox
            _treeTables.Visible = false;
            _treeTables.Dock = DockStyle.None;
            _txtSql.Dock = DockStyle.Fill;
            _txtSql.Visible = _chkWrap.Visible = true;
            _txtSql.BringToFront();
            _txtSql.Focus();
        }
        void _btnXSD_Click(object sender, System.EventArgs e)
        {
            // select file
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DereferenceLinks = true;
                dlg.DefaultExt = "xsd";
                dlg.Title = "Select Xml Schema Definition File";
                dlg.Filter = "Xsd Data Files (*.xsd)|*.xsd|Xml Data Files (*.xml)|*.xml|All Files|*.*";
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // load file
                try
                {
                    DataSet ds = new DataSet();
                    // The schema is read only to prove the file parses; the setter then passes the
                    // path to GetTableList, which reads it again as an XML source because it has
                    // no ';'.
                    ds.ReadXmlSchema(dlg.FileName);
                    ConnectionString = dlg.FileName;
                    return;
                }
                catch {}
                Warning(string.Format("Failed to load schema from '{0}'", dlg.FileName));
            }
        }

        /// <summary>
        /// Pick up connection string changes coming from 
        /// the connections combo box.
        /// </summary>
        void _cmbConn_SelectedValueChanged(object sender, EventArgs e)
        {
            // This and the Validating handler can both fire for one edit; the setter's equality
            // check keeps the second from reloading.
            ConnectionString = _cmbConn.Text;
        }

        /// <summary>
        /// Pick up connection string changes coming from 
        /// the connections textbox.
        /// </summary>
        void _cmbConn_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ConnectionString = _cmbConn.Text;
        }

		void _btnWizard_Click(object sender, System.EventArgs e)
		{
			// If reading the current connection or SQL throws, the dialog is never shown.
			using (SqlBuilder.SqlBuilderDialog dlg = new SqlBuilder.SqlBuilderDialog())
			{
				// initialize builder with current connection and sql
				try
				{
					Cursor = Cursors.WaitCursor;
					dlg.ConnectionString = ConnectionString;
					dlg.Sql = RecordSource;
				}
				catch
				{
					return;
				}
				finally
				{
					Cursor = Cursors.Default;
				}

				// show dialog
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// The connection is applied first because its setter may rebuild the tables
					// tree; SQL mode and text are set after so they are not overwritten.
					ConnectionString = dlg.ConnectionString;
					_btnSQL.Checked = true;
					_txtSql.Text = dlg.Sql; 
				}
			}
		}
		void _chkWrap_CheckedChanged(object sender, System.EventArgs e)
		{
			_txtSql.WordWrap = _chkWrap.Checked;
		}

        // ** implementation

		/// <summary>
		/// Follow system steps to construct a connection string.
		/// </summary>
		/// <param name="initial">Initial connection string</param>
		/// <returns>Requested connection string</returns>
		string PromptConnectionString(string initial)
		{
			bool ok = false;
			ADODB.Connection ac = null;
			MSDASC.DataLinksClass dl = null;
			try
			{
                this.Cursor = Cursors.WaitCursor;
                // DataLinks is the COM connection-string editor; it edits the ADO Connection
                // handed to PromptEdit, and ok is true only when the user confirms.
                dl = new MSDASC.DataLinksClass();
				ac = new ADODB.ConnectionClass();
				if (dl == null || ac == null)
				{
					throw new ApplicationException(@"Failed to create DataLinks.\r\nPlease check that oledb32.dll is properly installed and registered.(the usual location is \Program Files\Common Files\System\Ole DB\oledb32.dll).");
				}

				// set initial connection string
				if (initial != null)
				{
					ac.ConnectionString = initial;
				}

				// prompt for connection string
				object obj = ac;
				// Handing over this control's window handle lets the dialog show as its owned
				// window.
				dl.hWnd = this.Handle.ToInt32();
				ok = dl.PromptEdit(ref obj);
			}
			catch(Exception e)
			{
				Warning("Cannot build connection string because:\r\n" + e.Message);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
			// On cancel or error the picker's current connection string comes back, so the caller's
			// setter sees no change.
			return ok ? ac.ConnectionString : ConnectionString;
		}

		// get data schema for a given connection string
		bool GetTableList(string connString)
		{
			// default return value
			bool rtn = true;

			// convert odbc connections
			connString = TranslateConnectionString(connString);

			// add connection string to strings list
			TreeNodeCollection tnc = _treeTables.Nodes;
			// Group nodes below are added to this collection only when their first child appears,
			// so empty categories never show.
			tnc.Clear();

			// build tree nodes
			TreeNode tableNode = new TreeNode("Tables", 0, 0);
			TreeNode viewNode  = new TreeNode("Views", 1, 1);
			TreeNode spNode    = new TreeNode("Stored Procedures",2,2);
			TreeNode tn;

			// special case: XML datasource (no ';' in connection string)
			if (connString.IndexOf(';') < 0 && System.IO.File.Exists(connString))
			{
				try
				{
					DataSet xsd = new DataSet();
					xsd.ReadXmlSchema(connString);
					foreach (DataTable dt in xsd.Tables)
					{
						tn = new TreeNode(dt.TableName);
						if (!tnc.Contains(tableNode))
						{
							tnc.Add(tableNode);
						}
						tableNode.Nodes.Add(tn);
					}
					_treeTables.Invalidate();
					_btnTables.Checked = true;
					// SQL mode is disabled for XML sources, and true is returned without touching
					// _dtParms.
					_btnSQL.Enabled = false;
					return rtn;
				}
				catch {}
			}

			// normal case: Open a SQL connection and get the list of tables from it
			_btnSQL.Enabled = true;
			_dtParms = null;
			System.Data.OleDb.OleDbConnection connection = null;
			try
			{
				// open connection
				connection = new System.Data.OleDb.OleDbConnection(connString);
				connection.Open();

				// Table and views
				DataTable dt = connection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);
				foreach (DataRow dr in dt.Rows)
				{
					string strType = dr["TABLE_TYPE"].ToString().ToUpper();
					// LINK entries are filed with tables; any other type, such as system tables,
					// is skipped.
					if (strType == "TABLE" || strType == "VIEW" || strType == "LINK")
					{
						string strName = dr["TABLE_NAME"].ToString();
						tn = new TreeNode(strName);
						tn.Tag = dr;

						if (strType == "VIEW")
						{
							if (!tnc.Contains(viewNode))
							{
								tnc.Add(viewNode);
							}
							viewNode.Nodes.Add(tn);
						}
						else //table
						{
							if (!tnc.Contains(tableNode))
							{
								tnc.Add(tableNode);
							}
							tableNode.Nodes.Add(tn);
						}

						// set images
						tn.ImageIndex = tn.Parent.ImageIndex;
						tn.SelectedImageIndex = tn.ImageIndex;
					}
				}

				// Stored procedures
				dt = connection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Procedures, null);
				foreach (DataRow dr in dt.Rows)
				{
					string strSpName = dr["PROCEDURE_NAME"].ToString();
					// Names starting with '~' or 'dt_' are left out of the procedure list.
					if (!strSpName.StartsWith("~") && !strSpName.StartsWith("dt_"))
					{
						if (!tnc.Contains(spNode))
						{
							tnc.Add(spNode);
						}
						tn = new TreeNode(strSpName);
						tn.Tag = dr;
						spNode.Nodes.Add(tn);

						// set images
						tn.ImageIndex = tn.Parent.ImageIndex;
						tn.SelectedImageIndex = tn.ImageIndex;
					}
				}

				// Save parameters, if available
				try
				{					
					// Parameter metadata is skipped for Jet connections; any failure here just
					// leaves _dtParms null without failing the listing.
					if (connection.ConnectionString.IndexOf("Microsoft.Jet") < 0)
					{
						_dtParms = connection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Procedure_Parameters, null);
					}
				}
				catch {}

				// close connection
				connection.Close();
			}
			catch (Exception x) // something went wrong
			{
				Warning("Cannot get schema for this connection because:\r\n" + x.Message);
				// Returning false makes the ConnectionString setter remove this string from the
				// recent list.
				rtn = false;
			}

			// make sure connection is closed
			if (connection != null && connection.State != ConnectionState.Closed)
			{
				// Reached after the catch as well, so a connection opened before an exception is
				// still closed.
				connection.Close();
			}

			// repaint tree
			_treeTables.Invalidate();
			return rtn;
		}

		/// <summary>
		/// Some ODBC connections won't work if they're
		/// given as is, but if you add a nonexistent username/password...
		/// </summary>
		/// <param name="connString"></param>
		/// <returns></returns>
		static string TranslateConnectionString(string connString)
		{
			// Only MSDASQL strings change. For "Provider=MSDASQL;Data Source=Sales" the DSN Sales
			// is looked up under software\odbc\odbc.ini\Sales, first in the machine hive and then
			// the user hive; anything not found comes back unchanged.
			if (connString.ToLower().IndexOf("provider=msdasql") < 0)
			{
				return connString;
			}
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(
				connString, @"Data Source=(?<ds>[^;]+)",
				System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			string dsn = m.Groups["ds"].Value;
			if (dsn == null || dsn.Length == 0)
			{
				return connString;
			}
			string dsnLocation = @"software\odbc\odbc.ini\" + dsn;
			using (Microsoft.Win32.RegistryKey lm = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(dsnLocation))
			{
				if (lm != null)
				{
					return TranslateConnectionString(connString, lm);
				}
			}
			using (Microsoft.Win32.RegistryKey hkcu = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(dsnLocation))
			{
				if (hkcu != null)
				{
					return TranslateConnectionString(connString, hkcu);
				}
			}
			return connString;
		}
		static string TranslateConnectionString(string connString, Microsoft.Win32.RegistryKey key)
		{
			// A Jet driver whose dbq ends in .mdb becomes a Jet OLE DB string on that file; a SQL
			// Server driver with both server and database becomes a SQLOLEDB string, so server S1
			// and database Db give "...Initial Catalog=Db;Data Source=S1". Anything else returns
			// the input.
			string driver = key.GetValue("driver") as string;
			if (driver != null && driver.ToLower().IndexOf("odbcjt") > -1)
			{
				string dbq = key.GetValue("dbq") as string;
				if (dbq != null && dbq.ToLower().EndsWith(".mdb"))
				{	
					return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbq + ";";
				}
			}
			if (driver != null && driver.ToLower().IndexOf("sqlsrv") > -1)
			{
				string server   = key.GetValue("server")   as string;
				string database = key.GetValue("database") as string;
				if (server != null && server.Length > 0 && database != null && database.Length > 0)
				{
					string connStringTemplate
						= "Provider=SQLOLEDB.1;Integrated Security=SSPI;Persist Security Info=False;Initial Catalog={0};Data Source={1}";
					return string.Format(connStringTemplate, database, server);
				}
			}
			return connString;
		}

		// build parameter declarations
		string BuildParameters(string rs, DataTable parms)
		{
			// get parameters for this procedure
			DataView dv = parms.DefaultView;
			// The row filter is built from the full name, suffix included, with single quotes
			// doubled so names containing quotes still parse.
			dv.RowFilter = string.Format(
				"PROCEDURE_NAME = '{0}' AND PARAMETER_NAME <> 'RETURN_VALUE' AND PARAMETER_NAME <> '@RETURN_VALUE'", rs.Replace("'", "''"));

			// if this is not stored procedure, return normally
			int iSemiCol = rs.LastIndexOf(';');
			if (iSemiCol > -1)
			{
				rs = rs.Substring(0, iSemiCol);
			}
			if (dv.Count == 0 || iSemiCol < 0)
			{
				return rs;
			}

			// add brackets for sql server procedures with embedded spaces
			if (rs.IndexOf(' ') > -1)
			{
				rs = string.Format("[{0}]", rs);
			}

			// build parameter string from dataview
			string stProc = "PARAMETERS";
			rs += "(";
			// Example: "GetOrders;1" with @CustId of type int and @From of type datetime gives
			// "PARAMETERS CustId int 0,  From date '1/1/2001';\r\nGetOrders(CustId, From)". Names
			// lose their '@', and types containing "date" or "char" (case-sensitive) map to date
			// or string, anything else to int with default 0.
			for (int i = 0; i < dv.Count; i++)
			{
				DataRowView dr = dv[i];
				string me = dr["PARAMETER_NAME"] as string;
				if (me.StartsWith("@"))
				{
					me = me.Substring(1);
				}
				if (me.ToUpper() == "RETURN_VALUE")
				{
					continue;
				}
				string ty = dr["TYPE_NAME"] as string;
				string va = "''";
				if (ty.IndexOf("date") > -1) 
				{ 
					ty = "date";
					va = "'1/1/2001'";
				}
				else if (ty.IndexOf("char") > -1) 
				{
					ty = "string";
				}
				else 
				{ 
					ty = "int";
					va = "0";
				}
				stProc += string.Format(" {0} {1} {2}{3}", me, ty, va, i == dv.Count -1 ? ";\r\n" : ", ");
				rs     += string.Format("{0}{1}",          me,         i == dv.Count -1 ? ")"    : ", ");
			}
			return stProc + rs;
		}

		// recursive FindNode by string
		TreeNode FindNode(string value, TreeNodeCollection nodes)
		{
			foreach (TreeNode tn in nodes)
			{
				// Exact, case-sensitive match, searched depth first; the first node found wins.
				if (string.Compare(tn.Text, value, false) == 0)
				{
					return tn;
				}
				if (tn.Nodes != null)
				{
					TreeNode fn = FindNode(value, tn.Nodes);
					if (fn != null)
					{
						return fn;
					}
				}
			}
			return null;
		}

		// read/write MRU from/to application settings
		void LoadMRU()
		{
			_cmbConn.Items.Clear();
			foreach (string s in AppSettings.LoadList("recentconnections"))
			{
				// Duplicates in the saved list are skipped so each connection appears once.
				if (!_cmbConn.Items.Contains(s))
				{
					_cmbConn.Items.Add(s);
				}
			}
		}
		void SaveMRU()
		{
			// The whole combo list is written back, so its order is the saved recent order.
			AppSettings.SaveList("recentconnections", _cmbConn.Items, true);
		}

		// generic warning
		void Warning(string msg)
		{
			MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		// ** overrides

		protected override void OnLoad(EventArgs e)
		{
			// adjust sizes based on system parameters
			_panelConn.Height = _cmbConn.Height;

			// remove objects tab if no schema is defined at design time
			if (_htSchema == null || _htSchema.Count == 0)
			{
				// Without schemas the objects tab is removed and the strip drawn flat;
				// OnSizeChanged is called at once so the header is hidden before the first resize.
				_tab.SelectedTab = tbConnections;
				_tab.TabPages.Remove(tbObjects); 
				_tab.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
				OnSizeChanged(EventArgs.Empty);
			}
			else
			{
				_tab.Appearance = System.Windows.Forms.TabAppearance.Normal;
			}
			return;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The tab control is undocked and raised by the strip height plus 3, hiding the lone
			// tab's header. With ItemSize.Height 18 and a 400x264 client area, the bounds become y
			// -21, height 285.
			if (!this.DesignMode && _tab.Appearance == TabAppearance.FlatButtons)
			{
				Rectangle rc = this.ClientRectangle;
				int hTab = _tab.ItemSize.Height + 3;				
				rc.Y -= hTab;
				rc.Height += hTab;
				_tab.Dock = DockStyle.None;
				_tab.Bounds = rc;
			}
			return;
		}

		#region Generated code
		/// <summary>
		/// Sets up the controls and images; image indexes 0 to 5 are the ones the tree and button
		/// code use.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourcePicker));
			this._img = new System.Windows.Forms.ImageList(this.components);
			this._ttip = new System.Windows.Forms.ToolTip(this.components);
			this._btnConn = new System.Windows.Forms.Button();
			this._btnXSD = new System.Windows.Forms.Button();
			this._btnWizard = new System.Windows.Forms.Button();
			this._tab = new System.Windows.Forms.TabControl();
			this.tbObjects = new System.Windows.Forms.TabPage();
			this._treeObjects = new System.Windows.Forms.TreeView();
			this.tbConnections = new System.Windows.Forms.TabPage();
			this._txtSql = new System.Windows.Forms.TextBox();
			this._treeTables = new System.Windows.Forms.TreeView();
			this._panelRS = new System.Windows.Forms.Panel();
			this._chkWrap = new System.Windows.Forms.CheckBox();
			this._btnSQL = new System.Windows.Forms.RadioButton();
			this._btnTables = new System.Windows.Forms.RadioButton();
			this._panelConn = new System.Windows.Forms.Panel();
			this._cmbConn = new System.Windows.Forms.ComboBox();
			this._label = new System.Windows.Forms.Label();
			this._tab.SuspendLayout();
			this.tbObjects.SuspendLayout();
			this.tbConnections.SuspendLayout();
			this._panelRS.SuspendLayout();
			this._panelConn.SuspendLayout();
			this.SuspendLayout();
			// 
			// _img
			// 
			this._img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_img.ImageStream")));
			this._img.TransparentColor = System.Drawing.Color.Red;
			this._img.Images.SetKeyName(0, "");
			this._img.Images.SetKeyName(1, "");
			this._img.Images.SetKeyName(2, "");
			this._img.Images.SetKeyName(3, "");
			this._img.Images.SetKeyName(4, "");
			this._img.Images.SetKeyName(5, "");
			// 
			// _btnConn
			// 
			this._btnConn.Dock = System.Windows.Forms.DockStyle.Right;
			this._btnConn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnConn.ImageList = this._img;
			this._btnConn.Location = new System.Drawing.Point(304, 0);
			this._btnConn.Name = "_btnConn";
			this._btnConn.Size = new System.Drawing.Size(26, 24);
			this._btnConn.TabIndex = 2;
			this._btnConn.Text = "...";
			this._ttip.SetToolTip(this._btnConn, "Build connection string");
			this._btnConn.Click += new System.EventHandler(this._btnConn_Click);
			// 
			// _btnXSD
			// 
			this._btnXSD.Dock = System.Windows.Forms.DockStyle.Right;
			this._btnXSD.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnXSD.ImageIndex = 4;
			this._btnXSD.ImageList = this._img;
			this._btnXSD.Location = new System.Drawing.Point(330, 0);
			this._btnXSD.Name = "_btnXSD";
			this._btnXSD.Size = new System.Drawing.Size(26, 24);
			this._btnXSD.TabIndex = 3;
			this._ttip.SetToolTip(this._btnXSD, "Select Xsd data file");
			this._btnXSD.Click += new System.EventHandler(this._btnXSD_Click);
			// 
			// _btnWizard
			// 
			this._btnWizard.Dock = System.Windows.Forms.DockStyle.Right;
			this._btnWizard.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this._btnWizard.ImageIndex = 5;
			this._btnWizard.ImageList = this._img;
			this._btnWizard.Location = new System.Drawing.Point(356, 0);
			this._btnWizard.Name = "_btnWizard";
			this._btnWizard.Size = new System.Drawing.Size(24, 24);
			this._btnWizard.TabIndex = 6;
			this._ttip.SetToolTip(this._btnWizard, "Build Sql Statement");
			this._btnWizard.Click += new System.EventHandler(this._btnWizard_Click);
			// 
			// _tab
			// 
			this._tab.Controls.Add(this.tbObjects);
			this._tab.Controls.Add(this.tbConnections);
			this._tab.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tab.Location = new System.Drawing.Point(0, 0);
			this._tab.Name = "_tab";
			this._tab.SelectedIndex = 0;
			this._tab.Size = new System.Drawing.Size(400, 264);
			this._tab.TabIndex = 1;
			this._tab.TabStop = false;
			// 
			// tbObjects
			// 
			this.tbObjects.Controls.Add(this._treeObjects);
			this.tbObjects.ImageIndex = 0;
			this.tbObjects.Location = new System.Drawing.Point(4, 22);
			this.tbObjects.Name = "tbObjects";
			this.tbObjects.Padding = new System.Windows.Forms.Padding(6);
			this.tbObjects.Size = new System.Drawing.Size(392, 238);
			this.tbObjects.TabIndex = 1;
			this.tbObjects.Text = "Data Objects";
			// 
			// _treeObjects
			// 
			this._treeObjects.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeObjects.FullRowSelect = true;
			this._treeObjects.HideSelection = false;
			this._treeObjects.ImageIndex = 0;
			this._treeObjects.ImageList = this._img;
			this._treeObjects.Location = new System.Drawing.Point(6, 6);
			this._treeObjects.Name = "_treeObjects";
			this._treeObjects.SelectedImageIndex = 0;
			this._treeObjects.Size = new System.Drawing.Size(380, 226);
			this._treeObjects.TabIndex = 15;
			this._treeObjects.DoubleClick += new System.EventHandler(this._tree_DoubleClick);
			// 
			// tbConnections
			// 
			this.tbConnections.BackColor = System.Drawing.SystemColors.Control;
			this.tbConnections.Controls.Add(this._txtSql);
			this.tbConnections.Controls.Add(this._treeTables);
			this.tbConnections.Controls.Add(this._panelRS);
			this.tbConnections.Controls.Add(this._panelConn);
			this.tbConnections.Controls.Add(this._label);
			this.tbConnections.ImageIndex = 3;
			this.tbConnections.Location = new System.Drawing.Point(4, 22);
			this.tbConnections.Name = "tbConnections";
			this.tbConnections.Padding = new System.Windows.Forms.Padding(6);
			this.tbConnections.Size = new System.Drawing.Size(392, 238);
			this.tbConnections.TabIndex = 0;
			this.tbConnections.Text = "Connections";
			// 
			// _txtSql
			// 
			this._txtSql.AcceptsReturn = true;
			this._txtSql.Dock = System.Windows.Forms.DockStyle.Fill;
			this._txtSql.Location = new System.Drawing.Point(6, 74);
			this._txtSql.Multiline = true;
			this._txtSql.Name = "_txtSql";
			this._txtSql.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this._txtSql.Size = new System.Drawing.Size(380, 158);
			this._txtSql.TabIndex = 16;
			this._txtSql.Visible = false;
			this._txtSql.WordWrap = false;
			// 
			// _treeTables
			// 
			this._treeTables.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeTables.FullRowSelect = true;
			this._treeTables.HideSelection = false;
			this._treeTables.ImageIndex = 0;
			this._treeTables.ImageList = this._img;
			this._treeTables.Location = new System.Drawing.Point(6, 74);
			this._treeTables.Name = "_treeTables";
			this._treeTables.SelectedImageIndex = 0;
			this._treeTables.Size = new System.Drawing.Size(380, 158);
			this._treeTables.TabIndex = 6;
			this._treeTables.DoubleClick += new System.EventHandler(this._tree_DoubleClick);
			// 
			// _panelRS
			// 
			this._panelRS.Controls.Add(this._chkWrap);
			this._panelRS.Controls.Add(this._btnSQL);
			this._panelRS.Controls.Add(this._btnTables);
			this._panelRS.Dock = System.Windows.Forms.DockStyle.Top;
			this._panelRS.Location = new System.Drawing.Point(6, 48);
			this._panelRS.Name = "_panelRS";
			this._panelRS.Size = new System.Drawing.Size(380, 26);
			this._panelRS.TabIndex = 15;
			// 
			// _chkWrap
			// 
			this._chkWrap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._chkWrap.Location = new System.Drawing.Point(272, 8);
			this._chkWrap.Name = "_chkWrap";
			this._chkWrap.Size = new System.Drawing.Size(104, 16);
			this._chkWrap.TabIndex = 6;
			this._chkWrap.Text = "Word Wrap";
			this._chkWrap.CheckedChanged += new System.EventHandler(this._chkWrap_CheckedChanged);
			// 
			// _btnSQL
			// 
			this._btnSQL.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnSQL.Location = new System.Drawing.Point(64, 8);
			this._btnSQL.Name = "_btnSQL";
			this._btnSQL.Size = new System.Drawing.Size(104, 16);
			this._btnSQL.TabIndex = 5;
			this._btnSQL.Text = "&Sql Statement";
			this._btnSQL.CheckedChanged += new System.EventHandler(this._btnTables_CheckedChanged);
			// 
			// _btnTables
			// 
			this._btnTables.Checked = true;
			this._btnTables.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnTables.Location = new System.Drawing.Point(0, 8);
			this._btnTables.Name = "_btnTables";
			this._btnTables.Size = new System.Drawing.Size(104, 16);
			this._btnTables.TabIndex = 4;
			this._btnTables.TabStop = true;
			this._btnTables.Text = "&Tables";
			// 
			// _panelConn
			// 
			this._panelConn.Controls.Add(this._cmbConn);
			this._panelConn.Controls.Add(this._btnConn);
			this._panelConn.Controls.Add(this._btnXSD);
			this._panelConn.Controls.Add(this._btnWizard);
			this._panelConn.Dock = System.Windows.Forms.DockStyle.Top;
			this._panelConn.Location = new System.Drawing.Point(6, 24);
			this._panelConn.Name = "_panelConn";
			this._panelConn.Size = new System.Drawing.Size(380, 24);
			this._panelConn.TabIndex = 14;
			// 
			// _cmbConn
			// 
			this._cmbConn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cmbConn.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._cmbConn.DropDownWidth = 420;
			this._cmbConn.Location = new System.Drawing.Point(0, 0);
			this._cmbConn.Name = "_cmbConn";
			this._cmbConn.Size = new System.Drawing.Size(304, 21);
			this._cmbConn.TabIndex = 8;
			this._cmbConn.Validating += new System.ComponentModel.CancelEventHandler(this._cmbConn_Validating);
			this._cmbConn.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this._cmbConn_DrawItem);
			this._cmbConn.SelectedValueChanged += new System.EventHandler(this._cmbConn_SelectedValueChanged);
			// 
			// _label
			// 
			this._label.Dock = System.Windows.Forms.DockStyle.Top;
			this._label.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._label.Location = new System.Drawing.Point(6, 6);
			this._label.Name = "_label";
			this._label.Size = new System.Drawing.Size(380, 18);
			this._label.TabIndex = 0;
			this._label.Text = "&Connection String";
			this._label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DataSourcePicker
			// 
			this.Controls.Add(this._tab);
			this.Name = "DataSourcePicker";
			this.Size = new System.Drawing.Size(400, 264);
			this._tab.ResumeLayout(false);
			this.tbObjects.ResumeLayout(false);
			this.tbConnections.ResumeLayout(false);
			this.tbConnections.PerformLayout();
			this._panelRS.ResumeLayout(false);
			this._panelConn.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        #endregion

    }
}
