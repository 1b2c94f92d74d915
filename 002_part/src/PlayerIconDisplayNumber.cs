/*
 * Clears this object's child objects and any existing digit sprites, clears is_init and calls the
 * inherited Init at depth 6, then draws the number with SetNumber. The getters report the total
 * width, the per-digit width and the digit sprites.
 */
using UnityEngine;

public class PlayerIconDisplayNumber : DisplayNumber
{
	/// <summary>
	/// スプライト番号設定.
	/// </summary>
	/// <param name="num"></param>
	public void SetNum( int num )
	{
		foreach(Transform t in transform)
		{
			Destroy(t.gameObject);
		}
		if(spr_num != null){
			foreach(UISprite child in spr_num){
				Destroy(child.gameObject);
			}
			spr_num = null;
		}
		if(spr_num == null){
			spr_depth = 6;
			is_init = false;
			Init ();
		}
		SetNumber ( num );
	}
	
	public float GetRightPosition()
	{
		return TotalWidth + transform.localPosition.x;
	}
	
	public float GetOneWidth()
	{
		return TotalWidth / keta_count;
	}

	public UISprite[] GetNumSprites(){
		return spr_num;
	}
}
