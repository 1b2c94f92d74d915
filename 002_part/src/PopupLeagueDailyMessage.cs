/*
 * Moves the label 100 units via the PopupLeague base, then writes the days-remaining text from
 * Dayofweek.
 */
using UnityEngine;

/// <summary>
/// リーグ戦あと何日かを表示するメッセージのスクリプト
/// </summary>
public class PopupLeagueDailyMessage : PopupLeague
{
    private void Start()
    {
        shiftAmount = new Vector3(0, 100, 0);    // popupTitle  =120;
        SetPosition();

        SetContents();
    }

    // メッセージを表示
    private void SetContents()
    {
        UILabel label = gameObject.GetComponent<UILabel>();

        LdbLeagueInfo leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();
        int dayOfWeek = leagueInfo.Dayofweek;
        // Days 0-3 show 5 - d days left (0 → 5, 3 → 2); day 4 is the final day; day 6 shows 1 and
        // day 5 shows 2.
        if ( dayOfWeek > 4 )
            label.text = "入れ替え戦はあと" + (dayOfWeek == 6 ? "1" : "2") + "日!";
        else if ( dayOfWeek == 4 )
            label.text = "本日はリーグ戦最終日!";
        else
            label.text = "リーグ戦はあと" + (5 - dayOfWeek) + "日!";
    }
}
