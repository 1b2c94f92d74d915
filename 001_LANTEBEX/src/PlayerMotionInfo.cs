/*
 * Sequential-layout motion state holding the motion id, current frame and a flip flag.
 */
using UnityEngine;
using System.Runtime.InteropServices;

[StructLayout (LayoutKind.Sequential)]
public struct PlayerMotionInfo
{
	public int motionID;
	public float motionFrame;
	public bool motionFlip;
};
