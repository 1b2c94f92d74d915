/*
 * Sets the text of a title label and a comment label from strings the caller passes in.
 */
using UnityEngine;

public class ConnectingMessage : MonoBehaviour {

	public UILabel label_title;
	public UILabel label_comment;

	public void SetTitle(string _text)
	{
		label_title.text = _text;
	}

	public void SetComment(string _text)
	{
		label_comment.text = _text;
	}
}
