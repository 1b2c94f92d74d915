/*
 * Sets the same alpha on this object's UIWidget and on every widget found in its active children.
 * Each frame it marks all of them changed so NGUI rebuilds them.
 */
using UnityEngine;

public class SpriteAlphaAnim : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		UIWidget widget = GetComponent<UIWidget>();
		if( widget ){
			widget.MarkAsChangedLite();
		}
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		foreach( UIWidget w in widgets ){
			w.MarkAsChangedLite();
		}
	}

	public void ChangeAlpha( float value )
	{
		UIWidget widget = GetComponent<UIWidget>();
		if( widget ){
			widget.alpha = value;
		}
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		foreach( UIWidget w in widgets ){
			w.alpha = value;
		}
	}
}
