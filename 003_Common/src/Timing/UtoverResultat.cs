/*
 * Describes one result of an athlete in a stage of an event: placing, time and gap in
 * milliseconds, a resolution for formatting them, status, class and publishing flags. Equality and
 * hash code depend only on EtappeDeltakerUID.
 */
using Common.Utils;
using System;
using System.Collections.Generic;

namespace Common.Timing
{
    public class UtoverResultat
    {
        public int UID { get; set; }
        public int EtappeDeltakerUID { get; set; }

        public int ArrangementUID { get; set; }
        public string ArrangementNavn { get; set; }
        public DateTime ArrangementDato { get; set; }
        public Forbund Forbund { get; set; }

        public int EtappeUID { get; set; }
        public string EtappeNavn { get; set; }

        public int Plassering { get; set; }
        public long Diff { get; set; }
        /// <summary>
        /// Built on every read from Diff through Common.Utils.Time.FormatMsTime at
        /// ResultatOpplosning.
        /// </summary>
        public string DiffFormatert
        {
            get
            {
                return Common.Utils.Time.FormatMsTime(Diff, ResultatOpplosning, true, true);
            }
        }
        /// <summary>
        /// Only code in the same assembly can read this. When it is non-empty, TidFormatert returns
        /// it instead of formatting Tid.
        /// </summary>
        public string Formatert { internal get; set; }
        public bool HasResult { get; set; }
        public string TidFormatert
        {
            get
            {
                if (string.IsNullOrEmpty(Formatert))
                {

                    return Common.Utils.Time.FormatMsTime(Tid, ResultatOpplosning, true, true);
                }
                else
                {
                    return Formatert;
                }
            }
        }
        public string Status { get; set; }
        public int ResultatOpplosning { get; set; }
        public bool Rangering { get; set; }
        public bool VisTider { get; set; }
        public long Tid { get; set; }
        public List<int> Lenket { get; set; }

        public int KlasseUID { get; set; }
        public string KlasseNavn { get; set; }

        public int DeltakerUID { get; set; }

        public bool WebPubliseres { get; set; }
        /// <summary>
        /// Results with the same EtappeDeltakerUID count as equal, so a HashSet keeps only one of
        /// them.
        /// </summary>
        public override int GetHashCode()
        {
            return EtappeDeltakerUID;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            UtoverResultat objAsPart = obj as UtoverResultat;
            if (objAsPart == null) return false;
            return EtappeDeltakerUID == objAsPart.EtappeDeltakerUID;
        }


    }
}
