/*
 * Builds an ordered list of a deck's players for plan editing and flags which of them the plan
 * already uses. CreateList fills the array: it sorts the 11 starters by field area, or keeps the 5
 * bench players in deck order. It then marks entries from the plan's three slots. The getters read
 * the result and return -1 or false when the index is at or past the end.
 */
using UnityEngine;

public class PlanPlayerList : MonoBehaviour
{
	public struct Data
	{
		public int deckIndex;
		public long playerMngId;
		public bool isPlanSet;
		public bool isSelected;
		public UI_formation_datas.E_AREA area;
	}

	private Data[]playerList;
	/// <summary>
	/// Sort order for starters, from attackers first to the keeper last.
	/// </summary>
	private UI_formation_datas.E_AREA[] sortPriority =
	{
			UI_formation_datas.E_AREA.FW, UI_formation_datas.E_AREA.LWING, UI_formation_datas.E_AREA.RWING,
			UI_formation_datas.E_AREA.AMF, UI_formation_datas.E_AREA.LSMF, UI_formation_datas.E_AREA.RSMF, UI_formation_datas.E_AREA.DMF,
			UI_formation_datas.E_AREA.CDF, UI_formation_datas.E_AREA.LSDF, UI_formation_datas.E_AREA.RSDF, UI_formation_datas.E_AREA.GK,
	};

	public PlanPlayerList()
	{
	}

	public int GetLength()
	{
		return playerList.Length;
	}

	public int GetDeckIndex(int index)
	{
		if (playerList.Length <= index) {
			return -1;
		}
		return playerList[index].deckIndex;
	}

	public long GetMngId(int index)
	{
		if (playerList.Length <= index) {
			return -1;
		}
		return playerList[index].playerMngId;
	}

	public bool GetIsPlanSet(int index)
	{
		if (playerList.Length <= index) {
			return false;
		}
		return playerList[index].isPlanSet;
	}

	public bool GetIsSelected(int index)
	{
		if (playerList.Length <= index) {
			return false;
		}
		return playerList[index].isSelected;
	}

	public int GetArea(int index)
	{
		if (playerList.Length <= index) {
			return -1;
		}
		return (int)playerList[index].area;
	}

	private void Awake()
	{
	}

	//データ作成
	public void CreateList(int deckType, int selectId, LdbDeck.Deck deck, LdbPlan.PlanData plan)
	{
		//レギュラー
		if (deckType == 0) {
			playerList = new Data[11];
			//ポジション順に
			SortByPosition(deck);
		}
		//控え
		else {
			playerList = new Data[5];
			//デッキの並び通りに
			for (int i=0; i<5; i++) {
				playerList[i].playerMngId = deck.bench_info.player_mng_ids[i];
				playerList[i].deckIndex = i;
			}
		}
		//未設定の選手を判別
		CheckIsSet(plan, deckType, selectId);
	}

	//フィールドポジション順に並び替え
	private void SortByPosition(LdbDeck.Deck deck)
	{
		//ポジションで並び替え
		int id = 0;
		// The outer loop runs over areas and the inner loop over deck players, so players sharing
		// an area keep deck order. Example: if deck indices 3 and 7 both map to FW, they fill
		// slots 0 and 1. Deck index 0 is always treated as keeper and lands in the last group.
		for (int j=0; j<sortPriority.Length; j++) {
			for (int i=0; i<deck.player_mng_id.Length; i++) {
				UI_formation_datas.E_AREA area;
				//ゴールキーパー
				if (i == 0) {
					area = UI_formation_datas.E_AREA.GK;
				}
				//フィールド選手
				else {
					area = UI_formation_datas.GetPosition(deck.field_pos[i].x, deck.field_pos[i].y);
				}
				if (sortPriority[j] == area) {
					playerList[id].deckIndex = i;
					playerList[id].playerMngId = deck.player_mng_id[i];
					playerList[id].area = sortPriority[j];
					playerList[id].isPlanSet = false;
					playerList[id].isSelected = false;
					id++;
				}
			}
		}
	}

	//未設定の選手を判定
	private void CheckIsSet(LdbPlan.PlanData plan, int deckType, int selectId)
	{
		if (playerList.Length <= 0) {
			return;
		}
		// Only the first three plan slots are read. Each holds a deck index, and deckType chooses
		// the starter or bench column. A match equal to selectId becomes the selected entry
		// instead of a set one, and negative values match no entry.
		for (int i=0; i<3; i++) {
			long playerId = (deckType == 0) ? plan.player[i].stamen_deck_ids : plan.player[i].bench_deck_ids;
			for (int j=0; j<playerList.Length; j++) {
				if (playerList[j].deckIndex == playerId) {
					if (playerId == selectId) {
						//現在選択している選手
						playerList[j].isSelected = true;
					}
					else {
						//設定済み選手
						playerList[j].isPlanSet = true;
					}
					break;
				}
			}
		}
	}
}
