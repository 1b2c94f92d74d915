/*
 * Shows the player's rank in the joined event, or a no-rank sprite instead. Init reads the join
 * state and order from the represent table and passes the order to the number widget. It then
 * lines up the leading sprite, the number and the trailing sprite from left to right.
 */
using UnityEngine;
using LANTEBEX;

public class RepresentRank : MonoBehaviour 
{
	public UISprite spr_genzai;
	public UISprite spr_i;
	public UISprite spr_norank;
	public DisplayNumber number;
	
	public void Init()
	{
		LdbRepresent _obj = LDBManager.Instance.GetTable<LdbRepresent>();
		int eventId = _obj.JoinedEventId;
		// An event id of -1 or an order of -1 falls through to the no-rank branch.
		if (eventId != -1 && _obj.represent_datas[eventId].order != -1) {
			number.SendMessage("Init");
			number.SendMessage ("SetNumber", _obj.represent_datas[eventId].order);
		
			float pos = 0;
			if (spr_genzai != null) {
				pos += spr_genzai.transform.localScale.x;
			}
			if (number != null) {
				pos += number.TotalWidth + 15f;
			}
			if (spr_i != null) {
				pos += spr_i.transform.localScale.x;
			}

			// Placement starts at x=0 with a gap of 15 after the number. For example, a leading
			// sprite 60 wide and a number 40 wide put the number at x=60 and the trailing sprite
			// at x=115.
			pos = 0;
			if (spr_genzai != null) {
				Vector3 pos2 = spr_genzai.transform.localPosition;
				pos2.x = pos;
				spr_genzai.transform.localPosition = pos2;
				pos += spr_genzai.transform.localScale.x;
			}
			if (number != null) {
				Vector3 pos2 = number.transform.localPosition;
				pos2.x = pos;
				number.transform.localPosition = pos2;
				pos += number.TotalWidth + 15f;
			}
			if (spr_i != null) {
				Vector3 pos2 = spr_i.transform.localPosition;
				pos2.x = pos;
				spr_i.transform.localPosition = pos2;
			}
		}
		else {
			if (spr_genzai != null) {
				spr_genzai.gameObject.SetActive(false);
			}
			if (spr_i != null) {
				spr_i.gameObject.SetActive(false);
			}
			if (spr_norank != null) {
				spr_norank.gameObject.SetActive (true);
			}
		}
	}
}
