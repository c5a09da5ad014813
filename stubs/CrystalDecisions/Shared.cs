// Stand-in for the Crystal engine's shared types (CrystalDecisions.Shared): connection details,
// page margins and the enumerations, with the members the importer and the report descriptions use.
namespace CrystalDecisions.Shared
{
	public class TableLogOnInfo
	{
		public ConnectionInfo ConnectionInfo { get; } = new ConnectionInfo();
	}

	public class ConnectionInfo
	{
		public string ServerName { get; set; } = "";
		public string DatabaseName { get; set; } = "";
		public string UserID { get; set; } = "";
		public string Password { get; set; } = "";
	}

	/// <summary>Margins in twips.</summary>
	public class PageMargins
	{
		public int leftMargin { get; set; }
		public int topMargin { get; set; }
		public int rightMargin { get; set; }
		public int bottomMargin { get; set; }
	}

	public enum PaperOrientation { DefaultPaperOrientation, Portrait, Landscape }
	/// <summary>Names past their first five letters are the printing paper kinds.</summary>
	public enum PaperSize { DefaultPaperSize, PaperLetter, PaperLegal, PaperA4 }
	public enum SortDirection { AscendingOrder, DescendingOrder, TopNOrder, BottomNOrder }
	public enum AreaSectionKind { ReportHeader, PageHeader, GroupHeader, Detail, GroupFooter, PageFooter, ReportFooter }
	public enum Alignment { DefaultAlign, LeftAlign, HorizontalCenterAlign, RightAlign, Justified, Decimal }
	public enum LineStyle { NoLine, SingleLine, DoubleLine, DashLine, DotLine, EmptyString }
	public enum FieldKind { DatabaseField, RunningTotalField }
	public enum CurrencySymbolFormat { NoSymbol, FixedSymbol }
	public enum ReportObjectKind { FieldObject, TextObject, LineObject, BoxObject, SubreportObject, PictureObject }
}
