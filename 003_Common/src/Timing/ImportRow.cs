namespace Common.Timing
{
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Helper class to help import contests to events
    /// </summary>
    public class ImportRow
    {

        /// <summary>
        /// Row ID of the current import row
        /// </summary>
        public int RowID
        {
            get;
            set;
        }
        #region ParticipantImport
        /// <summary>
        /// First name of the contestant to import
        /// </summary>
        public string Firstname
        {
            get;
            set;
        }

        /// <summary>
        /// Sur name of the contestant to import
        /// </summary>
        public string Surname
        {
            get;
            set;
        }

        /// <summary>
        /// Full name of the contestant to import - Last First
        /// </summary>
        public string FullnameLastFirst
        {
            get;
            set;
        }

        /// <summary>
        /// Full name of the contestant to import - First Last
        /// </summary>
        public string FullnameFirstFirst
        {
            get;
            set;
        }

        /// <summary>
        /// Gender of the contact to import
        /// </summary>
        public string Gender
        {
            get;
            set;
        }

        /// <summary>
        /// Date string of birthday of the contestant
        /// </summary>
        public string Birthday
        {
            get;
            set;
        }

        /// <summary>
        /// First row of post address of the contestant
        /// </summary>
        public string PostAddress1
        {
            get;
            set;
        }

        /// <summary>
        /// Second row of post address of the contestant
        /// </summary>
        public string PostAddress2
        {
            get;
            set;
        }

        /// <summary>
        /// Zip code of the contestant
        /// </summary>
        public string PostZipCode
        {
            get;
            set;
        }

        /// <summary>
        /// City of the post address of the contestant
        /// </summary>
        public string PostCity
        {
            get;
            set;
        }

        /// <summary>
        /// ISO country code of country of the contestant
        /// </summary>
        public string CountryId
        {
            get;
            set;
        }

        /// <summary>
        /// Nationality of the contestant
        /// </summary>
        public string Nationality
        {
            get;
            set;
        }

        /// <summary>
        /// Email of the contestant
        /// </summary>
        public string Email
        {
            get;
            set;
        }

        /// <summary>
        /// Home phone of the contact
        /// </summary>
        public string Telephone
        {
            get;
            set;
        }

        /// <summary>
        /// Private cellphone of the contestant
        /// </summary>
        public string Cellphone
        {
            get;
            set;
        }

        /// <summary>
        /// Club name of contestant
        /// </summary>
        public string Club
        {
            get;
            set;
        }

        /// <summary>
        /// Name of class for contest to import to
        /// <note type="warning">If input does not have a matching class on event the name will be ignored</note>
        /// </summary>
        public string Class
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the group of the contestants club if using <see cref="Operations.GetGroupContaining(string)"/> 
        /// </summary>
        public string Group
        {
            get;
            set;
        }

        /// <summary>
        /// Startnumber of the contestant - also used for AutoIncrement
        /// </summary>
        public string Startnumber
        {
            get;
            set;
        }

        /// <summary>
        /// Start time of the contestant - can be wallclock or T-time
        /// </summary>
        public string Starttime
        {
            get;
            set;
        }

        /// <summary>
        /// Teamname of the team this contestant will participate with
        /// <note type="warning">Teams can still be imported and used separately</note>
        /// </summary>
        public string TeamName
        {
            get;
            set;
        }

        /// <summary>
        /// Teams name of the team this contestant will participate with if using relay
        /// <note type="warning">Relay teams can still be imported and used separately</note>
        /// </summary>
        public string StafettLagnavn
        {
            get;
            set;
        }

        /// <summary>
        /// Leg number of this contestant on a relay team
        /// </summary>
        public string LegNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Company name of the contestant
        /// </summary>
        public string Company
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the contestant from a BestiIdrett membership
        /// </summary>
        public string BirkID
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the contestant from a Enern membership
        /// </summary>
        public string EnernID
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the contestant from a GrenserittMember membership
        /// </summary>
        public string GrenserittID
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the contestant from a VestmarksNorm membership
        /// </summary>
        public string VestmarkID
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the contestant from a Farris membership
        /// </summary>
        public string FarrisID
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the contestant from a Rauma IF membership
        /// </summary>
        public string RaumeID
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the contestant from a chip for timing
        /// <remarks><seealso cref="Chip2"/></remarks>
        /// </summary>
        public string Chip1
        {
            get;
            set;
        }

        /// <summary>
        /// Guid of the contestant from a chip for timing
        /// <remarks><seealso cref="Chip1"/></remarks>
        /// </summary>
        public string Chip2
        {
            get;
            set;
        }

        /// <summary>
        /// Personnumber of the contestant
        /// </summary>
        public string PersonNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Extra column 1 not in use
        /// </summary>
        public string Extra1
        {
            get;
            set;
        }

        /// <summary>
        /// Extra column 2 not in use
        /// </summary>
        public string Extra2
        {
            get;
            set;
        }

        /// <summary>
        /// Extra column 3 not in use
        /// </summary>
        public string Extra3
        {
            get;
            set;
        }

        /// <summary>
        /// Extra column 4 not in use
        /// </summary>
        public string Extra4
        {
            get;
            set;
        }

        /// <summary>
        /// Extra column 5 not in use
        /// </summary>
        public string Extra5
        {
            get;
            set;
        }

        /// <summary>
        /// Birthdate extracted to year if <see cref="Birthday"/> is in separate columns
        /// </summary>
        public string Year
        {
            get;
            set;
        }

        /// <summary>
        /// Birthdate extracted to month if <see cref="Birthday"/> is in separate columns
        /// </summary>
        public string Month
        {
            get;
            set;
        }

        /// <summary>
        /// Birthdate extracted to day if <see cref="Birthday"/> is in separate columns
        /// </summary>
        public string Day
        {
            get;
            set;
        }

        /// <summary>
        /// Id of the event team, if set by club, where this contestant will participate
        /// </summary>
        public string EventTeamId
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the event team, if set by club, where this contestant will participate
        /// </summary>
        public string EventTeamName
        {
            get;
            set;
        }

        /// <summary>
        /// UCI License code of the contestant
        /// </summary>
        public string UCICode
        {
            get;
            set;
        }

        /// <summary>
        /// Seeding of the contestant
        /// </summary>
        public string Seeding
        {
            get;
            set;
        }

        /// <summary>
        /// Parsed version of seeding
        /// </summary>
        public decimal? SeedingParsed
        {
            get
            {
                return FormatDecimal(Seeding);
            }
        }
        #endregion

        #region Validation

        /// <summary>
        /// Validation that server has decided - not in use
        /// </summary>
        public string DBErrors
        {
            get;
            set;
        }

        /// <summary>
        /// Validation that server has decided - not in use
        /// </summary>
        public string DBWarnings
        {
            get;
            set;
        }

        /// <summary>
        /// Validation that server has decided - not in use
        /// </summary>
        public string DBMessages
        {
            get;
            set;
        }
        #endregion

        private decimal? FormatDecimal(string str)
        {
            if (str == null)
            {
                return null;
            }
            decimal value;
            if (decimal.TryParse(str.Replace(",", "."), NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            return null;
        }
    }
}
