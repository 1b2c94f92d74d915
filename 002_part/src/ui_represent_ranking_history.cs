/*
 * Ranking history screen with one page per entry of rank_history.rank_infos, paged by the base
 * class. Awake selects the last entry, and InitTourokuTables builds the pages in array order. Each
 * page gets its entry, the user id, whether it is last, the next entry's phase name and the text
 * "集計中". Pages other than the last are lifted out of view during the opening animation and lowered
 * again after 0.6 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_represent_ranking_history : ui_represent_ranking_base {

	// Use this for initialization
    public override void Awake()
    {
        base.Awake();

        LdbRepresent lRep = LDBManager.Instance.GetTable<LdbRepresent>();
        // An empty history gives index -1 and no tables, so both buttons stay disabled and
        // CenterOnNearestTable returns at once.
        currentTableIndex = lRep.rank_history.rank_infos.Length - 1;
        numberOfTables = lRep.rank_history.rank_infos.Length;
    }

    public override void Start () {
        StartCoroutine(InitTourokuTables());
    	base.Start();
	}
	
	// Update is called once per frame
	public override void Update () {
        base.Update();
	}

    IEnumerator InitTourokuTables()
    {
        if (titleList == null)
        {
            titleList = new List<GameObject>();
        }

        LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();

        //順位
        for (int i = 0; i < lr.rank_history.rank_infos.Length; i++)
        {
            GameObject tgtTable = null;
            string path;
            path = "Prefabs/UI_Parts/EventTop/Represent/RepresentRankingHistoryContents";
            tgtTable = NGUITools.AddChild(contentsParent, Resources.Load(path) as GameObject);

            RepresentRankingHistoryContents tgtContents = tgtTable.GetComponent<RepresentRankingHistoryContents>();
            if (tgtContents != null)
            {
                bool isLast = i == lr.rank_history.rank_infos.Length - 1;
                // Entry i gets the phase name of entry i+1; for 3 entries, entry 0 gets entry 1's
                // name and entry 2 gets an empty string.
                string previousPhaseName = !isLast ? lr.rank_history.rank_infos[i + 1].phase_name : string.Empty;

                tgtContents.init(lr.rank_history.rank_infos[i], lr.rank_history.user_id, isLast,previousPhaseName, "集計中");
            }

            titleList.Add(tgtTable);
            // The lift is applied before the position step below, which sets only x and z, so the
            // added y is kept.
            if (i != lr.rank_history.rank_infos.Length - 1)
            {
                //アニメーション終了後邪魔なので移動させておく
                tgtTable.transform.localPosition += new Vector3(0.0f, 10000.0f, 0.0f);
            }


            // 位置調整
            var temp = tgtTable.transform;
            Vector3 localPosition = temp.localPosition;
            // The last entry lands at x 0 and earlier ones to the left; for 3 entries, x is -1280,
            // -640 and 0.
            localPosition.x = -offsetBetweenTables * (lr.rank_history.rank_infos.Length - 1 - i);
            localPosition.z = 0.0f;
            temp.localPosition = localPosition;
        }

        yield return new WaitForSeconds(0.6f);
        //アニメーション終了後邪魔なので移動させる
        for (int i = titleList.Count - 1; i >= 0; i--)
        {
            // Lowering every entry except the last undoes the 10000-unit lift applied during
            // creation.
            if (i != titleList.Count - 1)
            {
                //アニメーション終了後邪魔なので移動させておく
                titleList[i].transform.localPosition -= new Vector3(0.0f, 10000.0f, 0.0f);
            }
        }


    }
}
