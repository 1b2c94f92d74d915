/*
 * Shows the players won from a gacha, or a list handed in through default_players, one detail
 * panel at a time. Start picks the player list and the calling sequence, sets up a camera that
 * renders effects into effectTex, and shows the first panel. Each Next press slides the current
 * panel out to x -800, and the end of that tween builds the next panel, which slides in from x 800
 * with a rarity effect and sound. After the last player, PreChangeSequence shows any bonus popup
 * and the step-up notice in turn before DoChangeSequence returns to the recorded caller.
 */
using UnityEngine;

public class KakutokuSenshuShosai : SeqBase
{
    private GameObject go_detail_prefab = null;
    private GachaDetailContents detail_cont = null;

    public GameObject go_detail_root = null;

    private GameObject go_figure = null;

    public GameObject go_sns_share_button = null;

    public UILabel label_coin_get = null;

    private LdbMyPlayer.MyPlayer[] players = null;
    /// <summary>
    /// Index of the next player to build; after MakeDetail it is one past the player on screen,
    /// which ShosaiButtonClick relies on.
    /// </summary>
    private int disp_player_index = 0;

    /// <summary>
    /// Static, so it survives between instances; it is overwritten only when the previous sequence
    /// is the gacha or the stage select.
    /// </summary>
    private static string seq_name_by_called_me = string.Empty;                        // 呼び出し元のシーケンス名を記録.

    private const string GACHA_SEQ_NAME = "ui_gacha";
    private const string WT_ST_SEL_SEQ_NAME = "ui_worldtour_stage_select";
    private const string GET_PLAYER_DETAIL_SEQ_NAME = "ui_kakutoku_senshu_shosai";


    public GameObject effectCameraPrefab = null;
    public GameObject effectTex = null;

    public GameObject eff_No24 = null;        // ☆２
    public GameObject eff_No25 = null;        // ☆３
    public GameObject eff_No26 = null;        // ☆４

    public GameObject eff_No27 = null;        // ☆５以上

    private GameObject effectCamera;            // エフェクト用カメラインスタンス
    private GameObject twinkleEffect;           // キラキラ表示エフェクトインスタンス

    /// <summary>
    /// Set by DoChangeSequence so that ChangeDetail does not start a second sequence change.
    /// </summary>
    bool called_change_sequence = false;

    private GameObject go_figure_tex;


    /// <summary>
    /// Start reads this once and clears it, so a list set here applies to the next instance only.
    /// </summary>
    public static LdbMyPlayer.MyPlayer[] default_players = null;
    /// <summary>
    /// False when the list came from default_players; PreChangeSequence then skips the bonus and
    /// step-up popups.
    /// </summary>
    bool get_from_gacha = true;
    void Start()
    {
        if ( default_players == null )
        {
            LdbGacha gacha_table = LDBManager.Instance.GetTable<LdbGacha>();
            // When no list was handed in, the players come from the gacha table's latest results.
            players = gacha_table.GachaResultPlayers;
        }
        else
        {
            players = default_players;
            default_players = null;
            get_from_gacha = false;
        }

        disp_player_index = 0;

        string last_seq_name_ = SequenceManager.Instance.PrebPrefabName;
        if ( last_seq_name_.CompareTo(GACHA_SEQ_NAME) == 0 || last_seq_name_.CompareTo(WT_ST_SEL_SEQ_NAME) == 0 ) {
            seq_name_by_called_me = last_seq_name_;                         // 前のシーケンスが、ガチャまたはステージ選択なら記録.
        }

        if ( last_seq_name_.CompareTo(GACHA_SEQ_NAME) != 0 && last_seq_name_.CompareTo(WT_ST_SEL_SEQ_NAME) != 0 )
        {
            // When the previous sequence is any other one, the index starts past the end, so
            // AppearDetail skips every player and leaves at once for the caller stored earlier in
            // the static field.
            disp_player_index = players.Length;
        }

        Vector3 texSize = effectTex.transform.localScale;
        // The texture takes its pixel size from effectTex's local scale, so a scale of 512 by 512
        // gives a 512 by 512 render texture with no depth buffer.
        RenderTexture renderTexture = new RenderTexture((int)texSize.x,(int)texSize.y,0,RenderTextureFormat.ARGB32);
        renderTexture.Create();
        effectTex.GetComponent<UITexture>().mainTexture = renderTexture;

        // カメラプレハブをインスタンス化して、描画項目をレンダラーテクスチャに設定
        effectCamera = GameObject.Instantiate( effectCameraPrefab ) as GameObject;
        effectCamera.transform.localPosition = Vector3.zero;
        effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
        // Clearing to a transparent color lets only the effects show over the UI behind effectTex.
        effectCamera.GetComponent<Camera>().backgroundColor = Color.clear;
        effectCamera.GetComponent<Camera>().targetTexture = renderTexture;

        called_change_sequence = false;

        LdbReward reward_tbl = LDBManager.Instance.GetTable<LdbReward>();
        if ( null != label_coin_get ) {
            // The label names the reward at index 5 of sns_post_rewards.
            label_coin_get.text = reward_tbl.sns_post_rewards[5].present_name + "ゲット!";

            float view_width = 200.0f;
            Vector3 scale = label_coin_get.transform.localScale;
            // The label only shrinks. With scale.x 20 and relativeSize.x 15 the width is 300, val
            // is 200/300, and scale.x becomes about 13.3, so the label is 200 wide.
            if ( view_width < scale.x * label_coin_get.relativeSize.x ) {
                float val = ( view_width / (scale.x * label_coin_get.relativeSize.x) );
                scale.x = scale.x * val;

                label_coin_get.transform.localScale = scale;
            }
        }

        // Shows the first player, or leaves at once when the index already starts at the end.
        AppearDetail();

        SequenceManager.Instance.ShowHeader();
        SequenceManager.Instance.HideFooter();
    }

