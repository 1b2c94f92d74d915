/*
 * Shows the tutorial's reward players as figures, with rarity particle effects drawn by a separate
 * camera into a render texture shown on effectTex. Awake builds that texture and camera. Start
 * creates one figure for each select_players entry. TouchNextButton marks the first tutorial as
 * done, tears down the camera, the texture and the effects, stops the BGM and changes to
 * ui_pre_game. playerFigureParents, effectPos and effectColor are indexed in step with
 * select_players, so each needs at least as many entries.
 */
using UnityEngine;

public class ui_popup_tutorial_present : SeqPopup
{
	public GameObject[] playerFigureParents;
	public Color[] effectColor;
	public Vector3[] effectPos;
	public GameObject effectCameraPrefab;
	public UITexture effectTex;
	public GameObject rarityEffect2;
	public GameObject rarityEffect3;
	public GameObject rarityEffect4;
	public GameObject rarityEffect5;
	private GameObject effectCamera;
	private RenderTexture renderTexture;
	private System.Collections.Generic.List<GameObject> effectList = new System.Collections.Generic.List<GameObject>();

	private void Awake()
	{
		Vector3 textureSize = effectTex.transform.localScale;
		// effectTex's local scale is used as the pixel size: a 512 x 256 scale gives a 512 x 256
		// texture with no depth buffer.
		renderTexture = new RenderTexture((int)textureSize.x, (int)textureSize.y, 0, RenderTextureFormat.ARGB32);
		renderTexture.Create();
		effectTex.mainTexture = renderTexture;
		effectCamera = (GameObject)Instantiate(effectCameraPrefab, new Vector3(0, 0, 0), Quaternion.identity);
		var effectCamera_camera = effectCamera.GetComponent<Camera>();
		// Cleared to a transparent color, so only the effects show over the UI behind them.
		effectCamera_camera.clearFlags = CameraClearFlags.SolidColor;
		effectCamera_camera.backgroundColor = Color.clear;
		effectCamera_camera.targetTexture = renderTexture;
		effectCamera_camera.rect = new Rect(0f, 0f, 1f, 1f);
	}
	
	protected override void Start()
	{
		base.Start();
		// 選手表示
		LdbTutorial ldbTutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		for (int i = 0; i < ldbTutorial.select_players.Length; ++i)
		{
			int mng_id = ldbTutorial.select_players[i].keyman_player_id;
			int uniform_id = ldbTutorial.select_players[i].uniform_id;
			GameObject player = ModelManager.Instance.CreatePlayerFigure(playerFigureParents[i], Vector3.zero, new Vector3(300.0f, 300f, 1f), mng_id);
			PlayerMasterAsset playerAsset = PlayerMasterManager.Instance.Get(mng_id);
			// A player whose master asset is missing gets a figure, but its parent object is never
			// activated.
			if (playerAsset != null)
			{
				var texData = GetComponent<PlayerModelTextureManager>().GetTextures(playerAsset.position == 0, playerAsset.skincolor_id, uniform_id,
					PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, playerAsset.player_id);
				ModelManager.Instance.ChangeTextures(player, texData);
				ModelManager.Instance.SetPlayerFigureMotion(player, playerAsset.player_id, false);
				ModelManager.Instance.ChangePedestalTexture(player, playerAsset.player_id);
				PlayerModelHeadManager.Instance.AttachHeadToModelManager(player, playerAsset.player_id);
				var name = playerFigureParents[i].transform.Find("Name");
				if (name != null) {
					name.GetComponent<UILabel>().text = playerAsset.name_l;
				}
				var title = playerFigureParents[i].transform.Find("Title");
				if (title != null) {
					title.GetComponent<UILabel>().text = playerAsset.title;
				}

				GameObject playerRarityEffect = null;
				// Rarity 2, 3 and 4 each use their own effect, 5 and above share rarityEffect5,
				// and 1 or below gets none.
				if (playerAsset.rarity > 1)
				{
					switch(playerAsset.rarity)
					{
					case 2:
						playerRarityEffect = rarityEffect2;
						break;
					case 3:
						playerRarityEffect = rarityEffect3;
						break;
					case 4:
						playerRarityEffect = rarityEffect4;
						break;
					default:
						playerRarityEffect = rarityEffect5;
						break;
					}
				}
				if (playerRarityEffect != null)
				{
					GameObject effect = (GameObject)Instantiate(playerRarityEffect);
					effect.transform.localPosition = effectPos[i];
					var particleList = effect.GetComponentsInChildren<ParticleSystem>();
					foreach (var particle in particleList) {
						// The slot color replaces the particle's RGB, while the particle's own
						// start alpha is kept.
						Color c = effectColor[i];
						particle.startColor = new Color(c.r, c.g, c.b, particle.startColor.a);
					}
					effectList.Add(effect);
				}
				playerFigureParents[i].SetActive(true);
			}
		}
		// Released only after every player's head has been attached.
		PlayerModelHeadManager.Instance.Release();
	}
	
	private void TouchNextButton()
	{
		if (IsClosing)
		{
			return;	
		}
		
		// 初チュートリアルモードの終了
		LdbTutorial ldbTutorial = LDBManager.Instance.GetTable<LdbTutorial>();
		// Once the mode has reached ClubEdit, the club edit screen's Awake takes its values from
		// the user table instead of random ones.
		ldbTutorial.UpdateFirstTutorialMode(LdbTutorial.FirstTutorialMode.ClubEdit);
	
		effectTex.gameObject.SetActive(false);
		effectTex.mainTexture = null;
		if (effectCamera != null) {
			// The texture is detached from the camera before the camera is destroyed and the
			// texture is released.
			effectCamera.GetComponent<Camera>().targetTexture = null;
			Destroy(effectCamera);
		}
		renderTexture.Release();
		foreach (var effect in effectList) {
			Destroy(effect);
		}
		// BGMを消す
		SoundManager.Instance.StopBGM();
		ChangeSequence("ui_pre_game");
	}
}
