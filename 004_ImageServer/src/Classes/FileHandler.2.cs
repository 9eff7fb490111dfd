/*
 * Runs a background thread that takes queued Image entries and reads the bytes of each named file
 * whose path contains a C_<number>_<number> part. It can also save the frame to a path built from
 * the image time and a camera id, then raises Processed with the batch. The camera id comes from
 * the file name, or from the CameraManager section id when no file is given. Start creates the
 * thread and the cancellation source that Stop and the loop depend on, so Start must come before
 * Stop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;
using Common.Classes;
using Common.Error;
using ErrorHandler = Common.Error.ErrorHandler;

namespace ImageServer.Classes
{
    /// <summary>
    /// Used to open up files from file system. And convert them
    /// </summary>
    partial class FileHandler : IImageHandler
    {
        //Should temp keep list
        int id;
        Settings settings;
        ConcurrentQueue<Image> queue = new ConcurrentQueue<Image>();

        Thread threadLoop;
        AutoResetEvent autoEvent = new AutoResetEvent(false);
        private CancellationTokenSource cancellationSource;

        public event EventHandler<EventArgsT<List<Image>>> Processed;

        public FileHandler(int id_)
        {
            id = id_;
        }
        public void Start(Settings s)
        {
            settings = s;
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
            // A second Start reaches here only after the previous thread has been stopped or
            // aborted above.
            threadLoop = new Thread(processLoop);
            cancellationSource = new CancellationTokenSource();
            threadLoop.Name = "Vast FileHandler";
            threadLoop.IsBackground = true;
            threadLoop.Start(cancellationSource);
        }

        public void Stop()
        {
            cancellationSource.Cancel();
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
                            // Default camera id, kept when a file name does not match the pattern.
                            String camId = "1";

                            if (!String.IsNullOrEmpty(i.File))
                            {
                                // Example: a path ending in C_3_120000.bmp gives camId "3". A path
                                // without that part leaves camId "1" and Data unread, so the image
                                // keeps whatever Data it already had.
                                Regex rem = new Regex(@".*C_(\d+)_(\d+).*");
                                MatchCollection mc = rem.Matches(i.File);
                                // The pattern has two groups, so any match has three groups
                                // counting the whole match.
                                if (mc.Count > 0 && mc[0].Groups.Count == 3)
                                {
                                    camId = mc[0].Groups[1].ToString();
                                    i.Data = File.ReadAllBytes(i.File);

                                }
                            }
                            else if (string.IsNullOrEmpty(i.File))
                            {
                                // Reached only when File is null or empty, so the id comes from
                                // the configured section id.
                                camId = CameraManager.Instance.Config_info.section_id.ToString();
                            }
                            String fullpath = ImageUtil.generateNewFolderAndFileName(i.Time, camId);
                            // Saving needs both the handler setting and the image's own flag to
                            // equal 1.
                            if (settings.saveLocally == 1 && i.save == 1)
                            {
                                ImageUtil.saveFrameToFile(fullpath, i.Data);
                            }

                        }
                        catch (Exception ex)
                        {
                            // A failing item is logged and left out of the batch, and the loop
                            // moves on to the next queued item.
                            log.Error(ex.Message, ex);
                            continue;
                        }
                        toSend.Add(i);
                        // Cancellation is checked after each item; returning here drops the batch
                        // gathered so far without raising Processed.
                        if (cancellationSource.IsCancellationRequested)
                        return;

                    }
                    // Raised only when at least one item got through and the handler is not
                    // cancelled.
                    if (toSend.Count > 0 && !cancellationSource.IsCancellationRequested)//signals back if sometinhg to do
                    {
                        Processed?.Invoke(this, new EventArgsT<List<Image>>(toSend));
                        if (queue.IsEmpty)
                        {
                            log.DebugFormat("Queue for file was empty");
                        }
                        else
                        {
                            log.DebugFormat("Queue for file was not empty");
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
