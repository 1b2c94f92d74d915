/*
 * Builds one prize banner for event reward lists. Each Init overload takes a different reward
 * record and sets the row's label (rank range, points, title or count). It stretches the
 * background sprite to fit the number of prizes and creates one child per prize under a grid.
 * Every overload stores the sequence and popup references that TouchPlayerIcon later uses to open
 * detail popups, and each prize child receives this object together with that method's name.
 * Overloads that take a tap callback call SettingBannerTap, while the goal-rush, win-count and
 * achievement overloads skip it.
 */
using UnityEngine;
using System.Linq;

// 賞品一覧画面のバナー
public class EventPrizeBannerForMultiPrize : MonoBehaviour{
	public UILabel rank_range;
	public GameObject go_range_parts_L;
	public GameObject go_range_parts_R;
	public GameObject go_prize_root;
	public GameObject one_prize_prefab;
	public GameObject go_rank_range_root;
	/// <summary>
	/// Background sprite. Its y scale is set to 100 per prize plus 18, and its bounds size the tap
	/// collider.
	/// </summary>
	public UISprite	sp_base;

	/// <summary>
	/// Sprite swapped in when the row has is_me set. Other rows keep the prefab's sprite.
	/// </summary>
	const string	MY_SP_BASE_NAME = "invitation_banner_base";

	/// <summary>
	/// Applied to rank_range each time its text is set.
	/// </summary>
	public Color rank_range_color = Color.white;

	/// <summary>
	/// Popup parents for TouchPlayerIcon. sequence_pp is preferred, and sequence_base is used only
	/// when sequence_pp is null.
	/// </summary>
	SeqBase	sequence_base;
	SeqPopup	sequence_pp;
	/// <summary>
	/// Invoked by OnClick. When it is null, SettingBannerTap disables the collider instead of
	/// sizing one.
	/// </summary>
	System.Action	on_tap_banner;

	/// <summary>
	/// Rank-range banner. It handles the background, tap setup, the object name "min-max" and one
	/// child per prize, then sets the rank label unless _disp_rank_range is false.
	/// </summary>
	public void Init(seq_event_prize_detail_popup.Prize _prize, SeqBase _sequence_base, SeqPopup _sequence_pp = null, bool _disp_rank_range = true, System.Action _on_tap_banner = null, bool _show_get_stamp = false){
		this.sequence_base = _sequence_base;
		this.sequence_pp = _sequence_pp;
		this.on_tap_banner = _on_tap_banner;

		if(null != this.sp_base){
			if(_prize.is_me){
				this.sp_base.spriteName = MY_SP_BASE_NAME;
			}
			Vector3	v = this.sp_base.transform.localScale;
			// Example: 3 prizes give a y scale of 3 * 100 + 18 = 318, and an empty prize array
			// leaves 18.
			v.y = (float)(_prize.prizes.Length * 100) + 18f;
			this.sp_base.transform.localScale = v;
		}
		// Runs after the resize so the collider measured from sp_base covers the stretched
		// background.
		this.SettingBannerTap();

		// Example: ranks 4 to 10 give the name "4-10".
		this.gameObject.name = _prize.rank_min.ToString() + "-" + _prize.rank_max.ToString();

		// 賞品達成表示
		if(null != this.go_prize_root && null != this.one_prize_prefab){
			UIGrid	uigrid = this.go_prize_root.GetComponent<UIGrid>();
			for(int i = 0; i < _prize.prizes.Length; ++i){
				GameObject	go_one_prize = NGUITools.AddChild(this.go_prize_root, this.one_prize_prefab);
				// The two-digit index keeps names in index order, e.g. "00_", "01_", "10_".
				go_one_prize.name = i.ToString("d2") + "_" + _prize.prizes[i].name;

				EPBfM_OnePrize	opbfm = go_one_prize.GetComponent<EPBfM_OnePrize>();
				// Passes this banner and the name of TouchPlayerIcon. The fourth argument is false
				// only for the first prize.
				opbfm.Init(this.gameObject, "TouchPlayerIcon", _prize.prizes[i], (0 != i)? true: false, false, _show_get_stamp);

				if(null != uigrid){
					// Flags the grid to lay out the added children again.
					uigrid.repositionNow = true;
				}
			}
		}

		// 順位表示
		if(!_disp_rank_range){
			// This is called without a null check, so go_rank_range_root must be assigned whenever
			// _disp_rank_range is false.
			this.go_rank_range_root.SetActive(false);
		}
		else if(null != this.rank_range){
			// Equal bounds show a single rank, e.g. 1 gives "1位". Otherwise a range is shown, e.g.
			// 4 and 10 give "4～10位".
			if(_prize.rank_min == _prize.rank_max){
				this.rank_range.text = _prize.rank_min.ToString("D") + "位";
			}
			else{
				this.rank_range.text = _prize.rank_min.ToString("D") + "～" + _prize.rank_max.ToString("D") + "位";
			}
			this.rank_range.color = rank_range_color;
		}
	}

