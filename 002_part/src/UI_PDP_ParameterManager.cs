/*
 * Fills a player's ten stat panels on a detail screen. On Awake it looks up each panel child by a
 * fixed relative path and caches its UI_PDP_ParameterPanelController in a slot indexed by KIND.
 * The two Init overloads then give each cached controller a label, values and a colour. Init
 * therefore has an effect only after Awake has run, and a panel whose path is not found leaves a
 * null slot that Init skips. One overload shows current stats with bonuses, the other only a study
 * bonus with zeroed values and a rate, and in both a goalkeeper flag reuses the SHOOT to TACKLE
 * slots for goalkeeper stats.
 */
using System;
using UnityEngine;
public class UI_PDP_ParameterManager : MonoBehaviour {
    /// <summary>
    /// One GameObject slot for each KIND before MAX, ten in all; an entry stays null when Awake
    /// cannot find its path.
    /// </summary>
    private GameObject[] go_params = new GameObject[Convert.ToInt32(KIND.MAX)];
    /// <summary>
    /// Slot indices shared by go_params, controllers and go_names; the order of these members must
    /// match the order of paths in go_names, since Awake pairs them by index.
    /// </summary>
    public enum KIND
    {
        OFFENCE,
        DEFENCE,
        SHOOT,
        DRIBBLE,
        PASS,
        PASS_CUT,
        TACKLE,
        POWER,
        SPEED,
        STAMINA,
        /// <summary>
        /// MAX is not a panel: its integer value, 10, sizes the arrays and bounds the loop in
        /// Awake, so a new kind must go before it and also gain a path in go_names.
        /// </summary>
        MAX
    }
    /// <summary>
    /// Cached panel controllers, filled in Awake and read by both Init overloads, each of which
    /// checks its slot for null before use.
    /// </summary>
    private UI_PDP_ParameterPanelController[] controllers = new UI_PDP_ParameterPanelController[Convert.ToInt32(KIND.MAX)];
    /// <summary>
    /// Paths relative to this object's transform, in KIND order: for example index 2, SHOOT,
    /// resolves to 03_Other/01_Shoot/ParameterPanel.
    /// </summary>
    private string[] go_names = new string[] { "01_Offence/ParameterPanel", "02_Defence/ParameterPanel", "03_Other/01_Shoot/ParameterPanel", "03_Other/02_Dribble/ParameterPanel", "03_Other/03_Pass/ParameterPanel", "03_Other/04_PassCut/ParameterPanel", "03_Other/05_Tackle/ParameterPanel", "03_Other/06_Power/ParameterPanel", "03_Other/07_Speed/ParameterPanel", "03_Other/08_Stamina/ParameterPanel" };
	
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Must run before Init can have any effect: until it fills controllers, every slot is null and
    /// both Init overloads change nothing.
    /// </summary>
    private void Awake()
    {
        Transform t;
        for (int i = 0; i < Convert.ToInt32(KIND.MAX); i++)
        {
            // transform.Find resolves a slash-separated path below this object and returns null
            // when nothing matches, rather than throwing.
            t = transform.Find(this.go_names[i]);
            if (null != t)
            {
                this.go_params[i] = t.gameObject;
            }

            // Checked separately because the slot stays null when Find failed; GetComponent can
            // also return null if the panel lacks the controller, which Init likewise tolerates.
            if (null != this.go_params[i])
            {
                this.controllers[i] = this.go_params[i].GetComponent<UI_PDP_ParameterPanelController>();
            }
        }
    }

	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Shows live stats: each row gets its current value, a bonus taken from either _bonus_EX or
    /// _bonus, the study bonus, the three flags unchanged and a fixed colour. The bonus choice for
    /// every row keys on _bonus_EX.offense alone: if it is not -1, all rows read from _bonus_EX,
    /// otherwise all read from _bonus.
    /// </summary>
    public void Init(LdbGame.PlayerParams _current, LdbGame.PlayerParams _bonus, LdbGame.PlayerParams _bonus_EX, LdbGame.PlayerParams _study_bonus, bool _is_bonus, bool _is_param_bonus, bool _is_delete, bool _is_gk = false)
    {
        // Both branches fill the same ten slots; only the labels and PlayerParams fields for SHOOT
        // through TACKLE differ, so those slot names do not match what the goalkeeper rows
        // display.
        if (_is_gk)
        {
            //オフェンス
            if (null != controllers[Convert.ToInt32(KIND.OFFENCE)])
            {
                // Example: with _bonus_EX.offense at 3 this row gets 3 as its bonus; with it at -1
                // the row gets _bonus.offense instead.
                controllers[Convert.ToInt32(KIND.OFFENCE)].Init("オフェンス", _current.offense, (_bonus_EX.offense != -1) ? _bonus_EX.offense : _bonus.offense, _study_bonus.offense, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.RED);
            }
            //ディフェンス
            if (null != controllers[Convert.ToInt32(KIND.DEFENCE)])
            {
                // The condition tests offense, not defence, so this row follows the same bonus
                // source as every other row.
                controllers[Convert.ToInt32(KIND.DEFENCE)].Init("ディフェンス", _current.defence, (_bonus_EX.offense != -1) ? _bonus_EX.defence : _bonus.defence, _study_bonus.defence, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.BLUE);
            }
            //シュート
            if (null != controllers[Convert.ToInt32(KIND.SHOOT)])
            {
                // Goalkeeper rows from here to TACKLE read saving, pksave, feed, response and
                // highball in place of the field-player stats the slots are named for.
                controllers[Convert.ToInt32(KIND.SHOOT)].Init("セービング", _current.saving, (_bonus_EX.offense != -1) ? _bonus_EX.saving : _bonus.saving, _study_bonus.saving, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE);
            }
            //ドリブル
            if (null != controllers[Convert.ToInt32(KIND.DRIBBLE)])
            {
                controllers[Convert.ToInt32(KIND.DRIBBLE)].Init("PKセーブ", _current.pksave, (_bonus_EX.offense != -1) ? _bonus_EX.pksave : _bonus.pksave, _study_bonus.pksave, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE);
            }
            //パス
            if (null != controllers[Convert.ToInt32(KIND.PASS)])
            {
                controllers[Convert.ToInt32(KIND.PASS)].Init("フィード", _current.feed, (_bonus_EX.offense != -1) ? _bonus_EX.feed : _bonus.feed, _study_bonus.feed, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE);
            }
            //パスカット
            if (null != controllers[Convert.ToInt32(KIND.PASS_CUT)])
            {
                controllers[Convert.ToInt32(KIND.PASS_CUT)].Init("レスポンス", _current.response, (_bonus_EX.offense != -1) ? _bonus_EX.response : _bonus.response, _study_bonus.response, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE);
            }
            //タックル
            if (null != controllers[Convert.ToInt32(KIND.TACKLE)])
            {
                controllers[Convert.ToInt32(KIND.TACKLE)].Init("ハイボール", _current.highball, (_bonus_EX.offense != -1) ? _bonus_EX.highball : _bonus.highball, _study_bonus.highball, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE);
            }
            //パワー
            if (null != controllers[Convert.ToInt32(KIND.POWER)])
            {
                // From POWER to STAMINA both branches use the same fields, labels and colours.
                controllers[Convert.ToInt32(KIND.POWER)].Init("パワー", _current.power, (_bonus_EX.offense != -1) ? _bonus_EX.power : _bonus.power, _study_bonus.power, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE);
            }
            //スピード
            if (null != controllers[Convert.ToInt32(KIND.SPEED)])
            {
                controllers[Convert.ToInt32(KIND.SPEED)].Init("スピード", _current.speed, (_bonus_EX.offense != -1) ? _bonus_EX.speed : _bonus.speed, _study_bonus.speed, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE);
            }
            //スタミナ
            if (null != controllers[Convert.ToInt32(KIND.STAMINA)])
            {
                controllers[Convert.ToInt32(KIND.STAMINA)].Init("スタミナ", _current.stamina, (_bonus_EX.offense != -1) ? _bonus_EX.stamina : _bonus.stamina, _study_bonus.stamina, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE);
            }
        }
        else
        {
            //オフェンス
            if (null != controllers[Convert.ToInt32(KIND.OFFENCE)])
            {
                // Field-player branch: here each slot kind matches the stat shown, and the colours
                // repeat the goalkeeper branch row for row, so switching the flag changes only
                // text and values.
                controllers[Convert.ToInt32(KIND.OFFENCE)].Init("オフェンス", _current.offense, (_bonus_EX.offense != -1) ? _bonus_EX.offense : _bonus.offense, _study_bonus.offense, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.RED);
            }
            //ディフェンス
            if (null != controllers[Convert.ToInt32(KIND.DEFENCE)])
            {
                controllers[Convert.ToInt32(KIND.DEFENCE)].Init("ディフェンス", _current.defence, (_bonus_EX.offense != -1) ? _bonus_EX.defence : _bonus.defence, _study_bonus.defence, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.BLUE);
            }
            //シュート
            if (null != controllers[Convert.ToInt32(KIND.SHOOT)])
            {
                // Colours alternate LIGHT_WHITE and DEEP_WHITE from SHOOT to STAMINA, after RED
                // for offence and BLUE for defence.
                controllers[Convert.ToInt32(KIND.SHOOT)].Init("シュート", _current.shoot, (_bonus_EX.offense != -1) ? _bonus_EX.shoot : _bonus.shoot, _study_bonus.shoot, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE);
            }
            //ドリブル
            if (null != controllers[Convert.ToInt32(KIND.DRIBBLE)])
            {
                controllers[Convert.ToInt32(KIND.DRIBBLE)].Init("ドリブル", _current.dribble, (_bonus_EX.offense != -1) ? _bonus_EX.dribble : _bonus.dribble, _study_bonus.dribble, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE);
            }
            //パス
            if (null != controllers[Convert.ToInt32(KIND.PASS)])
            {
                controllers[Convert.ToInt32(KIND.PASS)].Init("パス", _current.pass, (_bonus_EX.offense != -1) ? _bonus_EX.pass : _bonus.pass, _study_bonus.pass, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE);
            }
            //パスカット
            if (null != controllers[Convert.ToInt32(KIND.PASS_CUT)])
            {
                controllers[Convert.ToInt32(KIND.PASS_CUT)].Init("パスカット", _current.passcut, (_bonus_EX.offense != -1) ? _bonus_EX.passcut : _bonus.passcut, _study_bonus.passcut, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE);
            }
            //タックル
            if (null != controllers[Convert.ToInt32(KIND.TACKLE)])
            {
                controllers[Convert.ToInt32(KIND.TACKLE)].Init("タックル", _current.tackle, (_bonus_EX.offense != -1) ? _bonus_EX.tackle : _bonus.tackle, _study_bonus.tackle, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE);
            }
            //パワー
            if (null != controllers[Convert.ToInt32(KIND.POWER)])
            {
                controllers[Convert.ToInt32(KIND.POWER)].Init("パワー", _current.power, (_bonus_EX.offense != -1) ? _bonus_EX.power : _bonus.power, _study_bonus.power, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE);
            }
            //スピード
            if (null != controllers[Convert.ToInt32(KIND.SPEED)])
            {
                controllers[Convert.ToInt32(KIND.SPEED)].Init("スピード", _current.speed, (_bonus_EX.offense != -1) ? _bonus_EX.speed : _bonus.speed, _study_bonus.speed, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE);
            }
            //スタミナ
            if (null != controllers[Convert.ToInt32(KIND.STAMINA)])
            {
                // Last row; any slot whose controller is null is skipped without error, so a
                // layout missing some panels still fills the rest.
                controllers[Convert.ToInt32(KIND.STAMINA)].Init("スタミナ", _current.stamina, (_bonus_EX.offense != -1) ? _bonus_EX.stamina : _bonus.stamina, _study_bonus.stamina, _is_bonus, _is_param_bonus, _is_delete, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE);
            }
        }
    }

