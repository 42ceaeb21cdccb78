/*
 * Runs one download on a background thread and turns the worker's progress and completion events
 * into display text on the DownloadItem. The constructor wires both events to the private handlers
 * before starting the thread, so no event is raised before a handler is attached. Each handler
 * formats its values, writes them to the item and asks the AppController to refresh that item.
 */
using System;

using Zalnetra.Library.Video;
using Zalnetra.Core;

namespace Zalnetra.Download.Web
{
	internal class WebDownloader
	{
		private AppController zalnetra;

		public WebDownloader( AppController zalnetra, DownloadItem downloadItem)
		{
			this.zalnetra = zalnetra;

			DownloadWorker downloader = new DownloadWorker( downloadItem);
			downloader.downloadFinished += new AbortDownloadHandler( this.downloadFinished);
			downloader.downloadProgressChanged += new DownloadProgressHandler( this.downloadProgressChanged);

			// The thread runs the worker's webDownload with STA apartment state and is not kept in
			// a field.
			System.Threading.Thread downloadThread = new System.Threading.Thread( new System.Threading.ThreadStart( downloader.webDownload));
			downloadThread.SetApartmentState( System.Threading.ApartmentState.STA);
			downloadThread.Start();
		}

		private void downloadProgressChanged( int downloadTotal, int downloadTotalBytes, DownloadItem item, double cps, bool refresh)
		{
			double currentSize = (double)downloadTotal / (double)1000;
			item.setDownloadingProgressText( currentSize.ToString("#,###,##0.0") + " KB");
				
			cps = cps/1000;
			item.setDownloadSpeedText( cps.ToString("###,##0.00") + " KB/s");

			// A total of -1 means the size is unknown; then only the total text becomes Unknown,
			// and percent and time left keep their old text. Example: 250000 of 1000000 bytes at
			// 50000 B/s gives 250.0 KB of 1,000.0 KB, 25%, 50.00 KB/s and (1000-250)/50 = 15 s,
			// shown as 00:00:15.
			if(downloadTotalBytes != -1)
			{
				double finalSize = (double)downloadTotalBytes / (double)1000 ;
				item.setDownloadingTotalText( finalSize.ToString("#,###,##0.0") + " KB");
				item.setDownloadStatusText( "Downloading...");
				int downloadPercent = (int)((currentSize/finalSize)*100);
				item.setDownloadPercentText( downloadPercent.ToString() + "%");

				if( cps > 0 )
				{
					int timeleft = (int)((finalSize-currentSize)/cps);

					TimeSpan ts = new TimeSpan(0,0,timeleft);
					item.setDownloadTimeLeftText( ts.Hours.ToString("00") + ":" +ts.Minutes.ToString("00") + ":" +ts.Seconds.ToString("00") + "");
				}
				else
				{
					item.setDownloadTimeLeftText( "");
				}
			}
			else
			{
				item.setDownloadingTotalText( "Unknown");
			}

			// Only calls with refresh set push the item to the controller; the other calls just
			// change its text.
			if( refresh == true )
			{
				this.zalnetra.UpdateDownloadStatus( item);
			}
		}

		private void downloadFinished( DownloadItem item, bool error)
		{
			// On success the total text takes the item's expected byte count and the download
			// folder is opened; on error every progress field is cleared but the status text is
			// left as it was.
			if( error == false )
			{
				item.setDownloadingTotalText( item.getDownloadTotalExpectedBytes());
				item.setDownloadStatusText("Download Complete");
				item.setDownloadSpeedText( "");
				item.setDownloadTimeLeftText( "");

				this.zalnetra.UpdateDownloadStatus( item);
				this.zalnetra.OpenDownloadFolder( item);
			}
			else
			{
				item.setDownloadingTotalText( "");
				item.setDownloadingProgressText( "");
				item.setDownloadPercentText( "");
				item.setDownloadSpeedText( "");
				item.setDownloadTimeLeftText( "");

				this.zalnetra.UpdateDownloadStatus( item);
			}
		}
	}
}
