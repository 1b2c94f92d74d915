/*
 * Shows the reward icon for a 1-based tutorial event. Start reads tutorial_reward[eventNum - 1],
 * maps present_type 2 with present_param 1 or 6 to a golden-ball or ticket item, and SetSprite
 * enables the UISprite, switches it to the matching sprite name and scales the transform to that
 * sprite's inner size.
 */
using UnityEngine;

/// <summary>
/// イベントクリア画面の『アイテムアイコン』につけるスクリプト
/// </summary>
public class EventItemSprite : MonoBehaviour {
	
	/// <summary>
	/// アイテムの種類
	/// </summary>
    protected enum Item {
		INVALID,
		GOLDEN_BALL,
		TICKET,
	}

	/// <summary>
	/// イベント番号（1から始る）
	/// </summary>
	public int eventNum;
	
	/// <summary>
	/// 描画直前
	/// </summary>
	void Start() {
		// A value of 0 or below leaves the sprite exactly as it was.
		if (eventNum < 1) return;

		LdbReward rewarTable = LDBManager.Instance.GetTable<LdbReward>();
		int rewardType = rewarTable.tutorial_reward[eventNum - 1].present_type;
		int itemId = rewarTable.tutorial_reward[eventNum - 1].present_param;
		
		Item item = Item.INVALID;
		
		// Any other type or id stays INVALID, which SetSprite ignores.
		if (rewardType == 2) {
			if (itemId == 1) {
				item = Item.GOLDEN_BALL;
			}
			else if (itemId == 6) {
				item = Item.TICKET;
			}
		}

		SetSprite(item);
	}
	
	/// <summary>
	/// スプライトを入れ替え
	/// </summary>
	/// <param name="item">アイテムの種類</param>
	protected void SetSprite(Item item) {
		if (item == Item.INVALID) return;
		
		UISprite sprite = GetComponent<UISprite>();
		sprite.enabled = true;
		switch (item) {
		case Item.GOLDEN_BALL:
			sprite.spriteName = "tut_image_popup_bonus_gb";
			break;

		case Item.TICKET:
			sprite.spriteName = "tut_image_popup_bonus_ticket";
			break;
		}
		float width = sprite.GetAtlasSprite().inner.width;
		float height = sprite.GetAtlasSprite().inner.height;
		// Scale equals the inner pixel size, e.g. a 120 by 80 inner rect gives localScale (120,
		// 80, 1).
		transform.localScale = new Vector3(width, height, 1.0f);
	}
}
