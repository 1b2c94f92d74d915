//
//ゲームカウント.
//
using UnityEngine;

/// <summary>
/// Shows the game count and its emblems. StartAppear starts the emblem manager, which Init hands
/// this object. OnFinishEmblemsAppear then scales and fades the number in. OnFinishGameNumAppear
/// moves the text and number up, and OnFinishGameCountAppear shows the explosion and dims the fade
/// board. After 1.5 seconds, OnFinishExplodeEffect undims the board and OnFinishAllAppear ends the
/// appear phase.
/// </summary>
public class sub_seq_PG_game_count : sub_seq_PG_base {

	// ----------------------------------------
	// public.

	// プレイヤー数表示.
	public GameObject go_play_count;
	public UI_PG_GameCountManager play_count;

	// オッズエンブレム
	public GameObject go_emblem;
	public UI_PG_EmblemsManager emblem;

	// フェードボード
	public GameObject go_fade_board;
	public UISprite   sp_fade_board;
	
	// ゲーム数
	public GameObject go_game_count_num;
	public UISprite sp_game_count_num;

	public GameObject go_game_count_text;

	// エフェクト用カメラ.
	private GameObject go_effect_root;

	// エフェクトの光線.
	private GameObject go_effect_29;

	// Use this for initialization.
	void Awake()
	{
	}

	// Use this for initialization.
	protected override void Start()
	{
		base.Start();
	}

	// Update is called once per frame.
	protected override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="_msg_receiver"></param>
	/// <param name="_game_count"></param>
	public void Init(GameObject _msg_receiver, int _game_count, GameObject _go_effect_root, GameObject _go_effect_29)
	{
		message_receiver	= _msg_receiver;
		go_effect_root		= _go_effect_root;
		go_effect_29		= _go_effect_29;

		if (null != go_effect_root) {
			Camera pCamera = go_effect_root.GetComponent<Camera>();
			if (null != pCamera) {
				// Depth 5 sets where this effect camera draws relative to other cameras; higher
				// depths are drawn on top.
				pCamera.depth = 5;
			}
		}

		// ゲーム
		LdbGame kGame = LDBManager.Instance.GetTable<LdbGame>();

		// エンブレムを設定.
		int[] emblem_ids = new int[_game_count];
		// The first _game_count entries of op_emblem_ids are copied, so kGame must exist and the
		// array must hold at least that many ids; for example, a count of 3 takes ids 0 to 2.
		for (int i = 0; i < emblem_ids.Length; i++)
		{
			// 指示に従う
			emblem_ids[i] = kGame.op_emblem_ids[i];
		}

		// ゲーム数.
		if (null != play_count) {
			play_count.Init(_game_count);
		}

		// エンブレム.
		if (null != emblem) {
			emblem.Init(emblem_ids, this.gameObject);
		}

		// ゲームシーンテキスト.
		if (null != go_game_count_text) {
			Vector3 vPos = go_game_count_text.transform.localPosition;
			// The text is parked at x 800, so it can later move to -100 in OnFinishGameNumAppear.
			vPos.x = 800;
			go_game_count_text.transform.localPosition = vPos;
		}

		
		// ゲーム数.
		if (null != go_game_count_num) {
			// The number starts at 10 times scale and alpha 0, so OnFinishEmblemsAppear can shrink
			// and fade it in.
			Vector3 scale = go_game_count_num.transform.localScale;
			scale.x = 10.0F;
			scale.y = 10.0F;
			go_game_count_num.transform.localScale = scale;
		}

		// ゲームシーンアルファ.
		if (null != sp_game_count_num) {
			var color = sp_game_count_num.color;
			color.a = 0.0F;
			sp_game_count_num.color = color;
		}
	}

