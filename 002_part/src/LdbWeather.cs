/*
 * Holds a weather master table as an array of WeatherInfo records. The table is filled either by
 * ResponseWeatherInfo, from a LitJson object whose entries and fields are keyed by zero-padded
 * two-digit strings, or by SetupDummyWeatherInfo, from twelve hard-coded records. Each record
 * carries names, a group id, per-skill trigger multipliers, a stamina value, a condition shift,
 * team/attribute effect multipliers, three bonus percentages and two rate/count lists.
 * GetWeatherInfo and GetWeatherGroupId scan the array by type_id, and DecideWeather draws a
 * weather id from weighted probabilities and resolves it through GetWeatherInfo. One of the two
 * loaders must run before any lookup, because w_infos starts out null and the lookups iterate it
 * directly.
 */
using UnityEngine;

/// <summary>
/// マスターデータ：Ｌｄｂ天気情報クラス
/// </summary>
public class LdbWeather : LDBTableBase
{
	/// <summary>
	/// Only LEAGUE_TOP has an explicit value and the rest count up from it, so WT_STAGE is 2,
	/// CUP_STAGE 3 and DEFAULT 6. No member has the value 0, so a default-initialised GameWindow
	/// matches none of the named members.
	/// </summary>
	public enum GameWindow
	{
		LEAGUE_TOP = 1,
		WT_STAGE,
		CUP_STAGE,
		REPRESENT_TOP,
		REPRESENT_MATCH,
		DEFAULT
	}

	/// <summary>
	/// Nine float multipliers, one per skill, filled from JSON keys 05 to 13 in declaration order:
	/// control comes from 05 and trap from 13. Every dummy record sets all nine to the same value,
	/// 1.0, 1.5 or 2.0.
	/// </summary>
	public struct SkillTriggereType
	{
		public float	control;
		public float	dribble;
		public float	heading;
		public float	passcut;
		public float	pass;
		public float	saving;
		public float	shoot;
		public float	tuckle;
		public float	trap;
	}

	/// <summary>
	/// Fifteen float multipliers filled from keys 02 to 16 of one effect entry in declaration
	/// order, shoot first and defence last. In the dummy data offense and defence always stay 1.0,
	/// while the other thirteen go as low as 0.65.
	/// </summary>
	public struct EffectParams
	{
		public float	shoot;
		public float	dribble;
		public float	pass;
		public float	tackle;
		public float	passcut;
		public float	saving;
		public float	highball;
		public float	pksave;
		public float	feed;
		public float	response;
		public float	stamina;
		public float	power;
		public float	speed;
		public float	offense;
		public float	defence;
	}

	/// <summary>
	/// Pairs a team_id and an attribute_id with one set of EffectParams. A WeatherInfo holds an
	/// array of these, one element per nested entry under key 16, in the order the keys 00, 01 and
	/// so on are numbered.
	/// </summary>
	public struct EffectParamsInfo
	{
		public int			team_id;
		public int			attribute_id;
		public EffectParams	param_effect;
	}

	/// <summary>
	/// One rate/count pair, read from keys 00 and 01 of an entry under key 21 or key 22. Both
	/// values are plain ints and are stored exactly as received, with no range check.
	/// </summary>
	public struct StockRateInfo
	{
		public int	rate;
		public int	count;
	}

	/// <summary>
	/// This is a value type, so the copies returned by the lookup methods have their own scalar
	/// fields. They still point at the same effect, stock_infos and assho_stock_infos arrays as the
	/// stored record, so changing an element of those arrays through a copy changes the table,
	/// while reassigning a scalar field does not.
	/// </summary>
	public struct WeatherInfo
	{
		public int					type_id;
		public string				type_name;
		public int					group_id;
		public string				group_name;
		public string				description;
		public int					production_id;
		public SkillTriggereType	skill_triggere;
		/// <summary>
		/// A float read from key 14. The dummy records use 1.0, 2.0 or 5.0.
		/// </summary>
		public float				stamina_id;
		/// <summary>
		/// Read from key 15. The dummy records use 0, -1 or -2, so negative values are normal here.
		/// </summary>
		public int					condition_id;
		public EffectParamsInfo[]	effect;
		public int					club_exp_boost_per;
		public int					getcoin_boost_per;
		public int					tacticalskill_exp_boost_per;
		/// <summary>
		/// Rate/count pairs from key 21, sized by that entry's Count. SetupDummyWeatherInfo never
		/// assigns this field, so with dummy data it stays null.
		/// </summary>
		public StockRateInfo[]		stock_infos;
		/// <summary>
		/// Rate/count pairs from key 22, laid out exactly like stock_infos. SetupDummyWeatherInfo
		/// also leaves this field null.
		/// </summary>
		public StockRateInfo[]		assho_stock_infos;
	}

	/// <summary>
	/// Input to DecideWeather. Probability is a relative integer weight rather than a percentage,
	/// because the draw is made against the sum of all weights in the array: weights 1 and 3 give a
	/// 25 and 75 percent split.
	/// </summary>
	public struct WeatherProb
	{
		public int		weather_id;
		public int		probability;
	}

	//--------------------------------
	// プライベートなメンバ変数
	//--------------------------------
	private WeatherInfo[]	w_infos;	// 天気情報ステータス

	/// <summary>
	/// Static, so it is shared by every instance. None of the methods in this class read it, so the
	/// order 1, 4, 2, 3 has effect only where outside code uses it.
	/// </summary>
	public static int[] weather_order = new int[]{
		1,4,2,3
	};		// 天気種別表示順

	//----------------------------------------
	// コンストラクタ
	//----------------------------------------
	public LdbWeather()
	{

	}

	//--------------------------------
	// プロパティ
	//--------------------------------
	public WeatherInfo[] W_Infos
	{
		// Returns the stored array itself, not a copy, so element changes made by callers are seen
		// by every later lookup. It is null until ResponseWeatherInfo or SetupDummyWeatherInfo has
		// run.
		get{ return w_infos; }
	}

	//----------------------------------------
	// 初期化処理
	//----------------------------------------
	void Awake()
	{
	}
	
