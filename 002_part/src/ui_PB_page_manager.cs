/*
 * Pages a present list through two ui_PB_page_controller instances that alternate by page parity,
 * with 20 presents per page. MakeList fills the controller for a page. ChangePage swaps which
 * controller is in view, then refreshes the prev and next buttons and the count labels, keeping
 * is_changeing_page true while it runs. Awake hides the navigation and labels until the first
 * ChangePage or SetInfo call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ui_PB_page_manager : MonoBehaviour
{
    public bool is_changeing_page;
    public ui_PB_page_controller[] controllers;

    public GameObject go_prev_btn;
    public UILabel label_prev_btn;
    private const string text_prev = "前の{0}件";

    public GameObject go_next_btn;
    public UILabel label_next_btn;
    private const string text_next = "次の{0}件";

    public UILabel label_count_and_max;
    private const string text_count_and_max = "{0} / {1}件";

    public UILabel label_a_to_b;
    private const string text_a_to_b = "{0}-{1}件を表示中";
    private const string text_a_to_b_0 = "0件を表示中";

    public UILabel label_selected;
    private const string text_selected = "現在選択数　{0} / {1}";

    /// <summary>
    /// One-based page number; the controller index is (page - 1) % 2.
    /// </summary>
    private int current_page = 1;

    private void Awake()
    {
        current_page = 1;
        is_changeing_page = false;
        go_prev_btn.SetActive( false );
        go_next_btn.SetActive( false );
        label_count_and_max.enabled = false;
        label_a_to_b.enabled = false;
        label_selected.enabled = false;
    }

    public bool MakeList( int page, PresentBanner.ClickIcon on_click_icon, PresentBannerSelectController.OnClickBanner on_click_banner )
    {
        // page must be at least 1. Pages 1 and 3 use controllers[0], and page 2 uses
        // controllers[1].
        return controllers[( page - 1 ) %2 ].MakeList( on_click_icon, on_click_banner );
    }

    public IEnumerator ChangePage( int page, int selected_count, bool with_anim = false )
    {
        is_changeing_page = true;
        Vector3 pos;
        // When the parity is unchanged, the same controller stays in place and no frame is
        // skipped. Otherwise the new controller moves to x 0 and the old one to x 640, and then
        // one frame passes.
        if( ( page - 1 ) % 2 != ( current_page - 1 ) % 2 ) {
            pos = controllers[( page - 1 ) % 2].transform.localPosition;
            pos.x = 0;
            controllers[( page - 1 ) % 2].transform.localPosition = pos;
            pos = controllers[( current_page - 1 ) % 2].transform.localPosition;
            pos.x = 640f;
            controllers[( current_page - 1 ) % 2].transform.localPosition = pos;
            yield return null;
        }
        current_page = page;
        SetButtons();
        SetInfo( selected_count );
        is_changeing_page = false;
    }

    private void SetButtons()
    {
        LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();
        // The previous button is shown from page 2 on.
        if( 1 >= current_page ) {
            go_prev_btn.SetActive( false );
        } else {
            go_prev_btn.SetActive( true );
            label_prev_btn.text = string.Format( text_prev, 20 );
        }
        // The next button appears only while presents remain past this page. Example: with 45
        // presents on page 2, 40 < 45 shows it, and since 60 > 45 its label uses 45 % 20 = 5.
        if( current_page * 20 >= lp.FilteredPresent_num ) {
            go_next_btn.SetActive( false );
        } else {
            go_next_btn.SetActive( true );
            label_next_btn.text = string.Format( text_next,
                ( ( current_page + 1 ) * 20 > lp.FilteredPresent_num ? lp.FilteredPresent_num % 20 : 20 ) );
        }
    }

    public void SetInfo( int selected_count )
    {
        LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();

        label_count_and_max.enabled = true;
        label_a_to_b.enabled = true;
        label_selected.enabled = true;

        // Shows the filtered count against a fixed 999.
        label_count_and_max.text = string.Format( text_count_and_max, lp.FilteredPresent_num, 999 );
        if( 0 >= lp.FilteredPresent_num ) {
            label_a_to_b.text = text_a_to_b_0;
        } else {
            // Example: page 3 of 45 presents shows 41-45.
            label_a_to_b.text = string.Format( text_a_to_b,
                ( current_page - 1 ) * 20 + 1, ( current_page * 20 > lp.FilteredPresent_num ? lp.FilteredPresent_num : current_page * 20 ) );
        }
        // Counts of 10 or more are wrapped in NGUI color markup so they render in red; the limit
        // shown is always 10.
        label_selected.text = string.Format( text_selected, ( selected_count < 10 ? selected_count.ToString( "d" ) : "[FF0000]" + selected_count.ToString( "d" ) + "[-]" ), 10 );
    }

    /// <summary>
    /// page_index is zero-based, unlike current_page.
    /// </summary>
    public void DestroyPresentBanner( int page_index )
    {
        controllers[page_index % 2].DestroyPresentBanner();
    }

    public void DestroyPresentBannerCurrentPage()
    {
        DestroyPresentBanner( current_page - 1 );
    }

    public void DestroyPresentBannerAllPage()
    {
        for( int i = 0; i < controllers.Length; i ++ ) {
            controllers[i].DestroyPresentBanner();
        }
    }
}