	/// <summary>
	/// Point-threshold banner with one prize. The label shows the points, e.g. 500 gives "500pt",
	/// while the background keeps its size and the child keeps the prefab's name.
	/// </summary>
	public void Init(int point, seq_event_prize_detail_popup.PrizeOne _prize, bool _show_get_stamp, SeqBase _sequence_base, SeqPopup _sequence_pp, bool _disp_rank_range = true, System.Action _on_tap_banner = null){
		this.sequence_base = _sequence_base;
		this.sequence_pp = _sequence_pp;
		this.on_tap_banner = _on_tap_banner;
		this.SettingBannerTap();

		// 順位表示
		if(!_disp_rank_range){
			this.go_rank_range_root.SetActive(false);
		}
		else if(null != this.rank_range){
			this.rank_range.text = string.Concat(point, "pt");
			this.rank_range.color = rank_range_color;
		}

		// 賞品達成表示
		if(null != this.go_prize_root && null != this.one_prize_prefab){
			UIGrid	uigrid = this.go_prize_root.GetComponent<UIGrid>();

			GameObject	go_one_prize = NGUITools.AddChild(this.go_prize_root, this.one_prize_prefab);
			// With a single entry the fourth argument is false, the same as the first entry in the
			// multi-prize overloads.
			go_one_prize.GetComponent<EPBfM_OnePrize>().Init(this.gameObject, "TouchPlayerIcon", _prize, false, false, _show_get_stamp);

			if(null != uigrid){
				uigrid.repositionNow = true;
			}
		}
	}

	/// <summary>
	/// Initシリーズ
	/// </summary>
	public void Init(int point, seq_event_prize_detail_popup.Prize _prize, bool _show_get_stamp, SeqBase _sequence_base, SeqPopup _sequence_pp, bool _disp_rank_range = true, System.Action _on_tap_banner = null){
		// Points banner for a multi-prize row. It resizes the background like the rank overload,
		// labels the row with the points, and neither swaps to the own-row sprite nor renames this
		// object.
		this.sequence_base = _sequence_base;
		this.sequence_pp = _sequence_pp;
		this.on_tap_banner = _on_tap_banner;

		if( null != this.sp_base )
		{
			Vector3 v = this.sp_base.transform.localScale;
			v.y = ( _prize.prizes.Length * 100 ) + 18f;
			this.sp_base.transform.localScale = v;
		}

		// Called after the resize so the collider matches the stretched background.
		this.SettingBannerTap();

		// 順位表示
		if(!_disp_rank_range){
			this.go_rank_range_root.SetActive(false);
		}
		else if(null != this.rank_range){
			this.rank_range.text = string.Concat(point, "pt");
			this.rank_range.color = rank_range_color;
		}

		// 賞品達成表示
		if(null != this.go_prize_root && null != this.one_prize_prefab){
			UIGrid	uigrid = this.go_prize_root.GetComponent<UIGrid>();
			for(int i = 0; i < _prize.prizes.Length; ++i){
				GameObject	go_one_prize = NGUITools.AddChild(this.go_prize_root, this.one_prize_prefab);
				go_one_prize.name = i.ToString("d2") + "_" + _prize.prizes[i].name;

				EPBfM_OnePrize	opbfm = go_one_prize.GetComponent<EPBfM_OnePrize>();
				opbfm.Init(this.gameObject, "TouchPlayerIcon", _prize.prizes[i], (0 != i)? true: false, false, _show_get_stamp);

				if(null != uigrid){
					uigrid.repositionNow = true;
				}
			}
		}
	}

