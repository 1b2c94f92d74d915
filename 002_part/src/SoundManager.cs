using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class SoundManager : MonoBehaviour {
	[SerializeField]
	public string cueSheetNameSE;

	[SerializeField]
	public string cueSheetNameBGM;

	[SerializeField]
	public string cueSheetNameBGMTitle;

	[SerializeField]
	public string cueSheetNameBGMTuto;

    private const int SE_HANDLER_MAX = 8;

    private static SoundManager instance;
	private static CriAtomSource se;
	private static CriAtomSource bgm;
	private static CriAtomSource bgm_title;
	private static CriAtomSource bgm_tuto;
	private CriAtomSource se_exp;
	private bool is_se_data_ready = false;
	private bool is_bgm_data_ready = false;
	private bool is_bgm_title_data_ready = false;
    private CriAtomSource[] se_handler = new CriAtomSource[SE_HANDLER_MAX];
    public float volume_managed_se = 1.0f;

	public GameObject criAtom;
	public GameObject criware;

    private string fname_bgm_acb = "CueSheet_BGM_1119.acb";
    private string fname_bgm_awb = "CueSheet_BGM_1119.awb";
    private string fname_se_acb = "CueSheet_SE_1119.acb";
	private string fname_se_awb = "CueSheet_SE.awb";
    private string fname_bgm_title_acb = "CueSheet_TitleBGM_1119.acb";
    private string fname_bgm_title_awb = "CueSheet_TitleBGM_1119.awb";
    private string fname_bgm_tuto_acb = "CueSheet_TutoBGM_1119.acb";
    private string fname_bgm_tuto_awb = "CueSheet_TutoBGM_1119.awb";
    private string sourceUrl;
    private string targetDir;
    private CriFsInstallRequest installRequest;

    public enum BgmId
    {
        Normal = 0,
        PreGame,
        Title,      
        Tutorial,
        Stop = -1   // 再生停止
    }

    static private BgmId cur_bgm_id = BgmId.Stop;

    public enum SeId
    {
        BallKick01,
        BallKick02,
        BallKick03,
        BallLongKick01,
        BallLongKick02,
        BallLongKick03,
        BallCatch,
        BallSave,
        BallShoot01,
        BallShoot02,
        BallShoot03,
        BallHeading,
        Taore,
        Whistle01,
        Whistle02,
        Whistle03,
        Whistle04,
        StadiumEnv,
        SupporterS,
        SupporterM,
        SupporterL,
        SupporterDispair,
        SupporterDispairSlow,
        SupporterOh,
        SupporterOhSlow,
        SupporterBoo,
        ButtonTactics,
        ButtonShoot,
        ButtonRetire,
        ButtonConfirm,
        VoiceKickoff,
        VoiceHalftime,
        VoiceTimeup,
        VoiceOffside,
        VoiceFoul,
        VoiceGoal,
        SkillCommon_1,
        SkillCommon_2,
        SkillOffense_3,
        SkillOffense_4,
        SkillOffense_5,
        SkillDefense_3,
        SkillDefense_4,
        SkillDefense_5,
        DefenseHokai,
        StockEffect,
        DefenseGuageDown,
        DefenseGuageUp,
        DefenseGuageOffset,
        DefenseGuageMove,
        Ok,
        Cancel,
        SetPlayerIcon,
        TapDirIcon,
        ChangePage,
        UserLevelUp,
        PlayerLevelUp,
        LeagueUp,
        LeagueDown,
        AreaClear,
        AreaComplete,
        AreaOpen,
        NewArea,
        GachaEffectShoot,
        GachaEffectFlash,
        GachaEffectFlame,
        GachaEffectStar1,
        GachaEffectStar3,
        GachaEffectStar5,
        IkuseiEffectTouch,
        IkuseiEffectFlash,
        IkuseiExplosion,
        PreGameEffect1,
        PreGameEffect2,
        PreGameEffect3,
        PreGameEffect4,
        PreGameEffect5,
        PreGameEffect6,
        FeverTime,
        ResultWin,
        ResultDraw,
        ResultLose,
        ResultAssho,
        PreGameTeamInfo,
        ActionName,
        DefBreakDark,
        DefBreakDamage1,
        DefBreakDamage2,
        DefBreakGauge,
        DefBreakEffect,
        FlashPlay,
        GachaStockEffect,
        ScoreEffect,
        ExpGaugeA,
        ExpGaugeB,
        ExpGaugeC,
        SkillSuccess,
        BaloonShoot,
        BaloonKimero,
    };

    private int[] se_req_ids = {
        47,48,49,50,51,52,21,22,70,71,72,
        41,17,38,39,
        87,88,
        10,27,
        25,23,35,34,
        13,12,
        18,31,
        6,29,32,
        0,1,2,3,4,5,58,54,55,56,57,59,60,61,68,66,82,83,
        15,
        75,
        30,
        20,
        77,
        19,
        86,
        62,
        53,
        45,44,
        64,65,80,81,69,74,73,
        63,
        78,
        36,16,76,
        7,
        8,
        89,
        9,
        8,
        84,
        43,
        79,
        94,
        91,
        92,
        37,
        93,
        96,
        97,
        98,
        99,
        100,
        101,
        102,
        95,
        103,
        104,
        105,
        106,
        107,
        108,
        109
    };

    public static SoundManager Instance {
        get { return instance; }
    }
    
    public bool IsSeDataReady { get { return is_se_data_ready; } }
    public bool IsBgmDataReady { get { return is_bgm_data_ready; } }
    public bool IsBgmTitleDataReady { get { return is_bgm_title_data_ready; } }

    void Awake() {
        is_other_music_playing = OtherAudioIsPlaying();


		criAtom.SetActive (true);
		criware.SetActive (true);

		instance = this;
        is_se_data_ready = false;
        is_bgm_data_ready = false;
        is_bgm_title_data_ready = false;

        CriAtomServer.instance.onApplicationPausePreProcess = onApplicationPausePreProcess;
        CriAtomServer.instance.onApplicationPausePostProcess = onApplicationPausePostProcess;

		se = gameObject.AddComponent<CriAtomSource> ();
		se.cueSheet = cueSheetNameSE;

        for (var i = 0; i < SE_HANDLER_MAX; i++ )
        {
            se_handler[i] = gameObject.AddComponent<CriAtomSource>();
            se_handler[i].cueSheet = cueSheetNameSE;
        }

		bgm = gameObject.AddComponent<CriAtomSource> ();
		bgm.cueSheet = cueSheetNameBGM;
        cur_bgm_id = BgmId.Stop;

		bgm_title = gameObject.AddComponent<CriAtomSource>();
		bgm_title.cueSheet = cueSheetNameBGMTitle;

		bgm_tuto = gameObject.AddComponent<CriAtomSource> ();
		bgm_tuto.cueSheet = cueSheetNameBGMTuto;

		se_exp = gameObject.AddComponent<CriAtomSource> ();
		se_exp.cueSheet = cueSheetNameSE;

        var platform = "ios";

        // プラットフォーム判定
#if UNITY_ANDROID
        platform = "android";
#endif

        // CRIWAREの準備 :初期化
        string AcfPath = CriWare.streamingAssetsPath + platform + "/SKTKS_sound.acf";
        CriAtomEx.RegisterAcf(null, AcfPath);
	}
	
	void Start () {
	}
	
	void OnDestroy(){
	}

	void Update () {
	}

	//================================================================
	// Function Public

    // SE を再生
    public void PlaySE( SeId _id )
	{
        if (!is_se_data_ready) return;
        int idx = se_req_ids[(int)_id];
		se.Play (idx);
	}

	// BGM を再生
	public void PlayBGM(BgmId bgm_id)
	{
        if (cur_bgm_id != bgm_id)
        {
            if (!is_other_music_playing)
            {
                bgm.Stop();
                bgm_title.Stop();
                bgm_tuto.Stop();
                if (bgm_id == BgmId.Title)
                {
                    bgm_title.Play(0);
                }
                else if (bgm_id == BgmId.Tutorial)
                {
                    bgm_tuto.Play(0);
                }
                else
                {
                    bgm.Play((int)bgm_id);
                }
                cur_bgm_id = bgm_id;
            }
        }
    }

    // BGM を停止
    public void StopBGM()
	{
        if (cur_bgm_id == BgmId.Title)
        {
            bgm_title.Stop();
        }
        else if (cur_bgm_id == BgmId.Tutorial)
        {
            bgm_tuto.Stop();
        }
        else
        {
            bgm.Stop();
        }
        cur_bgm_id = BgmId.Stop;
    }

	// SEの再生に使われている、CriAtomSourceのボリューム設定
	public float VolumeSE {
		get { return se.volume; }
		set { 
			se.volume = value;
		}
	}
	
	// BGMの再生に使われている、CriAtomSourceのボリューム設定
	public float VolumeBGM {
		get { return bgm.volume; }
		set { 
			bgm.volume = value;
            bgm_title.volume = value;
            bgm_tuto.volume = value;
        }
	}


    // SEのダウンロード
	public void StartSeDownload(){
		targetDir = Application.temporaryCachePath + "/";

		StartCoroutine (_se_download ());
	}

	IEnumerator _se_download(){
		sourceUrl = AssetBundleManager.Instance.getCRIWareUrl() + "sound/";

		// Check Files Existance
		if (!File.Exists (targetDir + fname_se_acb)) {
			yield return StartCoroutine (DownLoad (sourceUrl + fname_se_acb, fname_se_acb, targetDir));
		}

		CriAtom.AddCueSheet (cueSheetNameSE, targetDir + fname_se_acb, targetDir + fname_se_awb);
		is_se_data_ready = true;
	}

    public List<string> GetSEUrlsThatNeedToBeDownloaded() {
        List<string> l = new List<string>();
		
        if (!File.Exists(Application.temporaryCachePath + "/" + fname_se_acb))
        {
            l.Add(AssetBundleManager.Instance.getCRIWareUrl() + "sound/" + fname_se_acb);
        }

        return l;
    }

    // BGMのダウンロード
    public void StartBgmDownload()
    {
        if (!is_bgm_data_ready) {
            targetDir = Application.temporaryCachePath + "/";

            StartCoroutine (_bgm_download ());
        }
	}

	IEnumerator _bgm_download(){
		sourceUrl = AssetBundleManager.Instance.getCRIWareUrl() + "sound/";

		// Check Files Existance
		if (!File.Exists (targetDir + fname_bgm_acb)) {
			yield return StartCoroutine (DownLoad (sourceUrl + fname_bgm_acb, fname_bgm_acb, targetDir));
		}
		if (!File.Exists (targetDir + fname_bgm_awb)) {
			yield return StartCoroutine (DownLoad (sourceUrl + fname_bgm_awb, fname_bgm_awb, targetDir));
		}

		CriAtom.AddCueSheet (cueSheetNameBGM, targetDir + fname_bgm_acb, targetDir + fname_bgm_awb);
        is_bgm_data_ready = true;
    }

    public List<string> GetBGMUrlsThatNeedToBeDownloaded() {
        List<string> l = new List<string>();
		
        if (!File.Exists(Application.temporaryCachePath + "/" + fname_bgm_acb))
        {
            l.Add(AssetBundleManager.Instance.getCRIWareUrl() + "sound/" + fname_bgm_acb);
        }

        if (!File.Exists(Application.temporaryCachePath + "/" + fname_bgm_awb))
        {
            l.Add(AssetBundleManager.Instance.getCRIWareUrl() + "sound/" + fname_bgm_awb);
        }

        return l;
    }

    // Titleタイトルのダウンロード
    public void StartBgmTitleDownload()
    {
        targetDir = Application.temporaryCachePath + "/";

        StartCoroutine (_bgm_title_download());
	}

	IEnumerator _bgm_title_download(){
		sourceUrl = AssetBundleManager.Instance.getCRIWareUrl() + "sound/";

		// Check Files Existance
		if (!File.Exists (targetDir + fname_bgm_tuto_acb)) {

            while (true)
            {
                yield return StartCoroutine(DownLoad(sourceUrl + fname_bgm_tuto_acb, fname_bgm_tuto_acb, targetDir));
                if (is_download_error)
                {
                    bool isOk = false;
                    WarningManager.Instance.SetDelegate((int a) =>
                    {
                        isOk = true;
                    }, -1);
                    WarningManager.Instance.PopupWarning("通信エラー", "データがダウンロード\nできませんでした。", true);
                    while (!isOk)
                    {
                        yield return null;
                    }
                }
                else
                {
                    break;
                }
            }
		}

		if (!File.Exists (targetDir + fname_bgm_tuto_awb)) {
            while (true)
            {
                yield return StartCoroutine(DownLoad(sourceUrl + fname_bgm_tuto_awb, fname_bgm_tuto_awb, targetDir));
                if (is_download_error)
                {
                    bool isOk = false;
                    WarningManager.Instance.SetDelegate((int a) =>
                    {
                        isOk = true;
                    }, -1);
                    WarningManager.Instance.PopupWarning("通信エラー", "データがダウンロード\nできませんでした。", true);
                    while (!isOk)
                    {
                        yield return null;
                    }
                }
                else
                {
                    break;
                }
            }
		}
		if (!File.Exists (targetDir + fname_bgm_title_acb)) {
            while (true)
            {
                yield return StartCoroutine(DownLoad(sourceUrl + fname_bgm_title_acb, fname_bgm_title_acb, targetDir));
                if (is_download_error)
                {
                    bool isOk = false;
                    WarningManager.Instance.SetDelegate((int a) =>
                    {
                        isOk = true;
                    }, -1);
                    WarningManager.Instance.PopupWarning("通信エラー", "データがダウンロード\nできませんでした。", true);
                    while (!isOk)
                    {
                        yield return null;
                    }
                }
                else
                {
                    break;
                }
            }
		}
		if (!File.Exists (targetDir + fname_bgm_title_awb)) {
            while (true)
            {
                yield return StartCoroutine(DownLoad(sourceUrl + fname_bgm_title_awb, fname_bgm_title_awb, targetDir));
                if (is_download_error)
                {
                    bool isOk = false;
                    WarningManager.Instance.SetDelegate((int a) =>
                    {
                        isOk = true;
                    }, -1);
                    WarningManager.Instance.PopupWarning("通信エラー", "データがダウンロード\nできませんでした。", true);
                    while (!isOk)
                    {
                        yield return null;
                    }
                }
                else
                {
                    break;
                }
            }
		}

		CriAtom.AddCueSheet (cueSheetNameBGMTitle, targetDir + fname_bgm_title_acb, targetDir + fname_bgm_title_awb);
        CriAtom.AddCueSheet (cueSheetNameBGMTuto, targetDir + fname_bgm_tuto_acb, targetDir + fname_bgm_tuto_awb);
		is_bgm_title_data_ready = true;
	}


    public void ReleaseBgmTitle()
    {
        CriAtom.RemoveCueSheet(cueSheetNameBGMTitle);
        is_bgm_title_data_ready = false;
    }

    public List<string> GetTitleBGMUrlsThatNeedToBeDownloaded() {
        List<string> l = new List<string>();
		
        if (!File.Exists(Application.temporaryCachePath + "/" + fname_bgm_tuto_acb))
        {
            l.Add(AssetBundleManager.Instance.getCRIWareUrl() + "sound/" + fname_bgm_tuto_acb);
        }

        if (!File.Exists(Application.temporaryCachePath + "/" + fname_bgm_tuto_awb))
        {
            l.Add(AssetBundleManager.Instance.getCRIWareUrl() + "sound/" + fname_bgm_tuto_awb);
        }

        if (!File.Exists(Application.temporaryCachePath + "/" + fname_bgm_title_acb))
        {
            l.Add(AssetBundleManager.Instance.getCRIWareUrl() + "sound/" + fname_bgm_title_acb);
        }

        if (!File.Exists(Application.temporaryCachePath + "/" + fname_bgm_title_awb))
        {
            l.Add(AssetBundleManager.Instance.getCRIWareUrl() + "sound/" + fname_bgm_title_awb);
        }

        return l;
    }

    public CriAtomSource SeHandler(int ch)
    {
        if( ch == -1 )
        {
            return null;
        }
        return se_handler[ch];
    }
    
    public int PlayManagedSe( SeId id )
    {
        return PlayManagedSePitch( id, 0f );
    }
    // SE 再生（制御したい人用）
    public int PlayManagedSePitch(SeId id, float _pitch)
    {
        var idx = se_req_ids[(int)id];
        var ch = getChannel();
        if (ch != -1)
        {
            se_handler[ch].volume = volume_managed_se;
            se_handler[ch].Play(idx);
        }
        SetPitchManagedSe(ch, _pitch);
        return ch;
    }

    // SE 停止（制御したい人用）
    public void StopManagedSe( int ch )
    {
        if (ch != -1)
        {
            se_handler[ch].Stop();
        }
    }

    // SE 音量（制御したい人用）
    public void SetVolumeManagedSe( int ch, float _vol )
    {
        if (ch != -1)
        {
            se_handler[ch].volume = _vol;
        }
    }

    public float GetVolumeManagedSe( int ch )
    {
        if (ch != -1)
        {
            return se_handler[ch].volume;
        }
        return -1f;
    }

    // SE ピッチ（制御したい人用）
    public void SetPitchManagedSe(int ch, float _pitch)
    {
        if (ch != -1)
        {
            se_handler[ch].pitch = _pitch;
        }
    }

    public float GetPitchManagedSe(int ch)
    {
        if (ch != -1)
        {
            return se_handler[ch].pitch;
        }
        return 0f;
    }

    // SE ステータス（制御したい人用）
    public CriAtomSource.Status GetStatusManagedSe( int ch )
    {
        return se_handler[ch].status;
    }

    // 再生チャンネルを探す
    private int getChannel()
    {
        var ch = -1;

        for (var i = 0; i < SE_HANDLER_MAX; i++ )
        {
            var handler = se_handler[i];

            if (handler.status != CriAtomSource.Status.Playing &&
                handler.status != CriAtomSource.Status.Prep)
            {
                ch = i;
                break;
            }
        }
        return ch;
    }


    //----------------------------------------------------------------
    // 経験値歯車用のSE再生
	public void StartExpSe() {
        var idx = se_req_ids[(int)SeId.ExpGaugeA];
        se.volume = volume_managed_se;
        exp_playback = se.Play(idx);

        exp_se_stop_flag = false;

        StartCoroutine(_exp_se());
	}
    private bool exp_se_stop_flag;

    public void StopExpSe()
    {
        exp_se_stop_flag = true;
    }

    private CriAtomExPlayback exp_playback;

    IEnumerator _exp_se()
    {
        // wait until stop is requested.
        while (!exp_se_stop_flag)
        {
            yield return null;
        }

        exp_playback.SetNextBlockIndex(1);
    }

    //-----------------------------------------------------------
    private static bool otherAudioIsPlayingOnPausePreProcess = false;

    private static bool is_other_music_playing;

    public void checkOtherAudioIsPlaying()
    {
        is_other_music_playing = OtherAudioIsPlaying();
    }

    public static void onApplicationPausePreProcess(bool pause)
    {
        if (!pause)
        {
            otherAudioIsPlayingOnPausePreProcess = OtherAudioIsPlaying();
        }
    }

    public static void onApplicationPausePostProcess(bool pause)
    {
        if (!pause) {
            if (otherAudioIsPlayingOnPausePreProcess)
            {
                is_other_music_playing = true;
            }
            else
            {
                is_other_music_playing = false;
            }
        }
        if (cur_bgm_id != BgmId.Stop && !is_other_music_playing)
        {
            if (cur_bgm_id == BgmId.Title)
            {
                bgm_title.Pause(pause);
            }
            else if (cur_bgm_id == BgmId.Tutorial)
            {
                bgm_tuto.Pause(pause);
            }
            else
            {
                bgm.Pause(pause);
            }
        }
    }

    private static bool OtherAudioIsPlaying()
    {
#if !UNITY_ANDROID || UNITY_EDITOR
        return false;
#else
        var clazz = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = clazz.GetStatic<AndroidJavaObject>("currentActivity");
        var context = activity.Call<AndroidJavaObject>("getApplicationContext");
        var audioManager = context.Call<AndroidJavaObject>("getSystemService", new object[] { "audio" });
        return audioManager.Call<bool>("isMusicActive");
#endif
    }

    //-----------------------------------------------------------
	/// ===================
	/// Private
	/// ===================

    private byte[] download_buffer = new byte[0x4000];
    private bool is_download_error = false;

	private IEnumerator DownLoad( string url, string file_name, string save_path )
    {
        is_download_error = false;
        var uwr = new UnityWebRequest(url);
        uwr.downloadHandler = new FileDownloadHandler(save_path + file_name, download_buffer);
        yield return uwr.Send();

        if (uwr.isError || uwr.responseCode >= 400)
        {
            //失敗したファイルを作ったなら削除する
            deleteCashedFile(file_name, save_path);
            is_download_error = true;
        }
    }

    private void deleteCashedFile(string file_name, string save_path)
    {
        try
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(save_path + file_name);
            if (fileInfo.Exists)
            {
                //読み取り専用属性がついていると削除できないため削除する
                if ((fileInfo.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                {
                    fileInfo.Attributes = System.IO.FileAttributes.Normal;
                }
                //ファイルを削除する
                fileInfo.Delete();
            }
        }
        catch
        {
        }
    }
}
