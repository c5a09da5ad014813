using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RalnoLix
{
	/// <summary>
	/// Drop-down editor for the directory settings. It offers the server's default directories as
	/// placeholders, which ServerSettings switches to the server's own directories; any other
	/// directory can still be typed into the grid.
	/// </summary>
	internal class StringCollectionEditor : UITypeEditor
	{
		private static string[] m_Directories = new string[] {"%SQLSERVERMDFDIRECTORY%", "%SQLSERVERLOGDIRECTORY%"};

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			ListBox list = new ListBox();
			list.Items.AddRange(m_Directories);
			list.SelectedItem = value;
			list.Click += delegate { editorService.CloseDropDown(); };
			editorService.DropDownControl(list);
			return list.SelectedItem ?? value;
		}
	}
}
