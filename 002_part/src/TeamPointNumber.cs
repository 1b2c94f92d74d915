/*
 * Number display for team points, re-initialised before each value is shown.
 */
using UnityEngine;

public class TeamPointNumber : DisplayNumber
{
	public void SetPoint(int n) {
		Init();
		SetNumber(n);
	}
}
