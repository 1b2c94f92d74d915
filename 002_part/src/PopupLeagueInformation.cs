/*
 * Popup that, on start, adds an early-week or a weekday league info prefab as its child, chosen by
 * whether last week's result is above 0. A tap closes it, and only a tap-driven close makes
 * OnDestroy send OnPopupClose to target. OpenSNSPopup opens a posting popup in front of it and,
 * once posting finishes, disables the Twitter and Facebook buttons.
 */
using UnityEngine;

public class PopupLeagueInformation : SeqPopup
{
    public GameObject target;		// OnPopupCloseを送信するオブジェクト
    private bool isTouched = false;

    private GameObject postPopup;

    protected override void Start()
    {
        base.Start();

        ShowPopup();
    }

    private bool isNewWeek()
    {
        LdbLeagueInfo leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();
        int lastWeekResult = leagueInfo.Last_week_result;
        // Any positive result counts as a new week; 0 or below uses the weekday prefab.
        return lastWeekResult > 0;
    }

    private void ShowPopup()
    {
        GameObject prefab = null;
        if (isNewWeek())
        {   // 新規リーグで最初に入る
            prefab = Resources.Load("Prefabs/UI_Popup/ui_popup_league_earlyweek") as GameObject;
        }
        else
        {
            prefab = Resources.Load("Prefabs/UI_Popup/ui_popup_league_weekday") as GameObject;
        }

        NGUITools.AddChild(this.gameObject, prefab);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // A close by any other means leaves target unnotified; a target without an OnPopupClose
        // handler is allowed.
        if (isTouched && target != null)
        {
            target.SendMessage("OnPopupClose", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnClick()
    {
        isTouched = true;
        Close();
    }

    public void OpenSNSPopup(ui_popup_posting.SnsType snsType, int newLeague)
    {
        postPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_posting",
                                     new Vector3(0f, 0f, -30f),
                                     this);

        postPopup.GetComponent<ui_popup_posting>().onPostingFinished = ReturnFromPosting;

        LdbLeagueInfo leagueInfo = LDBManager.Instance.GetTable<LdbLeagueInfo>();
        int lastWeekResult = leagueInfo.Last_week_result;
        // A last week result of exactly 4 marks the post as a top league one.
        bool isTopLeague = (lastWeekResult == 4);

        postPopup.GetComponent<ui_popup_posting>().InitLeagueRankup(snsType, newLeague, isTopLeague);
    }

    void ReturnFromPosting()
    {
        // Both buttons are looked up by name in the scene when posting finishes.
        GameObject.Find("TwitterButton").GetComponent<UIButton>().isEnabled = false;
        GameObject.Find("FacebookButton").GetComponent<UIButton>().isEnabled = false;
    }
}
