using UnityEngine;
using Xunit;

// The my-page command as SeqLogin sends it after login, against the answer of data/mypage.
public class MyPageTests
{
	[Fact]
	public void MyPageAnswerFillsTheScreensTables()
	{
		TestServer.Answers("mypage");
		Scene.Fresh();
		Scene.Ldb();
		new GameObject("NetworkManager").AddComponent<NetworkManager>();
		EngineLoop.RunFrame();
		NwCmdMyPage cmd = NetworkManager.Instance.GetCmd<NwCmdMyPage>();
		cmd.ExecCmd(true);
		EngineLoop.RunUntil(() => cmd.IsFinished(), 300);
		Assert.False(cmd.IsError());
		LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		Assert.Equal(1, mypage.PresentFlag);
		Assert.Equal("check", mypage.warning_message);
		Assert.Equal(3, user.RepresentMatchRecordWin);
		Assert.Equal("Rivals FC", user.LastRepresentName);
	}
}
