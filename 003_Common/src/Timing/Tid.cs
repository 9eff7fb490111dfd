/*
 * Holds a contestant's timing fields and turns ranking inputs into a single ulong so results can
 * be ordered by one number. The parameterised SetRankValue stores round, sort key, points and
 * resolution for later reuse by SetSplitRankValue. CompareTo orders by AkkumulertTid alone and
 * ignores both rank values.
 */
using Common.Timing.Communication;
using System;

namespace Common.Timing
{
    public class Tid : IComparable<Tid>
    {
        public DateTime PasseringsTid { get; set; }
        public DateTime GlattetTid { get; set; }
        public long AkkumulertTid { get; set; }
        public SETime.TidStatus Status { get; set; }
        public DateTime SETid { get; set; }
        public Passering ForrigeRunde { get; set; }

        public ulong RankValue { get; set; }

        public ulong? SplitRankValue
        {
            get
            {
                return this.splitRankValue;
            }
        }

        public void SetRankValue(ulong val)
        {
            RankValue = val;
        }

        private ulong? splitRankValue { get; set; }

        private int sortKey { get; set; }
        private decimal contestantPoint { get; set; }
        private int pointResolution { get; set; }
        private int? roundNumber { get; set; }


        /// <summary>
        /// Reuses the round, sort key, points and resolution stored by the last parameterised
        /// SetRankValue call; before any such call these are a null round, sort key 0, points 0 and
        /// resolution 0.
        /// </summary>
        public void SetSplitRankValue(ulong? rankingTime)
        {
            this.splitRankValue = createRankValue(this.roundNumber, rankingTime, this.sortKey, this.contestantPoint, this.pointResolution);
        }

        public void SetRankValue(int? rundenummer, ulong? rangeringstid, int sortKey = 0, decimal contestantPoint = 0, int pointResolution = 1000)
        {
            this.sortKey = sortKey;
            this.contestantPoint = contestantPoint;
            this.pointResolution = pointResolution;
            this.roundNumber = rundenummer;

            RankValue = createRankValue(rundenummer, rangeringstid, sortKey, contestantPoint, pointResolution);
        }

        /// <summary>
        /// Orders by accumulated time only; a null argument counts as smaller than this instance.
        /// </summary>
        public int CompareTo(Tid compareTid)
        {
            if (compareTid == null) return 1;
            return AkkumulertTid.CompareTo(compareTid.AkkumulertTid);
        }

        /// <summary>
        /// Produces one of three bands. Finished status, or a ranking time of exactly
        /// 1750000000000000000, gives that value plus the sort key. A ranking time above
        /// 1600000000000000000 is used as it is, plus the sort key. Smaller times are combined with
        /// points and round into a composite value.
        /// </summary>
        private ulong createRankValue(int? rundenummer, ulong? rangeringstid, int sortKey = 0, decimal contestantPoint = 0, int pointResolution = 1000)
        {
            ulong ret = 0;
            int _rundenummer = rundenummer ?? 1;
            ulong _rangeringstid = rangeringstid ?? (ulong)1800000000000500000;

            if (Status == SETime.TidStatus.Fullfort || _rangeringstid == (ulong)1750000000000000000)
            {
                ret = 1750000000000000000 + (ulong)sortKey;
            }
            else
            {
                if (_rangeringstid < 0) _rangeringstid = 1800000000000500000;
                if (_rangeringstid > (ulong)1600000000000000000)
                {
                    ret = _rangeringstid + (ulong)sortKey;
                }
                else
                {
                    //points
                    ulong p = (ulong)Math.Max(0, (int)Math.Ceiling(contestantPoint * pointResolution));

                    //rounds
                    ulong r = (ulong)_rundenummer;

                    //time
                    ulong t = _rangeringstid;

                    r = r > 999 ? (ulong)999 : r;
                    r = r < 0 ? (ulong)0 : r;
                    p = p > 999999 ? (ulong)999999 : p;
                    p = p < 0 ? (ulong)0 : p;
                    // Points are clamped to 0–999999 and the round is capped at 999, then both are
                    // stored inverted, so more points or more rounds give a smaller value. For
                    // example, 1.5 points at resolution 1000 (p 1500), round 3 and time 45000 give
                    // 998499·10^12 + 996·10^9 + 45000 = 998499996000045000.
                    ret = (999999 - p) * (ulong)Math.Pow(10, 12) + (999 - r) * (ulong)Math.Pow(10, 9) + t;
                }
            }

            return ret;
        }
    }
}
