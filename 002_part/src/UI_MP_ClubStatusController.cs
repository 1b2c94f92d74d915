/*
 * Fills a club profile panel from the values passed to Init: emblem, name, home town, level,
 * league and friend-event win/loss/draw records, and an optional premium membership. Each text
 * label is skipped when unassigned. Once filled, a label whose scaled width exceeds its area is
 * squeezed horizontally to fit. A premium membership also reveals the premium block, pushes the
 * listed objects down and writes the pass type and expiry date.
 */
using System;
using UnityEngine;

public class UI_MP_ClubStatusController : MonoBehaviour
{

		public UI_PG_EmblemControllerBase	emblem;				// エンブレム
		public UILabel						label_name;			// クラブ名
		public UILabel						label_home_town;	// ホームタウン
		public UILabel						label_level;		// レベル
		public UILabel						label_record;		// リーグ戦戦績
		public UILabel label_premium;								// プレミアム会員
		public GameObject[] move_with__premium;// プレミアム会員 によって 下へずらす複数個のぜんぶ
		private const float VALUE_AREA_WIDTH = 280.0f;			// number内値表示幅（px)
		private const float RECORD_VALUE_AREA_WIDTH = 400.0f;	// リーグ戦戦績・フレンドイベント戦績の表示幅

		[SerializeField]
		private UILabel labelFriendEventRecord;

		public void Init(int _emblem_id, string _name, string _home_town, int _level, int _win, int _lose, int _draw ,int friend_win, int friend_lose, int friend_draw
			,LdbUser.PremiumMemberType member, DateTime memberLimit)
		{
				// エンブレム
				if (null != emblem) {
						emblem.Init (_emblem_id);
				}
				// クラブ名
				if (null != label_name) {
						label_name.text = _name;

						Vector3 scale = label_name.transform.localScale;
						// Width is localScale.x times relativeSize.x. For example, 1 × 350 against
						// 280 gives a rate of 0.8 and a width of exactly 280. Only x shrinks and
						// labels are never widened, and because the current scale is read back, a
						// label shrunk by an earlier call stays shrunk.
						if (VALUE_AREA_WIDTH < (scale.x * label_name.relativeSize.x)) {
								float rate = VALUE_AREA_WIDTH / (scale.x * label_name.relativeSize.x);
								scale.x = scale.x * rate;
								label_name.transform.localScale = scale;
						}
				}
				// ホームタウン
				if (null != label_home_town) {
						label_home_town.text = _home_town;

						Vector3 scale = label_home_town.transform.localScale;
						if (VALUE_AREA_WIDTH < (scale.x * label_home_town.relativeSize.x)) {
								float rate = VALUE_AREA_WIDTH / (scale.x * label_home_town.relativeSize.x);
								scale.x = scale.x * rate;
								label_home_town.transform.localScale = scale;
						}
				}
				// レベル
				if (null != label_level) {
						label_level.text = _level.ToString ("d");

						Vector3 scale = label_level.transform.localScale;
						if (VALUE_AREA_WIDTH < (scale.x * label_level.relativeSize.x)) {
								float rate = VALUE_AREA_WIDTH / (scale.x * label_level.relativeSize.x);
								scale.x = scale.x * rate;
								label_level.transform.localScale = scale;
						}
				}
				// リーグ戦戦績
				if (null != label_record) {
						// Rendered as wins 勝, losses 敗, draws 分, e.g. 3勝 1敗 0分. This and the
						// friend record use the wider 400 area.
						label_record.text = _win.ToString ("d") + "勝 " + _lose.ToString ("d") + "敗 " + _draw.ToString ("d") + "分";

						Vector3 scale = label_record.transform.localScale;
						if (RECORD_VALUE_AREA_WIDTH < (scale.x * label_record.relativeSize.x)) {
								float rate = RECORD_VALUE_AREA_WIDTH / (scale.x * label_record.relativeSize.x);
								scale.x = scale.x * rate;
								label_record.transform.localScale = scale;
						}
				}

				// フレンドイベント戦績
				if(this.labelFriendEventRecord != null) {
					labelFriendEventRecord.text = friend_win.ToString ("d") + "勝 " + friend_lose.ToString ("d") + "敗 " + friend_draw.ToString ("d") + "分";

					Vector3 scale = labelFriendEventRecord.transform.localScale;
					if (RECORD_VALUE_AREA_WIDTH < (scale.x * labelFriendEventRecord.relativeSize.x)) {
							float rate = RECORD_VALUE_AREA_WIDTH / (scale.x * labelFriendEventRecord.relativeSize.x);
							scale.x = scale.x * rate;
							labelFriendEventRecord.transform.localScale = scale;
					}
				}

				// Unlike the other labels, label_premium is not null-checked here, so it must be
				// assigned whenever a membership other than NOT can arrive.
				if (member != LdbUser.PremiumMemberType.NOT) {
						label_premium.transform.parent.gameObject.SetActive (true);
						Transform parent = label_premium.transform.parent.parent;

						// Each listed object moves 61 units down from where it currently is, so
						// the shift adds up if Init runs more than once.
						Vector3 pos = new Vector3 (0, -61, 0);
						if (move_with__premium != null) {
								for (int i = 0; i < move_with__premium.Length; i++) {
										Vector3 vec = move_with__premium [i].transform.localPosition;
										vec += pos;
										move_with__premium [i].transform.localPosition = vec;
								}	
						}
						// The pass name is appended to the existing TextTitle text under the
						// premium block, which also adds up across calls. Member types other than
						// the three listed append nothing.
						UILabel t = label_premium.transform.parent.Find ("TextTitle").GetComponent<UILabel> ();
						if (member == LdbUser.PremiumMemberType.GOLD) {
								t.text += "ゴールドパス";
						} else if (member == LdbUser.PremiumMemberType.SILVER) {
								t.text += "レギュラーパス";
						} else if (member == LdbUser.PremiumMemberType.EXPIRED) {
								t.text += "有効期限切れ";
						} 
						label_premium.text = "有効期限 :" + memberLimit.Year + "年" + memberLimit.Month + "月" + memberLimit.Day + "日";
				}

		}
}
