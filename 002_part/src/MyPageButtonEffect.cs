/*
 * Puts a given render texture on this UITexture, but only when the subclass's isEffectEnable
 * returns true.
 */
using UnityEngine;

public abstract class MyPageButtonEffect : MonoBehaviour
{
	public abstract bool isEffectEnable();
	
	public void SetRenderTexture(RenderTexture rt)
	{
		if (isEffectEnable()) {
			UITexture obj = GetComponent<UITexture>();
			if (obj != null) {
				obj.mainTexture = rt;
				obj.enabled = true;
			}
		}
	}
}
