/*
 * Holds a fixed table that maps common report field names to report expressions, built once in the
 * static constructor. GetFieldNames supplies the names for display, and SetupField copies the
 * matching expression into a report field.
 */
using System;
using System.Collections.Specialized;

namespace ReportDesignerApp
{
	//-----------------------------------------------------------------
	// maintain a list of common fields
	//-----------------------------------------------------------------
	internal class CommonFields
	{
		static private ListDictionary	_fieldList;
		static private string[]			_fieldNames;

		static CommonFields()
		{
			_fieldList = new ListDictionary();
			_fieldList.Add("Date Printed",			"Format(Now, \"Medium Date\")");
			_fieldList.Add("Time Printed",			"Format(Now, \"Medium Time\")");
			// Separator keys are "-", "- " and "-  " because ListDictionary keys must be unique;
			// _fieldNames trims the trailing spaces off.
			_fieldList.Add("-",						string.Empty);
			_fieldList.Add("Date Created",			"=Format(Now, \"Medium Date\")");
			_fieldList.Add("Time Created",			"=Format(Now, \"Medium Time\")");
			_fieldList.Add("- ",					string.Empty);
			_fieldList.Add("Page Number",			"[Page]");
			_fieldList.Add("Page Count",			"[Pages]");
			_fieldList.Add("Page n of m",			"\"Page \" & [Page] & \" of \" & [Pages]");
			_fieldList.Add("-  ",					string.Empty);
			_fieldList.Add("Report Name",			"Report.ReportName");

			_fieldNames = new string[_fieldList.Count];
			int i = 0;
			foreach (string s in _fieldList.Keys)
			{
				_fieldNames[i++] = s.TrimEnd();
			}
		}

		static public string[] GetFieldNames()
		{
			return _fieldNames;
		}

		static public void SetupField(C1.Win.C1Report.C1Report report, C1.Win.C1Report.Field f, string fieldName)
		{
			string item = _fieldList[fieldName] as string;
			// A leading "=" means the expression is evaluated once, here: for "Date Created" the
			// text stored is the evaluated result with Calculated off. "Date Printed" keeps its
			// expression, and Calculated is set so the report evaluates it.
			if (item.StartsWith("="))
			{
				f.Text = report.Evaluate(item.Substring(1)) + "";
				f.Calculated = false;
			}
			else
			{
				f.Text = item;
				f.Calculated = true;
			}
		}
	}
}
