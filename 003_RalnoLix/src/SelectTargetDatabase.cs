/*
 * A dialog that collects the SQL Server target for an Installer: the server, the authentication
 * mode, the credentials, and whether to upgrade an existing database or create a new one. The
 * constructor fills the notes, summary and help text from the Installer and lays out the controls
 * by its MakeDatabase flag, and Load fills the server list. Each edit to the server, credentials
 * or database re-runs the validators that enable the Connect and Run Install buttons. Connect
 * lists the server's databases and sets a flag so the New Database Properties tab, shown in create
 * mode, takes server defaults. OK tests a real connection, copies the choices into the Installer
 * and closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace RalnoLix
{
	internal class SelectTargetDatabase : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabPage tabPage1;
		/// <summary>
		/// Replaced by a new TabPage on every AddTabs call, so it only refers to the most recently
		/// added properties tab.
		/// </summary>
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ComboBox cboDatabase;
		private System.Windows.Forms.Button cmdConnect;
		private System.Windows.Forms.TextBox txtDatabase;
		private System.Windows.Forms.RadioButton rdCreateNewDatabase;
		private System.Windows.Forms.RadioButton rdUpgradeDatabase;
		private System.Windows.Forms.RadioButton rdSQLAuth;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.RadioButton rdWindowsAuth;
		private System.Windows.Forms.ComboBox cboServer;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Recreated along with tabPage2 in AddTabs; the designer never places it on the form.
		/// </summary>
		private System.Windows.Forms.PropertyGrid pgridDatabaseSettings;
		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;
		
		//Reference to the main installer object
		private Installer m_InstallerInstance;
		private System.Windows.Forms.TabPage tabSummary;
		private System.Windows.Forms.RichTextBox rtfSummary;
		private System.Windows.Forms.TabPage tabNotes;
		private System.Windows.Forms.RichTextBox rtfInstallNotes;

		//Flag to indicate if a connection to a server was made
		//The flag is checked to determine that connection
		//information can be pushed into the settings tab.
		private bool m_ConnectedToServer = false;
		private System.Windows.Forms.GroupBox grpActionType;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.Label lblTaskWizardCommon;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.PictureBox picHeaderImage;
		private System.Windows.Forms.Label lblMainHeader;
		private System.Windows.Forms.TabPage tabHelp;
		private System.Windows.Forms.RichTextBox rtInstallHelp;

		//Name of the database settings tab, used to find it in the tab control
		private string m_DatabasePropertyTabName = "tabDatabaseProperties";

		#region Instance Methods
		/// <summary>
		/// InitializeComponent must run first because every later step writes to controls it
		/// creates. The relocation step can already add or remove the properties tab through
		/// radio-button events.
		/// </summary>
		public SelectTargetDatabase(Installer InstallerInstance)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//Enable Double buffering - Reduces flicker on most controls
			EnableDoubleBuffering();
			
			//Save the reference to the InstallerInstance
			m_InstallerInstance = InstallerInstance;

			rtfInstallNotes.Text = InstallerInstance.InstallationNotes;
			rtfSummary.Text = InstallerInstance.SQLScriptSummary;
			rtInstallHelp.Text = ConsoleWorker.GetConsoleHelp();

			//Move the controls around depending on whether a database is to be made
			RelocateControlsForDBUpgradeOption(m_InstallerInstance.MakeDatabase);

		}

		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base Form
		/// release the window handle.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		//Loads the available SQL Servers
		private void LoadRegisteredSQLServers()
		{
			// Items are appended without clearing the list, so repeated calls would list each
			// server again; Load calls this once.
			LoadComboBox(cboServer, DBGhost.Uitls.SqlEnumerator.GetServers());
		}

		/// <summary>
		/// Builds a connection string from the form and opens one connection as a test. On failure
		/// it shows the innermost exception's message and returns false. For example, a server
		/// typed as "  srv01 " becomes DataSource "srv01".
		/// </summary>
		private bool CheckConnectionSettings()
		{
			//Check if connection to the server can be made
			SqlConnectionStringBuilder ConnectionString = new SqlConnectionStringBuilder();
			SqlConnection SqlConnectInstance;

			//Put together the connection string using 
			//Windows Authentication (Windows authentication is the default)
			ConnectionString.DataSource = cboServer.Text.Trim();
			// Windows authentication applies unless SQL Server authentication is checked; the two
			// radio buttons are exclusive.
			if (rdSQLAuth.Checked.Equals(false))
			{
				ConnectionString.IntegratedSecurity = true;
			}
			else
			{
				//Try to log on using SQL Authentication
				ConnectionString.UserID = txtUsername.Text.Trim();
				// Username and password are trimmed here, while LoadDatabases passes them
				// untrimmed.
				ConnectionString.Password = txtPassword.Text.Trim();
			}
			//Always connect without connection pooling
			ConnectionString.Pooling = false;
		
			//Open connection using the connection string provided
			try
			{
				// Open throws if the server cannot be reached or refuses the login, and the catch
				// below turns that into false. Turning pooling off means the test always opens a
				// new physical connection instead of reusing one.
				SqlConnectInstance = new SqlConnection(ConnectionString.ToString());
				using (SqlConnectInstance)
				{
					SqlConnectInstance.Open();
					SqlConnectInstance.Close();
					SqlConnectInstance.Dispose();
				}
			}
			catch (Exception excSQLConnect)
			{
				MessageBox.Show(this, "Error occured when trying to connect to Server: " + excSQLConnect.GetBaseException().Message, "Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		//Utility routine to populate a combobox control
		private void LoadComboBox(ComboBox TargetCombo, string[] Values)
		{
			// A null array leaves the combo untouched, and items are appended to any that are
			// already there; callers clear the list first when they need a fresh one.
			if (Values != null)
			{
				for (int ComboIndex = 0; ComboIndex < Values.Length; ComboIndex++)
				{
					TargetCombo.Items.Add(Values[ComboIndex].ToString());
				}
			}
		}

		//Utility routine to populate a combobox control
		private void LoadComboBox(ComboBox TargetCombo, ArrayList Values)
		{
			// Same behaviour as the array overload, for an ArrayList source.
			if (Values != null)
			{
				for (int ComboIndex = 0; ComboIndex < Values.Count; ComboIndex++)
				{
					TargetCombo.Items.Add(Values[ComboIndex].ToString());
				}
			}
		}

		//Loads the Databases that are currently on the server to which 
		//connection is being made
		private void LoadDatabases()
		{
			// Cleared first so that connecting again does not duplicate entries. Any exception
			// from enumeration propagates to cmdConnect_Click, which leaves m_ConnectedToServer
			// false.
			cboDatabase.Items.Clear();
			if (rdSQLAuth.Checked)
			{
				// SQL authentication passes false with the typed credentials; the Windows branch
				// below passes true with empty credentials.
				LoadComboBox(cboDatabase, (ArrayList)DBGhost.Uitls.SqlEnumerator.GetDatabases(cboServer.Text.Trim(), false, txtUsername.Text, txtPassword.Text));
			}
			else
			{
				LoadComboBox(cboDatabase, (ArrayList)DBGhost.Uitls.SqlEnumerator.GetDatabases(cboServer.Text.Trim(), true, string.Empty, string.Empty));
			}
			// Sorting happens after the fill. Selecting index 0 then picks the alphabetically
			// first database, and that raises cboDatabase_SelectedIndexChanged, which copies the
			// name into txtDatabase.
			cboDatabase.Sorted = true;
			if (cboDatabase.Items.Count > 0)
			{
				cboDatabase.SelectedIndex = 0;
				cboDatabase.Enabled = true;
			}
			else
			{
				cboDatabase.Enabled = false;
				cboDatabase.Text = "<No databases found>";
			}
		}

		//Moves through the complete collection of child controls
		//and applies the system flat style to the buttons
		private void RecursivelyFormatForWinXP(Control control)
		{			
			// Walks the control tree depth first. The BaseType test matches only types whose
			// direct base is ButtonBase, such as Button, CheckBox and RadioButton; classes derived
			// from those are skipped.
			for (int ControlIndex = 0; ControlIndex < control.Controls.Count; ControlIndex++)
			{
				if (control.Controls[ControlIndex].GetType().BaseType == typeof(ButtonBase))
				{
					((ButtonBase) control.Controls[ControlIndex]).FlatStyle = FlatStyle.System;
				}
				//Check if the control has controls under it
				if (control.Controls.Count > 0)
				{
					RecursivelyFormatForWinXP(control.Controls[ControlIndex]);
				}			
			}			
		}

		//Applies the system flat style to the buttons of the form
		private void SetWinXPLookAndFeel()
		{

			// Handles the form's direct children, then recurses into each one to reach nested
			// buttons.
			for (int ControlIndex = 0; ControlIndex < Controls.Count; ControlIndex++)
			{
				if (Controls[ControlIndex].GetType().BaseType == typeof(ButtonBase))
				{
					((ButtonBase) Controls[ControlIndex]).FlatStyle = FlatStyle.System;
				}
				RecursivelyFormatForWinXP(Controls[ControlIndex]);
			}			
		}

		//Enables or disables the database controls depending on whether the option to 
		//select the database was choosen
		private void EnableDisableDatabaseControlsOptions()
		{
			EnableDisableDatabaseControls(rdUpgradeDatabase.Checked);
		}

		/// <summary>
		/// false means create mode: the text box takes the Connect button's place and is cleared,
		/// which fires TextChanged and disables OK until a name is typed; then the properties tab
		/// is added. true means upgrade mode: the text box is hidden 30 pixels below Connect, keeps
		/// the combo's text, and the properties tab is removed.
		/// </summary>
		private void EnableDisableDatabaseControls(bool TargatDBOn)
		{
			if (TargatDBOn.Equals(false))
			{
				//Target DB settings not enabled
				lock(this)
				{
					txtDatabase.Location = cmdConnect.Location;
					txtDatabase.Text = string.Empty;
					txtDatabase.Visible = true;
					cboDatabase.Visible = false;
					cmdConnect.Visible = false;
					// Processes pending window messages so the visibility changes repaint before
					// the tab control is rebuilt.
					Application.DoEvents();
				}
				AddTabs();
			}
			else
			{
				//Target db settings enabled
				lock(this)
				{
					txtDatabase.Visible = false;
					txtDatabase.Text = cboDatabase.Text;
					txtDatabase.Location = new Point(cmdConnect.Location.X, cmdConnect.Location.Y + 30);
					cboDatabase.Visible = true;
					cmdConnect.Visible = true;
					Application.DoEvents();
				}
				RemoveTabs();
			}

		}

		/// <summary>
		/// The credential boxes keep their contents while disabled and are only read when SQL
		/// authentication is checked.
		/// </summary>
		private void EnableDisableSQLAuth(bool SQLAuthOn)
		{
			txtUsername.Enabled = SQLAuthOn;
			txtPassword.Enabled = SQLAuthOn;
		}
		
		//Enables or disables the options for SQL Authentication depending on user input
		private void EnableDisableAuthOptions()
		{
			EnableDisableSQLAuth(rdSQLAuth.Checked);
		}

		
		//Adds the database tabPage to the list of available tabs
		private void AddTabs()
		{
			// Builds a fresh page named m_DatabasePropertyTabName so RemoveTabs can find it by
			// name. After Load removes Notes and Summary, the pages are Target Database, Install
			// Help and this one, so it sits at index 2, the index tabControl1_Click tests.
			this.tabControl1.SuspendLayout();

			//Add the Database Settings Tab
			this.tabPage2 = new TabPage();			
			this.tabControl1.Controls.AddRange(new Control[] {this.tabPage2});

			this.pgridDatabaseSettings = new PropertyGrid();
			this.tabPage2.Controls.Add(this.pgridDatabaseSettings);
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = m_DatabasePropertyTabName;
			this.tabPage2.TabIndex = 2;
			this.tabPage2.Text = "New Database Properties";
			this.tabPage2.Font = new Font("Arial", 8.5F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));

			//Populate the property grid with the database settings
			this.pgridDatabaseSettings.CommandsVisibleIfAvailable = true;
			this.pgridDatabaseSettings.HelpVisible = true;
			this.pgridDatabaseSettings.LargeButtons = false;
			this.pgridDatabaseSettings.LineColor = SystemColors.ScrollBar;
			this.pgridDatabaseSettings.Location = new Point(3, 5);
			this.pgridDatabaseSettings.Name = "pgridDatabaseSettings";
			this.pgridDatabaseSettings.Size = new Size(505, 265);
			this.pgridDatabaseSettings.TabIndex = 4;
			this.pgridDatabaseSettings.Text = "pgridDatabaseSettings";
			this.pgridDatabaseSettings.ToolbarVisible = true;
			this.pgridDatabaseSettings.ViewBackColor = SystemColors.Window;
			this.pgridDatabaseSettings.ViewForeColor = SystemColors.WindowText;
			
			// Once Connect has succeeded, the grid gets the settings with server default
			// directories applied; otherwise it shows the Installer's settings unchanged.
			if (m_ConnectedToServer.Equals(true))
			{
				LoadServerSettings();
			}
			else
			{
				this.pgridDatabaseSettings.SelectedObject = m_InstallerInstance.DatabaseSettings;
			}
			this.tabControl1.ResumeLayout();
		}

		//Loads the database settings with the server default settings
		//and switches the directories for the database file and the database log file
		//to point to the default directories
		private void LoadServerSettings()
		{
			//Add settings to the settings tab page			
			DatabaseSettings NewDatabaseSettings = m_InstallerInstance.DatabaseSettings;
			
			// Any exception from reading server settings or switching either directory is
			// reported, and the method returns before updating the Installer or the grid, which
			// keep their previous values.
			try
			{
				ServerSettings ServerSettingsInstance = new ServerSettings(cboServer.Text, rdWindowsAuth.Checked, txtUsername.Text, txtPassword.Text);				
				
				//Switch the default directories if necessary
				NewDatabaseSettings.DatabaseFileDirectory = ServerSettingsInstance.SwitchDefaultToCurrentSettings(NewDatabaseSettings.DatabaseFileDirectory);
				NewDatabaseSettings.DatabaseLogFileDirectory = ServerSettingsInstance.SwitchDefaultToCurrentSettings(NewDatabaseSettings.DatabaseLogFileDirectory);
			}
			catch (Exception excObtainServerSettings)
			{				
				ConsoleWorker.DisplayInfoAndErrorMessages(excObtainServerSettings);
				return;
			}

			//Populate tbe PropertyGid with the updated settings information
			m_InstallerInstance.DatabaseSettings = NewDatabaseSettings;			
			pgridDatabaseSettings.SelectedObject = m_InstallerInstance.DatabaseSettings;
		}

		//Removes the Database Settings tab
		private void RemoveTabs()
		{
			// Searches by name rather than by index, because the tab's position depends on which
			// pages were present when it was added.
			int TabIndex;

			//Only perform the task if there is a database tab in the control
			lock(this){
				tabControl1.SuspendLayout();
				// The first page always remains. With one page there is nothing to remove;
				// otherwise the first page named m_DatabasePropertyTabName is removed and the
				// selection returns to Target Database.
				if (tabControl1.Controls.Count > 1)
				{ 
					tabControl1.SuspendLayout();
					//Remove the tab
					for (TabIndex = 0; TabIndex < tabControl1.Controls.Count; TabIndex++)
					{
						if (tabControl1.Controls[TabIndex].Name.Equals(m_DatabasePropertyTabName))
						{
							tabControl1.Controls.RemoveAt(TabIndex);
							tabControl1.Controls[0].Select();
							break;
						}
					}					
					tabControl1.SelectedTab = tabPage1;
					tabControl1.SelectedTab.Focus();
					tabControl1.ResumeLayout();
				}				
			}
		}

		//Enable Double buffering - Reduces flicker on most controls
		public void EnableDoubleBuffering()
		{
			//Set the value of the double-buffering style bits to true.
			this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
			// Applies the changed style bits to the form straight away.
			this.UpdateStyles();
		}

		//Modifies the locations of the controls because the target database
		//option section of the screen can be optionally displayed
		private void RelocateControlsForDBUpgradeOption(bool bShowUpgradeOptions)
		{
			// grpActionType spans y 152 to 217 (152 + 65), so when it is shown the database row
			// moves to y 244 beneath it; when hidden, the row moves up to y 180 into the freed
			// space.
			grpActionType.Visible = bShowUpgradeOptions;

			if (bShowUpgradeOptions.Equals(true))
			{
				//Options for Target Database displayed
				grpActionType.Visible = true;
				cboDatabase.Location = new Point(177, 244);
				cmdConnect.Location = new Point(82, 244);
				lblDatabase.Location = new Point(15, 249);
				// Checking this unchecks rdUpgradeDatabase, and its CheckedChanged handler
				// switches to the text box and adds the properties tab.
				rdCreateNewDatabase.Checked = true;
			}
			else
			{
				//Target database options not displayed
				grpActionType.Visible = false;
				cboDatabase.Location = new Point(cboDatabase.Location.X, 180);
				cmdConnect.Location = new Point(cmdConnect.Location.X, 180);
				lblDatabase.Location = new Point(lblDatabase.Location.X, 185);
				rdCreateNewDatabase.Checked = true;
				// The Checked assignment above has already run the create-mode path through the
				// event. This call restores the combo and Connect and removes the tab, while
				// rdCreateNewDatabase stays checked.
				EnableDisableDatabaseControls(true);
			}
		}

		//Calls the methods Validate for Ok and Validate for connect
		//Modifies the screen buttons depending on the results of those method calls
		private void EnableDisableOk()
		{
			// Recomputes both buttons from the current form state; every input handler below ends
			// here.
			cmdOk.Enabled = ValidateForOk();
			cmdConnect.Enabled = ValidateForConnect();
		}
		
		//Validates if the screen is ready for the user to click on the buttons
		private bool ValidateForOk()
		{
			//Check if server was selected
			if (cboServer.Text.Trim().Length == 0)
			{
				return false;
			}
			//Check if username and password was provided if need be
			bool SQLAuthOn = rdSQLAuth.Checked;
			// Under SQL authentication, both fields must be non-blank after trimming. For example,
			// a username of "installer" with a password of "   " trims to length 0 and keeps OK
			// disabled.
			if (SQLAuthOn.Equals(true))
			{
				if ((txtPassword.Text.Trim().Length == 0)||(txtUsername.Text.Trim().Length == 0))
				{
					return false;
				}
			}
			//Check if database was selected (if database options are enabled)
			bool TargetDatabaseOptionsAreVisible = rdUpgradeDatabase.Checked;
			// Upgrade mode needs a database name in the combo.
			if (TargetDatabaseOptionsAreVisible.Equals(true))
			{
				if (cboDatabase.Text.Trim().Length == 0)
				{
					return false;
				}
			}
			// Create mode needs a name in the text box.
			if ((rdCreateNewDatabase.Checked.Equals(true))&&(txtDatabase.Text.Trim().Length == 0))
			{
				return false;
			}
			return true;
		}
		
		//Validate if the screen is ready for connection to the server
		private bool ValidateForConnect()
		{
			//Check if server was selected
			if (cboServer.Text.Trim().Length == 0)
			{
				// Applies the same server and credential rules as ValidateForOk without the
				// database checks, so Connect can be enabled while OK is not.
				return false;
			}
			//Check if username and password was provided if need be
			if (rdSQLAuth.Checked.Equals(true))
			{
				if ((txtPassword.Text.Trim().Length == 0)||(txtUsername.Text.Trim().Length == 0))
				{
					return false;
				}
			}
			return true;
		}

		#endregion

		#region Event Handlers
		/// <summary>
		/// Removing Notes and Summary here fixes the properties tab at index 2. Setting the default
		/// name afterwards fires TextChanged, which re-evaluates the buttons.
		/// </summary>
		private void SelectTargetDatabase_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Apply the system flat style to the buttons
				SetWinXPLookAndFeel();
				//Load register servers
				LoadRegisteredSQLServers();
				//Remove the notes and summary tabs
				this.tabControl1.TabPages.Remove(this.tabNotes);
				this.tabControl1.TabPages.Remove(this.tabSummary);
				
				//Provide the default name of the database
				txtDatabase.Text = "enterprise";
			}
			catch (Exception generalException)
			{
				// Any failure is only reported; the dialog still opens.
				ConsoleWorker.DisplayInfoAndErrorMessages(generalException);
			}
		}
		
		//Event handler for the tabControl Mouse Click event
		private void tabControl1_Click(object sender, System.EventArgs e)
		{
			//Try to obtain settings information when the Database Settings Tab is clicked
			TabControl MyTab = (TabControl)sender;
			// Index 2 is the properties tab (see AddTabs). Server defaults are loaded on each
			// click whenever connect validation passes, even if Connect was never pressed.
			if (MyTab.SelectedIndex == 2)
			{
				//Load server settings into the property grid if a connection can be attempted
				if (ValidateForConnect())
				{
					try
					{
						LoadServerSettings();
					}
					catch
					{
						//No need to display an error message, the default
						//settings which are provided are kept
						;
					}
				}
			}		
		}

		/// <summary>
		/// Wired to both SelectedIndexChanged and TextChanged, so every keystroke in the server box
		/// clears the connected flag and the database list, forcing a new Connect.
		/// </summary>
		private void cboServer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//Change state of connect button
			cmdConnect.Enabled = (cboServer.Text.Trim().Length > 0);
			m_ConnectedToServer = false;
			EnableDisableOk();
			cboDatabase.Items.Clear();
		}

		/// <summary>
		/// Shared by both authentication radio buttons, so a switch runs it twice; both runs read
		/// rdSQLAuth and give the same result.
		/// </summary>
		private void rdWindowsAuth_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableDisableAuthOptions();
			EnableDisableOk();
		}

		
		private void rdUpgradeDatabase_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableDisableDatabaseControlsOptions();
			EnableDisableOk();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// Leaves the Installer's fields untouched.
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		//Connect clicked
		private void cmdConnect_Click(object sender, System.EventArgs e)
		{
			// The flag is set only when listing succeeds, so a failed connect never lets
			// LoadServerSettings run from AddTabs.
			try
			{
				LoadDatabases();
				m_ConnectedToServer = true;				
			}
			catch (Exception exConnectToDatabases)
			{
				MessageBox.Show(this, "Error occured at: " + exConnectToDatabases.GetBaseException().Source
					+ " " + exConnectToDatabases.GetBaseException().Message, "Installer", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// TargetDatabase stays null unless create mode is checked, so the empty-name check below
		/// only applies to create mode.
		/// </summary>
		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			string TargetDatabase = null;

			if (rdCreateNewDatabase.Checked)
			{
				TargetDatabase = txtDatabase.Text;
			}

			//Check to insure that a valid database nae was provided
			if (TargetDatabase == string.Empty)
			{
				MessageBox.Show("Please enter a valid database name", 
								InstallerUtils.GetInstallName(), 
								MessageBoxButtons.OK, 
								MessageBoxIcon.Warning);
				//Exit procedure
				return;
			}
   
			//Check if connection to server can be made
			bool ConnectionMade = CheckConnectionSettings();
			// CheckConnectionSettings has already shown the error, so the dialog simply stays open
			// for correction.
			if (ConnectionMade.Equals(false))
			{
				return;
			}

			//Store the information into the main Installer class
			m_InstallerInstance.ServerName = cboServer.Text;
			// DatabaseName always comes from txtDatabase; in upgrade mode it holds the last
			// database picked in the combo.
			m_InstallerInstance.DatabaseName = txtDatabase.Text;
			m_InstallerInstance.UserName = txtUsername.Text;
			m_InstallerInstance.Password = txtPassword.Text;
			m_InstallerInstance.IntegratedSecurity = rdWindowsAuth.Checked;
			//Update database settings if need be
			if (m_InstallerInstance.MakeDatabase)
			{
				// MakeDatabase can only change from true to false here, never the other way.
				m_InstallerInstance.MakeDatabase = rdCreateNewDatabase.Checked;
			}

			//If the ok button was clicked, that means that we are not
			//running in Silent Mode.
			m_InstallerInstance.SilentMode = false;

			// The caller can tell a completed selection from a cancel by this result.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void cboDatabase_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps txtDatabase as the single field that cmdOk_Click reads the database name from.
			this.txtDatabase.Text = cboDatabase.Text;
			EnableDisableOk();
		}

		/// <summary>
		/// Also wired to the password box, so edits to either credential re-run validation.
		/// </summary>
		private void txtUsername_TextChanged(object sender, System.EventArgs e)
		{
			EnableDisableOk();
		}

		/// <summary>
		/// Covers typing in create mode and the combo copy in upgrade mode.
		/// </summary>
		private void txtDatabase_TextChanged(object sender, System.EventArgs e)
		{
			EnableDisableOk();
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Sets the initial state that the logic above relies on: upgrade mode and Windows
		/// authentication checked, OK and Connect disabled, credential boxes disabled, txtDatabase
		/// hidden, and tabs in the order Target Database, Notes, Summary, Help.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTargetDatabase));
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cboDatabase = new System.Windows.Forms.ComboBox();
            this.cmdConnect = new System.Windows.Forms.Button();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.grpActionType = new System.Windows.Forms.GroupBox();
            this.rdCreateNewDatabase = new System.Windows.Forms.RadioButton();
            this.rdUpgradeDatabase = new System.Windows.Forms.RadioButton();
            this.rdSQLAuth = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.rdWindowsAuth = new System.Windows.Forms.RadioButton();
            this.cboServer = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.tabNotes = new System.Windows.Forms.TabPage();
            this.rtfInstallNotes = new System.Windows.Forms.RichTextBox();
            this.tabSummary = new System.Windows.Forms.TabPage();
            this.rtfSummary = new System.Windows.Forms.RichTextBox();
            this.tabHelp = new System.Windows.Forms.TabPage();
            this.rtInstallHelp = new System.Windows.Forms.RichTextBox();
            this.cmdOk = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.lblTaskWizardCommon = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.picHeaderImage = new System.Windows.Forms.PictureBox();
            this.lblMainHeader = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpActionType.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabNotes.SuspendLayout();
            this.tabSummary.SuspendLayout();
            this.tabHelp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeaderImage)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabNotes);
            this.tabControl1.Controls.Add(this.tabSummary);
            this.tabControl1.Controls.Add(this.tabHelp);
            this.tabControl1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.tabControl1.Location = new System.Drawing.Point(5, 69);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(519, 301);
            this.tabControl1.TabIndex = 22;
            this.tabControl1.Click += new System.EventHandler(this.tabControl1_Click);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.cboDatabase);
            this.tabPage1.Controls.Add(this.cmdConnect);
            this.tabPage1.Controls.Add(this.txtDatabase);
            this.tabPage1.Controls.Add(this.grpActionType);
            this.tabPage1.Controls.Add(this.rdSQLAuth);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.rdWindowsAuth);
            this.tabPage1.Controls.Add(this.cboServer);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.lblDatabase);
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(511, 274);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Target Database";
            // 
            // cboDatabase
            // 
            this.cboDatabase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatabase.Font = new System.Drawing.Font("Arial", 8.25F);
            this.cboDatabase.Location = new System.Drawing.Point(177, 225);
            this.cboDatabase.Name = "cboDatabase";
            this.cboDatabase.Size = new System.Drawing.Size(288, 22);
            this.cboDatabase.TabIndex = 30;
            this.cboDatabase.SelectedIndexChanged += new System.EventHandler(this.cboDatabase_SelectedIndexChanged);
            // 
            // cmdConnect
            // 
            this.cmdConnect.Enabled = false;
            this.cmdConnect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdConnect.Font = new System.Drawing.Font("Arial", 9F);
            this.cmdConnect.Location = new System.Drawing.Point(82, 226);
            this.cmdConnect.Name = "cmdConnect";
            this.cmdConnect.Size = new System.Drawing.Size(90, 24);
            this.cmdConnect.TabIndex = 31;
            this.cmdConnect.Text = "&Connect";
            this.cmdConnect.Click += new System.EventHandler(this.cmdConnect_Click);
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(85, 270);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(383, 20);
            this.txtDatabase.TabIndex = 29;
            this.txtDatabase.Text = "";
            this.txtDatabase.Visible = false;
            this.txtDatabase.TextChanged += new System.EventHandler(this.txtDatabase_TextChanged);
            // 
            // grpActionType
            // 
            this.grpActionType.Controls.Add(this.rdCreateNewDatabase);
            this.grpActionType.Controls.Add(this.rdUpgradeDatabase);
            this.grpActionType.Location = new System.Drawing.Point(82, 152);
            this.grpActionType.Name = "grpActionType";
            this.grpActionType.Size = new System.Drawing.Size(383, 65);
            this.grpActionType.TabIndex = 28;
            this.grpActionType.TabStop = false;
            // 
            // rdCreateNewDatabase
            // 
            this.rdCreateNewDatabase.Font = new System.Drawing.Font("Arial", 8.25F);
            this.rdCreateNewDatabase.Location = new System.Drawing.Point(30, 35);
            this.rdCreateNewDatabase.Name = "rdCreateNewDatabase";
            this.rdCreateNewDatabase.Size = new System.Drawing.Size(170, 24);
            this.rdCreateNewDatabase.TabIndex = 18;
            this.rdCreateNewDatabase.Text = "Create new Database";
            // 
            // rdUpgradeDatabase
            // 
            this.rdUpgradeDatabase.Checked = true;
            this.rdUpgradeDatabase.Font = new System.Drawing.Font("Arial", 8.25F);
            this.rdUpgradeDatabase.Location = new System.Drawing.Point(30, 10);
            this.rdUpgradeDatabase.Name = "rdUpgradeDatabase";
            this.rdUpgradeDatabase.Size = new System.Drawing.Size(170, 24);
            this.rdUpgradeDatabase.TabIndex = 17;
            this.rdUpgradeDatabase.TabStop = true;
            this.rdUpgradeDatabase.Text = "Upgrade existing Database";
            this.rdUpgradeDatabase.CheckedChanged += new System.EventHandler(this.rdUpgradeDatabase_CheckedChanged);
            // 
            // rdSQLAuth
            // 
            this.rdSQLAuth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.rdSQLAuth.Location = new System.Drawing.Point(107, 72);
            this.rdSQLAuth.Name = "rdSQLAuth";
            this.rdSQLAuth.Size = new System.Drawing.Size(192, 24);
            this.rdSQLAuth.TabIndex = 27;
            this.rdSQLAuth.Text = "Use SQL Server Authentication";
            this.rdSQLAuth.CheckedChanged += new System.EventHandler(this.rdWindowsAuth_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtPassword);
            this.groupBox1.Controls.Add(this.txtUsername);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.groupBox1.Location = new System.Drawing.Point(82, 62);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(383, 90);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F);
            this.label2.Location = new System.Drawing.Point(30, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 15);
            this.label2.TabIndex = 8;
            this.label2.Text = "Password:";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.label1.Location = new System.Drawing.Point(30, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 23);
            this.label1.TabIndex = 7;
            this.label1.Text = "Username:";
            // 
            // txtPassword
            // 
            this.txtPassword.Enabled = false;
            this.txtPassword.Font = new System.Drawing.Font("Arial", 8.25F);
            this.txtPassword.Location = new System.Drawing.Point(96, 64);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(272, 20);
            this.txtPassword.TabIndex = 5;
            this.txtPassword.Text = "";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtUsername_TextChanged);
            // 
            // txtUsername
            // 
            this.txtUsername.Enabled = false;
            this.txtUsername.Font = new System.Drawing.Font("Arial", 8.25F);
            this.txtUsername.Location = new System.Drawing.Point(96, 39);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(272, 20);
            this.txtUsername.TabIndex = 4;
            this.txtUsername.Text = "";
            this.txtUsername.TextChanged += new System.EventHandler(this.txtUsername_TextChanged);
            // 
            // rdWindowsAuth
            // 
            this.rdWindowsAuth.Checked = true;
            this.rdWindowsAuth.Font = new System.Drawing.Font("Arial", 8.25F);
            this.rdWindowsAuth.Location = new System.Drawing.Point(107, 42);
            this.rdWindowsAuth.Name = "rdWindowsAuth";
            this.rdWindowsAuth.Size = new System.Drawing.Size(192, 24);
            this.rdWindowsAuth.TabIndex = 23;
            this.rdWindowsAuth.TabStop = true;
            this.rdWindowsAuth.Text = "Use Windows Authentication";
            this.rdWindowsAuth.CheckedChanged += new System.EventHandler(this.rdWindowsAuth_CheckedChanged);
            // 
            // cboServer
            // 
            this.cboServer.Font = new System.Drawing.Font("Arial", 8.25F);
            this.cboServer.Location = new System.Drawing.Point(82, 12);
            this.cboServer.Name = "cboServer";
            this.cboServer.Size = new System.Drawing.Size(383, 22);
            this.cboServer.TabIndex = 22;
            this.cboServer.SelectedIndexChanged += new System.EventHandler(this.cboServer_SelectedIndexChanged);
            this.cboServer.TextChanged += new System.EventHandler(this.cboServer_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Arial", 9F);
            this.label3.Location = new System.Drawing.Point(15, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 22);
            this.label3.TabIndex = 25;
            this.label3.Text = "Server:";
            // 
            // lblDatabase
            // 
            this.lblDatabase.Font = new System.Drawing.Font("Arial", 9F);
            this.lblDatabase.Location = new System.Drawing.Point(15, 231);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(64, 23);
            this.lblDatabase.TabIndex = 26;
            this.lblDatabase.Text = "Database:";
            // 
            // tabNotes
            // 
            this.tabNotes.Controls.Add(this.rtfInstallNotes);
            this.tabNotes.Location = new System.Drawing.Point(4, 23);
            this.tabNotes.Name = "tabNotes";
            this.tabNotes.Size = new System.Drawing.Size(511, 274);
            this.tabNotes.TabIndex = 2;
            this.tabNotes.Text = "Install Notes";
            // 
            // rtfInstallNotes
            // 
            this.rtfInstallNotes.Location = new System.Drawing.Point(5, 8);
            this.rtfInstallNotes.Name = "rtfInstallNotes";
            this.rtfInstallNotes.Size = new System.Drawing.Size(500, 260);
            this.rtfInstallNotes.TabIndex = 1;
            this.rtfInstallNotes.Text = "";
            // 
            // tabSummary
            // 
            this.tabSummary.Controls.Add(this.rtfSummary);
            this.tabSummary.Location = new System.Drawing.Point(4, 23);
            this.tabSummary.Name = "tabSummary";
            this.tabSummary.Size = new System.Drawing.Size(511, 274);
            this.tabSummary.TabIndex = 1;
            this.tabSummary.Text = "Install Summary";
            // 
            // rtfSummary
            // 
            this.rtfSummary.Location = new System.Drawing.Point(5, 8);
            this.rtfSummary.Name = "rtfSummary";
            this.rtfSummary.Size = new System.Drawing.Size(500, 260);
            this.rtfSummary.TabIndex = 0;
            this.rtfSummary.Text = "";
            // 
            // tabHelp
            // 
            this.tabHelp.Controls.Add(this.rtInstallHelp);
            this.tabHelp.Location = new System.Drawing.Point(4, 23);
            this.tabHelp.Name = "tabHelp";
            this.tabHelp.Size = new System.Drawing.Size(511, 274);
            this.tabHelp.TabIndex = 3;
            this.tabHelp.Text = "Install Help";
            // 
            // rtInstallHelp
            // 
            this.rtInstallHelp.Font = new System.Drawing.Font("Arial", 9.75F);
            this.rtInstallHelp.Location = new System.Drawing.Point(5, 6);
            this.rtInstallHelp.Name = "rtInstallHelp";
            this.rtInstallHelp.ReadOnly = true;
            this.rtInstallHelp.Size = new System.Drawing.Size(500, 260);
            this.rtInstallHelp.TabIndex = 2;
            this.rtInstallHelp.Text = "";
            // 
            // cmdOk
            // 
            this.cmdOk.Enabled = false;
            this.cmdOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdOk.Font = new System.Drawing.Font("Arial", 9F);
            this.cmdOk.Location = new System.Drawing.Point(325, 375);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(90, 24);
            this.cmdOk.TabIndex = 32;
            this.cmdOk.Text = "&Run Install";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmdCancel.Font = new System.Drawing.Font("Arial", 9F);
            this.cmdCancel.Location = new System.Drawing.Point(430, 375);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(90, 24);
            this.cmdCancel.TabIndex = 33;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // lblTaskWizardCommon
            // 
            this.lblTaskWizardCommon.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblTaskWizardCommon.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTaskWizardCommon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTaskWizardCommon.Location = new System.Drawing.Point(0, 0);
            this.lblTaskWizardCommon.Name = "lblTaskWizardCommon";
            this.lblTaskWizardCommon.Size = new System.Drawing.Size(529, 50);
            this.lblTaskWizardCommon.TabIndex = 34;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 50);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(529, 8);
            this.groupBox2.TabIndex = 35;
            this.groupBox2.TabStop = false;
            // 
            // picHeaderImage
            // 
            this.picHeaderImage.Image = ((System.Drawing.Image)(resources.GetObject("picHeaderImage.Image")));
            this.picHeaderImage.Location = new System.Drawing.Point(380, -2);
            this.picHeaderImage.Name = "picHeaderImage";
            this.picHeaderImage.Size = new System.Drawing.Size(152, 57);
            this.picHeaderImage.TabIndex = 50;
            this.picHeaderImage.TabStop = false;
            // 
            // lblMainHeader
            // 
            this.lblMainHeader.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMainHeader.Font = new System.Drawing.Font("Arial", 8.25F);
            this.lblMainHeader.Location = new System.Drawing.Point(3, 7);
            this.lblMainHeader.Name = "lblMainHeader";
            this.lblMainHeader.Size = new System.Drawing.Size(372, 37);
            this.lblMainHeader.TabIndex = 51;
            this.lblMainHeader.Text = "This application will upgrade an existing database or create a new database. Sele" +
                "ct the server and database settings to use.";
            // 
            // SelectTargetDatabase
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(529, 408);
            this.Controls.Add(this.lblMainHeader);
            this.Controls.Add(this.picHeaderImage);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.lblTaskWizardCommon);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectTargetDatabase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Target Database";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SelectTargetDatabase_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.grpActionType.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabNotes.ResumeLayout(false);
            this.tabSummary.ResumeLayout(false);
            this.tabHelp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHeaderImage)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
