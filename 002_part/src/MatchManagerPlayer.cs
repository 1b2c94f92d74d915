/*
 * Builds and drives the 22 on-field player objects from the native match plugin. Awake creates a
 * two-by-eleven grid of players, and Initialize fills in names, heads and uniform textures from
 * the match tables. Each __Update call copies positions, motions, stamina, condition and status
 * flags from the plugin into the models and their head panels. __Update also chooses speech
 * balloons: a shoot-button pass over the plugin's play history and a press check near the ball
 * mark players, and every unmarked player's balloon is hidden at the end.
 */
using UnityEngine;


using LANTEBEX;


/// <summary>
///  試合マネージャー 選手の管理
/// </summary>
public class MatchManagerPlayer : MonoBehaviour
{
	/// <summary>
	/// An own player closer to the ball than this gets the pressed balloon: a player 2.5 units away
	/// qualifies, one 3 units away does not.
	/// </summary>
	public const float PRESS_DIST = 3f; // プレス目標点と選手の間の判定距離

	/// <summary>
	/// These bits are ORed into, or masked out of, the plugin's special-state flag before it
	/// reaches the status panel.
	/// </summary>
	const int SP_STATE_FLAG_NO_STAMINA = 64;
	const int SP_STATE_FLAG_DEFENSE_ONLY = 128;

	/// <summary>
	/// Indexed [team side, regular index], where side 0 is the own team, side 1 the opponent, and
	/// the index runs 0 to 10; the later methods assume all 22 entries exist.
	/// </summary>
	public GameObject[,] _player = new GameObject[2,11];
	public GameObject prefab_Player;
	public GameObject hier_Root;
	public Transform hier_UI;
	public Camera _ui_camera;

	/// <summary>
	/// Instantiates every player once under the root, names it Player:side:index and gives it the
	/// UI parent and camera for its head panel.
	/// </summary>
	void Awake()
	{
		for(int i=0;i<2;i++)
		{
			for(int j=0;j<11;j++)
			{
				GameObject player = (GameObject)Object.Instantiate(prefab_Player,new Vector3(0,0,0),Quaternion.identity);
				_player[i,j] = player;
				player.transform.parent = hier_Root.transform;
				player.name = "Player:"+i+":"+j;
				player.GetComponent<MatchPlayer>().Initialize(i,j,hier_UI,_ui_camera);
			}
		}
	}

	/// <summary>
	/// Both arrays need at least 11 entries, and nothing happens when LDBManager has no instance.
	/// The skin colour arrays line up index by index with the object arrays passed to the texture
	/// manager.
	/// </summary>
	public void Initialize( LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players )
	{
		if( null != LDBManager.Instance )
		{
			LdbGame game_tbl = LDBManager.Instance.GetTable<LdbGame>();

			// 選手設定
			GameObject[] player_ary = new GameObject[11];
			GameObject[] op_player_ary = new GameObject[11];
			int[] player_color_index_ary = new int[11];
			int[] op_player_color_index_ary = new int[11];
			for( int i = 0; i < 11; ++i )
			{
				LdbGame.GamePlayer gp = my_players[i];
				SetupPlayer(0, i, gp);
				player_ary[i] = _player[0, i];
				PlayerMasterAsset player_data = PlayerMasterManager.Instance.Get( gp.player_id );
                player_color_index_ary[i] = player_data.skincolor_id;
			}
			for( int i = 0; i < 11; ++i )
			{
				LdbGame.GamePlayer gp = op_players[i];
				SetupPlayer(1, i, gp);
				op_player_ary[i] = _player[1, i];
				
				PlayerMasterAsset player_data = PlayerMasterManager.Instance.Get( gp.player_id );
                op_player_color_index_ary[i] = player_data.skincolor_id;
			}


			// 使用中のヘッド読み込みをリリース
			PlayerModelHeadManager.Instance.Release();

			// マイチーム
			// 選手に必要なテクスチャ読み込み
			this.gameObject.GetComponent<PlayerModelTextureManager>().SetTextureToMatchPlayerModels( player_ary, player_color_index_ary, game_tbl.my_team_info.uniform_id, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME );
			
			// 色タイプが異なる場合は、相手チームも読み込む
			// 同じ場合も読み込むが、ロードされるテクスチャの中身は別物
			if ( true == this.gameObject.GetComponent<PlayerModelTextureManager>().IsEqualUniformColorType( game_tbl.my_team_info.uniform_id, game_tbl.op_team_info.uniform_id, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME) )
			{
				// コンフィグマネージャーの引数、home_or_awayの値はHOME固定でいい
				this.gameObject.GetComponent<PlayerModelTextureManager>().SetTextureToMatchPlayerModels( op_player_ary, op_player_color_index_ary, game_tbl.op_team_info.uniform_id, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.AWAY );
			}
			else
			{
				// When the colour types differ, the opponent keeps HOME textures like the own
				// team; the AWAY branch above runs only when both uniforms share a colour type.
				this.gameObject.GetComponent<PlayerModelTextureManager>().SetTextureToMatchPlayerModels( op_player_ary, op_player_color_index_ary, game_tbl.op_team_info.uniform_id, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME );
            }
		}
	}

