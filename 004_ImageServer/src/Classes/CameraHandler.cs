/*
 * Turns recorded passes for one station into picture requests and hands the batch to Processed
 * subscribers. Start runs one fetch at once. When auto-upload is on, a timer repeats the fetch
 * every minute. Runs share the settings object and autoUpdateLastTime, so each later timer run
 * asks only for passes after the newest one already handled.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.Timing;
using EQ.Data;
using Common.DAO;
using Common.Timing.Data;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ImageServer.Classes
{
    public class CameraHandler : IImageHandler
    {
        private Settings settings;
        private Timer timer;
        /// <summary>
        /// Makes a timer tick return at once while the direct run or the previous tick is still busy.
        /// </summary>
        private volatile bool timerRunning;

        private DateTime? autoUpdateLastTime = null;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly int queueId;
        public event EventHandler<EventArgsT<List<Image>>> Processed;

        public CameraHandler(int id)
        {
            queueId = id;
        }

        public void Start(Settings s)
        {
            log.DebugFormat("Starting camerahandler with settings {0}", s);
            settings = s;
            if (s.Autoupload)
            {
                // The first tick comes after five seconds and then one comes every minute; the
                // direct run below starts first.
                timer = new Timer(autoUploadHandler, null, new TimeSpan(0, 0, 5), new TimeSpan(0, 1, 0));
            }
            timerRunning = true;
            try
            {
                process(s);
            }
            finally
            {
                timerRunning = false;
            }
        }

        void autoUploadHandler(object state)
        {
            if (timerRunning) return;
            timerRunning = true;
            process(settings,true);
            timerRunning = false;
        }

        void process(Settings s, bool autoupdate = false)
        {
            if (autoupdate)
            {
                // If this is an autoupdate. We change the TimePeriodTo to +10 days.
                settings.TimePeriodTo = DateTime.Today.AddDays(10);
            }
            else
            {
                // A manual run clears the resume point, so GetPasses reads the whole window from
                // TimePeriodFrom to TimePeriodTo.
                autoUpdateLastTime = null;
            }
            List<Common.Timing.Pass> passes = Program.EQServer.GetPasses(settings, autoUpdateLastTime);
            log.DebugFormat("Fetch {0} passes for event {1} between {2} and {3}", passes.Count, settings.EventId, autoUpdateLastTime ?? settings.TimePeriodFrom, settings.TimePeriodTo);

            passes = passes.OrderBy(x => x.Time).ToList();
            DateTime lastDate = DateTime.MinValue;
            List<Image> fileQueue = new List<Image>();
            foreach (Common.Timing.Pass pass in passes)
            {
                Image image = new Image();
                image.CameraId = s.CameraId;
                image.Resolution = s.Resolution;
                // Offset is in milliseconds. A pass at 12:00:00.000 with Offset 250 asks the
                // camera for 12:00:00.250, while the name below keeps the unshifted pass time.
                image.Time = pass.Time.AddMilliseconds(s.Offset);
                image.Name = s.GetName(pass.Time, Program.EQServer.UserId, s.CameraId);
                lastDate = pass.Time;
                fileQueue.Add(image);
            }

            if (s.Autoupload)
            {
                // The resume point moves only for a pass newer than two days back. With no passes,
                // lastDate stays MinValue and the old resume point is kept.
                if (lastDate > DateTime.Today.AddDays(-2))
                {
                    // One millisecond past the last pass, so the next timer run starts after it.
                    autoUpdateLastTime = lastDate.AddMilliseconds(1);
                }
            }
            onProcessed(fileQueue);

        }

        internal void onProcessed(List<Image> images)
        {
            if (images.Count == 0) return;
            Processed?.Invoke(this, new EventArgsT<List<Image>>(images));
        }

        public void AddFiles(List<Image> files)
        {
        }

        public void ClearFiles()
        {
        }

        public void Stop()
        {
            if (timer != null)
            {
                timer.Dispose();
            }
        }
    }
}
