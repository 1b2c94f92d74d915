/*
 * Shows 2 to 5 emblems in a matching prebuilt layout and plays their entrance animation. Init
 * activates the layout for the id count, gives each emblem controller under it one id, and sets
 * every emblem to ten times scale with zero alpha. StartAppear then shrinks the emblems in one
 * after another and notifies the target's sub_seq_PG_game_count once every scale tween has
 * finished. FixAppear stops the tweens and jumps straight to the final state.
 */
using UnityEngine;

public class UI_PG_EmblemsManager : MonoBehaviour
{
	// 投下するためのviewを持っとく
	public GameObject go_two_emblems;
	public GameObject go_three_emblems;
	public GameObject go_four_emblems;
	public GameObject go_five_emblems;

	private GameObject go_tw_comp_msg_target;
	private int emblems_count;
	private GameObject[] go_emblems;
	private UISprite[] sp_emblems;
	private int tween_count;

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void Init( int[] emblem_ids, GameObject _tween_comp_message_target )
	{
		go_tw_comp_msg_target = _tween_comp_message_target;

		emblems_count = emblem_ids.Length;

		// Counts outside 2 to 5 return before the arrays are created, so StartAppear and FixAppear
		// need an earlier Init with a count in range.
		if( 2 > emblems_count || emblems_count > 5 ){
			return;
		}

		go_emblems = new GameObject[emblems_count];
		sp_emblems = new UISprite[emblems_count];

		Transform tra;
		switch( emblems_count ){
		case 2:
			if( null != go_two_emblems ){
				go_two_emblems.SetActive( true );
				for( int i = 0; i < emblems_count; i++ ){
					// D2 gives two-digit slot names, so emblem 0 is looked up at 01/Emblem_M2 and
					// emblem 4 at 05/Emblem_M2; a slot that is not found leaves its entry null.
					tra = go_two_emblems.transform.Find((i+1).ToString("D2")+"/Emblem_M2");
					if( null != tra ){
						go_emblems[i] = tra.gameObject;
					}
				}
			}
			break;
		case 3:
			if( null != go_three_emblems ){
				go_three_emblems.SetActive( true );
				for( int i = 0; i < emblems_count; i++ ){
					tra = go_three_emblems.transform.Find((i+1).ToString("D2")+"/Emblem_M2");
					if( null != tra ){
						go_emblems[i] = tra.gameObject;
					}
				}
			}
			break;
		case 4:
			if( null != go_four_emblems ){
				go_four_emblems.SetActive( true );
				for( int i = 0; i < emblems_count; i++ ){
					tra = go_four_emblems.transform.Find((i+1).ToString("D2")+"/Emblem_M2");
					if( null != tra ){
						go_emblems[i] = tra.gameObject;
					}
				}
			}
			break;
		case 5:
			if( null != go_five_emblems ){
				go_five_emblems.SetActive( true );
				for( int i = 0; i < emblems_count; i++ ){
					tra = go_five_emblems.transform.Find((i+1).ToString("D2")+"/Emblem_M2");
					if( null != tra ){
						go_emblems[i] = tra.gameObject;
					}
				}
			}
			break;

		}// switch( emblems_count )

		int j = 0;
		// By default GetComponentsInChildren skips inactive objects, so the layout activated above
		// can supply controllers; each controller takes the next id in the order the components
		// are returned.
		foreach (UI_PG_EmblemControllerBase EmblemControllerBase in GetComponentsInChildren<UI_PG_EmblemControllerBase>())
		{
			EmblemControllerBase.Init( emblem_ids[j] );
			j++;
		}

		for( int i = 0; i < emblems_count; i++ ){
			if( null != go_emblems[i] ){
				sp_emblems[i] = go_emblems[i].GetComponentInChildren<UISprite>();
			}
		}

		// 一旦は表示初期化しちゃう
		for( int i = 0; i < emblems_count; i++ ){
			if( null != go_emblems[i] ){
				Vector3 _scale = go_emblems[i].transform.localScale;
				// Scale 10 is the starting point that StartAppear shrinks to 1; z is left
				// unchanged.
				_scale.x = 10f;
				_scale.y = 10f;
				go_emblems[i].transform.localScale = _scale;
			}

			if( null != sp_emblems[i] ){
				Color _color = sp_emblems[i].color;
				_color.a = 0f;
				sp_emblems[i].color = _color;
			}
		}

	}

