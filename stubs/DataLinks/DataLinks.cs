// Stand-in for the Windows data-link dialog (MSDASC.DataLinksClass) and the ADO connection
// (ADODB.Connection, ADODB.ConnectionClass): PromptEdit lets the user edit the connection string
// in a small dialog.
using System;
using System.Windows.Forms;

namespace ADODB
{
	public interface Connection
	{
		string ConnectionString { get; set; }
	}

	public class ConnectionClass : Connection
	{
		public string ConnectionString { get; set; }
	}
}

namespace MSDASC
{
	public class DataLinksClass
	{
		/// <summary>Handle of the dialog's owner window.</summary>
		public int hWnd { get; set; }

		/// <summary>Edits the ConnectionString of an ADODB.Connection; true when the user pressed OK.</summary>
		public bool PromptEdit(ref object connection)
		{
			ADODB.Connection ac = (ADODB.Connection)connection;
			using (Form dlg = new Form())
			{
				TextBox txt = new TextBox();
				txt.Dock = DockStyle.Top;
				txt.Text = ac.ConnectionString;
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.Dock = DockStyle.Right;
				Button cancel = new Button();
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.Dock = DockStyle.Right;
				dlg.Controls.AddRange(new Control[] { cancel, ok, txt });
				dlg.Text = "Connection String";
				dlg.ClientSize = new System.Drawing.Size(420, txt.Height + ok.Height);
				dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
				dlg.AcceptButton = ok;
				dlg.CancelButton = cancel;
				if (dlg.ShowDialog(Control.FromHandle(new IntPtr(hWnd))) != DialogResult.OK)
					return false;
				ac.ConnectionString = txt.Text;
				return true;
			}
		}
	}
}
