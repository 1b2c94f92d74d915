/*
 * Drives the mission screen through one receive. The popup, banner and screen prefabs get the
 * widgets their code reads, and the server clock is held at 12:00 while the list loads its two
 * missions. The clock then moves to the theory's time before the finished banner's receive button
 * is pressed. The asserts read back the popup shown, the receive command's mission_id, the banner
 * names and the mission table's count. Banners and Listed read the banners under banner_parent in
 * child order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The mission screen against the answers of data/mission: a finished daily mission (period ending 13:00) and
// an unfinished one.
public class MissionTests
{
	// The receive button of the finished mission at 12:30 sends its id and the list loses it, the reward popup
	// shows; at 14:00 it has expired: nothing is sent, the list is fetched again and the time-over popup shows.
	[Theory]
	[InlineData("2026-12-13 12:30:00", "11", "報酬受け取り")]
	[InlineData("2026-12-13 14:00:00", null, "受け取り失敗")]
	public void ReceivingAFinishedMissionSendsItsIdUnlessItHasExpired(string now, string sent, string popup)
	{
		SeqScene.Create("mission");
		LDBManager.Instance.GetTable<LdbUser>().SetNow("2026-12-13 12:00:00");
		LDBManager.Instance.GetTable<LdbTutorial>().GuideFlag[(int)LdbTutorial.GuideMode.Mission] = true;
		SeqScene.MessagePopup<ui_popup_message>("ui_popup_message");
		SeqScene.MessagePopup<ui_popup_mission_reward>("ui_popup_mission_reward").reward_parent = Scene.At(SeqScene.Asset("Prefabs/UI_Popup/ui_popup_mission_reward"), "Rewards");
		MissionBanner banner = SeqScene.Asset("Prefabs/UI_Parts/Mission/MissionBanner").AddComponent<MissionBanner>();
		// Each label object takes its field's name, and the public field is set by that name
		// through reflection.
		foreach (string label in new[] { "lbl_name", "lbl_description", "lbl_timelimit", "lbl_progress" })
			typeof(MissionBanner).GetField(label).SetValue(banner, Scene.At(banner.gameObject, label).AddComponent<UILabel>());
		banner.sld_progress = Scene.At(banner.gameObject, "Progress").AddComponent<UISlider>();
		banner.receive_button = Scene.At(banner.gameObject, "ReceiveButton");
		banner.process_button = Scene.At(banner.gameObject, "ProcessButton");
		// Both buttons start hidden, so the banner picked below is one whose receive button the
		// screen itself switched on.
		banner.receive_button.SetActive(false);
		banner.process_button.SetActive(false);
		ui_mission screen = SeqScene.Screen<ui_mission>(s => {
			s.daily_tab = Scene.At(s.gameObject, "DailyTab");
			s.normal_tab = Scene.At(s.gameObject, "NormalTab");
			s.event_tab = Scene.At(s.gameObject, "EventTab");
			s.scroll_panel = Scene.At(s.gameObject, "ScrollPanel").AddComponent<UIPanel>();
			s.banner_parent = Scene.At(s.gameObject, "ScrollPanel/Banners");
			s.banner_parent.AddComponent<UIGrid>();
			// These two fields are not public, hence the NonPublic | Instance lookup.
			foreach (string button in new[] { "all_receive_button_enabled", "all_receive_button_disabled" })
				typeof(ui_mission).GetField(button, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(s, Scene.At(s.gameObject, button));
		});
		Assert.True(EngineLoop.RunUntil(() => Listed(screen).Length == 2, 300));

		// The time changes only after listing, so the list is built at 12:00 while the receive is
		// checked at the theory's time.
		LDBManager.Instance.GetTable<LdbUser>().SetNow(now);
		Banners(screen).First(b => b.receive_button.activeSelf).SendMessage("TouchReceiveButton");
		Assert.Equal(popup, SeqScene.Shown());
		Assert.Equal(sent, (string)NetworkManager.Instance.GetCmd<NwCmdMissionReceive>().Params["mission_id"]);
		Assert.Equal(new[] { "Train 3 players" }, Listed(screen));
		// At 14:00 nothing is sent and the table still holds both missions, though the screen
		// lists only the unfinished one.
		Assert.Equal(sent == null ? 2 : 1, LDBManager.Instance.GetTable<LdbMission>().missions.Length);
	}

	static MissionBanner[] Banners(ui_mission screen)
	{
		return screen.banner_parent.GetComponentsInChildren<MissionBanner>();
	}

	static string[] Listed(ui_mission screen)
	{
		return Banners(screen).Select(b => b.lbl_name.text).ToArray();
	}
}
