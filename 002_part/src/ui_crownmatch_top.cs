/*
 * Drives the CrownMatch top screen: after fetching event info, it shows the event banner, the
 * user's rank and RP, and a vertical list of achievement cards. Awake caches the CrownMatch table
 * and starts the refresh coroutine. The refresh waits behind a connecting popup for the fetch's
 * completion callback, clears old children, starts loading the banner alongside, and lays the
 * cards out. One frame later it resizes the scroll collider to fit the content. Button handlers
 * act only when a CrownMatch event is found and no sequence change is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_crownmatch_top : SeqBase
{
	[SerializeField]
	private BoxCollider		contents_collider	= null;
	[SerializeField]
	private GameObject		banner_parent		= null;
	[SerializeField]
	private Transform		achievement_base	= null;
	[SerializeField]
	private GameObject		achievement_root	= null;
	[SerializeField]
	private GameObject		achievement_prefab	= null;
	[SerializeField]
	private UILabel			label_rank_title	= null;
	[SerializeField]
	private UILabel			label_rank_num		= null;
	[SerializeField]
	private UILabel			label_rp_num		= null;

	/// <summary>
	/// Non-null while a fetch is running; it is closed in _refresh when the fetch ends, or in
	/// OnDestroy if the screen goes away first.
	/// </summary>
	private GameObject		connectingPopup		= null;

	private LdbCrownMatch	ldb_cm				= null;

	void Awake()
	{
		ldb_cm = LDBManager.Instance.GetTable<LdbCrownMatch>();

		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();

		this.on_back_button	= TouchBackButton;

		// CheckNetworkUpdate returns true, so Awake fetches from the server.
		Refresh(CheckNetworkUpdate());
	}

	private void OnDestroy()
	{
		if(this.connectingPopup != null) {
			this.connectingPopup.GetComponent<SeqPopup>().Close();
			this.connectingPopup = null;
		}
	}

	public void Refresh(bool network_update)
	{
		StartCoroutine(_refresh(network_update));
	}

	private IEnumerator _refresh(bool network_update)
	{
		//--------------------------------------
		// サーバー通信

		if(network_update) {
			// コネクティングポップアップを表示
			if(this.connectingPopup == null) {
				this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting",new Vector3(0,0,-10), this);
			}
			bool is_nw_finished = false;
			// The loop below ends only once GetEventInfo invokes this callback; the assignment
			// replaces any earlier handler on the table.
			ldb_cm.actionGetEventInfoFinish = () => { is_nw_finished = true; };

			ldb_cm.GetEventInfo();

			while(is_nw_finished == false) {
				yield return null;
			}

			if(this.connectingPopup != null) {
				this.connectingPopup.GetComponent<SeqPopup>().Close();
				this.connectingPopup = null;
			}
		}

		// Destroy takes effect at the end of the frame, so the old banners and cards stay until
		// then; the one-frame yield below lets the collider bounds count only the new cards.
		foreach(Transform tf in this.banner_parent.transform) {
			Destroy(tf.gameObject);
		}
		foreach(Transform tf in this.achievement_root.transform) {
			Destroy(tf.gameObject);
		}

		// Started by name and not awaited, so the cards and rank labels are filled while the
		// banner downloads.
		StartCoroutine("_load_banner");


		//--------------------------------------
		// 現在の順位

		this.label_rank_title.text	= (ldb_cm.UserRank <= 0) ? "ランク外"					: "現在の順位";
		// A rank of 0 or less means unranked: the number is blank and the RP label shows 0pt.
		// Example: rank 12 with 3400 RP shows "12位" and "3400pt".
		this.label_rank_num.text	= (ldb_cm.UserRank <= 0) ? string.Empty					: ldb_cm.UserRank.ToString()+"位";
		this.label_rp_num.text		= (ldb_cm.UserRank <= 0) ? "0pt"						: ldb_cm.UserRP.ToString()+"pt";


		//--------------------------------------
		// アチーブメント達成リスト

		float pos_y	= 0.0f;
		foreach(LdbCrownMatch.RECORD record in this.ldb_cm.event_info.records) {
			GameObject record_go	= NGUITools.AddChild(this.achievement_root, this.achievement_prefab);
			record_go.transform.localPosition	= new Vector3(0, pos_y, -1);
			CrownMatchAchievement record_achievement	= record_go.GetComponent<CrownMatchAchievement>();
			record_achievement.Init(record);

			Bounds	bounds	= NGUIMath.CalculateRelativeWidgetBounds(record_go.transform.parent, record_go.transform);
			// Each card sits 20 below the bottom of the previous one. Example: cards 190 and 150
			// high sit at 0 and -210 and leave pos_y at -380, so the base gets a y scale of 380 +
			// 120 = 500. With no records the scale is 120.
			pos_y	-= bounds.size.y + 20;
		}


		// ベースサイズを調整する
		this.achievement_base.localScale	= new Vector3(this.achievement_base.localScale.x, (-pos_y)+80+40, this.achievement_base.localScale.z);

		yield return null;

		// コライダー拡張
		Bounds	cont_bounds		= NGUIMath.CalculateRelativeWidgetBounds(this.contents_collider.transform);
		this.contents_collider.center	= new Vector3(0, cont_bounds.center.y, 0);
		this.contents_collider.size		= new Vector3(UiConfig.SCREEN_WIDTH, cont_bounds.size.y, 0);

	}

	private IEnumerator _load_banner()
	{
		int	banner_id	= -1;
		LdbEvent le	= LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo event_info	= le.SearchEvent(LdbEvent.Event_Type.CrownMatch);
		if(event_info.type == LdbEvent.Event_Type.CrownMatch) {
			// After the final batch the after_banner_id is shown in place of banner_id; when no
			// CrownMatch event is found, no banner is created.
			if(this.ldb_cm.event_info.completed_final_batch) {
				banner_id	= ldb_cm.event_info.after_banner_id;
			}
			else {
				banner_id	= ldb_cm.event_info.banner_id;
			}

			BannerManager.Instance.StartDownload(new int[] {banner_id});

			while(BannerManager.Instance.isLoading()) {
				yield return null;
			}
			BannerManager.Instance.CreateBannerSprite(banner_id, this.banner_parent, Vector3.zero, Vector3.zero, null);
		}
	}

	private void TouchBackButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;

		TouchBack();
	}

	private void TouchRankingButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;

		LdbEvent le	= LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo event_info	= le.SearchEvent(LdbEvent.Event_Type.CrownMatch);
		if(event_info.type == LdbEvent.Event_Type.CrownMatch) {
			ui_event_ranking.mode	= ui_event_ranking.Mode.CrownMatch;
			ChangeSequence("ui_event_ranking", false, true);
		}
	}

	private void TouchEventExplanationButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;

		LdbEvent le	= LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo event_info	= le.SearchEvent(LdbEvent.Event_Type.CrownMatch);
		if(event_info.type == LdbEvent.Event_Type.CrownMatch) {
			GameObject go	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_crownmatch_detail", new Vector3(0,0,-10), this);
			ui_popup_crownmatch_detail ex_popup	= go.GetComponent<ui_popup_crownmatch_detail>();
			ex_popup.Init();
		}

	}

	private void TouchPrizeButton()
	{
		if(SequenceManager.Instance.IsChanging()) return;

		LdbEvent le	= LDBManager.Instance.GetTable<LdbEvent>();
		LdbEvent.EventInfo event_info	= le.SearchEvent(LdbEvent.Event_Type.CrownMatch);
		if(event_info.type == LdbEvent.Event_Type.CrownMatch) {
			GameObject go	= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_crownmatch_ranking_reward", new Vector3(0,0,-10), this);
			ui_popup_crownmatch_ranking_reward ex_popup	= go.GetComponent<ui_popup_crownmatch_ranking_reward>();
			ex_popup.Init();
		}
	}

	private bool CheckNetworkUpdate()
	{
		return true;
	}


}
