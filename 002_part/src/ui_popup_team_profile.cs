/*
 * Fills a team profile popup for the player's own deck, a friend's team, or another team, then
 * lets the user page through content panels and close the popup, re-register the deck or start a
 * friendly match. The public Init reads the right data table for the type and sums offense,
 * defense and cost over starters, bench, study-abroad bonuses and head coach. It then passes the
 * totals to the private Init, which writes the labels, builds the page list and sets up the page
 * indicator. contentsList and contentsIndex are shared by the scroll methods, the iTween
 * completion callbacks, the swipe forwarders and the button handlers. isScrolling makes the
 * buttons and new scrolls do nothing until the current slide has finished.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Public Init must run before any button, cursor or swipe handler, because those handlers index
/// into the pages that Init creates.
/// </summary>
public class ui_popup_team_profile : OneButtonPopup {
    public GameObject emblem;
    public UILabel teamNameLabel;
    public UILabel levelLeagueLabel;
    public UILabel deckName;
    public GameObject keymanSkill;
    public UILabel skillNameLabel;
    public UILabel skillDescription;
    public UISprite skillIcon;
    public GameObject benchKeymanSkill;
    public UILabel benchSkillNameLabel;
    public UILabel benchSkillDescription;
    public UISprite benchSkillIcon;
    public UILabel offenseLabel;
    public UILabel defenseLabel;
    public UILabel costLabel;
    public GameObject formationContentsPrefab;
    public GameObject contentsRoot;
    public GameObject leftCursor;
    public GameObject rightCursor;
    public GameObject swipeCollider;
    public GameObject closeButton;
    public GameObject matchButtons;
    public GameObject reRegistButtons;
    public UI_FSP_IndicatorController indicator;

    /// <summary>
    /// Defense and MyDeck2 have the same value as My, so every "type == Type.My" check below also
    /// holds for them.
    /// </summary>
    public enum Type {
        My,
        Friend,
        Other,
        FriendEventMyDeck,
        Defense = My,
        MyDeck2 = My,
    }

    /// <summary>
    /// Set once in the public Init and read only there; the private Init gets its own copy as a
    /// parameter.
    /// </summary>
    private Type type;
    /// <summary>
    /// Page order: index 0 is always the formation page; for My it is followed by the hexagram
    /// page, then the HCO page if there is one, then the tactical skill page if there is one.
    /// </summary>
    private List<GameObject> contentsList=new List<GameObject>();
    /// <summary>
    /// Child objects of the tactical skill page that carry UIDragPanelContents; swipe input is sent
    /// to them while that page is shown.
    /// </summary>
    private List<GameObject> drag_contents_list=new List<GameObject>();
    private GameObject formation;
    private GameObject hexagram;
    private GameObject hcoSkillAndTeamColor;
    /// <summary>
    /// True from the start of a slide until its iTween completion callback; every handler that has
    /// a guard returns early while it is set.
    /// </summary>
    private bool isScrolling = false;
    /// <summary>
    /// Index into contentsList of the page now centred at x = 0.
    /// </summary>
    private int contentsIndex;
    private int contentsCount;
    /// <summary>
    /// Stays -1 when no tactical page was added, and contentsIndex is never negative, so the swipe
    /// forwarders then do nothing.
    /// </summary>
    private int tacticalSkillContentsIndex = -1;

    /// <summary>
    /// Both callbacks are invoked at most once, because each handler sets them to null after
    /// calling them.
    /// </summary>
    private Action on_touch_reregist_deck;
    private Action on_close;

    public bool IsScrolling { get { return isScrolling; } }

    /// <summary>
    /// _selectDeckId is used only for My (deck lookup, deck name, tactical and HCO pages) and is
    /// passed on to the formation page for every type; _keyman_mng_id is used by Other and
    /// FriendEventMyDeck to find the keyman.
    /// </summary>
    public void Init( Type _type, int _selectDeckId, long _keyman_mng_id = -1,bool _disp_tokkou_effect = true, Action _on_touch_reregist_deck = null, Action _on_close = null) {

        on_touch_reregist_deck = _on_touch_reregist_deck;
        on_close = _on_close;

        type = _type;

        // 自分のチーム
        if( type == Type.My ) {
            // Only the My branch turns the cursors and swipe area on here; the other branches
            // leave them in whatever state the prefab has.
            leftCursor.SetActive( true );
            rightCursor.SetActive( true );
            swipeCollider.SetActive( true );

            LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
            LdbLeague2 league = LDBManager.Instance.GetTable<LdbLeague2>();
            LdbMyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>();
            LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();

            LdbDeck.Deck deckDetail = deck.GetDeck(_selectDeckId);
            // The keyman's skill comes from the master data of the player that the deck names as
            // keyman, looked up by management id.
            int keymanSkillId = player.GetPlayerMasterByMngId(deckDetail.keyman_player_mng_id).keyman_skill_id;      // キーマンのスキルID

            int offense = UI_get_comm_datas.GetTotalOffenceMyDeck(deckDetail);          // 攻撃力
            int defense = UI_get_comm_datas.GetTotalDefenceMyDeck(deckDetail);          // 守備力
            int cost = UI_get_comm_datas.GetTotalCostMyDeck( deckDetail );              // コスト

            int costMax = user.Formation_cost_max;

            // 控えのキーマンが設定されていない場合は-1が入る
            int benchKeymanSkillId = 0;                         
            // With no bench keyman, benchKeymanSkillId stays 0, and the private Init then hides
            // the bench skill panel because it only shows it for ids above 0.
            if ( deckDetail.bench_info.keyman_mng_id != -1) {
                benchKeymanSkillId = player.GetPlayerMasterByMngId(deckDetail.bench_info.keyman_mng_id).keyman_skill_id;  // 控えのキーマンのスキルID
            }

            int benchOffense = UI_get_comm_datas.GetBenchTotalOffenceMyDeck(deckDetail);
            int benchDefense = UI_get_comm_datas.GetBenchTotalDefenceMyDeck(deckDetail);
            int benchCost = UI_get_comm_datas.GetBenchTotalCostMyDeck(deckDetail);

            // Bench totals from the helpers are added as returned, while the Friend and Other
            // branches below sum raw bench values and halve them.
            offense += benchOffense;                                                    // 攻撃力
            defense += benchDefense;                                                    // 守備力
            cost += benchCost;                                                          // コスト

            offense += UI_get_comm_datas.GetCoachOffenceMyDeck(deckDetail);             // 監督分の攻撃力を加算
            defense += UI_get_comm_datas.GetCoachDiffenceMyDeck(deckDetail);            // 監督分の守備力を加算
            cost += UI_get_comm_datas.GetHeadCoachCostMyDeck(deckDetail);               // 監督分のコストを加算

            // The bonus goes on the cost limit, not on the used cost, so the label shows cost
            // against a raised maximum.
            costMax += UI_get_comm_datas.GetBonusCostMyDeck(deckDetail);                // ボーナスコストを加算

            // -1 goes in as the keyman management id because own-deck data does not need it; only
            // the Other branches forward _keyman_mng_id.
            Init( _type, user.Team_name, user.Level, league.GetDispLeague()
                , _selectDeckId
                , keymanSkillId
                , benchKeymanSkillId
                , offense
                , defense
                , cost, costMax
                , user.Emblem
                , -1,_disp_tokkou_effect);
        }
        else if( type == Type.Friend ) { // フレンド
            LdbFriend friend = LDBManager.Instance.GetTable<LdbFriend>();

            // キーマンのスキルID
            int keymanSkillId = 0;
            // Takes the keyman skill of the first friend entry whose user_id matches the profile
            // being shown and whose keyman master asset exists; if none matches, the id stays 0
            // and the skill panel is hidden.
            foreach( LdbFriend.Friend friendList in friend.friend ) {
                if( friendList.user_id == friend.friend_detail.user_id ) {
                    PlayerMasterAsset keyman = PlayerMasterManager.Instance.Get( friendList.keyman_player_id );
                    if( keyman != null ) {
                        keymanSkillId = keyman.keyman_skill_id;
                        break;
                    }
                }
            }

            // 控えのキーマンのスキルID
            int benchKeymanSkillId = 0;
            // The bench keyman is always the first bench player of the detail; the loop over the
            // friend list only checks that a matching entry exists and that the bench array is not
            // empty.
            foreach( LdbFriend.Friend friendList in friend.friend ) {
                if( friendList.user_id == friend.friend_detail.user_id && friend.friend_detail.bench_players != null && friend.friend_detail.bench_players.Length > 0 ) {
                    PlayerMasterAsset keyman = PlayerMasterManager.Instance.Get( friend.friend_detail.bench_players[0].player_id );
                    if( keyman != null ) {
                        benchKeymanSkillId = keyman.keyman_skill_id;
                        break;
                    }
                }
            }

            // 攻撃力、守備力、使用コスト計算
            int offense = 0;
            int defense = 0;
            int benchOffense = 0;
            int benchDefense = 0;
            int cost = 0;
            // The cost limit comes straight from the friend's data, with no bonus added here.
            int costMax = friend.friend_detail.cost_max;

            foreach( LdbGame.GamePlayer player in friend.friend_detail.players ) {
                // Each starter adds current plus bonus values in full.
                offense += player.current.offense + player.bonus.offense;
                defense += player.current.defence + player.bonus.defence;

                // 留学選手の場合はパラメータ加算
                if( player.studied_param != null ) {
                    // The rate is cast to int, so any fraction is dropped before it multiplies; a
                    // bonus of 10 at rate 2 adds 20.
                    int lvRate = ( int )LdbGame.addStudiedRate( player.player_id );
                    foreach( LdbStudyAbroad.StudiedParam studyParam in player.studied_param ) {
                        offense += studyParam.bonus.offense_bonus * lvRate;
                        defense += studyParam.bonus.defence_bonus * lvRate;
                    }
                }

                PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get( player.player_id );
                if( playerAsset != null ) {
                    cost += playerAsset.formation_cost;
                }
            }

            // Bench players' offense and defense go into separate sums that are halved later, but
            // their formation cost is added to cost in full.
            foreach( LdbGame.GamePlayer player in friend.friend_detail.bench_players ) {
                benchOffense += player.current.offense + player.bonus.offense;
                benchDefense += player.current.defence + player.bonus.defence;

                // 留学選手の場合はパラメータ加算
                if( player.studied_param != null ) {
                    int lvRate = ( int )LdbGame.addStudiedRate( player.player_id );
                    foreach( LdbStudyAbroad.StudiedParam studyParam in player.studied_param ) {
                        benchOffense += studyParam.bonus.offense_bonus * lvRate;
                        benchDefense += studyParam.bonus.defence_bonus * lvRate;
                    }
                }

                PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get( player.player_id );
                if( playerAsset != null) {
                    cost += playerAsset.formation_cost;
                }
            }

            // Mathf.RoundToInt sends a .5 result to the even integer: a bench offense of 101 gives
            // 50.5 and adds 50, while 103 gives 51.5 and adds 52.
            offense += Mathf.RoundToInt(benchOffense * 0.5f);          // 控えの攻撃力を加算
            defense += Mathf.RoundToInt(benchDefense * 0.5f);          // 控えの守備力を加算

            // 監督分
            if( 0 < friend.friend_detail.head_coach.player_mng_id ) {
                // The head coach counts only when its management id is above 0; its offense,
                // defense and cost are all added in full.
                offense += friend.friend_detail.head_coach.current.offense + friend.friend_detail.head_coach.bonus.offense;      // 監督分の攻撃力を加算
                defense += friend.friend_detail.head_coach.current.defence + friend.friend_detail.head_coach.bonus.defence;       // 監督分の守備力を加算

                PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get( friend.friend_detail.head_coach.player_id );
                if( playerAsset != null ) {
                    cost += playerAsset.formation_cost;      // 監督分のコストを加算
                }
            }

            // League comes from the friend's league_class, not from the player's league table as
            // in the My branch.
            Init( _type, friend.friend_detail.team_name, friend.friend_detail.level, friend.friend_detail.league_class
                , _selectDeckId
                , keymanSkillId
                , benchKeymanSkillId
                , offense
                , defense
                , cost
                , costMax
                , friend.friend_detail.emblem_id
                , -1
                , _disp_tokkou_effect);

            // フレンド感動イベント用の全国対戦ボタン
            if (friend.IsOpenFriendlyMatch && matchButtons != null && closeButton != null)
            {
                // The match buttons replace the close button only when the friendly match is open
                // and both objects are assigned; otherwise the default buttons stay.
                matchButtons.SetActive(true);
                closeButton.SetActive(false);
                reRegistButtons.SetActive(false);

                GameObject tpText = matchButtons.transform.Find("TP").gameObject;
                // The label's own text is the format template and {0} becomes the TP cost. This
                // overwrites the template, so it only works once for each popup instance.
                tpText.GetComponent<UILabel>().text = string.Format(tpText.GetComponent<UILabel>().text, friend.FriendlyMatchNeedTp);
            }

        } else if (type == Type.Other || type == Type.FriendEventMyDeck )  {    // フレンド以外のチーム
            LdbProfile friend = LDBManager.Instance.GetTable<LdbProfile>();

            // キーマンのスキルID
            int keymanSkillId = 0;
            // The keyman is found by the management id the caller passed, and its skill id is read
            // from the game player record, not from master data; without a match the id stays 0.
            foreach( LdbGame.GamePlayer player in friend.team_profile.players ) {
                if( player.player_mng_id == _keyman_mng_id ) {
                    keymanSkillId = player.skill_keyman_id;
                    break;
                }
            }

            // 控えのキーマンのスキルID
            int benchKeymanSkillId = 0;
            // The bench keyman comes from the profile's own bench_keyman_mng_id rather than from a
            // caller argument.
            foreach( LdbGame.GamePlayer player in friend.team_profile.bench_players ) {
                if( player.player_mng_id == friend.team_profile.bench_keyman_mng_id ) {
                    benchKeymanSkillId = player.skill_keyman_id;
                    break;
                }
            }

            // 攻撃力、守備力、使用コスト計算
            int offense = 0;
            int defense = 0;
            int benchOffense = 0;
            int benchDefense = 0;
            int cost = 0;
            int costMax = friend.team_profile.cost_max;

            foreach( LdbGame.GamePlayer player in friend.team_profile.players ) {
                offense += player.current.offense + player.bonus.offense;
                defense += player.current.defence + player.bonus.defence;

                // 留学選手の場合はパラメータ加算
                if( player.studied_param != null ) {
                    int lvRate = ( int )LdbGame.addStudiedRate( player.player_id );
                    foreach( LdbStudyAbroad.StudiedParam studyParam in player.studied_param ) {
                        offense += studyParam.bonus.offense_bonus * lvRate;
                        defense += studyParam.bonus.defence_bonus * lvRate;
                    }
                }

                PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get( player.player_id );
                if( playerAsset != null ) {
                    cost += playerAsset.formation_cost;
                }
            }

            foreach( LdbGame.GamePlayer player in friend.team_profile.bench_players ) {
                benchOffense += player.current.offense + player.bonus.offense;
                benchDefense += player.current.defence + player.bonus.defence;

                // 留学選手の場合はパラメータ加算
                if( player.studied_param != null ) {
                    int lvRate = ( int )LdbGame.addStudiedRate( player.player_id );
                    foreach( LdbStudyAbroad.StudiedParam studyParam in player.studied_param ) {
                        benchOffense += studyParam.bonus.offense_bonus * lvRate;
                        benchDefense += studyParam.bonus.defence_bonus * lvRate;
                    }
                }

                PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get( player.player_id );
                if( playerAsset != null ) {
                    cost += playerAsset.formation_cost;
                }

            }

            // Same halving and rounding as the Friend branch: a bench defense of 80 adds 40.
            offense += Mathf.RoundToInt(benchOffense * 0.5f);          // 控えの攻撃力を加算
            defense += Mathf.RoundToInt(benchDefense * 0.5f);          // 控えの守備力を加算

            // 監督分
            if( 0 < friend.team_profile.head_coach.player_mng_id ) {
                offense += friend.team_profile.head_coach.current.offense + friend.team_profile.head_coach.bonus.offense;      // 監督分の攻撃力を加算
                defense += friend.team_profile.head_coach.current.defence + friend.team_profile.head_coach.bonus.defence;       // 監督分の守備力を加算

                PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get( friend.team_profile.head_coach.player_id );
                if( playerAsset != null ) {
                    cost += playerAsset.formation_cost;      // 監督分のコストを加算
                }

            }

            // _keyman_mng_id is passed on here so the formation page can use it.
            Init( _type, friend.team_profile.team_name, friend.team_profile.level, friend.team_profile.league_class
                , _selectDeckId
                , keymanSkillId
                , benchKeymanSkillId
                , offense
                , defense
                , cost
                , costMax
                , friend.team_profile.emblem_id
                , _keyman_mng_id
                , _disp_tokkou_effect);

            // フレンド感動イベント中であればTOPへ戻るボタンを再登録に変更
            if (type == Type.FriendEventMyDeck)
            {
                // In the friend event this popup offers deck re-registration instead of closing or
                // matching.
                matchButtons.SetActive(false);
                closeButton.SetActive(false);
                reRegistButtons.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Writes labels and skill panels from the totals, then builds the page list. A skill id of 0
    /// or below hides that skill panel for good, because nothing in this popup turns it back on.
    /// </summary>
    private void Init( Type type, string team_name, int level, int league,int deckId, int keyman_skill_id, int bench_keyman_skill_id, int offense, int defense, int cost, int cost_max, int emblem_id, long _keyman_mng_id, bool _disp_tokkou_effect) {

        teamNameLabel.text = team_name;
        // UI_PDP_Utils.SetUILabelWidth is applied after the text is set, with 200 as the width
        // argument.
        levelLeagueLabel.text = "Lv."+level + "　リーグ：" + league;
        UI_PDP_Utils.SetUILabelWidth( levelLeagueLabel, 200 );

        // 使用デッキ(自分のフォーメーションのみ)
        if( type == Type.My ) {
            LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();

            // Indexes deck.decks directly by deckId; an empty name falls back to a number one
            // above deckId, so deck 0 is shown as deck 1.
            if( string.IsNullOrEmpty( deck.decks[deckId].deck_name ) ) {
                deckName.text = "使用デッキ : デッキ" + ( deckId + 1 ).ToString();
            } else {
                deckName.text = "使用デッキ : " + deck.decks[deckId].deck_name;
            }

            UI_PDP_Utils.SetUILabelWidth( deckName, 265 );
        }


        // キーマンスキル
        if( keyman_skill_id > 0 ) {
            LdbSkillMaster skill = LDBManager.Instance.GetTable<LdbSkillMaster>();
            SkillMaster.Data data = skill.GetSkill(keyman_skill_id);

            skillNameLabel.text = data.name;
            skillDescription.text = data.description;

            // 拡大率を適用した時にスキル名の横幅が352を超えていた場合は縮小する
            Vector3 scale = skillNameLabel.transform.localScale;
            // The drawn width is local x scale times relativeSize.x; if it is over 352, x scale is
            // multiplied by 352 over that width. For example, scale 1 and width 440 give a factor
            // of 0.8, so the text shrinks to 352 wide while its height is unchanged.
            if( 352f < scale.x * skillNameLabel.relativeSize.x ) {
                float addScale = 352f / (scale.x * skillNameLabel.relativeSize.x);
                scale.x = scale.x * addScale;
                skillNameLabel.transform.localScale = scale;
            }
            // 拡大率を適用した時にスキル説明の横幅が574を超えていた場合は縮小する
            scale = skillDescription.transform.localScale;
            if( 574f < scale.x * skillDescription.relativeSize.x ) {
                float addScale = 574f / (scale.x * skillDescription.relativeSize.x);
                scale.x = scale.x * addScale;
                skillDescription.transform.localScale = scale;
            }

            //アイコン
            string iconSpriteName = ( string )UI_skill_datas.get_skill_data( keyman_skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_SPRITE_NAME );

            // A skill with no icon sprite name has its icon turned off instead of showing a stale
            // or blank sprite.
            if( iconSpriteName != null ) {
                skillIcon.spriteName = iconSpriteName;
                skillIcon.MakePixelPerfect(); 
            } else {
                skillIcon.enabled=false;    
            }

        } else
            keymanSkill.SetActive( false );


        // 控えのキーマンスキル情報
        if( bench_keyman_skill_id > 0 ) {
            // The bench panel sets only name and description; the same shrink-to-fit rule applies,
            // with a 290 limit for the name.
            LdbSkillMaster skill = LDBManager.Instance.GetTable<LdbSkillMaster>();
            SkillMaster.Data data = skill.GetSkill(bench_keyman_skill_id);

            benchSkillNameLabel.text = data.name;
            benchSkillDescription.text = data.description;

            // 拡大率を適用した時にスキル名の横幅が290を超えていた場合は縮小する
            Vector3 scale = benchSkillNameLabel.transform.localScale;
            if( 290f < scale.x * benchSkillNameLabel.relativeSize.x ) {
                float addScale = 290f / (scale.x * benchSkillNameLabel.relativeSize.x);
                scale.x = scale.x * addScale;
                benchSkillNameLabel.transform.localScale = scale;
            }
            // 拡大率を適用した時にスキル説明の横幅が574を超えていた場合は縮小する
            scale = benchSkillDescription.transform.localScale;
            if( 574f < scale.x * benchSkillDescription.relativeSize.x ) {
                float addScale = 574f / (scale.x * benchSkillDescription.relativeSize.x);
                scale.x = scale.x * addScale;
                benchSkillDescription.transform.localScale = scale;
            }


        } else
            benchKeymanSkill.SetActive( false );

        // 攻撃力
        offenseLabel.text = offense.ToString();
        // 守備力
        defenseLabel.text = defense.ToString();
        // コスト
        costLabel.text = string.Format(costLabel.text, cost, cost_max);
        // エンブレム
        LoadABEmblem.Instance.CreateEmblem( emblem, emblem_id );

        // スクロールパネルの表示内容を追加
        contentsList.Clear();
        // The formation page is always created first and starts at index 0, so a popup always has
        // at least one page.
        contentsList.Add( NGUITools.AddChild( contentsRoot, formationContentsPrefab ) );
        contentsList[0].GetComponent<FormationContents>().Init( type, deckId ,_disp_tokkou_effect,_keyman_mng_id );
        // Restarts at the first page, since the list was just rebuilt.
        contentsIndex = 0;

        // 招聘四角形
        if( type == Type.My ) {
            // Extra pages are placed one screen width to the right so they are off screen until a
            // scroll brings them to x = 0.
            contentsList.Add( NGUITools.AddChild( contentsRoot, Resources.Load( "Prefabs/UI_Parts/Friend/HexagramContents" ) as GameObject ) );
            contentsList[contentsList.Count-1].transform.localPosition = new Vector3(UiConfig.SCREEN_WIDTH , -30f, 0f);

            // HCOスキル・テームカラー
            long selectHcoManageId = hco_select_TeamPanel.GetSelectHcoManageId( deckId );
            // The HCO page is added only when a selected HCO id is above 0 and it has at least one
            // skill or team colour; otherwise that page is skipped and later pages move up one
            // index.
            if( 0 < selectHcoManageId ){
                if( 0 < hco_select_TeamPanel.GetHcoSkillIds( selectHcoManageId ).Count
                    || 0 < hco_select_TeamPanel.GetHcoTeamColorIds( selectHcoManageId ).Count ){
                    contentsList.Add( NGUITools.AddChild( contentsRoot, Resources.Load( "Prefabs/UI_Parts/HcoSettings/HcoSkillAndTeamColorContents" ) as GameObject ) );
                    if ( null != contentsList[contentsList.Count - 1] ){
                        contentsList[contentsList.Count - 1].transform.localPosition = new UnityEngine.Vector3( UiConfig.SCREEN_WIDTH, 10.0f, 0f );
                        HcoSkillAndTeamColorContents contents = contentsList[contentsList.Count - 1].GetComponent<HcoSkillAndTeamColorContents>();
                        if ( null != contents ){
                            contents.Init( selectHcoManageId, hco_settings_banner_controller.TITLE.B, false );
                        }
                    }
                }
            }

            // 戦術スキル
            LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
            LdbDeck.Deck deckData = deck.GetDeck(deckId);
            bool isTacticalSkillEnable = false;
            // The tactical page is needed when at least one tactical skill id is above 0; an empty
            // array adds no page.
            for ( int i = 0 ; i < deckData.tactikal_skill_ids.Length ; i++ ) {
                if ( 0 < deckData.tactikal_skill_ids[i] ) {
                    isTacticalSkillEnable = true;
                }
            }
            if ( isTacticalSkillEnable == true ) {
                contentsList.Add( NGUITools.AddChild( contentsRoot, Resources.Load( "Prefabs/UI_Parts/TacticalSkillContents" ) as GameObject ) );
                contentsList[contentsList.Count - 1].transform.localPosition = new UnityEngine.Vector3( UiConfig.SCREEN_WIDTH, 10.0f, 0f);
                contentsList[contentsList.Count - 1].GetComponent<TacticalSkillContents>().SetDeckId(deckId);
                // Recorded so that swipe input is sent to this page's drag panels only while it is
                // the visible page.
                tacticalSkillContentsIndex = contentsList.Count-1;
                if ( null != contentsList[contentsList.Count -1 ] ) {
                    UIDragPanelContents[] components = contentsList[contentsList.Count-1].GetComponentsInChildren<UIDragPanelContents>();
                    foreach ( UIDragPanelContents component in components ) {
                        // The Contains check stops a child from being added twice, which would
                        // send each swipe event to it twice.
                        if ( drag_contents_list.Contains( component.gameObject ) == false ) {
                            drag_contents_list.Add( component.gameObject );
                        }
                    }
                }
            }
        }
        // インディケーターの初期化
        if ( null != indicator){
            // With one page there is nothing to page through, so the indicator is hidden;
            // otherwise it is set to the page count with page 0 current.
            if ( 1 < contentsList.Count ){
                indicator.gameObject.SetActive( true );
                indicator.Init( contentsList.Count, 0 );
            } else {
                indicator.gameObject.SetActive( false );
            }
        }
    }
    /// <summary>
    /// Hides every page except the visible one before calling the base close handling, then calls
    /// on_close once.
    /// </summary>
    protected override void TouchButton() {
        if (isScrolling) {
            return;
        }

        // 他のコンテンツを非表示
        for (int i = 0; i < contentsList.Count; i++) {
            // The null check skips pages whose objects are gone.
            if (null != contentsList[i] && contentsIndex != i) {
                contentsList[i].SetActive(false);
            }
        }

        base.TouchButton();
        // on_close is cleared after the call so a second close cannot invoke it again.
        if (on_close != null) {
            on_close();
            on_close = null;
        }
    }

    /// <summary>
    /// Also returns while IsClosing is set, so a second tap during closing does not call Close or
    /// the callback again.
    /// </summary>
    private void TouchReRegistDeckButton() {
        if (isScrolling) {
            return;
        }

        if (IsClosing)
        {
            return;
        }

        // 他のコンテンツを非表示
        for (int i = 0; i < contentsList.Count; i++)
        {
            if (null != contentsList[i] && contentsIndex != i)
            {
                contentsList[i].SetActive(false);
            }
        }

        // The popup is closed before the re-register callback runs.
        this.Close();
        if (on_touch_reregist_deck != null)
        {
            on_touch_reregist_deck();
            on_touch_reregist_deck = null;
        }
    }

    /// <summary>
    /// Starts a friendly match with the friend shown, or opens a TP recovery popup when TP is
    /// short; it returns early while scrolling or while a sequence change is running.
    /// </summary>
    protected void TouchMatchButton()
    {
        if (isScrolling)
        {
            return;
        }
        // A second tap during a screen change does nothing.
        if (SequenceManager.Instance.IsChanging())
        {
            return;    // 遷移中の時は何もしない
        }

        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        LdbGame game = LDBManager.Instance.GetTable<LdbGame>();
        LdbFriend friend = LDBManager.Instance.GetTable<LdbFriend>();
        // 他のコンテンツを非表示
        for (int i = 0; i < contentsList.Count; i++)
        {
            if (null != contentsList[i] && contentsIndex != i)
            {
                contentsList[i].SetActive(false);
            }
        }

        // TPが足りなければTP補充ポップアップ表示
        if (user.GetCurrentTp() < friend.FriendlyMatchNeedTp)
        {
            // 所持TPﾄﾞﾘﾝｸ数
            int drink = user.Recovery_bottle;
            // 所持GBポーション数
            int potion = user.Golden_ball;
            // 各TP補充ポップアップ
            GameObject goPopup = null;

            // Recovery order: a TP drink popup if any drinks are held, else a GB potion popup if
            // any potions are held, else a popup offering the GB shop. Each one opens on top of
            // this popup and targets this object.
            if (drink > 0)
            {
                // TPﾄﾞﾘﾝｸ補充ポップアップ(ステージセレ用)
                goPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_TP_recovery_by_item_in_stageselect", new Vector3(0.0f, 0.0f, -64f), this);
                goPopup.GetComponent<ui_popup_TP_recovery_by_item>().target = base.gameObject;
            }
            else if (potion > 0)
            {
                // TPﾄﾞﾘﾝｸ不足ならGBでTP補充可能かどうか確認するpop-up(ステージセレ用)
                goPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_TP_recovery_by_GB_in_stageselect", new Vector3(0.0f, 0.0f, -64f), this);
                goPopup.GetComponent<ui_popup_TP_recovery_by_GB>().target = base.gameObject;
            }
            else
            {
                // GBの所持数が無い場合のポップアップ(ステージセレ用)
                goPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_lack_of_GB_in_stageselect", new Vector3(0.0f, 0.0f, -64f), this);
                goPopup.GetComponent<YesNoButtonPopup>().target = base.gameObject;
                // GoToGBShop is named as the yes handler on the popup's target, which is this
                // object.
                goPopup.GetComponent<YesNoButtonPopup>().yesFunctionName = "GoToGBShop";
            }
            return;
        }

        // 対戦に必要な情報をセットアップ
        game.SetupFriendlyMatch(friend.friend_detail.user_id);

        // レンタル予約情報をリセット
        LDBManager.Instance.GetTable<LdbUser>().Rental_user_id = -1;
        // The three rental fields are reset to -1 before moving to the pre-game confirm screen.
        LDBManager.Instance.GetTable<LdbUser>().Rental_player_mng_id = -1;
        LDBManager.Instance.GetTable<LdbUser>().Rental_player_mst_id = -1;

        // 試合前確認画面への遷移を行う
        seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.DEFAULT;
        // The confirm screen is opened in its default mode, and then the base button handling
        // runs.
        ChangeSequence( "ui_pre_game_confirm", false );

        base.TouchButton();
    }

    /// <summary>
    /// Opened from the lack-of-GB popup's yes button.
    /// </summary>
    private void GoToGBShop()
    {
        // GBﾎﾟｰｼｮﾝ販売画面に遷移(前画面がステージセレ用)
        ChangeSequence("ui_shop_GB", false);
    }

    /// <summary>
    /// Slides the visible page off to the left and brings the next page in from the right, moving
    /// forward through the list with wraparound.
    /// </summary>
    private void ScrollToLeft() {
        if (isScrolling) {
            return;
        }

        isScrolling = true;
        leftCursor.GetComponent<UIButton>().isEnabled = false;
        rightCursor.GetComponent<UIButton>().isEnabled = false;

        // Wraps past the last page: with 3 pages and contentsIndex 2, nextIndex is 0.
        int nextIndex = (contentsIndex + 1) % contentsList.Count;
        contentsList[nextIndex].transform.localPosition = new Vector3(UiConfig.SCREEN_WIDTH, contentsList[nextIndex].transform.localPosition.y, contentsList[nextIndex].transform.localPosition.z);
        iTween.MoveTo(contentsList[contentsIndex], iTween.Hash("time", 0.5f, "x", -UiConfig.SCREEN_WIDTH, "islocal", true));
        // Both tweens last 0.5 seconds, but only the incoming page's tween has a completion
        // callback, so the finish handler runs once for each scroll.
        iTween.MoveTo(contentsList[nextIndex], iTween.Hash("time", 0.5f, "x", 0, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "OnScrollFinishLeft"));

    }

    /// <summary>
    /// Mirror of ScrollToLeft: the visible page leaves to the right and the previous page comes in
    /// from the left.
    /// </summary>
    private void ScrollToRight() {
        if (isScrolling) {
            return;
        }
 
        isScrolling = true;
        leftCursor.GetComponent<UIButton>().isEnabled = false;
        rightCursor.GetComponent<UIButton>().isEnabled = false;

        int nextIndex = contentsIndex - 1;
        // Wraps below zero: with 3 pages and contentsIndex 0, nextIndex is 2.
        nextIndex = (0 <= nextIndex) ? nextIndex : contentsList.Count - 1;
        contentsList[nextIndex].transform.localPosition = new Vector3(-UiConfig.SCREEN_WIDTH, contentsList[nextIndex].transform.localPosition.y, contentsList[nextIndex].transform.localPosition.z);
        iTween.MoveTo(contentsList[contentsIndex], iTween.Hash("time", 0.5f, "x", UiConfig.SCREEN_WIDTH, "islocal", true));
        iTween.MoveTo(contentsList[nextIndex], iTween.Hash("time", 0.5f, "x", 0, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "OnScrollFinishRight"));
    }

    private void OnScrollFinishLeft() {
        // Uses the same formula as ScrollToLeft, so contentsIndex ends on the page that was moved
        // to x = 0.
        contentsIndex = (contentsIndex + 1) % contentsList.Count;
        OnScrollFinish();
    }


    private void OnScrollFinishRight() {
        contentsIndex--;
        // From 0 this wraps to the last index, matching the page ScrollToRight brought in.
        contentsIndex = (0 <= contentsIndex) ? contentsIndex : contentsList.Count - 1;
        OnScrollFinish();
    }

    /// <summary>
    /// Called from both finish callbacks; updates the indicator to the new index, then turns the
    /// cursors back on and clears isScrolling, which releases every guard.
    /// </summary>
    private void OnScrollFinish() {
        if ( null != indicator ){
            indicator.PageChange(contentsIndex);
        }
        leftCursor.GetComponent<UIButton>().isEnabled = true;
        rightCursor.GetComponent<UIButton>().isEnabled = true;
        isScrolling = false;
    }

    /// <summary>
    /// Forwards swipe-area drags to the tactical page's drag panels only while that page is
    /// visible; on any other page the swipe is not forwarded.
    /// </summary>
    private void onDragAtSwipeCollider( Vector2 delta ) {
        if( tacticalSkillContentsIndex == contentsIndex && null != drag_contents_list ) {
            foreach( GameObject go in drag_contents_list ) {
                go.SendMessage( "OnDrag", delta );
            }
        }
    }

    /// <summary>
    /// Forwards press and release the same way, so the drag panels see the start and end of each
    /// touch.
    /// </summary>
    private void onPressAtSwipeCollider( bool isPressed ) {
        if( tacticalSkillContentsIndex == contentsIndex && null != drag_contents_list ) {
            foreach( GameObject go in drag_contents_list ) {
                go.SendMessage( "OnPress", isPressed );
            }
        }
    }

    /// <summary>
    /// Forwards scroll deltas to the same panels under the same visible-page condition.
    /// </summary>
    private void onScrollAtSwipeCollider( Vector2 delta ) {
        if( tacticalSkillContentsIndex == contentsIndex && null != drag_contents_list ) {
            foreach( GameObject go in drag_contents_list ) {
                go.SendMessage( "OnScroll", delta );
            }
        }
    }
}
