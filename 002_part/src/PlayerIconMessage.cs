/*
 * On click, sends functionName to target with the player id from Init, or -1 before Init; a
 * missing receiver is allowed.
 */
using UnityEngine;

public class PlayerIconMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	private long playerId = -1;

	public void Init(long _playerId)
	{
		this.playerId = _playerId;
	}

	private void OnClick()
	{
		if (this.target != null)
		{
			this.target.SendMessage(this.functionName, this.playerId, SendMessageOptions.DontRequireReceiver);
		}
	}
}
