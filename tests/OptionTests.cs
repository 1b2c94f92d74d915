using System;
using UnityEngine;
using Xunit;

// The options screen, the take-over input and the age option, reached from the first screen of the booted scene
// (user 100); answers of data/option.
public class OptionTests : IDisposable
{
	public void Dispose()
	{
		EngineLoop.ResourceProvider = null;
	}

	// the screen of the prefab name, built by make on its blank prefab, changed to from the first screen
	static T Open<T>(string prefab, Action<T> make) where T : SeqBase
	{
		BootedScene.Boot("option", name => {
			GameObject screen = BootedScene.Asset(name);
			if (name == prefab) make(screen.AddComponent<T>());
			return screen;
		});
		Assert.True(SequenceManager.Instance.ChangeSequence(prefab));
		EngineLoop.RunFrames(2);
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// The four switches turned and the BGM slider let go at 0.2: nothing is kept until the screen closes (back), then
	// the option row holds them and the next start reads them back.
	[Fact]
	public void OptionsAreSavedOnCloseAndReadBack()
	{
		seq_option screen = Open<seq_option>("ui_option", option => {
			GameObject go = option.gameObject;
			Scene.At(go, "Anchor_Center/Panel_BG/Base");
			string sound = "Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/02_Sound/";
			option.bgm_slider = Scene.At(go, sound + "BGM/Slider").AddComponent<UISlider>();
			option.bgm_slider.gameObject.AddComponent<BoxCollider>();
			option.se_slider = Scene.At(go, sound + "SE/Slider").AddComponent<UISlider>();
			Scene.At(go, "Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/03_FromMe");
			Scene.At(go, "Anchor_Center/Panel_ScrollWindow/ScrollPanel/Grid/04_ToMe");
		});
		foreach (string change in new[] { "OnControllerSwitchChange", "OnPushSwitchChange", "OnWeatherSwitchChange", "OnMatchSpeedSwitchChange" })
			screen.SendMessage(change, 1);
		screen.bgm_slider.sliderValue = 0.2f;
		UIEventListener.Get(screen.bgm_slider.gameObject).onPress(screen.bgm_slider.gameObject, false);
		LdbOption option = LDBManager.Instance.GetTable<LdbOption>();
		Assert.Equal(0, option.hand_mode);
		Assert.Equal(0.2f, SoundManager.Instance.VolumeBGM, 3);

		screen.SendMessage("OnClickReturnBack");
		Assert.True(EngineLoop.RunUntil(() => screen == null, 30));
		Assert.Equal("ui_title_first", SequenceManager.Instance.CurPrefabName);

		option.hand_mode = option.weather_mode = option.match_speed_mode = option.bgm_level = 0;
		option.SetDisablePush(false);
		option.AppBoot();
		Assert.Equal(new[] { 1, 1, 1, 51, 255 }, new[] { option.hand_mode, option.weather_mode, option.match_speed_mode, option.bgm_level, option.se_level });
		Assert.True(option.IsDisablePush());
	}

	// the take-over input's decide button after the id and the code were entered; accepted: the server answers with
	// user 200, sealed as the entry's answer is (the boot's key "02", the id and password under it)
	static void TakeOver(string user_id, string code, bool accepted)
	{
		seq_takeoverID_input screen = Open<seq_takeoverID_input>("ui_take_over_id_input", input => { });
		NetworkManager nm = NetworkManager.Instance;
		if (accepted)
			TestServer.Write("Transfer", "{\"result\":0,\"data\":{\"00\":\"" + nm.EncryptRJ256_token("200") + "\",\"01\":\""
				+ nm.EncryptRJ256_token("pw-200") + "\",\"02\":\"PA4KoVSA9bauhHlmOfbLGyjRII+wglsF58H5eJ8pz5Y=\"}}");
		screen.SendMessage("OnSubmitUserId", user_id);
		screen.SendMessage("OnSubmitTransferCode", code);
		screen.SendMessage("OnClickDecide");
	}

	// An empty or non-numeric id or an empty code: the decide button sends nothing and waits for no answer.
	[Theory]
	[InlineData("", "code-1")]
	[InlineData("2x", "code-1")]
	[InlineData("200", "")]
	public void TakeOverWithoutAnIdAndCodeSendsNothing(string user_id, string code)
	{
		TakeOver(user_id, code, false);
		Assert.Equal(0, NetworkManager.Instance.GetCmd<NwCmdTransfer>().Params.Count);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ConnectingMessage>());
		EngineLoop.RunFrames(5);
		Assert.Equal("ui_take_over_id_input", SequenceManager.Instance.CurPrefabName);
		Assert.Equal(100, NetworkManager.Instance.user_id);
	}

	// An accepted take-over switches the device's account to user 200 and starts again from the login.
	[Fact]
	public void AcceptedTakeOverSwitchesTheAccount()
	{
		TakeOver("200", "code-1", true);
		NetworkManager nm = NetworkManager.Instance;
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ConnectingMessage>());
		NwCmdTransfer cmd = nm.GetCmd<NwCmdTransfer>();
		Assert.Equal("200/code-1", cmd.Params["new_user_id"] + "/" + cmd.Params["trans_code"]);

		NwCmdLogin login = nm.GetCmd<NwCmdLogin>();
		Assert.True(EngineLoop.RunUntil(() => cmd.IsFinished() && login.IsFinished() && SequenceManager.Instance.CurPrefabName == "ui_title_first", 600));
		Assert.Equal(200, nm.user_id);
		Assert.Equal(200, LDBManager.Instance.GetTable<LdbLogin>().User_id);
	}

	// The age option's decision: the chosen month and year go to the user as one birth value (year * 100 + month) and
	// to the server, and the screen goes back; a birth in the future is refused with a popup and nothing is sent.
	[Theory]
	[InlineData("5月", "2000年", "200005")]
	[InlineData("12月", "2999年", null)]
	public void TheAgeOptionSendsTheBirthMonth(string month, string year, string sent)
	{
		ui_age_option_top screen = Open<ui_age_option_top>("ui_age_option_top", age => {
			age.ageLabel = new[] { Scene.Child(age.gameObject, "Month").AddComponent<UILabel>(), Scene.Child(age.gameObject, "Year").AddComponent<UILabel>() };
			age.target = Scene.Child(age.gameObject, "Pulldown");
		});
		screen.ageLabel[0].text = month;
		screen.ageLabel[1].text = year;
		screen.SendMessage("TouchDecisionButton");
		NwCmdUpdateBirth cmd = NetworkManager.Instance.GetCmd<NwCmdUpdateBirth>();
		EngineLoop.RunUntil(() => cmd.IsFinished(), 30);

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		Assert.Equal(sent, cmd.Params["birth_month"] as string);
		Assert.Equal(sent == null ? 0 : 5, user.Birth_month);
		Assert.Equal(sent == null ? 0 : 2000, user.Birth_year);
		Assert.Equal(sent != null, screen.IsTouchDecision);
		if (sent == null)
			Assert.Equal("無効な値です。", UnityEngine.Object.FindObjectOfType<ui_popup_message>().message.text);
		else
			Assert.True(EngineLoop.RunUntil(() => SequenceManager.Instance.CurPrefabName == "ui_title_first", 30));
	}
}
