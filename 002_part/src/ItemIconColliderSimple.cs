/*
 * Turns a held press on an item icon into a long-tap event. OnPress records when the press starts,
 * OnDrag adds up movement, and Update sends the configured message with item_id to
 * message_receiver once the hold passes TAP_START_HOLD_SEC with little movement. Init sets up the
 * item, the receiver and an optional collider, but keeps a receiver or function name already on
 * the component.
 */
using UnityEngine;

public class ItemIconColliderSimple : MonoBehaviour
{
	const	bool	IS_AUTO_CLICK		= true;
	const	float	TAP_START_HOLD_SEC	= 0.35f;
	const	float	DRAG_START_DISTANCE	= 0.3f;

	public int item_id = -1;
	public bool is_clickable = false;
	public string		click_message_receiver_func_name = string.Empty;
	protected bool is_dragging = false;
	protected bool is_long_tapped = false;
	public GameObject	message_receiver = null;
	public float collider_z = 0f;
	BoxCollider			box_collider = null;
	/// <summary>
	/// Static, so all icons share it; it holds the realtime of the last long-tap dispatch.
	/// </summary>
	public static float click_time = 0f;
	
	float	drag_distance		= 0f;
	float	press_start_sec		= 0f;
	bool	is_pressing_base	= false;
	
	protected virtual void Update()
	{
		// A negative collider_z is reapplied to the collider center every frame.
		if( null != box_collider && 0 > collider_z ) {
			Vector3 vCenter = box_collider.center;
			vCenter.z = collider_z;
			box_collider.center = vCenter;
		}
		
		if( is_pressing_base
		 && TAP_START_HOLD_SEC < Time.realtimeSinceStartup - press_start_sec ) {
			if( !is_dragging && DRAG_START_DISTANCE > drag_distance ) {
				// 누른상태에서 너무 아이템을 오래 들고있으면 아이템 상세 정보창이 뜬다.
				if( null != message_receiver && !string.IsNullOrEmpty( click_message_receiver_func_name ) ) {
					click_time = Time.realtimeSinceStartup;
					if( 0 <= item_id ) {
						message_receiver.SendMessage( click_message_receiver_func_name, item_id );
					}
				}
				// Set even when no message was sent.
				is_long_tapped = true;
			}
			
			// Cleared once the hold is handled, so the long tap fires only once per press.
			is_pressing_base = false;
		}
	}
	
	public void Init( int _item_id, GameObject _message_receiver, bool _is_clickable, string _click_message_receiver_func_name, bool _make_collider )
	{
		this.item_id = _item_id;
		if( null == message_receiver ) {
			message_receiver = _message_receiver;
		}
		if( string.IsNullOrEmpty( this.click_message_receiver_func_name ) ) {
			this.click_message_receiver_func_name = _click_message_receiver_func_name;
		}
		is_clickable = _is_clickable;

		if( true == _make_collider ) {
			// 아이템 아이콘에 콜라이더 설정
			box_collider = NGUITools.AddWidgetCollider( this.gameObject );
			if( null != box_collider ) {
				if( false == is_clickable ) {
					box_collider.enabled = false;
				}
				else {
					box_collider.enabled = true;
				}
				if( 0 > collider_z ) {
					Vector3 vCenter = box_collider.center;
					vCenter.z = collider_z;
					box_collider.center = vCenter;
				}
			}
		}

		drag_distance = 0f;
		
		UIButtonColorInChildren uiButtonColor = this.gameObject.GetComponent<UIButtonColorInChildren>();
		if( is_clickable && null == uiButtonColor ) {
			this.gameObject.AddComponent<UIButtonColorInChildren>();
		}
	}
	
	protected virtual void OnDrag( Vector2 delta )
	{
		// Sums path length rather than net displacement, so small wiggles in place still count
		// toward cancelling the long tap.
		drag_distance += delta.magnitude;
	}
	
	protected virtual void OnPress( bool isPressed )
	{
		if( this.enabled ) {
			if( is_clickable ) {
				if( isPressed ) {
					press_start_sec		= Time.realtimeSinceStartup;
					is_pressing_base	= true;
					is_long_tapped		= false;
				}
				else {
					is_pressing_base	= false;
				}
			}

			// Reset on both press and release, even for non-clickable icons, while the component
			// is enabled.
			is_dragging		= false;
			drag_distance	= 0f;
		}
	}
}
