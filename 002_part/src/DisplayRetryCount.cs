/*
 * Shows the retry count from the user table on a DisplayNumber: continue tickets when above 0,
 * otherwise golden balls when above 0, otherwise 0.
 */
using UnityEngine;

public class DisplayRetryCount : DisplayNumber
{
	void Start()
	{
        Reset();
	}

    public void Reset()
    {
        // 残り数に合わせて初期化
        SetNumber(GetCount());
    }

    /// <summary>
    /// Recomputes from the table, not from the shown digits, so repeated calls show the same value:
    /// 3 tickets show 2 each time.
    /// </summary>
    public void Reduce()
    {
        // 消費する
        SetNumber(Mathf.Max(GetCount() - 1, 0));
    }

    private int GetCount()
    {
        int count = 0;

        if (LDBManager.Instance)
        {
            LdbUser userTable = LDBManager.Instance.GetTable<LdbUser>();

            // ゴールデンボール・コンティニュー券が取得できない場合は 0 を表示
            if (userTable.Continue_ticket > 0)
            {
                // コンティニュー券
                count = userTable.Continue_ticket;
            }
            else if (userTable.Golden_ball > 0)
            { 
                // ゴールデンボール
                count = userTable.Golden_ball;
            }
        }

        return count;
    }

}
