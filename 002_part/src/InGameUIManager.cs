/*
 * Hub for the in-match UI: it holds scene references to the stock box, goal and result effects,
 * score and time plates, tactics controls and effect belts, and forwards calls from game code to
 * them. Start caches the base heights of the first belt pair, and Update resizes the UIRoot's
 * manual height each frame for tall screens. Initialize must run before tactics presses are
 * handled, since it wires the tactics button into OnPressTacticsButton, which drives the my-team
 * plate and direction panel and then raises onChangeTacticsButton. The three belt effects share a
 * stacking scheme in SetBeltAnimation so that active belts sit 26 units apart.
 */
using UnityEngine;

[AddComponentMenu("UI/InGame/InGameUIManager")]
public class InGameUIManager : UIManagerBase {
	public PanelStockBoxManager mStockBoxManager; //ストックボックスマネージャ
	public GoalEffectManager mGoalEffectManager; //ゴールエフェクトマネージャ
	public ResultEffectManager mResultEffectManager; //試合結果エフェクトマネージャ
	public RetirePopupManager mRetirePopupManager; //リタイアポップアップマネージャ
	public ScorePlate mScorePlate; //得点盤
	public TimePlate mTimePlate; //時間表示
	/// <summary>
	/// Entries 1 and 2 are repositioned by SetBeltAnimation for the my-team and enemy head coach
	/// belts; entry 0 is never moved and only supplies the base height read in Start.
	/// </summary>
	public GameObject[] mBeltTops; //上エフェクト
	public GameObject[] mBeltBottoms; //下エフェクト
	public GameObject mDefenseBreakEffectTop; //クリアタイム上エフェクト
	public GameObject mDefenseBreakEffectBottom; //クリアタイム下エフェクト
	public GameObject mHeadCoachSkillEffectTop; //監督スキル上エフェクト
	public GameObject mHeadCoachSkillEffectBottom; //監督スキル下エフェクト
	public GameObject mHeadCoachSkillEffectTopEnemy; //監督スキル上エフェクト
	public GameObject mHeadCoachSkillEffectBottomEnemy; //監督スキル下エフェクト
	public GameObject mShootButtonR; //シュートボタン
	public GameObject mShootButtonL; //シュートボタン
	public GameObject mPressButtonR; //プレスボタン
	public GameObject mPressButtonL; //プレスボタン
	public TacticsButtonController mTacticsButtonController; //戦術ボタン
	public ControlEffectPlateManager mControlEffectPlateManager_myTeam; //操作エフェクトマネージャ(自軍)
	public ControlEffectPlateManager mControlEffectPlateManager_enemy; //操作エフェクトマネージャ(敵軍)
	public DirectionPanel mDirectionPanel; //演出マネージャ
	public GameObject mDefenseGaugeHeader;	//ディフェンスゲージ
	public GameObject mShootButton; //シュートボタン
	public GameObject mPressButton; //プレスボタン
	public GameObject mFastButton; //FAST移動ボタン
	public GameObject mSlowButton; //SLOW移動ボタン
	public GameObject mRsideButton; //右サイド移動ボタン
	public GameObject mLsideButton; //左サイド移動ボタン
	public GameObject mAttributeIcon; //属性アイコン(カードキラー以外)
	public GameObject mHeadCoachSkillButton; //監督スキルボタン
	public Transform mAnchorTop; //上側アンカー
	public Transform mAnchorBottom; //下側アンカー
	public Transform mAnchorPanel; //パネルのアンカー
	public Transform mAnchorNamePanel; //選手名パネルのアンカー

	/// <summary>
	/// Reference layout size; 960 / 640 gives 1.5, matching defaultAspect, so screens no taller
	/// than that ratio keep a manual height of 960.
	/// </summary>
	public int manualWidth = 640;
	public int manualHeight = 960;
	public float defaultAspect = 1.5f;

	/// <summary>
	/// UIRoot on this same GameObject, fetched in Start; Update writes its manualHeight.
	/// </summary>
	private UIRoot uiRoot_;

