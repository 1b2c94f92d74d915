/*
 * Shows a team profile panel: name, level and league, keyman and bench keyman skills, offense,
 * defense and cost totals, and a row of pages swiped sideways. The public Init picks a data source
 * by Type (the user's own deck, the current friend detail or a fetched profile) and sums the
 * stats. It then hands plain values to the private Init, which fills the labels and builds the
 * pages. ScrollToLeft and ScrollToRight tween between pages and update contentsIndex when iTween
 * calls back. The swipe collider handlers forward input only while the tactical skill page is
 * current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 チーム情報画面共通
 */
public class TeamProfile : MonoBehaviour
{
	/// <summary>
	/// Selects the data source in the public Init. Other and FriendEventMyDeck read the same
	/// profile table. Only My gets the deck name and the extra pages.
	/// </summary>
	public enum Type
	{
		My,
		Friend,
		Other,
		FriendEventMyDeck
	}

	public GameObject emblem;
	public UILabel teamNameLabel;
	public UILabel levelLeagueLabel;
	// 自分ONLY
	public UILabel deckName;
	// ユーザーキーマン
	public GameObject keymanSkill;
	public UILabel skillNameLabel;
	public UILabel skillDescription;
	public UISprite skillIcon;
	// バンチキーマン
	public GameObject benchKeymanSkill;
	public UILabel benchSkillNameLabel;
	public UILabel benchSkillDescription;
	public UISprite benchSkillIcon;
	// ステータス情報
	public UILabel offenseLabel;
	public UILabel defenseLabel;
	public UILabel costLabel;
	// フォーメーション内容表示（ドラッグ可能）
	public GameObject formationContentsPrefab;
	public GameObject contentsRoot;
	public GameObject leftCursor;
	public GameObject rightCursor;
	public GameObject swipeCollider;//コンテンツの切り替えを行うためのコライダー
	public UI_FSP_IndicatorController indicator;//画面スワイプのページ送りを表示する

	private Type type;
	private GameObject formation;
	private GameObject hexagram;
	private GameObject hcoSkillAndTeamColor;
	/// <summary>
	/// Holds the swipe pages in order: formation first, then for My the hexagram page, an optional
	/// head coach page and an optional tactical skill page. The page at contentsIndex sits at x 0.
	/// </summary>
	private List<GameObject> contentsList = new List<GameObject>();
	/// <summary>
	/// Drag-panel objects found inside the tactical skill page, which receive forwarded swipe
	/// input. Duplicates are skipped when the list is filled.
	/// </summary>
	private List<GameObject> drag_contents_list = new List<GameObject>();
	private bool isScrolling;
	private int contentsIndex;
	private int contentsCount;
	private System.Action<int, long> on_touch_player_icon;
	private int userID = 0;
	/// <summary>
	/// Index of the tactical skill page, or -1 when there is none. Because contentsIndex is never
	/// negative, -1 makes the forwarding handlers do nothing.
	/// </summary>
	private int tacticalSkillContentsIndex = -1;

	/// <summary>
	/// Reads the fixed 900 height; any assignment is ignored.
	/// </summary>
	public float Sizey
	{
		get { return sizey; }
		set {}
	}

	private float sizey = 900f;

	public bool IsScrolling
	{
		get { return isScrolling; }
	}

