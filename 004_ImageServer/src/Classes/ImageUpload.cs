/*
 * Sends pictures out in two ways. Post decodes the encoded picture name into its fields and passes
 * them, with the data, to the results API. Upload writes bytes to an FTP server under an in folder
 * and then renames the file, using the address and credentials given to the constructor. Post uses
 * neither, so the parameterless constructor is enough for it.
 */
using System;
using System.Net;
using System.Text;
using EQ.Data;
using Common;
using Common.DAO;

namespace ImageServer.Classes
{
    public class ImageUpload
    {
        private readonly string path;
        private readonly NetworkCredential credentials;

        public ImageUpload()
        {

        }

        public ImageUpload(string serverIp, string username, string password)
        {
            this.path = String.Format("ftp://{0}", serverIp);
            this.credentials = new NetworkCredential(username, password);
        }

        public bool Post(Image image, string apikey = "")
        {
            try
            {
                // Reverses Settings.GetName: Base64 to UTF-8 text, split on '|'. A name with fewer
                // than six fields, or an unparsable number or time, throws to the caller.
                byte[] data = Convert.FromBase64String(image.Name);
                string info = System.Text.Encoding.UTF8.GetString(data);
                string[] arguments = info.Split('|');
                int eventId = Int32.Parse(arguments[0]);
                int stationId = Int32.Parse(arguments[1]);
                int userId = Int32.Parse(arguments[2]);
                DateTime time = DateTime.Parse(arguments[3]);
                string imageFile = arguments[4]; 
                long imageFilesize = Int64.Parse(arguments[5]);
                int deltakerUID = 0;
                // The contestant UID is optional; when it is missing or not a number it stays 0.
                if (arguments.Length > 6) Int32.TryParse(arguments[6], out deltakerUID);
                DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
                // A false result from the API becomes an exception, so Post either returns true or
                // throws.
                if (!PublicApi.Instance.PostContestantPhoto(image.Data,apikey, eventId, stationId, time, image.Name, imageFilesize, userId, deltakerUID))
                {
                    throw new Exception("Photoupload failed for file " + image.Name);
                }
            }
            catch
            {
                throw;
            }
            return true;
        }
        public bool Upload(string filename, byte[] fileContent,bool changeMethod)
        {
            try

            {
                string newFilename = $"{path}//in//{filename}";
                bool pasv = Config.GetAppSetting<bool>("pasv",false);
                // The config value pasv sets passive mode and changeMethod flips it, so a caller
                // can retry in the other mode. With pasv false and changeMethod true, the upload
                // runs passively.
                if (changeMethod) pasv = !pasv;
                FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(newFilename);
                ftpWebRequest.UseBinary = true;
                ftpWebRequest.Method = WebRequestMethods.Ftp.UploadFile;
                ftpWebRequest.Credentials = credentials;
                ftpWebRequest.UsePassive = pasv;
                ftpWebRequest.KeepAlive = true;
                ftpWebRequest.ContentLength = fileContent.Length;
                using (var requestFile = ftpWebRequest.GetRequestStream())
                {
                    
                    requestFile.Write(fileContent, 0, fileContent.Length);
                }
                FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
                ftpWebResponse.Close();


                // The rename is sent only after the upload response has been read, so the file
                // gets its final name once all bytes are written.
                FtpWebRequest ftpMoveReq = (FtpWebRequest)WebRequest.Create(newFilename);
                ftpMoveReq.UseBinary = true;
                ftpMoveReq.Method = WebRequestMethods.Ftp.Rename;
                ftpMoveReq.Credentials = credentials;
                ftpMoveReq.UsePassive = pasv;
                ftpMoveReq.KeepAlive = true;
                ftpMoveReq.RenameTo = $"//{filename}";
                FtpWebResponse ftpMoveRes = (FtpWebResponse)ftpMoveReq.GetResponse();
                ftpMoveRes.Close();
                return true;
            }
            catch
            {
                throw;
            }
        }
    }
}
