/// <summary>
/// A Unity popup that walks the player through leaving or finishing an arena run, and can also list
/// every arena prize in tabs. Init picks a layout from the Mode. The confirm modes show the current
/// record and the prize banners that would be earned. When Yes is pressed, finishArena calls
/// LdbArena.Finish, waits for its callback, then opens a fresh copy of this popup in END or CLEAR
/// mode and passes onFinishArena along. The caller runs only once Close is pressed on that result
/// popup. CONFIRM_ALL_PRIZE skips all of that; it switches to the tabbed root and builds banner
/// lists through Refresh, which ChangeTab calls again whenever the tab changes.
/// </summary>
public class ui_popup_arena_confirm : YesNoButtonPopup
{
	public enum Mode
    {
		END_CONFIRM,
		END,
		CLEAR_CONFIRM,
		CLEAR,
		GUP_CONFIRM,
		CONFIRM_ALL_PRIZE,
    }

	/// <summary>
	/// Set by Init and read by every later handler (Yes, Close, finishArena). It decides which
	/// follow-up popup opens and whether onFinishArena runs.
	/// </summary>
	public Mode nowMode;

	/// <summary>
	/// Created fresh in each non-tab Init. It collects the blocks to show, top to bottom, and is
	/// then handed to ResizePopup. SetTitle inserts into it, so SetTitle must run after this list
	/// exists.
	/// </summary>
	private System.Collections.Generic.List<UnityEngine.Transform> contentsList = null;
	/// <summary>
	/// Root for the single-page layout; Init activates it for every mode except CONFIRM_ALL_PRIZE.
	/// </summary>
	public UnityEngine.GameObject withoutTab;
	/// <summary>
	/// Root for the tabbed prize list; Init activates it only for CONFIRM_ALL_PRIZE.
	/// </summary>
	public UnityEngine.GameObject withTab;

	// タイトル部分
	public UILabel titleLabel;
	/// <summary>
	/// Placed by SetTitle 30 units outside the left edge of the title text.
	/// </summary>
	public UnityEngine.Transform titleArrowL;
	public UnityEngine.Transform titleArrowR;

	// 説明文
	public UnityEngine.GameObject go_overview;
	/// <summary>
	/// The record block, which holds the "Number" child and the win/lose labels; destroyed in END
	/// and CLEAR modes.
	/// </summary>
	public UnityEngine.GameObject explains;
	public UnityEngine.GameObject go_explain;
	public UnityEngine.GameObject go_largeWin;
	public UnityEngine.GameObject go_largeLose;
	public UnityEngine.GameObject go_clearOnly;

	// 賞品一覧
	public UnityEngine.GameObject scrollObject;
	// 賞品一覧のパネル
	public UnityEngine.GameObject scrollPanel;
	// 賞品一覧のドラッグバー
	public UnityEngine.GameObject scrollBar;
	// 賞品一覧のサイズ調整用
	public UnityEngine.GameObject scrollPanelSizeDummy;
	// 「勝ち点報酬」プレートの横に付けるラベル
	public UnityEngine.GameObject gup_Label;
	// 「最終報酬」プレートの横に付けるラベル
	public UnityEngine.GameObject clear_Label;

	/// <summary>
	/// Prefab instantiated once per prize row, in Init's scroll panel and in Refresh's banner_root.
	/// </summary>
	public UnityEngine.GameObject bannerPrefab;
	/// <summary>
	/// Filled in Init from the highest win-count reward tier the player has reached.
	/// </summary>
	private seq_event_prize_detail_popup.Prize gup_prize;
	/// <summary>
	/// Filled in Init only in CLEAR_CONFIRM, from the clear reward row whose lose_count matches the
	/// player's losses.
	/// </summary>
	private seq_event_prize_detail_popup.Prize clear_prize;

	// 注意書き
	public UnityEngine.GameObject go_confirm;

	// ボタン
	private int nowButtonID = 0;
	/// <summary>
	/// Always appended last to contentsList, so the buttons end up at the bottom of the resized
	/// popup.
	/// </summary>
	public UnityEngine.GameObject buttons;
	public UnityEngine.GameObject closeButton;
	public UnityEngine.GameObject explainButton;
	/// <summary>
	/// Shown by Refresh only when the button id is 1.
	/// </summary>
	public UnityEngine.GameObject registPlayerButton;
	public UnityEngine.GameObject yesnoButton;

