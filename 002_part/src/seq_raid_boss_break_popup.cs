/*
 * Shows the result popup after a raid boss is broken, in one of four layouts chosen by E_KIND.
 * Init reads the break count, then searches the raid status list for unannounced broken bosses
 * that match the kind's finder and breaker rules, summing their gacha points and collecting friend
 * attackers. It then positions and toggles each content block from the per-kind tables and builds
 * attacker banners. Boss ids collected by Init are marked announced in OnDestroy, and closing runs
 * onFinished before Close.
 */
using UnityEngine;
using System.Collections.Generic;

public class seq_raid_boss_break_popup : SeqPopup
{
    public enum E_KIND
    {
        I_I,
        F_I,
        I_F,
        F_F,
        MAX,
    }

    /// <summary>
    /// Indexes into tr_contents and into the second dimension of is_disp; MAX sizes them.
    /// </summary>
    public enum E_CONTENTS
    {
        TITLE,
        COMMENT,
        BREAK_COUNT,
        GACHA_POINT,
        BREAKER,
        BREAKERS,
        MAX
    }

    private const int kind_max = (int)E_KIND.MAX;
    private const int contents_max = (int)E_CONTENTS.MAX;

    public delegate void OnFinished();
    public OnFinished onFinished;

    public Transform tr_window;
    public Transform tr_close_button;
    public Transform tr_contents_root;
    /// <summary>
    /// Expected to hold one entry per E_CONTENTS value, in order. The last loop of Init indexes
    /// is_disp with every tr_contents index, so more than MAX entries would go out of range.
    /// </summary>
    public Transform[] tr_contents;
    public UILabel label_comment;
    public EventRankDisplayNumber break_count_number;
    public UI_EPDP_NowRankController ctrl_break_count;
    public EventRankDisplayNumber gacha_point_number;
    public UI_ERBT_GachaPointController ctrl_gacha_point;
    public GameObject go_attacker_root;
    public GameObject go_attackers_root;
    public UIGrid grid_attackers_root;
    public BoxCollider col_attackers_grid;

    /// <summary>
    /// Filled by Init and consumed by OnDestroy; it is cleared at each Init, so only the latest
    /// search gets marked.
    /// </summary>
    private List<int> target_boss_ids = new List<int>();

    /// <summary>
    /// Rows are kinds and columns are E_CONTENTS. Every kind shows title, comment and gacha point,
    /// break count shows only for I_I and I_F, the single breaker only for I_F, and the breakers
    /// list only for F_F.
    /// </summary>
    private bool[,] is_disp = new bool[kind_max, contents_max] {
        {true,true,true,true,false,false},{true,true,false,true,false,false},{true,true,true,true,true,false},{true,true,false,true,false,true}
    };
    /// <summary>
    /// Per-kind layout values, all indexed by the E_KIND number; e.g. F_F gives window height 864,
    /// close button y -366 and title y 362.
    /// </summary>
    private float[] window_height = new float[kind_max] { 704, 604, 904, 864 };
    private float[] close_button_y = new float[kind_max] { -286, -236, -386, -366 };
    private float[] title_y = new float[kind_max] { 280, 230, 376, 362 };
    private float[] comment_y = new float[kind_max] { 190, 145, 290, 276 };
    private float[] break_count_y = new float[kind_max] { 10, 0, 90, 0 };
    private float[] gacha_point_y = new float[kind_max] { -128, -72, -54, 72 };
    /// <summary>
    /// friend_1_y places the single breaker block for I_F and friend_y places the list for F_F; the
    /// other kinds hold 0.
    /// </summary>
    private float[] friend_1_y = new float[kind_max] { 0, 0, -250, 0 };
    private float[] friend_y = new float[kind_max] { 0, 0, 0, -174 };

    /// <summary>
    /// Subject of the comment label, chosen by the breaker letter: the user for I_I and F_I, and
    /// the friend for I_F and F_F.
    /// </summary>
    private string[] breaker_name = new string[kind_max] {
        "あなた","あなた","フレンド","フレンド"
    };

    private void OnClickClose()
    {
        // onFinished runs before Close, both for the button and for the back key, which Awake
        // routes here.
        if (onFinished != null) onFinished();
        Close();
    }

    void Awake()
    {
        canReturnByHWButton = true;
        this.back_sequence = string.Empty;
        on_back_button = OnClickClose;
    }

