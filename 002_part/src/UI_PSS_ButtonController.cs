/*
 * One button in a player sort or filter row, which shows a selection status and reports clicks to
 * the manager that owns it. Two manager types can own it, and each has its own Init and
 * AllButtonInit overload. SettingButton redraws a normal button from a status. Frame kinds only
 * show or hide go_frame. Genre and rare kinds switch between the normal and the selected button
 * object and take a caption from a table indexed by [index, (int)status]. The ALL button of a row
 * is drawn by SetAllButton instead.
 */
using UnityEngine;

public class UI_PSS_ButtonController : MonoBehaviour
{
	public GameObject go_frame;//枠
	
	public UISprite sp_button_back;//押される前のボタン（画像の差し替えで押された感じを出す　画像は使わなくてもボタンだった名残で残っている。非表示）
	public UIButton ui_button;//押される前のボタン
	public UISprite sp_button_title;//押される前のボタン（先頭がOFの選手とか、★5のやつとか、状況掛け合わせ選ぶ用ボタンとか）
	[SerializeField] private UILabel label_genre_button_title;//押される前のボタン（ジャンル用ボタン）
	public UILabel rare_button_title;//押される前のボタン（★ボタン用ボタン）

	public UISprite sp_button_back_sel;//選択中のボタン（画像の差し替えで押された感じを出す　画像は使わなくてもボタンだった名残で残っている。常に表示）
	public UIButton ui_button_sel;//選択中のボタン
	public UISprite sp_button_title_sel;//選択中のボタン（先頭がOFの選手とか、★5のやつとか、状況掛け合わせ選ぶ用ボタンとか）
	[SerializeField] private UILabel label_genre_button_title_sel;//選択中のボタン（ジャンル用ボタン）

	/// <summary>
	/// Decides which branch SettingButton and SetAllButton take; it is set only by the Init
	/// methods.
	/// </summary>
	private LdbMyPlayer.E_PLAYER_SELECTION_KIND kind;
	private LdbMyPlayer.E_PLAYER_SELECTION_STATUS stat;

	/// <summary>
	/// Only one of manager and genre_manager is set by a given Init call; OnClickButton notifies
	/// every one that is non-null.
	/// </summary>
	private UI_PSS_ButtonManager manager;
	private UI_PSS_Genre_ButtonManager genre_manager;

	//下記文字列配列の[n,0]はボタンが押されていない状態の文字列　[n,1]と[n,2]はボタンが押された状態の文字列
	private string [,] genre_title = new string [,]{
		{"OF値", "OF値 ▼","OF値 ▲"}, //0
		{"DF値", "DF値 ▼","DF値 ▲"}, //1
		{"選手名", "選手名 ▲","選手名 ▼"}, //2
		{"コスト", "コスト ▼","コスト ▲"}, //3
		{"限界突破", "限界突破 ▼","限界突破 ▲"}, //4
		{"レアリティ", "レアリティ ▼","レアリティ ▲"}, //5
		{"レベル", "レベル ▼","レベル ▲"}, //6
		{"所持スキル", "所持スキル ▲","所持スキル ▼"}, //7
		{"入手順", "入手順 ▼","入手順 ▲"}, //8
		{"留学回数", "留学回数 ▼","留学回数 ▲"}, //9
		{"国籍", "国籍 ▲","国籍 ▼"}, //10
		{"所属チーム", "所属チーム ▲","所属チーム ▼"}, //11
		{"チームカラー", "チームカラー ▲","チームカラー ▼"}, //12
		{"獲得ボーナス", "獲得ボーナス ▼","獲得ボーナス ▲"}, //13
		{"スキル名称", "スキル名称 ▲","スキル名称 ▼"}, //14
	};

	//下記文字列配列の[n,0]はチェックボックスがなにも選択されていない状態の文字列　[n,1]はn以上の文字列　[n,2]はn以下の文字列　[n,3]はnのみの文字列
	private string[,] rare_title_strings = new string[,] {
		{ "★1", "★1以上", "★1以下", "★1のみ" },
		{ "★2", "★2以上", "★2以下", "★2のみ" },
		{ "★3", "★3以上", "★3以下", "★3のみ" },
		{ "★4", "★4以上", "★4以下", "★4のみ" },
		{ "★5", "★5以上", "★5以下", "★5のみ" },
		{ "★6", "★6以上", "★6以下", "★6のみ" },
		{ "★7", "★7以上", "★7以下", "★7のみ" },
		{ "ALL", "ALL", "ALL", "ALL"},
	};

