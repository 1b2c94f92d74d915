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
		Assert.True(EngineLoop.RunUntil(() => listener.IsInitFinished, 10));
		Assert.True(listener.IsInitSucceeded);
		pm.requestProductData(new[] { "gb_120" });
		Assert.True(EngineLoop.RunUntil(() => listener.IsReadyToPurchase, 10));

		bool finished = false;
		pm.onPurchaseFinish = () => finished = true;
		pm.Purchase(new LdbShop.ShopItem { product_id = "gb_120", shop_addition_id = -1 });

		Assert.True(EngineLoop.RunUntil(() => shop.GetComponentInChildren<ui_popup_message>() != null, 30));
		EngineLoop.RunFrames(30);
		ui_popup_message shown = shop.GetComponentInChildren<ui_popup_message>();
		Assert.Equal("purchase failed", shown.message.text);
		Assert.Single(shop.GetComponentsInChildren<SeqPopup>());
		Assert.True(listener.IsReadyToPurchase);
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
		pm.Purchase(new LdbShop.ShopItem { product_id = "gb_120", shop_addition_id = second });

		LdbKeyValue keys = ldb.GetTable<LdbKeyValue>();
		Assert.Equal(kept ?? keys.NO_VALUE, keys.SelectValue("payment_addition_id_key"));
	}
}
