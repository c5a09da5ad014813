/*
 * Defines the installer's exception hierarchy: InstallerException carries an optional message and
 * inner exception, and InstallExceptionInfomation derives from it with the same three
 * constructors.
 */
using System;
namespace RalnoLix
{
	/// <summary>
	/// Summary description for InstallerException.
	/// </summary>
	internal class InstallerException : ApplicationException
	{
		public InstallerException()
		{
		}

		public InstallerException(String message) : base(message)
		{
		}

		public InstallerException(String message, Exception innerException) : base(message, innerException)
		{
		}
	}

	
	/// <summary>
	/// Summary description for InstallExceptionInfomation.
	/// </summary>
	internal class InstallExceptionInfomation : InstallerException
	{
		/// <summary>
		/// Each constructor passes its arguments unchanged to the base class.
		/// </summary>
		public InstallExceptionInfomation()
		{
		}

		public InstallExceptionInfomation(String message) : base(message)
		{
		}

		public InstallExceptionInfomation(String message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
