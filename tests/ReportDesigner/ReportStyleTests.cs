/*
 * Exercises report styles: the style list of built-in styles followed by valid custom ones from
 * settings, the semicolon definition text that round-trips, and Apply, which sets a report's
 * margins, fonts and colours and places one dividing line. A wide line is a band at the bottom of
 * the page header and a thin one goes under the last group header; another style reuses and moves
 * the same field. The preview bitmap is cached until a colour changes. Stored custom styles are
 * saved first and restored afterwards.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using C1.Win.C1Report;
using ReportDesignerApp;
using ReportDesignerApp.Util;
using Xunit;

namespace ReportDesignerTests
{
	[Collection("ReportDesigner")]
	public class ReportStyleTests
	{
		/// <summary>
		/// Name, header, label and detail fonts, five colours, line width and four margins; the
		/// tests show Navy as header text, Maroon as label text, Silver as header back and Red as
		/// the line colour.
		/// </summary>
		const string Mine = "Mine;Arial,20pt,style=Bold;Arial,10pt,style=Italic;Arial,9pt;Navy;Maroon;Black;Silver;Red;60;-1,-1,-1,-1";

		[Fact]
		public void StyleListHasTheBuiltInStylesThenNewValidCustomOnes()
		{
			ArrayList saved = AppSettings.LoadList("customstyles");
			try
			{
				string dupBuiltIn = Mine.Replace("Mine;", "Bold;");
				// Only the first of the four is kept: one reuses a built-in name, one has too few
				// parts, and the last repeats the name Mine, which Navy below shows the first one
				// wins.
				AppSettings.SaveList("customstyles", new[] { Mine, dupBuiltIn, "Broken;Arial,10pt", Mine.Replace("Navy", "Green") }, true);
				ArrayList list = ReportStyle.StyleList;
				Assert.Equal(new[] { "[Bold]", "[Casual]", "[Compact]", "[Corporate]", "[Formal]", "[Soft Gray]", "Mine" },
					list.Cast<ReportStyle>().Select(s => s.ToString()));
				Assert.Equal(Color.Navy, ((ReportStyle)list[6]).HeaderForeColor);
			}
			finally
			{
				AppSettings.SaveList("customstyles", saved, true);
			}
		}

		[Fact]
		public void DefinitionTextRoundTripsAndACloneIsCustom()
		{
			ReportStyle bold = (ReportStyle)ReportStyle.StyleList[0];
			Assert.Equal("Bold", bold.Name);
			Assert.Equal(20f, bold.HeaderFont.Size);
			Assert.Equal(FontStyle.Bold, bold.HeaderFont.Style);
			// Compared by ARGB because Color equality also compares names, so a named colour and a
			// FromArgb colour of equal value are not equal.
			Assert.Equal(Color.FromArgb(128, 0, 0).ToArgb(), bold.HeaderForeColor.ToArgb());
			Assert.Equal(Color.Transparent, bold.HeaderBackColor);
			Assert.Equal(60, bold.LineWidth);
			// built-in "-1" margins are skipped: all zero
			Assert.Equal(new Margins(0, 0, 0, 0), bold.Margins);

			ReportStyle clone = (ReportStyle)bold.Clone();
			Assert.False(bold.IsCustom);
			Assert.True(clone.IsCustom);
			Assert.Equal("Bold", clone.ToString());
			Assert.Equal(bold.StyleDefinition, clone.StyleDefinition);

			ReportStyle mine = new ReportStyle(Mine, false);
			Assert.Equal(mine.StyleDefinition, new ReportStyle(mine.StyleDefinition, false).StyleDefinition);
			mine.LineWidth = 2.7;
			// 2.7 becomes 2 and -3 becomes 0: the width is truncated and held at zero or above.
			Assert.Equal(2, mine.LineWidth);
			mine.LineWidth = -3;
			Assert.Equal(0, mine.LineWidth);
		}

		/// <summary>
		/// A 9000 wide layout with 1000 margins, a 300 high page header, one calculated and one
		/// plain detail field, and one group whose header is 400 high.
		/// </summary>
		static C1Report Report()
		{
			C1Report rpt = new C1Report();
			rpt.Layout.Width = 9000;
			rpt.Layout.MarginLeft = rpt.Layout.MarginRight = rpt.Layout.MarginTop = rpt.Layout.MarginBottom = 1000;
			rpt.Sections.Header.Fields.Add("title", "Orders", 0, 0, 4000, 500);
			rpt.Sections.PageHeader.Height = 300;
			rpt.Sections.PageHeader.Fields.Add("lbl", "Amount", 0, 0, 1500, 300);
			rpt.Sections.Detail.Fields.Add("amount", "[Amount]", 0, 0, 1500, 300).Calculated = true;
			rpt.Sections.Detail.Fields.Add("note", "each", 1500, 0, 1500, 300);
			Group g = rpt.Groups.Add("Customer Group", "[Customer]", SortEnum.Ascending);
			g.SectionHeader.Height = 400;
			return rpt;
		}

		[Fact]
		public void ApplySetsMarginsFontsColoursAndOneDividingLine()
		{
			C1Report rpt = Report();
			ReportStyle mine = new ReportStyle(Mine, false);
			mine.Margins.Left = 720;
			mine.Margins.Top = 360;
			mine.Apply(rpt);
			// Applied twice so the field count below shows the line is not added a second time.
			mine.Apply(rpt);

			// zero margins keep the report's
			Assert.Equal(new[] { 720.0, 1000, 360, 1000 }, new[] { rpt.Layout.MarginLeft, rpt.Layout.MarginRight, rpt.Layout.MarginTop, rpt.Layout.MarginBottom });
			Assert.Equal(mine.DetailFont, rpt.Font);
			Assert.Equal(Color.Silver, rpt.Sections.Header.BackColor);
			Field title = rpt.Sections.Header.Fields["title"];
			Assert.Equal(mine.HeaderFont, (Font)title.Font);
			Assert.Equal(Color.Navy, title.ForeColor);
			Field lbl = rpt.Sections.PageHeader.Fields["lbl"];
			Assert.Equal(mine.LabelFont, (Font)lbl.Font);
			Assert.Equal(Color.Maroon, lbl.ForeColor);
			// detail: calculated fields look like detail, the others like labels
			Assert.Equal(mine.DetailFont, (Font)rpt.Sections.Detail.Fields["amount"].Font);
			Assert.Equal(mine.LabelFont, (Font)rpt.Sections.Detail.Fields["note"].Font);

			// a line wider than 5 is a band at the bottom of the page header, added once
			Assert.Equal(2, rpt.Sections.PageHeader.Fields.Count);
			Field line = rpt.Sections.PageHeader.Fields["divLine"];
			// Top 240 is the 300 page header height less the width 60, which also becomes the
			// height; the band spans the 9000 layout, is filled with BackColor and has LineWidth
			// 0.
			Assert.Equal(new[] { 0, 240.0, 9000, 60 }, new[] { line.Left, line.Top, line.Width, line.Height });
			Assert.Equal(Color.Red, line.BackColor);
			Assert.Equal(0, line.LineWidth);
		}

		// a new style moves the reused line to the bottom of the page header too
		[Fact]
		public void AnotherStyleMovesTheLineItReuses()
		{
			C1Report rpt = Report();
			rpt.Sections.PageHeader.Height = 360;
			((ReportStyle)ReportStyle.StyleList[5]).Apply(rpt);     // [Soft Gray], width 10: 350
			((ReportStyle)ReportStyle.StyleList[0]).Apply(rpt);     // [Bold], width 60
			Field line = rpt.Sections.PageHeader.Fields["divLine"];
			// Bold moves the same field to 360 minus 60, so top 300, with height 60.
			Assert.Equal(new[] { 300.0, 60 }, new[] { line.Top, line.Height });
		}

		[Fact]
		public void ThinLineGoesUnderTheLastGroupHeaderWhenThePageHeaderIsHidden()
		{
			C1Report rpt = Report();
			rpt.Sections.PageHeader.Visible = false;
			new ReportStyle(Mine.Replace(";60;", ";3;"), false).Apply(rpt);
			Assert.False(rpt.Sections.PageHeader.Fields.Contains("divLine"));
			Field line = rpt.Groups[0].SectionHeader.Fields["divLine"];
			// Width 3 is not over 5, so it is a real line: top 397 is the 400 group header less 3,
			// height 0, drawn as a slash in the border colour.
			Assert.Equal(new[] { 397.0, 0, 3 }, new[] { line.Top, line.Height, line.LineWidth });
			Assert.Equal(Color.Red, line.BorderColor);
			Assert.Equal(LineSlantEnum.Slash, line.LineSlant);

			// no visible section to take it: no line
			rpt = Report();
			// Height 0 leaves the page header unable to take the line even though it is still
			// visible.
			rpt.Sections.PageHeader.Height = 0;
			rpt.Groups[0].SectionHeader.Visible = false;
			new ReportStyle(Mine, false).Apply(rpt);
			Assert.False(rpt.Groups[0].SectionHeader.Fields.Contains("divLine"));
			Assert.False(rpt.Sections.PageHeader.Fields.Contains("divLine"));
		}

		[Fact]
		public void PreviewDrawsTheHeaderBandAndIsKeptUntilAColourChanges()
		{
			ReportStyle soft = (ReportStyle)ReportStyle.StyleList[5];
			Assert.Equal("Soft Gray", soft.Name);
			Bitmap preview = (Bitmap)soft.Preview;
			Assert.Equal(new Size(154, 180), preview.Size);
			// the style's picture sits 71 pixels down the template; its header band starts 4 in
			Assert.Equal(Color.FromArgb(192, 192, 192).ToArgb(), preview.GetPixel(5, 76).ToArgb());
			// The same bitmap comes back while nothing changes; setting a colour makes the next
			// read draw a new one.
			Assert.Same(preview, soft.Preview);

			soft.HeaderBackColor = Color.Red;
			Bitmap changed = (Bitmap)soft.Preview;
			Assert.NotSame(preview, changed);
			Assert.Equal(Color.Red.ToArgb(), changed.GetPixel(5, 76).ToArgb());
		}
	}
}