	public UnityEngine.GameObject titlewithTab;
	public UnityEngine.GameObject tab;
	private TabManager tab_manager;
	/// <summary>
	/// Rebuilt on each Refresh from one master list; element ii matches row ii of that list and
	/// banner ii.
	/// </summary>
	private seq_event_prize_detail_popup.Prize[] withtab_prize_list;
	/// <summary>
	/// Marker shown beside the gup row the player currently qualifies for. Refresh hides it when no
	/// row qualifies.
	/// </summary>
	public UnityEngine.GameObject getNowSprite;
	public UIGrid banner_root;
	/// <summary>
	/// Captured once in Awake. Refresh resets banner_root to this position before scrolling it, so
	/// scroll offsets from earlier tabs do not add up.
	/// </summary>
	private UnityEngine.Vector3 firstPosition_bannerroot;

	/// <summary>
	/// Received from the caller and forwarded unchanged to the END/CLEAR popup. It is invoked only
	/// from PressCloseButton in those modes.
	/// </summary>
	private System.Action onFinishArena;

	/// <summary>
	/// Non-null only while finishArena is waiting for the server reply; the null check stops a
	/// second connecting popup from opening.
	/// </summary>
	private UnityEngine.GameObject connecting_popup;

	void Awake()
	{
		this.firstPosition_bannerroot = this.banner_root.transform.localPosition;
	}

