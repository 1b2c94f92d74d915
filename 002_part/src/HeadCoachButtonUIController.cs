/*
 * Shows the head coach skill for one side. This means a cut-in panel with long and short
 * background animations and, on the own side only, a charge button with a fill gauge, a glow and a
 * label of remaining uses. Start registers both clips on the Animation component, resets the panel
 * and sets up the button. isEnemy mirrors the layout through sign and skips all the button
 * visuals. The button methods are the states charging, charged, sustaining and sustain done, and
 * HCOButtonSustainDone lowers the use count and sets HasFinished once it reaches zero. Each Set...
 * getter finds the side's coach skill id in the LdbGame table and reads one field from
 * LoadHeadCoachSkill, giving 0 or an empty string when there is no skill.
 */
using UnityEngine;
using System.Collections;

public class HeadCoachButtonUIController : MonoBehaviour {

    /// <summary>
    /// 全体パネル.
    /// </summary>
    [SerializeField]
    public GameObject _panel;

    /// <summary>
    /// プレートパネル.
    /// </summary>
    [SerializeField]
    public GameObject _plate;

    /// <summary>
    /// STRINGパネル.
    /// </summary>
    [SerializeField]
    public GameObject _string;

    /// <summary>
    /// KANTOKUパネル.
    /// </summary>
    [SerializeField]
    public GameObject _coach;

    /// <summary>
    /// スキル名称ラベル.
    /// </summary>
    public UILabel skill_name;

    /// <summary>
    /// スキル説明文ラベル.
    /// </summary>
    public UILabel skill_info;
    

    /// <summary>
    /// Sprite.
    /// </summary>
    private UISprite mTargetSprite = null;

    /// <summary>
    /// HCOスキル発動演出終了したか.
    /// </summary>
    public bool HasHCOAnimDone = false;

    /// <summary>
    /// スキル発動時カメラの火花☆.
    /// </summary>
    public GameObject ControlEffect_myTeam;
    
    /// <summary>
    /// ロングバージョンの監督スキル背景演出.
    /// </summary>
    public AnimationClip longAnim = null;
    
    /// <summary>
    /// ショートバージョンの監督スキル背景演出.
    /// </summary>
    public AnimationClip shortAnim = null;
    
    /// <summary>
    /// 画面左右logic判断.
    /// </summary>
    public bool isEnemy = false;

    /// <summary>
    /// (300/300)場合、充電の演出.
    /// </summary>
    public GameObject button_effct = null;

    /// <summary>
    /// 監督スキル充電完了前のパネル.
    /// </summary>
    public GameObject foreground = null;

    /// <summary>
    /// 監督スキル試用可能数值.
    /// </summary>
    public UILabel HCOCountLabel = null;

    /// <summary>
    /// 監督スキル充電満タンの時のパネル.
    /// </summary>
    public GameObject foreground_light = null;

    /// <summary>
    /// 監督スキル背景.
    /// </summary>
    public GameObject background = null;
    
    /// <summary>
    /// Cached in InitHCOButtonUI, and only on the own side. The charge and sustain methods use
    /// these only under the same !isEnemy check.
    /// </summary>
    private UISprite button = null; 
    private UISprite lightbutton = null;
    private UISprite bg = null;

    /// <summary>
    /// Backing field of HasFinished. InitHCOButtonUI clears it, and it is set when count reaches 0.
    /// </summary>
    private bool hasFinished = false;

	/// <summary>
	/// Loaded from the skill table in InitHCOButtonUI, lowered by HCOButtonSustainDone, and never
	/// allowed below 0.
	/// </summary>
	private int count = 0; // 監督スキル試用可能回数

	/// <summary>
	/// Mirrors the short-layout x positions. Example: a plate x of 160 becomes −160 on the enemy
	/// side.
	/// </summary>
	private int sign = 1;

	
	
	// Use this for initialization
	void Start () {

		// The clips are registered under the names that the Play, Stop and IsPlaying calls below
		// use.
		GetComponent<Animation>().AddClip(longAnim,"LongAnimation");
        GetComponent<Animation>().AddClip(shortAnim, "ShortAnimation");

        // Initialize runs before the button setup. Both branches call InitHCOButtonUI, and only
        // the sign differs.
        Initialize();
        if(isEnemy)
        {
            sign = -1;
            InitHCOButtonUI();
        }else
        {
            InitHCOButtonUI();
        }

    }

