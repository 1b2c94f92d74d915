/*
 * Shows a confirmation popup that compares the player's current deck with a recommended
 * eleven-player formation and, on confirmation, writes that formation into the local deck table.
 * Init reads the current totals through UI_get_comm_datas, sums the new members' values from
 * LdbMyPlayer, marks each stat as up or down, and passes the members to the field manager for
 * display. OnClickYes relies on the team_members and team_formation that Init stores, so Init must
 * run first. After saving, it messages the player formation screen found in Awake and closes the
 * popup.
 */
using UnityEngine;
using System.Collections;

public class auto_formation_confirm_popup : SeqPopup {
	public UILabel	offenseLabel;	// 攻撃力ラベル
	public UILabel	defenceLabel;	// 守備力ラベル
	public UILabel	costLabel;		// コストラベル
	public UILabel	offenseLabel_bef;	// 攻撃力ラベル
	public UILabel	defenceLabel_bef;	// 守備力ラベル
	public UILabel	costLabel_bef;		// コストラベル
	public GameObject	field;
	public ui_auto_formation_confirm_FieldManager	fieldmanager;
	public UISprite	spr_defence_attribute;	// 守備属性.
	public UISprite	spr_defence_attribute_bef;	// 守備属性.
	
	public GameObject offence_up_sign;
	public GameObject offence_down_sign;
	public GameObject defence_up_sign;
	public GameObject defence_down_sign;
	public GameObject cost_up_sign;
	public GameObject cost_down_sign;

	/// <summary>
	/// Found by scene path in Awake and may be null, which OnClickYes checks before sending its
	/// message.
	/// </summary>
	private GameObject go_player_hensei;

	private long[] team_members;	// 編成メンバー
	private UI_formation_datas.E_FORMATION team_formation;	// 編成フォーメーション

	private const float PARAM_VALUE_AREA_WIDH = 180f;
	private const float AFTER_PARAM_VALUE_AREA_WIDH = 130f;

	private Color up_color = new Color(255.0f / 255.0f, 36.0f / 255.0f, 0.0f / 255.0f);
	private Color down_color = new Color(0.0f / 255.0f, 222.0f/ 255.0f, 255.0f/ 255.0f);
	
	/// <summary>
	/// NGUI colour markup prefix; each bench or bonus suffix is closed with [-] so only the added
	/// part is tinted.
	/// </summary>
	private string bench_label_color = "[ff8800]";

	private void Awake()
	{
		go_player_hensei = UnityEngine.GameObject.Find("UI Root (2D)/UICamera/ui_player_hensei(Clone)");
	}

