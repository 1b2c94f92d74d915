/*
 * Popup for picking a club emblem or uniform, combining a ColorPalette color category (1 to 8,
 * with 8 the EX entry) and a ScrollSelector number into one id through SelectID. Start shows
 * exPanel only when the first EX id for the current popup type exists and is not -1. It then waits
 * until is_opened before drawing all scroll items. The palette and scroller call back into
 * UpdateObject and UpdateObjectAll when color or position changes. onFinish fires from OnDestroy
 * only when the decision button closed the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClubEditSelectPopup : SeqPopup
{

    public delegate void OnFinish(PopupType type);

    public enum PopupType
    {
        EmblemSelectPopup,
        UniformSelectPopup
    }

    public OnFinish onFinish;

    public ui_club_edit_top clubEditTop;
    public ColorPalette colorPalette;
    public ScrollSelector scrollSelector;
    protected PopupType type;

    private bool isTouch = false;

    public GameObject exPanel = null;

    /// <summary>
    /// Emblem ids are color*10000+number, e.g. color 3 and number 12 give 30012, and EX gives
    /// 70000+number. Uniform ids are color*1000+number, e.g. 2 and 5 give 2005, and EX gives
    /// 600+number. Any other type returns 0.
    /// </summary>
    public int SelectID
    {
        get
        {
            if (type == PopupType.EmblemSelectPopup)
            {
                if (colorPalette.SelectColor != 8) return colorPalette.SelectColor * 10000 + scrollSelector.SelectNumber;
                else return 70000 + scrollSelector.SelectNumber;
            }
            else if (type == PopupType.UniformSelectPopup)
            {
                if (colorPalette.SelectColor != 8) return colorPalette.SelectColor * 1000 + scrollSelector.SelectNumber;
                else return 600 + scrollSelector.SelectNumber;
            }
            else
            {
                return 0;
            }
        }

        set
        {
            if (type == PopupType.EmblemSelectPopup)
            {
                // Emblem ids in the 70000 range are EX: the selector index becomes the id's
                // position in ExEmblemIds. If the id is absent the index keeps its old value; with
                // duplicates the last match wins.
                if (value / 10000 != 7)
                {
                    colorPalette.SelectColor = (int)LoadABEmblem.Instance.GetCategory(value);
                    scrollSelector.SelectNumber = LoadABEmblem.Instance.GetTextuerNo(value);
                }
                else
                {
                    colorPalette.SelectColor = 8;
                    scrollSelector.SelectNumber = LoadABEmblem.Instance.GetTextuerNo(value);
                    LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
                    for (int i = 0; i < ldbUser.ExEmblemIds.Length; ++i)
                    {
                        if (ldbUser.ExEmblemIds[i] == value) scrollSelector.SelectIndex = i;
                    }
                }
            }
            else if (type == PopupType.UniformSelectPopup)
            {
                // Uniform ids split by division, e.g. 2005 gives color 2 and number 5. Ids in the
                // 600s are EX, e.g. 612 gives color 8 and number 12, with the index searched in
                // ExUniformIds.
                if (value / 100 != 6)
                {
                    colorPalette.SelectColor = value / 1000;
                    scrollSelector.SelectNumber = value % 1000;
                }
                else
                {
                    colorPalette.SelectColor = 8;
                    scrollSelector.SelectNumber = value % 100;
                    LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
                    for (int i = 0; i < ldbUser.ExUniformIds.Length; ++i)
                    {
                        if (ldbUser.ExUniformIds[i] == value) scrollSelector.SelectIndex = i;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ScrollSelector reads this to pick the EX emblem or EX uniform list.
    /// </summary>
    public PopupType GetType { get { return type; } }

    protected override void Start()
    {
        base.Start();
        if(exPanel != null)
        {
            bool isOnExPanel = false;
            LdbUser ldbUser = LDBManager.Instance.GetTable<LdbUser>();
            // Only the first EX entry is checked; an empty list or -1 in slot 0 keeps exPanel
            // hidden.
            if(type == PopupType.EmblemSelectPopup && 1 <= ldbUser.ExEmblemIds.Length)
            {
                if (ldbUser.ExEmblemIds[0] != -1) isOnExPanel = true;
            }
            else if(type == PopupType.UniformSelectPopup && 1 <= ldbUser.ExUniformIds.Length)
            {
                if (ldbUser.ExUniformIds[0] != -1) isOnExPanel = true;
            }
            exPanel.SetActive(isOnExPanel);
        }
        // Drawing is deferred until the base popup reports is_opened.
        StartCoroutine("_waitOpen");
    }

    private IEnumerator _waitOpen()
    {
        while(!is_opened)
        {
            yield return null;
        }

        UpdateObjectAll();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // isTouch is set only by the decision button, so any other close destroys the popup
        // without calling onFinish.
        if(isTouch)
        {
            if (onFinish != null) onFinish(type);
        }
        
    }


    public void UpdateObject(int index)
    {
        scrollSelector.UpdateObject(colorPalette.SelectColor, index);
    }
    public void UpdateObjectAll()
    {
        scrollSelector.UpdateObjectAll(colorPalette.SelectColor);
    }

    private void TouchRightScrollButton()
    {
        // Right button moves items left and the left button moves them right; both are ignored
        // while the popup is closing.
        if (IsClosing) return;
        scrollSelector.ScrollToLeft();
    }

    private void TouchLeftScrollButton()
    {
        if (IsClosing) return;
        scrollSelector.ScrollToRight();
    }

    private void TouchDecisionButton()
    {
      if (IsClosing) return;
      // Flag is set before Close so OnDestroy can report the choice.
      isTouch = true;
      Close();
    }
}
