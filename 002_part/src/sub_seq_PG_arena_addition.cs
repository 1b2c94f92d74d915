//
// 変動条件.
//
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the next arena match's profit and unprofit conditions. Init builds one prefab row per
/// condition under two roots and parks each row at x -800. StartAppear slides the rows to x 0 with
/// staggered delays, the unprofit group after the profit group. Every finished slide is counted
/// down until the appear phase ends.
/// </summary>
public class sub_seq_PG_arena_addition : sub_seq_PG_base {
	
	// ----------------------------------------
	// public.

	// 変動条件のルート.
	public GameObject go_good_addition_root;
	public GameObject go_bad_addition_root;


	public GameObject profit_label;

	public GameObject unprofit_label;

	// シーンのマスク.
	public UISprite sp_mask;

	private List< GameObject >	gos_good_addition = new List<GameObject>();
	private List< GameObject >	gos_bad_addition = new List<GameObject>();

	// Use this for initialization.
	void Awake()
	{
	}

	// Use this for initialization.
	protected override void Start()
	{
		base.Start();

		gos_good_addition.Clear();
		gos_bad_addition.Clear();
	}

	// Update is called once per frame.
	protected override void Update()
	{
		base.Update();
	}

	public bool Init(GameObject _msg_receiver)
	{
		message_receiver = _msg_receiver;

		// ゲームのLDB.				
		LdbGame kGame = LDBManager.Instance.GetTable<LdbGame>();
		// Init returns false without building rows when either table is missing.
		if (null == kGame) {
			return false;
		}

		// アリーナのLDB.				
		LdbArena kArena = LDBManager.Instance.GetTable<LdbArena>();
		if (null == kArena) {
			return false;
		}
		LdbArena.NEXT_MATCH nextMatch = kArena.NextMatch;

		// 変動条件.
		gos_good_addition.Clear();
		int good_num = 0;
		if (null != go_good_addition_root) {
			// Each row moves down 55 per index from the prefab's own local position: index 0 is
			// offset 0 and index 2 is offset -110.
			for (int i = 0; i < nextMatch.add_conds_profit.Count; ++i)
			{
				GameObject pInstance = NGUITools.AddChild(go_good_addition_root, Resources.Load("Prefabs/UI_Parts/PreGame/ArenaAddition") as GameObject);
				pInstance.GetComponent<ArenaAddition>().Init(nextMatch.add_conds_profit[i].text);
				gos_good_addition.Add(pInstance);
				// 0 formatted with "d2" is "00", so every row's name gets the same "00_" prefix.
				gos_good_addition[good_num].name = 0.ToString("d2") + "_" + gos_good_addition[good_num].name;
				Vector3 vPos = gos_good_addition[good_num].transform.localPosition;
				vPos += new Vector3(0.0F, -55*i, 0.0F);
				gos_good_addition[good_num].transform.localPosition = vPos;

				++good_num;
			}
		}

		// 不利益.
		gos_bad_addition.Clear();
		int bad_num = 0;
		if (null != go_bad_addition_root) {
			for (int i = 0; i < nextMatch.add_conds_unprofit.Count; ++i)
			{
				GameObject pInstance = NGUITools.AddChild(go_bad_addition_root, Resources.Load("Prefabs/UI_Parts/PreGame/ArenaAddition") as GameObject);
				pInstance.GetComponent<ArenaAddition>().Init(nextMatch.add_conds_unprofit[i].text);
				gos_bad_addition.Add(pInstance);
				gos_bad_addition[bad_num].name = 0.ToString("d2") + "_" + gos_bad_addition[bad_num].name;
				Vector3 vPos = gos_bad_addition[bad_num].transform.localPosition;
				vPos += new Vector3(0.0F, -55*i, 0.0F);
				gos_bad_addition[bad_num].transform.localPosition = vPos;


				++bad_num;
			}
		}

		// x is forced to -800 after the vertical offset, so every row starts off to the left at
		// its own height.
		for (int i = 0; i < gos_good_addition.Count; ++i) {
			if (null != gos_good_addition[i]) {
				Vector3 vPos = gos_good_addition[i].transform.localPosition;
				vPos.x = -800;
				gos_good_addition[i].transform.localPosition = vPos;
			}
		}

		for (int i = 0; i < gos_bad_addition.Count; ++i) {
			if (null != gos_bad_addition[i]) {
				Vector3 vPos = gos_bad_addition[i].transform.localPosition;
				vPos.x = -800;
				gos_bad_addition[i].transform.localPosition = vPos;
			}
		}


		// True only when at least one row was built. Missing roots or empty condition lists give
		// false.
		return (0 < good_num+bad_num);
	}

