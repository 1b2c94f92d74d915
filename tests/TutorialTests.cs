using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The boot scene's objects that the screens call, standing where the boot has ended (SequenceManager's boot
// sequence is not run): the UI camera, tables, network, sound, tutorial and sequence managers, the header and
// footer prefabs with the children their code reads, and the connecting popup. Used by the tutorial, friend and
// mission tests.
static class SeqScene
{
	public static SequenceManager Create(string answers)
	{
		TestServer.Answers(answers);
		Scene.Fresh();
		GameObject camera = Scene.Child(new GameObject("UI Root (2D)"), "UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		Scene.Ldb();
		foreach (Type t in new[] { typeof(SwitchEffectManager), typeof(ModelManager), typeof(TextMasterManager), typeof(AssetBundleManager), typeof(LoadABEmblem), typeof(PlayerMasterManager), typeof(PlayerModelHeadManager) })
			new GameObject(t.Name).AddComponent(t);
		Scene.Sound();

		GameObject tutorial = new GameObject("TutorialManager");
		tutorial.SetActive(false);
		Scene.Child(tutorial, "TutorialCamera");
		tutorial.AddComponent<TutorialManager>();
		GameObject grayout = Asset("Prefabs/UI_Parts/Tutorial/Grayout");
		grayout.AddComponent<UISprite>();
		grayout.AddComponent<UIButtonMessage>();
		Asset("Prefabs/UI_Parts/Tutorial/Secretary").AddComponent<TweenScale>();
		tutorial.SetActive(true);
		// the tap queue is static: a test that failed midway leaves its steps in it
		((System.Collections.IList)typeof(TutorialManager).GetField("methodOnNextClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();

		GameObject seq = new GameObject("SequenceManager");
		seq.SetActive(false);
		SequenceManager sm = seq.AddComponent<SequenceManager>();
		sm.header_action = seq.AddComponent<HeaderAction>();
		sm.prefab_header = Scene.Header(Asset("Prefabs/ui_header"));
		sm.prefab_footer = Scene.Footer(Asset("Prefabs/ui_footer"));
		seq.SetActive(true);
		sm.enabled = false;	// no boot sequence
		Popup<ui_popup_connecting>("ui_popup_connecting");
		Scene.Net();
		return sm;
	}

	// the prefab that Resources.Load gives for the path
	public static GameObject Asset(string path)
	{
		return Resources.Load<GameObject>(path);
	}

	public static T Popup<T>(string name) where T : Component
	{
		return Asset("Prefabs/UI_Popup/" + name).AddComponent<T>();
	}

	public static T MessagePopup<T>(string name) where T : ui_popup_message
	{
		return Scene.MessagePopup<T>(Asset("Prefabs/UI_Popup/" + name));
	}

	// the title of the message popup shown, once one is
	public static string Shown()
	{
		EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<ui_popup_message>() != null, 120);
		ui_popup_message popup = UnityEngine.Object.FindObjectOfType<ui_popup_message>();
		return popup == null ? null : popup.titleLabel.text;
	}

	// the screen's class on an object under the UI camera, its widgets set before Awake
	public static T Screen<T>(Action<T> widgets) where T : SeqBase
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		go.transform.parent = GameObject.Find("UICamera").transform;
		T screen = go.AddComponent<T>();
		widgets(screen);
		go.SetActive(true);
		return screen;
	}

	// a tap on the tutorial's grayout, once its tap lock has passed
	public static void Tap(int count)
	{
		for (int i = 0; i < count; i++) {
			TutorialManager.Instance.SendMessage("OnClick");
			EngineLoop.RunFrames(25);
		}
	}
}

// The first-play tutorial as the screens run it: club edit, the starter presentation, the team select.
public class TutorialTests
{
	static LdbTutorial Tutorial()
	{
		return LDBManager.Instance.GetTable<LdbTutorial>();
	}

