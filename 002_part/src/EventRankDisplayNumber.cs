/*
 * Extends DisplayNumber for event ranks. SetNum shows positive ranks with shifted digits, and for
 * zero or below it switches to a no-rank object and reports that object's width.
 */
using UnityEngine;

/// <summary>
/// イベントランキング表示用
/// </summary>
public class EventRankDisplayNumber : DisplayNumber
{
	public GameObject go_no_ramk;
	public float	no_rank_width;

	public Vector3	offset_position = Vector3.zero;
	/// <summary>
	/// 順位を変更
	/// </summary>
	public void SetNum(int num, bool make_pix_pfct = false)
	{
		// Non-positive values change nothing when go_no_ramk is unassigned.
		if(0 < num) {
			this.gameObject.SetActive(true);
			Init();
			SetNumber(num);

			OffsetPosition();

			if(make_pix_pfct){
				this.MakePixPerfect();
			}

			if(null != this.go_no_ramk){
				go_no_ramk.SetActive(false);
			}
		}
		else
		{
			if(null != this.go_no_ramk){
				this.gameObject.SetActive(false);
				go_no_ramk.SetActive(true);
				// Lets width-based layout use the placeholder's width.
				this.total_width = no_rank_width;
			}
		}
	}

	void OffsetPosition()
	{
		for(int i = 0; i < spr_num.Length; ++i){
			if(spr_num[i].enabled){
				Vector3	v;

				v = spr_num[i].transform.localPosition;
				// Applied after SetNumber lays out the digits, and only to enabled sprites.
				v += this.offset_position;
				spr_num[i].transform.localPosition = v;
			}
		}
	}
}
