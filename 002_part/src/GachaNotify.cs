/*
 * Builds the gacha announcement list. Init reads GachaAnnounceList, creates one cell per
 * announcement under notifyTable, and hooks RepositionGachaNotifyTable to the UITable's
 * onReposition before requesting a reposition. The layout pass stacks the cells downward with
 * cellPaddingY between them, then resizes the table collider, this object's hit collider and the
 * background sprite to the stacked height. noticeCellList links cell creation to that pass.
 */
using UnityEngine;
using System.Collections.Generic;

////告知枠クラスです。////
public class GachaNotify : MonoBehaviour {

	/// <summary>
	/// Gap placed above each cell, and added once more to the hit area.
	/// </summary>
	public float cellPaddingY = 20.0f;

	public UITable notifyTable;
    public GameObject notifyTableCellPrefab;
    public UISprite notifyBGSprite;
    public UIDraggablePanel gachaClip;

	public GameObject go_base_sprite;

	//カテゴリの中に入っているカテゴリセルたちを把握する用
	private List<GameObject> noticeCellList;
	
	void Start () 
	{
	}
		

    public void Init()
    {
        LdbGacha table = LDBManager.Instance.GetTable<LdbGacha>();
        LdbGacha.GachaAnnounce[] announce = table.GachaAnnounceList;

        InitNotifyTable(announce);

        // The collider is added after the table is built and flattened to z 0.
        BoxCollider my_collider = NGUITools.AddWidgetCollider(this.gameObject);
        Vector3 center = my_collider.center;
        center.z = 0f;
        my_collider.center = center;
    }

	// Update is called once per frame
	void Update () 
	{
	
	}


