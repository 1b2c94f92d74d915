/*
 * Runs one popup prefab in three modes to adjust a match handicap with golden balls. CONFIRM mode
 * lists the next match's favorable and unfavorable added conditions. TouchChangeButton then
 * refuses, sends the player toward the shop, or opens a second copy in CHANGE_CONFIRM mode with
 * this popup as its confirm panel. Yes on that copy stores the current favorable list in the
 * shared static field and calls LdbArena.ChangeConditions. On success it opens a RESULT copy,
 * which marks favorable rows whose skill_id is new and calls ReInit on the confirm panel so it
 * shows the same.
 */
using System.Collections.Generic;
using UnityEngine;

public class ui_popup_change_arena_addition : OneButtonPopup {
    public enum Mode : int {
        CONFIRM,
        CHANGE_CONFIRM,
        RESULT
    }

    /// <summary>
    /// Shared by all instances. The CHANGE_CONFIRM popup sets it just before the request, and
    /// RESULT mode and ReInit compare against it by skill_id. It starts empty.
    /// </summary>
    protected static List<LdbArena.ADDITIONAL_CONDITION> prechange_profit = new List<LdbArena.ADDITIONAL_CONDITION> ();

    public UILabel titleLabel;
    public Transform titleArrowL;
    public Transform titleArrowR;
    /// <summary>
    /// Ordered transforms handed to ResizePopup.contents. It is rebuilt on each Init and ReInit,
    /// and SetTitle inserts at its front.
    /// </summary>
    List<Transform> contentsList;

    /// <summary>
    /// Set only when Init gets a non-null panel. It is the parent of follow-up popups and the
    /// target of ReInit.
    /// </summary>
    GameObject ConfirmPanel;
    public GameObject modeChangeConfirm;
    public GameObject go_explain;
    public GameObject go_condition;
    public GameObject go_confirm;
    public GameObject modeResult;
    public GameObject go_message;
    public GameObject go_title_with_line;
    public GameObject scrollObject;
    public GameObject scrollPanel;
    public GameObject scrollBar;
    public GameObject scrollPanelSizeDummy;
    public UILabel profitLabel;
    public UILabel unprofitLabel;
    public GameObject newSprite;
    public GameObject buttons;
    public GameObject yesnobutton;
    public GameObject changebutton;
    public GameObject closebutton;

    /// <summary>
    /// Height of the favorable label from the last layout pass, used to push the unfavorable block
    /// down.
    /// </summary>
    float profitSize;
    float row;
    /// <summary>
    /// Position of the unfavorable block before its first shift, so ReInit can restore it instead
    /// of stacking shifts.
    /// </summary>
    Vector3 unprofit_firstPosition;
    /// <summary>
    /// Cleared on the first Yes press and never set back here, so Yes and No are ignored while the
    /// request runs.
    /// </summary>
    bool touchOK = true;
    ui_popup_waiting pp_waiting;

