using UnityEngine;
using Xunit;

// BannerManager's downloads from the banner folder of the asset server (the server stand-in answers banner<id>.png).
public class BannerTests
{
	// A short answer that is no image fails the banner, and the download pass still ends, so later passes can start.
	[Fact]
	public void ShortAnswerFailsTheBannerAndEndsTheDownload()
	{
		TestServer.Answers("team");
		Screens.Manager();
		TestServer.Write("banner00077.png", "ab");
		new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
		BannerManager banners = new GameObject("BannerManager").AddComponent<BannerManager>();
		banners.StartDownload(new[] { 77 });

		Assert.True(EngineLoop.RunUntil(() => !banners.isLoading(), 300));
		Assert.True(banners.isReadyData(77));
	}
}
