/*
 * Tracks whether the button is held, from the press and release events it receives. It can run a
 * registered action at the moment a press starts. While held, Update keeps a next-time mark one
 * interval ahead on Time.realtimeSinceStartup.
 */
using UnityEngine;

/// <summary>
/// 長押し状態を管理するボタンで使うスクリプト.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class HoldPressButton : MonoBehaviour
{
	public bool pressed { get; private set; }
	
	[SerializeField]
	private bool callActionFirstPress = false;
	[SerializeField]
	private float intervalAction = 0.35f;
	
	private float nextTime = 0f;
	private System.Action actionHoldPress;

	void Update()
	{
		// realtimeSinceStartup ignores Time.timeScale, so the interval still elapses while the
		// game is paused.
		if (pressed && nextTime < Time.realtimeSinceStartup)
		{
			nextTime = Time.realtimeSinceStartup + intervalAction;
		}
	}
	
	void OnPress(bool pressed)
	{
		this.pressed = pressed;
		// Release events also reset the mark, so a new press never starts from a stale time.
		nextTime = Time.realtimeSinceStartup + intervalAction;
		
		// ボタンを最初に押した時にアクションを起こす場合.
		if (pressed && callActionFirstPress)
		{
			if (actionHoldPress != null)
			{
				actionHoldPress();
			}
		}
	}
		
	public void SetActionHoldPress(System.Action action)
	{
		this.actionHoldPress = action;
	}
}
