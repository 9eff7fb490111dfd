/*
 * Wraps a single DateTime, basedate, and renders it as text. The patterns come either from a given
 * CultureInfo or from a fixed ISO-style format.
 */
using System;
using System.Globalization;

namespace Common.General
{
    [Serializable]
    public class SybaseDate
    {
        public DateTime basedate;

        public string locale_datetime(CultureInfo ci)
        {
            // Passing the culture as provider gives that culture's general date and time form.
            return basedate.ToString(ci);
        }

        public string locale_date(CultureInfo ci)
        {
            return basedate.ToString(ci.DateTimeFormat.ShortDatePattern, ci);
        }

        public string locale_time(CultureInfo ci)
        {
            return basedate.ToString(ci.DateTimeFormat.LongTimePattern, ci);
        }

        public string locale_date_long(CultureInfo ci)
        {
            return basedate.ToString(ci.DateTimeFormat.LongDatePattern, ci);
        }

        /// <summary>
        /// T and Z are literal text in the pattern, and the digits come straight from basedate's
        /// fields.
        /// </summary>
        public string iso_time()
        {
            // ISO: 2020-12-19T22:00:00.000Z
            return basedate.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
        }

        public string locale_datetime_full(CultureInfo ci, bool ignoreseconds = false)
        {
            string formatstring = ci.DateTimeFormat.FullDateTimePattern;

            if (ignoreseconds)
            {
                // Drops the seconds field from the pattern, so en-US "dddd, MMMM d, yyyy h:mm:ss
                // tt" becomes "dddd, MMMM d, yyyy h:mm tt". A pattern without ":ss" passes through
                // unchanged.
                formatstring = formatstring.Replace(":ss", "");
            }

            return basedate.ToString(formatstring, ci);
        }
    }
}
