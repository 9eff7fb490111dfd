/*
 * Plain data holder for a presentation theme: banner and its format, stylesheet and override,
 * icon, layout path, script file, logo, colour values, and lists of pages and partners.
 */
using System.Collections.Generic;

namespace Common.Timing
{
    public class Theme
    {
        public string Banner { get; set; }
        public string ChTime { get; set; }
        public string BannerFormat { get; set; }
        public string ChipSeachLogo { get; set; }
        public string Css { get; set; }
        public string CssOverride { get; set; }
        public string Icon { get; set; }
        public string LayoutPath { get; set; }
        public string Navn { get; set; }
        public List<string> Pages { get; set; }
        public List<string> PagesHtml { get; set; }
        /// <summary>
        /// Only Partners starts as an empty list; Pages and PagesHtml stay null until assigned.
        /// </summary>
        public List<string> Partners { get; set; } = new List<string>();
        public string ScriptFile { get; set; }
        public int UID { get; set; }
        public string FentaNoBackground { get; set; }
        public string Pictogram { get; set; }
        public string FentaNoColor { get; set; }
        public string Color1 { get; set; }
        public string Color2 { get; set; }
    }
}
