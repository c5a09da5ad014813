using System;
using System.Collections;
using Microsoft.Win32;

namespace ReportDesignerApp.Util
{
	/// <summary>
	/// Lists of strings kept between runs in the user's registry, one key per list
	/// (values "0", "1", ... in order).
	/// </summary>
	internal class AppSettings
	{
		private const string KEY = @"Software\ReportDesignerApp\";

		public static ArrayList LoadList(string name)
		{
			ArrayList list = new ArrayList();
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY + name))
			{
				if (key != null)
				{
					for (string s = key.GetValue("0") as string; s != null; s = key.GetValue(list.Count.ToString()) as string)
						list.Add(s);
				}
			}
			return list;
		}

		/// <summary>
		/// Saves the items as strings; with clear the list saved before is dropped first, without
		/// it saved entries past the new list's end stay.
		/// </summary>
		public static void SaveList(string name, IList list, bool clear)
		{
			if (clear)
				Registry.CurrentUser.DeleteSubKeyTree(KEY + name, false);
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY + name))
			{
				for (int i = 0; i < list.Count; i++)
					key.SetValue(i.ToString(), list[i].ToString());
			}
		}
	}
}
