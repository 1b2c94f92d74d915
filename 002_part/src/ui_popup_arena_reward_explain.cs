/*
 * Builds the explanation popup for coaches and misanga rewards, optionally adding a downloaded
 * banner, and sizes the popup to its contents. Init starts the Setting coroutine, which collects
 * the parts in the order title, explanation, banner and buttons, then hands that list to
 * ResizePopup. SetTitle writes into the same list, so the list must exist before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_arena_reward_explain : OneButtonPopup
{
	List <Transform> contentsList;
	public UILabel titleLabel;
	public Transform titleArrowL;
	public Transform titleArrowR;
	public GameObject go_explain;
	public GameObject panel;
	public GameObject buttons;

	public void Init()
	{
		StartCoroutine (Setting ());
	}
	
	public IEnumerator Setting()
	{
		// Created before SetTitle, which inserts into this list.
		contentsList = new List<Transform> ();
		var la = LDBManager.Instance.GetTable<LdbArena>();
		
		SetTitle ("習得コーチ/ミサンガについて");
		contentsList.Add (go_explain.transform);
		
		// The banner is added only when the table gives a positive id; otherwise the popup holds
		// just the title, the explanation and the buttons.
		if (la.DescBannerId > 0)
		{
			BannerManager.Instance.StartDownload( new int[] { la.DescBannerId } );
			
			// アセットを取ってくるのを待つ
			while ( BannerManager.Instance.isLoading() == true )
			{
				// Waits one frame per check until BannerManager reports it is no longer loading.
				yield return null;
			}
			
			GameObject goBanner = BannerManager.Instance.CreateBannerSprite(la.DescBannerId, panel, Vector3.zero, Vector3.zero );
			contentsList.Add (goBanner.transform);
		}
		
		contentsList.Add (buttons.transform);
		GetComponent<ResizePopup>().contents = contentsList;
		// Sizing runs only after the banner, if any, exists.
		GetComponent<ResizePopup>().SizeToFit();
	}
	
	void SetTitle(string title)
	{
		titleLabel.text = title;
		// NGUI keeps the label in place when the pivot changes and moves the transform instead, so
		// x reads the left edge here and the right edge after the next switch; each arrow sits 30
		// units outside its edge.
		titleLabel.pivot = UIWidget.Pivot.Left;
		float left = titleLabel.transform.localPosition.x - 30;
		titleArrowL.localPosition = new Vector3 (left, titleArrowL.localPosition.y, titleArrowL.localPosition.z);
		titleLabel.pivot = UIWidget.Pivot.Right;
		float right = titleLabel.transform.localPosition.x + 30;
		titleArrowR.localPosition = new Vector3 (right, titleArrowR.localPosition.y, titleArrowR.localPosition.z);
		titleLabel.transform.parent.gameObject.SetActive(true);
		// Index 0 keeps the title first in the list.
		contentsList.Insert(0, titleLabel.transform.parent);
	}
	
	private void PressCloseButton()
	{
		this.Close();
	}
}