	// Update is called once per frame
	void Update () {
        
        // While a sprite is held, it is flagged as changed every frame so NGUI redraws it. After
        // either start method this is the plate sprite, until Initialize clears it.
        if (null != mTargetSprite)
        {
            mTargetSprite.MarkAsChanged();
        }
    }

    /// <summary>
    /// 全て画面から消した後、非常時対策&初期位置に戻す.
    /// </summary>
    public void Initialize()
    {
        // Clears the held sprite, hides the panel and restores the long-layout positions and the
        // white line, which the short version moves and hides.
        StopAnimationEvent();
        _panel.SetActive(false);
        skill_name.text = string.Empty;
        skill_info.text = string.Empty;
        _panel.transform.localPosition = new Vector3(0.0f,-19.0f,0.0f);
        _plate.transform.localPosition = new Vector3(-1.0f,62.0f,1.0f);
        _panel.transform.Find("WhiteLine").gameObject.SetActive(true);
    }

    /// <summary>
    /// 監督スキルの背景をSTOP.
    /// </summary>
    private void StopAnimationEvent()
    {
        mTargetSprite = null;
    }

    /// <summary>
    /// 監督スキルの背景をSTOPコール.
    /// </summary>
    public void StopAnimation()
    {
        //監督スキルの背景
        Animation anim = GetComponent<Animation>();
        // Stops whatever clip is playing and hides the panel. The held sprite stays set.
        if( anim.isPlaying )
        {
            anim.Stop();
        }
        _panel.SetActive(false);
    }

    /// <summary>
    /// 監督スキルの背景をLONG表示.
    /// </summary>
    public void StartHCOSkillAnimationLong(string _name,string _info)
    {
        // If the camera spark effect is still animating, its Panel child is hidden before the
        // cut-in starts.
        if (ControlEffect_myTeam.GetComponent<Animation>().isPlaying) ControlEffect_myTeam.transform.Find("Panel").gameObject.SetActive(false);
        // This stays false until _waitHCOSkillAnimationLongEnd sees LongAnimation stop.
        HasHCOAnimDone = false;
        Initialize();
        //既に他の演出がコールされた場合、自動キャンセル
        StopCoroutine("_waitKantokuSkillAnimationShortEnd");
        //背景演出Revert
        GetComponent<Animation>().Stop("LongAnimation");
        // Stopping first makes Play start the clip from its beginning even if it was already
        // running.
        GetComponent<Animation>().Play("LongAnimation");
        //監督スキルの背景
        mTargetSprite = _string.GetComponent<UISprite>();
        mTargetSprite.spriteName = "game_text_cont14";
        skill_name.text = _name;
        skill_info.text = _info;
        mTargetSprite.MakePixelPerfect();
        mTargetSprite = _coach.GetComponent<UISprite>();
        mTargetSprite.spriteName = "game_cont_kantoku";
        mTargetSprite.MakePixelPerfect();
        mTargetSprite = _plate.GetComponent<UISprite>();
        // The plate sprite is chosen by side.
        if(isEnemy){
            mTargetSprite.spriteName = "game_cont_base_p";
        }
        else{
            mTargetSprite.spriteName = "game_cont_base_y";
        }
        mTargetSprite.MakePixelPerfect();
        // The panel is turned on only after all three sprites and both labels are set.
        _panel.SetActive(true);
        _plate.GetComponent<UISprite>().color = Color.white;
        //スキルが待機状態であることの確認は監督側で行う
        StartCoroutine(_waitHCOSkillAnimationLongEnd());
    }

