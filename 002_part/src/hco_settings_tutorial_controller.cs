/*
 * On Awake, picks one of two guide tutorials from whether the current head coach slot has a
 * player: HCOSettings2nd when it has one, HCOSettings1st when it does not. If that guide has never
 * been played, back navigation on seq_base is turned off and an OnFinished callback is attached to
 * the tutorial object. That callback drops collider_mask and turns back navigation on again. The
 * tutorial object is then activated, and its own Start queues the steps. If the guide was already
 * played, the mask is dropped at once and nothing is shown.
 */
using UnityEngine;

public class hco_settings_tutorial_controller : MonoBehaviour
{
    // ポケットにプレイヤーを登録していないとき用
    public GameObject go_unregist;

    // ポケットにプレイヤーを登録しているとき用
    public GameObject go_registed;

    // コライダーマスク
    public BoxCollider collider_mask;

    // キャンセル用に使う
    public ui_hco_settings seq_base;

    private void Awake()
    {
        long mng_id = hco_select_TeamPanel.GetCurrentHcoManageId();
        // A positive id means a player is set in the slot.
        if (0 < mng_id)
        {
            // ポケットにプレイヤーがセットされている
            // 強化スキル設定、TCの解説
            if ( !TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.HCOSettings2nd) )
            {
                // キャンセルを抑止
                if (null != seq_base)
                {
                    // Back navigation stays off until the tutorial's last step runs the callback
                    // below. collider_mask also stays enabled until then, blocking touches on the
                    // screen.
                    seq_base.SetBackSequenceFlag(false);
                }

                // チュートリアルを再生する前に仕掛け
                go_registed.GetComponent<hco_settings_tutorial_registed>().OnFinished =
                    () =>
                    {
                        collider_mask.enabled = false;

                        // キャンセルを復帰
                        if (null != seq_base)
                        {
                            seq_base.SetBackSequenceFlag(true);
                        }
                    };

                // チュートリアル再生
                go_registed.SetActive(true);
            }
            else
            {
                // チュートリアルが済んでいるので無効化
                collider_mask.enabled = false;
            }
        }
        else
        {
            // ポケットにプレイヤーがセットされていない
            // 初回フォーメーション設定、予備枠設定の解説
            if (!TutorialManager.HasPlayedTutorialEverAt(LdbTutorial.GuideMode.HCOSettings1st))
            {
                // キャンセルを抑止
                if (null != seq_base)
                {
                    seq_base.SetBackSequenceFlag(false);
                }

                // チュートリアルを再生する前に仕掛け
                go_unregist.GetComponent<hco_settings_tutorial_unregist>().OnFinished =
                    () =>
                    {
                        collider_mask.enabled = false;

                        // キャンセルを復帰
                        if (null != seq_base)
                        {
                            seq_base.SetBackSequenceFlag(true);
                        }
                    };

                // チュートリアル再生
                go_unregist.SetActive(true);
            }
            else
            {
                // チュートリアルが済んでいるので無効化
                collider_mask.enabled = false;
            }
        }
    }
}
