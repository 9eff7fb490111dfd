/*
 * Gathers the latest position data for one EtappeDeltakerUID: last GPS point, estimated position
 * and point, last station pass, power text and geofence flag. Any of these may be null.
 */
using EQ;
using Common.Timing;

namespace Common.EQ
{
    public class LastPositionPrivateResponse
    {
        public int EtappeDeltakerUID { get; set; }
        public GpsPoint LastGPS { get; set; }
        public TimePosition LastEstimated { get; set; }
        public SETime LastStationPass { get; set; }
        public string Power { get; set; }
        public MapPoint LastEstimatedPoint { get; set; }
        public bool? IsOutsideGeofence { get; set; }
    }
}
