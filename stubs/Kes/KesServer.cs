// A stand-in for the KES target system (the lane computer of the shooting range). It listens on
// 127.0.0.1 only; every client that connects gets the records of a text file, one a line, each
// sent CR-terminated after a pause, and then a keepalive record (type 8) every second until the
// client goes or the server is stopped. Stop closes the connections, so the reader sees silence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.Kes
{
	public class KesServer
	{
		private readonly string[] records;
		private readonly int pause;
		private readonly TcpListener listener;
		private readonly List<TcpClient> clients = new List<TcpClient>();
		private volatile bool stopped;

		public KesServer(string file, int port, int pause)
		{
			records = File.ReadAllLines(file).Where(line => line.Trim().Length > 0).ToArray();
			this.pause = pause;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		public void Start()
		{
			listener.Start();
			new Thread(accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			stopped = true;
			listener.Stop();
			lock (clients)
			{
				clients.ForEach(client => client.Close());
			}
		}

		private void accept()
		{
			while (!stopped)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				lock (clients)
				{
					clients.Add(client);
				}
				new Thread(() => play(client)) { IsBackground = true }.Start();
			}
		}

		private void play(TcpClient client)
		{
			Console.WriteLine("Client {0} connected", client.Client.RemoteEndPoint);
			try
			{
				NetworkStream stream = client.GetStream();
				foreach (string record in records)
				{
					Thread.Sleep(pause);
					send(stream, record);
				}
				while (!stopped)
				{
					Thread.Sleep(1000);
					send(stream, "8");
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				Console.WriteLine("Client gone: {0}", e.Message);
			}
			client.Close();
		}

		private void send(NetworkStream stream, string record)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(record + "\r");
			stream.Write(bytes, 0, bytes.Length);
			Console.WriteLine("Sent {0}", record);
		}
	}
}
