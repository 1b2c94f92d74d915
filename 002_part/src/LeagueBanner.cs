/*
 * Fills one league banner row with a team's name, level, emblem, key player icon and optional
 * star, rank-band colour and league number, then routes taps on it. One public Init builds an
 * opponent row for the league top screen, with CP, offense, defense and a grayout when it cannot
 * be picked; the other builds a ranking row with points and either the campion marker or a
 * numbered order. Both set the mode first and then call the shared private Init. The stored userId
 * and mode decide what OnClick and TouchPlayerIcon do later.
 */
using UnityEngine;

public class LeagueBanner : MonoBehaviour
{
    enum Mode
    {
        LeagueTop,
        RankingPopup,
    }

    [SerializeField]
    public UILabel teamNameLabel;
    [SerializeField]
    public UILabel levelLabel;
    [SerializeField]
    public UILabel cpLabel;
    [SerializeField]
    public UILabel pointLabel;
    [SerializeField]
    public GameObject campion;
    [SerializeField]
    public GameObject orderParent;
    [SerializeField]
    public GameObject offense;
    [SerializeField]
    public UILabel offenseLabel;
    [SerializeField]
    public GameObject defense;
    [SerializeField]
    public UILabel defenseLabel;
    [SerializeField]
    public GameObject emblem;
    [SerializeField]
    public GameObject playerIconPrefab;
    [SerializeField]
    public GameObject playerIconParent;
    [SerializeField]
    public GameObject grayout;
    [SerializeField]
    public GameObject line;
    [SerializeField]
    public GameObject banIcon;
    [SerializeField]
    public GameObject starIcon;
    /// <summary>
    /// Account ID of the row; OnClick passes it to LeaguePanelManager.TouchBanner and
    /// TouchPlayerIcon uses it to look up the opponent or open the ranking user.
    /// </summary>
    int userId;
    /// <summary>
    /// Only the league-top overload can set this true; the ranking overload forces it false, so
    /// OnClick does nothing on ranking rows.
    /// </summary>
    bool isClickable;
    //階級表示調整アイテム
    [SerializeField]
    public UISprite numberBase;
    [SerializeField]
    public UILabel rankLabel;
    [SerializeField]
    public UILabel numberLabel;

    /// <summary>
    /// Read only by TouchPlayerIcon to choose which player detail the popup shows.
    /// </summary>
    Mode mode = Mode.LeagueTop;

    /// <summary>
    /// Indexed by rankType together with rankStr, so a non-negative rankType must be 0, 1 or 2.
    /// </summary>
    Color[] baseColors = new Color[]{
	    new Color(0xE9/255.0f,0x00/255.0f,0x00/255.0f, 1.0f), // Red
	    new Color(0xE6/255.0f,0x90/255.0f,0x00/255.0f, 1.0f), // Yellow
	    new Color(0x00/255.0f,0x90/255.0f,0xFF/255.0f, 1.0f), // Blue
	};
	string[] rankStr = new string[]{
		"格上クラブ",
		"同格クラブ",
		"格下クラブ",
	};

    /// <summary>
    /// League-top overload: the shared setup runs first, then CP, offense and defense are shown,
    /// and the grayout covers the row whenever the opponent is not clickable.
    /// </summary>
    public void Init(
        int _userId, // account ID.
        string teamName, int level,
        int cp, int _offence, int _defense,
        int emblemId, int playerId, bool is_clickable, bool isBan, int rankType, int leagueId, int starCount
    )
    {
        mode = Mode.LeagueTop;
        Init(_userId, teamName, level, emblemId, playerId, isBan, rankType, leagueId, starCount);
        cpLabel.gameObject.SetActive(true);
        cpLabel.text = "CP -" + cp;

        offense.SetActive(true);
        offenseLabel.text = _offence.ToString();

        defense.SetActive(true);
        defenseLabel.text = _defense.ToString();

        isClickable = is_clickable;
        grayout.SetActive(!isClickable);
    }

    public void Init(
        int _userId, // account ID.
        string teamName, int level,
        int pt,
        int emblemId, int playerId,
        int order,
        bool isBan, int rankType, int leagueId, int starCount
    )
    {
        // The mode is set before the shared Init runs; TouchPlayerIcon later reads it to choose
        // the ranking-user category.
        mode = Mode.RankingPopup;
        isClickable = false;
        Init(_userId, teamName, level, emblemId, playerId, isBan, rankType, leagueId, starCount);
        pointLabel.gameObject.SetActive(true);
        pointLabel.text = pt + "pt";

        // An order of -1 shows the campion object in place of a number; any other value is drawn
        // through the DisplayNumber child.
        if (order == -1) {
            campion.SetActive(true);
        } else {
            orderParent.SetActive(true);
            DisplayNumber number = orderParent.GetComponentInChildren<DisplayNumber>();
            if (number != null) {
                // DontRequireReceiver means a number component without one of these methods is
                // silently skipped. The order matters: the digits are set before AdjustDepth
                // re-layers them.
                number.gameObject.SendMessage("Init", SendMessageOptions.DontRequireReceiver);
                number.gameObject.SendMessage("SetNumber", order, SendMessageOptions.DontRequireReceiver);
                number.gameObject.SendMessage("AdjustDepth", SendMessageOptions.DontRequireReceiver);
            }
        }

        line.SetActive(true);
    }

