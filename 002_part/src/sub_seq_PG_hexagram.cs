/*
 * Drives a pre-match versus screen that shows both teams' names, emblems, parameter hexagrams and
 * offence/defence totals, then animates them in. Awake resolves child objects by fixed paths, and
 * Init must run afterwards to fill them from the LDBManager tables and to set panels, the VS mark
 * and the successive-win badge to their start state. StartAppear starts a chain of iTween
 * callbacks: the panels slide in, OnFinishedTeamInfo shrinks and fades in the VS mark,
 * OnFinishedVS plays a sound and shows a spark, OnFinishedSpark slides the badge back, and
 * OnFinishedSuccesiveWin reports completion to the base class. FixAppear jumps every element to
 * that end state at once.
 */
using UnityEngine;

public class sub_seq_PG_hexagram : sub_seq_PG_base {
	//	public
	//	private
	private GameObject go_my_team_info;
	private UI_PG_VS_TeamInfoManager my_team_info;
	private UI_PG_EmblemControllerBase emblem_my_team;
	private GameObject go_my_hexagram_root;
	private UILabel label_my_of;
	private UILabel label_my_df;

	private GameObject go_rival_team_info;
	private UI_PG_VS_TeamInfoManager rival_team_info;
	private UI_PG_EmblemControllerBase emblem_rival_team;
	private GameObject go_rival_hexagram_root;
	private UILabel label_rival_of;
	private UILabel label_rival_df;

	public GameObject go_vs;
	public UISprite sp_vs;
	public GameObject go_my_info;
	public GameObject go_rival_info;
	private GameObject go_effect_root;
	private GameObject go_effect_19;

	private GameObject my_param_hex;
	private GameObject op_param_hex;

	//	public
	public GameObject successive_win;
	/// <summary>
	/// The badge's local x as laid out in the scene, captured in Awake before Init moves it to -50,
	/// so OnFinishedSpark and FixAppear can return it there.
	/// </summary>
	private float successive_win_x;

	//メソッド
	//	Awake Start Update OnDestroy OnDisable OnEnable Init
	private void Awake() {
		GameObject buff = null;
		Transform trans = null;

		// Each container object is found by a path relative to this object and stays null when
		// that path is absent.
		trans = transform.Find("Anchor_Left/Panel/MyTeamInfo");
		if(null != trans) {
			go_my_team_info = trans.gameObject;
		}
		if(null != go_my_team_info) {
			my_team_info = go_my_team_info.GetComponent<UI_PG_VS_TeamInfoManager>();
		}
		trans = transform.Find("Anchor_Left/Panel/MyTeamInfo/MyEmblem/Emblem_L");
		if(null != trans) {
			buff = trans.gameObject;
		}
		if(null != buff) {
			emblem_my_team = buff.GetComponent<UI_PG_EmblemControllerBase>();
		}
		trans = transform.Find("Anchor_Left/Panel/MyTeamInfo/Hexagram");
		if(null != trans) {
			go_my_hexagram_root = trans.gameObject;
		}
		trans = transform.Find("Anchor_Left/Panel/MyTeamInfo/Status/01_Offence/Label_Value");
		if(null != trans) {
			buff = trans.gameObject;
		}
		if(null != buff) {
			label_my_of = buff.GetComponent<UILabel>();
		}
		trans = transform.Find("Anchor_Left/Panel/MyTeamInfo/Status/02_Defence/Label_Value");
		if(null != trans) {
			buff = trans.gameObject;
		}
		if(null != buff) {
			label_my_df = buff.GetComponent<UILabel>();
		}

		trans = transform.Find("Anchor_Right/Panel/RivalTeamInfo");
		if(null != trans) {
			go_rival_team_info = trans.gameObject;
		}
		if(null != go_rival_team_info) {
			rival_team_info = go_rival_team_info.GetComponent<UI_PG_VS_TeamInfoManager>();
		}
		trans = transform.Find("Anchor_Right/Panel/RivalTeamInfo/RivalEmblem/Emblem_L");
		if(null != trans) {
			buff = trans.gameObject;
		}
		if(null != buff) {
			emblem_rival_team = buff.GetComponent<UI_PG_EmblemControllerBase>();
		}
		trans = transform.Find("Anchor_Right/Panel/RivalTeamInfo/Hexagram");
		if(null != trans) {
			go_rival_hexagram_root = trans.gameObject;
		}
		trans = transform.Find("Anchor_Right/Panel/RivalTeamInfo/Status/01_Offence/Label_Value");
		if(null != trans) {
			buff = trans.gameObject;
		}
		if(null != buff) {
			label_rival_of = buff.GetComponent<UILabel>();
		}
		trans = transform.Find("Anchor_Right/Panel/RivalTeamInfo/Status/02_Defence/Label_Value");
		if(null != trans) {
			buff = trans.gameObject;
		}
		if(null != buff) {
			label_rival_df = buff.GetComponent<UILabel>();
		}

		// Read here, before Init can move the badge, so the layout position is kept.
		if(null != successive_win)
		{
			successive_win_x = successive_win.transform.localPosition.x;
		}
	}

