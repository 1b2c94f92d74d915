using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Players, growth and team: the user's players and deck come from the answers of data/team (MyTeamList, DeckGetAll):
// starters 101 (keyman), 102 (CK, locked), 103; bench 112, 113 and three empty slots; 119 and 201 outside the deck;
// head coach 301 with team colour 5 at level 1, and 302.
public class TeamTests
{
	// The scene after login: database, network, the player master (nationality and position by master id) and the
	// user's players and decks as the my-team and deck commands fill them.
	static LdbMyPlayer Team(int coach_position = (int)MstDefine.E_POSITION.MANAGER)
	{
		TestServer.Answers("team");
		Scene.Fresh();
		LDBManager ldb = Scene.Ldb();
		ldb.createDatabase();
		// the player part of the start-up answer (NwCmdApplStart): limit-break and skill level caps, no recycling; it
		// loads the saved list filters
		ldb.GetTable<LdbMyPlayer>().ResponseApplStart(LitJson.JsonMapper.ToObject("{\"72\":3,\"73\":10,\"90\":\"\"}"));
		Hashtable table = Scene.Masters();
		foreach (int id in new[] { 1, 2, 3, 12, 13, 19, 21, 31, 32 }) {
			PlayerMasterAsset m = ScriptableObject.CreateInstance<PlayerMasterAsset>();
			m.player_id = id;
			m.position = id == 31 ? coach_position : 1;
			m.nationality = id == 2 ? (int)LANTEBEX.NATION.BRAZIL : id == 3 ? (int)LANTEBEX.NATION.ARMENIA : (int)LANTEBEX.NATION.JAPAN;
			table[id] = m;
		}
		NetworkManager net = Scene.Net();
		NwCmdMyTeamList players = net.GetCmd<NwCmdMyTeamList>();
		players.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
		Assert.True(Scene.Done(players));
		NwCmdDeckGetAll decks = net.GetCmd<NwCmdDeckGetAll>();
		decks.ExecCmd();
		Assert.True(Scene.Done(decks));
		return ldb.GetTable<LdbMyPlayer>();
	}

	// The boot scene's SequenceManager, standing where the boot has ended.
	static void Sequence()
	{
		GameObject seq = new GameObject("SequenceManager");
		seq.SetActive(false);
		SequenceManager sm = seq.AddComponent<SequenceManager>();
		sm.header_action = seq.AddComponent<HeaderAction>();
		seq.SetActive(true);
		sm.enabled = false;
	}

	// The held-players screen sorts the user's players on Awake; every nationality a player carries has its name, and
	// the nationality filter offers every nation but "none".
	[Fact]
	public void PlayerListNamesEveryNationality()
	{
		Team();
		Sequence();
		new GameObject("seq_hold_player_list").AddComponent<seq_hold_player_list>();

		Assert.Equal(9, PlayerSorter.GetPlayerCount());
		Assert.Equal(new long[] { 102 }, PlayerSorter.GetTargetPlayerList(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY, (int)LANTEBEX.NATION.BRAZIL).ConvertAll(p => p.player_mng_id));
		Assert.Equal("BRAZIL", PlayerSorter.GetTargetPlayerList(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY, (int)LANTEBEX.NATION.BRAZIL)[0].country_name);
		Assert.Equal("ARMENIA", PlayerSorter.GetTargetPlayerList(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY, (int)LANTEBEX.NATION.ARMENIA)[0].country_name);
		List<PlayerSorter.S_ID_NAME> choices = PlayerSorter.GetConditionDetailNames(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY);
		Assert.Equal((int)LANTEBEX.NATION.ARMENIA, choices.Count);
		Assert.Equal("SOUTH AFRICA", choices[(int)LANTEBEX.NATION.SOUTH_AFRICA - 1].name);
	}

