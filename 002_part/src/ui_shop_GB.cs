using UnityEngine;

/// <summary>
/// ゴールデンボール/プレミアムパス購入画面. 開くタブは active_tab で決まる
/// </summary>
public class ui_shop_GB : SeqBase
{
	public enum ShopType
	{
		GoldenBall,
		MemberShip,
		GbShop = GoldenBall,	// ゴールデンボール購入ポップアップ用の呼び名
	}

	/// <summary>
	/// 次に開くタブ. 画面を出るとゴールデンボールに戻る
	/// </summary>
	public static ShopType active_tab = ShopType.GoldenBall;

	public ShopContentsManager shopContentsManager;

	void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		back_sequence = "back";
	}

	void Start()
	{
		ShopContentsManager.EndPurchaseing();
		shopContentsManager.onTapPurchaseButton = ShopContentsManager.StartPurchaseing;
		shopContentsManager.onPurchase = TouchPurchaseButton;
		shopContentsManager.Init(active_tab, true);
	}

	void OnDestroy()
	{
		active_tab = ShopType.GoldenBall;
		ShopContentsManager.EndPurchaseing();
	}

	void TouchPurchaseButton(LdbShop.ShopItem item)
	{
		if (SequenceManager.Instance.IsChanging())
			return;

		if (string.IsNullOrEmpty(shopContentsManager.CheckPurchaseError(item)))
		{
			PurchaseManager.Instance.onPurchaseFinish = OnPurchaseFinish;
			shopContentsManager.Purchase(item);
		}
		else
		{
			ShopContentsManager.EndPurchaseing();
		}
	}

	void OnPurchaseFinish()
	{
		shopContentsManager.Refresh();
		ShopContentsManager.EndPurchaseing();
	}
}
