/*
 * Fills a player detail panel from master data or from an owned player's record. Both Init
 * overloads gather level, limit-break bonus and rarity, then pass everything to InitMain. InitMain
 * writes into one of two parallel label sets chosen by use_label_index and hides the other set. It
 * flips the index at its end, so consecutive calls alternate between the sets. It also toggles the
 * team-cost bonus, special-player bonus, position, attribute and area widgets, and rebuilds the
 * player icon from a prefab.
 */
using UnityEngine;


public class GachaDetailContents : MonoBehaviour
{
    public delegate void OnTouchDetailButton();
	public OnTouchDetailButton	onTouchDetailButton;

	public UILabel[] numberLabel;
	public UILabel[] teamNameLabel;
	public UISprite rarityIcon;
	public UILabel[] nameLabel;
	public GameObject positionIcon;
	public UISprite positionPlate;
	public PlayerIconA	playerIcon;
	public GameObject	playerIconRoot;
	public UI_PDP_AreaManager areaManager;
	public UILabel[] nicknameLabel;
	public UILabel[] levelLabel;
	public GameObject attributeIcon;
	public UILabel[] costLabel;
	public UILabel[] seasonLabel;
	public GameObject go_area; // エリア表示（HCO、SCO以外）


	//--------------------------------------------
	// チームコスト上昇値
	//--------------------------------------------
	public GameObject[] go_cost_up;
	public UILabel[] cost_up_label;

	//--------------------------------------------
	// 特殊選手ボーナス(棒グラフ用)
	//--------------------------------------------
	public UILabel[] special_player_bonus_label;
	
	/// <summary>
	/// Selects the label set (0 or 1) that the next InitMain writes to, so every array indexed by
	/// it needs at least two entries. It starts at 0: the first call fills set 0 and the second
	/// fills set 1.
	/// </summary>
	private int use_label_index = 0;

