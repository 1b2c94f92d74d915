using UnityEngine;
using BonusType = LdbUser.BonusType;

public class WorldtourAreaSelectHigherBanner : MonoBehaviour
{
	
	public PlayerIconSettings compBonus;
	
	public PlayerIconSettings clearBonus;
	
	public bool isWorldtour = true;
	
	private object info;
	
	/// <summary>
	/// A bonus slot is kept only when its reward is a player; otherwise its parent object is
	/// destroyed.
	/// </summary>
	private void Initialize(object information)
	{
		info = information;
		
		int compParam = -1;
		if(CompBonusIsPlayer()) compParam = isWorldtour ? (info as LdbMyPage.WTArea).comp_bonus_param : (info as LdbMyPage.CUPArea).comp_bonus_param;
		if(compParam != -1)
		{
			compBonus.player_id = compParam;
			
			LdbMyPage table = LDBManager.Instance.GetTable<LdbMyPage>();
			if(isWorldtour == false && table.IsCollectionArea((info as LdbMyPage.CUPArea).cup_id))
			{
				// In cup collection areas the comp bonus icon uses type A.
				compBonus.icon_type = PlayerIconManager.E_ICON_TYPE.A;
			}
		}
		else
		{
			Destroy(compBonus.transform.parent.gameObject);
		}
		
		int clearParam = -1;
		if(ClearBonusIsPlayer()) clearParam = isWorldtour ? (info as LdbMyPage.WTArea).clear_bonus_param : (info as LdbMyPage.CUPArea).clear_bonus_param;
		if(clearParam != -1)
		{
			clearBonus.player_id = clearParam;
		}
		else
		{
			Destroy(clearBonus.transform.parent.gameObject);
		}
	}
	
	private bool CompBonusIsPlayer()
	{
		return (isWorldtour ? (info as LdbMyPage.WTArea).comp_bonus_type : (info as LdbMyPage.CUPArea).comp_bonus_type) == (int)BonusType.PLAYER;
	}
	
	private bool ClearBonusIsPlayer()
	{
		return (isWorldtour ? (info as LdbMyPage.WTArea).clear_bonus_type : (info as LdbMyPage.CUPArea).clear_bonus_type) == (int)BonusType.PLAYER;
	}
}