	private float asp_game;

	/// <summary>
	/// Local y of the first top and bottom belt, captured in Start; every belt offset in
	/// SetBeltAnimation is measured from these.
	/// </summary>
	private float beltTopBaseY;
	private float beltBottomBaseY;

	/// <summary>
	/// Selects which belt pair SetBeltAnimation works on; MAX is not handled by the switch, so the
	/// first overload returns at once for it.
	/// </summary>
	enum BELT_TYPE{
		DEFENCE,
		MY_HCO,
		OP_HCO,
		MAX
	};

	//戦術ボタンのイベント用デリゲート
	public delegate void OnChangeTacticsButton( bool on, int skill_id, int teamSide );
	//戦術ボタンのイベント
	public OnChangeTacticsButton onChangeTacticsButton;

	/// <summary>
	/// Needs at least one entry in each belt array, and the base heights must be read here before
	/// any belt is shifted.
	/// </summary>
	void Start () {
		uiRoot_ = this.GetComponent<UIRoot>();

		beltTopBaseY = mBeltTops[0].transform.localPosition.y;
		beltBottomBaseY = mBeltBottoms[0].transform.localPosition.y;
	}

	void Update(){
		// Ratio of height to width, floored at defaultAspect, so wide screens count as 1.5.
		// Example: a 640 x 1136 screen gives 1.775; when that exceeds asp_game the root height
		// becomes (int)(1.775 * 640) = 1136, so 640 units still span the width; otherwise it stays
		// 960.
		float asp = (float)Screen.height / (float)Screen.width;
		if( asp < defaultAspect ){
			asp = defaultAspect;
		}

		int height = manualHeight;
		if( asp_game < asp ){
			height = (int)(asp * manualWidth);
		}

		// Written only when it differs, so the root is not reassigned every frame.
		if( uiRoot_.manualHeight != height ){
			uiRoot_.manualHeight = height;
		}
	}

	public void Initialize(){
		if( LDBManager.Instance ){
			LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		
			// Passes copies of the AUTO stock list and the stock count list; with no data manager
			// the stock box gets null for both.
			mStockBoxManager.Initialize(
				new System.Collections.Generic.List<LdbGame.Stock>(ldbGame.GetStock(LdbGame.STOCK_CATEGOLY.AUTO)),
				new System.Collections.Generic.List<int>(ldbGame.GetStockCountList())
				);
		}
		else{
			mStockBoxManager.Initialize(null, null);
		}

		// The callback is set before Init, so presses reach OnPressTacticsButton from the start.
		mTacticsButtonController.onPressTacticsButton = OnPressTacticsButton;
		mTacticsButtonController.Init();
		mControlEffectPlateManager_myTeam.Initialize();
		mControlEffectPlateManager_enemy.Initialize();
		mDirectionPanel.Initialize();
	}

	/// <summary>
	/// Variant for the player's side scoring: isMyGoal is always passed as true and the stock
	/// reward data is forwarded; _goalSkillId defaults to -1.
	/// </summary>
	public void StartGoalEffect(int myScore,
								int rivalScore,
								string goalPlayerName,
								int goalPlayerPosition,
								int goalNum,
								LdbGame.Stock stockInfo,
								int stockCount,
								System.Action act = null,
								int _goalSkillId = -1)
	{
		// ゴールスキル用にゴールスキルIDを追加
		mGoalEffectManager.StartAction(myScore,
										rivalScore,
										true,
										goalPlayerName, 
										goalPlayerPosition,
										goalNum,
										stockInfo,
										stockCount,
										act,
										_goalSkillId);
	}

	/// <summary>
	/// Variant where the caller chooses the scoring side through isMyGoal, with no stock reward
	/// data.
	/// </summary>
	public void StartGoalEffect(int myScore,
								int rivalScore,
								string goalPlayerName,
								int goalPlayerPosition,
								int goalNum,
								bool isMyGoal,
								System.Action act = null,
								int _goalSkillId = -1)
	{
		// ゴールスキル用にゴールスキルIDを追加
		mGoalEffectManager.StartAction(myScore,
										rivalScore,
										isMyGoal,
										goalPlayerName, 
										goalPlayerPosition,
										goalNum,
										act,
										_goalSkillId);
	}

