/*
 * Shows a rank badge. Awake hides both the Top and 2-16 variants; SetRanking then turns on one of
 * them and fills in the number. SetUserColor swaps the background sprite of the 2-16 variant.
 */
using UnityEngine;

/// <summary>
/// ランキングオブジェクトに順位を表示する
/// </summary>
public class WeekdayRanking : MonoBehaviour
{
	private GameObject top;
	private GameObject notTopRank;
	private GameObject iObject;

	public float shiftAmount = 20;
	
	/// <summary>
	/// スクリプトが有効になった時の処理
	/// 最初に「現順位」オブジェクトを探す
	/// </summary>
	private void Awake()
	{
		top = transform.Find("Top").gameObject;
		top.SetActive(false);
		notTopRank = transform.Find("2-16").gameObject;
		notTopRank.SetActive(false);
		// Cached so SetRanking can nudge it for two-digit ranks.
		iObject = notTopRank.transform.Find("i").gameObject;
	}

	/// <summary>
	/// ランキングを表示
	/// </summary>
	/// <remarks>
	/// 順位が1の場合は、オブジェクトを変える。
	/// それ以外の場合は２桁の表示に対してのみ、表示オブジェクトを調整
	/// </remarks>
	/// <param name="rank">表示する順位</param>
	private void SetRanking(int rank)
	{
		if (rank == 1)
		{
			top.SetActive(true);
			notTopRank.SetActive(false);
		}
		else
		{
			top.SetActive(false);
			notTopRank.SetActive(true);
			UISprite backGround = notTopRank.transform.Find("BackGround").GetComponent<UISprite>();
			GameObject displayRanking = notTopRank.transform.Find("DisplayRanking").gameObject;

			displayRanking.SendMessage("SetNumber", rank);
			// The background sprite splits at 9: ranks 2-8 use one sprite, and 9 or above use the
			// other.
			backGround.spriteName = rank >= 9 ? "league_icon_rank9-16" : "league_icon_rank2-8";
			// Shifts apply to ranks 10 and above and add to the current position. Calling
			// SetRanking twice with 12 moves the number 20 right.
			if(rank > 9){
				displayRanking.transform.localPosition += new Vector3(10, 0, 0);
				iObject.transform.localPosition += new Vector3(5, 0, 0);
			}
		}
	}

	/// <summary>
	/// 色を付ける
	/// </summary>
	/// <remarks>
	/// 白くなる
	/// </remarks>
	private void SetUserColor()
	{
		UISprite backGround = notTopRank.transform.Find("BackGround").GetComponent<UISprite>();
		// Overwrites the sprite SetRanking chose, so it must run after SetRanking to stick.
		backGround.spriteName = "league_icon_rank-user";
	}

}
