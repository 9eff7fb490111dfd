/*
 * Represents an athlete whose identity is its UID alone: Equals and GetHashCode use nothing else.
 * The copy constructor builds new Klubb, Team and Land objects through their own copy
 * constructors. FormaterNavn fills NavnFormatert from a template with name tokens. When a team
 * name is given, the tokens take that name instead of the athlete's own names.
 */
using Champions16.Common.Util;
using Common.Utils;
using CustomExtensions;
using System;
using System.Linq;

namespace Common.Timing
{
    public class Utover
    {
        public int UID { get; set; }
        public string Fornavn { get; set; }
        public string Etternavn { get; set; }

        /// <summary>
        /// Birthday flag, birth date, postal place, e-mail and username are left out of JSON by
        /// both Newtonsoft.Json and System.Text.Json.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool Har_bursdag { get; set; }
        public string Kjonn { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public DateTime Fodt { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Poststed { get; set; }
        public Klubb Klubb { get; set; } = new Klubb();
        public string Klubbnavn { get; set; }
        public Klubb Team { get; set; } = new Klubb();
        public Land Land { get; set; } = new Land();

        public string NavnFormatert { get; set; }
        public int Alder { get; set; }
        public int Aar { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Epost { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string Brukernavn { get; set; }

        public string Enhet { get; set; }

        public int[] NotDuplicates { get; set; }

        public Utover()
        {
        }

        /// <summary>
        /// u.Klubb, u.Team and u.Land must be non-null, because each is passed to a copy
        /// constructor. NotDuplicates is not copied.
        /// </summary>
        public Utover(Utover u)
        {
            Brukernavn = u.Brukernavn;
            Epost = u.Epost;
            Fodt = u.Fodt;
            Aar = u.Aar;
            Fornavn = u.Fornavn;
            Etternavn = u.Etternavn;
            Har_bursdag = u.Har_bursdag;
            Kjonn = u.Kjonn;
            Klubb = new Klubb(u.Klubb);
            Klubbnavn = u.Klubbnavn;
            Land = new Land(u.Land);
            NavnFormatert = u.NavnFormatert;
            Poststed = u.Poststed;
            Team = new Klubb(u.Team);
            UID = u.UID;
            Enhet = u.Enhet;
            Alder = u.Alder;
        }

        /// <summary>
        /// Two athletes with the same UID are equal whatever their names. UID must not change while
        /// the instance is a hash set member or dictionary key.
        /// </summary>
        public override bool Equals(object obj)
        {
            Utover other = obj as Utover;
            return (other != null && other.UID == UID);
        }

        public override int GetHashCode()
        {
            return UID;
        }

        /// <summary>
        /// The format is checked first, then whether a team name is given. Without a team name, the
        /// static overload formats the athlete's own names.
        /// </summary>
        public void FormaterNavn(string format, string lagnavn = "")
        {
            if (string.IsNullOrEmpty(format))
            {
                // An empty format gives the team name if present, otherwise "Fornavn Etternavn"
                // trimmed.
                NavnFormatert = string.IsNullOrEmpty(lagnavn) ? $"{Fornavn} {Etternavn}".Trim() : lagnavn;
            }
            else if (!string.IsNullOrEmpty(format) && !string.IsNullOrEmpty(lagnavn) && format.ToLower().Contains("#teamonly#"))
            {
                // A #teamonly# token, in any case, removes the first-name and surname tokens.
                // #TEAMONLY# then becomes the upper-case team name, #teamonly# the team name as
                // given, and #Teamonly# its title case.
                NavnFormatert = string.Format(format.Replace("#FIRSTNAME#", "").Replace("#firstname#","").Replace("#Firstname#", "")
                    .Replace("#SURNAME#", "").Replace("#surname#", "").Replace("#Surname#", "")
                    .Replace("#TEAMONLY#", "{0}").Replace("#teamonly#", "{1}").Replace("#Teamonly#", "{2}"), lagnavn.ToUpper(), lagnavn, lagnavn.Length > 0 ? lagnavn.ToTitleCase() : "").TrimAndReduce();
            }
            else if (!string.IsNullOrEmpty(format) && !string.IsNullOrEmpty(lagnavn) && 
                format.ToLower().Contains("#firstname#") &&
                format.ToLower().Contains("#surname#"))
            {
                // When both name tokens are present, the first-name tokens are dropped and the
                // surname tokens take the team name. For example, "#Firstname# #SURNAME#" with
                // team Blue gives " BLUE" before TrimAndReduce.
                NavnFormatert = string.Format(format.Replace("#FIRSTNAME#", "").Replace("#firstname#", "").Replace("#Firstname#", "")
                    .Replace("#SURNAME#", "{0}").Replace("#surname#", "{1}").Replace("#Surname#", "{2}"),
                    lagnavn.ToUpper(), lagnavn, lagnavn.Length > 0 ? lagnavn.ToTitleCase() : "").TrimAndReduce();
            }
            else if (!string.IsNullOrEmpty(format) && !string.IsNullOrEmpty(lagnavn))
            {
                // Otherwise both first-name and surname tokens take the team name, in upper, given
                // or title case.
                NavnFormatert = string.Format(format.Replace("#FIRSTNAME#", "{0}").Replace("#firstname#", "{1}").Replace("#Firstname#", "{2}")
                    .Replace("#SURNAME#", "{0}").Replace("#surname#", "{1}").Replace("#Surname#", "{2}"),
                    lagnavn.ToUpper(), lagnavn, lagnavn.Length > 0 ? lagnavn.ToTitleCase() : "").TrimAndReduce();
            }
            else
            {
                NavnFormatert = FormaterNavn(format, Fornavn, Etternavn);
            }
        }

        /// <summary>
        /// The template must not contain braces of its own, because string.Format reads them as
        /// placeholders. Both names must be non-null once a token path is taken.
        /// </summary>
        public static string FormaterNavn(string format, string firstname, string surname)
        {
            // Hvis det ikke er angitt noe format, gjør om til "Fornavn Etternavn"
            if (string.IsNullOrEmpty(format))
            {
                return $"{firstname} {surname}".Trim();
            }

            // Gjør om koden til upper case for å sjekke etter variabler
            string fmt = format.ToUpper();
            // Only formats whose upper-case text contains "#F" or "#S" go through token
            // replacement.
            if (!fmt.Contains("#F") && !fmt.Contains("#S"))
            {
                return $"{firstname} {surname}".Trim();
            }

            // Upper-case tokens give the upper-case names, and #F# and #S# give
            // TextFormat.Initials of the first letter. Lower-case tokens give the names as given,
            // and capitalised tokens give title case. For example, "#SURNAME#, #firstname#" with
            // Ann and Lee gives "LEE, Ann" before TrimAndReduce.
            return string.Format(format.Replace("#FIRSTNAME#", "{0}").Replace("#SURNAME#", "{1}").Replace("#F#", "{2}").Replace("#S#", "{3}")
                .Replace("#firstname#", "{4}").Replace("#surname#", "{5}")
                .Replace("#Firstname#", "{6}").Replace("#Surname#", "{7}"), 
                firstname.ToUpper(), 
                surname.ToUpper(), 
                firstname.Length > 0 ? TextFormat.Initials(firstname.Substring(0, 1), true) : "", 
                surname.Length > 0 ? TextFormat.Initials(surname.Substring(0, 1), true) : "",
                firstname,
                surname,
                firstname.Length > 0 ? firstname.ToTitleCase() : "",
                surname.Length > 0 ? surname.ToTitleCase() : "").TrimAndReduce();
        }
    }
}
