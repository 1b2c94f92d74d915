/*
 * Shows last week's record in the early-week popup. At Start it instantiates the win/lose/draw
 * prefab and the win-point prefab under the WinLoseNum and WinPoint children, and feeds them the
 * Last_friday_* values from LdbLeagueInfo. Awake must find both children before Start uses them.
 */
using UnityEngine;

public class Record : MonoBehaviour
{
	private GameObject winLoseNum;
	public GameObject winLoseNumPrefab;
	private GameObject winPoint;
	public GameObject winPointPrefab;
	void Awake ()
	{
		winLoseNum = transform.Find ("WinLoseNum").gameObject;
		winPoint = transform.Find ("WinPoint").gameObject;
	}
	
	void Start ()
	{
		Initialize ();
	}
	
	private void Initialize ()
	{
		InitializeWinLoseNum ();
		InitializeWinPoint ();
	}
	
	private void InitializeWinLoseNum ()
	{
		GameObject winLoseNumInstance = GameObject.Instantiate (winLoseNumPrefab, winLoseNum.transform.position, Quaternion.identity)as GameObject;
		winLoseNumInstance.transform.parent = winLoseNum.transform;
		winLoseNumInstance.transform.localPosition = Vector3.zero;
		// The scale of 24 is applied after parenting, so it is in the holder's local space; the
		// position is zeroed so the instance sits on the holder.
		winLoseNumInstance.transform.localScale = new Vector3 (24, 24, 1);
		// The arguments come in win, lose, draw order, matching the getters below.
		winLoseNumInstance.GetComponent<WinLoseNum> ().ShowWinLoseNum (GetWinNumAtPrevLeague (), GetLoseNumAtPrevLeague (), GetDrawNumAtPrevLeague ());
	}
	
	private void InitializeWinPoint ()
	{
		GameObject winPointInstance = GameObject.Instantiate (winPointPrefab, winPoint.transform.position, Quaternion.identity)as GameObject;
		winPointInstance.transform.parent = winPoint.transform;
		winPointInstance.transform.localPosition = Vector3.zero;
		winPointInstance.transform.localScale = new Vector3 (24, 24, 1);
		// Win points first, then goal difference.
		winPointInstance.GetComponent<WinPoint> ().ShowWinPoint (GetWinPoint (), GetGoalDifferential ());
	}
	/// <summary>
	/// 勝数を取得
	/// </summary>
	/// <returns>勝数</returns>
	private int GetWinNumAtPrevLeague ()
	{
		return LDBManager.Instance.GetTable<LdbLeagueInfo> ().Last_friday_win_num;
	}
	
	private int GetLoseNumAtPrevLeague ()
	{
		return LDBManager.Instance.GetTable<LdbLeagueInfo> ().Last_friday_lose_num;
	}
	
	private int GetDrawNumAtPrevLeague ()
	{
		return LDBManager.Instance.GetTable<LdbLeagueInfo> ().Last_friday_draw_num;
	}
	/// <summary>
	/// リーグポイント
	/// </summary>
	/// <returns>リーグポイント</returns>
	private int GetWinPoint ()
	{
		return LDBManager.Instance.GetTable<LdbLeagueInfo> ().Last_friday_win_points;
	}
	
	
	/// <summary>
	/// 得失点差
	/// </summary>
	/// <returns>得失点差</returns>
	private int GetGoalDifferential ()
	{
		// Like the other getters, this reads the table fresh on each call; nothing is cached.
		return LDBManager.Instance.GetTable<LdbLeagueInfo> ().Last_friday_goal_defference;
	}	
}
