/*
 * Runs a background thread that passes queued Image entries on unchanged and raises Processed with
 * each batch it drains. The per-item work is building a .jpg path from the image time and a camera
 * id, which is taken from the CameraManager section id when the image has no file. Start replaces
 * any running thread and creates the cancellation source that Stop and the loop read, so Start
 * must come before Stop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using Common.Classes;
using ErrorHandler = Common.Error.ErrorHandler;

namespace ImageServer.Classes
{
    /// <summary>
    /// Used to get spectrometer data and convert it
    /// </summary>
    partial class PhotoHandler : IImageHandler
    {
        //Should temp keep list
        int id;
        Settings settings;
        /// <summary>
        /// Written by AddFiles on caller threads and drained only by the loop thread.
        /// </summary>
        ConcurrentQueue<Image> queue = new ConcurrentQueue<Image>();

        Thread threadLoop;
        AutoResetEvent autoEvent = new AutoResetEvent(false);
        private CancellationTokenSource cancellationSource;
        public event EventHandler<EventArgsT<List<Image>>> Processed;

        public PhotoHandler(int id_)
        {
            id = id_;

        }
        /// <summary>
        /// Start spectrometer handler
        /// </summary>
        /// <param name="s"></param>
        public void Start(Settings s)
        {
            settings = s;
            // Restarting stops the previous loop first; if Stop throws, the old thread is aborted
            // and its source cancelled directly.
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
            // The loop reads this field on each pass, so the new source must exist before the
            // thread starts.
            cancellationSource = new CancellationTokenSource();
            threadLoop.Name = "Vast PhotoHandler";
            threadLoop.IsBackground = true;
            threadLoop.Start(cancellationSource);
        }

        public void Stop()
        {
            cancellationSource.Cancel();
            // Waits up to 500 ms for the loop to return, then aborts the thread in any case.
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
                    List<Image> toSend = new List<Image>();
                    while (queue.TryDequeue(out i))//Gather next list to do
                    {
                        //open up file system
                        try
                        {
                            // Default camera id used when the image names a file.
                            String camId = "1";

                            if (string.IsNullOrEmpty(i.File))
                            {
                                camId = CameraManager.Instance.Config_info.section_id.ToString();
                            }
                            String fullpath = ImageUtil.generateNewFolderAndFileName(i.Time, camId, ".jpg");

                        }
                        catch (Exception ex)
                        {
                            // Unlike the file loop, an exception here is only logged, and the item
                            // is still added to the batch below.
                            log.Error(ex.Message, ex);
                        }
                        toSend.Add(i);
                        // Returning on cancellation drops the items gathered in this pass without
                        // raising Processed.
                        if (cancellationSource.IsCancellationRequested)
                            return;
                    }
                    // Raised once per drained batch, and only while not cancelled.
                    if (toSend.Count > 0 && !cancellationSource.IsCancellationRequested)//signals back if sometinhg to do
                    {
                        Processed?.Invoke(this, new EventArgsT<List<Image>>(toSend));
                        if (queue.IsEmpty)
                        {
                            log.DebugFormat("Queue for {0} was empty",id);
                        }
                        else
                        {
                            log.DebugFormat("Queue for {0} was not empty",id);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors outside the per-item handling go to both the class log and the shared
                    // error handler.
                    log.Error(ex.Message, ex);
                    ErrorHandler.LogException(ex.Message, ex);
                }

                if (cancellationSource.IsCancellationRequested)
                {
                    return;
                }
                // The short sleep keeps the loop from spinning while the queue is empty.
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Ads more files to handle
        /// </summary>
        /// <param name="files"></param>
        public void AddFiles(List<Image> files)
        {
            foreach (var file in files)
            {
                queue.Enqueue(file);
            }
        }

        /// <summary>
        /// Clears files out pending in cache
        /// </summary>
        public void ClearFiles()
        {
            // Dequeues until the queue is seen empty; items enqueued during the call may be
            // removed or may remain.
            Image trash = null;
            while (!queue.IsEmpty)
            {
                queue.TryDequeue(out trash);
            }
        }
    }
}
