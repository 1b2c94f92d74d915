/*
 * Looks up a head coach skill record by id through the LoadHeadCoachSkill singleton and hands out
 * one field at a time, chosen by enum and boxed as object, or the whole record through the
 * overload.
 */
using UnityEngine;

public class UI_headcoach_skill_datas : MonoBehaviour 
{	
	public enum SKILL_DATA_INDEX
	{
		NAME = 0,
		EFFECT ,
		ICON_ID,			/// switch to get icon name
		ICON_SPRITE_NAME,
		DURATION,
		INTERVAL,
		LEADTIME,
		COUNT,				/// desc : 총 공격수 ex) 7회

	}
	public static string[] icon_sp_name = new string[] {"icon_skill_hco"};
	
	/// <summary>
	/// Returns null when the id has no record or the index has no case, so callers must null-check
	/// and then cast to the field's own type.
	/// </summary>
	public static object get_skill_data(int _skill_id, SKILL_DATA_INDEX index)
	{
		object get_data = null;
		
		HeadCoachSkillData.Data data;
		
		data = LoadHeadCoachSkill.Instance.GetSkillInfo(_skill_id);

		if(data != null)
		{
			// Fixed for this skill kind, so every found skill gives 10, while a missing skill
			// still gives null.
			int icon_id = 10;
			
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
			case SKILL_DATA_INDEX.DURATION:			/// sec
				get_data = data.duration;
				break;		
			case SKILL_DATA_INDEX.INTERVAL:			/// sec
				get_data = data.interval;
				break;		
			case SKILL_DATA_INDEX.LEADTIME:			/// sec
				get_data = data.leadTime;
				break;	
			case SKILL_DATA_INDEX.COUNT:			/// 회
				get_data = data.count;
				break;						

			}// switch
		}
			
		
		return get_data;
	}
	
	public static HeadCoachSkillData.Data get_skill_data(int _skill_id)
	{
		return LoadHeadCoachSkill.Instance.GetSkillInfo(_skill_id); 
	}
}
