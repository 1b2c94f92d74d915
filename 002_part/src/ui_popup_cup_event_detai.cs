/*
 * Shows the cup event detail popup in time attack or goal rush mode. It takes the banner id and
 * message from the matching event table, downloads the banner, places it top-pivoted at the
 * parent's origin, and sets the message. Closing through the reward list button sets a flag, and
 * OnDestroy then opens the reward list popup with the same mode and parent sequence.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_cup_event_detai : CupEventDetaiPopupBase 
{
	[SerializeField]
	private GameObject bannerParent;

	[SerializeField]
	private UILabel messageLabel;

	private bool isTransitionRewardList;

	private SeqBase parent_seq = null;

	private void OnDestroy() 
	{
		// The base teardown runs first, and the reward list opens only when the popup was closed
		// through OnTouchRewardList.
		base.OnDestroy();

		if (isTransitionRewardList)
		{
			// 報酬一覧に遷移
			GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_cup_event_reward_list", new Vector3( 0, 0, -30 ), parent_seq );
			ui_popup_cup_event_reward_list popupComp = popup.GetComponent<ui_popup_cup_event_reward_list>();

			popupComp.Init(mode, parent_seq);
		}
	}

	public void Init( CupEventDetaiPopupBase.Mode mode, SeqBase _parent_seq)
	{
		this.parent_seq = _parent_seq;

		this.mode = mode;

		StartCoroutine("_init");
	}

	private IEnumerator _init()
	{
		// バナーID取得
		int bannerId = -1; // 無いのも有り
		string eventMsg = string.Empty;
		// In any other mode bannerId stays -1 and eventMsg stays empty, so no banner is loaded and
		// the label text is cleared.
		if (isTimeAtackMode)
		{
			var leta = LDBManager.Instance.GetTable<LdbEventTimeAtack>();
			bannerId = leta.event_info.detail_banner_id;
			eventMsg = leta.event_info.detail_message;
		}
		else if (isGoalRushMode)
		{
			var legr = LDBManager.Instance.GetTable<LdbEventGoalRush>();
			bannerId = legr.event_info.detail_banner_id;
			eventMsg = legr.event_info.detail_message;
		}



		Vector3 pos = Vector3.zero;

		// バナー
		if (bannerId != -1)
		{
			BannerManager.Instance.StartDownload (new int[]{ bannerId });
			while (BannerManager.Instance.isLoading()) 
			{
				yield return null;
			}

			GameObject banner = BannerManager.Instance.CreateBannerSprite(bannerId, bannerParent, Vector3.zero, Vector3.zero , null);
			if (banner != null)
			{
				UISprite sprite = banner.GetComponentInChildren<UISprite>();
				sprite.pivot = UIWidget.Pivot.Top;
				sprite.transform.localPosition = Vector3.zero;
			}
		}

		// メッセージ
		messageLabel.text = eventMsg;
	}

	public void OnTouchCloseButton()
	{
		// Taps during closing are ignored, so Close and the flag change happen at most once per
		// popup.
		if (IsClosing)
			return;

		Close();
	}

	public void OnTouchRewardList()
	{
		if (IsClosing)
			return;

		isTransitionRewardList = true;

		Close();
	}
}
