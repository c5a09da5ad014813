// Stand-in for SQL Server's catalogue: no SQL Server can be had here, so this keeps a small list of
// databases (master and the system databases in a data directory it is given, and each database that
// CREATE DATABASE adds) and runs the few statements an installer sends about them. CREATE TABLE, VIEW,
// PROCEDURE and FUNCTION only record the object's name, so creating it twice fails; any other statement
// is only recorded: it runs nowhere. RAISERROR fails its batch, as on a server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
	/// <summary>
	/// A database as the catalogue keeps it.
	/// </summary>
	public class Database
	{
		public string Name;
		public string FileName;
		public string LogFileName;
		public string Size;
		public string Collation;
		public string RecoveryModel;
		public readonly HashSet<string> Objects = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>
	/// What one statement gave: a result set, a change of database, an error, or nothing.
	/// </summary>
	public class Result
	{
		public string[] Columns;
		public List<string[]> Rows;
		public string NewDatabase;
		public int ErrorNumber;
		public byte ErrorClass;
		public string ErrorMessage;
	}

	/// <summary>
	/// The databases the stand-in knows, and the statements it runs against them.
	/// </summary>
	public class Catalogue
	{
		public const string ServerCollation = "SQL_Latin1_General_CP1_CI_AS";
		private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
		private const string Name = @"(\[(?:[^\]]|\]\])+\]|[\w@#$]+)";

		private static readonly Regex Skip = new Regex(@"\G[\s;]*", Options);
		private static readonly Regex Set = new Regex(@"\Gset\s+\w+\s+(on|off)\b", Options);
		private static readonly Regex Use = new Regex(@"\Guse\s+" + Name, Options);
		private static readonly Regex Select = new Regex(@"\Gselect\s+([\w\s,]+?)\s+from\s+(?:master\s*\.\s*(?:dbo)?\s*\.\s*)?sysdatabases(?:\s+where\s+name\s*=\s*N?'((?:[^']|'')*)')?(\s+order\s+by\s+name)?(?=[\s;]|$)", Options);
		private static readonly Regex Create = new Regex(@"\Gcreate\s+database\s+" + Name + @"(?:\s+on\s*\(([^)]*)\))?(?:\s+log\s+on\s*\(([^)]*)\))?(?:\s+collate\s+(\w+))?(?=[\s;]|$)", Options);
		private static readonly Regex Alter = new Regex(@"\Galter\s+database\s+" + Name + @"\s+set\s+recovery\s+([\w-]+)", Options);
		private static readonly Regex CreateObject = new Regex(@"\Gcreate\s+(?:table|view|procedure|proc|function)\s+" + Name + @"(?:\s*\.\s*" + Name + ")?", Options);
		private static readonly Regex RaisError = new Regex(@"\Graiserror\s*\(\s*N?'((?:[^']|'')*)'\s*,\s*(\d+)\s*,\s*(\d+)\s*\)", Options);
		private static readonly Regex FileName = new Regex(@"filename\s*=\s*N?'((?:[^']|'')*)'", Options);
		private static readonly Regex Size = new Regex(@"size\s*=\s*(\w+)", Options);

		private readonly Dictionary<string, Database> m_Databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);
		private readonly string m_DataDirectory;

		public Catalogue(string dataDirectory)
		{
			m_DataDirectory = dataDirectory;
			foreach (string name in new string[] {"master", "tempdb", "model", "msdb"})
				Add(name, null, null, null, null);
		}

		public bool Exists(string name)
		{
			return m_Databases.ContainsKey(name);
		}

		public Database this[string name]
		{
			get { return m_Databases[name]; }
		}

		private Database Add(string name, string fileName, string logFileName, string size, string collation)
		{
			Database database = new Database();
			database.Name = name;
			database.FileName = fileName ?? Path.Combine(m_DataDirectory, name + ".mdf");
			database.LogFileName = logFileName ?? Path.Combine(m_DataDirectory, name + "_log.ldf");
			database.Size = size;
			database.Collation = collation ?? ServerCollation;
			database.RecoveryModel = "FULL";
			m_Databases.Add(name, database);
			return database;
		}

		/// <summary>
		/// Runs a batch statement by statement in the given database; the first error ends the batch.
		/// </summary>
		public List<Result> Run(string batch, string database)
		{
			List<Result> results = new List<Result>();
			int at = Skip.Match(batch, 0).Length;
			while (at < batch.Length)
			{
				Result result = RunOne(batch, ref at, database);
				results.Add(result);
				if (result.ErrorMessage != null)
					break;
				if (result.NewDatabase != null)
					database = result.NewDatabase;
				at += Skip.Match(batch, at).Length;
			}
			return results;
		}

		private Result RunOne(string batch, ref int at, string database)
		{
			Result result = new Result();
			Match m;
			if ((m = Set.Match(batch, at)).Success)
			{
			}
			else if ((m = Use.Match(batch, at)).Success)
			{
				string name = Unquote(m.Groups[1].Value);
				if (Exists(name))
					result.NewDatabase = m_Databases[name].Name;
				else
					Fail(result, 911, 16, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
			}
			else if ((m = Select.Match(batch, at)).Success)
			{
				result.Columns = m.Groups[1].Value.Split(',');
				result.Rows = new List<string[]>();
				for (int i = 0; i < result.Columns.Length; i++)
				{
					result.Columns[i] = result.Columns[i].Trim();
					if (Column(null, result.Columns[i]) == null)
						return Fail(result, 207, 16, "Invalid column name '" + result.Columns[i] + "'.");
				}
				List<string> names = new List<string>(m_Databases.Keys);
				if (m.Groups[3].Success)
					names.Sort(StringComparer.OrdinalIgnoreCase);
				foreach (string name in names)
				{
					if (m.Groups[2].Success && !name.Equals(m.Groups[2].Value.Replace("''", "'"), StringComparison.OrdinalIgnoreCase))
						continue;
					string[] row = new string[result.Columns.Length];
					for (int i = 0; i < row.Length; i++)
						row[i] = Column(m_Databases[name], result.Columns[i]);
					result.Rows.Add(row);
				}
			}
			else if ((m = Create.Match(batch, at)).Success)
			{
				string name = Unquote(m.Groups[1].Value);
				string fileName = Value(FileName, m.Groups[2].Value);
				string logFileName = Value(FileName, m.Groups[3].Value);
				if (Exists(name))
					return Fail(result, 1801, 16, "Database '" + name + "' already exists. Choose a different database name.");
				foreach (string file in new string[] {fileName, logFileName})
				{
					if (file != null && !Directory.Exists(Path.GetDirectoryName(file)))
						return Fail(result, 5133, 16, "Directory lookup for the file \"" + file + "\" failed with the operating system error 2(The system cannot find the file specified.).");
				}
				Add(name, fileName, logFileName, Value(Size, m.Groups[2].Value), m.Groups[4].Success ? m.Groups[4].Value : null);
			}
			else if ((m = Alter.Match(batch, at)).Success)
			{
				string name = Unquote(m.Groups[1].Value);
				string mode = m.Groups[2].Value.ToUpperInvariant();
				if (!Exists(name))
					return Fail(result, 5011, 14, "User does not have permission to alter database '" + name + "', the database does not exist, or the database is not in a state that allows access checks.");
				if (mode != "FULL" && mode != "SIMPLE" && mode != "BULK_LOGGED")
					return Fail(result, 102, 15, "Incorrect syntax near '" + m.Groups[2].Value + "'.");
				m_Databases[name].RecoveryModel = mode;
			}
			else if ((m = CreateObject.Match(batch, at)).Success)
			{
				string name = Unquote(m.Groups[m.Groups[2].Success ? 2 : 1].Value);
				if (!m_Databases[database].Objects.Add(name))
					return Fail(result, 2714, 16, "There is already an object named '" + name + "' in the database.");
				// The rest of the statement is not looked at, and the batch ends with it.
				at = batch.Length;
				return result;
			}
			else if ((m = RaisError.Match(batch, at)).Success)
			{
				return Fail(result, 50000, byte.Parse(m.Groups[2].Value), m.Groups[1].Value.Replace("''", "'"));
			}
			else
			{
				// Any other statement is only recorded, and takes the rest of the batch with it.
				at = batch.Length;
				return result;
			}
			at += m.Length;
			return result;
		}

		private static string Column(Database database, string column)
		{
			switch (column.ToLowerInvariant())
			{
				case "name": return database == null ? column : database.Name;
				case "filename": return database == null ? column : database.FileName;
				default: return null;
			}
		}

		private static string Value(Regex option, string options)
		{
			Match m = option.Match(options);
			return m.Success ? m.Groups[1].Value.Replace("''", "'") : null;
		}

		private static string Unquote(string name)
		{
			return name.StartsWith("[") ? name.Substring(1, name.Length - 2).Replace("]]", "]") : name;
		}

		private static Result Fail(Result result, int number, byte errorClass, string message)
		{
			result.ErrorNumber = number;
			result.ErrorClass = errorClass;
			result.ErrorMessage = message;
			return result;
		}
	}
}
