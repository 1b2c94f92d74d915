/*
 * Shows one past event in a history list: its date range, name, final result and trophy, and a
 * ranking-list button. Awake shows or hides the button from a flag in SequenceManager, and Init
 * fills the labels and keeps the event id and callback. When the button is clicked, that callback
 * receives the event id.
 */
using UnityEngine;

public class RepresentHistoryBanner : MonoBehaviour
{
    public UILabel label_term = null;

    public UILabel label_name = null;

    public UILabel label_achievement = null;

    public UISprite sprite_trophy = null;

    [SerializeField]
    GameObject ranking_button;

    int event_id                                = 0;
    System.Action< int >    on_click_rank_list  = null;

    void Awake()
    {
        if( null != ranking_button )
        {
            ranking_button.SetActive( SequenceManager.Instance.disp_rep_histry_rank_button );
        }
    }

    public void Init( LdbRepresent.HISTORY_INFO.EVENT_INFO _info, System.Action< int > _on_click_rank_list )
    {
        this.event_id = _info.event_id;
        this.on_click_rank_list = _on_click_rank_list;

        // Both ends are written as year, month and day with Japanese unit characters, joined by a
        // wave dash.
        this.label_term.text        = string.Format( "{0}～{1}",
                                                     _info.start.ToString( "yyyy年MM月dd日" ),
                                                     _info.end.ToString( "yyyy年MM月dd日" ) );
        this.label_name.text        = _info.name;

        // A missing phase name or a rank of -1 shows the non-participation text instead of a
        // result.
        if( string.IsNullOrEmpty( _info.last_phase_name ) || _info.last_phase_rank == -1 )
        {
            label_achievement.text  = string.Format( "不参加" );
        }
        else
        {
            this.label_achievement.text = string.Format( "最終成績：{0}　{1}位",
                                                         _info.last_phase_name,
                                                         _info.last_phase_rank );
        }

        var spr_name = string.Empty;

        // 1, 2 and 3 choose gold, silver and bronze; any other value leaves the name empty and
        // hides the trophy.
        if( _info.get_trophy == 1 ) { spr_name = "trophy_icon_gold"; }
        else if( _info.get_trophy == 2 ) { spr_name = "trophy_icon_silver"; }
        else if( _info.get_trophy == 3 ) { spr_name = "trophy_icon_bronze"; }

        if( !string.IsNullOrEmpty( spr_name ) )
        {
            this.sprite_trophy.spriteName = spr_name;
            this.sprite_trophy.gameObject.SetActive( true );           
            this.sprite_trophy.MakePixelPerfect();
            // The name gets 500 units beside a trophy and 550 without one, leaving room for the
            // icon.
            UI_PDP_Utils.SetUILabelWidth( this.label_name, 500f );
        }
        else
        {
            this.sprite_trophy.gameObject.SetActive( false );
            UI_PDP_Utils.SetUILabelWidth( this.label_name, 550f );
        }
    }

    private void OnClickRankList()
    {
        // Clicks before Init, or with a null callback, do nothing.
        if( on_click_rank_list != null )
        {
            this.on_click_rank_list( this.event_id );
        }
    }
}
