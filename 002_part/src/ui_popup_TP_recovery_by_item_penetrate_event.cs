/*
 * Confirmation popup for restoring TP with recovery bottles, where the player picks how many to
 * use from a pulldown. Awake works out how many bottles may be picked and builds the pulldown with
 * the last saved count as its default. It writes the preview text through SetInfoText, which the
 * pulldown's select callback calls again. The yes button checks the count against the bottles held
 * and passes it to the caller's callback. It saves the count as the new default only if the player
 * changed it, and then closes.
 */
using System;
using UnityEngine;

public class ui_popup_TP_recovery_by_item_penetrate_event : UserDataUpdatePopup
{
	/*==========================================================================================================
	定　義
	==========================================================================================================*/
	/// <summary>ガイド欄</summary>
	public	UILabel	label_guide;
	/// <summary>消費アイテム数のドロップダウンメニューの基点</summary>
	public	GameObject	dropdown_root;
	/// <summary>日時表示欄</summary>
	public	UILabel	label_info;
	/// <summary>アイテムショップへの誘導関連</summary>
	public	GameObject	itemShopContents;
	/// <summary>持っているアイテムを使用したかどうか</summary>
	bool	do_save_use_item_count = false;
	/// <summary>消費アイテムの個数</summary>
	int	use_item_count = 1;
	/// <summary>「はい」を選択した場合に実行される処理</summary>
	public	Action<int>	yesFunction;


	/*==========================================================================================================
	パブリックメソッド
	==========================================================================================================*/
	void Awake()
	{
		LdbUser		_user_table = LDBManager.Instance.GetTable<LdbUser>();
		int			item_count = _user_table.Recovery_bottle;
		int			current_tp = _user_table.GetCurrentTp();
		int			max_tp = _user_table.Tp_max;
		// keep last use
		use_item_count = _user_table.DefaultUseTpBottleCount;

		string _less100Guysha = string.Empty;
		// TP restored per bottle: the max TP, or 100 when the max is below 100.
		int		recover_tp = max_tp;
		if (100 > max_tp)
		{
			_less100Guysha = string.Format("TP上限が{0}未満の場合は{0}回復します。", 100);
			recover_tp = 100;
		}

		// 見出し
		label_guide.text = string.Format("TPを全回復するには\n回復ボトルを\u3000１個\u3000消費します。\n{0}",
											 _less100Guysha);

		// 回復ボトルをすべて使用した場合に最低何回必要か計算
		int needs_count_to_upper_than_max = Mathf.Max((999 - current_tp) / recover_tp, 1);
		// アイテム数を超えないように
		needs_count_to_upper_than_max = needs_count_to_upper_than_max <= item_count ? needs_count_to_upper_than_max : item_count;
		// 計算し直し
		use_item_count = Mathf.Min(use_item_count, needs_count_to_upper_than_max);
		
		// アイテムショップへの誘導関連のオン
		if (LDBManager.Instance.GetTable<LdbItemShop>().IsShopTimeOk() &&
			null != itemShopContents)
		{
			itemShopContents.SetActive(true);
		}

		// Collected before the pulldown is added as a child, so the array holds only this popup's
		// own buttons, which are turned off while the list is open.
		SwitchableButton[] sw_buttons = this.gameObject.GetComponentsInChildren<SwitchableButton>();

		// ドロップ
		var		contents_data = new PullDown.CONTENTS_DATA[needs_count_to_upper_than_max];
		// Entry ids start at 0 and names start at 1, so id equals count minus 1; the select
		// callback adds the 1 back.
		for (int i = 0; i < needs_count_to_upper_than_max; ++i)
		{
			contents_data[i] = new PullDown.CONTENTS_DATA();
			contents_data[i].contents_id = i;
			// 0 starts
			contents_data[i].contents_name = (i + 1).ToString();
		}

		{
			GameObject	pull_down_component = (GameObject)NGUITools.AddChild(dropdown_root,
																			  Resources.Load(
																			  	"Prefabs/UI_Parts/PullDownComponent"
																				) as GameObject
																				);
			{
				PullDown	pd_component = pull_down_component.GetComponent<PullDown>();
				// The default index is use_item_count - 1 to match the zero-based entry ids.
				pd_component.Init(contents_data,		// コンテンツ（中身）
				                  use_item_count - 1,			// デフォルトのコンテンツの番号
				                  100,
				                  9,					// リストに表示するコンテンツ数
				                  delegate()			// プルダウンメニューを開くときのアクション
				                  {
					// ボタンを無効化
					for(int i = 0; i < sw_buttons.Length; ++i)
					{
						if(sw_buttons[i] != null)		// プルダウンメニューの子供（PullDownComponentのBtnコンポーネント）はnull
						{
							sw_buttons[i].isEnabled2 = false;
						}
					}
				},
				delegate(int _selected_id)			// 項目を選択したときのアクション
				{
					this.use_item_count = _selected_id + 1;
					SetInfoText(label_info, max_tp, current_tp, item_count, use_item_count, recover_tp);
					// Marks that the player chose a count, so TouchYesButton saves it as the new
					// default.
					this.do_save_use_item_count = true;
				},
				delegate()							// プルダウンメニューを閉じるときのアクション
				{
					// ボタンを有効化
					for(int i = 0; i < sw_buttons.Length; ++i)
					{
						if(sw_buttons[i] != null)
						{
							sw_buttons[i].isEnabled2 = true;
						}
					}
				},
				delegate()							// プルダウンメニューが解放され、メッセージウィンドウが破壊されたときのアクション
				{
				},
				true,		// プルダウンメニューを前面表示にする
				true,		// プルダウンメニュー以外をタッチでプルダウンメニューを閉じる
				true			// 自分がDestroyされたら、プルダウンメニューも破壊する
				);
				SetInfoText(label_info, max_tp, current_tp, item_count, use_item_count, recover_tp);
			}
		}
		
		// 見た目を整える
		GetComponent<ResizePopup>().SizeToFit();
	}


