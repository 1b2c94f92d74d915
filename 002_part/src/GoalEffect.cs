/*
 * Plays the full-screen goal cutscene, and for a goal that earned a stock it also plays the reward
 * reveal that flies the reward into the stock box. A caller first runs Init to supply the UI and
 * stock-box managers, the finish callback and both team emblems. It then calls one StartAction
 * overload, which fills the labels and sprites through initAction and starts the action coroutine.
 * Action runs every step on fixed waits taken from the public timing fields. It waits on
 * isModelLoading, set by _loadModelLoading, before the stock box appears, and it starts
 * _actionEffect for the flash and rarity sparkle. It ends through the act callback or Finish, and
 * FinishAction then destroys the object once the static bonus flag is set.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each public GameObject and sprite reference is a scene object that the coroutines switch on,
/// tween and switch off again. The float fields are the durations, in seconds, that action waits
/// between steps.
/// </summary>
public class GoalEffect : MonoBehaviour
{
	/// <summary>
	/// The effect camera is placed far from the UI so the particle effects it renders sit away from
	/// other scene content. The twinkle effect is positioned relative to this point.
	/// </summary>
	private readonly Vector3 EFFECT_CAMERA_POS = new Vector3(-1000f, -1000f, 0f);

	/// <summary>
	/// The index is the bonus rarity minus one, clamped so that rarity 1 to 5 maps to entries 0 to
	/// 4. The left and right arrays must stay the same length.
	/// </summary>
	private string[] BALL_LEFT_TEXTURE_NAME = new string[]
	{
		"gacha_ball_rare1_a",
		"gacha_ball_rare2_a",
		"gacha_ball_rare3_a",
		"gacha_ball_rare4_a",
		"gacha_ball_rare5_a"
	};

	private string[] BALL_RIGHT_TEXTURE_NAME = new string[]
	{
		"gacha_ball_rare1_b",
		"gacha_ball_rare2_b",
		"gacha_ball_rare3_b",
		"gacha_ball_rare4_b",
		"gacha_ball_rare5_b"
	};

	/// <summary>
	/// The index is the goal player's position value. Values above the last index are clamped to
	/// the last entry, but negative values are not clamped.
	/// </summary>
	private string[] GOAL_PLAYER_POSITION_TEXTURE_NAME = new string[]
	{
		"game_upper_obj02",
		"game_upper_obj03",
		"game_upper_obj04",
		"game_upper_obj05",
		"game_upper_obj06",
		"game_upper_obj07"
	};

	private string GOAL_TEXTURE_NAME = "game_upper_goal";

	/// <summary>
	/// Entry i shows the digit i+1. initAction clamps the goal count into 1..9 before it indexes
	/// this array.
	/// </summary>
	private string[] NUM_TEXTURE_NAME = new string[]
	{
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

	public InGameUIManager mIngameUiMan;

	public PanelStockBoxManager stockBoxMgr;

	public GameObject ball;

	public GameObject ballScale;

	public GameObject ball_Left;

	public GameObject ball_Right;

	public GameObject ballBackEffect;

	public GameObject goalPlate;

	public GameObject goalText;

	public GameObject goalPlayerPlate;

	public GameObject myScoreBase;

	public GameObject myEmblem;

	public GameObject myScore;

	public GameObject rivalScoreBase;

	public GameObject rivalEmblem;

	public GameObject rivalScore;

	public GameObject scoreBar;

	public GameObject stockImageParent;

	public GameObject stockPlayerText;

	public GameObject stockPlayerName;

	public GameObject stockPlayerNamePlate;

	public UISprite stockItemSprite;

	public GameObject otherStockText;

	public GameObject newIcon;

	public UISprite rarityText;

	public GameObject effectCameraPrefab;

	public ViewportAdjuster viewportAdjuster;

	public GameObject guideline;

	public GameObject eff_No24;

	public GameObject eff_No25;

	public GameObject eff_No26;

	public GameObject eff_No27;

	public GameObject stockCountImageParent;

	/// <summary>
	/// Set only by the stock overload of StartAction. The stock-box steps of action,
	/// _loadModelLoading and _actionEffect all read it.
	/// </summary>
	private LdbGame.Stock stockInfo;

	private LdbGame.StockPlayer stockPlayer;

	/// <summary>
	/// Both scores hold the value from before this goal, so the board can show the old score first
	/// and then step to +1 during the animation.
	/// </summary>
	private int myScoreNum;

	private int rivalScoreNum;

	/// <summary>
	/// Selects which emblem the goal plate shows and which score is raised when there is no stock.
	/// It also gates whether _loadModelLoading builds a 3D model.
	/// </summary>
	private bool isMyGoal;

	public float firstWait;

	public float ballAppear;

	public float goalAppear;

	public float goalShowWait;

	public float goalDisappear;

	public float scoreBoardAppear;

	public float beforeScoreShowWait;

	public float scoreScaleChange;

	public float changeScoreShowWait;

	public float afterScoreShowWait;

	public float scoreDisappear;

	public float stockBoxAppear;

	public float ballShakingWait;

	public float flashEffectWait;

	public float ballOpen;

	public float playerNameBoardAppear;

	public float playerShowWait;

	public float playerMoveToStockBox;

	public float playerIconShowWait;

	public float stockBoxDisappear;

	public float stockCountAppear;

	public float stockCountScaleDefault;

	/// <summary>
	/// Created in Start and destroyed in OnDestroy. _actionEffect looks for the eff_No28 child
	/// under it.
	/// </summary>
	private GameObject effectCamera;

	/// <summary>
	/// Holds the rarity sparkle instance so action can remove it when the reward flies to the box,
	/// and OnDestroy can remove it if the object dies first.
	/// </summary>
	private GameObject twinkleEffect;

	/// <summary>
	/// True while _loadModelLoading builds the reward model. Action polls this flag before it shows
	/// the stock box.
	/// </summary>
	private bool isModelLoading;

	/// <summary>
	/// The count that goes to AddStock. The count badge is shown only when it is above 1.
	/// </summary>
	private int stockCount;

	public DisplayStockCount disp_stock_count;

	/// <summary>
	/// Optional completion callback. When it is null, action calls Finish instead.
	/// </summary>
	private Action act;

	private const float disp_count_offset = 50f;

	[SerializeField]
	private GameObject goalSkillRoot;

	[SerializeField]
	private UILabel goalSkillName;

	/// <summary>
	/// Clears every model before the reward figure can be created, so the figure that
	/// _loadModelLoading adds is the only model under ModelManager.
	/// </summary>
	private void Awake()
	{
		ModelManager.Instance.DeleteAllModel();
	}

	/// <summary>
	/// Depth-only clearing with depth 3 draws the effect camera over lower-depth cameras without
	/// wiping their image. The viewport is then matched to the UI layout.
	/// </summary>
	private void Start()
	{
		this.effectCamera = (GameObject)UnityEngine.Object.Instantiate(this.effectCameraPrefab, this.EFFECT_CAMERA_POS, Quaternion.identity);
		this.effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
		this.effectCamera.GetComponent<Camera>().depth = 3f;
		this.viewportAdjuster.SetCameraViewport(this.effectCamera);
	}

	/// <summary>
	/// The camera and sparkle are created with Instantiate as separate roots, not children of this
	/// object, so they must be destroyed explicitly here.
	/// </summary>
	private void OnDestroy()
	{
		if (this.effectCamera != null)
		{
			UnityEngine.Object.Destroy(this.effectCamera);
		}
		if (this.twinkleEffect != null)
		{
			UnityEngine.Object.Destroy(this.twinkleEffect);
		}
	}

	/// <summary>
	/// Must run before StartAction so the managers used in action are set. When LDBManager has no
	/// instance, the emblems are skipped and the rest still runs.
	/// </summary>
	public void Init(InGameUIManager uiManager, PanelStockBoxManager stockBoxManager, Action act)
	{
		this.mIngameUiMan = uiManager;
		this.stockBoxMgr = stockBoxManager;
		this.act = act;
		if (LDBManager.Instance)
		{
			LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
			LoadABEmblem.Instance.CreateEmblem(this.myEmblem, table.my_team_info.emblem_id);
			LoadABEmblem.Instance.CreateEmblem(this.rivalEmblem, table.op_team_info.emblem_id);
			// The emblem bundle is unloaded right after both emblems are built. initAction loads
			// and unloads it again for the goal plate emblem.
			LoadABEmblem.Instance.UnloadAssetBundle();
		}
	}

	/// <summary>
	/// Used for a goal that earned a stock. It picks ball halves by rarity, then the reward label
	/// and image by stock type, builds the score and goal plate through initAction, and runs action
	/// with hasStock true.
	/// </summary>
	public void StartAction(int _myScore, int _rivalScore, bool _isMyGoal, string _goalPlayerName, int _goalPlayerPosition, int _goalNum, LdbGame.Stock _stockInfo, int _stockCount, int _goalSkillId)
	{
		this.isMyGoal = _isMyGoal;
		this.stockInfo = _stockInfo;
		this.stockCount = _stockCount;
		LdbUser table = LDBManager.Instance.GetTable<LdbUser>();
		int bonusRarity = table.GetBonusRarity(this.stockInfo.type, this.stockInfo.param);
		// Example: a bonus rarity of 0 clamps to 1 and uses index 0, and a rarity of 7 clamps to 5
		// and uses index 4.
		int num = Mathf.Clamp(bonusRarity, 1, 5) - 1;
		this.ball_Left.GetComponent<UISprite>().spriteName = this.BALL_LEFT_TEXTURE_NAME[num];
		this.ball_Left.GetComponent<UISprite>().MakePixelPerfect();
		this.ball_Right.GetComponent<UISprite>().spriteName = this.BALL_RIGHT_TEXTURE_NAME[num];
		this.ball_Right.GetComponent<UISprite>().MakePixelPerfect();
		// Type and num2 are local copies, so rerouting a misanga below changes only which branch
		// draws it. stockInfo keeps type 1, and action still treats it as a player stock for the
		// model and text checks.
		int type = this.stockInfo.type;
		int num2 = -1;
		if (type == 2)
		{
			num2 = this.stockInfo.param;
		}
		// A type-1 stock whose param passes IsMisanga is drawn as a type-2 item with the code
		// 2000, which selects the misanga sprite below.
		if (type == 1 && ModelManager.IsMisanga(this.stockInfo.param))
		{
			type = 2;
			num2 = 2000;
		}
		// Only type 1 starts the 3D model load. Every other listed type shows a flat sprite in
		// stockItemSprite, and a type not listed leaves the label and sprite unchanged.
		switch (type)
		{
		case 1:
			this.stockItemSprite.enabled = false;
			this.stockPlayerName.GetComponent<UILabel>().text = this.stockInfo.name;
			// Rarity 3 and 4 get their own banner, and anything from 5 up shares the default
			// banner. Below 3 no banner is set, and action never shows it then.
			if (bonusRarity >= 3)
			{
				switch (bonusRarity)
				{
				case 3:
					this.rarityText.spriteName = "gacha_EF_text_rare";
					break;
				case 4:
					this.rarityText.spriteName = "gacha_EF_text_geki-rare";
					break;
				default:
					this.rarityText.spriteName = "gacha_EF_text_cho-rare";
					break;
				}
				this.rarityText.MakePixelPerfect();
			}
			// Started by its string name, so a rename of the coroutine breaks this call without a
			// compiler error.
			base.StartCoroutine("_loadModelLoading");
			break;
		case 2:
			if (this.stockInfo.num > 1)
			{
				// A count above 1 is appended after the name. For example, name "X" with num 3
				// gives "X ×3".
				this.stockPlayerName.GetComponent<UILabel>().text = string.Concat(new object[]
				{
					this.stockInfo.name,
					" ×",
					this.stockInfo.num
				});
			}
			else
			{
				this.stockPlayerName.GetComponent<UILabel>().text = this.stockInfo.name;
			}
			// The nested switch maps item codes to sprites. Codes 1, 2, 8, 9, 10, 18, 2000 and 23
			// to 28 have their own image, and any other code falls back to "ticket_gacha".
			switch (num2)
			{
			case 1:
				this.stockItemSprite.spriteName = "image_goldenball_XL";
				break;
			case 2:
				this.stockItemSprite.spriteName = "image_bottle_XL";
				break;
			default:
				switch (num2)
				{
				case 8:
					this.stockItemSprite.spriteName = "image_bottle_bp_XL";
					break;
				case 9:
					this.stockItemSprite.spriteName = "image_bottle_cp_XL";
					break;
				case 10:
					this.stockItemSprite.spriteName = "image_medal03_XL";
					break;
				default:
					if (num2 != 18)
					{
						if (num2 != 2000)
						{
							this.stockItemSprite.spriteName = "ticket_gacha";
						}
						else
						{
							this.stockItemSprite.spriteName = "image_misanga01_XL";
						}
					}
					else
					{
						this.stockItemSprite.spriteName = "image_raremedal03_XL";
					}
					break;
				}
				break;
			case 23:
				this.stockItemSprite.spriteName = "image_boxgold_XL";
				break;
			case 24:
				this.stockItemSprite.spriteName = "image_boxsilver_XL";
				break;
			case 25:
				this.stockItemSprite.spriteName = "image_key_XL";
				break;
			case 26:
				this.stockItemSprite.spriteName = "image_badge03_XL";
				break;
			case 27:
				this.stockItemSprite.spriteName = "image_badge02_XL";
				break;
			case 28:
				this.stockItemSprite.spriteName = "image_badge01_XL";
				break;
			}
			break;
		case 3:
			this.stockPlayerName.GetComponent<UILabel>().text = this.stockInfo.num + " コイン";
			// The param is clamped to 1..3 to build the coin image name. For example, a param of 5
			// gives "image_coin_03_XL" and a param of 0 gives "image_coin_01_XL".
			this.stockItemSprite.spriteName = "image_coin_0" + Mathf.Clamp(this.stockInfo.param, 1, 3).ToString() + "_XL";
			break;
		case 4:
			this.stockPlayerName.GetComponent<UILabel>().text = this.stockInfo.num + " FP";
			this.stockItemSprite.spriteName = "image_friendpoint_XL";
			break;
		case 5:
		case 6:
			this.stockPlayerName.GetComponent<UILabel>().text = this.stockInfo.name;
			this.stockItemSprite.spriteName = "game_text_cont09";
			break;
		case 8:
			this.stockPlayerName.GetComponent<UILabel>().text = this.stockInfo.name;
			this.stockItemSprite.spriteName = "image_ex_uniform_XL";
			break;
		case 9:
			this.stockPlayerName.GetComponent<UILabel>().text = this.stockInfo.name;
			this.stockItemSprite.spriteName = "image_ex_emblem_XL";
			break;
		case 10:
			this.stockPlayerName.GetComponent<UILabel>().text = this.stockInfo.name;
			this.stockItemSprite.spriteName = "image_gacha_waribiki_ticket_XL";
			break;
		}
		// Applies a 600-unit width limit to the reward name label. MakePixelPerfect then sizes the
		// chosen sprite to its source size.
		UI_PDP_Utils.SetUILabelWidth(this.stockPlayerName.GetComponent<UILabel>(), 600f);
		this.stockItemSprite.MakePixelPerfect();
		int emblemId = -1;
		string skillName = string.Empty;
		if (LDBManager.Instance)
		{
			LdbGame table2 = LDBManager.Instance.GetTable<LdbGame>();
			if (this.isMyGoal)
			{
				emblemId = table2.my_team_info.emblem_id;
			}
			else
			{
				emblemId = table2.op_team_info.emblem_id;
			}
			// A goal skill id of 0 or less leaves skillName empty, which later hides the skill
			// banner.
			if (0 < _goalSkillId)
			{
				LdbSkillMaster table3 = LDBManager.Instance.GetTable<LdbSkillMaster>();
				SkillMaster.Data skill = table3.GetSkill(_goalSkillId);
				skillName = skill.name;
			}
		}
		// initAction must run before action starts, because action reads the pre-goal scores and
		// the skill label text that initAction sets.
		this.initAction(_myScore, _rivalScore, _goalPlayerName, _goalPlayerPosition, _goalNum, emblemId, skillName);
		base.StartCoroutine("action", true);
	}

	/// <summary>
	/// Used for a goal with no stock. It only fills the goal plate and score board and runs action
	/// with hasStock false, so stockInfo and stockCount keep whatever they held before.
	/// </summary>
	public void StartAction(int _myScore, int _rivalScore, bool _isMyGoal, string _goalPlayerName, int _goalPlayerPosition, int _goalNum, int _goalSkillId)
	{
		this.isMyGoal = _isMyGoal;
		int emblemId = -1;
		string skillName = string.Empty;
		if (LDBManager.Instance)
		{
			LdbGame table = LDBManager.Instance.GetTable<LdbGame>();
			if (this.isMyGoal)
			{
				emblemId = table.my_team_info.emblem_id;
			}
			else
			{
				emblemId = table.op_team_info.emblem_id;
			}
			if (0 < _goalSkillId)
			{
				LdbSkillMaster table2 = LDBManager.Instance.GetTable<LdbSkillMaster>();
				SkillMaster.Data skill = table2.GetSkill(_goalSkillId);
				skillName = skill.name;
			}
		}
		this.initAction(_myScore, _rivalScore, _goalPlayerName, _goalPlayerPosition, _goalNum, emblemId, skillName);
		base.StartCoroutine("action", false);
	}

	/// <summary>
	/// Fills the score board and the goal player plate. The Name, Position, Goal_Num and Emblem
	/// children are optional and are skipped when absent, but a Goal child is required.
	/// </summary>
	private void initAction(int _myScore, int _rivalScore, string _goalPlayerName, int _goalPlayerPosition, int _goalNum, int _goalPlayerEmblemId, string _goalSkillName)
	{
		// The scoring side is shown one lower here. For example, my goal with _myScore 3 shows 2
		// first, and action later sets 3 with the score sound.
		this.myScoreNum = ((!this.isMyGoal) ? _myScore : (_myScore - 1));
		this.rivalScoreNum = ((!this.isMyGoal) ? (_rivalScore - 1) : _rivalScore);
		this.SetScore(this.myScore, this.myScoreNum);
		this.SetScore(this.rivalScore, this.rivalScoreNum);
		Transform transform = this.goalPlayerPlate.transform.Find("Name");
		if (transform != null)
		{
			transform.GetComponent<UILabel>().text = _goalPlayerName;
		}
		Transform transform2 = this.goalPlayerPlate.transform.Find("Position");
		if (transform2 != null)
		{
			int num = Mathf.Min(_goalPlayerPosition, this.GOAL_PLAYER_POSITION_TEXTURE_NAME.Length - 1);
			transform2.GetComponent<UISprite>().spriteName = this.GOAL_PLAYER_POSITION_TEXTURE_NAME[num];
			transform2.GetComponent<UISprite>().MakePixelPerfect();
		}
		Transform transform3 = this.goalPlayerPlate.transform.Find("Goal");
		transform3.GetComponent<UISprite>().spriteName = this.GOAL_TEXTURE_NAME;
		transform3.GetComponent<UISprite>().MakePixelPerfect();
		Transform transform4 = this.goalPlayerPlate.transform.Find("Goal_Num");
		if (transform4 != null)
		{
			// Clamped on both sides. For example, _goalNum 0 gives index -1, which becomes 0 and
			// shows num_1, and _goalNum 12 gives 11, which becomes 8 and shows num_9.
			int num2 = Mathf.Min(_goalNum - 1, this.NUM_TEXTURE_NAME.Length - 1);
			num2 = Mathf.Max(num2, 0);
			transform4.GetComponent<UISprite>().spriteName = this.NUM_TEXTURE_NAME[num2];
			transform4.GetComponent<UISprite>().MakePixelPerfect();
		}
		Transform transform5 = this.goalPlayerPlate.transform.Find("Emblem");
		// An emblem id of -1 means LDBManager was absent in StartAction, so no emblem is built.
		if (transform5 != null && _goalPlayerEmblemId >= 0)
		{
			LoadABEmblem.Instance.CreateEmblem(transform5.gameObject, _goalPlayerEmblemId);
			LoadABEmblem.Instance.UnloadAssetBundle();
		}
		if (!string.IsNullOrEmpty(_goalSkillName))
		{
			this.goalSkillName.text = _goalSkillName;
			UI_PDP_Utils.SetUILabelWidth(this.goalSkillName, 430f);
		}
	}

	/// <summary>
	/// Builds the reward model under stockImageParent only when this side scored and the stock is a
	/// player (type 1) with all four managers present. The flag is cleared at the end on that path,
	/// so action's wait ends.
	/// </summary>
	private IEnumerator _loadModelLoading()
	{
		if (this.isMyGoal)
		{
			this.isModelLoading = true;
			// A null manager or a non-player stock skips the build but still clears isModelLoading
			// below.
			if (ModelManager.Instance != null && PlayerMasterManager.Instance != null && LDBManager.Instance != null && PlayerModelHeadManager.Instance != null && this.stockInfo.type == 1)
			{
				PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(this.stockInfo.param);
				LdbEventCollection lec = LDBManager.Instance.GetTable<LdbEventCollection>();
				// Supporter players come from a separately loaded event asset bundle. Other
				// players are built as a figure with textures, motion, pedestal and head.
				if (lec.IsSupporterPlayer(pma.player_id))
				{
					LoadABEventModel.Instance.LoadAB(lec.assetbundle_supporter_version);
					// Yields one frame at a time until the bundle is loaded. The bundle is
					// unloaded once the model and pose are set.
					while (!LoadABEventModel.Instance.IsLoaded)
					{
						yield return null;
					}
					GameObject event_model = ModelManager.Instance.CreateEventModel(this.stockImageParent, Vector3.zero, new Vector3(300f, 300f, 1f), LoadABEventModel.Instance.GetModel(lec.assetbundle_supporter_filename));
					ModelManager.Instance.SetPose(event_model, lec.supporter_anim_name, lec.supporter_anim_frame);
					LoadABEventModel.Instance.UnloadAB();
				}
				else
				{
					LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
					GameObject player_figure = ModelManager.Instance.CreatePlayerFigure(this.stockImageParent, Vector3.zero, new Vector3(300f, 300f, 1f), pma.player_id);
					// The bool argument is true when the player's position is 0. The home uniform
					// is used for the texture set.
					Texture2D[] textures = base.GetComponent<PlayerModelTextureManager>().GetTextures(0 == pma.position, pma.skincolor_id, lu.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, pma.player_id);
					ModelManager.Instance.ChangeTextures(player_figure, textures);
					ModelManager.Instance.SetPlayerFigureMotion(player_figure, pma.player_id, false);
					ModelManager.Instance.ChangePedestalTexture(player_figure, pma.player_id);
					PlayerModelHeadManager.Instance.AttachHeadToModelManager(player_figure, pma.player_id);
					PlayerModelHeadManager.Instance.Release();
				}
			}
			this.isModelLoading = false;
		}
		yield break;
	}

	/// <summary>
	/// The main timeline. The ball spins in, then the goal banner and goal plate appear, the score
	/// board counts up, and then either the stock reveal runs (hasStock true) or only the scoring
	/// side's score is raised. Every step waits the matching public duration before the next one
	/// starts.
	/// </summary>
	private IEnumerator action(bool hasStock)
	{
		yield return new WaitForSeconds(this.firstWait);
		this.ball.SetActive(true);
		this.ballBackEffect.SetActive(true);
		this.ball.GetComponent<AlphaUpdater>().SetAlphaInChildren(1f);
		this.ballBackEffect.GetComponent<AlphaUpdater>().SetAlphaInChildren(1f);
		// A looping z rotation of -1 full turn per second. It keeps running until iTween.Stop is
		// called on the ball, just before the ball opens, or it is hidden on the no-stock path.
		iTween.RotateBy(this.ball, iTween.Hash(new object[]
		{
			"time",
			1f,
			"z",
			-1f,
			"easetype",
			iTween.EaseType.linear,
			"looptype",
			iTween.LoopType.loop
		}));
		// ScaleFrom starts the object at 10 times its scale and shrinks it to the current scale
		// over ballAppear.
		iTween.ScaleFrom(this.ballScale, iTween.Hash(new object[]
		{
			"time",
			this.ballAppear,
			"x",
			10,
			"y",
			10,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		iTween.RotateBy(this.ballBackEffect, iTween.Hash(new object[]
		{
			"time",
			1f,
			"z",
			-1f,
			"easetype",
			iTween.EaseType.linear,
			"looptype",
			iTween.LoopType.loop
		}));
		iTween.ScaleFrom(this.ballBackEffect, iTween.Hash(new object[]
		{
			"time",
			this.ballAppear,
			"x",
			10,
			"y",
			10,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear
		}));
		yield return new WaitForSeconds(this.ballAppear);
		this.goalPlate.SetActive(true);
		this.goalText.SetActive(true);
		// Y 0 makes the plate unfold vertically. The text slides in from local x 640 over the same
		// goalAppear.
		iTween.ScaleFrom(this.goalPlate, iTween.Hash(new object[]
		{
			"time",
			this.goalAppear,
			"y",
			0,
			"islocal",
			true
		}));
		iTween.MoveFrom(this.goalText,iTween.Hash(
			"time",this.goalAppear,
			"x",640,
			"islocal",true));
		yield return new WaitForSeconds(this.goalAppear);
		this.goalPlayerPlate.SetActive(true);
		this.goalPlayerPlate.GetComponent<AlphaUpdater>().SetAlphaInChildren(1f);
		iTween.MoveFrom(this.goalPlayerPlate, iTween.Hash(new object[]
		{
			"time",
			this.goalAppear,
			"x",
			640,
			"islocal",
			true
		}));
		yield return new WaitForSeconds(this.goalAppear);
		// The label text is empty unless initAction received a skill name, so an empty label hides
		// the skill banner. Otherwise the banner fades in from alpha 0 over 0.2 s.
		if (!string.IsNullOrEmpty(this.goalSkillName.text))
		{
			this.goalSkillRoot.GetComponent<AlphaUpdater>().SetAlphaInChildren(0f);
			this.goalSkillRoot.SetActive(true);
			iTween.ValueTo(this.goalSkillRoot, iTween.Hash(new object[]
			{
				"time",
				0.2f,
				"from",
				0f,
				"to",
				1f,
				"onupdate",
				"SetAlphaInChildren",
				"onupdatetarget",
				this.goalSkillRoot
			}));
		}
		else
		{
			this.goalSkillRoot.SetActive(false);
		}
		yield return new WaitForSeconds(this.goalShowWait);
		// ValueTo sends each interpolated alpha from 1 to 0 to the named method on the target. The
		// tweens are stopped and the objects disabled only after the full goalDisappear wait.
		iTween.ValueTo(this.goalPlate, iTween.Hash(new object[]
		{
			"time",
			this.goalDisappear,
			"from",
			1f,
			"to",
			0f,
			"onupdate",
			"SetAlpha",
			"onupdatetarget",
			this.goalPlate
		}));
		iTween.ValueTo(this.goalText, iTween.Hash(new object[]
		{
			"time",
			this.goalDisappear,
			"from",
			1f,
			"to",
			0f,
			"onupdate",
			"SetAlpha",
			"onupdatetarget",
			this.goalText
		}));
		yield return new WaitForSeconds(this.goalDisappear);
		iTween.Stop(this.goalPlate);
		iTween.Stop(this.goalText);
		this.goalPlate.SetActive(false);
		this.goalText.SetActive(false);
		this.myScoreBase.SetActive(true);
		this.myEmblem.SetActive(true);
		// X 0 makes each score base grow horizontally from nothing, while the emblems slide in
		// from opposite sides.
		iTween.ScaleFrom(this.myScoreBase, iTween.Hash(new object[]
		{
			"time",
			this.scoreBoardAppear,
			"x",
			0,
			"islocal",
			true
		}));
		iTween.MoveFrom(this.myEmblem,iTween.Hash(
			"time",this.scoreBoardAppear,
			"x",-640,
			"islocal",true));
		
		this.rivalScoreBase.SetActive(true);
		this.rivalEmblem.SetActive(true);
		
		iTween.ScaleFrom(this.rivalScoreBase, iTween.Hash(new object[]
		{
			"time",
			this.scoreBoardAppear,
			"x",
			0,
			"islocal",
			true
		}));
		iTween.MoveFrom(this.rivalEmblem,iTween.Hash(
					"time",this.scoreBoardAppear,
			"x",640,
			"islocal",true));
		
		yield return new WaitForSeconds(this.scoreBoardAppear);
		this.myScore.SetActive(true);
		this.rivalScore.SetActive(true);
		this.scoreBar.SetActive(true);
		yield return new WaitForSeconds(this.beforeScoreShowWait);
		// On the stock path the score step always raises the home score and calls SetScoreHome,
		// whatever the value of isMyGoal.
		if (hasStock)
		{
			// The original scale is saved so the 1.2x pop can be reversed back to the exact
			// starting size.
			Vector3 scale = this.myScore.transform.localScale;
			iTween.ScaleTo(this.myScore, iTween.Hash(new object[]
			{
				"time",
				this.scoreScaleChange,
				"x",
				scale.x * 1.2f,
				"y",
				scale.y * 1.2f,
				"islocal",
				true
			}));
			yield return new WaitForSeconds(this.scoreScaleChange);
			// MyScoreNum holds the pre-goal value, so +1 is the final score. The in-game HUD gets
			// the same value at this moment.
			this.SetScore(this.myScore, this.myScoreNum + 1);
			this.mIngameUiMan.SetScoreHome(this.myScoreNum + 1);
			SoundManager.Instance.PlaySE(SoundManager.SeId.ScoreEffect);
			yield return new WaitForSeconds(this.changeScoreShowWait);
			iTween.ScaleTo(this.myScore, iTween.Hash(new object[]
			{
				"time",
				this.scoreScaleChange,
				"x",
				scale.x,
				"y",
				scale.y,
				"islocal",
				true
			}));
			yield return new WaitForSeconds(this.scoreScaleChange);
			yield return new WaitForSeconds(this.afterScoreShowWait);
			// All board parts, the goal plate and the skill banner fade together over
			// scoreDisappear. They are stopped and disabled after the wait, and the ball stays
			// visible for the reveal.
			iTween.ValueTo(this.myScoreBase, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.myScoreBase
			}));
			iTween.ValueTo(this.myEmblem, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.myEmblem
			}));
			iTween.ValueTo(this.myScore, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.myScore
			}));
			iTween.ValueTo(this.rivalScoreBase, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.rivalScoreBase
			}));
			iTween.ValueTo(this.rivalEmblem, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.rivalEmblem
			}));
			iTween.ValueTo(this.rivalScore, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.rivalScore
			}));
			iTween.ValueTo(this.scoreBar, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.scoreBar
			}));
			iTween.ValueTo(this.goalPlayerPlate, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlphaInChildren",
				"onupdatetarget",
				this.goalPlayerPlate
			}));
			iTween.ValueTo(this.goalSkillRoot, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlphaInChildren",
				"onupdatetarget",
				this.goalSkillRoot
			}));
			yield return new WaitForSeconds(this.scoreDisappear);
			iTween.Stop(this.myScoreBase);
			iTween.Stop(this.myEmblem);
			iTween.Stop(this.myScore);
			iTween.Stop(this.rivalScoreBase);
			iTween.Stop(this.rivalEmblem);
			iTween.Stop(this.rivalScore);
			iTween.Stop(this.scoreBar);
			iTween.Stop(this.goalPlayerPlate);
			iTween.Stop(this.goalSkillRoot);
			this.myScoreBase.SetActive(false);
			this.myEmblem.SetActive(false);
			this.myScore.SetActive(false);
			this.rivalScoreBase.SetActive(false);
			this.rivalEmblem.SetActive(false);
			this.rivalScore.SetActive(false);
			this.scoreBar.SetActive(false);
			this.goalPlayerPlate.SetActive(false);
			this.goalSkillRoot.SetActive(false);
			// Blocks until _loadModelLoading clears the flag, so the box never appears before the
			// reward model exists.
			while (this.isModelLoading)
			{
				yield return null;
			}
			this.stockBoxMgr.appear();
			yield return new WaitForSeconds(this.stockBoxAppear);
			// A 0.05 s ping-pong to 1.1x scale makes the ball shake. It repeats until
			// ballShakingWait ends, then it is stopped and the scale is reset, because Stop leaves
			// the scale wherever the tween was.
			iTween.ScaleTo(this.ballScale, iTween.Hash(new object[]
			{
				"time",
				0.05f,
				"x",
				1.1f,
				"y",
				1.1f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear,
				"looptype",
				iTween.LoopType.pingPong
			}));
			yield return new WaitForSeconds(this.ballShakingWait);
			iTween.Stop(this.ballScale);
			this.ballScale.transform.localScale = Vector3.one;
			// Runs in parallel with this coroutine. The flash and sparkle play while this method
			// waits flashEffectWait.
			base.StartCoroutine("_actionEffect");
			yield return new WaitForSeconds(this.flashEffectWait);
			// The spin is stopped and the rotation reset so both halves open from upright. Left
			// turns to +60 and right to -60 degrees locally.
			iTween.Stop(this.ball);
			iTween.Stop(this.ballBackEffect);
			this.ball.transform.localRotation = Quaternion.identity;
			this.ballBackEffect.transform.localRotation = Quaternion.identity;
			this.ballBackEffect.SetActive(false);
			iTween.RotateTo(this.ball_Left, iTween.Hash(new object[]
			{
				"time",
				this.ballOpen,
				"z",
				60f,
				"islocal",
				true
			}));
			iTween.RotateTo(this.ball_Right, iTween.Hash(new object[]
			{
				"time",
				this.ballOpen,
				"z",
				-60f,
				"islocal",
				true
			}));
			this.stockImageParent.SetActive(true);
			// The reward grows from zero scale while the halves open.
			iTween.ScaleFrom(this.stockImageParent, iTween.Hash(new object[]
			{
				"time",
				this.ballOpen,
				"x",
				0,
				"y",
				0,
				"z",
				0,
				"islocal",
				true
			}));
			SoundManager.Instance.PlaySE(SoundManager.SeId.StockEffect);
			yield return new WaitForSeconds(this.ballOpen);
			LdbEventCollection lec = LDBManager.Instance.GetTable<LdbEventCollection>();
			if (this.stockInfo.type == 1 && !ModelManager.IsMisanga(this.stockInfo.param))
			{
				this.stockPlayerText.SetActive(true);
			}
			else
			{
				this.otherStockText.SetActive(true);
			}
			// The count badge appears only for counts above 1. It is repositioned for its digit
			// count, then scaled from 0 up to 1.4 and settled back to 1.
			if (this.stockCount > 1)
			{
				this.stockCountImageParent.transform.Find("BySprite").gameObject.SetActive(true);
				this.SetDispCountPos(this.stockCount);
				this.disp_stock_count.Init(this.stockCount);
				iTween.ScaleFrom(this.stockCountImageParent, iTween.Hash(new object[]
				{
					"time",
					this.stockCountAppear,
					"x",
					0f,
					"y",
					0f,
					"z",
					0,
					"islocal",
					true
				}));
				iTween.ScaleTo(this.stockCountImageParent, iTween.Hash(new object[]
				{
					"time",
					this.stockCountAppear,
					"x",
					1.4f,
					"y",
					1.4f,
					"islocal",
					true
				}));
				yield return new WaitForSeconds(this.stockCountAppear);
				iTween.ScaleTo(this.stockCountImageParent, iTween.Hash(new object[]
				{
					"time",
					this.stockCountScaleDefault,
					"x",
					1f,
					"y",
					1f,
					"islocal",
					true
				}));
				yield return new WaitForSeconds(this.stockCountScaleDefault);
			}
			this.stockPlayerName.SetActive(true);
			this.stockPlayerNamePlate.SetActive(true);
			iTween.MoveFrom(this.stockPlayerName, iTween.Hash(new object[]
			{
				"time",
				this.playerNameBoardAppear,
				"x",
				-640f,
				"islocal",
				true
			}));
			iTween.ScaleFrom(this.stockPlayerNamePlate, iTween.Hash(new object[]
			{
				"time",
				this.playerNameBoardAppear,
				"y",
				0,
				"islocal",
				true
			}));
			yield return new WaitForSeconds(this.playerNameBoardAppear);
			// A get_flag of 0 shows the new icon. Supporter players never show it.
			this.newIcon.SetActive(this.stockInfo.get_flag == 0);
			if (this.stockInfo.type == 1 && lec.IsSupporterPlayer(this.stockInfo.param))
			{
				this.newIcon.SetActive(false);
			}
			int rarity = LDBManager.Instance.GetTable<LdbUser>().GetBonusRarity(this.stockInfo.type, this.stockInfo.param);
			// The banner condition matches the sprite choice in StartAction: player stock, rarity
			// 3 or more, not a misanga. After the banner slides in, stockPlayerText is hidden so
			// the two do not overlap.
			if (this.stockInfo.type == 1 && rarity >= 3 && !ModelManager.IsMisanga(this.stockInfo.param))
			{
				this.rarityText.gameObject.SetActive(true);
				iTween.MoveFrom(this.rarityText.gameObject, iTween.Hash(new object[]
				{
					"time",
					0.5f,
					"x",
					640f,
					"islocal",
					true
				}));
				yield return new WaitForSeconds(0.5f);
				this.stockPlayerText.SetActive(false);
			}
			yield return new WaitForSeconds(this.playerShowWait);
			iTween.Stop(this.ball_Left);
			iTween.Stop(this.ball_Right);
			iTween.Stop(this.stockPlayerText);
			iTween.Stop(this.stockPlayerName);
			iTween.Stop(this.stockPlayerNamePlate);
			this.ball.SetActive(false);
			this.stockPlayerText.SetActive(false);
			this.otherStockText.SetActive(false);
			this.stockPlayerName.SetActive(false);
			this.stockPlayerNamePlate.SetActive(false);
			this.newIcon.SetActive(false);
			this.rarityText.gameObject.SetActive(false);
			if (this.twinkleEffect != null)
			{
				UnityEngine.Object.Destroy(this.twinkleEffect);
				this.twinkleEffect = null;
			}
			Vector3 iconPos = Vector3.zero;
			Vector3 countPos = Vector3.zero;
			// When the box returns no target, both positions stay at zero. Otherwise the count
			// badge target is the icon position converted into this object's local space, offset
			// by +30 in x and -165 in y.
			GameObject targetObject = this.stockBoxMgr.GetTargetObject(this.stockInfo);
			if (targetObject != null)
			{
				iconPos = targetObject.transform.position;
				Vector3 vector = base.transform.InverseTransformVector(iconPos);
				countPos = new Vector3(vector.x + 30f, vector.y - 165f, vector.z);
			}
			// The reward moves in world space (islocal false) while the badge moves in local
			// space. Both shrink over the same playerMoveToStockBox duration.
			iTween.MoveTo(this.stockImageParent, iTween.Hash(new object[]
			{
				"time",
				this.playerMoveToStockBox,
				"x",
				iconPos.x,
				"y",
				iconPos.y,
				"islocal",
				false
			}));
			iTween.ScaleTo(this.stockImageParent, iTween.Hash(new object[]
			{
				"time",
				this.playerMoveToStockBox,
				"x",
				0.3f,
				"y",
				0.3f,
				"islocal",
				true
			}));
			iTween.MoveTo(this.stockCountImageParent, iTween.Hash(new object[]
			{
				"time",
				this.playerMoveToStockBox,
				"x",
				countPos.x,
				"y",
				countPos.y,
				"islocal",
				true
			}));
			iTween.ScaleTo(this.stockCountImageParent, iTween.Hash(new object[]
			{
				"time",
				this.playerMoveToStockBox,
				"x",
				0.5f,
				"y",
				0.5f,
				"islocal",
				true
			}));
			// A negative result from IsOverlapStocks makes the box slide its icons during the
			// flight. A result of 0 or more skips the slide.
			bool isOverlap = 0 <= this.stockBoxMgr.IsOverlapStocks(this.stockInfo);
			if (!isOverlap)
			{
				this.stockBoxMgr.SlideIcon(this.playerMoveToStockBox);
			}
			yield return new WaitForSeconds(this.playerMoveToStockBox);
			iTween.Stop(this.stockImageParent);
			this.stockImageParent.SetActive(false);
			iTween.Stop(this.stockCountImageParent);
			this.stockCountImageParent.SetActive(false);
			// The stock is added to the box only after the flying image is hidden, so the box icon
			// replaces it.
			this.stockBoxMgr.AddStock(this.stockInfo, this.stockCount);
			yield return new WaitForSeconds(this.playerIconShowWait);
			while (this.stockBoxMgr.IsFading())
			{
				yield return null;
			}
			LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
			// This tutorial branch runs only in game tutorial mode 0 when the pre-goal home score
			// was 0. The box is hidden before the tutorial messages start.
			if (lt.GetGameTutorialMode() == 0 && this.myScoreNum == 0)
			{
				this.stockBoxMgr.disappear(false);
				yield return new WaitForSeconds(this.stockBoxDisappear);
			}
			if (lt.GetGameTutorialMode() == 0 && this.myScoreNum == 0)
			{
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_0));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_1));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_2));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_3));
				TutorialManager.AddMethodOnClick(new TutorialManager.MethodOnClick(this.Tutorial_4));
				TutorialManager.StartTutorial();
				// Exits before the act callback and FinishAction. Completion then comes from
				// Tutorial_4 calling Finish after the tutorial's clicks.
				yield break;
			}
		}
		else
		{
			// Without a stock, only the scoring side pops to 1.2x, steps to its +1 value and
			// updates the matching HUD score.
			if (this.isMyGoal)
			{
				Vector3 scale2 = this.myScore.transform.localScale;
				iTween.ScaleTo(this.myScore, iTween.Hash(new object[]
				{
					"time",
					this.scoreScaleChange,
					"x",
					scale2.x * 1.2f,
					"y",
					scale2.y * 1.2f,
					"islocal",
					true
				}));
				yield return new WaitForSeconds(this.scoreScaleChange);
				this.SetScore(this.myScore, this.myScoreNum + 1);
				this.mIngameUiMan.SetScoreHome(this.myScoreNum + 1);
				SoundManager.Instance.PlaySE(SoundManager.SeId.ScoreEffect);
				yield return new WaitForSeconds(this.changeScoreShowWait);
				iTween.ScaleTo(this.myScore, iTween.Hash(new object[]
				{
					"time",
					this.scoreScaleChange,
					"x",
					scale2.x,
					"y",
					scale2.y,
					"islocal",
					true
				}));
				yield return new WaitForSeconds(this.scoreScaleChange);
			}
			else
			{
				Vector3 scale3 = this.rivalScore.transform.localScale;
				iTween.ScaleTo(this.rivalScore, iTween.Hash(new object[]
				{
					"time",
					this.scoreScaleChange,
					"x",
					scale3.x * 1.2f,
					"y",
					scale3.y * 1.2f,
					"islocal",
					true
				}));
				yield return new WaitForSeconds(this.scoreScaleChange);
				this.SetScore(this.rivalScore, this.rivalScoreNum + 1);
				this.mIngameUiMan.SetScoreAway(this.rivalScoreNum + 1);
				SoundManager.Instance.PlaySE(SoundManager.SeId.ScoreEffect);
				yield return new WaitForSeconds(this.changeScoreShowWait);
				iTween.ScaleTo(this.rivalScore, iTween.Hash(new object[]
				{
					"time",
					this.scoreScaleChange,
					"x",
					scale3.x,
					"y",
					scale3.y,
					"islocal",
					true
				}));
				yield return new WaitForSeconds(this.scoreScaleChange);
			}
			yield return new WaitForSeconds(this.afterScoreShowWait);
			iTween.ValueTo(this.myScoreBase, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.myScoreBase
			}));
			iTween.ValueTo(this.myEmblem, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.myEmblem
			}));
			iTween.ValueTo(this.myScore, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.myScore
			}));
			iTween.ValueTo(this.rivalScoreBase, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.rivalScoreBase
			}));
			iTween.ValueTo(this.rivalEmblem, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.rivalEmblem
			}));
			iTween.ValueTo(this.rivalScore, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.rivalScore
			}));
			iTween.ValueTo(this.scoreBar, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlpha",
				"onupdatetarget",
				this.scoreBar
			}));
			// On this path the ball is never opened, so it fades out along with the board.
			iTween.ValueTo(this.ball, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlphaInChildren",
				"onupdatetarget",
				this.ball
			}));
			iTween.ValueTo(this.ballBackEffect, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlphaInChildren",
				"onupdatetarget",
				this.ballBackEffect
			}));
			iTween.ValueTo(this.goalPlayerPlate, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlphaInChildren",
				"onupdatetarget",
				this.goalPlayerPlate
			}));
			iTween.ValueTo(this.goalSkillRoot, iTween.Hash(new object[]
			{
				"time",
				this.scoreDisappear,
				"from",
				1f,
				"to",
				0f,
				"onupdate",
				"SetAlphaInChildren",
				"onupdatetarget",
				this.goalSkillRoot
			}));
			yield return new WaitForSeconds(this.scoreDisappear);
			iTween.Stop(this.myScoreBase);
			iTween.Stop(this.myEmblem);
			iTween.Stop(this.myScore);
			iTween.Stop(this.rivalScoreBase);
			iTween.Stop(this.rivalEmblem);
			iTween.Stop(this.rivalScore);
			iTween.Stop(this.scoreBar);
			iTween.Stop(this.ball);
			iTween.Stop(this.ballBackEffect);
			iTween.Stop(this.goalPlayerPlate);
			iTween.Stop(this.goalSkillRoot);
			this.myScoreBase.SetActive(false);
			this.myEmblem.SetActive(false);
			this.myScore.SetActive(false);
			this.rivalScoreBase.SetActive(false);
			this.rivalEmblem.SetActive(false);
			this.rivalScore.SetActive(false);
			this.scoreBar.SetActive(false);
			this.ball.SetActive(false);
			this.ballBackEffect.SetActive(false);
			this.goalPlayerPlate.SetActive(false);
			this.goalSkillRoot.SetActive(false);
		}
		// The callback replaces Finish, but FinishAction is still started afterwards in both
		// cases.
		if (this.act != null)
		{
			this.act();
		}
		else
		{
			this.Finish();
		}
		base.StartCoroutine("FinishAction");
	}

	/// <summary>
	/// Polls once per frame until the static TokkouBonusEffect.bonusFinished flag is true. It then
	/// notifies the UI manager, when present, and destroys this object.
	/// </summary>
	private IEnumerator FinishAction()
	{
		while (!TokkouBonusEffect.bonusFinished)
		{
			yield return null;
		}
		if (null != this.mIngameUiMan)
		{
			this.mIngameUiMan.FinishGoalEffect();
		}
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	/// <summary>
	/// Shows the eff_No28 flash in front of the effect camera for 1 s. It then spawns a sparkle
	/// chosen by bonus rarity, and does nothing when the camera is missing.
	/// </summary>
	private IEnumerator _actionEffect()
	{
		if (this.effectCamera != null)
		{
			Transform eff_No28 = this.effectCamera.transform.Find("eff_No28");
			if (eff_No28 != null)
			{
				eff_No28.gameObject.SetActive(true);
				eff_No28.localPosition = new Vector3(0f, 0.3f, 1.8f);
				yield return new WaitForSeconds(1f);
				eff_No28.gameObject.SetActive(false);
			}
			LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
			int rarity = lu.GetBonusRarity(this.stockInfo.type, this.stockInfo.param);
			GameObject twinkleEffectPrefab = null;
			// Rarity 1 or less gives no sparkle. Rarity 2 uses eff_No24, 3 uses No25, 4 uses No26,
			// and anything from 5 up uses No27.
			if (rarity > 1)
			{
				switch (rarity)
				{
				case 2:
					twinkleEffectPrefab = this.eff_No24;
					break;
				case 3:
					twinkleEffectPrefab = this.eff_No25;
					break;
				case 4:
					twinkleEffectPrefab = this.eff_No26;
					break;
				default:
					twinkleEffectPrefab = this.eff_No27;
					break;
				}
			}
			if (twinkleEffectPrefab != null)
			{
				// The sparkle is a root object, so its local position is its world position: the
				// effect camera's x, 0.8 higher, and z 6.5, in front of that camera.
				this.twinkleEffect = (GameObject)UnityEngine.Object.Instantiate(twinkleEffectPrefab);
				this.twinkleEffect.transform.localPosition = new Vector3(this.EFFECT_CAMERA_POS.x, this.EFFECT_CAMERA_POS.y + 0.8f, 6.5f);
			}
		}
		yield break;
	}

	/// <summary>
	/// Copies the ball's x scale into y so the ball stays uniformly scaled.
	/// </summary>
	private void updateShakeScale()
	{
		Vector3 localScale = this.ball.transform.localScale;
		localScale.y = localScale.x;
		this.ball.transform.localScale = localScale;
	}

	/// <summary>
	/// The same ending as FinishAction but without waiting for the bonus flag. It is used when no
	/// callback is given and by the last tutorial step.
	/// </summary>
	private void Finish()
	{
		if (null != this.mIngameUiMan)
		{
			this.mIngameUiMan.FinishGoalEffect();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The digit sprite name is built from the number itself. For example, 12 gives
	/// "score_L_num_12", so a sprite must exist for every score that can be shown.
	/// </summary>
	private void SetScore(GameObject go, int num)
	{
		go.GetComponent<UISprite>().spriteName = "score_L_num_" + num.ToString();
		go.GetComponent<UISprite>().MakePixelPerfect();
	}

	private void OnClick()
	{
	}

	/// <summary>
	/// Tutorial_0 to Tutorial_3 each show one message by id. They are registered in order, so each
	/// click moves to the next message.
	/// </summary>
	private void Tutorial_0()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(349));
	}

	private void Tutorial_1()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(350));
	}

	private void Tutorial_2()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(351));
	}

	private void Tutorial_3()
	{
		LdbMessage table = LDBManager.Instance.GetTable<LdbMessage>();
		TutorialManager.ShowTheSmallSecretarySayingThat(table.GetMessage(352));
	}

	/// <summary>
	/// The last tutorial step closes the tutorial and ends the effect through Finish, since the
	/// tutorial branch of action skips the callback.
	/// </summary>
	private void Tutorial_4()
	{
		TutorialManager.FinalizeTutorial();
		this.Finish();
	}

	/// <summary>
	/// Shifts the count display right for wider numbers: 10 to 99 add 50, 100 to 999 add 100, and
	/// 1000 and up add 150. For example, 250 moves it 100 to the right, and values below 10 leave
	/// it in place.
	/// </summary>
	private void SetDispCountPos(int stock_num)
	{
		Vector3 localPosition = this.disp_stock_count.transform.localPosition;
		if (stock_num >= 10 && stock_num < 100)
		{
			localPosition.x += 50f;
		}
		else if (stock_num >= 100 && stock_num < 1000)
		{
			localPosition.x += 100f;
		}
		else if (stock_num >= 1000)
		{
			localPosition.x += 150f;
		}
		this.disp_stock_count.transform.localPosition = localPosition;
	}
}
