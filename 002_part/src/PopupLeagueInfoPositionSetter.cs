using UnityEngine;

/// <summary>
/// リーグTopの「回数報酬チェック」部分のスクリプト PopupLeagueInfoPositionSetter.cs
/// </summary>
/// <remarks>
/// 回数報酬部分をポップアップの表示位置を設定する
/// Admin、ポップアップ用共に<see cref="PopupLeague"/>を継承する
/// </remarks>
public class PopupLeagueInfoPositionSetter : PopupLeague
{
	/// <summary>
	/// 最初のフレーム更新の前に処理を行う
	/// </summary>
	/// <remarks>
	/// <see cref="PopupLeague.SetPosition"/>で表示位置を設定する
	/// </remarks>
	private void Start()
	{
		// Sits 100 units from the title position.
		shiftAmount = new Vector3(0, 100, 0);//popupTitle  =120;
		SetPosition();
	}

}
