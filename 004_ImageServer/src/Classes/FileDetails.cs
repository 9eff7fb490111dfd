/*
 * Holds a file's full path, its size in bytes and its timestamp.
 */
using System;

namespace ImageServer.Classes
{
    public class FileDetails
    {
        public string FullName { get; internal set; }
        public long Filesize { get; internal set; }
        public DateTime Time { get; internal set; }
      }
}
