/*
 * Runs the screen sequence for choosing a team formation. On wake it hides the header and footer
 * and looks up the ui_player_hensei screen. Init then places this screen in front, finds the
 * current deck's formation and hands it to the header and formation managers. Category, page and
 * decide events from those parts update the header name. Deciding writes the formation and its
 * eleven field positions into the deck, notifies ui_player_hensei and returns to it.
 */
using UnityEngine;

public class SeqFormationSelect : SeqBase
{
	//--------------------------------------------------------------
	public	GameObject	teamColorObj;
	public	GameObject	formationObj;
	//--------------------------------------------------------------

	// Inspector attach object.
	public	UI_FSP_HeaderManager			header_manager;
	public	UI_FSP_FormationManager			formations_manager;

	private GameObject	go_player_hensei;
	private GameObject	go_player_icon_rtex_root;

	public float offsetY = 100f;

	// Use this for initialization
	void Awake()
	{
		// Back presses go through TouchBackButton, which returns to ui_player_hensei.
		on_back_button = TouchBackButton;

		UI_get_comm_datas.SetLdbMyPlayer();

		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();

		// May be null if that screen is not open; OnSelectedFormation then skips its notification.
		go_player_hensei = GameObject.Find("UI Root (2D)/UICamera/ui_player_hensei(Clone)");

		go_player_icon_rtex_root = GameObject.Find("UI Root (PlayerIcons)(Clone)");
		if (null != go_player_icon_rtex_root)
		{
			go_player_icon_rtex_root.SetActive(false);
		}
		
	}
	// Use this for initialization
	void Start()
	{
		Init();
	}

	void Update()
	{
		base.Update();
	}


	public void Init(float pos_z = -10)
	{
		// The team colour panel shows only when it is assigned, a head coach is set and any of
		// skill slots 0, 1 or 2 has a team colour skill; formationObj then moves down by offsetY,
		// again on each such Init call.
		if (teamColorObj != null && UI_get_comm_datas.IsHeadCoachSet()) {
			if (UI_get_comm_datas.HasTeamColorSkill(0) || UI_get_comm_datas.HasTeamColorSkill(1) || UI_get_comm_datas.HasTeamColorSkill(2)) {
				teamColorObj.SetActive(true);
				if (formationObj != null) {
					Vector3 pos = formationObj.transform.localPosition;
					pos.y -= offsetY;
					formationObj.transform.localPosition = pos;
				}

			}
		}

		// 親Sequenceから奥に移動するのは当然なので(控えめにいって...)
		Vector3 v3_pos = this.transform.localPosition;
		v3_pos.z = pos_z;
		this.transform.localPosition = v3_pos;

		// 現在デッキのフォーメーション
		int		now_formation_id = 12;
				LdbUser	ldb_user = LDBManager.Instance.GetTable<LdbUser>();
			int	deck_id	= ldb_user.Deck_id;
			LdbDeck	ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
			for (int i = 0; i < ldb_deck.decks.Length; ++i)
			{
				if (deck_id	== ldb_deck.decks[i].deck_id)
				{
					now_formation_id	= ldb_deck.decks[i].formation;
					break;
				}
			}

		// ヘッダー.
		if ( null != header_manager)
		{
			header_manager.Init(this.gameObject, now_formation_id);
		}

		// フォーメーション.
		if ( null != formations_manager)
		{
			formations_manager.Init(this.gameObject, now_formation_id);
		}
	}


	void ChangeCategory(int category)
	{
		int	formation_id = -1;

		// フォーメーション.
		if( null != formations_manager)
		{
			formations_manager.ChangeCategory(category);

			formation_id	= formations_manager.GetNowFormationId();
		}
		// ヘッダー.
		if ( null != header_manager)
		{
			// GetNowFormationId returns -1 when its page UI is missing, and in that case the name
			// is left unchanged.
			if ( 0 <= formation_id )
			{
				header_manager.SetFormationName(formation_id);
			}
		}
	}

	public	void	SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
	}

	void OnClickDecide()
	{
		if ( null != formations_manager )
		{
			int	formation_id	= formations_manager.GetNowFormationId();

			if(0 <= formation_id)
			{
				// ここで決定したフォーメーションをデッキに設定する.
				OnSelectedFormation(formation_id);
			}
		}
	}

	void	OnClickCategoryButton(int category)
	{
		ChangeCategory(category);
	}

	void OnSelectedFormation(int _selected_formation_id)
	{
		// ここで決まったフォーメーションに応じたポジションを設定する.
		
		// 対象デッキ情報取得.
		LdbUser	ldb_user = LDBManager.Instance.GetTable<LdbUser>();
		int		deck_id	= ldb_user.Deck_id;
		LdbDeck	ldb_deck = LDBManager.Instance.GetTable<LdbDeck>();
		// Only the deck whose deck_id equals the user's Deck_id gets the new formation; without a
		// match no deck is changed.
		for (int i = 0; i < ldb_deck.decks.Length; ++i)
		{
			if (deck_id	== ldb_deck.decks[i].deck_id)
			{
				// デッキのフォーメーションを変更する.
				ldb_deck.decks[i].formation	= _selected_formation_id;
				break;
			}
		}
		
		// ポジション設定.
		for (int i = 0; i < 11; ++i)
		{
			Vector2	pos	= Vector2.zero;
			// Formation data entries 3 through 13 hold the eleven positions, read here as 3 + i.
			UI_formation_datas.s_position_data pos_data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data((int)_selected_formation_id, (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + i));

			// Scaled into grid units so AdjustGrid can resolve overlaps, then divided back; e.g.
			// x=0.4 becomes 77 and, if AdjustGrid leaves it unchanged, returns to 0.4.
			pos.x	= pos_data.position_x * 192.5f;
			pos.y	= pos_data.position_y * 255f;

			// 重複チェックを行って補正する.
			pos	= UI_formation_datas.AdjustGrid(pos);

			pos.x	= pos.x / 192.5f;
			pos.y	= pos.y / 255f;

			// If GetMyDeckIndex returns a negative index the positions are not stored, although
			// the formation was already set above.
			int	deck_idx = UI_get_comm_datas.GetMyDeckIndex();
			if(0 <= deck_idx)
			{
					ldb_deck.decks[deck_idx].field_pos[i] = pos;
			}
		}

		if ( null != go_player_hensei )
		{
			// Notifies that screen by message name; if it was not found at wake, only the return
			// happens.
			go_player_hensei.SendMessage("OnChangeFormation");
		}
		
		// 後始末.
		TouchBackButton();		
	}

	void OnChangePage(int _disp_formation_id)
	{
		// ヘッダー.
		if ( null != header_manager )
		{
			header_manager.SetFormationName(_disp_formation_id);
		}
	}

	public void TouchCoachButton()
	{
		// 「親衛隊を設定する」ボタンを押した時の処理
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}

		ChangeSequence("ui_hco_settings", false, true);
	}

	//--------------------------------------------------------------
	void TouchBackButton()
	{
		// While SequenceManager is changing sequence the request is ignored, so a decided
		// formation can be saved without this screen closing.
		if (SequenceManager.Instance.IsChanging()) {
			return;
		}

		ChangeSequence("ui_player_hensei", false, true);
	}
}