    /// <summary>
    /// confirmPanel is needed for RESULT mode, which calls ReInit on it. TouchChangeButton passes
    /// it to CHANGE_CONFIRM, and FinishChange passes it on to RESULT.
    /// </summary>
    public void Init (Mode _mode, GameObject confirmPanel = null) {
        if (confirmPanel != null) {
            ConfirmPanel = confirmPanel;
        }

        var la = LDBManager.Instance.GetTable<LdbArena> ();
        var user = LDBManager.Instance.GetTable<LdbUser> ();
        this.contentsList = new List<Transform> ();
        switch (_mode) {
        case Mode.CONFIRM:
            this.modeChangeConfirm.SetActive (false);
            this.modeResult.SetActive (true);

            this.contentsList.Add (go_title_with_line.transform);
            // clipRange z and w are the scroll panel's visible width and height. Scaling the dummy
            // to them while the real panel and bar are off makes SizeToFit fit the clip window,
            // not the scrolling content.
            scrollPanelSizeDummy.transform.localScale = new Vector3 (scrollPanel.GetComponent<UIPanel> ().clipRange.z, scrollPanel.GetComponent<UIPanel> ().clipRange.w, 1);
            this.contentsList.Add (scrollObject.transform);

            GameObject.Destroy (go_message);
            this.scrollPanel.SetActive (false);
            this.scrollBar.SetActive (false);
            this.closebutton.SetActive (true);
            this.changebutton.SetActive (true);
            this.contentsList.Add (this.buttons.transform);
            this.GetComponent<ResizePopup> ().contents = this.contentsList;
            this.GetComponent<ResizePopup> ().SizeToFit ();
            this.scrollPanelSizeDummy.SetActive (false);
            this.scrollPanel.SetActive (true);
            this.scrollBar.SetActive (true);

            // The five slots start as "-" so the label always has five lines. The list is expected
            // to hold at most five entries, since a sixth would index past the array. Two
            // conditions A and B give "A\nB\n-\n-\n-".
            if (la.NextMatch.add_conds_profit.Count != 0) {
                this.profitLabel.text = string.Empty;
                var strarray = new string[] { "-", "-", "-", "-", "-" };
                for (int i = 0; i < la.NextMatch.add_conds_profit.Count; i++) {
                    strarray [i] = la.NextMatch.add_conds_profit [i].text;
                }
                this.profitLabel.text = strarray [0] + "\n" + strarray [1] + "\n" + strarray [2] + "\n" + strarray [3] + "\n" + strarray [4];
            } else {
                // The four newlines keep the empty case five lines tall, like a filled list.
                this.profitLabel.text = "                          (なし)\n\n\n\n";
            }

            this.unprofit_firstPosition = this.unprofitLabel.gameObject.transform.parent.gameObject.transform.localPosition;
            // relativeSize.y times localScale.y is taken as the label's height. On the first pass
            // profitSize is zero and the whole height is used: five lines at scale 30 give 150,
            // and the block moves down 150. Later passes apply only the change from the stored
            // height. No shift is made for one line or less.
            if (this.profitSize == 0) {
                this.profitSize = profitLabel.gameObject.transform.localScale.y * profitLabel.relativeSize.y;
                this.row = profitLabel.relativeSize.y;
                this.unprofitLabel.gameObject.transform.parent.gameObject.transform.localPosition -= new Vector3 (0, this.row > 1 ? this.profitSize : 0);
            } else {
                this.profitSize = profitLabel.gameObject.transform.localScale.y * profitLabel.relativeSize.y - this.profitSize;
                this.row = profitLabel.relativeSize.y;
                this.unprofitLabel.gameObject.transform.parent.gameObject.transform.localPosition -= new Vector3 (0, this.row > 1 ? this.profitSize : 0);
            }

            if (la.NextMatch.add_conds_unprofit.Count != 0) {
                this.unprofitLabel.text = string.Empty;
                var strarray = new string[] { "-", "-", "-", "-", "-" };
                for (int i = 0; i < la.NextMatch.add_conds_unprofit.Count; i++) {
                    strarray [i] = la.NextMatch.add_conds_unprofit [i].text;
                }
                this.unprofitLabel.text = strarray [0] + "\n" + strarray [1] + "\n" + strarray [2] + "\n" + strarray [3] + "\n" + strarray [4];
            } else {
                this.unprofitLabel.text = "                          (なし)";
            }
            break;
        case Mode.CHANGE_CONFIRM:
            this.modeChangeConfirm.SetActive (true);
            this.modeResult.SetActive (false);
            // SetTitle inserts at index 0, so contentsList must already exist; the items added
            // after it follow the title.
            this.SetTitle ("ハンデ調整");
            this.contentsList.Add (this.go_explain.transform);

            // Shows the cost in yellow and the balance before and after; a cost of 3 with 10 held
            // reads "10 → 7".
            this.go_condition.GetComponent<UILabel> ().text = string.Format ("現在 ハンデ調整にゴールデンボールを\n[FFFF00]{0}[-]個 消費します\n\n\n所持数 {1} → {2}", la.NextMatch.need_gb_num_cnd, user.Golden_ball, (user.Golden_ball - la.NextMatch.need_gb_num_cnd));
            this.contentsList.Add (this.go_condition.transform);
            this.contentsList.Add (this.go_confirm.transform);
            this.contentsList.Add (this.yesnobutton.transform);
            this.GetComponent<ResizePopup> ().contents = this.contentsList;
            this.GetComponent<ResizePopup> ().SizeToFit ();
            break;
        case Mode.RESULT:
            this.modeChangeConfirm.SetActive (false);
            this.modeResult.SetActive (true);
            // With a confirm panel the popup gets its own title and drops the titled line; without
            // one it keeps go_title_with_line.
            if (confirmPanel != null) {
                this.SetTitle ("ハンデ調整");
            }
            this.contentsList.Add (go_message.transform);
            if (confirmPanel != null) {
                GameObject.Destroy (go_title_with_line);
            } else {
                this.contentsList.Add (go_title_with_line.transform);
            }
            scrollPanelSizeDummy.transform.localScale = new Vector3 (scrollPanel.GetComponent<UIPanel> ().clipRange.z, scrollPanel.GetComponent<UIPanel> ().clipRange.w, 1);
            this.contentsList.Add (scrollObject.transform);
            this.closebutton.SetActive (true);
            this.changebutton.SetActive (false);
            // Adding the negative of x sets x to zero, centering the close button while the change
            // button is hidden.
            closebutton.transform.localPosition += new Vector3 (-closebutton.transform.localPosition.x, 0, 0);
            this.contentsList.Add (this.buttons.transform);
            this.GetComponent<ResizePopup> ().contents = this.contentsList;
            this.GetComponent<ResizePopup> ().SizeToFit ();
            this.scrollPanelSizeDummy.SetActive (false);
            // The template is switched off so the first new row reuses it and later rows get
            // copies; its position at this point is row zero.
            newSprite.SetActive (false);
            Vector3 newSpriteBase = newSprite.transform.localPosition;

            if (la.NextMatch.add_conds_profit.Count != 0) {
                this.profitLabel.text = string.Empty;
                var strarray = new string[] { "-", "-", "-", "-", "-" };
                for (int i = 0; i < la.NextMatch.add_conds_profit.Count; i++) {
                    strarray [i] = la.NextMatch.add_conds_profit [i].text;
                    // A favorable condition counts as new when no entry in prechange_profit has
                    // its skill_id.
                    var flag = prechange_profit.Find (x => x.skill_id == la.NextMatch.add_conds_profit [i].skill_id);
                    if (flag == null) {
                        // Places a marker on row i, using a copy of the marker when an earlier
                        // row already holds it.
                        var marker = newSprite.activeSelf ? (GameObject)GameObject.Instantiate (newSprite) : newSprite;
                        marker.transform.parent = newSprite.transform.parent;
                        marker.transform.localScale = newSprite.transform.localScale;
                        marker.SetActive (true);
                        // Rows step down by the label's y scale, taken as one line; row 2 at scale
                        // 30 sits 60 below the base.
                        marker.transform.localPosition = newSpriteBase - new Vector3 (0, i * profitLabel.transform.localScale.y);

                    }
                }
                this.profitLabel.text = strarray [0] + "\n" + strarray [1] + "\n" + strarray [2] + "\n" + strarray [3] + "\n" + strarray [4];
            } else {
                this.profitLabel.text = "                          (なし)\n\n\n\n";
            }
            // The local row shadows the field, and the block moves by the new label height minus
            // this instance's profitSize.
            float profitDiff = profitLabel.gameObject.transform.localScale.y * profitLabel.relativeSize.y - this.profitSize;
            float row = profitLabel.relativeSize.y;
            this.unprofitLabel.gameObject.transform.parent.gameObject.transform.localPosition -= new Vector3 (0, row > 1 ? profitDiff : 0);

            if (la.NextMatch.add_conds_unprofit.Count != 0) {
                this.unprofitLabel.text = string.Empty;
                var strarray = new string[] { "-", "-", "-", "-", "-" };
                for (int i = 0; i < la.NextMatch.add_conds_unprofit.Count; i++) {
                    strarray [i] = la.NextMatch.add_conds_unprofit [i].text;
                }
                this.unprofitLabel.text = strarray [0] + "\n" + strarray [1] + "\n" + strarray [2] + "\n" + strarray [3] + "\n" + strarray [4];
            } else {
                this.unprofitLabel.text = "                          (なし)";
            }

            // Refreshes the CONFIRM popup behind this one with the changed lists and markers, so
            // ConfirmPanel must be set in this mode.
            ConfirmPanel.GetComponent<ui_popup_change_arena_addition> ().ReInit ();
            break;
        }
        // Gives the scroll panel a BoxCollider fitted to its widgets, then moves the collider's
        // center to z = -1, keeping x and y.
        BoxCollider c = NGUITools.AddWidgetCollider (scrollPanel.gameObject);
        c.center = new Vector3 (c.center.x, c.center.y, -1f);
    }

