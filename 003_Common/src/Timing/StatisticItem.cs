/*
 * Holds a class's entry counts in a race and decides whether a class place wins a prize. The
 * values can come from a nine-field string separated by semicolons.
 */
using System;
using System.Globalization;

namespace Common.Timing
{
    public class StatisticItem
    {
        public int classId { get; set; }
        public int raceId { get; set; }
        public int registered { get; set; }
        public int started { get; set; }
        public int completed { get; set; }
        public int priceType { get; set; }
        public decimal priceShare { get; set; }
        public int validationShare { get; set; }
        public string validationType { get; set; }

        public StatisticItem()
        {
        }

        public StatisticItem(string values)
        {
            parseValues(values);
        }


        /// <summary>
        /// A share of 0 means no prizes. Type 1 takes a percentage of starters rounded up: 23
        /// started at 10 gives ceil(2.3) = 3, so places 1 to 3 win. Type 2 takes a percentage of
        /// registered without rounding: 23 at 10 gives 2.3, so places 1 to 2. Any other type reads
        /// the share as a plain place count.
        /// </summary>
        public bool isPrice(int classRank)
        {
            if (this.priceShare == 0)
                return false;

            if (this.priceType == 1)
            {

                if (classRank <= Math.Ceiling(((Decimal)started * this.priceShare) / 100))
                    return true;
                else
                    return false;
            }
            else if (this.priceType == 2)
            {
                if (classRank <= ((Decimal)registered * this.priceShare) / 100)
                    return true;
                else
                    return false;
            }
            else
            {
                if (classRank <= this.priceShare)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Any field count other than nine leaves every value at its default without an error.
        /// Parse errors reach the caller, so the string constructor throws. The share uses
        /// invariant-culture decimals and the integers use the current culture; field 5 is the
        /// share and field 6 the type.
        /// </summary>
        private void parseValues(string values)
        {
            try
            {
                string[] list = values.Split(';');
                if (list.Length != 9)
                    return;

                    this.classId = int.Parse(list[0]);
                this.raceId = int.Parse(list[1]);
                this.registered = int.Parse(list[2]);
                this.started = int.Parse(list[3]);
                this.completed = int.Parse(list[4]);
                this.priceShare = decimal.Parse(list[5], CultureInfo.InvariantCulture);
                this.priceType = int.Parse(list[6]);
                this.validationShare = int.Parse(list[7]);
                this.validationType = list[8];
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Yields "raceId-classId", for example "12-4".
        /// </summary>
        public override string ToString() 
        {
            return String.Format("{0}-{1}", this.raceId, this.classId);
        }
    }
}
