/*
 * Builds the league reward list as a coroutine. It stacks one LeagueRewardTable per league, from
 * top_league down to 1, each placed below the last, and records each row's top y and height. After
 * building, it toggles rows on or off every frame so that only rows overlapping the scroll panel's
 * clip area stay active, until OnDestroy sets is_finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeagueRewardContentsManager : MonoBehaviour
{
	public GameObject leagueRewardPrefab;

	public UIPanel panel_scroll_panel;

	public Transform tr_top_left;

	public Transform tr_bottom_right;

	private List<GameObject> go_contents = new List<GameObject>();

	private List<float> height_contents = new List<float>();

	private List<float> posY_contents = new List<float>();

	private bool is_finish;

	public IEnumerator _createReward()
	{
		go_contents.Clear();
		height_contents.Clear();
		posY_contents.Clear();
		float y = 0f;
		int index = 0;
		LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
		for (int i = ll2.top_league; i > 0; i--)
		{
			posY_contents.Add(y);
			GameObject go = NGUITools.AddChild(base.gameObject, leagueRewardPrefab);
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, y, go.transform.localPosition.z);
			LeagueRewardTable lrt = go.GetComponent<LeagueRewardTable>();
			lrt.Init(i, false);
			LeagueRewardTable leagueRewardTable = lrt;
			int bg;
			if (i % 2 == 1)
			{
				bg = 0;
			}
			else
			{
				bg = 1;
			}
			leagueRewardTable.ChangeBackground((LeagueRewardTable.BackgroundType)bg);
			// The size is read only after the table reports it is initialized, so building can
			// span several frames.
			while (!lrt.IsInitialized)
			{
				yield return null;
			}
			// Each row is followed by a 12-unit gap; a first row 100 high puts the next one at y =
			// -112.
			y -= lrt.Size.y + 12f;
			height_contents.Add(lrt.Size.y + 12f);
			Bounds totalBounds = NGUIMath.CalculateRelativeWidgetBounds(base.transform);
			Vector3 bsize = totalBounds.size;
			float totalHeight = bsize.y;
			// The collider is resized after every row to cover all content so far, centered half
			// its height below the origin because content grows downward.
			base.GetComponent<BoxCollider>().center = new Vector3(0f, (0f - totalHeight) * 0.5f, 0f);
			base.GetComponent<BoxCollider>().size = new Vector3(UiConfig.SCREEN_WIDTH, totalHeight, 0f);
			go_contents.Add(go);
			if (ll2.top_league == i && null != tr_top_left)
			{
				tr_top_left.localPosition = new Vector3(tr_top_left.localPosition.x, posY_contents[index], tr_top_left.localPosition.z);
			}
			if (i == 1 && null != tr_bottom_right)
			{
				// Adds the gap back so this marker sits at the bottom edge of the last table, not
				// after its gap.
				tr_bottom_right.localPosition = new Vector3(tr_bottom_right.localPosition.x, posY_contents[index] - height_contents[index] + 12f, tr_bottom_right.localPosition.z);
			}
			index++;
		}
		while (true)
		{
			if (null != panel_scroll_panel)
			{
				float top2 = panel_scroll_panel.transform.localPosition.y * -1f;
				float bottom2 = top2 - panel_scroll_panel.clipRange.w;
				for (int j = 0; j < go_contents.Count; j++)
				{
					float top = posY_contents[j];
					float bottom = posY_contents[j] - height_contents[j];
					// Overlap test: with the panel at y 200 and clip height 400, the visible band
					// runs from -200 to -600, so a row spanning -112 to -212 stays active.
					if (bottom <= top2 && top >= bottom2)
					{
						go_contents[j].SetActive(true);
					}
					else
					{
						go_contents[j].SetActive(false);
					}
				}
			}
			if (is_finish)
			{
				break;
			}
			yield return null;
		}
	}

	protected virtual void OnDestroy()
	{
		is_finish = true;
	}
}