	/// <summary>
	/// 表示開始.
	/// </summary>
	public override void StartAppear()
	{
		base.StartAppear();

		tween_count_a = 0;
		if (null != sp_mask) {
			// A ValueTo from 0 to 1 over 0.01 seconds drives UpdateMaskAlpha, so the mask is
			// almost instantly opaque.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.01, "delay", 0, "onupdate", "UpdateMaskAlpha"));
		}

		// 加算条件.
		for (int i = 0; i < gos_good_addition.Count; ++i) {
			if (null != gos_good_addition[i]) {
				// Each profit row slides in over 0.3 seconds, 0.1 seconds after the one before,
				// and each adds one to tween_count_a.
				iTween.MoveTo(gos_good_addition[i], iTween.Hash("x", 0, "islocal", true, "time", 0.3, "delay", i*0.1F, "easetype", iTween.EaseType.easeInCubic, "oncompletetarget", this.gameObject, "oncomplete", "OnFinishedSkillInfo"));
				tween_count_a++;
			}
		}

		// 減算条件.
		var nDelayScale = ((gos_good_addition.Count == 0)?0.0F:(gos_good_addition.Count-1)*0.1F + 0.3F + 0.5F);
		for (int i = 0; i < gos_bad_addition.Count; ++i) {
			if (null != gos_bad_addition[i]) {
				iTween.MoveTo(gos_bad_addition[i], iTween.Hash("x", 0, "islocal", true, "time", 0.3, "delay", nDelayScale + i*0.1F, "easetype", iTween.EaseType.easeInCubic, "oncompletetarget", this.gameObject, "oncomplete", "OnFinishedSkillInfo"));
				tween_count_a++;
			}
		}

		// With no rows there is no completion to wait for, so contents start immediately.
		if (tween_count_a == 0) {
			OnFinishAppear();
		}
	}

	/// <summary>
	/// スキル情報表示終了
	/// </summary>
	void OnFinishedSkillInfo()
	{
		// Each slide's oncomplete lands here, and the base class decrements the count; the last
		// one finishes the appear.
		OnFinishedAppearTween();
	}

	/// <summary>
	/// コンテンツ開始.
	/// </summary>
	public override void StartContents()
	{
		base.StartContents();
	}

	/// <summary>
	/// 非表示開始
	/// </summary>
	public override void StartDisAppear()
	{
		base.StartDisAppear();

		OnFinishDisAppear();
	}

	/// <summary>
	/// 次へ移行.
	/// </summary>
	void OnNext()
	{
		StartDisAppear();
	}

	/// <summary>
	/// 強制表示.
	/// </summary>
	public override void FixAppear()
	{
		// Stopping tweens on this object cancels the mask ValueTo before the alpha is set
		// directly.
		iTween.Stop(this.gameObject);

		// マスク.
		UpdateMaskAlpha(1.0F);

		// スキル情報.
		for (int i = 0; i < gos_good_addition.Count; ++i) {
			if (null != gos_good_addition[i]) {
				iTween.Stop(gos_good_addition[i]);

				// After Stop, a time-0 MoveTo snaps the row to x 0, so OnFinishedSkillInfo is not
				// needed. base.FixAppear then resets the count and starts contents.
				iTween.MoveTo(gos_good_addition[i], iTween.Hash("x", 0, "islocal", true, "time", 0, "delay", 0, "easetype", iTween.EaseType.easeInCubic));
			}
		}

		for (int i = 0; i < gos_bad_addition.Count; ++i) {
			if (null != gos_bad_addition[i]) {
				iTween.Stop(gos_bad_addition[i]);

				iTween.MoveTo(gos_bad_addition[i], iTween.Hash("x", 0, "islocal", true, "time", 0, "delay", 0, "easetype", iTween.EaseType.easeInCubic));
			}
		}

		base.FixAppear();
	}

	// マスクのアルファ更新.
	private void UpdateMaskAlpha(float _val)
	{
		if (null != sp_mask) {
			var color = sp_mask.color;
			color.a = _val;
			sp_mask.color = color;
		}
	}

	/// <summary>
	/// ダミー.
	/// </summary>
	/// <param name="_val"></param>
	private void UpdateDummy(float _val)
	{
	}
}
