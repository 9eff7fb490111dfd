/*
 * Holds the metadata for one archived file: name, a per-instance Guid, type, creator, timestamps,
 * publish and delete markers, tags and access rules. Storage names are derived from FileName and
 * FileGuid. SetArchiveType and SetTags classify an item from a FileInfo by its extension and name
 * prefix.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Common.FileArchive
{
    public class FileArchiveItem
    {
        public string FileName { get; set; } = string.Empty;
        public Guid FileGuid { get; set; } = Guid.NewGuid();
        public FileArchiveTypes ArchiveType { get; set; } = default;
        public FileArchiveSystem ArchiveSystem { get; set; } = default;
        public DateTime Created { get; set; } = DateTime.Now;
        /// <summary>
        /// Admin items keep the plain name, while others append the Guid, so "list.pdf" becomes
        /// "list.pdf.&lt;guid&gt;" and repeated names stay distinct.
        /// </summary>
        public string ArchiveFilename => ArchiveSystem == FileArchiveSystem.Admin ? FileName : $"{FileName}.{FileGuid}";
        /// <summary>
        /// The metadata name always includes the Guid, even for Admin items.
        /// </summary>
        public string ArchiceMetafile => $"{FileName}.{FileGuid}.meta";
        public ulong FileSize { get; set; }
        /// <summary>
        /// Includes the leading dot, e.g. ".pdf", and is empty when FileName has no extension.
        /// </summary>
        public string Extension => Path.GetExtension(FileName);
        public int CreatedByUserId { get; set; }
        public string CreatedByName { get; set; } = string.Empty;
        public DateTime LastModified { get; set; } = DateTime.Now;
        public string MimeType { get; set; } = string.Empty;
        public bool ReadOnly { get; set; }
        public bool Locked { get; set; }

        public DateTime? Deleted { get; set; }
        public int? DeletedById { get; set; }

        public DateTime? Published { get; set; }
        public int? PublishedById { get; set; }


        public string[] Tags { get; set; }
        public string Description { get; set; }

        public FileArchiveAccess Access { get; set; } = new FileArchiveAccess();

        public FileArchiveItem() { }

        public FileArchiveItem(FileArchiveTypes archiveType, int createdById, string createdByName, FileArchiveAccess access = null)
        {
            ArchiveType = archiveType;
            CreatedByUserId = createdById;
            CreatedByName = createdByName;
            // A null access becomes an empty FileArchiveAccess, whose HasFullAccess is true.
            Access = access ?? new FileArchiveAccess();
        }

        public void SetArchiveType(FileInfo file)
        {
            Regex reportFilenameRegex = new Regex(@".*\d{2}_\d{2}_\d{4}_\d{2}_\d{2}_\d{2}.*");
            // The type is reset first, so a file that fails the checks ends up UNKNOWN even if a
            // type was set before. REPORT needs a .pdf extension in any letter case and digit
            // groups 2_2_4_2_2_2 somewhere in the name, e.g. "x_19_12_2020_22_00_00.pdf".
            ArchiveType = FileArchiveTypes.UNKNOWN;
            if (file.Extension.ToLower() == ".pdf")
            {
                if (reportFilenameRegex.IsMatch(file.Name))
                {
                    ArchiveType = FileArchiveTypes.REPORT;
                }
            }
        }
        public void SetTags(FileInfo file)
        {
            // Prefixes are compared case-insensitively and cannot overlap. Each match appends to
            // any existing tags, so calling this twice adds the same tag twice, and null Tags
            // starts from an empty array.
            if (file.Name.ToLower().StartsWith("result"))
            {
                Tags = (Tags ?? new string[0]).ToList().Append("tag.resultlist").ToArray();
            }
            if (file.Name.ToLower().StartsWith("startlis"))
            {
                Tags = (Tags ?? new string[0]).ToList().Append("tag.startlist").ToArray();
            }
            if (file.Name.ToLower().StartsWith("påmelding"))
            {
                Tags = (Tags ?? new string[0]).ToList().Append("tag.signup").ToArray();
            }
        }
    }
}
