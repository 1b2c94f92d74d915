/*
 * Plays the full-screen presentation for one login bonus entry from the LdbLogin table: slide in,
 * wait for a touch, slide out. Action starts _action, which picks the background from the bonus
 * mode and starts _loadBanner alongside. It then fits the title, builds and sizes the item lists,
 * and slides the container in while fading the background. Next it runs an off-screen effect
 * camera and waits for NotifyTouch before sliding out, raising onSlideOutFinish and destroying
 * itself. NotifyTouch and the coroutine share wait_touch and tmp_move_time, so a touch during
 * either slide cuts that slide short.
 */
using UnityEngine;
using System.Collections;

public class LoginBonus : MonoBehaviour
{
    public delegate void OnFinish();
    public OnFinish onWaitTouchFinish = null;
    public OnFinish onSlideOutFinish = null;

    public GameObject       bg_parent   = null;
    public UITexture        tex_effect  = null;
    public GameObject       container   = null;
    public GameObject       banner_parent = null;
    public UILabel lbl_title;
    public UISprite spr_title_base;
    public GameObject       day         = null;
    public GameObject       current_bonus = null;
    public GameObject       next_bonus  = null;
    public GameObject guideline;
    public GameObject effect_camera_prefab = null;
    public float            move_time   = 0.5f;
    private bool wait_touch = false;
    private float tmp_move_time;

    void Awake()
    {
        // Working copy of move_time: NotifyTouch sets it to zero to skip animations and restores
        // it from move_time, so the configured duration is never lost.
        this.tmp_move_time = this.move_time;
    }

    /// <summary>
    /// 演出開始
    /// </summary>
    /// <param name="login_bonus_index"></param>
    public void Action(int login_bonus_index)
    {
        this.StartCoroutine("_action", login_bonus_index);
    }

