/*
 * Abstract event-clear popup that spawns its own camera objects for the reward display. Start sets
 * the tutorial atlas texture, spawns an effect camera, then reads the tutorial_reward row for the
 * subclass's event number. Present type 1 spawns a player-model camera, and any other type spawns
 * an item-sprite camera that is sent the reward's item id. Pressing the button destroys the
 * spawned cameras before the base button handling runs. The protected target field is exposed to
 * subclasses.
 */
using UnityEngine;

/// <summary>
/// イベントクリア画面の基底クラス
/// </summary>
public abstract class EventClear : OneButtonPopup {
	//
	// メンバ関連
	//
	public GameObject effectCameraPrefab;
	private GameObject effectCamera;
	public GameObject modelPrefab;
	private GameObject modelCamera;
	public GameObject itemSpritePrefab;
	private GameObject itemSpriteCamera;

	private GameObject playerModel;

	protected GameObject target;
	
	
	/// <summary>
	/// 現在進行中のイベント番号
	/// </summary>
	protected abstract int GetEventNumber();
	
	/// <summary>
	/// イベントクリアで手に入れるプレーヤーのマスターID
	/// </summary>
	protected abstract int GetPrizePlayerMasterId();
	
	
	
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Start () {
		Singleton<TutorialAtlasManager>.Instance.SetTexture("atlas_Tutorial_worldtour_and_beginner");
		base.Start();
		
		// Kept in a field so TouchButton can destroy it when the popup closes.
		effectCamera = GameObject.Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		
		// Reward rows are indexed by GetEventNumber() - 1, so event numbers start at 1; event 1
		// reads tutorial_reward[0].
		if (RewardIsPlayer()) {
			SetPlayerModel();
		}
		else {
			SetItemSprite();
		}
	}
	
	
	private void SetPlayerModel() {
		modelCamera = GameObject.Instantiate(modelPrefab, new Vector3(0.0f, 0.0f, 500.0f), Quaternion.identity) as GameObject;

	}
	
	private void SetItemSprite() {
		// Placed at z 500, the same position used by the player-model camera.
		itemSpriteCamera = GameObject.Instantiate(itemSpritePrefab, new Vector3(0.0f, 0.0f, 500.0f), Quaternion.identity) as GameObject;
		
		LdbReward rewarTable = LDBManager.Instance.GetTable<LdbReward>();
		// present_param is the item id, which is passed to a SetSprite handler on the spawned
		// object through SendMessage.
		int itemId = rewarTable.tutorial_reward[GetEventNumber() - 1].present_param;
		
		itemSpriteCamera.SendMessage("SetSprite", itemId);
	}
	
	private void DebugMethod() {
		LdbReward rewarTable = LDBManager.Instance.GetTable<LdbReward>();
		rewarTable.tutorial_reward[GetEventNumber() - 1].present_type = 2;
		rewarTable.tutorial_reward[GetEventNumber() - 1].present_param = 1;
	}
	
	private bool RewardIsPlayer() {
		LdbReward rewarTable = LDBManager.Instance.GetTable<LdbReward>();
		int rewardType = rewarTable.tutorial_reward[GetEventNumber() - 1].present_type;
		
		// Only present_type 1 is treated as a player reward; every other type takes the
		// item-sprite path.
		return rewardType == 1;
	}

	/// <summary>
	/// touch button to goto mypage.
	/// </summary>
	protected override void TouchButton()
	{
		// Only one of modelCamera and itemSpriteCamera was created in Start, so the other field is
		// still null here.
		Destroy(effectCamera);
		Destroy(modelCamera);
		Destroy(itemSpriteCamera);

		base.TouchButton();
	}
	
	private void SetTarget(GameObject go) {
		target = go;
	}
}
