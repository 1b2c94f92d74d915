/*
 * Shows bonus point awards for a goal scorer and an assist player as sliding plates, then hides
 * them, tells the stock box to disappear and destroys its own object. ShowBonusPlayer reads the
 * team emblem id and builds both plates in initAction. There the assist plate, label and label
 * plate are instantiated copies of the goal ones, placed 165 units lower when the goal player has
 * a bonus. ActionShowBonusPlayer then animates them with iTween using the public timing fields,
 * showing a player only when that player's bonus score is nonzero. Finish notifies mIngameUiMan
 * and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゴールエフェクト.
/// </summary>
public class TokkouBonusEffect : MonoBehaviour
{

	/// <summary>
	/// Used only by Finish, which skips the notification when this field is unassigned.
	/// </summary>
	public InGameUIManager	mIngameUiMan;
	/// <summary>
	/// Init overwrites this field; it must be non-null by the time ActionShowBonusPlayer calls
	/// disappear on it.
	/// </summary>
	public PanelStockBoxManager	stockBoxMgr;

	// プレート
	public GameObject	goalPlate;
	public GameObject	goalText;
	public GameObject	goalPlayerPlate;
	public GameObject	goalPlayerIs;
	public GameObject	goalPlayerIsPlate;
	public GameObject	goalPoint;
	public GameObject	goalPointGet;
	public GameObject	effectCameraPrefab;
	public ViewportAdjuster viewportAdjuster;
	public GameObject guideline;
	
	// アシスト
	private GameObject	assistPlayerPlate;
	/// <summary>
	/// This and the other assist fields are created in initAction by instantiating the goal
	/// objects, so they exist only after ShowBonusPlayer has run.
	/// </summary>
	private GameObject	assistPlayerIs;
	private GameObject	assistPlayerIsPlate;
	private GameObject	assistPoint;
	private GameObject	assistPointGet;

	public GameObject stockCountImageParent;
	// タイミング
	public float	firstWait;
	public float	goalAppear;
	public float	goalShowWait;	// ゴール表示するまでの待機時間
	public float	goalDisappear;
	public float stockBoxDisappear;
	// カウント
	private LdbGame.Stock	stockInfo;
	private LdbGame.StockPlayer stockPlayer;
	private bool	isMyGoal;	// 自分があげたゴールかどうか
	
	// エフェクトコンポーネント
	private GameObject	effectCamera;
	private bool		isBallShaking;
	private bool		isPlayerFigureShowing;
	
	// キラキラコンポーネント
	private GameObject	twinkleEffect;
	private readonly Vector3 EFFECT_CAMERA_POS = new Vector3(-1000,-1000,0);
	// フィギュアを取得中のフラグ
	private bool	isModelLoading;
	
	// ストック数の数値
	private int stockCount;
	public DisplayStockCount disp_stock_count;
	private const float disp_count_offset = 50f;

	// ゴールアニメ完了を通知するデリゲート
	private System.Action act = null;

	/// <summary>
	/// Indexed by player position, clamped to the last entry; for example, position 9 uses index 5.
	/// </summary>
	private string[] GOAL_PLAYER_POSITION_TEXTURE_NAME = new string[] {
		"game_upper_obj02",
		"game_upper_obj03",
		"game_upper_obj04",
		"game_upper_obj05",
		"game_upper_obj06",
		"game_upper_obj07"
	};
	private string[] ASSIST_PLAYER_POSITION_TEXTURE_NAME = new string[] {
		"game_upper_obj02",
		"game_upper_obj03",
		"game_upper_obj04",
		"game_upper_obj05",
		"game_upper_obj06",
		"game_upper_obj07"
	};
	private string GOAL_TEXTURE_NAME = "game_upper_goal";
	
	/// <summary>
	/// Holds nine digit sprites; a number n uses index n-1.
	/// </summary>
	private string[] NUM_TEXTURE_NAME = new string[] {
		"game_upper_num_1",
		"game_upper_num_2",
		"game_upper_num_3",
		"game_upper_num_4",
		"game_upper_num_5",
		"game_upper_num_6",
		"game_upper_num_7",
		"game_upper_num_8",
		"game_upper_num_9"
	};

	private string ASSIST_TEXTURE_NAME = "game_upper_assist";

	// テクスチャ名
	private string BONUS_GET_TEXTURE_NAME = "game_text_bonuspointkakutoku";

	// ラウンド終了フラグ
	public static bool bonusFinished = false;

	/// <summary>
	/// Awake.
	/// </summary>
	private void Awake()
	{
		// Every model held by ModelManager is deleted as soon as this effect is created.
		ModelManager.Instance.DeleteAllModel();
		// bonusFinished is static, so it is shared by every instance. It is cleared on each
		// creation and set after the stock box wait in ActionShowBonusPlayer.
		bonusFinished = false;
	}

	/// <summary>
	/// Start.
	/// </summary>
	void Start () {
		// エフェクトカメラ作成
		effectCamera = Instantiate(effectCameraPrefab, EFFECT_CAMERA_POS, Quaternion.identity) as GameObject;
		// Depth-only clearing at depth 3 draws this camera over lower-depth cameras without
		// erasing their image.
		effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		effectCamera.GetComponent<Camera>().depth = 3;

		// Viewport調節
		viewportAdjuster.SetCameraViewport(effectCamera);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy()
	{
		// The camera was instantiated as a separate root object, so it has to be destroyed
		// explicitly when this object goes.
		if (effectCamera != null) { Destroy(effectCamera); }
		if (twinkleEffect != null) { Destroy(twinkleEffect); }
	}

	/// <summary>
	/// 初期化、使用する外部クラスを設定する
	/// </summary>
	public void Init(InGameUIManager uiManager, PanelStockBoxManager stockBoxManager)
	{
		stockBoxMgr = stockBoxManager;
	}

	/// <summary>
	/// ボーナスキャラをプレイヤー名や順番と共に表示する
	/// </summary>
	public void ShowBonusPlayer(LANTEBEX.TEAM_SIDE side ,string goal_name, int goal_position, int goal_num, int goal_bonus_score, string assist_name, int assist_position, int assist_num, int assist_bonus_score)
	{
		// -1 means no emblem. initAction skips emblem creation for a negative id, which happens
		// when LDBManager.Instance is null.
		int		_playerEmblemId = -1;

		if( LDBManager.Instance != null )
		{
			LdbGame game_info = LDBManager.Instance.GetTable<LdbGame>();
			_playerEmblemId = game_info.my_team_info.emblem_id;
		}

		// 初期化
		initAction(goal_name, goal_position, goal_num, goal_bonus_score, assist_name, assist_position, assist_num, assist_bonus_score, _playerEmblemId);

		// A zero bonus hides that player's plate, label and points. For example, a goal bonus of 0
		// with an assist bonus of 30 shows the text and only the assist parts.
		bool isGoalPlayer = goal_bonus_score != 0 ? true : false;
		bool isAssistPlayer = assist_bonus_score != 0 ? true : false;

		// アクション開始
		StartCoroutine(ActionShowBonusPlayer(isGoalPlayer, isAssistPlayer));
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void initAction(string _goalPlayerName, int _goalPlayerPosition, int _goalNum, int _goalBonusScore, string _assistPlayerName, int _assistPlayerPosition, int _assistNum, int _assistBonusScore, int _playerEmblemId)
	{
		// ゴールプレートから移動するため、0ではない
		int		localPositionChangeY = 20;
		// get!テキストだけ移動
		goalText.transform.localPosition = new Vector3(0, localPositionChangeY + 120, 0);
		goalText.GetComponent<UISprite>().spriteName = BONUS_GET_TEXTURE_NAME;
		goalText.GetComponent<UISprite>().MakePixelPerfect();

		// The goal plate sits at y 20, and its label and label plate sit 60 above it at 80; the
		// get text above was placed at 140.
		goalPlayerPlate.transform.localPosition		= new Vector3(0, localPositionChangeY, 0);
		goalPlayerIs.transform.localPosition		= new Vector3(0, localPositionChangeY + 60, -1);
		goalPlayerIsPlate.transform.localPosition	= new Vector3(0, localPositionChangeY + 60, 0);

		// 得点、獲得ポイント移動
		Vector3 goal_point_local_pos = goalPoint.transform.localPosition;
		// Raises the points display by 5 units relative to its current position.
		TransformExtension.SetLocalPositionY(goalPoint.transform, goal_point_local_pos.y + 5f);
		goalPoint.SetActive(true);
		goalPointGet.SetActive(true);

		// IsとIsプレートのサイズを6割にする
		Vector3 ObjScale = goalPlayerIs.transform.localScale;
		// The label shrinks to 60 percent in x and y, while the label plate shrinks only in y.
		ObjScale.x *= 0.6f;
		ObjScale.y *= 0.6f;
		goalPlayerIs.transform.localScale = ObjScale;

		ObjScale = goalPlayerIsPlate.transform.localScale;
		ObjScale.y *= 0.6f;
		goalPlayerIsPlate.transform.localScale = ObjScale;

		// ゴールプレイヤーがいればアシストを下にずらす
		if (_goalBonusScore != 0)
		{
			// With a goal bonus, the assist plate starts at 20 - 165 = -145 and its label at -85;
			// otherwise the assist parts take the goal plate's place at 20.
			localPositionChangeY -= 165;
		}

		// プレイヤー名
		Transform goal_name = goalPlayerPlate.transform.Find("Name");
		if(goal_name != null) { goal_name.GetComponent<UILabel>().text = _goalPlayerName + ""; }
		goalPlayerIs.GetComponent<UILabel>().text = "得点";

		// ポジション
		Transform goal_position = goalPlayerPlate.transform.Find("Position");
		if(goal_position != null)
		{
			int playerPositionListIndex = Mathf.Min(_goalPlayerPosition, GOAL_PLAYER_POSITION_TEXTURE_NAME.Length-1);
			goal_position.GetComponent<UISprite>().spriteName = GOAL_PLAYER_POSITION_TEXTURE_NAME[playerPositionListIndex];
			goal_position.GetComponent<UISprite>().MakePixelPerfect();
		}

		// s位置
		Transform goal_num_u = goalPlayerPlate.transform.Find("Goal");
		goal_num_u.GetComponent<UISprite>().spriteName = ASSIST_TEXTURE_NAME;
		goal_num_u.GetComponent<UISprite>().MakePixelPerfect();

		// 数字
		Transform goal_num = goalPlayerPlate.transform.Find("Goal_Num");
		if (goal_num != null)
		{
			// Clamped to 0..8. For example, a _goalNum of 0 gives -1 and then 0, and 12 gives 8.
			int num_index = Mathf.Min(_goalNum-1, NUM_TEXTURE_NAME.Length-1);
			num_index = Mathf.Max(num_index, 0);
			goal_num.GetComponent<UISprite>().spriteName = NUM_TEXTURE_NAME[num_index];
			goal_num.GetComponent<UISprite>().MakePixelPerfect();
		}

		// エンブレム
		Transform goal_emblem = goalPlayerPlate.transform.Find("Emblem");
		if (goal_emblem != null && 0 <= _playerEmblemId)
		{
			LoadABEmblem.Instance.CreateEmblem(goal_emblem.gameObject, _playerEmblemId);
			LoadABEmblem.Instance.UnloadAssetBundle();
		}

		// アシストプレイヤーを作る  全く同じ物を使う
		assistPlayerPlate		= Instantiate(goalPlayerPlate) as GameObject;
		assistPlayerIs			= Instantiate(goalPlayerIs) as GameObject;
		assistPlayerIsPlate		= Instantiate(goalPlayerIsPlate) as GameObject;

		// 親登録
		assistPlayerPlate.transform.parent		= goalPlayerPlate.transform.parent;
		assistPlayerIs.transform.parent			= goalPlayerIs.transform.parent;
		assistPlayerIsPlate.transform.parent	= goalPlayerIsPlate.transform.parent;
		
		// アイズのローカルスケール
		assistPlayerIs.transform.localScale			= goalPlayerIs.transform.localScale;
		assistPlayerIsPlate.transform.localScale	= goalPlayerIsPlate.transform.localScale;
		
		assistPlayerPlate.transform.localPosition		= new Vector3(0, localPositionChangeY, 0);
		assistPlayerIs.transform.localPosition			= new Vector3(0, localPositionChangeY + 60, -1);
		assistPlayerIsPlate.transform.localPosition	= new Vector3(0, localPositionChangeY + 60, 0);
		
		assistPlayerPlate.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
		
		// プレイヤー名
		Transform asisst_name = assistPlayerPlate.transform.Find("Name");
		if(asisst_name != null) { asisst_name.GetComponent<UILabel>().text = _assistPlayerName + ""; }

		// アシストプレイヤー用ポイント=ゴッドのやつを再利用するから、赤と青両方つくる
		assistPoint			= assistPlayerPlate.transform.Find("GoalPoint").gameObject;
		// Both objects are looked up inside the copied plate, so the goal plate needs children
		// named GoalPoint and GoalPointGet; otherwise Find returns null and reading gameObject
		// throws.
		assistPointGet		= assistPlayerPlate.transform.Find("GoalPointGet").gameObject;

		assistPlayerIs.GetComponent<UILabel>().text = "アシスト";
	
		// ポジション
		Transform assist_position = assistPlayerPlate.transform.Find("Position");
		if(assist_position != null)
		{
			int playerPositionListIndex = Mathf.Min(_assistPlayerPosition, ASSIST_PLAYER_POSITION_TEXTURE_NAME.Length-1);
			// A negative position leaves the sprite copied from the goal plate unchanged.
			if(playerPositionListIndex>=0)
			{
				assist_position.GetComponent<UISprite>().spriteName = ASSIST_PLAYER_POSITION_TEXTURE_NAME[playerPositionListIndex];
				assist_position.GetComponent<UISprite>().MakePixelPerfect();
			}
		}

		// 得点位置
		Transform goal_num_a = goalPlayerPlate.transform.Find("Goal");
		goal_num_a.GetComponent<UISprite>().spriteName = GOAL_TEXTURE_NAME;
		goal_num_a.GetComponent<UISprite>().MakePixelPerfect();

		// 数字
		Transform assist_num = assistPlayerPlate.transform.Find("Goal_Num");
		Vector3 local_pos = assist_num.localPosition;
		// Shifts the assist digit 11 units to the right of the position copied from the goal
		// plate.
		local_pos.x = local_pos.x + 11;
		assist_num.localPosition = local_pos;
		if (assist_num != null)
		{
			int index;
			// Numbers below 1 use the first digit. For example, 0 gives index 0, 5 gives 4, and 15
			// is clamped to 8.
			if (_assistNum < 1)
			{
				index = 0;
			}
			else
			{
				index = Mathf.Min(_assistNum - 1, NUM_TEXTURE_NAME.Length - 1);
			}
			assist_num.GetComponent<UISprite>().spriteName = NUM_TEXTURE_NAME[index];
			assist_num.GetComponent<UISprite>().MakePixelPerfect();
		}

		// エンブレム
		Transform assist_emblem = assistPlayerPlate.transform.Find("Emblem");
		if (assist_emblem != null && 0 <= _playerEmblemId)
		{
			LoadABEmblem.Instance.CreateEmblem(assist_emblem.gameObject, _playerEmblemId);
			LoadABEmblem.Instance.UnloadAssetBundle();
		}

		// 獲得ポイント数値は同じ！
		if(_goalBonusScore != 0) { goalPoint.GetComponent<TeamPointNumber>().SetPoint(_goalBonusScore); }
		// A zero score leaves the TeamPointNumber value untouched; that player's points are never
		// shown in that case.
		if(_assistBonusScore != 0) { assistPoint.GetComponent<TeamPointNumber>().SetPoint(_assistBonusScore); }

		// All point displays start hidden; ActionShowBonusPlayer turns on only those of players
		// with a bonus.
		goalPoint.SetActive(false);
		goalPointGet.SetActive(false);
		assistPoint.SetActive(false);
		assistPointGet.SetActive(false);
	}

	/// <summary>
	/// ゴール選手を表示する演出
	/// </summary>
	private IEnumerator ActionShowBonusPlayer(bool isGoalPlayer, bool isAssistPlayer)
	{
		// Each wait below runs only when at least one player is shown, so with both scores zero
		// the coroutine reaches the cleanup without delay.
		if(isGoalPlayer || isAssistPlayer)
		{
			// テキスト #ゴール入ったよ
			goalText.SetActive(true);
			// MoveFrom slides the text in from local x 640 to its set position over goalAppear
			// seconds.
			iTween.MoveFrom(goalText, iTween.Hash("time", goalAppear, "x", 640, "islocal", true));
			yield return new WaitForSeconds(goalAppear);

			// 「さんが入れたよ」
			if(isGoalPlayer)
			{
				goalPlayerIs.SetActive(true);
				goalPlayerIsPlate.SetActive(true);
				iTween.MoveFrom(goalPlayerIs, iTween.Hash("time", goalAppear, "x", -640f, "islocal", true));
				// ScaleFrom grows the label plate from zero height while the label slides in from
				// local x -640.
				iTween.ScaleFrom(goalPlayerIsPlate, iTween.Hash("time", goalAppear, "y", 0, "islocal", true));
			}
			if(isAssistPlayer)
			{
				assistPlayerIs.SetActive(true);
				assistPlayerIsPlate.SetActive(true);
				iTween.MoveFrom(assistPlayerIs, iTween.Hash("time", goalAppear, "x", -640f, "islocal", true));
				iTween.ScaleFrom(assistPlayerIsPlate, iTween.Hash("time", goalAppear, "y", 0, "islocal", true));
			}

			yield return new WaitForSeconds(goalAppear);
		}

		// プレイヤー名プレートとポジション  プレイヤーいれたよがでかい間は出さない
		if(isGoalPlayer)
		{
			goalPlayerPlate.SetActive(true);
			goalPlayerPlate.GetComponent<AlphaUpdater>().SetAlphaInChildren(1);
			iTween.MoveFrom(goalPlayerPlate, iTween.Hash("time", goalAppear, "x", 640, "islocal", true));
		}
		
		if(isAssistPlayer)
		{
			assistPlayerPlate.SetActive(true);
			assistPlayerPlate.GetComponent<AlphaUpdater>().SetAlphaInChildren(1);
			iTween.MoveFrom(assistPlayerPlate, iTween.Hash("time", goalAppear, "x", 640, "islocal", true));
		}

		if(isGoalPlayer || isAssistPlayer)
		{
			yield return new WaitForSeconds(goalAppear);
		}

		// 得点位置ガアルカドウカ
		if(isGoalPlayer) 
		{
			goalPoint.SetActive(true);
			goalPointGet.SetActive(true);
		}
		if(isAssistPlayer)
		{
			assistPoint.SetActive(true);
			assistPointGet.SetActive(true);
		}

		if(isGoalPlayer || isAssistPlayer)
		{
			yield return new WaitForSeconds(goalShowWait);
		}
		
		// Get!と～さんがいれたよプレートを消す
		iTween.ValueTo(goalText, iTween.Hash("time", goalDisappear, "from", 1f, "to", 0f, "onupdate", "SetAlpha", "onupdatetarget", goalText));

		// Like the goalText fade above, every fade starts whether or not that player was shown.
		// ValueTo calls SetAlpha or SetAlphaInChildren on each target with values going from 1 to
		// 0.
		iTween.ValueTo(goalPlayerIs, iTween.Hash("time", goalDisappear, "from", 1f, "to", 0f, "onupdate", "SetAlpha", "onupdatetarget", goalPlayerIs));
		iTween.ValueTo(goalPlayerIsPlate, iTween.Hash("time", goalDisappear, "from", 1f, "to", 0f, "onupdate", "SetAlpha", "onupdatetarget", goalPlayerIsPlate));
		iTween.ValueTo(goalPlayerPlate, iTween.Hash("time", goalDisappear, "from", 1f, "to", 0f, "onupdate", "SetAlphaInChildren", "onupdatetarget", goalPlayerPlate));

		iTween.ValueTo(assistPlayerIs, iTween.Hash("time", goalDisappear, "from", 1f, "to", 0f, "onupdate", "SetAlpha", "onupdatetarget", assistPlayerIs));
		iTween.ValueTo(assistPlayerIsPlate, iTween.Hash("time", goalDisappear, "from", 1f, "to", 0f, "onupdate", "SetAlpha", "onupdatetarget", assistPlayerIsPlate));
		iTween.ValueTo(assistPlayerPlate, iTween.Hash("time", goalDisappear, "from", 1f, "to", 0f, "onupdate", "SetAlphaInChildren", "onupdatetarget", assistPlayerPlate));

		if(isGoalPlayer || isAssistPlayer)
		{
			yield return new WaitForSeconds(goalDisappear);
		}
		// 余った
		iTween.Stop(goalText);
		// Any tween still running on these objects is stopped before they are deactivated.
		iTween.Stop(goalPlayerPlate);
		iTween.Stop(goalPlayerIs);
		iTween.Stop(goalPlayerIsPlate);

		iTween.Stop(assistPlayerPlate);
		iTween.Stop(assistPlayerIs);
		iTween.Stop(assistPlayerIsPlate);

		// ゴール
		goalText.SetActive(false);

		// 得点位置
		goalPoint.SetActive(false);
		goalPointGet.SetActive(false);

		// プレイヤー
		goalPlayerPlate.SetActive(false);

		// プレイヤー名プレート
		goalPlayerIs.SetActive(false);
		goalPlayerIsPlate.SetActive(false);

		assistPlayerPlate.SetActive(false);
		assistPlayerIs.SetActive(false);
		assistPlayerIsPlate.SetActive(false);

		base.name = null; // 壊される

		// The stock box is told to disappear, and stockBoxDisappear seconds pass before
		// bonusFinished is set and this object is destroyed.
		stockBoxMgr.disappear(false);

		yield return new WaitForSeconds(stockBoxDisappear);
		bonusFinished = true;

		// 終了
		Finish();

		yield break;
	}

	/// <summary>
	///  終了.
	/// </summary>
	private void Finish()
	{
		// ゴールアニメ終了通知
		if (null != mIngameUiMan)
		{
			mIngameUiMan.FinishGoalEffect();
		}

		// Destroying this object triggers OnDestroy, which removes the separately created effect
		// camera.
		Destroy(this.gameObject);
	}
}
