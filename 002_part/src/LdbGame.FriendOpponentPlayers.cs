/*
 *	@file LdbGame.cs
 *	@brief LDBTable definition of game on match controller.
 */
using System.Collections;
using UnityEngine;

public partial class LdbGame : LDBTableBase {

	/// <summary>
	/// Builds the opponent side for a friendly match from one JSON object whose keys are all
	/// two-digit strings. Every entry of the player list is parsed into a temporary array. That
	/// array is then split into eleven starters in op_players, an optional coach in op_coach_player
	/// and bench players in op_bench_players. The method also writes op_team_formation and op_plan.
	/// </summary>
	public void SetupOpponentPlayers_FriendlyMatch( LitJson.JsonData j ) {
		// These are the keys of the player list and the formation value in this message.
		// SetupOpponentPlayers_FriendEvent reads the same shapes under "04" and "08", so a layout
		// change has to be checked against both methods.
		string JDATA = "02";
		string JFORM = "04";

		// Any nonzero value in "16" means the last entry of the player list is the coach rather
		// than a bench player, as used in the split after the loop.
		bool exist_coach = (int)j["16"]==0 ? false:true;
		int gi;
		string i;
		int s;

		// Every entry is parsed the same way, whether it is a starter, a bench player or the
		// coach. The list needs at least eleven entries for the copy into op_players below.
		int opp_player_count = j[JDATA].Count;
		// Fields are written straight into the slots of this fresh array, which works only because
		// GamePlayer is a value type. Each slot starts zeroed, so anything not set below keeps its
		// default.
		LdbGame.GamePlayer[] gamePlayers = new LdbGame.GamePlayer[opp_player_count];

		for( gi=0; gi<opp_player_count; gi++ ) {
			// Entries are keyed by zero-padded index, so entry 3 is read as "03" and entry 12 as
			// "12".
			i = string.Format( "{0:D2}", gi );
			// This id goes through its text and long.Parse rather than an int cast, so a value
			// outside int range still loads.
			gamePlayers[gi].player_mng_id		= long.Parse(j[JDATA][i]["00"].ToString());
			gamePlayers[gi].player_id			= (int)j[JDATA][i]["01"];			//	選手ID
			gamePlayers[gi].level				= (int)j[JDATA][i]["02"];			//	選手のサポート先レベル
			gamePlayers[gi].exp					= (int)j[JDATA][i]["03"];			//	現在の経験値
			gamePlayers[gi].required_exp		= (int)j[JDATA][i]["04"];			//	次のレベルまでの必要経験値
			// Keys "05" to "19" hold the current ability values in a fixed order that must match
			// the server layout.
			gamePlayers[gi].current.shoot		= (int)j[JDATA][i]["05"];			//	閾値：シュート
			gamePlayers[gi].current.dribble		= (int)j[JDATA][i]["06"];			//	閾値：ドリブル
			gamePlayers[gi].current.pass		= (int)j[JDATA][i]["07"];			//	閾値：パス
			gamePlayers[gi].current.tackle		= (int)j[JDATA][i]["08"];			//	閾値：タックル
			gamePlayers[gi].current.passcut		= (int)j[JDATA][i]["09"];			//	閾値：パスカット
			gamePlayers[gi].current.saving		= (int)j[JDATA][i]["10"];			//	閾値：セービング
			gamePlayers[gi].current.highball	= (int)j[JDATA][i]["11"];			//	閾値：ハイボール処理
			gamePlayers[gi].current.pksave		= (int)j[JDATA][i]["12"];			//	閾値：ＰＫセーブ
			gamePlayers[gi].current.feed		= (int)j[JDATA][i]["13"];			//	閾値：フィード
			gamePlayers[gi].current.response	= (int)j[JDATA][i]["14"];			//	閾値：反応
			gamePlayers[gi].current.stamina		= (int)j[JDATA][i]["15"];			//	閾値：スタミナ
			gamePlayers[gi].current.power		= (int)j[JDATA][i]["16"];			//	閾値：パワー
			gamePlayers[gi].current.speed		= (int)j[JDATA][i]["17"];			//	閾値：スピード
			gamePlayers[gi].current.offense		= (int)j[JDATA][i]["18"];			//	閾値：オフェンス
			gamePlayers[gi].current.defence		= (int)j[JDATA][i]["19"];			//	閾値：ディフェンス
			// Keys "20" to "34" hold the bonus values in the same ability order as "05" to "19".
			gamePlayers[gi].bonus.shoot			= (int)j[JDATA][i]["20"];			//	ボーナス値(シュート)
			gamePlayers[gi].bonus.dribble		= (int)j[JDATA][i]["21"];			//	ボーナス値(ドリブル)
			gamePlayers[gi].bonus.pass			= (int)j[JDATA][i]["22"];			//	ボーナス値(パス)
			gamePlayers[gi].bonus.tackle		= (int)j[JDATA][i]["23"];			//	ボーナス値(タックル)
			gamePlayers[gi].bonus.passcut		= (int)j[JDATA][i]["24"];			//	ボーナス値(パスカット)
			gamePlayers[gi].bonus.saving		= (int)j[JDATA][i]["25"];			//	ボーナス値(セービング)
			gamePlayers[gi].bonus.highball		= (int)j[JDATA][i]["26"];			//	ボーナス値(ハイボール処理)
			gamePlayers[gi].bonus.pksave		= (int)j[JDATA][i]["27"];			//	ボーナス値(ＰＫセーブ)
			gamePlayers[gi].bonus.feed			= (int)j[JDATA][i]["28"];			//	ボーナス値(フィード)
			gamePlayers[gi].bonus.response		= (int)j[JDATA][i]["29"];			//	ボーナス値(反応)
			gamePlayers[gi].bonus.stamina		= (int)j[JDATA][i]["30"];			//	ボーナス値(スタミナ)
			gamePlayers[gi].bonus.power			= (int)j[JDATA][i]["31"];			//	ボーナス値(パワー)
			gamePlayers[gi].bonus.speed			= (int)j[JDATA][i]["32"];			//	ボーナス値(スピード)
			gamePlayers[gi].bonus.offense		= (int)j[JDATA][i]["33"];			//	ボーナス値(オフェンス)
			gamePlayers[gi].bonus.defence		= (int)j[JDATA][i]["34"];			//	ボーナス値(ディフェンス)
			gamePlayers[gi].skill_keyman_id		= (int)j[JDATA][i]["35"];			//	キーマン付与技能ID
			gamePlayers[gi].skill_keyman_level	= (int)j[JDATA][i]["36"];			//	キーマン付与技能レベル
			gamePlayers[gi].skill_id_1			= (int)j[JDATA][i]["37"];			//	セットしている必殺技ID1
			gamePlayers[gi].skill_level_1		= (int)j[JDATA][i]["38"];			//	セットしている必殺技レベル1
			gamePlayers[gi].skill_id_2			= (int)j[JDATA][i]["39"];			//	セットしている必殺技ID2
			gamePlayers[gi].skill_level_2		= (int)j[JDATA][i]["40"];			//	セットしている必殺技レベル2
			// Keys "41" and "42" are not skill data in this message; they carry the field position
			// read further down. The third skill pair therefore sits at "46" and "47".
			gamePlayers[gi].skill_id_3			= (int)j[JDATA][i]["46"];			//	セットしている必殺技ID3
			gamePlayers[gi].skill_level_3		= (int)j[JDATA][i]["47"];			//	セットしている必殺技レベル3
			//	会長スキル
			if( ((IDictionary)j[JDATA][i]).Contains( "50" ) ){
				// Keys "50" and "51" are optional and each is checked on its own, so an entry can
				// carry an id without a level or the reverse.
				gamePlayers[gi].skill_id_4		= (int)j[JDATA][i]["50"];		//	セットしている必殺技ID4
			}else{
				// A missing fourth skill id or level is stored as -1, not left at the zeroed
				// default.
				gamePlayers[gi].skill_id_4		= -1;
			}
			if( ((IDictionary)j[JDATA][i]).Contains( "51" ) ){
				gamePlayers[gi].skill_level_4	= (int)j[JDATA][i]["51"];		//	セットしている必殺技レベル4
			}else{
				gamePlayers[gi].skill_level_4	= -1;
			}
			//	遊学関連情報
			gamePlayers[gi].studied_count		= (int)j[JDATA][i]["44"];			//	遊学回数
			gamePlayers[gi].is_studying			= (int)j[JDATA][i]["45"];			//	遊学中フラグ

			int max_numer;
			// The study-abroad history under "43" is sized by its entry count. A value whose text
			// is empty is treated as having no entries.
			if( !string.IsNullOrEmpty( j[JDATA][i]["43"].ToString() ) )	max_numer = j[JDATA][i]["43"].Count;
			else													max_numer = 0;

			// A first entry whose club id is -1 is a placeholder for "no history". The count is
			// forced to zero, so studied_param becomes an empty array instead of holding that
			// placeholder.
			if( (int)j[JDATA][i]["43"]["00"]["00"] == -1 ) {
				max_numer = 0;
			}
			gamePlayers[gi].studied_param = new LdbStudyAbroad.StudiedParam[max_numer];
			for( s=0; s<max_numer; s++ ) {
				string stu_data_id = string.Format( "{0:D2}", s );
				// Each history entry has "00" for the club, "01" for a fifteen-value bonus block
				// in ability order, "02" for a list of ability ids and "03" for a country number.
				gamePlayers[gi].studied_param[s].club_id											= (int)j[JDATA][i]["43"][stu_data_id]["00"];					//	留学時の所属クラブID
				gamePlayers[gi].studied_param[s].bonus.shoot_bonus									= (int)j[JDATA][i]["43"][stu_data_id]["01"]["00"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.dribble_bonus								= (int)j[JDATA][i]["43"][stu_data_id]["01"]["01"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.pass_bonus									= (int)j[JDATA][i]["43"][stu_data_id]["01"]["02"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.tackle_bonus									= (int)j[JDATA][i]["43"][stu_data_id]["01"]["03"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.passcut_bonus								= (int)j[JDATA][i]["43"][stu_data_id]["01"]["04"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.saving_bonus									= (int)j[JDATA][i]["43"][stu_data_id]["01"]["05"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.highball_bonus								= (int)j[JDATA][i]["43"][stu_data_id]["01"]["06"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.pk_save_bonus								= (int)j[JDATA][i]["43"][stu_data_id]["01"]["07"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.feed_bonus									= (int)j[JDATA][i]["43"][stu_data_id]["01"]["08"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.response_bonus								= (int)j[JDATA][i]["43"][stu_data_id]["01"]["09"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.stamina_bonus								= (int)j[JDATA][i]["43"][stu_data_id]["01"]["10"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.power_bonus									= (int)j[JDATA][i]["43"][stu_data_id]["01"]["11"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.speed_bonus									= (int)j[JDATA][i]["43"][stu_data_id]["01"]["12"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.offense_bonus								= (int)j[JDATA][i]["43"][stu_data_id]["01"]["13"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.defence_bonus								= (int)j[JDATA][i]["43"][stu_data_id]["01"]["14"];				//	留学時のボーナス情報
				int	get_ability_id_count;
				if( !string.IsNullOrEmpty( j[JDATA][i]["43"][stu_data_id]["02"].ToString() ) )	get_ability_id_count = j[JDATA][i]["43"][stu_data_id]["02"].Count;
				else																	get_ability_id_count = 0;
				// The same placeholder rule applies to the history list: a first id of -1 yields
				// an empty get_ability_id array.
				if( (int)j[JDATA][i]["43"][stu_data_id]["02"]["00"] == -1 ) {
					get_ability_id_count = 0;
				}
				gamePlayers[gi].studied_param[s].get_ability_id = new int[get_ability_id_count];
				for( int n=0; n<get_ability_id_count; n++ ) {
					string stu_abi_id = string.Format( "{0:D2}", n );
					// Ability ids are keyed by zero-padded index just like the outer lists, so the
					// third id is read as "02".
					gamePlayers[gi].studied_param[s].get_ability_id[n]						= (int)j[JDATA][i]["43"][stu_data_id]["02"][stu_abi_id];		//	留学時の覚醒技ID
				}
				gamePlayers[gi].studied_param[s].country_id										= (int)j[JDATA][i]["43"][stu_data_id]["03"];					//	留学時のクラブ所在地番号
			}

			// フィールド位置を取得　マイフォーメーション→キーパー→DF→MF→FW→ボール係
			int form = (int)j[JFORM];
			// The formation is one value for the whole team, so this is written with the same
			// value on every pass of the loop.
			op_team_formation = form;
			// With a negative formation the position keys are not read at all, and field_pos stays
			// at the zeroed default of the fresh slot.
			if( form >= 0 ) {
				Vector2 field_pos;
				// Keys "41" and "42" hold x and y as integers scaled by ten thousand;
				// ConvPlayerPos turns 5000 into 0.5.
				field_pos.x = ConvPlayerPos( (int)j[JDATA][i]["41"] );
				field_pos.y = ConvPlayerPos( (int)j[JDATA][i]["42"] );
				gamePlayers[gi].field_pos						= field_pos;
			}

			// The rest of the loop body sets per-match state rather than server data. Each
			// opponent starts in normal condition with no keyman effect, fresh five-element boost
			// arrays, head coach skill slots set up, defence correction reset and full stamina of
			// 1.0.
			gamePlayers[gi].condition						= MatchPlayerCondition.Condition.Normal;
			gamePlayers[gi].conditionByKeyman				= 0;
			gamePlayers[gi].offense_up						= new float[5];
			gamePlayers[gi].friend_offense_up				= new float[5];
			gamePlayers[gi].bench_offense_up				= new float[5];
			gamePlayers[gi].active_headcoach_skill.Setup();
			gamePlayers[gi].active_headcoach_skill_friend.Setup();
			gamePlayers[gi].active_headcoach_skill_bench.Setup();
			gamePlayers[gi].ResetOfDfCorrection();
			gamePlayers[gi].stamina							= 1.0f;
			//	会長スキル
			gamePlayers[gi].skill_coach							= (int)j[JDATA][i]["48"];
			//カラー
			int num_color;
			// Team colors under "49" follow the same empty-text and -1 placeholder rules as the
			// study history, checked on the first entry's "00".
			if( !string.IsNullOrEmpty( j[JDATA][i]["49"].ToString() ) )
				num_color = j[JDATA][i]["49"].Count;
			else
				num_color = 0;
			
			if( (int)j[JDATA][i]["49"]["00"]["00"] == -1 ) {
				num_color = 0;
			}
			gamePlayers[gi].team_color						= new LdbMyPlayer.TeamColor[num_color];
			for( s=0; s<num_color; s++ ) {
				string color_data_id = string.Format( "{0:D2}", s );
				gamePlayers[gi].team_color[s].id							= (int)j[JDATA][i]["49"][color_data_id]["00"];	// id
				gamePlayers[gi].team_color[s].level							= (int)j[JDATA][i]["49"][color_data_id]["01"];	// level
				// This message does not carry a color type, so it is always set to 0.
				gamePlayers[gi].team_color[s].type							= 0;
			}
		}
		// 値コピー
		op_players = new LdbGame.GamePlayer[11];
		// Entries 0 to 10 become the starters, in list order. With fewer than eleven entries this
		// indexes past the end of gamePlayers and throws.
		for( gi=0; gi<11; gi++ ) {
			op_players[gi] = gamePlayers[gi];
		}

		string user_mpb_id					= j["13"].ToString();				// bid=0 は サブなし
		// long.Parse reads the text form of "13"; text that is not an integer throws
		// FormatException.
		long player_mpb_id = long.Parse( user_mpb_id );

		// コーチ＆ベンチメンバーのセットアップ
		int benchCount = opp_player_count - 11;
		// Example: 17 entries with the coach flag set give benchCount 6, reduced to 5. The coach
		// is entry 16 and the bench is entries 11 to 15. Without the flag the same list gives a
		// six-player bench and no coach.
		if( exist_coach ) {
			benchCount--;
			op_coach_player = gamePlayers[11+benchCount];
		}else {
			// With no coach flag, a zeroed default GamePlayer is stored so the field is never left
			// holding a previous opponent's coach.
			op_coach_player = new LdbGame.GamePlayer();
		}

		// ベンチメンバーのセットアップ
		if( player_mpb_id > 0 ) {
			// The bench is filled only when the id from "13" is positive. Otherwise the bench is
			// empty even though bench entries were parsed above.
			op_bench_players = new LdbGame.GamePlayer[benchCount];
			for( int bi=0; bi<benchCount; bi++ ) {
				op_bench_players[bi] = gamePlayers[11+bi];
			}
		} else {
			op_bench_players = new LdbGame.GamePlayer[0];
		}

		// The plan is a three by three grid read from "14", where row hi and column hj are each
		// keyed "00" to "02".
		op_plan = new LdbPlan();
		string html, hmi;
		for( int hi=0; hi<3; hi++ ) {
			html = string.Format( "{0:D2}", hi );
			for( int hj=0; hj<3; hj++ ) {
				hmi = string.Format( "{0:D2}", hj );
				// In each cell "00" is the starter role id and "01" the bench role id. Both keys
				// are required here; a missing one throws, unlike the friend event loader.
				op_plan.data[hi].player[hj].stamen_deck_ids					= (int)j["14"][html][hmi]["00"];
				op_plan.data[hi].player[hj].bench_deck_ids					= (int)j["14"][html][hmi]["01"];
			}
		}

	}

	/// <summary>
	/// Does the same construction as SetupOpponentPlayers_FriendlyMatch for a friend event message,
	/// with its own key layout. The player list is "04", the formation "08", the coach flag "05",
	/// the bench switch "16" and the plan "06". Inside each entry the skill, study and position
	/// keys are shifted, the fourth skill pair is required, and plan cells may omit either role.
	/// </summary>
	public void SetupOpponentPlayers_FriendEvent( LitJson.JsonData j ) {
		string JDATA = "04";
		string JFORM = "08";

		// Any nonzero value in "05" marks the last player entry as the coach.
		bool exist_coach = (int)j["05"]==0 ? false:true;
		int gi;
		string i;
		int s;

		// Starters, bench and coach all come from this one list, which needs at least eleven
		// entries.
		int opp_player_count = j[JDATA].Count;
		LdbGame.GamePlayer[] gamePlayers = new LdbGame.GamePlayer[opp_player_count];

		for( gi=0; gi<opp_player_count; gi++ ) {
			i = string.Format( "{0:D2}", gi );
			// The id is parsed from text, as in the friendly match loader, so an id outside int
			// range still loads.
			gamePlayers[gi].player_mng_id		= long.Parse(j[JDATA][i]["00"].ToString());
			gamePlayers[gi].player_id			= (int)j[JDATA][i]["01"];			//	選手ID
			gamePlayers[gi].level				= (int)j[JDATA][i]["02"];			//	選手のサポート先レベル
			gamePlayers[gi].exp					= (int)j[JDATA][i]["03"];			//	現在の経験値
			// This message carries no experience target, so it is fixed at 0 instead of being read
			// from "04".
			gamePlayers[gi].required_exp		= 0;								//	次のレベルまでの必要経験値
			gamePlayers[gi].current.shoot		= (int)j[JDATA][i]["05"];			//	閾値：シュート
			gamePlayers[gi].current.dribble		= (int)j[JDATA][i]["06"];			//	閾値：ドリブル
			gamePlayers[gi].current.pass		= (int)j[JDATA][i]["07"];			//	閾値：パス
			gamePlayers[gi].current.tackle		= (int)j[JDATA][i]["08"];			//	閾値：タックル
			gamePlayers[gi].current.passcut		= (int)j[JDATA][i]["09"];			//	閾値：パスカット
			gamePlayers[gi].current.saving		= (int)j[JDATA][i]["10"];			//	閾値：セービング
			gamePlayers[gi].current.highball	= (int)j[JDATA][i]["11"];			//	閾値：ハイボール処理
			gamePlayers[gi].current.pksave		= (int)j[JDATA][i]["12"];			//	閾値：ＰＫセーブ
			gamePlayers[gi].current.feed		= (int)j[JDATA][i]["13"];			//	閾値：フィード
			gamePlayers[gi].current.response	= (int)j[JDATA][i]["14"];			//	閾値：反応
			gamePlayers[gi].current.stamina		= (int)j[JDATA][i]["15"];			//	閾値：スタミナ
			gamePlayers[gi].current.power		= (int)j[JDATA][i]["16"];			//	閾値：パワー
			gamePlayers[gi].current.speed		= (int)j[JDATA][i]["17"];			//	閾値：スピード
			gamePlayers[gi].current.offense		= (int)j[JDATA][i]["18"];			//	閾値：オフェンス
			gamePlayers[gi].current.defence		= (int)j[JDATA][i]["19"];			//	閾値：ディフェンス
			gamePlayers[gi].bonus.shoot			= (int)j[JDATA][i]["20"];			//	ボーナス値(シュート)
			gamePlayers[gi].bonus.dribble		= (int)j[JDATA][i]["21"];			//	ボーナス値(ドリブル)
			gamePlayers[gi].bonus.pass			= (int)j[JDATA][i]["22"];			//	ボーナス値(パス)
			gamePlayers[gi].bonus.tackle		= (int)j[JDATA][i]["23"];			//	ボーナス値(タックル)
			gamePlayers[gi].bonus.passcut		= (int)j[JDATA][i]["24"];			//	ボーナス値(パスカット)
			gamePlayers[gi].bonus.saving		= (int)j[JDATA][i]["25"];			//	ボーナス値(セービング)
			gamePlayers[gi].bonus.highball		= (int)j[JDATA][i]["26"];			//	ボーナス値(ハイボール処理)
			gamePlayers[gi].bonus.pksave		= (int)j[JDATA][i]["27"];			//	ボーナス値(ＰＫセーブ)
			gamePlayers[gi].bonus.feed			= (int)j[JDATA][i]["28"];			//	ボーナス値(フィード)
			gamePlayers[gi].bonus.response		= (int)j[JDATA][i]["29"];			//	ボーナス値(反応)
			gamePlayers[gi].bonus.stamina		= (int)j[JDATA][i]["30"];			//	ボーナス値(スタミナ)
			gamePlayers[gi].bonus.power			= (int)j[JDATA][i]["31"];			//	ボーナス値(パワー)
			gamePlayers[gi].bonus.speed			= (int)j[JDATA][i]["32"];			//	ボーナス値(スピード)
			gamePlayers[gi].bonus.offense		= (int)j[JDATA][i]["33"];			//	ボーナス値(オフェンス)
			gamePlayers[gi].bonus.defence		= (int)j[JDATA][i]["34"];			//	ボーナス値(ディフェンス)
			gamePlayers[gi].skill_keyman_id		= (int)j[JDATA][i]["35"];			//	キーマン付与技能ID
			gamePlayers[gi].skill_keyman_level	= (int)j[JDATA][i]["36"];			//	キーマン付与技能レベル
			gamePlayers[gi].skill_id_1			= (int)j[JDATA][i]["37"];			//	セットしている必殺技ID1
			gamePlayers[gi].skill_level_1		= (int)j[JDATA][i]["38"];			//	セットしている必殺技レベル1
			gamePlayers[gi].skill_id_2			= (int)j[JDATA][i]["39"];			//	セットしている必殺技ID2
			gamePlayers[gi].skill_level_2		= (int)j[JDATA][i]["40"];			//	セットしている必殺技レベル2
			// Skill pairs three and four sit at "41" to "44" here. That moves the position to "45"
			// and "46" and the study history to "47".
			gamePlayers[gi].skill_id_3			= (int)j[JDATA][i]["41"];			//	セットしている必殺技ID3
			gamePlayers[gi].skill_level_3		= (int)j[JDATA][i]["42"];			//	セットしている必殺技レベル3
			// Unlike the friendly match loader, the fourth skill pair has no presence check; a
			// missing key throws instead of becoming -1.
			gamePlayers[gi].skill_id_4			= (int)j[JDATA][i]["43"];			//	セットしている必殺技ID4
			gamePlayers[gi].skill_level_4		= (int)j[JDATA][i]["44"];			//	セットしている必殺技レベル4
			//	遊学関連情報
			gamePlayers[gi].studied_count		= (int)j[JDATA][i]["48"];			//	遊学回数
			gamePlayers[gi].is_studying			= (int)j[JDATA][i]["49"];			//	遊学中フラグ

			int max_numer;

			// The history under "47" is sized by its entry count, with empty text counted as zero
			// entries.
			if( !string.IsNullOrEmpty( j[JDATA][i]["47"].ToString() ) )
				max_numer = j[JDATA][i]["47"].Count;
			else
				max_numer = 0;

			// A first club id of -1 is the "no history" placeholder and forces an empty
			// studied_param array.
			if( (int)j[JDATA][i]["47"]["00"]["00"] == -1 ) {
				max_numer = 0;
			}
			gamePlayers[gi].studied_param = new LdbStudyAbroad.StudiedParam[max_numer];
			for( s=0; s<max_numer; s++ ) {
				string stu_data_id = string.Format( "{0:D2}", s );
				gamePlayers[gi].studied_param[s].club_id											= (int)j[JDATA][i]["47"][stu_data_id]["00"];					//	留学時の所属クラブID
				gamePlayers[gi].studied_param[s].bonus.shoot_bonus									= (int)j[JDATA][i]["47"][stu_data_id]["01"]["00"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.dribble_bonus								= (int)j[JDATA][i]["47"][stu_data_id]["01"]["01"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.pass_bonus									= (int)j[JDATA][i]["47"][stu_data_id]["01"]["02"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.tackle_bonus									= (int)j[JDATA][i]["47"][stu_data_id]["01"]["03"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.passcut_bonus								= (int)j[JDATA][i]["47"][stu_data_id]["01"]["04"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.saving_bonus									= (int)j[JDATA][i]["47"][stu_data_id]["01"]["05"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.highball_bonus								= (int)j[JDATA][i]["47"][stu_data_id]["01"]["06"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.pk_save_bonus								= (int)j[JDATA][i]["47"][stu_data_id]["01"]["07"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.feed_bonus									= (int)j[JDATA][i]["47"][stu_data_id]["01"]["08"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.response_bonus								= (int)j[JDATA][i]["47"][stu_data_id]["01"]["09"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.stamina_bonus								= (int)j[JDATA][i]["47"][stu_data_id]["01"]["10"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.power_bonus									= (int)j[JDATA][i]["47"][stu_data_id]["01"]["11"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.speed_bonus									= (int)j[JDATA][i]["47"][stu_data_id]["01"]["12"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.offense_bonus								= (int)j[JDATA][i]["47"][stu_data_id]["01"]["13"];				//	留学時のボーナス情報
				gamePlayers[gi].studied_param[s].bonus.defence_bonus								= (int)j[JDATA][i]["47"][stu_data_id]["01"]["14"];				//	留学時のボーナス情報
				int	get_ability_id_count;
				if( !string.IsNullOrEmpty( j[JDATA][i]["47"][stu_data_id]["02"].ToString() ) )	get_ability_id_count = j[JDATA][i]["47"][stu_data_id]["02"].Count;
				else																	get_ability_id_count = 0;
				// A first ability id of -1 likewise yields an empty get_ability_id array.
				if( (int)j[JDATA][i]["47"][stu_data_id]["02"]["00"] == -1 ) {
					get_ability_id_count = 0;
				}
				gamePlayers[gi].studied_param[s].get_ability_id = new int[get_ability_id_count];
				for( int n=0; n<get_ability_id_count; n++ ) {
					string stu_abi_id = string.Format( "{0:D2}", n );
					gamePlayers[gi].studied_param[s].get_ability_id[n]						= (int)j[JDATA][i]["47"][stu_data_id]["02"][stu_abi_id];		//	留学時の覚醒技ID
				}
				gamePlayers[gi].studied_param[s].country_id										= (int)j[JDATA][i]["47"][stu_data_id]["03"];					//	留学時のクラブ所在地番号
			}

			// フィールド位置を取得　マイフォーメーション→キーパー→DF→MF→FW→ボール係
			int form = (int)j[JFORM];
			// The same formation value is written on every pass of the loop.
			op_team_formation = form;
			// With a negative formation the position stays at the zeroed default.
			if( form >= 0 ) {
				Vector2 field_pos;
				// The position is scaled by ten thousand, so 2500 becomes 0.25.
				field_pos.x = ConvPlayerPos( (int)j[JDATA][i]["45"] );
				field_pos.y = ConvPlayerPos( (int)j[JDATA][i]["46"] );
				gamePlayers[gi].field_pos						= field_pos;
			}

			// Per-match state is reset here exactly as in the friendly match loader.
			gamePlayers[gi].condition						= MatchPlayerCondition.Condition.Normal;
			gamePlayers[gi].conditionByKeyman				= 0;
			gamePlayers[gi].offense_up						= new float[5];
			gamePlayers[gi].friend_offense_up				= new float[5];
			gamePlayers[gi].bench_offense_up				= new float[5];
			gamePlayers[gi].active_headcoach_skill.Setup();
			gamePlayers[gi].active_headcoach_skill_friend.Setup();
			gamePlayers[gi].active_headcoach_skill_bench.Setup();
			gamePlayers[gi].ResetOfDfCorrection();
			gamePlayers[gi].stamina							= 1.0f;
			gamePlayers[gi].skill_coach							= (int)j[JDATA][i]["50"];						//会長スキル
			int num_color;
			// Colors under "51" use the same empty-text and -1 placeholder rules, with type always
			// 0.
			if( !string.IsNullOrEmpty( j[JDATA][i]["51"].ToString() ) )
				num_color = j[JDATA][i]["51"].Count;
			else
				num_color = 0;

			if( (int)j[JDATA][i]["51"]["00"]["00"] == -1 ) {
				num_color = 0;
			}
			gamePlayers[gi].team_color						= new LdbMyPlayer.TeamColor[num_color];
			for( s=0; s<num_color; s++ ) {
				string color_data_id = string.Format( "{0:D2}", s );
				gamePlayers[gi].team_color[s].id							= (int)j[JDATA][i]["51"][color_data_id]["00"];	// id
				gamePlayers[gi].team_color[s].level							= (int)j[JDATA][i]["51"][color_data_id]["01"];	// level
				gamePlayers[gi].team_color[s].type							= 0;
			}
		}
		// 値コピー
		op_players = new LdbGame.GamePlayer[11];
		// The first eleven entries become the starters; a shorter list throws here.
		for( gi=0; gi<11; gi++ ) {
			op_players[gi] = gamePlayers[gi];
		}

		// The bench switch comes from "16" in this message; only a positive value fills the bench.
		string user_mpb_id					= j["16"].ToString();				// bid=0 は サブなし
		long player_mpb_id = long.Parse( user_mpb_id );

		// コーチ＆ベンチメンバーのセットアップ
		int benchCount = opp_player_count - 11;
		// Example: 14 entries with the coach flag give benchCount 2. The coach is entry 13 and the
		// bench is entries 11 and 12.
		if( exist_coach ) {
			benchCount--;
			op_coach_player = gamePlayers[11+benchCount];
		}else {
			op_coach_player = new LdbGame.GamePlayer();
		}

		// ベンチメンバーのセットアップ
		if( player_mpb_id > 0 ) {
			// The bench takes the entries between the starters and the coach, in list order.
			op_bench_players = new LdbGame.GamePlayer[benchCount];
			for( int bi=0; bi<benchCount; bi++ ) {
				op_bench_players[bi] = gamePlayers[11+bi];
			}
		} else {
			op_bench_players = new LdbGame.GamePlayer[0];
		}

		// スタメンとベンチの選手の役割を取得
		op_plan = new LdbPlan();
		// The plan grid is read from "06", with rows and columns keyed "00" to "02".
		string html, hmi;
		for( int hi=0; hi<3; hi++ ) {
			html = string.Format( "{0:D2}", hi );
			for( int hj=0; hj<3; hj++ ) {
				hmi = string.Format( "{0:D2}", hj );
				//	スタメン
				if( !((IDictionary)j["06"][html][hmi]).Contains( "00" ) ) {
					// A cell without "00" gets -1 instead of throwing, so partial plans from this
					// message still load.
					op_plan.data[hi].player[hj].stamen_deck_ids				= -1;
				} else {
					op_plan.data[hi].player[hj].stamen_deck_ids				= (int)j["06"][html][hmi]["00"];				//	役割ID
				}
				//	ベンチ
				if( !((IDictionary)j["06"][html][hmi]).Contains( "01" ) ) {
					// A missing bench role is likewise stored as -1.
					op_plan.data[hi].player[hj].bench_deck_ids				= -1;
				} else {
					op_plan.data[hi].player[hj].bench_deck_ids				= (int)j["06"][html][hmi]["01"];				//	役割ID
				}
			}
		}
	}
	
	/********************************************//**
	 * 数値型を補正する
	 ***********************************************/
	public float ConvPlayerPos( int p_i ) {
		// Dividing by a float literal keeps the fraction: 10000 gives 1.0, 2500 gives 0.25 and 0
		// gives 0.0. An int divisor would truncate all of these to whole numbers.
		return p_i / 10000.0f;
	}
}
