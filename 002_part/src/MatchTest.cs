/*
 * Fills a match player record from one comma-separated test string and declares test-harness
 * methods that are all marked Conditional on DEBUG_TEST. SetPlayerParams reads fields by position:
 * player id, thirteen current stats, offense, defence, then three skill names turned into ids
 * through the skill master table. Bonuses are zeroed, levels set to one, condition reset to
 * normal, the cached head-coach skills and defence correction reset, and stamina set to 1.
 */
using UnityEngine;
using System.Diagnostics;
using System;
using System.Collections.Generic;

public class MatchTest : Tester {

	const int PlayerNum = 11;

	public MatchTest() {
	}

	/// <summary>
	/// Calls to this are dropped unless DEBUG_TEST is defined where they are made, and then their
	/// arguments are not evaluated either.
	/// </summary>
	[Conditional("DEBUG_TEST")]
	public static void SetSkillInvoked(int team, int p, bool b)
	{
	}

	[Conditional("DEBUG_TEST")]
	public static void GetSkillInvoked( int team, int p, ref bool b)
	{
	}

}

public static class TestUtils
{
	//GamePlayerの値を文字列でセットする
	public static void SetPlayerParams(ref LdbGame.GamePlayer gp,  string paramString, int mngId)
	{
		// Needs at least 19 fields: fewer throws IndexOutOfRangeException, and a non-integer among
		// the first 16 throws FormatException; extra fields are ignored.
		string[] tmp = paramString.Split(',');

		// pi is the read cursor, so inserting a field shifts every later one.
		int pi = 0;

		gp.player_mng_id = mngId;
		gp.player_id = int.Parse(tmp[pi++]);
		gp.level = 1;
		gp.exp = 0;
		gp.required_exp = 0;

		//項目はGameControllerPlayers.MakeComparedPlayerList参照
		gp.current.shoot = int.Parse(tmp[pi++]);	//Shooting
		gp.current.dribble = int.Parse(tmp[pi++]);	//Dribbling
		gp.current.pass = int.Parse(tmp[pi++]);	//Passing
		gp.current.tackle = int.Parse(tmp[pi++]);	//タックル
		gp.current.passcut = int.Parse(tmp[pi++]);	//Interception
		gp.current.saving = int.Parse(tmp[pi++]);	//Catcher
		gp.current.highball = int.Parse(tmp[pi++]);	//Heading
		gp.current.pksave = int.Parse(tmp[pi++]);	//PK Save
		gp.current.feed = int.Parse(tmp[pi++]);	//Assistant
		gp.current.response = int.Parse(tmp[pi++]);	//Response Skill
		gp.current.speed = int.Parse(tmp[pi++]);	//Speed
		gp.current.power = int.Parse(tmp[pi++]);	//Strength
		gp.current.stamina = int.Parse(tmp[pi++]);	//Stamina
		
		gp.current.offense = int.Parse(tmp[pi++]);
		gp.current.defence = int.Parse(tmp[pi++]);

		gp.bonus.shoot = 0;//Shooting
		gp.bonus.dribble = 0;//Dribbling 
		gp.bonus.pass = 0;//Passing 
		gp.bonus.tackle = 0;;//タックル 
		gp.bonus.passcut = 0;;//Interception 
		gp.bonus.saving = 0;;//Catcher 
		gp.bonus.highball = 0;;//Heading 
		gp.bonus.pksave = 0;;//PK Save 
		gp.bonus.feed = 0;;//Assistant 
		gp.bonus.response = 0;;//Skill 
		gp.bonus.stamina = 0;;//Stamina 
		gp.bonus.power = 0;;//Strength
		gp.bonus.speed = 0;;//Speed
		gp.bonus.offense = 0;//Attack
		gp.bonus.defence = 0;;//Defense

		//特技
		LdbSkillMaster masterSkill = LDBManager.Instance.GetTable<LdbSkillMaster>();
		// The three skill columns are passed to GetSkillId as raw text, not parsed as numbers.
		gp.skill_keyman_id = masterSkill.GetSkillId(tmp[pi++]);//KeyMan Skill
		gp.skill_keyman_level = 1;
		gp.skill_id_1 = masterSkill.GetSkillId(tmp[pi++]);
		gp.skill_level_1 = 1;
		gp.skill_id_2 = masterSkill.GetSkillId(tmp[pi++]);
		gp.skill_level_2 = 1;

		//プレーヤ状態異常
		gp.condition = MatchPlayerCondition.Condition.Normal;
		gp.offense_up = new float[5];
		gp.friend_offense_up = new float[5];
		gp.bench_offense_up = new float[5];//元メンバーボーナス
		
		//最適化の際にHeadCoachSkillを毎フレーム参照しないためのキャッシュ
		gp.active_headcoach_skill.Setup();
		gp.active_headcoach_skill_friend.Setup();
		gp.active_headcoach_skill_bench.Setup();
		
		gp.ResetOfDfCorrection();
		gp.stamina = 1f;
	}
}

public class Tester : MonoBehaviour
{
	/// <summary>
	/// Operand&lt;T&gt; derives from OperandBase, so values of any T can be held as OperandBase,
	/// keyed by id.
	/// </summary>
	private class OperandBase
	{
		public string id;
	}
	private class Operand<T>
		:OperandBase
	{
		public T value;
	}

	/// <summary>
	/// One test outcome: id, pass flag in status, and a message that defaults to empty.
	/// </summary>
	public class Result
	{
		public string id;
		public bool status;
		public string message;
		public Result( string id, bool status, string message = "" )
		{
			this.id = id;
			this.status = status;
			this.message = message;
		}
	}

	/// <summary>
	/// Static, so one list is shared by every Tester and MatchTest.
	/// </summary>
	public static List<Result> results;

	[Conditional("DEBUG_TEST")]
	void Start() 
	{
	}

	[Conditional("DEBUG_TEST")]
	private static void AddResult( string id, bool status, string message )
	{
	}

	[Conditional("DEBUG_TEST")]
	public static void SortResults()
	{
	}

	[Conditional("DEBUG_TEST")]
	public static void Initialize()
	{
	}
	[Conditional("DEBUG_TEST")]
	public static void Clear()
	{
	}


	[Conditional("DEBUG_TEST")]
	public static void Call(System.Action func)
	{
	}
	
	[Conditional("DEBUG_TEST")]
	public static void SaveValue<T>(string id, T value)
	{
	}
	
	[Conditional("DEBUG_TEST")]
	public static void GetValue<T>(string id, ref T ret) 
	{
	}
	
	[Conditional("DEBUG_TEST")]
	public static void GetAndRemoveValue<T>(string id, ref T ret) 
	{
	}
	
	[Conditional("DEBUG_TEST")]
	public static void AssertEqual<T>(string id, T value, string msg = null) where T : System.IComparable
	{
	}

	[Conditional("DEBUG_TEST")]
	public static void Assert(bool cond, string msg = null)
	{
	}

	[Conditional("DEBUG_TEST")]
	public static void Assert(string id, bool cond, string msg = null)
	{
	}
}
