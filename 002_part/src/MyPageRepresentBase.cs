/*
 * Renders the top camera into a 256x256 render texture and gives it to each child button effect
 * and to this object's UITexture. Start reads baseTex's screen position under its top-left and
 * bottom-right pivots through layer 8's camera, then restores the center pivot.
 */
using UnityEngine;

public class MyPageRepresentBase : MonoBehaviour
{
	[SerializeField]
	Camera topCamera;
	
	[SerializeField]
	GameObject baseTex;
	
	RenderTexture renderTexture;

	void Start()
	{
		Camera uiCamera = NGUITools.FindCameraForLayer(8);
		
		baseTex.SetActive(true);
		
		
		baseTex.GetComponent<UIWidget>().pivot = UIWidget.Pivot.TopLeft;
		Vector3 tl = uiCamera.WorldToScreenPoint(baseTex.transform.position);

		baseTex.GetComponent<UIWidget>().pivot = UIWidget.Pivot.BottomRight;
		Vector3 br = uiCamera.WorldToScreenPoint(baseTex.transform.position);
		
		baseTex.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		
		
		// This is height as a fraction of the screen height: 540 of 1080 pixels gives an
		// orthographic size of 0.5.
		topCamera.orthographicSize = (tl.y - br.y) / Screen.height;
		
		renderTexture = new RenderTexture(256, 256, 0, RenderTextureFormat.ARGB32);
		renderTexture.Create();
		topCamera.targetTexture = renderTexture;
		topCamera.rect = new Rect(0, 0, 1, 1);
		
		MyPageButtonEffect[] effects = GetComponentsInChildren<MyPageButtonEffect>();
		foreach(MyPageButtonEffect effect in effects)
		{
			effect.SetRenderTexture(renderTexture);
		}
		
		{
			UITexture obj = GetComponent<UITexture>();
			if (obj != null) {
				obj.mainTexture = renderTexture;
				obj.enabled = true;
			}
		}
	}

	void Update () {
	
	}
}
