/*
 * Forwards a single picture already held in the settings to Processed subscribers. It keeps no
 * queue, so AddFiles, ClearFiles and Stop do nothing.
 */
using Common;
using System;
using System.Collections.Generic;

namespace ImageServer.Classes
{
    public class PhotoHandler : IImageHandler
    {
        private readonly int queueId;

        public event EventHandler<EventArgsT<List<Image>>> Processed;

        public PhotoHandler(int id)
        {
            queueId = id;
        }

        public void AddFiles(List<Image> files)
        {
        }

        public void ClearFiles()
        {
        }

        public void Start(Settings settings)
        {
            // Only a picture with more than 100 bytes of data is forwarded; otherwise Start raises
            // no event.
            if(settings.Image != null && settings.Image.Data != null && settings.Image.Data.Length > 100) 
                this.onProcessed(new List<Image>() { settings.Image });
        }

        public void Stop()
        {
        }
        internal void onProcessed(List<Image> images)
        {
            if (images.Count == 0) return;
            Processed?.Invoke(this, new EventArgsT<List<Image>>(images));
        }
    }
}
