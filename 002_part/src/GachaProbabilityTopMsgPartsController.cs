/*
 * Sets the texts of a left and right label pair and reports either label's width.
 */
using UnityEngine;

public class GachaProbabilityTopMsgPartsController : MonoBehaviour {
	public UILabel label_left;
	public UILabel label_right;

	public GachaProbabilityTopMsgPartsController()
	{
	}

	public void SetText(string _left, string _right)
	{
		label_left.text = _left;
		label_right.text = _right;
	}

	public float GetPartsWidth(int _side)
	{
		float result;

		// Zero selects the left label and any other value the right; width is the x scale times
		// the label's relative size.
		if(0 == _side)
		{
			result = label_left.transform.localScale.x * label_left.relativeSize.x;
		}
		else
		{
			result = label_right.transform.localScale.x * label_right.relativeSize.x;
		}

		return result;
	}
}