	/// <summary>
	/// 編成選手の初期化.
	/// </summary>
	public void Init(ArrayList _selected_ids,UI_formation_datas.E_FORMATION _formation) {

		team_formation = _formation;

		// 編成を確定するメンバーを取得する.
		team_members = new long[11];
		for(int i = 0 ; i < team_members.Length ;i++){
			// Each ArrayList entry must be a boxed long, because unboxing to long throws if it
			// holds an int or any other type; fewer than eleven entries throws an index error.
			team_members[i] = (long)_selected_ids[i];	// 選択されている選手ID
		}

		// 育成反映前
		// ベンチ一行目の攻撃力の数字設定
		int my_deckingk_formation_before_total_of = UI_get_comm_datas.GetTotalOffenceMyDeck();
		// Bench and coach offence are kept apart from the starters so the label can show them as a
		// coloured addition: starters 1200 with bench plus coach 150 gives "1200[ff8800]+150[-]",
		// while 0 shows only "1200".
		int bench_before_plus_offence_point = UI_get_comm_datas.GetBenchTotalOffenceMyDeck();
		bench_before_plus_offence_point += UI_get_comm_datas.GetCoachOffenceMyDeck();
		offenseLabel_bef.text = System.Convert.ToInt32(my_deckingk_formation_before_total_of).ToString("D");
		if(bench_before_plus_offence_point > 0) {
			offenseLabel_bef.text += bench_label_color+"+"+System.Convert.ToInt32(bench_before_plus_offence_point).ToString("D")+"[-]";
		}
		UI_PDP_Utils.SetUILabelWidth(offenseLabel_bef,PARAM_VALUE_AREA_WIDH);
		
		// ベンチ一行目の守備力の数字設定
		int my_deckingk_formation_before_total_df = UI_get_comm_datas.GetTotalDefenceMyDeck();
		int bench_before_plus_defence_point = UI_get_comm_datas.GetBenchTotalDefenceMyDeck(); 
		bench_before_plus_defence_point += UI_get_comm_datas.GetCoachDiffenceMyDeck();
		defenceLabel_bef.text = System.Convert.ToInt32(my_deckingk_formation_before_total_df).ToString("D");
		if(bench_before_plus_defence_point > 0) {
			defenceLabel_bef.text += bench_label_color+"+"+System.Convert.ToInt32(bench_before_plus_defence_point).ToString("D")+"[-]";
		}
		UI_PDP_Utils.SetUILabelWidth(defenceLabel_bef,PARAM_VALUE_AREA_WIDH);
		
		// ベンチ一行目のコストの数字設定
		int my_deckingk_formation_before_total_cost = UI_get_comm_datas.GetTotalCostMyDeck();
		int bench_before_plus_cost = UI_get_comm_datas.GetBenchTotalCostMyDeck(); 
		bench_before_plus_cost += UI_get_comm_datas.GetHeadCoachCostMyDeck();
		costLabel_bef.text = System.Convert.ToInt32(my_deckingk_formation_before_total_cost).ToString("D");
		if(bench_before_plus_cost > 0) {
			costLabel_bef.text += bench_label_color+"+"+System.Convert.ToInt32(bench_before_plus_cost).ToString("D")+"[-]";
		}
		// The before cost label reads used/limit, e.g. 80 used plus 12 from bench and coach,
		// against a limit of 100 plus a GetCurrentHcoCostBonus of 5, reads 80+12/100+5 with each
		// addition tinted.
		costLabel_bef.text+="/";
		
		LdbUser udt = LDBManager.Instance.GetTable<LdbUser>();
		int max_total_cost = udt.Formation_cost_max;
		int hco_cost_bonus = hco_select_TeamPanel.GetCurrentHcoCostBonus();

		costLabel_bef.text+= max_total_cost.ToString("D");
		
		if(hco_cost_bonus > 0) {
			costLabel_bef.text += bench_label_color + "+" + System.Convert.ToInt32(hco_cost_bonus).ToString("D") + "[-]";
		}
		UI_PDP_Utils.SetUILabelWidth(costLabel_bef,PARAM_VALUE_AREA_WIDH);
		

		// -----------------------
		// 育成反映後
		// 攻撃力の数字設定
		int total_of = TotalOF(team_members);
		offenseLabel.text = "" + total_of;
		UI_PDP_Utils.SetUILabelWidth(offenseLabel,AFTER_PARAM_VALUE_AREA_WIDH);

		// 守備力の数字設定
		int total_df = TotalDF(team_members);
		defenceLabel.text = "" + total_df;
		UI_PDP_Utils.SetUILabelWidth(defenceLabel,AFTER_PARAM_VALUE_AREA_WIDH);
		
		// コストの数字設定
		int total_cost = GetCost(team_members);
		costLabel.text = CostString(team_members);
		UI_PDP_Utils.SetUILabelWidth(costLabel,AFTER_PARAM_VALUE_AREA_WIDH);

		// Both signs are hidden first so at most one shows; when the before sum equals the new
		// total neither shows and the label keeps its colour. Example: before 1200+150=1350
		// against a new 1400 shows the up sign in up_color.
		offence_up_sign.SetActive(false);
		offence_down_sign.SetActive(false);
		
		if( (my_deckingk_formation_before_total_of+bench_before_plus_offence_point) < total_of) {
			offence_up_sign.SetActive(true);
			offenseLabel.color = up_color;
			
		}else if( (my_deckingk_formation_before_total_of+bench_before_plus_offence_point) > total_of) {
			offence_down_sign.SetActive(true);
			offenseLabel.color = down_color;
		}
		
		defence_up_sign.SetActive(false);
		defence_down_sign.SetActive(false);
		if( (my_deckingk_formation_before_total_df+bench_before_plus_defence_point) < total_df) {
			defence_up_sign.SetActive(true);
			defenceLabel.color = up_color;

		}else if( (my_deckingk_formation_before_total_df+bench_before_plus_defence_point) > total_df) {
			defence_down_sign.SetActive(true);
			defenceLabel.color = down_color;
		}
		
		cost_up_sign.SetActive(false);
		cost_down_sign.SetActive(false);
		if( (my_deckingk_formation_before_total_cost+bench_before_plus_cost) < total_cost) {
			cost_up_sign.SetActive(true);
			costLabel.color = up_color;

		}else if( (my_deckingk_formation_before_total_cost+bench_before_plus_cost) > total_cost) {
			cost_down_sign.SetActive(true);
			costLabel.color = down_color;
		}


		// 守備属性
		// 設定する属性
		UI_get_comm_datas.E_DEFENCE_ATTRIBUTE my_deckingk_defence_attribute_bef = UI_get_comm_datas.GetDefenceAttribute(true);	// 育成前の情報で属性を取る
		// Attribute values other than these three cases leave the sprite name unchanged.
		switch (my_deckingk_defence_attribute_bef) {
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.POWER:
				spr_defence_attribute_bef.spriteName = "text_POW";
				break;

			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.SPEED:
				spr_defence_attribute_bef.spriteName = "text_SPE";
				break;

			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.TECHNIQUE:
				spr_defence_attribute_bef.spriteName = "text_TCH";
				break;
		}
		
		// 設定する属性
		UI_get_comm_datas.E_DEFENCE_ATTRIBUTE defence_attribute = UI_get_comm_datas.GetDefenceAttribute(team_members);	// 配列を元に属性を取る
		switch (defence_attribute) {
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.POWER:
				spr_defence_attribute.spriteName = "text_POW";
				break;
			
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.SPEED:
				spr_defence_attribute.spriteName = "text_SPE";
				break;
			
			case UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.TECHNIQUE:
				spr_defence_attribute.spriteName = "text_TCH";
				break;
		}

		// フィールドの初期化
		fieldmanager.Init(team_members,_formation);
	}