	/// <summary>
	/// 監督スキルの背景をSHORT表示.
	/// </summary>
	public void StartHCOSkillAnimationShort()
	{
	    // Same spark-effect handling as the long version. The sound effect plays only when a
	    // SoundManager instance exists.
	    if (ControlEffect_myTeam.GetComponent<Animation>().isPlaying) ControlEffect_myTeam.transform.Find("Panel").gameObject.SetActive(false);
        if(SoundManager.Instance) SoundManager.Instance.PlaySE(SoundManager.SeId.ButtonTactics);
        //既に他の演出がコールされた場合、自動キャンセル
        StopCoroutine("_waitKantokuSkillAnimationShortEnd");
        //背景演出Revert
        GetComponent<Animation>().Stop("ShortAnimation");
        // Restarts ShortAnimation from the beginning. Unlike the long version, this does not call
        // Initialize, so HasHCOAnimDone keeps its value and both labels are emptied here.
        GetComponent<Animation>().Play("ShortAnimation");
        //監督スキルの背景
        mTargetSprite = _string.GetComponent<UISprite>();
        mTargetSprite.spriteName = "game_text_cont07";
        mTargetSprite.MakePixelPerfect();
        skill_info.text = string.Empty;
        skill_name.text = string.Empty;
        mTargetSprite = _coach.GetComponent<UISprite>();
        mTargetSprite.spriteName = "game_cont_kantoku 1";
        mTargetSprite.MakePixelPerfect();
        mTargetSprite = _plate.GetComponent<UISprite>();
        mTargetSprite.spriteName = "game_cont_base 2";
        mTargetSprite.MakePixelPerfect();
        
        // Own side places the plate at (160, 76) and the panel at (−320, −19). The enemy side uses
        // (−160, 76) and (320, −19). Initialize moves them back to (−1, 62) and (0, −19).
        _plate.transform.localPosition = new Vector3(sign * 160.0f,76.0f,1.0f);
        _panel.transform.localPosition = new Vector3(sign * -320.0f,-19.0f,0.0f);
        _panel.transform.Find("WhiteLine").gameObject.SetActive(false);
        _panel.SetActive(true);
        if(isEnemy){
            // The plate tint depends on the side.
            _plate.GetComponent<UISprite>().color = new Color(225.0f,0.0f,216.0f,255.0f);
        }
        else{
            _plate.GetComponent<UISprite>().color = new Color(225.0f,198.0f,0.0f,255.0f);
        }
        
	}
	
	/// <summary>
	/// 監督スキルの背景(演出終了するまで待機)
	/// </summary>
	IEnumerator _waitHCOSkillAnimationLongEnd()
	{
	    //背景アニメーション待機コルーチン
        Animation anim = GetComponent<Animation>();
        // 背景アニメーションが終わるまで待つ.
        while( anim.IsPlaying("LongAnimation") )
        {
            // Polls once per frame until the long clip ends, then marks the cut-in as done.
            yield return null;// メインスレッドに制御を渡す
        }
        // 演出終わり.
        HasHCOAnimDone = true;
	}

