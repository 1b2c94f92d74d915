/*
 * Drives the pre-match versus screen. Init places the emblems, team panels and weather panel off
 * screen and uses the bonus rates to decide whether a point-bonus run is shown. StartAppear then
 * starts a chain linked by coroutines and iTween oncomplete callbacks: the optional bonus list,
 * the emblems colliding and meeting, the team info sliding in, the optional total bonus and win
 * streak, and finally the match info and OnFinishedAppearTween. FixAppear stops that chain and
 * snaps everything to its end state. StartDisAppear may first play a warning sequence, and it only
 * tears the screen down on a later call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class sub_seq_PG_versus : sub_seq_PG_base
{
	// GameObject
	GameObject go_stage_info = null;
	GameObject go_versus = null;
	GameObject go_my_team_info = null;
	GameObject go_rival_team_info = null;
	public UILabel go_weather_info_label;
	public UILabel go_weather_info_description;
	public UISprite go_weather_info_icon;

	// Component
	UI_PG_VS_StageInfoManager stage_info = null;
	UI_PG_VS_VersusManager versus = null;
	UI_PG_VS_TeamInfoManager my_team_info = null;
	UI_PG_VS_TeamInfoManager rival_team_info = null;

	public GameObject go_my_emblem;			// マイチームエンブレム
	public GameObject go_rival_emblem;		// 対戦チームエンブレム
	public GameObject go_vs;				// VSビラ
	public GameObject go_my_info;			// 自分のチーム情報
	public GameObject go_rival_info;		// 相手のチーム情報
	public GameObject go_match_info;		// 対戦情報
	GameObject go_effect_root;				// エフェクトカメラ
	GameObject go_effect_19;				// VSキャラ演出(疾風)
	GameObject go_effect_16_2;				// VSカード演出

	/// <summary>
	/// Set by Init and cleared once the warning has started, or by OnNext, so StartDisAppear shows
	/// the warning at most once.
	/// </summary>
	bool use_warning = false;									// ウォーニング演出を使うか？
	public GameObject go_warning_root;							// ウォーニング演出用Gameobject
	public UI_PG_WarningManager warning_man = null;				// ウォーニング演出用コンポーネント

	// ポイント
	public GameObject point_bonus_root;
	public GameObject point_bonus_number;
	public GameObject point_bonus_bai;
	public GameObject point_caption;
	public GameObject point_num_parent;

	// 連勝
	public GameObject successive_win;
	
	/// <summary>
	/// Resting x of the win-streak display, cached in Start before any animation moves it;
	/// ShowSuccessiveWin slides back to it and FixAppear snaps back to it.
	/// </summary>
	private float successive_win_x;	// ポイントボーナスがアニメーションをする関係上

	// コルーチン
	private Coroutine fadeInPointBonus = null;
	/// <summary>
	/// The coroutine handles are kept so that FixAppear can stop the running animations.
	/// </summary>
	private Coroutine showPointBonuses = null;
	private Coroutine showSuccessiveWin = null;

	// 第何試合
	int game_count = 0;
	int game_count_total = 0;

	// ポイントボーナス表示
	bool disp_point_bonus = false;
	/// <summary>
	/// total_bonus is the product of four rates and leaves out the team bonus rate, so
	/// disp_point_bonus can be true while total_bonus is 1 or less.
	/// </summary>
	float total_bonus = 0f;

	// VSエフェクトカメラ
	GameObject effectVsCamera = null;

	// 天候情報
	public GameObject go_ArenaAddition_Panel;
	public UILabel label_ArenaAddition;

	// ボーナス一覧
	List<KeyValuePair<string, float>> bonuses = new List<KeyValuePair<string, float>>();


	void Awake()
	{
		// Each manager is looked up by a fixed child path; a missing path leaves its field null,
		// and the matching step in Init is then skipped. successive_win must be assigned in the
		// inspector, and it stays hidden until the streak is shown.
		Transform go_find = null;

		// Find
		// ステージ名
		go_find = transform.Find("Anchor_Center/Panel/StageInfo");
		if( null != go_find )
		{
			go_stage_info = go_find.gameObject;
		}
		if( null != go_stage_info )
		{
			stage_info = go_stage_info.GetComponent<UI_PG_VS_StageInfoManager>();
		}

		// ビラ
		go_find = transform.Find("Anchor_Center/Panel/Versus");
		if( null != go_find )
		{
			go_versus = go_find.gameObject;
		}
		if( null != go_versus )
		{
			versus = go_versus.GetComponent<UI_PG_VS_VersusManager>();
		}

		// 自分のチーム情報
		go_find = transform.Find("Anchor_Left/Panel/MyTeamInfo");
		if( null != go_find )
		{
			go_my_team_info = go_find.gameObject;
		}
		if( null != go_my_team_info )
		{
			my_team_info = go_my_team_info.GetComponent<UI_PG_VS_TeamInfoManager>();
		}

		// 対戦チーム情報
		go_find = transform.Find("Anchor_Right/Panel/RivalTeamInfo");
		if( null != go_find )
		{
			go_rival_team_info = go_find.gameObject;
		}
		if( null != go_rival_team_info )
		{
			rival_team_info = go_rival_team_info.GetComponent<UI_PG_VS_TeamInfoManager>();
		}

		successive_win.SetActive(false);
	}


	protected override void Start()
	{
		// Read here, before ShowSuccessiveWin moves the object to x -640.
		successive_win_x = successive_win.transform.localPosition.x;

		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}



	public void Init(GameObject _msg_receiver, int _game_count, int _game_count_total,
	                 string _stage_name, bool _use_warning, GameObject _go_effect_root, GameObject _go_effect_19, GameObject _go_effect_16_2,
					 float _bonus_point_rate, float _cp_bonus_rate, float _behind_bonus_rate, float _fever_bonus_rate, float _taikou_team_bonus_rate,
					 string[] _arena_addition_text = null)
	{
		
		message_receiver = _msg_receiver;
		use_warning = _use_warning;
		go_effect_root = _go_effect_root;
		go_effect_19 = _go_effect_19;
		go_effect_16_2 = _go_effect_16_2;

		// The effect camera is raised to depth 5 for the emblem phase; OnFinishedEmblemBreak and
		// FixAppear drop it back to 2.
		if( null != go_effect_root )
		{
			var cam = go_effect_root.GetComponent<Camera>();
			if( null != cam )
			{
				cam.depth = 5f;
			}
		}

		if( null != go_effect_16_2 )
		{
			// The VS effect camera is created only when the card effect exists and the UI camera
			// is found, and it stays inactive until VsEffectOn runs.
			GameObject uiroot = GameObject.Find("UI Root (2D)/UICamera");

			if( null != uiroot )
			{
				effectVsCamera = GameObject.Instantiate(Resources.Load("Prefabs/UI_Parts/PreGame/VsEffectCamera")) as GameObject;
				effectVsCamera.transform.SetParent(uiroot.transform, false);
				effectVsCamera.SetActive(false);
			}
		}

		game_count = _game_count;
		game_count_total = _game_count_total;

		// テーブルからデータを取得
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
		int my_team_emblem_id = lu.Emblem;
		string my_team_name = lu.Team_name;

		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		string stage_name = _stage_name;
		// Fallback emblem id and empty name, used when no LdbGame table is returned.
		int rival_team_emblem_id = 1;
		string rival_team_name = string.Empty;
		if(null != lg)
		{
			rival_team_emblem_id = lg.op_team_info.emblem_id;
			rival_team_name = lg.op_team_info.team_name;
		}

		// ステージ名
		if( null != stage_info )
		{
			stage_info.Init(stage_name, game_count, game_count_total);
		}
		
		// VSビラ
		if( null != versus )
		{
			versus.Init(my_team_emblem_id, rival_team_emblem_id);
		}
		
		// 自分のチーム情報
		if( null != my_team_info )
		{
			my_team_info.Init(my_team_name, 320f);
		}
		
		// 対戦チーム情報
		if( null != rival_team_info )
		{
			rival_team_info.Init(rival_team_name, 320f);
		}

		//天候情報
		var weatherInfo = lg.WeatherInfomation;
		this.SetPreGameWeatherInfo( weatherInfo.type_id, weatherInfo.type_name, weatherInfo.group_id, weatherInfo.group_name, weatherInfo.description );

		// ポイントボーナスがあるかどうか
		total_bonus = (float) (_bonus_point_rate * _cp_bonus_rate * _behind_bonus_rate * _fever_bonus_rate );
		// Rates of 1.2, 1.0, 1.5 and 1.0 give a total_bonus of 1.8, so the run is shown. Four
		// rates of 1.0 with a team rate of 1.1 also show it through the second condition, but the
		// total step in OnFinishedTeamInfo is then skipped because total_bonus stays at 1.
		if( 1f < total_bonus || 1f < _taikou_team_bonus_rate)
		{
			// The order of these entries is the order in which ShowPointBonuses shows them, and
			// each key is used as a caption sprite name.
			bonuses.Add( new KeyValuePair<string, float>("taikou_team_bonus",	   _taikou_team_bonus_rate) );

			bonuses.Add( new KeyValuePair<string, float>("taikou_taisen_aite_bonus",  _bonus_point_rate) );
			bonuses.Add( new KeyValuePair<string, float>("taikou_cp_syouhiup_bonus",  _cp_bonus_rate) );
			bonuses.Add( new KeyValuePair<string, float>("taikou_gyakuten_bonus",  _behind_bonus_rate) );
			bonuses.Add( new KeyValuePair<string, float>("taikou_sf_time_bonus",  _fever_bonus_rate) );

			point_bonus_root.SetActive(true);
			point_bonus_root.transform.SetLocalPositionY(-400);
			disp_point_bonus = true;
		}
		else
		{
			point_bonus_root.SetActive(false);
			disp_point_bonus = false;
		}
		

		// The emblems, team panels and weather panel start 800 units out to their sides, and the
		// appear tweens later bring them to x 0.
		if( null != go_my_emblem )
		{
			Vector3 vec = go_my_emblem.transform.localPosition;
			vec.x = -800;
			go_my_emblem.transform.localPosition = vec;
		}

		if( null != go_rival_emblem )
		{
			Vector3 vec = go_rival_emblem.transform.localPosition;
			vec.x = 800;
			go_rival_emblem.transform.localPosition = vec;
		}

		if( null != go_my_info )
		{
			Vector3 vec = go_my_info.transform.localPosition;
			vec.x = -800;
			go_my_info.transform.localPosition = vec;
		}

		if( null != go_rival_info )
		{
			Vector3 vec = go_rival_info.transform.localPosition;
			vec.x = 800;
			go_rival_info.transform.localPosition = vec;
		}

		if( null != go_vs )
		{
			go_vs.SetActive(false);
		}

		if( null != go_match_info )
		{
			go_match_info.SetActive(false);
		}
		
		// 試合ポイントボーナス
		if( null != point_bonus_root )
		{
			// Whichever branch ran above, the bonus root ends up hidden here; it is shown later by
			// ShowPointBonuses, SetTotalBonus or FixAppear.
			point_bonus_root.SetActive(false);
		}

		// 天候情報
		if( null != go_ArenaAddition_Panel )
		{
			Vector3 vec = go_ArenaAddition_Panel.transform.localPosition;
			vec.x = -800;
			go_ArenaAddition_Panel.transform.localPosition = vec;
		}

		// ウォーニングの情報の設定を行います　
		if( null != warning_man )
		{
			// The warning root stays hidden until StartDisAppear activates it.
			warning_man.Init(this.gameObject);

			if( null != go_warning_root )
			{
				go_warning_root.SetActive(false);
			}
		}
	}

	// 天候情報の設定
	private void SetPreGameWeatherInfo( int weather_id, string weather_name, int group_id, string group_name, string weather_description )
	{
		// 天候名の表示
		string weatherInfoData = string.Empty;
		// The group comes first with the weather name in brackets, so a group of Rain and a name
		// of Heavy give "Rain(Heavy)".
		weatherInfoData = group_name + "(" + weather_name + ")";
		go_weather_info_label.text = weatherInfoData;

		// 説明テキスト
		go_weather_info_description.text = weather_description;
		
		// 天候アイコンの設定
		// WeatherCodeGroup.GroupCodeEnum.SUNNY = 1	//晴れ
		// WeatherCodeGroup.GroupCodeEnum.RAINY = 2	//雨
		// WeatherCodeGroup.GroupCodeEnum.YUKI = 3	//雪
		// WeatherCodeGroup.GroupCodeEnum.ATUI = 4	//暑い
		
		switch( group_id )
		{
		case (int)WeatherCodeGroup.GroupCodeEnum.SUNNY:
			go_weather_info_icon.spriteName = "icon_weather_sunny_L";
			break;
		case (int)WeatherCodeGroup.GroupCodeEnum.RAINY:
			go_weather_info_icon.spriteName = "icon_weather_rain_L";
			break;
		case (int)WeatherCodeGroup.GroupCodeEnum.YUKI:
			go_weather_info_icon.spriteName = "icon_weather_snow_L";
			break;
		case (int)WeatherCodeGroup.GroupCodeEnum.ATUI:
			go_weather_info_icon.spriteName = "icon_weather_hot_L";
			break;
		// A group id outside the four cases keeps whatever sprite was set before.
		default:
			break;
		}
		
		go_weather_info_icon.MakePixelPerfect();
	}


	// エンブレム衝突
	void OnFinishedEmblemHit()
	{
		// 衝突音
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect3);

		// The dash effect plays only when game_count is 0 or less.
		if( 0 >= game_count && null != go_effect_19 )
		{
			go_effect_19.SetActive(true);	// エフェクト演出
		}
		
		// The spark step runs straight after the hit, without waiting for any tween.
		OnFinishedSpark();
	}

	// 火花漏れる
	void OnFinishedSpark()
	{
		// Only the my-emblem tween carries the callback. Both tweens last 0.3 s, so the emblems
		// meet at x 0 together.
		if( null != go_my_emblem )
		{
			iTween.MoveTo(go_my_emblem, iTween.Hash(	"x", 0f
			                                       ,"islocal", true
			                                       ,"time", 0.3f
			                                       ,"delay", 0f
			                                       ,"easetype", iTween.EaseType.linear
			                                       ,"oncompletetarget", this.gameObject
			                                       ,"oncomplete","OnFinishedEmblemBreak"));
			                                       
			if(null != go_rival_emblem )
			{
				iTween.MoveTo(go_rival_emblem, iTween.Hash(	"x", 0f
				                                         ,"islocal", true
				                                         ,"time", 0.3f
				                                         ,"delay", 0f
				                                         ,"easetype", iTween.EaseType.linear));
			}

			if( null != go_vs )
			{
				go_vs.SetActive(true);
			}
		}
	}

	// エンブレム割れる
	void OnFinishedEmblemBreak()
	{
		if( null != go_effect_19 )
		{
			// エフェクト演出
			go_effect_19.SetActive(false);
		}
		
		if( null != go_effect_root )
		{
			Camera cam = go_effect_root.GetComponent<Camera>();
			if( null != cam )
			{
				// Depth drops from the 5 set in Init back to 2 once the emblems break.
				cam.depth = 2;
			}
		}
		
		
		if( null != go_effect_16_2 )
		{
			go_effect_16_2.SetActive(true);	// エフェクト演出
		}
		
		// The VS camera turns on 0.3 s later, at the same time as the team panels finish their 0.3
		// s slide.
		StartCoroutine(VsEffectOn());
		
		
		
		
		if( null != go_my_info )
		{
			// Only go_my_info's tween calls OnFinishedTeamInfo, so the chain moves on only when
			// that panel exists.
			iTween.MoveTo(go_my_info, iTween.Hash(	 "x", 0f
			                                       , "islocal", true
			                                       , "time", 0.3f
			                                       , "delay", 0f
			                                       , "easetype", iTween.EaseType.easeInCubic
			                                       , "oncompletetarget", this.gameObject
			                                       , "oncomplete","OnFinishedTeamInfo"));
			                                       
			if( null != go_rival_info )
			{
				iTween.MoveTo(go_rival_info, iTween.Hash(	  "x", 0f
				                                          , "islocal", true
				                                          , "time", 0.3f
				                                          , "delay", 0f
				                                          , "easetype", iTween.EaseType.easeInCubic));
			}

		}

		// 天候情報
		if( null != go_ArenaAddition_Panel )
		{
			iTween.MoveTo(go_ArenaAddition_Panel, iTween.Hash(	 "x", 0f
			                                                   , "islocal", true
			                                                   , "time", 0.3f
			                                                   , "delay", 0f
			                                                   , "easetype", iTween.EaseType.easeInCubic));
		}
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect4);
		
		
	}

	/// <summary>
	/// Shows the combined total_bonus under the acquired-points caption and centres the bonus root
	/// at the origin.
	/// </summary>
	private void SetTotalBonus()
	{
		// 試合ポイントボーナスボーナス
		point_bonus_root.SetActive(true);
		point_num_parent.SetActive(true);
		
		UISprite	caption		= this.point_bonus_root.transform.Find("KakutokuPoint").gameObject.GetComponent<UISprite>();
		caption.spriteName		= "taikou_kakutoku_pt";

		DisplayNumberFixed dispNumber = this.point_bonus_number.GetComponent<DisplayNumberFixed>();
		dispNumber.Init();
		dispNumber.SetNumber(this.total_bonus);
		
		// ちょうど「ポイント」と右端で揃うように位置を調整
		
		float width = point_bonus_bai.transform.localScale.x + dispNumber.TotalWidth;
		
		// 少しだけ右端に寄せる処理
		width -= 40f;
		
		// With a multiplier x scale of 60 and a number 100 wide, width is 160 - 40 = 120, so the
		// number sits at x -60 and the sign at x 60.
		point_bonus_number.transform.SetLocalPositionX( -width*0.5f);
		point_bonus_bai.transform.SetLocalPositionX( width*0.5f);
		point_bonus_root.transform.localPosition = Vector3.zero;
	}

	void OnFinishedTeamInfo()
	{
		// total_bonus is checked again because disp_point_bonus may have been set by the team
		// bonus alone.
		if(disp_point_bonus && 1f < total_bonus)
		{
			// 試合ポイントボーナス
			if(null != point_bonus_root )
			{
				SetTotalBonus();
				
				Vector3 scale = point_bonus_root.transform.localScale;
				// The root starts ten times larger and 400 below centre and shrinks to 1 in 0.3 s,
				// while FadeInPointBonus fades its sprites in over the same time; the end of the
				// scale tween moves on to the win streak.
				scale.x = 10f;
				scale.y = 10f;
				point_bonus_root.transform.localScale = scale;
				point_bonus_root.transform.SetLocalPositionY(-400);
				iTween.ScaleTo( point_bonus_root, iTween.Hash("x", 1f, "y", 1f, "islocal", true, "time", 0.3f, "delay", 0.0f
				                                              , "easetype", iTween.EaseType.easeInCubic
				                                              , "oncompletetarget", this.gameObject
				                                              , "oncomplete", "OnFinishedPointBonus") );

				fadeInPointBonus = StartCoroutine(FadeInPointBonus(0.3f));
			}
		}
		else
		{
			if( null != go_match_info )
			{
				go_match_info.SetActive(true);
			}
			OnFinishedAppearTween();
		}
	}
	
	// ポイントボーナスのテキストをアニメーションつきで出す
	private IEnumerator FadeInPointBonus(float animTime)
	{
		// The sprites are collected once at the start, and SmoothStep eases their alpha from 0
		// towards 1 while the elapsed time is under animTime.
		UISprite[] sprites	= this.point_bonus_root.transform.GetComponentsInChildren<UISprite>();
		
		float startTime = Time.time;
		
		while(Time.time - startTime < animTime)
		{
			float currTime = Time.time - startTime;
			float alpha = Mathf.SmoothStep( 0f, 1f, currTime / animTime );
			
			foreach(var sprite in sprites)
			{
				sprite.alpha = alpha;
			}
			
			yield return null;
		}
	}
	
	
	private IEnumerator ShowPointBonuses()
	{
		UISprite	caption		= this.point_bonus_root.transform.Find("KakutokuPoint").gameObject.GetComponent<UISprite>();
		DisplayNumberFixed dispNumber = this.point_bonus_number.GetComponent<DisplayNumberFixed>();


		float totalBonus = 1.0f;
		
		// The caption is set before the rate check, so a skipped entry still changes the caption
		// sprite, while a rate of 1 or less shows no number and uses no frames.
		foreach(KeyValuePair<string, float> bonus in bonuses)
		{
			caption.spriteName = bonus.Key;
			float rate = bonus.Value;
			
			totalBonus *= rate;

			// 掛け率が1倍以下なら以下の処理はスキップ
			if( rate <= 1f)
			{
				continue;
			}
			
			dispNumber.Init();
			dispNumber.SetNumber(rate);
			
			yield return null;	// displayNumberの幅取得がフレーム遅れるので、ここでシンクロさせ、正しい位置に表示されるようにする

			// ちょうど「ポイント」と右端で揃うように位置を調整
			
			float width = point_bonus_bai.transform.localScale.x + dispNumber.TotalWidth;
		
			// 少しだけ右端に寄せる処理
			width -= 40f;
			
			point_bonus_number.transform.SetLocalPositionX( -width*0.5f);
			point_bonus_bai.transform.SetLocalPositionX( width*0.5f);

			// The caption slides from x -640 to 0 over 0.27 s with the number hidden. The number
			// then appears at 5x scale and shrinks to 1 while fading in over another 0.27 s. After
			// a 0.5 s hold, the root is hidden before the next entry.
			float x0 = -640;
			point_caption.transform.SetLocalPositionX( x0 );
			point_bonus_root.SetActive(true);
			// キャプション移動後に表示する数値の初期化処理
			point_num_parent.SetActive(false);			

			float startTime = Time.time;

			// キャプションが移動し終わるまで処理をとどめておくループ文
			while(Time.time - startTime < 0.27f)
			{
				float currTime = Time.time - startTime;
				float x = Mathf.SmoothStep( x0, 0f, currTime / 0.27f );
				point_caption.transform.SetLocalPositionX( x );
				yield return null;
			}

			//　移動後のイメージを描画するための処理
			point_num_parent.transform.localScale = new Vector3(5, 5, 1);
			point_num_parent.SetActive(true);
			UISprite[] sprites	= this.point_num_parent.transform.GetComponentsInChildren<UISprite>();
			startTime = Time.time;
			
			// アニメーションーションによって縮小させるための処理
			while(Time.time - startTime < 0.27f)
			{
				float t				= (Time.time - startTime)/0.27f;
				float scale			= Mathf.SmoothStep(5f, 1f, t);
				float alpha			= Mathf.SmoothStep(0f, 1f, t);

				point_num_parent.transform.localScale	= new Vector3(scale, scale, 1);
				
				foreach(var sprite in sprites)
				{
					sprite.alpha		= alpha;
				}
				
				yield return null;
			}

			// ちんまり演出
			yield return new WaitForSeconds(0.5f);

			point_bonus_root.SetActive(false);
		}

		point_bonus_root.SetActive(false);
		// The emblem sequence starts after the last entry, so a bonus run always finishes before
		// the emblems collide.
		ShowEmblem();
	}
	
	void OnFinishedPointBonus()
	{
		// Runs when the total-bonus scale tween ends.
		showSuccessiveWin = StartCoroutine(ShowSuccessiveWin());
	}
	
	
	/// <summary>
	/// 連勝数の表示設定
	/// </summary>
	void SetSuccessiveWin()
	{
		// The streak count comes from the LdbCompetition table and reaches the DisplayNumber child
		// through SendMessage, which calls the named method on that object's components.
		var lc = LDBManager.Instance.GetTable<LdbCompetition>();
	
		successive_win.SetActive( true );
		GameObject displayNumber = this.successive_win.transform.Find( "DisplayNumber" ).gameObject;
		displayNumber.SendMessage( "Init" );
		displayNumber.SendMessage("SetNumber", lc.user_info.successive_win );
	}
	    
	
	
	private IEnumerator ShowSuccessiveWin()
	{
		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		
		
		// The streak is shown only in competition mode, during the streak fever time, with two or
		// more wins; every other case goes straight to OnFinishSuccessiveWin.
		if(lg.game_mode == LdbGame.GameMode.COMPETITION)
		{
			var lc = LDBManager.Instance.GetTable<LdbCompetition>();
			
			if(lc.IsFeverTimeWithSuccessiveWin() && 2 <= lc.user_info.successive_win)
			{
				float x0 = -640;
				float x1 = successive_win_x;
				
				successive_win.transform.SetLocalPositionX(x0);
				successive_win.SetActive( true );
				
				SetSuccessiveWin();
				
				// One frame passes after the number is set and before the slide starts.
				yield return null;
				
				float animTime = 0.5f;
				
				float startTime = Time.time;

				// 連勝数の表示場所を調整する際に、x座標が異常値にならないように抑制するための処理
				float minRangeX = Mathf.Min(x0, x1);
				float maxRangeX = Mathf.Max(x0, x1);

				float newX = x0;
				// SmoothStep clamps its parameter, so once 0.5 s have passed newX equals x1
				// exactly and the loop ends; the clamp keeps newX between -640 and the cached x.
				while(!Mathf.Approximately(newX, x1))
				{
					float currTime = Time.time - startTime;
					newX = Mathf.Clamp( Mathf.SmoothStep( x0, x1, currTime / animTime ), minRangeX, maxRangeX);

					successive_win.transform.SetLocalPositionX(newX);
					yield return null;
				}
			}
		}

		OnFinishSuccessiveWin();
	}
	
	void OnFinishSuccessiveWin()
	{
		if( null != go_match_info )
		{
			go_match_info.SetActive(true);
		}
		OnFinishedAppearTween();
	}

	public override void StartAppear()
	{
		base.StartAppear();

		// When a bonus run is planned, the emblems wait for ShowPointBonuses; otherwise they start
		// at once.
		if( disp_point_bonus )
		{
			showPointBonuses = StartCoroutine(ShowPointBonuses());
		}
		else
		{
			ShowEmblem();
		}
	}

	private void ShowEmblem()
	{
		// エンブレムを当てるアニメーションの後に、各種表示を行うシーケンスに変更する
		
		tween_count_a = 0;

		if( null != go_my_emblem )
		{
			// The emblems meet at x ±114, just short of the centre, before OnFinishedSpark pushes
			// both to 0.
			iTween.MoveTo(go_my_emblem, iTween.Hash(	"x", 114f
			                                       ,"y", 0f
			                                       ,"islocal", true
			                                       ,"time", 0.5f
			                                       ,"delay", 0f
			                                       ,"easetype", iTween.EaseType.easeInCubic
			                                       ,"oncompletetarget", this.gameObject
			                                       ,"oncomplete","OnFinishedEmblemHit"));
			                                       
			if(null != go_rival_emblem )
			{
				iTween.MoveTo(go_rival_emblem, iTween.Hash(	 "x", -114f
				                                           ,"y", 0f
				                                           ,"islocal", true
				                                           ,"time", 0.5f
				                                           ,"delay", 0f
				                                           ,"easetype", iTween.EaseType.easeInCubic));
			}
			
			tween_count_a++;
		}

		// Without go_my_emblem no tween is counted, so the appear finishes at once and every later
		// step of the chain is skipped.
		if(tween_count_a == 0)
		{
			OnFinishAppear();
		}
	}
	
	private IEnumerator VsEffectOn()
	{
		yield return new WaitForSeconds(0.3f);
		
		if (effectVsCamera != null)
		{
			effectVsCamera.SetActive (true);
		}
	}

	// コンテンツ開始
	public override void StartContents()
	{
		base.StartContents();
	}

	// 消えるアニメーション開始
	public override void StartDisAppear()
	{
		// ウォーニングがあるか判定します　V4.4で追加
		if( use_warning)
		{
			// The first call with use_warning set only starts the warning and turns off the base
			// timer. Clearing the flag makes the next call take one of the branches below.
			if(null != warning_man)
			{
				if(null != go_warning_root)
				{
					go_warning_root.SetActive(true);
				}
				warning_man.StartAppear();
			}
			
			// 他の時間を抑制するために必須の処理
			is_use_timer = false;
			use_warning = false;
		}

		else if (warning_man != null && warning_man.GetMode () == E_MODE.ANDER_APPEAR)
		{
			// A call made while the warning is still appearing snaps it in, and one made while it
			// is playing forces it out; neither tears this screen down, so another call is needed.
			warning_man.FixAppear();
		}
		else if (warning_man != null && warning_man.GetMode () == E_MODE.PLAYING_CONTENTS)
		{
			warning_man.ForceDisAppear();
		}
		else
		{
			// Teardown: the warning is forced out, the effects are hidden, the VS camera is
			// destroyed and OnFinishDisAppear is reported.
			if(null != warning_man)
			{
				warning_man.ForceDisAppear();
			}
			base.StartDisAppear();

			if( null != go_effect_19 )
			{
				go_effect_19.SetActive(false);	// エフェクト演出
			}
			
			if( null != go_effect_16_2 )
			{
				go_effect_16_2.SetActive(false);	// 16-2エフェクト演出
			}
			
			if( null != effectVsCamera )
			{
				Destroy( effectVsCamera );
			}
			OnFinishDisAppear();
		}
	}

	// 次シーケンスからの代理呼び出し
	void OnNext()
	{
		// ウォーニングの表示をスキップさせる
		use_warning = false;

		// Clearing use_warning first skips starting the warning, but a warning that is already
		// appearing or playing is still handled by the branches in StartDisAppear.
		StartDisAppear();
	}

	// 強制終了
	public override void FixAppear()
	{
		// The animation coroutines are stopped first, and the end state is then rebuilt without
		// animation.
		if( fadeInPointBonus != null )
		{
			StopCoroutine(fadeInPointBonus);
		}
		
		
		if(showPointBonuses != null)
		{
			StopCoroutine(showPointBonuses);
		}

		// The caption position and number scale are reset because ShowPointBonuses may have been
		// stopped mid-animation.
		if(disp_point_bonus && 1f < total_bonus)
		{
			point_num_parent.transform.localScale = Vector3.one;
			point_caption.transform.SetLocalPositionX(0);
			
			SetTotalBonus();
			
			// 試合ポイントボーナスボーナス
			UISprite[]	sprites	= this.point_bonus_root.transform.GetComponentsInChildren<UISprite>();	
			foreach(var sprite in sprites)
			{
				sprite.alpha = 1.0f;
			}
		}

		// The streak coroutine is stopped, and the streak is then shown directly at its cached
		// resting x.
		if(showSuccessiveWin != null)
		{
			StopCoroutine(showSuccessiveWin);
		}

		LdbGame lg = LDBManager.Instance.GetTable<LdbGame>();
		if(lg.game_mode == LdbGame.GameMode.COMPETITION)
		{
			var lc = LDBManager.Instance.GetTable<LdbCompetition>();
			
			if(lc.IsFeverTimeWithSuccessiveWin() && 2 <= lc.user_info.successive_win)
			{
				SetSuccessiveWin();
				
				successive_win.transform.SetLocalPositionX(successive_win_x);					
			}
		}


		if( null != go_my_emblem )
		{
			iTween.Stop(go_my_emblem);
			// After iTween.Stop, a zero-time tween puts each object straight at its end position.
			iTween.MoveTo(go_my_emblem, iTween.Hash(  "x", 0f
			                                       , "islocal", true
			                                       , "time", 0f
			                                       , "delay", 0f
			                                       , "easetype", iTween.EaseType.linear));
		}
			                                       
		if(null != go_rival_emblem )
		{
			iTween.Stop(go_rival_emblem);
			iTween.MoveTo(go_rival_emblem, iTween.Hash(	  "x", 0f
			                                           ,"islocal", true
			                                           ,"time", 0f
			                                           ,"delay", 0f
			                                           ,"easetype", iTween.EaseType.linear));
		}

		if( null != go_vs )
		{
			go_vs.SetActive(true);
		}
		
		
		if( null != go_effect_19 )
		{
			go_effect_19.SetActive(false);
		}
		
		if( null != go_effect_root )
		{
			Camera cam = go_effect_root.GetComponent<Camera>();
			if( null != cam )
			{
				cam.depth = 2;
			}
		}
		
		
		if( null != go_effect_16_2 )
		{
			go_effect_16_2.SetActive(true);	// エフェクト演出
		}
		
		// As in the normal chain, the VS camera turns on 0.3 s after the card effect.
		StartCoroutine(VsEffectOn());
		
		if( null != go_my_info )
		{
			iTween.Stop(go_my_info);
			iTween.MoveTo(go_my_info, iTween.Hash(	 "x", 0f
			                                       , "islocal", true
			                                       , "time", 0.0f
			                                       , "delay", 0f
			                                       , "easetype", iTween.EaseType.easeInCubic));
		}
			                                       
		if( null != go_rival_info )
		{
			iTween.Stop(go_rival_info);
			iTween.MoveTo(go_rival_info, iTween.Hash(   "x", 0f
			                                          , "islocal", true
			                                          , "time", 0.0f
			                                          , "delay", 0f
			                                          , "easetype", iTween.EaseType.easeInCubic));
		}
		
		// The bonus root is shown at full scale, 400 below centre, only when total_bonus is over
		// 1.
		if(disp_point_bonus)
		{
			// 試合ポイントボーナス
			if( null != point_bonus_root && 1f < total_bonus)
			{
				point_bonus_root.SetActive(true);
				iTween.ScaleTo( point_bonus_root, iTween.Hash("x", 1f, "y", 1f, "islocal", true, "time", 0.0f, "delay", 0.0f
				                                              , "easetype", iTween.EaseType.easeInCubic));
				iTween.MoveTo(point_bonus_root, iTween.Hash(	 "y", -400f
				                                               , "islocal", true
				                                               , "time", 0.0f
				                                               , "delay", 0f
				                                               , "easetype", iTween.EaseType.linear));
			}
		}
		
		
		SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect4);
		
		if( null != go_match_info )
		{
			go_match_info.SetActive(true);
		}
		
		// The base class finishes the appear only after every object has reached its final state.
		base.FixAppear();
	}
}
