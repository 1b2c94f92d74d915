/*
 * Builds the list of reward cells for one league, or for ranking point rewards, then sizes the
 * background to fit. Both Init methods start _createReward. That coroutine clears old cells,
 * creates one LeagueRewardObject per reward into rewardList, repositions the grid and measures
 * bounds a frame later. IsInitialized and Size are meaningful only once it finishes. The stamp,
 * highlight and collider methods act on rewardList, so they do nothing before cells exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeagueRewardTable : MonoBehaviour
{
    public UISprite baseSprite;
    public UISprite headerSprite;
    public UILabel headerLabel;
    public GameObject leagueRewardObjectParent;
    public GameObject leagueRewardObjectPrefab;

    private bool isInitialized = false;
    public bool IsInitialized { get { return isInitialized; } }
    private Vector3 size = new Vector3(0, 0, 0);
    public Vector3 Size { get { return size; } }
    public enum BackgroundType : int { A, B };

    private List<LeagueRewardObject> rewardList = new List<LeagueRewardObject>();

    public void Init(int league, bool enableGetStamp = true)
    {
        LdbLeague2 table = LDBManager.Instance.GetTable<LdbLeague2>();
        // The header caps the shown number at top_league, but the rewards row is read at league -
        // 1, so league must lie between 1 and the rewards length; league 1 reads row 0.
        headerLabel.text = "リーグ " + Mathf.Min(league, table.top_league) + " 賞品";

        StartCoroutine(_createReward(table.rewards[league - 1], enableGetStamp, false));
    }

    public void InitRankingPointReward()
    {
        headerLabel.text = "ランキングポイント賞品";
        // Widens the header to 330 for the longer title, keeping its y and z scale.
        headerSprite.transform.localScale = new Vector3(330, headerSprite.transform.localScale.y, headerSprite.transform.localScale.z);

        LdbLeague2 table = LDBManager.Instance.GetTable<LdbLeague2>();
        StartCoroutine(_createReward(table.ranking_point_rewards, true, true));
    }

    IEnumerator _createReward(LdbLeague2.Reward[] rewards, bool enableGetStamp, bool isRankingPointReward)
    {
        // Reset first so anything polling IsInitialized waits again when a second Init starts a
        // rebuild.
        isInitialized = false;

        // 子を削除
        if (leagueRewardObjectParent.transform.childCount > 0)
        {
            // Destroy takes effect at the end of the frame, so the one-frame wait below keeps the
            // old children out of the grid reposition.
            for (int i = leagueRewardObjectParent.transform.childCount-1; 0 <= i; --i)
            {
                Destroy(leagueRewardObjectParent.transform.GetChild(i).gameObject);
            }
            rewardList.Clear();

            yield return null;
        }

        // 報酬アイテムを作成
        for (int i = 0; i < rewards.Length; ++i)
        {
            GameObject obj = NGUITools.AddChild(leagueRewardObjectParent, leagueRewardObjectPrefab);
            LdbLeague2.Reward reward = rewards[i];
            LeagueRewardObject rewardObject = obj.GetComponent<LeagueRewardObject>();
            // The index sets each cell's depth offset, and only the final cell is flagged as the
            // last reward.
            rewardObject.Init(i, reward, i == rewards.Length - 1, isRankingPointReward);
            // A reward with status 1 is stamped as taken, but only when stamps are enabled.
            if (enableGetStamp && reward.status == 1) rewardObject.ShowGetStamp();
            rewardList.Add(rewardObject);
        }

        if (enableGetStamp) ShowHighLight();

        leagueRewardObjectParent.GetComponent<UIGrid>().Reposition();

        // Bounds are measured a frame after the reposition. The background gets the list height
        // plus a 24-unit margin, so a list 300 high gives a background 324 high.
        yield return null;

        // 背景画像のサイズを調整
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(leagueRewardObjectParent.transform);
        baseSprite.transform.localScale = new Vector3(baseSprite.transform.localScale.x, bounds.size.y + 24f, baseSprite.transform.localScale.z);

        size = NGUIMath.CalculateRelativeWidgetBounds(this.transform).size;
        isInitialized = true;
    }

    public void ShowGetStamp(int index)
    {
        if (index < 0 || rewardList.Count <= index) return;
        rewardList[index].ShowGetStamp();
    }

    public void ShowHighLight(int index)
    {
        // Out-of-range indexes are ignored and leave the current highlight as it was. Otherwise
        // every highlight is cleared first, so only one cell is lit.
        if (index < 0 || rewardList.Count <= index) return;

        HideHighLight();
        rewardList[index].SetHighLight(true);
    }

    /// <summary>
    /// Lights the first untaken cell that follows a taken one, scanning from the start. For taken
    /// states [yes, yes, no, no] the cursor is 2, and for [no, yes, no] it is also 2. If nothing is
    /// taken, cell 0 is lit; if no untaken cell follows a taken one, such as when all are taken,
    /// none is lit.
    /// </summary>
    public void ShowHighLight()
    {
        HideHighLight();
        int doneCount = 0;
        int cursor = -1;
        for (int i = 0; i < rewardList.Count; ++i) {
            if (rewardList[i].mask.activeSelf) {
                doneCount++;

                if (i + 1 < rewardList.Count) {
                    if (!rewardList[i + 1].mask.activeSelf) {
                        cursor = i + 1;
                        break;
                    }
                }
            }
        }
        if (cursor != -1) {
            ShowHighLight(cursor);
            return;
        }

        if (doneCount == 0) {
            ShowHighLight(0);
        }
    }

    public void HideHighLight()
    {
        foreach (LeagueRewardObject obj in rewardList)
        {
            obj.SetHighLight(false);
        }
    }

    public void SetCollider(bool flg)
    {
        foreach (LeagueRewardObject obj in rewardList)
        {
            obj.SetCollider(flg);
        }
    }

    /// <summary>
    /// 背景タイプ変更
    /// </summary>
    public void ChangeBackground(BackgroundType type)
    {
        switch (type)
        {
            case BackgroundType.A:
                baseSprite.spriteName = "league_rewards_base_A-01";
                headerSprite.spriteName = "league_rewards_base_A-02";
                break;
            case BackgroundType.B:
                baseSprite.spriteName = "league_rewards_base_B-01";
                headerSprite.spriteName = "league_rewards_base_B-02";
                break;
            default:
                break;
        }
        // Resizes both sprites to match the newly chosen images.
        baseSprite.MakePixelPerfect();
        headerSprite.MakePixelPerfect();
    }

    /// <summary>
    /// ラウンド情報を非表示
    /// </summary>
    public void HideHeaderTab()
    {
        headerSprite.gameObject.SetActive(false);
        headerLabel.gameObject.SetActive(false);
    }
}