	/// <summary>
	/// modeCAP_withbutton matters only in CONFIRM_ALL_PRIZE, where it picks the button set in
	/// Refresh: 0 shows Explain and Close, 1 shows Registered Player and Close. The other modes
	/// fill contentsList in a fixed order: title, overview, record, prize scroll, notice, buttons.
	/// </summary>
	public void Init(ui_popup_arena_confirm.Mode _mode, int modeCAP_withbutton = 0, System.Action on_finish_arena = null)
	{
		this.nowMode = _mode;
		this.nowButtonID = modeCAP_withbutton;
		this.onFinishArena = on_finish_arena;

		if (this.nowMode == Mode.CONFIRM_ALL_PRIZE)
        {
			this.withoutTab.SetActive(false);
			this.withTab.SetActive(true);
			// Returns early, so nothing below, including the contentsList setup and ResizePopup,
			// runs for the tabbed layout.
			this.InitWithTab(this.nowButtonID);
			return;
        }
        else
        {
			this.withoutTab.SetActive(true);
			this.withTab.SetActive(false);
        }

		LdbArena lda = LDBManager.Instance.GetTable<LdbArena>();
		this.contentsList = new System.Collections.Generic.List<UnityEngine.Transform>();

		switch (this.nowMode)
		{
			case Mode.END_CONFIRM:
				this.SetTitle("退場？");
				break;
			case Mode.END:
			case Mode.CLEAR:
				this.SetTitle("アリーナ戦終了");
				break;
			case Mode.CLEAR_CONFIRM:
				this.SetTitle("[FFFF00]アリーナ戦完走!![-]");
				break;
		}

		UILabel lb = this.go_overview.GetComponent<UILabel>();
		switch (this.nowMode)
		{
			case Mode.END_CONFIRM:
				UnityEngine.Object.Destroy(lb.gameObject);
				break;
			case Mode.END:
			case Mode.CLEAR:
				lb.text = "賞品をプレゼントボックスに送りました。";
				lb.pivot = UIWidget.Pivot.Center;
				this.contentsList.Add(this.go_overview.transform);
				break;
			case Mode.CLEAR_CONFIRM:
				// ClearWinCount is the number of wins needed to finish the run; the message states
				// that target as reached.
				lb.text = lda.ClearWinCount.ToString() + "勝達成！\nアリーナ戦を完走しました。";
				this.contentsList.Add(this.go_overview.transform);
				break;
		}

		UILabel LabelExplain = this.go_explain.GetComponent<UILabel>();
		UILabel labelExplain = this.go_largeLose.GetComponent<UILabel>();
		UnityEngine.GameObject gameobj_win;
		switch (this.nowMode)
		{
			case Mode.END_CONFIRM:
				LabelExplain.text = "今回の成績                                  \n\n\n下記賞品を獲得できます。";
				this.go_clearOnly.SetActive(false);
				// The win count is drawn by the "Number" child through SendMessage, so that child
				// must have Init and SetNumber receivers. Init is sent before SetNumber.
				gameobj_win = this.explains.transform.Find("Number").gameObject;
				gameobj_win.SendMessage("Init");
				gameobj_win.SendMessage("SetNumber", lda.WinCount);
				// Only the losses appear as text here; the win count is drawn by the Number object
				// placed before this label.
				labelExplain.text = "[FFFFFF]勝" + lda.LoseCount.ToString() + "敗[-]";
				this.contentsList.Add(this.explains.transform);
				break;
			case Mode.END:
			case Mode.CLEAR:
				UnityEngine.Object.Destroy(this.explains);
				break;
			case Mode.CLEAR_CONFIRM:
				LabelExplain.text = "今回の成績                                  \n\n\n下記賞品を獲得できます。";
				this.go_clearOnly.SetActive(true);
				gameobj_win = this.explains.transform.Find("Number").gameObject;
				gameobj_win.SendMessage("Init");
				gameobj_win.SendMessage("SetNumber", lda.WinCount);
				labelExplain.text = "[FFFFFF]勝" + lda.LoseCount.ToString() + "敗[-]";
				this.contentsList.Add(this.explains.transform);
				break;
		}
		// Activated before the mode switch so it is part of the layout while ResizePopup measures;
		// the confirm branch below turns it off again after SizeToFit.
		this.scrollPanelSizeDummy.SetActive(true);
		
		switch (this.nowMode)
		{
			case Mode.END_CONFIRM:
			case Mode.CLEAR_CONFIRM:
				// Scaled to the scroll panel's clip width (z) and height (w), so the prize area is
				// measured at its clipped size. The banners have not been added yet at this point.
				this.scrollPanelSizeDummy.transform.localScale = new UnityEngine.Vector3(this.scrollPanel.GetComponent<UIPanel>().clipRange.z, this.scrollPanel.GetComponent<UIPanel>().clipRange.w, 1f);
				this.contentsList.Add(this.scrollObject.transform);
				break;
			case Mode.END:
			case Mode.CLEAR:
				this.scrollObject.SetActive(false);
				break;
		}

		UILabel lbConf = this.go_confirm.GetComponent<UILabel>();
		switch (this.nowMode)
		{
			case Mode.END_CONFIRM:
				lbConf.text = "アリーナ戦を退場しますか？";
				this.contentsList.Add(this.go_confirm.transform);
				break;
			case Mode.END:
			case Mode.CLEAR:
                // In END and CLEAR the notice label is also rescaled to 20 in x and y, along with
                // the yellow notice text.
                lbConf.transform.localScale = new UnityEngine.Vector3(20, 20, 1);
				lbConf.text = "[FFFF00]※賞品の習得コーチとミサンガは選手保有枠に追加されます。";
				this.contentsList.Add(this.go_confirm.transform);
				break;
			case Mode.CLEAR_CONFIRM:
				lbConf.text = "アリーナ戦を終了しますか？";
				this.contentsList.Add(this.go_confirm.transform);
				break;
		}

		switch (this.nowMode)
		{
			case Mode.END_CONFIRM:
			case Mode.CLEAR_CONFIRM:
				this.yesnoButton.SetActive(true);
				this.explainButton.SetActive(false);
                this.registPlayerButton.SetActive(false);
                this.closeButton.SetActive(false);
                break;
			case Mode.END:
			case Mode.CLEAR:
				this.yesnoButton.SetActive(false);
				this.explainButton.SetActive(false);
				this.registPlayerButton.SetActive(false);
				this.closeButton.SetActive(true);
				// With the other three button groups hidden, Close is centred at x 0, y 0, with z
				// -1.
				this.closeButton.transform.localPosition = new UnityEngine.Vector3(0f, 0f, -1f);
				break;
		}
		this.contentsList.Add(this.buttons.transform);

		// The list must be complete before SizeToFit, since SizeToFit lays out exactly these
		// transforms.
		base.gameObject.GetComponent<ResizePopup>().contents = this.contentsList;
		base.GetComponent<ResizePopup>().SizeToFit();

		switch (this.nowMode)
		{
			case Mode.END_CONFIRM:
			case Mode.CLEAR_CONFIRM:

				// Turned off once sizing is done, before the banners are added to the same scroll
				// panel.
				this.scrollPanelSizeDummy.SetActive(false);

				bool _isClear = false;

				switch (this.nowMode)
				{
					case Mode.END_CONFIRM:
						_isClear = false;
						break;
					case Mode.CLEAR_CONFIRM:
						_isClear = true;
						break;
				}

				float totalSizeY = 0.0f;
				
				UnityEngine.GameObject gup_banner = NGUITools.AddChild(this.scrollPanel, this.bannerPrefab);
				EventPrizeBannerForMultiPrize gup_bannerScript = gup_banner.GetComponent<EventPrizeBannerForMultiPrize>();
				// Keeps only tiers at or below the current win count. The descending sort then
				// puts the highest one first. Example: tiers at 3, 5 and 7 wins with WinCount 6
				// leave 5 and 3, so the 5-win tier is used.
				System.Collections.Generic.List<LdbArena.GUP_REWARD_DATA> gup_list = lda.GupRrewardsMaster.FindAll(x => x.win_count <= lda.WinCount);
				gup_list.Sort((_a, _b) => _b.win_count - _a.win_count);
				LdbArena.GUP_REWARD_DATA data = gup_list[0];

				// One PrizeOne per reward. The name gets "×" plus the quantity appended, for
				// example a name with num 3 becomes "name×3".
				gup_prize.prizes = new seq_event_prize_detail_popup.PrizeOne[data.rewards.Count];
				for (int ii = 0; ii < gup_prize.prizes.Length; ++ii)
				{
					gup_prize.prizes[ii].type = data.rewards[ii].bonus_type;
					gup_prize.prizes[ii].param = data.rewards[ii].param;
					gup_prize.prizes[ii].name = data.rewards[ii].name + "×" + data.rewards[ii].num;
					gup_prize.prizes[ii].num = data.rewards[ii].num;
				}

				gup_prize.is_me = false;
				gup_bannerScript.Init(gup_prize, null, this);

				switch (this.nowMode)
				{
					case Mode.END_CONFIRM:
						// Child 1 of the banner prefab holds a "Label_Range" label. Each case
						// writes the tier's win threshold in yellow, overwriting whatever the
						// banner Init set.
						gup_banner.transform.GetChild(1).Find("Label_Range").gameObject.GetComponent<UILabel>().text = "[FFFF00]" + data.win_count + "勝[-]";
						break;
					case Mode.END:
						gup_banner.transform.GetChild(1).Find("Label_Range").gameObject.GetComponent<UILabel>().text = "[FFFF00]" + data.win_count + "勝[-]";
						break;
					case Mode.CLEAR_CONFIRM:
						gup_banner.transform.GetChild(1).Find("Label_Range").gameObject.GetComponent<UILabel>().text = "[FFFF00]" + data.win_count + "勝[-]";
							break;
					case Mode.CLEAR:
						gup_banner.transform.GetChild(1).Find("Label_Range").gameObject.GetComponent<UILabel>().text = "[FFFF00]" + data.win_count + "勝[-]";
						break;
				}

				// Positions start from the top of the clip area. Example: clip height 600 gives
				// -300 + 130 = -170, so the gup banner sits at y 170. Two prizes then add 280,
				// bringing totalSizeY to 110.
				totalSizeY -= this.scrollPanel.GetComponent<UIPanel>().clipRange.w / 2;
				totalSizeY += 130f;

				gup_banner.transform.localPosition = new UnityEngine.Vector3(gup_banner.transform.localPosition.x, -totalSizeY, gup_banner.transform.localPosition.z);

				totalSizeY += 140 * gup_prize.prizes.Length;

				// The "win-point reward" side label is placed 110 units above the gup banner.
				this.gup_Label.gameObject.SetActive(true);
				this.gup_Label.gameObject.transform.localPosition = gup_banner.transform.localPosition;
				this.gup_Label.gameObject.transform.localPosition += new UnityEngine.Vector3(0, 110, 0);

				if (_isClear)
				{
					UnityEngine.GameObject clear_banner = NGUITools.AddChild(this.scrollPanel, this.bannerPrefab);
					EventPrizeBannerForMultiPrize clear_bannerScript = clear_banner.GetComponent<EventPrizeBannerForMultiPrize>();
					// Matches on exact lose_count, so the clear reward shown is the one for this
					// exact number of losses.
					LdbArena.CLEAR_REWARD_DATA cdata = lda.ClearRrewardsMaster.Find(x => x.lose_count == lda.LoseCount);

					this.clear_prize.prizes = new seq_event_prize_detail_popup.PrizeOne[cdata.rewards.Count];
					for (int ii = 0; ii < this.clear_prize.prizes.Length; ++ii)
					{
						this.clear_prize.prizes[ii].type = cdata.rewards[ii].bonus_type;
						this.clear_prize.prizes[ii].param = cdata.rewards[ii].param;
						this.clear_prize.prizes[ii].name = cdata.rewards[ii].name + "×" + cdata.rewards[ii].num;
						this.clear_prize.prizes[ii].num = cdata.rewards[ii].num;
					}

					this.clear_prize.is_me = false;
					clear_bannerScript.Init(this.clear_prize, null, this);

					switch (this.nowMode)
					{
						case Mode.CLEAR_CONFIRM:
							// Zero losses uses the undefeated wording; any other count shows wins
							// and losses, both in yellow.
							clear_banner.transform.GetChild(1).Find("Label_Range").GetComponent<UILabel>().text = 
								cdata.lose_count == 0 ? "[FFFF00]" + lda.ClearWinCount + "勝無敗[-]" : "[FFFF00]" + lda.ClearWinCount + "勝" + cdata.lose_count + "敗[-]";
							break;
						case Mode.CLEAR:
							clear_banner.transform.GetChild(1).Find("Label_Range").GetComponent<UILabel>().text =
								cdata.lose_count == 0 ? "[FFFF00]" + lda.ClearWinCount + "勝無敗[-]" : "[FFFF00]" + lda.ClearWinCount + "勝" + cdata.lose_count + "敗[-]";
							break;
					}

					// Continuing the example above, 110 + 110 = 220, so the clear banner goes to y
					// -220 and its label to y -110.
					totalSizeY += 110f;

					clear_banner.transform.localPosition = new UnityEngine.Vector3(clear_banner.transform.localPosition.x, -totalSizeY, clear_banner.transform.localPosition.z);

					this.clear_Label.gameObject.SetActive(true);
					this.clear_Label.gameObject.transform.localPosition = clear_banner.transform.localPosition;
					this.clear_Label.gameObject.transform.localPosition += new UnityEngine.Vector3(0, 110, 0);
				}
				
				// スクロールバーの有効化
				UnityEngine.BoxCollider bc = NGUITools.AddWidgetCollider(this.scrollPanel.gameObject);
				// Keeps the x and y of the collider fitted by AddWidgetCollider to the scroll
				// panel's widgets, and moves its centre to z -1.
				bc.center = new UnityEngine.Vector3(bc.center.x, bc.center.y, -1f);


				break;
		}
	}

