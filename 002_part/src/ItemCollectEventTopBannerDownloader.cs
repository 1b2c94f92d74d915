/// <summary>
/// Supplies the event's top banner id to the base downloader.
/// </summary>
public class ItemCollectEventTopBannerDownloader : BannerImageDownloader {

	protected override int GetBannerId() {
		return LDBManager.Instance.GetTable< LdbEventCollection >().banner_id;
	}

}
