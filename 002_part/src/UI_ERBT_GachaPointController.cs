/*
 * OffsetPosition moves this object horizontally by half the measured width of the number widget
 * minus half the rank's x scale (for example 120 wide and scale 40 give x = 40), and does nothing
 * unless all three references are set.
 */
using UnityEngine;

public class UI_ERBT_GachaPointController : MonoBehaviour
{
	public Transform	tr_num;
	public Transform	tr_rank;
	public DisplayNumber	disp_num;

	public void OffsetPosition()
	{
		if( null != tr_num &&
		    null != tr_rank &&
		    null != disp_num)
		{
			//ガチャポイント位置調整
			Bounds num_bnd = NGUIMath.CalculateRelativeWidgetBounds (tr_num);
			float if_num_area =num_bnd.size.x / 2.0f - tr_rank.localScale.x / 2.0f;
			Vector3 pos = this.transform.localPosition;
			pos.x = if_num_area;
			this.transform.localPosition = pos;

		}
		

	}
}
