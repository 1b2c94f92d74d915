/*
 * Fills one club row used by both the content screen and the club choice screen. Given a country
 * index and a club index into the LdbStudyAbroad table, it writes the club's name, time, raised
 * ability, cost and remaining uses, loads its emblem and picks which button sprite is shown.
 * Touches on the row are forwarded by SendMessage to the screen object passed as touchTarget,
 * using names those screens implement, so the row itself writes no table data. SetSlotData has to
 * run first; SetIsSelect follows it and reroutes the button for rows that cannot be chosen.
 */
using UnityEngine;

public class StudyAbroadContentSlotClub : MonoBehaviour {
	private GameObject touchTarget;
	public GameObject glpSet;
	public GameObject glpBrowse;
	public GameObject lblClub;
	public GameObject lblTime;
	public GameObject btnResist;
	public UISprite btnRText;
	public GameObject sprBase;
	public GameObject sprResist;
	public GameObject sprChange;
	public GameObject sprSelect;
	public GameObject lblUpParam;
	public GameObject lblCondition;
	public GameObject lblLimit;
	public GameObject sprNoResist;
	public GameObject iconRoot;
	public GameObject iconClub;
	public GameObject btnSkill;
	public UISprite btnSText;

	// Resist決まってるかどうか
	private bool isResist;
	// 倶楽部確定済みか
	private bool isClubSelect;
	// スロットの状態
	private int country_index = -1;
	private int club_index = -1;
	// club_icon_id
	private int club_icon_id = -1;
	// 留学メッセージ
	private string itemMessage = "";
//-----------------------------------------------------------------------------
// standard function
//-----------------------------------------------------------------------------
	/// <summary>
	/// メインオブジェクトからスロットの情報を渡される
	/// </summary>
	public void SetSlotData(GameObject target, bool flg, int country, int club, bool clubSelect = false)
	{
		country_index = country;
		club_index = club;
		// SetClubData must run before SetButtonType because it sets club_icon_id, which
		// SetButtonType checks.
		SetClubData();

		isResist = flg;
		touchTarget = target;
		isClubSelect = clubSelect;
		SetButtonType();
	}

	/// <summary>
	/// ボタンの種類の設定
	/// </summary>
	private void SetButtonType() {
		sprResist.SetActive(false);
		sprChange.SetActive(false);
		sprSelect.SetActive(false);
		sprBase.SetActive(false);
		// All sprites and the icon's touch handling are reset first, so only the sprites chosen
		// below stay visible.
		iconRoot.GetComponent<UIButtonMessage>().enabled = false;
		iconRoot.GetComponent<ButtonSound>().enabled = false;

		// セットボタンの画像を変更
		if(!isResist) {
			sprChange.SetActive(true);
			btnResist.GetComponent<UIButton>().isEnabled = false;
			btnRText.color = Color.gray;
		}
		else {
			// An editable row with no club makes the emblem area touchable and shows the register
			// sprite. With a club it shows the select sprite on the club choice screen and the
			// change sprite elsewhere.
			if( club_icon_id == -1 )
			{
				iconRoot.GetComponent<UIButtonMessage>().enabled = true;
				iconRoot.GetComponent<ButtonSound>().enabled = true;
				sprResist.SetActive(true);
				sprBase.SetActive(true);
			}
			else{
				if(isClubSelect) {
					sprSelect.SetActive(true);
				}
				else {
					sprChange.SetActive(true);
				}
			}
		}
		btnResist.SetActive(true);
	}

