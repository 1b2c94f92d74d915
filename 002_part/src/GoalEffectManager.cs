/*
 * Spawns a goal presentation by adding an instance of the GoalEffect prefab as a child of this
 * object and handing control to a component on it. Both StartAction overloads pass the UI manager,
 * the stock box manager and the completion callback to GoalEffect.Init before starting it, and
 * differ only in whether stock info and count are forwarded. ShowPlayer instead drives the
 * TokkouBonusEffect component on the same prefab. Each call overwrites goal, so only the latest
 * instance stays referenced.
 */
using UnityEngine;

/// <summary>
/// GoalEffectManager.    
/// </summary>
public class GoalEffectManager : MonoBehaviour
{
	public InGameUIManager inGameUiManager;
	public PanelStockBoxManager stockBoxManager;
	
	private GameObject goal;
	
	/// <summary>
	/// 生成/初期化.
	/// </summary>
	public void StartAction(int _myScore,int _rivalScore, bool _isMyGoal, string _goalPlayerName, int _goalPlayerPosition, int _goalNum, LdbGame.Stock _stockInfo, int _stockCount, System.Action act, int _goalSkillId)
	{
        goal = NGUITools.AddChild(this.gameObject, Resources.Load("Prefabs/Game/GoalEffect") as GameObject);
		goal.GetComponent<GoalEffect>().Init(inGameUiManager,stockBoxManager, act);
		goal.GetComponent<GoalEffect>().StartAction(_myScore, _rivalScore, _isMyGoal, _goalPlayerName, _goalPlayerPosition, _goalNum, _stockInfo, _stockCount, _goalSkillId);
	}
    public void StartAction(int _myScore, int _rivalScore, bool _isMyGoal, string _goalPlayerName, int _goalPlayerPosition, int _goalNum, System.Action act, int _goalSkillId)
    {
        goal = NGUITools.AddChild(this.gameObject, Resources.Load("Prefabs/Game/GoalEffect") as GameObject);
        goal.GetComponent<GoalEffect>().Init(inGameUiManager, stockBoxManager, act);
        goal.GetComponent<GoalEffect>().StartAction(_myScore, _rivalScore, _isMyGoal, _goalPlayerName, _goalPlayerPosition, _goalNum, _goalSkillId);
    }
	
	public void ShowPlayer(LANTEBEX.TEAM_SIDE side, string goal_name, int goal_position, int goal_num, int goal_bonus_score, string assist_name, int assist_position, int assist_num, int assist_bonus_score)
	{
		// ゴール演出生成
        goal = NGUITools.AddChild(this.gameObject, Resources.Load("Prefabs/Game/GoalEffect") as GameObject);
		// This Init takes no callback; on this path, completion is reported by
		// TokkouBonusEffect.Finish through its own mIngameUiMan field.
		goal.GetComponent<TokkouBonusEffect>().Init(inGameUiManager, stockBoxManager);
		goal.GetComponent<TokkouBonusEffect>().ShowBonusPlayer(side, goal_name, goal_position, goal_num, goal_bonus_score, assist_name, assist_position, assist_num, assist_bonus_score);
	}
}