    /// <summary>
    /// 告知テーブルを初期化する
    /// 中にいるセルを自動生成... (配列長=0,null,先頭の日付が「-1」でセル0)
    /// </summary>
    void InitNotifyTable(LdbGacha.GachaAnnounce[] _announce)
	{
		//noticeCellList は初期化
		if( noticeCellList == null )
		{
			noticeCellList = new List<GameObject>();
		}
		
		noticeCellList.Clear();

		int cellLength = 3;

		if( _announce != null && 0 < _announce.Length )
		{
			if( _announce[0].date.CompareTo( "-1" ) != 0 )
			{
				cellLength = _announce.Length;
			}
			else
			{
				cellLength = 0;
			}
		}
		else
		{
			cellLength = 0;
		}

		// With no cells the base sprite is hidden; the table is still told to reposition below.
		if( cellLength <= 0 )
		{
			// 告知無しの場合は領域画像を非表示に
			if( ( null != go_base_sprite ) )
			{
				go_base_sprite.SetActive( false );
			}
		}

		//セルを告知に従って生成。
		for(int i = 0; i < cellLength; i++){
            GameObject obj = NGUITools.AddChild(notifyTable.gameObject, notifyTableCellPrefab);
			// Each cell is named Notice plus its index.
			obj.name = "Notice "+i;
			
			UIDragPanelContents cp = obj.GetComponent<UIDragPanelContents>();
			if(cp!=null){
				//ノブを移動させると表示が遅れるので、 UIDragCameraで容器と表示を統合する。
				cp.draggablePanel = gachaClip;
			}
			
			GachaNotifyCell notifyCell = obj.GetComponent<GachaNotifyCell>();
			if( notifyCell != null )
			{
				notifyCell.SetTitle( _announce[i].title );
				notifyCell.SetDate( _announce[i].date );
				notifyCell.SetNotice( _announce[i].comment );
			}
			
			noticeCellList.Add(obj);
		}
		
		//再配置する時呼ばれるイベントを設定して手動で再配置する
		UITable table = notifyTable.GetComponent<UITable>();
		// Layout is done by RepositionGachaNotifyTable through onReposition; setting repositionNow
		// asks UITable to run it.
		table.onReposition += RepositionGachaNotifyTable;
		
		table.repositionNow = true;
	}
	
	
	//告知用テーブルを再配置
	void RepositionGachaNotifyTable()
	{
		if(notifyTable==null){return;}
		
		//container全体の大きさ初期化
		float size_y = 0;
		float center_y = 0;
		
		//内包している相手を一気に整列させよう。
		//縦に積み重ねる長さを把握するぞ。
		int repo_count = noticeCellList.Count;

		GachaNotifyCell priv = null;
		// Each cell after the first is placed at the previous cell's y minus that cell's collider
		// height, then shifted down by cellPaddingY and set to z -1. With padding 20, cells 100
		// high and the first starting at 0, the y values are -20, -140 and -260.
		for( int i = 0; i < repo_count; ++i )
		{
			GameObject notifyObj = noticeCellList[i];
			
			GachaNotifyCell notifyCell = notifyObj.GetComponent<GachaNotifyCell>();
			
			//内包しているセルのboxColliderの大きさと場所を取得する
			BoxCollider cellBox = notifyCell.GetComponent<BoxCollider>();
			
			Vector3 cellBoxSize = cellBox.size;
			Vector3 cellPoint = notifyCell.transform.localPosition;
			
			Debug.Log("cell pos" + i + ":" + cellPoint);
			
			//前段がいるなら
			if(priv){
				BoxCollider beforeBox = priv.GetComponent<BoxCollider>();
				Vector3 beforBoxSize = beforeBox.size;
				Vector3 beforePoint = priv.transform.localPosition;
				
				//前段階の座標に補正をかける
				cellPoint.y = beforePoint.y + (-beforBoxSize.y);
			}
			
			cellPoint.z = -1f;
			cellPoint.y += -cellPaddingY;
			notifyCell.transform.localPosition = cellPoint;
			
			Debug.Log("calculated cell pos" + i + ":" + cellPoint);
						
			//元Cellの大きさの半分だけずらしているので、この大きさを足してあげてとりあえず、その大きさを足してあげる
			size_y += ((float)cellBoxSize.y + cellPaddingY);
			
			priv = notifyCell;
		}
		
		center_y = (float)size_y / 2f;
		
		
		//本来のboxColliderの大きさの場所を調整。
		BoxCollider boxcollider = notifyTable.GetComponent<BoxCollider>();
		
		Vector3 new_size2 = boxcollider.size;
		Vector3 baseCenter = boxcollider.center;
		Vector3 tableLocalPos = notifyTable.transform.localPosition;
		
		//大きさ
		new_size2.y = size_y;
		
		//中央
		baseCenter.y = center_y;
		// The center is half the stacked height, negated when the table sits below this object's
		// origin.
		if( tableLocalPos.y < 0 ){
			//下からスタートの時はマイナスに。
			baseCenter.y = -baseCenter.y;
		}
	
		//あたり判定を更新
		boxcollider.size = new_size2;
		boxcollider.center = baseCenter;
		
		
		//詳細ポップアップまで含めた大きさが必要なのでそれも調整(ポップアップout用の余分な大きさは1objPrefab分だとする)
		BoxCollider hitAreaBoxCollider = gameObject.GetComponent<BoxCollider>();
		
		Vector3 new_hit_size2 = hitAreaBoxCollider.size;
		Vector3 new_hit_center = hitAreaBoxCollider.center;
		
		//とりあえずboxColliderの大きさを再同期。
		new_hit_size2.y = size_y + (float)Mathf.Abs(tableLocalPos.y) + cellPaddingY;
		new_hit_center.y = -(new_hit_size2.y/2f);
		
		//あたり判定を更新
		hitAreaBoxCollider.size = new_hit_size2;
		hitAreaBoxCollider.center = new_hit_center;

        //BoxColliderの高さが変わると、gachaNotifyBGの高さも変えないと駄目なので
        //変えておこう
        float scale_offset = 10f;

        Transform notifyBGTransform = notifyBGSprite.transform;
        Vector3 notifyLocalScale = notifyBGTransform.localScale;
        notifyLocalScale.y = new_hit_size2.y + scale_offset;

        notifyBGTransform.localScale = notifyLocalScale;
	}

}
