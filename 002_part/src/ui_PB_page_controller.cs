/*
 * Fills one page of present banners from the LdbPresent table into a UIGrid inside a scroll panel.
 * Awake records the scroll panel's starting position and clip range. MakeList then clears the old
 * banners, instantiates up to 20 new ones, restores that recorded scroll state and repositions the
 * grid.
 */
using UnityEngine;

public class ui_PB_page_controller : MonoBehaviour
{
    public GameObject bannerPrefab;
    public GameObject bannerParent;
    public UIPanel scrollPanel;

    private Vector3 def_scrPane_pos = Vector3.zero;
    private Vector4 def_scrPane_clip_pos = Vector4.zero;

    private void Awake()
    {
        def_scrPane_pos = scrollPanel.gameObject.transform.localPosition;
        def_scrPane_clip_pos = scrollPanel.clipRange;
    }

    public bool MakeList( PresentBanner.ClickIcon on_click_icon, PresentBannerSelectController.OnClickBanner on_click_banner )
    {
        // Ends true only if every banner created is a Player present, and stays true when the
        // table is empty; any non-player present sets it to false for good.
        bool first_is_player = true;
        LdbPresent lp = LDBManager.Instance.GetTable<LdbPresent>();
        DestroyPresentBanner();
        if( 0 < lp.Presents.Length ) {
            string last_banner_name = null;
            // At most 20 banners are created, the same page size ui_PB_page_manager counts with.
            for( int i = 0; i < lp.Presents. Length && i < 20; i ++ ) {
                GameObject banner = NGUITools.AddChild( bannerParent, bannerPrefab );
                // The get button is turned off and only icon clicks are forwarded; the select
                // controller uses both the badge and the mask.
                banner.GetComponent<PresentBanner>().Init( lp.Presents[i],null,false,null,on_click_icon );
                banner.GetComponent<PresentBannerSelectController>().Init( lp.Presents[i], on_click_banner, true, true );

                if( lp.Presents[i].type == LdbPresent.PresentType.Player ) {
                    if( first_is_player ) {
                        first_is_player = true;
                    } else {
                        first_is_player = false;
                    }
                } else {
                    first_is_player = false;
                }

                if( i == lp.Presents.Length - 1 ) {
                    last_banner_name = banner.gameObject.name;
                }
            }
            // Puts the scroll panel back to the position and clip range recorded in Awake, so the
            // new list does not keep the old scroll offset.
            scrollPanel.gameObject.transform.localPosition = def_scrPane_pos;
            scrollPanel.clipRange = def_scrPane_clip_pos;
        }
        bannerParent.GetComponent<UIGrid>().Reposition();
        return first_is_player;
    }

    public void DestroyPresentBanner()
    {
        // Walks the children from last to first. DestroyImmediate removes them at once, so the
        // grid in MakeList sees only the new banners when it repositions.
        for( int i = bannerParent.transform.childCount - 1; 0 <= i; i -- ) {
            Transform child = bannerParent.transform.GetChild( i );
            if( null != child ) {
                // プレハブの破棄
                DestroyImmediate( child.gameObject );
            }
        }
    }
}
