/*
 * Builds and drives a horizontal NGUI strip of arena stage banners. Init clones a banner template
 * once per stage listed in the LdbArena table, gives each played stage a trophy and each other
 * stage its win reward, adds an end stopper and marks the current stage. The same component sits
 * on entityObject and ImaginaryObject: Init, the arrow handlers and PressChild forward to the
 * entity when run elsewhere, while Update and Recenter do nothing on ImaginaryObject, and the
 * selected index is copied to the other object through markedNumber. Recenter and the arrow
 * handlers spring the draggable panel to a child within end limits, and Update keeps the cursor
 * over the selected banner.
 */
using System.Collections.Generic;
using UnityEngine;

public class arena_condition_window : IgnoreTimeScale {

    /// <summary>
    /// Number of stage banners to build; Init overwrites it with the table's ClearWinCount.
    /// </summary>
    private int childValue = 20;
    /// <summary>
    /// Banners with an index below this stay active; Init sets it to childValue, and Recenter and
    /// PressRightButton derive the leftmost scroll limit from it.
    /// </summary>
    public int visibleValue = 10;

    /// <summary>
    /// Spacing between banners in panel-local units; also the step of one arrow press and the unit
    /// of every scroll limit.
    /// </summary>
    private const int CHILD_WIDTH = 106;
    private const int CHILD_HEIGHT = 170;

    /// <summary>
    /// Parent of the cloned banners and the stopper; scrolling shifts its localPosition and
    /// clipRange.
    /// </summary>
    public GameObject panel;

    /// <summary>
    /// Template cloned once per stage and destroyed at the end of Init, so after Init it no longer
    /// refers to a live object.
    /// </summary>
    public GameObject banner;

    /// <summary>
    /// Template for the end cap placed after the last banner.
    /// </summary>
    public GameObject stopper;

    // 내부 배너 오브젝트 리스트
    private List<GameObject> bannerList;

    /// <summary>
    /// Marker of the selected banner whose alpha AlphaUpdate pulses.
    /// </summary>
    private GameObject animationMarker;

    /// <summary>
    /// BonusIcon of the next stage to play, pulsed in scale; null when no banner qualifies.
    /// </summary>
    private GameObject animationIcon;

    // UI에 있는 배너 커서
    [SerializeField]
    GameObject bannerCursor;

    // 배너 커서가 위치할 타겟
    private GameObject cursorTarget;

    // ArenaOpponentBanner.cs에 있는 배너 번호 변수
    private ArenaOpponentBanner arenaOpponentBanner;

    /// <summary>
    /// Match entries kept by the filter in Init; trophies are read from it by banner index.
    /// </summary>
    private List<LdbArena.MATCH_HISTORY> history = new List<LdbArena.MATCH_HISTORY> ();

    // 엔티티(기본 정보를 가진) 오브젝트
    public GameObject entityObject;

    // 자식 오브젝트
    public GameObject ImaginaryObject;

    // 스프링 파워
    public float springStrength = 8f;

    // 자식을 누르면 참조되는 콜백 (파라미터 : 자기 인덱스)
    private System.Action<int> onPressChild;

    /// <summary>
    /// Index of the selected banner, also passed to the opponent banner.
    /// </summary>
    public int markedNumber;

    /// <summary>
    /// Passed to the SpringPanel that Recenter starts, so it runs once the panel settles.
    /// </summary>
    public SpringPanel.OnFinished onFinished;

#region Public Method

