using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Scene parts for the screen tests of GachaTests, ShopTests and PresentBoxTests.
static class Screens
{
	// the prefab's blank widgets: a child for each public or serialized object field of the component
	public static void Widgets(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
			bool component = typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract;
			if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (component || f.FieldType == typeof(GameObject))) {
				GameObject go = Scene.Child(c.gameObject, f.Name);
				f.SetValue(c, f.FieldType == typeof(Transform) ? go.transform : component ? go.AddComponent(f.FieldType) : go);
			}
		}
	}

	// a prefab's child at a path ("A/B/C"), made where missing, with a component of type T
	public static T At<T>(GameObject root, string path) where T : Component
	{
		GameObject go = Scene.At(root, path);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// A popup prefab with its class and widgets, as SequenceManager.OpenPopupFromSeqBase loads it.
	public static T Popup<T>(string name) where T : SeqPopup
	{
		GameObject prefab = (GameObject)Resources.Load("Prefabs/UI_Popup/" + name);
		T popup = prefab.GetComponent<T>() ?? prefab.AddComponent<T>();
		Widgets(popup);
		ResizePopup resize = prefab.AddComponent<ResizePopup>();
		Widgets(resize);
		resize.contents = new List<Transform>();
		return popup;
	}

	// The boot scene after the boot and login: the UI camera, the database, the network object, the user level table,
	// the team (the answer set's MyTeamList) and SequenceManager (its boot sequence off) with the header and footer
	// shown, and the message, yes/no and connecting popups.
	public static SequenceManager Manager()
	{
		Scene.Fresh();
		GameObject ui_camera = new GameObject("UICamera");
		ui_camera.AddComponent<Camera>();
		ui_camera.AddComponent<UICamera>();
		Scene.Ldb().createDatabase();
		Scene.Net();
		new GameObject("UserLevelTableManager").AddComponent<UserLevelTableManager>();
		Team();
		GameObject seq = new GameObject("SequenceManager");
		seq.SetActive(false);
		SequenceManager sm = seq.AddComponent<SequenceManager>();
		sm.header_action = seq.AddComponent<HeaderAction>();
		sm.prefab_header = Scene.Header((GameObject)Resources.Load("Prefabs/ui_header"));
		sm.prefab_footer = Scene.Footer((GameObject)Resources.Load("Prefabs/ui_footer"));
		new GameObject("LoadABEmblem").AddComponent<LoadABEmblem>();
		seq.SetActive(true);
		sm.enabled = false;
		sm.ShowHeader();	// the header and footer of the screens before
		Popup<ui_popup_message>("ui_popup_message");
		Popup<ui_popup_message_yesno>("ui_popup_message_yesno");
		Popup<SeqPopup>("ui_popup_connecting");
		return sm;
	}

	// the item icon prefab with the widgets ItemIcon reads; its icon's atlas holds the gacha ticket icon, the one
	// that icon ids without an icon of their own show
	public static GameObject ItemIcon()
	{
		GameObject item = (GameObject)Resources.Load("Prefabs/UI_Parts/PrizeIcon/ItemIcon");
		foreach (string path in new[] { "Panel_Bk/Sprite_Plate", "Panel_Bk/Sprite_Inner", "TacticalSkill" })
			At<UISprite>(item, path);
		UIAtlas atlas = At<UIAtlas>(item, "Atlas");
		atlas.spriteList.Add(new UIAtlas.Sprite { name = "PL_icon_img_ticket_gacha" });
		At<UISprite>(item, "Icon").atlas = atlas;
		At<UILabel>(item, "Label");
		At<DisplayNumber>(item, "ItemNum").prefab_spr_num = Scene.Prefab<UISprite>("num").gameObject;
		if (item.GetComponent<ItemIcon>() == null) item.AddComponent<ItemIcon>();
		return item;
	}

	// the user's team as the login loads it, from the answer set's MyTeamList
	public static void Team()
	{
		NwCmdMyTeamList team = NetworkManager.Instance.GetCmd<NwCmdMyTeamList>();
		team.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
		Assert.True(Scene.Done(team));
	}

	// the message popups shown, in order
	public static string[] Messages()
	{
		return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<ui_popup_message>(), p => p.message.text);
	}
}

