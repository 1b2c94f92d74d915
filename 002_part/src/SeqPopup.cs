/*
 * Manages a popup window that scales in when opened, shrinks and spins out when closed, and then
 * destroys itself. A popup opens under a sequence screen, under another popup, or with no parent,
 * and it registers with whichever parent it has. While a popup has children, its hardware back key
 * is disabled, and the previous setting comes back when the last child closes. Start adds a
 * collision mask next to the popup and hides the clipped panels, which the open tween fades back
 * in. The Escape key runs a one-shot handler and/or requests back_sequence, and that request
 * closes the popup.
 */
using UnityEngine;
using System.Collections;

public class SeqPopup : MonoBehaviour {

	/// <summary>
	/// Set by OpenPopupFromSeqBase. OnDestroy notifies this parent first and notifies pp_parent
	/// only when this is null.
	/// </summary>
	private	SeqBase			seq_base		= null;				// 親の SeqBase
	private SeqPopup		pp_parent		= null;				// さらに親の SeqPopup

	/// <summary>
	/// Created in Start as a sibling under the popup's parent, so destroying the popup does not
	/// remove it. OnDestroy removes it explicitly, and _setLayer waits for it to exist.
	/// </summary>
	protected	GameObject		go_collision_mask;
	private		UIPanel[]		panels;
	protected	bool			is_opened;
	protected	bool			is_closed;
	protected	bool			is_closing;

	protected delegate void OnBackButton();
	protected OnBackButton	on_back_button		= null;
	protected string 		back_sequence		= string.Empty;
	protected bool			canReturnByHWButton	= true;

	/// <summary>
	/// Holds the back-key flag as it was before the first child opened. RemoveChild restores it
	/// when child_num returns to zero.
	/// </summary>
	protected bool			canReturnByHWButton_temp	= true;	 // 自分の子のポップアップが死ぬ際の攻防一体用

	/// <summary>
	/// Incremented by AddChild and decremented by RemoveChild, which clamps it at zero.
	/// </summary>
	protected int			child_num	= 0;						// 自分の子のポップアップの数

	public bool IsClosing {
		get{ return is_closing; }
	}

	public bool IsOpened {
		get{ return is_opened; }
	}

	public SeqBase parent_sb {
		get { return seq_base; }
	}

	public SeqPopup parent_spp {
		get { return pp_parent; }
	}

	// コールバック設定用にpublic
	protected System.Action on_start_open 		= null;
	protected System.Action on_finish_open 		= null;
	protected System.Action on_start_close 		= null;
	protected System.Action on_finish_close 	= null;

	public void SetStartOpenCallBack(System.Action _on_start_open)
	{
		this.on_start_open = _on_start_open;
	}

	public void SetFinishOpenCallBack(System.Action _on_finish_open)
	{
		this.on_finish_open = _on_finish_open;
	}

	public void SetStartCloseCallBack(System.Action _on_start_close)
	{
		this.on_start_close = _on_start_close;
	}

	public void SetFinishCloseCallBack(System.Action _on_finish_close)
	{
		this.on_finish_close = _on_finish_close;
	}

	// Use this for initialization
	protected virtual void Start () {
		is_opened = false;
		is_closed = false;
		is_closing = false;
		go_collision_mask = NGUITools.AddChild(this.transform.parent.gameObject, Resources.Load("Prefabs/UI_Popup/popup_collision_mask_panel") as GameObject);
		if (null != go_collision_mask) {
			// The mask keeps the popup's local position, offset by 0.1 along z.
			Vector3 pos = this.transform.localPosition;
			pos.z += 0.1f;
			go_collision_mask.transform.localPosition = pos;
		}
		panels = gameObject.GetComponentsInChildren<UIPanel> ();
		foreach (UIPanel p in panels) {
			// Only clipped panels are hidden here. comp_open_eff fades these same panels to 1, and
			// StartCloseEffect fades them back to 0.
			if (UIPanel.ClippingOptions.None != p.clipping) {
				p.alpha = 0.0f;
			}
		}
	}

