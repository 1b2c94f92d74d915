/*
 * Implements a two-position toggle switch: a thumb is dragged or sprung between a left and a right
 * stop on a background bar, and two labels travel with it. UI_OPT_FlipFlopThumb forwards drag and
 * release events here. OnDragThumb clamps the thumb and aims its spring at the nearer stop.
 * OnDropThumb, or a click on the base, reports the chosen side to event_receiver by SendMessage,
 * using the method named in function. Awake must run before Init, because Init uses the stop
 * positions that Awake derives from the object scales.
 */
using UnityEngine;

public class UI_OPT_FlipFlopSlider : MonoBehaviour 
{
	/// <summary>
	/// RIGHT is 0 and LEFT is 1, and these ints are what the receiver is sent.
	/// </summary>
	public enum E_SWITCH_STATE {
		RIGHT = 0,
		LEFT,
	}

	public GameObject go_back_ground = null;
	public GameObject go_text_right = null;
	public GameObject go_text_left = null;
	public GameObject go_thumb = null;
	public GameObject event_receiver = null;
	public string function = string.Empty;

	private UI_OPT_FlipFlopThumb thumb = null;
	private float slider_width;
	private float thumb_width;
	private float text_right_width;
	private float text_left_width;
	private int thumb_pos_min;
	private int thumb_pos_max;
	private bool is_default_right = true;
	
	// Use this for initialization
	void Awake() 
	{
		if (null != go_back_ground)
		{
			slider_width = go_back_ground.transform.localScale.x;
		}
		
		if (null != go_thumb)
		{
			thumb = go_thumb.GetComponent<UI_OPT_FlipFlopThumb>();
			thumb_width = go_thumb.transform.localScale.x;
		}
		
		if (null != go_text_right)
		{
			UILabel label_r = go_text_right.GetComponent<UILabel>();
			text_right_width = go_text_right.transform.localScale.x * label_r.relativeSize.x;
		}
		
		if (null != go_text_left)
		{
			UILabel label_l = go_text_left.GetComponent<UILabel>();
			text_left_width = go_text_left.transform.localScale.x * label_l.relativeSize.x;
		}
		
		// Stops are local x positions centred on the bar: for slider_width 200 and thumb_width 80,
		// min is 40 - 100 = -60 and max is 200 - 40 - 100 = 60, so the thumb's edges meet the
		// bar's ends. Each width is rounded to int before the integer halving.
		thumb_pos_min = System.Convert.ToInt32(thumb_width)/2 -  System.Convert.ToInt32(slider_width)/2;
		thumb_pos_max = System.Convert.ToInt32(slider_width) - System.Convert.ToInt32(thumb_width)/2 -  System.Convert.ToInt32(slider_width)/2;
	}
	
	void Start () 
	{
		
	}

	/// <summary>
	/// Passing true springs the thumb to the right stop and false to the left stop; no message is
	/// sent to the receiver.
	/// </summary>
	public void Init(bool _is_default_right)
	{
		is_default_right = _is_default_right;

		if (null != thumb)
		{
			if (is_default_right)
			{
				thumb.StartSpringPosition(System.Convert.ToSingle(thumb_pos_max));
			}
			else
			{
				thumb.StartSpringPosition(System.Convert.ToSingle(thumb_pos_min));
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Runs after the frame's drag or spring movement, so the labels follow the thumb's final
	/// position.
	/// </summary>
	void LateUpdate()
	{
		if (null != go_thumb)
		{
			Vector3 text_pos = Vector3.zero;
			
			if (null != go_text_right)
			{
				text_pos = go_text_right.transform.localPosition;

				Vector3 pos = go_thumb.transform.localPosition;
				// The right label sits to the left of the thumb, offset by half of the bar space
				// not taken by half a thumb and the label, so it stays on the bar while the thumb
				// is at the right stop; the left label mirrors this on the other side.
				text_pos.x = pos.x - (slider_width - (thumb_width / 2) - text_right_width)/2;
				go_text_right.transform.localPosition = text_pos;
			}
			
			if (null != go_text_left)
			{
				text_pos = go_text_left.transform.localPosition;
				text_pos.x = go_thumb.transform.localPosition.x + (slider_width - (thumb_width / 2) - text_left_width)/2;
				go_text_left.transform.localPosition = text_pos;
			}
		}
	}
	
	public void OnDragThumb(Vector2 _v)
	{
		if (null != go_thumb)
		{
			Vector3 target = go_thumb.transform.localPosition;
			// _v.x is the proposed new x; it is rounded to int and clamped, so dragging past
			// either end pins the thumb at that stop.
			target.x = Mathf.Clamp(System.Convert.ToInt32(_v.x), thumb_pos_min, thumb_pos_max);
			target.y = 0;
			go_thumb.transform.localPosition = target;

			if (null != thumb)
			{
				// The midpoint (0 in the example above) decides the side: below it the spring aims
				// left, otherwise right. Passing false leaves the spring idle until release.
				if (target.x < ((thumb_pos_max - thumb_pos_min)/2 + thumb_pos_min))
				{
					thumb.SetSpringTarget(System.Convert.ToSingle(thumb_pos_min),false);
				}
				else
				{
					thumb.SetSpringTarget(System.Convert.ToSingle(thumb_pos_max),false);
				}
			}
		}
	}
	
	public void OnDropThumb()
	{
		if (null != go_thumb)
		{
			Vector3 target = go_thumb.transform.localPosition;
			
			if (null != thumb)
			{
				// Uses the released position with the same midpoint test as OnDragThumb, so the
				// reported side matches the stop the thumb springs to.
				if (target.x < ((thumb_pos_max - thumb_pos_min)/2 + thumb_pos_min))
				{
					if (null != event_receiver && false == string.IsNullOrEmpty(function))
					{
						event_receiver.SendMessage(function, System.Convert.ToInt32(E_SWITCH_STATE.LEFT));
					}
				}
				else
				{
					if (null != event_receiver && false == string.IsNullOrEmpty(function))
					{
						event_receiver.SendMessage(function, System.Convert.ToInt32(E_SWITCH_STATE.RIGHT));
					}
				}
			}
		}
	}
	
	void OnClickBase()
	{
		if (null != thumb)
		{
			// Tests the spring target rather than the current position, so a click during an
			// animation flips relative to where the thumb is heading; passing true starts the
			// spring at once.
			float target = thumb.GetSpringTarget();
			if (target < ((thumb_pos_max - thumb_pos_min)/2 + thumb_pos_min))
			{
				thumb.SetSpringTarget(System.Convert.ToSingle(thumb_pos_max),true);
				if (null != event_receiver && false == string.IsNullOrEmpty(function))
				{
					event_receiver.SendMessage(function, System.Convert.ToInt32(E_SWITCH_STATE.RIGHT));
				}
			}
			else
			{
				thumb.SetSpringTarget(System.Convert.ToSingle(thumb_pos_min),true);
				if (null != event_receiver && false == string.IsNullOrEmpty(function))
				{
					event_receiver.SendMessage(function, System.Convert.ToInt32(E_SWITCH_STATE.LEFT));
				}
			}
		}
	}
}