	// A first-time user decides the club edit: the first-time team update is sent with the screen's name, home town,
	// emblem and kit; the tutorial's talk then opens the starter presentation, whose next button sends the
	// tutorial update (club edit reached) and moves on to the pre-game screen.
	[Fact]
	public void ClubEditDecisionSendsTheFirstTeamUpdateAndThePresentationMovesOnToThePreGame()
	{
		SequenceManager sm = SeqScene.Create("tutorial");
		ui_popup_tutorial_present present = SeqScene.Popup<ui_popup_tutorial_present>("ui_popup_tutorial_present");
		present.effectTex = Scene.At(present.gameObject, "EffectTexture").AddComponent<UITexture>();
		present.effectCameraPrefab = SeqScene.Asset("Prefabs/test/EffectCamera");
		present.effectCameraPrefab.AddComponent<Camera>();
		ModelManager.Instance.modelTexturePrefab = SeqScene.Asset("Prefabs/test/ModelImage");
		ModelManager.Instance.modelTexturePrefab.AddComponent<UITexture>();
		ModelManager.Instance.playerFigurePrefab = SeqScene.Asset("Prefabs/test/PlayerFigure");
		Scene.At(ModelManager.Instance.playerFigurePrefab, "Camera").AddComponent<Camera>();
		present.playerFigureParents = new[] { "1", "2", "3" }.Select(n => Scene.At(present.gameObject, "Player" + n)).ToArray();
		ui_club_edit_top screen = SeqScene.Screen<ui_club_edit_top>(s => {
			s.teamnameInput = Scene.At(s.gameObject, "TeamnameInput").AddComponent<UIInput>();
			s.homegroundLabel = Scene.At(s.gameObject, "Homeground").AddComponent<UILabel>();
			s.RANDOM_TEAMNAME_FIRST = new[] { "Kita" };
			s.RANDOM_TEAMNAME_SECOND = new[] { "Minato" };
		});
		screen.enabled = false;	// stands where its Start has loaded the emblems and the kit model
		string name = screen.teamnameInput.text;
		int town = Array.IndexOf(LdbUser.StrongHoldName, screen.homegroundLabel.text);
		Assert.Contains("KitaMinato", name);

		screen.SendMessage("TouchDecisionButton");
		NwCmdMyTeamUpdateFirst update = NetworkManager.Instance.GetCmd<NwCmdMyTeamUpdateFirst>();
		Assert.True(Scene.Done(update));
		EngineLoop.RunFrame();
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		Assert.Equal(name, update.Params["team_name"]);
		Assert.Equal(town.ToString(), update.Params["stronghold"]);
		Assert.Equal(name, user.Team_name);
		Assert.Equal(user.Emblem.ToString(), update.Params["emblem"]);
		Assert.Equal(user.Uniform.ToString(), update.Params["uniform"]);
		Assert.Empty(NetworkManager.Instance.GetCmd<NwCmdMyTeamUpdate>().Params);

		// six taps through the tutorial's talk open the presentation
		SeqScene.Tap(6);
		ui_popup_tutorial_present shown = UnityEngine.Object.FindObjectOfType<ui_popup_tutorial_present>();
		Assert.NotNull(shown);
		shown.SendMessage("TouchNextButton");
		NwCmdTutorialUpdate tutorial = NetworkManager.Instance.GetCmd<NwCmdTutorialUpdate>();
		Assert.True(Scene.Done(tutorial));
		Assert.Equal(((int)LdbTutorial.FirstTutorialMode.ClubEdit).ToString(), tutorial.Params["first_tutorial_mode"]);
		Assert.Equal("0", tutorial.Params["team_type"]);
		Assert.Equal(LdbTutorial.FirstTutorialMode.ClubEdit, Tutorial().GetFirstTutorialMode());
		Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_pre_game", 60));
	}

	// Yes on the chosen starter starts the talk; its third tap ends it, sends the tutorial update with the team
	// (one-based) and moves on to the download screen at the tutorial's end.
	[Fact]
	public void TeamSelectSendsTheChosenTeamAndMovesOnToTheDownload()
	{
		SequenceManager sm = SeqScene.Create("tutorial");
		Tutorial().SetFirstTutorialMode(LdbTutorial.FirstTutorialMode.Game);
		ui_tutorial_team_select screen = SeqScene.Screen<ui_tutorial_team_select>(s => { });
		screen.enabled = false;	// stands where its Start's talk has opened the selection and the starter's detail

		screen.SendMessage("TouchYesNoButton", UI_PDP_ButtonsController.RESULT.YES);
		SeqScene.Tap(2);
		Assert.Empty(NetworkManager.Instance.GetCmd<NwCmdTutorialUpdate>().Params);
		SeqScene.Tap(1);
		NwCmdTutorialUpdate tutorial = NetworkManager.Instance.GetCmd<NwCmdTutorialUpdate>();
		Assert.True(Scene.Done(tutorial));
		Assert.Equal(((int)LdbTutorial.FirstTutorialMode.SelectTeam).ToString(), tutorial.Params["first_tutorial_mode"]);
		Assert.Equal("1", tutorial.Params["team_type"]);
		Assert.Equal(SequenceManager.LoadingMode.TutorialEnd, sm.loading_mode);
		Assert.Equal("ui_now_downloading", sm.CurPrefabName);
	}

	// The world-tour area select's last tutorial step sends InstantiatePrefab to the screen: the arrow goes into the
	// screen's banner panel (here scrolled down a banner) at its offset inside that panel.
	[Fact]
	public void AreaSelectTutorialArrowSitsAtItsOffsetInsideTheBannerPanel()
	{
		Scene.Fresh();
		GameObject screen = new GameObject("ui_worldtour_area_select2(Clone)");
		GameObject panel = Scene.At(screen, "Anchor(Center)/Panel");
		panel.transform.localPosition = new Vector3(0, -220, 0);
		screen.AddComponent<AreaSelectTutorialArrowGenerator>().prefabPath = "Tutorial/Arrow";

		screen.SendMessage("InstantiatePrefab");
		Assert.Equal(new Vector3(0, 160, -5), panel.transform.GetChild(0).localPosition);
	}

	// The beginner popup's button starts mission 1 on the clipped view (showing mission 2's banner): the mission
	// banner moves into the header and sits at its my-page place there.
	[Fact]
	public void FirstMissionBannerSitsAtItsPlaceInTheHeader()
	{
		Scene.Fresh();
		Scene.Ldb().GetTable<LdbMyPage>().mission_time_2 = "12:00:00";
		new GameObject("BannerManager").AddComponent<BannerManager>();
		GameObject window = new GameObject("WindowPanel");
		GameObject header = Scene.At(window, "Header");
		header.transform.localPosition = new Vector3(0, 300, 0);
		Scene.At(window, "WindowPanel");
		GameObject view = Scene.At(window, "UIPanel (Clipped View)");
		view.AddComponent<SwitchEffect>();
		Scene.At(view, "Label").AddComponent<MyPageMissionBannerLabel>();
		view.AddComponent<MyPageMissionBanner>();

		view.SendMessage("StartMission1");
		Assert.Same(header.transform, view.transform.parent);
		Assert.Equal(new Vector3(0, 141, 0), view.transform.localPosition);
	}
}
