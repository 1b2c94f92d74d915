/*
 * Shows the instruction panels for the own team and the enemy. The own-team panel can carry a
 * countdown gauge. effectTimeMax and effectTimeRest hold one slot per entry of spriteNameTable,
 * and Initialize allocates and zeroes them; it has to run before Update reads them. Update counts
 * down the remaining times while the match is not paused, then drives any visible gauge from the
 * slot at select_no. When that gauge reaches zero, it calls onEffectTimeFinish once and clears it.
 * The enemy panel maps its instruction numbers to table indices and hides its gauge.
 */
using UnityEngine;

/// <summary>
/// 指示パネル.
/// </summary>
public class DirectionPanel : MonoBehaviour
{
    /// <summary>
    /// Callback run when a shown gauge runs out. It is cleared after one call.
    /// </summary>
    public delegate void OnEffectTimeFinish ();

    public OnEffectTimeFinish onEffectTimeFinish;

    /// <summary>
    /// 自チーム指示パネル.
    /// </summary>
    [SerializeField]
    public UISprite _panel_myTeam;

    /// <summary>
    /// 自チーム指示パネルのゲームオブジェクト.
    /// </summary>
    [SerializeField]
    public GameObject _go_myTeam;
    [SerializeField] public UISlider gauge_myTeam;

    /// <summary>
    /// 敵チーム指示パネル.
    /// </summary>
    [SerializeField]
    public UISprite _panel_enemy;

    /// <summary>
    /// 敵チーム指示パネルのゲームオブジェクト.
    /// </summary>
    [SerializeField]
    public GameObject _go_enemy;
    [SerializeField] public UISlider gauge_enemy;

    /// <summary>
    /// Taken in Awake from the nearest MainGame parent. It stays null when there is none.
    /// </summary>
    private MatchManager matchManager;
    private float[] effectTimeMax = null;
    private float[] effectTimeRest = null;

    // 引数から選んだ画像ファイルの名前
    private string[] spriteNameTable = new string[]{
                                        "icon_direction_text05", // 攻めろ
                                        "icon_direction_text06", // 耐えろ
                                        "icon_direction_text02", // 守れ 
                                        "icon_direction_text01", // 奪え 
                                        "icon_direction_text08", // スペアタック
                                        "icon_direction_text10", // スピードアタック
                                        "icon_direction_text07", // タフネスチャンス
                                        "icon_direction_text03", // 攻撃作戦
                                        "icon_direction_text04", // 防御作戦
                                        "icon_direction_text09", // パワーアタック
                                        };

    /// <summary>
    /// Both gauges in Update read this one index, which only the own-team setter assigns.
    /// </summary>
    private int select_no;
    
    
    void Awake()
    {
        MainGame game = NGUITools.FindInParents<MainGame>(gameObject);
        if(game != null) {
            matchManager = game._manager;
        }
    }

    void Update()
    {
        if(!matchManager.IsPause()) {
            for(int i=0; i<effectTimeRest.Length; i++) {
                if(effectTimeRest[i] > 0.0f) {
                    // Every slot counts down, not just the selected one. The drop is deltaTime ×
                    // timeScale, clamped at 0. Example: 3 seconds left with deltaTime 0.5 at
                    // timeScale 1 leaves 2.5.
                    effectTimeRest[i] = Mathf.Max(0.0f, effectTimeRest[i] - Time.deltaTime * Time.timeScale);
                }
            }
        }
        // The sliderValue > 0 guard stops updates once the gauge hits 0, so the timeout branch
        // runs once per countdown.
        if( gauge_myTeam.gameObject.activeSelf && gauge_myTeam.sliderValue > 0 )
        {
            gauge_myTeam.sliderValue = effectTimeRest[select_no] / effectTimeMax[select_no];
            // 時間切れ
            if( gauge_myTeam.sliderValue == 0 && onEffectTimeFinish != null )
            {
                // The callback is cleared right after it runs. A second gauge that reaches zero in
                // the same frame finds it null and does not call it again.
                onEffectTimeFinish();
                onEffectTimeFinish = null;
            }
        }
        
        if( gauge_enemy.gameObject.activeSelf && gauge_enemy.sliderValue > 0 )
        {
            // The enemy gauge also reads the own team's select_no slot.
            gauge_enemy.sliderValue = effectTimeRest[select_no] / effectTimeMax[select_no];
            // 時間切れ
            if( gauge_enemy.sliderValue == 0 && onEffectTimeFinish != null )
            {
                onEffectTimeFinish();
                onEffectTimeFinish = null;
            }
        }
    }

