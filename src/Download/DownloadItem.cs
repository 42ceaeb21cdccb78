using System;
using System.IO;

namespace Zalnetra.Download
{
    /// <summary>
    /// One download: where it comes from, the folder and file it goes to, and the texts of its
    /// row in the download list. The getters are read in the list's column order: name, size,
    /// downloaded, status, percent done, speed, time left.
    /// </summary>
    public class DownloadItem
    {
        private string url;
        private string directory;
        private string fileName;
        private string totalText = "";
        private string progressText = "";
        private string statusText = "Queued";
        private volatile string mark;
        private string percentText = "";
        private string speedText = "";
        private string timeLeftText = "";
        private string totalExpectedBytes = "";

        /// <summary>
        /// The file is named after the title, with the extension of the address's file.
        /// </summary>
        public DownloadItem(string url, string directory, string title)
        {
            this.url = url;
            this.directory = directory;
            Uri address;
            string extension = Uri.TryCreate(url, UriKind.Absolute, out address) ? Path.GetExtension(address.AbsolutePath) : "";
            foreach (char c in Path.GetInvalidFileNameChars())
                title = title.Replace(c, '_');
            fileName = title.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? title : title + extension;
        }

        /// <summary>
        /// Items are told apart by identity: the same address may be queued twice.
        /// </summary>
        public bool IsSameAs(DownloadItem other)
        {
            return Object.ReferenceEquals(this, other);
        }

        public string GetUrl() { return url; }
        public string GetDirectory() { return directory; }
        public string GetFileName() { return fileName; }

        public string GetTitle() { return fileName; }
        public string GetSize() { return totalText; }
        public string GetDownloaded() { return progressText; }
        public string GetStatus() { return mark ?? statusText; }
        public string GetSpeed() { return percentText; }
        public string GetTimeRemaining() { return speedText; }
        public string GetSource() { return timeLeftText; }

        /// <summary>
        /// The controller's mark ("Cancelled") outlasts the texts the downloader keeps setting.
        /// </summary>
        public void SetStatus(string status) { mark = status; }
        public void setDownloadStatusText(string text) { statusText = text; }
        public void setDownloadingTotalText(string text) { totalText = text; }
        public void setDownloadingProgressText(string text) { progressText = text; }
        public void setDownloadPercentText(string text) { percentText = text; }
        public void setDownloadSpeedText(string text) { speedText = text; }
        public void setDownloadTimeLeftText(string text) { timeLeftText = text; }

        public string getDownloadTotalExpectedBytes() { return totalExpectedBytes; }
        public void setDownloadTotalExpectedBytes(string text) { totalExpectedBytes = text; }
    }
}
