// The start: does Unity's part only. It creates the boot scene's objects with the game's own classes and runs frames.
using System;
using UnityEngine;

public static class Host
{
	// usage: Host [max frames]; the server is GAME_SERVER_URL (NwConfig)
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 3000;
		SequenceManager sm = BootScene.Create();
		string shown = null;
		for (int i = 0; i < frames && !Finished(sm); i++) {
			EngineLoop.RunFrame();
			if (sm.CurPrefabName != shown) {
				shown = sm.CurPrefabName;
				Console.WriteLine("screen: " + shown);
			}
		}
		Console.WriteLine("login: " + sm.seq_login.login_status + ", screen: " + shown + ", frame: " + Time.frameCount);
		return Finished(sm) ? 0 : 1;
	}

	// the boot sequence ends by adding the footer; a failed login ends it early (the game goes to its reboot screen);
	// maintenance and service termination end it on their own screen
	public static bool Finished(SequenceManager sm)
	{
		return GameObject.Find("ui_footer(Clone)") != null
			|| (sm.seq_login.login_status == SeqLogin.LoginStatus.FAIL && sm.CurPrefabName != null)
			|| sm.CurPrefabName == "ui_maintenance" || sm.CurPrefabName == "ui_title_service_termination";
	}
}