	/// <summary>
	/// Title banner with the same prize layout as the rank overload, but the label shows _title. A
	/// null or empty title hides the whole label root; otherwise the side parts follow
	/// _show_title_LR_parts.
	/// </summary>
	public void Init(string _title, seq_event_prize_detail_popup.Prize _prize, SeqBase _sequence_base, SeqPopup _sequence_pp, System.Action _on_tap_banner = null, bool _show_get_stamp = false, bool _show_title_LR_parts = false){
		this.sequence_base = _sequence_base;
		this.sequence_pp = _sequence_pp;
		this.on_tap_banner = _on_tap_banner;

		if( null != this.sp_base )
		{
			if(_prize.is_me){
				this.sp_base.spriteName = MY_SP_BASE_NAME;
			}
			Vector3 v = this.sp_base.transform.localScale;
			v.y = ( _prize.prizes.Length * 100 ) + 18f;
			this.sp_base.transform.localScale = v;
		}
		this.SettingBannerTap();

		// The name comes from the ranks even though the label shows the title.
		this.gameObject.name = _prize.rank_min.ToString() + "-" + _prize.rank_max.ToString();

		// 賞品達成表示
		if(null != this.go_prize_root && null != this.one_prize_prefab){
			UIGrid	uigrid = this.go_prize_root.GetComponent<UIGrid>();
			for(int i = 0; i < _prize.prizes.Length; ++i){
				GameObject	go_one_prize = NGUITools.AddChild(this.go_prize_root, this.one_prize_prefab);
				go_one_prize.name = i.ToString("d2") + "_" + _prize.prizes[i].name;

				EPBfM_OnePrize	opbfm = go_one_prize.GetComponent<EPBfM_OnePrize>();
				opbfm.Init(this.gameObject, "TouchPlayerIcon", _prize.prizes[i], (0 != i)? true: false, false, _show_get_stamp);

				if(null != uigrid){
					uigrid.repositionNow = true;
				}
			}
		}

		// 順位表示
		if(string.IsNullOrEmpty(_title)){
			this.go_rank_range_root.SetActive(false);
		}
		else{
			if(null != this.rank_range){
				this.rank_range.text = _title;
				this.rank_range.color = rank_range_color;
			}
			// These two are set without null checks, so both must be assigned whenever a title is
			// given.
			this.go_range_parts_L.SetActive(_show_title_LR_parts);
			this.go_range_parts_R.SetActive(_show_title_LR_parts);
		}
	}



