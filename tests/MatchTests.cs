using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests
{
	// The match prefab's part, done in code: the MainGame object with its managers and the objects its fields name.
	static GameObject MainGamePrefab()
	{
		GameObject root = new GameObject("MainGame");
		root.SetActive(false);
		MainGame main = root.AddComponent<MainGame>();
		MatchManager mm = root.AddComponent<MatchManager>();
		root.AddComponent<MatchManagerPlayer>();
		root.AddComponent<MatchSpeedButton>();
		main._manager = mm;
		foreach (FieldInfo f in typeof(MatchManager).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (typeof(Component).IsAssignableFrom(f.FieldType)) {
				GameObject go = new GameObject(f.Name);
				go.transform.parent = root.transform;
				f.SetValue(mm, go.AddComponent(f.FieldType));
			}
		}
		return root;
	}

	static LdbGame.GamePlayer[] Team()
	{
		LdbGame.GamePlayer[] players = new LdbGame.GamePlayer[18];
		for (int i = 0; i < players.Length; i++) {
			players[i].player_id = 1 + i;
			players[i].player_mng_id = 1 + i;
		}
		return players;
	}

	[Fact]
	public void MatchStartedBySequenceManagerRunsToTheGameOverCommand()
	{
		EngineLoop.Reset();
		StringWriter log = new StringWriter();
		TextWriter err = Console.Error;
		Console.SetError(log);
		GameObject prefab = MainGamePrefab();
		EngineLoop.ResourceProvider = (path, type) => path == "Prefabs/MainGame" ? prefab : null;
		try {
			new GameObject("UICamera").AddComponent<Camera>();
			new GameObject("LDBManager").AddComponent<LDBManager>();
			new GameObject("NetworkManager").AddComponent<NetworkManager>();
			GameObject seq = new GameObject("SequenceManager");
			seq.SetActive(false);
			SequenceManager sm = seq.AddComponent<SequenceManager>();
			sm.header_action = seq.AddComponent<HeaderAction>();
			seq.SetActive(true);
			sm.enabled = false;	// no boot sequence: the test stands where the boot has ended
			typeof(SequenceManager).GetMethod("LoadGamePrefab", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sm, null);

			LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
			game.game_mode = LdbGame.GameMode.LEAGUE;
			game.my_team_info.user_id = 1;
			game.op_team_info.user_id = 2;
			game.my_players = Team();
			game.op_players = Team();

			GameObject screen = new GameObject("ui_game");
			screen.SetActive(false);
			SeqGame seq_game = screen.AddComponent<SeqGame>();
			seq_game.debug_panel = new GameObject("debug_panel");
			seq_game.spr_fade_mask = new GameObject("fade").AddComponent<UISprite>();
			screen.SetActive(true);

			NwCmdLeague2Over over = NetworkManager.Instance.GetCmd<NwCmdLeague2Over>();
			bool done = EngineLoop.RunUntil(() => over.Params.Contains("score_1") && sm.CurPrefabName != null, 20000);
			Assert.True(done, "frame " + Time.frameCount + ", screen " + sm.CurPrefabName + "\n" + log);
			Assert.Equal("0", over.Params["score_1"].ToString());
			Assert.Equal("0", over.Params["score_2"].ToString());
		} finally {
			Console.SetError(err);
			EngineLoop.ResourceProvider = null;
		}
	}
}
