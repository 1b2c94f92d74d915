/*
 * Writes a red win/lose/draw string into the UILabel on the same object at Start, using fixed
 * counts. Each part appears only when above zero, and losses appear only outside League_class 1.
 */
using UnityEngine;

public class WeekendWinLoseDisplay : MonoBehaviour
{
	private UILabel label;
	
	private int winTimes;		
	private int loseTimes;	
	private int tieTimes;

	void Awake()
	{
		label = gameObject.GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start ()
	{
		winTimes = 5;
		loseTimes= 1;
		tieTimes = 0;
		
		string displayText = "[FF0000]";
		// With counts 5, 1 and 0, the text is [FF0000]5勝1敗, or [FF0000]5勝 in league 1.
		if(winTimes > 0)
		{
			displayText = displayText + winTimes.ToString() + "勝";
		}
		if(!UserIsLeague1())
		{
			if(loseTimes > 0)
			{
				displayText = displayText + loseTimes.ToString() + "敗";
			}
		}
		
		if(tieTimes > 0)
		{
			displayText = displayText + tieTimes.ToString() + "引分";
		}
		
		label.text = displayText;		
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
