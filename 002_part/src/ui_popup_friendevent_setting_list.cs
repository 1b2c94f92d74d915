/*
 * Shows a pulldown list in a popup and reports the picked value to a callback before closing. Init
 * stores the mode, slot index, title and ids, then starts a coroutine. The coroutine turns each id
 * into a display name for the mode and waits until the popup has opened before adding the
 * PulldownWindow. Selecting a row calls on_selected with the slot index and the matching id, while
 * the back button closes without calling it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_popup_friendevent_setting_list : SeqPopup
{
    public Mode mode;
    private System.Action<int, int> on_selected;
    [SerializeField] private GameObject pulldownWindowPrefab;
    private GameObject pulldown_window;
    [SerializeField] private UILabel label_title;
    private string title;
    [SerializeField] private GameObject contents_root;
    private int index;
    private List<int> list;
    private List<string> names;
    private string[] pulldown_type_master = new[] { "POW", "SPE", "TCH" };
    private string[] pulldown_rare_master = new[] { "★1以下", "★2以下", "★3以下", "★4以下", "★5以下", "★6以下", "★7以下" };
    private string costFormat = "{0}以下";
    public enum Mode
    {
        Club,
        nationality,
        Type,
        Rare,
        Cost,
    }
    protected override void Start()
    {
        base.Start();
        canReturnByHWButton = true;
        back_sequence = string.Empty;

        on_back_button = OnCancelled;
    }
    /// <summary>
    /// _index is not used here; it is handed back unchanged so the caller can tell which slot
    /// asked. _list is kept by reference, not copied.
    /// </summary>
    public void Init(Mode _mode, int _index, string _title, List<int> _list, System.Action<int, int> _on_selected)
    {
        list = new List<int>();
        names = new List<string>();
        mode = _mode;
        index = _index;
        title = _title;
        list = _list;
        on_selected = _on_selected;
        StartCoroutine(_init());
    }
    private IEnumerator _init()
    {
        label_title.text = title;

        // With a null list no pulldown is built, but the popup is still resized and given a
        // collider.
        if (list != null)
        {
            //  各モードに対するリストを値に置き換える
            for (int i = 0; i < list.Count; i++)
            {
                switch (mode)
                {
                    // 国籍の値に変換
                    case Mode.nationality:
                        names.Add(LdbNationality.country_name[list[i]].name);
                        break;
                    // クラブ名の値に変換
                    case Mode.Club:
                        string club = SkillData.clubTable[list[i]];
                        names.Add(club);
                        break;
                    case Mode.Type:
                        names.Add(pulldown_type_master[list[i]]);
                        break;
                    case Mode.Cost:
                        names.Add(string.Format(costFormat, list[i]));
                        break;
                    case Mode.Rare:
                        // Rare uses the row position, not the list value, so n entries show ★1 to
                        // ★n whatever ids they hold, and more than seven overrun the table.
                        names.Add(pulldown_rare_master[i]);
                        break;
                }
            }
            // The pulldown is added only once the open has finished.
            while (!is_opened)
            {
                yield return null;
            }
            pulldown_window = NGUITools.AddChild(contents_root, pulldownWindowPrefab);
            pulldown_window.GetComponent<PulldownWindow>().Init(names.ToArray(), OnSelected, new Vector3(30.0f, 80.0f, -10.0f), 0, 480.0f, false);
        }

        gameObject.GetComponent<ResizePopup>().SizeToFit();
        NGUITools.AddWidgetCollider(gameObject.GetComponent<ResizePopup>().window.gameObject);
    }

    /// <summary>
    /// 選択項目後の動作
    /// </summary>
    /// <param name="_selected_index"></param>
    private void OnSelected(int _selected_index)
    {
        if (IsClosing) { return; }

        if (on_selected != null)
        {
            // Maps the row back to its id, e.g. list [3, 7, 12] with row 1 reports 7.
            on_selected(index, list[_selected_index]);
        }

        Close();
    }

    private void OnCancelled()
    {
        // The IsClosing guard stops a second Close during the closing animation.
        if (IsClosing) { return; }

        Close();
    }
}
