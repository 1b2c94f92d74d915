/*
 * Positions a league rank indicator from the league table. Start reads the user's rank, the
 * up/down status and the border rank, and derives a player count from them. It then chooses which
 * of two class objects is active and sends that object a message naming the range to dim. Finally
 * it slides currentRank vertically between 60 and -60. Initialize must keep its steps in this
 * order, because SetCurrentRankIndicator reads every field set before it.
 */
using UnityEngine;

public class LeagueIndicator : MonoBehaviour
{
	private const int LOW = 0;
	private const int HIGH = 1;
	public	GameObject	currentRank;
	public const float CUR_RANK_MAX_Y = 60;
	public const float SHOKAKU_BORDER_LINE_PERCENT = 30;
	public const float KOKAKU_BORDER_LINE_PERCENT = 70;
	/// <summary>
	/// Percent position of the border rank within the field: 30 when Updown_status is 1, otherwise
	/// 70.
	/// </summary>
	private float borderLinePercent;
	private bool isHigherClass;
	private bool userIsHigherThanBorderLine;
	/// <summary>
	/// Player count worked back from the border rank rather than read from the table.
	/// </summary>
	private int allPlayer;
	private int userRank;
	public	GameObject[]	classes = new GameObject[2];
	
	void Start()
	{
		Initialize();
	}
	
	private void Initialize()
	{
		LdbLeagueInfo lli = LDBManager.Instance.GetTable<LdbLeagueInfo>();
		userRank = lli.My_rank;
		
		int updown = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_status;
		isHigherClass = (updown == 1);
		
		borderLinePercent = isHigherClass ? SHOKAKU_BORDER_LINE_PERCENT : KOKAKU_BORDER_LINE_PERCENT;
		
		int borderLine = LDBManager.Instance.GetTable<LdbLeagueInfo>().Updown_border;
		userIsHigherThanBorderLine = (userRank <= borderLine);
		// Reverses the percentage. A border of 9 in the higher class gives 9*100/30 = 30 players,
		// and a border of 21 otherwise gives 21*100/70 = 30. The cast truncates any fraction.
		allPlayer = isHigherClass ? (int)(borderLine * 100 / SHOKAKU_BORDER_LINE_PERCENT) : (int)(borderLine * 100 / KOKAKU_BORDER_LINE_PERCENT);
		
		// The two flags give four cases. Each case activates one class object and sends it either
		// ShowHigherClass or ShowLowerClass.
		if(isHigherClass && userIsHigherThanBorderLine)
		{
			ItIsPossibleToPromote();
		}
		else if(isHigherClass && !userIsHigherThanBorderLine)
		{
			ItIsPossibleToStayAtTheSameLeagueInHigherClass();
		}
		else if(!isHigherClass && userIsHigherThanBorderLine)
		{
			ItIsPossibleToStayAtTheSameLeagueInLowerClass();
		}
		else
		{
			ItIsPossibleToDemote();
		}
		
		SetCurrentRankIndicator();
	}
	
	public void ItIsPossibleToPromote()
	{
		ShowHighClass();
		classes[HIGH].SendMessage("ShowHigherClass");
	}
	
	public void ItIsPossibleToStayAtTheSameLeagueInHigherClass()
	{
		ShowHighClass();
		classes[HIGH].SendMessage("ShowLowerClass");
	}
	
	public void ItIsPossibleToStayAtTheSameLeagueInLowerClass()
	{
		ShowLowClass();
		classes[LOW].SendMessage("ShowHigherClass");
	}
	
	public void ItIsPossibleToDemote()
	{
		ShowLowClass();
		classes[LOW].SendMessage("ShowLowerClass");
	}
	
	private void ShowLowClass()
	{
		classes[LOW].SetActive(true);
		classes[HIGH].SetActive(false);
	}
	
	private void ShowHighClass()
	{
		classes[LOW].SetActive(false);
		classes[HIGH].SetActive(true);
	}
	
	/// <summary>
	/// Maps the rank to a y position: 60 at the top of the shown half, 0 at the border, and -60 at
	/// the far end of that half. Ranks outside the half are pinned to the end value.
	/// </summary>
	private void SetCurrentRankIndicator()
	{		
		// The higher class covers only the top half of the field, so ranks past half the players
		// sit at -60. The lower class pins ranks in the top half at 60.
		if(isHigherClass && (float)userRank / allPlayer > 0.5f)
		{
			currentRank.transform.localPosition = new Vector3(currentRank.transform.localPosition.x, -60, currentRank.transform.localPosition.z);
		}
		else if(!isHigherClass && (float)userRank / allPlayer < 0.5f)
		{
			currentRank.transform.localPosition = new Vector3(currentRank.transform.localPosition.x, CUR_RANK_MAX_Y, currentRank.transform.localPosition.z);
		}
		else
		{
			float coefficient = 0;
			float constNum = 0;
			if(isHigherClass)
			{
				// Two slopes meet at the border. Here the line runs from 60 at rank 1 down to 0 at
				// the border rank.
				if(userRank <= (int)(allPlayer * (borderLinePercent / 100)))
				{
					coefficient = -60 / (borderLinePercent / 100);
				}
				else
				{
					// Below the border the higher class falls from 0 to -60 at half the field.
					// With a 30 percent border the coefficient is 60/(0.3-0.5) = -300.
					coefficient = CUR_RANK_MAX_Y / ((borderLinePercent/ 100) - 0.5f);
				}
			}
			else
			{
				// In the lower class the line runs from 60 at half the field to 0 at the 70
				// percent border, then to -60 at the last rank.
				if(userRank <= (int)(allPlayer * (borderLinePercent / 100)))
				{
					coefficient = -60 / ((borderLinePercent/ 100) - 0.5f);
				}
				else
				{
					coefficient = CUR_RANK_MAX_Y / ((borderLinePercent/ 100) - 1);
				}
			}
			// Shifts the line so y is 0 where (userRank-1)/(allPlayer-1) equals the border
			// fraction.
			constNum = -(borderLinePercent/100) * coefficient;
			// Example for the higher class with 30 players, border 9 and rank 5: coefficient is
			// -200 and constNum is 60, so y = -200*4/29 + 60 ≈ 32.4.
			currentRank.transform.localPosition = new Vector3(currentRank.transform.localPosition.x, coefficient*(userRank - 1) / (allPlayer - 1) + constNum, currentRank.transform.localPosition.z);
		}
	}
}
