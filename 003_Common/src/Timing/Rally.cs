namespace Common.Timing
{
    /// <summary>
    /// Class representing likely attributes for rally
    /// </summary>
    public class Rally
    {
        /// <summary>
        /// Name of sponsor for contest
        /// </summary>
        public string SponsorName { get; set; }

        /// <summary>
        /// Class of driver
        /// </summary>
        public string DriverClass { get; set; }

        /// <summary>
        /// Name of service of vehicle
        /// </summary>
        public string ServiceName { get; set; }

        /// <summary>
        /// Make of car
        /// </summary>
        public string CarMake { get; set; }

        /// <summary>
        /// First name of codriver
        /// </summary>
        public string CodriverFirstname { get; set; }

        /// <summary>
        /// Last name of codriver
        /// </summary>
        public string CodriverSurname { get; set; }

        /// <summary>
        /// Club of codriver
        /// </summary>
        public string CodriverClub { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Rally() { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="data">Rally object to copy from</param>
        public Rally(Rally data)
        {
            if (data != null)
            {
                this.SponsorName = data.SponsorName;
                this.ServiceName = data.ServiceName;
                this.CarMake = data.CarMake;
                this.DriverClass = data.DriverClass;
                this.CodriverSurname = data.CodriverSurname;
                this.CodriverFirstname = data.CodriverFirstname;
                this.CodriverClub = data.CodriverClub;
            }
        }
    }
}