	/// <summary>
	/// Gathers the team values for the given type and passes them to the private Init.
	/// _keyman_mng_id picks the keyman only for Other and FriendEventMyDeck. _selectDeckId reads
	/// the deck for My and is passed on for every type.
	/// </summary>
	public void Init(Type _type, int _selectDeckId, long _keyman_mng_id, int userID, bool _disp_tokkou_effect, System.Action<int,long> _touchPlayerIcon)
	{
		on_touch_player_icon = _touchPlayerIcon;
		this.userID = userID ;
		this.type = _type;
		if (type == Type.My)
		{
			LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
			LdbLeague2 ldbLeague = LDBManager.Instance.GetTable<LdbLeague2>();
			LdbMyPlayer ldbMyPlayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
			LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
			LdbDeck.Deck deck = ldbDeck.GetDeck(_selectDeckId);
			// The keyman skill comes from the master record of the deck's keyman player.
			int keymanSkillId = ldbMyPlayer.GetPlayerMasterByMngId(deck.keyman_player_mng_id).keyman_skill_id;
			int offense = UI_get_comm_datas.GetTotalOffenceMyDeck(deck);
			int defense = UI_get_comm_datas.GetTotalDefenceMyDeck(deck);
			int cost = UI_get_comm_datas.GetTotalCostMyDeck(deck);
			int costMax = ldbUser.Formation_cost_max;
			int benchKeymanSkillId = 0;
			// A bench keyman id of -1 marks a deck with no bench keyman. The bench skill then
			// stays 0, which hides that section.
			if (deck.bench_info.keyman_mng_id != -1L)
			{
				benchKeymanSkillId = ldbMyPlayer.GetPlayerMasterByMngId(deck.bench_info.keyman_mng_id).keyman_skill_id;
			}
			int benchOffense = UI_get_comm_datas.GetBenchTotalOffenceMyDeck(deck);
			int benchDefense = UI_get_comm_datas.GetBenchTotalDefenceMyDeck(deck);
			int benchCost = UI_get_comm_datas.GetBenchTotalCostMyDeck(deck);
			// Own-deck totals add the bench and coach values, and the cost limit adds the deck's
			// bonus, all exactly as the helpers return them.
			offense += benchOffense;
			defense += benchDefense;
			cost += benchCost;
			offense += UI_get_comm_datas.GetCoachOffenceMyDeck(deck);
			defense += UI_get_comm_datas.GetCoachDiffenceMyDeck(deck);
			cost += UI_get_comm_datas.GetHeadCoachCostMyDeck(deck);
			costMax += UI_get_comm_datas.GetBonusCostMyDeck(deck);
			Init(type, ldbUser.Team_name, ldbUser.Level, ldbLeague.GetDispLeague(), _selectDeckId, keymanSkillId, benchKeymanSkillId, offense, defense, cost, costMax, ldbUser.Emblem, -1L, _disp_tokkou_effect);
		}
		else if (type == Type.Friend)
		{
			LdbFriend ldbFriend = LDBManager.Instance.GetTable<LdbFriend>();
			int keymanSkillId = 0;
			// Finds the friend list entry for the friend being shown and takes its keyman's skill.
			// The loop stops at the first match with a known master; with no match the skill stays
			// 0.
			foreach (LdbFriend.Friend friend in ldbFriend.friend)
			{
				if (friend.user_id == ldbFriend.friend_detail.user_id)
				{
					PlayerMasterAsset master = PlayerMasterManager.Instance.Get(friend.keyman_player_id);
					if (master != null)
					{
						keymanSkillId = master.keyman_skill_id;
						break;
					}
				}
			}
			int benchKeymanSkillId = 0;
			foreach (LdbFriend.Friend friend in ldbFriend.friend)
			{
				// The bench keyman skill comes from the first bench player. It is read only when
				// the shown friend is in the friend list and has at least one bench player.
				if (friend.user_id == ldbFriend.friend_detail.user_id && ldbFriend.friend_detail.bench_players != null && 0 < ldbFriend.friend_detail.bench_players.Length)
				{
					PlayerMasterAsset master = PlayerMasterManager.Instance.Get(ldbFriend.friend_detail.bench_players[0].player_id);
					if (master != null)
					{
						benchKeymanSkillId = master.keyman_skill_id;
						break;
					}
				}
			}
			int offense = 0;
			int defense = 0;
			int cost = 0;
			int costMax = ldbFriend.friend_detail.cost_max;
			AddPlayersStatus(ldbFriend.friend_detail.players, ref offense, ref defense, ref cost);
			int benchOffense = 0;
			int benchDefense = 0;
			int benchCost = 0;
			AddPlayersStatus(ldbFriend.friend_detail.bench_players, ref benchOffense, ref benchDefense, ref benchCost);
			// Bench stats count half, rounded by Mathf.RoundToInt, which sends exact halves to the
			// even number. For example, 301 gives 150.5 and then 150, while 303 gives 151.5 and
			// then 152. Bench cost counts in full.
			offense += Mathf.RoundToInt(benchOffense * 0.5f);
			defense += Mathf.RoundToInt(benchDefense * 0.5f);
			cost += benchCost;
			// A head coach counts only when its manage id is positive. Its cost is added only if
			// its master record is found.
			if (0L < ldbFriend.friend_detail.head_coach.player_mng_id)
			{
				offense += ldbFriend.friend_detail.head_coach.current.offense + ldbFriend.friend_detail.head_coach.bonus.offense;
				defense += ldbFriend.friend_detail.head_coach.current.defence + ldbFriend.friend_detail.head_coach.bonus.defence;
				PlayerMasterAsset coachMaster = PlayerMasterManager.Instance.Get(ldbFriend.friend_detail.head_coach.player_id);
				if (coachMaster != null)
				{
					cost += coachMaster.formation_cost;
				}
			}
			Init(type, ldbFriend.friend_detail.team_name, ldbFriend.friend_detail.level, ldbFriend.friend_detail.league_class, _selectDeckId, keymanSkillId, benchKeymanSkillId, offense, defense, cost, costMax, ldbFriend.friend_detail.emblem_id, -1L, _disp_tokkou_effect);
		}
		else if (type == Type.Other || type == Type.FriendEventMyDeck)
		{
			LdbProfile ldbProfile = LDBManager.Instance.GetTable<LdbProfile>();
			int keymanSkillId = 0;
			// The keyman is the lineup player whose manage id equals _keyman_mng_id. With no match
			// the skill stays 0 and the section is hidden.
			foreach (LdbGame.GamePlayer player in ldbProfile.team_profile.players)
			{
				if (player.player_mng_id == _keyman_mng_id)
				{
					keymanSkillId = player.skill_keyman_id;
					break;
				}
			}
			int benchKeymanSkillId = 0;
			// The bench keyman comes from the profile's own bench keyman id, not from a parameter.
			foreach (LdbGame.GamePlayer player in ldbProfile.team_profile.bench_players)
			{
				if (player.player_mng_id == ldbProfile.team_profile.bench_keyman_mng_id)
				{
					benchKeymanSkillId = player.skill_keyman_id;
					break;
				}
			}
			int offense = 0;
			int defense = 0;
			int cost = 0;
			int costMax = ldbProfile.team_profile.cost_max;
			AddPlayersStatus(ldbProfile.team_profile.players, ref offense, ref defense, ref cost);
			int benchOffense = 0;
			int benchDefense = 0;
			int benchCost = 0;
			AddPlayersStatus(ldbProfile.team_profile.bench_players, ref benchOffense, ref benchDefense, ref benchCost);
			offense += Mathf.RoundToInt(benchOffense * 0.5f);
			defense += Mathf.RoundToInt(benchDefense * 0.5f);
			cost += benchCost;
			if (0L < ldbProfile.team_profile.head_coach.player_mng_id)
			{
				offense += ldbProfile.team_profile.head_coach.current.offense + ldbProfile.team_profile.head_coach.bonus.offense;
				defense += ldbProfile.team_profile.head_coach.current.defence + ldbProfile.team_profile.head_coach.bonus.defence;
				PlayerMasterAsset coachMaster = PlayerMasterManager.Instance.Get(ldbProfile.team_profile.head_coach.player_id);
				if (coachMaster != null)
				{
					cost += coachMaster.formation_cost;
				}
			}
			Init(type, ldbProfile.team_profile.team_name, ldbProfile.team_profile.level, ldbProfile.team_profile.league_class, _selectDeckId, keymanSkillId, benchKeymanSkillId, offense, defense, cost, costMax, ldbProfile.team_profile.emblem_id, _keyman_mng_id, _disp_tokkou_effect);
		}
	}

