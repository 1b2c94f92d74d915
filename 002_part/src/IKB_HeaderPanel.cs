/*
 * Switches the header between screen modes by turning on the title object (left side) and the
 * popup object (right side) that belong to the given mode, and turning the other ones off.
 * SetScreenUI is the entry point. Each case sets every object it names explicitly, so the result
 * does not depend on the previous mode, except for the objects a case leaves out. Every reference
 * is null-checked, so any of them may be left unassigned in the inspector. Start caches the arena
 * selection popup component, and SortTeamMembers refreshes the player icons placed under this
 * object.
 */
using UnityEngine;

/***
 *@brief ヘッダーの表示を管理する
 */
public class IKB_HeaderPanel : MonoBehaviour
{
	/*** ヘッダータイトル:売却ボタン */
	public GameObject baikyakuHeaderTitle;
	/*** ヘッダータイトル:育成ボタン */
	public GameObject ikuseiHeaderTitle;
	/*** ヘッダータイトル:覚醒ボタン */
	public GameObject kakuseiHeaderTitle;
	/*** ヘッダータイトル:登録ボタン */
	public GameObject tourokuHeaderTitle;
	/*** ヘッダータイトル:スキル取得ボタン */
	public GameObject skillSyuutokuHeaderTitle;
	/*** ヘッダータイトル:留学モード選手選択ボタン */
	public GameObject studyAbroadPlayerSelectHeaderTitle;
	/*** ヘッダータイトル:円形モード選手選択ボタン */
	public GameObject ArenaPlayerSelectHeaderTitle;
	// ↓ヘッダーポップアップ
	/*** ヘッダーポップアップ:売却ボタン */
	public GameObject baikyakuHeaderPopup;
	/*** ヘッダーポップアップ:育成ボタン */
	public GameObject ikuseiHeaderPopup;
	/*** ヘッダーポップアップ:覚醒ボタン */
	public GameObject kakuseiHeaderPopup;
	/*** ヘッダーポップアップ:登録ボタン */
	public GameObject tourokuHeaderPopup;
	/*** ヘッダーポップアップ:スキル取得ボタン */
	public GameObject skillSyuutokuHeaderPopup;
	/*** ヘッダーポップアップ:留学モード選手選択ボタン */
	public GameObject studyAbroadPlayerSelectHeaderPopup;
	/*** ヘッダーポップアップ:円形モード選手選択ボタン */
	public GameObject ArenaPlayerSelectHeaderPopup;
	/*** ヘッダーの水平線 */
	public GameObject headerLine;
	// ↑ヘッダーポップアップ

	// 各ボタンのポップアップ取得用
	public ArenaPlayerSelect_Popup arenaPlayerSelectPopup;

