/*
 * Holds the deck-building regulations for a match and checks the current deck, or one player,
 * against them. The rules field is jagged: each outer entry is one alternative, and a deck passes
 * when every rule of at least one entry holds. Callers size it with CreateRules, then
 * CreateRuleIndex per entry, then fill slots with SetRule. Nation and club groups are registered
 * separately and looked up by the param of type 1 and type 9 rules, while deck checks read the
 * current deck, owned players and user level through LDBManager tables.
 */
using System.Collections.Generic;
using LitJson;

public class LdbRegulation {
	// Rule.type の値 (0 は制限なし)
	public enum RuleType {
		NATIONALITY = 1,		// 国籍指定
		STAR = 2,				// 等級指定
		ATTRIBUTE = 3,			// 属性指定
		COST = 4,				// コスト値
		CLUB_LIMIT = 5,			// 同一クラブ限定
		RATING = 6,				// 選手のレベル
		PARTICULAR_PLAYER = 7,	// 合言葉 (指定選手)
		COUNTRY_LIMIT = 8,		// 同一国籍限定
		CLUB_ONLY = 9,			// クラブ指定
		CLUB_LEVEL = 10,		// クラブレベル
		OFF_DEF = 11,			// オーダー制限 (OF/DF値)
	};

	/// <summary>
	/// One condition; param is a nation table id for type 1, a club table id for 9, the highest
	/// allowed rarity for 2, the required attribute for 3, the cost cap for 4, the level cap for 6,
	/// the required identification id for 7, the club level cap for 10 and the offence cap for 11,
	/// where param2 is the defence cap.
	/// </summary>
	public struct Rule{
		public int type;
		public int param;
		public int param2;
		public string clubName;
	};

	public struct NATION_GROUP{
		public string name;
		public int[] nations;
	};

	public struct CLUB_GROUP{
		public string name;
		public string[] clubs;
	};

	/// <summary>
	/// Null until CreateRules; each outer entry stays null until CreateRuleIndex fills it.
	/// </summary>
	public Rule[][] rules;
	public Dictionary<int, NATION_GROUP> nation_table = new Dictionary<int, NATION_GROUP>();
	public Dictionary<int, CLUB_GROUP> club_table = new Dictionary<int, CLUB_GROUP>();

	/// <summary>
	/// レギュレーションが存在しているか
	/// </summary>
	public bool IsEnable() {
		// Null and length are tested first because IsLimitless walks rules without a null check.
		// One type 0 rule anywhere counts as no restriction and turns the whole regulation off.
		if(rules != null && rules.Length > 0 && !IsLimitless()){
			return true;
		}
		return false;
	}

	/// <summary>
	/// レギュレーション配列を生成
	/// </summary>
	public void CreateRules(int num){
		rules = new Rule[num][];
	}

	/// <summary>
	/// 指定インデックスのルール配列を生成
	/// </summary>
	public void CreateRuleIndex(int index, int num){
		if(rules == null){
			return;
		}
		// An index past the outer array is ignored, so no inner array is made for it.
		if(rules.Length <= index){
			return;
		}
		rules[index] = new Rule[num];
	}

	/// <summary>
	/// ルールを設定
	/// </summary>
	public void SetRule(int rindex, int aindex, Rule data){
		// Both indices must point into arrays already made by CreateRules and CreateRuleIndex, or
		// this throws.
		rules[rindex][aindex].type = data.type;
		rules[rindex][aindex].param = data.param;
		rules[rindex][aindex].param2 = data.param2;
		rules[rindex][aindex].clubName = data.clubName;
	}
	
