/*
 * Horizontal paging for the ranking screens. Subclasses put one page per table into
 * contentsParent, 640 units apart, and set titleList, numberOfTables and currentTableIndex. Update
 * records the panel x before and after each movement. When a drag ends, CenterOnNearestTable
 * compares those two values and picks the next, previous or current page, then the Scroll methods
 * spring the panel there. When the spring finishes, the next and previous buttons are refreshed
 * from currentTableIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class ui_represent_ranking_base : SeqBase {

    public GameObject contentsParent;
    protected List<GameObject> titleList;
    protected UIDraggablePanel draggablePanel;

    public GameObject lableParent;
    public GameObject nextButton;
    public GameObject prevButton;

    protected int numberOfTables;
    protected int currentTableIndex;

    protected float currentOffsetX;
    protected float lastOffsetX;

    /// <summary>
    /// This equals the spacing the subclasses use when they place pages.
    /// </summary>
    protected float offsetBetweenTables = 640.0f;

    protected bool enablePaging = true;

    /// <summary>
    /// Only y and z of this value are pinned on lableParent each frame; x is 0, so it does not
    /// change any scroll target.
    /// </summary>
    protected Vector3 selectClipOffset = new Vector3(0.0f, -10.0f, -1.0f); // 固定

    protected bool first_flag = true;

    // Use this for initialization
    public virtual void Awake () {
        //イベントリスナー設定
        draggablePanel = contentsParent.GetComponent<UIDraggablePanel>();
        // Snapping to a page starts only when a drag ends.
        draggablePanel.onDragFinished = OnDragFinished;
        draggablePanel.repositionClipping = true;
        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.ShowFooter();

        on_back_button = TouchBackButton;
    }

    public virtual void Start () {
        // Next is enabled while currentTableIndex + 1 < numberOfTables, and previous while
        // currentTableIndex > 0. For example, with 3 tables and index 2, next is off and previous
        // is on.
        int table_index = Mathf.Min(numberOfTables, currentTableIndex + 1);
        EnableNextButton(table_index < numberOfTables);
        int prev_table_index = Mathf.Max(-1, currentTableIndex - 1);
        EnablePrevButton(prev_table_index > -1);
        lableParent.transform.localPosition = selectClipOffset;
    }

    public virtual void Update(){
        //ドラッグするとpanelの座標が飛ぶので、旧位置を保存しておく
        Vector3 positionOfPanel = draggablePanel.gameObject.transform.localPosition;
        // lastOffsetX changes only when the panel moves, so after a drag it holds the position one
        // moving frame before the end, not where the drag began.
        if (currentOffsetX != positionOfPanel.x)
        {
            lastOffsetX = currentOffsetX;
            currentOffsetX = positionOfPanel.x;
        }

        var temp = lableParent.transform.localPosition;
        temp.y = selectClipOffset.y;
        temp.z = selectClipOffset.z;
        // ラベル側のクリッピングの影響を受けなくする
        lableParent.transform.localPosition = temp;
    }

    //drag終了後リスナー
    void OnDragFinished()
    {
        CenterOnNearestTable();
        int table_index = Mathf.Min(numberOfTables, currentTableIndex + 1);
        EnableNextButton(table_index < numberOfTables);
        int prev_table_index = Mathf.Max(-1, currentTableIndex - 1);
        EnablePrevButton(prev_table_index > -1);
    }

	void OnSpringFinished() {
        int table_index = Mathf.Min(numberOfTables, currentTableIndex + 1);
        EnableNextButton(table_index < numberOfTables);
        int prev_table_index = Mathf.Max(-1, currentTableIndex - 1);
        EnablePrevButton(prev_table_index > -1);
	}

    void InitTourokuNaviButtons()
    {
        nextButton.GetComponent<UIButton>().isEnabled = false;
        prevButton.GetComponent<UIButton>().isEnabled = false;

        int table_index = Mathf.Min(numberOfTables, currentTableIndex + 1);
        EnableNextButton(table_index < numberOfTables);
        int prev_table_index = Mathf.Max(-1, currentTableIndex - 1);
        EnablePrevButton(prev_table_index > -1);

    }

    void EnableNextButton(bool enable)
    {
        nextButton.GetComponent<UIButton>().isEnabled = enable;
    }

    void EnablePrevButton(bool enable)
    {
        prevButton.GetComponent<UIButton>().isEnabled = enable;
    }

    //テーブルを1枚遷移する
    void ScrollNextTable()
    {
        if(draggablePanel != null)
        {
            // On the last page, index equals numberOfTables, so the panel springs back to the
            // current page instead.
            int index = Mathf.Min(numberOfTables, currentTableIndex + 1);
            if (index < numberOfTables)
            {
                GameObject temp = titleList[index];
                Vector3 targetPos = temp.transform.localPosition;

                // Pages sit at x = -640·k, so the panel has to move the opposite way; a page at
                // -640 needs the panel at 640.
                targetPos.x = -targetPos.x;
                //Panel座標が移動させていないにもズレてるのは何故？
                targetPos.y = selectClipOffset.y;
                targetPos.z = selectClipOffset.z;
                targetPos.x = targetPos.x + selectClipOffset.x;
                SpringPanel.Begin(draggablePanel.gameObject, targetPos, 8.0f);
                SpringPanel sp = draggablePanel.gameObject.GetComponent<SpringPanel>();
                // The finish handler is set on the SpringPanel that Begin has just started on the
                // panel object, so the buttons refresh only after the spring stops.
                sp.onFinished = OnSpringFinished;

                // The index is updated when the spring starts, not when it finishes.
                currentTableIndex = index;

            }
            else
            {
                ScrollCurrentTable();
            }
        }
    }

    //テーブルを1枚遷移させたきたる
    void ScrollPrevTable()
    {
        if (draggablePanel != null)
        {
            int index = Mathf.Max(-1, currentTableIndex - 1);
            if (index > -1)
            {
                GameObject temp = titleList[index];
                Vector3 targetPos = temp.transform.localPosition;

                targetPos.x = -targetPos.x;
                //Panel座標が移動させていないにもズレてるのは何故？
                targetPos.y = selectClipOffset.y;
                targetPos.z = selectClipOffset.z;
                targetPos.x = targetPos.x + selectClipOffset.x;

                SpringPanel.Begin(draggablePanel.gameObject, targetPos, 8.0f);
                SpringPanel sp = draggablePanel.gameObject.GetComponent<SpringPanel>();
                sp.onFinished = OnSpringFinished;

                currentTableIndex = index;

            }
            else
            {
                ScrollCurrentTable();
            }
        }
    }

    //現在のテーブルにスクロールさせる（隙間まわし用）
    void ScrollCurrentTable()
    {
        if (draggablePanel != null)
        {
            // A negative index makes no move and leaves the buttons as they are. Without a panel,
            // the buttons are still refreshed through the else branch.
            int index = Mathf.Max(-1, currentTableIndex);
            if (index > -1)
            {
                GameObject temp = titleList[index];
                Vector3 targetPos = temp.transform.localPosition;

                targetPos.x = -targetPos.x;
                //Panel座標が移動させていないにもズレてるのは何故？
                targetPos.y = selectClipOffset.y;
                targetPos.z = selectClipOffset.z;
                targetPos.x = targetPos.x + selectClipOffset.x;

                SpringPanel.Begin(draggablePanel.gameObject, targetPos, 8.0f);
                SpringPanel sp = draggablePanel.gameObject.GetComponent<SpringPanel>();
                sp.onFinished = OnSpringFinished;

            }

        }
        else
        {
            OnSpringFinished();
        }
    }

    //近くのテーブルに移動させる（隙間埋め用）
    void CenterOnNearestTable()
    {
        float current = Mathf.Abs(currentOffsetX);
        float old = Mathf.Abs(lastOffsetX);

        //テーブルを何枚スクロールしたか（正負の値で方向判定）
        float result = Mathf.Floor(current) - Mathf.Floor(old);

        // An empty list returns before the index below is used.
        if(titleList == null || titleList.Count == 0)
        {
            return;
        }

        GameObject tgtObj = titleList[currentTableIndex];
        Vector3 targetPos = tgtObj.gameObject.transform.localPosition;
        targetPos.x = -targetPos.x;
        targetPos.y = selectClipOffset.y;
        targetPos.z = selectClipOffset.z;
        targetPos.x = targetPos.x - selectClipOffset.x;
        float targetPosX = targetPos.x;

        // Page targets are 0 or positive. For example, with the current target at 0, a last step
        // from 95.2 to 100.7 gives result 5 and a position past the target, so the previous page
        // (smaller index, target 640) is chosen.
        if (result < 0 && currentOffsetX < targetPosX)
        {
            ScrollNextTable();
        }
        else if (0 < result && targetPosX < currentOffsetX)
        {
            ScrollPrevTable();
        }
        else
        {
           ScrollCurrentTable();
        }

    }

    void TouchBackButton()
    {
        // 戻るボタン押下処理
        if (SequenceManager.Instance.IsChanging())
        {
            return;
        }
        TouchBack();
    }
}
