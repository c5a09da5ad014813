// Stand-in for the licensing library (Xheo.Licensing): the licence with its values, and the
// provider the start validates with. No licence can be had here, so the provider always refuses;
// only a caller that makes an ExtendedLicense itself (a test) has one.
using System;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Xheo.Licensing
{
	public class ExtendedLicense : License
	{
		public ExtendedLicense(NameValueCollection values)
		{
			Values = values;
		}

		/// <summary>The licensed products and their counts.</summary>
		public NameValueCollection Values { get; }

		public override string LicenseKey
		{
			get { return null; }
		}
		public override void Dispose()
		{
		}
	}

	/// <summary>Used through LicenseProviderAttribute and LicenseManager.Validate; always refuses.</summary>
	public class ExtendedLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
				throw new LicenseException(type, instance, "No valid license was found for " + type.FullName + ".");
			return null;
		}
	}
}
