/*
 * Holds one run's choices and builds the encoded picture names that uploads later decode. The
 * camera overload makes a file name of the form CameraId-yyyyMMddHHmmssfff.jpg and passes it on to
 * the string overload.
 */
using System;
using System.Text;
using Common.Timing;
using System.Globalization;

namespace ImageServer.Classes
{
    public class Settings
    {
        public int CameraId { get; internal set; }
        public int StationId { get; internal set; }
        public bool Gpio { get; internal set; }
        public bool Autoupload { get; internal set; }
        public DateTime TimePeriodFrom { get; internal set; }
        public DateTime TimePeriodTo { get; internal set; }
        public long Offset { get; internal set; }
        public string Resolution { get; internal set; }
        public int EventId { get; internal set; }
        public Deltaker Contestant { get; internal set; }
        public Image Image { get; internal set; }

        public override string ToString()
        {
            return String.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}", CameraId, StationId, Gpio, Autoupload, TimePeriodFrom, TimePeriodTo, Offset, Resolution);
        }

        public string GetName(DateTime time, int UserId, int CameraId)
        {
            String imageFile = String.Format("{0}-{1}.jpg", CameraId, time.ToString("yyyyMMddHHmmssfff"));
            return GetName(time, UserId, imageFile);
        }

        public string GetName(DateTime time, int UserId, string OriginalName)
        {
            // Seven '|'-separated fields: event, station, user, time with milliseconds in
            // invariant culture, original name, Offset, and contestant UID or 0. A '|' inside the
            // original name would shift the fields that ImageUpload.Post reads back.
            string subject = String.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}", this.EventId, this.StationId, UserId,
                 time.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture), OriginalName,this.Offset,Contestant != null ? Contestant.UID : 0);
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(subject);
            // The UTF-8 bytes are Base64 encoded, so ImageUpload.Post can restore the exact text.
            return Convert.ToBase64String(bytes);
        }
    }
}
