/*
 * Shows the competition schedule. After one frame it places weather probability icons for the
 * relevant match, then stacks one schedule banner per match day above a fixed notice. Finally it
 * sizes the content collider to the stacked height. The phase buttons set a flag and close;
 * OnDestroy then opens the detail popup on back or the status bonus popup on next, with the same
 * parent sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_event_competition_schedule : SeqPopup
{
	public GameObject go_contents_root;
	public GameObject go_schedule_root;
	public GameObject go_button_phase_next;
	public GameObject prefab_schedule;
	public UILabel label_notice;
	public GameObject wInfoPrefab;
	public GameObject wInfoParent;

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

		if (!lc.IsStatusBonus())
		{
			// Without the status bonus phase, the next button is hidden, since it leads to the
			// status bonus popup.
			go_button_phase_next.SetActive(false);
		}

		SetWeatherInfo();

		// The fixed notice uses NGUI color markup: [FFFF00] starts yellow text and [-] restores
		// the previous color.
		label_notice.text = "[FFFF00]※上記日程は急遽変更になる場合がございます。\n予めご了承ください。[-]";
		
		float totalHeight = 0f;
		
		// If either reference is unset, no banners are added and the notice sits at the top of the
		// content.
		if (null != go_schedule_root && null != prefab_schedule)
		{
			for (int i = 0; i < lc.match_datas.Length; i++)
			{
				GameObject go_parts = NGUITools.AddChild(go_schedule_root, prefab_schedule);
				if (null != go_parts)
				{
					EventRepresentativeGameScheduleBanner banner = go_parts.GetComponent<EventRepresentativeGameScheduleBanner>();
					if (null != banner)
					{
						// The last match gets a distinct final-day label and the others are
						// numbered from 1. With 3 matches, indices 0 and 1 read as day 1 and day
						// 2, and index 2 reads as the final day.
						banner.Init(
							string.Format("{0}", ((i == (lc.match_datas.Length - 1))? "最終日": (i + 1).ToString() + "日目")),
							lc.match_datas[i].start,
							lc.match_datas[i].end,
							Int32.MaxValue
						);
					}

					Vector3 pos = go_parts.transform.localPosition;
					// Banners stack downward: each sits at -totalHeight and advances it by its own
					// height plus space.
					pos.y = -totalHeight;
					go_parts.transform.localPosition = pos;

					Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
						go_contents_root.transform,
						go_parts.transform
					);
					totalHeight += b.size.y;
					totalHeight += space;
				}
			}
		}

		if (!string.IsNullOrEmpty(label_notice.text))
		{
			Vector3 pos = label_notice.transform.localPosition;
			pos.y = -totalHeight;
			label_notice.transform.localPosition = pos;

			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
				go_contents_root.transform,
				label_notice.transform
			);
			// The notice adds no trailing space, so the total ends at its bottom edge.
			totalHeight += b.size.y;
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

		// Back leads to the detail popup and next to the status bonus popup; a plain close opens
		// nothing.
		if (is_phase_back)
		{
			GameObject go_detail = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_event_competition_datail",
				new Vector3(0f, 0f, -10f),
				parent_seq
			);
			ui_popup_event_competition_datail detail = go_detail.GetComponent<ui_popup_event_competition_datail>();
			detail.Init(parent_seq);
		}
		else if (is_phase_next)
		{
			GameObject go_detail = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_event_competition_status_bonus",
				new Vector3(0f, 0f, -10f),
				parent_seq
			);
			ui_popup_event_competition_status_bonus detail = go_detail.GetComponent<ui_popup_event_competition_status_bonus>();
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

	/// <summary>
	/// Picks one match and adds one WeatherProbInfo for each nonzero weather probability, laid out
	/// right to left.
	/// </summary>
	private void SetWeatherInfo()
	{
		LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();
		
		LdbCompetition.MATCH_DATA md = lc.GetTodayMatchData(false);
		// With no match today (match_id -1), IsMatchTerm picks the fallback: -1 uses the first
		// match, 0 uses the match after GetIntervalIndex(), and any other value uses the last.
		// match_datas must be non-empty and the interval index plus one must be in range.
		if (md.match_id == -1)
		{
			int is_match_term = lc.IsMatchTerm();
			if (is_match_term == -1)
			{
				md = lc.match_datas[0];
			}
			else if (is_match_term == 0)
			{
				md = lc.match_datas[lc.GetIntervalIndex() + 1];
			}
			else
			{
				md = lc.match_datas[lc.match_datas.Length - 1];
			}
		}

		List<KeyValuePair<int,float>> paramList = new List<KeyValuePair<int, float>>(md.weather_pairs);
		float offsetX = 66.0f;
		int count = 0;
		
		LdbWeather.GameWindow gameWindow = LdbWeather.GameWindow.LEAGUE_TOP;
		
		for (int i = 0; i < LdbWeather.weather_order.Length; i++)
		{
			// Walks weather_order from its last entry to its first, and each shown icon moves 66
			// further left than the one before. Read left to right, the icons therefore follow
			// weather_order. Example: three nonzero pairs sit at x offsets 0, -66 and -132, with
			// the earliest in weather_order at -132.
			int order = LdbWeather.weather_order.Length - 1 - i;
			for (int j = 0; j < paramList.Count; j++)
			{
				var pair = paramList[j];
				if (pair.Key == LdbWeather.weather_order[order])
				{
					// A zero probability gets no icon and takes no slot; pairs whose key is not in
					// weather_order are never shown.
					if (paramList[j].Value != 0.0f)
					{
						GameObject go_select_info = NGUITools.AddChild(wInfoParent, wInfoPrefab);
						WeatherProbInfo info = go_select_info.GetComponent<WeatherProbInfo>();
						info.Init(paramList[j].Key, paramList[j].Value, gameWindow);
						
						Vector3 pos = go_select_info.transform.localPosition;
						pos.x -= offsetX * count;
						go_select_info.transform.localPosition = pos;
						count++;
					}
				}
			}
		}
	}
}
