/*
 * Drives one friend-point gacha entry in the gacha list. Init stores the owning GachaTop and
 * starts the Setting coroutine. Setting renames the object for sorting, shows the single or multi
 * background, fills the FP, close-date and play-count labels, then calls
 * EnableGachaEffectiveButton to pick which of the four buttons is visible. A click handler checks
 * enable_gacha_button and IsOpen, computes gacha_count from the user's friend points and opens a
 * confirm dialog on the shared gachaDialogPanel. Confirming calls DoGachaFree, which starts
 * LdbGacha.StartGacha with OnGachaFinishFree as its callback. On success that callback refreshes
 * the buttons, footer and presents and plays the effect, whose end switches GachaTop to the result
 * sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 【ガチャlib】ガチャー（ある特定のガチャ）を引いている最中のクラス

public class GachaFree : GachaUiBase
{
	//
	// Field
	//

	public GameObject buttonGachaDaily; // 無料ガチャ DAILY
	public GameObject buttonGachaFree1; // 無料ガチャ
	public GameObject buttonGachaFreeMulti; // 無料ガチャ まとめて
 	public GameObject buttonGachaFreeX; // 無料ガチャ 品切れ

	/// <summary>
	/// Setting activates this background only for the single-draw variant; go_bg_free_multi is
	/// activated only for the multi variant.
	/// </summary>
	public GameObject go_bg_free_one;
	public GameObject go_bg_free_multi;
	
	// ガチャダイアログの画像の部品を使う
	public GachaDialogPanel gachaDialogPanel;
	
	public UILabel labelFriendPoint; // 無料ガチャ
	public GameObject go_fp_root; // 無料ガチャ
	
	public GameObject go_date_root;
	public UILabel labelCloseDate; // 無料ガチャ
	
	public GameObject go_remain_count;
	public UILabel label_remain_count;
	
	public GameObject centerAnchor;

	/// <summary>
	/// Number widgets whose sprites are attached to the single and multi buttons: the FP cost of
	/// one draw, the total FP of the multi draw, and the multi draw count.
	/// </summary>
	public GachaSetDispNum free1_FP_disp_num;
	public GachaSetDispNum freeM_FP_disp_num;
	public GachaSetDispNum freeM_count_disp_num;

	////

	private GachaTop root_seq_base;
	private GameObject gachaEffect; // ガチャ演出 オブジェクト
	/// <summary>
	/// Set in Setting when play_count has reached play_count_max; EnableGachaEffectiveButton then
	/// shows only the sold-out button.
	/// </summary>
	private bool is_count_over;
	/// <summary>
	/// True when exactly one play remains; DoGachaFree then records this gacha id in
	/// GachaTop.only_one_show_limit_count_gacha_id.
	/// </summary>
	private bool is_pre_count_over;
	
	[SerializeField]
	private GameObject go_detail_probability_and_datail_button;
	
	////

	private int gacha_count; // ガチャを何回回すか決める変数
	/// <summary>
	/// The default of 200 is replaced in Setting by a fee parameter whenever one of the fee types
	/// is friend points.
	/// </summary>
	private int requiredFpFor1Gacha = 200; // １回のガチャで消費するFP
	/// <summary>
	/// DoGachaFree clears this so clicks are ignored during a draw; the error branches of
	/// OnGachaFinishFree and OnCloseErrorPopup_01 set it back.
	/// </summary>
	private bool enable_gacha_button = true; // ガチャ実行ボタンが有効かどうか
	private string gacha_name = "無料ガチャ"; // ガチャの名前

	//
	// Unity method
	//

	void OnDestroy()
	{
		// Setting is started by name in Init, so stopping it by name here halts it if the object
		// is destroyed while it runs.
		StopCoroutine("Setting");
	}

	//
	// Method
	//

	public override void LoadResources( LdbGacha.Gacha _gacha_data )
	{
		// Nothing is loaded here; the data is only stored, which is why IsLoadedResources can
		// report true at once.
		gacha_data = _gacha_data;
	}

	public override bool IsLoadedResources()
	{
		return true;
	}

	public override void Init( GachaTop _gacha_top )
	{
		root_seq_base = _gacha_top;

		// Unity cannot start a coroutine on an inactive object, so Setting runs from here only
		// when the entry is active in the hierarchy; otherwise nothing is set up and is_init is
		// not set by this call.
		if( gameObject.activeInHierarchy )
		{
			StartCoroutine( "Setting" );
		}
	}

	IEnumerator Setting()
	{
		// Takes the shared dialog panel and the effect root from GachaTop, replacing whatever was
		// assigned on this component.
		if( null != root_seq_base )
		{
			gachaDialogPanel = root_seq_base.gachaDialogPanel;
			centerAnchor = root_seq_base.gachaEffectRoot;
		}
		
		// 先にグループを並び替えと同じ名前セットしておく
		string add_name;
		if( is_multi )
		{
			add_name = "（マルチ）";
		}
		else
		{
			add_name = "（シングル）";
		}
		// The object name is the order as two digits, the gacha name and a single/multi suffix;
		// for example order 3 in multi mode gives "03_無料ガチャ（マルチ）", so sorting by name follows the
		// order value.
		name = gacha_data.order.ToString("D2") + "_" + gacha_name + add_name;
		
		if( is_multi )
		{
			if( null != go_bg_free_multi )
			{
				go_bg_free_multi.SetActive( true );
			}
		}
		else
		{
			if( null != go_bg_free_one )
			{
				go_bg_free_one.SetActive( true );
			}
		}
		
		// ガチャボタン詳細情報ボタンを非表示にするか
		if( null != go_detail_probability_and_datail_button )
		{
			// The probability and detail button is shown only when disp_probability_button is
			// exactly 1.
			if( 1 == gacha_data.disp_probability_button )
			{
				go_detail_probability_and_datail_button.SetActive(true);
			}
			else
			{
				go_detail_probability_and_datail_button.SetActive(false);
			}
		}

		// ユーザ情報を元に表示を整える
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		
		if( null != go_fp_root )
		{
			go_fp_root.SetActive( true );
		}

		// FP
		if( null != labelFriendPoint )
		{
			labelFriendPoint.text = string.Format( "現在のフレンドポイント {0} FP", user.GetDispFriendPoint().ToString() );
			
			// 表示幅が300を超えるようならば300を超えないようにUILabelのRelativeSizeを使用して調整する
			float label_max_width = 300.0f;
			Vector3 label_scale = labelFriendPoint.transform.localScale;
			// The x scale times relativeSize is the drawn width. When it exceeds 300, the x scale
			// is multiplied by 300 divided by that width; a width of 360 gives a rate of about
			// 0.833, so the label ends at 300.
			if( label_max_width < (label_scale.x * labelFriendPoint.relativeSize.x) )
			{				
				float scale_rate = label_max_width/(label_scale.x * labelFriendPoint.relativeSize.x);
				label_scale.x = label_scale.x * scale_rate;
				labelFriendPoint.transform.localScale = label_scale;
			}
		}

		// １回のガチャで消費するFP
		requiredFpFor1Gacha = 200;
		// The primary fee fields are checked before the secondary ones; if neither fee type is
		// friend points, the cost stays at 200.
		if( gacha_data.fee_type == LdbGacha.GachaType.FriendshipPoint )
		{
			requiredFpFor1Gacha = gacha_data.fee_param;
		}
		else if( gacha_data.fee_type_2 == LdbGacha.GachaType.FriendshipPoint )
		{
			requiredFpFor1Gacha = gacha_data.fee_param_2;
		}

		// 締切日
		if( null != labelCloseDate && null != go_date_root )
		{
			if( 1 == gacha_data.disp_close_time )
			{
				// DateTime.Parse throws on a close_time string it cannot parse, so this branch
				// depends on well-formed data.
				System.DateTime clostTime = System.DateTime.Parse(gacha_data.close_time);
				// DayOfWeek formatted with "d" is its number, 0 for Sunday through 6 for Saturday,
				// and that number picks one character of the weekday string.
				string dayname = string.Format("({0})", "日月火水木金土".Substring(System.Int32.Parse(clostTime.DayOfWeek.ToString("d")), 1)); // 曜日表示
				// Produces month/day(weekday) hour:minute with only the minute padded to two
				// digits, so 9:05 on the 3rd of a month shows as 3(…) 9:05.
				labelCloseDate.text = string.Format("{0}/{1}{2} {3}:{4}まで", clostTime.Month, clostTime.Day, dayname, clostTime.Hour, clostTime.Minute.ToString("D2"));
				go_date_root.SetActive(true);
			}
			else
			{
				go_date_root.SetActive(false); // 非表示
			}
		}

		// 回数制限表示
		is_count_over = false; // リセット
		is_pre_count_over = false;
		if( null != label_remain_count && null != go_remain_count )
		{
			// A negative play_count_max means no limit and hides the counter; 0 or more shows
			// play_count/max.
			if( 0 <= gacha_data.play_count_max )
			{
				string max_num_color = "[000000]";
				// Reaching or passing the max swaps the NGUI color prefix of the label and marks
				// the entry as used up.
				if( gacha_data.play_count >= gacha_data.play_count_max )
				{
					max_num_color = "[CC0000]";
					is_count_over = true;
				}
				label_remain_count.text = max_num_color + gacha_data.play_count.ToString("d") + "/" + gacha_data.play_count_max.ToString("d");
				go_remain_count.SetActive(true);
				
				// Exactly one play left, for example 4 of 5, flags the one-time warning that
				// DoGachaFree records.
				if( gacha_data.play_count == (gacha_data.play_count_max-1) )
				{
					is_pre_count_over = true;
				}
			}
			else
			{
				go_remain_count.SetActive(false); // 非表示
			}
		}
		
		// ボタンの有効化
		EnableGachaEffectiveButton();
		
		// 元の位置に戻して当たり判定BoxColliderをキャラサイズに直す
		BoxCollider collider = NGUITools.AddWidgetCollider( gameObject );
		// The widget collider is flattened to z 0 and made 22 units taller than the bounds NGUI
		// computed.
		Vector3 adjust_center = collider.center;
		adjust_center.z = 0.0f;
		collider.center = adjust_center;
		Vector3 adjust_size = collider.size;
		adjust_size.y += 22;
		collider.size = adjust_size;
		
		// is_init becomes true only after every step above has run, all within the coroutine's
		// first frame.
		is_init = true;

		yield return null;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Each call hides all four buttons and shows one again from is_count_over, is_multi, the daily
	/// free status and the user's friend points. It runs from Setting and again after a successful
	/// draw, so the choice is rebuilt from current data each time.
	/// </summary>
	private void EnableGachaEffectiveButton()
	{
		// ボタンの表示を消す
		buttonGachaDaily.SetActive(false);
		buttonGachaFree1.SetActive(false);		
		buttonGachaFreeMulti.SetActive(false);
		buttonGachaFreeX.SetActive(false);
		
		// ユーザ情報を元に表示を整える
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		
		if( !is_count_over )
		{
			// 1日1回回せるガチャを回していないなら回せるボタンを押せるようにする
			
			// シングルガチャ
			if( !is_multi )
			{
				// While the daily free status is Yet, a single entry shows the daily button
				// instead of the FP button.
				if( LdbGacha.FreeGachaType.Yet == table.FreeGachaStatus )
				{
					buttonGachaDaily.SetActive(true);
				}
				else
				{
					buttonGachaFree1.SetActive(true);
					
					GachaAddUIButton add_button = buttonGachaFree1.GetComponent<GachaAddUIButton>();
					
					// 消費するフレンドポイント数
					if( null != free1_FP_disp_num )
					{
						free1_FP_disp_num.SetNumber( requiredFpFor1Gacha );
						free1_FP_disp_num.Centering();
						
						if( null != add_button )
						{	
							// The cost digits are added to the button's GachaAddUIButton. The
							// button is greyed out and loses clicks when the user holds less than
							// one draw's cost, but only when both the number widget and that
							// component exist.
							add_button.Add( free1_FP_disp_num.GetNumSprites() );

							// フレンドポイント確認
							if( user.Friendship_point < requiredFpFor1Gacha ) // 200フレンドポイント未満
							{
								Disabled(buttonGachaFree1);
							}
						}
					}
				}
			}
			// マルチガチャ
			else
			{
				// 2回以上回せるか
				if( CanMulti() )
				{
					buttonGachaFreeMulti.SetActive(true);
					
					// 制限回数と比較して回せる回数を決定
					int multi_gacha_count = user.Friendship_point / requiredFpFor1Gacha;
					multi_gacha_count = ( GetMaxLimitCount() >= multi_gacha_count ) ? multi_gacha_count : GetMaxLimitCount();

					GachaAddUIButton add_button = buttonGachaFreeMulti.GetComponent<GachaAddUIButton>();
					
					// 消費するフレンドポイント数
					if( null != freeM_FP_disp_num )
					{					
						freeM_FP_disp_num.SetNumber( requiredFpFor1Gacha*multi_gacha_count );
						freeM_FP_disp_num.Centering();
						
						if( null != add_button )
						{	
							add_button.Add( freeM_FP_disp_num.GetNumSprites() );
						}
					}
					
					// なんれんガチャ
					if( null != freeM_count_disp_num )
					{
						freeM_count_disp_num.SetNumber( multi_gacha_count );
						freeM_count_disp_num.Centering();
				
						if( null != add_button )
						{	
							add_button.Add( freeM_count_disp_num.GetNumSprites() );

							// フレンドポイント確認
							if( user.Friendship_point < requiredFpFor1Gacha ) // 200フレンドポイント未満
							{
								Disabled(buttonGachaFreeMulti);
							}
						}
					}
				}
				// 例えば200FPまでなら1回しか回せずシングルガチャとする
				else
				{
					// When CanMulti is false, the multi entry falls back to the single FP button
					// showing the cost of one draw.
					buttonGachaFree1.SetActive(true);
					GachaAddUIButton add_button = buttonGachaFree1.GetComponent<GachaAddUIButton>();
					
					// 消費するフレンドポイント数
					if( null != free1_FP_disp_num )
					{					
						free1_FP_disp_num.SetNumber( requiredFpFor1Gacha );
						
						if( null != add_button )
						{	
							add_button.Add( free1_FP_disp_num.GetNumSprites() );
						}
					}
				}
			}
		}
		else // 回数制限オーバー
		{
			// Once the play limit is reached, only the sold-out button is shown, whatever the
			// friend points.
			if( null != buttonGachaFreeX )
			{
				buttonGachaFreeX.SetActive(true);			
			}
		}
	}
	
	/// <summary>
	/// Daily button handler. After the enable and open checks it sets gacha_count to 0 and opens
	/// dialog 0, whose YES button calls DoGachaFree(0). The player-over warning is appended when
	/// IsPlayerOver(1) holds.
	/// </summary>
	private void OnGachaDailyClick()
	{
		if( !enable_gacha_button )
		{
			// 有効になってなければ押しても何も起こらない。
			return;
		}

		// IsOpen shows its own closed dialog when it returns false, so the handler only has to
		// stop.
		if( !IsOpen() )
		{
			// ごめんなさいダイアログを出してガチャを選び直しにする
			return;
		}

		// 回す回数を決定する
		gacha_count = 0;
		if( (bool)gachaDialogPanel )
		{
			// 回した後はガチャ選択から始める
			if( null != root_seq_base )
			{
				// An empty back sequence is set while the dialog is open; the dialog callback then
				// sets the final one.
				root_seq_base.SetBackSequence( string.Empty );
			}
			
			gachaDialogPanel.Show(0, OnClickButtonGachaDailyDialog);
			gachaDialogPanel.SetCaptionText(0, "無料ガチャ" );
			gachaDialogPanel.SetContentsText(0, "1日1回無料ガチャが回せます\n無料ガチャを回しますか？" + ( IsPlayerOver(1) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : string.Empty ));
		}
	}

	/// <summary>
	/// FP button handler. A count of 1 opens the one-draw dialog, 2 or more the n-draw dialog, and
	/// 0 the not-enough-FP dialog 5. Single mode clamps the count to 1, while multi mode keeps the
	/// FP-based count capped at gacha_count_max.
	/// </summary>
	private void OnGachaFreeClick()
	{
		if( !enable_gacha_button )
		{
			// 有効になってなければ押しても何も起こらない。
			return;
		}

		if( !IsOpen() )
		{
			// ごめんなさいダイアログを出してガチャを選び直しにする
			return;
		}

		// 回す回数を決定する
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();

		// Integer division: 450 FP at 200 per draw gives 2, and 150 FP gives 0.
		gacha_count = user.Friendship_point / requiredFpFor1Gacha;
		if( !is_multi && 1 <= gacha_count )
		{
			gacha_count = 1;
		}
		
		// ガチャ回すのには1回しか回せない場合
		if( 1 == gacha_count )
		{
			if( (bool)gachaDialogPanel )
			{
				// 回した後はガチャ選択から始める
				if( null != root_seq_base )
				{
					root_seq_base.SetBackSequence( string.Empty );
				}
				
				gachaDialogPanel.Show(1, OnClickButtonGachaFreeDialog);
				gachaDialogPanel.SetCaptionText(1, "無料ガチャ");
				gachaDialogPanel.SetContentsText(1, string.Format( "フレンドポイントで1回ガチャ\n1回分 {0} FP\n所持数：{1}FP\n無料ガチャを回しますか？", requiredFpFor1Gacha, user.GetDispFriendPoint() ) + ( IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : string.Empty ));
			}
		}
		else if( 2 <= gacha_count )
		{
			// Limits a multi draw to the gacha's per-play maximum, so 5 affordable draws with a
			// cap of 3 become 3.
			if( GetMaxLimitCount() < gacha_count )
			{
				gacha_count = GetMaxLimitCount();
			}
			
			if( (bool)gachaDialogPanel )
			{
				// 回した後はガチャ選択から始める
				if( null != root_seq_base )
				{
					root_seq_base.SetBackSequence( string.Empty );
				}
				
				gachaDialogPanel.Show(1, OnClickButtonGachaFreeDialog);
				gachaDialogPanel.SetCaptionText(1, "無料" + gacha_count + "連ガチャ");
				// With gacha_count 3 at 200 each, the dialog shows 3連, 3回分 and 600 FP as the
				// total.
				gachaDialogPanel.SetContentsText(1, "フレンドポイントで" + gacha_count + "連ガチャ\n" + gacha_count + "回分 " + gacha_count*requiredFpFor1Gacha + " FP\n所持数：" + user.GetDispFriendPoint() + " FP\n無料ガチャを回しますか？" + ( IsPlayerOver(gacha_count) ? ("\n\n" + GachaTop.PLAYER_OVER_WARNING) : string.Empty ));
			}
		}
		else
		{
			if( (bool)gachaDialogPanel )
			{
				// 回した後はガチャ選択から始める
				if( null != root_seq_base )
				{
					root_seq_base.SetBackSequence( string.Empty );
				}

				gachaDialogPanel.Show(5, OnClickButtonGachaNotEnoughFpDialog);
				gachaDialogPanel.SetCaptionText(5, "無料ガチャ");
				gachaDialogPanel.SetContentsText(5, "フレンドポイントが" + requiredFpFor1Gacha + "必要です。");
			}
		}
	}

	////ガチャプレイヤー最大所持超の報告
	private bool IsPlayerOver( int _increase_player_count )
	{
		// Returns true when CheckPlayerMaxOver's value plus the draw count is above zero: -2 + 3 =
		// 1 is true, while -3 + 3 = 0 is false.
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
		
		int check_count = user.CheckPlayerMaxOver() + _increase_player_count;
		return (check_count > 0);
	}

	/// <summary>
	/// Button 0 confirms. It keeps the back sequence empty, turns off GachaTop's discount refresh
	/// and starts the draw. Any other button restores the default back sequence. The dialog is
	/// dismissed in both cases, after DoGachaFree has already sent the request.
	/// </summary>
	private void OnClickButtonGachaDailyDialog( int buttonId )
	{
		if( buttonId == 0 )
		{ // YES
			// 回した後はガチャ選択から始める
			if( null != root_seq_base )
			{
				root_seq_base.SetBackSequence( string.Empty );
				
				// 変更があったとリフレッシュしない
				root_seq_base.do_refresh_because_discount_change = false;
			}
			
			DoGachaFree( gacha_count );
		}
		else
		{
			// 回した後はガチャ選択から始める
			if( null != root_seq_base )
			{
				root_seq_base.SetBackSequence( GachaTop.DEFAULT_BACK_SEQ );
			}
		}
		
		gachaDialogPanel.Dismiss();
	}
	
	/// <summary>
	/// Same confirm flow as the daily dialog, using the gacha_count that OnGachaFreeClick left.
	/// </summary>
	private void OnClickButtonGachaFreeDialog( int buttonId )
	{
		if( buttonId == 0 )
		{ // YES
			// 回した後はガチャ選択から始める
			if( null != root_seq_base )
			{
				root_seq_base.SetBackSequence( string.Empty );
				
				// 変更があったとリフレッシュしない
				root_seq_base.do_refresh_because_discount_change = false;
			}

			DoGachaFree( gacha_count );
		}
		else
		{
			// 回した後はガチャ選択から始める
			if( null != root_seq_base )
			{
				root_seq_base.SetBackSequence( GachaTop.DEFAULT_BACK_SEQ );
			}
		}

		gachaDialogPanel.Dismiss();
	}

	/// <summary>
	/// The not-enough-FP dialog only restores the default back sequence and closes, whichever
	/// button was pressed.
	/// </summary>
	private void OnClickButtonGachaNotEnoughFpDialog( int buttonId )
	{
		// 回した後はガチャ選択から始める
		if( null != root_seq_base )
		{
			root_seq_base.SetBackSequence( GachaTop.DEFAULT_BACK_SEQ );
		}

		gachaDialogPanel.Dismiss();
	}

	/// <summary>
	/// Closes the closed or error dialog opened by IsOpen or OnGachaFinishFree and restores the
	/// default back sequence.
	/// </summary>
	private void OnClickButtonAlreadyClosed( int buttonId )
	{
		// 回した後はガチャ選択から始める
		if( null != root_seq_base )
		{
			root_seq_base.SetBackSequence( GachaTop.DEFAULT_BACK_SEQ );
		}

		gachaDialogPanel.Dismiss();
	}

	/// <summary>
	/// Locks input before the request by clearing enable_gacha_button and turning on GachaTop's
	/// collider mask. It then assigns OnGachaFinishFree as the one onGachaFinish delegate,
	/// replacing any earlier one, and starts the draw with result index 0.
	/// </summary>
	private void DoGachaFree( int _count )
	{
		// 回している間はボタンを無効に
		enable_gacha_button = false;
		
		if( null != root_seq_base )
		{
			root_seq_base.SetColliderMask( true );
			
			// プレイ最大オーバー事前警告を1回出すか？
			if( is_pre_count_over )
			{
				// The id is recorded only when one play was left and a GachaTop is attached.
				GachaTop.only_one_show_limit_count_gacha_id.Add( gacha_data.gacha_id );
			}
		}
		
		int gacha_id = gacha_data.gacha_id;
		int reservedResultListIndex = 0;

		LdbGacha gacha_table = LDBManager.Instance.GetTable<LdbGacha>();
		gacha_table.onGachaFinish = new LdbGacha.OnGachaFinish( OnGachaFinishFree );
		gacha_table.StartGacha(gacha_id, _count, reservedResultListIndex, false );
	}

	// ガチャ完了（無料ガチャ）
	private void OnGachaFinishFree( bool _is_error )
	{
		// Result_status is checked before _is_error. Error and TimeOut each show dialog 5 and
		// unlock input. A non-error finish refreshes the UI and plays the effect. The remaining
		// error case refreshes data through RenewalGbAndTeamInfo and unlocks input without a
		// dialog.
		LdbGacha ldb_gacha = LDBManager.Instance.GetTable<LdbGacha>();

		if( ldb_gacha.Result_status == LdbGacha.ResultStatus.Error )
		{
			// 回した後はガチャ選択から始める
			if( null != root_seq_base )
			{
				root_seq_base.SetBackSequence( string.Empty );
			}

			gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
			gachaDialogPanel.SetCaptionText(5, gacha_name );
			gachaDialogPanel.SetContentsText(5, string.Format( "通信に失敗しました。\n時間をおいて再度お試しください。" ));

			enable_gacha_button = true;
			
			if( null != root_seq_base )
			{
				root_seq_base.SetColliderMask( false );
			}
		}
		else if( ldb_gacha.Result_status == LdbGacha.ResultStatus.TimeOut )
		{
			// 回した後はガチャ選択から始める
			if( null != root_seq_base )
			{
				root_seq_base.SetBackSequence( string.Empty );
			}

			gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
			gachaDialogPanel.SetCaptionText(5, gacha_name );
			// A TimeOut status is reported to the player as the gacha having ended.
			gachaDialogPanel.SetContentsText(5, "このガチャは\nすでに終了しています。");

			enable_gacha_button = true;
			
			if( null != root_seq_base )
			{
				root_seq_base.SetColliderMask( false );
			}
		}
		else if( !_is_error )
		{
			// フレンドポイントを再計算してGUIを更新する
			LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
			// Rewrites the label with the friend point total after the draw, before the buttons
			// are rebuilt from the new total.
			labelFriendPoint.text = user.GetDispFriendPoint().ToString() + " FP 所持";
				
			// ボタンの有効化
			EnableGachaEffectiveButton();
			
			 // ヘッダーフッターを更新
			Singleton<Footer>.Instance.Refresh();
			
			// プレゼント取得
			LdbPresent present_table = LDBManager.Instance.GetTable<LdbPresent>();
			present_table.GetNetworkPresentList();

			// ガチャ演出 ガチャ完了出現演出のEffect生成と、再生
			ShowGachaEffect();
		}
		else // エラーを検知した場合は最初のガチャ選択画面にもどる
		{					
			// リフレッシュ
			ldb_gacha.RenewalGbAndTeamInfo();

			enable_gacha_button = true;
			
			if( null != root_seq_base )
			{
				root_seq_base.SetColliderMask( false );
			}
		}
	}

	/// <summary>
	/// Re-enables clicks and removes the collider mask, the same unlock the error branches of
	/// OnGachaFinishFree perform.
	/// </summary>
	private void OnCloseErrorPopup_01()
	{
		enable_gacha_button = true;
		
		if( null != root_seq_base )
		{
			root_seq_base.SetColliderMask( false );
		}
	}

	// ガチャを引いた後の演出をとりあえず表示 Effectインスタンスの生成は初回のみ
	private void ShowGachaEffect()
	{		
		// On first use, the effect prefab is instantiated under centerAnchor, set to z -10 and
		// given unit scale; later calls reuse that instance.
		if( gachaEffect == null )
		{
			gachaEffect = NGUITools.AddChild(
				centerAnchor,
				Resources.Load( "Prefabs/UI_Parts/Gacha/GachaEffect" ) as GameObject
			);
			
			gachaEffect.SetActive( true );
			
			// 必要なポジション位置に調整
			Vector3	plus_position	= gachaEffect.transform.localPosition;
			plus_position.z = -10.0f;
			gachaEffect.transform.localPosition = plus_position;
			
			// 必要なスケール調整
			Vector3	plus_scale	= gachaEffect.transform.localScale;
			plus_scale.x	= plus_scale.y	= plus_scale.z	= 1.0f;
			gachaEffect.transform.localScale = plus_scale;
		}

		gachaEffect.SetActive( true );
		
		// OnGachaEffectFinish is subscribed before Init(false) starts playback.
		gachaEffect.GetComponent<GachaEffect>().onGachaEffectFinished += OnGachaEffectFinish;
		gachaEffect.GetComponent<GachaEffect>().Init( false ); // 単発演出

		// 演出中はロビーボタンを押せないようにする。
		if( (null != root_seq_base) && (null != root_seq_base.go_content_panels) )
		{
			// GachaTop's content panels are hidden for the effect; this method does not show them
			// again, and OnGachaEffectFinish moves on to the result sequence.
			foreach( GameObject go_content in root_seq_base.go_content_panels )
			{
				go_content.SetActive( false );
			}
		}

	}

	// ガチャを引いた後の演出が終わったら呼ばれる
	private void OnGachaEffectFinish()
	{
		// Hides the reused effect, requests gacha info from the server for the free-draw count,
		// then switches GachaTop to the result sequence.
		gachaEffect.SetActive( false );
		
		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		// 無料ガチャの回数取得
		table.NetworkGachaInfo();
		
		// 演出が終わったらガチャ結果に飛ぶ
		if( null != root_seq_base )
		{
			root_seq_base.ChangeSequence( "ui_kakutoku_senshu_shosai", false, true );
		}
	}
	
	// 詳細と提供割合ボタンのハンドラ
	private void OnShowDetailAndProbability()
	{
		// サーバにガチャ提供割合を要求して成功したら開く
		if( null != root_seq_base )
		{
			// 同一画面で複数回押されないように
			GameObject go_popup_connect = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_connecting", new Vector3(0.0f, 0.0f, -20.0f), root_seq_base );

			// サーバへ提供割合情報を要求
			LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
							
			// An error code of 0 opens the probability popup, 1 shows a period-ended message, and
			// any other value shows a fetch-failed message. The connecting popup opened beforehand
			// is closed in every case.
			table.GetGachaProbability( gacha_data.gacha_id,	(int _error)=>
				{	
					if( 0 == _error )
					{
						// 成功したらポップアップを開く
						GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_gacha_probability", new Vector3(0.0f, 0.0f, -15.0f), root_seq_base );
						
						if( null != go_popup )
						{
							ui_popup_gacha_probability script_popup = go_popup.GetComponent<ui_popup_gacha_probability>();
							if( null != script_popup )
							{
								script_popup.Init();
							}
						}
					}
					// 提供期間外ならダイアログでその旨を伝える
					else if( 1 == _error )
					{
						GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3(0.0f, 0.0f, -15.0f), root_seq_base );
						go_popup.GetComponent<ui_popup_message>().SetTitle("エラー", false, 0.0f);
						go_popup.GetComponent<ui_popup_message>().message.text = "ガチャ提供期間を過ぎています。";
						go_popup.GetComponent<ResizePopup>().SizeToFit();
					}
					else
					{
						GameObject go_popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3(0.0f, 0.0f, -15.0f), root_seq_base );
						go_popup.GetComponent<ui_popup_message>().SetTitle("エラー", false, 0.0f);
						go_popup.GetComponent<ui_popup_message>().message.text = "ガチャ提供割合情報を取得することができませんでした。";
						go_popup.GetComponent<ResizePopup>().SizeToFit();
					}
					
					// 通信中ポップアップは消す
					if( go_popup_connect != null )
					{
						go_popup_connect.GetComponent<SeqPopup>().Close();
					}
				}
			);
		}
	}
	
	/// <summary>
	/// Takes the cost from the GachaId.Free entry rather than from this entry's
	/// requiredFpFor1Gacha, and returns true when the user holds at least two draws' worth, for
	/// example 400 FP at 200 each.
	/// </summary>
	public override bool CanMulti()
	{
		bool can_multi = false;
		
		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		LdbUser user = LDBManager.Instance.GetTable<LdbUser>();

		// 無料1回ガチャのリファレンス(今のところ変化しないためGachaId.Freeで直参照)
		LdbGacha.Gacha gacha = table.GetGachaById(System.Convert.ToInt32(LdbGacha.GachaId.Free)); 
		
		// １回のガチャで消費するFP
		int fp_per_one_gacha = 200;
		if( gacha.fee_type == LdbGacha.GachaType.FriendshipPoint )
		{
			fp_per_one_gacha = gacha.fee_param;
		}
		else if( gacha.fee_type_2 == LdbGacha.GachaType.FriendshipPoint )
		{
			fp_per_one_gacha = gacha.fee_param_2;
		}
		
		// 所持FPから回せる回数を決める
		can_multi = ( ( fp_per_one_gacha*2 ) <= user.Friendship_point );
	
		return can_multi;
	}

	private bool IsOpen()
	{
		bool is_open = false;
		
		LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
		// The gacha is open only when display is 1 and LdbGacha reports the id as open; otherwise
		// dialog 5 is shown from here.
		is_open = ( (1 == gacha_data.display) && table.IsOpen( (LdbGacha.GachaId)gacha_data.gacha_id ) );
		
		// エラーダイアログを表示
		if( !is_open && (bool)gachaDialogPanel )
		{
			// 回した後はガチャ選択から始める
			if( null != root_seq_base )
			{
				root_seq_base.SetBackSequence( string.Empty );
			}

			gachaDialogPanel.Show(5, OnClickButtonAlreadyClosed);
			gachaDialogPanel.SetCaptionText(5, "無料ガチャ");
			gachaDialogPanel.SetContentsText(5, "このガチャは\nすでに終了しています。");
		}

		return is_open;
	}
	
	// ボタンが表示されているガチャの回数上限取得
	private int GetMaxLimitCount()
	{
		// The cap comes straight from this entry's gacha data and is used by both the button setup
		// and the click handler.
		return gacha_data.gacha_count_max;
	}
	
	// 無効化
	private void Disabled(GameObject uib)
	{
		//Disable対象
		UISprite[] disable_sprite = uib.transform.GetComponentsInChildren<UISprite>();
		// Disabling the collider stops clicks, and every child UISprite is tinted to half
		// brightness with full alpha.
		uib.GetComponent<BoxCollider>().enabled = false;

		for(int i = 0; i < disable_sprite.Length; i++)
		{
			disable_sprite[i].color = new Color( 0.5f, 0.5f, 0.5f, 1.0f );
		}
	}
}
