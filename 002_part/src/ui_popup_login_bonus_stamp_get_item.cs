/*
 * Shows the login stamp bonus rewards as a list of icon and name rows. Init stores the rewards and
 * the close callback, then builds one row per reward straight away. Close runs the callback before
 * closing the popup.
 */
using UnityEngine;
using System;

/// <summary>
/// ログインスタンプボーナスポップアップ（アイテム簡易版）.
/// </summary>
public class ui_popup_login_bonus_stamp_get_item : SeqPopup {
    [SerializeField]
    private GameObject itemListParent; //!< ノード親要素.
    [SerializeField]
    private GameObject itemListPrefab; //!< ノード要素プレハブ.

    private LdbUser.BonusData[] bonusDatas; //!< ボーナスデータ.
    private Action callbackWaitComplete; //!< 閉じた後に行う処理.

    protected override void Start()
    {
        base.Start();
    }

    /// <param name='datas'>
    /// ログインボーナステーブルから取得した報酬データ.
    /// </param>
    /// <param name='callback'>
    /// 閉じた後に行う処理.
    /// </param>
    public void Init(LdbUser.BonusData[] datas, Action callback = null)
    {
        this.bonusDatas = datas;
        this.callbackWaitComplete = callback;
        // Rows are built inside Init, so the data must be passed in before anything is shown. An
        // empty array gives no rows.
        this.CreateItemList();
    }

	public void OnClickCloseButton()
	{
        if (this.callbackWaitComplete != null)
        {
            this.callbackWaitComplete();
        }
		Close();
	}

    private void SetItemIcon(LdbUser.BonusData _bonusData, GameObject addObj)
    {
        // The icon prefab is loaded from Resources on every call, and one icon is added per row.
        GameObject prefab = UnityEngine.Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject;
        GameObject child = NGUITools.AddChild(addObj, prefab);
        BonusIcon item = child.GetComponent<BonusIcon>();
        item.Init(_bonusData, PlayerIconManager.E_ICON_TYPE.I_NP, null, null, true);
    }

    private void CreateItemList()
    {
        for (int i = 0; i < this.bonusDatas.Length; i++)
        {
            GameObject obj = NGUITools.AddChild(this.itemListParent, this.itemListPrefab);
            // Only the row's direct children are scanned. A child named Icon gets the icon, and a
            // child named ItemName gets the text.
            foreach (Transform childTf in obj.transform)
            {
                if (childTf.name == "Icon")
                {
                    this.SetItemIcon(this.bonusDatas[i], childTf.transform.gameObject);
                }
                else if (childTf.name == "ItemName")
                {
                    UILabel itemLabel = childTf.GetComponent<UILabel>();
                    if (null != itemLabel)
                    {
                        // The text reads as name, then "x", then the amount, and the label width
                        // is fixed to 420 to fit.
                        itemLabel.text = this.bonusDatas[i].name + "x" + this.bonusDatas[i].num;

                        UI_PDP_Utils.SetUILabelWidth(itemLabel, 420f);
                    }
                }
            }
        }
    }
}
