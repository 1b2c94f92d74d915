/// <summary>
/// Gives the rank indicator My_rank from the league info table.
/// </summary>
public class PopupLeagueAfterRank : PopupRankIndicator
{
	protected override int GetRank()
	{
		int my_rank = LDBManager.Instance.GetTable<LdbLeagueInfo>().My_rank;
		return my_rank;
	}
}
