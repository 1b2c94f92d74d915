/*
 * Writes a red win/loss record into the attached UILabel, each count zero-padded to two digits.
 * Draws are appended only when nonzero.
 */
using UnityEngine;

public class WinLoseNum : MonoBehaviour
{
	private UILabel label;

	private void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public void ShowWinLoseNum(int winNum, int loseNum, int drawNum)
	{
		label.text = string.Concat("[FF0000]", winNum.ToString("00"), "勝/", loseNum.ToString("00"), "敗");
		if (drawNum != 0)
		{
			UILabel uILabel = label;
			uILabel.text = uILabel.text + drawNum.ToString("00") + "引分";
		}
	}
}
