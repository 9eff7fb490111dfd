/*
 * Gathers the display settings for a result view: which columns and panels to show, name and club
 * formats, colours, row count, theme, trackers, and timing thresholds for live tracking and
 * pushes. It holds values only, with no logic, so each setting takes effect only where other code
 * reads it.
 */
using System;
using System.Collections.Generic;

namespace Common.Timing
{
    public class ResultatOppsett
    {
        public Boolean KlasseVisning { get; set; }
        public String KlubbFormat { get; set; }
        public Boolean VisChipnumbers { get; set; }
        public Boolean VisTotallister { get; set; }
        public Boolean VisDistanse { get; set; }
        public int BakgrunnsfargeSekunder { get; set; }
        public String NavnFormat { get; set; }
        public Boolean VisDeltatt { get; set; }
        public Boolean VisPulje { get; set; }
        public Boolean VisPoeng { get; set; }
        public Boolean VisTrend { get; set; }
        public int AntallRader { get; set; }
        public Theme Theme { get; set; }
        /// <summary>
        /// Not initialised here, so it stays null until assigned.
        /// </summary>
        public List<Tracker> Trackers { get; set; }
        public Boolean VisTid { get; set; }
        public Boolean VisDiff { get; set; }
        public Boolean FullfortTid { get; set; }
        public Boolean SplitView { get; set; }
        public Boolean VisKlubb { get; set; }
        public Boolean VisLivetrack { get; set; }
        public String FotoLink { get; set; }
        public String VideoLink { get; set; }
        public short DiffdataType { get; set; }
        public Boolean VisFodt { get; set; }
        public Boolean VisPanelresultat { get; set; }
        public Boolean VisCupProlog { get; set; }
        public Boolean VisCupStarttid { get; set; }
        public int QuariVikPushAmount { get; set; }
        public bool VisNasjon { get; set; }
        public bool TillatGenerering { get; set; }
        public bool TrackonlyGPS { get; set; }

        public bool DisableLiveTrackingEstimate { get; set; }
        public bool FENTANONotInUseGlobal { get; set; }
        public bool VisDeltakerListe { get; set; }
        public bool HideSplitResults { get; set; }
        public int QuariVikPushSecond { get; set; }
        public int NoGpsDropoffSeconds { get; set; }
        public string RankExitStatus { get; set; }
        public string HeaderColor { get; set; }
        public string Color1 { get; set; }
        public string Color2 { get; set; }
        public bool SortIdDesc { get; set; }
        public bool VisLiveShooting { get; set; }
        public bool HideTrackingOnLive { get; set; }
    }
}
