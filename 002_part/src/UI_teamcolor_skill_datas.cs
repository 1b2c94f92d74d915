/*
 * Reads team color records from the LoadTeamColor singleton in the same way as the head coach
 * helper, with a formation field added.
 */
using UnityEngine;

public class UI_teamcolor_skill_datas : MonoBehaviour 
{	
	/// <summary>
	/// ICON_SPRITE_NAME is 2 and ICON_ID is 3 here, the reverse of the head coach enum, so their
	/// int values differ between the two.
	/// </summary>
	public enum SKILL_DATA_INDEX
	{
		NAME = 0,
		EFFECT ,
		ICON_SPRITE_NAME,
		ICON_ID,			/// switch to get icon name
		FORMATION,
	}
	public static string[] icon_sp_name = new string[] {"icon_skill_tmc"};
	
	public static object get_skill_data(int _skill_id, SKILL_DATA_INDEX index)
	{
		object get_data = null;
		
		TeamColorData.Data data;
		
		data = LoadTeamColor.Instance.GetTeamColorInfo(_skill_id);

		if(data != null)
		{
			// Returned only when the record exists; other cases still end as null.
			int icon_id = 11;
			
			switch(index)
			{
			case SKILL_DATA_INDEX.NAME:
				get_data = data.name;
				break;
				
			case SKILL_DATA_INDEX.EFFECT:
				get_data = data.description;
				break;				
			case SKILL_DATA_INDEX.ICON_SPRITE_NAME:
				get_data = icon_sp_name[0];
				break;				
			case SKILL_DATA_INDEX.ICON_ID:
				get_data = icon_id;
				break;	
			case SKILL_DATA_INDEX.FORMATION:
				get_data = data.formation;
				break;						

			}// switch
		}
			
		
		return get_data;
	}
	
	public static TeamColorData.Data get_skill_data(int _skill_id)
	{
		return LoadTeamColor.Instance.GetTeamColorInfo(_skill_id); 
	}
}
