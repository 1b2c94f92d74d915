/*
 * Plays an unlock effect over a window's lock mask: a prefab camera renders the effect into a
 * half-size RenderTexture, and effect_tex displays it. The coroutine runs on a fixed timeline of
 * about 5.5 seconds. It moves the effect child, fades in, removes the window's lock, tears down
 * the camera and texture, then fades out. IsReleasing stays true for the whole sequence, so
 * callers can poll it to wait for the end.
 */
using UnityEngine;
using System.Collections;

/* 解放演出 */
public class GameModeReleaseEffect : MonoBehaviour
{
	public GameObject	effect_camera_prefab;
	public GameObject	fade;
	public UITexture	effect_tex;

	private bool	is_releasing;

	public bool IsReleasing { get { return is_releasing; } }

	public void Action(MyPageWindow target_window)
	{
		// The coroutine is started by its string name, so it can also be stopped by that name.
		StartCoroutine("_action", target_window);
	}

	private IEnumerator _action(MyPageWindow target_window)
	{
		is_releasing = true;

		// 描画用テクスチャ作成
		Vector3 size = effect_tex.transform.localScale;
		// Size is half the widget's local scale, truncated: a scale of 400 x 301 gives a 200 x 150
		// texture.
		RenderTexture	rt = new RenderTexture(
									(int)(size.x * 0.5f),
									(int)(effect_tex.transform.localScale.y * 0.5f),
									0, RenderTextureFormat.ARGB32
									);
		rt.Create();

		// エフェクトレイヤーを生成
		GameObject go = (GameObject)Instantiate(effect_camera_prefab, Vector3.zero, Quaternion.identity);

		// エフェクトレイヤー描画カメラ設定
		Camera	effect_camera = go.GetComponent<Camera>();
		// A transparent solid clear keeps alpha in the texture, so only the effect shows over the
		// page.
		effect_camera.clearFlags		= CameraClearFlags.SolidColor;
		effect_camera.backgroundColor	= Color.clear;		// アルファ成分を描画しないと追加した時にガビッてしまう
		effect_camera.nearClipPlane		= 0.1f;

		// 描画用カメラにレンダーテクスチャ登録
		effect_camera.targetTexture		= rt;
		effect_camera.rect				= new Rect(0f, 0f, 1f, 1f);

		// 描画したレンダーテクスチャを貼り付け
		effect_tex.mainTexture = rt;

		// 描画用テクスチャを解放表示する位置にセット
		effect_tex.transform.position = new Vector3(
			target_window.GetLockMask().transform.position.x,
			target_window.GetLockMask().transform.position.y,
			effect_tex.transform.position.z
			);


		// 解放表示を有効に(ON)
		effect_tex.enabled = true;

		Transform No14 = go.transform.Find("eff_No14");
		No14.gameObject.SetActive(true);

		// 魔法陣の消えるまで待機
		yield return new WaitForSeconds(2f);

		// Pushes the effect child to local z 0.1 over one second while the fade below runs in
		// parallel.
		iTween.MoveTo(	No14.gameObject, iTween.Hash(
							"time", 1f,
							"z", 0.1f,
							"easetype", iTween.EaseType.linear,
							"islocal", true
							)
							);

		// Each update calls SetAlpha on fade with a value rising linearly from 0 to 1 over one
		// second.
		iTween.ValueTo(
			 fade, iTween.Hash("time",1f , "from",0.0f , "to", 1.0f,
				"easetype", iTween.EaseType.linear,
				"onupdatetarget", fade, "onupdate", "SetAlpha"));

		yield return new WaitForSeconds(1f);

		// 解放マスクからロックアイコンを除外
		target_window.SetLockMask(false);
		// 描画用テクスチャも不要なので、表示もレンダリングテクスチャ指定も解除しておく
		effect_tex.enabled = false;
		// Both references are cleared before Release, so neither the widget nor the camera points
		// at the released texture.
		effect_tex.mainTexture			= null;
		effect_camera.targetTexture		= null;
		rt.Release();

		// 描画用カメラ削除
		Destroy(go);

		yield return new WaitForSeconds(0.5f);

		iTween.ValueTo(
			 fade, iTween.Hash("time",1f , "from",1.0f , "to", 0.0f,
				"easetype", iTween.EaseType.linear,
				"onupdatetarget", fade, "onupdate", "SetAlpha"));

		// This waits two seconds, while the fade-out lasts one, so the flag clears about one
		// second after the fade ends.
		yield return new WaitForSeconds(2f);

		is_releasing = false;
	}
}
