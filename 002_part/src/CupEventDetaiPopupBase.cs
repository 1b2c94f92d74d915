/*
 * Popup base holding a mode value, with one property testing for each of its two modes.
 */
using UnityEngine;

public class CupEventDetaiPopupBase : SeqPopup {

	public enum Mode
	{
		TimeAttack = 0,
		GoalRush,
	}

	protected Mode mode;

	protected bool  isTimeAtackMode { get { return mode == Mode.TimeAttack; } }
	protected bool  isGoalRushMode  { get { return mode == Mode.GoalRush; } }

}
