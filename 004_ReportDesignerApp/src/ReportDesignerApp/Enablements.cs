/*
 * Reads feature switches from a license's name/value pairs. Each check finds the first key that
 * begins with a feature name, converts its value to a 16-bit integer and treats any positive value
 * as enabled. SetApplicationTitle combines three of these checks to choose the title text.
 */
using System;

using Xheo.Licensing;

namespace ReportDesignerApp
{
	/// <summary>
	/// License check
	/// </summary>
	public class Enablements
	{
		private ExtendedLicense _lic;
		
		public Enablements(ExtendedLicense _license)
		{
			_lic = _license;
		}

		public bool IsEnabledInstantEnterprise()
		{
			// Only the first key with this prefix counts, and a key such as "InstantEnterpriseX"
			// also matches because only the start is tested; no match gives false.
			for (int cont = 0; cont < _lic.Values.AllKeys.Length; cont++)
			{
				if (_lic.Values.AllKeys[cont].ToString().IndexOf("InstantEnterprise")	== 0)
				{
					Int16 _IsEnabled = System.Convert.ToInt16(_lic.Values.Get(cont));
					if (_IsEnabled>0) {return true;} else {return false;}
				}
			}
			return false;
		}
		
		public bool IsEnabledRuleMiner()
		{
			for (int cont = 0; cont < _lic.Values.AllKeys.Length; cont++)
			{
				if (_lic.Values.AllKeys[cont].ToString().IndexOf("RuleMiner")	== 0)
				{
					Int16 _IsEnabled = System.Convert.ToInt16(_lic.Values.Get(cont));
					if (_IsEnabled>0) {return true;} else {return false;}
				}
			}
			return false;
		}
		
		public bool IsEnabledGridStudio()
		{
			for (int cont = 0; cont < _lic.Values.AllKeys.Length; cont++)
			{
				if (_lic.Values.AllKeys[cont].ToString().IndexOf("GridStudio")	== 0)
				{
					Int16 _IsEnabled = System.Convert.ToInt16(_lic.Values.Get(cont));
					if (_IsEnabled>0) {return true;} else {return false;}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Reads the same GridStudio value as IsEnabledGridStudio but returns it as the agent
		/// count, or 0 when no key matches.
		/// </summary>
		public int GridStudioMaxAgents()
		{
			for (int cont = 0; cont < _lic.Values.AllKeys.Length; cont++)
			{
				if (_lic.Values.AllKeys[cont].ToString().IndexOf("GridStudio")	== 0)
				{
					Int16 _AgentsCount = System.Convert.ToInt16(_lic.Values.Get(cont));
					return _AgentsCount;
				}
			}
			return 0;
		}
		
		public bool IsEnabledNRC()
		{
			for (int cont = 0; cont < _lic.Values.AllKeys.Length; cont++)
			{
				if (_lic.Values.AllKeys[cont].ToString().IndexOf("NRC")	== 0)
				{
					Int16 _IsEnabled = System.Convert.ToInt16(_lic.Values.Get(cont));
					if (_IsEnabled>0) {return true;} else {return false;}
				}
			}
			return false;
		}
		
		public string SetApplicationTitle()
		{
			string _Title = "";
			bool _ise = false;
			bool _gse = false;
			bool _rme = false;
			//set app name
			_gse = IsEnabledGridStudio();
			_ise = IsEnabledInstantEnterprise();
			_rme = IsEnabledRuleMiner();
			// InstantEnterprise takes precedence and also gives the title when nothing is enabled.
			// Otherwise GridStudio wins, with an optional suffix, then RuleMiner alone; with
			// GridStudio and RuleMiner both on, the result is "GridStudio™ with RuleMiner™". NRC
			// plays no part.
			if (_ise == false && _gse == false && _rme == false)
			{
				return "InstantEnterprise.NET™ Studio";
			}
			else
			{
				if (_ise == true)
				{
					return "InstantEnterprise.NET™ Studio";
				}
				else
				{
					if (_gse == true)
					{
						_Title = "GridStudio™";
						if (_rme == true) {_Title = _Title + " with RuleMiner™";}
					}
					else
					{
						if (_rme == true) {_Title = "RuleMiner Studio ™";}
					}
				}
			}
			return _Title;
		}
	}
}
