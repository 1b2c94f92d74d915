/*
 * Runs a ticker on one label. Each announcement starts at the right edge of the screen and moves
 * left at move_speed units per second until its right edge passes the left edge. The next message
 * then starts, and the sequence wraps to the first message after the last one. Init must be called
 * to start the loop, and it begins at the first message.
 */
using System.Collections;
using UnityEngine;

public class AnnounceManagerBase : MonoBehaviour
{
	public UILabel lbl_message;

	public float move_speed;

	public string[] announce_message;

	private int announce_index;

	public virtual void Init()
	{
		this.announce_index = 0;
		base.StartCoroutine("_show_announce");
	}

	private IEnumerator _show_announce()
	{
		// The screen spans -SCREEN_WIDTH/2 to +SCREEN_WIDTH/2 in local units, so this is the left
		// edge.
		float MOVE_END = UiConfig.SCREEN_WIDTH * -0.5f;
		while (true)
		{
			// With a TopLeft pivot the label's left edge is placed at the right screen edge.
			// Switching to TopRight afterwards, with NGUI keeping the widget in place, makes
			// localPosition.x track the right edge, so the inner loop ends only once the whole
			// text has left the screen.
			this.lbl_message.pivot = UIWidget.Pivot.TopLeft;
			this.lbl_message.transform.localPosition = new Vector3(UiConfig.SCREEN_WIDTH * 0.5f, this.lbl_message.transform.localPosition.y, this.lbl_message.transform.localPosition.z);
			this.lbl_message.text = this.announce_message[this.announce_index];
			this.lbl_message.pivot = UIWidget.Pivot.TopRight;
			while (MOVE_END < this.lbl_message.transform.localPosition.x)
			{
				Vector3 pos = this.lbl_message.transform.localPosition;
				pos.x -= this.move_speed * Time.deltaTime;
				this.lbl_message.transform.localPosition = pos;
				yield return null;
			}
			this.announce_index++;
			if (this.announce_index >= this.announce_message.Length)
			{
				this.announce_index = 0;
			}
		}
	}
}
