/*
 * Builds one section of a gacha probability popup with NGUI widgets: a title label with arrow
 * sprites, a grid of per-rarity rate items under go_rare_prob_root, and one
 * GachaProbPopup02PartsCtrl block for each run of equal player_rarity under go_player_prob_root.
 * One Init overload takes regular gacha data; the other takes daily gacha data, where type 0 reads
 * the single probability entry and type 1 reads lineup_probability[prob_index]. Each Init fills
 * the title and creates all children first, because the vertical stacking that follows measures
 * each root's widget bounds. Each root's top is placed at the previous root's y minus its measured
 * height plus a fixed gap.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ガシャ排出割合表示プレハブ制御01
/// </summary>
public class GachaProbPopup01PartsCtrl : MonoBehaviour
{
	/// <summary>
	/// The title area; its local y minus its measured height (plus a gap when the label is visible)
	/// gives the top of the rarity grid.
	/// </summary>
	[SerializeField] public GameObject go_title_root;
	/// <summary>
	/// Parent of the rarity items; SetRareProb reads a UIGrid from this object to arrange the items
	/// and compute the grid size.
	/// </summary>
	[SerializeField] public GameObject go_rare_prob_root;
	/// <summary>
	/// Parent of the per-rarity player blocks, placed below the rarity grid once all blocks exist.
	/// </summary>
	[SerializeField] public GameObject go_player_prob_root;
	/// <summary>
	/// Moved below the player blocks only by the regular Init when requested and the gacha type is
	/// not NORMAL; otherwise deactivated.
	/// </summary>
	[SerializeField] public GameObject go_lower_separator;
	[SerializeField] public UILabel label_title;
	
	/// <summary>
	/// Arrow sprites placed 30 units outside the title label's left and right edges, and hidden
	/// whenever the title is hidden.
	/// </summary>
	[SerializeField] public Transform sp_srrowL;
	[SerializeField] public Transform sp_srrowR;

	/// <summary>
	/// Instantiated once per rarity entry; its Probability_Table component is initialized only if
	/// present.
	/// </summary>
	[SerializeField] public GameObject prefab_rare_prob;
	/// <summary>
	/// Instantiated once per rarity group; its GachaProbPopup02PartsCtrl component is initialized
	/// only if present.
	/// </summary>
	[SerializeField] public GameObject prefab_player_prob;

	/// <summary>
	/// Lays out entry prob_index of prob_detail.probabilities, so prob_index must be a valid index
	/// there; total_prob_count only affects PANEL titles.
	/// </summary>
	public void Init(int prob_index, LdbGacha.Gacha gacha_data, LdbGacha.PROBABILITY_DETAIL prob_detail, bool set_lower_separator, int total_prob_count)
	{
		//タイトル付け
		SetTitle(prob_index, prob_detail, total_prob_count);

		//レアリティ別の排出割合設定
		Vector2 RARE_PROB_ROOT_SIZE = SetRareProb(prob_detail.probabilities[prob_index].rarity_probabilities);

		//選手ごとの排出割合設定
		SetPlayerProb(prob_detail.probabilities[prob_index].player_probabilities, gacha_data);

		//前パネル（header）の終了位置から、レアリティ別の排出割合を常中央に置く計算
		Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_title_root.transform.parent, go_title_root.transform);
		// y moves downward: each step starts from a root's local y and subtracts that root's
		// measured height plus a gap.
		float y;	//0:上部の仕切りの値
		y = go_title_root.transform.localPosition.y;
		// The 25-unit gap is added only when SetTitle left the label active; e.g. title root at 0
		// with bounds height 60 and a visible label gives y = -85.
		y = y - (pos_rare_area_bounds.size.y + (label_title.gameObject.activeSelf == false ? 0.0f : 25.0f));

		// Centers the grid horizontally against the fixed 640 value, less 10; e.g. a grid width of
		// 400 gives (640 - 400) / 2 - 10 = 110. The offset is added to the root's current x
		// instead of replacing it.
		float SET_POS_X = (640 - RARE_PROB_ROOT_SIZE.x) / 2.0f - 10;
		go_rare_prob_root.transform.localPosition = new Vector3(go_rare_prob_root.transform.localPosition.x + SET_POS_X, y, go_rare_prob_root.transform.localPosition.z);

		//選手ごとの排出割合設定
		y = go_rare_prob_root.transform.localPosition.y;
		// Player blocks start below the rarity grid, moved down by its computed height once for up
		// to three rarity entries and twice for four or more; e.g. height 80 with five entries
		// moves down 160.
		y = y - (RARE_PROB_ROOT_SIZE.y * (prob_detail.probabilities[prob_index].rarity_probabilities.Length <= 3 ? 1 : 2));
		go_player_prob_root.transform.localPosition = new Vector3(go_player_prob_root.transform.localPosition.x, y, go_player_prob_root.transform.localPosition.z);
		// Measured after SetPlayerProb has created every block, so the bounds span all of them.
		pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_player_prob_root.transform.parent, go_player_prob_root.transform);

		//P.Player_Probability表示位置プラス余白 + 下部の仕切りの復活
		y = go_player_prob_root.transform.localPosition.y;
		// A 15-unit gap below the player blocks gives the separator's y.
		y = y - (pos_rare_area_bounds.size.y + 15.0f);
		// The separator is repositioned only when the caller asks for it and the gacha is not
		// NORMAL; every other case deactivates it.
		if(set_lower_separator == true && prob_detail.gacha_type != LdbGacha.PROBABILITY_GACHA_TYPE.NORMAL)
		{
			go_lower_separator.transform.localPosition = new Vector3(go_lower_separator.transform.localPosition.x, y, go_lower_separator.transform.localPosition.z);
		}
		else
		{
			go_lower_separator.SetActive(false);
		}
	}

	/// <summary>
	/// For type 0, the null check on prob_detail.probability ends the method after SetTitle has
	/// already hidden the title, so nothing is created or laid out. For type 1, the player blocks
	/// also receive daily_gacha_id. For any other type, nothing is created and RARE_PROB_ROOT_SIZE
	/// stays zero, so SET_POS_X is (640 - 0) / 2 - 10 = 310.
	/// </summary>
	public void Init(int prob_index, LdbGacha.DAILY_GACHA gacha_data, LdbGacha.DAILY_PROBABILITY_DETAIL prob_detail, bool set_lower_separator, int total_prob_count, int type)
	{
		//タイトル付け
		SetTitle(prob_index, prob_detail, total_prob_count, type);

		//レアリティ別の排出割合設定
		Vector2 RARE_PROB_ROOT_SIZE = Vector2.zero;
		if(type == 0)
		{
			if(prob_detail.probability == null)
			{
				return;
			}
			RARE_PROB_ROOT_SIZE = SetRareProb(prob_detail.probability.rarity_probabilities);
			SetPlayerProb(prob_detail.probability.player_probabilities, gacha_data);
		}
		if(type == 1)
		{
			// Lineup entries use their own RARITY_PROBABILITY and PLAYER_PROBABILITY types, so the
			// lineup overloads of SetRareProb and SetPlayerProb are chosen here.
			RARE_PROB_ROOT_SIZE = SetRareProb(prob_detail.lineup_probability[prob_index].rarity_probabilities);
			SetPlayerProb(prob_detail.lineup_probability[prob_index].player_probabilities, gacha_data, prob_detail.daily_gacha_id);
		}

		//前パネル（header）の終了位置から、レアリティ別の排出割合を常中央に置く計算
		Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_title_root.transform.parent, go_title_root.transform);
		float y;	//0:上部の仕切りの値
		y = go_title_root.transform.localPosition.y;
		y = y - (pos_rare_area_bounds.size.y + (label_title.gameObject.activeSelf == false ? 0.0f : 25.0f));

		float SET_POS_X = (640 - RARE_PROB_ROOT_SIZE.x) / 2.0f - 10;
		go_rare_prob_root.transform.localPosition = new Vector3(go_rare_prob_root.transform.localPosition.x + SET_POS_X, y, go_rare_prob_root.transform.localPosition.z);

		//レアリティ別の排出割合を全部折り畳んだ際の座標を計算
		y = go_rare_prob_root.transform.localPosition.y;
		// Uses the same one-or-two-heights rule as the regular Init, reading whichever array the
		// type branch above used.
		if(type == 0)
		{
			y = y - (RARE_PROB_ROOT_SIZE.y * (prob_detail.probability.rarity_probabilities.Length <= 3 ? 1 : 2));
		}
		if(type == 1)
		{
			y = y - (RARE_PROB_ROOT_SIZE.y * (prob_detail.lineup_probability[prob_index].rarity_probabilities.Length <= 3 ? 1 : 2));
		}
		go_player_prob_root.transform.localPosition = new Vector3(go_player_prob_root.transform.localPosition.x, y, go_player_prob_root.transform.localPosition.z);
		pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(go_player_prob_root.transform.parent, go_player_prob_root.transform);

		//P.Player_Probability表示位置プラス余白 + 下部の仕切りの復活
		y = go_player_prob_root.transform.localPosition.y;
		y = y - (pos_rare_area_bounds.size.y + 15.0f);
		// Daily layouts always hide the separator, whatever set_lower_separator says.
		go_lower_separator.SetActive(false);
	}

	/// <summary>
	/// タイトル付け
	/// </summary>
	/// <param name="prob_index">Prob_index.</param>
	/// <param name="prob_detail">Prob_detail.</param>
	private void SetTitle(int prob_index, LdbGacha.PROBABILITY_DETAIL prob_detail, int total_prob_count)
	{
		//プロパビリティのガシャタイプを取得し、タイトルに表記
		switch(prob_detail.gacha_type)
		{
			// NORMAL shows no title; the hidden label also hides the arrows below and removes the
			// 25-unit gap in Init.
			case LdbGacha.PROBABILITY_GACHA_TYPE.NORMAL:
				label_title.gameObject.SetActive(false);
				break;
			case LdbGacha.PROBABILITY_GACHA_TYPE.STEPUP:
				// The step number comes from prob_detail.stepup_count, not from prob_index.
				label_title.text = string.Format("ステップ{0}提供割合", prob_detail.stepup_count);
				break;
			case LdbGacha.PROBABILITY_GACHA_TYPE.BOX:
				// The round shown is one-based; prob_index 0 is shown as round 1.
				label_title.text = string.Format("{0}回目提供割合", (prob_index + 1).ToString());
				break;
			case LdbGacha.PROBABILITY_GACHA_TYPE.RARE:
			{
				// A range such as 3～5 is shown only when round_count_end is positive and differs
				// from round_count; 3 with 0, or 3 with 3, shows the single round 3.
				int lower = prob_detail.probabilities[prob_index].round_count;
				int upper = prob_detail.probabilities[prob_index].round_count_end;
				string display_round = lower != upper && upper > 0 ? string.Format("{0}～{1}回目", lower.ToString(), upper.ToString()) : string.Format("{0}回目", lower);
				// The guaranteed rarity is the player_rarity of the last player entry, so
				// player_probabilities must not be empty. A value of 4 or more adds the ★ wording;
				// e.g. 5 gives "…・★5以上確定…", while 3 gives the plain title.
				int player_rare_guarantee = prob_detail.probabilities[prob_index].player_probabilities[prob_detail.probabilities[prob_index].player_probabilities.Length-1].player_rarity;
				if(4 <= player_rare_guarantee)
				{
					label_title.text = string.Format("{0}・★{1}以上確定提供割合", display_round, player_rare_guarantee.ToString());
				}
				else
				{
					label_title.text = string.Format("{0}提供割合", display_round);
				}
				break;
			}
			// Builds the same round range and guaranteed-rarity title as RARE.
			case LdbGacha.PROBABILITY_GACHA_TYPE.STEPUP_AND_RARE:
			{
				int lower = prob_detail.probabilities[prob_index].round_count;
				int upper = prob_detail.probabilities[prob_index].round_count_end;
				string display_round = lower != upper && upper > 0 ? string.Format("{0}～{1}回目", lower.ToString(), upper.ToString()) : string.Format("{0}回目", lower);
				int player_rare_guarantee = prob_detail.probabilities[prob_index].player_probabilities[prob_detail.probabilities[prob_index].player_probabilities.Length-1].player_rarity;
				if(4 <= player_rare_guarantee)
				{
					label_title.text = string.Format("{0}・★{1}以上確定提供割合", display_round, player_rare_guarantee.ToString());
				}
				else
				{
					label_title.text = string.Format("{0}提供割合", display_round);
				}
				break;
			}
			case LdbGacha.PROBABILITY_GACHA_TYPE.PANEL:
				// PANEL gets a round title only when the detail has more than one probability
				// entry; a single entry hides the title.
				if(1 < total_prob_count)
				{
					int lower = prob_detail.probabilities[prob_index].round_count;
					int upper = prob_detail.probabilities[prob_index].round_count_end;
					string display_round = lower != upper && upper > 0 ? string.Format("{0}～{1}回目", lower.ToString(), upper.ToString()) : string.Format("{0}回目", lower);
					int player_rare_guarantee = prob_detail.probabilities[prob_index].player_probabilities[prob_detail.probabilities[prob_index].player_probabilities.Length-1].player_rarity;
					if(4 <= player_rare_guarantee)
					{
						label_title.text = string.Format("{0}・★{1}以上確定提供割合", display_round, player_rare_guarantee.ToString());
					}
					else
					{
						label_title.text = string.Format("{0}提供割合", display_round);
					}
				}
				else
				{
					label_title.gameObject.SetActive(false);
				}
				break;
			// Any other gacha type hides the title.
			default:
				label_title.gameObject.SetActive(false);
				break;
		}

		//タイトルの装飾設定
		if(label_title.gameObject.activeSelf == false)
		{
			// Without a visible title, both arrows are hidden.
			sp_srrowL.gameObject.SetActive(false);
			sp_srrowR.gameObject.SetActive(false);
		}
		else
		{
			//左画像
			label_title.pivot = UIWidget.Pivot.Left;
			float text_left_pos = label_title.transform.localPosition.x - 30;
			sp_srrowL.localPosition = new Vector3(text_left_pos, sp_srrowL.localPosition.y, sp_srrowL.localPosition.z);

			//右画像
			label_title.pivot = UIWidget.Pivot.Right;
			float text_right_pos = label_title.transform.localPosition.x + 30;
			sp_srrowR.localPosition = new Vector3(text_right_pos, sp_srrowR.localPosition.y, sp_srrowR.localPosition.z);

			// Restores the center pivot after both arrows are placed.
			label_title.pivot = UIWidget.Pivot.Center;
		}
	}

	/// <summary>
	/// タイトル付け
	/// </summary>
	/// <param name="prob_index">Prob_index.</param>
	/// <param name="prob_detail">Prob_detail.</param>
	private void SetTitle(int prob_index, LdbGacha.DAILY_PROBABILITY_DETAIL prob_detail, int total_prob_count, int type)
	{
	// Type 0 hides the title; any other type reads lineup_probability[prob_index] for the text.
	if(type == 0)
	{
		label_title.gameObject.SetActive(false);
	}
	else
	{
		// NGUI color markup wraps the two-line text in white, with lineup_id_text filled in.
		string label = string.Format("[FFFFFF]{0}のセレクト選手\nラインナップ割合[-]", prob_detail.lineup_probability[prob_index].lineup_id_text);
		label_title.text = label;
		// The scale is multiplied, not set, so each call enlarges the label by another 25%.
		label_title.transform.localScale *= 1.25f;
	}

		//タイトルの装飾設定
		sp_srrowL.gameObject.SetActive(false);
		sp_srrowR.gameObject.SetActive(false);
	}

	/// <summary>
	/// レアリティ別の排出割合のUIアイテムをprob_dataの要素数分だけ生成
	/// </summary>
	/// <param name="rare_probs">Rare_probs.</param>
	private Vector2 SetRareProb(LdbGacha.PROBABILITY_DETAIL.PROBABILITY.RARITY_PROBABILITY[] rare_probs)
	{
		//指定した数のUIを生成
		for(int i = 0; i < rare_probs.Length; i++)
		{
			// One item is added under the grid root for each entry, in array order.
			GameObject work = NGUITools.AddChild(go_rare_prob_root, prefab_rare_prob);

			if(null != work)
			{
				Probability_Table probability_table = work.GetComponent<Probability_Table>();

				if(null != probability_table)
				{
					// The last entry passes false as the final argument and every other entry
					// passes true.
					if(i == rare_probs.Length - 1)
					{
						probability_table.Init(rare_probs[i].probability, rare_probs[i].rarity, false, false);
					}
					else
					{
						probability_table.Init(rare_probs[i].probability, rare_probs[i].rarity, false, true);
					}
				}
			}
		}

		//生成UIにたいしてリポジション
		UIGrid grid = go_rare_prob_root.GetComponent<UIGrid>();
		// Arranges the new children into grid cells before the size is returned.
		grid.Reposition();

		//パネルが占める全体のサイズを計算
		Vector2 pos = new Vector2(
			rare_probs.Length / grid.maxPerLine != 0 ? grid.maxPerLine * grid.cellWidth : rare_probs.Length * grid.cellWidth,
			rare_probs.Length % grid.maxPerLine != 0 ? ((rare_probs.Length / grid.maxPerLine) + 1) * grid.cellHeight : rare_probs.Length / grid.maxPerLine * grid.cellHeight
		);

		// Width is a full row (maxPerLine × cellWidth) once there is at least one full row, and
		// count × cellWidth otherwise; height is the row count rounded up × cellHeight. With
		// maxPerLine 3 and cells of 200×80, five entries give 600×160, two give 400×80 and none
		// give 0×0. maxPerLine must be non-zero because the size uses integer division.
		return pos;
	}

	/// <summary>
	/// レアリティ別の排出割合のUIアイテムをprob_dataの要素数分だけ生成
	/// </summary>
	/// <param name="rare_probs">Rare_probs.</param>
	private Vector2 SetRareProb(LdbGacha.DAILY_PROBABILITY_DETAIL.PROBABILITY.RARITY_PROBABILITY[] rare_probs)
	{
		//指定した数のUIを生成
		int count = 0;
		for(int i = 0; i < rare_probs.Length; i++)
		{
			// Entries with zero probability get no item and are not counted.
			if(rare_probs[i].probability == 0)
			{
				continue;
			}
			// count, not the array length, feeds the size below, so skipped entries take no grid
			// space.
			count++;
			GameObject work = NGUITools.AddChild(go_rare_prob_root, prefab_rare_prob);

			if(null != work)
			{
				Probability_Table probability_table = work.GetComponent<Probability_Table>();

				if(null != probability_table)
				{
					// The last-entry test uses the array index, not the count of items created.
					if(i == rare_probs.Length - 1)
					{
						probability_table.Init(rare_probs[i].probability, rare_probs[i].rarity, false, false);
					}
					else
					{
						probability_table.Init(rare_probs[i].probability, rare_probs[i].rarity, false, true);
					}
				}
			}
		}

		//生成UIにたいしてリポジション
		UIGrid grid = go_rare_prob_root.GetComponent<UIGrid>();
		grid.Reposition();

		//パネルが占める全体のサイズを計算
		Vector2 pos = new Vector2(
			count / grid.maxPerLine != 0 ? grid.maxPerLine * grid.cellWidth : count * grid.cellWidth,
			count % grid.maxPerLine != 0 ? ((count / grid.maxPerLine) + 1) * grid.cellHeight : count / grid.maxPerLine * grid.cellHeight
		);

		return pos;
	}
	/// <summary>
	/// レアリティ別の排出割合のUIアイテムをprob_dataの要素数分だけ生成
	/// </summary>
	/// <param name="rare_probs">Rare_probs.</param>
	private Vector2 SetRareProb(LdbGacha.DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.RARITY_PROBABILITY[] rare_probs)
	{
		//指定した数のUIを生成
		for(int i = 0; i < rare_probs.Length; i++)
		{
			// Same as the regular overload: every entry gets an item, including zero
			// probabilities.
			GameObject work = NGUITools.AddChild(go_rare_prob_root, prefab_rare_prob);

			if(null != work)
			{
				Probability_Table probability_table = work.GetComponent<Probability_Table>();

				if(null != probability_table)
				{
					if(i == rare_probs.Length - 1)
					{
						probability_table.Init(rare_probs[i].probability, rare_probs[i].rarity, false, false);
					}
					else
					{
						probability_table.Init(rare_probs[i].probability, rare_probs[i].rarity, false, true);
					}
				}
			}
		}

		//生成UIにたいしてリポジション
		UIGrid grid = go_rare_prob_root.GetComponent<UIGrid>();
		grid.Reposition();

		//パネルが占める全体のサイズを計算
		Vector2 pos = new Vector2(
			rare_probs.Length / grid.maxPerLine != 0 ? grid.maxPerLine * grid.cellWidth : rare_probs.Length * grid.cellWidth,
			rare_probs.Length % grid.maxPerLine != 0 ? ((rare_probs.Length / grid.maxPerLine) + 1) * grid.cellHeight : rare_probs.Length / grid.maxPerLine * grid.cellHeight
		);

		return pos;
	}

	/// <summary>
	/// 提供選手に対する排出割合のUIアイテムを生成
	/// </summary>
	/// <param name="player_probs">Player_probs.</param>
	private void SetPlayerProb(LdbGacha.PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY[] player_probs, LdbGacha.Gacha gacha_data)
	{
		// Groups consecutive entries with the same player_rarity into one block, so the array is
		// expected to be ordered by rarity; a rarity that appears in two separate runs produces
		// two blocks. For example, rarities 5, 5, 4, 3 give blocks {5,5} at y 0, {4} below it,
		// then {3}.
		float prob_table_height = 0.0f;
		int now_rarity = -1;
		List<LdbGacha.PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY> same_rarity_players = new List<LdbGacha.PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY>();
		for(int i = 0; i < player_probs.Length; ++i)
		{
			//初回実行時はレアリティの類をスタート地点として格納する
			if(i == 0)
			{
				// The first element seeds the current rarity, so the first iteration never flushes
				// an empty group.
				now_rarity = player_probs[i].player_rarity;
			}

			//類が変わるタイミングでUIを生成する
			if(now_rarity != player_probs[i].player_rarity)
			{
				// When the rarity changes, the finished group is flushed, and the returned y
				// becomes the next block's top.
				prob_table_height = setPlayerProb(now_rarity, same_rarity_players, prob_table_height, gacha_data);
				now_rarity = player_probs[i].player_rarity;
				// setPlayerProb copies the group with ToArray, so the list can be cleared and
				// reused for the next rarity.
				same_rarity_players.Clear();
			}
			same_rarity_players.Add(player_probs[i]);

			//配列の最後に到達したときに、前回の生成タイミングからこの時点までの類の物を生成することで最後にUIが生成されない事を防止
			if(i == player_probs.Length-1)
			{
				// The last group has no following rarity change, so it is flushed here; an empty
				// array creates no blocks.
				setPlayerProb(now_rarity, same_rarity_players, prob_table_height, gacha_data);
			}
		}
	}

	/// <summary>
	///  提供選手に対する排出割合のUIアイテムを生成
	/// </summary>
	/// <param name="player_rarity_probs">Player_rarity_probs.</param>
	private float setPlayerProb(int rarity, List<LdbGacha.PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY> player_rarity_probs, float pos_y, LdbGacha.Gacha gacha_data)
	{
		// Places one block at pos_y and returns pos_y minus the block's measured height and a
		// 20-unit gap. If AddChild gives null, pos_y comes back unchanged.
		float result_pos_y = pos_y;

		GameObject work = NGUITools.AddChild(go_player_prob_root, prefab_player_prob);

		if(null != work)
		{
			//配置座標を決定
			work.transform.localPosition = new Vector3(work.transform.localPosition.x, pos_y, work.transform.localPosition.z);
			//Prefabの初期化
			GachaProbPopup02PartsCtrl prefab_action = work.GetComponent<GachaProbPopup02PartsCtrl>();
			if(null != prefab_action)
			{
				prefab_action.Init(rarity, player_rarity_probs.ToArray(), gacha_data);
			}

			//生成したUIが占める縦幅を算出
			Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(work.transform.parent, work.transform);
			result_pos_y -= (pos_rare_area_bounds.size.y + 20.0f);
		}
		return result_pos_y;
	}



	/// <summary>
	/// 提供選手に対する排出割合のUIアイテムを生成
	/// </summary>
	/// <param name="player_probs">Player_probs.</param>
	private void SetPlayerProb(LdbGacha.DAILY_PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY[] player_probs, LdbGacha.DAILY_GACHA gacha_data)
	{
		// Uses the same grouping by consecutive rarity as the regular overload, with daily
		// entries.
		float prob_table_height = 0.0f;
		int now_rarity = -1;
		List<LdbGacha.DAILY_PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY> same_rarity_players = new List<LdbGacha.DAILY_PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY>();
		for(int i = 0; i < player_probs.Length; ++i)
		{
			//初回実行時はレアリティの類をスタート地点として格納する
			if(i == 0)
			{
				now_rarity = player_probs[i].player_rarity;
			}

			//類が変わるタイミングでUIを生成する
			if(now_rarity != player_probs[i].player_rarity)
			{
				prob_table_height = setPlayerProb(now_rarity, same_rarity_players, prob_table_height, gacha_data);
				now_rarity = player_probs[i].player_rarity;
				same_rarity_players.Clear();
			}
			same_rarity_players.Add(player_probs[i]);

			//配列の最後に到達したときに、前回の生成タイミングからこの時点までの類の物を生成することで最後にUIが生成されない事を防止
			if(i == player_probs.Length-1)
			{
				setPlayerProb(now_rarity, same_rarity_players, prob_table_height, gacha_data);
			}
		}
	}

	/// <summary>
	///  提供選手に対する排出割合のUIアイテムを生成
	/// </summary>
	/// <param name="player_rarity_probs">Player_rarity_probs.</param>
	private float setPlayerProb(int rarity, List<LdbGacha.DAILY_PROBABILITY_DETAIL.PROBABILITY.PLAYER_PROBABILITY> player_rarity_probs, float pos_y, LdbGacha.DAILY_GACHA gacha_data)
	{
		// Same placement and spacing as the regular setPlayerProb, with daily data.
		float result_pos_y = pos_y;

		GameObject work = NGUITools.AddChild(go_player_prob_root, prefab_player_prob);

		if(null != work)
		{
			//配置座標を決定
			work.transform.localPosition = new Vector3(work.transform.localPosition.x, pos_y, work.transform.localPosition.z);
			//Prefabの初期化
			GachaProbPopup02PartsCtrl prefab_action = work.GetComponent<GachaProbPopup02PartsCtrl>();
			if(null != prefab_action)
			{
				prefab_action.Init(rarity, player_rarity_probs.ToArray(), gacha_data);
			}

			//生成したUIが占める縦幅を算出
			Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(work.transform.parent, work.transform);
			result_pos_y -= (pos_rare_area_bounds.size.y + 20.0f);
		}
		return result_pos_y;
	}

	/// <summary>
	/// 提供選手に対する排出割合のUIアイテムを生成
	/// </summary>
	/// <param name="player_probs">Player_probs.</param>
	private void SetPlayerProb(LdbGacha.DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.PLAYER_PROBABILITY[] player_probs,
		LdbGacha.DAILY_GACHA gacha_data, int gacha_id)
	{
		// Uses the same grouping, and gacha_id is forwarded with every group.
		float prob_table_height = 0.0f;
		int now_rarity = -1;
		List<LdbGacha.DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.PLAYER_PROBABILITY> same_rarity_players = new List<LdbGacha.DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.PLAYER_PROBABILITY>();
		for(int i = 0; i < player_probs.Length; ++i)
		{
			//初回実行時はレアリティの類をスタート地点として格納する
			if(i == 0)
			{
				now_rarity = player_probs[i].player_rarity;
			}

			//類が変わるタイミングでUIを生成する
			if(now_rarity != player_probs[i].player_rarity)
			{
				prob_table_height = setPlayerProb(now_rarity, same_rarity_players, prob_table_height, gacha_data, gacha_id);
				now_rarity = player_probs[i].player_rarity;
				same_rarity_players.Clear();
			}
			same_rarity_players.Add(player_probs[i]);

			//配列の最後に到達したときに、前回の生成タイミングからこの時点までの類の物を生成することで最後にUIが生成されない事を防止
			if(i == player_probs.Length-1)
			{
				setPlayerProb(now_rarity, same_rarity_players, prob_table_height, gacha_data, gacha_id);
			}
		}
	}

	/// <summary>
	///  提供選手に対する排出割合のUIアイテムを生成
	/// </summary>
	/// <param name="player_rarity_probs">Player_rarity_probs.</param>
	private float setPlayerProb(int rarity, List<LdbGacha.DAILY_PROBABILITY_DETAIL.LINEUP_PROBABILITY.PLAYER_PROBABILITY> player_rarity_probs, float pos_y, LdbGacha.DAILY_GACHA gacha_data, int gacha_id)
	{
		// Same placement as the other overloads; gacha_id goes to the block for its support
		// lookup.
		float result_pos_y = pos_y;

		GameObject work = NGUITools.AddChild(go_player_prob_root, prefab_player_prob);

		if(null != work)
		{
			//配置座標を決定
			work.transform.localPosition = new Vector3(work.transform.localPosition.x, pos_y, work.transform.localPosition.z);
			//Prefabの初期化
			GachaProbPopup02PartsCtrl prefab_action = work.GetComponent<GachaProbPopup02PartsCtrl>();
			if(null != prefab_action)
			{
				prefab_action.Init(rarity, player_rarity_probs.ToArray(), gacha_data, gacha_id);
			}

			//生成したUIが占める縦幅を算出
			Bounds pos_rare_area_bounds = NGUIMath.CalculateRelativeWidgetBounds(work.transform.parent, work.transform);
			result_pos_y -= (pos_rare_area_bounds.size.y + 20.0f);
		}
		return result_pos_y;
	}
}
