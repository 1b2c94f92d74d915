/*
 * Sequential layout keeps the fields in declared order: phase, the nested penalty-round pair, then
 * time in minutes.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout (LayoutKind.Sequential)]
public struct LANTEBEX_MatchClock
{
	public int phase; // 前半、後半、延長など
	[StructLayout (LayoutKind.Sequential)]
	public struct LANTEBEX_PKMatchRound
	{
		int round; // ラウンド数
		int omoura;// PK方式の種別
	};
	public LANTEBEX_PKMatchRound pkRound;
	public float time; // 時間表示（分）
}
