/*
 * Plays the study-abroad result animation. Start creates the 3D contents and loads atlases, and
 * Action stores the before and after player data, builds two parameter tables and starts the
 * _action coroutine. The coroutine waits for the 3D contents, poses the model, fires the aura
 * effect, and scales in a result text picked by the table's resultStatus. It then reveals the
 * before table, the arrow and the after table in turn. Taps reach OnClick, which either shortens
 * the waits or destroys the object, and OnDestroy raises onFinish only if finishing was requested.
 */
using System.Collections;
using UnityEngine;

public class StudyAbroadResultEffect : MonoBehaviour
{
    public delegate void OnFinish();

    /// <summary>
    /// This is invoked from OnDestroy only when isFinishing is set, so destroying the object any
    /// other way does not raise it.
    /// </summary>
    [SerializeField] public OnFinish onFinish;

    [SerializeField]
    public ViewportAdjuster viewportAdjuster;

    //	生成するPrefab.
    [SerializeField] public GameObject contents3dPrefab;

    [SerializeField] public GameObject resultText;
    [SerializeField] public GameObject beforeParameter;
    [SerializeField] public GameObject afterParameter;
    [SerializeField] public GameObject parameterArrow;

    /// <summary>
    /// Seconds the model stays parked at z=5 before it moves into place.
    /// </summary>
    [SerializeField] public float firstWait;

    //	エフェクトの出ている時間.
    [SerializeField] public float oneShotWait;

    //	テキストの展開までの時間.
    [SerializeField] public float textAppear;

    //	パラメータを表示するタイミングの時間.
    [SerializeField] public float showParameterTiming;

    //	流れてきたデータ.
    private LdbMyPlayer.MyPlayer before;
    private LdbMyPlayer.MyPlayer after;

    //	生成したGameObject.
    private IkuseiKakuseiEffectContents3D contents3d;

    /// <summary>
    /// actionFinished lets OnClick destroy the object, isTouchWaiting holds the coroutine until a
    /// tap clears it, and isFinishing tells OnDestroy to call onFinish.
    /// </summary>
    private bool actionFinished;
    private bool isTouchWaiting;
    private bool isFinishing;

    private void Awake()
    {
       // Awake runs before Start, so existing models are cleared before the contents prefab is
       // instantiated.
       ModelManager.Instance.DeleteAllModel();
    }

