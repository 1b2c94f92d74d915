/*
 * Builds the icon for one bonus entry as a child of this GameObject. A character bonus with an
 * icon type other than NONE gets a player icon prefab; every other bonus gets an item icon whose
 * picture is chosen by the bonus type. The added collider components send touches back here as
 * "TouchBonusIcon" and clicks to the private click handlers. Those handlers pass the stored
 * bonusData to the delegates given to Init. ShowBonusPlate later decorates whichever icon Init
 * built.
 */
using UnityEngine;

public class BonusIcon : MonoBehaviour
{

	public delegate void OnTouchBonusIcon(LdbUser.BonusData bonusData);
	public delegate void OnClickBonusIcon(LdbUser.BonusData bonusData);

	/// <summary>
	/// An extra type code checked in the item switch; set items also get a hold-press handler.
	/// </summary>
	private const int BONUS_TYPE_SET_ITEM = -3;

	private LdbUser.BonusData bonusData;
	
	private OnTouchBonusIcon onTouchBonusIcon;
	private OnClickBonusIcon onClickBonusIcon;


	/// <summary>
	/// Looks only at the type, so it is true for a character bonus even when Init drew an item icon
	/// because the icon type was NONE.
	/// </summary>
	public bool IsPlayerIcon
	{
		get
		{
			return bonusData.type == LdbUser.BonusData.TYPE_CHARACTER;
		}
	}
	
	/// <summary>
	/// Whether a touch handler was passed decides whether the colliders report touches at all.
	/// player_icon_type picks the prefab for characters and the scale for items.
	/// </summary>
	public void Init(LdbUser.BonusData _bonusData, PlayerIconManager.E_ICON_TYPE player_icon_type, OnTouchBonusIcon _on_touch_bonus_icon=null, OnClickBonusIcon _on_click_bonus_icon=null, bool _show_icon_base = true)
	{
		bonusData = _bonusData;
		
		onTouchBonusIcon = _on_touch_bonus_icon;
		onClickBonusIcon = _on_click_bonus_icon;
		
		if (bonusData.type == LdbUser.BonusData.TYPE_CHARACTER && player_icon_type != PlayerIconManager.E_ICON_TYPE.NONE)
		{
			// 選手アイコン
			string resource_path = "Prefabs/UI_Parts/PlayerIcon/" + PlayerIconManager.prefab_name[ (int)player_icon_type ];
			GameObject equipmentIcon = NGUITools.AddChild(gameObject, Resources.Load(resource_path) as GameObject);
			
			PlayerIconBase player_icon = equipmentIcon.GetComponent<PlayerIconBase>();
			player_icon.Init(bonusData.param, false, false, 0f, true, false, false, false, -1, -1, true);
			
			PLayerIconColliderSimpleWithClick player_icon_collider = equipmentIcon.AddComponent<PLayerIconColliderSimpleWithClick>();
			// Clicks arrive with a player id, which ClickBonusPlayerIcon ignores; it reports the
			// stored bonusData.
			player_icon_collider.Init(bonusData.param, gameObject, (onTouchBonusIcon!=null), "TouchBonusIcon", true, ClickBonusPlayerIcon);

			equipmentIcon.AddComponent<UIDragPanelContents>();
		}
		else
		{
			// マスターデータを使用するので取得しておく
			LdbTacticalSkill table_tactic = LDBManager.Instance.GetTable<LdbTacticalSkill>();

			GameObject item = NGUITools.AddChild(gameObject,Resources.Load("Prefabs/UI_Parts/PrizeIcon/ItemIcon") as GameObject);

			ItemIconColliderSimpleWithClick icon_collider = item.AddComponent<ItemIconColliderSimpleWithClick>();
			icon_collider.Init(bonusData.param, gameObject, (onTouchBonusIcon != null), "TouchBonusIcon", true, ClickBonusIcon);
			item.AddComponent<UIDragPanelContents>();
			item.GetComponent<ItemIcon>().ShowBase(_show_icon_base);

			// Each known type calls the matching ItemIcon setter. The SendMessage calls use
			// DontRequireReceiver, so a missing receiver does nothing, and types with no case keep
			// the prefab's default look.
			switch (bonusData.type)
			{
			case LdbUser.BonusData.TYPE_EQUIPMENT:
				item.SendMessage("SetIcon", bonusData.param, SendMessageOptions.DontRequireReceiver);
				break;
			case LdbUser.BonusData.TYPE_MONEY:
				item.GetComponent<ItemIcon>().SetMoneyIcon(bonusData.param, 0);
				break;
			case LdbUser.BonusData.TYPE_FRIEND_POINT:
				item.SendMessage("SetFriendPoionIcon", SendMessageOptions.DontRequireReceiver);	//友情ポイントはアイコン無し
				break;
			case LdbUser.BonusData.TYPE_TACTICAL_SKILL:
				TacticalSkillData.Data tactics_data = table_tactic.GetSkillInfo( bonusData.param );
				item.GetComponent<ItemIcon>().SetTacticalSkillIcon(tactics_data.IconId);	//数値からアイコンを取る戦術.
				break;
			case LdbUser.BonusData.TYPE_TACTICAL_SKILL_SLOT:
				item.GetComponent<ItemIcon>().SetTacticalSkillSlotIcon();//数値からアイコンを取る戦術スロット
				break;
			case LdbUser.BonusData.TYPE_EXP:
				item.GetComponent<ItemIcon>().SetExpIcon();//経験値マークのアイコン.
				break;
			case LdbUser.BonusData.TYPE_UNIFORM:
				item.GetComponent<ItemIcon>().SetUniformIcon();
				break;
			case LdbUser.BonusData.TYPE_EMBLEM:
				item.GetComponent<ItemIcon>().SetEmblemIcon();
				break;
			case LdbUser.BonusData.TYPE_GB_POINT:
				item.GetComponent<ItemIcon>().SetGbPassIcon();//GBパスの画像
				break;
			
			case LdbUser.BonusData.TYPE_RANKING_POINT:
				item.GetComponent<ItemIcon>().SetRankingPointIcon();//ランキングポインの画像
				break;
			// Set items also react to a long press. HoldPressButton calls the parameterless
			// TouchBonusIcon, and the collider is made a trigger and enabled so presses reach it.
			case BONUS_TYPE_SET_ITEM:
				item.AddComponent<HoldPressButton>();
				item.GetComponent<HoldPressButton>().SetActionHoldPress(TouchBonusIcon);
				item.AddComponent<UIButton>();
				item.GetComponent<BoxCollider>().isTrigger = true;
				item.GetComponent<BoxCollider>().GetComponent<Collider>().enabled = true;
				item.SendMessage("SetIconOfSetItem", bonusData.param, SendMessageOptions.DontRequireReceiver);
				break;
			}
			
			// 背景の大きさを変えるかもね
			switch (player_icon_type)
			{
			case PlayerIconManager.E_ICON_TYPE.B:
			case PlayerIconManager.E_ICON_TYPE.F:
			case PlayerIconManager.E_ICON_TYPE.B_NP:
			case PlayerIconManager.E_ICON_TYPE.F_NP:
			case PlayerIconManager.E_ICON_TYPE.B_NP_w_I:
			case PlayerIconManager.E_ICON_TYPE.F_NP_w_I:
				{
					item.transform.localScale = new Vector3(0.86f, 0.86f, 1f);
				}
				break;
				case PlayerIconManager.E_ICON_TYPE.C:
				case PlayerIconManager.E_ICON_TYPE.H:
				case PlayerIconManager.E_ICON_TYPE.C_NP:
				case PlayerIconManager.E_ICON_TYPE.H_NP:
				case PlayerIconManager.E_ICON_TYPE.C_NP_w_I:
				case PlayerIconManager.E_ICON_TYPE.H_NP_w_I:
				{
				    item.transform.localScale = new Vector3(1.11f, 1.11f, 1f);
				}
				break;
				default:
					break;
			}
		}
	}
	
