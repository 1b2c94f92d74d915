/*
 * Fills a reward popup with one MissionReward row per reward, stacked downward, then centers the
 * stack vertically and resizes the popup. The title reads received or check depending on
 * has_gotten. When with_title is false, the title and its arrows are hidden.
 */
using UnityEngine;

public class ui_popup_mission_reward : ui_popup_message {

	public GameObject reward_parent;
	
	public void Init(LdbUser.BonusData[] rewards, bool has_gotten, bool with_title = true) {
		if ( with_title ) {
			if ( has_gotten ) {
				SetTitle("報酬受け取り");
			} else {
				SetTitle("報酬確認");
			}
		} else {
			SetTitle(string.Empty);
			titleLabel.cachedGameObject.SetActive(false);
			titleArrowL.gameObject.SetActive(false);
			titleArrowR.gameObject.SetActive(false);
		}
		
		float y = 0;
		foreach ( LdbUser.BonusData bonus in rewards ) {
			GameObject go = NGUITools.AddChild(reward_parent, Resources.Load("Prefabs/UI_Parts/Mission/MissionReward") as GameObject);
			go.GetComponent<MissionReward>().Init(bonus);
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(reward_parent.transform, go.transform);
			go.transform.localPosition = new Vector3(0, y, 0);
			// Each row is placed 12 units below the previous one. After a 60-unit row, the next
			// row starts at y = -72.
			y -= bounds.size.y + 12f;
		}
		Bounds bounds2 = NGUIMath.CalculateRelativeWidgetBounds(reward_parent.transform);
		reward_parent.transform.localPosition = new Vector3(0, -bounds2.center.y, 0);
		
		GetComponent<ResizePopup>().SizeToFit();
	}
}
