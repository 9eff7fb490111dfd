/*
 * Collects processed images from six handlers into one shared queue. Missing image bytes are
 * filled in from a local file or the VAST snapshot endpoint, and each finished image is posted
 * through ImageUpload. Handlers are addressed by a 1-based id: 1 to 4 are camera handlers, 5 the
 * file handler and 6 the photo handler. Handler threads feed the queue through processedEvent
 * while Upload drains it lazily through GetImageLists. Network access goes through request, which
 * runs Connect once to choose Digest or Basic credentials and skips the server when the status is
 * negative.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Common;

namespace ImageServer.Classes
{
    /// <summary>
    /// Main server class for handling all image requests
    /// </summary>
    public class VastServer
    {
         /// <summary>
         /// Entries from this class are logged under the MainWindow type's logger name.
         /// </summary>
         private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MainWindow));

        /// <summary>
        /// Set by Connect; request reads it to choose credentials or to skip the server.
        /// </summary>
        public VastStatus Status;
        private bool initialized = false;
        /// <summary>
        /// Counts images taken from the queue by Upload, whether or not the post succeeded.
        /// </summary>
        private int processedCounter = 0;
        /// <summary>
        /// Counts every image ever enqueued and never decreases, so QueueChanged reports a running
        /// total rather than the current queue length.
        /// </summary>
        private int totalCounter = 0;
 
        public event EventHandler<EventArgsT<int>> QueueChanged;
        public event EventHandler<EventArgsT<int>> UploadProcessed;
        public event EventHandler<EventArgsT<string>> Failed;
        /// <summary>
        /// Connection details are read from application settings when the server object is created.
        /// </summary>
        public string ipAddress = Properties.Settings.Default.vastip;
        public string username = Properties.Settings.Default.vastusername;
        public string password = Properties.Settings.Default.vastpassword;

        /// <summary>
        /// Filled by handler threads in processedEvent and drained by GetImageLists.
        /// </summary>
        ConcurrentQueue<Image> queue = new ConcurrentQueue<Image>();
        /// <summary>
        /// The index is the handler id minus 1, so the order of the Add calls below fixes which id
        /// reaches which handler.
        /// </summary>
        List<IImageHandler> handlers = new List<IImageHandler>();
        

        public VastServer()
        {
            var cameraHandler = new CameraHandler(1);
            cameraHandler.Processed += processedEvent;
            handlers.Add(cameraHandler);

            cameraHandler = new CameraHandler(2);
            cameraHandler.Processed += processedEvent;
            handlers.Add(cameraHandler);

            cameraHandler = new CameraHandler(3);
            cameraHandler.Processed += processedEvent;
            handlers.Add(cameraHandler);

            cameraHandler = new CameraHandler(4);
            cameraHandler.Processed += processedEvent;
            handlers.Add(cameraHandler);

            var fileHandler = new FileHandler(5);
            fileHandler.Processed += processedEvent;
            handlers.Add(fileHandler);

            var photoHandler = new PhotoHandler(6);
            photoHandler.Processed += processedEvent;
            handlers.Add(photoHandler);
        }
        /// <summary>
        /// Runs on the raising handler's thread. It enqueues the whole batch, then raises
        /// QueueChanged once with the running total; an empty batch only raises the event.
        /// </summary>
        private void processedEvent(object sender, EventArgsT<List<Image>> e)
        {
            foreach (var item in e.Data)
            {
                try
                {
                    queue.Enqueue(item);
                    totalCounter++;
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
            }
            onQueueChanged();
        }
        /// <summary>
        /// Reads total list of images in queue.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Image> GetImageLists()
        {
            // Lazy iterator: the queue is drained only as the caller enumerates, and items added
            // meanwhile are also returned before the loop ends.
            while (!queue.IsEmpty)
            {
                Image item = null;
                try
                {
                    if (queue.TryDequeue(out item))
                    {
                        // Data of 100 bytes or less counts as missing and is fetched again, from
                        // the file when one is named, otherwise from the VAST server.
                        if (item.Data == null || item.Data.Length <= 100)
                        //IF data has got already at this point (from camera), no need to do with vast..
                        {
                            if (!String.IsNullOrEmpty(item.File))
                            {
                                item.Data = File.ReadAllBytes(item.File);
                            }
                            else
                            {
                                item.Data = GetImage(item.Time, item.CameraId, item.Resolution);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed fetch raises Failed with the item's name, and the loop goes on to
                    // the next item.
                    OnFailed(item.Name, ex);
                    log.Error(ex);
                }
                // Only images larger than 10,000 bytes are returned; smaller ones are dropped.
                // Example: GetImage accepts a buffer of exactly 10,000 bytes, but that image is
                // not returned here because this check needs more than 10,000.
                if (item.Data != null && item.Data.Length > 10 * 1000)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Posts every image in queue to the results API with the access token of the EQ server.
        /// A failed image is saved under its encoded name in the folder of failed uploads.
        /// </summary>
        public void Upload()
        {
            var imageUpload = new ImageUpload();
            // Each yielded image is posted before the next is fetched, so fetching and posting
            // alternate one image at a time.
            foreach (Image item in GetImageLists())
            {
                try
                {
                    imageUpload.Post(item, Program.EQServer.ApiAccessToken);
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                    // The folder comes from the faileduploads setting, defaulting to a failed
                    // folder under the current directory; CreateDirectory does nothing if the
                    // folder exists.
                    string directory = Config.GetAppSetting("faileduploads", Directory.GetCurrentDirectory() + @"\failed");
                    Directory.CreateDirectory(directory);
                    File.WriteAllBytes(Path.Combine(directory, item.Name), item.Data);
                    OnFailed(item.Name, ex);
                }
                // Counted for failed posts as well, so UploadProcessed reports images handled, not
                // images delivered.
                processedCounter++;
                onProcessedChanged();
            }
        }

        private void OnFailed(string name, Exception ex)
        {
            Failed?.Invoke(this, new EventArgsT<String>(String.Format("Failed file {0}, with error {1}", name, ex.Message)));
        }

        /// <summary>
        /// Request of web data with aut configuring.
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        private byte[] request(Uri uri)
        {
            byte[] buffer = null;
            // Connect runs only on the first request because it sets initialized itself; a later
            // status change needs an explicit Connect call.
            if (!initialized)
            {
                Connect();
            }
            // INVALIDUSER and STATUS_ERROR are negative and skip the server; NOTFOUND is 0, so a
            // request is still attempted.
            if (Status < 0) return null;
            NetworkCredential myNetworkCredential = new NetworkCredential(username, password);
            try
            {
                using (var client = new WebClient())
                {
                    // A null proxy makes WebClient connect directly.
                    client.Proxy = null;
                    if (Status == VastStatus.CONNECTEDBASIC)
                    {
                        client.Credentials = myNetworkCredential;
                    }
                    else
                    {
                        // Digest credentials are registered for the scheme, host and port of the
                        // URI, so they apply to any path on that server.
                        CredentialCache myCache = new CredentialCache();
                        myCache.Add(new Uri(uri.GetLeftPart(UriPartial.Authority)), "Digest", myNetworkCredential);
                        client.Credentials = myCache;
                    }

                    buffer = client.DownloadData(uri);
                }
            }
            catch (Exception ex)
            {
                // Network errors are logged and reach the caller as a null buffer.
                log.Error(ex);
            }
            return buffer;
        }
        /// <summary>
        /// Gets an single image from VAST server and appends to list
        /// </summary>
        /// <param name="time"></param>
        /// <param name="id"></param>
        /// <param name="resolution"></param>
        /// <returns></returns>
        public byte[] GetImage(DateTime time, int id, String resolution = "")
        {
            // Create a uri
            var uri = new Uri($"http://{ipAddress}:3454/Snapshot/snapshot.cgi?camera=C_{id}&time={time.ToUniversalTime().ToString("yyyyMMdd_HHmmss.fff", System.Globalization.CultureInfo.InvariantCulture)}{(string.IsNullOrEmpty(resolution) ? "" : "&resolution="+resolution)}");
            log.DebugFormat("Trying to get image: {0} from VAST server",uri);
            // The URI above asks port 3454 for camera C_<id> at the time converted to UTC and
            // formatted as yyyyMMdd_HHmmss.fff in invariant culture; the resolution parameter is
            // added only when one is given.
            byte[] buffer = request(uri);
            // A null buffer means the request failed or was skipped for a negative status.
            if (buffer == null)
            {
                throw new System.Exception($"Could not find image for camera {id} and time {time}. Doublecheck that you have selected the correct camera ID");
            }
            else if (buffer.Length < 10*1000) 
            {
                // A reply under 10,000 bytes is read as ASCII error text. Each later match
                // overrides an earlier one, and unknown text gives a general error.
                string error = "General error";
                string errorMessage = System.Text.Encoding.ASCII.GetString(buffer);
                if(errorMessage.Contains("IMAGEMODULE_E_INVALID_CAMERA_ID"))
                {
                        error = "Camera does not exist!";
                }
                if(errorMessage.Contains("IMAGEMODULE_E_RETRIEVAL_NO_MATCHED_DATA"))
                {
                    error = "Camera has no data for this time!";
                }
                if(errorMessage.Contains("E_GAEA_RETRIEVAL_NO_MORE_DATA"))
                {
                    error = "Camera has no data for this time. Could it be in the future?";
                }
                throw new System.Exception(error);
            }
            return buffer;
        }

        /// <summary>
        /// Trying to check connection ok..
        /// </summary>
        /// <returns></returns>
        public VastStatus Connect(Uri uri = null)
        {
            // Set first, so request does not call Connect again even when this probe fails.
            initialized = true;
            if (uri == null)
            {
                // The default probe asks camera C_1 at a fixed time; only the reply status
                // matters, not the image.
                uri = new Uri($"http://{ipAddress}:3454/Snapshot/snapshot.cgi?camera=C_1&time=20170101_000000.000");
            }
            CredentialCache myCache = new CredentialCache();
            myCache.Add(new Uri(uri.GetLeftPart(UriPartial.Authority)), "Digest",
                new NetworkCredential(username, password));
            try
            {
                log.Debug("Trying to determine VAST server status");
                using (var client = new WebClient())
                {
                    client.Credentials = myCache;
                    client.Proxy = null;
                    client.DownloadData(uri);
                }
                Status = VastStatus.CONNECTEDDIGEST;
            }
            catch (WebException ex)
            { //Every query would be 404, thats it..
                // A 404 still shows that the server answered and accepted Digest credentials, so
                // it counts as a Digest connection.
                if (ex.Response != null
                 && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.NotFound)
                {
                    //data not found it means that we have connection
                    log.DebugFormat("VAST Server {0} found with DIGEST auth", ipAddress);
                    Status = VastStatus.CONNECTEDDIGEST;
                }
                else if (ex.Response != null
                 && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Unauthorized)
                {
                    // A 401 under Digest leads to one retry with Basic credentials; any exception
                    // in that retry, including a 404, leaves INVALIDUSER.
                    Status = VastStatus.INVALIDUSER;
                    try
                    { //TRying with BASIC mode, if it is guess that it would return connected basic
                        using (var client = new WebClient())
                        {
                            client.Credentials = new NetworkCredential(username, password);
                            client.Proxy = null;
                            client.DownloadData(uri);
                        }
                        log.DebugFormat("VAST Server {0} found with BASIC auth", ipAddress);
                        Status = VastStatus.CONNECTEDBASIC;
                    }
                    catch
                    {
                        log.ErrorFormat("Could not login to VAST server {0} with username {1}", ipAddress, username);
                    }
                }
                else
                {
                    // Any other web error, including one without a response such as a timeout,
                    // marks the server as not found.
                    Status = VastStatus.NOTFOUND;
                    log.ErrorFormat("VAST Server {0} not available", ipAddress);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                // Non-web exceptions also mark the server as not found.
                Status = VastStatus.NOTFOUND;
            }
            return Status;
        }

        /// <summary>
        /// Starts a specific handler
        /// </summary>
        /// <param name="id"></param>
        public void StartHandler(int id, Settings s)
        {
            // Ids are 1-based; an id outside 1 to 6 makes the list indexer throw
            // ArgumentOutOfRangeException.
            handlers[id - 1].Start(s);
        }

        /// <summary>
        /// Stops specific handler
        /// </summary>
        /// <param name="id"></param>
        public void StopHandler(int id)
        {
            handlers[id - 1].Stop();
        }

        /// <summary>
        /// Clear files from particular handler
        /// </summary>
        /// <param name="id"></param>
        public void ClearFiles(int id)
        {
            handlers[id - 1].ClearFiles();
        }

        /// <summary>
        /// Add more files for particular handler
        /// </summary>
        /// <param name="id"></param>
        /// <param name="files"></param>
        public void AddFiles(int id, List<Image> files)
        {
            handlers[id - 1].AddFiles(files);
        }
        /// <summary>
        /// Get how many items in queue
        /// </summary>
        /// <returns></returns>
        public int PendingCount()
        {
            // Current queue length, unlike the running total carried by QueueChanged.
            return queue.Count;
        }
        internal void onQueueChanged()
        {
            QueueChanged?.Invoke(this, new EventArgsT<int>(totalCounter));
        }

        internal void onProcessedChanged()
        {
            UploadProcessed?.Invoke(this, new EventArgsT<int>(processedCounter));
        }
        /// <summary>
        /// Splits the list in order into chunks of nSize: 65 images give chunks of 30, 30 and 5,
        /// and an empty list gives no chunks.
        /// </summary>
        private List<List<Image>> splitList(List<Image> images, int nSize = 30)
        {
            var list = new List<List<Image>>();

            for (int i = 0; i < images.Count; i += nSize)
            {
                list.Add(images.GetRange(i, Math.Min(nSize, images.Count - i)));
            }

            return list;
        }
    }

    /// <summary>
    /// Event arguments type with no data of its own.
    /// </summary>
    public class WorkerEventArgs : EventArgs
    {
        public WorkerEventArgs() : base()
        {
        }
    }
}
