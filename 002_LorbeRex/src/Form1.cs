using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using Common.DAO;
using Common.Timing;
using log4net;

namespace LorbeRex
{
	public partial class Form1 : Form
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Form1));
		internal Deltaker deltaker;

		public Form1()
		{
			InitializeComponent();
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			cbEvents.DataSource = PublicApi.Instance.GetEventsByUser(DateTime.Today.AddMonths(-1), DateTime.Today.AddMonths(1));
		}

		private void bPrint_Click(object sender, EventArgs e)
		{
			var arrangement = (Arrangement)cbEvents.SelectedItem;
			if (arrangement == null)
				return;

			// A refused key (restarted API, or past its ValidTo) throws: the window stays open
			try
			{
				deltaker = PublicApi.Instance.GetContestantByBib(arrangement.UID, (int)nudBib.Value);
			}
			catch (Exception ex)
			{
				log.ErrorFormat("Could not get bib {0} in event {1}: {2}", nudBib.Value, arrangement.UID, ex);
				lStatus.Text = $"Could not get bib {nudBib.Value}: {ex.GetBaseException().Message}";
				return;
			}
			if (deltaker == null)
			{
				lStatus.Text = $"No contestant with bib {nudBib.Value}";
				return;
			}

			lStatus.Text = $"{deltaker.Fornavn} {deltaker.Etternavn}";
			if (printDialog1.ShowDialog(this) == DialogResult.OK)
			{
				log.InfoFormat("Printing the diploma of bib {0} in event {1}", deltaker.Startnummer, arrangement.UID);
				printDocument1.Print();
			}
		}

		// One diploma page: the event's name and date, the contestant's name and club, centred.
		// The text goes through a GraphicsPath (sizes in points, turned into the page's 1/100
		// inch), which Mono's PostScript printing draws at the same size and place as the preview.
		private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
		{
			var arrangement = (Arrangement)cbEvents.SelectedItem;
			var lines = new (string Text, float Size)[]
			{
				("Diploma", 40f),
				(arrangement.Navn, 22f),
				(arrangement.Dato.ToString("d"), 16f),
				($"{deltaker.Fornavn} {deltaker.Etternavn}", 30f),
				(deltaker.Klubb, 20f)
			};
			using (var format = new StringFormat { Alignment = StringAlignment.Center })
			using (var path = new GraphicsPath())
			{
				float y = e.MarginBounds.Top + 100;
				foreach (var line in lines)
				{
					float size = line.Size * 100 / 72;
					path.AddString(line.Text, FontFamily.GenericSerif, (int)FontStyle.Regular, size, new RectangleF(e.MarginBounds.Left, y, e.MarginBounds.Width, e.MarginBounds.Bottom - y), format);
					y += size * 2;
				}
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				e.Graphics.FillPath(Brushes.Black, path);
			}
			e.HasMorePages = false;
		}
	}
}
