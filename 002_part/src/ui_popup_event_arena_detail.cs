/*
 * Fills the arena detail popup. Init starts SetContents by name; it downloads and places the
 * description banner, sets the variable and fixed texts, and stacks them top-down with spacing. If
 * the content is shorter than the clip window, it shrinks the scroll area to fit, then resizes the
 * popup. OnDestroy stops the coroutine by the same name so a popup closed mid-download does not
 * keep laying out.
 */
using UnityEngine;
using System.Collections;

public class ui_popup_event_arena_detail : SeqPopup
{
    [SerializeField]
    private GameObject			    go_contents_root		    = null;
    [SerializeField]
    private GameObject              go_banner_root              = null;
    [SerializeField]
    private UILabel				    label_variable			    = null;
    [SerializeField]
    private UILabel					label_fixed					= null;
	[SerializeField]
	private Transform				contents_scroll_bar_root	= null;
	[SerializeField]
	private Transform				contents_scroll_bar_back	= null;
	[SerializeField]
	private Transform				contents_scroll_bar_fore	= null;
	[SerializeField]
	private Transform				contents_scroll_panel		= null;
	[SerializeField]
	private UIPanel					contents_ui_panel			= null;
    /// <summary>
    /// Vertical gap added after the banner and after the variable label.
    /// </summary>
    public float				    space					    = 0;

	private void Awake()
	{
		// The hardware back button closes the popup through OnClickClose, with no sequence to
		// return to.
		this.canReturnByHWButton = true;
		this.back_sequence = string.Empty;
		this.on_back_button = OnClickClose;
	}

	public void Init()
	{
        // Started by string name so that StopCoroutine("SetContents") in OnDestroy can stop it.
        this.StartCoroutine("SetContents");
    }

    private IEnumerator SetContents()
    {
        LdbArena la = LDBManager.Instance.GetTable<LdbArena>();
        GameObject go_banner = null;

        // An id of zero or more triggers a download; a negative id leaves go_banner null and skips
        // its height.
        if (0 <= la.EventDescBannerId)
        {
            BannerManager.Instance.StartDownload(new int[] { la.EventDescBannerId });
            // This waits until loading is done.
            while (BannerManager.Instance.isLoading())
                yield return null;

            go_banner = BannerManager.Instance.CreateBannerSprite(la.EventDescBannerId, this.go_banner_root, Vector3.zero, Vector3.zero);

            // 上端基準の配置に変更
            UISprite sp = go_banner.GetComponent<UISprite>();
            Vector3 pos = sp.transform.localPosition;
            float y = pos.y;
            if (null != sp)
                sp.pivot = UIWidget.Pivot.Top;
            // The y read before the pivot change is written back, so the banner's top edge sits at
            // the original y.
            sp.transform.localPosition = new Vector3(sp.transform.localPosition.x, y, sp.transform.localPosition.z);

            // Waits one or two frames so the banner sprite is set up before its bounds are
            // measured.
            if (BannerManager.Instance.isReadyData(la.EventDescBannerId) == false)
                yield return null;
            yield return null;
        }

        this.label_variable.text = la.EventDescText;
        this.label_fixed.text = string.Format(
            "アリーナ戦とは、全国のユーザーと試合を行い、競い合うモードです。\n\n" +
            "試合に勝利すると「[FFFF00]勝利数賞品[-]」、「[FFFF00]グレードアップ賞品[-]」、「[FFFF00]完走賞品[-]」など賞品が獲得できます。" +
            "アリーナ戦に勝利した回数が多いほど、賞品が豪華になります。\n\n" +
            "ルールの詳細はヘルプで、賞品の詳細は「賞品一覧」で確認できます。");

        // Running offset: each piece is placed at -totalHeight. E.g. a banner 200 high with space
        // 10 puts the variable label at -210; if it is 60 high, the fixed label goes at -280.
        float totalHeight = 0f;

        if (null != go_banner)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(this.go_banner_root.transform, go_banner.transform);
            totalHeight += b.size.y;
            totalHeight += this.space;
        }
        if (false == string.IsNullOrEmpty(this.label_variable.text))
        {
            Vector3 pos = this.label_variable.transform.localPosition;
            pos.y = -totalHeight;
            this.label_variable.transform.localPosition = pos;
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(this.go_contents_root.transform, this.label_variable.transform);
            totalHeight += b.size.y;
            totalHeight += this.space;
        }
        {
            Vector3 pos = this.label_fixed.transform.localPosition;
            pos.y = -totalHeight;
            this.label_fixed.transform.localPosition = pos;
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(this.go_contents_root.transform, this.label_fixed.transform);
            totalHeight += b.size.y;
        }

        // The collider is fitted to all content widgets, so its height is the full content height.
        NGUITools.AddWidgetCollider(this.go_contents_root);
        BoxCollider collider = go_contents_root.GetComponent<BoxCollider>();
        Vector3 size = collider.size;
        float contents_height = size.y;
        // Only when the content is shorter than the clip height: e.g. 300 against 500 becomes 310
        // with 10 padding, so the bar root and panel move to y 155 and the clip centre to -155
        // with height 310.
        if (contents_height < contents_ui_panel.clipRange.w)
        {
            contents_height += 10f;
            contents_scroll_bar_root.localPosition = new Vector3(contents_scroll_bar_root.localPosition.x, contents_height / 2f, contents_scroll_bar_root.localPosition.z);
            contents_scroll_bar_back.localScale = new Vector3(contents_scroll_bar_back.localScale.x, contents_height, contents_scroll_bar_back.localScale.z);
            contents_scroll_bar_fore.localScale = new Vector3(contents_scroll_bar_back.localScale.x, contents_height, contents_scroll_bar_back.localScale.z);
            contents_scroll_panel.localPosition = new Vector3(contents_scroll_panel.localPosition.x, contents_height / 2f, contents_scroll_panel.localPosition.z);
            contents_ui_panel.clipRange = new Vector4(contents_ui_panel.clipRange.x, -(contents_height / 2f), contents_ui_panel.clipRange.z, contents_height);
        }

        this.gameObject.GetComponent<ResizePopup>().SizeToFit();

    }

    private void OnClickClose()
    {
		if (this.IsClosing) return;

        this.Close();
    }

    void OnDestroy()
    {
        base.OnDestroy();
        // Stops the layout if the popup is destroyed before the banner finishes loading.
        this.StopCoroutine("SetContents");
    }
}