	//試合時間の設定
	public void SetTime(int min,int sec)
	{
		mTimePlate.SetTime(min, sec);
	}

	//得点の設定
	public void SetScore(int home, int away)
	{
		mScorePlate.SetScore(home,away);
	}

	//得点（ホーム）の設定
	public void SetScoreHome(int home)
	{
		mScorePlate.SetScoreHome(home);
	}

	//得点（アウェイ）の設定
	public void SetScoreAway(int away)
	{
		mScorePlate.SetScoreAway(away);
	}

	//前半後半の設定
	public void SetHalf(int half)
	{
		mScorePlate.SetHalf(half);
	}

	//クリアタイムエフェクト操作
	public void SetDefenseBreakEffect(bool on)
	{
		// Sync first, then stack, then show: the time sync reads a belt that is already running,
		// and the stacking pass is told the new state through on because SetActive has not run
		// yet.
		if (on){
			SetBeltAnimation(BELT_TYPE.DEFENCE);
		}

		SetBeltAnimation(BELT_TYPE.DEFENCE, on);

		mDefenseBreakEffectTop.SetActive(on);
		mDefenseBreakEffectBottom.SetActive(on);
	}

	//監督スキルエフェクト操作
	public void SetHeadCoachSkillEffect(bool on)
	{
		// Same order as SetDefenseBreakEffect, for the player's head coach belt.
		if (on){
			SetBeltAnimation(BELT_TYPE.MY_HCO);
		}

		SetBeltAnimation(BELT_TYPE.MY_HCO, on);

		mHeadCoachSkillEffectTop.SetActive (on);
		mHeadCoachSkillEffectBottom.SetActive (on);
	}
	//敵監督スキルエフェクト操作
	public void SetHeadCoachSkillEffectEnemy(bool on)
	{
		if (on){
			SetBeltAnimation(BELT_TYPE.OP_HCO);
		}

		SetBeltAnimation(BELT_TYPE.OP_HCO, on);

		mHeadCoachSkillEffectTopEnemy.SetActive (on);
		mHeadCoachSkillEffectBottomEnemy.SetActive (on);
	}

	/// -------------------------------------------
	/// \brief 時計回りにテロップを移動させたときの合流アニメーション設定
	/// -------------------------------------------
	private void SetBeltAnimation(BELT_TYPE type)
    {
		GameObject top = null;
		GameObject btm = null;

		GameObject shift_top = null;
		GameObject shift_btm = null;

		switch (type) {
		case BELT_TYPE.DEFENCE:
			shift_top = mDefenseBreakEffectTop;
			shift_btm = mDefenseBreakEffectBottom;
			break;
		case BELT_TYPE.MY_HCO:
			shift_top = mHeadCoachSkillEffectTop;
			shift_btm = mHeadCoachSkillEffectBottom;
			break;
		case BELT_TYPE.OP_HCO:
			shift_top = mHeadCoachSkillEffectTopEnemy;
			shift_btm = mHeadCoachSkillEffectBottomEnemy;
			break;
		default:
			return;
		}

		if(shift_top == null || shift_btm == null){
			return;
		}

		// Picks the first running pair in defence, my-team, enemy order; if none is running, top
		// stays null and the method returns without syncing.
		if (mDefenseBreakEffectTop.activeSelf || mDefenseBreakEffectBottom.activeSelf) {
			top = mDefenseBreakEffectTop;
			btm = mDefenseBreakEffectBottom;
		}else if (mHeadCoachSkillEffectTop.activeSelf || mHeadCoachSkillEffectBottom.activeSelf) {
			top = mHeadCoachSkillEffectTop;
			btm = mHeadCoachSkillEffectBottom;
		}else if (mHeadCoachSkillEffectTopEnemy.activeSelf || mHeadCoachSkillEffectBottomEnemy.activeSelf) {
			top = mHeadCoachSkillEffectTopEnemy;
			btm = mHeadCoachSkillEffectBottomEnemy;
		}

		if(top == null || btm == null){
			return;
		}

		Animation top_anim = top.GetComponent<Animation>();
		Animation shift_top_anim = shift_top.GetComponent<Animation>();

		Animation btm_anim = btm.GetComponent<Animation>();
		Animation shift_btm_anim = shift_btm.GetComponent<Animation>();
		
		// Copies the current playback time of BeltScrollTop and BeltScrollBottom onto the pair
		// being shown so both scroll in step; each belt object needs an Animation with those clip
		// names.
		float time = top_anim ["BeltScrollTop"].time;
		shift_top_anim ["BeltScrollTop"].time = time;
		
		float time2 = btm_anim ["BeltScrollBottom"].time;
		shift_btm_anim ["BeltScrollBottom"].time = time2;

    }

