/*
 * Fills a player status table: each stat shows its current value, a bonus from lb, and a
 * study-abroad bonus that is computed here from the player's studied entries and a per-player
 * rate. Init is the single entry point. It writes all labels, picks goalkeeper or field-player
 * names for the five shared parameter rows, then shifts columns by fixed pixel offsets depending
 * on which bonuses exist. It finishes by applying an optional text color and rarity icon. The HCO
 * layout also moves the whole table and the offence/defence rows. All shifts are added to the
 * objects' current positions.
 */
using UnityEngine;

/// <summary>
/// プレイヤーステータス表示。
/// 留学による上昇値を選手IDから計算して、
/// ボーナスと合わせてステータスを表示する。
/// </summary> 
public class PlayerParamTable : MonoBehaviour
{
    /// <summary>
    /// Each stat has three labels: the current value, the "+n" bonus, and the "+n" study-abroad
    /// bonus.
    /// </summary>
    public UILabel costup;
    public UILabel costupBonus;
    public UILabel costupStudyBonus;

    public UILabel offense;
    public UILabel offenseBonus;
    public UILabel offenseStudyBonus;

    public UILabel defense;
    public UILabel defenseBonus;
    public UILabel defenseStudyBonus;

    /// <summary>
    /// The param1 to param5 rows are shared. Init fills them, and their Name labels, with
    /// goalkeeper stats or field-player stats.
    /// </summary>
    public UILabel param1;
    public UILabel param1Bonus;
    public UILabel param1StudyBonus;
    public UILabel param1Name;

    public UILabel param2;
    public UILabel param2Bonus;
    public UILabel param2StudyBonus;
    public UILabel param2Name;

    public UILabel param3;
    public UILabel param3Bonus;
    public UILabel param3StudyBonus;
    public UILabel param3Name;

    public UILabel param4;
    public UILabel param4Bonus;
    public UILabel param4StudyBonus;
    public UILabel param4Name;

    public UILabel param5;
    public UILabel param5Bonus;
    public UILabel param5StudyBonus;
    public UILabel param5Name;

    public UILabel power;
    public UILabel powerBonus;
    public UILabel powerStudyBonus;

    public UILabel speed;
    public UILabel speedBonus;
    public UILabel speedStudyBonus;

    public UILabel stamina;
    public UILabel staminaBonus;
    public UILabel staminaStudyBonus;

    public UISprite spr_rarity;

    /// <summary>
    /// True only when studied entries were passed in, non-empty. Together with is_param_bonus, it
    /// picks which columns Init shifts left.
    /// </summary>
    private bool is_bonus;
    /// <summary>
    /// Only ever set to true, never cleared, so it carries over between Init calls on the same
    /// component.
    /// </summary>
    private bool is_param_bonus;

    // 管理表示用
    public GameObject costupLeft;
    public GameObject costupLeftBack;
    public GameObject costupRight;
    public GameObject costupRightBack;

    public GameObject offenceLeft;
    public GameObject offenceLeftBack;
    public GameObject offenceRight;
    public GameObject offenceRightBack;

    public GameObject defenceLeft;
    public GameObject defenceLeftBack;
    public GameObject defenceRight;
    public GameObject defenceRightBack;

    /// <summary>
    /// Leftward x shifts in pixels. They apply to current labels and bonus labels when both kinds
    /// of bonus are present, and to study labels alone otherwise.
    /// </summary>
    private float current_move_pix = 28.5f;
    private float bonus_move_pix = 30f;
    private float study_move_pix = 15f;

    /// <summary>
    /// Vertical shifts used only in the HCO layout. They are negative, so each one moves its target
    /// down.
    /// </summary>
    private float manager_costup_index_y = -18f;
    private float manager_offence_y = -10f;
    private float manager_defence_y = -7f;

