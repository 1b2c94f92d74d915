/*
 * Serialized master row for one player card. It holds identity and appearance ids, two parallel
 * stat blocks, bonuses, skills, awakening and sale data, AI tendencies, team colors and upgrade
 * limits. It has no logic. Unity matches stored values by field name, so renaming a field loses
 * its data in assets that already exist.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMasterAsset : ScriptableObject
{
    public int player_id;               //選手ID
    public string name_l;               //選手名
    public string name_s;               //ピンダ表示用選手名
    public string title;                //称号（英字）
    public int icon_id;                 //アイコンID（options.csv）
    public int hair_id;                 //髪型ID（options.csv）
    public int hair_color_id;           //髪色ID（options.csv）
    public int alanface_id;             //アランフェスID（options.csv）
    public int skincolor_id;            //肌色ID（options.csv）
    public int face_id;                 //表情ID（options.csv）
    public string former_position_team_name;  //以前いた表記
    public int default_no;              //背番号（対になるチーム素材を見る）
    public int position;                //ポジション（対になるチーム素材を見る）
    public int rarity;                  //レアリティ（1，2，3，4，5）
    public string play_style;           //スタイル（日本語）【廃止】
    public int play_style_id;           //スタイルID（今後追加される可能性あり）
    /// <summary>
    /// Eleven area slots are kept as separate ints, proud_area_1 to proud_area_11, rather than as
    /// an array. Any code that reads them has to name each field.
    /// </summary>
    public int proud_area_1;            //pppnスロット
    public int proud_area_2;
    public int proud_area_3;
    public int proud_area_4;
    public int proud_area_5;
    public int proud_area_6;
    public int proud_area_7;
    public int proud_area_8;
    public int proud_area_9;
    public int proud_area_10;
    public int proud_area_11;
    /// <summary>
    /// The p1_ block is a total, then thirteen individual abilities from shoot to stamina, then the
    /// offense and defence sums. The p2_ block below repeats the same sixteen fields in the same
    /// order.
    /// </summary>
    public int p1_total;
    public int p1_shoot;
    public int p1_dribble;
    public int p1_pass;
    public int p1_tackle;
    public int p1_passcut;
    public int p1_saving;
    public int p1_highball;
    public int p1_pksave;
    public int p1_feed;
    public int p1_response;
    public int p1_speed;
    public int p1_power;
    public int p1_stamina;
    public int p1_offense;              //1Lv時点の能力合計値
    public int p1_defence;              //1Lv時点の能力合計値
    /// <summary>
    /// Same layout as the p1_ block. Keep the two blocks in step when an ability is added or
    /// removed.
    /// </summary>
    public int p2_total;
    public int p2_shoot;
    public int p2_dribble;
    public int p2_pass;
    public int p2_tackle;
    public int p2_passcut;
    public int p2_saving;
    public int p2_highball;
    public int p2_pksave;
    public int p2_feed;
    public int p2_response;
    public int p2_speed;
    public int p2_power;
    public int p2_stamina;
    public int p2_offense;              //最高Lv時点の能力合計値
    public int p2_defence;              //最高Lv時点の能力合計値
    /// <summary>
    /// The bonus fields follow the stat order up to response. The last three abilities then come
    /// reversed, as stamina, power and speed. The field after offense_bonus is named defence,
    /// without the suffix.
    /// </summary>
    public int shoot_bonus;                     //シュート
    public int dribble_bonus;                   //ドリブル
    public int pass_bonus;                      //パス
    public int tackle_bonus;                    //タックル
    public int passcut_bonus;                   //パスカット
    public int saving_bonus;                    //セービング
    public int highball_bonus;                  //ハイボール
    public int pksave_bonus;                    //PKセービング
    public int feed_bonus;                      //フィード
    public int response_bonus;                  //反応
    public int stamina_bonus;                           //スタミナ➡タフネス
    public int power_bonus;                     //パワー➡キープ
    public int speed_bonus;                     //スピード➡スピード
    public int offense_bonus;                   //攻撃
    public int defence;
    public int level;                   //初期レベル
    public int level_max;               //最値レベル
    public int growth_type;             //成長実
    public int attribute;               //属性
    public int formation_cost;          //アシスト
    public int explosion_incidence;     //出場時暴発確率
    public int keyman_skill_id;         //キーマンスキルID
    public int skill_ex_id;             //ゲキレツスキルID
    /// <summary>
    /// Two ordinary skill slots sit alongside the ex and keyman skills. Each slot's level is held
    /// in the matching *_level field, and the keyman skill has no level field here.
    /// </summary>
    public int skill_1_id;              //スキル枠1
    public int skill_2_id;              //スキル枠2
    public int skill_ex_level;          //ゲキレツスキルレベル
    public int skill_1_level;           //スキル枠１現在レベル
    public int skill_2_level;           //スキル枠２現在レベル
    public float skillup_percent;       //スキルレベルが上がる原球の確率

    public int birthday_y;              //誕生日(年)
    public int birthday_m;              //誕生日(月)
    public int birthday_d;              //誕生日(日)

    public int nationality;             //国籍
    public int height;                  //身長
    public int weight;                  //体重
    public int dominant_foot;           //利き足
    public int sale_price;              //売値
    public int base_experience;         //素材として売った時の経験値
    public int awake_coach_1;           //目覚め時の監督効果ID1
    public int awake_coach_2;           //目覚め時の監督効果ID2
    public int awake_coach_3;           //目覚め時の監督効果ID3
    public int awake_coach_4;           //目覚め時の監督効果ID4
    public int awake_coach_5;           //目覚め時の監督効果ID5
    public int after_awake_id;          //目覚めた後の姿のcards.ID

    /// <summary>
    /// Twelve AI tendency ints. Nothing here bounds their range, so any scaling belongs to the code
    /// that reads them.
    /// </summary>
    public int shoot_ai;                //シュート時の「行く」確率
    public int pass_ai;                 //パス時の「行く」確率
    public int dribble_ai;              //ドリブル時の「行く」確率
    public int longshoot_ai;            //ロングシュート時の「行く」確率
    public int longpass_ai;             //ロングパス時の「行く」確率
    public int kirikomi_ai;             //切りこみ時の「行く」確率
    public int keep_ai;                 //キープ時の「行く」確率
    public int offense_ai;              //攻撃時の積極性
    public int deffense_ai;             //守備時の積極性
    public int delay_ai;                //待機時の状態
    public int tobidashi_ai;            //飛び出し時の状態
    public int goal_ai;                 //ゴール前付近での状態
    public int org_team_uniform_color;  //ユニフォームの色

    public int random_num_1;   //チーム経由で出る乱数1
    public int random_num_2;   //チーム経由で出る乱数2
    public int random_num_3;   //チーム経由で出る乱数3

    public int identification_id;       //個体認識ID
    public int pose_id;                 //IDLEモーションID
    public string season_name;          //シーズン	

    public int reward_type;             //選手売却時報酬タイプ
    public int reward_param;            //選手売却時報酬パラメータ
    public string reward_name;          //選手売却時報酬名称
    public int reward_num;              //選手売却時報酬配布数
    public int skill_coach;             //スキル評価ランク
    /// <summary>
    /// Team colors are three fixed pairs of id and level rather than an array. Adding a fourth slot
    /// means new fields and matching changes wherever the three pairs are read.
    /// </summary>
    public int team_color_1_id;         //チーム・カラー1(team_color_master.Id)
    public int team_color_1_level;      //チーム・カラー1レベル
    public int team_color_2_id;         //チーム・カラー2(team_color_master.Id)
    public int team_color_2_level;      //チーム・カラー2レベル
    public int team_color_3_id;         //チーム・カラー3(team_color_master.Id)
    public int team_color_3_level;      //チーム・カラー3レベル

    public int cost_up;                 //覚醒前２以上(0.2以降)が0の場合は強化・進化が出来ない。
                                        //アシスト上昇値※星の数との紐付
    public int cost_up_max;             //アシスト上昇最大値
    public int cost_up_awake;           //アシスト上昇値（覚醒時）※星の数との紐付
    public int limitbreak_num;          //限界突破に必要な素材数
    public int limit_serial_id;         //限界突破前後のID(2以降が0の場合は限界突破が出来ない)
}
