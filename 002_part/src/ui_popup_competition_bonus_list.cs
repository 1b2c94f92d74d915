/*
 * Fills the competition bonus popup with one row for each bonus multiplier above 1. Rows are
 * stacked downward from the prefab's position, and each row shows the caption and the multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class ui_popup_competition_bonus_list : SeqPopup
{
    public GameObject bonusEntryPrefab;

    // Use this for initialization
    void Start()
    {
        // Call base function.
        base.Start();

        LdbCompetition ldb = LDBManager.Instance.GetTable<LdbCompetition>();
        var temp = new[]
        {
            new {caption = "対戦相手ボーナス", bonus = ldb.team_point.point_bonus},            
            new { caption = "CP消費アップボーナス", bonus = ldb.team_point.cp_bonus },
            new { caption = "逆転ボーナス", bonus = ldb.team_point.behind_bonus },
            new { caption = "フィーバータイムボーナス", bonus = ldb.team_point.fever_bonus },
        };
        List<GameObject> bonusEntries = new List<GameObject>();
        float yPos = -50;
        foreach (var t in temp)
        {
            // A multiplier of exactly 1 or less adds nothing, so it gets no row and leaves no gap.
            if (1 < t.bonus)
            {
                GameObject g = Instantiate(bonusEntryPrefab);
                bonusEntries.Add(g);
                g.transform.parent = gameObject.transform;
                g.transform.localScale = Vector3.one;
                Vector3 p = g.transform.localPosition;
                p.y += yPos;
                p.z = -10;
                // The first row sits 50 units below the prefab position and each later row 100
                // units lower: -50, -150, -250.
                yPos -= 100;
                g.transform.localPosition = p;
                UILabel title = g.transform.Find("Caption").gameObject.GetComponent<UILabel>();
                title.text = t.caption;
                UILabel contens = g.transform.Find("Bonus").gameObject.GetComponent<UILabel>();
                // The format prints at most two decimals without trailing zeros: 1.5 gives "1.5",
                // 2 gives "2", and 1.255 gives "1.26".
                contens.text = "= [ffff00]" + string.Format("{0:0.##}",t.bonus) + "倍";
            }
        }
    }

    public void OnClickClose()
    {
        Close();
    }
}
