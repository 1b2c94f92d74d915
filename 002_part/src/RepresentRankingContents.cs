/*
 * Builds the scrolling list of ranking banners for one phase of the represent event the user
 * joined. init collects rows as user id and order pairs. For the current phase these come from the
 * live adversary list with the own row merged in; for other phases they come from the stored
 * ranking_data. It then creates one RepresentRankingBanner per row, from the bottom up, and draws
 * a promotion line under the lowest row within the phase's border rank. In the current phase it
 * shows a mask and builds nothing when the round is not running or nobody has a rank yet;
 * otherwise a coroutine then sizes the parent's box collider to the finished list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RepresentRankingContents : MonoBehaviour {

    public UILabel titleLabel;
    public GameObject bannerPrefab;
    public GameObject bannerParent;
    public GameObject borderLine;
    public UISprite borderLineL;
    public UISprite borderLineR;
    public GameObject mask;

    /// <summary>
    /// Rewritten by every init call from IsRoundTime, and consulted only for the current phase.
    /// </summary>
    public bool isRound = true;

    public void init(int _phase_id, System.Action<int> _ontap_detail)
    {
        LdbRepresent represent = LDBManager.Instance.GetTable<LdbRepresent>();
        // Nothing is built when the user has joined no event.
        if (represent.JoinedEventId == -1)
        {
            return;
        }

        int eventId = represent.JoinedEventId;
        LdbRepresent.RepresentPhase phase = represent.represent_datas[eventId].phases[_phase_id];

        titleLabel.text = phase.name;
        bool isAllUnable = false;
        //全順位が-1だったら全員を参加させないように
        if (_phase_id == represent.represent_datas[eventId].phase_id)
        {
            // isAllUnable becomes true only for the current phase, when the own order is -1 and
            // the loop runs to the end without finding an adversary with another order; with no
            // adversaries at all it is also true.
            if (represent.represent_datas[eventId].order == -1)
            {
                int i = 0;
                for (; i < represent.represent_datas[eventId].adversary.Length; ++i)
                {
                    if(represent.represent_datas[eventId].adversary[i].order != -1)
                    {
                        break;
                    }
                }
                if(i >= represent.represent_datas[eventId].adversary.Length)
                {
                    isAllUnable = true;
                }
            }

        }
        else
        {
            isAllUnable = false;
        }

        if (represent.IsRoundTime(eventId))
        {
            isRound = true;
        }
        else
        {
            isRound = false;
        }

        // 対象のリストを生成
        List<Dictionary<string, int>> target_list = new List<Dictionary<string, int>>();
        // me is a single dictionary instance, and List.Contains matches it by reference; the
        // checks below rely on this to tell whether it was already added.
        Dictionary<string, int> me = new Dictionary<string, int>() {
			 { "user_id", LDBManager.Instance.GetTable<LdbLogin>().User_id },
			 { "order", represent.represent_datas[eventId].order },
		 };

        if (_phase_id == represent.represent_datas[eventId].phase_id)
        {
            // With no ranks yet, the own row goes first and the adversaries follow in stored
            // order, skipping user id -1.
            if (isAllUnable)
            {
                target_list.Add(me);

                foreach (var data in represent.represent_datas[eventId].adversary)
                {
                    // user_idを -1 にしているのは無効値
                    if (data.user_id != -1)
                    {
                        target_list.Add(new Dictionary<string, int>(){
                            { "user_id", data.user_id },
                            { "order", data.order }
                        });
                    }
                }

            }
            else
            {
                // Example: own order 4 and adversary orders 1, 2, 3, 5 give rows 1, 2, 3, own, 5.
                // Own order 12 with adversaries 1 to 10 is added by the check after the loop.
                foreach (var data in represent.represent_datas[eventId].adversary)
                {
                    // user_idを -1 にしているのは無効値
                    if (data.user_id != -1)
                    {
                        // The own row goes in just before the first adversary ranked at or below
                        // it, which keeps the list in rank order; Contains stops a second insert.
                        // An own rank of -1 is out of rank, so that row is left for the end.
                        if (represent.represent_datas[eventId].order != -1 && represent.represent_datas[eventId].order <= data.order && !target_list.Contains(me))
                        {
                            // 最初にlistに自分を入れると自分が2個はいっちゃう
                            target_list.Add(me);
                        }
                        target_list.Add(new Dictionary<string, int>(){
                            { "user_id", data.user_id },
                            { "order", data.order }
                        });
                    }
                }
                if (!target_list.Contains(me))
                {
                    // 自分の順位が10位以下だったとき用
                    target_list.Add(me);
                }
            }
        }
        else
        {
            // 前のフェーズはTOP10しか見れない仕様。なのでタップしたフェーズ情報で作る。
            foreach (var data in represent.represent_datas[eventId].ranking_data[_phase_id])
            {
                // Past phases show only the stored ranking for that phase; the own row is not
                // added.
                if (data.user_id != -1)
                {
                    target_list.Add(new Dictionary<string, int>(){
                        { "user_id", data.user_id },
                        { "order", data.order }
                    });
                }
            }
        }

        // 対象を元にボードを生成
        if(_phase_id == represent.represent_datas[eventId].phase_id) {
            // In the current phase, outside round time or with no ranks, the mask covers the area
            // and the method returns before creating any banner or starting the collider
            // coroutine.
            if (!isRound || isAllUnable) {

                mask.SetActive(true);

                    //バナー生成のLoopはスキップ
                    return;
            }
        }

		bool is_add_line = false;
        // Walks from the bottom row up, so the first ranked row found within border_rank is the lowest
        // promoted one and the line goes just under it.
        for (int i = target_list.Count - 1; i >= 0; i--)
        {
            var info = target_list[i];
            // 昇格の境界線
			if (!is_add_line && !isAllUnable && info["order"] != -1 && info["order"] <= phase.border_rank)
			{
                // At this point only rows below i have banners, so the shift that follows moves
                // exactly those rows down by the line's height plus its local y. Rows 0 to i are
                // created later at their normal places. Example: border_rank 3 with orders 1 to 5
                // triggers at i = 2; rows 3 and 4 move down, and the line goes to y -528.
                borderLine.SetActive(true);

                // 線を追加する位置を調整する
                foreach (Transform target in bannerParent.transform)
                {
                    if (!target.gameObject.Equals(borderLine))
                    {
                        Vector3 targetPos = target.localPosition;
                        targetPos.y -= NGUIMath.CalculateRelativeWidgetBounds(borderLine.transform).size.y + borderLine.transform.localPosition.y;
                        target.localPosition = targetPos;
                    }
                }
                // ボーダーラインに書くラベルのセット
                UILabel borderLabel = borderLine.GetComponentInChildren<UILabel>();
                // The label text is set only when a next phase exists; for the last phase the
                // prefab's text stays.
                if (_phase_id + 1 < represent.represent_datas[eventId].phases.Length)
                {
                    borderLabel.text = " " + phase.border_rank + "位以上で" + represent.represent_datas[eventId].phases[_phase_id + 1].name + "進出 ";
                }

                // Switching the label's pivot to Left and then Right lets its local x be read at
                // each edge. The distance from each side line to that edge becomes that line's x
                // scale, and the pivot returns to Center afterwards.
                borderLabel.pivot = UIWidget.Pivot.Left;
                float scaleX = Mathf.Abs(borderLineL.transform.localPosition.x - borderLabel.transform.localPosition.x);
                borderLineL.transform.localScale = new Vector3(scaleX, 1.0f, 1.0f);
                borderLabel.pivot = UIWidget.Pivot.Right;
                scaleX = Mathf.Abs(borderLineR.transform.localPosition.x - borderLabel.transform.localPosition.x);
                borderLineR.transform.localScale = new Vector3(scaleX, 1.0f, 1.0f);
                borderLabel.pivot = UIWidget.Pivot.Center;

                // -BANNER_HEIGHT * (i + 1) is the slot just under row i.
                borderLine.transform.localPosition = new Vector3(0, -RepresentRankingBanner.BANNER_HEIGHT * (i + 1), 0);

                is_add_line = true;
			}

            // バナー
            GameObject banner = NGUITools.AddChild(bannerParent, bannerPrefab);
            banner.transform.localPosition = new Vector3(0, -RepresentRankingBanner.BANNER_HEIGHT * i, 0);
            // Each banner loads its own figures from the tables by user id, so the order collected
            // here only decides its position and the border line.
            banner.GetComponent<RepresentRankingBanner>().Init(
                _userId: info["user_id"],
                _eventId: eventId, _phaseId: _phase_id,
                isRankCounting: isAllUnable,
                showRankBadge: true, onTapDetailButton: _ontap_detail
            );
        }

        // Sliderがスクロールしてくれないから、スライダーのコライダーに高さを渡してやる
        StartCoroutine("_initCollider");
    }

    /// <summary>
    /// Started by name from init, so the string there must match this method. It waits one frame so
    /// the new banners count in the bounds, then gives the collider screen width and the list
    /// height, with its centre half that height down: an 880-high list gets centre y -440. It does
    /// nothing if bannerParent has no BoxCollider.
    /// </summary>
    IEnumerator _initCollider()
    {
        BoxCollider collider = bannerParent.GetComponent<BoxCollider>();
        if (collider != null)
        {
            yield return null;
            float height = NGUIMath.CalculateRelativeWidgetBounds(bannerParent.transform).size.y;
            collider.center = new Vector3(0, -height * 0.5f, 0);
            collider.size = new Vector3(UiConfig.SCREEN_WIDTH, height, 0);
        }
    }
}
