/*
 * Writes the current stage's completion bonus count into the label, reading the world tour or cup
 * stage row by game mode. A count of 5 reads "ゴールデンボール×5".
 */
using UnityEngine;

public class StageClearPopupText : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		int stageId = LDBManager.Instance.GetTable<LdbGame>().stage_id;
		int prizeNum = 0;
		if(LDBManager.Instance.GetTable<LdbGame>().game_mode == LdbGame.GameMode.WORLD_TOUR) {
			prizeNum = LDBManager.Instance.GetTable<LdbMyPage>().GetWtStage(stageId).comp_bonus_num;
		} else {
			prizeNum = LDBManager.Instance.GetTable<LdbMyPage>().GetCupStage(stageId).comp_bonus_num;
		}
		GetComponent<UILabel>().text = "ゴールデンボール×" + prizeNum.ToString();
	}
}
