/*
 * Builds one row of a match score list: it creates a player icon under playerIconParent, makes it
 * tappable and draggable inside its panel, writes the score into one of two number displays, and
 * shows a substitution marker. The man-of-the-match flag picks the display, number_rd when set and
 * number_gr otherwise. Init stores the player and team flag that TouchPlayerIcon later hands to
 * the detail popup, so it has to run before any tap. Reverse swaps the icon and info positions for
 * a mirrored layout.
 */
using UnityEngine;

public class PlayerScoreInfo : MonoBehaviour
{
	public GameObject playerIconPrefab;
	public GameObject playerIconParent;
	public GameObject info;
	public GameObject number_rd;
	public GameObject number_gr;

	public GameObject outSubstitutionSprite;
	public GameObject inSubstitutionSprite;

	bool isMyTeam;
	const float SCORE_MAX = 10;

	LdbGame.GamePlayer player_param;

	public void Init(LdbGame.GamePlayer player, float score, bool _isMyTeam, bool	is_man_of_the_match, bool _isSubstitution, bool _isBench = false)
	{
		isMyTeam = _isMyTeam;
		player_param = player;

		GameObject obj = NGUITools.AddChild(playerIconParent, playerIconPrefab);
		PlayerIconBase icon = obj.GetComponent<PlayerIconBase>();

		icon.SetBenchMember(_isBench);
		icon.Init( player.player_id , false, false, 0 , true, isMyTeam, false, false, player.level, player.bonus.offense, true );

		PLayerIconColliderSimple playerIconCollider = obj.AddComponent<PLayerIconColliderSimple>();
		// This object and the string "TouchPlayerIcon" are passed to the collider, so the string
		// must stay the same as the handler name below.
		playerIconCollider.Init(player.player_mng_id, gameObject, true, "TouchPlayerIcon", true);

		UIDragPanelContents panel = obj.AddComponent<UIDragPanelContents>();

		Transform child_int = null;
		Transform child_dec = null;
		Transform child_point = null;

		if(is_man_of_the_match)
		{
			number_rd.SetActive(true);

			child_int = number_rd.transform.Find("Integer");
			child_dec = number_rd.transform.Find("Decimal");
			child_point = number_rd.transform.Find("Point");
		}
		else
		{
			number_gr.SetActive(true);

			child_int = number_gr.transform.Find("Integer");
			child_dec = number_gr.transform.Find("Decimal");
			child_point = number_gr.transform.Find("Point");
		}
		// If any of the three children is missing, the chosen display is still active but shows no
		// number.
		if(child_int != null && child_dec != null && child_point != null)
		{
			// The score is rounded once, to tenths, and both digits are derived from that value;
			// for example 9.96 gives 100, so the integer is 10 and the decimal 0.
			int tenths = Mathf.RoundToInt(score * 10);
			child_int.SendMessage("Init");
			child_int.SendMessage("SetNumber", tenths / 10);
			
			child_dec.SendMessage("Init");
			// Only one decimal is shown: 7.46 gives 7 and a rounded 0.46*10 = 5, so "7.5". A
			// fraction of .95 or more carries into the integer.
			child_dec.SendMessage("SetNumber", tenths % 10);
			//スコア＝MAXの場合は１の位を左に
			if(tenths >= SCORE_MAX * 10)
			{
				// A score of 10.0 or more needs two integer digits, so the integer moves to x -20
				// and the point to x 5. These positions are set, not restored, so they stay
				// shifted if Init runs again on the same row.
				child_int.localPosition = new Vector3(-20, child_int.localPosition.y, child_int.localPosition.z);
				child_point.localPosition = new Vector3(5, child_point.localPosition.y, child_point.localPosition.z);
			}
		}
		//交代選手のマーク追加
        if(_isSubstitution)
        {
            // A substituted player on the field gets the out marker and a bench player gets the in
            // marker; without a substitution neither marker is touched.
            if(!_isBench)
            {
                outSubstitutionSprite.SetActive(true);
            }
            else
            {
                inSubstitutionSprite.SetActive(true);
            }
        }

	}

	public void Reverse()
	{
		Vector3 tmp = playerIconParent.transform.localPosition;
		playerIconParent.transform.localPosition = info.transform.localPosition;
		info.transform.localPosition = tmp;

        // The parent of the in-substitution sprite moves to the icon's old position, which is
        // where info now sits.
        inSubstitutionSprite.transform.parent.transform.localPosition = tmp;
	}


	void TouchPlayerIcon(long playerMngId)
	{
		SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
		// Taps are ignored when no SeqBase is found among the parents or while a sequence change
		// is running.
		if (seqBase != null && !SequenceManager.Instance.IsChanging())
		{
			GameObject popup =
				SequenceManager.Instance.OpenPopupFromSeqBase(
					"ui_popup_player_detail",
					new Vector3(0.0f, 0.0f, -10),
					seqBase
				);
			
			if (isMyTeam)
			{
				popup.GetComponent<seq_player_detail_popup> ().Init (player_param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10.0f);
			}
			else
			{
				popup.GetComponent<seq_player_detail_popup> ().Init (player_param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10.0f);
			}
		}
	}
}
