/*
 * Controls the overlays drawn over one deck slot: two in-use markers, a mask window and a colored
 * selection frame. Init looks up these children and hides them all, so it must run before any Show
 * call. Until then every field is null and the Show methods do nothing.
 */
using UnityEngine;

public class UI_DP_MaskWindowController : MonoBehaviour {
	public enum E_COPY_TARGET {
		SRC = 0,
		DST = 1,
	}

	private GameObject go_using;
	private GameObject go_using_other;
	private GameObject go_mask_window;
	private GameObject go_select_frame;
	private UISprite sp_select_frame;

	/// <summary>
	/// Indexed by E_COPY_TARGET: SRC (0) draws the frame red and DST (1) draws it yellow.
	/// </summary>
	private static Color[] frame_color = {
		new Color(1.0f, 0.0f, 0.0f, 1.0f),
		new Color(1.0f, 1.0f, 0.0f, 1.0f),
	};

	// Use this for initialization
	private void Awake() {
	}

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	public void Init(){
		GameObject go_tmp = null;

		var transform = this.transform.Find("Using");
		if (null != transform) {
			this.go_using = transform.gameObject;
		}

		transform = this.transform.Find("Using_Other");
		if (null != transform) {
			this.go_using_other = transform.gameObject;
		}
		
		transform = this.transform.Find("Window");
		if (null != transform) {
			this.go_mask_window = transform.gameObject;
		}
		
		transform = this.transform.Find("SelectFrame");
		if (null != transform) {
			this.go_select_frame = transform.gameObject;
		}

		if (null != this.go_select_frame) {
			transform = this.go_select_frame.transform.Find("Sprite_Frame");
			if (null != transform) {
				go_tmp = transform.gameObject;
			}

			if (null != go_tmp) {
				this.sp_select_frame = go_tmp.GetComponent<UISprite> ();
			}
		}

		// Starts each overlay hidden. The frame target passed here only sets its color.
		this.ShowUsing (false);
		this.ShowUsingOther (false);
		this.ShowMaskWindow (false, true);
		this.ShowSelectFrame (false, E_COPY_TARGET.DST);
	}

	public void ShowUsing( bool _show ){
		if (null != this.go_using) {
			this.go_using.SetActive (_show);
		}
	}

	public void ShowUsingOther( bool _show ){
		if (null != this.go_using_other) {
			this.go_using_other.SetActive (_show);
		}
	}

	/// <summary>
	/// Visibility and the BoxCollider's enabled flag are set separately, so the mask can be shown
	/// while its collider is off.
	/// </summary>
	public void ShowMaskWindow( bool _show, bool _isCollision = true ){
		if (null == this.go_mask_window) {
			return;
		}

		this.go_mask_window.SetActive (_show);
		if (null != this.go_mask_window.GetComponent<BoxCollider> ()) {
			this.go_mask_window.GetComponent<BoxCollider> ().enabled = _isCollision;
		}
	}

	public void ShowSelectFrame( bool _show, E_COPY_TARGET _target  ){
		if (null != this.sp_select_frame) {
			// The color is applied even when hiding, so the frame keeps the last target's color
			// until the next call.
			this.sp_select_frame.color = frame_color [System.Convert.ToInt32 (_target)];
		}

		if (null != this.go_select_frame) {
			this.go_select_frame.SetActive (_show);
		}
	}

	public void PopUsing() {
	}
}