	// The detail popup of an own player shows his lock on its lock button; a tap toggles it through NwCmdPlayerLock
	// and the table. Other users' players show no lock.
	[Theory]
	[InlineData(101L, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, "UnLocked", 1)]
	[InlineData(102L, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, "Locked", 0)]
	[InlineData(101L, seq_player_detail_popup.E_PLAYER_CATEGORY.FRIEND, null, -1)]
	public void DetailLockButtonTogglesTheLock(long player, seq_player_detail_popup.E_PLAYER_CATEGORY category, string shown, int sent)
	{
		LdbMyPlayer players = Team();
		GameObject go = new GameObject("ui_popup_player_detail");
		seq_player_detail_popup popup = go.AddComponent<seq_player_detail_popup>();
		popup.go_favorite = Scene.Child(go, "Favorite");
		foreach (string name in new[] { "Locked", "UnLocked" }) {
			GameObject button = Scene.Child(popup.go_favorite, name);
			button.AddComponent<BoxCollider>();
			button.AddComponent<UIButtonMessage>().functionName = "OnClick" + name;
			button.GetComponent<UIButtonMessage>().target = popup.go_favorite;
		}
		popup.go_favorite.AddComponent<UI_PDP_FavoriteController>();
		popup.Init(player, UI_PDP_ButtonsController.MODE.THREE_BUTTON_IKUSEI_SYUUTOKU, category);

		Transform shown_button = popup.go_favorite.transform.Find(shown ?? "UnLocked");
		Assert.Equal(shown != null, popup.go_favorite.activeSelf && shown_button.gameObject.activeSelf);
		if (shown == null) {
			return;
		}
		Assert.True(UICamera.Click(shown_button.gameObject));
		NwCmdPlayerLock cmd = NetworkManager.Instance.GetCmd<NwCmdPlayerLock>();
		Assert.True(Scene.Done(cmd));
		Assert.Equal(sent.ToString(), cmd.Params["player_lock_flg"].ToString());
		Assert.Equal(player.ToString(), cmd.Params["player_mng_id"].ToString());
		Assert.Equal(1 == sent, players.GetPlayerByMngId(player).is_locked);
		Assert.False(shown_button.gameObject.activeSelf);
	}

	// Registration: a swap with a squad player hands his roles to the incoming player whichever slot was picked first;
	// the bench is five slots with -1 for an empty one (adding fills the first, removing empties the slot).
	[Theory]
	[InlineData(201L, 101L, 201L, "112,113,-1,-1,-1")]
	[InlineData(101L, 201L, 201L, "112,113,-1,-1,-1")]
	[InlineData(-1L, 119L, 101L, "112,113,119,-1,-1")]	// -1: the add-bench icon
	[InlineData(112L, -2L, 101L, "-1,113,-1,-1,-1")]	// -2: none, the bench-out button
	public void RegistrationSendsTheDeck(long a, long b, long keyman, string bench)
	{
		Team();
		GameObject go = new GameObject("Touroku_Popup");
		go.SetActive(false);
		Touroku_Popup popup = go.AddComponent<Touroku_Popup>();
		popup.slotA_Frame = Scene.Child(go, "SlotA");
		popup.slotB_Frame = Scene.Child(go, "SlotB");
		popup.ikbTeamPanel = TeamPanel();
		go.SetActive(true);
		if (a == -1) popup.SetAddBenchTeamPlayer(true); else popup.SetTeamPlayer(a, true);
		if (b == -2) {
			popup.OnClickBenchPlayerOutButton();
		} else {
			popup.SetStamenPlayer(b, true);
			Assert.True(a != -1 || popup.IsSwapableAddBench(b));
			popup.OnClickDecideButton();
		}

		NwCmdDeckUpdate cmd = NetworkManager.Instance.GetCmd<NwCmdDeckUpdate>();
		Assert.True(Scene.Done(cmd));
		Assert.Equal(keyman.ToString(), cmd.Params["keyman_player_mng_id"].ToString());
		Assert.Equal(bench, string.Join(",", new[] { 1, 2, 3, 4, 5 }.Select(i => cmd.Params["bench_mng_id_" + i].ToString())));
		Assert.False(cmd.Params.Contains("bench_mng_id_6"));
		PlanPlayerList plan_list = new PlanPlayerList();
		plan_list.CreateList(1, -1, LDBManager.Instance.GetTable<LdbDeck>().GetCurDeck(), new LdbPlan.PlanData());
		Assert.Equal(5, plan_list.GetLength());
	}

