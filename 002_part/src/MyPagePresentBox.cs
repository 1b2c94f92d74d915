using UnityEngine;

/// <summary>
/// マイページのプレゼントBOXアイコンの機能を制御するスクリプト
/// </summary>
public class MyPagePresentBox : MyPageShortcutIcon {

	/// <summary>
	/// バッジに表示する数がおかしくないか確認するために実装
	/// </summary>
	protected override int GetNumber() {
		// The server count is used as it is, with no filtering.
		return LDBManager.Instance.GetTable<LdbPresent>().Present_num;
	}
}
