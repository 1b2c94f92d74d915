/*
 * On Start, adds six LeagueRewards rows, league 6 first, and sends each row its league number
 * through SetRewardInformation.
 */
using UnityEngine;

public class RewardsGenerator : MonoBehaviour
{
	private const float lineInterval = 100f;

	private void Start()
	{
		GameObject original = (GameObject)Resources.Load("Prefabs/UI_Parts/MyPage/WhatIsLeague/LeagueRewards");
		for (int i = 0; i <= 5; i++)
		{
			GameObject gameObject = NGUITools.AddChild(base.gameObject, original);
			gameObject.SendMessage("SetRewardInformation", 6 - i);
			// Row i sits at 280 - 100i, so league 6 is at 280 and league 1 at -220.
			gameObject.transform.localPosition = new Vector3(0f, -100f * (float)i + 280f, 0f);
		}
	}
}
