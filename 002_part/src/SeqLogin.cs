/*
 * Runs the app's startup and login sequence as Unity coroutines and reports progress through
 * public flags, the two status enums and boot_progress, which other code polls. BootFirst
 * identifies the user, either as a stored user who gets a token or as a new or pre-entered one.
 * Boot downloads sound and asset bundles, handles invite, jizen and campaign scheme codes, and
 * picks the title-screen status. DownloadInTitle loads master-data asset bundles in a fixed order.
 * Login signs in and may start DownloadInTitle and the post-login fetch chain, which
 * AfterFirstTeamEdit can also start. is_new_entry is written only by _bootFirst, so _boot and
 * _login read whatever it left, or false if it never ran.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>ログインシーケンス.</summary>
public class SeqLogin : MonoBehaviour
{
	/// <summary>
	/// Title and login state. _boot sets TITLE, TITLE_FIRST or TITLE_SERVICE_TERMINATION, and
	/// _login sets FAIL or LOGIN.
	/// </summary>
	public enum LoginStatus
	{
		NO,
		TITLE,
		TITLE_FIRST,
		ENTRY,
		LOGIN,
		FAIL,
		TITLE_SERVICE_TERMINATION,
		/// <summary>
		/// BEFORE has the same value as NO, so a check against either one matches the other.
		/// </summary>
		BEFORE = NO,	// Boot の結果待ち
	}

	/// <summary>
	/// Outcome of the custom-scheme code, written only in _login. Each kind has a success value, an
	/// _ERR value when the atom result is not OK, and a _DUPLICATION value when the server reports
	/// the code as already used.
	/// </summary>
	public enum SchemeStatus
	{
		NO,
		INVITE,
		INVITE_ERR,
		INVITE_DUPLICATION,
		CAMPAIGN,
		CAMPAIGN_ERR,
		CAMPAIGN_DUPLICATION,
		JIZEN,
		JIZEN_ERR,
		JIZEN_DUPLICATION,
		/// <summary>
		/// NONE shares NO's value.
		/// </summary>
		NONE = NO,
	}

    /// <summary>ログインステータス.</summary>
    public LoginStatus login_status = LoginStatus.NO;
	/// <summary>スキームステータス.</summary>
	public SchemeStatus scheme_status = SchemeStatus.NO;

    /// <summary>インフォメーション終了フラグ.</summary>
    public bool is_finish_information = false;
    /// <summary>リーグ終了フラグ.</summary>
    public bool is_finish_league = false;
    /// <summary>レンタル選手終了フラグ.</summary>
    public bool is_finish_rental_player = false;
    /// <summary>マイページ終了フラグ.</summary>
    public bool is_finish_mypage = false;
    /// <summary>ログイン終了フラグ.</summary>
    public bool is_finish_login = false;
    /// <summary>アプリスタート終了フラグ.</summary>
    public bool is_finish_applstart = false;
    /// <summary>デッキ終了フラグ.</summary>
    public bool is_finish_deck = false;
    /// <summary>ショップ終了フラグ.</summary>
    public bool is_finish_shop = false;
    /// <summary>ログイン後終了フラグ.</summary>
    public bool is_finish_after_login = false;
    /// <summary>代表終了フラグ.</summary>
    public bool is_finish_represent = false;
    /// <summary>大会終了フラグ.</summary>
    public bool is_finish_competition = false;
    /// <summary>プレミアム会員情報終了フラグ</summary>
    public bool is_finish_premium_membership_info = false;
    /// <summary>タイムアタック終了フラグ.</summary>
	public bool is_finish_time_atack = false;
    /// <summary>ゴールラッシュ終了フラグ.</summary>
	public bool is_finish_goal_rush = false;
    /// <summary>ブートの進捗.</summary>
    public float boot_progress = 0f;

    /// <summary>新規エントリ.</summary>
    private bool is_new_entry = false;

    /// <summary>初回ブート終了フラグ.</summary>
    public bool is_finish_boot_first = false;

    /// <summary>タイトル画面で使用する処理の終了フラグ.</summary>
    public bool is_finish_in_title = false;
    /// <summary>タイトル画面で使用する処理の一部終了フラグ.</summary>
    public bool is_finish_in_title_pm = false;
    /// <summary>タイトル画面で使用する処理の一部終了フラグ.</summary>
    private bool is_finish_in_title_skill_master = false;

	/// <summary>アプリ生成時.</summary>
	private void Awake()
	{
	}

	/// <summary>更新.</summary>
	private void Update()
	{
	}

    /// <summary>
    /// Builds a new list on each call by appending URLs from five sources in this fixed order.
    /// Duplicates across sources are kept.
    /// </summary>
    public List<string> GetUrlsThatNeedToBeDownloadedOnBoot()
    {
        List<string> urls = new List<string>();
        urls.AddRange(SoundManager.Instance.GetSEUrlsThatNeedToBeDownloaded());
        urls.AddRange(SoundManager.Instance.GetTitleBGMUrlsThatNeedToBeDownloaded());
        urls.AddRange(Singleton<TutorialAtlasManager>.Instance.GetUrlsThatNeedToBeDownloaded());
        urls.AddRange(Singleton<AtlasTextureABManager>.Instance.GetUrlsThatNeedToBeDownloaded());
        urls.AddRange(MotionABManager.Instance.GetUrlsThatNeedToBeDownloaded());
        return urls;
    }

    /// <summary>ログイン初回ブート.</summary>
    public void BootFirst()
    {
        // Puts both status enums back to NO and clears the post-login progress flags before the
        // coroutine starts, so pollers do not see values from a previous run.
        login_status = LoginStatus.NO;
        scheme_status = SchemeStatus.NO;

        is_finish_information = false;
        is_finish_league = false;
        is_finish_rental_player = false;
        is_finish_mypage = false;
        is_finish_deck = false;
        is_finish_shop = false;
        is_finish_after_login = false;
        is_finish_represent = false;
        is_finish_competition = false;
        is_finish_boot_first = false;
        boot_progress = 0f;

        // The coroutine runs on this MonoBehaviour, so it stops if the component is destroyed or
        // its GameObject is deactivated.
        StartCoroutine(_bootFirst());
    }

    /// <summary>ログイン初回ブートコルーチン.</summary>
    private IEnumerator _bootFirst()
    {

        // Polls once per frame until the NetworkManager singleton exists.
        NetworkManager nm = NetworkManager.Instance;
        while (nm == null)
        {
            nm = NetworkManager.Instance;
            yield return null;
        }

        // Waits for the network layer to report ready before any command is sent.
        while (nm.ready_flag == false)
        {
            yield return null;
        }

        yield return null;

        AtomManager atom = AtomManager.Instance;
        PlaybitManager playbit = PlaybitManager.Instance;
        // Both managers must check the custom scheme before atom.custom_scheme is read below.
        playbit.CheckCustomScheme(true);
        atom.CheckCustomScheme(true);
        // Conversion and session events are sent only on non-Amazon devices.
        if (AmazonIAPBinding.isAmazonDevice () == false) {
            string custom_uri_scheme = AtomManager.SCHEME_NAME + "://";
            // If no custom scheme was captured, the default SCHEME_NAME followed by "://" is used.
            if (atom.custom_scheme != string.Empty) {
                custom_uri_scheme = atom.custom_scheme + "://";
            }

            FoxPlugin.sendConversion(custom_uri_scheme);
            FoxPlugin.sendStartSession();
        }

        NwCmdBoot boot = nm.GetCmd<NwCmdBoot>();
        boot.ExecCmd();
        while (boot.IsFinished() == false)
        {
            yield return null;
        }

        // The termination check must finish before nm.is_service_termination is read, both here
        // and in _boot.
        NwCmdServiceterminationCheck service_termination_check_cmd = nm.GetCmd<NwCmdServiceterminationCheck>();
        service_termination_check_cmd.ExecCmd();
        while (service_termination_check_cmd.IsFinished() == false)
        {
            yield return null;
        }

        if (!nm.is_service_termination)
        {
            // Collaboration info is fetched only while the service is still running.
            NwCmdCollaboInfo collabo_info_cmd = nm.GetCmd<NwCmdCollaboInfo>();
            collabo_info_cmd.ExecCmd();
            while (collabo_info_cmd.IsFinished() == false)
            {
                yield return null;
            }
        }
        LdbKeyValue keyvalue = LDBManager.Instance.GetTable<LdbKeyValue>();
        keyvalue.AppBoot();

        LDBManager ldb = LDBManager.Instance;
        LdbLogin login = ldb.GetTable<LdbLogin>();
        // Loads the stored login row. An id of 0 or -1 means no user is saved on the device, so
        // the local database is deleted and the login row reset.
        login.Select();
        // インストール済みフラグ (端末にUserIdが保存されていない)
        if (login.User_id == 0 || login.User_id == -1)
        {
            ldb.deleteDatabase();
			login.Reset();
        }

        // is_new_entry starts out true and is cleared once the user turns out to be known, either
        // from local data or from the server.
        is_new_entry = true;
        if (login.User_id != -1)
        {
            // Existing user: the stored id goes to the network layer before the token command,
            // which is sent afterwards.
            nm.user_id = login.User_id;

            // 既存ユーザー.
            NwCmdToken token_cmd = nm.GetCmd<NwCmdToken>();
            token_cmd.ExecCmd();
            while (token_cmd.IsFinished() == false)
            {
                yield return null;
            }

            is_new_entry = false;

        }
        else
        {
            // 新規ユーザー
            NwCmdPreEntry pre_entry_cmd = nm.GetCmd<NwCmdPreEntry>();
            pre_entry_cmd.ExecCmd();
            while (pre_entry_cmd.IsFinished() == false)
            {
                yield return null;
            }
            
            // A pre-entry that finds the user already on the server is treated as an existing
            // user. The title status then becomes TITLE instead of TITLE_FIRST.
            if (pre_entry_cmd.is_exist_user == true)
            {
                is_new_entry = false;
            }
        }

        // Option and user tables boot only after the user's identity is settled.
        LdbOption lo = LDBManager.Instance.GetTable<LdbOption>();
        lo.AppBoot();

        LdbUser lu = LDBManager.Instance.GetTable<LdbUser>();
        lu.AppBoot();

        // Polled by the caller. It is not set on any earlier path, because every wait in this
        // coroutine either loops or continues.
        is_finish_boot_first = true;

		yield break;
    }

    /// <summary>ログイン前ブート.</summary>
    public void Boot()
    {
        StartCoroutine(_boot());
    }

    /// <summary>ログイン前ブートコルーチン.</summary>
    private IEnumerator _boot()
    {

        // Same readiness wait as in _bootFirst.
        NetworkManager nm = NetworkManager.Instance;
        while (nm == null)
        {
            nm = NetworkManager.Instance;
            yield return null;
        }

        while (nm.ready_flag == false)
        {
            yield return null;
        }

        yield return null;

        // boot_progress moves through fixed milestones: 0.3 at start, 0.7 after the sound effects,
        // 0.8 after the title BGM, and 1 at the end. It is not measured from bytes downloaded.
        boot_progress = 0.3f;

        // メンテナンスなしを想定(メンテナンス中ならば、EncryptParseでクエストリ送信して終了)
        AtomManager atom = AtomManager.Instance;

        // Sound-effect data is downloaded and fully ready before the title BGM download starts.
        SoundManager.Instance.StartSeDownload();
        while (!SoundManager.Instance.IsSeDataReady)
        {
            yield return null;
        }
        boot_progress = 0.7f;

        SoundManager.Instance.StartBgmTitleDownload();
        while (!SoundManager.Instance.IsBgmTitleDataReady)
        {
            yield return null;
        }

        boot_progress = 0.8f;

        LDBManager ldb = LDBManager.Instance;
        LdbLogin login = ldb.GetTable<LdbLogin>();
        if (!nm.is_service_termination)
        {
            AtomManager.SchemeType scheme_type = atom.GetSchemeType();
            if (scheme_type == AtomManager.SchemeType.INVITE)
            {
                // 0 marks "not yet answered". delegate_check_invite_code has to deliver a nonzero
                // id to end this wait.
                invite_user_id = 0;
                atom.CheckInviteCode(delegate_check_invite_code);
                while (invite_user_id == 0)
                {
                    yield return null;
                }
            }
            else if (scheme_type == AtomManager.SchemeType.JIZEN)
            {
                // The same completion flag serves both the jizen and the campaign checks, so it is
                // reset before each one.
                is_atom_check_finish = false;
                atom.CheckJizenCode(delegate_check_atom);
                while (!is_atom_check_finish)
                {
                    yield return null;
                }
            }
            else if (scheme_type == AtomManager.SchemeType.CAMPAIGN)
            {
                is_atom_check_finish = false;
                atom.CheckCampaignCode(delegate_check_atom);
                while (!is_atom_check_finish)
                {
                    yield return null;
                }
            }
			Singleton<TutorialAtlasManager>.Instance.LoadAssetBundle();
			while (!Singleton<TutorialAtlasManager>.Instance.is_loaded_ab)
            {
                yield return null;
            }

            // Each pass waits for the nested load coroutine to finish, then checks readiness.
            // There is no retry limit, so this repeats until IsAllReady is true.
            while(true)
			{
				yield return StartCoroutine(Singleton<AtlasTextureABManager>.Instance.loadAllAssetBundle());
                if (Singleton<AtlasTextureABManager>.Instance.IsAllReady())
				{
                    break;
				}
			}

            // Motion bundles are unloaded first and then reloaded, and each step is awaited before
            // the next.
            yield return StartCoroutine(MotionABManager.Instance.unloadAssetBundle(null));
			yield return StartCoroutine(MotionABManager.Instance.loadAssetBundle(null));
        }
        else
        {
            bool is_gsti_finished = false;
            // When the service is terminated, the bundle downloads are skipped and only
            // termination info is fetched. The lambda sets a local flag that ends the wait.
            login.GetServiceTerminationInfo(() =>
            {
                is_gsti_finished = true;
            });
            while (!is_gsti_finished)
            {
                yield return null;
            }
        }

        // Termination wins over new entry. For example, a new user on a terminated service gets
        // TITLE_SERVICE_TERMINATION.
        if (nm.is_service_termination)
        {
            login_status = LoginStatus.TITLE_SERVICE_TERMINATION;
        }
        else if (is_new_entry)
        {
            login_status = LoginStatus.TITLE_FIRST;
        }
        else
        {
            login_status = LoginStatus.TITLE;
        }

        boot_progress = 1f;
        yield break;
    }

    /// <summary>タイトル画面からログイン前にダウンロードを開始する.</summary>
    public void DownloadInTitle()
    {
        // Clears the three progress flags before starting, so pollers such as _login and
        // _after_login wait for this run.
        is_finish_in_title = false;
        is_finish_in_title_pm = false;
        is_finish_in_title_skill_master = false;
        StartCoroutine(_start_in_title());
    }

    /// <summary>タイトル画面からログイン前にダウンロード.</summary>
    private IEnumerator _start_in_title()
    {
        // プレイヤーマスタ読み込み.
        // プレイヤーマスタAB版数が取得できていない（未ダウンロード or チェック済み or ダウンロード失敗）場合は先に進まない
        while(AssetBundleManager.Instance.version_player_master_A <= 0)
        {
            yield return null;
        }
        // Both player-master versions must be positive before anything loads. This waits every
        // frame with no timeout.
        while(AssetBundleManager.Instance.version_player_master_B <= 0)
        {
            yield return null;
        }

        // Loads run one at a time, each waiting for its IsLoaded flag before the next starts.
        TextMasterManager.Instance.LoadAB();
        while (TextMasterManager.Instance.IsLoaded == false)
        {
            yield return null;
        }
        PlayerMasterManager.Instance.LoadTextAB();
        while (PlayerMasterManager.Instance.is_loaded == false)
        {
            yield return null;
        }

        // ヘアナマスタの読み込み.
        HairNameMasterManager.Instance.LoadAB();
        while (HairNameMasterManager.Instance.IsLoaded == false)
        {
            yield return null;
        }

        // Signals that the text, player and hair-name masters are loaded. The default branch of
        // _login waits only for this point.
        is_finish_in_title_pm = true;

        ExpTableManager.Instance.LoadAB();
        while (ExpTableManager.Instance.IsLoaded == false)
        {
            yield return null;
        }
        // ユーザレベルテーブル取得
        UserLevelTableManager.Instance.LoadAB();
        while (UserLevelTableManager.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadAbilitySkill.Instance.LoadAB();
        while (LoadAbilitySkill.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadTacticalSkill.Instance.LoadAB();
        while (LoadTacticalSkill.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadKeymanSkill.Instance.LoadAB();
        while (LoadKeymanSkill.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadSkillMaster.Instance.LoadAB();
        while (LoadSkillMaster.Instance.IsLoaded == false)
        {
            yield return null;
        }

        // Skill masters are ready. _after_login waits on this private flag before requesting
        // server master data.
        is_finish_in_title_skill_master = true;

        LoadMatchPlayerSkill.Instance.LoadAB();
        while (LoadMatchPlayerSkill.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadHeadCoachSkill.Instance.LoadAB();
        while (LoadHeadCoachSkill.Instance.IsLoaded == false)
        {
            yield return null;
        }

        //チームカラーデータを先に読み込む必要がある
        LoadTeamColor.Instance.LoadAB();
        while(LoadTeamColor.Instance.IsLoaded == false)
        {
            yield return null;
        }

        //TokkouCorrectionValueManager先に読み込んでおく
        TokkouCorrectionValueManager.Instance.LoadAB();
        while (TokkouCorrectionValueManager.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadABHeadModels.Instance.LoadAB();
        while (LoadABHeadModels.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadABUniformMaster.Instance.LoadAB();
        while (LoadABUniformMaster.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadABBodyModel.Instance.LoadAB();
        while (LoadABBodyModel.Instance.IsLoaded == false)
        {
            yield return null;
        }

        LoadABUniformTexture.Instance.LoadAB();
        while (LoadABUniformTexture.Instance.IsLoaded == false)
        {
            yield return null;
        }

        // The collaboration texture bundle is loaded only while a collaboration is active.
        if (LdbCollaboration.DoCollaboration)
        {
            LoadABCollaboTexture.Instance.LoadAB();
            while (LoadABCollaboTexture.Instance.IsLoaded == false)
            {
                yield return null;
            }
        }

        // Set only after every bundle above, including the optional collaboration one, is loaded.
        is_finish_in_title = true;

        yield break;
    }

    /// <summary>ログイン.</summary>
    public void Login()
    {
        // Cleared here and set again on every path except a login error.
        is_finish_login = false;
        StartCoroutine(_login());
    }

    /// <summary>ログインコルーチン.</summary>
    private IEnumerator _login()
    {
        NetworkManager nm = NetworkManager.Instance;
        LDBManager ldb = LDBManager.Instance;
        LdbLogin login = ldb.GetTable<LdbLogin>();

        NwCmdLogin login_cmd = nm.GetCmd<NwCmdLogin>();
        // Logs in with the password stored in the local login table.
        login_cmd.ExecCmd(login.Password);
        while (login_cmd.IsFinished() == false)
        {
            // An error is caught only while the command is still unfinished. On an error,
            // login_status becomes FAIL and the coroutine ends with is_finish_login still false.
            if (login_cmd.IsError() == true)
            {
                login_status = LoginStatus.FAIL;
                yield break;
            }
            yield return null;
        }
        AtomManager atom = AtomManager.Instance;
        // ログイン.
        LDBManager.Instance.createDatabase();

        // スキーム判断.
        AtomManager.SchemeType scheme_type = atom.GetSchemeType();

        if (scheme_type == AtomManager.SchemeType.INVITE)
        {
            // 招待.
            if (atom.IsOkAtomResult == true)
            {
                // The invite user id is saved before the invite command, which is sent with 0.
                login.SetInviteUerId(atom.invite_user_id);

                NwCmdInvite nc_invite = nm.GetCmd<NwCmdInvite>();
                nc_invite.ExecCmd(0);
                while (nc_invite.IsFinished() == false)
                {
                    // 運営上のエラー．NwCmdInviteで返却しているエラーは表示しない.
                    yield return null;
                }
                // An error_code of 0 means the invite was accepted. Any other code maps to
                // INVITE_DUPLICATION.
                if (nc_invite.error_code == 0)
                {
                    scheme_status = SchemeStatus.INVITE;
                }
                else
                {
                    scheme_status = SchemeStatus.INVITE_DUPLICATION;
                }
            }
            else
            {
                scheme_status = SchemeStatus.INVITE_ERR;
            }
        }
        else if (scheme_type == AtomManager.SchemeType.JIZEN)
        {
            // Jizen.
            if (atom.IsOkAtomResult == true)
            {
                // Jizen and campaign codes both use the campaign command. A positive
                // atom.nw_campaign_result, for example 1, maps to the _DUPLICATION status, while 0
                // or below maps to success.
                NwCmdCampaign nc_campaign = nm.GetCmd<NwCmdCampaign>();
                nc_campaign.ExecCmd();
                while (nc_campaign.IsFinished() == false)
                {
                    // キャンペーン終了の可能性あり.
                    yield return null;
                }
                if (atom.nw_campaign_result > 0)
                {
                    scheme_status = SchemeStatus.JIZEN_DUPLICATION;
                }
                else
                {
                    scheme_status = SchemeStatus.JIZEN;
                }


            }
            else
            {
                scheme_status = SchemeStatus.JIZEN_ERR;
            }
        }
        else if (scheme_type == AtomManager.SchemeType.CAMPAIGN)
        {
            // Campaign.
            if (atom.IsOkAtomResult == true)
            {
                NwCmdCampaign nc_campaign = nm.GetCmd<NwCmdCampaign>();
                nc_campaign.ExecCmd();
                while (nc_campaign.IsFinished() == false)
                {
                    // キャンペーン終了の可能性あり.
                    yield return null;
                }
                if (atom.nw_campaign_result > 0)
                {
                    scheme_status = SchemeStatus.CAMPAIGN_DUPLICATION;
                }
                else
                {
                    scheme_status = SchemeStatus.CAMPAIGN;
                }
            }
            else
            {
                scheme_status = SchemeStatus.CAMPAIGN_ERR;
            }
        }
        PlaybitManager pb = PlaybitManager.Instance;
        LdbKeyValue keyvalue = LDBManager.Instance.GetTable<LdbKeyValue>();
        // A trade id saved earlier is resent only when it is non-empty, is not the table's
        // NO_VALUE marker, and no id came from the current scheme. The key is deleted in every
        // case where a usable value was stored.
        string pb_saved_tid = keyvalue.SelectValue("playbit_save_trade_id_key");
        if (!string.IsNullOrEmpty(pb_saved_tid) &&
            pb_saved_tid != keyvalue.NO_VALUE)
        {
            if (string.IsNullOrEmpty(pb.Tid))
            {
                bool is_finished = false;
                pb.onSendTradeIdFinish = ret => {
                    is_finished = true;
                };
                pb.SendTradeId(pb_saved_tid);
                // This waits at most one frame for the callback. It does not loop until the
                // callback fires.
                if (!is_finished)
                {
                    yield return null;
                }
            }
            keyvalue.DeleteKeyValue("playbit_save_trade_id_key");
        }
        // カスタムスキームからTradeIDがとれたかどうか
        if (!string.IsNullOrEmpty(pb.Tid))
        {
            // カスタムスキームがPlaybitのもので、取得できた.
            bool is_finished = false;
            pb.onSendTradeIdFinish = ret =>
            {
                is_finished = true;
            };
            // The parameterless overload sends the trade id taken from the current custom scheme.
            pb.SendTradeId();
            if (!is_finished)
            {
                yield return null;
            }
        }

        // LOGIN is published and two frames pass before the new-user or existing-user work begins.
        login_status = LoginStatus.LOGIN;
        yield return null;
        yield return null;



        // 新規ユーザー
        if (is_new_entry == true)
        {
            NwCmdEntry entry = nm.GetCmd<NwCmdEntry>();
            if (entry.is_debug_entry == false)
            {
                NwCmdMyTeamRegister myteamregister_cmd = nm.GetCmd<NwCmdMyTeamRegister>();
                // The team name is built from the stored user id, for example "Team12345" for id
                // 12345. Registration is skipped for a debug entry.
                myteamregister_cmd.ExecCmd("Team" + login.User_id, 1, 10023, 1);
                while (myteamregister_cmd.IsFinished() == false)
                {
                    yield return null;
                }

                if (AmazonIAPBinding.isAmazonDevice () == false) {
                    // The entry LTV event is sent only on non-Amazon devices, after registration
                    // finishes.
                    FoxPlugin.sendLtv(FoxManager.LTV_TAG_ENTRY);
                }
            }
        }
        // 既存ユーザー
        else
        {
            LdbTutorial lt = LDBManager.Instance.GetTable<LdbTutorial>();
            // The first-tutorial mode decides how much post-login loading this coroutine starts.
            LdbTutorial.FirstTutorialMode tutorial_mode = lt.GetFirstTutorialMode();
            switch (tutorial_mode)
            {
                case LdbTutorial.FirstTutorialMode.Boot:
                    is_finish_login = true;
                    break;
                case LdbTutorial.FirstTutorialMode.ClubEdit:
                case LdbTutorial.FirstTutorialMode.Game:
                    LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();
                    // Records whether the Daihyo event was finished before ApplStart. If it is no
                    // longer finished afterwards, the pending represent reward is fetched.
                    bool is_closed_represent = le.IsEventFinished(LdbEvent.Event_Type.Daihyo);

                    NwCmdApplStart applstart = nm.GetCmd<NwCmdApplStart>();
                    applstart.ExecCmd();
                    while (applstart.IsFinished() == false)
                    {
                        yield return null;
                    }

                    if (is_closed_represent && !le.IsEventFinished(LdbEvent.Event_Type.Daihyo))
                    {
                        bool _is_finish = false;
                        LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
                        lr.GetRepresentReward(() =>
                        {
                            _is_finish = true;
                        });

                        while (!_is_finish)
                        {
                            yield return null;
                        }
                    }

                    // The ClubEdit and Game modes wait for the full title download and do not
                    // start _after_login.
                    DownloadInTitle();
                    while(is_finish_in_title == false)
                    {
                        yield return null;
                    }
                    break;

                default:
                    // Default mode: login is flagged done at once. The title download and
                    // _after_login(false) then run concurrently, but only the player-master stage
                    // is awaited here.
                    is_finish_login = true;
                    DownloadInTitle();

                    ClearAfterLoginFlags();
                    StartCoroutine(_after_login(false));
                    while (is_finish_in_title_pm == false)
                    {
                        yield return null;
                    }
                    break;
            }
        }

        // Also reached after the Boot and default branches, which already set this flag.
        is_finish_login = true;

        yield return null;
    }

    /// <summary>
    /// Resets the flags that _after_login raises, so pollers wait for the new run.
    /// is_finish_premium_membership_info, is_finish_time_atack and is_finish_goal_rush are not
    /// reset here.
    /// </summary>
    private void ClearAfterLoginFlags()
    {
        is_finish_applstart = false;
        /// <summary>インフォメーション終了フラグ.</summary>
        is_finish_information = false;
        /// <summary>リーグ終了フラグ.</summary>
        is_finish_league = false;
        /// <summary>デッキ終了フラグ.</summary>
        is_finish_deck = false;
        /// <summary>ショップ終了フラグ.</summary>
        is_finish_shop = false;
        /// <summary>レンタル終了フラグ.</summary>
        is_finish_rental_player = false;
        /// <summary>マイページ終了フラグ.</summary>
        is_finish_mypage = false;
        /// <summary>そのほか終了フラグ.</summary>
        is_finish_after_login = false;
        /// <summary>代表終了フラグ.</summary>
        is_finish_represent = false;
        /// <summary>大会終了フラグ</summary>
        is_finish_competition = false;
    }

    // チュートリアルで初回チームエディット入った時にSeqLoginの処理を行う
    public void AfterFirstTeamEdit()
    {
        // _after_login waits on is_finish_in_title_skill_master, which only DownloadInTitle sets.
        // DownloadInTitle must have run, or be running, or this chain never gets past that wait.
        ClearAfterLoginFlags();
        StartCoroutine(_after_login(true));
    }
    // コルーチンの中でis_tutorial変数でチュートリアル内かを判断する
    private IEnumerator _after_login(bool is_tutorial)
    {
        NetworkManager nm = NetworkManager.Instance;

        NwCmdApplStart applstart = nm.GetCmd<NwCmdApplStart>();
        applstart.ExecCmd();
        while (applstart.IsFinished() == false)
        {
            yield return null;
        }

        // ApplStart is done. The next wait holds the chain until the skill masters from
        // DownloadInTitle are loaded.
        is_finish_applstart = true;

        while (is_finish_in_title_skill_master == false)
        {
            yield return null;
        }

        // マスター情報の取りこみ.
        NwCmdMasterData nc_mst = nm.GetCmd<NwCmdMasterData>();
        nc_mst.ExecCmd();
        while (nc_mst.IsFinished() == false)
        {
            yield return null;
        }

        // GB割引情報取得
        NwCmdGbDiscountInfo nc_gci = nm.GetCmd<NwCmdGbDiscountInfo>();
        nc_gci.ExecCmd();
        while (nc_gci.IsFinished() == false)
        {
            yield return null;
        }

        // インフォメーションリストの取りこみ.
        NwCmdInformation information = nm.GetCmd<NwCmdInformation>();
        information.ExecCmd();
        while (information.IsFinished() == false)
        {
            yield return null;
        }
        // Each is_finish_ flag below is raised right after its own fetch finishes, so pollers can
        // continue before the whole chain is done.
        is_finish_information = true;

        // プレミアム会員情報取得
        NwCmdPremiummemberInfo nm_pmi = nm.GetCmd<NwCmdPremiummemberInfo>();
        nm_pmi.ExecCmd();
        while (nm_pmi.IsFinished() == false)
        {
            yield return null;
        }
        is_finish_premium_membership_info = true;

        // チーム一覧、デッキ一覧.
        NwCmdMyTeamList myteam = nm.GetCmd<NwCmdMyTeamList>();

        myteam.ExecCmd(NwCmdMyTeamList.TYPE.TEAM);
        while (myteam.IsFinished() == false)
        {
            yield return null;
        }

        NwCmdDeckGetAll deck_all = nm.GetCmd<NwCmdDeckGetAll>();
        deck_all.ExecCmd();
        while (deck_all.IsFinished() == false)
        {
            yield return null;
        }
        is_finish_deck = true;

        // レンタル情報リスト.
        NwCmdRentalPlayerList rental_player = nm.GetCmd<NwCmdRentalPlayerList>();
        rental_player.ExecCmd();
        while (rental_player.IsFinished() == false)
        {
            yield return null;
        }
        is_finish_rental_player = true;

        // リーグ
        // 天気IDの取得
        NwCmdWeather weather = NetworkManager.Instance.GetCmd<NwCmdWeather>();
        weather.ExecCmd();
        while (weather.IsFinished() == false)
        {
            yield return null;
        }

        NwCmdLeague2GameInfo league2 = nm.GetCmd<NwCmdLeague2GameInfo>();
        league2.ExecCmd();
        while (league2.IsFinished() == false)
        {
            yield return null;
        }
        LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
        // Buffered adversary data is copied to the main table and players are updated before the
        // ranking flag is read.
        ll2.CopyAdversary_BufToMain();
        ll2.UpdateAllPlayer();
        // The ranking is fetched only when ranking_exist_flag is exactly 1.
        if (ll2.ranking_exist_flag == 1)
        {
            // 待機時間で取ることができないランキング情報をここで取得
            NwCmdLeague2Ranking l2ranking = nm.GetCmd<NwCmdLeague2Ranking>();
            l2ranking.ExecCmd();
            while (l2ranking.IsFinished() == false)
            {
                yield return null;
            }
        }

        // Set whether or not a ranking was fetched.
        is_finish_league = true;

        // BGM取得.
        SoundManager.Instance.StartBgmDownload();
        while (SoundManager.Instance.IsBgmDataReady == false)
        {
            yield return null;
        }

        // フレンド一覧.
        NwCmdFriendList friend = nm.GetCmd<NwCmdFriendList>();
        friend.ExecCmd();
        while (friend.IsFinished() == false)
        {
            yield return null;
        }

        LdbEvent le = LDBManager.Instance.GetTable<LdbEvent>();

        // 代表取得
        if (le.IsActiveEvent(LdbEvent.Event_Type.Daihyo))
		{
			LdbRepresent lr = LDBManager.Instance.GetTable<LdbRepresent>();
			// 代表一覧取得
			List<LdbEvent.EventInfo> event_infos = le.SearchEvents(LdbEvent.Event_Type.Daihyo);
			if (0<event_infos.Count)
			{
				// Represent details are fetched one event at a time, each waiting for the previous
				// one.
				foreach(LdbEvent.EventInfo ei in event_infos)
				{
					// 開催中だから無条件に取得
					NwCmdEventRepresent event_represent = NetworkManager.Instance.GetCmd<NwCmdEventRepresent> ();
					event_represent.ExecCmd (ei.event_id);
					while (event_represent.IsFinished () == false)
					{
						yield return null;
					}
				}
			}
			// イベントに参加しているなら 今日の試合 取得
			if (lr.JoinedEventId != -1) {
				NwCmdTodayRepresentGameInfo today_rerpesent_game_info = NetworkManager.Instance.GetCmd<NwCmdTodayRepresentGameInfo> ();
				today_rerpesent_game_info.ExecCmd (lr.JoinedEventId);
				while (today_rerpesent_game_info.IsFinished () == false) {
					yield return null;
				}
			}
			// 報酬を取得していないならもらう
			bool _is_finish = false;
			// The reward request always runs while the Daihyo event is active, and its callback
			// ends the wait.
			lr.GetRepresentReward(()=>{
				_is_finish = true;
			});
			while(_is_finish==false){
				yield return null;
			}
		}

        // Set even when no Daihyo event is active, so pollers never wait on an inactive event. The
        // competition, time-attack and goal-rush flags below follow the same rule.
        is_finish_represent = true;


        // 大会情報
        if (le.IsActiveEvent(LdbEvent.Event_Type.Competition))
        {
            LdbCompetition lc = LDBManager.Instance.GetTable<LdbCompetition>();
            bool connecting = true;
            // The callback is assigned before the request is sent, so a reply that arrives right
            // away still clears connecting.
            lc.actionGetEventCompetitionFinish = () =>
            {
                connecting = false;
            };
            lc.GetEventCompetition();
            while (connecting)
            {
                yield return null;
            }
        }

        is_finish_competition = true;

        // 新タイムアタックイベント情報
        if (le.IsActiveEvent(LdbEvent.Event_Type.TimeAttack, true))
        {
            LdbEventTimeAtack let = LDBManager.Instance.GetTable<LdbEventTimeAtack>();

            // イベント情報
            bool connecting = true;
            let.actionGetTimeAtackEventInfoFinish = () =>
            {
                connecting = false;
            };
            let.GetTimeAtackEventInfo();
            while (connecting)
            {
                yield return null;
            }

            // 記録情報
            connecting = true;
            let.actionGetTimeAtackRecordFinish = () =>
            {
                connecting = false;
            };
            // Event info is fetched before the record, which is requested with -1. The flag and
            // callback are reassigned for this second call.
            let.GetTimeAtackRecord(-1);
            while (connecting)
            {
                yield return null;
            }
        }

        is_finish_time_atack = true;

        // ゴールラッシュ
        if (le.IsActiveEvent(LdbEvent.Event_Type.GoalRush))
        {
            LdbEventGoalRush lgr = LDBManager.Instance.GetTable<LdbEventGoalRush>();

            bool connecting = true;
            lgr.actionGetGoalRushEventInfoFinish = () =>
            {
                connecting = false;
            };
            lgr.GetGoalRushEventInfo();
            while (connecting)
            {
                yield return null;
            }

            connecting = true;
            lgr.actionGetGoalRushRecordFinish = () =>
            {
                connecting = false;
            };
            // Same two-step pattern as time attack: info first, then the record requested with -1.
            lgr.GetGoalRushRecord(-1);
            while (connecting)
            {
                yield return null;
            }
        }

        is_finish_goal_rush = true;

        // 海外
        NwCmdStudyAbroadInfo studyAbroadInfo = NetworkManager.Instance.GetCmd<NwCmdStudyAbroadInfo>();
        studyAbroadInfo.ExecCmd();
        while (studyAbroadInfo.IsFinished() == false)
        {
            yield return null;
        }


        // ミッション.
        NwCmdMission mission = nm.GetCmd<NwCmdMission>();
        mission.ExecCmd();
        while (mission.IsFinished() == false)
        {
            yield return null;
        }

        // プレゼント.
        NwCmdPresentList present = nm.GetCmd<NwCmdPresentList>();
        present.ExecCmd();
        while (present.IsFinished() == false)
        {
            yield return null;
        }

        // マイページ
        NwCmdMyPage mypage = nm.GetCmd<NwCmdMyPage>();
        mypage.ExecCmd(true);
        while (mypage.IsFinished() == false)
        {
            yield return null;
        }

        // Only in the tutorial: the first team position is set and the deck is sent to the server,
        // which is awaited through is_finish_update_deck.
        if (is_tutorial == true)
        {
            LdbDeck ld = LDBManager.Instance.GetTable<LdbDeck>();
            ld.SetFirstTeamPosition();
            ld.UpdateNetworkDeck();
            while (ld.is_finish_update_deck == false)
            {
                yield return null;
            }
        }

        LdbLogin ll = LDBManager.Instance.GetTable<LdbLogin>();
        // Premium membership info is requested only when no callback is assigned yet. This run's
        // handler stays assigned afterwards, so later runs skip the request unless it is cleared
        // elsewhere.
        if (ll.onGetPremiumMemberShipInfoFinish == null)
        {
            bool is_premium_logbo_finished = false;
            ll.onGetPremiumMemberShipInfoFinish = () =>
            {
                is_premium_logbo_finished = true;
            };
            ll.GetPremiumMemberShipInfo();
            while (is_premium_logbo_finished == false)
            {
                yield return null;
            }
        }

        // Set after the my-page fetch, the tutorial deck update and the premium info step.
        is_finish_mypage = true;

        // ガチャ.
        NwCmdGacha gacha = nm.GetCmd<NwCmdGacha>();
        gacha.ExecCmd();
        while (gacha.IsFinished() == false)
        {
            yield return null;
        }

        // ガチャ絞り込み情報.
        bool is_gdi_finished = false;
        LDBManager.Instance.GetTable<LdbGacha>().GetGachaDailyInfo(() =>
        {
            is_gdi_finished = true;
        });
        while (is_gdi_finished == false)
        {
            yield return null;
        }

        // レベル経験値テーブルの取得
        ExpTableManager.Instance.LoadAB();
        UserLevelTableManager.Instance.LoadAB();

        // ショップ.
        NwCmdShop shop = nm.GetCmd<NwCmdShop>();
        shop.ExecCmd();
        while (shop.IsFinished() == false)
        {
            yield return null;
        }
        is_finish_shop = true;

        // アイテムショップ.
        NwCmdItemShop itemshop = nm.GetCmd<NwCmdItemShop>();
        itemshop.ExecCmd();
        while (itemshop.IsFinished() == false)
        {
            yield return null;
        }

		// アイテム売却
		NwCmdItemSellInfo nc_sell_item_info = NetworkManager.Instance.GetCmd<NwCmdItemSellInfo>();
		nc_sell_item_info.ExecCmd();
		while (nc_sell_item_info.IsFinished() == false)
		{
			yield return null;
		}

        // メダルショップ.
        NwCmdMedalShop medalshop = nm.GetCmd<NwCmdMedalShop>();
        medalshop.ExecCmd();
        while (medalshop.IsFinished() == false)
        {
            yield return null;
        }

        // 十人目獲得時育成イベント発動演出用
        NwCmdPlayerGrowth playergrowth = NetworkManager.Instance.GetCmd<NwCmdPlayerGrowth>();
        playergrowth.ExecCmd();
        while (playergrowth.IsFinished () == false)
        {
            yield return null;
        }

		NwCmdAwakeInfo nc_ai = NetworkManager.Instance.GetCmd<NwCmdAwakeInfo>();
		nc_ai.ExecCmd();
		while (nc_ai.IsFinished() == false)
		{
			yield return null;
		}

        // コレクションイベント取得
        if (le.IsActiveEvent(LdbEvent.Event_Type.Collection))
        {
            NwCmdEventCollection collection = nm.GetCmd<NwCmdEventCollection>();
            // -1 is sent unless SearchEvent returns an entry of the Collection type. The
            // fever-time record is selected while the command is still in flight.
            int event_id = -1;
            LdbEvent.EventInfo e_info = le.SearchEvent(LdbEvent.Event_Type.Collection);
            if (e_info.type == LdbEvent.Event_Type.Collection)
            {
                event_id = e_info.event_id;
            }
            collection.ExecCmd(event_id);
            LdbEventCollection lec = LDBManager.Instance.GetTable<LdbEventCollection>();
            lec.SelectFeverTimeRecord();
            while (collection.IsFinished() == false)
            {
                yield return null;
            }
        }

        // レイドバトルイベント取得
        if (le.IsActiveEvent(LdbEvent.Event_Type.Raid))
        {
            NwCmdEventRaid raid = nm.GetCmd<NwCmdEventRaid>();
            // The same -1 fallback is used for the raid id. The raid status request with 1 follows
            // once the event fetch finishes.
            int event_id = -1;
            LdbEvent.EventInfo e_info = le.SearchEvent(LdbEvent.Event_Type.Raid);
            if (e_info.type == LdbEvent.Event_Type.Raid)
            {
                event_id = e_info.event_id;
            }
            raid.ExecCmd(event_id);
            while (raid.IsFinished() == false)
            {
                yield return null;
            }

            NwCmdRaidStatus raidStatus = nm.GetCmd<NwCmdRaidStatus>();
            raidStatus.ExecCmd(1);
            while (raidStatus.IsFinished() == false)
            {
                yield return null;
            }
        }

		// 戦術.
		LdbTacticalSkill lts = LDBManager.Instance.GetTable<LdbTacticalSkill>();
		// IsLastError is cleared before the command and set only if it errors, so it reflects the
		// latest run only.
		lts.IsLastError = false;
		NwCmdTacticalSkill ts = nm.GetCmd<NwCmdTacticalSkill>();
		ts.ExecCmd();
		while (ts.IsFinished() == false)
		{
			yield return null;
		}
		if (ts.IsError()) 
		{
			lts.IsLastError = true;
		}

        // The final flag. It is raised only after every fetch in this chain, and the coroutine
        // then yields one more frame before it ends.
        is_finish_after_login = true;
        yield return null;

        yield break;
    }




	/// <summary>
	/// Callback for CheckInviteCode. A nonzero id ends the wait in _boot.
	/// </summary>
	private void delegate_check_invite_code(int _user_id)
	{
		invite_user_id = _user_id;
	}

	/// <summary>
	/// Callback for the jizen and campaign checks. The input string is ignored, and the call only
	/// signals completion.
	/// </summary>
	private void delegate_check_atom(string _input)
	{
		is_atom_check_finish = true;
	}

	/// <summary>招待IDの一時保存.</summary>
	private int invite_user_id = 0;

	/// <summary>ATOMチェックFinish.</summary>
	private bool is_atom_check_finish = false;


}
