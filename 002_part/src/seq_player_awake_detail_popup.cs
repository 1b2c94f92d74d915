/*
 * Popup that shows a player's awakening chain as a carousel with one detail panel per stage. Init
 * counts the chain by following after_awake_id and builds one panel per stage in chain order. It
 * then picks one of two window layouts, depending on whether any panel has a second skill.
 * ScrollToLeft and ScrollToRight tween two panels for 0.5 s and lock the cursors until
 * OnScrollFinish. The static is_open counts live instances: Awake adds one and OnDestroy removes
 * one.
 */
using UnityEngine;

public class seq_player_awake_detail_popup : SeqPopup
{
    /// <summary>
    /// Set through SetClosedMessageReceiver; OnDestroy sends the message only when both the object
    /// and the method name are set.
    /// </summary>
    private GameObject closed_message_receiver = null;
    string closed_message_func = string.Empty;
    
    public const float TOUCH_SECONDS_TO_OPEN = 0.5f;

    public GameObject go_label_confirm_this_player;

    public GameObject go_bottom_parts;
    
    public GameObject go_awake_detail_parent;

    public GameObject go_base_sprite;

    public GameObject leftCursor;
    public GameObject rightCursor;
    public GameObject swipeCollider;
    
    /// <summary>
    /// Slot i holds the panel for chain stage i+1, and slot 0 is the id passed to Init.
    /// </summary>
    private GameObject[] awake_detail_list;
    
    public GameObject effectCameraPrefab;
    public GameObject effectTex;

    public GameObject eff_No24;
    public GameObject eff_No25;
    public GameObject eff_No26;
    public GameObject eff_No27;

    private GameObject effectCamera;
    private GameObject twinkleEffect;

    private const float EFFECT_OFFSET_X = 100f;
    private const float top_parts_y_pos_at_short_window = -44;
    private const float bottom_parts_y_pos_at_short_window = 40;
    private const float base_sprite_y_size_at_short_window = 828f;
    private const float top_parts_y_pos_at_second_skill_window = 0;
    private const float bottom_parts_y_pos_at_second_skill_window = -40;
    private const float base_sprite_y_size_at_second_skill_window = 960f;

    //スクロール中かどうか
    private bool isScrolling = false;
    /// <summary>
    /// True from the start of a scroll until OnScrollFinish; scrolling and closing are ignored
    /// meanwhile.
    /// </summary>
    public bool IsScrolling { get { return isScrolling; } }

    //コンテンツのインデックス
    private int contentsIndex = 0;

    /// <summary>
    /// Number of these popups currently alive.
    /// </summary>
    static int is_open = 0;
    public static int IsOpen { get { return is_open; } }

    //コンテンツの表示位置調整用
    private float Width_Offset = 700f;

    //smartphone用：コンテンツの幅を決めるフラグ
    private bool isDefaultWindowSize = true;
    
    /// <summary>
    /// The hardware back button is routed to OnClickClose.
    /// </summary>
    void Awake()
    {
        is_open++;
        canReturnByHWButton = true;
        back_sequence = "";
        on_back_button = OnClickClose;
    }

