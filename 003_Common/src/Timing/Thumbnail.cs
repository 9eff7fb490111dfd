/*
 * Describes a thumbnail image file by name, URL, MIME type, extension, size and time, and can link
 * to a Deltaker and a Passering. An instance can be copied from another Thumbnail or built from a
 * DeltakerBilde for a given resolution.
 */
using Common.Timing.Communication;
using System;

namespace Common.Timing
{
    public class Thumbnail
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Mime { get; set; }
        public string Ext { get; set; }
        public int Size { get; set; }
        public DateTime Time { get; set; }

        public string OriginalName { get; set; }
        public Deltaker Deltaker;
        public Passering Passering;

        public Thumbnail()
        {
        }

        /// <summary>
        /// Copies only the file fields; the Deltaker and Passering fields of the new instance stay
        /// null.
        /// </summary>
        public Thumbnail(Thumbnail t)
        {
            Name = t.Name;
            Url = t.Url;
            Mime = t.Mime;
            Ext = t.Ext;
            Size = t.Size;
            Time = t.Time;
            OriginalName = t.OriginalName;
        }

        public Thumbnail(DeltakerBilde image, string resolution, string urlpath = "")
        {
            Mime = image.Mime;
            Ext = image.Ext;
            // For example, resolution "200", hash abc and extension jpg give tmb_200_abc.jpg,
            // which is also used for OriginalName.
            Name = $"tmb_{resolution}_{image.Hash}.{image.Ext}";
            OriginalName = $"tmb_{resolution}_{image.Hash}.{image.Ext}";
            Time = image.Time;
            Size = (int)image.Size;
            // With the default empty urlpath the URL starts with a slash, as in /{station
            // UID}/tmb_200_abc.jpg.
            Url = $"{urlpath}/{image.Stasjon.UID}/{OriginalName}";
        }

    }
}
