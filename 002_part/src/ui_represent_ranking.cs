/*
 * Ranking screen for the joined event, showing one page per phase up to the user's phase, or up to
 * the current phase when user_phase_id is -1. Awake sets numberOfTables and currentTableIndex from
 * that phase, and InitTourokuTables creates exactly that many pages for the base class to page
 * through. Tapping a detail button shows a connecting popup, waits for LdbFriend to report the
 * profile, then either shows a restriction message or changes to the profile screen.
 * connectingPopup is shared with OnDestroy, so a popup still open when the screen is destroyed
 * gets closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ui_represent_ranking : ui_represent_ranking_base {
    // ポップアップ通信の制御
    private GameObject connectingPopup = null;
    // Use this for initialization
    public override void Awake()
    {
        base.Awake();

        LdbRepresent lRep = LDBManager.Instance.GetTable<LdbRepresent>();

        // With no joined event both fields stay 0, so Start disables both buttons: min(0,1) is not
        // below 0, and max(-1,-1) is not above -1.
        if (lRep.JoinedEventId != -1)
        {
            int eventId = lRep.JoinedEventId;
            if (lRep.represent_datas[eventId].user_phase_id == -1)
            {
                // The last page is selected; for example phase_id 2 gives pages 0 to 2 with index
                // 2.
                currentTableIndex = lRep.represent_datas[eventId].phase_id;
                numberOfTables = lRep.represent_datas[eventId].phase_id + 1;
            }
            else
            {
                currentTableIndex = lRep.represent_datas[eventId].user_phase_id;
                numberOfTables = lRep.represent_datas[eventId].user_phase_id + 1;
            }
        }
    }

    public override void Start()
    {
        // StartCoroutine runs the table creation at once up to its first wait, so the pages exist
        // before base.Start sets the buttons.
        StartCoroutine(InitTourokuTables());
        base.Start();
    }

    // Update is called once per frame
    public override void Update ()
    { 
        base.Update();
	}

    private void OnDestroy()
    {
        // ポップアップを閉じる
        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }
    }

    IEnumerator InitTourokuTables()
    {
        // The base class never creates titleList, so it is created here before pages are added.
        if (titleList == null)
        {
            titleList = new List<GameObject>();
        }
        LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
        if (lr.JoinedEventId == -1)
        {
            yield break;
        }
        int event_id = lr.JoinedEventId;

        if (lr.represent_datas[event_id].user_phase_id == -1)
        {
            //順位（当日のall表示を先に作成する）
            for (int i = lr.represent_datas[event_id].phase_id; i > -1; i--)
            {
                GameObject tgtTable = null;
                string path;
                // The top panel is used only for the page with i 0, and only when the current
                // phase is the event's last phase. Every other page gets turn phase_id - i.
                if (lr.represent_datas[event_id].phase_id == lr.represent_datas[event_id].phases.Length - 1 && i == 0)
                {
                    path = "Prefabs/UI_Parts/EventTop/Represent/RepresentRankingContentsTop";
                    tgtTable = NGUITools.AddChild(contentsParent, Resources.Load(path) as GameObject);
                }
                else
                {
                    path = "Prefabs/UI_Parts/EventTop/Represent/RepresentRankingContents";
                    tgtTable = NGUITools.AddChild(contentsParent, Resources.Load(path) as GameObject);
                    RepresentRankingContents tgtContents = tgtTable.GetComponent<RepresentRankingContents>();
                    if (tgtContents != null)
                    {
                        int current_turn = lr.represent_datas[event_id].phase_id - i;
                        tgtContents.init(current_turn, TouchDetailButton);
                    }
                }
                titleList.Add(tgtTable);
                // 位置調整
                var temp = tgtTable.transform;
                Vector3 localPosition = temp.localPosition;
                // Pages are added from i = phase_id down to 0. For phase_id 2, titleList holds x
                // -1280 (turn 0), x -640 (turn 1) and x 0, so currentTableIndex 2 points at the
                // page at x 0.
                localPosition.x = -offsetBetweenTables * i;
                localPosition.z = 0.0f;
                temp.localPosition = localPosition;

                // Every page except i 0, the last one added, is lifted 10000 units while the
                // opening animation plays.
                if (i != 0)
                {
                    //アニメーション終了後邪魔なので移動させておく
                    tgtTable.transform.localPosition += new Vector3(0.0f, 10000.0f, 0.0f);
                }
            }
        }
        else
        {
            //順位（当日以外は最新のidを取得する
            for (int i = lr.represent_datas[event_id].user_phase_id; i > -1; i--)
            {
                GameObject tgtTable = null;
                string path;
                // Outside the current day the top panel is never used, and the turn is counted
                // from user_phase_id.
                path = "Prefabs/UI_Parts/EventTop/Represent/RepresentRankingContents";
                tgtTable = NGUITools.AddChild(contentsParent, Resources.Load(path) as GameObject);
                RepresentRankingContents tgtContents = tgtTable.GetComponent<RepresentRankingContents>();
                if (tgtContents != null)
                {
                    int current_turn = lr.represent_datas[event_id].user_phase_id - i;
                    tgtContents.init(current_turn, TouchDetailButton);
                }
                titleList.Add(tgtTable);
                // 位置調整
                var temp = tgtTable.transform;
                Vector3 localPosition = temp.localPosition;
                localPosition.x = -offsetBetweenTables * i;
                localPosition.z = 0.0f;
                temp.localPosition = localPosition;

                if (i != 0)
                {
                    //アニメーション終了後邪魔なので移動させておく
                    tgtTable.transform.localPosition += new Vector3(0.0f, 10000.0f, 0.0f);
                }
            }

        }

        yield return new WaitForSeconds(0.6f);
        //アニメーション終了後邪魔なので移動させる
        for (int i = titleList.Count - 1; i >= 0; i--)
        {
            // Every entry except the last, which is the page that was never lifted, is lowered by
            // the same 10000 units. This restores the positions set above.
            if (i != titleList.Count - 1)
            {
                //アニメーション終了後邪魔なので移動させておく
                titleList[i].transform.localPosition -= new Vector3(0.0f, 10000.0f, 0.0f);
            }
        }
    }
    // 周囲タッチ：プロフ詳細ボタン処理
    public void TouchDetailButton(int user_id)
    {
        // Taps are ignored while a sequence change is running.
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        StartCoroutine(waitGetManagerProfile(user_id));
    }

    private System.Collections.IEnumerator waitGetManagerProfile(int user_id)
    {
        // 通信中はポップアップ表示
        if (connectingPopup == null)
        {
            // The connecting popup is opened only when none is showing, so repeated taps do not
            // stack popups.
            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase(
                "ui_popup_connecting",
                new Vector3(0, 0, transform.localPosition.z - 10),
                this
            );
        }

        LdbFriend lFriend = LDBManager.Instance.GetTable<LdbFriend>();

        bool is_finished = false;

        // The handler replaces any earlier one, and the loop below checks the flag once per frame
        // until GetManagerProfile reports completion.
        lFriend.onGetManagerProfileFinish = () =>
        {
            is_finished = true;
        };

        lFriend.GetManagerProfile(user_id);

        while (is_finished == false) { yield return null; }


        // ポップアップを閉じる
        if (connectingPopup != null)
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }

        // When the profile is not browsable, a message popup is shown and the screen stays as it
        // is.
        if (!lFriend.manager_profile.browsable)
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                "ui_popup_message",
                new Vector3(0, 0, transform.localPosition.z - 10),
                this
            );
            popup.GetComponent<ui_popup_message>().SetTitle("閲覧制限");
            popup.GetComponent<ui_popup_message>().message.text = "ユーザーの設定により、\n監督プロフィールを閲覧できなくなっております。";
            popup.GetComponent<ResizePopup>().SizeToFit();
            yield break;
        }

        // The target id is set before the sequence change so that the profile screen can read it.
        seq_manager_profile.TargetUserId = user_id;
        ChangeSequence("ui_manager_profile", false);
    }
}
