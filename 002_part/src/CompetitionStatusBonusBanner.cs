/*
 * Lays out a bonus banner for one team: a team name title with decorations on both sides, a
 * condition text, an effect text below it, and an optional bottom line. The blocks are stacked
 * vertically by measuring each text block after it is filled. Each label is optional and is
 * skipped when not assigned.
 */
using UnityEngine;

public class CompetitionStatusBonusBanner : MonoBehaviour {
    //===================================================================================
    //コンポーネント参照
    //===================================================================================


    //チーム名
    public UILabel label_team_name;
    //左右タイトルパーツ
    public Transform tr_title_L_parts;
    //左右タイトルパーツ
    public Transform tr_title_R_parts;
    //効果表示1：条件
    public UILabel label_condition;
    //効果表示2：内容
    public UILabel label_effect;
    //バナー下部に区切り線があるか？
    public Transform tr_bottom_line;

    //===================================================================================
    //API
    //===================================================================================
	public void Init( string _team_name , string _conditions , string _effect , bool _show_bottom_line )
    {
        //チーム名タイトル
        if( null != label_team_name )
        {
            label_team_name.text = _team_name;

            //左右のパーツをテキスト位置に合わせて移動
            label_team_name.pivot = UIWidget.Pivot.Left;
            tr_title_L_parts.localPosition = new Vector3( label_team_name.transform.localPosition.x - 40.0f , tr_title_L_parts.localPosition.y , tr_title_L_parts.localPosition.z );
            label_team_name.pivot = UIWidget.Pivot.Right;
            tr_title_R_parts.localPosition = new Vector3( label_team_name.transform.localPosition.x + 40.0f , tr_title_R_parts.localPosition.y , tr_title_R_parts.localPosition.z );
        }
        this.gameObject.name = _team_name;

        // next_Position_y carries the y where the next block starts; it stays 0 when the condition
        // label is absent.
        float next_Position_y = 0.0f;

        //効果表示1条件
        if( null != label_condition )
        {
            label_condition.text = _conditions;
            {
                // The gap below the condition block is 10 units: with the block's parent at y=0
                // and text 60 high, the effect block starts at -70.
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_condition.transform.parent, label_condition.transform);
                //次のテキストに移るときの位置は現在の表示に依存するようにしておく
                next_Position_y = label_condition.transform.parent.localPosition.y - (bounds.size.y) - 10f; 
            }
        }

        //効果表示2内容
        if( null != label_effect )
        {
            label_effect.text = _effect;
            // The effect block is moved to that y and then measured. The bottom line goes 30 units
            // below it, so a start of -70 with 40-high text puts the line at -140.
            label_effect.transform.parent.localPosition = new Vector3( label_effect.transform.parent.localPosition.x , next_Position_y , label_effect.transform.parent.localPosition.z );
            {
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(label_effect.transform.parent, label_effect.transform);
                //次のテキストに移るときの位置は現在の表示に依存するようにしておく
                next_Position_y = label_effect.transform.parent.localPosition.y - (bounds.size.y) - 30f; 
            }
        }


        if (_show_bottom_line)
        {
            tr_bottom_line.localPosition = new Vector3(tr_bottom_line.localPosition.x, next_Position_y, tr_bottom_line.localPosition.z);
            tr_bottom_line.gameObject.SetActive(true);
        }
        else
        {
            tr_bottom_line.gameObject.SetActive(false);
        }

    }
}
