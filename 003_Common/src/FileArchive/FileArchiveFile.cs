/*
 * Pairs a content stream with its file name and byte size. It can be built from an uploaded form
 * file, from a file on disk or from an existing stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Http;

namespace Common.FileArchive
{
    public class FileArchiveFile
    {
        public Stream FileStream { get; set; }
        public string FileName { get; set; } = string.Empty;
        public ulong FileSize { get; set; }        
        public FileArchiveFile() { }

        public FileArchiveFile(IFormFile file)
        {
            FileName = file.FileName;
            FileSize = (ulong)file.Length;
            // The whole upload is copied into memory and rewound to position 0, so readers start
            // at the beginning.
            MemoryStream memoryStream = new MemoryStream();
            file.CopyTo(memoryStream);
            memoryStream.Position = 0;
            FileStream = memoryStream;
        }

        public FileArchiveFile(FileInfo file)
        {
            FileName = file.Name;
            FileSize = (ulong)file.Length;
            // Opens the file read-only, and the stream stays open until whoever holds FileStream
            // disposes it.
            FileStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read);
        }

        public FileArchiveFile(Stream content, string filename)
        {
            FileName = filename;
            // Reading Length needs a seekable stream, and the stream's position is left where the
            // caller had it.
            FileSize = (ulong)content.Length;
            FileStream = content;
        }
    }
}