    /// <summary>
    /// The arrays are allocated only on the first call. Later calls just zero them and hide both
    /// panels.
    /// </summary>
    public void Initialize()
    {
        if(effectTimeMax == null) {
            effectTimeMax = new float[spriteNameTable.Length];
        }
        if(effectTimeRest == null) {
            effectTimeRest = new float[spriteNameTable.Length];
        }
        for(int i=0; i<effectTimeMax.Length; i++) {
            effectTimeMax[i] = 0.0f;
        }
        for(int i=0; i<effectTimeRest.Length; i++) {
            effectTimeRest[i] = 0.0f;
        }
        ClearDirectionMyTeam();
        ClearDirectionEnemy();
    }

    /// <summary>
    /// 味方チームの指示パネルを表示する.
    /// </summary>
    /// <param name="no">指示の番号.</param>
    public void SetDirectionMyTeam( int no )
    {
        select_no = no;
        //ゲームオブジェクトを表示させる
        _go_myTeam.SetActive( true );
        //所定の画像にする
        _panel_myTeam.spriteName = spriteNameTable[select_no];
        //ドット絵書き込み
        _panel_myTeam.MakePixelPerfect();
        // The overload without a time shows the panel with no gauge. A slider value of 0 also
        // keeps Update away from it.
        gauge_myTeam.sliderValue = 0f;
        gauge_myTeam.gameObject.SetActive(false);
    }

    public void SetDirectionMyTeam(int no, float time) {
        SetDirectionMyTeam(no);
        effectTimeMax[select_no] = time;
        // A slot that is still counting keeps its remaining time, and only its maximum changes.
        // Example: 4 of 10 seconds left, re-issued with 10, shows the gauge at 0.4.
        if(effectTimeRest[select_no] == 0.0f) {
            effectTimeRest[select_no] = time;
        }
        gauge_myTeam.sliderValue = effectTimeRest[select_no] / effectTimeMax[select_no];
        gauge_myTeam.gameObject.SetActive(true);
    }

    /// <summary>
    /// 味方チームの指示パネルを表示をなくす.
    /// </summary>
    public void ClearDirectionMyTeam()
    {
        //スライダーを0にする
        gauge_myTeam.sliderValue = 0f;
        // The slider is set to 0 before hiding, so a later show starts from an idle gauge.
        gauge_myTeam.gameObject.SetActive(false);
        //ゲームオブジェクトを非表示にする
        _go_myTeam.SetActive( false );
    }

    /// <summary>
    /// 敵チームの指示パネルを表示する.
    /// </summary>
    /// <param name="no">指示の番号.</param>
    public void SetDirectionEnemy( int no )
    {
        //指示内容によって選ぶ画像を変えておく
        int select_array = 0;
        
        // Enemy numbers 1 to 4 map to table indices 3, 8, 7 and 2. Any other number, including 0,
        // uses index 0.
        switch( no )
        {
        case 1:
            select_array = 3;
            break;
        case 2:
            select_array = 8;
            break;
        case 3:
            select_array = 7;
            break;
        case 4:
            select_array = 2;
            break;
        }

        //ゲームオブジェクトを表示させる
        _go_enemy.SetActive( true );
        //所定の画像にする
        _panel_enemy.spriteName = spriteNameTable[select_array];
        //ドット絵書き込み
        _panel_enemy.MakePixelPerfect();
        // The enemy panel is shown without a gauge, the same way as the own team's overload
        // without a time.
        gauge_enemy.sliderValue = 0f;
        gauge_enemy.gameObject.SetActive(false);
    }

    /// <summary>
    /// 敵チームの指示パネルを表示を消す.
    /// </summary>
    public void ClearDirectionEnemy()
    {
        //スライダーを0にする
        gauge_enemy.sliderValue = 0f;
        // This mirrors ClearDirectionMyTeam for the enemy side.
        gauge_enemy.gameObject.SetActive(false);
        //ゲームオブジェクトを非表示にする
        _go_enemy.SetActive( false );
    }
}
