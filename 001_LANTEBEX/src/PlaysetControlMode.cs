/*
 * Per-actor playset control record: control mode and step, plus motion, position and rotation
 * values.
 */
using UnityEngine;

public struct PlaysetControlMode
{
	public LANTEBEX_ACTOR_CTRLMODE_ID mode;
	public int    step;
	public int    _a_id;
	public int    _file;
	public int    _flip;
	public Vector3 _pos;
	public float   _rot;
	public float  _frame;
	public int  _mot_id;
	public bool _mot_flip;
}