    /// <summary>
    /// A RESULT popup calls this to rebuild the CONFIRM layout in place. Unlike Init, it scrolls
    /// back to the start, removes earlier markers, and restores the unfavorable block before
    /// working out profitSize from scratch.
    /// </summary>
    public void ReInit () {
        var la = LDBManager.Instance.GetTable<LdbArena> ();
        this.contentsList = new List<Transform> ();
        this.modeChangeConfirm.SetActive (false);
        this.modeResult.SetActive (true);

        this.contentsList.Add (go_title_with_line.transform);
        // The earlier Init switched the dummy off, so it is turned on for this SizeToFit only.
        this.scrollPanelSizeDummy.SetActive (true);
        scrollPanelSizeDummy.transform.localScale = new Vector3 (scrollPanel.GetComponent<UIPanel> ().clipRange.z, scrollPanel.GetComponent<UIPanel> ().clipRange.w, 1);
        this.contentsList.Add (scrollObject.transform);

        GameObject.Destroy (go_message);
        this.scrollPanel.GetComponent<UIDraggablePanel> ().ResetPosition ();
        this.scrollPanel.SetActive (false);
        this.scrollBar.SetActive (false);
        this.closebutton.SetActive (true);
        this.changebutton.SetActive (true);
        this.contentsList.Add (this.buttons.transform);
        this.GetComponent<ResizePopup> ().contents = this.contentsList;
        this.GetComponent<ResizePopup> ().SizeToFit ();
        this.scrollPanelSizeDummy.SetActive (false);
        this.scrollPanel.SetActive (true);
        this.scrollBar.SetActive (true);
        this.newSprite.SetActive (false);
        // Resets the marker to its first-row position and removes the copies an earlier pass
        // made, before the markers are placed again.
        this.newSprite.transform.localPosition = new Vector3 (-270, 165, -1);
        // Unity adds a "(Clone)" suffix to instantiated copies. Destroy takes effect at the end of
        // the frame, so removing children here does not disturb the loop.
        foreach (Transform t in this.newSprite.transform.parent) {
            if (t.name == this.newSprite.name + "(Clone)") GameObject.Destroy (t.gameObject);
        }
        Vector3 newSpriteBase = this.newSprite.transform.localPosition;
        if (la.NextMatch.add_conds_profit.Count != 0) {
            this.profitLabel.text = string.Empty;
            var strarray = new string[] { "-", "-", "-", "-", "-" };
            for (int i = 0; i < la.NextMatch.add_conds_profit.Count; i++) {
                strarray [i] = la.NextMatch.add_conds_profit [i].text;
                var flag = prechange_profit.Find (x => x.skill_id == la.NextMatch.add_conds_profit [i].skill_id);
                if (flag == null) {
                    var marker = newSprite.activeSelf ? (GameObject)GameObject.Instantiate (newSprite) : newSprite;
                    marker.transform.parent = newSprite.transform.parent;
                    marker.transform.localScale = newSprite.transform.localScale;
                    marker.SetActive (true);
                    marker.transform.localPosition = newSpriteBase - new Vector3 (0, i * profitLabel.transform.localScale.y);
                }
            }
            this.profitLabel.text = strarray [0] + "\n" + strarray [1] + "\n" + strarray [2] + "\n" + strarray [3] + "\n" + strarray [4];
        } else {
            this.profitLabel.text = "                          (なし)\n\n\n\n";
        }

        // Because the block is restored first, the shift is the full new label height, not a
        // difference.
        this.unprofitLabel.gameObject.transform.parent.gameObject.transform.localPosition = unprofit_firstPosition;
        this.profitSize = profitLabel.gameObject.transform.localScale.y * profitLabel.relativeSize.y;
        this.row = profitLabel.relativeSize.y;
        this.unprofitLabel.gameObject.transform.parent.gameObject.transform.localPosition -= new Vector3 (0, this.row > 1 ? this.profitSize : 0);

        if (la.NextMatch.add_conds_unprofit.Count != 0) {
            this.unprofitLabel.text = string.Empty;
            var strarray = new string[] { "-", "-", "-", "-", "-" };
            for (int i = 0; i < la.NextMatch.add_conds_unprofit.Count; i++) {
                strarray [i] = la.NextMatch.add_conds_unprofit [i].text;
            }
            this.unprofitLabel.text = strarray [0] + "\n" + strarray [1] + "\n" + strarray [2] + "\n" + strarray [3] + "\n" + strarray [4];
        } else {
            this.unprofitLabel.text = "                          (なし)";
        }
        BoxCollider c = NGUITools.AddWidgetCollider (scrollPanel.gameObject);
        c.center = new Vector3 (c.center.x, c.center.y, -1f);
    }

