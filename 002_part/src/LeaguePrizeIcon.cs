/*
 * Base for icons that show a weekly league prize. ShowInformation picks the day's prize list from
 * the league table and takes the first entry whose condition equals the subclass's GetCondition
 * value. It stores that entry's fields and calls CreateIcon, which replaces any earlier icon with
 * one built from prizePrefab. Subclasses differ in the condition and in the win count passed to
 * money icons.
 */
using UnityEngine;

public abstract class LeaguePrizeIcon : MonoBehaviour
{
	protected const int INVALID = -1;
	protected const int PLAYER = 0;
	protected const int ITEM = 1;

	protected int prizeType;
	protected int prizeId;
	protected int param;
	protected string itemName;

	/// <summary>
	/// Index 0 holds the player icon prefab and index 1 the item icon prefab, selected through
	/// prizeType.
	/// </summary>
	public GameObject[] prizePrefab = new GameObject[2];
	protected GameObject icon;

	protected abstract int GetCondition( int day );

	protected virtual void CreateIcon( int winTimes = 1 )
	{
		if (icon != null)
		{
			Destroy (icon);
		}

		icon = NGUITools.AddChild(gameObject, prizePrefab[prizeType]);
		if( prizeType == 0 ){
			icon.GetComponent<PlayerIconA >().player_id_is_master_id = true;
			icon.GetComponent<PlayerIconA >().Init( param, false, false, 0.0f, true, true, false, false, -1, -1, true );
		}
		else{
			if( prizeId == 3 ){		//3:マネー
				icon.GetComponent<ItemIcon>().SetMoneyIcon( winTimes, param );
			}else
			if (prizeId == 4){		//4:友情ポイント
				icon.SendMessage("SetFriendPoionIcon");
			}else
			if (prizeId == 8){		//ユニフォーム
				icon.GetComponent<ItemIcon>().SetUniformIcon();
			}else
			if (prizeId == 9){		//エンブレム
				icon.GetComponent<ItemIcon>().SetEmblemIcon();
			}else{
				icon.SendMessage( "SetIcon", param );
			}
		}
	}

	public virtual void ShowInformation( int day )
	{
		// Day 6 reuses the day-5 entry; e.g. day 6 reads League_week[5], while day 3 reads
		// League_week[3].
		int dayofweek = day != 6 ? day : 5;

		LdbLeagueInfo.Prize[] prizes = LDBManager.Instance.GetTable<LdbLeagueInfo>().League_week[dayofweek].prize;

		for( int idx = 0; idx < prizes.Length; idx++ ){
			if( prizes[idx].condition == GetCondition(day) ){
				// A type of 0 or below selects the player prefab and 1 or above the item prefab,
				// while prizeId keeps the raw type for CreateIcon's branches.
				prizeType = prizes[idx].type < 1 ? 0 : 1;
				prizeId = prizes[idx].type;
				param = prizes[idx].param;
				itemName = prizes[idx].name;

				CreateIcon();
				break;
			}
		}
	}
}
