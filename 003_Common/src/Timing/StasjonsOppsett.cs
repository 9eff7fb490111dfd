/*
 * Holds one station's timing setup and builds copies of it, either from another instance or from
 * the Communication message type. Both copying constructors take over all nine properties and pass
 * the nested Stasjon to a new Stasjon, so a copy never holds the source's Stasjon reference.
 */
using System;
using Common.Timing.Communication;

namespace Common.Timing {
    public class StasjonsOppsett 
		{
		public int UID { get; set; }
		public string Navn { get; set; }
	    public Decimal Km { get; set; }
	    public int SekunderGlatting { get; set; }
	    public int Sortering { get; set; }
	    public bool Er_stopp { get; set; }
	    public bool Er_start { get; set; }
			public bool Er_offentlig { get; set; }
	    /// <summary>
	    /// Starts as a fresh Stasjon, so it is non-null unless a caller assigns null.
	    /// </summary>
	    public Stasjon Stasjon { get; set; } = new Stasjon();
		public StasjonsOppsett() {
		}

		public StasjonsOppsett(StasjonsOppsett so) {
			this.Er_stopp = so.Er_stopp;
			this.Er_start = so.Er_start;
			this.Navn = so.Navn;
			this.SekunderGlatting = so.SekunderGlatting;
			this.Sortering = so.Sortering;
			this.Stasjon = new Stasjon(so.Stasjon);
			this.UID = so.UID;
	        this.Km = so.Km;
					this.Er_offentlig = so.Er_offentlig;
    }
      public StasjonsOppsett(Common.Timing.Communication.StasjonsOppsett data)
      {
          // A null message yields the defaults, including the default Stasjon.
          if (data != null)
          {
              this.UID = data.UID;
              this.Navn = data.Navn;
              this.Km = data.Km;
              this.Er_offentlig = data.Er_offentlig;
              this.Er_start = data.Er_start;
              this.Er_stopp = data.Er_stopp;
              this.SekunderGlatting = data.SekunderGlatting;
              this.Sortering = data.Sortering;
              this.Stasjon = new Stasjon(data.Stasjon);
          }
      }
    }
}
