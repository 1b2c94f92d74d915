/*
 * Holds static lookups for my page banners: sprite names by slot index, some of them empty, and
 * the sequence each jump id opens. Invite and WorldTour both open world tour area select, and any
 * other id gives null.
 */
using UnityEngine;

public class MyPageBannerTable : MonoBehaviour {

	public static string[] spriteName = new string[5]{
		string.Empty,
		"mypage_campaignbanner_dummy",
		string.Empty,
		string.Empty,
		"tut_banner_warming-up_dummy"
	};

	public static string GetJumpTarget(LdbMyPage.JumpId id) {
		switch(id) {
		case LdbMyPage.JumpId.Cup:
			return SequenceList.ui_cup_area_select;
		case LdbMyPage.JumpId.Gacha:
			return SequenceList.ui_gacha;
		case LdbMyPage.JumpId.Invite:
			return SequenceList.ui_worldtour_area_select;
		case LdbMyPage.JumpId.WorldTour :
			return SequenceList.ui_worldtour_area_select;
		case LdbMyPage.JumpId.League:
			return SequenceList.ui_todays_match;
		default:
			return null;
		}
	}
}
