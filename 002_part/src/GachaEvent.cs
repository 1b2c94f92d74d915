/*
 * Drives the rival-point event gacha button. LoadResources starts downloading the gacha's extra
 * banner, and IsLoadedResources polls until that download is ready. Init reads the player's point
 * balance and the cost of one draw, places the banner and labels the button. A click works out how
 * many draws the balance pays for and opens either a confirm dialog or a not-enough-points dialog;
 * confirming starts the draw through DoGachaFree. On success OnGachaFinishFree plays the result
 * effect, and when the effect ends the screen moves to the acquired-player detail sequence, with
 * possessionRp, requiredRpFor1Gacha and gacha_count carrying state across these steps.
 */
using System;
using UnityEngine;

public class GachaEvent : MonoBehaviour
{
    public GameObject buttonGachaFreeMulti;
    public GachaDialogPanel gachaDialogPanel;
    public GameObject centerAnchor;
    public GachaSetDispNum freeM_FP_disp_num;
    public GachaSetDispNum freeM_count_disp_num;
    public EventRankDisplayNumber dn_break_count;
    public UI_ERBT_GachaPointController ctrl_break_count;
    public GachaTop root_seq_base;
    public GachaPlayerManager prize_players_man;
    public GameObject go_base_banner;

    private int possessionRp;				        // 所持ポイント
    private LdbGacha.Gacha gacha_data;              // 関連のガチャのデータ
    /// <summary>
    /// Default per-draw cost; Init sets it back to 200 and then overrides it from the gacha's fee
    /// settings when either fee slot uses this point type.
    /// </summary>
    private int requiredRpFor1Gacha = 200;			// 1ガチャに必要なポイント
    private GameObject gachaEffect;                 // ガチャ直後に出るエフェクト
    private bool enable_gacha_button = true;        // ガチャボタンのクリックを有効にするかどうか
    /// <summary>
    /// Set by OnGachaEventClick when the dialog opens and read again by OnClickButtonGachaRpDialog
    /// on confirm, so the count shown in the dialog is the count that is drawn.
    /// </summary>
    private int gacha_count;                        // ガチャを回す回数

    /// <summary>
    /// A negative id means there is no extra banner; LoadResources, IsLoadedResources and Init all
    /// skip banner work in that case.
    /// </summary>
    private int add_banner_id = -1;

    public void LoadResources()
    {
        LdbGacha ldb = LDBManager.Instance.GetTable<LdbGacha>();
        this.gacha_data = ldb.GetGachaById( System.Convert.ToInt32( LdbGacha.GachaId.EventRaid ) );

        // Kept in a field so IsLoadedResources and Init check and place the same banner that is
        // requested here.
        add_banner_id = this.gacha_data.banner_id_a;

        if (0 <= this.add_banner_id)
        {
            BannerManager.Instance.StartDownload(new int[] { add_banner_id });
        }
    }

    public bool IsLoadedResources()
    {
        if( 0 <= this.add_banner_id )
        {
            // Reports not ready while any banner download is still running, even if this banner's
            // own data has already arrived.
            if (BannerManager.Instance.isLoading() || !BannerManager.Instance.isReadyData(this.add_banner_id))
            {
                return false;
            }
        }

        return true;
    }

