/*
 * Fills the raid-boss prize header. A negative break_count shows a "----" placeholder, hides the
 * item icon and dims bannerRoot's widgets to 65%. Otherwise the description, prize name and a
 * bonus icon are shown. Type-1 icon taps are forwarded to the message receiver as
 * OnClickPLayerIcon with the bonus param.
 */
using UnityEngine;

public class UI_ERBPDP_HeaderManager : MonoBehaviour
{
    /// <summary>
    /// 報酬名表記
    /// </summary>
    public UILabel	label_description;

    /// <summary>
    /// 報酬名
    /// </summary>
    public UILabel label_prize_name;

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
	///　バナー
	/// </summary>
	[SerializeField] public GameObject bannerRoot;
		

	
	GameObject	message_receiver;

	public void Init(seq_event_raid_boss_prize_detail_popup.Prize _prize, GameObject _message_receiver)
	{
		message_receiver = _message_receiver;

		if( _prize.break_count < 0 )
		{
			// 野良指定の場合
			if(null != label_description){
				label_description.text = "----";
			}

			if(null != label_prize_name){
				label_prize_name.text = "----";
			}

            // This is called without a null check, so itemIcon must be assigned for this case.
            itemIcon.SetActive( false );

			if(null != bannerRoot){
				UIWidget[] widgets = bannerRoot.GetComponentsInChildren<UIWidget>();
				foreach(UIWidget widget in widgets){
					Color	c = widget.color;
					// Example: white becomes (0.65, 0.65, 0.65), and alpha is untouched.
					c.r = c.r * 0.65f;
					c.g = c.g * 0.65f;
					c.b = c.b * 0.65f;
					widget.color = c;
				}
			}
		}
		else
		{
			if(null != label_description){
				// Example: break_count 5 gives "撃破数5回の賞品".
				label_description.text = string.Format("撃破数{0}回の賞品", _prize.break_count);
			}

			if(null != label_prize_name){
				label_prize_name.text = _prize.name;
			}

            if(null != go_icon_root) {
                LdbUser.BonusData bonus = new LdbUser.BonusData (_prize.type, _prize.param, _prize.name, _prize.num);
                BonusIcon.OnTouchBonusIcon icon_cb = null;
                // Only type 1 gets the tap callback.
                if (bonus.type == 1)
                {
                    icon_cb = new BonusIcon.OnTouchBonusIcon(OnClickPLayerIcon);
                }
                // A new icon child is added under go_icon_root on every Init call.
                GameObject go_bonus = NGUITools.AddChild(this.go_icon_root, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
                BonusIcon bonus_icon = go_bonus.GetComponent<BonusIcon>();
                bonus_icon.Init(bonus, PlayerIconManager.E_ICON_TYPE.A_NP, icon_cb);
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
