/*
 * Shows a bonus point number by handing it unchanged to DisplayNumber.SetNumber.
 */
using UnityEngine;

public class DisplayBonusNumber : DisplayNumber {
	//ボーナスポイントの数字だけ表示する処理
	public void SetBonusNumber(int n){
		base.SetNumber(n);
	}
}