    /// <summary>
    /// Fills the strip from the arena table; must run on the entity for the layout to happen, and
    /// only once, because the template is destroyed.
    /// </summary>
    public void Init (ArenaOpponentBanner _arenaOpponentbanner, System.Action<int> _onPressChild = null) {

        if (gameObject == ImaginaryObject) {
            entityObject.GetComponent<arena_condition_window> ().Init (_arenaOpponentbanner, _onPressChild);
            return;
        }

        // Only non-null arguments replace the stored ones, so a later call without them keeps
        // earlier values.
        if (_arenaOpponentbanner != null) {
            arenaOpponentBanner = _arenaOpponentbanner;
        }
        if (_onPressChild != null) {
            onPressChild = _onPressChild;
        }

        var arena = LDBManager.Instance.GetTable<LdbArena> ();

        // One banner per stage of a full clear.
        childValue = arena.ClearWinCount;

        for (int i = 0; i < arena.MatchHistory.Count; i++) {
            // Keeps entries whose three results are all 0 or where any result is 1; for example
            // (0,0,0) and (0,1,0) are kept and (0,0,2) is dropped.
            if (((arena.MatchHistory[i].match_result_1 == 0 && arena.MatchHistory[i].match_result_2 == 0 && arena.MatchHistory[i].match_result_3 == 0) ||
                    arena.MatchHistory[i].match_result_1 == 1 || arena.MatchHistory[i].match_result_2 == 1 || arena.MatchHistory[i].match_result_3 == 1)) {
                history.Add (arena.MatchHistory[i]);
            }
        }

        bannerList = new List<GameObject> ();

        // Running x position; it ends one width past the last banner, which the stopper placement
        // relies on.
        float bannerOffsetX = banner.transform.localPosition.x;

        visibleValue = childValue;
        animationIcon = null;

        for (int i = 0; i < childValue; i++) {
            // ARENA 현황 안에있는 위치 지정 UI ---------------------------------------
            GameObject obj = NGUITools.AddChild (panel, banner);
            // The scale is copied back from the template so every clone matches it.
            obj.transform.localScale = banner.transform.localScale;
            // With the template at x = 0, clone i ends up at 106 * i.
            obj.transform.localPosition += new Vector3 (bannerOffsetX, 0f, 0f);
            bannerOffsetX += CHILD_WIDTH;
            bannerList.Add (obj);

            // 배너에 글씨 추가
            obj.transform.Find ("Label").GetComponent<UILabel> ().text = (arena.NextMatch.match_number == i + 1) ? "[FFFF00]STAGE" + (i + 1) + "[-]" : "STAGE" + (i + 1);

            // Reward for reaching i + 1 wins; when the table has none the icon is left
            // uninitialized.
            var winReward = arena.WinRrewardsMaster.Find (x => x.win_count == i + 1);

            // Treated as unplayed when nothing passed the filter or the first raw entry has
            // match_number -1.
            if ((history.Count == 0) || (history == null) || arena.MatchHistory[0].match_number == -1) {
                // 플레이한 기록이 없을 때
                if (i == 0) {
                    // With no play yet, the first stage's reward icon is the one that pulses.
                    animationIcon = obj.transform.Find ("BonusIcon").gameObject;
                }

                // Each branch sets all five child states explicitly, because clones start with
                // whatever the template had.
                obj.transform.Find ("trophy").gameObject.SetActive (false);
                obj.transform.Find ("Base").gameObject.SetActive (true);
                obj.transform.Find ("Next").gameObject.SetActive (false);
                obj.transform.Find ("Shadow").gameObject.SetActive (false);
                obj.transform.Find ("BonusIcon").Find ("etc").gameObject.SetActive (false);

                if (winReward != null) {
                    // Only the first reward is shown; the etc badge below signals that there are
                    // more.
                    LdbUser.BonusData bonusWinReward = new LdbUser.BonusData ();
                    bonusWinReward.type = winReward.rewards[0].bonus_type;
                    bonusWinReward.param = winReward.rewards[0].param;
                    bonusWinReward.name = winReward.rewards[0].name;
                    bonusWinReward.num = winReward.rewards[0].num;

                    obj.transform.Find ("BonusIcon").GetComponent<BonusIcon> ().Init (bonusWinReward, PlayerIconManager.E_ICON_TYPE.A, null, null, false);

                    // Shadow appears behind every reward whose type is not 1.
                    if (bonusWinReward.type != 1) {
                        obj.transform.Find ("Shadow").gameObject.SetActive (true);
                    }

                    if (winReward.rewards.Count > 1) {
                        obj.transform.Find ("BonusIcon").Find ("etc").gameObject.SetActive (true);
                    }
                }
            } else {
                // 플레이한 기록이 있을 때
                if (i < history.Count) {
                    // 진행한 스테이지
                    string trophySpriteName = history[i].match_result_1 == 1 ? "arena_trophy_gold" :
                        history[i].match_result_2 == 1 ? "arena_trophy_silver" :
                        history[i].match_result_3 == 1 ? "arena_trophy_bronze" :
                        string.Empty;
                    // Trophy is gold, silver or bronze by the first result that equals 1, checked
                    // in that order; with none the plain base is shown.
                    if (!string.IsNullOrEmpty (trophySpriteName)) {
                        obj.transform.Find ("trophy").gameObject.SetActive (true);
                        obj.transform.Find ("Base").gameObject.SetActive (false);
                        obj.transform.Find ("Next").gameObject.SetActive (false);
                        obj.transform.Find ("Shadow").gameObject.SetActive (false);
                        obj.transform.Find ("BonusIcon").Find ("etc").gameObject.SetActive (false);

                        obj.transform.Find ("trophy").GetComponent<UISprite> ().spriteName = trophySpriteName;

                    } else {
                        obj.transform.Find ("trophy").gameObject.SetActive (false);
                        obj.transform.Find ("Base").gameObject.SetActive (true);
                        obj.transform.Find ("Next").gameObject.SetActive (false);
                        obj.transform.Find ("Shadow").gameObject.SetActive (false);
                        obj.transform.Find ("BonusIcon").Find ("etc").gameObject.SetActive (false);
                    }
                } else {
                    // 진행하지 않은 스테이지                    
                    if (i == history.Count) {
                        // The first unplayed stage, at index history.Count, gets the pulsing icon.
                        animationIcon = obj.transform.Find ("BonusIcon").gameObject;
                    }

                    obj.transform.Find ("trophy").gameObject.SetActive (false);
                    obj.transform.Find ("Base").gameObject.SetActive (true);
                    obj.transform.Find ("Next").gameObject.SetActive (false);
                    obj.transform.Find ("Shadow").gameObject.SetActive (false);
                    obj.transform.Find ("BonusIcon").Find ("etc").gameObject.SetActive (false);

                    if (winReward != null) {
                        LdbUser.BonusData bonusWinReward = new LdbUser.BonusData ();
                        bonusWinReward.type = winReward.rewards[0].bonus_type;
                        bonusWinReward.param = winReward.rewards[0].param;
                        bonusWinReward.name = winReward.rewards[0].name;
                        bonusWinReward.num = winReward.rewards[0].num;

                        obj.transform.Find ("BonusIcon").GetComponent<BonusIcon> ().Init (bonusWinReward, PlayerIconManager.E_ICON_TYPE.A, null, null, false);

                        if (bonusWinReward.type != 1) {
                            obj.transform.Find ("Shadow").gameObject.SetActive (true);
                        }

                        if (winReward.rewards.Count > 1) {
                            obj.transform.Find ("BonusIcon").Find ("etc").gameObject.SetActive (true);
                        }
                    }
                }
            }
        }
        // The template must go so that it doesn't remain as an extra child.
        Destroy (banner);

        GameObject banner2 = NGUITools.AddChild (panel, stopper);
        banner2.transform.localScale = stopper.transform.localScale;
        banner2.GetComponent<UISprite> ().pivot = UIWidget.Pivot.Left;
        // With 20 banners from x = 0 the running x is 2120, so the left-pivoted stopper starts at
        // 2067 (the last banner's right edge) plus half its scale x.
        banner2.transform.localPosition += new Vector3 (bannerOffsetX - CHILD_WIDTH / 2 + stopper.transform.localScale.x / 2, 0f, 0f);

        // A full clear wraps the marker back to stage 0; for example 3 wins of 20 marks index 3
        // and 20 wins marks index 0.
        int winCount = arena.WinCount != arena.ClearWinCount ? arena.WinCount : 0;

        for (int i = 0; i < childValue; i++) {
            bannerList[i].SetActive (i >= visibleValue ? false : true);

            // Only the banner at winCount gets the marker, the cursor target and the opponent
            // banner update.
            if (i == winCount) {
                bannerList[i].transform.Find ("Marker").gameObject.SetActive (true);
                cursorTarget = bannerList[i];
                animationMarker = bannerList[i].transform.Find ("Marker").gameObject;
                markedNumber = i;
                // Keeps the ImaginaryObject copy of the selection in step with the entity.
                ImaginaryObject.GetComponent<arena_condition_window> ().markedNumber = entityObject.GetComponent<arena_condition_window> ().markedNumber;

                // OpponentBanner Init
                arenaOpponentBanner.Init (markedNumber);
            }
        }

        // From stage 6 the strip is pre-scrolled; for match 8 the panel moves 318 left while the
        // clip centre moves 318 right, so the visible window stays put and the content slides.
        if (arena.NextMatch.match_number >= 6) {
            panel.transform.localPosition -= new Vector3 (CHILD_WIDTH * (arena.NextMatch.match_number - 5), 0f, 0f);
            panel.GetComponent<UIPanel> ().clipRange += new Vector4 (CHILD_WIDTH * (arena.NextMatch.match_number - 5), 0f, 0f, 0f);
        }

        _MarkerAnimation ();
    }  
    /// <summary>
    /// Starts a looping 1-second alpha pulse on the marker and, once only, a 0.9–1.1 scale pulse on
    /// the next-stage icon; both callbacks run on this object.
    /// </summary>
    void _MarkerAnimation () {
        // 마커 애니메이션
        iTween.ValueTo (animationMarker, iTween.Hash (
            "time", 1f,
            "from", 0.0f,
            "to", 1.0f,
            "onupdate", "AlphaUpdate",
            "onupdatetarget", gameObject,
            "looptype", iTween.LoopType.pingPong
        ));

        // 아이콘 애니메이션
        if (animationIcon != null && animationIcon.GetComponent<iTween> () == null) {
            // The guard stops a second tween from stacking on an icon that is already pulsing.
            iTween.ValueTo (animationIcon, iTween.Hash (
                "time", 1f,
                "from", 0.9f,
                "to", 1.1f,
                "delay", 0.0f,
                "onupdate", "IconScaleUpdate",
                "onupdatetarget", gameObject,
                "looptype", iTween.LoopType.pingPong
            ));
        }
    }
    /// <summary>
    /// Keeps a fixed colour and changes only the alpha.
    /// </summary>
    void AlphaUpdate (float alpha) {
        animationMarker.GetComponent<UISprite> ().color = new Color (0f / 255f, 255f / 255f, 235f / 255f, alpha);
    }
    /// <summary>
    /// Scales x and y together and leaves z at 1.
    /// </summary>
    void IconScaleUpdate (float scale) {
        animationIcon.gameObject.transform.localScale = new Vector3 (scale, scale, 1f);
    }

