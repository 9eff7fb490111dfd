/*
 * Reads carriage-return-terminated records from a KES device over a serial port or TCP, writes
 * each line to a daily log file and raises one typed event per record. The constructor retries
 * connecting every 600 ms, then starts a reading task and a watchdog task. Incoming text piles up
 * in buffer; parse passes finished lines to parseLine, which sets connected for each recognised
 * record. The watchdog clears that flag every 3 seconds and raises NoKeepAlive when no record came
 * in between.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace EQBiathlon
{
	public class KESReader
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("EQBiathlon.KES");

		private SerialPort port { get; set; }
		private TcpClient client { get; set; }

		public bool Exiting { get; set; }

		private StreamWriter fileWriter;

		private Task taskConnected;

		/// <summary>
		/// Volatile because reading threads set it while the watchdog task reads and clears it.
		/// </summary>
		private volatile bool connected;

		/// <summary>
		/// Holds an unterminated tail of text between reads until its carriage return arrives.
		/// </summary>
		private string buffer = "";
		private readonly bool isReadingFromSerial;

		public KESReader()
		{
		}

		public KESReader(string address)
		{
			// A "COM" prefix selects serial; any other address is read as "host:port" by
			// connectTcp.
			isReadingFromSerial = address.StartsWith("COM");
			while (!Exiting)
			{
				if (isReadingFromSerial ? openSerial(address) : connectTcp(address))
				{
					break;
				}
				Thread.Sleep(600);
			}
			string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EQBiathlon");
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			// One file per day, named from today's date as yyyy-MM-dd_KES.log and opened for
			// append, so restarts on the same day add to it.
			fileWriter = new StreamWriter(new FileStream(folder + string.Format("/{0:yyyy-MM-dd}_KES.log", DateTime.Today), FileMode.Append));
			WriteToKESLog("Started reading\r\n");
			log.InfoFormat("Starting reading.");
			new Task(delegate
			{
				if (isReadingFromSerial)
				{
					try
					{
						// The first ReadExisting drains bytes already waiting; later data arrives
						// through port_DataReceived once the handler is attached.
						readFromSerial();
						port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
					}
					catch (Exception e)
					{
						log.ErrorFormat("Could not read or parse line {0}", e);
					}
				}
				else
				{
					// For TCP this task stays inside readFromNetwork's loop until Exiting is set.
					readFromNetwork(address);
				}
			}).Start();
			taskConnected = new Task(delegate
			{
				checkConnected();
			});
			taskConnected.Start();
		}

		private bool connectTcp(string address)
		{
			try
			{
				client?.Close();
				// "host:5000" gives host and port 5000; a bad address throws, is logged, and
				// returns false so the caller retries.
				client = new TcpClient(address.Split(':')[0], int.Parse(address.Split(':')[1]));
				// A read stalled for 10 s throws from ReadByte, which readFromNetwork treats as a
				// reason to reconnect.
				client.GetStream().ReadTimeout = 10000;
				return true;
			}
			catch (Exception e)
			{
				log.ErrorFormat("Could not open network {0}", e);
				return false;
			}
		}

		private bool openSerial(string address)
		{
			try
			{
				log.InfoFormat("Opening serialPort for KES on {0}", address);
				// 19200 baud, 8 data bits, no parity, one stop bit.
				port = new SerialPort(address, 19200, Parity.None, 8, StopBits.One);
				port.Open();
				return true;
			}
			catch (Exception e)
			{
				log.ErrorFormat("Could not open serialport {0}", e);
				return false;
			}
		}

		private void checkConnected()
		{
			while (!Exiting)
			{
				try
				{
					// With records at 1 s and 2 s, the check at 3 s finds the flag set and clears
					// it; if nothing arrives afterwards, NoKeepAlive is raised at 6 s and every 3
					// s while silence lasts.
					Thread.Sleep(3000);
					if (Exiting)
					{
						break;
					}
					if (!connected)
					{
						log.DebugFormat("No keepaliove from KES");
						OnNoKeepAlive();
					}
					else
					{
						connected = false;
					}
				}
				catch (Exception e)
				{
					log.ErrorFormat("Error in checking connected {0}", e);
				}
			}
		}

		/// <summary>
		/// Reads one byte at a time. End of stream or any read error sets reconnect, which forces a
		/// reconnect with 600 ms between attempts. A partial line stays in buffer across
		/// reconnects.
		/// </summary>
		private void readFromNetwork(string address)
		{
			bool reconnect = false;
			while (!Exiting)
			{
				if (reconnect)
				{
					if (connectTcp(address))
					{
						reconnect = false;
					}
					else
					{
						Thread.Sleep(600);
					}
				}
				while (!Exiting && !reconnect)
				{
					try
					{
						int value = client.GetStream().ReadByte();
						if (value == -1)
						{
							reconnect = true;
						}
						else
						{
							// Each byte becomes one ASCII character; parse runs after every byte,
							// so a line is handled as soon as its carriage return arrives.
							buffer += Encoding.ASCII.GetString(new byte[1] { (byte)value });
							parse();
						}
					}
					catch (Exception)
					{
						reconnect = true;
					}
				}
			}
		}

		private void readFromSerial()
		{
			// ReadExisting may return part of a line or several lines; parse sorts out both cases.
			buffer += port.ReadExisting();
			parse();
		}

		private void WriteToKESLog(string data)
		{
			if (data != null && data.Length > 0)
			{
				try
				{
					fileWriter.Write($"{DateTime.Now:HH:mm:ss.fff}: {data}\r\n");
					fileWriter.Flush();
				}
				catch (Exception e)
				{
					log.ErrorFormat("Could not write log {0}", e);
				}
			}
		}

		private void parse()
		{
			bool endsWithCR = buffer.EndsWith("\r");
			// Empty segments, such as those between "\r\r", are dropped, so parseLine never gets
			// an empty line.
			string[] lines = buffer.Split(new string[1] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
			buffer = "";
			// For "1010000001\r2010", only the first line is handled and "2010" stays in buffer
			// for the next read.
			if (!endsWithCR && lines.Length != 0)
			{
				buffer = lines.Last();
				lines = lines.Take(lines.Length - 1).ToArray();
			}
			foreach (string line in lines)
			{
				WriteToKESLog(line);
				parseLine(line);
			}
		}

		private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			readFromSerial();
		}

		public void parseLine(string line)
		{
			try
			{
				// Data sees every complete line before it is interpreted, recognised or not.
				this.Data?.Invoke(this, line);
				// A non-digit first character leaves recordType at 0, which reaches the default
				// branch.
				int.TryParse(line.Substring(0, 1), out var recordType);
				switch (recordType)
				{
				case 1:
				{
					connected = true;
					// Characters 1-2 hold the lane, e.g. "07" becomes 7; "00" trims to an empty
					// string, so int.Parse throws and the catch below logs the line.
					int lane = int.Parse(line.Substring(1, 2).TrimStart('0'));
					// Character 9 holds the prone/stand value.
					int pronestand = int.Parse(line.Substring(9, 1));
					OnLaneBeginning(lane, pronestand);
					break;
				}
				case 2:
				{
					connected = true;
					int lane = int.Parse(line.Substring(1, 2).TrimStart('0'));
					// Everything after the lane is the shooter number, so "2070042" gives lane 7
					// and number 42.
					int number = int.Parse(line.Substring(3).TrimStart('0'));
					OnShootersNumber(lane, number);
					break;
				}
				case 3:
				{
					connected = true;
					int lane = int.Parse(line.Substring(1, 2).TrimStart('0'));
					OnHitOrMiss(lane);
					break;
				}
				case 4:
				{
					connected = true;
					int lane = int.Parse(line.Substring(1, 2).TrimStart('0'));
					string flaps = line.Substring(3);
					OnHit(lane, flaps);
					break;
				}
				case 5:
				{
					connected = true;
					int lane = int.Parse(line.Substring(1, 2).TrimStart('0'));
					// Leave records carry flaps from character 9, while hit and miss records carry
					// them from character 3.
					string flaps = line.Substring(9);
					OnLeave(lane, flaps);
					break;
				}
				case 6:
				{
					connected = true;
					int lane = int.Parse(line.Substring(1, 2).TrimStart('0'));
					OnClear(lane);
					break;
				}
				case 7:
				{
					connected = true;
					int lane = int.Parse(line.Substring(1, 2).TrimStart('0'));
					OnStop(lane);
					break;
				}
				// Record 8 raises no event; it only refreshes connected.
				case 8:
					connected = true;
					break;
				case 9:
				{
					connected = true;
					int lane = int.Parse(line.Substring(1, 2).TrimStart('0'));
					string flaps = line.Substring(3);
					OnMiss(lane, flaps);
					break;
				}
				default:
					log.ErrorFormat("Could not parse line: {0}", line);
					break;
				}
			}
			catch (Exception e)
			{
				// A malformed line is logged and skipped, and reading continues with the next one.
				log.ErrorFormat("Could not parse line: {0} {1}", line, e);
			}
		}

		public event EventHandler<KESEventArgs> HitOrMiss;

		public event EventHandler<KESEventArgs> LaneBeginning;

		public event EventHandler<KESEventArgs> ShootersNumber;

		public event EventHandler<KESEventArgs> Hit;

		public event EventHandler<KESEventArgs> Leave;

		public event EventHandler<KESEventArgs> Clear;

		public event EventHandler<KESEventArgs> Stop;

		public event EventHandler<KESEventArgs> Miss;

		public event EventHandler<string> Data;

		public event EventHandler NoKeepAlive;

		private void OnHitOrMiss(int lane)
		{
			this.HitOrMiss?.Invoke(this, new KESEventArgs(KESEventArgs.KESTypes.HitOrMiss, lane));
		}

		private void OnLaneBeginning(int lane, int pronestand)
		{
			this.LaneBeginning?.Invoke(this, new KESEventArgs(KESEventArgs.KESTypes.Beginning, lane, pronestand));
		}

		private void OnShootersNumber(int lane, int number)
		{
			this.ShootersNumber?.Invoke(this, new KESEventArgs(KESEventArgs.KESTypes.ShootersNumber, lane, number));
		}

		private void OnHit(int lane, string flaps)
		{
			this.Hit?.Invoke(this, new KESEventArgs(KESEventArgs.KESTypes.Hit, lane, flaps));
		}

		private void OnLeave(int lane, string flaps)
		{
			this.Leave?.Invoke(this, new KESEventArgs(KESEventArgs.KESTypes.Leave, lane, flaps));
		}

		private void OnClear(int lane)
		{
			this.Clear?.Invoke(this, new KESEventArgs(KESEventArgs.KESTypes.Clear, lane));
		}

		private void OnNoKeepAlive()
		{
			this.NoKeepAlive?.Invoke(this, new EventArgs());
		}

		private void OnStop(int lane)
		{
			this.Stop?.Invoke(this, new KESEventArgs(KESEventArgs.KESTypes.Stop, lane));
		}

		private void OnMiss(int lane, string flaps)
		{
			this.Miss?.Invoke(this, new KESEventArgs(KESEventArgs.KESTypes.Miss, lane, flaps));
		}

		public void WaitForExit()
		{
			// Waits at most 10 s for the watchdog, which ends only after Exiting is set.
			taskConnected.Wait(10000);
		}
	}
}
