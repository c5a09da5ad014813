using System;

namespace RalnoLix
{
	/// <summary>
	/// Progress of an install: a message and the percentage completed so far.
	/// </summary>
	internal class InstallStatusEventArgs : EventArgs
	{
		private string m_Message;
		private int m_CompletedSoFar;

		public InstallStatusEventArgs(string message, int completedSoFar)
		{
			m_Message = message;
			m_CompletedSoFar = completedSoFar;
		}

		public string Message
		{
			get { return m_Message; }
		}

		public int CompletedSoFar
		{
			get { return m_CompletedSoFar; }
		}
	}
}
