/*
 * Keeps the status array for the selection row named by the inspector-set kind. It loads the array
 * from LdbMyPlayer in Awake and writes it back in SaveSettings. It offers range-checked get and
 * set, and a step that cycles a status modulo a per-kind count taken from stat_count.
 */
using UnityEngine;

public class UI_PSS_Setting_accessor : MonoBehaviour 
{
	private int[] stats;

	public LdbMyPlayer.E_PLAYER_SELECTION_KIND kind = LdbMyPlayer.E_PLAYER_SELECTION_KIND.NONE;

	//種類ごとの状態の数（押されるたびにこの数で循環する）
	private int[] stat_count = new int[] 
	{
		2,//0
		2,//1
		-1,//2
		-1,//3
		-1,//4
		-1,//5
		-1,//6
		2,//7
	};

	protected virtual void Awake ()
	{
		LdbMyPlayer ldb = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// kind must already hold its serialized value here, because it picks which saved array is
		// loaded.
		stats = ldb.GetPLayerSelectionSettings(kind);
	}

	public void SaveSettings() {
		LdbMyPlayer ldb = LDBManager.Instance.GetTable<LdbMyPlayer>();
		ldb.SetPLayerSelectionSettings(kind, stats);
	}
	
	//該当index番目のstatusを返す
	protected LdbMyPlayer.E_PLAYER_SELECTION_STATUS GetStatus(int _index)
	{
		LdbMyPlayer.E_PLAYER_SELECTION_STATUS status = LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT;
		// An out-of-range index reads as NOT_SELECT, so callers may probe past the end.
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

	//indexのステータスを次に進める（最後のを押すと最初に戻る）
	protected void ForwordStatus(int _index)
	{
		//範囲内かチェック
		if (kind > LdbMyPlayer.E_PLAYER_SELECTION_KIND.NONE && kind < LdbMyPlayer.E_PLAYER_SELECTION_KIND.MAX)
		{
			//状態の数で循環させる
			if (_index >= 0 && _index < stats.Length)
			{
				// With a count of 2 a status toggles 0, 1, 0. For kinds whose count is -1 the
				// result is always 0, since any integer modulo -1 is 0.
				stats[_index] = (stats[_index] + 1) % stat_count[(int)kind];
			}
		}
	}
}
