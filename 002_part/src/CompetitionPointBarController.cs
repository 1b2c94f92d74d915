/*
 * Draws one team row of a points chart: rank and team name, a point label, a horizontal bar scaled
 * to the team's share of the top score, a marker for the player's own team, and an optional
 * separator above the row.
 */
using UnityEngine;

public class CompetitionPointBarController : MonoBehaviour
{
    //ポイントバーの最大幅
    private const float bar_max_width = 400.0f;

    //順位表記（4位）
    public UILabel rank_label;
    //ポイント表記
    public UILabel point_label;
    //ポイントバー
    public Transform point_bar;
    //ポイントバーの基準幅
    public Transform point_bar_base;
    //自チームアイコン
    public GameObject my_team_icon;
    //セパレータ
    public GameObject upper_sepalator;

    //初期化
    public void Init(string _team_name, int _rank, int _point, int _point_max, bool _is_my_team, Color _bar_col, bool _use_upper_sepalator, float _sepalator_width = -1f)
    {
        rank_label.text = string.Format("{0}{1}位 {2}", string.Empty, _rank.ToString(), _team_name);
        point_label.text = string.Format("{0}pt", _point.ToString());
        //ポイント0の場合は見せない
        if ( 1 > _point )
        {
            point_bar.gameObject.SetActive(false);
        }
        else
        {
            //バーの幅を変更
            Vector3 cur_size = point_bar.localScale;
            // Bar width is 400 times point divided by _point_max; for example 150 of 300 gives
            // 200. The team whose score is passed as _point_max gets the full 400.
            cur_size.x = 400.0f * ((float)_point / (float)_point_max);
            point_bar.localScale = cur_size;
            //バーの色を変更
            point_bar.gameObject.GetComponent<UISprite>().color = _bar_col;
        }

        //自分のチームか否か
        my_team_icon.SetActive(_is_my_team);

        //スライドパネルの表示位置次第でセパレータをつけたくない場合あり
        upper_sepalator.SetActive(_use_upper_sepalator);
        // A negative _sepalator_width, such as the default -1, leaves the separator's existing
        // width untouched; zero or more replaces only its x scale.
        if ( 0f <= _sepalator_width )
        {
            upper_sepalator.transform.localScale = new Vector3(_sepalator_width, upper_sepalator.transform.localScale.y, upper_sepalator.transform.localScale.z);
        }
    }
}