	// 試合をやり直す場合は呼ばれる
	public void Restart()
	{
		// Only each head panel is reset here; positions and models are left for the next __Update.
		for(int i=0;i<2;i++)
		{
			for(int j=0;j<11;j++)
			{
				_player[i,j].GetComponent<MatchPlayer>()._playerPanel.Restart();
			}
		}
	}


	/// <summary>
	/// 試合を始めるときに1回だけ呼んでいる
	/// </summary>
	/// <param name="team_side"></param>
	/// <param name="regular_index"></param>
	/// <param name="gp"></param>
	void SetupPlayer(int team_side, int regular_index, LdbGame.GamePlayer gp)
	{
		// A non-positive id leaves the slot without a name, attribute or head, though its object
		// still exists.
		int player_id = gp.player_id;
		if( 0 >= player_id ){ return; }

		GameObject player = _player[team_side, regular_index];

		PlayerMasterAsset player_data = PlayerMasterManager.Instance.Get( player_id );
		player.GetComponent<MatchPlayer>().SetParameter( team_side, player_data.name_s, player_data.attribute );

		GameObject head = player.GetComponent<MatchPlayer>()._head;
		// The head transform is zeroed before attaching, so the new head sits at its parent's
		// origin.
		head.transform.localPosition = Vector3.zero;
		head.transform.localRotation = Quaternion.identity;
		PlayerModelHeadManager.Instance.AttachHead( head, player_id );
	}

