/*
 * Serves one camera frame as JPEG over the web endpoint. The camera ID and time are parsed, the
 * video server held by Program returns the frame for that time and resolution, and the bytes are
 * re-encoded as JPEG. Any parse failure or fetch exception is drawn as black text on a 400 by 250
 * white picture instead.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Common.Timing;
using System.Drawing;
using System.Drawing.Imaging;
using System.ServiceModel.Web;
using log4net;
using System.ServiceProcess;

namespace ImageServer.Webservice
{
    public class WebService : IService
    {
        public Stream Camera(string cameraID, string time, string resolution)
        {
            // Set first so that the error picture, which is also JPEG, goes out with the same
            // content type.
            WebOperationContext.Current.OutgoingResponse.ContentType = "image/jpeg";
            
            string error = "";
            byte[] data = null;
            DateTime dt;
            if (!DateTime.TryParse(time, out dt))
            {
                error = "Unknown date!";
            }
            int id = 0;
            // When both values fail to parse, this message replaces the date message because it is
            // assigned last.
            if (!int.TryParse(cameraID, out id))
            {
                error = "Unknown camera!";
            }

            if (error == "")
            {
                try
                {
                    data = Program.VastServer.GetImage(dt, id, resolution);
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            }

            if (!string.IsNullOrEmpty(error))
            {
                using (var bmp = new Bitmap(400, 250))
                {
                    using var gfx = Graphics.FromImage(bmp);
                    using SolidBrush white = new SolidBrush(Color.White);
                    gfx.FillRectangle(white, new Rectangle(0, 0, bmp.Width, bmp.Height));
                    using SolidBrush brush = new SolidBrush(Color.Black);
                    using Font font = new Font(FontFamily.GenericSerif, 12);
                    gfx.DrawString(error, font, brush, 10, 10);
                    Stream image = new MemoryStream();
                    bmp.Save(image, ImageFormat.Jpeg);
                    // Rewind so the caller reads the picture from its first byte.
                    image.Seek(0, SeekOrigin.Begin);

                    return image;
                }
            }

            // Any format GDI+ can decode is turned into JPEG here; bytes it cannot decode throw
            // out of the method.
            using MemoryStream source = new MemoryStream(data);
            using Image tmpImage = Image.FromStream(source);
            Stream img = new MemoryStream();
            tmpImage.Save(img, ImageFormat.Jpeg);
            img.Seek(0, SeekOrigin.Begin);
            return img;
        }
    }

}
