/*
 * Fills one row of a competition history list from a LdbCompetition.HISTORY_INFO record: an
 * optional star icon, the entry name, the point total and the rank, plus an optional separator
 * line underneath. Init is the single entry point and is meant to be called once per row.
 */
using UnityEngine;

public class CompetitionHistoryInfoPartsController : MonoBehaviour {
    //===================================================================================
    //コンポーネント参照
    //===================================================================================


    //星data
    public UISprite star_sprite;
    //任务info
    public UILabel title_label;
    //点数info
    public UILabel point_label;
    //排名info
    public UILabel rank_label;
    //底部线
    public GameObject lower_line;


    //===================================================================================
    //API
    //===================================================================================
	public void Init( LdbCompetition.HISTORY_INFO _history_info , bool _use_lower_line )
    {
        //星
        string spr_name = UI_get_comm_datas.GetStarIconSprName(_history_info.total_star, false);
        // The sprite name is looked up from total_star, but the icon is shown only when a name
        // came back and star is above zero; otherwise the sprite object is hidden.
        if( false == string.IsNullOrEmpty(spr_name) && 0 < _history_info.star )
        {
            star_sprite.gameObject.SetActive(true);
            star_sprite.spriteName = spr_name;
            star_sprite.MakePixelPerfect();
        }else{
            star_sprite.gameObject.SetActive(false);
        }

        title_label.text = _history_info.name;
        point_label.text = string.Format("獲得pt合計：{0}", _history_info.point);
        rank_label.text = string.Format("{0}位", _history_info.rank);
        //下部にセパレータを設置
        lower_line.SetActive(_use_lower_line);
    }
}
