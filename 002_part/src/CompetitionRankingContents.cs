/*
 * Rebuilds a vertical list of ranking banners from the local competition table's ranking_info, one
 * banner per user, and records the smallest and largest ranking_order it saw. Start must run
 * before SetScrollPosition, because the panel position and clip y captured there are the base for
 * every scroll offset. Init destroys the previous banners first, so it can be called again to
 * refresh the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 対抗戦ランキングの一覧 (LdbCompetition.ranking_info の順位ごとにバナーを並べる)
/// </summary>
public class CompetitionRankingContents : MonoBehaviour
{
	public GameObject bannerPrefab;
	public GameObject bannerParent;
	public UIDraggablePanel draggablePanel;

	private const float ROW_PITCH = 176.0f;

	/// <summary>
	/// Baseline for SetScrollPosition; every scroll is computed from these values, not from the
	/// current position, so repeated calls do not add up.
	/// </summary>
	private float initScrollY;
	private float initClipY;

	public int TopOrder { get; private set; }
	public int LastOrder { get; private set; }

	void Start()
	{
		initScrollY = draggablePanel.transform.localPosition.y;
		initClipY = draggablePanel.panel.clipRange.y;
	}

	public void Init(System.Action onOpenPopUp, OneButtonPopup.OnTouchButton onClosePopUp, System.Action<int> onClickDetailButton)
	{
		// Children are collected into a list before destroying them, so the transform's child
		// collection is not changed while it is being enumerated.
		List<GameObject> children = new List<GameObject>();
		foreach (Transform child in bannerParent.transform) {
			children.Add(child.gameObject);
		}
		children.ForEach(child => Destroy(child));

		// With no ranking data the method returns early, leaving TopOrder at int.MaxValue and
		// LastOrder at 0.
		TopOrder = int.MaxValue;
		LastOrder = 0;
		LdbCompetition.RANKING_INFO ranking_info = LDBManager.Instance.GetTable<LdbCompetition>().ranking_info;
		if (null == ranking_info || null == ranking_info.users) {
			return;
		}
		for (int i = 0; i < ranking_info.users.Length; i++) {
			LdbCompetition.RANKING_INFO.USER_INFO info = ranking_info.users[i];
			GameObject child = NGUITools.AddChild(bannerParent, bannerPrefab);
			// Row i sits ROW_PITCH below the previous one: for example, i = 2 gives y = -352.
			child.transform.localPosition = new Vector3(0.0f, -ROW_PITCH * i, 0.0f);
			child.GetComponent<CompetitionRankingBanner>().Init(info.ranking_user_id, info.ranking_team_name, info.ranking_team_id,
				info.ranking_point, info.ranking_win_num, info.keyman_player_mst_id, info.keyman_player_mng_id, info.ranking_emblem,
				info.ranking_order, info.status_ban == 1, info.star, true, null, info.keyman_level, info.keyman_offense_bonus,
				onOpenPopUp, onClosePopUp, onClickDetailButton);
			TopOrder = Mathf.Min(TopOrder, info.ranking_order);
			LastOrder = Mathf.Max(LastOrder, info.ranking_order);
		}
		draggablePanel.ResetPosition();
		// The collider is added after all banners exist, so it is sized to cover the whole list
		// for dragging.
		NGUITools.AddWidgetCollider(bannerParent);
	}

	/// <summary>
	/// index 番目のバナーが上に来るようにスクロールする
	/// </summary>
	public void SetScrollPosition(int index)
	{
		// Moving the panel up by addY while moving the clip down by the same amount scrolls the
		// content without moving the visible window. For example, index 3 gives addY 528.
		float addY = ROW_PITCH * index;
		Vector3 localPosition = draggablePanel.transform.localPosition;
		localPosition.y = initScrollY + addY;
		draggablePanel.transform.localPosition = localPosition;
		Vector4 clipRange = draggablePanel.panel.clipRange;
		clipRange.y = initClipY - addY;
		draggablePanel.panel.clipRange = clipRange;
		// Pulls the panel back inside the content bounds when the index is past what can be
		// scrolled to.
		draggablePanel.RestrictWithinBounds(true);
	}
}