    private void Start()
    {
        GameObject obj = Instantiate(contents3dPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        contents3d = obj.GetComponent<IkuseiKakuseiEffectContents3D>();
        viewportAdjuster.SetCameraViewport(contents3d.camera3D);

        Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_IKUSEI_KAKUSEI_EFFECT);
        Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_STUDYABROAD_RESULT_EFFECT_BG);
        Singleton<AtlasTextureABManager>.Instance.SetTexture(AtlasTextureABManager.ID.ATLAS_STUDYABROAD_RESULT_EFFECT);
    }

    private void OnDestroy()
    {
        // contents3d is only assigned in Start, so it is still null if the object is destroyed
        // before Start ran.
        if (contents3d != null)
        {
            Destroy(contents3d.gameObject);
        }
        if (isFinishing && onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// The coroutine indexes the last element of after.studied_param, so that array must not be
    /// empty; Action may run before Start because the coroutine waits for contents3d.
    /// </summary>
    public void Action(LdbMyPlayer.MyPlayer beforeBasePlayer, LdbMyPlayer.MyPlayer afterBasePlayer)
    {
        before = beforeBasePlayer;
        after = afterBasePlayer;

        //	パラメータ表示.
        PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(before.player_id);
        // Without a master entry no tables are built, but the coroutine still runs and later
        // activates the empty containers.
        if (pma != null)
        {
            // Both flags come from the before player's entry and are applied to both tables.
            bool is_support = (pma.position == 0);
            bool is_ikusei = (pma.position == 6);

            //	画面外に追加.
            GameObject table1Obj =
                NGUITools.AddChild(beforeParameter,
                    Resources.Load("Prefabs/UI_Parts/PlayerMenu/PlayerParamTable") as GameObject);
            // The new table takes its container's layer so it renders with the same UI camera.
            NGUITools.SetLayer(table1Obj, beforeParameter.layer);
            PlayerParamTable paramTable1 = table1Obj.GetComponent<PlayerParamTable>();
            paramTable1.Init(before.player_id, before.current, before.bonus, before.studied_param, is_support, is_ikusei,
                Color.white, -1);

            //	画面外に追加.
            GameObject table2Obj =
                NGUITools.AddChild(afterParameter, (Resources.Load("Prefabs/UI_Parts/PlayerMenu/PlayerParamTable") as GameObject));
            NGUITools.SetLayer(table2Obj, afterParameter.layer);
            PlayerParamTable paramTable2 = table2Obj.GetComponent<PlayerParamTable>();
            paramTable2.Init(after.player_id, after.current, after.bonus, after.studied_param, is_support, is_ikusei, Color.white, -1);
        }

        StartCoroutine("_action");
    }

    /// <summary>
    /// 	アクション.
    /// </summary>
    private IEnumerator _action()
    {
        // The waiting popup covers model setup and is closed only after firstWait has elapsed.
        GameObject wait_popup = ui_popup_waiting.Open(new Vector3(0, 0, -30));
        //背景のspriteのalpha値を0.5にする
        UISprite[] spr_list = wait_popup.GetComponentsInChildren<UISprite>();
        foreach (UISprite temp_spr in spr_list)
        {
            // Only the first sprite named Sprite_Mask is dimmed to half alpha.
            if (temp_spr.name.Equals("Sprite_Mask"))
            {
                temp_spr.color = new Color(1, 1, 1, 0.5f);
                break;
            }
        }

        // This wait covers Action being called before Start has instantiated the contents.
        while (contents3d == null)
        {
            yield return null;
        }

        PlayerModelTextureManager pmtm = this.GetComponent<PlayerModelTextureManager>();
        // emblemを残さないように
        if (null != contents3d.basePlayerHCO)
        {
            contents3d.basePlayerHCO.SetActive(false);
        }
        
        // Exactly one of the two model objects is left active, and the EX object is used for
        // EX-model players.
        if (ModelManager.IsExModelPlayer(before.player_id))
        {
            contents3d.basePlayerEX.SetActive(true);
            contents3d.basePlayer.SetActive(false);
            contents3d.basePlayerEX.GetComponent<PlayerModelObject>().Init(before.player_id, pmtm, true);
         }
        else
        {
            contents3d.basePlayer.SetActive(true);
            contents3d.basePlayerEX.SetActive(false);
            contents3d.basePlayer.GetComponent<PlayerModelObject>().Init(before.player_id, pmtm, true);
        }

        
        PlayerModelHeadManager.Instance.Release();

        //作成したアニメーションの再生
        Animation anim = null;
        if (ModelManager.IsExModelPlayer(before.player_id))
        {
            anim = contents3d.basePlayerEX.GetComponentInChildren<Animation>();

            // Animationにクリップを追加
            AnimationClip anim_clip = MotionDataManager.Instance.GetClip("P_IDLE_XF");
            // The idle clip is added to the EX model's Animation so the Play call after the
            // branches can find it there.
            if (null != anim_clip && null != anim)
            {
                anim.AddClip(anim_clip, anim_clip.name);
            }
            
            //ループさせる。
            anim.wrapMode = WrapMode.Loop;
            // AlwaysAnimate keeps the clip playing even when the renderer is culled.
            anim.cullingType = AnimationCullingType.AlwaysAnimate;
            //Animation再生を停止して待機状態に。
            anim.Stop();

            //最初の少しだけ待つ。
            contents3d.basePlayerEX.transform.localPosition = new Vector3(0, 0, 5);
            // While the model is parked off position, the aura effect is created, sized to the
            // viewport and hidden until the flash.
            contents3d.InitOneShotAuraEffect();

            viewportAdjuster.SetParticleSystemSize(contents3d.oneShotAuraEffect);

            contents3d.oneShotAuraEffect.SetActive(false);
            // A WaitForSeconds keeps the duration it was created with, so a tap during this wait
            // does not shorten it.
            yield return new WaitForSeconds(this.firstWait);
            contents3d.basePlayerEX.transform.localPosition = Vector3.zero;
        }
        else
        {
            anim = contents3d.basePlayer.GetComponent<Animation>();
            //ループさせる。
            anim.wrapMode = WrapMode.Loop;
            //Animation再生を停止して待機状態に。
            anim.Stop();

            //最初の少しだけ待つ。
            contents3d.basePlayer.transform.localPosition = new Vector3(0, 0, 5);
            contents3d.InitOneShotAuraEffect();
        
            viewportAdjuster.SetParticleSystemSize(contents3d.oneShotAuraEffect);

            contents3d.oneShotAuraEffect.SetActive(false);
            yield return new WaitForSeconds(this.firstWait);
            contents3d.basePlayer.transform.localPosition = Vector3.zero;
        }
        
        
        // StopAll stops any other clip before the idle loop starts.
        anim.Play("P_IDLE_XF", PlayMode.StopAll);

        wait_popup.GetComponent<ui_popup_waiting>().Close();

        //ゴッド光エフェクトを有効にする
        contents3d.oneShotAuraEffect.transform.localPosition = Vector3.zero;
        contents3d.oneShotAuraEffect.SetActive(true);

        SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectFlash);

        float delta = 0.0f;
        // Because oneShotWait is read every frame, a tap that zeroes it ends this wait on the next
        // frame.
        while (delta <= this.oneShotWait)
        {
            yield return null;
            delta += Time.deltaTime;
        }

        resultText.SetActive(true);
        UISprite spr_text = resultText.GetComponentInChildren<UISprite>();
        if (spr_text != null)
        {
            LdbStudyAbroad table = LDBManager.Instance.GetTable<LdbStudyAbroad>();
            // Statuses 0, 1 and 2 each pick a sprite, and any other value keeps the sprite name
            // already set on the prefab.
            switch (table.resultStatus)
            {
                case 0:
                    spr_text.spriteName = "text_EF_seikou";
                    break;
                case 1:
                    spr_text.spriteName = "text_EF_dai-seikou";
                    break;
                case 2:
                    spr_text.spriteName = "text_EF_chou-seikou";
                    break;
            }
            spr_text.MakePixelPerfect();
        }
        // The text starts at ten times its local scale and shrinks back over textAppear seconds.
        iTween.ScaleFrom(this.resultText, iTween.Hash("time", this.textAppear, "x", 10, "y", 10, "islocal", true));

        delta = 0.0f;
        while (delta <= this.textAppear)
        {
            yield return null;
            delta += Time.deltaTime;
        }

        // Stopping the tween and forcing scale one keeps a skipped animation from leaving the text
        // enlarged.
        iTween.Stop(this.resultText);
        this.resultText.transform.localScale = Vector3.one;

        //SE
        SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDark);

        // パラメータ表示
        this.beforeParameter.SetActive(true);
        // With showParameterTiming at 0.5, the arrow appears 0.5 s after the before table and the
        // after table 1.0 s after it.
        yield return new WaitForSeconds(this.showParameterTiming);

        // パラメータ表示
        this.parameterArrow.SetActive(true);
        yield return new WaitForSeconds(this.showParameterTiming);

        // パラメータ表示
        this.afterParameter.SetActive(true);
        
        // Only the last studied entry decides whether a sub-skill was gained.
        LdbStudyAbroad.StudiedParam studied_param = this.after.studied_param[this.after.studied_param.Length - 1];
        if (studied_param.get_ability_id.Length > 0)
        {
            //サブスキル獲得ステータスの場合、表示してタッチでの終了待ちにする。
            isTouchWaiting = true;
            while (isTouchWaiting)
            {
                yield return null;
            }
            //ポップアップなどを出すには同じレイヤーに出す必要がある。このスクリプトを持っているSeqを取得する。
            SeqBase seqBase = NGUITools.FindInParents<SeqBase>(this.gameObject);
            // If no SeqBase is found, no popup opens and actionFinished stays false.
            if (seqBase != null)
            {
                // The popup is placed 10 units in front of this object's local z.
                GameObject popup = SequenceManager.Instance.OpenPopupFromSeqBase(
                    "ui_popup_get_sub_skill",
                    new Vector3(0, 0, transform.localPosition.z - 10.0f),
                    seqBase
                    );
                popup.GetComponent<ui_popup_get_sub_skill>().Init(studied_param.get_ability_id);
                popup.GetComponent<SeqPopup>().SetLayer(LayerMask.NameToLayer("UI_TOP_POPUP"));
                // The popup's button ends the effect through the same path as a final tap.
                popup.GetComponent<OneButtonPopup>().onTouchButton = OnGetSubSkillPopupFinish;
            }
        }
        else
        {
            actionFinished = true;
        }
    }

    /// <summary>
    /// Before the result is finished, a tap zeroes every timing field to shorten the remaining
    /// waits and releases the touch wait. Afterwards it marks finishing and destroys the object.
    /// </summary>
    private void OnClick()
    {
        if (actionFinished)
        {
            isFinishing = true;
            Destroy(gameObject);
        }
        else
        {
            firstWait = 0;
            oneShotWait = 0;
            textAppear = 0;
            showParameterTiming = 0;
            isTouchWaiting = false;
        }
    }

    private void OnGetSubSkillPopupFinish()
    {
        isFinishing = true;
        Destroy(gameObject);
    }
}