	/// <summary>
	/// 倶楽部再選択 ※ Resistの変数を使いたくないだけ
	/// </summary>
	private void TouchResultButton()
	{
		if(touchTarget != null) {
			// Packed as {country index, club index}, the form that
			// StudyAbroadClub.TouchResistClubButton reads.
			int[] clubData = new int[2];
			clubData[0] = country_index;
			clubData[1] = club_index;
			touchTarget.SendMessage("TouchResistClubButton", clubData);
		}
	}
	/// <summary>
	/// 留学先決定ボタン、リソース不足のCallbackSend
	/// </summary>
	private void TouchNoResistButton()
	{
		// itemMessage is set by SetIsSelect case 1, the same case that routes the button here.
		touchTarget.SendMessage("TouchNoResistClubButton", itemMessage);
	}
	/// <summary>
	/// 留学先決定ボタン、留学回数切れのCallbackSend
	/// </summary>
	private void TouchNoResistLimitButton()
	{
		touchTarget.SendMessage("TouchNoResistLimitButton");
	}

	/// <summary>
	/// 倶楽部データの設定（倶楽部選択画面でも使用する
	/// </summary>
	private void SetClubData()
	{
		// A negative index means no club yet: the row shows the no-club sprite, hides the info
		// group and returns, leaving the labels and icon untouched.
		if(club_index < 0 || country_index < 0) {
			sprNoResist.SetActive(true);
			glpSet.SetActive(false);
			return;
		}
		sprNoResist.SetActive(false);
		LdbStudyAbroad ldb = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		lblClub.GetComponent<UILabel>().text = ldb.countryData[country_index].club[club_index].name;	// 倶楽部名
		lblTime.GetComponent<UILabel>().text = "所要時間:";	// 所要時間
		// needTime is in minutes, split into hours and leftover minutes with zero parts left out:
		// 135 gives 所要時間:2時間15分, 60 gives 所要時間:1時間, and 0 leaves only 所要時間:.
		if(ldb.countryData[country_index].club[club_index].needTime / 60 > 0) {
			lblTime.GetComponent<UILabel>().text += (ldb.countryData[country_index].club[club_index].needTime / 60)
				.ToString() + "時間";
		}
		if(ldb.countryData[country_index].club[club_index].needTime % 60 > 0) {
			lblTime.GetComponent<UILabel>().text += (ldb.countryData[country_index].club[club_index].needTime % 60)
				.ToString() + "分";
		}
		lblUpParam.GetComponent<UILabel>().text = ldb.countryData[country_index].club[club_index].upParam;	// 能力名
		lblCondition.GetComponent<UILabel>().text = ldb.countryData[country_index].club[club_index].conditionName
			+ "×" + ldb.countryData[country_index].club[club_index].conditionNum.ToString();
		// Clubs without a use limit show 制限なし; limited ones show the remaining count, drawn red at
		// 0.
		if(ldb.countryData[country_index].club[club_index].study_limit) {
			lblLimit.GetComponent<UILabel>().text = ldb.countryData[country_index].club[club_index].limit_num
				.ToString();
			// 0になってたら赤にする
			if(ldb.countryData[country_index].club[club_index].limit_num == 0) {
				lblLimit.GetComponent<UILabel>().color = new Color(255, 0, 0);
			}
		} else {
			lblLimit.GetComponent<UILabel>().text = "制限なし";
		}
		
		// 表示領域をからはみ出すなら縮める
		Vector3 s = lblUpParam.GetComponent<UILabel>().transform.localScale;
		// The label is squeezed horizontally only when its drawn width passes 528: a scale of 1
		// with a relative width of 600 becomes 528/600 = 0.88. The condition label below works the
		// same way with 308.
		if(528 < s.x * lblUpParam.GetComponent<UILabel>().relativeSize.x) {
			float ns = 528 / (s.x * lblUpParam.GetComponent<UILabel>().relativeSize.x);
			s.x =  s.x * ns;
			lblUpParam.GetComponent<UILabel>().transform.localScale = s;
		}
		s = lblCondition.GetComponent<UILabel>().transform.localScale;
		if(308 < s.x * lblCondition.GetComponent<UILabel>().relativeSize.x) {
			float ns = 308 / (s.x * lblCondition.GetComponent<UILabel>().relativeSize.x);
			s.x =  s.x * ns;
			lblCondition.GetComponent<UILabel>().transform.localScale = s;
		}

		// 倶楽部アイコン
		SetClubIcon();
		// Sサブイコンが習得できる場合のみ能力UPボタンを活かす
		SetSubSkillIcon();
	}

