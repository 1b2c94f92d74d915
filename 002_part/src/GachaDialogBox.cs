/*
 * Drives one modal gacha dialog. It fills the caption, body and discount labels and centres the
 * header arrows on the caption. It reports OK, Cancel or Next through onClickButton, passing the
 * ButtonId as an int. A latch lets only the first press reach the callback, with Escape counting
 * as Cancel, until Show or Dismiss reopens it. The discount layout shifts labels right by the
 * width of a struck-through pre-discount number.
 */
using UnityEngine;

public class GachaDialogBox : MonoBehaviour {

	public enum ButtonId
	{
		OK		= 0,
		CANCEL	= 1,
		NEXT	= 2,
	}
	
	public delegate void OnClickButton(int buttonId );
	public OnClickButton onClickButton;
	
	public UILabel LabelCaption;
	public UILabel LabelContents;
	private UILabel LabelContents2;

	public Transform tr_header_arrow_L;
	public Transform tr_header_arrow_R;

	/// <summary>
	/// Set by the first button handler to run and cleared only by Show and Dismiss, so a double tap
	/// sends one callback.
	/// </summary>
	private bool is_clicked;

	// Use this for initialization
	void Awake () 
	{
		// The second body label is optional; when it is absent, SetContentsText2 does nothing.
		Transform contents2 = this.transform.Find("Dialog Box/Contents2");
		if (null!=contents2)
		{
			LabelContents2 = contents2.gameObject.GetComponent<UILabel>();
		}
	}

	void Update () 
	{
		// Escape plays the cancel sound every time but reaches the callback only while the latch
		// is open.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			SoundManager.Instance.PlaySE(SoundManager.SeId.Cancel);
			OnClickCancel();
		}
	}

	void OnClickOK()
	{
		if (is_clicked == false)
		{
			is_clicked = true;
			if (null != onClickButton)
			{
				onClickButton((int)ButtonId.OK);
			}
		}
	}

	void OnClickCancel()
	{
		if (is_clicked == false)
		{
			is_clicked = true;
			if (null != onClickButton)
			{
				onClickButton((int)ButtonId.CANCEL);
			}
		}
	}

	void OnClickNext()
	{
		if (is_clicked == false)
		{
			is_clicked = true;
			if (null != onClickButton)
			{
				onClickButton((int)ButtonId.NEXT);
			}
		}
	}
	
	
	#region public function

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		is_clicked = false;
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Sets the caption text.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetCaptionText(string text)
	{
		if (null != LabelCaption)
		{
			LabelCaption.text = text;
			
			// The arrows sit symmetrically 40 units outside the caption's edges. A caption 200
			// wide puts the left arrow at x −140 and the right arrow at x 140.
			if((tr_header_arrow_L != null) && (tr_header_arrow_R != null))
			{
				Vector3 adjust_pos = tr_header_arrow_L.localPosition;
				float header_label_width = LabelCaption.transform.localScale.x * LabelCaption.relativeSize.x;
				float header_arrow_padding = 40.0f;
				adjust_pos.x = ((header_label_width / 2.0f) + header_arrow_padding) * -1.0f;
				tr_header_arrow_L.localPosition = adjust_pos;
				
				adjust_pos = tr_header_arrow_R.localPosition;
				adjust_pos.x = ((header_label_width / 2.0f) + header_arrow_padding);
				tr_header_arrow_R.localPosition = adjust_pos;
			}
		}
	}

	/// <summary>
	/// Sets the contents text.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetContentsText(string text)
	{
		if (null != LabelContents)
		{
			LabelContents.text = text;
		}
	}

	/// <summary>
	/// Sets the contents text2.
	/// </summary>
	/// <param name="text">Text.</param>
	public void SetContentsText2(string text)
	{
		if (null != LabelContents2)
		{
			LabelContents2.text = text;
		}
	}

	/// <summary>
	/// Dismiss this instance.
	/// </summary>
	public void Dismiss()
	{
		is_clicked = false;
		this.gameObject.SetActive(false);
	}
	#endregion 

	public void SetDiscountInfo(int discount_rate, int gacha_count, int before_gb, int after_gb)
	{
		Transform discount_info = this.transform.Find("Dialog Box/DiscountInfo");
		if( null != discount_info){
			Transform discount_info_rate = discount_info.Find("Info1");
			if( null != discount_info_rate){
				UILabel _lb = discount_info_rate.gameObject.GetComponent<UILabel>();
				_lb.text = string.Format("[FFFF00]{0}%[-]割引適用中！", discount_rate);
			}
			discount_info_rate = discount_info.Find("Info2_L");
			if( null != discount_info_rate){
				UILabel _lb = discount_info_rate.gameObject.GetComponent<UILabel>();
				// A single pull reads "1回"; any other count reads "N回分".
				_lb.text = string.Format("{0}ゴールデンボール", gacha_count==1 ? "1回" : (gacha_count + "回分"));
			}
			discount_info_rate = discount_info.Find("Info2_R");
			if( null != discount_info_rate){
				UILabel _lb = discount_info_rate.gameObject.GetComponent<UILabel>();
				// 割引前の数字を表示
				var _disp_offset = setBeforeDiscountGb(discount_info.Find("BeforeGb"), before_gb);
				_lb.text = string.Format(" ⇒ [FFFF00]{0}[-] 個", after_gb.ToString());

				// _disp_offsetだけ横要素を右にずらす
				var _pos = discount_info_rate.localPosition;
				_pos.x = 95.0f + _disp_offset;
				discount_info_rate.localPosition = _pos;
			}
			discount_info_rate = discount_info.Find("Info3");
			if( null != discount_info_rate){
				UILabel _lb = discount_info_rate.gameObject.GetComponent<UILabel>();
				// Shows the saved amount: 1500 before and 1200 after shows 300.
				_lb.text = string.Format("（割引されるゴールデンボール　{0}個）", (before_gb - after_gb).ToString());
			}
		}
	}

	private float setBeforeDiscountGb(Transform root, int before_gb)
	{
		// Digit count comes from log10. For 1500, log10 is 3.17, truncated to 3, plus 1 gives 4,
		// so the strike line is four ━ characters. A value of 0 counts as one digit.
		int _gb_num = (before_gb != 0) ? (int)Mathf.Log10(before_gb) + 1 : 1;
		string _disp_str = string.Empty.PadLeft(_gb_num, '━');

		// 割引前の数字
		Transform _root = root.Find( "Count" );
		if( null!=_root){
			UILabel _lb = _root.gameObject.GetComponent<UILabel>();
			_lb.text = string.Format("{0}", before_gb.ToString() );
		}

		float _ret = 0.0f;

		// 割引前の数字の横線とその位置補正
		_root = root.Find("CorrectionLine");
		if( null != _root){
			float _left_pos, _right_pos;

			UILabel _lb = _root.gameObject.GetComponent<UILabel>();
			_lb.text = string.Format("{0}", _disp_str );
			_lb.pivot = UIWidget.Pivot.Left;
			// The line's x is read under a left pivot and then under a right pivot. Half the
			// difference is returned and added to BeforeGb's base x of 70, and the pivot ends as
			// Center.
			_left_pos = _lb.transform.localPosition.x;
			_lb.pivot = UIWidget.Pivot.Right;
			_right_pos = _lb.transform.localPosition.x;
			_lb.pivot = UIWidget.Pivot.Center;

			_ret = (_right_pos - _left_pos)/2.0f;
		}

		var local_pos = root.localPosition;
		local_pos.x =  70.0f + _ret;
		root.localPosition = local_pos;

		return _ret;
	}
}