	/// <summary>
	/// Always opens on tab 0, the win rewards. The button set comes from nowButtonID, not from the
	/// buttonID parameter.
	/// </summary>
	private void InitWithTab(int buttonID = 0)
    {
		this.tab_manager = this.tab.GetComponent<TabManager>();
		this.Refresh(0, this.nowButtonID);
	}

	/// <summary>
	/// _tab_id picks the source table: 0 is win rewards, 1 is gup (win-point) rewards, 2 is clear
	/// rewards. Each row becomes one Prize, and then one banner under banner_root.
	/// </summary>
	private void Refresh(int _tab_id, int buttonID = 0)
    {
		if (0 < this.banner_root.transform.childCount)
        {
			// Destroys earlier banners, walking down from the last child. The loop stops once i
			// reaches 0, so child 0 is left in place.
			for (int i = this.banner_root.transform.childCount - 1; 0 <= (i - 1); --i)
            {
				UnityEngine.GameObject.Destroy(this.banner_root.transform.GetChild(i).gameObject);
            }
        }

		LdbArena lda = LDBManager.Instance.GetTable<LdbArena>();

		System.Collections.Generic.List<LdbArena.GUP_REWARD_DATA> gup_list = new System.Collections.Generic.List<LdbArena.GUP_REWARD_DATA>();
		System.Collections.Generic.List<LdbArena.WIN_REWARD_DATA> win_list = new System.Collections.Generic.List<LdbArena.WIN_REWARD_DATA>();
		System.Collections.Generic.List<LdbArena.CLEAR_REWARD_DATA> clear_list = new System.Collections.Generic.List<LdbArena.CLEAR_REWARD_DATA>();

		switch (_tab_id)
        {
			case 0:
				win_list = lda.WinRrewardsMaster;
				withtab_prize_list = new seq_event_prize_detail_popup.Prize[win_list.Count];
				for (int ii = 0; ii < win_list.Count; ++ii)
                {
					withtab_prize_list[ii].prizes = new seq_event_prize_detail_popup.PrizeOne[win_list[ii].rewards.Count];
					for (int jj = 0; jj < this.withtab_prize_list[ii].prizes.Length; ++jj)
					{
						this.withtab_prize_list[ii].prizes[jj].type = win_list[ii].rewards[jj].bonus_type;
						this.withtab_prize_list[ii].prizes[jj].param = win_list[ii].rewards[jj].param;
						this.withtab_prize_list[ii].prizes[jj].name = win_list[ii].rewards[jj].name + "×" + win_list[ii].rewards[jj].num;
						this.withtab_prize_list[ii].prizes[jj].num = win_list[ii].rewards[jj].num;
					}
					this.withtab_prize_list[ii].is_me = false;
				}
				
				break;
			case 1:
				gup_list = lda.GupRrewardsMaster;
				withtab_prize_list = new seq_event_prize_detail_popup.Prize[gup_list.Count];
				for (int ii = 0; ii < gup_list.Count; ++ii)
				{
					withtab_prize_list[ii].prizes = new seq_event_prize_detail_popup.PrizeOne[gup_list[ii].rewards.Count];
					for (int jj = 0; jj < this.withtab_prize_list[ii].prizes.Length; ++jj)
					{
						this.withtab_prize_list[ii].prizes[jj].type = gup_list[ii].rewards[jj].bonus_type;
						this.withtab_prize_list[ii].prizes[jj].param = gup_list[ii].rewards[jj].param;
						this.withtab_prize_list[ii].prizes[jj].name = gup_list[ii].rewards[jj].name + "×" + gup_list[ii].rewards[jj].num;
						this.withtab_prize_list[ii].prizes[jj].num = gup_list[ii].rewards[jj].num;
					}
					this.withtab_prize_list[ii].is_me = false;
				}
				break;
			case 2:
				clear_list = lda.ClearRrewardsMaster;
				// The list is the table's own object, so this in-place sort reorders LdbArena's
				// clear rewards by lose_count, highest first, for later readers too.
				clear_list.Sort((a, b) => b.lose_count - a.lose_count);

				withtab_prize_list = new seq_event_prize_detail_popup.Prize[clear_list.Count];
				for (int ii = 0; ii < clear_list.Count; ++ii)
				{
					withtab_prize_list[ii].prizes = new seq_event_prize_detail_popup.PrizeOne[clear_list[ii].rewards.Count];
					for (int jj = 0; jj < this.withtab_prize_list[ii].prizes.Length; ++jj)
					{
						this.withtab_prize_list[ii].prizes[jj].type = clear_list[ii].rewards[jj].bonus_type;
						this.withtab_prize_list[ii].prizes[jj].param = clear_list[ii].rewards[jj].param;
						this.withtab_prize_list[ii].prizes[jj].name = clear_list[ii].rewards[jj].name + "×" + clear_list[ii].rewards[jj].num;
						this.withtab_prize_list[ii].prizes[jj].num = clear_list[ii].rewards[jj].num;
					}
					this.withtab_prize_list[ii].is_me = false;
				}
				
				break;
		}

		if (null != this.tab_manager)
        {
			int? tmp_id = _tab_id;
			if (0 <= tmp_id)
            {
				// Re-initialises the tab strip on every refresh with the selected index and
				// ChangeTab as its callback.
				this.tab_manager.Init((int)tmp_id, this.ChangeTab);
			}
		}

		// 生成
		if (null != banner_root && null != bannerPrefab)
		{
			this.banner_root.transform.localPosition = firstPosition_bannerroot;

			float getSpriteY = 0f;
			float scrollY = 0f;
			bool isGetNow = false;

			UnityEngine.GameObject root_ = this.banner_root.gameObject;
			if (null != root_)
			{
				float totalSizeY_banner = 0.0f;

				for (int ii = 0; ii < this.withtab_prize_list.Length; ++ii)
				{
					// 一行作成
					UnityEngine.GameObject banner = NGUITools.AddChild(root_, this.bannerPrefab);
					if (null != banner)
					{
						EventPrizeBannerForMultiPrize bannerScript = banner.GetComponent<EventPrizeBannerForMultiPrize>();
						if (null != bannerScript)
						{
							// The range colour is set before Init so the banner is built with it.
							bannerScript.rank_range_color = UnityEngine.Color.yellow;
							bannerScript.Init(this.withtab_prize_list[ii], null, this);
						}
						switch (_tab_id)
						{
							case 0:
								banner.transform.GetChild(1).Find("Label_Range").gameObject.GetComponent<UILabel>().text = "[FFFF00]" + win_list[ii].win_count + "勝達成[-]";
								break;
							case 1:
								// A tier whose win count equals ClearWinCount is labelled as a
								// finish; lower tiers are labelled as leaving early.
								banner.transform.GetChild(1).Find("Label_Range").gameObject.GetComponent<UILabel>().text = (gup_list[ii].win_count == lda.ClearWinCount)
									? "[FFFF00]" + gup_list[ii].win_count + "勝で終了[-]" : "[FFFF00]" + gup_list[ii].win_count + "勝で退場[-]";
								break;
							case 2:
								banner.transform.GetChild(1).Find("Label_Range").gameObject.GetComponent<UILabel>().text =
									(clear_list[ii].lose_count == 0) ? "[FFFF00]" + lda.ClearWinCount + "勝無敗" : "[FFFF00]" + lda.ClearWinCount + "勝" + clear_list[ii].lose_count + "敗[-]";
								break;
						}

						// Banners stack downward from y 0, each 20 units below the measured bottom
						// of the previous one. Example: banners 150 tall go to y 0, -170, -340.
						banner.transform.localPosition = new UnityEngine.Vector3(banner.transform.localPosition.x, totalSizeY_banner, banner.transform.localPosition.z);
						UnityEngine.Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(root_.transform, banner.transform);
						totalSizeY_banner -= bounds.size.y + 20;

						// 現在取得できる勝点帯なら
						if (lda.IsArenaEntry && _tab_id == 1 && lda.WinCount >= gup_list[0].win_count && lda.WinCount >= gup_list[ii].win_count)
						{
							// The marker's y is the banner's y plus the y of its child 1, minus 6.
							getSpriteY = banner.transform.localPosition.y + banner.transform.GetChild(1).gameObject.transform.localPosition.y - 6f;
							scrollY = banner.transform.localPosition.y;
							isGetNow = true;
						}
					}
				}
			}

			{
				UIDraggablePanel draggablePanel = this.banner_root.GetComponentInParent<UIDraggablePanel>();
				if (null != draggablePanel)
				{
					// Run after all banners are placed, and before the manual banner_root offset
					// below.
					draggablePanel.ResetPosition();
				}
			}

			// 現在獲得できるものに合わせて画像の表示位置を変える
			if (isGetNow)
            {
				this.getNowSprite.SetActive(true);
				UnityEngine.Bounds size_ = NGUIMath.CalculateRelativeWidgetBounds(this.banner_root.transform);

				// スクロールしきれるかどうか
				if (size_.size.y - (this.banner_root.transform.localPosition.y - scrollY) >= this.scrollPanel.GetComponent<UIPanel>().clipRange.w)
                {
					this.getNowSprite.transform.localPosition = new UnityEngine.Vector3(-240.0f, getSpriteY, 0f);

					this.banner_root.transform.localPosition -= new UnityEngine.Vector3(0, scrollY, 0);
                }
                else
                {
					this.getNowSprite.transform.localPosition = new UnityEngine.Vector3(-240.0f, getSpriteY, 0f);

					// Example: content height 1000 and clip height 600 put banner_root at y 400.
					this.banner_root.transform.localPosition = new UnityEngine.Vector3(0.0f, NGUIMath.CalculateRelativeWidgetBounds(this.banner_root.transform).size.y - this.scrollPanel.GetComponent<UIPanel>().clipRange.w, 0);
				}
			}
			else
            {
				this.getNowSprite.SetActive(false);
            }
		}

		// Any buttonID other than 0 or 1 leaves the button objects as they already were.
		switch (buttonID)
        {
			case 0:
				this.yesnoButton.SetActive(false);
				this.explainButton.SetActive(true);
				this.registPlayerButton.SetActive(false);
				this.closeButton.SetActive(true);
				break;
			case 1:
				this.yesnoButton.SetActive(false);
				this.explainButton.SetActive(false);
				this.registPlayerButton.SetActive(true);
				this.closeButton.SetActive(true);
				break;
		}

		// スクロールバーの有効化
		if (null != banner_root)
		{
			// Added after the banners exist so the fitted collider covers all of them.
			UnityEngine.BoxCollider bc = NGUITools.AddWidgetCollider(banner_root.gameObject);
			bc.center = new UnityEngine.Vector3(bc.center.x, bc.center.y, -1f);
		}
	}

