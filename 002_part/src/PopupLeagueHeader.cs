using UnityEngine;

/// <summary>
/// Admin UI用の説明ヘッダーメッセージ
/// </summary>
public class PopupLeagueHeader : PopupLeague
{
	/// <summary>
	/// 最初のフレーム更新の前に処理を行う
	/// </summary>
	/// <remarks>
	/// popupTitle　の下に配置
	/// </remarks>
	void Start()
	{
		// Places the header 100 units below the title, the opposite direction to the other panels.
		shiftAmount = new Vector3(0, -100, 0);//サイズ420
		this.SetPosition();
	}
	
}