    /// <summary>
    /// 攻撃力の合計を取得
    /// </summary>
	private int TotalOF(long[] plyId) {
		int total = 0;
		for (int i = 0; i < plyId.Length; i++) {
			LdbMyPlayer.MyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerByMngId(plyId[i]);
			total += UI_get_comm_datas.get_player_ofTotal(player);
		}
		return total;
	}

	/// <summary>
	/// 守備力の合計を取得
	/// </summary>
	private int TotalDF(long[] plyId) {
		int total = 0;
		for (int i = 0; i < plyId.Length; i++) {
			LdbMyPlayer.MyPlayer player = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerByMngId(plyId[i]);
			total += UI_get_comm_datas.get_player_dfTotal(player);
		}
		return total;
	}

	/// <summary>
	/// コストを取得
	/// </summary>
	private string CostString(long[] plyId) { 
		int total = GetCost(plyId);
		int formationTotal = UI_get_comm_datas.GetCostMax();
		return total.ToString() + " / " + formationTotal.ToString();
	}

	/// <summary>
	/// コストを取得
	/// </summary>
	private int GetCost(long[] plyId) {
		int total = 0;
		for (int i = 0; i < plyId.Length; i++) {
			PlayerMasterAsset pmAsset = LDBManager.Instance.GetTable<LdbMyPlayer>().GetPlayerMasterByMngId(plyId[i]);
			total += pmAsset.formation_cost;
		}
		return total;
	}

	/// <summary>
	///クリックでポップアップを閉じる.
	/// </summary>
	private void OnClickNo() {
		// The is_closing guard keeps repeated taps from starting a second close.
		if(!is_closing) {
			Close();
		}
	}

