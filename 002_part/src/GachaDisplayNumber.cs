/*
 * Extends DisplayNumber: SetNum sets and resizes the number, and GetRightPosition returns
 * TotalWidth plus local x.
 */
using UnityEngine;

public class GachaDisplayNumber : DisplayNumber {

	public void SetNum(int num)
	{
		SetNumber( num );
		MakePixPerfect();
	}

	public float GetRightPosition()
	{
		return TotalWidth + transform.localPosition.x;
	}

	public UISprite[] GetNumSprites()
	{
		return spr_num;
	}
}
