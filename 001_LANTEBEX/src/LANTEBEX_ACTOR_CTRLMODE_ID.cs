/*
 * Actor control modes numbered by position: AI is 0, STREAM is 1, PASSIVE is 2.
 */
using UnityEngine;

public enum LANTEBEX_ACTOR_CTRLMODE_ID
{
	AI,
	STREAM,
	PASSIVE,
}