	/// <summary>
	/// Adds into the ref totals, so callers start them at 0. Each player contributes current plus
	/// bonus offense and defense, studied bonuses times the player's studied rate, and the master's
	/// formation cost. players must not be null, since foreach on null throws. A player with no
	/// master record adds no cost.
	/// </summary>
	private static void AddPlayersStatus(IEnumerable<LdbGame.GamePlayer> players, ref int offense, ref int defense, ref int cost)
	{
		foreach (LdbGame.GamePlayer player in players)
		{
			offense += player.current.offense + player.bonus.offense;
			defense += player.current.defence + player.bonus.defence;
			if (player.studied_param != null)
			{
				// The rate is cast to int, so any fraction is dropped before multiplying. With a
				// rate of 2, an offense bonus of 5 adds 10.
				int studiedRate = (int)LdbGame.addStudiedRate(player.player_id);
				foreach (LdbStudyAbroad.StudiedParam param in player.studied_param)
				{
					offense += param.bonus.offense_bonus * studiedRate;
					defense += param.bonus.defence_bonus * studiedRate;
				}
			}
			PlayerMasterAsset master = PlayerMasterManager.Instance.Get(player.player_id);
			if (master != null)
			{
				cost += master.formation_cost;
			}
		}
	}

	private static void FitLabelWidth(UILabel label, float maxWidth)
	{
		Vector3 scale = label.transform.localScale;
		// Rendered width is scale.x times relativeSize.x. Only a label wider than maxWidth
		// shrinks, and only horizontally. With scale 20 and relativeSize.x 20 the label is 400
		// wide; against a limit of 352 the scale becomes 20 × 352 / 400 = 17.6.
		if (maxWidth < scale.x * label.relativeSize.x)
		{
			scale.x *= maxWidth / (scale.x * label.relativeSize.x);
			label.transform.localScale = scale;
		}
	}

