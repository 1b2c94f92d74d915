/*
 * A popup that explains leagues. Its buttons close it, and three of them record a message that
 * OnDestroy sends to target after the popup is gone. If a LeagueRewardContentsManager is among its
 * children, the reward list is built only once the popup has finished opening.
 */
using System.Collections;
using UnityEngine;

public class WhatIsLeaguePopup : SeqPopup
{
	protected GameObject target;

	private bool isClosing;

	private string message = string.Empty;

	private void Awake()
	{
		// The hardware back button behaves like the close button.
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnClickCloseButton;
		LeagueRewardContentsManager lrcm = GetComponentInChildren<LeagueRewardContentsManager>();
		if (lrcm != null)
		{
			StartCoroutine("_waitOpen", lrcm);
		}
	}

	private IEnumerator _waitOpen(LeagueRewardContentsManager lrcm)
	{
		while (!is_opened)
		{
			yield return null;
		}
		// Skips building the list if closing began before opening finished.
		if (!isClosing)
		{
			StartCoroutine(lrcm._createReward());
		}
	}

	private void OnDestroy()
	{
		base.OnDestroy();
		if (target != null && !string.IsNullOrEmpty(message))
		{
			target.SendMessage(message);
		}
	}

	protected void SetTarget(GameObject go)
	{
		target = go;
	}

	private void OnClickCloseButton()
	{
		// The close button sets no message, so OnDestroy sends nothing.
		if (!isClosing)
		{
			Close();
			isClosing = true;
		}
	}

	private void OnClickScheduleButton()
	{
		if (!isClosing)
		{
			Close();
			message = "OnClickWhatIsRankingButton";
			isClosing = true;
		}
	}

	private void OnClickRewardButton()
	{
		if (!isClosing)
		{
			Close();
			message = "OnClickRewardButton";
			isClosing = true;
		}
	}

	private void OnClickWhatIsLeagueButton()
	{
		if (!isClosing)
		{
			Close();
			message = "OnClickWhatIsLeagueButton";
			isClosing = true;
		}
	}
}
