// Stand-in for the Crystal engine's report document (CrystalDecisions.CrystalReports.Engine). The
// real report file format can't be read here: Load reads the stand-in's own XML description of a
// report, whose elements and attributes are named after the object model's properties, e.g.
//   <ReportDocument Name="Orders">
//     <SummaryInfo ReportTitle="Orders" />
//     <PrintOptions PaperSize="PaperA4" PageContentWidth="10800"><PageMargins leftMargin="720" /></PrintOptions>
//     <ReportDefinition><Areas><Area Kind="Detail"><Sections><Section Height="300"><ReportObjects>
//       <TextObject Name="t1" Width="1440" Height="300" Text="Hello" Font="Arial, 10pt" Color="Navy" />
//     </ReportObjects></Section></Sections></Area></Areas></ReportDefinition>
//   </ReportDocument>
// A list's elements are named by their class (TextObject, FieldObject, Table, Group, ...).
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportDocument
	{
		public string Name { get; set; }
		public bool IsSubreport { get; set; }
		public string RecordSelectionFormula { get; set; } = "";
		public SummaryInfo SummaryInfo { get; } = new SummaryInfo();
		public Database Database { get; } = new Database();
		public PrintOptions PrintOptions { get; } = new PrintOptions();
		public DataDefinition DataDefinition { get; } = new DataDefinition();
		public ReportDefinition ReportDefinition { get; } = new ReportDefinition();

		/// <summary>Reads a report description (see the top of this file).</summary>
		public void Load(string filename)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(filename);
			Read(this, doc.DocumentElement);
		}

		// attributes set properties; a child element fills the object of the property of its name,
		// or, for a list, adds one object per grandchild element, of the class the element names
		private static void Read(object target, XmlElement e)
		{
			Type t = target.GetType();
			foreach (XmlAttribute a in e.Attributes)
			{
				PropertyInfo p = GetProperty(t, a.Name);
				p.SetValue(target, TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(a.Value), null);
			}
			foreach (XmlElement c in e.ChildNodes.OfType<XmlElement>())
			{
				PropertyInfo p = GetProperty(t, c.Name);
				object value = p.GetValue(target, null);
				IList list = value as IList;
				if (list != null)
				{
					Type item = p.PropertyType.GetGenericArguments()[0];
					foreach (XmlElement ce in c.ChildNodes.OfType<XmlElement>())
					{
						object o = Activator.CreateInstance(item.Assembly.GetType(item.Namespace + "." + ce.Name, true));
						Read(o, ce);
						list.Add(o);
					}
					continue;
				}
				if (value == null)
				{
					value = Activator.CreateInstance(p.PropertyType);
					p.SetValue(target, value, null);
				}
				Read(value, c);
			}
		}
		private static PropertyInfo GetProperty(Type t, string name)
		{
			PropertyInfo p = t.GetProperty(name);
			if (p == null)
				throw new FormatException(string.Format("{0} has no '{1}' in a report description.", t.Name, name));
			return p;
		}
	}
}
