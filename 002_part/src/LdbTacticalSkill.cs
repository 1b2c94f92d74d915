/*
 * Holds the player's tactical-skill state: unlocked skills, normal and EX slots, slot and skill
 * unlock terms, the experience and correction tables, and the filter settings of the selection
 * screen. ResponseTacticalSkill fills all of it from one JSON reply whose entries are keyed by
 * two-digit strings. It then pads every deck's skill arrays to the slot counts and loads the saved
 * filters before setting IsReady. Each user action (unlock a slot or skill, bring up a skill, set
 * a normal or EX slot) starts a coroutine that runs a network command and waits for it. The unlock
 * and set coroutines change local lists only when the command reports no error, then fire a
 * one-shot callback and clear it. Slot contents move between this table and LdbDeck entries
 * through CopySettingSkillFromDeck and CopySettingSkillForDeck.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// exp_table, skill_change_medal and effect_correct_value stay null until ResponseTacticalSkill or
/// the tutorial setup assigns them, so the query methods that read them need IsReady first.
/// </summary>
public class LdbTacticalSkill : LDBTableBase {
	// 実装フラグ
	public const bool PENDING_TACTICAL_SKILL = (false);

	/**
	 * 解放スロット解除条件データセット
	 */
	public struct SlotUnLockTerms
	{
		public int id;
		public UnlockTermsCategory category;
		public int param_1;
		public int param_2;
		/// <summary>
		/// Flag 1 means the term can be used: UnLockSlot refuses any other value, and a successful
		/// _unlock_slot sets it to 2.
		/// </summary>
		public int flag;
	}
	
	/**
	 * 戦コンスキル解除条件
	 */
	public struct SkillUnLockTerms
	{
		public int id;
		public UnlockTermsCategory category;
		public int param_1;
		public int param_2;
		/// <summary>
		/// Same flag rule as for slot terms, with UnLockSkill and _unlock_skill in place of the
		/// slot methods.
		/// </summary>
		public int flag;
		/// <summary>
		/// The tutorial setup makes this equal to the term id.
		/// </summary>
		public int skill_id;
	}
	
	/**
	 * 解放済みスキル
	 */
	public struct UnLockedSkill
	{
		public int skill_id;
		public int level;
		public int exp;
		/// <summary>
		/// ResponseTacticalSkill sets the before values equal to the current ones, and
		/// ResponseBringUpSkill copies the previous level and exp into them, so the difference is
		/// the gain from the last bring-up.
		/// </summary>
		public int before_level;
		public int before_exp;
		public DateTime get_date;
	}
	
	/**
	 * スロットデータセット
	 */
	public struct Slot
	{
		public int status; // 状態（0:表示無0、1:スキルセット済み、2:スキル未セット、3:解放可、4:解放no条件なし)
		/// <summary>
		/// Local writes use -1 for an empty slot, and EX slot parsing treats any id at or below 0
		/// as empty.
		/// </summary>
		public int skill_id; // 解放済みスキルID
	}

	/**
	 * スキル経験値テーブル
	 */
	public struct SkillExpTable
	{
		public int id; // 表示優先度
		/// <summary>
		/// GetExp matches this against the group id of the skill's first effect, and tells the rows
		/// of one group apart by level.
		/// </summary>
		public int g_id; // グループID
		public int level; // レベル
		public int exp; // 次のレベルまでの経験値
	}

	/// <summary>
	/// Start and ClubLevel share the value 1, so Coin is 2, Cost is 3 and so on up to CupWin 7 and
	/// Max 8. A JSON int cast to this enum takes whichever member has that value.
	/// </summary>
	public enum UnlockTermsCategory
	{
		/// <summary>
		/// The two GetXUnlockTerm queries return a term with this category when no term matches.
		/// </summary>
		None = -1,
		Start = 1,
		ClubLevel = 1, // クラブレベル　　param1:現在のlv　param2:最大lv
		Coin, // 3日間続けてコインを稼ぐ  param1:日数　param2:毎日何割以上か
		Cost, // 累計プレイコスト　　param1:コスト（仮）
		OF, // N戦以上連続で得点する　　param1:回数
		DF, // N戦以上連続で失点しない　param1:回数
		WtWin, // Nポイント以上の差をつけて勝つ
		CupWin, // クラブカップで優勝する
		Max
	};

	// スキルデフォルト値
	public float[,] effect_correct_value;
	/// <summary>
	/// GetSkillChangeMedal indexes this by exp group id minus one. It is filled from section 07 of
	/// the reply.
	/// </summary>
	public int[] skill_change_medal;
	public int skill_slot_change_medal = 0;
	public SkillExpTable[] exp_table;

	private int[] bring_up_skill_id;

	// 戦コン設定画面用フィルター
	public enum E_FILTER_KIND
	{
		NONE = -1,
		GET,
		LEVEL,
		KIND,
		WEATHER,
		MAX
	};

	/// <summary>
	/// NOT_SELECT is 0, and every filter kind starts at it when the settings are loaded.
	/// </summary>
	public enum E_FILTER_SELECTION_STATUS
	{
		NOT_SELECT = 00,
		SELECT_01,
		SELECT_02
	};

	/// <summary>
	/// Indexed by E_FILTER_KIND value, so the order must stay GET, LEVEL, KIND, WEATHER. These
	/// strings are also the keys in the saved filter text.
	/// </summary>
	private string[] KIND_KEY = { "GET", "LEVEL", "KIND", "WEATHER" };

	// 戦コン設定画面用フィルターの状態保存
	private Dictionary<string, int> filter_settings = new Dictionary<string, int>();
	
	/// <summary>
	/// Every request coroutine shares this flag and resets it before sending, so it only reflects
	/// the request that finished last.
	/// </summary>
	private bool is_last_error = false;
	/// <summary>
	/// Set to true at the end of ResponseTacticalSkill; nothing in this class sets it back to
	/// false.
	/// </summary>
	private bool is_ready = false;

	public bool IsLastError {
		set { is_last_error = value; }
		get { return(is_last_error); }
	}

	public bool IsReady {
		get { return(is_ready); }
	}

	public List<SlotUnLockTerms> slot_unlock_terms = new List<SlotUnLockTerms>();	// スロット解除条件リスト
	public List<SkillUnLockTerms> skill_unlock_terms = new List<SkillUnLockTerms>();	// 戦コンスキル解除条件リスト
	public List<UnLockedSkill> unlocked_skills = new List<UnLockedSkill>();	// 戦コンスキル解除済みリスト
	public List<Slot> slots = new List<Slot> { }; // スロット
	public List<Slot> ex_slots = new List<Slot> { }; // EXスロット
	/// <summary>
	/// ResponseSellSkill sets these and ClearSellSkillResponse resets them to -1, so -1 means no
	/// sell reply has come since the last clear.
	/// </summary>
	public int getSellMedal = 0;
	public int getOverMedal = 0;
	/// <summary>
	/// Stays 5 until section 03 of the reply replaces it. GetExp clamps levels to this value.
	/// </summary>
	public int max_level = 5; // 戦コンスキルの最大Lv

	#region レスポンスハンドラ
	/// <summary>
	/// Rebuilds every list and table from one reply. The sections are: 00 unlocked skills, 01
	/// slots, 09 optional EX slots, 02 correction table, 03 max level, 04 exp table, 05 slot terms,
	/// 06 skill terms, 07 change medals and 08 slot change medal. Items inside a section are looked
	/// up as "00", "01" and so on from the loop index, so they must be numbered from zero without
	/// gaps.
	/// </summary>
	public void ResponseTacticalSkill(JsonData j) {
		// 解放済みスキル一覧
		if(null == unlocked_skills) {
			unlocked_skills = new List<UnLockedSkill>();
		}
		unlocked_skills.Clear();
		
		// If the first unlocked entry has -1 as its first field, the list counts as empty: count
		// becomes 0 and that entry is not parsed.
		int count = j["00"].Count;
		if (-1 == (int)j["00"]["00"]["00"])
		{
			count = 0;
		}
		// data is a struct reused on every pass. Add stores a copy, so overwriting its fields for
		// the next entry leaves earlier entries unchanged.
		UnLockedSkill data = new UnLockedSkill();
		string key;
		for (int i = 0; i < count; i++)
		{
			// Example: i = 3 gives key "03" and i = 12 gives "12".
			key = String.Format("{0:D2}", i);
			data.skill_id = (int)j["00"][key]["00"];
			data.level = (int)j["00"][key]["01"];
			data.exp = (int)j["00"][key]["02"];
			// DateTime.Parse throws a FormatException if the text is not a recognizable date.
			data.get_date = DateTime.Parse(j["00"][key]["03"].ToString());
			// After a full reload the before and current values are equal, so no gain is shown.
			data.before_level = data.level;
			data.before_exp = data.exp;
			unlocked_skills.Add(data);
		}
		
		// スロットデータ
		if(null == slots) {
			slots = new List<Slot>();
		}
		slots.Clear();
		
		count = j["01"].Count;
		Slot slot_info = new Slot();
		for (int i = 0; i < count; i++)
		{
			key = String.Format("{0:D2}", i);
			slot_info.status = (int)j["01"][key]["00"];
			slot_info.skill_id = (int)j["01"][key]["01"];
			slots.Add(slot_info);
		}
		
		// EXスロットデータ
		if(null == ex_slots) {
			ex_slots = new List<Slot>();
		}
		ex_slots.Clear();
		
		// Section 09 is optional; without it ex_slots stays empty. EX entries carry only a skill
		// id, and their status is derived from it.
		if (((IDictionary)j).Contains("09"))
		{
			count = j["09"].Count;
			slot_info = new Slot();
			for (int i = 0; i < count; i++)
			{
				key = String.Format("{0:D2}", i);
				slot_info.skill_id = (int)j["09"][key]["00"];
				// Example: skill id 15 gives status 1, while 0 or -1 gives status 2.
				slot_info.status = (0 >= slot_info.skill_id)? 2: 1;
				ex_slots.Add(slot_info);
			}
		}
		// Must run after both slot lists are rebuilt, because it resizes each deck's arrays to
		// slots.Count and ex_slots.Count.
		NormalizeAllDeckSlotCount();
		
		// スキル回復量テーブル
		int t_count = j["02"].Count;
		// Every row is read with the first row's column count. Example: 3 groups of 5 levels give
		// a [3,5] array, which GetEffectCorrectValue reads as [group-1, level-1].
		int d_count = j["02"]["00"].Count;
		effect_correct_value = new float[t_count, d_count];
		for (int i = 0; i < t_count; i++)
		{
			string t_key = String.Format("{0:D2}", i);
			for (int j2 = 0; j2 < d_count; j2++)
			{
				string d_key = String.Format("{0:D2}", j2);
				effect_correct_value[i, j2] = float.Parse(j["02"][t_key][d_key].ToString());
			}
		}
		
		// 戦コンスキルの最大Lv
		max_level = (int)j["03"];
		
		// スキル経験値テーブル
		t_count = j["04"].Count;
		exp_table = new SkillExpTable[t_count];
		for (int i = 0; i < t_count; i++)
		{
			string key2 = String.Format("{0:D2}", i);
			// Exp rows are read by position 0 to 3, not by two-digit keys like the other sections.
			exp_table[i].id = (int)j["04"][key2][0];
			exp_table[i].g_id = (int)j["04"][key2][1];
			exp_table[i].level = (int)j["04"][key2][2];
			exp_table[i].exp = (int)j["04"][key2][3];
		}
		
		// スロット解除条件リスト
		if(null == slot_unlock_terms) {
			slot_unlock_terms = new List<SlotUnLockTerms>();
		}
		slot_unlock_terms.Clear();
		
		count = j["05"].Count;
		for (int i = 0; i < count; i++)
		{
			SlotUnLockTerms csl_component = new SlotUnLockTerms();
			string set_key = String.Format("{0:D2}", i);
			csl_component.id = (int)j["05"][set_key]["00"];
			// The int is cast to the enum with no range check, so an unknown value is kept and
			// never equals a named category in the queries.
			csl_component.category = (UnlockTermsCategory)(int)j["05"][set_key]["01"];
			csl_component.param_1 = (int)j["05"][set_key]["02"];
			csl_component.param_2 = (int)j["05"][set_key]["03"];
			csl_component.flag = (int)j["05"][set_key]["04"];
			slot_unlock_terms.Add(csl_component);
		}
		
		// 戦コンスキル解除条件リスト
		if(null == skill_unlock_terms) {
			skill_unlock_terms = new List<SkillUnLockTerms>();
		}
		skill_unlock_terms.Clear();
		
		count = j["06"].Count;
		for (int i = 0; i < count; i++)
		{
			SkillUnLockTerms tcsl_component = new SkillUnLockTerms();
			string t_key = String.Format("{0:D2}", i);
			tcsl_component.id = (int)j["06"][t_key]["00"];
			tcsl_component.category = (UnlockTermsCategory)(int)j["06"][t_key]["01"];
			tcsl_component.param_1 = (int)j["06"][t_key]["02"];
			tcsl_component.param_2 = (int)j["06"][t_key]["03"];
			tcsl_component.flag = (int)j["06"][t_key]["04"];
			tcsl_component.skill_id = (int)j["06"][t_key]["05"];
			skill_unlock_terms.Add(tcsl_component);
		}
		
		// スキル変更に必要なメダル
		count = j["07"].Count;
		skill_change_medal = new int[count];
		for (int i = 0; i < count; i++)
		{
			string ccsm_key = String.Format("{0:D2}", i);
			skill_change_medal[i] = (int)j["07"][ccsm_key];
		}
		
		skill_slot_change_medal = (int)j["08"];

		// Runs after the data, so a reload also resets the in-memory filter choices to what was
		// last saved.
		LoadTacticalSkillSelectionSettings();

		is_ready = true;
	}
	
	// 戦コンスキルを解放する
	public void ResponseUnLockSlot(JsonData j) {
		// Stores the first reply value. _unlock_slot resets this field to 0 before each request.
		unlock_slot_error = (int)j["00"];
	}
	
	// スキルを解放する
	public void ResponseUnLockSkill(JsonData j) {
		unlock_skill_error = (int)j["00"];
	}
	
	// 戦コンスキルを育成する
	public void ResponseBringUpSkill(JsonData j) {
		// Updates only skills already in unlocked_skills and ignores ids with no match. The old
		// level and exp move into the before fields and get_date is kept. Example: a skill at
		// level 1, exp 0 returned as level 2, exp 40000 ends with before 1/0 and current 2/40000.
		int count = j["00"].Count;
		UnLockedSkill data = new UnLockedSkill();
		for (int i = 0; i < count; i++)
		{
			string key = String.Format("{0:D2}", i);
			data.skill_id = (int)j["00"][key]["00"];
			data.level = (int)j["00"][key]["01"];
			data.exp = (int)j["00"][key]["02"];
			
			for (int j2 = 0; j2 < unlocked_skills.Count; j2++)
			{
				UnLockedSkill temp = unlocked_skills[j2];
				if (temp.skill_id == data.skill_id)
				{
					data.before_level = unlocked_skills[j2].level;
					data.before_exp = unlocked_skills[j2].exp;
					data.get_date = unlocked_skills[j2].get_date;
					// List elements are structs, so the changed copy has to be written back by
					// index.
					unlocked_skills[j2] = data;
					break;
				}
			}
		}
	}
	
	// 戦コンスキルをスロットに設定する
	public void ResponseSetSkillToSlot(JsonData j) {
		set_skill_to_slot_error = (int)j["00"];
	}

	// 戦コンスキルをEXスロットに設定する
	public void ResponseSetSkillToExSlot(JsonData j) {
		set_skill_to_ex_slot_error = (int)j["00"];
	}

	// メダル返却枚数設定
	public void ResponseSellSkill(JsonData j)
	{
		// getSellMedal is passed on to LdbUser.SetMedal. getOverMedal is only stored, for
		// GetSellSkillOverMedal.
		getSellMedal = (int)j["00"];
		getOverMedal = (int)j["01"];
		LDBManager.Instance.GetTable<LdbUser>().SetMedal(getSellMedal);
	}
	
	public int GetSellSkillOverMedal()
	{
		return (getOverMedal);
	}
	
	public void ClearSellSkillResponse()
	{
		// Sets both values to -1 so a later reply can be told apart from this cleared state.
		getSellMedal = -1;
		getOverMedal = -1;
	}

	// 戦コンスキル情報更新フラグ
	public bool is_finish_update_tactical_skill_info = false;
	// 戦コンスキル情報更新メソッドコールバック
	public delegate void OnUpdateTacticalSkillInfoFinish(bool is_error);
	/// <summary>
	/// This callback fires once: the coroutine calls it with the error flag and then sets it to
	/// null, so callers must assign it again for each request. The other callbacks in this class
	/// work the same way.
	/// </summary>
	public OnUpdateTacticalSkillInfoFinish onUpdateTacticalSkillInfoFinish = null;

	// 戦コンスキル情報更新
	public void UpdateTacticalSkillInfo()
	{
		// Returns at once. Set the callback before calling, or poll
		// is_finish_update_tactical_skill_info.
		StartCoroutine(_update_tactical_skill_info());
	}
	
	// 戦コンスキル情報更新コルーチン
	IEnumerator _update_tactical_skill_info()
	{
		// Cleared at the start so anyone polling sees false while the request runs.
		is_finish_update_tactical_skill_info = false;
		
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTacticalSkill nc = nm.GetCmd<NwCmdTacticalSkill>();
		is_last_error = false;
		nc.ExecCmd();
		// Yields once per frame until the command reports that it has finished.
		while(!nc.IsFinished()) { yield return null; }
		if(nc.IsError()) {
			// エラー処理
			is_last_error = true;
		}

		// Set before the callback runs, so the callback already sees the finished state.
		is_finish_update_tactical_skill_info = true;
		
		if(onUpdateTacticalSkillInfoFinish != null) {
			onUpdateTacticalSkillInfoFinish(is_last_error);
			onUpdateTacticalSkillInfoFinish = null;
		}
	}
	
	// 戦コンスキルを解除する
	public int unlock_slot_error = 0;
	
	// 戦コンスキルを解除等完了"メソッドコールバック
	public delegate void OnUnLockSlotFinish(bool is_error);
	public OnUnLockSlotFinish onUnLockSlotFinish = null;
	
	// スロットを解放する
	public bool UnLockSlot(int _slot_unlock_terms_id) {
		// 選択された解放項目が解放条件を満たしているか確認
		foreach (SlotUnLockTerms unlock_terms in slot_unlock_terms)
		{
			// Only a matching term whose flag is not 1 blocks the request. An id missing from the
			// list passes this check and is still sent.
			if (unlock_terms.id == _slot_unlock_terms_id)
			{
				if (unlock_terms.flag != 1)
				{
					return false;
				}
			}
		}
		
		// True only means the request was started; the outcome comes through onUnLockSlotFinish
		// and is_last_error.
		StartCoroutine(_unlock_slot(_slot_unlock_terms_id));
		return true;
	}
	
	// 戦コンスキルを解除コルーチン
	IEnumerator _unlock_slot(int _slot_unlock_terms_id) {
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTacticalSkillUnLockSlot nc = nm.GetCmd<NwCmdTacticalSkillUnLockSlot>();
		is_last_error = false;
		// Reset before sending so a code left by an earlier request is not read as this request's
		// result.
		unlock_slot_error = 0;
		nc.ExecCmd(_slot_unlock_terms_id);
		while(!nc.IsFinished()) { yield return null; }
		if(nc.IsError()) {
			// エラー処理
			is_last_error = true;
		}
		else
		{
			// On success, every term with this id gets flag 2, so UnLockSlot refuses it after
			// that.
			for (int i = 0; i < slot_unlock_terms.Count; i++)
			{
				if (slot_unlock_terms[i].id == _slot_unlock_terms_id)
				{
					SlotUnLockTerms temp = slot_unlock_terms[i];
					temp.flag = 2;
					slot_unlock_terms[i] = temp;
				}
			}
		}
		
		if(onUnLockSlotFinish != null) {
			onUnLockSlotFinish(is_last_error);
			onUnLockSlotFinish = null;
		}
	}
	
	// 戦コンスキルを解除したか
	public int unlock_skill_error = 0;
	
	// スキル解除等完了"メソッドコールバック
	public delegate void OnUnLockSkillFinish(bool is_error);
	public OnUnLockSkillFinish onUnLockSkillFinish = null;
	
	// スキルを解放する
	public bool UnLockSkill(int _skill_unlock_terms_id) {
		// 選択された解放項目が解放条件を満たしているか確認
		foreach (SkillUnLockTerms unlock_terms in skill_unlock_terms)
		{
			if (unlock_terms.id == _skill_unlock_terms_id)
			{
				if (unlock_terms.flag != 1)
				{
					return false;
				}
			}
		}
		
		StartCoroutine(_unlock_skill(_skill_unlock_terms_id));
		return true;
	}
	
	// 戦コンスキルを解除コルーチン
	IEnumerator _unlock_skill(int _skill_unlock_terms_id) {
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTacticalSkillUnLockSkill nc = nm.GetCmd<NwCmdTacticalSkillUnLockSkill>();
		is_last_error = false;
		unlock_skill_error = 0;
		nc.ExecCmd(_skill_unlock_terms_id);
		while(!nc.IsFinished()) { yield return null; }
		if(nc.IsError()) {
			// エラー処理
			is_last_error = true;
		}
		else
		{
			// Matching skill terms get flag 2 here; unlocked_skills itself is not changed by this
			// coroutine.
			for (int i = 0; i < skill_unlock_terms.Count; i++)
			{
				if (skill_unlock_terms[i].id == _skill_unlock_terms_id)
				{
					SkillUnLockTerms temp = skill_unlock_terms[i];
					temp.flag = 2;
					skill_unlock_terms[i] = temp;
				}
			}
		}
		
		if(onUnLockSkillFinish != null) {
			onUnLockSkillFinish(is_last_error);
			onUnLockSkillFinish = null;
		}
	}
	
	// 戦コンスキルを育成完了"メソッドコールバック
	public delegate void OnBringUpSkillFinish(bool is_error);
	public OnBringUpSkillFinish onBringUpSkillFinish = null;
	
	// 戦コンスキルを育成する
	public void BringUpSkill(int[] skill_ids, int[] exps, int _game_id, int _w_type_id) {
		// Looks up each skill's exp group from its first effect; an unknown id falls back to table
		// entry 0 through GetSkillInfo. exps is passed on unchanged and lines up with skill_ids by
		// index.
		int[] skillIds = new int[skill_ids.Length];
		int[] expGroupIds = new int[skill_ids.Length];
		for (int i = 0; i < skill_ids.Length; i++)
		{
			skillIds[i] = skill_ids[i];
			expGroupIds[i] = GetSkillInfo(skill_ids[i]).effects[0].ExpTableGroupId;
		}

		StartCoroutine(_bring_up_skill(skillIds, exps, expGroupIds, _game_id, _w_type_id));
	}
	
	// 戦コンスキルを育成する
	IEnumerator _bring_up_skill(int[] skill_ids, int[] exps, int[] exp_group_ids, int _game_id, int _w_type_id) {
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTacticalSkillBringUp nc = nm.GetCmd<NwCmdTacticalSkillBringUp>();
		is_last_error = false;
		// This coroutine changes no local skill data; in this class only ResponseBringUpSkill
		// writes the grown levels.
		nc.ExecCmd(skill_ids, exps, exp_group_ids, _game_id, _w_type_id);
		while(!nc.IsFinished()) { yield return null; }
		if(nc.IsError()) {
			// エラー処理
			is_last_error = true;
		}
		
		if(onBringUpSkillFinish != null) {
			onBringUpSkillFinish(is_last_error);
			onBringUpSkillFinish = null;
		}
	}
	
	// 戦コンスキルを取り付けた結果
	public int set_skill_to_slot_error = 0;

	// 戦コンスキルをスロットに設定したか
	public int set_skill_to_ex_slot_error = 0;
	
	// 戦コンスキルを取り付け"等完了"メソッドコールバック
	public delegate void OnSetSkillToSlotFinish(bool is_error);
	public OnSetSkillToSlotFinish onSetSkillToSlotFinish = null;
	
	// 戦コンスキルを取り付ける
	public void SetSkillToSlot(int set_skill_id, int slot_index) {
		// The coroutine indexes slots with slot_index directly, so the index must be in range. A
		// set_skill_id of -1 empties the slot.
		StartCoroutine(_set_skill_to_slot(set_skill_id, slot_index));
	}
	
	// 戦コンスキルを取り付けるコルーチン
	IEnumerator _set_skill_to_slot(int set_skill_id, int slot_index) {
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTacticalSkillSetSkillToSlot nc = nm.GetCmd<NwCmdTacticalSkillSetSkillToSlot>();
		is_last_error = false;
		set_skill_to_slot_error = 0;
		nc.ExecCmd(set_skill_id, slot_index);
		while(!nc.IsFinished()) { yield return null; }
		if(nc.IsError()) {
			// エラー処理
			is_last_error = true;
		}
		else
		{
			// セットあるいは解除に成功時のみにローカル情報をリフレッシュ
			if (set_skill_to_slot_error == 0)
			{
				// Runs only when the command did not fail and the reply code is 0. An id of -1
				// gives status 2 and skill_id -1; any other id gives status 1 with that id.
				Slot temp = slots[slot_index];
				if (set_skill_id == -1)
				{
					temp.status = 2;
					temp.skill_id = -1;
					slots[slot_index] = temp;
				}
				else
				{
					temp.status = 1;
					temp.skill_id = set_skill_id;
					slots[slot_index] = temp;
				}

				// デッキへ即時反映させる。
				LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
				// Copies the whole slot layout, not just this slot, into deck user.Deck_id.
				// CopySettingSkillForDeck skips a deck index that is out of range or a deck whose
				// id is negative.
				CopySettingSkillForDeck(user.Deck_id);
			}
		}
		
		if(onSetSkillToSlotFinish != null) {
			onSetSkillToSlotFinish(is_last_error);
			onSetSkillToSlotFinish = null;
		}
	}
	
	// メソッドコールバック
	public delegate void OnSetSkillToExSlotFinish(bool is_error);
	/// <summary>
	/// Fires once for the EX slot request and is cleared after it runs.
	/// </summary>
	public OnSetSkillToSlotFinish onSetSkillToExSlotFinish = null;
	
	// 戦コンスキルを取り付ける
	public void SetSkillToExSlot(int set_skill_id, int slot_index) {
		StartCoroutine(_set_skill_to_ex_slot(set_skill_id, slot_index));
	}
	
	// 戦コンスキルを取り付けるコルーチン
	IEnumerator _set_skill_to_ex_slot(int set_skill_id, int slot_index) {
		NetworkManager nm = NetworkManager.Instance;
		NwCmdTacticalSkillSetSkillToExSlot nc = nm.GetCmd<NwCmdTacticalSkillSetSkillToExSlot>();
		is_last_error = false;
		set_skill_to_ex_slot_error = 0;
		nc.ExecCmd(set_skill_id, slot_index);
		while(!nc.IsFinished()) { yield return null; }
		if(nc.IsError()) {
			// エラー処理
			is_last_error = true;
		}
		else
		{
			// セットあるいは解除に成功時のみにローカル情報をリフレッシュ
			if (set_skill_to_ex_slot_error == 0)
			{
				// Same update as in _set_skill_to_slot, applied to ex_slots and guarded by
				// set_skill_to_ex_slot_error.
				Slot temp = ex_slots[slot_index];
				if (set_skill_id == -1)
				{
					temp.status = 2;
					temp.skill_id = -1;
					ex_slots[slot_index] = temp;
				}
				else
				{
					temp.status = 1;
					temp.skill_id = set_skill_id;
					ex_slots[slot_index] = temp;
				}

				// デッキへ即時反映させる。
				LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
				CopySettingSkillForDeck(user.Deck_id);
			}
		}
		
		if(onSetSkillToExSlotFinish != null) {
			onSetSkillToExSlotFinish(is_last_error);
			onSetSkillToExSlotFinish = null;
		}
	}
	#endregion

	#region 各種クエリ
	// スキル情報取得
	public TacticalSkillData.Data GetSkillInfo(int id) {
		// Searches the loaded skill table by Id. An unknown id returns table[0], so the result
		// never tells a miss apart from entry 0.
		foreach (TacticalSkillData.Data data in LoadTacticalSkill.Instance.tactical.table) {
			if (id == data.Id)
			{
				return(data);
			}
		}
		return(LoadTacticalSkill.Instance.tactical.table[0]);
	}

	// 指定スキル取得
	public UnLockedSkill GetUnLockedSkillInfo(int _skill_id) {
		// A skill_id of -1 in the result means the skill is not unlocked. The loop does not stop
		// at a match, so the last match wins if an id appears twice.
		UnLockedSkill data = new UnLockedSkill();
		data.skill_id = -1;
		foreach (UnLockedSkill temp in unlocked_skills)
		{
			if (_skill_id == temp.skill_id)
			{
				data = temp;
			}
		}
		return(data);
	}

	// 現在の経験値取得
	public int GetExp(int id, int level)
	{
		int exp = 0;
		TacticalSkillData.Data data = GetSkillInfo(id);
		// Clamps the level before the lookup. Example: with max_level 5, level 7 reads the level-5
		// row of the skill's group. With no matching row the result is 0; with duplicate rows the
		// last one wins.
		level = Math.Min(level, max_level);
		foreach (SkillExpTable tempSET in exp_table)
		{
			if ((tempSET.g_id == data.effects[0].ExpTableGroupId) && (tempSET.level == level))
			{
				exp = tempSET.exp;
			}
		}

		return(exp);
	}

	// スロットを解放できるか
	// _count 解放しようとしている個数
	public bool CanGetSlot(int _count) {
		// Counts slots in status 3. Example: statuses 1, 2, 3, 3, 4 give 2, so _count 2 passes and
		// _count 3 fails.
		int used_count = 0;
		for (int i = 0; i < slots.Count; i++)
		{
			if (slots[i].status == 3)
			{
				used_count++;
			}
		}

		return(_count <= used_count);
	}

	// スロットを解放する
	public bool GetSlot(int _count) {
		bool is_ok = true;
		// Opens slots one at a time and stops at the first failure. Slots already opened stay
		// open, so a false result can still leave changes. A _count of 0 or less returns true and
		// changes nothing.
		for (int i = 0; i < _count; i++)
		{
			if (!GetSlot())
			{
				is_ok = false;
				break;
			}
		}
		
		return(is_ok);
	}

	// スロットを解放する
	public bool GetSlot() {
		// Turns the first status-3 slot into an empty usable slot (status 2, skill_id -1). This is
		// a local change only; no request is sent.
		bool is_ok = false;
		for (int i = 0; i < slots.Count; i++)
		{
			if (slots[i].status == 3)
			{
				Slot temp = slots[i];
				temp.status = 2;
				temp.skill_id = -1;
				slots[i] = temp;
				is_ok = true;
				break;
			}
		}
		
		return(is_ok);
	}

	// 使用済みスロット数取得
	public int GetUseSlotCount() {
		int used_count = 0;
		for (int i = 0; i < slots.Count; i++)
		{
			if (slots[i].status == 1)
			{
				used_count++;
			}
		}

		return(used_count);
	}

	// 使用済みEXスロット数取得
	public int GetUseExSlotCount() {
		int used_count = 0;
		for (int i = 0; i < ex_slots.Count; i++)
		{
			// Unlike GetUseSlotCount, an EX slot also needs a skill id above 0 to count, because a
			// status-1 EX slot can hold -1, as the tutorial setup creates.
			if (ex_slots[i].status == 1)
			{
				if (0 < ex_slots[i].skill_id)
				{
					used_count++;
				}
			}
		}
		
		return(used_count);
	}

	// スキルを解放できるか
	public bool CanGetSkill(int _skill_id) {
		// 解放済みのスキルか
		for (int i = 0; i < unlocked_skills.Count; i++)
		{
			// Checks only whether the id is already unlocked; unlock terms are not consulted.
			if (_skill_id == unlocked_skills[i].skill_id)
			{
				return(false);
			}
		}

		return(true);
	}

	// スキルを解放する
	public void GetSkill(int _skill_id) {
		// Adds the skill locally at level 1, exp 0, with the time from LdbUser.GetNow; a duplicate
		// id is ignored. The before fields keep the struct default of 0.
		bool is_unlocked = false;
		// 解放済みのスキルか
		for (int i = 0; i < unlocked_skills.Count; i++)
		{
			if (_skill_id == unlocked_skills[i].skill_id)
			{
				is_unlocked = true;
				break;
			}
		}

		if (!is_unlocked)
		{
			UnLockedSkill temp = new UnLockedSkill();
			temp.skill_id = _skill_id;
			temp.level = 1;
			temp.exp = 0;
			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			temp.get_date = user.GetNow();
			unlocked_skills.Add(temp);
		}
	}
	
	// 解除条件を満たした一番優先順位の高いスロット取得
	public SlotUnLockTerms GetSlotUnlockTerm(UnlockTermsCategory _category) {
		// Starts from a None term with both params at int.MaxValue. It takes each flag-1 term of
		// the category whose param_1 is not above, and whose param_2 is strictly below, the
		// current pick. Example: (3,5) then (2,4) picks (2,4). But (3,4) then (2,5) keeps (3,4),
		// while the reverse order keeps (2,5), so list order can decide the result.
		SlotUnLockTerms term = new SlotUnLockTerms();
		term.category = UnlockTermsCategory.None;
		term.param_1 = int.MaxValue;
		term.param_2 = int.MaxValue;
		foreach (SlotUnLockTerms slot in slot_unlock_terms)
		{
			// 解除条件、クリア状態、優先度の順で判断
			if (slot.category == _category && slot.flag == 1 
			    && term.param_1 >= slot.param_1
			    && term.param_2 > slot.param_2)
			{
				term = slot;
			}
		}
		
		return(term);
	}

	// 解除条件を満たした一番優先順位の高いスキル取得
	public SkillUnLockTerms GetSkillUnlockTerm(UnlockTermsCategory _category) {
		// Applies the same selection rule as GetSlotUnlockTerm to skill_unlock_terms.
		SkillUnLockTerms term = new SkillUnLockTerms();
		term.category = UnlockTermsCategory.None;
		term.param_1 = int.MaxValue;
		term.param_2 = int.MaxValue;
		foreach (SkillUnLockTerms skill in skill_unlock_terms)
		{
			// 解除条件、クリア状態、優先度の順で判断
			if (skill.category == _category && skill.flag == 1 
			    && term.param_1 >= skill.param_1
			    && term.param_2 > skill.param_2)
			{
				term = skill;
			}
		}
		
		return(term);
	}

	// 戦コンスキルが対応しているスキルの回復量取得
	public float GetEffectCorrectValue(int _skill_id, int _level, int effectIndex) {
		// A group id of 0 or less means no correction and returns 1.0. Otherwise both group and
		// level are 1-based: group 2 at level 3 reads [1, 2]. Level 0, or a level above the column
		// count, throws IndexOutOfRangeException.
		float correct_value = 1.0f;
		int valueGroupId = GetSkillInfo(_skill_id).effects[effectIndex].EffectCorrectValueGroupId;
		if (0 < valueGroupId)
		{
			correct_value = effect_correct_value[valueGroupId - 1, _level - 1];
		}

		return(correct_value);
	}
	
	// スキル変更に必要なメダル枚数取得
	public int GetSkillChangeMedal(int _skill_id) {
		// Uses the first effect's exp group id as a 1-based index. Example: group 3 reads
		// skill_change_medal[2]. A group of 0 or less costs 0 medals.
		int medal = 0;
		int valueGroupId = GetSkillInfo(_skill_id).effects[0].ExpTableGroupId;
		if (0 < valueGroupId)
		{
			medal = skill_change_medal[valueGroupId - 1];
		}
		
		return(medal);
	}

	// 資源が増えるスキルか
	public bool IsIncreaseMoneySkill(int _skill_id, int effectIndex) {
		// The three checks share one form: the effect at effectIndex must target the given status
		// in Scene.Start. An effectIndex outside the effects array throws.
		TacticalSkillData.Data sd = GetSkillInfo(_skill_id);
		return (sd.effects[effectIndex].TargetStatus == TacticalSkillData.Status.Coin && sd.effects[effectIndex].TargetScene == TacticalSkillData.Scene.Start);
	}

	// 特技経験値が増えるスキルか
	public bool IsIncreaseExpSkill(int _skill_id, int effectIndex) {
		TacticalSkillData.Data sd = GetSkillInfo(_skill_id);
		return (sd.effects[effectIndex].TargetStatus == TacticalSkillData.Status.Exp && sd.effects[effectIndex].TargetScene == TacticalSkillData.Scene.Start);
	}

	// 戦コンスキル経験値が増えるスキルか
	public bool IsIncreaseTacExpSkill(int _skill_id, int effectIndex) {
		TacticalSkillData.Data sd = GetSkillInfo(_skill_id);
		return (sd.effects[effectIndex].TargetStatus == TacticalSkillData.Status.TacticalskillExp && sd.effects[effectIndex].TargetScene == TacticalSkillData.Scene.Start);
	}

	// 解放可のスキルを付けられるスロット数取得
	public int UnlockableSlotCount() {
		// Counts every slot that is neither set (1) nor empty-usable (2), so statuses 0, 3 and 4
		// all count. Example: statuses 1, 2, 3, 4 give 2.
		int used_slot_count = 0;
		foreach (Slot slot in slots)
		{
			if (1 == slot.status || 2 == slot.status)
			{
				used_slot_count++;
			}
		}
		return(slots.Count - used_slot_count);
	}

	// 解放済みのスキルの数を取得
	public int HasSkillLength() {
		return(unlocked_skills.Count);
	}

	// 未装着であるかを返す
	public bool hasFreeUnlockedSkill() {
		// 未装着の解放スキルが存在するか
		int notSettedSkills = unlocked_skills.Count;
		foreach (UnLockedSkill usk in unlocked_skills)
		{
			foreach (Slot slot in slots)
			{
				if (slot.status == 1 && slot.skill_id == usk.skill_id)
				{
					notSettedSkills--;
				}
			}
			foreach (Slot slot in ex_slots)
			{
				if (slot.status == 1 && slot.skill_id == usk.skill_id)
				{
					notSettedSkills--;
				}
			}
		}

		return(0 < notSettedSkills);
	}

	#region チュートリアルダミーデータ系
	// 戦コンダミーセット
	private void SetDmyTacticalSkill() {
		// スロット解除条件リスト
		if(null == slot_unlock_terms) {
			// Tutorial setup that replaces every list and table with fixed local values instead of
			// a server reply. It does not set is_ready and does not load the filter settings.
			slot_unlock_terms = new List<SlotUnLockTerms>();
		}
		slot_unlock_terms.Clear();
		
		// Makes one term for each category value from 1 to Max-1 (ids 1 to 7), all with flag 1.
		// param_2 is -1, which is below the int.MaxValue start, so the unlock-term queries can
		// pick them.
		for (int i = 1; i < (int)UnlockTermsCategory.Max; ++i) {
			SlotUnLockTerms csl_component = new SlotUnLockTerms();
			csl_component.id = i; // 解放条件のID
			switch(i)
			{
			case (int)UnlockTermsCategory.ClubLevel:
				csl_component.category = UnlockTermsCategory.ClubLevel;	// 解放条件カテゴリ(クラブレベル)
				break;
			case (int)UnlockTermsCategory.Coin:
				csl_component.category = UnlockTermsCategory.Coin;	// 解放条件カテゴリ(資金獲得量)
				break;
			case (int)UnlockTermsCategory.Cost:
				csl_component.category = UnlockTermsCategory.Cost;	// 解放条件カテゴリ(プレイコスト)
				break;
			case (int)UnlockTermsCategory.OF:
				csl_component.category = UnlockTermsCategory.OF;	// 解放条件カテゴリ(連勝回数)
				break;
			case (int)UnlockTermsCategory.DF:
				csl_component.category = UnlockTermsCategory.DF;	// 解放条件カテゴリ(連守数)
				break;
			case (int)UnlockTermsCategory.WtWin:
				csl_component.category = UnlockTermsCategory.WtWin;	// 解放条件カテゴリ(得点差)
				break;
			case (int)UnlockTermsCategory.CupWin:
				csl_component.category = UnlockTermsCategory.CupWin;	// 解放条件カテゴリ(カップ戦優勝)
				break;
			}
			csl_component.param_1 = 1; // 解放障害のパラメータ
			csl_component.param_2 = -1; // 解放障害のパラメータ
			csl_component.flag = 1; // 解放可能状態フラグ
			slot_unlock_terms.Add(csl_component);
		}
		
		// 戦コンスキル解除条件リスト
		if(null == skill_unlock_terms) {
			skill_unlock_terms = new List<SkillUnLockTerms>();
		}
		skill_unlock_terms.Clear();
		
		for (int i = 1; i < (int)UnlockTermsCategory.Max; ++i) {
			SkillUnLockTerms tcsl_component = new SkillUnLockTerms();
			tcsl_component.id = i; // 解放条件のID
			switch(i)
			{
			case (int)UnlockTermsCategory.ClubLevel:
				tcsl_component.category = UnlockTermsCategory.ClubLevel;	// 解放条件カテゴリ(クラブレベル)
				break;
			case (int)UnlockTermsCategory.Coin:
				tcsl_component.category = UnlockTermsCategory.Coin;	// 解放条件カテゴリ(資金獲得量)
				break;
			case (int)UnlockTermsCategory.Cost:
				tcsl_component.category = UnlockTermsCategory.Cost;	// 解放条件カテゴリ(プレイコスト)
				break;
			case (int)UnlockTermsCategory.OF:
				tcsl_component.category = UnlockTermsCategory.OF;	// 解放条件カテゴリ(連勝回数)
				break;
			case (int)UnlockTermsCategory.DF:
				tcsl_component.category = UnlockTermsCategory.DF;	// 解放条件カテゴリ(連守数)
				break;
			case (int)UnlockTermsCategory.WtWin:
				tcsl_component.category = UnlockTermsCategory.WtWin;	// 解放条件カテゴリ(得点差)
				break;
			case (int)UnlockTermsCategory.CupWin:
				tcsl_component.category = UnlockTermsCategory.CupWin;	// 解放条件カテゴリ(カップ戦優勝)
				break;
			}
			tcsl_component.param_1 = 1; // 解放障害のパラメータ
			tcsl_component.param_2 = -1; // 解放障害のパラメータ
			tcsl_component.flag = 1; // 解放可能状態フラグ
			tcsl_component.skill_id = i; // スキルのID
			skill_unlock_terms.Add(tcsl_component);
		}
		
		// 解放済みスキル一覧
		if(null == unlocked_skills) {
			unlocked_skills = new List<UnLockedSkill>();
		}
		unlocked_skills.Clear();
		
		// Unlocks every skill in the loaded table except entry 0, with skill ids equal to table
		// positions 1 to Length-1.
		int count = LoadTacticalSkill.Instance.tactical.table.Length;
		for (int i = 1; i < count; i++)
		{
			UnLockedSkill data = new UnLockedSkill();
			data.skill_id = i;
			data.level = 1;
			data.exp = 0;
			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			data.get_date = user.GetNow();
			unlocked_skills.Add(data);
		}
		
		// スロットデータ
		if(null == slots) {
			slots = new List<Slot>();
		}
		slots.Clear();
		
		// Builds five slots with statuses 1, 1, 2, 3 and 4, all with skill_id -1. Each Add stores
		// a copy of the reused struct.
		Slot slot_info = new Slot();
		slot_info.status = 1;
		slot_info.skill_id = -1;
		slots.Add(slot_info);
		slot_info.status = 1;
		slot_info.skill_id = -1;
		slots.Add(slot_info);
		slot_info.status = 2;
		slot_info.skill_id = -1;
		slots.Add(slot_info);
		slot_info.status = 3;
		slot_info.skill_id = -1;
		slots.Add(slot_info);
		slot_info.status = 4;
		slot_info.skill_id = -1;
		slots.Add(slot_info);
		
		// EXスロットデータ
		if(null == ex_slots) {
			ex_slots = new List<Slot>();
		}
		ex_slots.Clear();
		
		slot_info = new Slot();
		slot_info.status = 1;
		slot_info.skill_id = -1;
		ex_slots.Add(slot_info);
		
		// 戦コンスキルの最大Lv
		max_level = 5;
		
		// スキル経験値テーブル
		int[] dmyExpTable = new int[]{70000, 95000, 120000, 145000, -1, 240000, 285000, 335000, 380000, -1, 525000, 620000, 715000, 810000, -1};
		// The fifteen values form three groups of five levels: index i gets g_id i/5+1 and level
		// i%5+1, so i = 7 becomes group 2, level 3.
		int tCount = dmyExpTable.Length;
		exp_table = new SkillExpTable[tCount];
		for (int i = 0; i < tCount; i++)
		{
			exp_table[i].id = (int)(i + 1);
			exp_table[i].g_id = (int)((i / 5) + 1);
			exp_table[i].level = (int)((i % 5) + 1);
			exp_table[i].exp = (int)dmyExpTable[i];
		}

		// スキル変更に必要なメダル
		int[] skillChangeMedal = new int[4]{200, 600, 1000, 1400};
		// Four costs, read by GetSkillChangeMedal for exp groups 1 to 4.
		skill_change_medal = skillChangeMedal;
	}

	// 戦コンスキル育成ダミーセット
	private void SetDmyBringUpSkill() {
		// For each set slot, the matching unlocked skill is rewritten at a fixed grown level and
		// exp. Its old values move into the before fields and get_date becomes the current time,
		// so growth results show without a server.
		foreach (Slot slotInfo in slots) {
			if (slotInfo.status == 1) {
				for (int i = 0; i < unlocked_skills.Count; ++i) {
					if (slotInfo.skill_id == unlocked_skills[i].skill_id) {
						UnLockedSkill data = new UnLockedSkill();
						data.skill_id = slotInfo.skill_id;
						data.before_level = unlocked_skills[i].level;
						data.before_exp = unlocked_skills[i].exp;
						data.level = 2; // 育成後のレベル
						data.exp = 40000; // 育成後の経験値
						LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
						data.get_date = user.GetNow();
						unlocked_skills[i] = data;
						break;
					}
				}
			}
		}
	}
	#endregion

	// 指定されたデッキから設定スロット部分をシステムへコピーする。
	public void CopySettingSkillFromDeck(int _deck_index) {
		LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
		// Skips an index past decks.Length and any deck with a negative deck_id. Slots in status 3
		// or 4 keep that status and end with skill_id -1, whatever the deck holds. Other slots
		// become 1 or 2 depending on whether the deck's id is -1. Positions past the deck's array
		// count as empty.
		if (_deck_index < deck.decks.Length && 0 <= deck.decks[_deck_index].deck_id)
		{
			// 通常スロット
			for (int i = 0; i < slots.Count; i++)
			{
				Slot tmpSlots = slots[i];
				if (i >= deck.decks[_deck_index].tactikal_skill_ids.Length)
				{
					tmpSlots.skill_id = -1;
					// スロット解除条件であった場合は。
					if (tmpSlots.status != 3 && tmpSlots.status != 4)
					{
						tmpSlots.status = 2;
					}
				}
				else
				{
					tmpSlots.skill_id = deck.decks[_deck_index].tactikal_skill_ids[i];
					// スロット解除条件であった場合は。
					if (tmpSlots.status != 3 && tmpSlots.status != 4)
					{
						if (tmpSlots.skill_id == -1)
						{
							tmpSlots.status = 2;
						}
						else if (tmpSlots.skill_id != -1)
						{
							tmpSlots.status = 1;
						}
					}
					else
					{
						// スロット解除条件であった場合は、空欄とする
						tmpSlots.skill_id = -1;
					}
				}
				slots[i] = tmpSlots;
			}

			// EXスロット
			for (int i = 0; i < ex_slots.Count; i++)
			{
				// EX slots have no locked states, so each takes status 1 or 2 straight from the
				// deck value.
				Slot ex_tmpSlots = ex_slots[i];
				if (i >= deck.decks[_deck_index].ex_tactikal_skill_ids.Length)
				{
					ex_tmpSlots.skill_id = -1;
					ex_tmpSlots.status = 2;
				}
				else
				{
					ex_tmpSlots.skill_id = deck.decks[_deck_index].ex_tactikal_skill_ids[i];
					if (ex_tmpSlots.skill_id == -1)
					{
						ex_tmpSlots.status = 2;
					}
					else if (ex_tmpSlots.skill_id != -1)
					{
						ex_tmpSlots.status = 1;
					}
				}
				ex_slots[i] = ex_tmpSlots;
			}
		}
	}

	// 指定されたインデックス空のデッキへ、システムの戦コン設定結果を保存。
	public void CopySettingSkillForDeck(int _deck_index) {
		LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
		if (_deck_index < deck.decks.Length && 0 <= deck.decks[_deck_index].deck_id)
		{
			// 保存領域を決定する。
			if (slots.Count != deck.decks[_deck_index].tactikal_skill_ids.Length) {
				// The deck array is reallocated only when its length differs from the slot count;
				// otherwise it is overwritten in place.
				deck.decks[_deck_index].tactikal_skill_ids = new int[slots.Count];
			}
			for (int i = 0; i < slots.Count; i++)
			{
				deck.decks[_deck_index].tactikal_skill_ids[i] = slots[i].skill_id;
			}

			// EXスロット
			if (ex_slots.Count != deck.decks[_deck_index].ex_tactikal_skill_ids.Length) {
				deck.decks[_deck_index].ex_tactikal_skill_ids = new int[ex_slots.Count];
			}
			for (int i = 0; i < ex_slots.Count; i++)
			{
				deck.decks[_deck_index].ex_tactikal_skill_ids[i] = ex_slots[i].skill_id;
			}
		}
	}

	// デッキ内の戦コンスロットをシステムへ反映する
	private void NormalizeAllDeckSlotCount() {
		// Resizes every deck with a deck_id of 0 or more to the current slot counts, keeping the
		// leading ids and filling new positions with -1. Example: [5, 9] with 4 slots becomes [5,
		// 9, -1, -1]; with 1 slot it becomes [5].
		LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
		for (int i = 0; i < deck.decks.Length; i++)
		{
			if (0 <= deck.decks[i].deck_id)
			{
				if (slots.Count != deck.decks[i].tactikal_skill_ids.Length)
				{
					int[] tmp_tactical_skills = new int[slots.Count];
					for (int j = 0; j < tmp_tactical_skills.Length; j++)
					{
						if (j < deck.decks[i].tactikal_skill_ids.Length)
						{
							tmp_tactical_skills[j] = deck.decks[i].tactikal_skill_ids[j];
						}
						else
						{
							tmp_tactical_skills[j] = -1;
						}
					}
					deck.decks[i].tactikal_skill_ids = tmp_tactical_skills;
				}
				
				// EXスロット
				if (ex_slots.Count != deck.decks[i].ex_tactikal_skill_ids.Length)
				{
					int[] ex_tmp_tactical_skills = new int[ex_slots.Count];
					for (int j = 0; j < ex_tmp_tactical_skills.Length; j++)
					{
						if (j < deck.decks[i].ex_tactikal_skill_ids.Length)
						{
							ex_tmp_tactical_skills[j] = deck.decks[i].ex_tactikal_skill_ids[j];
						}
						else
						{
							ex_tmp_tactical_skills[j] = -1;
						}
					}
					deck.decks[i].ex_tactikal_skill_ids = ex_tmp_tactical_skills;
				}
			}
		}
	}

	// 全てのデッキ内の戦コンスキルで使用中かを判定
	public bool IsSetAnyDeck(int _skill_id) {
		LdbDeck deck = LDBManager.Instance.GetTable<LdbDeck>();
		// Looks at the first 30 indexes at most, skipping those past decks.Length and decks with a
		// negative deck_id. Returns true at the first deck that holds the id in a normal or EX
		// slot.
		for (int i = 0; i < 30; i++)
		{
			if (i < deck.decks.Length && 0 <= deck.decks[i].deck_id)
			{
				for (int j = 0; j < deck.decks[i].tactikal_skill_ids.Length; j++)
				{
					if (_skill_id == deck.decks[i].tactikal_skill_ids[j])
					{
						return(true);
					}
				}
				
				// EXスロット
				for (int j = 0; j < deck.decks[i].ex_tactikal_skill_ids.Length; j++)
				{
					if (_skill_id == deck.decks[i].ex_tactikal_skill_ids[j])
					{
						return(true);
					}
				}
			}
		}

		return(false);
	}
	#endregion

	#region 戦コンセレクタ関係
	// スロット情報保存用キー
	private const string FILTER_KEY = "TACTICAL_SKILL_FILTER";
	
	// 戦コンセレクタ初期化設定
	private void LoadTacticalSkillSelectionSettings()
	{
		// Every kind starts at NOT_SELECT; the saved text then overrides known keys only.
		filter_settings = new Dictionary<string, int>();
		
		// キー列挙
		for (int i = 0; i < (int)E_FILTER_KIND.MAX; i++)
		{
			filter_settings.Add(KIND_KEY[i], (int)E_FILTER_SELECTION_STATUS.NOT_SELECT);
		}
		
		LdbKeyValue kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		string filter = kv.SelectValue(FILTER_KEY);
		// NO_VALUE means nothing has been saved, so the defaults stay.
		if(kv.NO_VALUE == filter)
		{
			return;
		}
		
		// カンマ毎にデータ列挙
		string[] allfilter = filter.Split(","[0]);
		foreach (string eachfilter in allfilter)
		{
			string[] options = eachfilter.Split("="[0]);
			
			if (!filter_settings.ContainsKey(options[0]))
			{
				continue;
			}
			// A pair with no '=' or with a non-numeric value throws here, which stops the load
			// partway.
			int value = int.Parse(options[1]);

			// Update
			filter_settings[options[0]] = value;
		}
	}
	
	// 保存
	public void SaveTacticalSkillSelectionSettings()
	{
		// データを文字列に展開
		string save_filter = string.Empty;
		// Joins key=value pairs with commas in KIND_KEY order, with no trailing comma. Example:
		// all unset gives "GET=0,LEVEL=0,KIND=0,WEATHER=0".
		for (int i = 0; i < (int)E_FILTER_KIND.MAX; i++)
		{
			int status = filter_settings[KIND_KEY[i]];
			save_filter += (KIND_KEY[i] + "=" + status);
			
			if (i < (int)E_FILTER_KIND.MAX - 1)
			{
				save_filter += ",";
			}
		}
		
		// 保存
		LdbKeyValue kv = LDBManager.Instance.GetTable<LdbKeyValue>();
		// Filters are persisted only by this call; SetTacticalSkillSelectionSettings changes
		// memory alone.
		kv.ReplaceKeyValue(FILTER_KEY, save_filter);
	}
	
	// 戦コンスキルのフィルター設定を取得
	// _kind フィルターの種類
	public int GetTacticalSkillSelectionSettings(E_FILTER_KIND _kind)
	{
		int filter_setting = 0;
		
		// NONE, MAX or any value outside them returns 0 (NOT_SELECT) without reading the
		// dictionary.
		if (E_FILTER_KIND.NONE >= _kind || E_FILTER_KIND.MAX <= _kind)
		{
			return(filter_setting);
		}
		
		// Throws KeyNotFoundException if called before the settings are loaded, because the
		// dictionary starts empty.
		filter_setting = filter_settings[KIND_KEY[(int)_kind]];
		return(filter_setting);
	}
	
	// 戦コンスキルのフィルター設定を保存
	// _kind フィルターの種類
	// _status フィルターの状態
	public void SetTacticalSkillSelectionSettings(E_FILTER_KIND _kind, int _status)
	{
		// Kinds outside the range are ignored. The status value is stored with no range check.
		if (E_FILTER_KIND.NONE >= _kind || E_FILTER_KIND.MAX <= _kind)
		{
			return;
		}
		filter_settings[KIND_KEY[(int)_kind]] = _status;
	}
	#endregion
}
