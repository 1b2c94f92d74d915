/*
 * Renders one rarity block of the probability popup. It shows a rarity icon, creates one
 * GachaProbPopup03PartsCtrl row per player under go_prob_root, stacked downward, then places the
 * title root below the separator root and the row root below the title root by measured bounds.
 * The lineup overload also gets support clubs and nationalities, either from the daily gacha table
 * or from the enclosing ui_popup_dailygacha_probability, depending on its mode. It then marks each
 * row whose player matches any of them.
 */
using UnityEngine;

/// <summary>
/// ガシャ排出割合表示プレハブ制御02
/// </summary>
public class GachaProbPopup02PartsCtrl : MonoBehaviour
{
	/// <summary>
	/// Its sprite name is "icon_rarelity_L_" followed by the rarity number, e.g. rarity 4 gives
	/// "icon_rarelity_L_4".
	/// </summary>
	[SerializeField] public UISprite sp_title_rarity;
	[SerializeField] public GameObject go_up_sepalator_root;
	[SerializeField] public GameObject go_title_root;
	[SerializeField] public GameObject go_prob_root;

	/// <summary>
	/// Instantiated once per player; its GachaProbPopup03PartsCtrl component is initialized only if
	/// present.
	/// </summary>
	[SerializeField] public GameObject prefab_prob;

	/// <summary>
	/// The title goes 20 units below the separator's bottom, and the rows 15 units below the
	/// title's bottom. For example, a separator at y 0 with height 10 puts the title at -30; a
	/// title height of 40 then puts the rows at -85.
	/// </summary>
	public void Init(int rarity, LdbGacha.PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY[] player_probs, LdbGacha.Gacha gacha_data)
	{
		//レアリティのタイトル適応
		sp_title_rarity.spriteName = "icon_rarelity_L_" + rarity;

		//選手ごとの排出割合設定
		SetPlayerProbability(player_probs, gacha_data);

		//　P.Prefab_UpSepalator::Up_Sepalator_Rootの終了位置から、Prefab_Titleの位置を置く計算
		Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_up_sepalator_root.transform.parent, go_up_sepalator_root.transform);
		float y;	//0:上部の仕切りの位置
		y = go_up_sepalator_root.transform.localPosition.y;
		y = y - (pos_rare_area_bounds.size.y + 20.0f);
		go_title_root.transform.localPosition = new Vector3(go_title_root.transform.localPosition.x, y, go_title_root.transform.localPosition.z);

