/*
 * Plays the stamp-card login bonus. It fills background, banner, title, date range and one cell
 * per day, then slides in, animates a stamp onto today's cell, opens a get-item popup and calls
 * the caller's callback. The coroutine blocks on waitFlag, which OnCompleteWait and
 * OnCompleteWaitStamp clear from iTween completions and from the popup. Each wait sets waitFlag
 * first. Sliding out is separate: OnCompleteAction is invoked by the caller afterwards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

public class LoginBonusStamp : MonoBehaviour
{
    [SerializeField] private GameObject[] itemIconParents = null;
    public GameObject bg_parent = null;
    public GameObject banner_parent = null;
    public UILabel lbl_title;
    public UISprite spr_title_base;
    public GameObject day = null;
    public GameObject itemWindow = null;
    public GameObject container = null;
    public GameObject icon_stamp = null;
    private bool waitFlag = false;
    private Action callbackWaitComplete = null;
    /// <summary>
    /// Method name that iTween calls on the given target when the slide-out completes.
    /// </summary>
    private string callbackCompleteName = null;
    private SeqBase seqBase = null;

    public void Action(LdbLogin.StampLoginBonus lb,SeqBase sb, Action callback = null)
    {
        this.callbackWaitComplete = callback;
        this.seqBase = sb;
        this.StartCoroutine("_action", lb);
    }

    /// <summary>
    /// Slides the container one screen width left over 1 second and then calls callbackName on
    /// target. It neither destroys this object nor raises callbackWaitComplete.
    /// </summary>
    public void OnCompleteAction(GameObject target, string callbackName = null)
    {
        this.callbackCompleteName = callbackName;
        iTween.MoveTo(this.container, iTween.Hash(
            "time", 1f,
            "x", -UiConfig.SCREEN_WIDTH,
            "islocal", true,
            "oncomplete", this.callbackCompleteName,
            "oncompletetarget", target
        ));
    }

    private IEnumerator _action(LdbLogin.StampLoginBonus lb)
    {
        Transform bg = null;
        if (lb.mode == 0)
        {
            AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG);
            bg = this.bg_parent.transform.Find("BG_StartDash");
        }
        else if (lb.mode == 1)
        {
            AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG);
            bg = this.bg_parent.transform.Find("BG_ComeBack");
        }
        else if (lb.mode == 4)
        {
            AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG);
            bg = this.bg_parent.transform.Find("BG_Other");
        }
        else
        {
            AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_SKILL_SHUTOKU_EFFECT_BG);
            bg = this.bg_parent.transform.Find("BG_Other");
        }
        if (bg != null)
        {
            bg.gameObject.SetActive(true);
        }

        //演出バナー取得
        this.StartCoroutine("_loadBanner", lb.banner_id);

        //タイトル
        this.lbl_title.text = lb.title;
        Vector3 font_size = this.lbl_title.transform.localScale;
        float title_width = font_size.x * this.lbl_title.relativeSize.x;
        if (494f < title_width) {
            float ratio = 494f / title_width;
            font_size.x *= ratio;
            this.lbl_title.transform.localScale = font_size;
            title_width = 494f;
        }

            //タイトル枠は横幅が変わるので、タイトルに合わせて調整
            Vector3 title_scale = this.spr_title_base.transform.localScale;
        title_scale.x += title_width;
        this.spr_title_base.transform.localScale = title_scale;

        // 期間
        CultureInfo ci = new CultureInfo("ja-JP");
        string start = string.Format("{0}/{1}/{2}({3})", lb.start_time.Year, lb.start_time.Month, lb.start_time.Day, lb.start_time.ToString("ddd", ci));
        string end = string.Format("{0}/{1}/{2}({3})", lb.end_time.Year, lb.end_time.Month, lb.end_time.Day, lb.end_time.ToString("ddd", ci));
        this.day.GetComponentInChildren<UILabel>().text = "期間:" + start + "～" + end;
        // 新ユーザーボーナスなら期間表示をしない
        this.day.SetActive((lb.mode == 3) ? false : true);

        //アイテム
        for(int i = 0; i < this.itemIconParents.Length; ++i)
        {
            // Cells past the number of days are hidden. Each cell shows only the first reward of
            // its day, so each day needs at least one entry in bonuses.
            if(i < lb.bonuses.Length) {
                // Days before the current one get a static stamp, while the current day is stamped
                // by animation later. With day 3, cells 0 and 1 are stamped.
                this.SetItemIcon(lb.bonuses[i].bonuses[0], itemIconParents[i], (i+1 < lb.day));

                // The count is centered, then BySprite is moved to the x that DisplayStockCount
                // reports for the next digit, just after the number.
                this.itemIconParents[i].transform.Find("NumText").GetComponent<DisplayStockCount>().Init(lb.bonuses[i].bonuses[0].num);
                this.itemIconParents[i].transform.Find("NumText").GetComponent<DisplayStockCount>().CenteringPlus();
                Vector3 posBySprite = this.itemIconParents[i].transform.Find("NumText").transform.Find("BySprite").transform.localPosition;
                float pos_x = this.itemIconParents[i].transform.Find("NumText").GetComponent<DisplayStockCount>().NextNumberPosX();
                this.itemIconParents[i].transform.Find("NumText").transform.Find("BySprite").transform.localPosition = new Vector3(pos_x, posBySprite.y, posBySprite.z);

            }
            else {
                this.itemIconParents[i].SetActive(false);
            }
        }

        // Window height grows with the number of days: more than 10 gives 448, 6 to 10 gives 308,
        // and 5 or fewer keeps the prefab size.
        if(lb.bonuses.Length > 10) {
            this.itemWindow.transform.localScale = new Vector3(600, 448, 1);
        }
        else if(lb.bonuses.Length > 5) {
            this.itemWindow.transform.localScale = new Vector3(600, 308, 1);
        }

        // The flag is raised before the tween starts so that its oncomplete clearing cannot be
        // missed.
        this.waitFlag = true;
        iTween.MoveFrom(this.container, iTween.Hash(
            "time", 1f,
            "x", UiConfig.SCREEN_WIDTH,
            "islocal", true,
            "oncomplete", "OnCompleteWait",
            "oncompletetarget", this.gameObject
        ));

        while(this.waitFlag) {
            yield return 0;
        }

        this.waitFlag = true;
        this.icon_stamp.SetActive(true);
        float px, py;
        // lb.day is 1-based, so a day of 0 or one beyond the cells throws here.
        Vector3 pos = itemIconParents[lb.day - 1].transform.localPosition;
        px = pos.x;
        py = this.itemIconParents[lb.day - 1].transform.localPosition.y;
        this.icon_stamp.transform.localPosition = new Vector3(px, py, -5);

        // Scale and rotation both run for 0.5 s, but only ScaleTo's completion clears waitFlag and
        // plays the sound.
        iTween.ScaleTo(this.icon_stamp, iTween.Hash(
            "time", 0.5f,
            "scale", new Vector3(90f, 90f, 1f),
            "islocal", true,
            "EaseType", iTween.EaseType.easeInOutQuint,
            "oncomplete", "OnCompleteWaitStamp",
            "oncompletetarget", this.gameObject
        ));

        iTween.RotateTo(this.icon_stamp, iTween.Hash(
            "time", 0.5f,
            "z", 360f,
            "islocal", true,
            "EaseType", iTween.EaseType.easeInOutQuint
        ));

        while(this.waitFlag) {
            yield return 0;
        }

        // Holds on the stamped card for 1.5 s before the popup opens.
        yield return new WaitForSeconds(1.5f);

        this.waitFlag = true;
        // The popup receives all of today's rewards and OnCompleteWait, and the coroutine waits
        // until the popup calls it.
        GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_login_bonus_stamp_get_item", new Vector3(0, 0, -10), this.seqBase);
        popup.GetComponent<ui_popup_login_bonus_stamp_get_item>().Init(lb.bonuses[lb.day - 1].bonuses, this.OnCompleteWait);

        while(this.waitFlag)
        {
            yield return 0;
        }

        // The card stays on screen after this. Sliding it away is left to OnCompleteAction.
        if (this.callbackWaitComplete != null) {
            this.callbackWaitComplete();
        }
    }

    /// <summary>
    /// バナーのロード
    /// </summary>
    /// <param name="banner_id"></param>
    /// <returns></returns>
    private IEnumerator _loadBanner(int banner_id)
    {
        BannerManager.Instance.StartDownload(new int[] { banner_id });
        while (BannerManager.Instance.isLoading())
        {
            yield return 0;
        }
        GameObject go = BannerManager.Instance.CreateBannerSprite(banner_id, this.banner_parent, Vector3.zero, Vector3.zero);
        if (go != null) {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.pivot = UIWidget.Pivot.TopLeft;
            sprite.transform.localPosition = Vector3.zero;

            //ガチャバナーの高さが視界外に配置されるので上げておく
            if (160 < sprite.transform.localScale.y) {
                Vector3 add_pos = this.banner_parent.transform.localPosition;
                add_pos.y = 480;
                this.banner_parent.transform.localPosition = add_pos;
            }
        }
    }

    /// <summary>
    /// Adds the reward icon at z -1 and a stamp overlay at z -5 to the cell, showing the overlay
    /// only for days already claimed.
    /// </summary>
    private void SetItemIcon(LdbUser.BonusData _bonusData, GameObject addObj, bool stamp_flag)
    {
        GameObject go_bonusIcon = NGUITools.AddChild(addObj, Resources.Load("Prefabs/UI_Parts/BonusIcon/BonusIcon") as GameObject);
        go_bonusIcon.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        go_bonusIcon.GetComponent<BonusIcon>().Init(_bonusData, PlayerIconManager.E_ICON_TYPE.I_NP, null, null, true);

        GameObject go_stamp = NGUITools.AddChild(addObj, Resources.Load("Prefabs/UI_Parts/TodaysMatch/GetStamp") as GameObject);
        go_stamp.transform.localPosition = new Vector3(0.0f, 0.0f, -5.0f);
        go_stamp.SetActive(stamp_flag);
    }

    private void OnCompleteWait()
    {
        this.waitFlag = false;
    }

    /// <summary>
    /// Releases the stamp wait and plays the sound as the stamp lands.
    /// </summary>
    private void OnCompleteWaitStamp()
    {
        this.waitFlag = false;
        SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectShoot);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
