/*
 * Fills a match-history panel from Init's arguments: last inter-club rank with a star icon, league
 * class and points, last ranking result, national championship result, trophy counts and crown
 * match rank. Every label is optional. The wider texts are squeezed horizontally when their scaled
 * width exceeds 580, or 320 for the competition rank. Three private handlers open the trophy
 * detail popup, each passing its own trophy type.
 */
using UnityEngine;

public class UI_MP_MatchStatusController : MonoBehaviour
{
		public UILabel label_competition_history;	// 前回の対抗戦順位
		public UILabel label_league;					// リーグ
		public UILabel label_league_ranking;			// リーグ戦の最終ランキング
		public UILabel label_represent_match;			// 全国選手権の前回順位
		public UISprite	sprite_star;				// 星アイコン
		public UILabel	label_gold_trophy_count;	// ゴールドトロフィ所持数
		public UILabel	label_silver_trophy_count;	// シルバートロフィ所持数
		public UILabel	label_bronze_trophy_count;	// ブロンズトロフィ所持数
		public UILabel label_crownmatch_ranking;		// クラウンマッチイベントの前回順位

		private const float VALUE_AREA_WIDTH = 580.0f;
		private const float COMPETITION_VALUE_AREA_WIDTH = 320.0f;	// number内値表示幅（px)

		// 初期化
		public void Init(
				int _league_class,
				int _league_win_point,
				int _ranking_exist_flag,
				int _league_ranking,
				string _represent_name,
				string _represent_phase_name,
				int _represent_rank,
				int _last_competition_rank,
				int star_count,
				int gold_trophy_count,
				int silver_trophy_count,
				int bronze_trophy_count,
				int _crownmatch_ranking)
		{
				// 前回の対抗戦順位
				if (null != label_competition_history) {
						// A rank below 1 shows -- instead of a number.
						label_competition_history.text = string.Format ("前回の対抗戦順位　　{0}位", (1 > _last_competition_rank) ? "-- " : _last_competition_rank.ToString ());

						Vector3 scale = label_competition_history.transform.localScale;
						if (COMPETITION_VALUE_AREA_WIDTH < (scale.x * label_competition_history.relativeSize.x)) {
								float rate = COMPETITION_VALUE_AREA_WIDTH / (scale.x * label_competition_history.relativeSize.x);
								scale.x = scale.x * rate;
								label_competition_history.transform.localScale = scale;
						}
						// The star is only updated when the competition label exists. A star_count
						// of 0 or less hides it, and an empty sprite name leaves the previous
						// sprite in place.
						if(null != sprite_star) {
							// 星
							if(0 < star_count) {
								sprite_star.gameObject.SetActive(true);
								string resName = UI_get_comm_datas.GetStarIconSprName(star_count, true);
								if(!string.IsNullOrEmpty(resName)) {
									sprite_star.spriteName = resName;
									sprite_star.MakePixelPerfect();
								}
							} else {
								sprite_star.gameObject.SetActive(false);
							}
						}
				}
				// リーグ
				if (null != label_league) {
						label_league.text = "現在のリーグ：" + _league_class.ToString ("d") + "　勝ち点：" + _league_win_point.ToString ("d");

						Vector3 scale = label_league.transform.localScale;
						if (VALUE_AREA_WIDTH < (scale.x * label_league.relativeSize.x)) {
								float rate = VALUE_AREA_WIDTH / (scale.x * label_league.relativeSize.x);
								scale.x = scale.x * rate;
								label_league.transform.localScale = scale;
						}
				}
				// リーグ戦の結果
				if (null != label_league_ranking) {
						// Flag 0 gives 未参加 and flag 2 gives 集計中. Any other flag shows the rank, or
						// 順位なし when the rank is 0 or less; e.g. flag 1 with rank 12 gives 12位.
						label_league_ranking.text = "前回のランキング戦：" +
								(0 != _ranking_exist_flag ? (2 != _ranking_exist_flag ? (0 < _league_ranking ? _league_ranking.ToString ("d") + "位" : "順位なし") : "集計中") : "未参加");

						Vector3 scale = label_league_ranking.transform.localScale;
						if (VALUE_AREA_WIDTH < (scale.x * label_league_ranking.relativeSize.x)) {
								float rate = VALUE_AREA_WIDTH / (scale.x * label_league_ranking.relativeSize.x);
								scale.x = scale.x * rate;
								label_league_ranking.transform.localScale = scale;
						}
				}
				// 全国選手権の前回順位
				if (null != label_represent_match) {
						// A rank of 0 or less means no entry. Otherwise the name, a full-width
						// colon, the phase name, ラウンド and the rank with 位 are joined.
						if (0 >= _represent_rank) {
								label_represent_match.text = "全国選手権未参加";
						} else {
								label_represent_match.text = _represent_name + "：" + _represent_phase_name + "ラウンド" + _represent_rank.ToString ("d") + "位";
						}

						Vector3 scale = label_represent_match.transform.localScale;
						if (VALUE_AREA_WIDTH < (scale.x * label_represent_match.relativeSize.x)) {
								float rate = VALUE_AREA_WIDTH / (scale.x * label_represent_match.relativeSize.x);
								scale.x = scale.x * rate;
								label_represent_match.transform.localScale = scale;
						}
				}

				if (null != label_gold_trophy_count) {
						// Counts are capped for display: above 999 shows 999 and below 0 shows
						// ---, so 1500 gives ×999 and -1 gives ×---.
						label_gold_trophy_count.text = string.Format ("×{0}", gold_trophy_count <= 999 ? (0 <= gold_trophy_count ? gold_trophy_count.ToString () : "---") : "999");
				}

				if (null != label_silver_trophy_count) {
						label_silver_trophy_count.text = string.Format ("×{0}", silver_trophy_count <= 999 ? (0 <= silver_trophy_count ? silver_trophy_count.ToString () : "---") : "999");
				}

				if (null != label_bronze_trophy_count) {
						label_bronze_trophy_count.text = string.Format ("×{0}", bronze_trophy_count <= 999 ? (0 <= bronze_trophy_count ? bronze_trophy_count.ToString () : "---") : "999");
				}

				if(label_crownmatch_ranking != null) {
					// A rank of 0 or less shows ランク外 instead of a number.
					label_crownmatch_ranking.text = "前回のクラウンマッチイベント：" + (0 < _crownmatch_ranking ? _crownmatch_ranking.ToString("d") + "位" : "ランク外");

					// Uses the 580 area through a shared helper instead of the inline scaling used
					// for the labels above.
					UI_PDP_Utils.SetUILabelWidth(label_crownmatch_ranking, VALUE_AREA_WIDTH);
				}
		}

