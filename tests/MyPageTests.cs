using UnityEngine;
using Xunit;

// The start-up and my-page commands as SeqLogin sends them after login, against the answers of data/applstart and data/mypage.
public class MyPageTests : System.IDisposable
{
	public void Dispose()
	{
		EngineLoop.ResourceProvider = null;
	}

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

	// The start-up answer carries the rental history that the rental bonus popup shows first after it: a friend's
	// rental earns the friend rate ("71"), anyone else's the other rate ("70").
	[Fact]
	public void ApplStartAnswerFillsTheRentalHistory()
	{
		BootedScene.Boot("applstart", name => null);
		NwCmdApplStart cmd = NetworkManager.Instance.GetCmd<NwCmdApplStart>();
		cmd.ExecCmd();
		Assert.True(Scene.Done(cmd));
		LdbRentalList rental = LDBManager.Instance.GetTable<LdbRentalList>();
		Assert.Equal(new[] { "Friend FC", "Visitor FC" }, System.Array.ConvertAll(rental.Rental_history, h => h.user_name));
		Assert.Equal(new[] { 10, 5 }, System.Array.ConvertAll(rental.Rental_history, h => h.get_friend_point));
		Assert.Equal(2, rental.friend_point_times);
	}

	// A start-up answer with more guide flags ("52") than this client has guides: the known ones are read, the rest
	// left out.
	[Fact]
	public void ApplStartAnswerWithMoreGuideFlagsThanGuidesIsRead()
	{
		BootedScene.Boot("applstart", name => null);
		string flags = string.Join(",", System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, 80), i => "\"" + i.ToString("D2") + "\":1"));
		string answer = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "applstart", "ApplStart.json"));
		TestServer.Write("ApplStart", System.Text.RegularExpressions.Regex.Replace(answer, "\"52\":\\{[^}]*\\}", "\"52\":{" + flags + "}"));
		NwCmdApplStart cmd = NetworkManager.Instance.GetCmd<NwCmdApplStart>();
		cmd.ExecCmd();
		Assert.True(Scene.Done(cmd));
		Assert.True(LDBManager.Instance.GetTable<LdbTutorial>().GetGuideFlag(LdbTutorial.GuideMode.StaffRoomTutorial));
	}
}
