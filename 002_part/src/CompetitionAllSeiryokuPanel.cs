/*
 * Builds one page of the ranking display from a single daily clan record. For each clan entry it
 * adds a bar prefab under info_root, works out a shared rank that allows ties, and sets up the bar
 * against the first entry's point. After waiting one frame so the grid has laid out, it resizes
 * the background sprite and places the timestamp label below the list. It then stretches the swipe
 * collider over the content and shifts the panel up when there are fewer than MAX_CLAN_NUM
 * entries. Init only starts the coroutine, so the layout is finished a frame or more after it
 * returns.
 */
using System;
using System.Collections;
using UnityEngine;

public class CompetitionAllSeiryokuPanel : MonoBehaviour
{
	public GameObject info_root;
	public UIGrid info_grid;
	public BoxCollider swipe_collider;
	public UILabel count_date;
	public Transform base_sprite;


	public void Init(
		LdbCompetition.DAILY_CLAN_INFO _info,
		string _count_date = null
	){
		StartCoroutine( init( _info, _count_date ) );
	}

	private IEnumerator init(
		LdbCompetition.DAILY_CLAN_INFO _info,
		string _count_date = null
	){
		LdbCompetition l_ldbCompetition = LDBManager.Instance.GetTable<LdbCompetition>();

		// The 9999 start value is replaced by the first entry's point when i is 0, so every bar is
		// scaled against whatever the first entry holds.
		int max_point = 9999;
		int before_rank_point = 0;
		int rank = 0;

		for( int i=0; i < _info.clan_infos.Length; i++ ){
			if( i == 0 ){
				max_point = _info.clan_infos[i].point;
			}

			LdbCompetition.TEAM_DATA clan_banner_info = l_ldbCompetition.GetTeamData( _info.clan_infos[i].team_id );
			var info = NGUITools.AddChild( info_root, Resources.Load("Prefabs/UI_Parts/League/Competition/CompetitionSeiryokuInfo") as GameObject );

			// Ranks are dense. The counter rises only when a point differs from the previous
			// entry, so points 50, 50, 30 give displayed ranks 1, 1, 2.
			if( 0 < i ){
				if( before_rank_point != _info.clan_infos[i].point ){
					rank++;
				}
			}

			before_rank_point = _info.clan_infos[i].point;

			//名前で順位を割り振る
			info.name = (i+1).ToString();

			CompetitionPointBarController teamBarController = info.GetComponent<CompetitionPointBarController>();

			// Every entry after the first is flagged as below the top one.
			bool is_below = false;
			if( 0 < i ){
				is_below = true;
			}

			teamBarController.Init(
				clan_banner_info.name,
				rank + 1,
				_info.clan_infos[i].point,
				max_point,
				_info.clan_infos[i].team_id == l_ldbCompetition.user_info.team_id,
				clan_banner_info.glaph_color,
				is_below
			);
		}
		// Reposition runs before the yield so that the bounds measured afterwards see the laid-out
		// children.
		info_grid.Reposition();

		yield return null;

		//背景画像をサイズを整える
		Bounds bound = NGUIMath.CalculateRelativeWidgetBounds( this.transform, info_root.transform );
		Vector3 tmp_scale = this.base_sprite.localScale;
		// The background is 30 units taller than the list. The 24 added to y is relative to the
		// current position, so each run of init moves the sprite up again.
		tmp_scale.y = bound.size.y + 30f;
		this.base_sprite.localScale = tmp_scale;
		this.base_sprite.localPosition = new Vector3( this.base_sprite.localPosition.x, this.base_sprite.localPosition.y + 24f, this.base_sprite.localPosition.z );

		//表示全体のサイズを格納
		bound = NGUIMath.CalculateRelativeWidgetBounds( this.info_root.transform.parent.transform,info_root.transform );
		float margin = 20f;
		float size_y = bound.size.y + margin;
		// With a list 400 tall and info_root at y 0, size_y is 420 and the date label sits at y
		// -420, a 20-unit margin below the list.
		float pos_y = this.info_root.transform.localPosition.y - size_y;

		//時間テキストを配置
		DateTime time = string.IsNullOrEmpty( _count_date ) ? _info.count_time : DateTime.Parse( _count_date );

		this.count_date.text = string.Format( "{0:D}/{1:D} {2:00}:{3:00}　時点", time.Month, time.Day, time.Hour, time.Minute );
		this.count_date.transform.localPosition = new Vector3( count_date.transform.localPosition.x, pos_y, count_date.transform.localPosition.z );

		//配置した時間テキストの分のサイズを持っておく
		Bounds time_text_size = NGUIMath.CalculateRelativeWidgetBounds( this.count_date.transform.parent.transform, count_date.transform );
		size_y += time_text_size.size.y;

		//NGUIのスワイプ領域を拡張
		this.swipe_collider.center = new Vector3( swipe_collider.center.x, -( size_y / 2 ), swipe_collider.center.z );
		this.swipe_collider.size = new Vector3( swipe_collider.size.x, size_y, swipe_collider.size.z );

		//最下層の要素に合わせて、セントリングが下にずらないように配置を帳尻合わせ
		this.transform.localPosition = new Vector3(
			this.transform.localPosition.x,
			size_y / 2 + ( ( CompetitionSeiryokuManager.MAX_CLAN_NUM - _info.clan_infos.Length ) * ( this.info_grid.cellHeight / 2 ) ),
			this.transform.localPosition.z
		);
	}
}