	//	Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	//	Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	//	初期化
	//	引数:							メッセージ受け取り先のオブジェクト/エフェクト用カメラのルートオブジェクト/エフェクト用オブジェクト（光）
	//	戻り値:							なし
	//	役割:							外部から使用するための初期化				共有システムに移行
	public void Init (GameObject _msg_receiver, GameObject _go_effect_root, GameObject _go_effect_19) {
		message_receiver = _msg_receiver;

		go_effect_root = _go_effect_root;
		go_effect_19 = _go_effect_19;
		if(null != go_effect_root) {
			Camera effect_camera = go_effect_root.GetComponent<Camera>();
			if(null != effect_camera) {
				// A higher camera depth renders later, so the spark effect draws over lower-depth
				// cameras.
				effect_camera.depth = 5.0f;
			}
		}

		//	エンブレム
		LdbUser user_info = LDBManager.Instance.GetTable<LdbUser>();
		int my_emblem = user_info.Emblem;
		string my_team_name = user_info.Team_name;
		// These defaults stand for the rival when no LdbGame table is returned.
		int rival_emblem = 1;
		string rival_team_name = string.Empty;
		LdbGame game_info = LDBManager.Instance.GetTable<LdbGame>();
		if(null != game_info) {
			rival_emblem = game_info.op_team_info.emblem_id;
			rival_team_name = game_info.op_team_info.team_name;
		}

		//	陣形

		int max = 0;
		if(null != my_team_info) {
			my_team_info.Init(my_team_name,320.0f);
		}
		if(null != rival_team_info) {
			rival_team_info.Init(rival_team_name,320.0f);
		}
		if(null != emblem_my_team) {
			emblem_my_team.Init(my_emblem);
		}
		if(null != emblem_rival_team) {
			emblem_rival_team.Init(rival_emblem);
		}
		//	陣形リソースの準備
		if(null != go_my_hexagram_root) {
			// After each Create the larger MaxParam is kept, and that value goes through GetMax;
			// e.g. 80 after the first and 120 after the second gives GetMax(120). Both hexagrams
			// are then drawn with the same max, so the two shapes share one scale.
			my_param_hex	= ParameterHexagram.Create(true,go_my_hexagram_root,Vector3.zero,true);
			max = ParameterHexagram.MaxParam;
		}
		if(null != go_rival_hexagram_root) {
			op_param_hex	= ParameterHexagram.Create(false,go_rival_hexagram_root,Vector3.zero,false);
			if( max < ParameterHexagram.MaxParam ) {
				max = ParameterHexagram.MaxParam;
			}
		}
		max = ParameterHexagram.GetMax(max);
		// When the max is zero or negative, neither hexagram is drawn.
		if(max > 0) {
			my_param_hex.GetComponent<ParameterHexagram>().CreateHexagram(max, true);
			op_param_hex.GetComponent<ParameterHexagram>().CreateHexagram(max, false);
		}

		//	数字

		Vector2 my_ofdf = GetTotalOfDf(true);
		Vector2 rival_ofdf = GetTotalOfDf(false);
		if(null != label_my_of) {
			label_my_of.text = ((int)my_ofdf.x).ToString("d");
		}
		if(null != label_my_df) {
			label_my_df.text = ((int)my_ofdf.y).ToString("d");
		}
		if(null != label_rival_of) {
			label_rival_of.text = ((int)rival_ofdf.x).ToString("d");
		}
		if(null != label_rival_df) {
			label_rival_df.text = ((int)rival_ofdf.y).ToString("d");
		}

		//	位置
		if(null != go_my_info) {
			Vector3 pos = go_my_info.transform.localPosition;
			// The panels start at x -800 and 800, and StartAppear tweens both to x 0.
			pos.x = -800.0f;
			go_my_info.transform.localPosition = pos;
		}
		if(null != go_rival_info) {
			Vector3 pos = go_rival_info.transform.localPosition;
			pos.x = 800.0f;
			go_rival_info.transform.localPosition = pos;
		}

		//	VS
		if(null != go_vs) {
			Vector3 scale = go_vs.transform.localScale;
			// The VS mark starts inactive at ten times its size with alpha 0, and
			// OnFinishedTeamInfo scales it to 1 and fades it in.
			scale.x = 10.0f;
			scale.y = 10.0f;
			go_vs.transform.localScale = scale;
			go_vs.SetActive(false);
		}
		if(null != sp_vs) {
			Color clr = sp_vs.color;
			clr.a = 0.0f;
			sp_vs.color = clr;
		}

		// The badge stays hidden unless the game is in competition mode, fever time is running and
		// the user has two or more successive wins.
		successive_win.SetActive(false);

		// フィーバータイム中の連勝数を表示する
		if (game_info.game_mode == LdbGame.GameMode.COMPETITION)
		{
			var competition = LDBManager.Instance.GetTable<LdbCompetition>();
			if (competition.IsFeverTimeWithSuccessiveWin() && competition.user_info.successive_win >= 2)
			{
				successive_win.SetActive(true);
				// Parked at x -50 so OnFinishedSpark can slide it back to successive_win_x.
				successive_win.transform.SetLocalPositionX(-50.0f);
				DisplayNumber successive_win_number 
					= successive_win.transform.Find("DisplayNumber").gameObject.GetComponent<DisplayNumber>();
				// SendMessage calls Init and then SetNumber by name on the DisplayNumber's
				// GameObject.
				successive_win_number.SendMessage("Init");
				successive_win_number.SendMessage("SetNumber",competition.user_info.successive_win);
			}
		}
	}

