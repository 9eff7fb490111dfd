/*
 * Prepares queued picture files for upload. AddFiles fills the public queue. Start keeps each
 * original path in File, replaces Name with an encoded name built from the base file name, and
 * raises Processed with that same list.
 */
using Common;
using System;
using System.Collections.Generic;
using Common.Timing;
using EQ.Data;
using Common.DAO;
using System.IO;
using static System.Net.Mime.MediaTypeNames;

namespace ImageServer.Classes
{
    public class FileHandler : IImageHandler
    {
        private Settings settings;
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly int queueId;
        public event EventHandler<EventArgsT<List<Image>>> Processed;

        public List<Image> filequeue = new List<Image>();

        public FileHandler(int id)
        {
            queueId = id;
        }

        public void Start(Settings s)
        {
            log.DebugFormat("Starting filehandler with settings {0}", s);
            settings = s;
            process(s);
        }

        public void AddFiles(List<Image> files)
        {
            this.filequeue.AddRange(files);
        }
        public void ClearFiles()
        {
            filequeue.Clear();
        }

        void process(Settings s)
        {
            // Names are rewritten in place, so ClearFiles and AddFiles must run before another
            // Start, or encoded names get encoded again.
            foreach (Image file in filequeue)
            {
                file.File = file.Name;
                // Takes the text after the last backslash: C:\pics\5.jpg gives 5.jpg. A name
                // without a backslash stays whole, since LastIndexOf returns -1.
                String name = file.Name.Substring(file.Name.LastIndexOf("\\") + 1);
                file.Name = s.GetName(file.Time, Program.EQServer.UserId, name);
            }
            onProcessed(filequeue);        
        }

        internal void onProcessed(List<Image> images)
        {
            if (images.Count == 0) return;
            Processed?.Invoke(this, new EventArgsT<List<Image>>(images));
        }

        public void Stop()
        {
        }
    }
}
