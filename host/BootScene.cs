// The boot scene built in code: the objects Unity would load, with the game's own classes, wired as SequenceManager and SeqLogin expect.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class BootScene
{
	// Objects are made inactive, their inspector fields set, then activated in order (Awake, OnEnable), as a scene load does.
	public static SequenceManager Create()
	{
		// the UI root as the code finds it by path: "UI Root (2D)/UICamera/Panel_back/CommonBg"
		GameObject root = Make("UI Root (2D)");
		root.AddComponent<UIRoot>();
		GameObject camera = Child(root, "UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		Child(Child(camera, "Panel_back"), "CommonBg");

		Make("LDBManager").AddComponent<LDBManager>();
		Make("NetworkManager").AddComponent<NetworkManager>();
		Make("SwitchEffectManager").AddComponent<SwitchEffectManager>();
		Make("AssetBundleManager").AddComponent<AssetBundleManager>();
		Make("AtomManager").AddComponent<AtomManager>();
		Make("PlaybitManager").AddComponent<PlaybitManager>();
		Make("ModelManager").AddComponent<ModelManager>();
		Make("MotionABManager").AddComponent<MotionABManager>();
		Make("TutorialAtlasManager").AddComponent<TutorialAtlasManager>();
		Make("AtlasTextureABManager").AddComponent<AtlasTextureABManager>();
		Make("NoahHandler").AddComponent<NoahHandler>();

		// the managers the game reads through Instance and never creates
		Make("PlayerMasterManager").AddComponent<PlayerMasterManager>();
		Make("TextMasterManager").AddComponent<TextMasterManager>();
		Make("UserLevelTableManager").AddComponent<UserLevelTableManager>();
		Make("ExpTableManager").AddComponent<ExpTableManager>();
		Make("HairNameMasterManager").AddComponent<HairNameMasterManager>();
		Make("TokkouCorrectionValueManager").AddComponent<TokkouCorrectionValueManager>();
		Make("LoadHeadCoachSkill").AddComponent<LoadHeadCoachSkill>();
		Make("LoadSkillMaster").AddComponent<LoadSkillMaster>();
		Make("LoadAbilitySkill").AddComponent<LoadAbilitySkill>();
		Make("LoadTacticalSkill").AddComponent<LoadTacticalSkill>();
		Make("LoadMatchPlayerSkill").AddComponent<LoadMatchPlayerSkill>();
		Make("LoadKeymanSkill").AddComponent<LoadKeymanSkill>();
		Make("LoadTeamColor").AddComponent<LoadTeamColor>();
		Make("LoadABUniformTexture").AddComponent<LoadABUniformTexture>();
		Make("LoadABUniformMaster").AddComponent<LoadABUniformMaster>();
		Make("LoadABBodyModel").AddComponent<LoadABBodyModel>();
		Make("LoadABHeadModels").AddComponent<LoadABHeadModels>();
		Make("LoadABIconFace").AddComponent<LoadABIconFace>();
		Make("LoadABEventModel").AddComponent<LoadABEventModel>();
		Make("LoadABCollaboTexture").AddComponent<LoadABCollaboTexture>();
		Make("PlayerModelHeadManager").AddComponent<PlayerModelHeadManager>();
		Make("FaceTextureManager").AddComponent<FaceTextureManager>();
		Make("HairTextureManager").AddComponent<HairTextureManager>();
		Make("PnoteManager").AddComponent<PnoteManager>();
		Make("FbManager").AddComponent<FbManager>();
		Make("TwManager").AddComponent<TwManager>();
		// prefabs the inspector holds: blank placeholders, the popups under the names the game loads them by
		Make("LoadABEmblem").AddComponent<LoadABEmblem>().prefab_emblem_sprite = (GameObject)Resources.Load("Prefabs/prefab_emblem_sprite");
		Make("BannerManager").AddComponent<BannerManager>().prefab_banner_sprite = (GameObject)Resources.Load("Prefabs/prefab_banner_sprite");
		PurchaseManager purchase = Make("PurchaseManager").AddComponent<PurchaseManager>();
		purchase.connectingPopupPrefab = (GameObject)Resources.Load("Prefabs/UI_Popup/ui_popup_connecting");
		purchase.messagePopupPrefab = (GameObject)Resources.Load("Prefabs/UI_Popup/ui_popup_message");
		// Awake reads its two clip lists; the scene holds no clips, so both are empty (clips come from MotionABManager)
		MotionDataManager motion = Make("MotionDataManager").AddComponent<MotionDataManager>();
		Serialized(motion, "datas", new AnimationClip[0]);
		Serialized(motion, "datas_for_figure", new AnimationClip[0]);
		// found by name, with its camera as a child
		GameObject tutorial = Make("TutorialManager");
		tutorial.AddComponent<TutorialManager>();
		Child(tutorial, "TutorialCamera").AddComponent<Camera>();

		SoundManager sm_sound = Make("SoundManager").AddComponent<SoundManager>();
		sm_sound.criAtom = Make("CriAtom");
		sm_sound.criware = Make("CriWare");
		// cue sheet names after the sound files' names (SoundManager.fname_*)
		sm_sound.cueSheetNameSE = "CueSheet_SE";
		sm_sound.cueSheetNameBGM = "CueSheet_BGM";
		sm_sound.cueSheetNameBGMTitle = "CueSheet_TitleBGM";
		sm_sound.cueSheetNameBGMTuto = "CueSheet_TutoBGM";

		GameObject seq = Make("SequenceManager");
		SequenceManager sm = seq.AddComponent<SequenceManager>();
		sm.seq_login = Make("SeqLogin").AddComponent<SeqLogin>();
		sm.header_action = Make("HeaderAction").AddComponent<HeaderAction>();
		sm.prefab_header = Anchored((GameObject)Resources.Load("Prefabs/ui_header"), 3);
		sm.prefab_footer = Anchored((GameObject)Resources.Load("Prefabs/ui_footer"), 1);
		// skips the title download screen: ui_now_downloading waits for its own confirm, which a blank placeholder never gives
		sm.debug_no_title = true;

		foreach (GameObject go in made) go.SetActive(true);
		made.Clear();
		return sm;
	}

	static readonly List<GameObject> made = new List<GameObject>();

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// the anchored panels of a header or footer placeholder, which HeaderAction.EntryObjects slides (three and one)
	static GameObject Anchored(GameObject prefab, int count)
	{
		for (int i = 0; i < count; i++) Child(Child(prefab, "Anchor" + i), "Panel");
		return prefab;
	}

	// a private inspector field, as the scene file would set it
	static void Serialized(Component c, string field, object value)
	{
		c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, value);
	}

	static GameObject Make(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		made.Add(go);
		return go;
	}
}
