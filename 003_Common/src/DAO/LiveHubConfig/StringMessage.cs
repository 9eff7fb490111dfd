namespace Common.DAO.LiveHubConfig
{
    /// <summary>
    /// This class is use for json parse, it contains string member variable to store message and path
    /// </summary>
    public class StringMessage
    {
        internal string content;
        internal string path;
        /// <summary>
        /// default constructor
        /// </summary>
        public StringMessage()
        {

        }
    }
}
