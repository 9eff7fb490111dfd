/*
 * Carries one parsed KES record to event handlers: always the lane, plus a shooter number, a
 * prone/stand value or a flaps string, depending on the constructor.
 */
using System;

namespace EQBiathlon
{
	public class KESEventArgs : EventArgs
	{
		/// <summary>
		/// Values equal a record line's first digit in KESReader.parseLine; 8 has none because that
		/// record only signals the link is alive.
		/// </summary>
		public enum KESTypes
		{
			Beginning = 1,
			ShootersNumber = 2,
			HitOrMiss = 3,
			Hit = 4,
			Leave = 5,
			Clear = 6,
			Stop = 7,
			Miss = 9
		}
		private KESTypes kesType;

		public int lane
		{
			get;
			set;
		}

		public int number
		{
			get;
			set;
		}

		public int pronestand
		{
			get;
			set;
		}

		public string flaps
		{
			get;
			set;
		} = "00000";

		public KESEventArgs(KESTypes kesType, int lane)
		{
			this.kesType = kesType;
			this.lane = lane;
		}

		public KESEventArgs(KESTypes kesType, int lane, int numberProneStand)
		{
			this.kesType = kesType;
			this.lane = lane;
			// The int is stored only for ShootersNumber or Beginning; other types drop it.
			if (kesType == KESTypes.ShootersNumber)
			{
				number = numberProneStand;
			}
			else if (kesType == KESTypes.Beginning)
			{
				pronestand = numberProneStand;
			}
		}

		public KESEventArgs(KESTypes kesType, int lane, string flaps)
		{
			this.kesType = kesType;
			this.lane = lane;
			this.flaps = flaps;
		}
	}
}
