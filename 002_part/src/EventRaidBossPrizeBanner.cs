/*
 * Shows one raid-boss reward row. Init writes the break-count label and item name, names the
 * object after present_id, adds a bonus icon, and dims the row when the reward was already
 * received. Taps on a type-1 icon are forwarded to the message receiver as OnClickPLayerIcon with
 * the bonus param.
 */
using UnityEngine;

/// <summary>
/// レイドイベントバナー
/// </summary>
public class EventRaidBossPrizeBanner : MonoBehaviour
{
    // 順位
    public UILabel rank_range;

    /// <summary>
    /// アイテム名
    /// </summary>
    public UILabel itemNameLabel_1;

    /// <summary>
    /// アイテムアイコン
    /// </summary>
    public GameObject itemIcon;

    /// <summary>
    /// プレイヤ枠アイコン
    /// </summary>
    public GameObject playerIcon;
    
    /// <summary>
    /// アイコンルート
    /// </summary>
    public GameObject go_icon_root;

    /// <summary>
    /// 報酬受け取り済スタンプ
    /// </summary>
    public GameObject getStamp;

    /// <summary>
    /// バナー背景
    /// </summary>
    public UISprite	sp_base;
	// 自分自身のバナー背景
	const string MY_SP_BASE_NAME = "invitation_banner_base";


	/// <summary>
	/// Target of SendMessage in OnClickPLayerIcon. When it is null, icon taps go nowhere.
	/// </summary>
	GameObject	message_receiver;
	seq_event_raid_boss_prize_detail_popup.Prize prize;

    public void Init(seq_event_raid_boss_prize_detail_popup.Prize _prize, GameObject _message_receiver)
    {
        message_receiver = _message_receiver;
        prize = _prize;

        // 順位表示
        if(null != rank_range)
        {
			rank_range.text = "撃破数　" + prize.break_count.ToString("D") + "回";
        }

        // 撃破数がただの回数（周回直し時）用のプロパティなのでオブジェクト名に使用
        gameObject.name = prize.present_id.ToString();

        // 名称
        itemNameLabel_1.text = prize.name;

        // アイコン
        if(null != go_icon_root) {
            LdbUser.BonusData bonus = new LdbUser.BonusData (prize.type, prize.param, prize.name, prize.num);
            BonusIcon.OnTouchBonusIcon icon_cb = null;
            // Only type 1 gets a tap callback; other icons are created without one.
            if (bonus.type == 1)
            {
                icon_cb = new BonusIcon.OnTouchBonusIcon(OnClickPLayerIcon);
            }
            GameObject go_bonus = NGUITools.AddChild(this.go_icon_root, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
            BonusIcon bonus_icon = go_bonus.GetComponent<BonusIcon>();
            bonus_icon.Init(bonus, PlayerIconManager.E_ICON_TYPE.A_NP, icon_cb);
        }

		// もらったかどうか
		if( prize.is_already_get )
		{
			// Runs after the icon is added, so the icon is dimmed too. GetComponentsInChildren
			// skips inactive objects, so an initially inactive getStamp, activated afterwards,
			// keeps its colors.
			UIWidget[] widgets = this.gameObject.GetComponentsInChildren<UIWidget>();
			foreach( UIWidget widget in widgets )
			{
				Color	color = widget.color;
				// Halves RGB and keeps alpha, e.g. white becomes (0.5, 0.5, 0.5).
				color.r = color.r * 0.5f;
				color.g = color.g * 0.5f;
				color.b = color.b * 0.5f;
				widget.color = color;
			}

			if( null != this.getStamp )
			{
				this.getStamp.SetActive( true );
			}
		}
    }

    private void OnClickPLayerIcon(LdbUser.BonusData bonus)
    {
        if (null != message_receiver)
        {
            // With Unity's default SendMessage option, the receiver must have a method of this
            // name, or an error is logged.
            message_receiver.SendMessage("OnClickPLayerIcon", bonus.param);
        }
    }
}
