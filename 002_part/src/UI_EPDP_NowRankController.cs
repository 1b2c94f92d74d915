/*
 * Lays out a "now, number, 位" header from right to left, placing each part by width and then
 * shifting the whole group to center it. ChangePreSprite and ChangePostSprite swap the two outer
 * sprites.
 */
using UnityEngine;

public class UI_EPDP_NowRankController : MonoBehaviour {
	public Transform tr_now;
	public Transform tr_num;
	public Transform tr_rank;
	public DisplayNumber disp_num;

	public float	pre_sp_offset = -10f;
	public float	num_sp_offset = -10f;
	public float	post_sp_offset = 10f;

	public void OffsetPosition()
	{
		if( null != tr_num && null != disp_num )
		{
			float total_width = disp_num.TotalWidth;

			Vector3	v;
			float	center = 0f;
			float	off = 0f;

			// "位"
			if(null != tr_rank){
				v = tr_rank.localPosition;
				// Uses localScale.x as the sprite's width.
				off = v.x = -1f * tr_rank.localScale.x;
				tr_rank.localPosition = v;
				center = -1f * (v.x + (-1f * tr_rank.localScale.x));
			}

			// 数字
			v = tr_num.localPosition;
			v.x = off;
			tr_num.localPosition = v;
			center = -1f * (v.x + (-1f * total_width));

			// 順位
			if(null != tr_now){
				v = tr_now.localPosition;
				v.x = off + (-1f * total_width) + pre_sp_offset;
				tr_now.localPosition = v;
				center = -1f * (v.x + (-1f * tr_now.localScale.x));
			}

			v = this.transform.localPosition;
			// Example: rank scale.x 40 gives off -40. With width 60 and pre_sp_offset -10, tr_now
			// lands at -110. A tr_now scale.x of 50 gives center 160, so this object moves to x
			// 80.
			v.x = center / 2f;
			this.transform.localPosition = v;
		}
	}

	public void ChangePreSprite(string _sp_name)
	{
		if(null != tr_now){
			UISprite sp = tr_now.gameObject.GetComponent<UISprite>();
			if( null != sp ){
				sp.spriteName = _sp_name;
				// After a swap, rerun OffsetPosition, since it reads the sprites' localScale.x.
				sp.MakePixelPerfect();
			}
		}
	}

	public void ChangePostSprite(string _sp_name)
	{
		if(null != tr_rank){
			UISprite sp = tr_rank.gameObject.GetComponent<UISprite>();
			if( null != sp ){
				sp.spriteName = _sp_name;
				sp.MakePixelPerfect();
			}
		}
	}
}
