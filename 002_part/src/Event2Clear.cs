/*
 * Supplies the base event-clear flow with event number 2 and, as the prize, the second tutorial
 * reward player master ID (index 1).
 */
using UnityEngine;

public class Event2Clear : EventClear
{
    protected override int GetPrizePlayerMasterId()
    {
        //リーケの記載はマスターデータにある【プレイヤーに報酬をプレゼント】の「プレイヤーマスターID」２つ目である。
        LdbReward ldbReward = LDBManager.Instance.GetTable<LdbReward>();
		int player_id = ldbReward.tutorial_reward_player_id[1];
        return player_id; 
    }
    
    protected override int GetEventNumber()
    {
        return 2;
    }
}