    /// -------------------------------------------
	/// \brief 	ベルトのy座標を移動させる
	/// -------------------------------------------
	private void SetBeltAnimation(BELT_TYPE type, bool on){

		// shift counts the belts stacked above: each running belt in the order defence, my-team,
		// enemy adds shift_base, and the next running belt is moved up (top) or down (bottom) by
		// that amount from the base y. For its own type the on argument stands in for activeSelf.
		// Example: defence running, my-team off and the enemy coach turning on gives shift 26 at
		// the enemy check, so belt entry 2 goes to beltTopBaseY - 26 and beltBottomBaseY + 26.
		int shift = 0;

		//ベルト1本分のずらし幅
		int shift_base = 26;
		//ディフェンスブレイク
		if (type == BELT_TYPE.DEFENCE) {
			if(on){
				shift += shift_base;
			}
		} else if (mDefenseBreakEffectTop.activeSelf || mDefenseBreakEffectBottom.activeSelf) {
			shift += shift_base;
		}
		// Belts that are off are not moved, so they keep their last position until shown again.
		if(type == BELT_TYPE.MY_HCO){
			if(on){
				mBeltTops[1].transform.localPosition = new Vector3(0, (beltTopBaseY - shift), 0);
				mBeltBottoms[1].transform.localPosition = new Vector3(0, (beltBottomBaseY + shift), 0);

				shift += shift_base;
			}
		}else if (mHeadCoachSkillEffectTop.activeSelf || mHeadCoachSkillEffectBottom.activeSelf) {

			mBeltTops[1].transform.localPosition = new Vector3(0, (beltTopBaseY - shift), 0);
			mBeltBottoms[1].transform.localPosition = new Vector3(0, (beltBottomBaseY + shift), 0);
			
			shift += shift_base;
		}
		if(type == BELT_TYPE.OP_HCO){
			if(on){
				mBeltTops[2].transform.localPosition = new Vector3(0, (beltTopBaseY - shift), 0);
				mBeltBottoms[2].transform.localPosition = new Vector3(0, (beltBottomBaseY + shift), 0);

				shift += shift_base;
			}
		}else if (mHeadCoachSkillEffectTopEnemy.activeSelf || mHeadCoachSkillEffectBottomEnemy.activeSelf) {

			mBeltTops[2].transform.localPosition = new Vector3(0, (beltTopBaseY - shift), 0);
			mBeltBottoms[2].transform.localPosition = new Vector3(0, (beltBottomBaseY + shift), 0);

			shift += shift_base;
		}
	}

	/// <summary>
	/// Moves the whole header subtree to the given layer; each Set...Layer method below does the
	/// same for its own control.
	/// </summary>
	public void SetDefenseGaugeLayer(int layer)	//iOs用処理
	{
		changeLayersRecursively(mDefenseGaugeHeader.transform, layer);
	}

	//シュートボタン設定(iOs用)
	public void SetShootButtonLayer(int layer)
	{
		changeLayersRecursively(mShootButton.transform, layer);
	}
	//プレスボタン設定(iOs用)
	public void SetPressButtonLayer(int layer)
	{
		changeLayersRecursively(mPressButton.transform, layer);
	}
	//FAST移動ボタン設定(iOs用)
	public void SetFastButtonLayer(int layer)
	{
		changeLayersRecursively(mFastButton.transform, layer);
	}

