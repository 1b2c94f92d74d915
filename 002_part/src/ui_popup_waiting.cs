/*
 * Waiting popup built from a prefab under the scene object named "UICamera". The static Open
 * methods create it, Close destroys it, and onFinish runs whenever it is destroyed.
 */
using System;
using UnityEngine;

public class ui_popup_waiting : MonoBehaviour
{
	public delegate void OnFinish();

	public ui_popup_waiting.OnFinish onFinish;

	/// <summary>
	/// Looked up by name again on every Open call.
	/// </summary>
	private static GameObject ui_camera;

	// 位置の指定がなければ、ほとんどの呼び出し元と同じ手前 (z = -20) に出す
	public static GameObject Open()
	{
		return Open(new Vector3(0f, 0f, -20f));
	}

	public static GameObject Open(Vector3 local_pos)
	{
		ui_popup_waiting.ui_camera = GameObject.Find("UICamera");
		GameObject gameObject = NGUITools.AddChild(ui_popup_waiting.ui_camera, Resources.Load("Prefabs/UI_Popup/ui_popup_waiting") as GameObject);
		if (null != gameObject)
		{
			Vector3 localScale = ui_popup_waiting.ui_camera.transform.localScale;
			// The inverse of the camera's scale cancels it out, so a camera scale of 0.5 gives the
			// popup a scale of 2 and it appears at unit size.
			gameObject.transform.localScale = new Vector3(1f / localScale.x, 1f / localScale.y, 1f / localScale.z);
			gameObject.transform.localPosition = local_pos;
		}
		return gameObject;
	}

	private void OnDestroy()
	{
		// Runs on any destruction of the popup, not only through Close.
		if (this.onFinish != null)
		{
			this.onFinish();
		}
	}

	public void Close()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
