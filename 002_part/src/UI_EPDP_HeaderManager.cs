/*
 * Sets the header's current rank. Negative values show the no-rank object, while zero and above go
 * to SetNum and the controller then re-centers.
 */
using UnityEngine;

public class UI_EPDP_HeaderManager : MonoBehaviour {
	public GameObject	go_no_rank;
	public EventRankDisplayNumber now_rank;
	public UI_EPDP_NowRankController rank_ctrl;

	public void Init(int _now_rank)
	{
		if(null != now_rank)
		{
			if( 0 > _now_rank )
			{
				now_rank.gameObject.SetActive(false);
				if(null != go_no_rank){
					go_no_rank.gameObject.SetActive(true);
				}
			}
			else
			{
				now_rank.gameObject.SetActive(true);
				if(null != go_no_rank){
					go_no_rank.gameObject.SetActive(false);
				}
				// A value of 0 still arrives here, and SetNum treats it as no rank.
				now_rank.SetNum(_now_rank);
				if( null != rank_ctrl )
				{
					rank_ctrl.OffsetPosition();
				}
			}
		}
	}
}