    /// <summary>
    /// With a left pivot the label's position is its left edge, so the left arrow goes 30 units
    /// outside it. Switching to a right pivot moves the position to the right edge for the right
    /// arrow. The label stays right-pivoted.
    /// </summary>
    private void SetTitle (string title) {
        this.titleLabel.text = title;
        this.titleLabel.pivot = UIWidget.Pivot.Left;
        var arrowposX = titleLabel.transform.localPosition.x - 30;
        this.titleArrowL.localPosition = new Vector3 (arrowposX, this.titleArrowL.localPosition.y, this.titleArrowL.localPosition.z);
        this.titleLabel.pivot = UIWidget.Pivot.Right;
        arrowposX = titleLabel.transform.localPosition.x + 30;
        this.titleArrowR.localPosition = new Vector3 (arrowposX, this.titleArrowR.localPosition.y, this.titleArrowR.localPosition.z);

        this.titleLabel.transform.parent.gameObject.SetActive (true);
        this.contentsList.Insert (0, this.titleLabel.transform.parent);
    }

    // ハンデ調整へ
    public void TouchYesButton () {
        if (!touchOK) return; // 連打対策
        touchOK = false;

        var la = LDBManager.Instance.GetTable<LdbArena> ();
        // The waiting popup stays until FinishChange closes it; if Open returns null, nothing is
        // closed later.
        GameObject wp_choices = ui_popup_waiting.Open (new Vector3 (0, 0, -20));
        if (null != wp_choices) {
            this.pp_waiting = wp_choices.GetComponent<ui_popup_waiting> ();
        }

        // Saved before the request so the RESULT popup can tell which favorable conditions the
        // change added.
        prechange_profit = la.NextMatch.add_conds_profit;
        this.ChangeArenaAddition ();
    }

