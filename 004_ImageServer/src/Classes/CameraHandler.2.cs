/*
 * Runs a background polling thread that drains queued Image requests for one camera. For each
 * request it fetches a DetectorDataSet through getCameraData, fills in the image bytes, width and
 * height, and hands the batch to Processed subscribers. AddFiles and ClearFiles change the
 * concurrent queue from any thread, while the loop thread dequeues for work. Start must run before
 * Stop, because Start creates the thread and the cancellation source that Stop and the loop read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.Classes;
using Common.Classes.VAST;

namespace ImageServer.Classes
{
    /// <summary>
    /// Used for downloading images from network
    /// </summary>
    partial class CameraHandler : IImageHandler
    {
        //Should temp keep list
        int id;
        Settings settings;
        /// <summary>
        /// Shared between caller threads that enqueue in AddFiles and the loop thread that drains
        /// it.
        /// </summary>
        ConcurrentQueue<Image> queue = new ConcurrentQueue<Image>();

        Thread threadLoop;
        AutoResetEvent autoEvent = new AutoResetEvent(false);
        private CancellationTokenSource cancellationSource;

        public event EventHandler<EventArgsT<List<Image>>> Processed;
        public CameraHandler(int id_)
        {
            id = id_;
        }
        public void Start(Settings s)
        {
            settings = s;
            // A second Start first ends the old loop so two threads do not drain the same queue;
            // if Stop throws, the old thread is aborted and its source cancelled directly.
            if (threadLoop != null)
            {
                try
                {
                    Stop();
                }
                catch
                {
                    try
                    {
                        threadLoop.Abort();
                        cancellationSource.Cancel(true);
                    }
                    catch
                    { }
                }
            }
            threadLoop = new Thread(processLoop);
            // The source is replaced before the new thread starts, and the loop reads this field
            // on each pass, so the new thread sees an uncancelled source.
            cancellationSource = new CancellationTokenSource();
            threadLoop.Name = "Vast CameraHandler "+id.ToString();
            threadLoop.IsBackground = true;
            threadLoop.Start(cancellationSource);
        }

        public void Stop()
        {
            cancellationSource.Cancel();
            // Gives the loop up to 500 ms to see cancellation between passes; the thread is then
            // aborted whether or not it has exited.
            threadLoop.Join(500);
            try
            {
                threadLoop.Abort();
            }
            catch { }
        }

        private void processLoop(object obj)
        {
            while (true)
            {
                try
                {
                    Image i = null;
                    bool somethingToDo = false;
                    List<Image> toSend = new List<Image>();
                    // Drains everything queued at this moment into one batch, so requests added
                    // together are raised in a single Processed call.
                    while (queue.TryDequeue(out i))//Gather next list to do
                    {
                        //Download data set
                        somethingToDo = true;
                        log.DebugFormat("Send request to vast server for camera {0} and time {1}", i.CameraId, i.Time);
                        DetectorDataSet ds = getCameraData(i.CameraId, i.Time); 
                        // A data set without bytes ends this pass: the current image is not added,
                        // and images still queued wait for the next pass. If it was the first
                        // image, somethingToDo is already true, so Processed is raised with an
                        // empty list.
                        if (ds.Data == null)
                        {
                            Console.WriteLine("Data was null, will skip");
                            break;
                        }
                        else
                        {

                            i.Data = ImageUtil.getBitmapFromBytes(ds.Data, 0).ImageToByte();
                            processExtraData(ds, i);
                            i.Width = (int)ds.Width;
                            i.Height = (int)ds.Height;
                            log.InfoFormat("Imagesize was retrieved {0} bytes ", i.Data.Length);
                            toSend.Add(i);
                        }
                    }
                    if ((somethingToDo && !cancellationSource.IsCancellationRequested))//signals back if sometinhg to do
                    {
                        Processed?.Invoke(this, new EventArgsT<List<Image>>(toSend));
                        if (queue.IsEmpty)
                        {
                            log.DebugFormat("Queue for camera {0} empty", id);
                        }
                        else
                        {
                            log.DebugFormat("Queue for camera {0} was not empty", id);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the current pass before Processed is raised; it is logged
                    // and polling continues.
                    log.Error(ex);
                }
                if (cancellationSource.IsCancellationRequested)
                {
                    return;
                }
                // The short sleep keeps the loop from spinning while the queue is empty.
                Thread.Sleep(10);
            }
        }

        public void AddFiles(List<Image> files)
        {
            foreach (var file in files)
            {
                queue.Enqueue(file);
            }
        }

        public void ClearFiles()
        {
            Image trash = null;
            while (!queue.IsEmpty)
            {
                queue.TryDequeue(out trash);
            }
        }
    }
}
