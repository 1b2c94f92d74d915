using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests
{
	// The match prefab's part, done in code: the MainGame object with its managers, and under it an object for each
	// object field that the prefab wires (an animated object for a GameObject field, two for an array), two levels deep.
	static GameObject MainGamePrefab()
	{
		root = Asset("MainGame");
		MatchManager mm = root.AddComponent<MatchManager>();
		root.AddComponent<MainGame>()._manager = mm;
		Wire(root.AddComponent<MatchSpeedButton>(), 0);
		root.AddComponent<PlayerModelTextureManager>();
		MatchManagerPlayer players = root.AddComponent<MatchManagerPlayer>();
		players.prefab_Player = ((Component)Part(root.transform, "Player", typeof(MatchPlayer), 0)).gameObject;
		Wire(players, 0);
		Wire(mm, 0);
		return root;
	}

	static GameObject root;

	// a loaded object that the engine stand-in keeps out of the scene (a blank placeholder, filled here)
	static GameObject Asset(string name)
	{
		return (GameObject)Resources.Load("asset/" + name);
	}

	static GameObject Effect(Type type)
	{
		GameObject go = Asset(type.Name);
		Wire(go.AddComponent(type), 1);
		return go;
	}

	static void Wire(Component c, int depth)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null) {
					Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					if (et != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(et) || et.IsAbstract)) continue;
					// one of the game's parts that the prefab already holds is the one it links
					Component[] own = et.Assembly == typeof(MatchManager).Assembly ? root.GetComponentsInChildren(et, true) : new Component[0];
					if (own.Length > 0) { if (!f.FieldType.IsArray) f.SetValue(c, own[0]); continue; }
					Array a = Array.CreateInstance(et, f.Name.StartsWith("mBelt") ? 3 : 2);	// the belts: three, one a kind
					for (int i = 0; i < a.Length; i++) a.SetValue(Part(c.transform, f.Name, et, depth), i);
					f.SetValue(c, f.FieldType.IsArray ? a : a.GetValue(0));
				}
			}
	}

	static object Part(Transform parent, string name, Type type, int depth)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<Animation>();
		go.AddComponent<TrailRenderer>();
		// the parts that the match code reaches with GetComponent on a wired object
		if (name == "prefab_Panel") Wire(go.AddComponent<MatchPlayerPanel>(), depth + 1);
		if (name == "_chance") Wire(go.AddComponent<DefenseBreakPanel>(), depth + 1);
		if (type == typeof(InGameUIManager)) go.AddComponent<UIRoot>();
		if (type == typeof(MatchCamera)) { go.tag = "MainCamera"; go.AddComponent<Camera>(); go.AddComponent<GlobalFog>(); }
		if (name == "_panel") new GameObject("WhiteLine").transform.parent = go.transform;
		if (type == typeof(GameObject)) return go;
		Component c = go.GetComponent(type) ?? go.AddComponent(type);
		if (c is SetNumSprites num) num.sprite_names = Array.ConvertAll("0123456789".ToCharArray(), d => "num_" + d);
		if (depth < 2 || depth < 4 && type.Assembly == typeof(MatchManager).Assembly) Wire(c, depth + 1);	// the game's own parts, deeper
		return c;
	}

	// a manager of the boot scene, its lists empty
	static T Manager<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
			if (f.FieldType.IsArray && f.IsDefined(typeof(SerializeField))) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
		go.SetActive(true);
		return c;
	}

	static LdbGame.GamePlayer[] Team()
	{
		LdbGame.GamePlayer[] players = new LdbGame.GamePlayer[18];
		for (int i = 0; i < players.Length; i++) {
			players[i].player_id = 1 + i;
			players[i].player_mng_id = 1 + i;
			// as the game sets up a team it reads from the server (LdbGame.SetDummyOpponentPlayers)
			players[i].condition = MatchPlayerCondition.Condition.Normal;
			players[i].offense_up = new float[5];
			players[i].friend_offense_up = new float[5];
			players[i].bench_offense_up = new float[5];
			players[i].active_headcoach_skill.Setup();
			players[i].active_headcoach_skill_friend.Setup();
			players[i].active_headcoach_skill_bench.Setup();
			players[i].ResetOfDfCorrection();
			players[i].stamina = 1.0f;
		}
		return players;
	}

	// each error once: its first line and where it was thrown
	static string Errors(StringWriter log)
	{
		return string.Join("\n", System.Linq.Enumerable.Take(System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Select(
			System.Text.RegularExpressions.Regex.Split(log.ToString(), "(?m)^(?=Exception: |Error: )"),
			e => string.Join(" ", System.Linq.Enumerable.Take(e.Split('\n'), 2)))), 30));
	}

	static LdbGame.TeamInfo Info(int user_id)
	{
		LdbGame.TeamInfo info = new LdbGame.TeamInfo();
		info.user_id = user_id;
		info.team_name = "team" + user_id;
		info.total_df = -1;	// a user's team, whose defence the match sums itself
		info.uniform_id = 501;	// a kit of whole textures (Resources), not a palette one
		info.tactical_skills = new LdbGame.TacticalSkillInfo[0];
		info.ex_tactical_skills = new LdbGame.TacticalSkillInfo[0];
		info.tactical_cmd = new LdbGame.TacticalCommand[0];
		info.head_coach_cmd = new LdbGame.HeadCoachCommand[0];
		return info;
	}

	// the boot scene's managers, where the boot has ended
	static SequenceManager Managers()
	{
		GameObject ui_camera = new GameObject("UICamera");
		ui_camera.AddComponent<Camera>();
		ui_camera.AddComponent<UICamera>();
		new GameObject("LDBManager").AddComponent<LDBManager>();
		new GameObject("NetworkManager").AddComponent<NetworkManager>();
		GameObject sound = new GameObject("SoundManager");
		sound.SetActive(false);
		SoundManager sound_manager = sound.AddComponent<SoundManager>();
		sound_manager.criAtom = new GameObject("CriAtom");
		sound_manager.criware = new GameObject("CriWare");
		sound.SetActive(true);
		GameObject seq = new GameObject("SequenceManager");
		seq.SetActive(false);
		SequenceManager sm = seq.AddComponent<SequenceManager>();
		sm.header_action = seq.AddComponent<HeaderAction>();
		seq.SetActive(true);
		sm.enabled = false;	// no boot sequence: the test stands where the boot has ended
		new GameObject("SwitchEffectManager").AddComponent<SwitchEffectManager>();
		new GameObject("UserLevelTableManager").AddComponent<UserLevelTableManager>();	// its bundle not loaded
		return sm;
	}

	// A league match from SequenceManager's game screen: kick-off, half time, full time (the plugin stand-in scores
	// no goal), the league's game-over command with the 0-0 result, and the result screen.
	[Fact]
	public void MatchStartedBySequenceManagerRunsToTheGameOverCommand()
	{
		EngineLoop.Reset();
		StringWriter log = new StringWriter();
		TextWriter err = Console.Error;
		Console.SetError(log);
		EngineLoop.ResourceProvider = (path, type) => path == "Prefabs/MainGame" ? MainGamePrefab()
			: path == "Prefabs/Game/DrawEffect" ? Effect(typeof(DrawEffect)) : null;
		try {
			SequenceManager sm = Managers();
			typeof(SequenceManager).GetMethod("LoadGamePrefab", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sm, null);

			// the player master data that the boot downloads: a keeper and ten field players
			// the head managers, with the head models' bundle that the boot downloads (its textures still loading)
			new GameObject("MotionABManager").AddComponent<MotionABManager>();
			Manager<MotionDataManager>();
			new GameObject("PlayerModelHeadManager").AddComponent<PlayerModelHeadManager>();
			new GameObject("HairNameMasterManager").AddComponent<HairNameMasterManager>();
			new GameObject("HairTextureManager").AddComponent<HairTextureManager>();
			new GameObject("FaceTextureManager").AddComponent<FaceTextureManager>();
			typeof(LoadABHeadModels).GetField("ab", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(new GameObject("LoadABHeadModels").AddComponent<LoadABHeadModels>(), new AssetBundle());
			System.Collections.Hashtable table = Scene.Masters();
			for (int i = 0; i < 18; i++) {
				PlayerMasterAsset m = ScriptableObject.CreateInstance<PlayerMasterAsset>();
				m.player_id = 1 + i;
				m.name_s = "player" + m.player_id;
				m.position = i == 0 ? 0 : 1 + i % 3;
				table[m.player_id] = m;
			}

			// a user past the first tutorial: no tutorial match
			LDBManager.Instance.GetTable<LdbTutorial>().SetFirstTutorialMode(LdbTutorial.FirstTutorialMode.Finish);
			LDBManager.Instance.GetTable<LdbLeague2>().adversary = new LdbLeague2.Adversary[1];	// the league's one opponent, not yet played
			LDBManager.Instance.GetTable<LdbDeck>().decks = new LdbDeck.Deck[] { new LdbDeck.Deck() };	// the user's deck
			LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
			game.game_mode = LdbGame.GameMode.LEAGUE;
			game.my_team_info = Info(1);
			game.op_team_info = Info(2);
			game.my_players = Team();
			game.op_players = Team();
			LdbWeather weather = LDBManager.Instance.GetTable<LdbWeather>();
			weather.SetupDummyWeatherInfo();
			game.SetGameWeatherInfo(weather.GetWeatherInfo(1));	// fine weather
			game.my_bench_players = new LdbGame.GamePlayer[0];
			game.op_bench_players = new LdbGame.GamePlayer[0];

			GameScreen();

			NwCmdLeague2Over over = NetworkManager.Instance.GetCmd<NwCmdLeague2Over>();
			bool done = EngineLoop.RunUntil(() => {
				// the user taps the result screen once its guide shows
				GameObject result = GameObject.Find("DrawEffect(Clone)");
				if (result != null) result.SendMessage("TouchScreen");
				return sm.CurPrefabName == "ui_result_win1";
			}, 5000);
			Assert.True(done, "frame " + Time.frameCount + ", phase " + NativeMatchPlugin.GetPhase() + ", clock " + NativeMatchPlugin.GetMatchClock().time + ", screen " + sm.CurPrefabName + "\n" + Errors(log));
			Assert.Equal("0", over.Params["score_1"].ToString());
			Assert.Equal("0", over.Params["score_2"].ToString());
		} finally {
			Console.SetError(err);
			EngineLoop.ResourceProvider = null;
		}
	}

	// the game screen (ui_game) with the widgets its code reads
	static SeqGame GameScreen()
	{
		GameObject screen = new GameObject("ui_game");
		screen.SetActive(false);
		SeqGame seq_game = screen.AddComponent<SeqGame>();
		seq_game.debug_panel = new GameObject("debug_panel");
		seq_game.spr_fade_mask = new GameObject("fade").AddComponent<UISprite>();
		seq_game.label_score_1 = new GameObject("score_1").AddComponent<UILabel>();
		screen.SetActive(true);
		return seq_game;
	}

	// A match won on the game screen's debug panel (SequenceManager.debug_skip_game), the game's own way past the match:
	// one goal to none, then the next button.
	static void Win()
	{
		LDBManager.Instance.GetTable<LdbGame>().SetupOpponet();	// as the pre-game screen does with the start's answer
		SeqGame seq_game = GameScreen();
		EngineLoop.RunFrame();
		seq_game.SendMessage("TouchScoreUp1");
		seq_game.SendMessage("TouchNextButton");
		UnityEngine.Object.Destroy(seq_game.gameObject);
	}

	// A stage tapped on the stage-select screen of the world tour or the cup (the screen's banner sends TouchBanner; the
	// screen is not started, as its Awake builds the header and footer, boot-scene prefabs that are blank here).
	static void TouchStage(bool world_tour, int stage_id)
	{
		GameObject parent = new GameObject("Panel");
		GameObject screen = Scene.Child(parent, world_tour ? "ui_worldtour_stage_select" : "ui_cup_stage_select");
		screen.SetActive(false);
		WorldtourStageSelect select = screen.AddComponent<WorldtourStageSelect>();
		select.isWorldtour = world_tour;
		typeof(WorldtourStageSelect).GetMethod("TouchBanner", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(select, new object[] { stage_id });
	}

	// The boot scene after the login and the my-page answer (its world-tour and cup stages), with 20 TP, no reward boosts
	// (the boot's answer), the user's deck, and the game screen's debug panel on; the area is the one chosen before.
	static SequenceManager StageScene(int area_id)
	{
		TestServer.Answers("match");
		Scene.Fresh();
		SequenceManager sm = Managers();
		sm.debug_skip_game = true;
		EngineLoop.RunFrame();
		LDBManager.Instance.GetTable<LdbTutorial>().SetFirstTutorialMode(LdbTutorial.FirstTutorialMode.Finish);
		NwCmdMyPage mypage = NetworkManager.Instance.GetCmd<NwCmdMyPage>();
		mypage.ExecCmd(true);
		Assert.True(Scene.Done(mypage));
		LDBManager.Instance.GetTable<LdbUser>().SetTp("2026-01-01 00:00:00", 20);
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		LitJson.JsonData appl_start = LitJson.JsonMapper.ToObject("{\"67\":0,\"68\":0,\"137\":{\"01\":1}}");	// the boot's answer: the arena open
		game.ResponseApplStart(appl_start);
		LDBManager.Instance.GetTable<LdbArena>().ResponseApplStart(appl_start);
		game.area_id = area_id;
		LDBManager.Instance.GetTable<LdbDeck>().decks = new LdbDeck.Deck[] { new LdbDeck.Deck() };
		return sm;
	}

	// A tap on the mask skips the stage-select screen's new-stage release effect: the stage counts as released, so the
	// screen's mission check waits for the white-out's end, as after the effect played out.
	[Fact]
	public void SkippedNewStageReleaseLeavesTheMissionCheckToTheWhiteOutsEnd()
	{
		SeqScene.Create("match");
		NwCmdMyPage mypage = NetworkManager.Instance.GetCmd<NwCmdMyPage>();
		mypage.ExecCmd(true);
		Assert.True(Scene.Done(mypage));
		LDBManager.Instance.GetTable<LdbGame>().area_id = 1;
		LDBManager.Instance.GetTable<LdbPenetrateEvent>().on_finished_get_event_info = true;
		LDBManager.Instance.GetTable<LdbTutorial>().GuideFlag[(int)LdbTutorial.GuideMode.Worldtour] = true;
		LDBManager.Instance.GetTable<LdbMyPage>().is_stage_clear_effect_flag = true;
		GameObject mask = SeqScene.Asset("Prefabs/test/Mask");
		Scene.At(mask, "Collider").AddComponent<UIButtonMessage>();
		GameObject white = SeqScene.Asset("Prefabs/test/WhiteOut");
		Scene.At(white, "GoingToBeWhite").AddComponent<TweenColor>();
		Scene.At(white, "GoingToBeTransparent");
		white.AddComponent<WhiteOut>();
		int checks = 0;
		WorldtourStageSelect screen = SeqScene.Screen<WorldtourStageSelect>(s => {
			s.ruleButton = Scene.At(s.gameObject, "RuleButton");
			s.effectCameraPrefab = SeqScene.Asset("Prefabs/test/EffectCamera");
			s.maskPrefab = mask;
			s.whiteOutPrefab = white;
			s.whiteOut = Scene.At(s.gameObject, "WhiteOut");
			s.scrollPanel = Scene.At(s.gameObject, "ScrollPanel");
			s.scrollPanel.AddComponent<TweenPosition>().enabled = false;
			s.playerIconManager = Scene.At(s.gameObject, "PlayerIconManager");
			GameObject banner = SeqScene.Asset("Prefabs/test/StageBanner");
			Scene.At(banner, "Arrow");
			s.bannerPrefab = new[] { banner, banner, banner, banner };
			s.uiGridObject = new[] { "Grid0", "Grid1", "Grid2", "Grid3" }.Select(n => Scene.At(s.gameObject, n)).ToArray();
			s.wInfoParent = Scene.At(s.gameObject, "WeatherInfo");
			Scene.At(s.gameObject, "SlidPanel/PlayerIconManager/Panel_PlayerIcon_Lower/ScrollBar/Foreground").AddComponent<UISprite>();
			s.gameObject.AddComponent<RaidBossArrivalChecker>();
		});
		Assert.True(EngineLoop.RunUntil(() => screen.transform.Find("Mask(Clone)") != null, 120));
		screen.GetComponent<RaidBossArrivalChecker>().onFinishArrivalAnnounce = () => checks++;

		screen.transform.Find("Mask(Clone)/Collider").SendMessage("OnClick");
		EngineLoop.RunFrames(10);
		Assert.Equal(0, checks);
	}

	// the match's start, as the pre-game confirm screen starts it with the user's team set up
	static LdbGame Start()
	{
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		game.my_team_info = Info(1);
		game.NetworkGameStart();
		Assert.True(EngineLoop.RunUntil(() => game.is_ready_network_start, 300));
		return game;
	}

	// the values the command sent under the keys
	static string[] Sent(NwCmdBase cmd, params string[] keys)
	{
		return Array.ConvertAll(keys, k => cmd.Params[k].ToString());
	}

	// the game-over command has its answer, the commands after it theirs, and the result screen shows
	static void Result(SequenceManager sm, NwCmdBase over)
	{
		Assert.True(Scene.Done(over));
		Assert.True(EngineLoop.RunUntil(() => LDBManager.Instance.GetTable<LdbGame>().is_ready_network_myteam_list, 300));
		EngineLoop.RunFrames(10);
		Assert.Equal("ui_result_win1", sm.CurPrefabName);
		Assert.True(LDBManager.Instance.GetTable<LdbMission>().HasClearMission);
	}

	// The world tour: a stage whose penetrate event runs, chosen on the stage-select screen with TP and the gold pass on
	// the arrival-rate screen; the start sends the choices, the answer brings the penetrate match. A won match and the
	// won penetrate match after it end in the tour's game-over command and the result screen.
	[Fact]
	public void WorldTourStageWithPenetrateEventSendsTheChoicesAndTwoWinsEndInTheTourOver()
	{
		SequenceManager sm = StageScene(1);
		LdbPenetrateEvent penetrate = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
		penetrate.GetEventInfo();
		Assert.True(EngineLoop.RunUntil(() => penetrate.on_finished_get_event_info, 300));
		TouchStage(true, 11);
		Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_penetrate_rate", 100));
		// the arrival-rate screen asks for the event's odds and drops, and leaves the TP of its slider and the user's pass
		penetrate.GetProbabilityInfo();
		Assert.True(EngineLoop.RunUntil(() => penetrate.probability_info != null, 300));
		penetrate.SelectedUseTp = 30;
		penetrate.SelectedUsePass = LdbUser.PremiumMemberType.GOLD;
		LdbGame game = Start();
		NwCmdTourStart start = NetworkManager.Instance.GetCmd<NwCmdTourStart>();
		Assert.Equal(new[] { "11", "7", "3", "30", "2" }, Sent(start, "game_id_2", "event_id", "branch_number", "use_tp", "use_pass"));

		NwCmdTourOver over = NetworkManager.Instance.GetCmd<NwCmdTourOver>();
		Win();
		Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_pre_game", 100));
		Assert.Equal(LdbGame.SubGameMode.PENETRATE, game.sub_game_mode);
		Assert.Equal(0, over.Params.Count);	// the game-over waits for the penetrate match
		Win();
		Result(sm, over);
		Assert.Equal("0", over.Params["penetrate_result"].ToString());
	}

	// The cup: a stage chosen on the cup's stage-select screen goes to the pre-game confirm screen; the start sends its
	// TP and stage, and a won match ends in the cup's game-over command and the result screen.
	[Fact]
	public void CupStageStartsAndAWinEndsInTheCupOver()
	{
		SequenceManager sm = StageScene(2);
		TouchStage(false, 21);
		Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_pre_game_confirm", 100));
		Start();
		NwCmdCupStart start = NetworkManager.Instance.GetCmd<NwCmdCupStart>();
		Assert.Equal(new[] { "10", "2", "21" }, Sent(start, "tp", "game_id_1", "game_id_2"));

		NwCmdCupOver over = NetworkManager.Instance.GetCmd<NwCmdCupOver>();
		Win();
		Result(sm, over);
		Assert.Equal("1", over.Params["score_1"].ToString());
	}

	// The league start: an opponent tapped on the league screen (not started, as the stage-select screen) goes to the
	// pre-game confirm screen; the start sends the opponent, and the pre-game screen sets the opposing team up from the answer.
	[Fact]
	public void LeagueOpponentTappedStartsTheMatchAgainstThatTeam()
	{
		SequenceManager sm = StageScene(1);
		LDBManager.Instance.GetTable<LdbLeague2>().adversary = new[] { new LdbLeague2.Adversary { user_id = 52 } };
		GameObject screen = Scene.Child(new GameObject("Panel"), "ui_league_top");
		screen.SetActive(false);
		screen.AddComponent<LeagueTutorial>();
		screen.AddComponent<ui_league_top>().TouchBanner(52);
		Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_pre_game_confirm", 100));
		LdbGame game = Start();
		Assert.Equal("52", NetworkManager.Instance.GetCmd<NwCmdLeague2Start>().Params["aite_user_id"].ToString());
		game.SetupOpponet();
		Assert.Equal("Rivals FC", game.op_team_info.team_name);
		Assert.Equal(11, game.op_players.Length);
		Assert.Equal(0, game.league_error_flag);
	}

	// The league start's answer with the opponents' study records and team colours as empty values ("43", "49"): the
	// opposing team is set up with none of either.
	[Fact]
	public void LeagueOpponentsWithEmptyStudyAndColourValuesAreSetUp()
	{
		TestServer.Answers(null);
		TestServer.Write("League2Start", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "match", "League2Start.json"))
			.Replace("\"43\":{\"00\":{\"00\":-1}}", "\"43\":\"\"").Replace("\"49\":{\"00\":{\"00\":-1}}", "\"49\":\"\""));
		Scene.Fresh();
		Scene.Ldb();
		NwCmdLeague2Start start = Scene.Net().GetCmd<NwCmdLeague2Start>();
		start.ExecCmd();
		Assert.True(Scene.Done(start));
		start.SetupOpponent();
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		Assert.Equal(11, game.op_players.Length);
		Assert.Empty(game.op_players[0].studied_param);
		Assert.Empty(game.op_players[0].team_color);
	}

	// The arena: with the arena's info the match is set up (as the arena screen's next button does) and started against
	// the next opponent; the answer refuses the opponent, and the pre-game screen's refused-start branch ends the match
	// as a 1-0 win through the arena's game-over command.
	[Fact]
	public void ArenaStartRefusedForTheOpponentEndsInAWinByTheArenaOver()
	{
		StageScene(1);
		LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();
		bool info = false;
		arena.GetInfo(() => info = true);
		Assert.True(EngineLoop.RunUntil(() => info, 300));
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		Assert.True(game.SetupArena());
		Start();
		Assert.Equal("77", NetworkManager.Instance.GetCmd<NwCmdArenaMatchStart>().Params["aite_user_id"].ToString());
		game.SetupOpponet();
		Assert.Equal(-1, game.game_error_code);
		NwCmdArenaMatchOver over = NetworkManager.Instance.GetCmd<NwCmdArenaMatchOver>();
		game.StartCoroutine(game.ArenaOverOnOpponentIllegal());
		Assert.True(Scene.Done(over));
		Assert.Equal(new[] { "1", "0", "1" }, Sent(over, "score_1", "score_2", "opponent_param_illegal"));
		Assert.True(EngineLoop.RunUntil(() => game.is_ready_user_premiummember_info, 300));
		Assert.Equal(LdbGame.GameResult.WIN, game.result);
		Assert.True(LDBManager.Instance.GetTable<LdbMission>().HasClearMission);
	}

	// An arena game-over answer that reports an error ("00" not 0): the user's exp and money stay as they were.
	[Fact]
	public void ArenaOverAnswerWithAnErrorGrantsNoExpOrMoney()
	{
		TestServer.Answers("match");
		TestServer.Write("ArenaMatchOver", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "match", "ArenaMatchOver.json"))
			.Replace("\"data\":{\"00\":0,", "\"data\":{\"00\":1,"));
		Scene.Fresh();
		Scene.Ldb();
		Scene.Net();
		bool info = false;
		LDBManager.Instance.GetTable<LdbArena>().GetInfo(() => info = true);	// the arena's next opponent
		Assert.True(EngineLoop.RunUntil(() => info, 300));
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		game.game_mode = LdbGame.GameMode.ARENA;
		game.win_money_result = 500;
		NwCmdArenaMatchOver over = NetworkManager.Instance.GetCmd<NwCmdArenaMatchOver>();
		over.ExecCmd(new int[0], 500, 30, 0f, 0, 0, 1, 0, false);
		Assert.True(Scene.Done(over));
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		Assert.Equal(0, user.Exp);
		Assert.Equal(0L, user.Money);
	}

	// The pre-game hexagram screen's appear, as the pre-game screen starts it: the team panels slide in, the VS mark
	// lands, the streak badge slides back, and the screen goes on to its contents with no tap.
	[Fact]
	public void PreGameHexagramAppearEndsWithoutATap()
	{
		Scene.Fresh();
		Scene.Sound();
		GameObject screen = new GameObject("Hexagram");
		screen.SetActive(false);
		sub_seq_PG_hexagram hexagram = screen.AddComponent<sub_seq_PG_hexagram>();
		hexagram.go_my_info = Scene.Child(screen, "MyInfo");
		hexagram.go_vs = Scene.Child(screen, "VS");
		hexagram.successive_win = Scene.Child(screen, "SuccessiveWin");
		screen.SetActive(true);
		hexagram.StartAppear();
		Assert.True(EngineLoop.RunUntil(() => hexagram.GetMode() == sub_seq_PG_base.E_MODE.PLAYING_CONTENTS, 100));
	}

	// The pre-game team review skipped by a tap after the key-man skill panel has landed and before the friend
	// skill panel has: the skip applies the friend (rental) player's skill that the screen had not applied yet.
	[Fact]
	public void ReviewSkippedAfterTheKeymanSkillAppliesTheFriendSkill()
	{
		EngineLoop.Reset();
		Scene.Ldb();
		WithKeymanSkill(901, new SkillData.KeymanSkillData(LANTEBEX.USER_SIDE.USER, LANTEBEX.KEYMAN_SKILL_EFFECT.DEFENSE, 20, 0,
				LANTEBEX.KEYMAN_SKILL_TARGET.NONE, 0, LANTEBEX.KEYMAN_SKILL_CONDITION.NONE, 0, 0), () => {
			LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
			game.my_team_info = Info(1);
			game.my_team_info.rental_mng_id = 2;
			game.my_players = Team();
			game.my_players[1].skill_keyman_id = 901;
			game.my_bench_players = new LdbGame.GamePlayer[0];
			GameObject screen = new GameObject("ReviewTeam");
			Scene.At(screen, "MyTeam/UI_2D_FW/Anchor_Center/Panel/Members").AddComponent<UI_PG_FieldMemberManager>();
			Scene.At(screen, "MyTeam").AddComponent<UI_PG_RV_MyTeamManager>();
			sub_seq_PG_review_team review = screen.AddComponent<sub_seq_PG_review_team>();
			review.go_players = new GameObject[11];

			review.SendMessage("OnFinishedKeymanSkill");	// the key-man panel's tween lands
			review.FixAppear();
			Assert.Equal(1.2f, game.my_players[0].friend_defense_up, 4);
		});
	}

	// Runs a test with the key-man skill table holding only the given skill under its id, and puts the table back.
	static void WithKeymanSkill(int id, SkillData.KeymanSkillData skill, Action test)
	{
		var skills = LoadKeymanSkill.keymanSkillTable;
		LoadKeymanSkill.keymanSkillTable = new Dictionary<int, SkillData.KeymanSkillData[]> { { id, new[] { skill } } };
		try {
			test();
		} finally {
			LoadKeymanSkill.keymanSkillTable = skills;
		}
	}

	static object Call(MatchManager mm, string method, params object[] args)
	{
		return typeof(MatchManager).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mm, args);
	}

	// a match object with the teams of the game's table, as the match's start sets them
	static MatchManager Match(LdbGame game)
	{
		MatchManager mm = new GameObject("MainGame").AddComponent<MatchManager>();
		foreach (string f in new[] { "_ldbGame", "my_players", "op_players" })
			typeof(MatchManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mm, f == "_ldbGame" ? game : f == "my_players" ? game.my_players : (object)game.op_players);
		return mm;
	}

	// A weather of two effect rows for the whole home team, each lowering offence to 0.8: the head coach skill that
	// lifts the weather puts back the offence multiplier from before the weather, and the one that ends it applies each
	// row once again.
	[Fact]
	public void WeatherOfTwoRowsIsLiftedAndBroughtBackWhole()
	{
		EngineLoop.Reset();
		Scene.Ldb();
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		LdbWeather weather = LDBManager.Instance.GetTable<LdbWeather>();
		weather.SetupDummyWeatherInfo();
		LdbWeather.WeatherInfo info = weather.GetWeatherInfo(1);	// fine weather: every rate 1.0
		LdbWeather.EffectParamsInfo row = info.effect[0];
		row.team_id = 1;
		row.attribute_id = 0;	// every player
		row.param_effect.offense = 0.8f;
		info.effect = new[] { row, row };
		game.SetGameWeatherInfo(info);
		game.my_players = Team();
		game.op_players = Team();
		MatchManager mm = Match(game);
		Call(mm, "initCorrect", true);
		Call(mm, "setWeatherCorrect", true);
		float[,] offense = (float[,])typeof(MatchManager).GetField("offenseCorrectMul", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mm);
		Assert.Equal(0.64f, offense[0, 0], 4);

		System.Collections.Generic.List<int> players = new System.Collections.Generic.List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
		Call(mm, "DisableWeatherCorrect", 0, players);
		Assert.Equal(1.0f, offense[0, 0], 4);
		Call(mm, "EnableWeatherCorrect", 0, players);
		Assert.Equal(0.64f, offense[0, 0], 4);
	}

	// The user's head coach skill with a keyman whose skill then heals the players of one nation by 30%: the sixth
	// player, the only one of that nation, gets the HP back, and the first player does not.
	[Fact]
	public void KeymanHealOnTheHeadCoachSkillGoesToThePlayersOfItsNation()
	{
		EngineLoop.Reset();
		Scene.Ldb();
		System.Collections.Hashtable table = Scene.Masters();
		for (int i = 0; i < 18; i++) {
			PlayerMasterAsset m = ScriptableObject.CreateInstance<PlayerMasterAsset>();
			m.player_id = 1 + i;
			m.nationality = i == 5 ? 7 : 1;
			table[m.player_id] = m;
		}
		WithKeymanSkill(900, new SkillData.KeymanSkillData(LANTEBEX.USER_SIDE.USER, LANTEBEX.KEYMAN_SKILL_EFFECT.HP_RECOVER, 30, 0,
				LANTEBEX.KEYMAN_SKILL_TARGET.NATION, 7, LANTEBEX.KEYMAN_SKILL_CONDITION.HCO_OFFENSE, 0, 0), () => {
			LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
			game.my_team_info = Info(1);
			game.my_team_info.keyman_mng_id = 1;
			game.my_players = Team();
			game.my_players[0].skill_keyman_id = 900;
			game.op_team_info = Info(2);
			game.op_players = Team();
			MatchManager mm = Match(game);
			NativeMatchPlugin.Plugin_Initialize();
			for (int i = 0; i < 11; i++) NativePluginMatchPlayer.PluginPlayer_AddHpRate(LANTEBEX.TEAM_SIDE.HOME, i, -0.5f);

			Call(mm, "ActiveKeymanSkillWithHeadCoachSkill", 0);
			Assert.Equal(0.8f, NativePluginMatchPlayer.PluginPlayer_GetHpRate(LANTEBEX.TEAM_SIDE.HOME, 5), 4);
			Assert.Equal(0.5f, NativePluginMatchPlayer.PluginPlayer_GetHpRate(LANTEBEX.TEAM_SIDE.HOME, 0), 4);
		});
	}

	// Weather resistance Lv (the rate of the trait skill): 0 none, 1 halves the weather's deviation and moves the
	// condition 1 toward 0, 2 cancels the deviation and moves the condition 2; an unknown Lv leaves both as they are.
	[Theory]
	[InlineData(0, 0.8f, -3, 0.8f, -3)]
	[InlineData(1, 0.8f, -3, 0.9f, -2)]
	[InlineData(1, 1.2f, 1, 1.1f, 0)]
	[InlineData(2, 0.8f, -3, 1.0f, -1)]
	[InlineData(2, 1.2f, -1, 1.0f, 0)]
	[InlineData(-1, 0.8f, -3, 0.8f, -3)]
	[InlineData(3, 0.8f, 2, 0.8f, 2)]
	public void WeatherResistanceScalesTheWeatherCorrection(int lv, float param, int condition, float resisted, int resisted_condition)
	{
		EngineLoop.Reset();
		MatchManager mm = new GameObject("MainGame").AddComponent<MatchManager>();
		Assert.Equal(resisted, (float)Call(mm, "calcResistParam", param, lv), 4);
		Assert.Equal(resisted_condition, (int)Call(mm, "calcResistCondition", condition, lv));
	}

	// The pre-game versus step with a warning match: the versus step hands over to the warning and stops its own
	// timer; the warning, told in Init whom to tell, ends the versus step when its three seconds are over.
	[Fact]
	public void WarningEndsTheVersusStepWhenItsTimeIsOver()
	{
		Scene.Fresh();
		GameObject camera = (GameObject)Resources.Load("Prefabs/UI_Parts/PreGame/PreGameEffectCamera");
		Scene.Child(camera, "eff_No17");
		Scene.Child(camera, "eff_No18");
		GameObject go = new GameObject("Versus");
		go.SetActive(false);
		sub_seq_PG_versus versus = go.AddComponent<sub_seq_PG_versus>();
		versus.successive_win = Scene.Child(go, "SuccessiveWin");
		versus.warning_man = Scene.Child(go, "Warning").AddComponent<UI_PG_WarningManager>();
		go.SetActive(true);
		EngineLoop.RunFrame();

		versus.warning_man.Init(go);
		typeof(sub_seq_PG_versus).GetField("use_warning", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(versus, true);
		versus.StartDisAppear();
		Assert.Equal(sub_seq_PG_base.E_MODE.PLAYING_CONTENTS, versus.warning_man.GetMode());
		Assert.True(EngineLoop.RunUntil(() => versus.GetMode() == sub_seq_PG_base.E_MODE.ALL_OVER, 150));
		Assert.InRange(Time.time, 3f, 3.3f);
	}

	// The stock box as the match screen sets it up with the stocks drawn so far (each draw's copies in a run, its count in
	// the count list), and the goal effect's flight target for a stock drawn again that lies past the two icon slots.
	[Fact]
	public void StockBoxTakesEachDrawOnceAndAStockPastTheIconsTargetsTheFirstIcon()
	{
		Scene.Fresh();
		GameObject go = new GameObject("PlayerPlate");
		go.SetActive(false);
		PlayerPlateManager plate = go.AddComponent<PlayerPlateManager>();
		plate.icons = new[] { Scene.Child(go, "Icon0"), Scene.Child(go, "Icon1") };
		plate.disp_stock_count = new DisplayStockCount[2];
		plate.bySprite = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			plate.disp_stock_count[i] = Scene.Child(go, "Count" + i).AddComponent<DisplayStockCount>();
			plate.disp_stock_count[i].prefab_spr_num = Scene.Prefab<UISprite>("num").gameObject;
			plate.bySprite[i] = Scene.Child(go, "By" + i);
			plate.bySprite[i].AddComponent<UISprite>();
		}
		go.SetActive(true);
		LdbGame.Stock[] s = new LdbGame.Stock[3];
		for (int i = 0; i < 3; i++) s[i] = new LdbGame.Stock { type = 1, param = i + 1, name = "P" + (i + 1), num = 1 };

		plate.Initialize(new List<LdbGame.Stock> { s[0], s[1], s[1], s[2] }, new List<int> { 1, 2, 1 });
		Assert.Equal(new[] { 1, 2, 1 }, Array.ConvertAll(s, plate.CountStock));
		Assert.Same(plate.icons[0], plate.GetTargetObject(s[0]));
	}

	// A competition match the user retired from after the day's match had ended: the result screen's next button shows
	// the tally warning and stays until it is confirmed, then goes to the league top.
	[Fact]
	public void RetiredCompetitionResultWaitsForTheTallyWarningThenGoesToTheLeagueTop()
	{
		TestServer.Answers("match");
		SequenceManager sm = Screens.Manager();
		Scene.Sound();
		LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
		game.game_mode = LdbGame.GameMode.COMPETITION;
		game.is_retire = true;
		LdbCompetition competition = LDBManager.Instance.GetTable<LdbCompetition>();
		competition.current_match_id = 1;
		competition.match_datas = new[] { new LdbCompetition.MATCH_DATA { match_id = 1, end = DateTime.Now.AddHours(-1) } };
		GameObject go = new GameObject("ui_result_win1");
		go.SetActive(false);
		ResultWin1 screen = go.AddComponent<ResultWin1>();
		Screens.Widgets(screen);
		screen.expBar.SetActive(false);
		go.SetActive(true);
		screen.enabled = false;	// stands where its Start's waits have ended
		string shown = sm.CurPrefabName;

		screen.SendMessage("TouchNextButton");
		EngineLoop.RunFrames(30);
		Assert.Equal(shown, sm.CurPrefabName);
		UnityEngine.Object.FindObjectOfType<ui_popup_warning_message>().SendMessage("TouchButton");
		Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_league_top2", 100));
	}
}
