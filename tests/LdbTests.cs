using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using Xunit;

// Scene set-up shared by the tests.
static class Scene
{
	// A fresh scene and a fresh persistentDataPath (the engine stand-in reads the path again after a reset).
	public static string Fresh()
	{
		EngineLoop.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "dbtests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		return dir;
	}

	// The boot scene's player master manager, its table empty: a test puts in the masters that its code reads.
	public static System.Collections.Hashtable Masters()
	{
		PlayerMasterManager masters = new GameObject("PlayerMasterManager").AddComponent<PlayerMasterManager>();
		return (System.Collections.Hashtable)typeof(PlayerMasterManager)
			.GetField("player_master_ht", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(masters);
	}

	// The boot scene's database object: LDBManager's Awake adds every table.
	public static LDBManager Ldb()
	{
		return new GameObject("LDBManager").AddComponent<LDBManager>();
	}

	// A prefab (a loaded asset, outside the scene) holding one component.
	public static T Prefab<T>(string name) where T : Component
	{
		return ((GameObject)Resources.Load("Prefabs/test/" + name)).AddComponent<T>();
	}

	// The scene's network object after its first frame, as the boot scene has it.
	public static NetworkManager Net()
	{
		new GameObject("NetworkManager").AddComponent<NetworkManager>();
		EngineLoop.RunFrame();
		return NetworkManager.Instance;
	}

	// Runs frames until the command has its answer; true when it finished without an error.
	public static bool Done(NwCmdBase cmd)
	{
		EngineLoop.RunUntil(() => cmd.IsFinished() || cmd.IsError(), 300);
		return cmd.IsFinished() && !cmd.IsError();
	}

	// the boot scene's sound manager with its two CRI objects
	public static void Sound()
	{
		GameObject sound = new GameObject("SoundManager");
		sound.SetActive(false);
		SoundManager sm = sound.AddComponent<SoundManager>();
		sm.criAtom = Scene.Child(sound, "CriAtom");
		sm.criware = Scene.Child(sound, "CriWare");
		sound.SetActive(true);
	}

	// the object at the path ("A/B/C") under root, made where missing
	public static GameObject At(GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (string name in path.Split('/'))
			t = t.Find(name) ?? Child(t.gameObject, name).transform;
		return t.gameObject;
	}

	// the header prefab (a blank placeholder) with the widgets Header reads; its numbers show as sprites
	public static GameObject Header(GameObject header)
	{
		foreach (string gauge in new[] { "TourPoint", "CP", "ExperiencePoint" }) {
			At(header, "Anchor(Top)/Panel/Gauges/" + gauge + "/Information").AddComponent<UILabel>();
			GameObject bar = At(header, "Anchor(Top)/Panel/Gauges/" + gauge + "/Progress Bar");
			bar.AddComponent<UISlider>();
			bar.AddComponent<Gauge>();
		}
		At(header, "Anchor(Top)/Panel/TeamName/PlayerTeamName").AddComponent<UILabel>();
		At(header, "Anchor(TopRight)/Panel/LeagueInfoUIPlate/PlatinumLabel/PlatinumInformation").AddComponent<UILabel>();
		At(header, "Anchor(TopRight)/Panel/LeagueInfoUIPlate/PlatinumLabel/PlatinumBackground").AddComponent<UISprite>();
		foreach (string number in new[] { "GoldenBallUI/DisplayGoldenBallNumber", "MoneyUI/DisplayMoneyNumber" })
			At(header, "Anchor(TopRight)/Panel/LeagueInfoUIPlate/" + number).AddComponent<DisplayNumber>().prefab_spr_num = Prefab<UISprite>("num").gameObject;
		At(header, "Anchor(TopLeft)/Panel/EmblemUIUnit");
		header.AddComponent<global::Header>();
		return header;
	}

	// the footer prefab (a blank placeholder) with the shadow and buttons Footer reads
	public static GameObject Footer(GameObject footer)
	{
		At(footer, "Anchor/Panel/Footer/DropShadow").AddComponent<UISprite>();
		foreach (string button in new[] { "Home", "Player", "Gacha", "Shop", "Etc" })
			At(footer, "Anchor/Panel/Footer/Buttons/" + button + "Button");
		footer.AddComponent<global::Footer>();
		return footer;
	}

	// a message popup's prefab (a blank placeholder) with its class: its message, the title row with its arrows, and the resizer
	public static T MessagePopup<T>(GameObject prefab) where T : ui_popup_message
	{
		T popup = prefab.AddComponent<T>();
		popup.message = At(prefab, "Message").AddComponent<UILabel>();
		popup.titleLabel = At(prefab, "Title/Label").AddComponent<UILabel>();
		popup.titleArrowL = At(prefab, "Title/ArrowL").transform;
		popup.titleArrowR = At(prefab, "Title/ArrowR").transform;
		ResizePopup resize = prefab.AddComponent<ResizePopup>();
		resize.window = At(prefab, "Window").transform;
		resize.parent = prefab.transform;
		resize.contents = new List<Transform>();
		return popup;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}

public class LdbTests
{
	[Fact]
	public void TablesAreCreatedInTheFileAndTheOptionRowSurvivesARestart()
	{
		// first start (SeqLogin): the options boot before the login creates the database
		string dir = Scene.Fresh();
		Scene.Sound();
		LDBManager ldb = Scene.Ldb();
		LdbOption option = ldb.GetTable<LdbOption>();
		option.AppBoot();
		Assert.Equal(1f, SoundManager.Instance.VolumeBGM, 3);
		ldb.createDatabase();
		Assert.True(File.Exists(Path.Combine(dir, "ldb.db")));
		// createDatabase stops silently at the first table that fails: LdbCompetition, the last table of tablelist kept in the file, is there
		Assert.True(ldb.GetTable<LdbCompetition>().isExistTable(ldb.openDB()));
		ldb.closeDB();

		// the options screen writes its switches and volumes
		option.hand_mode = 1;
		option.bgm_level = 51;
		option.SetDisablePush(true);
		option.UpdateOption();

		// next start of the app
		EngineLoop.Reset();
		Scene.Sound();
		LdbOption booted = Scene.Ldb().GetTable<LdbOption>();
		Assert.Equal(0, booted.hand_mode);
		booted.AppBoot();

		Assert.Equal(1, booted.hand_mode);
		Assert.Equal(51, booted.bgm_level);
		Assert.True(booted.IsDisablePush());
		Assert.Equal(0.2f, SoundManager.Instance.VolumeBGM, 3);
		Assert.Equal(1f, SoundManager.Instance.VolumeSE, 3);
	}

	// server time 2026-05-10 12:00; a Competition event listed with this period
	[Theory]
	[InlineData("2026-05-11 00:00:00", "2026-05-20 00:00:00", false, false, false)] // not started
	[InlineData("2026-05-09 00:00:00", "2026-05-20 00:00:00", true, true, false)]   // running
	[InlineData("2026-05-01 00:00:00", "2026-05-10 12:00:00", true, false, true)]   // ends now
	[InlineData("2026-05-01 00:00:00", "2026-05-05 00:00:00", true, false, true)]   // ended
	[InlineData(null, null, false, false, true)]                                       // not listed
	public void EventPeriodIsCheckedAgainstServerTime(string start, string end, bool active, bool inPeriod, bool finished)
	{
		Scene.Fresh();
		LDBManager ldb = Scene.Ldb();
		ldb.GetTable<LdbUser>().SetNow("2026-05-10 12:00:00");
		LdbEvent events = ldb.GetTable<LdbEvent>();
		string competition = start == null ? "" : ",\"01\":" + EventJson((int)LdbEvent.Event_Type.Competition, 7, start, end);
		events.UpdateEventList(JsonMapper.ToObject("{\"00\":" + EventJson((int)LdbEvent.Event_Type.Raid, 3, "2026-01-01 00:00:00", "2027-01-01 00:00:00") + competition + "}"));

		Assert.Equal(active, events.IsActiveEvent(LdbEvent.Event_Type.Competition));
		Assert.Equal(inPeriod, events.IsActiveEvent(LdbEvent.Event_Type.Competition, true));
		Assert.Equal(finished, events.IsEventFinished(LdbEvent.Event_Type.Competition));
		Assert.Equal(start == null ? -1 : 7, events.SearchEvent(LdbEvent.Event_Type.Competition).event_id);
	}

	internal static string EventJson(int type, int id, string start, string end)
	{
		return "{\"00\":" + type + ",\"01\":" + id + ",\"02\":\"e\",\"03\":\"" + start + "\",\"04\":\"" + end + "\",\"05\":0,\"06\":0}";
	}

	// deck 1 (current): starters 11,12, bench 21 and an empty slot, head coach 50; deck 2: starter 31
	[Theory]
	[InlineData(11L, true, false, true)]
	[InlineData(21L, false, true, true)]
	[InlineData(50L, false, false, true)]
	[InlineData(31L, true, false, false)]
	[InlineData(99L, false, false, false)]
	public void DeckMembershipAsTheMemberListsAsk(long player, bool starter, bool bench, bool inCurrent)
	{
		Scene.Fresh();
		LDBManager ldb = Scene.Ldb();
		LdbDeck decks = ldb.GetTable<LdbDeck>();
		decks.GetAllDeck(JsonMapper.ToObject("{\"00\":" + DeckJson(1, "\"11\",\"01\":\"12\"", "\"21\",\"01\":\"-1\"", 50)
			+ ",\"01\":" + DeckJson(2, "\"31\"", "\"-1\"", 51) + "}"));
		ldb.GetTable<LdbUser>().Deck_id = 0;

		Assert.Equal(2, decks.deck_num);
		Assert.Equal(0, decks.GetCurDeck().deck_id);
		Assert.Equal(starter, decks.CheckDeckMember(player));
		Assert.Equal(bench, decks.CheckDeckBench(player));
		Assert.Equal(inCurrent, decks.CheckCurDeckMember(player));
	}

	static string DeckJson(int id, string members, string bench, int coach)
	{
		return "{\"00\":" + id + ",\"01\":\"d\",\"02\":0,\"03\":\"-1\",\"04\":\"-1\",\"05\":\"-1\",\"06\":\"-1\",\"07\":\"" + coach
			+ "\",\"08\":{\"00\":" + members + "},\"09\":{},\"10\":{\"00\":" + bench + "},\"11\":\"-1\",\"12\":{},\"13\":{},\"14\":{}}";
	}

	// daily gacha 5001: one draw +2, eleven draws +20, fever from 10:00 to 14:00 raising the gain by 50 %
	[Theory]
	[InlineData("2026-05-10 09:59:59", 5001, false, 2.0, false)]
	[InlineData("2026-05-10 10:00:00", 5001, false, 3.0, true)]
	[InlineData("2026-05-10 12:00:00", 5001, true, 30.0, true)]
	[InlineData("2026-05-10 14:00:00", 5001, true, 20.0, false)]
	[InlineData("2026-05-10 12:00:00", 5002, true, 0.0, false)]
	public void DailyGachaGaugeGainFollowsFeverTime(string now, int gacha, bool multi, double gain, bool fever)
	{
		Scene.Fresh();
		LDBManager ldb = Scene.Ldb();
		ldb.GetTable<LdbUser>().SetNow(now);
		LdbGacha.DAILY_GACHA daily = ldb.GetTable<LdbGacha>().DailyGacha;
		daily.fever_gauge_up_rate = 50;
		daily.infos = new[] { new LdbGacha.DAILY_GACHA.INFO { gacha_id = 5001, gauge_up_rate_1 = 2, gauge_up_rate_multi = 20,
			fever_start_date = new DateTime(2026, 5, 10, 10, 0, 0), fever_end_date = new DateTime(2026, 5, 10, 14, 0, 0) } };

		Assert.Equal(fever, daily.IsFeverTime(gacha));
		Assert.Equal(gain, daily.GetGaugeUpRateWithFever(gacha, multi), 6);
	}

	// The history detail of friend event 5, as its history screen asks for it: home matches 1 and 2, one goal each
	// (minutes 30 and 60); the goal log of each home match is kept.
	[Fact]
	public void FriendEventHistoryDetailKeepsTheGoalLogOfEachHomeMatch()
	{
		TestServer.Answers(null);
		TestServer.Write("FriendEventGetHistory", "{\"result\":0,\"data\":{\"00\":5,\"01\":\"e\",\"02\":\"2026-05-10 12:00:00\",\"03\":{\"00\":0,\"01\":0,\"02\":4,\"03\":\"1\",\"04\":{\"00\":0,\"01\":0,\"02\":0,\"03\":0}},"
			+ "\"04\":{},\"05\":{\"00\":" + HomeMatch(1, 30) + ",\"01\":" + HomeMatch(2, 60) + "},\"06\":{}}}");
		Scene.Fresh();
		Scene.Ldb();
		Scene.Net();
		LdbFriendEvent table = LDBManager.Instance.GetTable<LdbFriendEvent>();
		bool done = false;
		table.GetHistoryDetail(5, () => done = true);

		Assert.True(EngineLoop.RunUntil(() => done, 300));
		Assert.Equal(2, table.event_history_detail.matches_home.Count);
		Assert.Equal(new[] { 30f, 60f }, table.match_histories.ConvertAll(h => h.goal_data_list[0].clock_time));
	}

	static string HomeMatch(int index, int clock)
	{
		return "{\"00\":" + index + ",\"01\":9,\"02\":1,\"03\":0,\"04\":{\"00\":{\"00\":" + clock + ",\"01\":0,\"02\":3,\"03\":99}}}";
	}
}
