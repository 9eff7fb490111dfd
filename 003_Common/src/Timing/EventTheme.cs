namespace Common.Timing
{
    using System.Collections.Generic;

    /// <summary>
    /// Class representing a EQ theme
    /// </summary>
    public class EventTheme
    {

        /// <summary>
        /// Theme id of the theme
        /// </summary>
        public int ThemeUID { get; set; }

        /// <summary>
        /// Theme organizer id of the theme
        /// </summary>
        public int ArrangorUID { get; set; }

        /// <summary>
        /// Name of the theme
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Key of the theme
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Path of the theme
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Sport id of the theme
        /// </summary>
        public int GrenUID { get; set; }

        /// <summary>
        /// Color 1 as hex
        /// </summary>
        public string Color1 { get; set; }

        /// <summary>
        /// Color 2 as hex
        /// </summary>
        public string Color2 { get; set; }

        /// <summary>
        /// Master sport id of the theme
        /// </summary>
        public int GrenMasterUID { get; set; }

        /// <summary>
        /// Parent master sport id of the theme
        /// </summary>
        public int GrenMasterParentUID { get; set; }

        /// <summary>
        /// Color of the master sport
        /// </summary>
        public string GrenMasterColor { get; set; }

        /// <summary>
        /// Color of the parent master sport
        /// </summary>
        public string GrenMasterParentColor { get; set; }

        /// <summary>
        /// Get a collection with all folder where files can be located
        /// </summary>
        /// <param name="themeRoot">Root folder to start search for theme files</param>
        /// <param name="eventId">Unique if to be searched in event specific folder</param>
        public List<string> GetFolders(string themeRoot, int eventId)
        {
            var ret = new List<string> { $"{themeRoot}theme\\event\\{ eventId }".ToLower() };
            if (ArrangorUID > 0)
            {
                ret.Add($"{themeRoot}theme\\organizer\\{ ArrangorUID }".ToLower());
            }

            if (GrenUID > 0)
            {
                ret.Add($"{themeRoot}theme\\type\\{ GrenUID }".ToLower());
            }

            if (!string.IsNullOrEmpty( Path))
            {
                ret.Add($"{themeRoot}theme\\standard\\{ Path.Replace("/","\\") }".ToLower());
            }

            if (GrenMasterUID > 0)
            {
                ret.Add($"{themeRoot}theme\\grenmaster\\{ GrenMasterUID }".ToLower());
            }

            if (GrenMasterParentUID > 0)
            {
                ret.Add($"{themeRoot}theme\\grenmaster\\{ GrenMasterParentUID }".ToLower());
            }

            return ret;
        }

        /// <summary>
        /// Calculates a hasvalue representing the actual theme. Used to determine when new theme files should be created for an event
        /// </summary>
        /// <param name="eventId"> Id of the event <see cref="EventId"/></param>
        public ulong Hash(int eventId)
        {
            string tmp = $"{ThemeUID}-{ArrangorUID}-{Name}-{Key}-{Path}-{GrenUID}-{eventId}";
            var ret = (ulong)3074457345618258791;
            for (int i = 0; i < tmp.Length; i++)
            {
                ret += tmp[i];
                ret *= 3074457345618258799;
            }

            return ret;
        }
    }
}
