/*
 * Drives the installer's WinForms dialogs against a StandIn server, with each scenario on its own
 * STA thread through OnUiThread. ShowLoggedInTo opens SelectTargetDatabase and fills its server
 * and SQL login controls by writing the private fields that Field reads, so each step acts as a
 * user would but without a mouse. The first test walks through the create and upgrade choices,
 * Connect and OK, then runs InstallerProgress with a timer that clicks Cancel after the first
 * batch report and closes the dialog once OK is enabled. It then reads the batches the server
 * received. The second test checks that an upgrade choice survives a detour through Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalnoLix;
using Xunit;

public class RalnoLixDialogTests
{
    /// <summary>
    /// Reads a private instance field by name through reflection. A misspelt name makes GetField
    /// return null so the GetValue call throws, and a wrong T throws on the cast.
    /// </summary>
    private static T Field<T>(object form, string name) =>
        (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    /// <summary>
    /// Runs the dialogs on a thread of their own, as the program's start does, within a time limit.
    /// </summary>
    private static void OnUiThread(Action action)
    {
        // The worker thread writes this, and it is read only after Join has returned true.
        Exception failure = null;
        var thread = new Thread(() =>
        {
            try { action(); }
            catch (Exception e) { failure = e; }
        });
        // WinForms controls expect a single-threaded apartment, which a new thread only gets if it
        // is set before Start.
        thread.SetApartmentState(ApartmentState.STA);
        // A background thread cannot keep the test process alive if a dialog hangs past the time
        // limit.
        thread.IsBackground = true;
        thread.Start();
        // 60000 ms is the one-minute limit. On a timeout the assertion fails and the thread is
        // left running in the background.
        Assert.True(thread.Join(60000), "the dialogs did not finish within a minute");
        // The worker's exception is kept as the inner exception, so its own stack trace reaches
        // the test output.
        if (failure != null)
            throw new Exception("dialog test failed", failure);
    }

    /// <summary>
    /// Shows the target dialog with the stand-in's server and SQL login filled in.
    /// </summary>
    private static SelectTargetDatabase ShowLoggedInTo(StandIn standIn, Installer installer)
    {
        var dialog = new SelectTargetDatabase(installer);
        // The dialog is shown modeless, and pending window messages are handled before any control
        // is touched.
        dialog.Show();
        Application.DoEvents();
        // Name is "localhost," plus the server's port, the host-and-port form the SQL client
        // accepts.
        Field<ComboBox>(dialog, "cboServer").Text = standIn.Name;
        Field<RadioButton>(dialog, "rdSQLAuth").Checked = true;
        Field<TextBox>(dialog, "txtUsername").Text = StandIn.User;
        Field<TextBox>(dialog, "txtPassword").Text = StandIn.Password;
        return dialog;
    }

    [Fact]
    public void DialogsChooseTheTargetThenRunTheInstallReportingProgressUntilCancelled()
    {
        using (var standIn = new StandIn())
        {
            // A user database on the server gives the upgrade list something besides the system
            // databases.
            standIn.Execute("CREATE DATABASE [shop]");
            OnUiThread(() =>
            {
                var installer = new Installer();
                var dialog = ShowLoggedInTo(standIn, installer);

                // Creating, with Connect hidden, a click on the settings tab switches the server's
                // directories into the grid's settings.
                Assert.False(Field<Button>(dialog, "cmdConnect").Visible);
                // Until the settings tab is clicked, the settings still hold the placeholder
                // rather than a directory.
                Assert.Equal("%SQLSERVERMDFDIRECTORY%", installer.DatabaseSettings.DatabaseFileDirectory);
                var tabs = Field<TabControl>(dialog, "tabControl1");
                tabs.SelectedTab = tabs.TabPages["tabDatabaseProperties"];
                // OnClick is protected on Control, so it is invoked through reflection to raise
                // the tab control's Click as a real click would.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tabs, new object[] { EventArgs.Empty });
                // Both the data directory and the log directory become the server's data
                // directory.
                Assert.Equal(new[] { standIn.DataDirectory, standIn.DataDirectory },
                    new[] { installer.DatabaseSettings.DatabaseFileDirectory, installer.DatabaseSettings.DatabaseLogFileDirectory });
                // Typed back in the grid, the placeholders are switched again after Connect below.
                installer.DatabaseSettings.DatabaseFileDirectory = "%SQLSERVERMDFDIRECTORY%";
                installer.DatabaseSettings.DatabaseLogFileDirectory = "%SQLSERVERLOGDIRECTORY%";

                // Upgrading shows the database list, which Connect fills from the server.
                Field<RadioButton>(dialog, "rdUpgradeDatabase").Checked = true;
                // Connect queries the server for its databases.
                Field<Button>(dialog, "cmdConnect").PerformClick();
                // The list holds five names in alphabetical order: the four system databases and
                // the "shop" database created above.
                Assert.Equal(new[] { "master", "model", "msdb", "shop", "tempdb" }, Field<ComboBox>(dialog, "cboDatabase").Items.Cast<string>());

                // Creating one shows the settings grid with the server's directories switched in.
                Field<RadioButton>(dialog, "rdCreateNewDatabase").Checked = true;
                // Same, not Equal: the grid edits the installer's own settings object, so edits
                // made in the grid reach the install.
                Assert.Same(installer.DatabaseSettings, Field<PropertyGrid>(dialog, "pgridDatabaseSettings").SelectedObject);
                Assert.Equal(standIn.DataDirectory, installer.DatabaseSettings.DatabaseFileDirectory);
                Assert.Equal(standIn.DataDirectory, installer.DatabaseSettings.DatabaseLogFileDirectory);

                // No name, no install.
                var ok = Field<Button>(dialog, "cmdOk");
                var name = Field<TextBox>(dialog, "txtDatabase");
                // The name box starts empty, and OK stays disabled until a name is typed.
                Assert.Equal(string.Empty, name.Text);
                Assert.False(ok.Enabled);
                name.Text = "shop2";
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                // The expected order is server, database, user and password, then
                // IntegratedSecurity false for the SQL login, MakeDatabase true for the create
                // choice, and SilentMode false.
                Assert.Equal(new object[] { standIn.Name, "shop2", StandIn.User, StandIn.Password, false, true, false },
                    new object[] { installer.ServerName, installer.DatabaseName, installer.UserName, installer.Password,
                        installer.IntegratedSecurity, installer.MakeDatabase, installer.SilentMode });

                // The progress dialog runs it; Cancel after the first script batch's report stops it
                // before the second batch.
                var progress = new InstallerProgress(false);
                progress.TotalTimeWithoutDialog = 0;
                progress.MinimumTimeDialogIsShown = 0;
                var reported = new List<int>();
                var firstBatch = new ManualResetEvent(false);
                var cancelled = new ManualResetEvent(false);
                // The handler records every report. After the first nonzero report it blocks for
                // up to 20 seconds until the timer has clicked Cancel, so the cancel is in place
                // before the install goes on to the next batch.
                installer.Status += (sender, e) =>
                {
                    // The list is locked because the handler and the assertions after Run may run
                    // on different threads.
                    lock (reported) reported.Add(e.CompletedSoFar);
                    if (e.CompletedSoFar > 0)
                    {
                        firstBatch.Set();
                        cancelled.WaitOne(20000);
                    }
                };
                var cancel = Field<Button>(progress, "cmdCancel");
                var close = Field<Button>(progress, "cmdOK");
                // A WinForms timer ticks every 50 ms on the thread that created it, and only while
                // a message loop runs there.
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    // Cancel is clicked once only: after the first batch has reported, not again
                    // once cancelled is set, and only when the dialog's private loaded flag is
                    // true.
                    if (firstBatch.WaitOne(0) && !cancelled.WaitOne(0) && Field<bool>(progress, "m_DialogLoaded"))
                    {
                        cancel.PerformClick();
                        // This is set after the click, so the blocked Status handler resumes only
                        // once Cancel has been clicked.
                        cancelled.Set();
                    }
                    else if (close.Enabled)
                    {
                        // The timer is stopped before the click, so no tick runs against a closing
                        // dialog.
                        timer.Stop();
                        close.PerformClick();
                    }
                };
                timer.Start();
                progress.Run(installer);

                // Only the starting report of 0 and the first batch's 20 arrive, and no report
                // follows the cancel.
                Assert.Equal(new[] { 0, 20 }, reported);
                Assert.Equal(20, Field<ProgressBar>(progress, "InstallerProgressBar").Value);
                Assert.Equal("Execution cancelled", progress.Text);
                // A cancel is not reported as an error.
                Assert.DoesNotContain("Error", Field<Label>(progress, "lblDisplayMessage").Text);
            });

            // Batches sent before shop2 was created, such as the earlier CREATE DATABASE [shop],
            // are skipped.
            var batches = standIn.Batches().SkipWhile(b => !b.Contains("CREATE DATABASE [shop2]")).ToList();
            // Only the create, the alter and the first script batch in shop2 reach the server. The
            // second batch never does.
            Assert.Equal(new[] { "[master] CREATE DATABASE [shop2]", "[master] ALTER DATABASE [shop2]", "[shop2] CREATE TABLE [dbo].[Customer] (" }, batches);
        }
    }

    // Upgrade, a look at Create, back to Upgrade, then Run Install from the help tab: the listed
    // database is upgraded, not created and not left empty.
    [Fact]
    public void UpgradeChoiceSurvivesAVisitToCreateAndOkFromAnotherTab()
    {
        using (var standIn = new StandIn())
        {
            standIn.Execute("CREATE DATABASE [shop]");
            OnUiThread(() =>
            {
                var installer = new Installer();
                var dialog = ShowLoggedInTo(standIn, installer);
                Field<RadioButton>(dialog, "rdUpgradeDatabase").Checked = true;
                Field<Button>(dialog, "cmdConnect").PerformClick();
                // Selects the existing "shop" database from the list that Connect filled.
                Field<ComboBox>(dialog, "cboDatabase").SelectedItem = "shop";
                // Switching to Create and back must neither clear the chosen database nor leave
                // MakeDatabase set.
                Field<RadioButton>(dialog, "rdCreateNewDatabase").Checked = true;
                Field<RadioButton>(dialog, "rdUpgradeDatabase").Checked = true;
                var tabs = Field<TabControl>(dialog, "tabControl1");
                tabs.SelectedTab = tabs.TabPages["tabHelp"];
                // Lets the tab change be handled before OK is clicked from the help tab.
                Application.DoEvents();
                Field<Button>(dialog, "cmdOk").PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                // The listed name is kept, and no database is made.
                Assert.Equal("shop", installer.DatabaseName);
                Assert.False(installer.MakeDatabase);
            });
        }
    }
}
