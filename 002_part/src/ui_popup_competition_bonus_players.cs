/*
 * Builds a popup that lists the players who earned competition team points, in up to three stacked
 * sections: goals, assists and evaluation. Start runs as a coroutine. For each section it
 * instantiates SectionPrefab under SectionRoot, fills its grid through CreatePlayerIcon, and
 * inserts empty cells through PadSpace and PadSpaces so the subtotal lands on the last empty cell.
 * It then yields a frame, measures the section and pushes later sections down by the accumulated
 * height. The evaluation section is always built; the goal and assist sections are built only when
 * they have entries. Finally SectionRoot's BoxCollider is sized to the combined bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ui_popup_competition_bonus_players : SeqPopup
{
	public GameObject SectionRoot;
	public GameObject PlayerPrefab;
	public GameObject SectionPrefab;

	private LdbGame ldbGame;
	private LdbCompetition ldbCompetition;

	/// <summary>
	/// The number of player cells in a group before one empty cell is inserted. Both the in-loop
	/// padding and PadSpaces depend on this value.
	/// </summary>
	private readonly int columnCount = 4;


	// Use this for initialization
	IEnumerator Start()
	{
		base.Start();
		ldbGame = LDBManager.Instance.GetTable<LdbGame>();
		ldbCompetition = LDBManager.Instance.GetTable<LdbCompetition>();

		int goalCount = ldbCompetition.team_point.goals.Length;
		int assistCount = ldbCompetition.team_point.assists.Length;


		float sectionOffsetY = 0;
		GameObject goalSection = null;
		// The goal section keeps the prefab's caption and is never moved. Its height is therefore
		// the first value added to sectionOffsetY.
		if (goalCount > 0)
		{
			goalSection = (GameObject)Instantiate(SectionPrefab);
			Parent(SectionRoot, goalSection);
			UIGrid goalGrid = goalSection.transform.Find("Grid").GetComponent<UIGrid>();
			NGUITools.MarkParentAsChanged(goalGrid.gameObject);

			GameObject goalLast = null;
			int goalIndex = 0;
			int subtotalGoal = 0;
			for (int i=0; i<goalCount; ++i)
			{
				LdbCompetition.TEAM_POINT.PLAYER_POINT point = ldbCompetition.team_point.goals[i];
				subtotalGoal += point.point;
				CreatePlayerIcon(point.mng_id, goalGrid.gameObject, point.level, point.param_bonus , point.point);
				++goalIndex;
				// After every fourth player one empty cell is appended, so each group of four
				// players is followed by a blank.
				if (goalIndex % columnCount == 0)
				{
					goalLast = PadSpace(goalGrid.gameObject);
				}
			}
			// PadSpaces adds 5 - total % 4 empty cells and returns the last one, which receives
			// the subtotal. For example, 6 goals give 4 players, 1 pad, 2 players and 3 pads, with
			// the subtotal on the tenth cell.
			goalLast = PadSpaces(goalCount, goalGrid.gameObject) ?? goalLast;
			SetLabel(goalLast, "= " + subtotalGoal.ToString() + "pt");
			goalGrid.Reposition();

			// Waits one frame after Reposition so the bounds are measured after the grid has been
			// laid out. The section height plus a 10-unit gap is added to the offset for the next
			// section.
			yield return null;
			if (goalSection != null)
			{
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(goalSection.transform);
				sectionOffsetY += bounds.size.y + 10;
			}
		}

		if (assistCount > 0)
		{
			GameObject assistSection = null;
			UIGrid assistGrid = null;
			GameObject assistLast = null;
			assistSection = (GameObject)Instantiate(SectionPrefab);
			Parent(SectionRoot, assistSection);
			assistGrid = assistSection.transform.Find("Grid").GetComponent<UIGrid>();
			assistSection.transform.Find("Caption").GetComponent<UILabel>().text = "アシスト";

			int assistIndex = 0;
			int subtotalAssist = 0;
			for (int i=0; i<assistCount; ++i)
			{
				LdbCompetition.TEAM_POINT.PLAYER_POINT point = ldbCompetition.team_point.assists[i];
				subtotalAssist += point.point;
				CreatePlayerIcon(point.mng_id, assistGrid.gameObject, point.level, point.param_bonus , point.point);
				++assistIndex;
				if (assistIndex % columnCount == 0)
				{
					assistLast = PadSpace(assistGrid.gameObject);
				}
			}

			assistLast = PadSpaces(assistCount, assistGrid.gameObject) ?? assistLast;
			SetLabel(assistLast, "= " + subtotalAssist.ToString() + "pt");
			assistGrid.Reposition();

			yield return null;
			if (assistSection != null)
			{
				Vector3 assistPos = assistSection.transform.localPosition;
				// Moves the assist section down by the accumulated offset. For example, a goal
				// section 200 high puts the assists at y - 210.
				assistSection.transform.localPosition = new Vector3(assistPos.x, assistPos.y - sectionOffsetY, assistPos.z);
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(assistSection.transform);
				sectionOffsetY += bounds.size.y + 10;
			}
		}

		// Built even when evals is empty. In that case PadSpaces(0) still adds five empty cells,
		// and the last one shows "= 0pt".
		GameObject evalSection = (GameObject)Instantiate(SectionPrefab);
		Parent(SectionRoot, evalSection);
		UIGrid evalGrid = evalSection.transform.Find("Grid").GetComponent<UIGrid>();
		evalSection.transform.Find("Caption").GetComponent<UILabel>().text = "評価点";

		int evalCount = ldbCompetition.team_point.evals.Length;
		int evalIndex = 0;
		GameObject evalLast = null;
		int subtotalEval = 0;
		for (int i=0; i<evalCount; ++i)
		{
			LdbCompetition.TEAM_POINT.PLAYER_POINT point = ldbCompetition.team_point.evals[i];
			subtotalEval += point.point;
			CreatePlayerIcon(point.mng_id, evalGrid.gameObject, point.level, point.param_bonus , point.point);
			++evalIndex;
			if (evalIndex % columnCount == 0)
			{
				evalLast = PadSpace(evalGrid.gameObject);
			}
		}

		evalLast = PadSpaces(evalIndex, evalGrid.gameObject) ?? evalLast;
		SetLabel(evalLast, "= " + subtotalEval.ToString() + "pt");
		evalGrid.Reposition();

		yield return null;
		Vector3 evalPos = evalSection.transform.localPosition;
		evalSection.transform.localPosition = new Vector3(evalPos.x, evalPos.y - sectionOffsetY, evalPos.z);

		// The collider on SectionRoot is resized to the measured size of all sections together;
		// only its depth is kept.
		Bounds bounds1 = NGUIMath.CalculateRelativeWidgetBounds(SectionRoot.transform);
		BoxCollider col = SectionRoot.GetComponent<BoxCollider>();
		Vector3 colSize = col.size;
		col.size = new Vector3(bounds1.size.x, bounds1.size.y, colSize.z);
	}


	private void SetLabel(GameObject go, string text)
	{
		go.transform.Find("PointLabel").GetComponent<UILabel>().text = text;
	}


	/// <summary>
	/// Indices 0 to 10 read my_players, and 11 and above read my_bench_players at index - 11. For
	/// example, index 13 reads bench entry 2.
	/// </summary>
	private int GetPlayerMstId(int index)
	{
		int playerId = (index < 11) ?
						ldbGame.my_players[index].player_id :
						ldbGame.my_bench_players[index-11].player_id;
		return playerId;
	}


	/// <summary>
	/// Uses the same index split as GetPlayerMstId but returns the management id.
	/// </summary>
	private long GetPlayerMngId(int index)
	{
		long mngId = (index < 11) ?
						ldbGame.my_players[index].player_mng_id :
						ldbGame.my_bench_players[index-11].player_mng_id;

		return mngId;
	}



	/// <summary>
	/// Creates one empty cell with a cleared point label; it is used after each group of four
	/// players.
	/// </summary>
	private GameObject PadSpace(GameObject grid)
	{
		GameObject go = CreatePlayerIcon(0, grid, 1, 0, 0);
		go.transform.Find("PointLabel").GetComponent<UILabel>().text = string.Empty;
		return go;
	}


	private GameObject PadSpaces(int total, GameObject grid)
	{
		int count = columnCount + 1 - (total % columnCount);
		GameObject padded = null;
		for (int i=0; i<count; ++i)
		{
			padded = CreatePlayerIcon(0, grid, 1, 0, 0);
			// Every cell except the last gets an empty label. The last cell is returned so
			// SetLabel can write the subtotal on it.
			if (i != count - 1)
			{
				padded.transform.Find("PointLabel").GetComponent<UILabel>().text = string.Empty;
			}
		}

		return padded;
	}


	/// <summary>
	/// After reparenting, local position is reset to zero and scale to one, so the instance takes
	/// its placement from the new parent.
	/// </summary>
	private void Parent(GameObject parent, GameObject child)
	{
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
	}


	/// <summary>
	/// A playerMngId of 0 or less produces an empty cell with no icon, which is how padding cells
	/// are made. Otherwise the PlayerIconTypeH_NoPanel prefab is loaded from Resources and
	/// initialised with level and paramBonus. The label shows text such as "12pt", or nothing when
	/// pt is 0.
	/// </summary>
	private GameObject CreatePlayerIcon(long playerMngId, GameObject grid, int level = 1, int paramBonus = 0, int pt = 0)
	{
		GameObject go = (GameObject)Instantiate(PlayerPrefab);
		Parent(grid, go);
		NGUITools.MarkParentAsChanged(go);

		if (0 < playerMngId)
		{
			GameObject iconObj = NGUITools.AddChild(go, (GameObject)Resources.Load("Prefabs/UI_Parts/PlayerIcon/PlayerIconTypeH_NoPanel"));
			iconObj.GetComponent<PlayerIconBase>().Init(playerMngId,
														false,
														false,
														0,
														false,
														true,
														false,
														false,
														level,
														paramBonus
														, true);
		}
		go.transform.Find("PointLabel").GetComponent<UILabel>().text = pt == 0 ? string.Empty : pt + "pt";

		return go;
	}


	/// <summary>
	/// Returns the bonus of the first special player whose id matches, or 0 when none matches.
	/// </summary>
	private int GetSpecialBonus(int playerId)
	{
		foreach (LdbCompetition.SPECIAL_PLAYER sp in ldbCompetition.special_players)
		{
			if (playerId == sp.player_id) { return sp.bonus; }
		}

		return 0;
	}


	/// <summary>
	/// Reverses the index split: starters map to 0–10 and bench players to 11 + i. An id that is
	/// not found returns 0, the same result as the first starter.
	/// </summary>
	private int ToPlayerIndex(int playerMasterId)
	{
		for (int i=0; i<ldbGame.my_players.Length; ++i)
		{
			if (ldbGame.my_players[i].player_id == playerMasterId) { return i; }
		}

		for (int i=0; i<ldbGame.my_bench_players.Length; ++i)
		{
			if (ldbGame.my_bench_players[i].player_id == playerMasterId) { return 11 + i; }
		}

		return 0;
	}


	public void OnClickClose()
	{
		Close();
	}
}