    /// <summary>
    /// Runs only on the entity, which owns the cursor and its target.
    /// </summary>
    void Update () {
        if (gameObject == ImaginaryObject) {
            return;
        }

        Vector3 castLocalPosition = bannerCursor.transform.localPosition;
        // Adding the panel offset makes the cursor follow the selected banner while the strip
        // scrolls.
        bannerCursor.transform.localPosition = new Vector3 (cursorTarget.transform.localPosition.x + panel.transform.localPosition.x, castLocalPosition.y, castLocalPosition.z);

        // The cursor is hidden once its x leaves the ±290 band.
        if (bannerCursor.transform.localPosition.x < -290f || bannerCursor.transform.localPosition.x > 290f) {
            bannerCursor.SetActive (false);
            return;
        }
        bannerCursor.SetActive (true);
    }

    /// <summary>
    /// Child last picked as closest by Recenter or an arrow press; null if Recenter found no child.
    /// </summary>
    public GameObject centeredObject {
        get { return mCenteredObject; }
    }

    private void OnEnable () {
        Recenter ();
    }

    /// <summary>
    /// Hooked to the drag panel and scroll bars by Recenter.
    /// </summary>
    private void OnDragFinished () {
        if (enabled) Recenter ();
    }

    /// <summary>
    /// Found lazily in the parents on first use.
    /// </summary>
    private UIDraggablePanel mDrag;
    private GameObject mCenteredObject = null;

