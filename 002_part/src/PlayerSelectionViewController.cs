/*
 * Shows the player list's active filter and sort settings in small views, and cycles through them
 * when more than one is active. SetSelectionView reads the saved settings from the LdbMyPlayer
 * table and turns them into lists of indexes into the name arrays below. It then resets all
 * cycling and displays the first entry of each. Init loads the name arrays into the views and
 * enables Update. Every DISP_INTERVAL seconds, Update advances each list that has two or more
 * entries, plus the condition view. The enums give each name's position in its array.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PlayerSelectionView 操作クラス.
/// </summary>
public class PlayerSelectionViewController : MonoBehaviour {

    /// <summary> E_GENRE_NAME 表示順番（PlayerViewSettingWindowWWWと順番同期） </summary>
    private enum E_GENRE_NAME
    {
        /// <summary>
        /// Value i is the index of its label in genre_name. SetSelectionView adds genre slot i as
        /// value i + 1, so 0 (ALL) only appears when nothing is set.
        /// </summary>
        ALL = 0,
        OF,
        DF,
        NAME,
        COST,
        L_BRAKE,
        RARE,
        LEVEL,
        SKILL_CATEGORY,
        GET_ORDER,
        STUDIED_COUNT,
        NATIONALITY,
        ORIGINAL_TEAM,
        TEAM_COLOR,
        TEAM_POINT_BONUS,
        SKILL_NAME,
    }

    /// <summary> E_IKUSEI_MATERIAL_NAME 表示順番（PlayerViewSettingWindowWWWと順番同期） </summary>
    private enum E_IKUSEI_MATERIAL_NAME
    {
        ALL = 0,
        PLAYER,
        SKILL,
    }

    /// <summary> E_RARE_NAME 表示順番（PlayerViewSettingWindowWWWと順番同期） </summary>
    private enum E_RARE_NAME
    {
        ALL = 0,
        RARE1,
        RARE2,
        RARE3,
        RARE4,
        RARE5,
        RARE6,
        RARE7,
    }

    /// <summary> E_TYPE_POS_NAME 表示順番（PlayerViewSettingWindowWWWと順番同期） </summary>
    private enum E_TYPE_POS_NAME
    {
        /// <summary>
        /// Indexes type_pos_name. POW, SPE and TCH come from the TYPE settings, and the rest come
        /// from POSITION slots.
        /// </summary>
        ALL = 0,
        POW,
        SPE,
        TCH,
        FW,
        MF,
        CO,
        SCO,
        HCO,
        DF,
        GK,
        SP,
        EQ
    }

    /// <summary> Type/Pos / E_TYPE_POS_NAME 表示順番（PlayerViewSettingWindowWWWと順番同期） </summary>
    private string[] type_pos_name = {
        "ＡＬＬ",
        "ＰＯＷ",
        "ＳＰＥ",
        "ＴＣＨ",
        "ＦＷ",
        "ＭＦ",
        "ＣＯ",
        "ＳＣＯ",
        "ＨＣＯ",
        "ＤＦ",
        "ＧＫ",
        "ＳＰ",
        "ＥＱ",
    };

    /// <summary> Ikusei Material / E_IKUSEI_MATERIAL_NAME 表示順番（PlayerViewSettingWindowWWWと順番同期） </summary>
    private string[] ikusei_material_setting_name = {
        "ＡＬＬ",
        "同一選手",
        "同一スキル・カラー",
    };

    /// <summary> Genre / E_GENRE_NAME 表示順番（PlayerViewSettingWindowWWWと順番同期） </summary>
    private string[] genre_name = {
        "なし",
        "ＯＦ値",
        "ＤＦ値",
        "選手名",
        "コスト",
        "限界突破",
        "レア度",
        "レベル",
        "スキル",
        "入手順",
        "留学回数",
        "国籍",
        "所属チーム",
        "Ｔ.カラー",
        "ボーナス値",
        "スキル名称",
    };

    // 表示順番（PlayerViewSettingWindowWWWと順番同期）
    private string[] rare_name = {
        "ＡＬＬ",
        "★１",
        "★２",
        "★３",
        "★４",
        "★５",
        "★６",
        "★７",
    };

    [SerializeField]
    private UI_HPL_SelectionViewController view_type_pos = null;
    [SerializeField]
    private UI_HPL_SelectionViewController view_rare = null;
    [SerializeField]
    private UI_HPL_SelectionViewController view_other = null;
    [SerializeField]
    private UI_HPL_SelectionViewController view_genre = null;

    public UILabel ikuseiSelectionSettingsLabel;

    /// <summary>
    /// Seconds each entry stays on screen before the views advance.
    /// </summary>
    private const float DISP_INTERVAL = 1.6f;

    /// <summary>
    /// Each list holds indexes into its name array, in the order SetSelectionView added them. The
    /// *_disp_index fields below are the next position to show in each list.
    /// </summary>
    private List<int> type_pos_indexes = new List<int>();
    private List<int> genre_indexes = new List<int>();
    private List<int> ikusei_material_indexes = new List<int>();

    private float disp_timer = 0;

    private int type_pos_disp_index = 0;
    private int genre_disp_index = 0;
    private int ikusei_material_disp_index = 0;
    private int other_disp_index = 0;

    /// <summary>
    /// Update does nothing until Init has run, so SetSelectionView can fill the lists before any
    /// cycling begins.
    /// </summary>
    private bool is_initialized = false;

    /// <summary>
    /// 設定。
    /// </summary>
    public void Init()
    {
        // UI_HPL_SelectionViewController 初期化
        if (view_type_pos != null)
        {
            // Only these three views get fixed name arrays. view_other is initialised in
            // SetSelectionView with names built from the current conditions.
            view_type_pos.Init(type_pos_name);
        }
        if (view_genre != null)
        {
            view_genre.Init(genre_name);
        }
        if (view_rare != null)
        {
            view_rare.Init(rare_name);
        }

        is_initialized = true;
    }

    /// <summary>
    /// フレーム更新.
    /// </summary>
    void Update () {

        if (!is_initialized) return;

        // タイム更新.
        disp_timer += Time.deltaTime;

        // 時間になれば、更新してあげる.
        if (DISP_INTERVAL <= disp_timer)
        {
            // A list with zero or one entry is not cycled, so its view keeps whatever
            // SetSelectionView last set.
            if (type_pos_indexes != null && 2 <= type_pos_indexes.Count)
            {
                if (view_type_pos != null)
                {
                    view_type_pos.SetItem(type_pos_indexes[type_pos_disp_index], null);
                    // The index wraps with the modulo. With three entries it goes 0, 1, 2, 0, and
                    // so on.
                    type_pos_disp_index = (type_pos_disp_index + 1) % type_pos_indexes.Count;
                }
            }

            if (genre_indexes != null && 2 <= genre_indexes.Count)
            {
                if (view_genre != null)
                {
                    view_genre.SetItem(genre_indexes[genre_disp_index], null);
                    genre_disp_index = (genre_disp_index + 1) % genre_indexes.Count;
                }
            }

            if (ikusei_material_indexes != null && 2 <= ikusei_material_indexes.Count)
            {
                SetIkuseiMaterialSettingString(ikusei_material_indexes[ikusei_material_disp_index]);

                ikusei_material_disp_index = (ikusei_material_disp_index + 1) % ikusei_material_indexes.Count;
            }

            // ALL is drawn white and any active condition yellow.
            if (view_other != null)
            {
                // Unlike the other views, this one is cycled even when it holds a single item. In
                // that case it simply redraws item 0 each interval.
                view_other.SetItem(other_disp_index, (view_other.Items[other_disp_index] == "ＡＬＬ" ? "[FFFFFF]" : "[FFFF00]"));
                other_disp_index = (other_disp_index + 1) % view_other.Items.Length;
            }

            // 時間初期化.
            disp_timer = 0;
        }
    }

    /// <summary>
    /// Setting state to display information options.
    /// </summary>
    public void SetSelectionView()
    {
        LdbMyPlayer tbl_my_player = LDBManager.Instance.GetTable<LdbMyPlayer>();

        int[] data_1 = tbl_my_player.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.TYPE);
        int[] data_2 = tbl_my_player.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.POSITION);
        int[] data_2_1 = tbl_my_player.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.IKUSEI_MATERIAL);
        int[] data_3 = tbl_my_player.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.RARE);
        int[] data_4 = tbl_my_player.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_1);
        int[] data_5 = tbl_my_player.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.GENRE_2);
        int[] data_6 = tbl_my_player.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_1);
        int[] data_7 = tbl_my_player.GetPLayerSelectionSettings(LdbMyPlayer.E_PLAYER_SELECTION_KIND.CONDITION_2);

        type_pos_indexes.Clear();
        // Type slots 0 to 2 map to POW, SPE and TCH (values 1 to 3). For example, data_1 = {0, 1,
        // 1} adds 2 and 3, which shows ＳＰＥ and ＴＣＨ.
        for (int i = 0; i < (int)E_TYPE_POS_NAME.TCH; i++)
        {
            if (data_1[i] != 1)continue;
            type_pos_indexes.Add(i + 1);
        }
        // Position slots are not in enum order. The mapping is slot 0 to FW, 1 to MF, 4 to DF, 5
        // to GK, 2 to CO, SCO and EQ together, 6 to SP, and 3 to HCO. The order of these checks is
        // the order the view cycles through.
        if (data_2[0] == 1)
        {
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.FW);
        }
        if (data_2[1] == 1)
        {
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.MF);
        }
        if (data_2[4] == 1)
        {
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.DF);
        }
        if (data_2[5] == 1)
        {
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.GK);
        }
        if (data_2[2] == 1)
        {
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.CO);
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.SCO);
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.EQ);
        }
        if (data_2[6] == 1)
        {
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.SP);
        }
        if (data_2[3] == 1)
        {
            type_pos_indexes.Add((int)E_TYPE_POS_NAME.HCO);
        }

        ikusei_material_indexes.Clear();
        // Slots 0 and 1 become 1 (同一選手) and 2 (同一スキル・カラー), which index
        // ikusei_material_setting_name.
        for (int i = 0; i < (int)E_IKUSEI_MATERIAL_NAME.SKILL; i++)
        {
            if (data_2_1[i] != 1)continue;
            ikusei_material_indexes.Add(i + 1);
        }

        genre_indexes.Clear();
        // GENRE_1 is scanned first, then GENRE_2, and matches from both go into one list. A slot
        // counts as active when its value is 1 or 2.
        for (int j=0; j<2; j++)
        {
            int[] data = (j==0 ? data_4 : data_5);
            for (int i = 0; i < (int)E_GENRE_NAME.SKILL_NAME; i++)
            {
                if (data[i] != 1 && data[i] != 2) continue;
                genre_indexes.Add(i + 1);
            }
        }

        // Every cycle restarts from the first entry, so a settings change is always shown from the
        // beginning.
        disp_timer = 0;
        type_pos_disp_index = 0;
        genre_disp_index = 0;
        ikusei_material_disp_index = 0;
        other_disp_index = 0;

        int disp_index = 0;
        if (view_type_pos != null)
        {
            // An empty list shows index 0, the ALL or なし label.
            disp_index = (type_pos_indexes.Count == 0) ? 0 : type_pos_indexes[0];
            view_type_pos.SetItem(disp_index, null);
        }
        if (view_genre != null)
        {
            disp_index = (genre_indexes.Count == 0) ? 0 : genre_indexes[0];
            view_genre.SetItem(disp_index, null);
        }
        if (view_rare != null)
        {
            disp_index = 0;
            // Rarity is not cycled. Only the first active slot among ★１ to ★７ (value 1, 2 or 3) is
            // shown. For example, slots {0, 0, 2, 1, ...} show ★３. With no active slot, ＡＬＬ is
            // shown.
            for (int i = 0; i < (int)E_RARE_NAME.RARE7; i++)
            {
                if (data_3[i] == 1 || data_3[i] == 2 || data_3[i] == 3)
                {
                    disp_index = i + 1;
                    break;
                }
            }
            view_rare.SetItem(disp_index, null);
        }

        {
            // Index 0 renders as ＡＬＬ in white, and any other index renders in yellow.
            disp_index = (ikusei_material_indexes.Count == 0) ? 0 : ikusei_material_indexes[0];
            SetIkuseiMaterialSettingString(disp_index);
        }

        if (view_other != null)
        {
            string tokuiname = PlayerSorter.GetConditionDetailName(data_6, true);
            string korechiname = PlayerSorter.GetConditionDetailName(data_7, true);
            string[] setting_name;
            // The view gets one or two condition names in CONDITION_1, CONDITION_2 order, or the
            // single ＡＬＬ entry when neither name is set. Because of this, Update's modulo over
            // Items.Length never divides by zero.
            if (!string.IsNullOrEmpty(tokuiname) && !string.IsNullOrEmpty(korechiname))
            {
                setting_name = new string[] { tokuiname, korechiname };
            }
            else if (!string.IsNullOrEmpty(tokuiname))
            {
                setting_name = new string[] { tokuiname };
            }
            else if (!string.IsNullOrEmpty(korechiname))
            {
                setting_name = new string[] { korechiname };
            }
            else
            {
                setting_name = new string[] { "ＡＬＬ" };
            }
            
            view_other.Init(setting_name);
            view_other.SetItem(0, (view_other.Items[0] == "ＡＬＬ" ? "[FFFFFF]" : "[FFFF00]"));
        }
    }

    private void SetIkuseiMaterialSettingString(int index)
    {
        if (ikuseiSelectionSettingsLabel != null)
        {
            // "[FFFF00]" and "[FFFFFF]" are NGUI inline color tags, yellow and white. The index
            // must be 0 to 2, the length of ikusei_material_setting_name.
            ikuseiSelectionSettingsLabel.text = "抽出条件 : " + (index != 0 ? "[FFFF00]" : "[FFFFFF]") + this.ikusei_material_setting_name[index];
        }
    }
}
