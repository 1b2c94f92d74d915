/*
 * Plays a level-up animation: a white fade, particle children of a separately instantiated camera,
 * and the level text rising into view, then calls back the caller. Awake builds a render texture
 * and a camera that draws into it, and the effect's UITexture shows that texture; OnDestroy undoes
 * this. EffectCameraPos must be set before Action, which lays out the level sprite and digits and
 * starts the _action coroutine that runs two one-second stages.
 */
using System;
using UnityEngine;
using System.Collections;

public class LevelUpEffect : MonoBehaviour {
	public delegate void OnFinish();

	public GameObject effectCameraPrefab;

	public GameObject whiteFade;
	public GameObject levelContents;
	public GameObject contentsOffset;
	public GameObject effect;
	public DisplayLevel displayLevel;
	public GameObject levelSprite;

	private OnFinish onFinish;

	private GameObject effectCamera;
	private Vector3 effectCameraPos;
	private RenderTexture renderTexture;

	public Vector3 EffectCameraPos{
		set{ effectCameraPos = value; }
	}

	void Awake() {
		Vector3 scale = effect.transform.localScale;
		// The texture size comes from the effect's local scale, so a scale of 512×256 gives a
		// 512×256 texture; depth 0 requests no depth buffer.
		renderTexture = new RenderTexture((int)scale.x, (int)scale.y, 0, RenderTextureFormat.ARGB32);
		renderTexture.Create();
		effect.GetComponent<UITexture>().mainTexture = renderTexture;

		effectCamera = GameObject.Instantiate(effectCameraPrefab) as GameObject;
		effectCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
		// A clear background keeps the camera's empty areas transparent, so only what it renders
		// appears on the UITexture.
		effectCamera.GetComponent<Camera>().backgroundColor = Color.clear;
		effectCamera.GetComponent<Camera> ().targetTexture = renderTexture;
		effectCamera.GetComponent<Camera> ().rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
	}

	void OnDestroy() {
		effect.GetComponent<UITexture>().mainTexture = null;
		if (effectCamera != null) {
			effectCamera.GetComponent<Camera> ().targetTexture = null;
			Destroy (effectCamera);
		}
		renderTexture.Release();
	}

	public void Action(int level , Vector3 contentsPos , OnFinish _onFinish) {
		contentsOffset.transform.localPosition = contentsPos;
		effectCamera.transform.localPosition = effectCameraPos;

		// This uses +=, so each Action call adds another callback and every added callback runs
		// when the animation ends.
		onFinish += _onFinish;
		displayLevel.SetLevel(level);

		float totalWidth = 0f;
		totalWidth += levelSprite.transform.localScale.x;
		totalWidth += displayLevel.TotalWidth;
		
		// Centers the sprite and digits as one row: a sprite 60 wide and digits 40 wide give a
		// total of 100, so the sprite goes to -50 and the digits to 10.
		float posx = -totalWidth * 0.5f;
		levelSprite.transform.localPosition = new Vector3(posx,levelSprite.transform.localPosition.y,levelSprite.transform.localPosition.z);
		posx += levelSprite.transform.localScale.x;
		displayLevel.transform.localPosition = new Vector3(posx,displayLevel.transform.localPosition.y,displayLevel.transform.localPosition.z);
		
		// Started by name, so StopCoroutine("_action") can stop it.
		StartCoroutine("_action");
	}

	IEnumerator _action() {
		iTween.ValueTo(whiteFade,iTween.Hash(
			"time",1.0f,
			"from",0.0f,
			"to",1.0f,
			"onupdate","SetAlpha",
			"onupdatetarget",whiteFade,
			"easetype",iTween.EaseType.linear
			));

		Transform eff_No10 = effectCamera.transform.Find("eff_No10");
		if (eff_No10 != null) {
			eff_No10.gameObject.SetActive (true);
		}

		yield return new WaitForSeconds(1.0f);

		iTween.MoveTo(levelContents,iTween.Hash(
			"time",1.0f,
			"y",levelContents.transform.localPosition.y + 85.0f,
			"islocal",true
			));

		iTween.ValueTo(levelContents,iTween.Hash(
			"time",1.0f,
			"from",0.0f,
			"to",1.0f,
			"onupdate","SetAlphaInChildren",
			"onupdatetarget",levelContents
			));

		yield return new WaitForSeconds(1.0f);

		whiteFade.GetComponent<UISprite>().alpha = 0.0f;

		if (eff_No10 != null) {
			eff_No10.gameObject.SetActive (false);
		}

		effect.transform.localPosition = new Vector3(0.0f, 0.0f, -3.0f);

		// eff_No15 stays active when onFinish runs.
		Transform eff_No15 = effectCamera.transform.Find("eff_No15");
		if (eff_No15 != null) {
			eff_No15.gameObject.SetActive (true);
			eff_No15.localPosition = new Vector3(0.0f,0.0f,0.3f);
		}

		if (onFinish != null) {
			onFinish();
		}
	}
}
