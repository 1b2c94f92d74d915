/*
 * Builds one rank-band row of a team prize list: Init writes the rank range, marks the player's
 * own band with another background sprite, picks a one-line or two-line name layout and places a
 * BonusIcon for the first prize. Tapping a type 1 icon finds the enclosing SeqPopup and opens a
 * player detail popup over it. The prize passed to Init is kept in a field for the row's lifetime.
 */
using UnityEngine;

/// <summary>
/// チーム戦参加順位報酬一行パーツ.
/// </summary>
public class EventPrizeBanner : MonoBehaviour
{
	/// <summary>
	/// ランクの範囲ラベル.
	/// </summary>
	public UILabel rank_range;
	/// <summary>
	/// アイテム１つ用ルートゲームオブジェクト.
	/// </summary>
	public GameObject go_one_name;
	/// <summary>
	/// アイテム１つ用の名前ラベル.
	/// </summary>
	public UILabel itemNameLabel_1_1;
	/// <summary>
	/// ２つアイテム名前用ルートゲームオブジェクト.
	/// </summary>
	public GameObject go_two_name;
	/// <summary>
	/// ２つアイテムの１つ目の名前ラベル.(上)
	/// </summary>
	public UILabel itemNameLabel_2_1;
	/// <summary>
	/// ２つアイテムの２つ目の名前ラベル.(下)
	/// </summary>
	public UILabel itemNameLabel_2_2;
	/// <summary>
	/// 報酬画像のルートゲームオブジェクト.
	/// </summary>
	public GameObject iconRoot;
	/// <summary>
	/// 背景スプライト.
	/// </summary>
	public UISprite sp_base;


	/// <summary>
	/// 順位帯の色指定.
	/// </summary>
	public Color rank_range_color = Color.white;

	/// <summary>
	/// 紐付いているデータ.
	/// </summary>
	seq_event_prize_detail_popup.Prize prize;

	/// <summary>
	/// 自チームだった場合に変更するスプライト指定.
	/// </summary>
	private const string MY_SP_BASE_NAME = "invitation_banner_base";
	/// <summary>
	/// 名前の最大幅.
	/// </summary>
	private const float NAME_AREA_WIDTH = 420f;

	/// <summary>
	/// 表示準備.
	/// </summary>
	/// <param name="_prize">表示したい順位帯の情報.</param>
	public void Init( seq_event_prize_detail_popup.Prize _prize )
	{
		prize = _prize;
		if ( null != rank_range )
		{
			// The band is written as min～max followed by 位; for example rank_min 1 and rank_max 10
			// give "1～10位", since the "D" format prints the plain integer.
			rank_range.text = prize.rank_min.ToString( "D" ) + "～" + prize.rank_max.ToString( "D" ) + "位";
			rank_range.color = rank_range_color;
		}
		// Only the own-team band swaps the sprite; other rows keep whatever sprite the object
		// already has.
		if ( null != sp_base && prize.is_me )
		{
			sp_base.spriteName = MY_SP_BASE_NAME;
		}

		// The row object is renamed to the present id.
		this.gameObject.name = prize.present_id.ToString();

		// prizes needs at least two entries because index 1 is read even for single-prize bands; a
		// null or empty second name selects the one-line layout.
		if ( string.IsNullOrEmpty( prize.prizes[ 1 ].name ) == false )
		{	// 二つ目のパラメーターが設定されていたら名前２行用で表示.
			if ( null != go_one_name )
			{
				go_one_name.SetActive( false );
			}
			if ( null != go_two_name )
			{
				go_two_name.SetActive( true );
			}
			// The two-line labels have no null check, so they must be assigned whenever a band has
			// a second prize name.
			itemNameLabel_2_1.text = prize.prizes[ 0 ].name;
			itemNameLabel_2_2.text = prize.prizes[ 1 ].name;			
			UI_PDP_Utils.SetUILabelWidth( itemNameLabel_2_1, NAME_AREA_WIDTH );
			UI_PDP_Utils.SetUILabelWidth( itemNameLabel_2_2, NAME_AREA_WIDTH );
		}
		else
		{	// 一つしかなかったら名前１行用で表示.
			if ( null != go_one_name )
			{
				go_one_name.SetActive( true );
			}
			if ( null != go_two_name )
			{
				go_two_name.SetActive( false );
			}
			itemNameLabel_1_1.text = prize.prizes[ 0 ].name;
			UI_PDP_Utils.SetUILabelWidth( itemNameLabel_1_1, NAME_AREA_WIDTH );
		}

		// 報酬情報画像用のプレファブBonusIconは一つしか編集しないので[ 0 ]を使用する.
		LdbUser.BonusData data = new LdbUser.BonusData( prize.prizes[ 0 ].type, prize.prizes[ 0 ].param, prize.prizes[ 0 ].name, prize.prizes[ 0 ].num );
		BonusIcon.OnTouchBonusIcon on_touch_bonus_icon_callback = null;
		// The icon shows only prizes[0], and only a type 1 bonus gets the handler that opens the
		// detail popup.
		if ( data.type == 1 )
		{
			on_touch_bonus_icon_callback = TouchPlayerIcon;
		}

		GameObject icon_instance = NGUITools.AddChild( iconRoot, Resources.Load( "Prefabs/UI_Parts/BonusIcon/BonusIcon" ) as GameObject );
		icon_instance.GetComponent<BonusIcon>().Init( data, PlayerIconManager.E_ICON_TYPE.A_NP, on_touch_bonus_icon_callback, null, true );
	}

	/// <summary>
	/// 報酬情報画像をタップされた際の処理.
	/// </summary>
	/// <param name="bonus">報酬のデータ.</param>
	void TouchPlayerIcon( LdbUser.BonusData bonus )
	{
		// The banner must sit under a SeqPopup; without one, or while that popup is closing, a tap
		// does nothing.
		SeqPopup popup_base = NGUITools.FindInParents<SeqPopup>( this.gameObject );
		if ( popup_base != null )
		{
			if ( popup_base.IsClosing )
			{
				return;
			}

			// The detail popup is opened from the parent popup at a z 10 lower than the parent's,
			// and that same z is passed to its Init together with the bonus param.
			GameObject ui_popup_player_detail_ = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_player_detail", new Vector3( 0, 0, popup_base.transform.localPosition.z - 10 ), popup_base );
			ui_popup_player_detail_.GetComponent<seq_player_detail_popup>().Init( bonus.param, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.OTHER, popup_base.transform.localPosition.z - 10, null, string.Empty, false, -1, -1, -1 );
		}
	}
}
