/*
 * Runs a popup for choosing the formation of the user's current deck. Awake hides the player-icon
 * root and looks up the deck-editing screen. Start calls Init, which reads the current deck's
 * formation and passes it to the header and formation managers. Category and page events only
 * update those managers. OK writes the chosen formation and eleven recalculated field positions
 * into the cached deck table, notifies the deck-editing screen, and exits. Every exit goes through
 * OnFinishToBack, which restores the icon root, sends any callback registered through
 * SetMessageReceiver, and closes the popup.
 */
using UnityEngine;
using System;

public class seq_formation_select_popup : SeqPopup
{
	public UI_FSP_HeaderManager header_manager;
	public UI_FSP_FormationManager formations_manager;

	private GameObject go_player_hensei;
	private GameObject go_player_icon_rtex_root;

	//戻る用の情報
	private GameObject go_receiver = null;
	/// <summary>
	/// While this stays empty, OnFinishToBack sends no callback.
	/// </summary>
	private string receiver_fuc_name = string.Empty;

	void Awake()
	{
		this.canReturnByHWButton = true;
		this.back_sequence = string.Empty;
		this.on_back_button = OnFinishToBack;

		// If this lookup returns null, OnSelectedFormation skips the OnChangeFormation
		// notification.
		go_player_hensei = GameObject.Find("UI Root (2D)/UICamera/ui_player_hensei(Clone)");
		//プレイヤーアイコンを止める
		go_player_icon_rtex_root = GameObject.Find("UI Root (PlayerIcons)(Clone)");
		if(null != go_player_icon_rtex_root)
			go_player_icon_rtex_root.SetActive(false);
	}

	protected  override void Start()
	{
		// Init runs before base.Start, so the managers are already populated when the base setup
		// runs.
		Init();

		base.Start();
	}

	void Update()
	{
		base.Update();
	}

	//---------------------------------------------------
	//---------------------------------------------------
	//---------------------------------------------------
	public void Init(float pos_z = -10.0f)
	{
		Vector3 tmp = this.transform.localPosition;
		tmp.z = pos_z;
		this.transform.localPosition = tmp;

		// This value is kept only when no deck matches the user's Deck_id.
		int formation = 12;//陣形を取得
		//ここで今使っているデッキの陣形のidを取得

		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int deck_id = user.Deck_id;
		{
			LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>() as LdbDeck;
			for (int i = 0; i < ld.decks.Length; i++)
			{
				if (deck_id == ld.decks[i].deck_id)
				{
					formation = ld.decks[i].formation;
					break;
				}
			}
		}


		{
			if (null != this.header_manager)
				this.header_manager.Init(this.gameObject, formation);
		}

		{
			if (null != this.formations_manager)
				this.formations_manager.Init(this.gameObject, formation);
		}
	}

	//カテゴリを変更
	void ChangeCategory(int category)
	{

		// The header shows the first formation of the new category, read from the category's
		// START_ID_IN_CATEGORY entry.
		int first_formation_id = Convert.ToInt32(UI_formation_datas.get_formation_data(category, UI_formation_datas.FORMATION_DATA_INDEX.START_ID_IN_CATEGORY));
		if (null != this.header_manager)
			this.header_manager.SetFormationName(first_formation_id);

		/// 中身
		if (null != this.formations_manager)
			this.formations_manager.ChangeCategory(category);
	}


	/// <summary>
	/// この機能を呼び出したオブジェクト情報を登録
	/// </summary>
	/// <param name="_go_receiver">送信先のGameObject</param>
	/// <param name="_fuc_name">送信先の関数名</param>
	public void SetMessageReceiver(GameObject _go_receiver, string _fuc_name)
	{
		go_receiver = _go_receiver;
		receiver_fuc_name = _fuc_name;
	}


	/// <summary>
	/// Shared exit path for hardware back, the close button and a confirmed selection. The icon
	/// root is re-enabled and the callback is sent before Close.
	/// </summary>
	void OnFinishToBack()
	{
		//プレイヤーアイコンの描画カメラを再開する
		if(null != go_player_icon_rtex_root)
			go_player_icon_rtex_root.SetActive(true);

		//終了処理で任意の情報を送る
		if(null != go_receiver && !string.IsNullOrEmpty(receiver_fuc_name))
			go_receiver.SendMessage(receiver_fuc_name);

		Close();
	}


	//---------------------------------------------------
	//---------------------------------------------------
	//---------------------------------------------------
	//ボタンイベント

	/// <summary>
	/// 「やめる」ボタンを押したとき
	/// </summary>
	void OnClickClose()
	{
		OnFinishToBack();
	}

	/// <summary>
	/// 「OK」ボタンを押したとき
	/// </summary>
	void OnClickDecide()
	{
		if(null != this.formations_manager)
		{
			int formation_id = this.formations_manager.GetNowFormationId();
			// Negative ids are ignored, so pressing OK without a valid selection does nothing.
			if(0 <= formation_id)
				this.OnSelectedFormation(formation_id);
		}
	}

	/// <summary>
	/// カテゴリのボタンを押したとき
	/// </summary>
	/// <param name="category"></param>
	void OnClickCategoryButton(int category)
	{
		this.ChangeCategory(category);
	}

	//---------------------------------------------------
	//---------------------------------------------------
	//---------------------------------------------------
	//送信用の機能

	/// <summary>
	/// どの陣形を選択したのかを受取る
	/// </summary>
	/// <param name="_selected_formation_id"></param>
	void OnSelectedFormation(int _selected_formation_id)
	{
		//選択した陣形をデッキ情報へ反映
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		int deck_id = user.Deck_id;
		LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>() as LdbDeck;
		// Finds the deck by matching Deck_id, while the position loop below locates it with
		// GetMyDeckIndex instead.
		for (int i = 0; i < ld.decks.Length; i++)
		{
			if (deck_id == ld.decks[i].deck_id)
			{
				ld.decks[i].formation = _selected_formation_id;
				break;
			}
		}

		// Formation data indices 3 through 13 hold the eleven position entries of the selected
		// formation.
		for (int i = 0; i < 11; i++)
		{
			Vector2 car_pos = Vector2.zero;
			UI_formation_datas.s_position_data data = (UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(_selected_formation_id, (UI_formation_datas.FORMATION_DATA_INDEX)System.Enum.ToObject(typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + i));
			// Scales grid units to pixels before AdjustGrid and divides afterwards. For example, a
			// position_x of 2 becomes 385 before adjustment, and the adjusted value is divided by
			// 192.5 again.
			car_pos.x = (float)data.position_x * 192.5f;
			car_pos.y = (float)data.position_y * 255.0f;
			car_pos = UI_formation_datas.AdjustGrid(car_pos);
			car_pos.x = car_pos.x / 192.5f;
			car_pos.y = car_pos.y / 255.0f;

			int now_deck_index = UI_get_comm_datas.GetMyDeckIndex();
			// A negative index leaves field_pos unchanged.
			if(0 <= now_deck_index)
				ld.decks[now_deck_index].field_pos[i] = car_pos;
		}

		//終了
		if(null != go_player_hensei)
			go_player_hensei.SendMessage("OnChangeFormation");

		this.OnFinishToBack();
	}
	//---------------------------------------------------
	//カテゴリが変更されたとき
	//---------------------------------------------------
	void OnChangePage(int _disp_formation_id)
	{
		//見ているカテゴリの1番目の陣形名へ変更
		if(null != this.header_manager)
			this.header_manager.SetFormationName(_disp_formation_id);
	}

	//---------------------------------------------------
}
