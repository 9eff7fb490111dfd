namespace Common.Timing
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;


    /// <summary>
    /// Helper class used when importing and matching import data to a specific event
    /// </summary>
    public class ImportRowCollection
    {

        /// <summary>
        /// Collection of <see cref="ImportRow"/>-s to be imported to the event
        /// </summary>
        public List<ImportRow> Rows
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if bibs should be created automatically
        /// </summary>
        public bool CreateBibs
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if the import should continue after importing empty row or stop importing remaining rows
        /// </summary>
        public bool ImportEmpty
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines the current class will be set to <value cref="EmptyClass">Class</value> if specific class does not exist in event
        /// </summary>
        public bool AutoSelectClass
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if classes should be created based on gender and birthday on the fly
        /// </summary>
        public bool GenerateClasses
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines the current group will be set to <value cref="EmptyGroup">0</value> if specific group does not exist in event
        /// </summary>
        public bool AutoSelectRace
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if groups should be created based on club on the fly
        /// </summary>
        public bool GenerateRaces
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if clubs should be created based on import data on the fly
        /// </summary>
        public bool GenerateClubs
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if participant existing in this import file should be imported even if contestant exist in previous imports to this event
        /// </summary>
        public bool OnetimeParticipants
        {
            get;
            set;
        }

        /// <summary>
        /// Date format as used in source - required to parse correct dates for contestants
        /// </summary>
        public string BirthDayFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Rows male/men separated by comma - required to parse correct gender for contestants
        /// </summary>
        public string Males
        {
            get;
            set;
        }

        /// <summary>
        /// Rows female/women separated by comma - required to parse correct gender for contestants
        /// </summary>
        public string Females
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if existing contestant in event should be updated when importing data
        /// </summary>
        public bool UpdateParticipant
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if contestant should reside in several races when match classes and groups to <see cref="AutoSelectRace"/>
        /// </summary>
        public bool SameParticipantInMultipleRaces
        {
            get;
            set;
        }

        /// <summary>
        /// Default class for import used with <see cref="AutoSelectClass"/> - Not in use
        /// </summary>
        public int EmptyClass
        {
            get;
            set;
        }

        /// <summary>
        /// Default group for import used with <see cref="AutoSelectRace"/> - Not in use
        /// </summary>
        public int EmptyGroup
        {
            get;
            set;
        }

        /// <summary>
        /// ImportId to sign with when entity is created through this import
        /// </summary>
        public string ImportId
        {
            get;
            set;
        }

        /// <summary>
        /// Time format as used by source
        /// </summary>
        public string TimeFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Flag that determines if event teams should be generated for relay events
        /// </summary>
        public bool GenerateEventTeams { get; set; }

        /// <summary>
        /// Formats a date and time string based on <see cref="TimeFormat"/>
        /// </summary>
        /// <param name="str">Date or time to format</param>
        /// <param name="date">Baseline date if <see cref="TimeFormat"/> is a time string</param>
        /// <returns>Date and time as a string</returns>
        public string FormatDateTime(string str, DateTime? date = null)
        {
            return GetDateTime(str, date)?.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats a datetime object based from a string and <see cref="TimeFormat"/>
        /// </summary>
        /// <param name="str">Date or time to format</param>
        /// <param name="date">Baseline date if <see cref="TimeFormat"/> is a time string</param>
        /// <returns>Datetime object with parsed date or time</returns>
        public DateTime? GetDateTime(string str, DateTime? date = null)
        {
            string format = TimeFormat;
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            if (string.IsNullOrEmpty(format))
            {
                format = "HH:mm:ss";
            }

            format = format.Replace("h", "H");
            if (format.IndexOfAny(new[] { 'y', 'M', 'd' }) < 0)
            {
                str = (date ?? DateTime.Now).ToString("yyyy-MM-dd ") + str;
                format = "yyyy-MM-dd " + format;
            }

            if (DateTime.TryParseExact(str, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime value))
            {
                return value;
            }

            return null;
        }
    }
}
