/*
 * A shop screen that opens ShopContentsManager on active_tab and routes purchases. A tap marks a
 * purchase as started. TouchPurchaseButton then either starts the purchase with OnPurchaseFinish
 * as its finish callback, or shows the error and ends the purchase. OnPurchaseFinish refreshes the
 * list and ends the purchase. The purchasing state is also cleared on start and on destroy.
 */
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
		/// <summary>
		/// GbShop shares GoldenBall's value, so the two compare equal.
		/// </summary>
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
		// Clears any purchasing state left over from before this screen.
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
		// Taps made while the screen is changing are ignored.
		if (SequenceManager.Instance.IsChanging())
			return;

		string str_error = shopContentsManager.CheckPurchaseError(item);
		if (string.IsNullOrEmpty(str_error))
		{
			// The finish callback is set on the shared PurchaseManager before each purchase, so
			// this screen receives the result.
			PurchaseManager.Instance.onPurchaseFinish = OnPurchaseFinish;
			shopContentsManager.Purchase(item);
		}
		else
		{
			// アラートを出す
			GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, -10), this);
			obj.GetComponent<ui_popup_message>().message.text = str_error;
			obj.GetComponent<ResizePopup>().SizeToFit();
			ShopContentsManager.EndPurchaseing();
		}
	}

	void OnPurchaseFinish()
	{
		shopContentsManager.Refresh();
		ShopContentsManager.EndPurchaseing();
	}
}
