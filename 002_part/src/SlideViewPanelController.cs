/*
 * A looping, swipeable banner strip built with NGUI. Init places one instance of each prefab 640
 * units apart under the "UIGrid" child and, when there are two or more, adds a copy of the first
 * one at the end. The panel moves left to show later pages, so page i sits at x = -640·i. Update
 * keeps the clip window following the panel, runs the optional auto-slide timer and wraps the
 * position back into range. Arrow moves, drag releases and Recenter all share the isMoving gate.
 * They turn the part colliders off while a SpringPanel runs, and OnShiftFinish turns them back on
 * and records the resting position. Clicks reach OnClick through UIButtonMessage and are reported
 * to the callback as a page index.
 */
using UnityEngine;

public class SlideViewPanelController : MonoBehaviour {

    //スライドさせる画像
    public GameObject[] bannerPrefab;
    //管理しやすいようにprefabを複製したものを保管
    private GameObject[] slideParts;
    //バナー数（要素数＋ループさせるための画像1枚）
    private int numberOfBanner;
    //幅
    public const float screenWidth = 640f;

    //UIPanelコンポーネント
    private UIPanel uiPanel;
    //スライド中かどうか
    private bool isMoving;
    //自動で画像をスライドさせるかどうか
    public bool autoSlide = false;
    //次のスライドまでの間隔
    public float slideInterval = 7f;
    //左右どちらか片方のみの方向にスライドする用。
    public bool autoSlideToRight = true;
    /// <summary>
    /// Seconds since the panel last rested on a page boundary. Auto-slide fires once this passes
    /// slideInterval.
    /// </summary>
    private float timer = 0f;

    /// <summary>
    /// A drag released after moving at least this far, but less than half a page, snaps to the next
    /// page instead of springing back.
    /// </summary>
    const float DRAG_SCROLL_DISTANCE = 100f;
    /// <summary>
    /// The panel position when the last move ended. OnDragFinished measures the drag length from
    /// it.
    /// </summary>
    Vector3 dragStartPos = Vector3.zero;
    
    System.Action<int> onClicked = null;


    //--------------------------------------------------------------------------------
    // メソッド


