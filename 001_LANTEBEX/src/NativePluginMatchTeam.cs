/*
 * Declares team-level entry points into the same SktPlugin native library, addressed by TEAM_SIDE
 * instead of by player, while the press and shoot button toggles take no side at all. Each method
 * only forwards its arguments and the class keeps no managed state.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using LANTEBEX;

public class NativePluginMatchTeam
{
	private const string LIB = "SktPlugin";
	[DllImport(LIB)]
	public static extern void PluginTeam_InitializeTeamParameter(TEAM_SIDE team_side, int formation);   // プラグイン内での各チームパラメータ初期化
	[DllImport(LIB)]
	public static extern void PluginTeam_ResetDefenseValue(TEAM_SIDE team_side);
	[DllImport(LIB)]
	public static extern void PluginTeam_SetDefenseValueMax(TEAM_SIDE team_side, int max);
	[DllImport(LIB)]
	public static extern void PluginTeam_SetTactics(TEAM_SIDE team_side, Tactics tactics);
	[DllImport(LIB)]
	public static extern void PluginTeam_SetPressButton(bool on);
	[DllImport(LIB)]
	public static extern void PluginTeam_SetShootButton(bool on);
	[DllImport(LIB)]
	public static extern void PluginTeam_SetAttribute(TEAM_SIDE team_side, LANTEBEX.Attribute attribute);           // チームの好不調設定
	/// <summary>
	/// Eight role arguments are passed by position as ints, so the argument order must match the
	/// native parameter order.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginTeam_SetRole(TEAM_SIDE team_side, int captain, int keyman, int pk_kicker, int ck_kicker_l, int ck_kicker_r,
										int fk_kicker_d, int fk_kicker_i, int goalkeeper);    // チームの役割設定
	[DllImport(LIB)]
	public static extern void PluginTeam_SetBoost(TEAM_SIDE side, int slot, int status, int val); // タップで効果発動するバフ/デバフを設定 直接指定(ver 4.0)
	/// <summary>
	/// Clears only the slot given for that side.
	/// </summary>
	[DllImport(LIB)]
	public static extern void PluginTeam_ClearBoost(TEAM_SIDE side, int slot); // 設定したバフ/デバフをクリア(ver 4.0)
	/// <summary>
	/// The bool return is marshalled from a 4-byte native boolean by default.
	/// </summary>
	[DllImport(LIB)]
	public static extern bool PluginTeam_GetIsGutsState(TEAM_SIDE team_side);
}
