/*
 * Publishes the live popup object through a static field, clears it on destruction, and then calls
 * the optional finish callback.
 */
using UnityEngine;

using RestNames = RestAPINames;


public class ui_popup_connecting : SeqPopup
{
	public delegate void OnFinish();
	public OnFinish onFinish;

	public static GameObject InstantiatedObject;
	
	void Awake()
	{
		InstantiatedObject = this.gameObject;
	}

	protected override void OnDestroy()
	{
		InstantiatedObject = null;
		base.OnDestroy();
		if(onFinish != null) onFinish();
	}
}
