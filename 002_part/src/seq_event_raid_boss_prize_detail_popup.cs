/*
 * Popup listing raid boss rewards by required shoot points. Start reads the player's shoot_point
 * and the rewards from the raid table and orders them through SortDictByValue. It flags the first
 * reward reached as the player's, marks the rewards after it as already earned, and picks the next
 * reward to aim for, which goes to the header. It then shows the event banner, adds one banner per
 * reward, and after base.Start adds a collider covering all rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class seq_event_raid_boss_prize_detail_popup : SeqPopup
{
    public UI_ERBPDP_HeaderManager header_man;

    public UIGrid banner_root;
    public GameObject banner_prefab;

    public GameObject go_event_banner;

    public struct Prize
    {
        public int break_count;
        public int present_id;
        public int icon_id;
        public string name;
        public int num;
        public string explanation;
        public int type;
        public int param;

        public bool is_me;
        public bool is_already_get;
    }

    void Awake()
    {
        this.canReturnByHWButton = true;
        this.back_sequence = string.Empty;
        this.on_back_button = this.OnClickClose;
    }

    // Use this for initialization
    protected override void Start()
    {
        // Defaults used when the raid table or its reward list is missing; the reward and prize
        // arrays then stay empty.
        int banner_illust_index = 101;

        int my_shoot_count = 1000;
        LdbEventRaid.RaidReward[] raid_reward = new LdbEventRaid.RaidReward[0];
        Prize[] prize = new Prize[0];
        // With no rewards this keeps its default value, with break_count 0.
        Prize prize_next_one = new Prize();

        LdbEventRaid table_event_raid = LDBManager.Instance.GetTable<LdbEventRaid>();
        if (null != table_event_raid && null != table_event_raid.raid_reward)
        {
            raid_reward = table_event_raid.raid_reward;
            prize = new Prize[raid_reward.Length];
            my_shoot_count = table_event_raid.shoot_point;
            banner_illust_index = table_event_raid.reward_banner_id;
        }

        // The key is the reward's index and the value its shoot points, so the sorted pairs give
        // indices in point order.
        Dictionary<int, int> dict = new Dictionary<int, int>();
        for (int i = 0; i < raid_reward.Length; ++i)
        {
            dict.Add(i, raid_reward[i].shoot_point);
        }

        // If the list runs from highest to lowest, e.g. 300, 200, 100 with 250 points: 300 is not
        // reached; 200 is reached, so it becomes is_me, friend_req_min becomes 199 and
        // prize_next_one becomes the 300 entry; 100 then fails and, since 250 > 199, is marked
        // already got.
        List<KeyValuePair<int, int>> sorted_list = UI_PDP_Utils.SortDictByValue(dict, false);
        // 自分が取得している賞品の内、最も要求撃破数の高い賞品を取得するためのトリック
        // ループで、要求撃破数が高い順に取り出していき、初めて獲[ry
        int friend_req_min = int.MaxValue;
        for (int i = 0; i < raid_reward.Length; ++i)
        {
            // Stops early if the sorted list is shorter than the prize array.
            if (i >= prize.Length || i >= sorted_list.Count)
            {
                break;
            }
            KeyValuePair<int, int> kvp = sorted_list[i];
            int idx = kvp.Key;

            prize[i].break_count = raid_reward[idx].shoot_point;
            prize[i].present_id = raid_reward[idx].reward_id;
            prize[i].name = raid_reward[idx].name;
            prize[i].num = raid_reward[idx].num;
            prize[i].explanation = string.Empty;
            prize[i].type = raid_reward[idx].type;
            prize[i].param = raid_reward[idx].param;

            // This passes at most once, because after a match friend_req_min falls below the shoot
            // count.
            if (my_shoot_count >= prize[i].break_count && my_shoot_count <= friend_req_min)
            {
                // 獲得した賞品の中で最大のものを取得
                prize[i].is_me = true;
                prize[i].is_already_get = true;

                friend_req_min = prize[i].break_count - 1;
                if (0 < i)
                {
                    // The entry just before in the list becomes the next target.
                    prize_next_one = prize[i - 1];
                }
                else
                {
                    prize_next_one.break_count = -1; // 次の獲得可能な賞品は無い
                }
            }
            else
            {
                prize[i].is_me = false;
                // friend_req_min drops below the shoot count only after a reward has been reached,
                // so only the entries after it are marked as earned.
                if (my_shoot_count > friend_req_min)
                {
                    // 前回の獲得賞品
                    prize[i].is_already_get = true;
                }
                else
                {
                    prize[i].is_already_get = false;

                    // Reaching the last entry here means no reward was reached, so that entry
                    // becomes the next target; e.g. 50 points against 300, 200, 100 gives 100.
                    if (i == (raid_reward.Length - 1))
                    {
                        prize_next_one = prize[i];
                    }
                }
            }
        }

        if (null != go_event_banner)
        {
            go_event_banner.SetActive(true);
            BannerManager.Instance.StartDownload(new int[] { banner_illust_index });
            BannerManager.Instance.CreateBannerSprite(banner_illust_index, go_event_banner, Vector3.zero, Vector3.zero, null);
        }

        if (null != header_man)
        {
            header_man.Init(prize_next_one, this.gameObject);
        }

        if (null != banner_root && null != banner_prefab)
        {
            GameObject grid_obj = banner_root.gameObject;
            if (null != grid_obj)
            {
                for (int i = 0; i < prize.Length; i++)
                {
                    GameObject banner_obj = NGUITools.AddChild(grid_obj, banner_prefab);
                    if (null != banner_obj)
                    {
                        EventRaidBossPrizeBanner banner = banner_obj.GetComponent<EventRaidBossPrizeBanner>();
                        if (null != banner)
                        {
                            banner.Init(prize[i], this.gameObject);
                        }
                    }
                }
                banner_root.repositionNow = true;
            }
        }

        base.Start();

        if (null != banner_root)
        {
            BoxCollider collider = NGUITools.AddWidgetCollider(banner_root.gameObject);
            Vector3 center = collider.center;
            // Centres the collider half the total row height below the grid origin, matching
            // size.y below.
            center.y = banner_root.cellHeight * prize.Length * -0.5f;
            center.z = -1.0f;
            collider.center = center;

            Vector3 size = collider.size;
            size.x = banner_root.cellWidth;
            size.y = banner_root.cellHeight * prize.Length;
            size.z = 1.0f;
            collider.size = size;
        }
    }


    //--------------------------------
    // Events
    //--------------------------------
    private void OnClickClose()
    {
        this.Close();
    }

    private void OnClickPLayerIcon(int _player_mst_id)
    {
        // Clicks while the popup is closing are ignored.
        if (IsClosing)
            return;

        GameObject obj_ui_popup_php = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0.0f, 0.0f, 0.0f), this);

        if (null != obj_ui_popup_php)
        {
            seq_player_detail_popup php = obj_ui_popup_php.GetComponent<seq_player_detail_popup>();

            if (null != php)
            {
                php.Init(_player_mst_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -20.0f, null, "");
                // When the detail popup closes, it calls OnClosedPlayerDetailPP on this object by
                // name; that method is empty.
                php.SetClosedMessageReceiver(this.gameObject, "OnClosedPlayerDetailPP");
            }
        }
    }
    private void OnClosedPlayerDetailPP()
    {
    }
}