		//　P.Prefab_Title::Title_Rootの終了位置から、Prefab_ProbTableの位置を置く計算
		pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_title_root.transform.parent, go_title_root.transform);
		y = go_title_root.transform.localPosition.y;
		y = y - (pos_rare_area_bounds.size.y + 15.0f);
		go_prob_root.transform.localPosition = new Vector3(go_prob_root.transform.localPosition.x, y, go_prob_root.transform.localPosition.z);
	}
	/// <summary>
	/// Same layout as the regular Init; the rows get daily lineup data.
	/// </summary>
	public void Init(int rarity, LdbGacha.DAILY_PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY[] player_probs, LdbGacha.DAILY_GACHA gacha_data)
	{
		//レアリティのタイトル適応
		sp_title_rarity.spriteName = "icon_rarelity_L_" + rarity;

		//選手ごとの排出割合設定
		SetPlayerProbability(player_probs, gacha_data);

		//　P.Prefab_UpSepalator::Up_Sepalator_Rootの終了位置から、Prefab_Titleの位置を置く計算
		Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_up_sepalator_root.transform.parent, go_up_sepalator_root.transform);
		float y;	//0:上部の仕切りの位置
		y = go_up_sepalator_root.transform.localPosition.y;
		y = y - (pos_rare_area_bounds.size.y + 20.0f);
		go_title_root.transform.localPosition = new Vector3(go_title_root.transform.localPosition.x, y, go_title_root.transform.localPosition.z);

		//　P.Prefab_Title::Title_Rootの終了位置から、Prefab_ProbTableの位置を置く計算
		pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_title_root.transform.parent, go_title_root.transform);
		y = go_title_root.transform.localPosition.y;
		y = y - (pos_rare_area_bounds.size.y + 15.0f);
		go_prob_root.transform.localPosition = new Vector3(go_prob_root.transform.localPosition.x, y, go_prob_root.transform.localPosition.z);
	}

	/// <summary>
	/// Same layout; gacha_id is passed on for the support club and nationality lookup.
	/// </summary>
	public void Init(int rarity, LdbGacha.DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.PLAYER_PROBABILITY[] player_probs, LdbGacha.DAILY_GACHA gacha_data, int gacha_id)
	{
		//レアリティのタイトル適応
		sp_title_rarity.spriteName = "icon_rarelity_L_" + rarity;

		//選手ごとの排出割合設定
		SetPlayerProbability(player_probs, gacha_data, gacha_id);

		//　P.Prefab_UpSepalator::Up_Sepalator_Rootの終了位置から、Prefab_Titleの位置を置く計算
		Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_up_sepalator_root.transform.parent, go_up_sepalator_root.transform);
		float y;	//0:上部の仕切りの位置
		y = go_up_sepalator_root.transform.localPosition.y;
		y = y - (pos_rare_area_bounds.size.y + 20.0f);
		go_title_root.transform.localPosition = new Vector3(go_title_root.transform.localPosition.x, y, go_title_root.transform.localPosition.z);

		//　P.Prefab_Title::Title_Rootの終了位置から、Prefab_ProbTableの位置を置く計算
		pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_title_root.transform.parent, go_title_root.transform);
		y = go_title_root.transform.localPosition.y;
		y = y - (pos_rare_area_bounds.size.y + 15.0f);
		go_prob_root.transform.localPosition = new Vector3(go_prob_root.transform.localPosition.x, y, go_prob_root.transform.localPosition.z);
	}

	/// <summary>
	/// 選手ごとの排出割合生成
	/// </summary>
	/// <param name="prob_data">排出割合</param>
	private void SetPlayerProbability(LdbGacha.PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY[] player_probs, LdbGacha.Gacha gacha_data)
	{
		// Rows are stacked from y 0 downward by each row's measured height plus 5; e.g. rows 30
		// high sit at 0, -35 and -70.
		float prob_table_height = 0.0f;
		for(int i = 0; i < player_probs.Length; ++i)
		{
			GameObject work = NGUITools.AddChild(go_prob_root, prefab_prob);

			if(null != work)
			{
				//ニューフラグの取得
				bool new_flg = false;
				// The row is marked new only when player_new_flag is exactly 1.
				new_flg = 1 == player_probs[i].player_new_flag ? true : false;

				//配置座標を決定
				work.transform.localPosition = new Vector3(work.transform.localPosition.x, prob_table_height, work.transform.localPosition.z);
				//Prefabの初期化
				GachaProbPopup03PartsCtrl prefab_action = work.GetComponent<GachaProbPopup03PartsCtrl>();
				if(null != prefab_action)
				{
					prefab_action.Init(player_probs[i].player_name, player_probs[i].probability, new_flg);
				}

				//生成したUIが占める縦幅を算出
				Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(work.transform.parent, work.transform);
				prob_table_height -= (pos_rare_area_bounds.size.y + 5.0f);
			}
		}
	}
	/// <summary>
	/// Same row stacking; the rows use lineup index and display name, and the new flag stays false.
	/// </summary>
	private void SetPlayerProbability(LdbGacha.DAILY_PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY[] player_probs, LdbGacha.DAILY_GACHA gacha_data)
	{
		float prob_table_height = 0.0f;
		for(int i = 0; i < player_probs.Length; ++i)
		{
			GameObject work = NGUITools.AddChild(go_prob_root, prefab_prob);

			if(null != work)
			{
				//ニューフラグの取得
				bool new_flg = false;

				//配置座標を決定
				work.transform.localPosition = new Vector3(work.transform.localPosition.x, prob_table_height, work.transform.localPosition.z);
				//Prefabの初期化
				GachaProbPopup03PartsCtrl prefab_action = work.GetComponent<GachaProbPopup03PartsCtrl>();
				if(null != prefab_action)
				{
					// This Init overload takes daily_lineup_index in addition to the name and
					// probability.
					prefab_action.Init(player_probs[i].daily_lineup_index, player_probs[i].daily_lineup_disp_name, player_probs[i].probability, new_flg);
				}

				//生成したUIが占める縦幅を算出
				Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(work.transform.parent, work.transform);
				prob_table_height -= (pos_rare_area_bounds.size.y + 5.0f);
			}
		}
	}

	private void SetPlayerProbability(LdbGacha.DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.PLAYER_PROBABILITY[] player_probs,
		LdbGacha.DAILY_GACHA gacha_data, int gacha_id)
	{
		// Finds the enclosing popup component, searching this object and its parents; its mode
		// decides where the support settings come from.
		var parent = gameObject.transform.GetComponentInParent<ui_popup_dailygacha_probability>();

		// 関連する変数を定義
		string[] settings_club    = new string[3];
		// Both arrays have exactly three slots. In a mode other than LineupProb or Current they
		// stay as null strings and zeros.
		int[]    settings_national = new int[3];

		// 編成中データからサポートでひいたボーナス情報を取得
		switch (parent.mode)
		{
			case ui_popup_dailygacha_probability.Mode.LineupProb:
				// LineupProb reads the support settings of gacha_id from the daily gacha table;
				// support_clubs and support_nationalities need at least three entries.
				LdbGacha        l_i_gacha_table = LDBManager.Instance.GetTable<LdbGacha>();
				LdbGacha.DAILY_GACHA.INFO info  = l_i_gacha_table.DailyGacha.GetInfo(gacha_id);

				// 引いたサポートクラブを取得
				for (int i = 0; i < settings_club.Length; i++)
				{
					// Club ids are mapped to names through SkillData.clubTable, because the match
					// below compares team names.
					settings_club[i] = SkillData.clubTable[info.support_clubs[i].id];
				}

				// 引いたサポート国籍を取得
				for (int i = 0; i < settings_national.Length; i++)
				{
					settings_national[i] = info.support_nationalities[i].id;
				}

				break;
			case ui_popup_dailygacha_probability.Mode.Current:
				// 引いたサポートクラブを取得
				for (int i = 0; i < settings_club.Length; i++)
				{
					// Current mode takes the three club ids and nationalities from the popup's
					// temp_club and temp_national instead.
					settings_club[i] = SkillData.clubTable[parent.temp_club[i]];
				}

				// 引いたサポート国籍を取得
				for (int i = 0; i < settings_national.Length; i++)
				{
					settings_national[i] = parent.temp_national[i];
				}

				break;
			default:
				break;
		}


		// 座標制御を定義
		float prob_table_height = 0.0f;

		// Rows are stacked the same way as in the other overloads.
		for (int i = 0; i < player_probs.Length; ++i)
		{
			GameObject work = NGUITools.AddChild(go_prob_root, prefab_prob);

			if (null != work)
			{
				//ニューフラグの取得
				bool new_flg = false;

				//配置座標を決定
				work.transform.localPosition = new Vector3(work.transform.localPosition.x, prob_table_height, work.transform.localPosition.z);
				//Prefabの初期化
				GachaProbPopup03PartsCtrl prefab_action = work.GetComponent<GachaProbPopup03PartsCtrl>();
				if (null != prefab_action)
				{
					//サポートボーナスの配置か調べる
					bool isBonus = IsPlayerBelongedToDailySelect(settings_club, settings_national, player_probs[i].player_master_id);

					//配置する
					prefab_action.Init(
						player_probs[i].daily_lineup_disp_name, 
						player_probs[i].probability, new_flg, isBonus
						);
				}

				//生成したUIが占める縦幅を算出
				Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(work.transform.parent, work.transform);
				prob_table_height -= (pos_rare_area_bounds.size.y + 5.0f);
			}
		}
	}

	/// <summary>
	/// 渡された選手がサポートで引いたクラブ・国籍に含まれているか調べる
	/// </summary>
	/// <param name="settings_club">Settings_club.</param>
	/// <param name="settings_national">Settings_national.</param>
	/// <param name="masterId">Master identifier.</param>
	private bool IsPlayerBelongedToDailySelect(string[] settings_club, int[] settings_national, int masterId)
	{
		// 渡されたみすた〜選手を取得する
		PlayerMasterAsset player = PlayerMasterManager.Instance.Get(masterId);

		// クラブが一致したらtrue
		for (int i = 0; i < settings_club.Length; i++)
		{
			// Returns true on the first club whose name equals the player's
			// former_position_team_name.
			if (player.former_position_team_name == settings_club[i])
			{
				return true;
			}
		}
		// 国籍が一致したらtrue
		for (int i = 0; i < settings_national.Length; i++)
		{
			// With no club match, any one of the three nationality ids equal to the player's
			// nationality is enough.
			if (player.nationality == settings_national[i])
			{
				return true;
			}
		}

		// False only when neither a club name nor a nationality id matched.
		return false;
	}
}
