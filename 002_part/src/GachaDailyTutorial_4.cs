/**
 * @file GachaDailyTutorial_4.cs
 * デイリーガチャチュートリアル_4
 */

using UnityEngine;
using System;

/**
 * デイリーガチャチュートリアル_4
 */
public class GachaDailyTutorial_4 : MonoBehaviour
{
	[SerializeField]
	GameObject mask_and_tut_parts;
	
	[SerializeField]
	GameObject tut_parts_root;

	[SerializeField]
	GameObject arrow;
	
	GameObject gacha_button_parts;

	/// <summary>
	/// Filled by StartTutorial, so FinishTutorial must only run after a StartTutorial call that
	/// took the unplayed branch.
	/// </summary>
	Transform parent_backup = null;
	float z_backup = 0f;
	
	/**
	 * チュートリアル終了
	 */
	public void FinishTutorial()
	{	
		this.mask_and_tut_parts.SetActive(false);
		
		// Turns dragging back on after StartTutorial turned it off; this is skipped when the
		// button has no UIDragPanelContents.
		UIDragPanelContents drag_panel = this.gacha_button_parts.GetComponent<UIDragPanelContents>() as UIDragPanelContents;
		
		if(null != drag_panel)
		{
			drag_panel.enabled = true;
		}

		this.gacha_button_parts.transform.parent = this.parent_backup;
		NGUITools.MarkParentAsChanged(this.gacha_button_parts);
		
		Vector3 pos = this.gacha_button_parts.transform.localPosition;
		pos.z = this.z_backup;
		this.gacha_button_parts.transform.localPosition = pos;
	}

	/**
	 * チュートリアルの開始
	 */
	public void StartTutorial(
		GameObject gacha_button
		, float offset_y_pos)
	{
		bool played = TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.DailyGachaTutorial4);
		
		// Nothing happens when the tutorial was already played; this class takes no completion
		// callback.
		if(false == played)
		{
			this.gacha_button_parts = gacha_button;
			this.mask_and_tut_parts.SetActive(true);
			this.arrow.SetActive(true);
			
			Vector3 pos = this.arrow.transform.localPosition;
			pos.x = -155f;
			LdbGbDiscount table = LDBManager.Instance.GetTable<LdbGbDiscount>();
			// Arrow height depends on owned passes: -114 with at least one pass, -64 with none.
			pos.y = (0 < table.OwnPasses.Count)?-114f:- 64f;
			this.arrow.transform.localPosition = pos;
			
			this.parent_backup = this.gacha_button_parts.transform.parent;
			this.z_backup = this.gacha_button_parts.transform.localPosition.z;
			this.gacha_button_parts.transform.parent = this.tut_parts_root.transform;
			NGUITools.MarkParentAsChanged(this.gacha_button_parts);
			
			pos = this.gacha_button_parts.transform.localPosition;
			pos.z = this.z_backup;
			this.gacha_button_parts.transform.localPosition = pos;

			// Keeps the lifted button from dragging its panel while it is highlighted.
			UIDragPanelContents drag_panel = this.gacha_button_parts.GetComponent<UIDragPanelContents>() as UIDragPanelContents;
			
			if(null != drag_panel)
			{
				drag_panel.enabled = false;
			}
		}
	}
}
