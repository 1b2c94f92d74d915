using UnityEngine;
using Xunit;

// The boot scene as the host builds it, against the game-server stand-in with the answers of data/boot.
public class BootTests
{
	static SequenceManager Boot(string login_answer)
	{
		Scene.Fresh();
		TestServer.Answers("boot");
		// Boot's "00" is the server's own host; another one would be taken as a host change
		TestServer.Write("Boot", "{\"result\":0,\"data\":{\"00\":\"" + NwConfig.host + "\"}}");
		if (login_answer != null) TestServer.Write("Login", login_answer);
		SequenceManager sm = BootScene.Create();
		Assert.True(EngineLoop.RunUntil(() => Host.Finished(sm), 600));
		return sm;
	}

	[Fact]
	public void BootsThroughLoginToTheFirstScreen()
	{
		SequenceManager sm = Boot(null);
		Assert.Equal(SeqLogin.LoginStatus.LOGIN, sm.seq_login.login_status);
		Assert.True(sm.seq_login.is_finish_login);
		Assert.Equal("boot-sid", NetworkManager.Instance.sid);
		Assert.Equal(100, NetworkManager.Instance.user_id);
		Assert.Equal("ui_title_first", sm.CurPrefabName);
	}

	[Fact]
	public void FailedLoginGoesToTheRebootScreen()
	{
		SequenceManager sm = Boot("{\"result\":3,\"error\":\"ServerError\",\"message\":\"login refused\"}");
		Assert.Equal(SeqLogin.LoginStatus.FAIL, sm.seq_login.login_status);
		Assert.False(sm.seq_login.is_finish_login);
		Assert.Equal("login refused", NetworkManager.Instance.reboot_text);
		Assert.Equal("ui_force_reboot", sm.CurPrefabName);
	}
}
