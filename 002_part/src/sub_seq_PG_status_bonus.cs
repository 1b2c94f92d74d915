/*
 * Shows the status bonus lines for the player's team and the rival before a match. Init reads the
 * bonus data, builds one label per text line under each team's root, sizes the backing panel to
 * fit and parks the labels offscreen at x -800 and 800. StartAppear fades the mask in and slides
 * the labels to x -290 and 290, counting only the player's labels toward finishing the appear
 * step. FixAppear snaps everything to that final state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class sub_seq_PG_status_bonus : sub_seq_PG_base
{
	public GameObject go_my_status_bonus_root = null;
	public GameObject go_rival_status_bonus_root = null;
	
	public Transform tr_my_status_bonus_base = null;
	public Transform tr_rival_status_bonus_base = null;
	
	public UISprite sp_mask = null;
	
	/// <summary>
	/// Labels built by Init, with the index matching the text line; cleared in Start and at the
	/// start of each team's section in Init.
	/// </summary>
	private List<GameObject> gos_my_status_bonuses = new List<GameObject>();
	private List<GameObject> gos_rival_status_bonuses = new List<GameObject>();
	
	void Awake()
	{
		
	}
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	
		this.gos_my_status_bonuses.Clear();
		this.gos_rival_status_bonuses.Clear();
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
		
	}
	
	//初期化
	public bool Init(GameObject _msg_receiver)
	{
		// Returns false, building nothing, when the game table is missing or neither team has a
		// bonus; otherwise returns true after both sides are handled.
		this.message_receiver = _msg_receiver;
		
		LdbGame ldb = LDBManager.Instance.GetTable<LdbGame>();
		if(null == ldb)
		{
			return false;
		}
		if(false == (ldb.competition_status_bonus.has_bonus_my_team || ldb.competition_status_bonus.has_bonus_op_team))
		{
			return false;
		}
		
		LdbCompetition ldb_comp = LDBManager.Instance.GetTable<LdbCompetition>();
		string status_name = string.Empty;
		string slot_name = string.Empty;
		
		// myteam
		this.gos_my_status_bonuses.Clear();
		if(ldb.competition_status_bonus.has_bonus_my_team)
		{
			ldb_comp.GetStatusupBonusConditionText(ref status_name, ref slot_name, ldb.competition_status_bonus.my_team_id, false);
			
			string[] splited_strings = slot_name.Split(new char[]{'\n'});
			for(int i = 0; i < splited_strings.Length; ++i)
			{
				// Each slot line is wrapped in NGUI colour tags so it is tinted yellow, while the
				// status lines keep the label's own colour.
				splited_strings[i] = "[FFFF00]" + splited_strings[i] + "[-]";
			}
			slot_name = string.Join("\n", splited_strings);
			
			// Status and slot text are joined and split again, giving one label per line. For
			// example, one status line and two slot lines give three labels at y 0, -30 and -60.
			// An empty slot text still yields one tagged empty line, so a label is added for it.
			string[] each_bonuses = (status_name + '\n' + slot_name).Split(new char[]{'\n'});
			for(int i = 0; i < each_bonuses.Length; ++i)
			{
				// Each label is a new instance of the OneLineLabel_L prefab loaded from Resources,
				// added as a child of the team root; the rival side uses OneLineLabel_R.
				this.gos_my_status_bonuses.Add(NGUITools.AddChild(this.go_my_status_bonus_root, Resources.Load("Prefabs/UI_Parts/PreGame/OneLineLabel_L") as GameObject));
				this.gos_my_status_bonuses[i].transform.localPosition = new Vector3(0.0f, -30.0f * i, 0.0f);
				this.gos_my_status_bonuses[i].transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);
				
				UILabel lb = this.gos_my_status_bonuses[i].GetComponent<UILabel>();
				lb.text = each_bonuses[i];
			}
			
			// The base height is 30 per line plus 40, so three lines give 130; only its y scale
			// changes.
			this.tr_my_status_bonus_base.localScale = new Vector3(this.tr_my_status_bonus_base.localScale.x, each_bonuses.Length * 30.0f + 20.0f+20.0f, this.tr_my_status_bonus_base.localScale.z);
		}
		
		
		// rival
		this.gos_rival_status_bonuses.Clear();
		if(ldb.competition_status_bonus.has_bonus_op_team)
		{
			ldb_comp.GetStatusupBonusConditionText(ref status_name, ref slot_name, ldb.competition_status_bonus.op_team_id, false);
			
			string[] splited_strings = slot_name.Split(new char[]{'\n'});
			for(int i = 0; i < splited_strings.Length; ++i)
			{
				splited_strings[i] = "[FFFF00]" + splited_strings[i] + "[-]";
			}
			slot_name = string.Join("\n", splited_strings);
			
			string[] each_bonuses = (status_name + '\n' + slot_name).Split(new char[]{'\n'});
			for(int i = 0; i < each_bonuses.Length; ++i)
			{
				this.gos_rival_status_bonuses.Add(NGUITools.AddChild(this.go_rival_status_bonus_root, Resources.Load("Prefabs/UI_Parts/PreGame/OneLineLabel_R") as GameObject));
				this.gos_rival_status_bonuses[i].transform.localPosition = new Vector3(0.0f, -30.0f * i, 0.0f);
				this.gos_rival_status_bonuses[i].transform.localScale = new Vector3(24.0f, 24.0f, 1.0f);
				
				UILabel lb = this.gos_rival_status_bonuses[i].GetComponent<UILabel>();
				lb.text = each_bonuses[i];
			}
			
			this.tr_rival_status_bonus_base.localScale = new Vector3(this.tr_rival_status_bonus_base.localScale.x, each_bonuses.Length * 30.0f + 20.0f+20.0f, this.tr_rival_status_bonus_base.localScale.z);
		}
		
		
		// x-
		for(int i = 0; i < this.gos_my_status_bonuses.Count; ++i)
		{
			if(null != this.gos_my_status_bonuses[i])
			{
				Vector3 pos = this.gos_my_status_bonuses[i].transform.localPosition;
				// Only x changes, so each label keeps the row y set above while starting offscreen
				// to the left; rival labels start to the right.
				pos.x = -800.0f;
				this.gos_my_status_bonuses[i].transform.localPosition = pos;
			}
		}
		for(int i = 0; i < this.gos_rival_status_bonuses.Count; ++i)
		{
			if(null != this.gos_rival_status_bonuses[i])
			{
				Vector3 pos = this.gos_rival_status_bonuses[i].transform.localPosition;
				pos.x = 800.0f;
				this.gos_rival_status_bonuses[i].transform.localPosition = pos;
			}
		}
		
		return true;
	}
	
	// Appearタイミング
	public override void StartAppear()
	{
		base.StartAppear();
		
		
		this.tween_count_a = 0;
		
		if(null != this.sp_mask)
		{
			// The mask's alpha goes from 0 to 1 through UpdateMaskAlpha over 0.01 s, so it appears
			// almost at once.
			iTween.ValueTo(this.gameObject, iTween.Hash(
						"from", 0,
						"to", 1,
						"time", 0.01,
						"delay", 0,
						"onupdate", "UpdateMaskAlpha"
					));
		}
		
		for(int i = 0; i < this.gos_my_status_bonuses.Count; ++i)
		{
			if(null != this.gos_my_status_bonuses[i])
			{
				// Player labels slide in 0.1 s apart, and each completion calls
				// OnFinishedBonusInfo; tween_count_a counts these.
				iTween.MoveTo(this.gos_my_status_bonuses[i]
						,iTween.Hash("x", -290
								, "islocal", true
								, "time", 0.3
								, "delay", i*0.1
								, "easetype", iTween.EaseType.easeInOutQuad
								, "oncompletetarget", this.gameObject
								, "oncomplete", "OnFinishedBonusInfo"
						));
				this.tween_count_a++;
			}
		}
		for(int i = 0; i < this.gos_rival_status_bonuses.Count; ++i)
		{
			if(null != this.gos_rival_status_bonuses[i])
			{
				// Rival labels have no completion callback and are not counted, so when only the
				// rival has a bonus the appear step finishes at once while they are still sliding.
				iTween.MoveTo(this.gos_rival_status_bonuses[i]
						,iTween.Hash("x", 290
								, "islocal", true
								, "time", 0.3
								, "delay", i*0.1
								, "easetype", iTween.EaseType.easeInOutQuad
						));
			}
		}
		
		if(0 == this.tween_count_a)
		{
			this.OnFinishAppear();
		}
	}
	
	private void OnFinishedBonusInfo()
	{
		this.OnFinishedAppearTween();
	}
	
	//振り分けを開始
	public override void StartContents()
	{
		base.StartContents();
	}
	
	
	
	//Disappearタイミング
	public override void StartDisAppear()
	{
		base.StartDisAppear();
		
		
		this.OnFinishDisAppear();
	}
	
	/// <summary>
	/// Goes straight to the disappear step, which here finishes without animation.
	/// </summary>
	private void OnNext()
	{
		this.StartDisAppear();
	}
	
	public override void FixAppear()
	{
		// Stops the mask ValueTo running on this object and sets the final alpha directly.
		iTween.Stop(this.gameObject);
		UpdateMaskAlpha(1f);
		for(int i = 0; i < this.gos_my_status_bonuses.Count; ++i)
		{
			if(null != this.gos_my_status_bonuses[i])
			{
				iTween.Stop(this.gos_my_status_bonuses[i]);
				iTween.MoveTo(this.gos_my_status_bonuses[i]
						,iTween.Hash("x", -290
								, "islocal", true
								, "time", 0
								, "delay", 0
								, "easetype", iTween.EaseType.easeInCubic
						));
			}
		}
		for(int i = 0; i < this.gos_rival_status_bonuses.Count; ++i)
		{
			if(null != this.gos_rival_status_bonuses[i])
			{
				iTween.Stop(this.gos_rival_status_bonuses[i]);
				iTween.MoveTo(this.gos_rival_status_bonuses[i]
						,iTween.Hash("x", 290
								, "islocal", true
								, "time", 0
								, "delay", 0
								, "easetype", iTween.EaseType.easeInCubic
						));
				
			}
		}
		
		base.FixAppear();
	}
	
	/// <summary>
	/// マスクのアルファ値変更.
	/// </summary>
	/// <param name="_val">alpha値</param>
	private void UpdateMaskAlpha(float _val)
	{
		// Only the alpha changes; the sprite's colour channels are kept.
		if(null != sp_mask)
		{
			Color color = sp_mask.color;
			color.a = _val;
			sp_mask.color = color;
		}
	}
	
	private void UpdateDummy(float _val)
	{
		
	}
}
