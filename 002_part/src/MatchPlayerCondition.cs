/*
 * Shows a player's condition as a coloured, rotated icon that pops in and out. SetCondition
 * recolours the icon at once, then compares against the last stored condition and name-display
 * flag. From that it starts one of three iTween coroutines: a brief show that hides itself, a show
 * that stays up next to the name, or a fade-out.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
///  MatchPlayerのStatusパネル
/// </summary>
public class MatchPlayerCondition : MonoBehaviour
{
	public GameObject _base;
	public UISprite _icon;
	public Condition _condition;
	public bool _isDispName;
	/// <summary>
	/// Both tables are indexed by the Condition value, so they need one entry per enum member in
	/// enum order; VeryGood turns 0 degrees and VeryBad -180.
	/// </summary>
	private Color[] colorTable = new Color[]{
		new Color(1f, 0f, 0f, 1f),
		new Color(1f, 0.5f, 0f, 1f),
		new Color(0f, 1f, 0f, 1f),
		new Color(0f, 0f, 1f, 1f),
		new Color(1f, 0f, 0.5f, 1f),
	};
	private Quaternion[] rotationTable = new Quaternion[]{
		Quaternion.Euler(0f, 0f, 0f),
		Quaternion.Euler(0f, 0f, -45f),
		Quaternion.Euler(0f, 0f, -90f),
		Quaternion.Euler(0f, 0f, -135f),
		Quaternion.Euler(0f, 0f, -180f),
	};
	
	public enum Condition
	{
		VeryGood,
		Good,
		Normal,
		Bad,
		VeryBad,
	}
	
	void Start()
	{
		_base.SetActive(false);
		_condition = Condition.Normal;
		setCondition(Condition.Normal);
	}

	public void SetCondition(Condition condition, bool isDispName)
	{
		setCondition(condition);
		
		// _condition still holds the previous value here, because it is updated only at the end.
		if (_condition != condition)
		{
			if (isDispName)
			{
				StopAllCoroutines();
                StartCoroutine("_dispConditionWithName");
			}
			else
			{
				StopAllCoroutines();
                StartCoroutine("_dispCondition");
			}
		}
		else
		{
			// With no change in condition, switching to name display reshows the icon unless the
			// condition is Normal, and switching away fades it out.
			if (!_isDispName && isDispName)
			{
				if (condition != Condition.Normal)
				{
					StopAllCoroutines();
        	        StartCoroutine("_dispConditionWithName");
				}
			}
			if (_isDispName && !isDispName)
			{
				StopAllCoroutines();
				StartCoroutine("_hideConditionWithName");
			}
		}
		
		if (_base.activeSelf)
		{
			// The offset is 70 beside a shown name and 25 without one, and it is applied only
			// while the base is active.
			_base.transform.localPosition = new Vector3(isDispName? 70: 25, 0, 0);
		}
		_condition   = condition;
		_isDispName  = isDispName;
	}
	
	IEnumerator _dispCondition()
	{
		_base.SetActive(true);
		_base.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(_base, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f));
		iTween.PunchPosition(_base, iTween.Hash("x", 0.2f, "y", 0.2f, "time", 0.5f));
		iTween.ValueTo(_base, iTween.Hash("from", 0f, "to", 1f, "time", 0.25f, "onupdate", "ChangeAlpha"));
		
		// The icon stays shown for 0.8 seconds, then fades over 0.25 and is deactivated 0.2
		// seconds after the fade starts.
		yield return new WaitForSeconds(0.8f);
		
		iTween.ValueTo(_base, iTween.Hash("from", 1f, "to", 0f, "time", 0.25f, "onupdate", "ChangeAlpha"));
		
		yield return new WaitForSeconds(0.2f);
		
		_base.SetActive(false);
	}
	
	IEnumerator _dispConditionWithName()
	{
		_base.SetActive(true);
		_base.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.ScaleTo(_base, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f));
		iTween.PunchPosition(_base, iTween.Hash("x", 0.1f, "y", 0.1f, "time", 0.5f));
		iTween.ValueTo(_base, iTween.Hash("from", 0f, "to", 1f, "time", 0.25f, "onupdate", "ChangeAlpha"));
		yield break;
	}

	IEnumerator _hideConditionWithName()
	{
		iTween.ValueTo(_base, iTween.Hash("from", 1f, "to", 0f, "time", 0.25f, "onupdate", "ChangeAlpha"));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(_base);
		_base.SetActive(false);
	}
	
	private void setCondition(Condition condition)
	{
		_icon.color = colorTable[(int)condition];
		_icon.transform.localRotation = rotationTable[(int)condition];
	}
}
