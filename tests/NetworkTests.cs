using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

// The game-server stand-in, one for the run on a free port, started before any test touches NwConfig
// (it reads GAME_SERVER_URL once). Each test fills its answer folder anew.
static class TestServer
{
	public static string Folder;

	[ModuleInitializer]
	internal static void Start()
	{
		// Port 0 makes the OS pick an unused port; the probe is stopped so the server started
		// below can bind that same port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// A fresh GUID per run keeps this run's answer folder apart from any other.
		Folder = Path.Combine(Path.GetTempPath(), "answers-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
		// The background thread keeps the server from holding the test process open once the run
		// ends.
		new Thread(() => Program.Main(new[] { port.ToString(), Folder })) { IsBackground = true }.Start();
		// Polls up to 100 connections, 20 ms apart (about two seconds), until the server accepts
		// one; if none succeeds, Start returns without an error.
		for (int i = 0; i < 100; i++) {
			try { new TcpClient("127.0.0.1", port).Dispose(); return; } catch (SocketException) { Thread.Sleep(20); }
		}
	}

	// empties the folder and copies the answers of data/<set> (none for null)
	public static void Answers(string set)
	{
		// Removing every earlier answer means a command with no file gets no answer, which the
		// null case of ErrorAnswerTakesTheErrorBranch expects as "no answer for Login".
		foreach (string f in Directory.GetFiles(Folder)) File.Delete(f);
		if (set == null) return;
		foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", set)))
			File.Copy(f, Path.Combine(Folder, Path.GetFileName(f)));
	}

	public static void Write(string command, string json)
	{
		File.WriteAllText(Path.Combine(Folder, command + ".json"), json);
	}
}

public class NetworkTests
{
	const string LoginAnswer = "{\"result\":0,\"data\":{\"01\":\"sid-7\",\"02\":2,\"03\":\"2026-12-13 12:00:00\",\"04\":0,\"05\":\"\"}}";

	static NwCmdLogin Login()
	{
		Scene.Fresh();
		Scene.Ldb();
		new GameObject("NetworkManager").AddComponent<NetworkManager>();
		EngineLoop.RunFrame();
		NwCmdLogin cmd = NetworkManager.Instance.GetCmd<NwCmdLogin>();
		cmd.ExecCmd("password");
		// Waits at most 300 frames; callers check afterwards whether the finished or the error
		// state ended the wait.
		EngineLoop.RunUntil(() => cmd.IsFinished() || cmd.IsError(), 300);
		return cmd;
	}

	[Fact]
	public void LoginAnswerFillsTheTables()
	{
		TestServer.Answers(null);
		TestServer.Write("Login", LoginAnswer);
		NwCmdLogin cmd = Login();
		Assert.True(cmd.IsFinished());
		Assert.False(cmd.IsError());
		Assert.Equal("sid-7", NetworkManager.Instance.sid);
		Assert.Equal("2026-12-13 12:00:00", LDBManager.Instance.GetTable<LdbUser>().GetServerTimeString());
		Assert.Equal(LdbTutorial.FirstTutorialMode.ClubEdit, LDBManager.Instance.GetTable<LdbTutorial>().GetFirstTutorialMode());
	}

	// answer -> the branch of NetworkManager's error handling: maintenance text, service termination, reboot text
	[Theory]
	[InlineData("{\"result\":5,\"error\":\"Maintenance\",\"message\":\"m\"}", false, "m", "", false)]
	[InlineData("{\"result\":5,\"error\":\"ServiceTermination\",\"message\":\"m\"}", false, "", "", true)]
	[InlineData("{\"result\":5,\"error\":\"NoSuchError\",\"message\":\"m\"}", false, "", "m", false)]
	[InlineData("<html>busy</html>", false, "", null, false)]
	[InlineData(null, false, "", "no answer for Login", false)]
	public void ErrorAnswerTakesTheErrorBranch(string answer, bool finished, string maintenance, string reboot, bool termination)
	{
		TestServer.Answers(null);
		if (answer != null) TestServer.Write("Login", answer);
		NwCmdLogin cmd = Login();
		NetworkManager nm = NetworkManager.Instance;
		Assert.True(cmd.IsError());
		Assert.Equal(finished, cmd.IsFinished());
		Assert.Equal(maintenance, nm.maintenance_text);
		Assert.Equal(reboot, nm.reboot_text);
		Assert.Equal(termination, nm.is_service_termination);
		// Every error branch listed above leaves the session id empty.
		Assert.Equal("", nm.sid);
	}

	class ParamCmd : NwCmdBase
	{
		public ParamCmd()
		{
			SetStrParam("b", "x y");
			SetFloatParam("f", 1.5f);
			SetArrayParam("ids", new[] { 3, 4 });
			// With false, the array goes out as one comma-joined value (all=5%2C6) instead of
			// indexed keys like ids[0].
			SetArrayParam("all", new long[] { 5, 6 }, false);
			// b was first set as a string; the expected source keeps b in its first place but with
			// this later value 2.
			SetIntParam("b", 2);
		}
	}

	class LoginCmd : NwCmdLogin
	{
		public LoginCmd() { SetStrParam("pwd", "p/w"); }
	}

	// each command's hash source and its key list: the fixed head, sid or not, the parameters in the order first set
	[Theory]
	[InlineData(typeof(ParamCmd), "&sid=s%26d&b=2&f=1.5&ids[0]=3&ids[1]=4&all=5%2C6", ",sid,b,f,ids[0],ids[1],all")]
	[InlineData(typeof(LoginCmd), "&pwd=p%2Fw", ",pwd")]
	[InlineData(typeof(NwCmdLogin), "", "")]
	[InlineData(typeof(NwCmdBoot), "&dmy=0", ",dmy")]
	public void HashSourceAndKeysFollowTheCommandsRule(Type type, string tail, string keys_tail)
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under German culture 1.5 would print as "1,5", so the expected f=1.5 shows the float
		// parameter is formatted without the current culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		NwCmdBase cmd = (NwCmdBase)Activator.CreateInstance(type);
		CultureInfo.CurrentCulture = culture;
		// The expected source shows spaces becoming + and both / and & being percent-encoded.
		string source = cmd.MakeHashSource(7, "1.0", "100", "a b", "client/1.0", "s&d");
		Assert.Equal("uid=7&cver=1.0&atime=100&device=a+b&User-Agent=client%2F1.0" + tail, source);
		Assert.Equal("uid,cver,atime,device,User-Agent" + keys_tail, cmd.HKeys);
	}
}
