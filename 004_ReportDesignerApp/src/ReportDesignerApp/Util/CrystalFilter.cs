/*
 * Converts a Crystal Reports document into C1Report definitions and appends them to a
 * caller-supplied list. The interface Import loads the file and passes it to the private Import,
 * which copies the report name, data source, page layout, groups and areas. For each report object
 * it calls ImportField, which calls ImportFieldBorder and, for subreports, calls Import again with
 * a new C1Report. Crystal formulas and field references are rewritten into C1 expressions by
 * GetExpression and FixFieldRef. Two static tables, built by the first constructor call and shared
 * by all instances, map Crystal values to C1 values; the interface Import must set _rptList and
 * _defName before the private Import runs.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.C1Report;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace ReportDesignerApp.Util
{
	/// <summary>
	/// A Crystal Report importer for the C1Report component.
	/// </summary>
	internal class CrystalFilter : C1.Win.C1Report.IC1ReportImportFilter
	{
        /// <summary>
        /// Static table shared by all instances. Its keys are boxed values from several Crystal
        /// enums plus a few strings. Boxed enums of different types never compare equal, so keys
        /// from different enums with the same numeric value do not collide.
        /// </summary>
        private static Hashtable        _cvt;
        /// <summary>
        /// Maps Crystal aggregate function names to C1 function names. GetExpression matches these
        /// keys as prefixes of an expression.
        /// </summary>
        private static Hashtable        _cvtAgg;
        /// <summary>
        /// List that receives every imported report, the main report and each subreport. It is
        /// assigned by the interface Import and read by every recursive call.
        /// </summary>
        private ArrayList               _rptList;
        /// <summary>
        /// Fallback report name taken from the file name. Subreports start with it and are then
        /// renamed by ImportField.
        /// </summary>
        private string                  _defName;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CrystalFilter"/> class.
        /// </summary>
        internal CrystalFilter()
		{
            // build static translation tables
            if (_cvt == null)
            {
                // The first instance fills both tables. Later instances skip this block because
                // the tables are no longer null.
                _cvt = new Hashtable();
                _cvt.Add(PaperOrientation.Portrait, OrientationEnum.Portrait);
                _cvt.Add(PaperOrientation.Landscape, OrientationEnum.Landscape);
                // TopN and BottomN have no C1 equivalent, so they map to the plain sort direction
                // that their ranking implies.
                _cvt.Add(SortDirection.DescendingOrder, SortEnum.Descending);
                _cvt.Add(SortDirection.AscendingOrder, SortEnum.Ascending);
                _cvt.Add(SortDirection.TopNOrder, SortEnum.Descending);
                _cvt.Add(SortDirection.BottomNOrder, SortEnum.Ascending);
                _cvt.Add(AreaSectionKind.ReportHeader, SectionTypeEnum.Header);
                _cvt.Add(AreaSectionKind.PageHeader, SectionTypeEnum.PageHeader);
                _cvt.Add(AreaSectionKind.Detail, SectionTypeEnum.Detail);
                _cvt.Add(AreaSectionKind.GroupHeader, SectionTypeEnum.GroupHeader1);
                _cvt.Add(AreaSectionKind.GroupFooter, SectionTypeEnum.GroupFooter1);
                _cvt.Add(AreaSectionKind.PageFooter, SectionTypeEnum.PageFooter);
                _cvt.Add(AreaSectionKind.ReportFooter, SectionTypeEnum.Footer);
                // Decimal alignment becomes right alignment. Every horizontal alignment also gets
                // bottom vertical placement, except the default, which maps to General.
                _cvt.Add(Alignment.Decimal, FieldAlignEnum.RightBottom);
                _cvt.Add(Alignment.HorizontalCenterAlign, FieldAlignEnum.CenterBottom);
                _cvt.Add(Alignment.DefaultAlign, FieldAlignEnum.General);
                _cvt.Add(Alignment.Justified, FieldAlignEnum.GeneralBottom);
                _cvt.Add(Alignment.LeftAlign, FieldAlignEnum.LeftBottom);
                _cvt.Add(Alignment.RightAlign, FieldAlignEnum.RightBottom);
                _cvt.Add(LineStyle.DotLine, BorderStyleEnum.Dot);
                _cvt.Add(LineStyle.DashLine, BorderStyleEnum.Dash);
                _cvt.Add(LineStyle.EmptyString, BorderStyleEnum.Solid);
                _cvt.Add(LineStyle.NoLine, BorderStyleEnum.Transparent);
                _cvt.Add(LineStyle.DoubleLine, BorderStyleEnum.Solid);
                // Pairs Crystal and Windows paper sizes by name. Each Crystal name loses its first
                // five characters, so PaperA4 becomes A4 and matches PaperKind.A4. The inner break
                // adds each Crystal value at most once, which keeps Hashtable.Add from throwing on
                // a duplicate key.
                foreach (CrystalDecisions.Shared.PaperSize p in Enum.GetValues(typeof(CrystalDecisions.Shared.PaperSize)))
                {
                    foreach (PaperKind c1p in Enum.GetValues(typeof(PaperKind)))
                    {
                        string s1 = c1p.ToString();
                        string s2 = p.ToString().Substring(5);
                        if (s1 == s2)
                        {
                            _cvt.Add(p, c1p);
                            break;
                        }
                    }
                }
                // Crystal special-field names mapped to C1 script expressions. GetExpression looks
                // them up by exact match of the trimmed text.
                _cvt.Add("ReportTitle", "Report.ReportName");
                _cvt.Add("PrintDate", "Format(Now, \"Short Date\")");
                _cvt.Add("PrintTime", "Format(Now, \"Short Time\")");
                _cvt.Add("PageNumber", "[Page]");
                _cvt.Add("PageCount", "[Pages]");
            }
            if (_cvtAgg == null)
            {
                _cvtAgg = new Hashtable();
                // No key is a prefix of another key. The prefix test in GetExpression therefore
                // gives the same result whatever order the Hashtable enumerates its keys.
                _cvtAgg.Add("Sum", "Sum");
                _cvtAgg.Add("Count", "Count");
                _cvtAgg.Add("Average", "Avg");
                _cvtAgg.Add("Minimum", "Min");
                _cvtAgg.Add("Maximum", "Max");
                _cvtAgg.Add("PopVariance", "VarP");
                _cvtAgg.Add("SampleVariance", "Var");
                _cvtAgg.Add("PopStandardDeviation", "StDevP");
                _cvtAgg.Add("SampleStandardDeviation", "StDev");
            }
        }

        // event raised as the importer processes data
        /// <summary>
        /// Occurs when loading.
        /// </summary>
        public event EventHandler Loading;
        /// <summary>
        /// Imports the specified RPT file.
        /// </summary>
        /// <param name="rptFile">The RPT file.</param>
        /// <param name="reportList">The report list array.</param>
        /// <returns>Always false; the imported reports are added to the report list.</returns>
        bool IC1ReportImportFilter.Import(string rptFile, System.Collections.ArrayList reportList)
        {
            // save report list
            _rptList = reportList;
            // Stored before the private Import runs, because that method reads both fields.
            _defName = Path.GetFileNameWithoutExtension(rptFile);

            // load Crystal Report document
            ReportDocument rpt = new ReportDocument();
            // Load raises an exception if the file cannot be opened. In that case nothing is added
            // to the list.
            rpt.Load(rptFile);

            // convert to C1Report
            Import(rpt, new C1.Win.C1Report.C1Report());

            // all done
            return false;
        }
        /// <summary>
        /// Fills c1r from rpt, adds it to _rptList first and raises Loading. It then sets the data
        /// source, layout, groups and sections in that order. Groups must exist before the sections
        /// loop, because the footer numbering depends on c1r.Groups.Count.
        /// </summary>
        private bool Import(ReportDocument rpt, C1Report c1r)
        {
            // set C1Report properties
            c1r.ReportName = _defName;
            // Only a main report's summary title can override the file-based name. Subreports are
            // renamed by the caller after this method returns.
            if (!rpt.IsSubreport)
            {
                string reportName = rpt.SummaryInfo.ReportTitle;
                if (reportName != null && reportName.Length > 0)
                {
                    c1r.ReportName = reportName;
                }
            }
            // The report is added before its fields are processed. A main report therefore
            // precedes its subreports in the list.
            _rptList.Add(c1r);

            // notify "Loading" event
            if (Loading != null)
            {
                // Raised once for every report, including each subreport imported through
                // recursion.
                Loading(this, EventArgs.Empty);
            }

            // set up the connection string and record source from the first usable table
            foreach (CrystalDecisions.CrystalReports.Engine.Table table in rpt.Database.Tables)
            {
                // get connection info
                ConnectionInfo ci = table.LogOnInfo.ConnectionInfo;

                // if this is an MDB database..
                string mdb = ci.ServerName;
                // A server name containing this marker is replaced by a fixed local MDB path. That
                // path then takes the MDB branch below.
                if (mdb.IndexOf("Xtreme") > -1)
                {
                    mdb = @"c:\Program Files\Microsoft Visual Studio .NET\Crystal Reports\Samples\Database\xtreme.mdb";
                }
                // The case-insensitive extension test selects a Jet OLE DB connection. The loop
                // stops at the first table that yields any connection string; if no table does,
                // ConnectionString is left unchanged.
                if (mdb.ToLower().EndsWith(".mdb"))
                {
                    // set connection string
                    string ss = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdb;
                    c1r.DataSource.ConnectionString = ss;
                    // Closing brackets in the table name are doubled so the name stays inside the
                    // delimiters. For example, a]b becomes "select * from [a]]b]".
                    c1r.DataSource.RecordSource = "select * from [" + table.Name.Replace("]", "]]") + "]";
                    break;
                }

                // get pieces of a SQL connection string
                string dbServer   = ci.ServerName;
                string dbCatalog  = ci.DatabaseName;
                // A SQL Server connection is built only when both the server name and the database
                // name are non-empty.
                if (dbServer.Length > 0 && dbCatalog.Length > 0)
                {
                    string ss = string.Format("Provider=SQLOLEDB.1;Data Source={0};Initial Catalog={1};", dbServer, dbCatalog);
                    // When a user ID is present, SQL credentials are used, and the password is
                    // appended only if it is non-empty. Otherwise Windows integrated security is
                    // requested.
                    if (ci.UserID.Length > 0)
                    {
                        ss += string.Format("Persist Security Info=True;User ID={0};", ci.UserID);
                        if (ci.Password.Length > 0)
                        {
                            ss += string.Format("Password={0};", ci.Password);
                        }
                    }
                    else
                    {
                        ss += "Integrated Security=SSPI;";
                    }
                    c1r.DataSource.ConnectionString = ss;
                    c1r.DataSource.RecordSource = "select * from [" + table.Name.Replace("]", "]]") + "]";
                    break;
                }
            }

            // found multi-table data source...
            if (rpt.Database.Tables.Count > 1)
            {
                // Only the first usable table was mapped above. This warning asks the user to
                // finish the record source by hand.
                string msg = "This report contains a multi-table data source.\r\n" +
                    "After importing it, remember to set the DataSource.RecordSource property to the appropriate SQL statement.";
                System.Windows.Forms.MessageBox.Show(msg, "Crystal Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            
            // not a sub-report? then it can have a "master" format
            if (!rpt.IsSubreport)
            {
                // set layout properties
                C1.Win.C1Report.Layout lo = c1r.Layout;
                // Page settings are copied only for a main report. A paper size missing from the
                // table defaults to Letter.
                lo.Width = rpt.PrintOptions.PageContentWidth;
                if (_cvt.Contains(rpt.PrintOptions.PaperOrientation))
                {
                    lo.Orientation = (OrientationEnum)_cvt[rpt.PrintOptions.PaperOrientation];
                }
                CrystalDecisions.Shared.PageMargins margins = rpt.PrintOptions.PageMargins;
                lo.MarginLeft   = margins.leftMargin;
                lo.MarginTop    = margins.topMargin;
                lo.MarginRight  = margins.rightMargin;
                lo.MarginBottom = margins.bottomMargin;
                lo.PaperSize    = (_cvt.Contains(rpt.PrintOptions.PaperSize)) ? (PaperKind)_cvt[rpt.PrintOptions.PaperSize] : PaperKind.Letter;
            }

            // get data definition
            DataDefinition doc = rpt.DataDefinition;

            // add group headers and footers
            foreach (CrystalDecisions.CrystalReports.Engine.Group g in doc.Groups)
            {
                // Each Crystal group becomes a C1 group. Its expression comes from the condition
                // field, and its sort comes from the first sort field with the same name and a
                // known direction. Without such a sort field the group gets NoSort.
                FieldDefinition fd = g.ConditionField;
                string expr = GetExpression(doc, fd.FormulaName);
                SortEnum sortOrder = SortEnum.NoSort;
                foreach (SortField s in doc.SortFields)
                {
                    if (s.Field.Name == fd.Name && _cvt.Contains(s.SortDirection))
                    {
                        sortOrder = (SortEnum)_cvt[s.SortDirection];
                        break;
                    }
                }
                c1r.Groups.Add(g.ConditionField.Name + " Group", expr, sortOrder);
            }

            // build sections
            int groupHeader = (int)SectionTypeEnum.GroupHeader1;
            // Example with two groups: footer numbering starts at 8 and the next footer gets 6.
            // Headers start at GroupHeader1 and step up by 2. The first header is therefore the
            // outermost group, while the first footer met in area order is the innermost.
            int groupFooter = 4 + 2 * c1r.Groups.Count; // section type for the innermost group footer
            foreach (Area area in rpt.ReportDefinition.Areas)
            {
                // get C1Report section type
                SectionTypeEnum sectionType = (SectionTypeEnum)_cvt[area.Kind];
                // Group areas override the single table entry, so that each nested group gets its
                // own section type.
                switch (area.Kind)
                {
                    case AreaSectionKind.GroupHeader:
                        sectionType = (SectionTypeEnum)groupHeader;
                        groupHeader += 2;
                        break;
                    case AreaSectionKind.GroupFooter:
                        sectionType = (SectionTypeEnum)groupFooter;
                        groupFooter -= 2;
                        break;
                }

                // get C1 section
                C1.Win.C1Report.Section c1s = c1r.Sections[sectionType];
                c1s.Name = area.Kind.ToString();

                // set C1 section formatting
                AreaFormat af = area.AreaFormat;
                c1s.Visible = !af.EnableSuppress;
                c1s.KeepTogether = af.EnableKeepTogether;
                c1s.Repeat = true;
                // Both flags give BeforeAndAfter. A break after the report footer, or before the
                // report header, is not applied.
                if (af.EnableNewPageAfter && af.EnableNewPageBefore)
                {
                    c1s.ForcePageBreak = ForcePageBreakEnum.BeforeAndAfter;
                }
                else if (af.EnableNewPageAfter && c1s.Type != SectionTypeEnum.Footer)
                {
                    c1s.ForcePageBreak = ForcePageBreakEnum.After;
                }
                else if (af.EnableNewPageBefore && c1s.Type != SectionTypeEnum.Header)
                {
                    c1s.ForcePageBreak = ForcePageBreakEnum.Before;
                }
                
                // iterate over sections
                int  top = 0;
                // A Crystal area can hold several sections, but they are stacked into one C1
                // section. The variable top accumulates the heights, so sections of 300 and 200
                // end with a height of 500, and the second section's objects move down by 300.
                foreach (CrystalDecisions.CrystalReports.Engine.Section crs in area.Sections)
                {
                    // section height
                    c1s.Height = crs.Height + top;

                    // section formatting
                    SectionFormat sf = crs.SectionFormat;
                    // White counts as no fill. When several stacked sections have a colour, the
                    // last non-white one wins.
                    if (sf.BackgroundColor.ToArgb() != Color.White.ToArgb())
                    {
                        c1s.BackColor = sf.BackgroundColor;
                    }

                    // iterate over fields
                    foreach (ReportObject ro in crs.ReportObjects)
                    {
                        // add field to C1 report
                        Rectangle rc = new Rectangle(ro.Left, ro.Top + top, ro.Width, ro.Height);
                        // Each field is created with its position offset by the stacked height.
                        // ImportField then sets its content and formatting.
                        C1.Win.C1Report.Field c1f = c1s.Fields.Add(ro.Name, null, rc);

                        // import field
                        ImportField(doc, ro, c1s, c1f);
                    }
                    top += crs.Height;
                }
            }

            // all done
            return true;
        }
        /// <summary>
        /// Copies the formatting common to all objects, then the border, then the settings for one
        /// object type. Each branch returns, so only the first matching type applies. Objects that
        /// match no type get a visible placeholder.
        /// </summary>
        private void ImportField(DataDefinition doc, ReportObject ro, C1.Win.C1Report.Section c1s, C1.Win.C1Report.Field c1f)
        {
            // copy formatting to C1Report field
            ObjectFormat format = ro.ObjectFormat;
            c1f.CanGrow = format.EnableCanGrow;
            c1f.Visible = !format.EnableSuppress;
            if (_cvt.Contains(format.HorizontalAlignment))
            {
                c1f.Align = (FieldAlignEnum)_cvt[format.HorizontalAlignment];
            }

            // convert borders
            ImportFieldBorder(doc, ro, c1s, c1f);

            // iterate on field types: FieldObject
            FieldObject fo = ro as FieldObject;
            // A data field's text becomes a calculated C1 expression built from its formula name.
            if (fo != null)
            {
                c1f.Font = fo.Font;
                c1f.ForeColor = fo.Color;
                c1f.Text = GetExpression(doc, fo.DataSource.FormulaName);
                c1f.Calculated = true;
                if (fo.FieldFormat.CommonFormat.EnableSuppressIfDuplicated) 
                {
                    c1f.HideDuplicates = true;
                }
                if (fo.DataSource.Kind == FieldKind.RunningTotalField)
				{
					RunningTotalFieldDefinition rt = doc.RunningTotalFields[fo.DataSource.Name];
					// A running total resets per group when its definition names a group.
					// Otherwise it accumulates over the whole report.
					c1f.RunningSum = rt.Group != null ? RunningSumEnum.Group : RunningSumEnum.All;
				}

                // format numerics
                try
                {
                    // A currency symbol selects the Currency format. Otherwise a grouped integer
                    // pattern is used, and for example DecimalPlaces 2 gives "#,##0.00".
                    NumericFieldFormat nf = fo.FieldFormat.NumericFormat;
                    if (nf.CurrencySymbolFormat != CurrencySymbolFormat.NoSymbol)
                    {
                        c1f.Format = "Currency";
                    }
                    else
                    {
                        c1f.Format = "#,##0";
                        if (nf.DecimalPlaces > 0)
                        {
                            c1f.Format += "." + new string('0', nf.DecimalPlaces);
                        }
                    }
                }
                catch
                {
                    // If reading the numeric format throws, Format keeps whatever was assigned
                    // before the exception, and the import continues.
                    System.Console.WriteLine("not currency...");
                }
                return;
            }
            
            // iterate on field types: TextObject
            TextObject to = ro as TextObject;
            if (to != null)
            {
                c1f.Font = to.Font;
                c1f.ForeColor = to.Color;
                c1f.Text = to.Text;
                return;
            }

            // iterate on field types: LineObject
            LineObject lo = ro as LineObject;
            if (lo != null)
            {
                c1f.BorderColor = lo.LineColor;
                c1f.LineWidth = lo.LineThickness;
                c1f.LineSlant = LineSlantEnum.Forward;
                c1f.BorderStyle = (_cvt.Contains(lo.LineStyle)) ? (C1.Win.C1Report.BorderStyleEnum)_cvt[lo.LineStyle] : BorderStyleEnum.Solid;
                // A zero-height line is moved down by its own width. For example, width 10 moves
                // Top down by 10.
                if (c1f.Height == 0)
                {
                    c1f.Top += c1f.LineWidth;
                }
                return;
            }

            // iterate on field types: BoxObject
            BoxObject bo = ro as BoxObject;
            if (bo != null)
            {
                if (bo.FillColor.ToArgb() != Color.White.ToArgb())
                {
                    c1f.BackColor = bo.FillColor;
                }
                // Any exception here is swallowed. Properties after the failing step stay unset,
                // but the box field is kept.
                try
                {
                    if (bo.EnableExtendToBottomOfSection)
                    {
                        c1f.Anchor = AnchorEnum.TopAndBottom;
                    }
                    c1f.BorderColor = bo.LineColor;
                    c1f.LineWidth = bo.LineThickness;
                    c1f.LineSlant = LineSlantEnum.NoSlant;
                    c1f.BorderStyle = (_cvt.Contains(bo.LineStyle)) ? (C1.Win.C1Report.BorderStyleEnum)_cvt[bo.LineStyle] : BorderStyleEnum.Solid;
                }
                catch
                {
                    // eat this one
                }
                return;
            }

            // iterate on field types: SubreportObject
            SubreportObject sro = ro as SubreportObject;
            if (sro != null)
            {
                // create nested C1Report
                string rptName = sro.SubreportName;
                // The subreport is imported recursively, which also adds it to _rptList. Its name
                // is then replaced by the subreport name without an extension.
                ReportDocument doc1 = sro.OpenSubreport(rptName);
                C1.Win.C1Report.C1Report c1sr = new C1.Win.C1Report.C1Report();
                Import(doc1, c1sr);
                c1sr.ReportName = Path.GetFileNameWithoutExtension(rptName);

                // set links
                if (sro.EnableOnDemand)
                {
                    // On-demand subreports become blue, underlined link text. No nested report is
                    // attached to the field in this case.
                    c1f.Text = doc1.Name;
                    c1f.ForeColor = Color.Blue;
                    c1f.Font.Underline = true;
                }
                else
                {
                    // Builds a link expression from the selection formula. For example,
                    // "{Orders.CustID} = {?Link.CustID}" becomes "[CustID] = [CustID]" and then
                    // "\"[CustID] = \" & [CustID]".
                    string linkField = FixFieldRef(doc1.RecordSelectionFormula);
                    linkField = "\"" + linkField.Replace(" = ", " = \" & ");
                    // Only one link is converted. With more than one parameter field the user is
                    // warned to edit the field text.
                    if (doc1.DataDefinition.ParameterFields.Count > 1)
                    {                        
                        string msg = string.Format("This report contains subreport with multiple links." + 
                            "\r\nThe import utility currently handles a single link. After importing, remember" +
                            " to set the Text property of the subreport field '{0}'" + 
                            " to the appropriate linking expression.", c1f.Name);
                        System.Windows.Forms.MessageBox.Show(msg, "Crystal Import", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    c1f.Text = linkField;
                    c1f.Subreport = c1sr;
                }
                return;
            }

            // tag and colorcode unhandled objects...
            System.Console.WriteLine(ro.Kind);
            // Unhandled object kinds get descriptive text, a light blue fill and a black border,
            // so they stand out in the designer.
            c1f.Text = "Untranslated " + ro.Kind + ": " + ro.Name;
            c1f.BackColor = Color.LightBlue;
            c1f.BorderStyle = BorderStyleEnum.Solid;
            c1f.BorderColor = Color.Black;
        }
        /// <summary>
        /// Converts a Crystal border into C1 settings or extra fields. Line objects are skipped
        /// because ImportField sets their lines itself.
        /// </summary>
        private void ImportFieldBorder(DataDefinition doc, ReportObject ro, C1.Win.C1Report.Section c1s, C1.Win.C1Report.Field c1f)
        {
            // don't process lines here
            if (ro is LineObject)
            {
                return;
            }

            // set field shading
            Border bdr = ro.Border;
            // A non-white background becomes the field's fill. A box's own FillColor, set later in
            // ImportField, can replace it.
            if (bdr.BackgroundColor.ToArgb() != Color.White.ToArgb())
            {
                c1f.BackColor = bdr.BackgroundColor;
            }

            // add all-sides border?
            bool hasOutline = false;
            // When all four sides have a line, a single solid outline is used instead of four
            // separate line fields.
            if (GetLineWidth(bdr.LeftLineStyle) > 0 && 
                GetLineWidth(bdr.TopLineStyle) > 0 && 
                GetLineWidth(bdr.RightLineStyle) > 0 && 
                GetLineWidth(bdr.BottomLineStyle) > 0)
            {
                hasOutline = true;
                c1f.BorderStyle = BorderStyleEnum.Solid;
                c1f.BorderColor = bdr.BorderColor;
            }

            // fields with CanGrow or CanShrink get no separate border lines
            if (c1f.CanGrow|| c1f.CanShrink)
            {
                // Growing or shrinking fields get neither separate side lines nor a drop shadow,
                // because those fields would not follow the size change.
                return;
            }
            
            // add top side
            if (!hasOutline && GetLineWidth(bdr.TopLineStyle) > 0)
            {
                // Each side becomes a zero-height or zero-width line field along the matching
                // edge. The suffixes lt, lb, ll and lr keep the names distinct. The top side
                // repeats the settings that FormatBorderField applies to the other sides.
                C1.Win.C1Report.Field line = c1s.Fields.Add(c1f.Name + "lt", null, c1f.Left, c1f.Top, c1f.Width, 0);
                line.LineSlant = LineSlantEnum.Forward;
                line.LineWidth = GetLineWidth(bdr.TopLineStyle);
                line.BorderColor = bdr.BorderColor;
                line.BorderStyle = BorderStyleEnum.Solid;
                line.SetZOrder(true);
            }

            // add bottom side
            if (!hasOutline && GetLineWidth(bdr.BottomLineStyle) > 0)
            {
                C1.Win.C1Report.Field line = c1s.Fields.Add(c1f.Name + "lb", null, c1f.Left, c1f.Top + c1f.Height, c1f.Width, 0);
                FormatBorderField(line, bdr, bdr.BottomLineStyle);
            }

            // add left side
            if (!hasOutline && GetLineWidth(bdr.LeftLineStyle) > 0)
            {
                C1.Win.C1Report.Field line = c1s.Fields.Add(c1f.Name + "ll", null, c1f.Left, c1f.Top, 0, c1f.Height);
                FormatBorderField(line, bdr, bdr.LeftLineStyle);
            }

            // add right side
            if (!hasOutline && GetLineWidth(bdr.RightLineStyle) > 0)
            {
                C1.Win.C1Report.Field line = c1s.Fields.Add(c1f.Name + "lr", null, c1f.Left + c1f.Width, c1f.Top, 0, c1f.Height);
                FormatBorderField(line, bdr, bdr.RightLineStyle);
            }

            // add drop shadow
            if (bdr.HasDropShadow)
            {
                // The shadow is a copy of the field's rectangle moved 60 units right and down,
                // filled with the border colour. For example, a field at (100,200) gets a shadow
                // at (160,260).
                Rectangle rc = new Rectangle((int)c1f.Left, (int)c1f.Top, (int)c1f.Width, (int)c1f.Height);
                rc.Offset(60, 60);
                C1.Win.C1Report.Field line = c1s.Fields.Add(c1f.Name + "sh", null, rc);
                line.BackColor = bdr.BorderColor;
                line.SetZOrder(false);
            }
        }
        /// <summary>
        /// Applies the shared line settings to a side-border field. The width comes from the
        /// Crystal line style.
        /// </summary>
        private void FormatBorderField(C1.Win.C1Report.Field f, Border bdr, LineStyle ls)
        {
            f.LineSlant     = LineSlantEnum.Forward;
            f.LineWidth     = GetLineWidth(ls);
            f.BorderColor   = bdr.BorderColor;
            f.BorderStyle   = BorderStyleEnum.Solid;
            f.SetZOrder(true);
        }
        /// <summary>
        /// Returns 0 for no line, 30 for a double line and 10 for any other style. The result
        /// serves both as a test for whether a side exists and as the line width.
        /// </summary>
        private int GetLineWidth(LineStyle ls)
        {
            switch (ls)
            {
                case LineStyle.NoLine:
                case LineStyle.EmptyString:
                    return 0;
                case LineStyle.DoubleLine:
                    return 30;
            }
            return 10;
        }

        // resolve formula and field references
        private string GetExpression(DataDefinition doc, string expr)
        {
            // clean up a bit
            expr = expr.Trim();

            // convert crystal functions
            if (expr.StartsWith("GroupName({"))
            {
                try
                {
                    // Removes the 11-character prefix and the trailing "})". For example,
                    // "GroupName({Customer.Country})" becomes "Customer.Country", and the
                    // expression is resolved again from the named group's condition field.
                    expr = expr.Substring(11, expr.Length - 13);
                    GroupNameFieldDefinition gn = doc.GroupNameFields[expr];
                    return GetExpression(doc, gn.Group.ConditionField.FormulaName);
                }
                catch
                {
                    // Each parse branch returns marker text instead of throwing, so the import
                    // continues with a visibly broken field.
                    return @"** failed to parse " + expr;
                }
            }

            // convert {@formula}
            if (expr.StartsWith("{@") && expr.EndsWith("}"))
            {
                try
                {
                    // Removes "{@" and "}" to get the formula name. The formula's text is then
                    // returned with its field references rewritten.
                    expr = expr.Substring(2, expr.Length - 3);
                    FormulaFieldDefinition fd = doc.FormulaFields[expr];
                    return FixFieldRef(fd.Text);
                }
                catch
                {
                    return @"** failed to parse " + expr;
                }
            }
            
            // convert {#runningtotal}
            if (expr.StartsWith("{#") && expr.EndsWith("}"))
            {
                try
                {
                    // A running total is resolved to the expression of the field it summarizes.
                    // How the total accumulates is set separately through RunningSum in
                    // ImportField.
                    expr = expr.Substring(2, expr.Length - 3);
                    RunningTotalFieldDefinition rtd = doc.RunningTotalFields[expr];
                    return GetExpression(doc, rtd.SummarizedField.FormulaName);
                }
                catch
                {
                    return @"** failed to parse " + expr;
                }
            }
            
            // convert {%SQLExpressionField}
            if (expr.StartsWith("{%") && expr.EndsWith("}"))
            {
                return "Untranslated SQLExpressionField: " + expr;
            }

            // convert field references
            if (expr.StartsWith("{") && expr.EndsWith("}"))
            {
                // Must come after the {@, {# and {% checks. Otherwise those forms would reach
                // FixFieldRef unchanged.
                return FixFieldRef(expr);
            }

            // convert special variables {variable}
            if (_cvt.Contains(expr))
            {
                return (string)_cvt[expr];
            }

            // convert calculated totals (AggFunction({field}))
            foreach (string key in _cvtAgg.Keys)
            {
                // Keeps the text between the first '(' and the first ',' or ')'. For example,
                // "Sum({Orders.Amount}, {Orders.CustID})" becomes "{Orders.Amount}", resolves to
                // "[Amount]" and returns "Sum([Amount])". Average would give "Avg(...)".
                if (expr.StartsWith(key))
                {
                    int pos = expr.IndexOf('(');
                    if (pos > -1)
                    {
                        expr = expr.Substring(pos + 1);
                    }
                    pos = expr.IndexOf(',');
                    if (pos > -1)
                    {
                        expr = expr.Substring(0, pos);
                    }
                    pos = expr.IndexOf(')');
                    if (pos > -1)
                    {
                        expr = expr.Substring(0, pos);
                    }
                    expr = GetExpression(doc, expr);
                    return string.Format("{0}({1})", _cvtAgg[key], expr);
                }
            }

            // send it back...
            return FixFieldRef(expr);
        }

        // navigate a field reference
        private string FixFieldRef(string expr)
        {
            // Rewrites every {Table.Field} as [Field] by dropping everything up to the first dot.
            // For example, "{Orders.Amount} * 2" becomes "[Amount] * 2", and "{a.b.c}" becomes
            // "[b.c]". Braced text without a dot stays unchanged.
            return Regex.Replace(expr, @"\{[^.}]+\.([^\}]+)\}", "[$1]");
        }

    }
}
