/*
 * Holds the status array for one selection row, which the caller supplies through Init. It offers
 * range-checked get and set, and a step that cycles a status modulo a per-kind count. SaveSettings
 * writes the array back to LdbMyPlayer under the current kind.
 */
using UnityEngine;

public class UI_PSS_Genre_Setting_accessor : MonoBehaviour 
{
	/// <summary>
	/// Null until Init runs; every accessor below reads its Length, so Init must come first.
	/// </summary>
	private int[] stats;

	public LdbMyPlayer.E_PLAYER_SELECTION_KIND kind = LdbMyPlayer.E_PLAYER_SELECTION_KIND.NONE;

	//種類ごとの状態の数（押されるたびにこの数で循環する）
	private int[] stat_count = new int[] 
	{
		2,//0
		2,//1
		4,//2
		3,//3
		3,//4
	};

	// 現在の状態を返すプロパティ
	public int[] Stats{
		get{ return stats;}
	}

	public virtual void Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND _kind, int[] selected_status)
	{
		kind = _kind;
		stats = selected_status;
	}

	public void SaveSettings() {
		LdbMyPlayer ldb = LDBManager.Instance.GetTable<LdbMyPlayer>();
		ldb.SetPLayerSelectionSettings(kind, stats);
	}
	
	//該当index番目のstatusを返す
	protected LdbMyPlayer.E_PLAYER_SELECTION_STATUS GetStatus(int _index)
	{
		LdbMyPlayer.E_PLAYER_SELECTION_STATUS status = LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT;
		// An out-of-range index reads as NOT_SELECT, and SetStatus below ignores it.
		if (_index >= 0 && _index < stats.Length)
		{
			status = (LdbMyPlayer.E_PLAYER_SELECTION_STATUS)stats[_index];
		}
		return status;
	}
	
	//該当index番目のstatusを設定する
	protected void SetStatus(int _index, LdbMyPlayer.E_PLAYER_SELECTION_STATUS _status)
	{
		if (_index >= 0 && _index < stats.Length)
		{
			stats[_index] = (int)_status;
		}
	}

	//indexのステータスを次に進める（最後のを押すと最初に戻る NOT_SELECT→「降順」→「昇順」→NOT_SELECT）
	protected void ForwordStatus(int _index)
	{
		//範囲内かチェック
		if (kind > LdbMyPlayer.E_PLAYER_SELECTION_KIND.NONE && kind < LdbMyPlayer.E_PLAYER_SELECTION_KIND.MAX)
		{
			//状態の数で循環させる
			if (_index >= 0 && _index < stats.Length)
			{
				// The count is looked up by (int)kind; e.g. with a count of 4, statuses go 0, 1,
				// 2, 3 and then back to 0.
				stats[_index] = (stats[_index] + 1) % stat_count[(int)kind];
			}
		}
	}
}