	// Training of 301 with 302 as partner (NwCmdBringUpdate: level 5, team colour unchanged); the skill popups after
	// it head their list with the team-colour title for a head coach (position 6), the skills title for anyone else,
	// a plain coach (4) too.
	[Theory]
	[InlineData((int)MstDefine.E_POSITION.MANAGER, true)]
	[InlineData((int)MstDefine.E_POSITION.COACH, false)]
	public void TrainingAndItsSkillPopups(int position, bool team_colour)
	{
		LdbMyPlayer players = Team(position);
		LdbMyPlayer.MyPlayer before = players.GetPlayerByMngId(301);
		players.StartIkusei(301, new long[] { 302 }, 0, 500);
		Assert.True(EngineLoop.RunUntil(() => players.Is_finish_ikusei, 300));
		NwCmdBringUpdate cmd = NetworkManager.Instance.GetCmd<NwCmdBringUpdate>();
		Assert.Equal("301", cmd.Params["bring_base_player_mng_id"].ToString());
		Assert.Equal("302", cmd.Params["partner_player_mng_id[0]"].ToString());
		LdbMyPlayer.MyPlayer after = players.GetPlayerByMngId(301);
		Assert.Equal(5, after.level);
		Assert.Equal(-1, players.GetPlayerByMngId(302).player_mng_id);

		GameObject[] levelup_parts, awake_parts;
		ui_popup_skill_levelup levelup = SkillPopup<ui_popup_skill_levelup>(out levelup_parts);
		levelup.title = levelup_parts[0];
		levelup.titleTeamColor = levelup_parts[1];
		levelup.closeButton = levelup_parts[2];
		levelup.Init(before, after, before.team_color);
		ui_popup_skill_awake awake = SkillPopup<ui_popup_skill_awake>(out awake_parts);
		awake.title = awake_parts[0];
		awake.titleTeamColor = awake_parts[1];
		awake.closeButton = awake_parts[2];
		awake.Init(before, after, before.team_color);
		foreach (GameObject[] parts in new[] { levelup_parts, awake_parts }) {
			Assert.Equal(team_colour, parts[1].activeSelf);
			Assert.Equal(!team_colour, parts[0].activeSelf);
			Assert.Equal(new[] { parts[team_colour ? 1 : 0].transform, parts[2].transform }, parts[0].transform.parent.GetComponent<ResizePopup>().contents);
		}
	}

