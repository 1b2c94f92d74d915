/*
 * Turns a press held past 0.35 seconds of real time, with little drag, into one SendMessage call
 * on a receiver object, and stores the send time in a static field that every instance shares.
 * NGUI's OnPress starts the timer and resets the drag total, and OnDrag adds to that total. Update
 * checks the hold time each frame and fires at most once per press. Init fills the receiver and
 * function name only where they are still empty, and can add a collider.
 */
using UnityEngine;

/// <summary>
/// 空のベンチスロット用のタッチ判定スクリプト.
/// </summary>
public class EmptyBenchColliderSimple : MonoBehaviour
{
	private const bool IS_AUTO_CLICK = true;
	/// <summary>PressでDragとかタップとか判定しだす秒数.</summary>
	private const float TAP_START_HOLD_SEC = 0.35f;
	/// <summary>ドラッグ判定距離.</summary>
	private const float DRAG_START_DISTANCE = 0.3f;
	/// <summary>PressとDragを区別するため.</summary>
	protected bool is_dragging = false;

	/// <summary> 長押し</summary>
	protected bool is_long_tapped = false;
	/// <summary>送信する先のオブジェクト. </summary>
	public GameObject message_receiver = null;
	/// <summary>コライダーの前後位置（負の値のときに適用）.</summary>
	public float collider_z = 0f;
	/// <summary>コライダー.</summary>
	private BoxCollider box_collider = null;
	/// <summary>クリックして送信した時刻.</summary>
	public static float click_time = 0f;
	/// <summary>クリック可能状態.</summary>
	public bool is_clickable = true;
	/// <summary>メッセージレシーバのクリック関数名. </summary>
	public string click_message_receiver_func_name = string.Empty;
	/// <summary>ドラッグによる移動距離.</summary>
	private float drag_distance = 0.0f;
	/// <summary>Press開始時刻.</summary>
	private float press_start_sec = 0.0f;
	/// <summary>Pressを判定しだしたかどうか.</summary>
	private bool is_pressing_base = false;
	/// <summary>
	/// 毎フレーム更新.
	/// </summary>
	protected virtual void Update()
	{
		// The collider's depth is rewritten every frame while collider_z is negative; zero or a
		// positive value leaves it untouched.
		if( null != this.box_collider && 0f > this.collider_z )
		{
			Vector3 center = this.box_collider.center;
			center.z = this.collider_z;
			this.box_collider.center = center;
		}

		// Example: a press at 10.00 s passes this check on the first frame after 10.35 s, such as
		// 10.36 s. A release before that clears is_pressing_base, so nothing is sent.
		if(this.is_pressing_base == true && TAP_START_HOLD_SEC < Time.realtimeSinceStartup - this.press_start_sec)
		{
			// The summed drag must stay under 0.3, or the hold ends without a send.
			if(this.is_dragging == false && DRAG_START_DISTANCE > this.drag_distance)
			{
				if( null != this.message_receiver && false == string.IsNullOrEmpty( this.click_message_receiver_func_name ) )
				{
					EmptyBenchColliderSimple.click_time = Time.realtimeSinceStartup;
					this.message_receiver.SendMessage( this.click_message_receiver_func_name );
				}
				// This is set even when no receiver or function name is available.
				this.is_long_tapped = true;
			}
			
			// Cleared on both branches, so one press can fire at most once.
			this.is_pressing_base = false;
		}
	}
	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="_message_receiver">メッセージレシーバ.</param>
	public void Init( GameObject _message_receiver, bool _is_clickable, string _click_message_receiver_func_name, bool _make_collider )
	{
		// Receiver and function name values that are already set take precedence over the
		// arguments.
		if(  null == this.message_receiver )
		{
			this.message_receiver = _message_receiver;
		}
		if( true == string.IsNullOrEmpty( this.click_message_receiver_func_name ) )
		{
			this.click_message_receiver_func_name = _click_message_receiver_func_name;
		}
		
		this.is_clickable = _is_clickable;
		if( _make_collider )
		{
			// When no collider is requested, box_collider keeps its previous value and only a
			// non-null collider gets the z override.
			this.box_collider = NGUITools.AddWidgetCollider( this.gameObject );
			if( null != this.box_collider )
			{
				if( false == this.is_clickable )
				{
					this.box_collider.enabled = false;	// クリック不可能枠にはコライダー不要だから感知しない
				}
				else
				{
					this.box_collider.enabled = true;
				}
				if( 0f > this.collider_z )
				{
					Vector3 center = this.box_collider.center;
					center.z = this.collider_z;
					this.box_collider.center = center;
				}
			}
		}


		this.drag_distance = 0;
		
		UIButtonColorInChildren color = this.gameObject.GetComponent<UIButtonColorInChildren>();
		// Only clickable slots get the colour component, and it is added once.
		if( true == this.is_clickable && null == color )
		{
			this.gameObject.AddComponent<UIButtonColorInChildren>();
		}
	}
	/// <summary>
	/// ドラッグ時.
	/// </summary>
	/// <param name="delta"></param>
	protected virtual void OnDrag(Vector2 delta)
	{
		// Magnitudes are summed, so back-and-forth motion counts in full rather than as net
		// displacement.
		this.drag_distance += delta.magnitude;
	}
	/// <summary>
	/// プレス時.OnPressはドラッグ時も発火する.
	/// </summary>
	/// <param name="isPressed">押されているかどうか.</param>
	protected virtual void OnPress(bool isPressed)
	{
		// A disabled component ignores the press completely, including the drag reset.
		if(this.enabled == true)
		{
			if( true == this.is_clickable )
			{
				if(isPressed == true)
				{
					this.press_start_sec = Time.realtimeSinceStartup;
					this.is_pressing_base = true;
					this.is_long_tapped = false;	
			
				}
				else
				{
					this.is_pressing_base = false;
				}
			}
			this.is_dragging = false;
			// The drag total is reset on both press and release, so each press measures its own
			// drag.
			drag_distance = 0;
		}
	}
}
