/*
 * Records one passing of a timing station in a given round: the raw and smoothed times, status,
 * gap, places and split figures. It can be built empty, as a deep copy of another passing, or from
 * a communication-layer time record, in which case the passing timestamp is parsed from text. Two
 * passings count as the same when they share the round number and the station setup UID, whatever
 * their times.
 */
using Common.Timing.Communication;
using System;

namespace Common.Timing
{
    public class Passering
    {
        public string Tillegg { get; set; }
        public Int32 Rundenummer { get; set; }
        public String Formatert { get; set; }
        public DateTime? Tid { get; set; }
        public string TimezoneOffset { get; set; }
        public string StatusTekst { get; set; }
        public CydeTra.TidStatus Status { get; set; }
        public Common.Timing.Communication.Diff Diff { get; set; } = new Diff();
        public StasjonsOppsett StasjonsOppsett { get; set; } = new StasjonsOppsett();
        /// <summary>
        /// The private setter means only the copy constructors set this; callers of the empty
        /// constructor see 0.
        /// </summary>
        public Int32 StasjonsOppsettUID { get; private set; }        
        public Common.Timing.Communication.Plassering Plassering { get; set; } = new Communication.Plassering();
        public Splitt Splitt { get; set; } = new Splitt();
        public Int64 AkkumulertTid { get; set; }
        public Int64 OmgangsTid { get; set; }
        public Int64 PoengMS { get; set; }
        public Int64 AkkumulertTidGlattet { get; set; }
        public Int64 OmgangsTidGlattet { get; set; }
        public string TidStatus { get; set; }

        /// <summary>
        /// Sorts passings by round and then by station order: round 3 with Sortering 7 gives 3007.
        /// Keys stay distinct across rounds only while Sortering stays below 1000.
        /// </summary>
        public Int64 Key
        {
            get
            {
                return (this.Rundenummer * 1000) + this.StasjonsOppsett.Sortering;
            }
        }

        /// <summary>
        /// Display uses the smoothed accumulated time, not the raw AkkumulertTid.
        /// </summary>
        public Int64 DisplayTid
        {
            get
            {
                return this.AkkumulertTidGlattet;
            }
        }

        public Int64 DisplayTidOmgang
        {
            get
            {
                return this.OmgangsTidGlattet;
            }
        }

        public Passering() { }

        /// <summary>
        /// A null source leaves every value at its default. Nested objects are rebuilt through
        /// their own copy constructors, so the copy shares none of them with p; a null nested
        /// object in p keeps the fresh default made by the initializer.
        /// </summary>
        public Passering(Passering p)
        {
            if (p != null)
            {
                this.AkkumulertTid = p.AkkumulertTid;
                this.AkkumulertTidGlattet = p.AkkumulertTidGlattet;
                this.OmgangsTid = p.OmgangsTid;
                this.OmgangsTidGlattet = p.OmgangsTidGlattet;
                this.PoengMS = p.PoengMS;
                this.Rundenummer = p.Rundenummer;
                this.Tid = p.Tid;
                this.TidStatus = p.TidStatus;
                this.Tillegg = p.Tillegg;
                this.TimezoneOffset = p.TimezoneOffset;
                this.StatusTekst = p.StatusTekst;
                this.Status = p.Status;
                this.StasjonsOppsettUID = p.StasjonsOppsettUID;
                this.Formatert = p.Formatert;

                if (p.Diff != null)
                {
                    this.Diff = new Diff(p.Diff);
                }

                if (p.Plassering != null)
                {
                    this.Plassering = new Communication.Plassering(p.Plassering);
                }

                if (p.StasjonsOppsett != null)
                {
                    this.StasjonsOppsett = new StasjonsOppsett(p.StasjonsOppsett);
                }

                if (p.Splitt != null)
                {
                    this.Splitt = new Splitt(p.Splitt);
                }
            }
        }

        /// <summary>
        /// t must not be null. Its nested objects go straight to their copy constructors; Splitt's
        /// copes with null, the others' handling of null is not checked here.
        /// </summary>
        public Passering(Communication.Tid t)
        {
            this.AkkumulertTid = t.AkkumulertTid;
            this.OmgangsTid = t.OmgangsTid;
            this.PoengMS = t.PoengMS;
            this.AkkumulertTidGlattet = t.AkkumulertTidGlattet;
            this.OmgangsTidGlattet = t.OmgangsTidGlattet;
            this.Rundenummer = t.Rundenummer;
            this.Tillegg = t.Tillegg;
            this.TidStatus = t.TidStatus;
            this.TimezoneOffset = t.TimezoneOffset;
            this.StatusTekst = t.StatusTekst;
            this.Status = t.Status;
            this.StasjonsOppsettUID = t.StasjonsOppsettUID;
            this.StasjonsOppsett = new StasjonsOppsett(t.StasjonsOppsett);
            this.Plassering = new Communication.Plassering(t.Plassering);
            this.Diff = new Diff(t.Diff);
            this.Splitt = new Splitt(t.Splitt);
            this.Formatert = t.Formatert;

            DateTime d;
            // Parsed with the current culture; text that does not parse leaves Tid null instead of
            // throwing.
            if(DateTime.TryParse (t.PasseringsTid, out d) )
            {
                this.Tid = d;                
            }

        }

        public override bool Equals(object obj)
        {
            var other = (obj as Passering);

            if (other == null)
                return false;

            // Both passings must have a non-null StasjonsOppsett. Key compares station Sortering,
            // but equality compares station UID.
            return (this.Rundenummer == other.Rundenummer && this.StasjonsOppsett.UID == other.StasjonsOppsett.UID);
        }

        public override int GetHashCode()
        {
            // Matches Equals by using only the round and the station UID: round 2 at station UID 5
            // hashes to 502.
            return (this.Rundenummer + (this.StasjonsOppsett.UID * 100));
        }
    }
}
