/*
 * Drives the five-button footer bar. It caches the drop shadow and the button objects, then greys
 * out, restores or highlights them as a group. On a touch it plays sounds, runs a one-shot
 * callback and asks SequenceManager to open the matching screen. A touch is accepted only when
 * four things hold: no sequence change is running, the current SeqBase allows its back button, the
 * target screen is not already open, and the previous touch has been released through the callback
 * registered with SequenceManager.
 */
using UnityEngine;

public class Footer : Singleton<Footer>
{
	//--------------------------------------------------------------
	/// <summary>
	/// ボタン押下時に呼ばれるdelegate(ボタン押下メソッド)
	/// </summary>
	public delegate void MethodOnClick();
	/// <summary>
	/// One-shot hook: TouchButton invokes it on the next accepted touch and then clears it, so a
	/// caller must set it again for each touch it wants to observe.
	/// </summary>
	public MethodOnClick methodOnClick;
	//--------------------------------------------------------------
	private const int INVALID = -1;
	/// <summary>
	/// Indices into buttons; the loops in Enabled and Disabled assume exactly these five slots, 0
	/// through 4.
	/// </summary>
	private const int HOME = 0;
	private const int PLAYER = 1;
	private const int GACHA = 2;
	private const int SHOP = 3;
	private const int ETC = 4;

	private GameObject shadow;
	private GameObject[] buttons = new GameObject[5];
	/// <summary>
	/// Cleared by TouchButton and set again only by BecomeTouchButton, so it blocks every footer
	/// touch between a transition request and SequenceManager calling back.
	/// </summary>
	private bool	canTouchButton = true;
	//--------------------------------------------------------------

	// Use this for initialization
	void Awake()
	{
		//--------------------------------------------------------------
		shadow = this.transform.Find("Anchor").Find("Panel").Find("Footer").Find("DropShadow").gameObject;
		// Each path is resolved under this object; Transform.Find returns null for a missing
		// child, so a renamed node makes the .gameObject access throw here in Awake.
		buttons[HOME] = this.transform.Find("Anchor").Find("Panel").Find("Footer").Find("Buttons").Find("HomeButton").gameObject;
		buttons[PLAYER] = this.transform.Find("Anchor").Find("Panel").Find("Footer").Find("Buttons").Find("PlayerButton").gameObject;
		buttons[GACHA] = this.transform.Find("Anchor").Find("Panel").Find("Footer").Find("Buttons").Find("GachaButton").gameObject;
		buttons[SHOP] = this.transform.Find("Anchor").Find("Panel").Find("Footer").Find("Buttons").Find("ShopButton").gameObject;
		buttons[ETC] = this.transform.Find("Anchor").Find("Panel").Find("Footer").Find("Buttons").Find("EtcButton").gameObject;
		//--------------------------------------------------------------
	}

	//--------------------------------------------------------------
	public void Enabled()
	{
		// Reset on each button clears its highlight, restores full colour and re-enables its
		// collider; the drop shadow is shown again alongside.
		for(int i=0; i<5; ++i)
			buttons[i].SendMessage("Reset");
		shadow.GetComponent<UISprite>().enabled = true;
	}
	//--------------------------------------------------------------
	public void Disabled()
	{
		// Grayout dims each button and disables its collider so it no longer receives touches; the
		// shadow is hidden to match.
		for(int i=0; i<5; ++i)
			buttons[i].SendMessage("Grayout");
		shadow.GetComponent<UISprite>().enabled = false;

	}
	//--------------------------------------------------------------
	public void Refresh()
	{
		// Only the gacha button receives SetInformation; SendMessage delivers it to any component
		// on that object that defines the method.
		buttons[GACHA].SendMessage("SetInformation");
	}
	//--------------------------------------------------------------
	public void HomeButtonIsActive()
	{
		// WasSelected highlights this button and sends Reset to the other four, so exactly one
		// highlight remains.
		buttons[HOME].SendMessage("WasSelected");
	}
	//--------------------------------------------------------------
	public void PlayerButtonIsActive()
	{
		buttons[PLAYER].SendMessage("WasSelected");
	}
	//--------------------------------------------------------------
	public void GachaButtonIsActive()
	{
		buttons[GACHA].SendMessage("WasSelected");
	}
	//--------------------------------------------------------------
	public void ShopButtonIsActive()
	{
		buttons[SHOP].SendMessage("WasSelected");
	}
	//--------------------------------------------------------------
	public void ETCButtonIsActive()
	{
		buttons[ETC].SendMessage("WasSelected");
	}
	//--------------------------------------------------------------
	public void PlayerIsFull()
	{
		// Trace: WasSelected turns the player highlight on, then Disabled sends Grayout to all
		// five, which turns every highlight off again, so the bar ends fully dimmed with no
		// highlight and all colliders off.
		buttons[PLAYER].SendMessage("WasSelected");
		Disabled();
	}
	//--------------------------------------------------------------
	/// <summary>
	/// ボタンタッチ時に共通で呼ばれるメソッド
	/// </summary>
	void TouchButton()
	{
		// サウンド再生
		SoundManager.Instance.PlayBGM(SoundManager.BgmId.Normal);
		// Reached only after CanTouchButton passed; the normal BGM is requested on every footer
		// touch together with the OK effect.
		SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);

