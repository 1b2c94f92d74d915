/*
 * Tests the shop's purchase path: PurchaseManager drives the billing layer, PurchaseListener
 * reports when billing and product data are ready, and the outcome appears as a message popup.
 * GoogleIAB.testPurchasesSucceed is static state shared by every test here; it decides whether the
 * billing layer pays, so each test that sets it must reset it. A purchase may only start once the
 * listener reports IsReadyToPurchase, which needs billing initialised and then product data
 * requested.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

public class ShopTests
{
	[Fact]
	public void UnpaidPurchaseEndsInTheFailedPopup()
	{
		Scene.Fresh();
		// With billing set to fail, the purchase must end in TEXT_PURCHASE_FAILED and never reach
		// the payment step.
		GoogleIAB.testPurchasesSucceed = false;
		Scene.Ldb().createDatabase();

		// the scene's PurchaseManager with its popup prefabs
		PurchaseManager pm = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		pm.TEXT_PURCHASE_FAILED = "purchase failed";
		pm.connectingPopupPrefab = Scene.Prefab<SeqPopup>("ui_popup_connecting").gameObject;
		ui_popup_message message = Scene.Prefab<ui_popup_message>("ui_popup_message");
		message.message = Scene.Child(message.gameObject, "Message").AddComponent<UILabel>();
		message.gameObject.AddComponent<ResizePopup>().contents = new List<Transform>();
		pm.messagePopupPrefab = message.gameObject;

		// the shop screen holds the listener; it asks for the products once billing is up
		GameObject shop = new GameObject("ui_shop");
		PurchaseListener listener = shop.AddComponent<PurchaseListener>();
		// Billing start-up must finish and succeed before product data can be asked for; each wait
		// is capped in frames.
		Assert.True(EngineLoop.RunUntil(() => listener.IsInitFinished, 10));
		Assert.True(listener.IsInitSucceeded);
		pm.requestProductData(new[] { "gb_120" });
		Assert.True(EngineLoop.RunUntil(() => listener.IsReadyToPurchase, 10));

		bool finished = false;
		pm.onPurchaseFinish = () => finished = true;
		pm.Purchase(new LdbShop.ShopItem { product_id = "gb_120", shop_addition_id = -1 });

		// The first wait only sees the popup appear; the extra 30 frames let any late second popup
		// or state change show before the checks.
		Assert.True(EngineLoop.RunUntil(() => shop.GetComponentInChildren<ui_popup_message>() != null, 30));
		EngineLoop.RunFrames(30);
		ui_popup_message shown = shop.GetComponentInChildren<ui_popup_message>();
		Assert.Equal("purchase failed", shown.message.text);
		// Exactly one SeqPopup remains, so the connecting popup has closed and only the failure
		// message stays.
		Assert.Single(shop.GetComponentsInChildren<SeqPopup>());
		Assert.True(listener.IsReadyToPurchase);
		// A failed purchase leaves the listener ready, holds no product, and never calls
		// onPurchaseFinish.
		Assert.False(listener.hadPurchaseProduct());
		Assert.False(finished);
	}

	// the shop addition id is kept in the key-value table for the payment step; a purchase without one removes it
	[Theory]
	[InlineData(42, -1, null)]
	[InlineData(42, 7, "7")]
	[InlineData(-1, 7, "7")]
	[InlineData(-1, -1, null)]
	public void PurchaseKeepsOnlyTheLastShopAdditionId(int first, int second, string kept)
	{
		Scene.Fresh();
		LDBManager ldb = Scene.Ldb();
		ldb.createDatabase();
		PurchaseManager pm = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		pm.Purchase(new LdbShop.ShopItem { product_id = "gb_120", shop_addition_id = first });
		// The second purchase decides what is kept: an id of -1 removes the stored one, any other
		// id replaces it.
		pm.Purchase(new LdbShop.ShopItem { product_id = "gb_120", shop_addition_id = second });

		LdbKeyValue keys = ldb.GetTable<LdbKeyValue>();
		// A missing key reads as the table's NO_VALUE, so a null in the test data stands for that.
		Assert.Equal(kept ?? keys.NO_VALUE, keys.SelectValue("payment_addition_id_key"));
	}

	// The golden-ball shop screen (ui_shop_GB) with its PurchaseListener and PurchaseManager, against the answers of
	// data/shop: one pack of 120 golden balls (gb_120).
	static ui_shop_GB Shop(int golden_balls)
	{
		TestServer.Answers("shop");
		Screens.Manager();
		LDBManager.Instance.GetTable<LdbUser>().SetGoldenBall(golden_balls);
		PurchaseManager pm = new GameObject("PurchaseManager").AddComponent<PurchaseManager>();
		pm.TEXT_PURCHASE_SUCCEEDED = "thank you";
		pm.TEXT_GB_IS_ALREADY_MAX = "GB already at max";
		pm.TEXT_GB_LIMIT_OVER = "{0} more GB at most";
		pm.connectingPopupPrefab = (GameObject)Resources.Load("Prefabs/UI_Popup/ui_popup_connecting");
		pm.messagePopupPrefab = (GameObject)Resources.Load("Prefabs/UI_Popup/ui_popup_message");
		ProductBanner banner = ((GameObject)Resources.Load("Prefabs/UI_Parts/Shop/ProductBanner")).AddComponent<ProductBanner>();
		Screens.Widgets(banner);
		banner.itemIconPrefab = Screens.ItemIcon();

		GameObject go = new GameObject("ui_shop_GB");
		// The object stays inactive until its components and fields are set, so their start-up
		// code sees the whole screen.
		go.SetActive(false);
		PurchaseListener listener = go.AddComponent<PurchaseListener>();
		ui_shop_GB shop = go.AddComponent<ui_shop_GB>();
		shop.shopContentsManager = Scene.Child(go, "Contents").AddComponent<ShopContentsManager>();
		Screens.Widgets(shop.shopContentsManager);
		go.SetActive(true);
		// Ready to purchase means the listener has finished billing start-up and the product
		// request for data/shop's pack.
		Assert.True(EngineLoop.RunUntil(() => listener.IsReadyToPurchase, 300));
		return shop;
	}

	[Fact]
	public void PaidPackAddsItsGoldenBallsToTheUser()
	{
		ui_shop_GB shop = Shop(100);
		// Paying is switched on only around the tap, and the finally block resets it so later
		// tests get failing purchases.
		GoogleIAB.testPurchasesSucceed = true;
		try {
			shop.GetComponentInChildren<ProductBanner>().SendMessage("TouchPurchaseButton");
			Assert.True(EngineLoop.RunUntil(() => Screens.Messages().Length > 0, 300));
		} finally {
			GoogleIAB.testPurchasesSucceed = false;
		}
		Assert.Equal(new[] { "thank you" }, Screens.Messages());
		Assert.Equal("gb_120", NetworkManager.Instance.GetCmd<LdbPayment.NwCmdPayment>().Params["product_id"].ToString());
		// The expected balance is the one the payment answer of data/shop leaves, checked against
		// the table after the popup shows.
		Assert.Equal(1220, LDBManager.Instance.GetTable<LdbUser>().Golden_ball);
	}

	// A tap that CheckPurchaseError refuses (golden balls at their cap, or the pack would pass it) shows why, and
	// nothing is bought.
	[Theory]
	[InlineData(99999, "GB already at max")]
	[InlineData(99950, "49 more GB at most")]
	public void RefusedTapShowsWhy(int golden_balls, string shown)
	{
		ui_shop_GB shop = Shop(golden_balls);
		shop.GetComponentInChildren<ProductBanner>().SendMessage("TouchPurchaseButton");
		Assert.True(EngineLoop.RunUntil(() => Screens.Messages().Length > 0, 300));
		Assert.Equal(new[] { shown }, Screens.Messages());
		// A refused tap must leave no purchase in progress and the user's golden balls unchanged.
		Assert.False(ShopContentsManager.IsPurchaseing());
		Assert.Equal(golden_balls, LDBManager.Instance.GetTable<LdbUser>().Golden_ball);
	}

	// A medal shop answer with no payload (an empty array) empties the list and leaves no banner or information.
	[Fact]
	public void EmptyMedalShopAnswerLeavesNoShopAndNoBanner()
	{
		// No answer set is loaded, so only the MedalShop answer written next is served.
		TestServer.Answers(null);
		TestServer.Write("MedalShop", "{\"result\":0,\"data\":[]}");
		Scene.Fresh();
		Scene.Ldb();
		Scene.Net();
		LdbMedalShop table = LDBManager.Instance.GetTable<LdbMedalShop>();
		// banner_id starts at 7, so reading -1 afterwards shows the empty answer reset it.
		table.banner_id = 7;
		NwCmdMedalShop cmd = new NwCmdMedalShop();
		cmd.ExecCmd();

		Assert.True(Scene.Done(cmd));
		Assert.Empty(table.medal_shop_list);
		Assert.Equal(-1, table.banner_id);
	}
}
