/*
 * Sets up the star reward popup. Init writes the star condition text from the first
 * star_get_condition_data entry, or a "no stars" text when there is none. It then places the star
 * icon and adds a collider behind the banner area. Back and close both just close the popup.
 */
using UnityEngine;

/// <summary>
/// スター報酬画面ポップアップ
/// </summary>
public class ui_popup_competition_star_reward : SeqPopup {

	/// <summary>スター獲得条件のテキスト</summary>
	public UILabel label_star_get_condition;
	/// <summary>バナーの親オブジェクト</summary>
	public UIGrid banner_root;
	/// <summary>スターアイコンのTransform</summary>
	public Transform tr_star_sprite;

	// スター獲得条件
	public enum STAR_GET_CONDITION_TYPE
	{
		/// <summary>
		/// The values double as indexes into get_cond_text, so their order must match that array.
		/// </summary>
		NONE = 0,		// 獲得なし
		POINT = 1,		// 獲得ポイント
		RANK_IN_TEAM = 2,	// チーム内獲得順位
		RANK_IN_ALL = 3,	// 全体獲得順位
	}

	/// <summary>条件のテキスト</summary>
	private string[] get_cond_text = new string[] {
		"今回スターは設定されておりません。",		// NONE
		"獲得ポイント　{0}以上達成",			// POINT
		"所属チーム内順位　{0}位以上",			// RANK_IN_TEAM
		"参加者全体順位　{0}位以上",			// RANK_IN_ALL
	};

	/// <summary>
	/// 初期化
	/// </summary>
	private void Awake() {
		// 戻るボタンの処理
		canReturnByHWButton = true;
		// 閉じる
		back_sequence = string.Empty;
		// The back button closes the popup, the same as the close button.
		on_back_button = this.OnClickClose;
	}

	/// <summary>
	/// ポップアップ初期化
	/// </summary>
	public void Init()
	{
		LdbCompetition dt = LDBManager.Instance.GetTable<LdbCompetition>();
		if(null != label_star_get_condition)
		{
			if(0 < dt.star_get_condition_data.Length)
			{
				// Only the first condition entry is used. Its type picks the format and its value
				// fills {0}, so type 2 with value 10 shows the in-team rank text with 10. type
				// must be 0–3.
				label_star_get_condition.text = string.Format(get_cond_text[dt.star_get_condition_data[0].type], dt.star_get_condition_data[0].value);
			}
			else
			{
				label_star_get_condition.text = get_cond_text[0];
			}
		}

		// その他
		{
			// ラベルの端にスプライトを配置させる
			label_star_get_condition.pivot = UIWidget.Pivot.Left;
			float addX;
			Vector3 conditionPos;
			conditionPos = label_star_get_condition.transform.localPosition;
			// The icon is put 20 to the left of the label position that is read while the pivot is
			// Left.
			addX = conditionPos.x - 20;
			tr_star_sprite.localPosition = new Vector3(addX, tr_star_sprite.localPosition.y, tr_star_sprite.localPosition.z);
			// ラベルの端にスプライトを配置させる設定をもとに戻す
			label_star_get_condition.pivot = UIWidget.Pivot.Center;
		}

		// バナーが入る親オブジェクトにコライダーを追加しておく
		if(null != banner_root)
		{
			// The collider center is moved to z -1.
			BoxCollider bc = NGUITools.AddWidgetCollider(banner_root.gameObject);
			Vector3 center = bc.center;
			center.z = -1.0f;
			bc.center = center;
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	private void OnClickClose()
	{
		Close();
	}
}
