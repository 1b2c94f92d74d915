/*
 * Shows the reward for completing a stage or an area. When isStageComp is set and the stage bonus
 * is type 2 with parameter 1, it only enables the GB sprite. Otherwise it finds the prize player's
 * master id in the world tour or cup tables and builds a textured, posed player figure, which
 * OnDestroy deletes.
 */
using UnityEngine;

public class PrizePlayer : Prize {

	GameObject model;
	int playerMasterId;

	/// <summary>
	/// True reads the current stage's completion bonus; false reads the current area's
	/// complete_bonus_playerid.
	/// </summary>
	public bool isStageComp = true;

	// Use this for initialization
	void Start () {
		if(isStageComp && BonusIsGB()) {
			SetGB();
		} else {
			SetPlayerFigure();	
		}
	}

	void SetGB() {
		transform.FindChild("GB").GetComponent<UISprite>().enabled = true;
	}

	void SetPlayerFigure() {
		playerMasterId = GetPrizePlayerMasterId();
		model = ModelManager.Instance.CreatePlayerFigure(gameObject, Vector3.zero, new Vector3(400,400,1), playerMasterId);
		PlayerMasterAsset player = PlayerMasterManager.Instance.Get(playerMasterId);
		string teamName = player.former_position_team_name;
		PlayerModelTextureManager walkTextureManager = GetComponent<PlayerModelTextureManager>();
		Texture2D[] tex = walkTextureManager.GetTextures(
			player.position == 0,
			player.skincolor_id,
			player.org_team_uniform_color,
			PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME,
			playerMasterId
		);
		ModelManager.Instance.ChangeTextures(model, tex);
		// A rarity of 0 or below is raised to 1, so rarity 0 gets the rarity 1 pedestal, while
		// rarity 4 stays 4.
		ModelManager.Instance.ChangePedestalTexture(model, (byte)((0 < player.rarity) ? player.rarity : 1));

		ModelManager.Instance.SetPlayerFigureMotion(model, playerMasterId, false);

		PlayerModelHeadManager.Instance.AttachHeadToModelManager(model, playerMasterId);
		PlayerModelHeadManager.Instance.Release();
		// The base Awake runs only here, after the figure is built, so the GB path never calls it.
		base.Awake();
	}

	int GetPrizePlayerMasterId() {
		LdbGame tableGame = LDBManager.Instance.GetTable<LdbGame>();
		LdbMyPage tableMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

		// Every branch below assigns a value, so -1 is never returned. World tour mode reads world
		// tour rows, and every other mode reads cup rows.
		int playerMasterId = -1;
		if(isStageComp) {
			int stageId = tableGame.stage_id;
			if(tableGame.game_mode == LdbGame.GameMode.WORLD_TOUR) {
				LdbMyPage.WTStage stageData = tableMyPage.GetWtStage(stageId);
				playerMasterId = stageData.comp_bonus_param;
			} else {
				LdbMyPage.CUPStage stageData = tableMyPage.GetCupStage(stageId);
				playerMasterId = stageData.comp_bonus_param;
			}
		} else {
			int areaId = tableGame.area_id;
			if(tableGame.game_mode == LdbGame.GameMode.WORLD_TOUR) {
				playerMasterId = tableMyPage.GetWtArea(areaId).complete_bonus_playerid;
			} else {
				playerMasterId = tableMyPage.GetCupArea(areaId).complete_bonus_playerid;
			}
		}
		return playerMasterId;
	}

	bool BonusIsGB() {
		LdbGame tableGame = LDBManager.Instance.GetTable<LdbGame>();
		LdbMyPage tableMyPage = LDBManager.Instance.GetTable<LdbMyPage>();

		int stageId = tableGame.stage_id;
		int prizeType = 0;
		int prizeParam = 0;
		
		if(tableGame.game_mode == LdbGame.GameMode.WORLD_TOUR) {
			prizeType = tableMyPage.GetWtStage(stageId).comp_bonus_type;
			prizeParam = tableMyPage.GetWtStage(stageId).comp_bonus_param;
		} else {
			prizeType = tableMyPage.GetCupStage(stageId).comp_bonus_type;
			prizeParam = tableMyPage.GetCupStage(stageId).comp_bonus_param;
		}
		// Both values come from the same stage row. For other bonus types, GetPrizePlayerMasterId
		// reads that same param as the player master id.
		return (prizeType == 2) && (prizeParam==1);
	}

	void OnDestroy() {
		ModelManager.Instance.DeleteModel(model);
	}
}
