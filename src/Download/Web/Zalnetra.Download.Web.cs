/*
 * Declares delegate types for download callbacks: one to abort a download item, one to report
 * bytes read, total bytes and bitrate.
 */
using System.Resources;
using System.Windows.Forms;
using Zalnetra.Download.Web;
namespace Zalnetra.Download.Web
{
	public delegate void AbortDownloadHandler(DownloadItem downloadItem, bool abort);
	public delegate void DownloadProgressHandler(int bytesRead, int totalBytes, DownloadItem dli, double bitrate, bool updateGUI);
}
