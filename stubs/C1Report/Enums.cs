// Stand-in for the report component's enumerations (C1.Win.C1Report), with the members the code uses.
namespace C1.Win.C1Report
{
	public enum OrientationEnum { Portrait, Landscape }
	public enum SortEnum { NoSort, Ascending, Descending }
	/// <summary>Group n (from 1) has header GroupHeader1 + 2(n - 1) and footer GroupFooter1 + 2(n - 1).</summary>
	public enum SectionTypeEnum { Detail, Header, Footer, PageHeader, PageFooter, GroupHeader1, GroupFooter1 }
	public enum FieldAlignEnum { General, LeftBottom, CenterBottom, RightBottom, GeneralBottom }
	public enum BorderStyleEnum { Transparent, Solid, Dash, Dot }
	public enum ForcePageBreakEnum { None, Before, After, BeforeAndAfter }
	public enum LineSlantEnum { NoSlant, Forward, Slash }
	public enum RunningSumEnum { None, Group, All }
	public enum AnchorEnum { Top, TopAndBottom }
}