	private void SetTitle(string title)
    {
        this.titleLabel.text = title;

        // 三角位置を左右反転して再セット
        this.titleLabel.pivot = UIWidget.Pivot.Left;
        float x = this.titleLabel.transform.localPosition.x - 30f;
        this.titleArrowL.localPosition = new UnityEngine.Vector3(x, this.titleArrowL.localPosition.y, this.titleArrowL.localPosition.z);
        this.titleLabel.pivot = UIWidget.Pivot.Right;
        x = this.titleLabel.transform.localPosition.x + 30f;
        this.titleArrowR.localPosition = new UnityEngine.Vector3(x, this.titleArrowR.localPosition.y, this.titleArrowR.localPosition.z);

        this.titleLabel.transform.parent.gameObject.SetActive(true);
        // Inserted at index 0 so the title block is always first in the layout, whatever was added
        // before.
        this.contentsList.Insert(0, this.titleLabel.transform.parent);
    }

	private void ChangeTab(int _tab_id)
    {
		// Refresh takes the value passed here minus one. For example, 2 opens case 1, the gup
		// rewards.
		this.Refresh(_tab_id - 1, this.nowButtonID);
	}

	public void PressNoButton()
	{
		if (this.IsClosing)
		{
			return;
		}
		this.Close();
	}

