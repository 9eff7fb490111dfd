namespace Common.Timing
{

    /// <summary>
    /// Class representing a information article category
    /// </summary>
    public class InfoArticleCategory
    {
        /// <summary>
        /// Unique id for the category
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Name of the category
        /// </summary>
        public string Name { get; set; }

    }
}