	/// <summary>
	/// Fills the labels from plain values and builds the swipe pages. For My, deckId indexes
	/// ldbDeck.decks directly, so it must be a valid index there.
	/// </summary>
	private void Init(Type type, string team_name, int level, int league, int deckId, int keyman_skill_id, int bench_keyman_skill_id, int offense, int defense, int cost, int cost_max, int emblem_id, long _keyman_mng_id, bool _disp_tokkou_effect)
	{
		teamNameLabel.text = team_name;
		levelLeagueLabel.text = "Lv." + level + "\u3000リーグ：" + league;
		UI_PDP_Utils.SetUILabelWidth(levelLeagueLabel, 200f);
		if (type == Type.My)
		{
			LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
			if (string.IsNullOrEmpty(ldbDeck.decks[deckId].deck_name))
			{
				// An unnamed deck shows its one-based number, so deckId 0 reads as deck 1.
				deckName.text = "使用デッキ : デッキ" + (deckId + 1).ToString();
			}
			else
			{
				deckName.text = "使用デッキ : " + ldbDeck.decks[deckId].deck_name;
			}
			UI_PDP_Utils.SetUILabelWidth(deckName, 265f);
		}
		// A skill id of 0 or less hides the keyman skill block.
		if (keyman_skill_id > 0)
		{
			LdbSkillMaster ldbSkillMaster = LDBManager.Instance.GetTable<LdbSkillMaster>();
			SkillMaster.Data skill = ldbSkillMaster.GetSkill(keyman_skill_id);
			skillNameLabel.text = skill.name;
			skillDescription.text = skill.description;
			FitLabelWidth(skillNameLabel, 352f);
			FitLabelWidth(skillDescription, 574f);
			string iconName = (string)UI_skill_datas.get_skill_data(keyman_skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME);
			// When there is no icon name for the skill, the sprite is disabled.
			if (iconName != null)
			{
				skillIcon.spriteName = iconName;
				skillIcon.MakePixelPerfect();
			}
			else
			{
				skillIcon.enabled = false;
			}
		}
		else
		{
			keymanSkill.SetActive(false);
		}
		if (bench_keyman_skill_id > 0)
		{
			LdbSkillMaster ldbSkillMaster = LDBManager.Instance.GetTable<LdbSkillMaster>();
			SkillMaster.Data skill = ldbSkillMaster.GetSkill(bench_keyman_skill_id);
			benchSkillNameLabel.text = skill.name;
			benchSkillDescription.text = skill.description;
			FitLabelWidth(benchSkillNameLabel, 290f);
			FitLabelWidth(benchSkillDescription, 574f);
		}
		else
		{
			benchKeymanSkill.SetActive(false);
		}
		offenseLabel.text = offense.ToString();
		defenseLabel.text = defense.ToString();
		// The label's existing text serves as the format and must hold {0} for cost and {1} for
		// the limit. This call replaces that text, so a second Init would find no placeholders.
		costLabel.text = string.Format(costLabel.text, cost, cost_max);
		LoadABEmblem.Instance.CreateEmblem(emblem, emblem_id);
		// Pages are rebuilt from scratch. The formation page always comes first and starts as the
		// shown page at index 0.
		contentsList.Clear();
		contentsList.Add(NGUITools.AddChild(contentsRoot, formationContentsPrefab));
		contentsList[0].GetComponent<FormationFriendEventContents>().Init(type, deckId, _disp_tokkou_effect, _keyman_mng_id, userID, on_touch_player_icon);
		contentsIndex = 0;
		if (type == Type.My)
		{
			contentsList.Add(NGUITools.AddChild(contentsRoot, Resources.Load("Prefabs/UI_Parts/Friend/HexagramContents") as GameObject));
			// Later pages start one screen width to the right, outside the visible area, until a
			// scroll moves them in.
			contentsList[contentsList.Count - 1].transform.localPosition = new Vector3(UiConfig.SCREEN_WIDTH, -30f, 0f);
			long hcoManageId = hco_select_TeamPanel.GetSelectHcoManageId(deckId);
			// The head coach page is added only when a coach is selected (positive id) and has at
			// least one skill or team color.
			if (0L < hcoManageId)
			{
				if (0 < hco_select_TeamPanel.GetHcoSkillIds(hcoManageId).Count || 0 < hco_select_TeamPanel.GetHcoTeamColorIds(hcoManageId).Count)
				{
					contentsList.Add(NGUITools.AddChild(contentsRoot, Resources.Load("Prefabs/UI_Parts/HcoSettings/HcoSkillAndTeamColorContents") as GameObject));
					if (null != contentsList[contentsList.Count - 1])
					{
						contentsList[contentsList.Count - 1].transform.localPosition = new Vector3(UiConfig.SCREEN_WIDTH, 10f, 0f);
						HcoSkillAndTeamColorContents hcoContents = contentsList[contentsList.Count - 1].GetComponent<HcoSkillAndTeamColorContents>();
						if (null != hcoContents)
						{
							hcoContents.Init(hcoManageId, hco_settings_banner_controller.TITLE.B, false, null, false);
						}
					}
				}
			}
			LdbDeck ldbDeck = LDBManager.Instance.GetTable<LdbDeck>();
			LdbDeck.Deck deck = ldbDeck.GetDeck(deckId);
			bool hasTacticalSkill = false;
			// Any positive tactical skill id in the deck adds the tactical page.
			for (int i = 0; i < deck.tactikal_skill_ids.Length; i++)
			{
				if (deck.tactikal_skill_ids[i] > 0)
				{
					hasTacticalSkill = true;
				}
			}
			if (hasTacticalSkill)
			{
				contentsList.Add(NGUITools.AddChild(contentsRoot, Resources.Load("Prefabs/UI_Parts/TacticalSkillContents") as GameObject));
				contentsList[contentsList.Count - 1].transform.localPosition = new Vector3(UiConfig.SCREEN_WIDTH, 10f, 0f);
				contentsList[contentsList.Count - 1].GetComponent<TacticalSkillContents>().SetDeckId(deckId);
				// Recorded so the swipe handlers know when this page is showing.
				tacticalSkillContentsIndex = contentsList.Count - 1;
				if (null != contentsList[contentsList.Count - 1])
				{
					UIDragPanelContents[] dragContents = contentsList[contentsList.Count - 1].GetComponentsInChildren<UIDragPanelContents>();
					foreach (UIDragPanelContents dragContent in dragContents)
					{
						if (!drag_contents_list.Contains(dragContent.gameObject))
						{
							drag_contents_list.Add(dragContent.gameObject);
						}
					}
				}
			}
		}
		// The page indicator appears only when there is more than one page to swipe.
		if (null != indicator)
		{
			if (1 < contentsList.Count)
			{
				indicator.gameObject.SetActive(true);
				indicator.Init(contentsList.Count, 0);
			}
			else
			{
				indicator.gameObject.SetActive(false);
			}
		}
	}

