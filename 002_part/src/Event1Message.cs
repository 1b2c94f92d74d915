/*
 * Gives event 1's message the present name of the first tutorial reward entry in the reward table.
 */
using UnityEngine;

//
// イベント1メッセージクラス
//
// 概要：
// イベント1の内容を定義するクラス。
//
public class Event1Message : EventMessage
{
    protected override string GetPlayerName()
    {
        LdbReward ldbReward = LDBManager.Instance.GetTable<LdbReward>();
		string player_name = ldbReward.tutorial_reward[0].present_name;
        return player_name;
    }
}