	/// <summary>
	/// Called when the own-team panel's slide-in tween ends; the rival panel's tween has no
	/// callback.
	/// </summary>
	private void OnFinishedTeamInfo() {
		if(null != go_vs) {
			go_vs.SetActive(true);
			// Both tweens wait 0.5 s; the scale runs 0.2 s to size 1 and then calls OnFinishedVS,
			// while the alpha tween reaches 1 within 0.01 s, so the mark shows almost as soon as
			// it starts shrinking.
			iTween.ScaleTo(go_vs,iTween.Hash("x",1,"y",1,"islocal",true,"time",0.2f,"delay",0.5f,"easetype",iTween.EaseType.easeInCubic,"oncompletetarget",this.gameObject,"oncomplete","OnFinishedVS"));
			iTween.ValueTo(gameObject,iTween.Hash("from",0,"to",1,"time",0.01f,"delay",0.5f,"onupdate","UpdateVsAlpha"));
		}
	}

	private void OnFinishedVS() {
		SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDamage1);
		if(null != go_effect_19) {
			go_effect_19.SetActive(true);
		}
		// A 0 to 0 value tween works as a 0.3 s timer, so the spark stays visible that long before
		// OnFinishedSpark runs.
		iTween.ValueTo(this.gameObject,iTween.Hash("from",0,"to",0,"time",0.0f,"delay",0.3f,"onupdate","UpdateDummy","oncompletetarget",this.gameObject,"oncomplete","OnFinishedSpark"));
	}

	private void OnFinishedSpark() {
		if(null != go_effect_19) {
			go_effect_19.SetActive(false);
		}
		// This move is started whether or not the badge is shown, so the chain always goes on to
		// OnFinishedSuccesiveWin.
		iTween.MoveTo(successive_win,
			iTween.Hash("x",successive_win_x,
				"islocal",true,
				"time",0.2f,
				"delay",0.0f,
				"easetype",iTween.EaseType.easeInCubic,
				"oncompletetarget",this.gameObject,
				"oncomplete","OnFinishedSuccesiveWin"
			));
	}

	private void OnFinishedSuccesiveWin() {
		OnFinishedAppearTween();
	}

	//	登場
	//	引数:							なし
	//	戻り値:							なし
	//	役割:							登場アニメーションの実行（外部で使用するため）			共有システムに移行
	public override void StartAppear () {
		base.StartAppear();

		// Only the own-team panel's tween is counted, since it carries the callback that continues
		// the chain; when that panel is absent, appearance finishes at once and the VS sequence
		// never starts.
		tween_count_a = 0;

		if(null != go_my_info) {
			iTween.MoveTo(go_my_info,iTween.Hash("x",0,"islocal",true,"time",0.3f,"delay",0.0f,"easetype",iTween.EaseType.easeInCubic,"oncompletetarget",this.gameObject,"oncomplete","OnFinishedTeamInfo"));
			if(null != go_rival_info) {
				iTween.MoveTo(go_rival_info,iTween.Hash("x",0,"islocal",true,"time",0.3f,"delay",0.0f,"easetype",iTween.EaseType.easeInCubic));
			}
			tween_count_a ++;
		}
		if(tween_count_a == 0) {
			OnFinishAppear();
		}
	}

	public override void StartContents() {
		base.StartContents();
	}

	//	退場
	//	引数:							なし
	//	戻り値:							なし
	//	役割:							退場アニメーションの実行（外部で使用するため）			共有システムに移行
	public override void StartDisAppear () {
		base.StartDisAppear();

		if(null != go_effect_19) {
			go_effect_19.SetActive(false);
		}
		// There is no exit animation; disappearance completes as soon as the spark is hidden.
		OnFinishDisAppear();
	}

	//タップされたときの処理
	private void OnNext() {
		StartDisAppear();
	}

	//　途中キャンセル実行
	//	引数:							なし
	//	戻り値:							なし
	//	役割:							アニメーションの最終状態のまま停止							共有システムに移行
	public override void FixAppear() {
		if(null != go_effect_19) {
			go_effect_19.SetActive(false);
		}
		// Stops the value tweens on this object, the VS alpha and the spark timer, so their
		// callbacks do not fire after the skip.
		iTween.Stop(this.gameObject);

		if(null != go_vs) {
			go_vs.SetActive(true);
			iTween.Stop(go_vs);
			// Zero-time tweens place each element at its final scale or position.
			iTween.ScaleTo(go_vs,iTween.Hash("x",1,"y",1,"islocal",true,"time",0.0f,"delay",0.0f,"easetype",iTween.EaseType.easeInCubic));
		}
		if(null != sp_vs) {
			Color clr = sp_vs.color;
			clr.a = 1.0f;
			sp_vs.color = clr;
		}

		if(null != go_my_info) {
			iTween.Stop(go_my_info);
			iTween.MoveTo(go_my_info,iTween.Hash("x",0,"islocal",true,"time",0.0f,"delay",0.0f,"easetype",iTween.EaseType.easeInCubic));
		}
		if(null != go_rival_info) {
			iTween.Stop(go_rival_info);
			iTween.MoveTo(go_rival_info,iTween.Hash("x",0,"islocal",true,"time",0.0f,"delay",0.0f,"easetype",iTween.EaseType.easeInCubic));
		}

		if(null != successive_win)
		{
			iTween.Stop(successive_win);
			iTween.MoveTo(successive_win,iTween.Hash("x",successive_win_x,"islocal",true,"time",0.0f,"delay",0.0f,"easetype",iTween.EaseType.easeInCubic));
		}

		// The sound is played here because the skip bypasses OnFinishedVS, which normally plays
		// it.
		SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDamage1);

		base.FixAppear();
	}

	/// <summary>
	/// Receives the tween's current value, from 0 to 1, as the sprite's alpha.
	/// </summary>
	private void UpdateVsAlpha(float _val) {
		if(null != sp_vs) {
			Color clr = sp_vs.color;
			clr.a = _val;
			sp_vs.color = clr;
		}
	}

	/// <summary>
	/// Empty on purpose; it only gives the timer ValueTo an onupdate target.
	/// </summary>
	private void UpdateDummy(float _val) {
	}

	/// <summary>
	/// Sums current, bonus and studied values for the starters, adds half the bench total and then
	/// the coach's values. The bench half is rounded after adding 0.25: a sum of 5 gives 2.75 and
	/// rounds to 3, a sum of 6 gives 3.25 and rounds to 3.
	/// </summary>
	private Vector2 GetTotalOfDf(bool _is_my_team) {
		Vector2 result = Vector2.zero;
		LdbGame game_info = LDBManager.Instance.GetTable<LdbGame>();


		LdbGame.GamePlayer[] target_players,target_bench_players;
		LdbGame.GamePlayer target_coach;

		if(_is_my_team) {
			target_players = game_info.my_players;
			target_bench_players = game_info.my_bench_players;
			target_coach = game_info.my_coach_player;
		} else {
			target_players = game_info.op_players;
			target_bench_players = game_info.op_bench_players;
			target_coach = game_info.op_coach_player;
		}
		foreach(LdbGame.GamePlayer target_player in target_players) {
			LdbGame.GamePlayer player = target_player;
			result.x += player.current.offense;
			result.y += player.current.defence;
			result.x += player.bonus.offense;
			result.y += player.bonus.defence;

			result += getStudiedParam(player);
		}
		Vector2 bench = Vector2.zero;
		foreach(LdbGame.GamePlayer target_player in target_bench_players) {
			LdbGame.GamePlayer player = target_player;
			bench.x += player.current.offense;
			bench.y += player.current.defence;
			bench.x += player.bonus.offense;
			bench.y += player.bonus.defence;
			bench += getStudiedParam(player);
		}
		bench.x = Mathf.Round(bench.x * 0.5f + 0.25f);
		bench.y = Mathf.Round(bench.y * 0.5f + 0.25f);
		result += bench;
		result.x += target_coach.current.offense;
		result.x += target_coach.bonus.offense;
		result.y += target_coach.current.defence;
		result.y += target_coach.bonus.defence;

		// For the rival, a non-negative total stored in op_team_info replaces the computed value;
		// a negative total keeps the sum.
		if( _is_my_team == false ) {
			if(0 <= game_info.op_team_info.total_of) {
				result.x = game_info.op_team_info.total_of;
			}
			if(0 <= game_info.op_team_info.total_df) {
				result.y = game_info.op_team_info.total_df;
			}
		}
		return result;
	}


	private Vector2 getStudiedParam(LdbGame.GamePlayer player) {
		// 留学パラメータの取得
		Vector2 parameters = new Vector2(0, 0);

		// 留学パラメータが無かったら何も計算しない。
		LdbStudyAbroad.StudiedParam[] selectedBenchStudiedParam = player.studied_param;
		if(selectedBenchStudiedParam == null) {
			return parameters;
		}

		// The rate is truncated to an int and multiplies each studied bonus; e.g. offense_bonus 3
		// at rate 2 adds 6. A null studied_param returns a zero vector.
		int grade_diff = (int)LdbGame.addStudiedRate( player.player_id );
		foreach(LdbStudyAbroad.StudiedParam bench in selectedBenchStudiedParam)
		{
			LdbStudyAbroad.StudiedBonusParam bonus
				= bench.bonus;
			parameters.x += bonus.offense_bonus * grade_diff;
			parameters.y += bonus.defence_bonus * grade_diff;
		}
		return parameters;
	}
}
