/*
 * Base screen for a horizontally paged list: titleList holds one GameObject per page,
 * currentTableIndex is the page in view, and a draggable panel is sprung so the chosen item lines
 * up with selectClipOffset. When a drag ends, CenterOnNearestTable picks the next, previous or
 * current page from the drag direction. Each scroll starts a SpringPanel whose finish callback
 * re-enables or disables the next and previous buttons to match the new index. Awake shows the
 * header and footer and routes the back button through a guard that ignores taps while a sequence
 * change is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class ui_friendevent_bannerlist_base : SeqBase
{
	public GameObject contentsParent;
	protected List<GameObject> titleList;
	protected UIDraggablePanel draggablePanel;
	public GameObject lableParent;
	public GameObject nextButton;
	public GameObject prevButton;
	protected int numberOfTables;
	protected int currentTableIndex;
	protected float currentOffsetX;
	protected float lastOffsetX;
	protected float offsetBetweenTables = 640f;
	protected bool enablePaging = true;

	/// <summary>
	/// y and z are forced onto the label parent every frame and used as the y and z of every scroll
	/// target; x is added to a page's target position.
	/// </summary>
	protected Vector3 selectClipOffset = new Vector3(0.0f, -10.0f, -1.0f);
	protected bool first_flag = true;

	public virtual void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		on_back_button = TouchBackButton;
	}

	public virtual void Start()
	{
		int nextTableIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
		int prevTableIndex = Mathf.Max(-1, currentTableIndex - 1);

		lableParent.transform.localPosition = selectClipOffset;
	}
	
	public virtual void Update()
	{
		// Only x is left free here; y and z snap back to selectClipOffset each frame.
		Vector3 pos = lableParent.transform.localPosition;
		pos.y = selectClipOffset.y;
		pos.z = selectClipOffset.z;
		lableParent.transform.localPosition = pos;
	}

	private void OnDragFinished()
	{
		CenterOnNearestTable();
		// The next index is clamped to numberOfTables, so the button is on only while a page
		// exists after the current one; with 3 pages and current 2, next is 3 and the button is
		// off.
		int nextTableIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
		EnableNextButton(nextTableIndex < numberOfTables);
		// The previous index is clamped to -1; at page 0 it becomes -1 and the button turns off.
		int prevTableIndex = Mathf.Max(-1, currentTableIndex - 1);
		EnablePrevButton(prevTableIndex > -1);
	}

	private void OnSpringFinished()
	{
		int nextTableIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
		EnableNextButton(nextTableIndex < numberOfTables);
		int prevTableIndex = Mathf.Max(-1, currentTableIndex - 1);
		EnablePrevButton(prevTableIndex > -1);
	}

	/// ページ送りボタンを初期化する
	private void InitTourokuNaviButtons()
	{
		nextButton.GetComponent<UIButton>().isEnabled = false;
		prevButton.GetComponent<UIButton>().isEnabled = false;

		int nextTableIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
		EnableNextButton(nextTableIndex < numberOfTables);
		int prevTableIndex = Mathf.Max(-1, currentTableIndex - 1);
		EnablePrevButton(prevTableIndex > -1);
	}

	private void EnableNextButton(bool enable)
	{
		nextButton.GetComponent<UIButton>().isEnabled = enable;
	}

	private void EnablePrevButton(bool enable)
	{
		prevButton.GetComponent<UIButton>().isEnabled = enable;
	}

	private void ScrollNextTable()
	{
		if (draggablePanel != null)
		{
			int nextTableIndex = Mathf.Min(numberOfTables, currentTableIndex + 1);
			if (nextTableIndex < numberOfTables)
			{
				GameObject item = titleList[nextTableIndex];
				Vector3 pos = item.transform.localPosition;
				// The panel moves opposite to its children, so an item at x=640 is brought into
				// view by springing the panel to x=-640 plus the clip x.
				pos.x = -pos.x;
				pos.y = selectClipOffset.y;
				pos.z = selectClipOffset.z;
				pos.x += selectClipOffset.x;
				SpringPanel.Begin(draggablePanel.gameObject, pos, 8.0f);
				SpringPanel springPanel = draggablePanel.gameObject.GetComponent<SpringPanel>();
				// The finish callback is set right after Begin, so the button states refresh once
				// the spring stops.
				springPanel.onFinished = OnSpringFinished;

				// The index is updated at once, before the spring animation ends.
				currentTableIndex = nextTableIndex;
			}
			else
			{
				// With no page after the current one, the panel springs back onto the current
				// page.
				ScrollCurrentTable();
			}
		}
	}

	private void ScrollPrevTable()
	{
		if (draggablePanel != null)
		{
			int prevTableIndex = Mathf.Max(-1, currentTableIndex - 1);
			if (prevTableIndex > -1)
			{
				GameObject item = titleList[prevTableIndex];
				Vector3 pos = item.transform.localPosition;
				pos.x = -pos.x;
				pos.y = selectClipOffset.y;
				pos.z = selectClipOffset.z;
				pos.x += selectClipOffset.x;
				SpringPanel.Begin(draggablePanel.gameObject, pos, 8.0f);
				SpringPanel springPanel = draggablePanel.gameObject.GetComponent<SpringPanel>();
				springPanel.onFinished = OnSpringFinished;

				currentTableIndex = prevTableIndex;
			}
			else
			{
				ScrollCurrentTable();
			}
		}
	}

	private void ScrollCurrentTable()
	{
		if (draggablePanel != null)
		{
			// A negative index clamps to -1 and nothing is scrolled, so the buttons are not
			// refreshed in that case.
			int index = Mathf.Max(-1, currentTableIndex);
			if (index > -1)
			{
				GameObject item = titleList[index];
				Vector3 pos = item.transform.localPosition;
				pos.x = -pos.x;
				pos.y = selectClipOffset.y;
				pos.z = selectClipOffset.z;
				pos.x += selectClipOffset.x;
				SpringPanel.Begin(draggablePanel.gameObject, pos, 8.0f);
				SpringPanel springPanel = draggablePanel.gameObject.GetComponent<SpringPanel>();
				springPanel.onFinished = OnSpringFinished;
			}
		}
		else
		{
			// Without a panel there is nothing to animate, so only the button states are
			// refreshed.
			OnSpringFinished();
		}
	}

	private void CenterOnNearestTable()
	{
		float currentOffset = Mathf.Abs(currentOffsetX);
		float lastOffset = Mathf.Abs(lastOffsetX);
		// The sign of diff shows whether the offset's whole-unit size shrank (negative) or grew
		// (positive) since the last recorded offset.
		float diff = Mathf.Floor(currentOffset) - Mathf.Floor(lastOffset);

		// A null list returns before any scroll, so the button states stay as they were.
		if (titleList == null)
		{
			return;
		}
		GameObject item = titleList[currentTableIndex];
		Vector3 pos = item.gameObject.transform.localPosition;
		pos.x = -pos.x;
		pos.y = selectClipOffset.y;
		pos.z = selectClipOffset.z;
		// Unlike the scroll methods, the clip x is subtracted here; the result is only used as the
		// comparison point.
		pos.x -= selectClipOffset.x;
		float offsetX = pos.x;

		// Moves forward only if the offset shrank and lies below the current page's point, back
		// only for the opposite case; anything else snaps back to the current page.
		if (diff < 0.0f && currentOffsetX < offsetX)
		{
			ScrollNextTable();
		}
		else if (diff > 0.0f && currentOffsetX > offsetX)
		{
			ScrollPrevTable();
		}
		else
		{
			ScrollCurrentTable();
		}
	}

	private void TouchBackButton()
	{
		// Back taps are ignored while a sequence transition is in progress.
		if (SequenceManager.Instance.IsChanging())
		{
			return;
		}

		TouchBack();
	}
}
