/*
 * Shows a rank-up or rank-down header icon when the league ranking order differs from a remembered
 * rank, then hides it after a fixed time. The remembered ranks are static, so all instances share
 * them, and the two show methods keep separate baselines.
 */
using UnityEngine;

public class HeaderRankChangeIcon : MonoBehaviour {

	private	UISprite		sprite;
	private	TweenColor		color;
	/// <summary>
	/// A value of zero or less means no rank was read yet; the next show call only stores the
	/// current one.
	/// </summary>
	static private int		oldRank;
	static private int		oldRankForMypage;
	private LdbLeague2		league2;

	private const	float		TIME_TO_DISAPPEAR			= 2.8f;
	private		float		timer;

	void Awake () {
		timer = 0;
		sprite = GetComponent<UISprite>();
		color = GetComponent<TweenColor>();
		league2 = LDBManager.Instance.GetTable<LdbLeague2>();
	}

	void Start()
	{
		oldRank = oldRankForMypage = league2.ranking_order;
	}

	void Update () 
	{
		if( color.enabled )
		{
			// Runs only while the tween is on; after 2.8 seconds tween and sprite both switch off.
			timer -= Time.deltaTime;
			if( timer < 0 )
			{
				color.enabled = false;
				sprite.enabled = false;
			}
		}
	}

	/// <summary>
	/// ステータス表示
	/// </summary>
	void ShowStatus()
	{
		// ここでリーグ情報が取得できていない場合があるので、再取得する
		if (oldRank <= 0) 
		{
			oldRank = league2.ranking_order;
			return;
		}

		int newRank = league2.ranking_order;
		if (newRank == oldRank) 
		{
			return;
		}

		// Equal ranks returned above, so 3 to 5 shows rank down and 5 to 3 rank up.
		string spriteName = (newRank >= oldRank) ? "header_icon_rankdown" : "header_icon_rankup";
		sprite.spriteName = spriteName;
		color.Reset();
		color.enabled = true;
		sprite.enabled = true;
		oldRank = newRank;
		timer = TIME_TO_DISAPPEAR;
	}
	
	/// <summary>
	/// ステータス表示
	/// </summary>
	void ShowStatusAtMypage()
	{
		// ここでリーグ情報が取得できていない場合があるので、再取得する
		if (oldRankForMypage <= 0) 
		{
			oldRankForMypage = league2.ranking_order;
			return;
		}
		
		int newRank = league2.ranking_order;
		if (newRank == oldRankForMypage) 
		{
			return;
		}
		
		string spriteName = (newRank >= oldRankForMypage) ? "header_icon_rankdown" : "header_icon_rankup";
		sprite.spriteName = spriteName;
		color.Reset();
		color.enabled = true;
		sprite.enabled = true;
		oldRankForMypage = newRank;
		timer = TIME_TO_DISAPPEAR;
	}
}
