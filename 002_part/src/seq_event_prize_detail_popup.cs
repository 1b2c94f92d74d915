/*
 * Popup listing event collection ranking rewards. Start copies every reward row into a Prize with
 * two PrizeOne entries and flags the rows whose rank range contains the player's ranking. It then
 * initialises the header with that ranking and adds one banner per row to the grid. After
 * base.Start it adds a box collider covering all rows.
 */
using UnityEngine;

public class seq_event_prize_detail_popup : SeqPopup
{
    public UI_EPDP_HeaderManager header_man;

    public UIGrid banner_root;
    public GameObject banner_prefab;
    /// <summary>
    /// One reward within a ranking row; each row built in Start carries two of them.
    /// </summary>
    public struct PrizeOne
    {
        public int type;
        public int param;
        public string name;
        public int num;
    }
    public struct Prize
    {
        public int rank_min;
        public int rank_max;
        public int present_id;
        public PrizeOne[] prizes;

        /// <summary>
        /// True when the player's rank lies within rank_min..rank_max inclusive.
        /// </summary>
        public bool is_me;
    }

    void Awake()
    {
        // The hardware back button closes the popup, with no sequence to return to.
        this.canReturnByHWButton = true;
        this.back_sequence = string.Empty;
        this.on_back_button = this.OnClickClose;
    }

    // Use this for initialization
    protected override void Start()
    {
        LdbEventCollection ec_table = LDBManager.Instance.GetTable<LdbEventCollection>();
        LdbEventCollection.CollectionRankingReward[] reward = ec_table.collection_ranking_reward;
        Prize[] prize = new Prize[reward.Length];
        int my_rank = ec_table.event_ranking;

        for (int i = 0; i < reward.Length; i++)
        {
            prize[i].rank_min = reward[i].rank_1;
            prize[i].rank_max = reward[i].rank_2;
            prize[i].present_id = reward[i].reward_id;
            // Slot 0 takes the row's reward_*_1 columns and slot 1 its reward_*_2 columns.
            prize[i].prizes = new PrizeOne[2];
            prize[i].prizes[0].type = reward[i].reward_type_1;
            prize[i].prizes[0].param = reward[i].reward_param_1;
            prize[i].prizes[0].name = reward[i].reward_name_1;
            prize[i].prizes[0].num = reward[i].reward_num_1;
            prize[i].prizes[1].type = reward[i].reward_type_2;
            prize[i].prizes[1].param = reward[i].reward_param_2;
            prize[i].prizes[1].name = reward[i].reward_name_2;
            prize[i].prizes[1].num = reward[i].reward_num_2;
            // Both ends are inclusive; e.g. rank 10 matches a row from 4 to 10, and overlapping
            // ranges would flag several rows.
            if (my_rank >= prize[i].rank_min && my_rank <= prize[i].rank_max)
            {
                prize[i].is_me = true;
            }
            else
            {
                prize[i].is_me = false;
            }
        }

        if (null != header_man)
        {
            header_man.Init(my_rank);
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
                        EventPrizeBanner banner = banner_obj.GetComponent<EventPrizeBanner>();
                        if (null != banner)
                        {
                            banner.Init(prize[i]);
                        }
                    }
                }
                // Asks the grid to lay out the newly added banners.
                banner_root.repositionNow = true;
            }
        }

        base.Start();

        if (null != banner_root)
        {
            BoxCollider collider = NGUITools.AddWidgetCollider(banner_root.gameObject);
            Vector3 center = collider.center;
            // Centres the collider half the total height below the grid origin; e.g. 5 rows of
            // height 100 give centre y −250 and size y 500.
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
}
