using System;

namespace EQBiathlon
{
	public class KESTransaction
	{
		private bool standing;

		public int Number { get; set; }

		public int Lane { get; set; }

		public int Shots { get; set; }

		public string ShotOrder { get; set; }

		public string Flaps { get; set; }

		public DateTime Time { get; set; }

		public Guid UUID { get; set; }

		public DateTime LastAction { get; set; }

		public TimeSpan? ActionTime { get; set; }

		public DateTime BeginningTime { get; set; }

		public TimeSpan? UsedTime { get; set; }

		public bool Standing => standing;

		public KESTransaction(bool standing, int lane)
		{
			Lane = lane;
			this.standing = standing;
		}

		/// <summary>
		/// Takes back the last AddHit or AddMiss: one shot fewer and its character dropped from
		/// ShotOrder. Flaps stay as the last record gave them. Nothing happens without a shot.
		/// </summary>
		public void RemoveLastHitMiss()
		{
			if (Shots > 0)
			{
				Shots--;
				ShotOrder = ShotOrder.Substring(0, ShotOrder.Length - 1);
			}
		}

		/// <summary>
		/// Counts a shot, "0" in ShotOrder, and keeps the flaps the record carries (in KES
		/// form). ActionTime is the time since LastAction.
		/// </summary>
		public void AddMiss(string flaps)
		{
			addShot("0", flaps);
		}

		/// <summary>
		/// As AddMiss, with "1" in ShotOrder.
		/// </summary>
		public void AddHit(string flaps)
		{
			addShot("1", flaps);
		}

		private void addShot(string shot, string flaps)
		{
			Shots++;
			ShotOrder += shot;
			Flaps = flaps;
			ActionTime = DateTime.Now - LastAction;
			LastAction = DateTime.Now;
		}

		/// <summary>
		/// Swaps 0 and 1 through a '#' placeholder so the two replacements don't undo each other;
		/// e.g. "11000" becomes "00111". Other characters pass through unchanged. Throws if Flaps
		/// is null.
		/// </summary>
		public string ToEQFlaps()
		{
			return Flaps.Replace('1', '#').Replace('0', '1').Replace('#', '0');
		}
	}
}