	// A skill popup as its prefab holds it: the two titles and the close button (parts), laid out by its ResizePopup.
	static T SkillPopup<T>(out GameObject[] parts) where T : OneButtonPopup
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		parts = new[] { Scene.Child(go, "Title"), Scene.Child(go, "TitleTeamColor"), Scene.Child(go, "CloseButton") };
		ResizePopup resize = go.AddComponent<ResizePopup>();
		resize.window = Scene.Child(go, "Window").transform;
		resize.parent = go.transform;
		resize.contents = new List<Transform>();
		return go.AddComponent<T>();
	}

	// The plan settings popup of a row's starter (type 0) lists the starters by position, forward first and keeper
	// last, and of a bench player (1) the bench players in deck order, named by deck slot; the player set in another
	// row is masked and cannot be tapped. A player's tap sends his deck slot.
	[Theory]
	[InlineData(0, "2,1,0", "-RWG-,-RMF-,-GK-", "2", 102L)]
	[InlineData(1, "0,1", ",", "0", 113L)]
	public void PlanSettingsListsTheRowsChoices(int deck_type, string items, string positions, string masked, long tapped)
	{
		Team();
		LdbPlan.PlanData plan = new LdbPlan.PlanData();
		plan.player[0].stamen_deck_ids = plan.player[0].bench_deck_ids = 1;	// the row being set
		plan.player[1].stamen_deck_ids = 2;
		plan.player[1].bench_deck_ids = 0;
		GameObject go = new GameObject("ui_popup_plan_settings");
		seq_plan_settings popup = go.AddComponent<seq_plan_settings>();
		popup.go_items_root = Scene.Child(go, "Items");
		PlanPlayerIcon icon = Scene.Prefab<PlanPlayerIcon>("PlanPlayerIcon");
		icon.mask = Scene.Child(icon.gameObject, "Mask");
		icon.label_position = Scene.Child(icon.gameObject, "Position").AddComponent<UILabel>();
		icon.playerIconPrefab = Scene.Prefab<PlayerIconBase>("PlayerIcon").gameObject;
		go.AddComponent<PlanIconManager>().iconPrefab = icon.gameObject;
		int chosen = -3;
		GameObject receiver = new GameObject("SubdeckPlan");
		receiver.AddComponent<Receiver>().on_decide = id => chosen = id;
		popup.Init(receiver, "OnDecidePlan", deck_type, 1, plan, -10f);

		PlanPlayerIcon[] icons = popup.go_items_root.GetComponentsInChildren<PlanPlayerIcon>();
		Assert.Equal(items, string.Join(",", icons.Select(i => i.transform.parent.name)));
		Assert.Equal(positions, string.Join(",", icons.Select(i => i.label_position.text)));
		PlanPlayerIcon set = icons.Single(i => i.mask.activeSelf);
		Assert.Equal(masked, set.transform.parent.name);
		Assert.False(set.transform.parent.GetComponent<PLayerIconColliderSimple>().is_clickable);
		go.SendMessage("OnClickPlayerIcon", tapped);
		Assert.Equal(1, chosen);
	}

	// Selling with two goalkeepers (119 and 201) in a team of thirteen: the first goes on the sell list, the second is
	// refused, so the sale leaves a goalkeeper.
	[Fact]
	public void SellListKeepsTheLastGoalkeeper()
	{
		LdbMyPlayer players = Team();
		PlayerMasterManager.Instance.Get(19).position = 0;
		PlayerMasterManager.Instance.Get(21).position = 0;
		players.AddGachaPlayers(Enumerable.Range(401, 4).Select(id => new LdbMyPlayer.MyPlayer { player_mng_id = id, player_id = 1 }).ToArray());
		GameObject go = new GameObject("BaikyakuPopup");
		go.SetActive(false);
		BaikyakuPopup popup = go.AddComponent<BaikyakuPopup>();
		foreach (string label in new[] { "moneyTitleLabel", "moneyLabel", "medalTitleLabel", "medalLabel" })
			typeof(BaikyakuPopup).GetField(label).SetValue(popup, Scene.Child(go, label).AddComponent<UILabel>());
		popup.button = Scene.Child(go, "Button");
		popup.button.AddComponent<UIButton>();
		popup.buttonText = popup.button.AddComponent<UISprite>();
		popup.selectTable = Scene.Child(go, "SelectTable");
		popup.MoneyRoot = Scene.Child(go, "Money");
		popup.MedalRoot = Scene.Child(go, "Medal");
		popup.SpriteNumberPrefab = popup.SpriteCommaPrefab = Scene.Prefab<UISprite>("num").gameObject;
		go.SetActive(true);
		EngineLoop.RunFrame();

		Assert.Equal(0, popup.SetSellPlayer(119));
		Assert.Equal(-3, popup.SetSellPlayer(201));
		Assert.Equal(new long[] { 119 }, popup.SellPlayerMngIds);
	}

	// The sell screen's dialog holder starts hidden, so its Start runs after the first Show; Dismiss still closes the
	// dialog shown.
	[Fact]
	public void SellDialogShownBeforeTheHoldersStartIsDismissed()
	{
		Scene.Fresh();
		Sequence();
		new GameObject("IKB_MainSetting").AddComponent<IKB_MainSetting>().enabled = false;
		GameObject go = new GameObject("Baikyaku_Dialog");
		go.SetActive(false);
		Baikyaku_Dialog dialogs = go.AddComponent<Baikyaku_Dialog>();
		Screens.Widgets(dialogs);

		dialogs.Show((int)Baikyaku_Dialog.DialogId.ProfitsEarnedDialogBox);
		EngineLoop.RunFrame();
		dialogs.Dismiss();
		Assert.False(dialogs.profitsEarnedDialogBox.gameObject.activeSelf);
	}

	// The team profile's formation of the user's own deck with its second starter slot empty (-1): every starter slot
	// gets its icon, the empty one a blank icon.
	[Fact]
	public void ProfileFormationOfTheOwnDeckWithAnEmptyStarterSlot()
	{
		Team();
		LDBManager.Instance.GetTable<LdbDeck>().GetDeck(0).player_mng_id[1] = -1;
		GameObject go = new GameObject("FormationContents");
		FormationFriendEventContents contents = go.AddComponent<FormationFriendEventContents>();
		contents.formation = Scene.Child(go, "Formation");
		contents.attribute = Scene.At(go, "Attribute");
		contents.camera3D = Scene.Child(go, "Camera3D").AddComponent<Camera>();
		contents.fieldTexture = Scene.Child(go, "Field").AddComponent<UITexture>();
		contents.fieldTexture.transform.localScale = new Vector3(380f, 390f, 1f);
		contents.spr_attribute = Scene.At(go, "Attribute/Text").AddComponent<UISprite>();
		contents.spr_attribute_effect = Scene.At(go, "Attribute/Light").AddComponent<UISprite>();
		contents.spr_field_attribute_effect = Scene.Child(go, "FieldEffect").AddComponent<UISprite>();
		contents.playerIconPrefab = Scene.Prefab<PlayerIconB>("PlayerIconB").gameObject;
		contents.playerIconParent = Scene.Child(go, "Players");
		contents.benchIconParents = Enumerable.Range(0, 5).Select(i => Scene.Child(go, "Bench" + i)).ToArray();
		contents.headCoachIconParents = Scene.Child(go, "HeadCoach");

		contents.Init(TeamProfile.Type.My, 0, false, 101, 1, (user, id) => { });
		Assert.Equal(3, contents.playerIconParent.GetComponentsInChildren<PlayerIconB>().Length);
	}

	class Receiver : MonoBehaviour
	{
		public System.Action<int> on_decide;
		void OnDecidePlan(int id) { on_decide(id); }
	}

	// The registration screen's team panel, only as far as the popup uses it: it makes the slots' player icons and
	// re-sorts the user's players it has listed (PlayerSorter) after a change. It stays inactive, since its own tabbed
	// list is not part of these tests (its redraw coroutine is refused).
	static IKB_TeamPanel TeamPanel()
	{
		PlayerSorter.MakeInfo(new List<LdbMyPlayer.MyPlayer>(LDBManager.Instance.GetTable<LdbMyPlayer>().Players));
		GameObject go = new GameObject("IKB_TeamPanel");
		go.SetActive(false);
		IKB_TeamPanel panel = go.AddComponent<IKB_TeamPanel>();
		typeof(IKB_TeamPanel).GetField("tab_manager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, go.AddComponent<PlayerListTabManager>());
		IKB_IconPlayer icon = Scene.Prefab<IKB_IconPlayer>("IKB_IconPlayer");
		icon.gameObject.AddComponent<IKB_DragDropItem>();
		icon.playerIconTypeC = Scene.Child(icon.gameObject, "PlayerIconC").AddComponent<PlayerIconC>();
		panel.IconPlayerPrefab = icon.gameObject;
		panel.AddBenchPrefab = icon.gameObject;
		return panel;
	}

	// The replace popup's player list after the sort and filter settings let more players through: the list makes a
	// row for each player, with its icon, instead of its coroutine running past the rows it made first.
	[Fact]
	public void ReplaceListRebuildsItsRowsWhenTheSettingsShowMorePlayers()
	{
		Scene.Fresh();
		GameObject go = new GameObject("LowerPanel");
		go.SetActive(false);
		UI_PRP_MemberPanelManager list = go.AddComponent<UI_PRP_MemberPanelManager>();
		list.go_grid = Scene.Child(go, "Grid");
		list.grid = list.go_grid.AddComponent<UIGrid>();
		list.grid.cellHeight = 155f;
		list.pnl_scroll_panel = Scene.Child(go, "ScrollPanel").AddComponent<UIPanel>();
		list.pnl_scroll_panel.clipRange = new Vector4(0f, 0f, 640f, 620f);
		go.SetActive(true);
		PlayerSorter.Info.Clear();
		foreach (long id in new long[] { 101, 102 })
			PlayerSorter.Info.Add(new PlayerSorter.PlayerInfo { player_mng_id = id });
		list.Init();
		EngineLoop.RunFrames(10);

		foreach (long id in new long[] { 103, 104 })
			PlayerSorter.Info.Add(new PlayerSorter.PlayerInfo { player_mng_id = id });
		list.OnChangeSelection();
		EngineLoop.RunFrames(10);
		for (int i = 1; i <= 4; i++) {
			Transform row = list.go_grid.transform.Find(i.ToString("D5"));
			Assert.True(row != null && row.Find(i.ToString("D5")) != null, "row " + i);
		}
	}
}
