/*
 * Drives the data source picker in a live form: it sets an XSD file as the connection, picks a
 * schema table, and plays the user in the modal query builder and connection dialogs through
 * WinForms timers that tick while those dialogs run. It also checks schema tables passed in
 * memory, and how the query field collection tracks changes against its snapshot. The stored
 * recent-connection list is read first and written back at the end, because setting a connection
 * adds to it.
 */
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ReportDesignerApp.Util;
using SqlBuilder;
using Xunit;

namespace ReportDesignerTests
{
	[Collection("ReportDesigner")]
	public class DataSourcePickerTests
	{
		[Fact]
		public void PickerListsAnXsdFilesTablesAndTakesTheBuildersSql()
		{
			string xsd = TestData.File("Shop.xsd");
			// Kept so the finally block can write the list back, since setting the connection
			// string below puts the file at the front of this stored list.
			ArrayList recent = AppSettings.LoadList("recentconnections");
			try
			{
				using (Form host = new Form())
				{
					DataSourcePicker picker = new DataSourcePicker();
					host.Controls.Add(picker);
					host.Show();
					// with no schema the Data Objects page is gone; the Connections page shows
					TabControl tab = (TabControl)picker.Controls[0];
					Assert.Equal("tbConnections", tab.SelectedTab.Name);
					Assert.True(tab.SelectedTab.Visible);
					Assert.True(picker.Controls.Find("_cmbConn", true)[0].Visible);
					picker.ConnectionString = xsd;
					Assert.Equal(xsd, picker.ConnectionString);
					Assert.Equal(xsd, AppSettings.LoadList("recentconnections")[0]);

					// a table of the schema is the record source
					picker.RecordSource = "Orders";
					Assert.Equal("Orders", picker.RecordSource);

					// the builder lists the table's fields; the user leaves one out and names another
					string[] listed = null;
					// PerformClick blocks while the builder dialog runs modally, but a form timer
					// still ticks in that dialog's message loop, so the handler finds the open
					// dialog, acts as the user and closes it by setting DialogResult.
					Timer user = new Timer();
					user.Interval = 50;
					user.Tick += delegate
					{
						SqlBuilderDialog dlg = Application.OpenForms.OfType<SqlBuilderDialog>().FirstOrDefault();
						if (dlg == null)
							return;
						user.Stop();
						listed = dlg.Fields.Cast<QueryField>().Select(f => f.Column).ToArray();
						((QueryField)dlg.Fields[0]).Output = false;
						((QueryField)dlg.Fields[2]).Alias = "Total";
						dlg.DialogResult = DialogResult.OK;
					};
					user.Start();
					((Button)picker.Controls.Find("_btnWizard", true)[0]).PerformClick();
					user.Dispose();
					Assert.Equal(new[] { "OrderID", "Customer", "Amount" }, listed);
					// Field 0 with Output off drops OrderID from the select list, and the alias on
					// field 2 becomes AS [Total]; the connection is still the XSD file.
					Assert.Equal("SELECT [Customer], [Amount] AS [Total] FROM [Orders]", picker.RecordSource);
					Assert.Equal(xsd, picker.ConnectionString);

					// cancelling the connection dialog keeps the connection the picker has
					bool prompted = false, warned = false;
					user = new Timer();
					user.Interval = 50;
					user.Tick += delegate
					{
						// The open forms are copied to an array first because closing a form
						// changes Application.OpenForms while it is being walked.
						foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
						{
							if (f.Text == "Connection String") { prompted = true; f.DialogResult = DialogResult.Cancel; }
							else if (f.Text == "Warning") { warned = true; f.DialogResult = DialogResult.OK; f.Close(); }
						}
					};
					user.Start();
					((Button)picker.Controls.Find("_btnConn", true)[0]).PerformClick();
					user.Dispose();
					Assert.True(prompted);
					Assert.False(warned);
					Assert.Equal(xsd, picker.ConnectionString);
				}
			}
			finally
			{
				AppSettings.SaveList("recentconnections", recent, true);
			}
		}

		[Fact]
		public void DataSchemaTablesAreOfferedAsDataObjects()
		{
			DataSet shop = new DataSet();
			shop.ReadXmlSchema(TestData.File("Shop.xsd"));
			DataSourcePicker picker = new DataSourcePicker();
			// The key is the DataSet's name, which the connection string then selects; the record
			// source picks a table of it, and Recordset hands back that same DataTable instance.
			picker.DataSchema = new Hashtable { { shop.DataSetName, shop } };
			picker.ConnectionString = "Shop";
			picker.RecordSource = "Customers";
			Assert.Equal("Shop", picker.ConnectionString);
			Assert.Equal("Customers", picker.RecordSource);
			Assert.Same(shop.Tables["Customers"], picker.Recordset);
		}

		[Fact]
		public void QueryFieldsReadDirtyWithoutASnapshotAndAfterAChange()
		{
			DataTable orders = new DataTable("Orders");
			orders.Columns.Add("OrderID", typeof(int));
			orders.Columns.Add("Amount", typeof(decimal));
			QueryFieldCollection fields = new QueryFieldCollection();
			fields.Add(orders.Columns[0]);
			fields.Add(orders.Columns[1]);
			Assert.True(fields.IsDirty);

			// Setting false takes the snapshot; the alias change after it marks that field, and
			// the collection reads dirty again.
			fields.IsDirty = false;
			Assert.False(fields.IsDirty);
			((QueryField)fields[1]).Alias = "Total";
			Assert.True(fields.IsDirty);

			// a field removed: no field's flag is set, the checksum differs
			fields.IsDirty = false;
			fields.RemoveAt(0);
			Assert.True(fields.IsDirty);

			// setting true only drops the snapshot
			fields.IsDirty = false;
			fields.IsDirty = true;
			Assert.True(fields.IsDirty);
			// This field had its alias set before the resets and now reads clean, so setting the
			// collection false cleared the fields' own flags.
			Assert.False(((QueryField)fields[0]).IsDirty);
		}
	}
}
