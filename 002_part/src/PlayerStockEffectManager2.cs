/*
 * Runs a coroutine-timed presentation. A ball opens, a figure grows and spins into view with the
 * player's name, and after TouchFinish the figure flies to the stock box target and shrinks.
 * StartStockEffect stores the target and member, resets every object in initAction, and starts the
 * action coroutine by name. action shows the base and effect camera through SetActiveEffect,
 * drives the tweens with iTween, and waits on is_touched once per frame. It ends in Finish, which
 * hides everything and sets is_finished so that the _figure_rot_y spin coroutine stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStockEffectManager2 : MonoBehaviour
{
	public InGameUIManager mIngameUiMan;
	private GameObject mGoTarget;
	private UICommon.S_MEMBER mGetMember;

	public GameObject obj_ball_parent;
	public GameObject obj_ball_l;
	public GameObject obj_ball_r;
	public GameObject prefab_particle_1;
	private GameObject obj_particle_1;
	public GameObject obj_particle_2;
	public GameObject obj_figure;
	public GameObject obj_name_plate;
	public GameObject obj_name;
	public GameObject obj_stock_string;
	public Animation anim_stock_string;

	/// <summary>
	/// Holds the current Y spin angle, kept in [0, 360) by _figure_rot_y. initAction does not reset
	/// it, so a replay continues from the last angle.
	/// </summary>
	private float figure_rot_y;
	/// <summary>
	/// The fixed X tilt applied in every rotation the figure receives.
	/// </summary>
	private const float figure_rot_x = 345.0f;

	public GameObject obj_base;
	public GameObject obj_camera_effect;

	public GameObject obj_button_finish;
	/// <summary>
	/// Set by TouchFinish; action polls it each frame before the fly-out.
	/// </summary>
	private bool is_touched;
	/// <summary>
	/// Cleared by initAction and set by Finish; _figure_rot_y checks it to end its loop.
	/// </summary>
	private bool is_finished;

	public GameObject obj_test_target;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public void StartStockEffect(UICommon.E_RARITY rarity, GameObject stock_box_target, UICommon.S_MEMBER get_member )
	{
		mGoTarget = stock_box_target;
		// mGetMember must be stored before initAction runs, because initAction reads its name for
		// the label.
		mGetMember = get_member;

		// アクション初期化
		initAction();

		// アニメーション開始
		StartCoroutine("action");
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void initAction()
	{
		// 開始フラグ
		is_finished = false;

		// 初期状態に戻す
		obj_ball_parent.transform.localPosition = new Vector3(0, 66, 0);	// ボール親位置を変える
		// Zero scale in x and y hides the ball until the ScaleTo in action grows it to 1.
		obj_ball_parent.transform.localScale = new Vector3(0, 0, 1);

		obj_figure.transform.localPosition = new Vector3(0.0f, 0.27f, 3.5f);	// カードを初期位置にそろえる
		// Zero scale keeps the figure invisible until action enlarges it.
		obj_figure.transform.localScale = new Vector3(0, 0, 0);
		is_touched = false;

		obj_particle_2.SetActive(false);

		// 名前プレートを透明にする
		UISprite spr = obj_name_plate.GetComponent<UISprite>();
		spr.color = new Color(1, 1, 1, 0);

		obj_stock_string.transform.localScale = new Vector3(0, 0, 1);

		obj_ball_l.transform.localRotation = new Quaternion(0, 0, 0, 0);
		obj_ball_r.transform.localRotation = new Quaternion(0, 0, 0, 0);

		// プレイヤー名をセットする
		UILabel player_name = obj_name.GetComponent<UILabel>();
		player_name.text = mGetMember.name;
	}

	/// <summary>
	/// アニメーション
	/// </summary>
	/// <returns>The action.</returns>
	private IEnumerator action()
	{
		// エフェクト用カメラをオンにする
		SetActiveEffect(true);
		// ボタンは初回消しておく
		obj_button_finish.SetActive(false);

		// アニメ開始の待機
		yield return new WaitForSeconds(1.0f);

		// ボールを開く
		// ボール本体と紐を開く
		iTween.ScaleTo(obj_ball_parent, iTween.Hash("x", 1, "y", 1, "time", 0.5, "easetype", "easeOutElastic"));

		// The 0.3 second gap lets the ball start scaling open before its two halves rotate outward
		// by 45 and -45 degrees.
		yield return new WaitForSeconds(0.3f);
		// あいだ
		iTween.RotateTo(obj_ball_l, iTween.Hash("z", 45, "time", 1.0, "easetype", "easeOutElastic"));
		iTween.RotateTo(obj_ball_r, iTween.Hash("z", -45, "time", 1.0, "easetype", "easeOutElastic"));

		// カードが再生成される前に演出用のパーティクルを出しておく
		yield return new WaitForSeconds(0.1f);
		// The particle is parented under the effect camera object, so it sits in that object's
		// space at local (0, 0.3, 5).
		obj_particle_1 = Instantiate(prefab_particle_1) as GameObject;
		obj_particle_1.transform.parent = obj_camera_effect.transform;
		obj_particle_1.transform.localPosition = new Vector3(0, 0.3f, 5);

		// プレイヤー名プレートを表示
		TweenColor.Begin(obj_name_plate, 1, Color.white);
		// TweenColor fades the name plate and name label from the zero alpha set in initAction to
		// opaque white over one second.
		TweenColor.Begin(obj_name, 1, Color.white);

		// カードを再生成する
		obj_figure.SetActive(true);

		// カードの回転角を決める
		obj_figure.transform.localRotation = Quaternion.Euler(new Vector3(figure_rot_x, 360 + 240, 360 + 240));

		// カードをでかくする（1秒）/////////////////////////////////////////////////////////////////
		iTween.ScaleTo(obj_figure, iTween.Hash("x", 0.002083f, "y", 0.002083f, "z", 0.002083f, "time", 1.0, "easetype", "easeInCubic"));

		// カードの回転をもとに戻す（1秒）////////////////////////////////////////////////////////////
		iTween.ValueTo(obj_figure, iTween.Hash("from", 600f, "to", 0, "time", 1.0, "onupdatetarget", this.gameObject, "onupdate", "figure_rot_update"));

		// アニメーション終わりの待機
		yield return new WaitForSeconds(1);

		// 後始末

		// 演出用のパーティクルを削除
		if (obj_particle_1) { Destroy(obj_particle_1); obj_particle_1 = null; }
		// カードを通常回転させる
		StartCoroutine("_figure_rot_y");

		// ストック！パーティクル
		obj_particle_2.SetActive(true);

		// ストックテキストをアニメさせる
		anim_stock_string.Play();

		// ボタン出す
		obj_button_finish.SetActive(true);

		// 確認ボタン押されるまで待機
		while (is_touched != true)
		{
			// Yielding null re-checks once per frame; without a TouchFinish call, the coroutine
			// waits here indefinitely.
			yield return null;
		}

		// ストック位置まで飛ばして小さくする
		if (mGoTarget != null)
		{
			// World position is used, to match islocal false in the MoveTo below.
			Vector3 target_pos = mGoTarget.transform.position;

			// 座標移動
			iTween.MoveTo(obj_figure, iTween.Hash("x", target_pos.x, "y", target_pos.y, "z", target_pos.z, "time", 1.0, "easetype", "easeInCubic", "islocal", false));
			// 小さくする（同時にやる）
			iTween.ScaleTo(obj_figure, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 1.0, "easetype", "easeInOutSine"));
		}

		// アニメーション終わりの待機
		yield return new WaitForSeconds(2.0f);

		// The 2 second wait covers the one second fly-out before everything is hidden; it still
		// applies when there is no target.
		Finish();
	}

	/// <summary>
	/// ユニット回転アップデート.
	/// </summary>
	private void figure_rot_update(float new_value)
	{
		// Called by the ValueTo in action with values from 600 down to 0. Z follows at 0.3 of Y,
		// for example 180 at the start and 0 at the end, so the figure finishes with only its
		// fixed X tilt.
		obj_figure.transform.localRotation = Quaternion.Euler(new Vector3(figure_rot_x, new_value, new_value * 0.3f));
	}

	/// <summary>
	/// ユニット回転(Y).
	/// </summary>
	private IEnumerator _figure_rot_y()
	{
		while (true)
		{
			// Turns at 150 degrees per second, decreasing. At 60 fps, for example, each frame
			// subtracts 2.5, and a value below 0 wraps by adding 360.
			figure_rot_y -= 150 * Time.deltaTime;
			if (figure_rot_y < 0) { figure_rot_y += 360; }
			obj_figure.transform.localRotation = Quaternion.Euler(new Vector3(figure_rot_x, figure_rot_y, 0));
			// The check comes after the rotation write, so one last rotation is applied after
			// Finish before the loop exits.
			if (is_finished == true) { break; }
			yield return null;
		}
	}

	/// <summary>
	/// ボタン押した.
	/// </summary>
	public void TouchFinish()
	{
		is_touched = true;
	}

	/// <summary>
	///  終了.
	/// </summary>
	private void Finish()
	{
		// エフェクト用カメラをオフにする
		SetActiveEffect(false);
		// ボタンを消す
		obj_button_finish.SetActive(false);

		is_finished = true;
	}

	/// <summary>
	/// Sets the active effect.
	/// </summary>
	/// <param name="flag">If set to <c>true</c> flag.</param>
	public void SetActiveEffect(bool flag)
	{
		// The base and the effect camera are toggled together, bracketing the presentation at its
		// start and in Finish.
		obj_base.SetActive(flag);
		obj_camera_effect.SetActive(flag);
	}
}
