/*
 * Drives the match crowd and stadium sounds from match events through two static managed-sound
 * handles: a stadium ambience loop and a single cheer slot, where -1 means nothing is held. Each
 * event that starts a managed cheer first stops any cheer already held, so at most one handle is
 * ever tracked. SetCombo keeps the last combo count to decide when to escalate or drop the cheer,
 * and StartHikari/EndHikari silence and then restore both sounds. SetSave is the only event using
 * fire-and-forget playback, which leaves the handles untouched.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class MatchSound
{
	public MatchSound()
	{
	}

	/// <summary>
	/// Resets the handles and combo count without stopping anything; Finalize is what stops held
	/// sounds.
	/// </summary>
	public static void Initialize()
	{
		MatchSound._sound_env = -1;
		MatchSound._sound_cheer = -1;
		MatchSound._combo_count = 0;
	}

	public static void Finalize()
	{
		if (MatchSound._sound_env >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_env);
			MatchSound._sound_env = -1;
		}
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
	}

	/// <summary>
	/// Starts ambience only if none is held, so repeated calls never stack loops.
	/// </summary>
	public static void Restart()
	{
		if (MatchSound._sound_env < 0)
		{
			MatchSound._sound_env = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.StadiumEnv);
		}
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
	}

	public static void RestartCK()
	{
		if (MatchSound._sound_env < 0)
		{
			MatchSound._sound_env = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.StadiumEnv);
		}
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
		MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterL);
	}

	/// <summary>
	/// The cheer is raised only when a threshold is newly crossed or no cheer is held. For example,
	/// 2→3 plays SupporterS, 3→4 does nothing and 4→5 plays SupporterM. Any drop with a cheer held,
	/// including 5→4, stops it. A following call at 4 then finds no cheer and plays SupporterS
	/// again.
	/// </summary>
	public static void SetCombo(int count)
	{
		if (count >= 5 && (MatchSound._combo_count < 5 || MatchSound._sound_cheer < 0))
		{
			if (MatchSound._sound_cheer >= 0)
			{
				SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
				MatchSound._sound_cheer = -1;
			}
			MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterM);
		}
		else if (count >= 3 && (MatchSound._combo_count < 3 || MatchSound._sound_cheer < 0))
		{
			if (MatchSound._sound_cheer >= 0)
			{
				SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
				MatchSound._sound_cheer = -1;
			}
			MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterS);
		}
		else if (count < MatchSound._combo_count && MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
		MatchSound._combo_count = count;
	}

	public static void SetFoul()
	{
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
		MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterBoo);
	}

	public static void SetGoal(int side)
	{
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
		if (side == 0)
		{
			MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterOh);
		}
		else
		{
			MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterOhSlow);
		}
	}

	/// <summary>
	/// Played unmanaged, so it layers over any held cheer and can't be stopped through these
	/// handles.
	/// </summary>
	public static void SetSave(int side)
	{
		if (side == 0)
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.SupporterDispair);
		}
		else
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.SupporterDispairSlow);
		}
	}

	public static void SetShoot()
	{
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
		MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterL);
	}

	public static void SetSkill()
	{
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
		MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterL);
	}

	/// <summary>
	/// Stops both sounds. EndHikari restarts ambience and a SupporterL cheer afterwards.
	/// </summary>
	public static void StartHikari()
	{
		if (MatchSound._sound_env >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_env);
			MatchSound._sound_env = -1;
		}
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
	}

	public static void EndHikari()
	{
		if (MatchSound._sound_env < 0)
		{
			MatchSound._sound_env = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.StadiumEnv);
		}
		if (MatchSound._sound_cheer >= 0)
		{
			SoundManager.Instance.StopManagedSe(MatchSound._sound_cheer);
			MatchSound._sound_cheer = -1;
		}
		MatchSound._sound_cheer = SoundManager.Instance.PlayManagedSe(SoundManager.SeId.SupporterL);
	}

	private static int _combo_count;

	private static int _sound_env = -1;

	private static int _sound_cheer = -1;
}
