/*
 * Fills the rival team's pre-game information panel. Awake looks up child components by fixed
 * transform paths under this object, and gets the 3D field manager from an object assigned in the
 * inspector. Init collects the rival data from UI_get_comm_datas and the LdbGame table: key
 * skills, emblem and team name, eleven field players with positions, five bench players, the coach
 * and the defence attribute. It hands each piece to the matching child. Init relies on Awake
 * having run, and a child that was not found is skipped.
 */
using UnityEngine;
using System;
using System.Collections;

//
//対戦相手情報
//
public class UI_PG_RV_RivalTeamManager : MonoBehaviour {

  //
  //基本情報
  //

  //メンバー
  private GameObject go_member = null;
  /// <summary>
  /// Each component reference here stays null when its path or component is missing; Init and
  /// SetPlayerCondition test for null and skip that section only, so the other sections still get
  /// filled.
  /// </summary>
  private UI_PG_FieldMemberManager member = null;

  //スキル
  private GameObject go_skill = null;
  private UI_PDP_SkillManager skill = null;

  //守備属性
  private GameObject go_def_atr = null;
  private UI_PG_DefAttrController def_atr = null;

  //チーム名
  private GameObject go_team_name = null;
  private UI_PG_RV_TeamNameManager team_name = null;

  //フィールド上エフェクト(影、グローライン)管理
  private GameObject go_field_effect = null;
  private UI_PG_FieldEffectController field_effect = null;

  //3Dフィールド画像
  public GameObject go_field_man_3D = null;
  private UI_PG_3DFieldManager field_man_3D = null;

  //フィールド画像(ラインなし)
  public UISprite sp_field = null;

  //フィールド画像(ライン付き)
  public UISprite sp_field_e = null;

  //------------------------------------

  //--------------------------------------------------
  // Awake.コンポーネント取得
  //--------------------------------------------------
  void Awake() {

	//メンバー取得
	Transform child_member = this.transform.Find( "UI_2D_FW/Anchor_Center/Panel/Members" );
	// Two-step lookup: the GameObject field is set only when the path exists, and the component
	// field only when that GameObject was found.
	if( null != child_member ){
		this.go_member = child_member.gameObject;
	}
	if( null != this.go_member ){
		this.member = this.go_member.GetComponent<UI_PG_FieldMemberManager>();
	}

	//スキル取得
	Transform child_skill = this.transform.Find( "UI_2D_FW/Anchor_Center/Panel/TeamInfomation/Skills" );
	if( null != child_skill ){
		this.go_skill = child_skill.gameObject;
	}
	if( null != this.go_skill ){
		this.skill = this.go_skill.GetComponent<UI_PDP_SkillManager>();
	}

	//守備属性取得
	Transform child_def_atr = this.transform.Find( "UI_2D_FW/Anchor_Center/Panel/TeamInfomation/DeffenceAttribute_Mover/DefenceAttribute" );
	if( null != child_def_atr ){
		this.go_def_atr = child_def_atr.gameObject;
	}
	if( null != this.go_def_atr ){
		this.def_atr = this.go_def_atr.GetComponent<UI_PG_DefAttrController>();
	}

	//チーム名取得
	Transform child_team_name = this.transform.Find( "UI_2D_FW/Anchor_Center/Panel/TeamInfomation/TeamName" );
	if( null != child_team_name ){
		this.go_team_name = child_team_name.gameObject;
	}
	if( null != this.go_team_name ){
		this.team_name = this.go_team_name.GetComponent<UI_PG_RV_TeamNameManager>();
	}

	//フィールド上エフェクト(影、グローライン)管理取得
	Transform child_field_effect = this.transform.Find( "UI_3D/Camera/Panel/Field/FieldEffect" );
	if( null != child_field_effect ){
		this.go_field_effect = child_field_effect.gameObject;
	}
	if( null != this.go_field_effect ){
		this.field_effect = this.go_field_effect.GetComponent<UI_PG_FieldEffectController>();
	}

	//3Dフィールド
	if( null != this.go_field_man_3D ){
		// Unlike the path lookups above, this object comes from the inspector, so the 3D field is
		// set up only when it is assigned there.
		this.field_man_3D = this.go_field_man_3D.GetComponent<UI_PG_3DFieldManager>();
	}
  }

  //--------------------------------------------------
  // Use this for initialization
  //--------------------------------------------------
  void Start () {

  }

  //--------------------------------------------------
  // Update is called once per frame
  //--------------------------------------------------
  void Update () {

  }

