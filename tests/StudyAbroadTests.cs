using System;
using System.IO;
using UnityEngine;
using Xunit;

// The boot scene of host/ booted against data/boot to its first screen, with the header and footer prefabs holding blank
// widgets where their code finds them, popups holding their classes, and the screens a test builds (by prefab name); the
// server answers with data/boot and the test's own set. Used by StudyAbroadTests, TreasureBoxTests and OptionTests;
// each of them drops the resource provider on Dispose.
static class BootedScene
{
	public static SequenceManager Boot(string answers, Func<string, GameObject> screens)
	{
		Scene.Fresh();
		TestServer.Answers("boot");
		TestServer.Write("Boot", "{\"result\":0,\"data\":{\"00\":\"" + NwConfig.host + "\"}}");
		foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", answers)))
			TestServer.Write(Path.GetFileNameWithoutExtension(f), File.ReadAllText(f));
		EngineLoop.ResourceProvider = (path, type) => path == "Prefabs/ui_header" ? Scene.Header(Asset("ui_header"))
			: path == "Prefabs/ui_footer" ? Scene.Footer(Asset("ui_footer"))
			: path.StartsWith("Prefabs/UI_Popup/ui_popup_") ? Popup(path.Substring(17))
			: path.StartsWith("Prefabs/UI_Sequence/") ? screens(path.Substring(20)) : null;
		SequenceManager sm = BootScene.Create();
		Assert.True(EngineLoop.RunUntil(() => Host.Finished(sm), 600));
		return sm;
	}

	// a loaded prefab (outside the scene), blank until filled
	public static GameObject Asset(string name)
	{
		return (GameObject)Resources.Load("asset/" + name);
	}

	static GameObject Popup(string name)
	{
		GameObject p = Asset(name);
		if (name == "ui_popup_connecting") {
			p.AddComponent<SeqPopup>();
			p.AddComponent<ConnectingMessage>().label_comment = Scene.Child(p, "Comment").AddComponent<UILabel>();
		} else if (name == "ui_popup_message") {
			Scene.MessagePopup<ui_popup_message>(p);
		} else if (name == "ui_popup_waiting") {
			p.AddComponent<ui_popup_waiting>();
		} else if (name == "ui_popup_message_yesno") {
			Screens.Widgets(p.AddComponent<ui_popup_message_yesno>());
			ResizePopup resize = p.AddComponent<ResizePopup>();
			Screens.Widgets(resize);
			resize.contents = new System.Collections.Generic.List<Transform>();
		} else {
			p.AddComponent<SeqPopup>();
		}
		return p;
	}
}

