/*
 * Checks licence gating: the program's entry point refuses to start without a licence, and
 * Enablements reads product switches, an agent count and the main window title from licence values
 * the tests build themselves.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using ReportDesignerApp;
using Xheo.Licensing;
using Xunit;

namespace ReportDesignerTests
{
	[Collection("ReportDesigner")]
	public class LicenceTests
	{
		// a licence made by the test itself, from name/value pairs
		static ExtendedLicense Licence(params string[] pairs)
		{
			NameValueCollection values = new NameValueCollection();
			// Pairs are read two at a time, key then value, so the argument count must be even.
			for (int i = 0; i < pairs.Length; i += 2)
				values.Add(pairs[i], pairs[i + 1]);
			return new ExtendedLicense(values);
		}

		[Fact]
		public void StartRefusesWithoutALicence()
		{
			TextWriter stderr = Console.Error;
			StringWriter said = new StringWriter();
			// Standard error is swapped for a writer so the refusal text can be checked, and the
			// finally block restores it even if the call throws.
			Console.SetError(said);
			try
			{
				Assert.Equal(1, typeof(Enablements).Assembly.EntryPoint.Invoke(null, null));
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.Contains("cannot start", said.ToString());
		}

		[Fact]
		public void LicenceValuesGiveTheProductsAgentsAndMainWindowTitle()
		{
			ExtendedLicense lic = Licence("GridStudio", "12", "RuleMiner", "1", "NRC", "0");
			Enablements en = new Enablements(lic);
			Assert.True(en.IsEnabledGridStudio());
			Assert.Equal(12, en.GridStudioMaxAgents());
			Assert.True(en.IsEnabledRuleMiner());
			Assert.False(en.IsEnabledNRC());
			Assert.False(en.IsEnabledInstantEnterprise());
			using (MainForm main = new MainForm(lic))
			{
				Assert.Equal("GridStudio™ with RuleMiner™", main.Text);
			}
		}

		[Theory]
		[InlineData("InstantEnterprise=1,GridStudio=3,RuleMiner=1", "InstantEnterprise.NET™ Studio")]
		[InlineData("GridStudio=3", "GridStudio™")]
		[InlineData("GridStudio=0,RuleMiner=2", "RuleMiner Studio ™")]
		[InlineData("NRC=1", "InstantEnterprise.NET™ Studio")]
		public void TitleFollowsThePriorityOfTheProducts(string values, string title)
		{
			// A value such as "A=1,B=3" becomes the flat array A, 1, B, 3 that the helper pairs
			// up.
			string[] pairs = values.Replace('=', ',').Split(',');
			Assert.Equal(title, new Enablements(Licence(pairs)).SetApplicationTitle());
		}

		[Fact]
		public void KeysMatchByPrefixAndOnlyTheFirstCounts()
		{
			// The first key that starts with a product's name decides that product, so the agents
			// key with 0 turns it off and the later exact key is ignored.
			Enablements en = new Enablements(Licence("GridStudioAgents", "0", "GridStudio", "5", "RuleMinerPro", "1"));
			Assert.False(en.IsEnabledGridStudio());
			Assert.Equal(0, en.GridStudioMaxAgents());
			Assert.True(en.IsEnabledRuleMiner());
			// A value too large for the type it is converted to throws instead of enabling the
			// product.
			Assert.Throws<OverflowException>(() => new Enablements(Licence("NRC", "40000")).IsEnabledNRC());
		}
	}
}
