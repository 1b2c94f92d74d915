/*
 * Builds a scrollable pulldown list. Init creates one PulldownListItem per name under the grid and
 * sizes the clip panel, grid cell width and three base frame pieces to the given width. It then
 * resizes the window height to a default row count, and shrinks it again when the whole list fits.
 * A clicked row calls SelectItem, which passes its index to the on_selected delegate. When
 * requested, Update shows or hides the top and bottom arrows from the scroll position, but only
 * after Init has run.
 */
using UnityEngine;

/// <summary>
/// プルダウンウィンドウ作成クラス
/// </summary>
public class PulldownWindow : MonoBehaviour {

	public Transform trContentsRoot;	//UIリストの親
	public UIPanel scroll_panel;		//UIスクロールパネル
	public GameObject grid;				//UIグリッド
	public GameObject itemPrefab;		//作るUIの内容

    System.Action<int> on_selected;		//決定したとき

    const float BASE_DEFAULT_HEIGHT = 300f;   //プルダウンウィンドウの基準となる高さ       

    public GameObject go_arrow_top;     //上矢印
    public GameObject go_arrow_bottom;  //下矢印

    public Transform tr_base_left;      //左底辺
    public Transform tr_base_center;    //中心
    public Transform tr_base_right;     //右底辺

    const float TOP_ARROW_YPOS = 136f;                 //上矢印の縦位置

    bool is_arrow_erase_at_scroll_end = false;  //スクロールが下まで行ったら下矢印を、上まで行ったら上矢印を消すか

    float contents_default_pos_y;   //ウィンドウ座標と開始点との差分
    int contents_count = 0;         //項目数
    bool is_initialized = false;

    void Awake()
    {
        // Read in Awake before any scrolling, so it is the grid's rest position used as the top
        // reference in Update.
        contents_default_pos_y = grid.transform.localPosition.y;
    }

