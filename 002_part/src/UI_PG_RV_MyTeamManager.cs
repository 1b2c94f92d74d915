/*
 * Fills a display of the player's own team. Awake finds child panels by fixed paths and caches
 * their components. Init gathers the formation, bench, head coach, keyman skills, defence
 * attribute, team name and emblem, then passes them to those panels. Init reads the game table
 * during the first tutorial and the current deck and user tables otherwise. Each panel is
 * initialised only if its lookup in Awake succeeded, and SetPlayerCondition forwards condition
 * changes to the member panel.
 */
using UnityEngine;
using System.Collections;
using System;

public class UI_PG_RV_MyTeamManager : MonoBehaviour
{
	private GameObject go_member;
	private UI_PG_FieldMemberManager member;
	private GameObject go_skill;
	private UI_PDP_SkillManager skill;
	private GameObject go_def_atr;
	private UI_PG_DefAttrController def_atr;
	private GameObject go_team_name;
	private UI_PG_RV_TeamNameManager team_name;
	private GameObject go_field_effect;
	private UI_PG_FieldEffectController field_effect;
	public GameObject go_field_man_3D;
	private UI_PG_3DFieldManager field_man_3D;


	public UISprite sp_field;
	public UISprite sp_field_e;

	void Awake()
	{
		// Each path is relative to this object. A missing child leaves both the GameObject and its
		// component null, and Init then skips that panel.
		Transform tra;
		tra = transform.Find("UI_2D_FW/Anchor_Center/Panel/Members");
		if( null != tra ){
			go_member = tra.gameObject;
		}
		if( null != go_member ){
			member = go_member.GetComponent<UI_PG_FieldMemberManager>();
		}

		tra = transform.Find("UI_2D_FW/Anchor_Center/Panel/TeamInfomation/Skills");
		if( null != tra ){
			go_skill = tra.gameObject;
		}
		if( null != go_skill ){
			skill = go_skill.GetComponent<UI_PDP_SkillManager>();
		}
		
		tra = transform.Find("UI_2D_FW/Anchor_Center/Panel/TeamInfomation/DeffenceAttribute_Mover/DefenceAttribute");
		if( null != tra ){
			go_def_atr = tra.gameObject;
		}
		if( null != go_def_atr ){
			def_atr = go_def_atr.GetComponent<UI_PG_DefAttrController>();
		}

		tra = transform.Find("UI_2D_FW/Anchor_Center/Panel/TeamInfomation/TeamName");
		if( null != tra ){
			go_team_name = tra.gameObject;
		}
		if( null != go_team_name ){
			team_name = go_team_name.GetComponent<UI_PG_RV_TeamNameManager>();
		}
		
		tra = transform.Find("UI_3D/Camera/Panel/Field/FieldEffect");
		if( null != tra ){
			go_field_effect = tra.gameObject;
		}
		if( null != go_field_effect ){
			field_effect = go_field_effect.GetComponent<UI_PG_FieldEffectController>();
		}

		// go_field_man_3D is assigned in the inspector instead of being found by path.
		if( null != go_field_man_3D ){
			field_man_3D = go_field_man_3D.GetComponent<UI_PG_3DFieldManager>();
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void Init( bool _is_first_tutorial )
	{
		// These defaults are used where a branch supplies nothing: the POWER attribute, head coach
		// -1, emblem 0 and an empty name. Both formation arrays hold 11 slots.
		UI_get_comm_datas.E_DEFENCE_ATTRIBUTE defence_attribute = UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.POWER;
		Vector2[] positions = new Vector2[11];
		long[] my_cur_player_mng_id = new long[11];
		long[] player_mng_ids = new long[11];
		// bench_mng_ids is allocated only in the deck branch and bench_mng_ids2 only in the
		// tutorial branch, so each is null in the other branch.
		long[] bench_mng_ids = null;
		long[] bench_mng_ids2 = null;
		long headcoach_mng_id = -1;
		ArrayList skill_list = new ArrayList();
		string my_team_name = "";
		int emblem_id = 0;
		string skill_name = "";
		string skill_text = "";
		int icon_id = 0;


		if( _is_first_tutorial ){
			LdbGame _ld_game_data = LDBManager.Instance.GetTable<LdbGame>();
			emblem_id = _ld_game_data.my_team_info.emblem_id;
			my_team_name = _ld_game_data.my_team_info.team_name;

			// キーマンスキル
			if( 0 <= _ld_game_data.my_team_info.keyman_gp_id && _ld_game_data.my_team_info.keyman_gp_id < 11 ){
				if( 0 <= _ld_game_data.my_players[ _ld_game_data.my_team_info.keyman_gp_id ].skill_keyman_id ){
					skill_name = UI_skill_datas.get_skill_data( _ld_game_data.my_players[ _ld_game_data.my_team_info.keyman_gp_id ].skill_keyman_id, UI_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
					skill_text = UI_skill_datas.get_skill_data( _ld_game_data.my_players[ _ld_game_data.my_team_info.keyman_gp_id ].skill_keyman_id, UI_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
					// get_skill_data returns object, so the name and effect are converted with as,
					// which gives null on a type mismatch, and the icon id is unboxed with a
					// direct cast.
					icon_id = (int)UI_skill_datas.get_skill_data( _ld_game_data.my_players[ _ld_game_data.my_team_info.keyman_gp_id ].skill_keyman_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID );

					// Every skill entry built in this method passes 0, 99, four false flags, null
					// and -1; only the name, text, kind and icon vary.
					skill_list.Add( new UI_PDP_SkillManager.s_skill_parameter( skill_name, skill_text, 0, 99, UI_PDP_SkillPanelController.KIND.KEYMAN, icon_id, false, false, false, false, null, -1 ) );
				}
			}
			// ゲストキーマンスキル
			if( 0 <= _ld_game_data.my_team_info.rental_id ){
				bool is_find_friend_keyman = false;
				for( int i = 0; i < 11; i++ ){
					if( _ld_game_data.my_team_info.rental_mng_id == _ld_game_data.my_players[i].player_mng_id ){
						is_find_friend_keyman = true;
						break;
					}
				}
				if( is_find_friend_keyman ){
					PlayerMasterAsset _testvalue = PlayerMasterManager.Instance.Get( _ld_game_data.my_team_info.rental_id );
					skill_name = "";
					skill_text = "";
					icon_id = 0;
					if (0 < _testvalue.keyman_skill_id){
						skill_name = UI_skill_datas.get_skill_data( _testvalue.keyman_skill_id, UI_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
						skill_text = UI_skill_datas.get_skill_data( _testvalue.keyman_skill_id, UI_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
						icon_id = (int)UI_skill_datas.get_skill_data( _testvalue.keyman_skill_id, UI_skill_datas.SKILL_DATA_INDEX.ICON_ID );
						skill_list.Add( new UI_PDP_SkillManager.s_skill_parameter( skill_name, skill_text, 0, 99, UI_PDP_SkillPanelController.KIND.FRIEND, icon_id, false, false, false, false, null, -1 ) );
					}
				}
			}
			// チェンジ要員キーマンスキル
			bench_mng_ids2 = new long[_ld_game_data.my_bench_players.Length];
			// The bench keyman skill needs at least one bench player and a non-negative bench
			// keyman id. Its skill is read from my_players at bench_keyman_gp_id, with icon id 9
			// as in the deck branch.
			if( bench_mng_ids2.Length > 0 && 0L <= _ld_game_data.my_team_info.bench_keyman_mng_id ){
				if( 0 <= _ld_game_data.my_players[ _ld_game_data.my_team_info.bench_keyman_gp_id ].skill_keyman_id ){
					skill_name = UI_skill_datas.get_skill_data( _ld_game_data.my_players[ _ld_game_data.my_team_info.bench_keyman_gp_id ].skill_keyman_id, UI_skill_datas.SKILL_DATA_INDEX.NAME ) as string;
					skill_text = UI_skill_datas.get_skill_data( _ld_game_data.my_players[ _ld_game_data.my_team_info.bench_keyman_gp_id ].skill_keyman_id, UI_skill_datas.SKILL_DATA_INDEX.EFFECT ) as string;
					icon_id = 9;
					
					skill_list.Add( new UI_PDP_SkillManager.s_skill_parameter( skill_name, skill_text, 0, 99, UI_PDP_SkillPanelController.KIND.BENCH_KEYMAN, icon_id, false, false, false, false, null, -1 ) );
				}
			}

			// This fills all 11 slots from my_players, so that array must have at least 11
			// entries.
			for( int i = 0; i < 11; i++ ){
				my_cur_player_mng_id[i] = _ld_game_data.my_players[i].player_id;
				positions[i] = _ld_game_data.my_players[i].field_pos;
			}

			// 守備属性取得
			switch( _ld_game_data.my_team_info.attribute ){
			case LdbGame.Attribute.POWER:
				defence_attribute = UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.POWER;
				break;
			case LdbGame.Attribute.SPEED:
				defence_attribute = UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.SPEED;
				break;
			case LdbGame.Attribute.TECHNIQUE:
				defence_attribute = UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.TECHNIQUE;
				break;
			}
		}else{
			LdbDeck _ld_deck_data = LDBManager.Instance.GetTable<LdbDeck>();

			// 現在のデッキ取得
			LdbDeck.Deck cur_deck = _ld_deck_data.GetCurDeck();

			// 選手取得
			bench_mng_ids = new long[ (_ld_deck_data.GetCurDeck()).bench_info.player_mng_ids.Length ];

			LdbUser _ld_user_data = LDBManager.Instance.GetTable<LdbUser>();
			emblem_id = _ld_user_data.Emblem;
			my_team_name = _ld_user_data.Team_name;

			// キーマンスキル
			if( UI_get_comm_datas.IsKeymanHasKeymanSkill() ){
				skill_list.Add
					(
						new UI_PDP_SkillManager.s_skill_parameter
						(
							UI_get_comm_datas.GetKeymanSkillName(),
							UI_get_comm_datas.GetKeymanSkillText(),
							0, 99,
							UI_PDP_SkillPanelController.KIND.KEYMAN,
							UI_get_comm_datas.GetKeymanSkillIconId(),
							false, false, false, false,
							null, -1
						)
					);
			}

			// 選手キーマンスキル
			if( UI_get_comm_datas.IsMyPlayerHasKeymanSkill( cur_deck.bench_info.keyman_mng_id ) ){
				skill_list.Add
					(
						new UI_PDP_SkillManager.s_skill_parameter
						(
							UI_get_comm_datas.GetMyPLayerKeymanSkillName( cur_deck.bench_info.keyman_mng_id ),
							UI_get_comm_datas.GetMyPlayerKeymanSkillText( cur_deck.bench_info.keyman_mng_id ),
							0, 99,
							UI_PDP_SkillPanelController.KIND.BENCH_KEYMAN,
							9,
							false, false, false, false,
							null, -1
						)
					);
			}

			// フレンドキーマンスキル
			if( UI_get_comm_datas.IsRentalPlayerInCurrentDeck() && UI_get_comm_datas.IsFriendKeymanHasKeymanSkill() ){
				skill_list.Add
					(
						new UI_PDP_SkillManager.s_skill_parameter
						(
							UI_get_comm_datas.GetFriendSkillName(),
							UI_get_comm_datas.GetFriendSkillText(),
							0, 99,
							UI_PDP_SkillPanelController.KIND.FRIEND,
							UI_get_comm_datas.GetFriendSkillIconId(),
							false, false, false, false,
							null, -1
						)
					);
			}


			
			// Formation ids, bench ids and positions are each fetched slot by slot by index.
			for( int i = 0; i < player_mng_ids.Length; i++ ){
				player_mng_ids[i] = UI_get_comm_datas.GetDeckPlayerId( true, i );
			}


			// ベンチメンバー
			for( int i = 0; i < bench_mng_ids.Length; i++ ){
				bench_mng_ids[i] = UI_get_comm_datas.GetDeckBenchPlayerId( true, i );
			}

			// A negative head coach id keeps the -1 default.
			if( 0 <= cur_deck.headcoach_mng_id ){
				headcoach_mng_id = cur_deck.headcoach_mng_id;
			}

			// ポジション
			for( int i = 0; i < positions.Length; i++ ){
				positions[i] = UI_get_comm_datas.GetPLayerPosition( true, i );
			}

			// 守備属性取得
			defence_attribute = UI_get_comm_datas.GetDefenceAttribute( true );
		}
		
		// field_effect takes the attribute as its integer enum value.
		if( null != field_effect ){
			field_effect.Init( Convert.ToInt32(defence_attribute), false );
		}
		
		if( null != field_man_3D ){
			field_man_3D.Init( defence_attribute );
			field_man_3D.SetSprite( sp_field );
			field_man_3D.SetSprite_E( sp_field_e );
		}
		if( null != member ){
			// The tutorial passes the 11 player_id values, its bench array, -1 for the head coach
			// and true as the sixth argument. The deck path passes manager ids, the deck bench,
			// the head coach and false.
			if( _is_first_tutorial ){
				member.Init( gameObject, positions, my_cur_player_mng_id, bench_mng_ids2, -1, true, true, true );
			}
			else{
				member.Init( gameObject, positions, player_mng_ids, bench_mng_ids, headcoach_mng_id, false, true, true );
			}
		}
	
		if( null != skill ){
			// ArrayList.ToArray(Type) builds an array of that element type, so the cast holds; an
			// empty list gives an empty array.
			skill.Init( ( UI_PDP_SkillManager.s_skill_parameter[] )skill_list.ToArray( typeof(UI_PDP_SkillManager.s_skill_parameter) ), null, false );
		}
	
		if( null != def_atr ){
			def_atr.Init( defence_attribute );
		}

		if( null != team_name ){
			team_name.Init( my_team_name, emblem_id );
		}

	}

	public void SetPlayerCondition( UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER _order )
	{
		// Nothing happens if the member panel was not found in Awake.
		if( null != member ){
			member.SetPlayerCondition( _order );
		}
	}

}
