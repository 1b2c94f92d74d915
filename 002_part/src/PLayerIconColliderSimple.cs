/*
 * Turns NGUI press and drag events on a player icon into one message sent by SendMessage to a
 * receiver object. One of the Init or ReInit overloads must run first: it stores either a master
 * ID or a managed ID (the other is set to -1), picks the receiver and handler name, and can add a
 * box collider. OnPress records when a press starts and OnDrag adds up movement. Update sends the
 * message once the press has been held past the hold threshold (or on the next frame when
 * no_long_tap is set) and movement stayed below the drag threshold. A release before then cancels
 * the press, so at most one message goes out per press.
 */
using UnityEngine;


// ドラッグ、長押しを考慮したプレイヤーアイコンのコライダー
public class PLayerIconColliderSimple : MonoBehaviour
{

	//  自動クリック時間を採用するか否か
	private const bool IS_AUTO_CLICK = true;
	/// <summary>
	/// Measured in real time, so a paused or scaled Time.timeScale does not lengthen or shorten the
	/// hold.
	/// </summary>
	private const float TAP_START_HOLD_SEC = 0.35f;			// 押してから処理を始めちゃうまでの時間
	/// <summary>
	/// Compared against the summed length of every OnDrag delta since the press began, in whatever
	/// units NGUI reports those deltas.
	/// </summary>
	private const float DRAG_START_DISTANCE = 0.30f;		// ドラッグ始めちゃうまでの移動量

    // master のIDを使う(mng の場合は使用不可)
    public int player_mst_id = -1;

	// managd のIDを使う(mst の場合は使用不可)
	public System.Int64 player_mng_id = -1;
	
	// イベントを受け取るハンドラ名
	public string click_message_receiver_func_name = string.Empty;

	// クリックできる状態か？
	public bool is_clickable = false;

	// ドラッグ中か？
	protected bool is_dragging = false;
	//自動クリック時間を採用した場合のドラッグ
	protected bool is_long_tapped = false;


	//1.5.2 update前の細かい仕様を維持するため
	private bool no_long_tap = false;

    // 関数を呼び出すオブジェクト
    public GameObject message_receiver = null;

    /// <summary>
    /// Used only when negative: zero or positive values leave the collider centre unchanged, both
    /// in Init and in Update.
    /// </summary>
    public float collider_z;

	/// <summary>
	/// Stays null until an Init or ReInit call is made with _make_collider true, and Update skips
	/// the z adjustment while it is null.
	/// </summary>
	BoxCollider box_collider = null;

	/// <summary>
	/// Static, so every icon shares it and it holds the real time of the most recent message sent
	/// by any instance.
	/// </summary>
	public static float click_time = 0.0f;

	// ドラッグ移動量
	private float drag_distance;

	// 押し始めた時刻
	private float press_start_sec;

	// 押されている最中か？
	private bool is_pressing_base;

    protected virtual void Update()
    {
        // Reapplied on every frame, so a collider_z changed after Init still reaches the collider.
        if (null != box_collider && 0.0f > collider_z)
        {
            Vector3 center = box_collider.center;
            center.z = collider_z;
            box_collider.center = center;
        }

		if(is_pressing_base){
			// Example: a press at 10.00 s and an Update at 10.36 s gives 0.36 > 0.35, so the click
			// fires. A release at 10.30 s clears is_pressing_base first, so nothing is sent. With
			// no_long_tap set, the first Update after the press fires without waiting.
			if(Time.realtimeSinceStartup - press_start_sec > TAP_START_HOLD_SEC|| no_long_tap){
				//もしドラッグ条件に当てはまらない場合は押したとみなす
				if(!is_dragging && drag_distance < DRAG_START_DISTANCE){
			        //クリック時の動作
			        if (null != message_receiver && !string.IsNullOrEmpty(click_message_receiver_func_name))
			        {
			            // Recorded only when a message is actually sent, not when the receiver or
			            // handler name is missing.
			            click_time = Time.realtimeSinceStartup;

			            // The master ID wins when both are zero or more. When both are negative,
			            // no message is sent, yet the press is still consumed below.
			            if (0 <= player_mst_id)
			            {
			                // マスタIDでメッセージ送信
			                message_receiver.SendMessage(click_message_receiver_func_name, player_mst_id);
			            }
			            else if (0 <= player_mng_id)
			            {
			            	// 管理IDでメッセージ送信
			            	message_receiver.SendMessage(click_message_receiver_func_name, player_mng_id);
			            }

			         }
			        // Set even when no message could be sent, as long as the press was not a drag.
			        is_long_tapped = true;	//非ドラッグの場合にのみ入れる
				}
				// Cleared whether or not the click fired, so a press that became a drag does not
				// fire later in the same hold.
				is_pressing_base = false;
			}
		}
    }



