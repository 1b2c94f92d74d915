/*
 * Shows one row of the friend-event ranking for a member. The row shows the club name,
 * win/loss/draw counts, points, goal difference, total score, win rate, keyman icon, emblem and
 * rank badge. The user's own row gets a grey background and no detail button. The detail button
 * and keyman icon pass the stored member to the callbacks given to Init.
 */
using System;
using UnityEngine;

public class FriendEventRankingBanner : MonoBehaviour
{
	public Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER> OnClickDetail;

	private Action<int, long, int> on_tap_keyman_icon;

	public UISprite background;

	public UILabel playerNameLabel;

	public UILabel upperLabel;

	public UILabel middleLabel;

	public UILabel lowerLabel;

	public GameObject emblem;

	public GameObject playerIconPrefab;

	public GameObject playerIconParent;

	public GameObject banIcon;

	[SerializeField]
	private RankBadge rankBadge;

	[SerializeField]
	private GameObject rankingEmblem;

	public const float BANNER_HEIGHT = 176f;

	private LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER adversary;

	private int phaseId;

	private const string upperLabelFormat = "{0}勝 {1}敗 {2}引き分け";

	private const string middleLabelFormat = "勝ち点{0} / 得失点{1}";

	private const string lowerLabelFormat = "総得点{0} / 勝率{1:0.#}%";

	[SerializeField]
	private GameObject go_detail_button;

	public void Init(LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER adv, Action<LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER> onClickDetail = null, Action<int, long, int> _on_tap_keyman_icon = null)
	{
		adversary = adv;
		OnClickDetail = onClickDetail;
		on_tap_keyman_icon = _on_tap_keyman_icon;
		LdbLogin table = LDBManager.Instance.GetTable<LdbLogin>();
		// The row counts as the user's own when the logged-in user id equals the member's user id.
		bool flag = table.User_id == adv.user_id;
		if (flag)
		{
			background.spriteName = "common_banner_base_gr";
			go_detail_button.SetActive(false);
		}
		else if (OnClickDetail == null)
		{
			// With no detail callback, the button is hidden so it cannot be pressed.
			go_detail_button.SetActive(false);
		}
		playerNameLabel.text = adv.club_name;
		upperLabel.text = string.Format("{0}勝 {1}敗 {2}引き分け", adv.win_num, adv.loss_num, adv.draw_num);
		middleLabel.text = string.Format("勝ち点{0} / 得失点{1}", adv.gtrs_points, adv.gain_point);
		// The win rate is wins divided by all games, times 100, shown with at most one decimal.
		// For example, 3 wins, 1 loss and 1 draw shows 60%, and 2 wins in 3 games shows 66.7%.
		// Members with no wins show 0%.
		if (adv.win_num > 0)
		{
			if (adv.win_num + adv.loss_num + adv.draw_num == 0)
			{
				lowerLabel.text = string.Format("総得点{0} / 勝率{1:0.#}%", adv.all_points, 100);
			}
			else
			{
				lowerLabel.text = string.Format("総得点{0} / 勝率{1:0.#}%", adv.all_points, (float)adv.win_num / (float)(adv.win_num + adv.loss_num + adv.draw_num) * 100f);
			}
		}
		else
		{
			lowerLabel.text = string.Format("総得点{0} / 勝率{1:0.#}%", adv.all_points, 0);
		}
		GameObject gameObject = NGUITools.AddChild(playerIconParent, playerIconPrefab);
		gameObject.GetComponent<PlayerIconBase>().Init(adv.keyman_mst_id, false, false, 0f, true, false, false);
		PLayerIconColliderSimple pLayerIconColliderSimple = gameObject.AddComponent<PLayerIconColliderSimple>();
		pLayerIconColliderSimple.Init(adv.keyman_mst_id, base.gameObject, true, "TouchPlayerIcon", true);
		// Lets drags that start on the icon scroll the NGUI panel that holds the list.
		gameObject.AddComponent<UIDragPanelContents>();
		LoadABEmblem.Instance.CreateEmblem(emblem, adv.emblem);
		// The badge shows the member's ranking order.
		rankBadge.Init(adv.order, true, 0, true);
	}

	private void TouchDetailButton()
	{
		OnClickDetail(adversary);
	}

	private void TouchPlayerIcon(long playerMasterId)
	{
		if (!SequenceManager.Instance.IsChanging() && on_tap_keyman_icon != null)
		{
			// The tapped id is ignored; the member's user id and keyman managed id are sent, with
			// 0 as the third value.
			on_tap_keyman_icon(adversary.user_id, adversary.keyman_mng_id, 0);
		}
	}

	public void SizeToFit()
	{
		// Sets the background height to the banner's child-widget bounds plus 20, the same as the
		// history banner does.
		Vector3 localScale = background.transform.localScale;
		localScale.y = NGUIMath.CalculateRelativeWidgetBounds(base.transform).size.y + 20f;
		background.transform.localScale = localScale;
	}
}
