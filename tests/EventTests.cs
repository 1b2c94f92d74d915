using System;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

// Events as a user meets them, in the boot scene as the boot leaves it, against the answers of data/event.
public class EventTests
{
	// The host's boot scene without its boot (the test stands where the boot has ended): user 77, server time
	// 2026-05-10 12:00, the raid event running.
	static SequenceManager Booted()
	{
		Scene.Fresh();
		SequenceManager sm = BootScene.Create();
		sm.enabled = false;
		LDBManager.Instance.createDatabase();
		LDBManager.Instance.GetTable<LdbLogin>().Insert(77, "p", "t");
		LDBManager.Instance.GetTable<LdbUser>().SetNow("2026-05-10 12:00:00");
		LDBManager.Instance.GetTable<LdbEvent>().UpdateEventList(JsonMapper.ToObject("{\"00\":"
			+ LdbTests.EventJson((int)LdbEvent.Event_Type.Raid, 3, "2026-05-01 00:00:00", "2026-05-20 00:00:00") + "}"));
		LdbEventRaid.bosses.Clear();	// the announcements the app has read from the database so far
		return sm;
	}

	// the object at path under root, made where missing
	static GameObject Part(GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (string name in path.Split('/')) t = t.Find(name) ?? Scene.Child(t.gameObject, name).transform;
		return t.gameObject;
	}

	static GameObject Prefab(string path)
	{
		return (GameObject)Resources.Load("Prefabs/" + path);
	}

	// The prefabs the raid top's run loads, with only the parts their code reads: the header and footer bars,
	// the connecting popup, the top's loading screen, the top (rival panels, banner list) and the kill popup.
	static void RaidPrefabs()
	{
		GameObject header = Prefab("ui_header");
		foreach (string gauge in new[] { "TourPoint", "CP", "ExperiencePoint" }) {
			GameObject bar = Part(header, "Anchor(Top)/Panel/Gauges/" + gauge + "/Progress Bar");
			bar.AddComponent<UISlider>();
			bar.AddComponent<Gauge>();
		}
		foreach (string label in new[] { "Anchor(Top)/Panel/Gauges/TourPoint/Information", "Anchor(Top)/Panel/Gauges/CP/Information",
			"Anchor(Top)/Panel/TeamName/PlayerTeamName", "Anchor(TopRight)/Panel/LeagueInfoUIPlate/PlatinumLabel/PlatinumInformation" })
			Part(header, label).AddComponent<UILabel>();
		Part(header, "Anchor(TopRight)/Panel/LeagueInfoUIPlate/GoldenBallUI/DisplayGoldenBallNumber");
		Part(header, "Anchor(TopRight)/Panel/LeagueInfoUIPlate/MoneyUI/DisplayMoneyNumber");
		Part(header, "Anchor(TopLeft)/Panel/EmblemUIUnit");
		header.AddComponent<Header>();
		GameObject footer = Prefab("ui_footer");
		foreach (string part in new[] { "DropShadow", "Buttons/HomeButton", "Buttons/PlayerButton", "Buttons/GachaButton", "Buttons/ShopButton", "Buttons/EtcButton" })
			Part(footer, "Anchor/Panel/Footer/" + part);
		footer.AddComponent<Footer>();
		new GameObject("LoadABEmblem").AddComponent<LoadABEmblem>();

		Prefab("UI_Popup/ui_popup_connecting").AddComponent<SeqPopup>();
		Prefab("UI_Sequence/ui_event_raid_boss_top_pre").AddComponent<EventRaidBossTopPre>();
		GameObject top = Prefab("UI_Sequence/ui_event_raid_boss_top");
		EventRaidBossTop screen = top.AddComponent<EventRaidBossTop>();
		screen.go_boss_on = Part(top, "BossOn");
		screen.go_boss_on.SetActive(false);
		screen.go_boss_on.AddComponent<UI_ERBT_BossBannerController>().go_banner_root = Part(screen.go_boss_on, "Banners");
		screen.go_boss_off = Part(top, "BossOff");
		screen.go_boss_off.SetActive(false);
		Prefab("UI_Popup/ui_popup_event_raid_boss_break").AddComponent<seq_raid_boss_break_popup>().tr_contents = new Transform[6];
	}

	// the raid top as its loading screen reaches it, after the raid commands' answers
	static EventRaidBossTop VisitRaidTop(SequenceManager sm)
	{
		sm.ChangeSequence("ui_event_raid_boss_top_pre");
		Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_event_raid_boss_top" && !sm.IsChanging(), 300));
		EngineLoop.RunFrames(3);
		return sm.CurGameObject.GetComponent<EventRaidBossTop>();
	}