	/// <summary>
	/// Stays -1 until an Init method runs; it is both the row of the caption tables and the value
	/// sent back to the manager on click.
	/// </summary>
	private int index = -1;
	
	public void Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND _kind, int _index, LdbMyPlayer.E_PLAYER_SELECTION_STATUS _stat, UI_PSS_ButtonManager _manager)
	{
		kind = _kind;
		index = _index;
		stat = _stat;
		manager = _manager;
		// Draws the button at once, so a status loaded from saved settings is visible before any
		// click.
		SettingButton(stat);
	}

	public void Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND _kind, int _index, LdbMyPlayer.E_PLAYER_SELECTION_STATUS _stat, UI_PSS_Genre_ButtonManager _manager)
	{
		kind = _kind;
		index = _index;
		stat = _stat;
		genre_manager = _manager;
		SettingButton(stat);
	}

	//ALLボタン専用初期化
	public void AllButtonInit(LdbMyPlayer.E_PLAYER_SELECTION_KIND _kind, int _index, UI_PSS_ButtonManager _manager, bool _show)
	{
		kind = _kind;
		index = _index;
		manager = _manager ;
		SetAllButton(_show);
	}

	public void AllButtonInit(LdbMyPlayer.E_PLAYER_SELECTION_KIND _kind, int _index, UI_PSS_Genre_ButtonManager _manager, bool _show)
	{
		kind = _kind;
		index = _index;
		genre_manager = _manager;
		SetAllButton(_show);
	}

	//ボタンの外観を変更したい（manager内で呼ばれる）
	public void SettingButton(LdbMyPlayer.E_PLAYER_SELECTION_STATUS _stat)
	{
		switch(kind) 
		{
		//枠ボタン
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.TYPE:
		// These kinds never swap button objects; any status other than NOT_SELECT just shows the
		// frame.
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.POSITION:
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.IKUSEI_MATERIAL:
			//第二引数の状態に合わせて枠を表示非表示
			if (null != go_frame)
			{
				 switch(_stat)
				 {
				 case LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT:
					go_frame.SetActive(false);//非表示
					break;
				 default :
					go_frame.SetActive(true);//表示
					break;
				 }
			}
			break;

		//ジャンル専用ボタン
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1:

			//判定 第二引数が ボタンが押されていない or 押されている　の場合本体ボタン表示押しボタン非表示
			if ( _stat == LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
			{
				//本体ボタン周り
				if (null != ui_button)
				{
					ui_button.gameObject.SetActive(true);
				}
				//文字列変更 ボタンはNOT_SELECT　押されるとSELECT
				if (null != label_genre_button_title)
				{
					// The caption is picked by index and status; e.g. index 2 with status 1 gives
					// "選手名 ▲". The label width is then fitted to 150.
					label_genre_button_title.text = genre_title[index, (int)_stat];
					UI_PDP_Utils.SetUILabelWidth(label_genre_button_title, 150f);
				}
				//押しボタン
				if (null != ui_button_sel)
				{
					ui_button_sel.gameObject.SetActive(false);
				}
			}
			else
			{
				//押しボタン
				if (null != ui_button_sel)
				{
					ui_button_sel.gameObject.SetActive(true);
				}
				//文字列変更 押しボタンはSELECT　押されるとNOT_SELECT
				if (null != label_genre_button_title_sel)
				{
					// The caption for the pressed state comes from the same table as the normal
					// one, using the status as the column.
					label_genre_button_title_sel.text = genre_title[index, (int)_stat];
					UI_PDP_Utils.SetUILabelWidth(label_genre_button_title_sel, 150f);
				}
				//本体ボタン
				if (null != ui_button)
				{
					ui_button.gameObject.SetActive(false);
				}
			}
			break;

		//ジャンル専用ボタン
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2:
			
			//判定 第二引数が ボタンが押されていない or 押されている　の場合本体ボタン表示押しボタン非表示
			if ( _stat == LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
			{
				//本体ボタン周り
				if (null != ui_button)
				{
					// GENRE_2 is handled here exactly like GENRE_1.
					ui_button.gameObject.SetActive(true);
				}
				//文字列変更 ボタンはNOT_SELECT　押されるとSELECT
				if (null != label_genre_button_title)
				{
					label_genre_button_title.text = genre_title[index, (int)_stat];
					UI_PDP_Utils.SetUILabelWidth(label_genre_button_title, 150f);
				}
				//押しボタン
				if (null != ui_button_sel)
				{
					ui_button_sel.gameObject.SetActive(false);
				}
			}
			else
			{
				//押しボタン
				if (null != ui_button_sel)
				{
					ui_button_sel.gameObject.SetActive(true);
				}
				//文字列変更 押しボタンはSELECT　押されるとNOT_SELECT
				if (null != label_genre_button_title_sel)
				{
					label_genre_button_title_sel.text = genre_title[index, (int)_stat];
					UI_PDP_Utils.SetUILabelWidth(label_genre_button_title_sel, 150f);
				}
				//本体ボタン
				if (null != ui_button)
				{
					ui_button.gameObject.SetActive(false);
				}
			}

			break;

			// RAREは他と挙動仕様違います
		case LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE:

			//判定 第二引数が ボタンが押されていない or 押されている　の場合本体ボタン表示押しボタン非表示
			if ( _stat == LdbMyPlayer.E_PLAYER_SELECTION_STATUS.NOT_SELECT)
			{
				//本体ボタン周り
				if (null != ui_button)
				{
					ui_button.gameObject.SetActive(true);
				}

				//文字列変更 ボタンはNOT_SELECT　押されるとSELECT
				if (null != rare_title_strings)
				{
					// The rare caption is picked by index and status; e.g. index 4 with status 1
					// gives "★5以上". It is written to the single rare_button_title label in both
					// branches.
					rare_button_title.text = rare_title_strings[index , (int)_stat];
				}

				//押しボタン
				if (null != ui_button_sel)
				{
					ui_button_sel.gameObject.SetActive(false);
				}
			
			}
			else
			{
				//押しボタン
				if (null != ui_button_sel)
				{
					ui_button_sel.gameObject.SetActive(true);
				}

				//文字列変更 押しボタンはSELECT　押されるとNOT_SELECT
				if (null != rare_title_strings)
				{
					rare_button_title.text = rare_title_strings[index , (int)_stat];
				}


				//本体ボタン
				if (null != ui_button)
				{
					ui_button.gameObject.SetActive(false);
				}
			}
			break;
		}
	}

	//ALLボタンに色がついてない時（順番を取る時）には枠を非表示
	public void SetAllButton(bool _show)
	{
		// For RARE the ALL button swaps button objects and its caption; for every other kind it
		// only toggles the frame.
		if (kind == LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE)
		{
			//ALLの色がない＝他が選ばれたらALLの色が消えるALLボタンはSELECTの色で表示される
			if (_show) 
			{
					//他が選ばれてるから本体ボタン周りをSELECT状態
					if (null != ui_button_sel)
					{
						ui_button_sel.gameObject.SetActive(true);
					}

					//文字列をSELECT状態に
					if (null != rare_title_strings)
					{
						// The caption columns here are fixed (1 when _show, 0 otherwise) rather
						// than coming from a status, because the ALL button keeps no status of its
						// own.
						rare_button_title.text = rare_title_strings[index , 1];
					}

					//押しボタンをSELECT状態に
					if (null != ui_button)
					{
						ui_button.gameObject.SetActive(false);
					}
			}//ALLに色がついてる
			else 
			{

				//本体ボタン周りをNOT_SELECT状態
				if (null != ui_button)
				{
					ui_button.gameObject.SetActive(true);
				}
				
				//文字列をNOT_SELECT状態に
				if (null != rare_title_strings)
				{
					rare_button_title.text = rare_title_strings[index , 0];
				}
				
				//押しボタンをNOT_SELECT状態に
				if (null != ui_button_sel)
				{
					ui_button_sel.gameObject.SetActive(false);
				}
			}
		}else {
			if (null != go_frame)
			{
				if (_show) 
				{
					//表示
					go_frame.SetActive(true);
				}
				else {
					//非表示
					go_frame.SetActive(false);
				}
			}

		}
	}

	//ボタンが押されたときにmanagerへ通知する
	private void OnClickButton()
	{
		// Both managers are checked, so the index is passed to each one that is set.
		if (null != manager)
		{
			manager.OnClickButton(index);
		}
		if (null != genre_manager)
		{
			genre_manager.OnClickButton(index);
		}
	}
}
