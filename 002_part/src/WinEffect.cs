/*
 * Win result effect. Start creates a separate effect camera far from the scene that clears only
 * depth, fits it to the viewport, and starts _action. _action scales in the win text and shows
 * eff_No10 for one second with the win sound. It then raises the camera depth, spawns fireworks
 * and shows guideText until waitEnd is set, and destroys itself. OnDestroy then removes the
 * camera.
 */
using UnityEngine;
using System.Collections;

public class WinEffect : ResultEffect
{
    public GameObject effectCameraPrefab;
    public ViewportAdjuster viewportAdjuster;
    public GameObject fireworkEffectPrefab;
    public GameObject youWin;
    private GameObject effectCamera;
    /// <summary>
    /// Fireworks are placed at random offsets from this point.
    /// </summary>
    private readonly Vector3 EFFECT_CAMERA_POS = new Vector3(-1000f, -1000f, -7.5f);

    private void Start()
    {
        effectCamera = Instantiate(effectCameraPrefab, EFFECT_CAMERA_POS, Quaternion.identity);
        // Clearing depth only lets this camera draw on top of the scene already rendered.
        effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
        effectCamera.GetComponent<Camera>().depth = 3;
        viewportAdjuster.SetCameraViewport(effectCamera);
        StartCoroutine("_action");
    }

    /// <summary>
    /// Hides the base OnDestroy, so the base must be called explicitly. The camera has no parent
    /// and would outlive this object otherwise.
    /// </summary>
    protected new void OnDestroy()
    {
        base.OnDestroy();
        if (effectCamera != null)
        {
            Destroy(effectCamera);
        }
    }

    protected override IEnumerator _action()
    {
        iTween.ScaleFrom(youWin, iTween.Hash("time", 0.8f, "x", 0, "y", 0, "islocal", true, "easetype", iTween.EaseType.easeInQuad));

        Transform eff_No10 = effectCamera.transform.Find("eff_No10");

        if(eff_No10 != null)
        {
            eff_No10.gameObject.SetActive(true);

            var position = eff_No10.localPosition;

            position.y = 0.1f;

            eff_No10.localPosition = position;
        }

        SoundManager.Instance.PlaySE(SoundManager.SeId.ResultWin);
        yield return new WaitForSeconds(1f);

        if(eff_No10 != null)
        {
            eff_No10.gameObject.SetActive(false);
        }

        Camera efCam = effectCamera.GetComponent<Camera>();
        // Raised from 3 to 5 once the flash ends.
        efCam.depth = 5;

        StartCoroutine("_createFirework");

        guideText.SetActive(true);

        while (!waitEnd)
        {
            yield return null;
        }
        Destroy(gameObject);
    }

    private IEnumerator _createFirework()
    {
        // Waits one frame before the first firework.
        yield return null;
        while (!waitEnd)
        {
            GameObject firework = Instantiate(fireworkEffectPrefab) as GameObject;
            float x = Random.Range(-2.5f, 2.5f) + EFFECT_CAMERA_POS.x;
            // With the camera at (-1000, -1000), x falls in -1002.5 to -997.5 and y in -999.0 to
            // -997.4.
            float y = Random.Range(-0.8f, 0.8f) + EFFECT_CAMERA_POS.y + 1.8f;
            firework.transform.localPosition = new Vector3(x, y, 0);
            // Deleter is added to every firework, which are spawned 0.2 to 0.5 s apart until
            // waitEnd.
            firework.AddComponent<Deleter>();
            var waitTime = Random.Range(0.2f, 0.5f);
            yield return new WaitForSeconds(waitTime);
        }
    }
}
