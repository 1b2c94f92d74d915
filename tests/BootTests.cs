/*
 * Boots the boot scene against a scripted game server. Boot resets the scene, loads the data/boot
 * answers, pins Boot's host, writes each test's own answers, builds the scene with
 * BootScene.Create and runs EngineLoop until Host.Finished holds. The assertions then read the
 * screen that SequenceManager shows, the login status and NetworkManager's session fields. Tests
 * that press buttons serve hand-built prefabs through the static EngineLoop.ResourceProvider and
 * clear it in finally, because otherwise it would leak into later tests. The take-over theory
 * skips the boot and runs one NwCmdTransfer directly.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The boot scene as the host builds it, against the game-server stand-in with the answers of data/boot.
public class BootTests
{
	/// <summary>
	/// This is a PreEntry answer for a new user: after a boot with it, user_id is -1, and it
	/// becomes 100 only once the Entry answer is taken.
	/// </summary>
	const string NewUser = "{\"result\":0,\"data\":{\"00\":\"\",\"01\":\"\",\"02\":\"-1\",\"03\":0}}";

	// answers: pairs of command and answer written over data/boot
	static SequenceManager Boot(params string[] answers)
	{
		Scene.Fresh();
		TestServer.Answers("boot");
		// Boot's "00" is the server's own host; another one would be taken as a host change
		TestServer.Write("Boot", "{\"result\":0,\"data\":{\"00\":\"" + NwConfig.host + "\"}}");
		// Answers are read in pairs from index 0, and an odd last element is ignored, so three
		// strings write only the first command and its answer.
		for (int i = 0; i + 1 < answers.Length; i += 2) TestServer.Write(answers[i], answers[i + 1]);
		SequenceManager sm = BootScene.Create();
		// Boot fails the test itself when Host.Finished doesn't hold within RunUntil's limit, so
		// every caller starts from a finished boot.
		Assert.True(EngineLoop.RunUntil(() => Host.Finished(sm), 600));
		return sm;
	}

	[Fact]
	public void BootsThroughLoginToTheFirstScreen()
	{
		SequenceManager sm = Boot();
		Assert.Equal(SeqLogin.LoginStatus.LOGIN, sm.seq_login.login_status);
		Assert.True(sm.seq_login.is_finish_login);
		Assert.Equal("boot-sid", NetworkManager.Instance.sid);
		Assert.Equal(100, NetworkManager.Instance.user_id);
		Assert.Equal("ui_title_first", sm.CurPrefabName);
	}

	[Fact]
	public void FailedLoginGoesToTheRebootScreen()
	{
		// A result of 3 with a message: the message is kept as reboot_text, and the sequence stops
		// on ui_force_reboot without finishing login.
		SequenceManager sm = Boot("Login", "{\"result\":3,\"error\":\"ServerError\",\"message\":\"login refused\"}");
		Assert.Equal(SeqLogin.LoginStatus.FAIL, sm.seq_login.login_status);
		Assert.False(sm.seq_login.is_finish_login);
		Assert.Equal("login refused", NetworkManager.Instance.reboot_text);
		Assert.Equal("ui_force_reboot", sm.CurPrefabName);
	}

	// a new user: the title's start, the terms agreed, Entry, Login and the default team, then the download screen
	[Fact]
	public void NewUserAgreesToTheTermsAndEntersThroughToTheDownloadScreen()
	{
		// Only the title path and the terms-popup path get hand-built prefabs, and every other
		// path gets null from this provider.
		EngineLoop.ResourceProvider = (path, type) => path == "Prefabs/UI_Sequence/ui_title_first" ? TitleFirst()
			: path == "Prefabs/UI_Popup/ui_popup_terms_of_service" ? Scene.Prefab<ui_popup_terms_of_service>("terms").gameObject : null;
		// The provider is static, so finally clears it even when an assertion fails.
		try {
			// The Entry answer is the text of data/boot/PreEntry.json in the test output folder.
			string entry = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "boot", "PreEntry.json"));
			SequenceManager sm = Boot("PreEntry", NewUser, "Entry", entry, "MyTeamRegister", "{\"result\":0,\"data\":{}}");
			Assert.Equal(-1, NetworkManager.Instance.user_id);
			// the title (started on the next frame) draws over the UI camera it finds by path
			EngineLoop.RunFrame();
			Assert.Equal(CameraClearFlags.Depth, GameObject.Find("UI Root (2D)/UICamera").GetComponent<Camera>().clearFlags);
			// TouchStartButton has to put the terms popup into the scene within the call, because
			// the next line looks for it without running a frame.
			sm.CurGameObject.SendMessage("TouchStartButton");
			Object.FindObjectOfType<ui_popup_terms_of_service>().SendMessage("TouchYesButton");
			Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_now_downloading", 600));
			Assert.Equal(100, NetworkManager.Instance.user_id);
			Assert.Equal("boot-sid", NetworkManager.Instance.sid);
			Assert.Equal("Team100", NetworkManager.Instance.GetCmd<NwCmdMyTeamRegister>().Params["team_name"]);
			Assert.Equal(SequenceManager.LoadingMode.TutorialStart, sm.loading_mode);
		} finally {
			EngineLoop.ResourceProvider = null;
		}
	}

	// the title screen's prefab with the blank widgets its code reads
	static GameObject TitleFirst()
	{
		ui_title_first title = Scene.Prefab<ui_title_first>("ui_title_first");
		GameObject go = title.gameObject;
		title.version = Scene.Child(go, "Version").AddComponent<UILabel>();
		title.userIdLabel = Scene.Child(go, "UserId").AddComponent<UILabel>();
		title.effectTex = Scene.Child(go, "Effect").AddComponent<UITexture>();
		title.topCamera = Scene.Child(go, "TopCamera").AddComponent<Camera>();
		title.topLeft = Scene.Child(go, "TopLeft").transform;
		title.bottomRight = Scene.Child(go, "BottomRight").transform;
		title.reflection = Scene.Child(go, "Reflection");
		title.startButton = Scene.Child(go, "StartButton");
		title.invitationCodeButton = Scene.Child(go, "InvitationCodeButton");
		title.loadDataButton = Scene.Child(go, "LoadDataButton");
		foreach (GameObject button in new[] { title.startButton, title.invitationCodeButton, title.loadDataButton }) button.AddComponent<BoxCollider>();
		// particleCamera is non-public, so reflection sets it, and it gets the GameObject of a
		// Camera prefab rather than the component.
		typeof(ui_title_first).GetField("particleCamera", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(title, Scene.Prefab<Camera>("particle").gameObject);
		return go;
	}

	// the end screens a boot can land on: maintenance, the service termination the check reports, or one an answer reports
	[Theory]
	[InlineData("Boot", "{\"result\":5,\"error\":\"Maintenance\",\"message\":\"back soon\"}", "ui_maintenance", "back soon", SeqLogin.LoginStatus.NO)]
	[InlineData("ServiceterminationCheck", "{\"result\":0,\"data\":{\"00\":1}}", "ui_title_service_termination", "", SeqLogin.LoginStatus.TITLE_SERVICE_TERMINATION)]
	[InlineData("Login", "{\"result\":5,\"error\":\"ServiceTermination\",\"message\":\"ended\"}", "ui_title_service_termination", "", SeqLogin.LoginStatus.FAIL)]
	public void BootEndsOnItsEndScreen(string command, string answer, string screen, string maintenance, SeqLogin.LoginStatus status)
	{
		SequenceManager sm = Boot(command, answer);
		Assert.Equal(screen, sm.CurPrefabName);
		// Only the maintenance row expects a text, and the other rows expect the empty string.
		Assert.Equal(maintenance, NetworkManager.Instance.maintenance_text);
		Assert.Equal(status, sm.seq_login.login_status);
		// Both termination rows expect is_service_termination, whether the check reported the
		// termination or the Login answer did; the status (TITLE_SERVICE_TERMINATION or FAIL)
		// tells the two apart.
		Assert.Equal(screen == "ui_title_service_termination", NetworkManager.Instance.is_service_termination);
		Assert.False(sm.seq_login.is_finish_login);
		if (screen == "ui_title_service_termination") Assert.Equal("T-100", LDBManager.Instance.GetTable<LdbLogin>().service_termination_info.user_info.transfer_id);
	}

	// the reboot screen's restart boots again and logs in
	[Fact]
	public void RestartFromTheRebootScreenLogsInAgain()
	{
		EngineLoop.ResourceProvider = (path, type) => path == "Prefabs/UI_Sequence/ui_force_reboot" ? Reboot() : null;
		try {
			SequenceManager sm = Boot("Login", "{\"result\":3,\"error\":\"ServerError\",\"message\":\"login refused\"}");
			// Reloading data/boot and the Boot answer means the restart meets data/boot's Login
			// answer rather than the refusal written for the first boot.
			TestServer.Answers("boot");
			TestServer.Write("Boot", "{\"result\":0,\"data\":{\"00\":\"" + NwConfig.host + "\"}}");
			// One frame lets the reboot screen start before its message label is read, as the
			// title needed in the new-user test.
			EngineLoop.RunFrame();
			Assert.Equal("login refused", sm.CurGameObject.GetComponent<ui_reboot>().label_message.text);
			sm.CurGameObject.SendMessage("TouchRestart");
			Assert.True(EngineLoop.RunUntil(() => sm.seq_login.is_finish_login, 600));
			Assert.Equal(SeqLogin.LoginStatus.LOGIN, sm.seq_login.login_status);
			Assert.Equal("boot-sid", NetworkManager.Instance.sid);
			Assert.True(EngineLoop.RunUntil(() => sm.CurPrefabName == "ui_title_first", 100));
		} finally {
			EngineLoop.ResourceProvider = null;
		}
	}

	static GameObject Reboot()
	{
		ui_reboot reboot = Scene.Prefab<ui_reboot>("ui_reboot");
		reboot.label_title = Scene.Child(reboot.gameObject, "Title").AddComponent<UILabel>();
		reboot.label_message = Scene.Child(reboot.gameObject, "Message").AddComponent<UILabel>();
		return reboot.gameObject;
	}

	// a refused take-over: the negative code in "02" is handed on as the new user id
	[Theory]
	[InlineData("-1")]
	[InlineData("-2")]
	[InlineData("-3")]
	[InlineData("-4")]
	public void RefusedTakeOverHandsOnItsCode(string code)
	{
		Scene.Fresh();
		// Transfer's answer carries the code in "02", so for "-3" the command's new_user_id must
		// come out as -3.
		TestServer.Answers(null);
		TestServer.Write("Transfer", "{\"result\":0,\"data\":{\"00\":\"\",\"01\":\"\",\"02\":\"" + code + "\"}}");
		Scene.Ldb();
		NwCmdTransfer cmd = Scene.Net().GetCmd<NwCmdTransfer>();
		cmd.ExecCmd(7, "code");
		// Scene.Done has to report the command finished before new_user_id is checked.
		Assert.True(Scene.Done(cmd));
		Assert.Equal(int.Parse(code), cmd.new_user_id);
	}
}
