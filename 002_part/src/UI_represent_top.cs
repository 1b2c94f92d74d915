/*
 * Builds three panels of an event top screen from the LdbRepresent table: an entry panel that
 * lists an event's regulation rules and grade title, a result panel with the user's ranking banner
 * and one per top-10 entry, and a round panel that shows the joined event's current phase, times,
 * weather and rank. Every panel reads its data from LDBManager tables when it is built, and the
 * button handlers only forward taps to the nearest ui_represent_top ancestor. The round panel also
 * checks the clock about once a minute and asks that ancestor to Refresh(true) once the phase
 * boundary that matters for its state has passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Init must be called with an event id before the panel shows anything. SetJoined and SetReJoin
/// switch between the joined and re-entry layouts afterwards.
/// </summary>
public class RepresentTopEntryGradeParts : MonoBehaviour
{
	public UILabel						  lbl_regulation;
	public GameObject					  entry_button;
	public UISprite						  spr_entry_button_text;
	public GameObject					  join_info;
	public GameObject					  re_entry_info;
	public int event_id = -1;
	public UILabel						  lbl_grade;
	public Transform					  titleArrowL;
	public Transform					  titleArrowR;

	/// <summary>
	/// Holds the Daihyo event whose event_id matched in Init. Its position in the search result
	/// later picks the grade name.
	/// </summary>
	private LdbEvent.EventInfo			  grade;

	/// <summary>
	/// Returns early, leaving every label unchanged, when the id is -1, when no Daihyo events
	/// exist, or when none of them has this id. The id is still stored, so the entry button
	/// forwards it.
	/// </summary>
	public void Init( int _event_id )
	{
		LdbRepresent ldb_represent = LDBManager.Instance.GetTable<LdbRepresent>();
		event_id = _event_id;
		if( event_id == -1 ){ return; }
		LdbEvent ldb_event = LDBManager.Instance.GetTable<LdbEvent>();
		List<LdbEvent.EventInfo> result = ldb_event.SearchEvents( LdbEvent.Event_Type.Daihyo );
		if( 0 >= result.Count ) { return; }

		bool success = false;
		foreach(  LdbEvent.EventInfo v in result ){
			if( v.event_id != event_id ) 
				continue;
			grade = v;
			success = true;
			break;
		}
		
		if( !success ) 
			return;

		// Rule types are used directly as indexes into this 12-slot array, so each type must lie
		// in 0..11. Each type is written once across all rule arrays, so a second STAR rule with
		// another param is skipped.
		var typeChecker = new bool[12];
		// 参加条件・レギュレーション
		string reg = string.Empty;
		// isFirst turns true after the first rule, so "・" goes only between entries. For example,
		// STAR 5 then COST 30 gives "★5以下限定・コスト30以下限定".
		bool isFirst = false;
		foreach( LdbRegulation.Rule[] rs in ldb_represent.represent_datas[event_id].regulation.rules ){
			for (int i = 0 ; i < rs.Length; i++) {
				if (typeChecker[rs[i].type]) continue;
				else typeChecker [rs[i].type] = true;
				if (isFirst)reg += "・";
				isFirst = true;

				switch( rs[i].type ){
				case (int)LdbRegulation.RuleType.NATIONALITY:		reg += "国籍限定";			break;
				case (int)LdbRegulation.RuleType.STAR:				reg += "★" + rs[i].param + "以下限定";	break;
				case (int)LdbRegulation.RuleType.ATTRIBUTE:			reg += "属性限定";			break;
				case (int)LdbRegulation.RuleType.COST:				reg += "コスト" + rs[i].param + "以下限定";		break;
				case (int)LdbRegulation.RuleType.CLUB_LIMIT:		reg += "クラブ別制限";	break;
				case (int)LdbRegulation.RuleType.RATING:			reg += "選手レベル" + rs[i].param + "以下限定";	break;
				case (int)LdbRegulation.RuleType.PARTICULAR_PLAYER:
					PlayerMasterAsset pm = PlayerMasterManager.Instance.Get( rs[i].param );
					if( pm != null ){
						reg += "指定選手/監督";
					}
					break;
				case (int)LdbRegulation.RuleType.COUNTRY_LIMIT:	reg += "国籍別制限";	break;
				case (int)LdbRegulation.RuleType.CLUB_ONLY:			reg += "クラブ限定";	break;
				case (int)LdbRegulation.RuleType.CLUB_LEVEL:		reg += string.Format("クラブレベル{0}以下限定", rs[i].param);	break;
				case (int)LdbRegulation.RuleType.OFF_DEF:			reg += "OF/DF値限定";	break;
				}
			}
		}
		// When no rule added any text, the label shows the unrestricted wording instead of staying
		// empty.
		if( string.IsNullOrEmpty(reg) ){ reg = "無制限"; }
		lbl_regulation.text = reg;
		
		// Shrinks only the x scale so that scale.x times relativeSize.x is at most 587. For
		// example, scale 20 and relativeSize 40 give 800, so mult is 0.73375 and sc.x becomes
		// 14.675, which is exactly 587 wide.
		Vector3 sc = lbl_regulation.transform.localScale;
		if( 587f < sc.x * lbl_regulation.relativeSize.x ) {
			float mult = 587f / ( sc.x * lbl_regulation.relativeSize.x );
			sc.x = sc.x * mult;
			lbl_regulation.transform.localScale = sc;
		}

		// When join_info is hidden but the user has already joined some event, this applies the
		// re-entry layout that SetReJoin also uses. Unlike SetReJoin, it leaves entry_button and
		// join_info as they are.
		if( !join_info.activeSelf && ldb_represent.JoinedEventId != -1 ){
			re_entry_info.SetActive( true );
			Vector3 pos = entry_button.transform.localPosition;
			pos.y = -327f;
			entry_button.transform.localPosition = pos;
			spr_entry_button_text.spriteName = "event-top_btn_text_sai-touroku";
			spr_entry_button_text.MakePixelPerfect();
		}
		
		// The grade prefix appears only when more than one Daihyo event exists. The event's index
		// in the search result selects the entry in GRADE_NAME, so that order must match the
		// table's order.
		if( 1 < result.Count ){
			int index = result.FindIndex(info => info.event_id == grade.event_id);
			if( null != lbl_grade && 0 <= index ){
				lbl_grade.text = string.Format("{0}参加条件", LdbRepresent.GRADE_NAME[index]);
				UI_PDP_Utils.SetUILabelWidth(lbl_grade, 600f);
			}
		}
		else{
			if( null != lbl_grade ){
				lbl_grade.text = "参加条件";
			}
		}
		
		// The pivot is switched to Left, then to Right, so the label's localPosition gives its
		// left edge and then its right edge. Each arrow sits 30 units outside those edges, and the
		// label is left right-pivoted afterwards. Nothing is positioned when lbl_grade is not assigned.
		if( null == lbl_grade ){ return; }
		lbl_grade.pivot = UIWidget.Pivot.Left;
		var leftPos = lbl_grade.transform.localPosition.x - 30f;
		titleArrowL.localPosition = new Vector3(leftPos, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		
		lbl_grade.pivot = UIWidget.Pivot.Right;
		var rightPos = lbl_grade.transform.localPosition.x + 30f;
		titleArrowR.localPosition = new Vector3(rightPos, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
	}

	/// <summary>
	/// Passes this panel's event_id to the nearest ui_represent_top ancestor and does nothing if
	/// none is found.
	/// </summary>
	void TouchEntryButton()
	{
		ui_represent_top p = NGUITools.FindInParents<ui_represent_top>( gameObject );
		if( p != null ){
			p.TouchEntryButton( event_id );
		}
	}

	void TouchHenseiButton()
	{
		ui_represent_top p = NGUITools.FindInParents<ui_represent_top>( gameObject );
		if( p != null ){
			p.TouchHenseiButton( );
		}
	}

	/// <summary>
	/// Shows only join_info. Because join_info is then active, a later Init skips the re-entry
	/// layout.
	/// </summary>
	public void SetJoined()
	{
		re_entry_info.SetActive( false );
		entry_button.SetActive( false );
		join_info.SetActive( true );
	}

	/// <summary>
	/// Shows the re-entry info and the entry button, hides join_info, moves the button to y = -327
	/// and swaps its text sprite.
	/// </summary>
	public void SetReJoin()
	{
		re_entry_info.SetActive( true );
		entry_button.SetActive( true );
		join_info.SetActive( false );
		Vector3 pos = entry_button.transform.localPosition;
		pos.y = -327f;
		entry_button.transform.localPosition = pos;
		spr_entry_button_text.spriteName = "event-top_btn_text_sai-touroku";
		spr_entry_button_text.MakePixelPerfect();
	}
}

/// <summary>
/// Start builds the panel once from the joined event, or from the common event when none is joined.
/// on_tap_detail_button must be assigned before Start, because that is when it is handed to the
/// banners.
/// </summary>
public class RepresentTopResult : MonoBehaviour
{
	public GameObject					  result_info;
	public UILabel						  lbl_round_name;
	public RepresentRank				  rank;
	public GameObject					  user_banner_parent;
	public GameObject					  top10_user_banner_parent;

	private void Start()
	{
		LdbRepresent ldb_represent = LDBManager.Instance.GetTable<LdbRepresent>();
		int currentEventId = (ldb_represent.JoinedEventId == -1) ? ldb_represent.GetCommonEventId() : ldb_represent.JoinedEventId;
		// -1 from both sources leaves the panel unbuilt. The round name uses user_phase_id when it
		// is set, and otherwise uses GetPhaseId.
		if( currentEventId == -1 ){ return; }

		// フェーズ名
		lbl_round_name.text = ldb_represent.represent_datas[currentEventId].phases[
													( ldb_represent.represent_datas[currentEventId].user_phase_id == -1 ) 
													? ldb_represent.GetPhaseId(currentEventId) : ldb_represent.represent_datas[currentEventId].user_phase_id].name;
		rank.Init();

		// Shifts result_info by minus the centre of its widget bounds so that its content is
		// centred horizontally on the parent.
		Bounds bounds  = NGUIMath.CalculateRelativeWidgetBounds( result_info.transform );
		result_info.transform.localPosition = new Vector3( -bounds.center.x, result_info.transform.localPosition.y, result_info.transform.localPosition.z );
		int userid = LDBManager.Instance.GetTable<LdbLogin>().User_id;

		// Only the starting deck totals are shown here, while the round panel adds bench and coach
		// values.
		int offence = UI_get_comm_datas.GetTotalOffenceMyDeck();
		int defence = UI_get_comm_datas.GetTotalDefenceMyDeck();
		GameObject obj = NGUITools.AddChild(user_banner_parent, UnityEngine.Resources.Load("Prefabs/UI_Parts/EventTop/Represent/RepresentRankingBanner" ) as GameObject);
		RepresentRankingBanner banner = obj.GetComponent<RepresentRankingBanner>();
		banner.Init(userid, currentEventId, ldb_represent.GetPhaseId(currentEventId), false, false, null);
		banner.ShowOffenseDefense(offence, defence);

		// One banner per top10_data entry, each given the last phase index (phases.Length - 1).
		// The champion mark is shown only for order 1.
		foreach (LdbRepresent.RepresentAdversary a in ldb_represent.represent_datas[currentEventId].top10_data)
		{
			obj = NGUITools.AddChild(top10_user_banner_parent, UnityEngine.Resources.Load("Prefabs/UI_Parts/EventTop/Represent/RepresentRankingBanner" ) as GameObject);
			banner = obj.GetComponent<RepresentRankingBanner>();
			banner.Init(a, currentEventId, ldb_represent.represent_datas[currentEventId].phases.Length - 1, true, on_tap_detail_button);
			banner.ShowChampion(a.order == 1);
		}
	}

	public Action<int>					  on_tap_detail_button;
}

/// <summary>
/// Awake lays out the round state for the joined event, and Update polls the clock to trigger a
/// refresh.
/// </summary>
public class RepresentTopRound : MonoBehaviour
{
	public GameObject			          round_info;
	public GameObject					  round_name;
	public UISprite						  spr_round_name;
	public UISprite						  spr_round_day_name;
	public UISprite						  spr_round_calculating;
	public UILabel						  lbl_round_time;
	public RepresentRank				  rank;
	public GameObject					  represent_button;
	public UILabel						  lbl_announce;				// "ラウンドは終了しました"
	public GameObject					  defeated;
	public GameObject					  user_banner_parent;
	/// <summary>
	/// ROUND_NAME_TEXTURE is chosen by phase_original_id 1 to 4. DAY_NAME_TEXTURE is indexed by
	/// phase_id directly, so phase_id must lie in 0..3.
	/// </summary>
	private readonly string[]			  ROUND_NAME_TEXTURE = { "text_event_announce_kenyosen", "text_event_announce_chiikiyosen", "text_event_announce_chiikihonsen", "text_event_announce_zenkoku" };
	private readonly string[]			  DAY_NAME_TEXTURE = { "text_event_announce_1", "text_event_announce_2", "text_event_announce_3", "text_event_announce_4" };
	private bool						  is_calculating;				// ラウンド終了後の集計中
	private bool						  is_waiting;					// ラウンド開始前の待ち時間
	public GameObject					  wInfoPrefab;
	public GameObject					  wInfoParent;

	private void Awake()
	{
		LdbRepresent ldb_represent = LDBManager.Instance.GetTable<LdbRepresent>();
		// With no joined event nothing is laid out, and Update's check skips as well.
		if( ldb_represent.JoinedEventId == -1 ){ return; }

		// フェーズID
		int phase_id = Math.Max( ldb_represent.represent_datas[ldb_represent.JoinedEventId].phase_id, ldb_represent.GetCurrentPhaseId(ldb_represent.JoinedEventId) );
		// ラウンド終了後の集計中
		is_calculating	= false;
		is_waiting		= false;
		// 時間
		DateTime n = LDBManager.Instance.GetTable<LdbUser>().GetNow();
		// phase_id is the larger of the stored phase and GetCurrentPhaseId, so a stored -1 with
		// current phase 2 uses 2.
		DateTime s = DateTime.Parse( ldb_represent.represent_datas[ldb_represent.JoinedEventId].phases[phase_id].start_time );
		DateTime e = DateTime.Parse( ldb_represent.represent_datas[ldb_represent.JoinedEventId].phases[phase_id].end_time );
		// The end time is checked first, so a finished phase counts as calculating even if the
		// stored phase_id is -1. Only a phase that has not started yet, or a stored id of -1,
		// counts as waiting.
		if( n > e )						{ is_calculating = true; }
		else if( n < s || ldb_represent.represent_datas[ldb_represent.JoinedEventId].phase_id == -1 ) { is_waiting = true; }

		// A set user_phase_id selects the defeated layout: round info and button are hidden and
		// the banner moves up to the rank's y. The phase sprites, weather and times are skipped.
		if( ldb_represent.represent_datas[ldb_represent.JoinedEventId].user_phase_id != -1 ){
			round_info.SetActive( false );
			represent_button.SetActive( false );
			user_banner_parent.transform.localPosition = new Vector3( user_banner_parent.transform.localPosition.x, rank.transform.localPosition.y, user_banner_parent.transform.localPosition.z );
			defeated.SetActive( true );
		}
		else{
			// フェーズ日付
			spr_round_day_name.spriteName = DAY_NAME_TEXTURE[phase_id];
			spr_round_day_name.MakePixelPerfect();
			// SetRoundNameSprite returns an empty name for any phase_original_id outside 1 to 4.
			spr_round_name.spriteName = SetRoundNameSprite( ldb_represent.represent_datas[ldb_represent.JoinedEventId].phases[phase_id] );
			spr_round_name.MakePixelPerfect();
			// 集計中のアイコン
			if( is_calculating ){
				spr_round_calculating.gameObject.SetActive( true );
				// Adds the round-name sprite's x plus its x scale, less 2, to the icon's own x so
				// that the icon follows that sprite to its right.
				Vector3 vec = spr_round_calculating.transform.localPosition;
				vec.x = vec.x + (spr_round_name.transform.localPosition.x + spr_round_name.transform.localScale.x - 2f);
				spr_round_calculating.transform.localPosition = vec;
			}
			// 天候
			SetWeatherInfo();
			// 期間
			if( is_calculating ){
				DateTime c = DateTime.Parse( ldb_represent.represent_datas[ldb_represent.JoinedEventId].phases[phase_id].counting_end_time );
				// {0,2} pads the number to two characters and {3:D2} zero-pads the minutes, so
				// March 5 at 9:05 prints " 3/ 5  9:05".
				lbl_round_time.text = string.Format( "{0,2}/{1,2} {2,2}:{3:D2} 終了予定", c.Month, c.Day, c.Hour, c.Minute );
			}
			else{
				lbl_round_time.text = string.Format( "{0,2}/{1,2} {2,2}:{3:D2} 〜 {4,2}/{5,2} {6,2}:{7:D2} まで", s.Month, s.Day, s.Hour, s.Minute, e.Month, e.Day, e.Hour, e.Minute );
			}
			// お知らせ
			if( is_calculating || is_waiting ){
				// The match button is hidden in both states, and the notice explains either the
				// tally wait or the daily play window.
				represent_button.SetActive( false );
				lbl_announce.gameObject.SetActive( true );
				if( is_calculating ){
					lbl_announce.text = ldb_represent.represent_datas[ldb_represent.JoinedEventId].phases[phase_id].name + "ラウンドは終了しました。\n集計完了までお待ち下さい。";
				}
				else if( is_waiting ){
					lbl_announce.text = string.Format( "全国選手権の試合は、\n{0,2}:{1:D2} 〜 {2,2}:{3:D2} の間のみ可能です。", s.Hour, s.Minute, e.Hour, e.Minute );
				}
			}
		}
		rank.Init();
		
		Bounds bounds  = NGUIMath.CalculateRelativeWidgetBounds( rank.transform );
		// Moves rank left by half its bounds width so it is centred around x = 0.
		rank.transform.localPosition = new Vector3( bounds.size.x * -0.5f, rank.transform.localPosition.y, rank.transform.localPosition.z );
		
		GameObject obj = NGUITools.AddChild(user_banner_parent, UnityEngine.Resources.Load("Prefabs/UI_Parts/EventTop/Represent/RepresentRankingBanner" ) as GameObject);
		RepresentRankingBanner banner = obj.GetComponent<RepresentRankingBanner>();
		
		LdbLogin ldb_login = LDBManager.Instance.GetTable<LdbLogin>();
		// Adds bench and coach values to the starting totals.
		int offence = UI_get_comm_datas.GetTotalOffenceMyDeck() + UI_get_comm_datas.GetBenchTotalOffenceMyDeck() + UI_get_comm_datas.GetCoachOffenceMyDeck();
		int defence = UI_get_comm_datas.GetTotalDefenceMyDeck() + UI_get_comm_datas.GetBenchTotalDefenceMyDeck() + UI_get_comm_datas.GetCoachDiffenceMyDeck();
		banner.Init(ldb_login.User_id, ldb_represent.JoinedEventId, ldb_represent.GetPhaseId(ldb_represent.JoinedEventId), false, false, null);
		banner.ShowOffenseDefense( offence, defence );
		banner.ShowCurrentBonus();
	}

	private string SetRoundNameSprite( LdbRepresent.RepresentPhase phase_info )
	{
		string texture = string.Empty;
		switch( phase_info.phase_original_id ){
		case 1:
			texture = ROUND_NAME_TEXTURE[0];
			break;
			
		case 2:
			texture = ROUND_NAME_TEXTURE[1];
			break;
			
		case 3:
			texture = ROUND_NAME_TEXTURE[2];
			break;
			
		case 4:
			texture = ROUND_NAME_TEXTURE[3];
			break;
		}
		return texture;
	}

	public void TouchRepresentButton()
	{
		ui_represent_top p = NGUITools.FindInParents<ui_represent_top>( gameObject );
		if( p != null ){
			p.TouchRepresentButton( );
		}
	}

	/// <summary>
	/// Seconds accumulated since the last check. It is reset after each check whether or not a
	/// refresh was requested.
	/// </summary>
	private float						  delta = 0f;
	/// <summary>
	/// Once more than 60 s have passed, and the user has joined and is not eliminated, the phase is
	/// recomputed as in Awake. now is then compared with the boundary for the state Awake chose:
	/// start_time when waiting, counting_end_time when calculating, and end_time otherwise.
	/// </summary>
	private void Update()
	{
		delta += Time.deltaTime;

		if( delta > 60f ){
			LdbRepresent ldb_rep = LDBManager.Instance.GetTable<LdbRepresent>();
			if( ldb_rep.JoinedEventId != -1 && ldb_rep.represent_datas[ldb_rep.JoinedEventId].user_phase_id == -1 ){
				int phase_id = Math.Max( ldb_rep.represent_datas[ldb_rep.JoinedEventId].phase_id, ldb_rep.GetCurrentPhaseId(ldb_rep.JoinedEventId) );
				DateTime now = LDBManager.Instance.GetTable<LdbUser>().GetNow();

				if( is_waiting ){
					DateTime s = DateTime.Parse( ldb_rep.represent_datas[ldb_rep.JoinedEventId].phases[phase_id].start_time );
					if( now > s ){
						ui_represent_top p = NGUITools.FindInParents<ui_represent_top>( gameObject );
						if( p != null ){
							p.Refresh( true );
						}
					}
				}
				else if( is_calculating ){
					DateTime d = DateTime.Parse( ldb_rep.represent_datas[ldb_rep.JoinedEventId].phases[phase_id].counting_end_time );
					if( now > d ){
						ui_represent_top p = NGUITools.FindInParents<ui_represent_top>( gameObject );
						if( p != null ){
							p.Refresh( true );
						}
					}
				}
				else{
					DateTime e = DateTime.Parse( ldb_rep.represent_datas[ldb_rep.JoinedEventId].phases[phase_id].end_time );
					if( now > e ){
						ui_represent_top p = NGUITools.FindInParents<ui_represent_top>( gameObject );
						if( p != null ){
							p.Refresh( true );
						}
					}
				}
			}
			delta = 0f;
		}
	}

	/// <summary>
	/// Walks weather_order from last to first and adds one prefab for each matching pair with a
	/// non-zero probability. Each prefab is shifted left by 66 times the number already placed,
	/// less c.
	/// </summary>
	private void SetWeatherInfo()
	{
		LdbRepresent ldb_rep = LDBManager.Instance.GetTable<LdbRepresent>();
		List<KeyValuePair<int, float>> probs = new List<KeyValuePair<int, float>>( ldb_rep.represent_datas[ldb_rep.JoinedEventId].w_pairs );
		int l = 0;
		// c is 15 until an entry of exactly 100 appears, and then stays 0. The first two entries
		// get x offsets of +15 and -51, or 0 and -66 when the first entry is 100.
		float p = 66f;
		float c = 15f;
		LdbWeather.GameWindow window = LdbWeather.GameWindow.REPRESENT_TOP;
		for( int i = (int)LdbWeather.weather_order.Length - 1; i >= 0; --i ){
			for( int j = 0; j < probs.Count; j++ ){
				if( probs[j].Key == LdbWeather.weather_order[i] ){
					if( probs[j].Value != 0 ){
						if( probs[j].Value == 100 ){
							c = 0f;
						}
						GameObject n = NGUITools.AddChild( wInfoParent, wInfoPrefab );
						WeatherProbInfo wpInfo = n.GetComponent<WeatherProbInfo>();
						wpInfo.Init( probs[j].Key, probs[j].Value, window );
						Vector3 localPos = n.transform.localPosition;
						localPos.x = localPos.x - ( p * l - c );
						n.transform.localPosition = localPos;
						l += 1;
					}
				}
			}
		}
	}
}
