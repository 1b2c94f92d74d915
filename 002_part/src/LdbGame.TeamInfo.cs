/*
 * Declares TeamInfo, a value type nested in LdbGame that holds one team's user id, name, uniform
 * and emblem ids, score and attribute. It also holds several player ids, each paired with a long
 * management id, a rental player, tactical skill arrays, offence and defence totals, and tactical
 * and head coach command arrays.
 */
using UnityEngine;
using System;
using System.Collections;	// ArrayList
using LitJson;

// //////////////////////////////////////////////
// ゲーム情報
// //////////////////////////////////////////////
public partial class LdbGame : LDBTableBase{
	public struct TeamInfo{
		public int			user_id;
		public string		team_name;
		public int			uniform_id;
		public int			emblem_id;
		public int			score;
		public Attribute	attribute;
		
		public int			keyman_gp_id;
		public int			ck_gp_id;
		public int			fk_gp_id;
		public int			pk_gp_id;
		
		/// <summary>
		/// Each long *_mng_id below shares its prefix with an int *_gp_id above, so the two fields
		/// of a pair are read together.
		/// </summary>
		public long			keyman_mng_id;
		public long			ck_mng_id;
		public long			fk_mng_id;
		public long			pk_mng_id;
		
		public int			bench_keyman_gp_id;
		public long			bench_keyman_mng_id;
		
		public long 		rental_mng_id; //レンタル選手(管理ID)
		public int			rental_id;  //レンタル選手(ID) 個人情報では取得しないのでいる。
		
		public TacticalSkillInfo[] tactical_skills;
		public TacticalSkillInfo[] ex_tactical_skills;
		public int 			total_of;
		public int 			total_df;
		public TacticalCommand[] tactical_cmd;
		
		public long			headcoach_mng_id;
		public HeadCoachCommand[] head_coach_cmd;
	};
	
	
	
}
