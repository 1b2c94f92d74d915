/*
 * Builds a detail popup for one premium login bonus, chosen by id. Init stores the id, the active
 * flag and a close callback, then starts init. When the flag is set, init looks the id up among
 * active bonuses; if there is no match, it searches reception bonuses. It turns the match into a
 * title, limits and a list of per-day prizes, waits for the banner download, then fills each
 * section and stacks the sections top to bottom by measuring their widget bounds. Closing through
 * the button or the hardware back key passes the id to the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_platinum_logbo_detail : SeqPopup
{
    public    GameObject          contents_root;                  // contents root
    public    Transform           banner_root;                    // banner root
    public    Transform           title_root;                     // title root
    public    Transform           status_root;                    // status root
    public    Transform           next_prize_root;                // next prize root
    public    Transform           prize_root;                     // prize root
    public    Transform           attention_root;                 // attention root

    public    Transform           next_prize_banner_root;         // 獲得報酬（次回）
    public    Transform           prize_banner_root;              // 獲得報酬（１周期ごと）
    public    GameObject          prize_banner_prefab;            // 獲得報酬のプレハブ

    public    UILabel             label_title;                    // title
    public    UILabel             label_description;              // description
    public    UILabel             label_status;                   // status
    public    UILabel             label_limit_title;              // limit_title
    public    UILabel             label_limit;                    // limit
    public    UILabel             label_fee;                      // fee

    public    GameObject          received_all;                   // prize_nextに表示するもの

    public    UILabel             label_attention;                // attention
    
    private Action<int>               on_close                      = null;     // 呼び出し元のインスタンスが存在しない対策
    private int                       logbo_id                      = -1;       // ボーナスID
    private bool                      is_active_bonus               = false;    // 発生期間ボーナスか

    private LdbLogin.PREMIUM_MEMBERSHIP_INFO  premium_membership_info   = null; // プレミアムログインボーナス情報

    private const float SPACE_HEIGHT = 10f; // UI要素間の間隔

    /// <summary>
    /// Pairs a prize with the day number it is granted on; SetPrize uses the day as the row label.
    /// </summary>
    struct S_PRIZE
    {
        public int day;
        public seq_event_prize_detail_popup.Prize prize;
    }

    /// <summary>
    /// Lets the hardware back button close the popup through OnClickClose, with no sequence to go
    /// back to.
    /// </summary>
    private void Awake()
    {
        canReturnByHWButton  = true;
        back_sequence        = string.Empty;
        on_back_button       = OnClickClose;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(bool _is_active_bonus, int _logbo_id, Action<int> _on_close)
    {
        // The premium info is read once here, and init works from this stored reference.
        var ll = LDBManager.Instance.GetTable<LdbLogin>();
        premium_membership_info = ll.premium_membership_info;
        logbo_id                = _logbo_id;
        is_active_bonus         = _is_active_bonus;
        on_close                = _on_close;
        // The coroutine runs up to its first yield right away and reads these fields, so they are
        // assigned before it starts.
        StartCoroutine(init());
    }

    /// <summary>
    /// ポップアップ初期化
    /// </summary>
    private System.Collections.IEnumerator init()
    {
        var banner_ids = new List<int>();
        // 情報取得
        var title = string.Empty;
        bool is_active = false;
        int reception_limit = 0;
        int day_of_received = 0;
        int day_of_received_index = -1;
        DateTime active_limit = DateTime.MinValue;
        int activate_rank = -1;
        // present_id is a marker: -1 means no next prize was found, -2 means a reception bonus
        // with no next-prize section, and 0 or more means a real prize was picked.
        var prize_next = new seq_event_prize_detail_popup.Prize() { present_id = -1 };
        var prize_list = new List<S_PRIZE>();

        // If the caller says active but no active bonus matches, is_active stays false and the
        // reception list is searched instead.
        if (is_active_bonus)
        {
            // 発生期間付き特典
            foreach (var a in premium_membership_info.active_bonuses)
            {
                if (logbo_id == a.id)
                {
                    //発生期間ボーナス
                    is_active = true;

                    // Banner ids of 0 or less are not requested.
                    if(0 < a.banner_id)
                    {
                        banner_ids.Add(a.banner_id);
                    }

                    title = a.name;
                    active_limit = a.day_of_limit;
                    day_of_received = a.day_of_received;
                    activate_rank = a.need_rank;
                    // 特典情報
                    for (int f = 0; f < a.bonus_items.Length; f++)
                    {
                        var b = a.bonus_items[f];
                        S_PRIZE prize = new S_PRIZE()
                        {
                            day = b.day,
                            prize = new seq_event_prize_detail_popup.Prize()
                            {
                                rank_min = 0,
                                rank_max = 0,
                                present_id = 0,
                                prizes = new seq_event_prize_detail_popup.PrizeOne[b.items.Length],
                                is_me = false
                            }
                        };
                        // Copies each item field by field; prizes was sized to b.items.Length just
                        // above, so the indexes line up.
                        for (int i = 0; i < prize.prize.prizes.Length; i++)
                        {
                            prize.prize.prizes[i].type = b.items[i].type;
                            prize.prize.prizes[i].param = b.items[i].param;
                            prize.prize.prizes[i].name = b.items[i].name;
                            prize.prize.prizes[i].num = b.items[i].num;
                        }
                        prize_list.Add(prize);

                        // Example: days 1, 2, 3 with day_of_received 2. Days 1 and 2 set
                        // day_of_received_index to 0 and then 1, and day 3 is the first later day,
                        // so it becomes prize_next. If every day has been received, prize_next
                        // keeps -1.
                        if (day_of_received < b.day)
                        {
                            // A newly built prize has present_id 0, so after the first pick this
                            // test fails and later days are not taken.
                            if (prize_next.present_id == -1)
                            {
                                // 次回の獲得報酬はこれ
                                prize_next = prize.prize;
                            }
                        }
                        else
                        {
                            // 獲得済み
                            day_of_received_index = f;
                        }
                    }
                    break;
                }
            }
        }
        
        if (!is_active)
        {
            // 受取期限付き特典
            foreach (var a in premium_membership_info.reception_bonuses)
            {
                // This loop has no break, so if several entries share the id, the last one's title
                // and limit are kept and the prizes of all of them are added.
                if (logbo_id == a.id)
                {
                    // 受取期限付きボーナス
                    // 獲得済みマーク非表示
                    prize_next.present_id = -2;

                    if(0 < a.banner_id)
                    {
                        banner_ids.Add(a.banner_id);
                    }
                    
                    title = a.name;
                    reception_limit = a.limit;
                    activate_rank = a.need_rank;
                    // 特典情報
                    foreach (var b in a.bonus_items)
                    {
                        S_PRIZE prize = new S_PRIZE()
                        {
                            day = b.day,
                            prize = new seq_event_prize_detail_popup.Prize()
                            {
                                rank_min = 0,
                                rank_max = 0,
                                present_id = 0,
                                prizes = new seq_event_prize_detail_popup.PrizeOne[b.items.Length],
                                is_me = false
                            }
                        };
                        for (int i = 0; i < prize.prize.prizes.Length; i++)
                        {
                            prize.prize.prizes[i].type = b.items[i].type;
                            prize.prize.prizes[i].param = b.items[i].param;
                            prize.prize.prizes[i].name = b.items[i].name;
                            prize.prize.prizes[i].num = b.items[i].num;
                        }
                        prize_list.Add(prize);
                    }
                }
            }
        }

        // Only the first banner is drawn, and the download is awaited so the sprite can be created
        // before it is placed.
        if(banner_ids.Count > 0)
        {
            BannerManager.Instance.StartDownload(banner_ids.ToArray());
            
            while(BannerManager.Instance.isLoading())
            {
                yield return null;
            }
            SetBanner(banner_ids[0]);
        }
        
        // 画面に反映
        contents_root.SetActive(true);

        float pos_y = 0; // 位置調整用

        // バナー
        var bnd = NGUIMath.CalculateRelativeWidgetBounds(banner_root.parent, banner_root); //width = height = 0のためサイズ取得関数を使用
        // SetBanner gives the sprite a top-left pivot, so shifting the root left by half the
        // measured width centers it.
        banner_root.localPosition = new Vector3(-(bnd.size.x / 2f), banner_root.localPosition.y, banner_root.localPosition.z);   // 中心に合わせる
        // pos_y runs downward: a banner 100 high leaves pos_y at -110, and the title is placed
        // there next.
        pos_y -= bnd.size.y + SPACE_HEIGHT;

        // タイトル
        SetTitle(string.Format("[F3AC04]{0}[-]", title));
        // Each section is filled before it is measured, because its bounds depend on the text and
        // children just added.
        title_root.localPosition = new Vector3(title_root.localPosition.x, pos_y, title_root.localPosition.z);
        bnd = NGUIMath.CalculateRelativeWidgetBounds(title_root.parent, title_root);
        pos_y -= bnd.size.y + SPACE_HEIGHT;

        // ステータスパネル
        SetStatus(is_active, reception_limit, active_limit, (LdbUser.PremiumMemberType)activate_rank);
        status_root.localPosition = new Vector3(status_root.localPosition.x, pos_y, status_root.localPosition.z);
        bnd = NGUIMath.CalculateRelativeWidgetBounds(status_root.parent, status_root);
        pos_y -= bnd.size.y + SPACE_HEIGHT;

        // 次回の獲得報酬
        SetNextPrize(prize_next);
        // For a reception bonus, SetNextPrize has hidden this section, so it is not placed or
        // counted and the prize list moves up.
        if(prize_next.present_id != -2)
        {
            // This section and the next two sit an extra 10, 20 and 30 below the running height,
            // on top of SPACE_HEIGHT.
            next_prize_root.localPosition = new Vector3(next_prize_root.localPosition.x, pos_y - SPACE_HEIGHT, next_prize_root.localPosition.z);
            bnd = NGUIMath.CalculateRelativeWidgetBounds(next_prize_root.parent, next_prize_root);
            pos_y -= bnd.size.y + SPACE_HEIGHT;
        }

        // 獲得報酬
        SetPrize(prize_list, day_of_received_index);
        prize_root.localPosition = new Vector3(prize_root.localPosition.x, pos_y - 20f, prize_root.localPosition.z);
        bnd = NGUIMath.CalculateRelativeWidgetBounds(prize_root.parent, prize_root);
        pos_y -= bnd.size.y + SPACE_HEIGHT;

        // ご注意
        SetAttention(string.Empty);
        attention_root.localPosition = new Vector3(attention_root.localPosition.x, pos_y - 30f, attention_root.localPosition.z);
        bnd = NGUIMath.CalculateRelativeWidgetBounds(attention_root.parent, attention_root);
        pos_y -= bnd.size.y + SPACE_HEIGHT;

        if (null != contents_root)
        {
            // AddWidgetCollider fits a box collider to the contents' widgets; its center is then
            // moved to z -1.
            var bc = NGUITools.AddWidgetCollider(contents_root);
            var temp = bc.center;
            temp.z = -1f;
            bc.center = temp;
        }
    }
    
    /// <summary>
    /// バナー画像設置
    /// </summary>
    private void SetBanner(int _banner_id)
    {
        // -1 means no banner; any other id creates a sprite at banner_root's origin, pivoted
        // top-left to match the centering in init.
        if(_banner_id != -1)
        {
            var go = BannerManager.Instance.CreateBannerSprite(_banner_id, banner_root.gameObject, Vector3.zero, Vector3.zero, null);
            go.GetComponent<UISprite>().pivot = UIWidget.Pivot.TopLeft;
            go.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// タイトルの設定
    /// </summary>
    /// <param name="_title">表示するタイトル</param>
    private void SetTitle(string _title)
    {
        label_title.text = _title;
    }

    /// <summary>
    /// 説明文の設定
    /// </summary>
    /// <param name="_desc">表示する説明文</param>
    private void SetDescription(string _desc)
    {
        label_description.text = _desc;
    }

    /// <summary>
    /// ステータスパネルの設定
    /// </summary>
    /// <param name="_is_active">発生期間付きか</param>
    /// <param name="_reception_limit">受取期限</param>
    /// <param name="_active_limit">発生期限</param>
    /// <param name="_need_rank">必要プレミアムランク</param>
    private void SetStatus(bool _is_active, int _reception_limit, DateTime _active_limit, LdbUser.PremiumMemberType _need_rank)
    {
        string str_limit = "発生期間 ：";
        // Example: a reception bonus with limit 7 gives "発生期間 ： 7日"; an active bonus shows its end
        // date as yyyy/MM/dd followed by まで.
        str_limit += (_is_active) ? string.Format(" {0} まで", _active_limit.ToString("yyyy/MM/dd")) : string.Format(" {0}日", _reception_limit.ToString());
        label_limit_title.text = str_limit;
        // The limit text goes into the title label, so the separate limit label is hidden.
        label_limit.gameObject.SetActive(false);
    }

    /// <summary>
    /// 次回の獲得報酬を設定する
    /// </summary>
    /// <param name="_prize_next"></param>
    private void SetNextPrize(seq_event_prize_detail_popup.Prize _prize_next)
    {
        // Branches on the marker set in init: a real prize gets one banner, -1 shows the
        // all-received mark, and -2 hides the whole section.
        if (0 <= _prize_next.present_id)
        {
            received_all.SetActive(false);
            if (null != next_prize_banner_root
                && null != prize_banner_prefab)
            {
                var go = NGUITools.AddChild(next_prize_banner_root.gameObject, prize_banner_prefab);
                if (null != go)
                {
                    var ep_objs = go.GetComponent<EventPrizeBannerForMultiPrize>();
                    if (null != ep_objs)
                    {
                        ep_objs.Init(_prize_next, null, this, false, null, false);
                    }
                }
            }
        }
        else if (_prize_next.present_id == -1)
        {// 全て獲得済み
            received_all.SetActive(true);
        }
        else if(_prize_next.present_id == -2)
        {// 受取期限付きボーナス
            next_prize_root.gameObject.SetActive(false);
        }
    }

    private void SetPrize(List<S_PRIZE> _prize_list, int _day_of_received_index)
    {
        // Rows are stacked downward from 0, each shifted by the total height of the rows above it
        // plus 20.
        if (null != prize_banner_root
            && null != prize_banner_prefab)
        {
            float pos_y = 0f; // 最初の位置
            for (int i = 0; i < _prize_list.Count; i++)
            {
                var parent = prize_banner_root.gameObject;
                var go = NGUITools.AddChild(parent, prize_banner_prefab);
                if (null != go)
                {
                    var ep_objs = go.GetComponent<EventPrizeBannerForMultiPrize>();
                    if (null != ep_objs)
                    {
                        // A row counts as received when its index is at or before
                        // _day_of_received_index; with -1, as for reception bonuses, no row is
                        // marked.
                        ep_objs.Init(string.Format("{0}日目", _prize_list[i].day), _prize_list[i].prize, null, this, null, i <= _day_of_received_index, true);
                    }

                    // 位置の調整
                    var temp = go.transform.localPosition;
                    temp.y += pos_y;
                    go.transform.localPosition = temp;
                    // Measured after the move, relative to prize_banner_root; only the size is
                    // used.
                    Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(prize_banner_root, go.transform);
                    pos_y -= bnd.size.y + 20f;
                }
            }
        }
    }

    /// <summary>
    /// 注意書きを設定する
    /// </summary>
    private void SetAttention(string _attention)
    {
        // An empty text leaves the label's existing text in place, and init passes an empty text.
        if (!string.IsNullOrEmpty(_attention))
        {
            label_attention.text = _attention;
        }
    }

    /// <summary>
    /// ポップアップを閉じる
    /// </summary>
    private void OnClickClose()
    {
        // If a callback was given, it receives the id before the popup closes.
        if (null != on_close)
        {
            on_close(logbo_id);
        }
        Close();
    }

    /// <summary>
    /// 制約ユニットアイコンを押した時
    /// </summary>
    private void OnClickPLayerIcon(int _player_mst_id)
    {
        // Taps are ignored while the popup is closing, so no player popup opens over it.
        if (IsClosing)
            return;

        //ダイアログを開く
        GameObject playerDetailDialog = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, 0), this);

        // If no popup was returned, nothing is initialized.
        if (playerDetailDialog != null)
        {
            seq_player_detail_popup playerDetailDialogScript = playerDetailDialog.GetComponent<seq_player_detail_popup>();

            if (playerDetailDialogScript != null)
            {
                // 初期化
                playerDetailDialogScript.Init((Int64)_player_mst_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, -20f, null, "", false);
                
                // 閉じた際のメッセージ送り先設定
                playerDetailDialogScript.SetClosedMessageReceiver(this.gameObject, "OnClosedPlayerDetailPP");
            }
        }
    }

    /// <summary>
    /// プレイヤー詳細ポップアップを閉じた時の通知
    /// </summary>
    private void OnClosedPlayerDetailPP()
    {
    }
}
