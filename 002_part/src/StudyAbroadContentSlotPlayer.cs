/*
 * Shows one study-abroad player slot. SetSlotData stores the player management id, the
 * registration flag and the touch target. It then calls SetPlayerData, which fills the labels,
 * player icon and sub-skill icons, and SetButtonType, which picks the marks and buttons that are
 * live. A negative id means no player is set: the empty image is shown and the icon and skills are
 * skipped. Sub skills come from the player's studied_param entries in LdbMyPlayer, both for the
 * inline icons and for the popup opened by TouchSkillButton.
 */
using UnityEngine;
/// <summary>
/// Study abroad content slot player.
/// </summary>
public class StudyAbroadContentSlotPlayer : MonoBehaviour
{
	public GameObject glpSet; 					//このサイトで使われているイメージはすべて1枚絵です。
	public GameObject glpBrowse; 				//だんだん暗くするとか、枠がでるとかは画像をグレースケールから徐々に1枚絵にしています。
	public GameObject lblPlayer;				//選手名
	public GameObject lblLv;					//選手のレベル
	public GameObject lblSeason;				//今の状態
	public GameObject btnResist; 				//留学選手を登録するボタン
	public UISprite btnRText;					//選手を登録するボタンに書かれている文字のスプライト
	public GameObject sprBase;					//マ
	public GameObject sprResist;				//ー
	public GameObject sprChange;				//ク
	public GameObject sprNoResist;				//登録していないときのイメージ
	public GameObject iconRoot;					//選手アイコンの処理をする場所
	public GameObject [] skillIcons;			//載っているスキルのアイコン
	public GameObject btnSkill;					//獲得予定のスキルの表示ボタン
	public UISprite btnSText;					//獲得予定のスキルの表示ボタンに書かれている文字のスプライト

	/// <summary>
	/// When false, SetButtonType greys out and disables the register button.
	/// </summary>
	private bool isResist;						//登録していないか
	private GameObject touchTarget;				//遷移部分はどのプレハブが受け持つのか
	private long player_mng_id = -1;			//登録している選手

	public void Awake()
	{
		//選手名、選手Lv、選手ｼｰｽﾞﾝの文字をリセットする。
		lblPlayer.GetComponent<UILabel>().text = string.Empty;
		lblLv.GetComponent<UILabel>().text = string.Empty;
		lblSeason.GetComponent<UILabel>().text = string.Empty;
	}

	/// <summary>
	/// Sets the slot data.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="flg">If set to <c>true</c> flg.</param>
	/// <param name="id">Identifier.</param>
	public void SetSlotData(GameObject target,bool flg,long id)
	{
		player_mng_id = id;
		isResist = flg;
		touchTarget = target;
		// The fields are set before these calls because SetPlayerIcon passes touchTarget on to the
		// icon component and both methods read player_mng_id.
		SetPlayerData();
		SetButtonType();
	}

	/// <summary>
	/// Buttons the type.
	/// </summary>
	private void SetButtonType()
	{
		//一旦、すべて無効にする
		sprResist.SetActive(false);
		sprChange.SetActive(false);
		sprBase.SetActive(false);
		// The icon's button message and sound stay off unless the branch below turns them on, so
		// only an empty slot that allows registration reacts to icon taps.
		iconRoot.GetComponent<UIButtonMessage>().enabled = false;
		iconRoot.GetComponent<ButtonSound>().enabled = false;

		//登録していないなら
		if(!isResist)
		{
			sprChange.SetActive(true);
			//ボタンの無効
			btnResist.GetComponent<UIButton>().isEnabled = false;
			//ボタンのテキスト変更
			btnRText.color = Color.grey;

		}
		else
		{
			// When registration is allowed, -1 (no player) shows the base and register marks and
			// makes the icon tappable. A set player shows the change mark instead.
			if(player_mng_id == -1)
			{
				sprBase.SetActive(true);
				sprResist.SetActive(true);
				iconRoot.GetComponent<UIButtonMessage>().enabled = true;
				iconRoot.GetComponent<ButtonSound>().enabled = true;
			}
			else
			{
				sprChange.SetActive(true);
			}
		}
		// The register button object is shown in every case; only its UIButton enabled state and
		// text colour differ.
		btnResist.SetActive(true);

	}
	//選手選択画面に遷移する。
	private void TouchResultButton()
	{
		if(touchTarget!=null)
		{
			// The message is sent with no argument.
			touchTarget.SendMessage("TouchResistPlayerButton");
		}
	}

