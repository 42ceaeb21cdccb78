/*
 * Keeps an ordered list of VideoFile entries; AddItem creates each one, and GetItem and RemoveItem
 * reach them by position.
 */
using System.Collections;

namespace Zalnetra.Library.Video
{
	internal class DownloadQueue
	{
		private ArrayList downloadItems;

		public DownloadQueue()
		{
			this.downloadItems = new ArrayList();
		}

		public bool IsEmpty()
		{
			if( this.downloadItems.Count > 0 )
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public VideoFile GetItem( int listIndex)
		{
			return (VideoFile)this.downloadItems[listIndex];
		}

		public VideoFile AddItem(string fileConfigNode, string downloadUrl, string downloadPath, string outputFormat)
		{
			VideoFile newDownloadListItem = new VideoFile( fileConfigNode, downloadUrl, downloadPath, outputFormat);
			this.downloadItems.Add( newDownloadListItem);
			return newDownloadListItem;
		}

		/// <summary>
		/// Removing an item shifts every later index down by one, so positions held by callers go
		/// stale; an out-of-range index throws.
		/// </summary>
		public void RemoveItem( int itemPosition)
		{
			this.downloadItems.RemoveAt( itemPosition);
		}
	}
}
