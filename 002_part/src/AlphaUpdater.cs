/*
 * Sets one alpha value on NGUI widgets, either on this GameObject alone or on it and its children,
 * or on its UIPanel when one is attached.
 */
using UnityEngine;


public class AlphaUpdater : MonoBehaviour
{
	public void SetAlpha( float alpha )
	{
		UIWidget[] widgets = GetComponents<UIWidget>();
		foreach( UIWidget widget in widgets )
		{
			widget.alpha = alpha;
		}
	}

	public void SetAlphaInChildren( float alpha )
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		foreach( UIWidget widget in widgets )
		{
			widget.alpha = alpha;
		}
	}
	public void SetPanelAlpha( float alpha )
	{
		UIPanel panel = GetComponent<UIPanel>();
		if( panel != null )
		{
			panel.alpha = alpha;
		}
	}
}
