/*
 * Carousel of child objects for the club edit popup. Awake collects the children in order as
 * slots, objectDataArray holds each slot's position, scale and color, and slot 2 is the selected
 * center. A scroll first updates selectNumber (or, for color 8, selectIndex and the EX number) and
 * tweens every item one slot over. After duration it rotates objectList so the item that fell off
 * one end becomes the new item at the other end. Only that item is redrawn through the popup. All
 * items are snapped to their slot data, and the next scroll waits for updateObjectFinish.
 * Subclasses draw the content.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Target look of one slot; entries are indexed like objectList.
/// </summary>
[System.Serializable]
public class ScrollSelectorObjectData
{
    public Vector3 position;
    public Vector3 scale;
    public Color color;
}

public class ScrollSelector : MonoBehaviour
{
    public ClubEditSelectPopup clubEditSelectPopup;

    public float duration = 0.2f;

    /// <summary>
    /// Range for normal numbers, used by roundSelectNumber's single wrap.
    /// </summary>
    public int minNumber;
    public int maxNumber;
    public ScrollSelectorObjectData[] objectDataArray;

    protected int selectNumber;
    /// <summary>
    /// Cleared before a redraw and set by UpdateObject or UpdateObjectAll; _waitScroll keeps
    /// scrollDir set until it is true.
    /// </summary>
    protected bool updateObjectFinish;

    protected enum ScrollDir
    {
        None,
        Left,
        Right
    }

    /// <summary>
    /// Stays non-None while a scroll runs, so button presses in that time are ignored.
    /// </summary>
    private ScrollDir scrollDir;

    public GameObject[] flicks;

    protected List<GameObject> objectList = new List<GameObject>();
    /// <summary>
    /// -1 means no saved value; both are set to -1 in Awake.
    /// </summary>
    protected int preSelectNumber;
    protected int preSelectColor;
    protected int selectIndex;

    protected void Awake()
    {
        // Child order defines slot order, so objectDataArray needs at least as many entries as
        // there are children.
        for (int i = 0; i < transform.childCount; ++i)
        {
            objectList.Add(transform.GetChild(i).gameObject);
        }
        preSelectNumber = -1;
        preSelectColor = -1;
    }

    public int SelectNumber
    {
        get
        {
            return selectNumber;
        }

        set
        {
            selectNumber = value;
        }
    }

    public int SelectIndex
    {
        get
        {
            return selectIndex;
        }

        set
        {
            selectIndex = value;
        }
    }

    /// <summary>
    /// Base versions draw nothing but still set the flag so a scroll can finish.
    /// </summary>
    public virtual void UpdateObject(int color, int index)
    {
        updateObjectFinish = true;
    }
    public virtual void UpdateObjectAll(int color)
    {
        updateObjectFinish = true;
    }

    /**
     * 右にスクロールするボタン
     */
    public void ScrollToRight()
    {
        if (scrollDir != ScrollDir.None) return;
        scrollDir = ScrollDir.Right;

        // For EX, the index moves and the number is looked up in the list for the popup type: 1 is
        // emblems, 2 is uniforms.
        if (clubEditSelectPopup.colorPalette.SelectColor == 8)
        {
            if (clubEditSelectPopup.GetType == ClubEditSelectPopup.PopupType.EmblemSelectPopup)
                selectNumber = roundSelectExNumberFromIndex(--selectIndex, 1);
            if (clubEditSelectPopup.GetType == ClubEditSelectPopup.PopupType.UniformSelectPopup)
                selectNumber = roundSelectExNumberFromIndex(--selectIndex, 2);
        }
        else
        {
            selectNumber = roundSelectNumber(--selectNumber);
        }
        // Every item but the last tweens to the next slot; only items entering slots 2 and 3 also
        // tween scale and color. The last item is moved to slot 0 by _waitScroll.
        for (int i = 0; i < objectList.Count - 1; ++i)
        {
            TweenPosition.Begin(objectList[i], duration, objectDataArray[i + 1].position);
            if (i == 1 || i == 2)
            {
                TweenScale.Begin(objectList[i], duration, objectDataArray[i + 1].scale);
                TweenColor.Begin(objectList[i], duration, objectDataArray[i + 1].color);
            }
        }


        StartCoroutine("_waitScroll", true);
    }

    /**
     * 左にスクロールするボタン
     */
    public void ScrollToLeft()
    {
        if (scrollDir != ScrollDir.None) return;
        scrollDir = ScrollDir.Left;

        if (clubEditSelectPopup.colorPalette.SelectColor == 8)
        {
            if (clubEditSelectPopup.GetType == ClubEditSelectPopup.PopupType.EmblemSelectPopup)
                selectNumber = roundSelectExNumberFromIndex(++selectIndex, 1);
            if (clubEditSelectPopup.GetType == ClubEditSelectPopup.PopupType.UniformSelectPopup)
                selectNumber = roundSelectExNumberFromIndex(++selectIndex, 2);
        }
        else
        {
            selectNumber = roundSelectNumber(++selectNumber);
        }
        // Mirror of ScrollToRight: each item but the first tweens to the previous slot, and scale
        // and color tween only into slots 1 and 2.
        for (int i = objectList.Count - 1; 0 < i; --i)
        {
            TweenPosition.Begin(objectList[i], duration, objectDataArray[i - 1].position);
            if (i == 2 || i == 3)
            {
                TweenScale.Begin(objectList[i], duration, objectDataArray[i - 1].scale);
                TweenColor.Begin(objectList[i], duration, objectDataArray[i - 1].color);
            }
        }

        StartCoroutine("_waitScroll", false);
    }

    /**
     * ナンバー制限内におさめる.0の手前で6、7の中間で7を返す
     */
    protected int roundSelectNumber(int number)
    {
        // Wraps once by maxNumber, e.g. min 1 and max 7 give 0 → 7 and 8 → 1; values in range are
        // returned unchanged.
        if (number < minNumber)
        {
            return number + maxNumber;
        }
        else if (maxNumber < number)
        {
            return number - maxNumber;
        }
        return number;
    }

    /**
     * EXのインデックスを範囲内におさめ、対応するナンバーを返す
     */
    protected int roundSelectExNumberFromIndex(int number, int type)
    {
        // Wraps the index once, writes the wrapped value back into selectIndex and returns the
        // entry's number. Uniform numbers are id % 100, and emblem numbers come from GetTextuerNo.
        // e.g. 3 uniform ids and index -1 give selectIndex 2 and the last id's number. With one
        // id, selectIndex stays as passed. Other types return the index unchanged.
        LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
        int[] ex_uniformId = ldbUser.ExUniformIds;
        int[] ex_emblemId = ldbUser.ExEmblemIds;

        if (type == 2) //EX ユニフォーム
        {
            if (ex_uniformId.Length == 1)
            {
                return ex_uniformId[0] % 100;
            }
            else if (number < 0)
            {
                if(selectIndex < 0)
                {
                    selectIndex = number + ex_uniformId.Length; 
                }
                return ex_uniformId[number + ex_uniformId.Length] % 100;
            }
            else if (ex_uniformId.Length <= number)
            {
                if(ex_uniformId.Length <= selectIndex)
                {
                    selectIndex = number - ex_uniformId.Length;
                }
                return ex_uniformId[number - ex_uniformId.Length] % 100;
            }
            else
            {
                return ex_uniformId[number] % 100;
            }
        }
        else if(type == 1) //EX エンブレム
        {
            if (ex_emblemId.Length == 1)
            {
                return LoadABEmblem.Instance.GetTextuerNo(ex_emblemId[0]);
            }
            else if (number < 0)
            {
                if(selectIndex < 0)
                {
                    selectIndex = number + ex_emblemId.Length;
                }
                return LoadABEmblem.Instance.GetTextuerNo(ex_emblemId[number + ex_emblemId.Length]);
            }
            else if (ex_emblemId.Length <= number)
            {
                if (ex_emblemId.Length <= selectIndex)
                {
                    selectIndex = number - ex_emblemId.Length;
                }
                return LoadABEmblem.Instance.GetTextuerNo(ex_emblemId[number - ex_emblemId.Length]);
            }
            else
            {
                return LoadABEmblem.Instance.GetTextuerNo(ex_emblemId[number]);
            }
        }
        return number;
    }

    private IEnumerator _waitScroll(bool toRight)
    {
        // Waits for the tweens to finish before rearranging the list.
        yield return new WaitForSeconds(duration);

        updateObjectFinish = false;
        // Right scroll moves the last item to the front, e.g. [A,B,C,D,E] becomes [E,A,B,C,D], and
        // only slot 0 needs new content.
        if (scrollDir == ScrollDir.Right)
        {
            GameObject lastObject = objectList[objectList.Count - 1];
            for (int i = objectList.Count - 1; i > 0; --i)
            {
                objectList[i] = objectList[i - 1];
            }
            objectList[0] = lastObject;
            clubEditSelectPopup.UpdateObject(0);

        }
        else if (scrollDir == ScrollDir.Left)
        {
            // Left scroll moves the first item to the end, and only the last slot is redrawn.
            GameObject lastObject = objectList[0];
            for (int i = 0; i < objectList.Count - 1; ++i)
            {
                objectList[i] = objectList[i + 1];
            }
            objectList[objectList.Count - 1] = lastObject;
            clubEditSelectPopup.UpdateObject(objectList.Count - 1);
        }

        Reset();

        // The redraw may finish in a later frame; until then scrollDir blocks new scrolls.
        while (!updateObjectFinish)
        {
            yield return null;
        }

        scrollDir = ScrollDir.None;
    }

    protected void Reset()
    {
        // Tween components are destroyed so they stop driving the items, then every item is
        // snapped to its slot. Each item's first child UIWidget gets the slot color.
        UITweener[] tweenArray = GetComponentsInChildren<UITweener>();

        foreach (UITweener ut in tweenArray)
        {
            Destroy(ut);
        }

        for (int i = 0; i < objectList.Count; ++i)
        {
            objectList[i].transform.localPosition = objectDataArray[i].position;
            objectList[i].transform.localScale = objectDataArray[i].scale;
            objectList[i].GetComponentInChildren<UIWidget>().color = objectDataArray[i].color;
        }
    }
}
