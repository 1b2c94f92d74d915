/*
 * Sequential-layout player record: fifteen current byte parameters, then the same fifteen as base
 * values, then a float hp.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout (LayoutKind.Sequential)]
public struct PlayerInfo
{
	/// <summary>
	/// Each parameter is a byte, so it holds values from 0 to 255.
	/// </summary>
	public byte param_SHOOT;
	public byte param_DRIBBLE;
	public byte param_PASS;
	public byte param_TACKLE;
	public byte param_PASSCUT;
	public byte param_SAVING;
	public byte param_HIGHBALL;
	public byte param_PKSAVE;
	public byte param_FEED;
	public byte param_RESPONSE;
	public byte param_SPEED;
	public byte param_POWER;
	public byte param_STAMINA;
	public byte param_OFFENSE;	// 攻撃オプション
	public byte param_DEFENSE;	// 守備オプション
	/// <summary>
	/// The base block mirrors the current block field for field, in the same order.
	/// </summary>
	public byte parambase_SHOOT;
	public byte parambase_DRIBBLE;
	public byte parambase_PASS;
	public byte parambase_TACKLE;
	public byte parambase_PASSCUT;
	public byte parambase_SAVING;
	public byte parambase_HIGHBALL;
	public byte parambase_PKSAVE;
	public byte parambase_FEED;
	public byte parambase_RESPONSE;
	public byte parambase_SPEED;
	public byte parambase_POWER;
	public byte parambase_STAMINA;
	public byte parambase_OFFENSE;	// 攻撃オプション
	public byte parambase_DEFENSE;	// 守備オプション
	/// <summary>
	/// With default packing, hp sits at byte offset 32 after two padding bytes, making the struct
	/// 36 bytes.
	/// </summary>
	public float hp;
}
