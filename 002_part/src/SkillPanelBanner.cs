/*
 * Runs an auto-sliding, swipeable carousel of skill banners for the current deck, laid out one
 * page width apart under the Grid child. Initialize asks SetShowSkillBanner which kinds apply.
 * GenerateBanner then creates one banner per kind, fills it through SetSkillData and appends a
 * copy of the first banner after the last, so scrolling past the end lands on a page that looks
 * like the start. The button slides, OnDragFinished and Recenter all move the panel with
 * SpringPanel and share isMoving as a lock and timer as the idle clock. ResetPosition wraps the
 * offset back into range so the loop shows no seam.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillPanelBanner : MonoBehaviour
{
    /// <summary>
    /// The SetShowSkillBanner here adds kinds in its own order, BENCH before FRIEND, and never adds
    /// NONE.
    /// </summary>
    public enum SkillKind
    {
        DEFAULT,    // 通常バナー
        KEYMAN,     // キーマンスキル
        FRIEND,     // フレンドスキル
        BENCH,      // 控えキーマンスキル
        COACH,      // 監督スキル
        TEAMCOLOR1, // チームカラースキル1
        TEAMCOLOR2, // チームカラースキル2
        TEAMCOLOR3, // チームカラースキル3

        NONE,
    }

    /// <summary>
    /// Slot 1 is used for DEFAULT banners and slot 0 for every skill kind; GenerateBanner reads no
    /// other slot.
    /// </summary>
    public GameObject[] bannerPrefab = new GameObject[3];
    /// <summary>
    /// One object per bannerInfo entry, plus the copy of the first banner in the last slot when
    /// there are two or more.
    /// </summary>
    private GameObject[] banners;
    private SkillKind[] bannerInfo;
    public bool use_default = false;

    /// <summary>
    /// When false, a team color banner is shown whenever the head coach has that skill, without
    /// checking IsTeamColorCondition.
    /// </summary>
    public bool isCheckTeamColor    = true;
    public bool isHCOSkill          = true;

    /// <summary>
    /// Always bannerInfo.Length + 1; one full loop spans screenWidth * (numberOfBanner - 1) units.
    /// </summary>
    private int numberOfBanner;
    /// <summary>
    /// Banners sit this far apart and every slide moves the panel by exactly this amount.
    /// </summary>
    public const float screenWidth = 650;

    private UIPanel uiPanel;
    private bool isMoving = false;
    /// <summary>
    /// Seconds spent resting on a page boundary; it is reset during any slide or drag.
    /// </summary>
    private float timer;
    private const float SLIDE_INTERVAL = 7.0f;
    private const float DRAG_SCROLL_DISTANCE = 100.0f;
    /// <summary>
    /// Panel position where the last slide settled; OnDragFinished measures swipe length from it.
    /// </summary>
    private Vector3 dragStartPos = Vector3.zero;

    private LdbDeck ld;
    private LdbDeck.Deck curDeck;

    public bool isFormation = false;
    public bool isFormationName = false;

    public GameObject go_indicator = null;
    UI_FSP_IndicatorController indicator = null;

    /// <summary>
    /// Holds only springs from the button slides, so ResetPosition can shift their target; springs
    /// from Recenter and StopShift are kept in locals.
    /// </summary>
    private SpringPanel sp;

    void Awake()
    {
        ld = LDBManager.Instance.GetTable<LdbDeck>();
        uiPanel = this.GetComponent<UIPanel>();
        // A released drag then snaps to a banner through OnDragFinished.
        this.GetComponent<UIDraggablePanel>().onDragFinished = OnDragFinished;
        Initialize();
    }

    private void Initialize()
    {
        curDeck = ld.GetCurDeck();

        if (go_indicator != null)
        {
            indicator = go_indicator.GetComponent<UI_FSP_IndicatorController>();
            go_indicator.SetActive(false);
        }

        this.transform.localPosition = Vector3.zero;
        dragStartPos = Vector3.zero;
        timer = 0.0f;
        isMoving = false;
        Vector4 clipVec = uiPanel.clipRange;
        clipVec.x = 0;
        uiPanel.clipRange = clipVec;

        if (banners != null)
        {
            for (int nCnt = 0; nCnt < banners.Length; nCnt++)
            {
                // The old banners are destroyed first, so a rebuild from ResetBannerInfo does not
                // stack duplicates under Grid.
                Destroy(banners[nCnt]);
            }
        }
        bannerInfo = SetShowSkillBanner();
        // Three skills give four slots; with no skills there is one slot, and it stays empty.
        numberOfBanner = bannerInfo.Length + 1;
        banners = new GameObject[numberOfBanner];

        StartCoroutine(GenerateBanner());
    }

	/// <summary>
	/// Keyman, bench and friend banners are only considered outside formation mode. Bench needs a
	/// keyman_mng_id above zero for which IsMyPlayerHasKeymanSkill holds. Friend needs a friend
	/// keyman skill, a rental player id of zero or more, and that player in the current deck.
	/// </summary>
	protected virtual SkillKind[] SetShowSkillBanner()
	{
		SkillKind[] bannerInfo;
		List<SkillKind> tmpList = new List<SkillKind>();

        if (use_default == true)
        {
            tmpList.Add(SkillKind.DEFAULT);
        }

        if (isFormation == false)
		{
			if (UI_get_comm_datas.IsKeymanHasKeymanSkill() == true)
			{
				tmpList.Add(SkillKind.KEYMAN);
			}
			if (curDeck.bench_info.keyman_mng_id > 0 && UI_get_comm_datas.IsMyPlayerHasKeymanSkill(curDeck.bench_info.keyman_mng_id) == true)
			{
				tmpList.Add(SkillKind.BENCH);
			}
			if (UI_get_comm_datas.IsFriendKeymanHasKeymanSkill() == true &&
                0 <= UI_get_comm_datas.GetRentalPlayerId() && UI_get_comm_datas.IsRentalPlayerInCurrentDeck())
			{
				tmpList.Add(SkillKind.FRIEND);
			}
		}
		
		// Coach and team color banners need a head coach. Each of the three team color slots is
		// shown if present and either its condition holds or isCheckTeamColor is false.
		if (UI_get_comm_datas.IsHeadCoachSet())
		{
			if (UI_get_comm_datas.IsHeadCoachHasCoachSkill() && isHCOSkill == true)
			{
				tmpList.Add(SkillKind.COACH);
			}
			if (SkillManager.hasTeamColor(0) == true)
			{
                if (SkillManager.IsTeamColorCondition(0) == true || isCheckTeamColor == false)
                {
                    tmpList.Add(SkillKind.TEAMCOLOR1);
                }
			}
			if (SkillManager.hasTeamColor(1) == true)
			{
                if (SkillManager.IsTeamColorCondition(1) == true || isCheckTeamColor == false)
                {
                    tmpList.Add(SkillKind.TEAMCOLOR2);
                }
			}
			if (SkillManager.hasTeamColor(2) == true)
			{
                if (SkillManager.IsTeamColorCondition(2) == true || isCheckTeamColor == false)
                {
                    tmpList.Add(SkillKind.TEAMCOLOR3);
                }
			}
		}

        // The array keeps insertion order; an empty result is allowed and leaves the carousel
        // empty.
        bannerInfo = new SkillKind[tmpList.Count];
		for(int nCnt = 0; nCnt < bannerInfo.Length; nCnt++)
		{
			bannerInfo[nCnt] = tmpList[nCnt];
		}

		return bannerInfo;
	}

    /// <summary>
    /// Names the banner object after its kind and fills its show controller with name, text and
    /// icon. DEFAULT banners get no controller lookup, only the name StatusBanner. Team color
    /// banners also pass the head coach's level for that slot and maxLevel. They get the formation
    /// name only when isFormationName is set.
    /// </summary>
    public virtual void SetSkillData(GameObject go, SkillKind _kind)
    {
        SkillPanelBanner_ShowController spsc = null;
        if (_kind != SkillKind.DEFAULT)
        {
            spsc = go.transform.GetComponentInChildren<SkillPanelBanner_ShowController>();
        }

        LdbMyPlayer lmp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        int maxLevel = lmp.skill_level_max;

        string teamColorFormationName = System.String.Empty;
        switch (_kind)
        {
            case SkillKind.DEFAULT: //Default.
                go.name = "StatusBanner";
                break;
            case SkillKind.KEYMAN:
                go.name = "KeymanSkill";
                spsc.Init(
                    SkillPanelBanner_ShowController.KIND.KEYMAN,
                    UI_get_comm_datas.GetKeymanSkillName(),
                    UI_get_comm_datas.GetKeymanSkillText(),
                    UI_get_comm_datas.GetKeymanSkillIconId());
                break;
            case SkillKind.FRIEND:
                go.name = "FriendSkill";
                spsc.Init(
                    SkillPanelBanner_ShowController.KIND.FRIEND,
                    UI_get_comm_datas.GetFriendSkillName(),
                    UI_get_comm_datas.GetFriendSkillText(),
                    UI_get_comm_datas.GetFriendSkillIconId());
                break;

            case SkillKind.BENCH:
                go.name = "BenchKeymanSkill";
                spsc.Init(
                    SkillPanelBanner_ShowController.KIND.BENCH_KEYMAN,
                    UI_get_comm_datas.GetMyPLayerKeymanSkillName(curDeck.bench_info.keyman_mng_id),
                    UI_get_comm_datas.GetMyPlayerKeymanSkillText(curDeck.bench_info.keyman_mng_id),
                    9);
                break;
            case SkillKind.COACH:
                go.name = "CoachSkill";
                spsc.Init(
                    SkillPanelBanner_ShowController.KIND.COACH,
                    UI_get_comm_datas.GetCoachSkillName(),
                    UI_get_comm_datas.GetCoachSkillText(),
                    UI_get_comm_datas.GetCoachSkillIconId());
                break;
            case SkillKind.TEAMCOLOR1:
                go.name = "TeamColor1";
                teamColorFormationName = System.String.Empty;
                if (isFormationName == true)
                {
                    teamColorFormationName = UI_get_comm_datas.GetTeamColorFormationName(0);
                }

                // A slot type of 3 selects the inheritance layout with the flag true, and any
                // other type the plain team color layout with false; the level read is the same in
                // both branches.
                if (System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_TYPE, false)) == 3)
                {
                    spsc.Init(
                        SkillPanelBanner_ShowController.KIND.TEAMCOLOR_INHERITANCE,
                        UI_get_comm_datas.GetTeamColorSkillName(0),
                        UI_get_comm_datas.GetTeamColorSkillText(0),
                        UI_get_comm_datas.GetTeamColorSkillIconId(0),
                        System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV, true)),
                        maxLevel,
                        true,
                        teamColorFormationName);
                }
                else
                {
                    spsc.Init(
                        SkillPanelBanner_ShowController.KIND.TEAMCOLOR,
                        UI_get_comm_datas.GetTeamColorSkillName(0),
                        UI_get_comm_datas.GetTeamColorSkillText(0),
                        UI_get_comm_datas.GetTeamColorSkillIconId(0),
                        System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_01_LV, true)),
                        maxLevel,
                        false,
                        teamColorFormationName);
                }
                break;
            case SkillKind.TEAMCOLOR2:
                go.name = "TeamColor2";
                teamColorFormationName = System.String.Empty;
                if (isFormationName == true)
                {
                    teamColorFormationName = UI_get_comm_datas.GetTeamColorFormationName(1);
                }
                // Same as TEAMCOLOR1, reading the second slot's type and level.
                if (System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_TYPE, false)) == 3)
                {
                    spsc.Init(
                        SkillPanelBanner_ShowController.KIND.TEAMCOLOR_INHERITANCE,
                        UI_get_comm_datas.GetTeamColorSkillName(1),
                        UI_get_comm_datas.GetTeamColorSkillText(1),
                        UI_get_comm_datas.GetTeamColorSkillIconId(1),
                        System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV, true)),
                        maxLevel,
                        true,
                        teamColorFormationName);
                }
                else
                {
                    spsc.Init(
                        SkillPanelBanner_ShowController.KIND.TEAMCOLOR,
                        UI_get_comm_datas.GetTeamColorSkillName(1),
                        UI_get_comm_datas.GetTeamColorSkillText(1),
                        UI_get_comm_datas.GetTeamColorSkillIconId(1),
                        System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_02_LV, true)),
                        maxLevel,
                        false,
                        teamColorFormationName);
                }
                break;
            case SkillKind.TEAMCOLOR3:
                go.name = "TeamColor3";
                teamColorFormationName = System.String.Empty;
                if (isFormationName == true)
                {
                    teamColorFormationName = UI_get_comm_datas.GetTeamColorFormationName(2);
                }
                // Same as TEAMCOLOR1, reading the third slot's type and level.
                if (System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_TYPE, false)) == 3)
                {
                    spsc.Init(
                        SkillPanelBanner_ShowController.KIND.TEAMCOLOR_INHERITANCE,
                        UI_get_comm_datas.GetTeamColorSkillName(2),
                        UI_get_comm_datas.GetTeamColorSkillText(2),
                        UI_get_comm_datas.GetTeamColorSkillIconId(2),
                        System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV, true)),
                        maxLevel,
                        true,
                        teamColorFormationName);
                }
                else
                {
                    spsc.Init(
                        SkillPanelBanner_ShowController.KIND.TEAMCOLOR,
                        UI_get_comm_datas.GetTeamColorSkillName(2),
                        UI_get_comm_datas.GetTeamColorSkillText(2),
                        UI_get_comm_datas.GetTeamColorSkillIconId(2),
                        System.Convert.ToInt16(UI_get_comm_datas.get_player_data(UI_get_comm_datas.GetHeadCoachId(), UI_get_comm_datas.PLAYER_DATA_INDEX.TEAM_COLOR_SKILL_03_LV, true)),
                        maxLevel,
                        false,
                        teamColorFormationName);
                }
                break;
            // NONE ends up here and the banner keeps its prefab name and contents.
            default:
                break;
        }
    }

    /// <summary>
    /// With fewer than two banners there is nothing to scroll, so the clip, timer and wrap logic do
    /// not run.
    /// </summary>
    void Update()
    {
        if (bannerInfo.Length < 2)
        {
            return;
        }

        // The clip offset moves opposite to the panel, so the clipped window stays fixed on screen
        // while the content scrolls under it.
        uiPanel.clipRange = new Vector4(-this.transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);

        timer += Time.deltaTime;
        // The int casts truncate: -650.4 gives -650 % 650 = 0 and the timer keeps running, while
        // -300 restarts it.
        if ((int)this.transform.localPosition.x % (int)screenWidth != 0)
        {
            timer = 0.0f;
        }

        if (timer > SLIDE_INTERVAL)
        {
            TouchRightButton();
        }

        // The allowed range is [-(screenWidth * (numberOfBanner - 1)), 0]; for three skills that
        // is [-1950, 0].
        if (this.transform.localPosition.x < -(screenWidth * (numberOfBanner - 1)) || this.transform.localPosition.x > 0)
        {
            ResetPosition();
        }
        ChangePage();
    }

    // ページのインジケータを変更
    void ChangePage()
    {
        if (indicator != null)
        {
            // The page changes at the halfway point: x = -330 gives (-655) / -650 ≈ 1.007, page 1,
            // and x = -300 gives page 0. The copy slot at the end maps back to page 0, since it
            // shows the first banner.
            int moveDists = (int)((transform.localPosition.x - (screenWidth * 0.5f)) / -screenWidth);
            if (moveDists >= (numberOfBanner - 1))
            {
                moveDists = 0;
            }
            indicator.PageChange(moveDists);
        }
    }

    /// <summary>
    /// StopShift retargets any running spring toward the origin. Initialize then puts the panel at
    /// zero at once and regenerates every banner.
    /// </summary>
    public void ResetBannerInfo()
    {
        StopShift();
        Initialize();
    }

    private IEnumerator GenerateBanner()
    {
        // At most one real banner hides the sibling CursorPanel. Otherwise the indicator is given
        // banners.Length - 1 real pages, starting at page 0.
        if (numberOfBanner <= 2)
        {
            transform.parent.Find("CursorPanel").gameObject.SetActive(false);
        }
        else
        {
            transform.parent.Find("CursorPanel").gameObject.SetActive(true);
            if (null != indicator)
            {
                go_indicator.SetActive(true);
                indicator.Init(banners.Length - 1, 0);
            }
        }

        for (int i = 0; i < bannerInfo.Length; i++)
        {
            int bannerPrefabIndex = 0;
            if (bannerInfo[i] == SkillKind.DEFAULT)
            {
                bannerPrefabIndex = 1;
            }
            // Banner i is placed at screenWidth * i, so it is centered when the panel sits at
            // -screenWidth * i.
            banners[i] = NGUITools.AddChild(transform.Find("Grid").gameObject, bannerPrefab[bannerPrefabIndex]);
            SetSkillData(banners[i], bannerInfo[i]);
            banners[i].transform.localPosition = new Vector3((screenWidth * i), 0, 0);
        }
        if (bannerInfo.Length > 1)
        {
            int bannerPrefabIndex = 0;
            if (bannerInfo[0] == SkillKind.DEFAULT)
            {
                bannerPrefabIndex = 1;
            }
            // The copy sits at screenWidth * bannerInfo.Length, the point from which ResetPosition
            // and TouchRightButton wrap back to position 0.
            GameObject lastBanner = NGUITools.AddChild(transform.Find("Grid").gameObject, bannerPrefab[bannerPrefabIndex]);
            banners[banners.Length - 1] = lastBanner;
            banners[banners.Length - 1].transform.localPosition = new Vector3((screenWidth * bannerInfo.Length), 0, 0);
            SetSkillData(banners[banners.Length - 1], bannerInfo[0]);
            yield return null;
        }
        else if (bannerInfo.Length == 1)
        {
            // No copy is made for a single banner, and its collider is switched off, as the slides
            // do while moving.
            banners[0].transform.GetComponentInChildren<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Wraps the panel into (-L, 0], with L = screenWidth * (numberOfBanner - 1); the end copy
    /// makes both ends look the same, so the jump is invisible.
    /// </summary>
    private void ResetPosition()
    {
        float xAmount = 0.0f;
        // The C# remainder keeps the position's sign: with L = 1300, -1400 gives -100, and 100
        // gives 100, which the next step turns into -1200.
        xAmount = this.transform.localPosition.x % (screenWidth * (numberOfBanner - 1));
        if (xAmount > 0.0f)
        {
            xAmount -= (screenWidth * (numberOfBanner - 1));
        }
        // The drag start is shifted by the same amount, so the swipe length that OnDragFinished
        // measures survives the wrap.
        Vector3 tmpVector = this.transform.localPosition - dragStartPos;
        this.transform.localPosition = new Vector3(xAmount, this.transform.localPosition.y, this.transform.localPosition.z);
        dragStartPos = this.transform.localPosition - tmpVector;
        uiPanel.clipRange = new Vector4(-this.transform.localPosition.x, uiPanel.clipRange.y, uiPanel.clipRange.z, uiPanel.clipRange.w);

        // A button slide still in flight has its target moved by one loop as well, so it heads for
        // the matching page instead of sliding back across the carousel.
        if (sp != null)
        {
            if (sp.target.x > 0.0f)
            {
                sp.target.x -= (screenWidth * (numberOfBanner - 1));
            }
            if (sp.target.x < -(screenWidth * (numberOfBanner - 1)))
            {
                sp.target.x += (screenWidth * (numberOfBanner - 1));
            }
        }
    }

    /// <summary>
    /// The spring goes to the origin, and OnShiftFinish then restores the colliders and the
    /// indicator.
    /// </summary>
    private void StopShift()
    {
        Vector3 tmpVector = new Vector3(0.0f, 0.0f, 0.0f);
        SpringPanel sp = SpringPanel.Begin(this.gameObject, tmpVector, 8f);
        sp.onFinished = OnShiftFinish;
    }

    /// <summary>
    /// Slides one page left, raising panel x, and is ignored while a slide runs. On the first page
    /// it first jumps to the identical copy at -L, so the slide lands on the last real banner.
    /// Colliders stay off until OnShiftFinish.
    /// </summary>
    private void TouchLeftButton()
    {
        if (isMoving)
        {
            return;
        }

        isMoving = true;
        this.transform.localPosition = (this.transform.localPosition.x != 0) ? this.transform.localPosition : new Vector3(-(screenWidth * (numberOfBanner - 1)), this.transform.localPosition.y, this.transform.localPosition.z);
        Vector3 tmpVector = new Vector3(this.transform.localPosition.x + screenWidth, this.transform.localPosition.y, this.transform.localPosition.z);
        sp = SpringPanel.Begin(this.gameObject, tmpVector, 8f);
        sp.onFinished = OnShiftFinish;
        for (int nCnt = 0; nCnt < banners.Length; nCnt++)
        {
            if (banners[nCnt] != null)
            {
                banners[nCnt].transform.GetComponentInChildren<BoxCollider>().enabled = false;
            }
        }
        timer = 0.0f;
    }

    /// <summary>
    /// Also used by the auto-advance in Update. With three skills the panel goes from -1300 to
    /// -1950, the copy. The next call jumps to 0 and slides to -650.
    /// </summary>
    private void TouchRightButton()
    {
        if (isMoving)
        {
            return;
        }

        isMoving = true;
        this.transform.localPosition = (this.transform.localPosition.x != -(screenWidth * (numberOfBanner - 1))) ? this.transform.localPosition : Vector3.zero;
        Vector3 tmpVector = new Vector3(this.transform.localPosition.x - screenWidth, this.transform.localPosition.y, this.transform.localPosition.z);
        sp = SpringPanel.Begin(this.gameObject, tmpVector, 8f);
        sp.onFinished = OnShiftFinish;
        for (int nCnt = 0; nCnt < banners.Length; nCnt++)
        {
            if (banners[nCnt] != null)
            {
                banners[nCnt].transform.GetComponentInChildren<BoxCollider>().enabled = false;
            }
        }
        timer = 0.0f;
    }

    /// <summary>
    /// Runs when a spring ends: it turns the colliders back on, records the new drag start and
    /// releases the isMoving lock.
    /// </summary>
    private void OnShiftFinish()
    {
        for (int nCnt = 0; nCnt < banners.Length; nCnt++)
        {
            if (banners[nCnt] != null)
            {
                banners[nCnt].transform.GetComponentInChildren<BoxCollider>().enabled = true;
            }
        }
        dragStartPos = this.transform.localPosition;
        isMoving = false;

        // A spring that stopped off a page boundary is snapped again; this must follow clearing
        // isMoving, or OnDragFinished would return at once.
        if ((int)this.transform.localPosition.x % (int)screenWidth != 0)
        {
            OnDragFinished();
        }

        ChangePage();
    }

    /// <summary>
    /// Takes the isMoving lock, and OnShiftFinish of the resulting spring releases it.
    /// </summary>
    private void OnDragFinished()
    {
        if (isMoving)
        {
            return;
        }
        isMoving = true;

        // Ignoring momentum, from rest at 0: a release at -150 is nearest page 0 but moves on to
        // page 1. A release at -60 stays on page 0.
        float change = Mathf.Abs(transform.localPosition.x - dragStartPos.x);
        // Swipes of at least 100 units but under half a page go to the next nearest banner; shorter
        // or longer moves go to the closest.
        Recenter(change >= DRAG_SCROLL_DISTANCE && change < (screenWidth * 0.5f));
    }

    //
    //  Code from NGUITools.Recenter from Draggable panel script.
    //
    void Recenter(bool to_second_closest)
    {
        // Finds the Grid child closest to the view center, or the second closest when asked, and
        // springs the panel to center it.
        UIDraggablePanel scrollView = this.GetComponent<UIDraggablePanel>();
        Vector4 b = scrollView.panel.clipRange;
        Transform t = scrollView.panel.cachedTransform;
        Vector3 _center = t.localPosition;

        // Panel position plus clip offset is the view center; because Update keeps clip x at minus
        // panel x, its x stays fixed.
        _center.x += b.x;
        _center.y += b.y;
        _center = t.parent.TransformPoint(_center);

        // Stepping back along the momentum accounts for where the drag was heading; clearing it
        // stops the draggable panel from drifting on.
        Vector3 offset = _center - scrollView.currentMomentum * (scrollView.momentumAmount * 0.1f);
        scrollView.currentMomentum = Vector3.zero;

        float min = float.MaxValue;
        Transform best = null;

        Transform tGrid = this.transform.Find("Grid");
        
        for (int i = 0, imax = tGrid.childCount; i < imax; ++i)
        {
            Transform trans = tGrid.GetChild(i);
            float sqrDist = Vector3.SqrMagnitude(trans.position - offset);

            if (sqrDist < min)
            {
                min = sqrDist;
                best = trans;
            }
        }
        // The second pass takes the smallest distance strictly above the closest, skipping
        // children tied with it; if none exists, best stays the closest.
        if (to_second_closest)
        {
            float min_2 = float.MaxValue;

            for (int i = 0, imax = tGrid.childCount; i < imax; ++i)
            {
                Transform trans = tGrid.GetChild(i);
                float sqrDist = Vector3.SqrMagnitude(trans.position - offset);

                if ((sqrDist < min_2) && (sqrDist > min))
                {
                    min_2 = sqrDist;
                    best = trans;
                }
            }
        }


        if (best != null)
        {
            Vector3 targetLocalPos = t.InverseTransformPoint(best.position);
            Vector3 panelLocalPos = t.InverseTransformPoint(_center);

            Vector3 local_offset = targetLocalPos - panelLocalPos;

            // Axes that the draggable panel cannot move along, with scale 0, are left unchanged.
            if (scrollView.scale.x == 0f)
            {
                local_offset.x = 0f;
            }
            if (scrollView.scale.y == 0f)
            {
                local_offset.y = 0f;
            }
            if (scrollView.scale.z == 0)
            {
                local_offset.z = 0f;
            }

            SpringPanel sp = SpringPanel.Begin(this.gameObject, t.localPosition - local_offset, 8f);

            sp.onFinished = OnShiftFinish;

            for (int nCnt = 0; nCnt < banners.Length; nCnt++)
            {
                if (banners[nCnt] != null)
                {
                    banners[nCnt].transform.GetComponentInChildren<BoxCollider>().enabled = false;
                }
            }
            timer = 0.0f;
        }
    }
}