    private void ChangeArenaAddition () {
        var la = LDBManager.Instance.GetTable<LdbArena> ();
        // ChangeConditions reports back through FinishChange with an error code, and zero is
        // treated as success.
        la.ChangeConditions (this.FinishChange);
    }

    private void FinishChange (int errorCode) {
        // ウェイト画面を終了
        if (null != this.pp_waiting) {
            this.pp_waiting.Close ();
            this.pp_waiting = null;
        }

        // On success it refreshes the golden ball counter, opens RESULT under the confirm panel,
        // and re-inits the banner found by its clone name with match_number - 1. On failure it
        // shows an error. This popup closes either way.
        if (errorCode == 0) {
            var la = LDBManager.Instance.GetTable<LdbArena> ();
            var user = LDBManager.Instance.GetTable<LdbUser> ();

            var dispGSensel = GameObject.Find ("DisplayGoldenBallNumber").GetComponent<DisplayNumber> ();
            dispGSensel.SendMessage ("SetNumber", user.Golden_ball);
            var go = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_change_arena_addition",
                        new Vector3 (0.0f, 0.0f, this.gameObject.transform.localPosition.z - 10.0f), this.ConfirmPanel.GetComponent<SeqPopup>());
            go.GetComponent<ui_popup_change_arena_addition>().Init(Mode.RESULT, this.ConfirmPanel);

            var arenabanner = GameObject.Find("ArenaOpponentBanner(Clone)").GetComponent<ArenaOpponentBanner>();
            arenabanner.Init(la.NextMatch.match_number - 1);
        } else {
            var pp = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_message", new Vector3 (0.0f, 0.0f, this.gameObject.transform.localPosition.z - 10.0f), this.ConfirmPanel.GetComponent<SeqPopup> ());
            pp.GetComponent<ui_popup_message> ().SetTitle ("エラー！", false);
            pp.GetComponent<ui_popup_message> ().SetMessage ("ハンデを調整できませんでした。");
            pp.GetComponent<ResizePopup> ().SizeToFit ();
        }
        this.Close ();
    }

    /// <summary>
    /// Ignored while a request runs, so this popup cannot close before FinishChange.
    /// </summary>
    public void TouchNoButton () {
        if (!touchOK) return; // 連打対策

        this.Close ();
    }

    /// <summary>
    /// Yes handler of the shortage popup opened by TouchChangeButton.
    /// </summary>
    private void TouchLackOfGBYesButton () {
        this.ChangeSequence ("ui_shop_GB", false);
    }

    private void TouchCloseButton () {
        this.Close ();
    }

    private void TouchChangeButton () {
        var la = LDBManager.Instance.GetTable<LdbArena> ();
        // Refused when there are no unfavorable conditions and five or more favorable ones, as the
        // message says no further adjustment is possible.
        if (la.NextMatch.add_conds_unprofit.Count == 0 && la.NextMatch.add_conds_profit.Count >= 5) {
            var pp_messege = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_message", new Vector3 (0.0f, 0.0f, this.gameObject.transform.localPosition.z - 10.0f), this);
            pp_messege.GetComponent<ui_popup_message>().SetTitle ("ハンデ調整", false);
            pp_messege.GetComponent<ui_popup_message>().SetMessage ("有利な追加効果が5つあるため、\nこれ以上ハンデを調整することができません。");
            pp_messege.GetComponent<ResizePopup>().SizeToFit();
            return;
        }

        var user = LDBManager.Instance.GetTable<LdbUser>();
        // A cost of 5 with 3 held tells the shortage popup that 2 are missing; its No button gets
        // no handler name.
        if (la.NextMatch.need_gb_num_cnd > user.Golden_ball) {
            var pp_LackOfGB = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_lack_of_GB", new Vector3 (0.0f, 0.0f, this.gameObject.transform.localPosition.z - 10.0f), this);
            pp_LackOfGB.GetComponent<YesNoButtonPopup> ().target = this.gameObject;
            pp_LackOfGB.GetComponent<YesNoButtonPopup> ().yesFunctionName = "TouchLackOfGBYesButton";
            pp_LackOfGB.GetComponent<YesNoButtonPopup> ().noFunctionName = string.Empty;
            pp_LackOfGB.GetComponent<ui_popup_lack_of_GB> ().SetGBCount (la.NextMatch.need_gb_num_cnd - user.Golden_ball);
        } else {
            var pp_ArenaChange = SequenceManager.Instance.OpenPopupFromPopup ("ui_popup_change_arena_addition", new Vector3 (0.0f, 0.0f, this.gameObject.transform.localPosition.z - 10.0f), this);
            pp_ArenaChange.GetComponent<ui_popup_change_arena_addition> ().Init (Mode.CHANGE_CONFIRM, this.gameObject);
        }
    }
}
