/*
 * Fills the score header with both team names, scores and emblems. Awake sets the names and scores
 * at once and starts a coroutine that loads the two emblems one after the other.
 */
using System.Collections;
using UnityEngine;

public class StatsTeamInfo : MonoBehaviour
{
	public UILabel myTeamNameLabel;
	public UILabel opTeamNameLabel;

	public GameObject myEmblem;
	public GameObject opEmblem;

	public GameObject myScore;
	public GameObject opScore;

	void Awake ()
	{
		LdbGame ldgGame = LDBManager.Instance.GetTable<LdbGame>();
		myTeamNameLabel.text = ldgGame.my_team_info.team_name;
		opTeamNameLabel.text = ldgGame.op_team_info.team_name;

		myScore.SendMessage("Init");
		myScore.SendMessage("SetNumber", ldgGame.my_team_info.score);
		opScore.SendMessage("Init");
		opScore.SendMessage ("SetNumber", ldgGame.op_team_info.score);

		StartCoroutine("_loadEmblem");
	}
	
	IEnumerator _loadEmblem()
	{
		LdbGame ldgGame = LDBManager.Instance.GetTable<LdbGame>();
		LoadABEmblem.Instance.CreateEmblem(myEmblem, ldgGame.my_team_info.emblem_id);
		// The loader exposes a single isLoading flag, so the second emblem is requested only after
		// the first finishes. Each sprite is resized to its native size once its own load is done.
		while (LoadABEmblem.Instance.isLoading)
		{
			yield return null;
		}
		myEmblem.GetComponent<UISprite>().MakePixelPerfect();
		
		LoadABEmblem.Instance.CreateEmblem(opEmblem, ldgGame.op_team_info.emblem_id);
		while (LoadABEmblem.Instance.isLoading)
		{
			yield return null;
		}
		opEmblem.GetComponent<UISprite>().MakePixelPerfect();
	}
}
