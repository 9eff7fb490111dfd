/*
 * Carries one picture between handlers and uploads: encoded Name, raw Data, camera request fields,
 * shifted Time and source File path.
 */
using System;

namespace ImageServer.Classes
{
    public class Image
    {
        public string Name;
        public byte[] Data { get; set; }
        public int CameraId { get; set; }
        public string Resolution { get; set; }
        public DateTime Time { get; set; }
        public string File { get; internal set; }
        public DateTime OriginalTime { get; internal set; }

        public void SetName(Settings s)
        {
        }
    }
}
