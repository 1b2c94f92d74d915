/*
 * Sizes a flat screen plane to fill this object's orthographic camera view on Awake, using the
 * device's height-to-width ratio. MatchCamera later calls SetRenderTexture so that one render
 * texture feeds both the plane's main texture and the distortion object's background texture, and
 * calls InitializeDistortion to show or hide the distortion object.
 */
using UnityEngine;

public class HeatDistortionCamera : MonoBehaviour
{
    [SerializeField]
    private GameObject screenPlane;

    [SerializeField]
    private GameObject heatDistortion;

    private Camera renderCamera;

    [SerializeField]
    private float DefaultAspect = 3f / 2;
    
	private void Awake () 
    {
        // 画面比率
        float aspect = (float)Screen.height / (float)Screen.width;

        if (aspect < DefaultAspect) {
        }

        // スクリーンの縦横比を元にゲーム画面カメラの画面レンジサイズを取得
        renderCamera = GetComponent<Camera>();
        if (renderCamera != null) {
            // Full view height in world units. For example, orthographicSize 5 on a 1080x1920
            // portrait screen gives vSize 10, aspect 1.777, and hSize 5.625.
            float vSize = renderCamera.orthographicSize * 2.0f;
            float hSize = vSize / (aspect);

            // ゲーム画面カメラのサイズに合わせてスクリーンオブジェクトのスケールを拡縮する
            if (screenPlane != null) {
                screenPlane.transform.localScale = new Vector3(hSize, vSize, 1.0f);
            }
        }
    }

    public void InitializeDistortion(bool b) {
        // 蜃気楼オブジェクトの描画設定
        if (heatDistortion != null) {
            LdbOption option = LDBManager.Instance.GetTable<LdbOption>();
            // Weather mode 1 keeps the distortion object hidden whatever b is.
            if (option.weather_mode == 1) {
                heatDistortion.SetActive(false);
            } else {
                heatDistortion.SetActive(b);
            }
        }

        if (GetComponent<Camera>() != null) {
            GetComponent<Camera>().clearFlags = CameraClearFlags.Color;
        }
    }

    /// <summary>
    /// Both serialized objects must be assigned before this is called, since neither is
    /// null-checked here.
    /// </summary>
    public void SetRenderTexture(RenderTexture tex)
    {
        // スクリーンオブジェクトの画面に描画された画像を設定
        screenPlane.GetComponent<Renderer>().material.mainTexture = tex;

        // 蜃気楼オブジェクトに画面に描画された画像を設定
        heatDistortion.GetComponent<Renderer>().material.SetTexture("_BackgroundTex", tex);
    }
}
