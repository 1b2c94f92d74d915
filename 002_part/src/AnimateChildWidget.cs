/*
 * Tweens a float from `from` to `to` over `time` seconds with iTween, starting in Start and
 * repeating according to loopType. It caches every UIWidget on this object and its children so
 * subclasses can apply the value. The base UpdateValue only stores the value; subclasses override
 * it to push the value into the cached widgets.
 */
using System.Collections;
using UnityEngine;

public class AnimateChildWidget : MonoBehaviour
{
	public iTween.LoopType loopType;

	public float from;

	public float to = 1f;

	public float time = 1f;

	public float delay;

	protected UIWidget[] widgets;

	protected float value;

	public float Value
	{
		get
		{
			return this.value;
		}
	}

	private void Start()
	{
		// Refresh runs before the tween starts, so widgets is already filled when the first update
		// arrives.
		this.value = this.from;
		this.Refresh();
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.from,
			"to",
			this.to,
			"time",
			this.time,
			"delay",
			0,
			"onupdate",
			"UpdateValue",
			"looptype",
			this.loopType
		}));
	}

	/// <summary>
	/// iTween calls this by name, through the "onupdate" entry, on each tween step.
	/// </summary>
	protected virtual void UpdateValue(float _val)
	{
		this.value = _val;
	}

	public void Refresh()
	{
		this.getWidgets();
	}

	private void getWidgets()
	{
		this.widgets = base.gameObject.GetComponentsInChildren<UIWidget>();
	}

	public void WaitRefresh()
	{
		base.StartCoroutine(this.waitRefresh());
	}

	/// <summary>
	/// Polls once per frame until at least one widget is found, which covers children added after
	/// this call.
	/// </summary>
	private IEnumerator waitRefresh()
	{
		this.getWidgets();
		while (this.widgets.Length == 0)
		{
			this.getWidgets();
			yield return null;
		}
		yield break;
	}
}
