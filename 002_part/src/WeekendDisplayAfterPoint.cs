/*
 * Writes fixed win-point and goal figures into the UILabel on the same object at Start. The goal
 * part is left out when League_class is 1.
 */
using UnityEngine;

public class WeekendDisplayAfterPoint : MonoBehaviour
{
	private UILabel label;
	
	private int winPoint;
	private int totalPoint;
	
	void Awake()
	{
		label = gameObject.GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start ()
	{
		winPoint = 14;
		totalPoint = 3;
		
		if(UserIsLeague1())
		{
			label.text = "[FFA500]勝ち点" + winPoint.ToString() + "(After)";
		}
		else
		{
			// totalPoint 3 prints as 03, giving 勝ち点14 / 得失点03(After).
			label.text = "[FFA500]勝ち点" + winPoint.ToString() + " / 得失点" + totalPoint.ToString("00") + "(After)";
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	//リーグ1に所属しているか
	private bool UserIsLeague1()
	{
		LdbUser lu = LDBManager.Instance.GetTable<LdbUser> ();
		int userLevel = lu.League_class;
		return (userLevel == 1);	
	}		
}