    private void Awake(){
        uiPanel = this.GetComponent<UIPanel>();
        // Every drag release is routed into the snapping logic of this class.
        this.GetComponent<UIDraggablePanel>().onDragFinished = OnDragFinished;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="parts_prefabs">表示するパーツのprefab</param>
    /// <param name="default_page_index">表示を開始するindex</param>
    /// <param name="on_clicked">クリック時の処理</param>
    /// <returns>生成したゲームオブジェクトの配列</returns>
    public GameObject[] Init( GameObject[] parts_prefabs, int default_page_index = 0, System.Action<int> on_clicked = null ){

        // State is reset before the old parts are destroyed, so calling Init again starts clean.
        this.transform.localPosition = Vector3.zero;

        dragStartPos = Vector3.zero;
        timer = 0f;
        isMoving = false;

        if(this.slideParts != null) {
            for( int i=0; i<this.slideParts.Length; i++ ) {
                GameObject.Destroy( this.slideParts[ i ]);
            }
        }

        this.bannerPrefab = parts_prefabs;
        this.onClicked = on_clicked;
        //プレハブ1つの場合はループ処理が出来ないので、numberOfBannerは要素数そのまま
        //プレハブが0以下の場合もバグるので、そのまま。
        this.numberOfBanner = (1 >= this.bannerPrefab.Length ) ? this.bannerPrefab.Length : this.bannerPrefab.Length + 1;
        this.slideParts = new GameObject[numberOfBanner];
        GenerateBanner();

        // For example, default_page_index 2 gives x = -1280. There is no range check against the
        // number of prefabs.
        this.transform.localPosition = new Vector3( -( default_page_index * screenWidth ), this.transform.localPosition.y, this.transform.localPosition.z);

        return this.slideParts;
    }


    private void Update() {
        // With fewer than two pages there is no loop copy, so clipping, auto-slide and wrapping
        // are all skipped.
        if (bannerPrefab.Length < 2) return;

        // The clip center moves opposite to the panel, so the visible window stays put on screen
        // while the content slides beneath it.
        uiPanel.clipRange = new Vector4(-transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w );

        if (this.autoSlide) {
            this.timer += Time.deltaTime;

            // Any position that is not a whole page resets the timer. For example, x = -700 gives
            // -700 % 640 = -60, so auto-slide waits until the panel settles.
            if ((int)(transform.localPosition.x % screenWidth) != 0) this.timer = 0f;
            if (this.timer > this.slideInterval) {
                if( autoSlideToRight) {
                    TouchRightButton();
                }else{
                    TouchLeftButton();
                }
            }
        }
        //ぶっ壊さないよう保険
        if (transform.localPosition.x < -(screenWidth * (numberOfBanner - 1)) || transform.localPosition.x > 0) {
            ResetPosition();
        }
    }


    /// <summary>
    /// パーツを配置
    /// </summary>
    private void GenerateBanner() {
        //読み込む画像が1枚の場合はスライドするものが無いので消しとく。
        if (bannerPrefab.Length <= 1) {
            // A single part has nothing to slide to, so the sibling named CursorPanel is hidden.
            transform.parent.Find("CursorPanel").gameObject.SetActive(false);
        }

        //画像をScrollViewの幅ずらして並べる
        for (int i = 0; i < bannerPrefab.Length; i++) {
            this.slideParts[i] = NGUITools.AddChild(transform.Find("UIGrid").gameObject, this.bannerPrefab[i]);
            // Part i sits at x = 640·i inside the grid, which matches page i showing when the
            // panel is at -640·i.
            this.slideParts[i].transform.localPosition = new Vector3(screenWidth * i, 0, 0);

            Transform collider = this.slideParts[i].transform.Find("Collider");
            if( null != collider) {
                // A part's button sends OnClick to this object only when the part has a child
                // named "Collider".
                collider.GetComponent<UIButtonMessage>().target = this.gameObject;
                collider.GetComponent<UIButtonMessage>().functionName = "OnClick";
            }
        }

        //プレハブが複数の場合は最後尾に、更にもう1つ先頭と同じ画像を追加する。画像を切り替える際のギミック用。
        if (bannerPrefab.Length > 1) {
            // This copy of the first prefab sits at 640·Length. Once the panel reaches it, the
            // view looks identical to page 0, so the position can jump between the two without a
            // visible change.
            GameObject newObj = NGUITools.AddChild(transform.Find("UIGrid").gameObject, this.bannerPrefab[0]);

            Transform collider = newObj.transform.Find("Collider");
            if( null != collider) {
                collider.GetComponent<UIButtonMessage>().target = this.gameObject;
                collider.GetComponent<UIButtonMessage>().functionName = "OnClick";
            }

            this.slideParts[this.slideParts.Length - 1] = newObj;
            this.slideParts[this.slideParts.Length - 1].transform.localPosition = new Vector3( screenWidth * this.bannerPrefab.Length, 0, 0);
        }
    }

    /// <summary>
    /// 座標計算し座標とクリップを合わせる
    /// </summary>
    private void ResetPosition() {

        float newLocalX;

        // C# % keeps the sign of the left operand. With three prefabs, -2000 gives -80, and +100
        // gives 100, which becomes 100 - 1920 = -1820 below.
        newLocalX = (transform.localPosition.x % (screenWidth * (numberOfBanner - 1)));
        if (newLocalX > 0) {
            newLocalX -= screenWidth * (numberOfBanner - 1); ;
        }
        //1フレーム経過する前に座標を合わせるので、変わった分の座標をdragStartPosの座標に足しておく
        Vector3 dragStartDis = transform.localPosition - dragStartPos;
        transform.localPosition = new Vector3(newLocalX, transform.localPosition.y, transform.localPosition.z);
        dragStartPos = transform.localPosition - dragStartDis;

        uiPanel.clipRange = new Vector4(-transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);
    }

    /// <summary>
    /// 左ボタンのタッチイベント
    /// </summary>
    private void TouchLeftButton() {
        if (isMoving) return;
        isMoving = true;
        //続けて左ボタンを押さないとダメなので0の場合は強制的に最後尾付近に
        transform.localPosition = (transform.localPosition.x != 0) ? transform.localPosition : new Vector3(-(screenWidth * (numberOfBanner - 1)), transform.localPosition.y, transform.localPosition.z);
        
        // The target is one page to the right, and 8 is the spring strength passed to SpringPanel.
        var springEffect = SpringPanel.Begin(this.gameObject, new Vector3(transform.localPosition.x + screenWidth, transform.localPosition.y, transform.localPosition.z), 8f);
        springEffect.onFinished = this.OnShiftFinish;
        
        //タッチ中にColliderが残らないように。
        for (int i = 0; i < slideParts.Length; i++) {
            if (slideParts[i] != null) {
                // Every part is expected to have a "Collider" child with a BoxCollider here.
                // Clicks are blocked until OnShiftFinish.
                slideParts[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = false;
            }
        }
        this.timer = 0f;
    }

    /// <summary>
    /// 右ボタンのタッチイベント
    /// </summary>
    private void TouchRightButton() {
        if (isMoving) return;
        isMoving = true;
        //最後尾の場合は強制的に先頭に
        transform.localPosition = (transform.localPosition.x != -(screenWidth * (numberOfBanner - 1))) ? transform.localPosition : Vector3.zero;
        
        var springEffect = SpringPanel.Begin(this.gameObject, new Vector3(transform.localPosition.x - screenWidth, transform.localPosition.y, transform.localPosition.z), 8f);
        springEffect.onFinished = this.OnShiftFinish;
        
        for (int i = 0; i < slideParts.Length; i++) {
            if (slideParts[i] != null) {
                slideParts[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = false;
            }
        }
        this.timer = 0f;
    }

    //SpringPanel後
    private void OnShiftFinish() {
        // This runs when any SpringPanel started by this class finishes, and it undoes the
        // collider lock.
        for (int i = 0; i < slideParts.Length; i++) {
            if (slideParts[i] != null) {
                slideParts[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = true;
            }
        }
        // The resting position becomes the reference for measuring the next drag.
        dragStartPos = transform.localPosition;
        isMoving = false;
    }




    /// <summary>
    /// 指を離した時ちょっとスライドする処理と、微妙な位置で指を離すと良い感じに止まる処理
    /// UIDrageblePanelクラス　->　Recenter
    /// Recenterは微妙な位置で指を離したときの処理
    /// </summary>
    private void OnDragFinished() {

        if (isMoving) return;
        isMoving = true;

        // For example, a release 150 units from the start gives 100 ≤ 150 < 320, so the panel goes
        // to the second-closest part and the page turns. A 50-unit release springs back to the
        // nearest part.
        float f = Mathf.Abs(transform.localPosition.x - dragStartPos.x);
        bool to_second_closest = ( ( DRAG_SCROLL_DISTANCE <= f ) && ( f < screenWidth/2 ) );
        Recenter( to_second_closest );
    }


    /// <summary>
    /// Recenterは元スクリプトを模倣　引数をいじっただけ。
    /// 指を離したときに、現在主要画像として表示されているウィジェットの
    /// 最寄のウィジェットを画面中央まで動かす処理を行う
    /// </summary>
    /// <param name="to_second_closest">true:２番めに近いものへ止める／ false:最も近いものへ止める</param>
    private void Recenter( bool to_second_closest ) {
        UIDraggablePanel drag_panel = this.GetComponent<UIDraggablePanel>();
        Vector4 clipping = drag_panel.panel.clipRange;
        Transform myTrans = drag_panel.panel.cachedTransform;
        
        // Panel space offset
        Vector3 panelLocal = myTrans.localPosition;
        // Adding the clip offset turns the panel position into the center of the visible area,
        // which is then converted to world space.
        panelLocal.x += clipping.x;
        panelLocal.y += clipping.y;
        panelLocal = myTrans.parent.TransformPoint(panelLocal);

        // Offset this value by the momentum
        Vector3 worldMomentumOffset = panelLocal - drag_panel.currentMomentum * (drag_panel.momentumAmount * 0.1f);
        drag_panel.currentMomentum = Vector3.zero;
        // closest to the center should snap into position
        float closestDist = float.MaxValue;
        Transform closest = null;
        
        Transform grid = transform.Find("UIGrid");
        for (int i=0, imax=grid.childCount; i<imax; ++i){
            Transform child = grid.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(child.position - worldMomentumOffset);

            if (sqrDist < closestDist)
            {
                closestDist = sqrDist;
                closest = child;
            }
        }
        // ２番めに近い座標を求める
        if (to_second_closest)
        {
            float second_closest_dist = float.MaxValue;
            for (int i=0, imax=grid.childCount; i<imax; ++i){
                Transform child = grid.GetChild(i);
                float sqrDist = Vector3.SqrMagnitude(child.position - worldMomentumOffset);

                // Only children strictly farther than the closest one qualify, so the nearest of
                // those becomes the target.
                if ((sqrDist < second_closest_dist) && (sqrDist > closestDist)) {
                    second_closest_dist = sqrDist;
                    closest = child;
                }
            }
        }

        // Determine the difference between the closest panel and the panel's center
        if (closest != null){
            Vector3 localOffset = myTrans.InverseTransformPoint( closest.position );

            Vector3 localCenter = myTrans.InverseTransformPoint( panelLocal );
            // This is the distance from the visible center to the chosen part, in the panel's
            // local space.
            Vector3 offset = localOffset - localCenter;

            // Constrain the offset to allowed constraints
            if (drag_panel.scale.x == 0) offset.x = 0;
            if (drag_panel.scale.y == 0) offset.y = 0;
            if (drag_panel.scale.z == 0) offset.z = 0;

            SpringPanel.Begin( this.gameObject, myTrans.localPosition - offset, 8f ).onFinished = this.OnShiftFinish;

            for (int i = 0; i < slideParts.Length; i++) {
                if (slideParts[i] != null) {
                    slideParts[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = false;
                }
            }
            this.timer = 0f;
        }
    }

    /// <summary>
    /// クリックした時に呼ばれるメソッド
    /// </summary>
    private void OnClick() {
        Vector3 localPos = transform.localPosition;
        // Clicks made while the panel is between pages are ignored.
        if( 0 != localPos.x % screenWidth ) {
            return;
        }

        int pointing_page_index = (int)( -transform.localPosition.x / screenWidth );
        // The looping copy sits at index Length and reports page 0, since it shows the same
        // content.
        if( bannerPrefab.Length <= pointing_page_index ) {
            pointing_page_index = 0;
        }
        if( null != this.onClicked ) {
            this.onClicked( pointing_page_index );
        }
    }
    /// <summary>
    /// クリッピングを設定
    /// </summary>
    /// <param name="clipp_range">反映するクリッピング</param>
    public void SetClipping( Vector4 clipp_range ) {
        // The clip x follows the panel plus the given offset, while y, z and w are taken as given.
        // Update rewrites only the x part each frame.
        uiPanel.clipRange = new Vector4( -transform.localPosition.x + clipp_range.x, clipp_range.y, clipp_range.z, clipp_range.w );
    }
    /// <summary>
    /// 現在のページ番号を取得
    /// </summary>
    /// <returns>ページ番号</returns>
    public int GetCurrentPageIndex() {
        // The cast truncates toward zero. For example, x = -700 gives 1.09, which becomes page 1,
        // and x = -1920 with three prefabs gives 3, which maps to 0.
        int current_page_index = (int)( -transform.localPosition.x / screenWidth );
        if( this.bannerPrefab.Length <= current_page_index ) {
            current_page_index = 0;
        }
        return current_page_index;
    }

}