	private	void ScrollToLeft()
	{
		// isScrolling blocks a second tween while one is running; OnScrollFinish clears it.
		if( isScrolling ) return ;
		isScrolling = true ;
		leftCursor.GetComponent<UIButton>().isEnabled = false;
		rightCursor.GetComponent<UIButton>().isEnabled = false;
		// Moves to the next page, wrapping around: with 3 pages at index 2, the next is 0. The
		// incoming page is first placed one screen to the right, so it slides in as the current
		// page slides out to the left, both over 0.5 seconds.
		int next_contents_index = (contentsIndex + 1) % contentsList.Count;
		contentsList[next_contents_index].transform.localPosition = new Vector3(UiConfig.SCREEN_WIDTH, contentsList[next_contents_index].transform.localPosition.y, contentsList[next_contents_index].transform.localPosition.z);
		iTween.MoveTo( contentsList[contentsIndex], iTween.Hash( "time", 0.5f, "x", -UiConfig.SCREEN_WIDTH, "islocal", true ) );
		// contentsIndex changes only when this tween completes and iTween calls OnScrollFinishLeft
		// on this object by name.
		iTween.MoveTo( contentsList[next_contents_index], iTween.Hash( "time", 0.5f, "x", 0, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "OnScrollFinishLeft" ) );
	}