    /// <summary>
    /// 演出コルーチン
    /// </summary>
    /// <param name="login_bonus_index"></param>
    /// <returns></returns>
    private IEnumerator _action(int login_bonus_index)
    {
        LdbLogin ldb_login = LDBManager.Instance.GetTable<LdbLogin>();
        // login_bonus_index must be a valid index into login_bonuses, or this throws before
        // anything is shown.
        LdbLogin.LoginBonus login_bonus = ldb_login.login_bonuses[login_bonus_index];

        Transform bg = null;
        // The mode chooses both the atlas and the background child; modes 4 and the default share
        // BG_Other but load different atlases. If Find returns null, no background is activated.
        if (login_bonus.mode == 0)
        {
            AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_KAKUSEI_EFFECT_BG);
            bg = this.bg_parent.transform.Find("BG_StartDash");
        }
        else if (login_bonus.mode == 1)
        {
            AtlasTextureABManager.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_IKUSEI_EFFECT_BG);
            bg = this.bg_parent.transform.Find("BG_ComeBack");
        }
        else if (login_bonus.mode == 4)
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
        this.StartCoroutine("_loadBanner", login_bonus.banner_id);

        //タイトル
        this.lbl_title.text = login_bonus.title;
        Vector3 font_size = this.lbl_title.transform.localScale;
        float title_width = font_size.x * this.lbl_title.relativeSize.x;
        // The width is scale.x times relativeSize.x, capped at 494 by shrinking scale.x. For
        // example, scale 24 and relativeSize 25 give 600, so the ratio is about 0.823 and scale.x
        // becomes about 19.76.
        if (494f < title_width)
        {
            float ratio = 494f / title_width;
            font_size.x *= ratio;
            this.lbl_title.transform.localScale = font_size;
            title_width = 494f;
        }

        //タイトル枠は横幅が変わるので、タイトルに合わせて調整
        Vector3 title_scale = this.spr_title_base.transform.localScale;
        // The title width is added to the frame's existing x scale, so the prefab's base scale
        // acts as padding: a base of 40 with a capped title gives 534.
        title_scale.x += title_width;
        this.spr_title_base.transform.localScale = title_scale;

        //n日目
        this.day.GetComponentInChildren<UILabel>().text = login_bonus.day + "日目";
        //新ユーザーボーナスならn日目表示をしない
        this.day.SetActive((login_bonus.mode == 3) ? false : true);

        //アイテム
        UIGrid current_grid = this.current_bonus.GetComponentInChildren<UIGrid>();
        // Without a UIGrid, no current items are created and the Base is not resized.
        if (current_grid != null)
        {
            // 今回のアイテム
            for (int i = 0; i < login_bonus.current_bonuses.Length; ++i) {
                //生成
                GameObject item = NGUITools.AddChild(current_grid.gameObject, Resources.Load("Prefabs/UI_Parts/LoginBonus/LoginBonusItem_L") as GameObject);
                //セットアップ
                item.GetComponent<LoginBonusItem>().Init(login_bonus.current_bonuses[i], (i > 0), false);
            }
            // The grid must be repositioned before bounds are measured below, or the next list
            // would be placed against an unlaid-out grid.
            current_grid.Reposition();
            //背景画像をアイテム数に合わせて調整する
            Transform current_base = this.current_bonus.transform.Find("Base");       //アイテム背景画像
            if (current_base != null)
            {
                Vector3 scale = current_base.localScale;
                // Background height is count times cellHeight plus 20: 3 items at cellHeight 80
                // give 260.
                scale.y = login_bonus.current_bonuses.Length * current_grid.cellHeight + 20f;
                current_base.localScale = scale;
            }
        }

        // 次回のアイテム
        if (login_bonus.next_bonuses.Length > 0)
        {
            //今回のアイテム一覧の下に来るように上げる(背景画像のサイズから位置を調整する)
            Bounds current_bonus_bounds = NGUIMath.CalculateRelativeWidgetBounds(this.current_bonus.transform);
            Vector3 pos = this.next_bonus.transform.localPosition;
            // Places the next list directly under the current one, using the measured height of
            // everything under current_bonus, including the resized Base.
            pos.y = this.current_bonus.transform.localPosition.y - current_bonus_bounds.size.y;
            this.next_bonus.transform.localPosition = pos;

            UIGrid next_grid = this.next_bonus.GetComponentInChildren<UIGrid>();
            if (next_grid != null)
            {
                for (int i = 0; i < login_bonus.next_bonuses.Length; ++i) {
                    //生成
                    GameObject item = NGUITools.AddChild(next_grid.gameObject, Resources.Load("Prefabs/UI_Parts/LoginBonus/LoginBonusItem_S") as GameObject);
                    //セットアップ
                    item.GetComponent<LoginBonusItem>().Init(login_bonus.next_bonuses[i], (i > 0), false);
                }
                next_grid.Reposition();
                //背景画像をアイテム数に合わせて調整する
                Transform next_base = this.next_bonus.transform.Find("Base");     //アイテム背景画像
                if (next_base != null) {
                    Vector3 scale = next_base.localScale;
                    // The extra 10 is added only for two or more items: 1 item at cellHeight 60
                    // gives 60, and 2 give 130.
                    scale.y = login_bonus.next_bonuses.Length * next_grid.cellHeight + ((login_bonus.next_bonuses.Length <= 1) ? 0 : 10);
                    next_base.localScale = scale;
                }

            }
        }
        else {
            // With no next bonuses, the whole next section is hidden.
            this.next_bonus.SetActive(false);
        }

        if (login_bonus_index == 0)
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.AreaComplete);
        }
        else
        {
            SoundManager.Instance.PlaySE(SoundManager.SeId.StockEffect);
        }


        // MoveFrom starts the container one screen width to the right and tweens it back. If a
        // touch already arrived, tmp_move_time is 0 here.
        iTween.MoveFrom(this.container, iTween.Hash(
            "time", this.tmp_move_time,
            "x", UiConfig.SCREEN_WIDTH,
            "islocal", true
        ));

        // Drives SetAlphaInChildren on bg_parent from 0 to 1 over the same duration, fading the
        // background in with the slide.
        iTween.ValueTo(this.bg_parent, iTween.Hash(
            "time", this.tmp_move_time,
            "from", 0f,
            "to", 1f,
            "easetype", iTween.EaseType.linear,
            "onupdate", "SetAlphaInChildren",
            "onupdatetarget", this.bg_parent
        ));

        //演出が終わるまで待つ
        float delta = 0f;
        // tmp_move_time is re-read every frame, so a NotifyTouch that zeroes it ends this wait on
        // the next frame.
        while (delta < this.tmp_move_time)
        {
            yield return 0;
            delta += Time.deltaTime;
        }
        // The tweens are stopped and the end state is forced (x 0, alpha 1), so a cut-short slide
        // ends exactly like a finished one.
        iTween.Stop(this.container);
        iTween.Stop(this.bg_parent);

        this.container.transform.localPosition = new Vector3(0f, this.container.transform.localPosition.y, this.container.transform.localPosition.z);
        this.bg_parent.GetComponent<AlphaUpdater>().SetAlphaInChildren(1f);

        //仮のエフェクト用カメラ作成
        Vector3 size = tex_effect.transform.localScale;
        // The texture size comes from tex_effect's local scale, truncated to whole pixels.
        RenderTexture rt = new RenderTexture((int)size.x, (int)size.y, 0, RenderTextureFormat.ARGB32);
        rt.Create();
        tex_effect.mainTexture = rt;
        // The camera clears to transparent and renders into rt, so tex_effect shows only the
        // effect layered over the UI.
        GameObject effect_camera = GameObject.Instantiate(this.effect_camera_prefab, Vector3.zero, Quaternion.identity) as GameObject;
        Camera cam = effect_camera.GetComponent<Camera>();
        cam.clearFlags = CameraClearFlags.SolidColor;
        cam.backgroundColor = Color.clear;
        cam.targetTexture = rt;
        cam.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        // tex_effect is only enabled when the eff_No13 child exists on the camera instance.
        Transform eff_No13 = effect_camera.transform.Find("eff_No13");
        if (null != eff_No13)
        {
            eff_No13.gameObject.SetActive(true);
            eff_No13.localPosition = new Vector3(0, 0, 0.31f);
            tex_effect.enabled = true;
        }

        //ガイドオブジェクトを有効化
        guideline.SetActive(true);

        //タッチ待ち
        this.wait_touch = true;
        // Blocks until NotifyTouch clears wait_touch.
        while( wait_touch )
        {
            yield return 0;
        }
        //演出用テクスチャを無効化、解放
        tex_effect.enabled = false;
        tex_effect.mainTexture = null;
        cam.targetTexture = null;
        rt.Release();
        GameObject.Destroy(effect_camera);

        //ガイドオブジェクトを無効化
        guideline.SetActive(false);

        // Slide-out mirrors the slide-in, moving one screen width to the left and using
        // tmp_move_time, which NotifyTouch reset to move_time.
        iTween.MoveTo(this.container, iTween.Hash(
            "time", this.tmp_move_time,
            "x", -UiConfig.SCREEN_WIDTH,
            "islocal", true
        ));

        iTween.ValueTo(this.bg_parent, iTween.Hash(
            "time", this.tmp_move_time,
            "from", 1f,
            "to", 0f,
            "easetype", iTween.EaseType.linear,
            "onupdate", "SetAlphaInChildren",
            "onupdatetarget", this.bg_parent
        ));

        //演出が終わるまで待つ
        delta = 0f;
        while (delta < this.tmp_move_time)
        {
            yield return 0;
            delta += Time.deltaTime;
        }
        iTween.Stop(this.container);
        iTween.Stop(this.bg_parent);

        // Forces the off-screen, transparent end state in case the slide-out was skipped.
        this.container.transform.localPosition = new Vector3(-UiConfig.SCREEN_WIDTH, this.container.transform.localPosition.y, this.container.transform.localPosition.z);
        this.bg_parent.GetComponent<AlphaUpdater>().SetAlphaInChildren(0f);

        // The callback runs before Destroy, while this object still exists.
        if (this.onSlideOutFinish != null)
        {
            this.onSlideOutFinish();
        }

        //自身を破棄
        Destroy(this.gameObject);
    }

    /// <summary>
    /// バナーのロード
    /// </summary>
    /// <param name="banner_id"></param>
    /// <returns></returns>
    private IEnumerator _loadBanner(int banner_id)
    {
        // Waits until BannerManager reports that loading is done, then builds the sprite under
        // banner_parent.
        BannerManager.Instance.StartDownload(new int[] { banner_id });
        while (BannerManager.Instance.isLoading())
        {
            yield return 0;
        }
        GameObject go = BannerManager.Instance.CreateBannerSprite(banner_id, this.banner_parent, Vector3.zero, Vector3.zero);
        // If no sprite is created, banner_parent keeps its position.
        if (go != null)
        {
            UISprite sprite = go.GetComponent<UISprite>();
            sprite.pivot = UIWidget.Pivot.TopLeft;
            sprite.transform.localPosition = Vector3.zero;

            //ガチャバナーの高さが視界外に配置されるので上げておく
            if( 160 < sprite.transform.localScale.y )
            {
                // This sets y to an absolute 480 rather than adding to it.
                Vector3 add_pos = this.banner_parent.transform.localPosition;
                add_pos.y = 480;
                this.banner_parent.transform.localPosition = add_pos;
            }
        }

    }

    /// <summary>
    /// 外部からタッチを検知したことを通知する
    /// </summary>
    public void NotifyTouch()
    {
        // NotifyTouch has two roles. While waiting, it ends the wait, restores the normal duration
        // and raises onWaitTouchFinish. At any other time, it zeroes the duration so the running
        // or next slide finishes at once.
        if( this.wait_touch )
        {
            this.wait_touch = false;

            //知らせが来た場合なら通常の時間に戻しておく
            this.tmp_move_time = this.move_time;

            if (this.onWaitTouchFinish != null)
            {
                this.onWaitTouchFinish();
            }
        }
        else
        {
            // The zero persists until a touch during the wait restores it, so a touch before
            // Action also makes the slide-in instant.
            this.tmp_move_time = 0f;
        }
    }
    //end of NotifyTouch.
}
