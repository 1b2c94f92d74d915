/*
 * Shows a pulldown list of club or nationality ids by their display names and reports the chosen
 * id to the caller. Init stores the inputs and starts a coroutine that turns each id into a name,
 * waits until the popup has finished opening, adds the pulldown and resizes the window. A pick
 * calls on_selected with the caller's index and the chosen id, then closes; the back button closes
 * without calling it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_dailygacha_setting_list : SeqPopup
{
    public enum Mode
    {
        Club,
        nationality
    }

    public ui_popup_dailygacha_setting_list.Mode mode;

    private System.Action<int, int> on_selected;
    
    [SerializeField]
    private GameObject pulldownWindowPrefab;

    private GameObject pulldown_window;
    
    [SerializeField]
    private UILabel label_title;

    private string title;

    [SerializeField]
    private GameObject contents_root;

    /// <summary>
    /// Passed back unchanged as the first argument of on_selected, so the caller can tell which
    /// request a pick belongs to.
    /// </summary>
    private int index;

    private List<int> list;

    private List<string> names;

    protected override void Start()
    {
        base.Start();
        this.canReturnByHWButton = true;
        this.back_sequence = string.Empty;
        this.on_back_button = new SeqPopup.OnBackButton(this.OnCancelled);
    }

    public void Init(ui_popup_dailygacha_setting_list.Mode _mode, int _index, string _title, List<int> _list, System.Action<int, int> _on_selected)
    {
        this.list = new List<int>();
        this.names = new List<string>();
        this.mode = _mode;
        this.index = _index;
        this.title = _title;
        this.list = _list;
        this.on_selected = _on_selected;
        base.StartCoroutine(this._init());
    }

    private IEnumerator _init()
    {
        this.label_title.text = this.title;
        if (this.list != null)
        {
            // names is built in the same order as list, so a pulldown row index is also an index
            // into list.
            for (int i = 0; i < this.list.Count; i++)
            {
                if (this.mode == ui_popup_dailygacha_setting_list.Mode.nationality)
                {
                    this.names.Add(LdbNationality.country_name[this.list[i]].name);
                }
                if (this.mode == ui_popup_dailygacha_setting_list.Mode.Club)
                {
                    string text = SkillData.clubTable[this.list[i]];
                    this.names.Add(text);
                }
            }
            // The pulldown is added only after is_opened turns true; a null list skips the
            // pulldown but still resizes the window.
            while (!this.is_opened)
            {
                yield return null;
            }
            this.pulldown_window = NGUITools.AddChild(this.contents_root, this.pulldownWindowPrefab);
            this.pulldown_window.GetComponent<PulldownWindow>().Init(this.names.ToArray(), new System.Action<int>(this.OnSelected), new Vector3(30f, 80f, -10f), 0, 480f, false);
        }
        base.gameObject.GetComponent<ResizePopup>().SizeToFit();
        NGUITools.AddWidgetCollider(base.gameObject.GetComponent<ResizePopup>().window.gameObject);
        yield break;
    }

    private void OnSelected(int _selected_index)
    {
        if (this.IsClosing)
        {
            return;
        }
        if (this.on_selected != null)
        {
            // Turns the row into an id: with list {12, 5, 40}, picking the second row passes 5.
            this.on_selected(this.index, this.list[_selected_index]);
        }
        this.Close();
    }

    private void OnCancelled()
    {
        if (this.IsClosing)
        {
            return;
        }
        this.Close();
    }
}