	public void __Update( LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players )
	{
		// Read once and used both for the defense-only mask and to decide which balloon checks
		// run.
		int offense_side = NativeMatchPlugin.Plugin_GetOffenseSide();

		// 選手位置
		for(int t=0;t<2;t++)
		{
			LdbGame.GamePlayer[] team_players = ((t==0) ? my_players : op_players);
			for(int i=0;i<11;i++)
			{
				// Players the plugin reports as off the pitch keep their last transform, panel and
				// condition.
				if( NativeMatchPlugin.IsInPitch(t,i) == false ){ continue;}

				SetPlayerPosition(t,i);

				// 体力
				PlayerInfo pi = NativeMatchPlugin.Plugin_GetPlayerInfo(t,i);
				_player[t,i].GetComponent<MatchPlayer>()._playerPanel.SetStamina(pi.hp);
				
				// コンディション
				MatchPlayerCondition.Condition condition =
					NativePluginMatchPlayer.PluginPlayer_GetCondition( (TEAM_SIDE)t, i );
				_player[t,i].GetComponent<MatchPlayer>()._playerPanel.SetCondition( condition );

				// セーブしておき、試合終了後に利用する
				if( team_players[i].condition != condition )
				{
					// Writes the condition back into the caller's GamePlayer entry so it is still
					// there after the match.
					team_players[i].condition = condition;
				}

				{// フラグ
					int special_state_flag = NativePluginMatchPlayer.PluginPlayer_GetSpecialStateFlag( (TEAM_SIDE)t, i );
					
					// Example: a flag of 128 for a player on the offense side becomes 0, and with
					// hp 0 a flag of 0 becomes 64.
					if( pi.hp <= 0.0f )
					{
						special_state_flag |= SP_STATE_FLAG_NO_STAMINA;
					}
					
					if( t == offense_side )
					{
						special_state_flag &= ~SP_STATE_FLAG_DEFENSE_ONLY;
					}

					_player[t,i].GetComponent<MatchPlayer>()._playerPanel.SetStatus( special_state_flag, t, i );
				}
			}
		}

		// Marks players who got a balloon during this call, so the shoot and press checks don't
		// overwrite each other and the final loop hides only the rest.
		bool[,] balloon_flag = new bool[2,11]; // 同じ奴に2回立ち入らないように

		int history_info_num = NativeMatchPlugin.Plugin_GetHistoryPlayInfoNum();

		// マイチームのシュートボタンを押したことを通知したとき、かつ
		// キックして停止してないボールがあったら、
		// 前回のあれを見に行って、バルーンを立てる
		if( 0 == offense_side && NativeMatchPlugin.Plugin_GetShootButton () )
		{
			// The history is cancelled first and its count read again, so the loop walks only what
			// remains after the cancel.
			NativeMatchPlugin.Plugin_CancelHistoryPlayInfo();
			history_info_num = NativeMatchPlugin.Plugin_GetHistoryPlayInfoNum();
			for (int i = 0; i < history_info_num; ++i)
			{
				int team_side = 0;
				int regular_index = 0;
				int kick_method = 0;
				int play_category_id = 0;
				int ball_move_category_id = 0;
				int play_aim_category_id = 0;
				NativeMatchPlugin.Plugin_GetHistoryPlayInfo(i, ref team_side, ref regular_index, ref kick_method, ref play_category_id, ref ball_move_category_id, ref play_aim_category_id);

				// Only the first history entry with ball move category 2 or 3 is used, because the
				// break below ends the loop whether or not a balloon was shown.
				if( 3 == ball_move_category_id ||
					2 == ball_move_category_id )
				{
					// Only own-team entries with a non-negative index count, and a player already
					// marked is skipped.
					if (0 == team_side && 0 <= regular_index && false == balloon_flag[team_side, regular_index])
					{
						switch ((LANTEBEX.PLAY_AIM_CATEGORY_ID)play_aim_category_id)
						{
							case LANTEBEX.PLAY_AIM_CATEGORY_ID.LONG_SHOOT:
								_player[team_side, regular_index].GetComponent<MatchPlayer>()._playerPanel.SetPanel(5);	// 「キタ！」
								bool prev_display_balloonA = _player[team_side, regular_index].GetComponent<MatchPlayer>()._playerPanel.DisplayBalloon(team_side, true);
								// The sound plays only when DisplayBalloon reports that the
								// balloon was hidden before, so a balloon kept up across calls
								// doesn't replay it.
								if( prev_display_balloonA && null != SoundManager.Instance )
								{
									SoundManager.Instance.PlaySE( SoundManager.SeId.BaloonShoot );
								}
								break;

							// Plain and moving shots show the shoot panel with no sound.
							case LANTEBEX.PLAY_AIM_CATEGORY_ID.SHOOT:
							case LANTEBEX.PLAY_AIM_CATEGORY_ID.MOVING_SHOOT:
								_player[team_side, regular_index].GetComponent<MatchPlayer>()._playerPanel.SetPanel(2);	// 「シュート」
								_player[team_side, regular_index].GetComponent<MatchPlayer>()._playerPanel.DisplayBalloon(team_side, true);	// 「シュート」
								break;
								
							// Any other aim category shows the pass panel.
							default:
								_player[team_side, regular_index].GetComponent<MatchPlayer>()._playerPanel.SetPanel(4);	// 「ナイスパス」
								bool prev_display_balloonB = _player[team_side, regular_index].GetComponent<MatchPlayer>()._playerPanel.DisplayBalloon(team_side, true);
								if( prev_display_balloonB && null != SoundManager.Instance )
								{
									SoundManager.Instance.PlaySE( SoundManager.SeId.BaloonKimero );
								}
								break;
						}

						balloon_flag[team_side, regular_index] = true;
					}

					break;
				}
			}
		}

		// プレスフィルタのレンジ内にオフェンスがいたら「ヤメロ！」を出す
		if( true == gameObject.GetComponent<MatchManager>()._pressSprite.GetComponent<PressSprite>().IsOn() && 1 == offense_side )
		{
			// This check runs only while the press sprite is on and the opponent attacks, and it
			// measures from the ball to each own player.
			Vector3 target_pos = gameObject.GetComponent<MatchManager>()._ball.GetPosition();
			// The loop starts at 1, so regular index 0 never gets the pressed balloon.
			for(int i=1;i<11;i++)
			{
				Vector3 player_pos = _player[0,i].transform.position;
				if( Vector3.Distance(target_pos,player_pos) < PRESS_DIST )
				{
					if( false == balloon_flag[0, i] )
					{
						_player[0,i].GetComponent<MatchPlayer>()._playerPanel.SetPanel(3);		// プレスされた
						_player[0,i].GetComponent<MatchPlayer>()._playerPanel.DisplayBalloon(0, true);	// 「ヤメロ！」
						balloon_flag[0, i] = true;
					}
				}
			}
		}

		// バルーン非表示
		for(int t=0;t<2;t++)
		{
			for(int i=0;i<11;i++)
			{
				// Any player not marked during this call has its balloon hidden, so a balloon
				// stays up only while its check keeps passing on each call.
				if( false == balloon_flag[t,i] )
				{
					_player[t,i].GetComponent<MatchPlayer>()._playerPanel.DisplayBalloon(t, false);
				}
			}
		}

	}

