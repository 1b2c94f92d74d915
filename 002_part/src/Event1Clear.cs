/*
 * Supplies the base event-clear flow with event number 1 and, as the prize, the first tutorial
 * reward player master ID from the reward table.
 */
using UnityEngine;

public class Event1Clear : EventClear
{
    protected override int GetPrizePlayerMasterId()
    {
        
        //攻略用ユニットの記載はマスターデータにある【プレイヤーに報酬をプレゼント】の「プレイヤーマスターID」１つ目である。
        LdbReward ldbReward = LDBManager.Instance.GetTable<LdbReward>();
		int player_id = ldbReward.tutorial_reward_player_id[0];
        return player_id;
    }
    
    protected override int GetEventNumber()
    {
        return 1;
    }
}
