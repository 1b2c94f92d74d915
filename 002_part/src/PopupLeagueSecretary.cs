/*
 * Has the secretary speak one of fourteen fixed messages, chosen from the league day and the
 * user's rank. ShowSecretaryGuide queues ShowMessage and then Finalize, and starts the tutorial.
 * GetText builds the index as a day block plus an offset. Weekday blocks add a rank offset of 0-2;
 * weekend blocks add an offset of 0-3 from the up/down status and the border.
 */
using UnityEngine;

/// <summary>
/// リーグ秘書イベントスクリプト
/// 秘書が口頭でリーグ順位情報に表示されているメッセージを説明します
/// </summary>
/// <remarks>
/// 5日間
/// </remarks>
public class PopupLeagueSecretary : MonoBehaviour
{
    /// <summary>
    /// Four blocks: 0-2 for days 0-2, 3-5 for days 3-4, 6-9 for day 5, and 10-13 for day 6. Inside
    /// each weekday block the order is top, promotion zone, relegation zone.
    /// </summary>
    private string[] message = new string[]{
                                            "[000000]現在リーグ[ff0000]首位[000000]です!\nこのまま突っ走りましょう!",
		                                    "[000000]現在[ff0000]昇格圏[000000]です!\nさらに上位を目指しましょう!",
		                                    "[000000]現在[ff0000]降格圏[000000]です…。\nなんとか8位以内に入りましょう!",
		                                    "[000000]現在リーグ[ff0000]首位[000000]です!\nこのまま逃げ切りましょう!",
		                                    "[000000]現在[ff0000]昇格圏[000000]です!\nこのまま昇格圏をキープしましょう!",
		                                    "[000000]現在[ff0000]降格圏[000000]です…。\n最後まであきらめずに\n昇格圏を目指しましょう!",
		                                    "[ff0000]入替戦1日目[000000]です。\n現在は[ff0000]昇格圏[000000]にいます!\nこのまま昇格圏をキープしましょう!",
		                                    "[ff0000]入替戦1日目[000000]です。\n現在は[ff0000]残留圏[000000]にいます!\nなんとか昇格圏を目指したいですね!",
		                                    "[ff0000]入替戦1日目[000000]です。\n現在は[ff0000]残留圏[000000]にいます!\n降格だけは阻止しましょう!",
		                                    "[ff0000]入替戦1日目[000000]です。\n現在、[ff0000]降格圏[000000]です…。\nなんとしても降格圏を脱出しましょう!!",
		                                    "[ff0000]入替戦2日目[000000]です。\n現在は[ff0000]昇格圏[000000]にいます!\nこのまま昇格圏をキープしましょう!",
		                                    "[ff0000]入替戦2日目[000000]です。\n現在は[ff0000]残留圏[000000]にいます!\nなんとか昇格圏をめざしたいですね!",
		                                    "[ff0000]入替戦2日目[000000]です。\n現在は[ff0000]残留圏[000000]にいます!\n降格だけは阻止しましょう!",
		                                    "[ff0000]入替戦2日目[000000]です。\n現在、[ff0000]降格圏[000000]です…\nなんとしても降格圏を脱出しましょう!!",
    };

	private void ShowSecretaryGuide()
	{
		TutorialManager.AddMethodOnClick(ShowMessage);
		TutorialManager.AddMethodOnClick(Finalize);
		TutorialManager.StartTutorial();
	}

	/// <summary>
	/// 秘書の口頭説明
	/// </summary>
	private void ShowMessage()
	{
		string text = GetText();
        TutorialManager.ShowTheSmallSecretarySayingThat(text);
	}

	/// <summary>
	/// 秘書の口頭説明の終了
	/// </summary>
	private void Finalize()
	{
		// Second queued step: removes the secretary and the gray overlay.
		TutorialManager.HideSecretary();
		TutorialManager.HideGrayout();
	}
	
	/// <summary>
	/// メッセージを取得
	/// </summary>
	/// <returns> メッセージ </returns>
	private string GetText()
	{
		// Example: day 5, Updown_status 1, rank 3, border 4 gives 6 + 0 = 6. Day 6 with status 0
		// and rank past the border gives 10 + 3 = 13. Day values above 6 land in the 3-5 block,
		// and values below 3 land in the 0-2 block.
		int indexOfMessage = 0;
        LdbLeagueInfo leagues = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		int dayOfWeek = leagues.Dayofweek;
        if (dayOfWeek == 6) // 昇格か否か
        {
            indexOfMessage += 10;
            indexOfMessage += WeekendIndexOffset();
        }
        else if (dayOfWeek == 5)
        {
            indexOfMessage += 6;
            indexOfMessage += WeekendIndexOffset();
        }
        else if (dayOfWeek > 2)
        {
            indexOfMessage += 3;
            indexOfMessage += WeekdayIndexOffset();
        }
        else
        {
            indexOfMessage += WeekdayIndexOffset();
        }

		return message[indexOfMessage];
	}

	/// <summary>
	/// 平日の場合の開始インデックスを計算
	/// </summary>
	/// <returns> 開始インデックス </returns>
	private int WeekdayIndexOffset()
	{
        LdbLeagueInfo leagues = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		int rank = leagues.My_rank;
		// Rank 1 gives 0, any other rank below 9 (including 0) gives 1, and 9 or above gives 2.
		if (rank == 1)
		{
			return 0;
		}
		else if (rank < 9)
		{
			return 1;
		}
		else
		{
			return 2;
		}
	}
	
	/// <summary>
	/// 休日の場合の開始インデックスを計算
	/// </summary>
	/// <returns> 開始インデックス </returns>
	private int WeekendIndexOffset()
	{
        LdbLeagueInfo leagues = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		int upStatus = leagues.Updown_status;
		bool userIsUpgradeCandidate = upStatus == 1;

		// With status 1, returns 0 when rank is within the border and 1 otherwise. With any other
		// status, returns 3 when rank is past the border and 2 otherwise. Both sub-checks read
		// My_rank and Updown_border from the table again.
		if (userIsUpgradeCandidate)
		{
			if (UserIsPossibleToUpgrade())
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
		else
		{
			if (UserIsPossibleToDowngrade())
			{
				return 3;
			}
			else
			{
				return 2;
			}
		}
	}
	
	/// <summary>
	/// ユーザーの昇格の可能性
	/// </summary>
	/// <returns> true:可能性大 / false:可能性小</returns>
	private bool UserIsPossibleToUpgrade()
	{
        LdbLeagueInfo leagues = LDBManager.Instance.GetTable<LdbLeagueInfo>();
        int rank = leagues.My_rank;
		int border = leagues.Updown_border;
		return rank <= border;
	}
	
	/// <summary>
	/// ユーザーの降格の可能性
	/// </summary>
	/// <returns> true:可能性大 / false:可能性小</returns>
	private bool UserIsPossibleToDowngrade()
	{
        LdbLeagueInfo leagues = LDBManager.Instance.GetTable<LdbLeagueInfo>();
        int rank = leagues.My_rank;
		int border = leagues.Updown_border;
		return rank > border;
	}
}
