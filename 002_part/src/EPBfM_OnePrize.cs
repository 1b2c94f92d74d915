/*
 * Builds one row of a prize sheet: Init fills the name label, places a BonusIcon for the prize
 * under go_icon_root and turns the two separators on or off. It also stores a receiver object and
 * a method name, and TouchPlayerIcon later uses them to forward an icon tap. Init must run before
 * any tap, or the tap forwards nothing.
 */
using UnityEngine;

/// <summary>
/// 報酬シートのUIパーツ（報酬アイコンと名前の一行セット）.
/// BonusIconを用いている.
/// 選手報酬はポップアップ表示をする.
/// </summary>
public class EPBfM_OnePrize : MonoBehaviour
{
	/// <summary>
	/// 報酬アイコンを配置するルートゲームオプジェクト.
	/// </summary>
	public GameObject go_icon_root;
	/// <summary>
	/// 名前ラベル.
	/// </summary>
	public UILabel label_name;
	/// <summary>
	/// 最初のセパレータ.
	/// </summary>
	public GameObject go_top_separator;
	/// <summary>
	/// ２つ目以降のセパレータ.
	/// </summary>
	public GameObject go_bottom_separator;
	/// <summary>
	/// 報酬の表示アイコンプレファブ.
	/// </summary>
	public GameObject playerIconPrefab;

	/// <summary>
	/// アイコンを操作した際のメッセージの送り先.
	/// </summary>
	private GameObject message_receiver;
	/// <summary>
	/// アイコンを操作した際に呼ばれる関数名.
	/// </summary>
	private string on_click_player_icon_func;
	/// <summary>
	/// 名前の最大幅.
	/// </summary>
	private const float NAME_AREA_WIDTH = 420f;

	/// <summary>
	/// 表示の準備をする.
	/// </summary>
	/// <param name="_message_receiver">アイコンを操作した際のメッセージの送り先.</param>
	/// <param name="_on_click_player_icon_func">アイコンを操作した際に呼ばれる関数名.</param>
	/// <param name="_prize">表示する報酬情報.</param>
	/// <param name="_with_top_separator">セパレータ付与フラグ.</param>
	/// <param name="_with_bottom_separator">セパレータ付与フラグ.</param>
	/// <param name="_show_get_stamp">獲得済みスタンプ表示フラグ.</param>
	public void Init( GameObject _message_receiver, string _on_click_player_icon_func, seq_event_prize_detail_popup.PrizeOne _prize, bool _with_top_separator, bool _with_bottom_separator, bool _show_get_stamp = false )
	{
		// メッセージを送る先/メッセージとフラグを保存.
		message_receiver = _message_receiver;
		// Both values are kept only for TouchPlayerIcon, which forwards icon taps to this receiver
		// by method name.
		on_click_player_icon_func = _on_click_player_icon_func;

		// 空白扱いならば名前をダッシュにして何も入れない.(とりあえずあるかもしれないので)
		if ( _prize.type == -1 )
		{
			// A type of -1 marks an empty row: the label shows dashes and no icon is created, but
			// the separators below are still set.
			if ( null != label_name )
			{
				label_name.text = "----";
			}
		}
		else
		{
			if ( null != label_name )
			{
				label_name.text = _prize.name;
				UI_PDP_Utils.SetUILabelWidth( label_name, NAME_AREA_WIDTH );
			}

			if ( null != go_icon_root )
			{
				LdbUser.BonusData data = new LdbUser.BonusData( _prize.type, _prize.param, _prize.name, _prize.num );
				BonusIcon.OnTouchBonusIcon on_touch_bonus_icon_callback = null;
				// Only a bonus of type 1 gets the tap callback; every other icon is created with a
				// null callback.
				if ( data.type == 1 )
				{
					on_touch_bonus_icon_callback = TouchPlayerIcon;
				}

				// The prefab is loaded from Resources and added as a child on every Init call, so
				// each call adds one more icon under go_icon_root.
				GameObject icon_instance = NGUITools.AddChild( go_icon_root, Resources.Load( "Prefabs/UI_Parts/BonusIcon/BonusIcon" ) as GameObject );
				icon_instance.GetComponent<BonusIcon>().Init( data, PlayerIconManager.E_ICON_TYPE.A_NP, on_touch_bonus_icon_callback, null, true );

				if ( _show_get_stamp )
				{
					icon_instance.GetComponent<BonusIcon>().ShowGetStamp( -5 );
				}
			}
		}

		// The separators are toggled in every case, including empty rows; a separator left
		// unassigned is skipped.
		if ( null != go_top_separator )
		{
			go_top_separator.SetActive( _with_top_separator );
		}
		if ( null != go_bottom_separator )
		{
			go_bottom_separator.SetActive( _with_bottom_separator );
		}
	}

	/// <summary>
	/// 報酬アイコンをタップした場合の処理.
	/// </summary>
	/// <param name="bonus">報酬のデータ</param>
	void TouchPlayerIcon( LdbUser.BonusData bonus )
	{
		if ( message_receiver != null && string.IsNullOrEmpty( on_click_player_icon_func ) == false )
		{
			// Only bonus.param is sent; DontRequireReceiver keeps SendMessage from raising an
			// error when the receiver has no method of that name.
			message_receiver.SendMessage( on_click_player_icon_func, bonus.param, SendMessageOptions.DontRequireReceiver );
		}
	}
}