	/// <summary>
	/// 監督スキルの背景.
	/// </summary>
	IEnumerator _waitHCOSkillAnimationShortEnd()
	{
	    //背景アニメーション待機コルーチン
        Animation anim = GetComponent<Animation>();
        // 背景アニメーションが終わるまで待つ.
        while( anim.IsPlaying("ShortAnimation") )
        {
            // Only waits for the short clip and sets no flag afterward.
            yield return null;// メインスレッドに制御を渡す
        }
	}

    
    /// <summary>
    /// 監督スキル使用が完了してるか.
    /// </summary>
    /// <value><c>true</c> if has finished; otherwise, <c>false</c>.</value>
    public bool HasFinished
    {
        // A plain accessor over hasFinished.
        get
        {
            return hasFinished;
        }
        set
        {
            hasFinished = value;
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void InitHCOButtonUI()
    {
        // Re-reads the use count from the skill table on every call, so calling this again
        // restores the full count.
        count = this.SetHCOSkillUsableTimes();

        this.HasFinished = false;
        
        
        // The enemy side stops after the count and flag, because the button objects are not cached
        // for it.
        if(!isEnemy)
        {
        // 初期化
        button = foreground.GetComponent<UISprite>();
        lightbutton = foreground_light.GetComponent<UISprite>();
        bg = background.GetComponent<UISprite>();

        // Both gauge layers start empty. SetFillAmount fills them later.
        button.fillAmount = 0.0f;
        lightbutton.fillAmount = 0.0f;
        
        button_effct.SetActive(false); 
        foreground_light.SetActive(false);        
        
            
        // 回数UIの初期化
        HCOCountLabel.text = "あと" + count.ToString() + "回";
        // 監督スキル上限値反映
        this.HCOButtonCharge();
        // The background ends visible after the charging look is applied.
        background.SetActive(true);
        }

    }       

    /// <summary>
    /// 監督スキル充電中のアクション.
    /// </summary>
    public void HCOButtonCharge()
    {

        // Charging look: grey button, white count label, glow and back effect hidden.
        if(!isEnemy)
        {
            foreground.SetActive(true);
            
            //BUTTONのカラーをグレーにする
            button.color=Color.gray;
            // 値表示のカラーを変更する
            HCOCountLabel.color=Color.white;
            
            foreground_light.SetActive(false);
            // ウラ面を表示非表示
            button_effct.SetActive(false);
            background.SetActive(true);
            bg.color = Color.white;
           
        }
    }

    /// <summary>
    /// 監督スキル充電終了、表面と表面発光これを重ねて表示する.
    /// </summary>
    public void HCOButtonChargeDone()
    {
           
        // The enemy side only plays the short cut-in. The own side switches to the charged look
        // first, then plays it.
        if(isEnemy)
        {
         StartHCOSkillAnimationShort();
        }else
        {

        foreground.SetActive(true);
        
        // ボタンの色を表裏切り替える
        button.color = Color.white;
        // 値表示のカラーを変更する
        HCOCountLabel.color = new Color(225.0f,198.0f,0.0f);
        // 裏面表示非表示
        foreground_light.SetActive(false);

        // 裏面表示非表示
        button_effct.SetActive(true);
        background.SetActive(true);
        bg.color = Color.white;

        StartHCOSkillAnimationShort();
        }
    }

    /// <summary>
    /// 監督スキル補正中のアクションを現示する、表面非表示、表面発光へ切り替えて表示する.
    /// </summary>
    public void HCOButtonSustain()
    {
        // Sustaining look: the plain foreground is swapped for the glowing one and the back effect
        // is shown.
        if(!isEnemy)
        {
        background.SetActive(true);
        bg.color = Color.white;
        
        foreground.SetActive(false);
        foreground_light.SetActive(true);
        // ボタンの色を表裏切り替える
        lightbutton.color = Color.white;
        // 値表示のカラーを変更する
        HCOCountLabel.color = new Color(225.0f,198.0f,0.0f);
        // 裏面表示非表示
        button_effct.SetActive(true);
        
        }
    }

    /// <summary>
    /// 監督スキル補正完了のアクション、表面表示、表面発光非表示へ切り替えて表示しする.
    /// </summary>
    public void HCOButtonSustainDone()
    {
        
        // 一個だけ回数減らします
        count = count <= 0 ? 0 : count - 1;
        // Example: count 1 becomes 0 and marks the skill finished. Count 0 stays 0 and sets the
        // flag again.
        if(count == 0)
        {
            // 監督スキル使用回数０の場合、最後の試用が完了したマーク
            hasFinished = true;
        }
        
        if(!isEnemy)
        {


        // Done look: both foregrounds are hidden and the count label is refreshed with the lowered
        // count.
        background.SetActive(true);
        bg.color = Color.white;
        
        foreground.SetActive(false);
        foreground_light.SetActive(false);
        // ボタンの色を表裏切り替える
        button.color = Color.white;
        // 値表示のカラーを変更する
        HCOCountLabel.color = Color.white;
        // 裏面表示非表示
        button_effct.SetActive(false);
        // 回数ラベルの値を更新
        // 回数UIの更新
        HCOCountLabel.text = "あと" + count.ToString() + "回";
        }
    }

    /// <summary>
    /// 値ゲージ状況.
    /// </summary>
    public void SetFillAmount(float percent)
    {
        // Own side only. Both layers get the same fill, so the visible one matches whichever is
        // active.
        if(!isEnemy)
        {
            
        // 猶予時間ゲージ量子調整
        foreground.GetComponent<UISprite>().fillAmount = percent;
        foreground_light.GetComponent<UISprite>().fillAmount = percent;
        }
    }

    /// <summary>
    /// 監督スキル猶予時間取得.
    /// </summary>
    public int SetFirstChargeTime()
    {
        // Returns the skill's lead time, or 0 when the side has no coach skill.
        int time = 0;

        LoadHeadCoachSkill headCoachSkillTable = LoadHeadCoachSkill.Instance;

        // ロード済ヘッドコーチスキルIDを取得
        int skillID = GetHeadCoachSkillId();

        // −1 comes from GetHeadCoachSkillId when no skill is set, so the table is not queried.
        if (skillID != -1)
        {
            // ヘッドコーチスキルIDが-1じゃない場合、猶予時間を取る
            time = headCoachSkillTable.GetSkillInfo(skillID).leadTime;
        }

        return time;
    }

    /// <summary>
    /// 監督スキル持続時間.
    /// </summary>
    public int SetSustainTime()
    {
        // Returns the duration field, or 0 without a skill.
        int time = 0;

        LoadHeadCoachSkill headCoachSkillTable = LoadHeadCoachSkill.Instance;

        // ロード済ヘッドコーチスキルIDを取得
        int skillID = GetHeadCoachSkillId();

        if (skillID != -1)
        {
            // ヘッドコーチスキルIDが-1じゃない場合、持続時間を取る
            time = headCoachSkillTable.GetSkillInfo(skillID).duration;
        }

        return time;
    }

    /// <summary>
    /// 監督スキル再充電時間.
    /// </summary>
    public int SetReChargeTime()
    {
        // Returns the interval field, or 0 without a skill.
        int time = 0;

        LoadHeadCoachSkill headCoachSkillTable = LoadHeadCoachSkill.Instance;

        // ロード済ヘッドコーチスキルIDを取得
        int skillID = GetHeadCoachSkillId();

        if (skillID != -1)
        {
            // ヘッドコーチスキルIDが-1じゃない場合、再充電時間を取る
            time = headCoachSkillTable.GetSkillInfo(skillID).interval;
        }

        return time;
    }

    /// <summary>
    /// 監督スキル名前を取得.
    /// </summary>
    public string SetHeadCoachSkillName()
    {
        // Returns the skill name, or an empty string without a skill.
        string s = string.Empty;

        LoadHeadCoachSkill headCoachSkillTable = LoadHeadCoachSkill.Instance;

        // ロード済ヘッドコーチスキルIDを取得
        int skillID = GetHeadCoachSkillId();

        if (skillID != -1)
        {
            // ヘッドコーチスキルIDが-1じゃない場合、名前を取る
            s = headCoachSkillTable.GetSkillInfo(skillID).name;
        }

        return s;
    }

    /// <summary>
    /// 監督スキル説明文字を取得.
    /// </summary>
    public string SetHeadCoachSkillDescription()
    {
        // Returns the description, or an empty string without a skill.
        string s = string.Empty;

        LoadHeadCoachSkill headCoachSkillTable = LoadHeadCoachSkill.Instance;

        // ロード済ヘッドコーチスキルIDを取得
        int skillID = GetHeadCoachSkillId();

        if (skillID != -1)
        {
            // ヘッドコーチスキルIDが-1じゃない場合、説明文を取る
            s = headCoachSkillTable.GetSkillInfo(skillID).description;
        }

        return s;
    }


	/// <summary>
	/// 監督スキル使用回数.
	/// </summary>
	public int SetHCOSkillUsableTimes()
	{
	    // 使用回数初期化
        int numberOfUse = 0;
                
        // The count field seeds the count field of this class in InitHCOButtonUI. It is 0 without
        // a skill, which gives 0 uses.
        LoadHeadCoachSkill headCoachSkillTable = LoadHeadCoachSkill.Instance;
        
        // ロード済ヘッドコーチスキルIDを取得
        int skillID = GetHeadCoachSkillId();

        if (skillID != -1)
        {
            // ヘッドコーチスキルIDが-1じゃない場合、使用可能回数を取る
            numberOfUse = headCoachSkillTable.GetSkillInfo(skillID).count;
        }

        return numberOfUse;
	}       

    
    
    //-----------こちらは監督スキルに縁しない共通的な項目--------------- 
    
    /// <summary>
    /// Ispauseか否か.
    /// </summary>
    private bool IsPause()
    {
        // Looks up the parent MainGame on every call and asks its manager for the pause state.
        MainGame main_game = NGUITools.FindInParents<MainGame>(this.gameObject);
        return main_game._manager.IsPause();
    }
    
    //-------------------------------------------------------------------  


    /// <summary>
    /// [GameTableに基づき、監督スキルIDを取得]
    /// </summary>
    public int GetHeadCoachSkillId()
    {
        // Picks the own or opponent coach entry from the LdbGame master table according to
        // isEnemy.
        LdbGame ldbGame = LDBManager.Instance.GetTable<LdbGame>();//マスタデータ
        LdbGame.GamePlayer gamePlayer;

        // 味方の場合
        if(!isEnemy)
        {
            gamePlayer = ldbGame.my_coach_player;
        }
        else // 敵の場合
        {
            gamePlayer = ldbGame.op_coach_player;
        }

        int skillID = gamePlayer.skill_coach;

        // Any id at or below 0 becomes −1, which every getter above treats as no skill. Example: 0
        // becomes −1 and 12 stays 12.
        return skillID > 0 ? skillID : -1;
    }





}
