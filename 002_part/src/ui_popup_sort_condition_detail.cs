/*
 * Popup that lets the user pick one value for a player selection condition from a pulldown list.
 * Init records which slot and kind are being edited, plus the other slot's condition if one is
 * set, and starts _init. _init titles the popup, fetches the id/name list for the kind, labels
 * each entry with how many players match, and builds the pulldown once the popup is open.
 * OnSelected maps the chosen index back to an id and passes the slot, kind and id to the caller
 * before closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_popup_sort_condition_detail : SeqPopup
{
	#region member variables

	LdbMyPlayer.E_PLAYER_SELECTION_KIND target_settings;  //どの設定の条件か
	LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND target_kind;  //どの条件か
	LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND setted_other_target_kind;  //一方で設定済みの条件
	int setted_other_target_id;  //一方で設定済みの条件のID
	System.Action<LdbMyPlayer.E_PLAYER_SELECTION_KIND, LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND, int> on_selected;  //選択時のコールバック
	
	[SerializeField]
	GameObject pulldownWindowPrefab;  //プルダウンウィンドウ
	GameObject pulldown_window;

	[SerializeField]
	UILabel label_title;  //画面上部のタイトル
	
	[SerializeField]
	GameObject contents_root;
	
	/// <summary>
	/// Kept so OnSelected can turn a pulldown index into an id; the names passed to the pulldown
	/// are built in the same order.
	/// </summary>
	List<PlayerSorter.S_ID_NAME> id_names;

	#endregion member variables


	protected override void Start()
	{
		base.Start();
		
		// The hardware back button goes to OnCancelled, which closes without calling on_selected.
		canReturnByHWButton = true;
	
		back_sequence = string.Empty;
		on_back_button = OnCancelled;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="_target_settings">ユーザーが今いじってる設定</param>
	/// <param name="_target_kind">どの種別の詳細をセットするか</param>
	/// <param name="_setted_other_target_kind">ひとつ目に設定がされていれば設定が選択されている状態、ふたつ目に設定がされていれば、ひとつ目の設定が適用されている状態</param>
	/// <param name="_setted_other_target_id">ひとつ目のIDかふたつ目のID</param>
	/// <param name="_on_selected">選択された時の処理</param>
	public void Init(LdbMyPlayer.E_PLAYER_SELECTION_KIND _target_settings, LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _target_kind, LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND _setted_other_target_kind, int _setted_other_target_id, System.Action<LdbMyPlayer.E_PLAYER_SELECTION_KIND, LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND, int> _on_selected)
	{
		target_settings = _target_settings;
		target_kind = _target_kind;
		setted_other_target_kind = _setted_other_target_kind;
		setted_other_target_id = _setted_other_target_id;
		on_selected = _on_selected;

		StartCoroutine(_init());
	}


	//画面を準備する
	IEnumerator _init()
	{
		//タイトル名はユーザーが選んでいる項目の1つ目なのか２つ目なのかで変化する
		if ( target_settings == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1 )
		{
			label_title.text = "第一条件詳細";  //1つ目
		}
		else if ( target_settings == LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2 )
		{
			label_title.text = "第二条件詳細";  //2つ目
		}
		
		//種別ごとの名前リスト取得
		switch ( target_kind )
		{
		case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY:
			id_names = PlayerSorter.GetConditionDetailNames(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NATIONALITY);
			break;

		case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.CLUB:
			id_names = PlayerSorter.GetConditionDetailNames(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.CLUB);
			break;

		case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.TITLE:
			id_names = PlayerSorter.GetConditionDetailNames(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.TITLE);
			break;

		case LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.GRADE:
			id_names = PlayerSorter.GetConditionDetailNames(LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.GRADE);
			break;
		}

		if (id_names != null)
		{
			//プルダウンウィンドウ表示
			List<string> names = new List<string>();
	
			foreach (PlayerSorter.S_ID_NAME id_name in id_names)
			{
				List<PlayerSorter.PlayerInfo> ary;

				//もう一つの条件が設定されている場合はそちらも考慮
				if ( setted_other_target_kind != LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE && 0 < setted_other_target_id )
				{
					ary = PlayerSorter.GetTargetPlayerList(target_kind, id_name.id, setted_other_target_kind, setted_other_target_id);
				}
				//もう一つの条件が設定されていない
				else
				{
					ary = PlayerSorter.GetTargetPlayerList(target_kind, id_name.id);
				}

				//0人は色を暗くする
				string color = 0 < ary.Count ? "[D70000]" : "[8C8C8C]";
				//グレードの時は人数を表示しない
				string person_num = target_kind != LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.GRADE ? color + "(" + ary.Count + "人)[-]" : string.Empty;
				names.Add( id_name.name + person_num );
			}
	
			//表示が終わるまで待つ
			while( ! is_opened )	yield return null;
	
			// Built only after is_opened turns true.
			pulldown_window = NGUITools.AddChild( contents_root, pulldownWindowPrefab );
			pulldown_window.GetComponent<PulldownWindow>().Init(	names.ToArray(),	//表示させたい項目名の文字列配列
																this.OnSelected,	//選択された時のコールバック
																new Vector3(30f, 80f, -10f),	//ウィンドウの表示位置
																0,	//最初に選択状態にしておく項目
																480f,	//ウィンドウの横幅
																false );
		}
		
		//レイアウト調整
		gameObject.GetComponent<ResizePopup>().SizeToFit();
		// The window's collider is added after fitting.
		NGUITools.AddWidgetCollider(gameObject.GetComponent<ResizePopup>().window.gameObject);
	}


	/// <summary>
	/// 選択された時の処理
	/// </summary>
	/// <param name="_selected_index"></param>
	void OnSelected(int _selected_index)
	{
		// Selections are ignored once closing has begun.
		if (IsClosing) return;

		if ( on_selected != null )
		{
			on_selected(target_settings, target_kind,  id_names[_selected_index].id);
		}

		Close ();
	}

	/// <summary>
	/// キャンセルされた時の処理
	/// </summary>
	void OnCancelled()
	{
		if (IsClosing) return;

		Close ();
	}

}