    /// <summary>
    /// The rarity default of -1 leaves the rarity sprite untouched. Any positive value shows the
    /// icon for that rarity.
    /// </summary>
    public void Init( int player_id, LdbGame.PlayerParams current, LdbGame.PlayerParams bonus, LdbStudyAbroad.StudiedParam[] s_param, bool isGK, bool isHCO, Color color, int rarity = -1 )
    {
        costup.text = current.costup.ToString();
        offense.text = current.offense.ToString();
        defense.text = current.defence.ToString();
        power.text = current.power.ToString();
        speed.text = current.speed.ToString();
        stamina.text = current.stamina.ToString();

        // A bonus is shown as "+n" only when positive. For example, offense 12 gives "+12", while
        // 0 or a negative value gives an empty label.
        costupBonus.text = (bonus.costup <= 0 ? string.Empty : "+" + bonus.costup);
        offenseBonus.text = (bonus.offense <= 0 ? string.Empty : "+" + bonus.offense);
        defenseBonus.text = (bonus.defence <= 0 ? string.Empty : "+" + bonus.defence);
        powerBonus.text = (bonus.power <= 0 ? string.Empty : "+" + bonus.power);
        speedBonus.text = (bonus.speed <= 0 ? string.Empty : "+" + bonus.speed);
        staminaBonus.text = (bonus.stamina <= 0 ? string.Empty : "+" + bonus.stamina);

        // The sum decides the flag, not any single field. For example, +3 speed and -3 power add
        // up to 0 and leave is_param_bonus unset. costup is not part of the sum.
        int total_param =
            bonus.shoot + bonus.dribble + bonus.pass + bonus.tackle + bonus.passcut +
            bonus.saving + bonus.highball + bonus.pksave + bonus.feed + bonus.response +
            bonus.stamina + bonus.power + bonus.speed + bonus.offense + bonus.defence;

        if ( total_param != 0 ) {
            is_param_bonus = true;
        }


        // 留学の上昇値
        LdbGame.PlayerParams study_params = new LdbGame.PlayerParams();
        if ( null != s_param )
        {
            if ( 0 < s_param.Length )
            {
                // The player's study rate scales every studied entry. For example, two entries
                // with shoot_bonus 2 and 3 at rate 2 give study_params.shoot = (2 + 3) × 2 = 10.
                int rate = (int)LdbGame.addStudiedRate( player_id );

                is_bonus = true;
                for ( int i = 0; i < s_param.Length; ++i )
                {
                    study_params.shoot      += s_param[i].bonus.shoot_bonus  * rate;
                    study_params.dribble    += s_param[i].bonus.dribble_bonus * rate;
                    study_params.pass       += s_param[i].bonus.pass_bonus   * rate;
                    study_params.tackle     += s_param[i].bonus.tackle_bonus * rate;
                    study_params.passcut    += s_param[i].bonus.passcut_bonus * rate;
                    study_params.saving     += s_param[i].bonus.saving_bonus * rate;
                    study_params.highball   += s_param[i].bonus.highball_bonus   * rate;
                    study_params.pksave     += s_param[i].bonus.pk_save_bonus    * rate;
                    study_params.feed       += s_param[i].bonus.feed_bonus   * rate;
                    study_params.response   += s_param[i].bonus.response_bonus  * rate;
                    study_params.stamina    += s_param[i].bonus.stamina_bonus    * rate;
                    study_params.power      += s_param[i].bonus.power_bonus  * rate;
                    study_params.speed      += s_param[i].bonus.speed_bonus  * rate;
                    study_params.offense    += s_param[i].bonus.offense_bonus    * rate;
                    study_params.defence    += s_param[i].bonus.defence_bonus    * rate;
                }
            }
            else {
                is_bonus = false;
            }
        }
        else
        {
            is_bonus = false;
        }

        // A non-null but empty array still takes this path. study_params then keeps the values it
        // was constructed with.
        if ( null != s_param ) {
            costupStudyBonus.text = (study_params.costup <= 0 ? string.Empty : "+" + study_params.costup);
            offenseStudyBonus.text = (study_params.offense <= 0 ? string.Empty : "+" + study_params.offense);
            defenseStudyBonus.text = (study_params.defence <= 0 ? string.Empty : "+" + study_params.defence);
            powerStudyBonus.text = (study_params.power <= 0 ? string.Empty : "+" + study_params.power);
            speedStudyBonus.text = (study_params.speed <= 0 ? string.Empty : "+" + study_params.speed);
            staminaStudyBonus.text = (study_params.stamina <= 0 ? string.Empty : "+" + study_params.stamina);
        }
        else {
            offenseStudyBonus.text = string.Empty;
            defenseStudyBonus.text = string.Empty;
            powerStudyBonus.text = string.Empty;
            speedStudyBonus.text = string.Empty;
            staminaStudyBonus.text = string.Empty;
        }

        // Goalkeepers reuse the five shared rows for saving, PK save, feed, response and highball.
        // Names, values and both bonus columns are filled in that same order.
        if ( isGK )
        {
            param1Name.text = "セービング";
            param2Name.text = "PKセーブ";
            param3Name.text = "フィード";
            param4Name.text = "レスポンス";
            param5Name.text = "ハイボール";

            param1.text = current.saving.ToString();
            param2.text = current.pksave.ToString();
            param3.text = current.feed.ToString();
            param4.text = current.response.ToString();
            param5.text = current.highball.ToString();

            param1Bonus.text = ( bonus.saving <= 0 ? string.Empty : "+" + bonus.saving );
            param2Bonus.text = ( bonus.pksave <= 0 ? string.Empty : "+" + bonus.pksave );
            param3Bonus.text = ( bonus.feed <= 0 ? string.Empty : "+" + bonus.feed );
            param4Bonus.text = ( bonus.response <= 0 ? string.Empty : "+" + bonus.response );
            param5Bonus.text = ( bonus.highball <= 0 ? string.Empty : "+" + bonus.highball );

            if ( null != s_param ) {
                param1StudyBonus.text = ( study_params.saving <= 0 ? string.Empty : "+" + study_params.saving );
                param2StudyBonus.text = ( study_params.pksave <= 0 ? string.Empty : "+" + study_params.pksave );
                param3StudyBonus.text = ( study_params.feed <= 0 ? string.Empty : "+" + study_params.feed );
                param4StudyBonus.text = ( study_params.response <= 0 ? string.Empty : "+" + study_params.response );
                param5StudyBonus.text = ( study_params.highball <= 0 ? string.Empty : "+" + study_params.highball );
            }
            else {
                param1StudyBonus.text = string.Empty;
                param2StudyBonus.text = string.Empty;
                param3StudyBonus.text = string.Empty;
                param4StudyBonus.text = string.Empty;
                param5StudyBonus.text = string.Empty;
            }
        }
        else
        {
            // Field players get shoot, dribble, pass, passcut and tackle in the same five rows.
            param1Name.text = "シュート";
            param2Name.text = "ドリブル";
            param3Name.text = "パス";
            param4Name.text = "パスカット";
            param5Name.text = "タックル";

            param1.text = current.shoot.ToString();
            param2.text = current.dribble.ToString();
            param3.text = current.pass.ToString();
            param4.text = current.passcut.ToString();
            param5.text = current.tackle.ToString();

            param1Bonus.text = ( bonus.shoot <= 0 ? string.Empty : "+" + bonus.shoot );
            param2Bonus.text = ( bonus.dribble <= 0 ? string.Empty : "+" + bonus.dribble );
            param3Bonus.text = ( bonus.pass <= 0 ? string.Empty : "+" + bonus.pass );
            param4Bonus.text = ( bonus.passcut <= 0 ? string.Empty : "+" + bonus.passcut );
            param5Bonus.text = ( bonus.tackle <= 0 ? string.Empty : "+" + bonus.tackle );

            if ( null != s_param ) {
                param1StudyBonus.text = ( study_params.shoot <= 0 ? string.Empty : "+" + study_params.shoot );
                param2StudyBonus.text = ( study_params.dribble <= 0 ? string.Empty : "+" + study_params.dribble );
                param3StudyBonus.text = ( study_params.pass <= 0 ? string.Empty : "+" + study_params.pass );
                param4StudyBonus.text = ( study_params.passcut <= 0 ? string.Empty : "+" + study_params.passcut );
                param5StudyBonus.text = ( study_params.tackle <= 0 ? string.Empty : "+" + study_params.tackle );
            }
            else {
                param1StudyBonus.text = string.Empty;
                param2StudyBonus.text = string.Empty;
                param3StudyBonus.text = string.Empty;
                param4StudyBonus.text = string.Empty;
                param5StudyBonus.text = string.Empty;
            }
        }


        // 選手情報の位置調整
        if ( is_bonus )
        {
            // With both kinds of bonus, the current and bonus columns move left so the study
            // column fits. With only study bonuses, only the study labels move left, by a smaller
            // amount.
            if ( is_param_bonus )
            {
                // For example, a value label at x = 100 ends at 71.5, and its bonus label at x =
                // 130 ends at 100.
                MoveLabelObject( costup, current_move_pix );
                MoveLabelObject( costupBonus, bonus_move_pix );

                MoveLabelObject( offense, current_move_pix );
                MoveLabelObject( offenseBonus, bonus_move_pix );

                MoveLabelObject( defense, current_move_pix );
                MoveLabelObject( defenseBonus, bonus_move_pix );

                MoveLabelObject( param1, current_move_pix );
                MoveLabelObject( param1Bonus, bonus_move_pix );

                MoveLabelObject( param2, current_move_pix );
                MoveLabelObject( param2Bonus, bonus_move_pix );

                MoveLabelObject( param3, current_move_pix );
                MoveLabelObject( param3Bonus, bonus_move_pix );

                MoveLabelObject( param4, current_move_pix );
                MoveLabelObject( param4Bonus, bonus_move_pix );

                MoveLabelObject( param5, current_move_pix );
                MoveLabelObject( param5Bonus, bonus_move_pix );

                MoveLabelObject( power, current_move_pix );
                MoveLabelObject( powerBonus, bonus_move_pix );

                MoveLabelObject( speed, current_move_pix );
                MoveLabelObject( speedBonus, bonus_move_pix );

                MoveLabelObject( stamina, current_move_pix );
                MoveLabelObject( staminaBonus, bonus_move_pix );
            }
            else
            {
                MoveLabelObject( costupStudyBonus, study_move_pix );
                MoveLabelObject( offenseStudyBonus, study_move_pix );

                MoveLabelObject( defenseStudyBonus, study_move_pix );
                MoveLabelObject( param1StudyBonus, study_move_pix );

                MoveLabelObject( param2StudyBonus, study_move_pix );
                MoveLabelObject( param3StudyBonus, study_move_pix );

                MoveLabelObject( param4StudyBonus, study_move_pix );
                MoveLabelObject( param5StudyBonus, study_move_pix );

                MoveLabelObject( powerStudyBonus, study_move_pix );
                MoveLabelObject( speedStudyBonus, study_move_pix );

                MoveLabelObject( staminaStudyBonus, study_move_pix );
            }
        }


        // 色指定があれば
        if ( color != Color.white )
        {
            // Only the current-value labels are recolored. The bonus and study labels keep their
            // own colors. White counts as "no color requested".
            costup.color = color;
            offense.color = color;
            defense.color = color;
            power.color = color;
            speed.color = color;
            stamina.color = color;
            param1.color = color;
            param2.color = color;
            param3.color = color;
            param4.color = color;
            param5.color = color;
        }

        // レアリティ表示
        if ( rarity > 0 ) {
            spr_rarity.enabled = true;
            // The sprite name is built from the rarity number, for example rarity 5 gives
            // "icon_rarelity_L_5". MakePixelPerfect then sizes the sprite to its native pixels.
            spr_rarity.spriteName = "icon_rarelity_L_" + rarity;
            spr_rarity.MakePixelPerfect();
        }

        // 監督モードシーン上の選手詳細表示要素を調整する
        if ( isHCO == true ) {
            // Moves the whole table 18 units down. This call also sets z to 0.
            this.transform.localPosition = new Vector3( this.transform.localPosition.x, this.transform.localPosition.y + manager_costup_index_y, 0f );
            costupLeft.SetActive(true);
            costupLeftBack.SetActive(true);
            costupRight.SetActive(true);
            costupRightBack.SetActive(true);

            // The GameObject overload changes only y, so these rows move down by 10 and by 7 while
            // keeping their x.
            MoveLabelObject( offenceLeft, manager_offence_y );
            MoveLabelObject( offenceLeftBack, manager_offence_y );
            MoveLabelObject( offenceRight, manager_offence_y );
            MoveLabelObject( offenceRightBack, manager_offence_y );

            MoveLabelObject( defenceLeft, manager_defence_y );
            MoveLabelObject( defenceLeftBack, manager_defence_y );
            MoveLabelObject( defenceRight, manager_defence_y );
            MoveLabelObject( defenceRightBack, manager_defence_y );
        }
    }

    /// <summary>
    /// Subtracts move_pix from x and adds move_y to y, always writing z as 0. The shift is relative
    /// to wherever the label currently sits.
    /// </summary>
    void MoveLabelObject( UILabel label, float move_pix, float move_y = 0f )
    {
        label.transform.localPosition = new Vector3( label.transform.localPosition.x - move_pix, label.transform.localPosition.y + move_y, 0f );
    }
    /// <summary>
    /// Adds move_y to y and keeps x, also forcing z to 0.
    /// </summary>
    void MoveLabelObject( GameObject label, float move_y )
    {
        label.transform.localPosition = new Vector3( label.transform.localPosition.x, label.transform.localPosition.y + move_y, 0f );
    }
}
