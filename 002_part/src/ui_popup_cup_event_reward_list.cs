/*
 * Shows the prize list for a cup event in one of two layouts, picked by the mode passed to Init.
 * For time attack it stacks one banner per rank reward in a single scroll list. For goal rush it
 * fills three panels, for rank, goal count and clear rewards, and switches them with tab buttons.
 * In each case banners are spaced downward from a shared height counter, and the scroll collider
 * is then refitted to the content. Touching event detail sets a flag and closes the popup, and
 * OnDestroy then reopens the event detail popup with the same mode and parent sequence.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_cup_event_reward_list : CupEventDetaiPopupBase
{
    [SerializeField]
    private GameObject rewardParent = null;
    [SerializeField]
    private GameObject rankRewardParent = null;
    [SerializeField]
    private GameObject selfRewardParent = null;
    [SerializeField]
    private GameObject clearRewardParent = null;
    [SerializeField]
    private BoxCollider scrollCollider = null;
    [SerializeField]
    private GameObject tabParent = null;
    [SerializeField]
    private GameObject timeAtackPanel = null;
    [SerializeField]
    private GameObject rankPanel = null;
    [SerializeField]
    private GameObject selfPanel = null;
    [SerializeField]
    private GameObject clearPanel = null;
    [SerializeField]
    private UILabel titleLabel = null;

    private GameObject rankTab = null;
    private GameObject selfTab = null;
    private GameObject clearTab = null;
    /// <summary>
    /// Set only by OnTouchEventDetail. When it is true, OnDestroy reopens the event detail popup
    /// after this one goes away.
    /// </summary>
    private bool isTransitionEventDetail = false;

    /// <summary>
    /// Sequence passed to Init. It is reused as the owner when OnDestroy reopens the detail popup.
    /// </summary>
    private SeqBase parent_seq = null;

    /// <summary>
    /// Base colours for the tab underlines, indexed 0 Rank, 1 Self and 2 Clear as changeTab passes
    /// them. changeTabColor multiplies them by the tab tint.
    /// </summary>
    private readonly Color[] TAB_LINE_COLOR = new Color[] {
        new Color(0f, 0.49f, 1f, 1f),
        new Color(1f, 0.588f, 0f, 1f),
        new Color(0.945f, 1f, 0f, 1f)
    };

    private enum TabType
    {
        Rank,
        Self,
        Clear
    }

    void OnDestroy()
    {
        base.OnDestroy();

        // The reopen happens here, not in OnTouchEventDetail, so the detail popup opens only once
        // this one is torn down. It gets the same mode and parent sequence as this popup.
        if (isTransitionEventDetail)
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_cup_event_detai", new Vector3(0, 0, -30), parent_seq);
            ui_popup_cup_event_detai cmp = popup.GetComponent<ui_popup_cup_event_detai>();
            cmp.Init(this.mode, parent_seq);
        }
    }

    /// <summary>
    /// Stores the parent sequence and mode before building, because OnDestroy reads both later. Any
    /// mode other than TimeAttack or GoalRush builds nothing.
    /// </summary>
    public void Init(Mode mode, SeqBase _parent_seq)
    {
        this.parent_seq = _parent_seq;
        this.mode = mode;
        if (mode == Mode.TimeAttack)
        {
            // Started by name. There is no yield before the final yield break, so the whole body
            // runs during this call.
            StartCoroutine("_initTimeAtack");
        }
        else if (mode == Mode.GoalRush)
        {
            initGoalRush();
        }
    }

    /// <summary>
    /// Time attack layout. It hides the tab bar and all three goal rush panels, then stacks one
    /// banner per rank reward under rewardParent.
    /// </summary>
    IEnumerator _initTimeAtack()
    {
        tabParent.SetActive(false);
        rankPanel.SetActive(false);
        selfPanel.SetActive(false);
        clearPanel.SetActive(false);
        titleLabel.text = "タイムアタック賞品";

        float Height = 0f;

        LdbEventTimeAtack mst = LDBManager.Instance.GetTable<LdbEventTimeAtack>();

        // Each master rank reward is copied into a Prize with its rank range and one PrizeOne
        // entry per reward item, the form this banner Init overload takes.
        foreach (LdbEventTimeAtack.RANK_REWARD reward in mst.event_info.rank_rewards)
        {
            seq_event_prize_detail_popup.Prize rank_reward = new seq_event_prize_detail_popup.Prize();
            rank_reward.rank_min = reward.start_rank;
            rank_reward.rank_max = reward.end_rank;
            rank_reward.prizes = new seq_event_prize_detail_popup.PrizeOne[reward.rewards.Length];
            for (int n = 0; n < reward.rewards.Length; n++)
            {
                rank_reward.prizes[n].type = reward.rewards[n].type;
                rank_reward.prizes[n].param = reward.rewards[n].param;
                rank_reward.prizes[n].name = reward.rewards[n].name;
                rank_reward.prizes[n].num = reward.rewards[n].num;
            }

            GameObject go = NGUITools.AddChild(this.rewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
            EventPrizeBannerForMultiPrize cmp = go.GetComponent<EventPrizeBannerForMultiPrize>();
            // If the loaded prefab has no banner component, Init is skipped but the child is still
            // positioned and counted in the height.
            if (cmp != null)
            {
                cmp.rank_range_color = Color.yellow;
                cmp.Init(rank_reward, (SeqBase)null, (SeqPopup)this, true, (System.Action)null, false);
            }

            // Banners stack downward from y = 0. Each is placed at the running Height, which then
            // drops by its bounds height plus a 20 unit gap, so three 100 unit banners land at 0,
            // -120 and -240.
            Vector3 pos = go.transform.localPosition;
            pos.y = Height;
            go.transform.localPosition = pos;
            Height -= (NGUIMath.CalculateRelativeWidgetBounds(go.transform).size.y + 20f);
        }

        // Once all banners exist, the collider takes the height of everything under its transform
        // and is centred at minus half that height. It then spans from its origin down to the
        // bottom of the list, so 340 units of content give a centre y of -170.
        Bounds scroll_bounds = NGUIMath.CalculateRelativeWidgetBounds(this.scrollCollider.transform);
        this.scrollCollider.size = new Vector3(this.scrollCollider.size.x, scroll_bounds.size.y, this.scrollCollider.size.z);
        this.scrollCollider.center = new Vector3(this.scrollCollider.center.x, -scroll_bounds.size.y * 0.5f, this.scrollCollider.center.z);

        yield break;
    }

    /// <summary>
    /// Goal rush layout. It hides the time attack panel, looks up the three tabs and fills the
    /// rank, self and clear panels from the goal rush master data.
    /// </summary>
    void initGoalRush()
    {
        timeAtackPanel.SetActive(false);
        titleLabel.text = "ゴールラッシュ賞品";

        // The tab bar needs direct children named Rank, Self and Clear. changeTab uses these
        // references, so tabs work only after this method has run.
        rankTab = tabParent.transform.Find("Rank").gameObject;
        selfTab = tabParent.transform.Find("Self").gameObject;
        clearTab = tabParent.transform.Find("Clear").gameObject;

        float rankRewardHeight = 0f;
        float selfRewardHeight = 0f;
        float clearRewardHeight = 0f;

        LdbEventGoalRush mst = LDBManager.Instance.GetTable<LdbEventGoalRush>();
        // One banner per rank reward, given the user's recorded rank. Stacking uses the same 20
        // unit gap as the time attack list.
        foreach (LdbEventGoalRush.RANK_REWARD reward in mst.event_info.rank_rewards)
        {
            GameObject rank_go = NGUITools.AddChild(this.rankRewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
            EventPrizeBannerForMultiPrize rank_script = rank_go.GetComponent<EventPrizeBannerForMultiPrize>();
            if (rank_script != null)
            {
                rank_script.rank_range_color = Color.yellow;
                rank_script.Init(reward, mst.record.rank, null, this);
            }

            Vector3 rank_pos = rank_go.transform.localPosition;
            rank_pos.y = rankRewardHeight;
            rank_go.transform.localPosition = rank_pos;
            rankRewardHeight -= (NGUIMath.CalculateRelativeWidgetBounds(rank_go.transform).size.y + 20f);

            // The nearest BoxCollider on or above the rank parent is refitted after every banner,
            // so after the loop it matches the full list. With no rank rewards it is never
            // touched.
            BoxCollider rank_collider = this.rankRewardParent.GetComponentInParent<BoxCollider>();
            Bounds rank_bounds = NGUIMath.CalculateRelativeWidgetBounds(rank_collider.transform);
            rank_collider.size = new Vector3(rank_collider.size.x, rank_bounds.size.y, rank_collider.size.z);
            rank_collider.center = new Vector3(rank_collider.center.x, -rank_bounds.size.y * 0.5f, rank_collider.center.z);
        }

        // Goal rewards go to the self panel and are given the user's goal count instead of a rank,
        // with the same stacking and collider refit.
        foreach (LdbEventGoalRush.GOAL_REWARD reward in mst.event_info.goal_rewards)
        {
            GameObject go = NGUITools.AddChild(this.selfRewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
            EventPrizeBannerForMultiPrize cmp = go.GetComponent<EventPrizeBannerForMultiPrize>();
            if (cmp != null)
            {
                cmp.rank_range_color = Color.yellow;
                cmp.Init(reward, mst.record.user_goal_count, null, this);
            }

            Vector3 pos = go.transform.localPosition;
            pos.y = selfRewardHeight;
            go.transform.localPosition = pos;
            selfRewardHeight -= (NGUIMath.CalculateRelativeWidgetBounds(go.transform).size.y + 20f);

            BoxCollider collider = this.selfRewardParent.GetComponentInParent<BoxCollider>();
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(collider.transform);
            collider.size = new Vector3(collider.size.x, bounds.size.y, collider.size.z);
            collider.center = new Vector3(collider.center.x, -bounds.size.y * 0.5f, collider.center.z);
        }

        // The clear panel holds a single banner for the achievement reward, so no loop is needed
        // and its height counter only sets this one position.
        GameObject go2 = NGUITools.AddChild(this.clearRewardParent, Resources.Load("Prefabs/UI_Parts/EventPrizeDetailPopup/EventPrizeBannerForMultiPrize") as GameObject);
        EventPrizeBannerForMultiPrize cmp2 = go2.GetComponent<EventPrizeBannerForMultiPrize>();
        if (cmp2 != null)
        {
            cmp2.rank_range_color = Color.yellow;
            cmp2.Init(mst.event_info.achieve_reward, null, this);
        }

        Vector3 pos2 = go2.transform.localPosition;
        pos2.y = clearRewardHeight;
        go2.transform.localPosition = pos2;
        clearRewardHeight -= (NGUIMath.CalculateRelativeWidgetBounds(go2.transform).size.y + 20f);

        // Same refit as the loops above, done once for the single clear banner.
        BoxCollider collider2 = this.clearRewardParent.GetComponentInParent<BoxCollider>();
        Bounds bounds2 = NGUIMath.CalculateRelativeWidgetBounds(collider2.transform);
        collider2.size = new Vector3(collider2.size.x, bounds2.size.y, collider2.size.z);
        collider2.center = new Vector3(collider2.center.x, -bounds2.size.y * 0.5f, collider2.center.z);

        // The rank panel is left as it is while self and clear are hidden, so the list opens on
        // rank rewards. Tab offsets and colours are not set until a tab is touched.
        selfPanel.SetActive(false);
        clearPanel.SetActive(false);
    }

    /// <summary>
    /// Exactly one tab is selected. It gets z -1, a white tint and its panel shown, while the other
    /// two get z 0, a gray tint and hidden panels.
    /// </summary>
    void changeTab(TabType type)
    {
        switch (type)
        {
            case TabType.Rank: // 順位報酬
                {
                    rankTab.transform.localPosition = new Vector3(0f, 0f, -1f);
                    selfTab.transform.localPosition = Vector3.zero;
                    clearTab.transform.localPosition = Vector3.zero;

                    changeTabColor(rankTab, Color.white, 0);
                    changeTabColor(selfTab, Color.gray, 1);
                    changeTabColor(clearTab, Color.gray, 2);

                    rankPanel.SetActive(true);
                    selfPanel.SetActive(false);
                    clearPanel.SetActive(false);
                }
                break;

            case TabType.Self: // 達成報酬
                {
                    rankTab.transform.localPosition = Vector3.zero;
                    selfTab.transform.localPosition = new Vector3(0f, 0f, -1f);
                    clearTab.transform.localPosition = Vector3.zero;

                    changeTabColor(rankTab, Color.gray, 0);
                    changeTabColor(selfTab, Color.white, 1);
                    changeTabColor(clearTab, Color.gray, 2);
                    rankPanel.SetActive(false);
                    selfPanel.SetActive(true);
                    clearPanel.SetActive(false);
                }
                break;

            case TabType.Clear: //クリア報酬
                {
                    rankTab.transform.localPosition = Vector3.zero;
                    selfTab.transform.localPosition = Vector3.zero;
                    clearTab.transform.localPosition = new Vector3(0f, 0f, -1f);

                    changeTabColor(rankTab, Color.gray, 0);
                    changeTabColor(selfTab, Color.gray, 1);
                    changeTabColor(clearTab, Color.white, 2);
                    rankPanel.SetActive(false);
                    selfPanel.SetActive(false);
                    clearPanel.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Tints every UIWidget under the tab. Widgets named Line instead get their TAB_LINE_COLOR
    /// entry multiplied channel by channel by the tint. For example, gray (0.5, 0.5, 0.5, 1) on
    /// index 0 gives (0, 0.245, 0.5, 1), while white keeps the base colour.
    /// </summary>
    void changeTabColor(GameObject go, Color color, int lineColorIndex)
    {
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget widget in widgets)
        {
            if (widget.name.Equals("Line"))
            {
                Color c = TAB_LINE_COLOR[lineColorIndex];
                c.r = c.r * color.r;
                c.g = c.g * color.g;
                c.b = c.b * color.b;
                c.a = c.a * color.a;

                widget.color = c;
            }
            else
            {
                widget.color = color;
            }
        }
    }

    // パーツのタップ
    public void OnTouchRankTab()
    {
        changeTab(TabType.Rank);
    }

    // パーツのタップ
    public void OnTouchSelfTab()
    {
        changeTab(TabType.Self);
    }

    // パーツのタップ
    public void OnTouchClearTab()
    {
        changeTab(TabType.Clear);
    }

    // 閉じるボタンタップ処理
    public void OnTouchCloseButton()
    {
        // The IsClosing check keeps repeated taps from closing the popup twice.
        if (IsClosing) return;

        // ポップアップを閉じる
        Close();
    }

    // イベント詳細のタップ
    public void OnTouchEventDetail()
    {
        // Guarded like the close button, so a tap during closing cannot set the flag.
        if (IsClosing) return;

        // The flag must be set before Close so that OnDestroy sees it.
        this.isTransitionEventDetail = true;
        // ポップアップを閉じる
        Close();
    }
}
