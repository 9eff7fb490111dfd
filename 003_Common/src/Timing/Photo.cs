/*
 * Plain data holder for a photo record: file names, size, MIME type, extension and hash, together
 * with event, station, user and contestant ids, a timestamp and a millisecond offset.
 */
namespace Common.Timing
{
    using System;

    public class Photo
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public int EventId { get; set; }
        public int StationId { get; set; }
        public int UserId { get; set; }
        public DateTime Time { get; set; }
        public string OriginalFilename { get; set; }
        public long OffsetMilliseconds { get; set; }
        public long Filesize { get; set; }
        public string MimeType { get; set; }
        public string Extension { get; set; }
        public string Hash { get; set; }
        public int ContestantId { get; set; }
    }
}
