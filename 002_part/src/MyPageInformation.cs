/*
 * Badge count for the information icon: the number of entries in the untyped Info_array whose
 * is_read flag is false.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// マイページのインフォメーションアイコンの挙動を制御するスクリプト
/// </summary>
public class MyPageInformation : MyPageShortcutIcon {

	/// <summary>
	/// バッジに表示する数がおかしくないか確認するために実装
	/// </summary>
	protected override int GetNumber() {
		ArrayList infoArray = LDBManager.Instance.GetTable<LdbInformation>().Info_array;
		int infoNumber = 0;
		for (int i = 0; i < infoArray.Count; i++) {
			// Each element is cast to LdbInformation.Information; an element of another type
			// throws InvalidCastException.
			if (((LdbInformation.Information)infoArray[i]).is_read == false) {
				infoNumber++;
			}
		}
		return infoNumber;
	}
}
