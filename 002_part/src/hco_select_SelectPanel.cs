/*
 * Shows the team color and skill banner area for an HCO only when it has at least one skill or
 * team color. A management id of zero or less always hides the area.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class hco_select_SelectPanel : MonoBehaviour {
	//খেলোয়াড় নিবন্ধন টিম কালার গাছ
	public GameObject go_team_colors_root;
	public SkillPanelBannerHcoSelect skill_panel_banner;


	/// <summary>
	/// 巻戻し時のメソッドは全てここにまとめたい。
	/// </summary>
	public void SetScreenUI()
	{
	}

	/// <summary>
	/// HCOあっとチームカラーの設定を行います。
	/// _reset = true のとき、バナー情報を初期化します
	/// </summary>
	public void SetTeamColor( long _hco_mng_id , bool _reset )
	{
		// バナー表示初期化のためにhco_mng_idを格納します。
		skill_panel_banner.target_mng_id = _hco_mng_id;

		// hco_mng_id が無効値の場合非表示
		if ( 0 < _hco_mng_id )
		{
			// The banner target id is stored above for every id, including invalid ones, so the
			// banner always holds the latest id given.
			List< int > skilllist     = hco_select_TeamPanel.GetHcoSkillIds( _hco_mng_id );
			List< int > teamColorList = hco_select_TeamPanel.GetHcoTeamColorIds( _hco_mng_id );

			if ( 0 < skilllist.Count || 0 < teamColorList.Count )
			{
				go_team_colors_root.SetActive( true );

				if ( _reset )
				{
					// The banner is reset only on the path where the root is shown. The hiding
					// paths leave the banner info as it was.
					skill_panel_banner.ResetBannerInfo();
				}
			}
			else
			{
				go_team_colors_root.SetActive( false );
			}
		}
		else
		{
			go_team_colors_root.SetActive( false );
		}

	}

}
