/*
 * Letterboxes a camera to the design aspect ratio and shrinks particle effects by the same factor.
 * GetViewportRect gives the normalised rect that both methods use. SetParticleSystemSize remembers
 * each effect's first-seen scale, so repeated calls scale from that value and not from the
 * previous result.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 演出用カメラの表示範囲を設計解像度(640x960)の比率に合わせ、パーティクルの大きさも同じ比率で合わせる
/// </summary>
public class ViewportAdjuster : MonoBehaviour
{
	public int manualWidth = 640;
	public int manualHeight = 960;

	// 同じエフェクトを何度合わせても縮み続けないよう、元の大きさを覚えておく
	private Dictionary<GameObject, Vector3> base_scales = new Dictionary<GameObject, Vector3>();

	/// <summary>
	/// 画面に対する表示範囲 (設計比率を保って中央に置く)
	/// </summary>
	public Rect GetViewportRect()
	{
		// Example: a 750x1334 screen has an aspect of about 0.562, below 640/960 = 0.667. So h =
		// 0.843, leaving about 0.078 empty above and below.
		float screen_aspect = (float)Screen.width / Screen.height;
		float design_aspect = (float)manualWidth / manualHeight;
		if (screen_aspect < design_aspect) {
			// 縦長: 上下を空ける
			float h = screen_aspect / design_aspect;
			return new Rect(0f, (1f - h) * 0.5f, 1f, h);
		}
		float w = design_aspect / screen_aspect;
		return new Rect((1f - w) * 0.5f, 0f, w, 1f);
	}

	public void SetCameraViewport(GameObject _camera_object)
	{
		if (_camera_object == null) {
			return;
		}
		Camera camera = _camera_object.GetComponent<Camera>();
		if (camera != null) {
			camera.rect = GetViewportRect();
		}
	}

	/// <summary>
	/// 表示範囲を縮めた分だけエフェクトも縮める
	/// </summary>
	public void SetParticleSystemSize(GameObject _effect)
	{
		if (_effect == null) {
			return;
		}
		Rect rect = GetViewportRect();
		// One side of the rect is always 1, so the smaller side is the letterbox ratio.
		float scale = Mathf.Min(rect.width, rect.height);
		Vector3 base_scale;
		if (!base_scales.TryGetValue(_effect, out base_scale)) {
			base_scale = _effect.transform.localScale;
			base_scales[_effect] = base_scale;
		}
		// The dictionary keeps a reference to every effect passed in, so entries remain after the
		// effect is destroyed.
		_effect.transform.localScale = base_scale * scale;
	}
}