	/*==========================================================================================================
	プライベートメソッド
	==========================================================================================================*/
	private void SetInfoText(
		UILabel _target_label,
		int _max_tp,
		int _current_tp,
		int _item_count,
		int _use_item_count,
		int _recover_tp_at_use_1_item
		)
	{
		// 回復後の想定TP
		string	recovered_tp_text;
		// Example: 200 * 4 + 50 = 850, which is above the max of 200 and so shown in red; with 5
		// bottles it would be 1050, shown as a red 999.
		int		recovered_tp = _recover_tp_at_use_1_item * _use_item_count + _current_tp;
		if(999 < recovered_tp)
		{
			recovered_tp_text = string.Format("[FF0000]{0:D}[-]", 999);
		}
		else if (_max_tp < recovered_tp)
		{
			recovered_tp_text = string.Format("[FF0000]{0:D}[-]", recovered_tp);
		}
		else
		{
			recovered_tp_text = string.Format("{0:D}", recovered_tp);
		}

		// アイテム数は有限、プルダウンで1以上をセットできるように保証済み
		if(0 < _item_count)
		{
			// Placeholder {5} carries the 999 cap; {1} is the number of bottles left after use.
			_target_label.text = string.Format("所持数\u3000{0:D}\u3000→\u3000{1:D}\n\nTP回復しますか?（最大TP {5}）\nTP {2:D}/{3:D}\u3000→\u3000{4}/{3:D}", _item_count, _item_count - _use_item_count, _current_tp, _max_tp, recovered_tp_text, 999);
		}
		else
		{
			_target_label.text = "アイテムが不足しています!";
		}
	}


	private void TouchYesButton()
	{
		LdbUser		_user_table = LDBManager.Instance.GetTable<LdbUser>();

		// Checks again against the bottle count now in the table. In a bad state it returns
		// without running the callback or closing the popup.
		if (0 >= _user_table.Recovery_bottle || 0 >= use_item_count || _user_table.Recovery_bottle < use_item_count)
		{
			// 回復アイテムがない、か
			// 消費しないといけないが、設定値がおかしい、か
			// 回復アイテム個数より消費予定個数が多い場合は状態がおかしいので
			// 何もせずに戻る
			return;
		}

		if(null != yesFunction)
		{
			yesFunction(use_item_count);
			// Cleared after the call, so the callback runs at most once.
			yesFunction = null;
		}

		if (true == do_save_use_item_count)
		{
			// 使用数が0以上の場合はデフォルトの使用数を保存しておく
			_user_table.SaveUseTpBottleCount(use_item_count);
		}

		Close();
	}


	// アイテムボタンを押したときの処理
	private void TouchItemShopButton()
	{
		ChangeSequence( "ui_item_shop", false );
	}

}
