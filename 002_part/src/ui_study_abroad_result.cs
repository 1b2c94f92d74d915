/*
 * Runs the screen that ends a study-abroad stay. It sends the stay-over request, plays an effect
 * comparing the player before and after, then opens a player detail popup whose choice leads to
 * registration, another stay or going back. Awake starts the network coroutine, and its success
 * path chains OnEffectFinish and OnPlayerDetailPopupFinish through callbacks. A failed request
 * shows an error popup whose button refreshes study-abroad info and goes back. The coroutine sets
 * player_mng_id, which the later steps share, and detailPopup is kept so that a new stay can close
 * it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ui_study_abroad_result : SeqBase
{
	private long player_mng_id;
	private GameObject detailPopup;

	void Awake ()
	{
		SequenceManager.Instance.HideHeader();
		SequenceManager.Instance.HideFooter();

		this.StartCoroutine( "_wait_network" );
	}

	System.Collections.IEnumerator _wait_network()
	{		
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_connecting", new Vector3( 0.0f, 0.0f, -10.0f), this );
		
		LdbStudyAbroad lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();
		LdbMyPlayer lmp    = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// The player comes from the result slot. It is looked up once before the request and once
		// after the request finishes, and both records go to the effect.
		player_mng_id      = lsa.slotData[ lsa.resultSlotNo ].playerId;
		LdbMyPlayer.MyPlayer before_player = lmp.GetPlayerByMngId( player_mng_id );
		lsa.NetworkStudyAbroadOver();

		while( lsa.IsNetworking == true )
		{
			yield return 0;
		}

		LdbMyPlayer.MyPlayer after_player  = lmp.GetPlayerByMngId( player_mng_id );

        // Waits for any sequence change, and then for the connecting popup to finish closing,
        // before showing the next popup.
        while( SequenceManager.Instance.IsChanging() == true )
        {
            yield return 0;
        }
		SeqPopup seq_popup = popup.GetComponent<SeqPopup>();	
		seq_popup.Close();
		while( seq_popup.IsClosing == true )
		{
			yield return 0;
		}

		// Any non-zero error code takes the error path, and the effect is not played.
		if( lsa.errorCode == 0 )
		{
			GameObject prefab = Resources.Load("Prefabs/UI_Parts/StudyAbroad/StudyAbroadResultEffect") as GameObject;
			GameObject instance = NGUITools.AddChild( gameObject, prefab );
			StudyAbroadResultEffect result_effect = instance.GetComponent<StudyAbroadResultEffect>();
			result_effect.onFinish = new StudyAbroadResultEffect.OnFinish( OnEffectFinish);
			result_effect.Action( before_player, after_player );
		}
		else
		{
			GameObject error_popup  = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -10.0f), this );
			ui_popup_message popup_message = error_popup.GetComponent<ui_popup_message>();

			popup_message.SetTitle( "帰国", false );
			popup_message.SetMessage( "留学結果の確認ができませんでした\n\nもう一度お試しください");
			error_popup.GetComponent<OneButtonPopup>().onTouchButton = new OneButtonPopup.OnTouchButton( OnErrorPopupFinish ); 
			error_popup.GetComponent<ResizePopup>().SizeToFit();
		}
	}

	void OnEffectFinish()
	{
		detailPopup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_player_detail", new Vector3( 0.0f, 0.0f, -10.0f), this );
		seq_player_detail_popup player_detail = detailPopup.GetComponent<seq_player_detail_popup>();
		player_detail.player_detail_result = new seq_player_detail_popup.PlayerDetailResult( OnPlayerDetailPopupFinish );
		// The detail popup's choice comes back through OnPlayerDetailPopupFinish.
		player_detail.Init( player_mng_id , UI_PDP_ButtonsController.MODE.THREE_BUTTON_TOUROKU_ReABROAD, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -10.0f, null, string.Empty, false);
	}

	void OnPlayerDetailPopupFinish( UI_PDP_ButtonsController.RESULT _result, long _player_manage_id )
	{
		switch( _result )
		{
			case UI_PDP_ButtonsController.RESULT.TOUROKU:
				GameObject waiting = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));
				// The registration screen is found by its clone name only when the sequence change
				// is accepted. It is then told where the player sits: on the bench of the user's
				// deck, as a starter in the current deck, or elsewhere. If the change is refused,
				// the waiting popup is closed again.
				if( ChangeSequence( "ui_IKB_touroku" , false, true ) == true )
				{
					LdbDeck deck_table = LDBManager.Instance.GetTable<LdbDeck>();
					LdbUser user_table = LDBManager.Instance.GetTable<LdbUser>();
					if( deck_table.CheckDeckBench( user_table.Deck_id, _player_manage_id) == true )
					{
						//選手削除元 は ベンチメンバー
						GameObject.Find( "ui_IKB_touroku(Clone)").SendMessage( "ShowTourokuSlotBench", _player_manage_id );
					}
			        else if ( deck_table.CheckCurDeckMember( _player_manage_id ) == true )
			        {
						//選手削除元 は スターティングメンバー
						GameObject.Find( "ui_IKB_touroku(Clone)").SendMessage( "ShowTourokuSlotStamen", _player_manage_id );
					}
			        else
			        {
						//選手削除元 は予備枠
						GameObject.Find( "ui_IKB_touroku(Clone)").SendMessage( "ShowTourokuSlotOther", _player_manage_id );
					}
				}
				else if( waiting != null )
				{
					waiting.GetComponent<ui_popup_waiting>().Close();
				}
                break;

            case UI_PDP_ButtonsController.RESULT.RE_ABROAD:
                ChangeReStudyAbroad();
                break;

			// Any other result shows a waiting popup and goes back.
			default:
				ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));	
				TouchBack();
				break;
		}
	}

	private void OnErrorPopupFinish()
	{
		this.StartCoroutine( "_on_error_popup_finish" );

	}

	System.Collections.IEnumerator _on_error_popup_finish()
	{
		GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_connecting", new Vector3( 0.0f, 0.0f, -10.0f), this );
		
		// Study-abroad info is requested again and polled until done, then the connecting popup
		// closes and the screen goes back.
		NwCmdStudyAbroadInfo cmd = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadInfo>();
		cmd.ExecCmd();
		
		while( cmd.IsFinished() == false )
		{
			yield return 0;
		}
		
		popup.GetComponent<SeqPopup>().Close();

		ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));	
		TouchBack(); 

	}


    private void ChangeReStudyAbroad()
    {
        LdbStudyAbroad lsa = LDBManager.Instance.GetTable<LdbStudyAbroad>();

        // A value of 2 shows the no-remaining-stays warning. A value of 1 shows the missing-cost
        // warning, with the item text for the current slot's country and club. Any other value
        // goes on to the stored-results check.
        int re_index = lsa.IsClubReSelectEnable();

        if ( re_index == 2 )
        {
            GameObject error_popup  = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f), this );
            ui_popup_message popup_message = error_popup.GetComponent<ui_popup_message>();
            popup_message.SetTitle( "警告！", false );
            popup_message.SetMessage( "残り留学可能回数が[FF0000]0[FFFFFF]回のため\n留学することが出来ません");
            error_popup.GetComponent<ResizePopup>().SizeToFit();
        }
        else if ( re_index == 1)
        {
            GameObject error_popup  = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f), this );
            ui_popup_message popup_message = error_popup.GetComponent<ui_popup_message>();

            popup_message.SetTitle( "必要経費不足", false );

            string message = "同じ設定で留学させるための" + 
                             "\n必要経費が[FF0000]不足[FFFFFF]しています" + 
                             "\n" + lsa.GetItemNotAvailableMessage( lsa.ChangeCountryIDToIndex( lsa.currentlSlot.countryId ),
                                                                    lsa.ChangeClubIDToIndex ( lsa.currentlSlot.clubId ) );

			popup_message.SetMessage( message );
			error_popup.GetComponent<ResizePopup>().SizeToFit();

        }
        else
        {
            LdbMyPlayer lmp    = LDBManager.Instance.GetTable<LdbMyPlayer>();	
            LdbMyPlayer.MyPlayer player_data = lmp.GetPlayerByMngId( lsa.currentlSlot.playerId );
            LdbStudyAbroad.StudiedParam[] s_p = player_data.studied_param;

            // A player holding two stored study results must delete one before another stay.
            // Otherwise the screen changes to the study-abroad content, and the waiting popup is
            // closed if the change is refused.
            if ( s_p.Length == 2)
            {
                GameObject error_popup  = SequenceManager.Instance.OpenPopupFromSeqBase( "ui_popup_message", new Vector3( 0.0f, 0.0f, -20.0f), this );
                ui_popup_message popup_message = error_popup.GetComponent<ui_popup_message>();
                popup_message.SetTitle( "警告！", false );
                
                string message = "留学結果が２つ存在します" +
                                 "\n同じ設定でもう一度留学させるには" +
                                 "\nどちらかの留学結果を削除してください";
                
                popup_message.SetMessage( message );
                error_popup.GetComponent<ResizePopup>().SizeToFit();
            }
            else
            {
                // Only OnEffectFinish sets detailPopup, so this close is skipped when the detail
                // popup was never opened.
                if ( detailPopup != null )
                {
                    detailPopup.GetComponent<seq_player_detail_popup>().Close();
                    detailPopup = null;
                }
                GameObject waiting = ui_popup_waiting.Open(new Vector3(0.0f, 0.0f, -20.0f));	
                if (ChangeSequence("ui_study_abroad_content", false, true) == false)
                {
                    if (waiting != null)
                    {
                        waiting.GetComponent<ui_popup_waiting>().Close();
                    }
                }
            }
        }
    }
}
