/*
 * Drives a daily-gacha gauge from the scout gauge value in the LdbGacha table. Init stores the
 * table and a gacha id, and Update does nothing until Init has run with an id above zero. After
 * that, each frame shows one ball per full 100 points and fills the bar with the remainder within
 * the current 100. From 800 upward the bar shows "MAX!". During fever time the fever objects blink
 * on and off.
 */
using UnityEngine;
using System;

public class DailyGachaGaugeController : MonoBehaviour
{
	[SerializeField]
	private GameObject fever_root;		//フィーバー関連オブジェクト
	[SerializeField]
	private GameObject fever_sprite;	//フィーバータイム時に表示するスプライト

	[SerializeField]
	private Transform gauge_sprite;							//ゲージ本体
	[SerializeField]
	private UILabel gauge_label;							//ゲージ表示ラベル
	[SerializeField]
	private GameObject[] balls;								//1～8のボール

	private LdbGacha ldb_gacha = null;						//ガチャ情報へのアクセス
	/// <summary>
	/// The gauge value is treated as eight segments of 100 points each.
	/// </summary>
	private const double GAUGE_MAX_VAL = 800.0;				//ゲージの最大値
	private const float gauge_max_length = 216;				//最大ゲージ長
	private int target_gacha_id = -1;

	//指定したガチャIDでゲージを初期化・更新を開始する
	public void Init(int gacha_id) {
		ldb_gacha = LDBManager.Instance.GetTable<LdbGacha>();
		target_gacha_id = gacha_id;
	}

	/*
	 * 更新
	 */
	void Update()
	{
		// Also skips every frame while the daily gacha flag is off.
		if(null == ldb_gacha || !ldb_gacha.DailyGacha.daily_gacha_flag || target_gacha_id <= 0) {
			return;
		}

		// One ball per full 100 points. For example, 345 gives Floor(3.45) = 3, so balls 0 to 2
		// are shown.
		int get_ball_count = Convert.ToInt32(Math.Floor(ldb_gacha.DailyGacha.scout_gauge_value / 100.0));
		//8つのボール表示更新
		for(int i=0; i<balls.Length ; i++) {
			if(i < get_ball_count) {
				balls[i].SetActive(true);			//これまでに取得した数分表示する
			} else {
				balls[i].SetActive(false);
			}
		}

		//ゲージ表示更新
		double percentage = 0.0;
		// -1.0 is the sentinel that SettingGauge reads as MAX.
		if(GAUGE_MAX_VAL <= ldb_gacha.DailyGacha.scout_gauge_value) {
			percentage = -1.0;					//最大値以上なら0～100までの値は見せない
		} else {
			// For 345 the remainder is 45, which SettingGauge draws as 216 * 0.45 = 97.2 wide with
			// the label "45.0%".
			percentage = (ldb_gacha.DailyGacha.scout_gauge_value % 100.0);
		}
		
		SettingGauge((float)percentage);

		if(ldb_gacha.DailyGacha.IsFeverTime(target_gacha_id)) { 
			float realTime = Time.realtimeSinceStartup;
			// True in the second half of each two-second cycle. For example, 3.4 % 2 = 1.4, so the
			// objects are shown, giving a one-second blink.
			bool isTwinkle = realTime % 2f >= 1f;
			fever_root.SetActive(isTwinkle);
		} else {
			fever_root.SetActive(false);
		}
	}

	//ゲージ更新
	//-1でMax!、それ以外でパーセンテージとする
	private void SettingGauge(float gauge_percentage) {
		// Any negative input, not only -1, takes the MAX branch.
		if(0 > gauge_percentage) {
			//最大
			gauge_sprite.gameObject.SetActive(true);
			Vector3 val = gauge_sprite.localScale;
			val.x = gauge_max_length;
			gauge_sprite.localScale = val;
			gauge_label.text = string.Format("MAX!");

		} else {
			//パーセンテージに合わせて更新
			gauge_percentage = Mathf.Clamp(gauge_percentage, 0, 100);
			// An exact multiple of 100, such as 300, leaves a remainder of 0. The bar is then
			// hidden and the label reads "0%".
			if(gauge_percentage <= 0) {
				gauge_sprite.gameObject.SetActive(false);
				gauge_label.text = "0%";
			} else {
				gauge_sprite.gameObject.SetActive(true);
				Vector3 val = gauge_sprite.localScale;
				// The width is written to localScale.x, so the bar grows in proportion up to 216.
				val.x = gauge_max_length * (gauge_percentage / 100);
				gauge_sprite.localScale = val;

				gauge_label.text = string.Format("{0}%", gauge_percentage.ToString("F1"));
			}
		}
	}
}
