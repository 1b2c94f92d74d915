/*
 * Handles input on the switch's thumb and drives its NGUI SpringPosition. A drag passes the
 * proposed position to the parent UI_OPT_FlipFlopSlider and pauses the spring. Releasing
 * re-enables the spring and lets the parent report the chosen side.
 */
using UnityEngine;

public class UI_OPT_FlipFlopThumb : MonoBehaviour 
{
	private UI_OPT_FlipFlopSlider parent = null;


	// Use this for initialization
	void Awake () 
	{
		parent = NGUITools.FindInParents<UI_OPT_FlipFlopSlider>(gameObject);
	}

	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void StartSpringPosition(float _x)
	{
		Vector3 pos = transform.localPosition;
		pos.x = _x;

		// SpringPosition.Begin attaches the spring component, so SetSpringTarget and
		// GetSpringTarget only act after this has run; until then GetSpringTarget returns 0.
		SpringPosition.Begin(gameObject, pos, 50);
	}
	
	public void SetSpringTarget(float _x, bool _move_now = false)
	{
		Vector3 pos = transform.localPosition;
		pos.x = _x;

		SpringPosition sp = GetComponent<SpringPosition>();

		if (sp != null)
		{
			sp.target = pos;

			if (_move_now)
			{
				sp.enabled = true;
			}
		}
	}

	public float GetSpringTarget()
	{
		float target = 0;

		SpringPosition sp = GetComponent<SpringPosition>();
		if (sp != null)
		{
			target = sp.target.x;
		}

		return target;
	}

	void OnDrag (Vector2 delta)
	{
		// A currentTouchID above -2 admits touches and the left mouse button only.
		if (enabled && UICamera.currentTouchID > -2)
		{
			Vector2 pos = transform.localPosition;
			
			if (null != parent)
			{
				parent.OnDragThumb(pos + delta);
			}


			SpringPosition sp = GetComponent<SpringPosition>();
			if (sp != null)
			{
				sp.enabled = false;
			}
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			SpringPosition sp = GetComponent<SpringPosition>();

			if (isPressed)
			{
				// 押された時
				if (sp != null)
				{
					sp.enabled = false;
				}
			}
			else
			{
				// 離された時
				if (sp != null)
				{
					sp.enabled = true;
				}

				if (null != parent)
				{
					parent.OnDropThumb();
				}
			}
		}
	}


}
