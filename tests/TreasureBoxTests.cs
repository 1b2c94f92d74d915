using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// Opening treasure boxes on the owned-item screen, in the treasure-box event (9) around the login's server time
// 2026-12-13 12:00, for a user holding 5 gold boxes, 3 keys and 20 golden balls; answers of data/treasure.
public class TreasureBoxTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.ResourceProvider = null;
	}

	// The owned-item screen with the widgets its list reads (nothing listed: the no-item label shows).
	static ui_owned_item OwnedItems(string event_end)
	{
		BootedScene.Boot("treasure", name => {
			GameObject screen = BootedScene.Asset(name);
			if (name != "ui_owned_item") return screen;
			ui_owned_item items = screen.AddComponent<ui_owned_item>();
			items.possessionPanelBannerParent = Scene.Child(screen, "Grid");
			items.possessionPanelBannerParent.AddComponent<UIGrid>();
			items.scrollPanel = Scene.Child(screen, "ScrollPanel").AddComponent<UIPanel>();
			items.scrollBar = Scene.Child(screen, "ScrollBar").AddComponent<UIPanel>();
			items.noItemLabel = Scene.Child(screen, "NoItem").AddComponent<UILabel>();
			items.POSSESSION_ITEM_DATA = new ui_owned_item.PossetionItemData[0];
			return screen;
		});
		LDBManager.Instance.GetTable<LdbMyPage>().treasure_box_event = new LdbMyPage.TreasureBoxEvent(9, "2026-12-01 00:00:00", event_end);
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		user.SetTreasureBoxGold(5);
		user.SetTreasureBoxKey(3);
		user.SetGoldenBall(20);
		Assert.True(SequenceManager.Instance.ChangeSequence("ui_owned_item"));
		EngineLoop.RunFrames(2);
		return UnityEngine.Object.FindObjectOfType<ui_owned_item>();
	}

	// the count popup's answer, as the popup hands it to the screen
	static void Choose(ui_owned_item items, ui_popup_open_treasure_box.E_RESULT choice, int count)
	{
		typeof(ui_owned_item).GetField("open_box_type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(items, LdbUser.TREASURE_BOX_TYPE.GOLD);
		typeof(ui_owned_item).GetMethod("OnSelectedOpenTreasureBoxCount", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(items, new object[] { choice, count });
	}

	// Two gold boxes opened with keys (3 held: one a box) or without: the command sends the event, the box type and
	// the counts; the answer's box, key and golden-ball counts replace the user's and its rewards are kept for the
	// result screen (a pass counts as one).
	[Theory]
	[InlineData(ui_popup_open_treasure_box.E_RESULT.USE_KEY, 2)]
	[InlineData(ui_popup_open_treasure_box.E_RESULT.NORMAL, 0)]
	public void OpeningBoxesSendsTheCountAndTakesTheAnswer(ui_popup_open_treasure_box.E_RESULT choice, int keys)
	{
		ui_owned_item items = OwnedItems("2026-12-31 00:00:00");
		Choose(items, choice, 2);
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		Assert.True(EngineLoop.RunUntil(() => user.is_finish_open_treasure, 300));

		NwCmdTreasureOpen cmd = NetworkManager.Instance.GetCmd<NwCmdTreasureOpen>();
		Assert.Equal("9,1,2," + keys + ",0", string.Join(",", cmd.Params["event_id"], cmd.Params["box_type"], cmd.Params["open_num"],
			cmd.Params["use_key_num"], cmd.Params["use_gb_num"]));
		Assert.Equal(new[] { 3, 0, 1, 10 }, new[] { user.Treasure_box_gold, user.Treasure_box_silver, user.Treasure_box_key, user.Golden_ball });
		Assert.Equal(new[] { "3/0/5000", "2/16/2", "10/1000/1" }, Array.ConvertAll(user.TreasureItems, t => t.type + "/" + t.param + "/" + t.num));
		Assert.True(user.IsGetOtherItemInTreasureItems());
		Assert.False(user.IsGetPlayersInTreasureItems());
	}

	// Past the event's end the screen sends nothing and says so; a refused open (2: too few boxes) keeps the counts and
	// shows the answer's reason.
	[Theory]
	[InlineData("2026-12-13 11:00:00", null, "宝箱期間外です。")]
	[InlineData("2026-12-31 00:00:00", "{\"result\":0,\"data\":{\"00\":2}}", "開封しようとした数の宝箱を所持していません。")]
	public void AFailedOpenShowsWhy(string event_end, string answer, string message)
	{
		ui_owned_item items = OwnedItems(event_end);
		if (answer != null) TestServer.Write("TreasureOpen", answer);
		Choose(items, ui_popup_open_treasure_box.E_RESULT.NORMAL, 2);
		Assert.True(EngineLoop.RunUntil(() => items.GetComponentInChildren<ui_popup_message>() != null
			|| UnityEngine.Object.FindObjectOfType<ui_popup_message>() != null, 300));

		Assert.Equal(message, UnityEngine.Object.FindObjectOfType<ui_popup_message>().message.text);
		Assert.Equal(answer != null, NetworkManager.Instance.GetCmd<NwCmdTreasureOpen>().Params.Contains("open_num"));
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		Assert.Equal(new[] { 5, 3, 20 }, new[] { user.Treasure_box_gold, user.Treasure_box_key, user.Golden_ball });
		Assert.Null(user.TreasureItems);
	}
}
