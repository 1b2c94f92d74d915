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
		NwCmdMyPage cmd = Scene.Net().GetCmd<NwCmdMyPage>();
		cmd.ExecCmd(true);
		Assert.True(Scene.Done(cmd));
		LdbMyPage mypage = LDBManager.Instance.GetTable<LdbMyPage>();
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		Assert.Equal(1, mypage.PresentFlag);
		Assert.Equal("check", mypage.warning_message);
		Assert.Equal(3, user.RepresentMatchRecordWin);
		Assert.Equal("Rivals FC", user.LastRepresentName);
	}
}
