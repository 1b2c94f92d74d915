/*
 * A sequence screen, derived from SeqBase, that holds parameterless test handlers. Each handler
 * calls one of the game's singleton managers or LDB tables and writes what it gets back with
 * Debug.Log. Results that arrive later are sent to callback methods in this class, which only log
 * them. Two pieces of state are shared between calls: swef_mode switches TouchSwitchEffect between
 * framing in and framing out, and comp_prog has to be set by test_connecting before the
 * _test_progress coroutine reads it every frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// None is declared first, so it has the value 0 and default(FacebookAudience) is None.
/// </summary>
public enum FacebookAudience
{
    None,
    OnlyMe,
    Friends,
    Everyone
}

public class ui_wada : SeqBase
{
    WWW www;
    /// <summary>
    /// 0 means the next TouchSwitchEffect call frames in and 1 means it frames out; each call flips
    /// the value, and any other value makes the call do nothing.
    /// </summary>
    int swef_mode = 0;
    /// <summary>
    /// The key AssetBundleTest uses to look up both the PlayerMasterAsset and the level maximum.
    /// </summary>
    public int player_master_id = 764;
    public GameObject emblem_sprite;
    /// <summary>
    /// Assigned only in test_connecting; _test_progress reads it every frame, so the popup must be
    /// open before that coroutine starts.
    /// </summary>
    ConnectingProgress comp_prog;

    /// <summary>
    /// TouchSound2 casts this value to SoundManager.SeId.
    /// </summary>
    public int se_req_id = 0;
    public int bgm_req_id = 0;

    public int se_ch = 0;
    public float se_pitch = 0;

    // Use this for initialization
    void Start() 
    {
	}
	
	// Update is called once per frame
	void Update() 
    {
	}
	
	void TouchNextButton()
	{
        Debug.Log("Touch Next Button");
        // SeqBase moves to the sequence with the name "ui_mypage".
        ChangeSequence("ui_mypage");
	}

    void AssetBundleTest()
    {
        PlayerMasterAsset pm = PlayerMasterManager.Instance.Get(player_master_id);
        Debug.Log(pm.name_l);
        Debug.Log("rarity:" + pm.rarity);
        // The level maximum is read in two ways, from the manager and from the asset's own field,
        // so the two values can be compared in the log.
        Debug.Log("Lvmax(1):" + PlayerMasterManager.Instance.GetLevelMax(player_master_id));
        Debug.Log("Lvmax(2):" + pm.level_max);
        Debug.Log("face:" + pm.alanface_id);
        Debug.Log("growth:" + pm.growth_type);
    }

    IEnumerator LoadCoroutine()
    {
        Debug.Log("Loading");
        // Yielding a WWW makes Unity resume the coroutine only after that request has finished, so
        // "Loaded" is logged after the download.
        yield return www;
        Debug.Log("Loaded");
    }

    IEnumerator _ab_facetexture()
    {
        // Polls once per frame until the manager reports it is loaded; texture 3 is only fetched
        // after that.
        while (FaceTextureManager.Instance.IsLoaded == false)
        {
            yield return null;
        }
        Texture2D obj_tex = FaceTextureManager.Instance.GetTexture2D(3);
        Debug.Log("FaceTexname:" + obj_tex.name);
        // The asset bundle is unloaded only after the texture's name has been read.
        FaceTextureManager.Instance.UnloadAB();

    }

    void TouchLDB()
    {
        Debug.Log("*** LDB ***");
        int ldb_index = 1;
        LdbInformation ldb = LDBManager.Instance.GetTable<LdbInformation>();
        //index の LDB取得
        LdbInformation.Information info = ldb.SearchInformation(ldb_index);
        // The lookup reports "not found" with a negative info_id, not with null, so the id sign is
        // the only test made.
        if (info.info_id >= 0)
        {
            Debug.Log("*** info Found! :" + info.info_id + "****");
            Debug.Log("> " + info.title);
        }
        else
        {
            Debug.Log("*** Not Found Inforamtion id = " + ldb_index + "****");
        }

    }

    void get_transfer_id(string id_str)
    {
        Debug.Log("*** transfer_id : " + id_str);
    }

    void ldb_finish_delegate()
    {
        Debug.Log("**** finish delegate ****");
    }

    void TouchSwitchEffect()
    {
        Debug.Log("*** Switch Effect ***");

        // Both callbacks are assigned on every call and before either branch runs, so they are in
        // place whether this call frames in or frames out.
        SwitchEffectManager.Instance.comp_in_func = SwEfActionIn;
        SwitchEffectManager.Instance.comp_out_func = SwEfActionOut;

        if (swef_mode == 0)
        {
            SwitchEffectManager.Instance.FrameIn();
            swef_mode = 1;
        }
        else if (swef_mode == 1)
        {
            // SwitchArrayMode is called only on the frame-out path, just before FrameOut.
            SwitchEffectManager.Instance.SwitchArrayMode();
            SwitchEffectManager.Instance.FrameOut();
            swef_mode = 0;
        }

    }

    void SwEfActionIn()
    {
        Debug.Log ("--- SwEfAction(IN) ---");
    }

    void SwEfActionOut()
    {
        Debug.Log("--- SwEfAction(OUT) ---");
    }

    void TouchEmblem()
    {
        Debug.Log("--- Emblem ---");
        LoadABEmblem le = LoadABEmblem.Instance;
        // sx is the x of the first emblem. pitch is used as both the x and y scale, and each step
        // moves right by pitch * 1.2 = 150, so the emblems sit at x = -300, -150 and 0.
        float sx = -300;
        float pitch = 125;

        // One emblem is created for each of these three ids, in order.
        int[] prefixId = { 10, 29, 60004 };

        for (int i = 0; i < prefixId.Length; i++)
        {
            Debug.Log("create emblem");
            le.CreateEmblem(prefixId[i], new Vector3(sx, 0, -10), new Vector3(pitch, pitch, 1.0f));

            sx += pitch * 1.2f;
        }

        // The bundle is unloaded once, after all three emblems have been created.
        le.UnloadAssetBundle();
    }

    void TouchNetwork()
    {
        Debug.Log("*** Network ***");

        NetworkManager nm = NetworkManager.Instance;

        // NetworkManager hands back a command object of the requested type; ExecCmd runs it with
        // no arguments.
        NwCmdLoginBonusGet cmd = nm.GetCmd <NwCmdLoginBonusGet>();
        cmd.ExecCmd();
    }

    void onLeagueStatusFinish(int status)
    {
        Debug.Log("onLeagueStatus finish : " + status);
    }

    void onPresentFinish()
    {
        Debug.Log("onGetPresent finish");
    }

    void onRequireFriendFinish()
    {
        Debug.Log("onReqFriend finish");
    }

    void onSearchUserFinish()
    {
        Debug.Log("onSearchUser finish");

        LdbFriend ldb_friend = LDBManager.Instance.GetTable<LdbFriend>();
        Debug.Log("result:" + ldb_friend.Search_result.Length);
    }

    void onGachaFinish()
    {
        Debug.Log("onGacha finish" );

        LdbGacha ldb_gacha = LDBManager.Instance.GetTable<LdbGacha>();
        LdbMyPlayer ldb_myplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();

        int result_num = ldb_gacha.GachaResult.Length;
        int pid;
        Debug.Log("gacha_result_num=" + result_num);
        // GachaResult holds longs, but GetPlayerByMngId takes an int, so each id is narrowed; with
        // C#'s default unchecked conversion, a value above int.MaxValue would wrap.
        foreach(long pid_wk in ldb_gacha.GachaResult)
        {
            pid = (int)pid_wk;
            LdbMyPlayer.MyPlayer player = ldb_myplayer.GetPlayerByMngId(pid);
            Debug.Log("gacha_result pid=" + pid + ":" + player.player_id);
        }

    }

    void onGachaInfoFinish()
    {
        Debug.Log("onGachaInfo finish");
    }


    void TouchIconFace()
    {
        Debug.Log("*** IconFace ***");
        LoadABIconFace le = LoadABIconFace.Instance;
        // Each request reports back through delegate_icon_face, which receives the id, the texture
        // and a key.
        le.GetIconFaceTexture(3, delegate_icon_face);
        le.GetIconFaceTexture(9, delegate_icon_face);
        le.GetIconFaceTexture(10, delegate_icon_face);
        le.GetIconFaceTexture(26, delegate_icon_face);
        le.GetIconFaceTexture(2, delegate_icon_face);    //Error Test

        // Unloading happens right after the five requests have been made.
        le.UnloadAssetBundle();
    }

    void delegate_icon_face(int icon_id, Texture2D tex2d, int key)
    {
        // Only the id and the texture name are logged; key is ignored.
        Debug.Log("*** delegate IconFace :" + icon_id + "," + tex2d.name + " ***");
    }

    void TouchBanner()
    {
        Debug.Log("*** Banner ***");
        BannerManager bm = BannerManager.Instance;

        // The download list holds one site id, 1.
        int[] sites = {1};
        bm.StartDownload(sites);

    }

    void TouchExpTable()
    {
        Debug.Log("*** ExpTable ***");

        // The first index picks a row of the table and the second indexes that row's exp array.
        int idx_first = 3;    //Lv.4
        int idx_second = 4;   //Lv.5

        ExpTable[] table = ExpTableManager.Instance.GetTable;
        // The null check guards only the direct array read; GetExp below is called either way, so
        // the two read paths can be compared.
        if (table == null)
        {
            Debug.Log("exp is null.");
        }
        else
        {
            Debug.Log("exp:"+ table[idx_first].exp[idx_second]);
        }
        int exp = ExpTableManager.Instance.GetExp(idx_first, idx_second);
        Debug.Log("exp(2):" + exp);

    }

    void TouchUserInfo()
    {
        Debug.Log("**** UserInfo ****");
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        Debug.Log("TP:" + ldb_user.GetCurrentTp());
        Debug.Log("GoldenBall:" + ldb_user.Golden_ball);
        Debug.Log("RecoveryBottle:" + ldb_user.Recovery_bottle);
        Debug.Log("PlayerMax:" + ldb_user.Player_max);
        Debug.Log("PlayerMaxTicket:" + ldb_user.Player_max_increase_ticket);
        Debug.Log("ContinueTicket:" + ldb_user.Continue_ticket);
        Debug.Log("Friendship point:" + ldb_user.Friendship_point);
        Debug.Log("GachaTicket(Clear):" + ldb_user.GetGachaTicketNum(LdbGacha.TICKET_AREA_CLEAR));

        LdbMyPlayer ldb_myplayer = LDBManager.Instance.GetTable<LdbMyPlayer>();
        LdbMyPlayer.MyPlayer[] team = ldb_myplayer.Players;
        Debug.Log("**** my team ****" + team.Length);
        foreach (LdbMyPlayer.MyPlayer player in team)
        {
            Debug.Log("==== mng_id:" + player.player_mng_id);
            Debug.Log("master_id:" + player.player_id);

            // Each player is looked up again by mng_id, to check that GetPlayerByMngId returns the
            // same master id as the Players array.
            LdbMyPlayer.MyPlayer player_wk = ldb_myplayer.GetPlayerByMngId(player.player_mng_id);
            Debug.Log("master_id(S):" + player_wk.player_id);
        }
    }

    void TouchEtc()
    {
        Debug.Log("*** Etc ***");
    }

    void test_cast()
    {
        int i_val = 12345;
        // int to long is an implicit widening conversion, while long to int needs the explicit
        // cast below; 12345 fits in both types, so both lines log 12345.
        long l_val = i_val;
        Debug.Log("int to long:" + i_val + " -> " + l_val);

        l_val = 12345;
        i_val = (int)l_val;
        Debug.Log("long to int:" + l_val + " -> " + i_val);
    }

    void test_time_inside()
    {
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        string time1 = "2013/9/18 12:00:00";
        string time2 = "2013/9/18 13:00:00";
        // isInsideTime takes the start and end of the range as strings; the result is logged
        // together with that range.
        bool is_inside = ldb_user.isInsideTime(time1, time2);
        Debug.Log("(" + is_inside + ")   " + time1 + " - " + time2);
    }

    void test_escape()
    {

        string esc = "AbcdEfg";
        // UTF-8 percent-escaping leaves letters as they are, so for this input url and res both
        // equal "AbcdEfg".
        string url = WWW.EscapeURL(esc, System.Text.Encoding.UTF8);
        string res = string.Empty;
        int len = url.Length;
        for (int i = 0; i < len; ++i)
        {
            if (url[i] == '%')
            {
                // The two characters after each '%' are taken and upper-cased, so for example
                // "%2f" becomes "%2F".
                string code = url.Substring(i + 1, 2);
                code = code.ToUpper();
                res += "%" + code;
                // This skips the two hex characters already copied; the loop's ++i then moves past
                // them.
                i += 2;
                Debug.Log(">" + code);
            }
            else
            {
                res += url[i];
            }
        }
        Debug.Log("Escape:" + esc + " > " + url + " > " + res);
    }

    void test_area_comp()
    {
        Debug.Log("========== Area Complete Test ==============");
        LdbMyPage ldb_mypage = LDBManager.Instance.GetTable<LdbMyPage>();

        ldb_mypage.PrintWorldTour();


        // The same world tour entry (2, 1) is passed to both the before and after methods.
        ldb_mypage.ClearWorldTour_before(2, 1);
        ldb_mypage.ClearWorldTour_after(2, 1);
    }

    void test_game_lot()
    {
        Debug.Log("============= Game Lot ===============");
        LdbGame ldb_game = LDBManager.Instance.GetTable<LdbGame>();

        //選別テスト用データ
        ldb_game.stock_player_list = new int[4];
        ldb_game.stock_player_list[0] = 10;
        ldb_game.stock_player_list[1] = 20;
        ldb_game.stock_player_list[2] = 30;
        ldb_game.stock_player_list[3] = 40;
        ldb_game.stock_player_rate = new int[4];
        ldb_game.stock_player_rate[0] = 50;
        ldb_game.stock_player_rate[1] = 30;
        ldb_game.stock_player_rate[2] = 15;
        ldb_game.stock_player_rate[3] = 5;

        //選別テスト
        int[] lot_result = new int[4];
        for (int i = 0; i < 10; ++i)
        {
            // The returned value is used as an index into lot_result, so it has to fall in 0 to 3;
            // ten draws are tallied.
            int lot = ldb_game.LotStockPlayer(false);
            lot_result[lot]++;
        }
        for (int i = 0; i < 4; ++i)
        {
            Debug.Log("[" + i + "]" + lot_result[i]);
        }

        //ボーナス判定テスト
        int count_bonus = 0;
        int count_find = 0;
        // count_find is the running position in stock_bonus_list and is logged for each hit;
        // count_bonus counts entries whose total bonus is above zero.
        foreach (LdbGame.PlayerParams pp in ldb_game.stock_bonus_list)
        {
            if (ldb_game.CalcTotalBonus(pp) > 0)
            {
                Debug.Log("bonus(" + count_find + ")");
                count_bonus++;
            }
            count_find++;
        }
        Debug.Log("count_bonus:" + count_bonus);
    }

    void test_connecting()
    {
        Debug.Log("*** connecting ***");

        // The popup opens at z = -5 with this sequence as its owner; its ConnectingProgress
        // component drives the bar.
        GameObject popup_obj = SequenceManager.Instance.OpenPopupFromSeqBase("ui_popup_connecting", new Vector3(0, 0, -5), this);
        comp_prog = popup_obj.GetComponent<ConnectingProgress>();

        comp_prog.ShowProgressBar();

        // Started only after comp_prog has been assigned above, because the coroutine uses it
        // straight away.
        StartCoroutine(_test_progress());
    }

    IEnumerator _test_progress()
    {
        float progress = 0.0f;
        while (progress < 1.0f)
        {
            // At 0.125 per second the bar takes about 8 seconds to fill; the clamp makes the last
            // value exactly 1.0, which ends the loop.
            progress += 0.125f * Time.deltaTime;
            if (progress > 1.0f)
            {
                progress = 1.0f;
            }
            comp_prog.SetProgress(progress);
            yield return null;
        }
    }

    void test_restart()
    {
        Debug.Log("*** restart ***");
        SequenceManager.Instance.RestartFromLogin();
    }

    void test_message()
    {
        LdbMessage ldb_message = LDBManager.Instance.GetTable<LdbMessage>();

        // Messages 0 to 5 are fetched and logged in order.
        Debug.Log(ldb_message.GetMessage(0));
        Debug.Log(ldb_message.GetMessage(1));
        Debug.Log(ldb_message.GetMessage(2));
        Debug.Log(ldb_message.GetMessage(3));
        Debug.Log(ldb_message.GetMessage(4));
        Debug.Log(ldb_message.GetMessage(5));
    }

    void test_verup()
    {
        WarningManager.Instance.PopupWarning("バージョンアップしてください", true);
        // jump_to_store is registered with the argument 0; it opens a store page URL and then
        // quits the application.
        WarningManager.Instance.SetDelegate(jump_to_store, 0);
    }

    void jump_to_store(int n)
    {
        Debug.Log("*** jump to store ***");
        Application.OpenURL("market://details?q=pname:jp.co.belvotia.ghosthouselite/");
        Application.Quit();
    }

    void test_uniform_color_func()
    {
    }

    void test_friend_increase()
    {
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        // The callback is set before the request is made, so it is in place when the request
        // finishes; both increase tests share _delegate_test_increase.
        ldb_user.onFriendMaxIncreaseFinish = _delegate_test_increase;
        // Pays with the GOLDEN_BALL item, with an amount of 1.
        ldb_user.FriendMaxIncrease(LdbUser.ItemId.GOLDEN_BALL, 1);
    }

    void test_playermax_increase()
    {
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();
        ldb_user.onPlayerMaxIncreaseFinish = _delegate_test_increase;
        ldb_user.PlayerMaxIncrease(LdbUser.ItemId.GOLDEN_BALL, 1);
    }

    void _delegate_test_increase(bool is_error)
    {
        if (is_error)
        {
            Debug.Log("**** Increase Error!!! ****");
        }
        else
        {
            Debug.Log("**** Increase DONE! ****");
        }
    }

    void test_calc_param()
    {
    }

    void test_tp_recover_local()
    {
        LdbUser ldb_user = LDBManager.Instance.GetTable<LdbUser>();

        ldb_user.RecoveryTpLocal();
    }

    void test_atom()
    {
        Debug.Log("**** Test Atom ****");
        AtomManager atom = AtomManager.Instance;

        // CheckJizenCode returns its result as a string through atom_delegate.
        atom.CheckJizenCode(atom_delegate);
    }

    void atom_delegate(string code)
    {
        Debug.Log("invite_code=" + code);
    }

    void atom_check_delegate(int user_id)
    {
        Debug.Log("invite user_id=" + user_id);
    }

    void atom_check_campaign_delegate(string rcd)
    {
        Debug.Log("campaign = " + rcd);
    }

    public void TouchSound()
    {
        Debug.Log("**** Touch Sound ****");
        // The SE, title BGM and BGM downloads are all started one after another.
        SoundManager.Instance.StartSeDownload();
        SoundManager.Instance.StartBgmTitleDownload();
        SoundManager.Instance.StartBgmDownload();
    }
    public void TouchSound2()
    {
        Debug.Log("**** Touch Sound 2 ****");
        SoundManager.SeId se = (SoundManager.SeId)se_req_id;
        // The SE started here is stopped by TouchSound3.
        SoundManager.Instance.StartExpSe();
    }
    public void TouchSound3()
    {
        Debug.Log("**** Touch Sound 3 ****");
        SoundManager.Instance.StopExpSe();
    }
    public void TouchSound4()
    {
        Debug.Log("**** Touch Sound 4 ****");
        SoundManager.Instance.ReleaseBgmTitle();
    }

    public void TouchReward()
    {
        Debug.Log("**** Touch Reward ****");
        NetworkManager nm = NetworkManager.Instance;

        NwCmdRewardRequire cmd = nm.GetCmd<NwCmdRewardRequire>();

        int reward_type = 1;
        LdbPresent.Present pre;
        pre = new LdbPresent.Present();
        // UnityEngine.Random.Range with int arguments excludes the upper bound, so the id falls in
        // 0 to 99999.
        pre.present_id = UnityEngine.Random.Range(0, 100000);
        Debug.Log("rnd=" + pre.present_id);
        pre.icon_id = 1;
        pre.name = "DebugPlayer";
        pre.explanation = "Debug Player Reward";
        pre.type = LdbPresent.PresentType.Player;
        pre.param = 100;
        pre.num = 1;
        // The locally built Player present, with param 100 and num 1, is sent with reward_type 1.
        cmd.ExecCmd(reward_type, pre);

    }




}
