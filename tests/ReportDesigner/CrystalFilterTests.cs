/*
 * Imports XML report descriptions with CrystalFilter through IC1ReportImportFilter and checks the
 * C1Report it builds. The checks cover the name, data source, page layout, the group and its
 * sections, field positions, texts and formats, border lines, and objects with no translation.
 * Import expects one report per file. The theory writes small files to the temp directory to check
 * how the connection string and record source come from a table's log-on info.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using C1.Win.C1Report;
using ReportDesignerApp.Util;
using Xunit;

namespace ReportDesignerTests
{
	[Collection("ReportDesigner")]
	public class CrystalFilterTests
	{
		static C1Report Import(string file)
		{
			ArrayList list = new ArrayList();
			// Import returns false here and adds exactly one report to the list.
			Assert.False(((IC1ReportImportFilter)new CrystalFilter()).Import(file, list));
			Assert.Single(list);
			return (C1Report)list[0];
		}

		[Fact]
		public void ImportsAReportDescriptionIntoAReportDefinition()
		{
			C1Report rpt = Import(TestData.File("Orders.xml"));

			Assert.Equal("Customer Orders", rpt.ReportName);
			// With a database and no user, the SQLOLEDB string uses integrated security.
			Assert.Equal("Provider=SQLOLEDB.1;Data Source=dbserver;Initial Catalog=Sales;Integrated Security=SSPI;", rpt.DataSource.ConnectionString);
			Assert.Equal("select * from [Orders]", rpt.DataSource.RecordSource);
			Assert.Equal(15000, rpt.Layout.Width);
			Assert.Equal(OrientationEnum.Landscape, rpt.Layout.Orientation);
			Assert.Equal(PaperKind.A4, rpt.Layout.PaperSize);
			// The margins are given as left, top, right and bottom, in that order.
			Assert.Equal(new[] { 720.0, 360, 720, 360 }, new[] { rpt.Layout.MarginLeft, rpt.Layout.MarginTop, rpt.Layout.MarginRight, rpt.Layout.MarginBottom });

			Group g = rpt.Groups[0];
			Assert.Equal(1, rpt.Groups.Count);
			Assert.Equal("Customer Group", g.Name);
			Assert.Equal("[Customer]", g.GroupBy);
			Assert.Equal(SortEnum.Descending, g.Sort);

			Section header = rpt.Sections.Header;
			Assert.Equal("ReportHeader", header.Name);
			Assert.Equal(600, header.Height);
			Field title = header.Fields["title"];
			Assert.Equal("Customer Orders", title.Text);
			Assert.Equal(14f, ((Font)title.Font).Size);
			Assert.Equal(Color.Navy, title.ForeColor);
			Assert.Equal(BorderStyleEnum.Solid, title.BorderStyle);
			// The first group's header is the GroupHeader1 section itself.
			Assert.Same(g.SectionHeader, rpt.Sections[SectionTypeEnum.GroupHeader1]);
			Assert.Equal(Color.LightGray, g.SectionHeader.BackColor);
			Assert.Equal("[Customer]", g.SectionHeader.Fields["customer"].Text);
			// The group footer forces a page break after it, and the report footer is hidden.
			Assert.Equal(ForcePageBreakEnum.After, rpt.Sections[SectionTypeEnum.GroupFooter1].ForcePageBreak);
			Assert.False(rpt.Sections.Footer.Visible);

			// fields with their formats
			Section detail = rpt.Sections.Detail;
			Assert.Equal(380, detail.Height);
			// amount keeps its place and size, and it is calculated from [Amount] with its number
			// format.
			Field amount = detail.Fields["amount"];
			Assert.Equal(new[] { 3000.0, 0, 1500, 280 }, new[] { amount.Left, amount.Top, amount.Width, amount.Height });
			Assert.True(amount.Calculated);
			Assert.Equal("[Amount]", amount.Text);
			Assert.Equal("#,##0.00", amount.Format);
			Assert.Equal("[Amount] * 0.9", detail.Fields["net"].Text);
			Assert.Equal("Currency", detail.Fields["net"].Format);
			// a reference without a dot stays as it is, next to a dotted one
			Assert.Equal("{@Tax} + [Amount]", detail.Fields["gross"].Text);
			Assert.Equal("#,##0", detail.Fields["running"].Format);
			// This field's running sum covers the whole report.
			Assert.Equal(RunningSumEnum.All, detail.Fields["running"].RunningSum);
			Assert.Equal("Sum([Amount])", rpt.Sections[SectionTypeEnum.GroupFooter1].Fields["total"].Text);
			Assert.Equal("#,##0.00", rpt.Sections[SectionTypeEnum.GroupFooter1].Fields["total"].Format);
			Assert.Equal("[Page]", rpt.Sections[SectionTypeEnum.PageFooter].Fields["page"].Text);
			// The page number field has no format.
			Assert.Null(rpt.Sections[SectionTypeEnum.PageFooter].Fields["page"].Format);
		}

		[Fact]
		public void LinesBordersAndUntranslatedObjects()
		{
			C1Report rpt = Import(TestData.File("Orders.xml"));

			// a horizontal line in the area's second section: 280 down, then pushed down by its width
			Field rule = rpt.Sections.Detail.Fields["rule"];
			// Height 0 marks the line as horizontal, and its dashed style comes through as the
			// border style.
			Assert.Equal(new[] { 300.0, 0, 20 }, new[] { rule.Top, rule.Height, rule.LineWidth });
			Assert.Equal(BorderStyleEnum.Dash, rule.BorderStyle);

			// a single side becomes a line field of its own; a double line is 30 wide
			Field lbl = rpt.Sections.PageHeader.Fields["lblAmount"];
			Assert.Equal(FieldAlignEnum.RightBottom, lbl.Align);
			Assert.Equal(BorderStyleEnum.Transparent, lbl.BorderStyle);
			// The bottom side's field is named after the label with "lb" appended.
			Field bottom = rpt.Sections.PageHeader.Fields["lblAmountlb"];
			Assert.Equal(new[] { 3000.0, 280, 1500, 0, 30 }, new[] { bottom.Left, bottom.Top, bottom.Width, bottom.Height, bottom.LineWidth });
			// The label and its one line are the only fields, so the label's other sides give
			// none.
			Assert.Equal(2, rpt.Sections.PageHeader.Fields.Count);

			Field logo = rpt.Sections.Header.Fields["logo"];
			// An object the filter does not translate becomes a field naming its type and name,
			// and it keeps its back colour.
			Assert.Equal("Untranslated PictureObject: logo", logo.Text);
			Assert.Equal(Color.LightBlue, logo.BackColor);
		}

		/// <summary>
		/// A file path as the server with no database gives a Jet string. A server and a database
		/// give SQLOLEDB with SSPI, or, when a user is set, the stored User ID and Password. A
		/// plain server with no database gives no connection and no record source.
		/// </summary>
		[Theory]
		[InlineData(@"c:\data\shop.mdb", "", "", "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=c:\\data\\shop.mdb")]
		[InlineData("dbserver", "Sales", "", "Provider=SQLOLEDB.1;Data Source=dbserver;Initial Catalog=Sales;Integrated Security=SSPI;")]
		[InlineData("dbserver", "Sales", "sa", "Provider=SQLOLEDB.1;Data Source=dbserver;Initial Catalog=Sales;Persist Security Info=True;User ID=sa;Password=pw;")]
		[InlineData("dbserver", "", "", null)]
		public void ConnectionStringComesFromTheTablesLogOnInfo(string server, string database, string user, string connection)
		{
			// The file's name without its extension becomes the report name.
			string file = Path.Combine(Path.GetTempPath(), "untitled-report.xml");
			// The table name holds a "]", which the record source doubles inside the brackets,
			// giving [Order]]s].
			File.WriteAllText(file, string.Format(
				"<ReportDocument><Database><Tables><Table Name=\"Order]s\"><LogOnInfo>" +
				"<ConnectionInfo ServerName=\"{0}\" DatabaseName=\"{1}\" UserID=\"{2}\" Password=\"pw\" />" +
				"</LogOnInfo></Table></Tables></Database></ReportDocument>", server, database, user));
			C1Report rpt = Import(file);
			File.Delete(file);

			Assert.Equal("untitled-report", rpt.ReportName);
			Assert.Equal(connection, rpt.DataSource.ConnectionString);
			Assert.Equal(connection == null ? null : "select * from [Order]]s]", rpt.DataSource.RecordSource);
			// With no layout in the file, the paper size is Letter.
			Assert.Equal(PaperKind.Letter, rpt.Layout.PaperSize);
		}
	}
}
