/*
 * Gives event 2's message the present name of the second tutorial reward entry.
 */
using UnityEngine;

public class Event2Message : EventMessage
{
    protected override string GetPlayerName()
    {
        LdbReward ldbReward = LDBManager.Instance.GetTable<LdbReward>();
		string player_name = ldbReward.tutorial_reward[1].present_name;
        return player_name;
    }
}
