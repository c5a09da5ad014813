// Stand-in for SQL Server on the wire: no SQL Server can be had here, so this listens on loopback and
// speaks the part of TDS 7.4 that a SqlClient needs to log in with SQL authentication and send SQL
// batches: pre-login (no encryption), login, batches answered with result sets, DONE and ERROR tokens,
// and attention. Batches run against the Catalogue; each is written to the log with its database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
	/// <summary>
	/// Accepts connections on 127.0.0.1 and serves each on its own thread.
	/// </summary>
	public class Server
	{
		private const int PacketSize = 4096;
		private static readonly byte[] Collation = {0x09, 0x04, 0xD0, 0x00, 0x34};

		private readonly TcpListener m_Listener;
		private readonly Catalogue m_Catalogue;
		private readonly string m_User;
		private readonly string m_Password;
		private readonly TextWriter m_Log;

		/// <summary>
		/// Port 0 takes a free port; Port tells which one after Start.
		/// </summary>
		public Server(int port, string dataDirectory, string user, string password, TextWriter log)
		{
			m_Listener = new TcpListener(IPAddress.Loopback, port);
			m_Catalogue = new Catalogue(dataDirectory);
			m_User = user;
			m_Password = password;
			m_Log = TextWriter.Synchronized(log);
		}

		public int Port
		{
			get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; }
		}

		public Catalogue Catalogue
		{
			get { return m_Catalogue; }
		}

		public void Start()
		{
			m_Listener.Start();
			Thread thread = new Thread(Accept);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			m_Listener.Stop();
		}

		private void Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = m_Listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				Thread thread = new Thread(delegate() { Serve(client); });
				thread.IsBackground = true;
				thread.Start();
			}
		}

		private void Serve(TcpClient client)
		{
			string database = null;
			using (client)
			{
				NetworkStream stream = client.GetStream();
				try
				{
					byte type;
					byte[] message;
					while ((message = Read(stream, out type)) != null)
					{
						Tokens reply = new Tokens();
						if (type == 0x12)
							reply = PreLogin();
						else if (type == 0x10)
							database = Login(message, reply);
						else if (type == 0x01 && database != null)
							database = Batch(message, database, reply);
						else if (type == 0x06)
							reply.Done(0x20, 0);
						else
						{
							reply.Error(0, 20, "The stand-in does not take TDS message type " + type + ".");
							reply.Done(0x02, 0);
						}
						Write(stream, reply.ToArray());
					}
				}
				catch (Exception e)
				{
					// A dropped or garbled connection ends only that connection.
					if (!(e is IOException))
						m_Log.WriteLine("connection ended: " + e.Message);
				}
			}
		}

		/// <summary>
		/// Answers pre-login with version 11.0 and encryption not supported, so nothing is encrypted.
		/// </summary>
		private static Tokens PreLogin()
		{
			Tokens reply = new Tokens();
			byte[] options = {0, 0, 16, 0, 6, 1, 0, 22, 0, 1, 2, 0, 23, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2, 0};
			reply.Writer.Write(options);
			return reply;
		}

		/// <summary>
		/// Reads a LOGIN7 message, checks the SQL login and the database, and returns the database, or null
		/// when the login fails.
		/// </summary>
		private string Login(byte[] message, Tokens reply)
		{
			string user = LoginField(message, 40, false);
			string password = LoginField(message, 44, true);
			string database = LoginField(message, 68, false);
			if (database.Length == 0)
				database = "master";
			if (user.Length == 0 || user != m_User || password != m_Password)
			{
				m_Log.WriteLine("login failed for '" + user + "'");
				reply.Error(18456, 14, "Login failed for user '" + user + "'.");
				reply.Done(0x02, 0);
				return null;
			}
			lock (m_Catalogue)
			{
				if (!m_Catalogue.Exists(database))
				{
					reply.Error(4060, 11, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
					reply.Done(0x02, 0);
					return null;
				}
				database = m_Catalogue[database].Name;
			}
			reply.EnvChange(1, database, "master");
			reply.EnvChangeCollation();
			reply.EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
			byte[] program = Encoding.Unicode.GetBytes("SQL Server stand-in");
			reply.Writer.Write((byte)0xAD);
			reply.Writer.Write((ushort)(10 + program.Length));
			reply.Writer.Write(new byte[] {1, 0x74, 0, 0, 4, (byte)(program.Length / 2)});
			reply.Writer.Write(program);
			reply.Writer.Write(new byte[] {11, 0, 0, 0});
			reply.Done(0, 0);
			return database;
		}

		private static string LoginField(byte[] message, int at, bool password)
		{
			int offset = BitConverter.ToUInt16(message, at);
			byte[] text = new byte[BitConverter.ToUInt16(message, at + 2) * 2];
			Array.Copy(message, offset, text, 0, text.Length);
			// Passwords come with each byte XORed with 0xA5 and its halves swapped.
			for (int i = 0; password && i < text.Length; i++)
			{
				int b = text[i] ^ 0xA5;
				text[i] = (byte)((b << 4 | b >> 4) & 0xFF);
			}
			return Encoding.Unicode.GetString(text);
		}

		/// <summary>
		/// Runs an SQL batch (after its ALL_HEADERS) and returns the database the connection is in after it.
		/// </summary>
		private string Batch(byte[] message, string database, Tokens reply)
		{
			int headers = BitConverter.ToInt32(message, 0);
			string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
			m_Log.WriteLine("[" + database + "] " + sql);
			List<Result> results;
			lock (m_Catalogue)
				results = m_Catalogue.Run(sql, database);
			for (int i = 0; i < results.Count; i++)
			{
				Result result = results[i];
				ushort more = (ushort)(i < results.Count - 1 ? 0x01 : 0);
				if (result.ErrorMessage != null)
				{
					m_Log.WriteLine("error " + result.ErrorNumber + ": " + result.ErrorMessage);
					reply.Error(result.ErrorNumber, result.ErrorClass, result.ErrorMessage);
					reply.Done(0x02, 0);
				}
				else if (result.Rows != null)
				{
					reply.Table(result.Columns, result.Rows);
					reply.Done((ushort)(0x10 | more), result.Rows.Count);
				}
				else
				{
					if (result.NewDatabase != null)
					{
						reply.EnvChange(1, result.NewDatabase, database);
						database = result.NewDatabase;
					}
					reply.Done(more, 0);
				}
			}
			if (results.Count == 0)
				reply.Done(0, 0);
			return database;
		}

		/// <summary>
		/// Reads one message, which may span several packets; null when the client has gone.
		/// </summary>
		private static byte[] Read(Stream stream, out byte type)
		{
			MemoryStream message = new MemoryStream();
			byte[] header = new byte[8];
			type = 0;
			do
			{
				if (!ReadFully(stream, header, 8))
					return null;
				type = header[0];
				byte[] data = new byte[(header[2] << 8 | header[3]) - 8];
				if (!ReadFully(stream, data, data.Length))
					return null;
				message.Write(data, 0, data.Length);
			}
			while ((header[1] & 0x01) == 0);
			return message.ToArray();
		}

		private static bool ReadFully(Stream stream, byte[] buffer, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
					return false;
				read += n;
			}
			return true;
		}

		/// <summary>
		/// Sends a reply as tabular-result packets of at most PacketSize bytes.
		/// </summary>
		private static void Write(Stream stream, byte[] reply)
		{
			int at = 0;
			byte id = 1;
			do
			{
				int length = Math.Min(PacketSize - 8, reply.Length - at);
				bool last = at + length == reply.Length;
				byte[] packet = new byte[length + 8];
				packet[0] = 0x04;
				packet[1] = (byte)(last ? 0x01 : 0x00);
				packet[2] = (byte)(packet.Length >> 8);
				packet[3] = (byte)packet.Length;
				packet[6] = id++;
				Array.Copy(reply, at, packet, 8, length);
				stream.Write(packet, 0, packet.Length);
				at += length;
			}
			while (at < reply.Length);
		}

		/// <summary>
		/// Builds the token stream of a reply.
		/// </summary>
		private class Tokens
		{
			private readonly MemoryStream m_Stream = new MemoryStream();
			public readonly BinaryWriter Writer;

			public Tokens()
			{
				Writer = new BinaryWriter(m_Stream, Encoding.Unicode);
			}

			public byte[] ToArray()
			{
				return m_Stream.ToArray();
			}

			private void BVarChar(string text)
			{
				Writer.Write((byte)text.Length);
				Writer.Write(Encoding.Unicode.GetBytes(text));
			}

			public void EnvChange(byte type, string value, string oldValue)
			{
				Writer.Write((byte)0xE3);
				Writer.Write((ushort)(3 + 2 * (value.Length + oldValue.Length)));
				Writer.Write(type);
				BVarChar(value);
				BVarChar(oldValue);
			}

			public void EnvChangeCollation()
			{
				Writer.Write((byte)0xE3);
				Writer.Write((ushort)(3 + Collation.Length));
				Writer.Write((byte)7);
				Writer.Write((byte)Collation.Length);
				Writer.Write(Collation);
				Writer.Write((byte)0);
			}

			public void Error(int number, byte errorClass, string message)
			{
				string server = "standin";
				Writer.Write((byte)0xAA);
				Writer.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
				Writer.Write(number);
				Writer.Write((byte)1);
				Writer.Write(errorClass);
				Writer.Write((ushort)message.Length);
				Writer.Write(Encoding.Unicode.GetBytes(message));
				BVarChar(server);
				BVarChar("");
				Writer.Write(1);
			}

			/// <summary>
			/// COLMETADATA with every column nvarchar(256), then one ROW per row.
			/// </summary>
			public void Table(string[] columns, List<string[]> rows)
			{
				Writer.Write((byte)0x81);
				Writer.Write((ushort)columns.Length);
				foreach (string column in columns)
				{
					Writer.Write(0);
					Writer.Write((ushort)0x0001);
					Writer.Write((byte)0xE7);
					Writer.Write((ushort)512);
					Writer.Write(Collation);
					BVarChar(column);
				}
				foreach (string[] row in rows)
				{
					Writer.Write((byte)0xD1);
					foreach (string value in row)
					{
						Writer.Write((ushort)(value == null ? 0xFFFF : 2 * value.Length));
						if (value != null)
							Writer.Write(Encoding.Unicode.GetBytes(value));
					}
				}
			}

			public void Done(ushort status, long rows)
			{
				Writer.Write((byte)0xFD);
				Writer.Write(status);
				Writer.Write((ushort)0);
				Writer.Write(rows);
			}
		}
	}
}
