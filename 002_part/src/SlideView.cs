/*
 * SlideView is a thin front for a SlideViewPanelController found among its children, plus direct
 * adjustments to an optional cursor transform. Init must run first, because it caches the
 * controller that SetClipping and GetCurrentPageIndex forward to. The cursor offsets work only on
 * tr_cursor and its children, so they do nothing when tr_cursor is unset.
 */
using UnityEngine;

public class SlideView : MonoBehaviour {

    /// <summary>
    /// スライド部位をルートしたTransform
    /// </summary>
    public Transform tr_cursor;
    SlideViewPanelController controller;

    public GameObject[] go_parts;

    //--------------------------------------------------------------------------------
    // メソッド
    //--------------------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="parts_prefabs">表示するパーツのprefab</param>
    /// <param name="default_page_index">表示を開始するindex</param>
    /// <param name="on_clicked">クリック時の処理</param>
    /// <returns>生成したゲームオブジェクトの配列</returns>
    public GameObject[] Init( GameObject[] parts_prefabs, int default_page_index = 0, System.Action<int> on_clicked = null ) {
        // The first SlideViewPanelController found on this object or its children is used, and it
        // is cached for the forwarding methods below.
        controller = this.gameObject.GetComponentInChildren<SlideViewPanelController>();
        // The created parts are kept in go_parts as well as returned, so callers can reach them
        // later through the field.
        return go_parts = controller.Init( parts_prefabs, default_page_index, on_clicked );
    }
    /// <summary>
    /// カーソルパネルの座標をずらす
    /// </summary>
    /// <param name="offset">X,Yの差分</param>
    public void OffsetCursorPanel( Vector2 offset ) {
        if( null != tr_cursor ) {
            // Only x and y are shifted, and z is kept, so the offset adds to wherever the cursor
            // already sits rather than placing it.
            Vector3 pos = tr_cursor.localPosition;
            pos.x += offset.x;
            pos.y += offset.y;
            tr_cursor.localPosition = pos;
        }
    }
    /// <summary>
    /// カーソルパネルのコライダーをずらす
    /// </summary>
    /// <param name="offset">.xy中心座標の差分、.zw縦横幅の差分</param>
    public void OffsetCursorCollider( Vector4 offset ) {
        if( null != tr_cursor ) {
            // Every BoxCollider under the cursor gets the same shift, with xy moving the center
            // and zw growing or shrinking the size.
            BoxCollider[] arr = tr_cursor.GetComponentsInChildren<BoxCollider>();
            foreach( BoxCollider col in arr ) {
                Vector2 new_center = col.center;
                new_center.x += offset.x;
                new_center.y += offset.y;
                col.center = new_center;
                Vector2 new_size = col.size;
                new_size.x += offset.z;
                new_size.y += offset.w;
                col.size = new_size;
            }
        }
    }
    /// <summary>
    /// クリッピングを設定
    /// </summary>
    /// <param name="clipp_range">反映するクリッピング</param>
    public void SetClipping( Vector4 clipp_range ) {
        controller.SetClipping( clipp_range );
    }
    /// <summary>
    /// 現在のページ番号を取得
    /// </summary>
    /// <returns>ページ番号</returns>
    public int GetCurrentPageIndex() {
        // The index is worked out from the panel's current x position, as GetCurrentPageIndex in
        // the controller explains.
        return controller.GetCurrentPageIndex();
    }
}