	//--------------------------------
	// 天気情報レスポンス
	//--------------------------------
	public void ResponseWeatherInfo( LitJson.JsonData j )
	{
		// 天気データ数取得(0始まり)
		int w_count = j.Count;

		// 設定天気データサイズの確定
		w_infos = new WeatherInfo[w_count];

		// The whole table is replaced: the array is recreated with j.Count entries, and entry n is
		// read from the key made by zero-padding n to two digits, so index 3 reads "03" and index
		// 12 reads "12". Every key from "00" up to Count-1 must therefore exist. Integer fields
		// use JsonData's explicit int conversion, while float fields go through ToString and
		// float.Parse, which accepts numbers written with or without a decimal point. Key 17 is
		// read before 05 to 15, which is harmless because each key fills its own field.
		for ( int w_loop = 0; w_loop < w_count; w_loop++ )
		{
			// 配列番号の確定
			string wp = string.Format( "{0:D2}", w_loop );

			//---------
			// 00:天気種別ID
			//---------
			w_infos[w_loop].type_id = (int)( j[wp]["00"] );
			//---------
			// 01:天気種別名
			//---------
			w_infos[w_loop].type_name = j[wp]["01"].ToString();
			//---------
			// 02:天気種別グループID
			//---------
			w_infos[w_loop].group_id = (int)( j[wp]["02"] );
			//---------
			// 03:天気種別グループ名
			//---------
			w_infos[w_loop].group_name = j[wp]["03"].ToString();
			//---------
			// 04:天気説明テキスト
			//---------
			w_infos[w_loop].description = j[wp]["04"].ToString();
			//---------
			// 17:プロダクションID
			//---------
			w_infos[w_loop].production_id = (int)( j[wp]["17"] );

			//---------
			// 05:トラップ発動率
			//---------
			w_infos[w_loop].skill_triggere.control = float.Parse( j[wp]["05"].ToString() );
			//---------
			// 06:ドリブル発動率
			//---------
			w_infos[w_loop].skill_triggere.dribble = float.Parse( j[wp]["06"].ToString() );
			//---------
			// 07:ヘディング発動率
			//---------
			w_infos[w_loop].skill_triggere.heading = float.Parse( j[wp]["07"].ToString() );
			//---------
			// 08:パスカット発動率
			//---------
			w_infos[w_loop].skill_triggere.passcut = float.Parse( j[wp]["08"].ToString() );
			//---------
			// 09:パス発動率
			//---------
			w_infos[w_loop].skill_triggere.pass = float.Parse( j[wp]["09"].ToString() );
			//---------
			// 10:セービング発動率
			//---------
			w_infos[w_loop].skill_triggere.saving = float.Parse( j[wp]["10"].ToString() );
			//---------
			// 11:シュート発動率
			//---------
			w_infos[w_loop].skill_triggere.shoot = float.Parse( j[wp]["11"].ToString() );
			//---------
			// 12:タックル発動率
			//---------
			w_infos[w_loop].skill_triggere.tuckle = float.Parse( j[wp]["12"].ToString() );
			//---------
			// 13:トラップ発動率
			//---------
			w_infos[w_loop].skill_triggere.trap = float.Parse( j[wp]["13"].ToString() );
			//---------
			// 14:スタミナ消費
			//---------
			w_infos[w_loop].stamina_id = float.Parse( j[wp]["14"].ToString() );
			//---------
			// 15:コンディション
			//---------
			w_infos[w_loop].condition_id = (int)( j[wp]["15"] );


			//-----------------------------
			// 天気効果
			//-----------------------------
			int ep_size;
			// Key 16 holds the effect list. When it renders as an empty string, the record gets a
			// zero-length effect array instead of null, so effect.Length still reads 0 for that
			// record.
			if( !string.IsNullOrEmpty( j[wp]["16"].ToString() ) )
			{
				// The number of nested effect entries, which are keyed 00, 01 and so on like the
				// outer table.
				ep_size = j[wp]["16"].Count;
			}
			else
			{
				ep_size = 0;
			}
			// Allocated for each record before the inner loop runs, so every element starts with
			// zero ids and zero multipliers until the loop fills it.
			w_infos[w_loop].effect = new EffectParamsInfo[ep_size];

			// 効果数だけループ(0始まり)
			for ( int ep_loop = 0; ep_loop < ep_size; ep_loop++ )
			{
				// Uses the same two-digit key scheme as the outer loop. Inside each effect, keys
				// 00 and 01 give the team and attribute ids, and keys 02 to 16 fill the fifteen
				// EffectParams values in declaration order.
				string ep = string.Format( "{0:D2}", ep_loop );

				//-----------
				// 00:チーム属性
				//-----------
				w_infos[w_loop].effect[ep_loop].team_id = (int)( j[wp]["16"][ep]["00"] );
				//-----------
				// 01:属性属性
				//-----------
				w_infos[w_loop].effect[ep_loop].attribute_id = (int)( j[wp]["16"][ep]["01"] );
				//-----------
				// 02:シュート発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.shoot = float.Parse( j[wp]["16"][ep]["02"].ToString() );
				//-----------
				// 03:ドリブル発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.dribble = float.Parse( j[wp]["16"][ep]["03"].ToString() );
				//-----------
				// 04:パス発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.pass = float.Parse( j[wp]["16"][ep]["04"].ToString() );
				//-----------
				// 05:タックル発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.tackle = float.Parse( j[wp]["16"][ep]["05"].ToString() );
				//-----------
				// 06:パスカット発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.passcut = float.Parse( j[wp]["16"][ep]["06"].ToString() );
				//-----------
				// 07:セービング発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.saving = float.Parse( j[wp]["16"][ep]["07"].ToString() );
				//-----------
				// 08:ロングパス発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.highball = float.Parse( j[wp]["16"][ep]["08"].ToString() );
				//-----------
				// 09:PKセーブ発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.pksave = float.Parse( j[wp]["16"][ep]["09"].ToString() );
				//-----------
				// 10:フィード発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.feed = float.Parse( j[wp]["16"][ep]["10"].ToString() );
				//-----------
				// 11:反応発動率
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.response = float.Parse( j[wp]["16"][ep]["11"].ToString() );
				//-----------
				// 12:スタミナ効果
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.stamina = float.Parse( j[wp]["16"][ep]["12"].ToString() );
				//-----------
				// 13:パワー効果
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.power = float.Parse( j[wp]["16"][ep]["13"].ToString() );
				//-----------
				// 14:スピード効果
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.speed = float.Parse( j[wp]["16"][ep]["14"].ToString() );
				//-----------
				// 15:攻撃適正効果
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.offense = float.Parse( j[wp]["16"][ep]["15"].ToString() );
				//-----------
				// 16:守備適正効果
				//-----------
				w_infos[w_loop].effect[ep_loop].param_effect.defence = float.Parse( j[wp]["16"][ep]["16"].ToString() );

			}	// ┗(効果数だけループ終了)

			//--------------
			// 18:クラブ経験値ボーナス率
			//--------------
			w_infos[w_loop].club_exp_boost_per = (int)( j[wp]["18"] );
			//--------------
			// 19:コインボーナス率
			//--------------
			w_infos[w_loop].getcoin_boost_per = (int)( j[wp]["19"] );
			//--------------
			// 20:戦術スキル経験値ボーナス率
			//--------------
			w_infos[w_loop].tacticalskill_exp_boost_per = (int)( j[wp]["20"] );

			//------------------
			// 21:ストック取得率
			//------------------
			int st_size = j[wp]["21"].Count;	// 確率数取得(0始まり)
			// Unlike key 16, keys 21 and 22 are counted without the empty-string check, so both
			// are expected to hold a collection of rate/count entries, even if it has no entries.
			w_infos[w_loop].stock_infos = new StockRateInfo[st_size];
			// 確率数だけループ
			for ( int st_loop = 0; st_loop < st_size; st_loop++ )
			{
				// 配列番号の確定
				string stp = string.Format( "{0:D2}", st_loop );

				//--------
				// 00:確率
				//--------
				w_infos[w_loop].stock_infos[st_loop].rate = (int)( j[wp]["21"][stp]["00"] );
				//--------
				// 01:個数
				//--------
				w_infos[w_loop].stock_infos[st_loop].count = (int)( j[wp]["21"][stp]["01"] );
			
			}	// ┗(確率数だけループ終了)

			//------------------
			// 22:アシストストック取得率
			//------------------
			int ast_size = j[wp]["22"].Count;	// 確率数取得(0始まり)
			// Same layout as key 21: each nested entry supplies rate from 00 and count from 01,
			// stored into assho_stock_infos at the same index.
			w_infos[w_loop].assho_stock_infos = new StockRateInfo[ast_size];
			// 確率数だけループ
			for ( int ast_loop = 0; ast_loop < ast_size; ast_loop++ )
			{
				// 配列番号の確定
				string astp = string.Format( "{0:D2}", ast_loop );

				//--------
				// 00:確率
				//--------
				w_infos[w_loop].assho_stock_infos[ast_loop].rate = (int)( j[wp]["22"][astp]["00"] );
				//--------
				// 01:個数
				//--------
				w_infos[w_loop].assho_stock_infos[ast_loop].count = (int)( j[wp]["22"][astp]["01"] );
			
			}	// ┗(確率数だけループ終了)

		}	// ┗(天気情報)

	}

