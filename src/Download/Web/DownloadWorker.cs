/*
 * Downloads one item on the thread that calls webDownload. It creates the item's folder, streams
 * the response into the target file in 64 KB chunks and raises downloadProgressChanged after each
 * chunk. It ends by raising downloadFinished. Cancellation is noticed by polling the item's status
 * between reads.
 */
using System;
using System.IO;
using System.Net;

namespace Zalnetra.Download.Web
{
    /// <summary>
    /// Fetches one download item's address into its folder, reporting progress as it reads and
    /// ending with downloadFinished: abort is true when the item was cancelled or the fetch failed.
    /// </summary>
    internal class DownloadWorker
    {
        private DownloadItem item;

        public event AbortDownloadHandler downloadFinished;
        public event DownloadProgressHandler downloadProgressChanged;

        public DownloadWorker(DownloadItem item)
        {
            this.item = item;
        }

        public void webDownload()
        {
            bool aborted = false;
            string path = Path.Combine(item.GetDirectory(), item.GetFileName());
            try
            {
                Directory.CreateDirectory(item.GetDirectory());
                WebRequest request = WebRequest.Create(item.GetUrl());
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(path, FileMode.Create))
                {
                    // When the server sends no length, ContentLength is -1, so total stays -1 in
                    // every progress call until the final one.
                    int total = (int)response.ContentLength;
                    byte[] buffer = new byte[65536];
                    int done = 0;
                    DateTime start = DateTime.Now;
                    DateTime lastRefresh = DateTime.MinValue;
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // The status is checked after a read, so on cancellation the chunk just
                        // read is dropped, and the part already written stays in the file.
                        if (item.GetStatus() == "Cancelled")
                        {
                            // Closing the response would first read it to its end.
                            request.Abort();
                            aborted = true;
                            break;
                        }
                        output.Write(buffer, 0, read);
                        done += read;
                        double seconds = (DateTime.Now - start).TotalSeconds;
                        double bytesPerSecond = seconds > 0 ? done / seconds : 0;
                        // The first chunk always refreshes because lastRefresh starts at MinValue.
                        // After that, refresh is true at most once per 500 ms, while progress is
                        // still raised for every chunk.
                        bool refresh = (DateTime.Now - lastRefresh).TotalMilliseconds >= 500;
                        if (refresh)
                            lastRefresh = DateTime.Now;
                        downloadProgressChanged(done, total, item, bytesPerSecond, refresh);
                    }
                    if (!aborted)
                    {
                        // The 1 ms floor avoids dividing by zero. The final call passes done as
                        // both the count and the total, so it carries a full total even when the
                        // length was unknown.
                        double elapsed = Math.Max((DateTime.Now - start).TotalSeconds, 0.001);
                        downloadProgressChanged(done, done, item, done / elapsed, true);
                        // Example: 1,536,000 bytes gives 1536.0 and the text "1,536.0 KB", while
                        // 500 bytes gives "0.5 KB".
                        item.setDownloadTotalExpectedBytes(((double)done / 1000).ToString("#,###,##0.0") + " KB");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here, including one thrown by a progress handler. The error
                // text goes to statusText, which GetStatus shows only while no controller mark has
                // been set.
                aborted = true;
                item.setDownloadStatusText("Error: " + ex.Message);
            }
            downloadFinished(item, aborted);
        }
    }
}
