using UnityEngine;

public class PopupLeagueRank : MonoBehaviour
{
	/// <summary>
	/// 現順位オブジェクトに順位をセットする
	/// マスター値を渡すと、プレハブ側で自動で配置を調整して表示してくれる
	/// </summary>
	/// <remarks>
	/// 数字が10以上の場合は、数字が二桁になるのでそのままだと右寄せされる。
	/// わかりにくいので桁ごとに15ずらす。orz
	/// </remarks>
	/// <param name="num">現在の順位</param>
	void SetNumber(int num)
	{
		int digits;
		// Moves right 15 units per extra digit, e.g. 123 moves 30 units.
		for (digits = num; digits / 10 > 0; digits /= 10 )
		    transform.localPosition += new Vector3(15, 0, 0);

		GameObject obj = transform.Find("Number").gameObject;
		obj.SendMessage("SetNumber", num);
	}
}