    /// <summary>
    /// Springs the panel so the child of this transform nearest the projected view centre is
    /// centred, clamped at both ends of the strip.
    /// </summary>
    public void Recenter () {
        if (gameObject == ImaginaryObject) {
            return;
        }

        if (mDrag == null) {
            mDrag = NGUITools.FindInParents<UIDraggablePanel> (gameObject);

            if (mDrag == null) {
                // With no draggable parent the component disables itself and never recentres.
                enabled = false;
                return;
            }

            // Registered once, when the panel is first found, so drags and scroll-bar releases
            // trigger a recentre.
            mDrag.onDragFinished = OnDragFinished;

            if (mDrag.horizontalScrollBar != null)
                mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
            if (mDrag.verticalScrollBar != null)
                mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
        }

        if (mDrag.panel == null) return;

        Vector4 clip = mDrag.panel.clipRange;
        Transform dt = mDrag.panel.cachedTransform;
        Vector3 pos = dt.localPosition;
        // The clip offset is added to get the centre of the visible area, then moved to world
        // space to compare with child positions.
        pos.x += clip.x;
        pos.y += clip.y;
        pos = dt.parent.TransformPoint(pos);

        // Subtracts a tenth of the scaled momentum to estimate where the panel would coast, then
        // stops the momentum so the spring takes over.
        Vector3 before = pos - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
        mDrag.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform closest = null;
        Transform trans = transform;

        // Linear scan by squared distance; with no children, closest stays null.
        for (int i = 0, imax = trans.childCount; i < imax; ++i) {
            Transform child = trans.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(child.position - before);

            if (sqrDist < min) {
                min = sqrDist;
                closest = child;
            }
        }

        if (closest != null) {
            mCenteredObject = closest.gameObject;

            Vector3 cp = dt.InverseTransformPoint(closest.position);
            Vector3 cc = dt.InverseTransformPoint(pos);
            Vector3 offset = cp - cc;

            // Axes the panel cannot scroll on are not moved.
            if (mDrag.scale.x == 0f) offset.x = 0f;
            if (mDrag.scale.y == 0f) offset.y = 0f;
            if (mDrag.scale.z == 0f) offset.z = 0f;

            // A target x above 0 would scroll past the first banner, so no spring starts.
            if ((dt.localPosition - offset).x > 0f)
            {
                return;
            }

            // With visibleValue 20 a target below -1696 is clamped to -1590, keeping the last
            // banners in view.
            if ((dt.localPosition - offset).x < -CHILD_WIDTH * (visibleValue - 4))
            {
                SpringPanel.Begin(mDrag.gameObject, new Vector3(-CHILD_WIDTH * (visibleValue - 5), dt.localPosition.y - offset.y, dt.localPosition.z - offset.z), springStrength).onFinished = onFinished;
                return;
            }
            
            SpringPanel.Begin(mDrag.gameObject, dt.localPosition - offset, springStrength).onFinished = onFinished;
        } else {
            mCenteredObject = null;
        }
    }

// ---------부모자식 제어---------