    /// <summary>
    /// Releases head models, unloads unused assets and destroys the effect objects. It then lowers
    /// the open count and finally notifies the receiver; DontRequireReceiver keeps a missing method
    /// from raising an error.
    /// </summary>
    protected override void OnDestroy()
    {
        if (null != PlayerModelHeadManager.Instance)
        {
            PlayerModelHeadManager.Instance.Release();
        }

        base.OnDestroy();
        Resources.UnloadUnusedAssets();

        if (effectCamera != null)
        {
            GameObject.Destroy(effectCamera);
        }
        if (twinkleEffect != null)
        {
            GameObject.Destroy(twinkleEffect);
        }

        is_open--;

        if (null != closed_message_receiver && !string.IsNullOrEmpty(closed_message_func))
        {
            closed_message_receiver.SendMessage(closed_message_func, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Cursors and the swipe collider are enabled only for chains of two or more stages.
    /// </summary>
    public void Init(int player_mst_id)
    {
        int awake_count = GetPlayerAwakeCount(player_mst_id, 1);
        awake_detail_list = new GameObject[awake_count];
        if (1 < awake_count)
        {
            leftCursor.SetActive(true);
            rightCursor.SetActive(true);
            swipeCollider.SetActive(true);
        }

        if (null != go_awake_detail_parent)
        {
            CreatePlayerAwakeDetail(player_mst_id, 1);
        }

        InitWindowSize();
    }
    
    /// <summary>
    /// count is the 1-based stage number, stored at count-1. The method recurses through
    /// after_awake_id, so the panels fill the array in the same order GetPlayerAwakeCount counted
    /// them.
    /// </summary>
    private void CreatePlayerAwakeDetail(int awake_id, int count)
    {
        GameObject detail_window = NGUITools.AddChild(go_awake_detail_parent, Resources.Load("Prefabs/UI_Parts/PlayerDetailPopup/awake_param") as GameObject);
        detail_window.name = "AwakeDetail_" + count;
        awake_detail_list[count - 1] = detail_window;
        PlayerAwakedDetail awake_detail = detail_window.GetComponent<PlayerAwakedDetail>();
        PlayerAwakedDetail.PARAM param;
        param = new PlayerAwakedDetail.PARAM();

        PlayerMasterAsset awake_asset = PlayerMasterManager.Instance.Get(awake_id);

        param.master_id = awake_id;
        param.level = awake_asset.level_max;
        //玩家到上限进化的技能等级值默认为non-exist的1, 
        //原本进化前的技能等级要重新读表获取
        param.skill_lv_1 = 1;
        param.skill_lv_2 = 1;
        // Stats come from the p2_ fields of the awakened asset.
        param.param_current.shoot = awake_asset.p2_shoot;
        param.param_current.dribble = awake_asset.p2_dribble;
        param.param_current.pass = awake_asset.p2_pass;
        param.param_current.tackle = awake_asset.p2_tackle;
        param.param_current.passcut = awake_asset.p2_passcut;
        param.param_current.saving = awake_asset.p2_saving;
        param.param_current.highball = awake_asset.p2_highball;
        param.param_current.pksave = awake_asset.p2_pksave;
        param.param_current.feed = awake_asset.p2_feed;
        param.param_current.response = awake_asset.p2_response;
        param.param_current.speed = awake_asset.p2_speed;
        param.param_current.power = awake_asset.p2_power;
        param.param_current.stamina = awake_asset.p2_stamina;
        param.param_current.offense = awake_asset.p2_offense;
        param.param_current.defence = awake_asset.p2_defence;

		// 进化后无留洋参数
		param.param_study_bonus = new LdbStudyAbroad.StudiedParam[0];
		param.skill_id_1 = -1;
		param.skill_id_2 = -1;
		param.skill_id_3 = -1;
		param.skill_lv_3 = -1;
		param.skill_id_4 = -1;
		param.skill_lv_4 = -1;
		param.skill_coach = -1;
		param.team_color = new LdbMyPlayer.TeamColor[0];

        // The cost-up shows the stage's maximum, with no bonus on top.
        param.param_current.costup = awake_asset.cost_up_max;
        param.param_bonus.costup = 0;

        awake_detail.Init(param, count);
        
        //２スキルの存在をチェックし、いずれかのコンテンツに存在していた場合はフラグをOFFにする
        if (isDefaultWindowSize && awake_detail.isExistSkill2)
        {
            isDefaultWindowSize = false;
        }

        // This recursion stops at the first stage whose after_awake_id is 0 or below.
        if (awake_asset.after_awake_id > 0)
        {
            CreatePlayerAwakeDetail(awake_asset.after_awake_id, count + 1);
        }
    }

    /// <summary>
    /// Counts the passed id as stage _sum_count. For example, A→B→C: Get(A,1) calls Get(B,2), which
    /// calls Get(C,3), and that returns 3.
    /// </summary>
    private int GetPlayerAwakeCount(int mst_id, int _sum_count)
    {
        int sum_count = _sum_count;
        PlayerMasterAsset awake_asset = PlayerMasterManager.Instance.Get(mst_id);
        if (awake_asset.after_awake_id > 0)
        {
            return GetPlayerAwakeCount(awake_asset.after_awake_id, sum_count + 1);
        }
        else
        {
            return sum_count;
        }
    }

    /// <summary>
    /// Only y values change. The short layout puts the detail parent at -44, the bottom parts at 40
    /// and the base y scale at 828; the second-skill layout uses 0, -40 and 960.
    /// </summary>
    private void InitWindowSize()
    {
        if (isDefaultWindowSize)
        {
            //スキルが最大表示数より少ない場合はウィンドウのサイズを小さくする
            Vector3 pos;
            if (null != go_awake_detail_parent)
            {
                pos = go_awake_detail_parent.transform.localPosition;
                pos.y = top_parts_y_pos_at_short_window;
                go_awake_detail_parent.transform.localPosition = pos;
            }
            if (null != go_bottom_parts)
            {
                pos = go_bottom_parts.transform.localPosition;
                pos.y = bottom_parts_y_pos_at_short_window;
                go_bottom_parts.transform.localPosition = pos;
            }
            if (null != go_base_sprite)
            {
                pos = go_base_sprite.transform.localScale;
                pos.y = base_sprite_y_size_at_short_window;
                go_base_sprite.transform.localScale = pos;
            }
        }
        else
        {
            Vector3 pos;
            if (null != go_awake_detail_parent)
            {
                pos = go_awake_detail_parent.transform.localPosition;
                pos.y = top_parts_y_pos_at_second_skill_window;
                go_awake_detail_parent.transform.localPosition = pos;
            }
            if (null != go_bottom_parts)
            {
                pos = go_bottom_parts.transform.localPosition;
                pos.y = bottom_parts_y_pos_at_second_skill_window;
                go_bottom_parts.transform.localPosition = pos;
            }
            if (null != go_base_sprite)
            {
                pos = go_base_sprite.transform.localScale;
                pos.y = base_sprite_y_size_at_second_skill_window;
                go_base_sprite.transform.localScale = pos;
            }
        }
    }

    public void SetClosedMessageReceiver(GameObject _go, string _func)
    {
        closed_message_receiver = _go;
        closed_message_func = _func;
    }

    /// <summary>
    /// Each panel drops its figure and is hidden before the popup closes; the call does nothing
    /// mid-scroll.
    /// </summary>
    void OnFinishToBack()
    {
        if (isScrolling == true)
            return;

        for (int i = 0; i < awake_detail_list.Length; i++)
        {
            awake_detail_list[i].GetComponent<PlayerAwakedDetail>().DeleteFigure();
            awake_detail_list[i].SetActive(false);
        }
        Close();
    }

    /// <summary>
    /// is_closing blocks a second close request while one is already under way.
    /// </summary>
    private void OnClickClose()
    {
        if (is_closing)
        {
            return;
        }

        OnFinishToBack();
    }

    /// <summary>
    /// The current panel slides to -Width_Offset and the next one slides in from +Width_Offset. The
    /// others are parked further right in index order. For example, 3 panels at index 2 brings in
    /// panel 0, and the index becomes 0.
    /// </summary>
    void ScrollToLeft()
    {
        if (isScrolling == true)
            return;

        isScrolling = true;

        leftCursor.GetComponent<BoxCollider>().enabled = false;
        rightCursor.GetComponent<BoxCollider>().enabled = false;

        int nTo = contentsIndex + 1 == awake_detail_list.Length ? 0 : contentsIndex + 1;

        // 移動直前にコンテンツを右に配置
        awake_detail_list[nTo].transform.localPosition = new Vector3(Width_Offset, awake_detail_list[nTo].transform.localPosition.y, awake_detail_list[nTo].transform.localPosition.z);

        // その他のコンテンツは見えなくなるところまで右に下げておく
        int right_value = 1;
        for (int i = 0; i < awake_detail_list.Length; i++)
        {
            if (i != contentsIndex && i != nTo)
            {
                awake_detail_list[i].transform.localPosition = new Vector3(Width_Offset * right_value, awake_detail_list[i].transform.localPosition.y, awake_detail_list[i].transform.localPosition.z);
                right_value++;
            }
        }

        // Only the incoming tween carries oncomplete, so OnScrollFinish runs once per scroll.
        iTween.MoveTo(awake_detail_list[contentsIndex], iTween.Hash("time", 0.5f, "x", -Width_Offset, "islocal", true));
        iTween.MoveTo(awake_detail_list[nTo], iTween.Hash("time", 0.5f, "x", 0, "islocal", true,
                                                          "oncompletetarget", this.gameObject, "oncomplete", "OnScrollFinish"));
        // The index moves at once rather than at tween end, which isScrolling covers.
        contentsIndex = contentsIndex + 1 == awake_detail_list.Length ? 0 : contentsIndex + 1;
    }

    /// <summary>
    /// Mirror of ScrollToLeft. For example, 3 panels at index 0 brings in panel 2 from the left,
    /// and the index becomes 2.
    /// </summary>
    void ScrollToRight()
    {
        if (isScrolling == true)
            return;

        isScrolling = true;

        leftCursor.GetComponent<BoxCollider>().enabled = false;
        rightCursor.GetComponent<BoxCollider>().enabled = false;

        int nTo = contentsIndex - 1 == -1 ? awake_detail_list.Length - 1 : contentsIndex - 1;

        // 移動直前にコンテンツを左に配置
        awake_detail_list[nTo].transform.localPosition = new Vector3(-Width_Offset, awake_detail_list[nTo].transform.localPosition.y, awake_detail_list[nTo].transform.localPosition.z);

        // その他のコンテンツは見えなくなるところまで左に下げておく
        int left_value = 1;
        for (int i = 0; i < awake_detail_list.Length; i++)
        {
            if (i != contentsIndex && i != nTo)
            {
                awake_detail_list[i].transform.localPosition = new Vector3(-Width_Offset * left_value, awake_detail_list[i].transform.localPosition.y, awake_detail_list[i].transform.localPosition.z);
                left_value++;
            }
        }

        iTween.MoveTo(awake_detail_list[contentsIndex], iTween.Hash("time", 0.5f, "x", Width_Offset, "islocal", true));
        iTween.MoveTo(awake_detail_list[nTo], iTween.Hash("time", 0.5f, "x", 0, "islocal", true,
                                                          "oncompletetarget", this.gameObject, "oncomplete", "OnScrollFinish"));
        contentsIndex = contentsIndex - 1 == -1 ? awake_detail_list.Length - 1 : contentsIndex - 1;
    }

    /// <summary>
    /// Called by iTween when the incoming panel arrives; it unlocks the cursors and input.
    /// </summary>
    void OnScrollFinish()
    {
        leftCursor.GetComponent<BoxCollider>().enabled = true;
        rightCursor.GetComponent<BoxCollider>().enabled = true;

        isScrolling = false;
    }
}
