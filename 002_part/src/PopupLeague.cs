/*
 * Base for league popups. SetPosition moves the popup by shiftAmount when DontShowYesterdayRank is
 * true, which happens when My_rank_y is below 1 or Dayofweek is 0 or 5.
 */
using UnityEngine;

public abstract class PopupLeague : MonoBehaviour
{
	public const float BASE_SHIFT_AMOUNT = 100f;

	public const float BACK_GROUND_HEIGHT_FIRST_LOGIN = 800f;

	public const float BACK_GROUND_HEIGHT_MORE_THAN_1_TIME_LOGIN_WITHIN_A_DAY = 600f;

	/// <summary>
	/// Starts at zero, so SetPosition moves nothing unless a subclass sets it.
	/// </summary>
	protected Vector3 shiftAmount = Vector3.zero;

	protected bool DontShowYesterdayRank()
	{
		int my_rank_y = LDBManager.Instance.GetTable<LdbLeagueInfo>().My_rank_y;
		bool flag = my_rank_y < 1;
		int dayofweek = LDBManager.Instance.GetTable<LdbLeagueInfo>().Dayofweek;
		return flag || dayofweek == 0 || dayofweek == 5;
	}

	protected void SetPosition()
	{
		if (this.DontShowYesterdayRank())
		{
			base.transform.localPosition += this.shiftAmount;
		}
	}

	public static int TopLeague()
	{
		return 6;
	}
}
