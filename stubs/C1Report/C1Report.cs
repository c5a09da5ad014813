// Stand-in for the report component's C1.Win.C1Report namespace: the report, its layout, data
// source, groups and the import-filter interface. It only holds a report's definition as the code
// sets it and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;

namespace C1.Win.C1Report
{
	/// <summary>A report definition.</summary>
	public class C1Report
	{
		public C1Report()
		{
			Groups = new GroupCollection(Sections);
		}

		public string ReportName { get; set; }
		public Font Font { get; set; }
		public Layout Layout { get; } = new Layout();
		public DataSource DataSource { get; } = new DataSource();
		public SectionCollection Sections { get; } = new SectionCollection();
		public GroupCollection Groups { get; }

		/// <summary>
		/// Evaluates an expression. The stand-in knows only Format(Now, "Medium Date") and
		/// Format(Now, "Medium Time").
		/// </summary>
		public object Evaluate(string expression)
		{
			Match m = Regex.Match(expression, "^Format\\(Now, \"Medium (Date|Time)\"\\)$");
			if (!m.Success)
				throw new NotSupportedException("The stand-in report engine cannot evaluate " + expression);
			return DateTime.Now.ToString(m.Groups[1].Value == "Date" ? "dd-MMM-yy" : "hh:mm tt");
		}
	}

	/// <summary>Page layout; lengths in twips.</summary>
	public class Layout
	{
		public double Width { get; set; }
		public OrientationEnum Orientation { get; set; }
		public double MarginLeft { get; set; }
		public double MarginTop { get; set; }
		public double MarginRight { get; set; }
		public double MarginBottom { get; set; }
		public PaperKind PaperSize { get; set; }
	}

	public class DataSource
	{
		public string ConnectionString { get; set; }
		public string RecordSource { get; set; }
	}

	/// <summary>The groups; group n (from 0) owns the sections GroupHeader1 + 2n and GroupFooter1 + 2n.</summary>
	public class GroupCollection : IEnumerable
	{
		private List<Group> _list = new List<Group>();
		private SectionCollection _sections;

		internal GroupCollection(SectionCollection sections)
		{
			_sections = sections;
		}

		public int Count
		{
			get { return _list.Count; }
		}
		public Group this[int index]
		{
			get { return _list[index]; }
		}
		public Group Add(string name, string groupBy, SortEnum sort)
		{
			Group g = new Group();
			g.Name = name;
			g.GroupBy = groupBy;
			g.Sort = sort;
			g.SectionHeader = _sections[(SectionTypeEnum)((int)SectionTypeEnum.GroupHeader1 + 2 * _list.Count)];
			_list.Add(g);
			return g;
		}
		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}

	public class Group
	{
		public string Name { get; set; }
		public string GroupBy { get; set; }
		public SortEnum Sort { get; set; }
		public Section SectionHeader { get; internal set; }
	}

	/// <summary>Reads another program's report files into report definitions.</summary>
	public interface IC1ReportImportFilter
	{
		bool Import(string fileName, ArrayList reportList);
	}
}

namespace C1.Win.C1Report.Design
{
	/// <summary>Stands in for the designer's page-length converter: a plain number converter.</summary>
	public class PageUnitConverter : System.ComponentModel.DoubleConverter
	{
	}
}