	/// <summary>
	/// Forwards to __Update unchanged.
	/// </summary>
	public void _Update( LdbGame.GamePlayer[] my_players, LdbGame.GamePlayer[] op_players ) { __Update( my_players, op_players ); }

	void SetPlayerPosition(int team_side,int regular_index)
	{
		// Out-of-range sides or indices return early instead of indexing the grid.
		if( team_side<0 || team_side>1 ){ return; }
		if( regular_index<0 || regular_index>=11 ){ return; }

		PlaysetControlMode mode = NativeMatchPlugin.GetPlayerControlMode(team_side,regular_index);
		// AI-controlled players take their position and motion id straight from the plugin, and
		// any other mode is treated as a playset carrying its own pose data.
		if( mode.mode == LANTEBEX_ACTOR_CTRLMODE_ID.AI )
		{
			setPlayerPositionAI(team_side,regular_index);
		}
		else
		{
			setPlayerPositionSteam(team_side,regular_index,mode);
		}
	}

	void setPlayerPositionAI(int team_side,int regular_index)
	{
		Vector3 position = NativeMatchPlugin.GetPlayerPosition(team_side,regular_index);
		// The orientation is multiplied by a fixed factor and used as the Y euler angle.
		float orientation = NativeMatchPlugin.GetPlayerOrientation(team_side,regular_index) * 57.29578f;
		int id;
		float frame;
		int flip;
		NativeMatchPlugin.Plugin_GetPlayerMotion(team_side,regular_index,out id,out frame,out flip);

		GameObject player = _player[team_side,regular_index];
		player.transform.position = position;
		player.transform.eulerAngles = new Vector3(0.0f,orientation,0.0f);
		// The plugin's motion id is used as an index into player_motion_id_tbl to get the clip
		// name.
		player.GetComponent<MatchPlayer>().SetAnimation(PlayerMotion.player_motion_id_tbl[id],frame,(flip==1));
		// X scale is negated for any non-zero flip, while the animation's flip flag is set only
		// for exactly 1.
		player.transform.localScale = new Vector3((flip == 0)? +1 : -1, +1, +1);

		// The head panel is hidden for AI-controlled players and shown for playset-controlled
		// ones.
		player.GetComponent<MatchPlayer>()._playerPanel._isDisp = false;
	}

	void setPlayerPositionSteam(int team_side,int regular_index,PlaysetControlMode mode)
	{
		// An out-of-range file or actor id skips the whole update and leaves the previous pose;
		// actor id 0 is rejected as well.
		if( mode._file<0 || mode._file>=PlayerMotion.player_playset_id_tbl.Length ){ return; }
		if( mode._a_id<1 || mode._a_id>=PlayerMotion.playset_actor_type_id_tbl.Length ){ return; }
		// The motion name is the playset name and the actor type name joined by an underscore.
		string motion_name = PlayerMotion.player_playset_id_tbl[mode._file] + "_"
							+ PlayerMotion.playset_actor_type_id_tbl[mode._a_id];

		GameObject player = _player[team_side,regular_index];
		player.transform.position = mode._pos;
		player.transform.eulerAngles = new Vector3(0.0f,mode._rot*57.29578f,0.0f);
		player.GetComponent<MatchPlayer>().SetAnimation(motion_name,mode._frame,(mode._flip==1));
		player.transform.localScale = new Vector3((mode._flip == 0)? +1 : -1, +1, +1);

		player.GetComponent<MatchPlayer>()._playerPanel._isDisp = true;
	}

}
