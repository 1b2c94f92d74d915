/*
 * Shows the current events as a vertical column of banners, each opening detail and reward popups
 * that link to each other. Awake calls Initialize, which destroys any earlier banners and requests
 * event info asynchronously; the callback sizes the banners array, starts image downloads and runs
 * GenerateBanner. That coroutine waits for each image in order before placing its banner, then
 * moves the info button below the last one. Drag handling snaps the panel to the nearest child of
 * UIGrid with a spring, disabling banner colliders until OnShiftFinish restores them. ClickInfo
 * chains three tutorial popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class seq_penetrateevent_detail : SeqBase
{
    // バナー生成元
    [SerializeField] private GameObject bannerPrefab;
    // 生成先
    [SerializeField] private GameObject bannerParent;
    // 前面に表示するパネル
    [SerializeField] private GameObject scrollPanell;

    // 「このイベントについて」ボタン
    [SerializeField] private GameObject buttonObject;

    // バナー生成に関連するデータ
    private List<LdbPenetrateEvent.EVENT_DETAIL_INFO> eventInfos;
    private GameObject[] banners;
    /// <summary>
    /// One more than the number of events; GenerateBanner fills indexes 0 to Count-1, and the
    /// collider loops skip null slots.
    /// </summary>
    private int numberOfBanner;
    private int default_banner_id = 21;

    // バナーと運用時間のラベルの左右位置
    public const float screenWidth = 640;

    private UIPanel uiPanel;

    // スクロール周り
    private bool isMoving = false;
    /// <summary>
    /// True from the end of a drag until the spring finishes, so a second drag in that time is
    /// ignored.
    /// </summary>
    private float timer = 0f;
    private const float SLIDE_INTERVAL = 7f;
    /// <summary>
    /// A drag of at least 100 units but under half the 640 width targets the second closest item
    /// instead of the closest.
    /// </summary>
    private const float DRAG_SCROLL_DISTANCE = 100f;
    private Vector3 dragStartPos = Vector3.zero;

    // アイテムの購入で用いる
    private LdbItemShop lis;
    private LdbMedalShop lms;

    const float bannerHeight = 225f;

    private void Awake()
    {
        uiPanel = GetComponent<UIPanel>();
        Initialize();
    }

    private void Initialize()
    {
        // Resets position and scroll state before any new banners exist, so a re-run starts from a
        // clean layout.
        transform.localPosition = Vector3.zero;
        dragStartPos = Vector3.zero;
        timer = 0;
        isMoving = false;

        // 初期化
        if (banners != null)
        {
            // Old banners are destroyed before the request, so nothing is duplicated when
            // Initialize runs again.
            for (int i = 0; i < banners.Length; i++)
            {
                Destroy(banners[i]);
            }
        }
        LdbPenetrateEvent lpe = LDBManager.Instance.GetTable<LdbPenetrateEvent>();
        lpe.GetEventDetailInfo(() =>
        {
            eventInfos = lpe.event_detail_infos;
            // The array is only allocated in the callback, so SetBanners and every banner loop
            // depend on this data having arrived.
            numberOfBanner = eventInfos.Count + 1;
            banners = new GameObject[numberOfBanner];
            SetBanners();
        });
    }

    private void SetBanners()
    {
        DownloadBannerImages();
        StartCoroutine(GenerateBanner());
    }

    private void DownloadBannerImages()
    {
        // Downloads for all banners are requested at once; GenerateBanner then waits on each one
        // in list order.
        int[] bannerIds = new int[eventInfos.Count];
        for (int i = 0; i < eventInfos.Count; i++)
        {
            bannerIds[i] = eventInfos[i].banner_id;
        }
        BannerManager.Instance.StartDownload(bannerIds);
    }

    private IEnumerator GenerateBanner()
    {
        // バナー、タイマー初期化
        for (int i = 0; i < eventInfos.Count; i++)
        {
            // Banner i is not created until its image is ready, so a slow image delays every
            // banner after it.
            while (BannerManager.Instance.isReadyData(eventInfos[i].banner_id) == false)
            {
                yield return null;
            }

            banners[i] = NGUITools.AddChild(bannerParent.gameObject, bannerPrefab);
            GameObject bannerSprite = BannerManager.Instance.CreateBannerSprite(
                                        eventInfos[i].banner_id,
                                        banners[i], new Vector3(0, 0, 10),
                                        Vector3.zero);
            bannerSprite.transform.localPosition = new Vector3(2, 1, 0);

            // Banners stack downward 225 apart from y 140: indexes 0, 1 and 2 sit at 140, -85 and
            // -310.
            banners[i].transform.localPosition = new Vector3(0, 140 - (i * bannerHeight), 0);
            banners[i].GetComponent<PenetrateEventBanner>().Init(eventInfos[i], OnClickEventDetail);
        }

        // The info button goes to -(Count-1)*225, so with three events it sits at -450, and is
        // shown only after all banners exist.
        buttonObject.transform.localPosition = new Vector3(buttonObject.transform.localPosition.x, -(eventInfos.Count - 1) * bannerHeight, buttonObject.transform.localPosition.z);
        buttonObject.gameObject.SetActive(true);

        yield return null;
    }

    private void ResetPosition()
    {
        float curX = transform.localPosition.x;
        // The remainder keeps the sign of curX in C#, so positive values are shifted down by one
        // full span; with four slots the span is 1920, so 200 becomes -1720.
        float roundedX = curX % (screenWidth * (numberOfBanner - 1));
        if (roundedX > 0)
        {
            roundedX -= (screenWidth * (numberOfBanner - 1));
        }
        // The drag offset is kept and dragStartPos moved by the same amount, so wrapping does not
        // change the measured drag distance.
        Vector3 offset = transform.localPosition - dragStartPos;
        transform.localPosition = new Vector3(roundedX, transform.localPosition.y, transform.localPosition.z);
        dragStartPos = transform.localPosition - offset;
        // The clip x mirrors the new panel x so the visible area follows the wrapped position.
        uiPanel.clipRange = new Vector4(-transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);
    }

    private void OnShiftFinish()
    {
        for (int i = 0; i < banners.Length; i++)
        {
            if (banners[i] != null)
            {
                banners[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = true;
            }
        }
        // The settled position becomes the reference for measuring the next drag.
        dragStartPos = transform.localPosition;
        isMoving = false;
    }

    private void OnDragFinished()
    {
        if (isMoving)
        {
            return;
        }
        isMoving = true;
        // D&Dでのスクロール
        float distance = Mathf.Abs(transform.localPosition.x - dragStartPos.x);
        // E.g. a 150 unit drag targets the second closest item, while 50 or 400 units target the
        // closest.
        bool to_second_closest = (DRAG_SCROLL_DISTANCE <= distance) && (distance < screenWidth / 2f);
        Recenter(to_second_closest);
    }

    /// <summary>
    /// Recenter scrollview so that the closest item is front and center.
    /// </summary>
    private void Recenter(bool to_second_closest)
    {
        UIDraggablePanel draggable = GetComponent<UIDraggablePanel>();
        Vector4 clipRange = draggable.panel.clipRange;
        Transform panelTrans = draggable.panel.cachedTransform;
        Vector3 panelLocalPos = panelTrans.localPosition;
        // Adds the clip offset to get the centre of the visible area, then converts it to world
        // space to compare with children.
        panelLocalPos.x = panelLocalPos.x + clipRange.x;
        panelLocalPos.y = panelLocalPos.y + clipRange.y;
        panelLocalPos = panelTrans.parent.TransformPoint(panelLocalPos);

        // Leading the pick point against the current momentum makes a fast flick favour the item
        // it was moving toward.
        Vector3 pickPoint = panelLocalPos - draggable.currentMomentum * (draggable.momentumAmount * 0.1f);

        draggable.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform closest = null;
        Transform uIGrid = transform.Find("UIGrid");

        for (int i = 0, imax = uIGrid.childCount; i < imax; ++i)
        {
            Transform t = uIGrid.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(t.position - pickPoint);
            if (sqrDist < min)
            {
                min = sqrDist;
                closest = t;
            }
        }
        if (to_second_closest)
        {
            float second_min = float.MaxValue;
            for (int i = 0, imax = uIGrid.childCount; i < imax; ++i)
            {
                Transform t = uIGrid.GetChild(i);
                float sqrDist = Vector3.SqrMagnitude(t.position - pickPoint);
                // Takes the nearest child strictly farther than the closest one; if none is
                // farther, closest stays unchanged.
                if (sqrDist < second_min && sqrDist > min)
                {
                    second_min = sqrDist;
                    closest = t;
                }
            }
        }

        if (closest != null)
        {
            Vector3 cp = panelTrans.InverseTransformPoint(closest.position);
            Vector3 cw = panelTrans.InverseTransformPoint(panelLocalPos);
            Vector3 localOffset = cp - cw;
            // Axes the panel cannot scroll on are zeroed so the spring moves only along scrollable
            // axes.
            if (draggable.scale.x == 0f) localOffset.x = 0;
            if (draggable.scale.y == 0f) localOffset.y = 0;
            if (draggable.scale.z == 0f) localOffset.z = 0;

            // Springs the panel so the chosen item lands at the clip centre, calling OnShiftFinish
            // when done.
            SpringPanel.Begin(
                gameObject,
                (panelTrans.localPosition - localOffset),
                8
            ).onFinished = OnShiftFinish;

            // Banner colliders stay off while the spring moves, so taps during the animation do
            // not open popups.
            for (int i = 0; i < banners.Length; i++)
            {
                if (banners[i] != null)
                {
                    banners[i].transform.Find("Collider").GetComponent<BoxCollider>().enabled = false;
                }
            }

            timer = 0f;
        }
    }

    private void OnClickReturnBack()
    {
        SequenceManager.Instance.BackSequence();
    }

    private void OnClickEventDetail(LdbPenetrateEvent.EVENT_DETAIL_INFO eventInfo)
    {
        // Each banner passes its own event info, which the detail and reward popups hand back and
        // forth through their callbacks.
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_penetrate_event_info", new Vector3(0, 0, -20f), this);
        ui_popup_penetrate_event_info uiPopup = popup.GetComponent<ui_popup_penetrate_event_info>();

        uiPopup.Init(eventInfo, OnClickEventReward);
    }

    private void OnClickEventReward(LdbPenetrateEvent.EVENT_DETAIL_INFO eventInfo)
    {
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_penetrate_event_reward_list", new Vector3(0, 0, -20f), this);
        ui_popup_penetrate_event_reward_list uiPopup = popup.GetComponent<ui_popup_penetrate_event_reward_list>();

        uiPopup.Init(eventInfo, OnClickEventDetail);
    }

    private void ClickInfo()
    {
        GameObject popup;
        popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_penetrate_event_01", new Vector3(0, 0, -10f), this);
        OneButtonPopup okPopup = popup.GetComponent<OneButtonPopup>();
        // Each popup's close callback opens the next, so the three tutorial pages appear in order
        // and the third ends the chain.
        okPopup.onClose = delegate () {
            popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_penetrate_event_02", new Vector3(0, 0, -10f), this);
            okPopup = popup.GetComponent<OneButtonPopup>();
            okPopup.onClose = delegate () {
                popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_tutorial_penetrate_event_03", new Vector3(0, 0, -10f), this);
            };
        };
    }
}
