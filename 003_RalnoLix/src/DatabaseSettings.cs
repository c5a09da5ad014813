using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RalnoLix
{
	/// <summary>
	/// Summary description for DatabaseSettings.
	/// </summary>
	internal class DatabaseSettings
	{
		/// <summary>
		/// All settings are kept as text and placed directly into the CREATE and ALTER DATABASE
		/// statements. An empty value means that option is left out.
		/// </summary>
		private string m_DatabaseFileSize;
		private string m_DatabaseFileDirectory;
		private string m_DatabaseLogFileDirectory;
		private string m_DatabaseCollation;
		private string m_DatabaseRecoveryMode;
 		/// <summary>
 		/// The Installer constructor fills these values from installer resources. The Installer
 		/// reads Length on the size, directory, collation and recovery mode values, so they must
 		/// not be null when the database is created.
 		/// </summary>
 		public DatabaseSettings()
		{
		}

		/// <summary>
		/// Get or set the recommendend starting size for the database file in megabytes
		/// </summary>
		[Category("Database Files")]
		public string DatabaseFileSize
		{
			get {return m_DatabaseFileSize; }
			set {m_DatabaseFileSize = value; }
		}

		/// <summary>
		/// Gets or sets the directory where the database file is created.
		/// </summary>
		[Category("Database Files"),
		Editor(typeof(StringCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DatabaseFileDirectory
		{
			get {return m_DatabaseFileDirectory; }
			set {m_DatabaseFileDirectory = value; }
		}

		/// <summary>
		/// Gets or sets the directory where the log file is created.
		/// </summary>
		[Category("Database Files"),
		Editor(typeof(StringCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DatabaseLogFileDirectory
		{
			get {return m_DatabaseLogFileDirectory; }
			set {m_DatabaseLogFileDirectory = value; }
		}

		/// <summary>
		/// This is appended unquoted after COLLATE, so only a valid collation name can be used
		/// here.
		/// </summary>
		[Category("Details"),
		TypeConverter(typeof(CollationConverter))]
		public string DatabaseCollation
		{
			get {return m_DatabaseCollation; }
			set {m_DatabaseCollation = value; }
		}

		/// <summary>
		/// This is used after SET RECOVERY. If empty, SIMPLE is applied.
		/// </summary>
		[Category("Details")]
		[TypeConverter(typeof(RecoveryModeConverter))]
		public string DatabaseRecoveryMode
		{
			get {return m_DatabaseRecoveryMode; }
			set {m_DatabaseRecoveryMode = value; }
		}
	
	}
}
