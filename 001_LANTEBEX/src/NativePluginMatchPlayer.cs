/*
 * Declares the managed side of a native player API for the match engine: structs and enums whose
 * layouts and numeric values must line up with the native ones, and static extern entry points
 * into the SktPlugin library. Almost every entry point names a player by TEAM_SIDE plus
 * regular_index; the defense-break pair takes only a side. Setters copy numbers or whole structs
 * into the engine, while getters either return a value or write into a struct or variable the
 * caller passes by ref. The class has no fields besides the library name, so nothing is cached
 * between calls and each read goes back to the engine.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;
using LANTEBEX;

public class NativePluginMatchPlayer
{
	// --- プレイヤーの各能力値で使用 ---
	[StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
	public struct PLAYER_DATA_PARAM
	{
		/// <summary>
		/// Sequential layout with 2-byte packing makes these fifteen ushorts a 30-byte block with
		/// no padding, read by position on the native side; reordering, inserting or retyping a
		/// field shifts every later value without any error.
		/// </summary>
		public ushort SHOOT;
		public ushort DRIBBLE;
		public ushort PASS;
		public ushort TACKLE;
		public ushort PASSCUT;
		public ushort SAVING;
		public ushort HIGHBALL;
		public ushort PKSAVE;
		public ushort FEED;
		public ushort RESPONSE;
		public ushort SPEED;
		public ushort POWER;
		public ushort STAMINA;
		public ushort OFFENSE;
		public ushort DEFENSE;

		/// <summary>
		/// Parameters follow the field order exactly, and all fifteen are assigned because a C#
		/// struct constructor must set every field.
		/// </summary>
		public PLAYER_DATA_PARAM(ushort shoot, ushort dribble, ushort pass, ushort tackle, ushort passcut, ushort saving,
						ushort highball, ushort pksave, ushort feed, ushort response, ushort speed, ushort power, ushort stamina,
						ushort offense, ushort defense)
		{
			this.SHOOT = shoot;
			this.DRIBBLE = dribble;
			this.PASS = pass;
			this.TACKLE = tackle;
			this.PASSCUT = passcut;
			this.SAVING = saving;
			this.HIGHBALL = highball;
			this.PKSAVE = pksave;
			this.FEED = feed;
			this.RESPONSE = response;
			this.SPEED = speed;
			this.POWER = power;
			this.STAMINA = stamina;
			this.OFFENSE = offense;
			this.DEFENSE = defense;
		}
	}

	// --- プレイヤーの一意な値で使用 ---

	// 癖値
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	public struct ISIKI
	{
		/// <summary>
		/// Twelve bytes at 1-byte packing, each 0 to 255, filled by position through
		/// PluginPlayer_GetIsiki. Unlike PLAYER_DATA_PARAM, pass comes before dribble here, and
		/// this same order is the order of the twelve int arguments of
		/// PluginPlayer_SetPersonalParamCorrect.
		/// </summary>
		public byte SHOOT_ISIKI;       // シュート頻度
		public byte PASS_ISIKI;        // パス中心度
		public byte DRIBBLE_ISIKI;     // ドリブル/粘り
		public byte LONGSHOOT_ISIKI;   // ロングシュート狙い(atoi)
		public byte LONGPASS_ISIKI;    // ロングキック狙い(aki)
		public byte KIRIKOMI_HINDO;    // 斬り込み頻度(fgu)
		public byte KEEP_ISIKI;        // キープ力
		public byte OFFENCE_ISIKI;     // 攻め上がり(ken)
		public byte DEFENCE_ISIKI;     // 戻り意識(mod)
		public byte DELAY_HINDO;       // 持ち過ぎ・溜め頻度(mar)
		public byte TOBIDASI_HINDO;    // 飛び出し頻度(tob)
		public byte GOAL_NO_KYUUKAKU; // GOAL後自ボールで再開する際の急ぎ具合(val0) ※2.5から追加
	}

	// バージョン333から追加
	[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
	public struct PLAYER_DATA_POSILEV
	{
		/// <summary>
		/// Eleven bytes with no padding, one per position, in the same order as the GK to FW values
		/// 0 to 10 of PLAYER_POSI_DETAL.
		/// </summary>
		public byte POS_GK;
		public byte POS_LSDF;
		public byte POS_RSDF;
		public byte POS_CDF;
		public byte POS_DMF;
		public byte POS_LSMF;
		public byte POS_RSMF;
		public byte POS_AMF;
		public byte POS_LWING;
		public byte POS_RWING;
		public byte POS_FW;
	};

	// バージョン221から追加
	[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Ansi)]
	public struct PLAYER_DATA_SKILL
	{
		//! スキルID
		public Int32 skill_1;
		//! スキルID
		public Int32 skill_2;
		//! スキルID
		public Int32 skill_3;
	} // プレイヤー_スキル(12バイト固定)

	/// <summary>
	/// Values run 0 to 17 in declaration order and cross the native boundary as the underlying int,
	/// so inserting or reordering a member renumbers every later style.
	/// </summary>
	public enum PLAYSTYLE
	{
		ORTHODOX = 0,   // プレイスタイル [オーソドックス]
		TOBIDASHI,      // プレイスタイル [飛び出し]
		MANMARK,        // プレイスタイル [マンマーク優先]
		COVERING,       // プレイスタイル [カバーリング]
		OFFENSIVE,      // プレイスタイル [オフェンシブ]
		DEFENSIVE,      // プレイスタイル [ディフェンシブ]
		PASSER,         // プレイスタイル [パサー]
		CENTRALMF,      // プレイスタイル [セントラルMF]
		CRUSHER,        // プレイスタイル [クラッシャー]
		CROSSER,        // プレイスタイル [クロッサー]
		DRIBBLER,       // プレイスタイル [ドリブラー]
		SHOOTER,        // プレイスタイル [シューター]
		WINGBACK,       // プレイスタイル [ウイングバック]
		PLAYMAKER,      // プレイスタイル [プレイメーカー]
		ATTACKER,       // プレイスタイル [アタッカー]
		SECONDSTRIKER,  // プレイスタイル [セカンドストライカー]
		POSTPLAYER,     // プレイスタイル [ポストプレイヤー]
		ONETOUCHGOAL    // プレイスタイル [ワントップゴール]
	};

	/// <summary>
	/// GK to FW are 0 to 3; a native return outside that range still converts, giving an enum value
	/// with no name.
	/// </summary>
	public enum PLAYER_POSI_SIMPLE
	{
		GK = 0, /// ゴールキーパー
		DF,     /// ディフェンダー
		MF,     /// ミッドフィールダー
		FW,     /// フォワード
	};

	/// <summary>
	/// GK to FW take 0 to 10, and LB to ST restart at 1, so each is an alias of LDF to FW in turn:
	/// LB equals LDF, CM equals 5 equals LMF, ST equals 10 equals FW. A switch cannot list both an
	/// alias and its twin as cases, and ToString on such a value may give either name.
	/// </summary>
	public enum PLAYER_POSI_DETAL
	{
		GK = 0,       /// ゴールキーパー
		LDF,          /// 左サイド(守備)
		RDF,          /// 右サイド(守備)
		CDF,          /// センター
		DMF,          /// ディフェンシブMF
		LMF,          /// 左サイド(MF)
		RMF,          /// 右サイド(MF)
		AMF,          /// オフェンシブMF
		LWG,          /// 左ウィング
		RWG,          /// 右ウィング
		FW,           /// フォワード
		// The names the substitution code uses, numbered in proud_area order (proud_area_2 = 1 ... proud_area_11 = 10).
		LB = 1, CB, RB, LM, CM, RM, LF, CF, RF, ST,
	};

	/// <summary>
	/// Every entry point in this class loads the library by this name, which the runtime resolves
	/// per platform on the first call; a missing library or symbol shows up then as
	/// DllNotFoundException or EntryPointNotFoundException, not when the class loads.
	/// </summary>
	private const string LIB = "SktPlugin";
	//--------------------------------------
	//	プレイヤー設定
	//--------------------------------------
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetPlayerParameterAll(TEAM_SIDE team_side, int regular_index,
						PLAYER_DATA_PARAM param);   // プレイヤーの能力値を設定
	/// <summary>
	/// Sets one value picked by index, as a 32-bit int although PLAYER_DATA_PARAM holds ushorts;
	/// PluginPlayer_SetPlayerParameterAll above instead copies the whole struct by value.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetPlayerParameter(TEAM_SIDE team_side, int regular_index, int index, Int32 value);
	/// <summary>
	/// With ref, the engine fills all fifteen fields. The caller's struct is only written, never
	/// read, by this call.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_GetPlayerCorrectParameter(TEAM_SIDE team_side, int regular_index,
						ref PLAYER_DATA_PARAM param);   // プレイヤーのダイレクトを含めた補正能力値を取得
	/// <summary>
	/// The struct is passed by ref, so the native side receives the address of the caller's
	/// variable and writes into it; a variable must be supplied, not a temporary.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_GetPlayerBaseParameter(TEAM_SIDE team_side, int regular_index,
						ref PLAYER_DATA_PARAM param);   // プレイヤーの補正のみを含めた補正能力値を取得
	/// <summary>
	/// Offense and defense setters take an int, wider than the ushort fields; only defense has a
	/// matching getter here.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetPlayerParameterOffense(TEAM_SIDE team_side, int regular_index, int val); // オフェンス能力値修正
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetPlayerParameterDefense(TEAM_SIDE team_side, int regular_index, int val); // ディフェンス能力値修正
	[DllImport(LIB)]
	public static extern int PluginPlayer_GetPlayerParameterDefense(TEAM_SIDE team_side, int regular_index);   // ディフェンス能力値取得
	/// <summary>
	/// The 11-byte struct is copied into the call by value; later edits to the caller's copy do not
	/// reach the engine.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetPlayerPosilev(TEAM_SIDE team_side, int regular_index,
						PLAYER_DATA_POSILEV param);     // ポジション熟知度設定
	[DllImport(LIB)]
	public static extern void PluginPlayer_GetPlayerPosilev(TEAM_SIDE team_side, int regular_index,
						ref PLAYER_DATA_POSILEV param); // ポジション熟知度取得
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetBasePosition(TEAM_SIDE team_side, int regular_index, PLAYER_POSI_SIMPLE pos);    // 基準ポジション設定
	/// <summary>
	/// The enum return crosses as its underlying int.
	/// </summary>
	[DllImport(LIB)]
	public static extern PLAYER_POSI_SIMPLE PluginPlayer_GetBasePosition(TEAM_SIDE team_side, int regular_index);              // 基準ポジション設定
	/// <summary>
	/// A returned value from 1 to 10 matches both an original name and an alias of
	/// PLAYER_POSI_DETAL.
	/// </summary>
	[DllImport(LIB)]
	public static extern PLAYER_POSI_DETAL PluginPlayer_GetPosition(TEAM_SIDE team_side, int regular_index);                   // 現在ポジション設定
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetPlayStyle(TEAM_SIDE team_side, int regular_index, PLAYSTYLE style);           // プレイヤーのプレイスタイル設定
	[DllImport(LIB)]
	public static extern PLAYSTYLE PluginPlayer_GetPlayStyle(TEAM_SIDE team_side, int regular_index);                       // プレイヤーのプレイスタイル取得
	/// <summary>
	/// Takes only side and index and passes no ISIKI values, unlike PluginPlayer_GetIsiki.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetIsiki(TEAM_SIDE team_side, int regular_index);                                    // プレイヤーの癖値設定
	[DllImport(LIB)]
	public static extern void PluginPlayer_GetIsiki(TEAM_SIDE team_side, int regular_index, ref ISIKI isiki);               // プレイヤーの癖値取得
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetAttribute(TEAM_SIDE team_side, int regular_index, int attribute);                 // プレイヤーの好不調設定
	[DllImport(LIB)]
	public static extern int PluginPlayer_GetAttribute(TEAM_SIDE team_side, int regular_index);                                  // プレイヤーの好不調取得
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetFieldGrid(TEAM_SIDE team_side, int regular_index, float x, float y);              // 仮想グリッド設定
	/// <summary>
	/// Vector2 is two sequential floats, so it is returned by value as a two-float struct.
	/// </summary>
	[DllImport(LIB)]
	public static extern Vector2 PluginPlayer_GetFieldGrid(TEAM_SIDE team_side, int regular_index);                             // 仮想グリッド設定
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetKiki(TEAM_SIDE team_side, int regular_index, int kiki);      // キ記の文字数をセット
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetNation(TEAM_SIDE team_side, int regular_index, int nation);  // 国籍設定 ※2.5プラグインで新規追加
	//--------------------------------------
	//	特殊能力(SE)
	//--------------------------------------
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetSkill(TEAM_SIDE team_side, int regular_index, int slot, int skill_id, int level);

	//--------------------------------------
	//	特殊状態設定
	//--------------------------------------
	[DllImport(LIB)]
	public static extern int PluginPlayer_GetSpecialStateFlag(TEAM_SIDE team_side, int regular_index);  // 特殊状態フラグを取得
	/// <summary>
	/// Both results come back through the two ref ints, so the caller passes variables that the
	/// call overwrites.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_GetSpecialStateFlagSplitBySkill(TEAM_SIDE team_side, int regular_index, ref int skill_flag, ref int flag);
	/// <summary>
	/// bool is not blittable, so by default each ref bool is marshalled as a 4-byte value for the
	/// call and converted back afterwards.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_GetSkillTypeProbGeneralDynamicCorrect(TEAM_SIDE team_side, int regular_index, ref bool up, ref bool down);
	/// <summary>
	/// Takes only a team side, so it acts on the side as a whole, not on one player; the matching
	/// clear below takes the same single argument.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetSpecialStateDefenseBreak(TEAM_SIDE team_side);                // 守備崩し
	[DllImport(LIB)]
	public static extern void PluginPlayer_ClearSpecialStateDefenseBreak(TEAM_SIDE team_side);              // 守備崩しクリア
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetSpecialStateFear(TEAM_SIDE team_side, int regular_index, float time);  // ハンドリングエラー
	[DllImport(LIB)]
	public static extern void PluginPlayer_ClearSpecialStateFear(TEAM_SIDE team_side, int regular_index);  // ハンドリングエラーのクリア
	/// <summary>
	/// The return is marshalled from a 4-byte native boolean by default.
	/// </summary>
	[DllImport(LIB)]
	public static extern bool PluginPlayer_IsSpecialStateFearActive(TEAM_SIDE team_side, int regular_index);  // 指定のプレーヤーがビビってるか取得(水色ボールの事実で使用)

	//--------------------------------------
	//	コンディション設定
	//--------------------------------------
	[DllImport(LIB)]
	public static extern MatchPlayerCondition.Condition PluginPlayer_GetCondition(TEAM_SIDE team_side, int regular_index);      // コンディション取得
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetCondition(TEAM_SIDE team_side, int regular_index, MatchPlayerCondition.Condition condition);       // コンディション設定
	/// <summary>
	/// The default for excess is compiled into each calling site, so a call that omits it passes
	/// false.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_AddCondition(TEAM_SIDE team_side, int regular_index, int updown, bool excess = false);   // 一段階加算 trueでアップダウン
	[DllImport(LIB)]
	public static extern void PluginPlayer_CancelCondition(TEAM_SIDE team_side, int regular_index, int updown);      // 一段階減算
	[DllImport(LIB)]
	public static extern int PluginPlayer_GetConditionExcess(TEAM_SIDE team_side, int regular_index);      // アップダウンフラグの取得
	[DllImport(LIB)]
	public static extern float PluginPlayer_GetHpRate(TEAM_SIDE team_side, int regular_index);             // スタミナ量取得
	[DllImport(LIB)]
	public static extern void PluginPlayer_AddHpRate(TEAM_SIDE team_side, int regular_index, float rate);  // スタミナ量加減算
	[DllImport(LIB)]
	public static extern void PluginPlayer_AvoidHpChange(TEAM_SIDE team_side, int regular_index, int type); // スタミナ量変更回避
	[DllImport(LIB)]
	public static extern int PluginPlayer_GetAvoidHpChange(TEAM_SIDE team_side, int regular_index);         // スタミナ量変更回避フラグを取得
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetSkillInvalidateFlag(TEAM_SIDE team_side, int regular_index, int flags);       // スキル発動無効
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetSkillEffectInvalidateFlag(TEAM_SIDE team_side, int regular_index, int flags); // スキル効果無効
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetFoulFreq(TEAM_SIDE team_side, int regular_index, float val);
	[DllImport(LIB)]
	public static extern float PluginPlayer_GetFoulFreq(TEAM_SIDE team_side, int regular_index);
	/// <summary>
	/// Corrections are keyed by PPARAM_CORRECT_ID, and the clear below takes only that id, not a
	/// status.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetStatusCorrect(TEAM_SIDE team_side, int regular_index, PPARAM_CORRECT_ID correct_id, SKILL_PLAYER_STATUS status, int value);
	[DllImport(LIB)]
	public static extern void PluginPlayer_ClearStatusCorrect(TEAM_SIDE team_side, int regular_index, PPARAM_CORRECT_ID correct_id);
	/// <summary>
	/// The twelve ints follow the field order of ISIKI, from shoot to goal_no_kyuukaku.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetPersonalParamCorrect(TEAM_SIDE team_side, int regular_index, PPARAM_CORRECT_ID correctid, int shoot, int pass, int dribble, int longshoot, int longpass,
						int kirikomi, int keep, int offence, int defence, int delay, int tobidasi, int goal_no_kyuukaku);
	[DllImport(LIB)]
	public static extern void PluginPlayer_ClearPersonalParamCorrect(TEAM_SIDE team_side, int regular_index, PPARAM_CORRECT_ID correctid);
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetSkillTypeProbCorrect(TEAM_SIDE team_side, int regular_index, int skillType, int prop);
	/// <summary>
	/// Takes no skill type, unlike the dynamic clear, which takes one.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_ClearSkillTypeProbCorrect(TEAM_SIDE team_side, int regular_index);
	[DllImport(LIB)]
	public static extern void PluginPlayer_AddSkillTypeProbCorrect(TEAM_SIDE team_side, int regular_index, int skillType, int prob);
	/// <summary>
	/// The dynamic variant takes a float, where the set and add variants above take ints.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetSkillTypeProbDynamicCorrect(TEAM_SIDE team_side, int regular_index, int skillType, float prop);
	[DllImport(LIB)]
	public static extern void PluginPlayer_ClearSkillTypeProbDynamicCorrect(TEAM_SIDE team_side, int regular_index, int skillType);
	/// <summary>
	/// The state comes first here, before side and index, unlike every other entry point in this
	/// class.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetAvoidSpecialState(MATCH_PLAYER_STATE state, TEAM_SIDE team_side, int regular_index, bool b); // 特殊状態の変更を回避する
	/// <summary>
	/// These avoid flags are passed and returned as ints, where PluginPlayer_SetAvoidSpecialState
	/// takes a bool.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetAvoidConditionDown(TEAM_SIDE team_side, int regular_index, int b);// コンディション【絶不調】への変化を回避
	[DllImport(LIB)]
	public static extern int PluginPlayer_GetAvoidConditionDown(TEAM_SIDE team_side, int regular_index);
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetAvoidConditionUp(TEAM_SIDE team_side, int regular_index, int b);// コンディション【絶好調】への変化を回避
	[DllImport(LIB)]
	public static extern int PluginPlayer_GetAvoidConditionUp(TEAM_SIDE team_side, int regular_index);
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetAvoidHpDown(TEAM_SIDE team_side, int regular_index, float rate); // 試合開始直前、スタミナを【-】させる
	[DllImport(LIB)]
	public static extern void PluginPlayer_SetDecHpRate(TEAM_SIDE team_side, int regular_index, float rate);  // 試合開始直前、スキルカードスタミナ消費
}
