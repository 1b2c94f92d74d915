/*
 * Builds up to six recommended squads, each a goalkeeper plus ten outfield players, from the
 * player pools passed to Init. For each category it enables or disables a button depending on
 * whether a squad fits within the formation cost limit. When a category is chosen, it writes the
 * members, formation and field positions into the local deck table. Awake caches each player's
 * summed parameters, type, cost and position keyed by player_mng_id, and every selection step
 * reads those dictionaries. Each Choice*Member method fills its category's list in GK, DF, MF, FW
 * order through ChoiceMember, then RearrangementOrder sorts each outfield block by preferred area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// おすすめ編成選択ポップアップのDLG制御クラス.
/// </summary>
public class seq_osusume_hensei_popup : SeqPopup
{
    /// <summary>
    /// 編成カテゴリの列挙型.
    /// </summary>
    public enum E_CATEGORY
    {
        /// <summary>
        /// Values double as indices into buttons, selected_ids and selected_formations. Init
        /// activates button i with the result for category i, so the order here must match the
        /// order of the buttons array.
        /// </summary>
        BARANCE = 0,
        OFFENCE,
        DEFENCE,
        POWER,
        SPEED,
        TECHNIQUE,
        /// <summary>
        /// MAX is not a real category; it is the count, six, used to size the per-category arrays
        /// and to bound loops.
        /// </summary>
        MAX
    }

    // ボタンリスト
    public UI_FSP_ButtonController[] buttons;

    // 初期化メソッドに渡されたリスト
    private static long[] id_all;
    /// <summary>
    /// These pools, together with id_all above, are static, so every instance of this popup shares
    /// them and each Init call replaces them. id_all is used for the position split and when
    /// position is ignored; the other four are the per-position candidate pools.
    /// </summary>
    private static long[] id_fw;
    private static long[] id_mf;
    private static long[] id_df;
    private static long[] id_gk;

    // 編成データ保持用メンバ
    private ArrayList[] selected_ids = new ArrayList[System.Convert.ToInt32(E_CATEGORY.MAX)];
    /// <summary>
    /// Per category, the formation that is saved. Fixed-shape categories set it after selection
    /// succeeds, while POWER, SPEED and TECHNIQUE get it from DistributeFromHigher5 before
    /// selection.
    /// </summary>
    private UI_formation_datas.E_FORMATION[] selected_formations = new UI_formation_datas.E_FORMATION[System.Convert.ToInt32(E_CATEGORY.MAX)];
    /// <summary>
    /// Keyed by player_mng_id and filled once in Awake. Every id in the Init pools needs an entry
    /// in para_totals, types, costs and positions, or the dictionary indexer throws
    /// KeyNotFoundException during selection.
    /// </summary>
    private Dictionary<long, int> para_totals = new Dictionary<long, int>();
    private Dictionary<long, int> types = new Dictionary<long, int>();
    private Dictionary<long, int> costs = new Dictionary<long, int>();
    private Dictionary<long, int> positions = new Dictionary<long, int>();

    // 戻るボタン押下後に選択状態テクスチャMaterial更新させる為、FWをレシーバにする
    private GameObject go_player_hensei;
    // ユーザ情報RTex保存先を非表示にするための変数
    private GameObject go_player_icon_rtex_root;
    // コストMax
    private int cost_max;

    // 決定したメンバーリスト
    public ArrayList decide_members;
    // 決定したフォーメーション
    public UI_formation_datas.E_FORMATION decide_formation;

    // 編成決定の通知メソッドのレシーバ
    private GameObject go_receiver = null;
    /// <summary>
    /// Method name sent to go_receiver on close. Nothing is sent unless SetMessageReceiver has
    /// supplied both a non-null object and a non-empty name.
    /// </summary>
    private string receiver_fuc_name = string.Empty;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // 戻るボタンを綴じる
        canReturnByHWButton = true;

        // 念の為戻るボタンのシーケンス名をクリアしておく
        back_sequence = string.Empty;

        // 戻るボタンを押した時のメソッドを渡す
        on_back_button = OnFinishToBack;

        // 選手編成FWを検索して保持しておく
        go_player_hensei = GameObject.Find("UI Root (2D)/UICamera/ui_player_hensei(Clone)");

        // ユーザ情報RTex保存先を取得してアクティブOFF
        go_player_icon_rtex_root = GameObject.Find("UI Root (PlayerIcons)(Clone)");
        // The icon root stays hidden while the popup is open and is shown again in OnFinishToBack.
        // If it is not found, both steps are skipped.
        if (null != go_player_icon_rtex_root)
        {
            go_player_icon_rtex_root.SetActive(false);
        }

        // ArrayList初期化
        for (int i = 0; i < System.Convert.ToInt32(E_CATEGORY.MAX); i++)
        {
            // One list per category is created here and only cleared afterwards in Init, so the
            // same list objects live for the whole popup.
            selected_ids[i] = new ArrayList();
        }

        // 選手のエフェクトパラメータの総和を取得
        LdbMyPlayer ldb_myplayer = (LdbMyPlayer)LDBManager.Instance.GetTable<LdbMyPlayer>();
        // If the table or its player array is missing, the dictionaries stay empty, and any later
        // lookup of a pool id fails.
        if (null != ldb_myplayer)
        {
            LdbMyPlayer.MyPlayer[] ldb_players = ldb_myplayer.Players;

            if (null != ldb_players)
            {
                // 選手のエフェクトパラメータの総和を計算
                int para_total = 0;
                // One entry per player_mng_id; a repeated id overwrites the earlier entry.
                for (int i = 0; i < ldb_players.Length; i++)
                {
                    // Plain assignment restarts the sum for each player. The total is current plus
                    // bonus over thirteen parameters: with every current value 10 and every bonus
                    // 2, the total is 13 × 12 = 156.
                    para_total = ldb_players[i].current.shoot;
                    para_total += ldb_players[i].bonus.shoot;
                    para_total += ldb_players[i].current.dribble;
                    para_total += ldb_players[i].bonus.dribble;
                    para_total += ldb_players[i].current.pass;
                    para_total += ldb_players[i].bonus.pass;
                    para_total += ldb_players[i].current.passcut;
                    para_total += ldb_players[i].bonus.passcut;
                    para_total += ldb_players[i].current.saving;
                    para_total += ldb_players[i].bonus.saving;
                    para_total += ldb_players[i].current.pksave;
                    para_total += ldb_players[i].bonus.pksave;
                    para_total += ldb_players[i].current.feed;
                    para_total += ldb_players[i].bonus.feed;
                    para_total += ldb_players[i].current.highball;
                    para_total += ldb_players[i].bonus.highball;
                    para_total += ldb_players[i].current.response;
                    para_total += ldb_players[i].bonus.response;
                    para_total += ldb_players[i].current.tackle;
                    para_total += ldb_players[i].bonus.tackle;
                    para_total += ldb_players[i].current.power;
                    para_total += ldb_players[i].bonus.power;
                    para_total += ldb_players[i].current.speed;
                    para_total += ldb_players[i].bonus.speed;
                    para_total += ldb_players[i].current.stamina;
                    para_total += ldb_players[i].bonus.stamina;
                    // This total is the only ranking measure used by GetParaMaxId and
                    // GetAlternatePlayer.
                    para_totals[ldb_players[i].player_mng_id] = para_total;

                    // Type, cost and position come from master data for player_id. Without a
                    // master record, the player gets a para_total but no entry in the other three
                    // dictionaries.
                    PlayerMasterAsset player_master = (PlayerMasterAsset)PlayerMasterManager.Instance.Get(ldb_players[i].player_id);
                    if (null != player_master)
                    {
                        // attribute is later converted to E_PLAYER_TYPE, and position to
                        // E_PLAYER_POSITION.
                        types[ldb_players[i].player_mng_id] = player_master.attribute;
                        costs[ldb_players[i].player_mng_id] = player_master.formation_cost;
                        positions[ldb_players[i].player_mng_id] = player_master.position;
                    }
                }
            }
        }
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// 基底クラスのUpdate処理を呼ぶ.
		base.Update();
	}

	/// <summary>
	/// Init the specified _id_all, _id_fw, _id_mf, _id_df and _id_gk.
	/// </summary>
	/// <param name="_id_all">ID all.</param>
	/// <param name="_id_fw">ID fw.</param>
	/// <param name="_id_mf">ID mf.</param>
	/// <param name="_id_df">ID df.</param>
	/// <param name="_id_gk">ID gk.</param>
    /// <param name="pos_z">Position z.</param>
	public void Init(long[] _id_all, long[] _id_fw, long[] _id_mf, long[] _id_df, long[] _id_gk, float pos_z = -10f)
    {
        var time_mark = Time.realtimeSinceStartup;

        // Only z changes, moving the popup to the requested depth while keeping its x and y.
        Vector3 tmp_pos = gameObject.transform.localPosition;
        tmp_pos.z = pos_z;
        gameObject.transform.localPosition = tmp_pos;

        // The arrays are kept by reference, and all later selection reads these pools.
        id_all = _id_all;
        id_fw = _id_fw;
        id_mf = _id_mf;
        id_df = _id_df;
        id_gk = _id_gk;

        for (int i = 0; i < System.Convert.ToInt32(E_CATEGORY.MAX); i++)
        {
            // Each category is rebuilt from scratch, so Init can run again without appending to
            // old picks. After cost_max is read, each Choice method's result goes to its button's
            // Activate, but only when buttons holds exactly six entries.
            selected_ids[i].Clear();
        }

        // 編成コストMAXを取得
        cost_max = UI_get_comm_datas.GetCostMax();

        // 6つのフォーメーションを作成する
        if (null != buttons &&System.Convert.ToInt32(E_CATEGORY.MAX) == buttons.Length)
        {
            // バランス型で選手選択処理の成否によってボタンの活性状態を変更
            buttons[System.Convert.ToInt32(E_CATEGORY.BARANCE)].Activate(ChoiceBaranceMember());

            // 攻撃型で選手選択処理の成否によってボタンの活性状態を変更
            buttons[System.Convert.ToInt32(E_CATEGORY.OFFENCE)].Activate(ChoiceOffenceMember());

            // 守備型で選手選択処理の成否によってボタンの活性状態を変更
            buttons[System.Convert.ToInt32(E_CATEGORY.DEFENCE)].Activate(ChoiceDefenceMember());

            // パワー型で選手選択処理の成否によってボタンの活性状態を変更
            buttons[System.Convert.ToInt32(E_CATEGORY.POWER)].Activate(ChoicePowerMember());

            // スピード型で選手選択処理の成否によってボタンの活性状態を変更
            buttons[System.Convert.ToInt32(E_CATEGORY.SPEED)].Activate(ChoiceSpeedMember());

            // テクニック型で選手選択処理の成否によってボタンの活性状態を変更
            buttons[System.Convert.ToInt32(E_CATEGORY.TECHNIQUE)].Activate(ChoiceTechniqueMember());
        }
    }

    /// <summary>
    /// 指定した編成カテゴリに主体となるタイプを取得する
    /// </summary>
    /// <returns>The from type.</returns>
    /// <param name="_category">Category.</param>
    /// <param name="_ids">Ids.</param>
    private long ChoiceFromType(E_CATEGORY _category, ArrayList _ids)
    {
        // Returns -1 for an empty list. POWER, SPEED and TECHNIQUE try their own type first, then
        // two fallbacks; a search result of zero or less counts as not found. Other categories
        // take the list's first entry.
        long id = -1;
        if (0 < _ids.Count)
        {
            switch (_category)
            {
            // Example: POWER with candidates typed SPEED then TECHNIQUE finds no POWER match, so
            // the SPEED candidate is returned. If none of the three types is present, the last
            // search's -1 is returned.
            case E_CATEGORY.POWER:
                if (0 < (id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.POWER, _ids)))
                {
                    break;
                }
                if (0 < (id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.SPEED, _ids)))
                {
                    break;
                }
                id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.TECHNIQUE, _ids);
                break;
            // SPEED falls back to TECHNIQUE, then POWER.
            case E_CATEGORY.SPEED:
                if (0 < (id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.SPEED, _ids)))
                {
                    break;
                }
                if (0 < (id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.TECHNIQUE, _ids)))
                {
                    break;
                }
                id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.POWER, _ids);
                break;
            // TECHNIQUE falls back to SPEED, then POWER.
            case E_CATEGORY.TECHNIQUE:
                if (0 < (id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.TECHNIQUE, _ids)))
                {
                    break;
                }
                if (0 < (id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.SPEED, _ids)))
                {
                    break;
                }
                id = SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE.POWER, _ids);
                break;
            default:
                // BARANCE, OFFENCE and DEFENCE have no type preference and take the first
                // candidate the caller collected.
                id = (long)_ids[0];
                break;
            }
        }
        return id;
    }

    /// <summary>
    /// 指定した属性タイプがいる場合はそのIDを返す
    /// </summary>
    /// <returns>The member list.</returns>
    /// <param name="_type">Type.</param>
    /// <param name="_members">Members.</param>
    private long SearchFromType(UI_get_comm_datas.E_PLAYER_TYPE _type, ArrayList _ids)
    {
        // Linear scan in list order, so the earliest candidate of the wanted type wins.
        for (int i = 0; i < _ids.Count; i++)
        {
            // Every id needs a types entry. Enum.ToObject does not check that the stored int is a
            // defined enum value.
            UI_get_comm_datas.E_PLAYER_TYPE type =
                (UI_get_comm_datas.E_PLAYER_TYPE)System.Enum.ToObject(typeof(UI_get_comm_datas.E_PLAYER_TYPE), types[(long)_ids[i]]);

            if (type == _type)
            {
                return (long)_ids[i];
            }
        }

        // -1 means no candidate of this type.
        return -1;
    }

    /// <summary>
    /// 指定リストから最もパラメータが高いプレイヤーを返す
    /// </summary>
    /// <returns>選択された選手ID</returns>
    /// <param name="_category">編成種類</param>
    /// <param name="_target_ids">指定選手リスト</param>
    /// <param name="_ignore_ids">無視したいプレイヤーリスト</param>
    private long GetParaMaxId(E_CATEGORY _category, long[] _target_ids, long[] _ignore_ids)
    {
        // Collects candidates from _target_ids in array order, skipping ignored ids, and hands
        // them to ChoiceFromType. The result is -1 when nobody is eligible.
        ArrayList ids = new ArrayList();
        // Starting at -1 lets the first eligible player in even with a total of zero.
        int para_max = -1;

        for (int i = 0; i < _target_ids.Length; i++)
        {
            bool choice = true;
            // ChoiceMember passes the ids already chosen for this category here, so no player is
            // picked twice within one squad.
            for (int j = 0; j < _ignore_ids.Length; j++)
            {
                if (_target_ids[i] == _ignore_ids[j])
                {
                    choice = false;
                    break;
                }
            }

            if (choice)
            {
                int para = para_totals[_target_ids[i]];
                // Using <= appends every player who ties or beats the best total so far, so ids
                // holds a running sequence rather than only the maximum. Example: eligible totals
                // 50, 70, 60, 80 add the 50, 70 and 80 players in that order, and skip 60.
                if (para_max <= para)
                {
                    para_max = para;
                    ids.Add(_target_ids[i]);
                }
            }
        }

        // ChoiceFromType picks from the collected sequence by the category's type priority.
        if (0 < ids.Count)
        {
            return ChoiceFromType(_category, ids);
        }

        return -1;
    }

    /// <summary>
    /// 指定リストからコストが低く、最もパラメータが高いプレイヤーを返す
    /// </summary>
    /// <returns>選択された選手ID</returns>
    /// <param name="_category">編成種類</param>
    /// <param name="_player_id">置き換え対象の選手ID</param>
    /// <param name="_ignore_ids">無視したいプレイヤーリスト</param>
    /// <param name="_is_ignore_position">ポジションを考慮しない場合はTrue</param>
    private long GetAlternatePlayer(E_CATEGORY _category, long _player_id, ArrayList _ignore_ids, bool _is_ignore_position)
    {
        // A replacement must cost strictly less than the player it replaces, which is what lets
        // ChoiceMember's remaining budget rise after a swap.
        int cost = costs[_player_id];
        long[] target_ids = null;
        ArrayList choice_ids = new ArrayList();
        int para_max = -1;

        // 代替人員の所属板を考慮しない場合、全選手リストから取る
        if (_is_ignore_position)
        {
            // id_all lets the replacement come from any position. Every Choice method here passes
            // false, so in practice replacements come from the replaced player's own position
            // pool.
            target_ids = id_all;
        }
        // ポジションを考慮する場合は、対象人員のポジションから代替者を検索する
        else
        {
            // The replaced player's position selects the pool, so a swap keeps the count per
            // position unchanged. An unlisted position leaves target_ids null, and the method
            // returns -1.
            UI_get_comm_datas.E_PLAYER_POSITION pos =
                (UI_get_comm_datas.E_PLAYER_POSITION)System.Enum.ToObject(typeof(UI_get_comm_datas.E_PLAYER_POSITION), positions[_player_id]);
            
            switch (pos)
            {
            case UI_get_comm_datas.E_PLAYER_POSITION.FW:
                target_ids = id_fw;
                break;
            case UI_get_comm_datas.E_PLAYER_POSITION.MF:
                target_ids = id_mf;
                break;
            case UI_get_comm_datas.E_PLAYER_POSITION.DF:
                target_ids = id_df;
                break;
            case UI_get_comm_datas.E_PLAYER_POSITION.GK:
                target_ids = id_gk;
                break;
            default:
                break;
            }
        }

        if (null != target_ids)
        {
            for (int i = 0; i < target_ids.Length; i++)
            {
                int _cost = costs[target_ids[i]];
                // Players that are not cheaper are skipped before the ignore check and before
                // ranking.
                if (_cost < cost)
                {
                    bool choice = true;
                    // _ignore_ids is the current selection, which includes the player being
                    // replaced, so neither a duplicate nor the same player can come back.
                    for (int j = 0; j < _ignore_ids.Count; j++)
                    {
                        if (target_ids[i] == (long)_ignore_ids[j])
                        {
                            choice = false;
                            break;
                        }
                    }
                    if (choice)
                    {
                        int para = para_totals[target_ids[i]];
                        // Same running-sequence rule as GetParaMaxId: each cheaper player who ties
                        // or beats the best total so far is appended.
                        if (para_max <= para)
                        {
                            para_max = para;
                            choice_ids.Add(target_ids[i]);
                        }
                    }
                }
            }
        }
        if (0 < choice_ids.Count)
        {
            // ChoiceFromType applies the category's type priority to the cheaper candidates.
            return ChoiceFromType(_category, choice_ids);
        }

        return -1;
    }

    /// <summary>
    /// 指定配列から指定人数がコスト以下で編成できる場合は指定配列のIDを返す
    /// </summary>
    /// <returns>残コスト</returns>
    /// <param name="_category">Category.</param>
    /// <param name="_selected_ids">Selected identifiers.</param>
    /// <param name="_master_ids">Master identifiers.</param>
    /// <param name="_need_player_count">Need player count.</param>
    /// <param name="_cost_remain">残りコスト</param>
    /// <param name="_is_choice_from_all_members">True:全ポジションから選ぶ、False:指定されたポジションからのみ選ぶ</param>
    private int ChoiceMember(E_CATEGORY _category, ArrayList _selected_ids, long[] _master_ids, int _need_player_count, int _cost_remain, bool _is_choice_from_all_members)
    {
        // need_player counts down as players are added. _cost_remain is a copy that this method
        // reduces and repairs, and it is returned as the new budget.
        int need_player = _need_player_count;
        // Fails with -1 at once if the pool is smaller than the number required. Otherwise players
        // are added one at a time until enough are chosen.
        if (_master_ids.Length >= _need_player_count)
        {
            while (0 < need_player)
            {
                // 指定リストから選択できるメンバを最大にしたのIDを返す
                long id = GetParaMaxId(_category, _master_ids, (long[])_selected_ids.ToArray(typeof(long)));

                // -1 from GetParaMaxId means the pool has no unpicked player left, and the whole
                // category fails.
                if (0 <= id)
                {
                    _selected_ids.Add(id);
                    need_player--;

                    int cost = costs[id];
                    // The new player is kept even if the budget goes negative; the repair loop
                    // below swaps expensive members for cheaper ones until it reaches zero or
                    // more.
                    _cost_remain = _cost_remain - cost;

                    // コストが足りない場合は
                    while (0 > _cost_remain)
                    {
                        // コストが重い順の選手リストを作成
                        ArrayList dc_work = new ArrayList();		// 置き換え対象から除外した選手のid保管用
                        int cost_work = -1;		// コスト配列保管用
                        int order = -1;			// 置き換え対象のインデックス
                        int order_cost = -1;	// 置き換え対象のコスト
                        long res = -1;			// 置き換え先のID
                        // cost_work starts above any real cost, so the first pass always runs.
                        // After each failed swap it drops to the cost just tried, and the search
                        // ends once that falls below the new player's cost or reaches zero.
                        cost_work = 9999999;
                        while (cost_work >= cost && 0 < cost_work)
                        {
                            order = -1;
                            order_cost = -1;
                            // Finds the most expensive selected member not yet tried (tracked in
                            // dc_work). The scan covers every member chosen so far for this
                            // category, including earlier positions such as the GK. Among equal
                            // costs, < keeps the first such member, while DEFENCE's <= keeps the
                            // last.
                            for (int i = 0; i < _selected_ids.Count; i++)
                            {
                                int _cost = costs[(long)_selected_ids[i]];
                                bool flag = false;
                                if (_category == E_CATEGORY.DEFENCE)
                                {
                                    flag = order_cost <= _cost;
                                }
                                else
                                {
                                    flag = order_cost < _cost;
                                }

                                if (flag)
                                {
                                    bool check = true;
                                    for (int j = 0; j < dc_work.Count; j++)
                                    {
                                        if ((long)_selected_ids[i] == (long)dc_work[j])
                                        {
                                            check = false;
                                            break;
                                        }
                                    }
                                    if (check)
                                    {
                                        order = i;
                                        order_cost = _cost;
                                    }
                                }
                            }
                            // Every member has already been tried, so the inner search gives up.
                            if (0 > order)
                            {
                                // 全員除名されてしまった場合は、編成NG
                                break;
                            }
                            // Recorded before the lookup so the next pass moves on to the next
                            // most expensive member.
                            dc_work.Add(_selected_ids[order]);
                            // 置き換え先の取得
                            res = GetAlternatePlayer(_category, (long)_selected_ids[order], _selected_ids, _is_choice_from_all_members);
                            if (0 <= res)
                            {
                                break;
                            }
                            cost_work = order_cost;
                        }

                        // No member could be replaced, or no cheaper alternative exists, so the
                        // category cannot be built within cost_max.
                        if ((0 > res) || (0 > order))
                        {
                            // 編成失敗
                            return -1;
                        }
                        else
                        {
                            // The replacement is made in place, keeping the GK, DF, MF, FW blocks
                            // that RearrangementOrder expects. Example: the budget is -3 after
                            // adding a cost-12 player; if that player is tried and a cost-8
                            // alternative exists, the budget becomes -3 + 12 - 8 = 1 and the
                            // repair ends.
                            int remove_cost = costs[(long)_selected_ids[order]];
                            int alt_cost = costs[res];
                            // 置き換え先を編成に登録、不必要になった選手を削除
                            _selected_ids[order] = res;
                            _cost_remain += remove_cost - alt_cost;
                            // Re-checks the budget; if it is still negative, another swap is
                            // attempted with a fresh dc_work.
                            continue;
                        }
                    }
                }
                else
                {
                    // 編成失敗
                    return -1;
                }
            }

            // Remaining budget, zero or more, passed to the next position's call.
            return _cost_remain;
        }
        return -1;
    }

    /// <summary>
    /// フォーメーションDF,MF,FWの最適振り分けをする
    /// </summary>
    /// <returns>The from higher5.</returns>
    /// <param name="_category">Category.</param>
    private int[] DistributeFromHigher5(E_CATEGORY _category)
    {
        // ary[0] holds the FW count, ary[1] MF and ary[2] DF, which is the layout the Choice
        // methods read. Each case fills ten outfield slots and stores the matching formation.
        int[] ary = new int[3];

        // 各ポジションの所持人数を取得
        int fw_count = 0;
        int mf_count = 0;
        int df_count = 0;
        // Only the first five FW, MF or DF players in id_all order are counted; other positions
        // are skipped without using up a count. Example: FW, GK, MF, MF, DF, FW gives fw 2, mf 2,
        // df 1.
        for (int i = 0, cnt = 0; cnt < 5 && i < id_all.Length; i++)
        {
            switch ((UI_get_comm_datas.E_PLAYER_POSITION)positions[id_all[i]])
            {
            case UI_get_comm_datas.E_PLAYER_POSITION.FW:
                fw_count++;
                cnt++;
                break;
            case UI_get_comm_datas.E_PLAYER_POSITION.MF:
                mf_count++;
                cnt++;
                break;
            case UI_get_comm_datas.E_PLAYER_POSITION.DF:
                df_count++;
                cnt++;
                break;
            default:
                break;
            }
        }

        // Fewer than five outfield players in id_all, so the category cannot be built.
        if (5 > (df_count + mf_count + fw_count))
        {
            return null;
        }

        // 各フォーメーションの最大所持人数にチェック
        switch (fw_count)
        {
        // The cases cover every split of five, so df_count is implied by fw and mf. A sample with
        // more forwards leads to a formation with more forwards; fw 2, mf 2 gives 3-5-2 with ary =
        // {2, 5, 3}.
        case 5:
            ary[2] = 3;
            ary[1] = 4;
            ary[0] = 3;
            selected_formations[System.Convert.ToInt32(_category)] =
                UI_formation_datas.E_FORMATION.F_3_4_3_1v_1;
            break;
        case 4:
            switch (mf_count)
            {
            case 1:
                ary[2] = 3;
                ary[1] = 4;
                ary[0] = 3;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_3_4_3_1v_1;
                break;
            case 0:
                ary[2] = 4;
                ary[1] = 3;
                ary[0] = 3;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_4_3_3_tv_1;
                break;
            default:
                break;
            }
            break;
        case 3:
            switch (mf_count)
            {
            case 2:
                ary[2] = 3;
                ary[1] = 4;
                ary[0] = 3;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_3_4_3_1v_1;
                break;
            case 1:
                ary[2] = 3;
                ary[1] = 4;
                ary[0] = 3;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_3_4_3_1v_1;
                break;
            case 0:
                ary[2] = 4;
                ary[1] = 3;
                ary[0] = 3;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_4_3_3_tv_1;
                break;
            default:
                break;
            }
            break;
        case 2:
            switch (mf_count)
            {
            case 3:
                ary[2] = 3;
                ary[1] = 5;
                ary[0] = 2;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_3_5_2_1v_1;
                break;
            case 2:
                ary[2] = 3;
                ary[1] = 5;
                ary[0] = 2;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_3_5_2_1v_1;
                break;
            case 1:
                ary[2] = 4;
                ary[1] = 4;
                ary[0] = 2;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_4_4_2_1v_1;
                break;
            case 0:
                ary[2] = 4;
                ary[1] = 4;
                ary[0] = 2;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_4_4_2_1v_1;
                break;
            default:
                break;
            }
            break;
        case 1:
            switch (mf_count)
            {
            case 4:
                ary[2] = 3;
                ary[1] = 6;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_3_6_1_1v_1;
                break;
            case 3:
                ary[2] = 3;
                ary[1] = 6;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_3_6_1_1v_1;
                break;
            case 2:
                ary[2] = 4;
                ary[1] = 5;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_4_5_1_1v_1;
                break;
            case 1:
                ary[2] = 5;
                ary[1] = 4;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_5_4_1_1v_1;
                break;
            case 0:
                ary[2] = 5;
                ary[1] = 4;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_5_4_1_1v_1;
                break;
            default:
                break;
            }
            break;
        // With no forwards in the sample, the formation still uses one. Samples with three or more
        // MF give 4-5-1, and the rest give 5-4-1.
        case 0:
            switch (mf_count)
            {
            case 5:
                ary[2] = 4;
                ary[1] = 5;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_4_5_1_1v_1;
                break;
            case 4:
                ary[2] = 4;
                ary[1] = 5;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_4_5_1_1v_1;
                break;
            case 3:
                ary[2] = 4;
                ary[1] = 5;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_4_5_1_1v_1;
                break;
            case 2:
                ary[2] = 5;
                ary[1] = 4;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_5_4_1_1v_1;
                break;
            case 1:
                ary[2] = 5;
                ary[1] = 4;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_5_4_1_1v_1;
                break;
            case 0:
                ary[2] = 5;
                ary[1] = 4;
                ary[0] = 1;
                selected_formations[System.Convert.ToInt32(_category)] =
                    UI_formation_datas.E_FORMATION.F_5_4_1_1v_1;
                break;
            default:
                break;
            }
            break;
        default:
            break;
        }

        // The counts always total ten, matching the ten outfield slots filled after the GK.
        return ary;
    }

    /// <summary>
    /// バランス型の編成を作成する
    /// </summary>
    /// <returns><c>true</c>, if baranse member was choiced, <c>false</c> otherwise.</returns>
    private bool ChoiceBaranceMember()
    {
        // Fixed 4-4-2. The GK is picked first, then DF, MF and FW, each call spending the budget
        // left by the previous one. Any -1 aborts, and Init passes false to this category's
        // button.
        int fw_count = 2;
        int mf_count = 4;
        int df_count = 4;
        int gk_count = 1;

        int cost_remain = cost_max;
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.BARANCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.BARANCE)], id_gk, gk_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.BARANCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.BARANCE)], id_df, df_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.BARANCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.BARANCE)], id_mf, mf_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.BARANCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.BARANCE)], id_fw, fw_count, cost_remain, false)))
        {
            return false;
        }

        // The formation is stored only after all four positions succeed, and RearrangementOrder
        // needs it to read slot areas.
        selected_formations[System.Convert.ToInt32(E_CATEGORY.BARANCE)] = UI_formation_datas.E_FORMATION.F_4_4_2_1v_1;
        RearrangementOrder(selected_formations[System.Convert.ToInt32(E_CATEGORY.BARANCE)], selected_ids[System.Convert.ToInt32(E_CATEGORY.BARANCE)], df_count, mf_count, fw_count);

        return true;
    }

    /// <summary>
    /// 攻撃型の編成を作成する
    /// </summary>
    /// <returns><c>true</c>, if offence member was choiced, <c>false</c> otherwise.</returns>
    private bool ChoiceOffenceMember()
    {
        // Fixed 3-4-3, using the same GK, DF, MF, FW order and shared budget.
        int fw_count = 3;
        int mf_count = 4;
        int df_count = 3;
        int gk_count = 1;

        int cost_remain = cost_max;
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.OFFENCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.OFFENCE)], id_gk, gk_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.OFFENCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.OFFENCE)], id_df, df_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.OFFENCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.OFFENCE)], id_mf, mf_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.OFFENCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.OFFENCE)], id_fw, fw_count, cost_remain, false)))
        {
            return false;
        }

        selected_formations[System.Convert.ToInt32(E_CATEGORY.OFFENCE)] = UI_formation_datas.E_FORMATION.F_3_4_3_1v_1;
        RearrangementOrder(selected_formations[System.Convert.ToInt32(E_CATEGORY.OFFENCE)], selected_ids[System.Convert.ToInt32(E_CATEGORY.OFFENCE)], df_count, mf_count, fw_count);

        return true;
    }

    /// <summary>
    /// 守備型の編成を作成する
    /// </summary>
    /// <returns><c>true</c>, if defence member was choiced, <c>false</c> otherwise.</returns>
    private bool ChoiceDefenceMember()
    {
        // Fixed 5-4-1. The DEFENCE category also changes which equal-cost member ChoiceMember
        // tries to replace first.
        int fw_count = 1;
        int mf_count = 4;
        int df_count = 5;
        int gk_count = 1;

        int cost_remain = cost_max;
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.DEFENCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.DEFENCE)], id_gk, gk_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.DEFENCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.DEFENCE)], id_df, df_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.DEFENCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.DEFENCE)], id_mf, mf_count, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.DEFENCE, selected_ids[System.Convert.ToInt32(E_CATEGORY.DEFENCE)], id_fw, fw_count, cost_remain, false)))
        {
            return false;
        }

        selected_formations[System.Convert.ToInt32(E_CATEGORY.DEFENCE)] = UI_formation_datas.E_FORMATION.F_5_4_1_1v_1;
        RearrangementOrder(selected_formations[System.Convert.ToInt32(E_CATEGORY.DEFENCE)], selected_ids[System.Convert.ToInt32(E_CATEGORY.DEFENCE)], df_count, mf_count, fw_count);

        return true;
    }

    /// <summary>
    /// パワー型の編成を作成する
    /// </summary>
    /// <returns><c>true</c>, if power member was choiced, <c>false</c> otherwise.</returns>
    private bool ChoicePowerMember()
    {
        // Counts come from DistributeFromHigher5, which also stores the formation. A null result
        // aborts before any member is chosen.
        int cost_remain = cost_max;
        int[] ary;
        if (null == (ary = DistributeFromHigher5(E_CATEGORY.POWER)))
        {
            return false;
        }

        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.POWER, selected_ids[System.Convert.ToInt32(E_CATEGORY.POWER)], id_gk, 1, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.POWER, selected_ids[System.Convert.ToInt32(E_CATEGORY.POWER)], id_df, ary[2], cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.POWER, selected_ids[System.Convert.ToInt32(E_CATEGORY.POWER)], id_mf, ary[1], cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.POWER, selected_ids[System.Convert.ToInt32(E_CATEGORY.POWER)], id_fw, ary[0], cost_remain, false)))
        {
            return false;
        }

        // No formation is assigned here because DistributeFromHigher5 already set it; the DF, MF,
        // FW counts are passed in that order.
        RearrangementOrder(selected_formations[System.Convert.ToInt32(E_CATEGORY.POWER)], selected_ids[System.Convert.ToInt32(E_CATEGORY.POWER)], ary[2], ary[1], ary[0]);

        return true;
    }

    /// <summary>
    /// スピード型の編成を作成する
    /// </summary>
    /// <returns><c>true</c>, if speed member was choiced, <c>false</c> otherwise.</returns>
    private bool ChoiceSpeedMember()
    {
        // Same flow as ChoicePowerMember; only the category differs, which changes type priority
        // in ChoiceFromType.
        int cost_remain = cost_max;
        int[] ary;
        if (null == (ary = DistributeFromHigher5(E_CATEGORY.SPEED)))
        {
            return false;
        }

        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.SPEED, selected_ids[System.Convert.ToInt32(E_CATEGORY.SPEED)], id_gk, 1, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.SPEED, selected_ids[System.Convert.ToInt32(E_CATEGORY.SPEED)], id_df, ary[2], cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.SPEED, selected_ids[System.Convert.ToInt32(E_CATEGORY.SPEED)], id_mf, ary[1], cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.SPEED, selected_ids[System.Convert.ToInt32(E_CATEGORY.SPEED)], id_fw, ary[0], cost_remain, false)))
        {
            return false;
        }

        RearrangementOrder(selected_formations[System.Convert.ToInt32(E_CATEGORY.SPEED)], selected_ids[System.Convert.ToInt32(E_CATEGORY.SPEED)], ary[2], ary[1], ary[0]);

        return true;
    }

    /// <summary>
    /// テクニック型の編成を作成する
    /// </summary>
    /// <returns><c>true</c>, if technique member was choiced, <c>false</c> otherwise.</returns>
    private bool ChoiceTechniqueMember()
    {
        // Same flow as ChoicePowerMember, with TECHNIQUE type priority.
        int cost_remain = cost_max;
        int[] ary;
        if (null == (ary = DistributeFromHigher5(E_CATEGORY.TECHNIQUE)))
        {
            return false;
        }

        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.TECHNIQUE, selected_ids[System.Convert.ToInt32(E_CATEGORY.TECHNIQUE)], id_gk, 1, cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.TECHNIQUE, selected_ids[System.Convert.ToInt32(E_CATEGORY.TECHNIQUE)], id_df, ary[2], cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.TECHNIQUE, selected_ids[System.Convert.ToInt32(E_CATEGORY.TECHNIQUE)], id_mf, ary[1], cost_remain, false)))
        {
            return false;
        }
        if (0 > (cost_remain = ChoiceMember(E_CATEGORY.TECHNIQUE, selected_ids[System.Convert.ToInt32(E_CATEGORY.TECHNIQUE)], id_fw, ary[0], cost_remain, false)))
        {
            return false;
        }

        RearrangementOrder(selected_formations[System.Convert.ToInt32(E_CATEGORY.TECHNIQUE)], selected_ids[System.Convert.ToInt32(E_CATEGORY.TECHNIQUE)], ary[2], ary[1], ary[0]);

        return true;
    }

    /// <summary>
    /// Ons the back button.
    /// </summary>
    private void OnFinishToBack()
    {
        // ユーザ情報RTex保存先をアクティブON
        if (null != go_player_icon_rtex_root)
        {
            // Undoes the hiding done in Awake, on every close path.
            go_player_icon_rtex_root.SetActive(true);
        }
        // 出力するメソッドがやってきていれば出力
        if (null != go_receiver && !string.IsNullOrEmpty(receiver_fuc_name))
        {
            // Every close goes through here, including after a category is saved, so the receiver
            // is notified either way.
            go_receiver.SendMessage(receiver_fuc_name);
        }
        // ポップアップDLGを消す
        Close();
    }

    /// <summary>
    /// おすすめ編成をDBに保存する
    /// </summary>
    private void SetOsusumeHensei(E_CATEGORY _category)
    {
        // 入力された値を取得する(メンバ)
        decide_members = selected_ids[System.Convert.ToInt32(_category)];

        // 入力された値を取得する(フォーメーション)
        decide_formation = selected_formations[System.Convert.ToInt32(_category)];

        // 要素ID取得.
        LdbUser ldb_user = (LdbUser)LDBManager.Instance.GetTable<LdbUser>();
        // decide_members refers to the category's own list, not a copy, so a later Init that
        // clears it also empties decide_members. The user's deck_id selects which deck gets the
        // new formation; if none matches, the formation is left as it was.
        int attached_deck_id = ldb_user.Deck_id;

        // 対象デッキのフォーメーションの変更
        LdbDeck ldb_deck = (LdbDeck)LDBManager.Instance.GetTable<LdbDeck>();
        int d;
        for (d = 0; d < ldb_deck.decks.Length; d++)
        {
            if (attached_deck_id == ldb_deck.decks[d].deck_id)
            {
                // LDBのフォーメーションを差し替え
                ldb_deck.decks[d].formation = System.Convert.ToInt32(decide_formation);

                break;
            }
        }

        // Members and positions are written to the deck at GetMyDeckIndex, found by a separate
        // lookup from the loop above. Nothing is written when that index is negative.
        int index_me = UI_get_comm_datas.GetMyDeckIndex();

        if (0 <= index_me)
        {
            // 最後に保存したKEYMAN、CK、FK、PK選手IDを保持(存在しない場合はその他の人間からセットする為に利用する)
            bool b_keyman = false;
            bool b_ck = false;
            bool b_fk = false;
            bool b_pk = false;

            // 自軍のデッキから送られてきたメンバにレコードを変更
            for (int j = 0; j < 11; j++)
            {
                // Exactly eleven members are read. A successful category holds 1 GK plus 10
                // outfield players, in slot order GK, DF, MF, FW after RearrangementOrder.
                ldb_deck.decks[index_me].player_mng_id[j] = (long)decide_members[j];

                // 変更前
                if (ldb_deck.decks[index_me].player_mng_id[j] == ldb_deck.decks[index_me].keyman_player_mng_id)
                {
                    b_keyman = true;    // KEYMAN チェックフラグをON
                }
                if (ldb_deck.decks[index_me].player_mng_id[j] == ldb_deck.decks[index_me].ck_player_mng_id)
                {
                    b_ck = true;    // CK チェックフラグをON
                }
                if (ldb_deck.decks[index_me].player_mng_id[j] == ldb_deck.decks[index_me].fk_player_mng_id)
                {
                    b_fk = true;    // FK チェックフラグをON
                }
                if (ldb_deck.decks[index_me].player_mng_id[j] == ldb_deck.decks[index_me].pk_player_mng_id)
                {
                    b_pk = true;    // PK チェックフラグをON
                }

                Vector2 set_v2 = Vector2.zero;
                // Formation data entry 3 + j gives slot j's position, the same offset
                // RearrangementOrder uses, so the member order and slot positions line up.
                UI_formation_datas.s_position_data p_data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(System.Convert.ToInt32(decide_formation), (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + j));
                // The stored position is scaled by 192.5 and 255, snapped by AdjustGrid, then
                // divided back, so field_pos keeps the grid-aligned value in the original scale.
                // For example, x 0.5 becomes 96.25 before snapping.
                set_v2.x = p_data.position_x * 192.5f;
                set_v2.y = p_data.position_y * 255f;

                set_v2 = UI_formation_datas.AdjustGrid(set_v2);

                set_v2.x = set_v2.x / 192.5f;
                set_v2.y = set_v2.y / 255f;

                ldb_deck.decks[index_me].field_pos[j] = set_v2;
            }

            // 確認用
            if (!b_keyman)
            {
                // Roles whose holder left the squad are reassigned by ReSetRoll from the updated
                // deck record.
                ldb_deck.decks[index_me].keyman_player_mng_id = UI_get_comm_datas.ReSetRoll(ldb_deck.decks[index_me], UI_get_comm_datas.E_ROLL.KEYMAN);
            }
            if (!b_ck)
            {
                ldb_deck.decks[index_me].ck_player_mng_id = UI_get_comm_datas.ReSetRoll(ldb_deck.decks[index_me], UI_get_comm_datas.E_ROLL.CK);
            }
            if (!b_fk)
            {
                ldb_deck.decks[index_me].fk_player_mng_id = UI_get_comm_datas.ReSetRoll(ldb_deck.decks[index_me], UI_get_comm_datas.E_ROLL.FK);
            }
            if (!b_pk)
            {
                ldb_deck.decks[index_me].pk_player_mng_id = UI_get_comm_datas.ReSetRoll(ldb_deck.decks[index_me], UI_get_comm_datas.E_ROLL.PK);
            }
        }
        
        // 選手編成に通知する
        if (null != go_player_hensei)
        {
            // Notifies the player-formation object found in Awake so it can refresh; this is
            // skipped if that object was not found.
            go_player_hensei.SendMessage("OnSelectOsusumeHensei");
        }

        // ポップアップを消す
        OnFinishToBack();
    }

    /// <summary>
    /// Sets the message receiver.
    /// </summary>
    /// <param name="go_receiver">Go receiver.</param>
    /// <param name="fuc_name">Fuc name.</param>
    public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
    {
        // Passing null or an empty name turns the close notification off.
        go_receiver = _go_receiver;
        receiver_fuc_name = _fuc_name;
    }

    /// <summary>
    /// Ons the click close.
    /// </summary>
    private void OnClickClose()
    {
        // ポップアップを消す
        OnFinishToBack();
    }

    /// <summary>
    /// Ons the click barance.
    /// </summary>
    private void OnClickBarance()
    {
        // おすすめ編成をDBに保存する
        SetOsusumeHensei(E_CATEGORY.BARANCE);
    }

    /// <summary>
    /// Ons the click offence.
    /// </summary>
    private void OnClickOffence()
    {
        // おすすめ編成をDBに保存する
        SetOsusumeHensei(E_CATEGORY.OFFENCE);
    }

    /// <summary>
    /// Ons the click defence.
    /// </summary>
    private void OnClickDefence()
    {
        // おすすめ編成をDBに保存する
        SetOsusumeHensei(E_CATEGORY.DEFENCE);
    }

    /// <summary>
    /// Ons the click power.
    /// </summary>
    private void OnClickPower()
    {
        // おすすめ編成をDBに保存する
        SetOsusumeHensei(E_CATEGORY.POWER);
    }

    /// <summary>
    /// Ons the click speed.
    /// </summary>
    private void OnClickSpeed()
    {
        // おすすめ編成をDBに保存する
        SetOsusumeHensei(E_CATEGORY.SPEED);
    }

    /// <summary>
    /// Ons the click technique.
    /// </summary>
    private void OnClickTechnique()
    {
        // おすすめ編成をDBに保存する
        SetOsusumeHensei(E_CATEGORY.TECHNIQUE);
    }

    /// <summary>
    /// Rearrangements the order.
    /// </summary>
    /// <returns>The order.</returns>
    /// <param name="_formation_id">Formation identifier.</param>
    /// <param name="_selected_ids">Selected identifiers.</param>
    /// <param name="_df_count">Df count.</param>
    /// <param name="_mf_count">Mf count.</param>
    /// <param name="_fw_count">Fw count.</param>
    private void RearrangementOrder(UI_formation_datas.E_FORMATION _formation_id, ArrayList _selected_ids, int _df_count, int _mf_count, int _fw_count)
    {
        // Reorders the ten outfield entries at indices 1 to 10; index 0, the GK, is left alone.
        // Slot areas come from formation data at 3 + slot index, starting at slot 1, and are split
        // into DF, MF and FW blocks by the given counts.
        int index = 1;
        long[] df_ids = new long[_df_count];
        long[] mf_ids = new long[_mf_count];
        long[] fw_ids = new long[_fw_count];
        int[] df_areas = new int[_df_count];
        int[] mf_areas = new int[_mf_count];
        int[] fw_areas = new int[_fw_count];

        // 指定フォーメーションを元にDB並びテーブルのエリアIDを作成
        index = 1;
        for (int i = 0; i < _df_count; i++)
        {
            UI_formation_datas.s_position_data p_data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(System.Convert.ToInt32(_formation_id), (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + index));
            df_areas[i] = System.Convert.ToInt32(p_data.area);
            // -1 marks a slot that RearrangementOrderAtPosition can still fill.
            df_ids[i] = -1;
            index++;
        }
        for (int i = 0; i < _mf_count; i++)
        {
            UI_formation_datas.s_position_data p_data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(System.Convert.ToInt32(_formation_id), (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + index));
            mf_areas[i] = System.Convert.ToInt32(p_data.area);
            mf_ids[i] = -1;
            index++;
        }
        for (int i = 0; i < _fw_count; i++)
        {
            UI_formation_datas.s_position_data p_data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(System.Convert.ToInt32(_formation_id), (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + index));
            fw_areas[i] = System.Convert.ToInt32(p_data.area);
            fw_ids[i] = -1;
            index++;
        }

        // 選手の得意エリアとDBのエリアIDを比較して並べ直す
        index = 1;
        // Each call reads its block from _selected_ids starting at index and returns the start of
        // the next block. _selected_ids is not written until all three blocks are placed, so every
        // read sees the original order.
        index = RearrangementOrderAtPosition(_selected_ids, index, df_ids, df_areas);
        index = RearrangementOrderAtPosition(_selected_ids, index, mf_ids, mf_areas);
        index = RearrangementOrderAtPosition(_selected_ids, index, fw_ids, fw_areas);

        // 選手の順番を作成
        index = 1;
        for (int i = 0; i < _df_count; i++)
        {
            // Writes the placed ids back in slot order: DF, then MF, then FW.
            _selected_ids[index] = df_ids[i];
            index++;
        }
        for (int i = 0; i < _mf_count; i++)
        {
            _selected_ids[index] = mf_ids[i];
            index++;
        }
        for (int i = 0; i < _fw_count; i++)
        {
            _selected_ids[index] = fw_ids[i];
            index++;
        }
    }

    /// <summary>
    /// 得意エリアに最も近いテーブルのエリアIDを取得する
    /// </summary>
    /// <returns>The best area identifier.</returns>
    /// <param name="_player_areas">Player areas.</param>
    /// <param name="_position_proper_val">Position proper value.</param>
    private int GetBestAreaId(int[] _player_areas, int _position_proper_val)
    {
        // Returns the index of the first element equal to _position_proper_val, retrying with the
        // next lower value down to 1, or -1 if none matches. Example: [0, 2, 1, 2] with 3 has no
        // 3, and its first 2 is at index 1, so the result is 1.
        int id = -1;
        for (int j = 0; j < _player_areas.Length; j++)
        {
            if (_position_proper_val == _player_areas[j])
            {
                id = j;
                break;
            }
        }

        if (0 > id)
        {
            // Recursion stops once the value would drop below 1.
            if (1 <= _position_proper_val - 1)
            {
                id = GetBestAreaId(_player_areas, _position_proper_val - 1);
            }
        }

        return id;
    }

    /// <summary>
    /// ポジション単位で得意エリアとエリアIDを照らし合わせて順番を整える
    /// </summary>
    /// <returns>The order at position.</returns>
    /// <param name="_selected_ids">Selected identifiers.</param>
    /// <param name="_index">Index.</param>
    /// <param name="_player_ids">Player identifiers.</param>
    /// <param name="_area_ids">Area identifiers.</param>
    private int RearrangementOrderAtPosition(ArrayList _selected_ids, int _index, long[] _player_ids, int[] _area_ids)
    {
        // Players are placed in the order they appear in _selected_ids, so earlier players claim
        // matching slots first.
        for (int j = 0; j < _player_ids.Length; j++)
        {
            long id = (long)_selected_ids[_index];
            // Searches the player's speciality array for its best value of 3, then 2, then 1. The
            // index found is compared against the slot area ids below.
            int[] player_areas = UI_get_comm_datas.GetPlayerSpecialityArea(id, false);

            int area_id = GetBestAreaId(player_areas, 3);

            int notset = -1;
            bool rounding = false;
            // ベストエリアIDを元にポジション要素の順番に近いエリアIDに挿入していく
            for (int k = 0; k < _player_ids.Length; k++)
            {
                // Only free slots are considered. The first free slot whose area equals the
                // player's best index takes the player, and notset remembers the last free slot
                // seen.
                if (0 > _player_ids[k])
                {
                    notset = k;
                    // 挿入可能かをチェク
                    if (area_id == _area_ids[k])
                    {
                        _player_ids[k] = id;
                        rounding = true;
                        break;
                    }
                }
            }

            // 一致するエリアが無い場合は空いている要素に入れる
            if (!rounding && 0 <= notset)
            {
                // With no matching free slot, the scan ran to the end, so the player goes into the
                // last free slot. The block has as many slots as players, so a free slot always
                // remains.
                _player_ids[notset] = id;
            }
            _index++;
        }

        // Index of the first entry after this block, used as the next block's start.
        return _index;
    }
}