    public void Init()
    {
        LdbGacha ldb = LDBManager.Instance.GetTable<LdbGacha>();
        this.gacha_data = ldb.GetGachaById( System.Convert.ToInt32( LdbGacha.GachaId.EventRaid ) );

        // 自分の所持ポイント
        LdbUser user = LDBManager.Instance.GetTable<LdbUser>();
        this.possessionRp = user.RaidGachaPoint;

        // Reset before the fee checks so a repeated Init does not keep a cost left over from an
        // earlier call.
        this.requiredRpFor1Gacha = 200;
		
		if(this.gacha_data.fee_type_2 == LdbGacha.GachaType.EventRaid)
		{
			this.requiredRpFor1Gacha = this.gacha_data.fee_param_2;
		}
		
		// Checked after the second fee slot, so when both slots use the event point type the
		// primary fee_param is the one that sticks.
		if(this.gacha_data.fee_type == LdbGacha.GachaType.EventRaid)
		{
			this.requiredRpFor1Gacha = this.gacha_data.fee_param;
		}

        if (null != this.go_base_banner && 0 <= add_banner_id)
        {

            this.go_base_banner.SetActive(true);

            // The sprite is created at the origin and moved here only after its pivot is set to
            // Top, so the banner hangs down from a point 320 units along x.
            Vector3 pos = new Vector3(320.0f, 0.0f, 0.0f);
            GameObject go_banner_sprite = BannerManager.Instance.CreateBannerSprite(
                add_banner_id, go_base_banner, Vector3.zero, Vector3.zero, null);

            if (null != go_banner_sprite)
            {
                UISprite sp = go_banner_sprite.GetComponent<UISprite>();
                if (null != sp)
                {
                    sp.pivot = UIWidget.Pivot.Top;
                }
                go_banner_sprite.transform.localPosition = pos;
            }
        }

        if (null != this.dn_break_count)
        {
            this.dn_break_count.SetNum(this.possessionRp, false);
        }

        // Must run after possessionRp and requiredRpFor1Gacha are set above, because the button
        // labels are derived from them.
        this.EnableGachaEffectiveButton();

        // Adds a collider sized to this object's widgets so it can receive touches; the centre's z
        // is zeroed to keep it in the widget plane.
        BoxCollider bc = NGUITools.AddWidgetCollider(gameObject);
        Vector3 center = bc.center;
        center.z = 0.0f;
        bc.center = center;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// ガチャボタン割引設定
    /// </summary>
    void EnableGachaEffectiveButton()
    {
        // Count shown on the button is the balance divided by the cost, clamped to 1..10. For
        // example 1250 RP at 200 gives 6 and shows 1200 RP; 150 RP gives 0, which is shown as 1 so
        // the button still names the cost of one draw.
        int temp_count = this.possessionRp / this.requiredRpFor1Gacha;
        temp_count = 10 >= temp_count ? temp_count : 10;
        temp_count = temp_count != 0 ? temp_count : 1;

        GachaAddUIButton gachaAddUIButton = this.buttonGachaFreeMulti.GetComponent<GachaAddUIButton>();

        // ガチャテキストをセット
        if (null != this.freeM_FP_disp_num)
        {
            this.freeM_FP_disp_num.SetNumber(this.requiredRpFor1Gacha * temp_count, null);
            this.freeM_FP_disp_num.Centering();
            if (null != gachaAddUIButton)
            {
                gachaAddUIButton.Add(this.freeM_FP_disp_num.GetNumSprites());
            }
        }
        if (null != this.freeM_count_disp_num)
        {
            this.freeM_count_disp_num.SetNumber(temp_count, null);
            // The multi-draw suffix sprite is swapped in only when more than one draw is shown;
            // for a single draw the existing suffix stays.
            if (1 < temp_count)
            {
                this.freeM_count_disp_num.ChangePostSprite("btn_text_rp_ren-gacha-ru");
            }
            this.freeM_count_disp_num.Centering();
            if (null != gachaAddUIButton)
            {
                gachaAddUIButton.Add(this.freeM_count_disp_num.GetNumSprites());
            }
        }
    }

    /// <summary>
    /// ガチャボタンを押したとき
    /// </summary>
    private void OnGachaEventClick()
    {
        // Clicks are ignored while a draw is in progress; DoGachaFree clears this flag, and
        // OnGachaFinishFree sets it back only on an error result.
        if (!this.enable_gacha_button) return;

        // Unlike the button label, this count is not raised to 1: a balance below one draw's cost
        // gives 0 and falls through to the not-enough-points dialog.
        this.gacha_count = this.possessionRp / this.requiredRpFor1Gacha;

        if (1 == this.gacha_count)
        {
            // 1回ガチャを選択したとき
            if (this.gachaDialogPanel)
            {
                // Back navigation is blanked while the dialog is open; each dialog handler sets it
                // again when a button is pressed.
                if (null != this.root_seq_base) this.root_seq_base.SetBackSequence(string.Empty);
                this.gachaDialogPanel.Show(1, new GachaDialogBox.OnClickButton(this.OnClickButtonGachaRpDialog));
                this.gachaDialogPanel.SetCaptionText(1, "ライバルガチャ");
                // The player-limit warning is appended when IsPlayerOver reports that adding this
                // many players goes over the limit.
                this.gachaDialogPanel.SetContentsText(1, string.Format(
                    "ライバルガチャポイントで1回ガチャ\n1回分 {0} RP\n所持数：{1} RP\nライバルガチャを回しますか？" + (this.IsPlayerOver(this.gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
                    this.requiredRpFor1Gacha,
                    this.possessionRp));
            }
        }
        else if (2 <= this.gacha_count)
        {
            // 複数ガチャを選択したとき
            if (10 < this.gacha_count) {
                // Clamped to ten so the dialog and the draw request match the button label; for
                // example 3000 RP at 200 would give 15, but only 10 draws for 2000 RP are offered.
                this.gacha_count = 10;
            }

            if (this.gachaDialogPanel) {
                if (null != this.root_seq_base) this.root_seq_base.SetBackSequence(string.Empty);
                this.gachaDialogPanel.Show(1, new GachaDialogBox.OnClickButton(this.OnClickButtonGachaRpDialog));
                this.gachaDialogPanel.SetCaptionText(1, string.Format("ライバル{0}連ガチャ",this.gacha_count));
                this.gachaDialogPanel.SetContentsText(1, string.Format(
                    "ライバルガチャポイントで{0}連ガチャ\n{1}回分 {2} RP\n所持数：{3} RP\nライバルガチャを回しますか？" + (this.IsPlayerOver(this.gacha_count) ? "\n\n" + GachaTop.PLAYER_OVER_WARNING : string.Empty),
                    this.gacha_count,
                    this.gacha_count,
                    this.gacha_count * this.requiredRpFor1Gacha,
                    this.possessionRp));
            }
        }
        else
        {
            // あと1回引ける要素がなくて、ガチャボタンを押したとき
            if (this.gachaDialogPanel)
            {
                if (null != this.root_seq_base) this.root_seq_base.SetBackSequence(string.Empty);
                LdbEvent ldbEvent = LDBManager.Instance.GetTable<LdbEvent>();
                // Two dialog layouts are used depending on whether the raid event is active and
                // not yet finished; the cost text shown is the same in both.
                if (ldbEvent.IsActiveEvent(LdbEvent.Event_Type.Raid, false) && !ldbEvent.IsEventFinished(LdbEvent.Event_Type.Raid))
                {
                    this.gachaDialogPanel.Show(6, new GachaDialogBox.OnClickButton(this.OnClickButtonGachaNotEnoughRpDialog));
                    this.gachaDialogPanel.SetContentsText(6, string.Format("ライバルガチャポイントが\n{0}必要です。", this.requiredRpFor1Gacha));
                }
                else
                {
                    this.gachaDialogPanel.Show(7, new GachaDialogBox.OnClickButton(this.OnClickButtonGachaNotEnoughRpDialog));
                    this.gachaDialogPanel.SetContentsText(7, string.Format("ライバルガチャポイントが\n{0}必要です。", this.requiredRpFor1Gacha));
                }
            }
        }
    }

    private bool IsPlayerOver(int _increase_player_count)
    {
        // Adds the number of players about to be gained to the value CheckPlayerMaxOver returns;
        // any positive sum counts as over the limit.
        int player_over_num = LDBManager.Instance.GetTable<LdbUser>().CheckPlayerMaxOver() + _increase_player_count;
        return 0 < player_over_num;
    }

    /// <summary>
    /// ガチャガチャボックスボタン
    /// </summary>
    /// <param name="buttonId">ボタンID</param>
    private void OnClickButtonGachaRpDialog(int buttonId)
    {
        // 0 -> 続ける 1 -> やめる
        if (0 == buttonId) {
            LdbGacha ldb = LDBManager.Instance.GetTable<LdbGacha>();
            // The gacha's open state is checked again at confirm time, because the dialog can stay
            // open while the gacha closes.
            if( ldb.IsOpen( LdbGacha.GachaId.EventRaid ) )
            {
                if (null != this.root_seq_base) this.root_seq_base.SetBackSequence(string.Empty);
                if (null != this.root_seq_base) this.root_seq_base.do_refresh_because_discount_change = false;

                // Uses the gacha_count stored when the dialog was opened, already clamped to ten.
                this.DoGachaFree( this.gacha_count );
            }
            else {
                // rpガチャが終了していたらだめよ
                if (null != this.root_seq_base) this.root_seq_base.SetBackSequence(string.Empty);
                // When this popup is closed, OnCloseErrorPopup forces the gacha sequence to load
                // again.
                GameObject go = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_message", new Vector3(0.0f, 0.0f, -20.0f), this.root_seq_base);
                ui_popup_message class_ppup = go.GetComponent<ui_popup_message>();
                class_ppup.message.text = "このガチャは既に終了しています。";
                go.GetComponent<OneButtonPopup>().onTouchButton = this.OnCloseErrorPopup;
                go.GetComponent<ResizePopup>().SizeToFit();
            }
        }
        else
        {
            // ガチャトップシーケンスへ遷移
            if (null != this.root_seq_base) this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);
        }

        // The dialog is dismissed for either button, after the draw has been started or the back
        // sequence has been restored.
        this.gachaDialogPanel.Dismiss();
    }

    private void OnCloseErrorPopup()
    {
        if( null != this.root_seq_base ) this.root_seq_base.ForceChangeSequence("ui_gacha");
    }

    /// <summary>
    /// ガチャガチャボックスボタン (1 or 2 回分足りないとき)
    /// </summary>
    /// <param name="buttonId">ボタンID</param>
    private void OnClickButtonGachaNotEnoughRpDialog(int buttonId)
    {
        // ガチャトップシーケンスへ遷移
        if (null != this.root_seq_base) this.root_seq_base.SetBackSequence(GachaTop.DEFAULT_BACK_SEQ);

        // バトルへ
        if (2 == buttonId && null != this.root_seq_base)
        {
            this.root_seq_base.ChangeSequence("ui_event_raid_boss_top_pre", false, true);
        }

        this.gachaDialogPanel.Dismiss();
    }

    /// <summary>
    /// ガチャ実行
    /// </summary>
    /// <param name="_count">回数</param>
    private void DoGachaFree(int _count)
    {
        // Cleared before the request so repeated clicks cannot start a second draw while this one
        // is pending.
        this.enable_gacha_button = false;

        if (null != this.root_seq_base) this.root_seq_base.SetColliderMask(true);
        // ガチャを回す
        int gachaId = this.gacha_data.gacha_id;
        int gachaDevideNo = 0;

        LdbGacha ldb = LDBManager.Instance.GetTable<LdbGacha>();
        // Assigned before StartGacha so the result comes back to this component; plain assignment
        // replaces any handler set earlier on the shared table.
        ldb.onGachaFinish = this.OnGachaFinishFree;
        ldb.StartGacha(gachaId, _count, gachaDevideNo, false);
    }

    /// <summary>
    /// ガチャ処理終了時
    /// </summary>
    /// <param name="_is_error">エラー発生フラグ</param>
    private void OnGachaFinishFree(bool _is_error)
    {
        if (!_is_error)
        {
            // ボタン割引設定
            this.EnableGachaEffectiveButton();

            // フッターにていれしたRP分反映
            Singleton<Footer>.Instance.Refresh();

            // 恒陣のところ、並び順が変わったので、すべてを取得しなおす
            LDBManager.Instance.GetTable<LdbPresent>().GetNetworkPresentList();


            // 結果を表示
            this.ShowGachaEffect();
        }
        else {
            // On error the gacha and team data are refreshed, and the button and input mask are
            // released so the player can try again.
            LdbGacha ldb = LDBManager.Instance.GetTable<LdbGacha>();
            ldb.RenewalGbAndTeamInfo();
            this.enable_gacha_button = true;
            if (null != this.root_seq_base) this.root_seq_base.SetColliderMask(false);
        }

    }

    /// <summary>
    /// エラーポップアップを閉じたとき、ガチャボタンを再度有効にする
    /// </summary>
    private void OnCloseErrorPopup_01()
    {
        this.enable_gacha_button = true;
        if (null != this.root_seq_base) this.root_seq_base.SetColliderMask(false);
    }

    /// <summary>
    /// ガチャエフェクト
    /// </summary>
    private void ShowGachaEffect() {
        // The effect object is built once under centerAnchor, pushed to z -10 and given unit
        // scale, then reused on later draws.
        if (this.gachaEffect == null) {
            this.gachaEffect = NGUITools.AddChild(this.centerAnchor, Resources.Load("Prefabs/UI_Parts/Gacha/GachaEffect") as GameObject);
            this.gachaEffect.SetActive(true);
            Vector3 pos = this.gachaEffect.transform.localPosition;
            pos.z = -10.0f;
            this.gachaEffect.transform.localPosition = pos;
            Vector3 temp_scale = this.gachaEffect.transform.localScale;
            temp_scale.x = temp_scale.y = temp_scale.z = 1.0f;
            this.gachaEffect.transform.localScale = temp_scale;
        }

        this.gachaEffect.SetActive(true);

        //エフェクト完了イベントの登録
        this.gachaEffect.GetComponent<GachaEffect>().onGachaEffectFinished += this.OnGachaEffectFinish;
        this.gachaEffect.GetComponent<GachaEffect>().Init(false);

        // The gacha top's content panels are hidden so only the effect is on screen while it
        // plays.
        if (null != this.root_seq_base && null != this.root_seq_base.go_content_panels) {
			foreach(var obj in this.root_seq_base.go_content_panels) {
				obj.SetActive(false);
			}
        }
    }

    /// <summary>
    /// ガチャエフェクト完了イベントハンドラ
    /// </summary>
    private void OnGachaEffectFinish() {
        // The effect is hidden rather than destroyed so ShowGachaEffect can reuse it on the next
        // draw.
        this.gachaEffect.SetActive(false);

        // ガチャ情報再取得
        LdbGacha ldb = LDBManager.Instance.GetTable<LdbGacha>();
        // Gacha info is fetched again before moving to the acquired-player detail sequence, so the
        // gacha state is refreshed after the draw.
        ldb.NetworkGachaInfo();

        // 獲得選手詳細ページへ遷移
        if (null != this.root_seq_base) this.root_seq_base.ChangeSequence("ui_kakutoku_senshu_shosai", false, true);
    }
}
