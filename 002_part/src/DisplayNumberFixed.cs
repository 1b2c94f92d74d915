/*
 * Extends DisplayNumber to show a float with up to after_decimal_point decimals and a point
 * sprite. SetNumber finds the last non-zero decimal place and shows num, scaled by that power of
 * ten, as an integer. When there are decimals, it places the point beside the ones digit and
 * shifts the higher sprites by point_width. Init creates and hides the point and resets the digit
 * positions, so it must run before SetNumber, and the shift builds on those reset positions.
 */
using UnityEngine;

public class DisplayNumberFixed : DisplayNumber
{
	// 小数点以下の桁数
	[SerializeField]private int	after_decimal_point = 2;
	[SerializeField]private Vector2 point_offset;
	[SerializeField]private int point_width;

	private UISprite pointSprite = null;

	private int minPos;
	
	
	//	
	public	new float TotalWidth {
		// Adds point_width while a decimal point is shown.
		get { return total_width + (minPos != 0 ? point_width : 0);  }
	}

	public new void Init()
	{
		if(pointSprite == null)
		{
			GameObject obj = Instantiate(prefab_spr_num, Vector3.zero, Quaternion.identity) as GameObject;
			pointSprite = obj.GetComponent<UISprite>();
			pointSprite.gameObject.transform.parent = gameObject.transform;
		}
		pointSprite.gameObject.SetActive(false);

		base.Init();

		//----------------------
		//	小数点以下対応
		//----------------------
		Vector3 pos = Vector3.zero;
		
		for(int i=0; i<keta_max; i++)
		{
			spr_num[i].depth = spr_depth;
			spr_num[i].enabled = false;
			spr_num[i].gameObject.transform.localPosition = pos;

			if (use_digit_interval)
			{
				pos.x += (left_alignment == false) ? -digit_interval : digit_interval;
			}
			else
			{
				pos.x += (left_alignment == false) ? -size.x : size.x;
			}
		}
	}

	public void	SetNumber(float num)
	{
		//----------------------
		//	小数点以下対応
		//----------------------
		minPos = 0;
		// Example with two places, 2.50: i=1 gives 25, whose last digit is 5, so minPos is 1. i=2
		// gives 250, whose last digit is 0. So 25 is shown with one decimal.
		for(int i = 1; i <= after_decimal_point; ++i){
			float val = Mathf.Pow(10, i);
			int n  = Mathf.RoundToInt(num * val);

			if( (n%10) > 0 ){ // 小数点以下のi桁が0じゃない時
				minPos = i;
			}
		}
		base.SetNumber(Mathf.RoundToInt(num * Mathf.Pow(10, minPos)));

		if(minPos == 0)
		{
			pointSprite.gameObject.SetActive(false);
		}
		else
		{
			pointSprite.gameObject.SetActive(true);

			pointSprite.gameObject.transform.localScale = size;
			
			pointSprite.spriteName = texture_name +"point"+ post_texture_name;
			pointSprite.enabled = true;
			pointSprite.depth = spr_depth;

			float w = pointSprite.GetAtlasSprite().inner.width  * size_scale.x;
			float h = pointSprite.GetAtlasSprite().inner.height * size_scale.y;

			pointSprite.transform.localScale = new Vector3(w, h, 1.0f);


		   
			
			// idx is the sprite of the ones digit. 12.5 gives a log10 near 1.1, so idx is 1, and
			// values below 10 give 0. The point goes at that sprite plus point_offset, and every
			// sprite above it moves point_width in x.
			int idx = Mathf.Max(0, (int)System.Math.Log10(num));

			Vector3 pos = spr_num[idx].gameObject.transform.localPosition;
			pos.x += point_offset.x;
			pos.y += point_offset.y;
			pointSprite.gameObject.transform.localPosition = pos;


			for(int i = idx + 1; i < keta_max; ++i)
			{
				Vector3 offsetPos = spr_num[i].gameObject.transform.localPosition;
				offsetPos.x += point_width;
				spr_num[i].gameObject.transform.localPosition = offsetPos;
			}
		}
	}
}
