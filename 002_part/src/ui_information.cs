/*
 * Runs the information list screen. On start it opens a connecting popup and runs the information
 * network command, waiting frame by frame. It then adds one banner per LdbInformation entry and
 * closes the popup. The read-all button stays enabled while any entry is unread, and a banner tap
 * recomputes that and opens a detail popup. Handlers return early while SequenceManager reports a
 * change in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_information : SeqBase
{
	public GameObject scrollParent;
	public GameObject bannerPrefab;

	public SwitchableButton readAllButton;
	
	public CategoryData[] categoryDataList;
	
	private bool hasReadAll = false;
	

	private void Awake()
	{
		SequenceManager.Instance.ShowHeader();
		SequenceManager.Instance.ShowFooter();
		on_back_button = TouchBackButton;
	}

	private void Start()
	{
		// Starting the coroutine by name allows StopCoroutine with the same string.
		StartCoroutine("_waitUpdate");		
	}

	private IEnumerator _waitUpdate()
	{
		GameObject connectingPopup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0.0f, 0.0f, -10f), this);
		
		NwCmdInformation nwInfo = NetworkManager.Instance.GetCmd<NwCmdInformation>();
		nwInfo.ExecCmd();
		
		
		// Yields one frame at a time until IsFinished is true; the table is read only after that.
		while(nwInfo.IsFinished() == false)
			yield return null;
		
		
		LdbInformation infoTable = LDBManager.Instance.GetTable<LdbInformation>();
		
		ArrayList informationList = infoTable.Info_array;
		
		
		
		// Starts true and is cleared by the first unread entry, so an empty list leaves the
		// read-all button disabled.
		hasReadAll = true;
		
		for(int i = 0; i < informationList.Count; ++i)
		{
			GameObject banner = NGUITools.AddChild (scrollParent, bannerPrefab);
			

			LdbInformation.Information info = (LdbInformation.Information) informationList[i];
			InformationBanner bannerScript = banner.GetComponent<InformationBanner>();


			bannerScript.SetTouchBannerDelegate(TouchInformationBanner);

			// A category id not defined in LdbInformation.Category falls back to 0 before indexing
			// categoryDataList; id 99, if undefined, uses entry 0.
			int category_id = (int)info.category_id;
			if(System.Enum.IsDefined(typeof(LdbInformation.Category), category_id) == false)
				category_id = 0;
			bannerScript.Init(info, categoryDataList[category_id]);
			

			
			if ( hasReadAll == true && info.is_read == false )
				hasReadAll = false;
		}

		// UIGrid lays out the new banners on its next update instead of at once.
		scrollParent.GetComponent<UIGrid>().repositionNow = true;
		
		readAllButton.isEnabled = !hasReadAll;
		
		
		connectingPopup.GetComponent<SeqPopup>().Close();
	}
	
	public void TouchInformationBanner(LdbInformation.Information _info)
	{
		if( SequenceManager.Instance.IsChanging() )
			return;


		
		hasReadAll = true;
		
		// Unread state comes from each banner's visible new icon, so banners changed by taps or
		// read-all are counted as they now appear.
		for ( int i = 0; i < scrollParent.transform.childCount; ++i)
		{
			Transform child = scrollParent.transform.GetChild(i);
			InformationBanner banner = child.GetComponent<InformationBanner>();
			
			if ( banner.newIconSprite.enabled == true)
			{
				hasReadAll = false;
				break;
			}
		}
		
		readAllButton.isEnabled = !hasReadAll;
		
		//ここから読み込みに移る
		LdbInformation infoTable = LDBManager.Instance.GetTable<LdbInformation>();
		LdbInformation.Information infoData = infoTable.SearchInformation(_info.info_id);
		
		// info_id -1 marks no match, and then no detail popup opens.
		if( infoData.info_id != -1 ) 
		{
			GameObject obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_information", new Vector3 (0f, 0f, -10f), this);
			obj.GetComponent<ui_popup_information>().Init(infoData);
		}	
	}

	private void TouchBackButton()
	{
		if ( SequenceManager.Instance.IsChanging() )
			return;
		
		TouchBackMyPage();
	}

	private void TouchReadAllButton()
	{
		if ( SequenceManager.Instance.IsChanging() )
			return;
		
		// Every banner is marked read through SetReadFlag, and the button is turned off without
		// changing hasReadAll.
		for ( int i = 0; i < scrollParent.transform.childCount; ++i)
		{
			Transform child = scrollParent.transform.GetChild(i);
			InformationBanner banner = child.GetComponent<InformationBanner>();
			
			banner.SetReadFlag(true);
		}
		
		readAllButton.isEnabled = false;
	}
	
	void TouchPickupIcon()
	{
		// This handler is also blocked while the back button is disabled. The opened popup is then
		// found by its clone name and initialised without info data.
		if( SequenceManager.Instance.IsChanging() || !IsBackButtonEnabled())
			return;
		
		print("Touch Pickup Icon");
		
		SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_information", new Vector3 (0f, 0f, -10f), this);
		GameObject.Find("ui_popup_information(Clone)").GetComponent<ui_popup_information>().Init(true, null, false);
	}
}