	/// <summary>
	/// The only overload that sets no_long_tap. The others leave it at whatever it already held.
	/// </summary>
	public void Init(int _player_mst_id,
	                 GameObject _message_receiver,
	                 bool _is_clickable,
	                 bool _no_long_tap,
	                 string _click_message_receiver_func_name,
	                 bool _make_collider)
	{
        // Stored first so that Update can choose between the two IDs by sign: the one set to -1 is
        // skipped.
        this.player_mst_id = _player_mst_id;
        this.player_mng_id = -1;
        this.no_long_tap = _no_long_tap;


		// Fills in the receiver only when none is set, so a value from the Inspector or an earlier
		// call is kept. Use ReInit with force_set_msg_rcv to replace it.
		if(null == message_receiver)
		{
			message_receiver = _message_receiver;
		}

        if (string.IsNullOrEmpty(click_message_receiver_func_name))
        {
            click_message_receiver_func_name = _click_message_receiver_func_name;
        }

		is_clickable = _is_clickable;

		// Each call with _make_collider true calls NGUITools.AddWidgetCollider again and keeps
		// whatever collider it returns.
		if(_make_collider)
		{
			box_collider = NGUITools.AddWidgetCollider(gameObject);
			
			if(null != box_collider)
			{
				// クリック不可能な時はコライダーを無効にする
				if(!is_clickable)
				{
					box_collider.enabled = false;
				}
				else
				{
					box_collider.enabled = true;
				}
				
				// Only a negative z is written into the centre. At zero or above, the collider
				// keeps the centre it was created with.
				if(0.0f > collider_z)
				{
					Vector3 center = box_collider.center;
					center.z = collider_z;
					
					box_collider.center = center;
				}
			}
		}

        // Discards any movement counted before initialisation so the next press starts from zero.
        drag_distance = 0.0f;

        //クリック対象要素に使用する色変更イベントを付与しておく
        UIButtonColorInChildren uibuttonColorInChildren = gameObject.GetComponent<UIButtonColorInChildren>();
        // Added only for clickable icons and never removed, so an icon later made non-clickable
        // keeps the component.
        if (is_clickable == true && uibuttonColorInChildren == null)
        {
            gameObject.AddComponent<UIButtonColorInChildren>();
        }
    }

    /// <summary>
    /// Same steps as the overload above but does not touch no_long_tap.
    /// </summary>
    public void Init(int _player_mst_id,
                     GameObject _message_receiver,
                     bool _is_clickable,
                     string _click_message_receiver_func_name,
                     bool _make_collider = true)
    {
        this.player_mst_id = _player_mst_id;
        this.player_mng_id = -1;


        if (null == message_receiver)
        {
            message_receiver = _message_receiver;
        }

        if (string.IsNullOrEmpty(click_message_receiver_func_name))
        {
            click_message_receiver_func_name = _click_message_receiver_func_name;
        }

        is_clickable = _is_clickable;

        if (_make_collider)
        {
            box_collider = NGUITools.AddWidgetCollider(gameObject);

            if (null != box_collider)
            {
                // クリック不可能な時はコライダーを無効にする
                if (!is_clickable)
                {
                    box_collider.enabled = false;
                }
                else
                {
                    box_collider.enabled = true;
                }

                if (0.0f > collider_z)
                {
                    Vector3 center = box_collider.center;
                    center.z = collider_z;

                    box_collider.center = center;
                }
            }
        }

        drag_distance = 0.0f;

        //クリック対象要素に使用する色変更イベントを付与しておく
        UIButtonColorInChildren uibuttonColorInChildren = gameObject.GetComponent<UIButtonColorInChildren>();
        if (is_clickable == true && uibuttonColorInChildren == null)
        {
            gameObject.AddComponent<UIButtonColorInChildren>();
        }
    }

    /// <summary>
    /// Managed-ID variant. Setting the master ID to -1 makes Update send the Int64 value instead.
    /// </summary>
    public void Init(System.Int64 _player_mng_id,
                     GameObject _message_receiver,
                     bool _is_clickable,
                     string _click_message_receiver_func_name,
                     bool _make_collider = true)
    {
        this.player_mng_id = _player_mng_id;
        this.player_mst_id = -1;


        if (null == message_receiver)
        {
            message_receiver = _message_receiver;
        }

        if (string.IsNullOrEmpty(click_message_receiver_func_name))
        {
            click_message_receiver_func_name = _click_message_receiver_func_name;
        }

        is_clickable = _is_clickable;

        if (_make_collider)
        {
            box_collider = NGUITools.AddWidgetCollider(gameObject);

            if (null != box_collider)
            {
                // クリック不可能な時はコライダーを無効にする
                if (!is_clickable)
                {
                    box_collider.enabled = false;
                }
                else
                {
                    box_collider.enabled = true;
                }

                if (0.0f > collider_z)
                {
                    Vector3 center = box_collider.center;
                    center.z = collider_z;

                    box_collider.center = center;
                }
            }
        }

        drag_distance = 0.0f;

        //クリック対象要素に使用する色変更イベントを付与しておく
        UIButtonColorInChildren uibuttonColorInChildren = gameObject.GetComponent<UIButtonColorInChildren>();
        if (is_clickable == true && uibuttonColorInChildren == null)
        {
            gameObject.AddComponent<UIButtonColorInChildren>();
        }
    }