	/// <summary>
	/// Goal-rush rank reward. It converts each reward entry into a PrizeOne for its child, names
	/// this object "start-end" and labels it with the range, and it does no tap or collider setup.
	/// </summary>
	public void Init(LdbEventGoalRush.RANK_REWARD reward, int rank, SeqBase _sequence_base, SeqPopup _sequence_pp){
		this.sequence_base = _sequence_base;
		this.sequence_pp = _sequence_pp;

		this.gameObject.name = reward.start_rank.ToString() + "-" + reward.end_rank.ToString();

		if( null != this.sp_base )
		{
			Vector3 v = this.sp_base.transform.localScale;
			v.y = ( reward.rewards.Length * 100 ) + 18f;
			this.sp_base.transform.localScale = v;
		}

		// 賞品達成表示
		if(null != this.go_prize_root && null != this.one_prize_prefab){
			UIGrid	uigrid = this.go_prize_root.GetComponent<UIGrid>();
			for(int i = 0; i < reward.rewards.Length; ++i) {
				GameObject go_one_prize = NGUITools.AddChild(this.go_prize_root, this.one_prize_prefab);
				go_one_prize.name = i.ToString("d2") + "_" + reward.rewards[i].name;

				// Only name, type, param and num are copied; every other PrizeOne field keeps its
				// default.
				seq_event_prize_detail_popup.PrizeOne prize = new seq_event_prize_detail_popup.PrizeOne();
				prize.name = reward.rewards[i].name;
				prize.type = reward.rewards[i].type;
				prize.param = reward.rewards[i].param;
				prize.num = reward.rewards[i].num;

				EPBfM_OnePrize opbfm = go_one_prize.GetComponent<EPBfM_OnePrize>();
				// No stamp flag is passed here, unlike the overloads that take _show_get_stamp.
				opbfm.Init(this.gameObject, "TouchPlayerIcon", prize, (0 != i)? true: false, false);

				if(null != uigrid) {
					uigrid.repositionNow = true;
				}
			}
		}

		// 順位表示
		if(null != this.rank_range){
			// Always shown as a range, even when start and end match, e.g. 3 and 3 give "3～3位".
			this.rank_range.text = reward.start_rank.ToString() + "～" + reward.end_rank.ToString() + "位";
			this.rank_range.color = rank_range_color;
		}
	}

	/// <summary>
	/// Goal-count reward. The label shows the goal count followed by 回, and every prize gets a
	/// stamp once totalGoal reaches that count.
	/// </summary>
	public void Init(LdbEventGoalRush.GOAL_REWARD reward, int totalGoal, SeqBase _sequence_base, SeqPopup _sequence_pp){
		this.sequence_base = _sequence_base;
		this.sequence_pp = _sequence_pp;

		this.gameObject.name = reward.goal_count.ToString();

		if( null != this.sp_base )
		{
			Vector3 v = this.sp_base.transform.localScale;
			v.y = ( reward.rewards.Length * 100 ) + 18f;
			this.sp_base.transform.localScale = v;
		}

		// 賞品達成表示
		if(null != this.go_prize_root && null != this.one_prize_prefab)
		{
			UIGrid uigrid = this.go_prize_root.GetComponent<UIGrid>();
			for(int i = 0; i < reward.rewards.Length; ++i)
			{
				GameObject go_one_prize = NGUITools.AddChild(this.go_prize_root, this.one_prize_prefab);
				go_one_prize.name = i.ToString("d2") + "_" + reward.rewards[i].name;

				seq_event_prize_detail_popup.PrizeOne prize = new seq_event_prize_detail_popup.PrizeOne();
				prize.name = reward.rewards[i].name;
				prize.type = reward.rewards[i].type;
				prize.param = reward.rewards[i].param;
				prize.num = reward.rewards[i].num;

				EPBfM_OnePrize opbfm = go_one_prize.GetComponent<EPBfM_OnePrize>();
				opbfm.Init(this.gameObject, "TouchPlayerIcon", prize, (0 != i)? true: false, false);

				// Example: goal_count 5 with totalGoal 7 stamps each prize in this row, while
				// totalGoal 4 stamps none.
				if(reward.goal_count <= totalGoal) {
					// Requires a BonusIcon somewhere under the prize entry.
					go_one_prize.GetComponentInChildren<BonusIcon>().ShowGetStamp(-30);
				}

				if(null != uigrid) {
					uigrid.repositionNow = true;
				}
			}
		}

		// 順位表示
		if(null != this.rank_range){
			this.rank_range.text = reward.goal_count.ToString() + "回";
			this.rank_range.color = rank_range_color;
		}
	}
	/// <summary>
	/// Win-count reward. It matches the goal-count overload but compares the player's win_count
	/// against the row's reward.win_count.
	/// </summary>
	public void Init(LdbPenetrateEvent.PERSONAL_REWARD reward, int win_count, SeqBase _sequence_base, SeqPopup _sequence_pp){
		this.sequence_base = _sequence_base;
		this.sequence_pp = _sequence_pp;

		this.gameObject.name = reward.win_count.ToString();

		if( null != this.sp_base )
		{
			Vector3 v = this.sp_base.transform.localScale;
			v.y = ( reward.rewards.Length * 100 ) + 18f;
			this.sp_base.transform.localScale = v;
		}

		// 賞品達成表示
		if(null != this.go_prize_root && null != this.one_prize_prefab)
		{
			UIGrid uigrid = this.go_prize_root.GetComponent<UIGrid>();
			for(int i = 0; i < reward.rewards.Length; ++i)
			{
				GameObject go_one_prize = NGUITools.AddChild(this.go_prize_root, this.one_prize_prefab);
				go_one_prize.name = i.ToString("d2") + "_" + reward.rewards[i].name;

				seq_event_prize_detail_popup.PrizeOne prize = new seq_event_prize_detail_popup.PrizeOne();
				prize.name = reward.rewards[i].name;
				prize.type = reward.rewards[i].type;
				prize.param = reward.rewards[i].param;
				prize.num = reward.rewards[i].num;

				EPBfM_OnePrize opbfm = go_one_prize.GetComponent<EPBfM_OnePrize>();
				opbfm.Init(this.gameObject, "TouchPlayerIcon", prize, (0 != i)? true: false, false);

				// Example: a row needing 3 wins with a player at 3 wins gets stamped.
				if(reward.win_count <= win_count) {
					go_one_prize.GetComponentInChildren<BonusIcon>().ShowGetStamp(-30);
				}

				if(null != uigrid) {
					uigrid.repositionNow = true;
				}
			}
		}

		// 順位表示
		if(null != this.rank_range){
			this.rank_range.text = reward.win_count.ToString() + "回";
			this.rank_range.color = rank_range_color;
		}
	}

