/*
 * Contract VastServer uses to start, stop, feed and clear each handler.
 */
using System.Collections.Generic;

namespace ImageServer.Classes
{
    public interface IImageHandler
    {
        void Start(Settings settings);
        void Stop();
        void AddFiles(List<Image> files);
        void ClearFiles();
    }
}