	/// <summary>
	/// In END_CONFIRM a second yes/no popup shows the wins still needed (ClearWinCount 10 and
	/// WinCount 7 show 3). Its Yes invokes call_FinishArena on this object by name. Every other
	/// mode finishes straight away.
	/// </summary>
	public void PressYesButton()
	{
		if (this.IsClosing)
		{
			return;
		}

		LdbArena lda = LDBManager.Instance.GetTable<LdbArena>();

		if (this.nowMode == Mode.END_CONFIRM)
		{
			UnityEngine.GameObject postPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message_yesno"
				, new UnityEngine.Vector3(0, 0, this.transform.localPosition.z - 10), this);
			postPopup.GetComponent<ui_popup_message_yesno>().SetTitle("退場？");
			string message = "アリーナの完走まであと[FF0000]" + (lda.ClearWinCount - lda.WinCount).ToString() + "[-]勝です" + "\n" +
				"本当に退場してもよろしいですか？";
			postPopup.GetComponent<ui_popup_message_yesno>().SetMessage(message);
			postPopup.GetComponent<ui_popup_message_yesno>().target = base.gameObject;
			postPopup.GetComponent<ui_popup_message_yesno>().yesFunctionName = "call_FinishArena";
			postPopup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
		{
			this.call_FinishArena();
		}
	}

