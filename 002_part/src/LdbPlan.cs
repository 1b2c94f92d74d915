/*
 * Holds three change plans, each a row of three player slots whose two ints hold either a deck
 * position or one of the eINDEX_TYPE markers. LdbPlan passes Clear, Copy, Save and Sort to every
 * PlanData in turn. Copy and Save read another LdbPlan slot by slot, so both plans must keep the
 * constructor's sizes. Sort renumbers bench positions after a bench entry is removed, and
 * CreateAutoPlan fills one plan from a fixed offence/defence table.
 */
using UnityEngine;

public class LdbPlan
{
	public const int PLAN_NUM = 3;
	public const int PLAN_PLAYER_NUM = 3;
	/// <summary>
	/// The constructor creates this with PLAN_NUM entries. Clear, Copy, Save and Sort loop up to
	/// PLAN_NUM without checking the array's length.
	/// </summary>
	public PlanData[] data;

	public LdbPlan()
	{
		data = new PlanData[PLAN_NUM];
		for(int index = 0; index < PLAN_NUM; index++){
			data[index] = new PlanData();
		}
	}

	public void Clear()
	{
		if(data == null) return;
		for(int index = 0; index < PLAN_NUM; index++){
			data[index].Clear();
		}
	}

	public void Copy(LdbPlan plan)
	{
		for(int index = 0; index < PLAN_NUM; index++){
			data[index].Copy(plan.data[index].player);
		}
	}

	public void Save(LdbPlan plan)
	{
		for(int index = 0; index < PLAN_NUM; index++){
			data[index].Save(plan.data[index].player);
		}
	}

	public void Sort(int index, int num)
	{
		for(int idx = 0; idx < PLAN_NUM; idx++){
			data[idx].Sort(index, num);
		}
	}
	
	public enum eINDEX_TYPE
	{
		WARNING = -2,
		NONE = -1,
		OFFENCE = 100,
		DEFENCE = 101,
	}

	// 枠の種類 (スタメン/ベンチ: SubdeckContentSlotPlan.eDECK_TYPE と同じ値) と AUTO 設定の攻守 (eINDEX_TYPE と同じ値)
	public enum DeckType
	{
		STAMEN = 0,
		OFFENSE = eINDEX_TYPE.OFFENCE,
		DEFENSE = eINDEX_TYPE.DEFENCE,
	}

	// AUTO 設定の対象 (スタメン/ベンチ)
	public enum SideType
	{
		STAMEN = 0,
		BENCH = 1,
	}

	public class PlanData
	{
		public ChangePlayer[] player;

		public PlanData()
		{
			player = new ChangePlayer[PLAN_PLAYER_NUM];
			for(int index = 0; index < PLAN_PLAYER_NUM; index++){
				player[index] = new ChangePlayer();
				// -1 is eINDEX_TYPE.NONE, so a new slot starts empty.
				player[index].stamen_deck_ids = -1;
				player[index].bench_deck_ids = -1;
			}
		}

		public void Clear()
		{
			if(player == null) return;
			for(int index = 0; index < PLAN_PLAYER_NUM; index++){
				player[index].stamen_deck_ids = -1;
				player[index].bench_deck_ids = -1;
			}
		}

		public void CreateAutoPlan(int type, int num)
		{
			// The type picks the row: 0 is all defence, 1 is offence, offence, defence, and 2 is
			// all offence. Any other type throws. Slots from num onward get WARNING. For example,
			// type 1 with num 2 gives OFFENCE, OFFENCE, WARNING in both fields.
			eINDEX_TYPE[][] plan_table = { 
				new eINDEX_TYPE[]{eINDEX_TYPE.DEFENCE, eINDEX_TYPE.DEFENCE, eINDEX_TYPE.DEFENCE}, 
				new eINDEX_TYPE[]{eINDEX_TYPE.OFFENCE, eINDEX_TYPE.OFFENCE, eINDEX_TYPE.DEFENCE},
				new eINDEX_TYPE[]{eINDEX_TYPE.OFFENCE, eINDEX_TYPE.OFFENCE, eINDEX_TYPE.OFFENCE}
			};
			for(int pos = 0; pos < PLAN_PLAYER_NUM; pos++){
				if(pos < num){
					player[pos].stamen_deck_ids = (int)(plan_table[type][pos]);
					player[pos].bench_deck_ids = (int)(plan_table[type][pos]);
				}
				else{
					player[pos].stamen_deck_ids = (int)(eINDEX_TYPE.WARNING);
					player[pos].bench_deck_ids = (int)(eINDEX_TYPE.WARNING);
				}
			}
		}
		
