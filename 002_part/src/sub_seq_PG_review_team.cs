/*
 * Plays the pre-game team review for either the player's team or the rival. Init picks which team
 * panel to show and pushes every display element 800 units right of its rest position. StartAppear
 * then slides them back in a fixed chain, where each slide's iTween completion callback starts the
 * next: team name, the eleven players, coach, bench, attribute, then the three skill panels.
 * Meanwhile skill_effect_proccess records which skill condition the team manager has last been
 * given. A missing element ends the chain early through OnFinishAppear, and FixAppear cuts the
 * chain short by snapping every element home and applying the skill conditions not yet reached.
 */
using UnityEngine;

public class sub_seq_PG_review_team : sub_seq_PG_base
{
	/// <summary>
	/// Selects which team panel Init activates and which team manager receives the skill conditions
	/// during the sequence.
	/// </summary>
	public enum E_TEAM
	{
		MY = 0,
		RIVAL,
	}
	
	private E_TEAM team = E_TEAM.MY;
	private GameObject go_my_team = null;
	/// <summary>
	/// Taken from the MyTeam child in Awake; stays null if that child or component is missing, and
	/// every use checks for null first.
	/// </summary>
	private UI_PG_RV_MyTeamManager my_team = null;
	private GameObject go_rival_team = null;
	private UI_PG_RV_RivalTeamManager rival_team = null;
	public GameObject go_team_name = null;
	public GameObject[] go_players;
	public GameObject go_attribute = null;
	public GameObject go_key_man_skill = null;
	public GameObject go_friend_skill = null;
	public GameObject go_bench_skill = null;
	public GameObject go_bench = null;
	/// <summary>
	/// Rest x positions recorded by Init just before each element is pushed 800 units right;
	/// FixAppear snaps the elements back to these values.
	/// </summary>
	private float fix_pos_team_name = 0.0f;
	/// <summary>
	/// Sized to 11 by Init to match the player loops; entry i stays 0 when go_players[i] is null.
	/// </summary>
	private float[] fix_pos_players;
	private float fix_pos_attribute = 0.0f;
	private float fix_pos_key_man_skill = 0.0f;
	private float fix_pos_friend_skill = 0.0f;
	private float fix_pos_bench_skill = 0.0f;
	private float fix_pos_bench = 0.0f;
	public GameObject go_coach = null;
	private float fix_pos_coach = 0.0f;

	public Transform panel_3d = null;
	/// <summary>
	/// Z position of panel_3d at the reference screen height below; Awake scales it in proportion
	/// to the actual screen height.
	/// </summary>
	private const float panel_3d_pos_z = 780f;
	private const float default_screen_height = 1136.0f;
	
	/// <summary>
	/// Stage of the skill condition sequence: 0 after StartAppear, 1 after DEFAULT, 2 after KEYMAN,
	/// 3 after FRIEND, 4 after BENCH. FixAppear reads it to apply only the stages still missing.
	/// </summary>
	private int skill_effect_proccess;
	/// <summary>
	/// Number of player slide tweens still running; OnFinishedPlayers decrements it and waits for
	/// zero before moving the coach.
	/// </summary>
	private int player_icon_move_count;
	
