/*
 * Slides the reward table of the previous league off screen and the new league's table on, then
 * rebuilds the panel for the new league. The base effect runs first and the panel's own table is
 * hidden. Two temporary tables are created on the panel's position and the other side of the
 * screen, and both slide for moveTime seconds. Afterward _initContents runs for after_league_id,
 * the temporaries are destroyed, up_down_status is reset to 0, and ReMatchEffect starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeagueRewardChangeEffect : LeagueTopEffect
{
    public GameObject rewardParent;
    public float moveTime;

    public void Action()
    {
        StartCoroutine("_action");
    }

    IEnumerator _action()
    {
        yield return StartCoroutine(base._action());

        LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
        LeaguePanelManager panelMgr = GetComponent<LeaguePanelManager>();
        panelMgr.Reward.SetActive(false);
        GameObject curReward = NGUITools.AddChild(rewardParent, panelMgr.rewardPrefab);
        LeagueRewardTable lrt = curReward.GetComponent<LeagueRewardTable>();


        // 前の報酬を立ったリーグ報酬だった場合、ポイント報酬に変更
        if (ldbLeague2.before_league_id > ldbLeague2.top_league)
        {

            lrt.Init(ldbLeague2.before_league_id, false);
            for (int i = 0; i < ldbLeague2.rewards[ldbLeague2.before_league_id - 1].Length; ++i)
            {
                lrt.ShowGetStamp(i);
            }

        }
        else
        {
            lrt.Init(ldbLeague2.before_league_id, true);
        }

        lrt.HideHeaderTab();
        curReward.transform.position = new Vector3(panelMgr.Reward.transform.position.x, panelMgr.Reward.transform.position.y, curReward.transform.position.z);
        while (!lrt.IsInitialized)
        {
            yield return null;
        }
        lrt.SetCollider(false);

        GameObject nextReward = NGUITools.AddChild(rewardParent, panelMgr.rewardPrefab);
        lrt = nextReward.GetComponent<LeagueRewardTable>();
        lrt.Init(ldbLeague2.after_league_id, true);
        lrt.HideHeaderTab();
        nextReward.transform.position = new Vector3(panelMgr.Reward.transform.position.x, panelMgr.Reward.transform.position.y, nextReward.transform.position.z);
        // Promotion (status 1) brings the new table in from the right and pushes the old one out
        // to the left; any other status slides them the opposite way.
        nextReward.transform.localPosition = new Vector3(ldbLeague2.up_down_status == 1 ? UiConfig.SCREEN_WIDTH : -UiConfig.SCREEN_WIDTH, nextReward.transform.localPosition.y, nextReward.transform.localPosition.z);
        while (!lrt.IsInitialized)
        {
            yield return null;
        }
        lrt.SetCollider(false);

        waitTime = 0.2f;
        yield return StartCoroutine(_wait());

        SoundManager.Instance.PlaySE(SoundManager.SeId.ChangePage);
        if (ldbLeague2.up_down_status == 1)
        {
            iTween.MoveTo(curReward, iTween.Hash("time", moveTime, "x", -UiConfig.SCREEN_WIDTH, "islocal", true));
            iTween.MoveTo(nextReward, iTween.Hash("time", moveTime, "x", 0, "islocal", true));
        }
        else
        {
            iTween.MoveTo(curReward, iTween.Hash("time", moveTime, "x", UiConfig.SCREEN_WIDTH, "islocal", true));
            iTween.MoveTo(nextReward, iTween.Hash("time", moveTime, "x", 0, "islocal", true));
        }
        waitTime = moveTime;
        yield return StartCoroutine(_wait());

        waitTime = 0.2f;
        yield return StartCoroutine(_wait());

        StartCoroutine(panelMgr._initContents(ldbLeague2.after_league_id, false));

        GameObject.Destroy(curReward);
        GameObject.Destroy(nextReward);

        // Resetting the status stops _checkEffect from choosing this effect again when
        // ReMatchEffect's onFinish calls back.
        ldbLeague2.up_down_status = 0;
        GetComponent<ReMatchEffect>().Action();
    }

    void Skip()
    {
        // Ignored after a skip or while the guideline is hidden. Setting moveTime to 0 makes any
        // slide that has not started yet finish instantly.
        if (isSkipped || !efGuideline.activeSelf)
        {
            return;
        }

        base.Skip();
        moveTime = 0;
    }
}