		public void Copy(ChangePlayer[] ply)
		{
			for(int index = 0; index < PLAN_PLAYER_NUM; index++){
				player[index].stamen_deck_ids = ply[index].stamen_deck_ids;
				player[index].bench_deck_ids = ply[index].bench_deck_ids;
			}
		}

		public void Save(ChangePlayer[] ply)
		{
			for(int index = 0; index < PLAN_PLAYER_NUM; index++){
				player[index].stamen_deck_ids = ply[index].stamen_deck_ids;
				player[index].bench_deck_ids = ply[index].bench_deck_ids;
				// Unlike Copy, Save turns WARNING markers into NONE, so the stored plan keeps no
				// warning state.
				if(player[index].stamen_deck_ids == (int)eINDEX_TYPE.WARNING){
					player[index].stamen_deck_ids = (int)eINDEX_TYPE.NONE;
				}
				if(player[index].bench_deck_ids == (int)eINDEX_TYPE.WARNING){
					player[index].bench_deck_ids = (int)eINDEX_TYPE.NONE;
				}
			}
		}

		/// <summary>
		/// Removes the first slot whose bench id equals the removed bench position index, then
		/// closes the gap. For example, bench ids 0, 2, 1 with index 0: slot 0 matches, and
		/// shifting gives 2, 1, 1. The decrement then gives 1, 0, 0, and the last slot becomes
		/// NONE, leaving 1, 0, NONE.
		/// </summary>
		public void Sort(int index, int num)
		{
			int i;
			for(i = 0; i < PLAN_PLAYER_NUM; i++){
				if(player[i].bench_deck_ids == index){
					for(int n = i; n < PLAN_PLAYER_NUM - 1; n++){
						player[n].stamen_deck_ids = player[n + 1].stamen_deck_ids;
						player[n].bench_deck_ids = player[n + 1].bench_deck_ids;
					}
					for(int n = 0; n < PLAN_PLAYER_NUM; n++){
						// OFFENCE and DEFENCE are excluded because, as markers, they sit above any
						// small index. The last slot still holds a duplicate at this point, but it
						// is overwritten just below.
						if(player[n].bench_deck_ids > index && 
						   player[n].bench_deck_ids != (int)eINDEX_TYPE.OFFENCE &&
						   player[n].bench_deck_ids != (int)eINDEX_TYPE.DEFENCE){
							player[n].bench_deck_ids = player[n].bench_deck_ids - 1;
						}
					}
					player[PLAN_PLAYER_NUM - 1].stamen_deck_ids = (int)eINDEX_TYPE.NONE;
					player[PLAN_PLAYER_NUM - 1].bench_deck_ids = (int)eINDEX_TYPE.NONE;
					return;
				}
			}
			// With no direct match and num below the slot count, the last AUTO slot (OFFENCE or
			// DEFENCE) is dropped instead, found by searching from the end.
			if(num < PLAN_PLAYER_NUM){
				for(i = PLAN_PLAYER_NUM - 1; i >= 0; i--){
					if(player[i].bench_deck_ids == (int)eINDEX_TYPE.OFFENCE ||
					   player[i].bench_deck_ids == (int)eINDEX_TYPE.DEFENCE){
						for(int n = i; n < PLAN_PLAYER_NUM - 1; n++){
							player[n].stamen_deck_ids = player[n + 1].stamen_deck_ids;
							player[n].bench_deck_ids = player[n + 1].bench_deck_ids;
						}
						for(int n = 0; n < PLAN_PLAYER_NUM; n++){
							if(player[n].bench_deck_ids > index && 
							   player[n].bench_deck_ids != (int)eINDEX_TYPE.OFFENCE &&
							   player[n].bench_deck_ids != (int)eINDEX_TYPE.DEFENCE){
								player[n].bench_deck_ids = player[n].bench_deck_ids - 1;
							}
						}
						player[PLAN_PLAYER_NUM - 1].stamen_deck_ids = (int)eINDEX_TYPE.NONE;
						player[PLAN_PLAYER_NUM - 1].bench_deck_ids = (int)eINDEX_TYPE.NONE;
						return;
					}
				}
			}
			// No slot was removed, so only bench positions above index shift down by one.
			for(i = 0; i < PLAN_PLAYER_NUM; i++){
				if(player[i].bench_deck_ids > index && 
				   player[i].bench_deck_ids != (int)eINDEX_TYPE.OFFENCE &&
				   player[i].bench_deck_ids != (int)eINDEX_TYPE.DEFENCE){
					player[i].bench_deck_ids = player[i].bench_deck_ids - 1;
				}
			}
		}
	}

	/// <summary>
	/// Because this is a struct, writing player[index].field changes the array element in place,
	/// and Copy and Save transfer values rather than shared references.
	/// </summary>
	public struct ChangePlayer
	{
		public int	stamen_deck_ids;
		public int	bench_deck_ids;
	}
};
