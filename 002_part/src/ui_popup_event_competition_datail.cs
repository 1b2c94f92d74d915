/*
 * Builds the competition event's detail page. After one frame it reads the event and competition
 * tables, downloads and places an optional banner, and fills the title and comment labels. It then
 * stacks each visible block downward and sizes the content collider to the total height. It is one
 * of four popups that form a ring: detail, schedule, status bonus, team bonus. The phase buttons
 * only set a flag and close, and OnDestroy then opens the neighbour popup with the same parent
 * sequence, so the next page appears after this one is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_event_competition_datail : SeqPopup
{
	public GameObject go_contents_root;
	public GameObject go_term_root;
	public GameObject go_banner_root;
	public GameObject go_successive_win_root;
	public GameObject go_successive_win_rate_root;
	public GameObject prefab_successive_win_rate;
	public GameObject go_button_phase_back;
	
	public UILabel label_title;
	public UILabel label_term_start;
	public UILabel label_term_end;
	public UILabel label_comment;
	public UILabel label_desc;

	public float space;

	private SeqBase parent_seq;
	private bool is_phase_next;
	private bool is_phase_back;

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnClickClose;
	}

	public void Init(SeqBase _parent_seq)
	{
		parent_seq = _parent_seq;
		// Started by name so that StopCoroutine("SetContents") in OnDestroy can stop it; Unity's
		// string overload only stops coroutines that were started by string.
		StartCoroutine("SetContents");
	}

	IEnumerator SetContents()
	{
		yield return null;

		LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo e_info = le.SearchEvent(LdbEvent.Event_Type.Competition);
		// SearchEvent returned another event type, so the coroutine ends here and the labels and
		// collider stay as they are in the prefab.
		if (e_info.type != LdbEvent.Event_Type.Competition)
		{
			yield break;
		}

		LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();

		if (!lc.IsStatusBonus())
		{
			// Without the status bonus phase, the back button is hidden; that button leads to the
			// team bonus popup.
			go_button_phase_back.SetActive(false);
		}

		GameObject go_banner = null;

		// A negative banner id means no banner, so the stack starts with the title and adds no
		// banner height.
		if (0 <= lc.event_data.detail_banner_id)
		{
			BannerManager.Instance.StartDownload(new int[] { lc.event_data.detail_banner_id });

			// Waits until loading has finished.
			while (BannerManager.Instance.isLoading())
			{
				yield return null;
			}

			go_banner = BannerManager.Instance.CreateBannerSprite(
				lc.event_data.detail_banner_id,
				go_banner_root,
				Vector3.zero,
				Vector3.zero
			);
			
			UISprite sp = go_banner.GetComponent<UISprite>();
			if (null != sp)
			{
				// A Top pivot makes the sprite hang down from the banner root, so its bounds start
				// at y 0 like the rest of the stack.
				sp.pivot = UIWidget.Pivot.Top;
			}

			while (!BannerManager.Instance.isReadyData(lc.event_data.detail_banner_id))
			{
				yield return null;
			}

			// One more frame so the sprite has its final size before its bounds are measured
			// below.
			yield return null;
		}

		label_title.text = lc.event_data.name;
		label_comment.text = lc.event_data.detail_text;

		bool show_successive_win_bonus = false;
		go_successive_win_root.SetActive(false);
		show_successive_win_bonus = false;
		
		// This is the running offset from the top of the content. Each block is placed at y =
		// -totalHeight, and then its height plus space is added. Example: a banner 200 high, space
		// 10 and a title 30 high put the title at -210 and the comment at -250.
		float totalHeight = 0f;
		if (null != go_banner)
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
				go_banner_root.transform,
				go_banner.transform
			);
			totalHeight += b.size.y;
			totalHeight += space;
		}

		if (!string.IsNullOrEmpty(label_title.text))
		{
			Vector3 pos = label_title.transform.localPosition;
			pos.y = -totalHeight;
			label_title.transform.localPosition = pos;

			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
				go_contents_root.transform,
				label_title.transform
			);
			totalHeight += b.size.y;
			totalHeight += space;
		}

		if (!string.IsNullOrEmpty(label_comment.text))
		{
			Vector3 pos = label_comment.transform.localPosition;
			pos.y = -totalHeight;
			label_comment.transform.localPosition = pos;

			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
				go_contents_root.transform,
				label_comment.transform
			);
			totalHeight += b.size.y;
			totalHeight += space;
		}

		if (show_successive_win_bonus)
		{
			Vector3 pos = go_successive_win_root.transform.localPosition;
			pos.y = -totalHeight;
			go_successive_win_root.transform.localPosition = pos;

			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
				go_contents_root.transform,
				go_successive_win_root.transform
			);
			totalHeight += b.size.y;
			totalHeight += space;
		}

		{
			// The description is always placed and adds no trailing space, so the total ends at
			// its bottom edge.
			Vector3 pos = label_desc.transform.localPosition;
			pos.y = -totalHeight;
			label_desc.transform.localPosition = pos;

			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
				go_contents_root.transform,
				label_desc.transform
			);
			totalHeight += b.size.y;
		}

		BoxCollider collider = go_contents_root.GetComponent<BoxCollider>();
		// The width is the screen width; the height and center make the box span from y 0 down to
		// -totalHeight.
		collider.size = new Vector3(UiConfig.SCREEN_WIDTH, totalHeight, 1f);
		collider.center = new Vector3(0f, -totalHeight * 0.5f, 0f);
	}
	
	void OnClickClose()
	{
		// Ignored while closing, so repeated taps or the hardware back button do not close the
		// popup twice.
		if (IsClosing)
			return;
		
		this.Close();
	}

	void OnDestroy()
	{
		base.OnDestroy();

		StopCoroutine("SetContents");

		// Only the phase buttons set these flags; a plain close opens nothing. Next leads to the
		// schedule popup and back to the team bonus popup.
		if (is_phase_next)
		{
			GameObject go_detail = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_event_competition_schedule",
				new Vector3(0f, 0f, -10f),
				parent_seq
			);
			ui_popup_event_competition_schedule detail = go_detail.GetComponent<ui_popup_event_competition_schedule>();
			detail.Init(parent_seq);
		}
		else if (is_phase_back)
		{
			GameObject go_detail = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_event_competition_team_bonus",
				new Vector3(0f, 0f, -10f),
				parent_seq
			);
			ui_popup_event_competition_team_bonus detail = go_detail.GetComponent<ui_popup_event_competition_team_bonus>();
			detail.Init(parent_seq);
		}
	}

	void OnClickPhaseNext()
	{
		if (IsClosing)
		{
			return;
		}

		is_phase_next = true;
		this.Close();
	}
	
	void OnClickPhaseBack()
	{
		if (IsClosing)
		{
			return;
		}

		is_phase_back = true;
		this.Close();
	}
}
