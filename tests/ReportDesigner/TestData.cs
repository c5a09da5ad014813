using System.Runtime.CompilerServices;
using Xunit;

namespace ReportDesignerTests
{
	/// <summary>The part's tests share the registry and WinForms: they run one at a time.</summary>
	[CollectionDefinition("ReportDesigner", DisableParallelization = true)]
	public class ReportDesignerCollection
	{
	}

	internal static class TestData
	{
		/// <summary>A data file beside this source file.</summary>
		public static string File(string name, [CallerFilePath] string source = "")
		{
			return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(source), name);
		}
	}
}
