/*
 * Builds a one-column scrolling list of the ids returned by PlayerSorter.GetPlayerManageIDs,
 * creating row prefabs only near the visible part of the scroll panel. Init makes one empty named
 * holder per id under go_grid, adds a top and a bottom frame, and starts DispBannerControll. Each
 * frame that coroutine derives the row range from the panel's y position, destroys rows outside
 * the range, and creates missing rows inside it, one per frame. Each row is handed
 * click_message_receiver. OnChangeSelection calls Reset, which tears rows and holders down,
 * reloads the ids and starts again from the top.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UI_PRP_MemberPanelManager : MonoBehaviour 
{
    private const string LOWER_PARTS_PREFAB_NAME = "000";

    public GameObject go_grid ;
    
    // グリッドのDOM.
    public UIGrid grid ;
    private UIDraggablePanel drag_panel;
    // スクロールパネル.
    public UIPanel pnl_scroll_panel ;
    
    // 現在表示している行数.
    private int disp_line;
    // 1列あたりのアイコン数.
    private	int icon_num_per_line;

    // 1行の大きさ.
    private float line_height;
    /// <summary>
    /// Default row height; when a grid is assigned, Awake replaces it with the grid's cellHeight,
    /// and that value then also becomes line_height.
    /// </summary>
    private float grid_cell_height = 155.0f ;
    
    private int old_disp_top_line = -1;

    // ボタンの生成ポイント.
    private GameObject[] gos_icon_root ;
    /// <summary>
    /// Empty holders, one per id, that the grid lays out; row icons are created and destroyed under
    /// them while the holders stay in place.
    /// </summary>
    private GameObject[] gos_parents ;

    /// <summary>
    /// Ids in display order: entry i belongs to gos_parents[i] and gos_icon_root[i].
    /// </summary>
    private List<long>  player_ids = new List<long>();

    // ボタンが押された時に返信文を送る.
    public  GameObject click_message_receiver ;
    /// <summary>
    /// Handed to each row's player window manager; the icon collider instead always reports to
    /// OnClickPLayerIcon on the same receiver.
    /// </summary>
    public  string receiver_func_name = string.Empty ;
    
    void Awake()
    {
        this.player_ids.Clear();

        if( null != this.grid )
        {
            this.grid_cell_height = this.grid.cellHeight;

            // Yが1行の高さ.
            this.line_height = this.grid_cell_height;
            this.icon_num_per_line = 1;

            // 行数を計算.
            if( null != this.pnl_scroll_panel )
            {
                // Number of rows the clip area shows, rounded up: a clip height of 620 with
                // 155-high rows gives 4, and a height of 700 gives ceil(4.52) = 5.
                this.disp_line = (int)System.Math.Ceiling( this.pnl_scroll_panel.clipRange.w / this.line_height );
            }
        }

        if( null != this.pnl_scroll_panel )
        {
            this.drag_panel            = this.pnl_scroll_panel.GetComponent<UIDraggablePanel>();
        }
    }

    /// <summary>
    /// StopCoroutine with a string only stops coroutines that were started with the same string,
    /// which is why Init starts DispBannerControll by name.
    /// </summary>
    void OnDestroy()
    {
        // 20130304 bug対策
        this.StopCoroutine("DispBannerControll");
    }

    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    // 初期化.
    public void Init()
    {
        this.player_ids.Clear();
        // The ids are re-read on every Init and both arrays are sized to that count, so calling
        // Init again without Reset would leave the old holders in the grid; Reset destroys them
        // before calling Init.
        this.player_ids.AddRange(this.GetAllPLayerIds());

        this.gos_parents = new GameObject[this.player_ids.Count];

        this.gos_icon_root = new GameObject[this.player_ids.Count];

        // ここでアイコンを生成するわけじゃなく、作成場所を予め作っておく.
        if( null != this.go_grid )
        {
            for( int i = 0; i < this.player_ids.Count; i++ )
            {

                this.gos_parents[i] = new GameObject();

                if( null != this.gos_parents[i] )
                {
                    this.gos_parents[i].name                    = ( (i+1).ToString("D5") );
                    this.gos_parents[i].transform.parent        = this.go_grid.transform;
                    this.gos_parents[i].transform.localScale    = Vector3.one;
	                this.gos_parents[i].transform.localPosition = Vector3.zero;

                    // 一番上に枠作る.
                    if( 0 == i )
                    {
                        // Only the first holder gets the TopLeft frame and only the last gets
                        // BottomRight. With a single id both frames sit on the same holder, and
                        // with no ids no frame is made.
                        GameObject TopLeft = NGUITools.AddChild(this.gos_parents[i], Resources.Load("Prefabs/UI_Parts/PlayerReplacePopup/TopLeft") as GameObject); 
                        if( null != TopLeft )
                        {
                            Transform ts = TopLeft.transform.Find("Key");

                            if( null != ts )
                            {
                                ts.localPosition = new Vector3( -290, 73, 0 );
                            }
                        }
                    }

                    if( ( this.player_ids.Count - 1 ) == i )
                    {
                        GameObject BottomRight = NGUITools.AddChild(this.gos_parents[i], Resources.Load("Prefabs/UI_Parts/PlayerReplacePopup/BottomRight") as GameObject); 
                    }

                }
            }

        }

        if( null != this.grid )
        {
            this.grid.repositionNow = true ;
        }

        // Started by string name so that OnDestroy and Reset can stop it. It runs up to its first
        // yield before StartCoroutine returns.
        this.StartCoroutine( "DispBannerControll" );
    }

    // アイコンの生成.
    IEnumerator DispBannerControll() 
    {

        // Waits one frame first, so the collider below is fitted to the grid after the holders and
        // frames have been added and repositioning has been requested.
        yield return null ;

        if( null != this.go_grid )
        {
            // グリッドにコリジョンを付ける.
            BoxCollider bc = NGUITools.AddWidgetCollider(this.go_grid);

            if( null != bc )
            {
                // 見えてる範囲で 一番外枠に設定.
                Vector3 cenpos = bc.center;
                cenpos.z = -0.15f ;
                bc.center = cenpos;
            }
        }

        
        int index = 0 ;

        if( null != this.player_ids 
         && null != this.go_grid 
         && null != this.gos_icon_root 
         && null != this.pnl_scroll_panel )
        {
            // Runs for the life of the component, one pass per frame, and ends only through
            // StopCoroutine or the destruction of the object.
            while(true)
            {
                // 最大で何行このパネルに敷き詰められるか.
                int max_icons_line = (int)System.Math.Ceiling( this.player_ids.Count / (float)this.icon_num_per_line ) ;

                // 描画する一番上の行を計算.
                int disp_top_line = (int)( this.pnl_scroll_panel.gameObject.transform.localPosition.y / this.line_height ) - 1 ;

                // The top row is the panel's y divided by the row height, minus one spare row
                // above, clamped at 0. For example, y = 620 with 155-high rows gives 4 - 1 = 3,
                // while y = 100 gives 0 - 1, clamped to 0.
                if( 0 > disp_top_line )
                {
                    disp_top_line = 0 ;
                }
                
                // 描画する一番下の行を計算.
                int disp_bottom_line = disp_top_line + ( this.disp_line - 1 ) + 2 ;

                // The bottom row is top + disp_line + 1, which leaves one spare row below: top 3
                // with 4 visible rows gives 8. It is cut to max_icons_line - 1 when the list is
                // shorter, for example 7 for 8 ids.
                if( max_icons_line <= disp_bottom_line )
                {
                    disp_bottom_line = max_icons_line - 1 ;
                }

                // Rows are rebuilt only when the top row changed, so scrolling within one row
                // height creates and destroys nothing.
                if( this.old_disp_top_line != disp_top_line )
                {
                    // 描画する行の描画順を入れ替える.
                    int target_line = 0 ;

                    // これ以降のは 処理を軽くするため.
                    // 描画範囲に該当しない行
                    // の絵を消去する処理と
                    // 該当する行の絵を
                    // 作成する処理を行う.
                    int cleate_dir = 1 ;

                    // スクロールの向きが逆だと、
                    // 正しく処理してくれないため.
                    if( this.old_disp_top_line <= disp_top_line )
                    {
                        cleate_dir = 1 ;
                        target_line = 0;
                    }
                    else
                    {
                        cleate_dir = -1 ;
                        target_line = max_icons_line - 1 ;
                    }

                    // 前回の一番上の行の更新.
                    this.old_disp_top_line = disp_top_line;

                    while( target_line >= 0 && target_line < max_icons_line )
                    {
                        // 1行が該当する行でないなら.
	                    if ( target_line < disp_top_line || target_line > disp_bottom_line )
	                    {
                            // 行内の全列を削除する.
                            for( int j = 0; j < this.icon_num_per_line; j++ )
                            {
                                // インデックスを計算.
                                index = target_line * this.icon_num_per_line + j ;
                                
                                // データ数を超えていなければ.
                                if( index < this.player_ids.Count )
                                {
                                    // ボタンが作られていたら
                                    if( null != this.gos_icon_root[index] )
                                    {
                                        // ボタンを削除.
                                        UnityEngine.Object.Destroy(this.gos_icon_root[index].gameObject);
                                        // Clearing the slot lets the row be created again when it
                                        // scrolls back into range.
                                        this.gos_icon_root[index] = null;
                                    }
                                }

                            }// for
	                    }
	                    else
	                    {
                            // 行内の全列を生成する.
                            for( int j = 0; j < this.icon_num_per_line; j++ )
                            {
                                // インデックスを計算.
                                index = target_line * this.icon_num_per_line + j ;
                                
                                // データ数を超えていなければ.
                                if( index < this.player_ids.Count )
                                {
                                    // ボタンが作られていなければ.
                                    if( null == this.gos_icon_root[index] )
                                    {
                                        if( null != this.gos_parents[index] )
                                        {
                                            // 時間かかる方をあとにするためにちと面倒.
                                            PlayerIconA plyer_icon_a = null;

                                            // アイコンを生成.
                                            this.gos_icon_root[index] = NGUITools.AddChild(this.gos_parents[index], Resources.Load("Prefabs/UI_Parts/PlayerReplacePopup/" + LOWER_PARTS_PREFAB_NAME) as GameObject); 

                                            // アイコンを生成成功
                                            if( null != this.gos_icon_root[index] )
                                            {
                                                // 名前.
                                                this.gos_icon_root[index].name = (index+1).ToString("D5");

	                                            // 生成されたアイコンを配置.
                                                // アイコンの配置を予め配置してあった場所に移動して、アイコンの大きさを1倍に戻す.
	                                            this.gos_icon_root[index].transform.localScale    = Vector3.one;
	                                            this.gos_icon_root[index].transform.localPosition = Vector3.zero;

                                                // スクリプトコンポーネントをを取得.
                                                UI_PRP_MemberPanelController controller = this.gos_icon_root[index].GetComponent<UI_PRP_MemberPanelController>();

                                                if( null != controller )
                                                {
                                                    // 選択されたプレイヤIDを送る.

                                                    // プレイヤ示す文字列管理.
                                                    if( null != controller.plyer_win_man)
                                                    {
                                                        // Every row gets the same receiver and function name
                                                        // together with its own id, so all rows report to
                                                        // one receiver.
                                                        controller.plyer_win_man.Init(this.player_ids[index], this.click_message_receiver, this.receiver_func_name );
                                                    }

                                                    // 選手アイコンは遅い.
                                                    plyer_icon_a = controller.plyer_icon_A;

                                                    // クリックされたら通知されるようなコリジョン.
                                                    if( null != controller.player_icon_collider )
                                                    {
                                                        controller.player_icon_collider.Init(this.player_ids[index] 
                                                        , this.click_message_receiver
                                                        , true
                                                        , "OnClickPLayerIcon"
                                                        // 白枠をつける.
                                                        , true
                                                        );
                                                    }
                                                    
                                                }
                                            }

                                            if( null != plyer_icon_a )
                                            {
                                                // 時間かかる方をあとにするためにちと面倒.

                                                // アイコンを初期化.
                                                plyer_icon_a.Init( this.player_ids[index]
                                                 , true //適切な訓練色にする.
                                                 , false //ポジションを表示しない
                                                 , -1.0f //デフォルトスケール. 
                                                 , false//タッチ中にポジション見せるか.
                                                 , true//訓練度を現すバーを表示する.
                                                 , false//未解放の白枠なんだけど、ここではfalse.
                                                 , false//研究中出示す. falseだと自動で取得する
                                                 , -1//研究中のID.
                                                 , -1
                                                 , true//レア度と一致した大きさにする .
                                                 );

                                                plyer_icon_a.UseStudyingMaskSprite(true);
                                            }
                                        }// if

	                                    // 1つ生成するごとにフレームを待つ.
	                                    if( 0 == index % 1 )
	                                    {
		                                    // index % 1 is always 0, so the coroutine yields one
		                                    // frame after every row it creates, spreading a
		                                    // screenful of rows over several frames.
		                                    yield return null ;
	                                    }

		                                //スクロールが描画量以上にすすんだら.
		                                //次の描画処理を行う.
		                                if( this.old_disp_top_line != disp_top_line )
		                                {
			                                // The range was fixed before the walk, and
			                                // old_disp_top_line was set to it. The two differ here
			                                // only if the field was written while the coroutine
			                                // waited, and within this class only Reset does that.
			                                // This break leaves the column loop, and the check
			                                // below it leaves the line walk.
			                                break ;
		                                }
                                    }// if
                                }// if
	                        }// for
	                    }

	                    //スクロールが描画量以上にすすんだら.
	                    //次の描画処理を行う.
	                    if( this.old_disp_top_line != disp_top_line )
	                    {
		                    break ;
	                    }

	                    target_line += cleate_dir ;
                    }// while
                }// if

                yield return null ;
            }// while
        }
    }

    // プレイヤデータを取得.
    private List<long> GetAllPLayerIds()
    {
        return PlayerSorter.GetPlayerManageIDs() ;
    }

    /// <summary>
    /// Reset destroys the built icons and reloads the ids. Once Init has run, the parents and the
    /// coroutine are rebuilt so they match the new player count.
    /// </summary>
    protected void Reset()
    {
        // ボタンを初期化する.

        // ボタンをすべて削除.
        if( null != this.gos_icon_root )
        {
            for( int i = 0; i < this.gos_icon_root.Length; i++ )
            {

                // ボタンが作られていたら
                if( null != this.gos_icon_root[i] )
                {
                    // ボタンを削除.
                    UnityEngine.Object.Destroy(this.gos_icon_root[i]);
                }
            }
        }

        // ボタンの生成ポイント.
        this.gos_icon_root = null ;

        // 親と枠を作り直すため、古い親を外して削除する.
        bool was_initialized = ( null != this.gos_parents );
        // A non-null gos_parents means Init has run. Only then is the coroutine stopped and the
        // holders removed, so a Reset before Init only reloads the ids.
        if( was_initialized )
        {
            this.StopCoroutine( "DispBannerControll" );
            for( int i = 0; i < this.gos_parents.Length; i++ )
            {
                if( null != this.gos_parents[i] )
                {
                    // Unparenting takes the holder out of the grid's children at once, while
                    // Destroy removes it only at the end of the frame, so the grid's reposition
                    // sees only the new holders.
                    this.gos_parents[i].transform.parent = null;
                    UnityEngine.Object.Destroy(this.gos_parents[i]);
                }
            }
        }

        this.player_ids.Clear();
        this.player_ids.AddRange(this.GetAllPLayerIds());
        // When Init runs next it replaces this array again. Without Init, the array matches the
        // new count but there are no holders.
        this.gos_icon_root = new GameObject[this.player_ids.Count];
        if( was_initialized )
        {
            this.Init();
        }
    
        this.old_disp_top_line = -1;
	
	    if( null != this.grid )
	    {
		    this.grid.repositionNow = true;
	    }

        if( null != this.drag_panel )
        {
            this.drag_panel.ResetPosition();
            this.drag_panel.repositionClipping = true ;
        }

        if( null != this.pnl_scroll_panel )
        {
            Vector3 panelpos = this.pnl_scroll_panel.transform.localPosition;
            // Panel y and clip y both go back to 0 so the list starts at the top; the next pass
            // then computes top row 0 - 1, clamped to 0.
            panelpos.y = 0 ;
            this.pnl_scroll_panel.transform.localPosition = panelpos;

            Vector4 panelClip = this.pnl_scroll_panel.clipRange;
            panelClip.y = 0 ;
            this.pnl_scroll_panel.clipRange = panelClip;
        }
    }

    // スターティングメンバー選択に切り替わった.
    public void OnChangeSelection()
    {
        this.Reset();
    }
}
