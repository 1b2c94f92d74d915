// The boot scene built in code: the objects Unity would load, with the game's own classes, wired as SequenceManager and SeqLogin expect.
using System.Collections.Generic;
using UnityEngine;

public static class BootScene
{
	// Objects are made inactive, their inspector fields set, then activated in order (Awake, OnEnable), as a scene load does.
	public static SequenceManager Create()
	{
		GameObject camera = Make("UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		Make("CommonBg");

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
		sm.prefab_header = (GameObject)Resources.Load("Prefabs/ui_header");
		sm.prefab_footer = (GameObject)Resources.Load("Prefabs/ui_footer");
		// skips the title download screen: ui_now_downloading waits for its own confirm, which a blank placeholder never gives
		sm.debug_no_title = true;

		foreach (GameObject go in made) go.SetActive(true);
		made.Clear();
		return sm;
	}

	static readonly List<GameObject> made = new List<GameObject>();

	static GameObject Make(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		made.Add(go);
		return go;
	}
}
