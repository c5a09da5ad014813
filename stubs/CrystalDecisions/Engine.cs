// Stand-in for the Crystal engine's object model (CrystalDecisions.CrystalReports.Engine): plain
// holders of what a report description (see ReportDocument.cs) sets, with the members the importer reads.
using System.Collections.Generic;
using System.Drawing;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ObjectList<T> : List<T>
	{
	}

	/// <summary>Field definitions, also found by name.</summary>
	public class FieldList<T> : List<T> where T : FieldDefinition
	{
		public T this[string name]
		{
			get { return Find(f => f.Name == name); }
		}
	}

	public class SummaryInfo
	{
		public string ReportTitle { get; set; }
	}

	public class Database
	{
		public ObjectList<Table> Tables { get; } = new ObjectList<Table>();
	}

	public class Table
	{
		public string Name { get; set; }
		public TableLogOnInfo LogOnInfo { get; } = new TableLogOnInfo();
	}

	public class PrintOptions
	{
		public int PageContentWidth { get; set; }
		public PaperOrientation PaperOrientation { get; set; }
		public PaperSize PaperSize { get; set; }
		public PageMargins PageMargins { get; } = new PageMargins();
	}

	public class DataDefinition
	{
		public ObjectList<Group> Groups { get; } = new ObjectList<Group>();
		public ObjectList<SortField> SortFields { get; } = new ObjectList<SortField>();
		public FieldList<FormulaFieldDefinition> FormulaFields { get; } = new FieldList<FormulaFieldDefinition>();
		public FieldList<RunningTotalFieldDefinition> RunningTotalFields { get; } = new FieldList<RunningTotalFieldDefinition>();
		public FieldList<GroupNameFieldDefinition> GroupNameFields { get; } = new FieldList<GroupNameFieldDefinition>();
		public FieldList<FieldDefinition> ParameterFields { get; } = new FieldList<FieldDefinition>();
	}

	public class FieldDefinition
	{
		public string Name { get; set; }
		public string FormulaName { get; set; } = "";
		public FieldKind Kind { get; set; }
	}

	public class FormulaFieldDefinition : FieldDefinition
	{
		public string Text { get; set; }
	}

	public class RunningTotalFieldDefinition : FieldDefinition
	{
		public Group Group { get; set; }
		public FieldDefinition SummarizedField { get; set; }
	}

	public class GroupNameFieldDefinition : FieldDefinition
	{
		public Group Group { get; set; }
	}

	public class Group
	{
		public FieldDefinition ConditionField { get; set; }
	}

	public class SortField
	{
		public FieldDefinition Field { get; set; }
		public SortDirection SortDirection { get; set; }
	}

	public class ReportDefinition
	{
		public ObjectList<Area> Areas { get; } = new ObjectList<Area>();
	}

	public class Area
	{
		public AreaSectionKind Kind { get; set; }
		public AreaFormat AreaFormat { get; } = new AreaFormat();
		public ObjectList<Section> Sections { get; } = new ObjectList<Section>();
	}

	public class AreaFormat
	{
		public bool EnableSuppress { get; set; }
		public bool EnableKeepTogether { get; set; }
		public bool EnableNewPageAfter { get; set; }
		public bool EnableNewPageBefore { get; set; }
	}

	public class Section
	{
		public int Height { get; set; }
		public SectionFormat SectionFormat { get; } = new SectionFormat();
		public ObjectList<ReportObject> ReportObjects { get; } = new ObjectList<ReportObject>();
	}

	public class SectionFormat
	{
		public Color BackgroundColor { get; set; } = Color.White;
	}

	/// <summary>A report object; kinds without a class of their own are described as ReportObject with a Kind.</summary>
	public class ReportObject
	{
		public string Name { get; set; }
		public ReportObjectKind Kind { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public ObjectFormat ObjectFormat { get; } = new ObjectFormat();
		public Border Border { get; } = new Border();
	}

	public class ObjectFormat
	{
		public bool EnableCanGrow { get; set; }
		public bool EnableSuppress { get; set; }
		public Alignment HorizontalAlignment { get; set; }
	}

	public class Border
	{
		public Color BackgroundColor { get; set; } = Color.White;
		public Color BorderColor { get; set; } = Color.Black;
		public LineStyle LeftLineStyle { get; set; }
		public LineStyle TopLineStyle { get; set; }
		public LineStyle RightLineStyle { get; set; }
		public LineStyle BottomLineStyle { get; set; }
		public bool HasDropShadow { get; set; }
	}

	public class FieldObject : ReportObject
	{
		public Font Font { get; set; }
		public Color Color { get; set; } = Color.Black;
		public FieldDefinition DataSource { get; set; }
		public FieldFormat FieldFormat { get; } = new FieldFormat();
	}

	/// <summary>NumericFormat is there only for numeric fields (described with a NumericFormat element).</summary>
	public class FieldFormat
	{
		public CommonFieldFormat CommonFormat { get; } = new CommonFieldFormat();
		public NumericFieldFormat NumericFormat { get; set; }
	}

	public class CommonFieldFormat
	{
		public bool EnableSuppressIfDuplicated { get; set; }
	}

	public class NumericFieldFormat
	{
		public CurrencySymbolFormat CurrencySymbolFormat { get; set; }
		public int DecimalPlaces { get; set; }
	}

	public class TextObject : ReportObject
	{
		public Font Font { get; set; }
		public Color Color { get; set; } = Color.Black;
		public string Text { get; set; }
	}

	public class LineObject : ReportObject
	{
		public Color LineColor { get; set; } = Color.Black;
		public int LineThickness { get; set; }
		public LineStyle LineStyle { get; set; }
	}

	public class BoxObject : ReportObject
	{
		public Color FillColor { get; set; } = Color.White;
		public Color LineColor { get; set; } = Color.Black;
		public int LineThickness { get; set; }
		public LineStyle LineStyle { get; set; }
		public bool EnableExtendToBottomOfSection { get; set; }
	}

	/// <summary>The subreport's description is its Subreport element.</summary>
	public class SubreportObject : ReportObject
	{
		public string SubreportName { get; set; }
		public bool EnableOnDemand { get; set; }
		public ReportDocument Subreport { get; set; }

		public ReportDocument OpenSubreport(string name)
		{
			Subreport.IsSubreport = true;
			return Subreport;
		}
	}
}