    public void PressLeftButton () {
        // The arrow handlers act only on the entity, which holds the banner list and the
        // selection.
        if (gameObject != entityObject) {
            entityObject.GetComponent<arena_condition_window> ().PressLeftButton ();
            return;
        }

        if (mDrag == null) {
            mDrag = NGUITools.FindInParents<UIDraggablePanel> (gameObject);
        }

        Vector4 clip = mDrag.panel.clipRange;

        Transform dt = mDrag.panel.cachedTransform;
        Vector3 pos = dt.localPosition;
        pos.x += clip.x;
        pos.y += clip.y;
        pos = dt.parent.TransformPoint(pos);

        Vector3 before = pos - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
        mDrag.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform closest = null;
        Transform trans = transform;

        for (int i = 0, imax = trans.childCount; i < imax; ++i) {
            Transform child = trans.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(child.position - before);

            if (sqrDist < min) {
                min = sqrDist;
                closest = child;
            }
        }

        if (closest != null) {
            mCenteredObject = closest.gameObject;

            Vector3 cp = dt.InverseTransformPoint(closest.position);
            Vector3 cc = dt.InverseTransformPoint(pos);
            Vector3 offset = cp - cc;
            // Shifting the offset one width makes the target the banner left of the nearest one.
            offset.x -= CHILD_WIDTH;

            if (mDrag.scale.x == 0f) offset.x = 0f;
            if (mDrag.scale.y == 0f) offset.y = 0f;
            if (mDrag.scale.z == 0f) offset.z = 0f;

            // Within the left limit the panel springs one stage over at the normal strength.
            if ((dt.localPosition - offset).x <= 0f)
            {
                SpringPanel.Begin(mDrag.gameObject, dt.localPosition - offset, springStrength);
            } else
            {
                // Past the limit the panel moves only a tenth of a width (10.6) with a stiffer
                // spring, and Recenter then pulls it back.
                offset.x = cp.x - cc.x - CHILD_WIDTH / 10f;
                SpringPanel.Begin(mDrag.gameObject, dt.localPosition - offset, springStrength + 20).onFinished = Recenter;
            }
        }
    }