	// 達成特典
	public void Init(LdbEventGoalRush.ACHIEVE_REWARD reward, SeqBase _sequence_base, SeqPopup _sequence_pp){
		// Achievement reward. It always hides the label root and only builds the prize entries,
		// naming this object after total_goal_count.
		this.sequence_base = _sequence_base;
		this.sequence_pp = _sequence_pp;

		// This is called without a null check, so go_rank_range_root must be assigned for this
		// overload.
		this.go_rank_range_root.SetActive(false);
		this.gameObject.name = reward.total_goal_count.ToString();

		// 背景サイズ調整
		if(null != this.sp_base){
			Vector3	v = this.sp_base.transform.localScale;
			v.y = (float)(reward.rewards.Length * 100) + 18f;
			this.sp_base.transform.localScale = v;
		}

		// 賞品達成表示
		if(null != this.go_prize_root && null != this.one_prize_prefab){
			UIGrid	uigrid = this.go_prize_root.GetComponent<UIGrid>();
			for(int i = 0; i < reward.rewards.Length; ++i){
				GameObject	go_one_prize = NGUITools.AddChild(this.go_prize_root, this.one_prize_prefab);
				go_one_prize.name = i.ToString("d2") + "_" + reward.rewards[i].name;

				seq_event_prize_detail_popup.PrizeOne	one_prize = default(seq_event_prize_detail_popup.PrizeOne);
				one_prize.name = reward.rewards[i].name;
				one_prize.type = reward.rewards[i].type;
				one_prize.param = reward.rewards[i].param;
				one_prize.num = reward.rewards[i].num;

				EPBfM_OnePrize	opbfm = go_one_prize.GetComponent<EPBfM_OnePrize>();
				opbfm.Init(this.gameObject, "TouchPlayerIcon", one_prize, (0 != i)? true: false, false);

				if(null != uigrid){
					uigrid.repositionNow = true;
				}
			}
		}
	}


