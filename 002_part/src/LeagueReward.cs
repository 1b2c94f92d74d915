/*
 * Shows the three prizes of one league. SetRewardInformation stores the league number, pushes it
 * to the League/Number child and then calls SetIcons. For each slot, SetIcons instantiates a prize
 * icon and fills it with the reward that GetPrize finds for that league and slot. leagueNum must
 * be set first, because GetPrize uses it to pick the table row.
 */
using UnityEngine;

public class LeagueReward : MonoBehaviour
{
    private int leagueNum;
    private GameObject[] icons = new GameObject[4];

    /// <summary>
    /// The league number must be at least 1 and no larger than the reward table's row count,
    /// because it becomes row leagueNum - 1.
    /// </summary>
    private void SetRewardInformation(int num)
    {
        leagueNum = num;
        GameObject gameObject = base.transform.Find("League").Find("Number").gameObject;
        gameObject.SendMessage("SetNum", leagueNum);
        SetIcons();
    }

    private void SetIcons()
    {
        icons[0] = base.transform.Find("2Stay").Find("PrizeIcon").gameObject;
        icons[1] = base.transform.Find("1Upgrade").Find("PrizeIcon").gameObject;
        icons[2] = base.transform.Find("0FirstUpgrade").Find("PrizeIcon").gameObject;
        LdbLeagueInfo.LeagueAllReward[,] allReward = LDBManager.Instance.GetTable<LdbLeagueInfo>().AllReward;
        for (int i = 0; i < 3; i++)
        {
            // SendMessage runs synchronously, so the cloned PrizeIcon already exists when Find
            // runs two lines below.
            icons[i].SendMessage("InstantiatePrefab");
            LdbLeagueInfo.LeagueAllReward prize = GetPrize(i, allReward);
            GameObject gameObject = icons[i].transform.Find("PrizeIcon(Clone)").gameObject;
            gameObject.GetComponent<PrizeIcon>().ShowInformation(prize.reward_type, prize.reward_param, prize.reward_name, prize.reward_num);
            // Only these four reward types get an extra item icon. Money also passes the slot
            // index.
            if (prize.reward_type == LdbPresent.PresentType.Money)
            {
                gameObject.transform.Find("ItemIcon(Clone)").GetComponent<ItemIcon>().SetMoneyIcon(i, prize.reward_param);
            }
            else if (prize.reward_type == LdbPresent.PresentType.Uniform)
            {
                gameObject.transform.Find("ItemIcon(Clone)").GetComponent<ItemIcon>().SetUniformIcon();
            }
            else if (prize.reward_type == LdbPresent.PresentType.Emblem)
            {
                gameObject.transform.Find("ItemIcon(Clone)").GetComponent<ItemIcon>().SetEmblemIcon();
            }
            else if (prize.reward_type == LdbPresent.PresentType.GbPass)
            {
                gameObject.transform.Find("ItemIcon(Clone)").GetComponent<ItemIcon>().SetGbPassIcon();
            }
        }
    }

    /// <summary>
    /// Scans the three columns of row leagueNum - 1 for the entry whose status equals the slot
    /// index; league 3 with slot 1, for example, checks allReward[2,0..2] for status 1. With no
    /// match it returns a default entry.
    /// </summary>
    private LdbLeagueInfo.LeagueAllReward GetPrize(int condition, LdbLeagueInfo.LeagueAllReward[,] allReward)
    {
        for (int i = 0; i < 3; i++)
        {
            LdbLeagueInfo.LeagueAllReward result = allReward[leagueNum - 1, i];
            if (result.status == condition)
            {
                return result;
            }
        }
        return default(LdbLeagueInfo.LeagueAllReward);
    }
}