    // アイコンごとにイベント生成時の再設定を行う。
    public void ReInit(int _player_mst_id,
                        GameObject _message_receiver,
                        bool _is_clickable,
                        string _click_message_receiver_func_name,
                        bool _make_collider,
						bool force_set_msg_rcv)
    {
        this.player_mst_id = _player_mst_id;
        this.player_mng_id = -1;

		// Overwrites both values before the fill-if-empty checks, so those checks only have an
		// effect when this flag is false.
		if(force_set_msg_rcv) {
			// 前回のアイコン用のメモリーが残っていたらマスクと背景が前と成ってしまうので、差し替え。
			this.message_receiver = _message_receiver;
            this.click_message_receiver_func_name = _click_message_receiver_func_name;
		}
		
		if (null == message_receiver)
        {
            message_receiver = _message_receiver;
        }

        if (string.IsNullOrEmpty(click_message_receiver_func_name))
        {
            click_message_receiver_func_name = _click_message_receiver_func_name;
        }

        is_clickable = _is_clickable;

        if (_make_collider)
        {
            box_collider = NGUITools.AddWidgetCollider(gameObject);

            if (null != box_collider)
            {
                // クリック不可能な時はコライダーを無効にする
                if (!is_clickable)
                {
                    box_collider.enabled = false;
                }
                else
                {
                    box_collider.enabled = true;
                }

                if (0.0f > collider_z)
                {
                    Vector3 center = box_collider.center;
                    center.z = collider_z;

                    box_collider.center = center;
                }
            }
        }

        drag_distance = 0.0f;

        //クリック対象要素に使用する色変更イベントを付与しておく
        UIButtonColorInChildren uibuttonColorInChildren = gameObject.GetComponent<UIButtonColorInChildren>();
        if (is_clickable == true && uibuttonColorInChildren == null)
        {
            gameObject.AddComponent<UIButtonColorInChildren>();
        }
    }

    /// <summary>
    /// Managed-ID counterpart of the ReInit above, with the same forced replacement and the same
    /// collider and colour setup.
    /// </summary>
    public void ReInit(System.Int64 _player_mng_id,
                        GameObject _message_receiver,
                        bool _is_clickable,
                        string _click_message_receiver_func_name,
                        bool _make_collider,
						bool force_set_msg_rcv)
    {
        this.player_mng_id = _player_mng_id;
        this.player_mst_id = -1;
		
		if(force_set_msg_rcv) {
			// 前回のアイコン用のメモリーが残っていたらマスクと背景が前と成ってしまうので、差し替え。
			this.message_receiver = _message_receiver;
            this.click_message_receiver_func_name = _click_message_receiver_func_name;
		}

        if (null == message_receiver)
        {
            message_receiver = _message_receiver;
        }

        if (string.IsNullOrEmpty(click_message_receiver_func_name))
        {
            click_message_receiver_func_name = _click_message_receiver_func_name;
        }

        is_clickable = _is_clickable;

        if (_make_collider)
        {
            box_collider = NGUITools.AddWidgetCollider(gameObject);

            if (null != box_collider)
            {
                // クリック不可能な時はコライダーを無効にする
                if (!is_clickable)
                {
                    box_collider.enabled = false;
                }
                else
                {
                    box_collider.enabled = true;
                }

                if (0.0f > collider_z)
                {
                    Vector3 center = box_collider.center;
                    center.z = collider_z;

                    box_collider.center = center;
                }
            }
        }

        drag_distance = 0.0f;

        //クリック対象要素に使用する色変更イベントを付与しておく
        UIButtonColorInChildren uibuttonColorInChildren = gameObject.GetComponent<UIButtonColorInChildren>();
        if (is_clickable == true && uibuttonColorInChildren == null)
        {
            gameObject.AddComponent<UIButtonColorInChildren>();
        }
    }

	/// <summary>
	/// Called by NGUI while the pointer moves with the button held.
	/// </summary>
	protected virtual void OnDrag(Vector2 delta)
	{
		// Adds path length, not net displacement. Deltas of 0.2 right then 0.2 left give 0.4,
		// which is past 0.30 even though the pointer is back where it began.
		drag_distance += delta.magnitude;
	}
	
	protected virtual void OnPress(bool isPressed)
	{
		// A disabled component ignores presses completely and leaves its drag and press state as
		// it was.
		if(this.enabled)
		{
			//-------------------------------------------------------------
			// クリック系
			//-------------------------------------------------------------
			if(is_clickable)
			{
				// 押し込まれた
				if(isPressed)
				{
                    // Uses the same real-time clock that Update compares against, so the two
                    // values are always on one timeline.
                    press_start_sec = Time.realtimeSinceStartup;
                    is_pressing_base = true;
					// Cleared at each new press so that it only reflects the current hold.
					is_long_tapped = false;
				}
				else
				{
					//◇ドラッグしちゃった時はこっちから抜けてくる
					is_pressing_base = false;
				}
			}
			
			
			//-------------------------------------------------------------
			// 状態のクリア
			//-------------------------------------------------------------
			is_dragging = false;

			// Reset on both press and release, so the movement checked in Update counts only from
			// the current press.
			drag_distance = 0.0f;
		}
	}

}
