// Stand-in for the CRI Atom sound middleware (CriAtom, CriAtomEx, CriAtomSource, playbacks, CriWare paths):
// sources keep what is set on them and a playback goes Prep -> Playing -> PlayEnd over the engine's time.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CriWare
{
	public static string streamingAssetsPath { get { return Application.streamingAssetsPath + "/"; } }
}

public static class CriAtomEx
{
	public static string acfPath;
	/// <summary>
	/// The ACF bytes are ignored and only the path is kept, whereas the CRI plugin registers the
	/// ACF data with the library.
	/// </summary>
	public static void RegisterAcf(byte[] acfData, string acfPath) { CriAtomEx.acfPath = acfPath; }
}

public static class CriAtom
{
	// cue sheet name -> acb and awb file
	public static readonly Dictionary<string, string[]> cueSheets = new Dictionary<string, string[]>();
	/// <summary>
	/// Only the file names are recorded and nothing is loaded, unlike the CRI plugin, which loads
	/// the cue sheet's files.
	/// </summary>
	public static void AddCueSheet(string name, string acbFile, string awbFile) { cueSheets[name] = new[] { acbFile, awbFile }; }
	public static void RemoveCueSheet(string name) { cueSheets.Remove(name); }
}

public class CriAtomServer
{
	static CriAtomServer s_instance;
	public static CriAtomServer instance { get { return s_instance ?? (s_instance = new CriAtomServer()); } }
	public Action<bool> onApplicationPausePreProcess;
	public Action<bool> onApplicationPausePostProcess;
}

public class CriAtomExAcb { }

public class CriFsInstallRequest { }

// one start of a cue: it plays for CriAtomExPlayback.playSeconds of engine time, then ends
public class CriAtomExPlayback
{
	public static float playSeconds = 1f;
	public int cueId;
	public int nextBlockIndex;
	internal CriAtomSource.Status status = CriAtomSource.Status.Prep;
	internal float played;
	internal bool paused;

	public void SetNextBlockIndex(int index) { nextBlockIndex = index; }

	internal void Advance(float dt)
	{
		if (paused) return;
		if (status == CriAtomSource.Status.Prep) { status = CriAtomSource.Status.Playing; return; }
		if (status != CriAtomSource.Status.Playing) return;
		played += dt;
		if (played >= playSeconds) status = CriAtomSource.Status.PlayEnd;
	}
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status { Stop, Prep, Playing, PlayEnd }

	public string cueSheet = string.Empty;
	public float volume = 1f;
	public float pitch;
	readonly List<CriAtomExPlayback> playbacks = new List<CriAtomExPlayback>();
	CriAtomExPlayback last;

	public Status status { get { return last == null ? Status.Stop : last.status; } }

	public CriAtomExPlayback Play(int cueId)
	{
		last = new CriAtomExPlayback { cueId = cueId };
		playbacks.Add(last);
		return last;
	}

	public void Stop()
	{
		foreach (var p in playbacks) p.status = Status.Stop;
		playbacks.Clear();
		if (last != null) last.status = Status.Stop;
	}

	public void Pause(bool sw)
	{
		foreach (var p in playbacks) p.paused = sw;
	}

	void Update()
	{
		foreach (var p in playbacks) p.Advance(Time.deltaTime);
		playbacks.RemoveAll(p => p.status != Status.Prep && p.status != Status.Playing);
	}
}
