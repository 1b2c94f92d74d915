/*
 * Builds the tactical skill panel list of a manager profile, for either the player or a friend,
 * and sets up the sale button. Init records which of the two it is, shows the sale button only for
 * the player, and starts _init. _init clears the grid, waits a frame, adds one SkillPanel per slot
 * with EX slots first, and asks the grid to reposition. The player's panels come from the
 * LdbTacticalSkill slot tables and a friend's from LdbFriend.manager_profile, with slot status
 * deciding each panel's text and flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_MP_SkillController : MonoBehaviour
{
	public UIGrid		skill_root;

	public GameObject	go_sale_button;

		private bool is_me = true;
		private const int LOCKED_SLOT_DESC_MSG_ID = 552;

		// Skillと売却の設定
		public void SetSaleButton(bool _show)
		{
				if (null == go_sale_button) {
						return;
				}

				go_sale_button.SetActive (_show);

				// When the skill table has nothing to sell, the button stays visible, but its
				// collider is turned off and each UIButton is painted and hovered in its disabled
				// colour. Nothing here turns the collider back on.
				if (_show) {
						var table = LDBManager.Instance.GetTable<LdbTacticalSkill> ();
						if(table.HasSkillLength () <= 0) {
								( go_sale_button.GetComponent<BoxCollider> ()).enabled = false;
								UIButton[] v = go_sale_button.GetComponents<UIButton> ();
								foreach (UIButton button in v) {
										button.tweenTarget.GetComponent<UIWidget> ().color = button.disabledColor;
										button.hover = button.disabledColor;
								}
						}
				}
		}


		// 初期化
		public void Init(GameObject _message_receiver, bool _is_me = true)
		{
				is_me = _is_me;
				SetSaleButton (is_me);
				// Started by name, so this string must match the coroutine's method name.
				StartCoroutine ("_init", _message_receiver);
		}

		private IEnumerator _init(GameObject _message_receiver)
		{
				// 全てのひとつ下のアイコンを破棄
				if (skill_root.transform.childCount > 0) {
						foreach (Transform t in skill_root.transform) {
								Destroy (t.gameObject);
						}
						// Destroy takes effect at the end of the frame, so waiting one frame keeps
						// the old icons out of the grid before the new panels are added.
						yield return null;
				}

				var table = LDBManager.Instance.GetTable<LdbUser>();
				var premiunRankData = table.GetUserPremiumMemberShipInfo(false);

				if (null != skill_root) {
						if (is_me) {
							// 装備スキル
							var table_skill = LDBManager.Instance.GetTable<LdbTacticalSkill> ();
							for (int i = 0; i < table_skill.ex_slots.Count; i++) {
								LdbTacticalSkill.Slot ex_slot = table_skill.ex_slots [i];
								// EX slot status 1 always gets a panel. Status 2 gets one only
								// with premium data whose t_skill_num is above 0, and status 3 or
								// 4 gets none.
								switch (ex_slot.status) {
									case 1	:	InitSkillPanell (i, true, _message_receiver);
										break;
									case 2	:	if(premiunRankData != null && premiunRankData.t_skill_num > 0) {
										InitSkillPanell(i, true, _message_receiver);
										}
										break;
									case 3	:										
										break;

									case 4 :										
										break;
								}
							}

							// Every normal slot is passed on; InitSkillPanell itself drops status
							// 4.
							for (int i = 0; i < table_skill.slots.Count; i++) {
									InitSkillPanell (i, false, _message_receiver);
							}
						} else {
							var table_frien = LDBManager.Instance.GetTable<LdbFriend>();
							for (int i = 0; i < table_frien.manager_profile.ex_tactical_skills.Length; i++) {
								// Only friend EX skills with an id other than -1 get a panel;
								// friend normal skills are all passed on.
								if(table_frien.manager_profile.ex_tactical_skills[i].id != -1)
									InitSkillPanellOtherUser (i, true, _message_receiver);
							}

							for (int i = 0; i < table_frien.manager_profile.tactical_skills.Length; i++) {
									InitSkillPanellOtherUser (i, false, _message_receiver);
							}
						}

						// Lets the grid lay out the newly added children on its next update.
						skill_root.repositionNow = true;
				}
		}


		// ベストプレイヤー　枠　作成
		private void InitSkillPanell(int slot_index, bool is_ex_slot, GameObject _message_receiver)
		{
				// テーブル参照
				var table = LDBManager.Instance.GetTable<LdbTacticalSkill> ();
				LdbTacticalSkill.Slot slot = !is_ex_slot ? table.slots [slot_index] : table.ex_slots [slot_index];

				var table_user = LDBManager.Instance.GetTable<LdbUser> ();
				var premiumData = table_user.GetUserPremiumMemberShipInfo (true);

				int slot_number = slot_index + 1;
				bool is_empty = false;
				float scale = -1;
				string name_label = string.Empty;
				string name_detaile = string.Empty;
				int level = 0;
				int icon_id = 0;
				bool is_lock = false;
				bool is_add = false;
				bool is_lock_awake = false;
				bool is_lock_ex = false; 

				// Status 1 shows the unlocked skill with a level of at least 1. A normal slot then
				// gets is_lock, while an EX slot gets is_lock only with premium t_skill_num above
				// 0 and is_lock_ex otherwise. Status values outside 1–4 keep the defaults and
				// still get an empty panel.
				switch (slot.status) {
					case 1:		// 装着できた
						var unlock_skill = table.GetUnLockedSkillInfo( slot.skill_id );
						level = 1 <= unlock_skill.level ? unlock_skill.level : 1;
						var skill = table.GetSkillInfo( unlock_skill.skill_id );
						name_label			= skill.Name;
						name_detaile		= skill.Description;
						icon_id				= skill.IconId;

						// 戦略スキルかEXスキルかで繋がるルートを分ける
						// スキル内かEX内が取得できているか
						if(!is_ex_slot) {
							is_lock				= true;
						}
						else {
							if(premiumData != null && premiumData.t_skill_num > 0) {
								is_lock			= true;
							}
							else {
								is_lock_ex		= true;
							}
						}
						break;

					case 2:		// 未登録（登録可能）
						name_label			= "未登録";
						name_detaile		= "追加ボタンからスキルを選んでください";

						if(!is_me) name_detaile = string.Empty; // 他プレイヤーではヘルプメッセージはn要らない

						icon_id				= 0;
						level				= 0;
						is_add				= true;
						break;

					case 3:        // 未登録（レベルロック）
						var tableMessage = LDBManager.Instance.GetTable<LdbMessage> ();
						name_label			= tableMessage.GetMessage (LOCKED_SLOT_DESC_MSG_ID);

						if(!is_me) name_label = string.Empty;	// 他プレイヤーではヘルプメッセージはn要らない

						name_detaile		= string.Empty;
						icon_id				= 0;
						level				= 0; 
						is_lock_awake		= true;
						break;

					case 4:		// Slot Not Unlocked yet
						return;
				}

				// A friend's view clears the lock, add and EX-lock flags but keeps is_lock_awake.
				if (!is_me) {
						// 他プレイヤーの場合
						is_lock = false;
						is_add = false;
						is_lock_ex = false;	// EX枠
				}

				// プレフブを生成
				var skill_panel = Resources.Load("Prefabs/UI_Parts/ManagerProfile/SkillPanel");

				GameObject obj = NGUITools.AddChild (skill_root.gameObject, skill_panel as GameObject);
				if (null != obj) {
						// Names start with the two-digit slot number, e.g. slot_index 0 becomes
						// 01_. EX and normal panels both count from 01.
						obj.name = slot_number.ToString ("d2") + "_" + obj.name;
						ManagerSkillPanelController controller = obj.GetComponent<ManagerSkillPanelController> ();
						if (null != controller) {
								controller.Init (slot_number, name_label, name_detaile, level, icon_id, scale, is_empty, is_lock, is_add, is_lock_awake, is_lock_ex, _message_receiver, is_ex_slot);
						}
				}
		}

		// 他のユーザー
		private void InitSkillPanellOtherUser(int slot_index, bool is_ex_slot, GameObject _message_receiver)
		{
			var table = LDBManager.Instance.GetTable<LdbTacticalSkill> ();
			var table_fri = LDBManager.Instance.GetTable<LdbFriend> ();

			int slot_number = slot_index + 1;
			bool is_empty = false;
			float scale = -1;
			string name_label = string.Empty;
			string name_detaile = string.Empty;
			int level = 0;
			int icon_id = 0;
			bool is_lock = false;
			bool is_add = false;
			bool is_lock_awake = false;
			bool is_lock_ex = false; 

		// An EX slot counts as filled whenever its id is not -1, and a normal slot only at status
		// 1. The level is raised to at least 1, and name, description and icon come from the
		// player's own skill table by id.
		if ((is_ex_slot && table_fri.manager_profile.ex_tactical_skills [slot_index].id != -1) || (!is_ex_slot && table_fri.manager_profile.tactical_skills [slot_index].status == 1)) {
					int skill_id = !is_ex_slot ? table_fri.manager_profile.tactical_skills [slot_index].id : table_fri.manager_profile.ex_tactical_skills [slot_index].id;
					level = !is_ex_slot ? table_fri.manager_profile.tactical_skills [slot_index].level : table_fri.manager_profile.ex_tactical_skills [slot_index].level;
					level = 1 <= level ? level : 1;
					var skill = table.GetSkillInfo( skill_id );
					name_label			= skill.Name;
					name_detaile		= skill.Description;
					icon_id				= skill.IconId;


		} else if (!is_ex_slot && table_fri.manager_profile.tactical_skills [slot_index].status == 2) {	// 未登録（登録可能）
					name_label			= "未登録";
					name_detaile		= string.Empty;

					icon_id				= 0;
					level				= 0;
					is_add				= true;
		} else if (!is_ex_slot && table_fri.manager_profile.tactical_skills [slot_index].status == 3) {	// 未登録（レベルロック）
			name_label			= string.Empty;
			name_detaile		= string.Empty;

			icon_id				= 0;
			level				= 0;
			is_lock_awake		= true;
			} else if (!is_ex_slot && table_fri.manager_profile.tactical_skills [slot_index].status == 4) {	// 未登録（登録不可）
			return;
			}


			// Only is_lock_awake survives here. So a status 2 slot shows 未登録 without the add flag,
			// and an EX slot with id -1 would get an empty panel.
			is_lock = false;
			is_add = false;
			is_lock_ex = false;		// EX枠

			var skill_panel = Resources.Load("Prefabs/UI_Parts/ManagerProfile/SkillPanel");

			GameObject obj = NGUITools.AddChild (skill_root.gameObject, skill_panel as GameObject);
			if (null != obj) {
				obj.name = slot_number.ToString ("d2") + "_" + obj.name;
				ManagerSkillPanelController controller = obj.GetComponent<ManagerSkillPanelController> ();
				if (null != controller) {
					controller.Init (slot_number, name_label, name_detaile, level, icon_id, scale, is_empty, is_lock, is_add, is_lock_awake, is_lock_ex, _message_receiver, is_ex_slot);
				}
			}
		}


}
