/*
 * Lays out up to eleven player icons at formation positions for the auto-formation confirm popup,
 * and opens a player-detail popup when one is touched. Init creates each icon, places it at the
 * point from CalcPos and records its Y in gos. ReSetPriority then reads gos to give every icon a z
 * depth ordered by that Y.
 */
using UnityEngine;
using System.Collections.Generic;

//***************************************************
// FieldManager.cs
// 編成確認：編成データ管理
//***************************************************
public class ui_auto_formation_confirm_FieldManager : MonoBehaviour
{
	// 選手アイコンプレハブ
	public GameObject	playerIconPrefab = null;
	// 選手アイコン親
	public GameObject	playerIconParent = null;

	// 選手アイコン表示情報
	GameObject[]		go		= new GameObject[ 11 ];
	// 選手アイコンのY座標（表示優先度の計算用）
	Dictionary<int,float>	gos		= null;


	//---------------------------------------------------
	// 初期化
	public void Init( long[] _team_members, UI_formation_datas.E_FORMATION _formation )
	{
		gos = new Dictionary<int,float>();
		Vector2	[] p = new Vector2[11];
		for ( int i = 0; i < _team_members.Length; ++i ) {
			p[i] = CalcPos(_formation, i);
			go[i] = NGUITools.AddChild( playerIconParent, playerIconPrefab );
			PlayerIconB pi = go[i].GetComponent<PlayerIconB>();
			if ( pi != null ) pi.Init( _team_members[i], false, false, 0, false, true, true );
			if ( pi != null ) pi.UseStudyingMaskSprite(true);
			PLayerIconColliderSimple ci = go[i].AddComponent<PLayerIconColliderSimple>();
			// The method name passed here matches TouchPlayerIcon below, which takes the player
			// id.
			ci.Init( _team_members[i], base.gameObject, true, "TouchPlayerIcon", true );

			// 変更した座標(2D)を3Dに変換して、Colliderの座標も変更する（Unity4.7対応）
			if ( p != null ) {
				Vector3 v = pi.transform.localPosition;
				v.x = p[i].x; v.y = p[i].y;
				gos[i] = v.y; // 後でプライオリティを再計算する為に保持しておく。
				pi.transform.localPosition = v;
			}
		}

		// 表示優先度
		ReSetPriority();
	}
	// 座標計算
	Vector2	CalcPos( UI_formation_datas.E_FORMATION _formation, int index )
	{
		Vector2 v = Vector2.zero;
		// Position data for member i is read from FORMATION_DATA_INDEX value 3 + i, so member 0
		// uses value 3.
		UI_formation_datas.s_position_data pos =
			(UI_formation_datas.s_position_data)UI_formation_datas.get_formation_data(
				System.Convert.ToInt32(_formation),
				( UI_formation_datas.FORMATION_DATA_INDEX )System.Enum.ToObject( typeof(UI_formation_datas.FORMATION_DATA_INDEX), 3 + index ) );
		
		// Formation units become local coordinates before grid snapping. For example, position_x 2
		// and position_y 1 give (385, 255) before AdjustGrid.
		v.x = (float)pos.position_x * 192.5f;
		v.y = (float)pos.position_y * 255.0f;

		v = UI_formation_datas.AdjustGrid( v );

		return ( v );
	}
	// プライオリティを再計算する。
	// ソート(DEPTHからYの値で表示するように変更しました。)
	public void	ReSetPriority()
	{
		List<KeyValuePair<int,float>>	l = new List<KeyValuePair<int,float>>( gos );
		
		// The comparer sorts by Y from high to low, and Reverse then turns that into ascending Y.
		l.Sort( ( kvp1,kvp2 ) =>{
			if (0 > (kvp2.Value - kvp1.Value)) return -1;
			if (0 < (kvp2.Value - kvp1.Value)) return 1;
			return 0;
		} );
		l.Reverse();
		
		for ( int i = 0; i < l.Count; ++i ) {
			if ( null != go[l[i].Key] ) {
				Vector3 l_pos = go[l[i].Key].transform.localPosition;
				// With 11 icons, the lowest-Y icon gets z -8.8 and the highest-Y icon gets -0.8,
				// with steps of 0.8. The x and y values are kept.
				l_pos.z = ( l.Count - i ) * -0.8f;
				go[l[i].Key].transform.localPosition = l_pos;
			}
		}
	}

	// 選手アイコン触った時の処理
	void	TouchPlayerIcon( long playerId )
	{
		auto_formation_confirm_popup	op = NGUITools.FindInParents<auto_formation_confirm_popup>( this.gameObject );
		if(op == null) return;
		
		// 表示されているだけで、内部的には既に閉じられようとしている場合
		if( op.IsClosing ) return;

		// 選手詳細を開く
		GameObject obj = SequenceManager.Instance.OpenPopupFromPopup( "ui_popup_player_detail", Vector3.zero, op ) as GameObject;

		seq_player_detail_popup	pp = obj.GetComponent<seq_player_detail_popup>();
		pp.Init( playerId, UI_PDP_ButtonsController.MODE.ONE_BUTTON, seq_player_detail_popup.E_PLAYER_CATEGORY.MY, -40f );
	}
}