	/// <summary>
	/// ベンチにレギュレーション外の選手が登録されているか。
	/// </summary>
	public bool CheckSpecialPlayerInBenchs(){
		// True when any alternative has a passphrase rule that a bench player matches; false with
		// no rules.
		if(rules == null){
			return false;
		}
		if(rules.Length == 0){
			return false;
		}
		
		for (int i= 0; i < rules.Length; ++i) {
			if(CheckSpecialPlayerInBench(rules[i])){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// ベンチにレギュレーション内の選手が存在しているかを返す
	/// </summary>
	private bool CheckSpecialPlayerInBench(Rule[] array){
		LdbMyPlayer		my_player_table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbDeck			deck_table = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck	deck = deck_table.GetCurDeck();
			
		bool return_value = false;
		
		if(rules != null && deck_table != null){
			// Only type 7 rules are looked at, and empty bench slots (mng_id of zero or less) are
			// skipped.
			foreach(Rule rule in array){
				foreach(long mng_id in deck.bench_info.player_mng_ids){
					if(mng_id > 0){
						PlayerMasterAsset master = my_player_table.GetPlayerMasterByMngId(mng_id);
	
						switch(rule.type){
							// 合言葉
							case 7 : {
								if(master.identification_id == rule.param){
									return_value = true;
								}
							break;
							}
						}
					}
				}
			}
		}
		return return_value;
	}

	/// <summary>
	/// 複数のレギュレーションが存在するか
	/// </summary>
	public bool IsMultipleRegulation(){
		if(rules == null){
			return false;
		}
		if(rules.Length >= 2){
			return true;
		}
		return false;
	}

	/// <summary>
	/// いずれかのレギュレーションを満たしているかどうか
	/// </summary>
	public bool CheckRegulations(bool without_check_club_level){
		// The first passing alternative wins, so the result is an OR over entries while each entry
		// is an AND over its rules; with no rules the deck fails.
		if(rules == null){
			return false;
		}
		if(rules.Length == 0){
			return false;
		}
		
		for (int i= 0; i < rules.Length; ++i) {
			if(CheckRegulation(rules[i], without_check_club_level)){
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// レギュレーションチェック
	/// </summary>
	public bool CheckRegulation(Rule[] array, bool without_check_club_level){
		// Checks the current deck's starters, bench and head coach against every rule in one
		// entry, returning false at the first rule broken.
		LdbMyPlayer		my_player_table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbDeck			deck_table = LDBManager.Instance.GetTable<LdbDeck>();
		LdbUser			user_table = LDBManager.Instance.GetTable<LdbUser>();
		LdbDeck.Deck	deck = deck_table.GetCurDeck();

		if(rules != null && deck_table != null){
			List<int> nations = new List<int>();
			List<string> clubs = new List<string>();
			
			// A first pass merges the groups of all type 1 and type 9 rules into one allowed list
			// each, so tables {1,2} and {3} allow nations 1, 2 and 3; an unregistered table id
			// adds nothing.
			foreach(Rule rule in array){
				switch(rule.type){
					// 国籍テーブル指定
					case 1 : {
						if(nation_table.ContainsKey(rule.param)){
							int[] nat = nation_table[rule.param].nations;
							nations.AddRange(nat);
						}
					break;
					}
					// クラブテーブル指定
					case 9 : {
						if(club_table.ContainsKey(rule.param)){
							string[] ary = club_table[rule.param].clubs;
							clubs.AddRange(ary);
						}
					break;
					}
				}
			}
			
			// Totals and reference values are reset for each rule, so nothing taken for one rule
			// leaks into the next.
			foreach(Rule rule in array){				
				int cost = 0;
				string club_name = string.Empty;
				int nation = -1;
				bool identification = false;
				foreach(long mng_id in deck.player_mng_id){
					
					bool is_rental = false;
					PlayerMasterAsset master = null;
					
					if(deck.deck_in_rental_player_mng_id == mng_id){
						is_rental = true;
						
						int master_id = UI_get_comm_datas.GetMasterId(mng_id);
						master = PlayerMasterManager.Instance.Get(master_id);
					}else{
						master = my_player_table.GetPlayerMasterByMngId(mng_id);
					}
					
					switch(rule.type){
						// 国籍単一指定
						case 1 : {
							// When no type 1 table resolved, the list is empty and any starter
							// fails.
							if(nations.Contains(master.nationality) == false){
								return false;
							}
						break;
						}
						// 等級指定
						case 2 : {
							if(master.rarity > rule.param){
								return false;
							}
						break;
						}
						// 属性指定
						case 3 : {
							if(master.attribute != rule.param){
								return false;
							}
						break;
						}
						//コスト値
						case 4 : {
							cost += master.formation_cost;
						break;
						}
						//クラブ指定
						case 5 : {
							// The first non-empty club name sets the club that all later starters
							// and bench players must share.
							if(string.IsNullOrEmpty(club_name)){
								club_name = master.former_position_team_name;
							}
							if(string.Equals(club_name, master.former_position_team_name) == false){
								return false;
							}
						break;
						}
						//選手のレベル
						case 6 : {
							int level = 0;
							if(is_rental){
								// A rental player's level comes from the rental data, then the
								// friend event rental data, and stays 0 if both return null.
								object result = UI_get_comm_datas.get_rental_player_data(mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.LEVEL, false);
								if(result == null){
									result = UI_get_comm_datas.get_friend_event_rental_player_data(mng_id, UI_get_comm_datas.PLAYER_DATA_INDEX.LEVEL, false);
								}
								if(result != null){
									level = (int)result;
								}
							}else{
								LdbMyPlayer.MyPlayer my_player = my_player_table.GetPlayerByMngId(mng_id);
								level = my_player.level;
							}
							
							if(level > rule.param){
								return false;
							}
						break;
						}
						//合言葉 
						case 7 : {
							// Only an owned starter or, further down, the head coach can meet the
							// passphrase; a matching rental player does not count.
							if(master.identification_id == rule.param){
								if(!is_rental){
									identification = true;
								}
							}
						break;
						}
						//同一国籍限定
						case 8 : {
							// -1 means no nationality taken yet; the first player's nationality
							// becomes the one all others must match.
							if(nation == -1){
								nation = master.nationality;
							}
							if(nation != master.nationality){
								return false;
							}
						break;
						}
						//クラブ指定 
						case 9 : {
							if(clubs.Contains(master.former_position_team_name) == false){
								return false;
							}
						break;
						}
					}
				}
				
				// Bench players are always owned players, and type 7 has no case here, so the
				// bench never meets the passphrase in this check.
				foreach(long mng_id in deck.bench_info.player_mng_ids){
					if(mng_id > 0){
						PlayerMasterAsset master = my_player_table.GetPlayerMasterByMngId(mng_id);

						switch(rule.type){
							// 国籍単一指定
							case 1 : {
								if(nations.Contains(master.nationality) == false){
									return false;
								}
							break;
							}
							// 等級指定
							case 2 : {
								if(master.rarity > rule.param){
									return false;
								}
							break;
							}
							// 属性指定
							case 3 : {
								if(master.attribute != rule.param){
									return false;
								}
							break;
							}
							//コスト値
							case 4 : {
								cost += master.formation_cost;
							break;
							}
							//クラブ指定
							case 5 : {
								if(string.IsNullOrEmpty(club_name)){
									club_name = master.former_position_team_name;
								}
								if(string.Equals(club_name, master.former_position_team_name) == false){
									return false;
								}
							break;
							}
							//選手のレベル
							case 6 : {
								LdbMyPlayer.MyPlayer my_player = my_player_table.GetPlayerByMngId(mng_id);
								
								if(my_player.level > rule.param){
									return false;
								}
							break;
							}
							//同一国籍限定
							case 8 : {
								if(nation == -1){
									nation = master.nationality;
								}
								if(nation != master.nationality){
									return false;
								}
							break;
							}
							//クラブ指定 
							case 9 : {
								if(clubs.Contains(master.former_position_team_name) == false){
									return false;
								}
							break;
							}
						}
					}
				}
				
				//監督がいるかどうか
				if(deck.headcoach_mng_id > 0){
					// The head coach adds to the cost total and can meet the passphrase; no other
					// rule type is checked against the coach.
					PlayerMasterAsset master = my_player_table.GetPlayerMasterByMngId(deck.headcoach_mng_id);
					
					switch(rule.type){
						//コスト値
						case 4 : {
							cost += master.formation_cost;
						break;
						}
						//合言葉 
						case 7 : {
							if(master.identification_id == rule.param){
								identification = true;
							}
						break;
						}
					}
				}
				
				//コストが条件を満たしているか
				if(rule.type == 4 && cost > rule.param){
					return false;
				}
				
				//合言葉縛りが存在しているかどうか
				if(rule.type == 7 && identification == false){
					return false;
				}
				
				//クラブレベル 
				if(without_check_club_level == false && rule.type == 10 && user_table.Level > rule.param){
					return false;
				}
				
				//オーダー制限
				if(rule.type == 11){
					int total_my_offence = UI_get_comm_datas.GetTotalOffenceMyDeck();
					int bench_my_offence = UI_get_comm_datas.GetBenchTotalOffenceMyDeck();
					total_my_offence = total_my_offence + bench_my_offence;

					// 監督の攻撃力加算
					total_my_offence = total_my_offence + UI_get_comm_datas.GetCoachOffenceMyDeck();

					if(total_my_offence > rule.param){
						return false;
					}
					
					int total_my_defence = UI_get_comm_datas.GetTotalDefenceMyDeck();
					int bench_my_defence = UI_get_comm_datas.GetBenchTotalDefenceMyDeck();
					total_my_defence = total_my_defence + bench_my_defence;

					// 監督の守備力加算
					total_my_defence = total_my_defence + UI_get_comm_datas.GetCoachDiffenceMyDeck();
					
					if(total_my_defence > rule.param2){
						return false;
					}
				}
			}
		}
		// Also reached when rules or the deck table is null, so the deck then counts as passing.
		return true;
	}
	/// <summary>
	/// レギュレーションのコストが超えているかどうか
	/// </summary>
	public bool CheckCostOver(int[] cost){
		// Sums starters, bench and coach for each cost rule of each alternative, as the type 4
		// check does. On the first cap exceeded it writes the total to cost[0] and the cap to
		// cost[1] and returns true, so the array needs at least two elements.
		if(rules == null){
			return false;
		}
		if(rules.Length == 0){
			return false;
		}
		
		LdbMyPlayer		my_player_table = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbDeck			deck_table = LDBManager.Instance.GetTable<LdbDeck>();
		LdbDeck.Deck	deck = deck_table.GetCurDeck();		
		
		for(int i = 0; i < rules.Length; i++){			
			foreach(Rule rule in rules[i]){
				if(rule.type != 4){
					continue;
				}
						
				PlayerMasterAsset master = null;						
				
				int cost_total = 0;
				foreach(long mng_id in deck.player_mng_id){
					if(deck.deck_in_rental_player_mng_id == mng_id){
						int master_id = UI_get_comm_datas.GetMasterId(mng_id);
						master = PlayerMasterManager.Instance.Get(master_id);
					}else{
						master = my_player_table.GetPlayerMasterByMngId(mng_id);
					}
					
					cost_total += master.formation_cost;
				}
				
				foreach(long mng_id in deck.bench_info.player_mng_ids){
					if(mng_id > 0){
						master = my_player_table.GetPlayerMasterByMngId(mng_id);
						cost_total += master.formation_cost;
					}
				}
				
				//監督がいるかどうか
				if(deck.headcoach_mng_id > 0){
					master = my_player_table.GetPlayerMasterByMngId(deck.headcoach_mng_id);
					cost_total += master.formation_cost;
				}
				
				//コスト
				if(cost_total > rule.param){
					cost[0] = cost_total;
					cost[1] = rule.param;
					return true;
				}
			}	
		}
		return false;
	}

	/// <summary>
	/// 空のルールが存在しているかどうか
	/// </summary>
	public bool IsLimitless(){
		// Assumes rules and every inner array are non-null; IsEnable checks the outer array first.
		for(int i = 0 ; i < rules.Length ; i++){
			Rule[] rule = rules [i];
			foreach(Rule r in rule){
				if(r.type == 0){
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 国籍テーブルに追加
	/// </summary>
	public void AddNationToTable(int nation_table_id, string group_name, int[] nations){
		NATION_GROUP group;
		group.name = group_name;
		group.nations = nations;
		// An id already present keeps its first group; the new one is dropped.
		if(nation_table.ContainsKey(nation_table_id) == false){
			nation_table.Add(nation_table_id, group);
		}
	}

	/// <summary>
	/// クラブテーブルに追加
	/// </summary>
	public void AddClubToTable(int club_table_id, string group_name, string[] clubs){
		CLUB_GROUP group;
		group.name = group_name;
		group.clubs = clubs;
		if(club_table.ContainsKey(club_table_id) == false){
			club_table.Add(club_table_id, group);
		}
	}
	
	/// <summary>
	/// 国籍ID配列を返す
	/// </summary>
	public int[] GetNationsFromTableId(int nation_table_id){
		// A found id returns the stored array itself, so changes to it change the table; an
		// unknown id gives a new empty array.
		int[] ret = new int[0];
		if(nation_table.ContainsKey(nation_table_id)){
			ret = nation_table[nation_table_id].nations;
		}
		return ret;
	}

	/// <summary>
	/// クラブ配列を返す
	/// </summary>
	public string[] GetClubsFromTableId(int club_table_id){
		string[] ret = new string[0];
		if(club_table.ContainsKey(club_table_id)){
			ret = club_table[club_table_id].clubs;
		}
		return ret;
	}

	/// <summary>
	/// マスターとプレイヤー情報から条件を満たしているかを返す
	/// </summary>
	public bool CheckRegulations(PlayerMasterAsset pma, LdbMyPlayer.MyPlayer mp){
		// Checks one owned player at its level against each alternative; true once one passes,
		// false with no rules.
		if(rules == null){
			return false;
		}
		if(rules.Length == 0){
			return false;
		}
		
		for (int i= 0; i < rules.Length; ++i) {
			if(CheckRegulation(rules[i], pma, mp.level)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// マスターとソート後の選手情報から条件を満たしているかを返す
	/// </summary>
	public bool CheckRegulations(PlayerMasterAsset pma, PlayerSorter.PlayerInfo info){
		if(rules == null){
			return false;
		}
		if(rules.Length == 0){
			return false;
		}
		
		for (int i= 0; i < rules.Length; ++i) {
			if(CheckRegulation(rules[i], pma, info.level)){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// レギュレーションチェック
	/// </summary>
	public bool CheckRegulation(Rule[] array, PlayerMasterAsset pma, int level){
		// Checks one player, not a deck: types 4, 5 and 8 depend on the whole deck and are passed
		// over, and types 10 and 11 have no case, so they always pass.
		if(rules != null){
			List<int> nations = new List<int>();
			List<string> clubs = new List<string>();
			
			foreach(Rule rule in array){
				switch(rule.type){
					// 国籍テーブル指定
					case 1 : {
						if(nation_table.ContainsKey(rule.param)){
							int[] nat = nation_table[rule.param].nations;
							nations.AddRange(nat);
						}
					break;
					}
					// クラブテーブル指定
					case 9 : {
						if(club_table.ContainsKey(rule.param)){
							string[] ary = club_table[rule.param].clubs;
							clubs.AddRange(ary);
						}
					break;
					}
				}
			}

			foreach(Rule rule in array){
				switch(rule.type){
					// 国籍単一指定
					case 1 : {
						if(nations.Contains(pma.nationality) == false){
							return false;
						}
					break;
					}
					// 等級指定
					case 2 : {
						if(pma.rarity > rule.param){
							return false;
						}
					break;
					}
					// 属性指定
					case 3 : {
						if(pma.attribute != rule.param){
							return false;
						}
					break;
					}
					//コスト値(ここでは判別しない)
					case 4 : {
					break;
					}
					//クラブ指定(ここでは判別しない)
					case 5 : {
					break;
					}
					//選手のレベル
					case 6 : {
						if(level > rule.param){
							return false;
						}
					break;
					}
					//合言葉 
					case 7 : {
						// Unlike the deck check, where one matching member is enough, the player
						// itself must carry the required identification id.
						if(pma.identification_id != rule.param){
							return false;
						}
					break;
					}
					//同一国籍限定(ここでは判別しない)
					case 8 : {
					break;
					}
					//クラブ指定 
					case 9 : {
						if(clubs.Contains(pma.former_position_team_name) == false){
							return false;
						}
					break;
					}
				}
			}
		}
		return true;
	}
}
