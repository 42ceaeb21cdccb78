using System;

namespace Zalnetra.Download.Web
{
    /// <summary>
    /// Delegate to send data to window
    /// </summary>
    public delegate void DownloadProgressHandler(int bytesRead, int totalBytes, DownloadItem dli, double bitrate, bool updateGUI);
}
