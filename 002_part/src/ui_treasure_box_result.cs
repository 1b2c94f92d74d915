/*
 * Result screen after opening treasure boxes that shows only the player rewards. Awake updates
 * players from LdbUser.TreasureItems and adds one StockPlayerObject per PLAYER entry under
 * scrollParent. It also starts a coroutine that keeps mask's collider on and the banner dimmed
 * until the sequence change finishes. The next button moves on to ui_treasure_box_result_ex when
 * other rewards exist, and to ui_owned_item otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝箱開封時の演出シーケンス
/// </summary>
public class ui_treasure_box_result : SeqBase
{
    public GameObject scrollParent;
    public GameObject stockPlayerObjectPrefab;
    public BoxCollider mask;
    public UIPanel banner_panel;
    private void Awake()
    {
        //ヘッダー表示
        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.HideFooter();

        LdbUser ldbuser = LDBManager.Instance.GetTable<LdbUser>();
        ldbuser.UpdateAllPlayerByTreasureItems();

        //--星３に満たない選手もここでは星３選手として表示
        foreach (LdbUser.TreasureItemData data in ldbuser.TreasureItems)
        {
            switch (data.type)
            {
                case (int)LdbTreasureBoxContents.CONTENT_TYPE.PLAYER:
                    {
                        // Every player is built with the fixed rarity value 1, not a value taken
                        // from the entry.
                        int set_rarity = 1;

                        GameObject obj = NGUITools.AddChild(scrollParent, stockPlayerObjectPrefab);
                        StockPlayerObject stockplayer = obj.GetComponent<StockPlayerObject>();
                        stockplayer.Init(this, data.param, set_rarity, false);
                        break;
                    }

                default:
                    break;
            }
        }

        // Started by name, so the string must match the coroutine's method name exactly.
        StartCoroutine("_waitSequenceChangeFinish");
    }

    private IEnumerator _waitSequenceChangeFinish()
    {
        mask.enabled = true;
        banner_panel.alpha = 0.1f;
        // mask's collider stays enabled and the banner stays at alpha 0.1, checked each frame,
        // until SequenceManager stops changing.
        while (SequenceManager.Instance.IsChanging())
        {
            yield return null;
        }
        banner_panel.alpha = 1.0f;
        mask.enabled = false;
    }

    /// <summary>
    /// 次へボタンをタッチした時のイベント処理
    /// </summary>
    private void TouchNextButton()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        

        //--他の宝箱コンテンツを受け取っている場合
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        if (ldb_user.IsGetOtherItemInTreasureItems())
        {
            ChangeSequence("ui_treasure_box_result_ex", false, true);
        }
        //--すべてプレイヤー選手だったらそのまま所有アイテム画面へ
        else
        {
            ChangeSequence("ui_owned_item", false, true);
        }
    }
}
