/*
 * Shows gacha rates as a float with a point sprite, built like DisplayNumberFixed. Any
 * non-negative value other than 0 and 100 keeps all after_decimal_point decimals, trailing zeros
 * included. 0 and 100 keep only non-zero decimals, so they show without a point. When every shown
 * digit is a decimal, SetNumber adds a new 0 sprite for the ones place. It then puts the point
 * beside that sprite and lays all digit sprites out again with point_width added to each step.
 * Init must run before SetNumber.
 */
using UnityEngine;

public class DisplayNumberFixedForDailyGacha : DisplayNumber
{
	// 小数点以下の桁数
	[SerializeField]private int	after_decimal_point = 2;
	[SerializeField]private Vector2 point_offset;
	[SerializeField]private int point_width;

	private UISprite pointSprite = null;
	
	private int minPos;
	
	
	//	
	public	new float TotalWidth {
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
		pointSprite.gameObject.SetActive(false); // ゼロの時は０表示されない。
		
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
		for(int i = 1; i <= after_decimal_point; ++i){
			float val = Mathf.Pow(10, i);
			int n  = Mathf.RoundToInt(num * val);
			 
			// Example with two places: 12.3 gives 123 and then 1230, and both pass the >= 0 test,
			// so it shows as 12.30. For 100, every decimal digit is 0, so minPos stays 0.
			if((num != 0f) && (num != 100f)){
				if( (n%10) >= 0 ){ // 小数点以下のi桁が0の時も 
					minPos = i;
				}
			}
			else{
				if( (n%10) > 0 ){ // 小数点以下のi桁が0じゃない時
					minPos = i;
				}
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
			
			int idx = 0;
			if(num != 0){
				// The guard keeps Log10 away from 0, which would give negative infinity.
				idx = Mathf.Max(0, (int)System.Math.Log10(num));
			}
			
			UISprite sprNum = spr_num[idx];
			float numWidth = sprNum.GetAtlasSprite().inner.width  * size_scale.x;
			float numHeight = sprNum.GetAtlasSprite().inner.height  * size_scale.y;
			
			Vector3 pos_num = sprNum.gameObject.transform.localPosition;
			pos_num.x += point_offset.x;
			pos_num.y += point_offset.y;
			pointSprite.gameObject.transform.localPosition = pos_num;

			for(int i = idx + 1; i < keta_max; ++i)
			{
				Vector3 offsetPos = spr_num[i].gameObject.transform.localPosition;
				offsetPos.x += point_width;
				spr_num[i].gameObject.transform.localPosition = offsetPos;
			}
			
			//---- ガチャ確率100%誤表示対策 ----
			int cnt = 0;
			for(int i=0; i<spr_num.Length; i++){
				if( spr_num[i].enabled ){
					cnt++;
				}
			}
			// cnt equal to after_decimal_point means every shown digit is a decimal. Example: 0.25
			// with two places shows only 2 and 5, so cnt is 2.
			if( cnt == after_decimal_point ){
				GameObject obj = Instantiate(prefab_spr_num, Vector3.zero, Quaternion.identity) as GameObject;
				UISprite digital = obj.GetComponent<UISprite>();
				digital.gameObject.transform.parent = gameObject.transform;
				digital.gameObject.SetActive(true);
				
				digital.spriteName = texture_name +"0"+ post_texture_name;
				digital.enabled = true;
				digital.depth = spr_depth;
				
				digital.gameObject.transform.localScale = size;
				// At this point the x scale is still size.x, because the resize to the atlas size
				// comes below.
				total_width += digital.transform.localScale.x;
				
				float w2 = digital.GetAtlasSprite().inner.width  * size_scale.x;
				float h2 = digital.GetAtlasSprite().inner.height * size_scale.y;
				digital.transform.localScale = new Vector3(w2, h2, 1.0f);
				// The new 0 takes sprite 0's old position, and the point is placed relative to it.
				digital.transform.localPosition = spr_num[0].transform.localPosition;
				
				pos_num = digital.gameObject.transform.localPosition;
				pos_num.x += point_offset.x;
				pos_num.y += point_offset.y;
				pointSprite.gameObject.transform.localPosition = pos_num;
				
				Vector3 offsetPos = Vector3.zero;
				
				// Only the second assignment in the loop stays, so sprite i ends at (i+1) times
				// point_width plus the signed step. Example: point_width 8 and a step of -20 put
				// sprite 0 at -12 and sprite 1 at -24.
				for(int i=0; i < keta_max; i++)
				{
					spr_num[i].gameObject.transform.localPosition = offsetPos;
					if (use_digit_interval)
					{
						offsetPos.x += point_width +
							(left_alignment == false ? -digit_interval : digit_interval);
					}
					else
					{
						offsetPos.x += point_width +
							(left_alignment == false ? -size.x : size.x);
					}

					spr_num[i].gameObject.transform.localPosition = offsetPos;

				}
			}
			//----
		}
	}
}
