/*
 * Declares P/Invoke bindings to the native library named by LIB, with by-value struct layouts that
 * must match the native side field for field. Entry points are either public and called directly,
 * or private and reached only through the one-line static wrappers near the end. The class keeps
 * no state of its own, so every call goes straight to the native side. Results come back as return
 * values, as out/ref arguments written by native code, or as whole structs that the marshaller
 * copies.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

// DLL のエントリの定義
public class NativeMatchPlugin
{
	/// <summary>
	/// Every DllImport below names this constant, so changing it retargets all entry points at
	/// once; the runtime loads the library on the first call, not when the class loads.
	/// </summary>
	private const string LIB = "SktPlugin";

	/// <summary>
	/// EntryPoint must match the exported symbol exactly, and the parameter list must match the
	/// native signature in order and size, because nothing checks it at the boundary.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_Initialize")]
	public static extern void Plugin_Initialize();

	[DllImport(LIB,
		EntryPoint = "Plugin_InitializeTactics")]
	public static extern void Plugin_InitializeTactics();

	/// <summary>
	/// With default DllImport marshalling, the bool is passed as a 4-byte BOOL, so the native
	/// parameter must be int-sized and not a 1-byte bool.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_SetSubstitution")]
	public static extern void Plugin_SetSubstitution(int team_side, int ridx, bool flag, int bidx);

	[DllImport(LIB,
		EntryPoint = "Plugin_InitializeMatch")]
	public static extern void Plugin_InitializeMatch();

	[DllImport(LIB,
		EntryPoint = "Plugin_Finalize")]
	public static extern void Plugin_Finalize();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetMatchResult")]
	public static extern void Plugin_GetMatchResult();

	[DllImport(LIB,
		EntryPoint = "Plugin_Restart")]
	private static extern void Plugin_Restart();

	[DllImport(LIB,
		EntryPoint = "Plugin_Execute")]
	private static extern int Plugin_Execute();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPhase")]
	private static extern int Plugin_GetPhase();

	/// <summary>
	/// Vector3 is three floats and is blittable, so it comes back by value; the native function
	/// must return a struct with the same three-float layout.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetBallPosition")]
	private static extern Vector3 Plugin_GetBallPosition();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerPosition")]
	private static extern Vector3 Plugin_GetPlayerPosition(
		int team_side, int regular_no);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerOrientation")]
	private static extern float Plugin_GetPlayerOrientation(
		int team_side, int regular_no);

	/// <summary>
	/// Native code writes the three out values through pointers, so callers don't need to
	/// initialize them first.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerMotion")]
	public static extern void Plugin_GetPlayerMotion(
		int team_side, int regular_no
		, out int motion_id, out float motion_frame, out int motion_flip);

	/// <summary>
	/// The bool return value is read from a 4-byte BOOL by default, so any nonzero native value
	/// becomes true.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_IsInPitch")]
	private static extern bool Plugin_IsInPitch(
		int team_side, int regular_no);

	/// <summary>
	/// An enum return value is marshalled as its underlying integer, so the numeric values of
	/// PlaysetControlMode must match the native enum exactly.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerControlMode")]
	private static extern PlaysetControlMode Plugin_GetPlayerControlMode(
		int team_side, int regular_no);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetBallControlMode")]
	private static extern PlaysetControlMode Plugin_GetBallControlMode();

	[DllImport(LIB,
		EntryPoint = "Plugin_EnableShootButton")]
	public static extern void Plugin_EnableShootButton(bool enable);

	[DllImport(LIB,
		EntryPoint = "Plugin_SetShootButton")]
	private static extern void Plugin_SetShootButton(bool enable);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetShootButton")]
	public static extern bool Plugin_GetShootButton();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetOutOfPlayID")]
	private static extern LANTEBEX_OUTOFPLAY_ID Plugin_GetOutOfPlayID();

	/// <summary>
	/// Unlike out, ref passes the caller's current values in, so the native side may read them
	/// before it overwrites them.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetOutOfPlayPlayer")]
	public static extern void Plugin_GetOutOfPlayPlayer(
		ref int ridx, ref int goals, ref int assist_ridx, ref int assist_num);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetRestartID")]
	private static extern LANTEBEX_RESTART_ID Plugin_GetRestartID();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetRestartSide")]
	public static extern int Plugin_GetRestartSide();

	/// <summary>
	/// The struct is returned by value, so its managed layout must match the native return type
	/// exactly.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetMatchClock")]
	private static extern LANTEBEX_MatchClock Plugin_GetMatchClock();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetTeamGoal")]
	private static extern int Plugin_GetTeamGoal(int team_side);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetBallCharge")]
	private static extern int Plugin_GetBallCharge();

	[DllImport(LIB,
		EntryPoint = "Plugin_SetTeamSkill")]
	public static extern bool Plugin_SetTeamSkill(int team_side, int slot, int skill_id, int param);

	[DllImport(LIB,
		EntryPoint = "Plugin_ExecTeamSkill")]
	private static extern bool Plugin_ExecTeamSkill(int team_side, int slot, int param);

	[DllImport(LIB,
		EntryPoint = "Plugin_ResetTeamSkillAll")]
	public static extern void Plugin_ResetTeamSkillAll(int team_side);

	[DllImport(LIB,
		EntryPoint = "Plugin_ResetTeamSkill")]
	public static extern void Plugin_ResetTeamSkill(int team_side, int slotno);

	/// <summary>
	/// MatchInfo, TeamInfo and PlayerInfo are each copied by value on every call, so a caller's
	/// copy does not track later native changes.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetMatchInfo")]
	public static extern MatchInfo Plugin_GetMatchInfo();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetTeamInfo")]
	public static extern TeamInfo Plugin_GetTeamInfo(int team_side);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerInfo")]
	public static extern PlayerInfo Plugin_GetPlayerInfo(
		int team_side, int player_index);

	/// <summary>
	/// Only a raw address is returned here; the caller must read the data through Marshal, and
	/// nothing in this class frees it.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerParam")]
	public static extern IntPtr Plugin_GetPlayerParam(
		int team_side, int ridx);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetDefenseValue")]
	public static extern float Plugin_GetDefenseValue(int team_side);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetDefenseValueMax")]
	public static extern float Plugin_GetDefenseValueMax(int team_side);

	[DllImport(LIB,
		EntryPoint = "Plugin_SetDefenseValue")]
	public static extern void Plugin_SetDefenseValue(int team_side, float value);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetComboCount")]
	public static extern int Plugin_GetComboCount(int team_side);

	[DllImport(LIB,
		EntryPoint = "Plugin_IncComboCount")]
	public static extern void Plugin_IncComboCount(int team_side);

	[DllImport(LIB,
		EntryPoint = "Plugin_ClearComboCount")]
	public static extern void Plugin_ClearComboCount(int team_side);

	/// <summary>
	/// All nine arguments go by reference in this fixed order; the ref bool is marshalled as a
	/// 4-byte BOOL, like the other bools here.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetDefenseChangeValue")]
	public static extern bool Plugin_GetDefenseChangeValue(int team_side, ref int ridx, ref float value, ref int id, ref float time, ref float value_act, ref float value_combo, ref int skill, ref bool enable_stock_guts);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetShootPlayer")]
	public static extern bool Plugin_GetShootPlayer(out int side, out int ridx);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetDefensePlayer")]
	public static extern bool Plugin_GetDefensePlayer(out int side, out int ridx);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetHistoryPlayInfoNum")]
	public static extern int Plugin_GetHistoryPlayInfoNum();

	/// <summary>
	/// The index is passed through without a range check here.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayAimCategory")]
	public static extern int Plugin_GetPlayAimCategory(int index, out int side, out int ridx, out int sub_side, out int sub_ridx);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayAimCategoryReady")]
	public static extern int Plugin_GetPlayAimCategoryReady(out int side, out int ridx, out int sub_side, out int sub_ridx);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetHistoryPlayInfo")]
	public static extern void Plugin_GetHistoryPlayInfo(int index, ref int side, ref int ridx, ref int sub_side, ref int sub_ridx, ref int state, ref int aim);

	/// <summary>
	/// HistoryInfo holds ByValArray fields, so it is not blittable, and each call makes the
	/// marshaller build new managed arrays.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetHistoryInfo")]
	public static extern HistoryInfo Plugin_GetHistoryInfo();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerSkill")]
	public static extern int Plugin_GetPlayerSkill(ref int side, ref int ridx, ref int skill_id, ref Vector3 pos);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerSkillHoldEffectNum")]
	public static extern int Plugin_GetPlayerSkillHoldEffectNum(int skill_id);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetSkillEffect")]
	public static extern void Plugin_GetSkillEffect(int skill_id, int effect_index, out int condition, out int target, out int effect_side, out int effect, out int val);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetOffenseSide")]
	public static extern int Plugin_GetOffenseSide();

	/// <summary>
	/// Both TEAM_SIDE arguments are passed by ref as their underlying integer, so their enum values
	/// must line up with the native ones.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_GetSceneEventTypeNow")]
	public static extern LANTEBEX.SCENE_EVENT_TYPE Plugin_GetSceneEventTypeNow(ref int actor_type, ref LANTEBEX.TEAM_SIDE side, ref int ridx, ref LANTEBEX.TEAM_SIDE lastside, ref int lastridx);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPassPosition")]
	public static extern void Plugin_GetPassPosition(out Vector3 start, out Vector3 end);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPrevPassPosition")]
	public static extern void Plugin_GetPrevPassPosition(out Vector3 start, out Vector3 end);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetAimCategory")]
	public static extern int Plugin_GetAimCategory();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPrevAimCategory")]
	public static extern int Plugin_GetPrevAimCategory();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetLastKickType")]
	public static extern int Plugin_GetLastKickType();

	[DllImport(LIB,
		EntryPoint = "Plugin_CancelHistoryPlayInfo")]
	public static extern bool Plugin_CancelHistoryPlayInfo();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetMatchEventNum")]
	public static extern int Plugin_GetMatchEventNum();

	[DllImport(LIB,
		EntryPoint = "Plugin_GetMatchEvent")]
	public static extern LANTEBEX.MatchEvent Plugin_GetMatchEvent(int index);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetMatchHistory")]
	public static extern LANTEBEX.MATRESHIS Plugin_GetMatchHistory(int index);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerEvalPoint")]
	public static extern float Plugin_GetPlayerEvalPoint(LANTEBEX.TEAM_SIDE team_side, int regular_no);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerInTime")]
	public static extern int Plugin_GetPlayerInTime(LANTEBEX.TEAM_SIDE team_side, int regular_no);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetPlayerOutTime")]
	public static extern int Plugin_GetPlayerOutTime(LANTEBEX.TEAM_SIDE team_side, int regular_no);

	[DllImport(LIB,
		EntryPoint = "Plugin_GetBestPlayer")]
	public static extern int Plugin_GetBestPlayer(LANTEBEX.TEAM_SIDE team_side);

	[DllImport(LIB,
		EntryPoint = "Plugin_SetWeather")]
	public static extern void Plugin_SetWeather(int weather);

	/// <summary>
	/// The caller must supply a pointer to unmanaged memory, because managed objects can move.
	/// </summary>
	[DllImport(LIB,
		EntryPoint = "Plugin_MatchPlayerSkill")]
	public static extern int Plugin_MatchPlayerSkill(IntPtr data);

	/// <summary>
	/// These wrappers only forward to the private externs, so a check added here covers every
	/// caller that cannot reach the externs directly.
	/// </summary>
	public static void Restart() { Plugin_Restart(); }                               //!< 再開
	public static int Execute() { return Plugin_Execute(); }                         //!< 実行
	public static int GetPhase() { return Plugin_GetPhase(); }                       //!< 試合フェーズ取得
	public static Vector3 GetBallPosition() { return Plugin_GetBallPosition(); }     //!< ボール位置取得
	public static Vector3 GetPlayerPosition(int team_side, int regular_no)          //!< プレイヤー位置取得
	{ return Plugin_GetPlayerPosition(team_side, regular_no); }
	public static float GetPlayerOrientation(int team_side, int regular_no)          //!< プレイヤー向き取得
	{ return Plugin_GetPlayerOrientation(team_side, regular_no); }
	public static bool IsInPitch(int team_side, int regular_no)                      //!< プレイヤーが画面内にいるか否か
	{ return Plugin_IsInPitch(team_side, regular_no); }
	public static PlaysetControlMode GetPlayerControlMode(int team_side, int regular_no) //!< プレイヤー操作モード取得
	{ return Plugin_GetPlayerControlMode(team_side, regular_no); }
	public static PlaysetControlMode GetBallControlMode() //!< ボール操作モード取得
	{ return Plugin_GetBallControlMode(); }
	public static void SetShootButton(bool enable) { Plugin_SetShootButton(enable); } //!< シュートボタンを押したか指定する
	public static LANTEBEX_OUTOFPLAY_ID GetOutOfPlayID() { return Plugin_GetOutOfPlayID(); }       //!< プレイ切れの種類を取得
	public static LANTEBEX_RESTART_ID GetRestartID() { return Plugin_GetRestartID(); }             //!< リスタートの種類を取得
	public static LANTEBEX_MatchClock GetMatchClock() { return Plugin_GetMatchClock(); }           //!< 試合時間を取得
	public static int GetTeamGoal(int team_side) { return Plugin_GetTeamGoal(team_side); }    //!< チーム得点取得
	public static int GetBallCharge() { return Plugin_GetBallCharge(); }    //!< ボールのチャージ具合

	/// <summary>
	/// Forwards the three arguments unchanged and returns the native result as is.
	/// </summary>
	public static bool ExecTeamSkill(int team_side, int slot, int param)
	{ return Plugin_ExecTeamSkill(team_side, slot, param); } //!< チームスキルを発動

	/// <summary>
	/// The field order and types set the native byte layout under default packing: eight ints take
	/// 32 bytes, the bool 4 (offset 32), m_forceWinSideIfEven sits at 36, m_state at 40–71 and
	/// m_hpi from 72, for 72 + 8 × 40 = 392 bytes in all.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HistoryInfo
	{
		public int m_calcBufferSize;
		public int m_replayBufferSize;
		public int m_currentStep;
		public int m_calcIndex;
		public int m_usedBufferNum;
		public int m_latestReplayStep;
		public int m_replayIndex;
		public int m_usedReplayNum;

		/// <summary>
		/// As a struct field, bool is marshalled as a 4-byte BOOL by default, which is why the next
		/// field starts 4 bytes later.
		/// </summary>
		public bool m_restartFlag;
		/** 同点の場合、勝利扱いすることにしておいた方の team_side */
		public int m_forceWinSideIfEven;

		/// <summary>
		/// The 8 ints are stored inline; when marshalling back to native, the managed array must
		/// hold exactly SizeConst elements.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] m_state;
		/// <summary>
		/// Eight HistoryPlayInfo structs are stored inline, back to back, 40 bytes each.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public HistoryPlayInfo[] m_hpi;

		/// <summary>
		/// Each element is laid out in sequence: seven 4-byte fields at offsets 0–27, prevHistTime
		/// at 28, the three bytes at 32–34, one padding byte, and stuckForceEndAdd at 36, for 40
		/// bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct HistoryPlayInfo
		{
			/// <summary> HistoryPlayInfo::STATE 列挙型の値を int で扱う </summary>
			public STATE state;
			/// <summary> enum HISTORY_PLAY_HANDLE の値を int で扱う </summary>
			public int playHandle;
			public int historyStep;
			public int histSourceID;
			public float frame;
			public float histTime;
			public float prevFrame;
			public float prevHistTime;
			/// <summary>
			/// These are single bytes, not bools, so they take 1 byte each and match 1-byte native
			/// fields without BOOL widening.
			/// </summary>
			public byte justStarted;
			public byte justEnded;
			public byte histTimeEnd;
			/// <summary>
			/// Default alignment places this float at offset 36, so the native struct must also pad
			/// after histTimeEnd.
			/// </summary>
			public float stuckForceEndAdd;

			/// <summary>
			/// The numbering is implicit: EMPTY 0, BEFORE 1, READY 2, PLAYING 3, FINISHED 4, AFTER
			/// 5. Reordering these would change what a stored native value means.
			/// </summary>
			public enum STATE
			{
				/**< ref_wiz_class でバッファが空 */
				EMPTY,
				/**< ref_wiz_class には独自のバッファ（今再生しているものではないもの）が入っている */
				BEFORE,
				/**< ref_wiz_class がすでに再生中でない状態で、次に再生開始したいバッファが設定された状態 */
				READY,
				/**< 再生中 */
				PLAYING,
				/**< 再生終了直後（次のフレームでは BEFORE か EMPTY にする） */
				FINISHED,
				/**< BEFORE が安全に呼び出せるか調べているだけの状態 */
				AFTER,
				// names the debug view (MatchDebug) uses: NONE is the empty buffer; CANMOVENT follows the states above
				NONE = EMPTY,
				/// <summary>
				/// This evaluates to 6. A new member added after AFTER would also take 6 and share
				/// the value, and NONE already shares 0 with EMPTY.
				/// </summary>
				CANMOVENT = AFTER + 1,
			}
		}
	}
}