	//SLOW移動ボタン設定(iOs用)
	public void SetSlowButtonLayer(int layer)
	{
		changeLayersRecursively(mSlowButton.transform, layer);
	}

	//右サイド移動ボタン設定(iOs用)
	public void SetRsideButtonLayer(int layer)
	{
		changeLayersRecursively(mRsideButton.transform, layer);
	}
	//左サイド移動ボタン設定(iOs用)
	public void SetLsideButtonLayer(int layer)
	{
		changeLayersRecursively(mLsideButton.transform, layer);
	}

	//属性アイコン設定(iOs用)
	public void SetAttributeIconLayer(int layer)
	{
		changeLayersRecursively(mAttributeIcon.transform, layer);
	}

	//監督スキルボタン設定(iOs用)
	public void SetHCOSkillButtonLayer(int layer)
	{
		changeLayersRecursively(mHeadCoachSkillButton.transform, layer);
	}

	//指定された対象のレイヤーを切り替える(子要素に対しても適応(再帰的に呼ぶ))
	private void changeLayersRecursively(Transform trans, int layer)
	{
		// Sets this node first, then recurses into each direct child, so every descendant ends up
		// on layer.
		trans.gameObject.layer = layer;
		
		foreach(Transform child in trans)
		{
			changeLayersRecursively(child, layer);
		}
	}

	//タップによるシュート等の移動制限操作
	public void EnableShootButton(bool enable)
	{
		// Only the collider is switched; the button itself stays visible.
		mShootButton.GetComponent<BoxCollider>().enabled = enable;
	}

	//タッププレスによる移動制限操作
	public void EnablePressButton(bool enable)
	{
		mPressButton.GetComponent<BoxCollider>().enabled = enable;
	}

	//監督スキルボタンの押下制限操作
	public void EnableHCOSkillButton(bool enable)
	{
		mHeadCoachSkillButton.GetComponent<BoxCollider>().enabled = enable;
	}

	/// <summary>
	/// 0 picks the left-hand shoot and press buttons, any other value the right-hand ones.
	/// mShootButton and mPressButton are repointed to the visible pair, so enable and layer calls
	/// made after this act on it. Requires LDBManager.Instance to be present.
	/// </summary>
	public void SetDominantHand(int dominant){

		if (0 == dominant) {
			mShootButtonR.SetActive(false);
			mShootButtonL.SetActive(true);
			mPressButtonR.SetActive(false);
			mPressButtonL.SetActive(true);
			mShootButton = mShootButtonL;
			mPressButton = mPressButtonL;
		} else {
			mShootButtonR.SetActive(true);
			mShootButtonL.SetActive(false);
			mPressButtonR.SetActive(true);
			mPressButtonL.SetActive(false);
			mShootButton = mShootButtonR;
			mPressButton = mPressButtonR;
		}

		//ゲームモードによる操作制限
		LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();

		// In REPRESENT, ARENA and FRIEND_EVENT modes the native plugin's shoot button and the
		// shoot, press and head coach buttons are switched off, and a child named DisableSymbol is
		// shown on shoot and press where one exists; other modes switch all back on and hide
		// DisableSymbol on all three.
		if( ldbGame.game_mode == LdbGame.GameMode.REPRESENT
			|| ldbGame.game_mode == LdbGame.GameMode.ARENA
			|| ldbGame.game_mode == LdbGame.GameMode.FRIEND_EVENT) {
			NativeMatchPlugin.Plugin_EnableShootButton(false);
			mShootButton.GetComponent<SwitchableButton>().isEnabled = false;
			mPressButton.GetComponent<SwitchableButton>().isEnabled = false;
			mHeadCoachSkillButton.GetComponent<SwitchableButton>().isEnabled = false;

			//子に無効表示用の img が指定されていれば表示する
			Transform on_symbol;

			on_symbol = mShootButton.transform.Find("DisableSymbol");
			if( on_symbol != null )
				on_symbol.gameObject.SetActive(true);
			
			on_symbol = mPressButton.transform.Find("DisableSymbol");
			if( on_symbol != null )
				on_symbol.gameObject.SetActive(true);
		} 
		else {
			NativeMatchPlugin.Plugin_EnableShootButton(true);
			mShootButton.GetComponent<SwitchableButton>().isEnabled = true;
			mPressButton.GetComponent<SwitchableButton>().isEnabled = true;
			mHeadCoachSkillButton.GetComponent<SwitchableButton>().isEnabled = true;
			

			//子に無効表示用の img が指定されていれば非表示にする
			Transform on_symbol;

			//オブジェクトが子にある場合は、表示を制御する
			on_symbol = mShootButton.transform.Find("DisableSymbol");
			if( on_symbol != null )
				on_symbol.gameObject.SetActive(false);
			
			on_symbol = mPressButton.transform.Find("DisableSymbol");
			if( on_symbol != null )
				on_symbol.gameObject.SetActive(false);
			
			on_symbol = mHeadCoachSkillButton.transform.Find("DisableSymbol");
			if( on_symbol != null )
				on_symbol.gameObject.SetActive(false);
		}
	}

