/*
 * Fills the visible slots of a scroll selector with uniform textures. UpdateObject refreshes one
 * slot and UpdateObjectAll refreshes every slot; each stores the color and then starts a coroutine
 * that waits one frame before applying textures. Slot i shows the entry at (selection + i - 2), so
 * slot 2 shows the selection itself. Color 8 takes its entries from the user's EX uniform id list,
 * wrapping at the ends; any other color passes its number through roundSelectNumber.
 * UpdateObjectAll also shows or hides the flick controls.
 */
using System.Collections;

using UnityEngine;

public class UniformScrollSelector : ScrollSelector
{
	/// <summary>
	/// Color value that switches both coroutines from numbered uniforms to the user's EX uniform id
	/// list.
	/// </summary>
	private const int UNIFORM_COLOR_EX = 8;

	private int color;
	private int index;

	// 色、番号を設定
	public override void UpdateObject(int _color, int _index)
	{
		// Stored in fields because the coroutine is started by name and reads them one frame
		// later.
		color = _color;
		index = _index;
		StartCoroutine("_updateObject");
	}

	private IEnumerator _updateObject()
	{
		yield return null;

		var pmtm = this.GetComponent<PlayerModelTextureManager>();
		var uniformPlayerId = clubEditSelectPopup.clubEditTop.UniformPlayerId;
		var uo = objectList[index].GetComponent<UniformObject>();
		int number;
		// For EX, the slot index is relative to selectIndex inside ExUniformIds rather than to
		// selectNumber.
		if (color == UNIFORM_COLOR_EX) {
			// EXを表示
			number = selectIndex + index - 2;
			var ldbUser = LDBManager.Instance.GetTable<LdbUser>();
			// With only one EX id, every slot shows that id.
			if (ldbUser.ExUniformIds.Length == 1) {
				number = 0;
			}
			// Wraps a single step past either end. With 3 ids and selectIndex 0, slot 0 gives -2 +
			// 3 = 1; with selectIndex 2, slot 4 gives 4 - 3 = 1.
			if (number < 0) {
				number += ldbUser.ExUniformIds.Length;
			} else if (number >= ldbUser.ExUniformIds.Length) {
				number -= ldbUser.ExUniformIds.Length;
			}
			if (uo != null) {
				uo.SetUniform(pmtm, uniformPlayerId, ldbUser.ExUniformIds[number], color);
			}
		} else {
			number = roundSelectNumber(selectNumber + index - 2);
			if (uo != null) {
				uo.SetUniform(pmtm, uniformPlayerId, number, color);
			}
		}

		// アセットバンドル画像のアンロード処理
		Resources.UnloadUnusedAssets();

		// Sets the flag inherited from ScrollSelector once this slot has been textured.
		updateObjectFinish = true;
	}

	// 表示されているユニフォームを対象に色、番号を設定
	public override void UpdateObjectAll(int _color)
	{
		// On a switch into EX from another color, the current normal selection is saved so
		// _updateObjectAll can restore it when leaving EX.
		if (color != _color && _color == UNIFORM_COLOR_EX) {
			preSelectNumber = selectNumber;
		}
		color = _color;
		StartCoroutine("_updateObjectAll");
	}

	private IEnumerator _updateObjectAll()
	{
		var lu = LDBManager.Instance.GetTable<LdbUser>();
		if (color == UNIFORM_COLOR_EX) {
			// Once any non-EX color has been recorded, entering EX selects the first EX id.
			// selectNumber keeps its last two digits, so an id of 3012 gives 12.
			if (preSelectColor != -1) {
				selectNumber = lu.ExUniformIds[0] % 100;
				selectIndex = 0;
			}
		} else {
			// Restores the saved selection once, then clears it to -1 so later color changes keep
			// the current number.
			if (preSelectNumber != -1) {
				selectNumber = roundSelectNumber(preSelectNumber);
				preSelectNumber = -1;
			}
			// Records the last non-EX color. Its not being -1 is what lets the EX branch above
			// reset the selection.
			preSelectColor = color;
		}

		yield return null;

		var pmtm = this.GetComponent<PlayerModelTextureManager>();
		var uniformPlayerId = clubEditSelectPopup.clubEditTop.UniformPlayerId;
		for (int i = 0; i < objectList.Count; i++) {
			int number;
			var uo = objectList[i].GetComponent<UniformObject>();
			if (color == UNIFORM_COLOR_EX) {
				number = selectIndex + i - 2;
				if (lu.ExUniformIds.Length == 1) {
					number = 0;
				}
				if (number < 0) {
					number += lu.ExUniformIds.Length;
				} else if (number >= lu.ExUniformIds.Length) {
					number -= lu.ExUniformIds.Length;
				}
				if (uo != null) {
					uo.SetUniform(pmtm, uniformPlayerId, lu.ExUniformIds[number], color);
				}
			} else {
				number = roundSelectNumber(selectNumber + i - 2);
				if (uo != null) {
					uo.SetUniform(pmtm, uniformPlayerId, number, color);
				}
			}
		}

		// アセットバンドル画像のアンロード処理
		Resources.UnloadUnusedAssets();
		
		// Flicks are shown unless EX has at most one id, in which case there is nothing to scroll
		// to.
		if (color != UNIFORM_COLOR_EX || lu.ExUniformIds.Length > 1) {
			for (int i = 0; i < flicks.Length; i++) {
				flicks[i].SetActive(true);
			}
		}
		Reset();
		
		// After Reset, with at most one EX id, every flick except one sitting at local x = 0 and y
		// = 0 is hidden again.
		if (color == UNIFORM_COLOR_EX && lu.ExUniformIds.Length <= 1) {
			for (int i = 0; i < flicks.Length; i++) {
				Vector3 pos = flicks[i].transform.localPosition;
				if (pos.x == 0.0f && flicks[i].transform.localPosition.y == 0.0f) {
					continue;
				}
				flicks[i].SetActive(false);
			}
		}
	}
}
