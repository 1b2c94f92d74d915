/*
 * Builds a vertical list of ranking banners from a ranking response and lets callers scroll that
 * list to a given row. Init removes the old banners, formats each user's score according to the
 * event mode, places one banner every 176 units downward, and records the lowest and highest
 * ranking order it sees. SetScrollPosition moves the draggable panel relative to the position and
 * clip captured in Start, so Start must have run first.
 */
using System.Collections.Generic;
using static ui_event_ranking;
using UnityEngine;

public class EventRankingContents : MonoBehaviour
{
	public GameObject bannerPrefab;
	public GameObject bannerParent;
	public UIDraggablePanel draggablePanel;

	/// <summary>
	/// These are captured once in Start, and every scroll offset is applied relative to them rather
	/// than to the current position.
	/// </summary>
	private float initScrollY;
	private float initClipY;

	/// <summary>
	/// If ranking_info has no users, Init leaves these at int.MaxValue and 0. If ranking_info
	/// itself is null, they keep their previous values.
	/// </summary>
	public int TopOrder { get; private set; }
	public int LastOrder { get; private set; }

	void Start()
	{
		initScrollY = draggablePanel.transform.localPosition.y;
		initClipY = draggablePanel.panel.clipRange.y;
	}

	// コンテンツの初期化
	public void Init(RANKING_INFO ranking_info, System.Action onOpenPopUp, OneButtonPopup.OnTouchButton onClosePopUp, System.Action<int> onClickDetailButton)
	{
		if (ranking_info == null)
		{
			return;
		}
		if (bannerParent.transform.childCount != 0)
		{
			// The children are gathered first and destroyed afterwards, instead of being destroyed
			// while the transform is being enumerated.
			List<GameObject> children = new List<GameObject>();
			foreach (Transform child in bannerParent.transform)
			{
				children.Add(child.gameObject);
			}
			children.ForEach(child => Destroy(child));
		}
		TopOrder = int.MaxValue;
		LastOrder = 0;
		if (ranking_info.users != null)
		{
			// The second caption and score texts stay empty for every mode.
			string captionText1 = string.Empty;
			string captionText2 = string.Empty;
			switch (ranking_info.mode)
			{
				case Mode.TimeAttack:
					captionText1 = "クリアタイム";
                    break;
				case Mode.GoalRush:
					captionText1 = "ゴール数";
					break;
				case Mode.CrownMatch:
					captionText1 = "獲得RP";
					break;
				case Mode.Penetrate:
					captionText1 = "勝利回数";
					break;
			}
			for (int i = 0; i < ranking_info.users.Length; i++)
			{
				RANKING_INFO.USER_INFO info = ranking_info.users[i];
				string scoreText1 = string.Empty;
				string scoreText2 = string.Empty;
				switch (ranking_info.mode)
				{
					case Mode.TimeAttack:
						if (0 < info.score_1)
						{
							// For example, a score_1 of 125 becomes "2:05". Minutes are capped at
							// 9999, and a score of zero or less shows a placeholder.
							int minute = 9999 >= (info.score_1 / 60) ? (info.score_1 / 60) : 9999;
							int second = info.score_1 % 60;
							scoreText1 = string.Format("{0}:{1}", minute.ToString(), second.ToString("D2"));
						}
						else
						{
							scoreText1 = "----:--";
						}
						break;
					case Mode.GoalRush:
						if (0 < info.score_1)
						{
							scoreText1 = info.score_1.ToString();
						}
						else
						{
							scoreText1 = "未クリア";
						}
						break;
					case Mode.CrownMatch:
						if (0 < info.score_1)
						{
							scoreText1 = info.score_1.ToString() + "pt";
						}
						else
						{
							scoreText1 = "----";
						}
						break;
					case Mode.Penetrate:
						if (0 < info.score_1)
						{
							scoreText1 = info.score_1.ToString();
						}
						else
						{
							scoreText1 = "----";
						}
						break;
				}
				GameObject child = NGUITools.AddChild(bannerParent, bannerPrefab);
				// Each banner sits 176 units below the previous one, the same row step that
				// SetScrollPosition uses.
				child.transform.localPosition = new Vector3(0.0f, -176.0f * i, 0.0f);
				child.GetComponent<EventRankingBanner>().Init(ranking_info.mode, info.ranking_user_id, info.ranking_team_name,
					captionText1, scoreText1, captionText2, scoreText2, info.keyman_player_mst_id, info.keyman_player_mng_id,
					info.ranking_emblem, info.ranking_order, info.status_ban == 1, info.star, true, null, onOpenPopUp, onClosePopUp, onClickDetailButton, false);
				if (info.ranking_order < TopOrder)
				{
					TopOrder = info.ranking_order;
				}
				if (LastOrder < info.ranking_order)
				{
					LastOrder = info.ranking_order;
				}
			}
			// This runs only after every banner has been added, so the panel's bounds include all
			// of them.
			draggablePanel.ResetPosition();
			NGUITools.AddWidgetCollider(bannerParent);
			BoxCollider collider = bannerParent.GetComponent<BoxCollider>();
			// The collider depth centre is flattened to z 0.
			collider.center = new Vector3(collider.center.x, collider.center.y, 0.0f);
		}
	}

	// ScrollViewの表示位置を調整
	public void SetScrollPosition(int index)
	{
		// For example, index 3 raises the panel by 528 and lowers the clip centre by 528, so the
		// visible window stays over row 3 before it is clamped to the bounds.
		float addY = 176.0f * index;
		Vector3 localPosition = draggablePanel.transform.localPosition;
		localPosition.y = initScrollY + addY;
		draggablePanel.transform.localPosition = localPosition;
		Vector4 clipRange = draggablePanel.panel.clipRange;
		clipRange.y = initClipY - addY;
		draggablePanel.panel.clipRange = clipRange;
		draggablePanel.RestrictWithinBounds(true);
	}
}
