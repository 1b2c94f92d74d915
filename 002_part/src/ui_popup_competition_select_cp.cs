/*
 * A popup for choosing 1, 2 or 3 CP. Init stores a callback and shows the 2CP and 3CP bonus
 * multipliers. Each button stores its value in CP, closes the popup and then calls the callback,
 * which can read CP.
 */
using UnityEngine;
using System;


public class ui_popup_competition_select_cp : ui_popup_message
{
	[SerializeField]
	private UILabel[] bonusLabels;

	public int CP { get; private set; }
	private System.Action onSelect;


	public void Init(int userId, System.Action onSelect)
	{
		this.onSelect = onSelect;

		LdbCompetition ldbCompetition = LDBManager.Instance.GetTable<LdbCompetition>();
		// The format reads only {1}, so the multiplier from constant_data is what appears in the
		// text.
		bonusLabels[0].text = string.Format("[ffff00]2CP   =   {1}倍!!", 1, ldbCompetition.constant_data.cp2_bonus);
		bonusLabels[1].text = string.Format("[ffff00]3CP   =   {1}倍!!!", 1, ldbCompetition.constant_data.cp3_bonus);
	}


	public void TouchButton1()
	{
		CP = 1;
		Close();
		if (onSelect != null) { onSelect(); }
	}


	public void TouchButton2()
	{
		CP = 2;
		Close();
		if (onSelect != null) { onSelect(); }
	}


	public void TouchButton3()
	{
		CP = 3;
		Close();
		if (onSelect != null) { onSelect(); }
	}
}