    public void PressRightButton () {
        if (gameObject != entityObject) {
            entityObject.GetComponent<arena_condition_window> ().PressRightButton ();
            return;
        }

        if (mDrag == null) {
            mDrag = NGUITools.FindInParents<UIDraggablePanel> (gameObject);
        }

        Vector4 clip = mDrag.panel.clipRange;

        Transform dt = mDrag.panel.cachedTransform;
        Vector3 pos = dt.localPosition;
        pos.x += clip.x;
        pos.y += clip.y;
        pos = dt.parent.TransformPoint(pos);

        Vector3 before = pos - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
        mDrag.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform closest = null;
        Transform trans = transform;

        for (int i = 0, imax = trans.childCount; i < imax; ++i) {
            Transform child = trans.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(child.position - before);

            if (sqrDist < min) {
                min = sqrDist;
                closest = child;
            }
        }

        if (closest != null) {
            mCenteredObject = closest.gameObject;

            Vector3 cp = dt.InverseTransformPoint(closest.position);
            Vector3 cc = dt.InverseTransformPoint(pos);
            Vector3 offset = cp - cc;
            // Shifting the offset one width makes the target the banner right of the nearest one.
            offset.x += CHILD_WIDTH;

            if (mDrag.scale.x == 0f) offset.x = 0f;
            if (mDrag.scale.y == 0f) offset.y = 0f;
            if (mDrag.scale.z == 0f) offset.z = 0f;

            // Same right-hand limit as Recenter: -CHILD_WIDTH * (visibleValue - 4).
            if ((dt.localPosition - offset).x >= - CHILD_WIDTH * (visibleValue - 4))
            {
                SpringPanel.Begin(mDrag.gameObject, dt.localPosition - offset, springStrength);
            }
            else
            {
                // Past the limit it moves only a tenth of a width with a stiffer spring, and
                // Recenter then pulls it back.
                offset.x = cp.x - cc.x + CHILD_WIDTH / 10f;
                SpringPanel.Begin(mDrag.gameObject, dt.localPosition - offset, springStrength + 20).onFinished = Recenter;
            }
        }
    }

    /// <summary>
    /// Selects a banner by its object; a press on a stage beyond the current WinCount is ignored.
    /// </summary>
    public void PressChild (GameObject child) {

        LdbArena arena = LDBManager.Instance.GetTable<LdbArena>();
        if (gameObject != entityObject) {
            entityObject.GetComponent<arena_condition_window>().PressChild(child);
            return;
        }

        for (int i = 0; i < bannerList.Count; i++) {
            if (bannerList[i].gameObject == child)
            {
                if (i > arena.WinCount)
                {
                    return;
                }
            }
        }

        // Every marker is cleared first, so only the pressed banner keeps one.
        for (int i = 0; i < bannerList.Count; i++) {
            bannerList[i].transform.Find("Marker").gameObject.SetActive(false);

            if (bannerList[i].gameObject == child) {
                bannerList[i].transform.Find ("Marker").gameObject.SetActive (true);
                cursorTarget = bannerList[i];
                animationMarker = bannerList[i].transform.Find ("Marker").gameObject;

                // The pulse restarts only if the new marker has no tween running.
                if (animationMarker.GetComponent<iTween> () == null) {
                    _MarkerAnimation();
                }

                markedNumber = i;
                
                // Mirrors the selection to ImaginaryObject before the callback runs.
                ImaginaryObject.GetComponent<arena_condition_window> ().markedNumber = entityObject.GetComponent<arena_condition_window> ().markedNumber;

                // 자식 버튼이 눌리면 콜백 호출
                if (onPressChild != null) {
                    // The callback receives the banner index, counting from 0.
                    onPressChild (i);
                }

                arenaOpponentBanner.Init (markedNumber);
            }
        }
    }

#endregion
}
