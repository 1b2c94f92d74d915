using LitJson;
using UnityEngine;
using Xunit;

public class UiTests
{
	[Fact]
	public void ClickOnTheCloseButtonWiredByUIButtonMessageClosesThePrizePopup()
	{
		Scene.Fresh();
		GameObject panel = new GameObject("Panel");
		GameObject go = Scene.Child(panel, "ui_popup_got_prize");
		go.SetActive(false);
		Scene.Child(Scene.Child(Scene.Child(go, "Anchor"), "Panel"), "CloseButton");
		PopupGotPrize popup = go.AddComponent<PopupGotPrize>();
		UIButtonMessage button = Scene.Prefab<UIButtonMessage>("close_button");
		button.gameObject.AddComponent<BoxCollider>();
		popup.closeButtonPrefab = button.gameObject;
		bool finished = false;
		popup.onFinish = () => finished = true;
		go.SetActive(true);
		EngineLoop.RunFrames(2);

		GameObject close = go.GetComponentInChildren<UIButtonMessage>().gameObject;
		Assert.False(finished);
		Assert.True(UICamera.Click(close));
		Assert.True(EngineLoop.RunUntil(() => finished, 30));
		Assert.True(go == null);
	}

	[Fact]
	public void LeagueWindowRunsItsLifecycleAndFollowsServerTime()
	{
		Scene.Fresh();
		LDBManager ldb = Scene.Ldb();
		LdbUser user = ldb.GetTable<LdbUser>();
		user.SetNow("2026-05-10 12:00:00");
		LdbLeague2 league = ldb.GetTable<LdbLeague2>();
		league.my_league = 12;
		league.top_league = 10;
		league.ranking_start_time = "2026-05-01 00:00:00";
		league.ranking_end_time = "2026-05-31 00:00:00";
		ldb.GetTable<LdbEvent>().UpdateEventList(JsonMapper.ToObject("{\"00\":"
			+ LdbTests.EventJson((int)LdbEvent.Event_Type.Competition, 7, "2026-05-09 00:00:00", "2026-05-11 00:00:00") + "}"));
		LdbCompetition competition = ldb.GetTable<LdbCompetition>();
		competition.event_data = new LdbCompetition.EVENT_DATA();
		competition.match_datas = new[] { new LdbCompetition.MATCH_DATA { start = new System.DateTime(2026, 5, 10, 6, 0, 0), end = new System.DateTime(2026, 5, 10, 20, 0, 0) } };

		// the my-page window as its prefab holds it: a number display and the two logos
		GameObject root = new GameObject("LeagueWindow");
		root.SetActive(false);
		MypageLeagueWindow window = root.AddComponent<MypageLeagueWindow>();
		window.ranking_logo = Scene.Child(root, "RankingLogo");
		window.competition_logo = Scene.Child(root, "CompetitionLogo");
		UISprite logo = window.competition_logo.AddComponent<UISprite>();
		window.league_number = Scene.Child(root, "LeagueNumber").AddComponent<DisplayNumber>();
		window.league_number.prefab_spr_num = Scene.Prefab<UISprite>("num").gameObject;
		root.SetActive(true);

		// Awake of the number display made its 8 digits; Start showed league 10 (12 shown as the top league) and the ranking logo first
		EngineLoop.RunFrame();
		UISprite[] digits = window.league_number.GetComponentsInChildren<UISprite>();
		Assert.Equal(8, digits.Length);
		Assert.Equal(new[] { "goldenball_num_0", "goldenball_num_1" }, System.Array.ConvertAll(System.Array.FindAll(digits, d => d.enabled), d => d.spriteName));
		Assert.True(window.ranking_logo.activeSelf);
		Assert.False(window.competition_logo.activeSelf);
		Assert.Equal("taikou_emblem_kaisai-chu", logo.spriteName);

		// Update swaps the logos after 1.5 s
		Assert.True(EngineLoop.RunUntil(() => window.competition_logo.activeSelf, 60));
		Assert.False(window.ranking_logo.activeSelf);
		Assert.InRange(Time.time, 1.5f, 1.7f);

		// the coroutine's next check, a second later, sees the counting phase
		user.SetNow("2026-05-10 21:00:00");
		Assert.True(EngineLoop.RunUntil(() => logo.spriteName == "taikou_emblem_syuukei", 40));

		// past the event's end Update hides the competition logo for good
		user.SetNow("2026-05-11 01:00:00");
		EngineLoop.RunFrame();
		Assert.False(window.competition_logo.activeSelf);
		Assert.True(window.ranking_logo.activeSelf);
	}

	// A screen whose only sliding panel it has hidden leaves on the next change: with no tween to wait for, the
	// frame-out ends at once, the old screen goes and the next change is accepted.
	[Fact]
	public void ScreenWithItsSlidingPanelHiddenLeavesOnTheNextChange()
	{
		SequenceManager sm = SeqScene.Create("tutorial");
		Scene.Child(SeqScene.Asset("Prefabs/UI_Sequence/ui_first"), "Panel").AddComponent<SwitchEffect>();
		Assert.True(sm.ChangeSequence("ui_first"));
		EngineLoop.RunFrames(60);
		GameObject first = GameObject.Find("ui_first(Clone)");
		first.transform.Find("Panel").gameObject.SetActive(false);

		Assert.True(sm.ChangeSequence("ui_second"));
		Assert.True(EngineLoop.RunUntil(() => first == null && !sm.IsChanging(), 60));
		Assert.True(sm.ChangeSequence("ui_third"));
	}

	// A stock count without a "BySprite" suffix centres on the mean x of its visible digits (0 and -20 for 23).
	[Fact]
	public void StockCountWithoutSuffixCentresItsDigits()
	{
		Scene.Fresh();
		GameObject go = new GameObject("NumText");
		go.SetActive(false);
		DisplayStockCount count = go.AddComponent<DisplayStockCount>();
		count.prefab_spr_num = Scene.Prefab<UISprite>("num").gameObject;
		go.SetActive(true);
		count.Init(23);

		count.CenteringPlus();
		Assert.Equal(10f, go.transform.localPosition.x);
	}
}
