/*
 * Runs the installer against a StandIn server and checks what reaches it. The tests cover silent
 * command-line installs through Program.Main, an upgrade, a failing batch, each recovery mode the
 * settings grid offers, placeholder switching in ServerSettings, progress intervals and the script
 * resources. StandIn starts a Server in a fresh temporary directory and keeps its log in a
 * StringWriter. Batches turns that log into one "[database] first line" entry per batch. Most
 * tests compare those entries with ScriptBatches, or with the part of the log written after a
 * recorded offset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using RalnoLix;
using SqlServerStandIn;
using Xunit;

/// <summary>
/// The SQL Server stand-in on a free loopback port, with a fresh data directory in lower case (the
/// installer lowers the directories it switches in).
/// </summary>
internal sealed class StandIn : IDisposable
{
    public const string User = "sa";
    // A semicolon and an equals sign in the password: the installer must keep it one connection string value.
    public const string Password = "Stand;in=1";
    /// <summary>
    /// Collects everything the Server writes. Log returns the whole text on each read, so offsets
    /// taken from Log.Length stay valid as the log grows.
    /// </summary>
    private readonly StringWriter m_Log = new StringWriter();
    public readonly Server Server;
    public readonly string DataDirectory;

    public StandIn()
    {
        // The "N" format gives 32 hex digits without hyphens, so each instance gets its own
        // directory under the temp path.
        DataDirectory = Path.Combine(Path.GetTempPath(), "ralnolix-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataDirectory);
        // Port 0 is passed, and Name reads Server.Port only after Start.
        Server = new Server(0, DataDirectory, User, Password, m_Log);
        Server.Start();
    }

    /// <summary>
    /// The SQL client reads "host,port" as a TCP port on that host.
    /// </summary>
    public string Name => "localhost," + Server.Port;

    public string Log => m_Log.ToString();

    /// <summary>
    /// First line of each batch received from the given point of the log on, as "[database] line".
    /// </summary>
    public List<string> Batches(int from = 0) =>
        Log.Substring(from).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith("[")).ToList();

    public void Execute(string sql)
    {
        // The builder quotes the password, so its semicolon and equals sign stay inside one value.
        // With pooling off, closing the connection really closes it, so none is left open against
        // the server.
        using (var connection = new SqlConnection(new SqlConnectionStringBuilder { DataSource = Name, UserID = User, Password = Password, Pooling = false }.ToString()))
        using (var command = new SqlCommand(sql, connection))
        {
            connection.Open();
            command.ExecuteNonQuery();
        }
    }

    public void Dispose()
    {
        // The server stops before its data directory is deleted along with all its contents.
        Server.Stop();
        Directory.Delete(DataDirectory, true);
    }
}

public class RalnoLixInstallTests
{
    /// <summary>
    /// The first lines of the five script batches as Batches reports them, all run in the shop
    /// database.
    /// </summary>
    internal static readonly string[] ScriptBatches =
    {
        "[shop] CREATE TABLE [dbo].[Customer] (",
        "[shop] CREATE TABLE [dbo].[Invoice] (",
        "[shop] CREATE INDEX [IX_Invoice_CustomerID] ON [dbo].[Invoice] ([CustomerID])",
        "[shop] CREATE PROCEDURE [dbo].[GetCustomerInvoices] @CustomerID int",
        "[shop] INSERT INTO [dbo].[Customer] ([Name]) VALUES (N'Default customer')",
    };

    /// <summary>
    /// Program.Main gets the server, the login and the database "shop" first, then any extra
    /// options. Its return value is the exit code.
    /// </summary>
    private static int Install(StandIn standIn, params string[] options) =>
        Program.Main(new[] { "/server:" + standIn.Name, "/user:" + StandIn.User, "/password:" + StandIn.Password, "/database:shop" }.Concat(options).ToArray());

    [Fact]
    public void SilentInstallCreatesTheDatabaseThenRunsEveryBatchInOrder()
    {
        using (var standIn = new StandIn())
        {
            Assert.Equal(0, Install(standIn));

            string dir = standIn.DataDirectory;
            // Each file name is the data directory and the file name joined with a forward slash,
            // at size 5MB with that collation. Each continuation line ends in CRLF, and the batch
            // ends in a bare newline.
            Assert.Contains("[master] CREATE DATABASE [shop]\r\n ON (NAME= [shop_Data], SIZE=5MB, FILENAME='" + dir + "/shop_Data.mdf')" +
                "\r\n LOG ON (NAME= [shop_Log], FILENAME='" + dir + "/shop_Log.ldf')\r\n COLLATE SQL_Latin1_General_CP1_CI_AS\n", standIn.Log);
            Assert.Contains("[master] ALTER DATABASE [shop]\r\n SET RECOVERY Full\n", standIn.Log);
            // A fresh install sends set nocount on, the create and the alter, then every script
            // batch in order.
            var expected = new[] { "[master] set nocount on ", "[master] CREATE DATABASE [shop]", "[master] ALTER DATABASE [shop]" }.Concat(ScriptBatches);
            Assert.Equal(expected, standIn.Batches());

            Database shop = standIn.Server.Catalogue["shop"];
            // The catalogue keeps the recovery model as FULL, although the batch says Full.
            Assert.Equal(new[] { dir + "/shop_Data.mdf", dir + "/shop_Log.ldf", "5MB", "SQL_Latin1_General_CP1_CI_AS", "FULL" },
                new[] { shop.FileName, shop.LogFileName, shop.Size, shop.Collation, shop.RecoveryModel });
        }
    }

    [Fact]
    public void SilentUpgradeRunsOnlyTheBatchesInTheExistingDatabase()
    {
        using (var standIn = new StandIn())
        {
            standIn.Execute("CREATE DATABASE [shop]");
            // The offset leaves out the CREATE DATABASE above, so only the upgrade's batches are
            // compared.
            int from = standIn.Log.Length;

            Assert.Equal(0, Install(standIn, "/upgrade"));

            // An upgrade sends no create, alter or set nocount, only the five script batches.
            Assert.Equal(ScriptBatches, standIn.Batches(from));
        }
    }

    [Fact]
    public void FailingBatchStopsTheSilentRunWithANonZeroExitCode()
    {
        using (var standIn = new StandIn())
        {
            // The first install creates the tables.
            Assert.Equal(0, Install(standIn));
            int from = standIn.Log.Length;

            // The tables exist now, so the first batch of the upgrade fails on the server.
            Assert.Equal(1, Install(standIn, "/upgrade"));

            // Only the first batch reaches the server. The run stops there, and Main returns 1.
            Assert.Equal(ScriptBatches.Take(1), standIn.Batches(from));
            // The server's error number and message appear in its log.
            Assert.Contains("error 2714: There is already an object named 'Customer' in the database.", standIn.Log);
        }
    }

    [Fact]
    public void EveryRecoveryModeTheSettingsGridOffersIsSetOnTheNewDatabase()
    {
        using (var standIn = new StandIn())
        {
            // Runs silently, with a new database on each run and a SQL login.
            var installer = new Installer { ServerName = standIn.Name, IntegratedSecurity = false, UserName = StandIn.User, Password = StandIn.Password, MakeDatabase = true, SilentMode = true };
            // The modes are the standard values of the grid's type converter for
            // DatabaseRecoveryMode, and there are three of them.
            var modes = TypeDescriptor.GetProperties(installer.DatabaseSettings)["DatabaseRecoveryMode"].Converter.GetStandardValues().Cast<string>();
            Assert.Equal(3, modes.Count());
            foreach (string mode in modes)
            {
                // Each mode gets its own database name, so a later create does not meet an
                // existing database.
                installer.DatabaseName = "shop" + mode;
                installer.DatabaseSettings.DatabaseRecoveryMode = mode;
                installer.Execute();
                // The mode text is sent as the converter gives it, and the catalogue stores it in
                // upper case.
                Assert.Contains("[master] ALTER DATABASE [shop" + mode + "]\r\n SET RECOVERY " + mode + "\n", standIn.Log);
                Assert.Equal(mode.ToUpperInvariant(), standIn.Server.Catalogue[installer.DatabaseName].RecoveryModel);
            }
        }
    }

    [Fact]
    public void ServerSettingsSwitchesPlaceholdersForTheServersDirectoriesInLowerCase()
    {
        // This is set for the whole process, so the %RALNOLIX_TEST_DIR% placeholder below can be
        // expanded.
        Environment.SetEnvironmentVariable("RALNOLIX_TEST_DIR", "/Data/Here");
        using (var standIn = new StandIn())
        {
            var settings = new ServerSettings(standIn.Name, false, StandIn.User, StandIn.Password);
            string dir = standIn.DataDirectory;

            // Placeholder names match in any case, so %SqlServerLogDirectory%/Logs gives the data
            // directory plus "/logs". Null or empty input gives the data directory, and an
            // environment variable is expanded. Every result is lower-cased, with or without
            // placeholders, so "/Srv/SQL/Data" comes back as "/srv/sql/data".
            Assert.Equal(dir, settings.SwitchDefaultToCurrentSettings("%SQLSERVERMDFDIRECTORY%"));
            Assert.Equal(dir + "/logs", settings.SwitchDefaultToCurrentSettings("%SqlServerLogDirectory%/Logs"));
            Assert.Equal(dir, settings.SwitchDefaultToCurrentSettings(null));
            Assert.Equal(dir, settings.SwitchDefaultToCurrentSettings(string.Empty));
            Assert.Equal("/data/here/db", settings.SwitchDefaultToCurrentSettings("%RALNOLIX_TEST_DIR%/db"));
            Assert.Equal("/srv/sql/data", settings.SwitchDefaultToCurrentSettings("/Srv/SQL/Data"));
        }
    }

    [Fact]
    public void ProgressIsReportedEverySixHundredthOfTheStatements()
    {
        // A bare Installer is enough here: the two private methods are reached through reflection.
        var installer = new Installer();
        Func<string, object[], object> call = (name, args) =>
            typeof(Installer).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, args);
        Func<int, int> key = count => (int)call("GetEventFireKeyNumber", new object[] { count });

        // The expected keys fit integer division by 600, raised to at least 1. For example,
        // 599/600 is 0 and becomes 1, while 1200/600 and 1500/600 are both 2.
        Assert.Equal(new[] { 1, 1, 1, 1, 2, 2 }, new[] { 5, 599, 600, 1199, 1200, 1500 }.Select(key));
        // 1500 statements report at every second one: 750 events, the last at statement 1500.
        var fired = Enumerable.Range(1, 1500).Where(i => (bool)call("CheckAndFireStateEvent", new object[] { i, 2, 1500 })).ToList();
        Assert.Equal(750, fired.Count);
        Assert.Equal(new[] { 2, 4, 1500 }, new[] { fired[0], fired[1], fired.Last() });
        // A total of zero statements fires nothing.
        Assert.False((bool)call("CheckAndFireStateEvent", new object[] { 1, 1, 0 }));
    }

    [Fact]
    public void ScriptsAreReadFileByFileEachBatchInOrder()
    {
        // Each SQLStatement carries its index and its SQL. The first line of each, with the
        // "[shop] " prefix removed, must match ScriptBatches.
        var statements = InstallerResource.GetSQLStatements().Cast<SQLStatement>().ToList();
        Assert.Equal(5, InstallerResource.GetSQLStatements().SchemaCount);
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, statements.Select(s => s.Index));
        Assert.Equal(ScriptBatches.Select(b => b.Substring("[shop] ".Length)), statements.Select(s => s.SQL.Split('\n')[0]));

        // Batches are read from the file whose count was asked for last.
        var resManager = new AssemblyResManager();
        resManager.LoadDll(0);
        Assert.Equal(2, resManager.GetFileCount());
        // Two files of 3 and 2 batches give the five statements.
        Assert.Equal(3, resManager.GetBatchCount(1));
        Assert.Equal(2, resManager.GetBatchCount(2));
        // After GetBatchCount(2), block 1 is the first batch of the second file, which is the
        // fourth statement overall, so the index counts from 1. Block 3 lies past the file's two
        // batches and gives null.
        Assert.StartsWith("CREATE PROCEDURE", resManager.GetSQLExecBlock(1));
        Assert.Null(resManager.GetSQLExecBlock(3));
        resManager.Reset();
        // The script resource is expected to be stored uncompressed.
        Assert.False(AssemblyResManager.ResourceIsCompressed);
    }
}
