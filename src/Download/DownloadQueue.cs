/*
 * Keeps DownloadItem objects in an ArrayList in the order AddItem creates them. Callers read and
 * remove items by position and find a position with IndexOf, which compares items through
 * IsSameItem.
 */
using System.Windows.Forms;

namespace Zalnetra.Download {
	class DownloadQueue{
		private System.Collections.ArrayList queueItems;
		public DownloadQueue(){
			this.queueItems = new System.Collections.ArrayList();
		}

		public bool IsEmpty(){
			if (this.queueItems.Count > 0) {
				return false;
			}
			return true;
		}

		public DownloadItem GetItem(int index) {
			return ((DownloadItem)this.queueItems[index]);
		}

		public int IndexOf(DownloadItem currentItem){
			for (int i = 0; i < this.queueItems.Count; i++) {
				DownloadItem compareToItem = (DownloadItem)this.queueItems[i];
				// The first match wins, so of two equal items only the lower index is returned; -1
				// means no match.
				if (currentItem.IsSameItem(compareToItem)) {
					return i;
				}
			}
			return -1;
		}

		public DownloadItem AddItem(string downloadPath, string videoFormat, string fileName) {
			DownloadItem download_item = new DownloadItem(downloadPath, videoFormat, fileName);
			this.queueItems.Add(download_item);
			return download_item;
		}

		public void RemoveItem(int index) {
			this.queueItems.RemoveAt(index);
		}
	}
}
