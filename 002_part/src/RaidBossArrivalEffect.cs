/*
 * Plays the timed raid boss arrival animation in one coroutine, then hands the boss id to onFinish
 * and destroys its own object. Init must run first: it stores the id, builds both emblems from the
 * boss's status and starts the coroutine. The public wait fields set the pause between stages:
 * panels and sound, a screenshot of the game area, the emblem scaling while the red mask fades,
 * the rival club caption, and a temporary particle camera.
 */
using UnityEngine;
using System.Collections;

public class RaidBossArrivalEffect : MonoBehaviour
{
    public delegate void OnFinish(int raidBossId);
    public OnFinish onFinish;

    public GameObject emblem;
    public GameObject emblemTop;
    public GameObject topPanel;
    public GameObject background;
    public GameObject warningUpper;
    public GameObject warningLower;
    public GameObject redMask;
    public GameObject silhouette;
    public GameObject rivalClubArrival;

    public GameObject effectCameraPrefab;
    public ViewportAdjuster viewportAdjuster;

    public GameObject brokenUi;
    public Material brokenUiMaterial;

    public float firstWait;
    public float silhouetteWait;
    public float emblemScaleWait;
    public float emblemShowWait;
    public float rivalClubArrivalWait;
    public float fireworkWait;
    public float rivalClubArrivalShowWait;

    private int raidBossId;

    public void Init(int _raidBossId)
    {
        raidBossId = _raidBossId;
        LdbEventRaid ldb_raid_boss = LDBManager.Instance.GetTable<LdbEventRaid>();
        LdbEventRaid.RaidStatus status = ldb_raid_boss.GetRaidStatus(raidBossId);

        LoadABEmblem.Instance.CreateEmblem(emblem, status.emblem);
        LoadABEmblem.Instance.CreateEmblem(emblemTop, status.emblem);
        LoadABEmblem.Instance.UnloadAssetBundle();

        // Started by name, so the coroutine can be stopped with StopCoroutine("_action").
        StartCoroutine("_action");
    }

    private IEnumerator _action()
    {
        yield return new WaitForSeconds(firstWait);
        background.SetActive(true);
        topPanel.SetActive(true);
        SoundManager.Instance.PlaySE(SoundManager.SeId.PreGameEffect5);

        yield return new WaitForSeconds(silhouetteWait);
        // The warning tweens stay paused across the screenshot and resume once the broken UI is
        // shown.
        warningUpper.GetComponent<TweenPosition>().enabled = false;
        warningLower.GetComponent<TweenPosition>().enabled = false;
        // Finds the centred part of the screen that matches the UI aspect (height over width). For
        // example, with a 1080x1920 screen and a target of 1.5, screenAspect 1.78 is larger, so
        // width is 1080, height is 1920*1.5/1.78 = 1620 and y is 150. When the aspects are equal,
        // the rect keeps the configured UI size.
        Rect rt = new Rect(0f, 0f, UiConfig.SCREEN_WIDTH, UiConfig.SCREEN_HEIGHT);
        var screenAspect = ((float)Screen.height) / ((float)Screen.width);
        var targetAspect = (UiConfig.SCREEN_HEIGHT) / (UiConfig.SCREEN_WIDTH);
        // レターボックス
        if (screenAspect < targetAspect)
        {
            rt.height = Screen.height;
            rt.width = Screen.width * screenAspect / targetAspect;
            rt.x = Mathf.Abs(Screen.width - rt.width) / 2;
        }
        else if (screenAspect > targetAspect)
        {
            rt.width = Screen.width;
            rt.height = Screen.height * targetAspect / screenAspect;
            rt.y = Mathf.Abs(Screen.height - rt.height) / 2;
        } 

        // ReadPixels reads the rendered frame, so this waits for rendering to finish before
        // copying the game area into the broken UI material.
        yield return new WaitForEndOfFrame();
        var screenshot = new Texture2D((int)rt.width, (int)rt.height);
        screenshot.ReadPixels(rt, 0,0);
        screenshot.Apply();
        brokenUiMaterial.mainTexture = screenshot;
        yield return null;

        brokenUi.SetActive(true);
        redMask.SetActive(true);
        emblemTop.SetActive(true);
        silhouette.SetActive(false);
        warningUpper.GetComponent<TweenPosition>().enabled = true;
        warningLower.GetComponent<TweenPosition>().enabled = true;
        SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakEffect);

        // The top emblem starts at zero size in front of the UI, grows to 375, and then settles at
        // 250.
        emblemTop.transform.localPosition = new Vector3(0f, 0f, -100f);
        emblemTop.transform.localScale = new Vector3(0f, 0f, 1f);
        iTween.ScaleTo(emblemTop, iTween.Hash(
            "time", emblemScaleWait,
            "x", 375f,
            "y", 375f,
            "easetype", iTween.EaseType.easeOutExpo
        ));
        yield return new WaitForSeconds(emblemScaleWait);
        // Stops the first scale tween so it does not fight the second one.
        iTween.Stop(emblemTop);
        iTween.ScaleTo(emblemTop, iTween.Hash(
            "time", emblemScaleWait,
            "x", 250f,
            "y", 250f,
            "easetype", iTween.EaseType.easeInExpo
        ));
        // Drives the red mask's SetAlpha from 1 to 0 over the same time as the shrink.
        iTween.ValueTo(redMask, iTween.Hash(
            "time", emblemScaleWait,
            "from", 1f,
            "to", 0f,
            "easetype", iTween.EaseType.easeInExpo,
            "onupdatetarget", redMask,
            "onupdate", "SetAlpha"
        ));
        yield return new WaitForSeconds(emblemScaleWait);

        emblem.SetActive(true);
        yield return new WaitForSeconds(emblemShowWait);
        emblemTop.SetActive(false);

        rivalClubArrival.SetActive(true);
        // ScaleFrom starts the caption at 10 times its size and tweens it back to its set scale.
        iTween.ScaleFrom(rivalClubArrival, iTween.Hash(
            "time", rivalClubArrivalWait,
            "x", 10f,
            "y", 10f
        ));
        yield return new WaitForSeconds(rivalClubArrivalWait);

        GameObject effectCamera = Instantiate(effectCameraPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // With a depth-only clear and depth 4, the particle camera draws over lower-depth cameras
        // without erasing them.
        effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        effectCamera.GetComponent<Camera>().depth = 4f;
        viewportAdjuster.SetCameraViewport(effectCamera);
        // This child is optional; when it exists it is shown and its y offset is reset to zero.
        Transform eff_No19 = effectCamera.transform.Find("eff_No19");
        if(eff_No19 != null)
        {
            eff_No19.gameObject.SetActive(true);
            Vector3 localPos = eff_No19.localPosition;
            localPos.y = 0f;
            eff_No19.localPosition = localPos;
        }
        SoundManager.Instance.PlaySE(SoundManager.SeId.DefBreakDamage1);
        yield return new WaitForSeconds(fireworkWait);

        Destroy(effectCamera);
        yield return new WaitForSeconds(rivalClubArrivalShowWait);

        if (onFinish != null)
        {
            onFinish(raidBossId);
        }
        Destroy(this.gameObject);
    }
}
