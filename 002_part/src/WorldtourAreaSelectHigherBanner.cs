/*
 * Fills the two player bonus slots of an area banner from a world tour or cup record. When the
 * comp or clear bonus type is PLAYER, its param becomes that slot's player_id; otherwise the
 * slot's parent object is destroyed. In cup mode an item collection area switches the comp slot to
 * icon type A. The record's type must match isWorldtour, since every read casts it.
 */
using UnityEngine;
using BonusType = LdbUser.BonusType;

public class WorldtourAreaSelectHigherBanner : MonoBehaviour
{
	
	public PlayerIconSettings compBonus;
	
	public PlayerIconSettings clearBonus;
	
	public bool isWorldtour = true;
	
	private object info;
	
	private void Initialize(object information)
	{
		info = information;
		
		// -1 stands for no player, so a PLAYER bonus whose param is -1 is removed the same way.
		int compParam = -1;
		if(CompBonusIsPlayer()) compParam = isWorldtour ? ((LdbMyPage.WTArea)info).comp_bonus_param : ((LdbMyPage.CUPArea)info).comp_bonus_param;
		if(compParam != -1)
		{
			compBonus.player_id = compParam;
			
			LdbMyPage table = LDBManager.Instance.GetTable<LdbMyPage>();
			if(isWorldtour == false && table.IsCollectionArea(((LdbMyPage.CUPArea)info).cup_id))
			{
				compBonus.icon_type = PlayerIconManager.E_ICON_TYPE.A;
			}
		}
		else
		{
			Destroy(compBonus.transform.parent.gameObject);
		}
		
		int clearParam = -1;
		if(ClearBonusIsPlayer()) clearParam = isWorldtour ? ((LdbMyPage.WTArea)info).clear_bonus_param : ((LdbMyPage.CUPArea)info).clear_bonus_param;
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
		return (isWorldtour ? ((LdbMyPage.WTArea)info).comp_bonus_type : ((LdbMyPage.CUPArea)info).comp_bonus_type) == (int)BonusType.PLAYER;
	}
	
	private bool ClearBonusIsPlayer()
	{
		return (isWorldtour ? ((LdbMyPage.WTArea)info).clear_bonus_type : ((LdbMyPage.CUPArea)info).clear_bonus_type) == (int)BonusType.PLAYER;
	}
}