	/// <summary>
	/// POSITION_NAME, POSITION_PLATE_NAME and POSITION_COLOR are parallel eight-entry tables
	/// indexed by the position value. POSITION_NAME holds the child names matched under
	/// positionIcon.
	/// </summary>
	private string[] POSITION_NAME = {"GK", "DF", "MF", "FW", "CO", "SP", "HCO", "SCO"};
	private string[] POSITION_PLATE_NAME = {"PL_profile_icon_posi_plate_common", "PL_profile_icon_posi_plate_common", "PL_profile_icon_posi_plate_common", "PL_profile_icon_posi_plate_common", "PL_profile_icon_posi_plate_corch", "PL_profile_icon_posi_plate_corch", "PL_profile_icon_posi_plate_common", "PL_profile_icon_posi_plate_corch"};
	private Color[] POSITION_COLOR = {
		new Color(255.0f / 255.0f, 77.0f / 255.0f, 196.0f / 255.0f),
		new Color(26.0f / 255.0f, 156.0f / 255.0f, 255.0f / 255.0f),
		new Color(255.0f / 255.0f, 128.0f / 255.0f,   0.0f / 255.0f),
		new Color( 77.0f / 255.0f, 230.0f / 255.0f,   0.0f / 255.0f),
		new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),
		new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),
		new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),
		new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f),
	};
	/// <summary>
	/// Indexed by the attribute value, 0 to 2. Each name must match a child of attributeIcon for
	/// that icon to appear.
	/// </summary>
	private string[] ATTRIBUTE_NAME = {"POW", "SPE", "TCH"};

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="playerId">profile_id 新規の場合はmaster_id</param>
	/// <param name="isMasterId">profile_idである場合はfalse、新規ならばtrue</param>
	public void Init(long playerId, bool isMasterId)
	{
		LdbMyPlayer	myplayerDB = LDBManager.Instance.GetTable<LdbMyPlayer>();

		PlayerMasterAsset playerMaster;
		// With a master id, the player comes from the master table and is shown at level 1 with no
		// limit-break bonus. With a managed id, the owned record supplies level, bonus.offense and
		// the player_id used for rarity.
		if (isMasterId)
		{
			playerMaster = PlayerMasterManager.Instance.Get((int)playerId);
		}
		else
		{
			playerMaster = myplayerDB.GetPlayerMasterByMngId(playerId);
		}
		
		int level = (isMasterId)? 1 : myplayerDB.GetPlayerByMngId(playerId).level;
		int param_bonus = (isMasterId)? 0 : myplayerDB.GetPlayerByMngId(playerId).bonus.offense;
		int rarity = UI_PDP_Utils.GetPlayerRarity( (isMasterId)? (int)playerId : myplayerDB.GetPlayerByMngId(playerId).player_id );
	
		// HCO判定
		bool is_hco = false;
		int cost_up = 0;
		// Only HCO players carry a team-cost increase. For every other position cost_up stays 0
		// and InitMain hides the cost bonus widgets.
		if(playerMaster != null && playerMaster.position == (int)LdbPlayer.Position.HCO)
		{
			is_hco = true;
			cost_up = playerMaster.cost_up;
		}

		// SCO判定
		bool is_sco = false;
		if(playerMaster != null && playerMaster.position == (int)LdbPlayer.Position.SCO)
		{
			is_sco = true;
		}

		// When no master record is found, nothing is redrawn and the panel keeps what the previous
		// call showed.
		if (playerMaster != null)
		{
			InitMain(playerMaster.player_id, playerMaster.name_l, level, playerMaster.level_max, rarity,
			         playerMaster.former_position_team_name, playerMaster.position,
			         UI_get_comm_datas.GetPlayerSpecialityArea(playerMaster.player_id, true),
			         playerMaster.title, playerMaster.attribute, playerMaster.formation_cost, playerMaster.season_name,
			         is_hco, cost_up, is_sco, param_bonus);
		}
	}

	/// <summary>
	/// プレイヤーから初期化
	/// </summary>
	/// <param name="player">Player.</param>
	public void Init(LdbMyPlayer.MyPlayer player)
	{
		// Same path as the id-based overload, but level, bonus and player_id come straight from
		// the passed record.
		PlayerMasterAsset playerMaster = PlayerMasterManager.Instance.Get(player.player_id);
		int level = player.level;
		int param_bonus = player.bonus.offense;
		int rarity = UI_PDP_Utils.GetPlayerRarity(player.player_id);

		// HCO判定
		bool is_hco = false;
		int cost_up = 0;
		if(playerMaster != null && playerMaster.position == (int)LdbPlayer.Position.HCO)
		{
			is_hco = true;
			cost_up = playerMaster.cost_up;
		}

		// SCO判定
		bool is_sco = false;
		if(playerMaster != null && playerMaster.position == (int)LdbPlayer.Position.SCO)
		{
			is_sco = true;
		}

		if(playerMaster != null)
		{
			InitMain(playerMaster.player_id, playerMaster.name_l, level, playerMaster.level_max, rarity,
			         playerMaster.former_position_team_name, playerMaster.position,
			         UI_get_comm_datas.GetPlayerSpecialityArea(playerMaster.player_id, true),
			         playerMaster.title, playerMaster.attribute, playerMaster.formation_cost, playerMaster.season_name,
			         is_hco, cost_up, is_sco, param_bonus);
		}
	}

	public void InitMain(
		int master_id, string name, int level, int level_max, int rarity,
		string team_name, int position, int[] area,
		string nickname, int attribute, int formation_cost,
		string seasonName, bool is_hco, int cost_up, bool is_sco, int param_bonus)
	{
		const float MAX_PLAYER_NAME_WIDTH = 338.0f;
		const float MAX_SEASON_NAME_WIDTH = 238.0f;

		// Hide the set written last time and show the set this call writes to; the index flips
		// only at the very end.
		numberLabel[(use_label_index + 1) % 2].gameObject.SetActive(false);
		teamNameLabel[(use_label_index + 1) % 2].gameObject.SetActive(false);
		nameLabel[(use_label_index + 1) % 2].gameObject.SetActive(false);
		nicknameLabel[(use_label_index + 1) % 2].gameObject.SetActive(false);
		levelLabel[(use_label_index + 1) % 2].gameObject.SetActive(false);
		costLabel[(use_label_index + 1) % 2].gameObject.SetActive(false);
		seasonLabel[(use_label_index + 1) % 2].gameObject.SetActive(false);
		numberLabel[use_label_index].gameObject.SetActive(true);
		teamNameLabel[use_label_index].gameObject.SetActive(true);
		nameLabel[use_label_index].gameObject.SetActive(true);
		nicknameLabel[use_label_index].gameObject.SetActive(true);
		levelLabel[use_label_index].gameObject.SetActive(true);
		costLabel[use_label_index].gameObject.SetActive(true);
		seasonLabel[use_label_index].gameObject.SetActive(true);


		///////////////////////////////////////////////
		// チームコスト上昇ボーナスの表示
		///////////////////////////////////////////////
		if(is_hco == true)
		{
			// Either go_cost_up entry may be null. Both cost_up_label entries get the same text.
			if(go_cost_up[(use_label_index + 1) % 2] != null)
			{
				go_cost_up[(use_label_index + 1) % 2].SetActive(false);
			}
			
			if(go_cost_up[use_label_index] != null)
			{
				go_cost_up[use_label_index].SetActive(true);
			}
			
			// チームコスト上昇ボーナスの文言を更新
			if(cost_up_label[0] != null)
			{
				cost_up_label[0].text = "[FFFF00]" + "チームコストボーナス:" + cost_up.ToString("D");
			}	
			if(cost_up_label[1] != null)
			{
				cost_up_label[1].text = "[FFFF00]" + "チームコストボーナス:" + cost_up.ToString("D");
			}	
		}
		else
		{
			if(go_cost_up[0] != null)
			{
				go_cost_up[0].SetActive(false);
			}
			
			if(go_cost_up[1] != null)
			{
				go_cost_up[1].SetActive(false);
			}
		}
		
		//-----------------------------
		// 特殊選手ボーナスの表示
		//-----------------------------
		if(special_player_bonus_label != null)
		{
			LdbCompetition competitionDB = LDBManager.Instance.GetTable<LdbCompetition>();
			bool is_bonus_player = competitionDB.IsBonusPlayer(master_id);
			int bonus_value      = competitionDB.GetBonusPlayerBonusValue(master_id);
			if((is_bonus_player == true) && (0 < bonus_value))
			{
				int level_bonus = competitionDB.GetBonusPlayerLevelBonusValue(master_id, level);
				int limit_break_bonus = competitionDB.GetBonusPlayerLimitBreakBonusValue(master_id, param_bonus);
				
				
				// ボーナス値を棒グラフ下の文字列に反映
				if(special_player_bonus_label[(use_label_index + 1) % 2] != null)
				{
					special_player_bonus_label[(use_label_index + 1) % 2].cachedGameObject.SetActive(false);
				}
				if(special_player_bonus_label[use_label_index] != null)
				{
					special_player_bonus_label[use_label_index].text = string.Format("[FFFF00]" + "ボーナス値(%)：{0}＋{1}[-]", 
																										 bonus_value.ToString(),
						(level_bonus + limit_break_bonus).ToString());
					
					UI_PDP_Utils.SetUILabelWidth(special_player_bonus_label[use_label_index], 270.0f);
					
					special_player_bonus_label[use_label_index].cachedGameObject.SetActive(true);
				}
			}
			else
			{
				if(special_player_bonus_label[0] != null)
				{
					special_player_bonus_label[0].cachedGameObject.SetActive(false);
				}
				if(special_player_bonus_label[1] != null)
				{
					special_player_bonus_label[1].cachedGameObject.SetActive(false);
				}
			}
		}
		
		// IDs of up to five digits are zero-padded to five, and longer ones print in full. For
		// example, 123 becomes "No.00123", while 1234567 uses format d7 and prints "No.1234567".
		string format_num = "d" + ((master_id.ToString().Length <= 5) ? "5" : "" + master_id.ToString().Length);
		numberLabel[use_label_index].text = "No." + master_id.ToString(format_num);
		teamNameLabel[use_label_index].text = team_name;
		UI_PDP_Utils.SetUILabelWidth(teamNameLabel[use_label_index], 340.0f);

		if (null != rarityIcon)
		{
			rarityIcon.spriteName = UI_PDP_RealityController.GetSpriteName(rarity, UI_PDP_RealityController.E_SIZE.L);
			rarityIcon.MakePixelPerfect();
		}

		nameLabel[use_label_index].text = name;
		// 長い場合は小さくする
		Vector3 text_scale = nameLabel[use_label_index].transform.localScale;
		// Rendered width is local x scale times relativeSize.x. With scale 20 and relative width
		// 20 the width is 400, over the 338 limit, so scale.x becomes 20 × 338/400 = 16.9 and the
		// name fits exactly. Only x changes, so the text narrows rather than shrinks.
		if(MAX_PLAYER_NAME_WIDTH < text_scale.x * nameLabel[use_label_index].relativeSize.x)
		{
			float scale = MAX_PLAYER_NAME_WIDTH / (text_scale.x * nameLabel[use_label_index].relativeSize.x);
			text_scale.x *= scale;
			nameLabel[use_label_index].transform.localScale = text_scale;
		}

		// Every child except the plate is shown only if its name equals the position's name.
		// position must be 0 to 7, or the table lookups throw.
		for (int i=0; i<positionIcon.transform.childCount; ++i)
		{
			Transform	child = positionIcon.transform.GetChild(i);
			if (! child.gameObject.Equals(positionPlate.gameObject))
			{
				if (child.name.Equals(POSITION_NAME[position]))
				{
					child.gameObject.SetActive(true);
				}
				else
				{
					child.gameObject.SetActive(false);
				}
			}
		}
		positionPlate.color = POSITION_COLOR[position];
		positionPlate.spriteName = POSITION_PLATE_NAME[position];

		// Any earlier icon is destroyed before a new one is instantiated under playerIconRoot, so
		// repeated calls keep a single icon. If loading or GetComponent fails, playerIcon stays
		// null.
		if (null != playerIconRoot)
		{
			if (null != playerIcon)
			{
				Destroy(playerIcon.gameObject);
				playerIcon = null;
			}
			GameObject	go = NGUITools.AddChild(playerIconRoot, Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeA") as GameObject);
			if (null != go)
			{
				playerIcon = go.GetComponent<PlayerIconA>();
				if (null != playerIcon)
				{
					playerIcon.Init(master_id, false, false, -1.0f, true, false, false, false, -1, -1, true);
				}
			}
		}


		// HCO and SCO hide the area display and skip areaManager. For any other position, area
		// must hold at least 11 values, passed in order.
		if (is_hco == true || is_sco == true){
			if(go_area != null){
				// HCO,SCOの場合はエリア情報を付けない 
				go_area.SetActive(false);
			}
		} else {
			if(go_area != null){
				go_area.SetActive(true);
			}
			areaManager.Init(
				area[0], area[1], area[2],
				area[3], area[4], area[5],
				area[6], area[7], area[8],
				area[9], area[10]
			);
		}

		nicknameLabel[use_label_index].text = nickname;
		levelLabel[use_label_index].text = string.Format("Lv.{0:D}/{1:D}", level, level_max);
		for (int i=0; i<attributeIcon.transform.childCount; ++i)
		{
			Transform	child = attributeIcon.transform.GetChild(i);
			if (child.name.Equals(ATTRIBUTE_NAME[attribute]))
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
		costLabel[use_label_index].text = "コスト:" + formation_cost.ToString("D");
		// A cost of 0 or below hides the cost label in both sets.
		if (formation_cost <= 0)
		{
			costLabel[(use_label_index + 1) % 2].gameObject.SetActive(false);
			costLabel[use_label_index].gameObject.SetActive(false);
		}
		// Cleared first, so an empty name or "-1" leaves no earlier text. Otherwise the name is
		// wrapped in 《》 and squeezed to 238 like the player name.
		seasonLabel[use_label_index].text = string.Empty;
		if (seasonName != string.Empty && seasonName != "-1")
		{
			seasonLabel[use_label_index].text = "《" + seasonName + "》";
			
			Vector3 text_scale2 = seasonLabel[use_label_index].transform.localScale;
			if(MAX_SEASON_NAME_WIDTH < text_scale2.x * seasonLabel[use_label_index].relativeSize.x)
			{
				float scale = MAX_SEASON_NAME_WIDTH / (text_scale2.x * seasonLabel[use_label_index].relativeSize.x);
				text_scale2.x *= scale;
				seasonLabel[use_label_index].transform.localScale = text_scale2;
			}
		}
		
		// Flipped last, so every write above targets the same set and the next call uses the
		// other.
		use_label_index = (use_label_index + 1) % 2;
	}


	private void TouchDetailButton()
	{
		// Nothing happens when no handler is assigned.
		if (onTouchDetailButton != null)
		{
			onTouchDetailButton();
		}
	}
}