	/// <summary>
	/// Sサブイコンボタンの制御 能力が０ならボタンが死ぬ
	/// </summary>
	private void SetSubSkillIcon() {
		LdbStudyAbroad ldb = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		int cnt = 0;
		// Counts abilities up to the first -1, which ends the list. With none, the skill button is
		// grayed out; nothing here turns it back on.
		for(int i = 0; i < ldb.countryData[country_index].club[club_index].getAbility.Length; ++i) {
			if(ldb.countryData[country_index].club[club_index].getAbility[i] == -1) break;
			cnt++;
		}
		if(cnt == 0) {
			btnSkill.GetComponent<UIButton>().isEnabled = false;
			btnSText.color = Color.gray;
		}
	}

	/// <summary>
	/// Club アイコンの処理
	/// </summary>
	private void SetClubIcon() {
		LdbStudyAbroad ldb = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		club_icon_id = ldb.countryData[country_index].club[club_index].emblemId;
		// new code アイコン読みとはDLされるかfromLocalが発生する
		LoadABEmblem.Instance.CreateEmblem(iconClub, club_icon_id);
		LoadABEmblem.Instance.UnloadAssetBundle();
	}


	/// <summary>
	/// リザルトボタンを選択不能に（必要経費不足とか回数不足）
	/// </summary>
	/// <param name="eType"></param>
	public void SetIsSelect(int eType)
	{
		// 1 marks a cost shortage and 2 a use limit. Both keep the button live but point it at a
		// warning handler instead of selection, and tint the matching label red; any other value
		// changes nothing.
		switch(eType) {
			case 1:	// 必要経費不足
				btnResist.GetComponent<UIButton>().isEnabled = true;
				btnRText.color = Color.white;
				btnResist.GetComponent<UIButtonMessage>().functionName = "TouchNoResistButton";
				lblCondition.GetComponent<UILabel>().text = "[FF0000]" + lblCondition.GetComponent<UILabel>().text + "[FFFFFF]";
				LdbStudyAbroad ldb = LDBManager.Instance.GetTable<LdbStudyAbroad>();
				itemMessage = ldb.GetItemNotAvailableMessage(country_index, club_index);
				break;
			case 2: // 留学回数制限
				btnResist.GetComponent<UIButton>().isEnabled = true;
				btnRText.color = Color.white;
				btnResist.GetComponent<UIButtonMessage>().functionName = "TouchNoResistLimitButton";
				lblLimit.GetComponent<UILabel>().text = "[FF0000]" + lblLimit.GetComponent<UILabel>().text + "[FFFFFF]";
				break;
		}
	}


	/// <summary>
	/// サブスキルボタン押下
	/// </summary>
	public void TouchSkillButton() {
		// The popup is opened against the nearest SeqBase up the hierarchy, which is the screen
		// holding this row.
		SeqBase seq = NGUITools.FindInParents<SeqBase>(this.gameObject);
		GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_subskill", new Vector3(0, 0, -10), seq);
		ui_popup_subskill ps = go.GetComponent<ui_popup_subskill>();
		ps.SetTitle("主な習得可能サブスキル");
		ps.SetMessage("リストにある習得可能なサブスキルは一部です\nこれ以外にも習得する事があります");

		LdbStudyAbroad ldb = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		// Lists abilities in table order, stopping at the first -1 just as SetSubSkillIcon counts
		// them.
		for(int i = 0; i < ldb.countryData[country_index].club[club_index].getAbility.Length; ++i) {
			if(ldb.countryData[country_index].club[club_index].getAbility[i] == -1) break;
			ps.AddSubSkill(ldb.countryData[country_index].club[club_index].getAbility[i]);
		}
		ps.SetLayout();
	}
}