	public GameObject[] GetEmblems()
	{
		return go_emblems;
	}

	void OnFinishedAppearTween()
	{
        // Each scale tween calls this when it finishes, and the call that brings the count to zero
        // sends the notification.
        --tween_count;

        if (0 >= tween_count && null != go_tw_comp_msg_target) {
			sub_seq_PG_game_count _sub_seq_PG_game_count = go_tw_comp_msg_target.GetComponent<sub_seq_PG_game_count>();
			_sub_seq_PG_game_count.OnFinishEmblemsAppear();
		}

	}


	public int StartAppear()
	{
		int ret = 0;

		tween_count = 0;

		// Only emblems that were found get tweens and advance tween_count, so the delays stay
		// evenly spaced: the third one found starts at 0.4 s and ends at 0.6 s.
		for( int i = 0; i < go_emblems.Length; i++ ){
			if( null != go_emblems[i] ){
				iTween.ScaleTo( go_emblems[i], iTween.Hash( "x", 1, "y", 1, "islocal", true, "time", 0.2, "delay", tween_count*0.2,
				                                           "easetype", iTween.EaseType.easeInCubic,
				                                           "oncompletetarget", gameObject, "oncomplete", "OnFinishedAppearTween" ) );
				// Alpha jumps from 0 to 1 over 0.01 s with the same delay. The handler name uses
				// the array index, so UpdateAlpha0 to UpdateAlpha4 cover up to five emblems.
				iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", 1, "time", 0.01, "delay", tween_count*0.2,
				                                        "onupdate", "UpdateAlpha"+i.ToString("D1") ) );
				tween_count++;
			}
		}
		ret = tween_count;
		return ret;
	}

	private void UpdateAlpha( float _val, int _index )
	{
		if( null != sp_emblems[ _index ] ){
			Color _color = sp_emblems[ _index ].color;
			_color.a = _val;
			sp_emblems[ _index ].color = _color;
		}
	}

	/// <summary>
	/// The onupdate handler is called by name with a single float, so each index needs its own
	/// wrapper.
	/// </summary>
	private void UpdateAlpha0( float _val )
	{
		UpdateAlpha( _val, 0 );
	}
	private void UpdateAlpha1( float _val )
	{
		UpdateAlpha( _val, 1 );
	}
	private void UpdateAlpha2( float _val )
	{
		UpdateAlpha( _val, 2 );
	}
	private void UpdateAlpha3( float _val )
	{
		UpdateAlpha( _val, 3 );
	}
	private void UpdateAlpha4( float _val )
	{
		UpdateAlpha( _val, 4 );
	}

	// エンブレム表示のtweenの強制的に終了させる
	public void FixAppear()
	{
		// Stopping tweens on this object cancels the alpha ValueTo tweens. Each emblem's scale
		// tween is stopped before a zero-time ScaleTo sets its scale to 1.
		iTween.Stop( gameObject );

		for( int i = 0; i < emblems_count; i++ ){
			if( null != go_emblems[i] ){
				iTween.Stop( go_emblems[i] );
				iTween.ScaleTo( go_emblems[i], iTween.Hash( "x", 1, "y", 1, "islocal", true, "time", 0, "delay", 0,
				                                           "easetype", iTween.EaseType.easeInCubic ) );
			}

			if( null != sp_emblems[i] ){
				Color _color = sp_emblems[i].color;
				_color.a = 1f;
				sp_emblems[i].color = _color;
			}
		}

		tween_count = 0;
	}

}