	//戦術ボタン押下時処理
	private void OnPressTacticsButton(bool on, int skill_id){

		//戦術ボタン押下してたら
		if(on){
			//コントロール演出開始
			mControlEffectPlateManager_myTeam.StartAnimation(skill_id, LANTEBEX.TEAM_SIDE.HOME);
			//戦術ボタン方向演出開始
			mDirectionPanel.SetDirectionMyTeam(skill_id);
			// Plain assignment, so a single OnEffectTimeFinish handler is kept however often
			// tactics are pressed.
			mDirectionPanel.onEffectTimeFinish = OnEffectTimeFinish;
		}else
		{
			//コントロール演出終了
			mControlEffectPlateManager_myTeam.StartAnimation(-1, LANTEBEX.TEAM_SIDE.HOME);
			//戦術ボタン方向演出終了
			mDirectionPanel.ClearDirectionMyTeam();
		}

		// Raised on every press and release; the side is HOME here and AWAY from
		// InvokeEnemyTactics.
		onChangeTacticsButton( on, skill_id, (int)LANTEBEX.TEAM_SIDE.HOME );
	}

	/// <summary>
	/// Runs when the direction panel's effect time ends: plays the tactics sound if a SoundManager
	/// exists, then clears the player's plate and direction just as a release would.
	/// </summary>
	private void OnEffectTimeFinish(){
		if(SoundManager.Instance){
			SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonTactics);
		}
		mControlEffectPlateManager_myTeam.StartAnimation(-1, LANTEBEX.TEAM_SIDE.HOME);
		mDirectionPanel.ClearDirectionMyTeam();
	}

	//敵戦術発動
	public void InvokeEnemyTactics(bool on, int skill_id){

		//戦術ボタン押下してたら
		if(on){
			//コントロール演出開始
			mControlEffectPlateManager_enemy.StartAnimation(skill_id, LANTEBEX.TEAM_SIDE.AWAY);
			//戦術ボタン方向演出開始
			mDirectionPanel.SetDirectionEnemy(skill_id);
			mDirectionPanel.onEffectTimeFinish = OnEffectTimeFinish;
		}else
		{
			//コントロール演出終了
			mControlEffectPlateManager_enemy.StartAnimation(-1, LANTEBEX.TEAM_SIDE.AWAY);
			//戦術ボタン方向演出終了
			mDirectionPanel.ClearDirectionEnemy();
		}

		onChangeTacticsButton( on, skill_id, (int)LANTEBEX.TEAM_SIDE.AWAY );
	}

	//ゲーム進行状態のイベントを伝達
	public override void SendOperation(UICommon.E_OPERATION operation)
	{
		// BroadcastMessage reaches GetUiOperation on the receiver and all its children;
		// DontRequireReceiver avoids an error when none implements it, and with no receiver set
		// nothing is sent.
		if( null != mGoUiMessageReceiver ){
			mGoUiMessageReceiver.BroadcastMessage("GetUiOperation", operation, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void DecideRetry(bool retry)
	{
		// true sends RETRY_GAME and false sends RESULT through ChangeSceneTo; mGoUiMessageReceiver
		// must be set before this is called.
		if( retry ){
			mGoUiMessageReceiver.BroadcastMessage("ChangeSceneTo", UICommon.E_SCENE_TO.RETRY_GAME, SendMessageOptions.DontRequireReceiver);
		}else{
			mGoUiMessageReceiver.BroadcastMessage("ChangeSceneTo", UICommon.E_SCENE_TO.RESULT, SendMessageOptions.DontRequireReceiver);
		}
	}

	//ゴールエフェクト終了
	public void FinishGoalEffect()
	{
		// Tells listeners to resume play once the goal effect is over.
		SendOperation(UICommon.E_OPERATION.GAME_RESUME);
	}

	//アシストエフェクト生成
	public void CreateAsshoEffect(LdbGame.Stock stockInfo, int stock_count, ResultEffect.OnFinished _delegate = null){
		mResultEffectManager.CreateAsshoEffect(stockInfo, stock_count, _delegate);
	}

	/// <summary>
	/// Same assist effect, created without stock data.
	/// </summary>
	public void CreateAsshoEffect(ResultEffect.OnFinished _delegate = null){
		mResultEffectManager.CreateAsshoEffect(_delegate);
	}

	//勝利エフェクト生成
	public void CreateWinEffect(ResultEffect.OnFinished _delegate = null){
		mResultEffectManager.CreateWinEffect(_delegate);
	}

	//引き分けエフェクト生成
	public void CreateDrawEffect(ResultEffect.OnFinished _delegate = null){
		mResultEffectManager.CreateDrawEffect(_delegate);
	}

	//敗北エフェクト生成
	public void CreateLoseEffect(ResultEffect.OnFinished _delegate = null){
		mResultEffectManager.CreateLoseEffect(_delegate);
	}

	//やり直し確認ポップアップ生成
	public void CreateRetryPopup(RetryPopupManager.OnFinished _delegate = null, int retryCount = 0){
		mResultEffectManager.CreateRetryPopup(_delegate, retryCount);
	}

	//リタイア確認ポップアップ生成
	public void CreateRetirePopup(GameObject target, string yesFunctionName, string noFunctionName){
		mRetirePopupManager.CreateRetirePopup(target, yesFunctionName, noFunctionName);
	}

	/// <summary>
	/// The label's active state comes straight from _hideLabel, so true shows it; the background is
	/// reset to a white tint and shown, and pressability follows _enableButton.
	/// </summary>
	public void ShowHeadCoachButton(bool _hideLabel, bool _enableButton)
	{
		//ラベル表示設定
		mHeadCoachSkillButton.transform.Find("HeadCoachLabel").gameObject.SetActive(_hideLabel);
		mHeadCoachSkillButton.transform.Find("Background").gameObject.GetComponent<UISprite>().color = Color.white;
		mHeadCoachSkillButton.transform.Find("Background").gameObject.SetActive(true);

		//押下可否の設定
		mHeadCoachSkillButton.GetComponent<SwitchableButton>().isEnabled = _enableButton;
	}

	//試合結果パネルに選手名設定
	public void ShowPlayer(LANTEBEX.TEAM_SIDE side, string goal_name, int goal_position, int goal_num, int goal_bonus_score, string assist_name, int assist_position, int assist_num, int assist_bonus_score)
	{
		// Passes goal and assist details with their bonus scores on to the goal effect manager.
		mGoalEffectManager.ShowPlayer(side,
									  goal_name,
									  goal_position,
									  goal_num,
									  goal_bonus_score,
									  assist_name,
									  assist_position,
									  assist_num,
									  assist_bonus_score);
	}
}
