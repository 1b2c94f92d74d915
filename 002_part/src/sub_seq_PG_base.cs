//
// PG基底.
//
using UnityEngine;

/// <summary>
/// Drives the phase sequence appear → contents → disappear → ALL_OVER. When the sequence ends it
/// sends "OnNext" to message_receiver.
/// </summary>
public class sub_seq_PG_base : MonoBehaviour {

	// ----------------------------------------
	// public.

	// 状態.
	public enum E_MODE {
		NONE = 0,

		ANDER_APPEAR,			// 追加表示中.

		PLAYING_CONTENTS,		// コンテンツの再生.

		ANDER_DISAPPEAR,		// 追加非表示中.
		ALL_OVER,				// 全てが終了.
	};


	// メッセージ送信用ゲームオブジェクト.
	protected GameObject message_receiver;

	// タイマーフラグ.
	public bool is_use_timer = true;

	public float timer_interval = 1.5f;

	// 現在の状態.
	public E_MODE mode;

	// コンテンツ処理中タイマー.
	private bool is_timer_start = false;
	private float content_timer = 0;

	protected int	tween_count_a = 0;		// tweenの数.

	// Use this for initialization.
	virtual protected void Start()
	{
		content_timer = 0;
		is_timer_start = false;
	}

	// Update is called once per frame.
	virtual protected void Update()
	{
		if (is_use_timer) {
			if (is_timer_start) {
				content_timer += Time.deltaTime;
				// The contents phase lasts timer_interval seconds (1.5 by default) and then moves
				// straight to disappear. When is_use_timer is false a subclass has to end it.
				if (timer_interval <= content_timer) {
					content_timer = 0;
					is_timer_start = false;
					OnFinishContents();
				}
			}
		}
	}

	/// <summary>
	/// 追加表示終了.
	/// </summary>
	virtual public void OnFinishedAppearTween()
	{
		if (E_MODE.ANDER_APPEAR != mode) {
			return;
		}
		tween_count_a--;
		// Using <= rather than == keeps extra callbacks from leaving the counter stuck below zero.
		if (0 >= tween_count_a) {
			OnFinishAppear();
		}
	}

	/// <summary>
	/// 状態を返す.
	/// </summary>
	/// <returns></returns>
	virtual public E_MODE GetMode()
	{
		return mode;
	}

	/// <summary>
	/// 表示開始.
	/// </summary>
	virtual public void StartAppear()
	{
		mode = E_MODE.ANDER_APPEAR;
	}

	/// <summary>
	/// 強制表示.
	/// </summary>
	virtual public void FixAppear()
	{
		OnFinishAppear();
	}

	/// <summary>
	/// 表示完了.
	/// </summary>
	protected void OnFinishAppear()
	{
		// The counter is cleared so that late tween callbacks after a forced finish do not trigger
		// a second OnFinishAppear.
		tween_count_a = 0;
		StartContents();
	}

	/// <summary>
	/// コンテンツ開始.
	/// </summary>
	virtual public void StartContents()
	{
		mode = E_MODE.PLAYING_CONTENTS;

		if (is_use_timer) {
			is_timer_start = true;
		}
	}

	/// <summary>
	/// コンテンツ完了.
	/// </summary>
	protected void OnFinishContents()
	{
		StartDisAppear();
	}

	/// <summary>
	/// 非表示開始
	/// </summary>
	virtual public void StartDisAppear()
	{
		mode = E_MODE.ANDER_DISAPPEAR;
	}

	/// <summary>
	/// 非表示完了.
	/// </summary>
	protected void OnFinishDisAppear()
	{
		mode = E_MODE.ALL_OVER;

		if (null != message_receiver) {
			// SendMessage reaches every component on the receiver that has an OnNext method.
			message_receiver.SendMessage("OnNext");
		}
	}
}
