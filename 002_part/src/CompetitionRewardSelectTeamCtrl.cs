/*
 * Shows one selectable team entry for picking a reward team. The label shows a one-based number
 * and the team name, and a tap reports the stored team id to the callback supplied in Init.
 */
using UnityEngine;

public class CompetitionRewardSelectTeamCtrl : MonoBehaviour {
    //===================================================================================
    //コンポーネント参照
    //===================================================================================


    //表示チーム名
    public UILabel label_team_name;
    //下部での区切り線　差し替えたのでいらなくなったけどデグレ防止でディスプレイ非表示のみで
    public GameObject go_lower_label;

    //===================================================================================
    //メンバー変数
    //===================================================================================


    //ボタンを押したときの挙動
    private System.Action<int> on_click_button;
    //対象チームのid
    private int team_id;

    //===================================================================================
    //API
    //===================================================================================
	public void Init( int _team_index , int _team_id , string _team_name , System.Action<int> _on_click_button , bool _show_lower_separator )
    {
        team_id = _team_id;
        on_click_button = _on_click_button;

        // _team_index is zero-based, so index 0 with name Red is displayed as "1：Red".
        label_team_name.text = string.Format("{0}：{1}", (_team_index+1).ToString(), _team_name);
        go_lower_label.SetActive(_show_lower_separator);
    }

    //===================================================================================
    //タップ系
    //===================================================================================
    //
    //ボタンを押した
    void TouchRewardButton()
    {
        // With no callback passed to Init, the tap is ignored; Init must run first so that team_id
        // and the callback are set.
        if (null != on_click_button )
        {
            //対象idが選んだリーダーチーム
            on_click_button.Invoke( team_id );        
        }
    }
}
