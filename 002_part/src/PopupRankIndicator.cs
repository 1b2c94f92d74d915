/*
 * Base for rank displays. Start asks the subclass for a rank and sends it to the Number child, or
 * calls SetNoRank for 0 or below. It then shifts the children by the rank's digit count.
 */
using UnityEngine;

/// <summary>
/// 順位情報を表示する基底クラス
/// </summary>
public abstract class PopupRankIndicator : MonoBehaviour
{
	public float numberShiftAmount;
	public float gradeShiftAmount;
	public float timeShiftAmount;
	
	protected int rank;
	protected GameObject numberObject;
	
	protected void Start()
	{
		rank = GetRank();
		
		numberObject = transform.Find("Number").gameObject;
		
		if (0 < rank)
		{
			numberObject.SendMessage("SetNumber", rank);
		}
		else
		{
			SetNoRank();
		}
		
		SetPosition();
	}
	
	protected void SetPosition()
	{
		if (rank < 10) return;

		GameObject gradeObject = transform.Find("Grade").gameObject;
		GameObject timeObject = transform.Find("Time").gameObject;
		// One shift per extra digit: rank 123 shifts twice. Number and Grade move by their
		// amounts, and Time moves the opposite way. The loop consumes rank, leaving its leading
		// digit.
		for (; rank / 10 > 0; rank /= 10)
		{
			numberObject.transform.localPosition += new Vector3(numberShiftAmount, 0, 0);
			gradeObject.transform.localPosition += new Vector3(gradeShiftAmount, 0, 0);
			timeObject.transform.localPosition -= new Vector3(timeShiftAmount, 0, 0);
		}
	}
	
	protected abstract int GetRank();
	
	protected virtual void SetNoRank()
	{
		
	}
}