    void OnDestroy()
    {
        // Marks every boss id collected by the last Init with SetKillAnnounced; this runs whenever
        // the popup is destroyed, not only through the close button.
        var ler = LDBManager.Instance.GetTable<LdbEventRaid>();
        foreach (int id in target_boss_ids)
        {
            ler.SetKillAnnounced(id);
        }

        base.OnDestroy();
    }

    public void Init(E_KIND _kind)
    {
        // kind indexes every per-kind array, so _kind must be below MAX.
        int kind = (int)_kind;

        target_boss_ids.Clear();
        int break_count = 0;
        int gacha_point = 0;
        List<UI_ERBUBP_FriendBannerController.Attacker> attackers = new List<UI_ERBUBP_FriendBannerController.Attacker>();

        // ログインID取得
        var ldb_login = LDBManager.Instance.GetTable<LdbLogin>();
        // myId is compared against finder_id and kill_user_id in each search below.
        int myId = ldb_login.User_id;

        // In debug mode no table is read, and fixed numbers and sample attackers are used instead;
        // target_boss_ids stays empty, so nothing is marked on destroy.
        if (!EventRaidBossTop.RAID_BOSS_DEBUG)
        {
            // データベース取得チェック
            var ldb_er = LDBManager.Instance.GetTable<LdbEventRaid>();

            // シュート回数
            break_count = ldb_er.shoot_point;

            // The four searches share the same filters and differ only in whether finder and
            // breaker must equal myId. I_I, F_I and I_F stop at the first match, while F_F has no
            // closing break and collects every match.
            if (_kind == E_KIND.I_I)
            {
                gacha_point = 0;
                // リストの最初から終わるまで繰り返し
                foreach (LdbEventRaid.RaidStatus rs in ldb_er.raid_status)
                {
                    // 他人参加ボスは除外
                    if (rs.join_flag == 2) continue;

                    // ステータスが破壊でなければ除外
                    if (rs.status != 2) continue;

                    // 発見者が自分以外なら除外
                    if (myId != rs.finder_id) continue;

                    // 破壊者が自分以外なら除外
                    if (myId != rs.kill_user_id) continue;

                    // 通知済みなら除外
                    if (ldb_er.CheckRaidBossStatus(rs.raid_boss_id, 1)) continue;

                    target_boss_ids.Add(rs.raid_boss_id);

                    // Only this one boss's points are counted, so gacha_point ends up equal to
                    // that boss's gacha_point.
                    gacha_point += rs.gacha_point;
                    // ボスを見つけたら終了
                    break;
                }
            }
            else if (_kind == E_KIND.F_I)
            {
                gacha_point = 0;
                // リストの最初から終わるまで繰り返し
                foreach (LdbEventRaid.RaidStatus rs in ldb_er.raid_status)
                {
                    // 他人参加ボスは除外
                    if (rs.join_flag == 2) continue;

                    // ステータスが破壊でなければ除外
                    if (rs.status != 2) continue;

                    // 発見者が自分なら除外
                    if (myId == rs.finder_id) continue;

                    // 破壊者が自分以外なら除外
                    if (myId != rs.kill_user_id) continue;

                    // 通知済みなら除外
                    if (ldb_er.CheckRaidBossStatus(rs.raid_boss_id, 1)) continue;

                    target_boss_ids.Add(rs.raid_boss_id);

                    gacha_point += rs.gacha_point;
                    // ボスを見つけたら終了
                    break;
                }
            }
            else if (_kind == E_KIND.I_F)
            {
                gacha_point = 0;
                // リストの最初から終わるまで繰り返し
                foreach (LdbEventRaid.RaidStatus rs in ldb_er.raid_status)
                {
                    // 他人参加ボスは除外
                    if (rs.join_flag == 2) continue;

                    // ステータスが破壊でなければ除外
                    if (rs.status != 2) continue;

                    // 発見者が自分以外なら除外
                    if (myId != rs.finder_id) continue;

                    // 破壊者が自分なら除外
                    if (myId == rs.kill_user_id) continue;

                    // 通知済みなら除外
                    if (ldb_er.CheckRaidBossStatus(rs.raid_boss_id, 1)) continue;

                    // The boss id is recorded before the friend lookup, so it is marked on destroy
                    // even when no raid_friend entry matches.
                    target_boss_ids.Add(rs.raid_boss_id);

                    // フレンド情報取得
                    UI_ERBUBP_FriendBannerController.Attacker fi = new UI_ERBUBP_FriendBannerController.Attacker();

                    foreach (LdbEventRaid.RaidFriend ff in ldb_er.raid_friend)
                    {
                        // The friend record is matched by boss id and by event_id equal to the
                        // boss's kill_user_id. Without a match no attacker is added and
                        // gacha_point stays 0.
                        if (ff.raid_boss_id == rs.raid_boss_id && ff.event_id == rs.kill_user_id)
                        {
                            fi.friend_name = ff.team_name;
                            fi.emblem_id = ff.emblem;
                            fi.player_mst_id = ff.keyman_player_id;
                            fi.friend_level = ff.level;
                            // Damage and last play time are filled with -1, and the banner is also
                            // given -1 for both later.
                            fi.damage = -1;
                            fi.last_play_second = -1;
                            fi.rival_name = rs.team_name;
                            fi.rival_level = rs.level;
                            fi.gacha_point = rs.gacha_point;
                            fi.user_id = ff.event_id;

                            gacha_point += fi.gacha_point;

                            attackers.Add(fi);

                            break;
                        }
                    }                
                    // ボスを見つけたら終了
                    break;
                }
            }
            else if (_kind == E_KIND.F_F)
            {
                gacha_point = 0;
                // リストの最初から終わるまで繰り返し
                foreach (LdbEventRaid.RaidStatus rs in ldb_er.raid_status)
                {
                    // 他人参加ボスは除外
                    if (rs.join_flag == 2) continue;

                    // ステータスが破壊でなければ除外
                    if (rs.status != 2) continue;

                    // 発見者が自分なら除外
                    if (myId == rs.finder_id) continue;

                    // 破壊者が自分なら除外
                    if (myId == rs.kill_user_id) continue;

                    // 通知済みなら除外
                    if (ldb_er.CheckRaidBossStatus(rs.raid_boss_id, 1)) continue;

                    // Every matching boss is added here; e.g. three unannounced bosses broken by
                    // friends give three ids, up to three attackers and the sum of their gacha
                    // points.
                    target_boss_ids.Add(rs.raid_boss_id);

                    // フレンド情報取得
                    UI_ERBUBP_FriendBannerController.Attacker fi = new UI_ERBUBP_FriendBannerController.Attacker();

                    foreach (LdbEventRaid.RaidFriend ff in ldb_er.raid_friend)
                    {
                        if (ff.raid_boss_id == rs.raid_boss_id && ff.event_id == rs.kill_user_id)
                        {
                            fi.friend_name = ff.team_name;
                            fi.emblem_id = ff.emblem;
                            fi.player_mst_id = ff.keyman_player_id;
                            fi.friend_level = ff.level;
                            fi.damage = -1;
                            fi.last_play_second = -1;
                            fi.rival_name = rs.team_name;
                            fi.rival_level = rs.level;
                            fi.gacha_point = rs.gacha_point;
                            fi.user_id = ff.event_id;

                            gacha_point += fi.gacha_point;

                            attackers.Add(fi);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // デバッグ値を固定で入れるば
            break_count = 999999999;
            gacha_point = 123;

            if (_kind == E_KIND.I_F)
            {
                // フレンド情報取得
                UI_ERBUBP_FriendBannerController.Attacker fi = new UI_ERBUBP_FriendBannerController.Attacker();
                fi.friend_name = "フレンドチーム名";
                fi.emblem_id = 10;
                fi.player_mst_id = 20;
                fi.friend_level = 1;
                fi.damage = -1;
                fi.last_play_second = -1;
                fi.rival_name = "ライバルクラブ名９０１２";
                fi.rival_level = 99;
                fi.gacha_point = 999999;
                fi.user_id = 1;
                attackers.Add(fi);
            }
            else if (_kind == E_KIND.F_F)
            {
                // Ten sample attackers fill the breakers list, with name suffixes 0 to 9, levels 1
                // to 10 and gacha points 0 to 90.
                for (int i = 0; i < 10; ++i)
                {
                    // フレンド情報取得
                    UI_ERBUBP_FriendBannerController.Attacker fi = new UI_ERBUBP_FriendBannerController.Attacker();
                    fi.friend_name = "フレンドチーム名" + i;
                    fi.emblem_id = 10;
                    fi.player_mst_id = 20;
                    fi.friend_level = i + 1;
                    fi.damage = -1;
                    fi.last_play_second = -1;
                    fi.rival_name = "ライバルクラブ名０００" + i;
                    fi.rival_level = i;
                    fi.gacha_point = i * 10;
                    fi.user_id = 1;
                    attackers.Add(fi);
                }
            }
        }

        // 各項目の設定
        // ウィンドウの高さを設定
        if (null != tr_window)
        {
            Vector3 tmpScale = tr_window.localScale;
            // The window height is applied as the y scale, not as a position.
            tmpScale.y = window_height[kind];
            tr_window.localScale = tmpScale;
        }

        if (null != tr_close_button)
        {
            Vector3 tmpPos = tr_close_button.localPosition;
            tmpPos.y = close_button_y[kind];
            tr_close_button.localPosition = tmpPos;
        }

        if (null != tr_contents[(int)E_CONTENTS.TITLE])
        {
            Vector3 tmpPos = tr_contents[(int)E_CONTENTS.TITLE].localPosition;
            tmpPos.y = title_y[kind];
            tr_contents[(int)E_CONTENTS.TITLE].localPosition = tmpPos;

            tr_contents[(int)E_CONTENTS.TITLE].gameObject.SetActive(is_disp[kind, (int)E_CONTENTS.TITLE]);
        }

        if (null != tr_contents[(int)E_CONTENTS.COMMENT])
        {
            Vector3 tmpPos = tr_contents[(int)E_CONTENTS.COMMENT].localPosition;
            tmpPos.y = comment_y[kind];
            tr_contents[(int)E_CONTENTS.COMMENT].localPosition = tmpPos;

            tr_contents[(int)E_CONTENTS.COMMENT].gameObject.SetActive(is_disp[kind, (int)E_CONTENTS.COMMENT]);
        }

        if (null != label_comment)
        {
            // The comment subject comes from breaker_name; e.g. kind F_F gives フレンドが.
            label_comment.text = string.Format("{0}が", breaker_name[kind]);
        }

        if (null != tr_contents[(int)E_CONTENTS.BREAK_COUNT])
        {
            Vector3 tmpPos = tr_contents[(int)E_CONTENTS.BREAK_COUNT].localPosition;
            tmpPos.y = break_count_y[kind];
            tr_contents[(int)E_CONTENTS.BREAK_COUNT].localPosition = tmpPos;

            tr_contents[(int)E_CONTENTS.BREAK_COUNT].gameObject.SetActive(is_disp[kind, (int)E_CONTENTS.BREAK_COUNT]);
        }

        if (null != break_count_number)
        {
            // OffsetPosition is only called after SetNum, and only when the number display exists.
            break_count_number.SetNum(break_count);
            if (null != ctrl_break_count)
            {
                ctrl_break_count.OffsetPosition();
            }
        }

        if (null != tr_contents[(int)E_CONTENTS.GACHA_POINT])
        {
            Vector3 tmpPos = tr_contents[(int)E_CONTENTS.GACHA_POINT].localPosition;
            tmpPos.y = gacha_point_y[kind];
            tr_contents[(int)E_CONTENTS.GACHA_POINT].localPosition = tmpPos;

            tr_contents[(int)E_CONTENTS.GACHA_POINT].gameObject.SetActive(is_disp[kind, (int)E_CONTENTS.GACHA_POINT]);
        }

        if (null != gacha_point_number)
        {
            gacha_point_number.SetNum(gacha_point);
            if (null != ctrl_gacha_point)
            {
                ctrl_gacha_point.OffsetPosition();
            }
        }

        // Only I_F and F_F build attacker banners; I_I and F_I lay out the common blocks alone.
        if (_kind == E_KIND.I_F)
        {
            if (null != tr_contents[(int)E_CONTENTS.BREAKERS])
            {
                tr_contents[(int)E_CONTENTS.BREAKERS].gameObject.SetActive(false);
            }

            if (null != tr_contents[(int)E_CONTENTS.BREAKER] && null != go_attacker_root)
            {
                Vector3 tmpPos = tr_contents[(int)E_CONTENTS.BREAKER].localPosition;
                tmpPos.y = friend_1_y[kind];
                tr_contents[(int)E_CONTENTS.BREAKER].localPosition = tmpPos;

                tr_contents[(int)E_CONTENTS.BREAKER].gameObject.SetActive(true);

                // I_F shows at most one banner, built from the first attacker. An empty list
                // leaves the breaker block visible but without a banner.
                if (0 < attackers.Count)
                {
                    // フレンドバナー生成
                    GameObject bn = NGUITools.AddChild(go_attacker_root, Resources.Load("Prefabs/UI_Parts/EventRaidBossPrizeDetail/AttackerBanner") as GameObject);
                    if (null != bn)
                    {
                        UI_ERBUBP_AttackerBanner fb = bn.GetComponent<UI_ERBUBP_AttackerBanner>();
                        if (null != fb)
                        {
                            fb.Init(attackers[0].friend_name, attackers[0].emblem_id, attackers[0].player_mst_id, attackers[0].friend_level, -1, -1, attackers[0].rival_name, attackers[0].rival_level, attackers[0].gacha_point, attackers[0].user_id, this.gameObject);
                        }
                    }
                }
            }
        }
        else if (_kind == E_KIND.F_F)
        {
            if(null != tr_contents[(int)E_CONTENTS.BREAKER])
            {
                tr_contents[(int)E_CONTENTS.BREAKER].gameObject.SetActive(false);
            }

            if (null != tr_contents[(int)E_CONTENTS.BREAKERS] && null != go_attackers_root)
            {
                Vector3 tmpPos = tr_contents[(int)E_CONTENTS.BREAKERS].localPosition;
                tmpPos.y = friend_y[kind];
                tr_contents[(int)E_CONTENTS.BREAKERS].localPosition = tmpPos;

                tr_contents[(int)E_CONTENTS.BREAKERS].gameObject.SetActive(true);

                for (int i = 0; i < attackers.Count; ++i)
                {
                    // フレンドバナー生成
                    GameObject bn = NGUITools.AddChild(go_attackers_root, Resources.Load("Prefabs/UI_Parts/EventRaidBossPrizeDetail/AttackerBanner") as GameObject);
                    if (null != bn)
                    {
                        // Children are named by list index, e.g. 0, 1, 2, so each banner under the
                        // grid has a distinct name.
                        bn.name = i.ToString("D");
                        UI_ERBUBP_AttackerBanner fb = bn.GetComponent<UI_ERBUBP_AttackerBanner>();
                        if (null != fb)
                        {
                            fb.Init(attackers[i].friend_name, attackers[i].emblem_id, attackers[i].player_mst_id, attackers[i].friend_level, -1, -1, attackers[i].rival_name, attackers[i].rival_level, attackers[i].gacha_point, attackers[i].user_id, this.gameObject);
                        }
                    }
                }

                // グリッドやコライダを設定
                if (null != grid_attackers_root && null != col_attackers_grid)
                {
                    // The collider is sized to the whole list. With cellHeight 100 and 10
                    // attackers, height is 1000 and center y is -500 + 50 = -450, so it spans y 50
                    // down to -950.
                    float height = grid_attackers_root.cellHeight * System.Convert.ToSingle(attackers.Count);
                    Vector3 gpos = col_attackers_grid.center;
                    gpos.y = -1 * (height / 2) + (grid_attackers_root.cellHeight / 2);
                    col_attackers_grid.center = gpos;
                    Vector3 gsize = col_attackers_grid.size;
                    gsize.y = height;
                    col_attackers_grid.size = gsize;

                    // repositionNow asks the grid to lay out the newly added children.
                    grid_attackers_root.repositionNow = true;
                }
            }
        }

        // Visibility is applied again from is_disp for every content block, so this table decides
        // the final state rather than the earlier SetActive calls.
        for (int i = 0; i < tr_contents.Length; ++i)
        {
            if (null != tr_contents[i])
            {
                tr_contents[i].gameObject.SetActive(is_disp[kind, i]);
            }
        }
    }

    private void OnClickPLayerIcon( int _player_mst_id)
    {
        // Ignored while the popup is closing; otherwise it opens the player detail popup for the
        // tapped icon's player master id in one-button mode.
        if (IsClosing) return;
        GameObject pp = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, 0), this);
        if (null != pp)
        {
            seq_player_detail_popup pn = pp.GetComponent<seq_player_detail_popup>();
            if (null != pn)
            {
                pn.Init(_player_mst_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -20);
            }
        }
    }
}
