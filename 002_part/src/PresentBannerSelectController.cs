/*
 * Controls how one present banner looks when it is picked in a multi-select list. Init stores the
 * present, a click callback and whether the badge and mask are used. Select shows a numbered badge
 * and the mask, and Cancel hides both; both calls also swap the name and description label colors.
 * A click on the banner is handed back to the owner together with this controller.
 */
using UnityEngine;

public class PresentBannerSelectController : MonoBehaviour
{
    /// <summary>
    /// Normal and masked label colors; the masked variants are darker and are applied while the
    /// banner is selected.
    /// </summary>
    public Color color_present_name = new Color(1f, 1f, 1f, 1f);
    public Color color_present_name_mask = new Color(0.5019608f, 0.5019608f, 0.5019608f, 1f);
    public Color color_present_desc = new Color(1f, 0f, 0f, 1f);
    public Color color_present_desc_mask = new Color(0.5019608f, 0f, 0f, 1f);

    public GameObject go_badge;
    public UILabel label_number;
    public GameObject go_mask;
    public GameObject go_frame;
    public UILabel label_present_name;
    public UILabel label_present_desc;

    private LdbPresent.Present present_data;
    public LdbPresent.Present PresentData {
        get {
            return present_data;
        }
    }

    public delegate void OnClickBanner( PresentBannerSelectController banner_ctrl );
    public OnClickBanner on_click_banner = null;

    /// <summary>
    /// use_badge and use_mask gate only the badge and the mask and frame objects; the label colors
    /// change regardless of them.
    /// </summary>
    private bool use_badge;
    private bool use_mask;

    public void Init( LdbPresent.Present _present, OnClickBanner _on_click_banner, bool _use_badge, bool _use_mask )
    {
        present_data = _present;
        on_click_banner = _on_click_banner;
        use_badge = _use_badge;
        use_mask = _use_mask;
    }

    public void Select( int _badge_num )
    {
        SetBadge( true, _badge_num );
        SetMask( true );
    }

    public void Cancel()
    {
        SetBadge( false, 0 );
        SetMask( false );
    }

    private void SetBadge( bool _show, int _num )
    {
        if( use_badge && null != go_badge && null != label_number ) {
            go_badge.SetActive( _show );
            if( _show ) {
                // Format "d" writes the number as plain decimal digits.
                label_number.text = _num.ToString( "d" );
            }
        }
    }

    private void SetMask( bool _show )
    {
        if( use_mask && null != go_mask ) {
            go_mask.SetActive( _show );
        }
        if( use_mask && null != go_frame ) {
            go_frame.SetActive( _show );
        }
        if( null != label_present_name ) {
            label_present_name.color = _show ? color_present_name_mask : color_present_name;
        }
        if( null != label_present_desc ) {
            label_present_desc.color = _show ? color_present_desc_mask : color_present_desc;
        }
    }

    /// <summary>
    /// Receives NGUI's OnClick message for this banner and passes this controller to the owner's
    /// callback.
    /// </summary>
    void OnClick()
    {
        if( null != on_click_banner ) {
            on_click_banner( this );
        }
    }
}
