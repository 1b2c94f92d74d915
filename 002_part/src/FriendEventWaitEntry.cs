/*
 * Drives the waiting screen for a friend event the user has entered. It shows the event's name,
 * weather, free slots, a countdown to the entry deadline and one banner per member. Awake caches
 * the scroll panel's starting layout, and Init must then be called with the owning top sequence.
 * Init runs _refresh once from cached data, and later refreshes fetch fresh data from the server
 * first. Every handler checks the shared is_pushable_button flag, so only one action or popup runs
 * at a time. Each refresh ends either by opening a popup that ends the entry period, or by
 * restarting the once-a-second CountDown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the entry-wait view. Its state lives in the cached tables, the current event snapshot,
/// the open popups and the is_pushable_button gate.
/// </summary>
public class FriendEventWaitEntry : MonoBehaviour
{
  // ------------------------------------ Private/Protected

  // -------------------------------------------------- MonoBehavior

  private void Awake()
  {
    // The tables are looked up once here and reused by every refresh and every countdown tick, so
    // Awake must run before Init.
    this.ldb_friend_event = LDBManager.Instance.GetTable<LdbFriendEvent> ();
    this.ldb_user = LDBManager.Instance.GetTable<LdbUser> ();
    var scroll_panel = this.transform.Find ("ScrollPanel").gameObject.GetComponent<UIPanel> ();
    // Captures the scroll panel's clip range and the scroll bar's transforms as they were built,
    // so _refresh(true) can put the list back to this state after reloading.
    this.default_cpRange = scroll_panel.clipRange;
    this.default_cp_scrollPanel_localPosition = scroll_panel.transform.localPosition;
    var scrollBar = scroll_panel.transform.parent.Find ("ScrollBar").gameObject.GetComponent<UIScrollBar> ();
    this.default_cp_scrollBar_bg_localScale = scrollBar.background.transform.localScale;
    this.default_cp_scrollBar_bg_localPosition = scrollBar.background.transform.localPosition;
    this.default_cp_scrollBar_fg_localScale = scrollBar.foreground.transform.localScale;
    this.default_cp_scrollBar_fg_localPosition = scrollBar.foreground.transform.localPosition;
    this.default_cp_scrollBar_localPosition = scrollBar.transform.localPosition;
  }

  private void OnDestroy()
  {
    // Closes any connecting or waiting popup still open, so no popup outlives the screen when it
    // is destroyed in the middle of a request.
    if ( this.connectingPopup != null )
    {
      this.connectingPopup.GetComponent<SeqPopup> ().Close ();
      this.connectingPopup = null;
    }
    if ( this.waitingPopup != null )
    {
      this.waitingPopup.GetComponent<ui_popup_waiting> ().Close ();
      this.waitingPopup = null;
    }
    // Stops the countdown by its string name. This works only because CountDown is started by
    // name, so both calls must keep using the same string.
    this.StopCoroutine ( "CountDown" );
  }

  // -------------------------------------------------- public

  public void Init(ui_friend_event_top parent)
  {
    // Uses the event snapshot already held by the table and does not fetch, so the first draw
    // needs no connection.
    this.parent_seq = parent;
    this.entried_event = this.ldb_friend_event.entried_event;
    this.StartCoroutine ( this._refresh (false) );
  }

  // -------------------------------------------------- private

  private IEnumerator _refresh( bool with_get_info )
  {
    // Disables every handler until this refresh decides whether input is allowed again. On the
    // paths that end in a popup it stays false until that popup's callback.
    this.is_pushable_button = false;

    if ( with_get_info )
    {
      if ( this.connectingPopup == null )
      {
        this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_connecting", new Vector3 ( 0f, 0f, -30f ), this.parent_seq );
      }
      var is_finished = false;
      // The request finishes through its callback. The loop polls the local flag once per frame,
      // and the connecting popup covers the screen while it waits.
      this.ldb_friend_event.GetEntriedEventInfo ( this.ldb_friend_event.info.entried_event_id, () => { is_finished = true; } );
      while ( !is_finished )
      {
        yield return null;
      }
      this.entried_event = this.ldb_friend_event.entried_event;

      var scroll_panel = this.transform.Find ("ScrollPanel").gameObject.GetComponent<UIPanel> ();
      // Resets the scroll position, clip and scroll bar to the values cached in Awake, because the
      // member list is about to be rebuilt and may change length.
      scroll_panel.clipRange = this.default_cpRange;
      scroll_panel.transform.localPosition = this.default_cp_scrollPanel_localPosition;
      var scrollBar = scroll_panel.transform.parent.Find ("ScrollBar").gameObject.GetComponent<UIScrollBar> ();
      scrollBar.background.transform.localScale = this.default_cp_scrollBar_bg_localScale;
      scrollBar.background.transform.localPosition = this.default_cp_scrollBar_bg_localPosition;
      scrollBar.foreground.transform.localScale = this.default_cp_scrollBar_fg_localScale;
      scrollBar.foreground.transform.localPosition = this.default_cp_scrollBar_fg_localPosition;
      scrollBar.transform.localPosition = this.default_cp_scrollBar_localPosition;
      // Clears repositionClipping on the draggable panel after the manual reset.
      scroll_panel.gameObject.GetComponent<UIDraggablePanel> ().repositionClipping = false;

      if ( this.connectingPopup != null )
      {
        this.connectingPopup.GetComponent<SeqPopup> ().Close ();
        this.connectingPopup = null;
      }
    }
    
    // ホストかどうか
    this.is_host = false;
    var ll = LDBManager.Instance.GetTable<LdbLogin> ();
    var my_user_id = ll.User_id;
    // Finds the logged-in user among the members and stops at the first match. If no member
    // matches, is_host stays false and my_info keeps its earlier value, which is null on the first
    // run.
    foreach ( var member in this.entried_event.members )
    {
      if ( member.user_id == my_user_id )
      {
        this.my_info = member;
        this.is_host = ( member.role == LdbFriendEvent.MEMBER.ROLE.ORGANIZER );
        break;
      }
    }


    // 各種テキスト
    this.StartCoroutine ( this.parent_seq.LoadBanner ( this.ldb_friend_event.info.entry_banner_id, this.banner_parent ) );
    this.label_event_name.text = this.entried_event.event_name;
    this.SetEntryRemainTime ();

    // 天候
    var ldb_weather = LDBManager.Instance.GetTable<LdbWeather> ();
    var weather_group_id = ldb_weather.GetWeatherGroupId ( this.entried_event.rule.rule_weather_id );
    var go = NGUITools.AddChild ( this.weather_info_parent, this.weather_info_prefab );
    var wpi = go.GetComponent<WeatherProbInfo> ();
    wpi.Init ( weather_group_id, -1.0f, LdbWeather.GameWindow.DEFAULT );

    // 残り参加可能数
    this.label_remain_player.text = string.Format ( "あと{0}人参加可能！", ( this.entried_event.rule.rule_user_max - this.entried_event.entried_user_count ) );

    // デッキ選択＆エントリー締め切りボタンの表示切り替え
    if ( this.is_host )
    {
      // Only the organizer sees the entry-close button. The member list moves down to y = -130 to
      // make room for it, or sits at y = -50 without it.
      this.entry_close_button.SetActive ( true );
      var pos = this.member_banner_parent.transform.localPosition;
      pos.y = -130f;
      this.member_banner_parent.transform.localPosition = pos;
    }
    else
    {
      this.entry_close_button.SetActive ( false );
      var pos = this.member_banner_parent.transform.localPosition;
      pos.y = -50f;
      this.member_banner_parent.transform.localPosition = pos;
    }

    // 参加ユーザーリスト更新
    if ( 0 < this.member_banner_parent.transform.childCount )
    {
      foreach ( Transform child in this.member_banner_parent.transform )
      {
        // Destroy takes effect only at the end of the frame. The yield below lets the old banners
        // disappear before the grid repositions, so they are not counted in the layout.
        Destroy ( child.gameObject );
      }
      yield return null;
    }
    var banner_count = 0;
    for ( var i = 0; i < this.entried_event.members.Count; ++i )
    {
      go = NGUITools.AddChild ( this.member_banner_parent, this.member_banner_prefab );
      // Each banner gets the three click handlers, and they all pass through the
      // is_pushable_button gate.
      go.GetComponent<FriendEventEntryUserBanner> ().Init ( this.entried_event.event_id, this.entried_event.members [ i ], OnClickPlayerIcon, OnClickDetailButton, OnClickDeckButton );
      ++banner_count;
    }
    this.member_banner_parent.GetComponent<UIGrid> ().Reposition ();
    // Waits one frame after Reposition, so the widget bounds measured next reflect the new grid
    // layout.
    yield return null;

    var bounds = NGUIMath.CalculateRelativeWidgetBounds ( this.collider.transform );
    // Fits the touch collider to the laid-out content: screen width across, and the widgets'
    // measured height, centered on their vertical center.
    this.collider.center = new Vector3 ( 0f, bounds.center.y, 0f );
    this.collider.size = new Vector3 ( UiConfig.SCREEN_WIDTH, bounds.size.y, 0f );

    // The entry period counts as over when the term has passed or the event status is anything
    // other than 1. Both branches end with a popup that leads back to the event top, and neither
    // starts the countdown.
    if ( this.entried_event.IsEntryTermOver () || this.ldb_friend_event.EventStatus != 1 )
    {
      // Two or more members move the event to the match period. A single member, who is the user,
      // is treated the same as having no participants.
      if ( 1 < this.entried_event.members.Count )
      {
        // 複数参加者 --> 試合期間へ
        var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_message", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
        popup.GetComponent<ui_popup_message> ().SetTitle ( "フレンド選手権", false );
        popup.GetComponent<ui_popup_message> ().SetMessage ( "エントリー期間が終了しました！\nフレンド選手権TOPから試合を行ってください。" );
        popup.GetComponent<OneButtonPopup> ().onTouchButton = this.ReturnEventTop;
        popup.GetComponent<ResizePopup> ().SizeToFit ();
      }
      else
      {
        // 入場者 0人 --> 次進行へ
        var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_message", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
        popup.GetComponent<ui_popup_message> ().SetTitle ( "フレンド選手権", false );
        popup.GetComponent<ui_popup_message> ().SetMessage ( "参加ユーザーが0人だったため、\n試合期間へ進めませんでした。\n\n再度フレンド選手権TOPより\nイベントを主催いただくか、\n他のイベントへ参加をお願いいたします。");
        popup.GetComponent<OneButtonPopup> ().onTouchButton = this.ReturnEventTop;
        popup.GetComponent<ResizePopup> ().SizeToFit ();
      }
      yield break;
    }
    else if ( 0 < this.entried_event.temp_user_count )
    {
      // 開催サーバーリクエスト処理者がいる
      // エントリー期間を待機期間に含めて入力不可に
      var nowDate = LDBManager.Instance.GetTable<LdbUser> ().GetNow ();
      // This check only matters while some users are still in preparation. If the entry deadline
      // has passed but the preparation deadline has not, input stays blocked behind a popup until
      // the user closes it.
      if ( this.entried_event.temp_end_date > nowDate && this.entried_event.entry_end_date < nowDate )
      {
        var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_message", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
        popup.GetComponent<ui_popup_message> ().SetTitle ( "フレンド選手権", false );
        popup.GetComponent<ui_popup_message> ().SetMessage ( "エントリー期間が終了しましたが\n他のユーザーが準備中です。\nしばらくお待ちください。" );
        popup.GetComponent<OneButtonPopup> ().onTouchButton = this.OnClosePopup;
        popup.GetComponent<ResizePopup> ().SizeToFit ();
        // 準備が進んだか確認するためににエントリー期間を延長しておく
        this.entried_event.entry_end_date = this.entried_event.temp_end_date; 
      }
      else
      {
        this.is_pushable_button = true;
      }
    }
    else
    {
      this.is_pushable_button = true;
    }

    // Started by string name so OnDestroy and TouchRefreshButton can stop it by that same name.
    this.StartCoroutine ( "CountDown" );
  }

  /// <summary>
  /// Updates the remaining-time label once per second. When the deadline has passed, no sequence
  /// change is under way and input is enabled, it triggers one refresh and ends. Otherwise it keeps
  /// ticking and retries on the next second.
  /// </summary>
  private IEnumerator CountDown()
  {
    while(true)
    {
      yield return new WaitForSeconds ( 1f );
      var b = this.SetEntryRemainTime ();
      if ( b && !SequenceManager.Instance.IsChanging() &&  this.is_pushable_button )
      {
        this.TouchRefreshButton ();
        break;
      }
    }
  }


  private bool SetEntryRemainTime()
  {
    var ret = false;
    // Uses the server-adjusted now from the user table. A negative remainder is clamped to zero,
    // and the method returns true to signal that the deadline has passed.
    var time = this.entried_event.entry_end_date - this.ldb_user.GetNow();
    if ( time < System.TimeSpan.Zero )
    {
      time = System.TimeSpan.Zero;
      ret = true;
    }
    var hour = ( int ) time.TotalHours;
    // Hours come from TotalHours, so they may go past 24, and the display caps them at 99. For
    // example, 1 day 2 h 3 min 4 s shows "26:03:04", and 120 h shows "99" with the real minutes
    // and seconds.
    this.label_remain_time.text = string.Format ( "エントリー受付終了まで {0}:{1}:{2}", ( hour <= 99 ) ? hour.ToString() : "99", time.Minutes.ToString("D2"), time.Seconds.ToString("D2") );
    return ret;
  }


  private void TouchRefreshButton()
  {
    if ( SequenceManager.Instance.IsChanging () || !this.is_pushable_button ) return;
    // Stops the running countdown first so that two of them never tick at once. The refresh
    // started here restarts it if the event is still open.
    this.StopCoroutine ( "CountDown" );
    this.StartCoroutine( this._refresh ( true ) );
  }


  private void OnClickDeckButton()
  {
    if ( SequenceManager.Instance.IsChanging () || !this.is_pushable_button ) return;
    this.StartCoroutine ( this.waitGetMyTeamRegistedProfile () );
  }


  /// <summary>
  /// Fetches the user's own registered team profile for this event, with index 0, and shows it in
  /// the friend-profile popup. Input comes back through the popup's close callback, or straight
  /// away if the popup could not be opened.
  /// </summary>
  private IEnumerator waitGetMyTeamRegistedProfile()
  {
    this.is_pushable_button = false;
    if ( this.waitingPopup == null )
    {
      this.waitingPopup = ui_popup_waiting.Open ( new Vector3 ( 0f, 0f, -30f ) );
    }

    // プロフィール取得
    var is_finished = false;
    var ldb_prof = LDBManager.Instance.GetTable<LdbProfile> ();
    // Reads my_info, which is set during _refresh. It stays null if the user was not found among
    // the members.
    ldb_prof.GetTeamProfileFriendEvent ( this.entried_event.event_id, 0, my_info.user_id, () => { is_finished = true; } );
    while ( !is_finished )
    {
      yield return null;
    }

    if ( this.waitingPopup != null )
    {
      this.waitingPopup.GetComponent<ui_popup_waiting> ().Close ();
      this.waitingPopup = null;
    }

    var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_friend_profile", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
    if ( null != popup )
    {
      popup.GetComponent<ui_popup_team_profile> ().Init ( ui_popup_team_profile.Type.FriendEventMyDeck, 0, this.my_info.keyman_mng_id, false, this.OnClickReRegistDeck, () => { this.is_pushable_button = true; } );
    }
    else
    {
      this.is_pushable_button = true;
    }
  }


  /// <summary>
  /// Sets the static request type before changing sequence, so the pre-game confirm screen knows it
  /// is re-registering a friend-event deck. Input is left disabled because the screen is being
  /// left.
  /// </summary>
  private void OnClickReRegistDeck()
  {
    if ( SequenceManager.Instance.IsChanging () ) return;
    this.is_pushable_button = false;

    seq_pre_game_confirm.request_type = seq_pre_game_confirm.TYPE.FRIEND_EVENT_DECK_REREGIST;
    this.parent_seq.ChangeSequence ( "ui_pre_game_confirm", false, true );
  }


  private void OnClickDetailButton(int user_id)
  {
    if ( SequenceManager.Instance.IsChanging () || !this.is_pushable_button ) return;
    this.StartCoroutine ( this.waitGetManagerProfile ( user_id ) );
  }

  
  /// <summary>
  /// Loads a member's manager profile. It either shows a viewing-restriction popup or moves to the
  /// profile screen, and it re-enables input in both cases.
  /// </summary>
  private IEnumerator waitGetManagerProfile( int user_id )
  {
    this.is_pushable_button = false;
    if ( this.waitingPopup == null )
    {
      this.waitingPopup = ui_popup_waiting.Open ( new Vector3 ( 0f, 0f, -30f ) );
    }

    var is_finished = false;
    var ldb_manager = LDBManager.Instance.GetTable<LdbFriend> ();
    // The completion callback is set on the table before the request is sent, so a fast reply
    // cannot be missed.
    ldb_manager.onGetManagerProfileFinish = () => { is_finished = true; };
    ldb_manager.GetManagerProfile ( user_id );
    while ( !is_finished )
    {
      yield return null;
    }

    if ( this.waitingPopup != null )
    {
      this.waitingPopup.GetComponent<ui_popup_waiting> ().Close ();
      this.waitingPopup = null;
    }

    // A profile that is not browsable only gets a message popup. For a browsable profile, the
    // static tab and target user id are set before changing sequence, so the next screen can read
    // them.
    if ( !ldb_manager.manager_profile.browsable )
    {
      var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_message", new Vector3 ( 0f, 0f, -15f ), this.parent_seq );
      popup.GetComponent<ui_popup_message> ().SetTitle ( "閲覧制限", false );
      popup.GetComponent<ui_popup_message> ().message.text = "ユーザーの設定により、\n監督プロフィールを閲覧できなくなっております。";
      popup.GetComponent<ResizePopup> ().SizeToFit ();
    }
    else
    {
      ui_league_top2.currentTab = ui_league_top2.TabType.Competition;
      seq_manager_profile.TargetUserId = user_id;
      this.parent_seq.ChangeSequence ( "ui_manager_profile", false, true );
    }

    this.is_pushable_button = true;
  }


  private void OnClickPlayerIcon(int event_id, int user_is, long player_mng_id, int match_index)
  {
    if ( SequenceManager.Instance.IsChanging () || !this.is_pushable_button ) return;
    this.StartCoroutine ( this.on_click_player_icon ( event_id, user_is, player_mng_id, match_index ));
  }

  /// <summary>
  /// Fetches one member's player profile for this event and match index, and converts it into the
  /// player-detail popup's parameters.
  /// </summary>
  private IEnumerator on_click_player_icon(int event_id, int user_is, long player_mng_id, int match_index )
  {
    this.is_pushable_button = false;
    if ( this.waitingPopup == null )
    {
      this.waitingPopup = ui_popup_waiting.Open ( new Vector3 ( 0f, 0f, -30f ) );
    }

    var is_finished = false;
    var ldb_prof = LDBManager.Instance.GetTable<LdbProfile> ();
    ldb_prof.GetPlayerProfileFriendEvent ( event_id, match_index, user_is, player_mng_id, () => { is_finished = true; } );
    while( !is_finished )
    {
      yield return null;
    }

    if ( this.waitingPopup != null )
    {
      this.waitingPopup.GetComponent<ui_popup_waiting> ().Close ();
      this.waitingPopup = null;
    }

    var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_player_detail", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
    if ( null != popup )
    {
      var pp = ldb_prof.player_profile;
      var param = new seq_player_detail_popup.PARAM ();
      param.master_id = pp.player_id;
      param.level = pp.level;
      param.skill_id_1 = pp.skill_id_1;
      param.skill_id_2 = pp.skill_id_2;
      param.skill_id_3 = pp.skill_id_3;
      param.skill_id_4 = pp.skill_id_4;
      param.skill_lv_1 = pp.skill_level_1;
      param.skill_lv_2 = pp.skill_level_2;
      param.skill_lv_3 = pp.skill_level_3;
      param.skill_lv_4 = pp.skill_level_4;
      param.param_current = pp.current;
      param.param_bonus = pp.bonus;
      param.skill_coach = -1; // 非使用
      // Passes an empty team-color array and sets costup to zero on both the current and bonus
      // parameter sets before handing them to the popup.
      param.team_color = new LdbMyPlayer.TeamColor [ 0 ];
      param.param_current.costup = 0;
      param.param_bonus.costup = 0;
      param.param_study_bonus = pp.studied_param;
      popup.GetComponent<seq_player_detail_popup> ().Init ( param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10f );
    }
    // Input is re-enabled as soon as the popup is open, whether or not it opened successfully.
    this.is_pushable_button = true;
  }

  /// <summary>
  /// Host only. Asks for confirmation before ending the entry period, and keeps input blocked until
  /// one of the two buttons is pressed.
  /// </summary>
  private void TouchEntryCloseButton()
  {
    if ( SequenceManager.Instance.IsChanging () || !this.is_pushable_button ) return;
    if ( !this.is_host ) return;
    this.is_pushable_button = false;

    var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_confirm_2text", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
    popup.GetComponent<ui_popup_confirm> ().message.text = "エントリー期間を終了して、\n試合期間へ進んでよろしいですか？";
    popup.GetComponent<ui_popup_confirm_2text> ().message2.text = "※エントリー期間を終了すると、\n以降他ユーザーのエントリーは受け付けません。";
    popup.GetComponent<ui_popup_confirm_2text> ().SetFontSizeText2( 20, 20 );
    // The yes/no popup is told to call methods on this object by their string names. Renaming
    // OnConfirmEntryClose or OnClosePopup would break the buttons without any compile error.
    popup.GetComponent<YesNoButtonPopup> ().target = this.gameObject;
    popup.GetComponent<YesNoButtonPopup> ().yesFunctionName = "OnConfirmEntryClose";
    popup.GetComponent<YesNoButtonPopup> ().noFunctionName = "OnClosePopup";
    popup.GetComponent<ResizePopup> ().SizeToFit ();
  }

  private void OnConfirmEntryClose()
  {
    this.StartCoroutine ( this._entry_close () );
  }

  private IEnumerator _entry_close()
  {
    if ( this.connectingPopup == null )
    {
      this.connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_connecting", new Vector3 ( 0f, 0f, -30f ), this.parent_seq );
    }
    // int.MaxValue marks "no reply yet". The loop runs until the callback stores the server's
    // result code.
    var error = int.MaxValue;
    this.ldb_friend_event.CloseEntry ( ( e ) => { error = e; } );
    while(error == int.MaxValue )
    {
      yield return null;
    }
    if ( this.connectingPopup != null )
    {
      this.connectingPopup.GetComponent<SeqPopup> ().Close ();
      this.connectingPopup = null;
    }

    // Code 1 means preparing users blocked the switch to the match period, and -1 means the switch
    // could not be made. Both only re-enable input when their popup closes.
    if ( error == 1 )
    {
      // 成功はしてるが準備中のユーザーがいたため、試合期間へ移行できなかった
      var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_message", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
      popup.GetComponent<ui_popup_message> ().SetTitle ( "フレンド選手権", false );
      popup.GetComponent<ui_popup_message> ().SetMessage ( "準備中のユーザーがいたため、\n試合期間へ進めません。\n少々お待ちください。" );
      popup.GetComponent<OneButtonPopup> ().onTouchButton = OnClosePopup;
      popup.GetComponent<ResizePopup> ().SizeToFit ();
    }
    else if ( error == 2 )
    {
      // 成功はしてるが入場者が0人だったため、試合期間へ移行できなかった
      var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_message", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
      popup.GetComponent<ui_popup_message> ().SetTitle ( "フレンド選手権", false );
      popup.GetComponent<ui_popup_message> ().SetMessage ( "参加ユーザーが0人だったため、\n試合期間へ進めませんでした。\n\n再度フレンド選手権TOPより\nイベントを主催いただくか、\n他のイベントへ参加をお願いいたします。" );
      popup.GetComponent<OneButtonPopup> ().onTouchButton = this.ReturnEventTop;
      popup.GetComponent<ResizePopup> ().SizeToFit ();
    }
    else if( error == -1 )
    {
      // 主催受付サーバーがすでに更新されている
      var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_message", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
      popup.GetComponent<ui_popup_message> ().SetMessage ( "試合期間へ進むことができませんでした。" );
      popup.GetComponent<OneButtonPopup> ().onTouchButton = OnClosePopup;
      popup.GetComponent<ResizePopup> ().SizeToFit ();
    }
    else if ( error == 0 )
    {
      // 試合期間へ
      var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_message", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
      popup.GetComponent<ui_popup_message> ().SetTitle ( "フレンド選手権", false );
      popup.GetComponent<ui_popup_message> ().SetMessage ( "エントリー期間が終了しました！\nフレンド選手権TOPから試合を行ってください。" );
      popup.GetComponent<OneButtonPopup> ().onTouchButton = this.ReturnEventTop;
      popup.GetComponent<ResizePopup> ().SizeToFit ();
    }
    else
    {
      // Any other result code shows no popup and simply makes the screen usable again.
      this.is_pushable_button = true;
    }
  }

  /// <summary>
  /// Shared close callback that gives input back after an informational or confirm popup.
  /// </summary>
  private void OnClosePopup()
  {
    this.is_pushable_button = true;
  }

  
  private void TouchRuleButton()
  {
    if ( SequenceManager.Instance.IsChanging () || !this.is_pushable_button ) return;
    this.is_pushable_button = false;

    var popup = SequenceManager.Instance.OpenPopupFromSeqBase ( "ui_popup_friendevent_selection_settings", new Vector3 ( 0f, 0f, -10f ), this.parent_seq );
    var message = popup.GetComponent<ui_popup_friendevent_selection_settings> ();
    // The rule popup gets this object and the callback name "OnCloseRulrPopup", passed twice. The
    // string must keep matching the method below, including its spelling.
    message.Init ( this.gameObject, "OnCloseRulrPopup", -10f, 1, this.entried_event.event_id, "OnCloseRulrPopup" );
  }

  
  private void OnCloseRulrPopup()
  {
    this.is_pushable_button = true;
  }

  // フレンド選手権TOPへ戻る
  private void ReturnEventTop()
  {
    // Returns to the friend event top screen. Every path that ends the entry period finishes here.
    SequenceManager.Instance.ChangeSequence ( "ui_friend_event_top", true, false );
  }

  // ------------------------------------ Serialized

  [SerializeField]
  private GameObject banner_parent;
  /// <summary>
  /// Touch area whose size is recalculated after each member-list rebuild.
  /// </summary>
  [SerializeField]
  private BoxCollider collider;
  [SerializeField]
  private GameObject weather_info_parent;
  [SerializeField]
  private GameObject weather_info_prefab;
  [SerializeField]
  private UILabel label_event_name;
  [SerializeField]
  private UILabel label_remain_time;
  [SerializeField]
  private UILabel label_remain_player;
  /// <summary>
  /// Grid parent that holds one banner per member. It is cleared and refilled on every refresh, and
  /// its height depends on whether the user is host.
  /// </summary>
  [SerializeField]
  private GameObject member_banner_parent;
  [SerializeField]
  private GameObject member_banner_prefab;
  [SerializeField]
  private GameObject entry_close_button;

  // ------------------------------------ fields

  private ui_friend_event_top parent_seq           = null;
  private LdbFriendEvent ldb_friend_event           = null;
  /// <summary>
  /// Snapshot of the entered event. The local copy of entry_end_date may be moved forward to
  /// temp_end_date while other users are preparing.
  /// </summary>
  private LdbFriendEvent.EVENT_INFO entried_event   = null;
  private LdbUser ldb_user = null;
  /// <summary>
  /// Popups owned by this screen. Each one is closed and set to null as soon as its request
  /// finishes, or in OnDestroy.
  /// </summary>
  GameObject connectingPopup                        = null;
  GameObject waitingPopup                           = null;
  private bool is_host                           = false;
  private LdbFriendEvent.MEMBER my_info             = null;

  /// <summary>
  /// Scroll panel and scroll bar layout captured in Awake and restored on each fetching refresh.
  /// </summary>
  Vector4 default_cpRange;
  Vector3 default_cp_scrollPanel_localPosition;
  Vector3 default_cp_scrollBar_bg_localScale;
  Vector3 default_cp_scrollBar_bg_localPosition;
  Vector3 default_cp_scrollBar_fg_localScale;
  Vector3 default_cp_scrollBar_fg_localPosition;
  Vector3 default_cp_scrollBar_localPosition;
  /// <summary>
  /// Single gate for all user input and for the countdown's auto-refresh. It is cleared when an
  /// action starts, and set again by that action's completion or popup callback.
  /// </summary>
  private bool is_pushable_button = false;
}