    /// <summary>
    /// Shows only a study bonus: each row gets 0 for both current value and bonus, true for the two
    /// bonus flags, false for the delete flag, and _rate passed through, defaulting to 1. It takes
    /// no EX set, so there is no choice of bonus source here.
    /// </summary>
    public void Init(LdbGame.PlayerParams _study_bonus, bool _is_gk = false, int _rate = 1)
    {
        // As in the other overload, the flag swaps labels and fields only for the SHOOT to TACKLE
        // slots.
        if (_is_gk)
        {
            //オフェンス
            if (null != controllers[Convert.ToInt32(KIND.OFFENCE)])
            {
                // Offence and defence rows are identical in both branches of this overload, as in
                // the other one.
                controllers[Convert.ToInt32(KIND.OFFENCE)].Init("オフェンス", 0, 0, _study_bonus.offense, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.RED, _rate);
            }
            //ディフェンス
            if (null != controllers[Convert.ToInt32(KIND.DEFENCE)])
            {
                controllers[Convert.ToInt32(KIND.DEFENCE)].Init("ディフェンス", 0, 0, _study_bonus.defence, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.BLUE, _rate);
            }
            //シュート
            if (null != controllers[Convert.ToInt32(KIND.SHOOT)])
            {
                // Example: a goalkeeper with a study saving of 8 gets this row with current 0,
                // bonus 0, study bonus 8 and the given rate.
                controllers[Convert.ToInt32(KIND.SHOOT)].Init("セービング", 0, 0, _study_bonus.saving, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE, _rate);
            }
            //ドリブル
            if (null != controllers[Convert.ToInt32(KIND.DRIBBLE)])
            {
                controllers[Convert.ToInt32(KIND.DRIBBLE)].Init("PKセーブ", 0, 0, _study_bonus.pksave, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE, _rate);
            }
            //パス
            if (null != controllers[Convert.ToInt32(KIND.PASS)])
            {
                controllers[Convert.ToInt32(KIND.PASS)].Init("フィード", 0, 0, _study_bonus.feed, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE, _rate);
            }
            //パスカット
            if (null != controllers[Convert.ToInt32(KIND.PASS_CUT)])
            {
                controllers[Convert.ToInt32(KIND.PASS_CUT)].Init("レスポンス", 0, 0, _study_bonus.response, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE, _rate);
            }
            //タックル
            if (null != controllers[Convert.ToInt32(KIND.TACKLE)])
            {
                controllers[Convert.ToInt32(KIND.TACKLE)].Init("ハイボール", 0, 0, _study_bonus.highball, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE, _rate);
            }
            //パワー
            if (null != controllers[Convert.ToInt32(KIND.POWER)])
            {
                controllers[Convert.ToInt32(KIND.POWER)].Init("パワー", 0, 0, _study_bonus.power, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE, _rate);
            }
            //スピード
            if (null != controllers[Convert.ToInt32(KIND.SPEED)])
            {
                controllers[Convert.ToInt32(KIND.SPEED)].Init("スピード", 0, 0, _study_bonus.speed, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE, _rate);
            }
            //スタミナ
            if (null != controllers[Convert.ToInt32(KIND.STAMINA)])
            {
                // Colour and argument order per row match the live-stats overload, apart from the
                // zeros and the extra rate argument.
                controllers[Convert.ToInt32(KIND.STAMINA)].Init("スタミナ", 0, 0, _study_bonus.stamina, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE, _rate);
            }
        }
        else
        {
            //オフェンス
            if (null != controllers[Convert.ToInt32(KIND.OFFENCE)])
            {
                // Field-player branch; its rows differ from the goalkeeper branch only for SHOOT
                // through TACKLE.
                controllers[Convert.ToInt32(KIND.OFFENCE)].Init("オフェンス", 0, 0, _study_bonus.offense, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.RED, _rate);
            }
            //ディフェンス
            if (null != controllers[Convert.ToInt32(KIND.DEFENCE)])
            {
                controllers[Convert.ToInt32(KIND.DEFENCE)].Init("ディフェンス", 0, 0, _study_bonus.defence, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.BLUE, _rate);
            }
            //シュート
            if (null != controllers[Convert.ToInt32(KIND.SHOOT)])
            {
                controllers[Convert.ToInt32(KIND.SHOOT)].Init("シュート", 0, 0, _study_bonus.shoot, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE, _rate);
            }
            //ドリブル
            if (null != controllers[Convert.ToInt32(KIND.DRIBBLE)])
            {
                controllers[Convert.ToInt32(KIND.DRIBBLE)].Init("ドリブル", 0, 0, _study_bonus.dribble, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE, _rate);
            }
            //パス
            if (null != controllers[Convert.ToInt32(KIND.PASS)])
            {
                controllers[Convert.ToInt32(KIND.PASS)].Init("パス", 0, 0, _study_bonus.pass, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE, _rate);
            }
            //パスカット
            if (null != controllers[Convert.ToInt32(KIND.PASS_CUT)])
            {
                controllers[Convert.ToInt32(KIND.PASS_CUT)].Init("パスカット", 0, 0, _study_bonus.passcut, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE, _rate);
            }
            //タックル
            if (null != controllers[Convert.ToInt32(KIND.TACKLE)])
            {
                controllers[Convert.ToInt32(KIND.TACKLE)].Init("タックル", 0, 0, _study_bonus.tackle, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE, _rate);
            }
            //パワー
            if (null != controllers[Convert.ToInt32(KIND.POWER)])
            {
                controllers[Convert.ToInt32(KIND.POWER)].Init("パワー", 0, 0, _study_bonus.power, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE, _rate);
            }
            //スピード
            if (null != controllers[Convert.ToInt32(KIND.SPEED)])
            {
                controllers[Convert.ToInt32(KIND.SPEED)].Init("スピード", 0, 0, _study_bonus.speed, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.LIGHT_WHITE, _rate);
            }
            //スタミナ
            if (null != controllers[Convert.ToInt32(KIND.STAMINA)])
            {
                // Every row receives the same _rate, so a single call cannot give different stats
                // different rates.
                controllers[Convert.ToInt32(KIND.STAMINA)].Init("スタミナ", 0, 0, _study_bonus.stamina, true, true, false, UI_PDP_ParameterPanelController.BASE_COLOR.DEEP_WHITE, _rate);
            }
        }

    }
}
