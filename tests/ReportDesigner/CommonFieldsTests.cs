/*
 * Checks CommonFields.SetupField, the field name list and FieldComparer's ordering, using fields
 * on a new C1Report.
 */
using System;
using System.Collections;
using C1.Win.C1Report;
using ReportDesignerApp;
using Xunit;

namespace ReportDesignerTests
{
	[Collection("ReportDesigner")]
	public class CommonFieldsTests
	{
		[Fact]
		public void SetupFieldKeepsExpressionsCalculatedAndEvaluatesCreatedFieldsOnce()
		{
			C1Report rpt = new C1Report();
			Field f = rpt.Sections[SectionTypeEnum.PageFooter].Fields.Add("f", null, 0, 0, 2880, 300);

			// "Page n of m" turns the field into a calculated expression over [Page] and [Pages].
			CommonFields.SetupField(rpt, f, "Page n of m");
			Assert.True(f.Calculated);
			Assert.Equal("\"Page \" & [Page] & \" of \" & [Pages]", f.Text);

			// "Date Created" clears Calculated again and writes today's date as fixed dd-MMM-yy
			// text.
			CommonFields.SetupField(rpt, f, "Date Created");
			Assert.False(f.Calculated);
			Assert.Equal(DateTime.Now.ToString("dd-MMM-yy"), f.Text);
		}

		[Fact]
		public void NamesShowEverySeparatorAlike()
		{
			string[] names = CommonFields.GetFieldNames();
			// There are eleven names, and three of them are the "-" separator.
			Assert.Equal(11, names.Length);
			Assert.Equal(3, Array.FindAll(names, n => n == "-").Length);
		}

		[Fact]
		public void FieldComparerOrdersByTopOrLeftToAHundredth()
		{
			Section s = new C1Report().Sections.Detail;
			Field a = s.Fields.Add("a", null, 500, 1.0, 100, 100);
			Field b = s.Fields.Add("b", null, 100, 1.004, 100, 100);
			Field c = s.Fields.Add("c", null, 300, 0.5, 100, 100);

			// With false, Compare gives the difference in Top times 100 as an integer. For
			// example, a and c give (1.0 − 0.5) × 100 = 50, while b and a give 0.4, which ends as
			// 0.
			FieldComparer byTop = new FieldComparer(false);
			Assert.Equal(0, byTop.Compare(b, a));
			Assert.Equal(50, byTop.Compare(a, c));
			ArrayList list = new ArrayList(new[] { a, c });
			list.Sort(byTop);
			Assert.Equal(new object[] { c, a }, list.ToArray());

			list = new ArrayList(new[] { a, b, c });
			// With true, fields are ordered by Left, so lefts of 100, 300 and 500 give b, c, a.
			list.Sort(new FieldComparer(true));
			Assert.Equal(new object[] { b, c, a }, list.ToArray());
		}
	}
}