	private void call_FinishArena()
    {
		StartCoroutine(this.finishArena());
    }

	/// <summary>
	/// error_code -1 means "no reply yet". The Finish callback replaces it, and the loop yields one
	/// frame at a time until that happens. In END and CLEAR no request is sent and the value stays
	/// -1.
	/// </summary>
	private System.Collections.IEnumerator finishArena()
    {
		int error_code = -1;

		if (this.nowMode == Mode.END_CONFIRM || this.nowMode == Mode.CLEAR_CONFIRM)
		{
			if (null == connecting_popup)
			{
				connecting_popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_connecting"
					, new UnityEngine.Vector3(0, 0, this.transform.localPosition.z - 10), this);
			}

			// 退場または完走した際の呼び出し
			LdbArena lda = LDBManager.Instance.GetTable<LdbArena>();
			// Finish gets 1 for leaving early (END_CONFIRM) and 2 for finishing (CLEAR_CONFIRM).
			lda.Finish(this.nowMode == Mode.END_CONFIRM ? 1 : 2
				, (err) => { error_code = err; });

			while (-1 == error_code)
			{
				yield return null;
			}

			if (null != connecting_popup)
			{
				connecting_popup.GetComponent<SeqPopup>().Close();
				connecting_popup = null;
			}
		}

