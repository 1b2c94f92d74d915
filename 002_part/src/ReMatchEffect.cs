/*
 * Plays the league rematch transition. It creates an effect camera and runs the base background
 * intro. Then it shows a break effect placed relative to the league banner and fades the fade
 * object in over fadeoutTime. With the screen covered it hides the background, destroys the
 * camera, copies the buffered adversary data to the main data and rebuilds the banner. Finally it
 * fades back out over fadeinTime, clears the all-game-finish trigger and calls onFinish once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ReMatchEffect : LeagueTopEffect
{
    public delegate void OnFinish();
    public OnFinish onFinish;

    public GameObject fade;

    public ViewportAdjuster viewportAdjuster;

    public GameObject effectCameraPrefab;
    public float fadeoutTime;
    public float fadeinTime;

    public void Action()
    {
        StartCoroutine("_action");
    }

    private IEnumerator _action()
    {
        GameObject effectCamera = GameObject.Instantiate(
            effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // Clearing only depth at depth 4 lets this camera draw its effects over cameras with lower
        // depth without wiping their image.
        effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        effectCamera.GetComponent<Camera>().depth = 4f;
        viewportAdjuster.SetCameraViewport(effectCamera);

        yield return StartCoroutine(base._action());

        // ガードブレイクエフェクト
        var leagueTop = GetComponent<LeaguePanelManager>();
        Transform eff_No30 = effectCamera.transform.Find("eff_No30");
        if (eff_No30 != null) {
            eff_No30.gameObject.SetActive(true);

            float leagueBannerTopY = 0;
            // Places the break effect from the banner's world y. With the banner at 1.0, y becomes
            // max(0, 1.8) = 1.8 and offsetY is (1.0 - 0.9) * 1.2 = 0.12.
            float y = Mathf.Max(leagueBannerTopY, leagueTop.leagueBannerParent.transform.position.y - -0.8f);
            float offsetY = (leagueTop.leagueBannerParent.transform.position.y - (y * 0.5f)) * 1.2f;
            eff_No30.localPosition = new Vector3(eff_No30.localPosition.x, offsetY, eff_No30.localPosition.z);

            SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakGauge);
        }

        fade.SetActive(true);
        iTween.ValueTo(fade,
                       iTween.Hash(
                           "time", fadeoutTime,
                           "from", 0.0f,
                           "to", 1.0f,
                           "onupdate", "SetAlpha",
                           "onupdatetarget", fade,
                           "easetype", iTween.EaseType.linear));
        // The wait matches the fade length, so the banner is rebuilt only once the fade has run
        // its full time; Skip zeroing the times shortens both waits.
        waitTime = fadeoutTime;
        yield return StartCoroutine(_wait());

        // 背景の非表示
        efGuideline.SetActive(false);
        efBackground.GetComponent<UISprite>().enabled = false;
        Destroy(effectCamera);

        // リーグバナー作成
        LdbLeague2 ll2 = LDBManager.Instance.GetTable<LdbLeague2>();
        // Copies the buffered adversary data into the main data before the banner is rebuilt from
        // it.
        ll2.CopyAdversary_BufToMain();

        leagueTop.CreateLeagueBanner();

        iTween.ValueTo(fade,
                       iTween.Hash(
                           "time", fadeinTime,
                           "from", 1.0f,
                           "to", 0.0f,
                           "onupdate", "SetAlpha",
                           "onupdatetarget", fade,
                           "easetype", iTween.EaseType.linear));
        waitTime = fadeinTime;
        yield return StartCoroutine(_wait());

        // フェイド
        fade.SetActive(false);

        // 背景画像破棄
        efBackground.SetActive(false);

        ll2.is_all_game_finish_trigger = false;

        if (onFinish != null)
        {
            onFinish();
            // Cleared after the call so the callback fires once per assignment.
            onFinish = null;
        }
    }

    protected override void Skip()
    {
        // Ignored when already skipped or before the guideline has appeared.
        if (isSkipped || !efGuideline.activeSelf) return;
        base.Skip();
        fadeoutTime = 0f;
        fadeinTime = 0f;
    }
}