    void OnDestroy()
    {
        if ( effectCamera != null ) {
            RenderTexture rt = effectCamera.GetComponent<Camera>().targetTexture;
            // The texture is detached from the camera before it is released and destroyed.
            effectCamera.GetComponent<Camera>().targetTexture = null;
            if ( rt != null ) {
                rt.Release();
                Destroy ( rt );
            }
            Destroy ( effectCamera );
        }

        // きらきらエフェクトを削除
        if ( twinkleEffect != null ) {
            Destroy ( twinkleEffect );                                              // インスタンスを削除
        }

        // フィギュア・テクスチャを削除
        if ( null != go_figure_tex ) {
            ModelManager.Instance.DeleteModel(go_figure_tex);
            go_figure_tex = null;
        }
    }

    private void ChangeAnotherSequence()
    {
        PreChangeSequence();

    }

    private void OnCloseSellPlayersPopup()
    {
        PreChangeSequence();
    }

    /// <summary>
    /// イベント報酬がなければChangeSequnceに遷移します
    /// </summary>
    private void PreChangeSequence()
    {
        /// ここでイベント報酬関係をチェックする
        if (get_from_gacha)
        {
            LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
            // A non-negative type marks a bonus. The gacha bonus is checked before the panel
            // bonus, so at most one of them is shown, and the popup's button continues in
            // OnFinishOmakeGet.
            if (0 <= gacha.Gacha_omake.type)
            {
                // イベント報酬ポップアップを表示
                seq_event_prize_detail_popup.PrizeOne prize;
                prize.type = gacha.Gacha_omake.type;
                prize.param = gacha.Gacha_omake.param;
                prize.name = gacha.Gacha_omake.name;
                prize.num = gacha.Gacha_omake.num;

                GameObject pop = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_gacha_omake", new Vector3(0.0f, 0.0f, -10.0f), this);
                // Both placeholders are filled with the bonus name.
                pop.GetComponent<ui_popup_gacha_omake>().message.text = string.Format("{0}を\nプレゼント!!\n\n{1}は\nプレゼントBOXへ送られました。",gacha.Gacha_omake.name,gacha.Gacha_omake.name);
                pop.GetComponent<ui_popup_gacha_omake>().SetTitle("ガチャでプレゼント!", false, 0);
                pop.GetComponent<ui_popup_gacha_omake>().SetIcon(prize, 1);
                pop.GetComponent<OneButtonPopup>().onTouchButton = OnFinishOmakeGet;
                pop.GetComponent<ResizePopup>().SizeToFit();
            }
            else if (0 <= gacha.Panel_omake.type)
            {
                // イベント報酬ポップアップを表示
                seq_event_prize_detail_popup.PrizeOne prize;
                prize.type = gacha.Panel_omake.type;
                prize.param = gacha.Panel_omake.param;
                prize.name = gacha.Panel_omake.name;
                prize.num = gacha.Panel_omake.num;

                GameObject pop = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_gacha_omake", new Vector3(0.0f, 0.0f, -10.0f), this);
                pop.GetComponent<ui_popup_gacha_omake>().message.text = string.Format("{0}を\nプレゼント!!\n\n{1}は\nプレゼントBOXへ送られました。",gacha.Panel_omake.name,gacha.Panel_omake.name);
                pop.GetComponent<ui_popup_gacha_omake>().SetTitle("パネルシュートでゲット!", false, 0);
                pop.GetComponent<ui_popup_gacha_omake>().SetIcon(prize,1);
                pop.GetComponent<OneButtonPopup>().onTouchButton = OnFinishOmakeGet;
                pop.GetComponent<ResizePopup>().SizeToFit();
            }else if (CheckStepupGacha())
            {
                StepupInfomationPopup();
            }
            else
            {
                /// 無いならここから次のシーケンスへ移行する
                DoChangeSequence(seq_name_by_called_me);
            }
        }
        else
        {
            // A list handed in through default_players goes straight back to the caller.
            DoChangeSequence(seq_name_by_called_me);
        }
    }

