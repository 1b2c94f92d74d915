/*
 * Lists the status bonus for each competition team. After one frame it sets a fixed notice, stacks
 * one CompetitionStatusBonusBanner per team below it, and sizes the content collider to the total
 * height. OnDestroy opens the schedule popup on back and the team bonus popup on next, both with
 * the same parent sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_event_competition_status_bonus : SeqPopup
{
	public GameObject go_contents_root;
	public GameObject go_banner_root;
	public GameObject prefab_banner;

	public UILabel label_notice;

	public float space;

	private SeqBase parent_seq;
	private bool is_phase_back;
	private bool is_phase_next;

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnClickClose;
	}

	public void Init(SeqBase _parent_seq)
	{
		parent_seq = _parent_seq;
		StartCoroutine("SetContents");
	}

	IEnumerator SetContents()
	{
		yield return null;

		LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();

		float totalHeight = 0f;
		
		label_notice.text = "所属するチームに合わせた選手をデッキに含める事で、\n対抗戦の試合でステータスが上昇します。";

		// The notice is measured against its own parent; its height plus space is where the first
		// banner starts.
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
			label_notice.transform.parent,
			label_notice.transform
		);

		totalHeight += b.size.y;
		totalHeight += space;

		if (null != go_banner_root && null != prefab_banner)
		{
			string text = string.Empty;
			string text_and = string.Empty;

			for (int i = 0; i < lc.team_datas.Length; i++)
			{
				GameObject go_parts = NGUITools.AddChild(go_banner_root, prefab_banner);
				if (null != go_parts)
				{
					// Both strings are reset before each call, so every call starts from empty
					// strings and one team's text does not carry into the next.
					text = string.Empty;
					text_and = string.Empty;
					lc.GetStatusupBonusConditionText(ref text, ref text_and, lc.team_datas[i].id, true);

					CompetitionStatusBonusBanner banner = go_parts.GetComponent<CompetitionStatusBonusBanner>();
					if (null != banner)
					{
						banner.Init(
							lc.team_datas[i].name,
							text,
							text_and,
							(i != (lc.team_datas.Length - 1))
						);
					}

					Vector3 pos = go_parts.transform.localPosition;
					pos.y = -totalHeight;
					go_parts.transform.localPosition = pos;

					b = NGUIMath.CalculateRelativeWidgetBounds(
						go_contents_root.transform,
						go_parts.transform
					);
					// Unlike the detail and schedule popups, the last item here also adds space,
					// so the collider extends one gap below the final banner.
					totalHeight += b.size.y;
					totalHeight += space;
				}
			}
		}

		BoxCollider collider = go_contents_root.GetComponent<BoxCollider>();
		collider.size = new Vector3(UiConfig.SCREEN_WIDTH, totalHeight, 1f);
		collider.center = new Vector3(0f, -totalHeight * 0.5f, 0f);
	}

	void OnClickClose()
	{
		if (IsClosing)
			return;

		this.Close();
	}

	void OnDestroy()
	{
		base.OnDestroy();

		StopCoroutine("SetContents");

		if (is_phase_back)
		{
			GameObject go_detail = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_event_competition_schedule",
				new Vector3(0f, 0f, -10f),
				parent_seq
			);
			ui_popup_event_competition_schedule detail = go_detail.GetComponent<ui_popup_event_competition_schedule>();
			detail.Init(parent_seq);
		}
		else if (is_phase_next)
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

	void OnClickPhaseBack()
	{
		if (IsClosing)
		{
			return;
		}

		is_phase_back = true;
		this.Close();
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
}
