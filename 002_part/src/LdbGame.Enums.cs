using UnityEngine;

public partial class LdbGame : LDBTableBase
{
	/// <summary>
	/// 報酬の種別 (Reward.type などの値, LdbUser.BonusType と同じ値)
	/// </summary>
	public enum PresentType
	{
		STOCK = LdbUser.BonusType.ITEM,			// アイテム
		FSTMNY = LdbUser.BonusType.GB_PASS,		// GB割引パス (数量は常に1)
	}

	/// <summary>
	/// 対戦相手の試合状態 (game_status. 0 以下は未試合, 0 より大きいと試合済み)
	/// </summary>
	public enum GameStatus
	{
		NOT_YET = 0,
	}

	/// <summary>
	/// 報酬の受け取り状態 (status)
	/// </summary>
	public enum ItemStatus
	{
		NONE = 0,
	}

	/// <summary>
	/// リーグの昇降格状態 (up_down_status. 1: 昇格, 3: 最上位へ昇格)
	/// </summary>
	public enum UpDownStatus
	{
		DOWN = 2,
	}

	/// <summary>
	/// kyoteki_flag の値 (0: 通常, 1: 強敵発動中, 2: 覚醒発動中)
	/// </summary>
	public enum KYOTEKI_FLAG
	{
		KYOTEKI_ENABLED = 1,
	}

	public int[] stock_player_list;		// 選別する選手のID
	public int[] stock_player_rate;		// 選別確率 (stock_player_list と同じ並び)

	/// <summary>
	/// stock_player_rate の重みで選手を1人選別し, その添字を返す (重みが全て0なら -1).
	/// is_add が true なら選んだ添字を AddStockPlayer で覚える.
	/// </summary>
	public int LotStockPlayer(bool is_add)
	{
		int sum = 0;
		for (int i = 0; i < stock_player_rate.Length; i++)
		{
			sum += stock_player_rate[i];
		}
		int randomValue = UnityEngine.Random.Range(0, sum);
		int index = -1;
		sum = 0;
		for (int i = 0; i < stock_player_rate.Length; i++)
		{
			sum += stock_player_rate[i];
			if (randomValue < sum)
			{
				index = i;
				break;
			}
		}
		if (is_add && index != -1)
		{
			AddStockPlayer(index);
		}
		return index;
	}
}