		// デリゲートがあったら実行する
		if (methodOnClick != null) {
			methodOnClick();
			methodOnClick = null;	// 初期化
		}

		// シーケンス生成終了時にタッチ禁止を解除する
		canTouchButton = false;
		// Registering BecomeTouchButton here, before the caller runs ChangeSequence, is what later
		// lifts the lock; if SequenceManager never invokes the delegate, every footer button stays
		// refused.
		SequenceManager.Instance.DelegatePrevDestroied = this.BecomeTouchButton;
	}
	//--------------------------------------------------------------
	void TouchHomeButton()
	{
		// All five touch handlers follow the same order: guard, highlight, shared TouchButton
		// work, then the screen change, so the lock and callback are in place before the
		// transition starts.
		if (!CanTouchButton(HOME)) {
			return;
		}

		buttons[HOME].SendMessage("WasSelected");
		TouchButton();
		SequenceManager.Instance.ChangeSequence("ui_mypage", false, true);
	}
	//--------------------------------------------------------------
	void TouchPlayerButton()
	{
		if (!CanTouchButton(PLAYER)) {
			return;
		}

		buttons[PLAYER].SendMessage("WasSelected");
		TouchButton();
		SequenceManager.Instance.ChangeSequence("ui_player_top", false, true);
	}
	//--------------------------------------------------------------
	void TouchGachaButton()
	{
		if (!CanTouchButton(GACHA)) {
			return;
		}

		buttons[GACHA].SendMessage("WasSelected");
		TouchButton();
		SequenceManager.Instance.ChangeSequence("ui_gacha", false, true);
	}
	//--------------------------------------------------------------
	void TouchShopButton()
	{
		if (!CanTouchButton(SHOP)) {
			return;
		}

		buttons[SHOP].SendMessage("WasSelected");
		TouchButton();
		SequenceManager.Instance.ChangeSequence("ui_shop_top", false, true);
	}
	//--------------------------------------------------------------
	void TouchEtcButton()
	{
		if (!CanTouchButton(ETC)) {
			return;
		}

		buttons[ETC].SendMessage("WasSelected");
		TouchButton();
		SequenceManager.Instance.ChangeSequence("ui_etc_top", false, true);
	}
	//--------------------------------------------------------------
	bool CanTouchButton(int buttonKind)
	{
		// シーケンスを切り替え中はボタンタッチ不可
		if (SequenceManager.Instance.IsChanging()) {
			return false;
		}

		// 戻りボタンを表示してる時(維持してほしい時)はボタンタッチ不可
		SeqBase seqbase = transform.parent.GetComponentInChildren<SeqBase>();
		// GetComponentInChildren on the parent searches the parent and its active descendants, so
		// the first SeqBase found decides; with none present this check is skipped.
		if (seqbase != null && !seqbase.IsBackButtonEnabled()) {
			return false;
		}

		// シーケンスがボタンから飛ぶのにふさわしくない場合は除外する
		bool is_transition = false;
		// Maps the button to the name Unity gives an instantiated copy of that screen's prefab,
		// which is the prefab name plus "(Clone)".
		string dest_sequence = string.Empty;
		if (buttonKind == HOME) {
			dest_sequence = "ui_mypage(Clone)";
		}
		if (buttonKind == PLAYER) {
			dest_sequence = "ui_player_top(Clone)";
		}
		if (buttonKind == GACHA) {
			dest_sequence = "ui_gacha(Clone)";
		}
		if (buttonKind == SHOP) {
			dest_sequence = "ui_shop_top(Clone)";
		}
		if (buttonKind == ETC) {
			dest_sequence = "ui_etc_top(Clone)";
		}
		// GameObject.Find only sees active objects, so the touch is allowed when the destination
		// screen is not currently open; e.g. pressing Home while ui_mypage(Clone) exists returns
		// false.
		if (GameObject.Find(dest_sequence) == null) {
			is_transition = true;
		}
		// Both conditions are required: even when the target screen is absent, it cannot be opened
		// while canTouchButton is still false from an earlier touch.
		return canTouchButton && is_transition;
	}
	//--------------------------------------------------------------
	public void BecomeTouchButton(string tmp)
	{
		// シーケンス生成終了時に呼ばれる
		canTouchButton = true;
	}
	//--------------------------------------------------------------
	public void ResetToCollaboSpritesIfExpired()
	{
		// GetComponentsInChildren covers this object and its active descendants; each
		// CollaboSprite decides for itself whether to revert.
		CollaboSprite[] sprs = gameObject.GetComponentsInChildren<CollaboSprite>();
		foreach (CollaboSprite spr in sprs) {
			spr.ResetToOriginalIfExpired();
		}
	}
}
