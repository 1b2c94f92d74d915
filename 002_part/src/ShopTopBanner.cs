/*
 * Builds a horizontally looping carousel of shop banners and sends taps on them to the matching
 * shop screen. Initialize reads the item and medal shop tables and turns them into one or two
 * banner entries, or a single default one. It starts the image downloads, and a coroutine creates
 * each banner once its image is ready, 640 units apart, plus a copy of the first banner at the
 * end. Update slides on by itself every few seconds, swipes and drags snap the panel to whole
 * banner positions through SpringPanel, and ResetPosition wraps the panel between the first banner
 * and its copy so the loop looks seamless. isMoving blocks a second slide until OnShiftFinish
 * clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopTopBanner : MonoBehaviour
{
    /// <summary>
    /// One slot per banner entry plus one extra for the looping copy of the first banner; with a
    /// single entry the extra slot stays null, which is why the loops over this array check for
    /// null.
    /// </summary>
    private GameObject[] banners;
    private ShopTopBannerInfo[] bannerInfo;
    private int numberOfBanner;
    public GameObject[] bannerPrefab = new GameObject[3];
    /// <summary>
    /// Width of one banner slot: banner i sits at x = 640 * i inside the grid, and the panel shows
    /// banner i when its localPosition.x is -640 * i.
    /// </summary>
    public const float screenWidth = 640;

    // 指定したバナーがない場合、代わりに表示するバナーid
    private int default_banner_id = 21;

    /** カルーセル動作 **/

    // カルーセルコンポーネント
    private UIPanel uiPanel;

    // ボタンから手を離してから移動アニメーションが終わるまでの状態か？
    private bool isMoving;

    // 何秒間手を離しているか
    private float timer;
    /// <summary>
    /// Seconds the panel must rest exactly on a banner before Update slides right by itself; timer
    /// is zeroed whenever the panel is between slots or a slide starts.
    /// </summary>
    private const float SLIDE_INTERVAL = 7.0f;

    // スワイプ操作
    private const float DRAG_SCROLL_DISTANCE = 100.0f;  // スワイプと判定する下限距離
    /// <summary>
    /// Panel position when the last slide or wrap ended; OnDragFinished measures the swipe length
    /// against it, and ResetPosition shifts it along with the panel so the measured length survives
    /// a wrap.
    /// </summary>
    private Vector3 dragStartPos;

    // データテーブル
    private LdbItemShop lis;
    private LdbMedalShop lms;

    // バナーの種類
    public enum BannerType
    {
        ITEMSHOP,
        MEDALSHOP,
        PLATINUM_LOGBO,
        DEFAULT
    }

    // 遷移先情報
    public enum JumpId
    {
        ITEMSHOP,
        MEDALSHOP,
        PLATINUM_LOGBO,
        NONE
    }

    // バナー情報
    public struct ShopTopBannerInfo
    {
        public BannerType type;
        public int banner_id;
        public JumpId jump_id;
    }

    void Awake()
    {
        // 変数
        uiPanel = GetComponent<UIPanel>();

        // デリゲートに処理を登録
        GetComponent<UIDraggablePanel>().onDragFinished = OnDragFinished;

        Initialize();
    }


    void Initialize()
    {
        // Both tables are kept so SetShowBannerId can read each shop's banner id and opening
        // state.
        lis = LDBManager.Instance.GetTable<LdbItemShop>();
        lms = LDBManager.Instance.GetTable<LdbMedalShop>();

        // 変数
        transform.localPosition = Vector3.zero;
        dragStartPos = Vector3.zero;
        timer = 0.0f;
        isMoving = false;

        // すでに生成しているバナー画像を削除する
        if (banners != null)
        {
            // Destroying the previous banner objects lets Initialize rebuild the carousel without
            // leaving old children in the grid.
            for (int i = 0; i < banners.Length; i++)
                Destroy(banners[i]);
        }

        // バナーidの取得
        bannerInfo = SetShowBannerId();
        // Example: two entries give numberOfBanner 3, banner positions 0, 640 and 1280, so the
        // panel travels between 0 and -1280.
        numberOfBanner = bannerInfo.Length + 1;  // 3つ目とループのため

        banners = new GameObject[numberOfBanner];

        SetBanners();
    }

    /// <summary>
    /// Adds one entry for each shop whose banner_id is not -1, item shop first and then medal shop.
    /// A shop outside its opening time still shows its banner but gets JumpId.NONE, so a tap on it
    /// does nothing. The result has one or two entries; the single DEFAULT entry appears only when
    /// neither shop supplied a banner. The three parallel lists grow together, so index i in each
    /// describes the same banner.
    /// </summary>
    private ShopTopBannerInfo[] SetShowBannerId()
    {
        List<BannerType> binfo_type_list = new List<BannerType>();
        List<int> binfo_bannerid_list = new List<int>();
        List<JumpId> binfo_jumpid_list = new List<JumpId>();

        // アイテムショップ
        if (lis.banner_id != -1)
        {
            binfo_type_list.Add(BannerType.ITEMSHOP);
            binfo_bannerid_list.Add(lis.banner_id);
            if (lis.IsShopTimeOk())
            {
                binfo_jumpid_list.Add(JumpId.ITEMSHOP);
            }
            else
            {
                binfo_jumpid_list.Add(JumpId.NONE);
            }
        }

        // メダルショップ
        if (lms.banner_id != -1)
        {
            binfo_type_list.Add(BannerType.MEDALSHOP);
            binfo_bannerid_list.Add(lms.banner_id);
            if (lms.IsShopTimeOK())
            {
                binfo_jumpid_list.Add(JumpId.MEDALSHOP);
            }
            else
            {
                binfo_jumpid_list.Add(JumpId.NONE);
            }
        }

        // ショップアイテムがない場合デフォルトの画像を表示
        if (binfo_type_list.Count == 0)
        {
            binfo_type_list.Add(BannerType.DEFAULT);
            binfo_bannerid_list.Add(default_banner_id);
            binfo_jumpid_list.Add(JumpId.NONE);
        }

        // 構造体の作成
        ShopTopBannerInfo[] binfo = new ShopTopBannerInfo[binfo_bannerid_list.Count];

        for (int i = 0; i < binfo.Length; i++)
        {
            binfo[i].type = binfo_type_list[i];
            binfo[i].banner_id = binfo_bannerid_list[i];
            binfo[i].jump_id = binfo_jumpid_list[i];
        }

        return binfo;
    }

    // バナーを差し替えます
    void SetBanners()
    {
        // Every download is requested before the coroutine starts polling, so GenerateBanner only
        // has to wait on each id in turn.
        DownloadBannerImages();

        StartCoroutine(GenerateBanner());
    }

    void Update()
    {
        // バナーが1枚だけの場合、カルーセルを無効にする
        if (bannerInfo.Length < 2)
            return;

        // クリッピング
        uiPanel.clipRange = new Vector4(-transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);

        // タイマー
        timer += Time.deltaTime;
        // The integer modulo is non-zero whenever the panel is between slots, e.g. x = -700 gives
        // -700 % 640 = -60, so the timer keeps restarting during drags and animations and only
        // counts while the panel rests on a banner.
        if ((int)transform.localPosition.x % (int)screenWidth != 0)
            timer = 0;

        // TouchRightButton ignores this call while isMoving is set, and it resets the timer when
        // it does start a slide.
        if (timer > SLIDE_INTERVAL)
            TouchRightButton();


        // 最初と最後のバナーに移動させた場合、初期位置に戻す処理
        if (transform.localPosition.x < -(screenWidth * (numberOfBanner - 1))
                || transform.localPosition.x > 0)
        {
            // With three slots the valid range is -1280 to 0; going past either end wraps the
            // panel back into that range.
            ResetPosition();
        }
    }


    private void DownloadBannerImages()
    {
        int[] banner_id_array = new int[bannerInfo.Length];
        for (int i = 0; i < bannerInfo.Length; i++)
            banner_id_array[i] = bannerInfo[i].banner_id;

        BannerManager.Instance.StartDownload(banner_id_array);
    }

    IEnumerator GenerateBanner()
    {
        // numberOfBanner is the entry count plus one, so this is the single-entry case, where
        // nothing can be scrolled to.
        if (numberOfBanner <= 2) transform.parent.Find("CursorPanel").gameObject.SetActive(false);// カーソルを非表示(操作不可能のため)

        for (int i = 0; i < bannerInfo.Length; i++)
        {
            // 画像が読み込まれてないので読み込まれるまで待つ
            while (!BannerManager.Instance.isReadyData(bannerInfo[i].banner_id))
            {
                // Banners are built strictly in entry order; a later banner is not created until
                // every earlier image is ready.
                yield return null;
            }

            // バナーの生成
            int bannerPrefabIndex = 0;
            banners[i] = NGUITools.AddChild(transform.Find("UIGrid").gameObject, bannerPrefab[bannerPrefabIndex]);

            // バナーの生成
            GameObject bannerSprite = BannerManager.Instance.CreateBannerSprite(bannerInfo[i].banner_id, banners[i], new Vector3(0, 0, 10));
            bannerSprite.transform.localPosition = new Vector3(4, 0, 0);

            // Placing banner i at 640 * i is what the panel offsets in Update, OnClick and the
            // slide methods rely on.
            banners[i].transform.localPosition = new Vector3(screenWidth * i, 0, 0);

            // ClickEvent
            if(bannerInfo [i].type != BannerType.DEFAULT)
            {
                // A tap on the collider calls OnClick on this object through UIButtonMessage.
                banners[i].transform.Find("Collider").GetComponent<UIButtonMessage>().target = gameObject;
                banners[i].transform.Find("Collider").GetComponent<UIButtonMessage>().functionName = "OnClick";
            }
            else // 多言語対応 バナーの画像がなければコライダーへの当たり判定除去する
            {
                GameObject destroyObj = banners[i].transform.Find("Collider").gameObject;
                if(destroyObj != null)
                {
                    Destroy(destroyObj);
                }
            }
        }

        if (bannerInfo.Length > 1)// バナーが2枚以上の場合、ループの為最後のバナーを生成してあげる
        {
            int bannerPrefabIndex = 0;
            GameObject lastBanner = NGUITools.AddChild(transform.Find("UIGrid").gameObject, bannerPrefab[bannerPrefabIndex]);
            // The copy reuses the first entry's id, whose image the loop above already waited for,
            // so no wait is needed here; it sits at 640 * entry count and calls OnClick like a
            // real banner.
            GameObject lastBannerSprite = BannerManager.Instance.CreateBannerSprite(bannerInfo[0].banner_id, lastBanner);
            lastBannerSprite.transform.localPosition = new Vector3(0, 0, 0);

            lastBanner.transform.Find("Collider").GetComponent<UIButtonMessage>().target = gameObject;
            lastBanner.transform.Find("Collider").GetComponent<UIButtonMessage>().functionName = "OnClick";

            banners[banners.Length - 1] = lastBanner;
            banners[banners.Length - 1].transform.localPosition = new Vector3(screenWidth * bannerInfo.Length, 0, 0);

            yield return null;
        }

    }

    // 最初と最後のバナーに移動したら座標を初期位置に移動させてあげる
    private void ResetPosition()
    {
        float moveX;
        // C# % keeps the sign of the dividend, so with three slots (period 1280) x = -1300 becomes
        // -20, while x = 30 stays 30 and the next step turns it into 30 - 1280 = -1250; either way
        // the picture is unchanged because the first banner and its copy are 1280 apart.
        moveX = transform.localPosition.x % (screenWidth * (numberOfBanner - 1));

        if (moveX > 0)
            moveX -= screenWidth * (numberOfBanner - 1);

        // レイアウトを調整（即座に移動すると位置がズレてしまったので）
        Vector3 moveVector = transform.localPosition - dragStartPos;

        // resetする
        transform.localPosition = new Vector3(moveX, transform.localPosition.y, transform.localPosition.z);

        // Shifting dragStartPos by the same amount keeps the drag distance that OnDragFinished
        // measures the same across the wrap.
        dragStartPos = transform.localPosition - moveVector;


        // クリッピング
        uiPanel.clipRange = new Vector4(-transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);
        
    }

    // 左スワイプ
    void TouchLeftButton()
    {
        if (isMoving)
            return;

        // When the panel is on the first banner (x = 0), it first jumps to the identical copy at
        // the far end, e.g. -1280 with three slots, so the slide to x + 640 lands on the last real
        // banner instead of running past the start.
        isMoving = true;

        // ループさせる
        transform.localPosition = transform.localPosition.x != 0
                ? transform.localPosition
           : new Vector3(-(screenWidth * (numberOfBanner - 1)), transform.localPosition.y, transform.localPosition.z);

        // 移動させる位置
        Vector3 moveNextPos = new Vector3(transform.localPosition.x + screenWidth,
                                         transform.localPosition.y, transform.localPosition.z);

        // 移動させる
        var springPanel = SpringPanel.Begin(gameObject, moveNextPos, 8);
        // OnShiftFinish turns the colliders back on and clears isMoving when the spring settles.
        springPanel.onFinished = OnShiftFinish;

        // Colliders stay off during the slide so a tap cannot reach OnClick while a banner is
        // moving.
        for (int i = 0; i < banners.Length; i++)
        {
            if (banners[i] != null)
                banners[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = false;
        }

        timer = 0;
    }


    // 右スワイプ
    void TouchRightButton()
    {
        if (isMoving)
            return;

        // Mirror of the left slide: a panel resting on the copy at the far end jumps back to x = 0
        // first, so the slide to x - 640 moves on to the second banner.
        isMoving = true;

        // ループさせる
        transform.localPosition = transform.localPosition.x != -(screenWidth * (numberOfBanner - 1)) ?
                transform.localPosition : Vector3.zero;

        // 移動先の座標
        Vector3 moveNextPos = new Vector3(transform.localPosition.x - screenWidth,
                transform.localPosition.y, transform.localPosition.z);

        // 移動させる
        var springPanel = SpringPanel.Begin(gameObject, moveNextPos, 8);
        springPanel.onFinished = OnShiftFinish;

        for (int i = 0; i < banners.Length; i++)
        {
            if (banners[i] != null)
                banners[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = false;
        }

        timer = 0;

    }



    // 移動し終わった時の処理
    void OnShiftFinish()
    {
        for (int i = 0; i < banners.Length; i++)
        {
            if (banners[i] != null)
                banners[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = true;
        }

        // The settled position becomes the reference for the next drag's distance.
        dragStartPos = transform.localPosition;
        isMoving = false;
    }

    // ドラッグ操作終了
    void OnDragFinished()
    {
        if (isMoving)
            return;

        isMoving = true;
        float dragDistance = Mathf.Abs(transform.localPosition.x - dragStartPos.x);

        // A drag of at least 100 but under 320 units, e.g. 150, goes to the second-nearest banner
        // so a short swipe still changes banner; shorter drags snap back to the nearest one, and
        // after a drag of 320 or more the next banner is already the nearest.
        Recenter(DRAG_SCROLL_DISTANCE <= dragDistance && dragDistance < screenWidth / 2);
    }

    // ドラッグ後のスクロール
    // もとコード：UIDraggablePanel.Recenter()
    // スクロールの挙動を独自でカスタマイズ
    private void Recenter(bool to_second_closest)
    {
        // Finds the grid child nearest the visible centre (or the runner-up) and springs the panel
        // so that child ends up centred.
        UIDraggablePanel drag_panel = GetComponent<UIDraggablePanel>();

        Vector4 cr = drag_panel.panel.clipRange;
        Transform pt = drag_panel.panel.cachedTransform;

        Vector3 pos = pt.localPosition;

        // Adding the clip offset gives the centre of the visible area, since Update keeps
        // clipRange.x at -localPosition.x; the point is then converted to world space to compare
        // it with the children.
        pos.x += cr.x;
        pos.y += cr.y;
        pos = pt.parent.TransformPoint(pos);

        // Offsetting the centre by the drag momentum lets the flick's speed affect which banner is
        // chosen; the momentum is then cleared so the panel does not keep drifting.
        Vector3 center = pos - drag_panel.currentMomentum * (drag_panel.momentumAmount * 0.1f);
        drag_panel.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform closest = null;

        Transform tr = transform.Find("UIGrid");
        for (int i = 0, imax = tr.childCount; i < imax; ++i)
        {
            Transform t = tr.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(t.position - center);
            
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = t;
            }
        }

        // The second pass keeps the smallest distance strictly greater than the nearest one;
        // children at exactly the nearest distance are skipped.
        if (to_second_closest)
        {
            float min2 = float.MaxValue;

            for (int i = 0, imax = tr.childCount; i < imax; ++i)
            {
                Transform t = tr.GetChild(i);
                float sqrDist = Vector3.SqrMagnitude(t.position - center);

                if (sqrDist < min2 && sqrDist > min)
                {
                    min2 = sqrDist;
                    closest = t;
                }
            }
        }

        if (closest != null)
        {
            // The offset between the chosen child and the current centre, in panel space, is how
            // far the panel must move; axes the drag panel cannot scroll are zeroed.
            Vector3 co = pt.InverseTransformPoint(closest.position);
            Vector3 cp = pt.InverseTransformPoint(pos);
            Vector3 cc = co - cp;

            if (drag_panel.scale.x == 0f) cc.x = 0;
            if (drag_panel.scale.y == 0f) cc.y = 0;
            if (drag_panel.scale.z == 0f) cc.z = 0;

            SpringPanel.Begin(gameObject,
                pt.localPosition - cc, 8).onFinished = OnShiftFinish;
            for (int i = 0; i < banners.Length; i++)
            {
                if (banners[i] != null)
                    banners[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = false;
            }

            timer = 0;
        }
    }

    private void OnClick()
    {
        // Taps are ignored while the panel sits between slots.
        if ((transform.localPosition.x % screenWidth) != 0) return;
        // Example with two entries: x = -640 gives index 1, while x = -1280 is the copy of the
        // first banner, index 2, which the next line maps to 0.
        int index = (int)(-transform.localPosition.x / screenWidth);
        if (index >= bannerInfo.Length) index = 0;
        if (bannerInfo[index].jump_id == JumpId.PLATINUM_LOGBO)
        {
            if (!SequenceManager.Instance.IsChanging())
            {
                SeqBase so = this.gameObject.GetComponentInParent<SeqBase>();
                ui_popup_platinum_logbo_list.OpenPopup(so, -10f);
            }
        }
        else if (bannerInfo[index].jump_id != JumpId.NONE)
        {
            // 遷移先の設定
            string menuName = SetJumpTarget(bannerInfo[index].jump_id);

            // 画面遷移
            GameObject.Find("ui_shop_top(Clone)").SendMessage("ChangeSequenceFromBanner", menuName);
        }

    }

    /// <summary>
    /// Sets the chosen shop to open on tab 1 and returns the screen name handed to
    /// ChangeSequenceFromBanner; any other jump id yields null.
    /// </summary>
    private string SetJumpTarget(JumpId jump_id)
    {
        switch (jump_id)
        {
        case JumpId.ITEMSHOP:
            LdbItemShop lis = LDBManager.Instance.GetTable<LdbItemShop>();
            lis.SetShopOpenTab(1);
            return "ui_item_shop";

        case JumpId.MEDALSHOP:
            LdbMedalShop lms = LDBManager.Instance.GetTable<LdbMedalShop>();
            lms.SetShopOpenTab(1);
            return "ui_medal_shop";
        default:
            return null;
        }
    }
}
