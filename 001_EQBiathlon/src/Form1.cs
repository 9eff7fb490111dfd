using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EQBiathlon
{
	public partial class Form1 : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Form1));

		private KESReader kesReader;

		/// <summary>
		/// One transaction per lane, touched on the UI thread only.
		/// </summary>
		private readonly Dictionary<int, KESTransaction> lanes = new Dictionary<int, KESTransaction>();

		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// KESReader's constructor blocks until the port or socket opens, so it runs off the UI
		/// thread. The handlers are attached there right after it, as the reader is already
		/// reading; they hand every event to the UI thread.
		/// </summary>
		private void btnConnect_Click(object sender, EventArgs e)
		{
			string address = txtAddress.Text.Trim();
			// KESReader retries any other address for good, with the window locked
			if (!address.StartsWith("COM") && !Regex.IsMatch(address, @"^[^:]+:\d{1,5}$"))
			{
				lblKeepAlive.Text = "Enter COMx or host:port";
				lblKeepAlive.Visible = true;
				return;
			}
			lblKeepAlive.Visible = false;
			txtAddress.Enabled = false;
			btnConnect.Enabled = false;
			btnConnect.Text = "Connecting";
			log.InfoFormat("Connecting to KES on {0}", address);
			Task.Run(delegate
			{
				KESReader reader = new KESReader(address);
				reader.Data += kesReader_Data;
				reader.NoKeepAlive += kesReader_NoKeepAlive;
				reader.LaneBeginning += kesReader_LaneBeginning;
				reader.ShootersNumber += (s, a) => onLane(a.lane, t => t.Number = a.number);
				reader.Hit += (s, a) => onLane(a.lane, t => t.AddHit(a.flaps));
				reader.Miss += (s, a) => onLane(a.lane, t => t.AddMiss(a.flaps));
				reader.HitOrMiss += (s, a) => onLane(a.lane, t => t.RemoveLastHitMiss());
				reader.Leave += (s, a) => onLane(a.lane, delegate (KESTransaction t)
				{
					t.Flaps = a.flaps;
					t.UsedTime = DateTime.Now - t.BeginningTime;
				});
				reader.Clear += (s, a) => BeginInvoke(new Action(delegate
				{
					lanes.Remove(a.lane);
					showLanes();
				}));
				kesReader = reader;
				BeginInvoke(new Action(() => btnConnect.Text = "Connected"));
			});
		}

		private void kesReader_Data(object sender, string line)
		{
			BeginInvoke(new Action(delegate
			{
				lstRecords.Items.Add(line);
				lstRecords.TopIndex = lstRecords.Items.Count - 1;
				lblKeepAlive.Visible = false;
			}));
		}

		private void kesReader_NoKeepAlive(object sender, EventArgs e)
		{
			BeginInvoke(new Action(delegate
			{
				lblKeepAlive.Text = "No keepalive from KES";
				lblKeepAlive.Visible = true;
			}));
		}

		private void kesReader_LaneBeginning(object sender, KESEventArgs e)
		{
			BeginInvoke(new Action(delegate
			{
				// A prone/stand value of 1 is standing, 0 prone.
				lanes[e.lane] = new KESTransaction(e.pronestand == 1, e.lane)
				{
					BeginningTime = DateTime.Now,
					LastAction = DateTime.Now
				};
				showLanes();
			}));
		}

		/// <summary>
		/// Records for a lane that has no transaction (no Beginning seen yet) are left out.
		/// </summary>
		private void onLane(int lane, Action<KESTransaction> action)
		{
			BeginInvoke(new Action(delegate
			{
				if (lanes.TryGetValue(lane, out KESTransaction transaction))
				{
					action(transaction);
					showLanes();
				}
			}));
		}

		private void showLanes()
		{
			lvLanes.BeginUpdate();
			lvLanes.Items.Clear();
			foreach (KESTransaction t in lanes.Values.OrderBy(t => t.Lane))
			{
				lvLanes.Items.Add(new ListViewItem(new string[6]
				{
					t.Lane.ToString(),
					t.Number == 0 ? "" : t.Number.ToString(),
					t.Standing ? "Standing" : "Prone",
					t.Shots.ToString(),
					t.Flaps == null ? "" : t.ToEQFlaps(),
					t.UsedTime?.ToString("mm\\:ss\\.f") ?? ""
				}));
			}
			lvLanes.EndUpdate();
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (kesReader != null)
			{
				kesReader.Exiting = true;
				kesReader.WaitForExit();
			}
		}
	}
}
