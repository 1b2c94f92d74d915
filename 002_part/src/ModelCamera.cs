/*
 * Builds the prize player's 3D figure under this camera object on Start. It creates the figure,
 * attaches the head for the player master id, picks home-uniform textures from the player's master
 * record, sets the pedestal from the player's rarity and starts the figure motion. It then moves
 * the figure in front of the camera. The master id comes from GetPrizePlayerMasterId, which
 * returns a fixed value.
 */
using UnityEngine;

/// <summary>
/// イベントクリア画面の『3Dモデルカメラ』につけるスクリプト
/// </summary>
public class ModelCamera : MonoBehaviour {

	/// <summary>
	/// プレイヤーの3Dモデル
	/// </summary>
	private GameObject playerModel;

	//
	// メソッド
	//

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () {
		playerModel = ModelManager.Instance.CreatePlayerFigure(gameObject, Vector3.zero, new Vector3(40, 40, 1), -1);
		int playerMasterId = GetPrizePlayerMasterId();
		PlayerModelHeadManager.Instance.AttachHeadToModelManager(playerModel, playerMasterId);
		PlayerModelHeadManager.Instance.Release();

		PlayerMasterAsset playerMaster = PlayerMasterManager.Instance.Get(playerMasterId);
		PlayerModelTextureManager textureManager = GetComponent<PlayerModelTextureManager>();
		// The first flag passed to GetTextures is whether the master record's position equals 0.
		Texture2D[] textures = textureManager.GetTextures(playerMaster.position == 0, playerMaster.skincolor_id, playerMaster.org_team_uniform_color, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, playerMasterId);
		ModelManager.Instance.ChangeTextures(playerModel, textures);
		ModelManager.Instance.ChangePedestalTexture(playerModel, (byte)UI_PDP_Utils.GetPlayerRarity(playerMasterId));
		ModelManager.Instance.SetPlayerFigureMotion(playerModel, playerMasterId, true);

		// Overrides the zero position given at creation, so the figure sits 3 units up and 100
		// units forward relative to this object.
		playerModel.transform.localPosition = new Vector3(0.0f, 3.0f, 100.0f);
	}
	
	/// <summary>
	/// プレーヤーのマスターID
	/// </summary>
	/// <returns>プレーヤーのマスターID</returns>
	private int GetPrizePlayerMasterId() {
		return 10;
	}
}
