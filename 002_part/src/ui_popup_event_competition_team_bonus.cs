/*
 * Shows the current team bonus rate and a table of the variable bonus tiers. After one frame it
 * fills the rate and recalculation labels and builds one table row per coefficient by filling and
 * copying a template row. It then positions the bottom note under the table and fits a widget
 * collider to the content. OnDestroy opens the status bonus popup on back and the detail popup on
 * next, which closes the ring of four popups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_event_competition_team_bonus : SeqPopup
{
	public GameObject go_contents_root;
	[SerializeField] private UILabel label_now_bonus_rate;
	[SerializeField] private UILabel label_recalc_interval;
	[SerializeField] private UILabel label_bottom_attention;
	[SerializeField] private GameObject go_rate_table_root;
	[SerializeField] private GameObject go_rate_table_parts;
	[SerializeField] private UIGrid grid_rate_table_parts;

	public float space;

	private SeqBase parent_seq;
	private bool is_phase_back;
	private bool is_phase_next;

	void Awake()
	{
		canReturnByHWButton = true;
		back_sequence = string.Empty;
		on_back_button = OnClickClose;
	}

	public void Init(SeqBase _parent_seq)
	{
		parent_seq = _parent_seq;
		StartCoroutine("SetContents");
	}

	IEnumerator SetContents()
	{
		yield return null;

		LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();

		bool is_team_bonus_exists = (null != lc.constant_data.variable_bonus);
		bool is_any_match_term = lc.IsAnyMatchTerm();
		bool is_entried = (lc.user_info.team_id != -1);

		float totalHeight = 0f;

		//現在のボーナス倍率テキスト登録
		float rate = Mathf.Floor(lc.user_info.team_bonus * 10.0f) / 10.0f;
		// A rate is shown only if a variable bonus exists, some match term is active and the user
		// has a team (team_id is not -1); otherwise a dashed placeholder is shown. The rate is
		// floored to one decimal, so 1.27 becomes 1.2. The format drops a bare decimal point, so
		// 2.0 prints as 2 and zero prints as 0.
		label_now_bonus_rate.text = !is_team_bonus_exists || !is_any_match_term || !is_entried ? 
			"－－倍" : string.Format("{0:##0.#;-##0.#;#0}倍", rate);

		//再計算の間隔テキスト登録
		label_recalc_interval.text = !is_team_bonus_exists ?
			"現在チームボーナスは設定されていません。" : 
			string.Format("おおよそ[FFFF00]{0}分[-]おきに再計算を行います。", lc.constant_data.variable_bonus.recalc_min);

		//ボーナス倍率テーブルのパーツをレベル毎(参加人数)に登録
		if (is_team_bonus_exists)
		{
			go_rate_table_root.SetActive(true);
			// The template row itself becomes the first row and later rows are copies under the
			// same parent, so N coefficients yield exactly N rows.
			GameObject go_parts = go_rate_table_parts;
			for (int i = 0; i < lc.constant_data.variable_bonus.coefficients.Length; ++i)
			{
				// The row is named index:higher-lower, for example 0:80-50.
				go_parts.name = string.Format(
					"{0}:{1}-{2}",
					i,
					lc.constant_data.variable_bonus.coefficients[i].higher,
					lc.constant_data.variable_bonus.coefficients[i].lower
				);

				//割合のテキスト登録
				Transform percentage = go_parts.transform.Find("Percentage/Label_HigherValue");
				if (null != percentage)
				{
					UILabel label = percentage.GetComponent<UILabel>();
					label.text = lc.constant_data.variable_bonus.coefficients[i].higher.ToString();
				}
				//割合以下のテキスト登録
				percentage = go_parts.transform.Find("Percentage/Label_LowerValue");
				if (null != percentage)
				{
					UILabel label = percentage.GetComponent<UILabel>();
					// A lower bound of 0 or below leaves that label empty.
					if (0 < lc.constant_data.variable_bonus.coefficients[i].lower)
					{
						label.text = string.Format("{0}%", lc.constant_data.variable_bonus.coefficients[i].lower);
					}
					else
					{
						label.text = string.Empty;
					}
				}

				//倍率登録
				Transform t = go_parts.transform.Find("Label_Rate");
				if (null != t)
				{
					UILabel l = t.GetComponent<UILabel>();
					rate = Mathf.Floor(lc.constant_data.variable_bonus.coefficients[i].rate * 10.0f) / 10.0f;
					l.text = string.Format("{0:##0.#;-##0.#;#0}倍", rate);
				}
				
				//次のパーツに遷移
				if (i < lc.constant_data.variable_bonus.coefficients.Length - 1)
				{
					// Copies the row just filled, and the next pass overwrites the copy's labels.
					// No copy is made after the last row.
					go_parts = UI_PDP_Utils.CopyGameObject(go_parts, Vector3.zero, Vector3.one, go_parts.transform.parent.gameObject);
				}
			}
			
			// The grid lays out the rows only after all of them exist, so the table bounds
			// measured next are final.
			grid_rate_table_parts.Reposition();
			
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(
				go_rate_table_root.transform.parent,
				go_rate_table_root.transform
			);
			// The bottom note goes one space below the table's measured height, relative to the
			// table root's parent.
			label_bottom_attention.transform.SetLocalPositionY(-(b.size.y + space));
		}
		else
		{
			go_rate_table_root.SetActive(false);
		}
		
		// NGUI adds or resizes a collider to fit the content's widgets, instead of summing heights
		// as the sibling popups do.
		NGUITools.AddWidgetCollider(go_contents_root);
	}

	void OnClickClose()
	{
		if (IsClosing)
			return;

		this.Close();
	}

	void OnDestroy()
	{
		base.OnDestroy();

		StopCoroutine("SetContents");

		if (is_phase_back)
		{
			GameObject go_detail = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_event_competition_status_bonus",
				new Vector3(0f, 0f, -10f),
				parent_seq
			);
			ui_popup_event_competition_status_bonus detail = go_detail.GetComponent<ui_popup_event_competition_status_bonus>();
			detail.Init(parent_seq);
		}
		else if (is_phase_next)
		{
			GameObject go_detail = SequenceManager.Instance.OpenPopupFromSeqBase(
				"ui_popup_event_competition_datail",
				new Vector3(0f, 0f, -10f),
				parent_seq
			);
			ui_popup_event_competition_datail detail = go_detail.GetComponent<ui_popup_event_competition_datail>();
			detail.Init(parent_seq);
		}
	}

	void OnClickPhaseBack()
	{
		if (IsClosing)
		{
			return;
		}

		is_phase_back = true;
		this.Close();
	}

	void OnClickPhaseNext()
	{
		if (IsClosing)
		{
			return;
		}

		is_phase_next = true;
		this.Close();
	}
}
