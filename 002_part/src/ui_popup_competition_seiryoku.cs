/*
 * Shows the competition strength-info popup. The init coroutine reads the LdbCompetition state and
 * picks a header through HeaderInit. It fills infos with pages: a cumulative page first, then
 * daily pages. Then it hands those pages to contents_manager, waits for its ready callback, and
 * sizes the window from the heights of its children. OnChangePage retitles the header from the
 * same infos list as pages change. Closing sends an optional message to the receiver set by
 * SetMessageReceiver.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ポップアップ：対抗戦勢力情報確認
/// </summary>
public class ui_popup_competition_seiryoku : SeqPopup {
	/// <summary>
	/// ヘッダーの表示モード
	/// </summary>
	private enum MODE
	{
		/// <summary>
		/// The numeric values index title_sprite_name. SEIRYOKU also hides the in-team rank label,
		/// and JUNI shows it.
		/// </summary>
		SEIRYOKU = 0,
		JUNI = 1,
	}

	/// <summary>
	/// ポップアップのメインコンテンツを管理しているをスクリプト
	/// </summary>
	public CompetitionSeiryokuManager contents_manager = null;

	public Transform root_object = null;
	public Transform window_sprite = null;
	/// <summary>
	/// The receiver and method name are stored by SetMessageReceiver and used only in
	/// OnFinishToBack. The message is sent only when both are set.
	/// </summary>
	GameObject go_receiver = null;
	string receiver_fuc_name = string.Empty;
	public GameObject go_team_name = null;
	public UILabel label_team_name = null;
	public UILabel label_user_rank_in_team = null;
	public UILabel label_competition_name = null;
	public Transform title_root = null;
	public UILabel label_title = null;
	public UISprite title_base = null;
	public UILabel label_closing_now = null;
	public Transform title_parts = null;
	public Transform header_parts = null;
	public Transform contents_parts = null;
	public Transform button_parts = null;
	public UISprite title_sprite = null;
	
	/// <summary>
	/// Indexed by (int)MODE, so it needs one entry per mode. Both entries currently hold the same
	/// name.
	/// </summary>
	string[] title_sprite_name = new string[2] {
		"popup_titletext_seiryokukakunin",
		"popup_titletext_seiryokukakunin"
	};


	/// <summary>
	/// The page list. When filled, index 0 holds the cumulative data from GetTotalClanInfoData.
	/// OnChangePage and the JUNI header read it by page index.
	/// </summary>
	private List<LdbCompetition.DAILY_CLAN_INFO> infos = new List<LdbCompetition.DAILY_CLAN_INFO>();
	
	// =====================================================
	// unity methods
	
	/// <summary>
	/// Awake処理。
	/// </summary>
	void Awake()
	{
		// The hardware back button is enabled and routed to OnFinishToBack, so it behaves like the
		// close button.
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		// 戻るボタン時処理を登録
		on_back_button = this.OnFinishToBack;
	}
	
	/// <summary>
	/// Start処理。
	/// </summary>
	protected override void Start()
	{
		// StartCoroutine runs init up to its first yield right away, so HeaderInit and the filling
		// of infos happen before base.Start.
		StartCoroutine(this.init());
		base.Start();
	}
	
	/// <summary>
	/// Update処理。
	/// </summary>
	void Update()
	{
		base.Update();
	}


	private IEnumerator init()
	{
		LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();
		// team_data is read only when no_entry is false. A lookup with team id -1 still happens,
		// but its result is ignored.
		var team_data = lc.GetTeamData(lc.user_info.team_id);
		infos.Clear();
		string count_date = null;
		bool no_entry = -1 == lc.user_info.team_id;
		var is_match_term = lc.IsMatchTerm();
		bool is_daily_intarval = lc.IsDairyInterval(false);
		// IsMatchTerm() of -1 shows only a preparation notice and leaves infos empty. A value of 1
		// is the final-result path. Other values fall through to the daily-interval check.
		if (is_match_term == -1)
		{
			this.HeaderInit(no_entry ? null : team_data.name,
					null,
					null,
					"ただいま試合の準備をしております。\n開始までお待ちください。",
					MODE.SEIRYOKU
			);
		}
		else if (is_match_term == 1)
		{
			// Final results give the cumulative page plus one page per daily_clan_infos entry.
			// JUNI mode then shows the rank label from infos[0].
			if (lc.IsStartResultInfo())
			{
				infos.Add(lc.GetTotalClanInfoData());
				for (int i = 0; i < lc.daily_clan_infos.Length; i++)
				{
					infos.Add(lc.daily_clan_infos[i]);
				}
				this.HeaderInit((no_entry ? null : team_data.name),
				                (lc.event_data.name),
				                "最終結果　累計勢力情報",
				                null,
				                MODE.JUNI
				                );
			}
			else
			{
				this.HeaderInit(no_entry ? null : team_data.name,
				                null,
				                null,
				                "対抗戦結果集計中です。\n完了までお待ちください。",
				                MODE.SEIRYOKU
				                );
			}
		}
		else if (is_daily_intarval)
		{
			// The method returns a match id, or -1 while counting is unfinished. The match's end
			// time becomes count_date, which goes to contents_manager.Init.
			if (lc.IsDailyIntervalAndFinishedCounting() != -1)
			{
				var daily_match_data = lc.GetMatchData(lc.IsDailyIntervalAndFinishedCounting());
				if (daily_match_data.match_id != -1)
				{
					count_date = daily_match_data.end.ToString();
				}
				
				this.HeaderInit((no_entry ? null : team_data.name),
				                (lc.event_data.name),
				                "累計勢力情報",
				                null,
				                MODE.SEIRYOKU
				                );
				infos.Add(lc.GetTotalClanInfoData());
				infos.Add(lc.GetTodayClanInfoData(true));
			}
			else
			{
				this.HeaderInit(no_entry ? null : team_data.name,
				                null,
				                null,
				                "対抗戦結果集計中です。\n完了までお待ちください。",
				                MODE.SEIRYOKU
				                );
			}
		}
		else 
		{
			this.HeaderInit((no_entry ? null : team_data.name),
			                 (lc.event_data.name),
				              "累計勢力情報",
				              null,
					      MODE.SEIRYOKU
			);
			infos.Add(lc.GetTotalClanInfoData());
			infos.Add(lc.GetTodayClanInfoData(false));
		}

		// Waits one frame after the header setup before initializing the contents.
		yield return null;
		
		bool child_is_ready = false;
		if (null != contents_manager)
		{
			// 初期値として集計前のデータがあれば入れておく
			this.contents_manager.Init(infos.ToArray(), this.gameObject,
			                           () => {
				child_is_ready = true;
			},
			                           count_date
				                           );
			
		}

		// Polls each frame until contents_manager calls back, so the measurements below see the
		// finished content.
		while (!child_is_ready)
		{
			yield return null;	
		}

		float MARGIN = 30.0f;
		float SPACE = 10.0f;

		float scaleY = 0;;
		int child_num = 0;
		// Sums the bounds height of each direct child of root_object and counts the children.
		foreach (Transform child in this.root_object)
		{
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(
					this.root_object, child);
			scaleY += bounds.size.y;
			child_num++;
		}

		// ウインドウサイズ変更
		Vector3 scale = this.window_sprite.localScale;
		// With two children 100 and 200 high, the height is 300 + 60 + 10 + 40 = 410.
		scale.y = scaleY + MARGIN * 2 + SPACE * (child_num - 1) + 40;
		this.window_sprite.localScale = scale;

		// Placement starts 30 below the window's top edge, so 410 gives 175. Each part is placed
		// at the current top, and then top drops by that part's height plus SPACE.
		float top = scale.y * 0.5f - MARGIN;

		// タイトル部品の配置
		this.title_parts.localPosition =
			new Vector3(this.title_parts.localPosition.x, top,
					this.title_parts.localPosition.z);
		var bounds_temporary = NGUIMath.CalculateRelativeWidgetBounds(
				this.title_parts.parent.transform, this.title_parts);
		top -= bounds_temporary.size.y + SPACE;

		// ヘッダー部品の配置
		this.header_parts.localPosition =
			new Vector3(this.header_parts.localPosition.x, top,
					this.header_parts.localPosition.z);
		bounds_temporary = NGUIMath.CalculateRelativeWidgetBounds(
				this.header_parts.parent.transform, this.header_parts);
		top -= bounds_temporary.size.y + SPACE;

		// コンテンツ部品の配置
		bounds_temporary = NGUIMath.CalculateRelativeWidgetBounds(
				this.contents_parts.parent.transform, this.contents_parts);
		// The contents sit 280 below the current top. Their bounds are measured before the move,
		// since the size does not depend on position.
		this.contents_parts.localPosition =
			new Vector3(this.contents_parts.localPosition.x, top - 280,
					this.contents_parts.localPosition.z);
		top -= bounds_temporary.size.y + SPACE;

		// ボタン部品の配置
		this.button_parts.localPosition =
			new Vector3(this.button_parts.localPosition.x, top - 60,
					this.button_parts.localPosition.z);
	}

	// =====================================================
	// others
	
	/// <summary>
	/// 戻り先設定
	/// </summary>
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		// Nothing is sent on close unless this was called with a non-null object and a non-empty
		// method name.
		go_receiver = _go_receiver;
		receiver_fuc_name = _fuc_name;
	}

	/// <summary>
	/// ヘッダー初期化
	/// </summary>
	private void HeaderInit(string _team_name, string _competition_name, string _title, string _closing_text, MODE _mode)
	{
		// ヘッダー項目の間隔
		float space = 10.0f;
		// ヘッダーの高さ
		float header_height = 0.0f;

		// チーム名初期化
		Vector3 tmp = Vector3.zero;
		if (false == string.IsNullOrEmpty(_team_name))
		{
			this.go_team_name.SetActive(true);
			this.label_team_name.text = string.Format("あなたの所属チーム：{0}", _team_name);
			tmp = this.go_team_name.transform.localPosition;
			// ヘッダー項目のうち一番上にあるものなので、ストックしてある高さ分を足して
			// 配置場所を上に持ってくる必要がある。
			tmp.y = -header_height; 
			this.go_team_name.transform.localPosition = tmp;
			// 分類に関わらずチーム名が入るので、ここでヘッダー高さを増やす
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(
					this.label_team_name.transform.parent.transform, this.label_team_name.transform);
			header_height += bounds.size.y + space;
		}
		else
		{
			this.go_team_name.SetActive(false);
		}

		// 累計順位初期化
		if (_mode != MODE.JUNI)
		{
			// The JUNI branch reads infos[0]. init adds the pages before making this call.
			this.label_user_rank_in_team.gameObject.SetActive(false);
		}
		else
		{
			this.label_user_rank_in_team.text = 
		    string.Format("{0}：[FFFF00]{1}[-]位",
		                  "累計のあなたのチーム内順位",
		                  infos[0].user_rank_in_team >= 1 ? infos[0].user_rank_in_team.ToString() : "-"
		                 );
			tmp = this.label_user_rank_in_team.transform.localPosition;
			// ヘッダー項目のうち一番上にあるものなので、ストックしてある高さ分を足して
			// 配置場所を上に持ってくる必要がある。
			tmp.y = -header_height; 
			this.label_user_rank_in_team.transform.localPosition = tmp;
			// ここではチーム名の有無でスペース処理が変わる。上のチーム名処理済みなら、
			// ここでもスペースがいることを加味している。
			if (this.go_team_name.activeSelf)
			{
				var bounds = NGUIMath.CalculateRelativeWidgetBounds(
						this.label_user_rank_in_team.transform.parent.transform, this.label_user_rank_in_team.transform);
				header_height += bounds.size.y + space;
			}
			else
			{
				header_height += space;
			}
		}

		// 対抗戦名初期化
		if (string.IsNullOrEmpty(_competition_name) == false)
		{
			this.label_competition_name.cachedGameObject.SetActive(true);
			this.label_competition_name.text = string.Format("{0}", _competition_name);
			tmp = this.label_competition_name.transform.localPosition;
			tmp.y = -header_height; 
			this.label_competition_name.transform.localPosition = tmp;
			// 間を空けているので、ここでヘッダー高さを増やす
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(
					this.label_competition_name.transform.parent.transform, this.label_competition_name.transform);
			header_height += bounds.size.y + space;
		}
		else
		{
			this.label_competition_name.cachedGameObject.SetActive(false);
		}
		
		// タイトル初期化
		if (string.IsNullOrEmpty(_title) == false)
		{
			this.label_title.cachedGameObject.SetActive(true);
			this.label_title.text = string.Format("{0}", _title);
			SetTitleBase(true);

			tmp = this.title_root.transform.localPosition;
			tmp.y = -header_height; 
			this.title_root.transform.localPosition = tmp;
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(
					this.title_root.transform.parent.transform, this.title_root.transform);
			header_height += bounds.size.y + space;
		}
		else
		{
			// This hides title_root itself, whereas the other items hide only their label objects.
			this.title_root.gameObject.SetActive(false);
		}
		
		// 本日は試合が終わりました初期化
		if (string.IsNullOrEmpty(_closing_text) == false)
		{
			this.label_closing_now.cachedGameObject.SetActive(true);
			this.label_closing_now.text = string.Format("{0}", _closing_text);
			tmp = this.label_closing_now.transform.localPosition;
			tmp.y = -header_height;
			this.label_closing_now.transform.localPosition = tmp;
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(
					this.label_closing_now.transform.parent.transform, this.label_closing_now.transform);
			header_height += bounds.size.y + space;
		}
		else
		{
			this.label_closing_now.cachedGameObject.SetActive(false);
		}
		
		// タイトル画像初期化
		this.title_sprite.spriteName = title_sprite_name[(int)_mode];
	}

	/// <summary>
	/// 戻る側
	/// </summary>
	private void OnFinishToBack()
	{
		// The message is optional, but the popup always closes.
		if (null != this.go_receiver && !string.IsNullOrEmpty(this.receiver_fuc_name))
		{
			this.go_receiver.SendMessage(this.receiver_fuc_name);
		}

		this.Close();
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	private void OnClickClose()
	{
		this.OnFinishToBack();
	}

	/// <summary>
	/// ページが変更された
	/// </summary>
	/// <param name="_new_page_index">変更されたページのインデックス</param>
	private void OnChangePage(int _new_page_index)
	{
		var lc = LDBManager.Instance.GetTable<LdbCompetition>();
		int is_match_term = lc.IsMatchTerm();
		var page = _new_page_index;
		// Out-of-range indexes wrap around. With 3 pages, -1 becomes 2 and 3 becomes 0.
		if (0 > _new_page_index)
		{
			page = this.infos.Count - 1;
		}
		else if (this.infos.Count <= _new_page_index)
		{
			page = 0;
		}
		
		// The "final result" prefix appears only when IsMatchTerm() returns 1.
		string total_text = (is_match_term == 1) ? "最終結果　" : string.Empty;
		// A match_id of -1 marks the cumulative page. Other pages show match_id as the day number,
		// so match_id 2 gives the day-2 title.
		if (this.infos[page].match_id == -1)
		{
			this.label_title.text = string.Format(
					"{0}累計勢力情報", total_text);
			SetTitleBase(true);
		}
		else
		{
			this.label_title.text = string.Format(
					"{0}{1}日目勢力情報", total_text, this.infos[page].match_id.ToString());
			SetTitleBase(false);
		}

		// The rank caption assumes page 0 is the cumulative page and every other page is a single
		// day.
		this.label_user_rank_in_team.text =
			string.Format("{0}：[FFFF00]{1}[-]位",
				      (page == 0) ? "累計のあなたのチーム内順位" : "この日のあなたのチーム内順位",
				      this.infos[page].user_rank_in_team >= 1 ? this.infos[page].user_rank_in_team.ToString() : "-"
				     );

	}

	/// <summary>
	/// タイトルベース初期化
	/// </summary>
	private void SetTitleBase(bool _is_total)
	{
		// The cumulative title base is red and the daily one is teal. The width is the title
		// label's width plus 48.
		this.title_base.color = _is_total ? new Color(0.7372549f, 0.07843138f, 0f) : new Color(0f, 0.6431373f, 0.7372549f);
		var bounds = NGUIMath.CalculateRelativeWidgetBounds(
				this.label_title.transform.parent.transform, this.label_title.transform);
		this.title_base.transform.localScale =
			new Vector3(bounds.size.x + 48,
			            this.title_base.transform.localScale.y,
			            this.title_base.transform.localScale.z);
	}
}
