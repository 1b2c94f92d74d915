/*
 * Renders 3D player, figure and event models into NGUI textures. Each model sits at its own x
 * offset in world space, and a camera under it draws into a new RenderTexture. That texture goes
 * onto a UITexture object that callers keep as a handle. modelTable links each handle to its
 * model, and the play, pose, texture and query methods all find the model through that handle.
 * Event models from an asset bundle are built by a coroutine: the caller gets a placeholder handle
 * at once, and eventModelTable links it to the real handle when loading ends, with
 * eventModelTableR as the reverse link. Static helpers classify player master IDs by position code
 * or fixed ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class ModelManager : MonoBehaviour
{
	/// <summary>
	/// Set by Awake and returned by Instance. It stays null until some instance has woken, and a
	/// later Awake replaces it.
	/// </summary>
	private static ModelManager instance;

	//GameModeで使用するプレイヤー固定ID
	public const int EX_MISANGA_MASTAR_ID = 201000;
	public const int ARENA_SKILL_LEARNING_COACH_3_MASTAR_ID		= 89000;
	public const int ARENA_SKILL_LEARNING_COACH_2_MASTAR_ID		= 89001;
	public const int ARENA_SKILL_LEARNING_COACH_S_MASTAR_ID		= 89002;
	public const int ARENA_SKILL_LEARNING_COACH_1_MASTAR_ID		= 89003;
	public const int ARENA_SKILL_LEARNING_COACH_U1_MASTAR_ID	= 89004;
	/// <summary>
	/// Pixel width and height of the RenderTexture made by CreateModel, and CreateModel2's default
	/// size. Event models pass 512 instead.
	/// </summary>
	private const int TEXTURE_SIZE = 256;

	// 選手の属性 (PlayerMasterAsset.attribute: パワー, スピード, テクニック)
	public enum E_ATTRIBUTE { ATTACK, DIFENCE, NORMAL }
	public enum E_AWARD_TYPE { LOUNGE_GACHA_TICKET6 = (int)LdbUser.ItemId.LOUNGE_MAX_TICKET }


	/// <summary>
	/// Added under the caller's parent for every model. It must carry a UITexture, which receives
	/// the model's RenderTexture.
	/// </summary>
	public GameObject modelTexturePrefab;
	public GameObject playerPrefab;
	public GameObject playerFigurePrefab;
	public GameObject sponsorFigurePrefab;
	public GameObject coachFigurePrefab;
	/// <summary>
	/// Container for event models. Both creation paths read its ModelController.go_model_root and
	/// its child Camera, so the prefab needs both.
	/// </summary>
	public GameObject eventModelPrefab;
	public GameObject exFigurePrefab;

	//レア度テクスチャ
	public Texture2D[] pedestalTopTextures;
	/// <summary>
	/// Parallel with pedestalTopTextures. Both are indexed by rarity minus one in
	/// ChangePedestalTexture.
	/// </summary>
	public Texture2D[] pedestalSideTextures;

	// スプライト用：プレイヤーの足元にモデルを並べて置いていくことで
	// 複数のモデルが描かれたひとつのRenderTextureを作れる
	private Dictionary<GameObject, GameObject> modelTable = new Dictionary<GameObject, GameObject>();
	/// <summary>
	/// Maps a handle returned by the asynchronous CreateEventModel to the UITexture object made
	/// when the download ends. The value stays null while the bundle is still loading.
	/// </summary>
	private Dictionary<GameObject, GameObject> eventModelTable = new Dictionary<GameObject, GameObject>();
	/// <summary>
	/// Reverse of eventModelTable, keyed by the UITexture object. DeleteModel uses it to drop both
	/// links when it reaches that object.
	/// </summary>
	private Dictionary<GameObject, GameObject> eventModelTableR = new Dictionary<GameObject, GameObject>();

	//OFFSET
	private const float OFFSET = 10f;

	/// <summary>
	/// Holds only the camera of the most recently created model, so ShowCamera affects that one and
	/// no earlier model.
	/// </summary>
	private Camera modelCamera;

	/// <summary>
	/// Starts empty, so GetExModelInfo returns null and IsExModelPlayer returns false until
	/// ResponseApplStart fills it.
	/// </summary>
	public ExModelInfo[] exModelInfos = new ExModelInfo[]{};

	/// <summary>
	/// One entry of the table filled by ResponseApplStart. CreateModel uses ex_model_id to choose
	/// the separate body asset.
	/// </summary>
	public class ExModelInfo{
		public int	player_master_id;
		public int	ex_model_id;
		public int	suit_tex_id;
		public int	pants_tex_id;
		public int	shoes_tex_id;
		public int	sox_tex_id;
	}

	public static ModelManager Instance {
		get {
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}
	
	//指定モデルを生成して指定格納場所に登録し、モデルテクスチャー(GO)を返す
	public GameObject CreateEventModel(GameObject parent, Vector3 pos, Vector3 scale, GameObject event_model)
	{
		GameObject model_texture_prefab = null;
		// The container instantiated here is passed to CreateModel2 as the model itself. The
		// result is registered only in modelTable, so eventModelTable plays no part for this
		// overload.
		GameObject mpf = Instantiate(eventModelPrefab);
		if(null != mpf){
			GameObject model = Instantiate(event_model);
			ModelController mc = mpf.GetComponent<ModelController>();
			model.transform.parent = mc.go_model_root.transform;
			UI_PDP_Utils.ChangeLayersRecursively (model.transform, "UI_3D");
			// Event models render at 512 pixels rather than TEXTURE_SIZE.
			model_texture_prefab = CreateModel2(mpf, parent, pos, scale, 512);
		}
		return model_texture_prefab;
	}

	//指定モデルをDLして生成して指定格納場所に登録し、モデルテクスチャー(GO)を返す
	public GameObject CreateEventModel(GameObject parent, Vector3 pos, Vector3 scale, string model_name, int ab_version)
	{
		// The container itself is returned at once as the handle. Its null entry in
		// eventModelTable marks it as loading until the coroutine stores the real UITexture
		// object.
		GameObject model_texture_prefab = Instantiate(eventModelPrefab);
		if(null != model_texture_prefab){
			eventModelTable.Add(model_texture_prefab,null);
			StartCoroutine(DownloadAndCreateEventModel(model_texture_prefab, parent, pos, scale, model_name, ab_version));
		}
		return model_texture_prefab;
	}

	/// <summary>
	/// Checks once per frame until the bundle reports loaded, then builds the model under the
	/// container and renders it through CreateModel2. It then unloads the bundle and either links
	/// the result to the handle or discards it.
	/// </summary>
	private IEnumerator DownloadAndCreateEventModel(
		GameObject							container_prefab,
		GameObject							parent,
		Vector3								pos,
		Vector3								scale,
		string								model_name,
		int									ab_version
		){
		LoadABEventModel.Instance.LoadAB(ab_version);
		while (!LoadABEventModel.Instance.IsLoaded) {
			yield return null;
		}		
		GameObject event_model = Instantiate(LoadABEventModel.Instance.GetModel(model_name));
		ModelController mc = container_prefab.GetComponent<ModelController>();
		event_model.transform.parent = mc.go_model_root.transform;
		UI_PDP_Utils.ChangeLayersRecursively (event_model.transform, "UI_3D");
		GameObject container = CreateModel2(container_prefab, parent, pos, scale, 512);
		LoadABEventModel.Instance.UnloadAB();
		// The handle may have been deleted while the download was running, by DeleteModel or by
		// DeleteAllModel. In that case the container is deleted again instead of being linked.
		if(eventModelTable.ContainsKey(container_prefab)){
			eventModelTable[container_prefab] = container;
			// The reverse link lets DeleteModel, when called with the UITexture object, remove the
			// handle's entry as well.
			eventModelTableR.Add(container,container_prefab);
		}
		else{
			// DeleteModel destroys the container model and frees its texture but leaves the
			// UITexture object alone. Destroy(container) removes that object too.
			DeleteModel(container);
			Destroy(container);
		}
	}

	//装備なしのモデルを指定位置に生成
	public GameObject CreatePlayer(GameObject parent, Vector3 pos, Vector3 scale)
	{
		GameObject model_texture_prefab = CreateModel(playerPrefab, parent, pos, scale);
		// Frame 0 of P_IDLE_XF gives the bare model a still idle pose straight after creation.
		SetPose(model_texture_prefab, "P_IDLE_XF", 0);

		return model_texture_prefab;
	}

	//フィギュアモデルを指定位置に生成
	public GameObject CreatePlayerFigure(GameObject parent, Vector3 pos, Vector3 scale, int playerMasterId = -1)
	{
		GameObject model_texture_prefab = null;
		GameObject prefab = GetFigurePrefab( playerMasterId );
		model_texture_prefab = CreateModel(prefab, parent, pos, scale, GetExModelInfo(playerMasterId));

		return model_texture_prefab;
	}
	//フィギュアモデルを指定位置に生成
	//足元の土台なし（ガシャ結果演出の指定用）
	public GameObject CreatePlayerFigure_WithOutBase(GameObject parent, Vector3 pos, Vector3 scale, int playerMasterId = -1)
	{
		GameObject model_texture_prefab = null;
		GameObject prefab = GetFigurePrefab( playerMasterId );
		// For ordinary players GetExModelInfo returns null, so CreateModel attaches no separate
		// body.
		model_texture_prefab = CreateModel(prefab, parent, pos, scale, GetExModelInfo(playerMasterId));

		// The pedestal is switched off on the model registered for this handle. The handle itself
		// is only the UITexture object.
		if (model_texture_prefab != null && modelTable.ContainsKey(model_texture_prefab)) {
			ModelController controller = modelTable[model_texture_prefab].GetComponent<ModelController>();
			if (null != controller)
				controller.ShowFigurePedestal(false);
		}

		return model_texture_prefab;
	}

	/// <summary>
	/// Negative IDs, including the default -1, always get playerFigurePrefab. The checks run in
	/// order, so an ID listed in exModelInfos gets exFigurePrefab whatever its position. Position 4
	/// gets coachFigurePrefab; positions 5, 6 and 7 share sponsorFigurePrefab. Any other ID falls
	/// back to playerFigurePrefab.
	/// </summary>
	private GameObject GetFigurePrefab(int playerMasterId = -1){
		GameObject prefab = playerFigurePrefab;
		if( 0 <= playerMasterId && IsExModelPlayer(playerMasterId)){
			prefab = exFigurePrefab;
		}else if( 0 <= playerMasterId && IsSponsor(playerMasterId) ){
			prefab = sponsorFigurePrefab;
		}else if( 0 <= playerMasterId && IsCoach(playerMasterId) ){
			prefab = coachFigurePrefab;
		}else if( 0 <= playerMasterId && IsHeadCoach(playerMasterId) ){
			prefab = sponsorFigurePrefab;
		}else if( 0 <= playerMasterId && IsCoachForHeadCoach(playerMasterId) ){
			prefab = sponsorFigurePrefab;
		}
		return prefab;
	}

	//指定モデルを生成して指定格納場所に登録し、モデルテクスチャー(GO)を返す
	private GameObject CreateModel(GameObject prefab, GameObject parent, Vector3 pos, Vector3 scale, ExModelInfo exmodel_info = null)
	{
		// This NGUI child of the caller's parent becomes the handle that every other public method
		// takes.
		GameObject model_texture_prefab = NGUITools.AddChild(parent, modelTexturePrefab);
		model_texture_prefab.transform.localPosition = pos;
		model_texture_prefab.transform.localScale = scale;

		GameObject model_prefab = Instantiate( prefab );
		// Count is read before the Add below, so models go to x = 0, 10, 20… For example, with two
		// models already registered, the new one goes to x = 20. This keeps each model out of the
		// other cameras' view.
		model_prefab.transform.localPosition = new Vector3(modelTable.Keys.Count * OFFSET, 0f, 0f);
		if(null != exmodel_info ){
			// The body asset name is "body_" plus the ID padded to five digits, so ex_model_id 42
			// loads "body_00042". A missing asset leaves the standard figure unchanged.
			GameObject exbody_prefab = LoadABBodyModel.Instance.GetObject(string.Format("body_{0}",exmodel_info.ex_model_id.ToString("D5"))) as GameObject;
			if(null != exbody_prefab ){
				ModelController mc = model_prefab.GetComponent<ModelController>();
				if(null != mc && null != mc.go_player_root){
					GameObject exmodel_prefab = NGUITools.AddChild(mc.go_player_root, exbody_prefab);
					UI_PDP_Utils.ChangeLayersRecursively (exmodel_prefab.transform, "UI_3D");
					// Bone lookups for this model then use the new body's skeleton rather than the
					// prefab's own.
					mc.tr_bone_root = exmodel_prefab.transform.Find("Player_bone");
					ModelTexChanger tc = model_prefab.GetComponent<ModelTexChanger>();
					if(null != tc && null != mc.tr_bone_root){
						// head_root is aimed at the Head bone of the new body. GetHeadRootObject
						// later returns it.
						Transform tr = mc.tr_bone_root.Find("Bip_NeutralPose/Bip/Spine_NeutralPose/Spine/Spine1_NeutralPose/Spine1/Head_NeutralPose/Head");
						tc.head_root = tr.gameObject;
					}

					// Arrowデータが出力されていれば消して良い
					Transform arrowTransform = exmodel_prefab.transform.Find("arrow_ball");
					if( null != arrowTransform)
					{
						arrowTransform.gameObject.SetActive(false);
					}
				}
			}
		}

		// Each model gets its own texture with a 16-bit depth buffer. ReleaseModelTexture frees it
		// when the model is deleted.
		RenderTexture tex = new RenderTexture(TEXTURE_SIZE, TEXTURE_SIZE, 16, RenderTextureFormat.ARGB32);
		tex.Create();
		// modelCamera is overwritten on each creation, which is why ShowCamera reaches only the
		// latest model.
		modelCamera = model_prefab.GetComponentInChildren<Camera>();
		modelCamera.targetTexture = tex;
		modelCamera.rect = new Rect(0f, 0f, 1.5f, 1f);  // ゴールポストが入る場合があるので少しデフォルトから調整
		model_texture_prefab.GetComponent<UITexture>().mainTexture = tex;

		modelTable.Add(model_texture_prefab, model_prefab);

		return model_texture_prefab;
	}

	//指定モデルを生成して指定格納場所に登録し、モデルテクスチャー(GO)を返す
	private GameObject CreateModel2(GameObject model, GameObject parent, Vector3 pos, Vector3 scale, int texture_size = TEXTURE_SIZE)
	{
		GameObject model_texture_prefab = NGUITools.AddChild(parent, modelTexturePrefab);
		model_texture_prefab.transform.localPosition = pos;
		model_texture_prefab.transform.localScale = scale;

		// The caller's object is used as it is, not copied. After this it is owned here, and
		// DeleteModel destroys it.
		GameObject model_prefab = model;
		model_prefab.transform.localPosition = new Vector3(modelTable.Keys.Count * OFFSET, 0f, 0f);

		RenderTexture tex = new RenderTexture(texture_size, texture_size, 16, RenderTextureFormat.ARGB32);
		tex.Create();
		modelCamera = model_prefab.GetComponentInChildren<Camera>();
		modelCamera.targetTexture = tex;
		modelCamera.rect = new Rect(0f, 0f, 1.5f, 1f);  // ゴールポストが入る場合があるので少しデフォルトから調整
		model_texture_prefab.GetComponent<UITexture>().mainTexture = tex;

		modelTable.Add(model_texture_prefab, model_prefab);

		return model_texture_prefab;
	}

	// 削除したら隙間を詰める
	public void DeleteModel(GameObject modelTexture)
	{
		// A null handle is ignored.
		if(null == modelTexture){
			return;
		}
		if(eventModelTable.ContainsKey(modelTexture)){
			// A null value means the download is still running. Removing the key makes the
			// coroutine destroy its result instead of linking it.
			if(null == eventModelTable[modelTexture]){
				eventModelTable.Remove(modelTexture);
			}else{
				// Recursing with the linked UITexture object reaches the modelTable branch, where
				// the model for that object, which is this handle's container, is destroyed.
				DeleteModel(eventModelTable[modelTexture]);
			}
		}
		else if(modelTable.ContainsKey(modelTexture)){
			if(eventModelTableR.ContainsKey(modelTexture)){
				eventModelTable.Remove(eventModelTableR[modelTexture]);
				eventModelTableR.Remove(modelTexture);
			}
			// 削除して隙間を詰める
			foreach (GameObject go in modelTable.Values) {
				if( null != go && null != modelTable[modelTexture]){
					if (go.transform.localPosition.x > modelTable[modelTexture].transform.localPosition.x){
						Vector3 vec = go.transform.localPosition;
						vec.x -= OFFSET;
						go.transform.localPosition = vec;
					}
				}
			}
			if(null != modelTable[modelTexture]){
				// The RenderTexture is freed before the model is destroyed. The modelTexture
				// object is not destroyed here and stays with the caller.
				ReleaseModelTexture(modelTable[modelTexture]);
				Destroy(modelTable[modelTexture]);
			}
			modelTable.Remove(modelTexture);
		}
	}

	public void DeleteAllModel()
	{
		// Destroys every model and its texture but none of the UITexture handles. Clearing
		// eventModelTable makes any download still running discard its result.
		foreach (GameObject go in modelTable.Values) {
			if( null != go ){
				ReleaseModelTexture(go);
				Destroy(go);
			}
		}
		modelTable.Clear();
		eventModelTable.Clear();
		eventModelTableR.Clear();
	}

	private void ReleaseModelTexture(GameObject model)
	{
		if(null == model){
			return;
		}
		// The true argument also finds a camera on an inactive object, so a hidden model still
		// frees its texture.
		Camera cam = model.GetComponentInChildren<Camera>(true);
		if(null != cam && null != cam.targetTexture){
			RenderTexture tex = cam.targetTexture;
			// The camera is detached before Release, so it no longer points at the freed texture.
			cam.targetTexture = null;
			tex.Release();
			Destroy(tex);
		}
	}

	// プレビューによって指示されたアニメーションを再生する
	public void PlayAnimation(GameObject modelTexture, string animName, WrapMode wrapMode)
	{
		// A linked handle forwards to its real UITexture object. While the download is still
		// running, the call has no effect.
		if(eventModelTable.ContainsKey(modelTexture)){
			if(null != eventModelTable[modelTexture]){
				PlayAnimation(eventModelTable[modelTexture], animName, wrapMode);
			}
		}
		else if(modelTable.ContainsKey(modelTexture)){
			modelTable[modelTexture].GetComponent<ModelController>().PlayAnimation(animName, wrapMode);
		}
	}

	// アニメーションパラメータを直接指定する
	public void SetPose(GameObject modelTexture, string animName, int frame)
	{
		if(eventModelTable.ContainsKey(modelTexture)){
			if(null != eventModelTable[modelTexture]){
				SetPose(eventModelTable[modelTexture], animName, frame);
			}
		}
		else if(modelTable.ContainsKey(modelTexture)){
			modelTable[modelTexture].GetComponent<ModelController>().SetPose(animName, frame);
		}
	}

	// 渡されたPlayerMasterIdを使って、ポーズID・ポジションid・レア度から、表示に必要な情報を検索し、割り出し、
	// その情報から 対象プレイヤーに応じたモーションIDを割り出し、セットする。
	// プレイヤーのフィギユアのモーションで呼
	public void SetPlayerFigureMotion(GameObject modelTexture, int playerMasterId, bool rotateAnimation = false)
	{
		if(eventModelTable.ContainsKey(modelTexture)){
			SetPlayerFigureMotion(eventModelTable[modelTexture], playerMasterId, rotateAnimation);
		}
		else if(modelTable.ContainsKey(modelTexture)){
			// フィギュアのモーションセット用に、poseIdを、poseTextureId
			PlayerMasterAsset pMaster = PlayerMasterManager.Instance.Get( playerMasterId );
			if( null != pMaster )
			{
				// pose_id is passed reduced by one, so pose_id 3 reaches ModelController as 2.
				// Unknown IDs leave the model unchanged.
				int poseId = pMaster.pose_id - 1;
				int position = pMaster.position;
				int rarity = UI_PDP_Utils.GetPlayerRarity( playerMasterId );
				int dominant_foot = pMaster.dominant_foot;
				
				modelTable[modelTexture].GetComponent<ModelController>().SetPlayerFigureMotion(poseId, rarity, position, rotateAnimation, dominant_foot );
			}
		}
	}


	public void ChangeTextures(GameObject modelTexture, Texture2D[] _textures)
	{
		if(eventModelTable.ContainsKey(modelTexture)){
			ChangeTextures(eventModelTable[modelTexture], _textures);
		}
		else if(modelTable.ContainsKey(modelTexture)){
			ModelTexChanger tc = modelTable[modelTexture].GetComponent<ModelTexChanger>();
			if(null != tc){
				tc.SetTextures(_textures , -1);
			}
		}
	}

	public void ChangeTexture(GameObject modelTexture, Texture2D _texture)
	{
		if(eventModelTable.ContainsKey(modelTexture)){
			ChangeTexture(eventModelTable[modelTexture], _texture);
		}
		else if(modelTable.ContainsKey(modelTexture)){
			ModelTexChanger tc = modelTable[modelTexture].GetComponent<ModelTexChanger>();
			if(null != tc){
				tc.SetTexture(_texture, -1);
				// After a single texture swap, the material shader is also set to Unlit/Texture.
				tc.SetShader (Shader.Find ("Unlit/Texture"));
			}

		}
	}

	/// <summary>
	/// Returns the head_root that CreateModel sets for separate-body models. It returns null for an
	/// unknown handle or a model without ModelTexChanger.
	/// </summary>
	public GameObject GetHeadRootObject(GameObject modelTexture)
	{
		if(eventModelTable.ContainsKey(modelTexture)){
			return GetHeadRootObject(eventModelTable[modelTexture]);
		}
		else if(modelTable.ContainsKey(modelTexture)){
			ModelTexChanger tc = modelTable[modelTexture].GetComponent<ModelTexChanger>();
			if(null != tc){
				return tc.head_root;
			}
		}
		return null;
	}


	public void ShowCamera(bool _show)
	{
		if(null != modelCamera){
			modelCamera.enabled = _show;
		}
	}

	//スペシャルユーザー用レアリティ土台テクスチャ変更
	public void ChangePedestalTexture(GameObject modelTexture, int playerMasterId)
	{
		PlayerMasterAsset pMaster = PlayerMasterManager.Instance.Get( playerMasterId );
		if( null != pMaster )
		{
			int rarity = UI_PDP_Utils.GetPlayerRarity(playerMasterId);
			// The rarity from UI_PDP_Utils is narrowed to byte for the overload below.
			ChangePedestalTexture(modelTexture, (byte)rarity);
		}
	}
	public void ChangePedestalTexture(GameObject modelTexture, byte rarity)
	{
		// Rarity 0 changes nothing. Rarity 3 picks element 2 from both the top and side arrays.
		if( 1 <= rarity )
		{
			if(eventModelTable.ContainsKey(modelTexture)){
				ChangePedestalTexture(eventModelTable[modelTexture], rarity);
			}
			else if(modelTable.ContainsKey(modelTexture)){
				if(null != pedestalTopTextures && null != pedestalSideTextures)
				{
					Texture2D[] defaultTextures = new Texture2D[2];
					defaultTextures[0] = pedestalTopTextures[(rarity-1)];
					defaultTextures[1] = pedestalSideTextures[(rarity-1)];

					ModelTexChanger tc = modelTable[modelTexture].GetComponent<ModelTexChanger>();
					if(null != tc){
						tc.SetTexturesForPedestal(defaultTextures);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the ModelController's go_model_root for the handle, following an event link first,
	/// or null when the handle is unknown.
	/// </summary>
	public GameObject GetModelRootObject(GameObject modelTexture)
	{
		GameObject model_root = null;
		if(eventModelTable.ContainsKey(modelTexture)){
			model_root = GetModelRootObject(eventModelTable[modelTexture]);
		}
		else if(modelTable.ContainsKey(modelTexture)){
			model_root = modelTable[modelTexture].GetComponent<ModelController>().go_model_root;
		}
		return model_root;
	}

	public static bool IsCoach(int playerMasterId)
	{
		bool flag = false;

		//選手マスターからテーブルデータ取得
		PlayerMasterAsset pAsset = PlayerMasterManager.Instance.Get (playerMasterId);
		if (null != pAsset && 4 == pAsset.position) {//option4 コーチ
			flag = true;
		}

		return flag;
	}

	// このコーチがスキル付与コーチであるかどうか
    public static bool IsSkillAddCoach( int playerMasterId )
    {
        return PlayerMasterManager.Instance.IsSkillInheritanceCoach( playerMasterId );
    }

	public static bool IsSponsor(int playerMasterId)
	{
		bool flag = false;

		//選手マスターからテーブルデータ取得
		PlayerMasterAsset pAsset = PlayerMasterManager.Instance.Get (playerMasterId);
		if (null != pAsset && 5 == pAsset.position)//option5 スポンサー
		{
			flag = true;
		}

		return flag;
	}
	//HCコーチ用モデルIDかどうか
	public static bool IsHeadCoach(int playerMasterId)
	{
		bool flag = false;

		//選手マスターからテーブルデータ取得
		PlayerMasterAsset pAsset = PlayerMasterManager.Instance.Get (playerMasterId);
		if (null != pAsset)//option6 Head Coach
		{
			flag = (6 == pAsset.position );
		}

		return flag;
	}
	//HC配下のコーチ用モデルIDか
	public static bool IsCoachForHeadCoach(int playerMasterId)
	{
		bool flag = false;

		//選手マスターからテーブルデータ取得
		PlayerMasterAsset pAsset = PlayerMasterManager.Instance.Get (playerMasterId);
		if (null != pAsset)
		{
			flag = (7 == pAsset.position );
		}

		return flag;
	}

	public static bool IsLimitBreakCoach(int playerMasterId)
	{
		// True only for a position-4 coach or a position-7 head-coach coach whose master row has
		// limitbreak_num above zero. Unknown IDs give false.
		return ( IsLimitBreakCoachForPlayer(playerMasterId) || IsLimitBreakCoachForHeadCoach(playerMasterId) );
	}

	public static bool IsLimitBreakCoachForPlayer(int playerMasterId)
	{
		bool flag = false;

		//選手マスターからテーブルデータ取得
		PlayerMasterAsset pAsset = PlayerMasterManager.Instance.Get (playerMasterId);
		if (null != pAsset) {
			if( !IsCoach( playerMasterId ) )
				return false;
			
			flag = (0 < pAsset.limitbreak_num);
		}

		return flag;
	}

	//HCリミットブレイクプレイヤーかどうかを返す
	public static bool IsLimitBreakCoachForHeadCoach(int playerMasterId)
	{
		bool flag = false;

		//選手マスターからテーブルデータ取得
		PlayerMasterAsset pAsset = PlayerMasterManager.Instance.Get (playerMasterId);
		if (null != pAsset) {
			if( !IsCoachForHeadCoach( playerMasterId ) )
				return false;

			flag = (0 < pAsset.limitbreak_num);
		}

		return flag;
	}

	public static bool IsMisanga(int playerMasterId)
	{
		bool flag = false;

		//選手マスターからテーブルデータ取得
		PlayerMasterAsset pAsset = PlayerMasterManager.Instance.Get (playerMasterId);
		if( null != pAsset )
		{//option8 Misanga
			flag = ( pAsset.position == 8 );
		}

		return flag;
	}
	
	public static bool IsMisanga( PlayerMasterAsset pma )
	{
		bool flag = false;
		if( null != pma  )
		{
			flag = ( pma.position == 8 );
		}
		
		return flag;
	}

	public static bool IsExMisanga( int playerMasterId )
	{
		// Compares the ID against the fixed constant only, with no master lookup, so it works even
		// for IDs missing from the master.
		return playerMasterId == EX_MISANGA_MASTAR_ID;
	}
	
	public static bool IsExMisanga( PlayerMasterAsset pma )
	{
		return pma.player_id == EX_MISANGA_MASTAR_ID;
	}

	// 渡されたIDが、スキル修得コーチのプレイヤーIDであるかどうか
	public static bool IsArenaSkillCoach( int playerMasterId )
	{
		// True only for the five fixed arena coach IDs, 89000 to 89004. No master data is read.
		return ( playerMasterId == ARENA_SKILL_LEARNING_COACH_3_MASTAR_ID	||
				playerMasterId == ARENA_SKILL_LEARNING_COACH_2_MASTAR_ID	||
				playerMasterId == ARENA_SKILL_LEARNING_COACH_S_MASTAR_ID	||
				playerMasterId == ARENA_SKILL_LEARNING_COACH_1_MASTAR_ID	||
				playerMasterId == ARENA_SKILL_LEARNING_COACH_U1_MASTAR_ID		);
	}

	public static bool IsExModelPlayer(int playerMasterId)
	{
		// Reads exModelInfos through the static instance, so it needs an awoken ModelManager.
		return (null != instance.GetExModelInfo(playerMasterId));
	}
	
	/// <summary>
	/// Linear search that returns the first entry with a matching ID, or null.
	/// </summary>
	public ExModelInfo GetExModelInfo(int playerMasterId)
	{
		ExModelInfo model_info = null;
		foreach(ModelManager.ExModelInfo em_inf in exModelInfos){
			if(em_inf.player_master_id == playerMasterId){
				model_info = em_inf;
				break;
			}
		}
		return model_info;
	}
	/// <summary>
	/// Replaces exModelInfos from the object at j["138"]["00"]. Its entries are keyed "00", "01"…
	/// and each holds fields "00" to "05" in ExModelInfo's field order.
	/// </summary>
	public void ResponseApplStart(JsonData j)
	{
		// Input that is not a JSON object leaves the current table untouched.
		if(j.IsObject){
			try{
				List<ExModelInfo> em_infs = new List<ExModelInfo>();
				// When these keys are missing, an empty list is stored, which clears the table.
				if(((IDictionary)j).Contains("138")
					&& ((IDictionary)j["138"]).Contains("00")
					&& ((IDictionary)j["138"]["00"]).Contains("00")){
				for( int i = 0 ; i < j["138"]["00"].Count ; i++){
						// Keys are the loop index padded to two digits, so i = 3 reads entry "03".
						string key = string.Format("{0:D2}",i);
						ExModelInfo em_inf = new ExModelInfo();
						em_inf.player_master_id		= (int)j["138"]["00"][key]["00"];
						// The first entry with an ID of zero or less ends the list. It and any
						// later entries are dropped.
						if(0 >= em_inf.player_master_id){
							break;
						}
						em_inf.ex_model_id			= (int)j["138"]["00"][key]["01"];
						em_inf.suit_tex_id			= (int)j["138"]["00"][key]["02"];
						em_inf.pants_tex_id			= (int)j["138"]["00"][key]["03"];
						em_inf.shoes_tex_id			= (int)j["138"]["00"][key]["04"];
						em_inf.sox_tex_id			= (int)j["138"]["00"][key]["05"];
						em_infs.Add(em_inf);
					}
				}
				exModelInfos = em_infs.ToArray();
			}catch(System.Exception){
				// Any failure, such as a missing entry key or a value that will not cast to int,
				// leaves the table empty rather than partly filled.
				exModelInfos = new ExModelInfo[]{};
			}
		}
	}
}