    void Update()
    {
        //アルファスタートするのでウィンドウが出るまでスキップ
        if ( is_initialized && is_arrow_erase_at_scroll_end )
        {
            // begin is the rest position plus an 8-unit margin; end is content height minus
            // visible height minus 8, e.g. cellHeight 40, 10 rows and clip height 200 give 192.
            // The top arrow hides once grid plus panel offset is at or below begin.
            float begin = contents_default_pos_y + 8f;
            float end = (grid.GetComponent<UIGrid>().cellHeight * contents_count) - scroll_panel.clipRange.w - 8f;
            if (begin >= grid.transform.localPosition.y + scroll_panel.transform.localPosition.y)
            {
                go_arrow_top.SetActive(false);
            }
            else
            {
                go_arrow_top.SetActive(true);
            }

            // The bottom arrow hides once the scrolled distance from the rest position reaches
            // end.
            if (end <= grid.transform.localPosition.y - contents_default_pos_y + scroll_panel.transform.localPosition.y)
            {
                go_arrow_bottom.SetActive(false);
            }
            else
            {
                go_arrow_bottom.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each call adds rows to the grid without removing earlier ones; _cell_width defaults to 300.
    /// </summary>
    public void Init(string[] _names, System.Action<int> _on_selected, Vector3 _offset_position = default(Vector3), int _default_count = 0, float _cell_width = BASE_DEFAULT_HEIGHT, bool _is_arrow_erase_at_scroll_end = false)
    {
        on_selected = _on_selected;
        is_arrow_erase_at_scroll_end = _is_arrow_erase_at_scroll_end;

        contents_count = _names.Length;

        //UIリストを作る
        for (int i = 0; i < contents_count; i++)
        {
            GameObject go = NGUITools.AddChild(grid, itemPrefab);
            go.name = i.ToString();

            PulldownListItem item = go.GetComponent<PulldownListItem>();
            item.pulldownWindow = this;
            item.index = i;
            item.label.text = _names[i];
            // Label and highlight are 24 units narrower than the cell, e.g. width 300 gives 276.
            UI_PDP_Utils.SetUILabelWidth(item.label, _cell_width - 24f );

            item.background.transform.localScale = new Vector3(_cell_width - 24f, item.background.transform.localScale.y, item.background.transform.localScale.z);

            // The collider lets the row receive OnClick and OnPress.
            NGUITools.AddWidgetCollider(item.gameObject);
        }

        //相対位置調整
        if (null != trContentsRoot)
        {
            Vector3 vec = trContentsRoot.localPosition;
            vec += _offset_position;
            trContentsRoot.localPosition = vec;
        }

        // Only the clip width changes to the cell width; its center and height stay.
        scroll_panel.clipRange = new Vector4(scroll_panel.clipRange.x, scroll_panel.clipRange.y, _cell_width, scroll_panel.clipRange.w);

        grid.GetComponent<UIGrid>().cellWidth = _cell_width;

        //受け皿調整
        tr_base_left.localPosition = new Vector3(-(_cell_width - 2f) / 2f, tr_base_left.localPosition.y, tr_base_left.localPosition.z);
        // Center piece spans width-24 between side pieces at ±(width-2)/2, e.g. ±149 for width
        // 300.
        tr_base_center.localScale = new Vector3(_cell_width - 24f, tr_base_center.localScale.y, tr_base_center.localScale.z);
        tr_base_right.localPosition = new Vector3((_cell_width - 2f) / 2f, tr_base_right.localPosition.y, tr_base_right.localPosition.z);

        float cellHeight = grid.GetComponent<UIGrid>().cellHeight;  //セル高さは後で何回も使うのでとっておく

        if (0 < _default_count)
        {
            //初期表示数をセルの高さの倍数(詰められている)にあわせ直す
            float diff;

            // e.g. clip height 300, cellHeight 40 and count 5 give diff 100: height 200 and center
            // up 50, so the top edge stays. The base pieces lose 100 in y scale. A negative diff
            // grows everything the same way.
            diff = scroll_panel.clipRange.w - (cellHeight * _default_count);

            scroll_panel.clipRange =  new Vector4(scroll_panel.clipRange.x, scroll_panel.clipRange.y + diff / 2f, scroll_panel.clipRange.z, scroll_panel.clipRange.w - diff);

            tr_base_left.localScale = new Vector3(tr_base_left.localScale.x, tr_base_left.localScale.y - diff, tr_base_left.localScale.z);
            tr_base_center.localScale = new Vector3(tr_base_center.localScale.x, tr_base_center.localScale.y - diff, tr_base_center.localScale.z);
            tr_base_right.localScale = new Vector3(tr_base_right.localScale.x, tr_base_right.localScale.y - diff, tr_base_right.localScale.z);

            // Bottom arrow sits 24 units below the last default row, measured down from the top
            // arrow's y of 136.
            go_arrow_bottom.transform.SetLocalPositionY(TOP_ARROW_YPOS - cellHeight * _default_count - 24f );
        }

        if (cellHeight * contents_count <= scroll_panel.clipRange.w)
        {
            //項目以下にウィンドウ縦幅を調整
            float diff;

            // Same top-anchored shrink down to the content height, e.g. 3 rows of 40 in a clip of
            // 200 give diff 80 and height 120. Both arrows then stay hidden because no scrolling
            // is possible.
            diff = scroll_panel.clipRange.w - cellHeight * contents_count;

            scroll_panel.clipRange = new Vector4(scroll_panel.clipRange.x, scroll_panel.clipRange.y + diff / 2f, scroll_panel.clipRange.z, scroll_panel.clipRange.w - diff);

            tr_base_left.localScale = new Vector3(tr_base_left.localScale.x, tr_base_left.localScale.y - diff, tr_base_left.localScale.z);
            tr_base_center.localScale = new Vector3(tr_base_center.localScale.x, tr_base_center.localScale.y - diff, tr_base_center.localScale.z);
            tr_base_right.localScale = new Vector3(tr_base_right.localScale.x, tr_base_right.localScale.y - diff, tr_base_right.localScale.z);

            go_arrow_top.SetActive(false);
            go_arrow_bottom.SetActive(false);
            is_arrow_erase_at_scroll_end = false;
        }

        // Enables the arrow updates in Update.
        is_initialized = true;
    }

	/// <summary>
	/// リストで項目を決定.
	/// </summary>
	public void SelectItem( int itemIndex )
	{
		//--------------------------
		//外部に通知
		//--------------------------
		if( null != on_selected )
		{
			// The window does not close itself; the callback receives the 0-based row index.
			on_selected( itemIndex );
		}
	}
}