  //--------------------------------------------------
  // 初期化
  //--------------------------------------------------
  public void Init() {

	//スキル情報クラス格納用
	ArrayList arr_skill = new ArrayList();

	//相手キースキル
	if( true == UI_get_comm_datas.IsRivalKeymanHasKeymanSkill() ){
		// Up to three skills are added, each only when its owner has a key skill, always in the
		// order keyman, bench keyman, rental; with none the list stays empty. All three pass the
		// same literal numbers, flags, null and -1, differing only in name, text, KIND and icon.
		arr_skill.Add(
			new UI_PDP_SkillManager.s_skill_parameter(
				UI_get_comm_datas.GetRivalKeymanSkillName(),
				UI_get_comm_datas.GetRivalKeymanSkillText(),
				0, 99,
				UI_PDP_SkillPanelController.KIND.KEYMAN,
				UI_get_comm_datas.GetRivalKeymanSkillIconID(),
				false, false, false, false, null, -1
			)
		);
	}

	//相手補欠キースキル
	if( true == UI_get_comm_datas.IsRivalBenchKeymanHasKeymanSkill() ){
		arr_skill.Add(
			new UI_PDP_SkillManager.s_skill_parameter(
				UI_get_comm_datas.GetRivalBenchKeymanSkillName(),
				UI_get_comm_datas.GetRivalBenchKeymanSkillText(),
				0, 99,
				UI_PDP_SkillPanelController.KIND.BENCH_KEYMAN,
				UI_get_comm_datas.GetRivalBenchKeymanSkillIconID(),
				false, false, false, false, null, -1
			)
		);
	}

	//相手レンタルキースキル
	if( true == UI_get_comm_datas.IsRivalRentalHasKeymanSkill() ){
		arr_skill.Add(
			new UI_PDP_SkillManager.s_skill_parameter(
				UI_get_comm_datas.GetRivalRentalSkillName(),
				UI_get_comm_datas.GetRivalRentalSkillText(),
				0, 99,
				UI_PDP_SkillPanelController.KIND.FRIEND,
				UI_get_comm_datas.GetRivalRentalSkillIconId(),
				false, false, false, false, null, -1
			)
		);
	}

	//DBからエンブレムID情報を取得
	int team_emblem = 0 + 1;
	// With no LdbGame table the panel falls back to emblem 1 and this literal name; otherwise both
	// come from op_team_info.
	string team_name = "No Name";
	LdbGame game_tbl = LDBManager.Instance.GetTable<LdbGame>();
	if( null != game_tbl ){
		team_emblem	= game_tbl.op_team_info.emblem_id;
		team_name	= game_tbl.op_team_info.team_name;
	}

	// Fixed sizes: eleven field slots, each with its own position, and five bench slots; every
	// getter below, like GetDefenceAttribute, is called with false as its first argument.
	Vector2[] arrFieldPosition = new Vector2[11];
	long[] arrPid = new long[11];
	long[] arrBenchPid = new long[5];
	long coachPid = -1;
	UI_get_comm_datas.E_DEFENCE_ATTRIBUTE defAttr = UI_get_comm_datas.E_DEFENCE_ATTRIBUTE.POWER;

	// Replaces the POWER default; this single value feeds the field effect, the 3D field and the
	// defence attribute widget, so all three show the same attribute.
	defAttr = UI_get_comm_datas.GetDefenceAttribute( false );

	//フィールドメンバー
	for( int j = 0; j < arrPid.Length ;j ++ ){
		arrPid[ j ] = UI_get_comm_datas.GetDeckPlayerId( false, j );
	}
	for( int j = 0; j < arrFieldPosition.Length ;j ++ ){
		arrFieldPosition[ j ]	= UI_get_comm_datas.GetPLayerPosition( false, j );
	}
	//ベンチメンバー
	for( int j = 0; j < arrBenchPid.Length ;j ++ ){
		arrBenchPid[ j ]	= UI_get_comm_datas.GetDeckBenchPlayerId( false, j );
	}
	//監督
	coachPid = (long)game_tbl.op_coach_player.player_id;

	//フィールド上エフェクト(影、グローライン)初期化
	if( this.field_effect != null ){
		// The field effect takes the attribute as its integer enum value through Convert.ToInt32,
		// while the 3D field and the widget receive the enum itself.
		this.field_effect.Init( Convert.ToInt32(defAttr), false );
	}

	//3Dフィールド
	if( null != this.field_man_3D ){
		this.field_man_3D.Init( defAttr );
		// Right after its own Init, the 3D field gets both inspector sprites, the plain field and
		// the lined field.
		this.field_man_3D.SetSprite( this.sp_field );
		this.field_man_3D.SetSprite_E( this.sp_field_e );
	}

	//メンバー初期化
	if( null != this.member ){
		this.member.Init( this.gameObject, arrFieldPosition, arrPid, arrBenchPid, coachPid, true,false, true );
	}

	//スキル初期化
	if( null != this.skill ){
		// ArrayList.ToArray(Type) builds a typed array, which the cast to s_skill_parameter[]
		// needs; an empty list gives an empty array, not null.
		this.skill.Init( (UI_PDP_SkillManager.s_skill_parameter[])arr_skill.ToArray(typeof(UI_PDP_SkillManager.s_skill_parameter)), null, false );
	}

	//守備属性初期化
	if( null != this.def_atr ){
		this.def_atr.Init( defAttr );
	}

	//チーム名初期化
	if( null != this.team_name ){
		// The first argument is the local string read from the table, not the component field with
		// the same name.
		this.team_name.Init( team_name, team_emblem );
	}

  } //Init()


  //--------------------------------------------------
  // メンバー表示位置(特殊効果)再設定
  //--------------------------------------------------
  public void SetPlayerCondition( UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER _order ){
	// Forwards the order only when the member manager was found in Awake; otherwise the call does
	// nothing.
	if( null != this.member ){
		this.member.SetPlayerCondition( _order );
	}
  }

}
