/*
 * Cycles boost multipliers on the training screen. Start reads six multipliers from LdbMyPlayer,
 * queues a display action for each one above 1.0 and runs the first at once. Update then moves
 * through the queue every 1.5 seconds and wraps round, but only when there are two or more actions
 * and go_rate is set. Each action writes its multiplier into the DisplayExpTimes on go_rate,
 * places its own effect object next to go_baichu and activates it, and deactivates the other five
 * effects. When no multiplier is above 1.0, all eight display objects are hidden instead.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パワプロ育成画面上のドリンク表記を管理
/// </summary>
public class UI_PT_BoostManager : MonoBehaviour {

	// 各タイプ毎の演出  大オブジェクトを使い分ける
	public GameObject go_nouryoku_bakuhatu = null;
	public GameObject go_skill = null;
	public GameObject go_exp = null;
	public GameObject go_team_color = null;
	public GameObject go_nouryoku_bakuhatu_hco = null;
	public GameObject go_exp_hco = null;

	// 演出時はenableに、終了時にはdisableする
	public GameObject go_rate = null;
	/// <summary>
	/// Only its local x is read, as the horizontal anchor for whichever effect object is shown.
	/// </summary>
	public GameObject go_baichu = null;

	// 再生中の表示を切り替える間隔
	private const float timer_interval = (1.5f);

	// 表示action一覧
	private List<System.Action> boost_action_list = null;

	// 処理タイマー
	private float progress_time = 0.0f;
	// 処理中index
	private int boost_action_index = 0;


	/// <summary>
	/// Each rate stays 1.0, meaning no boost, until Start overwrites it; an action is queued only
	/// for a rate strictly above 1.0.
	/// </summary>
	private float rate_explosion     = (1.0f);  // 能力爆発演出
	private float rate_skill         = (1.0f);  // スキルアップ演出
	private float rate_exp           = (1.0f);  // 経験値アップ演出
	private float rate_team_color    = (1.0f);  // チームカラー獲得演出
	private float rate_explosion_hco = (1.0f);  // 能力爆発HCO 演出
	private float rate_exp_hco       = (1.0f);  // 経験値HCO 演出

	//=================================================================
	// MonoBehaviour method
	//=================================================================

	// Use this for initialization
	void Start () {

		// 表示するモードの倍率を取得
		LdbMyPlayer ldb_my_player_data = LDBManager.Instance.GetTable<LdbMyPlayer>();
		// The rates are read only here, so the display does not follow later changes to the table.
		rate_explosion     = ldb_my_player_data.Ikusei_boost_explosion;
		rate_skill         = ldb_my_player_data.Ikusei_boost_skill_up;
		rate_exp           = ldb_my_player_data.Ikusei_boost_exp;
		rate_team_color    = ldb_my_player_data.Ikusei_boost_team_color_up;
		rate_explosion_hco = ldb_my_player_data.Ikusei_boost_explosion_hco;
		rate_exp_hco       = ldb_my_player_data.Ikusei_boost_exp_hco;

		// １場合はスルー
		// 複数の可能性は無いとは思うが、今後に備える
		boost_action_list = new List<System.Action>();
		// The order of adding is the display order: explosion, skill, exp, explosion HCO, team
		// color, then exp HCO. For example, a skill rate of 1.5 and an exp rate of 2.0 alternate
		// skill, exp, skill.
		if( 1.0f < rate_explosion ) {
			boost_action_list.Add(DispExplosion);
		}
		if( 1.0f < rate_skill ) {
			boost_action_list.Add(DispSkill);
		}
		if( 1.0f < rate_exp ) {
			boost_action_list.Add(DispExp);
		}
		if( 1.0f < rate_explosion_hco ) {
			boost_action_list.Add(DispExplosionHco);
		}
		if( 1.0f < rate_team_color ) {
			boost_action_list.Add(DispTeamColor);
		}
		if( 1.0f < rate_exp_hco ) {
			boost_action_list.Add(DispExpHco);
		}

		// 演出が必要であれば、演出開始
		if (0 < boost_action_list.Count) {
			// 表示時間をリセット
			progress_time = 0.0f;
			// 最初の表示（index:0) 初期化（index:0）
			boost_action_index = 0;
			// Running the first action here puts a boost on screen at once instead of after the
			// first interval. With exactly one action this is the only call, since Update switches
			// only when there are two or more.
			boost_action_list[boost_action_index]();
		}
		else {
			// 何も表示しない

			if(null != go_exp) {
				// The list is empty in this branch, so Update never switches anything afterwards.
				go_exp.SetActive(false);
			}
			if(null != go_nouryoku_bakuhatu) {
				go_nouryoku_bakuhatu.SetActive(false);
			}
			if(null != go_skill) {
				go_skill.SetActive(false);
			}
			// go_rate and go_baichu are hidden only here; the display actions never toggle them.
			if(null != go_rate) {
				go_rate.SetActive(false);
			}
			if(null != go_baichu) {
				go_baichu.SetActive(false);
			}
			if(null != go_team_color) {
				go_team_color.SetActive(false);
			}
			if(null != go_nouryoku_bakuhatu_hco) {
				go_nouryoku_bakuhatu_hco.SetActive(false);
			}
			if(null != go_exp_hco) {
				go_exp_hco.SetActive(false);
			}
		}
	}

	/// <summary>
	/// １フレームの処理 切り替わりタイマーの処理
	/// </summary>
	void Update () {

		// 表示演出リストに２つ以上あり、演出が必要な場合は切り替わりタイマーを進める
		if (boost_action_list.Count > 1 && null != go_rate)  {

			// 表示切り替わり時間を処理
			progress_time += Time.deltaTime;
			// The switch happens once the accumulated frame time reaches 1.5 seconds.
			if(progress_time >= timer_interval) {
				boost_action_index++;
				// Past the last action the index wraps, for example 0, 1, 2, 0 with three actions.
				if(boost_action_index >= boost_action_list.Count) {
					boost_action_index = 0;
				}
				// 表示演出
				boost_action_list[boost_action_index]();

				// Resetting to zero, not subtracting the interval, drops any overshoot: a switch
				// at 1.52 s starts the next wait at 0, not 0.02.
				progress_time = 0.0f;
			}
		}
	}


	//=================================================================
	// BoostManager method
	//=================================================================

	/// <summary>
	/// 表示演出 能力爆発
	/// </summary>
	private void DispExplosion()  {

		// ドリンク表記を取得
		float baichu_x = 0.0f;
		// Without go_baichu the anchor defaults to x = 0.
		if(null != go_baichu) {
			baichu_x = go_baichu.transform.localPosition.x;
		}

		// 倍率表示
		DisplayExpTimes et = go_rate.GetComponent<DisplayExpTimes>();
		// The 40-unit left shift applies only when go_rate carries a DisplayExpTimes. For example,
		// go_baichu at x = 120 puts the effect at 80, or at 120 without that component.
		if (null != et) {
			et.SetRate(rate_explosion);
			baichu_x = baichu_x - 40.0f;
		}

		// 演出の有効化
		if(null != go_nouryoku_bakuhatu) {
			// Only x is replaced, so the effect keeps the y and z set on it in the scene.
			Vector3 v = go_nouryoku_bakuhatu.transform.localPosition;
			v.x = baichu_x;
			go_nouryoku_bakuhatu.transform.localPosition = v;
			go_nouryoku_bakuhatu.SetActive(true);
		}

		// それ以外の演出の無効化
		if(null != go_skill) {
			go_skill.SetActive(false);
		}
		if(null != go_exp) {
			go_exp.SetActive(false);
		}
		if(null != go_nouryoku_bakuhatu_hco) {
			go_nouryoku_bakuhatu_hco.SetActive(false);
		}
		if(null != go_team_color) {
			go_team_color.SetActive(false);
		}
		if(null != go_exp_hco) {
			go_exp_hco.SetActive(false);
		}
	}

	/// <summary>
	/// 表示演出 スキル
	/// </summary>
	private void DispSkill()  {
		// ドリンク表記を取得
		float baichu_x = 0.0f;
		if(null != go_baichu) {
			baichu_x = go_baichu.transform.localPosition.x;
		}

		// 倍率表示
		DisplayExpTimes et = go_rate.GetComponent<DisplayExpTimes>();
		if (null != et) {
			// Same steps as DispExplosion, using rate_skill and go_skill.
			et.SetRate(rate_skill);
			baichu_x = baichu_x - 40.0f;
		}
		
		// 演出の有効化
		if(null != go_skill) {
			Vector3 v = go_skill.transform.localPosition;
			v.x = baichu_x;
			go_skill.transform.localPosition = v;
			go_skill.SetActive(true);
		}

		// それ以外の演出の無効化
		if(null != go_nouryoku_bakuhatu) {
			go_nouryoku_bakuhatu.SetActive(false);
		}
		if(null != go_exp) {
			go_exp.SetActive(false);
		}
		if(null != go_nouryoku_bakuhatu_hco) {
			go_nouryoku_bakuhatu_hco.SetActive(false);
		}
		if(null != go_team_color) {
			go_team_color.SetActive(false);
		}
		if(null != go_exp_hco) {
			go_exp_hco.SetActive(false);
		}
	}

	/// <summary>
	/// 表示演出 経験値
	/// </summary>
	private void DispExp()  {
		// ドリンク表記を取得
		float baichu_x = 0.0f;
		if(null != go_baichu) {
			baichu_x = go_baichu.transform.localPosition.x;
		}

		// 倍率表示
		DisplayExpTimes et = go_rate.GetComponent<DisplayExpTimes>();
		if (null != et) {
			// Same steps as DispExplosion, using rate_exp and go_exp.
			et.SetRate(rate_exp);
			baichu_x = baichu_x - 40.0f;
		}
		
		// 演出の有効化
		if(null != go_exp) {
			Vector3 v = go_exp.transform.localPosition;
			v.x = baichu_x;
			go_exp.transform.localPosition = v;
			go_exp.SetActive(true);
		}

		// それ以外の演出の無効化
		if(null != go_nouryoku_bakuhatu) {
			go_nouryoku_bakuhatu.SetActive(false);
		}
		if(null != go_skill) {
			go_skill.SetActive(false);
		}
		if(null != go_nouryoku_bakuhatu_hco) {
			go_nouryoku_bakuhatu_hco.SetActive(false);
		}
		if(null != go_team_color) {
			go_team_color.SetActive(false);
		}
		if(null != go_exp_hco) {
			go_exp_hco.SetActive(false);
		}
	}

	/// <summary>
	/// 表示演出 能力爆発 HCO
	/// </summary>
	private void DispExplosionHco()  {

		// ドリンク表記を取得
		float baichu_x = 0.0f;
		if(null != go_baichu) {
			baichu_x = go_baichu.transform.localPosition.x;
		}

		// 倍率表示
		DisplayExpTimes et = go_rate.GetComponent<DisplayExpTimes>();
		if (null != et) {
			et.SetRate(rate_explosion_hco);
			baichu_x = baichu_x - 40.0f;
		}

		// それ以外の演出の無効化
		if(null != go_nouryoku_bakuhatu) {
			go_nouryoku_bakuhatu.SetActive(false);
		}
		if(null != go_skill) {
			go_skill.SetActive(false);
		}
		if(null != go_exp) {
			go_exp.SetActive(false);
		}

		// 演出の有効化
		if(null != go_nouryoku_bakuhatu_hco) {
			Vector3 v = go_nouryoku_bakuhatu_hco.transform.localPosition;
			v.x = baichu_x;
			go_nouryoku_bakuhatu_hco.transform.localPosition = v;
			go_nouryoku_bakuhatu_hco.SetActive(true);
		}

		if(null != go_team_color) {
			go_team_color.SetActive(false);
		}

		if(null != go_exp_hco) {
			go_exp_hco.SetActive(false);
		}
	}

	/// <summary>
	/// 表示演出 チームカラー
	/// </summary>
	private void DispTeamColor()  {
		// ドリンク表記を取得
		float baichu_x = 0.0f;
		if(null != go_baichu) {
			baichu_x = go_baichu.transform.localPosition.x;
		}

		// 倍率表示
		DisplayExpTimes et = go_rate.GetComponent<DisplayExpTimes>();
		if (null != et) {
			// Same steps as DispExplosion, using rate_team_color and go_team_color.
			et.SetRate(rate_team_color);
			baichu_x = baichu_x - 40.0f;
		}
		
		// 演出の有効化
		if(null != go_team_color) {
			Vector3 v = go_team_color.transform.localPosition;
			v.x = baichu_x;
			go_team_color.transform.localPosition = v;
			go_team_color.SetActive(true);
		}

		// それ以外の演出の無効化
		if(null != go_nouryoku_bakuhatu) {
			go_nouryoku_bakuhatu.SetActive(false);
		}
		if(null != go_skill) {
			go_skill.SetActive(false);
		}
		if(null != go_exp) {
			go_exp.SetActive(false);
		}
		if(null != go_nouryoku_bakuhatu_hco) {
			go_nouryoku_bakuhatu_hco.SetActive(false);
		}
		if(null != go_exp_hco) {
			go_exp_hco.SetActive(false);
		}
	}

	/// <summary>
	/// 表示演出 経験値HCO
	/// </summary>
	private void DispExpHco()  {
		// ドリンク表記を取得
		float baichu_x = 0.0f;
		if(null != go_baichu) {
			baichu_x = go_baichu.transform.localPosition.x;
		}

		// 倍率表示
		DisplayExpTimes et = go_rate.GetComponent<DisplayExpTimes>();
		if (null != et) {
			// Same steps as DispExplosion, using rate_exp_hco and go_exp_hco.
			et.SetRate(rate_exp_hco);
			baichu_x = baichu_x - 40.0f;
		}
		
		// 演出の有効化
		if(null != go_exp_hco) {
			Vector3 v = go_exp_hco.transform.localPosition;
			v.x = baichu_x;
			go_exp_hco.transform.localPosition = v;
			go_exp_hco.SetActive(true);
		}

		// それ以外の演出の無効化
		if(null != go_nouryoku_bakuhatu) {
			go_nouryoku_bakuhatu.SetActive(false);
		}
		if(null != go_skill) {
			go_skill.SetActive(false);
		}
		if(null != go_exp) {
			go_exp.SetActive(false);
		}
		if(null != go_nouryoku_bakuhatu_hco) {
			go_nouryoku_bakuhatu_hco.SetActive(false);
		}
		if(null != go_team_color) {
			go_team_color.SetActive(false);
		}
	}
}
