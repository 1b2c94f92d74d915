/*
 * Shows one reward line. Type 5 rewards fill a separate name and description label pair, with the
 * description taken from the tactical skill table. Other rewards use only the single name label.
 * Every reward then gets a BonusIcon child. When touches are allowed, type 1 rewards get a handler
 * that opens a detail popup from the enclosing popup.
 */
using UnityEngine;

public class MissionReward : MonoBehaviour {
	
	public GameObject icon_parent;
	public UILabel lbl_name;
	public UILabel lbl_name_ts;
	public UILabel lbl_description_ts;
	
	//---------------------------------------------------------------
	/// <summary>
	/// 報酬情報を表示する
	/// </summary>
	public void Init(LdbUser.BonusData reward, bool isTouch = true) {
		// 戦術スキルの場合
		if ( reward.type == 5 ) {
			// マスターデータからスキル情報を取得する
			var ldbTS = LDBManager.Instance.GetTable<LdbTacticalSkill>();
			// For this reward type, reward.param is the skill key, and the description of the
			// returned skill info fills the second label.
			var data = ldbTS.GetSkillInfo(reward.param);
			
			lbl_name.text = string.Empty;
			lbl_name_ts.cachedGameObject.SetActive(true);
			lbl_name_ts.text = reward.name;
			// Long texts are narrowed along x only, to at most 422 units. A 500-unit name is
			// scaled by 0.844.
			if (lbl_name_ts.transform.localScale.x * lbl_name_ts.relativeSize.x > 422f) {
				var fontSize = 422f / (lbl_name_ts.transform.localScale.x * lbl_name_ts.relativeSize.x);
				var font = lbl_name_ts.transform.localScale;
				font.x *= fontSize;
				lbl_name_ts.transform.localScale = font;
			}
			
			
			lbl_description_ts.cachedGameObject.SetActive(true);
			lbl_description_ts.text = data.Description;
			if (lbl_description_ts.transform.localScale.x * lbl_description_ts.relativeSize.x > 422f) {
				var fontSize = 422f / (lbl_description_ts.transform.localScale.x * lbl_description_ts.relativeSize.x);
				var font = lbl_description_ts.transform.localScale;
				font.x *= fontSize;
				lbl_description_ts.transform.localScale = font;
			}
		}
		else {
			lbl_name.text = reward.name;
			if ( lbl_name.transform.localScale.x * lbl_name.relativeSize.x > 422f ) {
				float fontSize = 422f / ( lbl_name.transform.localScale.x * lbl_name.relativeSize.x );
				Vector3 font = lbl_name.transform.localScale;
				font.x *= fontSize;
				lbl_name.transform.localScale = font;
			}
		}

		// A null ontouch leaves the icon with no touch action. This holds for every reward other
		// than type 1, and for any reward when isTouch is false.
		BonusIcon.OnTouchBonusIcon ontouch = null;
		if ( reward.type == 1 && isTouch ) {
			ontouch = TouchPlayerIcon;
		}
		
		GameObject go2 = NGUITools.AddChild(icon_parent, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
		go2.GetComponent<BonusIcon>().Init(reward, PlayerIconManager.E_ICON_TYPE.A_NP, ontouch, null, true);
	}
	
	//------------
	// ボタンイベント
	//------------
	// プレイヤーアイコン
	void TouchPlayerIcon(LdbUser.BonusData bonus) {
		// Nothing opens unless this reward sits inside a SeqPopup, because that popup becomes the
		// parent of the next one.
		SeqPopup ui = NGUITools.FindInParents<SeqPopup>(gameObject);
		if ( ui != null ) {
			PlayerMasterAsset player = PlayerMasterManager.Instance.Get(bonus.param);
			
			// Players that pass IsMisanga never reach the player detail popup. Non-Ex ones open
			// the skill detail popup, and Ex ones open nothing.
			if ( ModelManager.IsMisanga(player) ) {
				if( ModelManager.IsExMisanga(player) == false ) {
					GameObject popup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_skill4_detail", new Vector3(0f, 0f, 0f), ui);
					var skill4 = popup.GetComponent<seq_skill4_detail_popup>();
					skill4.Init(bonus.param, -20);
				}
				return;
			}
			
			// The detail popup is placed 10 units closer on z than the current popup, so it draws
			// in front of it.
			GameObject popup2 = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_player_detail", new Vector3(0f, 0f, ui.transform.localPosition.z - 10), ui);
			seq_player_detail_popup script = popup2.GetComponent<seq_player_detail_popup>();
			script.Init(bonus.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, ui.transform.localPosition.z - 10);
		}
	}
}
