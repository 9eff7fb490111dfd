namespace Common.Timing
{
    using Common.Timing;

    /// <summary>
    /// Class representing a region
    /// </summary>
    public class Region
    {

        /// <summary>
        /// Unique id for the region
        /// </summary>
        public int UID
        {
            get; set;
        }

        /// <summary>
        /// Name of the region
        /// </summary>
        public string Navn
        {
            get; set;
        }

        /// <summary>
        /// Short name of the region
        /// </summary>
        public string ShortName
        {
            get; set;
        }

        public Region() { }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="r">Region object to copy from</param>
        public Region(Region r)
        {
            if (r == null)
            {
                return;
            }

            UID = r.UID;
            Navn = r.Navn;
            ShortName = r.ShortName;
        }
    }
}