	/// <summary>
	/// Runs once before the first frame. arenaPlayerSelectPopup is overwritten only when
	/// ArenaPlayerSelectHeaderPopup is assigned; otherwise the public field keeps whatever the
	/// inspector gave it.
	/// </summary>
	void Start()
	{
		// 円形モードでのポップアップ取得
		if( null != ArenaPlayerSelectHeaderPopup )
		{
			// GetComponent yields null when the object carries no ArenaPlayerSelect_Popup, so the
			// cached field can still be null after Start.
			arenaPlayerSelectPopup = ArenaPlayerSelectHeaderPopup.GetComponent<ArenaPlayerSelect_Popup>();
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	/***
	 * 各スクリーンの情報に応じてUIを切り替えます
	 * @param screenMode 現在表示しているポップアップのモード
	 */
	public void SetScreenUI(IKB_MainSetting.ScreenMode screenMode)
	{
		// Every case follows the same pattern: at most one title and one popup end up active, and
		// the rest it names are set inactive. A mode with no case here leaves every header object
		// untouched. A new header pair has to be added to every case, or it keeps whatever state
		// the last mode gave it.
		switch (screenMode)
		{
		// None hides all six titles and six popups it names. The studyAbroadPlayerSelect title and
		// popup are not touched here, so they keep their previous state.
		case IKB_MainSetting.ScreenMode.None:
			if (null != this.baikyakuHeaderTitle)
			{
				this.baikyakuHeaderTitle.SetActive(false);
			}
			if (null != this.ikuseiHeaderTitle)
			{
				this.ikuseiHeaderTitle.SetActive(false);
			}
			if (null != this.kakuseiHeaderTitle)
			{
				this.kakuseiHeaderTitle.SetActive(false);
			}
			if (null != this.tourokuHeaderTitle)
			{
				this.tourokuHeaderTitle.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderTitle) { this.skillSyuutokuHeaderTitle.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderTitle)
			{
				this.ArenaPlayerSelectHeaderTitle.SetActive(false);
			}
			if (null != this.baikyakuHeaderPopup)
			{
				this.baikyakuHeaderPopup.SetActive(false);
			}
			if (null != this.ikuseiHeaderPopup)
			{
				this.ikuseiHeaderPopup.SetActive(false);
			}
			if (null != this.kakuseiHeaderPopup)
			{
				this.kakuseiHeaderPopup.SetActive(false);
			}
			if (null != this.tourokuHeaderPopup)
			{
				this.tourokuHeaderPopup.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderPopup){ this.skillSyuutokuHeaderPopup.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderPopup)
			{
				this.ArenaPlayerSelectHeaderPopup.SetActive(false);
			}
			break;
		// Baikyaku shows baikyakuHeaderTitle and baikyakuHeaderPopup together. As in None, the
		// studyAbroadPlayerSelect objects and headerLine are left as they were.
		case IKB_MainSetting.ScreenMode.Baikyaku:
			if (null != this.baikyakuHeaderTitle)
			{
				this.baikyakuHeaderTitle.SetActive(true);
			}
			if (null != this.ikuseiHeaderTitle)
			{
				this.ikuseiHeaderTitle.SetActive(false);
			}
			if (null != this.kakuseiHeaderTitle)
			{
				this.kakuseiHeaderTitle.SetActive(false);
			}
			if (null != this.tourokuHeaderTitle)
			{
				this.tourokuHeaderTitle.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderTitle) { this.skillSyuutokuHeaderTitle.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderTitle)
			{
				this.ArenaPlayerSelectHeaderTitle.SetActive(false);
			}
			if (null != this.baikyakuHeaderPopup)
			{
				this.baikyakuHeaderPopup.SetActive(true);
			}
			if (null != this.ikuseiHeaderPopup)
			{
				this.ikuseiHeaderPopup.SetActive(false);
			}
			if (null != this.kakuseiHeaderPopup)
			{
				this.kakuseiHeaderPopup.SetActive(false);
			}
			if (null != this.tourokuHeaderPopup)
			{
				this.tourokuHeaderPopup.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderPopup) { this.skillSyuutokuHeaderPopup.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderPopup)
			{
				this.ArenaPlayerSelectHeaderPopup.SetActive(false);
			}
			break;
		// Ikusei applies the same pattern with the ikusei pair, again leaving the
		// studyAbroadPlayerSelect objects alone.
		case IKB_MainSetting.ScreenMode.Ikusei:
			if (null != this.baikyakuHeaderTitle)
			{
				this.baikyakuHeaderTitle.SetActive(false);
			}
			if (null != this.ikuseiHeaderTitle)
			{
				this.ikuseiHeaderTitle.SetActive(true);
			}
			if (null != this.kakuseiHeaderTitle)
			{
				this.kakuseiHeaderTitle.SetActive(false);
			}
			if (null != this.tourokuHeaderTitle)
			{
				this.tourokuHeaderTitle.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderTitle) { this.skillSyuutokuHeaderTitle.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderTitle)
			{
				this.ArenaPlayerSelectHeaderTitle.SetActive(false);
			}
			if (null != this.baikyakuHeaderPopup)
			{
				this.baikyakuHeaderPopup.SetActive(false);
			}
			if (null != this.ikuseiHeaderPopup)
			{
				this.ikuseiHeaderPopup.SetActive(true);
			}
			if (null != this.kakuseiHeaderPopup)
			{
				this.kakuseiHeaderPopup.SetActive(false);
			}
			if (null != this.tourokuHeaderPopup)
			{
				this.tourokuHeaderPopup.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderPopup) { this.skillSyuutokuHeaderPopup.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderPopup)
			{
				this.ArenaPlayerSelectHeaderPopup.SetActive(false);
			}
			break;
		// Kakusei leaves only the kakusei pair active among the objects this case touches.
		case IKB_MainSetting.ScreenMode.Kakusei:
			if (null != this.baikyakuHeaderTitle)
			{
				this.baikyakuHeaderTitle.SetActive(false);
			}
			if (null != this.ikuseiHeaderTitle)
			{
				this.ikuseiHeaderTitle.SetActive(false);
			}
			if (null != this.kakuseiHeaderTitle)
			{
				this.kakuseiHeaderTitle.SetActive(true);
			}
			if (null != this.tourokuHeaderTitle)
			{
				this.tourokuHeaderTitle.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderTitle) { this.skillSyuutokuHeaderTitle.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderTitle)
			{
				this.ArenaPlayerSelectHeaderTitle.SetActive(false);
			}
			if (null != this.baikyakuHeaderPopup)
			{
				this.baikyakuHeaderPopup.SetActive(false);
			}
			if (null != this.ikuseiHeaderPopup)
			{
				this.ikuseiHeaderPopup.SetActive(false);
			}
			if (null != this.kakuseiHeaderPopup)
			{
				this.kakuseiHeaderPopup.SetActive(true);
			}
			if (null != this.tourokuHeaderPopup)
			{
				this.tourokuHeaderPopup.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderPopup) { this.skillSyuutokuHeaderPopup.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderPopup)
			{
				this.ArenaPlayerSelectHeaderPopup.SetActive(false);
			}
			break;
		// Touroku differs from the other cases. No title is turned on, including
		// tourokuHeaderTitle; only tourokuHeaderPopup becomes active, and headerLine is hidden.
		case IKB_MainSetting.ScreenMode.Touroku:
			if (null != this.baikyakuHeaderTitle)
			{
				this.baikyakuHeaderTitle.SetActive(false);
			}
			if (null != this.ikuseiHeaderTitle)
			{
				this.ikuseiHeaderTitle.SetActive(false);
			}
			if (null != this.kakuseiHeaderTitle)
			{
				this.kakuseiHeaderTitle.SetActive(false);
			}
			if (null != this.tourokuHeaderTitle)
			{
				this.tourokuHeaderTitle.SetActive(false);
			}
			if (null != this.skillSyuutokuHeaderTitle) { this.skillSyuutokuHeaderTitle.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderTitle)
			{
				this.ArenaPlayerSelectHeaderTitle.SetActive(false);
			}

			// This is the only call in the class that changes headerLine.
			if (null != this.headerLine)
			{
				this.headerLine.SetActive(false);
			}
			if (null != this.baikyakuHeaderPopup)
			{
				this.baikyakuHeaderPopup.SetActive(false);
			}
			if (null != this.ikuseiHeaderPopup)
			{
				this.ikuseiHeaderPopup.SetActive(false);
			}
			if (null != this.kakuseiHeaderPopup)
			{
				this.kakuseiHeaderPopup.SetActive(false);
			}
			if (null != this.tourokuHeaderPopup)
			{
				this.tourokuHeaderPopup.SetActive(true);
			}
			if (null != this.skillSyuutokuHeaderPopup) { this.skillSyuutokuHeaderPopup.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderPopup)
			{
				this.ArenaPlayerSelectHeaderPopup.SetActive(false);
			}
			break;
		// SkillSyuutoku turns on the skillSyuutoku pair. The studyAbroadPlayerSelect objects are
		// still left unchanged, so if SAPlayerSelect was shown before, its pair stays visible
		// alongside this one.
		case IKB_MainSetting.ScreenMode.SkillSyuutoku:
			// ヘッダー左側
			if (null != this.baikyakuHeaderTitle) { this.baikyakuHeaderTitle.SetActive(false); }
			if (null != this.ikuseiHeaderTitle) { this.ikuseiHeaderTitle.SetActive(false); }
			if (null != this.kakuseiHeaderTitle) { this.kakuseiHeaderTitle.SetActive(false); }
			if (null != this.tourokuHeaderTitle) { this.tourokuHeaderTitle.SetActive(false); }
			if (null != this.skillSyuutokuHeaderTitle) { this.skillSyuutokuHeaderTitle.SetActive(true); }
			if (null != this.ArenaPlayerSelectHeaderTitle) { this.ArenaPlayerSelectHeaderTitle.SetActive(false); }

			// ヘッダー右側
			if (null != this.baikyakuHeaderPopup) { this.baikyakuHeaderPopup.SetActive(false); }
			if (null != this.ikuseiHeaderPopup) { this.ikuseiHeaderPopup.SetActive(false); }
			if (null != this.kakuseiHeaderPopup) { this.kakuseiHeaderPopup.SetActive(false); }
			if (null != this.tourokuHeaderPopup) { this.tourokuHeaderPopup.SetActive(false); }
			if (null != this.skillSyuutokuHeaderPopup) { this.skillSyuutokuHeaderPopup.SetActive(true); }
			if (null != this.ArenaPlayerSelectHeaderPopup) { this.ArenaPlayerSelectHeaderPopup.SetActive(false); }
			break;
		// SAPlayerSelect is one of only two cases that set the studyAbroadPlayerSelect title and
		// popup, here to active.
		case IKB_MainSetting.ScreenMode.SAPlayerSelect:
			// ヘッダー左側
			if (null != this.baikyakuHeaderTitle) { this.baikyakuHeaderTitle.SetActive(false); }
			if (null != this.ikuseiHeaderTitle) { this.ikuseiHeaderTitle.SetActive(false); }
			if (null != this.kakuseiHeaderTitle) { this.kakuseiHeaderTitle.SetActive(false); }
			if (null != this.tourokuHeaderTitle) { this.tourokuHeaderTitle.SetActive(false); }
			if (null != this.studyAbroadPlayerSelectHeaderTitle) { this.studyAbroadPlayerSelectHeaderTitle.SetActive(true); }
			if (null != this.skillSyuutokuHeaderTitle) { this.skillSyuutokuHeaderTitle.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderTitle) { this.ArenaPlayerSelectHeaderTitle.SetActive(false); }

			// ヘッダー右側
			if (null != this.baikyakuHeaderPopup) { this.baikyakuHeaderPopup.SetActive(false); }
			if (null != this.ikuseiHeaderPopup) { this.ikuseiHeaderPopup.SetActive(false); }
			if (null != this.kakuseiHeaderPopup) { this.kakuseiHeaderPopup.SetActive(false); }
			if (null != this.tourokuHeaderPopup) { this.tourokuHeaderPopup.SetActive(false); }
			if (null != this.studyAbroadPlayerSelectHeaderPopup) { this.studyAbroadPlayerSelectHeaderPopup.SetActive(true); }
			if (null != this.skillSyuutokuHeaderPopup) { this.skillSyuutokuHeaderPopup.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderPopup) { this.ArenaPlayerSelectHeaderPopup.SetActive(false); }
			break;
		// ArenaPlayerSelect also hides the studyAbroadPlayerSelect pair. Switching from
		// SAPlayerSelect to this mode therefore clears that pair, while switching from
		// SAPlayerSelect to Baikyaku, Ikusei, Kakusei, Touroku or SkillSyuutoku does not.
		case IKB_MainSetting.ScreenMode.ArenaPlayerSelect:
			// ヘッダー左側
			if (null != this.baikyakuHeaderTitle) { this.baikyakuHeaderTitle.SetActive(false); }
			if (null != this.ikuseiHeaderTitle) { this.ikuseiHeaderTitle.SetActive(false); }
			if (null != this.kakuseiHeaderTitle) { this.kakuseiHeaderTitle.SetActive(false); }
			if (null != this.tourokuHeaderTitle) { this.tourokuHeaderTitle.SetActive(false); }
			if (null != this.studyAbroadPlayerSelectHeaderTitle) { this.studyAbroadPlayerSelectHeaderTitle.SetActive(false); }
			if (null != this.skillSyuutokuHeaderTitle) { this.skillSyuutokuHeaderTitle.SetActive(false); }
			if (null != this.ArenaPlayerSelectHeaderTitle) { this.ArenaPlayerSelectHeaderTitle.SetActive(true); }

			// ヘッダー右側
			if (null != this.baikyakuHeaderPopup) { this.baikyakuHeaderPopup.SetActive(false); }
			if (null != this.ikuseiHeaderPopup) { this.ikuseiHeaderPopup.SetActive(false); }
			if (null != this.kakuseiHeaderPopup) { this.kakuseiHeaderPopup.SetActive(false); }
			if (null != this.tourokuHeaderPopup) { this.tourokuHeaderPopup.SetActive(false); }
			if (null != this.studyAbroadPlayerSelectHeaderPopup) { this.studyAbroadPlayerSelectHeaderPopup.SetActive(false); }
			if (null != this.skillSyuutokuHeaderPopup) { this.skillSyuutokuHeaderPopup.SetActive(false); }
			// The popup shown here is the same object from which Start read
			// arenaPlayerSelectPopup.
			if (null != this.ArenaPlayerSelectHeaderPopup) { this.ArenaPlayerSelectHeaderPopup.SetActive(true); }
			break;
		}
	}

	// 子にある選手アイコンの切り替え情報を設定する
    public void SortTeamMembers()
    {
        // GetComponentsInChildren searches this object and its descendants and, called without
        // arguments, skips inactive ones, so icons under hidden objects are not updated. Nothing
        // is reordered: each icon found only has SetSwitchInfo called on its playerIconTypeC.
        IKB_IconPlayer[] playersObj = base.gameObject.GetComponentsInChildren<IKB_IconPlayer>();
        for (int i = 0; i < playersObj.Length; i++)
        {
            // playerIconTypeC is not null-checked here, so every active IKB_IconPlayer under this
            // object needs it assigned.
            playersObj[i].playerIconTypeC.SetSwitchInfo();
        }
    }
}
