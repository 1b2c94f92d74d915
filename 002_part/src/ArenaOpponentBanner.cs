/*
 * Fills one arena opponent banner from the LdbArena table. Init picks either a past opponent from
 * a filtered copy of the match history or the upcoming opponent, fills the labels, emblem and
 * keyman icon, and switches between the past-result layout and the next-match layout. The touch
 * and button handlers request profile data through LdbProfile and open a connecting popup, whose
 * reference is kept until the matching callback or OnDestroy closes it. The callbacks then open
 * the player detail or team profile popup for the opponent chosen by Init, so Init must run before
 * any handler.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class ArenaOpponentBanner : MonoBehaviour
{
    public UILabel teamname;
    public UILabel level;
    public UILabel leagueNumber;
    public UILabel offence;
    public UILabel defense;

    public GameObject emblem;
    public GameObject player;
    public GameObject playerIconPrefab;

    [SerializeField]
    private GameObject addition_detail;
    [SerializeField]
    private GameObject match_result_text;
    public GameObject profit;
    public GameObject unprofit;

    public GameObject detailbutton;
    public GameObject additionbutton;

    public GameObject versus;

    public GameObject earnedWinObjects;
    public GameObject unearnedWinObjects;

    /// <summary>
    /// Connecting popup opened while a profile request is pending; the matching callback or
    /// OnDestroy closes and clears it.
    /// </summary>
    GameObject connectingPopup;

    /// <summary>
    /// Index into the filtered history list for a finished match, or equal to the arena WinCount
    /// for the upcoming match.
    /// </summary>
    private int id;
	private LdbArena.OPPONENT_INFO info;
	/// <summary>
	/// Holds only the match history entries kept by the filter in Init; past opponents are looked
	/// up in it by id.
	/// </summary>
	private List<LdbArena.MATCH_HISTORY> history = new List<LdbArena.MATCH_HISTORY>();
    
    //------------------------------------
	// setup objects
	//------------------------------------
    public void Init(int matchID)
	{
        id = matchID;
    
        // get match history data
		LdbArena ldbArena = LDBManager.Instance.GetTable<LdbArena>();
		// Keeps an entry when all three results are 0 or when any of them is 1: results (0,0,0)
		// and (0,1,0) are kept, (2,0,0) is dropped. Positions in history therefore differ from
		// MatchHistory positions once any entry is dropped.
		for(int i = 0; i < ldbArena.MatchHistory.Count; i++) {
			if((ldbArena.MatchHistory[i].match_result_1 == 0 && ldbArena.MatchHistory[i].match_result_2 == 0 && ldbArena.MatchHistory[i].match_result_3 == 0) || 
               (ldbArena.MatchHistory[i].match_result_1 == 1 || ldbArena.MatchHistory[i].match_result_2 == 1 || ldbArena.MatchHistory[i].match_result_3 == 1)) {
				history.Add(ldbArena.MatchHistory[i]);
			}
        }

        // check my opponents or not
        if(id != ldbArena.WinCount) {
			// Indexes the filtered list, as the result text below does with the same id.
			info = history[id].opponent;
           }
        else {
			// When id equals WinCount the banner shows the next match's opponent instead of a
			// history entry.
			info = ldbArena.NextMatch.opponent;
           }

        // check ready or not
        if(info.user_id != -1) {
            // Opponent is known, so the earned layout is shown and filled from info.
            earnedWinObjects.SetActive(true);
            unearnedWinObjects.SetActive(false);

            //set text objects
            teamname.text = info.team_name;
            UI_PDP_Utils.SetUILabelWidth(teamname, 338f);

            level.text = "Lv." + info.player_level.ToString();
            leagueNumber.text = "リーグ" + info.league_id.ToString();
            offence.text = info.total_offence.ToString();
            defense.text = info.total_defence.ToString();

            // change into opponent team's emblem
            LoadABEmblem.Instance.CreateEmblem(emblem, info.emblem);

            // change into opponent team's keyman
            if (player.transform.childCount != 0)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed while
                // this loop walks every existing child; the old icons stay in place until then,
                // alongside the new one.
                for (int i = 0; i < player.transform.childCount; i++)
                {
                    Destroy(player.transform.GetChild(i).gameObject);
                }
            }
            // Adds a fresh icon under player for the keyman; the collider receives this banner's
            // GameObject and the name of TouchPlayerIcon, the handler defined below.
            GameObject icon = NGUITools.AddChild(player, playerIconPrefab);
            icon.GetComponent<PlayerIconBase>().Init(info.keyman_mst_id, false, false);
            PLayerIconColliderSimple iconCollider = icon.AddComponent<PLayerIconColliderSimple>();
            iconCollider.Init(info.keyman_mng_id, gameObject, true, "TouchPlayerIcon");

            // select state objects
            if(id != ldbArena.WinCount) {
                // Finished match: versus and addition detail are hidden and the result text is
                // shown instead.
                versus.SetActive(false);
                addition_detail.SetActive(false);
                match_result_text.SetActive(true);

                // Appends one phrase per result flag equal to 1, so flags (0,1,0) give "1敗して勝利";
                // an entry kept for having all flags 0 yields an empty label.
                string matchResult = string.Empty;
                matchResult += history[id].match_result_1==1 ? "ストレート勝利" : string.Empty;
                matchResult += history[id].match_result_2 == 1 ? "1敗して勝利" : string.Empty;
                matchResult += history[id].match_result_3 == 1 ? "2敗して勝利" : string.Empty;
                match_result_text.GetComponent<UILabel>().text = matchResult;

                profit.SetActive(false);
                unprofit.SetActive(false);
            }
            else {
                // Upcoming match: versus and the addition-condition detail are shown with their
                // counts.
                versus.SetActive(true);
                addition_detail.SetActive(true);
                match_result_text.SetActive(false);

                profit.SetActive(true);
                // The second child of profit and of unprofit must carry the DisplayNumber; it is
                // initialised by message before its number is set to the size of the matching
                // add_conds list.
                DisplayNumber profitCount = profit.transform.GetChild(1).GetComponent<DisplayNumber>();
                profitCount.SendMessage("Init");
                profitCount.SendMessage("SetNumber", ldbArena.NextMatch.add_conds_profit.Count);

                unprofit.SetActive(true);
                profitCount = unprofit.transform.GetChild(1).GetComponent<DisplayNumber>();
                profitCount.SendMessage("Init");
                profitCount.SendMessage("SetNumber", ldbArena.NextMatch.add_conds_unprofit.Count);
            }
        }
        else
        {
            // Reached when user_id is -1; the labels, emblem and icon are left as they were.
            earnedWinObjects.SetActive(false);
            unearnedWinObjects.SetActive(true);
            
        }
    }

    void TouchPlayerIcon(long playerMasterId)
    {
        // While a sequence change is running, the touch is ignored and nothing is requested.
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
        if (seqBase != null)
        {
            LdbProfile ldbProf = LDBManager.Instance.GetTable<LdbProfile>();
            // Requests the keyman's profile with the 1-based match number id + 1;
            // OnGetKeymanProfileFinish handles the reply.
            ldbProf.GetPlayerProfileArena(info.user_id, info.keyman_mng_id, id + 1, OnGetKeymanProfileFinish);
            // The reference is kept so the callback or OnDestroy can close this popup.
            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), seqBase);
        }
    }

    void OnGetKeymanProfileFinish()
    {
		// The connecting popup is closed first, even if no detail popup follows.
		if ( connectingPopup != null )
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

        SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
        if (seqBase != null)
        {
            LdbProfile ldbProf = LDBManager.Instance.GetTable<LdbProfile>();
            // Reads the profile stored by the request started in TouchPlayerIcon.
            LdbGame.GamePlayer profileData = ldbProf.player_profile;
            if (!SequenceManager.Instance.IsChanging())
            {
                GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -10), seqBase);
                if (popup != null)
                {
                    seq_player_detail_popup.PARAM _initParam = new seq_player_detail_popup.PARAM();

                    _initParam.master_id = profileData.player_id;
                    _initParam.level = profileData.level;
                    _initParam.skill_id_1 = profileData.skill_id_1;
                    _initParam.skill_id_2 = profileData.skill_id_2;
                    _initParam.skill_id_3 = profileData.skill_id_3;
                    _initParam.skill_id_4 = profileData.skill_id_4;
                    _initParam.skill_lv_1 = profileData.skill_level_1;
                    _initParam.skill_lv_2 = profileData.skill_level_2;
                    _initParam.skill_lv_3 = profileData.skill_level_3;
                    _initParam.skill_lv_4 = profileData.skill_level_4;
                    _initParam.param_current = profileData.current;
                    _initParam.param_bonus = profileData.bonus;
                    // Coach skill, team colours and costup get fixed values here instead of
                    // profile data.
                    _initParam.skill_coach = -1;
                    _initParam.team_color = new LdbMyPlayer.TeamColor[] { };
                    _initParam.param_current.costup = 0;
                    _initParam.param_bonus.costup = 0;
                    _initParam.param_study_bonus = profileData.studied_param;

                    popup.GetComponent<seq_player_detail_popup>().Init
                                         (_initParam, UI_PDP_ButtonsController.MODE.ONE_BUTTON);
                }
            }
        }
    }

    void PressChangeButton()
    {
        LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();
        SeqBase sb = NGUITools.FindInParents<SeqBase>(gameObject);
        // With zero or fewer remaining changes a message popup is placed 10 units below this
        // banner's local z; otherwise the change popup opens and receives this banner's
        // GameObject.
        if (arena.NextMatch.changable_count_op <= 0)
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0, 0, gameObject.transform.localPosition.z - 10), sb);
            popup.GetComponent<ui_popup_message>().SetTitle("対戦相手変更",false,0);
            popup.GetComponent<ui_popup_message>().SetMessage("これ以上対戦相手の変更はできません。");
            popup.GetComponent<ResizePopup>().SizeToFit();
        }
        else
        {
            GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_change_arena_opponent", new Vector3(0, 0, -10), sb);
            popup.GetComponent<ui_popup_change_arena_opponent>().Init(gameObject, null);

        }
    }

    void PressDetailButton()
    {
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
        if (seqBase != null)
        {
            LdbProfile ldbProf = LDBManager.Instance.GetTable<LdbProfile>();
            // Same flow as TouchPlayerIcon but for the team profile; OnGetTeamProfileFinished
            // handles the reply.
            ldbProf.GetTeamProfileArena(info.user_id, id + 1, OnGetTeamProfileFinished);
            connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -10), seqBase);
        }
    }

    void PressConfirmAdditonButton()
    {
        // Finds the arena top sequence by its instantiated name, which carries Unity's "(Clone)"
        // suffix, and asks it by message to handle the addition condition.
        GameObject sequence = GameObject.Find("ui_arena_top(Clone)").gameObject;
        sequence.SendMessage("TouchAdditionalCondition");
    }

    void OnGetTeamProfileFinished()
    {
		if ( connectingPopup != null )
		{
			connectingPopup.GetComponent<SeqPopup>().Close();
			connectingPopup = null;
		}

        SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
        if (seqBase != null)
        {
            if (!SequenceManager.Instance.IsChanging())
            {
                GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_friend_profile", new Vector3(0, 0, -10), seqBase);
                if (null != popup)
                {
                    // Shows the opponent team as another user's profile, passing the keyman manage
                    // id taken from info.
                    popup.GetComponent<ui_popup_team_profile>().Init(ui_popup_team_profile.Type.Other, 0, info.keyman_mng_id, true);
                }
            }
        }

    }

    // ------------------------------
    // Destroy
    // ------------------------------
    void OnDestroy()
    {
        // Closes a connecting popup left open when the banner is destroyed before a profile reply
        // arrives.
        if ( connectingPopup != null )
        {
            connectingPopup.GetComponent<SeqPopup>().Close();
            connectingPopup = null;
        }
    }
}