	/// <summary>
	/// Called by the overloads that take a tap callback, after on_tap_banner has been stored.
	/// </summary>
	void SettingBannerTap()
	{
		if(null != this.on_tap_banner)
		{
			if(null != this.sp_base){
				// With a callback, NGUI adds a collider whose x and y size and y center are then
				// taken from sp_base's bounds relative to this banner. The x center, z center and
				// z size keep their values.
				BoxCollider	bc = NGUITools.AddWidgetCollider(this.gameObject);
				if(null != bc)
				{
					Bounds b = NGUIMath.CalculateRelativeWidgetBounds(this.transform, this.sp_base.transform);
					bc.center = new Vector3(bc.center.x, b.center.y, bc.center.z);
					bc.size = new Vector3(b.size.x, b.size.y, bc.size.z);
				}
			}
		}
		else
		{
			// Without a callback, any existing BoxCollider is disabled so the banner itself takes
			// no taps.
			BoxCollider	bc = this.GetComponent<BoxCollider>();
			if( null != bc )
			{
				bc.enabled = false;
			}
		}
	}

	/// <summary>
	/// Callback target for the prize entries. It ignores ids for which IsExMisanga holds, opens a
	/// skill detail popup where IsMisanga holds, and opens a player detail popup otherwise.
	/// </summary>
	void TouchPlayerIcon(long playerMasterId)
	{
		if(ModelManager.IsExMisanga((int)playerMasterId)) {
			return;
		}
		if(ModelManager.IsMisanga((int)playerMasterId)) {
			if(!ModelManager.IsExMisanga((int)playerMasterId)) {
				GameObject	popup = null;
				if( null != this.sequence_pp )
				{
					// Placed 30 below the parent popup's z, e.g. a parent at -100 gives -130. The
					// same z is passed to the popup's Init.
					popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail",
																		  new Vector3( 0f, 0f, this.sequence_pp.transform.localPosition.z-30 ),
																		  this.sequence_pp );
					seq_skill4_detail_popup script = popup.GetComponent<seq_skill4_detail_popup>();
					script.Init(playerMasterId, this.sequence_pp.transform.localPosition.z-30, true);
				} else if(null != this.sequence_base) {
					// If neither parent reference is set, no popup opens.
					popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_skill4_detail",
																		  new Vector3( 0f, 0f, -30 ),
																		  this.sequence_base );
					seq_skill4_detail_popup script = popup.GetComponent<seq_skill4_detail_popup>();
					script.Init(playerMasterId, -30, true);
				}
			}
		}else{
			GameObject popup = null;
			// Default z used on the sequence_base path and passed to Init there.
			float	z_layer = -30f;

			if(null != this.sequence_pp) {
				// Does nothing while the parent popup is closing.
				if(sequence_pp.IsClosing) {
					return;
				}
				z_layer = this.sequence_pp.transform.localPosition.z-30f;
				popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail",
																	  new Vector3( 0f, 0f, z_layer ),
																	  this.sequence_pp );
			}else if(null != this.sequence_base) {
				popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail",
																	  new Vector3( 0f, 0f, -30f ),
																	  this.sequence_base );
			}

			// Null when neither sequence_pp nor sequence_base is set.
			if(null != popup)
			{
				seq_player_detail_popup script = popup.GetComponent<seq_player_detail_popup>();
				script.Init(
					playerMasterId,
					UI_PDP_ButtonsController.MODE.ONE_BUTTON,
					seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER,
					z_layer);
			}
		}
	}

	/// <summary>
	/// NGUI sends this when the collider set up by SettingBannerTap is tapped.
	/// </summary>
	void OnClick()
	{
		if(null != this.on_tap_banner)
		{
			this.on_tap_banner.Invoke();
		}
	}
}
