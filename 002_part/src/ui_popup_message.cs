using UnityEngine;

/// <summary>
/// 一般的なメッセージポップアップ.
/// よく使うコンポーネントのアドレスは
/// カスタム定数クラスのCNanmeにある.
/// </summary>
public class ui_popup_message : OneButtonPopup {
	public UILabel message ; //!< メッセージコンポーネント.
	public UILabel titleLabel ; //!< タイトルコンポーネント.
	public Transform titleArrowL ; //!< タイトル左矢印.
	public Transform titleArrowR ; //!< タイトル右矢印.
	
	/// <summary>
	///　タイトルを決定する.
	/// </summary>
	/// <param name='title'>
	///　決定するタイトル .
	/// </param>
	/// <param name='centering'>
	/// 中心揃えを行う場合は「true」.
	/// </param>
	/// <param name='text_widh'>
	/// テキスト横幅.
	/// </param>
	public void SetTitle(string title ,bool centering = false, float text_widh = 0f)
	{
		titleLabel.text = title;
		if( 0f < text_widh )
		{
			UI_PDP_Utils.SetUILabelWidth(titleLabel, text_widh);
		}
		// The pivot is switched to Left and then Right only to read the label's edge positions for
		// the arrows, each 30 units out. The pivot is left at Right unless centering is asked for.
		this.titleLabel.pivot = UIWidget.Pivot.Left ;
		float l_Pos = titleLabel.transform.localPosition.x - 30 ;
		titleArrowL.localPosition = new Vector3(l_Pos,titleArrowL.localPosition.y,titleArrowL.localPosition.z);
		
		this.titleLabel.pivot = UIWidget.Pivot.Right ;
		float r_Pos = titleLabel.transform.localPosition.x + 30 ;
		titleArrowR.localPosition = new Vector3(r_Pos,titleArrowR.localPosition.y,titleArrowR.localPosition.z);
		
		if(centering)this.titleLabel.pivot = UIWidget.Pivot.Center ;
		titleLabel.transform.parent.gameObject.SetActive(true) ;
		// The title row goes to the front of the resize list; calling this twice would add it
		// twice.
		this.gameObject.GetComponent<ResizePopup>().contents.Insert(0, titleLabel.transform.parent);
	}
	
	/// <summary>
	///　メッセージを決定する.
	/// </summary>
	/// <param name='msg'>
	/// 決定するメッセージ.
	/// </param>
	public void SetMessage(string msg)
	{
		message.text = msg ;
	}
}