	//--------------------------------
	// 天気情報ログ出力
	//--------------------------------
	public void LogWeatherInfo( WeatherInfo w_info )
	{
		int ep_num = w_info.effect.Length;
		for ( int ep_num_loop = 0; ep_num_loop <ep_num;ep_num_loop++)
		{
		}
	}
	
	//--------------------------------
	// ダミー天気情報
	//--------------------------------
	public void SetupDummyWeatherInfo()
	{
		// Builds twelve records whose type_id is the array index plus one, each with six effect
		// entries. production_id, the three boost percentages and both stock arrays are never set
		// here, so they stay at 0 or null.
		int SetupNum_1 = 12;	// 天気数
		// The number of effect slots in every dummy record; the slot index decides the team_id and
		// attribute_id as traced below.
		int SetupNum_2 = 6;		// チーム数＊属性数
			
		// Anything ResponseWeatherInfo loaded is discarded, so every later lookup sees only these
		// twelve records.
		w_infos = new WeatherInfo[SetupNum_1];		//ステータス天気

			//-- 00:天気ID
			w_infos[0].type_id = 1;
			
			//-- 01:天気名
			w_infos[0].type_name = "快晴";
			
			//-- 02:天気グループID
			w_infos[0].group_id = 1;
			
			//-- 03:天気グループ名
			w_infos[0].group_name = "晴れ";
			
			//-- 04:天気説明テキスト
			w_infos[0].description = "選手能力変動なし";
			
			//-- 05:トラップ発動率
			w_infos[0].skill_triggere.control = 1.0f;
			
			//-- 06:ドリブル発動率
			w_infos[0].skill_triggere.dribble = 1.0f;
			
			//-- 07:ヘディング発動率
			w_infos[0].skill_triggere.heading = 1.0f;;
			
			//-- 08:パスカット発動率
			w_infos[0].skill_triggere.passcut = 1.0f;
			
			//-- 09:パス発動率
			w_infos[0].skill_triggere.pass = 1.0f;
			
			//-- 10:セービング発動率
			w_infos[0].skill_triggere.saving = 1.0f;
			
			//-- 11:シュート発動率
			w_infos[0].skill_triggere.shoot = 1.0f;
			
			//-- 12:タックル発動率
			w_infos[0].skill_triggere.tuckle = 1.0f;
			
			//-- 13:トラップ発動率
			w_infos[0].skill_triggere.trap = 1.0f;
			
			//-- 14:スタミナ消費
			w_infos[0].stamina_id = 1.0f;
			
			//-- 15:調子
			w_infos[0].condition_id = 0;
			
			//-- 16:天気効果
			w_infos[0].effect = new EffectParamsInfo[SetupNum_2];
			// Record 0 sets every trigger multiplier, the stamina value and all fifteen effect
			// multipliers to 1.0, and condition_id to 0.
			for(int SetupNum_2_loop=0; SetupNum_2_loop<SetupNum_2; SetupNum_2_loop++)
			{
				// チーム分け
				if( SetupNum_2_loop < 3 )
				{
					// In record 0, indices 0 to 2 get team 1.
					w_infos[0].effect[SetupNum_2_loop].team_id = 1;
				}
				else
				{
					// In record 0, indices 3 to 5 get team 2.
					w_infos[0].effect[SetupNum_2_loop].team_id = 2;
				}
				// 属性分け
				if( SetupNum_2_loop % 3 == 0 )
				{
					// The modulo tests run in order and the first match wins. Indices 0 and 3 take
					// attribute 1 before the odd test is reached, and indices 1 and 5 take
					// attribute 2.
					w_infos[0].effect[SetupNum_2_loop].attribute_id = 1;
				}
				else if( SetupNum_2_loop % 2 == 1 )
				{
					w_infos[0].effect[SetupNum_2_loop].attribute_id = 2;
				}
				else if( SetupNum_2_loop % 2 == 2 )
				{
					w_infos[0].effect[SetupNum_2_loop].attribute_id = 3;
				}
				
				//-- 17:シュート発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.shoot = 1.0f;
				
				//-- 18:ドリブル発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.dribble = 1.0f;
				
				//-- 19:パス発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.pass = 1.0f;
				
				//-- 20:タックル発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.tackle = 1.0f;
				
				//-- 21:パスカット発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.passcut = 1.0f;
				
				//-- 22:セービング発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.saving = 1.0f;
				
				//-- 23:ロングパス発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.highball = 1.0f;
				
				//-- 24:PKセーブ発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.pksave = 1.0f;
				
				//-- 25:フィード発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.feed = 1.0f;
				
				//-- 26:反応発動率
				w_infos[0].effect[SetupNum_2_loop].param_effect.response = 1.0f;
				
				//-- 27:スタミナ効果
				w_infos[0].effect[SetupNum_2_loop].param_effect.stamina = 1.0f;
				
				//-- 28:パワー効果
				w_infos[0].effect[SetupNum_2_loop].param_effect.power = 1.0f;
				
				//-- 29:スピード効果
				w_infos[0].effect[SetupNum_2_loop].param_effect.speed = 1.0f;
				
				//-- 30:攻撃適正効果
				w_infos[0].effect[SetupNum_2_loop].param_effect.offense = 1.0f;
				
				//-- 31:守備適正効果
				w_infos[0].effect[SetupNum_2_loop].param_effect.defence = 1.0f;
			}

			//------------
			// 小雨
			//------------
			w_infos[1].type_id = 2;
			// Record 1 (type_id 2) is in group 2, with 1.5 for all triggers, stamina 2.0 and
			// condition 0. Record 5 (type_id 6) repeats these values.
			w_infos[1].type_name = "小雨";
			w_infos[1].group_id = 2;
			w_infos[1].group_name = "雨";
			w_infos[1].description = "スタミナ消費量増加(中)、選手ステータス低下(小)";
			w_infos[1].skill_triggere.control = 1.5f;
			w_infos[1].skill_triggere.dribble = 1.5f;
			w_infos[1].skill_triggere.heading = 1.5f;;
			w_infos[1].skill_triggere.passcut = 1.5f;
			w_infos[1].skill_triggere.pass = 1.5f;
			w_infos[1].skill_triggere.saving = 1.5f;
			w_infos[1].skill_triggere.shoot = 1.5f;
			w_infos[1].skill_triggere.tuckle = 1.5f;
			w_infos[1].skill_triggere.trap = 1.5f;
			w_infos[1].stamina_id = 2.0f;
			w_infos[1].condition_id = 0;
			
			// 天気効果
			w_infos[1].effect = new EffectParamsInfo[SetupNum_2];
			// The effect layout shared by records 1 to 11: six entries, team 1 for indices 0 to 3
			// and team 2 for indices 4 and 5, with the same multipliers written into every entry.
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					// Indices 0, 1, 2 and 3 satisfy the test and get team 1.
					w_infos[1].effect[i].team_id = 1;
				}
				else
				{
					w_infos[1].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[1].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[1].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[1].effect[i].attribute_id = 3;
				}
				