		// Only positive codes count as failure. On failure an error popup opens and this popup
		// still closes, with no result popup and no onFinishArena call.
		if (0 < error_code)
		{
			UnityEngine.GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_message"
				, new UnityEngine.Vector3(0, 0, this.gameObject.transform.localPosition.z - 10), this);

			popup.GetComponent<ui_popup_message>().SetTitle("エラー");
			string message = string.Format("正しく通信が完了しませんでした。\n（コード：{0}）\n時間をおいて再度お試しいただくか、\nアプリ再起動をしてください。", error_code);
			popup.GetComponent<ui_popup_message>().SetMessage(message);
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
		else
        {
			// A new instance of this popup is opened for the result. It receives onFinishArena,
			// and this instance then closes.
			UnityEngine.GameObject popup_close = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_arena_confirm"
				, new UnityEngine.Vector3(0, 0, this.transform.localPosition.z - 10), this);

			// それぞれ次のポップアップに進む
			switch (this.nowMode)
			{
				case Mode.END_CONFIRM:
					popup_close.GetComponent<ui_popup_arena_confirm>().Init(Mode.END, 0, this.onFinishArena);
					break;
				case Mode.CLEAR_CONFIRM:
					popup_close.GetComponent<ui_popup_arena_confirm>().Init(Mode.CLEAR, 0, this.onFinishArena);
					break;
			}
		}

		this.Close();
	}

	/// <summary>
	/// In END and CLEAR the finish callback runs before Close. In other modes, Close just dismisses
	/// the popup.
	/// </summary>
	private void PressCloseButton()
    {
		if (this.IsClosing)
        {
			return;
        }

		if (this.nowMode == Mode.END || this.nowMode == Mode.CLEAR)
        {
			if (null != this.onFinishArena)
            {
				this.onFinishArena();
            }
        }
		
		this.Close();
    }

	/// <summary>
	/// Like the handlers above, it does nothing while the popup is closing, so repeated taps during
	/// the close cannot open another popup.
	/// </summary>
	public void PressExplainButton()
	{
		if (this.IsClosing)
        {
			return;
        }

		UnityEngine.GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_arena_reward_explain"
				, new UnityEngine.Vector3(0, 0, this.transform.localPosition.z - 10), this);
		go.GetComponent<ui_popup_arena_reward_explain>().Init();
    }

	/// <summary>
	/// Opens the registered-player popup in front of this one, at a z 10 lower, and calls its Init.
	/// </summary>
	public void PressRegistPlayerButton()
	{
		if (this.IsClosing)
		{
			return;
		}

		UnityEngine.GameObject go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_arena_registed_player"
				, new UnityEngine.Vector3(0, 0, this.transform.localPosition.z - 10), this);
		
		go.GetComponent<ui_popup_arena_registed_player>().Init();
	}
}