	/// <summary>
	///クリックでポップアップを閉じる.
	/// </summary>
	private void OnClickYes() {

		// The formation goes to the deck whose deck_id matches the user's Deck_id; if none
		// matches, no formation is written.
		LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
		int my_deck_id = ldbUser.Deck_id;
		LdbDeck decks = LDBManager.Instance.GetTable<LdbDeck>();

		for (int i = 0; i < decks.decks.Length; i++)
		{
			if(my_deck_id == decks.decks[i].deck_id)
			{
				decks.decks[i].formation = System.Convert.ToInt32(team_formation);	// 編成したフォーメーションを反映
				break;
			}
		}
		// A negative index means no current deck was found, and then members, roles, bench, plan
		// and head coach are all left untouched.
		int my_deck_index = UI_get_comm_datas.GetMyDeckIndex();
		if(0 <= my_deck_index)
		{
			bool my_keyman_has_been_included = false;
			bool my_ck_has_been_included = false;
			bool my_fk_has_been_included = false;
			bool my_pk_has_been_included = false;
			
			// Members are written and checked in one pass, and each role id is compared against
			// every new member, so a role held by any of the eleven stays set.
			for (int i = 0; i < 11  ; i++) {
				decks.decks[my_deck_index].player_mng_id[i] = team_members[i];
				
				// オススメ編成実行した際、

				// 現在のキーマンが編成に含まれていたか.
				// 現在のCKが編成に含まれていたか.
				// 現在のFKが編成に含まれていたか.
				// 現在のPKが編成に含まれていたか.
				// を確認して
				// 含まれていなければ、キーマン,CK,FK,PKを再セットする.

				if(decks.decks[my_deck_index].player_mng_id[i] == decks.decks[my_deck_index].keyman_player_mng_id) {
					// キーマンが編成に含まれていた
					my_keyman_has_been_included = true;
				}
				
				if(decks.decks[my_deck_index].player_mng_id[i] == decks.decks[my_deck_index].ck_player_mng_id){
					// ck
					my_ck_has_been_included = true;
				}
				
				if(decks.decks[my_deck_index].player_mng_id[i] == decks.decks[my_deck_index].fk_player_mng_id) {
					// fk
					my_fk_has_been_included = true;
				}

				if(decks.decks[my_deck_index].player_mng_id[i] == decks.decks[my_deck_index].pk_player_mng_id){
					// pk
					my_pk_has_been_included = true;
				}
				
				// field_pos<= fieldmenber座標（0〜1.0）
				Vector2 pos = Vector2.zero;
				// Slot i reads formation entry 3+i, so slot 0 uses entry 3 and slot 10 uses entry
				// 13.
				UI_formation_datas.s_position_data data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(System.Convert.ToInt32(team_formation), (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + i));
				// The 0–1 position is scaled to a 192.5 by 255 area, passed through AdjustGrid
				// there, and divided back so field_pos stays in the 0–1 range; e.g. 0.5, 0.4
				// becomes 96.25, 102 before adjustment.
				pos.x = data.position_x * 192.5f;
				pos.y = data.position_y * 255.0f;
				
				pos = UI_formation_datas.AdjustGrid(pos);
				pos.x = pos.x / 192.5f;
				pos.y = pos.y / 255.0f;
				decks.decks[my_deck_index].field_pos[i] = pos;
			}
			
			// ReSetRoll runs only after all eleven ids are in place, so it works on the new
			// lineup.
			if( false == my_keyman_has_been_included ) {
				// 編成に含まれていない
				decks.decks[my_deck_index].keyman_player_mng_id = UI_get_comm_datas.ReSetRoll(decks.decks[my_deck_index], UI_get_comm_datas.E_ROLL.KEYMAN);	// キーマン再設定
			}
			
			if(false == my_ck_has_been_included){
				// ck
				decks.decks[my_deck_index].ck_player_mng_id = UI_get_comm_datas.ReSetRoll(decks.decks[my_deck_index], UI_get_comm_datas.E_ROLL.CK);
			}
			
			if(false == my_fk_has_been_included) {
				// fk
				decks.decks[my_deck_index].fk_player_mng_id = UI_get_comm_datas.ReSetRoll(decks.decks[my_deck_index], UI_get_comm_datas.E_ROLL.FK);
			}
			
			if(false == my_pk_has_been_included){
				// pk
				decks.decks[my_deck_index].pk_player_mng_id = UI_get_comm_datas.ReSetRoll(decks.decks[my_deck_index], UI_get_comm_datas.E_ROLL.PK);
			}
			
			// ベンチ初期化
			// ロール初期化
			decks.decks[my_deck_index].bench_info.player_mng_ids = new long[] { -1,-1,-1,-1,-1 };		// ベンチ選手
			decks.decks[my_deck_index].bench_info.keyman_mng_id = -1;		// ベンチキーマン選手

			// 本日のプランも消す
			decks.decks[my_deck_index].plan.Clear();
			
			// 監督も初期化
			decks.decks[my_deck_index].headcoach_mng_id = -1;
		}
		
		if(null != go_player_hensei){
			// Sent by method name; the popup closes afterwards whether or not the formation screen
			// was found.
			go_player_hensei.SendMessage("OnSelectOsusumeHensei");	// フォーメーション確認ポップアップ側で受け取る(SeqNameOfPlayerHensei.cs)
		}
		if(!is_closing) {
			Close();
		}
	}

}
