namespace TALVAVEX.VersionChecker
{
    /// <summary>
    /// The version server's answer: whether a newer version of the application exists, and where to get it
    /// </summary>
    public class VersionCheckResponse
    {
        public bool NewVersionExists { get; set; }
        public string NewVersion { get; set; }
        public string DownloadLink { get; set; }
    }
}
