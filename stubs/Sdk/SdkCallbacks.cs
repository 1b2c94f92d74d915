// Stand-in helper for the platform SDKs' native sides: their replies arrive on a later engine frame, as they do on a device.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class SdkCallbacks : MonoBehaviour
{
	static SdkCallbacks s_runner;
	static readonly List<Action> s_queue = new List<Action>();

	internal static void Later(Action reply)
	{
		if (s_runner == null)
		{
			s_queue.Clear();
			var go = new GameObject("SdkCallbacks");
			DontDestroyOnLoad(go);
			s_runner = go.AddComponent<SdkCallbacks>();
		}
		s_queue.Add(reply);
	}

	void Update()
	{
		var replies = s_queue.ToArray();
		s_queue.Clear();
		foreach (var reply in replies) reply();
	}
}