	private	void ScrollToRight()
	{
		if( isScrolling ) return ;
		isScrolling = true ;
		leftCursor.GetComponent<UIButton>().isEnabled = false;
		rightCursor.GetComponent<UIButton>().isEnabled = false;
		// Steps to the previous page, wrapping from 0 to the last page, and places it one screen
		// to the left before sliding.
		int next_contents_index = contentsIndex - 1;
		next_contents_index = 0 <= next_contents_index ? next_contents_index : contentsList.Count - 1;
		contentsList[next_contents_index].transform.localPosition = new Vector3(-UiConfig.SCREEN_WIDTH, contentsList[next_contents_index].transform.localPosition.y, contentsList[next_contents_index].transform.localPosition.z);
		iTween.MoveTo( contentsList[contentsIndex], iTween.Hash( "time", 0.5f, "x", UiConfig.SCREEN_WIDTH, "islocal", true ) );
		iTween.MoveTo( contentsList[next_contents_index], iTween.Hash( "time", 0.5f, "x", 0, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "OnScrollFinishRight" ) );
	}

	private	void OnScrollFinishLeft()
	{
		// Repeats the wrap done in ScrollToLeft, so contentsIndex names the page now at x 0.
		contentsIndex = (contentsIndex + 1) % contentsList.Count;
		OnScrollFinish();
	}

	private	void OnScrollFinishRight()
	{
		contentsIndex--;
		contentsIndex = 0 <= contentsIndex ? contentsIndex : contentsList.Count - 1;
		OnScrollFinish();
	}

	private	void OnScrollFinish()
	{
		// The indicator is updated before isScrolling clears, so it already shows the page that
		// just arrived.
		if( null != indicator )
		{
			indicator.PageChange( contentsIndex );
		}
		isScrolling = false ;
		return ;
	} 

	/**
	 横からのドラッグ、押した判定を縦スクロールに渡す
	 */
	/// ドラッグ時のハンドラ
	private void onDragAtSwipeCollider(Vector2 delta)
	{
		// Drag input on the swipe collider reaches the tactical page's drag panels only while that
		// page is current. On any other page nothing is forwarded.
		if( tacticalSkillContentsIndex == this.contentsIndex && null != drag_contents_list)
		{
			foreach( GameObject obj in drag_contents_list )
			{
				obj.SendMessage("OnDrag",delta);
			}
		}
	}

	/// 押した時のハンドラ　旧Clickに変わる処理はこちら
	private void onPressAtSwipeCollider(bool isPressed)
	{
		// Press state is forwarded through SendMessage under the same condition.
		if( tacticalSkillContentsIndex == this.contentsIndex && null != drag_contents_list)
		{
			foreach( GameObject obj in drag_contents_list )
			{
				obj.SendMessage("OnPress",isPressed);
			}
		}
	}
	
	/// スクロール時のハンドラ
	private void onScrollAtSwipeCollider(Vector2 delta)
	{
		// Scroll deltas follow the same rule as drag and press.
		if( tacticalSkillContentsIndex == this.contentsIndex && null != drag_contents_list)
		{
			foreach( GameObject obj in drag_contents_list )
			{
				obj.SendMessage("OnScroll",delta);
			}
		}
	}
}
