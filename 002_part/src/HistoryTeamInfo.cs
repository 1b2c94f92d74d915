/*
 * Fills a match-history header with both club names and both scores, then loads the two emblems
 * one after the other in a coroutine.
 */
using System.Collections;
using UnityEngine;

public class HistoryTeamInfo : MonoBehaviour
{
    public UILabel myTeamNameLabel;

    public UILabel opTeamNameLabel;

    public GameObject myEmblem;

    public GameObject opEmblem;

    public GameObject myScore;

    public GameObject opScore;

    /// <summary>
    /// Waits on the shared isLoading flag before resizing each emblem and before starting the
    /// second load, so the two loads do not overlap.
    /// </summary>
    private IEnumerator _loadEmblem(int MyEmblem, int opponentEmblem)
    {
        LoadABEmblem.Instance.CreateEmblem(myEmblem, MyEmblem);
        while (LoadABEmblem.Instance.isLoading)
        {
            yield return null;
        }
        myEmblem.GetComponent<UISprite>().MakePixelPerfect();
        LoadABEmblem.Instance.CreateEmblem(opEmblem, opponentEmblem);
        while (LoadABEmblem.Instance.isLoading)
        {
            yield return null;
        }
        opEmblem.GetComponent<UISprite>().MakePixelPerfect();
    }

    public void Init(LdbFriendEvent.EVENT_HISTORY_DETAIL.MATCH matchData, LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER MyData, LdbFriendEvent.EVENT_HISTORY_DETAIL.MEMBER opponentData)
    {
        myTeamNameLabel.text = MyData.club_name;
        opTeamNameLabel.text = opponentData.club_name;
        // Each score object is sent Init before SetNumber, so its display is set up before the
        // number is applied.
        myScore.SendMessage("Init");
        myScore.SendMessage("SetNumber", matchData.my_score);
        opScore.SendMessage("Init");
        opScore.SendMessage("SetNumber", matchData.op_score);
        StartCoroutine(_loadEmblem(MyData.emblem, opponentData.emblem));
    }
}
