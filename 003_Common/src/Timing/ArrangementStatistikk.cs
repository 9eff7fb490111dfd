/*
 * Holds started, registered and completed counts, and a key for grouping them by event, race and
 * class.
 */
namespace Common.Timing
{
    public class ArrangementStatistikk
    {
        public int Startede { get; set; }
        public int Paameldte { get; set; }
        public int Fullforte { get; set; }
    }

    public class ArrangementStatistikkKey
    {
        public int EventId { get; set; }
        public int RaceId { get; set; }
        public int ClassId { get; set; }
        public decimal PriceShare { get; set; }
        public int PriceType { get; set; }
        public int ValidatedShare { get; set; }
        public string ValidatedType { get; set; }

        /// <summary>
        /// Only EventId, RaceId and ClassId decide equality. The price and validation fields are
        /// carried along without affecting lookups.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is ArrangementStatistikkKey)
            {
                var key = obj as ArrangementStatistikkKey;

                return EventId == key.EventId && RaceId == key.RaceId && ClassId == key.ClassId;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A plain sum, so (1,2,3) and (3,2,1) both hash to 6. They stay unequal and only share
            // a bucket.
            return EventId + RaceId + ClassId;
        }
    }
}
