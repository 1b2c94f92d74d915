/*
 * Runs the pre-game step for a special match. Init takes the message receiver and effect objects
 * from the caller, and the appear step switches two effect objects on and lets the notice text
 * animate in, finishing at once if it reports no tweens. The guide text stays hidden until the
 * contents step, and the disappear step switches the effects off and finishes without animation.
 */
using UnityEngine;

public class sub_seq_PG_special_match : sub_seq_PG_base
{
	private GameObject go_guide_text = null;
	private UI_PG_SplMatchGuidTextManager guide_text = null;
	private GameObject go_notice_text = null;
	private UI_PG_SplMatchNoticeTextManager notice_text = null;
	
	private GameObject go_effect_root = null;
	private GameObject go_effect_17 = null;
	private GameObject go_effect_18 = null;
	
	void Awake()
	{
		Transform tf = null;
		
		
		// Both text managers are found by path under Anchor_Center/Panel; a missing child leaves
		// its fields null and every later use is skipped.
		tf = this.transform.Find("Anchor_Center/Panel/GuidText");
		if(null != tf)
		{
			this.go_guide_text = tf.gameObject;
		}
		if(null != this.go_guide_text)
		{
			this.guide_text = this.go_guide_text.GetComponent<UI_PG_SplMatchGuidTextManager>();
		}
		
		tf = this.transform.Find("Anchor_Center/Panel/NoticeText");
		if(null != tf)
		{
			this.go_notice_text = tf.gameObject;
		}
		if(null != this.go_notice_text)
		{
			this.notice_text = this.go_notice_text.GetComponent<UI_PG_SplMatchNoticeTextManager>();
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
	public void Init(GameObject _msg_receiver, GameObject _go_effect_root, GameObject _go_effect_17, GameObject _go_effect_18)
	{
		this.message_receiver = _msg_receiver;
		this.go_effect_root = _go_effect_root;
		this.go_effect_17 = _go_effect_17;
		this.go_effect_18 = _go_effect_18;
		
		if(null != this.go_effect_root)
		{
			Camera effect_camera = this.go_effect_root.GetComponent<Camera>();
			if(null != effect_camera)
			{
				// A camera with higher depth is drawn after lower ones, so the effects render over
				// cameras with a smaller depth.
				effect_camera.depth = 2f;
			}
		}
		
		if(null != guide_text)
		{
			guide_text.Init();
		}
		if(null != this.go_guide_text)
		{
			go_guide_text.SetActive(false);
		}
		
		if(null != this.notice_text)
		{
			notice_text.Init(this.gameObject);
		}
	}
	
	// Appearタイミング
	public override void StartAppear()
	{
		base.StartAppear();
		
		
		if(null != this.go_effect_17)
		{
			this.go_effect_17.SetActive(true);
		}
		if(null != this.go_effect_18)
		{
			this.go_effect_18.SetActive(true);
		}
		
		this.tween_count_a = 0;
		if(null != this.notice_text)
		{
			// The count returned by notice_text.StartAppear is used as the number of tweens to
			// wait for; with zero, or with no notice text, the appear step finishes here.
			this.tween_count_a += this.notice_text.StartAppear();
		}
		
		if(0 == this.tween_count_a)
		{
			this.OnFinishAppear();
		}
	}
	
	//振り分けを開始
	public override void StartContents()
	{
		if(null != this.go_guide_text)
		{
			this.go_guide_text.SetActive(true);
		}
		
		base.StartContents();
	}
	
	
	
	//Disappearタイミング
	public override void StartDisAppear()
	{
		base.StartDisAppear();
		
		
		if(null != this.go_effect_17)
		{
			this.go_effect_17.SetActive(false);
		}
		if(null != this.go_effect_18)
		{
			this.go_effect_18.SetActive(false);
		}
		
		this.OnFinishDisAppear();
	}
	
	public override void FixAppear()
	{
		if(null != this.notice_text)
		{
			notice_text.FixAppear();
		}
		
		base.FixAppear();
	}
}
