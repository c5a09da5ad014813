/*
 * Runs an Installer's Execute as an asynchronous delegate call and shows a modal progress dialog
 * only if the work outlasts a short wait. Run starts the call, waits on m_InstallCompletedEvent,
 * and opens the form if m_Finished is still false. The Finished callback records any exception and
 * sets the flag and the event. Update caches status events from the installer and, once LoadStatus
 * has marked the dialog loaded, marshals them to UpdatePriv on the UI thread. Finished and
 * LoadStatus share a lock on the form, so FinishedPriv, which swaps the buttons and sets the
 * closing title, is scheduled at most once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows.Forms;

namespace RalnoLix
{
	/// <summary>
	/// Summary description for InstallerProgress.
	/// </summary>
	public class InstallerProgress : Form
	{
		private System.Windows.Forms.Label lblDisplayMessage;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.ProgressBar InstallerProgressBar;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Milliseconds Run waits for completion before showing the dialog; if the work ends
		/// sooner, no dialog appears.
		/// </summary>
		private int m_TotalWaitTime = 1500;

		/// <summary>
		/// Minimum milliseconds the dialog stays up, counted from m_InstallScreenStartUpTime and
		/// enforced by the wait loop in FinishedPriv.
		/// </summary>
		private int m_MinDurationOfDialog = 1200;
		private DateTime m_InstallStartTime;
		private DateTime m_InstallScreenStartUpTime;
		private Exception m_InstallException = null;
		private Installer m_Installer;
		private string m_InstallName = String.Empty;
		/// <summary>
		/// Volatile because both the background callback and the UI thread read and write these
		/// flags.
		/// </summary>
		private volatile bool m_DialogLoaded = false;
		private volatile bool m_Finished = false;
		private string m_ProgressMessage = "{0}% completed";
		private string m_CancellingMessage = "Canceling execution";
		private string m_BeginMessage = "Execution started";
		private string m_CancelledMessage = "Execution cancelled";
		private string m_TerminatedMessage = "Execution aborted";
		private string m_CompletedText = "Execution succeeded";
		private ManualResetEvent m_InstallCompletedEvent;
		private Object m_LastStatusSender = null;
		/// <summary>
		/// Last status with a non-empty message, which LoadStatus replays so that a dialog opened
		/// late shows current progress.
		/// </summary>
		private InstallStatusEventArgs m_LastStatusArgs = null;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblInstallName;
		private System.Windows.Forms.Button cmdOK;
		private string m_HeaderMessage = String.Empty;

		public InstallerProgress(bool AutoShutDown)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallerProgress));
			this.InstallerProgressBar = new System.Windows.Forms.ProgressBar();
			this.lblDisplayMessage = new System.Windows.Forms.Label();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblInstallName = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// InstallerProgressBar
			// 
			this.InstallerProgressBar.Location = new System.Drawing.Point(15, 100);
			this.InstallerProgressBar.Name = "InstallerProgressBar";
			this.InstallerProgressBar.Size = new System.Drawing.Size(375, 23);
			this.InstallerProgressBar.TabIndex = 0;
			// 
			// lblDisplayMessage
			// 
			this.lblDisplayMessage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDisplayMessage.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDisplayMessage.Location = new System.Drawing.Point(22, 65);
			this.lblDisplayMessage.Name = "lblDisplayMessage";
			this.lblDisplayMessage.Size = new System.Drawing.Size(360, 25);
			this.lblDisplayMessage.TabIndex = 7;
			this.lblDisplayMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmdCancel
			// 
			this.cmdCancel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdCancel.Location = new System.Drawing.Point(315, 135);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 8;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(10, 10);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(48, 48);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 10;
			this.pictureBox1.TabStop = false;
			// 
			// lblInstallName
			// 
			this.lblInstallName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblInstallName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblInstallName.Location = new System.Drawing.Point(205, 15);
			this.lblInstallName.Name = "lblInstallName";
			this.lblInstallName.Size = new System.Drawing.Size(180, 25);
			this.lblInstallName.TabIndex = 11;
			this.lblInstallName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmdOK
			// 
			this.cmdOK.Enabled = false;
			this.cmdOK.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cmdOK.Location = new System.Drawing.Point(235, 135);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 12;
			this.cmdOK.Text = "&Ok";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// InstallerProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(407, 171);
			this.ControlBox = false;
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lblInstallName);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.lblDisplayMessage);
			this.Controls.Add(this.InstallerProgressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "InstallerProgress";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "InstallerProgress";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.InstallerProgress_Closing);
			this.Load += new System.EventHandler(this.InstallerProgress_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		#region Public Members
		/// <summary>
		/// Blocks until execution ends. If Finished fires within m_TotalWaitTime, no form is shown.
		/// Otherwise ShowDialog runs until OK is pressed, because closing is refused while work is
		/// pending. State is reset first so the form can be run again.
		/// </summary>
		internal void Run(Installer executor)
		{
			m_Installer = executor;
			m_DialogLoaded = false;
			m_Finished = false;
			m_InstallException = null;
			m_LastStatusSender = null;
			m_LastStatusArgs = null;
			cmdCancel.Enabled = true;
			m_InstallCompletedEvent = new ManualResetEvent(false);
			m_Installer.Status += new InstallStatusEventHandler(Update);
			MethodInvoker execute = new MethodInvoker(m_Installer.Execute);
			AsyncCallback callback = new AsyncCallback(Finished);
			this.m_InstallStartTime = DateTime.Now;
			execute.BeginInvoke(callback, null);
			Cursor _cursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			m_InstallCompletedEvent.WaitOne(m_TotalWaitTime, false);
			Cursor.Current = _cursor;
			if((IsExecutionFinished()==false))
			{
				ShowDialog();
			}
			// Unsubscribing keeps later Status events from reaching this form. Any stored
			// exception, a cancellation included, is then written to the event log.
			m_Installer.Status -= new InstallStatusEventHandler(Update);
			if(m_InstallException!=null)
			{
				ConsoleWorker.WriteExceptionToEventLog(m_InstallException);
			}
		}
		#endregion

		#region Private Members
		private bool IsExecutionFinished()
		{
			return m_Finished;
		}

		private void FinishedPriv()
		{
			// changing dialog
			if(m_InstallException == null)
			{
				UpdatePriv(this, new InstallStatusEventArgs(m_CompletedText,100));				
				this.Text = m_CompletedText;
			}
			else if (m_InstallException is InstallCancelException)
			{
				this.Text = m_CancelledMessage;
			}
			else
			{
				lblDisplayMessage.Text = "Error: " + m_InstallException.Message;
				this.Text = m_TerminatedMessage;
			}
			cmdCancel.Enabled = false;
			cmdOK.Enabled = true;

			if(m_DialogLoaded)
			{
				// after progress finished, NOW wait for (maybe) open dialog which is BLOCKING the user
				// so visual dialog feedback will not disappear too fast
				int sleepStep = 100;				
				while(true)
				{
					// Remaining time is the minimum duration minus the time since the dialog
					// loaded. For example, a 1200 ms minimum with 500 ms elapsed gives 700, so the
					// loop sleeps in 100 ms steps until 100 ms or less remains.
					TimeSpan duration = new TimeSpan(this.m_MinDurationOfDialog * TimeSpan.TicksPerMillisecond)
						- (DateTime.Now - this.m_InstallScreenStartUpTime);

					int milliseconds = (int)(duration.Ticks/TimeSpan.TicksPerMillisecond);
					int sleepTime = milliseconds - sleepStep;
					if(sleepTime <= 0)
					{
						break;
					}
					else
					{
						Thread.Sleep(sleepStep);
						milliseconds = milliseconds - sleepStep;
					}
				}
			}
		}
		
		/// <summary>
		/// Runs on the thread that completes the asynchronous call. EndInvoke rethrows any
		/// exception from Execute, which is kept for FinishedPriv and Run.
		/// </summary>
		private void Finished(IAsyncResult ar)
		{
			MethodInvoker invoker = (MethodInvoker)((AsyncResult)ar).AsyncDelegate;
			try
			{
				invoker.EndInvoke(ar);
			}
			catch(Exception _exception)
			{
				m_InstallException = _exception;
			}
			finally
			{				
				// Pairs with the lock in LoadStatus. If the dialog has loaded, this side schedules
				// FinishedPriv; otherwise LoadStatus sees m_Finished and schedules it, so a dialog
				// that loads always gets it exactly once.
				lock(this)
				{
					m_Finished = true;
					m_InstallCompletedEvent.Set();
					if(m_DialogLoaded)
					{
						this.Invoke(new MethodInvoker(FinishedPriv));
					}
				}
			}
		}

		private void LoadStatus()
		{
			lock(this)
			{
				if(IsExecutionFinished())
				{					
					this.BeginInvoke(new MethodInvoker(FinishedPriv));
				}
				else
				{
					m_DialogLoaded = true;
					m_InstallScreenStartUpTime = DateTime.Now;
				}
			}
			
			if(m_DialogLoaded)
			{
				this.Text = m_BeginMessage;
				lblInstallName.Text = m_InstallName;
				lblDisplayMessage.Text = String.Empty;
				InstallerProgressBar.Value = 0;
				if(m_LastStatusArgs != null)
				{
					UpdatePriv(m_LastStatusSender, m_LastStatusArgs);
				}
				this.BeginInvoke(new MethodInvoker(this.Refresh));

			}
		}
		
		private void UpdatePriv(Object sender, InstallStatusEventArgs e)
		{
			if (this.Enabled == false)
			{
				return;
			}

			String statusMessage = e.Message;
			int completed = e.CompletedSoFar;

			if (statusMessage != null)
			{
				lblDisplayMessage.Text = statusMessage;
			}
			// Only values from 1 to 100 move the bar and the title. For example, 45 shows "45%
			// completed", while 0 or 150 change only the message label.
			if (completed > 0 && completed <= 100)
			{
				this.Text = String.Format(m_ProgressMessage,completed);
				InstallerProgressBar.Value = completed ;
			}
		}

		/// <summary>
		/// Handles the installer's Status event, which may arrive off the UI thread. Before the
		/// dialog loads it only caches the args; afterwards Invoke blocks until UpdatePriv has run
		/// on the UI thread.
		/// </summary>
		private void Update(Object sender, InstallStatusEventArgs e)
		{
			if ((e != null)
				&& (e.Message != null)
				&& (e.Message != String.Empty))
			{
				// remember progress data
				this.m_LastStatusSender = sender;
				this.m_LastStatusArgs = e;
			}

			if(m_DialogLoaded)
			{
				InstallStatusEventHandler updator = new InstallStatusEventHandler(UpdatePriv);
				this.Invoke(updator, new Object[]{sender, e});
			}
		}
		#endregion
		#region Event Handlers
		private void InstallerProgress_Load(object sender, System.EventArgs e)
		{
			LoadStatus();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			Cancel();
		}
		
		private void Cancel()
		{
			Cursor.Current = Cursors.WaitCursor;
			// The outcome arrives later through Finished, where an InstallCancelException produces
			// the cancelled title.
			this.m_Installer.CancelExecution();
			// update dialog
			this.Text = m_CancellingMessage;
			cmdCancel.Enabled = false;
		}
		
		private void InstallerProgress_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing before the work ends becomes a cancel request and is refused; the form
			// closes only through OK, which FinishedPriv enables.
			if ((IsExecutionFinished() == false))
			{				
				Cancel();
				e.Cancel = true;
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion
		#region Public Properties 

		public int TotalTimeWithoutDialog
		{
			get{ return m_TotalWaitTime;}
			set{ m_TotalWaitTime = value;}
		}

		public int MinimumTimeDialogIsShown
		{
			get{ return m_MinDurationOfDialog;}
			set{ m_MinDurationOfDialog = value;}
		}

		public String ProgressMessage
		{
			get{ return m_ProgressMessage;}
			set{ m_ProgressMessage = value;}
		}

		public String CancellingMessage
		{
			get{ return m_CancellingMessage;}
			set{ m_CancellingMessage = value;}
		}

		public String BeginMessage
		{
			get{ return m_BeginMessage;}
			set{ m_BeginMessage = value;}
		}

		public String CancelledMessage
		{
			get{ return m_CancelledMessage;}
			set{ m_CancelledMessage = value;}
		}

		public String HeaderMessage
		{
			get{ return m_HeaderMessage;}
			set{ m_HeaderMessage = value;}
		}

		public String TerminatedMessage
		{
			get{ return m_TerminatedMessage;}
			set{ m_TerminatedMessage = value;}
		}

		public String CompletedText
		{
			get{ return m_CompletedText;}
			set{ m_CompletedText = value;}
		}

		public String InstallName
		{
			get{ return m_InstallName;}
			set{ m_InstallName = value;}
		}
		#endregion
	}

    /// <summary>
	/// Summary description for InstallCancelException.
	/// </summary>
	internal class InstallCancelException : ApplicationException
	{
		/// <summary>
		/// FinishedPriv checks for this type to show the cancelled title instead of an error
		/// message.
		/// </summary>
		public InstallCancelException()
		{
		}

		public InstallCancelException(String message) : base(message)
		{
		}

		public InstallCancelException(String message, Exception innerException) : base(message, innerException)
		{
		}
	}

}
