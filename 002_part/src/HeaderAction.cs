/*
 * Tweens header and footer panels in and out of view with iTween. EntryObjects must run first: it
 * collects the panels, remembers each one's original local position and attaches a PanelAlphaAnim;
 * until then every Show/Hide method returns at once because the arrays are null. Show methods move
 * panels back to their stored y while fading alpha 0→1. Hide methods move header panels 400 units
 * up and footer panels 400 units down while fading 1→0. SetHide methods snap to the hidden
 * position with alpha 0 and no animation.
 */
using UnityEngine;
using System;
using System.Linq;

public class HeaderAction : MonoBehaviour
{
	/// <summary>
	/// Pairs a panel with the local position captured at registration, which is the "shown" target
	/// for every later move.
	/// </summary>
	private struct ObjectAction
	{
		public GameObject go;
		public Vector3 org_pos;
	}

	private ObjectAction[] header;
	private ObjectAction[] footer;

	private const float move_time = 0.3f;

	public void EntryObjects()
	{
		// A spawned "ui_header(Clone)" takes priority, and its first child under each child whose
		// name contains "Anchor" is used, up to three. Otherwise every object tagged HeaderPanel
		// is used.
		GameObject[] n_header = null;
		int index = 0;
		GameObject header_obj = GameObject.Find("ui_header(Clone)");
		if(header_obj != null) {
			n_header = new GameObject[3];
			foreach(Transform anchor in header_obj.transform) {
				if(anchor.gameObject.name.IndexOf("Anchor") != -1) {
					n_header[index] = anchor.GetChild(0).gameObject;
					index++;
					if(index >= n_header.Length) break;
				}
			}
		} else {
			n_header = GameObject.FindGameObjectsWithTag ("HeaderPanel");
		}
		// Positions are read here, so EntryObjects should run while panels sit in their shown
		// layout. Calling it again adds another PanelAlphaAnim to each panel.
		header = new ObjectAction[n_header.Length];
		index = 0;
		foreach (GameObject obj in n_header)
		{
			header [index].go = obj;
			header [index].org_pos = obj.transform.localPosition;
			header [index].go.AddComponent<PanelAlphaAnim>();
			index++;
		}

		GameObject[] n_footer = null;
		index = 0;
		GameObject footer_obj = GameObject.Find("ui_footer(Clone)");
		if(footer_obj != null) {
			// The footer path is the same as the header path but keeps just the first matching
			// anchor child.
			n_footer = new GameObject[1];
			foreach(Transform anchor in footer_obj.transform) {
				if(anchor.gameObject.name.IndexOf("Anchor") != -1) {
					n_footer[index] = anchor.GetChild(0).gameObject;
					index++;
					if(index >= n_footer.Length) break;
				}
			}
		} else {
			n_footer = GameObject.FindGameObjectsWithTag ("FooterPanel");
		}
		footer = new ObjectAction[n_footer.Length];
		index = 0;
		foreach (GameObject obj in n_footer)
		{
			footer [index].go = obj;
			footer [index].org_pos = obj.transform.localPosition;
			footer [index].go.AddComponent<PanelAlphaAnim>();
			index++;
		}
	}

	public void ShowHeader()
	{
		if (header == null)
			return;

		foreach (ObjectAction obj in header)
		{
			var go = obj.go;
			itween_move_y (go, obj.org_pos.y);
			itween_fade_in_alpha (go);
		}
	}

	public void HideHeader()
	{
		if (header == null)
			return;

		foreach (ObjectAction obj in header)
		{
			var go = obj.go;
			// The header hides upward: stored y 0 tweens to 400 over 0.3 s.
			itween_move_y (go, obj.org_pos.y + 400);
			itween_fade_out_alpha (go);
		}
	}
	public void SetHideHeader()
	{
		if (header == null)
			return;
		
		foreach (ObjectAction obj in header)
		{
			Vector3 pos = obj.org_pos;
			pos.y += 400;
			obj.go.transform.localPosition = pos;
			// DontRequireReceiver lets panels without a ChangeAlpha handler be set without a Unity
			// error.
			obj.go.SendMessage ("ChangeAlpha", 0.0f, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ShowFooter()
	{
		if (footer == null)
			return;

		foreach (ObjectAction obj in footer)
		{
			var go = obj.go;
			itween_move_y (go, obj.org_pos.y);
			itween_fade_in_alpha(go);
		}
	}
	
	public void HideFooter()
	{
		if (footer == null)
			return;

		foreach (ObjectAction obj in footer)
		{
			var go = obj.go;
			// The footer hides downward, the opposite of the header, e.g. y -300 tweens to -700.
			itween_move_y (go, obj.org_pos.y - 400);
			itween_fade_out_alpha (go);
		}
	}
	
	public void SetHideFooter()
	{
		if (footer == null)
			return;
		
		foreach (ObjectAction obj in footer)
		{
			Vector3 pos = obj.org_pos;
			pos.y -= 400;
			obj.go.transform.localPosition = pos;
			obj.go.SendMessage ("ChangeAlpha", 0.0f, SendMessageOptions.DontRequireReceiver);
		}
	}

	void itween_move_y(GameObject obj, float yp)
	{
		// Only y is tweened, in local space, with linear easing over move_time, so x and z stay
		// where they are.
		iTween.MoveTo(obj, iTween.Hash("y", yp, "islocal", true, "time", move_time, "easetype", iTween.EaseType.linear));
	}

	void itween_fade_alpha(GameObject obj, float from, float to)
	{
		// Every frame iTween calls ChangeAlpha on obj with the current value from `from` to `to`.
		iTween.ValueTo(obj, iTween.Hash(
			"from", from	//開始値
			, "to", to		//終了値
			, "time", move_time		//アニメーション時間
			, "onupdate", "ChangeAlpha"		//毎フレームコールするメソッド名
			, "onupdatetarget", obj
			, "easytype", iTween.EaseType.linear	//アニメーションカーブ
			));
	}

	void itween_fade_in_alpha(GameObject obj)
	{
		// Every frame iTween calls SetAlpha_One_at0 on the panel with a value from 0 to 1 over
		// move_time, matching the move duration.
		iTween.ValueTo(obj, iTween.Hash(
			"from", 0.0f	//開始値
			, "to", 1.0f		//終了値
			, "time", move_time		//アニメーション時間
			, "onupdate", "SetAlpha_One_at0"		//毎フレームコールするメソッド名
			, "onupdatetarget", obj
			, "easytype", iTween.EaseType.linear	//アニメーションカーブ
			));
	}
	
	void itween_fade_out_alpha(GameObject obj)
	{
		// Every frame iTween calls SetAlpha_Zero with a value from 1 to 0, running alongside the
		// hide move.
		iTween.ValueTo(obj, iTween.Hash(
			"from", 1.0f	//開始値
			, "to", 0.0f		//終了値
			, "time", move_time		//アニメーション時間
			, "onupdate", "SetAlpha_Zero"		//毎フレームコールするメソッド名
			, "onupdatetarget", obj
			, "easytype", iTween.EaseType.linear	//アニメーションカーブ
			));
	}
}
