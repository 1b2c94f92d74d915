/*
 * Handles the back and confirm buttons of the birth month and year screen. Both close any open
 * pulldown and re-enable the footer; confirm parses the two labels, computes an age, and then
 * either saves the birth date and leaves or shows an error popup.
 */
using UnityEngine;

public class ui_age_option_top : SeqBase
{
	private bool isTouchBack = false;
    private bool isTouchDecision = false;
    public string backFunctionName = "TouchBackButton";
    public string decisionFunctionName = "TouchDecisionButton";
    public UILabel []ageLabel;							//ageLabelの配列
    public GameObject target;
	private LdbUser lu;
    public bool IsTouchBack { get { return isTouchBack; } }
    public bool IsTouchDecision { get { return isTouchDecision; } }
    // Use this for initialization
	protected void Start ()
	{
        lu = LDBManager.Instance.GetTable<LdbUser>();
		on_back_button = TouchBackButton;
	}
	protected void TouchBackButton()
	{
		// 遷移処理中
		if(SequenceManager.Instance.IsChanging()) return;

		target.SendMessage("closePulldown",SendMessageOptions.DontRequireReceiver);

		//UIコンポーネントを再度有効化
		Singleton<Footer>.Instance.Enabled();
		Singleton<Footer>.Instance.ETCButtonIsActive();

        isTouchBack = true;
		TouchBack();
	}
	protected void TouchDecisionButton()										//誕生月と誕生年が年齢制限に満ち足りているかをチェックし、遷移する関数
	{
		if(SequenceManager.Instance.IsChanging()) return;

		//UIコンポーネントを再度有効化
		Singleton<Footer>.Instance.Enabled();
		Singleton<Footer>.Instance.ETCButtonIsActive();
		target.SendMessage("closePulldown",SendMessageOptions.DontRequireReceiver);

		// Each label ends with a one-character unit, so the last character is cut before parsing,
		// e.g. a label of 12 plus the month suffix parses to 12.
		string month = ageLabel[0].text.Substring(0,ageLabel[0].text.Length-1);
		int mon;
		int.TryParse(month,out mon);
		string year = ageLabel[1].text.Substring(0,ageLabel[1].text.Length-1);
		int yea;
		int.TryParse(year,out yea);

		//現在の年齢
		int age;
		age = ( (System.DateTime.Today).Year ) - yea;
		// One year is subtracted when the birth month is later than the current month; the day of
		// the month is not used.
		if( (System.DateTime.Today).Month - mon < 0)
		{
			age--;
		}

		// A negative age means a birth month or year in the future, which gets the error popup
		// instead of being saved.
		if(age >= 0 )//年齢が制限に反していないかチェックする（各国のオプションの年齢制限が0歳から始まるのか1歳からなのかで、判定を調整する必要がある）
		{
			lu.Birth_month = mon;
			lu.Birth_year = yea;
			lu.UpdateBirth(null);
			//遷移
            isTouchDecision = true;
			TouchBack();
		}
		else
		{
			GameObject popup= SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
			popup.GetComponent<ui_popup_message>().SetTitle("年齢認証エラー", false, 0f);
			popup.GetComponent<ui_popup_message>().message.text = "無効な値です。";
			popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}
}
