namespace Zalnetra.Download.Web
{
	/// <summary>
	/// Delegates to trigger an event when download has finished or timeout ocurred.
	/// </summary>
	public delegate void DownloadItemHandler(DownloadItem downloadItem, bool abort);
}