// The present box screen (ui_presentbox_2) against the answers of data/present: two presents of friend points (71, 72).
public class PresentBoxTests
{
	static ui_presentbox_2 Box(LdbPresent.BOX_FILTER filter, string list = null)
	{
		TestServer.Answers("present");
		if (list != null) TestServer.Write("PresentRangeList", list);
		Screens.Manager();
		LDBManager.Instance.GetTable<LdbPresent>().box_filter = filter;
		GameObject banner = (GameObject)Resources.Load("Prefabs/test/present_banner");
		Screens.Widgets(banner.AddComponent<PresentBanner>());
		Screens.Widgets(banner.AddComponent<PresentBannerSelectController>());
		Screens.Widgets(((GameObject)Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon")).AddComponent<BonusIcon>());
		Screens.ItemIcon();

		GameObject go = new GameObject("ui_presentbox_2");
		go.SetActive(false);
		ui_presentbox_2 box = go.AddComponent<ui_presentbox_2>();
		Screens.Widgets(box);
		box.pageManager.controllers = new ui_PB_page_controller[2];
		for (int i = 0; i < 2; i++) {
			ui_PB_page_controller page = Scene.Child(box.pageManager.gameObject, "Page" + i).AddComponent<ui_PB_page_controller>();
			Screens.Widgets(page);
			page.bannerParent.AddComponent<UIGrid>();
			page.bannerPrefab = banner;
			box.pageManager.controllers[i] = page;
		}
		Screens.Widgets(box.pageManager);
		go.SetActive(true);
		Assert.True(EngineLoop.RunUntil(() => NetworkManager.Instance.GetCmd<NwCmdPresentRangeList>().IsFinished() && UnityEngine.Object.FindObjectOfType<SeqPopup>() == null, 300));
		return box;
	}

	// a claim button, Yes on its confirmation, and frames until its outcome shows
	static void Claim(ui_presentbox_2 box, string button)
	{
		int shown = Screens.Messages().Length;
		box.SendMessage(button);
		UnityEngine.Object.FindObjectOfType<ui_popup_message_yesno>().SendMessage("TouchYesButton");
		Assert.True(EngineLoop.RunUntil(() => Screens.Messages().Length > shown, 300));
	}

	[Fact]
	public void ClaimOfTheNewestItemsOfTheFilteredListShowsWhatWasReceived()
	{
		// the filter kept from the filter popup goes out with the list's range
		ui_presentbox_2 box = Box(LdbPresent.BOX_FILTER.ITEM | LdbPresent.BOX_FILTER.GB);
		NwCmdPresentRangeList list = NetworkManager.Instance.GetCmd<NwCmdPresentRangeList>();
		Assert.Equal("40", list.Params["box_filter"].ToString());
		Assert.Equal(2, LDBManager.Instance.GetTable<LdbPresent>().FilteredPresent_num);

		Claim(box, "TouchGetAllButton");
		NwCmdPresentUpdate update = NetworkManager.Instance.GetCmd<NwCmdPresentUpdate>();
		Assert.Equal(new[] { "71", "72" }, new[] { update.Params["present_id[0]"].ToString(), update.Params["present_id[1]"].ToString() });
		Assert.Equal(new[] { "最新10件のアイテムを受け取りました" }, Screens.Messages());
	}

	// A claim's outcome is shown once its own command has answered: the server's refusal (presents not received,
	// the team or staff room full) or what was received. The players' claim comes after an item claim, so the
	// reload must wait for the players' command, not for the item claim's finished flag.
	[Theory]
	[InlineData("TouchGetAllButton", "PresentUpdate", "{\"00\":0,\"01\":0,\"02\":10,\"03\":5,\"04\":100,\"05\":30,\"06\":{},\"07\":{\"00\":{\"00\":72,\"01\":1}},\"08\":1,\"09\":0,\"10\":1,\"11\":0}", false, "not received")]
	[InlineData("TouchGetPlayerButton", "PresentPlayerReceive", "{\"00\":1,\"01\":0,\"02\":2,\"03\":2}", true, "team full")]
	[InlineData("TouchGetStaffButton", "PresentPlayerReceive", "{\"00\":0,\"01\":0,\"02\":2,\"03\":2}", false, "最新10件のアイテムを受け取りました")]
	public void ClaimShowsTheServersRefusalOrWhatWasReceived(string button, string command, string answer, bool after_item_claim, string shown)
	{
		ui_presentbox_2 box = Box(LdbPresent.BOX_FILTER.ALL);
		box.TEXT_NOT_RECEIVE_PRESENT_MESSAGE = "not received";
		box.TEXT_PLAYER_STOCK_IS_FULL = "team full";
		if (after_item_claim) Claim(box, "TouchGetAllButton");
		TestServer.Write(command, "{\"result\":0,\"data\":" + answer + "}");

		NwCmdPresentRangeList list = NetworkManager.Instance.GetCmd<NwCmdPresentRangeList>();
		NwCmdBase claim = command == "PresentUpdate" ? NetworkManager.Instance.GetCmd<NwCmdPresentUpdate>() : NetworkManager.Instance.GetCmd<NwCmdPresentPlayerReceive>();
		int shown_before = Screens.Messages().Length;
		box.SendMessage(button);
		UnityEngine.Object.FindObjectOfType<ui_popup_message_yesno>().SendMessage("TouchYesButton");
		Assert.True(EngineLoop.RunUntil(() => claim.Params.Count > 0 && !claim.IsFinished(), 300));
		if (claim is NwCmdPresentPlayerReceive) Assert.True(list.IsFinished());	// no reload before the claim's answer
		Assert.True(EngineLoop.RunUntil(() => Screens.Messages().Length > shown_before, 300));
		Assert.Equal(shown, Screens.Messages()[shown_before]);
	}

	// The staff claim (LdbPresent.ReceivePresent) reports its own end, not only the list update's.
	[Fact]
	public void StaffClaimReportsTheReceiveFinished()
	{
		ui_presentbox_2 box = Box(LdbPresent.BOX_FILTER.ALL);
		Claim(box, "TouchGetStaffButton");
		Assert.True(LDBManager.Instance.GetTable<LdbPresent>().Is_finish_receive_present);
	}

	// A gacha ticket of an id the user holds none of yet is claimed like any other present.
	[Fact]
	public void ClaimTakesAGachaTicketOfAnIdNotYetHeld()
	{
		ui_presentbox_2 box = Box(LdbPresent.BOX_FILTER.ALL, "{\"result\":0,\"data\":{\"00\":{\"00\":{\"00\":73,\"01\":0,\"02\":\"Ticket\",\"03\":\"from the club\",\"04\":5,\"05\":99,\"06\":1}},\"01\":1,\"02\":1,\"03\":{\"00\":1,\"01\":1}}}");
		Assert.Equal(0, LDBManager.Instance.GetTable<LdbUser>().GetGachaTicketNum(99));

		Claim(box, "TouchGetAllButton");
		Assert.Equal("73", NetworkManager.Instance.GetCmd<NwCmdPresentUpdate>().Params["present_id[0]"].ToString());
	}
}