				// All six entries of this record get identical multipliers, so team and attribute
				// ids make no difference to the values. Shoot, dribble, pass, stamina, power and
				// speed get 0.8, tackle and passcut get 0.9, and the remaining five get 0.85.
				w_infos[1].effect[i].param_effect.shoot = 0.8f;
				w_infos[1].effect[i].param_effect.dribble = 0.8f;
				w_infos[1].effect[i].param_effect.pass = 0.8f;
				w_infos[1].effect[i].param_effect.tackle = 0.9f;
				w_infos[1].effect[i].param_effect.passcut = 0.9f;
				w_infos[1].effect[i].param_effect.saving = 0.85f;
				w_infos[1].effect[i].param_effect.highball = 0.85f;
				w_infos[1].effect[i].param_effect.pksave = 0.85f;
				w_infos[1].effect[i].param_effect.feed = 0.85f;
				w_infos[1].effect[i].param_effect.response = 0.85f;
				w_infos[1].effect[i].param_effect.stamina = 0.8f;
				w_infos[1].effect[i].param_effect.power = 0.8f;
				w_infos[1].effect[i].param_effect.speed = 0.8f;
				w_infos[1].effect[i].param_effect.offense = 1.0f;
				w_infos[1].effect[i].param_effect.defence = 1.0f;
			}
			
			//------------
			// 大雨
			//------------
			w_infos[2].type_id = 3;
			// Record 2 (type_id 3) is in group 2, with 2.0 for all triggers, stamina 2.0 and
			// condition -1. Records 6 and 9 repeat these values under type_ids 7 and 10.
			w_infos[2].type_name = "大雨";
			w_infos[2].group_id = 2;
			w_infos[2].group_name = "雨";
			w_infos[2].description = "スタミナ消費量増加(大)、選手ステータス低下(中)、調子1段階低下";
			w_infos[2].skill_triggere.control = 2.0f;
			w_infos[2].skill_triggere.dribble = 2.0f;
			w_infos[2].skill_triggere.heading = 2.0f;;
			w_infos[2].skill_triggere.passcut = 2.0f;
			w_infos[2].skill_triggere.pass = 2.0f;
			w_infos[2].skill_triggere.saving = 2.0f;
			w_infos[2].skill_triggere.shoot = 2.0f;
			w_infos[2].skill_triggere.tuckle = 2.0f;
			w_infos[2].skill_triggere.trap = 2.0f;
			w_infos[2].stamina_id = 2.0f;
			w_infos[2].condition_id = -1;
			
			// 天気効果
			w_infos[2].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[2].effect[i].team_id = 1;
				}
				else
				{
					w_infos[2].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[2].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[2].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[2].effect[i].attribute_id = 3;
				}
				
				// Same pattern as record 1, with each multiplier 0.1 lower: 0.7, 0.8 and 0.75.
				w_infos[2].effect[i].param_effect.shoot = 0.7f;
				w_infos[2].effect[i].param_effect.dribble = 0.7f;
				w_infos[2].effect[i].param_effect.pass = 0.7f;
				w_infos[2].effect[i].param_effect.tackle = 0.8f;
				w_infos[2].effect[i].param_effect.passcut = 0.8f;
				w_infos[2].effect[i].param_effect.saving = 0.75f;
				w_infos[2].effect[i].param_effect.highball = 0.75f;
				w_infos[2].effect[i].param_effect.pksave = 0.75f;
				w_infos[2].effect[i].param_effect.feed = 0.75f;
				w_infos[2].effect[i].param_effect.response = 0.75f;
				w_infos[2].effect[i].param_effect.stamina = 0.7f;
				w_infos[2].effect[i].param_effect.power = 0.7f;
				w_infos[2].effect[i].param_effect.speed = 0.7f;
				w_infos[2].effect[i].param_effect.offense = 1.0f;
				w_infos[2].effect[i].param_effect.defence = 1.0f;
			}
			
			//------------
			// 小雪
			//------------
			w_infos[3].type_id = 4;
			// Record 3 (type_id 4) is in group 3, with 1.0 for all triggers, stamina 5.0 and
			// condition -1. Record 7 repeats these values under type_id 8.
			w_infos[3].type_name = "小雪";
			w_infos[3].group_id = 3;
			w_infos[3].group_name = "雪";
			w_infos[3].description = "スタミナ消費量増加(中)、選手ステータス低下(中)、調子1段階低下";
			w_infos[3].skill_triggere.control = 1.0f;
			w_infos[3].skill_triggere.dribble = 1.0f;
			w_infos[3].skill_triggere.heading = 1.0f;;
			w_infos[3].skill_triggere.passcut = 1.0f;
			w_infos[3].skill_triggere.pass = 1.0f;
			w_infos[3].skill_triggere.saving = 1.0f;
			w_infos[3].skill_triggere.shoot = 1.0f;
			w_infos[3].skill_triggere.tuckle = 1.0f;
			w_infos[3].skill_triggere.trap = 1.0f;
			w_infos[3].stamina_id = 5.0f;
			w_infos[3].condition_id = -1;
			
			// 天気効果
			w_infos[3].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[3].effect[i].team_id = 1;
				}
				else
				{
					w_infos[3].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[3].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[3].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[3].effect[i].attribute_id = 3;
				}
				
				// The 0.75, 0.85 and 0.8 pattern sits halfway between the values of records 1 and
				// 2.
				w_infos[3].effect[i].param_effect.shoot = 0.75f;
				w_infos[3].effect[i].param_effect.dribble = 0.75f;
				w_infos[3].effect[i].param_effect.pass = 0.75f;
				w_infos[3].effect[i].param_effect.tackle = 0.85f;
				w_infos[3].effect[i].param_effect.passcut = 0.85f;
				w_infos[3].effect[i].param_effect.saving = 0.8f;
				w_infos[3].effect[i].param_effect.highball = 0.8f;
				w_infos[3].effect[i].param_effect.pksave = 0.8f;
				w_infos[3].effect[i].param_effect.feed = 0.8f;
				w_infos[3].effect[i].param_effect.response = 0.8f;
				w_infos[3].effect[i].param_effect.stamina = 0.75f;
				w_infos[3].effect[i].param_effect.power = 0.75f;
				w_infos[3].effect[i].param_effect.speed = 0.75f;
				w_infos[3].effect[i].param_effect.offense = 1.0f;
				w_infos[3].effect[i].param_effect.defence = 1.0f;
			}
			
			//------------
			// 大雪
			//------------
			w_infos[4].type_id = 5;
			// Record 4 (type_id 5) is in group 3, with 1.0 for all triggers, stamina 5.0 and
			// condition -2. Record 8 repeats these values under type_id 9.
			w_infos[4].type_name = "大雪";
			w_infos[4].group_id = 3;
			w_infos[4].group_name = "雪";
			w_infos[4].description = "スタミナ消費量増加(中)、選手ステータス低下(大)、調子2段階低下";
			w_infos[4].skill_triggere.control = 1.0f;
			w_infos[4].skill_triggere.dribble = 1.0f;
			w_infos[4].skill_triggere.heading = 1.0f;;
			w_infos[4].skill_triggere.passcut = 1.0f;
			w_infos[4].skill_triggere.pass = 1.0f;
			w_infos[4].skill_triggere.saving = 1.0f;
			w_infos[4].skill_triggere.shoot = 1.0f;
			w_infos[4].skill_triggere.tuckle = 1.0f;
			w_infos[4].skill_triggere.trap = 1.0f;
			w_infos[4].stamina_id = 5.0f;
			w_infos[4].condition_id = -2;
			
			// 天気効果
			w_infos[4].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[4].effect[i].team_id = 1;
				}
				else
				{
					w_infos[4].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[4].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[4].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[4].effect[i].attribute_id = 3;
				}
				
				// These are the lowest multipliers in the dummy set: 0.65 for the first group of
				// stats, 0.75 for tackle and passcut, and 0.7 for the rest.
				w_infos[4].effect[i].param_effect.shoot = 0.65f;
				w_infos[4].effect[i].param_effect.dribble = 0.65f;
				w_infos[4].effect[i].param_effect.pass = 0.65f;
				w_infos[4].effect[i].param_effect.tackle = 0.75f;
				w_infos[4].effect[i].param_effect.passcut = 0.75f;
				w_infos[4].effect[i].param_effect.saving = 0.7f;
				w_infos[4].effect[i].param_effect.highball = 0.7f;
				w_infos[4].effect[i].param_effect.pksave = 0.7f;
				w_infos[4].effect[i].param_effect.feed = 0.7f;
				w_infos[4].effect[i].param_effect.response = 0.7f;
				w_infos[4].effect[i].param_effect.stamina = 0.65f;
				w_infos[4].effect[i].param_effect.power = 0.65f;
				w_infos[4].effect[i].param_effect.speed = 0.65f;
				w_infos[4].effect[i].param_effect.offense = 1.0f;
				w_infos[4].effect[i].param_effect.defence = 1.0f;
			}

			//------------
			// 小雨
			//------------
			w_infos[5].type_id = 6;
			// Record 5 (type_id 6) copies record 1 field for field apart from type_id, so looking
			// up 2 or 6 yields the same numbers.
			w_infos[5].type_name = "小雨";
			w_infos[5].group_id = 2;
			w_infos[5].group_name = "雨";
			w_infos[5].description = "スタミナ消費量増加(中)、選手ステータス低下(小)";
			w_infos[5].skill_triggere.control = 1.5f;
			w_infos[5].skill_triggere.dribble = 1.5f;
			w_infos[5].skill_triggere.heading = 1.5f;;
			w_infos[5].skill_triggere.passcut = 1.5f;
			w_infos[5].skill_triggere.pass = 1.5f;
			w_infos[5].skill_triggere.saving = 1.5f;
			w_infos[5].skill_triggere.shoot = 1.5f;
			w_infos[5].skill_triggere.tuckle = 1.5f;
			w_infos[5].skill_triggere.trap = 1.5f;
			w_infos[5].stamina_id = 2.0f;
			w_infos[5].condition_id = 0;
			
			// 天気効果
			w_infos[5].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[5].effect[i].team_id = 1;
				}
				else
				{
					w_infos[5].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[5].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[5].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[5].effect[i].attribute_id = 3;
				}
				
				w_infos[5].effect[i].param_effect.shoot = 0.8f;
				w_infos[5].effect[i].param_effect.dribble = 0.8f;
				w_infos[5].effect[i].param_effect.pass = 0.8f;
				w_infos[5].effect[i].param_effect.tackle = 0.9f;
				w_infos[5].effect[i].param_effect.passcut = 0.9f;
				w_infos[5].effect[i].param_effect.saving = 0.85f;
				w_infos[5].effect[i].param_effect.highball = 0.85f;
				w_infos[5].effect[i].param_effect.pksave = 0.85f;
				w_infos[5].effect[i].param_effect.feed = 0.85f;
				w_infos[5].effect[i].param_effect.response = 0.85f;
				w_infos[5].effect[i].param_effect.stamina = 0.8f;
				w_infos[5].effect[i].param_effect.power = 0.8f;
				w_infos[5].effect[i].param_effect.speed = 0.8f;
				w_infos[5].effect[i].param_effect.offense = 1.0f;
				w_infos[5].effect[i].param_effect.defence = 1.0f;
			}
			
			//------------
			// 大雨
			//------------
			w_infos[6].type_id = 7;
			// Record 6 (type_id 7) copies record 2 apart from type_id.
			w_infos[6].type_name = "大雨";
			w_infos[6].group_id = 2;
			w_infos[6].group_name = "雨";
			w_infos[6].description = "スタミナ消費量増加(大)、選手ステータス低下(中)、調子1段階低下";
			w_infos[6].skill_triggere.control = 2.0f;
			w_infos[6].skill_triggere.dribble = 2.0f;
			w_infos[6].skill_triggere.heading = 2.0f;;
			w_infos[6].skill_triggere.passcut = 2.0f;
			w_infos[6].skill_triggere.pass = 2.0f;
			w_infos[6].skill_triggere.saving = 2.0f;
			w_infos[6].skill_triggere.shoot = 2.0f;
			w_infos[6].skill_triggere.tuckle = 2.0f;
			w_infos[6].skill_triggere.trap = 2.0f;
			w_infos[6].stamina_id = 2.0f;
			w_infos[6].condition_id = -1;
			
			// 天気効果
			w_infos[6].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[6].effect[i].team_id = 1;
				}
				else
				{
					w_infos[6].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[6].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[6].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[6].effect[i].attribute_id = 3;
				}
				
				w_infos[6].effect[i].param_effect.shoot = 0.7f;
				w_infos[6].effect[i].param_effect.dribble = 0.7f;
				w_infos[6].effect[i].param_effect.pass = 0.7f;
				w_infos[6].effect[i].param_effect.tackle = 0.8f;
				w_infos[6].effect[i].param_effect.passcut = 0.8f;
				w_infos[6].effect[i].param_effect.saving = 0.75f;
				w_infos[6].effect[i].param_effect.highball = 0.75f;
				w_infos[6].effect[i].param_effect.pksave = 0.75f;
				w_infos[6].effect[i].param_effect.feed = 0.75f;
				w_infos[6].effect[i].param_effect.response = 0.75f;
				w_infos[6].effect[i].param_effect.stamina = 0.7f;
				w_infos[6].effect[i].param_effect.power = 0.7f;
				w_infos[6].effect[i].param_effect.speed = 0.7f;
				w_infos[6].effect[i].param_effect.offense = 1.0f;
				w_infos[6].effect[i].param_effect.defence = 1.0f;
			}
			
			//------------
			// 小雪
			//------------
			w_infos[7].type_id = 8;
			// Record 7 (type_id 8) copies record 3 apart from type_id.
			w_infos[7].type_name = "小雪";
			w_infos[7].group_id = 3;
			w_infos[7].group_name = "雪";
			w_infos[7].description = "スタミナ消費量増加(中)、選手ステータス低下(中)、調子1段階低下";
			w_infos[7].skill_triggere.control = 1.0f;
			w_infos[7].skill_triggere.dribble = 1.0f;
			w_infos[7].skill_triggere.heading = 1.0f;;
			w_infos[7].skill_triggere.passcut = 1.0f;
			w_infos[7].skill_triggere.pass = 1.0f;
			w_infos[7].skill_triggere.saving = 1.0f;
			w_infos[7].skill_triggere.shoot = 1.0f;
			w_infos[7].skill_triggere.tuckle = 1.0f;
			w_infos[7].skill_triggere.trap = 1.0f;
			w_infos[7].stamina_id = 5.0f;
			w_infos[7].condition_id = -1;
			
			// 天気効果
			w_infos[7].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[7].effect[i].team_id = 1;
				}
				else
				{
					w_infos[7].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[7].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[7].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[7].effect[i].attribute_id = 3;
				}
				
				w_infos[7].effect[i].param_effect.shoot = 0.75f;
				w_infos[7].effect[i].param_effect.dribble = 0.75f;
				w_infos[7].effect[i].param_effect.pass = 0.75f;
				w_infos[7].effect[i].param_effect.tackle = 0.85f;
				w_infos[7].effect[i].param_effect.passcut = 0.85f;
				w_infos[7].effect[i].param_effect.saving = 0.8f;
				w_infos[7].effect[i].param_effect.highball = 0.8f;
				w_infos[7].effect[i].param_effect.pksave = 0.8f;
				w_infos[7].effect[i].param_effect.feed = 0.8f;
				w_infos[7].effect[i].param_effect.response = 0.8f;
				w_infos[7].effect[i].param_effect.stamina = 0.75f;
				w_infos[7].effect[i].param_effect.power = 0.75f;
				w_infos[7].effect[i].param_effect.speed = 0.75f;
				w_infos[7].effect[i].param_effect.offense = 1.0f;
				w_infos[7].effect[i].param_effect.defence = 1.0f;
			}
			
			//------------
			// 大雪
			//------------
			w_infos[8].type_id = 9;
			// Record 8 (type_id 9) copies record 4 apart from type_id.
			w_infos[8].type_name = "大雪";
			w_infos[8].group_id = 3;
			w_infos[8].group_name = "雪";
			w_infos[8].description = "スタミナ消費量増加(中)、選手ステータス低下(大)、調子2段階低下";
			w_infos[8].skill_triggere.control = 1.0f;
			w_infos[8].skill_triggere.dribble = 1.0f;
			w_infos[8].skill_triggere.heading = 1.0f;;
			w_infos[8].skill_triggere.passcut = 1.0f;
			w_infos[8].skill_triggere.pass = 1.0f;
			w_infos[8].skill_triggere.saving = 1.0f;
			w_infos[8].skill_triggere.shoot = 1.0f;
			w_infos[8].skill_triggere.tuckle = 1.0f;
			w_infos[8].skill_triggere.trap = 1.0f;
			w_infos[8].stamina_id = 5.0f;
			w_infos[8].condition_id = -2;
			
			// 天気効果
			w_infos[8].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[8].effect[i].team_id = 1;
				}
				else
				{
					w_infos[8].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[8].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[8].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[8].effect[i].attribute_id = 3;
				}
				
				w_infos[8].effect[i].param_effect.shoot = 0.65f;
				w_infos[8].effect[i].param_effect.dribble = 0.65f;
				w_infos[8].effect[i].param_effect.pass = 0.65f;
				w_infos[8].effect[i].param_effect.tackle = 0.75f;
				w_infos[8].effect[i].param_effect.passcut = 0.75f;
				w_infos[8].effect[i].param_effect.saving = 0.7f;
				w_infos[8].effect[i].param_effect.highball = 0.7f;
				w_infos[8].effect[i].param_effect.pksave = 0.7f;
				w_infos[8].effect[i].param_effect.feed = 0.7f;
				w_infos[8].effect[i].param_effect.response = 0.7f;
				w_infos[8].effect[i].param_effect.stamina = 0.65f;
				w_infos[8].effect[i].param_effect.power = 0.65f;
				w_infos[8].effect[i].param_effect.speed = 0.65f;
				w_infos[8].effect[i].param_effect.offense = 1.0f;
				w_infos[8].effect[i].param_effect.defence = 1.0f;
			}
			
			//------------
			// 大雨
			//------------
			w_infos[9].type_id = 10;
			// Record 9 (type_id 10) is a third copy of record 2's values.
			w_infos[9].type_name = "大雨";
			w_infos[9].group_id = 2;
			w_infos[9].group_name = "雨";
			w_infos[9].description = "スタミナ消費量増加(大)、選手ステータス低下(中)、調子1段階低下";
			w_infos[9].skill_triggere.control = 2.0f;
			w_infos[9].skill_triggere.dribble = 2.0f;
			w_infos[9].skill_triggere.heading = 2.0f;;
			w_infos[9].skill_triggere.passcut = 2.0f;
			w_infos[9].skill_triggere.pass = 2.0f;
			w_infos[9].skill_triggere.saving = 2.0f;
			w_infos[9].skill_triggere.shoot = 2.0f;
			w_infos[9].skill_triggere.tuckle = 2.0f;
			w_infos[9].skill_triggere.trap = 2.0f;
			w_infos[9].stamina_id = 2.0f;
			w_infos[9].condition_id = -1;
			
			// 天気効果
			w_infos[9].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[9].effect[i].team_id = 1;
				}
				else
				{
					w_infos[9].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[9].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[9].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[9].effect[i].attribute_id = 3;
				}
				
				w_infos[9].effect[i].param_effect.shoot = 0.7f;
				w_infos[9].effect[i].param_effect.dribble = 0.7f;
				w_infos[9].effect[i].param_effect.pass = 0.7f;
				w_infos[9].effect[i].param_effect.tackle = 0.8f;
				w_infos[9].effect[i].param_effect.passcut = 0.8f;
				w_infos[9].effect[i].param_effect.saving = 0.75f;
				w_infos[9].effect[i].param_effect.highball = 0.75f;
				w_infos[9].effect[i].param_effect.pksave = 0.75f;
				w_infos[9].effect[i].param_effect.feed = 0.75f;
				w_infos[9].effect[i].param_effect.response = 0.75f;
				w_infos[9].effect[i].param_effect.stamina = 0.7f;
				w_infos[9].effect[i].param_effect.power = 0.7f;
				w_infos[9].effect[i].param_effect.speed = 0.7f;
				w_infos[9].effect[i].param_effect.offense = 1.0f;
				w_infos[9].effect[i].param_effect.defence = 1.0f;
			}

			//------------
			// 真夏
			//------------
			w_infos[10].type_id = 11;
			// Record 10 (type_id 11) is the first record in group 4, and it reuses record 2's
			// trigger, stamina, condition and effect numbers.
			w_infos[10].type_name = "真夏";
			w_infos[10].group_id = 4;
			w_infos[10].group_name = "'夏日";
			w_infos[10].description = "スタミナ消費量増加(大)、調子1段階低下";
			w_infos[10].skill_triggere.control = 2.0f;
			w_infos[10].skill_triggere.dribble = 2.0f;
			w_infos[10].skill_triggere.heading = 2.0f;;
			w_infos[10].skill_triggere.passcut = 2.0f;
			w_infos[10].skill_triggere.pass = 2.0f;
			w_infos[10].skill_triggere.saving = 2.0f;
			w_infos[10].skill_triggere.shoot = 2.0f;
			w_infos[10].skill_triggere.tuckle = 2.0f;
			w_infos[10].skill_triggere.trap = 2.0f;
			w_infos[10].stamina_id = 2.0f;
			w_infos[10].condition_id = -1;
			
			// 天気効果
			w_infos[10].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[10].effect[i].team_id = 1;
				}
				else
				{
					w_infos[10].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[10].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[10].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[10].effect[i].attribute_id = 3;
				}
				
				w_infos[10].effect[i].param_effect.shoot = 0.7f;
				w_infos[10].effect[i].param_effect.dribble = 0.7f;
				w_infos[10].effect[i].param_effect.pass = 0.7f;
				w_infos[10].effect[i].param_effect.tackle = 0.8f;
				w_infos[10].effect[i].param_effect.passcut = 0.8f;
				w_infos[10].effect[i].param_effect.saving = 0.75f;
				w_infos[10].effect[i].param_effect.highball = 0.75f;
				w_infos[10].effect[i].param_effect.pksave = 0.75f;
				w_infos[10].effect[i].param_effect.feed = 0.75f;
				w_infos[10].effect[i].param_effect.response = 0.75f;
				w_infos[10].effect[i].param_effect.stamina = 0.7f;
				w_infos[10].effect[i].param_effect.power = 0.7f;
				w_infos[10].effect[i].param_effect.speed = 0.7f;
				w_infos[10].effect[i].param_effect.offense = 1.0f;
				w_infos[10].effect[i].param_effect.defence = 1.0f;
			}
			
			//------------
			// 猛暑
			//------------
			w_infos[11].type_id = 12;
			// Record 11 (type_id 12) holds the same numeric values as record 10; only the type_id,
			// name and description text differ.
			w_infos[11].type_name = "猛暑";
			w_infos[11].group_id = 4;
			w_infos[11].group_name = "'夏日";
			w_infos[11].description = "スタミナ消費量増加(極大)、調子2段階低下";
			w_infos[11].skill_triggere.control = 2.0f;
			w_infos[11].skill_triggere.dribble = 2.0f;
			w_infos[11].skill_triggere.heading = 2.0f;;
			w_infos[11].skill_triggere.passcut = 2.0f;
			w_infos[11].skill_triggere.pass = 2.0f;
			w_infos[11].skill_triggere.saving = 2.0f;
			w_infos[11].skill_triggere.shoot = 2.0f;
			w_infos[11].skill_triggere.tuckle = 2.0f;
			w_infos[11].skill_triggere.trap = 2.0f;
			w_infos[11].stamina_id = 2.0f;
			w_infos[11].condition_id = -1;
			
			// 天気効果
			w_infos[11].effect = new EffectParamsInfo[SetupNum_2];
			for(int i=0; i<SetupNum_2; i++)
			{
				// チーム分け
				if( i <= 3 )
				{
					w_infos[11].effect[i].team_id = 1;
				}
				else
				{
					w_infos[11].effect[i].team_id = 2;
				}
				// 属性分け
				if( i % 3 == 0 )
				{
					w_infos[11].effect[i].attribute_id = 1;
				}
				else if( i % 2 == 1 )
				{
					w_infos[11].effect[i].attribute_id = 2;
				}
				else if( i % 2 == 2 )
				{
					w_infos[11].effect[i].attribute_id = 3;
				}
				
				w_infos[11].effect[i].param_effect.shoot = 0.7f;
				w_infos[11].effect[i].param_effect.dribble = 0.7f;
				w_infos[11].effect[i].param_effect.pass = 0.7f;
				w_infos[11].effect[i].param_effect.tackle = 0.8f;
				w_infos[11].effect[i].param_effect.passcut = 0.8f;
				w_infos[11].effect[i].param_effect.saving = 0.75f;
				w_infos[11].effect[i].param_effect.highball = 0.75f;
				w_infos[11].effect[i].param_effect.pksave = 0.75f;
				w_infos[11].effect[i].param_effect.feed = 0.75f;
				w_infos[11].effect[i].param_effect.response = 0.75f;
				w_infos[11].effect[i].param_effect.stamina = 0.7f;
				w_infos[11].effect[i].param_effect.power = 0.7f;
				w_infos[11].effect[i].param_effect.speed = 0.7f;
				w_infos[11].effect[i].param_effect.offense = 1.0f;
				w_infos[11].effect[i].param_effect.defence = 1.0f;
			}
	}

	//-----------------------------------
	// 天気タイプから天気情報取得
	//-----------------------------------
	public WeatherInfo GetWeatherInfo( int weatherId )
	{
		// The search starts from a default WeatherInfo, so an unknown id returns type_id 0, null
		// strings and null arrays instead of throwing.
		WeatherInfo rw=new WeatherInfo();
		// A linear scan in table order, and the first record with a matching type_id wins if ids
		// repeat. A foreach over a null w_infos throws, so a loader must have run first.
		foreach( WeatherInfo w_info in w_infos )
		{
			if( w_info.type_id == weatherId )
			{
				// The whole struct is copied into rw before the loop stops.
				rw = w_info;
				break;
			}
		}
		
		return rw;
	}

	//-----------------------------------
	// 天気タイプから天気グループId取得
	//-----------------------------------
	public int GetWeatherGroupId( int weatherId )
	{
		// 0 is the not-found result. The dummy records only use groups 1 to 4.
		int w_group = 0;
		// The same first-match scan as GetWeatherInfo, but only the group id is copied out.
		foreach( WeatherInfo w_info in w_infos )
		{
			if( w_info.type_id == weatherId )
			{
				w_group = w_info.group_id;
				break;
			}
		}
		
		return w_group;
	}

	//------------------------
	// 天気種別抽選
	//------------------------
	public WeatherInfo DecideWeather( WeatherProb[] w_probs )
	{
		// Returned unchanged, all default fields, when w_probs is null; in that case no draw or
		// lookup takes place.
		WeatherInfo d_weather = new WeatherInfo();
		// Stays 0 if no band is hit, for example with an empty array, where the total and the draw
		// are both 0. That 0 is then passed to GetWeatherInfo like any other id.
		int d_weatherId = 0;

		float w_totalProb = 0.0f;

		if( w_probs != null )
		{
			for( int t_probCount=0; t_probCount < w_probs.Length; t_probCount++ )
			{
				// 確率値を合計を求める
				w_totalProb += w_probs[t_probCount].probability;
			}
			
			// 合計の範囲内で乱数を取得
			float randProb = Random.Range( 0, w_totalProb );
			// The draw above uses Unity's float overload because the upper bound is a float, so it
			// falls anywhere from 0 to the total. The total is reset here so the second pass can
			// rebuild the running sum band by band.
			w_totalProb = 0;

			// Walks the cumulative bands. With weights 50, 30 and 20 the total is 100; a draw of
			// 65 fails the first band (65 < 50 is false) and stops at the second (65 < 80), so
			// that entry's weather_id is chosen. A zero-weight entry adds nothing to the sum and
			// can never be picked.
			for( int t_probCount=0; t_probCount < w_probs.Length; t_probCount++ )
			{
				w_totalProb += w_probs[t_probCount].probability;
				if( randProb < w_totalProb )
				{
					d_weatherId = w_probs[t_probCount].weather_id;
					break;
				}
			}

			// This runs whenever w_probs is non-null, even if no band matched, and it returns
			// whatever GetWeatherInfo gives for the chosen id, including the default record for an
			// id not in the table.
			d_weather = GetWeatherInfo( d_weatherId );
		}
		
		return d_weather;
	}

}
