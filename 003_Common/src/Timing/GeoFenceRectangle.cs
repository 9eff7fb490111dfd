/*
 * Models a latitude/longitude rectangle given by two MapPoint corners, converts it to and from a
 * WKT polygon string, and tests whether a point lies inside. ToWKT writes five corners clockwise,
 * starting and ending at TopLeft. FromWKT reads back only the first and third of those corners, so
 * the two methods round-trip.
 */
namespace Common.Timing
{
    using System.Globalization;

    public class GeoFenceRectangle
    {
        public GeoFenceRectangle(MapPoint topLeft, MapPoint bottomRight)
        {
            TopLeft = topLeft;
            BottomRight = bottomRight;
        }

        public MapPoint TopLeft { get; set; }
        public MapPoint BottomRight { get; set; }

        /// <summary>
        /// Each pair is written longitude first, because WKT puts x before y.
        /// </summary>
        public string ToWKT()
        {
            return "POLYGON((" + dec2str(TopLeft.Longitude) + " " + dec2str(TopLeft.Latitude) + ", " +
                dec2str(BottomRight.Longitude) + " " + dec2str(TopLeft.Latitude) + ", " +
                dec2str(BottomRight.Longitude) + " " + dec2str(BottomRight.Latitude) + ", " +
                dec2str(TopLeft.Longitude) + " " + dec2str(BottomRight.Latitude) + ", " +
                dec2str(TopLeft.Longitude) + " " + dec2str(TopLeft.Latitude) + "))";
        }

        /// <summary>
        /// Invariant culture keeps '.' as the decimal separator, so 10.5 never becomes "10,5" on a
        /// comma culture.
        /// </summary>
        private string dec2str(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Populates the geofence fields from a WKT representation of a rectangle
        /// <param name="wkt">String representation of a rectangle in WKT format</param>
        /// </summary>
        public static GeoFenceRectangle FromWKT(string wkt)
        {
            if (string.IsNullOrEmpty(wkt))
                return null;

            // For example, "POLYGON((10 60, 11 60, 11 59, 10 59, 10 60))" splits into five
            // entries: index 0 is top-left and index 2 is bottom-right.
            var strCoords = wkt.Replace("POLYGON((", "").Replace("))", "").Split(',');

            // Any count other than five returns null, but a badly formed number still makes
            // decimal.Parse throw.
            if (strCoords.Length != 5)
                return null;

            var topLeftCoords = strCoords[0].Trim().Split(' ');
            var bottonRightCoords = strCoords[2].Trim().Split(' ');

            var topLeft = new MapPoint();
            topLeft.Longitude = decimal.Parse(topLeftCoords[0], CultureInfo.InvariantCulture);
            topLeft.Latitude = decimal.Parse(topLeftCoords[1], CultureInfo.InvariantCulture);

            var bottomRight = new MapPoint
            {
                Longitude = decimal.Parse(bottonRightCoords[0], CultureInfo.InvariantCulture),
                Latitude = decimal.Parse(bottonRightCoords[1], CultureInfo.InvariantCulture)
            };

            return new GeoFenceRectangle(topLeft, bottomRight);
        }

        /// <summary>
        /// Bounds are inclusive, and the test passes only when TopLeft has the larger latitude and
        /// the smaller longitude. For example, with top 60 and bottom 59, latitude 59.5 passes.
        /// </summary>
        public bool IsInside(decimal latitude, decimal longitude)
        {
            return latitude <= TopLeft.Latitude
                && latitude >= BottomRight.Latitude
                && longitude >= TopLeft.Longitude
                && longitude <= BottomRight.Longitude;
        }

        public override string ToString()
        {
            return $"GeoFenceRectangle(TopLeft: {TopLeft?.Latitude} {TopLeft?.Longitude}, BottomRight: {BottomRight?.Latitude} {BottomRight?.Longitude})";
        }
    }
}
