/*
 * Compares today's rank with yesterday's from the league table. It shows either the Up or the Down
 * child with the size of the change.
 */
using UnityEngine;

/// <summary>
/// 昇格状態の表示
/// </summary>
/// <remarks>
/// 昇格状態を表示するスクリプト
/// 今の順位userRankと昨日の順位preRankの差から、
/// userRank-preRank<0（上がったとき）「Up」オブジェクトに差を表示
/// userRank-preRank>0（下がったとき）「Down」オブジェクトに差を表示
/// userRank-preRank=0（変化していないとき）「Up」オブジェクトを順位なしで表示
/// </remarks>
public class PopupLeagueUpDown : MonoBehaviour
{
	/// <summary>
	/// 最初のフレーム更新の前に処理を行う
	/// </summary>
	/// <remarks>
	/// 初期化
	/// </remarks>
	private void Start()
	{
		Initialize();
	}

	/// <summary>
	/// スクリプト変数の初期化
	/// </summary>
	/// <remarks>
	/// 順位の差を見て、上がったとき・下がったとき・変化しないとき表示方法を変える
	/// </remarks>
	private void Initialize()
	{
        LdbLeagueInfo leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();
        int preRank = leagueInfo.My_rank_y;
        int userRank = leagueInfo.My_rank;
		// A lower rank number is better, so a negative difference means the user rose. Example:
		// yesterday 7, today 4 gives -3, and Up shows 3.
		int rankDifference = userRank - preRank;
		
		GameObject rank = null;
		GameObject down = transform.Find("Down").gameObject;
		GameObject up   = transform.Find("Up").gameObject;

		if (rankDifference < 0)
		{
			up.SetActive(true);
			down.SetActive(false);
			rank = up;
		}
		else if (rankDifference > 0)
		{
			up.SetActive(false);
			down.SetActive(true);
			rank = down;
		}
		else
		{
			// With no change, Up is shown with its Rank child hidden, and no number is sent.
			up.SetActive(true);
			down.SetActive(false);
			transform.Find("Up").Find("Rank").gameObject.SetActive(false);
		}

		if (rank != null)
		{
			// The number is sent as a positive value in both directions.
			rank.transform.Find("Rank").gameObject.SendMessage("SetNumber", rankDifference >= 0 ? rankDifference : -rankDifference);
		}
	}
}
