using UnityEngine;

/// <summary>
/// 選手一覧パネルの基底
/// </summary>
public class TeamPanelBase : MonoBehaviour
{
	/// <summary>
	/// アイコンの表示状態
	/// </summary>
	public enum E_DISP_STATUS
	{
		SHOW,				// 通常表示
		SHOW_WITH_MASK,		// マスク付き(デッキ登録済み)
		SHOW_CANNOT_REGIST,	// 登録ポイント不足
		SHOW_STUDYING,		// 留学中
		SHOW_ONLY_PANEL,	// パネルのみ
	}

	/// <summary>
	/// 一覧に並べる選手一人分
	/// </summary>
	public struct PlayerInfo
	{
		public E_DISP_STATUS status;
		public LdbMyPlayer.MyPlayer player;
		public int position;
		public LdbMyPlayer.PLAYER_AT player_at;
	}
}