// Study abroad against the answers of data/study: slot 0 free, slot 1 holding player 501 with its stay over; one country
// (id 3) with one club (id 7) that costs one study ticket (item 2/16) and takes three more players.
public class StudyAbroadTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.ResourceProvider = null;
	}

	static LdbStudyAbroad Info(Func<string, GameObject> screens)
	{
		BootedScene.Boot("study", screens);
		LDBManager.Instance.GetTable<LdbMyPlayer>().AddGachaPlayers(new[] { Player(501), Player(502) });
		NwCmdStudyAbroadInfo info = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadInfo>();
		info.ExecCmd();
		Assert.True(Scene.Done(info));
		return LDBManager.Instance.GetTable<LdbStudyAbroad>();
	}

	static LdbMyPlayer.MyPlayer Player(long mng_id)
	{
		return new LdbMyPlayer.MyPlayer { player_mng_id = mng_id, studied_param = new LdbStudyAbroad.StudiedParam[0] };
	}

	// The stay as the slot screen sends it (StudyAbroadContent.ResistCmd) once the club screen chose the club
	// (SetCurrentClub): the answer's 0 puts player 502 into slot 0 until the answer's end time, and its ticket count
	// and the club's places left replace the user's and the club's; a refusal (1) changes the counts but not the slot.
	[Theory]
	[InlineData(0, 2)]
	[InlineData(1, 1)]
	public void RegisteringAPlayerPutsHimIntoTheSlot(int refused, int slot_state)
	{
		LdbStudyAbroad lsa = Info(name => null);
		LDBManager.Instance.GetTable<LdbUser>().SetStudyAbroadTicket(2);
		TestServer.Write("StudyAbroadRegist", "{\"result\":0,\"data\":{\"00\":" + refused + ",\"01\":\"2026-12-14 12:00:00\",\"02\":2,\"03\":16,\"04\":1,\"06\":2}}");
		lsa.currentNo = 0;
		lsa.SetCurrentClub(0, 0);
		LdbStudyAbroad.ClubData club = lsa.countryData[0].club[0];

		NwCmdStudyAbroadRegist cmd = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadRegist>();
		cmd.ExecCmd(lsa.currentNo, 502, lsa.countryData[0].id, club.id, club.conditionBonusType, club.conditionItemId, club.conditionNum);
		Assert.True(Scene.Done(cmd));

		Assert.Equal("0,502,3,7,2,16,1", string.Join(",", cmd.Params["slot_id"], cmd.Params["player_mng_id"], cmd.Params["country_id"],
			cmd.Params["club_id"], cmd.Params["club_condition_type"], cmd.Params["club_condition_id"], cmd.Params["club_condition_num"]));
		Assert.Equal(1, LDBManager.Instance.GetTable<LdbUser>().Study_aborad_ticket);
		Assert.Equal(2, lsa.countryData[0].club[0].limit_num);
		Assert.Equal(slot_state, lsa.slotData[0].state);
		Assert.Equal(refused == 0, lsa.IsStudyingPlayer(502));
		Assert.Equal(refused == 0 ? "2026-12-14 12:00:00" : "", lsa.slotData[0].endTime ?? "");
	}

	// The result screen of slot 1 (chosen on the top screen) sends the slot and a fresh random code; the answer's
	// bonuses and sub skill (the list ends at -1) go to player 501 as one more stay, and the slot is free again.
	[Fact]
	public void TheResultScreenAppliesTheStudyToThePlayer()
	{
		LdbStudyAbroad lsa = Info(name => {
			GameObject screen = BootedScene.Asset(name);
			if (name == "ui_study_abroad_result") screen.AddComponent<ui_study_abroad_result>();
			return screen;
		});
		lsa.resultSlotNo = 1;
		Assert.True(SequenceManager.Instance.ChangeSequence("ui_study_abroad_result"));

		NwCmdStudyAbroadOver cmd = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadOver>();
		Assert.True(EngineLoop.RunUntil(() => !lsa.IsNetworking && cmd.IsFinished(), 300));
		Assert.Equal("1", cmd.Params["slot_id"].ToString());
		Assert.Equal(LDBManager.Instance.GetTable<LdbGame>().nw_random_code, cmd.Params["rand"].ToString());
		Assert.Equal(16, cmd.Params["rand"].ToString().Length);

		LdbMyPlayer.MyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerByMngId(501);
		Assert.Equal(1, player.studied_count);
		LdbStudyAbroad.StudiedParam study = Assert.Single(player.studied_param);
		Assert.Equal(new[] { 3, 7, 4, 2, 1 }, new[] { study.country_id, study.club_id, study.bonus.shoot_bonus, study.bonus.pass_bonus, study.bonus.defence_bonus });
		Assert.Equal(new[] { 12, -1 }, study.get_ability_id);
		Assert.Equal(-1, lsa.slotData[1].playerId);
		Assert.Equal((int)LdbStudyAbroad.eSLOT_STATE.UNLOCK, lsa.slotData[1].state);
		Assert.Equal(501, lsa.currentlSlot.playerId);
	}

	// A slot's golden-ball unlock, confirmed after the item unlock's prompt for the same slot was turned down, pays ten
	// golden balls (item 2/1), not the slot's study ticket. The top screen stands over the answer's slot 0 (free) and
	// slot 1 (locked; a study ticket or ten golden balls open it), its row prefab holding the widgets the row reads.
	[Fact]
	public void GoldenBallUnlockAfterTheItemUnlockWasTurnedDownPaysGoldenBalls()
	{
		Info(name => null);
		TestServer.Write("StudyAbroadInfo", "{\"result\":0,\"data\":{\"00\":1,\"01\":{\"00\":{\"00\":\"-1\",\"01\":-1,\"02\":-1,\"03\":1,\"04\":\"\"}},\"02\":{},"
			+ "\"03\":{\"00\":{\"00\":-1,\"01\":-1,\"02\":\"\",\"03\":-1,\"04\":-1},\"01\":{\"00\":2,\"01\":16,\"02\":\"ticket\",\"03\":1,\"04\":10}},\"04\":10}}");
		NwCmdStudyAbroadInfo info = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadInfo>();
		info.ExecCmd();
		Assert.True(Scene.Done(info));
		LDBManager.Instance.GetTable<LdbUser>().SetStudyAbroadTicket(1);
		LDBManager.Instance.GetTable<LdbUser>().SetGoldenBall(10);
		TestServer.Write("StudyAbroadSlotOpen", "{\"result\":0,\"data\":{\"00\":0,\"01\":2,\"02\":1,\"03\":0}}");

		StudyAbroadTopSlot row = Scene.Prefab<StudyAbroadTopSlot>("study_abroad_slot");
		Screens.Widgets(row);
		foreach (GameObject label in new[] { row.lblPlayer, row.lblClub, row.lblTime, row.lblSlotNo }) label.AddComponent<UILabel>();
		row.gaugeTime.AddComponent<UISlider>();
		row.gaugeTime.AddComponent<Gauge>();
		row.iconRoot.AddComponent<UIButtonMessage>();
		row.iconRoot.AddComponent<ButtonSound>();
		row.sprState = new GameObject[4];
		row.btnState = new[] { Scene.Child(row.gameObject, "Open"), Scene.Child(row.gameObject, "Setting"), null, null };
		GameObject go = new GameObject("ui_study_abroad_top");
		go.SetActive(false);
		StudyAbroadTop top = go.AddComponent<StudyAbroadTop>();
		top.slotPrefab = row.gameObject;
		top.scrollBass = Scene.Child(go, "ScrollBass");
		top.tutorialPanel = Scene.Child(go, "TutorialPanel");
		top.enabled = false;	// stands where its Start has run, its tutorial seen
		go.SetActive(true);

		top.SendMessage("TouchOpenButton", 1);
		Answer("TouchNoButton");
		top.SendMessage("TouchGbOpenButton", 1);
		Answer("TouchYesButton");
		NwCmdStudyAbroadSlotOpen open = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadSlotOpen>();
		Assert.True(Scene.Done(open));
		Assert.Equal("1,2,1,10", string.Join(",", open.Params["slot_id"], open.Params["slot_item_type"], open.Params["slot_item_param"], open.Params["slot_item_num"]));
	}

	// a button of the yes/no popup shown, and frames until it has closed
	static void Answer(string button)
	{
		UnityEngine.Object.FindObjectOfType<ui_popup_message_yesno>().SendMessage(button);
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<ui_popup_message_yesno>() == null, 120));
	}
}
