/*
 * Turns a participant's stage result into points and bonus seconds. Status flags come first and
 * map to fixed scores; otherwise either shooting misses or the place-range table decide, and the
 * stage participant's own points are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Timing
{
    public class PoengSkala
    {
        public Int32 UID { get; set; }
        public String Navn { get; set; }
        public Int32 PoengDNS { get; set; }
        public Int32 PoengDNF { get; set; }
        public Int32 PoengDNQ { get; set; }
        public Int32 PoengDSQ { get; set; }
        public Int32 PoengFullfort { get; set; }
        public Int32 PoengLAP { get; set; }
        public Int32 PoengUrangert { get; set; }
        public Int32 SkyteTreffPoeng { get; set; }
        public List<Poeng> Poeng { get; set; }

        public PoengSkala()
        {
            this.Poeng = new List<Poeng>();
        }

        /// <summary>
        /// The checks run in order, so a participant flagged both DNF and DNS gets the DNF score. A
        /// participant missing from the stage dictionary scores 0.
        /// </summary>
        public decimal GetPoeng(Common.Timing.Communication.Tid tid)
        {
            Communication.EtappeDeltaker ed = null;
            if (!tid.Deltaker.EtappeDeltaker.ContainsKey(tid.EtappeDeltakerUID))
                return 0;

            ed = tid.Deltaker.EtappeDeltaker[tid.EtappeDeltakerUID];

            if (ed.DNF)
                return this.PoengDNF;

            if (ed.DNS)
                return this.PoengDNS;

            if (ed.DNQ)
                return this.PoengDNQ;

            if (ed.DSQ)
                return this.PoengDSQ;

            // A class that neither ranks nor shows times gives every participant the completion
            // score.
            if (ed.Fullfort || (!tid.Deltaker.Klasse.Rangering && !tid.Deltaker.Klasse.VisTider))
                return this.PoengFullfort;

            if (ed.LAP)
            {
                // With PoengLAP at 0, a lapped participant falls through to normal scoring.
                if (this.PoengLAP > 0)
                    return this.PoengLAP;
            }

            Decimal poeng = (decimal) ed.Poeng;
         
            if(this.SkyteTreffPoeng > 0 && !String.IsNullOrWhiteSpace(tid.Tillegg))
            {
                var missSum = 0;
                try
                {
                    // Each '+'-separated value counts hits out of 5: "4+5+3" gives 1+0+2 = 3
                    // misses. Any unparsable value leaves the sum at 0, so only the stage points
                    // remain.
                    missSum = (tid.Tillegg.Split('+').Select(x => 5 - Int32.Parse(x)).Sum());
                } catch {}

                return (decimal)(missSum * this.SkyteTreffPoeng) + poeng;
            }
            else
            {
                // The first table row whose range holds the class place wins; with no match, the
                // table adds 0.
                return (decimal) this.Poeng.Where(p => p.PlassFra <= tid.Plassering.Klasse && p.PlassTil >= tid.Plassering.Klasse).Select(p => p.Value).FirstOrDefault() + poeng;
            }
        }

        /// <summary>
        /// Looks up bonus seconds in the same table as GetPoeng, ignoring status flags; a
        /// participant missing from the stage gets 0.
        /// </summary>
        public int GetBonusSekunder(Common.Timing.Communication.Tid tid)
        {
            if (!tid.Deltaker.EtappeDeltaker.ContainsKey(tid.EtappeDeltakerUID))
                return 0;


            return this.Poeng.Where(p => p.PlassFra <= tid.Plassering.Klasse && p.PlassTil >= tid.Plassering.Klasse).Select(p => p.BonusSekunder).FirstOrDefault();
        }
    }
}
