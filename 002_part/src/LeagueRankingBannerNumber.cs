/*
 * Lowers each digit sprite's depth by its index, so earlier digits draw over later ones.
 */
using UnityEngine;

public class LeagueRankingBannerNumber : DisplayNumber
{
    public void AdjustDepth()
    {
        for (int i = 0; i < spr_num.Length; ++i)
        {
            spr_num[i].depth -= i;
        }
    }
}
