// A stand-in for the KES target system: starts KesServer on 127.0.0.1 and runs until killed.
using System;
using System.Threading;

namespace Stubs.Kes
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.WriteLine("Usage: Kes.exe PORT FILE [PAUSE_MS (default 1000)]");
				Environment.Exit(2);
			}
			KesServer server = new KesServer(args[1], int.Parse(args[0]), args.Length > 2 ? int.Parse(args[2]) : 1000);
			server.Start();
			Console.WriteLine("KES stand-in on 127.0.0.1:{0} playing {1}", server.Port, args[1]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
