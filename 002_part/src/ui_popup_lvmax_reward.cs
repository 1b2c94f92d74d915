/*
 * Lists level-max rewards. Init queues the title, one MissionReward row per bonus loaded from
 * Resources, and the close button, then sizes the popup; an empty array leaves only the title and
 * the close button.
 */
using UnityEngine;

public class ui_popup_lvmax_reward : OneButtonPopup {

	public GameObject title;
	public GameObject closeButton;
	
	public GameObject reward_parent;

	protected override void Start() {
		base.Start();

		//タッチガードなし
		go_collision_mask.SetActive(false);
	}

	public void Init(LdbUser.BonusData[] rewards) {
		ResizePopup resize = GetComponent<ResizePopup>();
		resize.contents.Add(title.transform);
		
		foreach(LdbUser.BonusData bonus in rewards) {
			GameObject go = (GameObject)NGUITools.AddChild(reward_parent, Resources.Load("Prefabs/UI_Parts/Mission/MissionReward") as GameObject);
			go.GetComponent<MissionReward>().Init(bonus, false);
			
			resize.contents.Add(go.transform);
		}
		
		resize.contents.Add(closeButton.transform);
		resize.SizeToFit();
	}
}
