/*
 * Fills the player's own team banner from the user, deck and competition tables and opens details
 * for its keyman. Init sets the team name, shrunk to fit 320, the emblem, an icon for the current
 * deck's keyman, and the point and win totals. Tapping that icon calls TouchPlayerIcon, which
 * opens the detail popup for the player's own player with the favorite lock hidden.
 */
using System;
using UnityEngine;

public class CompetitionMyTeamBanner : MonoBehaviour
{
    public GameObject bannerRoot;
    public UILabel teamNameLabel;
    public UILabel pointLabel;
    public UILabel winLabel;
    public GameObject emblem;
    public GameObject playerIconPrefab;
    public GameObject playerIconParent;
    public GameObject grayout;
    public GameObject line;

    /// <summary>
    /// Management id of the current deck's keyman, used both to build the icon and as the id its
    /// collider passes back to TouchPlayerIcon.
    /// </summary>
    long keyManMngId = 0;
    bool isClickable = false;

    // Use this for initialization
    public void Init()
    {
        LdbCompetition table = LDBManager.Instance.GetTable<LdbCompetition>();
        LdbUser table2 = LDBManager.Instance.GetTable<LdbUser>();
        LdbDeck table3 = LDBManager.Instance.GetTable<LdbDeck>();
        LdbDeck.Deck curDeck = table3.GetCurDeck();

        this.keyManMngId = curDeck.keyman_player_mng_id;
        this.teamNameLabel.text = table2.Team_name;

		// スケール補正の為の制御
		int dispMaxWidth = 320;

		// スケール補正
		Vector3 scale = teamNameLabel.transform.localScale;
		// Same x-only shrink as the opponent banner but with no icon offsets, so the full 320
		// applies: a name 640 wide gets half its x scale.
		if( dispMaxWidth < (scale.x * teamNameLabel.relativeSize.x) )
		{
			float fScale = (float)dispMaxWidth / (scale.x * teamNameLabel.relativeSize.x);
			scale.x = scale.x * fScale;
			teamNameLabel.transform.localScale = scale;
		}

        // emblem
        LoadABEmblem.Instance.CreateEmblem(this.emblem, table2.Emblem);
        
        // key men
        GameObject playerIconObj = NGUITools.AddChild(this.playerIconParent, this.playerIconPrefab);
        // Keyman level and bonus are passed as -1 here, where the opponent banner passes the
        // adversary's values.
        playerIconObj.GetComponent<PlayerIconBase>().Init(this.keyManMngId, false, false, 0, false, false, false, false, -1, -1, true);
        PLayerIconColliderSimple box = playerIconObj.AddComponent<PLayerIconColliderSimple>();
        box.Init(this.keyManMngId, this.gameObject, true, "TouchPlayerIcon", true);
        playerIconObj.AddComponent<UIDragPanelContents>();

        // win
        this.pointLabel.gameObject.SetActive(true);
        // Totals come from the competition table's user_info; for example 1200 points shows
        // "：1200pt".
        this.pointLabel.text = String.Format("：{0}pt", table.user_info.point.value);
        this.winLabel.gameObject.SetActive(true);
        this.winLabel.text = String.Format("：{0}勝", table.user_info.win.value);

    }

    void OnClick()
    {
        if (!this.isClickable)
        {
            return;
        }
    }

    void TouchPlayerIcon(long playerMasterId)
    {
        GameObject popup = null;
        float depth = -10f;

        // Placement matches the opponent banner: 5 units in front of an open, non-closing popup,
        // else at -10 from the sequence base while no sequence change runs.
        SeqPopup seqPopup = this.gameObject.FindInParents<SeqPopup>();
        if (seqPopup != null && !seqPopup.IsClosing)
        {
            popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, seqPopup.transform.localPosition.z - 5), seqPopup);
            depth = seqPopup.transform.localPosition.z - 5;
        }
        else
        {
            SeqBase seqBase = this.gameObject.FindInParents<SeqBase>();
            if (seqBase != null && !SequenceManager.Instance.IsChanging())
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -10), seqBase);
            }
        }

        if (popup != null)
        {
            // The favorite lock is hidden before Init, and the player opens in the MY category.
            popup.GetComponent<seq_player_detail_popup>().ShowFavoriteLock(false);
            popup.GetComponent<seq_player_detail_popup>().Init(
                playerMasterId,
                UI_PDP_ButtonsController.MODE.ONE_BUTTON,
                seq_player_detail_popup.E_PLAYER_CATEGORY.MY,
                depth);
        }
    }

}
