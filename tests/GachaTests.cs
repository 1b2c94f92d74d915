using System.Reflection;
using UnityEngine;
using Xunit;

// The gacha screen's panel (GachaBase) as GachaTop joins it, against the answers of data/gacha: gacha 21 pays one
// draw with ticket 31 in its first fee slot and ten draws with 500 golden balls in its second.
public class GachaTests
{
	// the scene (the team of one player), the gacha list through NwCmdGacha and the user's golden balls
	static LdbGacha Gachas(int golden_balls)
	{
		TestServer.Answers("gacha");
		Screens.Manager();
		new GameObject("BannerManager").AddComponent<BannerManager>();
		new GameObject("ModelManager").AddComponent<ModelManager>();
		LDBManager.Instance.GetTable<LdbUser>().SetGoldenBall(golden_balls);
		LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
		gacha.NetworkGachaInfo();
		Assert.True(EngineLoop.RunUntil(() => !gacha.is_gacha_info_loading, 300));
		return gacha;
	}

	// GachaTop's part that the panel reads (its dialog panel with the eleven dialogs, the effect root) and the
	// panel of gacha 21 with its secondary, as GachaTop.GachaLoadResources and Init join them
	static (GachaBase, GachaDialogPanel) Panel(LdbGacha gacha)
	{
		GameObject top = new GameObject("ui_gacha");
		top.SetActive(false);
		GachaTop gacha_top = top.AddComponent<GachaTop>();
		gacha_top.gachaEffectRoot = new GameObject("Center");
		GachaDialogPanel dialogs = new GameObject("GachaDialogPanel").AddComponent<GachaDialogPanel>();
		gacha_top.gachaDialogPanel = dialogs;
		foreach (FieldInfo f in typeof(GachaDialogPanel).GetFields()) {
			if (f.FieldType == typeof(GachaDialogBox)) {
				GachaDialogBox box = Scene.Child(dialogs.gameObject, f.Name).AddComponent<GachaDialogBox>();
				box.LabelContents = box.gameObject.AddComponent<UILabel>();
				f.SetValue(dialogs, box);
			}
		}
		GameObject effect = (GameObject)Resources.Load("Prefabs/UI_Parts/Gacha/GachaEffect");
		Screens.Widgets(effect.AddComponent<GachaEffect>());

		GachaBase panel = new GameObject("gacha_rare").AddComponent<GachaBase>();
		Screens.Widgets(panel);
		panel.LoadResources(gacha.GetGachaById(21), gacha.GetGachaById(22));
		panel.Init(gacha_top);
		Assert.True(EngineLoop.RunUntil(() => panel.IsInit, 100));
		return (panel, dialogs);
	}

	[Fact]
	public void TenDrawWithGoldenBallsPaysWithItsSlotAndThePlayersJoinTheTeam()
	{
		LdbGacha gacha = Gachas(1000);
		(GachaBase panel, GachaDialogPanel dialogs) = Panel(gacha);

		// the golden-ball 10x button, then OK on its dialog
		panel.SendMessage("OnGachaRare10Click");
		Assert.Contains("500", dialogs.gachaRare10.LabelContents.text);
		dialogs.gachaRare10.SendMessage("OnClickOK");
		NwCmdGachaPaydo cmd = NetworkManager.Instance.GetCmd<NwCmdGachaPaydo>();
		Assert.True(Scene.Done(cmd));
		EngineLoop.RunFrame();

		Assert.Equal("21", cmd.Params["gacha_id"].ToString());
		Assert.Equal("1", cmd.Params["use_item_id"].ToString());
		Assert.Equal("0", cmd.Params["use_item_param"].ToString());
		Assert.Equal("10", cmd.Params["use_item_num"].ToString());
		// the players drawn joined the team, so the result screen finds their master ids
		Assert.Equal(new[] { 1201, 1305 }, GachaTop.ConvertManageIdToMasterId(gacha.GachaResult));
		// the step-up popup's text and the premium player limits each come from their own key
		Assert.True(gacha.stepup_popup_enable);
		Assert.Equal("Next step: a 3-star player for sure", gacha.stepup_popup_text);
		Assert.Equal(150, LDBManager.Instance.GetTable<LdbUser>().PremiumMemberPlayerMax);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<GachaEffect>());
	}

	// The ticket button of the same gacha pays with the first slot, the ticket's.
	[Fact]
	public void OneDrawWithATicketPaysWithTheFirstSlot()
	{
		LdbGacha gacha = Gachas(0);
		LDBManager.Instance.GetTable<LdbUser>().SetGachaTicketNum(31, 3);
		(GachaBase panel, GachaDialogPanel dialogs) = Panel(gacha);
		panel.SendMessage("OnGachaTicket1Click");
		dialogs.gachaTicket.SendMessage("OnClickOK");
		NwCmdGachaPaydo cmd = NetworkManager.Instance.GetCmd<NwCmdGachaPaydo>();
		Assert.True(Scene.Done(cmd));
		Assert.Equal(new[] { "6", "31", "1" }, new[] { cmd.Params["use_item_id"].ToString(), cmd.Params["use_item_param"].ToString(), cmd.Params["use_item_num"].ToString() });
	}

	// The odds button: the answer's result code picks the popup (1: the provision period is over, other codes: the
	// odds could not be fetched).
	[Theory]
	[InlineData(1, "ガチャ提供期間を過ぎています。")]
	[InlineData(2, "ガチャ提供割合情報を取得することができませんでした。")]
	public void OddsAnswerCodeShowsItsMessage(int result, string shown)
	{
		(GachaBase panel, GachaDialogPanel dialogs) = Panel(Gachas(0));
		TestServer.Write("GachaProbability", "{\"result\":0,\"data\":{\"00\":" + result + "}}");
		panel.SendMessage("OnShowDetailAndProbability");
		Assert.True(EngineLoop.RunUntil(() => Screens.Messages().Length > 0, 300));
		Assert.Equal(new[] { shown }, Screens.Messages());
	}
}