    void OnFinishOmakeGet()
    {
        // After a bonus popup, the order is the same as in PreChangeSequence: the step-up notice
        // if enabled, otherwise the sequence change.
        if (CheckStepupGacha())
        {
            StepupInfomationPopup();
        }
        else
        {
            DoChangeSequence(seq_name_by_called_me);
        }
    }

    private bool CheckStepupGacha()
    {
        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        return gacha.stepup_popup_enable;
    }

    private void StepupInfomationPopup()
    {
        LdbGacha gacha = LDBManager.Instance.GetTable<LdbGacha>();
        GameObject pop = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -10.0f), this);
        pop.GetComponent<ui_popup_message>().SetTitle(gacha.stepup_popup_title, false, 0);
        pop.GetComponent<ui_popup_message>().message.text = gacha.stepup_popup_text;
        // The notice's button leads to OnFinishStepupInfomation, which changes the sequence.
        pop.GetComponent<OneButtonPopup>().onTouchButton = OnFinishStepupInfomation;
        pop.GetComponent<ResizePopup>().SizeToFit();
    }

    void OnFinishStepupInfomation()
    {
        DoChangeSequence(seq_name_by_called_me);
    }

    void DoChangeSequence(string _seq_name)
    {
        // Amazon 決済だったら審査依頼しない
        if ( !AmazonIAPBinding.isAmazonDevice() ) {
            CallNoahReview();
        }

		Singleton<Footer>.Instance.Enabled();
        ChangeSequence(_seq_name, false, true);
        // From here on ChangeDetail will not start another change.
        called_change_sequence = true;
    }

    // noah.Review() 審査依頼
    void CallNoahReview()
    {
        bool flg = false;

        // Checks every player in the list, not only those already shown; one player with a known
        // asset and rarity 4 or more is enough.
        foreach(LdbMyPlayer.MyPlayer player in players) {
            int player_id = player.player_id;
            PlayerMasterAsset player_asset = PlayerMasterManager.Instance.Get(player_id);
            if ( player_asset != null && 4 <= UI_PDP_Utils.GetPlayerRarity(player_id) ) {
                flg = true;
                break;
            }
        }

        if ( flg ) {
            LdbUser user_table = LDBManager.Instance.GetTable<LdbUser>();
            // A review is requested only when the user table does not mark one as done.
            if ( user_table.Is_review_done != true ) {
                NoahUnity.Noah.Instance.Review(null);
            }
        }
    }

    private void AppearDetail()
    {
        if ( disp_player_index < players.Length )
        {
            MakeDetail();
        }
        else
        {
            // When the stored caller is the stage select, its backFromAreaClear flag is set before
            // leaving.
            if(seq_name_by_called_me == WT_ST_SEL_SEQ_NAME) WorldtourStageSelect.backFromAreaClear = true;
            ChangeAnotherSequence();
        }
    }

    private void ChangeDetail()
    {
        if ( disp_player_index < players.Length )
        {
            // If a panel exists, it slides out and OnFinishDisAppearDetail then calls AppearDetail
            // to build the next one; without a panel the next one is built at once.
            if ( null != go_detail_prefab )
            {
                // A 0.2 second linear tween to local x -800; when it ends, iTween calls
                // OnFinishDisAppearDetail on this object.
                iTween.MoveTo(go_detail_prefab, iTween.Hash(
                    "x", -800.0f, "islocal", true,
                    "time", 0.2f, "delay", 0, "easetype", iTween.EaseType.linear,
                    "oncompletetarget", gameObject, "oncomplete", "OnFinishDisAppearDetail"
                ));
                if ( null != effectTex )
                {
                    // effectTex slides out together with the panel but has no completion callback.
                    iTween.MoveTo(effectTex, iTween.Hash(
                        "x", -800.0f, "islocal", true,
                        "time", 0.2f, "delay", 0, "easetype", iTween.EaseType.linear
                    ));
                }
            }
            else
            {
                AppearDetail();
            }
        }
        else if ( false == called_change_sequence) {
            ChangeAnotherSequence();
        }
    }

    private void MakeDetail()
    {
        // The previous panel and its figure model are removed first, so only one of each exists at
        // a time.
        if ( null != go_detail_prefab )
        {
            NGUITools.Destroy(go_detail_prefab);
            go_detail_prefab = null;
        }

        // フィギュア・テクスチャを削除
        if ( null != go_figure_tex ) {
            ModelManager.Instance.DeleteModel(go_figure_tex);
            go_figure_tex = null;
        }

        LdbUser user_table = LDBManager.Instance.GetTable<LdbUser>();

        go_detail_prefab = NGUITools.AddChild(go_detail_root, Resources.Load("Prefabs/UI_Parts/Gacha/GachaDetailContents") as GameObject);
        if ( null != go_detail_prefab )
        {
            // The panel starts 800 to the right, matching the -800 exit in ChangeDetail, and one
            // unit behind this object in z.
            go_detail_prefab.transform.localPosition = new Vector3(800.0f, -66.0f, transform.localPosition.z + 1);
            detail_cont = go_detail_prefab.GetComponent<GachaDetailContents>();
            if ( null != detail_cont )
            {
                // The panel's detail button opens the player popup through ShosaiButtonClick.
                detail_cont.onTouchDetailButton = ShosaiButtonClick;
                detail_cont.Init(players[disp_player_index]);
            }

            go_figure = NGUITools.AddChild(go_detail_prefab, Resources.Load("Prefabs/UI_Parts/Gacha/Figure") as GameObject);
            if ( null != go_figure )
            {
                go_figure.transform.localPosition = new Vector3(0.0f, -128.0f, 0.1f);

                UI_PDP_FigureController fc = go_figure.GetComponent<UI_PDP_FigureController>();
                if ( null != fc )
                {
                    bool isGoalie = false;
                    PlayerMasterAsset pma = PlayerMasterManager.Instance.Get(players[disp_player_index].player_id);
                    if (pma != null)
                        isGoalie = (0 == pma.position);

                    // The returned object is kept so that MakeDetail and OnDestroy can delete it
                    // through ModelManager.
                    go_figure_tex = fc.InitFromPlayerMasterId(players[disp_player_index].player_id, UI_PDP_FigureController.E_KIND.PLAYER_FIGURE_WITH_BASE, user_table.Uniform, PlayerModelTextureConfigManager.E_HOME_OR_AWAY.HOME, new Vector3(300, 300, 1), isGoalie, false, -2.0f);
                    PlayerModelHeadManager.Instance.Release();                      // 解放を要請


                    // 前のキラキラエフェクトを削除
                    if ( twinkleEffect != null ) {
                        // Each new panel replaces the previous sparkle effect, so at most one
                        // effect exists.
                        GameObject.Destroy( twinkleEffect );
                    }
                    GameObject prefab = null;

                    // キラキラ表示のプレハブを取得
                    PlayerMasterAsset asset = PlayerMasterManager.Instance.Get(players[disp_player_index].player_id);
                    if (asset != null){
                        int rarity = UI_PDP_Utils.GetPlayerRarity(players[disp_player_index].player_id);
                        // Rarity picks the effect and sound. Rarity 1 plays a sound with no
                        // effect, rarities 2 to 4 each have their own prefab, rarities 5 to 10
                        // share eff_No27, and any other value gets neither.
                        switch (rarity)
                        {
                            case 1:
                                // ☆１
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar1);
                                break;
                            case 2:
                                prefab = eff_No24;			// ☆２
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar1);
                                break;
                            case 3:
                                prefab = eff_No25;			// ☆３
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar3);
                                break;
                            case 4:
                                prefab = eff_No26;			// ☆４
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar3);
                                break;
                            case 5:
                                prefab = eff_No27;			// ☆５
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar5);
                                break;
                            case 6:
                                prefab = eff_No27;			// ☆６
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar5);
                                break;
                            case 7:
                                prefab = eff_No27;			// ☆７
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar5);
                                break;
                            case 8:
                                prefab = eff_No27;			// ☆８
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar5);
                                break;
                            case 9:
                                prefab = eff_No27;			// ☆９
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar5);
                                break;
                            case 10:
                                prefab = eff_No27;			// ☆１０
                                SoundManager.Instance.PlaySE(SoundManager.SeId.GachaEffectStar5);
                                break;
                            default:break;
                        }
                    }

                    // プレハブから表示インスタンスを生成して登録
                    if ( prefab != null ) {
                        // No parent is given, so the effect sits at the scene root, 6 units along
                        // z.
                        twinkleEffect = GameObject.Instantiate(prefab) as GameObject;
                        twinkleEffect.transform.localPosition = new Vector3(0.0f, 0.0f, 6.0f);
                    }
                }
            }
        }

        // Slides the new panel from x 800 to 0 in 0.2 seconds; OnFinishAppearDetail does nothing
        // when it ends.
        iTween.MoveTo( go_detail_prefab, iTween.Hash(
            "x", 0.0f, "islocal", true,
            "time", 0.2f, "delay", 0, "easetype", iTween.EaseType.linear,
            "oncompletetarget", gameObject, "oncomplete", "OnFinishAppearDetail" 
        ));

        if ( null != effectTex )
        {
            Vector3 effectTexPos = effectTex.transform.localPosition;
            // effectTex is shifted by the same 800 that the panel starts at, then tweened back to
            // 0 alongside it.
            effectTexPos.x = effectTexPos.x + 800.0f;
            effectTex.transform.localPosition = effectTexPos;
            iTween.MoveTo(effectTex, iTween.Hash(
                "x", 0.0f, "islocal", true,
                "time", 0.2f, "delay", 0, "easetype", iTween.EaseType.linear
                ));
        }

        // Incremented last, so the index now points past the player just shown.
        disp_player_index++;
    }

    private void OnFinishAppearDetail()
    {
    }

    private void OnFinishDisAppearDetail()
    {
        // Called by iTween when a panel finishes sliding out; it builds the next panel or leaves.
        AppearDetail();
    }

    private void ShosaiButtonClick()
    {
        // Taps are ignored while a sequence change is in progress; ShareButtonClick and
        // NextButtonClick use the same guard.
        if ( SequenceManager.Instance.IsChanging() ) {
            return;
        }

        GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_player_detail", new Vector3(0.0f, 0.0f, 0.0f), this);
        if ( null != go )
        {
            seq_player_detail_popup spdp = go.GetComponent<seq_player_detail_popup>();
            if ( null != spdp )
            {
                // disp_player_index - 1 is the player on screen; the bounds check covers an index
                // of 0, before any panel is built.
                if ( 0 <= disp_player_index - 1 && disp_player_index - 1 < players.Length )
                {
                    spdp.Init(players[disp_player_index - 1], UI_PDP_ButtonsController.MODE.ONE_BUTTON, -10.0f, null);
                }
            }
        }
    }

    private void ShareButtonClick()
    {
        if ( SequenceManager.Instance.IsChanging() ) {
            return;
        }

        GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_sns_share", new Vector3(0.0f, 0.0f, -10.0f), this);
        if ( null != go )
        {
            int player_id = -1;
            if ( null != detail_cont ) {
                // The id comes from the icon on the current detail panel.
                player_id = (int)detail_cont.playerIcon.player_id;
            }

            // The popup opens before this check; with no detail panel or a non-positive id it
            // stays open without Init.
            if ( 0 < player_id ) {
                go.GetComponent<ui_popup_sns_share>().Init(player_id, OnFinishSnsShare, OnCancelSnsShare);
            }
        }
    }

    private void OnFinishSnsShare()
    {
        if ( null != go_sns_share_button ) {
            UIButton[] buttons = go_sns_share_button.GetComponents<UIButton>();
            for ( int i = 0; i < buttons.Length; i++ ) {
                // Every UIButton on the share button except the last gets UpdateColor(false,
                // false), and the last one is disabled.
                if ( i != buttons.Length - 1 ) {
                    buttons[i].UpdateColor(false, false);
                }
                else {
                    buttons[i].isEnabled = false;
                }
            }
        }
    }

    private void OnCancelSnsShare()
    {

    }

    private void NextButtonClick()
    {
        if ( SequenceManager.Instance.IsChanging() ) {
            return;
        }

        // Slides the current panel out, or leaves when no players remain.
        ChangeDetail();
    }
}
