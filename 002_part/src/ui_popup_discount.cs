/*
 * Shows a scrollable list of the player's owned discount passes, each with its status, discount
 * rate and end time. Init starts the Setting coroutine, which opens a waiting popup and runs the
 * discount info network command. Setting then sizes the popup through ResizePopup, clones the plan
 * template once per owned pass and fills each row's labels. UpdateTimerFlag turns true only at the
 * end of Setting, so Update does nothing until the rows exist. After that, Update counts expired
 * passes every frame and redraws all rows whenever that count changes, moving the applying mark to
 * the best pass still running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_popup_discount : OneButtonPopup
{
    /// <summary>
    /// Transforms handed to ResizePopup in top-to-bottom order: title, the explanation when any
    /// pass is owned, the scroll contents, the comment label and the close button.
    /// </summary>
    List<Transform> contentsList;

	public GameObject go_title;
	public GameObject go_explain;

	public UIPanel scrollPanel;
	public GameObject scrollBar;
	public GameObject scrollPanelSizeDummy;

	public GameObject contents;

	/// <summary>
	/// This array and the four that follow are indexed in step with ldc.OwnPasses, so row i always
	/// shows OwnPasses[i].
	/// </summary>
	GameObject[] plans;
	public GameObject plan;
	GameObject[] gos_line;
	GameObject[] gos_condition;
	GameObject[] gos_detail;
	GameObject[] gos_limit;

	public GameObject go_line;
	public GameObject go_condition;
	public GameObject go_detail;
	public GameObject go_limit;

	public GameObject go_endLine;

	public GameObject go_CommentLabel;
	public GameObject CloseButton;
	public GameObject BGWindow;

	LdbGbDiscount ldc;
	/// <summary>
	/// Set at the end of Setting to the first owned pass, or null when none is owned; Update
	/// compares its limit with the server time.
	/// </summary>
	LdbGbDiscount.OWN_PASS appluingPass = null;

	List<GameObject> bannerList;

	ui_popup_waiting pp_waiting;

	bool UpdateTimerFlag;

	public void Init()
	{
		StartCoroutine(Setting());
	}

	// Use this for initialization
	public IEnumerator Setting()
	{
		UpdateTimerFlag = false;

		// Opened at z -20; the matching Close happens near the end of Setting, only if the
		// component was found.
		GameObject go = ui_popup_waiting.Open(new Vector3(0, 0, -20));
		if (null != go)
		{
			pp_waiting = go.GetComponent<ui_popup_waiting>();
		}

		NwCmdGbDiscountInfo nc_gdc = NetworkManager.Instance.GetCmd<NwCmdGbDiscountInfo>();
		nc_gdc.ExecCmd();
		// Polls once per frame until the network command reports it has finished, so the table
		// read below holds the fresh pass list.
		while (!nc_gdc.IsFinished())
		{
			yield return null;
		}

		ldc = LDBManager.Instance.GetTable<LdbGbDiscount>();

		contentsList = new List<Transform>();
		contentsList.Add(go_title.transform);

		int space = 30;
		if (ldc.OwnPasses.Count == 0)
		{
			go_explain.SetActive(false);
		}
		else
		{
			go_explain.SetActive(true);
			contentsList.Add(go_explain.transform);
		}

		int length = ldc.OwnPasses.Count;
		plans = new GameObject[length];
		gos_line = new GameObject[length];
		gos_condition = new GameObject[length];
		gos_detail = new GameObject[length];
		gos_limit = new GameObject[length];

		// Vertical distance between cloned rows.
		space = 80;

		// Swaps in the size dummy and hides the scroll parts so that SizeToFit measures the dummy,
		// scaled to the clip area's width and height, rather than the rows; the real parts come
		// back at 111.
		scrollPanelSizeDummy.SetActive(true);
		plan.SetActive(false);
		go_endLine.SetActive(false);
		scrollBar.SetActive(false);
		scrollPanel.gameObject.SetActive(false);

		scrollPanelSizeDummy.transform.localScale = new Vector3(scrollPanel.GetComponent<UIPanel>().clipRange.z, scrollPanel.GetComponent<UIPanel>().clipRange.w, 1);

		contentsList.Add(contents.transform);

		contentsList.Add(go_CommentLabel.transform);

		contentsList.Add(CloseButton.transform);

		gameObject.GetComponent<ResizePopup>().contents = contentsList;
		gameObject.GetComponent<ResizePopup>().SizeToFit();

		scrollPanelSizeDummy.SetActive(false);
		plan.SetActive(true);
		go_endLine.SetActive(true);
		scrollBar.SetActive(true);
		scrollPanel.gameObject.SetActive(true);

		bannerList = new List<GameObject>();

		// The first row sits at half the dummy height minus 10. For a dummy 400 high, rows land at
		// 190, 110 and 30, and the end line lands at -50.
		float pos = -10;
		pos += scrollPanelSizeDummy.transform.localScale.y / 2;

		for (int i = 0; i < ldc.OwnPasses.Count; i++)
		{
			// Each clone must have children named Line, condition_Label, detail_Label and
			// limit_Label, or Find returns null and the .gameObject access throws.
			GameObject clone = NGUITools.AddChild(scrollPanel.gameObject, plan);

			plans[i] = clone;
			gos_line[i] = clone.transform.Find("Line").gameObject;
			gos_condition[i] = clone.transform.Find("condition_Label").gameObject;
			gos_detail[i] = clone.transform.Find("detail_Label").gameObject;
			gos_limit[i] = clone.transform.Find("limit_Label").gameObject;

			clone.transform.localPosition += new Vector3(0, pos, 0);

			pos -= space;

			bannerList.Add(plans[i]);
		}
		// The template is destroyed once every row has been cloned from it.
		Destroy(plan);

		go_endLine.transform.localPosition = new Vector3(0, pos, 0);

		for (int j = 0; j < ldc.OwnPasses.Count; j++)
		{
			LdbUser ldu = LDBManager.Instance.GetTable<LdbUser>();

			// Row 0 is marked as applying; any later row whose limit is before server time shows
			// the ended tag in grey. The limit text is grey when expired, yellow for row 0, and
			// otherwise carries no colour tag.
			gos_condition[j].GetComponent<UILabel>().text = j == 0 ? "[FFA800]適用中[-]" : ldc.OwnPasses[j].limit < ldu.GetNow() ? "[C0C0C0]終了[-]" : "";
			gos_detail[j].GetComponent<UILabel>().text = string.Format("{0}%割引", ldc.OwnPasses[j].backpre);
			gos_limit[j].GetComponent<UILabel>().text = (ldc.OwnPasses[j].limit < ldu.GetNow() ? "[C0C0C0]" : j == 0 ? "[FFFF00]" : "") +
				string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2} まで[-]",
				ldc.OwnPasses[j].limit.Year,
				ldc.OwnPasses[j].limit.Month,
				ldc.OwnPasses[j].limit.Day,
				ldc.OwnPasses[j].limit.Hour,
				ldc.OwnPasses[j].limit.Minute,
				ldc.OwnPasses[j].limit.Second);
		}

		appluingPass = ldc.OwnPasses.Count > 0 ? ldc.OwnPasses[0] : null;

		// Adds a collider covering the widgets under the scroll panel, then shifts its center to z
		// -1.
		BoxCollider bc = NGUITools.AddWidgetCollider(scrollPanel.gameObject);
		var center = bc.center;
		center.z = -1;
		bc.center = center;

		if (null != pp_waiting)
		{
			pp_waiting.Close();
			pp_waiting = null;
		}

		UpdateTimerFlag = true;
	}

	
	/// <summary>
	/// check counts the passes expired in this frame; pre_check holds the previous frame's count.
	/// </summary>
	int check = 0;
	int pre_check = 0;

	// Update is called once per frame
	void Update ()
	{
		if (!UpdateTimerFlag)
		{
			return;
		}

		LdbUser ldu = LDBManager.Instance.GetTable<LdbUser>();

		for (int i = 0; i < ldc.OwnPasses.Count; i++)
		{
			if (ldc.OwnPasses[i].limit < ldu.GetNow())
			{
				check++;
			}
		}

		// Rows are redrawn only when the expired count changes. Since pre_check starts at 0, a
		// pass that has already expired triggers a redraw on the first active frame.
		if (check != pre_check)
		{
			// Picks the highest backpre among the unexpired passes and clears applying on the
			// expired ones. Because of >=, ties go to the later index: with 10%, 20% and 20% all
			// running, the third pass wins.
			if (appluingPass.limit < ldu.GetNow())
			{
				 LdbGbDiscount.OWN_PASS apple = null;
				int maxPercentage = -1;

				for (int i = 0; i < ldc.OwnPasses.Count; i++)
				{
					{
						if (ldc.OwnPasses[i].limit < ldu.GetNow())
						{
							ldc.OwnPasses[i].applying = false;
						}
						else if (ldc.OwnPasses[i].backpre >= maxPercentage)
						{
							apple = ldc.OwnPasses[i];
							maxPercentage = ldc.OwnPasses[i].backpre;
						}

					}
				}

				if (apple != null)
				{
					apple.applying = true;
				}

			}
			

			for (int j = 0; j < ldc.OwnPasses.Count; j++)
			{
				// Unlike Setting, the applying tag here follows each pass's applying flag, not the
				// row index.
				gos_condition[j].GetComponent<UILabel>().text = ldc.OwnPasses[j].applying ? "[FFA800]適用中[-]" : ldc.OwnPasses[j].limit < ldu.GetNow() ? "[C0C0C0]終了[-]" : "";
				gos_detail[j].GetComponent<UILabel>().text = string.Format("{0}%割引", ldc.OwnPasses[j].backpre);
				gos_limit[j].GetComponent<UILabel>().text = (ldc.OwnPasses[j].limit < ldu.GetNow() ? "[C0C0C0]" : ldc.OwnPasses[j].applying ?  "[FFFF00]" : "") +
					string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2} まで[-]",
					ldc.OwnPasses[j].limit.Year,
					ldc.OwnPasses[j].limit.Month,
					ldc.OwnPasses[j].limit.Day,
					ldc.OwnPasses[j].limit.Hour,
					ldc.OwnPasses[j].limit.Minute,
					ldc.OwnPasses[j].limit.Second);
			}

			// Once every pass has expired, the explanation is hidden and the contents are raised
			// by its height to close the gap.
			if (check == ldc.OwnPasses.Count && go_explain.activeSelf)
			{
				var bounds = NGUIMath.CalculateRelativeWidgetBounds(go_explain.transform);
				go_explain.SetActive(false);
				contents.transform.localPosition += new Vector3(0, bounds.size.y, 0);
			}
		}

		// Check is reset so the next frame counts from zero.
		pre_check = check;
		check = 0;
		
			base.Update();
	}
}
