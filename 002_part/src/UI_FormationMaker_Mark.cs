/*
 * A field marker for building a formation. Init places it and applies its role colour. A press
 * starts a timer that Update turns into dragging after the wait, and OnDrag then moves the marker
 * within the field. A release without dragging toggles the child popup list and makes this object
 * its event receiver. OnChangePosition sets the role and the sprite colour.
 */
using UnityEngine;

public class UI_FormationMaker_Mark : MonoBehaviour {

	private Vector3 field_size;
	public UI_formation_datas.E_ROLE selected_position = UI_formation_datas.E_ROLE.FW;
	/// <summary>
	/// Seconds a press must last before Update switches to dragging; shorter presses count as taps.
	/// </summary>
	private float drag_start_wait_time = 0.2f;
	private GameObject go_popup_list = null;
	private UISprite sp_mark = null;


	private float press_start_time;
	private bool is_waiting_drag_start;
	private bool is_dragging;
	private bool is_show_popup_list;

	void Awake () {
		{
			GameObject obj = null;
			Transform tr = transform.Find ("Popup List");
			if( null != tr ){
				go_popup_list = tr.gameObject;
			}

			if( null != go_popup_list ){
				go_popup_list.SetActive (false);
			}

			tr = transform.Find ("Sprite_Mark");
			if (null != tr){
				obj = tr.gameObject;
			}

			if( null != obj ){
				sp_mark = obj.GetComponent<UISprite>();
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (is_waiting_drag_start) {
			// Example: with a press at 3.0 s and a 0.2 s wait, dragging begins on the first frame
			// after 3.2 s.
			if( Time.time > press_start_time + drag_start_wait_time ){
				is_dragging = true;
				is_waiting_drag_start = false;
			}
		}
	}

	public void Init(Vector3 _field_size, Vector2 _default_position, UI_formation_datas.E_ROLE _role )
	{
		field_size = _field_size;

		Vector3 pos = Vector3.zero;
		pos.x = _default_position.x;
		pos.y = _default_position.y;
		transform.localPosition = pos;

		// The role goes through its enum name so that Init shares the string-based selection path.
		OnChangePosition( System.Enum.GetName(typeof(UI_formation_datas.E_ROLE),_role) );
	}


	private void OnDrag(Vector2 delta)
	{
		if (! enabled )	return;

		if (UICamera.currentTouchID > -2) {
			if( is_dragging ){
				Vector3 pos = transform.localPosition + (Vector3)delta;
				// The field is centred on the local origin, so a width of 400 keeps x within
				// -200..200.
				pos.x = Mathf.Clamp( pos.x, -1*(field_size.x/2), field_size.x/2);
				pos.y = Mathf.Clamp( pos.y, -1*(field_size.y/2), field_size.y/2);
				transform.localPosition = pos;
			}

		}
	}

	void OnPress(bool isPressed)
	{
		if (! enabled )	return;

		if (isPressed) {
			press_start_time = Time.time;
			if( null != go_popup_list ){
				go_popup_list.SetActive(false);
			}	
			is_waiting_drag_start = true;
		} else {
			// A release before the wait ends is a tap, which shows or hides the list.
			if( ! is_dragging ){
				if( null != go_popup_list ){
					if( ! is_show_popup_list ){
						go_popup_list.SetActive(true);
						is_show_popup_list = true;

						UIPopupList cur_popuplist = go_popup_list.GetComponent<UIPopupList>();
						if( null != cur_popuplist )
						{
							cur_popuplist.eventReceiver = gameObject;
						}

					}else{
						go_popup_list.SetActive(false);
						is_show_popup_list = false;
					}
				}				
			}

			// Both flags are cleared so the next press starts fresh.
			is_dragging = false;
			is_waiting_drag_start = false;
		}
		
	}

	void OnClick()
	{
		
	}

	void OnChangePosition( string _selected_item )
	{
		// Enum.Parse throws if the string is not an E_ROLE name.
		selected_position = (UI_formation_datas.E_ROLE) System.Enum.Parse( typeof(UI_formation_datas.E_ROLE), _selected_item );

		if (null != sp_mark) {

			// The colour table is indexed by the enum's integer value, so it needs an entry for
			// every role.
			sp_mark.color = UI_formation_datas.role_color[ (int)selected_position ];
		}
	}

}
