/*
 * Formats name text by a format code and builds initials from it. The instance properties describe
 * one formatting element; the static helpers work on plain strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Timing
{
    public class TextFormat
    {
        public int order { get; set; }
        public bool optional { get; set; }
        public string format { get; set; }
        public string value { get; set; }

        /// <summary>
        /// "U" upper-cases the text, "I" and "L" return it unchanged, and any other code
        /// title-cases each word with the current culture. Empty words are dropped, which collapses
        /// runs of spaces. With lengthSensitive, words of three or fewer characters keep their
        /// case: "SKI KLUBB NORD" becomes "SKI Klubb Nord". str must not be null.
        /// </summary>
        public static string Formatter(string str, string f, bool lengthSensitive = true)
        {
            switch (f)
            {
                case "U":
                    return str.ToUpper();

                case "I":
                    return str;

                case "L":
                    return str;

                default:
                    var wordcollection = str.Split(' ');
                    var formattedWords = new System.Collections.Generic.List<string>();
                    foreach (var word in wordcollection)
                    {
                        if (String.IsNullOrWhiteSpace(word))
                            continue;

                        if (lengthSensitive && word.Length <= 3)
                        {
                            formattedWords.Add(word);
                        }
                        else
                        {
                            formattedWords.Add(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(word.ToLower()));
                        }
                    }
                    return string.Join(" ", formattedWords);
            }
        }

        /// <summary>
        /// Hyphens are removed before splitting, so a hyphenated name yields one initial. "per ola"
        /// gives "p o", or "p. o." with periods; letters keep their case.
        /// </summary>
        public static string Initials(string str, Boolean periods = false)
        {
            if (string.IsNullOrEmpty(str))
                return "";

            var words = System.Text.RegularExpressions.Regex.Replace(str, "-", "").Split(' ');
            return string.Join(" ", words.Where(x => !string.IsNullOrEmpty(x)).Select(x => (x.Substring(0, 1)+(periods ? "." : ""))).ToList());
        }
    }
}
