using UnityEngine;

/// <summary>
/// Holds every gacha dialog. Only one is shown at a time, indexed by DialogId.
/// </summary>
public class GachaDialogPanel : MonoBehaviour {

	public enum DialogId
	{
		DialogGachaFreeDaily,
		DialogGachaFree,
		DialogGachaRare1,
		DialogGachaRare10,
		DialogGachaGoldenballShortage,
		DialogGachaNotEnoughFp,
		DialogGachaNotEnoughRp,
		DialogGachaNotEnoughRp2,
		DialogGachaTicket,
		DialogGachaRare1Discount,
		DialogGachaRare10Discount,
		DialogMax
	}
	
	public GachaDialogBox	gachaFreeDaily;
	public GachaDialogBox	gachaFree;
	public GachaDialogBox	gachaRare1;
	public GachaDialogBox	gachaRare10;
	public GachaDialogBox	gachaGoldenballShortage;
	public GachaDialogBox	gachaNotEnoughFp;
	public GachaDialogBox 	gachaNotEnoughRp;
	public GachaDialogBox 	gachaNotEnoughRp2;
	public GachaDialogBox	gachaTicket;
	public GachaDialogBox	gachaRare1Discount;
	public GachaDialogBox	gachaRare10Discount;

	
	GachaDialogBox[] dialogBoxArray = null;
	GachaDialogBox	 currentDialogBox = null;

	// Use this for initialization
	void Start () 
	{		
		InitDialogBoxArray();
		currentDialogBox = null;
		
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	
	void InitDialogBoxArray()
	{
		if(	null == dialogBoxArray ){
			// The slot order must match the DialogId values. DialogMax gives the size, which is
			// 11.
			dialogBoxArray = new GachaDialogBox[(int)(DialogId.DialogMax)];
		}
		dialogBoxArray[0] = gachaFreeDaily;
		dialogBoxArray[1] = gachaFree;
		dialogBoxArray[2] = gachaRare1;
		dialogBoxArray[3] = gachaRare10;
		dialogBoxArray[4] = gachaGoldenballShortage;
		dialogBoxArray[5] = gachaNotEnoughFp;
		dialogBoxArray[6] = gachaNotEnoughRp;
		dialogBoxArray[7] = gachaNotEnoughRp2;
		dialogBoxArray[8] = gachaTicket;
		dialogBoxArray[9] = gachaRare1Discount;
		dialogBoxArray[10] = gachaRare10Discount;
	}
	
	#region public functions

	/// <summary>
	/// 表示
	/// </summary>
	/// <param name="dialogId">Dialog identifier.</param>
	/// <param name="onClickButton">On click button.</param>
	public void Show(int dialogId, GachaDialogBox.OnClickButton onClickButton)
	{
		foreach( GachaDialogBox _dlg in dialogBoxArray){
			// Every slot is dereferenced here, so an unassigned dialog field throws before the
			// null check below.
			_dlg.gameObject.SetActive(false);
		}
		
		currentDialogBox = dialogBoxArray[dialogId];
		if( currentDialogBox != null ){
			this.gameObject.SetActive(true);
			currentDialogBox.Show();

			// The callback replaces any earlier one, and Dismiss clears it. Showing again without a
			// Dismiss in between leaves only the latest callback attached.
			currentDialogBox.onClickButton = onClickButton;
		}else{
			print("Gacha Dialog: Failed To Show. Check Dialog Id Or Source Code");
		}
	}
	
	/// <summary>
	/// Sets the caption text.
	/// </summary>
	/// <param name="dialogId">Dialog identifier.</param>
	/// <param name="text">Text.</param>
	public void SetCaptionText(int dialogId, string _text)
	{
		if(dialogBoxArray[dialogId] != null)
		{
			dialogBoxArray[dialogId].SetCaptionText( _text );
		}else{
			print("Gacha Dialog: Failed To Show. Check Dialog Id Or Source Code");
		}
	}
	
	/// <summary>
	/// Sets the contents text.
	/// </summary>
	/// <param name="dialogId">Dialog identifier.</param>
	/// <param name="text">Text.</param>
	public void SetContentsText(int dialogId, string _text)
	{
		if(dialogBoxArray[dialogId] != null)
		{
			dialogBoxArray[dialogId].SetContentsText( _text );
		}else{
			print("Gacha Dialog: Failed To Show. Check Dialog Id Or Source Code");
		}
	}

	/// <summary>
	/// Sets the contents text2.
	/// </summary>
	/// <param name="dialogId">Dialog identifier.</param>
	/// <param name="text">Text.</param>
	public void SetContentsText2(int dialogId, string _text)
	{
		if(dialogBoxArray[dialogId] != null)
		{
			dialogBoxArray[dialogId].SetContentsText2( _text );
		}else{
			print("Gacha Dialog: Failed To Show. Check Dialog Id Or Source Code");
		}
	}

	/// <summary>
	/// Sets the discount info.
	/// </summary>
	/// <param name="dialogId">Dialog identifier.</param>
	/// <param name="discount_rate">Discount rate.</param>
	/// <param name="gacha_count">Gacha count.</param>
	/// <param name="before_gb">Before gb.</param>
	/// <param name="after_gb">After gb.</param>
	public void SetDiscountInfo(int dialogId, int discount_rate, int gacha_count, int before_gb, int after_gb)
	{
		if(dialogBoxArray[dialogId] != null){
			dialogBoxArray[dialogId].SetDiscountInfo(discount_rate, gacha_count, before_gb, after_gb);
		}else{
			print("Gacha Dialog: Failed To Show. Check Dialog Id Or Source Code");
		}
	}

	/// <summary>
	/// Dismiss this instance.
	/// </summary>
	public void Dismiss()
	{
		// The callbacks are cleared before the box is hidden, so a later Show starts with only its
		// own callback.
		if(currentDialogBox)currentDialogBox.onClickButton = null;
		if(currentDialogBox)currentDialogBox.Dismiss();
		currentDialogBox = null;
		
		this.gameObject.SetActive(false);
	}
	#endregion

	#region property

	/// <summary>
	/// Determines whether this instance is shown.
	/// </summary>
	/// <returns><c>true</c> if this instance is shown; otherwise, <c>false</c>.</returns>
	public bool IsShown()
	{
		// This stays true until Dismiss, even while the box's own GameObject is inactive.
		return (null != currentDialogBox);
	}

	#endregion	
}
