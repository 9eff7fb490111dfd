namespace Common.Timing
{
    /// <summary>
    /// Helper class for getting points on a track
    /// </summary>
    public class MapPointIndex
    {
        /// <summary>
        /// <see cref="MapPoint"/> object representating a point
        /// </summary>
        public MapPoint mappoint
        {
            get; set;
        }

        /// <summary>
        /// Index of point on set
        /// </summary>
        public int index
        {
            get; set;
        }

        /// <summary>
        /// Representation of point on track
        /// </summary>
        public override string ToString()
        {
            return "MapPointIndex " + index + " " + mappoint.ToString();
        }
    }
}
