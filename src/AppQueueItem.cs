/// <summary>
/// One promo image waiting to be downloaded: its address and its cache key.
/// </summary>
public class AppQueueItem
{
	public string url;
	public string key;
}
