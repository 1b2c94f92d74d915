/*
 * Fills a league summary from LdbLeagueInfo: a status sprite, a rank-change arrow, the current
 * rank or an invalid marker, then the horizontal layout of the rank. The number must be set before
 * positioning, because the layout reads the number's TotalWidth.
 */
using UnityEngine;

public class MypageLeagueComment : MonoBehaviour {
	
	public GameObject displayNowLeagueOrder;
	public GameObject subPart;
	public float shiftAmount;
	
	void Start () 
	{
		SetStatus();
		SetNowLeagueOrder();
		SetLeagueOrderPosition();
	}
	
	void SetStatus()
	{
		int dayofweek = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		int myrank = LDBManager.Instance.GetTable<LdbLeagueInfo>().My_rank;
		int updown_border = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_border;
		int updown_status = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_status;
		UISprite sprite =  transform.Find("Information").Find("Status").GetComponent<UISprite>();
		// When dayofweek is under 5, only the rank decides, with 9 as the cut. Later,
		// updown_status and the border decide: status 1, rank 3, border 4 gives shokaku; status 0,
		// rank 6, border 4 gives kookaku; anything else gives zanryu.
		if(dayofweek < 5)
		{
		   
			if(myrank<9)
			{
				sprite.spriteName = "mypage_text_shokaku";
			}
			else
			{
				sprite.spriteName = "mypage_text_kookaku";
			}
		}
		else if(updown_status==1 && myrank <= updown_border)
		{
			sprite.spriteName = "mypage_text_shokaku";
		}
		else if(updown_status==0 && myrank > updown_border)
		{
			sprite.spriteName = "mypage_text_kookaku";
		}
		else
		{
			sprite.spriteName = "mypage_text_zanryu";
		}
		sprite.MakePixelPerfect();

		//リーグ変化
		int myranky = LDBManager.Instance.GetTable<LdbLeagueInfo>().My_rank_y;
		// A value of -1 in either rank skips the arrow entirely, leaving its sprite as authored.
		bool disp_updown_flag = (myranky == -1) || (myrank == -1);
		UISprite arrow =  transform.Find("Information").Find("UpDown").GetComponent<UISprite>();
		if(!disp_updown_flag)
		{
			// A previous value larger than the current one picks rankup. Equal ranks keep the
			// existing sprite but still resize it.
			if(myranky > myrank)
			{
				arrow.spriteName = "header_icon_rankup";
			}
			else if(myranky < myrank)
			{
				arrow.spriteName = "header_icon_rankdown";
			}
			arrow.MakePixelPerfect();
		}
	}
	
	void SetNowLeagueOrder()
	{
		LdbLeagueInfo ldb = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		int myrank = ldb.My_rank;
		// A rank of -1 shows the InvalidRank child instead of a number. The layout step below also
		// skips this case.
		if(myrank == -1)
		{
			transform.Find("Information").Find("Rank").Find("InvalidRank").gameObject.SetActive(true);
		}
		else
		{
			displayNowLeagueOrder.SendMessage("SetNumber", myrank);
		}
	}
	
	void SetLeagueOrderPosition()
	{
		LdbLeagueInfo ldb = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		int myrank = ldb.My_rank;
		if(myrank != -1)
		{

			Transform informationTransform = transform.Find("Information");
			Transform rankTransform = informationTransform.Find("Rank");
			Transform displayLeagueOrderTransform = rankTransform.Find("DisplayLeagueOrder");
			Transform rank_transform = rankTransform.Find("Rank");

			// Example: a number TotalWidth of 40 and a label scale.x of 20 give a total of 60 and
			// a shift of 30. The label is placed at x 30, and the number at 30 - (20 - 5) = 15.
			float totalWidth = 0.0f;
			totalWidth += displayLeagueOrderTransform.GetComponent<DisplayNumber>().TotalWidth;
			totalWidth += rank_transform.localScale.x;
			float shiftPosition = totalWidth * 0.5f;

			rank_transform.localPosition = new Vector3(
				shiftPosition,
				rank_transform.localPosition.y,
				rank_transform.localPosition.z
				);

			shiftPosition -= (rank_transform.localScale.x - 5.0f);

			displayLeagueOrderTransform.localPosition = new Vector3(
				shiftPosition,
				displayLeagueOrderTransform.localPosition.y,
				displayLeagueOrderTransform.localPosition.z
				);
		}
	}
}
