/*
 * Builds a designer window around one report object that the style combo, the Insert menu and the
 * import all act on. Choosing a style applies it to the report, shows that style's preview picture
 * and reports the result in the status label. The Insert menu is filled from the common field
 * names, and each item adds that field to the page footer. An import replaces the report with the
 * first one read from the file and then applies the selected style to it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Report;
using ReportDesignerApp.Util;
using Xheo.Licensing;

namespace ReportDesignerApp
{
	/// <summary>
	/// The main window: the report being designed in a chosen style (its preview beside the list),
	/// the common fields to insert, the data source picker and the Crystal report import.
	/// </summary>
	public class MainForm : Form
	{
		private C1Report _report = new C1Report();
		private ComboBox _cmbStyle = new ComboBox();
		private PictureBox _preview = new PictureBox();
		private DataSourcePicker _picker = new DataSourcePicker();
		private Label _status = new Label();

		public MainForm(ExtendedLicense license)
		{
			Text = new Enablements(license).SetApplicationTitle();
			ClientSize = new Size(574, 330);

			// "-" items show as separators
			MenuItem insert = new MenuItem("&Insert");
			foreach (string name in CommonFields.GetFieldNames())
				insert.MenuItems.Add(name, new EventHandler(InsertField));
			MenuItem file = new MenuItem("&File");
			file.MenuItems.Add("&Import Crystal Report...", new EventHandler(Import));
			file.MenuItems.Add("E&xit", delegate { Close(); });
			Menu = new MainMenu(new MenuItem[] { file, insert });

			_cmbStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			_cmbStyle.Dock = DockStyle.Top;
			_cmbStyle.Items.AddRange(ReportStyle.StyleList.ToArray());
			_cmbStyle.SelectedIndexChanged += delegate { ApplyStyle(); };
			_preview.SizeMode = PictureBoxSizeMode.AutoSize;
			_preview.Dock = DockStyle.Left;
			_picker.Dock = DockStyle.Fill;
			_status.Dock = DockStyle.Bottom;
			// Docking is laid out from the last control in the collection to the first, so the
			// status bar and combo take the bottom and top edges, the preview takes the left, and
			// the picker fills what remains.
			Controls.AddRange(new Control[] { _picker, _preview, _cmbStyle, _status });
			// Setting the index fires SelectedIndexChanged, so the report is styled once before
			// the form shows; this needs at least one style in the list.
			_cmbStyle.SelectedIndex = 0;
		}

		private void ApplyStyle()
		{
			((ReportStyle)_cmbStyle.SelectedItem).Apply(_report);
			_preview.Image = ((ReportStyle)_cmbStyle.SelectedItem).Preview;
			_status.Text = string.Format("{0} {1}", _report.ReportName, _cmbStyle.SelectedItem);
		}

		// the chosen common field goes into the page footer
		private void InsertField(object sender, EventArgs e)
		{
			// The menu caption is also the field name passed to SetupField.
			string name = ((MenuItem)sender).Text;
			Field f = _report.Sections[SectionTypeEnum.PageFooter].Fields.Add(name, null, 0, 0, 2880, 300);
			CommonFields.SetupField(_report, f, name);
			_status.Text = name + ": " + f.Text;
		}

		private void Import(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Report descriptions (*.xml)|*.xml|All Files|*.*";
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				ArrayList list = new ArrayList();
				try
				{
					((IC1ReportImportFilter)new CrystalFilter()).Import(dlg.FileName, list);
				}
				catch (Exception x)
				{
					// On failure the current report stays as it was.
					MessageBox.Show(x.Message, "Crystal Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				// Only the first imported report is kept, and it is restyled with the current
				// combo choice.
				_report = (C1Report)list[0];
				ApplyStyle();
				_status.Text = string.Format("Imported {0} report(s): {1}", list.Count, _report.ReportName);
			}
		}
	}
}
