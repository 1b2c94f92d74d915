/*
 * Prize popup that, once started, creates a close button in the panel's CloseButton slot and asks
 * the Items child to show data for TodaysMatchUIController.selectedDay. Touching that button plays
 * the cancel sound, sends "ClosePopup" to target if one is set, and then calls Close.
 */
using UnityEngine;

public class PopupTodaysPrize : SeqPopup {
	
	public GameObject target;
	public GameObject closeButtonPrefab;
	
	private GameObject closeButtonPosition;
	private GameObject items;
	
	void Awake()
	{
		// Awake caches both children before Start runs, because SetCloseButton and SetInformation
		// rely on them.
		items = transform.Find("Anchor").Find("Panel").Find("Items").gameObject;
		closeButtonPosition = transform.Find("Anchor").Find("Panel").transform.Find("CloseButton").gameObject;
	}

	/// <summary> 初期化直後の処理 </summary>
	protected override void Start()
	{
		base.Start();
		SetCloseButton();
		SetInformation();
	}

	/// <summary> [×]ボタンをセットする </summary>
	private void SetCloseButton()
	{
		GameObject obj = GameObject.Instantiate(closeButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// The button is parented first and its local position and scale are reset afterwards, so
		// it sits exactly on the slot at unit scale whatever the slot's world transform is.
		obj.transform.parent = closeButtonPosition.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		UIButtonMessage buttonMessage = obj.GetComponent<UIButtonMessage>();
		// UIButtonMessage calls the method by its string name on this object, so renaming
		// TouchCloseButton silently disconnects the button.
		buttonMessage.target = gameObject;
		buttonMessage.functionName = "TouchCloseButton";
	}
	
	/// <summary> 情報を表示する命令を飛ばす </summary>
	private void SetInformation()
	{
		int day = TodaysMatchUIController.selectedDay;
		items.GetComponent<TodaysMatchItems>().ShowInformationOn( day );
	}
	
	/// <summary> 閉じるボタンを押した時の関数 </summary>
	private void TouchCloseButton()
	{
		SoundManager.Instance.PlaySE( SoundManager.SeId.Cancel );
		if( target != null ){
			target.SendMessage( "ClosePopup" );
		}
		Close();
	}
	
}
