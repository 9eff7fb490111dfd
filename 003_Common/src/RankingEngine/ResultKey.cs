/*
 * Identifies one result list by event, stage, class, round and station setup, plus a split flag,
 * and converts between that identity and an 'x'-separated string key. The string constructor and
 * ToString use the same field order, so a key survives a round trip through text. Equals and
 * GetHashCode let instances act as dictionary keys, and the predicates classify a key for
 * GetRankType.
 */
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Common.RankingEngine
{
    public class ResultKey
    {
        public int ArrangementUID { get; set; }
        public int StasjonsOppsettUID { get; set; }
        public int EtappeUID { get; set; }
        public int KlasseUID { get; set; }
        public int Rundenummer { get; set; }
        public Boolean Split { get; set; }

        public ResultKey(ResultKey rk)
        {
            setResultKeyValues(rk);
        }

        /// <summary>
        /// Copies every field of rk, then replaces only the class id.
        /// </summary>
        public ResultKey(ResultKey rk, int ClassId)
        {
            setResultKeyValues(rk);
            this.KlasseUID = ClassId;
        }

        public ResultKey() { }

        /// <summary>
        /// Expects the parts in the order event, stage, class, round, station setup, then an
        /// optional split; "7x2x12x1x3x1" gives ArrangementUID 7, EtappeUID 2, KlasseUID 12,
        /// Rundenummer 1, StasjonsOppsettUID 3 and Split true. A part that is not a number makes
        /// Int32.Parse throw.
        /// </summary>
        public ResultKey(String  key)
        {
            String [] stages = key.Split(new char[] {'x'});
            if (stages.Count() <5)
            {
                throw new ArgumentException("Invalid keyformat: " + key);
            }
            this.ArrangementUID = Int32.Parse(stages[0]);
            this.EtappeUID = Int32.Parse(stages[1]);
            this.KlasseUID = Int32.Parse(stages[2]);
            this.Rundenummer = Int32.Parse(stages[3]);
            this.StasjonsOppsettUID = Int32.Parse(stages[4]);
            // A key with only five parts, or with a sixth part other than 1, leaves Split false.
            if (stages.Length > 5)
            {
                this.Split = (Int32.Parse(stages[5]) == 1);
            }
        }

        private void setResultKeyValues(ResultKey rk)
        {
            this.ArrangementUID = rk.ArrangementUID;
            this.StasjonsOppsettUID = rk.StasjonsOppsettUID;
            this.EtappeUID = rk.EtappeUID;
            this.KlasseUID = rk.KlasseUID;
            this.Rundenummer = rk.Rundenummer;
            this.Split = rk.Split;
        }

        /// <summary>
        /// ArrangementUID is not compared, so keys that differ only in event are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ResultKey rk = obj as ResultKey;

            if (rk == null)
            {
                return false;
            }

            return this.StasjonsOppsettUID == rk.StasjonsOppsettUID &&
                   this.EtappeUID == rk.EtappeUID &&
                   this.KlasseUID == rk.KlasseUID &&
                   this.Rundenummer == rk.Rundenummer &&
                   this.Split == rk.Split;
        }

        public override int GetHashCode()
        {
            // Sums the same fields that Equals compares, so equal keys get equal hashes.
            return this.StasjonsOppsettUID + this.EtappeUID + this.KlasseUID + this.Rundenummer + (Split ? 1 : 0);
        }

        public bool isAll()
        {
            return this.EtappeUID == 0 && KlasseUID == 0 && StasjonsOppsettUID == 0 && Rundenummer == 0;
        }

        public bool isAllOnOneStation()
        {
            return this.EtappeUID == 0 && KlasseUID == 0 && StasjonsOppsettUID > 0 && Rundenummer == 0;
        }

        public bool isAllRounds()
        {
            return this.Rundenummer < 0;
        }

        public bool isClassResult()
        {
            // Ids from 1 to 5, and negative ids, are neither class nor total results, so
            // isGenderList reports them as gender lists.
            return this.KlasseUID > 5;
        }

        public bool isTotalResult()
        {
            return this.KlasseUID == 0;
        }

        public bool isGenderList()
        {
            return !isTotalResult() && !isClassResult();
        }

        public Common.RankingEngine.Result.RankType GetRankType()
        {
           
            if (isClassResult())
            {
                return Result.RankType.CLASS;
            }
            else if (isTotalResult())
            {
                return Result.RankType.TOTAL;
            }
            else if (isGenderList())
            {
                return Result.RankType.GENDER;
            }
            return Result.RankType.ALL;
        }

        public override string ToString()
        {
            // The placeholders reorder the fields into the layout the string constructor parses,
            // and write Split as 1 or 0.
            return string.Format("{4}x{0}x{1}x{2}x{3}x{5}", EtappeUID, KlasseUID, Rundenummer, StasjonsOppsettUID, ArrangementUID, Split ? "1": "0");
        }
    }
}