	/// <summary>
	/// エンブレムが出た時に呼ばれる.
	/// </summary>
	public void OnFinishEmblemsAppear()
	{
		if (null != go_game_count_num) {
			// A 0.2 second shrink to 1, alongside a 0.01 second alpha ValueTo; only the shrink's
			// completion continues the chain.
			iTween.ScaleTo(go_game_count_num, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0.2, "delay", 0, "easetype", iTween.EaseType.easeInCubic, "oncompletetarget", this.gameObject, "oncomplete", "OnFinishGameNumAppear"));

			// α
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.01, "delay", 0, "onupdate", "UpdateNumAlpha"));
		}

	}

	/// <summary>
	/// ゲームシーン数の表示が終わった時.
	/// </summary>
	void OnFinishGameNumAppear()
	{
		// ゲームシーンワード.
		if (null != go_game_count_text
		&&	null != go_game_count_num) {
			// The text starts moving after 0.5 seconds and the number after 0.65 seconds, each for
			// 0.5 seconds. Only the number's completion continues, at about 1.15 seconds.
			iTween.MoveTo(go_game_count_text, iTween.Hash("x", -100, "y", 128, "islocal", true, "time", 0.5, "delay", 0.5, "easetype", iTween.EaseType.easeOutQuint));
		
			iTween.MoveTo(go_game_count_num, iTween.Hash("x", -160, "y", 128, "islocal", true, "time", 0.5, "delay", 0.65, "easetype", iTween.EaseType.easeOutQuint, "oncompletetarget", this.gameObject, "oncomplete", "OnFinishGameCountAppear"));
		} else {
			// Without both objects the move is skipped, and the explosion step follows directly.
			OnFinishGameCountAppear();
		}
	}

	/// <summary>
	/// エリアチャンプが収まった時.
	/// </summary>
	void OnFinishGameCountAppear()
	{
		if (null != go_effect_29) {
			go_effect_29.SetActive(true);
		}
		// A ValueTo from 0 to 0 feeding UpdateDummy serves as a 1.5 second timer before
		// OnFinishExplodeEffect.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 0, "time", 0, "delay", 1.5, "onupdate", "UpdateDummy", "oncompletetarget", this.gameObject, "oncomplete", "OnFinishExplodeEffect"));

		// サウンド.
		SoundManager.Instance.PlaySE(SoundManager.SeId.IkuseiExplosion);

		if (null != go_fade_board) {
			// The fade board darkens to alpha 0.5 over 0.3 seconds.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 0.5, "time", 0.3, "onupdate", "UpdateFadeBoardColor"));
		}
	}

	/// <summary>
	/// 爆発エフェクト終了
	/// </summary>
	void OnFinishExplodeEffect()
	{
		if (null != go_effect_29) {
			go_effect_29.SetActive(false);
		}

		if (null != go_fade_board) {
			// The board fades back over 0.3 seconds before the appear ends; without a board the
			// appear ends immediately.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.5, "to", 0, "time", 0.3, "onupdate", "UpdateFadeBoardColor", "oncompletetarget", this.gameObject, "oncomplete", "OnFinishAllAppear"));
		} else {
			OnFinishAllAppear();
		}
	}

	/// <summary>
	/// エリアチャンプ無しの演出が終わった時.
	/// </summary>
	public void OnFinishAllAppear()
	{
		// 追加表示完了
		OnFinishAppear();
	}

	// フェードボードのアルファ更新.
	private void UpdateFadeBoardColor(float _val)
	{
		if (null != sp_fade_board) {
			var color = sp_fade_board.color;
			color.a = _val;
			sp_fade_board.color = color;
		}
	}

	// フェードボードのアルファを戻す.
	private void RevertFadeBoardColor()
	{
		// フェードボード
		if (null != sp_fade_board) {
			var color = sp_fade_board.color;
			color.a = 0;
			sp_fade_board.color = color;
		}
	}

	// ゲーム数のアルファ更新.
	private void UpdateNumAlpha(float _val)
	{
		if (null != sp_game_count_num) {
			var color = sp_game_count_num.color;
			color.a = _val;
			sp_game_count_num.color = color;
		}
	}

	/// <summary>
	/// ダミー.
	/// </summary>
	/// <param name="_val"></param>
	private void UpdateDummy(float _val)
	{
	}

	/// <summary>
	/// 表示開始.
	/// </summary>
	public override void StartAppear()
	{
		base.StartAppear();

		tween_count_a = 0;
		if (null != emblem) {
			emblem.StartAppear();
			// The count is set to 1 only so that the appear does not finish at once. The chain
			// later ends it through OnFinishAllAppear, and OnFinishAppear resets the count to 0.
			tween_count_a = 1;
		}
		
		if (tween_count_a == 0) {
			OnFinishAppear();
		}
	}

	/// <summary>
	/// コンテンツ開始.
	/// </summary>
	public override void StartContents()
	{
		base.StartContents();
	}
	
	/// <summary>
	/// 非表示開始
	/// </summary>
	public override void StartDisAppear()
	{
		base.StartDisAppear();

		if (null != go_effect_29) {
			go_effect_29.SetActive(false);
		}
		// The effect is hidden and the board alpha reset before disappearing completes.
		RevertFadeBoardColor();

		OnFinishDisAppear();
	}

	/// <summary>
	/// 強制表示.
	/// </summary>
	public override void FixAppear()
	{
		// エンブレム.
		if (null != emblem) {
			emblem.FixAppear();
		}

		// エフェクト.
		if (null != go_effect_29) {
			go_effect_29.SetActive(false);
		}
		
		// Stopping tweens on this object cancels the timer and fade ValueTos, so their oncomplete
		// callbacks cannot run after the forced state.
		iTween.Stop(this.gameObject);

		// フェードボード.
		if (null != go_fade_board) {
			RevertFadeBoardColor();
		}

		// ゲーム数.
		if (null != go_game_count_num) {
			iTween.Stop(go_game_count_num);

			iTween.ScaleTo(go_game_count_num, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0, "delay", 0, "easetype", iTween.EaseType.easeInCubic));

			// The number snaps to its final place (-160, 128) at scale 1, matching where the
			// animated path ends.
			iTween.MoveTo(go_game_count_num, iTween.Hash("x", -160, "y", 128, "islocal", true, "time", 0, "delay", 0, "easetype", iTween.EaseType.easeOutQuint));
		}

		UpdateNumAlpha(1.0F);

		// ゲームシーン文字.
		if (null != go_game_count_text) {
			iTween.Stop(go_game_count_text);

			iTween.MoveTo(go_game_count_text, iTween.Hash("x", -100, "y", 128, "islocal", true, "time", 0, "delay", 0, "easetype", iTween.EaseType.easeOutQuint));
		}

		// base.FixAppear starts contents through OnFinishAppear.
		base.FixAppear();
	}
}
