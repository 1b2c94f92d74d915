/*
 * Builds the skill panel list for one deck. Init stores the deck id and starts _init, which clears
 * the grid and waits a frame for the destroys. It then adds one SkillPanel_Profile per EX skill id
 * of that deck, followed by one per normal skill id. Each panel's visibility follows the player's
 * own slot status at the same index, while its text comes from the deck's skill id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_MP_SkillController_Profile : MonoBehaviour
{
	public UIGrid		skill_root;

	// データとしては必要
	private int deckId;

	// 初期化
	public void Init(GameObject _message_receiver, int _selectDeckId)
	{
		deckId = _selectDeckId;
		StartCoroutine ("_init", _message_receiver);
	}

	private IEnumerator _init(GameObject _message_receiver)
	{
		// 全てのひとつ下のアイコンを破棄
		if (skill_root.transform.childCount > 0) {
			foreach (Transform t in skill_root.transform) {
				Destroy (t.gameObject);
			}
			yield return null;
		}

		var tableDeck = LDBManager.Instance.GetTable<LdbDeck> ();
		var deckData = tableDeck.GetDeck (deckId);

		// 装備スキル
		if (null != skill_root) {
			// EXデータのみループ
			for (int i = 0; i < deckData.ex_tactikal_skill_ids.Length; i++) {
				InitSkillPanell (i, true, deckData.ex_tactikal_skill_ids [i], _message_receiver);
			}

			// 普通の枠のデータをループ
			for (int i = 0; i < deckData.tactikal_skill_ids.Length; i++) {
				InitSkillPanell (i, false, deckData.tactikal_skill_ids [i], _message_receiver);
			}

			skill_root.repositionNow = true;
		}
	}
	// スキルの枠を作成する処理
	private void InitSkillPanell(int slot_index, bool is_ex_slot, int tactikal_skill_id, GameObject _message_receiver)
	{
		// テーブル参照
		var table = LDBManager.Instance.GetTable<LdbTacticalSkill> ();
		int slot_number = slot_index + 1;
		bool is_empty = false;
		float scale = -1;
		string name_label = string.Empty;
		string name_detaile = string.Empty;
		int level = 0;
		int icon_id = 0;

		//　どちらのタイプを呼ぶかで値を取れる操作も変わってくる
		int status = 0;
		// Status is taken from the player's slot tables at the same index, so the deck's id arrays
		// must not be longer than those tables.
		if (is_ex_slot) {
			var ex_slot = table.ex_slots [slot_index];
			status = ex_slot.status;
		}else {
			var slot = table.slots [slot_index];
			status = slot.status;
		}

		// デッキデータにスキルが登録されていない場合
		if (tactikal_skill_id == -1) {

			// A deck skill id of -1 marks an empty deck slot, shown as 未登録 with no icon or level.
			name_label			= "未登録";
			name_detaile		= string.Empty;
			icon_id				= 0;
			level				= 0;

		} else {
			// 登録されているので値をとりに行き　表示
			var unlock_skill = table.GetUnLockedSkillInfo( tactikal_skill_id );
			level = 1 <= unlock_skill.level ? unlock_skill.level : 1;

			// スキルの持つIDから値を探しに行く
			//　テーブルからスキルの詳細を取り出す
			var skill = table.GetSkillInfo( unlock_skill.skill_id );
			name_label			= skill.Name;
			name_detaile		= skill.Description;
			icon_id				= skill.IconId;
		}


		// プレミアムデータ取得
		var table_user = LDBManager.Instance.GetTable<LdbUser> ();
		var premiumData = table_user.GetUserPremiumMemberShipInfo (true);




		// Status 1 or 2 shows the panel, except for an EX slot without premium data or with
		// t_skill_num 0. Status 3 or 4 shows nothing, even when the deck holds a skill there.
		// Other values fall through and show the panel.
		switch (status) {
		case 1:		// 装着できた
		case 2:   // 未登録（登録可能）
			// 戦略スキルかEXスキルかで繋がるルートを分ける
			if (is_ex_slot) {
				// プレミアムで t_skill_num が 0 より大きければ表示
				if (premiumData == null || premiumData.t_skill_num == 0) {
					return;
				}
			}

			break;

		case 3:     // 未登録（レベルロック）
		case 4:
			return;
		}

		// プレフブを生成
		var skill_panel = "Prefabs/UI_Parts/ManagerProfile/SkillPanel_Profile";
		GameObject obj = NGUITools.AddChild (skill_root.gameObject, Resources.Load (skill_panel) as GameObject);

		if (null != obj) {
			// Same two-digit prefix as slot_number, e.g. index 0 gives 01_.
			obj.name = (slot_index + 1).ToString ("d2") + "_" + obj.name;
			ManagerSkillPanelController_Profile controller = obj.GetComponent<ManagerSkillPanelController_Profile> ();
			if (null != controller) {
				controller.Init (slot_number, name_label, name_detaile, level, icon_id, scale, is_empty, _message_receiver, is_ex_slot);
			}
		}
	}
}
