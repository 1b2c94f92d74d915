/*
 * Screen that lists the non-player rewards from LdbUser.TreasureItems and then steps through their
 * popups. Awake refreshes presents, adds a StockItemObject for each entry of six content types,
 * and hooks ShowItemDetailPopup to the switch effect's completion. The popup coroutine first works
 * out which tactical skills, uniforms and emblems are new. It then shows an unlock or re-get popup
 * for each such entry, one at a time in list order. Finally it adds the items to the user,
 * refreshes the header, waits out the item-over notice and disables mask. The next button goes to
 * ui_owned_item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 宝箱から獲得したプレイヤー以外の報酬一覧を表示するシーケンス
/// </summary>
public class ui_treasure_box_result_ex : SeqBase
{
    public GameObject scrollParent;
    public GameObject stockItemObjectPrefab;
    public UISprite iconSprite;
    public BoxCollider mask;

    /// <summary>
    /// Set true before each popup is awaited and cleared by OnItemDetailPopupFinish. The coroutine
    /// polls it every frame.
    /// </summary>
    private bool isPopupShowing;

    private List<LdbUser.BonusData> new_item_list;
    private void Awake()
    {
        //ヘッダー表示
        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.HideFooter();

        //プレゼントを最新化する
        LdbPresent ldb_present = LDBManager.Instance.GetTable<LdbPresent>();
        // The present list is requested before the reward list is built. The list itself reads
        // LdbUser.TreasureItems, not presents.
        ldb_present.GetNetworkPresentList();


        LdbUser ldbuser = LDBManager.Instance.GetTable<LdbUser>();

        //--星３に満たない選手以外を表示
        foreach (LdbUser.TreasureItemData data in ldbuser.TreasureItems)
        {
            switch (data.type)
            {
                // PLAYER entries and any type not listed fall to default and get no entry on this
                // screen.
                case (int)LdbTreasureBoxContents.CONTENT_TYPE.SCOUT_TICKET:
                case (int)LdbTreasureBoxContents.CONTENT_TYPE.ITEM:
                case (int)LdbTreasureBoxContents.CONTENT_TYPE.POINT:
                case (int)LdbTreasureBoxContents.CONTENT_TYPE.TACTICAL_SKILL:
                case (int)LdbTreasureBoxContents.CONTENT_TYPE.UNIFORM:
                case (int)LdbTreasureBoxContents.CONTENT_TYPE.EMBLEM:
                    {
                        GameObject obj = NGUITools.AddChild(scrollParent, stockItemObjectPrefab);
                        StockItemObject stockitem = obj.GetComponent<StockItemObject>();
                        stockitem.Init(data.type, data.param,data.name,data.num, false);
                        break;
                    }
                default:
                    break;
            }
        }

        // The popups start only when the switch effect's completion hook calls this method.
        SwitchEffectManager.Instance.comp_in_func = ShowItemDetailPopup;
    }

    /// <summary>
    /// 報酬の詳細を開く
    /// </summary>
    private void ShowItemDetailPopup()
    {
        // モーションは一回のみ
        SwitchEffectManager.Instance.comp_in_func = null;
        StartCoroutine(_showPopups());

    }

    /// <summary>
    /// 開いたポップアップが閉じた時の処理
    /// </summary>
    private void OnItemDetailPopupFinish()
    {
        // Assigned as onTouchButton on every unlock and re-get popup. It only clears the flag; the
        // coroutine then goes on to the next entry.
        isPopupShowing = false;
    }

    /// <summary>
    /// 獲得選手以外のポップアップの表示
    /// </summary>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    private IEnumerator _showPopups()
    {
        //少し間をおく
        yield return new WaitForSeconds(0.5f);

        //早期に移動しているのが膨大なめんど臭さをなんとかするためと
        //アイテム取得ポップアップをいくつもカバンに放り込みたくないので・・・
        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();

        LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
        // Each of these lists holds at most one entry per param among those accepted by
        // CanGetSkill, CanGetUniform or CanGetEmblem. The first such entry in TreasureItems wins.
        var newGetTacticalSkillList = new List<LdbUser.TreasureItemData>();
        // Set for any tactical skill, new or not, and triggers the skill info update below.
        bool getTacticalSkill = false;
        var newGetUniformList = new List<LdbUser.TreasureItemData>();
        var newGetEmblemList = new List<LdbUser.TreasureItemData>();



        //--獲得したアイテムが何か見る
        foreach (LdbUser.TreasureItemData bd in lu.TreasureItems)
        {
            // SCOUT_TICKET, ITEM and POINT entries match none of the branches here or in the
            // display loop, so they get no popup.
            if (bd.type == (int)LdbTreasureBoxContents.CONTENT_TYPE.TACTICAL_SKILL)
            {
                getTacticalSkill = true;
                //--初めて手に入れたスキルが追加される
                if (lts.CanGetSkill(bd.param))
                {

                    int i;
                    // Linear search by param; i reaching Count means no entry with this param has
                    // been taken yet. For example, two items with param 12 that both pass
                    // CanGetSkill add only the first.
                    for (i = 0; i < newGetTacticalSkillList.Count; i++)
                    {
                        if (bd.param == newGetTacticalSkillList[i].param)
                        {
                            break;
                        }
                    }

                    if (i >= newGetTacticalSkillList.Count)
                    {
                        newGetTacticalSkillList.Add(bd);
                    }
                }
            }
            else if (bd.type == (int)LdbTreasureBoxContents.CONTENT_TYPE.UNIFORM)
            {
                // A uniform that fails CanGetUniform is never added, so the display loop gives it
                // the re-get popup.
                if (lu.CanGetUniform(bd.param))
                {
                    int j;
                    for (j = 0; j < newGetUniformList.Count; j++)
                    {
                        if (bd.param == newGetUniformList[j].param)
                        {
                            break;
                        }
                    }

                    if (j >= newGetUniformList.Count)
                    {
                        newGetUniformList.Add(bd);
                    }
                }
            }
            else if (bd.type == (int)LdbTreasureBoxContents.CONTENT_TYPE.EMBLEM)
            {
                if (lu.CanGetEmblem(bd.param))
                {
                    int k;
                    for (k = 0; k < newGetEmblemList.Count; k++)
                    {
                        if (bd.param == newGetEmblemList[k].param)
                        {
                            break;
                        }
                    }

                    if (k >= newGetEmblemList.Count)
                    {
                        newGetEmblemList.Add(bd);
                    }
                }
            }
        }

        //スキル再取得の場合
        //処理を先に移動してしまったので、アイテム取得ポップアップの表示待ち
        if(getTacticalSkill)
        {
            // The new-skill checks above run before this update is requested. The loop then waits
            // frame by frame until the update reports it has finished.
            lts.UpdateTacticalSkillInfo();

            while (!lts.is_finish_update_tactical_skill_info)
            {
                yield return null;
            }
        }


        //--アイテム獲得ポップアップを順番に表示
        foreach (LdbUser.TreasureItemData data in lu.TreasureItems)
        {
            //--チームスキル
            if (data.type == (int)LdbTreasureBoxContents.CONTENT_TYPE.TACTICAL_SKILL)
            {
                // The entry is removed after its unlock popup, so a later entry with the same
                // param gets the re-get popup instead. With two param-12 skills, the first shows
                // unlock and the second shows re-get.
                if (newGetTacticalSkillList.Contains(data))
                {
                    // Every popup in this loop opens at z -10 under this sequence through
                    // OpenPopupFromSeqBase.
                    GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tactical_skill_unlock",
                                                                              new Vector3(0, 0, -10),
                                                                              this);
                    popup.GetComponent<ui_popup_tactical_skill_unlock>().Init(data.param);
                    popup.GetComponent<OneButtonPopup>().onTouchButton = OnItemDetailPopupFinish;
                    newGetTacticalSkillList.Remove(data);
                    isPopupShowing = true;
                    // Waits until the popup's button calls OnItemDetailPopupFinish, so popups
                    // appear one at a time in TreasureItems order.
                    while (isPopupShowing)
                    {
                        yield return null;
                    }
                }
                else
                {
                    GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tactical_skill_re_get",
                                                                              new Vector3(0, 0, -10),
                                                                              this);
                    popup.GetComponent<ui_popup_tactical_skill_re_get>().Init(data.param);
                    popup.GetComponent<OneButtonPopup>().onTouchButton = OnItemDetailPopupFinish;
                    isPopupShowing = true;
                    while (isPopupShowing)
                    {
                        yield return null;
                    }
                }
            }
            //--ユニフォーム
            else if (data.type == (int)LdbTreasureBoxContents.CONTENT_TYPE.UNIFORM)
            {
                // Uniforms follow the same rule as tactical skills: unlock while the entry is
                // still in newGetUniformList, re-get otherwise.
                if (newGetUniformList.Contains(data))
                {
                    GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_uniform_unlock",
                                                                              new Vector3(0, 0, -10),
                                                                              this);
                    popup.GetComponent<ui_popup_uniform_unlock>().Init(data.param);
                    popup.GetComponent<OneButtonPopup>().onTouchButton = OnItemDetailPopupFinish;
                    newGetUniformList.Remove(data);
                    isPopupShowing = true;
                    while (isPopupShowing)
                    {
                        yield return null;
                    }
                }
                else
                {
                    GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_uniform_re_get",
                                                                              new Vector3(0, 0, -10),
                                                                              this);
                    popup.GetComponent<ui_popup_uniform_re_get>().Init(data.param);
                    popup.GetComponent<OneButtonPopup>().onTouchButton = OnItemDetailPopupFinish;
                    isPopupShowing = true;
                    while (isPopupShowing)
                    {
                        yield return null;
                    }
                }
            }
            //--エンブレム
            else if (data.type == (int)LdbTreasureBoxContents.CONTENT_TYPE.EMBLEM)
            {
                // Emblems follow the same rule again, keyed by newGetEmblemList.
                if (newGetEmblemList.Contains(data))
                {
                    GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_emblem_unlock",
                                                                              new Vector3(0, 0, -10),
                                                                              this);
                    popup.GetComponent<ui_popup_emblem_unlock>().Init(data.param);
                    popup.GetComponent<OneButtonPopup>().onTouchButton = OnItemDetailPopupFinish;
                    newGetEmblemList.Remove(data);
                    isPopupShowing = true;
                    while (isPopupShowing)
                    {
                        yield return null;
                    }
                }
                else
                {
                    GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_emblem_re_get",
                                                                              new Vector3(0, 0, -10),
                                                                              this);
                    popup.GetComponent<ui_popup_emblem_re_get>().Init(data.param);
                    popup.GetComponent<OneButtonPopup>().onTouchButton = OnItemDetailPopupFinish;
                    isPopupShowing = true;
                    while (isPopupShowing)
                    {
                        yield return null;
                    }
                }
            }
        }

        //アイテム上限アラート
        //処理順 宝箱より下に移動
        lu.AddTreasureItems();
        // The items are added only after every popup above has been dismissed. Then the header is
        // refreshed and the item-over notice is opened.
        Singleton<Header>.Instance.Refresh();


        lu.ItemOverNotificationPopup(this);

        // isItemOverPopupShowing is polled each frame. mask is disabled only after that notice is
        // gone, at the very end of the coroutine.
        while (lu.isItemOverPopupShowing)
        {
            yield return null;
        }

        mask.enabled = false;
    }

    /// <summary>
    /// 次へボタンをタッチした時のイベント処理
    /// </summary>
    private void TouchNextButton()
    {
        // Ignored while a sequence change is in progress. Unlike ui_treasure_box_result, this
        // screen always goes on to ui_owned_item.
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        ChangeSequence("ui_owned_item", false, true);
    }
}