	/// <summary>
	/// Both team panels start hidden here, so that Init alone decides which one is shown.
	/// </summary>
	void Awake()
	{
		Transform tf = null;
		
		
		tf = this.transform.Find("MyTeam");
		if(null != tf)
		{
			this.go_my_team = tf.gameObject;
		}
		if(null != this.go_my_team)
		{
			this.my_team = this.go_my_team.GetComponent<UI_PG_RV_MyTeamManager>();
			
			this.go_my_team.SetActive(false);
		}
		
		tf = this.transform.Find("RivalTeam");
		if(null != tf)
		{
			this.go_rival_team = tf.gameObject;
		}
		if(null != this.go_rival_team)
		{
			this.rival_team = this.go_rival_team.GetComponent<UI_PG_RV_RivalTeamManager>();
			
			this.go_rival_team.SetActive(false);
		}
		
		if(null != this.panel_3d)
		{
			// For example, a 2272 pixel high screen gives a ratio of 2 and a z of 1560, while a
			// height of 1136 keeps 780.
			float screen_per_y = Screen.height / default_screen_height;
			
			Vector3 panel_3d_local_pos = this.panel_3d.localPosition;
			panel_3d_local_pos.z = panel_3d_pos_z * screen_per_y;
			this.panel_3d.localPosition = panel_3d_local_pos;
		}
	}
	
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
		
	}
	
	//初期化
	public void Init(GameObject _msg_receiver, sub_seq_PG_review_team.E_TEAM _team, bool _is_first_tutorial)
	{
		// Must run before StartAppear, because it records the rest positions and moves the
		// elements off to the right, and every StartAppear slide moves an element 800 left from
		// wherever it currently is.
		this.message_receiver = _msg_receiver;
		this.team = _team;
		
		if(sub_seq_PG_review_team.E_TEAM.MY == this.team)
		{
			this.is_use_timer = false;
			
			if(null != this.go_my_team)
			{
				this.go_my_team.SetActive(true);
			}
			if(null != this.go_rival_team)
			{
				this.go_rival_team.SetActive(false);
			}
			
			if(null != this.my_team)
			{
				this.my_team.Init(_is_first_tutorial);
			}
		}
		else if(sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
		{
			this.is_use_timer = false;
			
			if(null != this.message_receiver)
			{
				PlayerIconRenderTextureManager player_icon_rt_manager = this.message_receiver.GetComponent<PlayerIconRenderTextureManager>();
				if(null != player_icon_rt_manager)
				{
					player_icon_rt_manager.ReSet();
				}
			}
			
			if(null != this.go_rival_team)
			{
				this.go_rival_team.SetActive(true);
			}
			if(null != this.go_my_team)
			{
				this.go_my_team.SetActive(false);
			}
			
			if(null != this.rival_team)
			{
				this.rival_team.Init();
			}
		}
		
		
		
		if(null != this.go_team_name)
		{
			Vector3 go_pos = this.go_team_name.transform.localPosition;
			this.fix_pos_team_name = go_pos.x;
			// Shifted 800 right so that the -800 slide started in StartAppear brings it back
			// exactly to fix_pos_team_name.
			go_pos.x += 800f;
			this.go_team_name.transform.localPosition = go_pos;
		}
		
		// go_players must hold at least 11 entries, since the index runs to 10 here and in the
		// other player loops.
		this.fix_pos_players = new float[11];
		for(int i = 0; i < 11; ++i)
		{
			// A null slot keeps a recorded position of 0 and is not shifted.
			if(null != this.go_players[i])
			{
				Vector3 go_pos = this.go_players[i].transform.localPosition;
				this.fix_pos_players[i] = go_pos.x;
				go_pos.x += 800f;
				this.go_players[i].transform.localPosition = go_pos;
			}
		}
		
		if(this.go_coach != null)
		{
		    Vector3 go_pos = this.go_coach.transform.localPosition;
			this.fix_pos_coach = go_pos.x;
			go_pos.x += 800f;
			this.go_coach.transform.localPosition = go_pos;
		}
		
		if(null != this.go_bench)
		{
			Vector3 go_pos = this.go_bench.transform.localPosition;
			this.fix_pos_bench = go_pos.x;
			go_pos.x += 800f;
			this.go_bench.transform.localPosition = go_pos;
		}
		
		if(null != this.go_attribute)
		{
			Vector3 go_pos = this.go_attribute.transform.localPosition;
			this.fix_pos_attribute = go_pos.x;
			go_pos.x += 800f;
			this.go_attribute.transform.localPosition = go_pos;
		}
		
		if(null != this.go_key_man_skill)
		{
			Vector3 go_pos = this.go_key_man_skill.transform.localPosition;
			this.fix_pos_key_man_skill = go_pos.x;
			go_pos.x += 800f;
			this.go_key_man_skill.transform.localPosition = go_pos;
		}
		if(null != this.go_friend_skill)
		{
			Vector3 go_pos = this.go_friend_skill.transform.localPosition;
			this.fix_pos_friend_skill = go_pos.x;
			go_pos.x += 800f;
			this.go_friend_skill.transform.localPosition = go_pos;
		}
		if(null != this.go_bench_skill)
		{
			Vector3 go_pos = this.go_bench_skill.transform.localPosition;
			this.fix_pos_bench_skill = go_pos.x;
			go_pos.x += 800f;
			this.go_bench_skill.transform.localPosition = go_pos;
		}
	}
	//チーム名
	private void OnFinishedTeamName()
	{
		// Called by iTween when the team name slide ends. Players slide in one by one, each
		// starting 0.1 s after the previous, so with all 11 present the last starts at 1.0 s and
		// ends at 1.5 s.
		for(int i = 0; i < 11; ++i)
		{
			if(null != this.go_players[i])
			{
				iTween.MoveTo(this.go_players[i]
						, iTween.Hash("x", this.go_players[i].transform.localPosition.x-800
								, "islocal", true
								, "time", 0.5
								, "delay", i*0.1
								, "easetype", iTween.EaseType.easeInCubic
								, "oncompletetarget", this.gameObject
								, "oncomplete", "OnFinishedPlayers"
						));
				// Counts only tweens actually started, so OnFinishedPlayers knows how many
				// completions to wait for.
				this.player_icon_move_count++;
			}
			else
			{
				// A null slot stops the loop and finishes the appear step, while players before it
				// still slide in and their completions still reach OnFinishedPlayers.
				this.OnFinishAppear();
				
				break;
			}
		}
	}
	
	//ベンチ選手
	private void OnFinishedBenchPlayers()
	{
		// 特性
		if(null != this.go_attribute)
		{
			// Reached after the bench slide; the attribute slide is the first skill stage, so the
			// current team's manager gets the DEFAULT condition as it starts.
			if (sub_seq_PG_review_team.E_TEAM.MY == this.team)
			{
				if(null != this.my_team)
				{
					this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.DEFAULT);
				}
			}
			else if (sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
			{
				if(null != this.rival_team)
				{
					this.rival_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.DEFAULT);
				}
			}

			// Stage 1 is recorded before the tween starts, so a FixAppear during the attribute
			// slide applies KEYMAN onward but not DEFAULT again.
			this.skill_effect_proccess = 1;
			iTween.MoveTo(this.go_attribute
					, iTween.Hash("x", this.go_attribute.transform.localPosition.x-800
							, "islocal", true
							, "time", 0.5
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
							, "oncompletetarget", this.gameObject
							, "oncomplete", "OnFinishedAttribute"
					));
		}
		else
		{
			this.OnFinishAppear();
		}
	}

	//選手
	private void OnFinishedPlayers()
	{
	    // Every player completion lands here; only the last one, when the count drops to zero,
	    // moves the chain on to the coach.
	    this.player_icon_move_count--;
		if(this.player_icon_move_count <= 0)
		{
		    if (this.go_coach != null)
		    {
		        //コーチ
		        iTween.MoveTo(this.go_coach
		        , iTween.Hash("x", this.go_coach.transform.localPosition.x - 800
		                , "islocal", true
		                , "time", 0.5
		                , "delay", 0
		                , "easetype", iTween.EaseType.easeInCubic
		                , "oncompletetarget", this.gameObject
		                , "oncomplete", "OnFinishedCoach"
		        ));
		    }
		    else
		    {
		        this.OnFinishAppear();
		    }
		}
	}

    //コーチ
	private void OnFinishedCoach()
	{
		if(null != this.go_bench)
		{
			//ベンチ選手
			iTween.MoveTo(this.go_bench
					, iTween.Hash("x", this.go_bench.transform.localPosition.x-800
							, "islocal", true
							, "time", 0.5
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
							, "oncompletetarget", this.gameObject
							, "oncomplete", "OnFinishedBenchPlayers"
					));
		}
		else
		{
			this.OnFinishAppear();
		}
	}
	//特性
	private void OnFinishedAttribute()
	{
		// The three skill panels start together with delays 0, 0.2 and 0.4 and the same 0.5 s
		// time, so they end at 0.5, 0.7 and 0.9 s. Their callbacks therefore run in key man,
		// friend, bench order, keeping skill_effect_proccess rising 2, 3, 4.
		if(null != this.go_key_man_skill)
		{
			//キーマンスキル
			iTween.MoveTo(this.go_key_man_skill
					, iTween.Hash("x", this.go_key_man_skill.transform.localPosition.x-800
							, "islocal", true
							, "time", 0.5
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
							, "oncompletetarget", this.gameObject
							, "oncomplete", "OnFinishedKeymanSkill"
					));
			if(null != this.go_friend_skill)
			{
				//組み合わせスキル
				iTween.MoveTo(this.go_friend_skill
						, iTween.Hash("x", this.go_friend_skill.transform.localPosition.x-800
								, "islocal", true
								, "time", 0.5
								, "delay", 0.2
								, "easetype", iTween.EaseType.easeInCubic
								, "oncompletetarget", this.gameObject
								, "oncomplete", "OnFinishedFriendSkill"
						));
				if(null != this.go_bench_skill)
				{
					//ベンチスキル
					iTween.MoveTo(this.go_bench_skill
							, iTween.Hash("x", this.go_bench_skill.transform.localPosition.x-800
									, "islocal", true
									, "time", 0.5
									, "delay", 0.4
									, "easetype", iTween.EaseType.easeInCubic
									, "oncompletetarget", this.gameObject
									, "oncomplete", "OnFinishedBenchSkill"
							));
				}
				else
				{
					// With no bench skill panel the appear step finishes right away, although the
					// key man and friend slides already started still run and fire their
					// callbacks.
					this.OnFinishAppear();
				}
			}
			else
			{
				this.OnFinishAppear();
			}
		}
		else
		{
			this.OnFinishAppear();
		}
	}
	//キーマンスキル
	private void OnFinishedKeymanSkill()
	{
		// Second stage: applies the KEYMAN condition once the key man panel has arrived.
		if(sub_seq_PG_review_team.E_TEAM.MY == this.team)
		{
			if(null != this.my_team)
			{
				this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.KEYMAN);
			}
		}
		else if (sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
		{
			if(null != this.rival_team)
			{
				this.rival_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.KEYMAN);
			}
		}
		
		this.skill_effect_proccess = 2;
	}
	//組み合わせスキル
	private void OnFinishedFriendSkill()
	{
		// Third stage; unlike the key man callback, it also reports to the base class through
		// OnFinishedAppearTween.
		if(sub_seq_PG_review_team.E_TEAM.MY == this.team)
		{
			if(null != this.my_team)
			{
				this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.FRIEND);
			}
		}
		else if (sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
		{
			if(null != this.rival_team)
			{
				this.rival_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.FRIEND);
			}
		}
		
		this.skill_effect_proccess = 3;
		
		this.OnFinishedAppearTween();
	}
	//ベンチスキル
	private void OnFinishedBenchSkill()
	{
		// Last stage; for the rival review it also gives the player's own team manager the FINISH
		// condition, a step that FixAppear repeats in its last stage.
		if(sub_seq_PG_review_team.E_TEAM.MY == this.team)
		{
			if(null != this.my_team)
			{
				this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.BENCH);
			}
		}
		else if (sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
		{
			if(null != this.rival_team)
			{
				this.rival_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.BENCH);
			}
			if(null != this.my_team)
			{
				this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.FINISH);
			}
		}
		
		this.skill_effect_proccess = 4;
		
		this.OnFinishedAppearTween();
	}

	// Appearタイミング
	public override void StartAppear()
	{
		// Reset so that a FixAppear before any callback applies all four skill stages.
		this.skill_effect_proccess = 0;
		
		base.StartAppear();
		
		// In this class tween_count_a counts only the team name slide; the later slides in the
		// chain are not added to it.
		this.tween_count_a = 0;
		
		if(0 <= this.tween_count_a)
		{
			//チーム名
			if(null != this.go_team_name)
			{
				// The team name slides 800 left from its shifted position, and its completion
				// starts the player slides in OnFinishedTeamName; the sound effect plays only when
				// this slide starts.
				iTween.MoveTo(this.go_team_name
						, iTween.Hash("x", this.go_team_name.transform.localPosition.x-800
								, "islocal", true
								, "time", 0.5
								, "delay", 0
								, "easetype", iTween.EaseType.easeInCubic
								, "oncompletetarget", this.gameObject
								, "oncomplete", "OnFinishedTeamName"
						));
				this.tween_count_a++;
				
				// オーダー画面を開くSE
				SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameTeamInfo);
			}
			
		}
		
		// With no team name nothing animates, so the appear step finishes at once.
		if(0 == this.tween_count_a)
		{
			this.OnFinishAppear();
		}
	}
	
	//振り分けを開始
	public override void StartContents()
	{
		base.StartContents();
	}
	
	//Disappearタイミング
	public override void StartDisAppear()
	{
		// No exit animation: the disappear step finishes as soon as the base class has started it.
		base.StartDisAppear();
		
		this.OnFinishDisAppear();
	}
	
	/// <summary>
	/// Skips the rest of the appear animation: each element's running slide is stopped and it is
	/// moved with zero time to its recorded rest x, then the skill conditions are brought up to
	/// date.
	/// </summary>
	public override void FixAppear()
	{
		if(null != this.go_team_name)
		{
			// Stopping first cancels the pending slide, so it cannot overwrite the snapped
			// position or fire its chain callback afterwards.
			iTween.Stop(this.go_team_name);
			iTween.MoveTo(this.go_team_name
					, iTween.Hash("x", this.fix_pos_team_name
							, "islocal", true
							, "time", 0
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
					));
		}
		
		for(int i = 0; i < 11; ++i)
		{
			if(null != this.go_players[i])
			{
				iTween.Stop(this.go_players[i]);
				iTween.MoveTo(this.go_players[i]
						, iTween.Hash("x", this.fix_pos_players[i]
								, "islocal", true
								, "time", 0
								, "delay", 0
								, "easetype", iTween.EaseType.easeInCubic
						));
			}
		}
		
		if(null != this.go_bench)
		{
			iTween.Stop(this.go_bench);
			iTween.MoveTo(this.go_bench
					, iTween.Hash("x", this.fix_pos_bench
							, "islocal", true
							, "time", 0
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
					));
		}

		if(this.go_coach != null)
		{
			iTween.Stop(this.go_coach);
			iTween.MoveTo(this.go_coach
					, iTween.Hash("x", this.fix_pos_coach
							, "islocal", true
							, "time", 0
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
					));
		}
		
		if(null != this.go_attribute)
		{
			iTween.Stop(this.go_attribute);
			iTween.MoveTo(this.go_attribute
					, iTween.Hash("x", this.fix_pos_attribute
							, "islocal", true
							, "time", 0
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
					));
		}
		
		if(null != this.go_key_man_skill)
		{
			iTween.Stop(this.go_key_man_skill);
			iTween.MoveTo(this.go_key_man_skill
					, iTween.Hash("x", this.fix_pos_key_man_skill
							, "islocal", true
							, "time", 0
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
					));
		}
		if(null != this.go_friend_skill)
		{
			iTween.Stop(this.go_friend_skill);
			iTween.MoveTo(this.go_friend_skill
					, iTween.Hash("x", this.fix_pos_friend_skill
							, "islocal", true
							, "time", 0
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
					));
		}
		if(null != this.go_bench_skill)
		{
			iTween.Stop(this.go_bench_skill);
			iTween.MoveTo(this.go_bench_skill
					, iTween.Hash("x", this.fix_pos_bench_skill
							, "islocal", true
							, "time", 0
							, "delay", 0
							, "easetype", iTween.EaseType.easeInCubic
					));
		}
		
		// 条件更新
		if(-1 < this.skill_effect_proccess)
		{
			// Each following check applies one more step when its stage has not yet been reached.
			// They fall through, so every later step also runs. For example, with a value of 2
			// only FRIEND and BENCH are applied.
			if(0 == this.skill_effect_proccess)
			{
				// With a value of 0 all four stages run in order DEFAULT, KEYMAN, FRIEND, BENCH;
				// with 4, set after the bench callback, none of these checks pass and no condition
				// is set again.
				if(sub_seq_PG_review_team.E_TEAM.MY == this.team)
				{
					if(null != this.my_team)
					{
						this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.DEFAULT);
					}
				}
				else if (sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
				{
					if(null != this.rival_team)
					{
						this.rival_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.DEFAULT);
					}
				}
			}
			if(1 >= this.skill_effect_proccess)
			{
				if(sub_seq_PG_review_team.E_TEAM.MY == this.team)
				{
					if(null != this.my_team)
					{
						this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.KEYMAN);
					}
				}
				else if (sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
				{
					if(null != this.rival_team)
					{
						this.rival_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.KEYMAN);
					}
				}
			}
			if(2 >= this.skill_effect_proccess)
			{
				if(sub_seq_PG_review_team.E_TEAM.MY == this.team)
				{
					if(null != this.my_team)
					{
						this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.FRIEND);
					}
				}
				else if (sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
				{
					if(null != this.rival_team)
					{
						this.rival_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.FRIEND);
					}
				}
			}
			if(3 >= this.skill_effect_proccess)
			{
				if(sub_seq_PG_review_team.E_TEAM.MY == this.team)
				{
					if(null != this.my_team)
					{
						this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.BENCH);
					}
				}
				else if (sub_seq_PG_review_team.E_TEAM.RIVAL == this.team)
				{
					// Mirrors OnFinishedBenchSkill, so the rival review also sends FINISH to the
					// player's team manager.
					if(null != this.rival_team)
					{
						this.rival_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.BENCH);
					}
					if(null != this.my_team)
					{
						this.my_team.SetPlayerCondition(UI_PG_FieldMemberManager.E_SKILL_EFFECT_ORDER.FINISH);
					}
				}
			}
		}
		
		// The base FixAppear runs only after all elements are in place and the conditions are set.
		base.FixAppear();
	}
}
