/*
 * Lists every file under a folder, including subfolders, and builds a FileWithHash for each one.
 * GetFileHash gives the MD5 digest of a file's contents as Base64.
 */
using Common.General;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Common.Tools
{
    public static class FileHasher
    {
        public static FileWithHash[] FileHashFolder(string folderPath)
        {
            // ToArray forces the recursive enumeration here, so I/O errors surface in this call.
            return Directory.EnumerateFiles(folderPath, "*", SearchOption.AllDirectories)
                .Select(f => FileWithHash.CreateFromFilePath(f, folderPath)).ToArray();
        }

        public static string GetFileHash(string filePath)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filePath))
                {
                    // A 16-byte MD5 digest always becomes a 24-character Base64 string.
                    return Convert.ToBase64String(md5.ComputeHash(stream));
                }
            }
        }
    }
}
