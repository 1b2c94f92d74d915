/*
 * Writes win points and goal difference, zero-padded to two digits, in orange into the attached
 * UILabel.
 */
using UnityEngine;

public class WinPoint : MonoBehaviour
{
	private UILabel label;

	private void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public void ShowWinPoint(int winPoint, int goalDefference)
	{
		label.text = "[FFA500]勝ち点" + winPoint.ToString("00") + "/得失点" + goalDefference.ToString("00");
	}
}
