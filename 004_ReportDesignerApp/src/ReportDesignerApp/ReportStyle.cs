/*
 * A report style holds three fonts, five colors, a divider line width and page margins. It turns
 * them into and back from one semicolon-separated definition string, draws a cached preview image,
 * and applies them to a C1Report. The constructor fills every field by running the StyleDefinition
 * setter. Each font, color and line-width setter clears the cached preview, so the next Preview
 * read redraws it. StyleList builds the fixed built-in styles and then adds custom ones from app
 * settings.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.C1Report;

namespace ReportDesignerApp
{
	/// <summary>
	/// Represents a report style (i.g. Soft Gray).
	/// </summary>
	public class ReportStyle : ICloneable
	{
		public ReportStyle(string definition, bool builtIn)
		{
			StyleDefinition = definition;
			_builtIn = builtIn;

			// The setter may leave _margins null: the margins field can carry a '-', as the
			// built-ins' "-1,-1,-1,-1" does, or parsing can fail. In that case the style gets zero
			// margins, which Apply treats as "leave the report's margins alone".
			if (_margins == null) _margins = new Margins(0, 0, 0, 0);
		}

		#region Name

		private string _name;
		[ParenthesizePropertyName(true)]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		#endregion

		#region Header Section

		private Font _fontHeader;
		public Font HeaderFont
		{
			get { return _fontHeader; }
			set { _fontHeader = value; _preview = null; }
		}

		private Color _clrHeader;
		public Color HeaderForeColor
		{
			get { return _clrHeader; }
			set { _clrHeader = value; _preview = null; }
		}

		private Color _clrHeaderBack;
		public Color HeaderBackColor
		{
			get { return _clrHeaderBack; }
			set { _clrHeaderBack = value; _preview = null; }
		}

		#endregion

		#region Column Headers

		private Font _fontLabel;
		public Font LabelFont
		{
			get { return _fontLabel; }
			set { _fontLabel = value; _preview = null; }
		}

		private Color _clrLabel;
		public Color LabelForeColor
		{
			get { return _clrLabel; }
			set { _clrLabel = value; _preview = null; }
		}

		#endregion

		#region Detail Section

		private Font _fontDetail;
		public Font DetailFont
		{
			get { return _fontDetail; }
			set { _fontDetail = value; _preview = null; }
		}

		private Color _clrDetail;
		public Color DetailForeColor
		{
			get { return _clrDetail; }
			set { _clrDetail = value; _preview = null; }
		}

		#endregion

		#region Dividing line between header and body

		private Color _clrLine;
		public Color LineColor
		{
			get { return _clrLine; }
			set { _clrLine = value; _preview = null; }
		}

		private int _widLine;
		[TypeConverter(typeof(C1.Win.C1Report.Design.PageUnitConverter))]
		public double LineWidth
		{
			get { return _widLine; }
			// Casting truncates and negatives clamp to zero, so 10.7 is stored as 10 and -3 as 0.
			// Preview treats the value as twips, dividing by 1440 per inch.
			set { _widLine = Math.Max(0, (int)value); _preview = null; }
		}

		#endregion

		#region Margins

		private Margins _margins;
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Margins Margins
		{
			// There is no setter, so edits made in a property grid change this same Margins object
			// in place without clearing the preview.
			get { return _margins; }
		}

		#endregion

		#region String representation

		private bool _builtIn;
		/// <summary>
		/// Set true only once fields 0 through 9 have parsed; StyleList drops custom styles whose
		/// flag is still false.
		/// </summary>
		private bool _valid;
		/// <summary>
		/// Gets a value indicating whether this is a custom (non built-in) style.
		/// </summary>
		[Browsable(false)]
		public bool IsCustom
		{
			get { return !_builtIn; }
		}

		/// <summary>
		/// Gets or sets a string containing a style definition.
		/// </summary>
		[Browsable(false)]
		public string StyleDefinition
		{
			get 
			{
				TypeConverter fc = TypeDescriptor.GetConverter(typeof(Font));
				TypeConverter colc = TypeDescriptor.GetConverter(typeof(Color));
				TypeConverter mc = TypeDescriptor.GetConverter(typeof(Margins));
				// The field order is name, header/label/detail fonts, header/label/detail fore
				// colors, header back color, line color, line width and margins. The setter below
				// reads the fields back by the same positions.
				return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10}",
					_name,
					fc.ConvertToInvariantString(_fontHeader),
					fc.ConvertToInvariantString(_fontLabel),
					fc.ConvertToInvariantString(_fontDetail),
					colc.ConvertToInvariantString(_clrHeader),
					colc.ConvertToInvariantString(_clrLabel),
					colc.ConvertToInvariantString(_clrDetail),
					colc.ConvertToInvariantString(_clrHeaderBack),
					colc.ConvertToInvariantString(_clrLine),
					_widLine,
					mc.ConvertToInvariantString(_margins));
			}
			set
			{
				TypeConverter fc = TypeDescriptor.GetConverter(typeof(Font));
				TypeConverter colc = TypeDescriptor.GetConverter(typeof(Color));
				TypeConverter mc = TypeDescriptor.GetConverter(typeof(Margins));
				// If there are too few fields, an index exception is swallowed by the empty catch.
				// Fields assigned before the failure keep their new values. A string with only ten
				// fields still ends with _valid true, because the failure comes after it is set.
				string[] p = value.Split(new char[]{';'});
				try
				{
					_valid = false;
					_name = p[0].Trim();
					_fontHeader = (Font)fc.ConvertFromInvariantString(p[1]);
					_fontLabel = (Font)fc.ConvertFromInvariantString(p[2]);
					_fontDetail = (Font)fc.ConvertFromInvariantString(p[3]);
					_clrHeader = (Color)colc.ConvertFromInvariantString(p[4]);
					_clrLabel = (Color)colc.ConvertFromInvariantString(p[5]);
					_clrDetail = (Color)colc.ConvertFromInvariantString(p[6]);
					_clrHeaderBack = (Color)colc.ConvertFromInvariantString(p[7]);
					_clrLine = (Color)colc.ConvertFromInvariantString(p[8]);
					_widLine = int.Parse(p[9]);
					_valid = true;
					// When the margins text has a '-', the margins already held are kept rather
					// than parsed.
					if (p[10].IndexOf('-') < 0) // handle old-style margins
						_margins = (Margins)mc.ConvertFromInvariantString(p[10]);
				}
				catch {}
			}
		}

		#endregion

		#region ICloneable

		public object Clone()
		{
			// The copy goes through the definition string, so it is always a custom style, even
			// when cloned from a built-in. Its preview is not copied and is redrawn on first use.
			return new ReportStyle(StyleDefinition, false);
		}

		#endregion

		#region Applying

		public void Apply(C1Report rpt)
		{
			// margins
			Layout lt = rpt.Layout;
			// Only positive margins override; a zero margin leaves the report's layout value
			// unchanged.
			if (_margins.Left > 0) lt.MarginLeft = _margins.Left;
			if (_margins.Right > 0) lt.MarginRight = _margins.Right;
			if (_margins.Top > 0) lt.MarginTop = _margins.Top;
			if (_margins.Bottom > 0) lt.MarginBottom = _margins.Bottom;

			// default font
			rpt.Font = _fontDetail;

			// header
			Section s = rpt.Sections.Header;
			s.BackColor = _clrHeaderBack;
			this.Apply(s, _fontHeader, _clrHeader);

			// page header
			s = rpt.Sections.PageHeader;
			this.Apply(s, _fontLabel, _clrLabel);

			// group headers
			foreach (Group g in rpt.Groups)
			{
				// Group headers use the per-field rule: calculated fields get detail styling and
				// the rest get label styling.
				this.Apply(g.SectionHeader);
			}

			// detail
			s = rpt.Sections.Detail;
			this.Apply(s);

			// footer
			s = rpt.Sections.Footer;
			this.Apply(s, _fontLabel, _clrLabel);

			// divider line
			if (_clrLine != Color.Transparent)
			{
				// The divider goes at the bottom of the page header when it is visible and has
				// height. Otherwise it goes at the bottom of the last group's header, and if
				// neither qualifies no line is added.
				s = rpt.Sections.PageHeader;
				if (!s.Visible || s.Height == 0) s = null;
				if (s == null && rpt.Groups.Count > 0)
				{
					s = rpt.Groups[rpt.Groups.Count - 1].SectionHeader;
					if (!s.Visible || s.Height == 0) s = null;
				}
				if (s != null)
				{
					// For example, a 500-tall section with a 60-wide line puts the field's top at
					// 440; a section shorter than the line gives 0.
					double y = Math.Max(0, s.Height - _widLine);
					double dw = rpt.Layout.Width;
					// An existing "divLine" field is reused, so running Apply again restyles it
					// and moves it to y instead of adding a second line.
					Field fl = s.Fields.Contains("divLine") ? s.Fields["divLine"] : s.Fields.Add("divLine", null, 0, y, dw, _widLine);
					fl.Top = y;
					// Widths above 5 are drawn as a filled band of that height. Thinner ones
					// become a zero-height slashed line, which lies flat across the report width.
					if (_widLine > 5)
					{
						fl.BackColor = _clrLine;
						fl.Height = _widLine;
						fl.LineWidth = 0;
					}
					else // draw thin lines as lines
					{
						fl.BorderColor = _clrLine;
						fl.LineWidth = _widLine;
						fl.LineSlant = LineSlantEnum.Slash;
						fl.Height = 0;
					}
				}
			}
		}

		public override string ToString()
		{
			// Built-in styles are shown in brackets, for example "[Bold]".
			return IsCustom ? _name : string.Format("[{0}]", _name);
		}

		#endregion

		#region Built-In styles

		public static ArrayList StyleList
		{
			get
			{
				// Each read builds new style objects and reparses the custom list, so previews and
				// edits are not shared between calls.
				ArrayList list = new ArrayList();

				// Bold
				list.Add(new ReportStyle("Bold;Times New Roman,20pt,style=Bold;Arial,10pt,style=Bold;Times New Roman,9pt;128,0,0;128,0,0;Black;Transparent;Black;60;-1,-1,-1,-1", true));

				// Casual
				list.Add(new ReportStyle("Casual;Tahoma,24pt,style=Bold;Arial,10pt,style=Bold;Arial,10pt;0,128,128;Black;Black;Transparent;0,128,128;40;-1,-1,-1,-1", true));

				// Compact
				list.Add(new ReportStyle("Compact;Haettenschweiler,28pt,style=Bold;Haettenschweiler,14pt,style=Bold;Arial,9pt;Black;Black;Black;Transparent;Transparent;0;-1,-1,-1,-1", true));

				// Corporate
				list.Add(new ReportStyle("Corporate;Times New Roman,20pt,style=Bold,Italic;Times New Roman,11pt,style=Bold,Italic;Arial,8pt;Navy;Navy;Black;Transparent;LightGray;60;-1,-1,-1,-1", true));

				// Formal
				list.Add(new ReportStyle("Formal;Times New Roman,24pt;Times New Roman,10pt,style=Bold;Arial,8pt;Black;Black;Black;Transparent;Transparent;0;-1,-1,-1,-1", true));

				// Soft Gray
				list.Add(new ReportStyle("Soft Gray;Arial,24pt,style=Bold;Arial,9pt,style=Bold;Times New Roman,11pt;White;Black;Black;192,192,192;192,192,192;10;-1,-1,-1,-1", true));

				// custom
				foreach (string s in Util.AppSettings.LoadList("customstyles"))
				{
					ReportStyle cs = new ReportStyle(s, false);
					bool exists = false;
					foreach (ReportStyle rs in list)
					{
						// The name match is exact and case-sensitive. A custom style named like a
						// built-in, or like an earlier custom style, is skipped.
						if (rs._name == cs._name) exists = true;
					}
					if (cs._valid && !exists)
						list.Add(cs);
				}

				// done
				return list;
			}
		}

		private Image _preview;
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Image Preview
		{
			get
			{
				if (_preview == null)
				{
					// create style preview image
					Bitmap bmp = new Bitmap(150, 105);
					StringFormat sf = StringFormat.GenericTypographic;
					using (Graphics g = Graphics.FromImage(bmp))
					{
						g.FillRectangle(Brushes.White, 0, 0, bmp.Width, bmp.Height);
						// The header band starts at (4,4), 142 pixels wide, and is 4 pixels plus
						// one header-font line tall.
						Rectangle rc = new Rectangle(4, 4, bmp.Width - 8, 4);
						rc.Height += (int)g.MeasureString("A", _fontHeader).Height;
						if (_clrHeaderBack != Color.Transparent)
						{
							using (SolidBrush br = new SolidBrush(_clrHeaderBack))
							{
								g.FillRectangle(br, rc);
							}
						}
						// The title is inset 2 pixels so its text does not touch the edges of the
						// colored band.
						rc.Inflate(-2, -2);
						using (SolidBrush br = new SolidBrush(_clrHeader))
						{
							g.DrawString("Title", _fontHeader, br, rc, sf);
						}
						// The label row starts 5 pixels below the header band and is one
						// label-font line plus 2 pixels tall.
						rc.Offset(0, rc.Height + 5);
						rc.Height = (int)g.MeasureString("A", _fontLabel).Height + 2;
						using (SolidBrush br = new SolidBrush(_clrLabel))
						{
							g.DrawString("Label above Detail", _fontLabel, br, rc, sf);
						}
						rc.Offset(0, rc.Height - 2);
						if (_widLine > 0 && _clrLine != Color.Transparent)
						{
							// Twips become pixels at the screen DPI, with at least one pixel. At
							// 96 DPI a width of 60 gives 4 pixels, and a width of 10 gives 0.67,
							// which the max raises to 1.
							rc.Height = (int)Math.Max(1, _widLine * g.DpiY / 1440f);
							using (SolidBrush br = new SolidBrush(_clrLine))
							{
								g.FillRectangle(br, rc);
							}
							rc.Offset(0, rc.Height);
						}
						rc.Offset(0, 3);
						// The detail text may use the rest of the bitmap height; anything past the
						// edge is clipped by the bitmap.
						rc.Height = bmp.Height;
						using (SolidBrush br = new SolidBrush(_clrDetail))
						{
							g.DrawString("Control from Detail", _fontDetail, br, rc, sf);
						}
					}
					Bitmap bmpMonitor = ReportWizard.BitmapFromStream("styleTemplate.bmp", Color.Red);
					using (Graphics g = Graphics.FromImage(bmpMonitor))
					{
						// draw preview
						Rectangle rc = new Rectangle(0, 71, bmp.Width, bmp.Height);
						rc.Offset(2, 2);
						g.FillRectangle(Brushes.DarkGray, rc);
						rc.Offset(-2, -2);
						g.DrawImageUnscaled(bmp, rc);
						g.DrawRectangle(Pens.Black, rc);
						_preview = bmpMonitor;
					}
				}
				// done
				return _preview;
			}
		}

		/// <summary>
		/// Calculated fields take the detail font and color; all other fields take the label font
		/// and color.
		/// </summary>
		private void Apply(Section section)
		{
			foreach (Field f in section.Fields)
			{
				if (f.Calculated)
				{
					f.Font = _fontDetail;
					f.ForeColor = _clrDetail;
				}
				else
				{
					f.Font = _fontLabel;
					f.ForeColor = _clrLabel;
				}
			}
		}
		/// <summary>
		/// Every field in the section gets the same font and fore color; back colors are not
		/// changed here.
		/// </summary>
		private void Apply(Section section, Font font, Color color)
		{
			foreach (Field f in section.Fields)
			{
				f.Font = font;
				f.ForeColor = color;
			}
		}

		#endregion
	}
}