		private void TouchReporesentGoldTrophieButton() {
			// ポップアップ表示
			var reqSeq = NGUITools.FindInParents<SeqBase>(gameObject);
			// The popup opens only when a SeqBase is found among this object's parents and the
			// SequenceManager is not changing; otherwise the touch does nothing.
			if(reqSeq != null && !SequenceManager.Instance.IsChanging()) {
				// Opened at z -10 from the found sequence, then told which trophy type to detail.
				// The silver and bronze handlers differ only in that type.
				var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_represent_trophie_detail", new Vector3(0.0f, 0.0f, -10.0f), reqSeq);
				ui_popup_represent_trophie_detail controller = popup.GetComponent<ui_popup_represent_trophie_detail>();
				controller.Init(LdbRepresent.HISTORY_INFO.TROPHY_TYPE.GOLD);
			}
		}

		private void TouchReporesentSilverTrophieButton() {
			// ポップアップ表示
			var reqSeq = NGUITools.FindInParents<SeqBase>(gameObject);
			if(reqSeq != null && !SequenceManager.Instance.IsChanging()) {
				var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_represent_trophie_detail", new Vector3(0.0f, 0.0f, -10.0f), reqSeq);
				ui_popup_represent_trophie_detail controller = popup.GetComponent<ui_popup_represent_trophie_detail>();
				controller.Init(LdbRepresent.HISTORY_INFO.TROPHY_TYPE.SILVER);
			}
		}

		private void TouchReporesentBronzeTrophieButton() {
			// ポップアップ表示
			var reqSeq = NGUITools.FindInParents<SeqBase>(gameObject);
			if(reqSeq != null && !SequenceManager.Instance.IsChanging()) {
				var popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_represent_trophie_detail", new Vector3(0.0f, 0.0f, -10.0f), reqSeq);
				ui_popup_represent_trophie_detail controller = popup.GetComponent<ui_popup_represent_trophie_detail>();
				controller.Init(LdbRepresent.HISTORY_INFO.TROPHY_TYPE.BRONZE);
			}
		}
}