	/// <summary>
	/// A player icon wins if one is found. Otherwise an item icon gets "comp" for a completed bonus
	/// and "clear" for any other.
	/// </summary>
	public void ShowBonusPlate(bool is_comp_bonus)
	{
		PlayerIconBase icon_player = GetComponentInChildren<PlayerIconBase>();
		ItemIcon icon_item = GetComponentInChildren<ItemIcon>();
		
		if (icon_player != null)
		{
			icon_player.SetBonusPlate( (is_comp_bonus)? PlayerIconBase.E_BONUS.COMP : PlayerIconBase.E_BONUS.ISSUE );
		}
		else if (icon_item != null)
		{
			icon_item.SendMessage("SetBonusStatus", (is_comp_bonus)? "comp" : "clear" , SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The stamp sits at the centre of this object; posZ moves it only on z.
	/// </summary>
	public void ShowGetStamp(int posZ = -5)
	{
		GameObject stamp = NGUITools.AddChild(gameObject, Resources.Load("Prefabs/UI_Parts/TodaysMatch/GetStamp") as GameObject);
		stamp.transform.localPosition = new Vector3(0f, 0f, posZ);
	}
	
	/// <summary>
	/// The int form takes a message argument and ignores it, while the parameterless form serves
	/// HoldPressButton. Both report the stored bonusData.
	/// </summary>
	private void TouchBonusIcon(int param)
	{
		if (onTouchBonusIcon != null)
		{
			onTouchBonusIcon( bonusData );
		}
	}
	
	private void TouchBonusIcon()
	{
		if (onTouchBonusIcon != null)
		{
			onTouchBonusIcon( bonusData );
		}
	}
	
	private void ClickBonusIcon()
	{
		if (onClickBonusIcon != null)
		{
			onClickBonusIcon( bonusData );
		}
	}
	
	private void ClickBonusPlayerIcon(long _player_mng_id)
	{
		if (onClickBonusIcon != null)
		{
			onClickBonusIcon( bonusData );
		}
	}
}