	protected void Update () {
		// Androidの「戻る」ボタンでの戻り処理
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// The key is ignored while a screen transition runs, while the flag is off (for
			// example while child popups are open), or when there is nothing to do.
			if (!SequenceManager.Instance.IsChanging ()) {
				if (!canReturnByHWButton)
					return;    // 「戻る」をここで防ぐ
				if (on_back_button == null && back_sequence == string.Empty)
					return;

				// 決定音出させるなら、ここで鳴らす
				if (0 <= on_press_hw_btn_se_id)
					SoundManager.Instance.PlaySE ((SoundManager.SeId)on_press_hw_btn_se_id);

				// 各自の戻り処理を呼び出し
				if (on_back_button != null) {
					on_back_button ();
					// The handler is cleared after one call so it fires once. back_sequence is
					// kept.
					on_back_button = null;
				}

				// 共通部分
				if (back_sequence != string.Empty) {
					// ChangeSequence also starts the close effect, so going back closes this
					// popup.
					ChangeSequence (back_sequence, false);
				}
			}
		}
	}

	/// <summary>
	/// Defaults to 51. A negative value makes the back key silent.
	/// </summary>
	protected int on_press_hw_btn_se_id = 51;	// 「戻る」ボタンで鳴らす SE の ID（負の値なら鳴らさない）

	protected virtual void OnDestroy(){
		if (null != go_collision_mask) {
			Destroy (go_collision_mask);
		}
		if (null != seq_base) {
			seq_base.RemoveChild ();
		}
		else if( null != pp_parent )
		{
			pp_parent.RemoveChild();
		}
	}

	/**
		親の SeqBase をセットして、オープン処理を開始
	*/
	public void OpenPopupFromSeqBase(SeqBase sb = null) {
		seq_base = sb;
		if (null != seq_base) {
			seq_base.AddChild ();
		}
		StartOpenEffect();
	}

	/**
		親の SeqPopup をセットして、オープン処理を開始
	*/
	public void OpenPopupFromPopup(SeqPopup pp) {
		pp_parent = pp;
		if (null != pp_parent) {
			pp_parent.AddChild ();
		}
		StartOpenEffect();
	}

	/**
		親の SeqBase か SeqPopup に対してシーケンス切り替えを依頼
	*/
	public bool ChangeSequence(string next, bool is_force = false) {
		bool ret = false;
		if (pp_parent) {
			ret = pp_parent.ChangeSequence (next, is_force);
		}
		else if( null != seq_base ){
			ret = SequenceManager.Instance.ChangeSequence (next, is_force);
		}
		StartCloseEffect();
		return ret;
	}

	/**
		外部から即死させる
	*/
	public void CloseImmediate() {
		// Skips the animation, but on_finish_close still runs before Destroy.
		comp_close_eff ();
	}

	/**
		外部から指定の演出でクローズさせる
	*/
	public void Close() {
		StartCloseEffect();
	}

	#region オープン＆クローズ演出用
	/**
		オープン演出の開始
	*/
	void StartOpenEffect() {
		// Starts at 0.1 scale and overshoots to 1 over 0.4 s with easeOutBack. iTween calls
		// comp_open_eff by its name string when done. on_start_open fires right away, not at the
		// end of the tween.
		gameObject.transform.localScale = new Vector3 (0.1f, 0.1f, 1.0f);
		float length = 0.4f;
		iTween.ScaleTo (gameObject, iTween.Hash (
			"x", 1, "y", 1, "islocal", true, "time", length, "easetype", iTween.EaseType.easeOutBack,
			"oncompletetarget", gameObject, "oncomplete", "comp_open_eff"));
		if (on_start_open != null) {
			on_start_open ();
		}
	}

	/**
		オープン演出の終了
	*/
	void comp_open_eff() {
		// panels is null if Start has not run yet.
		if (panels != null) {
			foreach (UIPanel p in panels) {
				if (UIPanel.ClippingOptions.None != p.clipping) {
					TweenAlpha.Begin (p.gameObject, 0.1f, 1.0f);
				}
			}
		}
		is_opened = true;
		if (on_finish_open != null) {
			on_finish_open ();
		}
	}

	/**
		クローズ演出の開始
	*/
	void StartCloseEffect() {
		// Shrinks to 0.03 scale while rotating 160 degrees, both over 0.25 s. Only the scale tween
		// carries the comp_close_eff completion.
		is_closing = true;
		float length = 0.25f;
		iTween.ScaleTo (gameObject, iTween.Hash (
			"x", 0.03f, "y", 0.03f, "islocal", true, "time", length, "easetype", iTween.EaseType.linear,
			"oncompletetarget", gameObject, "oncomplete", "comp_close_eff"));
		iTween.RotateTo (gameObject, iTween.Hash (
			"z", 160f, "islocal", true, "time", length, "easetype", iTween.EaseType.linear));
		if (panels != null) {
			foreach (UIPanel p in panels) {
				if (UIPanel.ClippingOptions.None != p.clipping) {
					TweenAlpha.Begin (p.gameObject, 0.1f, 0.0f);
				}
			}
		}
		if (on_start_close != null) {
			on_start_close ();
		}
	}

	/**
		クローズ演出の終了
	*/
	void comp_close_eff() {
		is_closed = true;
		is_closing = false;
		if (on_finish_close != null) {
			on_finish_close ();
		}
		Destroy (gameObject);
	}
	#endregion
	#region 戻るボタン可否フラグ操作
	// Androidの「戻る」ボタン操作可能フラグ設定
	public void EnableBackButton(){
		canReturnByHWButton = true;
	}

	public void DisableBackButton(){
		canReturnByHWButton = false;
	}

	// 一時避難
	public void EnableBackButtonTmp(){
		canReturnByHWButton_temp = true;
	}

	public void DisableBackButtonTmp(){
		canReturnByHWButton_temp = false;
	}

	// 「戻る」フラグ読みだし
	public bool IsBackButtonEnabled(){
		return canReturnByHWButton;
	}
	#endregion
	#region 子ポップアップの数 取得
	// 子ポップアップが生まれた場合と死んだ場合に呼んでもらうメソッド
	public void AddChild(){
		// The flag is saved only for the first child, so a second child cannot save the
		// already-disabled value. Example: flag true, child A opens (temp=true, flag false), child
		// B opens (temp stays true), B closes (count 1, still false), A closes (count 0, flag
		// true).
		if (child_num == 0) {
			canReturnByHWButton_temp = canReturnByHWButton; // 上書きされてまずいから子の数で制御
		}
		DisableBackButton ();
		child_num ++;
	}

	public void RemoveChild(){
		child_num --;
		if (child_num < 0)
			child_num = 0;
		
		if (child_num == 0){
			// 子が死んだから、一時避難していたものを元に戻してやる
			if (canReturnByHWButton_temp){
				EnableBackButton ();
			}
			else {
				DisableBackButton ();
			}
		}
	}
	#endregion
	#region レイヤー設定のためのコード
	/*
	*   レイヤー設定
	 */
	public void SetLayer(string layer_name)
	{
		// The name is converted by LayerMask.NameToLayer and the result is passed on unchanged.
		this.StartCoroutine("_setLayer", LayerMask.NameToLayer(layer_name));
	}
	public void SetLayer(int layer)
	{
		this.StartCoroutine("_setLayer", layer);
	}

	IEnumerator _setLayer(int layer)
	{
		NGUITools.SetLayer(this.gameObject, layer);

		// Waits frames until Start creates the mask. The mask is a sibling, so setting the layer
		// on this object's hierarchy does not reach it.
		while ( this.go_collision_mask == null )
			yield return null;

		NGUITools.SetLayer(this.go_collision_mask, layer);
	}
	#endregion
}