    /// <summary>
    /// Shared setup for both modes: it stores the user ID, fits the name label into a width budget,
    /// builds the emblem and player icon, and applies the rank band.
    /// </summary>
    void Init(
        int _userId, // account ID.
        string teamName, int level,
        int emblemId, int playerId, bool isBan, int rankType, int leagueId, int starCount
        )
    {
        userId = _userId;
        teamNameLabel.text = teamName;
        // Width budget in label units for the team name. It drops by 45 when an icon takes space
        // at the left edge of the row.
        int maxSize = 320;

        isBan = false;
        //禁止処置、★表示
        if( isBan ){
            banIcon.SetActive( true );
            teamNameLabel.gameObject.transform.localPosition += new Vector3( 45, 0, 0 );
            maxSize -= 45;
        }else{
            // The star only appears when a sprite name comes back for starCount. It then pushes
            // the name 45 units right, so the budget falls from 320 to 275.
            if( starCount > 0 ){
                string sprName = UI_get_comm_datas.GetStarIconSprName(starCount, true);
                if (!System.String.IsNullOrEmpty(sprName))
                {
                    UISprite star = starIcon.GetComponent<UISprite>();
                    star.spriteName = sprName;
                    star.MakePixelPerfect();
                    starIcon.SetActive(true);

                    teamNameLabel.gameObject.transform.localPosition += new Vector3(45, 0, 0);
                    maxSize -= 45;
                }
            }
        }

        Vector3 teamNameLabelScale = teamNameLabel.transform.localScale;
        // Shrinks only the x scale so the name fits the budget. For example, with budget 275,
        // scale 1 and relative width 350, the scale becomes 275/350 ≈ 0.786.
        if (maxSize < teamNameLabelScale.x * teamNameLabel.relativeSize.x)
        {
            float scale = maxSize / (teamNameLabelScale.x * teamNameLabel.relativeSize.x);
            teamNameLabelScale.x *= scale;
            teamNameLabel.transform.localScale = teamNameLabelScale;
        }

        levelLabel.text = "Lv." + level;

        LoadABEmblem.Instance.CreateEmblem( emblem, emblemId );

        // プレイヤーアイコンを生成
        GameObject playerIconObj = NGUITools.AddChild(playerIconParent, playerIconPrefab);
        PlayerIconBase playerIcon = playerIconObj.GetComponent<PlayerIconBase>();

        // The collider below is handed this banner and the name "TouchPlayerIcon", so the icon's
        // taps reach TouchPlayerIcon here.
        playerIcon.Init(playerId, false
                        , false, 0.0f, true, false, false, false, -1, -1, true);

        // プレイヤーアイコンにタッチイベント追加
        PLayerIconColliderSimple collider = playerIconObj.AddComponent<PLayerIconColliderSimple>();
        collider.Init(playerId, gameObject, true, "TouchPlayerIcon", true);

        // Lets a drag that starts on the icon still scroll the panel that contains the banner.
        playerIconObj.AddComponent<UIDragPanelContents>();


		// A negative rankType leaves the rank base, rank label and league number untouched.
		if (rankType >= 0){
            numberBase.color = baseColors[rankType];
            rankLabel.text = rankStr[rankType];
            numberLabel.text = "リーグ" + leagueId;
		}
    }

    /// <summary>
    /// Forwards a tap on a clickable row to the parent LeaguePanelManager. The OK sound plays only
    /// when a manager is found.
    /// </summary>
    void OnClick()
    {
        if (!isClickable) return;

        LeaguePanelManager manager = NGUITools.FindInParents<LeaguePanelManager>(gameObject);
        if (manager != null)
        {
            manager.TouchBanner(userId);
            SoundManager.Instance.PlaySE(SoundManager.SeId.Ok);
        }
    }

    /// <summary>
    /// Opens the player detail popup above whatever currently hosts the banner. Inside an open
    /// popup it goes 5 units in front of that popup; otherwise it goes at z -10 on the sequence,
    /// and only while no sequence change is running.
    /// </summary>
    void TouchPlayerIcon(long playerMasterId)
    {
        GameObject popup = null;
        float playerDetailPopupZ = -10.0f;
        SeqPopup seqPopup = NGUITools.FindInParents<SeqPopup>(gameObject);
        if (seqPopup != null && !seqPopup.IsClosing)
        {
            popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0, 0, seqPopup.transform.localPosition.z - 5), seqPopup);
            playerDetailPopupZ = seqPopup.transform.localPosition.z - 5;
        }
        else
        {
            SeqBase seqBase = NGUITools.FindInParents<SeqBase>(gameObject);
            if (seqBase != null && !SequenceManager.Instance.IsChanging())
            {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0, 0, -10), seqBase);
            }
        }

        if (popup != null)
        {
            // On the league top, an opponent found by user ID shows its keyman player under the
            // LEAGUE category. If the lookup does not match, the tapped master ID is shown as
            // OTHER.
            if (mode == Mode.LeagueTop)
            {
                LdbLeague2 ldbLeague2 = LDBManager.Instance.GetTable<LdbLeague2>();
                LdbLeague2.Adversary adversary = ldbLeague2.SearchAdversary(userId);
                if (adversary.user_id == userId)
                {
                    popup.GetComponent<seq_player_detail_popup>().Init(adversary.keyman_player_mng_id, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.LEAGUE, playerDetailPopupZ);
                }
                else
                {
                    popup.GetComponent<seq_player_detail_popup>().Init(playerMasterId, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, playerDetailPopupZ);
                }
            }
            else
            {
                popup.GetComponent<seq_player_detail_popup>().Init(userId, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.LEAGUE_RANKING_USER, playerDetailPopupZ);
            }
        }
    }
}
