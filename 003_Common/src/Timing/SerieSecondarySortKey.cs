namespace Common.Timing
{

    /// <summary>
    /// Class representing secondary sorting key for serie results and lists. The sorting key is typically class id and consolidated results id
    /// </summary>
    public class SerieSecondarySortKey
    {

        /// <summary>
        /// Unique id for consilidated result
        /// </summary>
        public int UtoverUID
        {
            get; set;
        }

        /// <summary>
        /// Unique id for class to secondary sort by
        /// </summary>
        public int KlasseUID
        {
            get; set;
        }

        /// <summary>
        /// Overrides equal check for object
        /// </summary>
        /// <param name="obj">Other object to compare with</param>
        /// <returns>True if properties are equal, false if not</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            SerieSecondarySortKey other = obj as SerieSecondarySortKey;
            if (other == null)
            {
                return false;
            }

            return UtoverUID == other.UtoverUID && KlasseUID == other.KlasseUID;
        }

        /// <summary>
        /// Overrides default GetHashCode for object
        /// </summary>
        /// <returns>Identity hash</returns>
        public override int GetHashCode()
        {
            return UtoverUID + KlasseUID;
        }
    }
}
