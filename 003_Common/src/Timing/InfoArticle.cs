namespace Common.Timing
{
    using System;

    /// <summary>
    /// Class representing a information article
    /// </summary>
    public class InfoArticle
    {
        /// <summary>
        /// Datetime representing creation time
        /// </summary>
        public DateTime CrTime { get; set; }

        /// <summary>
        /// Datetime representing change time
        /// </summary>
        public DateTime ChTime { get; set; }

        /// <summary>
        /// Id of the event where this article should be displayed
        /// </summary>
        public int EventId { get; set; }

        /// <summary>
        /// Locale code for the language of the articles content
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Title of the article
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Content for the article
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Type of information article
        /// </summary>
        public int InfoType { get; set; }

        /// <summary>
        /// Icon for the article, shown on the info page
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Sortorder of the article
        /// </summary>
        public int Sort { get; set; }

        /// <summary>
        /// Short content for the article to be shown on the front page
        /// </summary>
        public string Ingress { get; set; }

        /// <summary>
        /// Unique id of the article
        /// </summary>
        public int Id { get; set; }

        public string IconText { get; set; }

        /// <summary>
        /// Url for an icon for the article
        /// </summary>
        public string IconUrl { get; set; }

        /// <summary>
        /// Category for the article
        /// </summary>
        public InfoArticleCategory Category { get; set; }

        /// <summary>
        /// Display articles for signed in users
        /// </summary>
        public bool DisplaySignedIn { get; set; }

        /// <summary>
        /// Display articles for not signed in users
        /// </summary>
        public bool DisplayNotSignedIn { get; set; }

        /// <summary>
        /// Display articles for users signed up
        /// </summary>
        public bool DisplaySignedUp { get; set; }

        /// <summary>
        /// Display articles for users not signed up
        /// </summary>
        public bool DisplayNotSignedUp { get; set; }

        /// <summary>
        /// Display articles for users who has self timing
        /// </summary>
        public bool DisplaySelfTiming { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public InfoArticle()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="ia">Info article object to copy from</param>
        public InfoArticle(InfoArticle ia)
        {
            CrTime = ia.CrTime;
            ChTime = ia.ChTime;
            EventId = ia.EventId;
            Icon = ia.Icon;
            InfoType = ia.InfoType;
            Ingress = ia.Ingress;
            Language = ia.Language;
            Text = ia.Text;
            Title = ia.Title;
            Id = ia.Id;
            Sort = ia.Sort;
            IconText = ia.IconText;
            IconUrl = ia.IconUrl;
            Category = ia.Category;
            DisplayNotSignedIn = ia.DisplayNotSignedIn;
            DisplaySignedIn = ia.DisplaySignedIn;
            DisplayNotSignedUp = ia.DisplayNotSignedUp;
            DisplaySignedUp = ia.DisplaySignedUp;
            DisplaySelfTiming = ia.DisplaySelfTiming;
        }
    }
}