	// Boss 9001, found by this user, appears; the home's arrival check records it as announced, and the raid top
	// still lists it. The server then reports it beaten by this user (and a friend's boss 9002 appearing): the top
	// announces the kill once, and the next visit lists only 9002.
	[Fact]
	public void RaidTopListsTheAppearingBossThenAnnouncesItsKillOnce()
	{
		TestServer.Answers("event");
		SequenceManager sm = Booted();
		RaidPrefabs();
		LDBManager.Instance.GetTable<LdbEventRaid>().SetAnnounced(9001);

		EventRaidBossTop top = VisitRaidTop(sm);
		Assert.True(top.go_boss_on.activeSelf);
		Assert.Equal(1, Part(top.go_boss_on, "Banners").transform.childCount);
		Assert.Null(GameObject.Find("ui_popup_event_raid_boss_break(Clone)"));

		TestServer.Write("RaidStatus", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "event", "RaidStatusBeaten.json")));
		VisitRaidTop(sm);
		GameObject popup = GameObject.Find("ui_popup_event_raid_boss_break(Clone)");
		Assert.NotNull(popup);
		popup.SendMessage("OnClickClose");
		EngineLoop.RunFrames(20);

		top = VisitRaidTop(sm);
		Assert.Null(GameObject.Find("ui_popup_event_raid_boss_break(Clone)"));
		Transform banners = Part(top.go_boss_on, "Banners").transform;
		Assert.Equal(1, banners.childCount);
		Assert.Equal("1", banners.GetChild(0).name);	// 9002, the second of the list
	}

	// After a game-over the common result screen hands on to the mode's own result screens, and the last of them
	// goes back to the mode's top, each calling ReturnFromMatch as the result screens do; a cup match has its
	// collection result only when started from the event top.
	[Theory]
	[InlineData(LdbGame.GameMode.RAID, false, "ui_raid_boss_result,ui_event_raid_boss_top_pre")]
	[InlineData(LdbGame.GameMode.REPRESENT, false, "ui_represent_stats,ui_represent_top")]
	[InlineData(LdbGame.GameMode.COMPETITION, false, "ui_represent_stats,ui_competition_point_accounting,ui_league_top2")]
	[InlineData(LdbGame.GameMode.CUP, true, "ui_item_collect_result,ui_item_collect_event_top")]
	[InlineData(LdbGame.GameMode.CUP, false, "ui_cup_stage_select")]
	public void EventMatchResultsShowTheModesResultScreenThenItsTop(LdbGame.GameMode mode, bool from_event_top, string screens)
	{
		SequenceManager sm = Booted();
		LDBManager.Instance.GetTable<LdbGame>().game_mode = mode;
		ReturnSequenceManager.from_event_top = from_event_top;
		sm.ChangeSequence("ui_result_win1");
		foreach (string next in screens.Split(',')) {
			EngineLoop.RunUntil(() => !sm.IsChanging(), 60);
			ReturnSequenceManager.ReturnFromMatch(sm.CurGameObject.AddComponent<SeqBase>(), null);
			Assert.Equal(next, sm.CurPrefabName);
		}
	}

	// An event notice whose text holds an image tag left open shows that rest as text; the parse must end (the frames
	// run on a worker so that a parse that never ends fails the test instead of hanging the run).
	[Fact]
	public void EventNoticeShowsAnImageTagLeftOpenAsText()
	{
		Scene.Fresh();
		GameObject go = Scene.Child(new GameObject("Panel"), "ui_popup_penetrate_event_info");
		go.SetActive(false);
		ui_popup_penetrate_event_info popup = go.AddComponent<ui_popup_penetrate_event_info>();
		Screens.Widgets(popup);
		InfoObject_Text text = Scene.Prefab<InfoObject_Text>("info_text");
		text.gameObject.AddComponent<BoxCollider>();
		text.textLabel = Scene.Child(text.gameObject, "Label").AddComponent<UILabel>();
		popup.textPrefab = text.gameObject;
		go.SetActive(true);
		popup.SetTitleSkipFlag(true);
		popup.Init(new LdbPenetrateEvent.EVENT_DETAIL_INFO { exist_ranking = true,
			info = new LdbInformation.Information { image_id = -1, content = "Bring a friend.\r\n<img banner_id=5" } }, null);
		popup.OpenPopupFromSeqBase();

		var run = System.Threading.Tasks.Task.Run(() => EngineLoop.RunUntil(() => popup.GetComponentsInChildren<InfoObject_Text>().Length == 2, 60));
		Assert.True(run.Wait(20000) && run.Result);
		Assert.Equal(new[] { "Bring a friend.", "<img banner_id=5" }, Array.ConvertAll(popup.GetComponentsInChildren<InfoObject_Text>(), t => t.textLabel.text));
	}
}
