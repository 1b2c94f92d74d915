/*
 * Fills the premium login bonus list popup once the popup has opened. Init starts the init
 * coroutine, which can first refresh the bonus data over the network, then downloads banners for
 * the listed bonuses. It then writes the explanation text and stacks one overview per reception
 * bonus, each wired to TouchBonusDetailButton so a tap opens the detail popup. The static
 * OpenPopup skips the list and opens the detail popup directly for the first active bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_platinum_logbo_list : OneButtonPopup
{
    public    GameObject          contents_root;
    public    GameObject          about_this_root;
    public    UILabel             label_about_this;
    public    GameObject          now_bonuses_root;
    public    GameObject          now_bonuses;

    public    Transform           tr_nou_bonus_border_line;
    public    GameObject          active_bonuses_root;
    public    GameObject          active_bonuses;
    public    GameObject          now_and_active_separator;
    public    GameObject          drag_collider;

    private const float SPACE_HEIGHT = 15f; // UI要素間の間隔

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(bool update = true)
    {
        // Started through the name-based overload, which passes update as the coroutine's single
        // argument.
        StartCoroutine("init", update);
    }

    /// <summary>
    /// ポップアップの初期化
    /// </summary>
    private System.Collections.IEnumerator init(bool update)
    {
        // Layout waits until is_opened is set, so it starts only after the popup has opened.
        while (!is_opened)
        {
            yield return null;
        }


        // ボーナス情報更新

        if (update)
        {
            var cmd = NetworkManager.Instance.GetCmd<NwCmdPremiummemberLoginbonusInfo>();  // ログインボーナス一覧取得

            // Polled each frame until the command reports it is finished; with update false, the
            // stored table is used as it is.
            cmd.ExecCmd();

            while (!cmd.IsFinished())
            {
                yield return null;
            }
        }

        var ll = LDBManager.Instance.GetTable<LdbLogin>();
        var premium_membership_info = ll.premium_membership_info;

        var banner_ids = new List<int>();
        foreach (var a in premium_membership_info.reception_bonuses)
        {
            // An id of -1 marks an empty entry, so its banner is not requested.
            if(a.id != -1 && 0 < a.banner_id)
            {
                banner_ids.Add(a.banner_id);
            }
        }
        
        if (0 < premium_membership_info.active_bonuses.Length)
        {
            foreach (var a in premium_membership_info.active_bonuses)
            {
                if (a.id != -1 && 0 < a.banner_id)
                {
                    banner_ids.Add(a.banner_id);
                }
            }
        }
        
        if(banner_ids.Count > 0)
        {
            BannerManager.Instance.StartDownload(banner_ids.ToArray());
            
            while(BannerManager.Instance.isLoading())
            {
                yield return null;
            }
        }
        
        // 画面に反映
        contents_root.SetActive(true);

        float pos_y = 0; // 位置調整用

        // 概要説明
        label_about_this.text = "プレミアムログインボーナスとは、特定のプレミアムパスを所持していると、そのランクに合わせたログインボーナスが通常のログインボーナスに合わせて貰えるものです。";

        // 今すぐ受け取れるボーナス（あれば）
        if (0 < premium_membership_info.reception_bonuses.Length && premium_membership_info.reception_bonuses[0].id != -1)
        {
            now_bonuses_root.SetActive(true);
            now_bonuses_root.transform.localPosition = new Vector3(now_bonuses_root.transform.localPosition.x, pos_y, now_bonuses_root.transform.localPosition.z);
            float temp_y = 0f;
            foreach (var a in premium_membership_info.reception_bonuses)
            {
                var go = NGUITools.AddChild(now_bonuses, Resources.Load("Prefabs/UI_Parts/LoginBonus/PlatinumLogBoOverview") as GameObject);
                var pl_logbo_ov = go.GetComponent<PlatinumLogBoOverview>();
                pl_logbo_ov.Init(true, a.id, a.banner_id, a.name, TouchBonusDetailButton);
                // Each overview is placed at temp_y, which drops by its height plus 15: two rows
                // 80 high land at 0 and -95.
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, temp_y, go.transform.localPosition.z);
                Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(go.transform.parent, go.transform);
                temp_y -= bnd.size.y + SPACE_HEIGHT;
            }
            var temp = NGUIMath.CalculateRelativeWidgetBounds(now_bonuses_root.transform.parent, now_bonuses_root.transform);
            // The border line sits 12 below the measured bottom of the whole section.
            tr_nou_bonus_border_line.localPosition = new Vector3(tr_nou_bonus_border_line.localPosition.x, pos_y - temp.size.y - 12f, tr_nou_bonus_border_line.localPosition.z);
            var bnd2 = NGUIMath.CalculateRelativeWidgetBounds(now_bonuses_root.transform.parent, now_bonuses_root.transform);
            pos_y -= bnd2.size.y + SPACE_HEIGHT;
        }
        else
        {
            now_bonuses_root.SetActive(false);
        }

        // The active-bonus section and its separator stay hidden whatever the data holds.
        active_bonuses_root.SetActive(false);
        now_and_active_separator.SetActive(false);


        // 選択の際にスクロールを邪魔しないように
        var bc = NGUITools.AddWidgetCollider(drag_collider);
        if (null != bc)
        {
            bc.center = new Vector3(bc.center.x, bc.center.y, 0);
        }
    }

    /// <summary>
    /// 発生期限付き特典の詳細表示ボタン
    /// </summary>
    public void TouchBonusDetailButton(int _bonus_id)
    {
        // Ignored while the list is closing, so no detail popup opens over it.
        if (IsClosing)
            return;

        // The detail popup opens at this popup's z minus 10.
        var go = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_platinum_logbo_detail", new Vector3(0f, 0f, transform.localPosition.z - 10f), this);
        var popup = go.GetComponent<ui_popup_platinum_logbo_detail>();
        // Passing true makes the detail popup search active bonuses first; an id not found there
        // is looked up among reception bonuses. No close callback is given.
        popup.Init(true, _bonus_id, null);
    }

    /// <summary>
    /// ポップアップ
    /// </summary>
    public static void OpenPopup(SeqBase _parent, float _popup_z)
    {
        var ll = LDBManager.Instance.GetTable<LdbLogin>();
        var premium_membership_info = ll.premium_membership_info;

        // 発生期間付きボーナスがあれば詳細ポップアップを表示する
        var bonus_id = premium_membership_info.active_bonuses[0].id;
        // active_bonuses must hold at least one entry; an id of -1 there means there is no active
        // bonus, and then nothing opens.
        if (bonus_id != -1)
        {
            var go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_platinum_logbo_detail", new Vector3(0f, 0f, _popup_z), _parent);
            var popup = go.GetComponent<ui_popup_platinum_logbo_detail>();
            popup.Init(true, bonus_id, null);
        }
    }
}