	/// <summary>
	/// Sets the player data.
	/// </summary>
	private void SetPlayerData()
	{
		//登録されていないなら
		if(player_mng_id < 0)
		{

			//選手を登録してくださいという画面に戻る
			sprNoResist.SetActive(true);
			// The method returns early, so neither the player icon nor the sub-skill icons are
			// built for an empty slot.
			glpSet.SetActive(false);
			return;
		}
		sprNoResist.SetActive(false);
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer mp = lmp.GetPlayerByMngId(player_mng_id);
		PlayerMasterAsset PMA = lmp.GetPlayerMasterByMngId(player_mng_id);
		lblPlayer.GetComponent<UILabel>().text = PMA.name_l;
		// Limits the name label to a width of 385 through the shared utility.
		UI_PDP_Utils.SetUILabelWidth(lblPlayer.GetComponent<UILabel>() , 385.0f);
		//マックスレベルなら赤文字で
		if(mp.level == PMA.level_max)
		{
			// [FF0000] and [FFFFFF] are NGUI colour codes. Level 50 of 50 gives a red "Lv.50/50
			// MAX", after which the colour switches back to white.
			lblLv.GetComponent<UILabel>().text = "[FF0000]Lv." + mp.level +"/"+PMA.level_max +" MAX[FFFFFF]";
		}
		else
		{
			lblLv.GetComponent<UILabel>().text = "Lv." + mp.level+"/"+PMA.level_max;
		}

		//ｼｰｽﾞﾝ名があれば≪　≫で囲んで表示する
		if(PMA.season_name != string.Empty && PMA.season_name != "-1")
		{
			lblSeason.GetComponent<UILabel>().text = "≪" + PMA.season_name + "≫";
		}
		//なければすべてすくだしにする。
		else
		{
			// An empty name or "-1" hides the whole label object instead of only clearing its
			// text.
			lblSeason.SetActive(false);
		}

		SetPlayerIcon();
		SetSubSkillIcon();
	}

	/// <summary>
	/// Sets the player icon.
	/// </summary>
	private void SetPlayerIcon()
	{
		//選手アイコンを生成させる。
		this.gameObject.GetComponent<StudyAbroadSlotPlayerIcon>().SetPlayerIcon(touchTarget,iconRoot,player_mng_id);
	}

	/// <summary>
	/// Sets the sub skill icon.
	/// </summary>
	public void SetSubSkillIcon()
	{
		for(int i = 0 ; i < skillIcons.Length ; i ++)
		{
			// Every icon is hidden first, so icons beyond the abilities found stay hidden.
			skillIcons[i].SetActive(false);
		}
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer mp = lmp.GetPlayerByMngId(player_mng_id);

		int subSkillCount = 0;
		if (mp.studied_param != null)
		{

			// Icons are filled in order across all studied entries. Entry 0 with abilities {5, 8,
			// -1} and entry 1 with {3} fill skillIcons 0, 1 and 2. Entries with a null ability
			// array are skipped.
			for (int student = 0; student < mp.studied_param.Length; ++student)
			{
				if (mp.studied_param[student].get_ability_id == null)
				{
					continue;
				}

				for (int a = 0; a < mp.studied_param[student].get_ability_id.Length; ++a)
				{
					// 定数_ゲーム_"なし"時の値です。
					const int subSkillId = -1;
					int abilityId = mp.studied_param[student].get_ability_id[a];
					if (abilityId == subSkillId)
					{
						// -1 ends that entry's list, and any ids after it are ignored.
						break;
					}
					skillIcons[subSkillCount].GetComponent<SubSkillIcon>().Init(abilityId);
					skillIcons[subSkillCount].SetActive(true);
					subSkillCount++;
				}
			}
		}

		//何もセットされていないときは押させないようにする。
		if(subSkillCount == 0)
		{
			btnSkill.GetComponent<UIButton>().isEnabled = false;

			//ボタンのテキスト変更
			btnSText.color = Color.grey;
		}
	}

	// サブスキル説明ポップアップ
	//どの選手のサブスキルか決めて遷移する。
	public void TouchSkillButton()
	{
		// The popup is opened from the nearest SeqBase up the hierarchy, at z = -10.
		SeqBase currentSeq = NGUITools.FindInParents<SeqBase>(gameObject);
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_subskill", new Vector3(0, 0, -10), currentSeq);
		ui_popup_subskill s = popup.GetComponent<ui_popup_subskill>();
		s.SetTitle("習得済みサブスキル");
		LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
		LdbMyPlayer.MyPlayer mp = lmp.GetPlayerByMngId(player_mng_id);

		if (mp.studied_param != null)
		{

			for (int student = 0; student < mp.studied_param.Length; ++student)
			{
				if (mp.studied_param[student].get_ability_id == null)
				{
					continue;
				}

				// This is the same walk as in SetSubSkillIcon, so the popup lists the same ids in
				// the same order. SetLayout runs once, after every id has been added.
				for (int a = 0; a < mp.studied_param[student].get_ability_id.Length; ++a)
				{
					// 定数_ゲーム_"なし"時の値です。
					const int subSkillId = -1;
					int abilityId = mp.studied_param[student].get_ability_id[a];
					if (abilityId == subSkillId)
					{
						break;
					}
					s.AddSubSkill(mp.studied_param[student].get_ability_id[a]);
				}
			}
		}
		s.SetLayout();
	}

}
