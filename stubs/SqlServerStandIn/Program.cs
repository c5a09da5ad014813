// Stand-in for SQL Server, started as a program: no SQL Server can be had here. It listens on
// 127.0.0.1 at the given port, takes one SQL login, keeps master (and the other system databases) in
// the given data directory, and prints every batch it receives with the database it ran in.
using System;
using System.Threading;

namespace SqlServerStandIn
{
	internal static class Program
	{
		/// <summary>
		/// Usage: SqlServerStandIn.exe port dataDirectory user password
		/// </summary>
		private static int Main(string[] args)
		{
			if (args.Length != 4)
			{
				Console.Error.WriteLine("usage: SqlServerStandIn.exe <port> <data directory> <user> <password>");
				return 2;
			}
			Server server = new Server(int.Parse(args[0]), args[1], args[2], args[3], Console.Out);
			server.Start();
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port + ", data in " + args[1]);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
