/*
 * Shows a read-only summary of one friend event's rule in a popup and reports the user's decide or
 * close to a receiver object through SendMessage. Init must be called right after the popup is
 * created. It builds the lookup tables, lays out the window for the openPage mode, and picks a
 * rule from the LdbFriendEvent table: the favorite rule, the entered event, a history entry or an
 * entriable event, the last two matched by eventID. It then passes that rule to SetSetting, which
 * fills every label. In mode 3, a rule with a key number sends the decide through
 * ui_popup_keynumber_check before the receiver is told.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
public class ui_popup_friendevent_selection_settings : SeqPopup
{
    private GameObject receiver;
    [SerializeField] private GameObject closeButton;
    [SerializeField] private GameObject twoButtons;
    [SerializeField] private GameObject spriteWindow;
    [SerializeField] private UILabel eventName;
    [SerializeField] private UILabel weatherName;
    [SerializeField] private UILabel targetName;
    [SerializeField] private UILabel maxJoinNum;
    [SerializeField] private UILabel conditionName;
    [SerializeField] private UILabel conditionDetail;
    [SerializeField] private UILabel keyNumber;
    [SerializeField] private GameObject favoriteMessageBox;
    [SerializeField] private GameObject EntryMessageBox;
    [SerializeField] private UISprite weatherSprite;
    public seq_friendevent_settings target;
    public Transform contents_root_position;
    public Transform buttons_position;
    public Transform base_size;
    private int[] rare_settings;
    /// <summary>
    /// Allocated in Init as six zeros and passed to PlayerSorter.GetSettedCondition to seed slot 0
    /// of the selection arrays below.
    /// </summary>
    private int[] condition1_settings;

    private string receiver_decide_fuc_name = string.Empty;
    private string receiver_close_fuc_name = string.Empty;
    private string keyNumberText = string.Empty;
    /// <summary>
    /// A value of -1 means the slot is unset; Init fills only slot 0.
    /// </summary>
    private int[] selected_condition_index = new int[2] { -1, -1 };
    private int[] selected_condition_detail_id = new int[3] { -1, -1, -1 };
    private string[] pulldown_names_master = new[] { "無制限", "国籍", "クラブ", "属性", "レアリティ", "コスト" };
    private string[] pulldown_type_master = new[] { "POW", "SPE", "TCH" };
    /// <summary>
    /// SetSetting indexes this with rule_param1 - 1, so a rarity param of 1 to 7 maps to ★1 to ★7
    /// and any other positive value is out of range.
    /// </summary>
    private string[] pulldown_rare_master = new[] { "★1以下", "★2以下", "★3以下", "★4以下", "★5以下", "★6以下", "★7以下" };
    private List<string> pulldown_names;
    /// <summary>
    /// Filled with "なし", the raw key, or "あり" by SetSetting.
    /// </summary>
    private const string keyNumberFormat = "キーナンバー　　　　{0}";
    /// <summary>
    /// Copy of openPage, read later by SetSetting and OnClickDecide to switch behaviour for mode 3.
    /// </summary>
    private int openID = 0;
    /// <summary>
    /// Filled with an icon_weather value, e.g. 小雨 gives rain, which gives "icon_weather_rain_S".
    /// </summary>
    private string iconWeatherFomat = "icon_weather_{0}_S";

    [SerializeField] SwitchableButton condition_detail_button_1;
    [SerializeField] SwitchableButton condition_detail_button_2;
    [SerializeField] SwitchableButton condition_detail_button_3;
    [SerializeField] SwitchableButton keyNumberButton;
    [SerializeField] GameObject favoriteLoadTitle;
    [SerializeField] GameObject eventHostTitle;

    //検索条件IDと数値を対照させるためのディクショナリ
    Dictionary<string, int> conditionDictionary;

    // 現在エントリー中の数
    int nowEntoryPlayer;

    //天気IDと天気に対応する画像の対照用ディクショナリ
    Dictionary<string, string> icon_weather;

    /// <summary>
    /// Counts live instances: Awake increments and OnDestroy decrements, so a non-zero value means
    /// at least one popup of this kind exists.
    /// </summary>
    public static int IsSelectionOpen { get { return is_selection_open; } }
    static int is_selection_open = 0;

    // Init の openPage (1: エントリー中のイベントのルール)
    public static class LOCATION_ID { public const int MATCH_CONFIRM = 1; }

    private void Awake()
    {
        ++is_selection_open;
    }

    protected override void Start() { base.Start(); }


    private void Update() { base.Update(); }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Frees assets left unreferenced once this popup is gone.
        Resources.UnloadUnusedAssets();
        --is_selection_open;
    }

    /// <summary>
    /// decideFuncName and closeFuncName are method names sent to targetObject. A null closeFuncName
    /// means nothing is sent on close. _pos_z becomes the popup's local z.
    /// </summary>
    public void Init(GameObject targetObject, string decideFuncName, float _pos_z = -10f, int openPage = 0, int eventID = 0, string closeFuncName = null)
    {
        receiver = targetObject;
        receiver_decide_fuc_name = decideFuncName;
        receiver_close_fuc_name = closeFuncName;

        // 検索条件のテーブルをインスタンス生成時に作っておく、初期化する
        conditionDictionary = new Dictionary<string, int>
        {
            { "国籍",           1 },
            { "クラブ",         9 },
            { "属性",           3 },
            { "レアリティ",      2 },
            { "コスト",          4 },

            { "無制限",          0 }
        };

        // Keys must match the type_name that LdbWeather returns, because SetSetting looks up that
        // name directly and a name missing here throws KeyNotFoundException.
        icon_weather = new Dictionary<string, string>
        {
            { "快晴", "sunny" },
            { "小雨", "rain"  },
            { "大雨", "rain"  },
            { "小雪", "snow"  },
            { "大雪", "snow"  },
            { "真夏", "hot"   },
            { "猛暑", "hot"   },
        };

        condition1_settings = new int[6];

        LdbMyPlayer t_ldb_mp = LDBManager.Instance.GetTable<LdbMyPlayer>();
        rare_settings = t_ldb_mp.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE);

        var FE_table = LDBManager.Instance.GetTable<LdbFriendEvent>();

        openID = openPage;

        // Mode 0 shows the favorite title with two buttons, and mode 3 shows two buttons with the
        // entry message. Every other mode shows only the close button, stretches the window's y
        // scale to 737 and moves the contents to y -25.
        switch(openPage)
        {
            case 0:
                favoriteLoadTitle.SetActive(true);
                eventHostTitle.SetActive(false);
                closeButton.gameObject.SetActive(false);
                twoButtons.gameObject.SetActive(true);
                favoriteMessageBox.gameObject.SetActive(true);
                break;
            case 3:
                closeButton.gameObject.SetActive(false);
                twoButtons.gameObject.SetActive(true);
                favoriteMessageBox.SetActive(false);
                EntryMessageBox.SetActive(true);
                break;
            default:
                closeButton.SetActive(true);
                var t_scale = spriteWindow.gameObject.transform.localScale;
                t_scale.y = 737f;
                spriteWindow.gameObject.transform.localScale = t_scale;
                var t_position = contents_root_position.localPosition;
                t_position.y = -25f;
                contents_root_position.localPosition = t_position;
                favoriteMessageBox.SetActive(false);
                twoButtons.SetActive(false);
                break;
        }

        LdbFriendEvent.RULE rule = null;
        // Cases 2 and 3 scan the whole list, so if several entries share eventID the last one
        // wins, and if none matches the rule stays null.
        switch (openID)
        {
            case 0:
                rule = FE_table.favorite_rule;
                break;
            case 1:
                rule = FE_table.entried_event.rule;
                break;
            case 2:
                for(int i=0;i<FE_table.event_histories.Count;i++)
                {
                    if (FE_table.event_histories[i].event_id == eventID)
                    {
                        rule = FE_table.event_histories[i].rule;
                    }
                }
                break;
            case 3:
                // Only the label is hidden here; SetSetting still stores the key so OnClickDecide
                // can demand it.
                keyNumber.gameObject.SetActive(false);
                for(int i=0;i<FE_table.entriable_events.Count;i++)
                {
                    if(FE_table.entriable_events[i].event_id == eventID)
                    {
                        rule = FE_table.entriable_events[i].rule;
                        nowEntoryPlayer = FE_table.entriable_events[i].entried_user_count;
                    }
                }
                break;
            default:
                rule = FE_table.favorite_rule;
                break;
        }

        // Falls back to the favorite rule, e.g. for openPage 2 with an eventID that is not in the
        // history.
        if (rule == null) { rule = FE_table.favorite_rule; }

        SetSetting(rule);

        var t = transform.localPosition;
        t.z = _pos_z;
        transform.localPosition = t;

        // Index 0 stands for no condition, so a real kind is stored shifted by one; e.g. kind
        // value 2 is stored as index 3.
        PlayerSorter.S_CONDKIND_ID conditions = PlayerSorter.GetSettedCondition(condition1_settings);
        if (conditions.kind != LdbMyPlayer.E_PLAYER_SELECTION_CONDITION_KIND.NONE)
        {
            selected_condition_index[0] = (int)conditions.kind + 1;
            selected_condition_detail_id[0] = conditions.id;
        }
        else
        {
            selected_condition_index[0] = 0;
            selected_condition_detail_id[0] = -1;
        }

        InitBackSequence();
    }

    /// <summary>
    /// Makes the hardware back button run OnFinishToBack instead of moving to another sequence.
    /// </summary>
    private void InitBackSequence()
    {
        canReturnByHWButton = true;
        back_sequence = string.Empty;
        on_back_button = OnFinishToBack;
    }

    /// <summary>
    /// Notifies the receiver only when a close method name was given, then disables input before
    /// closing.
    /// </summary>
    private void OnFinishToBack()
    {
        if (!string.IsNullOrEmpty(receiver_close_fuc_name))
        {
            receiver.SendMessage(receiver_close_fuc_name);
        }

        SetDisableAllButton();

        Close();
    }


    private void OnClickClose()
    {
        OnFinishToBack();
    }

    /// <summary>
    /// Only mode 3 with a non-empty key goes through the check popup. Its callback repeats the same
    /// notify, disable and close steps, and runs only after the correct key has been entered.
    /// </summary>
    private void OnClickDecide()
    {
        if(openID == 3)
        {
            if(string.IsNullOrEmpty(keyNumberText))
            {
                receiver.SendMessage(receiver_decide_fuc_name);
                SetDisableAllButton();
                Close();
            }
            else
            {
                // Opened 30 units nearer on z so it draws in front of this popup.
                GameObject checkPopup = SequenceManager.Instance.OpenPopupFromPopup("ui_popup_keynumber_check", transform.localPosition + new Vector3(0f,0f,-30f), this);
                checkPopup.GetComponent<ui_popup_keynumber_check>().Init(keyNumberText, () => {
                    receiver.SendMessage(receiver_decide_fuc_name);
                    SetDisableAllButton();
                    Close();
                });
            }
        }
        else
        {
            receiver.SendMessage(receiver_decide_fuc_name);
            SetDisableAllButton();
            Close();
        }
    }
    /// <summary>
    /// Turns off every BoxCollider under the popup so no button can fire again while it closes.
    /// </summary>
    private void SetDisableAllButton()
    {
        BoxCollider[] allCollider = gameObject.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < allCollider.Length; ++i)
        {
            allCollider[i].enabled = false;
        }
    }

    /// <summary>
    /// Needs the conditionDictionary and icon_weather tables that Init builds, so it works only
    /// after Init has reached that point.
    /// </summary>
    public void SetSetting(LdbFriendEvent.RULE settings)
    {
        eventName.text = settings.rule_event_name;
        LdbWeather t_table = LDBManager.Instance.GetTable<LdbWeather>();
        weatherName.text = t_table.GetWeatherInfo(settings.rule_weather_id).type_name;
        weatherSprite.spriteName = string.Format(iconWeatherFomat, icon_weather[weatherName.text]);

        // A rule_target of 1 means friends only; any other value shows ALL.
        targetName.text = ((settings.rule_target == 1) ? "フレンド" : "ALL");

        maxJoinNum.text = string.Format("最大{0}人", settings.rule_user_max);
        if(openID == 3 )
        {
            maxJoinNum.text = string.Format("最大{0}人中　{1}人　参加中", settings.rule_user_max, nowEntoryPlayer);
        }

        // Reverse lookup from rule_type to its name. A rule_type with no entry makes First throw
        // InvalidOperationException.
        conditionName.text = conditionDictionary.Where(x => x.Value == settings.rule_type).First().Key;

        // A rule_type outside these cases leaves conditionDetail with its previous text.
        switch (settings.rule_type)
        {
            // クラブの3つの値を格納
            case 9:
                conditionDetail.text = string.Format("\n{0}\n{1}\n{2}", GetClub(settings.rule_param1), GetClub(settings.rule_param2), GetClub(settings.rule_param3));
                break;

            // コストの1つの値を格納
            case 4:
                // A cost of 25 shows "25以下"; zero or less shows nothing.
                if (settings.rule_param1 > 0)
                {
                    conditionDetail.text = string.Format("\n{0}以下\n\n", settings.rule_param1);
                }
                else
                {
                    conditionDetail.text = string.Empty;
                }
                break;

            // 国籍の3つの値を格納
            case 1:
                conditionDetail.text = string.Format("\n{0}\n{1}\n{2}", GetNationary(settings.rule_param1), GetNationary(settings.rule_param2), GetNationary(settings.rule_param3));
                break;

            // レアリティの1つの値を格納
            case 2:
                if (settings.rule_param1 > 0)
                {
                    conditionDetail.text = pulldown_rare_master[settings.rule_param1 - 1];
                }
                else
                {
                    conditionDetail.text = string.Empty;
                }
                break;

            // タイプの3つの値を格納
            case 3:
                // param1 is always used as an index, so 0 shows POW, while 0 in param2 or param3
                // shows a blank; all values must be 0 to 2.
                conditionDetail.text = string.Format("\n{0}\n{1}\n{2}",
                                                                            pulldown_type_master[settings.rule_param1],
                                                                            settings.rule_param2 != 0 ? pulldown_type_master[settings.rule_param2] : string.Empty,
                                                                            settings.rule_param3 != 0 ? pulldown_type_master[settings.rule_param3] : string.Empty);
                break;
            // 無制限の場合は条件詳細もなしとする
            case 0:
                conditionDetail.text = string.Empty;
                break;
        }

        // An empty key shows なし. In mode 3 a set key is shown only as あり, so the value stays
        // hidden for the check popup.
        if (string.IsNullOrEmpty(settings.rule_key_number))
        {
            keyNumber.text = string.Format(keyNumberFormat, "なし");
        }
        else
        {
            keyNumber.text = string.Format(keyNumberFormat, settings.rule_key_number);
            if(openID == 3)
            {
                keyNumber.text = string.Format(keyNumberFormat, "あり");
                
            }
        }
        // Stored raw, including null, because OnClickDecide tests it for emptiness.
        keyNumberText = settings.rule_key_number;
    }

    string GetNationary(int id)
    {
        // -1 or less means unset, while 0 is a valid country index.
        if (id <= -1) { return string.Empty; }
        return LdbNationality.country_name[id].name;
    }

    string GetClub(int id)
    {
        // Unlike nationality, 0 here means unset.
        return id > 0 ? SkillData.clubTable[id] : string.Empty;
    }
    
}
