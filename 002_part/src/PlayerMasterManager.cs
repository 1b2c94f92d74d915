/*
 * Keeps an in-memory table of player master records keyed by player_id and answers lookups and
 * rules built on it. Loading runs as coroutines. A loader clears the Hashtable, fetches part A and
 * then part B from asset bundles whose URLs and versions come from AssetBundleManager, copies each
 * record into the table, and sets is_loaded once both parts are in. The text loader parses
 * comma-separated rows field by field into a reused scratch object, while the other loader copies
 * ready-made PlayerMasterAsset objects. Query helpers read records through Get, so loading must
 * finish before they are called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// プレイヤーマスター管理.
/// </summary>
public class PlayerMasterManager : MonoBehaviour
{
	/// <summary>
	/// A and B index part_name by their int values 0 and 1, so a part's suffix is "_A" or "_B";
	/// AssetBundleManager holds a separate version for each part.
	/// </summary>
	public enum ASSET_PART {A, B};
	/// <summary>
	/// Each instance overwrites this in its Awake, so the latest one wins; Instance is null until
	/// some Awake has run.
	/// </summary>
	private static PlayerMasterManager instance;

	private AssetBundle ab;
	/// <summary>
	/// Maps player_id (a boxed int) to a PlayerMasterAsset copy; both loaders clear it first, then
	/// fill it with part A before part B.
	/// </summary>
	private Hashtable player_master_ht = new Hashtable();
	/// <summary>
	/// Base name shared by both URL builders and by the asset name looked up inside the text
	/// bundle.
	/// </summary>
	private string ab_filename = "player_master_text_v8";
	private string[] part_name = new string[]{"_A","_B"};

	/// <summary>
	/// Stays false from Awake until a loader has read both parts; callers should wait for true
	/// before using Get or the query helpers.
	/// </summary>
	public bool is_loaded;

	/// <summary>
	/// インスタンスを取得.
	/// </summary>
	/// <value>The instance.</value>
	public static PlayerMasterManager Instance {
		get{ return instance; }
	}
	
	/// <summary>
	/// マスターデータ配列を取得.
	/// </summary>
	/// <value>The get table.</value>
	[SerializeField()]
	public PlayerMasterAsset[] GetTable {
		get {
			return null;
		}
	}
	
	/// <summary>
	/// プレイヤーマスターを取得.
	/// </summary>
	/// <returns>The get.</returns>
	/// <param name="id">Id.</param>
	public PlayerMasterAsset Get(int id)
	{
		// Hashtable returns null for an unknown id, so helpers that dereference the result throw
		// NullReferenceException when the id was never loaded.
		return (PlayerMasterAsset)player_master_ht[id];
	}
	

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		instance = this;
		this.is_loaded = false;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start() {
	}

	/// <summary>
	/// Builds the URL as CDN base + base name + part suffix + "_" + version + ".unity3d"; for part
	/// A at version 12 it ends in player_master_text_v8_A_12.unity3d.
	/// </summary>
	public string GetUrl( ASSET_PART part ){
		string cdn_url = AssetBundleManager.Instance.getCdnUrl();
		int latest_version = part==ASSET_PART.A ? AssetBundleManager.Instance.version_player_master_A
													: AssetBundleManager.Instance.version_player_master_B;
		
		string url = cdn_url+ab_filename+part_name[(int)part]+"_"+latest_version+".unity3d";

		return url;
	}
	
	
	/// <summary>
	/// Part B starts only after part A has finished, so both parts land in one table and is_loaded
	/// turns true only after the second completes.
	/// </summary>
	private IEnumerator loadAllAssetBundle()
	{
		this.player_master_ht.Clear();

		yield return StartCoroutine( this.loadAssetBundle(ASSET_PART.A) );
		yield return StartCoroutine( this.loadAssetBundle(ASSET_PART.B) );
		this.is_loaded = true;
	}
	
	private IEnumerator loadAssetBundle( ASSET_PART part )
	{
		string url = this.GetUrl(part);
		// The version picked here is the same per-part value that GetUrl put into the URL.
		int version = part==ASSET_PART.A ? AssetBundleManager.Instance.version_player_master_A : AssetBundleManager.Instance.version_player_master_B;
		LoadFromWWW lfw = this.gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		// Polls once per frame until the helper component exposes a bundle; the helper is
		// destroyed right after the bundle is taken from it.
		while( lfw.www_assetbundle == null ){
			yield return null;
		}
		this.ab = lfw.www_assetbundle;
		MonoBehaviour.Destroy( lfw );



		// アセットバンドルを取得後、中のアセットを取り出して用いる.
		if( this.ab != null )
		{
			// アセットを取得.
			PlayerMasterAsset[] player_master = this.ab.LoadAllAssets<PlayerMasterAsset>();
			
			if( player_master.Length > 0 ) {
				int index = 0;
				foreach(PlayerMasterAsset data_record in player_master) {
					try{
						// index follows the foreach position, so player_master[index] is
						// data_record. Instantiate stores a copy, which stays usable after the
						// Unload(false) below. The empty catch drops any record that Add rejects,
						// such as a second record with an already loaded player_id, so the first
						// one is kept.
						this.player_master_ht.Add( data_record.player_id, (PlayerMasterAsset)Instantiate(player_master[index]) );
					}catch{
					}
					index++;
				}
			}
			// アセットバンドルをアンロード.
			this.ab.Unload( false );
		}
	}




	public int GetLevelMax(int player_id)
	{
		return this.Get(player_id).level_max;
	}

	/// <summary>
	/// Both play_style_id 18 and 21 count; the record is fetched twice, once per comparison.
	/// </summary>
	public bool IsSkillInheritanceCoach(int player_id) {

		return ( this.Get(player_id).play_style_id == 18
				||this.Get(player_id).play_style_id == 21 );
	}

	/// <summary>
	/// True only for play_style_id 19, while the sibling checks test 18/21 and 22, so at most one
	/// of the three coach checks holds for a record.
	/// </summary>
	public bool IsSkillLevelUpCoach(int player_id) {

		return ( this.Get(player_id).play_style_id == 19 );
	}

	public bool IsTeamColorLevelUpCoach(int player_id) {

		return ( this.Get(player_id).play_style_id == 22 );
	}

	/// <summary>
	/// Tests position rather than play_style_id; position 8 is the only value that matches.
	/// </summary>
	public bool IsMisanga(int player_id)
	{
			return ( this.Get(player_id).position == 8 );
	}

	//成長タイプに応じたカーブで計算する
	public int CalcParamByLevel( int param_init, int param_max, int growth_type, int level, int level_max) {
		
		float x = level;
		float M = level_max;
		float c = param_init;
		float d = param_max;
		
		// Only the last decimal digit of growth_type picks the curve: 0 gives exponent 1.0
		// (straight line), 2 gives 1.5 (slow start), and any other digit keeps 0.7 (fast start).
		// For example, 12 behaves like 2.
		int num = growth_type % 10;
		
		float power = 0.7f;
		
		if( num == 2 ) {
			power = 1.5f;
		}
		
		if( num == 0 ) {
			power = 1.0f;
		}
		
		// Maps level 1..level_max onto 0..1, bends that by the exponent and scales it between
		// param_init and param_max, so level 1 yields param_init and level_max yields param_max.
		// Example with init 50, max 100, level 11 of 21: the ratio 0.5 gives 75 at power 1.0,
		// about 67.7 rounded to 68 at 1.5, and about 80.8 rounded to 81 at 0.7. level_max must be
		// above 1, or the ratio is 0/0.
		float ret = (Mathf.Pow((x - 1) / (M - 1), power) * ( d - c)) + c;

		return  (int)Mathf.RoundToInt(ret);
	}

	/// <summary>
	/// Static, yet it reads through Instance, so the singleton must exist and both ids must be
	/// loaded; only name_l is compared, not name_s.
	/// </summary>
	public static bool IsFullNameSame(int _master_id_A, int _master_id_B)
	{
		bool ret = false;

		PlayerMasterAsset asset_A = PlayerMasterManager.Instance.Get( _master_id_A );
		PlayerMasterAsset asset_B = PlayerMasterManager.Instance.Get( _master_id_B );

		ret = IsNameSame( asset_A.name_l, asset_B.name_l );

		return ret;
	}

	/// <summary>
	/// Stops at the first name that IsNameSame accepts; an empty list gives false.
	/// </summary>
	public static bool IsListContainSameName(List<string> _name_list,string _name)
	{
		bool ret = false;

		foreach( string name in _name_list ){
			if( IsNameSame(name, _name) == true ){
				ret = true;
				break;
			}
		}

		return ret;
	}

	/// <summary>
	/// Index form of IsListContainSameName: returns the first matching position, or -1 when nothing
	/// matches or the list is empty.
	/// </summary>
	public static int GetIndexListContainSameName(List<string> _name_list,string _name)
	{
		int ret = -1;
		
		for( int i=0; i<_name_list.Count; i++ ){
			if( IsNameSame(_name_list[i], _name) == true ){
				ret = i;
				break;
			}
		}
		
		return ret;
	}

	public static bool IsNameSame(string _name_A, string _name_B)
	{
		//LOCK1542 ピッチ上の名前に"【】"が含まれている場合は無視して判定する
		bool ret = false;

		// Both names go through the same helper with the same markers, then are compared with
		// string ==, which is ordinal and case-sensitive.
		string truncate_name_A = UI_PDP_Utils.RemovePartFromString(_name_A, "【", "】");
		string truncate_name_B = UI_PDP_Utils.RemovePartFromString(_name_B, "【", "】");

		ret = (truncate_name_A == truncate_name_B);

		return ret;
	}


	/// <summary>
	/// Same pieces as GetUrl, but the part suffix is lower-cased and there is no extension; part B
	/// at version 7 ends in player_master_text_v8_b_7. The asset inside the bundle is still looked
	/// up with the upper-case suffix.
	/// </summary>
	public string GetTextUrl( ASSET_PART part ){
		string cdn_url = AssetBundleManager.Instance.getCdnUrl();
		int latest_version = part==ASSET_PART.A ? AssetBundleManager.Instance.version_player_master_A
													: AssetBundleManager.Instance.version_player_master_B;
		
		string url = cdn_url+ab_filename+part_name[(int)part].ToLower()+"_"+latest_version;
		return url;
	}

	/// <summary>
	/// Returns at once; completion is signalled only through is_loaded.
	/// </summary>
	public void LoadTextAB() {

		StartCoroutine( this.loadAllTextAssetBundle() );

	}

	private IEnumerator loadAllTextAssetBundle()
	{
		this.player_master_ht.Clear();
		
		yield return StartCoroutine( this.loadTextAssetBundle(ASSET_PART.A) );
		yield return StartCoroutine( this.loadTextAssetBundle(ASSET_PART.B) );
		this.is_loaded = true;
	}

	private IEnumerator loadTextAssetBundle( ASSET_PART part )
	{
		string url = this.GetTextUrl(part);
		int version = part==ASSET_PART.A ? AssetBundleManager.Instance.version_player_master_A : AssetBundleManager.Instance.version_player_master_B;
		LoadFromWWW lfw = this.gameObject.AddComponent<LoadFromWWW>();
		lfw.LoadFromCacheOrDownload(url, version);
		while( lfw.www_assetbundle == null ){
			yield return null;
		}
		this.ab = lfw.www_assetbundle;

		// アセットバンドルを取得後、中のアセットを取り出して用いる.
		MonoBehaviour.Destroy( lfw );
		if( this.ab != null )
		{
			// アセットを取得.
			string load_asset_name = ab_filename + part_name[(int)part] + ".txt";

			TextAsset text_asset = this.ab.LoadAsset<TextAsset> ( load_asset_name );
			// Rows are split on '\n' only, so a trailing '\r' from CRLF text stays on each row's
			// last cell.
			string[] arr = text_asset.text.Split('\n');
			int start_index = 0;
			int master_row_count = 133;
			
			// A single scratch object is refilled for every row; the Add at the end of the loop
			// stores an Instantiate copy, so each table entry is independent of later rows.
			PlayerMasterAsset temp_master = (PlayerMasterAsset)ScriptableObject.CreateInstance(typeof(PlayerMasterAsset));

			for(int i = 0; i < arr.Length; i++){
				string[] cells = arr[i].Split(',');
				// Rows with 133 cells or fewer, such as blank or short lines, are skipped. A kept
				// row is read by position starting at cell 0, and cells after the last field read
				// are ignored.
				if( cells.Length <= master_row_count )continue;
				int cell_index = 0;
				// Each field takes the next cell in a fixed order, so adding or removing a column
				// in the text requires the same change at the same point in this sequence.
				temp_master.player_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.identification_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.pose_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.season_name = cells[cell_index];cell_index++;
				temp_master.former_position_team_name = cells[cell_index];cell_index++;
				temp_master.name_l = cells[cell_index];cell_index++;
				temp_master.name_s = cells[cell_index];cell_index++;
				temp_master.position = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.rarity = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.play_style = cells[cell_index];cell_index++;
				temp_master.play_style_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_1 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_2 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_3 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_4 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_5 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_6 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_7 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_8 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_9 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_10 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.proud_area_11 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_shoot = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_dribble = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_pass = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_tackle = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_passcut = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_saving = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_highball = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_pksave = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_feed = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_response = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_speed = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_power = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_stamina = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_offense = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p1_defence = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_shoot = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_dribble = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_pass = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_tackle = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_passcut = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_saving = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_highball = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_pksave = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_feed = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_response = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_speed = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_power = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_stamina = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_offense = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.p2_defence = GetIntParam(cells[cell_index]);cell_index++;

				temp_master.shoot_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.dribble_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.pass_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.tackle_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.passcut_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.saving_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.highball_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.pksave_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.feed_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.response_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.stamina_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.power_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.speed_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.offense_bonus = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.defence = GetIntParam(cells[cell_index]);cell_index++;

				temp_master.attribute = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.growth_type = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.level_max = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.formation_cost = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.title = cells[cell_index];cell_index++;
				temp_master.explosion_incidence = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.keyman_skill_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.skill_ex_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.skill_1_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.skill_2_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.skill_ex_level = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.skill_1_level = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.skill_2_level = GetIntParam(cells[cell_index]);cell_index++;
				// Unlike the integer fields, this calls float.Parse directly, so a blank or
				// non-numeric cell throws instead of becoming -1, and the current culture's
				// decimal separator applies.
				temp_master.skillup_percent = float.Parse(cells[cell_index]);cell_index++;
				temp_master.hair_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.hair_color_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.skincolor_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.alanface_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.icon_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.birthday_y = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.birthday_m = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.birthday_d = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.nationality = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.height = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.weight = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.dominant_foot = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.default_no = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.sale_price = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.base_experience = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.awake_coach_1 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.awake_coach_2 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.awake_coach_3 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.awake_coach_4 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.awake_coach_5 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.after_awake_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.reward_type = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.reward_param = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.reward_name = cells[cell_index];cell_index++;
				temp_master.reward_num = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.shoot_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.pass_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.dribble_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.longshoot_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.longpass_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.kirikomi_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.keep_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.offense_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.deffense_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.delay_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.tobidashi_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.goal_ai = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.random_num_1 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.random_num_2 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.random_num_3 = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.skill_coach = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.team_color_1_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.team_color_1_level = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.team_color_2_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.team_color_2_level = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.team_color_3_id = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.team_color_3_level = GetIntParam(cells[cell_index]);cell_index++;
				temp_master.cost_up              = GetIntParam(cells[cell_index]);cell_index++;//LOCK990
				temp_master.cost_up_max          = GetIntParam(cells[cell_index]);cell_index++;//LOCK990
				temp_master.cost_up_awake        = GetIntParam(cells[cell_index]);cell_index++;//LOCK990
				temp_master.limitbreak_num		 = GetIntParam(cells[cell_index]);cell_index++;//LOCK1138
				temp_master.limit_serial_id		 = GetIntParam(cells[cell_index]);cell_index++;//LOCK1138
				temp_master.org_team_uniform_color = GetIntParam(cells[cell_index]);cell_index++;//LOCK1507

				// Hashtable.Add throws on a player_id already in the table, including one loaded
				// from part A, and nothing here catches it.
				this.player_master_ht.Add(temp_master.player_id,Instantiate(temp_master));
			}
			
			// Set only once part B, the last part, has been read.
			if( part == ASSET_PART.B ) this.is_loaded = true;
			// アセットバンドルをアンロード.
			this.ab.Unload( false );
		}

	}

	/// <summary>
	/// Returns -1 for any cell that int.Parse rejects (empty, non-numeric or outside the int
	/// range), so a parse failure looks the same as a literal -1 in the data.
	/// </summary>
	private int GetIntParam( string str )
	{
		int ret = -1;
		try{
			ret = int.Parse(str);
		}catch{
			ret = -1;
		}
		return ret;
	}

	/// <summary>
	/// Checks only the text-bundle URLs against the current per-part versions and returns zero, one
	/// or two URLs, A before B; an empty list means both parts are cached at those versions.
	/// </summary>
	public List<string> GetUrlsThatNeedToBeDownloaded()
	{
		List<string> ret = new List<string>();

		if( Caching.IsVersionCached( Instance.GetTextUrl(ASSET_PART.A), AssetBundleManager.Instance.version_player_master_A ) == false) {
			ret.Add( GetTextUrl(ASSET_PART.A) );
		}
		
		if( Caching.IsVersionCached( Instance.GetTextUrl(ASSET_PART.B), AssetBundleManager.Instance.version_player_master_B ) == false) {
			ret.Add( GetTextUrl(ASSET_PART.B) );
		}

		return ret;
	}

}
